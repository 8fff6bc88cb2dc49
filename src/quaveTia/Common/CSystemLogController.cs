/*
 * Records a system log entry for the current login. The login details are reshaped into a one-row
 * T_System_Log table, and its serialized data goes to a remote service, a local log service or
 * both, as the platform configuration says. Each service is resolved on first use from its
 * remote-object config and cached in a field. When the config marks a service as a local
 * component, it is first initialised with SQL data access on the config's database. SysData only
 * forwards bytes to DataWrapSvc.
 */
using System;
using System.Data;
using System.Security.Principal;

using quaveTia.Common.Data;

using DataTable = quaveTia.Common.Data.ExDataTable;

namespace quaveTia.Common
{
	public class CSystemLogController : CBaseManager
	{
		ILocalSystemLogService  m_LocalSysLogSvc = null;
		IRemoteSystemLogService m_RemoteSysLogSvc = null;

		public byte[] SysData
		{
			set
			{
				//data wrap
				DataWrapSvc.SystemData = value;
			}
		}

		public CSystemLogController(ISysConfigRole ASysConfigRole) : base(ASysConfigRole)
		{
		}  

		/// <summary>
		/// Lazily resolves and caches the local log service. It returns null when no config exists
		/// for the interface or GetServiceObject gives nothing, and in that case it tries the
		/// lookup again on the next call.
		/// </summary>
		private ILocalSystemLogService FindLocalSysLogService()
		{
			if (m_LocalSysLogSvc == null)
			{
				CRemoteObjectConfig loSvcConfig = m_SysConfigRole.PlatformConfigManager.GetRemoteObjectConfig( m_SysConfigRole, typeof( ILocalSystemLogService ) );
				if (loSvcConfig != null)
				{
					m_LocalSysLogSvc = (ILocalSystemLogService)this.GetServiceObject( loSvcConfig, typeof( ILocalSystemLogService ) );
					if (m_LocalSysLogSvc != null && loSvcConfig.ObjectType == ServiceComponentType.Local)
					{
						IDataAccess loDataAccess = new SQLDataAccess( loSvcConfig.DBInfo, m_HelperContainer );
						m_LocalSysLogSvc.InitService( m_UserInfo, m_SysConfigRole, loDataAccess );
					}
				}
			}
			return m_LocalSysLogSvc;
		}

		/// <summary>
		/// Works the same way as FindLocalSysLogService, but for the remote log service interface.
		/// </summary>
		private IRemoteSystemLogService FindRemoteSysLogService()
		{
			if (m_RemoteSysLogSvc == null)
			{
				CRemoteObjectConfig loSvcConfig = m_SysConfigRole.PlatformConfigManager.GetRemoteObjectConfig( m_SysConfigRole, typeof( IRemoteSystemLogService ) );
				if (loSvcConfig != null)
				{
					m_RemoteSysLogSvc = (IRemoteSystemLogService)this.GetServiceObject( loSvcConfig, typeof( IRemoteSystemLogService ) );
					if (m_RemoteSysLogSvc != null && loSvcConfig.ObjectType == ServiceComponentType.Local)
					{
						IDataAccess loDataAccess = new SQLDataAccess( loSvcConfig.DBInfo, m_HelperContainer );
						m_RemoteSysLogSvc.InitService( m_UserInfo, m_SysConfigRole, loDataAccess );
					}
				}
			}
			return m_RemoteSysLogSvc;
		}


