/*
 * Stores and changes user records through a shared data-access service: it adds, updates and
 * deletes users, checks and changes passwords, lists users by organ, group or role, and links
 * users to groups and roles through helper managers. Almost every public entry point follows the
 * same envelope: it gets the error object, calls BeginTransactSystemData, does its work inside
 * try, sends exceptions to ErrorTransact, and in finally packs the result state into ASysData with
 * EndTransactSystemData. Table data enters as a byte array read by ExDataTable.SetData and leaves
 * as the Vdata bytes of a table. InitService has to run before the query and batch methods,
 * because it builds the helper managers those methods use directly. Batch saves are handed to
 * CBatchCommitManager together with this object and the role manager.
 */
using System;
using System.Collections.Generic;
using System.Data;
using quaveTia.Common;
using quaveTia.Common.Interfaces;
using quaveTia.Common.Data;

namespace Albelia.Common.Services
{
	/// <summary>
	/// Owns four helpers. Three of them are created in InitService with the same user info, config
	/// role and data service as this manager.
	/// </summary>
	public class CUserDBManager : CBaseDBManager, IUserManagerService, IUserQueryService, IPswService, IBatchCommitMaster
	{
		/// <summary>
		/// Created in the constructor, so it is never null. It is only bound to a data service when
		/// InitService calls Init.
		/// </summary>
		private CBatchCommitManager m_BatchCommitManager;
		/// <summary>
		/// Has no lazy creation path, unlike the group and role managers. BatchRemoveFormDB and
		/// GetChildBatchCommit use it directly, so they need InitService to have run.
		/// </summary>
		private CUserAppProductSP m_UserAppProductSP;
		/// <summary>
		/// Can be rebuilt on demand by FindUserRoleRelSvc. QueryUserByRole, BatchSaveEntry and
		/// GetChildBatchCommit read the field directly and do not use that fallback.
		/// </summary>
		private CUserRoleRelationDBManager m_UserRoleRelManager;
		/// <summary>
		/// Can be rebuilt on demand by FindGroupUserRelSvc. QueryUserByGroup reads the field
		/// directly and does not use that fallback.
		/// </summary>
		private CGroupUserRelationDBManager m_GroupUserManager;

		public CUserDBManager()
		{
			m_BatchCommitManager = new CBatchCommitManager();
		}

		/// <summary>
		/// The base call comes first. Each helper is then created and given the same three
		/// arguments, and the batch commit manager is bound to the data service last.
		/// </summary>
		public override void InitService(IUserInfo AUserInfo, ISysConfigRole ASysConfigRole, IDataAccess ADataSvc)
		{
			base.InitService(AUserInfo, ASysConfigRole, ADataSvc);

			m_GroupUserManager = new CGroupUserRelationDBManager();
			m_GroupUserManager.InitService(AUserInfo, ASysConfigRole, ADataSvc);

			m_UserRoleRelManager = new CUserRoleRelationDBManager();
			m_UserRoleRelManager.InitService(AUserInfo, ASysConfigRole, ADataSvc);

			m_UserAppProductSP = new CUserAppProductSP();
			m_UserAppProductSP.InitService(AUserInfo, ASysConfigRole, ADataSvc);

			m_BatchCommitManager.Init(ADataSvc);
		}

		/// <summary>
		/// Returns the cached role relation manager. If the field is null it builds one from the
		/// base fields m_UserInfo, m_SysConfigRole and DataSvc. AddRole and RemoveRole reach the
		/// manager only through this method.
		/// </summary>
		private CUserRoleRelationDBManager FindUserRoleRelSvc()
		{
			if (m_UserRoleRelManager == null)
			{
				m_UserRoleRelManager = new CUserRoleRelationDBManager();
				m_UserRoleRelManager.InitService(m_UserInfo, m_SysConfigRole, DataSvc);
			}

			return m_UserRoleRelManager;
		}

		/// <summary>
		/// Works like FindUserRoleRelSvc, for the group relation manager used by AddGroup and
		/// RemoveGroup.
		/// </summary>
		private CGroupUserRelationDBManager FindGroupUserRelSvc()
		{
			if (m_GroupUserManager == null)
			{
				m_GroupUserManager = new CGroupUserRelationDBManager();
				m_GroupUserManager.InitService(m_UserInfo, m_SysConfigRole, DataSvc);
			}

			return m_GroupUserManager;
		}

