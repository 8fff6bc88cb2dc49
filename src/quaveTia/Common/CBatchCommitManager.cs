/*
 * Takes a batch packet whose first row carries the master table's change set in column m_1 and an
 * optional child data packet in m_2, and writes it through a master object and its child
 * batch-commit objects. BatchSaveEntry first lets every child save the child packet inside one
 * transaction. It then calls BatchAddMaster, BatchRemoveMaster and BatchSaveMaster in that order,
 * so inserts come before deletions and deletions before updates. Each stage runs its database work
 * in transactions of its own through DataSvc, gathers transaction errors in a local CErrorMsg and
 * merges them into the caller's AErrorObj. Only the add stage produces output, and that result
 * replaces the caller's packet.
 */
using System;
using System.Data;
using System.Collections.Generic;
using quaveTia.Common.Interfaces;
using quaveTia.Common.Data;
namespace quaveTia.Common
{
    /// <summary>
    /// 批量提交管理者
    /// </summary>
    public class CBatchCommitManager : CBaseBatchCommit
    {

        /// <summary>
        /// Returns without doing anything when AData fails CheckMethodParameters or unpacks to no
        /// rows. The child pass runs only when the packet has an m_2 column whose first-row value
        /// is not DBNull and the master returns a non-null child list. Every child receives the
        /// same deserialized child table, the loop stops at the first BatchSave that fails, and the
        /// pass commits or rolls back as one transaction. The master stages below run whether or
        /// not that pass succeeded.
        /// </summary>
        public void BatchSaveEntry(quaveTia.Common.Interfaces.IBatchCommitMaster AMasterObject, quaveTia.Common.Interfaces.IBatchCommitChild AChildObject, ref byte[] AData, ref IErrorMsg AErrorObj)
        {
            IErrorMsg AErrorManagerObj = new CErrorMsg();
            if (CCommonOperation.CheckMethodParameters(AData))
            {
                ExDataTable ADataTable = new ExDataTable();
                ADataTable.Vdata = AData;
                if (ADataTable.Rows.Count > 0)
                {
                    DataRow ARow = ADataTable.Rows[0];

                    ExDataTable AMasterTable = new ExDataTable();
                    // Filled from the m_1 value through Delta; the add, remove and save stages
                    // each pick their rows from this table by DataRowState.
                    AMasterTable.Delta = ExConvert.ToBytes(ARow["m_1"]);

                    byte[] AChildData = null;
                    List<IBatchCommitChild> AChildList = AMasterObject.GetChildBatchCommit();
                    if (ADataTable.Columns.Contains("m_2"))
                    {
                        

                        if (ARow["m_2"] != DBNull.Value)
                        {
                            AChildData = ExConvert.ToBytes(ARow["m_2"]);

                            ExDataTable AChildTable = new ExDataTable();
                            AChildTable.Vdata = AChildData;

                            if (AChildList != null)
                            {
                                bool IsOK = false;
                                try
                                {

                                    // Child save errors are written into AErrorObj by BatchSave,
                                    // while failures of the transaction calls land in
                                    // AErrorManagerObj; the finally block joins the two.
                                    DataSvc.BeginTrans(ref AErrorManagerObj);
                                    if (AErrorManagerObj.IsOK)
                                    {
                                        foreach (IBatchCommitChild AChild in AChildList)
                                        {
                                            AChild.SetCommitData(AChildTable);
                                            IsOK = AChild.BatchSave(ref AErrorObj);
                                            if (!IsOK)
                                            {
                                                break;
                                            }
                                        }

                                        if (IsOK)
                                        {
                                            // A failed commit takes the same rollback path as a
                                            // failed child save.
                                            DataSvc.CommitAndReserveService(ref AErrorManagerObj);
                                            if (!AErrorManagerObj.IsOK)
                                            {
                                                RollBack(null, ref AErrorManagerObj);
                                            }
                                        }
                                        else
                                        {
                                            RollBack(null, ref AErrorManagerObj);
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // Any exception from a child or from the data service rolls
                                    // back the child transaction and is recorded through
                                    // ErrorTransact before the merge in finally.
                                    RollBack(null, ref AErrorManagerObj);
                                    ErrorTransact(ex, ref AErrorManagerObj);
                                }
                                finally
                                {
                                    AErrorObj = m_ErrorManager.MergeError(AErrorManagerObj, AErrorObj);
                                }
                            }
                        }
                    }

                    // Overwrites the caller's request packet with the add stage's result, a table
                    // whose row, when the add stage succeeds, holds the packed new-ID table in m_1
                    // and the per-child ID results in m_2.
                    AData = BatchAddMaster(AMasterObject, AMasterTable, AChildData, ref AErrorObj);
                    // Deletions run after inserts and before updates; inside BatchRemoveMaster the
                    // children remove before the master rows do.
                    BatchRemoveMaster(AMasterObject, AMasterTable, ref AErrorObj);

                    BatchSaveMaster(AMasterObject, AMasterTable, ref AErrorObj);


                }

            }
        }


        /// <summary>
        /// 批量提价主表数据增加的数据
        /// </summary>
        /// <param name="ATable"></param>
        /// <param name="AErrorObj"></param>
        /// <returns></returns>
        protected virtual byte[] BatchAddMaster(IBatchCommitMaster AMasterObject, DataTable ATable, byte[] AChildData, ref IErrorMsg AErrorObj)
        {
            // Works in two transactions. The first stores the master's added rows through
            // BatchAddToDB, which fills ANewIDTable with their new IDs. The second stores the
            // children's added rows through BatchAddChildData, which fills AChildResultTable, and
            // it runs only if the first stage succeeded or had nothing to add. The returned packet
            // is always AResultTable's; a row is added to it only after the child commit succeeds.
            ExDataTable ANewIDTable = GetNewIDSchema("NewIDFieldDefine");
            ExDataTable AResultTable = GetResultTableSchema();
            ExDataTable AChildResultTable = GetChildResultTableSchema();

            IErrorMsg AErrorManagerObj = new CErrorMsg();
            DataTable AAddTable = null;
            try
            {
                bool IsOK = false;

                if (ATable != null)
                {
                    // GetChanges returns null when no row is in the Added state, and the check
                    // below treats that the same as an empty result.
                    AAddTable = ATable.GetChanges(DataRowState.Added);

                    if (AAddTable != null && AAddTable.Rows.Count > 0)
                    {
                        DataSvc.BeginTrans(ref AErrorManagerObj);
                        if (AErrorManagerObj.IsOK)
                        {
                            IsOK = AMasterObject.BatchAddToDB(AAddTable, ref ANewIDTable, ref AErrorObj);
                            if (IsOK)
                            {
                                DataSvc.CommitAndReserveService(ref AErrorManagerObj);
                                if (AErrorManagerObj.IsOK)
                                {
                                    // AcceptChanges marks the new-ID rows unchanged only once the
                                    // master insert has been committed.
                                    ANewIDTable.AcceptChanges();
                                }
                                else
                                {
                                    // On a failed insert or commit both ID tables are emptied so
                                    // that no IDs from the failed insert go back to the caller.
                                    ClearResultTable(ANewIDTable, AChildResultTable);
                                    RollBack(null, ref AErrorManagerObj);
                                }
                            }
                            else
                            {
                                ClearResultTable(ANewIDTable, AChildResultTable);
                                RollBack(null, ref AErrorManagerObj);
                            }
                        }
                    }
                    else
                    {
                        IsOK = true;
                    }
                }
                else
                {
                    IsOK = true;
                }

                //以下是批量提交里面嵌入的数据
                if (IsOK)
                {
                    DataSvc.BeginTrans(ref AErrorManagerObj);
                    if (AErrorManagerObj.IsOK)
                    {
                        // AAddTable is null both when ATable is null and when it has no added
                        // rows; in either case the children still run, with null parent and ID
                        // tables.
                        if (AAddTable == null)
                        {
                            IsOK = BatchAddChildData(AMasterObject, null, null, ref AChildResultTable, ref AErrorObj);
                        }
                        else
                        {
                            IsOK = BatchAddChildData(AMasterObject, AAddTable, ANewIDTable, ref AChildResultTable, ref AErrorObj);
                        }


                        if (IsOK)
                        {
                            DataSvc.CommitAndReserveService(ref AErrorManagerObj);
                            if (AErrorManagerObj.IsOK)
                            {
                                // Example: one master insert and two children give a result row
                                // with m_1 set to the packed new-ID table and m_2 set to a two-row
                                // child table, one row per child name.
                                DataRow ANewRow = AResultTable.NewRow();
                                if (ANewIDTable != null)
                                {
                                    ANewRow["m_1"] = ANewIDTable.Vdata;
                                }
                                if (AChildResultTable != null)
                                {
                                    ANewRow["m_2"] = AChildResultTable.Vdata;
                                }
                                AResultTable.Rows.Add(ANewRow);
                                AResultTable.AcceptChanges();
                            }
                        }
                        else
                        {
                            RollBack(null, ref AErrorManagerObj);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception here cancels through CancelTrans rather than RollBack and is
                // recorded by ErrorTransact; the finally merge still runs and the result packet is
                // still returned.
                DataSvc.CancelTrans(ref AErrorManagerObj);
                ErrorTransact(ex, ref AErrorManagerObj);
            }
            finally
            {
                AErrorObj = m_ErrorManager.MergeError(AErrorManagerObj, AErrorObj);
            }
            return AResultTable.Vdata;
        }


        /// <summary>
        /// Removes all rows from both tables; both arguments must be non-null because Clear is
        /// called on each.
        /// </summary>
        private void ClearResultTable(ExDataTable AParentTable, ExDataTable AChildTable)
        {
            AParentTable.Clear();
            AChildTable.Clear();
        }




        /// <summary>
        /// 批量提交子表新增的数据
        /// </summary>
        /// <param name="AParentTable"></param>
        /// <param name="AParentIDTable"></param>
        /// <param name="AErrorObj"></param>
        /// <returns></returns>
        private bool BatchAddChildData(IBatchCommitMaster AMasterObject, DataTable AParentTable, ExDataTable AParentIDTable, ref ExDataTable AChildResultTable, ref IErrorMsg AErrorObj)
        {
            // Calls BatchAdd on each child in list order, passing the added master rows and their
            // new IDs. Each successful child gets one result row, with its Name in m_1 and its
            // packed ID table in m_2. The loop stops at the first failing child and returns false,
            // and rows already written for earlier children stay in AChildResultTable. A null or
            // empty child list counts as success.
            bool IsOK = false;
            List<IBatchCommitChild> AChildList = AMasterObject.GetChildBatchCommit();
            ExDataTable AChildAIDTable = null;
            if (AChildList != null && AChildList.Count > 0)
            {
                foreach (IBatchCommitChild AChild in AChildList)
                {
                    if (AChild.BatchAdd(AParentTable, AParentIDTable, out AChildAIDTable, ref AErrorObj) == false)
                    {
                        IsOK = false;
                        break;
                    }

                    DataRow ANewRow = AChildResultTable.NewRow();
                    ANewRow["m_1"] = AChild.Name;
                    ANewRow["m_2"] = AChildAIDTable.Vdata;
                    AChildResultTable.Rows.Add(ANewRow);
                    IsOK = true;
                }
            }
            else
            {
                IsOK = true;
            }
            return IsOK;
        }



        /// <summary>
        /// 批量提交删除数据
        /// </summary>
        /// <param name="AMasterObject"></param>
        /// <param name="ATable"></param>
        /// <param name="AErrorObj"></param>
        protected virtual void BatchRemoveMaster(quaveTia.Common.Interfaces.IBatchCommitMaster AMasterObject, DataTable ATable, ref IErrorMsg AErrorObj)
        {
            // Runs deletions child-first: each child's BatchRemove, then the master's deleted rows
            // through BatchRemoveFormDB in a transaction of their own. A failing child rolls back
            // only its own transaction; the remaining children and the master deletion still run.
            IErrorMsg AErrorManagerObj = new CErrorMsg();
            bool IsOK = false;
            if (AErrorManagerObj.IsOK)
            {
                try
                {
                    List<IBatchCommitChild> AChildList = AMasterObject.GetChildBatchCommit();
                    if (AChildList != null)
                    {
                        foreach (IBatchCommitChild AChild in AChildList)
                        {

                            DataSvc.BeginTrans(ref AErrorManagerObj);//批量提交子对象的删除操作作为一个单独的数据库事务保存
                            if (AErrorManagerObj.IsOK)
                            {


                                IsOK = AChild.BatchRemove(ref AErrorObj);
                                if (IsOK)
                                {
                                    DataSvc.CommitAndReserveService(ref AErrorManagerObj);
                                    if (!AErrorManagerObj.IsOK)
                                    {
                                        RollBack(null, ref AErrorManagerObj);
                                    }
                                }
                                else
                                {
                                    RollBack(null, ref AErrorManagerObj);
                                }
                            }

                        }

                    }
                    else
                    {
                        IsOK = true;
                    }

                    AErrorObj = m_ErrorManager.MergeError(AErrorManagerObj, AErrorObj);
                    if (ATable != null)
                    {
                        // Clearing after the merge means the master stage's BeginTrans check
                        // reflects only its own outcome and not earlier child failures.
                        m_ErrorManager.ClearAllError(ref AErrorManagerObj);

                        // GetChanges keeps these rows in the Deleted state, so BatchRemoveFormDB
                        // receives them as deletions; a null or empty result opens no transaction.
                        DataTable ADeleteTable = ATable.GetChanges(DataRowState.Deleted);
                        if (ADeleteTable != null && ADeleteTable.Rows.Count > 0)
                        {
                            DataSvc.BeginTrans(ref AErrorManagerObj);
                            if (AErrorManagerObj.IsOK)
                            {
                                IsOK = AMasterObject.BatchRemoveFormDB(ADeleteTable, ref AErrorObj);
                                if (IsOK)
                                {
                                    DataSvc.CommitAndReserveService(ref AErrorManagerObj);
                                    if (!AErrorManagerObj.IsOK)
                                    {
                                        RollBack(null, ref AErrorManagerObj);
                                    }
                                }
                                else
                                {
                                    RollBack(null, ref AErrorManagerObj);
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // An exception from any stage here rolls back the current transaction and is
                    // recorded through ErrorTransact.
                    RollBack(null, ref AErrorManagerObj);
                    ErrorTransact(ex, ref AErrorManagerObj);
                }
                finally
                {
                    AErrorObj = m_ErrorManager.MergeError(AErrorManagerObj, AErrorObj);
                }
            }
        }




        /// <summary>
        /// 批量提交修改数据
        /// </summary>
        /// <param name="AMasterObject"></param>
        /// <param name="ATable"></param>
        /// <param name="AErrorObj"></param>
        protected virtual void BatchSaveMaster(IBatchCommitMaster AMasterObject, DataTable ATable, ref IErrorMsg AErrorObj)
        {
            // Opens its transaction before checking for work, so each path that saves nothing
            // (null ATable or no modified rows) rolls it back rather than leaving it open.
            // Modified rows go to BatchSaveToDB together with the ModifiedFields property read
            // from the full table.
            IErrorMsg AErrorManagerObj = new CErrorMsg();
            DataSvc.BeginTrans(ref AErrorManagerObj);
            if (AErrorManagerObj.IsOK)
            {
                try
                {
                    if (ATable != null)
                    {
                        DataTable AModifiedTable = ATable.GetChanges(DataRowState.Modified);

                        if (AModifiedTable != null && AModifiedTable.Rows.Count > 0)
                        {
                            // Both casts require ExDataTable instances. The changed-field
                            // information is attached to the modified-rows table so that
                            // BatchSaveToDB receives it with the rows.
                            byte[] ModifiedFields = ((ExDataTable)ATable).GetDataPropertyValue("ModifiedFields");
                            ((ExDataTable)AModifiedTable).AddProperty("ModifiedFields", ModifiedFields);
                            if (AModifiedTable != null && AModifiedTable.Rows.Count > 0)
                            {
                                if (AMasterObject.BatchSaveToDB(AModifiedTable, ref AErrorObj))
                                {
                                    DataSvc.CommitAndReserveService(ref AErrorManagerObj);
                                    if (!AErrorManagerObj.IsOK)
                                    {
                                        RollBack(null, ref AErrorManagerObj);
                                    }
                                }
                                else
                                {
                                    RollBack(null, ref AErrorManagerObj);
                                }
                            }
                            else
                            {
                                RollBack(null, ref AErrorManagerObj);
                            }

                        }
                        else
                        {
                            RollBack(null, ref AErrorManagerObj);
                        }
                    }
                    else
                    {
                        RollBack(null, ref AErrorManagerObj);
                    }
                }
                catch (Exception ex)
                {
                    RollBack(null, ref AErrorManagerObj);
                    ErrorTransact(ex, ref AErrorManagerObj);
                }
                finally
                {
                    AErrorObj = m_ErrorManager.MergeError(AErrorManagerObj, AErrorObj);
                }
            }
        }



        /// <summary>
        /// Stores the data-access object in m_DataSvc, replacing any stored earlier.
        /// </summary>
        public void Init(IDataAccess ADataSvc)
        {
            m_DataSvc = ADataSvc;
        }

    }
}
