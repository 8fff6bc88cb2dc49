/*
 * Server-side entry points that turn an application's CApplicationAttribute into an app role,
 * register the system user together with its platform config, and create a database access object
 * for the configured DBMS. The static helpers share one lock object and one helper container.
 * Registration and data access creation run inside that lock, so concurrent callers are
 * serialised. CServerAppRole carries the app's name, type, generated IDs and principal, and owns
 * the server config and user adapters. It forwards permission calls to its CPermissionController
 * and creates the data service and socket managers on first access.
 */
using System;
using System.Collections.Generic;
using System.Security.Principal;
using System.Security.Policy;
using System.Diagnostics;

using quaveTia.Common;
using quaveTia.Common.Data;

using quaveTia.Common.Net;

namespace quaveTia.Services
{
	public static class CServerCommonUnit
	{
		
		/// <summary>
		/// Exposed through LockObject so other code can synchronise on the same monitor that
		/// GetServerUserInfo and GetDataSvc use.
		/// </summary>
		private static readonly object m_obj = new object();
		/// <summary>
		/// Shared by every CServerAppRole made in GetAppRole and by the data access objects that
		/// GetDataSvc creates.
		/// </summary>
		private static readonly CHelperContainer m_HelperContainer = new CHelperContainer();

		/// <summary>
		/// Gets the m_obj.
		/// </summary>
		/// <value>The m_obj.</value>
		public static object LockObject
		{
			get { return m_obj; }
		}
		
		/// <summary>
		/// Gets the m_ helper container.
		/// </summary>
		/// <value>The m_ helper container.</value>
		public static CHelperContainer HelperContainer
		{
			get { return m_HelperContainer; }
		}
		
		/// <summary>
		/// Frame 0 of the new StackTrace is this method, so frame 1 is its caller; the caller's
		/// declaring type is searched for CApplicationAttribute. Only the first matching attribute
		/// is used, and null is returned when the type has none.
		/// </summary>
		public static IAppRole GetAppRole()
		{
			IAppRole loAppRole = null;

			//获取调用者的名称
			StackTrace loStackTrance = new StackTrace();
			Type loCallerType = loStackTrance.GetFrame( 1).GetMethod().DeclaringType;
			object[] loAttributes = loCallerType.GetCustomAttributes( false );
			foreach ( object lobj in loAttributes)  
			{
				if( lobj is quaveTia.Common.Attribute.CApplicationAttribute)
				{
					string lsAppName = ( (quaveTia.Common.Attribute.CApplicationAttribute)lobj).AppName;
					EAppType leAppType = ( (quaveTia.Common.Attribute.CApplicationAttribute)lobj).AppType;
					loAppRole = new CServerAppRole( lsAppName, leAppType, m_HelperContainer );
					break;
				}
			}
			return loAppRole;
		}

		/// <summary>
		/// Does the same attribute lookup as the parameterless overload, but on the given type
		/// instead of the caller's type.
		/// </summary>
		public static IAppRole GetAppRole( Type AType )
		{
			IAppRole loAppRole = null;

			object[] loAttributes = AType.GetCustomAttributes( false );
			foreach ( object lobj in loAttributes)  
			{
				if( lobj is quaveTia.Common.Attribute.CApplicationAttribute)
				{
					string lsAppName = ( (quaveTia.Common.Attribute.CApplicationAttribute)lobj).AppName;
					EAppType leAppType = ( (quaveTia.Common.Attribute.CApplicationAttribute)lobj).AppType;
					loAppRole = new CServerAppRole( lsAppName, leAppType, m_HelperContainer );
					break;
				}
			}
			return loAppRole;
		}

