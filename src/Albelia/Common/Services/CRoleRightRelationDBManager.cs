/*
 * Reads and writes rows of the role-rights relation table for roles and right objects, as a query
 * service and as a batch-commit child. The two public query methods share one pattern: get the
 * error object, open the system-data transaction, run a private FromDB helper inside a using block
 * over DataSvc, send any exception to ErrorTransact, and close the transaction in finally.
 * QueryRightObjectByRoleFromDB also joins in the matching role right list rows as a second table.
 * The batch-commit members pass this object to a CBatchCommitChildManager, while the BatchXToDB
 * methods work through the rows one by one and stop at the first failure. InitService must run
 * before any batch or child call, because it creates the role right manager and sets up the batch
 * manager.
 */
using System;
using System.Data;
using System.Collections.Generic;
using quaveTia.Common;
using quaveTia.Common.Data;
using quaveTia.Common.Interfaces;

namespace Albelia.Common.Services
{
    public class CRoleRightRelationDBManager : CBaseManager,
        IRoleRightRelationQueryService, IBatchCommitChild
    {
        #region 变量

        /// <summary>
        /// Created in the constructor but only usable after InitService has called Init with this
        /// table's name and the data service.
        /// </summary>
        private CBatchCommitChildManager m_BatchCommitManager;
        /// <summary>
        /// Created only in InitService, so GetChildBatchCommit called before InitService returns a
        /// list holding null.
        /// </summary>
        private CRoleRightDBManager m_RoleRightManager;

        #endregion

        #region 构造函数

        public CRoleRightRelationDBManager()
            : base()
        {
            m_BatchCommitManager = new CBatchCommitChildManager();
        }
        #endregion

        #region 服务函数

        public override void InitService(IUserInfo AUserInfo, ISysConfigRole ASysConfigRole, IDataAccess ADataAccess)
        {
            base.InitService(AUserInfo, ASysConfigRole, ADataAccess);
            // base.InitService comes first so that DataSvc is set before the child manager and the
            // batch manager are initialised with it.
            m_RoleRightManager = new CRoleRightDBManager();
            m_RoleRightManager.InitService(AUserInfo, ASysConfigRole, ADataAccess);
            m_BatchCommitManager.Init(this.Name, this.DataSvc);
        }
        #endregion

        #region 函数

        /// <summary>
        /// 根据权限对象编码，加载权限对象对应的所有角色
        /// </summary>
        /// <param name="ARightObjectCode"></param>
        /// <returns></returns>
        internal ExDataTable QueryRoleByRightObjectFromDB(long ARightObjectCode)
        {
            ExDataTable lvRet = null;
            // Builds a where clause with a positional '?' placeholder; its value is bound to
            // parameter index 0 below.
            string lvWhere = string.Format("({0} = ?)"
                , TRoleRightsRelationTable.RightobjCode);
            IDataParameter[] lvParams = null;
            this.DataSvc.CreateDBParameters(1, out lvParams);
            lvParams[0].Value = ARightObjectCode;

            string lvColumns = "*";
            // Returns whatever Select leaves in lvRet, so the caller can get an empty table. The
            // row count is not checked here, unlike QueryRightObjectByRoleFromDB.
            this.DataSvc.Select(TRoleRightsRelationTable.TableName,
                lvColumns, lvWhere, out lvRet, lvParams);

            return lvRet;
        }

        internal ExDataSet QueryRightObjectByRoleFromDB(long ARoleCode)
        {
            ExDataSet lvRet = null;
            string lvWhere = string.Format("({0} = ?)"
                , TRoleRightsRelationTable.RoleCode);
            IDataParameter[] lvParams = null;
            this.DataSvc.CreateDBParameters(1, out lvParams);
            lvParams[0].Value = ARoleCode;

            string lvColumns = "*";
            ExDataTable lvTable = null;
            // A data set is built only when Select reports more than zero rows; otherwise null is
            // returned and the detail query never runs.
            if (this.DataSvc.Select(TRoleRightsRelationTable.TableName,
                lvColumns, lvWhere, out lvTable, lvParams) > 0)
            {
                // Both tables are named so that consumers of the data set can look each one up by
                // table name.
                lvTable.TableName = TRoleRightsRelationTable.TableName;
                lvRet = new ExDataSet();
                lvRet.Tables.Add(lvTable);

                // The detail table is added only if it is non-null, so the returned set holds one
                // or two tables.
                ExDataTable lvDetailTable = this.QueryDetailFromDB(ARoleCode);
                if (lvDetailTable != null)
                {
                    lvDetailTable.TableName = TRoleRightList.TableName;
                    lvRet.Tables.Add(lvDetailTable);
                }
            }

            return lvRet;
        }

        /// <summary>
        /// 根据角色编码加载角色对应的权限对象列表
        /// </summary>
        /// <param name="ARoleCode"></param>
        /// <returns></returns>
        private ExDataTable QueryDetailFromDB(long ARoleCode)
        {
            ExDataTable lvRet = null;
            // The subquery picks the relation rows for the role, and the inner join keeps only
            // list rows that match a relation row on both role code and right object code. For
            // example, role 5 with relation rows for objects 10 and 11 returns only role 5's list
            // rows for 10 and 11. The join names t1's columns with TRoleRightList names, so it
            // relies on both tables using those column names.
            string lvStrSql = @"select t2.* from (select * from {0} where {1} = ?) as t1 
                                                    inner join {2} as t2 
                                                    on t1.{3} = t2.{4}
                                                    and t1.{5} = t2.{6}";
            string lvSql = string.Format(lvStrSql, 
                TRoleRightsRelationTable.TableName,
                TRoleRightsRelationTable.RoleCode,
               TRoleRightList.TableName,
               TRoleRightList.RoleCode, TRoleRightList.RoleCode,
               TRoleRightList.RightObjectCode,TRoleRightList.RightObjectCode);
            IDataParameter[] lvParams = null;
            this.DataSvc.CreateDBParameters(1, out lvParams);
            lvParams[0].Value = ARoleCode;
            // GetDataTable fills lvRet by ref, and the result is returned unchecked.
            DataSvc.GetDataTable(lvSql, ref lvRet, lvParams);
            return lvRet;
        }


        /// <summary>
        /// Loads the list rows for one role and right object pair, keyed on RightCode.
        /// </summary>
        private DataTable QueryDetailFromDB(long ARoleCode, long ARightObjectCode)
        {
            DataTable lvRet = null;
            string lvWhere = string.Format("({0} = ?) and ({1} = ?)"
                , TRoleRightList.RoleCode
                , TRoleRightList.RightObjectCode
                );
            IDataParameter[] lvParams = null;
            this.DataSvc.CreateDBParameters(2, out lvParams);
            lvParams[0].Value = ARoleCode;
            lvParams[1].Value = ARightObjectCode;

            string lvColumns = "*";
            if (this.DataSvc.Select(TRoleRightList.TableName,
                lvColumns, lvWhere, out lvRet, lvParams) > 0 && lvRet != null)
            {
                // The primary key is set only when rows came back, so an empty or null table is
                // returned without one.
                SetPrimaryKey(lvRet, TRoleRightList.RightCode);
            }
            return lvRet;
        }

        #endregion


        #region IRoleRightRelationQueryService 成员


        public byte[] QueryRightObjectByRole(long ARoleCode, ref byte[] ASysData)
        {
            byte[] lvRet = null;
            // The error object is fetched before the try block so that the finally block can
            // always hand it to EndTransactSystemData.
            IErrorMsg lvErrorObj = GetErrorObj(ref m_ErrorObj);

            // Paired with EndTransactSystemData in finally, which runs on success and on failure
            // and replaces the caller's ASysData.
            this.BeginTransactSystemData(ASysData);

            try
            {
                // Dispose is called on DataSvc when this block ends, including when an exception
                // is thrown.
                using (DataSvc)
                {
                    ExDataSet lvTable = this.QueryRightObjectByRoleFromDB(ARoleCode);
                    if (lvTable != null)
                    {
                        lvRet = lvTable.Vdata;
                    }
                }
            }
            catch (Exception ex)
            {

                // The exception is not rethrown. It goes into lvErrorObj and the method returns
                // null.
                this.ErrorTransact(ex, ref lvErrorObj);
            }
            finally
            {
                ASysData = this.EndTransactSystemData(lvErrorObj);
            }

            return lvRet;
        }

        public byte[] QueryRoleByRightObject(long ARightObjectCode, ref byte[] ASysData)
        {
            byte[] lvRet = null;
            IErrorMsg lvErrorObj = GetErrorObj(ref m_ErrorObj);

            this.BeginTransactSystemData(ASysData);

            try
            {
                using (DataSvc)
                {
                    // The result is Vdata whenever the table is non-null, even if it has no rows.
                    ExDataTable lvTable = this.QueryRoleByRightObjectFromDB(ARightObjectCode);
                    if (lvTable != null)
                    {
                        lvRet = lvTable.Vdata;
                    }
                }
            }
            catch (Exception ex)
            {

                this.ErrorTransact(ex, ref lvErrorObj);
            }
            finally
            {
                ASysData = this.EndTransactSystemData(lvErrorObj);
            }

            return lvRet;
        }

        #endregion

        #region IBatchCommitChild 成员

        /// <summary>
        /// 处理要提交数据的表名。
        /// </summary>
        public string Name
        {
            // This name is also the one given to m_BatchCommitManager.Init.
            get { return TRoleRightsRelationTable.TableName; }
        }

        public bool BatchAddToDB(DataTable ATable, DataTable AParentTable, ExDataTable AParentIDTable,
            ref ExDataTable ANewIDTable, ref IErrorMsg AErrorObj)
        {
            // Starts as false, so an empty table, or one whose rows all yield no insert fields,
            // returns false.
            bool lvRet = false;

            IDataParameter[] lvParams = null;

            //操作由RowState为Added状态的行的数据集
            foreach (DataRow lvRow in ATable.Rows)
            {
                // Insert parameters are built from the row's fields. A row that yields none is
                // skipped and leaves lvRet unchanged.
                lvParams = DataSvc.GetInsertFields(TRoleRightsRelationTable.TableName, lvRow);

                if (lvParams.Length > 0)
                {
                    //数据插入数据库执行
                    lvRet = DataSvc.Insert(
                        TRoleRightsRelationTable.TableName,
                        lvParams) > 0;

                    // Stops at the first failed insert, leaving the rows before it already
                    // inserted by this loop.
                    if (!lvRet)
                    {
                        break;
                    }
                    else
                    {
                        //保存一份数据库RID,用于修改主表中相应子表的RID信息
                        DataRow lvNewIdRow = ANewIDTable.NewRow();
                        // Maps the row's old RID to the identity the insert produced. The identity
                        // is read in session scope right after the insert, so it belongs to this
                        // row. ANewIDTable must be non-null and have m_OldRID and m_NewRID
                        // columns.
                        lvNewIdRow["m_OldRID"] = lvRow[TRoleRightsRelationTable.RID];
                        lvNewIdRow["m_NewRID"] = DataSvc.GetIdentity(
                            DataSvc.CurrDataBase, TRoleRightsRelationTable.TableName, Identity_Scope.Session);

                        ANewIDTable.Rows.Add(lvNewIdRow);
                    }
                }
            }
            return lvRet;
        }

        public bool BatchRemoveFormDB(DataTable ATable, ref IErrorMsg AErrorObj)
        {
            bool lvRet = false;

            IDataParameter[] lvDBParams = null;

            string lvWhere = string.Format("{0} = ?"
                , TRoleRightsRelationTable.RID);

            // One parameter array is reused for every row, with its value overwritten each time.
            this.DataSvc.CreateDBParameters(1, out lvDBParams);

            foreach (DataRow lvRow in ATable.Rows)
            {
                // The Original version is read because the current values of a deleted DataRow
                // cannot be accessed.
                long lvRID = ExConvert.ToInt64(lvRow[TRoleRightsRelationTable.RID, DataRowVersion.Original]);
                lvDBParams[0].Value = lvRID;

                lvRet = DataSvc.Delete(TRoleRightsRelationTable.TableName, lvWhere, lvDBParams) > 0;
                if (!lvRet)
                {
                    break;
                }
            }

            return lvRet;
        }

        public bool BatchSaveToDB(DataTable ATable, ref IErrorMsg AErrorObj)
        {
            bool lvRet = false;

            string lvWhere = string.Format("{0} = ?"
                , TRoleRightsRelationTable.RID);

            IDataParameter[] lvDbParams = null;
            this.DataSvc.CreateDBParameters(1, out lvDbParams);

            IDataParameter[] lvUpdateParams = null;
            foreach (DataRow lvRow in ATable.Rows)
            {
                // The RID is taken from the row's current version and is used both as the update
                // key and for GetModifiedField.
                long lvRID = ExConvert.ToInt64(lvRow[TRoleRightsRelationTable.RID]);
                lvDbParams[0].Value = lvRID;

                // ATable must be an ExDataTable, or the cast throws InvalidCastException. Rows
                // with no modified fields are skipped, so if every row is skipped the method
                // returns false.
                lvUpdateParams = ((ExDataTable)ATable).GetModifiedField(lvRow, lvRID);

                if (lvUpdateParams.Length > 0)
                {
                    lvRet = DataSvc.Update(TRoleRightsRelationTable.TableName, lvWhere, lvUpdateParams, lvDbParams) > 0;
                    if (!lvRet)
                    {
                        break;
                    }
                }
            }

            return lvRet;
        }

        public void SetCommitData(ExDataTable ATable)
        {
            this.m_BatchCommitManager.SetCommitData(this, ATable);
        }

        public bool BatchAdd(DataTable AParentTable, ExDataTable AParentIDTable,
            out ExDataTable AResultTable, ref IErrorMsg AErrorObj)
        {
            bool lvRet = false;
            AResultTable = null;
            // Passes this object and the parent tables to the batch manager, which assigns
            // AResultTable.
            lvRet = this.m_BatchCommitManager.BatchAdd(this, AParentTable,
                AParentIDTable,
                out AResultTable,
                ref AErrorObj);
            return lvRet;
        }

        public bool BatchRemove(ref IErrorMsg AErrorObj)
        {
            return this.m_BatchCommitManager.BatchRemove(this, ref AErrorObj);
        }

        public bool BatchSave(ref IErrorMsg AErrorObj)
        {
            return this.m_BatchCommitManager.BatchSave(this, ref AErrorObj);
        }

        /// <summary>
        /// Returns a new list on each call, with the role right manager as its only child.
        /// </summary>
        public List<IBatchCommitChild> GetChildBatchCommit()
        {
            List<IBatchCommitChild> lvRet = new List<IBatchCommitChild>();
            lvRet.Add(this.m_RoleRightManager);
            return lvRet;
        }
        #endregion
    }
}
