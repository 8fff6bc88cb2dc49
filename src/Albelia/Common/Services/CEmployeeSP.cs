/*
 * Serves employee records for one organ. It reads them by organ code or in full, and writes added,
 * removed and changed rows that arrive as serialized ExDataTable bytes carrying row states. Each
 * public entry point uses the same frame: GetErrorObj, BeginTransactSystemData on ASysData, the
 * work inside using (DataSvc), any exception passed to ErrorTransact, and ASysData rebuilt by
 * EndTransactSystemData in finally. Callers therefore learn of failures through ASysData and a
 * false or null result, not through an exception. BatchSave hands the master-child commit to
 * CBatchCommitManager, with the post-employee relation service as the only child, so InitService
 * must run before any other call.
 */
using System;
using System.Collections.Generic;
using System.Data;

using quaveTia.Common;
using Albelia.Common.Services;
using quaveTia.Common.Data;
using quaveTia.Common.Interfaces;

namespace Albelia.Common.Services
{
    /// <summary>
    ///“CEmployeeSP”类
    ///实现CEmployeeSP数据业务处理功能Service
    /// </summary>
    public class CEmployeeSP : CBaseDBManager, IEmployeeManagerService, IEmployeeQueryService, IBatchCommitMaster
    {
        // 批量更新支持抽象类
        private CBatchCommitManager m_BatchCommitManager;	

        //子表支持
        private CPostEmployeeRelationSP m_PostEmployeeSvc;

        /// <summary>
        /// 构造函数
        /// </summary>
        public CEmployeeSP()
        {
            // The batch manager exists from construction but cannot work until InitService passes
            // it the data access object through Init.
            m_BatchCommitManager = new CBatchCommitManager();
        }

        /// <summary>
        /// 初始化Service
        /// </summary>
        /// <param name="AUserInfo">用户信息</param>
        /// <param name="ASysConfigRole">系统配置</param>
        /// <param name="ADataSvc">数据访问服务</param>
        public override void InitService(IUserInfo AUserInfo,
                    ISysConfigRole ASysConfigRole, IDataAccess ADataSvc)
        {
            // Base initialisation runs first so that DataSvc and the other inherited members are
            // set before the child service and the batch manager are bound to the same data
            // access.
            base.InitService(AUserInfo, ASysConfigRole, ADataSvc);

            // The child relation service is created fresh on every InitService call and gets the
            // same user info, system config and IDataAccess as this instance. Until then
            // m_PostEmployeeSvc is null, and so is the child list returned by GetChildBatchCommit.
            m_PostEmployeeSvc = new CPostEmployeeRelationSP();
            //设置各子支持类的DataService
            m_PostEmployeeSvc.InitService(AUserInfo, ASysConfigRole, ADataSvc);

            m_BatchCommitManager.Init(ADataSvc);
        }

        #region 人员查询服务

        /// <summary>
        /// 按部门查询人员
        /// </summary>
        /// <param name="AOrganCode">部门Code</param>
        /// <returns>人员数据</returns>
		private byte[] QueryEmployeeByOrganFromDB(String AOrganCode)
		{
			// Stays null unless Select reports at least one row, so an organ with no employees
			// yields null rather than an empty serialized table.
			byte[] result = null;
            // The organ code is bound through a single positional ? parameter and is never
            // formatted into the SQL text.
            String sqlWhere = string.Format("({0} = ?) ", CBaseOrganDefine.OrganCode);
            //--设置参数
            IDataParameter[] AParameters = null;
            this.DataSvc.CreateDBParameters(1, out AParameters);
            AParameters[0].Value = AOrganCode;
            ExDataTable table = null;
            string strField = "*";
			bool res = (this.DataSvc.Select(TEmployeeDefine.TableName, strField, sqlWhere, out table, AParameters) > 0);
			if (res && table != null)
			{
				result = table.Vdata;
			}
			return result;
		}

		#endregion 

		#region 批量更新支持

