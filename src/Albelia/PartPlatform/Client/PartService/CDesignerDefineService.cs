/*
 * Client facade that serves three designer services through one object: designer definitions,
 * designer sectors and designer parameters. Each service object is resolved on first use through
 * GetServiceObject, given the brand ID and data access with InitService, then cached for later
 * calls. Every public method forwards its arguments and the error object to the matching service
 * and returns its result. It returns false or null when that service cannot be resolved. Overloads
 * of Add, Remove, Save and Load are told apart only by their parameter types.
 */
using System.Collections.Generic;

using quaveTia.Common;

using Albelia.PartPlatform.Client;
using Albelia.PartPlatform.Common.Interfaces;

namespace Albelia.PartPlatform.Client.PartService
{
    public class CDesignerDefineService : CBasePartServer
        ,IProductDesignerService
        ,IDesignerSectorService
        , IDesignerParamsService
        , IService
    {
        public CDesignerDefineService()
        {
        }

        /// <summary>
        /// The brand ID and data access given here are what each lazily found service is
        /// initialised with.
        /// </summary>
        public CDesignerDefineService(quaveTia.Common.ISysConfigRole ASysConfigRole, string ABrandID, quaveTia.Common.IDataAccess ADataSvc)
            : base(ASysConfigRole, ABrandID, ADataSvc)
        {
        }

        /// <summary>
        /// Each field stays null until its Find method succeeds. A null lookup result is not
        /// cached, so the next call tries the lookup again.
        /// </summary>
        private IProductDesignerService m_ProductDesignerService;
        private IDesignerSectorService m_DesignerSectorService;
        private IDesignerParamsService m_DesignerParamsService;
        private IProductDesignerService FindPDService()
        {
            if (m_ProductDesignerService == null)
            {
                // The service is initialised only once, right after it is first obtained, with a
                // null role plus this object's brand ID and data access. The cached instance is
                // then reused without initialising it again.
                m_ProductDesignerService = (IProductDesignerService)
                    GetServiceObject(typeof(IProductDesignerService));

                //为远程服务器初始化一些参数
                if (m_ProductDesignerService != null)
                    m_ProductDesignerService.InitService(null, m_BrandID, m_DataSvc);
            }
            return m_ProductDesignerService;
        }

        private IDesignerSectorService FindSectorService()
        {
            if (m_DesignerSectorService == null)
            {
                // Same lazy lookup and one-time initialisation as FindPDService, here for the
                // sector service.
                m_DesignerSectorService = (IDesignerSectorService)
                    GetServiceObject(typeof(IDesignerSectorService));

                //为远程服务器初始化一些参数
                if (m_DesignerSectorService != null)
                    m_DesignerSectorService.InitService(null, m_BrandID, m_DataSvc);
            }
            return m_DesignerSectorService;
        }

        private IDesignerParamsService FindDesignerParamService()
        {
            if (m_DesignerParamsService == null)
            {
                // Same pattern for the parameter service; each of the three services is resolved
                // and initialised independently of the others.
                m_DesignerParamsService = (IDesignerParamsService)
                    GetServiceObject(typeof(IDesignerParamsService));

                //为远程服务器初始化一些参数
                if (m_DesignerParamsService != null)
                    m_DesignerParamsService.InitService(null, m_BrandID, m_DataSvc);
            }
            return m_DesignerParamsService;
        }

        #region IProductDesignerService 成员

        /// <summary>
        /// Returns false without touching AErrorObj when the designer service cannot be resolved,
        /// so the caller gets no error detail in that case.
        /// </summary>
        public bool Add(Albelia.PartPlatform.Common.Entity.CDesignerDefineEntity ADesignerEntity, ref IErrorMsg AErrorObj)
        {
            bool result = false;
            IProductDesignerService productDesignerServ = FindPDService();
            if (productDesignerServ != null)
            {
                result = productDesignerServ.Add(ADesignerEntity, ref AErrorObj);
            }
            return result;
        }

        /// <summary>
        /// Remove and Save of designer entities follow the same forward-or-false rule as Add.
        /// </summary>
        public bool Remove(Albelia.PartPlatform.Common.Entity.CDesignerDefineEntity AProductDesigner, ref IErrorMsg AErrorObj)
        {
            bool result = false;
            IProductDesignerService productDesignerServ = FindPDService();
            if (productDesignerServ != null)
            {
                result = productDesignerServ.Remove(AProductDesigner, ref AErrorObj);
            }
            return result;
        }

        public bool Save(Albelia.PartPlatform.Common.Entity.CDesignerDefineEntity AProductDesinger, ref IErrorMsg AErrorObj)
        {
            bool result = false;
            IProductDesignerService productDesignerServ = FindPDService();
            if (productDesignerServ != null)
            {
                result = productDesignerServ.Save(AProductDesinger, ref AErrorObj);
            }
            return result;
        }

        /// <summary>
        /// Returns null both when the service is missing and when the service itself returns null.
        /// Only in the second case can AErrorObj carry a reason.
        /// </summary>
        public Albelia.PartPlatform.Common.Entity.CDesignerDefineEntity[] Load(ref IErrorMsg AErrorObj)
        {
            Albelia.PartPlatform.Common.Entity.CDesignerDefineEntity[] result=null;
            IProductDesignerService productDesignerServ = FindPDService();
            if (productDesignerServ != null)
            {
                result = productDesignerServ.Load(ref AErrorObj);
            }
            return result;
        }

        public Albelia.PartPlatform.Common.Entity.CDesignerDefineEntity QueryDesignerByID(string AProductDesignerID, ref IErrorMsg AErrorObj)
        {
            Albelia.PartPlatform.Common.Entity.CDesignerDefineEntity result = null;
            IProductDesignerService productDesignerServ = FindPDService();
            if (productDesignerServ != null)
            {
                result = productDesignerServ.QueryDesignerByID(AProductDesignerID, ref AErrorObj);
            }
            return result;
        }

        /// <summary>
        /// Forwards the catalog ID unchanged, and a null result means either no service or nothing
        /// returned by it.
        /// </summary>
        public Albelia.PartPlatform.Common.Entity.CDesignerDefineEntity[] QyeryDesignerList(string ACatalogID, ref IErrorMsg AErrorObj)
        {
            Albelia.PartPlatform.Common.Entity.CDesignerDefineEntity[] result = null;
            IProductDesignerService productDesignerServ = FindPDService();
            if (productDesignerServ != null)
            {
                result = productDesignerServ.QyeryDesignerList(ACatalogID, ref AErrorObj);
            }
            return result;
        }

        #endregion

        #region IDesignerSectorService 成员

        /// <summary>
        /// A CDesignerSectorDefineEntity argument selects this overload instead of the designer
        /// one, so the entity type alone decides which service is called.
        /// </summary>
        public bool Add(Albelia.PartPlatform.Common.Entity.CDesignerSectorDefineEntity ADesignerSector, ref IErrorMsg AErrorObj)
        {
            bool result = false;
            IDesignerSectorService sectorServ = FindSectorService();
            if (sectorServ != null)
            {
                result = sectorServ.Add(ADesignerSector, ref AErrorObj);
            }
            return result;
        }

        /// <summary>
        /// Loads the sectors of the given designer entity, and the result is null when the sector
        /// service is unavailable.
        /// </summary>
        public Albelia.PartPlatform.Common.Entity.CDesignerSectorDefineEntity[] Load(Albelia.PartPlatform.Common.Entity.CDesignerDefineEntity AProductDesigner, ref IErrorMsg AErrorObj)
        {
            Albelia.PartPlatform.Common.Entity.CDesignerSectorDefineEntity[] result = null;
            IDesignerSectorService sectorServ = FindSectorService();
            if (sectorServ != null)
            {
                result = sectorServ.Load(AProductDesigner, ref AErrorObj);
            }
            return result;
        }

        public bool Remove(Albelia.PartPlatform.Common.Entity.CDesignerSectorDefineEntity ADesignerSector, ref IErrorMsg AErrorObj)
        {
            bool result = false;
            IDesignerSectorService sectorServ = FindSectorService();
            if (sectorServ != null)
            {
                result = sectorServ.Remove(ADesignerSector, ref AErrorObj);
            }
            return result;
        }

        /// <summary>
        /// Returns whatever the sector service reports, and AErrorObj carries its error detail back
        /// by ref.
        /// </summary>
        public bool Save(Albelia.PartPlatform.Common.Entity.CDesignerSectorDefineEntity ADesignerSector, ref IErrorMsg AErrorObj)
        {
            bool result = false;
            IDesignerSectorService sectorServ = FindSectorService();
            if (sectorServ != null)
            {
                result = sectorServ.Save(ADesignerSector, ref AErrorObj);
            }
            return result;
        }

        #endregion

        #region IDesignerParamService 成员

        /// <summary>
        /// The parameter entity is passed by ref, so whatever the parameter service assigns to it
        /// reaches the caller's variable.
        /// </summary>
        public bool Add(string ADesignerID, ref Albelia.PartPlatform.Common.Entity.CDesignerParamDefineEntity ADesignerParam, ref IErrorMsg AErrorObj)
        {
            bool result = false;
            IDesignerParamsService paramServ = FindDesignerParamService();
            if (paramServ != null)
            {
                result = paramServ.Add(ADesignerID, ref ADesignerParam, ref AErrorObj);
            }
            return result;
        }

        /// <summary>
        /// Takes the designer ID as a string, unlike the sector Load, which takes the designer
        /// entity.
        /// </summary>
        public Albelia.PartPlatform.Common.Entity.CDesignerParamDefineEntity[] Load(string ADesignerID, ref IErrorMsg AErrorObj)
        {
            Albelia.PartPlatform.Common.Entity.CDesignerParamDefineEntity[] result=null;
            IDesignerParamsService paramServ = FindDesignerParamService();
            if (paramServ != null)
            {
                result = paramServ.Load(ADesignerID, ref AErrorObj);
            }
            return result;
        }

        /// <summary>
        /// Returns false without calling anything when the parameter service cannot be found.
        /// </summary>
        public bool Remove(Albelia.PartPlatform.Common.Entity.CDesignerParamDefineEntity ADesignerParam, ref IErrorMsg AErrorObj)
        {
            bool result = false;
            IDesignerParamsService paramServ = FindDesignerParamService();
            if (paramServ != null)
            {
                result = paramServ.Remove(ADesignerParam, ref AErrorObj);
            }
            return result;
        }

        public bool Save(Albelia.PartPlatform.Common.Entity.CDesignerParamDefineEntity ADesignerParam, ref IErrorMsg AErrorObj)
        {
            bool result = false;
            IDesignerParamsService paramServ = FindDesignerParamService();
            if (paramServ != null)
            {
                result = paramServ.Save(ADesignerParam, ref AErrorObj);
            }
            return result;
        }

        #endregion
        /// <summary>
        /// Explicit IService implementation that forwards to the base Nothing, so it is reachable
        /// only through an IService reference.
        /// </summary>
        int IService.Nothing()
        {
            return base.Nothing();
        }
    }
}
