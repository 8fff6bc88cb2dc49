// Stand-in for the sign-in server (account login service) that the clients reach through
// IAccountsLoginService: IAssociatorLoginService, ILocalUserLoginService, IRemoteManagerLoginService,
// IWebLogin and IWebManagerLogin. That server is not in the sources and is not rebuilt. This plain
// stand-in, served by the server start, checks the login name and password against the server's
// user table (009 TUserInfoTable, T_Base_UserInfo, the password kept as 023 CUserDBManager keeps it)
// and answers with the reply fields 017 CPrivateUserManager reads. It hands back no login token, no
// passport and no licensed modules: the client's token check (CLoginViewManager.bFrmShowMain)
// refuses every login it accepts. It is compiled into Program, since it is built on Program's types.
using System;
using System.Data;
using Albelia.Common;
using quaveTia.Common;
using quaveTia.Common.Data;
using quaveTia.Common.Interfaces;

namespace SignIn
{
	public class CSignInService : CBaseDBManager, IAssociatorLoginService, ILocalUserLoginService, IRemoteManagerLoginService, IWebLogin, IWebManagerLogin
	{
		/// <summary>
		/// The user row of the login's name when the password agrees with the one kept for it, else
		/// null with AErrorMsg saying why
		/// </summary>
		private DataRow CheckUser(DataRow ALogin, out string AErrorMsg)
		{
			AErrorMsg = CCommonOperation.LanguageConvert("登录名或密码错误");
			string vName = ALogin["m_login_name"].ToString();
			string vPassword = ALogin["m_password"].ToString();
			if (vPassword.Length > 0)
			{
				vPassword = m_HelperContainer.SecurityManager.DecryptString(vPassword);
			}
			if (vName.Length == 0 || vPassword.Length == 0)
			{
				return null;
			}
			IDataParameter[] vParams = null;
			DataSvc.CreateDBParameters(1, out vParams);
			vParams[0].Value = vName;
			ExDataTable vTable = null;
			DataSvc.Select(TUserInfoTable.TableName, "*", string.Format("({0} = ?)", TUserInfoTable.LoginName), out vTable, vParams);
			// 023 CUserDBManager keeps the MD5 form of the decrypted password
			string vKept = m_HelperContainer.SecurityManager.EncryStringByMD5(vPassword, EncodeMode.UTF8Code);
			if (vTable == null || vTable.Rows.Count == 0 || vTable.Rows[0][TUserInfoTable.UserPassword].ToString() != vKept)
			{
				return null;
			}
			AErrorMsg = string.Empty;
			return vTable.Rows[0];
		}

		/// <summary>
		/// The reply 017 reads from an accepted login: the user's T_UserInfo (no modules, no
		/// passport, no user config) and the system prompt
		/// </summary>
		private byte[] GetServerInfo(DataRow ALogin, DataRow AUser)
		{
			ExDataTable vUser = new ExDataTable("T_UserInfo");
			foreach (string vName in new string[] { "m_userid", "m_password", "m_accountcode", "m_appid", "m_appname_cn", "m_loginname", "m_machineid", "m_role", "m_username_cn", "m_username_en", "m_catalog_id", "m_verify_code", "m_organ_code" })
			{
				vUser.Columns.Add(vName, typeof(string));
			}
			vUser.Rows.Add(AUser[TUserInfoTable.UserID], string.Empty, AUser[TUserInfoTable.AccountCode], ALogin["m_app_id"], ALogin["m_app_name"],
				AUser[TUserInfoTable.LoginName], ALogin["m_machineid"], string.Empty, AUser[TUserInfoTable.UserFullname], string.Empty,
				AUser[TUserInfoTable.BrandCatalogID], ALogin["m_verifycode"], AUser[TUserInfoTable.OrganCode]);
			ExDataSet vLicenses = new ExDataSet();
			vLicenses.Tables.Add(vUser);
			// The user table keeps no expiry date, so no expiry prompt is due
			ExDataTable vPrompt = new ExDataTable("T_SysPrompt");
			vPrompt.Columns.Add("m_diffdate", typeof(int));
			vPrompt.Columns.Add("m_prompt_days", typeof(int));
			vPrompt.Rows.Add(GetAccountDiffDate(null), 0);
			ExDataTable vReply = new ExDataTable("T_Login");
			foreach (string vName in new string[] { "m_licenses", "m_user_config", "m_passport", "m_sys_prompt" })
			{
				vReply.Columns.Add(vName, typeof(byte[]));
			}
			vReply.Rows.Add(vLicenses.Vdata, null, null, vPrompt.Vdata);
			return vReply.Vdata;
		}

