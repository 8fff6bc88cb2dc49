/*
 * Stores and reads statistic detail rows in T_StatDetail, and exchanges them with callers as
 * packed ExDataTable byte arrays. The public Add, BatchSave, Remove and Save methods unpack the
 * request and call one of the private batch writers. They wrap that work in
 * BeginTransactSystemData and EndTransactSystemData, so the error state returns in ASysData. The
 * internal BatchSaveEntry overloads serve CStatSortManager: they unwrap the item table from column
 * m_1, can point items at newly created category IDs, and then run BatchSaveItem, which applies
 * adds, then modifications, then deletions. Each batch writer runs its rows in one transaction of
 * its own and cancels it at the first row that fails.
 */
using quaveTia.Common;
using quaveTia.Common.Data;
using System;
using System.Data;

namespace Albelia.PartPlatform.Services
{
    /// <summary>
    /// 统计项操作服务
    /// </summary>
    public class CStatItemManager : CBaseDBManager, Common.Interfaces.ILocalStatItemService, Common.Interfaces.ILocalStatItemQueryService
    {
        public CStatItemManager()
        {
            m_IsOutputLog = false;
        }

        /// <summary>
        /// Inserts every row of ATable into T_StatDetail in one transaction. Only after the commit
        /// succeeds does ANewIDTable return one mapping row per insert, holding the client m_rid,
        /// the new identity, the row's m_statsort_id as m_ParentID and the generated
        /// m_statdetail_id as m_ID. A table that fails the parameter check returns false without
        /// raising, and an empty one raises "Need data.".
        /// </summary>
        private bool BatchAddToDB(DataTable ATable, out ExDataTable ANewIDTable, ref IErrorMsg AErrorObj)
        {
            bool vResult = false;
            ANewIDTable = null;
            ExDataTable vNewIDTable = null;

            if (CCommonOperation.CheckMethodParameters(ATable))
            {
                IDataParameter[] vParams = null;
                IDataParameter vParam = null;
                // Four parameters are created once and refilled for each row, in the order Insert
                // receives them.
                DataSvc.CreateDBParameters(4, out vParams);

                if (ATable.Rows.Count > 0)
                {
                    // When BeginTrans fails, no row is written, no cancel is issued, and vResult
                    // stays false.
                    DataSvc.BeginTrans(ref AErrorObj);
                    if (AErrorObj.IsOK)
                    {
                        vNewIDTable = GetNewIDSchema("NewIDFieldDefine");
                        foreach (DataRow vRow in ATable.Rows)
                        {
                            // This one sequence value is both the stored m_statdetail_id and the
                            // mapping's m_ID, so it must be fetched only once per row.
                            string vNewID = DataSvc.MakeSequence(53, "", 6, DBFieldDataType.ftString);
                            vParam = vParams[0];
                            vParam.ParameterName = "m_statdetail_id";
                            vParam.DbType = DbType.String;
                            vParam.Value = vNewID;

                            vParam = vParams[1];
                            SetValue("m_statsort_id", DbType.String, vRow, ref vParam);

                            vParam = vParams[2];
                            SetValue("m_name", DbType.String, vRow, ref vParam);

                            vParam = vParams[3];
                            SetValue("m_remark", DbType.String, vRow, ref vParam);

                            // A row that inserts nothing stops the loop, and any mapping rows
                            // gathered so far are never returned.
                            vResult = DataSvc.Insert("T_StatDetail", vParams, ref AErrorObj) > 0;
                            if (!vResult)
                            {
                                break;
                            }

                            DataRow vNewIDRow = vNewIDTable.NewRow();
                            vNewIDRow["m_OldRID"] = vRow["m_rid"].ToString();
                            // The identity is read right after this row's insert and before the
                            // next one, so it pairs with this row's m_rid.
                            vNewIDRow["m_NewRID"] = DataSvc.GetIdentity(EDatabaseName.Albelia_PartPlatform, "T_StatDetail", Identity_Scope.Session);
                            vNewIDRow["m_ParentID"] = vRow["m_statsort_id"];
                            vNewIDRow["m_ID"] = vNewID;
                            vNewIDTable.Rows.Add(vNewIDRow);
                        }

                        // With at least one row, vResult here is true only if every insert
                        // succeeded, because the loop breaks on the first failure.
                        if (vResult)
                        {
                            DataSvc.CommitAndReserveService(ref AErrorObj);
                            if (AErrorObj.IsOK)
                            {
                                vNewIDTable.AcceptChanges();
                                ANewIDTable = vNewIDTable;
                            }
                            else
                            {
                                DataSvc.CancelTrans(ref AErrorObj);
                                vResult = false;
                            }
                        }
                        else
                        {
                            DataSvc.CancelTrans(ref AErrorObj);
                        }
                    }
                }
                else
                {
                    m_ErrorManager.RaiseException("Need data.");
                }
            }
            return vResult;
        }

