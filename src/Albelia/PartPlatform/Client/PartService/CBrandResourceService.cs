/*
 * Fetches packed resource files for a brand from a remote resource download service. The service
 * is resolved once and cached. Each pack call gets the remote user's passport, passes it by ref to
 * the service, and stores the passport the service hands back, even if the call throws. When no
 * service is available, both methods return an empty file name and a null data array.
 */
using quaveTia.Common;
using Albelia.PartPlatform.Common;
using Albelia.PartPlatform.Common.Entity;
using Albelia.PartPlatform.Common.Interfaces;

namespace Albelia.PartPlatform.Client.PartService
{
    public class CBrandResourceService : CBasePartServer
    {

        /// <summary>
        /// Filled on first use by FindResDownSvc. A null lookup result is retried on the next call.
        /// </summary>
        private IResourceDownLoadServices m_ResDownSvc = null;
        private CBrandDataManagerService m_BrandDataManagerSvc;

        public CBrandResourceService(ISysConfigRole ASysConfigRole, string ABrandID)
            : base(ASysConfigRole, ABrandID, (IDataAccess)null)
        {
            m_BrandDataManagerSvc = new CBrandDataManagerService(ASysConfigRole, ABrandID);
        }

        private IResourceDownLoadServices FindResDownSvc()
        {
            if (m_ResDownSvc == null)
            {
                m_ResDownSvc = (IResourceDownLoadServices)GetServiceObject(typeof(IResourceDownLoadServices));
            }
            return m_ResDownSvc;
        }

        #region IResourceDownLoadServices 成员


        public string PackByMaterialColorInfoV1(string AMaterialColorCode, string ABrandID, long ATimestamp, out byte[] APackData)
        {
            string PakcFile = string.Empty;
            APackData = null;
            IResourceDownLoadServices svc = FindResDownSvc();

            if (svc != null)
            {
                IUserInfo user = UserManager.GetRemoteUser(m_SysConfigRole, typeof(IResourceDownLoadServices));
                byte[] pport = GetPassport(user);
                // The finally writes back the passport the service may have replaced by ref, so
                // the next call uses it even after an exception.
                try
                {
                    PakcFile = svc.PackByMaterialColorInfoV1(ref pport, AMaterialColorCode, ABrandID, ATimestamp, out APackData);
                }
                finally
                {
                    SetPassport(user, pport);
                }
            }
            return PakcFile;
        }

        /// <summary>
        /// Follows the same passport round trip as PackByMaterialColorInfoV1, keyed by part define
        /// ID instead of material color code.
        /// </summary>
        public string PackByPartDefineInfoV1(string APartDefineID, string ABrandID, long ATimestamp, out byte[] APackData)
        {
            string PakcFile = string.Empty;
            APackData = null;
            IResourceDownLoadServices svc = FindResDownSvc();

            if( svc != null)
            {
                IUserInfo user = UserManager.GetRemoteUser(m_SysConfigRole, typeof(IResourceDownLoadServices));
                byte[] pport = GetPassport(user);
                try 
                {
                    PakcFile = svc.PackByPartDefineInfoV1( ref pport, APartDefineID, ABrandID, ATimestamp, out APackData );
                }
                finally 
                {
                    SetPassport(user, pport);
                }
            }
            return PakcFile;
        }
        #endregion
    }
}
