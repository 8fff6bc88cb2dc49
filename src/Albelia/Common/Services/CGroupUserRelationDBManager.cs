/*
 * Reads and writes rows of the group-user relation table, either through direct queries or as a
 * child in a batch commit. The two internal queries build parameterised filters on the organ code
 * plus either the user group code or the account code. The public query wrappers return the result
 * as Vdata bytes and report errors through the system-data byte array. The batch methods insert,
 * delete or update one row at a time and stop at the first row the database does not accept. The
 * IBatchCommitChild members hand the actual batch work to m_BatchCommitManager, which is set up in
 * InitService with this table's name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;

using quaveTia.Common;
using quaveTia.Common.Interfaces;
using quaveTia.Common.Data;

namespace Albelia.Common.Services
{
    /// <summary>
    /// 与用户组相关的服务
    /// </summary>
    public class CGroupUserRelationDBManager: CBaseDBManager,IGroupUserRelationQueryService,IBatchCommitChild
    {
        /// <summary>
        /// Helper that runs BatchAdd, BatchSave, BatchRemove and SetCommitData on behalf of this
        /// object; it is created empty here and only gets its table name and data access in
        /// InitService.
        /// </summary>
        private CBatchCommitChildManager m_BatchCommitManager;
        public CGroupUserRelationDBManager()
            : base()
        {
            m_BatchCommitManager = new CBatchCommitChildManager();
        }

        //初始化自己的服务
        public override void InitService(IUserInfo AUserInfo, ISysConfigRole ASysConfigRole, IDataAccess ADataAccess)
        {
            base.InitService(AUserInfo, ASysConfigRole, ADataAccess);
            // The helper receives Name and the data access object here, so the batch members
            // should only be used after InitService has run.
            m_BatchCommitManager.Init(Name,DataSvc);
        }
        //从数据库中取得数据
        internal ExDataTable QueryUserByUserGroup(string AOrganCode, long AUserGroupCode)
        {
            ExDataTable Result = null;
            //建立查询过滤条件
            string SQLFilter = string.Format("({0} = ?) and ({1} = ?)",
                        TGroupUserRelation.OrganCode,
                        TGroupUserRelation.UserGroupCode);
            //构造过滤参数
            IDataParameter[] p = null;
            // The placeholders are positional, so p[0] must hold the organ code and p[1] the group
            // code, in the same order as the filter text.
            DataSvc.CreateDBParameters(2, out p);
            p[0].Value = AOrganCode;
            p[1].Value = AUserGroupCode;
            //查询内容
            string SelectFields = "*";
            //查询数据表
            DataSvc.Select(TGroupUserRelation.TableName, SelectFields, SQLFilter, out Result, p);
            return Result;
        }
        //从数据库中取得数据
        internal ExDataTable QueryUserGroupByUser(string AOrganCode, string AccountCode)
        {
            ExDataTable Result = null;
            //建立查询过滤条件
            string SQLFilter = string.Format("({0} = ?) and ({1} = ?)",
                        TGroupUserRelation.OrganCode,
                        TGroupUserRelation.AccountCode);
            //构造过滤参数
            IDataParameter[] p = null;
            // As above, but the second placeholder takes the account code, so this returns every
            // group row for one user within one organ.
            DataSvc.CreateDBParameters(2, out p);
            p[0].Value = AOrganCode;
            p[1].Value = AccountCode;
            //查询内容
            string SelectFields = "*";
            //查询数据表
            DataSvc.Select(TGroupUserRelation.TableName, SelectFields, SQLFilter, out Result, p);
            return Result;
        }
        internal bool Add(DataRow ARow)
        {
            bool Result = false;
            // When CheckMethodParameters rejects the row, the method returns false without
            // touching the database.
            if (CheckMethodParameters(ARow))
            {
                IDataParameter[] Params = null;
                //获取数据
                Params = DataSvc.GetInsertFields(TGroupUserRelation.TableName, ARow);
                // The method returns true only if the row yields insert fields and the insert
                // reports at least one affected row.
                if (Params != null && Params.Length > 0)
                    Result = DataSvc.Insert(TGroupUserRelation.TableName, Params) > 0;
            }
            return Result;
        }
        internal bool Remove(DataRow ARow)
        {
            bool Result = false;
            if (CheckMethodParameters(ARow))
            {
                //设置过滤条件
                string SQLFilter = string.Format("({0} = ?) and ({1} = ?) and ({2} = ?)",
                                TGroupUserRelation.OrganCode,
                                TGroupUserRelation.UserGroupCode,
                                TGroupUserRelation.AccountCode);
                //创建参数
                IDataParameter[] p = null;
                DataSvc.CreateDBParameters(3, out p);
                // The key is read from the Original version because a deleted DataRow has no
                // Current version, and the delete then matches the key as it was loaded even if
                // the row was edited later; a row added in memory has no Original version to read.
                p[0].Value = ARow[TGroupUserRelation.OrganCode, DataRowVersion.Original];
                p[1].Value = ARow[TGroupUserRelation.UserGroupCode, DataRowVersion.Original];
                p[2].Value = ARow[TGroupUserRelation.AccountCode, DataRowVersion.Original];
                //删除数据
                Result = DataSvc.Delete(TGroupUserRelation.TableName, SQLFilter, p) > 0;
            }
            return Result;
        }
        //将传输来的所有数据保存到数据库表中：
        //- 传入参数：
        //      ATable:     要保存的数据
        //      AParentTable:   父表数据，这里不起作用
        //      AParentIDTable:  可以获取父表ID的相关数据
        //- 输出参数：
        //      ANewIDTable    DataTable:  新增加的行(old_RID,new_RID)
        public bool BatchAddToDB(DataTable ATable, DataTable AParentTable, ExDataTable AParentIDTable, ref ExDataTable ANewIDTable, ref IErrorMsg AErrorObj)
        {
            // Result only holds the outcome of the last insert tried, so an empty table, or one
            // where every row is skipped, returns false.
            bool Result = false;
            IDataParameter[] DBParams = null;
            long lastSeqValue;
            string LastSeqValueStr;
            DataRow newRow;
            foreach (DataRow row in ATable.Rows)
            {
                //判断是否允许的操作
                lastSeqValue = 0;
                // Each row gets its own new number from the GroupUserID sequence before it is
                // inserted.
                LastSeqValueStr = DataSvc.MakeSequence(UserSequenceDefine.GroupUserID, "", 0, DBFieldDataType.ftAutoAdd);
                long.TryParse(LastSeqValueStr, out lastSeqValue);
                // If the sequence text does not parse to a positive number, the row is skipped; it
                // is not inserted and not mapped, and Result keeps its earlier value.
                if (lastSeqValue > 0)
                {
                    // The new ID is written into the row before GetInsertFields so that it is part
                    // of the inserted columns.
                    row[TGroupUserRelation.GroupUserID] = lastSeqValue;
                    DBParams = DataSvc.GetInsertFields(TGroupUserRelation.TableName, row);
                    if (DBParams.Length > 0)
                    {
                        Result = DataSvc.Insert(TGroupUserRelation.TableName, DBParams) > 0;
                        // The batch stops at the first failed insert, and rows inserted before it
                        // stay inserted.
                        if (Result == false) break;
                        // ANewIDTable must already have the m_OldRID, m_NewRID and m_ID columns.
                        // For example, a row sent with RID 3 that is stored under identity 57 with
                        // sequence value 12 maps to (3, 57, 12).
                        newRow = ANewIDTable.NewRow();
                        newRow["m_OldRID"] = row[TGroupUserRelation.RID];
                        // The identity is read straight after the insert, with scope isScope, to
                        // get the database RID of the row just added.
                        newRow["m_NewRID"] = DataSvc.GetIdentity(DataSvc.CurrDataBase, TGroupUserRelation.TableName, Identity_Scope.isScope);
                        newRow["m_ID"] = lastSeqValue;
                        ANewIDTable.Rows.Add(newRow);
                    }
                }
            }
            return Result;
        }
        public bool BatchRemoveFormDB(DataTable ATable, ref IErrorMsg AErrorObj)
        {
            bool Result = false;
            string Filter = string.Format("{0} = ?", TGroupUserRelation.RID);
            IDataParameter[] DBParams = null;
            // A single parameter array is reused for every row, and only its value changes from
            // row to row.
            DataSvc.CreateDBParameters(1, out DBParams);
            long RID;
            foreach (DataRow row in ATable.Rows)
            {
                // The Original version is used because these rows are deleted and have no Current
                // values.
                RID = ExConvert.ToInt64(row[TGroupUserRelation.RID, DataRowVersion.Original]);
                DBParams[0].Value = RID;
                Result = DataSvc.Delete(TGroupUserRelation.TableName, Filter, DBParams) > 0;
                // A delete that affects no row ends the loop and returns false, while earlier
                // deletes stay done.
                if (Result == false) break;
            }
            return Result;
        }
        public bool BatchSaveToDB(DataTable ATable, ref IErrorMsg AErrorObj)
        {
            bool Result = false;
            string Filter = string.Format("{0} = ?", TGroupUserRelation.RID);
            IDataParameter[] DBParams = null;
            DataSvc.CreateDBParameters(1, out DBParams);
            IDataParameter[] UpdateFields = null;
            long RID;
            foreach (DataRow row in ATable.Rows)
            {
                // Modified rows still have a Current version, so the RID is read from there.
                RID = ExConvert.ToInt64(row[TGroupUserRelation.RID]);
                DBParams[0].Value = RID;
                // ATable has to be an ExDataTable, because the as-cast gives null otherwise. Rows
                // with no changed fields are skipped and leave Result unchanged, so a table that
                // holds only such rows returns false.
                UpdateFields = (ATable as ExDataTable).GetModifiedField(row, RID);
                if (UpdateFields.Length > 0)
                {
                    Result = DataSvc.Update(TGroupUserRelation.TableName, Filter, UpdateFields, DBParams) > 0;
                    if (Result == false) break;
                }
            }
            return Result;
        }

        #region IBatchCommitChild 成员
        public List<IBatchCommitChild> GetChildBatchCommit()
        {
            // This table has no child tables of its own, so the batch never goes below it.
            return new List<IBatchCommitChild>();
        }
        public string Name
        {
            // The table name is the name this child is registered under when the helper is
            // initialised.
            get { return TGroupUserRelation.TableName; }
        }
        public bool BatchAdd(DataTable AParentTable, ExDataTable AParentIDTable, out ExDataTable AResultTable, ref IErrorMsg AErrorObj)
        {
            AResultTable = null;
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

        #region IGroupUserRelationQueryService 成员

        /// <summary>
        /// The public query follows a fixed order: it gets the error object, starts the system
        /// data, runs the query inside a using block on DataSvc, and ends the system data in the
        /// finally block.
        /// </summary>
        public byte[] QueryUserByUserGroup(string AOrganCode, long AUserGroupCode, ref byte[] ASysData)
        {
            byte[] Result = null;
            ExDataTable Data;
            //接收错误信息
            IErrorMsg ErrorObj = GetErrorObj(ref m_ErrorObj);
            //增加系统数据
            BeginTransactSystemData(ASysData);
            try
            {
                // The using block disposes DataSvc once the query has run.
                using (IDataAccess DAccess = DataSvc)
                {
                    Data = QueryUserByUserGroup(AOrganCode,AUserGroupCode);
                    if (Data != null)
                        Result = Data.Vdata;
                }
            }
            catch (Exception e)
            {
                // Exceptions are not rethrown. They are recorded in ErrorObj, and the caller gets
                // a null result.
                ErrorTransact(e, ref ErrorObj);
            }
            finally
            {
                // Because this runs in finally, ASysData is replaced on success and on error
                // alike, and the caller reads any error from it.
                ASysData = EndTransactSystemData(ErrorObj);
            }
            return Result;
        }

        /// <summary>
        /// AUserCode is matched against the AccountCode column.
        /// </summary>
        public byte[] QueryUserGroupByUser(string AOrganCode, string AUserCode, ref byte[] ASysData)
        {
            byte[] Result = null;
            ExDataTable Data;
            //接收错误信息
            IErrorMsg ErrorObj = GetErrorObj(ref m_ErrorObj);
            //增加系统数据
            BeginTransactSystemData(ASysData);
            try
            {
                using (IDataAccess DAccess = DataSvc)
                {
                    Data = QueryUserGroupByUser(AOrganCode, AUserCode);
                    if (Data != null)
                        Result = Data.Vdata;
                }
            }
            catch (Exception e)
            {
                ErrorTransact(e, ref ErrorObj);
            }
            finally
            {
                ASysData = EndTransactSystemData(ErrorObj);
            }
            return Result;
        }
        #endregion
    }
}
