/*
 * Describes one client application instance: an app id, a process id and a principal made when it
 * is constructed, plus the helper objects built on top of it. It keeps an in-memory table of
 * remote servers, each with a use count, and hands out the least-used server of a given platform
 * and business type. Every constructor first fills m_AppInfo and m_HelperContainer and then calls
 * InitRole, which creates the ids, the principal, the helpers and the server table in a fixed
 * order. Passport, web-list, init and permission calls are passed on to the inner objects that
 * InitRole creates or that callers set.
 */
using System;
using System.Collections;
using System.Security.Principal;
using System.Data;
using System.Collections.Generic;

using quaveTia.Common;
using quaveTia.Common.Data;
using quaveTia.Common.Net;
 
namespace quaveTia.Client.Common
{
	#region	CClientAppRole
	/// <summary>
	/// 角色信息就是用于描述各个平台应用程序对象，包括应用程序名称，应用程序类型，
	/// 配置文件路径，用户管理，权限管理，服务器管理。
	/// </summary>
    [Serializable]
	public class CClientAppRole : IAppRole, IClientPassportService, IPermissionController, IWebList, IServerList, IPlatformInitManager
	{
		/// <summary>
		/// InitRole sets this to a CPrivateUserManager built on this role. The setter can replace
		/// it, and FindLocalUser reads it through this property, so a replacement takes effect
		/// there; a null value makes FindLocalUser return null.
		/// </summary>
		public IUserAccountsManager UserManager
		{
			get{ return m_UserManager;}
			set{ m_UserManager =value;}
		}
        
        
		private string m_AppID = string.Empty ;
		/// <summary>
		/// InitRole overwrites the initial value with a new 32-digit id, so the field initializer
		/// only holds during construction. The setter can still replace the id afterwards.
		/// </summary>
		public string AppID
		{
			get{ return m_AppID;}
			set{ m_AppID=value;}
		}
		/// <summary>
		/// Backs Count and the string indexer of this class; it holds role names, not servers.
		/// </summary>
		private List<string> m_RoleList= new List<string>();
		
		private ERunMode m_RunMode = ERunMode.Client;
		private string m_ProcessID =string.Empty;

        /// <summary>
        /// The id is passed to the security manager to build the principal in InitRole; setting a
        /// new value later does not rebuild Principal.
        /// </summary>
        public string ProcessID
        {
            get { return m_ProcessID; }
            set { m_ProcessID = value; }
        }
		
        /// <summary>
        /// 获取当前应用程序类型
        /// </summary>
        public EAppType AppType
        {
            // The type is stored in m_AppInfo rather than in a field of its own. The parameterless
            // constructor starts it as EAppType.UnKnow.
            get { return m_AppInfo.AppType; }
            set { m_AppInfo.AppType = value; }

        }
		
		#region	IAppRole Members

        /// <summary>
        /// 获取当前应用角色的运行方式
        /// </summary>
        public ERunMode RunMode
		{
			get{ return m_RunMode;}
			set{ m_RunMode =value;}
		}
		
		#endregion

		#region IList Members

		/// <summary>
		/// Counts entries in m_RoleList; the number of servers comes from ServerCount.
		/// </summary>
		public int Count
		{
			get{ return m_RoleList.Count;}
		}

		public string this[int AIndex]
		{
			get
			{
				// An index outside the list gives an empty string instead of throwing.
				if( AIndex >=0 && AIndex < m_RoleList.Count)
				{
					return m_RoleList[AIndex];
				}
				return string.Empty;
			}
		}

		#endregion

        /// <summary>
        /// Read-only; built once in InitRole from ProcessID and the AppName at that moment, so
        /// later changes to either do not affect it.
        /// </summary>
        public IPrincipal Principal
		{
			get
			{
				return m_Principal;
			}
		}

        /// <summary>
        /// No default is set in the shown code; every IWebList member of this class forwards to it,
        /// so it must be assigned before they are used.
        /// </summary>
        public IWebList WebList 
        {
            get { return m_WebList; }
            set { m_WebList = value; }
        }
		
		#region	private	:field
		
		/// <summary>
		/// Filled once in InitRole from the config path service and exposed read-only through
		/// AppConfigPath.
		/// </summary>
		private string m_AppConfingPath =string.Empty;
		private string m_LocalServer =string.Empty;
		private string m_RemoteServer=string.Empty;