		/// <summary>
		/// Reads only the first row of the decoded table: the account code, m_old_psw and
		/// m_new_psw. Any further rows are ignored. The old password must pass _CheckPsw before
		/// anything is written. A null or empty table returns false and leaves the message empty.
		/// </summary>
		private bool _ChangePsw(byte[] AData, out string AErrorMsg)
		{
			bool FResult = false;
			AErrorMsg = string.Empty;

			// The using block disposes the data service when the method exits, and that includes
			// the early return after a failed check.
			using (IDataAccess pLocalDataSvc = DataSvc)
			{
				ExDataTable FData = ExDataTable.SetData(AData);

				if (FData != null && FData.Rows.Count > 0)
				{
					DataRow FDataRow = FData.Rows[0];
					string AAccountCode = FDataRow[TUserInfoTable.AccountCode].ToString();
					string AOldPsw = FDataRow["m_old_psw"].ToString();
					string ANewPsw = FDataRow["m_new_psw"].ToString();

					// A wrong old password returns false with a message and performs no update.
					if (!_CheckPsw(AAccountCode, AOldPsw))
					{
						AErrorMsg = "原密码无效";
						return FResult;
					}

					string ASqlFilter = string.Format("({0} = ?) ", TUserInfoTable.AccountCode);

					IDataParameter[] AFilterParams = null;
					IDataParameter[] AParams = null;
					IDataParameter AParam = null;

					// Only the value parameter gets a name and a DbType, both matching the
					// password column. The filter parameter gets only a value, which fills the
					// single ? in ASqlFilter.
					DataSvc.CreateDBParameters(1, out AParams);

					AParam = AParams[0];
					// The new password goes through the same decrypt-and-hash step that _CheckPsw
					// applies, so a later check against the stored value can match.
					ANewPsw = GetPassword(ANewPsw);
					AParam.ParameterName = TUserInfoTable.UserPassword;
					AParam.DbType = DbType.String;
					AParam.Value = ANewPsw;

					DataSvc.CreateDBParameters(1, out AFilterParams);
					AFilterParams[0].Value = AAccountCode;

					// Succeeds only when Update reports more than zero rows. An account code that
					// matches no row gives false with an empty message.
					FResult = DataSvc.Update(TUserInfoTable.TableName, ASqlFilter, AParams, AFilterParams) > 0;
				}
			}

			return FResult;
		}

		/// <summary>
		/// Decrypts the value sent by the client, then stores it as an MD5 string of its UTF-8
		/// form. Passwords are compared and stored in this form.
		/// </summary>
		private string GetPassword(string APsw)
		{
			string FResult = string.Empty;
			FResult = m_HelperContainer.SecurityManager.DecryptString(APsw);
			FResult = m_HelperContainer.SecurityManager.EncryStringByMD5(FResult, EncodeMode.UTF8Code);
			return FResult;
		}

		/// <summary>
		/// Counts rows whose account code and transformed password both match. It returns true only
		/// when Select reports success, a row comes back, and m_count is above zero.
		/// </summary>
		private bool _CheckPsw(string AccountCode, string APsw)
		{
			bool result = false;
			APsw = GetPassword(APsw);

			string ASqlFilter = string.Format("({0} = ?) and ({1} = ?) ", TUserInfoTable.AccountCode, TUserInfoTable.UserPassword);

			IDataParameter[] AFilterParams = null;
			DataSvc.CreateDBParameters(2, out AFilterParams);
			AFilterParams[0].Value = AccountCode;
			AFilterParams[1].Value = APsw;

			string ASelectFields = string.Format("count(1) as {0}", "m_count");
			DataTable ATable = null;
			bool FRetValue = DataSvc.Select(TUserInfoTable.TableName, ASelectFields, ASqlFilter, out ATable, AFilterParams) > 0;

			if (FRetValue && ATable != null && ATable.Rows.Count > 0)
			{
				result = ExConvert.ToInt32(ATable.Rows[0]["m_count"]) > 0;
			}

			return result;
		}

		internal struct SLoginUserInfo
		{
			internal string LoginName;
			internal string Password;
			internal string ClientIP;
			internal string MacAddress;
			internal string ClientHost;
			internal string ServerIP;
			internal string ServerHost;
		}

		#region 私有函数

