/*
 * Reads, adds and deletes rows of the group-role relation table, and takes part in batch commits
 * of that table. The internal query, Add and Remove methods build filters with positional "?"
 * markers and pass them, with their parameters, to DataSvc. The public byte-array queries wrap the
 * internal ones in the system-data begin/end pattern and return the table's Vdata. The
 * batch-commit members delegate to a CBatchCommitChildManager that is handed this object, while
 * BatchAddToDB, BatchSaveToDB and BatchRemoveFormDB do the per-row inserts, updates and deletes.
 * InitService binds that manager to Name and DataSvc.
 */
using System;
using System.Data;

using quaveTia.Common;

using quaveTia.Common.Data;

using quaveTia.Common.Interfaces;

namespace Albelia.Common.Services
{
    public class CGroupRoleRelationDBManager : CBaseDBManager, IGroupRoleRelationQueryService, IService, IBatchCommitChild
    {
        #region 内部变量
        /// <summary>
        /// Helper that every IBatchCommitChild member except Name and GetChildBatchCommit delegates
        /// to. It is created in the constructor and bound to this table's name and data access in
        /// InitService.
        /// </summary>
        private CBatchCommitChildManager m_BatchCommitManager;
        #endregion 内部变量

        #region 构造函数
        public CGroupRoleRelationDBManager()
        {
            m_BatchCommitManager = new CBatchCommitChildManager();
        }
        #endregion 构造函数

        #region 对外方法
        public override void InitService(IUserInfo AUserInfo, ISysConfigRole ASysConfigRole, IDataAccess ADataAccess)
        {
            base.InitService(AUserInfo, ASysConfigRole, ADataAccess);
            // Runs after the base call, so the manager is given DataSvc as it stands once the base
            // has processed ADataAccess; Name supplies the relation table name.
            m_BatchCommitManager.Init(Name, DataSvc);
        }

        /// <summary>
        /// 根据人员组查询角色数据
        /// </summary>
        /// <param name="AOrganCode">机构代码</param>
        /// <param name="AUserGroupCode">人员组代码</param>
        /// <returns>角色数据</returns>
        internal ExDataTable QueryRoleByUserGroup(string AOrganCode, long AUserGroupCode)
        {
            ExDataTable result = null;
            // The "?" markers are positional, so parameter 0 must hold the organ code and
            // parameter 1 the user group code, in the same order as the columns in this filter.
            // For organ "A1" and group 7, only rows holding both values match.
            string tmp = string.Format("({0} = ?) and ({1} = ?)", TGroupRoleRelation.OrganCode, TGroupRoleRelation.UserGroupCode);
            IDataParameter[] sqlParameter = null;
            DataSvc.CreateDBParameters(2, out sqlParameter);
            sqlParameter[0].Value = AOrganCode;
            sqlParameter[1].Value = AUserGroupCode;
            string sql = "*";
            // The "*" column list returns every column of each matching relation row.
            DataSvc.Select(TGroupRoleRelation.TableName, sql, tmp, out result, sqlParameter);

            return result;
        }

        /// <summary>
        /// 根据角色查询人员组数据
        /// </summary>
        /// <param name="AOrganCode">机构代码</param>
        /// <param name="ARoleCode">角色代码</param>
        /// <returns>人员组数据</returns>
        internal ExDataTable QueryUserGroupByRole(string AOrganCode, long ARoleCode)
        {
            ExDataTable result = null;
            // Same shape as QueryRoleByUserGroup, but it filters on the role column, so parameter
            // 1 carries the role code instead of the group code.
            string tmp = string.Format("({0} = ?) and ({1} = ?)", TGroupRoleRelation.OrganCode, TGroupRoleRelation.RoleCode);
            IDataParameter[] sqlParameter = null;
            DataSvc.CreateDBParameters(2, out sqlParameter);
            sqlParameter[0].Value = AOrganCode;
            sqlParameter[1].Value = ARoleCode;
            string sql = "*";
            DataSvc.Select(TGroupRoleRelation.TableName, sql, tmp, out result, sqlParameter);

            return result;
        }

