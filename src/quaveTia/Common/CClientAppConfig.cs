/*
 * Client-side configuration object that exposes inherited settings through overridden properties
 * and adds lookups over the configured servers and databases. Each property reads and writes a
 * field declared outside this class, with no checks. GetSpecifityServerInfo searches m_ServerList
 * by ID. MaxServerID enumerates the object itself, and MaxDBID walks the indexed database entries;
 * both max methods start from 0.
 */
namespace quaveTia.Common
{
    public class CClientAppConfig : BaseConfig
    {
        public override ServerType Priority
        {
            get
            {
                return m_Priority;
            }
            set
            {
                m_Priority = value;
            }
        }
        public override string WebResourceAddress
        {
            get { return m_WebResourceAddress; }
            set { m_WebResourceAddress = value; }
        }
        public override string HttpServiceURL
        {
            get { return m_HttpServiceURL; }
            set { m_HttpServiceURL = value; }
        }
        public override bool IsHasLog
        {
            get { return m_IsHasLog; }
            set { m_IsHasLog = value; }
        }
        public override CRemoteServerInfo LocalAccountsServer
        {
            get { return m_LocalAccountsServer; }
            set { m_LocalAccountsServer = value; }
        }
        public override CRemoteServerInfo RemoteAccountsServer
        {
            get { return m_RemoteAccountsServer; }
            set { m_RemoteAccountsServer = value; }
        }
        public override EServiceType BrandType
        {
            get { return m_BrandType; }
            set { m_BrandType = value; }
        }
        public override EServiceType UserBrnadType
        {
            get { return m_UserBrnadType; }
            set { m_UserBrnadType = value; }
        }
        public override int UserBrandDBID
        {
            get { return m_UserBrandDBID; }
            set { m_UserBrandDBID = value; }
        }
        public CClientAppConfig()
        {
        }
       
        /// <summary>
        /// Returns the first server whose ID matches, or null when nothing matches or the list is
        /// empty. With duplicate IDs, the later entries are never returned.
        /// </summary>
        public CRemoteServerInfo GetSpecifityServerInfo(int AServerInfoID)
        {
            CRemoteServerInfo result = null;
            foreach (CRemoteServerInfo item in m_ServerList)
            {
                if (item.ID == AServerInfoID)
                {
                    result = item;
                    break;
                }
            }
            return result;
        }
        /// <summary>
        /// Example: database IDs 3, 7 and 5 give 7. With no databases, or only IDs of 0 or below,
        /// the result is 0, so an empty set and a set whose top ID is 0 look the same.
        /// </summary>
        public int MaxDBID()
        {
            int result = 0;
            for (int I = 0; I < this.DBCount; I++)
            {
                CDBInfo dbInfo = this.GetDBInfoItem(I);
                if (dbInfo.ID > result)
                {
                    result = dbInfo.ID;
                }
            }
            return result;
        }

        public int MaxServerID()
        {
            int result = 0;
            // foreach casts each enumerated element to CRemoteServerInfo, so an element of any
            // other type throws InvalidCastException.
            foreach(CRemoteServerInfo item in this)
            {
                if(item.ID>result)
                {
                    result=item.ID;
                }
            }
            return result;
        }
    }
}
