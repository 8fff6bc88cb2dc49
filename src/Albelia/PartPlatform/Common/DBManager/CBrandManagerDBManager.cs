/*
 * Manages brand records and keeps a local copy of brand data in step with incoming sync payloads,
 * working through the base class's data-access object (m_DataSvc / DataSvc) with positional '?'
 * SQL parameters. Public byte-array entry points turn their payloads into ExDataTable or ExDataSet
 * objects, call private helpers, and serialize results and error objects back. On the sync path,
 * GetPublishTableLastTime reports each requested table's highest m_row_version, and ExecCommit
 * then applies rows through UpdateLocalBrandV1 and UpdateSpecifityTable. On the version path,
 * T_Brand_Milestone holds inner and publish versions that EditBrand, BrandPublish and IsEnableEdit
 * compare and move. Calls share the m_ErrorObj error object, and several using blocks call Dispose
 * on the data service when they end.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Text;
using System.Collections.Generic;

using quaveTia.Common;
using quaveTia.Common.Data;
using quaveTia.Common.Interfaces;
using Albelia.PartPlatform.Common.Interfaces;

namespace Albelia.PartPlatform.Common.DBManager
{
    /// <summary>
    /// 实现“品牌管理”的具体服务类。
    /// </summary>
	public class CBrandManagerDBManager : CBaseDBManager, IBrandManagerService, IBrandDataService, IDataSubscribeService, quaveTia.Common.IService
    {
        /// <summary>
        /// Every instance starts with the base-class flag m_IsOutputLog set to true; no other state
        /// is prepared here.
        /// </summary>
        public CBrandManagerDBManager()
        {
            m_IsOutputLog = true;
        }
        #region 品牌列表加载

        /// <summary>
        /// 获取品牌列表
        /// </summary>
        /// <param name="AErrorObj"></param>
        /// <returns></returns>
        private byte[] GetBrandInfo(ref IErrorMsg AErrorObj)
        {
            // Stays null when the query gives no table, so the public GetBrandInfo then returns
            // null brand bytes alongside the serialized error object.
            byte[] result = null;
            //本地获取品牌列表
            using (IDataAccess DataSvc = m_DataSvc)
            {
                ExDataTable vTable = null;
                // The left join keeps every row of T_BrandList even when the brand has no
                // T_Brand_Milestone row; for such brands m_inner_version and m_publish_version
                // come back null. There is no where clause, so all brands are listed.
                string vSQLSentence = @"select t1.* ,t2.m_inner_version,t2.m_publish_version from T_BrandList as t1 left join T_Brand_Milestone as t2
                                        on t1.m_brand_id = t2.m_brand_id ";
                // The returned count is not checked; success is judged only by whether vTable was
                // filled.
                m_DataSvc.GetDataTable(vSQLSentence, ref vTable);


                // The caller's error object is handed to ErrorTransact after the query on every
                // path, before the table is examined.
                ErrorTransact(AErrorObj);
                if (vTable != null)
                {
                    // Vdata gives the whole table, joined version columns included, as a byte
                    // array, the same form the public entry points take as input.
                    result = vTable.Vdata;
                }
            }
            return result;
        }
        #endregion

        /// <summary>
        /// 增加品牌信息
        /// </summary>
        /// <param name="ABrandTable"></param>
        /// <returns></returns>
        private bool Add(DataTable ABrandTable, ref IErrorMsg AErrorObj)
        {
            // Becomes true only when the insert affected rows, the error object stayed OK and the
            // commit also left it OK.
            bool result = false;
            // Only the first row of the incoming table is used; an empty table throws
            // IndexOutOfRangeException here, before any database work.
            DataRow vCurrBrand = ABrandTable.Rows[0];

            // detect whether the info is already exist;
            string vSQL =
                string.Format("select count(1) as m_count from {0} where {1} = ?", CConstDefineSection.T_BrandList, "m_brand_id");
            // One positional parameter is created for the single '?' in the count query.
            IDataParameter[] vColParam = null;
            m_DataSvc.CreateDBParameters(1, out vColParam);
            // The duplicate check matches on the m_brand_id of the first row.
            vColParam[0].Value = vCurrBrand["m_brand_id"];

            DataTable vTabRes = null;
            // The shared m_ErrorObj is reset before the query so that the IsOK checks below are
            // not affected by earlier calls.
            m_ErrorManager.ClearAllError(ref m_ErrorObj);
            using (IDataAccess DataSvc = m_DataSvc)
            {
                // When GetDataTable does not return a positive value, the outer if is skipped and
                // the method returns false without setting an error here.
                long vRes = m_DataSvc.GetDataTable(vSQL, ref vTabRes, ref m_ErrorObj, vColParam);
                if (vRes > 0)
                {
                    if ((vTabRes != null) && (vTabRes.Rows.Count > 0))
                    {
                        // The alias m_count from the query is read back as an integer.
                        int vCount = ExConvert.ToInt32(vTabRes.Rows[0]["m_count"]);
                        // For an existing brand (count 1 or more) an "Error_AddBrand" error is
                        // recorded and the method returns false before any insert or transaction
                        // starts.
                        if (vCount > 0)
                        {
                            m_ErrorManager.SetDynamicErrorMsgEntity("Error_AddBrand", "The brand alread exists.", null, ref m_ErrorObj);
                            ErrorTransact(m_ErrorObj);
                            return result;
                        }
                        // insert vUserData into the table "d_brand"
                        vRes = 0;
                        IDataParameter[] vRequestData = null;
                        IDataParameter vParameter = null;
                        // Seven parameters are created. Each ParameterName below is a column name
                        // of T_BrandList that Insert writes to.
                        m_DataSvc.CreateDBParameters(7, out vRequestData);

                        vParameter = vRequestData[0];
                        vParameter.ParameterName = "m_brand_id";
                        vParameter.DbType = DbType.String;
                        vParameter.Value = vCurrBrand["m_brand_id"];

                        vParameter = vRequestData[1];
                        vParameter.ParameterName = "m_name_en";
                        vParameter.DbType = DbType.String;
                        vParameter.Value = vCurrBrand["m_brand_id"];

                        vParameter = vRequestData[2];
                        vParameter.ParameterName = "m_brand_name";
                        vParameter.DbType = DbType.String;
                        vParameter.Value = vCurrBrand["m_brand_name"];

                        vParameter = vRequestData[3];
                        vParameter.ParameterName = "m_brand_product_type";
                        vParameter.DbType = DbType.String;
                        // New brands get an empty product type, are shown (m_is_display true) and
                        // are not test brands (m_is_test false). Only the id, the names and
                        // m_is_beforehandload come from the incoming row.
                        vParameter.Value = string.Empty;

                        vParameter = vRequestData[4];
                        vParameter.ParameterName = "m_is_display";
                        vParameter.DbType = DbType.Boolean;
                        vParameter.Value = true;

                        vParameter = vRequestData[5];
                        vParameter.ParameterName = "m_is_test";
                        vParameter.DbType = DbType.Boolean;
                        vParameter.Value = false;

                        vParameter = vRequestData[6];
                        vParameter.ParameterName = "m_is_beforehandload";
                        vParameter.DbType = DbType.Boolean;
                        vParameter.Value = vCurrBrand["m_is_beforehandload"];

                        try
                        {
                            // The insert runs inside a transaction that is committed only when
                            // Insert reports affected rows and the error object is still OK;
                            // otherwise it is cancelled.
                            m_DataSvc.BeginTrans(ref m_ErrorObj);
                            vRes = m_DataSvc.Insert(CConstDefineSection.T_BrandList, vRequestData, ref m_ErrorObj);
                            if ((vRes > 0) && (m_ErrorObj.IsOK))
                            {
                                // After the commit the error object is checked again, so a failed
                                // commit still leaves result false.
                                m_DataSvc.CommitAndReserveService(ref m_ErrorObj);
                                ErrorTransact(m_ErrorObj);
                                if (m_ErrorObj.IsOK)
                                    result = true;
                            }
                            else
                            {
                                // The insert error is passed to ErrorTransact before CancelTrans,
                                // because CancelTrans reuses the same m_ErrorObj.
                                ErrorTransact(m_ErrorObj);
                                m_DataSvc.CancelTrans(ref m_ErrorObj);
                                ErrorTransact(m_ErrorObj);
                            }
                            // StopService runs after both the commit path and the cancel path, and
                            // its own error is passed on.
                            m_DataSvc.StopService(ref m_ErrorObj);
                            ErrorTransact(m_ErrorObj);
                        }
                        catch (Exception vException)
                        {
                            // An exception is turned into an error message and is not rethrown;
                            // result stays false unless the commit had already set it.
                            ErrorTransact(vException.Message);
                        }
                    }
                    else
                    {
                        // Reached when the count query succeeded but gave no rows.
                        m_ErrorManager.SetDynamicErrorMsgEntity("Error_AddBrand", "Data access fail.", null , ref m_ErrorObj);
                        ErrorTransact(m_ErrorObj);
                    }

                }
            }
            // vCurrBrand success/fail;

            return result;
        }


        /// <summary>
        /// Inserts a brand from the first row, writing only four columns: id, English name, name
        /// and m_is_beforehandload. There is no count check before the insert, so the database's
        /// own insert outcome decides what happens with an id that already exists. The public Add
        /// calls this method.
        /// </summary>
        private bool AddV1(DataTable ABrandTable, ref IErrorMsg AErrorObj)
        {
            // Becomes true only after a positive insert count, an OK error object and a commit
            // that leaves it OK.
            bool result = false;
            // An empty table throws IndexOutOfRangeException here; the public Add only calls this
            // after checking that rows exist.
            DataRow vCurrBrand = ABrandTable.Rows[0];

            // insert vUserData into the table "d_brand"
            string vBrandID = vCurrBrand["m_brand_id"].ToString();
            // The shared error object is cleared first, so the IsOK checks below look only at this
            // insert.
            m_ErrorManager.ClearAllError(ref m_ErrorObj);

            using (IDataAccess DataSvc = m_DataSvc)
            {
                long vRes = 0;
                IDataParameter[] vRequestData = null;
                IDataParameter vParameter = null;
                // Four parameters are named after the T_BrandList columns they fill.
                m_DataSvc.CreateDBParameters(4, out vRequestData);

                vParameter = vRequestData[0];
                vParameter.ParameterName = "m_brand_id";
                vParameter.DbType = DbType.String;
                vParameter.Value = vBrandID;

                vParameter = vRequestData[1];
                vParameter.ParameterName = "m_name_en";
                vParameter.DbType = DbType.String;
                vParameter.Value = vCurrBrand["m_name_en"];

                vParameter = vRequestData[2];
                vParameter.ParameterName = "m_brand_name";
                vParameter.DbType = DbType.String;
                vParameter.Value = vCurrBrand["m_brand_name"];

                vParameter = vRequestData[3];
                vParameter.ParameterName = "m_is_beforehandload";
                vParameter.DbType = DbType.Boolean;
                vParameter.Value = vCurrBrand["m_is_beforehandload"];
                try
                {
                    // The transaction steps are the same as in Add: insert, commit on success,
                    // otherwise cancel, then StopService in every case.
                    m_DataSvc.BeginTrans(ref m_ErrorObj);
                    vRes = m_DataSvc.Insert(CConstDefineSection.T_BrandList, vRequestData, ref m_ErrorObj);
                    // A positive row count alone is not enough; the error object must also be OK
                    // before committing.
                    if ((vRes > 0) && (m_ErrorObj.IsOK))
                    {
                        m_DataSvc.CommitAndReserveService(ref m_ErrorObj);
                        ErrorTransact(m_ErrorObj);
                        if (m_ErrorObj.IsOK)
                            result = true;
                    }
                    else
                    {
                        // The insert error is handed on before CancelTrans overwrites m_ErrorObj.
                        ErrorTransact(m_ErrorObj);
                        m_DataSvc.CancelTrans(ref m_ErrorObj);
                        ErrorTransact(m_ErrorObj);
                    }
                    // The service is stopped after either branch and the stop error is reported as
                    // well.
                    m_DataSvc.StopService(ref m_ErrorObj);
                    ErrorTransact(m_ErrorObj);
                }
                catch (Exception vException)
                {
                    // The exception message is recorded and the method returns result as it
                    // stands, normally false.
                    ErrorTransact(vException.Message);
                }
            }
            // vCurrBrand success/fail;

            return result;
        }

        /// <summary>
        /// 保存品牌信息
        /// </summary>
        /// <param name="ABrandTable"></param>
        /// <returns></returns>
        private bool Save(DataTable ABrandTable , ref IErrorMsg AErrorObj)
        {
            // True only when Update reports at least one affected row.
            bool result = false;
            long vRes = 0;
            IDataParameter[] vColValue = null;
            IDataParameter[] vColKey = null;
            // Only the first row is used; its m_brand_name becomes the new name of the brand with
            // the same m_brand_id.
            DataRow vCurrBrand = ABrandTable.Rows[0];
            m_DataSvc.CreateDBParameters(1, out vColValue);
            m_DataSvc.CreateDBParameters(1, out vColKey);
            // The only SET column is the brand name.
            vColValue[0].ParameterName = "m_brand_name";
            vColValue[0].DbType = DbType.String;
            vColValue[0].Value = vCurrBrand["m_brand_name"];

            // This is the where text for Update; its single '?' is filled from vColKey.
            string vPrimaryKeyField = String.Format("{0} = ?" , "m_brand_id");
            vColKey[0].Value = vCurrBrand["m_brand_id"];
            try
            {
                m_DataSvc.BeginTrans(ref m_ErrorObj);
                // vColValue supplies the SET values and vColKey the where value, all inside the
                // transaction begun just above.
                vRes = m_DataSvc.Update(CConstDefineSection.T_BrandList, vPrimaryKeyField, vColValue, vColKey, ref m_ErrorObj);
                // Unlike Add, the error object is not checked before the commit. Any positive row
                // count commits and returns true.
                if (vRes > 0)
                {
                    m_DataSvc.CommitAndReserveService(ref m_ErrorObj);
                    result = true;
                }
                else
                {
                    // Zero affected rows, for example an unknown m_brand_id, leads to the error
                    // being handed on and the transaction being cancelled.
                    ErrorTransact(m_ErrorObj);
                    m_DataSvc.CancelTrans(ref m_ErrorObj);
                    ErrorTransact(m_ErrorObj);
                }
                // StopService runs on both branches.
                m_DataSvc.StopService(ref m_ErrorObj);
                ErrorTransact(m_ErrorObj);
            }
            catch (Exception vException)
            {
                // Exceptions go to m_ErrorManager.RaiseException instead of ErrorTransact as in
                // the Add methods.
                m_ErrorManager.RaiseException(vException.Message);
            }
            return result;
        }

        /// <summary>
        /// Updates seven editable columns of one brand, keyed by m_brand_id, from the first row of
        /// ABrandTable. The public Save calls this method. The incoming row must hold every column
        /// read here, or the DataRow indexer throws.
        /// </summary>
        private bool SaveV1(DataTable ABrandTable, ref IErrorMsg AErrorObj)
        {
            bool result = false;
            long vRes = 0;
            IDataParameter[] vColValue = null;
            IDataParameter vColValueItem = null;
            IDataParameter[] vColKey = null;
            DataRow vCurrBrand = ABrandTable.Rows[0];
            // Seven SET parameters, one per column name given below; the key goes in the separate
            // vColKey array.
            m_DataSvc.CreateDBParameters(7, out vColValue);
            m_DataSvc.CreateDBParameters(1, out vColKey);
            vColValueItem = vColValue[0];
            vColValueItem.ParameterName = "m_name_en";
            vColValueItem.DbType = DbType.String;
            vColValueItem.Value = vCurrBrand["m_name_en"];
            vColValueItem = vColValue[1];
            vColValueItem.ParameterName = "m_brand_name";
            vColValueItem.DbType = DbType.String;
            vColValueItem.Value = vCurrBrand["m_brand_name"];
            vColValueItem = vColValue[2];
            vColValueItem.ParameterName = "m_brand_product_type";
            vColValueItem.DbType = DbType.String;
            vColValueItem.Value = vCurrBrand["m_brand_product_type"];
            vColValueItem = vColValue[3];
            vColValueItem.ParameterName = "m_is_display";
            vColValueItem.DbType = DbType.Boolean;
            vColValueItem.Value = vCurrBrand["m_is_display"];
            vColValueItem = vColValue[4];
            vColValueItem.ParameterName = "m_is_test";
            vColValueItem.DbType = DbType.Boolean;
            vColValueItem.Value = vCurrBrand["m_is_test"];
            vColValueItem = vColValue[5];
            vColValueItem.ParameterName = "m_order";
            vColValueItem.DbType = DbType.Int32;
            // m_order is sent as Int32, unlike the Boolean flags and String names around it.
            vColValueItem.Value = vCurrBrand["m_order"];
            vColValueItem = vColValue[6];
            vColValueItem.ParameterName = "m_is_beforehandload";
            vColValueItem.DbType = DbType.Boolean;
            vColValueItem.Value = vCurrBrand["m_is_beforehandload"];
            string vPrimaryKeyField = String.Format("{0} = ?", "m_brand_id");
            // The where value; with the text "m_brand_id = ?" only the matching brand's row is
            // changed.
            vColKey[0].Value = vCurrBrand["m_brand_id"];
            try
            {
                m_DataSvc.BeginTrans(ref m_ErrorObj);
                vRes = m_DataSvc.Update(CConstDefineSection.T_BrandList, vPrimaryKeyField, vColValue, vColKey, ref m_ErrorObj);
                // A row count of zero, for example when no row has this m_brand_id, cancels the
                // transaction and returns false.
                if (vRes > 0)
                {
                    m_DataSvc.CommitAndReserveService(ref m_ErrorObj);
                    result = true;
                }
                else
                {
                    ErrorTransact(m_ErrorObj);
                    m_DataSvc.CancelTrans(ref m_ErrorObj);
                    ErrorTransact(m_ErrorObj);
                }
                m_DataSvc.StopService(ref m_ErrorObj);
                ErrorTransact(m_ErrorObj);
            }
            catch (Exception vException)
            {
                // Exceptions go to RaiseException with their message.
                m_ErrorManager.RaiseException(vException.Message);
            }
            return result;
        }

        #region IBrandManager 成员


        /// <summary>
        /// The public GetBrandInfo always fills AErrorData in its finally block, so a caller gets
        /// error bytes even when the brand list is returned. APassport is passed by reference, and
        /// nothing in this method reads it.
        /// </summary>
        public byte[] GetBrandInfo(ref byte[] APassport, out byte[] AErrorData)
        {
            byte[] result = null;
            AErrorData = null;
            // GetErrorObj works from the shared m_ErrorObj to produce the object that collects
            // errors for this call.
            IErrorMsg vErrorObj = GetErrorObj(ref m_ErrorObj);

            try
            {
                // Calls the private overload, which runs the joined brand and milestone query.
                result = GetBrandInfo(ref vErrorObj);
            }
            catch (Exception e)
            {
                // An exception is recorded in vErrorObj instead of being thrown to the caller, and
                // the result stays null.
                ErrorTransact(e, ref vErrorObj);
            }
            finally
            {
                // When vErrorObj is not a CErrorMsg, the as cast gives null and that null is what
                // gets serialized.
                AErrorData = CCommonOperation.SerializeErrorObj(vErrorObj as CErrorMsg);
                // The shared m_ErrorObj is handed to ErrorTransact after the per-call object has
                // been serialized.
                ErrorTransact(m_ErrorObj);
            }
            return result;
        }

        /// <summary>
        /// Adds one brand from a serialized table and returns true only when the insert committed.
        /// Error details come back in AErrorData.
        /// </summary>
        public bool Add(ref byte[] APassport, byte[] AData, out byte[] AErrorData)
        {
            bool result = false;
            AErrorData = null;
            IErrorMsg vErrorObj = GetErrorObj(ref m_ErrorObj);

            try
            {
                // Null input skips all work; the method returns false, and AErrorData is still
                // filled in the finally block.
                if (AData != null)
                {
                    ExDataTable vUserInfoTable = new ExDataTable();
                    // Setting Vdata turns the byte payload back into rows.
                    vUserInfoTable.Vdata = AData;

                    // An empty table returns false without touching the database.
                    if (vUserInfoTable.Rows.Count > 0)
                    {
                        // AddV1 inserts the four-column brand record without a duplicate
                        // pre-check.
                        result = AddV1(vUserInfoTable , ref vErrorObj);
                    }
                }
            }
            catch (Exception e)
            {
                // Exceptions, including any thrown while deserializing, end up in vErrorObj.
                ErrorTransact(e, ref vErrorObj);
            }
            finally
            {
                // Runs on every path, so the caller always gets the serialized error object.
                AErrorData = CCommonOperation.SerializeErrorObj(vErrorObj as CErrorMsg);
                ErrorTransact(m_ErrorObj);
            }
            return result;
        }

        /// <summary>
        /// Saves edits to one brand through SaveV1. Unlike Add, AData is not checked for null
        /// before it is deserialized; any exception thrown while deserializing is caught below and
        /// reported in AErrorData.
        /// </summary>
        public bool Save(ref byte[] APassport, byte[] AData, out byte[] AErrorData)
        {
            bool result = false;
            AErrorData = null;
            IErrorMsg vErrorObj = GetErrorObj(ref m_ErrorObj);

            try
            {
                // The payload must describe a table whose first row holds every column that SaveV1
                // reads.
                ExDataTable vBrandTable = new ExDataTable();
                vBrandTable.Vdata = AData;

                // An empty table returns false and nothing is updated.
                if (vBrandTable.Rows.Count > 0)
                {
                    // SaveV1 writes the seven editable columns in one transaction.
                    result = SaveV1(vBrandTable , ref vErrorObj);
                }
            }
            catch (Exception e)
            {
                ErrorTransact(e, ref vErrorObj);
            }
            finally
            {
                // AErrorData is always filled, whatever happened above.
                AErrorData = CCommonOperation.SerializeErrorObj(vErrorObj as CErrorMsg);
                ErrorTransact(m_ErrorObj);
            }
            return result;
        }

        #endregion

        #region IBrandDataService 成员

        /// <summary>
        /// 声明本地启用的品牌
        /// </summary>
        public void GetLocalTableLastTime(string ABrandID, ref byte[] ARequestTableData, ref byte[] ASysData)
        {
            // The using block calls Dispose on the data service when it ends. ASysData is not
            // changed by this method.
            using (IDataAccess vDAL = DataSvc)
            {
                // ARequestTableData is updated in place: each listed table gets its last row
                // version for ABrandID.
                SetLocalTableLastTime(ABrandID, ref ARequestTableData);
            }
        }

        /// <summary>
        /// Replaces ARequestTableData with the same request table after every row's LastRowVersion
        /// has been filled. When the bytes give null or a table with no rows, ARequestTableData is
        /// left exactly as it came in.
        /// </summary>
        private void SetLocalTableLastTime(string ABrandID, ref byte[] ARequestTableData)
        {
            // ExDataTable.SetData builds the request table from the bytes; the null result is
            // checked right after.
            ExDataTable vRequestTable = ExDataTable.SetData(ARequestTableData);
            if (vRequestTable != null && vRequestTable.Rows.Count > 0)
            {
                // Fills LastRowVersion for every row, using the brand id to limit tables that have
                // an m_brand_id column.
                CreateRequestTable(ABrandID, ref vRequestTable);
                if (vRequestTable != null)
                     ARequestTableData = vRequestTable.Vdata;
                else
                     ARequestTableData = null;
            }
        }


        /// <summary>
        /// Writes, for each request row, the maximum m_row_version of the table named in its Name
        /// column into its LastRowVersion column. For example, rows naming T_A and T_B become T_A
        /// with its highest brand row version and T_B with 0 when T_B has no m_row_version field.
        /// </summary>
        private void CreateRequestTable(string ABrandID, ref ExDataTable ATable)
        {
            if (ATable != null && ATable.Rows.Count > 0)
            {
                string vTableName = string.Empty;
                // Every row is processed; none is removed here, even when its table has no
                // row-version field.
                foreach (DataRow vTableInfoRow in ATable.Rows)
                {
                    vTableName = vTableInfoRow[TDataRequestTableField.Name].ToString();
                    // GetMaxRowversion returns 0 when the table has no schema, no m_row_version
                    // field or no matching rows.
                    vTableInfoRow[TDataRequestTableField.LastRowVersion] = GetMaxRowversion(ABrandID, vTableName);
                }
            }
            // This runs outside the guard, so ATable must not be null. AcceptChanges marks the
            // edited rows as unchanged before the table is serialized again.
            ATable.AcceptChanges();
        }

        /// <summary>
        /// Fills LastRowVersion for each requested table from an unfiltered max(m_row_version).
        /// Before that it applies any schema tables carried in the request's SchemaInfo property.
        /// Rows whose table is unknown locally, or whose query fails, are dropped from the returned
        /// request. The brand id is not used in the queries.
        /// </summary>
        public void GetLocalTableLastTime_Old(string ABrandID, ref byte[] ARequestTableData, ref byte[] ASysData)
        {
            // Without valid request bytes the method does nothing and leaves ARequestTableData
            // unchanged.
            if (CCommonOperation.CheckMethodParameters(ARequestTableData))
            {
                using (IDataAccess vDAL = DataSvc)
                {
                    ExDataTable vRequestTable = new ExDataTable();
                    vRequestTable.Vdata = ARequestTableData;

                    // The SchemaInfo property is optional. When present it holds a serialized
                    // dataset with one schema table per target table.
                    if (vRequestTable.FindProperty("SchemaInfo"))
                    {
                        ExDataSet vSchemaTable = new ExDataSet();
                        vSchemaTable.Vdata = vRequestTable.GetDataPropertyValue("SchemaInfo");
                        foreach (ExDataTable vTable in vSchemaTable.Tables)
                        {
                            // Each schema table goes to CheckTableSchemaBySync before any row
                            // versions are read, so the max queries below run against the adjusted
                            // local tables.
                            DataSvc.CheckTableSchemaBySync(vTable , ref m_ErrorObj);
                        }
                    }

                    string vTableName = string.Empty;
                    string vSQL = string.Empty;
                    DataTable vSelectTable = null;
                    IDataParameter[] vRequestData = null;
                    long vRowCount = 0;
                    // The alias set in the SQL below, used to read the result back.
                    string vColumnName = "m_lasttime";
                    foreach (DataRow vTableInfoRow in vRequestTable.Rows)
                    {
                        vTableName = vTableInfoRow[TDataRequestTableField.Name].ToString();
                        vSelectTable = null;
                        vRequestData = null;
                        vRowCount = 0;
                        // GetLocalTableSchema returns null for an empty name, an unknown table or
                        // a schema with no rows; the query is then skipped and vRowCount stays 0.
                        if (GetLocalTableSchema(vTableName) != null)
                        {
                            // There is no brand filter, so this is the maximum over the whole
                            // table.
                            vSQL = string.Format("select max(m_row_version) as m_lasttime from {0} " , vTableName);
                            // vRequestData is null because the statement has no '?' placeholders.
                            vRowCount = DataSvc.GetDataTable(vSQL, ref vSelectTable, ref m_ErrorObj, vRequestData);
                        }
                        // A positive count means the query succeeded and the first result row
                        // holds the maximum.
                        if (vRowCount > 0)
                        {
                            DataRow vSelectRow = vSelectTable.Rows[0];
                            vTableInfoRow[TDataRequestTableField.LastRowVersion] = vSelectRow[vColumnName];
                            // AcceptChanges on the row keeps it unchanged, so the table-level
                            // AcceptChanges below keeps it in the output.
                            vTableInfoRow.AcceptChanges();
                        }
                        else
                        {
                            // Rows marked deleted are removed by the AcceptChanges below, so the
                            // returned request lists only tables that were found and queried.
                            vTableInfoRow.Delete();
                        }
                    }
                    vRequestTable.AcceptChanges();
                    // The request bytes are replaced by the pruned and filled table.
                    ARequestTableData = vRequestTable.Vdata;
                }
            }
        }
        /// <summary>
        /// 更新本地品牌
        /// </summary>
        public void UpdateLocalBrand(byte[] AData, ref byte[] ARequestTableData, ref byte[] ASysData)
        {
            // AData and ARequestTableData must both pass CheckMethodParameters, or nothing is
            // applied.
            if (CCommonOperation.CheckMethodParameters(AData , ARequestTableData))
            {
                ExDataSet vSourceSchema = null;

                // The filter table lists, one row per table in its Name column, the tables to
                // update in the order they are applied.
                ExDataTable vFilterTable = ExDataTable.SetData(ARequestTableData);
                // Schema information is optional; without it, GetSourceSchema returns null for
                // every table and no schema sync happens.
                if (vFilterTable.FindProperty("SchemaInfo"))
                {
                    vSourceSchema = ExDataSet.SetData(vFilterTable.GetDataPropertyValue("SchemaInfo"));
                }
                // AData is read as a dataset whose tables are found by name below.
                ExDataSet vSourceTableInfo = ExDataSet.SetData(AData);//其中包含的是一个二进制表数据流
                // An empty filter table means nothing is applied.
                if (vFilterTable.Rows.Count > 0)
                {
                    using (IDataAccess vDAL = DataSvc)
                    {
                        string vTableName = string.Empty;
                        ExDataTable vSourceSchemaTable;

                        bool vRes = false;
                        // Tables are applied one at a time with no transaction around them, so
                        // tables applied before a failure stay applied.
                        foreach (DataRow vItemRow in vFilterTable.Rows)
                        {
                            vTableName = vItemRow[TDataRequestTableField.Name].ToString();
                            // Null when the request carried no schema for this table.
                            vSourceSchemaTable = GetSourceSchema(vTableName, vSourceSchema);
                            if (vSourceSchemaTable != null)
                            {
                                // The local schema is adjusted before the data is written, so new
                                // incoming columns can pass the column check in
                                // UpdateSpecifityTable.
                                DataSvc.CheckTableSchemaBySync(vSourceSchemaTable, ref m_ErrorObj);
                            }
                            // 经过二进制传输后取出来的将是原始的DataTable了去掉了PropertyValue的部分
                            if (vSourceTableInfo.Tables.Contains(vTableName))
                            {
                                // The cast assumes the deserialized tables are ExDataTable
                                // objects, because UpdateSpecifityTable reads ExDataTable
                                // properties such as PK.
                                ExDataTable vTableInfo = (ExDataTable)vSourceTableInfo.Tables[vTableName];
                                // T_Brand_Res carries nested tables and is unpacked by
                                // UpdateResTable instead of being applied directly.
                                if (CCommonOperation.StringEquals(vTableName, "T_Brand_Res"))
                                {
                                    // The first failure stops the loop; later tables in the filter
                                    // are not processed.
                                    vRes = UpdateResTable(vTableInfo, ref ARequestTableData);
                                    if (!vRes)
                                        break;
                                }
                                else
                                {
                                    // Other tables are applied directly, and a false result also
                                    // ends the loop.
                                    if (!UpdateSpecifityTable(vTableInfo))
                                        break;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 更新本地品牌
        /// </summary>
        public void UpdateLocalBrandV1(byte[] AData, ref byte[] ARequestTableData, ref byte[] ASysData)
        {
            // Both byte arrays must pass CheckMethodParameters; otherwise the call does nothing.
            // ExecCommit uses this form.
            if (CCommonOperation.CheckMethodParameters(AData, ARequestTableData))
            {
                ExDataSet vSourceSchema = null;

                // The request table lists the target table names; its optional SchemaInfo property
                // carries schema tables.
                ExDataTable vFilterTable = ExDataTable.SetData(ARequestTableData);
                if (vFilterTable.FindProperty("SchemaInfo"))
                {
                    vSourceSchema = ExDataSet.SetData(vFilterTable.GetDataPropertyValue("SchemaInfo"));
                }
                // With no rows in the request, no schema sync and no data update happen.
                if (vFilterTable.Rows.Count > 0)
                {
                    using (IDataAccess vDAL = DataSvc)
                    {
                        string vTableName = string.Empty;
                        ExDataTable vSourceSchemaTable;
                        ExDataTable vSourceTable;


                        bool vRes = false;
                        // Each requested name is processed in order, and the loop stops at the
                        // first failed apply.
                        foreach (DataRow vItemRow in vFilterTable.Rows)
                        {
                            vTableName = vItemRow[TDataRequestTableField.Name].ToString();
                            // The schema for this name is taken from the request's SchemaInfo,
                            // when present.
                            vSourceSchemaTable = GetSourceSchema(vTableName, vSourceSchema);
                            if (vSourceSchemaTable != null)
                            {
                                // The schema is synced before data is applied.
                                DataSvc.CheckTableSchemaBySync(vSourceSchemaTable , ref m_ErrorObj);
                            }
                            // AData is read again on each pass as one table, not a dataset, so
                            // every requested name works with that same table.
                            // UpdateSpecifityTable picks its target from the table's own
                            // TableName, not from vTableName.
                            vSourceTable = ExDataTable.SetData(AData);
                            // The name from the request row, not the payload table's name, decides
                            // whether the nested T_Brand_Res path is taken.
                            if (CCommonOperation.StringEquals(vTableName, "T_Brand_Res"))
                            {
                                // UpdateResTable reads the m_1 and m_2 columns of the payload's
                                // first row.
                                vRes = UpdateResTable(vSourceTable, ref ARequestTableData);
                                if (!vRes)
                                    break;
                            }
                            else
                            {
                                // A false result stops the remaining requested tables.
                                if (!UpdateSpecifityTable(vSourceTable))
                                    break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Unpacks the first row of a T_Brand_Res payload, whose m_1 and m_2 columns each hold a
        /// serialized table, and applies the two in that order. Returns false for a null or empty
        /// table, or as soon as either apply fails. A failure in the second table leaves the first
        /// one applied.
        /// </summary>
        private bool UpdateResTable(DataTable ATable, ref byte[] ARequestTableData)
        {
            bool result = false;
            if (ATable != null && ATable.Rows.Count > 0)
            {
                DataRow vRow = ATable.Rows[0];
                ExDataTable vTable1 = new ExDataTable();
                ExDataTable vTable2 = new ExDataTable();
                // ExConvert.ToBytes turns each column value into the bytes that Vdata rebuilds
                // into a table.
                vTable1.Vdata = ExConvert.ToBytes(vRow["m_1"]);
                vTable2.Vdata = ExConvert.ToBytes(vRow["m_2"]);

                result = UpdateSpecifityTable(vTable1);//先更新Res_1
                if (result)
                    result = UpdateSpecifityTable(vTable2);//再更新Res_2
            }
            return result;
        }

        /// <summary>
        /// Returns the FieldName of the first schema row whose IsIdentity column converts to true,
        /// or an empty string when no row does. Schema tables here have one row per column, with
        /// FieldName and IsIdentity columns.
        /// </summary>
        private string GetPKFieldName(DataTable ASchemaTable)
        {
            string result = string.Empty;
            foreach (DataRow vColumnInfo in ASchemaTable.Rows)
            {
                if (ExConvert.ToBoolean(vColumnInfo["IsIdentity"]))
                {
                    result = vColumnInfo["FieldName"].ToString();
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// 获取指定表的结构信息
        /// </summary>
        /// <param name="ATableName"></param>
        /// <param name="ASourceDataSet"></param>
        /// <returns></returns>
        private ExDataTable GetSourceSchema(string ATableName, DataSet ASourceDataSet)
        {
            // Stays null when there is no schema dataset or it lacks the named table; callers then
            // skip the schema sync.
            ExDataTable result = null;
            // The Count check returns early for an empty dataset before Contains is called;
            // Contains checks the table name.
            if (ASourceDataSet != null && ASourceDataSet.Tables.Count > 0 && ASourceDataSet.Tables.Contains(ATableName))
            {
                // The cast assumes the dataset holds ExDataTable instances.
                result = (ExDataTable)ASourceDataSet.Tables[ATableName];
            }
            return result;
        }


        /// <summary>
        /// Applies every schema table in the serialized dataset to the local database through
        /// CheckTableSchemaBySync. For an Access database it then compacts the file. Null bytes or
        /// a null dataset skip the schema work, but the Access compaction step still runs.
        /// </summary>
        public void SyncDBSchema(ref byte[] ARequestTableData, ref byte[] ASysData)
        {
            using (IDataAccess vDAL = DataSvc)
            {
                // The request is a dataset of schema tables, one per local table to adjust.
                ExDataSet vRequestTable = ExDataSet.SetData(ARequestTableData);
                if (vRequestTable != null)
                {
                    foreach (ExDataTable vInfoTable in vRequestTable.Tables)
                    {
                        // Schema errors go into the shared m_ErrorObj; the loop does not stop on
                        // them.
                        DataSvc.CheckTableSchemaBySync(vInfoTable, ref m_ErrorObj);
                    }
                }
            }
            // Compaction happens only for Access, after all schema checks, outside the using
            // block.
            if (DataSvc.CurrDataBase == EDatabaseName.Access)
            {
                DataSvc.CompressDB(EDBCompressFlag.Default);
            }
        }

        /// <summary>
        /// 获取指定表的最后一行的RowVersion的值
        /// </summary>
        /// <param name="ABrandID"></param>
        /// <param name="ATableName"></param>
        /// <returns></returns>
        private long GetMaxRowversion(string ABrandID, string ATableName)
        {
            // Stays 0 when the table has no schema, no m_row_version field or no selectable rows.
            long result = 0;
            string vSQLSentence = "";
            IDataParameter[] vRequestData = null;
            ExDataTable vTable = null;
            // The schema table has one row per column of ATableName.
            DataSvc.GetSpecifyTableSchemaInfo(ATableName, out vTable);
            if (vTable != null && vTable.Rows.Count > 0)
            {
                // Setting FieldName as the primary key lets IsExistsFields and IsExistsBrand use
                // Rows.Find; DataRowCollection.Find throws when a table has no primary key.
                SetPrimaryKey(vTable, new string[] { SchemaTableFieldDefine.FieldName });
                //声明本地表的版本时间
                if (IsExistsFields(vTable, "m_row_version"))
                {
                    // The query is limited to ABrandID only when the table has an m_brand_id field
                    // and is not T_Expert_Fact; T_Expert_Fact is always read across all brands.
                    if (IsExistsBrand(vTable) && !CCommonOperation.SameText(ATableName, "T_Expert_Fact"))
                    {
                        // Where text with one '?', bound to the brand id just below.
                        vSQLSentence = "m_brand_id = ?";
                        DataSvc.CreateDBParameters(1, out vRequestData);
                        vRequestData[0].Value = ABrandID;
                    }
                    else
                    {
                        // An empty where text selects over the whole table, and vRequestData stays
                        // null.
                        vSQLSentence = string.Empty;
                    }
                    // The select list is " max(m_row_version) as m_lasttime"; the alias is read
                    // back below.
                    string vColumnName = string.Format(" max({0}) as m_lasttime", "m_row_version");
                    DataTable vSelectTabSchameInfo = null;
                    // The result is taken only when Select returns a positive count and the table
                    // has at least one row. For example, brand rows with versions 3, 7 and 5 give
                    // 7.
                    if (DataSvc.Select(ATableName , vColumnName, vSQLSentence, out vSelectTabSchameInfo, vRequestData) > 0 &&
                        vSelectTabSchameInfo != null && vSelectTabSchameInfo.Rows.Count > 0)
                    {
                        result = ExConvert.ToInt64(vSelectTabSchameInfo.Rows[0]["m_lasttime"]);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// True when the schema table has a row whose key is "m_brand_id", meaning ATableName has a
        /// brand column. ASchemaTable must have a primary key on its field-name column, because
        /// Rows.Find throws otherwise.
        /// </summary>
        public bool IsExistsBrand(DataTable ASchemaTable)
        {
            bool result = false;
            DataRow row = ASchemaTable.Rows.Find("m_brand_id");
            if (row != null)
            {
                result = true;
            }
            return result;
        }

        /// <summary>
        /// True when the schema table has a row keyed by AFieldName. It needs the same primary key
        /// as IsExistsBrand; GetMaxRowversion sets that key before calling.
        /// </summary>
        public bool IsExistsFields(DataTable ASchemaTable, string AFieldName)
        {
            bool result = false;
            DataRow row = ASchemaTable.Rows.Find(AFieldName);
            if (row != null)
            {
                result = true;
            }
            return result;
        }

        /// <summary>
        /// Returns the schema rows of a local table, or null when the name is empty, the lookup
        /// gives nothing or the schema has no rows. Callers use the null result to mean the table
        /// does not exist here.
        /// </summary>
        private ExDataTable GetLocalTableSchema(string ATableName)
        {
            ExDataTable result = null;
            if (!string.IsNullOrEmpty(ATableName))
            {
                DataSvc.GetSpecifyTableSchemaInfo(ATableName, out result);
            }
            // An empty schema is treated the same as a missing table.
            if (result != null && result.Rows.Count == 0)
            {
                result = null;
            }
            return result;
        }

        /// <summary>
        /// Scans the schema rows and matches FieldName through CCommonOperation.SameText. Because
        /// it does not use Rows.Find, no primary key is needed, so it works directly on
        /// GetLocalTableSchema output.
        /// </summary>
        private bool IsLocalField(DataTable ASchemaTable, string AFieldName)
        {
            foreach (DataRow vFieldItem in ASchemaTable.Rows)
            {
                if (CCommonOperation.SameText(vFieldItem["FieldName"].ToString(), AFieldName))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// 获取比较大的版本时间
        /// </summary>
        /// <param name="AValue1"></param>
        /// <param name="AValue2"></param>
        /// <returns></returns>
        private  long GetMaxRowversion(long AValue1 , long AValue2)
        {
            // Returns the larger value; on a tie AValue2 is returned, which is the same number.
            // For example, (3, 7) and (7, 3) both give 7.
            long result = AValue1;
            if (AValue1 > AValue2)
            {
                result = AValue1;
            }
            else
            {
                result = AValue2;
            }
            return result;
        }

        /// <summary>
        /// Applies the rows of ATable to the local table of the same name, in ascending
        /// m_row_version order. A row whose m_rec_state equals RecStatusDelete is deleted by
        /// m_sync_id. Any other row is inserted or updated depending on IsNew, with the source key
        /// written to m_sync_id. Returns false for an empty table, a missing local table, an
        /// incoming column missing locally, or the first failed statement; earlier statements are
        /// not rolled back.
        /// </summary>
        private bool UpdateSpecifityTable(ExDataTable ATable)
        {
            // No rows means the loop never runs and the method returns false.
            bool result = false;
            long vSyncID = 0;
            StringBuilder vFields = new StringBuilder();
            StringBuilder vValues = new StringBuilder();
            IDataParameter[] vRequestData = null;
            // Used only to size parameter arrays before the final list replaces them.
            int vColumnCount = ATable.Columns.Count;//应该有的栏位数
            string vSQL = string.Empty;
            //获取SQLServer表的主键栏位
            string vPKFieldName = string.Empty;
            // The PK property names the incoming key column, as added by SetPKFieldName. Without
            // it vPKFieldName stays empty, and reading that column from the first row throws.
            if (ATable.FindProperty("PK"))
            {
                byte[] vTempValue = ATable.GetDataPropertyValue("PK");
                vPKFieldName = StringHelper.ToString(vTempValue);
            }

            // A table that does not exist locally is skipped with false.
            ExDataTable vLocalSchema = GetLocalTableSchema(ATable.TableName);
            if (vLocalSchema == null)
            {
                return result;
            }
            foreach (DataColumn vColumn in ATable.Columns)
            {
                string vName = vColumn.ColumnName;
                // The key column and m_use_frequency, m_time and m_rec_state are not required to
                // exist locally.
                if (CCommonOperation.StringEquals(vName, vPKFieldName)
                    || CCommonOperation.StringEquals(vName, "m_use_frequency")
                    || CCommonOperation.StringEquals(vName, "m_time")
                    || CCommonOperation.StringEquals(vName, "m_rec_state"))
                    continue;
                // One unknown incoming column rejects the whole table before anything is written,
                // so the local schema must be synced first.
                if (!IsLocalField(vLocalSchema, vName))
                {
                    return result;
                }
            }

            long vMaxRowSetting = 0;
            long vMaxRowCurrent = 0;

            // Rows are read through DefaultView in ascending m_row_version order, so changes are
            // applied oldest first.
            ATable.DefaultView.Sort = string.Format("{0} asc", "m_row_version");

            string vBrandID = string.Empty;

            // The brand id is read from the first physical row, not the sorted view, and is used
            // only when a row version is pinned by TransactRowversion.
            if (ATable.Columns.Contains("m_brand_id")
                && ATable.Rows.Count > 0)
            {
                vBrandID = ATable.Rows[0]["m_brand_id"].ToString();
            }

            for (int i = 0; i < ATable.DefaultView.Count; i++)
            {
                DataRow vRow = ATable.DefaultView[i].Row;
                // vSyncID is updated on each pass, so after the loop it holds the key of the last
                // row processed in sorted order.
                vSyncID = ExConvert.ToInt64(vRow[vPKFieldName]);
                // Both builders are emptied because they are reused for every row.
                vFields.Remove(0, vFields.Length);
                vValues.Remove(0, vValues.Length);

                // Every incoming row must have an m_rec_state column.
                int vRecState = ExConvert.ToInt32(vRow["m_rec_state"]);
                if (vRecState == CBaseEntity.RecStatusDelete)
                {
                    // Deletion works by local m_sync_id only, not by brand.
                    vSQL = string.Format("delete from {0}  where m_sync_id = ? ", ATable.TableName);
                    DataSvc.CreateDBParameters(1, out vRequestData);
                    vRequestData[0].Value = vSyncID;

                    //执行更新操作
                    long vRowCount = 0;
                    long vRowversion = ExConvert.ToInt64(vRow["m_row_version"]);
                    // vMaxRowSetting keeps the highest row version among deleted rows only.
                    vMaxRowSetting = GetMaxRowversion(vMaxRowSetting, vRowversion);

                    // A failed delete logs the error and stops the loop, and result stays false.
                    result = (DataSvc.Execute(vSQL, out vRowCount, ref m_ErrorObj, vRequestData) > 0);
                    if (!result)
                    {
                        WriteErrorLog(m_ErrorManager.GetErrorInfo(m_ErrorObj));
                        break;
                    }
                    else
                    {
                        // Deleted rows add nothing to vMaxRowCurrent.
                        continue;
                    }
                }

                long vRowversionTmp = ExConvert.ToInt64(vRow["m_row_version"]);
                // vMaxRowCurrent keeps the highest row version among inserted or updated rows.
                vMaxRowCurrent = GetMaxRowversion(vMaxRowCurrent, vRowversionTmp);

                int vColumnIndex = ATable.Rows.IndexOf(vRow);//返回的是对应的index值

                // IsNew also returns false when its count query fails, in which case the row goes
                // down the update path.
                bool vIsNew = IsNew(ATable.TableName, vSyncID);
                if (vIsNew)
                {
                    //新增的
                    DataSvc.CreateDBParameters(vColumnCount, out vRequestData);
                }
                else
                {
                    DataSvc.CreateDBParameters(vColumnCount + 1, out vRequestData);
                }

                // Parameters are collected in column order so that they line up with the '?'
                // placeholders in the statement.
                List<IDataParameter> vParameter = new List<IDataParameter>();
                for (int j = 0; j < ATable.Columns.Count; j++)
                {
                    //尝试加上对主键的支持
                    string vColumnName = ATable.Columns[j].ColumnName;

                    if (vIsNew)
                    {
                        // Whatever the source key column is called, its value is stored in local
                        // m_sync_id.
                        if (CCommonOperation.StringEquals(vColumnName, vPKFieldName))
                        {
                            vFields.Append("m_sync_id");//主键字段
                            OleDbParameter vPK = new OleDbParameter();
                            vPK.Value = vRow[vPKFieldName];
                            vParameter.Add(vPK);
                        }
                        else
                        {
                            // Inserts skip m_use_frequency, m_time and m_rec_state. Updates skip
                            // only m_time and m_rec_state, so m_use_frequency is written on
                            // updates but never on inserts.
                            if (CCommonOperation.StringEquals(vColumnName, "m_use_frequency") ||
                                CCommonOperation.StringEquals(vColumnName, "m_time") ||
                                CCommonOperation.StringEquals(vColumnName, "m_rec_state"))
                                continue;
                            vFields.Append(vColumnName);
                            OleDbParameter vOleColumnItem = new OleDbParameter();
                            vOleColumnItem.Value = vRow[j];
                            // The parameter type comes from the column's .NET type through
                            // GetDBParamType.
                            vOleColumnItem.DbType = CCommonOperation.GetDBParamType(ATable.Columns[j].DataType);
                            vParameter.Add(vOleColumnItem);
                        }
                        // Reached for the key and for every written column, so there is one
                        // placeholder per parameter.
                        vValues.Append("?");
                    }
                    else
                    {
                        if (CCommonOperation.StringEquals(vColumnName, vPKFieldName))
                        {
                            // On updates the key is also written back as m_sync_id = ?, typed
                            // Decimal.
                            vFields.Append(string.Format("{0} = ?", "m_sync_id"));
                            OleDbParameter vOleColumnItem = new OleDbParameter();
                            vOleColumnItem.Value = vRow[vPKFieldName];
                            vOleColumnItem.DbType = DbType.Decimal;
                            vParameter.Add(vOleColumnItem);
                        }
                        else
                        {
                            if (CCommonOperation.StringEquals(vColumnName, "m_time")
                                || CCommonOperation.StringEquals(vColumnName, "m_rec_state"))
                                continue;
                            vFields.Append(string.Format("{0} = ?", vColumnName));
                            OleDbParameter vOleColumnItem = new OleDbParameter();
                            vOleColumnItem.Value = vRow[j];
                            vOleColumnItem.DbType = CCommonOperation.GetDBParamType(ATable.Columns[j].DataType);
                            vParameter.Add(vOleColumnItem);
                        }
                    }

                    // A comma follows every column except the last. A skipped column appends
                    // nothing, so commas never double, but a skipped final column leaves a
                    // trailing comma.
                    if (j < ATable.Columns.Count - 1)
                    {
                        vFields.Append(",");
                        vValues.Append(",");
                    }
                }//for

                // Example: columns id, name, m_time build "m_sync_id,name," because m_time is
                // skipped; the trailing comma is removed here.
                if (vFields.ToString().EndsWith(","))//remove the ","
                    vFields.Remove(vFields.Length - 1, 1);
                if (vValues.ToString().EndsWith(","))//remove the ","
                    vValues.Remove(vValues.Length - 1, 1);

                //真正插入的语句
                if (vIsNew)
                {
                    // Insert form: insert into T(m_sync_id,name) values(?,?).
                    vSQL = string.Format("insert into {0}({1}) values({2}) ", ATable.TableName, vFields.ToString(), vValues.ToString());
                }
                else
                {
                    // Update form; the where '?' is last in the SQL, so its parameter is added
                    // last to the list.
                    vSQL = string.Format("update {0} set {1} where m_sync_id = ? ", ATable.TableName, vFields.ToString());
                    IDataParameter vOleColumnItem = new OleDbParameter();
                    vOleColumnItem.Value = vSyncID;//刷新条件

                    // The where value is typed Int64.
                    vOleColumnItem.DbType = DbType.Int64;//数据类型
                    vParameter.Add(vOleColumnItem);
                }

                //执行更新操作
                long vRowCount1 = 0;
                // The collected list, not the array created earlier, is what gets executed.
                vRequestData = vParameter.ToArray();
                result = (DataSvc.Execute(vSQL, out vRowCount1, ref m_ErrorObj, vRequestData) > 0);

                // The error text is written to the log and the remaining rows are not processed.
                if (!result)
                {
                    WriteErrorLog(m_ErrorManager.GetErrorInfo(m_ErrorObj));
                    break;
                }
            }//for end

            // Runs when every statement succeeded and a deleted row carried a newer version than
            // any applied row. For example, rows version 5 (update, key 10) and version 9 (delete,
            // key 11) give current 5, setting 9 and vSyncID 11, so row 11 is given version 9 by
            // update or insert, and GetMaxRowversion later reports 9.
            if (result && vMaxRowSetting > vMaxRowCurrent)
            {
                TransactRowversion(vBrandID, ATable.TableName, vSyncID, vMaxRowSetting);
            }

            return result;
        }

        /// <summary>
        /// Sets m_row_version to AMaxRowversion on the row whose m_sync_id is ASyncID. When no row
        /// was updated, it inserts a minimal row holding that key and version, m_rec_state 1, and
        /// m_brand_id when the schema has that field. The insert's exceptions are swallowed, so the
        /// result reflects whichever statement ran last.
        /// </summary>
        private bool TransactRowversion(string ABrandID, string ATableName, long ASyncID, long AMaxRowversion)
        {
            bool result = false;

            string vSQL ="";
            vSQL = string.Format("update {0} set {1} = ? where m_sync_id = ? ", ATableName, "m_row_version");
            IDataParameter[] vRequestData = null;

            DataSvc.CreateDBParameters(2, out vRequestData);
            vRequestData[0].Value = AMaxRowversion;
            vRequestData[1].Value = ASyncID;

            long vRowCount = 0;
            // This update's result is replaced when the insert below runs.
            result = (DataSvc.Execute(vSQL, out vRowCount, ref m_ErrorObj, vRequestData) > 0);

            // The affected-row count, not the Execute result, decides whether the insert follows.
            if (vRowCount == 0)
            {
                ExDataTable vSchemaTable = null;
                DataSvc.GetSpecifyTableSchemaInfo(ATableName, out vSchemaTable);
                // IsExistsBrand needs vSchemaTable to have a primary key on its field-name column;
                // the insert includes m_brand_id only when the table has one.
                if (IsExistsBrand(vSchemaTable))
                {
                    // m_rec_state is written as the literal 1 in the SQL, so only three parameters
                    // are bound.
                    vSQL = string.Format("insert into {0}({1},{2},{3},{4}) values(?,?,?,1) "
                        , ATableName, "m_sync_id" , "m_row_version" , "m_brand_id" , "m_rec_state");

                    // Parameter order matches the three '?' marks: sync id, row version, brand id.
                    DataSvc.CreateDBParameters(3, out vRequestData);
                    vRequestData[0].Value = ASyncID;
                    vRequestData[1].Value = AMaxRowversion;
                    vRequestData[2].Value = ABrandID;

                }
                else
                {
                    // Tables without a brand column get only key, version and state.
                    vSQL = string.Format("insert into {0}({1},{2},{3}) values(?,?,1) "
                        , ATableName, "m_sync_id" , "m_row_version" , "m_rec_state");

                    DataSvc.CreateDBParameters(2, out vRequestData);
                    vRequestData[0].Value = ASyncID;
                    vRequestData[1].Value = AMaxRowversion;
                }
                try
                {
                    // If this throws, the exception is caught and dropped, and result keeps the
                    // update's outcome.
                    result = (DataSvc.Execute(vSQL, out vRowCount, ref m_ErrorObj, vRequestData) > 0);
                }
                catch
                { 

                }
            }
            return result;
        }

        /// <summary>
        /// Sets m_row_version on every row of the table, since there is no where clause. When no
        /// row exists it inserts one row holding only m_row_version, reusing the same one-element
        /// parameter array. Failures of that insert are swallowed.
        /// </summary>
        private bool TransactAllRowversion(string ABrandID, string ATableName, long AMaxRowversion)
        {
            bool result = false;

            // Because there is no where clause, a table with three rows has all three set to
            // AMaxRowversion.
            string vSQL = string.Format("update {0} set {1} = ? ", ATableName, "m_row_version");
            IDataParameter[] vRequestData = null;

            DataSvc.CreateDBParameters(1, out vRequestData);

            vRequestData[0].Value = AMaxRowversion;
            long vRowCount = 0;
            result = (DataSvc.Execute(vSQL, out vRowCount, ref m_ErrorObj, vRequestData) > 0);
            if (vRowCount == 0)
            {
                vSQL = string.Format("insert into {0}({1}) values(?) "
                    , ATableName, "m_row_version");
                try
                {
                    // The earlier vRequestData still holds AMaxRowversion for the single '?'.
                    result = (DataSvc.Execute(vSQL, out vRowCount, ref m_ErrorObj, vRequestData) > 0);
                }
                catch
                {

                }
            }
            return result;
        }

        /// <summary>
        /// Returns true when no local row has m_sync_id equal to ASyncID, false when one does. When
        /// the count query fails, result is false and the caller updates. When the query succeeds
        /// but gives no rows, result stays true and the caller inserts.
        /// </summary>
        private bool IsNew(string ATableName, long ASyncID)
        {
            bool result = false;
            string vSql = string.Format("select count(1) as m_count from {0} where m_sync_id = ?", ATableName);
            IDataParameter[] vRequestData = null;

            DataSvc.CreateDBParameters(1, out vRequestData);
            vRequestData[0].Value = ASyncID;

            DataTable vTable = null;
            // The count query's success alone is stored first; the count then replaces it.
            result = DataSvc.GetDataTable(vSql, ref vTable, ref m_ErrorObj, vRequestData) > 0;
            if (result && vTable.Rows.Count > 0)
            {
                DataRow vRow = vTable.Rows[0];
                // Count 1 or more means the row exists and the caller should update it.
                if (ExConvert.ToInt32(vRow["m_count"]) > 0)
                {
                    result = false;
                }
                else
                {
                    result = true;
                }
            }
            return result;
        }

        #endregion

        #region IVersionManager 成员

        /// <summary>
        /// Returns m_publish_version from the brand's T_Brand_Milestone row, or 0 when there is no
        /// row or the query gives nothing. ASysData is not changed.
        /// </summary>
        public long GetBrandVersion(string ABrandID, ref byte[] ASysData)
        {
            long result = 0;
            DataTable vTable = GetBrandVervsion(ABrandID);

            if (vTable != null && vTable.Rows.Count >0)
            {
                // Only the first matching row is read.
                result = ExConvert.ToInt64(vTable.Rows[0]["m_publish_version"]);
            }
            return result;
        }

        /// <summary>
        /// Selects every column of the brand's T_Brand_Milestone rows; returns whatever Select put
        /// in vTable, so callers check for null and zero rows.
        /// </summary>
        private DataTable GetBrandVervsion(string ABrandID)
        {
            DataTable vTable = null;
            // Where text "(m_brand_id = ?) ", bound to ABrandID.
            string vSQLSentence = string.Format("({0} = ?) ", "m_brand_id");
            IDataParameter[] vRequestData = null;

            DataSvc.CreateDBParameters(1, out vRequestData);
            vRequestData[0].Value = ABrandID;

            DataSvc.Select(TCommonTableName.T_Brand_Milestone, TCommonFieldName.ASTERISK, vSQLSentence, out vTable, vRequestData);
            return vTable;
        }

        /// <summary>
        /// Opens a brand for editing by moving its inner version one past the published version.
        /// When the versions already differ, nothing is written and the result is false. A missing
        /// milestone row is created with inner 2 and publish 1. There is no transaction. ASysData
        /// and AVersionData are filled on every path, after any change.
        /// </summary>
        public bool EditBrand(string ABrandID, out byte[] AVersionData, ref byte[] ASysData)
        {
            bool result = false;
            AVersionData = null;
            long vInnerVersion = 0;
            long vPublishVersion = 0;
            try
            {
                using (IDataAccess vDAL = m_DataSvc)
                {
                    string vSQLSentence = string.Format("({0} = ?) ", "m_brand_id");
                    IDataParameter[] vRequestData = null;
                    DataSvc.CreateDBParameters(1, out vRequestData);
                    vRequestData[0].Value = ABrandID;

                    DataTable vTable = null;
                    // When Select does not return a positive value, nothing is written and the
                    // result stays false.
                    if (DataSvc.Select(TCommonTableName.T_Brand_Milestone, TCommonFieldName.ASTERISK, vSQLSentence, out vTable, vRequestData) > 0)
                    {
                        if (vTable != null && vTable.Rows.Count > 0)
                        {
                            DataRow vValues = vTable.Rows[0];
                            vInnerVersion = ExConvert.ToInt64(vValues["m_inner_version"]);
                            vPublishVersion = ExConvert.ToInt64(vValues["m_publish_version"]);
                            // Only a brand whose inner version equals its publish version is
                            // bumped; for example 3/3 becomes inner 4, publish 3.
                            if (vInnerVersion == vPublishVersion)
                            {

                                vInnerVersion++;

                                IDataParameter[] vColValue = null;
                                IDataParameter OleColumnItem_InnerVersion = null;

                                DataSvc.CreateDBParameters(1, out vColValue);
                                OleColumnItem_InnerVersion = vColValue[0];

                                OleColumnItem_InnerVersion.ParameterName = "m_inner_version";
                                OleColumnItem_InnerVersion.DbType = DbType.Int64;
                                OleColumnItem_InnerVersion.Value = vInnerVersion;
                                // Only m_inner_version is changed, and only for this brand's row.
                                result = DataSvc.Update(TCommonTableName.T_Brand_Milestone, vSQLSentence, vColValue, vRequestData) > 0;
                            }
                        }
                        else
                        {
                            // Reached only when Select succeeded but gave no rows. The inner
                            // version starts one ahead of publish, so IsEnableEdit then reports
                            // true.
                            vInnerVersion = 2;
                            vPublishVersion = 1;

                            IDataParameter[] vColValue = null;

                            IDataParameter OleColumnItem_BrandID = null;
                            IDataParameter OleColumnItem_InnerVersion = null;
                            IDataParameter OleColumnItem_PublishVersion = null;
                            IDataParameter OleColumnItem_PriceInnerVersion = null;
                            IDataParameter OleColumnItem_PricePublishVersion = null;
                            IDataParameter OleColumnItem_RecState = null;

                            DataSvc.CreateDBParameters(6, out vColValue);
                            OleColumnItem_BrandID = vColValue[0];
                            OleColumnItem_InnerVersion = vColValue[1];
                            OleColumnItem_PublishVersion = vColValue[2];
                            OleColumnItem_PriceInnerVersion = vColValue[3];
                            OleColumnItem_PricePublishVersion = vColValue[4];
                            OleColumnItem_RecState = vColValue[5];

                            OleColumnItem_BrandID.ParameterName = "m_brand_id";
                            OleColumnItem_BrandID.DbType = DbType.String;
                            OleColumnItem_BrandID.Value = ABrandID;

                            OleColumnItem_InnerVersion.ParameterName = "m_inner_version";
                            OleColumnItem_InnerVersion.DbType = DbType.Int64;
                            OleColumnItem_InnerVersion.Value = vInnerVersion;

                            OleColumnItem_PublishVersion.ParameterName = "m_publish_version";
                            OleColumnItem_PublishVersion.DbType = DbType.Int64;
                            OleColumnItem_PublishVersion.Value = vPublishVersion;

                            OleColumnItem_PriceInnerVersion.ParameterName = "m_price_inner_version";
                            OleColumnItem_PriceInnerVersion.DbType = DbType.Int64;
                            // The price versions start at 2 and 1, matching the brand versions.
                            OleColumnItem_PriceInnerVersion.Value = 2;

                            OleColumnItem_PricePublishVersion.ParameterName = "m_price_publish_version";
                            OleColumnItem_PricePublishVersion.DbType = DbType.Int64;
                            OleColumnItem_PricePublishVersion.Value = 1;

                            OleColumnItem_RecState.ParameterName = "m_rec_state";
                            OleColumnItem_RecState.DbType = DbType.Int64;
                            // The row starts in the RecStatusNormal state.
                            OleColumnItem_RecState.Value = CBaseEntity.RecStatusNormal;

                            result = DataSvc.Insert(TCommonTableName.T_Brand_Milestone, vColValue) > 0;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are recorded in the shared error object and not rethrown; result
                // keeps its last value.
                ErrorTransact(ex, ref m_ErrorObj);
            }
            finally
            {
                // EndTransactSystemData turns the shared error state into ASysData on every path.
                ASysData = EndTransactSystemData(m_ErrorObj);
                // AVersionData gets the milestone and detail rows as they are after this call.
                AVersionData = GetVersionData(ABrandID);
            }

            return result;
        }

        /// <summary>
        /// 发布品牌
        /// </summary>
        /// <param name="ABrandID"></param>
        /// <returns></returns>
        public bool BrandPublish(string ABrandID, out byte[] AVersionData, ref byte[] ASysData)
        {
            // True only after the milestone change, both detail passes and the commit all succeed.
            bool result = false;
            AVersionData = null;
            long vInnerVersion = 0;
            long vPublishVersion = 0;

            try
            {
                using (IDataAccess vDAL = m_DataSvc)
                {
                    string vSQLSentence = string.Format("({0} = ?) ", "m_brand_id");
                    IDataParameter[] vRequestData = null;

                    DataSvc.CreateDBParameters(1, out vRequestData);

                    vRequestData[0].Value = ABrandID;

                    DataTable vTable = null;
                    // The milestone Select runs before the transaction. BeginTrans is called only
                    // when that Select succeeded, and both must report success before anything is
                    // written.
                    if (DataSvc.Select(TCommonTableName.T_Brand_Milestone, TCommonFieldName.ASTERISK, vSQLSentence, out vTable, vRequestData) > 0
                        && m_DataSvc.BeginTrans() > 0)
                    {
                        if (vTable != null && vTable.Rows.Count > 0)
                        {
                            DataRow vValues = vTable.Rows[0];
                            vInnerVersion = ExConvert.ToInt64(vValues["m_inner_version"]);
                            vPublishVersion = ExConvert.ToInt64(vValues["m_publish_version"]);
                            // Publishing happens only while an edit is open (inner greater than
                            // publish). For example, inner 4 and publish 3 make the publish
                            // version 4. When the two are equal, result stays false and the
                            // transaction is rolled back.
                            if (vInnerVersion > vPublishVersion)
                            {
                                vPublishVersion = vInnerVersion;
                                IDataParameter[] vColValue = null;
                                IDataParameter vOleColumnItem = null;

                                DataSvc.CreateDBParameters(1, out vColValue);
                                vOleColumnItem = vColValue[0];
                                vOleColumnItem.ParameterName = "m_publish_version";
                                vOleColumnItem.DbType = DbType.Int64;
                                // The published value is the inner version taken from the row.
                                vOleColumnItem.Value = vInnerVersion;
                                result = (DataSvc.Update(TCommonTableName.T_Brand_Milestone, vSQLSentence, vColValue, vRequestData) > 0);
                            }
                        }
                        else
                        {

                            // A brand with no milestone row is created already published, with
                            // inner and publish both 1.
                            vInnerVersion = 1;
                            vPublishVersion = 1;

                            IDataParameter[] vColValue = null;
                            IDataParameter OleColumnItem_BrandID = null;
                            IDataParameter OleColumnItem_InnerVersion = null;
                            IDataParameter OleColumnItem_PublishVersion = null;
                            IDataParameter OleColumnItem_PriceInnerVersion = null;
                            IDataParameter OleColumnItem_PricePublishVersion = null;
                            IDataParameter OleColumnItem_RecState = null;

                            DataSvc.CreateDBParameters(6, out vColValue);
                            OleColumnItem_BrandID = vColValue[0];
                            OleColumnItem_InnerVersion = vColValue[1];
                            OleColumnItem_PublishVersion = vColValue[2];
                            OleColumnItem_PriceInnerVersion = vColValue[3];
                            OleColumnItem_PricePublishVersion = vColValue[4];
                            OleColumnItem_RecState = vColValue[5];

                            OleColumnItem_BrandID.ParameterName = "m_brand_id";
                            OleColumnItem_BrandID.DbType = DbType.String;
                            OleColumnItem_BrandID.Value = ABrandID;

                            OleColumnItem_InnerVersion.ParameterName = "m_inner_version";
                            OleColumnItem_InnerVersion.DbType = DbType.Int64;
                            OleColumnItem_InnerVersion.Value = vInnerVersion;

                            OleColumnItem_PublishVersion.ParameterName = "m_publish_version";
                            OleColumnItem_PublishVersion.DbType = DbType.Int64;
                            OleColumnItem_PublishVersion.Value = vPublishVersion;

                            OleColumnItem_PriceInnerVersion.ParameterName = "m_price_inner_version";
                            OleColumnItem_PriceInnerVersion.DbType = DbType.Int64;
                            OleColumnItem_PriceInnerVersion.Value = 1;

                            OleColumnItem_PricePublishVersion.ParameterName = "m_price_publish_version";
                            OleColumnItem_PricePublishVersion.DbType = DbType.Int64;
                            OleColumnItem_PricePublishVersion.Value = 1;

                            OleColumnItem_RecState.ParameterName = "m_rec_state";
                            OleColumnItem_RecState.DbType = DbType.Int64;
                            OleColumnItem_RecState.Value = CBaseEntity.RecStatusNormal;

                            // The insert result decides whether the detail passes run.
                            result = (DataSvc.Insert(TCommonTableName.T_Brand_Milestone, vColValue) > 0);
                        }
                        //应用范围有变化
                        if (result)
                        {
                            // Ordinary table details are recorded first. Price table details are
                            // recorded only when that succeeds, and both must succeed.
                            if (PublishBrandDetail(ABrandID))
                            {
                                result = PublishBrandPriceTableDetail(ABrandID);
                            }
                            else
                            {
                                result = false;
                            }
                        }

                        if (result)
                        {
                            // A commit that does not return a positive value is rolled back.
                            if (DataSvc.CommitAndReserveService() <= 0)
                                RollBack(null);
                        }
                        else
                            RollBack(null);
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are recorded and not rethrown, so the result stays false unless it
                // had already been set.
                ErrorTransact(ex, ref m_ErrorObj);
            }
            finally
            {
                // ASysData and AVersionData are filled on every path, including failures.
                ASysData = EndTransactSystemData(m_ErrorObj);
                AVersionData = GetVersionData(ABrandID);
            }

            return result;
        }

        /// <summary>
        /// Builds a dataset for one brand: its T_Brand_Milestone rows plus its
        /// T_Brand_MilestoneDetail rows, each tagged with a PK property naming the milestone
        /// identity field. Returns null when the milestone Select fails; a failed detail Select
        /// only leaves the detail table out.
        /// </summary>
        private byte[] GetVersionData(string ABrandID)
        {
            byte[] result = null;
            ExDataSet vDataSet = new ExDataSet();

            //得到版本数据
            ExDataTable vDataTable = null;
            string vSQLSentence = string.Format("{0} = ?", "m_brand_id");

            IDataParameter[] vRequestData = null;

            DataSvc.CreateDBParameters(1, out vRequestData);
            vRequestData[0].Value = ABrandID;

            // m_time is returned under the alias m_row_version through (m_time + 0), the column
            // name UpdateSpecifityTable sorts and compares on.
            string vColumnName = string.Format(@"{0},{1},{2},{3},{4},{5},{6},({7}+ 0) as {8}",
                "m_rid", "m_brand_id", "m_inner_version", "m_publish_version"
                , "m_price_inner_version", "m_price_publish_version", "m_rec_state"
                , "m_time", "m_row_version");
            // Only a positive Select result builds the dataset; otherwise the method returns null.
            if (DataSvc.Select(TCommonTableName.T_Brand_Milestone, vColumnName, vSQLSentence, out vDataTable, vRequestData) > 0)
            {
                // The PK property tells UpdateSpecifityTable on the receiving side which column to
                // store as m_sync_id.
                SetPKFieldName(TCommonTableName.T_Brand_Milestone, vDataTable);
                // The table is named so that the receiver can find it by name.
                vDataTable.TableName = TCommonTableName.T_Brand_Milestone;
                vDataSet.Tables.Add(vDataTable);

                //增加版本详细信息数据，也只是针对具体的品牌
                ExDataTable vVersionDetail = GetVersionDetailTable(ABrandID);
                if (vVersionDetail != null)
                {
                    // The detail table is also tagged with the identity field of
                    // T_Brand_Milestone, not of its own table.
                    SetPKFieldName(TCommonTableName.T_Brand_Milestone, vVersionDetail);
                    vDataSet.Tables.Add(vVersionDetail);
                }

                // The whole dataset is serialized into one byte array.
                result = vDataSet.Vdata;
            }

            return result;

        }

        /// <summary>
        /// Same as GetVersionData but over every brand: an empty where text and no parameters
        /// select all milestone and all detail rows.
        /// </summary>
        private byte[] GetAllVersionData()
        {
            byte[] result = null;
            ExDataSet vDataSet = new ExDataSet();

            ExDataTable vDataTable = null;
            string vSQLSentence ="", vColumnName = null;

            //得到版本数据
            vColumnName = string.Format(@"{0},{1},{2},{3},{4},{5},{6},({7}+ 0) as {8}",
                "m_rid", "m_brand_id", "m_inner_version", "m_publish_version"
                , "m_price_inner_version", "m_price_publish_version", "m_rec_state"
                , "m_time", "m_row_version");

            IDataParameter[] vRequestData = null;

            // A null parameter array matches the unfiltered statement.
            if (DataSvc.Select(TCommonTableName.T_Brand_Milestone, vColumnName, vSQLSentence, out vDataTable, vRequestData) > 0)
            {
                SetPKFieldName(TCommonTableName.T_Brand_Milestone, vDataTable);
                vDataTable.TableName = TCommonTableName.T_Brand_Milestone;
                vDataSet.Tables.Add(vDataTable);

                //增加版本详细信息数据
                ExDataTable vVersionDetail = GetVersionAllDetailTable();
                if (vVersionDetail != null)
                {
                    // The detail table is tagged with the milestone table's key name, as in
                    // GetVersionData.
                    SetPKFieldName(TCommonTableName.T_Brand_Milestone, vVersionDetail);
                    vDataSet.Tables.Add(vVersionDetail);
                }

                result = vDataSet.Vdata;
            }

              return result;

        }

        /// <summary>
        /// Adds a "PK" property holding the bytes of the first identity field name of ATableName.
        /// When the schema lookup fails or no field has IsIdentity true, no property is added, and
        /// receivers then find no key name.
        /// </summary>
        private void SetPKFieldName(string ATableName, ExDataTable AResultTable)
        {
            ExDataTable vBrandMilestoneTable = null;
            // This overload returns a success flag and reports into the shared m_ErrorObj.
            if (DataSvc.GetSpecifyTableSchemaInfo(ATableName, out vBrandMilestoneTable , ref m_ErrorObj))
            {
                //得到PK字段名
                foreach (DataRow vFieldItem in vBrandMilestoneTable.Rows)
                {
                    if (ExConvert.ToBoolean(vFieldItem["IsIdentity"]))
                    {
                        string vPKFieldName = vFieldItem["FieldName"].ToString();
                        // StringHelper.ToByteArray is matched by StringHelper.ToString when
                        // UpdateSpecifityTable reads the property.
                        AResultTable.AddProperty("PK", StringHelper.ToByteArray(vPKFieldName));
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Selects one brand's T_Brand_MilestoneDetail rows, with m_time exposed as m_row_version,
        /// and returns the table or null as Select leaves it.
        /// </summary>
        private ExDataTable GetVersionDetailTable(string ABrandID)
        {
            string vSQL = string.Format("{0} = ?", "m_brand_id");

            IDataParameter[] vRequestData = null;

            DataSvc.CreateDBParameters(1, out vRequestData);
            vRequestData[0].Value = ABrandID;

            // Column list: m_rid, m_brand_id, m_table_name, m_publish_row_version, m_rec_state and
            // (m_time + 0) as m_row_version.
            string vColumnName = string.Format(@"{0},{1},{2},{3},{4},({5}+ 0) as {6}",
                "m_rid", "m_brand_id", "m_table_name",
                "m_publish_row_version", "m_rec_state",
                "m_time", "m_row_version");
            ExDataTable vResultTable = null;
            DataSvc.Select(TCommonTableName.T_Brand_MilestoneDetail, vColumnName, vSQL, out vResultTable, vRequestData);
            return vResultTable;
        }
        
        /// <summary>
        /// Same columns as GetVersionDetailTable, without a brand filter.
        /// </summary>
        private ExDataTable GetVersionAllDetailTable()
        {
            string vSQL = "";

            IDataParameter[] vRequestData = null;

            string vColumnName = string.Format(@"{0},{1},{2},{3},{4},({5}+ 0) as {6}",
                "m_rid", "m_brand_id", "m_table_name",
                "m_publish_row_version", "m_rec_state",
                "m_time", "m_row_version");
            ExDataTable vResultTable = null;
            DataSvc.Select(TCommonTableName.T_Brand_MilestoneDetail, vColumnName, vSQL, out vResultTable, vRequestData);
            return vResultTable;
        }

        /// <summary>
        /// 更新上一次的发布状态（说明该品牌需要重发个别数据表）
        /// </summary>
        /// <param name="ABrandID"></param>
        /// <returns></returns>
        private bool PublishBrandDetail(string ABrandID)
        {
            // Only the last qualifying table's write decides the result, so an earlier failure is
            // overwritten by a later success. No qualifying table means false, which makes
            // BrandPublish roll back.
            bool result = false;
            // Lists the database's user tables; each row's name column is checked against the
            // publish list.
            DataTable vTable = GetUserTable() ;
            if (vTable != null && vTable.Rows.Count > 0)
            {
                string vTableName = string.Empty;
                string vSQL = string.Empty;
                DataTable vDataTable;
                IDataParameter[] vRequestData = null;
                string vColumnName;
                foreach (DataRow vRow in vTable.Rows)
                {
                    vTableName = vRow["name"].ToString();
                    //需要检查是否属于数据选择发布范围
                    if (CheckTableName(vTableName))
                    {
                        // The detail row is keyed by brand and table name together.
                        vSQL = string.Format("({0} = ?) and ({1} = ?)", "m_brand_id", "m_table_name");

                        vRequestData = null;
                        DataSvc.CreateDBParameters(2, out vRequestData);
                        vRequestData[0].Value = ABrandID;
                        vRequestData[1].Value = vTableName;

                        vColumnName = TCommonFieldName.ASTERISK;
                        vDataTable = null;
                        // When Select fails, that table is skipped and result keeps its previous
                        // value.
                        if (DataSvc.Select(TCommonTableName.T_Brand_MilestoneDetail, vColumnName, vSQL, out vDataTable, vRequestData) > 0)
                        {
                            // An existing detail row has its published row version refreshed;
                            // otherwise a new row is inserted.
                            if (vDataTable != null && vDataTable.Rows.Count > 0)
                            {
                                IDataParameter[] vColValue = null;
                                IDataParameter OleColumnItem_PublishRowVersion = null;
                                IDataParameter OleColumnItem_RecState = null;

                                DataSvc.CreateDBParameters(2, out vColValue);
                                OleColumnItem_PublishRowVersion = vColValue[0];
                                OleColumnItem_RecState = vColValue[1];

                                OleColumnItem_PublishRowVersion.ParameterName = "m_publish_row_version";
                                OleColumnItem_PublishRowVersion.DbType = DbType.Int64;
                                // The current maximum version of the brand's rows in that table
                                // becomes the published mark.
                                OleColumnItem_PublishRowVersion.Value = GetCurrentMaxRowversion(ABrandID, vTableName);

                                OleColumnItem_RecState.ParameterName = "m_rec_state";
                                OleColumnItem_RecState.DbType = DbType.Int64;
                                OleColumnItem_RecState.Value = CBaseEntity.RecStatusNormal;

                                // The same where text and values that found the row limit the
                                // update.
                                result = (DataSvc.Update(TCommonTableName.T_Brand_MilestoneDetail, vSQL, vColValue, vRequestData) > 0);
                            }
                            else
                            {
                                IDataParameter[] vColValue = null ;
                                IDataParameter OleColumnItem_BrandID = null;
                                IDataParameter OleColumnItem_TableName = null;
                                IDataParameter OleColumnItem_PublishRowVersion = null;
                                IDataParameter OleColumnItem_RecState = null;

                                DataSvc.CreateDBParameters(4, out vColValue);
                                OleColumnItem_BrandID = vColValue[0];
                                OleColumnItem_TableName = vColValue[1];
                                OleColumnItem_PublishRowVersion = vColValue[2];
                                OleColumnItem_RecState = vColValue[3];

                                OleColumnItem_BrandID.ParameterName = "m_brand_id";
                                OleColumnItem_BrandID.DbType = DbType.String;
                                OleColumnItem_BrandID.Value = ABrandID;

                                OleColumnItem_TableName.ParameterName = "m_table_name";
                                OleColumnItem_TableName.DbType = DbType.String;
                                OleColumnItem_TableName.Value = vTableName;

                                OleColumnItem_PublishRowVersion.ParameterName = "m_publish_row_version";
                                OleColumnItem_PublishRowVersion.DbType = DbType.Int64;
                                OleColumnItem_PublishRowVersion.Value = GetCurrentMaxRowversion(ABrandID, vTableName);

                                OleColumnItem_RecState.ParameterName = "m_rec_state";
                                OleColumnItem_RecState.DbType = DbType.Int64;
                                OleColumnItem_RecState.Value = CBaseEntity.RecStatusNormal;

                                // New detail rows get the brand, table name, current maximum
                                // version and normal state.
                                result = (DataSvc.Insert(TCommonTableName.T_Brand_MilestoneDetail, vColValue) > 0);
                            }
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// 更新上一次的发布状态（说明该品牌需要重发个别数据表）
        /// </summary>
        /// <param name="ABrandID"></param>
        /// <returns></returns>
        private bool PublishBrandPriceTableDetail(string ABrandID)
        {
            // Works like PublishBrandDetail but picks tables through CheckPriceTableName; again
            // only the last qualifying table's write decides the result.
            bool result = false;
            DataTable vTable = GetUserTable();
            if (vTable != null && vTable.Rows.Count > 0)
            {
                string vTableName = string.Empty;
                string vSQL = string.Empty;
                DataTable vDataTable;
                IDataParameter[] vRequestData = null;
                string vColumnName;
                foreach (DataRow vRow in vTable.Rows)
                {
                    vTableName = vRow["name"].ToString();

                    //需要检查是否属于数据选择发布范围
                    if (CheckPriceTableName(vTableName))
                    {
                        vSQL = string.Format("({0} = ?) and ({1} = ?)", "m_brand_id", "m_table_name");

                        vRequestData = null;
                        DataSvc.CreateDBParameters(2, out vRequestData);
                        vRequestData[0].Value = ABrandID;
                        vRequestData[1].Value = vTableName;

                        vColumnName = TCommonFieldName.ASTERISK;
                        vDataTable = null;
                        if (DataSvc.Select(TCommonTableName.T_Brand_MilestoneDetail, vColumnName, vSQL, out vDataTable, vRequestData) > 0)
                        {
                            if (vDataTable != null && vDataTable.Rows.Count > 0)
                            {
                                IDataParameter[] vColValue = null;
                                IDataParameter OleColumnItem_PublishRowVersion = null;
                                IDataParameter OleColumnItem_RecState = null;

                                DataSvc.CreateDBParameters(2, out vColValue);
                                OleColumnItem_PublishRowVersion = vColValue[0];
                                OleColumnItem_RecState = vColValue[1];

                                OleColumnItem_PublishRowVersion.ParameterName = "m_publish_row_version";
                                OleColumnItem_PublishRowVersion.DbType = DbType.Int64;
                                // The published mark comes from the same calculation as for
                                // ordinary tables.
                                OleColumnItem_PublishRowVersion.Value = GetCurrentMaxRowversion(ABrandID, vTableName);

                                OleColumnItem_RecState.ParameterName = "m_rec_state";
                                OleColumnItem_RecState.DbType = DbType.Int64;
                                OleColumnItem_RecState.Value = CBaseEntity.RecStatusNormal;

                                // Updates the existing detail row for this brand and table.
                                result = (DataSvc.Update(TCommonTableName.T_Brand_MilestoneDetail, vSQL, vColValue, vRequestData) > 0);
                            }
                            else
                            {
                                IDataParameter[] vColValue = null;
                                IDataParameter OleColumnItem_BrandID = null;
                                IDataParameter OleColumnItem_TableName = null;
                                IDataParameter OleColumnItem_PublishRowVersion = null;
                                IDataParameter OleColumnItem_RecState = null;

                                DataSvc.CreateDBParameters(4, out vColValue);
                                OleColumnItem_BrandID = vColValue[0];
                                OleColumnItem_TableName = vColValue[1];
                                OleColumnItem_PublishRowVersion = vColValue[2];
                                OleColumnItem_RecState = vColValue[3];

                                OleColumnItem_BrandID.ParameterName = "m_brand_id";
                                OleColumnItem_BrandID.DbType = DbType.String;
                                OleColumnItem_BrandID.Value = ABrandID;

                                OleColumnItem_TableName.ParameterName = "m_table_name";
                                OleColumnItem_TableName.DbType = DbType.String;
                                OleColumnItem_TableName.Value = vTableName;

                                OleColumnItem_PublishRowVersion.ParameterName = "m_publish_row_version";
                                OleColumnItem_PublishRowVersion.DbType = DbType.Int64;
                                OleColumnItem_PublishRowVersion.Value = GetCurrentMaxRowversion(ABrandID, vTableName);

                                OleColumnItem_RecState.ParameterName = "m_rec_state";
                                OleColumnItem_RecState.DbType = DbType.Int64;
                                OleColumnItem_RecState.Value = CBaseEntity.RecStatusNormal;

                                // Inserts a detail row when none exists for this brand and table.
                                result = (DataSvc.Insert(TCommonTableName.T_Brand_MilestoneDetail, vColValue) > 0);
                            }
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Returns the highest m_row_version of ATableName, using m_time when the table has no
        /// m_row_version field. T_Price_ComponentPrice is limited to ABrandID and m_iskey = 1.
        /// Other tables with m_brand_id are limited to the brand, except T_Expert_Fact, T_StatSort,
        /// T_PropertyKeyWord and T_StatDetail, which are read in full. Returns 0 when the query
        /// fails or gives no rows.
        /// </summary>
        protected long GetCurrentMaxRowversion(string ABrandID, string ATableName)
        {
            long result = 0;
            string vSQL = string.Empty;
            IDataParameter[] vRequestData = null;

            ExDataTable vTable = null;
            this.DataSvc.GetSpecifyTableSchemaInfo(ATableName, out vTable);

            string vRowversion = string.Empty;
            // IsExistsRowversion uses Rows.Find, so the schema table must have a primary key on
            // its field-name column.
            if (IsExistsRowversion(vTable))
            {
                vRowversion = "m_row_version";
            }
            else
            {
                vRowversion = "m_time";
            }

            if (CCommonOperation.StringEquals(ATableName, TCommonTableName.T_Price_ComponentPrice))
            {
                // The "+ 0" applies to both the m_row_version and m_time choices, and the result
                // always uses the alias m_row_version.
                vSQL = string.Format("select max({0} + 0) as m_row_version from {1} where (m_brand_id = ?)  and (m_iskey = 1)", vRowversion, ATableName);

                DataSvc.CreateDBParameters(1, out vRequestData);

                vRequestData[0].Value = ABrandID;
            }
            else if (IsExistsBrand(vTable))
            {
                // These four tables have a brand column but are still measured across all brands.
                if (!CCommonOperation.SameText(ATableName, "T_Expert_Fact")
                    && !CCommonOperation.SameText(ATableName, "T_StatSort")
                    && !CCommonOperation.SameText(ATableName, "T_PropertyKeyWord")
                    && !CCommonOperation.SameText(ATableName, "T_StatDetail"))
                {
                    vSQL = string.Format("select max({0} + 0) as m_row_version from {1} where (m_brand_id = ?)", vRowversion, ATableName);

                    DataSvc.CreateDBParameters(1, out vRequestData);

                    vRequestData[0].Value = ABrandID;
                }
                else
                {
                    // Unfiltered form, so no parameters are bound.
                    vSQL = string.Format("select max({0} + 0) as m_row_version from {1} ", vRowversion, ATableName);
                    vRequestData = null;
                }
            }
            else
            {
                vSQL = string.Format("select  max({0} + 0) as m_row_version from {1}", vRowversion, ATableName);
                vRequestData = null;
            }

            DataTable vSelectTable = null;
            // GetDataTable must return a positive value and give at least one row before the
            // maximum is read.
            if (DataSvc.GetDataTable(vSQL, ref vSelectTable, vRequestData) > 0 &&
                vSelectTable != null && vSelectTable.Rows.Count > 0)
            {
                result = ExConvert.ToInt64(vSelectTable.Rows[0]["m_row_version"]);
            }
            return result;

        }

        /// <summary>
        /// True when the schema table has a row keyed "m_row_version". As with IsExistsBrand, the
        /// schema table must have a primary key on its field-name column.
        /// </summary>
        public bool IsExistsRowversion(DataTable ATable)
        {
            bool result = false;
            DataRow row = ATable.Rows.Find("m_row_version");
            if (row != null)
            {
                result = true;
            }
            return result;
        }

        /// <summary>
        /// Lists user tables from sysobjects (xtype 'U'), leaving out dtproperties, after clearing
        /// the shared error object. Returns null or an empty table when the query gives nothing,
        /// and the publish passes then return false.
        /// </summary>
        private DataTable GetUserTable()
        {
            DataTable vTable = null ;
            // sysobjects is a SQL Server system table, so this listing depends on a SQL Server
            // database.
            string vSQL = "select name from sysobjects where xtype='U' and name<>'dtproperties'";

            IDataParameter[] vRequestData = null;
            m_ErrorManager.ClearAllError(ref m_ErrorObj);
            DataSvc.GetDataTable(vSQL, ref vTable, ref m_ErrorObj, vRequestData);

            return vTable;
        }

        /// <summary>
        /// True when T_Partition_PublishTable has at least one row whose m_tablename equals
        /// ATableName. It is virtual, so subclasses can change which tables get publish detail
        /// rows.
        /// </summary>
        protected virtual bool CheckTableName(string ATableName)
        {
            bool result = false;
            DataTable vTable = GetBrandFilterTable(ATableName);//从服务器端得到已发布的表的列表
            if (vTable != null && vTable.Rows.Count > 0)
            {
                result = true;
            }
            else
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// True when the price filter table has a row for ATableName. It is virtual like
        /// CheckTableName.
        /// </summary>
        protected virtual bool CheckPriceTableName(string ATableName)
        {
            bool result = false;
            DataTable vTable = GetBrandPricePublishTable(ATableName);//从服务器端得到已发布的表的列表
            if (vTable != null && vTable.Rows.Count > 0)
            {
                DataRow vRow = vTable.Rows[0];

                result = true;
            }
            else
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Returns the rows of T_Partition_PublishTable whose m_tablename equals ATableName; errors
        /// go to the shared m_ErrorObj.
        /// </summary>
        private DataTable GetBrandFilterTable(string ATableName)
        {
            DataTable vTable = null;
            string vSQL = string.Format("select distinct * from {0} where {1} = ?"
                , TDataMineControlTableName.T_Partition_PublishTable, "m_tablename");
            IDataParameter[] vRequestData = null;

            DataSvc.CreateDBParameters(1, out vRequestData);

            vRequestData[0].Value = ATableName;
            DataSvc.GetDataTable(vSQL, ref vTable, ref m_ErrorObj, vRequestData);

            return vTable;
        }

        /// <summary>
        /// Like GetBrandFilterTable, but reads the table named by CGlobalDefine.PriceFilterTable.
        /// </summary>
        private DataTable GetBrandPricePublishTable(string ATableName)
        {
            DataTable vTable = null;

            string vSQL = string.Format("select distinct * from {0} where m_tablename = ?", Albelia.PartPlatform.Services.CGlobalDefine.PriceFilterTable);
            
            IDataParameter[] vRequestData = null;

            DataSvc.CreateDBParameters(1, out vRequestData);

            vRequestData[0].Value = ATableName;
            DataSvc.GetDataTable(vSQL, ref vTable, ref m_ErrorObj, vRequestData);

            return vTable;
        }

        #endregion

        #region IVersionManager 成员


        /// <summary>
        /// True only while an edit is open, meaning the inner version is greater than the publish
        /// version: inner 4 with publish 3 gives true, 3 and 3 gives false. With no milestone row
        /// or a failed Select the result is false. AVersionData and ASysData are filled on every
        /// path.
        /// </summary>
        public bool IsEnableEdit(string ABrandID, out byte[] AVersionData, ref byte[] ASysData)
        {
            bool result = false;
            AVersionData = null;
            long vInnerVersion = 0;
            long vPublishVersion = 0;
            try
            {
                using (IDataAccess vDAL = m_DataSvc)
                {
                    string vSQLSentence = string.Format("({0} = ?) ", "m_brand_id");
                    IDataParameter[] vRequestData = null;
                    DataSvc.CreateDBParameters(1, out vRequestData);
                    vRequestData[0].Value = ABrandID;

                    DataTable vTable = null;
                    // Only a positive Select result is examined.
                    if (DataSvc.Select(TCommonTableName.T_Brand_Milestone, TCommonFieldName.ASTERISK, vSQLSentence, out vTable, vRequestData) > 0)
                    {
                        if (vTable != null && vTable.Rows.Count > 0)
                        {
                            DataRow vValues = vTable.Rows[0];

                            vInnerVersion = ExConvert.ToInt64(vValues["m_inner_version"]);
                            vPublishVersion = ExConvert.ToInt64(vValues["m_publish_version"]);
                            // Equal versions mean the brand is published and not open for editing.
                            if (vInnerVersion > vPublishVersion)
                            {
                                result = true;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorTransact(ex, ref m_ErrorObj);
            }
            finally
            {
                // Version data is returned even for a read-only check.
                ASysData = EndTransactSystemData(m_ErrorObj);
                AVersionData = GetVersionData(ABrandID);
            }

            return result;
        }

        #endregion

        /// <summary>
        /// 更新本地品牌版本
        /// </summary>
        public bool UpdateLocalBrandVersion(string ABrandID, long AVersion, ref byte[] ASysData)
        {
            // True when the update or insert reports affected rows.
            bool result = false;
            try
            {
                using (IDataAccess vDAL = m_DataSvc)
                {
                    string vSQLSentence;
                    IDataParameter[] vRequestData = null;
                    IDataParameter[] vColValue = null;
                    IDataParameter OleColumnItem_PublishVersion = null;
                    IDataParameter[] vColValue1 = null;

                    // Finds out whether the brand already has a milestone row, which decides
                    // between update and insert.
                    DataTable vTable = GetBrandVervsion(ABrandID);
                    if (vTable != null && vTable.Rows.Count > 0)
                    {
                        // Only m_publish_version is set to AVersion; m_inner_version is left as it
                        // was.
                        vSQLSentence = string.Format("({0} = ?) ", "m_brand_id");
                        
                        DataSvc.CreateDBParameters(1, out vColValue);
                        OleColumnItem_PublishVersion = vColValue[0];

                        OleColumnItem_PublishVersion.ParameterName = "m_publish_version";
                        OleColumnItem_PublishVersion.DbType = DbType.Int64;
                        OleColumnItem_PublishVersion.Value = AVersion;

                        DataSvc.CreateDBParameters(1, out vRequestData);
                        vRequestData[0].Value = ABrandID;

                        // vColValue is the SET list and vRequestData the where value.
                        result = (DataSvc.Update(TCommonTableName.T_Brand_Milestone, vSQLSentence, vColValue, vRequestData) > 0);
                    }
                    else
                    {
                        // A new milestone row gets only the brand id and AVersion as publish
                        // version; no other columns are supplied.
                        IDataParameter OleColumnItem_BrandID = null;
                        DataSvc.CreateDBParameters(2, out vColValue1);
                        OleColumnItem_BrandID = vColValue1[0];
                        OleColumnItem_PublishVersion = vColValue1[1];

                        OleColumnItem_BrandID.ParameterName = "m_brand_id";
                        OleColumnItem_BrandID.DbType = DbType.String;
                        OleColumnItem_BrandID.Value = ABrandID;

                        OleColumnItem_PublishVersion.ParameterName = "m_publish_version";
                        OleColumnItem_PublishVersion.DbType = DbType.Int64;
                        OleColumnItem_PublishVersion.Value = AVersion;

                        result = (DataSvc.Insert(TCommonTableName.T_Brand_Milestone, vColValue1) > 0);
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are recorded in the shared error object and not rethrown.
                ErrorTransact(ex, ref m_ErrorObj);
            }
            finally
            {
                // ASysData is filled on every path.
                ASysData = EndTransactSystemData(m_ErrorObj);
            }

            return result;
        }

        #region IVersionManager 成员


        /// <summary>
        /// Wraps the private GetVersionData for one brand, catching exceptions into m_ErrorObj and
        /// always filling ASysData. Returns null when the milestone Select failed or an exception
        /// occurred.
        /// </summary>
        public byte[] GetVersionData(string ABrandID, ref byte[] ASysData)
        {
            byte[] result = null;
            try
            {
                result = GetVersionData(ABrandID);
            }
            catch (Exception ex)
            {
                ErrorTransact(ex, ref m_ErrorObj);
            }
            finally
            {
                ASysData = EndTransactSystemData(m_ErrorObj);
            }
            return result;
        }
        /// <summary>
        /// Wraps GetAllVersionData with the same error handling, returning every brand's milestone
        /// and detail rows.
        /// </summary>
        public byte[] GetAllVersionData(ref byte[] ASysData)
        {
            byte[] result = null;
            try
            {
                result = GetAllVersionData();
            }
            catch (Exception ex)
            {
                ErrorTransact(ex, ref m_ErrorObj);
            }
            finally
            {
                ASysData = EndTransactSystemData(m_ErrorObj);
            }
            return result;
        }
        #endregion

        #region ISaveHandlerService 成员

        /// <summary>
        /// Applies a sync payload by passing AData and the request table to UpdateLocalBrandV1,
        /// writing numbered progress markers to the error log along the way. Null parameter bytes
        /// skip the update. The parameter list must contain "BrandID", because reading Value from a
        /// missing entry throws and nothing here catches it.
        /// </summary>
        public void ExecCommit(byte[] AParamData, byte[] AData, ref byte[] ARequestTableData, ref byte[] ASysData)
        {
            LogManagerHelper vHelper = new LogManagerHelper();
            vHelper.WriteErrorLog("ExecCommit 1", true);
            // CDataParameterList.SetData rebuilds the parameter list from the bytes and may give
            // null.
            IDataParameterList vParam = CDataParameterList.SetData(AParamData);
            if (vParam != null)
            {
                vHelper.WriteErrorLog("ExecCommit 2", true);
                // Find returns the parameter named "BrandID"; its value is read as a string.
                IExDataParameter vParam1 = vParam.Find("BrandID");
                string vBrandID = ExConvert.ToString(vParam1.Value);
                vHelper.WriteErrorLog("ExecCommit 3", true);
                // ARequestTableData and ASysData are passed on by reference.
                UpdateLocalBrandV1(AData, ref ARequestTableData, ref ASysData);
                vHelper.WriteErrorLog("ExecCommit 4", true);
            }
        }

        #endregion

        #region IDataSubscribeService 成员

        /// <summary>
        /// Reads "BrandID" from the parameter bytes and fills ARequestTableData with that brand's
        /// last row version for each requested table. Null parameter bytes leave everything
        /// unchanged; a missing BrandID entry makes the Value read throw.
        /// </summary>
        public void GetPublishTableLastTime(byte[] AParamData, ref byte[] ARequestTableData, ref byte[] ASysData)
        {
            IDataParameterList vParam = CDataParameterList.SetData(AParamData);
            if (vParam != null)
            {
                IExDataParameter vParam1 = vParam.Find("BrandID");
                string vBrandID = ExConvert.ToString(vParam1.Value);
                // This is the brand-aware path through CreateRequestTable.
                GetLocalTableLastTime(vBrandID, ref ARequestTableData, ref ASysData);
            }
        }

        #endregion

        #region IService 成员

        /// <summary>
        /// The explicit IService implementation returns the result of base.Nothing.
        /// </summary>
        int quaveTia.Common.IService.Nothing()
        {
            return base.Nothing();
        }

        #endregion
    }
}