		/// <summary>
		/// Selects every column of the users whose organ code equals AOrganCode and returns the
		/// table bytes. It returns null when Select reports zero or gives no table.
		/// </summary>
		private byte[] QueryUserByOrganFromDB(string AOrganCode)
		{
			byte[] retObj = null;
			string ASqlFilter = string.Format("({0} = ?) ", TUserInfoTable.OrganCode);

			IDataParameter[] AParams = null;
			DataSvc.CreateDBParameters(1, out AParams);
			AParams[0].Value = AOrganCode;

			ExDataTable ATable = null;

			string ASelectFields = "*";
			bool FRetValue = DataSvc.Select(TUserInfoTable.TableName, ASelectFields, ASqlFilter, out ATable, AParams) > 0;

			if (FRetValue && (ATable != null))
			{
				retObj = ATable.Vdata;
			}

			return retObj;
		}

		/// <summary>
		/// The filter uses only the login name, so a name counts as taken whatever the organ code.
		/// </summary>
		private bool _UserIsExists(string AOrganCode, string ALoginName)
		{
			bool retObj = false;

			string ASqlFilter = string.Format("({0} = ?)", TUserInfoTable.LoginName);

			IDataParameter[] AParams = null;
			DataSvc.CreateDBParameters(1, out AParams);
			AParams[0].Value = ALoginName;

			string ASelectFields = string.Format("count(1) as {0}", "m_count");
			ExDataTable ATable = null;

			if (DataSvc.Select(TUserInfoTable.TableName, ASelectFields, ASqlFilter, out ATable, AParams) > 0)
			{
				if (ATable != null && ATable.Rows.Count > 0)
				{
					retObj = ExConvert.ToInt32(ATable.Rows[0]["m_count"]) > 0;
				}
			}

			return retObj;
		}

		/// <summary>
		/// Writes APassword to the password column of the row keyed by login name, exactly as
		/// received; it does not go through GetPassword. The ref Update overload puts error details
		/// into AErrorObj.
		/// </summary>
		private bool Changepassword(string ALoginName, string APassword, ref IErrorMsg AErrorObj)
		{
			bool FResult = false;
			string ASqlFilter = string.Format("{0} = ?", TUserInfoTable.LoginName);
			IDataParameter[] AParams = null;

			IDataParameter AParam = null;

			DataSvc.CreateDBParameters(1, out AParams);
			AParam = AParams[0];
			AParam.ParameterName = TUserInfoTable.UserPassword;
			AParam.DbType = DbType.String;
			AParam.Value = APassword;

			IDataParameter[] ASystemFilterParams = null;
			DataSvc.CreateDBParameters(1, out ASystemFilterParams);
			ASystemFilterParams[0].Value = ALoginName;
			FResult = DataSvc.Update(TUserInfoTable.TableName, ASqlFilter, AParams, ASystemFilterParams, ref AErrorObj) > 0;

			return FResult;
		}

		/// <summary>
		/// Inserts every row of the decoded table inside one transaction and gives each row a
		/// sequence-made account code and a 32-character GUID without hyphens. On commit, AData is
		/// replaced by a mapping table of old RID, new identity, account code and user ID. On
		/// failure it rolls back and AData becomes null.
		/// </summary>
		public bool BatchAddToDB(ref byte[] AData)
		{
			bool retObj = false;
			ExDataTable pNewIDTable = null;
			ExDataTable pDataTable = null;

			if (CheckMethodParameters(new object[] { AData }))
			{
				pDataTable = ExDataTable.SetData(AData);

				if (pDataTable != null && pDataTable.Rows.Count > 0)
				{
					pNewIDTable = GetNewIDSchema("NewIDFieldDefine");

					IDataParameter[] FInsertFieldParams = null;
					// This transaction is closed further down, either by CommitAndReserveService
					// or by RollBack.
					DataSvc.BeginTrans();

					foreach (DataRow rowData in pDataTable.Rows)
					{
						// The account code and user ID are written into the row before
						// GetInsertFields reads it, so both end up in the insert and in the
						// mapping row.
						string FAccountCode = DataSvc.MakeSequence(UserSequenceDefine.UserCode, "", 4);
						string FUserID = Guid.NewGuid().ToString("N");

						if (string.IsNullOrEmpty(FUserID))
						{
							break;
						}

						rowData[TUserInfoTable.AccountCode] = FAccountCode;
						rowData[TUserInfoTable.UserID] = FUserID;

						FInsertFieldParams = DataSvc.GetInsertFields(TUserInfoTable.TableName, rowData);

						if (FInsertFieldParams.Length <= 0)
						{
							break;
						}
						retObj = DataSvc.Insert(TUserInfoTable.TableName, FInsertFieldParams) > 0;

						// The first insert that fails stops the loop and leaves retObj false, and
						// that leads to the rollback below.
						if (!retObj)
						{
							break;
						}



						DataRow rowNewID = pNewIDTable.NewRow();
						if (!pNewIDTable.Columns.Contains(TUserInfoTable.UserID))
						{
							pNewIDTable.Columns.Add(TUserInfoTable.UserID, typeof(string));
						}
						rowNewID["m_OldRID"] = rowData[TUserInfoTable.RID];
						// The identity is read straight after this row's insert, with local scope,
						// so m_NewRID pairs the row's client-side RID with the key the database
						// assigned.
						rowNewID["m_NewRID"] = DataSvc.GetIdentity(DataSvc.CurrDataBase, TUserInfoTable.TableName, Identity_Scope.LocalScope);
						rowNewID["m_ID"] = FAccountCode;
						rowNewID[TUserInfoTable.UserID] = FUserID;
						pNewIDTable.Rows.Add(rowNewID);
					}

					// Marks the mapping rows as unchanged before the table is serialized into
					// AData.
					pNewIDTable.AcceptChanges();
				}

				// retObj holds the outcome of the last insert attempted. An empty input table
				// leaves it false, which takes the rollback branch.
				if (retObj)
				{
					DataSvc.CommitAndReserveService();
					if (pNewIDTable != null && pNewIDTable.Rows.Count > 0)
					{
						AData = pNewIDTable.Vdata;
					}
					else
					{
						AData = null;
					}
				}
				else
				{
					RollBack(null);
					AData = null;
				}
			}

			return retObj;
		}

