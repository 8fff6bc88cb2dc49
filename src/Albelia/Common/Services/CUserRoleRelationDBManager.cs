/*
 * Reads and writes rows of the user-role relation table, which links an organ code, an account
 * code and a role code. The public query methods wrap a parameterised query in the system-data
 * envelope and return the result serialised as a byte array, or null. The internal Add and Remove
 * act on single rows. The batch methods let a CBatchCommitChildManager drive inserts, updates and
 * deletes for this object as a child, keyed by Name. Inserted rows get an ID from a database
 * sequence and take the account code from the first row of the parent table.
 */
using System;
using System.Collections.Generic;
using System.Data;

using quaveTia.Common;
using quaveTia.Common.Data;
using quaveTia.Common.Interfaces;
using Albelia.Common.Services;

namespace Albelia.Common.Services
{
    public class CUserRoleRelationDBManager : CBaseDBManager, IUserRoleRelationQueryService, IBatchCommitChild
    {
        /// <summary>
        /// Initialised in InitService with this object's Name; every Batch and SetCommitData call
        /// passes this instance to it.
        /// </summary>
        private CBatchCommitChildManager m_BatchCommitManager;

        public CUserRoleRelationDBManager()
        {
            m_BatchCommitManager = new CBatchCommitChildManager();
        }

        public override void InitService(IUserInfo AUserInfo, ISysConfigRole ASysConfigRole, IDataAccess ADataAccess)
        {
            base.InitService(AUserInfo, ASysConfigRole, ADataAccess);

            // Runs after base.InitService and reads the DataSvc property, so the manager receives
            // the data access object as it stands after the base initialisation.
            m_BatchCommitManager.Init(Name, DataSvc);
        }

        /// <summary>
        /// 根据帐号查角色
        /// </summary>
        internal ExDataTable QueryRoleByUserFromDB(string AOrganCode, string AccountCode)
        {
            ExDataTable Result = null;

            // Each relation row is inner-joined to the role table on role code and to the user
            // table on account code, so a relation whose role or user is missing is dropped; the
            // result adds the role name and login name to the relation columns.
            string SQL = string.Format(@"select t1.*,t2.{0},t3.{1} from {2} as t1  inner join {3} as t2   
                                                    on t1.{4} = t2.{5} inner join {6} as t3   
                                                    on t1.{7} = t3.{8} where (t1.{9} = ?) and (t1.{10} = ?)",
                                       TRoleTable.RoleName, TUserInfoTable.LoginName,
                                       TUserRoleRelationTable.TableName, TRoleTable.TableName,
                                       TUserRoleRelationTable.RoleCode, TRoleTable.RoleCode,
                                       TUserInfoTable.TableName, TUserRoleRelationTable.AccountCode,
                                       TUserInfoTable.AccountCode, TUserRoleRelationTable.OrganCode,
                                       TUserRoleRelationTable.AccountCode);
            IDataParameter[] AParameters = null;
            // The two ? placeholders are positional, with organ code first and account code
            // second, which matches the order in the where clause.
            DataSvc.CreateDBParameters(2, out AParameters);
            AParameters[0].Value = AOrganCode;
            AParameters[1].Value = AccountCode;
            DataSvc.GetDataTable(SQL, ref Result, AParameters);
            return Result;
        }

        /// <summary>
        /// 查角色下的用户
        /// </summary>
        internal ExDataTable QueryUserByRoleFromDB(string AOrganCode, long ARoleCode)
        {
            ExDataTable Result = null;

            string Filter = string.Format("({0} = ?) and ({1} = ?)", TUserRoleRelationTable.OrganCode,
                                          TUserRoleRelationTable.RoleCode);
            IDataParameter[] Parameters = null;
            DataSvc.CreateDBParameters(2, out Parameters);
            Parameters[0].Value = AOrganCode;
            Parameters[1].Value = ARoleCode;

            string Fields = "*";

            // Returns relation rows only, without user details, because unlike
            // QueryRoleByUserFromDB this query has no join.
            DataSvc.Select(TUserRoleRelationTable.TableName, Fields, Filter, out Result, Parameters);

            return Result;
        }

        #region 自动事务提交方式

        /// <summary>
        /// 添加一条数据
        /// </summary>
        internal bool Add(DataRow ARow)
        {
            bool Result = false;
            if (CheckMethodParameters(new object[] {ARow}))
            {
                IDataParameter[] UpdateFields = null;

                // A null or empty field list returns false without touching the database.
                UpdateFields = DataSvc.GetInsertFields(TUserRoleRelationTable.TableName, ARow);
                if (UpdateFields != null && UpdateFields.Length > 0)
                {
                    Result = DataSvc.Insert(TUserRoleRelationTable.TableName, UpdateFields) > 0;
                }
            }

            return Result;
        }