        /// <summary> 
        /// 批量添加人员记录
        /// </summary>
        /// <param name="AData">用户数据,部门的人员列表，包含行版本状态（ExDataTable.SetData）<br />
        ///      是输入&amp;输出参数，输入未增加人员记录，输出已增加的人员记录</param>
		/// <returns>true - 成功；false - 失败</returns>
		public bool BatchAddToDB(ref byte[] AData) 
		{
			// Stays false for an unreadable or empty table, and also when every row yields no
			// insert fields. Any of these sends the method into the rollback branch below, which
			// clears AData.
			bool result = false;
			ExDataTable NewIDTable = null;

            GetErrorObj(ref m_ErrorObj);

			object[] parameters = new object[1];
			parameters[0] = AData;
			if (CheckMethodParameters(parameters))
			{
				ExDataTable  table = ExDataTable.SetData(AData);
				if (table != null && table.Rows.Count > 0)
				{
					// NewIDTable gets one row per inserted employee. m_OldRID holds the
					// client-side RID, m_NewRID the identity the database assigned, and m_ID the
					// generated employee code. It replaces AData on success so the caller can
					// remap its temporary keys.
					NewIDTable = GetNewIDSchema("NewIDFieldDefine");

                    IDataParameter[] AParameters = null;
                    // The transaction is opened here, inside the using scope that Add provides. It
                    // is closed by CommitAndReserveService or by RollBack below.
                    DataSvc.BeginTrans();
                    foreach (DataRow dr in table.Rows)
                    {
                        //生成改人的Code
                        string code = DataSvc.MakeSequence(UserSequenceDefine.EmployeeCode, "", 4, quaveTia.Common.DBFieldDataType.String);
                        // Each row gets a new code from the EmployeeCode sequence before its
                        // insert. An empty code stops the loop with result false, and the whole
                        // batch is rolled back.
                        if (String.IsNullOrEmpty(code))
                        {
                            result = false;
                            break;
                        }
                        dr[TEmployeeDefine.EmployeeCode] = code;
                        //--------传入ExDataTable的表名
                        AParameters = DataSvc.GetInsertFields(TEmployeeDefine.TableName, dr);
                        // A row with no insertable fields is skipped without a NewIDTable entry,
                        // and result keeps the value left by the previous row.
                        if (AParameters.Length <= 0) continue;
                        result = DataSvc.Insert(TEmployeeDefine.TableName, AParameters) > 0;
                        // Example: with three rows, if the second insert affects no row the loop
                        // breaks with result false. The first row's insert is then rolled back and
                        // AData comes back null.
                        if (!result) break;
                        //得到新添加人员的ID
                        DataRow newIdRow = NewIDTable.NewRow();
                        newIdRow["m_OldRID"] = dr[CBaseOrganDefine.RID];
                        // The session-scope identity is read right after this row's insert and
                        // before the next one, so each new RID pairs with the row it came from.
                        newIdRow["m_NewRID"] = DataSvc.GetIdentity(DataSvc.CurrDataBase, TEmployeeDefine.TableName, Identity_Scope.Session);
						newIdRow["m_ID"] = code; 
						NewIDTable.Rows.Add(newIdRow);
                    }
					NewIDTable.AcceptChanges();
                }
                if (result)
                {
                    // On commit, AData is replaced by the old-to-new ID map; if no row produced an
                    // entry, it becomes null.
                    DataSvc.CommitAndReserveService();
                    if (NewIDTable != null && NewIDTable.Rows.Count > 0)
                        AData = NewIDTable.Vdata;
                    else
                        AData = null;
                }
                else //rollback
                {
                    AData = null;
                    RollBack(null);
                }
			}
			return result;
		}
        /// <summary>
        /// 批量增加用户数据（不带子表）,AData是输入&amp;输出参数，输入为行版本状态（ExDataTable.SetData）
        /// </summary>
        /// <param name="AData">输入&amp;输出参数，输入为行版本状态（ExDataTable.SetData），
        /// 输出涉及新键的数据（如新增用户ID）</param>
        /// <param name="ASysData">系统数据，其内部数据是序列化(DataWrapService.SerializeService)后的DataTable数据</param>
        /// <returns>true - 成功；false - 失败</returns>
		public bool Add(ref byte[] AData, ref byte[] ASysData)
		{
			bool result = false;

			IErrorMsg errorMessage = GetErrorObj(ref m_ErrorObj);
			// The transaction is handled inside BatchAddToDB; this wrapper only adds the error and
			// system-data frame and the using scope around DataSvc.
			BeginTransactSystemData(ASysData);
			try
			{
				using (DataSvc)
				{
					result = BatchAddToDB(ref AData);
				}
            }
            catch (Exception exp)
            {
				// Any exception is recorded here and result stays false; the caller sees the
				// details only through the ASysData written in finally.
				ErrorTransact(exp, ref errorMessage);
			}
			finally
			{
				ASysData = EndTransactSystemData(errorMessage); 
			}
			return result;
		}