		/// <summary>
		/// User registration and platform config registration run under one lock. When RegisterUser
		/// returns null, ASysConfigRole stays null and the method returns null.
		/// </summary>
		public static IUserInfo GetServerUserInfo( IAppRole AppRole, Type AType, string AConfigFileName, out ISysConfigRole ASysConfigRole )
		{
			lock ( m_obj)
			{
				ASysConfigRole = null;
				IUserInfo loUserInfo = CServerUserManager.RegisterUser( AppRole, ESysUserType.SYS_USER );
				if(loUserInfo   != null)
				{
					ASysConfigRole  = CServerPlatformConfigManager.RegisterPlatformConfig( AType, loUserInfo, AConfigFileName );
				}
				return loUserInfo;
			}
		}

		
		/// <summary>
		/// Chooses the database as follows. When AType is given and its remote-object config,
		/// looked up by the short type name, has a non-zero DBInfoID, that specific database is
		/// used; otherwise the platform's default DBInfo is used. For example, a config with
		/// DBInfoID 3 leads to GetSpecifityDBInfo(3), while 0 falls back to the default.
		/// </summary>
		public static IDataAccess GetDataSvc( ISysConfigRole ASysConfigRole, IUserInfo AUserInfo, Type AType, ref IErrorMsg AErrorObj )
		{
			lock ( m_obj)
			{
				IDataAccess loSvcObj = null;
				IAppConfigManager loCnfgMgr = CServerPlatformConfigManager.GetPlatformConfig( ASysConfigRole, AUserInfo);
				CDBInfo loDBInfo;

				CRemoteObjectConfig loRmoteObjectConfig = null;
				if (AType != null)
				{
					loRmoteObjectConfig = loCnfgMgr.GetRemoteObjectConfig( AType.Name );
					if (loRmoteObjectConfig != null && loRmoteObjectConfig.DBInfoID != 0)
					{
						loDBInfo = loRmoteObjectConfig.GetSpecifityDBInfo( loRmoteObjectConfig.DBInfoID );
					}
					else
					{
						loDBInfo = loCnfgMgr.DBInfo;
					}
				}
				else
				{
					loDBInfo = loCnfgMgr.DBInfo;
				}
				//Create the data access object
				if(loDBInfo.DBMSID == EDatabaseName.MS_ACCESS)
				{
					loSvcObj = new AccessDataAccess(loDBInfo, HelperContainer);
				}
				else if (loDBInfo.DBMSID == EDatabaseName.SQL_SERVER)
				{
					loSvcObj = new SQLDataAccess(loDBInfo, HelperContainer);
				}
				loSvcObj.StopService( ref AErrorObj );
				return loSvcObj;
			}
		}
	}


	[Serializable]
	public class CServerAppRole : IAppRole
	{
		private CHelperContainer       m_HelperContainer = null;
		private string                 m_AppID = string.Empty;
		private string                 m_AppName = string.Empty;

		private IPrincipal             m_Principal = null;
		/// <summary>
		/// Holds the role names that build the principal in the parameterless constructor. The
		/// indexer below returns an empty string for any index outside the list.
		/// </summary>
		private List<string>           m_RoleList = new List<string>();
		private ERunMode               m_RunMode = ERunMode.OUT_PROCESS;
		private EAppType               m_AppType = EAppType.Server;
		private string                 m_ProcessID = string.Empty;
		private string                 m_LocalServer = string.Empty;
		private string                 m_RemoteServer = string.Empty;
		private IUserAccountsManager   m_UserManager=null;
		private IPlatformConfigManager m_PlatformConfigManager=null;
		private IDataSvcManager        m_DataSvcManager=null;	
		private CSocketManager         m_SockManager=null;
		private CServerGroupPolicyManager m_GroupPolicyManager=null;
		private CPermissionController  m_PermissionController=null;

		public IUserAccountsManager UserManager
		{
			set { m_UserManager = value; }
			get { return m_UserManager; }
		}

		public string AppID
		{
			set { m_AppID = value; }
			get { return m_AppID; }
		}

        public string ProcessID
		{
			set { m_ProcessID = value; }
			get { return m_ProcessID; }
		}

		public EAppType AppType
		{
			set { m_AppType = value; }
			get { return m_AppType; }
		}

		public ERunMode RunMode
		{
			set { m_RunMode = value; }
			get { return m_RunMode; }
		}
		#region List<string>

		public int Count{get{return m_RoleList.Count;}}

		public string this[int AIndex]
		{
			get
			{
				if(AIndex >= 0 && AIndex < m_RoleList.Count)
				{
					return m_RoleList[AIndex];
				}
				return string.Empty;
			}
		}
		#endregion


		public IPrincipal Principal
		{
			get {return  this.m_Principal;}
		}
		
		/// <summary>
		/// Gets its own helper container and random app and process IDs, each 32 hex digits (Guid
		/// format "N"). It also adds a single role named after EAppMode.Server and passes the role
		/// list to build the principal.
		/// </summary>
		public CServerAppRole()
		{
			m_HelperContainer = new CHelperContainer();
			//解决Mobile客户端Role为空的问题
			m_AppType = EAppType.Server;
			m_AppID = Guid.NewGuid().ToString("N");
			m_ProcessID = Guid.NewGuid().ToString("N");
			m_RoleList.Add(EAppMode.Server.ToString());
			m_Principal = m_HelperContainer.SecurityManager.GenericCustiomBuiltInRoleEnum(m_AppID, m_RoleList.ToArray());
		
			m_PlatformConfigManager = new CServerConfingAdapter();
			m_UserManager = new CServerUserAdapter();
			// The group policy manager and the permission controller receive this role after its
			// IDs, principal and adapters are already set.
			m_GroupPolicyManager = new CServerGroupPolicyManager(this);
			m_PermissionController = new CPermissionController(this);
		}

