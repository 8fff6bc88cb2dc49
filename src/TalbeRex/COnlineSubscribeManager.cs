/*
 * Builds typed remote service proxies for subscription-side operations from a server description.
 * Every getter formats the server's protocol, IP and port into a base URL, asks the base class's
 * GetRemoteService for an object of the requested interface, and casts the result. The getters
 * differ only in the interface type they request. This class keeps no proxy between calls, so each
 * call goes through GetRemoteService again.
 */
using quaveTia.Common;
using Albelia.PartPlatform.Common.Interfaces;

namespace TalbeRex
{
    #region 订阅服务管理类

    /// <summary>
    /// 功能：在线订阅
    /// </summary>
    public class COnlineSubscribeManager : CBaseClientDataManager
    {
        private IPartitionSubscribeServiceV2 m_Svc = null;

        #region 构造函数

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="ASysConfigRole"></param>
        public COnlineSubscribeManager(ISysConfigRole ASysConfigRole)
            : base(ASysConfigRole)
        {
        }

        #endregion

        #region 获得业务数据订阅服务

        /// <summary>
        /// 获得业务数据订阅服务
        /// </summary>
        /// <param name="AServerInfo">服务器信息</param>
        /// <returns>返回业务数据订阅服务</returns>
        internal IConfigSubscribeService GetConfigSubscribeService(CRemoteServerInfo AServerInfo)
        {
            IConfigSubscribeService Svc = null;
            string ThirdUrl = string.Format("{0}://{1}:{2}",
                AServerInfo.Protocol, AServerInfo.IP, AServerInfo.Port);
            // The explicit cast passes a null result through as null, but it throws
            // InvalidCastException if the returned object does not implement the interface; that
            // exception is not caught here.
            Svc = (IConfigSubscribeService)base.GetRemoteService(
                typeof(IConfigSubscribeService), ThirdUrl);

            return Svc;
        }

        #endregion

        #region 获得数据订阅服务

        /// <summary>
        /// 取得分部数据订阅服务
        /// </summary>
        /// <param name="AServerInfo">服务配置信息</param>
        /// <returns>服务信息</returns>
        internal IPartitionSubscribeServiceV2 GetPartitionSubscribeService(CRemoteServerInfo AServerInfo)
        {
            IPartitionSubscribeServiceV2 Svc = null;
            // Same URL format as the other getters; only the requested interface differs.
            string ThirdUrl = string.Format("{0}://{1}:{2}", AServerInfo.Protocol, AServerInfo.IP, AServerInfo.Port);
            Svc = (IPartitionSubscribeServiceV2)base.GetRemoteService(
                typeof(IPartitionSubscribeServiceV2), ThirdUrl);

            return Svc;
        }

        /// <summary>
        /// 取得分部数据订阅服务
        /// </summary>
        /// <param name="AServerInfo">服务配置信息</param>
        /// <returns>服务信息</returns>
        internal IRemotePartitionSubscribeService GetRemotePartitionSubscribeService(CRemoteServerInfo AServerInfo)
        {
            IRemotePartitionSubscribeService Svc = null;
            string ThirdUrl = string.Format("{0}://{1}:{2}", AServerInfo.Protocol, AServerInfo.IP, AServerInfo.Port);
            // CPartitionDataPublishCS resolves all its subscription-side calls through this
            // getter, including calls it later makes through the V2 interface.
            Svc = (IRemotePartitionSubscribeService)base.GetRemoteService(
                typeof(IRemotePartitionSubscribeService), ThirdUrl);

            return Svc;
        }

        /// <summary>
        /// 取得品牌下载服务
        /// </summary>
        /// <param name="AServerInfo">服务配置信息</param>
        /// <returns>服务信息</returns>
        internal IBrandDownloadService GetBrandDownloadService(CRemoteServerInfo AServerInfo)
        {
            IBrandDownloadService Svc = null;
            string ThirdUrl = string.Format("{0}://{1}:{2}", AServerInfo.Protocol, AServerInfo.IP, AServerInfo.Port);
            // A null AServerInfo throws here as soon as its properties are read.
            Svc = (IBrandDownloadService)base.GetRemoteService(
                typeof(IBrandDownloadService), ThirdUrl);

            return Svc;
        }

        /// <summary>
        /// 取得价格订阅服务
        /// </summary>
        /// <param name="AServerInfo">服务配置信息</param>
        /// <returns>服务信息</returns>
        internal IPriceSubscribeService GetPriceSubscribeService(CRemoteServerInfo AServerInfo)
        {
            IPriceSubscribeService Svc = null;
            string ThirdUrl = string.Format("{0}://{1}:{2}", AServerInfo.Protocol, AServerInfo.IP, AServerInfo.Port);
            // The price proxy follows the same URL and cast rules as the other getters.
            Svc = (IPriceSubscribeService)this.GetRemoteService(typeof(IPriceSubscribeService), ThirdUrl);

            return Svc;
        }

        #endregion
    }

    #endregion
}