        /// <summary>
        /// 删除选定的部门人员数据
        /// </summary>
        /// <param name="AData">用户输入数据，部门的人员列表（ExDataTable.SetData）</param>
        /// <param name="ASysData">系统数据，其内部数据是序列化(DataWrapService.SerializeService)后的DataTable数据</param>
		/// <returns>true - 成功；false - 失败</returns>
		public bool Remove(byte[] AData, ref byte[] ASysData) 
		{
			bool result = false;

			IErrorMsg errorMessage = GetErrorObj(ref m_ErrorObj);
			BeginTransactSystemData(ASysData);
			try
			{
				using (DataSvc)
					{
					object[] parameters = new object[1];
					parameters[0] = AData;
					if (CheckMethodParameters(parameters))
					{
						ExDataTable table = ExDataTable.SetData(AData);
						if (table != null && table.Rows.Count > 0)
						{
                            //部门人员信息表，同部门关系信息表
                            table.TableName = TDepartmentPostDefine.TableName;
							// This call passes no ref argument, so it reaches a two-argument
							// overload keyed by the RID column name, not
							// BatchRemoveFormDB(DataTable, ref IErrorMsg) in this class. No
							// transaction is begun in this method.
							result = BatchRemoveFormDB(table, CBaseOrganDefine.RID);
						}
					}
				}
			}
			catch (Exception ex)
			{
				ErrorTransact(ex, ref errorMessage);
			}
			finally
			{
				ASysData = EndTransactSystemData(errorMessage);
			}
			return result;
		}
        /// <summary>
        /// 保存部门数据变化，不支持批量增加
        /// </summary>
        /// <param name="AData">用户输入数据，部门的人员列表，包含行版本状态（ExDataTable.SetData）</param>
        /// <param name="ASysData">系统数据，其内部数据是序列化(DataWrapService.SerializeService)后的DataTable数据</param>
		/// <returns>true - 成功；false - 失败</returns>
		public bool Save(byte[] AData, ref byte[] ASysData) 
		{
			bool result = false;

			IErrorMsg errorMessage = GetErrorObj(ref m_ErrorObj);
			BeginTransactSystemData(ASysData);
			try
            {
                using (DataSvc)
				{
					object[] parameters = new object[1];
					parameters[0] = AData;
					if (CheckMethodParameters(parameters))
					{
						ExDataTable  table = ExDataTable.SetData(AData);
						if (table != null && table.Rows.Count > 0)
						{
                            //部门人员信息表，同部门关系信息表
                            table.TableName = TDepartmentPostDefine.TableName;
							// As with Remove, this is the two-argument overload taking the RID
							// column name. This path only updates existing rows, so added rows are
							// not inserted here.
							result = BatchSaveToDB(table, CBaseOrganDefine.RID);
						}
					}
				}
			}
			catch (Exception ex)
			{
				ErrorTransact(ex, ref errorMessage);
			}
			finally
			{
				ASysData = EndTransactSystemData(errorMessage);
			}
			return result;
		}
		#endregion

        #region 数据加载

        /// <summary>
        /// 部门下属人员数据查询
        /// </summary>
        /// <param name="AOrganCode">部门Code</param>
        /// <param name="ASysData">系统数据，其内部数据是序列化(DataWrapService.SerializeService)后的DataTable数据</param>
		/// <returns>部门下属人员DataTable</returns>
		public byte[] Select(String AOrganCode, ref byte[] ASysData) 
		{
			byte[] result = null;

            IErrorMsg errorMessage = GetErrorObj(ref m_ErrorObj);
            BeginTransactSystemData(ASysData);
            try
            {
                using (DataSvc)
					{
					// A null result can mean either no matching employees or a caught error; only
					// the returned ASysData tells the two apart.
					result = QueryEmployeeByOrganFromDB(AOrganCode);
				}
			}
			catch (Exception ex)
			{
				ErrorTransact(ex, ref errorMessage);
			}
			finally
			{
				ASysData = EndTransactSystemData(errorMessage);
			}
			return result;
		}