		#endregion


		#region 实现接口

		/// <summary>
		/// Runs BatchAddToDB inside the standard envelope. On success the caller gets back the ID
		/// mapping bytes in AData.
		/// </summary>
		public bool Add(ref byte[] AData, ref byte[] ASysData)
		{
			bool retObj = false;

			IErrorMsg pError = GetErrorObj(ref m_ErrorObj);

			BeginTransactSystemData(ASysData);

			try
			{
				using (IDataAccess pLocalDataSvc = DataSvc)
				{
					retObj = BatchAddToDB(ref AData);
				}
			}
			catch (Exception ex)
			{
				ErrorTransact(ex, ref pError);
			}
			finally
			{
				// Runs in finally, so ASysData is rebuilt from pError whether the work returned,
				// failed or threw.
				ASysData = EndTransactSystemData(pError);
			}
			return retObj;
		}

		/// <summary>
		/// Hands the decoded rows to the base BatchRemoveFormDB overload that takes a table and the
		/// RID column name. That is not the overload with an error object defined further down in
		/// this class.
		/// </summary>
		public bool Remove(byte[] AData, ref byte[] ASysData)
		{
			bool retObj = false;

			IErrorMsg pError = GetErrorObj(ref m_ErrorObj);

			BeginTransactSystemData(ASysData);

			try
			{
				using (IDataAccess pLocalDataSvc = DataSvc)
				{
					if (CheckMethodParameters(new object[] { AData }))
					{
						ExDataTable pDataTable = ExDataTable.SetData(AData);

						if (pDataTable != null && pDataTable.Rows.Count > 0)
						{
							pDataTable.TableName = TUserInfoTable.TableName;

							retObj = BatchRemoveFormDB(pDataTable, TUserInfoTable.RID);
						}
					}
				}
			}
			catch (Exception ex)
			{
				ErrorTransact(ex, ref pError);
			}
			finally
			{
				ASysData = EndTransactSystemData(pError);
			}

			return retObj;
		}

		/// <summary>
		/// Hands the decoded rows to the base BatchSaveToDB overload, keyed on the RID column.
		/// </summary>
		public bool Save(byte[] AData, ref byte[] ASysData)
		{
			bool retObj = false;

			IErrorMsg pError = GetErrorObj(ref m_ErrorObj);

			BeginTransactSystemData(ASysData);

			try
			{
				using (IDataAccess pLocalDataSvc = DataSvc)
				{
					if (CheckMethodParameters(new object[] { AData }))
					{
						ExDataTable pDataTable = ExDataTable.SetData(AData);

						if (pDataTable != null && pDataTable.Rows.Count > 0)
						{
							pDataTable.TableName = TUserInfoTable.TableName;
							retObj = BatchSaveToDB(pDataTable, TUserInfoTable.RID);
						}
					}
				}
			}
			catch (Exception ex)
			{
				ErrorTransact(ex, ref pError);
			}
			finally
			{
				ASysData = EndTransactSystemData(pError);
			}
			return retObj;
		}

