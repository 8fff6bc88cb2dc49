/*
 * Serves price and collection data to sync clients. GetUpdateAmount counts, for each requested
 * table, the rows newer than the client's LastRowVersion. It attaches each table's schema to the
 * response as a SchemaInfo property and drops tables with nothing to send. GetSourceData then
 * gathers the batches for every requested table into one serialised ExDataSet. T_Base_Sequence is
 * treated separately: it is counted and read by an m_entityID range instead of by row version.
 * Ordinary tables are read in ascending version order, and LastRowVersion moves to the last row
 * read so the next request continues after it. The version filter and its parameter come from
 * CreateSQLExpress, and a brand parameter is appended after them.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Resources;
using quaveTia.Common;
using quaveTia.Common.Data;
using Albelia.PartPlatform.Common;
using Albelia.PartPlatform.Common.DBManager;
using System.Collections.Generic;

namespace Albelia.PartPlatform.Services
{
    public class CPriceCollectPublishManager : CBaseBrandDataPublishService
    {
        #region 构造函数
        public CPriceCollectPublishManager()
        {
        }
        #endregion

        #region 检索品牌里程碑表
        /// <summary>
        /// Loads all of T_Brand_Milestone with no filter and keys it on m_brand_id only when the
        /// select reports rows.
        /// </summary>
        protected override DataTable GetBrandVersionTable()
        {
            DataTable dtbResult = null;
            string sqlText = string.Empty;

            IDataParameter[] paramArray = null;

            string fields = "*";

            if (DataSvc.Select("T_Brand_Milestone", fields, sqlText, out dtbResult, paramArray) > 0)
            {
                SetPrimaryKey(dtbResult, "m_brand_id");
            }

            return dtbResult;
        }
        #endregion

        protected override bool CheckTableName(string ABrandID, string ATableName)
        {
            // ABrandID is not used. The answer is the IsCopy flag of the table's row in the
            // publish list. A table with no row, or an empty or null list, is rejected.
            bool result = false;

            DataTable oBrandSpecifityTable = GetBrandFilterTable(BrandPricePublishTableFieldDefine.TableName);
            if ((oBrandSpecifityTable != null) && (oBrandSpecifityTable.Rows.Count > 0))
            {
                // Rows.Find looks up by primary key, so the list returned by GetBrandFilterTable
                // has to be keyed on the table-name column.
                DataRow oRow = oBrandSpecifityTable.Rows.Find(ATableName);
                if (oRow != null)
                {
                    result = ExConvert.ToBoolean(oRow[BrandPricePublishTableFieldDefine.IsCopy]);
                }
            }

            return result;
        }

        //对响应表中的记数做更新处理
        public bool GetUpdateAmount(string ABrandID, ref byte[] AData)
        {
            bool result = false;
            if (CCommonOperation.CheckMethodParameters(AData))
            {
                // The response arrives with a SchemaInfo property. It is removed here and rebuilt
                // below from the tables listed in this request.
                ExDataTable oResponseTable = ExDataTable.SetData(AData);

                long lngAmount = 0;
                oResponseTable.RemoveProperty("SchemaInfo");

                ExDataSet oSchemaSet = new ExDataSet();

                ExDataTable oTableSchema = null;

                foreach (DataRow oRow in oResponseTable.Rows)
                {
                    string tableName = oRow[TDataRequestTableField.Name].ToString();

                    // T_Base_Sequence is counted by its m_entityID range instead of by row
                    // version.
                    if (!CCommonOperation.SameText(tableName, "T_Base_Sequence"))
                    {
                        lngAmount = GetAmount(ABrandID, oRow);
                    }
                    else
                    { 
                        lngAmount = GetBrandPriceSequenceAmount(oRow);
                    }

                    // The schema is added before the zero check, so tables that are about to be
                    // dropped still have their schema in SchemaInfo.
                    if (DataSvc.GetSpecifyTableSchemaInfo(tableName, out oTableSchema, ref m_ErrorObj))
                    {
                        oSchemaSet.Tables.Add(oTableSchema);
                    }

                    if (lngAmount == 0)
                    {
                        // 当返回的记录数为0的时候，表示数据已经同步完毕，可以删除这个Row
                        oRow.Delete();
                    }
                }

                // The schema set is serialised into the property before AcceptChanges commits the
                // row deletions.
                oResponseTable.AddProperty("SchemaInfo", oSchemaSet.Vdata);

                oResponseTable.AcceptChanges();

                // AData now holds the updated counts, the surviving rows and the rebuilt
                // SchemaInfo.
                AData = oResponseTable.Vdata;

                result = true;
            }

            return result;
        }


        /// <summary>
        /// Counts T_Base_Sequence rows whose m_entityID is above 79 and below 86, whatever the
        /// client's LastRowVersion. As long as that range has rows, this table is never dropped by
        /// GetUpdateAmount. Only Amount is written.
        /// </summary>
        private long GetBrandPriceSequenceAmount(DataRow ARow)
        {
            long lngAmount = 0;
            string sqlText = string.Empty;

            IDataParameter[] paramArray = null;

            ExDataTable schemaTable = null;
            DataSvc.GetSpecifyTableSchemaInfo("T_Base_Sequence", out schemaTable);

            IsExistsRowversion(schemaTable);
            // m_entityID,80为字典的起始条码，85为报价单的结束条码, 86 为汽车名录的结束条码
            sqlText = string.Format("select count(1) as m_count from {0} where  ({1} > 79) and ({2} < 86) ",  "T_Base_Sequence","m_entityID", "m_entityID");

            m_ErrorManager.ClearAllError(ref m_ErrorObj);

            DataTable dtbResult = null;
            // This GetDataTable overload takes no error object. paramArray stays null because the
            // SQL has no markers.
            long intRecord = DataSvc.GetDataTable(sqlText, ref dtbResult, paramArray);

            if (intRecord > 0)
            {
                if ((dtbResult != null) && (dtbResult.Rows.Count > 0))
                {
                    lngAmount = ExConvert.ToInt64(dtbResult.Rows[0]["m_count"]);

                    ARow[TDataRequestTableField.Amount] = lngAmount;
                }
                else
                {
                    ARow[TDataRequestTableField.Amount] = 0;
                }
                ARow.AcceptChanges();
            }

            return lngAmount;
        }

        /// <summary>
        /// Counts rows newer than LastRowVersion, with the version condition and its parameter
        /// built by CreateSQLExpress. Only Amount is updated here, not TotalAmount. Example:
        /// LastRowVersion 100 with 7 newer rows for the brand sets Amount to 7.
        /// </summary>
        private long GetAmount(string ABrandID, DataRow ARow)
        {
            long result = 0;
            string tableName = ARow[TDataRequestTableField.Name].ToString();
            long lngLastRowVersion = ExConvert.ToInt64(ARow[TDataRequestTableField.LastRowVersion]);

            string sqlText = string.Empty;

            IDataParameter[] paramArray = null;

            ExDataTable schemaTable = null;
            DataSvc.GetSpecifyTableSchemaInfo(tableName, out schemaTable);

            // A missing or empty schema returns 0 with the row untouched, so the caller deletes
            // the row.
            if ((schemaTable == null) || (schemaTable.Rows.Count == 0))
            {
                return result;
            }

            string rowverColumnName = string.Empty;

                if (IsExistsRowversion(schemaTable))
                {
                    rowverColumnName = "m_row_version";
                }
                else
                {
                    rowverColumnName = "m_time";
                }

            string sqlExpress = "count(1) as m_count";
            List<IDataParameter> paramList = null;

            string whereSqlText = CreateSQLExpress(rowverColumnName, ARow, out paramList);

            if (IsExistsBrand(schemaTable))
            {
                if (IsWithoutBrandID(tableName))
                {
                    sqlText = string.Format("select {0} from {1} where {2}", sqlExpress, tableName, whereSqlText);
                }
                else
                {
                    // The brand marker follows the version marker, so its parameter is appended
                    // after the ones that CreateSQLExpress returned.
                    sqlText = string.Format("select {0} from {1} where {2} and (m_brand_id = ?)", sqlExpress, tableName, whereSqlText);

                    IDataParameter param = new OleDbParameter();
                    param.Value = ABrandID;
                    paramList.Add(param);
                }
            }
            else
            {
                sqlText = string.Format("select {0} from {1} where {2}", sqlExpress, tableName, whereSqlText);
            }

            paramArray = paramList.ToArray();

            m_ErrorManager.ClearAllError(ref m_ErrorObj);

            DataTable dtbResult = null;
            long intRecord = DataSvc.GetDataTable(sqlText, ref dtbResult, ref m_ErrorObj, paramArray);

            if (intRecord > 0)
            {
                if ((dtbResult != null) && (dtbResult.Rows.Count > 0))
                {
                    result = ExConvert.ToInt64(dtbResult.Rows[0]["m_count"]);

                    ARow[TDataRequestTableField.Amount] = result;
                }
                else
                {
                    ARow[TDataRequestTableField.Amount] = 0;
                }
                ARow.AcceptChanges();
            }

            return result;
        }
        #region 检索品牌商品数据库数据
        //获得品牌数据库数据
        public override byte[] GetSourceData(string ABrandID, ref byte[] ARequestData)
        {
            // Every request row is processed. Tables that produced rows go into one ExDataSet, and
            // null is returned when none did. Row updates and deletions are made on the request
            // table built from the bytes, so ARequestData itself is not rewritten here.
            byte[] result = null;
            if (CCommonOperation.CheckMethodParameters(ARequestData))
            {
                ExDataSet oDataSet = new ExDataSet();

                ExDataTable oRequestTable = ExDataTable.SetData(ARequestData);

                ExDataTable oDataTable = null;
                foreach (DataRow row in oRequestTable.Rows)
                {

                    oDataTable = GetSourceDataTable(ABrandID, row);

                    if ((oDataTable != null) && (oDataTable.Rows.Count > 0))
                    {
                        oDataSet.Tables.Add(oDataTable);
                    }
                }

                if (oDataSet.Tables.Count > 0)
                {
                    result = oDataSet.Vdata;
                }
            }
            return result;
        }

        /// <summary>
        /// Processes every request row but returns only the table produced by the last row.
        /// ARequestData is rewritten with the updated and deleted rows.
        /// </summary>
        internal ExDataTable GetSourceDataTable(string ABrandID, ref byte[] ARequestData)
        {
            ExDataTable result = null;
            if (CCommonOperation.CheckMethodParameters(ARequestData))
            {
                ExDataTable requestTable = ExDataTable.SetData(ARequestData);

                foreach (DataRow row in requestTable.Rows)
                {
                    result = GetSourceDataTable(ABrandID, row);
                }

                requestTable.AcceptChanges();

                ARequestData = requestTable.Vdata;
            }

            return result;
        }

        private ExDataTable GetSourceDataTable(string ABrandID, DataRow ARequestRow)
        {
            ExDataTable result = null;
            // Returns null without reading anything when the row fails the parameter check.
            if (CCommonOperation.CheckMethodParameters(ARequestRow))
            {
                string tableName = ARequestRow[TDataRequestTableField.Name].ToString();

                // An empty result deletes the request row only for ordinary tables; a
                // T_Base_Sequence row is kept whatever it returns.
                if (CCommonOperation.SameText(tableName, "T_Base_Sequence"))
                {
                    // 报价表集合，需要单独处理
                    result = GetBrandPriceSequenceData(ARequestRow);
                }
                else
                {
                    result = GetSpecifityTableDataByCollect(ABrandID, ARequestRow);

                    if (result == null || result.Rows.Count == 0)
                    {
                        ARequestRow.Delete();
                    }
                }
            }
            return result;
        }


        //读取T_Base_Sequence表的数据
        private ExDataTable GetBrandPriceSequenceData(DataRow ARow)
        {
            // Reads every T_Base_Sequence row in the m_entityID range above 79 and below 86, with
            // no TOP cap and no version filter. Amount becomes the row count and LastRowVersion
            // the m_row_version of the last row. That column is then removed, so the returned
            // table holds only the schema-listed fields. Example: 12 rows set Amount to 12 and
            // take LastRowVersion from row index 11.
            ExDataTable result = null;

            IDataParameter[] paramArray = null;

            m_ErrorManager.ClearAllError(ref m_ErrorObj);

            string sqlText = string.Empty;
            ExDataTable schemaTable = null;
            DataSvc.GetSpecifyTableSchemaInfo("T_Base_Sequence", out schemaTable);
            // Evaluated before FilterSyncField changes the schema, so the answer reflects the
            // table's full column list.
            bool hasRowVersion = IsExistsRowversion(schemaTable);
            // m_sync_id and m_row_version are taken out of the column list before the select is
            // built; m_row_version is selected again below so the last version can be read.
            FilterSyncField(schemaTable);

            if ((schemaTable != null) && (schemaTable.Rows.Count > 0))
            {
                string fields = GetFieldNameList(schemaTable);
                if (hasRowVersion)
                {
                    fields = string.Format("{0}, {1}", fields, "m_row_version");
                }
                //m_entityID,80为字典的起始条码，85为报价单的结束条码， 86为汽车名录的结束条码
                sqlText = string.Format("select {0} from {1} where ({2} > 79) and ({3} < 86) ", fields, "T_Base_Sequence", "m_entityID", "m_entityID");

                // This overload takes no error object, and paramArray is null because the range
                // limits are written into the SQL text.
                long intRecord = DataSvc.GetDataTable(sqlText, ref result, paramArray);

                if (intRecord > 0)
                {
                    result.TableName = "T_Base_Sequence";
                    SetPKFieldName(result.TableName, result);

                    if ((result != null) && (result.Rows.Count > 0))
                    {
                        int recordAmount = result.Rows.Count;

                        ARow[TDataRequestTableField.Amount] = recordAmount;
                        if (result.Columns.Contains("m_row_version"))
                        {
                            ARow[TDataRequestTableField.LastRowVersion] = result.Rows[recordAmount - 1]["m_row_version"];
                        }
                        if (hasRowVersion)
                        {
                            result.Columns.Remove("m_row_version");
                        }
                    }
                    ARow.AcceptChanges();
                }
                else
                {
                    m_ErrorManager.RaiseException(m_ErrorManager.GetErrorInfo(m_ErrorObj));
                }
            }

            return result;
        }

        /// <summary>
        /// Reads up to Amount rows above LastRowVersion, sorted ascending by the version column.
        /// LastRowVersion then moves to the last row read, so the next call continues after it.
        /// Example: LastRowVersion 100, Amount 3 and rows with versions 101, 104 and 109 set Amount
        /// to 3 and LastRowVersion to 109.
        /// </summary>
        private ExDataTable GetSpecifityTableDataByCollect(string ABrandID, DataRow ARow)
        {
            ExDataTable result = null;
            string tableName = ARow[TDataRequestTableField.Name].ToString();
            long lngLastRowVersion = ExConvert.ToInt64(ARow[TDataRequestTableField.LastRowVersion]);
            long lngAmount = ExConvert.ToInt64(ARow[TDataRequestTableField.Amount]);
            IDataParameter[] paramArray = null;

            m_ErrorManager.ClearAllError(ref m_ErrorObj);

            string sqlText = string.Empty;
            ExDataTable schemaTable = null;
            DataSvc.GetSpecifyTableSchemaInfo(tableName, out schemaTable);
            string rowverColumnName = string.Empty;

                if (IsExistsRowversion(schemaTable))
                {
                    rowverColumnName = "m_row_version";
                }
                else
                {
                    rowverColumnName = "m_time";
                }

            FilterSyncField(schemaTable);

            if ((schemaTable != null) && (schemaTable.Rows.Count > 0))
            {
                string fields = GetFieldNameList(schemaTable);
                // FilterSyncField removed m_row_version from the schema. It is appended here so
                // the last version can be read, and it is removed from the result afterwards.
                if (rowverColumnName == "m_row_version")
                {
                    fields = string.Format("{0}, {1}", fields, rowverColumnName);
                }
                string sqlExpress = string.Empty;
                List<IDataParameter> paramList = null;


                sqlExpress = CreateSQLExpress(rowverColumnName, ARow, out paramList);

                if (IsExistsBrand(schemaTable))
                {
                    if (IsWithoutBrandID(tableName))
                    {
                        // The Amount value is placed into the SQL text as the TOP count; only the
                        // version and brand values are parameters.
                        sqlText = string.Format("select  top {0} {1} from {2} where {3}", lngAmount.ToString(), fields, tableName, sqlExpress);
                    }
                    else
                    {
                        sqlText = string.Format("select  top {0} {1} from {2} where {3}  and (m_brand_id = ?)", lngAmount.ToString(), fields, tableName, sqlExpress);

                        IDataParameter param = new OleDbParameter();
                        param.Value = ABrandID;
                        paramList.Add(param);
                    }
                }
                else
                {
                    sqlText = string.Format("select  top {0} {1} from {2} where {3}", lngAmount.ToString(), fields, tableName, sqlExpress);
                }

                // ORDER BY is appended after any brand condition so that it ends the statement.
                // With TOP, the ascending sort returns the lowest versions first and leaves the
                // highest in the last row.
                sqlText = string.Format("{0} order by {1} asc", sqlText, rowverColumnName);
                // Parameter order is the version value from CreateSQLExpress, then ABrandID when
                // the brand condition is present.
                paramArray = paramList.ToArray();


                long intRecord = DataSvc.GetDataTable(sqlText, ref result, ref m_ErrorObj, paramArray);

                if (intRecord > 0)
                {
                    result.TableName = tableName;
                    SetPKFieldName(result.TableName, result);

                    if ((result != null) && (result.Rows.Count > 0))
                    {
                        int recordAmount = result.Rows.Count;

                        ARow[TDataRequestTableField.Amount] = recordAmount;
                        // The highest version just sent becomes the client's new LastRowVersion
                        // for the next batch.
                        ARow[TDataRequestTableField.LastRowVersion] = result.Rows[recordAmount - 1]["m_row_version"];
                        if (rowverColumnName == "m_row_version")
                        {
                            result.Columns.Remove(rowverColumnName);
                        }
                    }
                    ARow.AcceptChanges();
                }
                else
                {
                    m_ErrorManager.RaiseException(m_ErrorManager.GetErrorInfo(m_ErrorObj));
                }

            }

            return result;
        }
 


        /// <summary>
        /// Rows.Contains and Rows.Find look rows up by the schema table's primary key, so that key
        /// must be the field-name column. AcceptChanges removes the deleted rows for good, so later
        /// field lists built from the schema no longer include them.
        /// </summary>
        private void FilterSyncField(ExDataTable ASchemaTable)
        {
            if (ASchemaTable.Rows.Contains("m_sync_id"))
            {
                DataRow oPkRow = ASchemaTable.Rows.Find("m_sync_id");
                oPkRow.Delete();
            }

            if (ASchemaTable.Rows.Contains("m_row_version"))
            {
                DataRow oPkRow = ASchemaTable.Rows.Find("m_row_version");
                oPkRow.Delete();
            }

            ASchemaTable.AcceptChanges();
        }


        /// <summary>
        /// Returns the version condition with one ? marker and a new list holding LastRowVersion as
        /// its only parameter. Callers append further parameters in marker order. Example:
        /// m_row_version with LastRowVersion 100 gives the condition m_row_version greater than the
        /// marker, with a parameter list of 100.
        /// </summary>
        protected override string CreateSQLExpress(string ARowVerColName, DataRow ARow, out List<IDataParameter> AParamList)
        {
            string sqlText = string.Format("({0} > ?) ", ARowVerColName);

            #region 设置参数
            AParamList = new List<IDataParameter>();
            IDataParameter param = null;

            long lngLastRowVersion = ExConvert.ToInt64(ARow[TDataRequestTableField.LastRowVersion]);

            param = new OleDbParameter();
            param.Value = lngLastRowVersion;
            AParamList.Add(param);

            #endregion

            return sqlText;
        }



        #endregion



    }
}
