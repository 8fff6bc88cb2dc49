/*
 * Wraps one product catalog record for the client. Every public property reads and writes straight
 * through to a single CProductCatalogEntity. The search engines and designers attached to the
 * catalog are held in two lists that are filled lazily the first time their count is read.
 * Additions, saves and removals go through the CProductCatalogService held since construction. The
 * local lists change only when the service reports success, and errors go through ErrorTransact.
 * Designers are loaded through the brand's designer manager rather than the service.
 * CPartShapeDefineManager only builds and exposes a part-shape service for one brand.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Security.Permissions;
using System.Runtime.InteropServices;

using quaveTia.Common;
using quaveTia.Client.Common;

using Albelia.PartPlatform.Client.PartService;
using Albelia.PartPlatform.Client;
using Albelia.PartPlatform.Common;
using Albelia.PartPlatform.Common.Entity;
using Albelia.PartPlatform.Common.Interfaces;
using Albelia.PartPlatform.Common.PartModel;

namespace Albelia.PartPlatform.Client
{
    [ClassInterface(ClassInterfaceType.None)]
    public class CProductCatalog : CBaseClientBrand, IProductCatalog
    {
        #region 变量和属性.
        /// <summary>
        /// Service used for every server call made here; only the constructors that take it set it,
        /// so an instance built with the parameterless constructor has none.
        /// </summary>
        private CProductCatalogService m_CatalogServ;
        /// <summary>
        /// Set by QueryDesignerList before it loads, so the designer load is tried at most once per
        /// instance, even when it returns nothing.
        /// </summary>
        private bool m_IsLoad = false;
        /// <summary>
        /// Same one-shot guard for QuerySearchEngineList; it is set before the service call, so a
        /// failed load is not retried.
        /// </summary>
        private bool m_EngineIsLoad = false;
        /// <summary>
        /// Backing record for all catalog properties; the five-argument constructor replaces it
        /// with the entity it is given.
        /// </summary>
        private CProductCatalogEntity m_EntityItem;
        /// <summary>
        /// List order defines the indexes used by GetDesigner and IndexOfDesigner.
        /// </summary>
        private List<CDesignerDefine> m_DesignerList = new List<CDesignerDefine>();
        /// <summary>
        /// List order defines the indexes used by GetSearchEngine.
        /// </summary>
        private List<CSearchEngineDefine> m_SearchEngineList = new List<CSearchEngineDefine>();
        private IBrand m_Brand;
        #endregion
        public IBrand Brand
        {
            get
            {
                return m_Brand;
            }
        }
        public string CatalogID
        {
            get
            {
                return m_EntityItem.CatalogID;
            }
            set
            {
                m_EntityItem.CatalogID = value;
            }
        }
        public string Code
        {
            get
            {
                return m_EntityItem.Code;
            }
            set
            {
                m_EntityItem.Code = value;
            }
        }
        public string Name
        {
            get
            {
                return m_EntityItem.Name;
            }
            set
            {
                m_EntityItem.Name = value;
            }
        }
       
        public string Key
        {
            get
            {
                return m_EntityItem.Key;
            }
            set
            {
                m_EntityItem.Key = value;
            }
        }
        public bool IsShortcut
        {
            get
            {
                return m_EntityItem.IsShortcut;
            }
            set
            {
                m_EntityItem.IsShortcut = value;
            }
        }
        public string ShorcutSort
        {
            get
            {
                return m_EntityItem.ShorcutSort;
            }
            set
            {
                m_EntityItem.ShorcutSort = value;
            }
        }
        public string CatalogPath
        {
            get
            {
                return m_EntityItem.CatalogPath;
            }
            set
            {
                m_EntityItem.CatalogPath = value;
            }
        }

        public int Index
        {
            get
            {
                return m_EntityItem.Index;
            }
            set
            {
                m_EntityItem.Index = value;
            }
        }

        public bool Visible
        {
            get
            {
                return m_EntityItem.Visible;
            }
            set
            {
                m_EntityItem.Visible = value;
            }
        }

        public string Remark
        {
            get
            {
                return m_EntityItem.Remark;
            }
            set
            {
                m_EntityItem.Remark = value;
            }
        }
        /// <summary>
        /// An empty list triggers the lazy load; once the guard flag is set, a catalog with no
        /// engines keeps returning 0 without further service calls.
        /// </summary>
        public int SearchEngineCount
        {
            get
            {
                    if (m_SearchEngineList.Count == 0)
                    {
                        QuerySearchEngineList();
                    }
                    return m_SearchEngineList.Count;
            }
        }
        public int DesignerCount
        {
            get
            {
                    if (m_DesignerList.Count == 0)
                    {
                        QueryDesignerList();
                    }
                return m_DesignerList.Count;
            }
        }

        /// <summary>
        /// Matches by reference or by equal ID, so a separately built definition with the same ID
        /// is found. Reading DesignerCount in the loop makes sure the list is loaded first. Null or
        /// no match gives -1.
        /// </summary>
        public int IndexOfDesigner(IDesignerDefine ADesignerDefine)
        {
            if (ADesignerDefine != null)
            {
                for (int i = 0; i < DesignerCount; i++)
                {
                    IDesignerDefine D = GetDesigner(i);
                    if (D == ADesignerDefine || ADesignerDefine.ID == D.ID)
                    {
                        return i;
                    }
                }
            }
            return -1;
        }

        public double FromGround
        {
            get
            {
                return m_EntityItem.FromGround;
            }
            set
            {
                m_EntityItem.FromGround = value;
            }
        }

        public bool IsTopToGround
        {
            get
            {
                return m_EntityItem.IsTopToGround;
            }
            set
            {
                m_EntityItem.IsTopToGround = value;
            }
        }

        public bool HasDesktop
        {
            get
            {
                return m_EntityItem.HasDesktop;
            }
            set
            {
                m_EntityItem.HasDesktop = value;
            }
        }

        public bool HasPlinth
        {
            get
            {
                return m_EntityItem.HasPlinth;
            }
            set
            {
                m_EntityItem.HasPlinth = value;
            }
        }
        #region 构造函数
        /// <summary>
        /// Gives the properties a fresh empty record; the service, brand and data access stay
        /// unset.
        /// </summary>
        public CProductCatalog()
        {
            m_EntityItem = new CProductCatalogEntity();
        }

        /// <summary>
        /// Chains to the parameterless constructor so a new empty record backs the properties;
        /// ABrand must not be null, since its BrandID is read at once.
        /// </summary>
        public CProductCatalog(ISysConfigRole ASysConfigRole, CProductCatalogService AProductCatalogService, IBrand ABrand, IDataAccess ADataSvc)
            : this()
        {
            m_SysConfigRole = ASysConfigRole;
            this.m_CatalogServ = AProductCatalogService;
            this.m_BrandID = ABrand.BrandID;
            this.m_Brand = ABrand;
            this.m_DataSvc = ADataSvc;
        }

        /// <summary>
        /// Does not chain, so the supplied record itself backs every property; suited to wrapping
        /// data already loaded.
        /// </summary>
        public CProductCatalog(ISysConfigRole ASysConfigRole, CProductCatalogService AProductCatalogService, IBrand ABrand, IDataAccess ADataSvc, CProductCatalogEntity AEntityItem)
        {
            m_SysConfigRole = ASysConfigRole;
            this.SetEntityItem(AEntityItem);
            this.m_CatalogServ = AProductCatalogService;
            this.m_BrandID = ABrand.BrandID;
            this.m_Brand = ABrand;
            this.m_DataSvc = ADataSvc;
        }
        #endregion

        private void SetEntityItem(CProductCatalogEntity AEntityItem)
        {
            m_EntityItem = AEntityItem;
        }

        internal CProductCatalogEntity GetEntityItem()
        {
            return m_EntityItem;
        }

        #region 搜索工具.
        /// <summary>
        /// Builds an unsaved definition that ties the plugin's ID, name and program name to this
        /// brand and catalog; nothing is sent to the server here.
        /// </summary>
        CSearchEngineDefine CreateSearchEngine(Albelia.PartPlatform.Common.PartModel.IProgramMetaInfo AMetaInfo)
        {
            CSearchEngineDefineEntity EntityItem = new CSearchEngineDefineEntity();
            EntityItem.BrandID = this.BrandID;
            EntityItem.CatalogID = this.CatalogID;
            EntityItem.PluginID = AMetaInfo.PluginID;
            EntityItem.Name = AMetaInfo.Name;
            EntityItem.ProgramName = AMetaInfo.ProgramName;
            return new CSearchEngineDefine(EntityItem);
        }

        /// <summary>
        /// Persists the new definition first and adds it to the local list only on success; on
        /// failure the error goes to ErrorTransact and null is returned. Read SearchEngineCount
        /// before adding: once an item sits in the empty list, the count no longer triggers the
        /// load, so the existing engines would not be fetched.
        /// </summary>
        public ISeachEngineDefine AddSearchEngine(Albelia.PartPlatform.Common.PartModel.IProgramMetaInfo AMetaInfo)
        {
            CSearchEngineDefine V = CreateSearchEngine(AMetaInfo);
                CSearchEngineDefineEntity EntityItem = V.GetEntityItem();
                bool result = m_CatalogServ.AddSearchEngine(EntityItem, ref m_ErrorObj);
                if (result)
                {
                    m_SearchEngineList.Add(V);
                }
                else
                {
                    this.ErrorTransact(m_ErrorObj);
                    V = null;
                }
                return V;
            
        }

        /// <summary>
        /// The argument must be a CSearchEngineDefine or the cast throws. The local list loses the
        /// item only after the service succeeds, and only if it holds that same instance.
        /// </summary>
        public bool RemoveSearchEngine(ISeachEngineDefine ASearchEngine)
        {
            bool Result = false;
            CSearchEngineDefine SearchEngine = (CSearchEngineDefine)ASearchEngine;
            CSearchEngineDefineEntity EntityItem = SearchEngine.GetEntityItem();
            Result = m_CatalogServ.RemoveSearchEngine(EntityItem,ref m_ErrorObj);
            if (Result)
            {
                if (m_SearchEngineList.Contains(SearchEngine))
                {
                    m_SearchEngineList.Remove(SearchEngine);
                }
            }
            else
            {
                this.ErrorTransact(m_ErrorObj);
            }
            return Result;
        }

        /// <summary>
        /// Sends the entity to the service without touching the local list; ErrorTransact is called
        /// whatever the result.
        /// </summary>
        public bool SaveSearchEngine(ISeachEngineDefine ASearchEngine)
        {
            bool Result = false;
            CSearchEngineDefine SearchEngine = (CSearchEngineDefine)ASearchEngine;
            CSearchEngineDefineEntity EntityItem = SearchEngine.GetEntityItem();
            Result = m_CatalogServ.SaveSearchEngine(EntityItem,ref m_ErrorObj);
            this.ErrorTransact(m_ErrorObj);
            return Result;
        }

        /// <summary>
        /// Returns true when the list is already loaded or the service returned an array; a null
        /// array gives false.
        /// </summary>
        private bool QuerySearchEngineList()
        {
            bool Result = false;
            if (m_EngineIsLoad)
            {
                Result = true;
            }
            else
            {
                m_EngineIsLoad = true;
                // The catalog's own record is passed so the service can select the engines
                // belonging to it; errors are handled before the result is examined.
                CSearchEngineDefineEntity[] WorkFlowInfo = m_CatalogServ.LoadSearchEngine(m_EntityItem, ref m_ErrorObj);
                this.ErrorTransact(m_ErrorObj);
                if (WorkFlowInfo != null)
                {
                    CSearchEngineDefine SearchEngine = null;
                    foreach (CSearchEngineDefineEntity Info in WorkFlowInfo)
                    {
                        SearchEngine = new CSearchEngineDefine(Info);
                        m_SearchEngineList.Add(SearchEngine);
                    }
                    Result = true;
                }
                else
                {
                    Result = false;
                }
            }
            return Result;
        }

        /// <summary>
        /// Reads the list as it stands, without loading, so read SearchEngineCount first. An index
        /// outside 0..Count-1 gives null; with 3 engines, index 3 returns null.
        /// </summary>
        public ISeachEngineDefine GetSearchEngine(int AIndex)
        {
            if (AIndex >= 0 && AIndex < m_SearchEngineList.Count)
            {
                return m_SearchEngineList[AIndex];
            }
            return null;
        }
        #endregion
        #region 设计器
        /// <summary>
        /// The service receives this catalog's ID together with the designer's entity, and the
        /// local list grows only on success. As with AddSearchEngine, read DesignerCount first so
        /// the lazy load is not skipped.
        /// </summary>
        public bool AddDesigner(IDesignerDefine ADesignerDefine)
        {
            bool Result = false;
            CDesignerDefine DesignerDefine = (CDesignerDefine)ADesignerDefine;
            CDesignerDefineEntity EntityItem = DesignerDefine.GetEntityItem();
            Result = m_CatalogServ.AddDesigner(this.CatalogID, EntityItem,ref m_ErrorObj);
            if (Result)
            {
                m_DesignerList.Add(DesignerDefine);
            }
            else
            {
                this.ErrorTransact(m_ErrorObj);
            }
            return Result;
        }

        /// <summary>
        /// Saving is keyed on this instance's CatalogID and leaves the local list unchanged;
        /// ErrorTransact runs only on failure.
        /// </summary>
        public bool SaveDesigner(string ACatalogID,IDesignerDefine AProductDesigner)
        {
            bool Result = false;
            CDesignerDefine D = (CDesignerDefine)AProductDesigner;
            CDesignerDefineEntity EntityItem = D.GetEntityItem();
            Result = m_CatalogServ.SaveDesigner(this.CatalogID, EntityItem,ref m_ErrorObj);
            if (!Result)
            {
                this.ErrorTransact(m_ErrorObj);
            }
            return Result;
        }

        /// <summary>
        /// Same pattern as RemoveSearchEngine: a concrete CDesignerDefine is required, and the
        /// local list is pruned only after the service succeeds.
        /// </summary>
        public bool RemoveDesigner(IDesignerDefine ADesignerDefine)
        {
            bool Result = false;
            CDesignerDefine DesignerDefine = (CDesignerDefine)ADesignerDefine;
            CDesignerDefineEntity EntityItem = DesignerDefine.GetEntityItem();
            Result = m_CatalogServ.RemoveDesigner(this.CatalogID, EntityItem,ref m_ErrorObj);
            if (Result)
            {
                if (m_DesignerList.Contains(DesignerDefine))
                {
                    m_DesignerList.Remove(DesignerDefine);
                }
            }
            else
            {
                this.ErrorTransact(m_ErrorObj);
            }
            return Result;
        }
        /// <summary>
        /// Designers come from the brand's designer manager, filtered by this catalog's ID, not
        /// from m_CatalogServ; the cast requires the brand's DesingerDefines to be a
        /// CDesignerDefineManager.
        /// </summary>
        private bool QueryDesignerList()
        {
            bool result = false;
            if (m_IsLoad)
            {
                result = true;
            }
            else
            {
                m_IsLoad = true;
                List<CDesignerDefine> DDList = ((CDesignerDefineManager)m_Brand.DesingerDefines).QyeryDesignerList(this.CatalogID);
                if (DDList != null)
                {
                    foreach (CDesignerDefine DD in DDList)
                    {
                        m_DesignerList.Add(DD);
                    }
                    result = true;
                }
                else
                {
                    result = false;
                }
            }
            return result;
        }

        /// <summary>
        /// Like GetSearchEngine, this does no loading; read DesignerCount first. An out-of-range
        /// index gives null.
        /// </summary>
        public IDesignerDefine GetDesigner(int AIndex)
        {
            if (AIndex >= 0 && AIndex < m_DesignerList.Count)
            {
                return m_DesignerList[AIndex];
            }
            return null;
        }
        #endregion
    }

    /// <summary>
    /// Brand-scoped holder that creates one CPartShapeDefineService from the same role, brand ID
    /// and data access passed to its base, and exposes it through the interface property.
    /// </summary>
    public class CPartShapeDefineManager : CBaseClientBrand
    {
        #region 变量和属性.
        private IPartShapeDefineService m_Svc;

        public IPartShapeDefineService PartShapeDefineService
        {
            get
            {
                return m_Svc;
            }
        }
        #endregion

        public CPartShapeDefineManager(ISysConfigRole ASysConfigRole, string ABrandID,IDataAccess ADataSvc)
            : base(ASysConfigRole, ABrandID, ADataSvc)
        {
            m_Svc = new CPartShapeDefineService(ASysConfigRole, ABrandID,ADataSvc);
        }
    }
}
