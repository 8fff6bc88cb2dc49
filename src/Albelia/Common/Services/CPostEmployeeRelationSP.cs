/*
 * Reads and batch-writes the department-employee relation table. Three internal FromDB methods
 * build positional "?" filters on organ, department, post or employee code and select all columns.
 * The public byte-array queries wrap each of them in the same system-data begin/end and
 * error-handling pattern and return the table's Vdata. The batch-commit members delegate to a
 * CBatchCommitChildManager that InitService binds to this table's name and DataSvc. BatchAddToDB,
 * BatchSaveToDB and BatchRemoveFormDB do the per-row inserts, updates and deletes, each stopping
 * at the first statement it runs that affects no row.
 */
using System;
using System.Data;
using quaveTia.Common;
using quaveTia.Common.Data;
using quaveTia.Common.Interfaces;

namespace Albelia.Common.Services
{
    public class CPostEmployeeRelationSP : CBaseDBManager, IDeptEmployeeRelationQueryService, IDeptEmployeeRelationManagerService, IService, IBatchCommitChild
    {
        #region 内部变量
        /// <summary>
        /// Helper that the batch-commit members delegate to; InitService binds it to Name and
        /// DataSvc.
        /// </summary>
        private CBatchCommitChildManager m_BatchCommitManager;
        #endregion 内部变量

        #region 构造函数
        public CPostEmployeeRelationSP()
        {
            m_BatchCommitManager = new CBatchCommitChildManager();
        }
        #endregion 构造函数

        #region 对外方法
        public override void InitService(
            IUserInfo AUserInfo,
            ISysConfigRole ASysConfigRole,
            IDataAccess ADataAccess)
        {
            base.InitService(AUserInfo, ASysConfigRole, ADataAccess);
            // Must follow base.InitService, so the manager is given DataSvc after the base has
            // processed ADataAccess.
            m_BatchCommitManager.Init(Name, DataSvc);
        }

        internal ExDataTable QueryDeptByEmployeeFromDB(string AOrganCode, string AEmployeeCode)
        {
            ExDataTable result = null;
            // Parameter 0 is the organ code and parameter 1 the employee code, matching the order
            // of the "?" markers; the trailing space in the filter does not change the query.
            string tmp = string.Format("({0} = ?) and ({1} = ?) ",
                TDepartmentEmployeeRelationDefine.OrganCode, TDepartmentEmployeeRelationDefine.EmployeeCode);

            IDataParameter[] sqlParameter = null;
            DataSvc.CreateDBParameters(2, out sqlParameter);
            sqlParameter[0].Value = AOrganCode;
            sqlParameter[1].Value = AEmployeeCode;
            string sql = "*";
            DataSvc.Select(TDepartmentEmployeeRelationDefine.TableName, sql, tmp, out result, sqlParameter);
            return result;
        }

        internal ExDataTable QueryEmpByDeptPostFromDB(string AOrganCode, string ADeptCode, string APostCode)
        {
            ExDataTable result = null;
            // Three positional markers for organ, department and post, filled in that order below;
            // a row must match all three to be returned.
            string tmp = string.Format("({0} = ?) and ({1} = ?) and ({2} = ?)",
                TDepartmentEmployeeRelationDefine.OrganCode,
                TDepartmentEmployeeRelationDefine.DepartmentCode,
                TDepartmentEmployeeRelationDefine.PostCode);

            IDataParameter[] sqlParameter = null;
            DataSvc.CreateDBParameters(3, out sqlParameter);
            sqlParameter[0].Value = AOrganCode;
            sqlParameter[1].Value = ADeptCode;
            sqlParameter[2].Value = APostCode;
            string sql = "*";
            DataSvc.Select(TDepartmentEmployeeRelationDefine.TableName, sql, tmp, out result, sqlParameter);
            return result;
        }

