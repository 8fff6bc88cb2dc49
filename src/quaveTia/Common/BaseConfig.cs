/*
 * Holds one configuration's connection settings: URLs, proxy, version, a list of remote servers
 * and a list of database descriptions, plus log, cache and online-user flags and several service
 * IDs. Most members are plain get/set pairs over private or protected fields. A group of virtual
 * properties throw in this base class and only get storage when a subclass such as
 * CServerAppConfig overrides them. Servers are added with AddServer and read by index, through
 * GetEnumerator or through GetServerList. Database entries are added with AddDBInfo and found by
 * position or by ID. The constructor creates both lists, while DBInfo, the proxy and the default
 * server entries start null until a caller sets them.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Collections.Generic;

namespace quaveTia.Common
{

    /// <summary>
    /// With ClassInterfaceType.None, COM interop generates no class interface for this type.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public class BaseConfig
    {
        #region Const and Fields

        private string m_ObjectGUID = string.Empty;
        private string m_Version = string.Empty;
        private CDefaultProxy m_DefaultProxy;
        /// <summary>
        /// This is the starting value for Priority, but only subclasses can reach it, because the
        /// base Priority property throws.
        /// </summary>
        protected ServerType m_Priority = ServerType.MiddleWare;
        protected string m_WebResourceAddress = string.Empty;
        protected string m_HttpServiceURL = string.Empty;
        protected string m_WebServerURL = string.Empty;
        private string m_ServerURL = string.Empty;
        protected string m_LocalDirectory = string.Empty;

        private string m_WebRegisterURL = string.Empty;
        private string m_WebloginURL = string.Empty;
        private string m_WebAssociatorServiceURL = string.Empty;

        ///列出所有配置的服务器：
        protected CServerList m_ServerList;

        ///列出当前使用的数据库：
        protected CDBInfo m_DBInfo;
        /// <summary>
        /// Backs both LocalDefaultServerInfo and AssociatorServerInfo, and ServiceID reads and
        /// writes this object's ID.
        /// </summary>
        private CRemoteServerInfo m_LocalDefaultServerInfo;
        private CRemoteServerInfo m_AssociatorDefaultServerInfo;

        /////列出所有配置的数据库：
        private List<CDBInfo> m_DBInfoList;

        protected int m_DBInfoID;
        protected bool m_IsHasLog;
        protected bool m_EnableTicket;
        protected bool m_IsEnableCache;

        protected CRemoteServerInfo m_LocalAccountsServer;
        protected CRemoteServerInfo m_RemoteAccountsServer;
        private bool m_IsLoginLocalService;
        protected EServiceType m_BrandType;

        private int m_StandBrandDBID;

        protected EServiceType m_UserBrnadType;
        protected int m_UserBrandDBID;
        protected int m_LocalServiceID;
        protected int m_AssociatorServiceID;
        protected int m_BrandServiceID;
        protected int m_UserBrandServiceID;
        private EServiceType m_BizType;

        /// <summary>
        /// 配置文件持有人
        /// </summary>
        private object m_Owner;

        /// <summary>
        /// 是否记录系统日志的标示，
        /// </summary>
        private bool m_IsWriteRemoteSystemLog;
        private bool m_IsWriteLocalSystemLog;

        private bool m_IsCheckOnlineUser;

        #endregion

        #region

        public string ObjectGUID
        {
            get { return m_ObjectGUID; }
            set { m_ObjectGUID = value; }
        }


        /// <summary>
        /// 是否记录系统日志的标示，这个标志用户用户程序中控制系统是否需要记录服务器防问日志。
        /// 默认是不记录。
        /// </summary>
        public bool IsWriteRemoteSystemLog
        {
            get { return m_IsWriteRemoteSystemLog; }
            set { m_IsWriteRemoteSystemLog = value; }
        }

        /// <summary>
        /// 是否记录系统日志的标示，这个标志用户用户程序中控制系统是否需要记录服务器防问日志。
        /// 默认是不记录。
        /// </summary>
        public bool IsWriteLocalSystemLog
        {
            get { return m_IsWriteLocalSystemLog; }
            set { m_IsWriteLocalSystemLog = value; }
        }
        public bool IsCheckOnlineUser
        {
            get { return m_IsCheckOnlineUser; }
            set { m_IsCheckOnlineUser = value; }
        }
        public string WebRegisterURL
        {
            get { return m_WebRegisterURL; }
            set { m_WebRegisterURL = value; }
        }

        public string WebloginURL
        {
            get { return m_WebloginURL; }
            set { m_WebloginURL = value; }
        }

        public string WebAssociatorServiceURL
        {
            get { return m_WebAssociatorServiceURL; }
            set { m_WebAssociatorServiceURL = value; }
        }

        public string ServerURL
        {
            get { return m_ServerURL; }
            set { m_ServerURL = value; }
        }
        /// <summary>
        /// 配置文件持有人
        /// </summary>
        public object Owner
        {
            get { return m_Owner; }
            set { m_Owner = value; }
        }

        public CDefaultProxy DefaultProxy
        {
            get { return m_DefaultProxy; }
            set { m_DefaultProxy = value; }
        }

        public string Version
        {
            get { return m_Version; }
            set { m_Version = value; }
        }
        #endregion

        /// <summary>
        /// The internal setter swaps in a whole new list; after that, DBCount, AddDBInfo and both
        /// lookups work on the new list.
        /// </summary>
        internal List<CDBInfo> DBInfoList
        {
            get { return m_DBInfoList; }
            set { m_DBInfoList = value; }
        }

        /// <summary>
        /// Reads the list the constructor created, so a fresh instance reports 0.
        /// </summary>
        public int DBCount
        {
            get { return m_DBInfoList.Count; }
        }

        public int ServerCount
        {
            get { return m_ServerList.Count; }
        }

        public CDBInfo DBInfo
        {
            get { return m_DBInfo; }
            set { m_DBInfo = value; }
        }


        public CRemoteServerInfo LocalDefaultServerInfo
        {
            get { return m_LocalDefaultServerInfo; }
            set { m_LocalDefaultServerInfo = value; }
        }
        public CRemoteServerInfo AssociatorDefaultServerInfo
        {
            get { return m_AssociatorDefaultServerInfo; }
            set { m_AssociatorDefaultServerInfo = value; }
        }
        /// <summary>
        /// Reads and writes the same field as LocalDefaultServerInfo, so setting either one changes
        /// what both return; AssociatorDefaultServerInfo is a separate field.
        /// </summary>
        public CRemoteServerInfo AssociatorServerInfo
        {
            get { return m_LocalDefaultServerInfo; }
            set { m_LocalDefaultServerInfo = value; }
        }
        public int DBInfoID
        {
            get { return m_DBInfoID; }
            set { m_DBInfoID = value; }
        }
        /// <summary>
        /// Any index that is negative or not below ServerCount returns null instead of throwing;
        /// with 3 servers, this[3] and this[-1] are both null.
        /// </summary>
        public CRemoteServerInfo this[int AIndex]
        {
            get
            {
                return (AIndex >= 0 && AIndex < ServerCount) ? m_ServerList[AIndex] : null;
            }
        }

        /// <summary>
        /// This property and the other virtual properties down to LocalDirectory throw in the base
        /// class, so a subclass has to override one before it can be used. CServerAppConfig
        /// overrides HttpServiceURL, IsHasLog, IsEnableCache, WebServerURL and LocalDirectory.
        /// </summary>
        public virtual EServiceType BrandType
        {
            get { throw new Exception("The property is not implemented."); }
            set { throw new Exception("The property is not implemented."); }
        }

        public virtual EServiceType UserBrnadType
        {
            get { throw new Exception("The property is not implemented."); }
            set { throw new Exception("The property is not implemented."); }
        }

        public virtual int UserBrandDBID
        {
            get { throw new Exception("The property is not implemented."); }
            set { throw new Exception("The property is not implemented."); }
        }

        public virtual ServerType Priority
        {
            get { throw new Exception("The property is not implemented."); }
            set { throw new Exception("The property is not implemented."); }
        }

        public virtual string WebResourceAddress
        {
            get
            {
                throw new Exception("The property is not implemented.");
            }
            set
            {
                throw new Exception("The property is not implemented.");
            }
        }

        public virtual string HttpServiceURL
        {
            get
            {
                throw new Exception("The property is not implemented.");
            }
            set
            {
                throw new Exception("The property is not implemented.");
            }
        }

        public virtual bool IsHasLog
        {
            get
            {
                throw new Exception("The property is not implemented.");
            }
            set
            {
                throw new Exception("The property is not implemented.");
            }
        }

        /// <summary>
        /// Unlike its neighbours, the base getter does not throw and always reports false; only the
        /// setter throws.
        /// </summary>
        public virtual bool IsEnableCache
        {
            get { return false; }
            set
            {
                throw new Exception("The property is not implemented.");
            }
        }

        public virtual string WebServerURL
        {
            get
            {
                throw new Exception("The property is not implemented.");
            }
            set
            {
                throw new Exception("The property is not implemented.");
            }
        }


        public virtual string LocalDirectory
        {
            get
            {
                throw new Exception("The property is not implemented.");
            }
            set
            {
                throw new Exception("The property is not implemented.");
            }
        }
        #region 2011.10添加

        /// <summary>
        /// These two are virtual but already have backing fields, so subclasses may override them
        /// without having to.
        /// </summary>
        public virtual CRemoteServerInfo LocalAccountsServer
        {
            get { return m_LocalAccountsServer; }
            set { m_LocalAccountsServer = value; }
        }
        public virtual CRemoteServerInfo RemoteAccountsServer
        {
            get { return m_RemoteAccountsServer; }
            set { m_RemoteAccountsServer = value; }
        }

        public bool IsLoginLocalService
        {
            get { return m_IsLoginLocalService; }
            set { m_IsLoginLocalService = value; }
        }

        public int StandBrandDBID
        {
            get { return m_StandBrandDBID; }
            set { m_StandBrandDBID = value; }
        }

        /// <summary>
        /// Takes its value from LocalDefaultServerInfo.ID rather than a field of its own. The
        /// getter returns 0 and the setter does nothing while no default server is set.
        /// </summary>
        public int ServiceID
        {
            get
            {
                if (m_LocalDefaultServerInfo != null)
                {
                    return m_LocalDefaultServerInfo.ID;
                }
                return 0;
            }
            set
            {
                if (m_LocalDefaultServerInfo != null)
                {
                    m_LocalDefaultServerInfo.ID = value;
                }
            }
        }
        public int BrandServiceID
        {
            get { return m_BrandServiceID; }
            set { m_BrandServiceID = value; }
        }

        public int UserBrandServiceID
        {
            get { return m_UserBrandServiceID; }
            set { m_UserBrandServiceID = value; }
        }

        public EServiceType BizType
        {
            get { return m_BizType; }
            set { m_BizType = value; }
        }

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Only the two lists are created here. DBInfo, DefaultProxy and every server entry stay
        /// null until assigned, so ServiceID reads 0 on a new instance.
        /// </summary>
        public BaseConfig()
        {

            m_ServerList = new CServerList();
            m_DBInfoList = new List<CDBInfo>();

        }

        #endregion

        #region Public Methods

        /// <summary>
        /// List.Contains compares with CDBInfo's equality, so an entry is skipped only when the
        /// list already holds one equal to it by that comparison.
        /// </summary>
        public void AddDBInfo(CDBInfo ADBInfo)
        {
            if (!m_DBInfoList.Contains(ADBInfo))
            {
                m_DBInfoList.Add(ADBInfo);
            }
        }

        /// <summary>
        /// Linear scan that returns the first entry whose ID matches, or null when none does. If
        /// two entries share an ID, the later one is never returned.
        /// </summary>
        public CDBInfo GetSpecifityDBInfo(int ADBInfoID)
        {
            CDBInfo Result = null;
            foreach (CDBInfo FDBInfoItem in m_DBInfoList)
            {
                if (FDBInfoItem.ID == ADBInfoID)
                {
                    Result = FDBInfoItem;
                    break;
                }
            }
            return Result;
        }


        /// <summary>
        /// Same range rule as the server indexer: out-of-range positions give null.
        /// </summary>
        public CDBInfo GetDBInfoItem(int AIndex)
        {
            return (AIndex >= 0 && AIndex < m_DBInfoList.Count) ? m_DBInfoList[AIndex] : null;
        }

        /// <summary>
        /// A null argument is ignored. Otherwise the server is appended only when
        /// CServerList.Contains returns false for its ID, so a second server with an existing ID is
        /// dropped.
        /// </summary>
        public void AddServer(CRemoteServerInfo AServerInfo)
        {
            if (AServerInfo != null)
            {
                if (!m_ServerList.Contains(AServerInfo.ID))
                {
                    m_ServerList.Add(AServerInfo);
                }
            }
        }

        /// <summary>
        /// The iterator runs lazily and reads Count on every step, so servers added during a
        /// foreach are visited. BaseConfig implements no interface, but foreach still works on it
        /// because C# accepts any public GetEnumerator.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            for (int i = 0; i < m_ServerList.Count; i++)
            {
                yield return m_ServerList[i];
            }
        }
        /// <summary>
        /// Returns the field itself, so servers added or removed through it change ServerCount, the
        /// indexer and enumeration on this object.
        /// </summary>
        public CServerList GetServerList()
        {
            return m_ServerList;
        }

        #endregion
    }
}