        /// <summary>
        /// The three explicit IClientPassportService members pass straight through to this manager,
        /// which InitRole creates.
        /// </summary>
        CClientPassportManager m_PassportService;
        CHelperContainer m_HelperContainer;

        CAppInfo m_AppInfo;
        private IWebList m_WebList;
        /// <summary>
        /// Cache behind AESEByte; stays null until the first call that gets a non-null value from
        /// the init manager.
        /// </summary>
        protected byte[] EncrptAES;

		#endregion	private	:field

		#region	private	:method
		
        public CClientAppRole()
		{
            // Without arguments the role gets its own new helper container instead of a shared
            // one.
            m_HelperContainer = new CHelperContainer();
            m_AppInfo = new CAppInfo();
            m_AppInfo.AppType = EAppType.UnKnow;
            m_AppInfo.AppName = string.Empty;
            
			// InitRole reads m_HelperContainer and AppName from the fields, so m_AppInfo and
			// m_HelperContainer must be assigned before this call, as every constructor does.
			InitRole( m_AppInfo, m_HelperContainer);
        }
		#endregion	private	:method

		#region	private	:field

		/// <summary>
		/// One row per remote server: platform type, business type, URL, use count, and the
		/// CRemoteServerInfo object itself in the Server column.
		/// </summary>
		private DataTable m_ServerTable;

		#endregion	private	:field

		#region	private	:struct

		/// <summary>
		/// Column names used both by CreateServerTable and by every Select and Compute filter
		/// string, so a column and its filters always use the same name.
		/// </summary>
		private struct SServerTableField
		{
			public const string URL ="m_url";
			public const string UseCount ="m_use_count";
			public const string PlatformType ="m_platform_type";
			public const string ServerBizType="m_server_biz_type";
			public const string Server ="m_server" ;

		}
		#endregion

        /// <summary>
        /// The given name and type go into a new CAppInfo, so the role does not share an info
        /// object with the caller.
        /// </summary>
        public CClientAppRole(string AAppName, EAppType AppType, CHelperContainer AHelperContainer)
        {
            m_AppInfo = new CAppInfo();
            m_AppInfo.AppType = AppType;
            m_AppInfo.AppName = AAppName;
            
            m_HelperContainer = AHelperContainer;

            InitRole(m_AppInfo, AHelperContainer);
        }
        public CClientAppRole(CAppInfo AppInfo, CHelperContainer AHelperContainer)
        {
            // The given info object is stored as is; AppName, AppType and the other wrapper
            // properties read and write through it.
            m_AppInfo = AppInfo;
            m_HelperContainer = AHelperContainer;
            InitRole(AppInfo, AHelperContainer);
        }


        private CPlatformInitManager m_PlatformInitManager;
        private IPrincipal m_Principal;
        private IUserAccountsManager m_UserManager;
        private IPlatformConfigManager m_PlatformConfigManager;

        /// <summary>
        /// Order matters inside: the ids come first for the principal, and the server table exists
        /// before the init manager and permission controller are built.
        /// </summary>
        private void InitRole(CAppInfo AppInfo, CHelperContainer AHelperContainer)
        {
            // Format "N" gives 32 hex digits with no hyphens. Both ids are new for each instance.
            m_AppID = Guid.NewGuid().ToString("N");
            m_ProcessID = Guid.NewGuid().ToString("N");

            // This needs m_ProcessID from the line above, so the two ids must be generated first.
            m_Principal = m_HelperContainer.SecurityManager.GenericCustiomBuiltInRoleEnum(m_ProcessID, AppName);

            // The helpers below receive this role while it is still being built, so any field
            // assigned further down in InitRole, such as m_PermissionController, is still null
            // when they are constructed.
            m_UserManager = new CPrivateUserManager( this );
            
            m_PlatformConfigManager = new CPublicConfingAdapter(this);
           
            m_PassportService = new CClientPassportManager();

            // The path service is looked up from this role, and the app config path is read once
            // here and cached in m_AppConfingPath.
            IConfigFilePathManager vIConfig = CConfigPathFactory.GetService(this);
            
            m_AppConfingPath = vIConfig.GetAppConfigFilePath();
            
            m_GroupPolicyManager =new CGroupPolicyManager(this);

            // The server table must exist before any server lookup or add, since those methods use
            // m_ServerTable without creating it.
            CreateServerTable();
            // All IPlatformInitManager members of this class, and AESEByte, forward to this
            // manager.
            m_PlatformInitManager = new CPlatformInitManager(this,true);
           // Created last. The permission methods below check it for null, and until this line has
           // run they return null, false or do nothing.
           m_PermissionController = new CPermissionController(this);
        }

