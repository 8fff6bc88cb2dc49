using System;
using System.Collections.Generic;
using System.Data;
using Albelia.Common.Interfaces;
using quaveTia.Common;
using quaveTia.Common.Data;
using quaveTia.Common.Interfaces;

namespace Albelia.Common.Services
{
	/// <summary>
	/// 账户服务 (007 CAccountManagerService): the accounts of T_Base_UserAccount, saved with their
	/// products (and the products' devices), machines, activated brands and child accounts; read
	/// whole, by parent, with their machines, and page by page by the colligate query.
	/// </summary>
	public class CAccountDBManager : CAccountTableDBManager, IAccountsManager, IAccountsQuery
	{
		#region 私有变量
		/// <summary>主账户(不含子账户)的条件</summary>
		private const string MainAccount = "(m_parent_code is null or m_parent_code = '')";
		private readonly CAccountMachineDBManager m_MachineManager;
		#endregion

		#region 构造
		public CAccountDBManager()
			: this(true)
		{
		}

		/// <summary>
		/// As the master of an account batch it has the account's children; as the child
		/// accounts' service in that batch its rows take their parent's new code.
		/// </summary>
		private CAccountDBManager(bool AIsMaster)
			: base(UserAccountFieldDefine.TableName, UserAccountFieldDefine.AccountCode, AccountSequenceDefine.AccountCode,
				AIsMaster ? null : UserAccountFieldDefine.ParentCode)
		{
			if (AIsMaster)
			{
				m_MachineManager = new CAccountMachineDBManager();
				AddChild(new CAccountAppDBManager());
				AddChild(m_MachineManager);
				AddChild(new CAccountTableDBManager(TUserActivateBrandTable.TableName, TUserActivateBrandTable.UserBrandID,
					AccountSequenceDefine.AccuntBrandID, TUserActivateBrandTable.AccountCode));
				AddChild(new CAccountDBManager(false));
			}
		}
		#endregion

		#region 规则
		/// <summary>
		/// A login name is held by one account only (as 023 CUserDBManager keeps it for users), on
		/// new and changed rows; a child account added without one logs in with its code.
		/// </summary>
		protected override bool CheckRow(DataRow ARow, ref IErrorMsg AErrorObj)
		{
			string loginName = ARow[UserAccountFieldDefine.LoginName].ToString();
			if (string.IsNullOrEmpty(loginName) && !string.IsNullOrEmpty(ARow[UserAccountFieldDefine.ParentCode].ToString()))
			{
				loginName = ARow[UserAccountFieldDefine.AccountCode].ToString();
				ARow[UserAccountFieldDefine.LoginName] = loginName;
			}
			bool result = string.IsNullOrEmpty(loginName)
				|| Count(string.Format("{0} = ? and m_rid <> ?", UserAccountFieldDefine.LoginName), ref AErrorObj, loginName,
					ARow.RowState == DataRowState.Added ? 0L : ExConvert.ToInt64(ARow["m_rid"])) == 0;
			if (!result)
			{
				SetErrorMessage(GetLocalString("登录名已存在！"), ref AErrorObj);
			}
			return result;
		}

		/// <summary>
		/// The condition of a query's parameters (CAccountManager: the account list, or the
		/// colligate query's OP_Name "C" with its criteria); main accounts only.
		/// </summary>
		private static string GetCondition(byte[] AParamData, List<object> AValues)
		{
			string result = MainAccount;
			IDataParameterList parameters = CDataParameterList.SetData(AParamData);
			if (parameters == null || parameters.Find("OP_Name") == null || ExConvert.ToBoolean(Value(parameters, "m_is_all")))
			{
				return result;
			}
			string code = Convert.ToString(Value(parameters, UserAccountFieldDefine.AccountCode));
			if (code.Length > 0)
			{
				result += string.Format(" and {0} like ?", UserAccountFieldDefine.AccountCode);
				AValues.Add("%" + code + "%");
			}
			string name = Convert.ToString(Value(parameters, UserAccountFieldDefine.Name_cn));
			if (name.Length > 0)
			{
				result += string.Format(" and {0} like ?", UserAccountFieldDefine.Name_cn);
				AValues.Add("%" + name + "%");
			}
			string grade = Convert.ToString(Value(parameters, UserAccountFieldDefine.GradeID));
			if (grade.Length > 0)
			{
				result += string.Format(" and {0} = ?", UserAccountFieldDefine.GradeID);
				AValues.Add(grade);
			}
			bool isActivate = ExConvert.ToBoolean(Value(parameters, UserAccountFieldDefine.IsActivate));
			if (isActivate != ExConvert.ToBoolean(Value(parameters, "m_is_disableaccount")))
			{
				result += isActivate ? " and m_isactivate = 1" : " and (m_isactivate = 0 or m_isactivate is null)";
			}
			if (ExConvert.ToBoolean(Value(parameters, UserAccountFieldDefine.IsWebUser)))
			{
				result += " and m_is_webuser = 1";
			}
			// 企业帐号：有子账户的账户
			if (ExConvert.ToBoolean(Value(parameters, "m_is_enterpriseuser")))
			{
				result += string.Format(" and m_account_code in (select m_parent_code from {0})", UserAccountFieldDefine.TableName);
			}
			return result;
		}

