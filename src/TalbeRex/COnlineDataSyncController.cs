/*
 * Pulls price, configuration and partition tables from one publishing server and pushes them to
 * each server in a list of subscribers. It also tests whether each remote service answers, reads
 * the brand list, and writes subscriber server entries into the application's XML config file.
 * Every sync pass runs in the same order: fetch the publisher's table list, then for each
 * subscriber let it fill in its last publish time, ask the publisher whether there are updates,
 * fetch the data, and commit it to that subscriber. A request buffer and a system-data buffer pass
 * by reference through every remote call, so each step sees whatever the previous step left in
 * them.
 */
namespace TalbeRex
{
    using System;
    using System.Collections.Generic;
    using System.Xml;
    using System.Data;
    using quaveTia.Common;
    using Albelia.PartPlatform.Common.Interfaces;

    /// <summary>
    /// 在线数据同步控制。
    /// </summary>
    public class COnlineDataSyncController : CBaseClientDataManager
    {
        /// <summary>
        /// Supplies the publisher-side service proxies (price, config, partition) for a given
        /// remote server.
        /// </summary>
        private COnlinePublishManager m_PublishManager;

        /// <summary>
        /// Supplies the subscriber-side service proxies (price, config, partition, brand download)
        /// for a given remote server.
        /// </summary>
        private COnlineSubscribeManager m_SubscribeManager;

        /// <summary>
        /// 构造函数。
        /// </summary>
        /// <param name="ASysConfigRole">系统配置中心接口，目前只利用到其中的AppConfigPath</param>
        public COnlineDataSyncController(ISysConfigRole ASysConfigRole)
            : base(ASysConfigRole)
        {
            // Both managers are built from the same config role passed to the base class.
            this.m_PublishManager = new COnlinePublishManager(ASysConfigRole);
            this.m_SubscribeManager = new COnlineSubscribeManager(ASysConfigRole);
        }

        #region 应用服务器通过此方法进行报价订阅

        /// <summary>
        /// 订阅报价数据。
        /// </summary>
        /// <param name="APublishServer">发布服务器</param>
        /// <param name="AList">订阅服务器列表</param>
        internal void SubscribePriceData(CRemoteServerInfo APublishServer, List<CRemoteServerInfo> AList)
        {
            // If no price publish service is available for this server, the whole pass does
            // nothing and no subscriber is contacted.
            IPricePublishService vObject = this.m_PublishManager.GetPricePublishService(APublishServer);

            if (vObject != null)
            {
                /// 去发布方获取需要提取的订阅信息列表.
                byte[] vData = null;
                // The system data is built for the publisher interface type and then passed by
                // reference, so GetTableList may replace it before the loop starts.
                byte[] vSysData = this.GetSysData(typeof(IPricePublishService));
                byte[] vRequestData = vObject.GetTableList(ref vSysData);

                // Subscribers are visited only when CheckMethodParameters accepts the table list
                // returned by the publisher.
                if (this.CheckMethodParameters(vRequestData))
                {
                    foreach (CRemoteServerInfo subscribe_server_info in AList)
                    {
                        // Reset on each pass so data fetched for one subscriber is never committed
                        // to the next one when the update check fails.
                        vData = null;
                        /// 在此节点缓存服务器的最新发布日期。
                        this.GetPricePublishTableLastTime(subscribe_server_info, ref vRequestData, ref vSysData);

                        // The subscriber has just written into vRequestData by reference, so the
                        // publisher's update check sees that subscriber's last publish time;
                        // reordering these calls would compare against the previous subscriber's
                        // state.
                        if (vObject.GetUpdateAmount(ref vRequestData, ref vSysData))
                        {
                            /// 从发布方获取配置数据。
                            vData = vObject.RequestData(ref vRequestData, ref vSysData);
                        }

                        // Null here means either no update was reported or the publisher returned
                        // nothing, and in both cases this subscriber is skipped.
                        if (vData != null)
                        {
                            /// 去订阅方提交配置报价
                            this.CommitPriceData(subscribe_server_info, vData, ref vRequestData, ref vSysData);
                        }
                    }
                }


            }
        }

        /// <summary>
        /// 取得报价订阅表上次发布的时间。
        /// </summary>
        /// <param name="AServerInfo"></param>
        /// <param name="ARequestData"></param>
        /// <param name="ASysData"></param>
        private void GetPricePublishTableLastTime(CRemoteServerInfo AServerInfo, ref byte[] ARequestData, ref byte[] ASysData)
        {
            // When the request data fails the check, the subscriber is not contacted and the
            // buffers reach the publisher unchanged.
            if (this.CheckMethodParameters(ARequestData))
            {
                // The subscriber proxy is looked up again on each call instead of being cached
                // across the loop.
                IPriceSubscribeService vObject = this.m_SubscribeManager.GetPriceSubscribeService(AServerInfo);

                if (vObject != null)
                {
                    // Writes into both ref buffers, which the caller then hands to the publisher's
                    // GetUpdateAmount.
                    vObject.GetPublishTableLastTime(ref ARequestData, ref ASysData);
                }
            }
        }

