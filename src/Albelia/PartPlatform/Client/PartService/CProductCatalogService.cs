/*
 * Serves product catalog and search engine calls by forwarding each to one of two back ends, each
 * resolved on first use and cached. Catalog calls go through FindCatalogService, which builds a
 * local CProductCatalogQuery for the iDesignOne and iPrint app types and otherwise asks for a
 * service object. Search engine calls go through FindSEService, which picks a service object or a
 * local CSearchEngineDBManager by network mode and app name. Methods return false or null when
 * their back end cannot be found.
 */
using System.Collections.Generic;

using quaveTia.Common;
using Albelia.PartPlatform.Common;
using Albelia.PartPlatform.Common.Entity;
using Albelia.PartPlatform.Common.Interfaces;
using Albelia.PartPlatform.Common.DBManager;

namespace Albelia.PartPlatform.Client.PartService
{
    public class CProductCatalogService : CBasePartServer, IProductCatalogServiceV2, IProductCatalogService, ISearchEngineService, IService
    {
        /// <summary>
        /// Each cache stays null until its lookup yields an object, so a failed lookup is repeated
        /// on the next call.
        /// </summary>
        IProductCatalogServiceV2 m_ProductCatalogService = null;
        ISearchEngineService m_SearchEngineService = null;

        public CProductCatalogService(ISysConfigRole ASysConfigRole, string ABrandID, IDataAccess ADataSvc)
            : base(ASysConfigRole, ABrandID, ADataSvc)
        {
        }

        private IProductCatalogServiceV2 FindCatalogService()
        {
            if (m_ProductCatalogService == null)
            {
                if (m_SysConfigRole.AppRole.AppType == EAppType.iDesignOne ||
                    m_SysConfigRole.AppRole.AppType == EAppType.iPrint)
                    m_ProductCatalogService = new CProductCatalogQuery(m_BrandID);
                else
                {
                    // For other app types the object is initialised with the brand ID and the data
                    // service, with a null system configuration.
                    m_ProductCatalogService = (IProductCatalogServiceV2)this.GetServiceObject(typeof(IProductCatalogServiceV2));
                    // If GetServiceObject returns null, the caller gets null.
                    if (m_ProductCatalogService != null)
                        m_ProductCatalogService.InitService(null, m_BrandID, m_DataSvc);
                }
            }
            return m_ProductCatalogService;
        }

        private ISearchEngineService FindSEService()
        {
            if (m_SearchEngineService == null)
            {
                base.FindLocalUserInfo();

                if (base.IsNetVersion())
                {
                    m_SearchEngineService = (ISearchEngineService)this.GetServiceObject(typeof(ISearchEngineService));
                }
                else if (CCommonOperation.SameText(base.AppRole.AppName, "ProductShow"))
                {
                    // The local manager is initialised twice: here with the system configuration
                    // and data service, and again below with the brand ID, as every non-null
                    // search engine object is.
                    m_SearchEngineService = new CSearchEngineDBManager();
                    ((IService)m_SearchEngineService).InitService(m_SysConfigRole, this.DataSvc);
                }
                else
                {
                    m_SearchEngineService = (ISearchEngineService)this.GetServiceObject(typeof(ISearchEngineService));
                }
                if (m_SearchEngineService != null)
                    m_SearchEngineService.InitService(null,m_BrandID, m_DataSvc);
            }
            return m_SearchEngineService;
        }

        /// <summary>
        /// Overload resolution picks this Add for a ref CProductCatalogEntity and the search engine
        /// Add below for a CSearchEngineDefineEntity; Remove and Save are split the same way.
        /// </summary>
        public bool Add(ref CProductCatalogEntity AProductCatalog, ref IErrorMsg AErrorObj)
        {
            IProductCatalogServiceV2 oService = FindCatalogService();
            if (oService != null)
                return oService.Add(ref AProductCatalog, ref AErrorObj);
            return false;
        }

        public bool AddDesigner(string ACatalogID, CDesignerDefineEntity AProductDesigner, ref IErrorMsg AErrorObj)
        {
            IProductCatalogServiceV2 oService = FindCatalogService();
            if (oService != null)
                return oService.AddDesigner(ACatalogID, AProductDesigner, ref AErrorObj);
            return false;
        }

        public bool SaveDesigner(string ACatalogID, CDesignerDefineEntity AProductDesigner, ref IErrorMsg AErrorObj)
        {
            IProductCatalogServiceV2 oService = FindCatalogService();
            if (oService != null)
                return oService.SaveDesigner(ACatalogID, AProductDesigner, ref AErrorObj);
            return false;
        }

        /// <summary>
        /// AddSearchEngine, RemoveSearchEngine and SaveSearchEngine go to the catalog back end,
        /// while Add, Remove and Save taking a CSearchEngineDefineEntity go to the search engine
        /// back end.
        /// </summary>
        public bool AddSearchEngine(CSearchEngineDefineEntity ASearchEngineDefine, ref IErrorMsg AErrorObj)
        {
            IProductCatalogServiceV2 oService = FindCatalogService();
            if (oService != null)
                return oService.AddSearchEngine(ASearchEngineDefine, ref AErrorObj);
            return false;
        }