		/// <summary>
		/// The null guard makes a second call do nothing, so existing rows survive. The Server
		/// column is typed object, and its cells are cast back to CRemoteServerInfo when read.
		/// </summary>
		private void CreateServerTable()
		{
			if (m_ServerTable ==null)
			{
				m_ServerTable =new DataTable();
				m_ServerTable.Columns.Add(SServerTableField.PlatformType,typeof(Int32));
				m_ServerTable.Columns.Add(SServerTableField.ServerBizType,typeof(Int32));
				m_ServerTable.Columns.Add(SServerTableField.URL,typeof(string));
				m_ServerTable.Columns.Add(SServerTableField.UseCount,typeof(Int32));
				m_ServerTable.Columns.Add(SServerTableField.Server,typeof(object));
			}
		}
		
        /// <summary>
        /// The lookup key is the current AppName.
        /// </summary>
        public IUserInfo FindLocalUser()
        {
            IUserInfo RetValue = null;
            if (UserManager != null )
            {
                RetValue = UserManager.FindLocalUserInfo(AppName);
            }
            return RetValue;
            
        }

        /// <summary>
        /// Explicit implementation, so callers reach it only through an IClientPassportService
        /// reference.
        /// </summary>
        byte[] IClientPassportService.GetPassport(IUserInfo AUserInfo)
        {
           return m_PassportService.GetPassport(AUserInfo);
        }

        void IClientPassportService.SetPassport(IUserInfo AUserInfo, byte[] AData)
        {
            m_PassportService.SetPassport(AUserInfo, AData);
        }

        void IClientPassportService.FreePassport(IUserInfo AUserInfo)
        {
            m_PassportService.FreePassport(AUserInfo);
        }

		#region	IAppInfoWrap
		 /// <summary>
		 /// AppName, RegisterKey and AppConfigKeyPath have no fields of their own; they read and
		 /// write m_AppInfo.
		 /// </summary>
		 public string AppName
		 {
            get { return m_AppInfo.AppName; }
            set { m_AppInfo.AppName = value; }
		}
		 public string RegisterKey
		 {
            get { return m_AppInfo.RegisterKey; }
            set { m_AppInfo.RegisterKey = value; }
		 }
		 public string AppConfigKeyPath
		 {
            get { return m_AppInfo.AppConfigKeyPath; }
            set { m_AppInfo.AppConfigKeyPath = value; }
		}


        /// <summary>
        /// Read-only; InitRole sets it to a CPublicConfingAdapter built on this role.
        /// </summary>
        public IPlatformConfigManager PlatformConfigManager
		{
			get { return m_PlatformConfigManager;}
		}

        private IGroupPolicyManager m_GroupPolicyManager;
		public IGroupPolicyManager GroupPolicyManager
		{
			get { return m_GroupPolicyManager;}
		}

        private IDataSvcManager m_DataSvcManager;
		public IDataSvcManager DataSvcManager
		{
			get 
			{ 
				if(m_DataSvcManager == null)
				{
					// Created on first access.
					m_DataSvcManager = new CDataSvcManager();
				}
				return m_DataSvcManager;
			}
		}

		/// <summary>
		/// Read-only copy of the path taken from the config path service during InitRole.
		/// </summary>
		public string AppConfigPath
		{
			get { return m_AppConfingPath;}
		}
		#endregion	IAppInfoWrap

		#region	IServerAddressManager
		/// <summary>
		/// Plain strings with no link to the server table; AddRemoteServer and the Find methods
		/// never read them.
		/// </summary>
		public string LocalServer
		{
			get { return m_LocalServer;}
			set{ m_LocalServer =value;}
		}

		public string RemoteServer
		{
			get { return m_RemoteServer;}
			set{ m_RemoteServer =value;}
		}
		#endregion

        private CSocketManager m_SockManager;
        /// <summary>
        /// Callers get the ISocketManager interface, while the field keeps the concrete
        /// CSocketManager.
        /// </summary>
        public ISocketManager SocketManager 
		{
            get
            {
                if (m_SockManager == null)
                {
                    // Created on first access, with null as the first argument.
                    m_SockManager = new CSocketManager(null, m_HelperContainer);
                }
                return m_SockManager;
            }
		}


