/*
 * Forwards partition data publishing and subscription calls to remote services from the client
 * side. Publish-side proxies come from a COnlinePublishManager and subscribe-side proxies from a
 * COnlineSubscribeManager. Every transfer method follows one pattern: fetch the error object,
 * resolve the proxy, fetch the system data blob for the interface type, call the remote method
 * with that blob by reference, record any exception through ErrorTransact, and hand the blob to
 * TransactSysData in a finally block. Exceptions from the remote call are not rethrown, so callers
 * must consult the error object to tell failure apart.
 */
using System;
using Albelia.PartPlatform.Common.Interfaces;
using quaveTia.Common;


namespace TalbeRex
{
    #region 分部数据发布客户端管理类

    /// <summary>
    /// 功能：分部数据发布客户端管理类
    /// </summary>
    public class CPartitionDataPublishCS : CBaseClientDataManager
    {
        private COnlinePublishManager m_PublishManager = null;
        private COnlineSubscribeManager m_SubscribeManager = null;
        private static readonly object m_Obj = new object();

        #region 构造函数

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="ASysConfigRole">本地服务配置角色</param>
        public CPartitionDataPublishCS(ISysConfigRole ASysConfigRole)
            : base(ASysConfigRole)
        { 
            // Both managers receive the constructor's role, so publish and subscribe proxies
            // resolve under the same configuration.
            m_PublishManager = new COnlinePublishManager(ASysConfigRole);
            m_SubscribeManager = new COnlineSubscribeManager(ASysConfigRole);
        }

        #endregion

        #region 调用在线分部数据订阅和发布服务

        /// <summary>
        /// 获得在线数据发布服务
        /// </summary>
        /// <param name="APublishServer">在线发布服务信息</param>
        /// <returns>数据发布服务</returns>
        public IRemotePartitionPublishService FindRemotePublishService(CRemoteServerInfo APublishServer)
        {
            // May return null; every caller checks for null and then skips the remote call
            // entirely, without recording an error.
            return m_PublishManager.GetRemotePartitionPublishService(APublishServer);
        }

        /// <summary>
        /// 获得在线分部数据订阅服务
        /// </summary>
        /// <param name="ASubscribeServer">在线分部订阅服务信息</param>
        /// <returns>数据订阅服务</returns>
        public IRemotePartitionSubscribeService FindRemoteSubscribehService(CRemoteServerInfo ASubscribeServer)
        {
            return m_SubscribeManager.GetRemotePartitionSubscribeService(ASubscribeServer);
        }

        #endregion

        #region 分部数据传输

        /// <summary>
        /// 取得发布数据表清单
        /// </summary>
        /// <param name="APublishServer">发布服务器签名信息</param>
        /// <returns>返回发布数据表清单</returns>
        public byte[] GetTableList(CRemoteServerInfo APublishServer)
        {
            // A null result covers a missing proxy, a remote call that threw, and a server that
            // returned null, all alike.
            byte[] ReturnValue = null;
            // The error object is fetched before the call so the catch block can record into it;
            // it is passed by ref so the base class may set m_ErrorObj.
            IErrorMsg AErrorObj = base.GetErrorObj(ref m_ErrorObj);
            IRemotePartitionPublishService Svc = FindRemotePublishService(APublishServer);

            if (Svc != null)
            {
                // System data is keyed by interface type, so all publish-side calls share one
                // blob, separate from the blob for the subscribe interface.
                byte[] ASysData = base.GetSysData(typeof(IRemotePartitionPublishService));

                try
                {
                    // The blob goes by ref so the remote side can return an updated version, which
                    // the finally block then hands back.
                    ReturnValue = Svc.GetTableList(ref ASysData);
                }
                catch (Exception AException)
                {
                    this.ErrorTransact(AException, ref AErrorObj);
                }
                finally
                {
                    // Runs after success and after a caught exception alike, so TransactSysData
                    // sees whatever ASysData holds at that moment.
                    this.TransactSysData(typeof(IRemotePartitionPublishService), ASysData);
                }
            }
               
            return ReturnValue;
        }