		/// <summary>
		/// 装载发布物理数据
		/// </summary>
		/// <param name="ASysData">系统数据，其内部数据是序列化(DataWrapService.SerializeService)后的DataSet数据</param>
		/// <returns>物理数据</returns>
		public byte[] Load(ref byte[] ASysData) 
		{
			byte[] result = null;

            IErrorMsg errorMessage = GetErrorObj(ref m_ErrorObj);
            BeginTransactSystemData(ASysData);
            try
            {
                using (DataSvc)
					{
					// LoadFormDB reads the whole employee table with no organ filter; result stays
					// null if it returns null.
					ExDataTable texDataTable = LoadFormDB(TEmployeeDefine.TableName);
					if (texDataTable != null)
					{
						result = texDataTable.Vdata;
					}
				}
			}
			catch (Exception ex)
			{
				ErrorTransact(ex, ref errorMessage);
			}
			finally
			{
				ASysData = EndTransactSystemData(errorMessage);
			}

			return result;
		}

		/// <summary>
		/// 批量更新
		/// </summary>
		/// <param name="AData">用户数据,包含行版本状态（ExDataTable.SetData）<br />
		/// 是输入&amp;输出参数，输入未更新的人员记录，输出已更新的人员记录
		/// </param>
		/// <param name="ASysData">系统数据，其内部数据是序列化(DataWrapService.SerializeService)后的DataSet数据</param>
		/// <returns>true/false</returns>
		public bool BatchSave(ref byte[] AData, ref byte[] ASysData) 
		{
			bool result = false;
			IErrorMsg ErrorMessage = GetErrorObj(ref m_ErrorObj);
			BeginTransactSystemData(ASysData);
			try 
			{
				// BatchSaveEntry opens its own using scope around DataSvc, so this wrapper does
				// not.
				BatchSaveEntry(ref AData, ref ErrorMessage);
				// Because BatchSaveEntry returns nothing to test, result becomes true as soon as
				// it returns without throwing.
				result = true;
			}
			catch (Exception ex) 
			{
				ErrorTransact(ex, ref ErrorMessage);
			}
			finally 
			{
				ASysData = EndTransactSystemData(ErrorMessage); 
			}

			return result;
		}

		#endregion 

		#region 批量数据库支持

		/// <summary>
		/// 独立批量添加函数
		/// </summary>
		/// <param name="ATable">传入的待批量增加的数据集，健为数据源的主键字段名</param>
		/// <param name="NewIDTable">返回对应的被修改的行的新ID</param>
		/// <param name="AErrorObj">错误信息</param>
		/// <returns>是否成功</returns>
		public bool BatchAddToDB(DataTable ATable, ref ExDataTable NewIDTable, ref IErrorMsg AErrorObj) 
		{
			// Uses the same per-row logic as the byte[] overload, but without BeginTrans, commit,
			// rollback or AcceptChanges, so the caller controls the transaction. NewIDTable must
			// be non-null and have m_OldRID, m_NewRID and m_ID columns.
			bool result = false;
            IDataParameter[] AParameters = null;
            foreach (DataRow dr in ATable.Rows)
			{
                //生成改人的Code
                string code = DataSvc.MakeSequence(UserSequenceDefine.EmployeeCode, "", 4, quaveTia.Common.DBFieldDataType.String);
                // An empty sequence value stops the batch with false, leaving rows already
                // inserted to the caller's rollback.
                if (String.IsNullOrEmpty(code))
                {
                    result = false;
                    break;
                }
                dr[TEmployeeDefine.EmployeeCode] = code;
                //--------传入ExDataTable的表名
                AParameters = DataSvc.GetInsertFields(TEmployeeDefine.TableName, dr);
                // Skipped rows add no ID entry. If every row is skipped, the method returns false
                // even though nothing failed.
                if (AParameters.Length <= 0) continue;

                result = DataSvc.Insert(TEmployeeDefine.TableName, AParameters) > 0;
				if (!result) break;
				//得到新添加人员的ID
				DataRow newIdRow = NewIDTable.NewRow();
				newIdRow["m_OldRID"] = dr[CBaseOrganDefine.RID];
                newIdRow["m_NewRID"] = DataSvc.GetIdentity(DataSvc.CurrDataBase, TEmployeeDefine.TableName, Identity_Scope.Session);
				newIdRow["m_ID"] = code; 
                NewIDTable.Rows.Add(newIdRow);
            }
			return result;
		}

