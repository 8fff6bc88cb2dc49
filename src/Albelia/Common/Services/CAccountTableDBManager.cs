/*
 * One database table is served for both queries and saves, either on its own or as the master or a
 * child of a batch commit. Each public entry point starts the system-data transaction and runs its
 * work inside a using on DataSvc. It records any exception in the error object and always writes
 * the error state back through ASysData. Services added with AddChild are initialised with the
 * parent and handed to the batch commit manager. Inserts fill the parent key and any sequence
 * code, run CheckRow, and record old and new RIDs in a new-ID table.
 */
using System;
using System.Collections.Generic;
using System.Data;
using quaveTia.Common;
using quaveTia.Common.Data;
using quaveTia.Common.Interfaces;

namespace Albelia.Common.Services
{
	/// <summary>
	/// The account server's table services (the admin contracts of 007): one table of 009, its rows
	/// saved in batches as 007's managers send them (CBaseManagerTemplateEx.GetChanges), alone or
	/// under a parent whose new keys they take, and read by parameterised queries. A new row's key
	/// (AKeyName) comes from its sequence (AccountSequenceDefine); a table without one reports a new
	/// row by its new RID.
	/// </summary>
	public class CAccountTableDBManager : CBaseDBManager, IBatchCommitMaster, IBatchCommitChild
	{
		#region 私有变量
		/// <summary>
		/// This is the table name in every generated SQL statement and the name given to every
		/// result table.
		/// </summary>
		private readonly string m_TableName;
		private readonly string m_KeyName;
		/// <summary>
		/// Above zero, each inserted row's key field gets a code from DataSvc.MakeSequence.
		/// Otherwise the row's reported ID is its new RID.
		/// </summary>
		private readonly long m_Sequence;
		/// <summary>
		/// When set, each inserted row's value in this field is replaced by the parent's new ID
		/// before the insert, and that value is recorded as m_ParentID.
		/// </summary>
		private readonly string m_ParentKeyName;
		/// <summary>
		/// GetChildBatchCommit returns null rather than this list while it is empty.
		/// </summary>
		private readonly List<IBatchCommitChild> m_Children = new List<IBatchCommitChild>();
		/// <summary>
		/// Both commit managers are created on first access. InitService(IDataAccess) re-binds only
		/// the ones that already exist.
		/// </summary>
		private CBatchCommitManager m_BatchCommitManager;
		private CBatchCommitChildManager m_ChildCommitManager;
		#endregion

		#region 构造
		/// <param name="ATableName">表名</param>
		/// <param name="AKeyName">新记录的编码字段(可空)</param>
		/// <param name="ASequence">编码序列号，0：不编码(新ID取新RID)</param>
		/// <param name="AParentKeyName">取父记录新编码的字段(可空)</param>
		public CAccountTableDBManager(string ATableName, string AKeyName, long ASequence, string AParentKeyName)
		{
			m_TableName = ATableName;
			m_KeyName = AKeyName;
			m_Sequence = ASequence;
			m_ParentKeyName = AParentKeyName;
		}
		#endregion

		#region 属性
		public override string Name
		{
			get { return m_TableName; }
		}

		/// <summary>
		/// 批量提交管理者(首次批量提交时创建)
		/// </summary>
		private CBatchCommitManager BatchCommitManager
		{
			get
			{
				if (m_BatchCommitManager == null)
				{
					m_BatchCommitManager = new CBatchCommitManager();
					// The manager binds to the DataSvc current at first use. A later data access
					// reaches it only through InitService(IDataAccess).
					m_BatchCommitManager.Init(DataSvc);
				}
				return m_BatchCommitManager;
			}
		}

		private CBatchCommitChildManager ChildCommitManager
		{
			get
			{
				if (m_ChildCommitManager == null)
				{
					m_ChildCommitManager = new CBatchCommitChildManager();
					// The child manager is bound to this table's name as well as the data service.
					m_ChildCommitManager.Init(m_TableName, DataSvc);
				}
				return m_ChildCommitManager;
			}
		}
		#endregion

