/*
 * Copies all the rows of each configured table from one brand to another inside a single database
 * transaction, then adds the target brand to T_BrandList if it is not there yet. CopyBrand is the
 * service entry and wraps the work in the base class's system-data session. CopyBrandEntry
 * supplies a target ID when none is given. BrandCopyEngine reads the copy-filter table in name
 * order; for each table flagged for copying, it checks that the target has no rows there, reads
 * the source rows and inserts them again under the target ID. A null source read, a failed insert
 * or an exception rolls back the whole transaction.
 */
using System;
using System.Text;

using System.Data;
using System.Data.OleDb;
using System.Collections.Generic;

using quaveTia.Common;
using quaveTia.Common.Data;

using Albelia.PartPlatform.Common.Interfaces;

namespace Albelia.PartPlatform.Common.DBManager
{
    /// <summary>
    /// 品牌复制数据库管理。
    /// </summary>
    public class CBrandCopyDBManager : CBaseDBManager, IBrandCopyService, IService
    {
        #region 构造函数

        /// <summary>
        /// 构造函数
        /// </summary>
        public CBrandCopyDBManager()
            : base()
        {
        }
        #endregion

        /// <summary>
        /// Reports the service interface type IBrandCopyService, not the concrete class.
        /// </summary>
        internal Type ObjType
        {
            get
            {
                return typeof(IBrandCopyService);
            }
        }

        #region DBManager Functions

        /// <summary>
        /// 复制品牌。
        /// </summary>
        /// <param name="ASourceBrandID">源品牌标识</param>
        /// <param name="ATargetBrandID">目标品牌</param>
        /// <param name="AErrorObj">错误数据提示</param>
        /// <returns>true，成功；false，失败。</returns>
        public bool CopyBrandEntry(string ASourceBrandID, string ATargetBrandID, ref IErrorMsg AErrorObj)
        {
            bool result = false;

            // A null or empty target ID is replaced by a new GUID in "N" format (32 hex digits, no
            // hyphens). The generated ID is not returned to the caller, because the parameter is
            // passed by value.
            if (string.IsNullOrEmpty(ATargetBrandID))
            {
                ATargetBrandID = Guid.NewGuid().ToString("N");
            }
            result = BrandCopyEngine(ASourceBrandID, ATargetBrandID, ref AErrorObj);

            return result;
        }

        /// <summary>
        /// Returns true only when the count query succeeds and T_BrandList has no row for the
        /// target ID. BrandCopyEngine uses this to decide whether the brand row must still be
        /// inserted. A failed query also gives false.
        /// </summary>
        private bool CheckBrand(string ATargetBrandID, ref IErrorMsg AErrorObj)
        {
            IDataParameter[] pms = null;
            // OLE DB binds the ? placeholder by position, so the single parameter created below
            // fills it.
            string cmdText = string.Format("select m_count = count(1) from {0} where m_brand_id = ?",
                  "T_BrandList", ATargetBrandID);

            DataSvc.CreateDBParameters(1, out pms);
            pms[0].Value = ATargetBrandID;

            DataTable results = null;
            bool res = DataSvc.GetDataTable(cmdText, ref results, ref AErrorObj, pms) > 0;
            if (res)
            {
                // The count is read through the alias m_count given in the SQL.
                res = ExConvert.ToInt32(results.Rows[0]["m_count"]) == 0;
            }

            return res;
        }