        /// <summary>
        /// Static, so the lock in FindUsableRemoteServer is held across every CClientAppRole in the
        /// process, not just per instance.
        /// </summary>
        static readonly object m_Obj = new object();

        #region IServerList Members

        /// <summary>
        /// Gives 0 when the table is null; InitRole always creates it, so normally this is the row
        /// count.
        /// </summary>
        public int ServerCount
        {
            get
            {
                if (m_ServerTable != null)
                {
                    return m_ServerTable.Rows.Count;
                }
                return 0;
            }
        }

        CRemoteServerInfo IServerList.this[int AIndex]
        {
            get 
            {
                CRemoteServerInfo RetValue = null;
                // Outside the row range, or with no rows, the result is null instead of an
                // exception.
                if (m_ServerTable != null &&
                    m_ServerTable.Rows.Count > 0 &&
                    (AIndex >= 0 && AIndex < ServerCount))
                {
                    // The cell holds whatever AddRemoteServer stored, so the cast gets back the
                    // same CRemoteServerInfo object.
                    RetValue= (CRemoteServerInfo)m_ServerTable.Rows[AIndex][SServerTableField.Server];
                }
                return RetValue;
            }
        }

        /// <summary>
        /// This and the five wrappers below each fix one platform and business type pair and call
        /// FindServerInfo, so they also refresh the URL cells of the rows they return.
        /// </summary>
        public List<CRemoteServerInfo> FindLocalLoginServer()
        {
            //如果平台类型为系统平台，为登录服务器，为本地应用模式
           return FindServerInfo(EPlatformType.Application, EServerBizType.LocalLogin);
        }

        public List<CRemoteServerInfo> FindRemoteLoginServer()
        {
            //如果平台类型为系统平台，为登录服务器，为远程应用模式
            return FindServerInfo(EPlatformType.Application, EServerBizType.RemoteLogin);
        }

        public List<CRemoteServerInfo> FindLocalBizServer()
        {
            //如果平台类型为业务层服务器，为本地应用模式
            return FindServerInfo(EPlatformType.BizPlatform, EServerBizType.LocalBiz);
        }

        public List<CRemoteServerInfo> FindRemoteBizServer()
        {
            //如果平台类型为业务层服务器，为远程应用模式
            return FindServerInfo(EPlatformType.BizPlatform, EServerBizType.RemoteBiz);
        }

        public List<CRemoteServerInfo> FindLocalPartServer()
        {
            //如果平台类型为部件平台，为本地应用模式
            return FindServerInfo(EPlatformType.PartPlatform, EServerBizType.LocalPart);
        }

        public List<CRemoteServerInfo> FindRemotePartServer()
        {
            //如果平台类型为部件平台，为远程应用模式
            return FindServerInfo(EPlatformType.PartPlatform, EServerBizType.RemotePart);
        }

        public CRemoteServerInfo FindUsableRemoteServer(EPlatformType APlatformType, EServerBizType AServerBiztype)
        {
            CRemoteServerInfo RetValue = null;
            // m_Obj is static, so this read-increment-write is serialised across all instances.
            lock (m_Obj)
            {
                RetValue = null;
                // The row must match the platform and business type and have a UseCount equal to
                // the lowest UseCount among those rows. Only the first such row is used.
                string vTypeFilter = string.Format("({0} = {1}) and ({2} = {3})",
                    SServerTableField.PlatformType, (int)APlatformType,
                    SServerTableField.ServerBizType, (int)AServerBiztype);
                // Min over the filtered rows gives DBNull when no row matches. Then -1 is used,
                // which no row can hold, since counts start at 0 and only grow, so the Select
                // below finds nothing. Example: matching counts 2, 1, 1 give a minimum of 1, and
                // the first row with 1 is taken and goes to 2.
                object vMinCount = m_ServerTable.Compute(string.Format("Min({0})", SServerTableField.UseCount), vTypeFilter);
                string vFindIDExpre = string.Format("({0} = {1}) and {2}",
                  SServerTableField.UseCount,
                    (vMinCount == null || vMinCount is DBNull) ? -1 : Convert.ToInt32(vMinCount),
                    vTypeFilter);
                DataRow[] vFindRow = m_ServerTable.Select(vFindIDExpre);
                if (vFindRow.Length > 0)
                {
                    DataRow vDataRow = vFindRow[0];
                    // Handing out a server raises its count by one. With two matching rows at
                    // counts 0 and 0, the first goes to 1, so the next call returns the other.
                    RetValue = (CRemoteServerInfo)vDataRow[SServerTableField.Server];
                    int ServerUserCount = ExConvert.ToInt32(vDataRow[SServerTableField.UseCount]);
                    vDataRow[SServerTableField.UseCount] = (ServerUserCount + 1);
                    // AcceptChanges keeps the row Unchanged, so the count edit is not held as a
                    // pending change. If nothing matches, null is returned and no count changes.
                    vDataRow.AcceptChanges();
                }
            }
            return RetValue;
        }