		#region 初始化
		/// <summary>
		/// 加入批量提交的子表服务
		/// </summary>
		protected void AddChild(CAccountTableDBManager AChild)
		{
			m_Children.Add(AChild);
		}

		public override void InitService(IUserInfo AUserInfo, ISysConfigRole ASysConfigRole, IDataAccess ADataAccess)
		{
			base.InitService(AUserInfo, ASysConfigRole, ADataAccess);
			// Children get the same user info and data access, so during a batch they work on the
			// parent's data service.
			foreach (CAccountTableDBManager child in m_Children)
			{
				child.InitService(AUserInfo, ASysConfigRole, ADataAccess);
			}
		}

		public override void InitService(IDataAccess ADataAccess)
		{
			base.InitService(ADataAccess);
			// A manager not yet created is skipped here and takes DataSvc when it is first
			// accessed.
			if (m_BatchCommitManager != null)
			{
				m_BatchCommitManager.Init(ADataAccess);
			}
			if (m_ChildCommitManager != null)
			{
				m_ChildCommitManager.Init(m_TableName, ADataAccess);
			}
			foreach (CAccountTableDBManager child in m_Children)
			{
				child.InitService(ADataAccess);
			}
		}
		#endregion

		#region 查询
		/// <summary>
		/// 参数化查询，结果表以本表命名；失败返回null
		/// </summary>
		internal ExDataTable QueryTable(string ASQL, ref IErrorMsg AErrorObj, params object[] AValues)
		{
			ExDataTable result = null;
			IDataParameter[] parameters = null;
			// With no values, parameters stays null and the SQL is sent without parameters.
			if (AValues.Length > 0)
			{
				DataSvc.CreateDBParameters(AValues.Length, out parameters);
				for (int i = 0; i < AValues.Length; i++)
				{
					parameters[i].Value = AValues[i];
				}
			}
			// Only a positive return keeps the table, renamed to this table. Anything else yields
			// null, which Query turns into a null package and Count into 0.
			if (DataSvc.GetDataTable(ASQL, ref result, ref AErrorObj, parameters) > 0)
			{
				result.TableName = m_TableName;
			}
			else
			{
				result = null;
			}
			return result;
		}

		/// <summary>
		/// 服务接口的调用：AQuery在打开的数据服务上取数据包，错误经ASysData返回
		/// </summary>
		internal byte[] Call(ref byte[] ASysData, Func<IErrorMsg, byte[]> AQuery)
		{
			byte[] result = null;
			IErrorMsg errorObj = GetErrorObj(ref m_ErrorObj);
			BeginTransactSystemData(ASysData);
			try
			{
				// DataSvc is disposed whether AQuery returns or throws, and the catch then records
				// the exception in the error object.
				using (DataSvc)
				{
					result = AQuery(errorObj);
				}
			}
			catch (Exception e)
			{
				ErrorTransact(e, ref errorObj);
			}
			finally
			{
				// This runs on success and failure alike, so callers always read the outcome from
				// ASysData.
				ASysData = EndTransactSystemData(errorObj);
			}
			return result;
		}

		/// <summary>
		/// 服务接口的查询：结果表的数据包
		/// </summary>
		internal byte[] Query(string ASQL, ref byte[] ASysData, params object[] AValues)
		{
			return Call(ref ASysData, delegate(IErrorMsg AErrorObj)
			{
				ExDataTable table = QueryTable(ASQL, ref AErrorObj, AValues);
				return table == null ? null : table.Vdata;
			});
		}

		/// <summary>
		/// 多个结果表的数据集
		/// </summary>
		internal static byte[] DataSetOf(params ExDataTable[] ATables)
		{
			ExDataSet result = new ExDataSet();
			foreach (ExDataTable table in ATables)
			{
				// Null tables from failed queries are skipped. If every table is null, the result
				// is the package of an empty data set.
				if (table != null)
				{
					result.Tables.Add(table);
				}
			}
			return result.Vdata;
		}

