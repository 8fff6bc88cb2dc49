/*
 * Reads and writes the right list table. QueryRightByObject returns the rights under one right
 * object code as Vdata bytes inside a session wrapper that rewrites ASysData. The public
 * parameterless QueryRightListFromDB returns the whole table with no such wrapper. On batch insert
 * each row first draws a new right code from a sequence, is then inserted, and its old RID, new
 * RID and drawn code are recorded together; deletes and updates go by RID. The public batch entry
 * points hand this instance to a CBatchCommitChildManager set up in InitService.
 */
using System;
using System.Collections.Generic;
using quaveTia.Common;
using quaveTia.Common.Data;
using quaveTia.Common.Interfaces;
using System.Data;


namespace Albelia.Common.Services
{
    public class CRightDBManager : CBaseDBManager, IRightQueryService, IService, IBatchCommitChild
    {
        /// <summary>
        /// Created in the constructor and bound in InitService to this table's name and data
        /// access.
        /// </summary>
        private CBatchCommitChildManager m_BatchCommitManager;

        public CRightDBManager()
        {
            m_BatchCommitManager = new CBatchCommitChildManager();
        }


        public override void InitService(IUserInfo AUserInfo, ISysConfigRole ASysConfigRole, IDataAccess ADataAccess)
        {
            base.InitService(AUserInfo, ASysConfigRole, ADataAccess);
            // Must follow base.InitService, because the manager is handed this.DataSvc as it
            // stands once the base is initialised.
            m_BatchCommitManager.Init(this.Name, this.DataSvc);
        }

        /// <summary>
        /// Private overload used by QueryRightByObject; selects every column of the rows whose
        /// right object code equals the parameter.
        /// </summary>
        private ExDataTable QueryRightListFromDB(long ARightObjectCode)
        {
            ExDataTable vTable = null;
            string vWhere = string.Format("({0} = ?) ", TRightListTable.RightObjectCode);
            IDataParameter[] vParams = null;
            this.DataSvc.CreateDBParameters(1, out vParams);
            vParams[0].Value = ARightObjectCode;

            string vFieldsStr = "*";
            this.DataSvc.Select(TRightListTable.TableName, vFieldsStr, vWhere, out vTable, vParams);
            return vTable;
        }

        #region 业务逻辑方法
        /// <summary>
        /// Selects the whole table, with an empty WHERE and no parameters. Exceptions are not
        /// caught here and DataSvc is not disposed, so both are left to the caller.
        /// </summary>
        public ExDataTable QueryRightListFromDB()
        {
            ExDataTable vTable = null;
 
            string vWhere = string.Empty;
            IDataParameter[] vParams = null;


            string vFieldsStr = "*";
            long vValue = this.DataSvc.Select(TRightListTable.TableName, vFieldsStr, vWhere, out vTable, vParams);

            // The table is named only when Select returns a positive value, so later code can find
            // it by TRightListTable.TableName; otherwise the name stays as Select left it.
            if(vValue > 0)
            {
                vTable.TableName = TRightListTable.TableName;
            }
            return vTable;
        }

        /// <summary>
        /// 查询数据库中某一个指定的权限对象下权限列表的数据
        /// </summary>
        /// <param name="ARightObjectCode">权限对象编码</param>
        /// <param name="ASysData">会话ID</param>
        /// <returns></returns>
        public byte[] QueryRightByObject(long ARightObjectCode,ref byte[] ASysData)
        {
            byte[] result = null;
            // The error object exists before the session data is loaded, so the catch and the
            // finally can both use it.
            IErrorMsg vErrorMsg = this.GetErrorObj(ref m_ErrorObj);
            this.BeginTransactSystemData(ASysData);
            try
            {
                try
                {
                    // Disposes the data access object held in DataSvc when the block ends, whether
                    // or not the query throws.
                    using (IDataAccess vDataAccess = this.DataSvc)
                    {
                        ExDataTable vTable = QueryRightListFromDB(ARightObjectCode);
                        if (vTable != null)
                        {
                            result = vTable.Vdata;
                        }
                    }
                }
                catch (Exception e)
                {
                    // A failure is recorded into vErrorMsg instead of being rethrown, so result
                    // stays null.
                    this.ErrorTransact(e, ref vErrorMsg);
                }
            }
            finally
            {
                // Runs on success and failure alike, replacing ASysData with session data built
                // from vErrorMsg.
                ASysData = this.EndTransactSystemData(vErrorMsg);
            }
            return result;
        }
        #endregion

        #region IBatchCommitChild 成员

