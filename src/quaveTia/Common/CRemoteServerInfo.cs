/*
 * Describes one server endpoint: an ID, a host name and type, address parts, and a business and
 * platform classification. Each is a plain read-write property over a private field.
 * CClientAppConfig keeps these in its server list, finds one by ID and computes the highest ID.
 */
namespace quaveTia.Common
{
    public class CRemoteServerInfo : BaseConfig
    {
        /// <summary>
        /// Starts at 0, and nothing here enforces uniqueness; lookup by ID returns the first match.
        /// </summary>
        private int m_ID;

        public int ID
        {
            get { return m_ID; }
            set { m_ID = value; }
        }

        public string HostName
        {
            get { return m_HostName; }
            set { m_HostName = value; }
        }

        public ServerType HostType
        {
            get { return m_HostType; }
            set { m_HostType = value; }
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

        /// <summary>
        /// Port is kept as text, so setting it checks neither format nor range.
        /// </summary>
        public string Port
        {
            get { return m_Port; }
            set { m_Port = value; }
        }

        public string URL
        {
            get { return m_URL; }
            set { m_URL = value; }
        }

        public string Description
        {
            get { return m_Description; }
            set { m_Description = value; }
        }

        public EServerBizType ServerBizType
        {
            get { return m_ServerBizType; }
            set { m_ServerBizType = value; }
        }

        public EPlatformType PlatformType
        {
            get { return m_PlatformType; }
            set { m_PlatformType = value; }
        }

        /// <summary>
        /// Field initializers run before the constructor body wherever they sit in the class. A new
        /// instance therefore starts with unknown host and platform types, LocalLogin as its
        /// business type, and empty strings.
        /// </summary>
        private ServerType m_HostType = ServerType.UnKnow;
        private string m_HostName = string.Empty;
        private string m_IP = string.Empty;
        private string m_Protocol = string.Empty;
        private string m_Port = string.Empty;
        private string m_URL = string.Empty;
        private string m_Description = string.Empty;
        private EPlatformType m_PlatformType = EPlatformType.Unkonw;
        private EServerBizType m_ServerBizType = EServerBizType.LocalLogin;

        public CRemoteServerInfo()
        {
        }
    }


}