        /// <summary>
        /// 移除一条数据
        /// </summary>
        internal bool Remove(DataRow ARow)
        {
            bool Result = false;

            if (CheckMethodParameters(new object[] {ARow}))
            {
                string Filter = string.Format("({0} = ?) and ({1} = ?) and ({2} = ?)",
                                              TUserRoleRelationTable.OrganCode, TUserRoleRelationTable.AccountCode,
                                              TUserRoleRelationTable.RoleCode);
                IDataParameter[] Parameters = null;
                DataSvc.CreateDBParameters(3, out Parameters);
                // Original values are used so that a row which was edited or marked deleted still
                // matches the stored composite key of organ, account and role.
                Parameters[0].Value = ARow[TUserRoleRelationTable.OrganCode, DataRowVersion.Original];
                Parameters[1].Value = ARow[TUserRoleRelationTable.AccountCode, DataRowVersion.Original];
                Parameters[2].Value = ARow[TUserRoleRelationTable.RoleCode, DataRowVersion.Original];

                Result = DataSvc.Delete(TUserRoleRelationTable.TableName, Filter, Parameters) > 0;
            }

            return Result;
        }

        #endregion

        #region 业务逻辑层

        /// <summary>
        /// 根据系统角色查系统用户
        /// </summary>
        public byte[] QueryUserByRole(string AOrganCode, long ARoleCode, ref byte[] ASysData)
        {
            byte[] Result = null;

            IErrorMsg AErrorObj = GetErrorObj(ref m_ErrorObj);
            BeginTransactSystemData(ASysData);
            try
            {
                // DataSvc is disposed when the query returns or throws; an exception is recorded
                // in AErrorObj and comes back through ASysData, while Result stays null.
                using (IDataAccess AData = DataSvc)
                {
                    ExDataTable LoadedTable = QueryUserByRoleFromDB(AOrganCode, ARoleCode);
                    if (LoadedTable != null)
                    {
                        Result = LoadedTable.Vdata;
                    }
                }
            }
            catch (Exception e)
            {
                ErrorTransact(e, ref AErrorObj);
            }
            finally
            {
                ASysData = EndTransactSystemData(AErrorObj);
            }
            return Result;
        }

        /// <summary>
        /// 根据系统用户查系统角色
        /// </summary>
        public byte[] QueryRoleByUser(string AOrganCode, string AUserCode, ref byte[] ASysData)
        {
            byte[] Result = null;

            IErrorMsg AErrorObj = GetErrorObj(ref m_ErrorObj);
            BeginTransactSystemData(ASysData);
            try
            {
                using (IDataAccess AData = DataSvc)
                {
                    // The user code is used as the account-code filter.
                    ExDataTable LoadedTable = QueryRoleByUserFromDB(AOrganCode, AUserCode);
                    if (LoadedTable != null)
                    {
                        Result = LoadedTable.Vdata;
                    }
                }
            }
            catch (Exception e)
            {
                ErrorTransact(e, ref AErrorObj);
            }
            finally
            {
                ASysData = EndTransactSystemData(AErrorObj);
            }

            return Result;
        }

        #endregion

        #region 批量提交功能

        /// <summary>
        /// 批量新增角色到数据库
        /// </summary>
        public bool BatchAddToDB(DataTable ATable, DataTable AParentTable, ExDataTable AParentIDTable,
                                 ref ExDataTable ANewIDTable, ref IErrorMsg AErrorObj)
        {
            bool Result = false;

            IDataParameter[] UpdateFields = null;
            int NewID;

            string NewCode;

            // Rows are inserted one at a time with no transaction of their own; a row is skipped
            // silently, leaving Result unchanged, when its sequence value does not parse as a
            // positive int.
            foreach (DataRow OneRow in ATable.Rows)
            {
                NewID = 0;
                NewCode = DataSvc.MakeSequence(UserSequenceDefine.UserRoleRelationID, "", 0, DBFieldDataType.Long);
                // For example, a sequence value above int.MaxValue fails TryParse, so NewID stays
                // 0 and the row is not inserted.
                int.TryParse(NewCode, out NewID);

                if (NewID > 0)
                {
                    OneRow[TUserRoleRelationTable.UserRoleID] = NewID;

                    string AccountCode = string.Empty;

                    // Without a parent table, the account code comes from the first row of ATable
                    // and is not written back; with a parent, every row is overwritten with the
                    // account code from the parent's first row.
                    if (AParentTable == null)
                    {
                        AccountCode = ATable.Rows[0][TUserInfoTable.AccountCode].ToString();
                    }
                    else
                    {
                        AccountCode = AParentTable.Rows[0][TUserInfoTable.AccountCode].ToString();
                        OneRow[TUserRoleRelationTable.AccountCode] = AccountCode;
                    }

                    UpdateFields = DataSvc.GetInsertFields(TUserRoleRelationTable.TableName, OneRow);

                    if (UpdateFields.Length > 0)
                    {
                        Result = DataSvc.Insert(TUserRoleRelationTable.TableName, UpdateFields) > 0;
                        if (!Result)
                        {
                            break;
                        }
                        // The column is added the first time it is needed, so that every mapping
                        // row also carries the account code it was inserted under.
                        if (!ANewIDTable.Columns.Contains(TUserRoleRelationTable.AccountCode))
                        {
                            ANewIDTable.Columns.Add(TUserRoleRelationTable.AccountCode, typeof (string));
                        }
                        DataRow NewIDRow = ANewIDTable.NewRow();

                        NewIDRow["m_OldRID"] = OneRow[TUserRoleRelationTable.RID];
                        // Taken right after this row's Insert with session scope, so it returns
                        // the identity that insert created.
                        NewIDRow["m_NewRID"] = DataSvc.GetIdentity(DataSvc.CurrDataBase, TUserRoleRelationTable.TableName,
                                                    Identity_Scope.Session);
                        NewIDRow["m_ID"] = NewID;
                        NewIDRow[TUserRoleRelationTable.AccountCode] = AccountCode;

                        ANewIDTable.Rows.Add(NewIDRow);
                    }
                }
            }
            // Returns false for an empty table or when every row was skipped; otherwise it returns
            // the last insert's outcome.
            return Result;
        }

