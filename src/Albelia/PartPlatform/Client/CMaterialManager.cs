/*
 * Keeps a client-side cache of material objects in front of a material and colour service.
 * MaterialEntity is a plain serializable holder of material fields. CMaterialManager sends every
 * add, remove, save and lookup to the service, using the shared m_ErrorObj and handing it to
 * ErrorTransact after each service call. Successful results are mirrored in the m_List cache.
 * Single lookups search m_List first and call the service only on a miss. Per-colour lists are
 * served from the cache only when the colour is also recorded in m_LoadedColorIDs, and Refresh
 * empties both so later lookups reload from the service.
 */
using System;
using System.Runtime.InteropServices;
using Albelia.PartPlatform.Common.Entity;
using System.Collections.Generic;

namespace Albelia.PartPlatform.Client
{
    /// <summary>
    /// Data holder for one material: each property reads and writes its own backing field with no
    /// checks, and [Serializable] lets runtime serializers copy those private fields.
    /// </summary>
    [Serializable]
    public class MaterialEntity
    {
        /// <summary>
        /// String fields start as empty strings and numeric ones at zero (new double() is 0.0), so
        /// an unset property never reads null unless null is assigned to it.
        /// </summary>
        private string FCode = string.Empty;
        private string FID = string.Empty;
        private string FColorID = string.Empty;
        private string FColorCode = string.Empty;
        private double FThick = 0;
        private string FName = string.Empty;
        private double FPrice = new double();
        private int FPriceLevel = 0;
        private double FWeight = new double();

        public string ColorID
        {
            get
            {
                return FColorID;
            }
            set
            {
                FColorID = value;
            }
        }
        public string ID
        {
            get
            {
                return FID;
            }
            set
            {
                FID = value;
            }
        }
        public string Code
        {
            get
            {
                return FCode;
            }
            set
            {
                FCode = value;
            }
        }
        public string ColorCode
        {
            get
            {
                return FColorCode;
            }
            set
            {
                FColorCode = value;
            }
        }
        public double Thick
        {
            get
            {
                return FThick;
            }
            set
            {
                FThick = value;
            }
        }
        public string Name
        {
            get
            {
                return FName;
            }
            set
            {
                FName = value;
            }
        }
        public double Price
        {
            get
            {
                return FPrice;
            }
            set
            {
                FPrice = value;
            }
        }
        public int PriceLevel
        {
            get
            {
                return FPriceLevel;
            }
            set
            {
                FPriceLevel = value;
            }
        }
        public double Weight
        {
            get
            {
                return FWeight;
            }
            set
            {
                FWeight = value;
            }
        }
    }

    /// <summary>
    /// ClassInterfaceType.None stops COM interop from generating a class interface, so COM clients
    /// reach this manager only through the interfaces it implements, such as IMaterialManager.
    /// </summary>
    [ClassInterfaceAttribute(ClassInterfaceType.None)]
    public class CMaterialManager : CBaseClientBrand, IMaterialManager
    {
        /// <summary>
        /// Created in the constructor with the same config role, brand and data access as the base;
        /// it answers both material queries and the colour lookups used by GetMaterialByID and
        /// GetMaterialByCode.
        /// </summary>
        private PartService.CMaterialColorService m_MaterialColorService;
        /// <summary>
        /// Colour IDs whose complete material list GetMaterialList has fetched; keys compare
        /// ignoring case, so "ab" and "AB" are one entry, and only presence matters since the value
        /// is only ever set to true.
        /// </summary>
        private Dictionary<string, bool> m_LoadedColorIDs = new Dictionary<string, bool>(StringComparer.OrdinalIgnoreCase);

        private PartService.CMaterialColorService Svc
        {
            get
            {
                return m_MaterialColorService;
            }
        }

        public CMaterialManager(quaveTia.Common.ISysConfigRole ASysConfigRole, string ABrandID, quaveTia.Common.IDataAccess ADataSvc)
            :base(ASysConfigRole, ABrandID,ADataSvc)
        {
            m_MaterialColorService = new PartService.CMaterialColorService(ASysConfigRole, ABrandID, ADataSvc);
        }
        /// <summary>
        /// Empties both caches so the next lookup of any material or colour list goes back to the
        /// service; m_List is checked for null before it is cleared.
        /// </summary>
        public void Refresh()
        {
            if (m_List != null)
            {
                m_List.Clear();
            }
            m_LoadedColorIDs.Clear();
        }

