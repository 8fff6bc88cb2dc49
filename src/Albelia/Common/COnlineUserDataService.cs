/*
 * Exposes one shared online-user store to the rest of the program through static methods, each run
 * under a single lock so that calls do not interleave. The store is a
 * COnlineUserDataControllerByDB, created on first use and initialised with the data source given
 * to InitService, so InitService must run before the first call.
 */
using quaveTia.Common;
using quaveTia.Common.Data;

namespace Albelia.Common
{
    /// <summary>
    /// 数据交互 在线用户数据集操作 类
    /// </summary>
    static class COnlineUserDataService
    {
        /// <summary>
        /// Guards both the lazily created store and the data source; every public method holds it
        /// for the whole call.
        /// </summary>
        private static readonly object m_Object = new object();
        private static IOnlineUserDataSvc m_Svc = null;

        /// <summary>
        /// Set by InitService; once it holds a value, later calls leave it unchanged.
        /// </summary>
        private static IDataAccess m_DataSvc = null;

        /// <summary>
        /// get OnlineUserDataSvc
        /// </summary>
        /// <returns>OnlineUserDataSvc</returns>
        private static IOnlineUserDataSvc GetOnlineUserDataSvc()
        {
            // Callers already hold this lock when they get here, and a Monitor lock may be taken
            // again by the same thread.
            lock (m_Object)
            {
				if( m_Svc == null )
				{
					m_Svc = new COnlineUserDataControllerByDB();
					// The store is initialised only once, with whatever m_DataSvc holds at that
					// moment; if that is still null, a later InitService does not reach the store.
					m_Svc.Init( m_DataSvc );
                }
                return m_Svc;
            }
        }

        #region IOnlineUserData 成员
        /// <summary>
        /// 初始化通讯服务
        /// </summary>
        internal static void InitService(IDataAccess ADataSvc)
        {
            lock (m_Object)
            {
                // The first non-null source is kept, and later calls are ignored.
                if (m_DataSvc == null)
                {
                    m_DataSvc = ADataSvc;
                }
            }
        }

        /// <summary>
        /// 获取系统在线用户
        /// </summary>
        /// <param name="AMessage">消息提示</param>
        /// <returns>系统在线用户</returns>
        public static ExDataTable GetOnlineUser( out string AMessage )
        {
            lock( m_Object )
            {
                AMessage = string.Empty;
                ExDataTable lReturnValue = null;

                IOnlineUserDataSvc lDataSvc = GetOnlineUserDataSvc();
                lReturnValue = lDataSvc.GetOnlineUser( out AMessage );

                return lReturnValue;
            }
        }

        /// <summary>
        /// 判断系统用户是否已在线
        /// </summary>
        /// <param name="ALoginInfo">登录实体类</param>
        /// <param name="AMessage">消息提示</param>
        /// <returns>系统用户是否已在线</returns>
        public static bool IsUserOnline(
            SFactoryUserLoginInfo ALoginInfo,
            out string AMessage)
        {
            lock( m_Object )
            {
                AMessage = string.Empty;
                bool lReturnValue = false;

                IOnlineUserDataSvc lDataSvc = GetOnlineUserDataSvc();
                lReturnValue = lDataSvc.IsUserOnline( ALoginInfo, out AMessage );
                
                return lReturnValue;
            }
        }

        /// <summary>
        /// 注册系统在线用户
        /// </summary>
        /// <param name="ALoginInfo">登录实体类</param>
        /// <param name="AMessage">消息提示</param>
        /// <returns>是否操作成功</returns>
        public static bool RegistOnlineUser(
            SFactoryUserLoginInfo ALoginInfo, 
            out string AMessage)
        {
            // Holding the lock for the whole call keeps the presence check, seat count and insert
            // in RegistOnlineUser from interleaving with other calls made through this class.
            lock( m_Object )
            {
                bool lReturnValue = false;
                AMessage = string.Empty;

                IOnlineUserDataSvc lDataSvc = GetOnlineUserDataSvc();
                lReturnValue = lDataSvc.RegistOnlineUser( ALoginInfo, out AMessage );

                return lReturnValue;
            }
        }

        /// <summary>
        /// 反注册系统在线用户
        /// </summary>
        /// <param name="ALoginInfo">登录实体类</param>
        /// <param name="AMessage">消息提示</param>
        /// <returns>是否操作成功</returns>
        public static bool UnRegisterOnlineUser(
            SFactoryUserLoginInfo ALoginInfo, 
            out string AMessage)
        {
            lock( m_Object )
            {
                bool lReturnValue = false;
                AMessage = string.Empty;

                IOnlineUserDataSvc lDataSvc = GetOnlineUserDataSvc();
                lReturnValue = lDataSvc.UnRegisterOnlineUser( ALoginInfo, out AMessage );
                
                return lReturnValue;
            }
        }

        #endregion
    }
}