        internal ExDataTable QueryEmpByDeptFromDB(string AOrganCode, string ADeptCode)
        {
            ExDataTable result = null;
            // Like QueryEmpByDeptPostFromDB without the post condition, so employee relations in
            // the department are returned across all posts.
            string tmp = string.Format("({0} = ?) and ({1} = ?)",
                TDepartmentEmployeeRelationDefine.OrganCode,
                TDepartmentEmployeeRelationDefine.DepartmentCode);

            IDataParameter[] sqlParameter = null;
            DataSvc.CreateDBParameters(2, out sqlParameter);
            sqlParameter[0].Value = AOrganCode;
            sqlParameter[1].Value = ADeptCode;
            string sql = "*";
            DataSvc.Select(TDepartmentEmployeeRelationDefine.TableName, sql, tmp, out result, sqlParameter);
            return result;
        }
        #endregion 对外方法
        #region 对外接口
        /// <summary>
        /// 批量添加数据到数据库，变更了外键的关系，为了保证事务的完整性，应该在事务处理或者保证没有激发异常情况下使用该
        /// </summary>
        /// <param name="ATable">要添加的数据</param>
        /// <param name="AParentTable">父类数据（外键数据）</param>
        /// <param name="ANewIDTable">返回新旧ID对照表</param>
        /// <param name="AErrorObj">激发异常返回交互的消息对象</param>
        public bool BatchAddToDB(DataTable ATable,
                                DataTable AParentTable,
                                ExDataTable AParentIDTable,
                                ref ExDataTable ANewIDTable,
                                ref IErrorMsg AErrorObj)
        {
            // False for an empty table. Otherwise it is the outcome of the last insert that ran,
            // since the first failed insert ends the loop; mappings for the rows inserted before
            // it remain in ANewIDTable.
            bool result = false;
            IDataParameter[] sqlParamInsert = null;
            DataRow tmpRow;
            foreach (DataRow row in ATable.Rows)
            {
                // Before the insert, the row's employee code column is overwritten with the value
                // GetParentID returns for AParentIDTable and the key read from the
                // TEmployeeDefine.EmployeeCode column.
                row[TDepartmentEmployeeRelationDefine.EmployeeCode] = m_BatchCommitManager.GetParentID(AParentIDTable, row[TEmployeeDefine.EmployeeCode]);
                sqlParamInsert = DataSvc.GetInsertFields(TDepartmentEmployeeRelationDefine.TableName, row);
                // A row that yields no insert parameters is skipped and leaves result unchanged.
                if (sqlParamInsert.Length > 0)
                {
                    result = DataSvc.Insert(TDepartmentEmployeeRelationDefine.TableName, sqlParamInsert) > 0;
                    if (!result) break;
                    tmpRow = ANewIDTable.NewRow();
                    tmpRow["m_OldRID"] = row[TDepartmentEmployeeRelationDefine.RID];
                    // Read right after the insert with LastExecute scope. No sequence value is
                    // drawn here, so each mapping holds only m_OldRID and m_NewRID.
                    tmpRow["m_NewRID"] = DataSvc.GetIdentity(DataSvc.CurrDataBase, TDepartmentEmployeeRelationDefine.TableName, Identity_Scope.LastExecute);
                    ANewIDTable.Rows.Add(tmpRow);
                }
            }

            return result;
        }

        public bool BatchRemoveFormDB(DataTable ATable, ref IErrorMsg AErrorObj)
        {
            // Stays false for an empty table and breaks at the first delete that removes nothing.
            bool result = false;
            string tmp = string.Format("{0} = ?",
                TDepartmentEmployeeRelationDefine.RID);
            IDataParameter[] sqlParameter = null;
            DataSvc.CreateDBParameters(1, out sqlParameter);

            foreach (DataRow row in ATable.Rows)
            {
                // The Original version is read because rows in Deleted state throw on their
                // current values but still expose their original ones.
                long rid = ExConvert.ToInt64(row[TDepartmentEmployeeRelationDefine.RID, DataRowVersion.Original]);
                sqlParameter[0].Value = rid;
                result = DataSvc.Delete(TDepartmentEmployeeRelationDefine.TableName, tmp, sqlParameter) > 0;
                if (!result) break;
            }

            return result;
        }

        public bool BatchSaveToDB(DataTable ATable, ref IErrorMsg AErrorObj)
        {
            // Only rows with modified fields run an Update, so a table with no changed rows
            // returns false. Example: with three rows where only the third has changes and its
            // update hits one row, the method returns true.
            bool result = false;
            string tmp = string.Format("{0} = ?", TDepartmentEmployeeRelationDefine.RID);
            IDataParameter[] sqlParameter = null;
            DataSvc.CreateDBParameters(1, out sqlParameter);
            IDataParameter[] sqlParameterUpdate = null;
            long employeeCode;
            foreach (DataRow row in ATable.Rows)
            {
                // employeeCode here holds the row's RID, which is both the update key and the
                // value handed to GetModifiedField.
                employeeCode = ExConvert.ToInt64(row[TDepartmentEmployeeRelationDefine.RID]);
                sqlParameter[0].Value = employeeCode;
                // The cast requires ATable to be an ExDataTable at run time; otherwise it throws
                // InvalidCastException.
                sqlParameterUpdate = ((ExDataTable)ATable).GetModifiedField(row, employeeCode);
                if (sqlParameterUpdate.Length > 0)
                {
                    result = DataSvc.Update(TDepartmentEmployeeRelationDefine.TableName, tmp, sqlParameterUpdate, sqlParameter) > 0;
                    if (!result) break;
                }
            }

            return result;
        }