        /// <summary>
        /// 独立批量删除到人员信息表
        /// </summary>
        /// <param name="ATable">待批量删除的人员数据集</param>
		/// <param name="AErrorObj">错误信息</param>
		/// <returns>是否成功</returns>
		public bool BatchRemoveFormDB(DataTable ATable, ref IErrorMsg AErrorObj) 
		{
			// An empty table returns false, as does the first row whose delete affects nothing,
			// which also ends the loop.
			bool result = false;
			//----获取条件及条件参数
			string sqlWhere = string.Format("{0} = ?",CBaseOrganDefine.RID);
            //--设置参数
            IDataParameter[] AParameters = null;
            DataSvc.CreateDBParameters(1, out AParameters);
            System.Int64 rid;
			{
				foreach (DataRow dr in ATable.Rows) 
				{
					// The Original version is read because a DataRow marked Deleted has no Current
					// version to index.
					rid = ExConvert.ToInt64(dr[CBaseOrganDefine.RID, DataRowVersion.Original]);
                    AParameters[0].Value = rid;

                    result = DataSvc.Delete(TEmployeeDefine.TableName, sqlWhere, AParameters) > 0;
					if (!result) break;
				}
			}
			return result;
		}

        /// <summary>
        /// 独立批量保存人员信息
        /// </summary>
        /// <param name="ATable">待批量保存的人员数据表</param>
		/// <param name="AErrorObj">错误信息</param>
		/// <returns>是否成功</returns>
        public bool BatchSaveToDB(DataTable ATable, ref IErrorMsg AErrorObj) 
		{
			// An empty table, or one in which every row is unchanged, returns false with nothing
			// written.
			bool result = false;
			//----获取条件及条件参数
			string sqlWhere = string.Format("{0} = ?",CBaseOrganDefine.RID);
            //--设置参数
            IDataParameter[] AParameters = null;
            DataSvc.CreateDBParameters(1, out AParameters);
            IDataParameter[] DataBaseParameters = null;
            //----
            System.Int64 rid;
			{
                foreach (DataRow dr in ATable.Rows)
                {
                    // The current RID identifies the row to update, so the key column is expected
                    // to be unchanged.
                    rid = ExConvert.ToInt64(dr[CBaseOrganDefine.RID]);
                    AParameters[0].Value = rid;
                    // GetModifiedField builds the SET parameters from the row's changed columns; a
                    // row with none is skipped by the next line. The direct cast means ATable must
                    // really be an ExDataTable, or an InvalidCastException is thrown.
                    DataBaseParameters = ((ExDataTable)ATable).GetModifiedField(dr, rid);
                    if (DataBaseParameters.Length <= 0) continue;

                    result = DataSvc.Update(TEmployeeDefine.TableName, sqlWhere,
                        DataBaseParameters, AParameters) > 0;
					// The first update that affects no row stops the loop, leaving the remaining
					// rows unwritten and the method returning false.
					if (!result) break;
				}
			}
			return result;
		}

		#endregion 

		#region 批量附加子表支持

		/// <summary>
		/// 获取子service.
		/// </summary>
		/// <returns>子service.</returns>
		public List<IBatchCommitChild> GetChildBatchCommit()
		{
			List<IBatchCommitChild> result = new List<IBatchCommitChild>();
			//添加子SVC
			result.Add(m_PostEmployeeSvc);
			return result;
		}

		/// <summary>
		/// BatchSave的内部调用入口
		/// </summary>
		/// <param name="AData">输入&amp;输出参数，输入为数据集包含版本信息的XML,输出存储机构的编号</param>
		/// <param name="AErrorObj">错误信息</param>
		public void BatchSaveEntry(ref byte[] AData, ref IErrorMsg AErrorObj) 
		{
            using (DataSvc)
            {
                // The whole master-child save runs inside this using scope, with this instance as
                // master and the relation service passed alongside it.
                m_BatchCommitManager.BatchSaveEntry(this, m_PostEmployeeSvc, ref AData, ref AErrorObj);
			}
		}

		#endregion


        #region IService 成员

        int IService.Nothing()
        {
            // The explicit IService member forwards to the Nothing method accessible from this
            // class.
            return Nothing();
        }
        #endregion
    }
}