		private static object Value(IDataParameterList AParameters, string AName)
		{
			IExDataParameter parameter = AParameters.Find(AName);
			return parameter == null || parameter.Value == null ? DBNull.Value : parameter.Value;
		}

		/// <summary>
		/// The rows (or only the keys) after AAfterRID in RID order, at most AAmount of them
		/// </summary>
		private ExDataTable QueryAfter(string AFields, byte[] AParamData, long AAfterRID, long AAmount, ref IErrorMsg AErrorObj)
		{
			List<object> values = new List<object>();
			string condition = GetCondition(AParamData, values);
			values.Add(AAfterRID);
			ExDataTable result = QueryTable(string.Format("select {0} from {1} where {2} and m_rid > ? order by m_rid", AFields,
				UserAccountFieldDefine.TableName, condition), ref AErrorObj, values.ToArray());
			while (result != null && result.Rows.Count > AAmount)
			{
				result.Rows.RemoveAt(result.Rows.Count - 1);
			}
			return result;
		}
		#endregion

		#region IAccountsManager 成员
		public bool SaveAccountDefine(ref byte[] AData, ref byte[] ASysData)
		{
			return BatchSave(ref AData, ref ASysData);
		}

		public bool AddAccountMachine(ref byte[] AData, ref byte[] ASysData)
		{
			return m_MachineManager.AddRow(ref AData, ref ASysData);
		}

		public bool AddChildAccount(ref byte[] AData, ref byte[] ASysData)
		{
			return AddRow(ref AData, ref ASysData);
		}
		#endregion

		#region IAccountsQuery 成员
		public byte[] Load(ref byte[] ASysData)
		{
			return Query(string.Format("select * from {0} where {1} order by m_rid", UserAccountFieldDefine.TableName, MainAccount), ref ASysData);
		}

		public byte[] LoadChildAccount(string AParentCode, ref byte[] ASysData)
		{
			return Query(string.Format("select * from {0} where {1} = ? order by m_rid", UserAccountFieldDefine.TableName, UserAccountFieldDefine.ParentCode),
				ref ASysData, AParentCode);
		}

		/// <summary>
		/// 账户的附加信息：其主机表(T_User_MachineDefine)
		/// </summary>
		public byte[] QueryAttachInfo(string AAccountCode, ref byte[] ASysData)
		{
			return Call(ref ASysData, delegate(IErrorMsg AErrorObj)
			{
				return DataSetOf(m_MachineManager.QueryTable(string.Format("select * from {0} where m_account_code = ?", m_MachineManager.Name), ref AErrorObj, AAccountCode));
			});
		}

		public byte[] ColligateQuery(byte[] AData, ref byte[] ASysData)
		{
			return Call(ref ASysData, delegate(IErrorMsg AErrorObj)
			{
				ExDataTable table = QueryAfter("*", AData, long.MinValue, long.MaxValue, ref AErrorObj);
				return table == null ? null : table.Vdata;
			});
		}
		#endregion

		#region IPagingQueryService 成员
		/// <summary>
		/// The request row's total (m_total_amount) is the number of accounts the parameters select
		/// </summary>
		public byte[] GetAmount(byte[] AParamData, ref byte[] ARequestData, ref byte[] ASysData)
		{
			byte[] request = ARequestData;
			Call(ref ASysData, delegate(IErrorMsg AErrorObj)
			{
				List<object> values = new List<object>();
				string condition = GetCondition(AParamData, values);
				ExDataTable table = ExDataTable.SetData(request);
				table.Rows[0][TDataRequestTableField.TotalAmount] = Count(condition, ref AErrorObj, values.ToArray());
				request = table.Vdata;
				return null;
			});
			ARequestData = request;
			return null;
		}

		/// <summary>
		/// The keys (m_rid) after BeginKey, Amount of them
		/// </summary>
		public byte[] RequestPrimaryKeyList(byte[] AParamData, ref byte[] ARequestData, ref byte[] ASysData)
		{
			return Call(ref ASysData, delegate(IErrorMsg AErrorObj)
			{
				IDataParameterList parameters = CDataParameterList.SetData(AParamData);
				ExDataTable table = QueryAfter("m_rid", AParamData, ExConvert.ToInt64(Value(parameters, "BeginKey")),
					ExConvert.ToInt64(Value(parameters, "Amount")), ref AErrorObj);
				return table == null ? null : table.Vdata;
			});
		}

		/// <summary>
		/// A page: the accounts after the request row's last key (m_row_version), its page size
		/// (m_amount) of them
		/// </summary>
		public byte[] RequestData(byte[] AParamData, ref byte[] ARequestData, ref byte[] ASysData)
		{
			DataRow request = ExDataTable.SetData(ARequestData).Rows[0];
			return Call(ref ASysData, delegate(IErrorMsg AErrorObj)
			{
				ExDataTable table = QueryAfter("*", AParamData, ExConvert.ToInt64(request[TDataRequestTableField.LastRowVersion]),
					ExConvert.ToInt64(request[TDataRequestTableField.Amount]), ref AErrorObj);
				return table == null ? null : table.Vdata;
			});
		}
		#endregion
	}
}
