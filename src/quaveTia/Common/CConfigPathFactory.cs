/*
 * Hands out one shared IConfigFilePathManager held in a static field. The first GetService call
 * builds it under a lock from that call's AppRole, and every later call returns the same instance,
 * ignoring the AppRole it passes.
 */
using quaveTia.Common.Interfaces;

namespace quaveTia.Common
{
    public static class CConfigPathFactory
    {
        static IConfigFilePathManager m_ConfigPathManager = null;
        private static readonly object m_Object = new object();
        #region 函数和方法
        /// <summary>
        /// 得到服务方法
        /// </summary>
        /// <param name="AppRole"></param>
        /// <returns></returns>
        public static IConfigFilePathManager GetService(IAppRole AppRole)
        {
            lock (m_Object)
            {
                if (m_ConfigPathManager == null)
                {
                    m_ConfigPathManager = new CConfigFilePathManager(AppRole);
                }
            }
            return m_ConfigPathManager;
        }
        #endregion
    }
}
