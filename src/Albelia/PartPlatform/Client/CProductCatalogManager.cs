/*
 * Keeps one brand's product catalogs in the list m_List, filled lazily from a catalog service and
 * extended on demand. The constructor builds the catalog service and picks a loader by application
 * name. Count, and through it the indexer and Open, call Load on first use while the list is
 * empty. Load queries the service once per instance and merges results without duplicates, while
 * the QueryCatalogBy methods look in the list before asking the service and cache any hit. Add,
 * Remove, Save and the designer calls go through the service, change the list only on success and
 * pass the error object to ErrorTransact.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;

using quaveTia.Common;
using quaveTia.Common.Data;

using Albelia.PartPlatform.Client.PartService;
using Albelia.PartPlatform.Common;
using Albelia.PartPlatform.Common.Entity;

namespace Albelia.PartPlatform.Client
{    
    /// <summary>
    /// With ClassInterfaceType.None no class interface is generated for COM, so COM clients reach
    /// this type only through the interfaces it implements.
    /// </summary>
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class CProductCatalogManager : CBasePartServer, IProductCatalogManager
    {        
        private CProductCatalogService m_CatalogServ = null;
        /// <summary>
        /// Created empty by the parameterless constructor, which the full constructor also runs, so
        /// SearchEngineCount never sees null.
        /// </summary>
        private List<CSearchEngineDefine> m_SearchEngineList = null;
        private IBrand m_Brand = null;
        /// <summary>
        /// Set after the first Load attempt even when it loaded nothing, so later Load calls never
        /// query again and only report whether the list is non-empty.
        /// </summary>
        private bool m_IsLoaded = false;
        /// <summary>
        /// Chosen once in the constructor by application name; Load uses it only for non-designer
        /// apps when the catalog service does not yet have the brand.
        /// </summary>
        private CLoadProductCatalogServiceV2 m_LoadSvc = null;
        private CBrandDownLoadServiceV2 m_UpdateBrandSvc = null;
        #region 属性

        public int Count
        {
            get
            {
                // An empty list triggers Load; after the first Load an empty list stays empty,
                // because Load no longer queries.
                if (m_List.Count == 0)
                    this.Load();

                return m_List.Count;

            }
        }

        public IProductCatalog this[int AIndex]
        {
            get
            {
                // Checking against Count may itself trigger the first Load; an index outside
                // 0..Count-1 gives null instead of an exception.
                if (AIndex >= 0 && AIndex < this.Count)
                {
                    return (IProductCatalog)m_List[AIndex];
                }
                return null;
            }
        }

        public int SearchEngineCount
        {
            get { return m_SearchEngineList.Count; }
        }
        #endregion

        #region 构造函数
        public CProductCatalogManager()
        {
            m_SearchEngineList = new List<CSearchEngineDefine>();
        }

        public CProductCatalogManager(ISysConfigRole ASysConfigRole, IBrand ABrand, IDataAccess ADataSvc)
            : this()
        {
            m_SysConfigRole = ASysConfigRole;
            m_Brand = ABrand;
            // ABrand must not be null, since its BrandID is read immediately.
            m_BrandID = ABrand.BrandID;
            m_DataSvc = ADataSvc;
            m_CatalogServ = new CProductCatalogService(ASysConfigRole, this.BrandID, ADataSvc);
            // "RALLEZO" and "ProductShow" each get their own loader type; every other application
            // name gets the general CLoadProductCatalogServiceV2.
            if (CCommonOperation.SameText(ASysConfigRole.AppName, "RALLEZO"))
            {
                m_LoadSvc = new CYCMLoadProductCatalogService(m_SysConfigRole);
            }
            else if (CCommonOperation.SameText(ASysConfigRole.AppName, "ProductShow"))
            {
                m_LoadSvc = new CLoadGALSADEXProductCatalogService(m_SysConfigRole);
            }
            else
            {
                m_LoadSvc = new CLoadProductCatalogServiceV2(m_SysConfigRole);
            }
        }

        private CProductCatalog CreateProductCatalog(string AName)
        {
            // The new entity has only its name set; nothing is persisted here, and Add sends it to
            // the service afterwards.
            CProductCatalogEntity lObject = new CProductCatalogEntity();
            lObject.Name = AName;
            return new CProductCatalog(m_SysConfigRole, m_CatalogServ, m_Brand, m_DataSvc, lObject);
        }
        #endregion

        #region IProductCatalogManager 成员

        public IProductCatalog Add(string AName)
        {
            CProductCatalog lItem = this.CreateProductCatalog(AName);
            CProductCatalogEntity lEntity = (CProductCatalogEntity)lItem.GetEntityItem();
            // The entity goes by reference so the service may replace it; on failure the error is
            // handled, null is returned and the list keeps its old content.
            if (m_CatalogServ.Add(ref lEntity, ref m_ErrorObj) == false)
            {
                this.ErrorTransact(m_ErrorObj);
                lItem = null;
            }
            else
            {
                m_List.Add(lItem);
            }
            return lItem;
        }

        public bool Remove(IProductCatalog ACatalog)
        {
            bool lResult = false;
            // ACatalog must be a CProductCatalog, otherwise the cast throws before the service is
            // called.
            CProductCatalog lItem = (CProductCatalog)ACatalog;
            CProductCatalogEntity lObject = (CProductCatalogEntity)lItem.GetEntityItem();
            lResult = m_CatalogServ.Remove(lObject, ref m_ErrorObj);
            // The list entry is dropped only after the service removal succeeds, so a failed
            // removal leaves the cached catalog in place.
            if (lResult)
            {
                m_List.Remove(ACatalog);
            }
            else
            {
                this.ErrorTransact(m_ErrorObj);
            }
            return lResult;
        }

        public bool Save(IProductCatalog ACatalog)
        {
            bool lResult = false;
            CProductCatalog lItem = (CProductCatalog)ACatalog;
            CProductCatalogEntity lObject = (CProductCatalogEntity)lItem.GetEntityItem();
            lResult = m_CatalogServ.Save(lObject, ref m_ErrorObj);
            // ErrorTransact runs on every call whatever the result, and the list is not touched.
            this.ErrorTransact(m_ErrorObj);
            return lResult;
        }

        private bool QueryProductCatalog()
        {
            bool lResult = false;
            // Returns true whenever the service hands back an array, even an empty one, and false
            // only for null. Entities already cached under the same brand and catalog ID are
            // skipped, so repeated queries do not duplicate list entries.
            CProductCatalogEntity[] lItems = m_CatalogServ.Load(ref m_ErrorObj);
            this.ErrorTransact(m_ErrorObj);
            if (lItems != null)
            {
                CProductCatalog lItem = null;

                foreach (CProductCatalogEntity lP in lItems)
                {
                    if (!IsExistsProductCatalog(m_List, lP))
                    {
                        lItem = new CProductCatalog(m_SysConfigRole, m_CatalogServ, m_Brand, m_DataSvc, lP);
                        m_List.Add(lItem);
                    }
                }

                lResult = true;
            }

            return lResult;
        }

        /// <summary>
        /// Scans m_List, the same list the only caller passes, and matches only when both brand ID
        /// and catalog ID agree under SameText; equal catalog IDs under different brands count as
        /// distinct.
        /// </summary>
        private bool IsExistsProductCatalog(System.Collections.ArrayList AList, CProductCatalogEntity AObject)
        {
            bool lResult = false;
            foreach (CProductCatalog lC in m_List)
            {
                if (CCommonOperation.SameText(((CBaseManager)lC).BrandID, AObject.BrandID) && CCommonOperation.SameText(lC.CatalogID, AObject.CatalogID))
                {
                    lResult = true;
                    break;
                }
            }

            return lResult;
        }

        public virtual bool Load()
        {
            bool lResult = false;
            // Runs the query at most once per instance; the else branch only reports whether
            // anything is cached.
            if (m_IsLoaded == false)
            {
                IUserInfo lUserInfo = m_SysConfigRole.UserAccountsManager.FindLocalUserInfo(m_SysConfigRole.AppName);

                // Designer applications query the catalog service directly. Other applications
                // query only if the service already holds the brand or m_LoadSvc succeeds in
                // fetching the brand's catalog data; if both fail the result stays false.
                if (lUserInfo.AppType == EAppType.Designer)
                {
                    lResult = this.QueryProductCatalog();
                }
                else
                {
                    if (m_CatalogServ.IsHasBrand(m_BrandID))
                        lResult = this.QueryProductCatalog();
                    else if (m_LoadSvc.GetProductCatalogDataSet(m_BrandID))
                        lResult = this.QueryProductCatalog();
                }
                // Set regardless of success, so a failed load is not retried by Count or by a
                // later Load.
                m_IsLoaded = true;
            }
            else
            {
                lResult = (m_List.Count > 0);
            }
            return lResult;
        }

        public IProductCatalog QueryCatalogByID(string AID)
        {
            // Cache first: a case-insensitive ID match in m_List wins without a service call.
            // Otherwise the service is asked, and a hit is wrapped and appended so the next lookup
            // finds it locally. This does not call Load, and returns null when neither source
            // knows the ID.
            CProductCatalog lProductCatalog = null;
            foreach (CProductCatalog lCatalog in m_List)
            {
                if (lCatalog.CatalogID.Equals(AID, StringComparison.OrdinalIgnoreCase))
                {
                    lProductCatalog = lCatalog;
                    break;
                }
            }

            if (null == lProductCatalog)
            {
                CProductCatalogEntity lCatalog = m_CatalogServ.QueryCatalogByID(AID, ref m_ErrorObj);
                this.ErrorTransact(m_ErrorObj);
                if (null != lCatalog)
                {
                    lProductCatalog = new CProductCatalog(m_SysConfigRole, m_CatalogServ, m_Brand, m_DataSvc, lCatalog);
                    m_List.Add(lProductCatalog);
                }
            }

            return lProductCatalog;
        }

        public IProductCatalog QueryCatalogByCode(string ACode)
        {
            // Same cache-then-service lookup as QueryCatalogByID, matched on Code.
            CProductCatalog lProductCatalog = null;
            foreach (CProductCatalog lCatalog in m_List)
            {
                if (lCatalog.Code.Equals(ACode, StringComparison.OrdinalIgnoreCase))
                {
                    lProductCatalog = lCatalog;
                    break;
                }
            }

            if (null == lProductCatalog)
            {
                CProductCatalogEntity lCatalog = m_CatalogServ.QueryCatalogByCode(ACode, ref m_ErrorObj);
                this.ErrorTransact(m_ErrorObj);
                if (null != lCatalog)
                {
                    lProductCatalog = new CProductCatalog(m_SysConfigRole, m_CatalogServ, m_Brand, m_DataSvc, lCatalog);
                    m_List.Add(lProductCatalog);
                }
            }

            return lProductCatalog;
        }

        public IProductCatalog QueryCatalogByKey(string Akey)
        {
            // Same cache-then-service lookup as QueryCatalogByID, matched on Key.
            CProductCatalog lProductCatalog = null;
            foreach (CProductCatalog lCatalog in m_List)
            {
                if (lCatalog.Key.Equals(Akey, StringComparison.OrdinalIgnoreCase))
                {
                    lProductCatalog = lCatalog;
                    break;
                }
            }

            if (null == lProductCatalog)
            {
                CProductCatalogEntity lCatalog = m_CatalogServ.QueryCatalogByKey(Akey, ref m_ErrorObj);
                this.ErrorTransact(m_ErrorObj);
                if (null != lCatalog)
                {
                    lProductCatalog = new CProductCatalog(m_SysConfigRole, m_CatalogServ, m_Brand, m_DataSvc, lCatalog);
                    m_List.Add(lProductCatalog);
                }
            }

            return lProductCatalog;
        }

        public CSearchEngineDefine GetSearchEngine(int AIndex)
        {
            if (AIndex >= 0 && AIndex < m_SearchEngineList.Count)
                return m_SearchEngineList[AIndex];

            return null;
        }

        public bool AddDesigner(string ACatalogID, IDesignerDefine AProductDesigner)
        {
            bool lResult = false;
            // AProductDesigner must be a CDesignerDefine. Only the service is updated; no catalog
            // object in m_List receives the designer here.
            CDesignerDefine lDesigner = (CDesignerDefine)AProductDesigner;
            CDesignerDefineEntity lObject = (CDesignerDefineEntity)lDesigner.GetEntityItem();

            lResult = m_CatalogServ.AddDesigner(ACatalogID, lObject, ref m_ErrorObj);
            this.ErrorTransact(m_ErrorObj);
            return lResult;
        }

        public bool SaveDesigner(string ACatalogID, IDesignerDefine AProductDesigner)
        {
            bool lResult = false;
            // Same cast requirement as AddDesigner; the service saves the entity under ACatalogID
            // and the cached catalogs are left as they are.
            CDesignerDefine lDesigner = (CDesignerDefine)AProductDesigner;
            CDesignerDefineEntity lObject = (CDesignerDefineEntity)lDesigner.GetEntityItem();

            lResult = m_CatalogServ.SaveDesigner(ACatalogID, lObject, ref m_ErrorObj);
            this.ErrorTransact(m_ErrorObj);
            return lResult;
        }

        /// <summary>
        /// 根据ID打开一个设计器
        /// </summary>
        /// <param name="ADesignerDefineID"></param>
        /// <returns></returns>
        public IDesignerDefine Open(string ADesignerDefineID)
        {
            IDesignerDefine lResult = null;
            // A null or empty ID returns null without loading. Otherwise every catalog is scanned,
            // with Count possibly triggering Load, and each catalog's designers are checked in
            // order; the first case-insensitive ID match is returned, so an ID repeated across
            // catalogs resolves to the earliest catalog.
            if (null != ADesignerDefineID && ADesignerDefineID != "")
            {
                IProductCatalog lCatalog = null;

                for (int i = 0; i < this.Count; i++)
                {
                    lCatalog = this[i];

                    for (int j = 0; j < lCatalog.DesignerCount; j++)
                    {
                        if (lCatalog.GetDesigner(j).ID.Equals(ADesignerDefineID, StringComparison.OrdinalIgnoreCase))
                        {
                            lResult = lCatalog.GetDesigner(j);
                            return lResult;
                        }
                    }
                }
            }
            return lResult;
        }
        #endregion

        #region 私有方法
        public void SortByIndex(bool AIsAsce)
        {
            // Loads first so the sort covers fetched catalogs, then exchange-sorts ascending by
            // Index: each position i swaps with any later item of smaller Index. Example with
            // Index 3,1,2: i=0 swaps with 1 giving 1,3,2; i=1 swaps with 2 giving 1,2,3. Items
            // with equal Index can change relative order.
            this.Load();

            //排序
            for (int i = 0; i < m_List.Count; i++)
            {
                for (int j = i + 1; j < m_List.Count; j++)
                {
                    IProductCatalog lCatalog = (IProductCatalog)m_List[i];
                    IProductCatalog lCatalog1 = (IProductCatalog)m_List[j];

                    if (lCatalog.Index > lCatalog1.Index)
                    {
                        IProductCatalog lCatalog2 = lCatalog;
                        m_List[i] = lCatalog1;
                        m_List[j] = lCatalog2;
                    }
                }
            }
        }

        private void CheckBrandSchema(string ABrandID)
        {
            // Only non-designer apps touch the brand schema. The schema data set is read on first
            // use and cached in m_BrandSchemaDataSet; the brand's row in T_Brand_Milestone is
            // marked synced, and the schema is written back only when something changed.
            if (this.AppRole.AppType != EAppType.Designer)
            {
                if (m_BrandSchemaDataSet == null)
                {
                    m_BrandSchemaDataSet = this.ReadBrandSchema();
                }

                DataTable lMilestone = m_BrandSchemaDataSet.Tables["T_Brand_Milestone"];
                ExDataTable lVMilestone = ExDataTable.CreateInstance(lMilestone);
                // Keys the view on m_brand_id so FindRow can look the brand up by ID.
                lVMilestone.SetPrimaryKey(false, new string[] { "m_brand_id" });
                // The column is added before any row is read or created, so both branches can set
                // it.
                if (!lMilestone.Columns.Contains("m_is_sync"))
                {
                    lMilestone.Columns.Add("m_is_sync", typeof(bool));
                }
                DataRow lRow = lVMilestone.FindRow(ABrandID);
                if (lRow != null)
                {
                    if (!ExConvert.ToBoolean(lRow["m_is_sync"]))
                    {
                        lRow["m_is_sync"] = true;
                        lVMilestone.AcceptChanges();

                        //写
                        this.WriteBrandSchema(m_BrandSchemaDataSet);
                    }
                }
                else
                {
                    // A brand with no milestone row gets one with publish version 0, already
                    // marked synced, and the schema is written at once.
                    DataRow lNewRow = lVMilestone.NewRow();
                    lNewRow["m_brand_id"] = ABrandID;
                    lNewRow["m_publish_version"] = 0;
                    lNewRow["m_is_sync"] = true;
                    lVMilestone.Rows.Add(lNewRow);
                    lVMilestone.AcceptChanges();
                    this.WriteBrandSchema(m_BrandSchemaDataSet);
                }
            }
        }

        protected CBrandDownLoadServiceV2 FindDownloadSvc()
        {
            // Created once with the BrandID current at that moment and reused afterwards, so this
            // never returns null.
            if (m_UpdateBrandSvc == null)
                m_UpdateBrandSvc = new CBrandDownLoadServiceV2(m_SysConfigRole, this.BrandID);
            return m_UpdateBrandSvc;
        }

        private void SyncBrandTable(string ABrandID, Byte[] ASchemaData)
        {
            // Hands the raw schema bytes for ABrandID to the shared download service's
            // SyncDBSchema.
            CBrandDownLoadServiceV2 lUpdateSvc = this.FindDownloadSvc();
            if (lUpdateSvc != null)
            {
                lUpdateSvc.SyncDBSchema(ABrandID, ASchemaData);
            }
        }
        #endregion
    }
}