        /// <summary>
        /// Returns null both when no back end exists and when the back end itself returns null.
        /// </summary>
        public CProductCatalogEntity[] Load(ref IErrorMsg AErrorObj)
        {
            IProductCatalogServiceV2 oService = FindCatalogService();
            if (oService != null)
                return oService.Load(ref AErrorObj);
            return null;
        }

        public CProductCatalogEntity QueryCatalogByCode(string ACode, ref IErrorMsg AErrorObj)
        {
            IProductCatalogServiceV2 oService = FindCatalogService();
            if (oService != null)
                return oService.QueryCatalogByCode(ACode, ref AErrorObj);
            return null;
        }

        public CProductCatalogEntity QueryCatalogByID(string AID, ref IErrorMsg AErrorObj)
        {
            IProductCatalogServiceV2 oService = FindCatalogService();
            if (oService != null)
                return oService.QueryCatalogByID(AID, ref AErrorObj);
            return null;
        }

        public CProductCatalogEntity QueryCatalogByKey(string Akey, ref IErrorMsg AErrorObj)
        {
            IProductCatalogServiceV2 oService = FindCatalogService();
            if (oService != null)
                return oService.QueryCatalogByKey(Akey, ref AErrorObj);
            return null;
        }

        public bool Remove(CProductCatalogEntity AProductCatalog, ref IErrorMsg AErrorObj)
        {
            IProductCatalogServiceV2 oService = FindCatalogService();
            if (oService != null)
                return oService.Remove(AProductCatalog, ref AErrorObj);
            return false;
        }

        public bool RemoveDesigner(string ACatalogID, CDesignerDefineEntity AProductDesigner, ref IErrorMsg AErrorObj)
        {
            IProductCatalogServiceV2 oService = FindCatalogService();
            if (oService != null)
                return oService.RemoveDesigner(ACatalogID, AProductDesigner, ref AErrorObj);
            return false;
        }

        public bool RemoveSearchEngine(CSearchEngineDefineEntity ASearchEngine, ref IErrorMsg AErrorObj)
        {
            IProductCatalogServiceV2 oService = FindCatalogService();
            if (oService != null)
                return oService.RemoveSearchEngine(ASearchEngine, ref AErrorObj);
            return false;
        }

        public bool Save(CProductCatalogEntity AProductCatalog, ref IErrorMsg AErrorObj)
        {
            IProductCatalogServiceV2 oService = FindCatalogService();
            if (oService != null)
                return oService.Save(AProductCatalog, ref AErrorObj);
            return false;
        }

        public bool SaveSearchEngine(CSearchEngineDefineEntity ASearchEngine, ref IErrorMsg AErrorObj)
        {
            IProductCatalogServiceV2 oService = FindCatalogService();
            if (oService != null)
                return oService.SaveSearchEngine(ASearchEngine, ref AErrorObj);
            return false;
        }

        public bool IsHasBrand(string ABrandID)
        {
            IProductCatalogServiceV2 oService = FindCatalogService();
            // False covers both a missing back end and a brand the back end reports it does not
            // have.
            if (oService != null)
                return oService.IsHasBrand(ABrandID);
            return false;
        }

        #region ISearchEngineService 成员

        public bool Add(CSearchEngineDefineEntity ASearchEngine, ref IErrorMsg AErrorObj)
        {
            ISearchEngineService oService = FindSEService();
            if (oService != null)
                return oService.Add(ASearchEngine, ref AErrorObj);
            return false;
        }

        public CSearchEngineDefineEntity[] LoadSearchEngine(CProductCatalogEntity AProductCatalog, ref IErrorMsg AErrorObj)
        {
            // Engine definitions are loaded only from the search engine back end; the catalog back
            // end is not consulted.
            ISearchEngineService oService = FindSEService();
            if (oService != null)
                return oService.LoadSearchEngine(AProductCatalog, ref AErrorObj);
            return null;
        }

        public bool Remove(CSearchEngineDefineEntity ASearchEngine, ref IErrorMsg AErrorObj)
        {
            ISearchEngineService oService = FindSEService();
            if (oService != null)
                return oService.Remove(ASearchEngine, ref AErrorObj);
            return false;
        }

        public bool Save(CSearchEngineDefineEntity ASearchEngine, ref IErrorMsg AErrorObj)
        {
            ISearchEngineService oServices = FindSEService();
            if (oServices != null)
                return oServices.Save(ASearchEngine, ref AErrorObj);
            return false;
        }
        #endregion

        #region IService 成员

        /// <summary>
        /// Explicit interface member, reached only through an IService reference; it forwards to
        /// the base Nothing.
        /// </summary>
        int IService.Nothing()
        {
            return base.Nothing();
        }

        #endregion
    }
}