        /// <summary>
        /// 取得发布数据表数据包大小
        /// </summary>
        /// <param name="APublishServer">发布服务器签名信息</param>
        /// <param name="ARequestData">需要发布数据表的请求数据</param>
        /// <returns>成功执行返回TRUE,发布的数据表数据包大小数据也包含在ARequestData中，否则返回FALSE</returns>
        public bool GetUpdateAmount(CRemoteServerInfo APublishServer, ref byte[] ARequestData)
        {
            // False covers both a missing proxy and an exception; on success the package sizes
            // come back inside ARequestData.
            bool ReturnValue = false;
            IErrorMsg AErrorObj = base.GetErrorObj(ref m_ErrorObj);
            IRemotePartitionPublishService Svc = FindRemotePublishService(APublishServer);

            if (Svc != null)
            {
                byte[] ASysData = base.GetSysData(typeof(IRemotePartitionPublishService));

                try
                {
                    ReturnValue = Svc.GetUpdateAmount(ref ARequestData, ref ASysData);
                }
                catch (Exception AException)
                {
                    this.ErrorTransact(AException, ref AErrorObj);
                }
                finally
                {
                    this.TransactSysData(typeof(IRemotePartitionPublishService), ASysData);
                }
            }

            return ReturnValue;
        }

       /// <summary>
       /// 发布品牌版本信息
       /// </summary>
       /// <param name="AServerInfo">订阅远程服务描述</param>
       /// <param name="ABrandVersionData">品牌版本信息，供更新品牌版本信息时使用</param>
       /// <returns>发布成功返回TRUE，否则返回FALSE</returns>
        public bool PublishBrandVersion(CRemoteServerInfo AServerInfo, byte[] ABrandVersionData)
        {
            bool ReturnValue = false;

            // When CheckMethodParameters rejects ABrandVersionData, the method returns false
            // before any error-object fetch, proxy lookup or system data access.
            if (!CheckMethodParameters(new object[] { ABrandVersionData }))
            {
                return ReturnValue;
            }
                
            IErrorMsg AErrorObj = base.GetErrorObj(ref m_ErrorObj);
            IRemotePartitionSubscribeService Svc = FindRemoteSubscribehService(AServerInfo);

            if (Svc != null)
            {
                // The blob is keyed by IRemotePartitionSubscribeService even though the call below
                // goes through the V2 interface, so it is shared with the other subscribe-side
                // calls.
                byte[] ASysData = base.GetSysData(typeof(IRemotePartitionSubscribeService));
                
                try
                {
                    // The call is made through IPartitionSubscribeServiceV2. A proxy lacking that
                    // interface throws InvalidCastException inside the try, which is recorded and
                    // leaves the result false.
                    ReturnValue = ((IPartitionSubscribeServiceV2)Svc).PublishBrandVersion(ABrandVersionData, ref ASysData);
                }
                catch (Exception AException)
                {
                    this.ErrorTransact(AException, ref AErrorObj);
                }
                finally
                {
                    this.TransactSysData(typeof(IRemotePartitionSubscribeService), ASysData);
                }
            }

            return ReturnValue;
        }

        /// <summary>
        /// 获得服务端指定版本的发布表的最新时间戳
        /// </summary>
        /// <param name="AServerInfo">订阅远程服务描述</param>
        /// <param name="ARequestData">请求数据，里面包含了发布表清单和发布表的版本信息</param>
        public void GetPartitionPublishTableLastTime(CRemoteServerInfo AServerInfo, 
            ref byte[] ARequestData)
        {
            // Only the request buffer is checked; on rejection the method returns silently, with
            // no error recorded.
            if (!CheckMethodParameters(new object[] {ARequestData}))
            {
                return;
            }
                
            IErrorMsg AErrorObj = base.GetErrorObj(ref m_ErrorObj);
            IRemotePartitionSubscribeService Svc = FindRemoteSubscribehService(AServerInfo);

            if (Svc != null)
            {
                byte[] ASysData = base.GetSysData(typeof(IRemotePartitionSubscribeService));
                
                try
                {
                    // The timestamps come back through ARequestData; because the method returns
                    // nothing, callers detect failure only through the error object.
                    Svc.GetPublishTableLastTime(ref ARequestData, ref ASysData);
                }
                catch (Exception AException)
                {
                    this.ErrorTransact(AException, ref AErrorObj);
                }
                finally
                {
                    this.TransactSysData(typeof(IRemotePartitionSubscribeService), ASysData);
                }
            }
        }