		/// <summary>
		/// 满足条件的记录数
		/// </summary>
		internal long Count(string ACondition, ref IErrorMsg AErrorObj, params object[] AValues)
		{
			// ACondition is inserted as written, and AValues bind its ? marks in order. For
			// example, "m_code = ?" with value 5 counts the rows whose m_code is 5.
			ExDataTable table = QueryTable(string.Format("select count(1) as m_count from {0} where {1}", m_TableName, ACondition), ref AErrorObj, AValues);
			return (table != null && table.Rows.Count > 0) ? ExConvert.ToInt64(table.Rows[0]["m_count"]) : 0;
		}
		#endregion

		#region 单记录维护
		/// <summary>
		/// 新增AData(一行的Delta)中的记录，AData返回新ID表
		/// </summary>
		internal bool AddRow(ref byte[] AData, ref byte[] ASysData)
		{
			bool result = false;
			IErrorMsg errorObj = GetErrorObj(ref m_ErrorObj);
			BeginTransactSystemData(ASysData);
			try
			{
				using (DataSvc)
				{
					ExDataTable table = new ExDataTable();
					table.Delta = AData;
					// Only rows in the Added state are inserted. If there are none, added is null
					// and the call returns false.
					DataTable added = table.GetChanges(DataRowState.Added);
					ExDataTable newIDTable = GetNewIDSchema("NewIDFieldDefine");
					if (added != null && BatchAddToDB(added, ref newIDTable, ref errorObj))
					{
						// AData is replaced by the new-ID package only on success. On failure it
						// is left as sent.
						AData = newIDTable.Vdata;
						result = true;
					}
				}
			}
			catch (Exception e)
			{
				ErrorTransact(e, ref errorObj);
			}
			finally
			{
				ASysData = EndTransactSystemData(errorObj);
			}
			return result;
		}

		/// <summary>
		/// 保存AData(一行的Delta)中修改的字段
		/// </summary>
		internal bool UpdateRow(byte[] AData, ref byte[] ASysData)
		{
			bool result = false;
			IErrorMsg errorObj = GetErrorObj(ref m_ErrorObj);
			BeginTransactSystemData(ASysData);
			try
			{
				using (DataSvc)
				{
					ExDataTable table = new ExDataTable();
					table.Delta = AData;
					// Only rows in the Modified state are written; added and deleted rows in the
					// delta are ignored.
					result = BatchSaveToDB(table, ref errorObj);
				}
			}
			catch (Exception e)
			{
				ErrorTransact(e, ref errorObj);
			}
			finally
			{
				ASysData = EndTransactSystemData(errorObj);
			}
			return result;
		}

		/// <summary>
		/// 删除满足条件的记录；没有记录时返回false
		/// </summary>
		internal bool DeleteRows(string ACondition, ref byte[] ASysData, params object[] AValues)
		{
			bool result = false;
			IErrorMsg errorObj = GetErrorObj(ref m_ErrorObj);
			BeginTransactSystemData(ASysData);
			try
			{
				using (DataSvc)
				{
					result = Delete(ACondition, ref errorObj, AValues);
				}
			}
			catch (Exception e)
			{
				ErrorTransact(e, ref errorObj);
			}
			finally
			{
				ASysData = EndTransactSystemData(errorObj);
			}
			return result;
		}

		private bool Delete(string ACondition, ref IErrorMsg AErrorObj, params object[] AValues)
		{
			IDataParameter[] parameters = null;
			DataSvc.CreateDBParameters(AValues.Length, out parameters);
			for (int i = 0; i < AValues.Length; i++)
			{
				parameters[i].Value = AValues[i];
			}
			long affected = 0;
			// The condition is inserted as written, and the parameters are bound in the order of
			// its ? marks.
			DataSvc.Execute(string.Format("delete from {0} where {1}", m_TableName, ACondition), out affected, ref AErrorObj, parameters);
			return CheckAffected(affected, ref AErrorObj);
		}

		private bool CheckAffected(long AAffected, ref IErrorMsg AErrorObj)
		{
			// Zero affected rows sets "记录不存在！" and fails. Deletes and updates share this check.
			if (AAffected <= 0)
			{
				SetErrorMessage(GetLocalString("记录不存在！"), ref AErrorObj);
			}
			return AAffected > 0;
		}
		#endregion