        /// <summary>
        /// Updates T_StatDetail for the rows of ATable whose state is Modified, matching each on
        /// m_rid and writing only the fields GetModifiedField returns for that row. ATable must be
        /// an ExDataTable because of the cast below. When no row is modified, the method returns
        /// true without opening a transaction, which keeps BatchSaveItem's combined result intact.
        /// </summary>
        private bool BatchSaveToDB(DataTable ATable, ref IErrorMsg AErrorObj)
        {
            bool vResult = false;

            if (CCommonOperation.CheckMethodParameters(ATable))
            {
                // An empty filter and sort with ModifiedCurrent returns the current version of
                // each modified row and skips Added, Deleted and Unchanged rows, so whole tables
                // can be passed in.
                DataRow[] vRows = ATable.Select("", "", DataViewRowState.ModifiedCurrent);
                if (vRows != null && vRows.Length > 0)
                {
                    // The ? is a positional placeholder filled from vParams[0].
                    string vCondition = string.Format("{0} = ?", "m_rid");
                    IDataParameter[] vParams = null;
                    IDataParameter[] vFieldParams = null;
                    DataSvc.CreateDBParameters(1, out vParams);

                    DataSvc.BeginTrans(ref AErrorObj);
                    if (AErrorObj.IsOK)
                    {
                        foreach (DataRow vRow in vRows)
                        {
                            Int64 vRecIDValue = ExConvert.ToInt64(vRow["m_rid"]);
                            vFieldParams = ((ExDataTable)ATable).GetModifiedField(vRow, vRecIDValue);
                            vParams[0].Value = vRow["m_rid"];
                            // An update that touches no row counts as a failure and cancels the
                            // whole batch.
                            vResult = DataSvc.Update("T_StatDetail", vCondition, vFieldParams, vParams, ref AErrorObj) > 0;
                            if (!vResult)
                            {
                                break;
                            }
                        }

                        if (vResult)
                        {
                            DataSvc.CommitAndReserveService(ref AErrorObj);
                            if (!AErrorObj.IsOK)
                            {
                                DataSvc.CancelTrans(ref AErrorObj);
                                vResult = false;
                            }
                        }
                        else
                        {
                            DataSvc.CancelTrans(ref AErrorObj);
                        }
                    }
                }
                else
                {
                    vResult = true;
                }
            }
            else
            {
                m_ErrorManager.RaiseException("Data is null");
            }
            return vResult;
        }

        /// <summary>
        /// Deletes T_StatDetail rows by m_rid in one transaction. The first delete that removes
        /// nothing cancels every delete in the batch.
        /// </summary>
        private bool BatchRemoveFormDB(DataTable ATable, ref IErrorMsg AErrorObj)
        {
            bool vResult = false;

            if (CCommonOperation.CheckMethodParameters(ATable))
            {
                if (ATable.Rows.Count > 0)
                {
                    DataSvc.BeginTrans(ref AErrorObj);
                    if (AErrorObj.IsOK)
                    {
                        string vCondition = string.Format("{0} = ?", "m_rid");
                        IDataParameter[] vParams = null;
                        DataSvc.CreateDBParameters(1, out vParams);

                        foreach (DataRow vRow in ATable.Rows)
                        {
                            // Deleted rows keep only their Original version, and reading the
                            // Current version of a deleted row throws, so m_rid is read from
                            // Original.
                            vParams[0].Value = vRow["m_rid", DataRowVersion.Original];
                            vResult = DataSvc.Delete("T_StatDetail", vCondition, vParams, ref AErrorObj) > 0;
                            if (!vResult)
                            {
                                break;
                            }
                        }

                        if (vResult)
                        {
                            DataSvc.CommitAndReserveService(ref AErrorObj);
                            if (!AErrorObj.IsOK)
                            {
                                DataSvc.CancelTrans(ref AErrorObj);
                                vResult = false;
                            }
                        }
                        else
                        {
                            DataSvc.CancelTrans(ref AErrorObj);
                        }
                    }
                }
                else
                {
                    m_ErrorManager.RaiseException("Need data.");
                }
            }
            else
            {
                m_ErrorManager.RaiseException("Data is null.");
            }
            return vResult;
        }