        /// <summary>
        /// 批量删除角色到数据库
        /// </summary>
        public bool BatchRemoveFormDB(DataTable ATable, ref IErrorMsg AErrorObj)
        {
            bool Result = false;

            string Filter = string.Format("{0} = ?", TUserRoleRelationTable.RID);
            IDataParameter[] Parameters = null;
            DataSvc.CreateDBParameters(1, out Parameters);
            long RID;
            foreach (DataRow OneRow in ATable.Rows)
            {
                // Deleted rows only expose their Original version, and reading the current value
                // would throw.
                RID = ExConvert.ToInt64(OneRow[TUserRoleRelationTable.RID, DataRowVersion.Original]);
                Parameters[0].Value = RID;
                Result = DataSvc.Delete(TUserRoleRelationTable.TableName, Filter, Parameters) > 0;
                // Stops at the first row that deletes nothing, so an empty table or a missing row
                // returns false.
                if (!Result)
                {
                    break;
                }
            }

            return Result;
        }

        /// <summary>
        /// 批量保存角色到数据库
        /// </summary>
        public bool BatchSaveToDB(DataTable ATable, ref IErrorMsg AErrorObj)
        {
            bool Result = false;

            string Filter = string.Format("{0} = ?", TUserRoleRelationTable.RID);
            IDataParameter[] Parameters = null;
            DataSvc.CreateDBParameters(1, out Parameters);
            IDataParameter[] UpdateFields = null;

            long RID;
            foreach (DataRow OneRow in ATable.Rows)
            {
                // GetModifiedField needs ATable to be an ExDataTable, and the cast throws if it is
                // not.
                RID = ExConvert.ToInt64(OneRow[TUserRoleRelationTable.RID]);
                Parameters[0].Value = RID;
                UpdateFields = ((ExDataTable) ATable).GetModifiedField(OneRow, RID);
                // Rows with no changed fields are skipped, so a table where nothing changed
                // returns false.
                if (UpdateFields.Length > 0)
                {
                    Result = DataSvc.Update(TUserRoleRelationTable.TableName, Filter, UpdateFields, Parameters) > 0;
                    if (!Result)
                    {
                        break;
                    }
                }
            }

            return Result;
        }

        /// <summary>
        /// 获取批量提交的子项
        /// </summary>
        public List<IBatchCommitChild> GetChildBatchCommit()
        {
            return new List<IBatchCommitChild>();
        }

        /// <summary>
        /// 批量提交管理的名称
        /// </summary>
        public string Name
        {
            // Passed to the manager as this committer's key in InitService; it equals the relation
            // table name.
            get { return TUserRoleRelationTable.TableName; }
        }

        /// <summary>
        /// 批量新增数据
        /// </summary>
        public bool BatchAdd(DataTable AParentTable, ExDataTable AParentIDTable, out ExDataTable AResultTable,
                             ref IErrorMsg AErrorObj)
        {
            AResultTable = null;
            // Delegates to the child manager with this object, the parent's rows and the parent's
            // ID mapping; AResultTable holds whatever the manager sets.
            return m_BatchCommitManager.BatchAdd(this, AParentTable, AParentIDTable, out AResultTable, ref AErrorObj);
        }

        /// <summary>
        /// 批量保存数据
        /// </summary>
        public bool BatchSave(ref IErrorMsg AErrorObj)
        {
            return m_BatchCommitManager.BatchSave(this, ref AErrorObj);
        }

        /// <summary>
        /// 批量移除数据
        /// </summary>
        public bool BatchRemove(ref IErrorMsg AErrorObj)
        {
            return m_BatchCommitManager.BatchRemove(this, ref AErrorObj);
        }

        /// <summary>
        /// 设置批量提交的数据
        /// </summary>
        public void SetCommitData(ExDataTable ATable)
        {
            // Passes the table to the manager together with this instance.
            m_BatchCommitManager.SetCommitData(this, ATable);
        }

        #endregion
    }
}