		#region 批量提交
		/// <summary>
		/// 服务接口的批量保存：AData为主表和子表的变更包，返回新ID包
		/// </summary>
		public bool BatchSave(ref byte[] AData, ref byte[] ASysData)
		{
			bool result = false;
			IErrorMsg errorObj = GetErrorObj(ref m_ErrorObj);
			BeginTransactSystemData(ASysData);
			try
			{
				BatchSaveEntry(ref AData, ref errorObj);
				// The result comes from the error object, so an error recorded by the master or
				// any child fails the save.
				result = errorObj.IsOK;
			}
			catch (Exception e)
			{
				ErrorTransact(e, ref errorObj);
			}
			finally
			{
				ASysData = EndTransactSystemData(errorObj);
			}
			return result;
		}

		public void BatchSaveEntry(ref byte[] AData, ref IErrorMsg AErrorObj)
		{
			using (DataSvc)
			{
				// Before the batch manager runs, this service, its managers and its children are
				// re-bound to the data service opened by this using.
				InitService(DataSvc);
				BatchCommitManager.BatchSaveEntry(this, this, ref AData, ref AErrorObj);
			}
		}

		public List<IBatchCommitChild> GetChildBatchCommit()
		{
			// A service with no children reports null, not an empty list.
			return m_Children.Count > 0 ? m_Children : null;
		}

		public void SetCommitData(ExDataTable ATable)
		{
			// The child-side calls below hand this service to the child commit manager bound to
			// this table.
			ChildCommitManager.SetCommitData(this, ATable);
		}

		public bool BatchAdd(DataTable AParentTable, ExDataTable AParentIDTable, out ExDataTable AResultTable, ref IErrorMsg AErrorObj)
		{
			return ChildCommitManager.BatchAdd(this, AParentTable, AParentIDTable, out AResultTable, ref AErrorObj);
		}

		public bool BatchSave(ref IErrorMsg AErrorObj)
		{
			return ChildCommitManager.BatchSave(this, ref AErrorObj);
		}

		public bool BatchRemove(ref IErrorMsg AErrorObj)
		{
			return ChildCommitManager.BatchRemove(this, ref AErrorObj);
		}

		public bool BatchAddToDB(DataTable ATable, ref ExDataTable ANewIDTable, ref IErrorMsg AErrorObj)
		{
			// AddRow uses this overload for a single table sent without a parent.
			return BatchAddToDB(ATable, null, null, ref ANewIDTable, ref AErrorObj);
		}

		/// <summary>
		/// Inserts each row: its parent field takes the parent's new key, its key field a new
		/// code; ANewIDTable gets (old RID, new RID, key, parent key) per row.
		/// </summary>
		public bool BatchAddToDB(DataTable ATable, DataTable AParentTable, ExDataTable AParentIDTable, ref ExDataTable ANewIDTable, ref IErrorMsg AErrorObj)
		{
			bool result = true;
			foreach (DataRow row in ATable.Rows)
			{
				if (!string.IsNullOrEmpty(m_ParentKeyName))
				{
					// The row's parent field arrives holding the parent's value as sent, and
					// GetParentID replaces it with the parent's new ID.
					row[m_ParentKeyName] = ChildCommitManager.GetParentID(AParentIDTable, row[m_ParentKeyName]);
				}
				object id = null;
				if (m_Sequence > 0)
				{
					// The code is written into the row before CheckRow runs, so overrides of
					// CheckRow see the final key.
					id = DataSvc.MakeSequence(m_Sequence, "", 0, DBFieldDataType.AUTOINC);
					row[m_KeyName] = id;
				}
				// The first row that fails CheckRow or the insert stops the loop and returns
				// false. Rows before it have already been inserted.
				result = CheckRow(row, ref AErrorObj)
					&& DataSvc.Insert(m_TableName, DataSvc.GetInsertFields(m_TableName, row), ref AErrorObj) > 0;
				if (!result)
				{
					break;
				}
				// The identity is read right after this row's insert, so it is this row's new RID.
				long newRID = DataSvc.GetIdentity(DataSvc.CurrDataBase, m_TableName, Identity_Scope.lcLocal);
				if (id == null)
				{
					// Without a sequence, a row inserted with identity 42 reports ID 42.
					id = newRID;
				}
				DataRow newRow = ANewIDTable.NewRow();
				// The old RID is the row's m_rid when the column exists, otherwise DBNull.
				newRow[TPublicDefine.OldRID] = row.Table.Columns.Contains("m_rid") ? row["m_rid"] : DBNull.Value;
				newRow[TPublicDefine.NewRID] = newRID;
				newRow[TPublicDefine.ID] = id;
				if (!string.IsNullOrEmpty(m_ParentKeyName))
				{
					newRow["m_ParentID"] = row[m_ParentKeyName];
				}
				ANewIDTable.Rows.Add(newRow);
				newRow.AcceptChanges();
			}
			return result;
		}