        /// <summary>
        /// Unpacks a one-row wrapper whose m_1 column holds the packed item table, and saves that
        /// table through BatchSaveItem. On return, AData holds BatchSaveItem's reply, which is null
        /// when no row was added.
        /// </summary>
        internal bool BatchSaveEntry(ref byte[] AData, ref IErrorMsg AErrorObj)
        {
            bool vResult = false;

            if (CCommonOperation.CheckMethodParameters(AData))
            {
                // The data access object is disposed when this block ends, after all save steps
                // have run on it.
                using (IDataAccess vSelfDataSvc = DataSvc)
                {
                    ExDataTable vTempTable = new ExDataTable();
                    vTempTable.Vdata = AData;
                    // Cleared right after unpacking, so an empty request or an exception leaves
                    // the caller with null.
                    AData = null;
                    if (vTempTable.Rows.Count > 0)
                    {
                        ExDataTable vTempTable2 = new ExDataTable();
                        vTempTable2.Vdata = ExConvert.ToBytes(vTempTable.Rows[0]["m_1"]);
                        vResult = BatchSaveItem(vTempTable2, out AData, ref AErrorObj);
                    }
                    else
                    {
                        m_ErrorManager.RaiseException("Need data.");
                    }
                }
            }
            else
            {
                m_ErrorManager.RaiseException("Data is null.");
            }
            return vResult;
        }

        /// <summary>
        /// Works like the other overload, but first rewrites each item's m_statsort_id from a
        /// category's old client ID to the ID just generated for it, using the m_OldID and m_NewID
        /// pairs in AParentIDTable. For example, with the pair -1 and 105, every item whose
        /// m_statsort_id is -1 is stored under 105.
        /// </summary>
        internal bool BatchSaveEntry(ExDataTable AParentIDTable, ref byte[] AData, ref IErrorMsg AErrorObj)
        {
            bool vResult = false;

            if (CCommonOperation.CheckMethodParameters(AData))
            {
                using (IDataAccess vSelfDataSvc = DataSvc)
                {
                    ExDataTable vTempTable = new ExDataTable();
                    vTempTable.Vdata = AData;
                    AData = null;
                    if (vTempTable.Rows.Count > 0)
                    {
                        DataRow vRow = vTempTable.Rows[0];
                        byte[] vValueData = ExConvert.ToBytes(vRow["m_1"]);
                        ExDataTable vTempTable2 = new ExDataTable();
                        vTempTable2.Vdata = vValueData;

                        if (AParentIDTable != null && vTempTable2.Rows.Count > 0)
                        {
                            foreach (DataRow vParentIDRow in AParentIDTable.Rows)
                            {
                                // The old ID is embedded as a quoted literal in the filter
                                // expression. Select returns an empty array when nothing matches,
                                // so the inner loop then does nothing.
                                DataRow[] vRows = vTempTable2.Select(string.Format("{0} = '{1}'", "m_statsort_id", vParentIDRow["m_OldID"]));
                                if (vRows != null)
                                {
                                    foreach (DataRow vInfoRow in vRows)
                                    {
                                        // Assigning a value to an Added row leaves it Added, so
                                        // remapped new items are still picked up by the add step.
                                        vInfoRow["m_statsort_id"] = vParentIDRow["m_NewID"];
                                    }
                                }
                            }
                        }

                        vResult = BatchSaveItem(vTempTable2, out AData, ref AErrorObj);
                    }
                    else
                    {
                        m_ErrorManager.RaiseException("Need data.");
                    }
                }
            }
            else
            {
                m_ErrorManager.RaiseException("Data is null.");
            }
            return vResult;
        }

