/*
 * Manages material colour sort items for one brand. Fetched items are kept in a client-side list,
 * and the colour service is called only when that list cannot answer. Lookups compare IDs and
 * parent IDs without regard to case by lower-casing both sides. A second list records which
 * parents have had their full child list fetched, so a repeated GetList for the same parent can be
 * served from memory. Add and Remove change the cached list only after the service reports
 * success. Colour operations are forwarded to the shared colour manager. The DataTable update
 * methods first push the table to the service and then pull the affected sorts or colour lists
 * back in.
 */
namespace Albelia.PartPlatform.Client
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using quaveTia.Common;
    using quaveTia.Common.Data;
    using Albelia.PartPlatform.Client.PartService;
    using Albelia.PartPlatform.Common.Entity;

    public class CMaterialColorSortManager : CBaseClientBrand, IMaterialColorSortManager
    {
        private CMaterialColorManager m_MaterialColorManager;

        private CMaterialColorService m_MaterialColorService;

        /// <summary>
        /// Lower-cased parent sort IDs whose complete child list has already been fetched. An ID is
        /// added only after the service has returned a non-null array for it.
        /// </summary>
        private List<string> m_LoadedParentSortIDs = new List<string>();

        private CMaterialColorService Svc
        {
            get { return m_MaterialColorService; }
        }

        public CMaterialColorSortManager(ISysConfigRole ASysConfigRole, string ABrandID, CMaterialColorManager AMaterialColorManager, IDataAccess ADataSvc)
            : base(ASysConfigRole, ABrandID, ADataSvc)
        {
            m_MaterialColorManager = AMaterialColorManager;
            // Builds its own service from the same role, brand ID and data access that are passed
            // to the base class.
            m_MaterialColorService = new CMaterialColorService(ASysConfigRole, ABrandID, ADataSvc);
        }

        public bool Add(IMaterialColorSortItem AMaterialColorSortItem, ref IErrorMsg AErrorObj)
        {
            // Because of the cast, only CMaterialColorSortItem instances are accepted; any other
            // implementation throws InvalidCastException.
            CMaterialColorSortEntity entityItem = ((CMaterialColorSortItem)AMaterialColorSortItem).GetEntityItem();
            bool bRet = Svc.Add(entityItem, ref m_ErrorObj);

            if (bRet)
            {
                m_List.Add(AMaterialColorSortItem);
            }

            ErrorTransact(m_ErrorObj);

            return bRet;
        }

        public bool Remove(IMaterialSortNode ASortNode, ref IErrorMsg AErrorObj)
        {
            // The node is cast to CMaterialSortNode, and its wrapped sort item is what gets
            // removed, both on the service and, if present, from the cached list.
            CMaterialColorSortEntity entityItem = ((CMaterialSortNode)ASortNode).MaterialColorSortItem.GetEntityItem();
            bool bRet = Svc.Remove(entityItem, ref m_ErrorObj);

            if (bRet && m_List.Contains(((CMaterialSortNode)ASortNode).MaterialColorSortItem))
            {
                m_List.Remove(((CMaterialSortNode)ASortNode).MaterialColorSortItem);
            }

            ErrorTransact(m_ErrorObj);

            return bRet;
        }

        public bool Save(IMaterialColorSortItem AMaterialColorSortItem, ref IErrorMsg AErrorObj)
        {
            CMaterialColorSortEntity entityItem = ((CMaterialColorSortItem)AMaterialColorSortItem).GetEntityItem();
            bool bRet = Svc.Save(entityItem, ref m_ErrorObj);

            ErrorTransact(m_ErrorObj);

            return bRet;
        }

        /// <summary>
        /// Returns the cached item whose ID matches without regard to case. Otherwise it fetches
        /// the entity, wraps it and caches it, and returns null when neither source has it. AID
        /// must not be null because it is lower-cased.
        /// </summary>
        public IMaterialColorSortItem GetMaterialColorSortItem(string AID)
        {
            bool isExist = false;
            CMaterialColorSortItem result = null;
            foreach (CMaterialColorSortItem item in m_List)
            {
                if (item.ID.ToLower().Equals(AID.ToLower()))
                {
                    result = item;
                    isExist = true;
                    break;
                }
            }

            if (!isExist)
            {
                CMaterialColorSortEntity entity = Svc.GetMaterialColorSortItem(AID, ref m_ErrorObj);
                if (entity != null)
                {
                    result = new CMaterialColorSortItem(entity);
                    m_List.Add(result);
                }
            }

            ErrorTransact(m_ErrorObj);

            return result;
        }

        public IMaterialColorSortItem[] GetList(string AParentSortID, ref IErrorMsg AErrorObj)
        {
            CMaterialColorSortItem[] result = null;
            List<CMaterialColorSortItem> queryList = new List<CMaterialColorSortItem>();
            foreach (CMaterialColorSortItem item in m_List)
            {
                if (item.ParentSortID.ToLower().Equals(AParentSortID.ToLower()))
                {
                    queryList.Add(item);
                }
            }

            // Cached items satisfy the query once this parent's full list has been loaded from the
            // service. Otherwise the service is asked.
            if (queryList.Count > 0 && m_LoadedParentSortIDs.Contains(AParentSortID.ToLower()))
            {
                result = queryList.ToArray();
            }
            else
            {
                // This branch also runs when the parent was loaded but no cached item matches it,
                // so a parent with no children asks the service on every call. If the service
                // returns null, the result stays null and the parent is not marked as loaded.
                CMaterialColorSortEntity[] entityList = Svc.GetList(AParentSortID, ref m_ErrorObj);
                if (entityList != null)
                {
                    result = new CMaterialColorSortItem[entityList.Length];
                    CMaterialColorSortItem tempItem = null;
                    for (int i = 0; i < entityList.Length; i++)
                    {
                        tempItem = new CMaterialColorSortItem(entityList[i]);
                        // An item already cached is reused; any other fetched item is added to the cache.
                        CMaterialColorSortItem cachedItem = queryList.Find(x => x.ID.ToLower().Equals(tempItem.ID.ToLower()));
                        if (cachedItem != null)
                        {
                            tempItem = cachedItem;
                        }
                        else
                        {
                            m_List.Add(tempItem);
                        }
                        result[i] = tempItem;
                    }
                    if (!m_LoadedParentSortIDs.Contains(AParentSortID.ToLower()))
                    {
                        m_LoadedParentSortIDs.Add(AParentSortID.ToLower());
                    }
                }
            }

            ErrorTransact(m_ErrorObj);

            return result;
        }

        public IMaterialColor CreateMaterialColor(ref IErrorMsg AErrorObj)
        {
            return m_MaterialColorManager.CreateMaterialColor(ref AErrorObj);
        }

        /// <summary>
        /// The colour methods below forward to the colour manager and cast the interface to
        /// CMaterialColor, so any other implementation of IMaterialColor throws
        /// InvalidCastException.
        /// </summary>
        public bool AddColor(string ASortID, IMaterialColor AColor, ref IErrorMsg AErrorObj)
        {
            return m_MaterialColorManager.Add(ASortID, (CMaterialColor)AColor, ref AErrorObj);
        }

        public bool RemoveColor(IMaterialColor AColor, ref IErrorMsg AErrorObj)
        {
            return m_MaterialColorManager.Remove((CMaterialColor)AColor, ref AErrorObj);
        }

        public bool SaveColor(IMaterialColor AMaterialColor, ref IErrorMsg AErrorObj)
        {
            return m_MaterialColorManager.Save((CMaterialColor)AMaterialColor, ref AErrorObj);
        }

        public IMaterialColor GetMaterialColor(string ACode, ref IErrorMsg AErrorObj)
        {
            return m_MaterialColorManager.GetMaterialColor(ACode, ref AErrorObj);
        }

        public IMaterialColor[] GetColorList(string ASortID, ref IErrorMsg AErrorObj)
        {
            return m_MaterialColorManager.GetList(ASortID, ref AErrorObj);
        }

        /// <summary>
        /// Only after the service update succeeds is each row's m_sort_id looked up through
        /// GetMaterialColorSortItem, which adds sorts that are missing from the cache. Sorts
        /// already cached are found there and are not fetched again.
        /// </summary>
        public bool UpdateClientSortByDataTable(ExDataTable AMateiralColorSortDataTable)
        {
            bool bRes = Svc.UpdateClientSortByDataTable(AMateiralColorSortDataTable);
            if (bRes)
            {
                foreach (DataRow vRow in AMateiralColorSortDataTable.Rows)
                {
                    if (vRow["m_sort_id"] != null)
                    {
                        GetMaterialColorSortItem(vRow["m_sort_id"].ToString());
                    }
                }
            }

            return bRes;
        }

        public bool UpdateCleintMaterialByDataTable(ExDataTable AMateiralDataTable)
        {
            return Svc.UpdateCleintMaterialByDataTable(AMateiralDataTable);
        }

        /// <summary>
        /// After a successful update, asks the colour manager for the colour list of each row's
        /// sort ID. The service result is returned whatever those calls do.
        /// </summary>
        public bool UpdateCleintMaterialColorByDataTable(ExDataTable AMateiralColorDataTable)
        {
            bool bRes = Svc.UpdateMaterialColorByDataTable(AMateiralColorDataTable);
            if (bRes)
            {
                foreach (DataRow vRow in AMateiralColorDataTable.Rows)
                {
                    if (vRow["m_sort_id"] != null)
                    {
                        m_MaterialColorManager.GetList(vRow["m_sort_id"].ToString(), ref m_ErrorObj);
                    }
                }
            }

            return bRes;
        }

        /// <summary>
        /// Passes the colour code and time stamp straight to the service; the cache is neither read
        /// nor changed.
        /// </summary>
        public bool CheckIsMaterialColorExist(string AMaterialColorCode, long ATimeStamp)
        {
            return Svc.CheckIsMaterialColorExist(AMaterialColorCode, ATimeStamp);
        }

        public void RollBackMaterailColorTable(List<string> AMaterialColorCodeList)
        {
            Svc.RollBackMaterailColorTable(AMaterialColorCodeList);
        }
    }
}
