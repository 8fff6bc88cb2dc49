/*
 * Stores and reads part, part-component and part-document records through the inherited data
 * service, and exchanges rows with callers as serialized tables and datasets in byte arrays. Most
 * public methods wrap a private worker in the same frame: fetch an error object, open the caller's
 * system data, run the worker inside a using block on DataSvc, route exceptions to ErrorTransact,
 * and hand the error state back through ASysData. Several structural writes set the document's
 * update flag to 1, while price writes reset it to 0, and GetPartDocUpdateFlag reads it back.
 * Several public calls return false or null, or do nothing, until CheckAuthoreion has succeeded on
 * the same instance. Multi-table writes are delegated to a CShareDBManager that is bound to the
 * current user and this instance's DataSvc through InitService before each use.
 */
namespace Albelia.BizPlatform.Common.DBManager
{
    using quaveTia.Common;
    using quaveTia.Common.Data;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Text;
    using Albelia.BizPlatform.Common.Interfaces;

    /// <summary>
    /// Implements the part, part-query and order-product query services on top of CBaseDBManager,
    /// whose DataSvc, error manager and system-data helpers every method relies on; the instance
    /// fields carry the authorization result and the helper manager from one call to the next.
    /// </summary>
    public class CPartDBManager : CBaseDBManager, IPartService, IPartQueryService, IOrderProductQueryService, IService
    {
        private const string OrganCodeFieldName = "m_organ_code";
        /// <summary>
        /// Helper for the multi-table part and component writes; created once in the constructor,
        /// and every caller rebinds it with InitService to the current user and this instance's
        /// DataSvc just before using it.
        /// </summary>
        private CShareDBManager m_ShareDBManager;
        /// <summary>
        /// Set only by CheckAuthoreion; each gated public method tests it first and returns false
        /// or null, or does nothing, while it is false, so CheckAuthoreion must run earlier on the
        /// same instance.
        /// </summary>
        private bool m_HasCheckdAuthoreion;

        /// <summary>
        /// Only creates the helper manager; the data service and user info come from the base
        /// class.
        /// </summary>
        public CPartDBManager()
        {
            this.m_ShareDBManager = new CShareDBManager();
        }

        /// <summary>
        /// Writes m_update_flag on the part-document row whose document ID equals APartDocID: 1
        /// when AFlag is true, 0 otherwise. Returns true when at least one row was updated, so an
        /// unknown ID yields false. Every caller ignores the result, so a failed flag write never
        /// changes the outcome of the caller's own work.
        /// </summary>
        private bool SetUpdateFlag(string APartDocID, bool AFlag)
        {
            string str = string.Format("{0} = ?", PartDocumentFieldDefine.DocumentID);
            IDataParameter[] dBParameters = null;
            IDataParameter[] fieldParameters = null;
            IDataParameter parameter = null;
            // The field parameter carries the column name m_update_flag and an Int32 type, while
            // the key parameter created below only supplies the value bound to the single ? in the
            // filter string.
            base.DataSvc.CreateDBParameters(1, out fieldParameters);
            parameter = fieldParameters[0];
            parameter.ParameterName = "m_update_flag";
            parameter.DbType = DbType.Int32;
            if (AFlag)
            {
                parameter.Value = 1;
            }
            else
            {
                parameter.Value = 0;
            }
            base.DataSvc.CreateDBParameters(1, out dBParameters);
            dBParameters[0].Value = APartDocID;
            return (base.DataSvc.Update(PartDocumentFieldDefine.TableName, str, fieldParameters, dBParameters) > 0L);
        }

        /// <summary>
        /// Resets the gate to false, then sets it true only when the argument equals a fixed
        /// literal exactly (ordinal, case-sensitive comparison). The static string.Equals returns
        /// false for a null argument without throwing, so the catch only keeps the flag false on
        /// any other failure. The result is both returned and kept for the gated methods.
        /// </summary>
        public bool CheckAuthoreion(string AAuthoreion)
        {
            this.m_HasCheckdAuthoreion = false;
            try
            {
                this.m_HasCheckdAuthoreion = string.Equals("albelia", AAuthoreion);
            }
            catch (Exception)
            {
                this.m_HasCheckdAuthoreion = false;
            }
            return this.m_HasCheckdAuthoreion;
        }