		/// <summary>
		/// Builds the target table with a fixed column set, then copies the first row of ATable
		/// into one new row. Fields are renamed where the source names differ: m_app_name becomes
		/// m_app_name_en, m_host_name becomes m_hostname, m_net_address becomes m_netaddress and
		/// m_machineid becomes m_machine_code. Columns not assigned here, such as m_rid and
		/// m_op_desc, stay DBNull. ATable needs at least one row, or Rows[0] throws.
		/// </summary>
		public DataTable GetSystemLogTable( System.Data.DataTable ATable, string AOPKey )
		{
			DataTable ltTable = new DataTable();	
			IUserInfo AUserInfo =  m_SysConfigRole.UserAccountsManager.FindLocalUserInfo( m_SysConfigRole.AppName );
			// The login server comes from the platform config of the app's local user, not from
			// the source row.
			string ls_Server = m_SysConfigRole.PlatformConfigManager.GetPlatformConfig( m_SysConfigRole, AUserInfo ).ServerURL;
			ltTable.Columns.Add("m_rid", typeof( long ));
			ltTable.Columns.Add("m_app_id", typeof( string ));
			ltTable.Columns.Add("m_app_name_cn", typeof( string ));
			ltTable.Columns.Add("m_app_name_en", typeof( string ));
			ltTable.Columns.Add("m_hostname", typeof( string ));
			ltTable.Columns.Add("m_ip", typeof( string ));
			ltTable.Columns.Add("m_account_code", typeof( string ));
			ltTable.Columns.Add("m_login_server", typeof( string ));
			ltTable.Columns.Add("m_login_name", typeof( string ));
			ltTable.Columns.Add("m_netaddress", typeof( string ));
			ltTable.Columns.Add("m_op_date", typeof( string ));
			ltTable.Columns.Add("m_op_desc", typeof( string ));
			ltTable.Columns.Add("m_op_display_name", typeof( string ));
			ltTable.Columns.Add("m_op_id", typeof( string ));
			ltTable.Columns.Add("m_op_key", typeof( string ));
			ltTable.Columns.Add("m_machine_code", typeof( string ));
			ltTable.Columns.Add("m_cpu", typeof( string ));
			ltTable.Columns.Add("m_harddisk", typeof( string ));
			ltTable.Columns.Add("m_remark", typeof( string ));
			ltTable.TableName = "T_System_Log";
			DataRow lrSource = ATable.Rows[0];			
			DataRow lrTarget = ltTable.NewRow();
			lrTarget["m_app_id"] = lrSource["m_app_id"];
			lrTarget["m_app_name_en"] = lrSource["m_app_name"];
			lrTarget["m_hostname"] = lrSource["m_host_name"];

			// m_cpu and m_harddisk are optional in the source; when a source table lacks them, the
			// target cells stay DBNull.
			if(ATable.Columns.Contains("m_cpu")==true)
				lrTarget["m_cpu"] = lrSource["m_cpu"];
			if(ATable.Columns.Contains("m_harddisk")==true)
				lrTarget["m_harddisk"] = lrSource["m_harddisk"];
			lrTarget["m_remark"] = "";

			lrTarget["m_ip"] = lrSource["m_ip"];
			lrTarget["m_netaddress"] = lrSource["m_net_address"];
			lrTarget["m_machine_code"] = lrSource["m_machineid"];
			lrTarget["m_account_code"] = lrSource["m_account_code"];
			lrTarget["m_login_server"] = ls_Server;
			lrTarget["m_login_name"] = lrSource["m_login_name"];
			lrTarget["m_account_code"] = lrSource["m_account_code"];
			// Stored as text in local time, formatted as year-month-day with a 24-hour clock.
			lrTarget["m_op_date"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
			lrTarget["m_op_key"] = AOPKey;
			ltTable.Rows.Add(lrTarget);
			return ltTable;
		}


		/// <summary>
		/// Returns true when no platform config is found. When a config exists but both log flags
		/// are off, or the login data fails CheckMethodParameters, it returns false. With both
		/// flags on, the local write result replaces the remote one.
		/// </summary>
		public bool WriteSystemLog( string AOPKey )
		{
			bool lb_ret = false;
			IAppConfigManager loConfig =  m_SysConfigRole.PlatformConfigManager.GetPlatformConfig(m_SysConfigRole, m_UserInfo);
			if (loConfig != null)
			{
				if ( loConfig.IsWriteLocalSystemLog  || loConfig.IsWriteRemoteSystemLog)
				{
					byte[] AData = DataWrapSvc.GetLoginInfo();
					if( CheckMethodParameters( new object[] { AData} ) )
					{
						DataTable ATable = DataTable.SetData( AData );
						DataTable ltTable = GetSystemLogTable(ATable, AOPKey);
		
						byte[] Vdata = ltTable.Vdata;
						byte[] Edata = null;

						IRemoteSystemLogService loRemoteService = FindRemoteSysLogService();
						if (loRemoteService != null)
						{
							// The remote service is contacted even when remote writing is off. In
							// that case SetLogInfo receives the data instead of a write call, and
							// lb_ret is left unchanged.
							if(!loConfig.IsWriteRemoteSystemLog)
								loRemoteService.SetLogInfo(ref Vdata, ref Edata);
							else
								lb_ret = loRemoteService.WriteSystemLog( ref Vdata, ref Edata );
						}
						if ( loConfig.IsWriteLocalSystemLog )
						{
							ILocalSystemLogService loLocalService = FindLocalSysLogService();
							if (loLocalService != null)
								lb_ret = loLocalService.WriteSystemLog( ref Vdata, ref Edata );
						}
					}
				}
			}
			else
			{
				lb_ret = true;
			}
			return lb_ret;
		}
	}
}