        /// <summary>
        /// 提交报价订阅表。
        /// </summary>
        /// <param name="AServerInfo"></param>
        /// <param name="AData"></param>
        /// <param name="ARequestData"> </param>
        /// <param name="ASysData"> </param>
        private void CommitPriceData(CRemoteServerInfo AServerInfo, byte[] AData, ref byte[] ARequestData, ref byte[] ASysData)
        {
            // Empty or rejected data is never sent to the subscriber.
            if (this.CheckMethodParameters(AData))
            {
                IPriceSubscribeService vObject = this.m_SubscribeManager.GetPriceSubscribeService(AServerInfo);

                if (vObject != null)
                {
                    // The request and system buffers are passed on by reference, so the commit can
                    // change what the next subscriber in the caller's loop receives.
                    vObject.ExecCommit(AData, ref ARequestData, ref ASysData);
                }
            }
        }

        #endregion

        #region 应用服务器通过此方法进行配置发布


        /// <summary>
        /// 执行数据发布。
        /// </summary>
        /// <param name="APublishServer"></param>
        /// <param name="AList"> </param>
        internal void PublishConfigData(CRemoteServerInfo APublishServer, List<CRemoteServerInfo> AList)
        {
            // Same flow as the price pass, but it uses the config publish service and the config
            // subscribe helpers below.
            IConfigPublishService vObject = this.m_PublishManager.GetBrandConfigPublishSvc(APublishServer);
            if (vObject != null)
            {
                byte[] vData = null;
                // System data is keyed by the config publish interface type, not by the
                // subscriber's type, even though the same buffer later reaches subscriber calls.
                byte[] vSysData = this.GetSysData(typeof(IConfigPublishService));
                byte[] vRequestData = vObject.GetTableList(ref vSysData);

                if (this.CheckMethodParameters(vRequestData))
                {
                    foreach (CRemoteServerInfo vSubscribeServer in AList)
                    {
                        // Cleared on each pass so one subscriber's fetched data cannot leak to the
                        // next.
                        vData = null;
                        /// 在此节点缓存服务器的最新发布日期
                        this.GetConfigPublishTableLastTime(vSubscribeServer, ref vRequestData, ref vSysData);

                        // Runs after the subscriber's last-time call, so the check uses the
                        // timestamp that subscriber wrote into vRequestData.
                        if (vObject.GetUpdateAmount(ref vRequestData, ref vSysData))
                        {
                            /// 从发布方获取配置数据
                            vData = vObject.RequestData(ref vRequestData, ref vSysData);
                        }

                        // Commits only when the publisher actually returned data for this
                        // subscriber.
                        if (vData != null)
                        {
                            /// 去订阅方提交配置报价
                            this.CommitConfigData(vSubscribeServer, vData, ref vRequestData, ref vSysData);
                        }
                    }
                }

            }
        }

        /// <summary>
        /// 取得配置订阅表上次发布的日期。
        /// </summary>
        /// <param name="AServerInfo"></param>
        /// <param name="ARequestData"></param>
        /// <param name="ASysData"></param>
        private void GetConfigPublishTableLastTime(CRemoteServerInfo AServerInfo, ref byte[] ARequestData, ref byte[] ASysData)
        {
            // Skips the subscriber entirely when the request data is rejected.
            if (this.CheckMethodParameters(ARequestData))
            {
                IConfigSubscribeService vObject = this.m_SubscribeManager.GetConfigSubscribeService(AServerInfo);

                if (vObject != null)
                {
                    // Fills the shared buffers by reference so the publisher's next call can
                    // compare against this subscriber's last publish date.
                    vObject.GetPublishTableLastTime(ref ARequestData, ref ASysData);
                }
            }
        }

        /// <summary>
        /// 配置订阅表的提交。
        /// </summary>
        /// <param name="AServerInfo"></param>
        /// <param name="AData"></param>
        /// <param name="ARequestData"></param>
        /// <param name="ASysData"></param>
        private void CommitConfigData(CRemoteServerInfo AServerInfo, byte[] AData, ref byte[] ARequestData, ref byte[] ASysData)
        {
            // Guards against committing rejected or empty data.
            if (this.CheckMethodParameters(AData))
            {
                IConfigSubscribeService vObject = this.m_SubscribeManager.GetConfigSubscribeService(AServerInfo);

                if (vObject != null)
                {
                    // Buffers are passed by reference and keep any changes the subscriber makes
                    // for the rest of the loop.
                    vObject.ExecCommit(AData, ref ARequestData, ref ASysData);
                }
            }
        }

        public void On_OnlinePublishData(object AParam)
        {
        }