        /// <summary>
        /// Inserts a new business part from a serialized table. An empty table records a "need
        /// data" error and returns false. Otherwise, inside one transaction,
        /// CShareDBManager._InsertBizPart writes the part, the document's update flag is set to 1
        /// and the transaction is committed; a failed insert or a failed commit cancels it. AVdata
        /// is set to null on every path that reaches the end, including after an exception has been
        /// caught.
        /// </summary>
        private bool AddToDB(ref byte[] AVdata, ref IErrorMsg AErrorObj)
        {
            bool flag = false;
            IErrorMsg pErrorObj = AErrorObj;
            ExDataTable table = new ExDataTable();
            try
            {
                table.Vdata = AVdata;
                if (table.Rows.Count <= 0)
                {
                    this.m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", "need data .", null, ref pErrorObj);
                }
                else
                {
                    using (base.DataSvc)
                    {
                        this.DataSvc.BeginTrans(ref pErrorObj);
                        if (pErrorObj.IsOK)
                        {
                            // The document ID is read from the first row before the insert runs; a
                            // table without an m_partdoc_id column throws here and ends in the
                            // catch block.
                            string str = table.Rows[0]["m_partdoc_id"].ToString();
                            // InitService hands the helper this instance's DataSvc, the same
                            // service on which the transaction was just begun, so the helper's
                            // inserts go through it.
                            this.m_ShareDBManager.InitService(base.m_UserInfo, "", this.DataSvc);
                            flag = this.m_ShareDBManager._InsertBizPart(table, ref AErrorObj);
                            if (flag)
                            {
                                // The flag is written before the commit, so it is committed or
                                // cancelled together with the inserted part.
                                this.SetUpdateFlag(str, true);
                                this.DataSvc.CommitAndReserveService(ref pErrorObj);
                                if (!pErrorObj.IsOK)
                                {
                                    this.DataSvc.CancelTrans(ref pErrorObj);
                                }
                            }
                            else
                            {
                                this.DataSvc.CancelTrans(ref pErrorObj);
                            }
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                this.ErrorTransact(exception, ref pErrorObj);
            }
            if (flag)
            {
                AVdata = null;
                return flag;
            }
            AVdata = null;
            return flag;
        }

        /// <summary>
        /// Applies a delta table of T_Part rows inside one transaction: Added rows are inserted,
        /// Modified rows update only their changed fields keyed by the original m_rid, Deleted rows
        /// are removed by their original m_rid, and Unchanged rows are skipped. The first write
        /// that affects no row stops the loop and the batch is rolled back. On success the
        /// document's update flag is set to 1, the transaction commits and the old-to-new m_rid
        /// pairs of inserted rows are published as the "NewID" system-data property.
        /// </summary>
        private bool SaveToDB(byte[] AVdata, ref IErrorMsg AErrorObj)
        {
            // Sets the instance's m_IsOutputLog before the WriteErrorLog trace calls that follow;
            // the method does not reset it afterwards.
            this.m_IsOutputLog = true;
            base.WriteErrorLog(base.GetLocalString("SaveToDB入口"));
            bool flag = false;
            IErrorMsg pErrorObj = AErrorObj;
            try
            {
                ExDataTable table = new ExDataTable();
                base.WriteErrorLog(base.GetLocalString("开始解包"));
                // Rows are loaded through Delta, and the loop below depends on their RowState
                // values (Added, Modified, Deleted) being set by that load.
                table.Delta = AVdata;
                base.WriteErrorLog(base.GetLocalString("解包完成"));
                base.WriteErrorLog(base.GetLocalString("记录数量:" + table.Rows.Count.ToString()));
                if (table.Rows.Count > 0)
                {
                    using (base.DataSvc)
                    {
                        // Table built from the "NewIDFieldDefine" schema that collects one
                        // m_OldRID/m_NewRID pair per inserted row, so the caller can swap the row
                        // IDs it sent for the identity values the database assigned.
                        ExDataTable newIDSchema = base.GetNewIDSchema("NewIDFieldDefine");
                        IDataParameter[] keyParameters = null;
                        IDataParameter[] parameters = null;
                        // Filter shared by the update and delete branches: m_rid equal to the
                        // single key parameter.
                        string fieldNames = string.Format("{0} = ?", "m_rid");
                        this.DataSvc.BeginTrans();
                        foreach (DataRow row in table.Rows)
                        {
                            if (row.RowState == DataRowState.Added)
                            {
                                base.WriteErrorLog(base.GetLocalString("SaveToDB : add"));
                                // GetInsertFields builds the insert parameters for T_Part from the
                                // row's values.
                                parameters = this.DataSvc.GetInsertFields("T_Part", row);
                                flag = this.DataSvc.Insert("T_Part", parameters) > 0L;
                                if (flag)
                                {
                                    DataRow newIDRow = newIDSchema.NewRow();
                                    newIDRow["m_OldRID"] = row["m_rid"];
                                    // The identity is read straight after the insert in session
                                    // scope, so it belongs to the row just written. Worked: a
                                    // client row sent with m_rid -1 and stored as identity 42 adds
                                    // the pair (-1, 42).
                                    newIDRow["m_NewRID"] = this.DataSvc.GetIdentity(this.DataSvc.CurrDataBase, "T_Part", Identity_Scope.Sessoin);
                                    newIDSchema.Rows.Add(newIDRow);
                                    // AcceptChanges leaves the pair row Unchanged, so the
                                    // serialized NewID table carries it as plain data rather than
                                    // as a pending insert.
                                    newIDRow.AcceptChanges();
                                }
                            }
                            else if (row.RowState == DataRowState.Modified)
                            {
                                base.WriteErrorLog(base.GetLocalString("SaveToDB : Modified"));
                                // The Original m_rid is used so a row whose key column was edited
                                // on the client is still found by the key stored in the database.
                                long num = ExConvert.ToInt64(row["m_rid", DataRowVersion.Original]);
                                parameters = table.GetModifiedField(row, num);
                                // A modified row with no changed fields is skipped with continue,
                                // which also bypasses the failure check, so flag keeps the value
                                // from the previous row.
                                if ((parameters == null) || (parameters.Length <= 0))
                                {
                                    continue;
                                }
                                this.DataSvc.CreateDBParameters(1, out keyParameters);
                                keyParameters[0].Value = num;
                                flag = this.DataSvc.Update("T_Part", fieldNames, parameters, keyParameters) > 0L;
                            }
                            else if (row.RowState == DataRowState.Deleted)
                            {
                                base.WriteErrorLog(base.GetLocalString("SaveToDB : delete"));
                                long deletedRID = ExConvert.ToInt64(row["m_rid", DataRowVersion.Original]);
                                // For a deleted row with m_rid 0 or less no delete is issued and
                                // flag keeps its previous value; if no earlier row set it to true,
                                // the check below stops the loop and the batch is rolled back.
                                if (deletedRID > 0L)
                                {
                                    base.WriteErrorLog("Delete,RID:" + deletedRID.ToString());
                                    this.DataSvc.CreateDBParameters(1, out keyParameters);
                                    keyParameters[0].Value = deletedRID;
                                    flag = this.DataSvc.Delete("T_Part", fieldNames, keyParameters) > 0L;
                                }
                            }
                            else
                            {
                                continue;
                            }
                            // Any write that affected zero rows ends the loop; later rows are not
                            // attempted.
                            if (!flag)
                            {
                                break;
                            }
                        }
                        // flag holds the outcome of the last row that was written. A table holding
                        // only Unchanged rows never sets it, so that case also rolls back and
                        // returns false.
                        if (flag)
                        {
                            string partDocID = string.Empty;
                            // A deleted row has only an Original version and an added row only a
                            // Current version, so the document ID is read from whichever version
                            // the first row has; a Modified row has both and uses the Original
                            // value.
                            if (table.Rows[0].HasVersion(DataRowVersion.Original))
                            {
                                partDocID = table.Rows[0]["m_partdoc_id", DataRowVersion.Original].ToString();
                            }
                            else if (table.Rows[0].HasVersion(DataRowVersion.Current))
                            {
                                partDocID = table.Rows[0]["m_partdoc_id", DataRowVersion.Current].ToString();
                            }
                            if (!string.IsNullOrEmpty(partDocID))
                            {
                                this.SetUpdateFlag(partDocID, true);
                            }
                            this.DataSvc.CommitAndReserveService();
                            // The NewID property is attached only when at least one row was
                            // inserted.
                            if ((newIDSchema != null) && (newIDSchema.Rows.Count > 0))
                            {
                                base.AddSysDataProperty("NewID", newIDSchema.Vdata);
                            }
                        }
                        else
                        {
                            base.RollBack(null);
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                this.ErrorTransact(exception, ref pErrorObj);
            }
            return flag;
        }

        /// <summary>
        /// Sets m_price and m_money to 0 on every T_Part row of the document and, when at least one
        /// row changed, resets the document's update flag to 0. Returns false when there is no data
        /// service or the document has no part rows. No transaction is opened here.
        /// </summary>
        private bool _ClearPartDocPrice(string APartDocID)
        {
            bool flag = false;
            if (this.DataSvc != null)
            {
                IDataParameter[] parameters = null;
                IDataParameter parameter = null;
                this.DataSvc.CreateDBParameters(2, out parameters);
                parameter = parameters[0];
                parameter.ParameterName = "m_price";
                parameter.DbType = DbType.Double;
                parameter.Value = 0;
                parameter = parameters[1];
                parameter.ParameterName = "m_money";
                parameter.DbType = DbType.Double;
                parameter.Value = 0;
                string fieldNames = string.Format("{0} = ?", "m_partdoc_id");
                IDataParameter[] keyParameters = null;
                this.DataSvc.CreateDBParameters(1, out keyParameters);
                keyParameters[0].Value = APartDocID;
                flag = this.DataSvc.Update("T_Part", fieldNames, parameters, keyParameters) > 0L;
                if (flag)
                {
                    this.SetUpdateFlag(APartDocID, false);
                }
            }
            return flag;
        }

        /// <summary>
        /// Writes each incoming row's m_price and m_money to the T_Part row matching the document
        /// ID and that row's m_part_id. The loop stops at the first row that updates nothing, and
        /// only when every row succeeds is the update flag reset to 0. Null data, data that does
        /// not load, or an empty table returns false. No transaction is opened here.
        /// </summary>
        private bool _SaveBizPartPrice(byte[] AData)
        {
            bool flag = false;
            if (AData != null)
            {
                ExDataTable table = ExDataTable.SetData(AData);
                if ((table != null) && (table.Rows.Count > 0))
                {
                    // All rows are treated as one document: the first row's m_partdoc_id keys
                    // every update in the loop.
                    string str = table.Rows[0]["m_partdoc_id"].ToString();
                    foreach (DataRow row in table.Rows)
                    {
                        IDataParameter[] parameters = null;
                        IDataParameter parameter = null;
                        this.DataSvc.CreateDBParameters(2, out parameters);
                        parameter = parameters[0];
                        parameter.ParameterName = "m_price";
                        parameter.DbType = DbType.Double;
                        parameter.Value = row["m_price"];
                        parameter = parameters[1];
                        parameter.ParameterName = "m_money";
                        parameter.DbType = DbType.Double;
                        parameter.Value = row["m_money"];
                        string fieldNames = string.Format("({0} = ?) and ({1} = ?)", "m_partdoc_id", "m_part_id");
                        IDataParameter[] keyParameters = null;
                        this.DataSvc.CreateDBParameters(2, out keyParameters);
                        keyParameters[0].Value = str;
                        keyParameters[1].Value = row["m_part_id"];
                        flag = this.DataSvc.Update("T_Part", fieldNames, parameters, keyParameters) > 0L;
                        if (!flag)
                        {
                            break;
                        }
                    }
                    if (flag)
                    {
                        this.SetUpdateFlag(str, false);
                    }
                }
            }
            return flag;
        }

        /// <summary>
        /// Saves statistic codes from a serialized dataset that may hold a T_Part table, a
        /// T_Part_Component table or both. Part codes are saved by the helper and, on success, set
        /// the document's update flag to 1; component codes go through SaveComponentStatCode. The
        /// error state is handed back through ASysData in the finally block.
        /// </summary>
        public bool SavePartStatCode(byte[] AVdata, ref byte[] ASysData)
        {
            bool flag = false;
            IErrorMsg pErrorObj = base.GetErrorObj(ref this.m_ErrorObj);
            try
            {
                base.BeginTransactSystemData(ASysData);
                ExDataSet set = ExDataSet.SetData(AVdata);
                DataTable table = null;
                // The assignment inside the condition sets table only when the dataset has a
                // T_Part table, so table stays null otherwise, which the component step below
                // tests.
                if (set.Tables.Contains("T_Part") && ((table = set.Tables["T_Part"]).Rows.Count > 0))
                {
                    using (base.DataSvc)
                    {
                        string str = table.Rows[0]["m_partdoc_id"].ToString();
                        this.m_ShareDBManager.InitService(base.m_UserInfo, "", this.DataSvc);
                        flag = this.m_ShareDBManager.SavePartStatCode(table);
                        if (flag)
                        {
                            this.SetUpdateFlag(str, true);
                        }
                    }
                }
                if (set.Tables.Contains("T_Part_Component"))
                {
                    DataTable aTable = set.Tables["T_Part_Component"];
                    // The component save always runs, since it is the left operand. Its result
                    // stands alone when there was no T_Part table or it was empty; when part rows
                    // existed, both saves must succeed. Worked: parts saved and components saved
                    // gives true; parts failed and components saved gives false; no T_Part table
                    // and components saved gives true.
                    flag = this.SaveComponentStatCode(aTable) && (flag || (table == null) || (table.Rows.Count == 0));
                }
            }
            catch (Exception exception)
            {
                this.ErrorTransact(exception, ref pErrorObj);
            }
            finally
            {
                ASysData = base.EndTransactSystemData(pErrorObj);
            }
            return flag;
        }

        /// <summary>
        /// Saves component statistic codes through the helper. An empty table counts as success and
        /// returns true without touching the database; otherwise the helper's result is returned.
        /// </summary>
        public bool SaveComponentStatCode(DataTable ATable)
        {
            bool flag = false;
            if (ATable.Rows.Count > 0)
            {
                using (base.DataSvc)
                {
                    this.m_ShareDBManager.InitService(base.m_UserInfo, "", this.DataSvc);
                    flag = this.m_ShareDBManager.SaveComponentStatCode(ATable);
                }
                return flag;
            }
            flag = true;
            return flag;
        }

        /// <summary>
        /// Saves a serialized T_Part_Component table through CShareDBManager.SavePartComponent
        /// inside one transaction. Returns true only when both the save and the commit succeed; a
        /// failed save or failed commit cancels the transaction. Null data records a "need data"
        /// error. The document's update flag is not changed here.
        /// </summary>
        private bool SaveComponentToDB(byte[] AVdata, ref IErrorMsg AErrorObj)
        {
            bool flag = false;
            IErrorMsg pErrorObj = AErrorObj;
            try
            {
                if (AVdata != null)
                {
                    using (base.DataSvc)
                    {
                        // The table is named T_Part_Component before its rows are loaded, so the
                        // helper receives it under that name.
                        ExDataTable table = new ExDataTable("T_Part_Component", null) {
                            Vdata = AVdata
                        };
                        this.m_ShareDBManager.InitService(base.m_UserInfo, "", this.DataSvc);
                        this.DataSvc.BeginTrans(ref pErrorObj);
                        if (pErrorObj.IsOK)
                        {
                            if (this.m_ShareDBManager.SavePartComponent(table, ref AErrorObj))
                            {
                                this.DataSvc.CommitAndReserveService(ref pErrorObj);
                                if (pErrorObj.IsOK)
                                {
                                    flag = true;
                                }
                                else
                                {
                                    this.DataSvc.CancelTrans(ref pErrorObj);
                                }
                            }
                            else
                            {
                                this.DataSvc.CancelTrans(ref pErrorObj);
                            }
                        }
                    }
                }
                else
                {
                    this.m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", "need data .", null, ref pErrorObj);
                }
            }
            catch (Exception exception)
            {
                this.ErrorTransact(exception, ref pErrorObj);
            }
            return flag;
        }

        /// <summary>
        /// Saves a part delta dataset in one transaction through CShareDBManager._SaveBizPart and
        /// sets the document's update flag to 1 on success. After a successful commit AVdata is
        /// replaced with a serialized dataset holding the two result tables created at the top; on
        /// any failure AVdata becomes null. A dataset without tables records a "need data" error.
        /// </summary>
        private bool BatchSaveToDB(ref byte[] AVdata, ref IErrorMsg AErrorObj)
        {
            bool flag = false;
            IErrorMsg pErrorObj = AErrorObj;
            // resultSet, table and table2 are created here and added to resultSet only after the
            // commit; nothing in this method adds rows to the two tables, so the caller receives a
            // dataset of two tables with no rows.
            ExDataSet set = new ExDataSet();
            ExDataSet resultSet = new ExDataSet();
            ExDataTable table = new ExDataTable();
            ExDataTable table2 = new ExDataTable();
            try
            {
                set.Delta = AVdata;
                if (set.Tables.Count > 0)
                {
                    // The first T_Part row supplies the IDs; a dataset whose T_Part table is
                    // missing or empty throws here, and the catch records the exception message
                    // and returns false.
                    ExDataTable partTable = (ExDataTable) set.Tables["T_Part"];
                    ExDataTable partPropertyTable = (ExDataTable) set.Tables["T_Part_Property"];
                    string str = partTable.Rows[0]["m_project_id"].ToString();
                    string aDocID = partTable.Rows[0]["m_partdoc_id"].ToString();
                    string partID = partTable.Rows[0]["m_part_id"].ToString();
                    using (base.DataSvc)
                    {
                        this.m_ShareDBManager.InitService(base.m_UserInfo, "", this.DataSvc);
                        // The helper is bound to DataSvc before BeginTrans, so its writes run on
                        // the service that owns the transaction.
                        this.DataSvc.BeginTrans(ref pErrorObj);
                        if (pErrorObj.IsOK)
                        {
                            if (this.m_ShareDBManager._SaveBizPart(partTable, ref pErrorObj))
                            {
                                flag = true;
                                this.SetUpdateFlag(aDocID, true);
                            }
                            else
                            {
                                flag = false;
                            }
                        }
                        else
                        {
                            flag = false;
                        }
                        if (flag)
                        {
                            this.DataSvc.CommitAndReserveService(ref pErrorObj);
                            if (pErrorObj.IsOK)
                            {
                                resultSet.Tables.Add(table);
                                resultSet.Tables.Add(table2);
                                AVdata = resultSet.Vdata;
                            }
                            else
                            {
                                this.DataSvc.CancelTrans(ref pErrorObj);
                                flag = false;
                                AVdata = null;
                            }
                        }
                        else
                        {
                            this.DataSvc.CancelTrans(ref pErrorObj);
                            AVdata = null;
                        }
                    }
                }
                else
                {
                    flag = false;
                    this.m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", "need data .", null, ref pErrorObj);
                }
            }
            catch (Exception exception)
            {
                // Errors are recorded directly through the error manager rather than through
                // ErrorTransact, and the result is false.
                flag = false;
                this.m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", exception.Message, exception, ref pErrorObj);
            }
            return flag;
        }

        /// <summary>
        /// Saves components through SaveComponentToDB and then clears AVdata, so the caller's
        /// buffer is null afterwards whatever the result.
        /// </summary>
        private bool BatchSaveComponentToDB(ref byte[] AVdata, ref IErrorMsg AErrorObj)
        {
            bool flag = this.SaveComponentToDB(AVdata, ref AErrorObj);
            AVdata = null;
            return flag;
        }

        /// <summary>
        /// Removes one business part inside a transaction: first all its components through the
        /// helper, then its T_Part rows matched by m_part_id. When no T_Part row is deleted the
        /// transaction is rolled back and false returned; a failed commit also rolls back. When the
        /// helper reports that component removal failed, false is returned with no part delete,
        /// commit or rollback issued here.
        /// </summary>
        private bool _RemoveSpecifityBizPart(string ABizPartID, ref IErrorMsg AErrorObj)
        {
            bool flag = false;
            try
            {
                IDataParameter[] dBParameters = null;
                // The helper must be bound to this DataSvc before BeginTrans so its component
                // deletes run on the same service.
                this.m_ShareDBManager.InitService(base.m_UserInfo, "", this.DataSvc);
                this.DataSvc.BeginTrans(ref AErrorObj);
                if (AErrorObj.IsOK)
                {
                    string fieldNames = string.Format("{0} = ?", "m_part_id");
                    this.DataSvc.CreateDBParameters(1, out dBParameters);
                    if (this.m_ShareDBManager.RemoveAllPartComponent(ABizPartID, ref AErrorObj))
                    {
                        dBParameters[0].Value = ABizPartID;
                        flag = this.DataSvc.Delete("T_Part", fieldNames, dBParameters, ref AErrorObj) > 0L;
                        if (!flag)
                        {
                            base.RollBack(null);
                            return flag;
                        }
                        this.DataSvc.CommitAndReserveService(ref AErrorObj);
                        if (!AErrorObj.IsOK)
                        {
                            flag = false;
                            base.RollBack(null);
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                flag = false;
                this.m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", exception.Message, exception, ref AErrorObj);
            }
            return flag;
        }

        /// <summary>
        /// Removes every part listed in a delta table, reading each row's original m_bizpart_id.
        /// Null data or an empty table returns true with nothing done. For each ID the components
        /// are removed first and then the T_Part rows whose m_part_id equals that ID; after the
        /// loop the first row's document gets update flag 1 and the transaction commits. A failed
        /// delete or commit rolls the batch back.
        /// </summary>
        private bool RemoveFromDBV1(byte[] AVdata, ref IErrorMsg AErrorObj)
        {
            bool flag = false;
            IErrorMsg pErrorObj = AErrorObj;
            ExDataTable table = new ExDataTable();
            try
            {
                if (AVdata == null)
                {
                    return true;
                }
                table.Delta = AVdata;
                if (table.Rows.Count == 0)
                {
                    return true;
                }
                IDataParameter[] dBParameters = null;
                this.m_ShareDBManager.InitService(base.m_UserInfo, "", this.DataSvc);
                this.DataSvc.BeginTrans(ref pErrorObj);
                if (!pErrorObj.IsOK)
                {
                    return flag;
                }
                string fieldNames = string.Format("{0} = ?", "m_part_id");
                this.DataSvc.CreateDBParameters(1, out dBParameters);
                foreach (DataRow row in table.Rows)
                {
                    // Rows must carry an Original version, as deleted or modified delta rows do;
                    // an Added row throws here and ends in the catch.
                    string aPartID = row["m_bizpart_id", DataRowVersion.Original].ToString();
                    // When component removal fails for a row, its part delete is skipped and flag
                    // keeps its previous value, and the loop moves on to the next row.
                    if (this.m_ShareDBManager.RemoveAllPartComponent(aPartID, ref AErrorObj))
                    {
                        dBParameters[0].Value = aPartID;
                        flag = this.DataSvc.Delete("T_Part", fieldNames, dBParameters, ref pErrorObj) > 0L;
                        if (!flag)
                        {
                            break;
                        }
                    }
                }
                // flag is the outcome of the last delete attempted; false here, which includes the
                // case where every component removal failed, rolls back the whole batch.
                if (!flag)
                {
                    base.RollBack(null);
                    return flag;
                }
                if (table.Rows.Count > 0)
                {
                    string aDocID = table.Rows[0]["m_partdoc_id", DataRowVersion.Original].ToString();
                    this.SetUpdateFlag(aDocID, true);
                }
                this.DataSvc.CommitAndReserveService(ref pErrorObj);
                if (!pErrorObj.IsOK)
                {
                    flag = false;
                    base.RollBack(null);
                }
            }
            catch (Exception exception)
            {
                flag = false;
                this.m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", exception.Message, exception, ref pErrorObj);
            }
            finally
            {
                AVdata = null;
            }
            return flag;
        }

        /// <summary>
        /// Reads every row of T_Model_PartDefine with an empty filter and returns them serialized
        /// as a table named T_Part, or null when there are none or the read fails.
        /// </summary>
        private byte[] QueryPartDefinesFromDB(string AOrganCode, ref IErrorMsg AErrorObj)
        {
            byte[] buffer = null;
            IErrorMsg pErrorObj = AErrorObj;
            ExDataSet set = new ExDataSet();
            ExDataTable table = null;
            try
            {
                using (base.DataSvc)
                {
                    string whereClause = string.Empty;
                    IDataParameter[] parameters = null;
                    DataTable aTable = null;
                    string selectFieldList = "*";
                    long num = this.DataSvc.Select("T_Model_PartDefine", selectFieldList, whereClause, out aTable, parameters, ref pErrorObj);
                    if (num > 0L)
                    {
                        if (aTable != null)
                        {
                            table = new ExDataTable("T_Part", null);
                            // CustomCopy moves the rows into an ExDataTable so they can be
                            // serialized through Vdata under the T_Part name.
                            table.CustomCopy(aTable);
                            return table.Vdata;
                        }
                        buffer = null;
                        return buffer;
                    }
                    buffer = null;
                }
            }
            catch (Exception exception)
            {
                buffer = null;
                this.m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", exception.Message, exception, ref pErrorObj);
            }
            return buffer;
        }

        /// <summary>
        /// Returns the T_Part rows of one document whose m_bizpart_id is non-empty, serialized, or
        /// null when none match or the read fails.
        /// </summary>
        private byte[] _QueryPartByDocIDFromDB(string AOrganCode, string APartDocID, ref IErrorMsg AErrorObj)
        {
            byte[] buffer = null;
            IErrorMsg pErrorObj = AErrorObj;
            new ExDataSet();
            try
            {
                using (base.DataSvc)
                {
                    IDataParameter[] dBParameters = null;
                    string whereClause = string.Format("({0} = ?) and (len({1}) > 0)", "m_partdoc_id", "m_bizpart_id");
                    // With an organization code, organizations match by prefix: the code "01"
                    // becomes the pattern "01%", which matches "01" and also "0105".
                    if (!string.IsNullOrEmpty(AOrganCode))
                    {
                        whereClause = string.Format("({0} like ?) and ({1} = ?) and (len({2}) > 0)", new object[] { "m_organ_code", "m_partdoc_id", "m_bizpart_id" });
                        this.DataSvc.CreateDBParameters(2, out dBParameters);
                        dBParameters[0].Value = AOrganCode + "%";
                        dBParameters[1].Value = APartDocID;
                    }
                    else
                    {
                        whereClause = string.Format("({0} = ?) and (len({1}) > 0)", "m_partdoc_id", "m_bizpart_id");
                        this.DataSvc.CreateDBParameters(1, out dBParameters);
                        dBParameters[0].Value = APartDocID;
                    }
                    string selectFieldList = "*";
                    ExDataTable aTable = null;
                    if (this.DataSvc.CurrDataBase != EDatabaseName.SQLite)
                    {
                        // On databases other than SQLite the rows are ordered by m_part_path, read
                        // as a number optionally followed by '-' and a suffix: first by the part
                        // before the first '-' cast to int, then by m_item_tag, then by the part
                        // after the '-' (0 when there is none). Worked: paths "10-2", "2-11" and
                        // "2" place both paths starting with 2 before "10-2", since 2 < 10 as
                        // integers though not as text. SQLite results get no ORDER BY.
                        whereClause = whereClause + " order by cast(left(m_part_path,(case when CHARINDEX('-',m_part_path,0)<=0 then len(m_part_path)  else CHARINDEX('-',m_part_path,0)-1 end))as int)  asc,m_item_tag,(case when CHARINDEX('-',m_part_path,0)<=0 then 0 else right(m_part_path,len(m_part_path)- CHARINDEX('-',m_part_path,0)) end)";
                    }
                    if ((this.DataSvc.Select("T_Part", selectFieldList, whereClause, out aTable, dBParameters, ref pErrorObj) > 0L) && (aTable != null))
                    {
                        return aTable.Vdata;
                    }
                    return buffer;
                }
            }
            catch (Exception exception)
            {
                buffer = null;
                this.m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", exception.Message, exception, ref pErrorObj);
            }
            return buffer;
        }

        /// <summary>
        /// Returns the T_Part rows of one document and area whose m_bizpart_id is non-empty,
        /// serialized, or null when none match. Unlike the document query, the organization code
        /// must match exactly here, and no ordering is added.
        /// </summary>
        private byte[] _QueryPartByAreaIDFromDB(string AOrganCode, string APartDocID, string AreaID, ref IErrorMsg AErrorObj)
        {
            byte[] buffer = null;
            IErrorMsg pErrorObj = AErrorObj;
            new ExDataSet();
            try
            {
                using (base.DataSvc)
                {
                    IDataParameter[] dBParameters = null;
                    string whereClause = string.Format("({0} = ?) and ({1} = ?) and (len({2}) > 0)", new object[] { "m_partdoc_id", "m_area_id", "m_bizpart_id" });
                    if (!string.IsNullOrEmpty(AOrganCode))
                    {
                        whereClause = string.Format("({0} = ?) and ({1} = ?) and ({2} = ?) and (len({3}) > 0)", new object[] { "m_organ_code", "m_partdoc_id", "m_area_id", "m_bizpart_id" });
                        this.DataSvc.CreateDBParameters(3, out dBParameters);
                        dBParameters[0].Value = AOrganCode;
                        dBParameters[1].Value = APartDocID;
                        dBParameters[2].Value = AreaID;
                    }
                    else
                    {
                        whereClause = string.Format("({0} = ?) and ({1} = ?) and (len({2}) > 0)", new object[] { "m_partdoc_id", "m_area_id", "m_bizpart_id" });
                        this.DataSvc.CreateDBParameters(2, out dBParameters);
                        dBParameters[0].Value = APartDocID;
                        dBParameters[1].Value = AreaID;
                    }
                    string selectFieldList = "*";
                    ExDataTable aTable = null;
                    if ((this.DataSvc.Select("T_Part", selectFieldList, whereClause, out aTable, dBParameters, ref pErrorObj) > 0L) && (aTable != null))
                    {
                        return aTable.Vdata;
                    }
                    return buffer;
                }
            }
            catch (Exception exception)
            {
                buffer = null;
                this.m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", exception.Message, exception, ref pErrorObj);
            }
            return buffer;
        }

        /// <summary>
        /// Returns a product's T_Part rows, matched by m_bizpart_id and by exact organization code
        /// when one is given, together with every descendant row found through m_parent_part_id
        /// starting from the product ID itself. Expects the caller to have opened the data service
        /// and does not catch exceptions itself.
        /// </summary>
        private byte[] QueryProductFromDB(string AOrganCode, string AProductID)
        {
            byte[] buffer = null;
            string selectFieldList = "*";
            IDataParameter[] dBParameters = null;
            string whereClause = string.Format("({0} = ?)", "m_bizpart_id");
            if (!string.IsNullOrEmpty(AOrganCode))
            {
                whereClause = string.Format("({0} = ?) and ({1} = ?)", "m_organ_code", "m_bizpart_id");
                this.DataSvc.CreateDBParameters(2, out dBParameters);
                dBParameters[0].Value = AOrganCode;
                dBParameters[1].Value = AProductID;
            }
            else
            {
                whereClause = string.Format("({0} = ?)", "m_bizpart_id");
                this.DataSvc.CreateDBParameters(1, out dBParameters);
                dBParameters[0].Value = AProductID;
            }
            ExDataTable aTable = null;
            if ((this.DataSvc.Select("T_Part", selectFieldList, whereClause, out aTable, dBParameters) > 0L) && (aTable != null))
            {
                this.QueryChildFromDB(AProductID, ref aTable);
            }
            return aTable.Vdata;
        }

        /// <summary>
        /// Depth-first walk: selects the direct children of APartID, merges them into ATable and
        /// recurses into each child by its m_part_id. Worked: product P with children A and B,
        /// where A has child A1, runs four selects (for P, A, A1 and B) and adds A, B and A1. The
        /// walk stops only at parts without children, so the parent links must not form a cycle.
        /// </summary>
        private void QueryChildFromDB(string APartID, ref ExDataTable ATable)
        {
            string selectFieldList = "*";
            string whereClause = string.Format("({0} = ?)", "m_parent_part_id");
            IDataParameter[] dBParameters = null;
            this.DataSvc.CreateDBParameters(1, out dBParameters);
            dBParameters[0].Value = APartID;
            ExDataTable aTable = null;
            if ((this.DataSvc.Select("T_Part", selectFieldList, whereClause, out aTable, dBParameters) > 0L) && (aTable != null))
            {
                ATable.Merge(aTable);
                foreach (DataRow row in aTable.Rows)
                {
                    string str = row["m_part_id"].ToString();
                    this.QueryChildFromDB(str, ref ATable);
                }
            }
        }

        /// <summary>
        /// Reloads one business part with its descendants through QueryProductFromDB; an exception
        /// is recorded through the error manager and null is returned.
        /// </summary>
        private byte[] ReLoadBizPartFromDB(string AOrganCode, string ABizPartID, ref IErrorMsg AErrorObj)
        {
            byte[] buffer = null;
            IErrorMsg pErrorObj = AErrorObj;
            try
            {
                using (base.DataSvc)
                {
                    return this.QueryProductFromDB(AOrganCode, ABizPartID);
                }
            }
            catch (Exception exception)
            {
                this.m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", exception.Message, exception, ref pErrorObj);
            }
            return buffer;
        }

        private byte[] QueryPartComponentFromDB(string AOrganCode, string ABizPartID, ref IErrorMsg AErrorObj)
        {
            return this.QueryPartComponent(AOrganCode, ABizPartID, ref AErrorObj, false);
        }

        private byte[] QueryPartComponentByLeafFromDB(string AOrganCode, string ABizPartID, ref IErrorMsg AErrorObj)
        {
            return this.QueryPartComponent(AOrganCode, ABizPartID, ref AErrorObj, true);
        }

        /// <summary>
        /// Reads T_Part_Component rows for one business part, optionally with an organization-code
        /// prefix and, when AIsLeaf is true, only rows whose m_islast is true. The table is renamed
        /// T_Part before serialization, so callers receive component rows under that name. Returns
        /// null when nothing matches or the read fails.
        /// </summary>
        private byte[] QueryPartComponent(string AOrganCode, string ABizPartID, ref IErrorMsg AErrorObj, bool AIsLeaf)
        {
            byte[] buffer = null;
            IErrorMsg pErrorObj = AErrorObj;
            ExDataTable aTable = null;
            try
            {
                IDataParameter[] dBParameters = null;
                string whereClause = string.Format("({0} = ?)", "m_bizpart_id");
                if (!string.IsNullOrEmpty(AOrganCode))
                {
                    // string.Format ignores an argument that has no placeholder, so one argument
                    // array serves both the two- and three-condition forms.
                    whereClause = string.Format(AIsLeaf ? "({0} like ?) and ({1} = ?) and ({2} = ?)" : "({0} like ?) and ({1} = ?)", new object[] { "m_organ_code", "m_bizpart_id", "m_islast" });
                    // The parameter count follows the placeholders, 3 with the leaf filter and 2
                    // without, and the ? markers bind by position in this order.
                    this.DataSvc.CreateDBParameters(AIsLeaf ? 3 : 2, out dBParameters);
                    dBParameters[0].Value = AOrganCode + "%";
                    dBParameters[1].Value = ABizPartID;
                    if (AIsLeaf) dBParameters[2].Value = true;
                }
                else
                {
                    // Without an organization code the part ID moves to the first parameter and
                    // m_islast, when used, to the second.
                    whereClause = string.Format(AIsLeaf ? "({0} = ?) and ({1} = ?)" : "({0} = ?)", "m_bizpart_id", "m_islast");
                    this.DataSvc.CreateDBParameters(AIsLeaf ? 2 : 1, out dBParameters);
                    dBParameters[0].Value = ABizPartID;
                    if (AIsLeaf) dBParameters[1].Value = true;
                }
                string selectFieldList = "*";
                using (base.DataSvc)
                {
                    if ((this.DataSvc.Select("T_Part_Component", selectFieldList, whereClause, out aTable, dBParameters, ref pErrorObj) > 0L) && (aTable != null))
                    {
                        aTable.TableName = "T_Part";
                        buffer = aTable.Vdata;
                    }
                }
            }
            catch (Exception exception)
            {
                buffer = null;
                this.m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", exception.Message, exception, ref pErrorObj);
            }
            return buffer;
        }

        /// <summary>
        /// Deletes the document's T_Part rows whose m_rec_state is 1, the mark written by
        /// _SetProductDeleteFlag, and sets the update flag to 1 when at least one row was deleted.
        /// Returns false when the data service is missing or no row was marked.
        /// </summary>
        private bool _DeleteProductByDeleteFlag(string ADocID)
        {
            bool flag = false;
            if (this.DataSvc != null)
            {
                string fieldNames = string.Format("({0} = ?) and ({1} = ?)", "m_partdoc_id", "m_rec_state");
                IDataParameter[] dBParameters = null;
                this.DataSvc.CreateDBParameters(2, out dBParameters);
                dBParameters[0].Value = ADocID;
                dBParameters[1].Value = 1;
                flag = this.DataSvc.Delete("T_Part", fieldNames, dBParameters) > 0L;
                if (flag)
                {
                    this.SetUpdateFlag(ADocID, true);
                }
            }
            return flag;
        }

        /// <summary>
        /// Reads the binary m_part_location of one part and decodes it with StringHelper.ToString,
        /// the reverse of the encoding used in _SetProductLocation. Returns an empty string when
        /// there is no data service, no matching row or no stored bytes.
        /// </summary>
        private string _GetProductLocation(string ADocID, string APartID)
        {
            string str = string.Empty;
            if (this.DataSvc != null)
            {
                string fieldNames = string.Format("({0} = ?) and ({1} = ?)", "m_partdoc_id", "m_part_id");
                IDataParameter[] dBParameters = null;
                this.DataSvc.CreateDBParameters(2, out dBParameters);
                dBParameters[0].Value = ADocID;
                dBParameters[1].Value = APartID;
                DataTable aTable = null;
                string selectFieldList = "m_part_location";
                if (((this.DataSvc.Select("T_Part", selectFieldList, fieldNames, out aTable, dBParameters) > 0L) && (aTable != null)) && (aTable.Rows.Count > 0))
                {
                    byte[] buffer = ExConvert.ToBytes(aTable.Rows[0]["m_part_location"]);
                    if (buffer != null)
                    {
                        str = StringHelper.ToString(buffer);
                    }
                }
            }
            return str;
        }

        /// <summary>
        /// Marks one part and every descendant in its document: m_rec_state becomes 1 when ADelete
        /// is true and 0 otherwise. The subtree comes from _GetProduct, and each row is updated by
        /// document ID and m_part_id with the update counts not checked. Nothing is written when
        /// the part is not in the document.
        /// </summary>
        private void _SetProductDeleteFlag(string ADocID, string APartID, bool ADelete)
        {
            if (this.DataSvc != null)
            {
                DataTable table = this._GetProduct(ADocID, APartID);
                if ((table != null) && (table.Rows.Count > 0))
                {
                    IDataParameter[] fieldParameters = null;
                    IDataParameter parameter = null;
                    this.DataSvc.CreateDBParameters(1, out fieldParameters);
                    parameter = fieldParameters[0];
                    parameter.ParameterName = "m_rec_state";
                    parameter.DbType = DbType.Int16;
                    if (ADelete)
                    {
                        parameter.Value = 1;
                    }
                    else
                    {
                        parameter.Value = 0;
                    }
                    string fieldNames = string.Format("({0} = ?) and ({1} = ?)", "m_partdoc_id", "m_part_id");
                    IDataParameter[] keyParameters = null;
                    this.DataSvc.CreateDBParameters(2, out keyParameters);
                    foreach (DataRow row in table.Rows)
                    {
                        keyParameters[0].Value = ADocID;
                        keyParameters[1].Value = row["m_part_id"];
                        this.DataSvc.Update("T_Part", fieldNames, fieldParameters, keyParameters);
                    }
                }
            }
        }

        /// <summary>
        /// Returns a two-column table (m_parent_part_id, m_part_id) holding APartID followed by all
        /// its descendants in the document, in depth-first order. One select loads the whole
        /// document, and the tree is then walked in memory with DataTable.Select. Returns null when
        /// the document has no rows and an empty table when APartID is not among them.
        /// </summary>
        private DataTable _GetProduct(string ADocID, string APartID)
        {
            DataTable table = null;
            if (this.DataSvc != null)
            {
                IDataParameter[] dBParameters = null;
                string whereClause = string.Format("({0} = ?)", "m_partdoc_id");
                this.DataSvc.CreateDBParameters(1, out dBParameters);
                dBParameters[0].Value = ADocID;
                string fieldList = string.Format("{0},{1}", "m_parent_part_id", "m_part_id");
                DataTable aTable = null;
                if (((this.DataSvc.Select("T_Part", fieldList, whereClause, out aTable, dBParameters) > 0L) && (aTable != null)) && (aTable.Rows.Count > 0))
                {
                    // Clone copies only the schema, so the result starts with the same two columns
                    // and no rows.
                    table = aTable.Clone();
                    whereClause = string.Format("{0} = '{1}'", "m_part_id", APartID);
                    // DataTable.Select filters the loaded rows in memory, so the tree walk makes
                    // no further database round trips.
                    DataRow[] rowArray = aTable.Select(whereClause);
                    if (rowArray.Length > 0)
                    {
                        DataRow row = table.NewRow();
                        this._CopyRow(rowArray[0], row);
                        table.Rows.Add(row);
                        this._FindChildProduct(APartID, ref table, aTable);
                    }
                }
            }
            return table;
        }

        /// <summary>
        /// Copies only the two ID columns, which are all the select above loaded.
        /// </summary>
        private void _CopyRow(DataRow ASourceRow, DataRow ATargetRow)
        {
            ATargetRow["m_parent_part_id"] = ASourceRow["m_parent_part_id"];
            ATargetRow["m_part_id"] = ASourceRow["m_part_id"];
        }

        /// <summary>
        /// Appends every row whose parent is AParentPartID, each followed at once by its own
        /// subtree. Worked: root R with children C1 and C2, where C1 has child G, gives the order
        /// R, C1, G, C2, with R added by the caller. As with the database walk, the parent links
        /// must not form a cycle.
        /// </summary>
        private void _FindChildProduct(string AParentPartID, ref DataTable AResultTable, DataTable AProductTable)
        {
            string str = string.Format("{0} = '{1}'", "m_parent_part_id", AParentPartID);
            DataRow[] rowArray = AProductTable.Select(str);
            if (rowArray.Length > 0)
            {
                foreach (DataRow row in rowArray)
                {
                    string aParentPartID = row["m_part_id"].ToString();
                    DataRow resultRow = AResultTable.NewRow();
                    this._CopyRow(row, resultRow);
                    AResultTable.Rows.Add(resultRow);
                    this._FindChildProduct(aParentPartID, ref AResultTable, AProductTable);
                }
            }
        }

        /// <summary>
        /// Stores the bytes of StringHelper.ToByteArray(AMatrix) in the binary m_part_location
        /// column of the part matched by document and part ID. Returns true when a row was updated
        /// and false when there is no data service or no match.
        /// </summary>
        private bool _SetProductLocation(string ADocID, string APartID, string AMatrix)
        {
            bool flag = false;
            if (this.DataSvc != null)
            {
                IDataParameter[] fieldParameters = null;
                IDataParameter parameter = null;
                this.DataSvc.CreateDBParameters(1, out fieldParameters);
                parameter = fieldParameters[0];
                parameter.ParameterName = "m_part_location";
                parameter.DbType = DbType.Binary;
                parameter.Value = StringHelper.ToByteArray(AMatrix);
                string fieldNames = string.Format("({0} = ?) and ({1} = ?)", "m_partdoc_id", "m_part_id");
                IDataParameter[] keyParameters = null;
                this.DataSvc.CreateDBParameters(2, out keyParameters);
                keyParameters[0].Value = ADocID;
                keyParameters[1].Value = APartID;
                flag = this.DataSvc.Update("T_Part", fieldNames, fieldParameters, keyParameters) > 0L;
            }
            return flag;
        }

        /// <summary>
        /// Returns the T_Part_Component rows of one document serialized under the name
        /// T_Part_Component, or null when none match; with an organization code the match is exact.
        /// Exceptions are not caught here.
        /// </summary>
        private byte[] _QueryDetailByDoc(string AOrganCode, string ADocID)
        {
            byte[] buffer = null;
            ExDataTable aTable = null;
            IDataParameter[] dBParameters = null;
            string whereClause = string.Format("({0} = ?)", "m_partdoc_id");
            if (!string.IsNullOrEmpty(AOrganCode))
            {
                whereClause = string.Format("({0} = ?) and ({1} = ?)", "m_organ_code", "m_partdoc_id");
                this.DataSvc.CreateDBParameters(2, out dBParameters);
                dBParameters[0].Value = AOrganCode;
                dBParameters[1].Value = ADocID;
            }
            else
            {
                whereClause = string.Format("({0} = ?)", "m_partdoc_id");
                this.DataSvc.CreateDBParameters(1, out dBParameters);
                dBParameters[0].Value = ADocID;
            }
            string selectFieldList = "*";
            using (base.DataSvc)
            {
                if ((this.DataSvc.Select("T_Part_Component", selectFieldList, whereClause, out aTable, dBParameters) > 0L) && (aTable != null))
                {
                    aTable.TableName = "T_Part_Component";
                    buffer = aTable.Vdata;
                }
                return buffer;
            }
        }

        /// <summary>
        /// Sets m_order_status to AStatus and m_apply_date to the current local time on the
        /// part-document row, returning true when a row was updated. The time is always passed as
        /// text in "yyyy-MM-dd HH:mm:ss" form with a 24-hour clock; only the declared DbType
        /// differs, String for SQLite and DateTime otherwise.
        /// </summary>
        private bool _SetDesignBillStatus(string ADocID, int AStatus)
        {
            bool flag = false;
            if (this.DataSvc != null)
            {
                IDataParameter[] fieldParameters = null;
                IDataParameter parameter = null;
                this.DataSvc.CreateDBParameters(2, out fieldParameters);
                parameter = fieldParameters[0];
                parameter.ParameterName = "m_order_status";
                parameter.DbType = DbType.Int16;
                parameter.Value = AStatus;
                parameter = fieldParameters[1];
                parameter.ParameterName = "m_apply_date";
                if (this.DataSvc.CurrDataBase == EDatabaseName.SQLite)
                {
                    parameter.DbType = DbType.String;
                }
                else
                {
                    parameter.DbType = DbType.DateTime;
                }
                parameter.Value = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                string fieldNames = string.Format("({0} = ?)", PartDocumentFieldDefine.DocumentID);
                IDataParameter[] keyParameters = null;
                this.DataSvc.CreateDBParameters(1, out keyParameters);
                keyParameters[0].Value = ADocID;
                flag = this.DataSvc.Update(PartDocumentFieldDefine.TableName, fieldNames, fieldParameters, keyParameters) > 0L;
            }
            return flag;
        }

        /// <summary>
        /// Returns the T_Part_Component rows of one area, matching the organization code exactly
        /// when one is given, serialized under the table name T_Part, or null when none match.
        /// </summary>
        private byte[] _QueryDetailByArea(string AOrganCode, string AAreaID)
        {
            byte[] buffer = null;
            ExDataTable aTable = null;
            IDataParameter[] dBParameters = null;
            string whereClause = string.Empty;
            if (!string.IsNullOrEmpty(AOrganCode))
            {
                whereClause = string.Format("({0} = ?) and ({1} = ?)", "m_organ_code", "m_area_id");
                this.DataSvc.CreateDBParameters(2, out dBParameters);
                dBParameters[0].Value = AOrganCode;
                dBParameters[1].Value = AAreaID;
            }
            else
            {
                whereClause = string.Format("({0} = ?)", "m_area_id");
                this.DataSvc.CreateDBParameters(1, out dBParameters);
                dBParameters[0].Value = AAreaID;
            }
            string selectFieldList = "*";
            using (base.DataSvc)
            {
                if ((this.DataSvc.Select("T_Part_Component", selectFieldList, whereClause, out aTable, dBParameters) > 0L) && (aTable != null))
                {
                    aTable.TableName = "T_Part";
                    buffer = aTable.Vdata;
                }
                return buffer;
            }
        }

        /// <summary>
        /// Returns m_bizpart_id and m_bitmap for every business part listed in the serialized input
        /// table, or null. Null input or an empty table records an Error_QueryBizPartImage "Need
        /// data." error.
        /// </summary>
        private byte[] _QueryBizPartImageFromDB(string AOrganCode, byte[] AVdata, ref IErrorMsg AErrorObj)
        {
            byte[] buffer = null;
            IErrorMsg pErrorObj = AErrorObj;
            ExDataTable table = null;
            try
            {
                if (AVdata == null)
                {
                    this.m_ErrorManager.SetDynamicErrorMsgEntity("Error_QueryBizPartImage", "Need data.", null, ref pErrorObj);
                }
                else
                {
                    table = new ExDataTable();
                    table.Vdata = AVdata;
                    if (table.Rows.Count <= 0)
                    {
                        this.m_ErrorManager.SetDynamicErrorMsgEntity("Error_QueryBizPartImage", "Need data.", null, ref pErrorObj);
                    }
                    else
                    {
                        using (base.DataSvc)
                        {
                            IDataParameter[] parameters = null;
                            string str = string.Format("({0} = ?)", "m_bizpart_id");
                            StringBuilder builder = new StringBuilder();
                            // One parameter per input row, bound by position to an OR chain of
                            // equality tests. Worked: three rows give "(m_bizpart_id = ?) or
                            // (m_bizpart_id = ?) or (m_bizpart_id = ?)" with the values in row
                            // order. The condition below holds for every index after the first, so
                            // only the first test lacks a leading "or".
                            this.DataSvc.CreateDBParameters(table.Rows.Count, out parameters);
                            for (int i = 0; i < table.Rows.Count; i++)
                            {
                                DataRow row = table.Rows[i];
                                string bizPartID = row["m_bizpart_id"].ToString();
                                parameters[i].Value = bizPartID;
                                if ((i > 0) && (i <= (table.Rows.Count - 1)))
                                {
                                    builder.Append(" or ");
                                    builder.Append(str);
                                }
                                else
                                {
                                    builder.Append(str);
                                }
                            }
                            DataTable aTable = null;
                            string selectFieldList = string.Format("{0},{1}", "m_bizpart_id", "m_bitmap");
                            // When the select returns no rows, null is returned and no error is
                            // recorded.
                            if (this.DataSvc.Select("T_Part", selectFieldList, builder.ToString(), out aTable, parameters, ref pErrorObj) > 0L)
                            {
                                ExDataTable imageTable = new ExDataTable();
                                // Merging copies the rows into an ExDataTable, which can serialize
                                // through Vdata.
                                imageTable.Merge(aTable);
                                return imageTable.Vdata;
                            }
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                this.m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", exception.Message, exception, ref pErrorObj);
            }
            return buffer;
        }

        /// <summary>
        /// Recomputes m_islast for the component rows in ATable that share the first row's
        /// m_bizpart_id. Each such row is passed to FindChildComponent, which also recurses into
        /// its children, so a row can be visited more than once; every visit recomputes the same
        /// value because m_isvirtual is never changed. A null or empty table is left as it is.
        /// </summary>
        private void ResetSingleComponent(DataTable ATable)
        {
            string filterFormat = "({0} = '{1}')";
            string fieldString = string.Empty;
            if ((ATable != null) && (ATable.Rows.Count > 0))
            {
                string aBizPartID = ATable.Rows[0]["m_bizpart_id"].ToString();
                fieldString = string.Format(filterFormat, "m_bizpart_id", aBizPartID);
                DataRow[] rowArray = ATable.Select(fieldString);
                if (rowArray.Length > 0)
                {
                    foreach (DataRow row in rowArray)
                    {
                        this.FindChildComponent(row);
                    }
                }
            }
        }

        /// <summary>
        /// Sets m_islast to true on ARow and then back to false if any child has m_isvirtual false,
        /// recursing into every child first. Worked: a row with one virtual and one non-virtual
        /// child ends false; a row whose children are all virtual, or which has none, ends true.
        /// Children are looked up in ARow's own table.
        /// </summary>
        private void FindChildComponent(DataRow ARow)
        {
            if (ARow != null)
            {
                string str = ARow["m_part_id"].ToString();
                string fieldString = string.Format("({0} = '{1}')", "m_parent_part_id", str);
                DataRow[] rowArray = ARow.Table.Select(fieldString);
                ARow["m_islast"] = true;
                if (rowArray.Length > 0)
                {
                    foreach (DataRow row in rowArray)
                    {
                        this.FindChildComponent(row);
                        bool flag = ExConvert.ToBoolean(row["m_isvirtual"]);
                        if (!flag)
                        {
                            ARow["m_islast"] = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// True when any row in the same table names this row's m_part_id as its parent.
        /// </summary>
        private bool IsHasChild(DataRow ARow)
        {
            string str = ARow["m_part_id"].ToString();
            string fieldString = string.Format("({0} = '{1}')", "m_parent_part_id", str);
            DataRow[] rowArray = ARow.Table.Select(fieldString);
            return (rowArray.Length > 0);
        }

        /// <summary>
        /// Inserts component rows from a serialized table one by one. Rows that are both virtual
        /// and last go to T_Part_ProcessMode; every other row gets a new stat code under the parent
        /// part's code and goes to T_Part_Component. The first failed insert stops the loop and
        /// returns false, and an empty table returns true. No transaction is opened here.
        /// </summary>
        public bool AddComponent(byte[] AData, ref byte[] ASysData)
        {
            bool flag = false;
            IErrorMsg pErrorObj = base.GetErrorObj(ref this.m_ErrorObj);
            base.BeginTransactSystemData(ASysData);
            try
            {
                IDataParameter[] parameters = null;
                using (base.DataSvc)
                {
                    ExDataTable table = ExDataTable.SetData(AData);
                    if (table.Rows.Count > 0)
                    {
                        // The parent is looked up in T_Part using the first row's m_bizpart_id as
                        // m_part_id; an empty ID leaves the parent code empty, so new codes start
                        // at "001".
                        string str = table.Rows[0]["m_bizpart_id"].ToString();
                        string parentStatCode = string.Empty;
                        if (!string.IsNullOrEmpty(str))
                        {
                            parentStatCode = this.GetParentStatCode(str);
                        }
                        foreach (DataRow row in table.Rows)
                        {
                            bool isVirtual = ExConvert.ToBoolean(row["m_isvirtual"]);
                            bool isLast = ExConvert.ToBoolean(row["m_islast"]);
                            string ownerPartID = row["m_owner_part_id"].ToString();
                            if (isVirtual && (isLast != false))
                            {
                                flag = this.AddSinglePartProcessMode(row);
                            }
                            else
                            {
                                // MakeStatCode reads the incoming table, and the code is written
                                // back into the row at once, so the next row sees it and receives
                                // the next number. Worked: parent "005" with three such rows gives
                                // "005001", "005002" and "005003", provided no row arrived already
                                // holding a six-character code that starts with "005".
                                string statCode = this.MakeStatCode(table, parentStatCode);
                                row["m_stat_code"] = statCode;
                                parameters = this.DataSvc.GetInsertFields("T_Part_Component", row);
                                flag = this.DataSvc.Insert("T_Part_Component", parameters, ref pErrorObj) > 0L;
                            }
                            if (!flag)
                            {
                                // Returning inside try still runs the finally block, so ASysData
                                // is filled on this path too.
                                return flag;
                            }
                        }
                        if (flag)
                        {
                            return true;
                        }
                    }
                    else
                    {
                        return true;
                    }
                }
            }
            catch (Exception exception)
            {
                this.ErrorTransact(exception, ref pErrorObj);
            }
            finally
            {
                ASysData = base.EndTransactSystemData(pErrorObj);
            }
            return flag;
        }

        /// <summary>
        /// Builds insert parameters for T_Part_ProcessMode from the row and returns true when a row
        /// was written.
        /// </summary>
        private bool AddSinglePartProcessMode(DataRow ARow)
        {
            IDataParameter[] insertFields = this.DataSvc.GetInsertFields("T_Part_ProcessMode", ARow);
            return (this.DataSvc.Insert("T_Part_ProcessMode", insertFields) > 0L);
        }

        /// <summary>
        /// Returns the m_stat_code of the T_Part row whose m_part_id is AParentPartID, or an empty
        /// string when no such row exists.
        /// </summary>
        private string GetParentStatCode(string AParentPartID)
        {
            string str = string.Empty;
            string fieldNames = string.Format("{0} = ?", "m_part_id");
            IDataParameter[] dBParameters = null;
            this.DataSvc.CreateDBParameters(1, out dBParameters);
            dBParameters[0].Value = AParentPartID;
            string selectFieldList = "m_stat_code";
            DataTable aTable = null;
            if (((this.DataSvc.Select("T_Part", selectFieldList, fieldNames, out aTable, dBParameters) > 0L) && (aTable != null)) && (aTable.Rows.Count > 0))
            {
                str = aTable.Rows[0]["m_stat_code"].ToString();
            }
            return str;
        }

        /// <summary>
        /// Builds the next child stat code as the parent code followed by a three-digit sequence.
        /// Among rows of ATable whose code starts with the parent code and is exactly three
        /// characters longer, the highest by string sort is taken, its last three characters
        /// parsed, incremented and zero-padded. Worked: parent "001002" with siblings "001002003"
        /// and "001002007" gives "001002008"; with no siblings, "001002001"; an empty parent gives
        /// "001". A highest suffix of 999 yields 1000, one character longer than the filter looks
        /// for.
        /// </summary>
        private string MakeStatCode(DataTable ATable, string AParentStatCode)
        {
            string str = string.Empty;
            if (!string.IsNullOrEmpty(AParentStatCode))
            {
                int num = AParentStatCode.Length + 3;
                // In DataTable filter expressions * is a LIKE wildcard and len is the
                // string-length function.
                string fieldString = string.Format("({0} like '{1}*') and (len({2}) = {3})", new object[] { "m_stat_code", AParentStatCode, "m_stat_code", num.ToString() });
                DataRow[] rowArray = ATable.Select(fieldString);
                List<string> stats = new List<string>();
                if (rowArray.Length > 0)
                {
                    foreach (DataRow row in rowArray)
                    {
                        string item = row["m_stat_code"].ToString();
                        stats.Add(item);
                    }
                    stats.Sort();
                    string maxStatCode = stats[stats.Count - 1];
                    int maxStat = 0;
                    // A suffix that does not parse leaves maxStat at 0, so the sequence continues
                    // at 001.
                    int.TryParse(maxStatCode.Substring(maxStatCode.Length - 3), out maxStat);
                    maxStat++;
                    str = maxStat.ToString();
                    str = string.Format("{0}{1}", AParentStatCode, str.PadLeft(3, '0'));
                    return str;
                }
                str = string.Format("{0}001", AParentStatCode);
                return str;
            }
            str = string.Format("{0}001", AParentStatCode);
            return str;
        }

        /// <summary>
        /// Deletes every T_Part_Component row of the document; returns false when none existed.
        /// </summary>
        private bool _RemoveComponent(string APartDocID)
        {
            new ExDataTable();
            string fieldNames = string.Format("({0} = ?)", "m_partdoc_id");
            IDataParameter[] dBParameters = null;
            this.DataSvc.CreateDBParameters(1, out dBParameters);
            dBParameters[0].Value = APartDocID;
            return (this.DataSvc.Delete("T_Part_Component", fieldNames, dBParameters) > 0L);
        }

        /// <summary>
        /// Public entry for _RemoveComponent in the usual frame; returns its result, or false when
        /// an exception escapes it.
        /// </summary>
        public bool RemoveComponent(string APartDocID, ref byte[] ASysData)
        {
            bool flag = false;
            IErrorMsg pErrorObj = base.GetErrorObj(ref this.m_ErrorObj);
            base.BeginTransactSystemData(ASysData);
            try
            {
                using (base.DataSvc)
                {
                    return (this._RemoveComponent(APartDocID));
                }
            }
            catch (Exception exception)
            {
                this.ErrorTransact(exception, ref pErrorObj);
            }
            finally
            {
                ASysData = base.EndTransactSystemData(pErrorObj);
            }
            return flag;
        }

        /// <summary>
        /// Deletes all components of a business part and, only when at least one was deleted,
        /// removes its process modes through the helper and returns that result. With no components
        /// nothing else runs and false is returned. No transaction is opened.
        /// </summary>
        public bool RemoveComponentByPart(string ABizPartID, ref byte[] ASysData)
        {
            bool flag = false;
            IErrorMsg pErrorObj = base.GetErrorObj(ref this.m_ErrorObj);
            base.BeginTransactSystemData(ASysData);
            try
            {
                this.m_ShareDBManager.InitService(base.m_UserInfo, "", this.DataSvc);
                using (base.DataSvc)
                {
                    new ExDataTable();
                    string fieldNames = string.Format("({0} = ?)", "m_bizpart_id");
                    IDataParameter[] dBParameters = null;
                    this.DataSvc.CreateDBParameters(1, out dBParameters);
                    dBParameters[0].Value = ABizPartID;
                    if (this.DataSvc.Delete("T_Part_Component", fieldNames, dBParameters, ref pErrorObj) > 0L)
                    {
                        return this.m_ShareDBManager.RemoveProcessModeByPart(ABizPartID);
                    }
                }
            }
            catch (Exception exception)
            {
                this.ErrorTransact(exception, ref pErrorObj);
            }
            finally
            {
                ASysData = base.EndTransactSystemData(pErrorObj);
            }
            return flag;
        }

        /// <summary>
        /// Collects the components of a document for export. Without an organization code the
        /// dataset holds the T_Part_Component table plus a T_Export_component table from a join
        /// limited to the stat detail named report10, and it is serialized only when that join
        /// returns rows. With an organization code only the component table is returned. Returns
        /// null when nothing is found.
        /// </summary>
        private byte[] _FindExportPart(string AOrganCode, string ADocID)
        {
            byte[] buffer = null;
            IErrorMsg pErrorObj = base.GetErrorObj(ref this.m_ErrorObj);
            try
            {
                ExDataSet set = new ExDataSet();
                using (base.DataSvc)
                {
                    IDataParameter[] dBParameters = null;
                    string whereClause = string.Empty;
                    string exportSql = string.Empty;
                    if (string.IsNullOrEmpty(AOrganCode))
                    {
                        whereClause = string.Format("({0} = ?)", "m_partdoc_id");
                        this.DataSvc.CreateDBParameters(1, out dBParameters);
                        dBParameters[0].Value = ADocID;
                        ExDataTable table = null;
                        if (this.DataSvc.Select("T_Part_Component", "*", whereClause, out table, dBParameters) > 0L)
                        {
                            table.TableName = "T_Part_Component";
                            set.Tables.Add(table);
                        }
                        // The join links each component's m_code to
                        // T_Stat_Relation.m_component_code and on to T_StatDetail, adding
                        // m_statdetail_id to the component columns and ordering by it; its single
                        // ? is bound from the same parameter array as the select above.
                        exportSql = "select t2.*,t4.m_statdetail_id \r\n                    from ((T_Part_Component as t2\r\n                    inner join T_Stat_Relation as t3\r\n                    on t2.m_code =  t3.m_component_code)\r\n                    inner join T_StatDetail as t4\r\n                    on t3.m_statdetail_id = t4.m_statdetail_id)\r\n                    where  (t4.m_name = 'report10')\r\n                    and (t2.m_partdoc_id = ?)\r\n                    order by  t4.m_statdetail_id asc";
                        ExDataTable exportTable = null;
                        if (((this.DataSvc.GetDataTable(exportSql, ref exportTable, ref pErrorObj, dBParameters) > 0L) && (table != null)) && (exportTable != null))
                        {
                            exportTable.TableName = "T_Export_component";
                            set.Tables.Add(exportTable);
                            buffer = set.Vdata;
                        }
                    }
                    else
                    {
                        whereClause = string.Format("({0} = ?) and ({1} = ?)", "m_organ_code", "m_partdoc_id");
                        this.DataSvc.CreateDBParameters(2, out dBParameters);
                        dBParameters[0].Value = AOrganCode;
                        dBParameters[1].Value = ADocID;
                        ExDataTable componentTable = null;
                        if (this.DataSvc.Select("T_Part_Component", "*", whereClause, out componentTable, dBParameters) > 0L)
                        {
                            componentTable.TableName = "T_Part_Component";
                            set.Tables.Add(componentTable);
                            buffer = set.Vdata;
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                this.ErrorTransact(exception, ref pErrorObj);
            }
            finally
            {
                // This method takes no ASysData, so the value returned by EndTransactSystemData is
                // not kept; the public caller closes its own frame afterwards.
                base.EndTransactSystemData(pErrorObj);
            }
            return buffer;
        }

        /// <summary>
        /// Public entry for AddToDB. GetErrorObj and BeginTransactSystemData set up the call's
        /// error and system-data context, and the finally block writes the resulting state into
        /// ASysData on every path, including when the worker returns from inside the using block.
        /// The wrappers below follow the same frame.
        /// </summary>
        public bool Add(ref byte[] AVdata, ref byte[] ASysData)
        {
            bool flag = false;
            IErrorMsg pErrorObj = base.GetErrorObj(ref this.m_ErrorObj);
            base.BeginTransactSystemData(ASysData);
            try
            {
                using (base.DataSvc)
                {
                    return this.AddToDB(ref AVdata, ref pErrorObj);
                }
            }
            catch (Exception exception)
            {
                this.ErrorTransact(exception, ref pErrorObj);
            }
            finally
            {
                ASysData = base.EndTransactSystemData(pErrorObj);
            }
            return flag;
        }

        /// <summary>
        /// Public entry for _RemoveSpecifityBizPart; returns its result, or false when an exception
        /// escapes it.
        /// </summary>
        public bool RemoveSpecifityBizPart(string ABizPartID, ref byte[] ASysData)
        {
            bool flag = false;
            IErrorMsg pErrorObj = base.GetErrorObj(ref this.m_ErrorObj);
            base.BeginTransactSystemData(ASysData);
            try
            {
                using (base.DataSvc)
                {
                    return this._RemoveSpecifityBizPart(ABizPartID, ref pErrorObj);
                }
            }
            catch (Exception exception)
            {
                this.ErrorTransact(exception, ref pErrorObj);
            }
            finally
            {
                ASysData = base.EndTransactSystemData(pErrorObj);
            }
            return flag;
        }

        /// <summary>
        /// Public entry for RemoveFromDBV1; null or empty input returns true without touching the
        /// database.
        /// </summary>
        public bool RemoveV1(byte[] AVdata, ref byte[] ASysData)
        {
            bool flag = false;
            IErrorMsg pErrorObj = base.GetErrorObj(ref this.m_ErrorObj);
            base.BeginTransactSystemData(ASysData);
            try
            {
                using (base.DataSvc)
                {
                    return this.RemoveFromDBV1(AVdata, ref pErrorObj);
                }
            }
            catch (Exception exception)
            {
                this.ErrorTransact(exception, ref pErrorObj);
            }
            finally
            {
                ASysData = base.EndTransactSystemData(pErrorObj);
            }
            return flag;
        }

        /// <summary>
        /// Public entry for SaveToDB; any NewID property the worker adds is already set when
        /// EndTransactSystemData runs in the finally block.
        /// </summary>
        public bool Save(byte[] AVdata, ref byte[] ASysData)
        {
            bool flag = false;
            IErrorMsg pErrorObj = base.GetErrorObj(ref this.m_ErrorObj);
            base.BeginTransactSystemData(ASysData);
            try
            {
                using (base.DataSvc)
                {
                    return this.SaveToDB(AVdata, ref pErrorObj);
                }
            }
            catch (Exception exception)
            {
                this.ErrorTransact(exception, ref pErrorObj);
            }
            finally
            {
                ASysData = base.EndTransactSystemData(pErrorObj);
            }
            return flag;
        }

        /// <summary>
        /// Public entry for _ClearPartDocPrice: zeroes the document's prices and resets its update
        /// flag to 0.
        /// </summary>
        public bool ClearAllPrice(string APartDocID, ref byte[] ASysData)
        {
            bool flag = false;
            IErrorMsg pErrorObj = base.GetErrorObj(ref this.m_ErrorObj);
            base.BeginTransactSystemData(ASysData);
            try
            {
                using (base.DataSvc)
                {
                    return this._ClearPartDocPrice(APartDocID);
                }
            }
            catch (Exception exception)
            {
                this.ErrorTransact(exception, ref pErrorObj);
            }
            finally
            {
                ASysData = base.EndTransactSystemData(pErrorObj);
            }
            return flag;
        }

        /// <summary>
        /// Public entry for _SaveBizPartPrice; a successful save resets the update flag to 0.
        /// </summary>
        public bool SaveBizPartPrice(byte[] AData, ref byte[] ASysData)
        {
            bool flag = false;
            IErrorMsg pErrorObj = base.GetErrorObj(ref this.m_ErrorObj);
            base.BeginTransactSystemData(ASysData);
            try
            {
                using (base.DataSvc)
                {
                    return this._SaveBizPartPrice(AData);
                }
            }
            catch (Exception exception)
            {
                this.ErrorTransact(exception, ref pErrorObj);
            }
            finally
            {
                ASysData = base.EndTransactSystemData(pErrorObj);
            }
            return flag;
        }

        /// <summary>
        /// Public entry for SaveComponentToDB; the update flag is not changed on this path.
        /// </summary>
        public bool SaveComponent(byte[] AVdata, ref byte[] ASysData)
        {
            bool flag = false;
            IErrorMsg pErrorObj = base.GetErrorObj(ref this.m_ErrorObj);
            base.BeginTransactSystemData(ASysData);
            try
            {
                using (base.DataSvc)
                {
                    return this.SaveComponentToDB(AVdata, ref pErrorObj);
                }
            }
            catch (Exception exception)
            {
                this.ErrorTransact(exception, ref pErrorObj);
            }
            finally
            {
                ASysData = base.EndTransactSystemData(pErrorObj);
            }
            return flag;
        }

        /// <summary>
        /// Public entry for BatchSaveToDB; on return AVdata holds the result dataset on success and
        /// null on failure.
        /// </summary>
        public bool BatchSave(ref byte[] AVdata, ref byte[] ASysData)
        {
            bool flag = false;
            IErrorMsg pErrorObj = base.GetErrorObj(ref this.m_ErrorObj);
            base.BeginTransactSystemData(ASysData);
            try
            {
                using (base.DataSvc)
                {
                    return this.BatchSaveToDB(ref AVdata, ref pErrorObj);
                }
            }
            catch (Exception exception)
            {
                this.ErrorTransact(exception, ref pErrorObj);
            }
            finally
            {
                ASysData = base.EndTransactSystemData(pErrorObj);
            }
            return flag;
        }

        /// <summary>
        /// Public entry for BatchSaveComponentToDB; AVdata is null on return whatever the outcome.
        /// </summary>
        public bool BatchSaveComponent(ref byte[] AVdata, ref byte[] ASysData)
        {
            bool flag = false;
            IErrorMsg pErrorObj = base.GetErrorObj(ref this.m_ErrorObj);
            base.BeginTransactSystemData(ASysData);
            try
            {
                using (base.DataSvc)
                {
                    return this.BatchSaveComponentToDB(ref AVdata, ref pErrorObj);
                }
            }
            catch (Exception exception)
            {
                this.ErrorTransact(exception, ref pErrorObj);
            }
            finally
            {
                ASysData = base.EndTransactSystemData(pErrorObj);
            }
            return flag;
        }

        /// <summary>
        /// Returns the serialized dataset of the document header and its areas, or null when the
        /// document is not found or an exception is recorded.
        /// </summary>
        public byte[] QueryDocDataSet(string AOrganCode, string ADocID, ref byte[] ASysData)
        {
            byte[] vdata = null;
            IErrorMsg pErrorObj = base.GetErrorObj(ref this.m_ErrorObj);
            base.BeginTransactSystemData(ASysData);
            try
            {
                using (base.DataSvc)
                {
                    ExDataSet set = this._QueryDoc(AOrganCode, ADocID);
                    if (set != null)
                    {
                        vdata = set.Vdata;
                    }
                    set = null;
                }
            }
            catch (Exception exception)
            {
                this.ErrorTransact(exception, ref pErrorObj);
            }
            finally
            {
                ASysData = base.EndTransactSystemData(pErrorObj);
            }
            return vdata;
        }

        /// <summary>
        /// Builds a dataset with the part-document row and, when present, its T_PartDocument_Area
        /// rows, each tagged with the caller's organization code. Returns null when there is no
        /// data service or the document does not exist.
        /// </summary>
        private ExDataSet _QueryDoc(string AOrganCode, string ADocID)
        {
            ExDataSet set = null;
            if (this.DataSvc != null)
            {
                string fieldNames = string.Format("{0} = ?", PartDocumentFieldDefine.DocumentID);
                IDataParameter[] dBParameters = null;
                this.DataSvc.CreateDBParameters(1, out dBParameters);
                dBParameters[0].Value = ADocID;
                string selectFieldList = "*";
                DataTable aTable = null;
                if ((this.DataSvc.Select(PartDocumentFieldDefine.TableName, selectFieldList, fieldNames, out aTable, dBParameters) > 0L) && (aTable != null))
                {
                    aTable.TableName = PartDocumentFieldDefine.TableName;
                    // The m_organ_code column is added when the table lacks it, so the caller's
                    // code can be attached to the row.
                    if (!aTable.Columns.Contains("m_organ_code"))
                    {
                        aTable.Columns.Add("m_organ_code", typeof(string));
                    }
                    if (aTable.Rows.Count > 0)
                    {
                        DataRow row = aTable.Rows[0];
                        row["m_organ_code"] = AOrganCode;
                        // AcceptChanges keeps the injected code from marking the row Modified, so
                        // it is not seen as a pending change if the data comes back as a delta.
                        row.AcceptChanges();
                        aTable.TableName = PartDocumentFieldDefine.TableName;
                        set = new ExDataSet();
                        set.Tables.Add(aTable);
                        ExDataTable areaTable = this._QueryArea(AOrganCode, ADocID);
                        if (areaTable != null)
                        {
                            set.Tables.Add(areaTable);
                        }
                    }
                }
            }
            return set;
        }

        /// <summary>
        /// Returns the document's T_PartDocument_Area rows, or null when there are none. Only the
        /// first row receives the caller's organization code; the others keep a null value in the
        /// added column.
        /// </summary>
        private ExDataTable _QueryArea(string AOrganCode, string ADocID)
        {
            ExDataTable table = null;
            string fieldNames = string.Format("{0} = ?", "m_document_id");
            IDataParameter[] dBParameters = null;
            this.DataSvc.CreateDBParameters(1, out dBParameters);
            dBParameters[0].Value = ADocID;
            string selectFieldList = "*";
            if ((this.DataSvc.Select("T_PartDocument_Area", selectFieldList, fieldNames, out table, dBParameters) > 0L) && (table != null))
            {
                table.TableName = "T_PartDocument_Area";
                if (!table.Columns.Contains("m_organ_code"))
                {
                    table.Columns.Add("m_organ_code", typeof(string));
                }
                if (table.Rows.Count > 0)
                {
                    DataRow row = table.Rows[0];
                    row["m_organ_code"] = AOrganCode;
                    row.AcceptChanges();
                }
            }
            return table;
        }

        /// <summary>
        /// Gated: returns false until CheckAuthoreion has succeeded. Reads m_update_flag directly,
        /// without the error and system-data frame or a using block, so ASysData is left as passed.
        /// True when the stored value is above 0; false when it is 0 or the document is not found.
        /// </summary>
        public bool GetPartDocUpdateFlag(string ADocID, ref byte[] ASysData)
        {
            if (!this.m_HasCheckdAuthoreion)
            {
                return false;
            }
            bool flag = false;
            string fieldNames = string.Format("{0} = ?", PartDocumentFieldDefine.DocumentID);
            IDataParameter[] dBParameters = null;
            this.DataSvc.CreateDBParameters(1, out dBParameters);
            dBParameters[0].Value = ADocID;
            string selectFieldList = "m_update_flag";
            DataTable aTable = null;
            if ((this.DataSvc.Select(PartDocumentFieldDefine.TableName, selectFieldList, fieldNames, out aTable, dBParameters) > 0L) && ((aTable != null) && (aTable.Rows.Count > 0)))
            {
                flag = ExConvert.ToInt32(aTable.Rows[0]["m_update_flag"]) > 0;
            }
            return flag;
        }

        /// <summary>
        /// Passes an empty organization code, so the no-organization branch of the export is taken;
        /// the overload it calls checks the gate again.
        /// </summary>
        public byte[] FindExportPart(string ADocID, ref byte[] ASysData)
        {
            if (!this.m_HasCheckdAuthoreion)
            {
                return null;
            }
            return this.FindExportPart("", ADocID, ref ASysData);
        }

        /// <summary>
        /// Gated export of a document's components; returns null while unauthorized or when nothing
        /// is found.
        /// </summary>
        public byte[] FindExportPart(string AOrganCode, string ADocID, ref byte[] ASysData)
        {
            if (!this.m_HasCheckdAuthoreion)
            {
                return null;
            }
            byte[] buffer = null;
            IErrorMsg pErrorObj = base.GetErrorObj(ref this.m_ErrorObj);
            base.BeginTransactSystemData(ASysData);
            try
            {
                using (base.DataSvc)
                {
                    buffer = this._FindExportPart(AOrganCode, ADocID);
                }
            }
            catch (Exception exception)
            {
                this.ErrorTransact(exception, ref pErrorObj);
            }
            finally
            {
                ASysData = base.EndTransactSystemData(pErrorObj);
            }
            return buffer;
        }

        /// <summary>
        /// Passes an empty organization code; the overload it calls checks the gate again.
        /// </summary>
        public byte[] QueryBizPartImage(byte[] AVdata, ref byte[] ASysData)
        {
            if (!this.m_HasCheckdAuthoreion)
            {
                return null;
            }
            return this.QueryBizPartImage("", AVdata, ref ASysData);
        }

        /// <summary>
        /// Gated lookup of part images for the listed business parts; returns null while
        /// unauthorized or when nothing is found.
        /// </summary>
        public byte[] QueryBizPartImage(string AOrganCode, byte[] AVdata, ref byte[] ASysData)
        {
            if (!this.m_HasCheckdAuthoreion)
            {
                return null;
            }
            byte[] buffer = null;
            IErrorMsg pErrorObj = base.GetErrorObj(ref this.m_ErrorObj);
            base.BeginTransactSystemData(ASysData);
            try
            {
                using (base.DataSvc)
                {
                    buffer = this._QueryBizPartImageFromDB(AOrganCode, AVdata, ref pErrorObj);
                }
            }
            catch (Exception exception)
            {
                this.ErrorTransact(exception, ref pErrorObj);
            }
            finally
            {
                ASysData = base.EndTransactSystemData(pErrorObj);
            }
            return buffer;
        }

        /// <summary>
        /// Overloads that pass an empty code select the no-organization branch, because the workers
        /// test the code with string.IsNullOrEmpty.
        /// </summary>
        public byte[] QueryComponentByArea(string AreaID, ref byte[] ASysData)
        {
            return this.QueryComponentByArea("", AreaID, ref ASysData);
        }

        /// <summary>
        /// Public entry for _QueryDetailByArea; returns null when nothing matches or an exception
        /// is recorded.
        /// </summary>
        public byte[] QueryComponentByArea(string AOrganCode, string AreaID, ref byte[] ASysData)
        {
            byte[] buffer = null;
            IErrorMsg pErrorObj = base.GetErrorObj(ref this.m_ErrorObj);
            base.BeginTransactSystemData(ASysData);
            try
            {
                using (base.DataSvc)
                {
                    return this._QueryDetailByArea(AOrganCode, AreaID);
                }
            }
            catch (Exception exception)
            {
                this.ErrorTransact(exception, ref pErrorObj);
            }
            finally
            {
                ASysData = base.EndTransactSystemData(pErrorObj);
            }
            return buffer;
        }

        /// <summary>
        /// Passes an empty organization code, so all organizations match.
        /// </summary>
        public byte[] QueryComponentByDoc(string ADocID, ref byte[] ASysData)
        {
            return this.QueryComponentByDoc("", ADocID, ref ASysData);
        }

        /// <summary>
        /// Public entry for _QueryDetailByDoc; returns null when nothing matches or an exception is
        /// recorded.
        /// </summary>
        public byte[] QueryComponentByDoc(string AOrganCode, string ADocID, ref byte[] ASysData)
        {
            byte[] buffer = null;
            IErrorMsg pErrorObj = base.GetErrorObj(ref this.m_ErrorObj);
            base.BeginTransactSystemData(ASysData);
            try
            {
                using (base.DataSvc)
                {
                    return this._QueryDetailByDoc(AOrganCode, ADocID);
                }
            }
            catch (Exception exception)
            {
                this.ErrorTransact(exception, ref pErrorObj);
            }
            finally
            {
                ASysData = base.EndTransactSystemData(pErrorObj);
            }
            return buffer;
        }

        /// <summary>
        /// Passes an empty organization code, so all organizations match.
        /// </summary>
        public byte[] QueryPartByAreaID(string APartDocID, string AreaID, ref byte[] ASysData)
        {
            return this.QueryPartByAreaID("", APartDocID, AreaID, ref ASysData);
        }

        /// <summary>
        /// Public entry for _QueryPartByAreaIDFromDB; the organization code, when given, must match
        /// exactly.
        /// </summary>
        public byte[] QueryPartByAreaID(string AOrganCode, string APartDocID, string AreaID, ref byte[] ASysData)
        {
            byte[] buffer = null;
            IErrorMsg pErrorObj = base.GetErrorObj(ref this.m_ErrorObj);
            base.BeginTransactSystemData(ASysData);
            try
            {
                using (base.DataSvc)
                {
                    return this._QueryPartByAreaIDFromDB(AOrganCode, APartDocID, AreaID, ref pErrorObj);
                }
            }
            catch (Exception exception)
            {
                this.ErrorTransact(exception, ref pErrorObj);
            }
            finally
            {
                ASysData = base.EndTransactSystemData(pErrorObj);
            }
            return buffer;
        }

        /// <summary>
        /// Passes an empty organization code, so all organizations match.
        /// </summary>
        public byte[] QueryPartByDocID(string APartDocID, ref byte[] ASysData)
        {
            return this.QueryPartByDocID("", APartDocID, ref ASysData);
        }

        /// <summary>
        /// Public entry for _QueryPartByDocIDFromDB; the organization code, when given, matches by
        /// prefix.
        /// </summary>
        public byte[] QueryPartByDocID(string AOrganCode, string APartDocID, ref byte[] ASysData)
        {
            byte[] buffer = null;
            IErrorMsg pErrorObj = base.GetErrorObj(ref this.m_ErrorObj);
            base.BeginTransactSystemData(ASysData);
            try
            {
                using (base.DataSvc)
                {
                    return this._QueryPartByDocIDFromDB(AOrganCode, APartDocID, ref pErrorObj);
                }
            }
            catch (Exception exception)
            {
                this.ErrorTransact(exception, ref pErrorObj);
            }
            finally
            {
                ASysData = base.EndTransactSystemData(pErrorObj);
            }
            return buffer;
        }

        /// <summary>
        /// Passes an empty organization code, so all organizations match.
        /// </summary>
        public byte[] QueryPartComponent(string ABizPartID, ref byte[] ASysData)
        {
            return this.QueryPartComponent("", ABizPartID, ref ASysData);
        }

        /// <summary>
        /// Returns all component rows of the business part, without the m_islast filter.
        /// </summary>
        public byte[] QueryPartComponent(string AOrganCode, string ABizPartID, ref byte[] ASysData)
        {
            byte[] buffer = null;
            IErrorMsg pErrorObj = base.GetErrorObj(ref this.m_ErrorObj);
            base.BeginTransactSystemData(ASysData);
            try
            {
                using (base.DataSvc)
                {
                    return this.QueryPartComponentFromDB(AOrganCode, ABizPartID, ref pErrorObj);
                }
            }
            catch (Exception exception)
            {
                this.ErrorTransact(exception, ref pErrorObj);
            }
            finally
            {
                ASysData = base.EndTransactSystemData(pErrorObj);
            }
            return buffer;
        }

        /// <summary>
        /// Passes an empty organization code, so all organizations match.
        /// </summary>
        public byte[] QueryPartComponentByLeaf(string ABizPartID, ref byte[] ASysData)
        {
            return this.QueryPartComponentByLeaf("", ABizPartID, ref ASysData);
        }

        /// <summary>
        /// Returns only the component rows of the business part whose m_islast is true.
        /// </summary>
        public byte[] QueryPartComponentByLeaf(string AOrganCode, string ABizPartID, ref byte[] ASysData)
        {
            byte[] buffer = null;
            IErrorMsg pErrorObj = base.GetErrorObj(ref this.m_ErrorObj);
            base.BeginTransactSystemData(ASysData);
            try
            {
                using (base.DataSvc)
                {
                    return this.QueryPartComponentByLeafFromDB(AOrganCode, ABizPartID, ref pErrorObj);
                }
            }
            catch (Exception exception)
            {
                this.ErrorTransact(exception, ref pErrorObj);
            }
            finally
            {
                ASysData = base.EndTransactSystemData(pErrorObj);
            }
            return buffer;
        }

        /// <summary>
        /// Passes an empty organization code to the overload below.
        /// </summary>
        public byte[] QueryPartDefines(ref byte[] ASysData)
        {
            return this.QueryPartDefines("", ref ASysData);
        }

        /// <summary>
        /// Public entry for QueryPartDefinesFromDB; returns every part definition row, or null.
        /// </summary>
        public byte[] QueryPartDefines(string AOrganCode, ref byte[] ASysData)
        {
            byte[] buffer = null;
            IErrorMsg pErrorObj = base.GetErrorObj(ref this.m_ErrorObj);
            base.BeginTransactSystemData(ASysData);
            try
            {
                using (base.DataSvc)
                {
                    return this.QueryPartDefinesFromDB(AOrganCode, ref pErrorObj);
                }
            }
            catch (Exception exception)
            {
                this.ErrorTransact(exception, ref pErrorObj);
            }
            finally
            {
                ASysData = base.EndTransactSystemData(pErrorObj);
            }
            return buffer;
        }

        /// <summary>
        /// Passes an empty organization code, so all organizations match.
        /// </summary>
        public byte[] QueryProduct(string AProductID, ref byte[] ASysData)
        {
            return this.QueryProduct("", AProductID, ref ASysData);
        }

        /// <summary>
        /// Public entry for QueryProductFromDB; exceptions thrown there are recorded here and null
        /// is returned.
        /// </summary>
        public byte[] QueryProduct(string AOrganCode, string AProductID, ref byte[] ASysData)
        {
            byte[] buffer = null;
            IErrorMsg pErrorObj = base.GetErrorObj(ref this.m_ErrorObj);
            base.BeginTransactSystemData(ASysData);
            try
            {
                using (base.DataSvc)
                {
                    return this.QueryProductFromDB(AOrganCode, AProductID);
                }
            }
            catch (Exception exception)
            {
                this.ErrorTransact(exception, ref pErrorObj);
            }
            finally
            {
                ASysData = base.EndTransactSystemData(pErrorObj);
            }
            return buffer;
        }

        /// <summary>
        /// Passes an empty organization code, so all organizations match.
        /// </summary>
        public byte[] ReLoadBizPart(string ABizPartID, ref byte[] ASysData)
        {
            return this.ReLoadBizPart("", ABizPartID, ref ASysData);
        }

        /// <summary>
        /// Public entry for ReLoadBizPartFromDB; returns the product and its descendants, or null.
        /// </summary>
        public byte[] ReLoadBizPart(string AOrganCode, string ABizPartID, ref byte[] ASysData)
        {
            byte[] buffer = null;
            IErrorMsg pErrorObj = base.GetErrorObj(ref this.m_ErrorObj);
            base.BeginTransactSystemData(ASysData);
            try
            {
                using (base.DataSvc)
                {
                    buffer = this.ReLoadBizPartFromDB(AOrganCode, ABizPartID, ref pErrorObj);
                }
            }
            catch (Exception exception)
            {
                this.ErrorTransact(exception, ref pErrorObj);
            }
            finally
            {
                ASysData = base.EndTransactSystemData(pErrorObj);
            }
            return buffer;
        }

        /// <summary>
        /// Deletes the document's parts marked with m_rec_state 1 and sets the update flag to 1 on
        /// success. Returns false when the data service is missing or no part was marked.
        /// </summary>
        public bool CommitSave(string ADocID, ref byte[] ASysData)
        {
            bool flag = false;
            IErrorMsg pErrorObj = base.GetErrorObj(ref this.m_ErrorObj);
            base.BeginTransactSystemData(ASysData);
            try
            {
                if (this.DataSvc != null)
                {
                    using (base.DataSvc)
                    {
                        flag = this._DeleteProductByDeleteFlag(ADocID);
                        if (flag)
                        {
                            this.SetUpdateFlag(ADocID, true);
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                this.ErrorTransact(exception, ref pErrorObj);
            }
            finally
            {
                ASysData = base.EndTransactSystemData(pErrorObj);
            }
            return flag;
        }

        /// <summary>
        /// Gated: returns null while unauthorized, as against an empty string when authorized but
        /// no location is stored.
        /// </summary>
        public string GetProductLocation(string ADocID, string APartID, ref byte[] ASysData)
        {
            if (!this.m_HasCheckdAuthoreion)
            {
                return null;
            }
            string str = string.Empty;
            IErrorMsg pErrorObj = base.GetErrorObj(ref this.m_ErrorObj);
            base.BeginTransactSystemData(ASysData);
            try
            {
                if (this.DataSvc != null)
                {
                    using (base.DataSvc)
                    {
                        str = this._GetProductLocation(ADocID, APartID);
                    }
                }
            }
            catch (Exception exception)
            {
                this.ErrorTransact(exception, ref pErrorObj);
            }
            finally
            {
                ASysData = base.EndTransactSystemData(pErrorObj);
            }
            return str;
        }

        /// <summary>
        /// Gated: does nothing while unauthorized. Otherwise marks or unmarks the part and its
        /// descendants and then sets the document's update flag to 1, even when the part was not
        /// found.
        /// </summary>
        public void SetProductDeleteFlag(string ADocID, string APartID, bool ADelete, ref byte[] ASysData)
        {
            if (this.m_HasCheckdAuthoreion)
            {
                IErrorMsg pErrorObj = base.GetErrorObj(ref this.m_ErrorObj);
                base.BeginTransactSystemData(ASysData);
                try
                {
                    if (this.DataSvc != null)
                    {
                        using (base.DataSvc)
                        {
                            this._SetProductDeleteFlag(ADocID, APartID, ADelete);
                            this.SetUpdateFlag(ADocID, true);
                        }
                    }
                }
                catch (Exception exception)
                {
                    this.ErrorTransact(exception, ref pErrorObj);
                }
                finally
                {
                    ASysData = base.EndTransactSystemData(pErrorObj);
                }
            }
        }

        /// <summary>
        /// Gated: returns false while unauthorized. Stores the location and, when a row was
        /// updated, sets the update flag to 1.
        /// </summary>
        public bool SetProductLocation(string ADocID, string APartID, string AMatrix, ref byte[] ASysData)
        {
            if (!this.m_HasCheckdAuthoreion)
            {
                return false;
            }
            bool flag = false;
            IErrorMsg pErrorObj = base.GetErrorObj(ref this.m_ErrorObj);
            base.BeginTransactSystemData(ASysData);
            try
            {
                if (this.DataSvc != null)
                {
                    using (base.DataSvc)
                    {
                        flag = this._SetProductLocation(ADocID, APartID, AMatrix);
                        if (flag)
                        {
                            this.SetUpdateFlag(ADocID, true);
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                this.ErrorTransact(exception, ref pErrorObj);
            }
            finally
            {
                ASysData = base.EndTransactSystemData(pErrorObj);
            }
            return flag;
        }

        /// <summary>
        /// Gated: returns false while unauthorized; otherwise returns the result of
        /// _SetDesignBillStatus, which does not touch the update flag.
        /// </summary>
        public bool SetDesignBillStatus(string ADocID, int AStatus, ref byte[] ASysData)
        {
            if (!this.m_HasCheckdAuthoreion)
            {
                return false;
            }
            bool flag = false;
            IErrorMsg pErrorObj = base.GetErrorObj(ref this.m_ErrorObj);
            base.BeginTransactSystemData(ASysData);
            try
            {
                if (this.DataSvc != null)
                {
                    using (base.DataSvc)
                    {
                        return this._SetDesignBillStatus(ADocID, AStatus);
                    }
                }
            }
            catch (Exception exception)
            {
                this.ErrorTransact(exception, ref pErrorObj);
            }
            finally
            {
                ASysData = base.EndTransactSystemData(pErrorObj);
            }
            return flag;
        }

        /// <summary>
        /// Explicit IService implementation that returns the base class's Nothing result.
        /// </summary>
        int IService.Nothing()
        {
            return base.Nothing();
        }
    }
}
