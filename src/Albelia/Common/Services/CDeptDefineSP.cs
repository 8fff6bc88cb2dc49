/*
 * Adds, deletes, updates, queries and loads department rows through the shared data service. The
 * byte-array entry points (Add, Remove, Save, Select, Load and BatchSave with system data) each do
 * their work between BeginTransactSystemData and EndTransactSystemData. They catch exceptions into
 * an error object, which goes back to the caller through ASysData. An inserted row gets a code
 * generated from its parent code, and the insert overloads record how each old RID maps to the new
 * identity and code. Batch commit runs through two managers: the master manager drives
 * BatchSaveEntry together with the department post service, and the child manager handles add,
 * remove and save when this service is the child of another entity. InitService must run before
 * any operation, because it creates the post and role-relation services and initializes both
 * managers.
 */
using System;
using System.Data;
using System.Collections.Generic;

using quaveTia.Common;
using quaveTia.Common.Interfaces;
using quaveTia.Common.Data;

namespace Albelia.Common.Services
{

	/// <summary>
	/// 部门业务逻辑定义
	/// </summary>
	public class CDeptDefineSP : CBaseDBManager
		, IDepartmentManagerService, IDepartmentQueryService
		, IBatchCommitMaster, IBatchCommitChild
	{
		#region 批量提交初始化
		/// <summary>
		/// Drives the batch commit when this service is the main entity.
		/// </summary>
		private CBatchCommitManager m_MainBatchCommitManager;
		/// <summary>
		/// Handles batch add, remove and save when this service is committed as a child; it is
		/// keyed by Name.
		/// </summary>
		private CBatchCommitChildManager m_BatchCommitManager;

		/// <summary>
		/// The managers are only created here; they cannot be used until InitService calls their
		/// Init methods.
		/// </summary>
		public CDeptDefineSP()
		{
			m_MainBatchCommitManager = new CBatchCommitManager();
			m_BatchCommitManager = new CBatchCommitChildManager();
		}
		#endregion

		private CDeptPostSP m_DeptPostSP;
		private CRoleDeptRelationSP m_RoleDeptSvc;

		#region IService 成员
		public override void InitService(IUserInfo AUserInfo, ISysConfigRole ASysConfigRole, IDataAccess ADataAccess)
		{
			// The base call comes first so that DataSvc is set before it is passed to the managers
			// below. The post and role-relation services receive the same user, configuration and
			// data access objects.
			base.InitService(AUserInfo, ASysConfigRole, ADataAccess);
			m_DeptPostSP = new CDeptPostSP();
			m_DeptPostSP.InitService(AUserInfo, ASysConfigRole, ADataAccess);
			m_RoleDeptSvc = new CRoleDeptRelationSP();
			m_RoleDeptSvc.InitService(AUserInfo, ASysConfigRole, ADataAccess);
			//批量提交初始化
			m_BatchCommitManager.Init(this.Name, this.DataSvc);
			m_MainBatchCommitManager.Init(this.DataSvc);
		}

		#endregion

		#region 部门定义业务操作

		#region 内部函数
		/// <summary>
		/// 按机构查询部门
		/// </summary>
		private byte[] QueryDeptByOrgan(string AOrganCode)
		{
			// Returns null when the select finds no rows or returns no table, so callers must
			// handle null as well as an empty result.
			byte[] result = null;
			// The organ-code column name is used to filter the department table, with the code
			// bound as the single '?' parameter.
			string whereStr = string.Format("({0} = ?)", (CBaseOrganDefine.OrganCode));
			IDataParameter[] AParam = null;
			this.DataSvc.CreateDBParameters(1, out AParam);
			AParam[0].Value = AOrganCode;
			ExDataTable AResult;
			string selectFields = "*";
			bool resultBool = this.DataSvc.Select(TDepartmentDefine.TableName, selectFields, whereStr, out AResult, AParam) > 0;
			if ((resultBool == true) && (AResult != null))
			{
				result = AResult.Vdata;
			}
			return result;
		}
		#endregion

		/// <summary>
		/// 批量添加部门到数据库
		/// </summary>
		public bool BatchAddToDB(ref byte[] AData)
		{
			// ret stays false when the parameter check fails or the table has no rows, so those
			// cases reach the rollback branch and AData is cleared.
			bool ret = false;
			ExDataTable nidTable = null;
			if (CheckMethodParameters(AData))
			{
				ExDataTable deptTable = ExDataTable.SetData(AData);
				if ((deptTable != null) && (deptTable.Rows.Count > 0))
				{
					nidTable = GetNewIDSchema("NewIDFieldDefine");
					IDataParameter[] fields = null;
					this.DataSvc.BeginTrans();
					foreach (DataRow Row in deptTable.Rows)
					{
						string parentCode = Row[TDepartmentDefine.ParentCode].ToString();
						// The department code comes from the DeptCode sequence scoped to the row's
						// parent code; an empty result stops the loop with ret false.
						string deptCode = this.DataSvc.MakeSequence(UserSequenceDefine.DeptCode, parentCode, 3);
						if (string.IsNullOrEmpty(deptCode))
						{
							ret = false;
							break;
						}
						// The generated code is written into the row before the insert fields are
						// built, so the inserted record carries it.
						Row[TDepartmentDefine.DepartmentCode] = deptCode;//赋机构代码
						fields = this.DataSvc.GetInsertFields(TDepartmentDefine.TableName, Row);
						if (fields.Length <= 0)
							break;
						// ret reflects only the most recent insert; a failed insert stops the
						// loop.
						ret = this.DataSvc.Insert(TDepartmentDefine.TableName, fields) > 0;
						if (ret == false)
							break;
						//生成新ID
						DataRow NewIDRow = nidTable.NewRow();
						NewIDRow["m_OldRID"] = Row[CBaseOrganDefine.RID];
						NewIDRow["m_NewRID"] = this.DataSvc.GetIdentity(DataSvc.CurrDataBase, TDepartmentDefine.TableName);
						NewIDRow["m_ID"] = deptCode;
						nidTable.Rows.Add(NewIDRow);
					}
					// Marks the mapping rows as unchanged before they are serialized back to the
					// caller.
					nidTable.AcceptChanges();
				}
			}
			if (ret)
			{
				// On success, AData is replaced in place by the serialized ID-mapping table, or
				// null if no rows were mapped.
				this.DataSvc.CommitAndReserveService();
				if ((nidTable != null) && (nidTable.Rows.Count > 0))
					AData = nidTable.Vdata;
				else
					AData = null;
			}
			else
			{
				AData = null;
				RollBack(null);
			}
			return ret;
		}

		#region 增、删、改
		/// <summary>
		/// 添加部门
		/// </summary>
		public bool Add(ref byte[] AData, ref byte[] ASysData)
		{
			bool ret = false;
			IErrorMsg errorObj = GetErrorObj(ref m_ErrorObj);
			BeginTransactSystemData(ASysData);
			try
			{
				// The using block disposes DataSvc when the add finishes, whether it succeeds or
				// throws.
				using (this.DataSvc)
				{
					ret = BatchAddToDB(ref AData);
				}
			}
			catch (Exception E)
			{
				ErrorTransact(E, ref errorObj);
			}
			finally
			{
				ASysData = EndTransactSystemData(errorObj);
			}
			return ret;
		}

		/// <summary>
		/// 删除部门
		/// </summary>
		public bool Remove(byte[] AData, ref byte[] ASysData)
		{
			bool ret = false;
			IErrorMsg errorObj = GetErrorObj(ref m_ErrorObj);
			BeginTransactSystemData(ASysData);
			try
			{
				using (this.DataSvc)
				{
					if (CheckMethodParameters(AData))
					{
						ExDataTable AChangeTable = ExDataTable.SetData(AData);
						if ((AChangeTable != null) && (AChangeTable.Rows.Count > 0))
						{
							// The table name is set so that the inherited helper works on the
							// department table, matching rows by the RID column.
							AChangeTable.TableName = TDepartmentDefine.TableName;
							ret = BatchRemoveFormDB(AChangeTable, CBaseOrganDefine.RID);
						}
					}
				}
			}
			catch (Exception E)
			{
				ErrorTransact(E, ref errorObj);
			}
			finally
			{
				ASysData = EndTransactSystemData(errorObj);
			}
			return ret;
		}

		/// <summary>
		/// 保存部门
		/// </summary>
		public bool Save(byte[] AData, ref byte[] ASysData)
		{
			bool ret = false;
			IErrorMsg errorObj = GetErrorObj(ref m_ErrorObj);
			BeginTransactSystemData(ASysData);
			try
			{
				using (this.DataSvc)
				{
					if (CheckMethodParameters(AData))
					{
						ExDataTable AChangeTable = ExDataTable.SetData(AData);
						if ((AChangeTable != null) && (AChangeTable.Rows.Count > 0))
						{
							// Same naming step as in Remove, so the inherited save helper updates
							// department rows keyed by RID.
							AChangeTable.TableName = TDepartmentDefine.TableName;
							ret = BatchSaveToDB(AChangeTable, CBaseOrganDefine.RID);
						}
					}
				}
			}
			catch (Exception E)
			{
				ErrorTransact(E, ref errorObj);
			}
			finally
			{
				ASysData = EndTransactSystemData(errorObj);
			}
			return ret;
		}
		#endregion

		/// <summary>
		/// 按机构查询部门
		/// </summary>
		public byte[] Select(string AOrganCode, ref byte[] ASysData)
		{
			byte[] result = null;
			IErrorMsg errorObj = GetErrorObj(ref m_ErrorObj);
			BeginTransactSystemData(ASysData);
			try
			{
				using (this.DataSvc)
				{
					result = QueryDeptByOrgan(AOrganCode);
				}
			}
			catch (Exception E)
			{
				ErrorTransact(E, ref errorObj);
			}
			finally
			{
				ASysData = EndTransactSystemData(errorObj);
			}
			return result;
		}

		/// <summary>
		/// 加载部门表定义
		/// </summary>
		public byte[] Load(ref byte[] ASysData)
		{
			byte[] ret = null;
			IErrorMsg errorObj = GetErrorObj(ref m_ErrorObj);
			BeginTransactSystemData(ASysData);
			try
			{
				using (this.DataSvc)
				{
					// Reads the whole department table; ret stays null if nothing was returned.
					ExDataTable deptTable = LoadFormDB(TDepartmentDefine.TableName);
					if (deptTable != null)
					{
						ret = deptTable.Vdata;
					}
				}
			}
			catch (Exception E)
			{
				ErrorTransact(E, ref errorObj);
			}
			finally
			{
				ASysData = EndTransactSystemData(errorObj);
			}
			return ret;
		}
		#endregion

		#region 批量提交
		/// <summary>
		/// 批量提交 主实体
		/// </summary>
		public bool BatchSave(ref byte[] AData, ref byte[] ASysData)
		{
			bool ret = false;
			IErrorMsg errorObj = GetErrorObj(ref m_ErrorObj);
			BeginTransactSystemData(ASysData);
			try
			{
				BatchSaveEntry(ref AData, ref errorObj);
				// Success here only means BatchSaveEntry did not throw; any failure is reported
				// through errorObj and ASysData.
				ret = true;
			}
			catch (Exception E)
			{
				ErrorTransact(E, ref errorObj);
			}
			finally
			{
				ASysData = EndTransactSystemData(errorObj);
			}
			return ret;
		}

		public bool BatchAddToDB(DataTable ATable, DataTable AParentTable, ExDataTable AParentIDTable,
			ref ExDataTable ANewIDTable, ref IErrorMsg AErrorObj)
		{
			bool bRet = false;
			IDataParameter[] fields = null;
			// Unlike the byte-array overload, this one has no transaction handling of its own, and
			// a row with no insert fields is skipped instead of ending the loop. With an empty
			// table the result is false.
			foreach (DataRow Row in ATable.Rows)
			{
				string parentCode = Row[TDepartmentDefine.ParentCode].ToString();
				string deptCode = this.DataSvc.MakeSequence(UserSequenceDefine.DeptCode, parentCode, 3);
				if (string.IsNullOrEmpty(deptCode))
				{
					bRet = false;
					break;
				}
				Row[TDepartmentDefine.DepartmentCode] = deptCode;//赋机构代码
				fields = this.DataSvc.GetInsertFields(TDepartmentDefine.TableName, Row);
				if (fields.Length > 0)
				{
					bRet = this.DataSvc.Insert(TDepartmentDefine.TableName, fields) > 0;
					if (bRet == false)
						break;
					//生成新ID
					DataRow NewIDRow = ANewIDTable.NewRow();
					NewIDRow["m_OldRID"] = Row[CBaseOrganDefine.RID];
					NewIDRow["m_NewRID"] = this.DataSvc.GetIdentity(DataSvc.CurrDataBase, TDepartmentDefine.TableName);
					NewIDRow["m_ID"] = deptCode;
					ANewIDTable.Rows.Add(NewIDRow);
				}
			}
			return bRet;
		}

		/// <summary>
		/// Deletes each row by its RID and stops at the first delete that affects no rows; with an
		/// empty table the result is false.
		/// </summary>
		public bool BatchRemoveFormDB(DataTable ATable, ref IErrorMsg AErrorObj)
		{
			bool ret = false;
			string whereStr = string.Format("{0} = ?", CBaseOrganDefine.RID);
			IDataParameter[] fields = null;
			// One parameter object is created and reused for every row, with only its value
			// replaced on each pass.
			this.DataSvc.CreateDBParameters(1, out fields);
			foreach (DataRow Row in ATable.Rows)
			{
				// The Original version is read because a row marked Deleted does not allow its
				// current values to be read.
				long rid = ExConvert.ToInt64(Row[CBaseOrganDefine.RID, DataRowVersion.Original]);
				fields[0].Value = rid;
				ret = this.DataSvc.Delete(TDepartmentDefine.TableName, whereStr, fields) > 0;
				if (ret == false)
				{
					break;
				}
			}
			return ret;
		}

		/// <summary>
		/// Updates each row by RID using only its modified fields. If no row has changes, the
		/// result stays false.
		/// </summary>
		public bool BatchSaveToDB(DataTable ATable, ref IErrorMsg AErrorObj)
		{
			bool ret = false;
			string whereStr = string.Format("{0} = ?", CBaseOrganDefine.RID);
			IDataParameter[] fields = null;
			this.DataSvc.CreateDBParameters(1, out fields);
			IDataParameter[] uFields = null;
			foreach (DataRow Row in ATable.Rows)
			{
				long rid = ExConvert.ToInt64(Row[CBaseOrganDefine.RID]);
				fields[0].Value = rid;
				// The cast requires that callers pass an ExDataTable even though the parameter
				// type is DataTable.
				uFields = ((ExDataTable)ATable).GetModifiedField(Row, rid);
				if (uFields.Length > 0)
				{
					ret = this.DataSvc.Update(TDepartmentDefine.TableName, whereStr, uFields, fields) > 0;
					if (ret == false)
					{
						break;
					}
				}
			}
			return ret;
		}

		public string Name
		{
			// This value is also the name under which the child batch manager was initialized.
			get { return TDepartmentDefine.TableName; }
		}

		public void SetCommitData(ExDataTable ATable)
		{
			// Registers the table with the child manager as this service's pending data for the
			// next batch commit.
			m_BatchCommitManager.SetCommitData(this, ATable);
		}

		/// <summary>
		/// 替换父ID，批量添加
		/// </summary>
		public bool BatchAdd(DataTable AParentTable, ExDataTable AParentIDTable,
			out ExDataTable AResultTable, ref IErrorMsg AErrorObj)
		{
			bool result = false;
			AResultTable = null;
			// The caller's parent table and parent ID table are handed to the child manager
			// together with this service.
			result = m_BatchCommitManager.BatchAdd(this, AParentTable, AParentIDTable, out AResultTable,
				ref AErrorObj);
			return result;
		}

		/// <summary>
		/// 批量删除
		/// </summary>
		public bool BatchRemove(ref IErrorMsg AErrorObj)
		{
			return m_BatchCommitManager.BatchRemove(this, ref AErrorObj);
		}

		/// <summary>
		/// 批量保存
		/// </summary>
		public bool BatchSave(ref IErrorMsg AErrorObj)
		{
			return m_BatchCommitManager.BatchSave(this, ref AErrorObj);
		}

		public List<IBatchCommitChild> GetChildBatchCommit()
		{
			// Builds a new list on each call, in a fixed order: the post service, then the
			// role-relation service. Both entries are null until InitService has run.
			List<IBatchCommitChild> ls = new List<IBatchCommitChild>();
			ls.Add(m_DeptPostSP);
			ls.Add(m_RoleDeptSvc);
			return ls;
		}

		/// <summary>
		/// 批量添加
		/// </summary>
		public bool BatchAddToDB(DataTable ATable, ref ExDataTable NewIDTable, ref IErrorMsg AErrorObj)
		{
			// Inserts rows for a child batch commit. A row whose sequence code is empty is skipped
			// instead of stopping the batch, and the result reflects the last insert attempted.
			bool bRet = false;
			IDataParameter[] fields = null;
			foreach (DataRow Row in ATable.Rows)
			{
				string parentCode = Row[TDepartmentDefine.ParentCode].ToString();
				string deptCode = this.DataSvc.MakeSequence(UserSequenceDefine.DeptCode, parentCode, 3);
				if (!string.IsNullOrEmpty(deptCode))
				{
					Row[TDepartmentDefine.DepartmentCode] = deptCode;//赋机构代码
					fields = this.DataSvc.GetInsertFields(TDepartmentDefine.TableName, Row);
					if (fields.Length > 0)
					{
						bRet = this.DataSvc.Insert(TDepartmentDefine.TableName, fields) > 0;
						if (bRet == false)
							break;
						//生成新ID
						DataRow NewRow = NewIDTable.NewRow();
						NewRow["m_OldRID"] = Row[CBaseOrganDefine.RID];
						NewRow["m_NewRID"] = this.DataSvc.GetIdentity(DataSvc.CurrDataBase, TDepartmentDefine.TableName);
						NewRow["m_ID"] = deptCode;
						NewIDTable.Rows.Add(NewRow);
					}
				}
			}
			return bRet;
		}

		/// <summary>
		/// 重写批量提交 主实体
		/// </summary>
		public void BatchSaveEntry(ref byte[] AData, ref IErrorMsg AErrorObj)
		{
			// DataSvc is disposed once the master manager has committed this entity together with
			// the department post service.
			using (this.DataSvc)
			{
				//主实体提交
				m_MainBatchCommitManager.BatchSaveEntry(this, m_DeptPostSP, ref AData, ref AErrorObj);
			}
		}

		#endregion

		#region IService 成员

		/// <summary>
		/// The explicit interface implementation forwards to the base class member.
		/// </summary>
		int IService.Nothing()
		{
			return base.Nothing();
		}

		#endregion
	}
}