        /// <summary>
        /// 根据记录行添加在人员组角色关系数据
        /// </summary>
        /// <param name="ARow">行</param>
        /// <returns>添加结果</returns>
        internal bool Add(DataRow ARow)
        {
            bool result = false;
            // Nothing is inserted and false is returned when CheckMethodParameters rejects the
            // row.
            if (CheckMethodParameters(ARow))
            {
                IDataParameter[] sqlParamInsert = null;
                sqlParamInsert = DataSvc.GetInsertFields(TGroupRoleRelation.TableName, ARow);
                // GetInsertFields turns the row into insert parameters. A null or empty result
                // leaves the method returning false without touching the database.
                if (sqlParamInsert != null && sqlParamInsert.Length > 0)
                {
                    // Success means the insert affected at least one row.
                    result = DataSvc.Insert(TGroupRoleRelation.TableName, sqlParamInsert) > 0;
                }
            }
            return result;
        }

        /// <summary>
        /// 根据记录行删除人员组角色关系数据
        /// </summary>
        /// <param name="ARow">行</param>
        /// <returns>结果真假</returns>
        internal bool Remove(DataRow ARow)
        {
            bool result = false;
            if (CheckMethodParameters(ARow))
            {
                // The delete key is the triple of organ code, user group code and role code read
                // from the row. Every stored relation with that same triple is removed, and the
                // result is true if at least one row was deleted.
                string tmp = string.Format("({0} = ?) and ({1} = ?) and ({2} = ?)",
                    TGroupRoleRelation.OrganCode, TGroupRoleRelation.UserGroupCode, TGroupRoleRelation.RoleCode);
                IDataParameter[] sqlParameter = null;
                DataSvc.CreateDBParameters(3, out sqlParameter);
                sqlParameter[0].Value = ARow[TGroupRoleRelation.OrganCode];
                sqlParameter[1].Value = ARow[TGroupRoleRelation.UserGroupCode];
                sqlParameter[2].Value = ARow[TGroupRoleRelation.RoleCode];
                result = DataSvc.Delete(TGroupRoleRelation.TableName, tmp, sqlParameter) > 0;
            }

            return result;
        }
        #endregion 对外方法

        #region IGroupRoleRelationQueryService 成员