		/// <summary>
		/// 新记录和修改的记录入库前的规则检查
		/// </summary>
		protected virtual bool CheckRow(DataRow ARow, ref IErrorMsg AErrorObj)
		{
			// By default every row passes. Derived services override this to check added and
			// modified rows before they are written.
			return true;
		}

		public bool BatchRemoveFormDB(DataTable ATable, ref IErrorMsg AErrorObj)
		{
			bool result = true;
			foreach (DataRow row in ATable.Rows)
			{
				// Deleted rows hold only original values, so m_rid is read from the Original
				// version. The first row not found stops the loop.
				result = Delete("m_rid = ?", ref AErrorObj, ExConvert.ToInt64(row["m_rid", DataRowVersion.Original]));
				if (!result)
				{
					break;
				}
			}
			return result;
		}

		/// <summary>
		/// Updates the modified fields of each modified row that the table holds; a row no longer
		/// in the table fails the save.
		/// </summary>
		public bool BatchSaveToDB(DataTable ATable, ref IErrorMsg AErrorObj)
		{
			bool result = true;
			ExDataTable schema = null;
			// Only fields whose names the schema lists, other than m_rid, go into the update.
			DataSvc.GetSpecifyTableSchemaInfo(m_TableName, out schema);
			foreach (DataRow row in ATable.Rows)
			{
				// Added and deleted rows are skipped, so only modified rows are checked and
				// updated.
				if (row.RowState != DataRowState.Modified)
				{
					continue;
				}
				result = CheckRow(row, ref AErrorObj);
				if (!result)
				{
					break;
				}
				long rid = ExConvert.ToInt64(row["m_rid"]);
				List<object> values = new List<object>();
				List<string> names = new List<string>();
				foreach (IDataParameter field in ((ExDataTable)ATable).GetModifiedField(row, rid))
				{
					if (schema.Rows.Contains(field.ParameterName) && field.ParameterName != "m_rid")
					{
						values.Add(field.Value);
						names.Add(field.ParameterName + " = ?");
					}
				}
				// a row saved on its own (CBaseManagerTemplateEx.GetObjectData) carries no field list: all its fields
				if (values.Count == 0)
				{
					foreach (DataColumn column in ATable.Columns)
					{
						if (schema.Rows.Contains(column.ColumnName) && column.ColumnName != "m_rid")
						{
							values.Add(row[column]);
							names.Add(column.ColumnName + " = ?");
						}
					}
				}
				// The RID goes last to match the trailing "where m_rid = ?". Two changed fields a
				// and b give "set a = ?, b = ? where m_rid = ?" with three values.
				values.Add(rid);
				IDataParameter[] parameters = null;
				DataSvc.CreateDBParameters(values.Count, out parameters);
				for (int i = 0; i < values.Count; i++)
				{
					parameters[i].Value = values[i];
				}
				long affected = 0;
				DataSvc.Execute(string.Format("update {0} set {1} where m_rid = ?", m_TableName, string.Join(", ", names.ToArray())), out affected, ref AErrorObj, parameters);
				// Zero affected rows, such as a row deleted meanwhile, fails the save with
				// "记录不存在！" and stops the loop.
				result = CheckAffected(affected, ref AErrorObj);
				if (!result)
				{
					break;
				}
			}
			return result;
		}
		#endregion
	}
}