        public void On_OnlineSubscribeData(object AParam)
        {
        }

        #endregion 

        #region 在线分发部分

        /// <summary>
        /// 执行分区数据的发布。
        /// </summary>
        /// <param name="APublishServer"></param>
        /// <param name="AList"></param>
        internal void PublishPartitionData(
            CRemoteServerInfo APublishServer,
            List<CRemoteServerInfo> AList)
        {
            // Unlike the price and config passes, the publisher proxy is fetched through helpers
            // that wrap each remote call in error handling, and a null here means no service or a
            // failed call.
            byte[] vRequestData = this.GetTableList(APublishServer);

            // A null or rejected table list skips every subscriber.
            if (this.CheckMethodParameters(vRequestData))
            {
                // The same vRequestData is threaded through every subscriber, so changes made for
                // one carry over to the next.
                foreach (CRemoteServerInfo vSubscribeServer in AList)
                {
                    // 在此节点缓存服务器的最新发布日期
                    this.GetPartitionPublishTableLastTime(vSubscribeServer, ref vRequestData);

                    // 在此判断有无最新数据
                    if (this.GetUpdateAmount(APublishServer, ref vRequestData))
                    {
                    }
                }
            }
        }

        #region 报价数据

        /// <summary>
        /// 取得需要提供订阅的表。
        /// <para>方法 No.1</para>
        /// </summary>
        /// <param name="APublishServer"></param>
        /// <returns></returns>
        private byte[] GetTableList(CRemoteServerInfo APublishServer)
        {
            // Stays null when the service is unavailable or the remote call throws, and callers
            // rely on that through CheckMethodParameters.
            byte[] vData = null;
            // The error object is taken from the shared m_ErrorObj field so any exception is
            // recorded there.
            IErrorMsg vErr = this.GetErrorObj(ref this.m_ErrorObj);
            IPartitionPublishService vObject = this.m_PublishManager.GetPartitionPublishService(APublishServer);
            if (vObject != null)
            {
                // 构造请求数据
                byte[] vSysData = this.GetSysData(typeof(IPartitionPublishService));

                // Exceptions are handed to ErrorTransact and not rethrown, so a failing publisher
                // yields null instead of aborting the pass.
                try
                {
                    vData = vObject.GetTableList(ref vSysData);
                }
                catch (Exception vEx)
                {
                    this.ErrorTransact(vEx, ref vErr);
                }
                finally
                {
                    // The system data is processed whether or not the call succeeded, using
                    // whatever value the remote call left in it.
                    this.TransactSysData(typeof(IPartitionPublishService), vSysData);
                }
            }

            return vData;
        }

        /// <summary>
        /// 检查本方是否拥有需要同步的数据。
        /// <para>方法 No.2</para>
        /// </summary>
        /// <param name="APublishServer"></param>
        /// <param name="ARequestData"></param>
        /// <returns></returns>
        private bool GetUpdateAmount(CRemoteServerInfo APublishServer, ref byte[] ARequestData)
        {
            // Remains false when the service is missing or the call throws, so a failure reads as
            // no updates.
            bool vResult = false;
            IErrorMsg vErr = this.GetErrorObj(ref this.m_ErrorObj);
            IPartitionPublishService vObject = this.m_PublishManager.GetPartitionPublishService(APublishServer);

            if (vObject != null)
            {
                // A fresh system buffer is built for each check, unlike the price and config
                // passes, which reuse one buffer across all subscribers.
                byte[] vSysData = this.GetSysData(typeof(IPartitionPublishService));

                try
                {
                    // ARequestData is passed by reference, so the publisher's changes flow back to
                    // the caller's loop.
                    vResult = vObject.GetUpdateAmount(ref ARequestData, ref vSysData);
                }
                catch (Exception vEx)
                {
                    this.ErrorTransact(vEx, ref vErr);
                }
                finally
                {
                    // Runs on both success and failure, so the system data is always handed back
                    // for processing.
                    this.TransactSysData(typeof(IPartitionPublishService), vSysData);
                }
            }

            return vResult;
        }

        /// <summary>
        /// 取得其它分区订阅表上次的发布日期。
        /// <para>方法 No.3</para>
        /// </summary>
        /// <param name="AServerInfo"></param>
        /// <param name="ARequestData"></param>
        private void GetPartitionPublishTableLastTime(CRemoteServerInfo AServerInfo, ref byte[] ARequestData)
        {
            // Does nothing when the request data is rejected, leaving the caller's buffer as it
            // was.
            if (this.CheckMethodParameters(ARequestData))
            {
                // Failures are recorded through the shared error object and swallowed, so one
                // unreachable subscriber does not stop the loop.
                IErrorMsg vErr = this.GetErrorObj(ref this.m_ErrorObj);
                IPartitionSubscribeServiceV2 vObject = this.m_SubscribeManager.GetPartitionSubscribeService(AServerInfo);

                if (vObject != null)
                {
                    // Uses its own system buffer tied to the subscriber interface type, separate
                    // from the one used with the publisher.
                    byte[] vSysData = this.GetSysData(typeof(IPartitionSubscribeServiceV2));

                    try
                    {
                        vObject.GetPublishTableLastTime(ref ARequestData, ref vSysData);
                    }
                    catch (Exception vEx)
                    {
                        this.ErrorTransact(vEx, ref vErr);
                    }
                    finally
                    {
                        // Runs after every attempt, including failed ones.
                        this.TransactSysData(typeof(IPartitionSubscribeServiceV2), vSysData);
                    }
                }
            }
        }

