namespace Albelia.PartPlatform.Client
{
    using quaveTia.Client.Common;
    using quaveTia.Common;
    using quaveTia.Common.Data;
    using System.Collections;
    using Albelia.PartPlatform.Common.Interfaces;

    /// <summary>
    /// 品牌管理类工厂
    /// </summary>
    public static class CBrandInfoFactory
    {
        /// <summary>
        /// Guards every read and write of m_BrandInfoSvcList. This makes the key check and the add
        /// one step, so two threads can't both add the same platform; Hashtable.Add throws on a
        /// duplicate key.
        /// </summary>
        private static readonly object m_Obj = new object();
        private static Hashtable m_BrandInfoSvcList = new Hashtable();

        /// <summary>
        /// 得到品牌管理服务
        /// </summary>
        /// <param name="ASysConfigRole">A sys config role.</param>
        /// <returns></returns>
        public static IBrandInfoManager GetBrandInfoSvc(ISysConfigRole ASysConfigRole)
        {
            lock (m_Obj)
            {
                IBrandInfoManager result = null;

                if (m_BrandInfoSvcList.ContainsKey(ASysConfigRole.PlatformType))
                {
                    // Anything stored under a platform key is cast to IBrandInfoManager here, so any
                    // implementation passed to RegisterSvc is returned as is.
                    result = (IBrandInfoManager)m_BrandInfoSvcList[ASysConfigRole.PlatformType];
                }
                else
                {
                    result = new CBrandInfoManager(ASysConfigRole);
                    m_BrandInfoSvcList.Add(ASysConfigRole.PlatformType, result);
                }

                return result;
            }
        }

        public static void RegisterSvc(ISysConfigRole ASysConfigRole, IBrandInfoManager ASvc)
        {
            lock (m_Obj)
            {
                // The first registration for a platform wins; a later call for the same platform
                // is ignored.
                if (!m_BrandInfoSvcList.ContainsKey(ASysConfigRole.PlatformType))
                {
                    m_BrandInfoSvcList.Add(ASysConfigRole.PlatformType, ASvc);
                }
            }
        }

    }
}
