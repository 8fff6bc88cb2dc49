/*
 * Stores, changes, deletes and reads raw-material rows of the T_RawMaterial table, keyed by brand
 * ID plus raw-material ID or code. The public methods take serialized ExDataTable bytes plus
 * caller system data, pass the data to private batch routines that run each step in a DataSvc
 * transaction, and report failures through an IErrorMsg. BatchSave splits one change set by row
 * state into insert, update and delete steps, each committed or rolled back separately. Inserts
 * first check that the code is unused for the brand, and they hand back a table that maps each
 * client row ID to its new identity and generated ID. System data is opened before the work and
 * always written back to the caller in a finally block.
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
    /// RawMaterial管理
    /// </summary>
    public class CRawMaterialManager : CBaseDBManager, ILocalRawMaterialService, IRawMaterialService, ILocalRawMaterialQueryServer, IRawMaterialQueryServer, IService
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public CRawMaterialManager(): base()
        {
            // Turns off the base class's log output for this manager; the constructor sets no
            // other state.
            m_IsOutputLog = false;                 
        }

        /// <summary>
        /// Returns true only when the database reports zero rows that have this brand and code. If
        /// Select returns 0, the result is false, so a failed query is treated as "not unique". If
        /// Select succeeds but yields no row, ret stays true.
        /// </summary>
        private bool CheckCode(string ABrandID, string ACode, ref IErrorMsg AErrorObj)
        {
            bool ret = false;
            // Positional '?' placeholders, bound in order to parameters[0] (brand) and
            // parameters[1] (code).
            string sqlFilter = string.Format("({0} = ?) and ({1} = ?)", 
                "m_brand_id",
                "m_code"
                );
            string fields = "count(1) as m_count";
            DataTable table = null;
            IDataParameter[] parameters = null;
            DataSvc.CreateDBParameters(2, out parameters);
            parameters[0].Value = ABrandID;
            parameters[1].Value = ACode;

            ret = DataSvc.Select("T_RawMaterial", 
                fields, 
                sqlFilter, out table, parameters, ref AErrorObj) > 0;
            if (ret && (table != null) && (table.Rows.Count > 0))
            {
                DataRow row = table.Rows[0];
                // Example: a count of 0 gives true (code free) and a count of 1 gives false
                // (already used).
                ret = ExConvert.ToInt64(row["m_count"]) == 0;
            }
            return ret;
        }
        /// <summary>
        /// Inserts every row of ATable in one transaction and stops at the first duplicate code or
        /// failed insert, then rolls back. On commit, ANewIDTable gets one row per inserted row
        /// with the old m_rid, the new identity and the generated ID; otherwise it stays null. An
        /// empty ATable leaves ret false, so the transaction is cancelled and no mapping is
        /// returned.
        /// </summary>
        private bool BatchAddToDB(DataTable ATable, out ExDataTable ANewIDTable, ref IErrorMsg AErrorObj)
        {
            bool ret = false;
            ANewIDTable = null;
            if (CCommonOperation.CheckMethodParameters(ATable))
            {   
                ExDataTable newIDTable = base.GetNewIDSchema("NewIDFieldDefine");
                IDataParameter[] paraArray = null;
                IDataParameter para = null;
                // One array of six parameters is built once and reused for every row; each loop
                // pass overwrites all six before the insert.
                DataSvc.CreateDBParameters(6, out paraArray);
                DataSvc.BeginTrans(ref AErrorObj);
                if (AErrorObj.IsOK)
                {
                    foreach (DataRow row in ATable.Rows)
                    {
                        string brandID = row["m_brand_id"].ToString();
                        string code = row["m_code"].ToString();
                        // Runs inside the open transaction, so the uniqueness query uses the same
                        // connection as the inserts.
                        if (CheckCode(brandID, code, ref AErrorObj))
                        {
                            // The raw-material ID comes from a database sequence, not from the
                            // row, so a value the client supplies in m_rawmaterial_id is ignored
                            // on insert.
                            string id = DataSvc.MakeSequence(PriceSequenceDefine.RawMaterialID, string.Empty,
                                6, DBFieldDataType.WideString);
                            para = paraArray[0];
                            SetValue("m_brand_id", DbType.String, row,
                                ref para);

                            para = paraArray[1];
                            // Unlike the other five parameters, which SetValue fills from
                            // same-named row columns, this one is named and typed here because its
                            // value is the generated ID.
                            para.ParameterName = "m_rawmaterial_id";
                            para.DbType = DbType.String;
                            
                            para.Value = id;

                            para = paraArray[2];
                            SetValue("m_rawmaterial_kind", DbType.Int32, row,
                                ref para);

                            para = paraArray[3];
                            SetValue("m_code", DbType.String, row,
                                ref para);

                            para = paraArray[4];
                            SetValue("m_name", DbType.String, row,
                                ref para);

                            para = paraArray[5];
                            SetValue("m_remark", DbType.String, row,
                                ref para);

                            ret = DataSvc.Insert("T_RawMaterial", paraArray, ref AErrorObj) > 0;

                            if (!ret)
                            {
                                break;
                            }

                            DataRow newIDRow = newIDTable.NewRow();
                            newIDRow["m_OldRID"] = row["m_rid"].ToString();
                            // Reads the identity that the preceding insert produced, so this call
                            // must stay directly after Insert and before the next row's insert.
                            newIDRow["m_NewRID"] = DataSvc.GetIdentity(EDatabaseName.PriceDB,
                                "T_RawMaterial", Identity_Scope.Identity_Scope_Local);
                            newIDRow["m_ID"] = id;

                            newIDTable.Rows.Add(newIDRow);
                        }
                        else
                        {
                            // A duplicate sets a dynamic error, marks failure and leaves the loop,
                            // so rows already inserted in this batch are rolled back below.
                            string str = string.Format("Brand({0})'s rawmaterial code({1}) is not unique.",
                                brandID, code);
                            m_ErrorManager.SetDynamicErrorMsgEntity("Error_BatchAddToDB", str, null, ref AErrorObj);
                            ret = false;
                            break;
                        }
                    }
                    if (ret)
                    {
                        // The commit reports into a fresh error object so that its outcome can be
                        // checked alone; it is merged into AErrorObj afterwards.
                        IErrorMsg error = new CErrorMsg();
                        DataSvc.CommitAndReserveService(ref error);
                        if (!error.IsOK)
                        {
                            DataSvc.CancelTrans(ref error);
                            ret = false;
                        }
                        else
                        {
                            // Marks the mapping rows unchanged before they are serialized back to
                            // the caller.
                            newIDTable.AcceptChanges();
                            ANewIDTable = newIDTable;
                        }

                        AErrorObj = m_ErrorManager.MergeError(AErrorObj, error);
                    }
                    else
                    {
                        DataSvc.CancelTrans(ref AErrorObj);
                    }
                }
            }
            else
            {
                // Raised when CheckMethodParameters rejects ATable; no transaction has been
                // started at that point.
                m_ErrorManager.RaiseException("Need data.");
            }
            return ret;
        }

        /// <summary>
        /// Deletes the row that matches brand and raw-material ID and returns true only when at
        /// least one row was affected, so an unknown ID counts as failure. The caller owns the
        /// transaction.
        /// </summary>
        private bool RemoveFromDB(string ABrandID, string ARawMaterialID, ref IErrorMsg AErrorObj)
        {
            bool ret = false;
            long currMaxVersion = GetMaxRowversion("T_RawMaterial");
            currMaxVersion++;
            string sqlFilter = string.Format("({0} = ?) and ({1} = ?)",
                "m_brand_id",
                "m_rawmaterial_id"
                );
            IDataParameter[] para = null;
            IDataParameter[] additionalPara = null;
            IDataParameter p = null;
            DataSvc.CreateDBParameters(1, out additionalPara);
            p = additionalPara[0];
            p.ParameterName = "m_rec_state";
            p.DbType = DbType.Int16;
            p.Value = 1;

            DataSvc.CreateDBParameters(2, out para);
            para[0].Value = ABrandID;
            para[1].Value = ARawMaterialID;

            // Only the two-value filter parameters go to Delete.
            ret = this.DataSvc.Delete("T_RawMaterial", sqlFilter, para, ref AErrorObj) > 0;
            return ret;
        }
        /// <summary>
        /// Deletes every row of ATable in one transaction and rolls all of them back if any single
        /// delete affects no rows or the commit fails. An empty table leaves ret false and cancels
        /// the transaction. When CheckMethodParameters fails it returns false without raising.
        /// </summary>
        private bool BatchRemoveFromDB(DataTable ATable, ref IErrorMsg AErrorObj)
        {
            bool ret = false;            
            if (CCommonOperation.CheckMethodParameters(ATable))
            {   
                DataSvc.BeginTrans(ref AErrorObj);
                if (AErrorObj.IsOK)
                {
                    foreach (DataRow row in ATable.Rows)
                    {
                        // Deleted DataRows throw on reading their Current version, so the key
                        // values must be read from the Original version.
                        string brandID = row["m_brand_id", DataRowVersion.Original].ToString();
                        string id = row["m_rawmaterial_id", DataRowVersion.Original].ToString();

                        ret = RemoveFromDB(brandID, id, ref AErrorObj);

                        if (!ret)
                        {
                            break;
                        }
                    }
                    if (ret)
                    {
                        // Commit errors go straight into AErrorObj, and a failed commit is
                        // followed by a cancel and a false result.
                        DataSvc.CommitAndReserveService(ref AErrorObj);
                        if (!AErrorObj.IsOK)
                        {
                            DataSvc.CancelTrans(ref AErrorObj);
                            ret = false;
                        }
                    }
                    else
                    {
                        DataSvc.CancelTrans(ref AErrorObj);
                    }
                }
            }
            return ret;
        }
        /// <summary>
        /// Updates kind, code, name and remark of each row, matched by its m_rid, in one
        /// transaction that stops and rolls back at the first update that affects no rows. Brand
        /// and raw-material ID are never changed here. Every row is sent as an update whatever its
        /// DataRowState.
        /// </summary>
        private bool BatchSaveToDB(DataTable ATable, ref IErrorMsg AErrorObj)
        {
            bool ret = false;
            if (CCommonOperation.CheckMethodParameters(ATable))
            {   
                if (ATable.Rows.Count > 0)
                {
                    // Rows are matched by the m_rid key; the filter parameter is rebound to each
                    // row's value in the loop.
                    string sqlFilter = string.Format("{0} = ?", "m_rid");
                    IDataParameter[] para = null;
                    IDataParameter[] para_BaseData = null;
                    IDataParameter p = null;
                    // Four value parameters are created once and overwritten for each row before
                    // its Update.
                    DataSvc.CreateDBParameters(4, out para_BaseData);
                    DataSvc.CreateDBParameters(1, out para);
                    DataSvc.BeginTrans(ref AErrorObj);
                    if (AErrorObj.IsOK)
                    {
                        foreach (DataRow row in ATable.Rows)
                        {
                            p = para_BaseData[0];
                            SetValue("m_rawmaterial_kind", DbType.Int32, row,
                                ref p);

                            p = para_BaseData[1];
                            SetValue("m_code", DbType.String, row,
                                ref p);

                            p = para_BaseData[2];
                            SetValue("m_name", DbType.String, row,
                                ref p);

                            p = para_BaseData[3];
                            SetValue("m_remark", DbType.String, row,
                                ref p);


                            // Reads the row's current m_rid, which for modified rows is the same
                            // row key that the client loaded.
                            para[0].Value = row["m_rid"];

                            ret = this.DataSvc.Update("T_RawMaterial",
                                sqlFilter, para_BaseData, para, ref AErrorObj) > 0;
                            if (!ret)
                            {
                                break;
                            }
                        }
                        if (ret)
                        {
                            DataSvc.CommitAndReserveService(ref AErrorObj);
                            if (!AErrorObj.IsOK)
                            {
                                DataSvc.CancelTrans(ref AErrorObj);
                                ret = false;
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
                    // An empty table raises instead of returning false, unlike BatchRemoveFromDB.
                    m_ErrorManager.RaiseException("Need Data.");
                }
            }
            else
            {
                m_ErrorManager.RaiseException("Data is null.");
            }
            return ret;
        }
        /// <summary>
        /// Splits one serialized change set by row state and runs inserts, then updates, then
        /// deletes. Each is a separate committed transaction, so a later failure does not undo an
        /// earlier commit. AData is replaced by the insert ID mapping when inserts succeed, and
        /// null otherwise.
        /// </summary>
        private bool BatchSaveEntry(ref byte[] AData, ref IErrorMsg AErrorObj)
        {
            bool ret = false;

            if (CCommonOperation.CheckMethodParameters(AData))
            {
                ExDataTable table = new ExDataTable();
                table.Vdata = AData;
                // Clearing AData here means the caller gets null back unless an insert step
                // succeeds with a mapping.
                AData = null;
                if (table.Rows.Count > 0)
                {
                    // DataSvc is disposed at the end of this block, after all three steps have
                    // used it.
                    using (IDataAccess dataAccess = this.DataSvc)
                    {
                        bool stepsOK = true;
                        // GetChanges returns null when no rows have that state, so a change set
                        // with no added rows skips the insert step.
                        DataTable insertTable = table.GetChanges(DataRowState.Added);
                        if (insertTable != null)
                        {
                            ExDataTable newIDTable;
                            ret = BatchAddToDB(insertTable, out newIDTable, ref AErrorObj);
                            stepsOK = ret;
                            if (ret && (newIDTable != null))
                            {
                                AData = newIDTable.Vdata;
                            }
                            else
                            {
                                AData = null;
                            }
                        }
                        DataTable modifiedTable = table.GetChanges(DataRowState.Modified);
                        if (modifiedTable != null)
                        {
                            // The call is on the left of && so that the update runs even after an
                            // earlier step failed. Example: inserts fail and updates succeed, so
                            // stepsOK stays false, yet the updates are committed.
                            stepsOK = BatchSaveToDB(modifiedTable, ref AErrorObj) && stepsOK;
                        }
                        DataTable deleteTable = table.GetChanges(DataRowState.Deleted);
                        if (deleteTable != null)
                        {
                            // Deletes likewise run even when inserts or updates failed, and their
                            // result is folded into stepsOK the same way.
                            stepsOK = BatchRemoveFromDB(deleteTable, ref AErrorObj) && stepsOK;
                        }

                        ret = stepsOK;
                    }
                }
            }
            else
            {
                // Raised when AData is rejected by CheckMethodParameters; ret stays false.
                ErrorManager.RaiseException("Data is null.");
            }
            return ret;
        }
        /// <summary>
        /// 增加一个RawMaterial
        /// </summary>
        /// <param name="AData">增加的RawMaterial数据</param>
        /// <param name="ASysData">服务端返回的更新后的系统数据</param>
        /// <returns>成功返回true,失败返回false</returns>
        public bool Add(ref byte[] AData, ref byte[] ASysData)
        {
            bool ret = false;
            // Opens the caller's system data; EndTransactSystemData in the finally block closes it
            // and returns it on every path, exceptions included.
            base.BeginTransactSystemData(ASysData);
            IErrorMsg error = base.GetErrorObj(ref m_ErrorObj);
            // This schema table is replaced by the out value of BatchAddToDB when AData is not
            // null.
            ExDataTable newIDTable = base.GetNewIDSchema("NewIDFieldDefine");
            try
            {
                if (AData != null)
                {
                    ExDataTable table = new ExDataTable();
                    table.Vdata = AData;
                    using (this.DataSvc)
                    {
                        // All rows of the passed table are treated as inserts whatever their row
                        // state.
                        ret = BatchAddToDB(table, out newIDTable, ref error);
                    }

                    if (ret && (newIDTable != null))
                    {
                        // On success the caller's AData now holds the ID mapping, not the rows it
                        // sent.
                        AData = newIDTable.Vdata;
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
            catch (Exception E)
            {
                // Exceptions, including the one raised for null data, are turned into entries on
                // the error object and the method returns false.
                ErrorTransact(E, ref error);
            }
            finally
            {
                ASysData = base.EndTransactSystemData(error);
            }
            return ret;
        }

        /// <summary>
        /// 批量保存资源
        /// </summary>
        /// <param name="AData">对应的资源表的变更集</param>
        /// <param name="ASysData">用户上下文数据</param>
        /// <returns>成功返回True，失败返回False</returns>
        public bool BatchSave(ref byte[] AData, ref byte[] ASysData)
        {
            bool ret = false;
            IErrorMsg error = base.GetErrorObj(ref m_ErrorObj);
            base.BeginTransactSystemData(ASysData);
            try
            {
                // When CheckMethodParameters rejects AData, the method returns false without
                // raising an error.
                if (CCommonOperation.CheckMethodParameters(AData))
                {
                    // AData is passed by reference so that the insert ID mapping, or null, reaches
                    // the caller.
                    ret = BatchSaveEntry(ref AData, ref error);
                }
            }
            catch (Exception E)
            {
                ErrorTransact(E, ref error);
            }
            finally
            {
                ASysData = base.EndTransactSystemData(error);
            }
            return ret;
        }
        /// <summary>
        /// 删除一个RawMaterial
        /// </summary>
        /// <param name="ABrandID">BrandID</param>
        /// <param name="ARawMaterialID">ID</param>
        /// <param name="ASysData">服务端返回的更新后的系统数据</param>
        public bool Remove(string ABrandID, string ARawMaterialID, ref byte[] ASysData)
        {
            bool ret = false;
            base.BeginTransactSystemData(ASysData);
            IErrorMsg error = base.GetErrorObj(ref m_ErrorObj);
            try
            {
                using (this.DataSvc)
                {
                    // The transaction is begun inside the using block, so commit or cancel happens
                    // before DataSvc is disposed.
                    DataSvc.BeginTrans(ref error);
                    if (error.IsOK)
                    {
                        ret = RemoveFromDB(ABrandID, ARawMaterialID, ref error);
                        if (ret)
                        {
                            DataSvc.CommitAndReserveService(ref error);
                            if (!error.IsOK)
                            {
                                DataSvc.CancelTrans(ref error);
                                ret = false;
                            }
                        }
                        else
                        {
                            DataSvc.CancelTrans(ref error);
                        }
                    }
                }
            }
            catch (Exception E)
            {
                ErrorTransact(E, ref error);
            }
            finally
            {
                ASysData = base.EndTransactSystemData(error);
            }
            return ret;           
        }

        /// <summary>
        /// 保存原物料表数据
        /// </summary>
        /// <param name="AData">原物料表更新集</param>
        /// <param name="ASysData">服务端返回的更新后的系统数据</param>
        public bool Save(byte[] AData, ref byte[] ASysData)
        {
            bool ret = false;
            base.BeginTransactSystemData(ASysData);
            IErrorMsg error = base.GetErrorObj(ref m_ErrorObj);
            try
            {
                if (AData != null)
                {
                    ExDataTable table;
                    using (this.DataSvc)
                    {
                        table = new ExDataTable();
                        table.Vdata = AData;
                        ret = BatchSaveToDB(table, ref error);
                    }
                }
                else
                {
                    m_ErrorManager.RaiseException("Data is null.");
                }
            }
            catch (Exception E)
            {
                ErrorTransact(E, ref error);
            }
            finally
            {
                ASysData = base.EndTransactSystemData(error);
            }
            return ret;
            
        }

        /// <summary>
        /// 根据BrandID查询原物料
        /// </summary>
        /// <param name="ABrandID">BrandID</param>
        /// <param name="ASysData">服务端返回的更新后的系统数据</param>
        /// <returns>查询到原物料的资源表的数据流</returns>
        public byte[] Load(string ABrandID, ref byte[] ASysData)
        {
            byte[] ret = null;
            IErrorMsg error = base.GetErrorObj(ref m_ErrorObj);
            base.BeginTransactSystemData(ASysData);
            try
            {
                string filter = string.Format("({0} = ?)", "m_brand_id");
                // The filter goes through TransactSQLString before use, and the brand value is
                // still bound as a parameter.
                CCommonOperation.TransactSQLString(ref filter);
                IDataParameter[] para = null;
                // Parameters are created before the using block and bound to the Select inside it.
                this.DataSvc.CreateDBParameters(1, out para);
                para[0].Value = ABrandID;
                using (this.DataSvc)
                {
                    string fields = "*";
                    ExDataTable table = null;
                    if (this.DataSvc.Select("T_RawMaterial", fields, filter,
                        out table, para, ref error) > 0)
                    {
                        // Only a positive row count from Select returns data, so an empty result
                        // comes back as null rather than as an empty table.
                        ret = table.Vdata;
                    }
                }
            }
            catch (Exception E)
            {
                ErrorTransact(E, ref error);
            }
            finally
            {
                ASysData = base.EndTransactSystemData(error);
            }
            return ret;
        }

        /// <summary>
        /// 根据BrandID和编码查询原物料
        /// </summary>
        /// <param name="ABrandID">BrandID</param>
        /// <param name="ACode">编码</param>
        /// <param name="ASysData">服务端返回的更新后的系统数据</param>
        /// <returns>查询到原物料的资源表的数据流</returns>
        public byte[] QueryRawMaterialByCode(string ABrandID, string ACode, ref byte[] ASysData)
        {
            byte[] ret = null;
            IErrorMsg error = base.GetErrorObj(ref m_ErrorObj);
            base.BeginTransactSystemData(ASysData);
            try
            {
                string filter = string.Format("({0} = ?) and ({1} = ?)", 
                    "m_brand_id", "m_code");
                CCommonOperation.TransactSQLString(ref filter);
                IDataParameter[] para = null;
                this.DataSvc.CreateDBParameters(2, out para);
                para[0].Value = ABrandID;
                para[1].Value = ACode;
                using (this.DataSvc)
                {
                    string fields = "*";
                    ExDataTable table = null;
                    if (this.DataSvc.Select("T_RawMaterial", fields, filter,
                        out table, para, ref error) > 0)
                    {
                        ret = table.Vdata;
                    }
                }
            }
            catch (Exception E)
            {
                ErrorTransact(E, ref error);
            }
            finally
            {
                ASysData = base.EndTransactSystemData(error);
            }
            return ret;
        }

        #region IService 成员

        /// <summary>
        /// Explicit IService implementation that only forwards to the base class method.
        /// </summary>
        int IService.Nothing()
        {
            return base.Nothing();
        }

        #endregion
    }
}
