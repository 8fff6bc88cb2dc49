/*
 * Holds the settings that describe one remote service object: its name, component and service
 * types, database setting, address parts, description, user, version and an authorization flag,
 * all plain get/set values with no checks. The three BaseConfig overrides at the end are not
 * stored here. Each read goes through AppConfigManager, so that manager must be set, by the
 * two-argument constructor or the property, before any of them is read.
 */
using System;

using quaveTia.Common;

namespace quaveTia.Common
{
    public class CRemoteObjectConfig : BaseConfig
    {
        /// <summary>
        /// String settings start empty rather than null, while m_ObjectType, m_UserInfo and the
        /// manager start at their type defaults.
        /// </summary>
        private string m_Name = String.Empty;
        private ServiceComponentType m_ObjectType;
        private EServiceType m_ServiceType = EServiceType.Unknow;
        private string m_DBConfig = String.Empty;
        private string m_IP = String.Empty;
        private string m_Protocol = String.Empty;
        /// <summary>
        /// The port is kept as text, like IP, and is not parsed or range-checked here.
        /// </summary>
        private string m_Port = String.Empty;
        private string m_Uri = String.Empty;
        private string m_Description = String.Empty;
        private IUserInfo m_UserInfo;
        private string m_Version = String.Empty;

        private IAppConfigManager m_AppConfigManager;
        private bool m_IsAuthorize;

        public bool IsAuthorize
        {
            get { return m_IsAuthorize; }
            set { m_IsAuthorize = value; }
        }

        public string Name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        public ServiceComponentType ObjectType
        {
            get { return m_ObjectType; }
            set { m_ObjectType = value; }
        }

        public EServiceType ServiceType
        {
            get { return m_ServiceType; }
            set { m_ServiceType = value; }
        }

        public string DBConfig
        {
            get { return m_DBConfig; }
            set { m_DBConfig = value; }
        }
 
        public string IP
        {
            get { return m_IP; }
            set { m_IP = value; }
        }
        public string Protocol
        {
            get { return m_Protocol; }
            set { m_Protocol = value; }
        }
        public string Port
        {
            get { return m_Port; }
            set { m_Port = value; }
        }
        public string Uri
        {
            get { return m_Uri; }
            set { m_Uri = value; }
        }
        public string Description
        {
            get { return m_Description; }
            set { m_Description = value; }
        }
        public IUserInfo UserInfo
        {
            get { return m_UserInfo; }
            set { m_UserInfo = value; }
        }
        public string Version
        {
            get { return m_Version; }
            set { m_Version = value; }
        }
        public IAppConfigManager AppConfigManager
        {
            get { return m_AppConfigManager; }
            set { m_AppConfigManager = value; }
        }

        /// <summary>
        /// AppRole can be set only through the two-argument constructor and can be read only by
        /// this class and its subclasses.
        /// </summary>
        private IAppRole m_AppRole;
        protected IAppRole AppRole
        {
            get { return m_AppRole; }
        }

        private CRemoteServerInfo m_RemoteServerInfo;
        public CRemoteServerInfo RemoteServerInfo
        {
            get { return m_RemoteServerInfo; }
            set { m_RemoteServerInfo = value; }
        }

        /// <summary>
        /// Leaves AppRole and AppConfigManager null, so BrandType, UserBrnadType and UserBrandDBID
        /// throw NullReferenceException until AppConfigManager is assigned.
        /// </summary>
        public CRemoteObjectConfig()
        {

        }

        public CRemoteObjectConfig(IAppRole AppRole
            , IAppConfigManager AppConfigManager)
        {
            m_AppRole = AppRole;
            m_AppConfigManager = AppConfigManager;
        }

        /// <summary>
        /// Each read asks the manager again, so a later change in the manager shows up here.
        /// </summary>
        public override EServiceType BrandType
        {
            get
            {
                return AppConfigManager.BrandType;
            }
        }

        public override EServiceType UserBrnadType
        {
            get
            {
                return AppConfigManager.UserBrandType;
            }
        }

        public override int UserBrandDBID
        {
            get
            {
                return AppConfigManager.UserBrandDBID;
            }
        }

    }

}