        /// <summary>
        /// Builds a material by asking the colour to add one with an empty string and 0, then casts
        /// the result to CMaterial; AErrorObj is not touched.
        /// </summary>
        private CMaterial CreateMaterial(CMaterialColor AColor, ref quaveTia.Common.IErrorMsg AErrorObj)
        {
            return (CMaterial)AColor.AddMaterial("",0);
        }

        #region IMaterialManager 成员

        /// <summary>
        /// The material's entity goes to the service under AColorID, and the object is cached only
        /// if the service reports success; errors travel through m_ErrorObj and ErrorTransact
        /// rather than p_ErrorObj, and the cast throws InvalidCastException for an IMaterial that
        /// is not a CMaterial.
        /// </summary>
        public bool Add(string AColorID, IMaterial AMaterial, ref quaveTia.Common.IErrorMsg p_ErrorObj)
        {
            CMaterialEntity xEntity = ((CMaterial)AMaterial).GetEntityItem();
            bool xResult = this.Svc.Add(AColorID , xEntity, ref m_ErrorObj);

            if (xResult)
            {
                this.m_List.Add(AMaterial);
            }
            ErrorTransact(m_ErrorObj);

            return xResult;
        }

        /// <summary>
        /// The object leaves m_List only when the service succeeded and m_List contains it;
        /// otherwise the cache is left as it was.
        /// </summary>
        public bool Remove(IMaterial AMaterial, ref quaveTia.Common.IErrorMsg AErrorObj)
        {
            CMaterialEntity xEntity = ((CMaterial)AMaterial).GetEntityItem();
            bool xResult = this.Svc.Remove(xEntity, ref m_ErrorObj);
            if (xResult && this.m_List.Contains(AMaterial))
            {
                this.m_List.Remove(AMaterial);
            }
            ErrorTransact(m_ErrorObj);

            return xResult;
        }

        /// <summary>
        /// Only the service is updated; m_List is left as it is.
        /// </summary>
        public bool Save(IMaterial AMaterial, ref quaveTia.Common.IErrorMsg AErrorObj)
        {
            CMaterialEntity xEntity = ((CMaterial)AMaterial).GetEntityItem();
            bool xResult = Svc.Save(xEntity, ref m_ErrorObj);

            ErrorTransact(m_ErrorObj);

            return xResult;
        }

        /// <summary>
        /// Searches m_List with IdEquals and stops at the first match. On a miss it asks the
        /// service within the given colour, wraps a found entity in a CMaterial tied to that colour
        /// and caches it. ErrorTransact runs only on a miss, and null comes back when neither
        /// source has the ID.
        /// </summary>
        public IMaterial GetMaterial(IMaterialColor AColor, string AID, ref quaveTia.Common.IErrorMsg AErrorObj)
        {
            bool bFind = false;
            CMaterial UMaterial = null;

            foreach (CMaterial item in m_List)
            {
                if (item.IdEquals(AID))
                {
                    UMaterial = item;
                    bFind = true;
                    break;
                }
            }
            if (!bFind)
            {
                CMaterialColorEntity xColorEntity = ((CMaterialColor)AColor).GetEntityItem();
                CMaterialEntity xEntity = Svc.GetMaterial(xColorEntity, AID, ref m_ErrorObj);
                if (xEntity != null)
                {
                    UMaterial = new CMaterial((CMaterialColor)AColor, 18, xEntity);
                    m_List.Add(UMaterial);
                }
                ErrorTransact(m_ErrorObj);
            }
            return UMaterial;
        }

        public IMaterial GetMaterialByID(string AID)
        {
            bool bFind = false;
            // The service call reports through this copy, which is m_ErrorObj cast to CErrorMsg;
            // the cast throws if m_ErrorObj holds another IErrorMsg type.
            quaveTia.Common.CErrorMsg UErrorObj = (quaveTia.Common.CErrorMsg)m_ErrorObj;

            CMaterial UMaterial = null;
            foreach (CMaterial item in m_List)
            {
                if (item.IdEquals(AID))
                {
                    UMaterial = item;
                    bFind = true;
                    break;
                }
            }
            if (!bFind)
            {
                CMaterialEntity xMaterialEntity = Svc.GetMaterialByID(AID, ref UErrorObj);
                if (xMaterialEntity != null)
                {
                    // The colour named by the material's ColorID must be found, because its Code
                    // is read at once. Each miss builds a fresh CMaterialColor owned by this
                    // manager, even when a cached material already uses that colour.
                    CMaterialColorEntity xColorEntity = this.m_MaterialColorService.GetMaterialColorByID(xMaterialEntity.ColorID, ref m_ErrorObj);
                    CMaterialColor xMaterialColor = new CMaterialColor(this, xColorEntity.Code, xColorEntity);

                    UMaterial = new CMaterial(xMaterialColor, 18, xMaterialEntity);
                    m_List.Add(UMaterial);
                }
                else
                {
                    UMaterial = null;
                }
                ErrorTransact(this.m_ErrorObj);
            }
            return UMaterial;
        }