		/// <summary>
		/// A refused login as 017 OnLoginCompleted shows it: error_data holding the web key and text
		/// </summary>
		private byte[] GetRefusal(string AErrorMsg)
		{
			ExDataTable vError = new ExDataTable("T_LoginError");
			vError.Columns.Add("m_key", typeof(string));
			vError.Columns.Add("m_content_cn", typeof(string));
			vError.Rows.Add(ELoginError.Error_Password.ToString(), AErrorMsg);
			ExDataTable vReply = new ExDataTable("T_Login");
			vReply.Columns.Add("error_data", typeof(byte[]));
			vReply.Rows.Add(vError.Vdata);
			return vReply.Vdata;
		}

		private bool DoLogin(byte[] ALoginInfo, out byte[] AServerInfo, out string AErrorMsg)
		{
			AServerInfo = null;
			AErrorMsg = string.Empty;
			IErrorMsg vErrorObj = GetErrorObj(ref m_ErrorObj);
			DataRow vUser = null;
			try
			{
				using (this.DataSvc)
				{
					ExDataTable vLogin = ExDataTable.SetData(ALoginInfo);
					if (vLogin != null && vLogin.Rows.Count > 0)
					{
						vUser = CheckUser(vLogin.Rows[0], out AErrorMsg);
						AServerInfo = vUser == null ? GetRefusal(AErrorMsg) : GetServerInfo(vLogin.Rows[0], vUser);
					}
				}
			}
			catch (Exception ex)
			{
				ErrorTransact(ex, ref vErrorObj);
				AErrorMsg = ex.Message;
				AServerInfo = GetRefusal(AErrorMsg);
			}
			return vUser != null;
		}

		#region IAccountsLoginService

		public bool Login(byte[] ALoginInfo, out DataTable ATableDate, out byte[] AServerInfo, out byte[] AErrorData, out byte[] AES)
		{
			string vErrorMsg;
			ATableDate = null;
			AErrorData = null;
			AES = null;
			return DoLogin(ALoginInfo, out AServerInfo, out vErrorMsg);
		}

		public bool Logout(byte[] ALogoutInfo, ref byte[] ASysData)
		{
			return true;
		}

		public byte[] RequestPassport(ref byte[] ASysData)
		{
			return null;
		}

		public void FreePassport(ref byte[] ASysData)
		{
		}

		/// <summary>
		/// Days until the account expires: the user table keeps no expiry date
		/// </summary>
		public int GetAccountDiffDate(byte[] ALoginInfo)
		{
			return int.MaxValue;
		}

		#endregion

		public string GetAssociatorRegistURL()
		{
			return string.Empty;
		}

		public bool IsSupportUserManager()
		{
			return true;
		}

		#region IWebLogin, IWebManagerLogin

		/// <summary>
		/// The web login: a refusal's text goes back in the system data, as 023 sends its errors
		/// </summary>
		private bool DoWebLogin(byte[] ALoginInfo, out byte[] AServerInfo, ref byte[] ASysData)
		{
			string vErrorMsg;
			BeginTransactSystemData(ASysData);
			bool vResult = DoLogin(ALoginInfo, out AServerInfo, out vErrorMsg);
			if (!vResult)
			{
				DataWrapSvc.AddSysDataProperty("ErrorMessage", vErrorMsg);
			}
			ASysData = EndTransactSystemData(GetErrorObj(ref m_ErrorObj));
			return vResult;
		}

		public bool AssociatorLogin(byte[] ALoginInfo, out byte[] AServerInfo, ref byte[] ASysData)
		{
			return DoWebLogin(ALoginInfo, out AServerInfo, ref ASysData);
		}

		public bool ManagerLogin(byte[] ALoginInfo, out byte[] AServerInfo, ref byte[] ASysData)
		{
			return DoWebLogin(ALoginInfo, out AServerInfo, ref ASysData);
		}

		#endregion
	}
}
