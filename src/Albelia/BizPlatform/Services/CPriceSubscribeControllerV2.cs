/*
 * Keeps a subscriber's local price database in step with data a publishing system sends as
 * serialized table sets. One side of the exchange reports which local tables exist and the newest
 * m_row_version held in each, so the publisher can send only newer rows. The other side applies a
 * received payload table by table. For each table it checks the schema, deletes rows flagged as
 * removed and inserts or updates the rest by m_sync_id, with existing rows' price-grade columns
 * left alone. A separate path writes only those price-grade columns back, and the publisher's
 * T_Model_MaterialColor data is mapped onto the local T_ColorPriceGrade table.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using System.Data;
using System.Data.OleDb;

using quaveTia.Common;
using quaveTia.Common.Data;
using Albelia.PartPlatform.Common.Interfaces;

namespace Albelia.BizPlatform.Services
{
    /// <summary>
    /// Subscriber-side implementation of IPriceSubscribeService. All database work goes through the
    /// inherited DataSvc accessor, and SQL errors are collected in the inherited m_ErrorObj. Public
    /// entry points wrap their work in using blocks or finally clauses that dispose the data
    /// service when they finish.
    /// </summary>
    public class CPriceSubscribeControllerV2 : CBasePriceSubscribeController, IPriceSubscribeService
    {
        public CPriceSubscribeControllerV2()
        {
            ;
        }

        #region 获取本地发布同步表信息
        /// <summary>
        /// Brand-scoped variant: builds the request table with version numbers filtered by ABrandID
        /// and returns it serialized through Vdata, or null when no request table is available.
        /// </summary>
        private void SetLocalTableLastTime(string ABrandID, ref byte[] ARequestTableData)
        {
            ExDataTable lTable = GetSyncRequestTable();

            CreateRequestTable(ABrandID, ref lTable);
            if (lTable != null)
            {
                ARequestTableData = lTable.Vdata;
            }
            else
            {
                ARequestTableData = null;
            }
        }


        /// <summary>
        /// Unscoped variant of the method above: every user table reports its overall maximum
        /// m_row_version, with no name filtering or renaming.
        /// </summary>
        private void SetLocalTableLastTime(ref byte[] ARequestTableData)
        {
            ExDataTable lTable = GetSyncRequestTable();

            CreateRequestTable(ref lTable);
            if (lTable != null)
            {
                ARequestTableData = lTable.Vdata;
            }
            else
            {
                ARequestTableData = null;
            }
        }

        /// <summary>
        /// Builds one request row per user table, read from the "table_name" column, with the newest
        /// version held in that table. Tables without an m_row_version column report 0.
        /// </summary>
        private void CreateRequestTable(ref ExDataTable ATable)
        {
            ExDataTable lTable = null;
            DataSvc.GetUserTables(out lTable);
            if (lTable != null && lTable.Rows.Count > 0)
            {
                string liTableName = string.Empty;
                DataRow lNewRow = null;
                foreach (DataRow row in lTable.Rows)
                {
                    liTableName = row["table_name"].ToString();
                    lNewRow = ATable.NewRow();
                    lNewRow[TDataRequestTableField.Name] = liTableName;
                    // The unfiltered overload is used, so the reported version covers all brands
                    // in the table.
                    lNewRow[TDataRequestTableField.LastRowVersion] = GetMaxRowversion(liTableName);
                    // Amount starts at 0 for every request row; only the name and the last version
                    // are filled in locally.
                    lNewRow[TDataRequestTableField.Amount] = 0;
                    ATable.Rows.Add(lNewRow);
                }

                // Marks the added rows as Unchanged, so the table carries no pending row changes
                // when it is serialized.
                ATable.AcceptChanges();
            }
        }

        /// <summary>
        /// Brand-aware request builder. Skips T_Model_MaterialColor and any table whose name begins
        /// with "~". Reports T_ColorPriceGrade under the publisher's name T_Model_MaterialColor, so
        /// the publisher sees the table name it publishes, and UpdateLocalData later maps that name
        /// back.
        /// </summary>
        private void CreateRequestTable(string ABrandID, ref ExDataTable ATable)
        {
            ExDataTable lTable =null;
            DataSvc.GetUserTables(out lTable);
            if (lTable != null && lTable.Rows.Count > 0)
            {
                string liTableName = string.Empty;
                DataRow lNewRow = null;
                foreach (DataRow row in lTable.Rows)
                {
                    if (DataSvc.CurrDataBase == EDatabaseName.dnOracle)
                    {
                        liTableName = row["table_name"].ToString();
                    }
                    else
                    {
                        liTableName = row["table_name"].ToString();
                    }
                    if (CCommonOperation.SameText(liTableName, "T_Model_MaterialColor") || CCommonOperation.SameText(liTableName.Substring(0, 1), "~"))
                    {
                        continue;
                    }
                    lNewRow = ATable.NewRow();
                    // These three tables are read without a brand filter, so their reported
                    // version is the maximum across all rows, whatever the brand column holds.
                    if (CCommonOperation.SameText(liTableName, "T_Expert_Fact") || CCommonOperation.SameText(liTableName, "T_StatSort") || CCommonOperation.SameText(liTableName, "T_StatDetail"))
                    {
                        lNewRow[TDataRequestTableField.LastRowVersion] = GetMaxRowversion(liTableName);
                    }
                    else
                    {
                        lNewRow[TDataRequestTableField.LastRowVersion] = GetMaxRowversion(ABrandID, liTableName);
                    }
                    lNewRow[TDataRequestTableField.Amount] = 0;

                    // Reverse of the rename in UpdateLocalData: the local T_ColorPriceGrade
                    // version is requested under the name T_Model_MaterialColor.
                    if (CCommonOperation.SameText(liTableName, "T_ColorPriceGrade"))
                    {
                        lNewRow[TDataRequestTableField.Name] = "T_Model_MaterialColor";
                    }
                    else
                    {
                        lNewRow[TDataRequestTableField.Name] = liTableName;
                    }
                    ATable.Rows.Add(lNewRow);
                }

                ATable.AcceptChanges();
            }
        }

        /// <summary>
        /// 根据发布系统同步日志更新本地表信息
        /// </summary>
        private DataTable GetSyncLog()
        {
            DataTable lTable = null;

            string lFilter = string.Format("");
            IDataParameter[] lPs = null;
            DataTable lSyncLogTable = null;
            if (DataSvc.Select("T_DataSync_log", "*", lFilter, out lSyncLogTable, lPs) > 0)
            {
                TransactSyncLog(ref lSyncLogTable);
            }

            return lTable;
        }

        /// <summary>
        /// Walks every user table and looks it up in the sync log by table name. A table that has
        /// no log row but does have an m_row_version column gets its current maximum version
        /// recorded, both through InsertToSyncLog and as a new row in ATable. Tables already
        /// present in the log are not touched.
        /// </summary>
        private void TransactSyncLog(ref DataTable ATable)
        {
            ExDataTable lTable = null;
            DataSvc.GetUserTables(out lTable);
            if (ATable != null && ATable.Rows.Count > 0 &&
                lTable != null && lTable.Rows.Count > 0)
            {
                SetPrimaryKey(ATable, new string[] { "m_table_name" });
                string liTableName = string.Empty;
                DataRow lRequestRow = null;
                ExDataTable lSchemaTable = null;
                DataRow lRowVersionRow = null;
                long lMaxRowversion = 0;
                foreach (DataRow row in lTable.Rows)
                {
                    liTableName = row["table_name"].ToString();

                       // Rows.Find matches primary-key values, so this lookup depends on the
                       // m_table_name key set on ATable just above.
                       lRequestRow = ATable.Rows.Find( liTableName);
                    if (lRequestRow == null)
                    {
                        lSchemaTable = null;
                        DataSvc.GetSpecifyTableSchemaInfo(liTableName, out lSchemaTable);
                        if (lSchemaTable != null)
                        {
                            // The schema table is searched by field name. Only tables whose schema
                            // lists m_row_version take part in the log.
                            lRowVersionRow = lSchemaTable.Rows.Find("m_row_version");
                            if (lRowVersionRow != null)
                            {
                                lMaxRowversion = GetMaxRowversion(liTableName);
                                InsertToSyncLog(liTableName, lMaxRowversion);
                                lRequestRow = ATable.NewRow();
                                lRequestRow["m_table_name"] = liTableName;
                                lRequestRow["m_row_version"] = lMaxRowversion;
                                ATable.Rows.Add(lRequestRow);                                
                            }

                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the largest m_row_version in the whole table. It returns 0 when the schema has
        /// no such column, or when Select reports no rows.
        /// </summary>
        private long GetMaxRowversion(string ATableName)
        {
            long liMaxRowversion = 0;
            string lFilter = "";
            IDataParameter[] lPs = null;
            ExDataTable lSchemaTable = null;
            DataSvc.GetSpecifyTableSchemaInfo(ATableName, out lSchemaTable);
            if (IsExistsFields(lSchemaTable, "m_row_version"))
            {
                // Aliasing the aggregate as m_lasttime lets the result be read by that name below.
                string lFields = string.Format(" max({0}) as m_lasttime", "m_row_version");
                DataTable lTable = null;
                if (DataSvc.Select(ATableName, lFields, lFilter, out lTable, lPs) > 0)
                {
                    if (lTable != null && lTable.Rows.Count > 0)
                    {
                        liMaxRowversion = ExConvert.ToInt64(lTable.Rows[0]["m_lasttime"]);
                    }
                }
            }

            return liMaxRowversion;
        }

        /// <summary>
        /// Same as the overload above, but restricted to ABrandID when the table's schema has an
        /// m_brand_id column. Tables without that column fall back to an unfiltered maximum.
        /// </summary>
        private long GetMaxRowversion(string ABrandID,string ATableName)
        {
            long liMaxRowversion = 0;
            string lFilter = "";
            IDataParameter[] lPs = null;
            ExDataTable lSchemaTable = null;
            DataSvc.GetSpecifyTableSchemaInfo(ATableName, out lSchemaTable);
            if (IsExistsFields(lSchemaTable, "m_row_version"))
            {
                if(IsExistsBrand(lSchemaTable))
                {
                    lFilter = "m_brand_id = ?";

                    // The filter uses a positional "?" placeholder, so the one parameter created
                    // here binds to m_brand_id by position.
                    DataSvc.CreateDBParameters(1, out lPs);
                    lPs[0].Value = ABrandID;
                }

                string lFields = string.Format(" max({0}) as m_lasttime", "m_row_version");
                DataTable lTable = null;
                if (DataSvc.Select(ATableName, lFields, lFilter, out lTable, lPs) > 0)
                {
                    if (lTable != null && lTable.Rows.Count > 0)
                    {
                        liMaxRowversion = ExConvert.ToInt64(lTable.Rows[0]["m_lasttime"]);
                    }

                }

            }

            return liMaxRowversion;
        }

        /// <summary>
        /// True when the schema table has a row keyed "m_brand_id". ASchemaTable must not be null
        /// and must have a primary key, because DataRowCollection.Find throws when no key is
        /// defined.
        /// </summary>
        public bool IsExistsBrand(DataTable ASchemaTable)
        {
            bool lResult = false;
            DataRow lFindRow = ASchemaTable.Rows.Find("m_brand_id");
            if(lFindRow!= null)
            {
                lResult = true;
            }

            return lResult;
        }

        /// <summary>
        /// Generic form of IsExistsBrand for any field name, with the same requirements: a non-null
        /// schema table that has a primary key on field name.
        /// </summary>
        public bool IsExistsFields(DataTable ASchemaTable,string AFieldName)
        {
            bool lResult = false;
            DataRow lFindRow = ASchemaTable.Rows.Find(AFieldName);
            if (lFindRow != null)
            {
                lResult = true;
            }


            return lResult;
        }

        private void UpdateSyncLog(string ATableName, long ARowversion)
        {
            string lFilter = "";
            lFilter = string.Format("{0} = ?", "m_table_name");
            IDataParameter[] lUpdateFields = null;
            IDataParameter lUpdateField = null;

            IDataParameter[] lFilterPs = null;
            DataSvc.CreateDBParameters(1, out lUpdateFields);
            lUpdateField = lUpdateFields[0];
            lUpdateField.ParameterName = "m_row_version";
            lUpdateField.DbType = System.Data.DbType.Int64;
            lUpdateField.Value = ARowversion;

            DataSvc.CreateDBParameters(1, out lFilterPs);
            lFilterPs[0].Value = ATableName;
            DataSvc.Update(ATableName, lFilter, lUpdateFields, lFilterPs);
        }

        private void InsertToSyncLog(string ATableName, long ARowversion)
        {
            string lFilter = string.Format("{0} = ?", "m_table_name");
            IDataParameter[] lFields = null;
            IDataParameter lField = null;
            DataSvc.CreateDBParameters(2, out lFields);
            lField = lFields[0];
            lField.ParameterName = "T_DataSync_log";
            lField.DbType = System.Data.DbType.String;
            lField.Value = ATableName;
            lField = lFields[1];
            lField.ParameterName = "m_row_version";
            lField.DbType = System.Data.DbType.Int64;
            lField.Value = ARowversion;

            DataSvc.Insert(ATableName, lFields);
        }

        /// <summary>
        /// Deserializes the whole payload and writes price grades only when it contains a
        /// T_ColorPriceGrade table. Other tables in the payload are ignored here.
        /// </summary>
        private void SaveColorPriceGrade(byte[] AData)
        {
            ExDataSet lPublishData = ExDataSet.SetData(AData);
            if (lPublishData.Tables.Contains("T_ColorPriceGrade"))
            {
                ExDataTable lTable = (ExDataTable)lPublishData.Tables["T_ColorPriceGrade"];
                SaveColorPriceGrade(lTable);
            }
        }

        /// <summary>
        /// For each row, sets m_pricegrade on the local row matching both m_brand_id and
        /// m_materialcolor_id. This method only updates; a pair with no local row is not inserted.
        /// </summary>
        private void SaveColorPriceGrade(ExDataTable ATable)
        {
            string lBrandID =string.Empty;
            string lMatarialColorID = string.Empty;

            string lPsFilter = string.Empty;
            IDataParameter[] lPs = null;
            IDataParameter lP = null;
            IDataParameter[] lFilterPs = null;
            foreach (DataRow row in ATable.Rows)
            {
                lBrandID = row["m_brand_id"].ToString();
                lMatarialColorID=row["m_materialcolor_id"].ToString();
                lPsFilter = string.Format("({0} = ?) and ({1} = ?)", "m_brand_id", "m_materialcolor_id");

                lPs = null;
                lP = null;
                lFilterPs = null;

                DataSvc.CreateDBParameters(1, out lPs);
                lP = lPs[0];
                lP.ParameterName  = "m_pricegrade";
                lP.DbType = DbType.Int32;
                lP.Value = ExConvert.ToInt32(row["m_pricegrade"]);

                DataSvc.CreateDBParameters(2, out lFilterPs);
                lFilterPs[0].Value = lBrandID;
                lFilterPs[1].Value = lMatarialColorID;
                if(lPs!= null)
                {
                    // The update's parameter list holds only m_pricegrade, so no other column of
                    // T_ColorPriceGrade changes.
                    DataSvc.Update("T_ColorPriceGrade", lPsFilter, lPs, lFilterPs);
                }
            }
        }

        #endregion

        /// <summary>
        /// Applies a published payload. The request table names the tables to process, in its own
        /// row order. For each one the schema is checked, the data table is adjusted if needed, and
        /// it is written through UpdateSpecifityTable. Processing stops at the first table that
        /// table reports as failed, and tables after it are not written.
        /// </summary>
        public virtual void UpdateLocalData(byte[] AData, ref byte[] ARequestTableData)
        {
            // Returns without doing anything when CheckMethodParameters rejects the payload or the
            // request bytes.
            if (!CCommonOperation.CheckMethodParameters(AData, ARequestTableData))
            {
                return;
            }
            ExDataSet lSchemaDataSet = null;
            ExDataTable lRequestTable = ExDataTable.SetData(ARequestTableData);
            #region 创建发布数据本地表
            // The publisher's schema travels as a serialized data set in the request table's
            // SchemaInfo property; without it no schema checks are run below.
            if (lRequestTable.FindProperty("SchemaInfo"))
            {
                lSchemaDataSet = ExDataSet.SetData( lRequestTable.GetDataPropertyValue("SchemaInfo"));
            }
            #endregion

            ExDataSet lSourceDataSet = ExDataSet.SetData(AData);
            if (lRequestTable.Rows.Count > 0)
            {
                // The service instance is kept in a local so the same object is disposed in the
                // finally block, even when the loop breaks early.
                IDataAccess lDataSvc = DataSvc;
                try
                {
                    string lTableName = string.Empty;
                    ExDataTable lSourceSchema = null;
                    foreach (DataRow row in lRequestTable.Rows)
                    {
                        lTableName = row[TDataRequestTableField.Name].ToString();
                        // The schema check runs before the data check, so a table listed in the
                        // request is reconciled even when the payload has no rows for it.
                        lSourceSchema = GetSourceSchema(lTableName, lSchemaDataSet);
                        if (lSourceSchema != null)
                        {
                            DataSvc.CheckTableSchemaBySync(lSourceSchema, ref m_ErrorObj);
                        }
                        if (!lSourceDataSet.Tables.Contains(lTableName))
                        {
                            continue;
                        }
                        ExDataTable lTable = (ExDataTable)lSourceDataSet.Tables[lTableName];
                        // Publisher and subscriber store this data differently: the table is
                        // renamed to the local T_ColorPriceGrade, and the six columns that only
                        // the publisher's table has are dropped before writing.
                        if (CCommonOperation.SameText(lTableName, "T_Model_MaterialColor"))
                        {
                            lTable.TableName = "T_ColorPriceGrade";
                            lTable.Columns.Remove("m_color_rgb");
                            lTable.Columns.Remove("m_colorfile");
                            lTable.Columns.Remove("m_materialcolor");
                            lTable.Columns.Remove("m_name");
                            lTable.Columns.Remove("m_sort_id");
                            lTable.Columns.Remove("m_texturebitmap");
                        }

                        // For these statistics tables, a local maximum version of 0 means no
                        // versioned rows are held. The table is then emptied before the incoming
                        // rows are applied, so a first full sync does not mix with rows that lack
                        // versions.
                        if (CCommonOperation.SameText(lTable.TableName, "T_StatSort")
                             || CCommonOperation.SameText(lTable.TableName, "T_StatDetail")
                             || CCommonOperation.SameText(lTable.TableName, "T_Stat_Relation"))
                        {
                            if (GetMaxRowversion(lTable.TableName) == 0)
                            {
                                DeleteData(lTable.TableName);
                            }
                        }

                        // A false result, which includes a table with no rows, ends processing of
                        // all remaining tables.
                        if (!UpdateSpecifityTable(lTable, ref ARequestTableData))
                        {
                            break;
                        }
                    }
                }
                finally
                {
                    if (lDataSvc != null)
                    {
                        lDataSvc.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// Clears T_StatSort when the local maximum version is 0. The brand read from the first row
        /// plays no part in the delete.
        /// </summary>
        private void SaveStatSort(ExDataTable ATable)
        {
            if (ATable != null && ATable.Rows.Count > 0)
            {
                string lBrandID = ATable.Rows[0]["m_brand_id"].ToString();
                if (GetMaxRowversion(ATable.TableName) == 0)
                {
                    DeleteData(ATable.TableName);
                }
            }
        }

        /// <summary>
        /// Inserts one T_StatSort row built from eight named parameters. The row's m_rid value is
        /// stored as m_sync_id. It returns true when Insert reports a positive count.
        /// </summary>
        private bool AddStatSort(DataRow ARow)
        {
            bool lResult = false;


            IDataParameter[] lPs = null;
            IDataParameter lP = null;
            DataSvc.CreateDBParameters(8, out lPs);

            #region 插入数据
            lP = lPs[0];
            lP.ParameterName = "m_brand_id";
            lP.DbType = System.Data.DbType.String;
            lP.Value = ARow["m_brand_id"];

            lP = lPs[1];
            lP.ParameterName = "m_statsort_id";
            lP.DbType = System.Data.DbType.String;
            lP.Value = ARow["m_statsort_id"];

            lP = lPs[2];
            lP.ParameterName = "m_code";
            lP.DbType = System.Data.DbType.String;
            lP.Value = ARow["m_code"];

            lP = lPs[3];
            lP.ParameterName = "m_name";
            lP.DbType = System.Data.DbType.String;
            lP.Value = ARow["m_name"];

            lP = lPs[4];
            lP.ParameterName = "m_report_name";
            lP.DbType = System.Data.DbType.String;
            lP.Value = ARow["m_report_name"];

            lP = lPs[5];
            lP.ParameterName = "m_report_displayname";
            lP.DbType = System.Data.DbType.String;
            lP.Value = ARow["m_report_displayname"];

            lP = lPs[6];
            lP.ParameterName = "m_sync_id";
            lP.DbType = System.Data.DbType.Int64;
            lP.Value = ARow["m_rid"];

            lP = lPs[7];
            lP.ParameterName = "m_row_version";
            lP.DbType = System.Data.DbType.Int64;
            lP.Value = ARow["m_row_version"];
            #endregion
            lResult = DataSvc.Insert("T_StatSort", lPs) > 0;

            return lResult;
        }

        /// <summary>
        /// Updates the T_StatSort row matching the source row's brand and sort id. All eight
        /// columns are rewritten, including the two key columns, which receive their own current
        /// values.
        /// </summary>
        private bool SaveStatSort(DataRow ARow)
        {
            bool lResult = false;

            #region 构造数据库记录条件
            string lFilter = string.Format( "({0} = ?) and ({1} = ?)", "m_brand_id", "m_statsort_id");
            IDataParameter[] lFilterPs = null;
            IDataParameter[] lPs = null;
            IDataParameter lP = null;
            DataSvc.CreateDBParameters(2, out lFilterPs);
            DataSvc.CreateDBParameters(8, out lPs);
            #endregion

            #region 构造数据库所需数据
            lP = lPs[0];
            lP.ParameterName = "m_brand_id";
            lP.DbType = System.Data.DbType.String;
            lP.Value = ARow["m_brand_id"];

            lP = lPs[1];
            lP.ParameterName = "m_statsort_id";
            lP.DbType = System.Data.DbType.String;
            lP.Value = ARow["m_statsort_id"];

            lP = lPs[2];
            lP.ParameterName = "m_code";
            lP.DbType = System.Data.DbType.String;
            lP.Value = ARow["m_code"];

            lP = lPs[3];
            lP.ParameterName = "m_name";
            lP.DbType = System.Data.DbType.String;
            lP.Value = ARow["m_name"];

            lP = lPs[4];
            lP.ParameterName = "m_report_name";
            lP.DbType = System.Data.DbType.String;
            lP.Value = ARow["m_report_name"];

            lP = lPs[5];
            lP.ParameterName = "m_report_displayname";
            lP.DbType = System.Data.DbType.String;
            lP.Value = ARow["m_report_displayname"];

            lP = lPs[6];
            lP.ParameterName = "m_sync_id";
            lP.DbType = System.Data.DbType.Int64;
            lP.Value = ARow["m_rid"];

            lP = lPs[7];
            lP.ParameterName = "m_row_version";
            lP.DbType = System.Data.DbType.Int64;
            lP.Value = ARow["m_row_version"];

            lFilterPs[0].Value = ARow["m_brand_id"];
            lFilterPs[1].Value = ARow["m_statsort_id"];
            #endregion
            // The first two parameter sets are SET values and the filter set supplies the two "?"
            // placeholders in lFilter.
            lResult = DataSvc.Update("T_StatSort", lFilter, lPs, lFilterPs) > 0;

            return lResult;
        }

        /// <summary>
        /// Same clearing rule as SaveStatSort(ExDataTable), applied to T_StatDetail through the
        /// table's own name.
        /// </summary>
        private void SaveStatSortDetail(ExDataTable ATable)
        {
            if (ATable != null && ATable.Rows.Count > 0)
            {
                if (GetMaxRowversion(ATable.TableName) == 0)
                {
                    DeleteData(ATable.TableName);
                }
            }

        }

        /// <summary>
        /// Inserts one T_StatDetail row with six parameters, mapping m_rid to m_sync_id as the
        /// other statistics writers do.
        /// </summary>
        private bool AddStatSortDetail(DataRow ARow)
        {
            bool lResult = false;

            IDataParameter[] lPs = null;
            IDataParameter lP = null;
            DataSvc.CreateDBParameters(6, out lPs);

            #region 构造插入数据
            lP = lPs[0];
            lP.ParameterName = "m_statdetail_id";
            lP.DbType = System.Data.DbType.String;
            lP.Value = ARow["m_statdetail_id"];

            lP = lPs[1];
            lP.ParameterName = "m_statsort_id";
            lP.DbType = System.Data.DbType.String;
            lP.Value = ARow["m_statsort_id"];

            lP = lPs[2];
            lP.ParameterName = "m_name";
            lP.DbType = System.Data.DbType.String;
            lP.Value = ARow["m_name"];

            lP = lPs[3];
            lP.ParameterName = "m_remark";
            lP.DbType = System.Data.DbType.String;
            lP.Value = ARow["m_remark"];

            lP = lPs[4];
            lP.ParameterName = "m_sync_id";
            lP.DbType = System.Data.DbType.Int64;
            lP.Value = ARow["m_rid"];

            lP = lPs[5];
            lP.ParameterName = "m_row_version";
            lP.DbType = System.Data.DbType.Int64;
            lP.Value = ARow["m_row_version"];

            #endregion

            lResult = DataSvc.Insert("T_StatDetail", lPs) > 0;

            return lResult;
        }

        /// <summary>
        /// Updates the T_StatDetail row identified by m_statdetail_id alone. Unlike T_StatSort, the
        /// detail key does not include the brand.
        /// </summary>
        private bool SaveStatSortDetail(DataRow ARow)
        {
            bool lResult = false;

            #region 构造数据库记录条件

            string lFilter = string.Format("{0} = ?", "m_statdetail_id");
            IDataParameter[] lFilterPs = null;
            IDataParameter[] lPs = null;
            IDataParameter lP = null;

            DataSvc.CreateDBParameters(6, out lPs);

            #region 构造数据内容
            lP = lPs[0];
            lP.ParameterName = "m_statdetail_id";
            lP.DbType = System.Data.DbType.String;
            lP.Value = ARow["m_statdetail_id"];

            lP = lPs[1];
            lP.ParameterName = "m_statsort_id";
            lP.DbType = System.Data.DbType.String;
            lP.Value = ARow["m_statsort_id"];

            lP = lPs[2];
            lP.ParameterName = "m_name";
            lP.DbType = System.Data.DbType.String;
            lP.Value = ARow["m_name"];

            lP = lPs[3];
            lP.ParameterName = "m_remark";
            lP.DbType = System.Data.DbType.String;
            lP.Value = ARow["m_remark"];

            lP = lPs[4];
            lP.ParameterName = "m_sync_id";
            lP.DbType = System.Data.DbType.Int64;
            lP.Value = ARow["m_rid"];

            lP = lPs[5];
            lP.ParameterName = "m_row_version";
            lP.DbType = System.Data.DbType.Int64;
            lP.Value = ARow["m_row_version"];
            #endregion

            DataSvc.CreateDBParameters(1, out lFilterPs);
            lFilterPs[0].Value =ARow["m_statdetail_id"];
            #endregion

            lResult = DataSvc.Update("T_StatDetail", lFilter, lPs, lFilterPs) > 0;

            return lResult;
        }

        /// <summary>
        /// Deletes only the first row's brand from T_Stat_Relation when the local maximum version
        /// is 0, so relations of other brands survive.
        /// </summary>
        private void SaveStatRelation(ExDataTable ATable)
        {
            if (ATable != null && ATable.Rows.Count > 0)
            {
                string lBrandID = ATable.Rows[0]["m_brand_id"].ToString();
                if (GetMaxRowversion(ATable.TableName) == 0)
                {
                    DeleteData(lBrandID, ATable.TableName);
                }
            }

        }

        /// <summary>
        /// Inserts one T_Stat_Relation row. The composite of brand, component code, sort id and
        /// detail id identifies the relation.
        /// </summary>
        private bool AddStatRelation(DataRow ARow)
        {
            bool lResult = false;


            IDataParameter[] lPs = null;
            IDataParameter lP = null;

            DataSvc.CreateDBParameters(6, out lPs);
            #region 构造插入数据
            lP = lPs[0];
            lP.ParameterName = "m_brand_id";
            lP.DbType = System.Data.DbType.String;
            lP.Value = ARow["m_brand_id"];

            lP = lPs[1];
            lP.ParameterName = "m_component_code";
            lP.DbType = System.Data.DbType.String;
            lP.Value = ARow["m_component_code"];

            lP = lPs[2];
            lP.ParameterName = "m_statsort_id";
            lP.DbType = System.Data.DbType.String;
            lP.Value = ARow["m_statsort_id"];

            lP = lPs[3];
            lP.ParameterName = "m_statdetail_id";
            lP.DbType = System.Data.DbType.String;
            lP.Value = ARow["m_statdetail_id"];

            lP = lPs[4];
            lP.ParameterName = "m_sync_id";
            lP.DbType = System.Data.DbType.Int64;
            lP.Value = ARow["m_rid"];

            lP = lPs[5];
            lP.ParameterName = "m_row_version";
            lP.DbType = System.Data.DbType.Int64;
            lP.Value = ARow["m_row_version"];
            #endregion

            lResult = DataSvc.Insert("T_Stat_Relation", lPs) > 0;

            return lResult;
        }

        /// <summary>
        /// Updates the relation matching all four key columns. The filter parameters are bound in
        /// the same order as the placeholders in lFilter.
        /// </summary>
        private bool SaveStatRelation(DataRow ARow)
        {
            bool lResult = false;

            #region 构造数据库记录条件
            string lFilter = string.Format("({0} = ?) and ({1} = ?) and ({2} = ?) and ({3} = ?)", "m_brand_id", "m_component_code", "m_statsort_id", "m_statdetail_id");

            IDataParameter[] lPs = null;
            IDataParameter lP = null;

            IDataParameter[] lFilterPs = null;

            DataSvc.CreateDBParameters(6, out lPs);

            #region 构造数据内容
            lP = lPs[0];
            lP.ParameterName = "m_brand_id";
            lP.DbType = System.Data.DbType.String;
            lP.Value = ARow["m_brand_id"];

            lP = lPs[1];
            lP.ParameterName = "m_component_code";
            lP.DbType = System.Data.DbType.String;
            lP.Value = ARow["m_component_code"];

            lP = lPs[2];
            lP.ParameterName = "m_statsort_id";
            lP.DbType = System.Data.DbType.String;
            lP.Value = ARow["m_statsort_id"];

            lP = lPs[3];
            lP.ParameterName = "m_statdetail_id";
            lP.DbType = System.Data.DbType.String;
            lP.Value = ARow["m_statdetail_id"];

            lP = lPs[4];
            lP.ParameterName = "m_sync_id";
            lP.DbType = System.Data.DbType.Int64;
            lP.Value = ARow["m_rid"];

            lP = lPs[5];
            lP.ParameterName = "m_row_version";
            lP.DbType = System.Data.DbType.Int64;
            lP.Value = ARow["m_row_version"];

            DataSvc.CreateDBParameters(4, out lFilterPs);
            lFilterPs[0].Value = ARow["m_brand_id"];
            lFilterPs[1].Value = ARow["m_component_code"];
            lFilterPs[2].Value = ARow["m_statsort_id"];
            lFilterPs[3].Value = ARow["m_statdetail_id"];
            #endregion

            lResult = DataSvc.Update("T_Stat_Relation", lFilter, lPs, lFilterPs) > 0;
            #endregion

            return lResult;
        }

        /// <summary>
        /// Counts T_StatSort rows with the source row's brand and sort id, and returns true when at
        /// least one exists. It returns false when Select reports no result rows.
        /// </summary>
        private bool IsExistsStatData(DataRow ARow)
        {
            bool lResult = false;
            string lBrandID = ARow["m_brand_id"].ToString();
            string lStatSortID = ARow["m_statsort_id"].ToString();

            string lFilter = string.Format("({0} = ?) and ({1} = ?)", "m_brand_id", "m_statsort_id");
            IDataParameter[] lFilterPs = null;
            DataSvc.CreateDBParameters(2, out lFilterPs);
            lFilterPs[0].Value = lBrandID;
            lFilterPs[1].Value = lStatSortID;

            string lFieds = "count(1) as m_count";
            DataTable lTable = null;

            if (DataSvc.Select("T_StatSort", lFieds, lFilter, out lTable, lFilterPs) > 0)
            {
                if (lTable != null && lTable.Rows.Count > 0)
                {
                    lResult = ExConvert.ToInt32(lTable.Rows[0]["m_count"]) > 0;
                }
            }

            return lResult;
        }

        /// <summary>
        /// Existence check for T_StatDetail keyed on m_statdetail_id only, matching the key that
        /// SaveStatSortDetail updates by.
        /// </summary>
        private bool IsExistsStatDetailData(DataRow ARow)
        {
            bool lResult = false;

            string lStatDetailId = ARow["m_statdetail_id"].ToString();

            string lFilter = string.Format("({0} = ?)", "m_statdetail_id");
            IDataParameter[] lFilterPs = null;
            DataSvc.CreateDBParameters(1, out lFilterPs);
            lFilterPs[0].Value = lStatDetailId;

            string lFieds = "count(1) as m_count";
            DataTable lTable = null;

            if (DataSvc.Select("T_StatDetail", lFieds, lFilter, out lTable, lFilterPs) > 0)
            {
                if (lTable != null && lTable.Rows.Count > 0)
                {
                    lResult = ExConvert.ToInt32(lTable.Rows[0]["m_count"]) > 0;
                }
            }

            return lResult;
        }

        /// <summary>
        /// Existence check for T_Stat_Relation on the same four-column key used by
        /// SaveStatRelation. The key values are converted to strings before binding.
        /// </summary>
        private bool IsExistsStatRelationData(DataRow ARow)
        {
            bool lResult = false;

            #region 构造数据条件
            string lFilter = string.Format("({0} = ?) and ({1} = ?) and ({2} = ?) and ({3} = ?)", "m_brand_id", "m_component_code", "m_statsort_id", "m_statdetail_id");
            IDataParameter[] lFilterPs = null;
            DataSvc.CreateDBParameters(4, out lFilterPs);
            lFilterPs[0].Value = ARow["m_brand_id"].ToString(); 
            lFilterPs[1].Value = ARow["m_component_code"].ToString();
            lFilterPs[2].Value = ARow["m_statsort_id"].ToString();
            lFilterPs[3].Value = ARow["m_statdetail_id"].ToString();
            #endregion

            string lFieds = "count(1) as m_count";
            DataTable lTable = null;

            if (DataSvc.Select("T_Stat_Relation", lFieds, lFilter, out lTable, lFilterPs) > 0)
            {
                if (lTable != null && lTable.Rows.Count > 0)
                {
                    lResult = ExConvert.ToInt32(lTable.Rows[0]["m_count"]) > 0;
                }
            }

            return lResult;
        }

        /// <summary>
        /// Deletes from ATableName with an empty filter and no parameters, so no row condition is
        /// supplied.
        /// </summary>
        private void DeleteData(string ATableName)
        {

            string lDeleteFilter = string.Empty;
            IDataParameter[] lDelteFieldsPs = null;
            DataSvc.Delete(ATableName, lDeleteFilter, lDelteFieldsPs);
        }

        /// <summary>
        /// Deletes only the rows of one brand, through a positional m_brand_id parameter.
        /// </summary>
        private void DeleteData(string ABrandID, string ATableName)
        {

            string lDeleteFilter = "m_brand_id = ?";
            IDataParameter[] lDelteFieldsPs = null;
            DataSvc.CreateDBParameters(1, out lDelteFieldsPs);
            lDelteFieldsPs[0].Value = ABrandID;

            DataSvc.Delete(ATableName, lDeleteFilter, lDelteFieldsPs);
        }

        /// <summary>
        /// Returns the schema table with the given name from the publisher's schema set. It returns
        /// null when the set is null, empty or lacks that table, and the caller then skips the
        /// schema check.
        /// </summary>
        private ExDataTable GetSourceSchema(string ATableName, DataSet ASourceDataSet)
        {
            ExDataTable lResult = null;
            if (ASourceDataSet != null && ASourceDataSet.Tables.Count > 0 && ASourceDataSet.Tables.Contains(ATableName))
            {
                lResult = (ExDataTable)ASourceDataSet.Tables[ATableName];
            }
            return lResult;
        }

        /// <summary>
        /// Returns the larger of the two values; when they are equal the second is returned, which
        /// is the same number.
        /// </summary>
        private long GetMaxValue(long AValue1, long AValue2)
        {
            long lResult = AValue1;
            if (AValue1 > AValue2)
            {
                lResult = AValue1;
            }
            else
            {
                lResult = AValue2;
            }
            return lResult;
        }

        /// <summary>
        /// Table and column names are inserted directly into SQL text elsewhere, so this requires
        /// the table name and every column name to pass IsSafeName. It returns false on the first
        /// name that does not.
        /// </summary>
        private static bool IsSafeTable(DataTable ATable)
        {
            if (!IsSafeName(ATable.TableName))
            {
                return false;
            }
            foreach (DataColumn col in ATable.Columns)
            {
                if (!IsSafeName(col.ColumnName))
                {
                    return false;
                }
            }
            return true;
        }

        private static bool IsSafeName(string AName)
        {
            // The pattern allows a letter or underscore followed by letters, digits or
            // underscores. For example, "T_StatSort" passes, while "m-name", "1col" or a name with
            // spaces fails.
            return !string.IsNullOrEmpty(AName) && Regex.IsMatch(AName, @"^[A-Za-z_][A-Za-z0-9_]*$");
        }

        /// <summary>
        /// Writes one payload table to the same-named local table, row by row in ascending
        /// m_row_version order. A row whose record-state column is 1 is deleted by m_sync_id. Every
        /// other row is inserted when no local row has its sync id, or updated otherwise; updates
        /// leave the ten price-grade columns unchanged. The result is that of the last statement
        /// executed; the loop stops at the first failure.
        /// </summary>
        protected virtual bool UpdateSpecifityTable(ExDataTable ATable, ref byte[] ARequestTableData)
        {
            bool lResult = false;
            long lSyncID = 0;
            IErrorMsg lError = GetErrorObj(ref m_ErrorObj);
            StringBuilder lKeys = new StringBuilder();
            StringBuilder lValues = new StringBuilder();
            IDataParameter[] lPs = null;

            List<IDataParameter> lUpdateParms = new List<IDataParameter>();

            // Names that fail the pattern check return false before any SQL is built, and
            // UpdateLocalData then stops.
            if (!IsSafeTable(ATable))
            {
                return lResult;
            }

            int lColumnCount = ATable.Columns.Count;
            long lMaxRowversion = 0;
            long lMaxUpsertRowversion = 0;
            // Sorting the default view means rows are applied from oldest to newest version,
            // whatever order the payload had.
            ATable.DefaultView.Sort = string.Format("{0} asc", "m_row_version");
            string lSql = string.Empty;
            string lBrandID = string.Empty;
            // The brand is taken from the first row only and is passed to TransactRowversion,
            // which needs it when a marker row must be inserted.
            if (ATable.Columns.Contains("m_brand_id"))
            {
                if (ATable.Rows.Count > 0)
                {
                    lBrandID = ATable.Rows[0]["m_brand_id"].ToString();
                }
            }
            string lSource = string.Empty;
            // The PK property names the payload column that carries each row's sync id; locally
            // that value is always written as m_sync_id.
            if (ATable.FindProperty("PK"))
            {
                byte[] d_sync_id = ATable.GetDataPropertyValue("PK");
                lSource = StringHelper.ToString(d_sync_id);
            }
            for (int i = 0; i < ATable.DefaultView.Count; i++)
            {
                lUpdateParms.Clear();
                DataRow lRow = ATable.DefaultView[i].Row;

                // lSyncID keeps the last processed row's value after the loop, and
                // TransactRowversion uses that value.
                lSyncID = ExConvert.ToInt64(lRow[lSource]);

                #region 初始化语句
                lKeys.Remove(0, lKeys.Length);
                lValues.Remove(0, lValues.Length);
                #endregion

                #region 判断记录是否被删除
                int lRecState = 0;
                // Without a record-state column every row counts as state 0 and goes down the
                // insert-or-update path.
                if (ATable.Columns.Contains(GlobalNameDef.RecStateColName))
                {
                    lRecState = ExConvert.ToInt32(lRow[GlobalNameDef.RecStateColName]);
                }
                // State 1 marks a row the publisher removed. Only its local copy is deleted by
                // m_sync_id, and its version is tracked apart from upserted rows.
                if (lRecState == 1)
                {
                    lSql = string.Format("delete from {0}  where {1} = ? ", ATable.TableName, "m_sync_id");
                    DataSvc.CreateDBParameters(1, out lPs);
                    lPs[0].Value = lSyncID;

                    long lRecordsAffected = 0;
                    long lMaxV = ExConvert.ToInt64(lRow["m_row_version"]);
                    lMaxRowversion = GetMaxValue(lMaxRowversion, lMaxV);
                    lResult = DataSvc.Execute(lSql, out lRecordsAffected, ref lError, lPs) > 0;

                    // A delete that affects no rows returns false from Execute's count check,
                    // which stops the whole table.
                    if (lResult)
                    {
                        continue;
                    }
                    else
                    {

                        break;
                    }

                }
                #endregion

                // The highest version among inserted or updated rows is kept separately so it can
                // be compared with the highest deleted version after the loop.
                long lUpsertRowversion = ExConvert.ToInt64(lRow["m_row_version"]);
                lMaxUpsertRowversion = GetMaxValue(lMaxUpsertRowversion, lUpsertRowversion);
                // The existence test runs per row, so an earlier insert in this same loop is seen
                // by later rows with the same sync id.
                bool isNew = IsNew(ATable.TableName, lSyncID);
                for (int j = 0; j < ATable.Columns.Count; j++)
                {
                    string lColumnName = ATable.Columns[j].ColumnName;
                    if (isNew)
                    {
                        #region 新记录的字段处理
                        // The sync-id column is written under the local name m_sync_id, whatever
                        // it is called in the payload; all other columns keep their names.
                        if (CCommonOperation.StringEquals(lColumnName, lSource))
                        {
                            lKeys.Append("m_sync_id");
                            IDataParameter lData = new OleDbParameter();
                            lData.DbType = CCommonOperation.GetDBParamType(ATable.Columns[j].DataType);
                            lData.Value = lRow[lSource];
                            lUpdateParms.Add(lData);
                            lValues.Append("?");
                            // A comma follows every column except the last, so the key and value
                            // lists stay aligned. For example, payload columns m_rid (the PK),
                            // m_name and m_pricegrade_1 give "insert into
                            // T(m_sync_id,m_name,m_pricegrade_1) values(?,?,?)".
                            if (j < ATable.Columns.Count - 1)
                            {
                                lKeys.Append(",");
                                lValues.Append(",");
                            }
                        }
                        else
                        {
                            lKeys.Append(lColumnName);
                            IDataParameter lData = new OleDbParameter();
                            lUpdateParms.Add(lData);
                            lData.DbType = CCommonOperation.GetDBParamType(ATable.Columns[j].DataType);
                            lData.Value = lRow[j];
                            lValues.Append("?");
                            if (j < ATable.Columns.Count - 1)
                            {
                                lKeys.Append(",");
                                lValues.Append(",");
                            }
                        }
                        #endregion
                    }
                    else
                    {
                        #region 旧记录的字段处理
                        // On update, the sync-id column is also set, to the value it is already
                        // matched on.
                        if (CCommonOperation.StringEquals(lColumnName, lSource))
                        {
                            lKeys.Append(string.Format("{0} = ?", "m_sync_id"));
                            IDataParameter lData = new OleDbParameter();
                            lUpdateParms.Add(lData);
                            lData.Value = lRow[lSource];
                            if (j < ATable.Columns.Count - 1)
                            {
                                lKeys.Append(",");
                                lValues.Append(",");
                            }
                        }
                        else if (!IsPriceCol(lColumnName))
                        {
                            // Price-grade columns are skipped here, so a regular sync never
                            // changes the prices of a row that already exists. Only
                            // RevertBrandPrice writes them.
                            lKeys.Append(string.Format("{0} = ?", lColumnName));
                            IDataParameter lData = new OleDbParameter();
                            lUpdateParms.Add(lData);
                            lData.DbType = CCommonOperation.GetDBParamType(ATable.Columns[j].DataType);
                            lData.Value = lRow[j];
                            if (j < ATable.Columns.Count - 1)
                            {
                                lKeys.Append(",");
                                lValues.Append(",");
                            }
                        }
                        #endregion
                    }
                }

                if (isNew)
                {
                    lSql = string.Format("insert into {0}({1}) values({2}) ", ATable.TableName, lKeys.ToString(), lValues.ToString());
                }
                else
                {
                    // A skipped price column at the end leaves a trailing comma, which is trimmed
                    // here. With the same columns the result is "update T set m_sync_id = ?,m_name
                    // = ? where m_sync_id = ?".
                    if ((lKeys.Length > 0) && (lKeys[lKeys.Length - 1] == ',')) lKeys.Length--;
                    lSql = string.Format("update {0} set {1} where {2} = ? ", ATable.TableName, lKeys.ToString(), "m_sync_id");
                    // OleDb parameters bind by position, so the WHERE value must be added last,
                    // after all SET values.
                    IDataParameter lData = new OleDbParameter();
                    lData.Value = lSyncID;
                    lUpdateParms.Add(lData);
                }

                long lUpsertRecordsAffected = 0;
                // Execute must report a positive value for the row to count as written; any other
                // result ends the loop.
                lResult = DataSvc.Execute(lSql, out lUpsertRecordsAffected, ref m_ErrorObj, lUpdateParms.ToArray()) > 0;
                if (!lResult)
                {
                    break;
                }
            }
            #region 更新最大的Rowversion

            // Only when a deleted row carried a higher version than every upserted row is that
            // version persisted separately. This keeps the local maximum from falling behind what
            // was received, so the next request does not ask for the same deletes again.
            if (lResult && lMaxRowversion > lMaxUpsertRowversion)
            {
                TransactRowversion(lBrandID, ATable.TableName, lSyncID, lMaxRowversion);
            }
            #endregion
            return lResult;
        }

        /// <summary>
        /// Sets m_row_version on the row with ASyncID. If no row is affected, it inserts a marker
        /// row with that sync id and version and m_rec_state 1, adding m_brand_id when the schema
        /// has that column. An exception from the insert is swallowed, and the result then stays
        /// that of the update.
        /// </summary>
        private bool TransactRowversion(string ABrandID, string ATableName, long ASyncID, long AMaxRowversion)
        {
            bool lResult = false;

            string lSql = string.Format("update {0} set {1} = ? where m_sync_id = ? ", ATableName, "m_row_version");
            IDataParameter[] lPs = null;
            DataSvc.CreateDBParameters(2, out lPs);
            lPs[0].Value = AMaxRowversion;
            lPs[1].Value = ASyncID;

            long lEffited = 0;
            lResult = DataSvc.Execute(lSql, out lEffited, ref m_ErrorObj, lPs) > 0;
            // lEffited is the affected-row count from the update; 0 means no local row holds
            // ASyncID, which happens, for example, after that row was just deleted.
            if (lEffited == 0)
            {
                ExDataTable lSchemaTable = null;
                DataSvc.GetSpecifyTableSchemaInfo(ATableName, out lSchemaTable);
                if (IsExistsBrand(lSchemaTable))
                {
                    lSql = string.Format("insert into {0}({1},{2},{3},{4}) values(?,?,?,1) "
                                                , ATableName, "m_sync_id", "m_row_version", "m_brand_id", "m_rec_state");

                    DataSvc.CreateDBParameters(3, out lPs);
                    lPs[0].Value = ASyncID;
                    lPs[1].Value = AMaxRowversion;
                    lPs[2].Value = ABrandID;
                }
                else
                {
                    lSql = string.Format("insert into {0}({1},{2},{3}) values(?,?,1) "
                                                                                            , ATableName, "m_sync_id", "m_row_version", "m_rec_state");
                    DataSvc.CreateDBParameters(2, out lPs);
                    lPs[0].Value = ASyncID;
                    lPs[1].Value = AMaxRowversion;
                }
                try
                {
                    lResult = DataSvc.Execute(lSql, out lEffited, ref m_ErrorObj, lPs) > 0;
                }
                catch
                {
                    ;
                }
            }


            return lResult;
        }

        /// <summary>
        /// Sets m_row_version on every row of the table. If none is affected, it inserts a single
        /// row holding only that version. An exception from the insert is swallowed, and the
        /// update's result is returned.
        /// </summary>
        private bool TransactAllRowversion(string ABrandID, string ATableName, long AMaxRowversion)
        {
            bool lResult = false;

            string lSql = string.Format("update {0} set {1} = ? ", ATableName, "m_row_version");
            IDataParameter[] lPs = null;
            DataSvc.CreateDBParameters(1, out lPs);
            lPs[0].Value = AMaxRowversion;

            long lEffited = 0;
            lResult = DataSvc.Execute(lSql, out lEffited, ref m_ErrorObj, lPs) > 0;
            if (lEffited == 0)
            {
                lSql = string.Format("insert into {0}({1})" + " values(?) "
                                            , ATableName, "m_row_version");
                try
                {
                    lResult = DataSvc.Execute(lSql, out lEffited, ref m_ErrorObj, lPs) > 0;
                }
                catch
                {
                    ;
                }
            }


            return lResult;
        }

        /// <summary>
        /// Matches exactly, case-sensitively, the ten column names m_pricegrade_1 through
        /// m_pricegrade_10. These are the columns regular sync leaves alone on existing rows and
        /// that price reverts write.
        /// </summary>
        private bool IsPriceCol(string AColName)
        {
            bool lResult = false;
            switch (AColName)
            {
                case "m_pricegrade_1":
                case "m_pricegrade_2":
                case "m_pricegrade_3":
                case "m_pricegrade_4":
                case "m_pricegrade_5":
                case "m_pricegrade_6":
                case "m_pricegrade_7":
                case "m_pricegrade_8":
                case "m_pricegrade_9":
                case "m_pricegrade_10":
                    lResult = true;
                    break;
                default:
                    break;
            }
            return lResult;
        }

        /// <summary>
        /// Returns true only when the count query succeeds and finds no row with ASyncID. If
        /// GetDataTable reports no result, the row is treated as existing and the update path is
        /// taken.
        /// </summary>
        protected bool IsNew(string ATableName, long ASyncID)
        {
            bool lResult = false;
            string lSql = string.Format("select count(1) as m_count from {0} where m_sync_id = ?", ATableName);

            IDataParameter[] lPs = null;
            DataSvc.CreateDBParameters(1, out lPs);
            lPs[0].Value = ASyncID;

            DataTable lSchemaData = null;
            lResult = DataSvc.GetDataTable(lSql, ref lSchemaData, ref m_ErrorObj, lPs) > 0;
            if (lResult)
            {
                if (lSchemaData.Rows.Count > 0)
                {
                    DataRow row = lSchemaData.Rows[0];
                    if (ExConvert.ToInt32(row["m_count"]) > 0)
                    {
                        lResult = false;
                    }
                    else
                    {
                        lResult = true;
                    }
                }
            }

            return lResult;

        }

        #region ISubscribeService 成员

        /// <summary>
        /// Unscoped commit: applies the payload through UpdateLocalData. ASysData is not read or
        /// written.
        /// </summary>
        public void ExecCommit(byte[] AData, ref byte[] ARequestTableData, ref byte[] ASysData)
        {
            UpdateLocalData(AData, ref ARequestTableData);
        }

        /// <summary>
        /// Brand-scoped commit: the base class applies the payload first, then price grades in the
        /// same bytes are written into T_ColorPriceGrade.
        /// </summary>
        public void ExecCommit(string ABrandID,byte[] AData, ref byte[] ARequestTableData, ref byte[] ASysData)
        {
            base.UpdateData(ABrandID,AData, ref ARequestTableData);

            SaveColorPriceGrade(AData);
        }

        /// <summary>
        /// Builds and serializes the brand-filtered request table, disposing the data service when
        /// done.
        /// </summary>
        public void GetPublishTableLastTime(string ABrandID,ref byte[] ARequestTableData, ref byte[] ASysData)
        {
            using (DataSvc)
            {
                SetLocalTableLastTime(ABrandID, ref ARequestTableData);
            }
        }

        public void GetPublishTableLastTime(ref byte[] ARequestTableData, ref byte[] ASysData)
        {
            using (DataSvc)
            {
                SetLocalTableLastTime(ref ARequestTableData);
            }
        }

        /// <summary>
        /// Writes price-grade values back from a serialized table. It returns false for null input,
        /// a table with no rows, or when the update fails.
        /// </summary>
        public bool RevertBrandPrice(byte[] AData, ref byte[] ASysData)
        {
            bool lResult = false;
            if (AData != null)
            {
                ExDataTable lData = ExDataTable.SetData(AData);
                if (lData != null && lData.Rows.Count > 0)
                {
                    using (DataSvc)
                    {
                        lResult = UpdateComponentPice(lData);
                    }
                }
            }
            return lResult;
        }

        /// <summary>
        /// For every row that already exists locally, it updates only the price-grade columns,
        /// matched by m_sync_id. Rows with no local match are skipped without being inserted. The
        /// result reflects the last update run, so it stays false if no row matched; the loop stops
        /// at the first failed update.
        /// </summary>
        private bool UpdateComponentPice(ExDataTable ATable)
        {
            bool lResult = false;
            long lSyncID = 0;
            GetErrorObj(ref m_ErrorObj);
            StringBuilder lKeys = new StringBuilder();
            IDataParameter[] lPs = null;
            IDataParameter lData = null;
            List<IDataParameter> lUpdateParms = new List<IDataParameter>();

            if (!IsSafeTable(ATable))
            {
                return lResult;
            }

            string lSql = string.Empty;
            // Defaults to the m_sync_id column unless the table's PK property names another column
            // for the sync id.
            string lSource = "m_sync_id";
            if (ATable.FindProperty("PK"))
            {
                byte[] lPKData = ATable.GetDataPropertyValue("PK");
                lSource = StringHelper.ToString(lPKData);
            }
            for (int i = 0; i < ATable.Rows.Count; i++)
            {
                lUpdateParms.Clear();
                DataRow lRow = ATable.Rows[i];

                lSyncID = ExConvert.ToInt64(lRow[lSource]);
                lKeys.Remove(0, lKeys.Length);

                bool isNew = IsNew(ATable.TableName, lSyncID);
                if (!isNew)
                {
                    for (int j = 0; j < ATable.Columns.Count; j++)
                    {
                        string lColumnName = ATable.Columns[j].ColumnName;
                        if (IsPriceCol(lColumnName))
                        {
                            // Commas go before each entry after the first, so no trim is needed.
                            // For example, columns m_pricegrade_1 and m_pricegrade_3 give "update
                            // T set m_pricegrade_1 = ?,m_pricegrade_3 = ? where m_sync_id = ?".
                            if (lKeys.Length > 0)
                            {
                                lKeys.Append(",");
                            }
                            lKeys.Append(string.Format("{0} = ?", lColumnName));
                            lData = new OleDbParameter();
                            lUpdateParms.Add(lData);
                            lData.DbType = CCommonOperation.GetDBParamType(ATable.Columns[j].DataType);
                            lData.Value = lRow[j];
                        }
                    }

                    // The sync id parameter is added after the SET values so it binds to the
                    // trailing placeholder.
                    lSql = string.Format("update {0} set {1} where m_sync_id = ? ", ATable.TableName, lKeys.ToString());
                    lData = new OleDbParameter();
                    lData.Value = lSyncID;
                    lUpdateParms.Add(lData);

                    long lRecordsAffected = 0;
                    lPs = lUpdateParms.ToArray();
                    lResult = DataSvc.Execute(lSql, out lRecordsAffected, ref m_ErrorObj, lPs) > 0;
                    if (!lResult)
                    {
                        break;
                    }
                }
            }
            return lResult;
        }

        /// <summary>
        /// Applies only the publisher's schema carried in the request table's SchemaInfo property;
        /// no data is written. It does nothing when that property is absent.
        /// </summary>
        public void SyncDBSchema(ref byte[] ARequestTableData, ref byte[] ASysData)
        {
            ExDataTable lRequestTable = new ExDataTable();
            lRequestTable.Vdata = ARequestTableData;
            if (lRequestTable.FindProperty("SchemaInfo"))
            {
                ExDataSet lSchemaDataSet = ExDataSet.SetData(lRequestTable.GetDataPropertyValue("SchemaInfo"));
                foreach (ExDataTable row in lSchemaDataSet.Tables)
                {
                    // Keying each schema table on the field-name column is what lets the Rows.Find
                    // calls below locate fields by name.
                    SetPrimaryKey(row, new string[] { SchemaTableFieldDefine.FieldName });

                    #region T_ColorPriceGrade表数据和T_Model_MaterialColor表除颜色图标(T_Model_MaterialColor)和颜色编码(T_Model_MaterialColor)外，数据结构完全相同


                    //发布系统为更大程度设计通用方案，当前系统仍沿用数据库结构设计
                    if (CCommonOperation.SameText(row.TableName, "T_Model_MaterialColor"))
                    {
                        // The six field rows are looked up and deleted one by one; each of them
                        // must exist in the schema, since Delete is called on the found row
                        // directly.
                        DataRow lOldRow = row.Rows.Find("m_color_rgb");
                        lOldRow.Delete();
                        lOldRow = row.Rows.Find("m_colorfile");
                        lOldRow.Delete();

                        lOldRow = row.Rows.Find("m_materialcolor");
                        lOldRow.Delete();
                        lOldRow = row.Rows.Find("m_name");
                        lOldRow.Delete();
                        lOldRow = row.Rows.Find("m_sort_id");
                        lOldRow.Delete();
                        lOldRow = row.Rows.Find("m_texturebitmap");
                        lOldRow.Delete();

                        row.AcceptChanges();

                        // The remaining field rows are retargeted so the schema check applies them
                        // to T_ColorPriceGrade, matching the table rename done in UpdateLocalData.
                        foreach (DataRow item in row.Rows)
                        {
                            item[SchemaTableFieldDefine.UserTableName] = "T_ColorPriceGrade";
                        }

                        row.AcceptChanges();
                        row.TableName = "T_ColorPriceGrade";
                    }
                    #endregion

                    // Every schema table, renamed or not, is checked against the local database,
                    // and any errors go to m_ErrorObj.
                    DataSvc.CheckTableSchemaBySync(row, ref m_ErrorObj);
                }

                lRequestTable.RemoveProperty("SchemaInfo");
            }
        }
        #endregion

        #region ISubscribeService 成员

        /// <summary>
        /// Returns m_publish_version from the first row returned from T_Brand_Milestone, queried
        /// with an empty filter, or 0 when there is none. The data service is disposed by the using
        /// block.
        /// </summary>
        public long GetBrandVersion(string ABrandID, ref byte[] ASysData)
        {
            long lResult = 0;
            
            using (IDataAccess lDataSvr = m_DataSvc)
            {
                ExDataTable lMaxVersionValue = default(ExDataTable);
                string lFields = "m_publish_version";

                m_DataSvc.Select("T_Brand_Milestone", lFields, "", out lMaxVersionValue, null);
                if (lMaxVersionValue != null && lMaxVersionValue.Rows.Count > 0)
                {
                    lResult = ExConvert.ToInt64(lMaxVersionValue.Rows[0][lFields]);
                }

            }
            return lResult;
        }

        public bool UpdateLocalBrandVersion(string ABrandID, long AVersion, ref byte[] ASysData)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        #endregion

        #region ISubscribeService 成员


        public void ExecCommit(byte[] AParamData, byte[] AData, ref byte[] ARequestTableData, ref byte[] ASysData)
        {
            throw new NotSupportedException();
        }

        public void GetPublishTableLastTime(byte[] AParamData, ref byte[] ARequestTableData, ref byte[] ASysData)
        {
            throw new NotSupportedException();
        }

        #endregion

        /// <summary>
        /// Both explicit interface implementations delegate to the base class, so callers through
        /// either interface get the same result.
        /// </summary>
        int IBaseSubscribeService.Nothing()
        {
            return base.Nothing();
        }

        int IService.Nothing()
        {
            return base.Nothing();
        }
    }
}