		/// <summary>
		/// Reads the login name and password through CDataWrapHelper. If either is empty it returns
		/// false, writes nothing and records no error. This method has no using block around the
		/// data service.
		/// </summary>
		public bool ChangePassword(byte[] AData, ref byte[] ASysData)
		{
			bool RetObj = false;
			IErrorMsg pError = GetErrorObj(ref m_ErrorObj);

			BeginTransactSystemData(ASysData);

			try
			{
				CDataWrapHelper FHelper = new CDataWrapHelper();
				FHelper.UserData = AData;

				string ALoginName = FHelper.ToString(TUserInfoTable.LoginName);
				string APassword = FHelper.ToString(TUserInfoTable.UserPassword);

				if (!string.IsNullOrEmpty(ALoginName) && !string.IsNullOrEmpty(APassword))
				{
					RetObj = Changepassword(ALoginName, APassword, ref pError);
				}
			}
			catch (Exception ex)
			{
				ErrorTransact(ex, ref pError);
			}
			finally
			{
				ASysData = EndTransactSystemData(pError);
			}

			return RetObj;
		}

		/// <summary>
		/// Passes each row to the group relation manager and stops at the first failure, so the
		/// result is the outcome of the last row tried. This method opens no transaction, so rows
		/// added before a failure are not undone here.
		/// </summary>
		public bool AddGroup(byte[] AData, ref byte[] ASysData)
		{
			bool retObj = false;

			IErrorMsg pError = GetErrorObj(ref m_ErrorObj);

			BeginTransactSystemData(ASysData);

			try
			{
				using (IDataAccess pLocalDataSvc = DataSvc)
				{
					if (CheckMethodParameters(new object[] { AData }))
					{
						ExDataTable pDataTable = ExDataTable.SetData(AData);

						if (pDataTable != null && pDataTable.Rows.Count > 0)
						{
							pDataTable.TableName = TGroupUserRelation.TableName;

							CGroupUserRelationDBManager pSvc = FindGroupUserRelSvc();

							if (pSvc != null)
							{
								foreach (DataRow rowData in pDataTable.Rows)
								{
									retObj = pSvc.Add(rowData);

									if (!retObj)
									{
										break;
									}
								}
							}

						}

					}
				}
			}
			catch (Exception ex)
			{
				ErrorTransact(ex, ref pError);
			}
			finally
			{
				ASysData = EndTransactSystemData(pError);
			}

			return retObj;
		}