        /// <summary>
        /// 查询角色下人员组数据
        /// </summary>
        /// <param name="AOrganCode">机构代码</param>
        /// <param name="ARoleCode">角色代码</param>
        /// <param name="ASysData">返回数据</param>
        /// <returns>查询到数据</returns>
        public byte[] QueryUserGroupByRole(string AOrganCode, long ARoleCode, ref byte[] ASysData)
        {
            byte[] result = null;
            // The error object is fetched before BeginTransactSystemData so that both the catch
            // and the finally block report through the same object.
            IErrorMsg tmpError = GetErrorObj(ref m_ErrorObj);
            BeginTransactSystemData(ASysData);
            try
            {
                ExDataTable tmpTable;
                // The using block disposes the data access object once the query ends, whether or
                // not it throws.
                using (IDataAccess tmpDataSvc = DataSvc)
                {
                    tmpTable = QueryUserGroupByRole(AOrganCode, ARoleCode);
                    // result stays null when the query returns no table or throws; in that case
                    // the only error information goes back through ASysData.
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
                // Placed in finally so ASysData is always rewritten from tmpError, on success and
                // on failure alike.
                ASysData = EndTransactSystemData(tmpError);
            }

            return result;
        }

        /// <summary>
        /// 查询人员组下角色关系数据
        /// </summary>
        /// <param name="AOrganCode">机构代码</param>
        /// <param name="AGroupCode">人员组代码</param>
        /// <param name="ASysData">返回数据</param>
        /// <returns>查询到数据</returns>
        public byte[] QueryRoleByUserGroup(string AOrganCode, long AGroupCode, ref byte[] ASysData)
        {
            byte[] result = null;
            // Same begin/query/end pattern as the role-to-group query, here used for the roles of
            // one user group.
            IErrorMsg tmpError = GetErrorObj(ref m_ErrorObj);

            BeginTransactSystemData(ASysData);

            try
            {
                ExDataTable tmpTable;
                using (IDataAccess tmpDataSvc = DataSvc)
                {
                    tmpTable = QueryRoleByUserGroup(AOrganCode, AGroupCode);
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
        #endregion

        #region 数据库操作
        /// <summary>
        /// 批量添加人员组角色关系数据到数据库，变更了外键的关系，为了保证事务的完整性，应该在事务处理或者保证没有激发异常情况下使用该
        /// </summary>
        /// <param name="ATable">人员组角色关系数据</param>
        /// <param name="AParentTable">父类数据（外键数据）</param>
        /// <param name="AParentIDTable">用于存储父类ID值的对照表</param>
        /// <param name="ANewIDTable">当前类的ID对照表</param>
        /// <param name="AErrorObj">激发异常返回交互的消息对象</param>
        /// <returns>成功否</returns>
        public bool BatchAddToDB(DataTable ATable,
                                DataTable AParentTable,
                                ExDataTable AParentIDTable,
                                ref ExDataTable ANewIDTable,
                                ref IErrorMsg AErrorObj)
        {
            // Stays false for an empty ATable; otherwise it reflects the last insert that ran,
            // because the first failed insert breaks the loop. Example: with three rows where the
            // second insert affects zero rows, the loop stops, false is returned and ANewIDTable
            // holds one mapping.
            bool result = false;
            IDataParameter[] sqlParamInsert = null;
            long Rid;
            string ridText;
            DataRow tmpRow;
            foreach (DataRow row in ATable.Rows)
            {
                Rid = 0;
                // Each row draws a fresh value from the UserRoleRelationID sequence. If the text
                // does not parse, TryParse leaves Rid at 0 and the row is skipped without changing
                // result.
                ridText = DataSvc.MakeSequence(UserSequenceDefine.UserRoleRelationID,
                    "", 0, DBFieldDataType.ftLong);
                long.TryParse(ridText, out Rid);
                if (Rid > 0)
                {
                    // The sequence value is written into the row before GetInsertFields, so it
                    // becomes part of the insert parameters.
                    row[TGroupRoleRelation.GroupRoleID] = Rid;
                    sqlParamInsert = DataSvc.GetInsertFields(TGroupRoleRelation.TableName, row);
                    if (sqlParamInsert.Length > 0)
                    {
                        result = DataSvc.Insert(TGroupRoleRelation.TableName, sqlParamInsert) > 0;
                        if (!result) break;
                        // Each inserted row adds one mapping. m_OldRID is the RID the row carried,
                        // m_NewRID is the identity the database assigned, and m_ID is the sequence
                        // value.
                        tmpRow = ANewIDTable.NewRow();
                        tmpRow["m_OldRID"] = row[TGroupRoleRelation.RID];
                        // Read straight after this insert with LastExecute scope, before any other
                        // statement runs on DataSvc.
                        tmpRow["m_NewRID"] = DataSvc.GetIdentity(DataSvc.CurrDataBase, TGroupRoleRelation.TableName, Identity_Scope.LastExecute);
                        tmpRow["m_ID"] = Rid;
                        ANewIDTable.Rows.Add(tmpRow);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// 批量人员组角色关系数据删除数据库中的数据
        /// </summary>
        /// <param name="ATable">人员组角色关系数据</param>
        /// <param name="AErrorObj">激发异常返回交互的消息对象</param>
        /// <returns>成功否</returns>
        public bool BatchRemoveFormDB(DataTable ATable, ref IErrorMsg AErrorObj)
        {
            // Stays false for an empty table, and the loop stops at the first delete that removes
            // no row.
            bool result = false;
            string tmp = string.Format("{0} = ?",
                     TGroupRoleRelation.RID);
            IDataParameter[] sqlParameter = null;
            // One parameter object is created and reused; only its value changes for each row.
            DataSvc.CreateDBParameters(1, out sqlParameter);

            foreach (DataRow row in ATable.Rows)
            {
                // The Original version is read because a row in Deleted state throws when its
                // current values are read, while its original values stay readable.
                long rid = ExConvert.ToInt64(row[TGroupRoleRelation.RID, DataRowVersion.Original]);

                sqlParameter[0].Value = rid;
                result = DataSvc.Delete(TGroupRoleRelation.TableName, tmp, sqlParameter) > 0;
                if (!result) break;
            }

            return result;
        }

        /// <summary>
        /// 批量人员组角色关系数据保存数据库中的数据
        /// </summary>
        /// <param name="ATable">人员组角色关系数据</param>
        /// <param name="AErrorObj">激发异常返回交互的消息对象</param>
        /// <returns>成功否</returns>
        public bool BatchSaveToDB(DataTable ATable, ref IErrorMsg AErrorObj)
        {
            // Only rows with modified fields run an Update, so the result stays false for an empty
            // table or one with no changed rows. The first update that affects no row stops the
            // loop. Example: with two rows, the first unchanged and the second updated with one
            // row hit, the method returns true.
            bool result = false;
            string tmp = string.Format("{0} = ?", TGroupRoleRelation.RID);
            IDataParameter[] sqlParameter = null;
            DataSvc.CreateDBParameters(1, out sqlParameter);
            IDataParameter[] sqlParameterUpdate = null;
            long gruopRoleID;
            foreach (DataRow row in ATable.Rows)
            {
                gruopRoleID = ExConvert.ToInt64(row[TGroupRoleRelation.RID]);
                sqlParameter[0].Value = gruopRoleID;
                // ATable must be an ExDataTable at run time, or the cast throws
                // InvalidCastException. GetModifiedField yields the update parameters for this
                // row, keyed by its RID.
                sqlParameterUpdate = ((ExDataTable)ATable).GetModifiedField(row, gruopRoleID);
                if (sqlParameterUpdate.Length > 0)
                {
                    result = DataSvc.Update(TGroupRoleRelation.TableName, tmp, sqlParameterUpdate, sqlParameter) > 0;
                    if (!result) break;
                }
            }

            return result;
        }
        #endregion 数据库操作

        #region IBatchCommitChild 成员

        /// <summary>
        /// A new empty list on every call: this table has no child batch-commit tables of its own.
        /// </summary>
        public System.Collections.Generic.List<IBatchCommitChild> GetChildBatchCommit()
        {
            return new System.Collections.Generic.List<IBatchCommitChild>();
        }

        public string Name
        {
            // The relation table name serves as this child's identity. InitService also passes it
            // to the batch manager.
            get { return TGroupRoleRelation.TableName; }
        }

        public bool BatchAdd(DataTable AParentTable, ExDataTable AParentIDTable, out ExDataTable AResultTable, ref IErrorMsg AErrorObj)
        {
            AResultTable = null;
            // The manager is passed this object as the child whose batch add it runs.
            return m_BatchCommitManager.BatchAdd(this, AParentTable, AParentIDTable, out AResultTable, ref AErrorObj);
        }

        public bool BatchSave(ref IErrorMsg AErrorObj)
        {
            return m_BatchCommitManager.BatchSave(this, ref AErrorObj);
        }

        public bool BatchRemove(ref IErrorMsg AErrorObj)
        {
            return m_BatchCommitManager.BatchRemove(this, ref AErrorObj);
        }

        public void SetCommitData(ExDataTable ATable)
        {
            m_BatchCommitManager.SetCommitData(this, ATable);
        }
        #endregion
    }
}