        /// <summary>
        /// Applies the table's changes in three steps, each in its own transaction: added rows,
        /// then modified rows, then deleted rows. Results are combined with &amp;=, so the update
        /// and delete steps still run after an earlier step failed, and a later failure does not
        /// undo an earlier commit. When rows were added, AData returns a one-row table whose m_1
        /// holds the packed new-ID table; otherwise it stays null.
        /// </summary>
        private bool BatchSaveItem(ExDataTable ATable, out byte[] AData, ref IErrorMsg AErrorObj)
        {
            bool vResult = true;
            AData = null;

            //添加统计项
            DataTable vTemp = ATable.GetChanges(DataRowState.Added);
            // GetChanges returns null when no row is in the requested state, so the add step runs
            // only when there is something to add.
            if (vTemp != null)
            {
                ExDataTable vNewIDTable;
                vResult = BatchAddToDB(vTemp, out vNewIDTable, ref AErrorObj);
                if (vResult && vNewIDTable != null)
                {
                    ExDataTable vNewIDSchema = new ExDataTable();
                    // The new-ID table is wrapped in the m_1 column of a single row, the same
                    // layout that CStatSortManager reads back.
                    vNewIDSchema.Columns.Add("m_1", typeof(byte[]));
                    DataRow vRow = vNewIDSchema.NewRow();
                    vRow["m_1"] = vNewIDTable.Vdata;
                    vNewIDSchema.Rows.Add(vRow);
                    vNewIDSchema.AcceptChanges();

                    AData = vNewIDSchema.Vdata;
                }
                else
                {
                    AData = null;
                }
            }

            //更新统计项
            vResult &= BatchSaveToDB(ATable, ref AErrorObj);

            //删除统计项
            DataTable vTemp2 = ATable.GetChanges(DataRowState.Deleted);
            // Deleted rows come from GetChanges, so BatchRemoveFormDB receives only the rows to
            // remove.
            if (vTemp2 != null)
            {
                vResult &= BatchRemoveFormDB(vTemp2, ref AErrorObj);
            }
            return vResult;
        }


        #region IStatItemService 成员

        /// <summary>
        /// Inserts all rows of a packed table. On success, AData is replaced with the packed new-ID
        /// table itself, not wrapped in an m_1 row as BatchSaveItem does.
        /// </summary>
        public bool Add(ref byte[] AData, ref byte[] ASysData)
        {
            bool vResult = false;
            BeginTransactSystemData(ASysData);
            IErrorMsg vErrorMsg = GetErrorObj(ref m_ErrorObj);
            ExDataTable vNewIDTable = GetNewIDSchema("NewIDFieldDefine");

            try
            {
                if (AData != null)
                {
                    ExDataTable vSelfTable = new ExDataTable();
                    vSelfTable.Vdata = AData;
                    ExDataTable vNewIDTable2;
                    vResult = BatchAddToDB(vSelfTable, out vNewIDTable2, ref vErrorMsg);
                    if (vResult && vNewIDTable2 != null)
                    {
                        AData = vNewIDTable2.Vdata;
                    }
                    else
                    {
                        AData = null;
                    }
                }
                else
                {
                    m_ErrorManager.RaiseException("Data is null.");
                }
            }
            catch (Exception ex)
            {
                ErrorTransact(ex, ref vErrorMsg);
            }
            finally
            {
                ASysData = EndTransactSystemData(vErrorMsg);
            }

            // AData is cleared on every failure path, including an exception caught above, so the
            // caller never gets its own request back.
            if (vResult)
            {
            }
            else
            {
                AData = null;
            }
            return vResult;
        }

        /// <summary>
        /// Takes the same one-row wrapper as the internal BatchSaveEntry, with no category ID
        /// remapping.
        /// </summary>
        public bool BatchSave(ref byte[] AData, ref byte[] ASysData)
        {
            bool vResult = false;
            IErrorMsg vErrorMsg = GetErrorObj(ref m_ErrorObj);
            BeginTransactSystemData(ASysData);
            try
            {
                vResult = BatchSaveEntry(ref AData, ref vErrorMsg);
            }
            catch (Exception ex)
            {
                ErrorTransact(ex, ref vErrorMsg);
            }
            finally
            {
                ASysData = EndTransactSystemData(vErrorMsg);
            }
            return vResult;
        }

        /// <summary>
        /// Passes every unpacked row to BatchRemoveFormDB, which reads m_rid from each row's
        /// Original version.
        /// </summary>
        public bool Remove(byte[] AData, ref byte[] ASysData)
        {
            bool vResult = false;
            BeginTransactSystemData(ASysData);
            IErrorMsg vErrorMsg = GetErrorObj(ref m_ErrorObj);
            try
            {
                ExDataTable vSelfTable = new ExDataTable();
                vSelfTable.Vdata = AData;
                vResult = BatchRemoveFormDB(vSelfTable, ref vErrorMsg);
            }
            catch (Exception ex)
            {
                ErrorTransact(ex, ref vErrorMsg);
            }
            finally
            {
                ASysData = EndTransactSystemData(vErrorMsg);
            }
            return vResult;
        }

