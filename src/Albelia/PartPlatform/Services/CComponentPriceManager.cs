/*
 * Stores, changes and reads component price records in T_Price_ComponentPrice, and links component
 * codes to statistics entries in T_Stat_Relation. Most public methods follow the same frame:
 * BeginTransactSystemData takes the caller's configuration bytes, GetErrorObj supplies an error
 * holder, the work runs inside a using block over DataSvc, exceptions go to ErrorTransact, and
 * EndTransactSystemData in the finally block writes the error state back into ASysData. Tables
 * cross the boundary as byte arrays: assigning ExDataTable.Vdata loads an incoming table with its
 * row states, and reading Vdata serializes a result. Queries are built as condition strings with
 * "?" placeholders, with positional parameters bound in placeholder order. Deletes are logical and
 * set m_rec_state to 1, while inserts and full-row updates write 0.
 */
using System;
using System.Data;
using System.Text;
using System.Collections.Generic;

using quaveTia.Common;
using quaveTia.Common.Data;
using Albelia.PartPlatform.Common;
using Albelia.PartPlatform.Common.DBManager;
using Albelia.PartPlatform.Common.Entity;
using Albelia.PartPlatform.Common.Interfaces;

namespace Albelia.PartPlatform.Services
{
    /// <summary>
    /// One set of methods serves all five interfaces listed here. The public methods hand in their
    /// own error object, and the private database helpers report failure both through that object
    /// and through a bool result.
    /// </summary>
    public class CComponentPriceManager
        : CBaseDBManager
        , ILocalComponentPriceService
        , IComponentPriceService
        , ILocalComponentPriceQueryService
        , IComponentPriceQueryService
        , IService
    {
        /// <summary>
        /// Clears the m_IsOutputLog flag inherited from CBaseDBManager for every instance.
        /// </summary>
        public CComponentPriceManager()
        {
            m_IsOutputLog = false;
        }

        #region "私有批保存方法"

        /// <summary>
        /// 批量保存（新增、修改、删除）
        /// </summary>
        private bool BatchSaveEntry(ref Byte[] AData, ref IErrorMsg AErrorObj)
        {
            // Runs three steps in a fixed order: add new rows, update modified rows, then
            // soft-delete deleted rows. Each step opens and commits its own transaction, so a
            // failure in a later step does not undo an earlier step that has already committed.
            // The method returns true only when every step that ran succeeded.
            bool result = false;

            // Stays null unless there are added rows and BatchAddToDB produces an ID map; AData is
            // then set from it below.
            ExDataTable lNewIDTable = null;
            m_ErrorManager.WriteErrorLog("BatchSaveEntry");

            // If the parameter check fails, no step runs and the method returns false with AData
            // left as the caller passed it.
            if (CCommonOperation.CheckMethodParameters(new object[] { AData }))
            {
                using (IDataAccess dataSvc = this.DataSvc)
                {
                    ExDataTable lTable = new ExDataTable();

                    // Loading through Vdata keeps each row's Added, Modified or Deleted state,
                    // which the three GetChanges calls below rely on to split the work.
                    lTable.Vdata = AData;

                    // GetChanges returns null, not an empty table, when no row has the requested
                    // state, so the null checks are the "nothing to do" tests.
                    DataTable lAddTable = lTable.GetChanges(DataRowState.Added);
                    if (lAddTable != null)
                    {
                        // On return AData no longer holds the caller's table. It holds the
                        // old-to-new ID map built by BatchAddToDB, or null when no map came back,
                        // so the caller must read the new keys from it.
                        result = this.BatchAddToDB(lAddTable, out lNewIDTable, ref AErrorObj);
                        if (lNewIDTable != null)
                        {
                            AData = lNewIDTable.Vdata;
                        }
                        else
                        {
                            AData = null;
                        }
                    }
                    else
                    {
                        // With nothing to add, AData is cleared and the step counts as a success,
                        // so the final result depends only on the update and delete steps.
                        AData = null;
                        result = true;
                    }

                    if (lTable.GetChanges(DataRowState.Modified) != null)
                    {
                        // The whole ExDataTable is passed because BatchSaveToDB casts its argument
                        // to ExDataTable and filters the modified rows itself. BatchSaveToDB is
                        // called before the && test, so it runs even after a failed add. For
                        // example, add false and save true gives true && false = false.
                        result = this.BatchSaveToDB(lTable, ref AErrorObj) && result;
                    }

                    // Deleted rows only expose their Original version in ADO.NET, which is why
                    // BatchDeleteFromDB reads every column with DataRowVersion.Original.
                    DataTable lDeleteTable = lTable.GetChanges(DataRowState.Deleted);

                    if (lDeleteTable != null)
                    {
                        // As with the save step, the delete step runs first and its result is then
                        // combined with the result so far, so one failed step makes the whole call
                        // return false.
                        result = this.BatchDeleteFromDB(lDeleteTable, ref AErrorObj) && result;
                    }
                }
            }

            return result;
        }
        #endregion

        #region"私有库操作函数"

        /// <summary>
        /// 逻辑删除件号对应的价格信息
        /// </summary>
        /// <param name="ABrandID">品牌ID</param>
        /// <param name="ACode">件号Code</param>
        /// <param name="AErrorObj">异常信息</param>
        private bool RemoveFromDB(string ABrandID, string ACode, ref IErrorMsg AErrorObj)
        {
            // Soft-deletes every price row of one brand whose component code matches. The result
            // is true when the update touched at least one row, so a code that does not exist
            // returns false.
            bool result = false;
            IDataParameter[] lWhereParams = null;
            IDataParameter[] lUpdateParams = null;
            IDataParameter lParam = null;

            // Two placeholders: the first binds to m_brand_id and the second to m_component_code,
            // matching the order of lWhereParams below.
            string lQryString = string.Format("({0} = ?) and ({1} = ?)"
                                             , "m_brand_id"
                                             , "m_component_code");

            // The SET list has a named, typed parameter, while the WHERE parameters are left
            // unnamed and are bound by position against the "?" marks in lQryString.
            this.DataSvc.CreateDBParameters(1, out lUpdateParams);
            lParam = lUpdateParams[0];
            lParam.ParameterName = "m_rec_state";
            lParam.DbType = DbType.Int16;
            // Value 1 marks the row as removed. QueryMaterialsByCode filters out rows where
            // m_rec_state is 1, and inserts and full updates write 0.
            lParam.Value = (Int16)1;

            this.DataSvc.CreateDBParameters(2, out lWhereParams);
            lWhereParams[0].Value = ABrandID;
            lWhereParams[1].Value = ACode;

            result = (this.DataSvc.Update("T_Price_ComponentPrice", lQryString, lUpdateParams, lWhereParams, ref AErrorObj) > 0);

            return result;
        }

        /// <summary>
        /// 逻辑删除件号对应的价格信息
        /// </summary>
        /// <param name="ABrandID">品牌ID</param>
        /// <param name="AID">件号ID</param>
        /// <param name="AErrorObj">异常信息</param>
        private bool RemoveFromDB(string ABrandID, Int64 AID, ref IErrorMsg AErrorObj)
        {
            // Same soft delete as the code-based overload, but it matches on m_component_id.
            // BatchDeleteFromDB uses this overload, so deleted rows are located by the ID stored
            // on the row.
            bool result = false;
            IDataParameter[] lWhereParams = null;
            IDataParameter[] lUpdateParams = null;
            IDataParameter lParam = null;

            string lQryString = string.Format("({0} = ?) and ({1} = ?)"
                                             , "m_brand_id"
                                             , "m_component_id");

            this.DataSvc.CreateDBParameters(1, out lUpdateParams);
            lParam = lUpdateParams[0];
            lParam.ParameterName = "m_rec_state";
            lParam.DbType = DbType.Int16;
            lParam.Value = (Int16)1;

            this.DataSvc.CreateDBParameters(2, out lWhereParams);
            lWhereParams[0].Value = ABrandID;
            // AID is an Int64, so the second WHERE value is bound as a number, whereas the other
            // overload binds a code string.
            lWhereParams[1].Value = AID;

            result = (this.DataSvc.Update("T_Price_ComponentPrice", lQryString, lUpdateParams, lWhereParams, ref AErrorObj) > 0);

            return result;
        }

        /// <summary>
        /// 批量删除价格信息
        /// </summary>
        /// <param name="ATable">要删除的价格数据集</param>
        /// <param name="AErrorObj">错异处理类</param>
        private bool BatchDeleteFromDB(DataTable ATable, ref IErrorMsg AErrorObj)
        {
            // Soft-deletes the given rows inside one transaction and commits only when the result
            // after the loop is true. With zero rows the loop does not run, result stays false,
            // and the transaction is cancelled.
            bool result = false;

            // If BeginTrans reports an error, nothing is removed and false is returned with the
            // error left in AErrorObj.
            this.DataSvc.BeginTrans(ref AErrorObj);
            if (AErrorObj.IsOK)
            {
                string lBrandID;
                string lComponentCode;
                Int64 lComponentID;
                foreach (DataRow row in ATable.Rows)
                {
                    // Values come from the Original version because the rows are in Deleted state,
                    // and their current values cannot be read.
                    lBrandID = row["m_brand_id", DataRowVersion.Original].ToString();
                    lComponentCode = row["m_component_code", DataRowVersion.Original].ToString();
                    lComponentID = row["m_component_id", DataRowVersion.Original].ConvertToInt64();

                    result = RemoveFromDB(lBrandID, lComponentID, ref AErrorObj);
                }

                if (result)
                {
                    // A failed commit is followed by CancelTrans and turns the result to false, so
                    // the caller never sees true for changes that did not reach the database.
                    this.DataSvc.CommitAndReserveService(ref AErrorObj);
                    if (!AErrorObj.IsOK)
                    {
                        this.DataSvc.CancelTrans(ref AErrorObj);
                        result = false;
                    }
                }
                else
                {
                    this.DataSvc.CancelTrans(ref AErrorObj);
                }
            }

            return result;
        }

        /// <summary>
        /// Returns true for every brand and code, so BatchAddToDB takes its insert branch for each
        /// row.
        /// </summary>
        private bool CheckCode(string ABrandID, string ACode, ref IErrorMsg AErrorObj)
        {
            bool result = false;
            result = true;
            return result;
        }

        private bool BatchAddToDB(DataTable ATable, out ExDataTable ANewIDTable, ref IErrorMsg AErrorObj)
        {
            // Inserts every row of ATable, whatever its row state, in one transaction. It returns
            // in ANewIDTable a map from each row's client-side m_rid to its new database identity
            // and component ID. The map is set only after a successful commit.
            bool result = false;
            ANewIDTable = null;
            // The map table's schema comes from the base class. The loop fills its m_OldRID,
            // m_NewRID and m_ID columns.
            ExDataTable lNewIDTable = base.GetNewIDSchema("NewIDFieldDefine");

            // A null table raises an exception instead of returning false; the public callers
            // catch it and pass it to ErrorTransact.
            if (CCommonOperation.CheckMethodParameters(new object[] { ATable }))
            {
                this.DataSvc.BeginTrans(ref AErrorObj);

                if (AErrorObj.IsOK)
                {
                    IDataParameter[] lQueryParams = null;
                    IDataParameter lParam = null;

                    // One array of 30 parameters is created once and reused for every row. Each of
                    // the 30 slots is reassigned on every pass before Insert, so no value carries
                    // over from the previous row.
                    this.DataSvc.CreateDBParameters(30, out lQueryParams);

                    foreach (DataRow row in ATable.Rows)
                    {
                        string lBrandID = row["m_brand_id"].ToString();
                        string lCode = row["m_component_code"].ToString();
                        if (this.CheckCode(lBrandID, lCode, ref AErrorObj))
                        {
                            // Every new row gets a component ID from the ComponentID sequence. The
                            // string MakeSequence returns is parsed to Int64, and any
                            // m_component_id sent by the client is not used for the insert.
                            Int64 lComponentId = Int64.Parse(this.DataSvc.MakeSequence(
                                PriceSequenceDefine.ComponentID, "", 6, DBFieldDataType.Number));

                            lParam = lQueryParams[0];
                            // SetValue is given the column name, the DbType and the source row for
                            // each slot. The other columns of the insert are filled the same way,
                            // except for the generated ID and the record state.
                            this.SetValue("m_brand_id", DbType.String, row, ref lParam);

                            lParam = lQueryParams[1];
                            lParam.ParameterName = "m_component_id";
                            lParam.DbType = DbType.Int64;
                            lParam.Value = lComponentId;

                            lParam = lQueryParams[2];
                            this.SetValue("m_sort_id", DbType.String, row, ref lParam);

                            lParam = lQueryParams[3];
                           
                            this.SetValue("m_component_code", DbType.String, row, ref lParam);

                            lParam = lQueryParams[4];
                            this.SetValue("m_name", DbType.String, row, ref lParam);

                            lParam = lQueryParams[5];
                            this.SetValue("m_calculate_mode_id", DbType.Int64, row, ref lParam);

                            lParam = lQueryParams[6];
                            this.SetValue("m_ischecksize", DbType.Boolean, row, ref lParam);

                            lParam = lQueryParams[7];
                            this.SetValue("m_adjustmode_id", DbType.Int64, row, ref lParam);

                            lParam = lQueryParams[8];
                            this.SetValue("m_pricegrade_1", DbType.Decimal, row, ref lParam);

                            lParam = lQueryParams[9];
                            this.SetValue("m_pricegrade_2", DbType.Decimal, row, ref lParam);

                            lParam = lQueryParams[10];
                            this.SetValue("m_pricegrade_3", DbType.Decimal, row, ref lParam);

                            lParam = lQueryParams[11];
                            this.SetValue("m_pricegrade_4", DbType.Decimal, row, ref lParam);

                            lParam = lQueryParams[12];
                            this.SetValue("m_pricegrade_5", DbType.Decimal, row, ref lParam);

                            lParam = lQueryParams[13];
                            this.SetValue("m_pricegrade_6", DbType.Decimal, row, ref lParam);

                            lParam = lQueryParams[14];
                            this.SetValue("m_pricegrade_7", DbType.Decimal, row, ref lParam);

                            lParam = lQueryParams[15];
                            this.SetValue("m_pricegrade_8", DbType.Decimal, row, ref lParam);

                            lParam = lQueryParams[16];
                            this.SetValue("m_pricegrade_9", DbType.Decimal, row, ref lParam);

                            lParam = lQueryParams[17];
                            this.SetValue("m_pricegrade_10", DbType.Decimal, row, ref lParam);

                            lParam = lQueryParams[18];
                            // New rows are written with m_rec_state 0 whatever the incoming row
                            // holds, so a freshly added price is never in the soft-deleted state.
                            lParam.ParameterName = "m_rec_state";
                            lParam.DbType = DbType.Int16;
                            lParam.Value = (short)0;

                            lParam = lQueryParams[19];
                            this.SetValue("m_workingsort_code", DbType.String, row, ref lParam);

                            lParam = lQueryParams[20];
                            this.SetValue("m_rawmaterial_code", DbType.String, row, ref lParam);

                            lParam = lQueryParams[21];
                            this.SetValue("m_descriptionData", DbType.Binary, row, ref lParam);

                            lParam = lQueryParams[22];
                            this.SetValue("m_process_mode", DbType.String, row, ref lParam);

                            lParam = lQueryParams[23];
                            this.SetValue("m_iskey", DbType.Boolean, row, ref lParam);

                            lParam = lQueryParams[24];
                            this.SetValue("m_is_calculate_price", DbType.Boolean, row, ref lParam);

                            lParam = lQueryParams[25];
                            this.SetValue("m_minamount", DbType.Double, row, ref lParam);

                            lParam = lQueryParams[26];
                            this.SetValue("m_sizespec", DbType.String, row, ref lParam);

                            lParam = lQueryParams[27];
                            this.SetValue("m_remark", DbType.String, row, ref lParam);

                            lParam = lQueryParams[28];
                            this.SetValue("m_color_price", DbType.Binary, row, ref lParam);

                            lParam = lQueryParams[29];
                            this.SetValue("m_size_price", DbType.Binary, row, ref lParam);

                            // Insert reports the number of affected rows. Zero means failure, and
                            // the break leaves result false so the transaction is cancelled below.
                            result = (this.DataSvc.Insert("T_Price_ComponentPrice", lQueryParams, ref AErrorObj) > 0);
                            if (!result)
                            {
                                break;
                            }

                            DataRow lRow = lNewIDTable.NewRow();
                            // m_OldRID keeps the temporary key the client gave the row, so the
                            // client can match each new identity to the row it sent.
                            lRow["m_OldRID"] = row["m_rid"].ToString();

                            //获取添加后的RID;
                            lRow["m_NewRID"] = this.DataSvc.GetIdentity(EDatabaseName.EasyBom, "T_Price_ComponentPrice", Identity_Scope.None);

                            lRow["m_ID"] = lComponentId.ToString();
                            lNewIDTable.Rows.Add(lRow);
                        }
                        else
                        {
                            result = false;
                            m_ErrorManager.SetDynamicErrorMsgEntity("Error_UnIdentity", "Code is not Identity", null as Exception, ref AErrorObj);
                            break;
                        }
                    }

                    // An empty ATable never sets result to true, so it also ends in CancelTrans
                    // and returns false.
                    if (result)
                    {
                        this.DataSvc.CommitAndReserveService(ref AErrorObj);
                        if (!AErrorObj.IsOK)
                        {
                            this.DataSvc.CancelTrans(ref AErrorObj);
                            result = false;
                            ANewIDTable = null;
                        }
                        else
                        {
                            // AcceptChanges turns the map rows into Unchanged rows before the
                            // table is handed back to be serialized.
                            lNewIDTable.AcceptChanges();
                            ANewIDTable = lNewIDTable;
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
                m_ErrorManager.RaiseException("Data is not exist.");

            }

            return result;
        }

        private bool BatchSaveToDB(DataTable ATable, ref IErrorMsg AErrorObj)
        {
            // Writes each modified row of ATable back to its database row, matched by brand and
            // component ID, inside one transaction. It returns false when the table holds no
            // modified rows, and then no transaction is opened.
            bool result = false;

            IDataParameter[] lQueryParams = null;
            IDataParameter[] lWhereParams = null;

            if (CCommonOperation.CheckMethodParameters(new object[] { ATable }))
            {
                // Only rows in Modified state are sent. Added and Deleted rows in the same table
                // are handled by BatchAddToDB and BatchDeleteFromDB.
                DataTable lTempTable = ATable.GetChanges(DataRowState.Modified);

                if (lTempTable != null && lTempTable.Rows.Count > 0)
                {
                    string lWhereExp = string.Format("({0} = ?) and ({1} = ?)"
                                                                    , "m_brand_id"
                                                                    , "m_component_id");

                    CCommonOperation.TransactSQLString(ref lWhereExp);

                    this.DataSvc.BeginTrans(ref AErrorObj);
                    if (AErrorObj.IsOK)
                    {
                        foreach (DataRow row in lTempTable.Rows)
                        {
                            // The row's m_rid is passed, together with the row, to
                            // ExDataTable.GetModifiedField, which supplies the SET parameters for
                            // this row.
                            Int64 lRid = row["m_rid"].ConvertToInt64();

                            IDataParameter lParam = null;

                            lQueryParams = ((ExDataTable)ATable).GetModifiedField(row, lRid);

                            // When GetModifiedField gives nothing, the code falls back to writing
                            // a fixed set of 27 columns from the row.
                            if (lQueryParams == null || lQueryParams.Length == 0)
                            {
                                lParam = null;

                                // 27 is the insert's 30 columns minus m_brand_id, m_component_id
                                // and m_sort_id. The first two form the WHERE key, and the sort is
                                // changed through UpdateSort.
                                this.DataSvc.CreateDBParameters(27, out lQueryParams);

                                lParam = lQueryParams[0];
                                this.SetValue("m_component_code", DbType.String, row, ref lParam);

                                lParam = lQueryParams[1];
                                this.SetValue("m_name", DbType.String, row, ref lParam);

                                lParam = lQueryParams[2];
                                this.SetValue("m_calculate_mode_id", DbType.Int64, row, ref lParam);

                                lParam = lQueryParams[3];
                                this.SetValue("m_ischecksize", DbType.Boolean, row, ref lParam);

                                lParam = lQueryParams[4];
                                this.SetValue("m_adjustmode_id", DbType.Int64, row, ref lParam);

                                lParam = lQueryParams[5];
                                this.SetValue("m_pricegrade_1", DbType.Decimal, row, ref lParam);

                                lParam = lQueryParams[6];
                                this.SetValue("m_pricegrade_2", DbType.Decimal, row, ref lParam);

                                lParam = lQueryParams[7];
                                this.SetValue("m_pricegrade_3", DbType.Decimal, row, ref lParam);

                                lParam = lQueryParams[8];
                                this.SetValue("m_pricegrade_4", DbType.Decimal, row, ref lParam);

                                lParam = lQueryParams[9];
                                this.SetValue("m_pricegrade_5", DbType.Decimal, row, ref lParam);

                                lParam = lQueryParams[10];
                                this.SetValue("m_pricegrade_6", DbType.Decimal, row, ref lParam);

                                lParam = lQueryParams[11];
                                this.SetValue("m_pricegrade_7", DbType.Decimal, row, ref lParam);

                                lParam = lQueryParams[12];
                                this.SetValue("m_pricegrade_8", DbType.Decimal, row, ref lParam);

                                lParam = lQueryParams[13];
                                this.SetValue("m_pricegrade_9", DbType.Decimal, row, ref lParam);

                                lParam = lQueryParams[14];
                                this.SetValue("m_pricegrade_10", DbType.Decimal, row, ref lParam);

                                // A full-row update also writes m_rec_state 0, so saving a row
                                // this way makes it active even if it was soft-deleted before.
                                lParam = lQueryParams[15];
                                lParam.ParameterName = "m_rec_state";
                                lParam.DbType = DbType.Int16;
                                lParam.Value = (short)0;

                                lParam = lQueryParams[16];
                                this.SetValue("m_workingsort_code", DbType.String, row, ref lParam);

                                lParam = lQueryParams[17];
                                this.SetValue("m_rawmaterial_code", DbType.String, row, ref lParam);

                                lParam = lQueryParams[18];
                                this.SetValue("m_descriptionData", DbType.Binary, row, ref lParam);

                                lParam = lQueryParams[19];
                                this.SetValue("m_process_mode", DbType.String, row, ref lParam);

                                lParam = lQueryParams[20];
                                this.SetValue("m_iskey", DbType.Boolean, row, ref lParam);

                                lParam = lQueryParams[21];
                                this.SetValue("m_is_calculate_price", DbType.Boolean, row, ref lParam);

                                lParam = lQueryParams[22];
                                this.SetValue("m_minamount", DbType.Double, row, ref lParam);

                                lParam = lQueryParams[23];
                                this.SetValue("m_sizespec", DbType.String, row, ref lParam);

                                lParam = lQueryParams[24];
                                this.SetValue("m_remark", DbType.String, row, ref lParam);

                                lParam = lQueryParams[25];
                                this.SetValue("m_color_price", DbType.Binary, row, ref lParam);

                                lParam = lQueryParams[26];
                                this.SetValue("m_size_price", DbType.Binary, row, ref lParam);
                            }

                            // New WHERE parameters are created for each row. Their order must
                            // match lWhereExp: brand first, then component ID.
                            this.DataSvc.CreateDBParameters(2, out lWhereParams);
                            // The key is read from the row's current values, so the update finds
                            // the database row by the brand and component ID the row holds now.
                            string lBrandID = row["m_brand_id"].ToString();
                            Int64 lPriceID = row["m_component_id"].ConvertToInt64();
                            lWhereParams[0].Value = lBrandID;
                            lWhereParams[1].Value = lPriceID;

                            result = (this.DataSvc.Update("T_Price_ComponentPrice"
                                                       , lWhereExp
                                                       , lQueryParams
                                                       , lWhereParams
                                                       , ref AErrorObj) > 0);
                            // If no row matched the key, Update returns 0. That counts as a
                            // failure: the loop stops and the whole transaction is cancelled,
                            // including rows already updated.
                            if (!result)
                            {
                                break;
                            }
                        }


                        if (result)
                        {
                            this.DataSvc.CommitAndReserveService(ref AErrorObj);
                            if (!AErrorObj.IsOK)
                            {
                                this.DataSvc.CancelTrans(ref AErrorObj);
                                result = false;
                            }
                        }
                        else
                        {
                            this.DataSvc.CancelTrans(ref AErrorObj);
                        }
                    }
                }
            }
            else
            {
                m_ErrorManager.RaiseException("Data is null .");
            }

            return result;
        }

        private bool AddStatItemToDB(string ABrandID, string AComponentCode, string ASortID, string AStatDetailID, ref IErrorMsg AErrorObj)
        {
            // Inserts one row into T_Stat_Relation that links a component code, under a brand, to
            // a statistics sort and detail. The four parameters are named, and no DbType is set on
            // them.
            bool result = false;

            IDataParameter[] lQueryParams = null;
            IDataParameter lParam = null;

            this.DataSvc.CreateDBParameters(4, out lQueryParams);

            lParam = lQueryParams[0];
            lParam.ParameterName = "m_brand_id";
            lParam.Value = ABrandID;

            lParam = lQueryParams[1];
            lParam.ParameterName = "m_component_code";
            lParam.Value = AComponentCode;

            lParam = lQueryParams[2];
            lParam.ParameterName = "m_statsort_id";
            lParam.Value = ASortID;

            lParam = lQueryParams[3];
            lParam.ParameterName = "m_statdetail_id";
            lParam.Value = AStatDetailID;

            result = (this.DataSvc.Insert("T_Stat_Relation", lQueryParams, ref AErrorObj) > 0);

            return result;
        }

        private bool RemoveStatItemFormDB(string ABrandID, string AComponentCode, string AStatDetailID, ref IErrorMsg AErrorObj)
        {
            // Deletes the relation rows whose component code and statistics detail ID both match.
            // It returns true when at least one row was deleted.
            bool result = false;

            string lQryString = string.Format("({0} = ?) and ({1} = ?)"
                                            , "m_component_code"
                                            , "m_statdetail_id");

            IDataParameter[] lWhereParams = null;
            this.DataSvc.CreateDBParameters(2, out lWhereParams);

            lWhereParams[0].Value = AComponentCode;
            lWhereParams[1].Value = AStatDetailID;

            result = (this.DataSvc.Delete("T_Stat_Relation", lQryString, lWhereParams, ref AErrorObj) > 0);

            return result;
        }

        private bool UpdateStatItemToDB(string ABrandID
                                , string AOldComponentCode, string ACNewomponentCode
                                , ref IErrorMsg AErrorObj)
        {
            // Renames a component code in every T_Stat_Relation row of the brand that carries the
            // old code. It returns false when no row matched, and UpdateStatItem then stops its
            // loop.
            bool result = false;

            string lQryString = string.Format("({0} = ?) and ({1} = ?)"
                                            , "m_brand_id"
                                            , "m_component_code");
            IDataParameter[] lUpdateParams = null;
            IDataParameter[] lWhereParams = null;

            this.DataSvc.CreateDBParameters(1, out lUpdateParams);
            IDataParameter lParam = lUpdateParams[0];
            lParam.ParameterName = "m_component_code";
            lParam.Value = ACNewomponentCode;

            this.DataSvc.CreateDBParameters(2, out lWhereParams);

            lWhereParams[0].Value = ABrandID;
            lWhereParams[1].Value = AOldComponentCode;

            result = (this.DataSvc.Update("T_Stat_Relation", lQryString, lUpdateParams, lWhereParams, ref AErrorObj) > 0);

            return result;
        }
        #endregion

        #region ILocalComponentPriceService 成员

        /// <summary>
        /// 新增
        /// </summary>
        /// <param name="AData">新数据</param>
        /// <param name="ASysData">配置数据</param>
        /// <returns>操作结果</returns>
        public bool Add(ref byte[] AData, ref byte[] ASysData)
        {
            // Inserts every row of the incoming table through BatchAddToDB. On success AData is
            // replaced by the serialized old-to-new ID map; on failure it is set to null.
            bool result = false;

            this.BeginTransactSystemData(ASysData);
            IErrorMsg lErrorObj = this.GetErrorObj(ref m_ErrorObj);

            try
            {
                // A null AData raises an exception that the catch below hands to ErrorTransact, so
                // the call returns false and the error is carried back in ASysData.
                if (AData != null)
                {
                    ExDataTable lTable = new ExDataTable();
                    ExDataTable lNewIDTable = null;
                    lTable.Vdata = AData;

                    using (IDataAccess dataSvc = this.DataSvc)
                    {
                        // BatchAddToDB does not filter by row state, so every row in AData is
                        // inserted, not only rows marked Added.
                        result = this.BatchAddToDB(lTable, out lNewIDTable, ref lErrorObj);
                        if (result && lNewIDTable != null)
                        {
                            AData = lNewIDTable.Vdata;
                        }
                        else
                        {
                            AData = null;
                        }
                    }
                }
                else
                {
                    m_ErrorManager.RaiseException("Data is null.");
                }
            }
            catch (Exception error)
            {
                this.ErrorTransact(error, ref lErrorObj);
            }
            finally
            {
                ASysData = this.EndTransactSystemData(lErrorObj);
            }

            return result;
        }

        public bool BatchSave(ref byte[] AData, ref byte[] ASysData)
        {
            // Applies adds, updates and soft deletes from one change-tracked table through
            // BatchSaveEntry. Because of the ref parameter, AData comes back holding the ID map of
            // the added rows, or null.
            bool result = false;
            IErrorMsg lErrorObj = this.GetErrorObj(ref m_ErrorObj);
            this.BeginTransactSystemData(ASysData);

            try
            {
                result = this.BatchSaveEntry(ref AData, ref lErrorObj);
            }
            catch (Exception error)
            {
                this.ErrorTransact(error, ref lErrorObj);
            }
            finally
            {
                ASysData = this.EndTransactSystemData(lErrorObj);
            }
            return result;
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="ABrandID">品牌ID</param>
        /// <param name="ACode">要删除的约束Code</param>
        /// <param name="ASysData">配置数据</param>
        /// <returns>操作结果</returns>
        public bool Remove(string ABrandID, string ACode, ref byte[] ASysData)
        {
            // Soft-deletes all price rows of a brand with the given component code. It commits
            // when at least one row changed and cancels otherwise.
            bool result = false;

            this.BeginTransactSystemData(ASysData);
            IErrorMsg lErrorObj = this.GetErrorObj(ref m_ErrorObj);

            try
            {
                using (IDataAccess dataSvc = this.DataSvc)
                {
                    // A false result covers both a failed update and a code that matched no row,
                    // and both lead to CancelTrans.
                    result = this.RemoveFromDB(ABrandID, ACode, ref lErrorObj);
                    if (result)
                    {
                        this.DataSvc.CommitAndReserveService(ref lErrorObj);
                        if (!lErrorObj.IsOK)
                        {
                            this.DataSvc.CancelTrans(ref lErrorObj);
                            result = false;
                        }
                    }
                    else
                    {
                        this.DataSvc.CancelTrans(ref lErrorObj);
                    }
                }
            }
            catch (Exception error)
            {
                this.ErrorTransact(error, ref lErrorObj);
            }
            finally
            {
                ASysData = this.EndTransactSystemData(lErrorObj);
            }

            return result;
        }

        /// <summary>
        /// 区域删除
        /// </summary>
        /// <param name="ABrandID">品牌ID</param>
        /// <param name="AData">要删除的区间数据集合</param>
        /// <param name="ASysData">配置数据</param>
        /// <returns>操作结果</returns>
        public bool RemoveRange(string ABrandID, byte[] AData, ref byte[] ASysData)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// 保存
        /// </summary>
        /// <param name="AData">老数据，含老数据变化</param>
        /// <param name="ASysData">配置数据</param>
        /// <returns>操作结果</returns>
        public bool Save(byte[] AData, ref byte[] ASysData)
        {
            // Writes back only the rows of AData that are in Modified state. A table with no
            // modified rows returns false without opening a transaction.
            bool result = false;

            this.BeginTransactSystemData(ASysData);
            IErrorMsg lErrorObj = this.GetErrorObj(ref m_ErrorObj);

            try
            {
                if (AData != null)
                {
                    ExDataTable lTable = new ExDataTable();
                    lTable.Vdata = AData;

                    using (IDataAccess dataSvc = this.DataSvc)
                    {
                        result = this.BatchSaveToDB(lTable, ref lErrorObj);
                    }
                }
                else
                {
                    m_ErrorManager.RaiseException("Data is null.");
                }
            }
            catch (Exception error)
            {
                this.ErrorTransact(error, ref lErrorObj);
            }
            finally
            {
                ASysData = this.EndTransactSystemData(lErrorObj);
            }
            return result;
        }

        /// <summary>
        /// 加载约束服务数据
        /// </summary>
        /// <param name="ABrandID">品牌ID</param>
        /// <param name="ASysData">配置数据</param>
        /// <returns>数据</returns>
        public byte[] Load(string ABrandID, ref byte[] ASysData)
        {
            // Returns every price row of a brand with the columns from GetFieldNames, or null when
            // the query returns no rows. The condition filters only on m_brand_id, so rows with
            // m_rec_state 1 are returned as well.
            byte[] result = null;
            IErrorMsg lErrorObj = this.GetErrorObj(ref m_ErrorObj);
            this.BeginTransactSystemData(ASysData);

            try
            {
                string lQryString = string.Format("({0} = ?)"
                                                , "m_brand_id");
                CCommonOperation.TransactSQLString(ref lQryString);

                IDataParameter[] lParams = null;
                // The parameters are created before the using block, from the same DataSvc
                // property that the block then wraps.
                this.DataSvc.CreateDBParameters(1, out lParams);
                lParams[0].Value = ABrandID;

                ExDataTable lTable = null;
                using (IDataAccess dataSvc = this.DataSvc)
                {
                    string lFields = GetFieldNames();
                    if (this.DataSvc.Select("T_Price_ComponentPrice", lFields, lQryString, out lTable, lParams, ref lErrorObj) > 0)
                    {
                        result = lTable.Vdata;
                    }
                }
            }
            catch (Exception error)
            {
                this.ErrorTransact(error, ref lErrorObj);
            }
            finally
            {
                ASysData = this.EndTransactSystemData(lErrorObj);
            }

            return result;
        }

        private string GetFieldNames()
        {
            // The column list shared by Load, the query methods and ColligateQuery. It leaves out
            // m_descriptionData, which QueryDescriptionData reads on its own. The last entry has
            // no trailing comma, so any column added at the end must move the comma.
            StringBuilder lFields = new StringBuilder();
            lFields.Append("m_rid,");
            lFields.Append("m_brand_id,");
            lFields.Append("m_sort_id,");
            lFields.Append("m_component_id,");
            lFields.Append("m_component_code,");
            lFields.Append("m_workingsort_code,");
            lFields.Append("m_rawmaterial_code,");
            lFields.Append("m_name,");
            lFields.Append("m_calculate_mode_id,");
            lFields.Append("m_ischecksize,");
            lFields.Append("m_adjustmode_id,");
            lFields.Append("m_iskey,");
            lFields.Append("m_is_calculate_price,");
            lFields.Append("m_process_mode,");
            lFields.Append("m_minamount,");
            lFields.Append("m_sizespec,");
            lFields.Append("m_remark,");
            lFields.Append("m_pricegrade_1,");
            lFields.Append("m_pricegrade_2,");
            lFields.Append("m_pricegrade_3,");
            lFields.Append("m_pricegrade_4,");
            lFields.Append("m_pricegrade_5,");
            lFields.Append("m_pricegrade_6,");
            lFields.Append("m_pricegrade_7,");
            lFields.Append("m_pricegrade_8,");
            lFields.Append("m_pricegrade_9,");
            lFields.Append("m_pricegrade_10,");
            lFields.Append("m_color_price,");
            lFields.Append("m_size_price");
            return lFields.ToString();
        }

        public byte[] QueryPriceByCode(string ABrandID, string ACode, ref byte[] ASysData)
        {
            // Returns the price rows for one brand and component code.
            byte[] result = null;
            IErrorMsg lErrorObj = this.GetErrorObj(ref m_ErrorObj);
            this.BeginTransactSystemData(ASysData);

            try
            {
                string lQryString = string.Format("({0} = ?) and ({1} = ?)"
                , "m_brand_id"
                , "m_component_code");
                CCommonOperation.TransactSQLString(ref lQryString);

                IDataParameter[] lParams = null;
                this.DataSvc.CreateDBParameters(2, out lParams);
                lParams[0].Value = ABrandID;
                lParams[1].Value = ACode;

                ExDataTable lTable = null;
                using (IDataAccess dataSvc = this.DataSvc)
                {
                    string lFields = GetFieldNames();
                    if (this.DataSvc.Select("T_Price_ComponentPrice", lFields, lQryString, out lTable, lParams, ref lErrorObj) > 0)
                    {
                        // If the table comes back empty, one row is made up from the brand, the
                        // code and a price taken from the part definition. AcceptChanges marks
                        // that row Unchanged, so if the table is later sent back through BatchSave
                        // it is not treated as an added row.
                        if (lTable.Rows.Count == 0)
                        {
                            DataRow lRow = lTable.NewRow();
                            lTable.Rows.Add(lRow);
                            lRow["m_brand_id"] = ABrandID;
                            lRow["m_component_code"] = ACode;
                            lRow["m_pricegrade_1"] = QueryPriceByPartDefine(ABrandID, ACode);
                            lRow.AcceptChanges();
                        }

                        result = lTable.Vdata;
                    }
                }
            }
            catch (Exception error)
            {
                this.ErrorTransact(error, ref lErrorObj);
            }
            finally
            {
                ASysData = this.EndTransactSystemData(lErrorObj);
            }

            return result;
        }

        private double QueryPriceByPartDefine(string ABrandID, string ACode)
        {
            // Reads a price for a code from its part definition and returns 0 when no price can be
            // read.
            double lResult = 0;
            this.GetErrorObj(ref m_ErrorObj);
            // The helper manager is given this instance's m_SysConfigRole and m_DataSvc, so its
            // lookup runs through the same data access object as the caller. It writes its errors
            // into m_ErrorObj.
            CPartDefineDBManager lManager = new CPartDefineDBManager();
            lManager.InitService(this.m_SysConfigRole, this.m_DataSvc);
            lManager.BrandID = ABrandID;

            CPartDefineEntity lEntity = lManager.GetDefineByCode(ACode, ref m_ErrorObj);
            // Every property whose name matches "price" under SameText is parsed, and the last
            // match wins. For example, a DefaultValue of "12.5" gives 12.5. A value that does not
            // parse sets lResult to 0 through TryParse, even if an earlier property had already
            // given a price.
            foreach (var item in lEntity.PropertyDefines)
	        {
                if (CCommonOperation.SameText(item.Name,"price"))
	            {
                    string lValue = (string)item.DefaultValue;
                    double.TryParse(lValue, out lResult);
	            }
	        }
            return lResult;
        }

        public byte[] StatQueryByDetail(string ABrandID, string AStatItemCode, ref byte[] ASysData)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public byte[] QueryPriceBySort(string ABrandID, string ASortID, ref byte[] ASysData)
        {
            // Returns all price rows of a brand in one sort, or null when there are none. The
            // first placeholder is the brand and the second is m_sort_id.
            byte[] result = null;

            this.BeginTransactSystemData(ASysData);
            IErrorMsg lErrorObj = this.GetErrorObj(ref m_ErrorObj);

            try
            {
                using (IDataAccess dataSvc = this.DataSvc)
                {
                    string lQryString = string.Format("({0} = ?) and ({1} = ?)"
                                                    , "m_brand_id"
                                                    , "m_sort_id");
                    CCommonOperation.TransactSQLString(ref lQryString);

                    IDataParameter[] lParams = null;
                    this.DataSvc.CreateDBParameters(2, out lParams);
                    lParams[0].Value = ABrandID;
                    lParams[1].Value = ASortID;

                    ExDataTable lTable = null;
                    string lFields = GetFieldNames();

                    Int64 lResultCount = this.DataSvc.Select("T_Price_ComponentPrice", lFields, lQryString, out lTable, lParams, ref lErrorObj);
                    if (lResultCount > 0)
                    {
                        result = lTable.Vdata;
                    }
                }
            }
            catch (Exception error)
            {
                this.ErrorTransact(error, ref lErrorObj);
            }
            finally
            {
                ASysData = this.EndTransactSystemData(lErrorObj);
            }

            return result;
        }

        public byte[] LoadByCalculatePrice(string ABrandID, string ASortID, ref byte[] ASysData)
        {
            // Serializes the rows from QueryComponentByCalculatePrice. It returns null when that
            // helper gives back no table.
            byte[] result = null;

            this.BeginTransactSystemData(ASysData);
            IErrorMsg lErrorObj = this.GetErrorObj(ref m_ErrorObj);

            try
            {
                using (IDataAccess dataSvc = this.DataSvc)
                {
                    ExDataTable lTable = this.QueryComponentByCalculatePrice(ABrandID, ASortID);
                    if (lTable != null)
                    {
                        result = lTable.Vdata;
                    }
                }
            }
            catch (Exception error)
            {
                this.ErrorTransact(error, ref lErrorObj);
            }
            finally
            {
                ASysData = this.EndTransactSystemData(lErrorObj);
            }

            return result;
        }

        private ExDataTable QueryComponentByCalculatePrice(string ABrandID, string ASortID)
        {
            ExDataTable lTable = null;

            // Brand and sort are parameters, while the m_is_calculate_price test uses the literal
            // 1 in the SQL text. That is why only two parameters are created for three conditions.
            string lQryString = string.Format("({0} = ?) and ({1} = ?) and ({2} = 1)"
                                            , "m_brand_id"
                                            , "m_sort_id"
                                            , "m_is_calculate_price");
            CCommonOperation.TransactSQLString(ref lQryString);

            IDataParameter[] lParams = null;
            this.DataSvc.CreateDBParameters(2, out lParams);
            lParams[0].Value = ABrandID;
            lParams[1].Value = ASortID;

            string lFields = GetFieldNames();
            
            // This Select overload takes no error object, so a failed query only shows up as a
            // null or empty lTable.
            this.DataSvc.Select("T_Price_ComponentPrice", lFields, lQryString, out lTable, lParams);
            
            return lTable;
        }

        public bool UpdateSort(string ABrandID, Int64 AComponentID, string AOldSortID, string ANewSortID, ref byte[] ASysData)
        {
            // Moves one component to ANewSortID. It matches the row by brand and component ID and
            // returns true when at least one row was updated. The single update runs without an
            // explicit transaction.
            bool result = false;

            this.BeginTransactSystemData(ASysData);
            IErrorMsg lErrorObj = this.GetErrorObj(ref m_ErrorObj);

            try
            {
                using (IDataAccess dataSvc = this.DataSvc)
                {
                    string lQryString = string.Format("({0} = ?) and ({1} = ?)"
                                                , "m_brand_id"
                                                , "m_component_id");
                    CCommonOperation.TransactSQLString(ref lQryString);

                    IDataParameter[] lUpdateParams = null;
                    IDataParameter lParam = null;

                    this.DataSvc.CreateDBParameters(1, out lUpdateParams);
                    lParam = lUpdateParams[0];
                    lParam.ParameterName = "m_sort_id";
                    lParam.DbType = DbType.String;
                    lParam.Value = ANewSortID;

                    IDataParameter[] lQueryParams = null;
                    this.DataSvc.CreateDBParameters(2, out lQueryParams);
                    lQueryParams[0].Value = ABrandID;
                    lQueryParams[1].Value = AComponentID;

                    result = (this.DataSvc.Update("T_Price_ComponentPrice", lQryString
                                                             , lUpdateParams, lQueryParams
                                                             , ref lErrorObj) > 0);
                }
            }
            catch (Exception error)
            {
                this.ErrorTransact(error, ref lErrorObj);
            }
            finally
            {
                ASysData = this.EndTransactSystemData(lErrorObj);
            }

            return result;
        }

        public byte[] QueryDescriptionData(Int64 ARid, ref byte[] ASysData)
        {
            // Reads only the binary m_descriptionData column of the row with the given m_rid. Load
            // and the other queries built on GetFieldNames do not return this column.
            byte[] result = null;
            this.BeginTransactSystemData(ASysData);
            IErrorMsg lErrorObj = this.GetErrorObj(ref m_ErrorObj);

            try
            {
                using (IDataAccess dataSvc = this.DataSvc)
                {
                    string lQryString = string.Format("({0} = ?)"
                                                    , "m_rid");
                    CCommonOperation.TransactSQLString(ref lQryString);

                    IDataParameter[] lParams = null;
                    this.DataSvc.CreateDBParameters(1, out lParams);
                    lParams[0].Value = ARid;

                    ExDataTable lTable = null;
                    string lFields = "m_descriptionData";

                    Int64 lResultCount = this.DataSvc.Select("T_Price_ComponentPrice",
                        lFields, lQryString, out lTable, lParams, ref lErrorObj);
                    if (lResultCount > 0)
                    {
                        result = lTable.Vdata;
                    }
                }
            }
            catch (Exception error)
            {
                this.ErrorTransact(error, ref lErrorObj);
            }
            finally
            {
                ASysData = this.EndTransactSystemData(lErrorObj);
            }

            return result;
        }

        public byte[] QueryMatchMaterials(string ABrandID, string ACode, ref byte[] ASysData)
        {
            // Lists code and name of the key components, those with m_iskey true, whose code
            // starts with ACode. This method sets DataWrapSvc.SystemData directly instead of
            // calling BeginTransactSystemData.
            byte[] result = null;

            IErrorMsg lErrorObj = this.GetErrorObj(ref m_ErrorObj);
            this.DataWrapSvc.SystemData = ASysData;

            try
            {
                using (IDataAccess dataSvc = this.DataSvc)
                {
                    // "? + '%'" appends the wildcard to the bound value inside SQL, so ACode "AB"
                    // matches codes such as "AB01". A null ACode is bound as an empty string and
                    // matches every key component of the brand.
                    string lQryString = string.Format("({0} like ? + '%') and ({1} = ?) and ({2} = ?)"
                                                    , "m_component_code"
                                                    , "m_brand_id"
                                                    , "m_iskey");
                    CCommonOperation.TransactSQLString(ref lQryString);

                    IDataParameter[] lParams = null;
                    this.DataSvc.CreateDBParameters(3, out lParams);
                    lParams[0].Value = ACode ?? string.Empty;
                    lParams[1].Value = ABrandID;
                    lParams[2].Value = true;

                    string lFields = string.Format("{0},{1} ", "m_component_code", "m_name");

                    ExDataTable lTable = null;

                    Int64 lResultCount = this.DataSvc.Select("T_Price_ComponentPrice", lFields, lQryString, out lTable, lParams, ref lErrorObj);

                    if (lResultCount > 0)
                    {
                        result = lTable.Vdata;
                    }
                }
            }
            catch (Exception error)
            {
                this.ErrorTransact(error, ref lErrorObj);
            }
            finally
            {
                ASysData = this.EndTransactSystemData(lErrorObj);
            }

            return result;
        }

        /// <summary>
        /// 根据系列材料列表
        /// </summary>
        public byte[] QueryMaterialsByCode(string ABrandID, string ACode, ref byte[] ASysData)
        {
            // An empty or null code returns null at once: no query runs, and ASysData is returned
            // to the caller unchanged because EndTransactSystemData is not reached.
            byte[] result = null;
            if (!string.IsNullOrEmpty(ACode))
            {
                IErrorMsg lErrorObj = this.GetErrorObj(ref m_ErrorObj);

                this.DataWrapSvc.SystemData = ASysData;

                try
                {
                    using (IDataAccess dataSvc = this.DataSvc)
                    {
                        // The three m_displayname columns are empty string literals, so each
                        // result row has those columns present but blank.
                        string lFields = string.Format("t1.{0},t1.{1},t2.{2},t2.{3},t2.{4},{5},{6},{7} "
                            , "m_component_code", "m_name", "m_calculate_1", "m_calculate_2", "m_calculate_3", "''as m_displayname_1", "''as m_displayname_2", "''as m_displayname_3");
                        // The left join keeps price rows that have no calculation mode.
                        // Soft-deleted rows (m_rec_state 1) are excluded from both tables, and a
                        // null state counts as active. The code is compared with "=", not with a
                        // prefix like.
                        string lQryString = string.Format("select {0} from {1} as t1 left join {2} as t2 on t1.{3} = t2.{4}  where (t1.{5} = ?) and (t1.{6} = ?) and (t1.{7} = ?) " +
                                                         "and ((t1.m_rec_state is null) or (t1.m_rec_state <> 1)) and ((t2.m_rec_state is null) or (t2.m_rec_state <> 1))"
                            , lFields
                            , "T_Price_ComponentPrice"
                            , "T_Price_CalculateMode"
                            , "m_calculate_mode_id"
                            , "m_calculate_mode_id"
                            , "m_component_code"
                            , "m_brand_id"
                            , "m_iskey"
                           );

                        IDataParameter[] lParams = null;
                        this.DataSvc.CreateDBParameters(3, out lParams);
                        // Bound by position in the order of the WHERE clause: code, then brand,
                        // then the m_iskey flag.
                        lParams[0].Value = ACode;
                        lParams[1].Value = ABrandID;
                        lParams[2].Value = true;


                      

                        ExDataTable lTable = null;

                        Int64 lResultCount = this.DataSvc.GetDataTable( lQryString, ref lTable, ref lErrorObj, lParams);

                        if (lResultCount > 0)
                        {
                            result = lTable.Vdata;
                        }
                    }
                }
                catch (Exception error)
                {
                    this.ErrorTransact(error, ref lErrorObj);
                }
                finally
                {
                    ASysData = this.EndTransactSystemData(lErrorObj);
                }
            }

            return result;
        }

        public bool AddStatItem(string ABrandID, string AComponentCode, string ASortID, string AStatDetailID, ref byte[] ASysData)
        {
            // Adds one statistics relation row with a single insert, outside any explicit
            // transaction.
            bool result = false;

            IErrorMsg lErrorObj = this.GetErrorObj(ref m_ErrorObj);

            this.BeginTransactSystemData(ASysData);

            try
            {
                using (IDataAccess dataSvc = this.DataSvc)
                {
                    result = this.AddStatItemToDB(ABrandID, AComponentCode, ASortID, AStatDetailID, ref lErrorObj);
                }
            }
            catch (Exception error)
            {
                this.ErrorTransact(error, ref lErrorObj);
            }
            finally
            {
                ASysData = this.EndTransactSystemData(lErrorObj);
            }

            return result;
        }

        public bool RemoveStatItem(string ABrandID, string AComponentCode, string AStatDetailID, ref byte[] ASysData)
        {
            // Removes the statistics relation rows for a code and detail ID with a single delete,
            // outside any explicit transaction.
            bool result = false;

            IErrorMsg lErrorObj = this.GetErrorObj(ref m_ErrorObj);

            this.BeginTransactSystemData(ASysData);

            try
            {
                using (IDataAccess dataSvc = this.DataSvc)
                {
                    result = this.RemoveStatItemFormDB(ABrandID, AComponentCode, AStatDetailID, ref lErrorObj);
                }
            }
            catch (Exception error)
            {
                this.ErrorTransact(error, ref lErrorObj);
            }
            finally
            {
                ASysData = this.EndTransactSystemData(lErrorObj);
            }

            return result;
        }

        public bool UpdateStatItem(string ABrandID, byte[] AData, ref byte[] ASysData)
        {
            // Renames component codes in T_Stat_Relation. Each row of AData gives an old code in
            // m_old and a new code in m_new, and all renames run in one transaction. An empty
            // table returns false, and no transaction is opened.
            bool lResult = false;

            IErrorMsg lErrorObj = this.GetErrorObj(ref m_ErrorObj);
            this.BeginTransactSystemData(ASysData);
            try
            {
                ExDataTable lTable = new ExDataTable();
                lTable.Vdata = AData;

                if (lTable.Rows.Count > 0)
                {
                    using (IDataAccess dataSvc = this.DataSvc)
                    {
                        this.DataSvc.BeginTrans(ref lErrorObj);
                        if (lErrorObj.IsOK)
                        {
                            foreach (DataRow row in lTable.Rows)
                            {
                                string lOldComponentCode = row["m_old"].ToString();
                                string lNewComponentCode = row["m_new"].ToString();
                                lResult = this.UpdateStatItemToDB(ABrandID, lOldComponentCode, lNewComponentCode, ref lErrorObj);
                                // A row that matches no relation makes lResult false, which stops
                                // the loop and skips the commit.
                                if (!lResult)
                                {
                                    break;
                                }
                            }

                            if (lResult)
                            {
                                this.DataSvc.CommitAndReserveService(ref lErrorObj);
                                if (!lErrorObj.IsOK)
                                {
                                    this.DataSvc.CancelTrans(ref lErrorObj);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception error)
            {
                // An exception in the loop or the commit cancels the transaction before the error
                // is recorded.
                this.DataSvc.CancelTrans(ref lErrorObj);
                this.ErrorTransact(error, ref lErrorObj);
            }
            finally
            {
                ASysData = this.EndTransactSystemData(lErrorObj);
            }

            return lResult;
        }

        public byte[] QueryStatItemList(string ABrandID, string AComponentCode, ref byte[] ASysData)
        {
            // Returns the distinct statistics sort IDs linked to a brand's component code, or null
            // when there are none.
            byte[] result = null;
            IErrorMsg lErrorInfo = this.GetErrorObj(ref m_ErrorObj);
            this.BeginTransactSystemData(ASysData);

            try
            {
                string lQryString = string.Format("select distinct {0} from {1} where ({2} = ?) and ({3} = ?)"
                                                , "m_statsort_id"
                                                , "T_Stat_Relation"
                                                , "m_brand_id"
                                                , "m_component_code");
                CCommonOperation.TransactSQLString(ref lQryString);

                IDataParameter[] lParams = null;
                this.DataSvc.CreateDBParameters(2, out lParams);
                lParams[0].Value = ABrandID;
                lParams[1].Value = AComponentCode;

                using (IDataAccess dataSvc = this.DataSvc)
                {
                    ExDataTable lTable = null;
                    if (this.DataSvc.GetDataTable(lQryString, ref lTable, ref lErrorInfo, lParams) > 0)
                    {
                        result = lTable.Vdata;
                    }
                }
            }
            catch (Exception error)
            {
                this.ErrorTransact(error, ref lErrorInfo);
            }
            finally
            {
                ASysData = this.EndTransactSystemData(lErrorInfo);
            }

            return result;
        }

        public byte[] GetPageInfo(string ABrandID, byte[] ASearchCondition, ref byte[] ASysData)
        {
            // Unpacks the search condition and returns the matching key components for one page,
            // ordered by m_rid.
            byte[] result = null;
            this.BeginTransactSystemData(ASysData);
            IErrorMsg lErrorObj = this.GetErrorObj(ref m_ErrorObj);

            try
            {
                CDataWrapHelper lHelper = new CDataWrapHelper();
                lHelper.UserData = ASearchCondition;
                string lKey = string.Empty;
                string lValue = string.Empty;
                using (IDataAccess dataSvc = this.DataSvc)
                {
                    // Brand and sort are read from the condition bytes, and
                    // QueryComponentPageByKey receives these values.
                    string lBrandID = lHelper.ToString("m_brand_id");
                    string lSortID = lHelper.ToString("m_sort_id");
                    // The keys are tested in a fixed order, and the first one present decides the
                    // search value. For example, a condition holding both Code and Remark searches
                    // with the Code value. If none is present, lKey stays empty and no text filter
                    // is applied.
                    if (lHelper.Contains("Code"))
                    {
                        lKey = "m_component_code";
                        lValue = lHelper.ToString("Code");
                    }
                    else if (lHelper.Contains("Name"))
                    {
                        lKey = "m_component_code";
                        lValue = lHelper.ToString("Name");
                    }
                    else if (lHelper.Contains("Sizespec"))
                    {
                        lKey = "m_component_code";
                        lValue = lHelper.ToString("Sizespec");
                    }
                    else if (lHelper.Contains("ProcessMode"))
                    {
                        lKey = "m_component_code";
                        lValue = lHelper.ToString("ProcessMode");
                    }
                    else if (lHelper.Contains("Remark"))
                    {
                        lKey = "m_component_code";
                        lValue = lHelper.ToString("Remark");
                    }
                    else if (lHelper.Contains("All"))
                    {
                        // "All" is passed on as the key, and QueryComponentPageByKey treats it the
                        // same as an empty key: brand, sort and m_iskey only.
                        lKey = "All";
                        lValue = lHelper.ToString("All");
                    }

                    result = this.QueryComponentPageByKey(lBrandID, lSortID, lKey, lValue);
                }

            }
            catch (Exception error)
            {
                this.ErrorTransact(error, ref lErrorObj);
            }
            finally
            {
                ASysData = this.EndTransactSystemData(lErrorObj);
            }

            return result;
        }

        public byte[] SearchComponent(string ABrandID, byte[] ASearchCondition, ref byte[] ASysData)
        {
            // Like GetPageInfo, but it also limits the result to an m_rid range read from StartRID
            // and EndRID. It has no "All" branch, so a condition without a text key runs with an
            // empty key.
            byte[] result = null;
            this.BeginTransactSystemData(ASysData);
            IErrorMsg lErrorObj = this.GetErrorObj(ref m_ErrorObj);

            try
            {
                CDataWrapHelper lHelper = new CDataWrapHelper();
                lHelper.UserData = ASearchCondition;
                string lKey = string.Empty;
                string lValue = string.Empty;

                using (IDataAccess dataSvc = this.DataSvc)
                {
                    string lBrandID = lHelper.ToString("m_brand_id");
                    string lSortID = lHelper.ToString("m_sort_id");
                    Int64 lStartRID = lHelper.ToInt64("StartRID");
                    Int64 lEndRID = lHelper.ToInt64("EndRID");

                    if (lHelper.Contains("Code"))
                    {
                        lKey = "m_component_code";
                        lValue = lHelper.ToString("Code");
                    }
                    else if (lHelper.Contains("Name"))
                    {
                        lKey = "m_component_code";
                        lValue = lHelper.ToString("Name");
                    }
                    else if (lHelper.Contains("Sizespec"))
                    {
                        lKey = "m_component_code";
                        lValue = lHelper.ToString("Sizespec");
                    }
                    else if (lHelper.Contains("ProcessMode"))
                    {
                        lKey = "m_component_code";
                        lValue = lHelper.ToString("ProcessMode");
                    }
                    else if (lHelper.Contains("Remark"))
                    {
                        lKey = "m_component_code";
                        lValue = lHelper.ToString("Remark");
                    }

                    result = this.QueryComponentByKey(lBrandID, lSortID, lKey, lValue, lStartRID, lEndRID);
                }
            }
            catch (Exception error)
            {
                this.ErrorTransact(error, ref lErrorObj);
            }
            finally
            {
                ASysData = this.EndTransactSystemData(lErrorObj);
            }

            return result;
        }

        private byte[] QueryComponentPageByKey(string ABrandID, string ASortID, string AKey, string AValue)
        {
            // Builds one of four WHERE shapes, chosen by whether a sort is given and whether a
            // text key is given. Every shape requires m_iskey true. For example, with no sort, key
            // m_component_code and value "AB", the condition is brand, m_iskey and the code like
            // "AB%", with 3 parameters.
            byte[] result = null;
            string lQryString = string.Empty;
            IDataParameter[] lParams = null;
            if (string.IsNullOrEmpty(ASortID))
            {
                if (string.IsNullOrEmpty(AKey) || CCommonOperation.SameText(AKey, "All"))
                {
                    lQryString = string.Format("({0} = ?) and ({1} = ?) "
                                              , "m_brand_id"
                                              , "m_iskey");

                    this.DataSvc.CreateDBParameters(2, out lParams);

                    lParams[0].Value = ABrandID;
                    lParams[1].Value = true;
                }
                else
                {
                    // AKey is placed into the SQL text as a column name, while its value stays a
                    // bound parameter. The callers only pass the fixed name m_component_code here.
                    lQryString = string.Format("({0} = ?) and ({1} = ?)" +
                                                "and({2} like ? + '%') "
                                              , "m_brand_id"
                                              , "m_iskey"
                                              , AKey);

                    this.DataSvc.CreateDBParameters(3, out lParams);

                    lParams[0].Value = ABrandID;
                    lParams[1].Value = true;
                    lParams[2].Value = AValue ?? string.Empty;
                }
            }
            else
            {
                if (string.IsNullOrEmpty(AKey) || CCommonOperation.SameText(AKey, "All"))
                {
                    lQryString = string.Format("({0} = ?) and" +
                                                "({1} = ?) " +
                                                "and ({2} = ?)"
                                              , "m_brand_id"
                                              , "m_sort_id"
                                              , "m_iskey");

                    this.DataSvc.CreateDBParameters(3, out lParams);

                    lParams[0].Value = ABrandID;
                    lParams[1].Value = ASortID;
                    lParams[2].Value = true;
                }
                else
                {
                    lQryString = string.Format("({0} = ?) and" +
                                                "({1} = ?) " +
                                                "and ({2} = ?) " +
                                                "and ({3} like ? + '%')"
                                              , "m_brand_id"
                                              , "m_sort_id"
                                              , "m_iskey"
                                              , AKey);

                    this.DataSvc.CreateDBParameters(4, out lParams);

                    lParams[0].Value = ABrandID;
                    lParams[1].Value = ASortID;
                    lParams[2].Value = true;
                    lParams[3].Value = AValue ?? string.Empty;
                }
            }

            CCommonOperation.TransactSQLString(ref lQryString);

            // The ORDER BY is appended after TransactSQLString has processed the condition, so
            // that call only ever sees the WHERE part.
            lQryString += string.Format("  order by {0} asc", "m_rid");

            // "*" returns every column, including m_descriptionData, unlike the queries built on
            // GetFieldNames.
            string lFieldNames = "*";
            ExDataTable lTable = null;
            Int64 lResultCount = this.DataSvc.Select("T_Price_ComponentPrice", lFieldNames, lQryString, out lTable, lParams);
            if (lResultCount > 0)
            {
                result = lTable.Vdata;
            }

            return result;
        }

        private byte[] QueryComponentByKey(string ABrandID, string ASortID, string AKey, string AValue, Int64 AStartRID, Int64 AEndRID)
        {
            // Same four shapes as QueryComponentPageByKey, each with an inclusive m_rid range
            // added. For example, a StartRID of 100 and an EndRID of 200 return rows 100 through
            // 200, including both ends.
            byte[] result = null;
            string lQryString = string.Empty;
            IDataParameter[] lParams = null;
            if (string.IsNullOrEmpty(ASortID))
            {
                if (string.IsNullOrEmpty(AKey) || CCommonOperation.SameText(AKey, "All"))
                {
                    lQryString = string.Format("({0} = ?) " +
                                                "and ({1} = ?) " +
                                                "and ({2} >= ?) " +
                                                "and ({3} <= ?)"
                                            , "m_brand_id"
                                            , "m_iskey"
                                            , "m_rid"
                                            , "m_rid");

                    this.DataSvc.CreateDBParameters(4, out lParams);

                    lParams[0].Value = ABrandID;
                    lParams[1].Value = true;
                    lParams[2].Value = AStartRID;
                    lParams[3].Value = AEndRID;
                }
                else
                {
                    lQryString = string.Format("({0} = ?) and ({1} = ?)" +
                                                    "and({2} like ? + '%') " +
                                                    "and ({3} >= ?) and ({4} <= ?)"
                                              , "m_brand_id"
                                              , "m_iskey"
                                              , AKey
                                              , "m_rid"
                                              , "m_rid");
                    
                    this.DataSvc.CreateDBParameters(5, out lParams);

                    lParams[0].Value = ABrandID;
                    lParams[1].Value = true;
                    lParams[2].Value = AValue ?? string.Empty;
                    lParams[3].Value = AStartRID;
                    lParams[4].Value = AEndRID;
                }
            }
            else
            {
                if (string.IsNullOrEmpty(AKey) || CCommonOperation.SameText(AKey, "All"))
                {
                    lQryString = string.Format("({0} = ?) and" +
                                                "({1} = ?) " +
                                                "and ({2} = ?) " +
                                                " and ({3} >= ?) " +
                                                "and ({4} <= ?)"
                                              , "m_brand_id"
                                              , "m_sort_id"
                                              , "m_iskey"
                                              , "m_rid"
                                              , "m_rid");

                    // The parameter order follows the placeholders: brand, sort, m_iskey, then the
                    // lower and upper m_rid bounds.
                    this.DataSvc.CreateDBParameters(5, out lParams);

                    lParams[0].Value = ABrandID;
                    lParams[1].Value = ASortID;
                    lParams[2].Value = true;
                    lParams[3].Value = AStartRID;
                    lParams[4].Value = AEndRID;
                }
                else
                {
                    lQryString = string.Format("({0} = ?) and" +
                                                                "({1} = ?) " +
                                                                "and ({2} = ?) " +
                                                                "and ({3} like ? + '%') " +
                                                                "and ({4} >= ?) and ({5} <= ?)"
                                              , "m_brand_id"
                                              , "m_sort_id"
                                              , "m_iskey"
                                              , AKey
                                              , "m_rid"
                                              , "m_rid");
                    this.DataSvc.CreateDBParameters(6, out lParams);

                    lParams[0].Value = ABrandID;
                    lParams[1].Value = ASortID;
                    lParams[2].Value = true;
                    lParams[3].Value = AValue ?? string.Empty;
                    lParams[4].Value = AStartRID;
                    lParams[5].Value = AEndRID;
                }
            }

            CCommonOperation.TransactSQLString(ref lQryString);

            // The format uses only {1}, so the appended text is " order by m_rid asc".
            lQryString += string.Format(" order by {1} asc", "m_iskey", "m_rid");

            string lFieldNames = "*";
            ExDataTable lTable = null;
            Int64 lResultCount = this.DataSvc.Select("T_Price_ComponentPrice", lFieldNames, lQryString, out lTable, lParams);
            if (lResultCount > 0)
            {
                result = lTable.Vdata;
            }

            return result;
        }

        /// <summary>
        /// 综合查询
        /// </summary>
        /// <param name="ParamData">参数</param>
        /// <returns>综合查询结果集</returns>
        public byte[] ColligateQuery(byte[] ParamData, ref byte[] ASysData)
        {
            // Runs the combined search described by ParamData and returns the serialized result
            // table, or null.
            byte[] result = null;

            IErrorMsg lErrorObj = this.GetErrorObj(ref m_ErrorObj);
            this.BeginTransactSystemData(ASysData);

            try
            {
                using (IDataAccess dataSvc = this.DataSvc)
                {
                    // ParamData is turned into a parameter list that _MakeQueryCondition then
                    // searches by key name.
                    IDataParameterList lQueryParams = CDataParameterList.SetData(ParamData);
                    ExDataTable lResultTable = this.ColligateQueryFromDB(lQueryParams);
                    if (lResultTable != null)
                    {
                        result = lResultTable.Vdata;
                    }
                }
            }
            catch (Exception error)
            {
                this.ErrorTransact(error, ref lErrorObj);
            }
            finally
            {
                ASysData = this.EndTransactSystemData(lErrorObj);
            }

            return result;
        }

        /// <summary>
        /// 综合查询
        /// </summary>
        /// <param name="AParams">参数</param>
        /// <returns>综合查询结果集</returns>
        private ExDataTable ColligateQueryFromDB(IDataParameterList AParams)
        {
            // Builds the full SELECT statement with its parameters and runs it through
            // GetDataTable. It returns null if no table is produced.
            ExDataTable result = null;
            using (IDataAccess dataSvc = this.DataSvc)
            {
                IDataParameter[] lQueryParams = null;
                string lQueryExp = this._MakeQueryCondition(AParams, out lQueryParams);

                this.DataSvc.GetDataTable(lQueryExp, ref result, lQueryParams);
            }

            return result;
        }

        /// <summary>
        /// 建立查询条件
        /// </summary>
        /// <param name="AParams">查询参数</param>
        /// <param name="AQueryParams">查询参数</param>
        /// <returns>查询条件</returns>
        private string _MakeQueryCondition(IDataParameterList AParams, out IDataParameter[] AQueryParams)
        {
            // Starts from a SELECT of the GetFieldNames columns over the whole table. With no
            // recognized key it stays without a WHERE clause, and AQueryParams stays null, so
            // every row is returned.
            string lFieldNames = this.GetFieldNames();
            string lQueryCondition = string.Format("select {0} from {1}", lFieldNames, "T_Price_ComponentPrice");
            AQueryParams = null;
            if (AParams.Count > 0)
            {
                StringBuilder lConditionExp = new StringBuilder();
                List<IDataParameter> lParams = new List<IDataParameter>();

                IExDataParameter lTempParam = null;

                // Only the ComponentCode key is turned into a condition: a prefix match on
                // m_component_code. Each condition added here must push its parameter in
                // placeholder order.
                lTempParam = AParams.Find(SColligateQueryKey.ComponentCode);
                if (lTempParam != null)
                {
                    lParams.Add(this.ConvertDBParameter(lTempParam));
                    this._TranQueryCondition(ref lConditionExp, "m_component_code");
                }

                // TransactSQLString and the parameter array are applied only when at least one
                // condition was built.
                if (lConditionExp.Length > 0)
                {
                    lQueryCondition = string.Format("{0} where {1}", lQueryCondition, lConditionExp.ToString());
                    CCommonOperation.TransactSQLString(ref lQueryCondition);

                    AQueryParams = lParams.ToArray();
                }
            }

            return lQueryCondition;
        }

        /// <summary>
        /// 转换查询条件
        /// </summary>
        /// <param name="AConditionExp">查询条件</param>
        /// <param name="AFieldName">字段名称</param>
        private void _TranQueryCondition(ref StringBuilder AConditionExp, string AFieldName)
        {
            // Joins conditions with " and ". For example, a second field would give
            // "(m_component_code like ? + '%') and (x like ? + '%')".
            if (AConditionExp.Length > 0)
            {
                AConditionExp.Append(" and ");
            }

            AConditionExp.Append(string.Format("({0} like ? + '%')", AFieldName));
        }

        #endregion

        /// <summary>
        /// 综合查询关键字
        /// </summary>
        private struct SColligateQueryKey
        {
            /// <summary>
            /// 件号Code
            /// </summary>
            public const string ComponentCode = "component_code";
        }
        /// <summary>
        /// Explicit implementation of the IService member, passed on to the base class.
        /// </summary>
        int quaveTia.Common.IService.Nothing()
        {
            return base.Nothing();
        }
    }
}
