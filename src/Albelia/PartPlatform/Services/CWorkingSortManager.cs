/*
 * Stores and queries working-sort records in table T_WorkingSort, each keyed by brand ID and sort
 * ID. Each public service method brackets its work with BeginTransactSystemData and
 * EndTransactSystemData, routes exceptions to ErrorTransact, and exchanges rows as ExDataTable
 * byte arrays through Vdata. Batch saving splits an incoming table by row state into added,
 * modified and deleted subsets. The private helpers write each subset in its own database
 * transaction and cancel it when a row fails. Inserts take a new sort ID from a sequence, check
 * that the code is unique within its brand, and return a table mapping client row IDs to the new
 * identities.
 */
using System;
using System.Data;
using quaveTia.Common;
using quaveTia.Common.Data;
using Albelia.PartPlatform.Common;
using Albelia.PartPlatform.Common.Interfaces;

namespace Albelia.PartPlatform.Services
{
    /// <summary>
    /// DataSvc, m_ErrorManager, m_ErrorObj and the system-data helpers come from CBaseDBManager;
    /// one instance serves both the editing and the query interfaces.
    /// </summary>
    public class CWorkingSortManager : CBaseDBManager, ILocalWorkingSortService, IWorkingSortService,
        ILocalWorkingSortQueryService, IWorkingSortQueryService, IService
    {
        #region 构造函数与子函数

        public CWorkingSortManager() : base()
        {
            m_IsOutputLog = false;
        }
        #endregion

        #region 功能函数

        /// <summary>
        /// 使用给定的载体和代码，来确定这个代码是否是唯一的
        /// </summary>
        /// <param name="ABrandID">载体ID</param>
        /// <param name="ACode">工序代码</param>
        /// <returns>如果这个代码在该载体下是唯一的，则返回TRUE</returns>
        private bool CheckCode(String ABrandID, String ACode, ref IErrorMsg AErrorObj)
        {
            // Returns true only when the count query succeeds and finds no row with this brand and
            // code; a Select result of zero or less leaves false, so a failed query also counts as
            // not unique.
            Boolean ReturnValue = false;

            String strFilter = String.Format("({0} = ?) and ({1} = ?)",
                "m_brand_id",
                "m_code");

            String strFields = String.Format("count(1) as m_count");

            DataTable AData = null;
            IDataParameter[] CurParameters = null;
            // The two parameters are positional and fill the ? placeholders in order: brand first,
            // then code.
            DataSvc.CreateDBParameters(2, out CurParameters);
            CurParameters[0].Value = ABrandID;
            CurParameters[1].Value = ACode;
            ReturnValue = DataSvc.Select("T_WorkingSort",
                strFields,
                strFilter,
                out AData,
                CurParameters,
                ref AErrorObj) > 0;

            if (ReturnValue && AData != null && AData.Rows.Count > 0)
            {
                DataRow row1 = AData.Rows[0];
                // For example, if brand B already has one row with code "01", the count is 1 and
                // the result is false.
                ReturnValue = ExConvert.ToInt64(row1["m_count"]) == 0;
            }

            return ReturnValue;
        }

        /// <summary>
        /// 批量将实体数据添加到数据库
        /// </summary>
        /// <param name="ATable">需要添加的数据</param>
        /// <returns>添加成功返加True，否则返回False</returns>
        private bool BatchAddToDB(DataTable ATable, out ExDataTable ANewIDTable, ref IErrorMsg AErrorObj)
        {
            Boolean ReturnValue = false;
            ANewIDTable = null;
            if (CCommonOperation.CheckMethodParameters(ATable))
            {
                IDataParameter[] CurParameters = null;
                IDataParameter CurParameter = null;
                // Four parameters are created once and overwritten for each row of the loop.
                DataSvc.CreateDBParameters(4, out CurParameters);
                if (ATable.Rows.Count > 0)
                {
                    // All rows of the batch are inserted inside one transaction, so a failure
                    // cancels every earlier insert in it.
                    DataSvc.BeginTrans(ref AErrorObj);
                    if (AErrorObj.IsOK)
                    {
                        ExDataTable NewIDTable = GetNewIDSchema("NewIDFieldDefine");
                        foreach (DataRow ARow in ATable.Rows)
                        {
                            // A sort ID is produced for every row, including rows whose code then
                            // fails the uniqueness check.
                            String strID = DataSvc.MakeSequence(PriceSequenceDefine.WorkingSortID,
                                "",
                                6,
                                DBFieldDataType.UnsignedInt);

                            String strBrandID = ARow["m_brand_id"].ToString();

                            String strCode = ARow["m_code"].ToString();
                            if (CheckCode(strBrandID, strCode, ref AErrorObj))
                            {
                                CurParameter = CurParameters[0];
                                SetValue("m_brand_id", DbType.String, ARow, ref CurParameter);
                                CurParameter = CurParameters[1];
                                // The sort ID parameter is set by hand because its value comes
                                // from the sequence, not from the incoming row.
                                CurParameter.ParameterName = "m_sort_id";
                                CurParameter.DbType = DbType.String;
                                CurParameter.Value = strID;
                                CurParameter = CurParameters[2];
                                SetValue("m_code", DbType.String, ARow, ref CurParameter);
                                CurParameter = CurParameters[3];
                                SetValue("m_name", DbType.String, ARow, ref CurParameter);
                                ReturnValue = DataSvc.Insert("T_WorkingSort", CurParameters, ref AErrorObj) > 0;
                                // The first failed insert ends the loop, and the transaction is
                                // cancelled further down.
                                if (!ReturnValue)
                                    break;

                                DataRow NewIDRow = NewIDTable.NewRow();
                                // Each mapping row pairs the client-side m_rid with the identity
                                // the insert produced and the new sort ID, e.g. m_rid -1 becomes
                                // m_OldRID "-1", m_NewRID 57 and m_ID the sequence string.
                                NewIDRow["m_OldRID"] = ARow["m_rid"].ToString();
                                // The identity is read with session scope right after this row's
                                // Insert, so it must stay between that insert and the next one.
                                NewIDRow["m_NewRID"] = DataSvc.GetIdentity(EDatabaseName.PRICE,
                                   "T_WorkingSort", Identity_Scope.Session);
                                NewIDRow["m_ID"] = strID;
                                NewIDTable.Rows.Add(NewIDRow);
                            }
                            else
                            {
                                String strMsg = String.Format("Brand({0})'s working sort code({1}) is not unique.",
                                    strBrandID, strCode);
                                // A duplicate code records an error in AErrorObj and moves on to
                                // the next row without inserting it.
                                m_ErrorManager.SetDynamicErrorMsgEntity("Error_BatchAddToDB",
                                    strMsg, null, ref AErrorObj);
                            }
                        }

                        if (ReturnValue)
                        {
                            // The commit uses a separate error object, so a commit failure can be
                            // rolled back and then merged with messages already in AErrorObj, such
                            // as a uniqueness error.
                            IErrorMsg ALocalErrorObj = new CErrorMsg();
                            DataSvc.CommitAndReserveService(ref ALocalErrorObj);
                            if (ALocalErrorObj.IsOK)
                            {
                                // The mapping rows are marked unchanged before the table is handed
                                // back for serialization.
                                NewIDTable.AcceptChanges();
                                ANewIDTable = NewIDTable;
                            }
                            else
                            {
                                DataSvc.CancelTrans(ref ALocalErrorObj);
                                ReturnValue = false;
                            }
                            AErrorObj = m_ErrorManager.MergeError(ALocalErrorObj, AErrorObj);
                        }
                        else
                            DataSvc.CancelTrans(ref AErrorObj);
                    }
                }
                else
                    m_ErrorManager.RaiseException("Need data.");
            }
            else
                m_ErrorManager.RaiseException("Data is null.");
            return ReturnValue;
        }

        /// <summary>
        /// 从数据库中删除一条数据
        /// </summary>
        /// <param name="ASortID">需要删除的ID</param>
        /// <returns>删除成功返加True, 否则返加False</returns>
        private Boolean RemoveFromDB(String ABrandID, String ASortID, ref IErrorMsg AErrorObj)
        {
            Boolean vReturn = false;
            IDataParameter[] CurParameters = null;
            IDataParameter[] AParameters = null;
            IDataParameter AParameter = null;

            DataSvc.CreateDBParameters(1, out AParameters);
            AParameter = AParameters[0];
            AParameter.ParameterName = "m_rec_state";
            AParameter.DbType = DbType.Int16;
            AParameter.Value = (int)ERecState.LOCAL_DEL;

            String strFilter = String.Format("({0} = ?) and ({1} = ?)",
                "m_brand_id",
                "m_sort_id");

            DataSvc.CreateDBParameters(2, out CurParameters);
            CurParameters[0].Value = ABrandID;
            CurParameters[1].Value = ASortID;

            // Deletes the rows matching brand and sort ID; it returns true only when at least one
            // row was affected, so a sort that does not exist counts as a failure.
            vReturn = DataSvc.Delete("T_WorkingSort", strFilter, CurParameters, ref AErrorObj) > 0;

            return vReturn;
        }

        /// <summary>
        /// 批量从数据库中删除数据
        /// </summary>
        /// <param name="ATable">要删除的数据</param>
        /// <returns>如果删除成功返加True, 否则返加False</returns>
        private Boolean BatchRemoveFormDB(DataTable ATable, ref IErrorMsg AErrorObj)
        {
            Boolean ReturnValue = false;
            if (CCommonOperation.CheckMethodParameters(ATable))
            {
                // An empty table returns false without raising an error.
                if (ATable.Rows.Count > 0)
                {
                    DataSvc.BeginTrans(ref AErrorObj);
                    if (AErrorObj.IsOK)
                    {
                        foreach (DataRow ARow in ATable.Rows)
                        {
                            // Deleted rows expose only their Original version; reading the default
                            // version would throw DeletedRowInaccessibleException.
                            String strBrandID = ARow["m_brand_id", DataRowVersion.Original].ToString();
                            String strSortID = ARow["m_sort_id", DataRowVersion.Original].ToString();
                            ReturnValue = RemoveFromDB(strBrandID, strSortID, ref AErrorObj);
                            // The first row that deletes nothing stops the loop and cancels the
                            // whole batch.
                            if (!ReturnValue)
                                break;
                        }

                        if (ReturnValue)
                        {
                            // A failed commit is followed by a cancel, and the batch reports
                            // false.
                            DataSvc.CommitAndReserveService(ref AErrorObj);
                            if (!AErrorObj.IsOK)
                            {
                                DataSvc.CancelTrans(ref AErrorObj);
                                ReturnValue = false;
                            }
                        }
                        else
                            DataSvc.CancelTrans(ref AErrorObj);
                    }
                }
            }
            else
                m_ErrorManager.RaiseException("Data is null.");
            return ReturnValue;
        }

        /// <summary>
        /// Replaces the working-sort code in T_Price_ComponentPrice for one brand: the named
        /// parameter supplies the new value and the two positional parameters fill the filter;
        /// returns false when no row matched.
        /// </summary>
        private bool UpdateComponentProcessModeSort(String ABrandID, String AOldSortCode, String ANewSortCode, ref IErrorMsg AErrorObj)
        {
            bool ReturnValue = false;

            String strFilter = String.Format("({0} = ?) and ({1} = ?)",
                "m_brand_id",
                "m_workingsort_code");

            IDataParameter[] AOldParameters = null;
            IDataParameter[] ANewParameters = null;
            IDataParameter ANewParameter = null;
            DataSvc.CreateDBParameters(1, out ANewParameters);
            DataSvc.CreateDBParameters(2, out AOldParameters);

            ANewParameter = ANewParameters[0];
            ANewParameter.ParameterName = "m_workingsort_code";
            ANewParameter.DbType = DbType.String;
            ANewParameter.Value = ANewSortCode;

            AOldParameters[0].Value = ABrandID;
            AOldParameters[1].Value = AOldSortCode;

            ReturnValue = DataSvc.Update("T_Price_ComponentPrice", strFilter,
                ANewParameters, AOldParameters, ref AErrorObj) > 0;

            return ReturnValue;
        }

        /// <summary>
        /// Updates only the code and name of each modified row, locating the record by brand and
        /// sort ID; the first row that matches no record cancels the whole batch.
        /// </summary>
        private bool BatchSaveToDB(DataTable ATable, ref IErrorMsg AErrorObj)
        {
            Boolean ReturnValue = false;
            if (CCommonOperation.CheckMethodParameters(ATable))
            {
                IDataParameter[] ANewParameters = null;
                IDataParameter[] AOldParameters = null;
                IDataParameter AParameter = null;
                DataSvc.CreateDBParameters(2, out ANewParameters);
                DataSvc.CreateDBParameters(2, out AOldParameters);
                if (ATable.Rows.Count > 0)
                {
                    String strFilter = String.Format("({0} = ?) and ({1} = ?)",
                        "m_brand_id",
                        "m_sort_id");

                    // The filter is built once; only the parameter values change per row.
                    DataSvc.BeginTrans(ref AErrorObj);
                    if (AErrorObj.IsOK)
                    {
                        foreach (DataRow ARow in ATable.Rows)
                        {
                            Int64 ARID = ExConvert.ToInt64(ARow["m_rid"]);
                            String strCode = ARow["m_code"].ToString();
                            String strBrandID = ARow["m_brand_id"].ToString();
                            String strOldFilter = String.Format("({0} <> ?) and ({1} = ?)",
                                   "m_rid",
                                   "m_code");

                            AParameter = ANewParameters[0];
                            // m_code and m_name are the only columns written; brand and sort ID
                            // serve only to locate the record.
                            SetValue("m_code", DbType.String, ARow, ref AParameter);
                            AParameter = ANewParameters[1];
                            SetValue("m_name", DbType.String, ARow, ref AParameter);

                            // The current values of the row are used, so the record is located by
                            // its current brand and sort ID rather than by the original ones.
                            String strID = ARow["m_sort_id"].ToString();
                            AOldParameters[0].Value = strBrandID;
                            AOldParameters[1].Value = strID;
                            ReturnValue = DataSvc.Update("T_WorkingSort", strFilter,
                                ANewParameters, AOldParameters, ref AErrorObj) > 0;
                            if (!ReturnValue)
                                break;
                        }       
                                             
                        if (ReturnValue)
                        {
                            DataSvc.CommitAndReserveService(ref AErrorObj);
                            if (!AErrorObj.IsOK)
                            {
                                DataSvc.CancelTrans(ref AErrorObj);
                                ReturnValue = false;
                            }
                        }
                        else
                            DataSvc.CancelTrans(ref AErrorObj);
                    }
                }
                else
                    m_ErrorManager.RaiseException("Need Data.");
            }
            else
                m_ErrorManager.RaiseException("Data is null.");
            return ReturnValue;
        }

        /// <summary>
        /// 批量保存对象到数据库
        /// </summary>
        /// <param name="AData">需要保存的实体数据</param>
        /// <returns>如果保存成功返加True, 否则返加False</returns>
        private Boolean BatchSaveEntry(ref byte[] AData, ref IErrorMsg AErrorObj)
        {
            // Applies a serialized change set in three passes: inserts, then updates, then
            // deletes.
            Boolean ReturnValue = false;
            if (CCommonOperation.CheckMethodParameters(AData))
            {
                ExDataTable exdata = new ExDataTable();
                exdata.Vdata = AData;
                // The input buffer is cleared so that on return AData holds either the new-ID
                // mapping from the insert pass or null.
                AData = null;

                if (exdata.Rows.Count > 0)
                {
                    // The using block disposes DataSvc when the three passes are done.
                    using (this.DataSvc)
                    {
                        // Starts as true so a missing change subset does not count as failure;
                        // each pass result is then combined with it.
                        ReturnValue = true;
                        // GetChanges returns null when no row has that state; e.g. a table with
                        // two added rows and one deleted row skips the update pass.
                        DataTable XDataAdded = exdata.GetChanges(DataRowState.Added);
                        if (XDataAdded != null)
                        {
                            ExDataTable NewIDTable;
                            ReturnValue = BatchAddToDB(XDataAdded, out NewIDTable, ref AErrorObj);
                            if (ReturnValue && NewIDTable != null)
                                AData = NewIDTable.Vdata;
                            else
                                AData = null;
                        }

                        DataTable XDataModified = exdata.GetChanges(DataRowState.Modified);
                        if (XDataModified != null)
                            ReturnValue = BatchSaveToDB(XDataModified, ref AErrorObj) && ReturnValue;

                        DataTable XDataDeleted = exdata.GetChanges(DataRowState.Deleted);
                        if (XDataDeleted != null)
                            ReturnValue = BatchRemoveFormDB(XDataDeleted, ref AErrorObj) && ReturnValue;
                    }
                }
                else
                {
                    // An empty table returns true while still raising an error through the error
                    // manager.
                    ReturnValue = true;
                    m_ErrorManager.RaiseException("Need Data.");
                }
            }
            else
                m_ErrorManager.RaiseException("Data is null.");

            return ReturnValue;
        }

        #endregion

        #region ILocalWorkingSortService 成员

        public bool Add(ref byte[] AData, ref byte[] ASysData)
        {
            Boolean ReturnValue = false;
            // System data is taken in first, and the finally block always rewrites ASysData with
            // the error state, even after an exception.
            BeginTransactSystemData(ASysData);
            IErrorMsg AErrorObj = GetErrorObj(ref m_ErrorObj);
            ExDataTable NewIDTable = GetNewIDSchema("NewIDFieldDefine");
            try
            {
                if (AData != null)
                {
                    ExDataTable exdata = new ExDataTable();
                    exdata.Vdata = AData;

                    using (this.DataSvc)
                    {
                        ExDataTable XDataAdded;
                        // The whole incoming table goes to BatchAddToDB whatever the state of its
                        // rows.
                        ReturnValue = BatchAddToDB(exdata, out XDataAdded, ref AErrorObj);

                        if (ReturnValue && XDataAdded != null)
                            AData = XDataAdded.Vdata;
                        else
                            AData = null;
                    }
                }
                else
                    m_ErrorManager.RaiseException("Data is null.");
            }
            catch (Exception error)
            {
                ErrorTransact(error, ref AErrorObj);
            }
            finally
            {
                ASysData = EndTransactSystemData(AErrorObj);
            }
            return ReturnValue;
        }

        public bool Remove(String ABrandID, String ASortID, ref byte[] ASysData)
        {
            Boolean ReturnValue = false;
            BeginTransactSystemData(ASysData);
            IErrorMsg AErrorObj = GetErrorObj(ref m_ErrorObj);
            try
            {
                using (this.DataSvc)
                {
                    // A single delete still runs in its own transaction and is committed only when
                    // a row was deleted.
                    DataSvc.BeginTrans(ref AErrorObj);
                    if (AErrorObj.IsOK)
                    {
                        ReturnValue = RemoveFromDB(ABrandID, ASortID, ref AErrorObj);
                        if (ReturnValue)
                        {
                            DataSvc.CommitAndReserveService(ref AErrorObj);
                            if (!AErrorObj.IsOK)
                            {
                                DataSvc.CancelTrans(ref AErrorObj);
                                ReturnValue = false;
                            }
                        }
                        else
                            DataSvc.CancelTrans(ref AErrorObj);
                    }
                }
            }
            catch (Exception error)
            {
                ErrorTransact(error, ref AErrorObj);
            }
            finally
            {
                ASysData = EndTransactSystemData(AErrorObj);
            }

            return ReturnValue;
        }

        public bool Save(byte[] AData, ref byte[] ASysData)
        {
            Boolean ReturnValue = false;
            BeginTransactSystemData(ASysData);
            IErrorMsg AErrorObj = GetErrorObj(ref m_ErrorObj);
            ExDataTable NewIDTable = GetNewIDSchema("NewIDFieldDefine");
            try
            {
                if (AData != null)
                {
                    ExDataTable exdata = new ExDataTable();
                    exdata.Vdata = AData;
                    using (this.DataSvc)
                    {
                        // Every incoming row is treated as an update, whatever its row state.
                        ReturnValue = BatchSaveToDB(exdata, ref AErrorObj);
                    }
                }
                else
                    m_ErrorManager.RaiseException("Data is null.");
            }
            catch (Exception error)
            {
                ErrorTransact(error, ref AErrorObj);
            }
            finally
            {
                ASysData = EndTransactSystemData(AErrorObj);
            }

            if (ReturnValue)
                AData = NewIDTable.Vdata;
            else
                AData = null;
            return ReturnValue;
        }

        public bool BatchSave(ref byte[] AData, ref byte[] ASysData)
        {
            Boolean ReturnValue = false;
            // Here the error object is fetched before the system data is taken in, while Add does
            // the reverse.
            IErrorMsg AErrorObj = GetErrorObj(ref m_ErrorObj);
            BeginTransactSystemData(ASysData);
            try
            {
                // BatchSaveEntry may replace AData with the new-ID mapping, which is returned
                // through the ref parameter.
                ReturnValue = BatchSaveEntry(ref AData, ref AErrorObj);
            }
            catch (Exception error)
            {
                ErrorTransact(error, ref AErrorObj);
            }
            finally
            {
                ASysData = EndTransactSystemData(AErrorObj);
            }
            return ReturnValue;
        }
        #endregion

        #region IWorkingSortService 成员

        public Byte[] Load(String ABrandID, ref Byte[] ASysData)
        {
            Byte[] ReturnValue = null;
            IErrorMsg AErrorObj = GetErrorObj(ref m_ErrorObj);
            BeginTransactSystemData(ASysData);
            try
            {
                String strFilter =
                    String.Format("({0} = ?)", "m_brand_id");

                CCommonOperation.TransactSQLString(ref strFilter);

                IDataParameter[] CurParameters = null;
                // The parameters are created before the using block, so they exist before DataSvc
                // is disposed.
                DataSvc.CreateDBParameters(1, out CurParameters);
                CurParameters[0].Value = ABrandID;

                using (this.DataSvc)
                {
                    String strFields = "*";
                    ExDataTable exdata = null;
                    // A result only comes back when Select reports more than zero; a brand with no
                    // sorts and a failed query both return null.
                    if (DataSvc.Select("T_WorkingSort",
                            strFields,
                            strFilter,
                            out exdata,
                            CurParameters,
                            ref AErrorObj) > 0)
                    {
                        ReturnValue = exdata.Vdata;
                    }
                }
            }
            catch (Exception error)
            {
                ErrorTransact(error, ref AErrorObj);
            }
            finally
            {
                ASysData = EndTransactSystemData(AErrorObj);
            }

            return ReturnValue;
        }

        #endregion

        #region IWorkingSortQueryService 成员

        public byte[] QuerySortByID(String ABrandID, string ASortID, ref byte[] ASysData)
        {
            Byte[] ReturnValue = null;
            IErrorMsg AErrorObj = GetErrorObj(ref m_ErrorObj);
            BeginTransactSystemData(ASysData);
            try
            {
                String strFilter = String.Format("({0} = ?) and ({1} = ?)",
                    "m_brand_id", "m_sort_id");

                CCommonOperation.TransactSQLString(ref strFilter);

                IDataParameter[] CurParameters = null;
                DataSvc.CreateDBParameters(2, out CurParameters);

                CurParameters[0].Value = ABrandID;
                CurParameters[1].Value = ASortID;

                using (this.DataSvc)
                {
                    String strFields = "*";
                    ExDataTable exdata = null;
                    // Selects all columns of the rows matching both brand and sort ID; no match
                    // returns null, as in Load.
                    if (DataSvc.Select("T_WorkingSort",
                            strFields,
                            strFilter,
                            out exdata,
                            CurParameters,
                            ref AErrorObj) > 0)
                    {
                        ReturnValue = exdata.Vdata;
                    }
                }
            }
            catch (Exception error)
            {
                ErrorTransact(error, ref AErrorObj);
            }
            finally
            {
                ASysData = EndTransactSystemData(AErrorObj);
            }

            return ReturnValue;
        }

        #endregion

        #region IService 成员

        int IService.Nothing()
        {
            // The explicit interface member forwards to the base implementation.
            return base.Nothing();
        }

        #endregion
    }
}