        /// <summary>
        /// 获得服务端指定版本的发布表的最新时间戳
        /// </summary>
        /// <param name="AServerInfo">订阅远程服务描述</param>
        /// <param name="ABrandID">订阅品牌</param>
        /// <param name="ARequestData">请求数据，里面包含了发布表清单和发布表的版本信息</param>
        public void GetPartitionPublishTableLastTime(CRemoteServerInfo AServerInfo,
            string ABrandID, ref byte[] ARequestData)
        {
            if (!CheckMethodParameters(new object[] {ARequestData}))
            {
                return;
            }

            IErrorMsg AErrorObj = base.GetErrorObj(ref m_ErrorObj);
            IRemotePartitionSubscribeService Svc = FindRemoteSubscribehService(AServerInfo);

            if (Svc != null)
            {
                byte[] ASysData = base.GetSysData(typeof(IRemotePartitionSubscribeService));
                
                try
                {
                    // Identical to the other overload except that ABrandID is passed to the remote
                    // method as an extra argument.
                    Svc.GetPublishTableLastTime(ABrandID,ref ARequestData, ref ASysData);
                }
                catch (Exception AException)
                {
                    this.ErrorTransact(AException, ref AErrorObj);
                }
                finally
                {
                    this.TransactSysData(typeof(IRemotePartitionSubscribeService), ASysData);
                }
            }
        }

        /// <summary>
        /// 根据品牌和版本获得辅助表的时间戳
        /// </summary>
        /// <param name="AServerInfo">订阅远程服务描述</param>
        /// <param name="ABrandID">品牌ID</param>
        /// <param name="ARequestData">以后判断是否成功的请求数据包</param>
        public void GetBrandVersion(CRemoteServerInfo AServerInfo, string ABrandID, ref byte[] ARequestData)
        {
            // Unlike the table-timestamp methods, no parameter check runs first, so ARequestData
            // goes to the remote call exactly as given.
            IErrorMsg AErrorObj = base.GetErrorObj(ref m_ErrorObj);
            IRemotePartitionSubscribeService Svc = FindRemoteSubscribehService(AServerInfo);

            if (Svc != null)
            {
                byte[] ASysData = base.GetSysData(typeof(IRemotePartitionSubscribeService));

                try
                {
                    Svc.GetBrandVersion(ABrandID,ref ARequestData, ref ASysData);
                }
                catch (Exception AException)
                {
                    this.ErrorTransact(AException, ref AErrorObj);
                }
                finally
                {
                    this.TransactSysData(typeof(IRemotePartitionSubscribeService), ASysData);
                }
            }
        }

        /// <summary>
        /// 获得订阅表的最新时间戳
        /// </summary>
        /// <param name="AServerInfo">订阅远程服务描述</param>
        /// <param name="ARequestData">请求数据</param>
        public void GetSubscribeTableLastTime(CRemoteServerInfo AServerInfo, ref byte[] ARequestData)
        {
            IErrorMsg AErrorObj = base.GetErrorObj(ref m_ErrorObj);
            IRemotePartitionSubscribeService Svc = FindRemoteSubscribehService(AServerInfo);

            if (Svc != null)
            {
                byte[] ASysData = base.GetSysData(typeof(IRemotePartitionSubscribeService));

                try
                {
                    // Forwards to the same remote GetPublishTableLastTime as the first
                    // GetPartitionPublishTableLastTime overload, but without that overload's
                    // parameter check.
                    Svc.GetPublishTableLastTime(ref ARequestData, ref ASysData);
                }
                catch (Exception AException)
                {
                    this.ErrorTransact(AException, ref AErrorObj);
                }
                finally
                {
                    this.TransactSysData(typeof(IRemotePartitionSubscribeService), ASysData);
                }
            }
        }

        /// <summary>
        /// 提交分部数据
        /// </summary>
        /// <param name="AServerInfo">订阅远程服务描述</param>
        /// <param name="AData">数据</param>
        /// <param name="ARequestData">以后判断是否成功的请求数据包</param>
        public void CommitPartitionData(CRemoteServerInfo AServerInfo, byte[] AData, 
            ref byte[] ARequestData)
        {
            // Only AData is validated; ARequestData is passed on without a check and carries the
            // commit outcome back to the caller.
            if (!CheckMethodParameters(new object[] { AData }))
            {
                return;
            }
                
            IErrorMsg AErrorObj = base.GetErrorObj(ref m_ErrorObj);
            IRemotePartitionSubscribeService Svc = FindRemoteSubscribehService(AServerInfo);

            if (Svc != null)
            {
                byte[] ASysData = base.GetSysData(typeof(IRemotePartitionSubscribeService));

                try
                {
                    // ExecCommit sends AData to the subscribe service; the caller reads the result
                    // from ARequestData, since nothing is returned here.
                    Svc.ExecCommit(AData, ref ARequestData, ref ASysData);
                }
                catch (Exception AException)
                {
                    this.ErrorTransact(AException, ref AErrorObj);
                }
                finally
                {
                    this.TransactSysData(typeof(IRemotePartitionSubscribeService), ASysData);
                }
            }
        }

        #endregion
    }
    #endregion
}