        #endregion 对外接口

        #region IBatchCommitChild 成员

        public string Name
        {
            get { return TDepartmentEmployeeRelationDefine.TableName; }
        }

        public void SetCommitData(ExDataTable ATable)
        {
            m_BatchCommitManager.SetCommitData(this, ATable);
        }

        public bool BatchAdd(DataTable AParentTable, ExDataTable AParentIDTable, out ExDataTable AResultTable, ref IErrorMsg AErrorObj)
        {
            AResultTable = null;

            // The manager is passed this object as the child whose batch add it runs.
            return m_BatchCommitManager.BatchAdd(this, AParentTable, AParentIDTable, out AResultTable, ref AErrorObj);
        }

        public bool BatchRemove(ref IErrorMsg AErrorObj)
        {
            return m_BatchCommitManager.BatchRemove(this, ref AErrorObj);
        }

        public bool BatchSave(ref IErrorMsg AErrorObj)
        {
            return m_BatchCommitManager.BatchSave(this, ref AErrorObj);
        }

        #endregion
        #region 对外交互方法
        /// <summary>
        /// 查询职工所在的部门
        /// </summary>
        /// <param name="ASysData">系统交互数据</param>
        /// <returns>部门数据</returns>
        public byte[] QueryDeptByEmployee(string AOrganCode, string AEmployeeCode, ref byte[] ASysData)
        {
            byte[] result = null;
            // Fetched before BeginTransactSystemData so that the catch and finally blocks report
            // through the same error object.
            IErrorMsg tmpError = GetErrorObj(ref m_ErrorObj);
            BeginTransactSystemData(ASysData);
            try
            {
                ExDataTable tmpTable;
                // The using block disposes the data access object when the query ends, even if it
                // throws.
                using (IDataAccess tmpDataSvc = DataSvc)
                {
                    tmpTable = QueryDeptByEmployeeFromDB(AOrganCode, AEmployeeCode);
                    if (tmpTable != null)
                        result = tmpTable.Vdata;
                }
            }
            catch (Exception error)
            {
                ErrorTransact(error, ref tmpError);
            }
            finally
            {
                // Runs in finally, so ASysData is rewritten from tmpError on every path. result
                // stays null after an error or when no table comes back.
                ASysData = EndTransactSystemData(tmpError);
            }
            return result;
        }

        /// <summary>
        /// 在单位部门岗位中查询职工
        /// </summary>
        /// <param name="ASysData">系统交互数据</param>
        /// <returns>人员数据</returns>
        public byte[] QueryEmpByDeptPost(string AOrganCode, string ADeptCode, string APostCode, ref byte[] ASysData)
        {
            byte[] result = null;
            IErrorMsg tmpError = GetErrorObj(ref m_ErrorObj);
            BeginTransactSystemData(ASysData);
            try
            {
                ExDataTable tmpTable;
                using (IDataAccess tmpDataSvc = DataSvc)
                {
                    // Same pattern as QueryDeptByEmployee, narrowed by organ, department and post.
                    tmpTable = QueryEmpByDeptPostFromDB(AOrganCode, ADeptCode, APostCode);
                    if (tmpTable != null)
                        result = tmpTable.Vdata;
                }
            }
            catch (Exception error)
            {
                ErrorTransact(error, ref tmpError);
            }
            finally
            {
                ASysData = EndTransactSystemData(tmpError);
            }
            return result;
        }

        /// <summary>
        /// 在单位部门中查询职工
        /// </summary>
        /// <param name="ASysData">系统交互数据</param>
        /// <returns>人员数据</returns>
        public byte[] QueryEmpByDept(string AOrganCode, string ADeptCode, ref byte[] ASysData)
        {
            byte[] result = null;
            IErrorMsg tmpError = GetErrorObj(ref m_ErrorObj);
            BeginTransactSystemData(ASysData);
            try
            {
                ExDataTable tmpTable;
                using (IDataAccess tmpDataSvc = DataSvc)
                {
                    // Same pattern, narrowed only by organ and department.
                    tmpTable = QueryEmpByDeptFromDB(AOrganCode, ADeptCode);
                    if (tmpTable != null)
                        result = tmpTable.Vdata;
                }
            }
            catch (Exception error)
            {
                ErrorTransact(error, ref tmpError);
            }
            finally
            {
                ASysData = EndTransactSystemData(tmpError);
            }
            return result;
            

        }
        #endregion 对外交互方法

        #region IBatchCommitChild 成员
        public System.Collections.Generic.List<IBatchCommitChild> GetChildBatchCommit()
        {
            // Returns a new empty list on each call: this table has no child batch-commit tables
            // under it.
            return new System.Collections.Generic.List<IBatchCommitChild>();
        }
        #endregion
    }
}