        /// <summary>
        /// Matches Code ignoring case, so "m01" finds a cached "M01"; on a miss it follows the same
        /// service-then-colour path as GetMaterialByID.
        /// </summary>
        public IMaterial GetMaterialByCode(string AMaterialCode)
        {
            bool bFind = false;
            quaveTia.Common.CErrorMsg UErrorObj = (quaveTia.Common.CErrorMsg)m_ErrorObj;
            CMaterial UMaterial = null;
            foreach (CMaterial item in m_List)
            {
                if (item.Code.Equals(AMaterialCode, StringComparison.OrdinalIgnoreCase))
                {
                    UMaterial = item;
                    bFind = true;
                    break;
                }
            }
            if (!bFind)
            {
                CMaterialEntity xMaterialEntity = Svc.GetMaterialByCode(AMaterialCode, ref UErrorObj);
                if (xMaterialEntity != null)
                {
                    CMaterialColorEntity xColorEntity = this.m_MaterialColorService.GetMaterialColorByID(xMaterialEntity.ColorID,ref m_ErrorObj);
                    CMaterialColor xMaterialColor = new CMaterialColor(this , xColorEntity.Code , xColorEntity);

                    UMaterial = new CMaterial(xMaterialColor, 18, xMaterialEntity);
                    m_List.Add(UMaterial);
                }
                else
                {
                    UMaterial = null;
                }
                ErrorTransact(m_ErrorObj);
            }

            return UMaterial;
        }

        /// <summary>
        /// Example: once a call for colour C has loaded three materials, the next call finds those
        /// three in m_List and C in m_LoadedColorIDs and returns them without the service. If only
        /// one material of C was cached earlier through GetMaterial, C is not marked, so the
        /// service is asked and the whole list is rebuilt.
        /// </summary>
        public IMaterial[] GetMaterialList(IMaterialColor AColor, ref quaveTia.Common.IErrorMsg AErrorObj)
        {
            CMaterial[] Result = null;
            List<CMaterial> cacheList = new List<CMaterial>();
            foreach (CMaterial item in m_List)
            {
                // Materials are matched by colour ID, ignoring case. The cache is used only once
                // the colour's full list has been loaded from the service.
                if (item.Color.ID.Equals((((CMaterialColor)AColor).ID.ToLower()), StringComparison.OrdinalIgnoreCase))
                {
                    cacheList.Add(item);
                }
            }
            // Both conditions are needed, so a colour whose loaded list was empty yields no cached
            // items and is fetched again on every call.
            if (cacheList.Count > 0 && m_LoadedColorIDs.ContainsKey(((CMaterialColor)AColor).ID))
            {
                Result = cacheList.ToArray();
            }
            else
            {
                // Cached materials of this colour are removed before the reload so the new objects
                // do not sit next to older ones; if the service returns null they are not put
                // back, and the method returns null.
                CMaterialColorEntity xColor = ((CMaterialColor)AColor).GetEntityItem();
                foreach (CMaterial cached in cacheList)
                {
                    this.m_List.Remove(cached);
                }
                CMaterialEntity[] xList = Svc.GetMaterialList(xColor, ref m_ErrorObj);
                if (xList != null)
                {
                    // The colour is marked as loaded only after a non-null reply, keyed by the
                    // colour's own ID.
                    m_LoadedColorIDs[((CMaterialColor)AColor).ID] = true;
                    Result = new CMaterial[xList.Length];
                    CMaterial UNewMaterial = null;
                    for (int Inx = 0; Inx < xList.Length; Inx++)
                    {
                        // Every loaded material is tied to the AColor object passed in and added
                        // to m_List, and the array keeps the service's order.
                        UNewMaterial = new CMaterial((CMaterialColor)AColor, 18, xList[Inx]);
                        this.m_List.Add(UNewMaterial);
                        Result[Inx] = UNewMaterial;
                    }
                }
                ErrorTransact(m_ErrorObj);
            }
            return Result;
        }
        #endregion
    }
}