		/// <summary>
		/// Uses the caller's helper container and builds the principal from the app name instead of
		/// the role list, so Count stays 0 for roles created this way.
		/// </summary>
		public CServerAppRole( string AAppName, EAppType AppType, CHelperContainer AHelperContainer )
		{
			m_AppType = AppType;
			m_AppName = AAppName;
			m_HelperContainer = AHelperContainer;

			m_AppID = Guid.NewGuid().ToString("N");
			m_ProcessID = Guid.NewGuid().ToString("N");
			m_Principal = m_HelperContainer.SecurityManager.GenericCustiomBuiltInRoleEnum(m_AppID, AAppName);
		
			m_PlatformConfigManager = new CServerConfingAdapter();
			m_UserManager = new CServerUserAdapter();
			m_GroupPolicyManager = new CServerGroupPolicyManager(this);
			m_PermissionController = new CPermissionController(this);
		}

		#region IAppInfo 成员

		public string AppName
		{
			set { m_AppName = value; }
			get { return m_AppName; }
		}

		public IPlatformConfigManager PlatformConfigManager
		{
			get { return m_PlatformConfigManager; }
		}

		/// <summary>
		/// Created on first access and reused afterwards; the getter takes no lock.
		/// </summary>
		public IDataSvcManager DataSvcManager
		{
			get 
			{
				if(m_DataSvcManager == null)
				{
					m_DataSvcManager = new CServerDataSvcManager();
				}
				return m_DataSvcManager;
			}
		}

		public IGroupPolicyManager GroupPolicyManager
		{
			get { return m_GroupPolicyManager; }
		}

		/// <summary>
		/// 
		/// 处理程序可用的配置的键路径 </summary>
		public string AppConfigKeyPath
		{
			get { throw new Exception("The method or operation is not implemented."); }
		}

		/// <summary>
		/// 处理程序可用的配置文件的路径 
		/// </summary>
		public string AppConfigPath
		{
			get { throw new Exception("The method or operation is not implemented."); }
		}

		public string RegisterKey
		{
			get { throw new Exception("The method or operation is not implemented."); }
		}

		public string LocalServer
		{
			set { m_LocalServer = value; }
			get { return m_LocalServer; }
		}

		public string RemoteServer
		{
			set { m_RemoteServer = value; }
			get { return m_RemoteServer; }
		}
		#endregion

		#region IAppRole 成员 ????

		/// <summary>
		/// Looks up the local user under this role's app name; returns null when no user manager is
		/// set.
		/// </summary>
		public IUserInfo FindLocalUser()
		{
			IUserInfo loUserInfo = null;
			if(UserManager != null)
			{
				loUserInfo = UserManager.FindLocalUserInfo( AppName );
			}
			return loUserInfo;
		}
		#endregion

		#region ISocketManager 成员 ????

		/// <summary>
		/// Created on first access, with a null first argument and this role's helper container.
		/// </summary>
		public ISocketManager SocketManager
		{
			get 
			{
				if(m_SockManager == null)
				{
					m_SockManager = new CSocketManager(null, m_HelperContainer);
				}
				return m_SockManager;
			}
		}
		#endregion
		#region IPermissionController 成员
		/// <summary>
		/// 获取用户权限信息
		/// </summary>
		/// <param name="AUserInfo">用户信息</param>
		/// <param name="APermissionKey">查询权限键(i_global_user_id||i_app_id)</param>
		/// <returns></returns>
		public IPermissionInfo GetPermission(IUserInfo AUserInfo, string APermissionKey)
		{
			// Each permission member below forwards to the permission controller. If the
			// controller is null, getters return null or false and setters do nothing.
			IPermissionInfo lt_ret = null;
			if(m_PermissionController!=null)
			{
				lt_ret = m_PermissionController.GetPermission( AUserInfo, APermissionKey);
			}
			return lt_ret;
		}

		public void SetRightObject(ExDataSet ARightDataSet)
		{
			if(m_PermissionController!=null)
			{
				m_PermissionController.SetRightObject( ARightDataSet);
			}
		}

		public void SetData(byte[] AData)
		{
			if(m_PermissionController!=null)
			{
				m_PermissionController.SetData(AData);
			}
		}

		public bool CheckPermission( string ARightObjectKey, string ARightKey )
		{
			bool lb_ret = false;
			if(m_PermissionController!=null)
			{
				lb_ret = m_PermissionController.CheckPermission(ARightObjectKey, ARightKey);
			}
			return lb_ret;
		}

		public byte[] GetPermissionData()
		{
			byte[] lv_ret=null;
			if(m_PermissionController!=null)
			{
				lv_ret = m_PermissionController.GetPermissionData();
			}
			return lv_ret;
		}		

		public byte[] GetPermissionData(string ARightObjectKey)
		{
			byte[] lv_ret=null;
			if(m_PermissionController!=null)
			{
				lv_ret = m_PermissionController.GetPermissionData(ARightObjectKey);
			}
			return lv_ret;
		}		
		#endregion
	}
}