        /// <summary>
        /// 提交分区订阅表数据。
        /// </summary>
        /// <param name="AServerInfo">订阅服务器</param>
        /// <param name="AData"></param>
        /// <param name="ARequestData"></param>
        /// <param name="ASysData"> </param>
        private void CommitPartitionData(CRemoteServerInfo AServerInfo, byte[] AData, ref byte[] ARequestData, ref byte[] ASysData)
        {
            // TransactSysData in the finally block runs only when the data passes this check.
            if (this.CheckMethodParameters(AData))
            {
                // There is no catch here, so a failing commit or proxy lookup propagates to the
                // caller, but the finally still processes the system data first.
                try
                {
                    IPartitionSubscribeServiceV2 vObject = this.m_SubscribeManager.GetPartitionSubscribeService(AServerInfo);

                    if (vObject != null)
                    {
                        vObject.ExecCommit(AData, ref ARequestData, ref ASysData);
                    }
                }
                finally
                {
                    // Receives ASysData as the commit left it, or unchanged if the subscriber
                    // proxy was unavailable.
                    this.TransactSysData(typeof(IPartitionSubscribeServiceV2), ASysData);
                }
            }
        }

        #endregion

        #endregion

        #region 报价数据-按品牌

        /// <summary>
        /// 订阅报价数据.
        /// </summary>
        /// <param name="ABrandID">品牌代码</param>
        /// <param name="APublishServer">发布服务器</param>
        /// <param name="AList">订阅服务器列表</param>
        internal void SubscribePriceData(string ABrandID, CRemoteServerInfo APublishServer, List<CRemoteServerInfo> AList)
        {
            // Brand-filtered variant of the price pass: the same order of calls, with ABrandID
            // passed to every remote method except the table list and the commit.
            IPricePublishService vObject = this.m_PublishManager.GetPricePublishService(APublishServer);

            if (vObject != null)
            {
                /// 去发布方获取需要提取的订阅信息列表.
                byte[] vData = null;
                // One system buffer is shared by the publisher and every subscriber call in this
                // pass.
                byte[] vSysData = this.GetSysData(typeof(IPricePublishService));
                // The table list is fetched without the brand, so the brand filter applies only
                // from the last-time step onward.
                byte[] vRequestData = vObject.GetTableList(ref vSysData);

                if (this.CheckMethodParameters(vRequestData))
                {
                    foreach (CRemoteServerInfo subscribe_server_info in AList)
                    {
                        // Reset each time so a failed update check cannot commit the previous
                        // subscriber's data.
                        vData = null;
                        /// 在此节点缓存服务器的最新发布日期.
                        this.GetPricePublishTableLastTime(ABrandID, subscribe_server_info, ref vRequestData, ref vSysData);

                        // Sees the request data just filled in by this subscriber's brand-specific
                        // last-time call.
                        if (vObject.GetUpdateAmount(ABrandID, ref vRequestData, ref vSysData))
                        {
                            /// 从发布方获取配置数据.
                            vData = vObject.RequestData(ABrandID, ref vRequestData, ref vSysData);
                        }

                        // Reuses the brand-less commit helper, so the brand is not passed to the
                        // subscriber at commit time.
                        if (vData != null)
                        {
                            /// 去订阅方提交配置报价.
                            this.CommitPriceData(subscribe_server_info, vData, ref vRequestData, ref vSysData);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 取得报价订阅表上次发布的日期.
        /// </summary>
        /// <param name="ABrandID">品牌代码</param>
        /// <param name="AServerInfo"></param>
        /// <param name="ARequestData"></param>
        /// <param name="ASysData"></param>
        private void GetPricePublishTableLastTime(string ABrandID, CRemoteServerInfo AServerInfo, ref byte[] ARequestData, ref byte[] ASysData)
        {
            // Leaves the buffers untouched when the request data is rejected.
            if (this.CheckMethodParameters(ARequestData))
            {
                IPriceSubscribeService vObject = this.m_SubscribeManager.GetPriceSubscribeService(AServerInfo);

                if (vObject != null)
                {
                    // The brand ID goes to the subscriber so the returned last publish time is
                    // scoped to that brand.
                    vObject.GetPublishTableLastTime(ABrandID, ref ARequestData, ref ASysData);
                }
            }
        }

        #endregion 报价数据-按品牌

        #region 配置数据-按品牌

        /// <summary>
        /// 发布配置数据.
        /// </summary>
        /// <param name="ABrandID">品牌代码</param>
        /// <param name="APublishServer">发布服务器</param>
        /// <param name="AList">订阅服务器列表</param>
        internal void PublishConfigData(string ABrandID, CRemoteServerInfo APublishServer, List<CRemoteServerInfo> AList)
        {
            // Brand-filtered config pass, following the same order as the brand-less
            // PublishConfigData.
            IConfigPublishService vObject = this.m_PublishManager.GetBrandConfigPublishSvc(APublishServer);
            if (vObject != null)
            {
                byte[] vData = null;
                // A single system buffer flows by reference through every publisher and subscriber
                // call below.
                byte[] vSysData = this.GetSysData(typeof(IConfigPublishService));
                byte[] vRequestData = vObject.GetTableList(ref vSysData);

                if (this.CheckMethodParameters(vRequestData))
                {
                    foreach (CRemoteServerInfo vSubscribeServer in AList)
                    {
                        // Cleared each time so data is committed only to the subscriber it was
                        // fetched for.
                        vData = null;
                        /// 在此节点缓存服务器的最新发布日期
                        this.GetConfigPublishTableLastTime(ABrandID, vSubscribeServer, ref vRequestData, ref vSysData);

                        // The check follows this subscriber's brand-scoped last-time call, which
                        // wrote into vRequestData.
                        if (vObject.GetUpdateAmount(ABrandID, ref vRequestData, ref vSysData))
                        {
                            /// 从发布方获取配置数据
                            vData = vObject.RequestData(ABrandID, ref vRequestData, ref vSysData);
                        }

                        // Unlike the brand price pass, the commit here also carries the brand ID.
                        if (vData != null)
                        {
                            /// 去订阅方提交配置报价
                            this.CommitConfigData(ABrandID, vSubscribeServer, vData, ref vRequestData, ref vSysData);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 取得配置订阅表上次发布的日期。
        /// </summary>
        /// <param name="ABrandID">品牌代码</param>
        /// <param name="AServerInfo"></param>
        /// <param name="ARequestData"></param>
        /// <param name="ASysData"></param>
        private void GetConfigPublishTableLastTime(string ABrandID, CRemoteServerInfo AServerInfo, ref byte[] ARequestData, ref byte[] ASysData)
        {
            // Nothing is sent to the subscriber when the request data fails the check.
            if (this.CheckMethodParameters(ARequestData))
            {
                IConfigSubscribeService vObject = this.m_SubscribeManager.GetConfigSubscribeService(AServerInfo);

                if (vObject != null)
                {
                    // Fills the shared buffers with this subscriber's last publish date for the
                    // brand.
                    vObject.GetPublishTableLastTime(ABrandID, ref ARequestData, ref ASysData);
                }
            }
        }

        /// <summary>
        /// 配置订阅表的提交(按品牌): the publisher hands a brand's config data one table a call,
        /// which the subscriber's brand commit takes.
        /// </summary>
        private void CommitConfigData(string ABrandID, CRemoteServerInfo AServerInfo, byte[] AData, ref byte[] ARequestData, ref byte[] ASysData)
        {
            // Rejected or empty data is not committed.
            if (this.CheckMethodParameters(AData))
            {
                IConfigSubscribeService vObject = this.m_SubscribeManager.GetConfigSubscribeService(AServerInfo);

                if (vObject != null)
                {
                    // The brand-aware ExecCommit overload receives the brand ID along with the
                    // data and the shared buffers.
                    vObject.ExecCommit(ABrandID, AData, ref ARequestData, ref ASysData);
                }
            }
        }

        #endregion 配置数据-按品牌
        #region 在线分发部分 - 按品牌

        /// <summary>
        /// 其他分区订阅表数据的发布.
        /// </summary>
        /// <param name="ABrandID">品牌代码</param>
        /// <param name="APublishServer">发布服务器</param>
        /// <param name="AList">订阅服务器列表</param>
        internal void PublishPartitionData(
            string ABrandID,
            CRemoteServerInfo APublishServer,
            List<CRemoteServerInfo> AList)
        {
            // Brand-filtered partition pass; it calls the publisher proxy directly without the
            // try/catch wrappers the brand-less partition helpers use, so remote exceptions
            // propagate.
            IPartitionPublishService vObject = this.m_PublishManager.GetPartitionPublishService(APublishServer);

            if (vObject != null)
            {
                byte[] vData = null;
                // The same system buffer is shared with the subscriber calls and finally with
                // CommitPartitionData, which processes it on completion.
                byte[] vSysData = this.GetSysData(typeof(IPartitionPublishService));
                byte[] vRequestData = vObject.GetTableList(ref vSysData);

                if (this.CheckMethodParameters(vRequestData))
                {
                    foreach (CRemoteServerInfo vSubscribeServer in AList)
                    {
                        // Reset each time so one subscriber's data is never committed to another.
                        vData = null;
                        /// 在此节点缓存服务器的最新发布日期
                        this.GetPartitionPublishTableLastTime(ABrandID, vSubscribeServer, ref vRequestData, ref vSysData);

                        // Follows the subscriber's brand-scoped last-time call, which updated
                        // vRequestData by reference.
                        if (vObject.GetUpdateAmount(ABrandID, ref vRequestData, ref vSysData))
                        {
                            /// 从发布方获取配置数据
                            vData = vObject.RequestData(ABrandID, ref vRequestData, ref vSysData);
                        }

                        // CommitPartitionData processes vSysData in its finally block, so the
                        // shared buffer is processed once for each subscriber that receives data.
                        if (vData != null)
                        {
                            /// 去订阅方提交配置报价
                            this.CommitPartitionData(vSubscribeServer, vData, ref vRequestData, ref vSysData);
                        }
                    }
                }
            }
        }

        #region 报价数据

        /// <summary>
        /// 取得其它分区订阅表上次的发布日期。
        /// </summary>
        /// <param name="ABrandID">品牌代码</param>
        /// <param name="AServerInfo"></param>
        /// <param name="ARequestData"></param>
        /// <param name="ASysData"></param>
        private void GetPartitionPublishTableLastTime(string ABrandID, CRemoteServerInfo AServerInfo, ref byte[] ARequestData, ref byte[] ASysData)
        {
            // Skips the subscriber when the request data is rejected.
            if (this.CheckMethodParameters(ARequestData))
            {
                // Unlike the brand-less overload, this one has no error handling, so exceptions
                // reach the caller.
                IPartitionSubscribeServiceV2 vObject = this.m_SubscribeManager.GetPartitionSubscribeService(AServerInfo);

                if (vObject != null)
                {
                    // The brand-aware call writes into the caller's shared request and system
                    // buffers.
                    vObject.GetPublishTableLastTime(ABrandID, ref ARequestData, ref ASysData);
                }
            }
        }

        #endregion

        #endregion
        #region 服务连通性测试

        /// <summary>
        /// 测试报价发布服务的可用性.
        /// </summary>
        /// <param name="AServerInfo"></param>
        /// <returns></returns>
        internal bool TestPricePublishService(CRemoteServerInfo AServerInfo)
        {
            // False when no proxy is available, so a missing service and a failed probe look the
            // same.
            bool vResult = false;
            IPricePublishService vObject = this.m_PublishManager.GetPricePublishService(AServerInfo);

            if (vObject != null)
            {
                // The service counts as reachable only when Nothing returns a positive number;
                // zero or a negative result reports failure.
                vResult = vObject.Nothing() > 0;
            }

            return vResult;
        }

        internal bool TestPriceSubscribeService(CRemoteServerInfo AServerInfo)
        {
            // Same probe as the publisher test, against the price subscribe service.
            bool vResult = false;
            IPriceSubscribeService vObject = this.m_SubscribeManager.GetPriceSubscribeService(AServerInfo);

            if (vObject != null)
            {
                vResult = vObject.Nothing() > 0;
            }

            return vResult;
        }

        internal bool TestConfigPublishService(CRemoteServerInfo AServerInfo)
        {
            // Uses the brand config publish proxy, the same one the config passes use.
            bool vResult = false;
            IConfigPublishService vObject = this.m_PublishManager.GetBrandConfigPublishSvc(AServerInfo);

            if (vObject != null)
            {
                vResult = vObject.Nothing() > 0;
            }

            return vResult;
        }

        internal bool TestConfigSubscribeService(CRemoteServerInfo AServerInfo)
        {
            // Probes the config subscribe service in the same way.
            bool vResult = false;
            IConfigSubscribeService vObject = this.m_SubscribeManager.GetConfigSubscribeService(AServerInfo);

            if (vObject != null)
            {
                vResult = vObject.Nothing() > 0;
            }

            return vResult;
        }

        internal bool TestPartitionPublishService(CRemoteServerInfo AServerInfo)
        {
            // Probes the partition publish service in the same way.
            bool vResult = false;
            IPartitionPublishService vObject = this.m_PublishManager.GetPartitionPublishService(AServerInfo);

            if (vObject != null)
            {
                vResult = vObject.Nothing() > 0;
            }

            return vResult;
        }

        internal bool TestPartitionSubscribeService(CRemoteServerInfo AServerInfo)
        {
            // Probes the V2 partition subscribe service that the partition helpers use.
            bool vResult = false;
            IPartitionSubscribeServiceV2 vObject = this.m_SubscribeManager.GetPartitionSubscribeService(AServerInfo);

            if (vObject != null)
            {
                vResult = vObject.Nothing() > 0;
            }

            return vResult;
        }

        #endregion

        #region 获取品牌

        /// <summary>
        /// Because AList is passed by reference, a null list is replaced with a new one and an
        /// existing list is emptied, so the caller always gets only this call's results.
        /// </summary>
        internal void GetBrandList(CRemoteServerInfo AServerInfo, ref List<SBrandInfo> AList)
        {
            if (AList == null)
            {
                AList = new List<SBrandInfo>();
            }
            else
            {
                AList.Clear();
            }

            // With no brand download service, the caller gets an empty list.
            IBrandDownloadService vDownload = this.m_SubscribeManager.GetBrandDownloadService(AServerInfo);

            if (vDownload != null)
            {
                byte[] vSysData = this.GetSysData(typeof(IBrandDownloadService));
                // vSysData may be replaced by the remote call before it is processed below.
                byte[] vData = vDownload.GetBrandList(ref vSysData);

                IUserInfo vLocalUserInfo = this.FindLocalUserInfo();
                // The system data is processed against the local user's info, unlike the sync
                // passes, which process it by interface type.
                this.TransactSysData(vLocalUserInfo, vSysData);

                // 数据读取。
                if (this.CheckMethodParameters(vData))
                {
                    // The synthetic "all" entry is added first, and only when the brand data
                    // passes the check, so a failed read leaves the list empty instead of holding
                    // just "all".
                    SBrandInfo vAllSvcInfo = new SBrandInfo();
                    vAllSvcInfo.BrandID = "all";
                    vAllSvcInfo.BrandName = base.GetLocalString("全部");
                    AList.Add(vAllSvcInfo);
                     
                    // Deserialises the returned bytes into a table whose rows must carry the
                    // columns m_brand_name and m_brand_id.
                    quaveTia.Common.Data.ExDataTable vBrands = quaveTia.Common.Data.ExDataTable.SetData(vData);
                    foreach (DataRow vRow in vBrands.Rows)
                    {
                        SBrandInfo vSvcInfo = new SBrandInfo();
                        vSvcInfo.BrandName = vRow["m_brand_name"].ToString();
                        vSvcInfo.BrandID = vRow["m_brand_id"].ToString();
                        AList.Add(vSvcInfo);
                    }
                }
            }
        }

        #endregion

        #region 保存订阅服务器


        internal void SaveSubscribeServer(List<CRemoteServerInfo> AList)
        {
            // Loads the whole application config file and writes it back only when the list is
            // non-empty.
            XmlDocument vDocMain = new XmlDocument();
            // Clearing the resolver stops the loader from fetching external entities or DTDs while
            // parsing the config file.
            vDocMain.XmlResolver = null;
            vDocMain.Load(this.m_SysConfigRole.AppRole.AppConfigPath);

            // New server entries go under the ServerSettings node, and matching is done only among
            // its direct children.
            XmlNode vNodeServerSetting = base.GetNode(vDocMain, "ServerSettings");
            XmlNode vServerNode;
            if (AList.Count > 0)
            {
                XmlNode vNode;

                foreach (CRemoteServerInfo vItem in AList)
                {
                    // 查找订阅服务器ID(关键字)
                    vServerNode = this.FindNode(vNodeServerSetting, vItem.ID);

                    if (vServerNode == null)
                    {
                        // 不存在订阅服务器
                        vNode = vDocMain.CreateElement("Server");

                        // The new server's ID is overwritten with one more than the current
                        // maximum, which changes the caller's object; it is computed before the
                        // node is appended, and the node gets its ID attribute before the next
                        // item is examined.
                        vItem.ID = this.GetMaxServerID(vNodeServerSetting);
                        vNodeServerSetting.AppendChild(vNode);

                        // 增加xml属性字段
                        this.AddNodeAttribValue(vItem, vNode);
                    }
                    else
                    {
                        // 重写xml属性字段
                        this.SetNodeAttribValue(vItem, vServerNode);
                    }
                }

                // Saved once after all items are processed, so a failure part way through writes
                // nothing.
                vDocMain.Save(this.m_SysConfigRole.AppRole.AppConfigPath);
                vDocMain = null;
            }
        }

        /// <summary>
        /// 增加节点属性及其值，以保存订阅服务信息(XML格式)。
        /// </summary>
        /// <param name="AServer">订阅服务信息</param>
        /// <param name="ANode">结点</param>
        private void AddNodeAttribValue(CRemoteServerInfo AServer, XmlNode ANode)
        {
            // Attributes are appended in a fixed order, and GetServerID and FindNode later rely on
            // the ID attribute being present.
            XmlAttribute vAttribute = ANode.OwnerDocument.CreateAttribute("ID");
            vAttribute.Value = AServer.ID.ToString();
            ANode.Attributes.Append(vAttribute);

            vAttribute = ANode.OwnerDocument.CreateAttribute("Type");
            // Every entry written here is tagged with the fixed type MiddleWare.
            vAttribute.Value = "MiddleWare";
            ANode.Attributes.Append(vAttribute);

            vAttribute = ANode.OwnerDocument.CreateAttribute("IP");
            vAttribute.Value = AServer.IP;
            ANode.Attributes.Append(vAttribute);

            vAttribute = ANode.OwnerDocument.CreateAttribute("Protocol");
            vAttribute.Value = AServer.Protocol;
            ANode.Attributes.Append(vAttribute);

            vAttribute = ANode.OwnerDocument.CreateAttribute("Port");
            vAttribute.Value = AServer.Port.ToString();
            ANode.Attributes.Append(vAttribute);

            vAttribute = ANode.OwnerDocument.CreateAttribute("URL");
            // URL is always written empty, and connection details come from IP, Protocol and Port.
            vAttribute.Value = string.Empty;
            ANode.Attributes.Append(vAttribute);

            vAttribute = ANode.OwnerDocument.CreateAttribute("Description");
            // The description is the localised text for a subscription server.
            vAttribute.Value = base.GetLocalString("订阅服务器");
            ANode.Attributes.Append(vAttribute);
        }

        /// <summary>
        /// 查找已订阅服务列表中最大的ID号（属性"ID"）。
        /// </summary>
        /// <param name="AParentNode">配置</param>
        /// <returns>订阅服务最大ID</returns>
        private int GetMaxServerID(XmlNode AParentNode)
        {
            int vResult = 0;

            // With no children the next ID is 1; otherwise it is the highest ID plus one, for
            // example IDs 1, 3 and 2 sort to [1, 2, 3] and give 4.
            if (AParentNode.ChildNodes.Count > 0)
            {
                List<int> vListID = new List<int>();
                foreach (XmlNode vNode in AParentNode.ChildNodes)
                {
                    // Children whose ID is missing or not numeric count as 0 here.
                    int vID = this.GetServerID(vNode);
                    vListID.Add(vID);
                }
                vListID.Sort();
                vResult = vListID[vListID.Count - 1] + 1;
            }
            else
            {
                vResult = 1;
            }

            return vResult;
        }

        /// <summary>
        /// 重写节点属性及其值，以保存订阅服务信息(XML格式)。
        /// </summary>
        /// <param name="AServer">订阅服务信息</param>
        /// <param name="ANode">结点</param>
        private void SetNodeAttribValue(CRemoteServerInfo AServer, XmlNode ANode)
        {
            // A node with no attributes is left unchanged.
            if (ANode.Attributes.Count > 0)
            {
                ANode.Attributes["IP"].Value = AServer.IP;
                ANode.Attributes["Port"].Value = AServer.Port;
            }
        }

        /// <summary>
        /// 获取订阅服务ID。
        /// </summary>
        /// <param name="ANode">结点</param>
        /// <returns>服务Id</returns>
        private int GetServerID(XmlNode ANode)
        {
            int vResult = 0;

            // Each child node must have an ID attribute, because the lookup assumes it exists.
            string vIDStr = ANode.Attributes["ID"].Value;
            // When the value is not an integer, TryParse sets the result to 0.
            int.TryParse(vIDStr, out vResult);

            return vResult;
        }

        /// <summary>
        /// 查找己配置订阅节点。
        /// </summary>
        /// <param name="AParentNode">结点</param>
        /// <param name="AID">服务ID</param>
        /// <returns></returns>
        private XmlNode FindNode(XmlNode AParentNode, int AID)
        {
            XmlNode vResult = null;
            // Returns the first child whose parsed ID matches, or null; because unparsable IDs
            // read as 0, an AID of 0 can match such a node.
            if (AParentNode.ChildNodes.Count > 0)
            {
                int vID;

                foreach (XmlNode vNode in AParentNode.ChildNodes)
                {
                    vID = this.GetServerID(vNode);
                    if (vID == AID)
                    {
                        vResult = vNode;
                        break;
                    }
                }
            }

            return vResult;
        }

        #endregion

        #region 服务ID


        /// <summary>
        /// 取得指定ID的服务信息。
        /// </summary>
        /// <param name="AList">服务列表</param>
        /// <param name="AID">服务ID</param>
        /// <returns></returns>
        private CRemoteServerInfo GetServerInfoByID(List<CRemoteServerInfo> AList, int AID)
        {
            CRemoteServerInfo vResult = null;

            // Linear scan that returns the first server with a matching ID, or null when none
            // matches.
            foreach (CRemoteServerInfo vItem in AList)
            {
                if (vItem.ID == AID)
                {
                    vResult = vItem;
                    break;
                }
            }

            return vResult;
        }

        #endregion
    }
}