		/// <summary>
		/// Mirrors AddGroup but removes rows. It stops at the first removal that fails.
		/// </summary>
		public bool RemoveGroup(byte[] AData, ref byte[] ASysData)
		{
			bool retObj = false;

			IErrorMsg pError = GetErrorObj(ref m_ErrorObj);

			BeginTransactSystemData(ASysData);

			try
			{
				using (IDataAccess pLocalDataSvc = DataSvc)
				{
					if (CheckMethodParameters(new object[] { AData }))
					{
						ExDataTable pDataTable = ExDataTable.SetData(AData);

						if (pDataTable != null && pDataTable.Rows.Count > 0)
						{
							pDataTable.TableName = TGroupUserRelation.TableName;

							CGroupUserRelationDBManager pSvc = FindGroupUserRelSvc();

							if (pSvc != null)
							{
								foreach (DataRow rowData in pDataTable.Rows)
								{
									retObj = pSvc.Remove(rowData);

									if (!retObj)
									{
										break;
									}
								}
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				ErrorTransact(ex, ref pError);
			}
			finally
			{
				ASysData = EndTransactSystemData(pError);
			}

			return retObj;
		}

		/// <summary>
		/// Mirrors AddGroup, using the role relation manager that FindUserRoleRelSvc returns.
		/// </summary>
		public bool AddRole(byte[] AData, ref byte[] ASysData)
		{
			bool retObj = false;

			IErrorMsg pError = GetErrorObj(ref m_ErrorObj);

			BeginTransactSystemData(ASysData);

			try
			{
				using (IDataAccess pLocalDataSvc = DataSvc)
				{
					if (CheckMethodParameters(new object[] { AData }))
					{
						ExDataTable pDataTable = ExDataTable.SetData(AData);

						if (pDataTable != null && pDataTable.Rows.Count > 0)
						{
							pDataTable.TableName = TUserRoleRelationTable.TableName;
							CUserRoleRelationDBManager pSvc = FindUserRoleRelSvc();

							if (pSvc != null)
							{
								foreach (DataRow rowData in pDataTable.Rows)
								{
									retObj = pSvc.Add(rowData);

									if (!retObj)
									{
										break;
									}
								}
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				ErrorTransact(ex, ref pError);
			}
			finally
			{
				ASysData = EndTransactSystemData(pError);
			}

			return retObj;
		}

		/// <summary>
		/// Mirrors AddRole but removes rows. It stops at the first removal that fails.
		/// </summary>
		public bool RemoveRole(byte[] AData, ref byte[] ASysData)
		{
			bool retObj = false;

			IErrorMsg pError = GetErrorObj(ref m_ErrorObj);

			BeginTransactSystemData(ASysData);

			try
			{
				using (IDataAccess pLocalDataSvc = DataSvc)
				{
					if (CheckMethodParameters(new object[] { AData }))
					{
						ExDataTable pDataTable = ExDataTable.SetData(AData);

						if (pDataTable != null && pDataTable.Rows.Count > 0)
						{
							pDataTable.TableName = TUserRoleRelationTable.TableName;
							CUserRoleRelationDBManager pSvc = FindUserRoleRelSvc();
							if (pSvc != null)
							{

								foreach (DataRow rowData in pDataTable.Rows)
								{
									retObj = pSvc.Remove(rowData);

									if (!retObj)
									{
										break;
									}
								}
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				ErrorTransact(ex, ref pError);
			}
			finally
			{
				ASysData = EndTransactSystemData(pError);
			}

			return retObj;
		}

		/// <summary>
		/// Returns the bytes from QueryUserByOrganFromDB. The result is null when nothing is found
		/// or an exception was handled.
		/// </summary>
		public byte[] Select(string AOrganCode, ref byte[] ASysData)
		{
			byte[] retObj = null;

			IErrorMsg pError = GetErrorObj(ref m_ErrorObj);

			BeginTransactSystemData(ASysData);

			try
			{
				using (IDataAccess pLocalDataSvc = DataSvc)
				{
					retObj = QueryUserByOrganFromDB(AOrganCode);
				}
			}
			catch (Exception ex)
			{
				ErrorTransact(ex, ref pError);
			}
			finally
			{
				ASysData = EndTransactSystemData(pError);
			}

			return retObj;
		}

		/// <summary>
		/// Loads the whole user table through the base LoadFormDB and returns its bytes, or null
		/// when no table comes back.
		/// </summary>
		public byte[] Load(ref byte[] ASysData)
		{
			byte[] AResult = null;

			IErrorMsg pError = GetErrorObj(ref m_ErrorObj);

			BeginTransactSystemData(ASysData);

			try
			{
				using (IDataAccess pLocalDataSvc = DataSvc)
				{
					ExDataTable ATable = LoadFormDB(TUserInfoTable.TableName);

					if (ATable != null)
					{
						AResult = ATable.Vdata;
					}
				}
			}
			catch (Exception ex)
			{
				ErrorTransact(ex, ref pError);
			}
			finally
			{
				ASysData = EndTransactSystemData(pError);
			}

			return AResult;
		}

		public byte[] QueryUserByGroup(string AOrganCode, long AGroupCode, ref byte[] ASysData)
		{
			byte[] ARetObj = null;
			IErrorMsg pError = GetErrorObj(ref m_ErrorObj);

			BeginTransactSystemData(ASysData);

			try
			{
				using (IDataAccess pLocalDataSvc = DataSvc)
				{
					// Uses the field directly, not FindGroupUserRelSvc, so a null manager here
					// throws and the catch block handles it.
					ExDataTable ATable = m_GroupUserManager.QueryUserByUserGroup(AOrganCode, AGroupCode);

					if (ATable != null)
					{
						ARetObj = ATable.Vdata;
					}
				}
			}
			catch (Exception ex)
			{
				ErrorTransact(ex, ref pError);
			}
			finally
			{
				ASysData = EndTransactSystemData(pError);
			}

			return ARetObj;
		}

		public byte[] QueryUserByRole(string AOrganCode, long ARoleCode, ref byte[] ASysData)
		{
			byte[] ARetObj = null;
			IErrorMsg pError = GetErrorObj(ref m_ErrorObj);

			BeginTransactSystemData(ASysData);

			try
			{
				using (IDataAccess pLocalDataSvc = DataSvc)
				{
					// Uses the field directly, not FindUserRoleRelSvc, so the manager must already
					// exist from InitService.
					ExDataTable ATable = m_UserRoleRelManager.QueryUserByRoleFromDB(AOrganCode, ARoleCode);

					if (ATable != null)
					{
						ARetObj = ATable.Vdata;
					}
				}
			}
			catch (Exception ex)
			{
				ErrorTransact(ex, ref pError);
			}
			finally
			{
				ASysData = EndTransactSystemData(pError);
			}

			return ARetObj;
		}

		/// <summary>
		/// The result comes from pError.IsOK after BatchSaveEntry, because that method returns
		/// nothing. AData is passed by ref, so the batch manager may rewrite it.
		/// </summary>
		public bool BatchSave(ref byte[] AData, ref byte[] ASysData)
		{
			bool RetObj = false;

			IErrorMsg pError = GetErrorObj(ref m_ErrorObj);

			BeginTransactSystemData(ASysData);

			try
			{
				BatchSaveEntry(ref AData, ref pError);
				RetObj = pError.IsOK;
			}
			catch (Exception ex)
			{
				ErrorTransact(ex, ref pError);
			}
			finally
			{
				ASysData = EndTransactSystemData(pError);
			}

			return RetObj;
		}

		/// <summary>
		/// For each row, a missing login name throws and a login name that already exists sets an
		/// error message and returns false. Rows inserted earlier in this call are not undone here.
		/// The user ID is a hyphenated GUID string, and it is also copied into m_catalog_id.
		/// </summary>
		public bool BatchAddToDB(DataTable ATable, ref ExDataTable NewIDTable, ref IErrorMsg AErrorObj)
		{
			bool FResult = false;

			IDataParameter[] FInsertFieldParams = null;
			foreach (DataRow rowData in ATable.Rows)
			{
				string AOrganCode = rowData[TUserInfoTable.OrganCode].ToString();
				string ALoginName = rowData[TUserInfoTable.LoginName].ToString();

				if (string.IsNullOrEmpty(ALoginName))
				{
					throw new Exception(GetLocalString("必须输入登录名！"));
				}

				if (_UserIsExists(AOrganCode, ALoginName))
				{
					SetErrorMessage(GetLocalString("登录名已存在！"), ref AErrorObj);
					return false;
				}
				string FAccountCode = DataSvc.MakeSequence(UserSequenceDefine.UserCode, "", 4);
				string FUserID = Guid.NewGuid().ToString();

				rowData[TUserInfoTable.AccountCode] = FAccountCode;
				rowData[TUserInfoTable.UserID] = FUserID;
				rowData["m_catalog_id"] = FUserID;

				FInsertFieldParams = DataSvc.GetInsertFields(TUserInfoTable.TableName, rowData);

				// A row that yields no insert fields is skipped without a mapping row, and FResult
				// keeps its earlier value.
				if (FInsertFieldParams.Length > 0)
				{
					FResult = DataSvc.Insert(TUserInfoTable.TableName, FInsertFieldParams) > 0;

					if (!FResult)
					{
						break;
					}

					// The UserID column is added to the mapping table once, before the first
					// NewRow, so every mapping row has that column.
					if (!NewIDTable.Columns.Contains(TUserInfoTable.UserID))
					{
						NewIDTable.Columns.Add(TUserInfoTable.UserID, typeof(string));
					}

					DataRow rowNewID = NewIDTable.NewRow();
					rowNewID["m_OldRID"] = rowData[TUserInfoTable.RID];
					rowNewID["m_NewRID"] = DataSvc.GetIdentity(DataSvc.CurrDataBase, TUserInfoTable.TableName, Identity_Scope.LocalScope);
					rowNewID["m_ID"] = FAccountCode;
					rowNewID[TUserInfoTable.UserID] = FUserID;
					NewIDTable.Rows.Add(rowNewID);
				}
			}


			return FResult;
		}

		/// <summary>
		/// Deletes each user by RID after first removing that user's app-product links. The first
		/// failure of either step stops the loop with false. A null or empty table returns false.
		/// </summary>
		public bool BatchRemoveFormDB(DataTable ATable, ref IErrorMsg AErrorObj)
		{

			bool FResult = false;

			string ASqlFilter = string.Format("{0} = ?", TUserInfoTable.RID);
			IDataParameter[] FFilterParams = null;
			DataSvc.CreateDBParameters(1, out FFilterParams);

			if (ATable != null && ATable.Rows.Count > 0)
			{
				foreach (DataRow rowData in ATable.Rows)
				{
					// Values are read from the Original row version because a DataRow marked
					// Deleted throws when its current values are read.
					string FOrganCode = rowData[TUserInfoTable.OrganCode, DataRowVersion.Original].ToString();
					string FUserID = rowData[TUserInfoTable.UserID, DataRowVersion.Original].ToString();

					// Dependent app-product rows are removed before the user row itself is
					// deleted.
					if (!m_UserAppProductSP.RemoveAllFromDBByUser(FOrganCode, FUserID))
					{
						FResult = false;
						break;
					}

					long FRID = ExConvert.ToInt64(rowData[TUserInfoTable.RID, DataRowVersion.Original]);
					FFilterParams[0].Value = FRID;
					FResult = DataSvc.Delete(TUserInfoTable.TableName, ASqlFilter, FFilterParams) > 0;

					if (!FResult)
					{
						break;
					}
				}
			}
			else
			{
				FResult = false;
			}

			return FResult;
		}

		/// <summary>
		/// Updates only the fields that GetModifiedField reports for each row, keyed by RID, and
		/// skips rows with no changes. For example, with three rows where only the second changed,
		/// one Update runs and its outcome is the result. With no changed rows the result is false.
		/// </summary>
		public bool BatchSaveToDB(DataTable ATable, ref IErrorMsg AErrorObj)
		{
			bool FResult = false;
			string ASqlFilter = string.Format("{0} = ?", TUserInfoTable.RID);
			IDataParameter[] FFilterParams = null;
			DataSvc.CreateDBParameters(1, out FFilterParams);

			IDataParameter[] FModifiedParams = null;

			foreach (DataRow rowData in ATable.Rows)
			{
				long AID = ExConvert.ToInt64(rowData[TUserInfoTable.RID]);
				FFilterParams[0].Value = AID;
				// The cast requires ATable to be an ExDataTable. Any other DataTable throws
				// InvalidCastException.
				FModifiedParams = ((ExDataTable)ATable).GetModifiedField(rowData, AID);

				if (FModifiedParams.Length > 0)
				{
					FResult = DataSvc.Update(TUserInfoTable.TableName, ASqlFilter, FModifiedParams, FFilterParams) > 0;
					if (!FResult)
					{
						break;
					}
				}
			}

			return FResult;
		}

		#endregion


		#region IBatchCommitMaster 成员

		/// <summary>
		/// The data service is disposed once the batch manager returns. This object is passed as
		/// the master and the role manager as the extra child.
		/// </summary>
		public void BatchSaveEntry(ref byte[] AData, ref IErrorMsg AErrorObj)
		{
			using (DataSvc)
			{
				m_BatchCommitManager.BatchSaveEntry(this, m_UserRoleRelManager, ref AData, ref AErrorObj);
			}
		}

		/// <summary>
		/// Returns the role relation manager followed by the app-product helper. The group relation
		/// manager is not in the list.
		/// </summary>
		public List<IBatchCommitChild> GetChildBatchCommit()
		{
			List<IBatchCommitChild> retObj = new List<IBatchCommitChild>();
			retObj.Add(m_UserRoleRelManager);
			retObj.Add(m_UserAppProductSP);
			return retObj;
		}

		#endregion

		/// <summary>
		/// Runs _ChangePsw and sends its message back as the ErrorMessage system property. The
		/// message is empty when the old password matched or when an exception was caught.
		/// </summary>
		public bool ChangePsw(byte[] AData, ref byte[] ASysData)
		{
			bool RetObj = false;

			string AErrorMsg = string.Empty;

			IErrorMsg pError = GetErrorObj(ref m_ErrorObj);

			BeginTransactSystemData(ASysData);

			try
			{
				RetObj = _ChangePsw(AData, out AErrorMsg);
			}
			catch (Exception ex)
			{
				ErrorTransact(ex, ref pError);
			}
			finally
			{
				// The property is added before EndTransactSystemData runs, so it is already in
				// place when ASysData is produced.
				DataWrapSvc.AddSysDataProperty("ErrorMessage", AErrorMsg);
				ASysData = EndTransactSystemData(pError);
			}

			return RetObj;
		}

		#region IService 成员

		/// <summary>
		/// Explicit interface member that forwards to the inherited Nothing().
		/// </summary>
		int IService.Nothing()
		{
			return Nothing();
		}

		#endregion
	}
}