        public List<CRemoteServerInfo> FindServerInfo(
            EPlatformType APlatformType, EServerBizType AServerBizType)
        {
            // An empty list is returned when the table is empty or nothing matches. Rows whose
            // Server cell is null are skipped.
            List<CRemoteServerInfo> RetValue = new List<CRemoteServerInfo>();

            if (ServerCount > 0)
            {
                // Enum values are cast to int because the type columns are Int32, and the filter
                // compares numbers without quotes.
                string vFindIDExpre = string.Format("({0} = {1}) and ({2} = {3})",
                    SServerTableField.PlatformType, (int)APlatformType,
                    SServerTableField.ServerBizType, (int)AServerBizType);
                DataRow[] vFindRow = m_ServerTable.Select(vFindIDExpre);
                if (vFindRow.Length > 0)
                {
                    CRemoteServerInfo vServer = null;
                    foreach (DataRow vDataRow in vFindRow)
                    {
                        vServer = (CRemoteServerInfo)vDataRow[SServerTableField.Server];
                        if (vServer != null)
                        {
                            // The URL is rebuilt from the server object's current Protocol, IP and
                            // Port, so the URL cell follows any change made to that object after
                            // it was added.
                            string vServerURL = string.Format("{0}://{1}:{2}",
                                vServer.Protocol, vServer.IP, vServer.Port);
                            vDataRow[SServerTableField.URL] = vServerURL;
                            vDataRow.AcceptChanges();
                            RetValue.Add(vServer);
                        }
                    }
                }
            }
            return RetValue;
        }

        /// <summary>
        /// AServer must not be null, because its members are read on the first line.
        /// </summary>
        public void AddRemoteServer(CRemoteServerInfo AServer)
        {
            // The return value is unused. The call only refreshes the URL cells of rows of the
            // same type, so Contains compares against current addresses.
            FindServerInfo(AServer.PlatformType, AServer.ServerBizType);
            string vURL = string.Format("{0}://{1}:{2}", AServer.Protocol, AServer.IP, AServer.Port);
            // A duplicate means the same URL, platform type and business type. It is ignored
            // without error, and its use count is left unchanged.
            if (!Contains(vURL, AServer.PlatformType, AServer.ServerBizType))
            {
                DataRow vDataRow = m_ServerTable.NewRow();
                vDataRow[SServerTableField.PlatformType] = (int)AServer.PlatformType;
                vDataRow[SServerTableField.ServerBizType] = (int)AServer.ServerBizType;
                vDataRow[SServerTableField.URL] = vURL;
                // New servers start at count 0. That is the lowest possible count, so
                // FindUsableRemoteServer can pick them next.
                vDataRow[SServerTableField.UseCount] = 0;
                vDataRow[SServerTableField.Server] = AServer;

                m_ServerTable.Rows.Add(vDataRow);
                // Commits the new row, so the table never holds rows in the Added state.
                m_ServerTable.AcceptChanges();
            }
        }

        private bool Contains(string AURL, EPlatformType APlatformType, EServerBizType AServerBizType)
        {

            bool RetValue = false;
            // The URL becomes a quoted literal in the DataTable expression, so each single quote
            // is doubled; a null URL is matched as an empty literal.
            string vFindIDExpre = string.Format("({0} = '{1}') and ({2} = {3}) and ({4} = {5})",
                SServerTableField.URL, (AURL ?? string.Empty).Replace("'", "''"),
                SServerTableField.PlatformType, (int)APlatformType,
                SServerTableField.ServerBizType, (int)AServerBizType);
            DataRow[] vFindRow = m_ServerTable.Select(vFindIDExpre);
            RetValue = (vFindRow.Length > 0);
            return RetValue;
        }

        #endregion
        #region IWebList 成员

