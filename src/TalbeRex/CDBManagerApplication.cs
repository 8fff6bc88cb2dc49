/*
 * Hosts the database manager as a platform application. The constructor calls Init first and then
 * builds four controllers: online sync, partition sync, offline publish and offline subscribe.
 * Each controller receives the same configuration role, and each is exposed through a read-only
 * property. GetServerList asks the platform configuration manager for the configuration of the
 * current role and user, and copies each remote server entry into a new list.
 */
using System.Collections.Generic;
using quaveTia.Common;
using quaveTia.Common.Data;
using quaveTia.Client.Common;
using quaveTia.Common.Attribute;

namespace TalbeRex
{
    [CPlatformAttribute(EPlatformType.C_S)]
    [CApplicationAttribute(EAppType.C,"AlbeliaDBManager")]
    public class CDBManagerApplication : CBaseApplication
    {
        private COnlineDataSyncController m_OnlineSyncManager = null;
        public COnlineDataSyncController OnlineSyncManager
        {
            get { return m_OnlineSyncManager; }
        }

        private CPartitionDataSyncController m_OnlinePartitionSyncManager = null;
        public CPartitionDataSyncController OnlinePartitionSyncManager
        {
            get { return m_OnlinePartitionSyncManager; }
        }

        private COfflineDataPublishTaskController m_OfflineDataPublishTaskController;
        public COfflineDataPublishTaskController OfflineDataPublishTaskController
        {
            get { return m_OfflineDataPublishTaskController; }
        }

        private COfflineDataSubscribeTaskController m_OfflineDataSubscribeTaskCtrl;
        public COfflineDataSubscribeTaskController OfflineDataSubscribeTaskCtrl
        {
            get { return m_OfflineDataSubscribeTaskCtrl; }
        }

        public CDBManagerApplication() : base()
        {
            // Init runs before the controllers are created, so each of the four receives
            // m_SysConfigRole as it stands after this call.
            Init(this.GetType());
            m_OnlineSyncManager = new COnlineDataSyncController(this.m_SysConfigRole);
            m_OnlinePartitionSyncManager = new CPartitionDataSyncController(this.m_SysConfigRole);
            m_OfflineDataPublishTaskController = new COfflineDataPublishTaskController(this.m_SysConfigRole);
            m_OfflineDataSubscribeTaskCtrl = new COfflineDataSubscribeTaskController(this.m_SysConfigRole);
        }

        /// <summary>
        /// Returns a fresh list on every call, so callers can add or remove entries without
        /// touching the configuration object it was read from.
        /// </summary>
        internal List<CRemoteServerInfo> GetServerList()
        {
            List<CRemoteServerInfo> ServerList = new List<CRemoteServerInfo>();
            IAppConfigManager AppConfigMagaer = this.m_SysConfigRole.PlatformConfigManager.GetPlatformConfig(this.m_SysConfigRole, this.m_UserInfo);
            
            // The typed foreach casts every enumerated item to CRemoteServerInfo, so an item of
            // any other type ends the loop with an InvalidCastException.
            foreach (CRemoteServerInfo ServerInfo in AppConfigMagaer)
            {
                ServerList.Add(ServerInfo);
            }

            return ServerList;
        }
    }
}