        /// <summary>
        /// Copies only when the filter table read returns rows; an empty or unreadable filter table
        /// copies nothing and returns false. Returns true when every flagged table was copied or
        /// skipped and the commit succeeded.
        /// </summary>
        private bool BrandCopyEngine(string ASourceBrandID, string ATargetBrandID, ref IErrorMsg AErrorObj)
        {
            bool result = false;

            string sqlText = string.Format("select * from {0} order by {1} asc",
               BrandCopyFilterTableFieldDefine.TableName, BrandCopyFilterTableFieldDefine.Name);
            IDataParameter[] parameters = null;
            DataTable filterSchemaTable = null;
            result = DataSvc.GetDataTable(sqlText, ref filterSchemaTable, ref AErrorObj, parameters) > 0;

            if (result)
            {
                // The using block disposes the object obtained from DataSvc when the copy ends,
                // whether it succeeds, fails or throws.
                using (IDataAccess ds = DataSvc)
                {
                    try
                    {
                        // m_ErrorObj is cleared so that the IsOK check after BeginTrans reflects
                        // only this transaction.
                        m_ErrorManager.ClearAllError(ref m_ErrorObj);
                        StringBuilder sbSqlText = new StringBuilder();
                        DataSvc.BeginTrans(ref m_ErrorObj);
                        result = m_ErrorObj.IsOK;
                        if (result)
                        {
                            foreach (DataRow row in filterSchemaTable.Rows)
                            {
                                // A table whose IsCopy flag is false is skipped and counts as
                                // success.
                                bool isCopy = ExConvert.ToBoolean(row[BrandCopyFilterTableFieldDefine.IsCopy]);
                                if (!isCopy)
                                {
                                    result = true; continue;
                                }
                                // The builder is emptied and refilled with this filter row's table
                                // name on each pass.
                                sbSqlText.Remove(0, sbSqlText.Length);
                                sbSqlText.Append(row[BrandCopyFilterTableFieldDefine.Name].ToString());
                                // CheckTable returns false when the target already has rows in
                                // this table or its count query fails. Such a table is skipped
                                // rather than duplicated, and result is set to true so the copy
                                // goes on.
                                if (CheckTable(ATargetBrandID, sbSqlText.ToString(), ref AErrorObj))
                                {
                                    DataTable dtSource = ReadDataFormTable(ASourceBrandID, sbSqlText.ToString(), ref AErrorObj);

                                    if (dtSource != null)
                                    {
                                        // A table with no source rows is skipped, and result keeps
                                        // the true value from earlier steps.
                                        if (dtSource.Rows.Count <= 0) continue;
                                        
                                        result = InsertToTable(ATargetBrandID, sbSqlText.ToString(), dtSource, ref AErrorObj);
                                        if (result) continue;
                                    }
                                    else result = false;

                                    // Reached only when the source read returned null or an insert
                                    // failed. Result is false here, so the loop stops and the
                                    // transaction is rolled back below.
                                    break;
                                }
                                else result = true;
                            }
                            if (result)
                            {
                                // After all tables are copied, the brand row is inserted only if
                                // T_BrandList lacks it. Otherwise the copied tables are committed
                                // without inserting a brand row.
                                result = CheckBrand(ATargetBrandID, ref AErrorObj);
                                if (result)
                                {
                                    IDataParameter[] pms = null;
                                    IDataParameter pm = null;
                                    // Two parameters become the column values of the new
                                    // T_BrandList row: m_brand_id as a string, and m_rec_state set
                                    // to the normal record status.
                                    DataSvc.CreateDBParameters(2, out pms);
                                    pm = pms[0];
                                    pm.DbType = DbType.String;
                                    pm.ParameterName = "m_brand_id";
                                    pm.Value = ATargetBrandID;
                                    pm = pms[1];
                                    pm.ParameterName = "m_rec_state";
                                    pm.DbType = DbType.Int32;
                                    pm.Value = CBaseEntity.RecStatusNormal;

                                    result = DataSvc.Insert("T_BrandList", pms, ref AErrorObj) > 0;

                                    if (result)
                                    {
                                        // The commit reports through m_ErrorObj. A failed commit
                                        // turns the result to false and rolls back.
                                        DataSvc.CommitAndReserveService(ref m_ErrorObj);
                                        if (!m_ErrorObj.IsOK)
                                        {
                                            result = false;
                                            RollBack(null, ref m_ErrorObj);
                                        }
                                    }
                                    else
                                    {
                                        result = false;
                                        RollBack(null, ref AErrorObj);
                                    }
                                }
                                else
                                {
                                    // CheckBrand returned false because the brand row exists or
                                    // its check failed. The copied tables are still committed.
                                    result = true;
                                    DataSvc.CommitAndReserveService(ref m_ErrorObj);
                                    if (!m_ErrorObj.IsOK)
                                    {
                                        result = false;
                                        RollBack(null, ref m_ErrorObj);
                                    }
                                }
                            }
                            else
                            {
                                RollBack(null, ref m_ErrorObj);
                                result = false;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any exception rolls back and is recorded into m_ErrorObj. This includes
                        // a KeyNotFoundException from CreateFieldParams or an ArgumentException
                        // from removing a column.
                        result = false;
                        RollBack(null, ref m_ErrorObj);
                        ErrorTransact(ex, ref m_ErrorObj);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Returns all rows of ATableName whose m_brand_id equals the source ID. BrandCopyEngine
        /// treats a null table as a failure.
        /// </summary>
        internal DataTable ReadDataFormTable(string ASourceBrandID, string ATableName, ref IErrorMsg AErrorObj)
        {
            DataTable result = null;
            string strWhere = string.Format("select * from {0} where m_brand_id = ?", ATableName, BrandCopyFilterTableFieldDefine.Name);
            CCommonOperation.TransactSQLString(ref strWhere);
            IDataParameter[] param = null;
            DataSvc.CreateDBParameters(1, out param);
            param[0].Value = ASourceBrandID;
            DataSvc.GetDataTable(strWhere, ref result, ref AErrorObj, param);
            return result;
        }

        /// <summary>
        /// Inserts every row of ATable into ATableName under the target ID, one Insert call per
        /// row, and stops at the first insert that reports no affected rows. An empty table gives
        /// true; a table rejected by CheckMethodParameters gives false.
        /// </summary>
        internal bool InsertToTable(string ATargetBrandID, string ATableName, DataTable ATable, ref IErrorMsg AErrorObj)
        {
            bool result = false;
            IDataParameter[] parsms;
            if (CCommonOperation.CheckMethodParameters(ATable))
            {
                if (ATable.Rows.Count == 0)
                {
                    result = true;
                    return result;
                }
                // Drops the key and m_time columns from the source table so they are not supplied
                // in the insert, and returns the field-name-to-type map used to type the
                // parameters.
                Dictionary<string, string> fieldsInfo = TransactSourceTable(ATableName, ref ATable, ref AErrorObj);
                parsms = null;
                // The parameter array is built once per table, and SetParamValue overwrites its
                // values for each row. Index i matches column i because both come from the same
                // ATable.Columns.
                CreateFieldParams(ATable, fieldsInfo, out parsms);
                foreach (DataRow row in ATable.Rows)
                {
                    SetParamValue(ATargetBrandID, row, ref parsms);
                    result = DataSvc.Insert(ATableName, parsms, ref AErrorObj) > 0;
                    if (!result)
                        break;
                }
            }
            return result;
        }

        /// <summary>
        /// Returns true only when the table has zero rows for the target ID. A non-zero count
        /// returns false and puts a translated error message into AErrorObj; a failed query returns
        /// false without setting a message here.
        /// </summary>
        private bool CheckTable(string ATargetBrandID, string ATableName, ref IErrorMsg AErrorObj)
        {
            bool result = false;
            IDataParameter[] pms = null;
            string cmdText = string.Format("select m_count = count(1) from {0} where m_brand_id = ? ", ATableName);

            DataSvc.CreateDBParameters(1, out pms);
            pms[0].Value = ATargetBrandID;

            DataTable results = null;
            result = DataSvc.GetDataTable(cmdText, ref results, ref AErrorObj, pms) > 0;
            if (result)
            {
                if (ExConvert.ToInt32(results.Rows[0]["m_count"]) == 0)
                {
                    result = true;
                }
                else
                {
                    result = false;
                    m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException",
                            CCommonOperation.LanguageConvert(string.Format("表'{0}'已存在指定的厂牌数据！", ATableName)),
                            null, ref AErrorObj);
                }
            }

            return result;
        }

        /// <summary>
        /// Maps each schema field name to its type name and removes the schema's "PK" column and
        /// any m_time column from ATable. If the schema cannot be read, the map stays empty and
        /// ATable keeps all its columns. A duplicate field name makes Add throw.
        /// </summary>
        private Dictionary<string, string> TransactSourceTable(string ATableName, ref DataTable ATable, ref IErrorMsg AErrorObj)
        {
            Dictionary<string, string> fieldsInfo = new Dictionary<string, string>();
            ExDataTable fieldsSchema = null;
            bool res = DataSvc.GetSpecifyTableSchemaInfo(ATableName, out fieldsSchema, ref AErrorObj);
            if (res)
            {
                foreach (DataRow row in fieldsSchema.Rows)
                {
                    fieldsInfo.Add(row[SchemaTableFieldDefine.FieldName].ToString(), row[SchemaTableFieldDefine.Type].ToString());
                }
                string pkName = StringHelper.ToString(fieldsSchema.GetDataPropertyValue("PK"));
                if (!string.IsNullOrEmpty(pkName))
                {
                    // Remove throws ArgumentException when the key column is not in the source
                    // table.
                    ATable.Columns.Remove(pkName);
                }
                if (ATable.Columns.Contains("m_time"))
                {
                    ATable.Columns.Remove("m_time");
                }
            }
            return fieldsInfo;
        }

        /// <summary>
        /// Creates one OleDbParameter per column, named after that column. Only varbinary and image
        /// fields get DbType.Binary; all other fields keep the parameter's default DbType.
        /// </summary>
        private void CreateFieldParams(DataTable ATable, Dictionary<string, string> AFieldsInfo, out IDataParameter[] AFields)
        {
            List<IDataParameter> fields = new List<IDataParameter>();
            IDataParameter field;
            DataColumnCollection columns = ATable.Columns;
            for (int i = 0; i < columns.Count; i++)
            {
                field = new OleDbParameter();
                // The map lookup throws KeyNotFoundException for a column missing from the schema
                // map. For example, when the schema read failed, the map is empty and the lookup
                // throws for every column.
                if (CCommonOperation.StringEquals(AFieldsInfo[columns[i].ColumnName], "varbinary")
                   || CCommonOperation.StringEquals(AFieldsInfo[columns[i].ColumnName], "image"))
                {
                    field.DbType = System.Data.DbType.Binary;
                }
                field.ParameterName = columns[i].ColumnName;
                fields.Add(field);
            }
            AFields = fields.ToArray();
        }

        /// <summary>
        /// Fills the parameters by column position and puts the target ID in place of m_brand_id.
        /// For example, a source row (m_brand_id = source, m_name = "X") is inserted as (target,
        /// "X").
        /// </summary>
        private void SetParamValue(string ATargetBrandID, DataRow ARow, ref IDataParameter[] AFields)
        {
            DataColumnCollection columns = ARow.Table.Columns;
            for (int i = 0; i < columns.Count; i++)
            {
                AFields[i].ParameterName = columns[i].ColumnName;
                if (CCommonOperation.StringEquals(columns[i].ColumnName, "m_brand_id"))
                {
                    AFields[i].Value = ATargetBrandID;
                }
                else
                {
                    AFields[i].Value = ARow[i];
                }
            }
        }
        #endregion

        #region IBrandCopyService 成员

        /// <summary>
        /// 复制品牌。
        /// </summary>
        /// <param name="ASourceBrandID">源品牌标识</param>
        /// <param name="ATargetBrandID">目标品牌</param>
        /// <returns>true，成功；false，失败。</returns>
        public bool CopyBrand(string ASourceBrandID, string ATargetBrandID, ref byte[] ASysData)
        {
            bool result = false;
            IErrorMsg AErrorObj = base.GetErrorObj(ref m_ErrorObj);
            // Begin and EndTransactSystemData frame the call. Because EndTransactSystemData runs
            // in finally, ASysData is always rewritten with the error state, even after an
            // exception.
            base.BeginTransactSystemData(ASysData);
            try
            {
                result = CopyBrandEntry(ASourceBrandID, ATargetBrandID, ref AErrorObj);
            }
            catch (Exception ex)
            {
                ErrorTransact(ex, ref AErrorObj);
            }
            finally
            {
                ASysData = base.EndTransactSystemData(AErrorObj);
            }
            return result;
        }
        #endregion

        /// <summary>
        /// The explicit IService member forwards to the base implementation.
        /// </summary>
        int IService.Nothing()
        {
            return base.Nothing();
        }
    }
}