        /// <summary>
        /// Count and Find go through the WebList property and the other members use m_WebList; both
        /// reach the same field.
        /// </summary>
        int IWebList.Count
        {
            // WebList must be set before any IWebList member is used.
            get { return WebList.Count; }
        }

        string IWebList.Find(string AKey)
        {
            return WebList.Find(AKey);
        }

        string IWebList.GetLoginADURL()
        {
            return m_WebList.GetLoginADURL();
        }

        string IWebList.GetBokSearchDlgADURl(string AKey)
        {
            return m_WebList.GetBokSearchDlgADURl(AKey);
        }

        string IWebList.FindRawURL(string AKey)
        {
            return m_WebList.FindRawURL(AKey);
        }


        string IWebList.GetBrandDownloadDlgADURl()
        {
            return m_WebList.GetBrandDownloadDlgADURl();
        }

        #endregion

        #region IPlatformInitManager

        public void InitProcRegister(IInitProc AInitProc)
        {
            m_PlatformInitManager.InitProcRegister(AInitProc);
        }
        /// <summary>
        /// IsFirst is passed through unchanged to the init manager's registration.
        /// </summary>
        public void InitProcRegister(IInitProc AInitProc ,bool IsFirst)
        {
            m_PlatformInitManager.InitProcRegister(AInitProc ,IsFirst);
        }
        /// <summary>
        /// The result is whatever the init manager reports.
        /// </summary>
        public bool BeginInit()
        {
           return m_PlatformInitManager.BeginInit();
        }

        public void WorkMsg(IInitProc AInitProc, Status ACurStatus, string AMessage, string ACaption)
        {
            m_PlatformInitManager.WorkMsg(AInitProc, ACurStatus, AMessage, ACaption);
        }

        public void WorkProcess(int ACurValue, int AMaxCount)
        {
            m_PlatformInitManager.WorkProcess(ACurValue, AMaxCount);
        }
        
        public void InitProcessCallback()
        {
            m_PlatformInitManager.InitProcessCallback() ;
        }

        public string Get_BrandID()
        {
            return "";
        }
        #endregion
        public byte[] AESEByte()
        {
            // The key is fetched once and cached. If the init manager returns null, it is asked
            // again on the next call.
            if (EncrptAES == null)
            {
                EncrptAES = m_PlatformInitManager.AESEByte();
            }
            return EncrptAES;
        }
        #region IPlatformInitManager Members

        public EDialogOPKey GetOPKey()
        {
            return m_PlatformInitManager.GetOPKey();
        }

        #endregion
        #region IPlatformInitManager Members

        public void Cancel()
        {
          m_PlatformInitManager.Cancel();
        }

        #endregion
        #region IPermissionController 成员
        private CPermissionController m_PermissionController;

        /// <summary>
        /// This and the other permission methods guard on m_PermissionController: with no
        /// controller, getters give null or false and setters do nothing.
        /// </summary>
        public IPermissionInfo GetPermission(IUserInfo AUserInfo, string APermissionKey)
        {
            IPermissionInfo RetValue = null;
            if( m_PermissionController != null)
            {
                RetValue = m_PermissionController.GetPermission(AUserInfo, APermissionKey);
            }
            return RetValue;
        }

        public void SetRightObject(ExDataSet ARightDataSet)
        {
            if (m_PermissionController != null)
            {
                m_PermissionController.SetRightObject(ARightDataSet);
            }
        }

        public void SetData(byte[] AData)
        {
            if (m_PermissionController != null)
            {
                m_PermissionController.SetData(AData);
            }
        }

        public bool CheckPermission(string ARightObjectKey, string ARightKey)
        {
            // Without a permission controller the answer is false, so the check denies by default.
            bool RetValue = false;
            if (m_PermissionController != null)
            {
                RetValue = m_PermissionController.CheckPermission(ARightObjectKey, ARightKey);
            }
            return RetValue;
        }

        public byte[] GetPermissionData()
        {
            byte[] RetValue = null;
            if (m_PermissionController != null)
            {
                RetValue = m_PermissionController.GetPermissionData();
            }
            return RetValue;
        }

        /// <summary>
        /// Returns the data for one right object, where the overload above takes no key.
        /// </summary>
        public byte[] GetPermissionData(string ARightObjectKey)
        {
            byte[] RetValue = null;
            if (m_PermissionController != null)
            {
                RetValue = m_PermissionController.GetPermissionData(ARightObjectKey);
            }
            return RetValue;
        }
        #endregion
    }
	#endregion
}
