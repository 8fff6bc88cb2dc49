/*
 * Stores statistic sorts in T_StatSort and their detail rows in T_StatDetail through a data-access
 * object that is handed to a CStatItemManager as well, and offers add, remove, update, batch save,
 * load and query entry points. Each public method calls BeginTransactSystemData before its work
 * and EndTransactSystemData in a finally block, so ASysData is reassigned once the try block has
 * been entered, and caught exceptions go to ErrorTransact. Data passes in and out as serialized
 * ExDataTable bytes (Vdata). The batch path unpacks a one-row envelope whose m_1 and m_2 columns
 * hold the sort and detail deltas, then applies sort inserts, updates and deletes in that order.
 * Detail rows go to the item manager along with a map from client sort IDs to sequence-generated
 * IDs.
 */
using System;
using System.Data;
using quaveTia.Common;
using quaveTia.Common.Data;

using Albelia.PartPlatform.Common.Interfaces;
using Albelia.PartPlatform.Common;



namespace Albelia.PartPlatform.Services
{
    /// <summary>
    /// Implements the local and remote stat-sort update and query interfaces; m_DataSvc,
    /// m_SysConfigRole, m_ErrorManager, m_ErrorObj and m_IsOutputLog are not declared here and are
    /// used as inherited state.
    /// </summary>
    public class CStatSortManager : CBaseDBManager,
        ILocalStatSortService,
        IStatSortService,
        ILocalStatSortQueryService,
        IStatSortQueryService,
        IService
    {
        /// <summary>
        /// Saves T_StatDetail rows on the batch path; InitService gives it the same role and data
        /// access as this manager.
        /// </summary>
        private CStatItemManager m_ItemManager;

        public CStatSortManager()
            : base()
        {
            this.m_IsOutputLog = false;
            this.m_ItemManager = new CStatItemManager();
        }

        #region IDataService 成员

        /// <summary>
        /// Keeps the role and data access, then passes the same two objects to the item manager, so
        /// sort writes and detail writes in BatchAddSort go through one IDataAccess instance.
        /// </summary>
        public override void InitService(ISysConfigRole ASysConfigRole, IDataAccess ADataAccess)
        {
            this.m_SysConfigRole = ASysConfigRole;
            this.m_DataSvc = ADataAccess;

            this.m_ItemManager.InitService(ASysConfigRole, ADataAccess);
        }

        #endregion

        /// <summary>
        /// 系统间接口测试
        /// </summary>
        int IService.Nothing()
        {
            // Explicit interface implementation, so it can only be reached through an IService
            // reference; it forwards to the base implementation.
            return base.Nothing();
        }

        /// <summary>
        /// Starts from an empty new-ID schema table and, when AData deserializes to at least one
        /// row, replaces that table's contents with the bytes stored in the row's m_1 column; null
        /// or empty input returns the empty schema table.
        /// </summary>
        private ExDataTable ParseChildNewIDData(byte[] AData)
        {
            ExDataTable vResult = this.GetNewIDSchema("NewIDFieldDefine");
            if (AData != null)
            {
                ExDataTable vTable = new ExDataTable();
                vTable.Vdata = AData;
                if (vTable.Rows.Count > 0)
                {
                    DataRow vRow = vTable.Rows[0];
                    vResult.Vdata = ExConvert.ToBytes(vRow["m_1"]);
                }
            }
            return vResult;
        }

        /// <summary>
        /// Applies T_StatSort changes in a fixed order: inserts together with the detail save, then
        /// modified rows, then deleted rows, with each step running only if the one before it
        /// succeeded. DataTable.GetChanges returns null when no row has the requested state, which
        /// skips that step and keeps the earlier result. AResultTable is the caller's envelope and
        /// BatchAddSort rewrites it with the generated IDs.
        /// </summary>
        private bool BatchSaveEntry(ExDataSet Ads, ref ExDataTable AResultTable, IErrorMsg AErrorObj)
        {
            bool vResult = false;
            try
            {
                ExDataTable vTable = (ExDataTable)Ads.Tables["T_StatSort"];
                // DataSvc is disposed when this block ends, after all three steps have run.
                using (this.DataSvc)
                {
                    vResult = this.BatchAddSort(Ads, ref AResultTable, ref AErrorObj);

                    // The sort table itself is never accepted during the insert step, so its
                    // Modified and Deleted sets are still intact here.
                    DataTable vChanges = vTable.GetChanges(DataRowState.Modified);
                    if (vResult && vChanges != null)
                        vResult = this.BatchUpdateSortToDB(vChanges, ref AErrorObj);

                    vChanges = vTable.GetChanges(DataRowState.Deleted);
                    if (vResult && vChanges != null)
                        vResult = this.BatchDeleteSort(vChanges, ref AErrorObj);
                }
            }
            catch (Exception E)
            {
                this.ErrorTransact(E, ref AErrorObj);
            }
            return vResult;
        }

        /// <summary>
        /// Inserts the added sort rows in one transaction, then saves the detail table through the
        /// item manager and commits again. For each added row it records two mappings: vNewIDTable
        /// (client m_rid to the database identity and new sort ID, filled by AddSortToDB) and
        /// vParentIDTable (client m_statsort_id to new sort ID). The item manager uses the second
        /// map to re-point detail rows. On success ANewIDTable ends as one row: m_1 holds the
        /// serialized new-ID table and m_2 holds the detail data returned by the item manager.
        /// </summary>
        private bool BatchAddSort(DataSet Ads, ref ExDataTable ANewIDTable, ref IErrorMsg AErrorObj)
        {
            bool vResult = false;
            ExDataTable vTable = (ExDataTable)Ads.Tables["T_StatSort"];
            ExDataTable vItemTable = (ExDataTable)Ads.Tables["T_StatDetail"];
            // Passed by ref so the item manager can replace it with its result, which is later
            // stored in the envelope's m_2.
            Byte[] vItemData = vItemTable.Vdata;

            DataTable vChanges = vTable.GetChanges(DataRowState.Added);
            ExDataTable vParentIDTable = this.GetParentIDSchema("ParentIDFieldDefine");
            if (CCommonOperation.CheckMethodParameters(vChanges))
            {
                ExDataTable vNewIDTable = this.GetNewIDSchema("NewIDFieldDefine");
                this.DataSvc.BeginTrans(ref AErrorObj);
                if (AErrorObj.IsOK)
                {
                    foreach (DataRow vRow in vChanges.Rows)
                    {
                        // Each new sort gets its ID from the SEQ_SORT_ID sequence; the client's
                        // m_statsort_id survives only as the old side of the parent mapping.
                        String vSortID = this.DataSvc.MakeSequence((int)EDBSequence.SEQ_SORT_ID, "", (int)EDatabaseName.DB_ITEM, DBFieldDataType.Int);
                        vResult = this.AddSortToDB(vSortID, vRow, ref vNewIDTable, ref AErrorObj);
                        if(!vResult) break;

                        DataRow vParentRow = vParentIDTable.NewRow();
                        vParentRow["m_OldID"] = vRow["m_statsort_id"];
                        vParentRow["m_NewID"] = vSortID;

                        vParentIDTable.Rows.Add(vParentRow);
                        // Accepting the row at once leaves each mapping row in the Unchanged state
                        // rather than Added.
                        vParentRow.AcceptChanges();
                    }
                }
                if (vResult)
                {
                    vNewIDTable.AcceptChanges();
                    this.DataSvc.CommitAndReserveService(ref AErrorObj);
                    if (AErrorObj.IsOK)
                    {
                        // The envelope is emptied and refilled with one row: the serialized new-ID
                        // table goes in the first column and null in the second, which the detail
                        // step fills later.
                        ANewIDTable.Clear();
                        ANewIDTable.Rows.Add(new object[] { vNewIDTable.Vdata, null });
                        ANewIDTable.AcceptChanges();
                    }
                    else
                    {
                        this.DataSvc.CancelTrans(ref AErrorObj);
                        vResult = false;
                    }
                }
                else
                {
                    this.DataSvc.CancelTrans(ref AErrorObj);
                }
            }
            else
            {
                // No sort rows were added. The incoming delta in m_1 of the envelope's first row
                // is cleared and the method goes on to the detail save; this relies on ANewIDTable
                // already having a row, as the BatchSave envelope does.
                DataRow vRow = ANewIDTable.Rows[0];
                vRow["m_1"] = null;
                vResult = true;
            }

            // A failed sort insert or commit ends here, before the detail table is touched.
            if (!vResult)
            {
                return vResult;
            }
            // With the parent mapping, detail rows that point at old sort IDs can be rewritten;
            // the overload without it is used only if GetParentIDSchema returned null.
            if (vParentIDTable != null)
            {
                vResult = this.m_ItemManager.BatchSaveEntry(vParentIDTable, ref vItemData, ref AErrorObj);
            }
            else
            {
                vResult = this.m_ItemManager.BatchSaveEntry(ref vItemData, ref AErrorObj);
            }
            // If the detail save or the commit that follows it fails, the transaction is
            // cancelled, false is returned and m_2 is left unset.
            if(vResult)
            {
                this.DataSvc.CommitAndReserveService(ref AErrorObj);
                if (AErrorObj.IsOK)
                {
                    DataRow vRow = ANewIDTable.Rows[0];
                    vRow["m_2"] = vItemData;
                    ANewIDTable.AcceptChanges();
                }
                else
                {
                    this.DataSvc.CancelTrans(ref AErrorObj);
                    vResult = false;
                }
            }
            else
            {
                this.DataSvc.CancelTrans(ref AErrorObj);
                vResult = false;
            }
            return vResult;
        }

        /// <summary>
        /// Removes each deleted sort and its details in one transaction, stopping and cancelling at
        /// the first failure. Values are read from DataRowVersion.Original because a row in the
        /// Deleted state has no current version, and reading one would throw. A null table returns
        /// false without opening a transaction.
        /// </summary>
        private bool BatchDeleteSort(DataTable ATable, ref IErrorMsg AErrorObj)
        {
            bool vResult = false;
            if (ATable != null)
            {
                this.DataSvc.BeginTrans(ref AErrorObj);
                if (AErrorObj.IsOK)
                {
                    foreach (DataRow vRow in ATable.Rows)
                    {
                        String vBrandID = vRow["m_brand_id", DataRowVersion.Original].ToString();
                        String vSortID = vRow["m_statsort_id", DataRowVersion.Original].ToString();
                        vResult = this.RemoveSortFromDB(vBrandID, vSortID, ref AErrorObj);
                        if (!vResult) break;
                    }
                    if (vResult)
                    {
                        this.DataSvc.CommitAndReserveService(ref AErrorObj);
                        if (!AErrorObj.IsOK)
                        {
                            this.DataSvc.CancelTrans(ref AErrorObj);
                        }
                    }
                    else
                    {
                        this.DataSvc.CancelTrans(ref AErrorObj);
                    }
                }
            }
            return vResult;
        }

        /// <summary>
        /// Updates code, name and report fields of each row in one transaction, matching on m_rid.
        /// The parameter arrays are created once and refilled for every row, so array positions
        /// must stay in step with the four SetValue calls. A row that updates zero records counts
        /// as a failure: it stops the loop and cancels the transaction. Input that fails
        /// CheckMethodParameters is reported as "Data is null." and an empty table as "Need data.";
        /// both return false.
        /// </summary>
        private bool BatchUpdateSortToDB(DataTable ATable, ref IErrorMsg AErrorObj)
        {
            bool vResult = false;
            if (CCommonOperation.CheckMethodParameters(ATable))
            {
                if (ATable.Rows.Count > 0)
                {
                    String vField = "m_rid";
                    IDataParameter[] vSortIDPara = null;
                    IDataParameter[] vDataPara = null;
                    IDataParameter vPara = null;

                    this.DataSvc.CreateDBParameters(4, out vDataPara);

                    this.DataSvc.CreateDBParameters(1, out vSortIDPara);

                    // Gives "m_rid = ?"; the positional placeholder is bound from vSortIDPara.
                    String vWhereClause = String.Format("{0} = ?", vField);

                    this.DataSvc.BeginTrans(ref AErrorObj);
                    if (AErrorObj.IsOK)
                    {
                        foreach (DataRow vRow in ATable.Rows)
                        {
                            vPara = vDataPara[0];
                            this.SetValue("m_code", DbType.String, vRow, ref vPara);

                            vPara = vDataPara[1];
                            this.SetValue("m_name", DbType.String, vRow, ref vPara);

                            vPara = vDataPara[2];
                            this.SetValue("m_report_name", DbType.String, vRow, ref vPara);

                            vPara = vDataPara[3];
                            this.SetValue("m_report_displayname", DbType.String, vRow, ref vPara);

                            // Only the key parameter changes per row; the four data parameters
                            // were just overwritten with this row's values.
                            vSortIDPara[0].Value = vRow["m_rid"];
                            vResult = this.DataSvc.Update("T_StatSort", vWhereClause, vDataPara, vSortIDPara, ref AErrorObj) > 0;

                            if (!vResult) break;
                        }
                        if (vResult)
                        {
                            this.DataSvc.CommitAndReserveService(ref AErrorObj);
                            if (!AErrorObj.IsOK)
                            {
                                this.DataSvc.CancelTrans(ref AErrorObj);
                                vResult = false;
                            }
                        }
                        else
                        {
                            this.DataSvc.CancelTrans(ref AErrorObj);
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
        /// Inserts added T_StatDetail rows in one transaction. Each row gets a new m_statdetail_id
        /// from the SEQ_STAT_SORT_ENTRY sequence, with m_statsort_id and m_name copied from the
        /// row. After each insert it appends to ANewIDTable the client m_rid, the identity read
        /// back with GetIdentity and the new detail ID; ANewIDTable is accepted only after a
        /// successful commit. Returns false when CheckMethodParameters rejects the added-row set.
        /// </summary>
        private Boolean BatchAddItem(System.Data.DataSet Ads, ref ExDataTable ANewIDTable, ref quaveTia.Common.IErrorMsg AErrorObj)
        {
            Boolean vResult = false;

            ExDataTable vTable = (ExDataTable)Ads.Tables["T_StatDetail"];
            DataTable vChanges = vTable.GetChanges(DataRowState.Added);
            if (CCommonOperation.CheckMethodParameters(vChanges))
            {
                IDataParameter[] vPara = null;
                IDataParameter vColPara = null;
                this.DataSvc.CreateDBParameters(3, out vPara);
                this.DataSvc.BeginTrans(ref AErrorObj);
                if (AErrorObj.IsOK)
                {
                    foreach (DataRow vRow in vChanges.Rows)
                    {
                        String vSortID = this.DataSvc.MakeSequence((int)EDBSequence.SEQ_STAT_SORT_ENTRY,"",(int)EDatabaseName.DB_ITEM, DBFieldDataType.Int);
                        vColPara = vPara[0];
                        vColPara.ParameterName = "m_statdetail_id";
                        vColPara.DbType = DbType.String;
                        vColPara.Value = vSortID;
                        vColPara = vPara[1];
                        this.SetValue("m_statsort_id", DbType.String, vRow, ref vColPara);
                        vColPara = vPara[2];
                        this.SetValue("m_name", DbType.String, vRow, ref vColPara);

                        vResult = this.DataSvc.Insert("T_StatDetail", vPara, ref AErrorObj) > 0;
                        if (!vResult) break;

                        DataRow vNewRow = ANewIDTable.NewRow();

                        vNewRow["m_OldRID"] = vRow["m_rid"].ToString();
                        // The identity is read right after this row's insert and before the next
                        // row's insert.
                        vNewRow["m_NewRID"] = this.DataSvc.GetIdentity(EDatabaseName.DB_ITEM, "T_StatDetail", Identity_Scope.ISC_ALL);
                        vNewRow["m_ID"] = vSortID;

                        ANewIDTable.Rows.Add(vNewRow);
                    }
                    if (vResult)
                    {
                        this.DataSvc.CommitAndReserveService(ref AErrorObj);
                        if (AErrorObj.IsOK)
                        {                            
                            ANewIDTable.AcceptChanges();
                        }
                        else
                        {
                            this.DataSvc.CancelTrans(ref AErrorObj);
                            vResult = false;
                        }
                    }
                    else
                    {
                        this.DataSvc.CancelTrans(ref AErrorObj);
                    }
                }
            }
            return vResult;
        }

        /// <summary>
        /// Runs the same insert-and-map loop as BatchAddItem, but over a caller-supplied row array,
        /// and binds m_statsort_id as Int32 instead of String. It opens, commits or cancels its own
        /// transaction.
        /// </summary>
        private Boolean BatchAddItemToDB(String ASortID, System.Data.DataRow[] ARows, ref ExDataTable ANewIDTable, ref quaveTia.Common.IErrorMsg AErrorObj)
        {
            Boolean vResult = false;

            IDataParameter[] vPara = null;
            IDataParameter vColPara = null;
            this.DataSvc.CreateDBParameters(3, out vPara);
            this.DataSvc.BeginTrans(ref AErrorObj);
            if (AErrorObj.IsOK)
            {
                foreach (DataRow vRow in ARows)
                {
                    String vSortID = this.DataSvc.MakeSequence((int)EDBSequence.SEQ_STAT_SORT_ENTRY, "", (int)EDatabaseName.DB_ITEM, DBFieldDataType.Int);
                    vColPara = vPara[0];
                    vColPara.ParameterName = "m_statdetail_id";
                    vColPara.DbType = DbType.String;
                    vColPara.Value = vSortID;
                    vColPara = vPara[1];
                    this.SetValue("m_statsort_id", DbType.Int32, vRow, ref vColPara);
                    vColPara = vPara[2];
                    this.SetValue("m_name", DbType.String, vRow, ref vColPara);

                    vResult = this.DataSvc.Insert("T_StatDetail", vPara, ref AErrorObj) > 0;
                    if (!vResult) break;

                    DataRow vNewRow = ANewIDTable.NewRow();

                    vNewRow["m_OldRID"] = vRow["m_rid"].ToString();
                    vNewRow["m_NewRID"] = this.DataSvc.GetIdentity(EDatabaseName.DB_ITEM, "T_StatDetail", Identity_Scope.ISC_ALL);
                    vNewRow["m_ID"] = vSortID;

                    ANewIDTable.Rows.Add(vNewRow);
                }
                if (vResult)
                {
                    this.DataSvc.CommitAndReserveService(ref AErrorObj);
                    if (AErrorObj.IsOK)
                    {
                        ANewIDTable.AcceptChanges();
                    }
                    else
                    {
                        this.DataSvc.CancelTrans(ref AErrorObj);
                        vResult = false;
                    }
                }
                else
                {
                    this.DataSvc.CancelTrans(ref AErrorObj);
                }
            }
            return vResult;
        }

        /// <summary>
        /// Deletes each removed T_StatDetail row by m_rid in one transaction; a delete that affects
        /// no record stops the loop and cancels. A deleted-row set that fails CheckMethodParameters
        /// is reported as "Data is null.".
        /// </summary>
        private Boolean BatchDeleteItem(System.Data.DataSet Ads, ref quaveTia.Common.IErrorMsg AErrorObj)
        {
            Boolean vResult = false;

            ExDataTable vTable = (ExDataTable)Ads.Tables["T_StatDetail"];
            DataTable vChanges = vTable.GetChanges(DataRowState.Deleted);
            if (CCommonOperation.CheckMethodParameters(vChanges))
            {
                this.DataSvc.BeginTrans(ref AErrorObj);
                if (AErrorObj.IsOK)
                {
                    String vWhere = String.Format("{0} = ?", "m_rid");
                    IDataParameter[] vDelPara = null;
                    this.DataSvc.CreateDBParameters(1, out vDelPara);
                    foreach (DataRow vRow in vChanges.Rows)
                    {
                        vDelPara[0].Value = vRow["m_rid"];
                        vResult = this.DataSvc.Delete("T_StatDetail", vWhere, vDelPara, ref AErrorObj) > 0;
                        if (!vResult) break;
                    }
                    if (vResult)
                    {
                        this.DataSvc.CommitAndReserveService(ref AErrorObj);
                        if (!AErrorObj.IsOK)
                        {
                            this.DataSvc.CancelTrans(ref AErrorObj);
                            vResult = false;
                        }
                    }
                    else
                    {
                        this.DataSvc.CancelTrans(ref AErrorObj);
                    }
                }
            }
            else
            {
                this.m_ErrorManager.RaiseException("Data is null.");
            }
            return vResult;
        }

        /// <summary>
        /// Rewrites m_name on each modified detail row, matching on m_rid, all in one transaction;
        /// a row that updates nothing stops the loop and cancels.
        /// </summary>
        private Boolean BatchUpdateItem(System.Data.DataSet Ads, ref quaveTia.Common.IErrorMsg AErrorObj)
        {
            Boolean vResult = false;
            ExDataTable vTable = (ExDataTable)Ads.Tables["T_StatDetail"];
            DataTable vChanges = vTable.GetChanges(DataRowState.Modified);
            if (CCommonOperation.CheckMethodParameters(vChanges))
            {
                String vWhere = String.Format("{0} = ?", "m_rid");
                IDataParameter[] vUpdPara = null;
                IDataParameter[] vParaTmp = null;
                IDataParameter vColPara = null;
                this.DataSvc.CreateDBParameters(2, out vParaTmp);
                this.DataSvc.CreateDBParameters(1, out vUpdPara);
                this.DataSvc.BeginTrans(ref AErrorObj);
                if (AErrorObj.IsOK)
                {
                    foreach (DataRow vRow in vChanges.Rows)
                    {
                        vColPara = vParaTmp[0];
                        this.SetValue("m_name", DbType.String, vRow, ref vColPara);
                        vColPara = vParaTmp[1];
                        // m_rec_state is not taken from the row: every updated detail is written
                        // with state 0, whatever it held before.
                        vColPara.ParameterName = "m_rec_state";
                        vColPara.DbType = DbType.Int16;
                        vColPara.Value = 0;

                        vUpdPara[0].Value = vRow["m_rid"];
                        vResult = this.DataSvc.Update("T_StatDetail", vWhere, vParaTmp, vUpdPara, ref AErrorObj) > 0;
                        if (!vResult) break;
                    }
                    if (vResult)
                    {
                        this.DataSvc.CommitAndReserveService(ref AErrorObj);
                        if (!AErrorObj.IsOK)
                        {
                            this.DataSvc.CancelTrans(ref AErrorObj);
                            vResult = false;
                        }
                    }
                    else
                    {
                        this.DataSvc.CancelTrans(ref AErrorObj);
                    }
                }
            }
            else
            {
                m_ErrorManager.RaiseException("Data is null");
            }
            return vResult;
        }

        /// <summary>
        /// Inserts one T_StatSort row without starting or ending a transaction, so the caller owns
        /// commit and rollback. m_statsort_id is the ASortID argument, not the row's value; the
        /// other five columns come from the row. On success it appends to ANewIDTable the row's
        /// m_rid, the identity just produced for T_StatSort and ASortID; on failure ANewIDTable is
        /// not changed.
        /// </summary>
        private bool AddSortToDB(String ASortID, DataRow ARow, ref ExDataTable ANewIDTable, ref IErrorMsg AErrorObj)
        {
            bool vResult = false;
            IDataParameter[] vPara = null;
            IDataParameter vColPara = null;
            this.DataSvc.CreateDBParameters(6, out vPara);

            vColPara = vPara[0];
            this.SetValue("m_brand_id", DbType.String, ARow, ref vColPara);

            vColPara = vPara[1];
            vColPara.ParameterName = "m_statsort_id";
            vColPara.DbType = DbType.String;
            vColPara.Value = ASortID;

            vColPara = vPara[2];
            this.SetValue("m_code", DbType.String, ARow, ref vColPara);

            vColPara = vPara[3];
            this.SetValue("m_name", DbType.String, ARow, ref vColPara);
            
            vColPara = vPara[4];
            this.SetValue("m_report_name", DbType.String, ARow, ref vColPara);

            vColPara = vPara[5];
            this.SetValue("m_report_displayname", DbType.String, ARow, ref vColPara);
            
            vResult = this.DataSvc.Insert("T_StatSort", vPara, ref AErrorObj) > 0;
            if (vResult)
            {
                DataRow vNewRow = ANewIDTable.NewRow();
                vNewRow["m_OldRID"] = ARow["m_rid"].ToString();
                vNewRow["m_NewRID"] = this.DataSvc.GetIdentity(EDatabaseName.DB_ITEM, "T_StatSort", Identity_Scope.ISC_ALL);
                vNewRow["m_ID"] = ASortID;

                ANewIDTable.Rows.Add(vNewRow);
            }
            return vResult;
        }

        /// <summary>
        /// Inserts every row of ATable as a new sort in one transaction and hands back the filled
        /// new-ID table only after a successful commit; on any failure ANewIDTable stays null.
        /// Example: rows with m_rid 7 and 8 produce two mapping rows, each with its own identity
        /// and a fresh SEQ_SORT_ID value.
        /// </summary>
        private bool BatchAddSortToDB(DataTable ATable, out ExDataTable ANewIDTable, ref IErrorMsg AErrorObj)
        {
            bool vResult = false;
            ANewIDTable = null;
            ExDataTable vNewIDTable;

            if (CCommonOperation.CheckMethodParameters(ATable))
            {
                if (ATable.Rows.Count > 0)
                {
                    vNewIDTable = this.GetNewIDSchema("NewIDFieldDefine");
                    this.DataSvc.BeginTrans(ref AErrorObj);
                    if (AErrorObj.IsOK)
                    {
                        foreach (DataRow vRow in ATable.Rows)
                        {
                            String vSortID = this.DataSvc.MakeSequence((int)EDBSequence.SEQ_SORT_ID, "", (int)EDatabaseName.DB_ITEM, DBFieldDataType.Int);
                            vResult = AddSortToDB(vSortID, vRow, ref vNewIDTable, ref AErrorObj);
                            if (!vResult)
                                break;
                        }
                    }
                    // If BeginTrans failed, vResult is still false and the cancel branch runs.
                    if (vResult)
                    {
                        this.DataSvc.CommitAndReserveService(ref AErrorObj);
                        if (AErrorObj.IsOK)
                        {
                            vNewIDTable.AcceptChanges();
                            ANewIDTable = vNewIDTable;
                        }
                        else
                        {
                            this.DataSvc.CancelTrans(ref AErrorObj);
                            vResult = false;
                        }
                    }
                    else
                    {
                        this.DataSvc.CancelTrans(ref AErrorObj);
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
        /// Deletes the sort's T_StatDetail rows first, then the T_StatSort row that matches both
        /// brand and sort ID, without managing a transaction itself. The T_StatSort delete runs
        /// only when the detail delete affected at least one record; otherwise the method returns
        /// false.
        /// </summary>
        private bool RemoveSortFromDB(String ABrandID, String SortID, ref IErrorMsg AErrorObj)
        {
            bool vResult = false;

            IDataParameter[] vPara = null;
            String vWhereClause = string.Format("{0} = ?", "m_statsort_id");

            this.DataSvc.CreateDBParameters(1, out vPara);
            vPara[0].Value = SortID;

            vResult = this.DataSvc.Delete("T_StatDetail", vWhereClause, vPara, ref AErrorObj) > 0;
            if (vResult)
            {
                vWhereClause = string.Format("({0} = ?) and ({1} = ?)",
                    "m_brand_id",
                    "m_statsort_id");

                // A new two-element parameter array replaces the one used for the detail delete.
                this.DataSvc.CreateDBParameters(2, out vPara);
                vPara[0].Value = ABrandID;
                vPara[1].Value = SortID;
                vResult = this.DataSvc.Delete("T_StatSort", vWhereClause, vPara, ref AErrorObj) > 0;
            }
            return vResult;
        }

        #region ILocalStatSortService 成员

        /// <summary>
        /// Deserializes AData, inserts all its rows as new sorts through BatchAddSortToDB and, on
        /// success, replaces AData with the serialized new-ID mapping table. Whenever the result is
        /// false, including null or empty input, AData comes back null and the error state travels
        /// back in ASysData.
        /// </summary>
        public bool Add(ref byte[] AData, ref byte[] ASysData)
        {
            bool vResult = false;

            this.BeginTransactSystemData(ASysData);
            IErrorMsg vErrorObj = this.GetErrorObj(ref m_ErrorObj);
            ExDataTable vResultTable = this.GetNewIDSchema("NewIDFieldDefine");

            try
            {
                if (AData != null)
                {
                    ExDataTable vTable = new ExDataTable();
                    vTable.Vdata = AData;
                    if (vTable.Rows.Count > 0)
                    {
                        ExDataTable vNewIDTable;
                        vResult = this.BatchAddSortToDB(vTable, out vNewIDTable, ref vErrorObj);

                        if (vResult && vNewIDTable != null )
                        {
                            AData = vNewIDTable.Vdata;
                        }
                        else
                        {
                            AData = null;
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
            }
            catch (Exception E)
            {
                this.ErrorTransact(E, ref vErrorObj);
            }
            finally
            {
                ASysData = this.EndTransactSystemData(vErrorObj);
            }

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
        /// Deletes one sort and its details inside a single transaction, committing only when
        /// RemoveSortFromDB succeeds; DataSvc is disposed when the using block ends.
        /// </summary>
        public bool Remove(String ABrandID, String SortID, ref byte[] ASysData)
        {
            bool vResult = false;

            this.BeginTransactSystemData(ASysData);
            IErrorMsg vErrorObj = this.GetErrorObj(ref m_ErrorObj);

            try
            {
                using (this.DataSvc)
                {
                    this.DataSvc.BeginTrans(ref vErrorObj);
                    if (vErrorObj.IsOK)
                    {
                        vResult = RemoveSortFromDB(ABrandID, SortID, ref vErrorObj);
                        if (vResult)
                        {
                            this.DataSvc.CommitAndReserveService(ref vErrorObj);
                            if (!vErrorObj.IsOK)
                            {
                                this.DataSvc.CancelTrans(ref vErrorObj);
                            }
                        }
                        else
                        {
                            this.DataSvc.CancelTrans(ref vErrorObj);
                        }
                    }
                }
            }
            catch (Exception E)
            {
                this.ErrorTransact(E, ref vErrorObj);
            }
            finally
            {
                ASysData = this.EndTransactSystemData(vErrorObj);
            }

            return vResult;
        }

        /// <summary>
        /// Updates every row of the deserialized table by m_rid, not only changed rows, through
        /// BatchUpdateSortToDB. It neither inserts nor deletes, and returns no data apart from the
        /// result flag and ASysData.
        /// </summary>
        public bool Save(byte[] AData, ref byte[] ASysData)
        {
            bool vResult = false;

            this.BeginTransactSystemData(ASysData);
            IErrorMsg vErrorObj = this.GetErrorObj(ref m_ErrorObj);
            ExDataTable vNewIDTable = this.GetNewIDSchema("NewIDFieldDefine");
            
            try
            {
                if (AData != null)
                {
                    ExDataTable vTable = new ExDataTable();
                    vTable.Vdata = AData;
                    if (vTable.Rows.Count > 0)
                    {
                        using (this.DataSvc)
                        {
                            vResult = this.BatchUpdateSortToDB(vTable, ref vErrorObj);
                        }
                    }
                    else
                    {
                        m_ErrorManager.RaiseException("Data is not exist.");
                    }
                }
                else
                {
                    m_ErrorManager.RaiseException("Data is null.");
                }
            }
            catch (Exception E)
            {
                this.ErrorTransact(E, ref vErrorObj);
            }
            finally
            {
                ASysData = this.EndTransactSystemData(vErrorObj);
            }

            return vResult;
        }

        /// <summary>
        /// Expects AData to be a one-row envelope whose m_1 holds the T_StatSort delta and m_2 the
        /// T_StatDetail delta. The same envelope table is passed to BatchSaveEntry as the result
        /// table. It comes back with the new-ID data in m_1 and the item manager's result in m_2,
        /// and is returned in AData. AData is cleared first, so it stays null for an empty envelope
        /// or any failure.
        /// </summary>
        public bool BatchSave(ref byte[] AData, ref byte[] ASysData)
        {
            bool vResult = false;

            IErrorMsg vErrorObj = this.GetErrorObj(ref m_ErrorObj);
            this.BeginTransactSystemData(ASysData);
            try
            {
                ExDataTable vTable = new ExDataTable();
                vTable.Vdata = AData;
                AData = null;

                if (vTable.Rows.Count > 0)
                {
                    ExDataSet vDs = new ExDataSet();
                    // The table names match the Tables lookups in BatchSaveEntry and BatchAddSort.
                    ExDataTable vSortTable = new ExDataTable("T_StatSort", null);
                    ExDataTable vItemTable = new ExDataTable("T_StatDetail", null);

                    vDs.Tables.Add(vSortTable);
                    vDs.Tables.Add(vItemTable);

                    DataRow vRow = vTable.Rows[0];
                    vSortTable.Delta = ExConvert.ToBytes(vRow["m_1"]);
                    vItemTable.Delta = ExConvert.ToBytes(vRow["m_2"]);

                    vResult = this.BatchSaveEntry(vDs, ref vTable, vErrorObj);
                    if (vResult)
                    {
                        AData = vTable.Vdata;
                    }
                    else
                    {
                        AData = null;
                    }
                }
            }
            catch (Exception E)
            {
                this.ErrorTransact(E, ref vErrorObj);
            }
            finally
            {
                ASysData = this.EndTransactSystemData(vErrorObj);
            }
            return vResult;
        }

        /// <summary>
        /// Returns every column of the brand's T_StatSort rows, serialized, or null when nothing
        /// matches or an error occurs.
        /// </summary>
        public byte[] Load(String ABrandID, ref byte[] ASysData)
        {
            byte[] vResult = null;

            IErrorMsg vErrorObj = this.GetErrorObj(ref m_ErrorObj);
            this.BeginTransactSystemData(ASysData);
            try
            {
                // Rows with m_rec_state 1 are left out; a null state counts as present.
                String vSQL = @" m_brand_id = ? and (m_rec_state is null or m_rec_state <> 1)";
                IDataParameter[] vPara = null;
                this.DataSvc.CreateDBParameters(1, out vPara);
                vPara[0].Value = ABrandID;

                ExDataTable vTable;
                using (this.DataSvc)
                {
                    string vFields = "*";
                    if (this.DataSvc.Select("T_StatSort", vFields, vSQL, out vTable, vPara, ref vErrorObj) > 0)
                    {
                        vResult = vTable.Vdata;
                    }
                }
            }
            catch (Exception E)
            {
                this.ErrorTransact(E, ref vErrorObj);
            }
            finally
            {
                ASysData = this.EndTransactSystemData(vErrorObj);
            }
            return vResult;
        }


        #endregion

        #region ILocalStatSortQueryService 成员

        /// <summary>
        /// Looks up T_StatSort rows by brand and code and returns them serialized, or null when
        /// none match or an error occurs. The where clause goes through
        /// CCommonOperation.TransactSQLString before use, and the values are bound by position,
        /// brand first.
        /// </summary>
        public byte[] QuerySortByCode(String ABrandID, String ASortCode, ref byte[] ASysData)
        {
            byte[] vResult = null;

            IErrorMsg vErrorObj = this.GetErrorObj(ref m_ErrorObj);
            this.BeginTransactSystemData(ASysData);
            try
            {
                String vSQL = String.Format("({0} = ?) and ({1} = ?)",
                    "m_brand_id",
                    "m_code");
                CCommonOperation.TransactSQLString(ref vSQL);

                IDataParameter[] vPara = null;
                this.DataSvc.CreateDBParameters(2, out vPara);
                vPara[0].Value = ABrandID;
                vPara[1].Value = ASortCode;

                ExDataTable vTable;
                using (this.DataSvc)
                {
                    string vFields = "*";
                    if (this.DataSvc.Select("T_StatSort", vFields, vSQL, out vTable, vPara, ref vErrorObj) > 0)
                    {
                        vResult = vTable.Vdata;
                    }
                }
            }
            catch (Exception E)
            {
                this.ErrorTransact(E, ref vErrorObj);
            }
            finally
            {
                ASysData = this.EndTransactSystemData(vErrorObj);
            }
            return vResult;
        }

        /// <summary>
        /// Works like QuerySortByCode but matches on m_statsort_id; unlike Load, it applies no
        /// m_rec_state filter.
        /// </summary>
        public byte[] QuerySortByID(String ABrandID, String ASortID, ref byte[] ASysData)
        {
            byte[] vResult = null;

            IErrorMsg vErrorObj = this.GetErrorObj(ref m_ErrorObj);
            this.BeginTransactSystemData(ASysData);
            try
            {
                String vSQL = String.Format("({0} = ?) and ({1} = ?)",
                    "m_brand_id",
                    "m_statsort_id");
                CCommonOperation.TransactSQLString(ref vSQL);

                IDataParameter[] vPara = null;
                this.DataSvc.CreateDBParameters(2, out vPara);
                vPara[0].Value = ABrandID;
                vPara[1].Value = ASortID;

                ExDataTable vTable;
                using (this.DataSvc)
                {
                    string vFields = "*";
                    if (this.DataSvc.Select("T_StatSort", vFields, vSQL, out vTable, vPara, ref vErrorObj) > 0)
                    {
                        vResult = vTable.Vdata;
                    }
                }
            }
            catch (Exception E)
            {
                this.ErrorTransact(E, ref vErrorObj);
            }
            finally
            {
                ASysData = this.EndTransactSystemData(vErrorObj);
            }

            return vResult;
        }
        #endregion
    }
}
