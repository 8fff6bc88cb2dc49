/*
 * Provides IPartShapeDefineService on the client by forwarding each shape-definition and
 * shape-parameter operation to a service object obtained from GetServiceObject. That object is
 * looked up on first use, initialized with this instance's brand ID and data access, then cached
 * for every later call. If no service can be found, each method returns false or null and leaves
 * its ref arguments untouched. A false or null result therefore covers both a missing service and
 * a call the service itself rejected.
 */
namespace Albelia.PartPlatform.Client.PartService {
    using quaveTia.Common;
    using quaveTia.Common.Data;
    using Albelia.PartPlatform.Common.Entity;
    using Albelia.PartPlatform.Common.Interfaces;

    public class CPartShapeDefineService : CBasePartServer, IPartShapeDefineService, IService {
        /// <summary>
        /// Cached forwarding target. It stays null until a lookup succeeds.
        /// </summary>
        private IPartShapeDefineService m_Svc;
        public CPartShapeDefineService(ISysConfigRole ASysConfigRole, string ABrandID, IDataAccess ADataSvc) : base(ASysConfigRole, ABrandID, ADataSvc) {
        }
        /// <summary>
        /// InitService runs only once, right after the first successful lookup, with null as its
        /// first argument and this instance's brand ID and data access. A failed lookup is retried
        /// on the next call.
        /// </summary>
        private IPartShapeDefineService FindService() {
            if (m_Svc == null) {
                m_Svc = (IPartShapeDefineService)GetServiceObject(typeof(IPartShapeDefineService));
                if (m_Svc != null) {
                    m_Svc.InitService(null, m_BrandID, m_DataSvc);
                }
            }
            return m_Svc;
        }
        /// <summary>
        /// The entity and error object are passed by ref, so the service may replace either one.
        /// Callers should read AShapeEntity again after the call.
        /// </summary>
        public bool AddShapeDefine(ref CPartShapeDefineEntity AShapeEntity, ref IErrorMsg AErrorObj) {
            bool flag = false;
            IPartShapeDefineService service = FindService();
            if (service != null) {
                flag = service.AddShapeDefine(ref AShapeEntity, ref AErrorObj);
            }
            return flag;
        }

        /// <summary>
        /// Returns null both when no service is found and when the service returns none.
        /// </summary>
        public CPartShapeDefineEntity[] LoadShapeDefines(string APartDefineID, ref IErrorMsg AErrorObj) {
            CPartShapeDefineEntity[] entityArray = null;
            IPartShapeDefineService service = FindService();
            if (service != null) {
                entityArray = service.LoadShapeDefines(APartDefineID, ref AErrorObj);
            }
            return entityArray;
        }

        /// <summary>
        /// Returns false without contacting anything when no service is available.
        /// </summary>
        public bool RemoveShapeDefine(ref CPartShapeDefineEntity AShapeEntity, ref IErrorMsg AErrorObj) {
            bool flag = false;
            IPartShapeDefineService service = FindService();
            if (service != null) {
                flag = service.RemoveShapeDefine(ref AShapeEntity, ref AErrorObj);
            }
            return flag;
        }

        public bool SaveShapeDefine(ref CPartShapeDefineEntity AShapeEntity, ref IErrorMsg AErrorObj) {
            bool flag = false;
            IPartShapeDefineService service = FindService();
            if (service != null) {
                flag = service.SaveShapeDefine(ref AShapeEntity, ref AErrorObj);
            }
            return flag;
        }

        #region IPartShapeDefineService 成员

        /// <summary>
        /// The interface's parameter-definition members follow the same pattern: forward when a
        /// service exists, otherwise return null or false.
        /// </summary>
        public CPluginParamDefineEntity[] LoadShapeParamDefines(string AShapeDefineID, ref IErrorMsg AErrorObj)
        {
            IPartShapeDefineService service = FindService();
            if (service != null)
            {
                return service.LoadShapeParamDefines(AShapeDefineID, ref AErrorObj);
            }
            return null;
        }

        public bool AddShapeParamDefine(ref CPluginParamDefineEntity AParamDefineEntity, ref IErrorMsg AErrorObj)
        {
            IPartShapeDefineService svc = FindService();
            if (svc != null)
                return svc.AddShapeParamDefine(ref AParamDefineEntity, ref AErrorObj);
            return false;
        }

        public bool RemoveShapeParamDefine(string AShapeParamDefineID, ref IErrorMsg AErrorObj)
        {
            IPartShapeDefineService svc = FindService();
            if (svc != null)
                return svc.RemoveShapeParamDefine(AShapeParamDefineID, ref AErrorObj);
            return false;
        }

        /// <summary>
        /// Removes one named point from the path definition identified by AShapePathDefineID.
        /// </summary>
        public bool RemoveShapePathPointDefine(string AShapePathDefineID, string APointName, ref IErrorMsg AErrorObj)
        {
            IPartShapeDefineService svc = FindService();
            if (svc != null)
                return svc.RemoveShapePathPointDefine(AShapePathDefineID, APointName, ref AErrorObj);
            return false;
        }

        public bool SaveShapeParamDefine(ref CPluginParamDefineEntity AParamDefineEntity, ref IErrorMsg AErrorObj)
        {
            IPartShapeDefineService svc = FindService();
            if (svc != null)
                return svc.SaveShapeParamDefine(ref AParamDefineEntity, ref AErrorObj);
            return false;
        }

        /// <summary>
        /// The two bulk updates pass the whole table to the service and report only a bool, so
        /// partial success is not visible here.
        /// </summary>
        public bool UpdateClientShapeDefineByDataTable(ExDataTable AShapeDefineDataTable)
        {
            IPartShapeDefineService svc = FindService();
            if (svc != null)
                return svc.UpdateClientShapeDefineByDataTable(AShapeDefineDataTable);
            return false;
        }

        public bool UpdateClientShapeDefineParamDefineByDataTable(ExDataTable AShapeDefineParamDefineTable)
        {
            IPartShapeDefineService svc = FindService();
            if (svc != null)
                return svc.UpdateClientShapeDefineParamDefineByDataTable(AShapeDefineParamDefineTable);
            return false;
        }

        #endregion

        #region IService 成员

        /// <summary>
        /// Implemented explicitly, so Nothing is reachable only through an IService reference, and
        /// it delegates to the base class.
        /// </summary>
        int IService.Nothing()
        {
            return base.Nothing();
        }

        #endregion
    }
}
