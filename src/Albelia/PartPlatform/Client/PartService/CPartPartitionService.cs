/*
 * Forwards part-partition requests to an IPartitionServices object and tracks asynchronous
 * partition work. For cloud-priority configurations the constructor creates a proxy at once.
 * Otherwise FindService fetches the service lazily, and when a local user exists the constructor
 * records the default server for that user's kind on the system role. The forwarding methods do
 * nothing, or return 0 or null, when no service is found. PartPartitionV3 stores the callback that
 * PartitionCompleted later invokes, and Cancel and PartitionCompleted share a static lock over the
 * thread table.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using quaveTia.Common;
using Albelia.PartPlatform.Client.Services;
using Albelia.PartPlatform.Common;
using Albelia.PartPlatform.Common.Interfaces;
using quaveTia.Common.Data;

namespace Albelia.PartPlatform.Client.PartService
{
    /// <summary>
    /// 零件库管理服务器类
    /// </summary>
    public class CPartPartitionService : CBasePartServer
    {
        /// <summary>
        /// 总数
        /// </summary>
        private Int32 m_TotalCount;

        /// <summary>
        /// 对象锁
        /// </summary>
        private static readonly Object m_Obj = new Object();

        /// <summary>
        /// 零件分拣服务
        /// </summary>
        private IPartitionServices m_PartPartitionServ = null;

        /// <summary>
        /// 零件分拣异步接口
        /// </summary>
        private SinkPartitionEvent SinkPartitionEvent;

        /// <summary>
        /// 线程列表
        /// </summary>
        private Hashtable m_ThreadList = new Hashtable();

        /// <summary>
        /// 零件库管理服务器
        /// </summary>
        private CPartPartitionService()
        {
        }

        /// <summary>
        /// 零件库管理服务器
        /// </summary>
        /// <param name="ASysConfigRole"></param>
        /// <param name="ADataSvc"></param>
        public CPartPartitionService(ISysConfigRole ASysConfigRole, 
            IDataAccess ADataSvc):base(ASysConfigRole,ADataSvc)
        {
            // Priority decides how the service is reached. For ClouldServer a proxy for
            // IPartitionServices is created now; otherwise m_PartPartitionServ stays null until
            // FindService first fills it.
            IAppConfigManager m_AppConfig = ConfigManager.GetPlatformConfig(ASysConfigRole);
            if (m_AppConfig.Priority ==  ServerType.ClouldServer)
            {
                m_PartPartitionServ = new CPartServiceProxy(ASysConfigRole, typeof(IPartitionServices));
            }
            else
            {
                //根据用户类型找
                CRemoteObjectConfig m_ROConfig = ConfigManager.GetRemoteObjectConfig(ASysConfigRole, typeof(IPartitionServices));
                //更改服务器信息 
                IUserInfo m_UserInfo = FindLocalUserInfo();
                // Without a local user, the role's PartServerInfo is left as it was.
                if (m_UserInfo != null)
                {
                    CRemoteServerInfo m_ServerInfo = null;
                    // LoginUser gets the Normal default server; every other kind gets the
                    // Experience one.
                    if (m_UserInfo.LocalUserKind == ELocalUserKind.LoginUser)
                    {
                        m_ServerInfo = m_AppConfig.GetDefaultServerInfo(ESysUserType.Normal);
                    }
                    else
                    {
                        m_ServerInfo = m_AppConfig.GetDefaultServerInfo(ESysUserType.Experience);
                    }

                    ((IServerInfo)ASysConfigRole).PartServerInfo = String.Format("{0}({1}://{2}:{3})",
                        m_ServerInfo.Description, m_ServerInfo.Protocol, m_ServerInfo.IP, m_ServerInfo.Port);
                }
            }
        }

        /// <summary>
        /// 查找服务
        /// </summary>
        /// <returns></returns>
        private IPartitionServices FindService()
        {
            // A null from GetServiceObject is not remembered, so each later call tries again.
            if (m_PartPartitionServ == null)
            {
                m_PartPartitionServ = (IPartitionServices)GetServiceObject(typeof(IPartitionServices));    
            }
            return m_PartPartitionServ;
        }

        #region//远程服务

        /// <summary>
        /// 什么都不做
        /// </summary>
        /// <returns></returns>
        public int Nothing()
        {
            IPartitionServices m_TmpPartPartitionServ  = FindService();
            if (m_TmpPartPartitionServ != null)
            {
                return m_TmpPartPartitionServ.Nothing();
            }
            
            // With no service the call reports 0 instead of failing.
            return 0;
        }

        /// <summary>
        /// 零件分拣程序 V1.0
        /// </summary>
        /// <param name="AVdata"></param>
        /// <returns></returns>
        public Byte[] PartPartitionV2(Byte[] AVdata, ref Byte[] APassport, out Byte[] AErrorObj)
        {
            Byte[] m_VdataPartPartition = null;
            // AErrorObj is cleared first so the out parameter is assigned even when no service is
            // found and null is returned.
            AErrorObj = null;

            IPartitionServices m_TmpPartPartitionServ = FindService();
            if (m_TmpPartPartitionServ != null)
            {
                m_VdataPartPartition = m_TmpPartPartitionServ.PartPartitionV2(AVdata, ref APassport, out AErrorObj);
            }

            return m_VdataPartPartition;
        }

        /// <summary>
        /// 零件分拣程序 V2.0
        /// </summary>
        /// <param name="AVdata"></param>
        public void PartPartitionV3(ref Byte[] AVdata, SinkPartitionEvent ASinkPartitionEvent)
        {
            // Only one callback is kept per instance. A later call replaces it, and
            // PartitionCompleted delivers every result to the latest one.
            this.SinkPartitionEvent = ASinkPartitionEvent;

            CPartitionWorkThread m_PartitionWorkThread = new CPartitionWorkThread(m_SysConfigRole);
            m_PartitionWorkThread.PartPartitionV2(ref AVdata);
        }

        /// <summary>
        /// 取消
        /// 终止执行中的进程
        /// </summary>
        public void Cancel()
        {
            CPartitionWorkThread m_PartitionWorkThread = null;
            lock (m_Obj)
            {
                // Keys are read as Int32, so the table must hold only integer thread IDs. The loop
                // itself leaves the table unchanged, and it is cleared only after the loop ends.
                foreach(Int32 i in m_ThreadList.Keys)
                {
                    m_PartitionWorkThread = (CPartitionWorkThread)m_ThreadList[i];
                    m_PartitionWorkThread.Cancel(OnCancelPartition);

                }

                m_ThreadList.Clear();

            }
        }

        /// <summary>
        /// 取消回调
        /// </summary>
        /// <param name="AThreadID"></param>
        public void OnCancelPartition(Int32 AThreadID)
        {
            
        }



        /// <summary>
        /// 异步句柄代理
        /// </summary>
        /// <param name="AResultData"></param>
        /// <param name="ASysData"></param>
        /// <param name="AThreadID"></param>
        public void PartitionCompleted(Byte[] AResultData, Byte[] ASysData, Int32 AThreadID)
        {
            // Removal and notification both happen under the static lock, so Cancel in any
            // instance waits while the callback runs. PartPartitionV3 must have set
            // SinkPartitionEvent first, since a null delegate cannot be invoked.
            lock (m_Obj)
            {
                //归还索引
                if (m_ThreadList.Contains(AThreadID))
                {
                    m_ThreadList.Remove(AThreadID);
                }

                //通知外部
                SinkPartitionEvent(AResultData, ASysData);
            }
        }

        #endregion

        #region //初始化服务

        /// <summary>
        /// 初始化配置信息
        /// </summary>
        /// <param name="AUserInfo"></param>
        public override void InitService(IUserInfo AUserInfo)
        {
            // All three InitService overloads pass their arguments unchanged to the partition
            // service and do nothing when none is found.
            IPartitionServices m_TmpPartPartitionServ = FindService();
            if (m_TmpPartPartitionServ != null)
            {
                m_TmpPartPartitionServ.InitService(AUserInfo);
            }
        }

        /// <summary>
        /// 初始化配置信息
        /// </summary>
        /// <param name="AUserInfo"></param>
        public override void InitService(IUserInfo AUserInfo, String ABrandID)
        {
            IPartitionServices m_TmpPartPartitionServ = FindService();
            if (m_TmpPartPartitionServ != null)
            {
                m_TmpPartPartitionServ.InitService(AUserInfo,ABrandID);
            }
        }

        /// <summary>
        /// 初始化配置信息
        /// </summary>
        /// <param name="AUserInfo"></param> 
        public override void InitService(IUserInfo AUserInfo, String ABrandID, 
            IDataAccess ADataAccess)
        {
            IPartitionServices m_TmpPartPartitionServ = FindService();
            if (m_TmpPartPartitionServ != null)
            {
                m_TmpPartPartitionServ.InitService(AUserInfo, ABrandID, ADataAccess);
            }
        }

        #endregion
    }
}