        /// <summary>
        /// Only rows in Modified state are written, because BatchSaveToDB filters by row state. A
        /// table of unchanged rows returns true without touching the database.
        /// </summary>
        public bool Save(byte[] AData, ref byte[] ASysData)
        {
            bool vResult = false;
            BeginTransactSystemData(ASysData);
            IErrorMsg vErrorMsg = GetErrorObj(ref m_ErrorObj);
            ExDataTable vNewIDTable = GetNewIDSchema("NewIDFieldDefine");
            try
            {
                if (AData != null)
                {
                    ExDataTable vSelfTable = new ExDataTable();
                    vSelfTable.Vdata = AData;
                    vResult = BatchSaveToDB(vSelfTable, ref vErrorMsg);
                }
                else
                {
                    m_ErrorManager.RaiseException("Data is null.");
                }
            }
            catch (Exception ex)
            {
                ErrorTransact(ex, ref vErrorMsg);
            }
            finally
            {
                ASysData = EndTransactSystemData(vErrorMsg);
            }

            if (vResult)
            {
                AData = vNewIDTable.Vdata;
            }
            else
            {
                AData = null;
            }

            return vResult;
        }

        #endregion

        #region ILocalStatItemQueryService 成员

        /// <summary>
        /// Returns the packed T_StatDetail rows whose m_statsort_id equals ASortID, or null when
        /// none match or on error.
        /// </summary>
        public byte[] Load(string ABrandID, string ASortID, ref byte[] ASysData)
        {
            byte[] vResult = null;
            IErrorMsg vErrorMsg = GetErrorObj(ref m_ErrorObj);
            BeginTransactSystemData(ASysData);
            try
            {
                string vCondition = string.Format("({0} = ?)", "m_statsort_id");
                CCommonOperation.TransactSQLString(ref vCondition);
                IDataParameter[] vParams = null;
                DataSvc.CreateDBParameters(1, out vParams);
                vParams[0].Value = ASortID;

                using (IDataAccess vSelfDataSvc = DataSvc)
                {
                    ExDataTable vResultTable = null;
                    string vFields = "*";
                    if (DataSvc.Select("T_StatDetail", vFields, vCondition, out vResultTable, vParams, ref vErrorMsg) > 0)
                    {
                        vResult = vResultTable.Vdata;
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorTransact(ex, ref vErrorMsg);
            }
            finally
            {
                ASysData = EndTransactSystemData(vErrorMsg);
            }

            return vResult;
        }

        /// <summary>
        /// Returns the distinct detail rows linked to a brand, category and component code through
        /// T_Stat_Relation. Rows whose m_rec_state is 1 on either table are left out. Returns null
        /// when nothing matches or on error.
        /// </summary>
        public byte[] QueryStatItemList(string ABrandID, string ASortID, string AComponentCode, ref byte[] ASysData)
        {
            byte[] vResult = null;
            IErrorMsg vErrorMsg = GetErrorObj(ref m_ErrorObj);
            BeginTransactSystemData(ASysData);

            try
            {
                // The is null tests are needed because a NULL m_rec_state makes <> 1 unknown in
                // SQL, which would drop rows that never had a state.
                string vCmd = @"select distinct t1.m_brand_id,t1.m_component_code,t2.* from T_Stat_Relation as t1 inner join T_StatDetail as t2 " +
                    @" on t1.m_statdetail_id = t2.m_statdetail_id " +
                    @" where (t1.m_brand_id = ?) and (t1.m_statsort_id = ?) and (t1.m_component_code = ?) and ((t1.m_rec_state is null) or (t1.m_rec_state <> 1)) " +
                    @" and ((t2.m_rec_state is null) or (t2.m_rec_state <> 1))  ";
                IDataParameter[] vParams = null;
                DataSvc.CreateDBParameters(3, out vParams);

                // Parameters are positional, so this order must follow the ? marks in the command:
                // brand, category, then component code.
                vParams[0].Value = ABrandID;
                vParams[1].Value = ASortID;
                vParams[2].Value = AComponentCode;

                using (IDataAccess vSelfDataSvc = DataSvc)
                {
                    ExDataTable vSelfTable = null;
                    if (DataSvc.GetDataTable(vCmd, ref vSelfTable, ref vErrorMsg, vParams) > 0)
                    {
                        vResult = vSelfTable.Vdata;
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorTransact(ex, ref vErrorMsg);
            }
            finally
            {
                ASysData = EndTransactSystemData(vErrorMsg);
            }
            return vResult;
        }

        #endregion
    }
}