        /// <summary>
        /// For each row, draws a new ID from the RightID sequence, writes it into the row's right
        /// code column, inserts the row and records m_OldRID, m_NewRID and m_ID in ANewIDTable,
        /// which must define all three columns. A sequence value that does not parse, or parses to
        /// 0, ends the loop with false. Rows with no insert fields are skipped, though their right
        /// code has already been written. An empty table returns false.
        /// </summary>
        public bool BatchAddToDB(DataTable ATable, DataTable AParentTable, ExDataTable AParentIDTable, ref ExDataTable ANewIDTable, ref IErrorMsg AErrorObj)
        {
            bool result = false;
            IDataParameter[] vParams = null;
            long vID = 0;
            string vIdentity;
            DataRow vNewRow;
            foreach (DataRow vRow in ATable.Rows)
            {
                vID = 0;
                vIdentity = this.DataSvc.MakeSequence(UserSequenceDefine.RightID, string.Empty);
                // TryParse leaves vID at 0 on failure, so a non-numeric sequence string and a
                // literal 0 are both caught by the check below; e.g. "1045" gives 1045 and
                // proceeds, while "abc" gives 0 and stops.
                long.TryParse(vIdentity, out vID);
                if (vID == 0)
                {
                    //获取ID失败
                    result = false;
                    break;
                }
                else
                {
                    // Set before GetInsertFields so that the new code is among the inserted
                    // values.
                    vRow[TRightListTable.RightCode] = vID;
                    vParams = this.DataSvc.GetInsertFields(TRightListTable.TableName, vRow);
                    if (vParams.Length > 0)
                    {
                        result = this.DataSvc.Insert(TRightListTable.TableName, vParams) >= 1;
                        if (!result)
                        {
                            break;
                        }
                        else
                        {
                            vNewRow = ANewIDTable.NewRow();
                            vNewRow["m_OldRID"] = vRow[TRightListTable.RID];
                            // Read right after this row's insert, so the identity belongs to it.
                            // m_ID carries the sequence code back to the caller; e.g. old RID 3,
                            // new RID 57, m_ID 1045.
                            vNewRow["m_NewRID"] = this.DataSvc.GetIdentity(DataSvc.CurrDataBase, TRightListTable.TableName, Identity_Scope.Scope_Identity);
                            vNewRow["m_ID"] = vID;
                            ANewIDTable.Rows.Add(vNewRow);
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Deletes each row by RID and stops at the first delete that removes nothing; an empty
        /// table returns false.
        /// </summary>
        public bool BatchRemoveFormDB(DataTable ATable, ref IErrorMsg AErrorObj)
        {
            bool result = false;
            string vWhere = string.Format("{0} = ?", TRightListTable.RID);
            IDataParameter[] vParams = null;
            this.DataSvc.CreateDBParameters(1, out vParams);
            long vRID;
            foreach (DataRow vRow in ATable.Rows)
            {
                // The Original version is read because a DataRow marked deleted throws on access
                // to its current values.
                vRID = quaveTia.Common.ExConvert.ToInt64(vRow[TRightListTable.RID, DataRowVersion.Original]);
                vParams[0].Value = vRID;
                result = this.DataSvc.Delete(TRightListTable.TableName, vWhere, vParams) >= 1;
                if (!result)
                {
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Updates each row by RID with only the changed columns from GetModifiedField; unchanged
        /// rows are skipped. ATable must be an ExDataTable, or the cast throws. The loop stops at
        /// the first update that affects no row.
        /// </summary>
        public bool BatchSaveToDB(DataTable ATable, ref IErrorMsg AErrorObj)
        {
            bool result = false;
            string vWhere = string.Format("{0} = ?", TRightListTable.RID);

            IDataParameter[] vWhereParams = null;
            this.DataSvc.CreateDBParameters(1, out vWhereParams);

            IDataParameter[] vParams = null;
            long vRID;
            foreach (DataRow vRow in ATable.Rows)
            {
                vRID = quaveTia.Common.ExConvert.ToInt64(vRow[TRightListTable.RID]);
                vWhereParams[0].Value = vRID;
                vParams = ((ExDataTable)ATable).GetModifiedField(vRow, vRID);

                if (vParams.Length > 0)
                {
                    result = this.DataSvc.Update(TRightListTable.TableName, vWhere, vParams, vWhereParams) >= 1;
                    if (!result)
                    {
                        break;
                    }
                }
            }
            return result;
        }

        #endregion

        #region IBatchCommitChild 成员


        public bool BatchAdd(DataTable AParentTable, ExDataTable AParentIDTable, out ExDataTable AResultTable, ref IErrorMsg AErrorObj)
        {
            AResultTable = null;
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

        public List<IBatchCommitChild> GetChildBatchCommit()
        {
            // An empty list: the right list has no child tables to commit.
            return new List<IBatchCommitChild>();
        }

        public string Name
        {
            // Also serves as the name InitService gives the manager.
            get { return TRightListTable.TableName; }
        }

        public void SetCommitData(ExDataTable ATable)
        {
            m_BatchCommitManager.SetCommitData(this, ATable);
        }

        #endregion
    }
}
