/*
 * Serves configuration brand data to sync clients. GetTableListTable builds and caches the list of
 * published tables. GetUpdateAmount counts, for each listed table, the rows newer than the
 * client's LastRowVersion and drops tables with nothing new. GetSourceData then returns one batch
 * of rows for the first requested table. Request and response tables travel as byte arrays through
 * ExDataTable, and each step writes its counts back into the request rows before re-serialising
 * them. When a row from GetUpdateAmount is sent back, its Amount becomes the TOP limit of the
 * batch read. Queries run through the inherited DataSvc, and errors collect in the inherited
 * m_ErrorObj, which most query methods clear before querying.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Resources;
using quaveTia.Common;
using quaveTia.Common.Data;
using Albelia.PartPlatform.Common;
using Albelia.PartPlatform.Common.DBManager;

namespace Albelia.PartPlatform.Services
{
    /// <summary>
    /// Table eligibility comes from the publish flag table, not the brand. Counts and batches
    /// filter on m_row_version when the schema has it and on m_time otherwise.
    /// </summary>
    public class CConfigDataPublishManager : CBrandDataManagerV2
    {
        #region 构造函数
        public CConfigDataPublishManager()
        {
        }
        #endregion

        #region 检索品牌汽车里程碑表
        /// <summary>
        /// Loads every row of T_Brand_Milestone with an empty filter and no parameters, and keys
        /// the result on m_brand_id only when the select reports rows.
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

        /// <summary>
        /// Builds the enabled-table list once and caches it in m_EnableTable. Later calls reuse the
        /// cache and ignore AUserTable, so a different user table or brand does not change the
        /// listed rows. Each call returns a new ExDataTable filled from the cache by CustomCopy and
        /// named after ABrandID.
        /// </summary>
        public override ExDataTable GetTableListTable(DataTable AUserTable, string ABrandID)
        {

            ExDataTable dtbResult = new ExDataTable();

            if (m_EnableTable == null)
            {
                // Created even when AUserTable is null or empty, so an empty list is cached and is
                // not rebuilt on later calls.
                m_EnableTable = CreateInfoTable();
                if ((AUserTable != null) && (AUserTable.Rows.Count > 0))
                {
                    string strTableName;
                    DataRow oRow;
                    foreach (DataRow oUserRow in AUserTable.Rows)
                    {
                        // Each user row must have a name column. Accepted names start with every
                        // counter and version at 0.
                        strTableName = oUserRow["name"].ToString();
                        if (CheckTableName(ABrandID, strTableName))
                        {
                            oRow = m_EnableTable.NewRow();
                            oRow[TDataRequestTableField.Name] = strTableName;
                            oRow[TDataRequestTableField.Amount] = 0;
                            oRow[TDataRequestTableField.TotalAmount] = 0;
                            oRow[TDataRequestTableField.LastRowVersion] = 0;
                            oRow[TDataRequestTableField.ProviderMaxRowVersion] = 0;
                            m_EnableTable.Rows.Add(oRow);
                        }
                    }
                    // Marks the new rows Unchanged before the table is cached.
                    m_EnableTable.AcceptChanges();
                }
            }

            dtbResult.CustomCopy(m_EnableTable);

            dtbResult.TableName = ABrandID;

            return dtbResult;
        }


        /// <summary>
        /// 检查品牌对应表的同步关系
        /// </summary>
        protected override bool CheckTableName(string ABrandID, string ATableName)
        {
            // ABrandID is not used. A table passes when T_Partition_PublishTable lists it with
            // m_is_publish = 1, whatever the brand.
            bool result = false;

            DataTable dtbBrandSpecifityTable = GetBrandFilterTable(ATableName);
            if ((dtbBrandSpecifityTable != null) && (dtbBrandSpecifityTable.Rows.Count > 0))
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
        /// Returns the distinct m_tablename values that match one table flagged for publishing, so
        /// the result holds at most one row. The name is passed as a parameter, not placed in the
        /// SQL text. The key is set only when rows came back.
        /// </summary>
        private DataTable GetBrandFilterTable(string ATableName)
        {
            DataTable result = null;

            string strFieldNameList = string.Format("{0} ", "m_tablename");

            string sqlText = string.Format("select distinct {0} from {1} where ({2} = ?) and ({3} = 1)", strFieldNameList, "T_Partition_PublishTable", "m_tablename", "m_is_publish");

            IDataParameter[] paramArray = null;

            DataSvc.CreateDBParameters(1, out paramArray);

            paramArray[0].Value = ATableName;

            long intRecord = DataSvc.GetDataTable(sqlText, ref result, ref m_ErrorObj, paramArray);
            if (intRecord > 0)
            {
                SetPrimaryKey(result, "m_tablename");
            }

            return result;
        }



        /// <summary>
        /// 返回客户通道ExDataTable
        /// </summary>
        protected override bool TransactClientRequestTable(string ABrandID, ref ExDataSet ASchemaDataSet, ref ExDataTable ARequestTable, ref ExDataTable AEnableTable)
        {
            // The base transaction runs first and its result is returned unchanged. The two
            // milestone schemas are then added only if they are missing, because a DataSet refuses
            // a second table with the same name.
            bool result = base.TransactClientRequestTable(ABrandID, ref ASchemaDataSet, ref ARequestTable, ref AEnableTable);

            ExDataTable schemaTable = null;
            // 添加品牌里程碑表结构
            if (!ASchemaDataSet.Tables.Contains("T_Brand_Milestone"))
            {
                // schemaTable is reused for both lookups; each Add takes the instance that the
                // schema lookup just returned.
                DataSvc.GetSpecifyTableSchemaInfo("T_Brand_Milestone", out schemaTable);
                ASchemaDataSet.Tables.Add(schemaTable);
            }

            // 添加品牌里程碑明细表结构
            if (!ASchemaDataSet.Tables.Contains("T_Brand_MilestoneDetail"))
            {
                DataSvc.GetSpecifyTableSchemaInfo("T_Brand_MilestoneDetail", out schemaTable);
                ASchemaDataSet.Tables.Add(schemaTable);
            }

            return result;
        }

   
        #region 检索品牌客户端响应的记数信息
        //对响应表中的记数做更新处理
        public bool GetUpdateAmount(string ABrandID, ref byte[] AData)
        {
            bool result = false;

            // When AData fails the parameter check, AData is left as it is and false is returned.
            if (CCommonOperation.CheckMethodParameters(AData))
            {
                ExDataTable oResponseTable = new ExDataTable();

                // Loads the serialised response rows into a fresh ExDataTable through the Vdata
                // setter.
                oResponseTable.Vdata = AData;

                long lngAmount = 0;

                foreach (DataRow oRow in oResponseTable.Rows)
                {
                    // GetAmount rewrites Amount and TotalAmount on the row. A zero count means no
                    // rows are newer than the client's LastRowVersion, or the table has no schema.
                    lngAmount = GetAmount(ABrandID, oRow);
                    if (lngAmount == 0)
                    {
                        // 当返回的记录数为0的时候，表示数据已经同步完毕，可以删除这个Row
                        oRow.Delete();
                    }
                }

                // Commits the deletions so dropped tables are gone before the table is serialised
                // back into AData.
                oResponseTable.AcceptChanges();

                AData = oResponseTable.Vdata;

                result = true;
            }

            return result;
        }

        /// <summary>
        /// Counts rows newer than the row's LastRowVersion. A brand condition is added only for
        /// tables whose schema has a brand column and that IsWithoutBrandID does not exempt.
        /// Example: LastRowVersion 100 with 7 newer rows for this brand sets both Amount and
        /// TotalAmount to 7.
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

            if ((schemaTable == null) || (schemaTable.Rows.Count == 0))
            {
                // An unknown or empty schema returns 0 without touching the row, so
                // GetUpdateAmount drops the row from the response.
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

            if (IsExistsBrand(schemaTable))
            {
                if (IsWithoutBrandID(tableName))
                {
                    sqlText = string.Format("select count(1) as m_count from {0} where  ({1} > ?) ", tableName, rowverColumnName);

                    // Parameter values follow the order of the ? markers in the SQL text.
                    DataSvc.CreateDBParameters(1, out paramArray);
                    paramArray[0].Value = lngLastRowVersion;
                }
                else
                {
                    sqlText = string.Format("select count(1) as m_count from {0} where (m_brand_id = ?) and ({1} > ?) ", tableName, rowverColumnName);

                    DataSvc.CreateDBParameters(2, out paramArray);
                    // The brand marker comes first in this statement, so ABrandID takes index 0
                    // and the version takes index 1.
                    paramArray[0].Value = ABrandID;
                    paramArray[1].Value = lngLastRowVersion;
                }
            }
            else
            {
                sqlText = string.Format("select count(1) as m_count from {0} where  ({1} > ?) ", tableName, rowverColumnName);

                DataSvc.CreateDBParameters(1, out paramArray);
                paramArray[0].Value = lngLastRowVersion;
            }

            // Clears earlier errors so m_ErrorObj holds only this count query's outcome.
            m_ErrorManager.ClearAllError(ref m_ErrorObj);

            DataTable dtbResult = null;
            long intRecord = DataSvc.GetDataTable(sqlText, ref dtbResult, ref m_ErrorObj, paramArray);

            // When GetDataTable reports no records, the row is left unchanged and 0 is returned.
            if (intRecord > 0)
            {
                if ((dtbResult != null) && (dtbResult.Rows.Count > 0))
                {
                    result = ExConvert.ToInt64(dtbResult.Rows[0]["m_count"]);

                    ARow[TDataRequestTableField.Amount] = result;
                    ARow[TDataRequestTableField.TotalAmount] = result;

                }
                else
                {
                    ARow[TDataRequestTableField.Amount] = 0;
                }
                // Commits the new counts so the row's state is Unchanged again.
                ARow.AcceptChanges();
            }

            return result;
        }
        #endregion
        #region 检索品牌商品数据库数据
        //获得品牌数据库数据
        public override byte[] GetSourceData(string ABrandID, ref byte[] ARequestData)
        {
            // Only the first request row is served per call. The returned bytes hold that table's
            // rows. ARequestData is rewritten so the row's Amount shows how many rows were read,
            // or the row is removed when nothing was found.
            byte[] result = null;
            if (CCommonOperation.CheckMethodParameters(ARequestData))
            {
                ExDataTable oRequestTable = ExDataTable.SetData(ARequestData);

                if ((oRequestTable != null) && (oRequestTable.Rows.Count > 0))
                {
                    DataRow oRow = oRequestTable.Rows[0];

                    ExDataTable oDataTable = null;

                    oDataTable = GetSpecifityTableDataByCollect(ABrandID, oRow);

                    // 如果要下载的表没有数据，删除请求中的行
                    if (oDataTable == null || oDataTable.Rows.Count == 0)
                    {
                        // Deleting the row marks the table as having nothing to download; result
                        // stays null.
                        oRow.Delete();
                    }
                    else
                    { 
                        result = oDataTable.Vdata;
                    }

                    oRequestTable.AcceptChanges();

                    // Written back even when the row was deleted, so the caller sees the updated
                    // request.
                    ARequestData = oRequestTable.Vdata;
                }
            }

            return result;
        }

        /// <summary>
        /// Reads up to Amount rows newer than LastRowVersion, using the columns listed in the
        /// schema, with no upper version bound and no sort. Example: Amount 50 and LastRowVersion
        /// 100 select at most 50 rows with a version above 100. On success, Amount is set to the
        /// number of rows read.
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

            if ((schemaTable != null) && (schemaTable.Rows.Count > 0))
            {
                string fields = GetFieldNameList(schemaTable);

                if (IsExistsBrand(schemaTable))
                {
                    if (IsWithoutBrandID(tableName))
                    {
                        // The Amount value is placed into the SQL text as the TOP count, not
                        // passed as a parameter.
                        sqlText = string.Format("select top {0} {1} from {2} where ({3} > ?) ", lngAmount.ToString(), fields, tableName, rowverColumnName);

                        DataSvc.CreateDBParameters(1, out paramArray);
                        paramArray[0].Value = lngLastRowVersion;
                    }
                    else
                    {
                        // The brand marker comes first here, so ABrandID is parameter 0 and the
                        // version is parameter 1.
                        sqlText = string.Format("select top {0} {1} from {2} where (m_brand_id = ?) and ({3} > ?)   ", lngAmount.ToString(), fields, tableName, rowverColumnName);

                        DataSvc.CreateDBParameters(2, out paramArray);
                        paramArray[0].Value = ABrandID;
                        paramArray[1].Value = lngLastRowVersion;
                    }
                }
                else
                {
                    sqlText = string.Format("select top {0} {1} from {2} where ({3} > ?) ", lngAmount.ToString(), fields, tableName, rowverColumnName);

                    DataSvc.CreateDBParameters(1, out paramArray);
                    paramArray[0].Value = lngLastRowVersion;
                }


                long intRecord = DataSvc.GetDataTable(sqlText, ref result, ref m_ErrorObj, paramArray);

                if (intRecord > 0)
                {
                    result.TableName = tableName;
                    SetPKFieldName(result.TableName, result);

                    ARow[TDataRequestTableField.Amount] = result.Rows.Count;
                    ARow.AcceptChanges();
                }
                else
                {
                    // A non-positive record count is passed to m_ErrorManager together with the
                    // error text gathered in m_ErrorObj.
                    m_ErrorManager.RaiseException(m_ErrorManager.GetErrorInfo(m_ErrorObj));
                }

            }

            return result;
        }

       
        /// <summary>
        /// T_Brand_Res goes to GetKeyResData. Every other table is read in a window above
        /// LastRowVersion and up to ProviderMaxRowVersion, sorted ascending and capped at Amount.
        /// Example: LastRowVersion 100, ProviderMaxRowVersion 250 and Amount 50 return at most 50
        /// rows with versions above 100 and not above 250, lowest first.
        /// </summary>
        protected override ExDataTable GetSpecifityTableData(string ABrandID, DataRow ARow)
        {
            ExDataTable result = null;
            string tableName = ARow[TDataRequestTableField.Name].ToString();
            if (CCommonOperation.StringEquals(tableName, "T_Brand_Res"))
            {
                result = GetKeyResData(ABrandID, ARow);
            }
            else
            {
                long lngAmount = ExConvert.ToInt64(ARow[TDataRequestTableField.Amount]);
                long lngLastRowVersion = ExConvert.ToInt64(ARow[TDataRequestTableField.LastRowVersion]);
                long lngProviderMaxRowVersion = ExConvert.ToInt64(ARow[TDataRequestTableField.ProviderMaxRowVersion]);
                IDataParameter[] paramArray = null;

                m_ErrorManager.ClearAllError(ref m_ErrorObj);

                string sqlText = string.Empty;
                ExDataTable schemaTable = null;
                DataSvc.GetSpecifyTableSchemaInfo(tableName, out schemaTable);
                if ((schemaTable != null) && (schemaTable.Rows.Count > 0))
                {
                    // Keys the schema rows on the field-name column before the select list is
                    // built from them.
                    SetPrimaryKey(schemaTable, SchemaTableFieldDefine.FieldName);

                    string rowverColumnName = string.Empty;
                    if (IsExistsRowversion(schemaTable))
                    {
                        rowverColumnName = "m_row_version";
                    }
                    else
                    {
                        rowverColumnName = "m_time";
                    }

                    string fields = GetFieldNameList(schemaTable);

                    if (IsExistsBrand(schemaTable))
                    {
                        if (IsWithoutBrandID(tableName))
                        {
                            sqlText = string.Format("select top {0} {1} from {2} where ({3} > ?) and ({4} <= ?) order by {5} asc  ", lngAmount.ToString(), fields, tableName, rowverColumnName, rowverColumnName, rowverColumnName);

                            DataSvc.CreateDBParameters(2, out paramArray);
                            paramArray[0].Value = lngLastRowVersion;
                            paramArray[1].Value = lngProviderMaxRowVersion;
                        }
                        else
                        {
                            // In this statement the brand marker comes last, so ABrandID is the
                            // third parameter value after the two version bounds.
                            sqlText = string.Format("select top {0} {1} from {2} where ({3} > ?) and ({4} <= ?) and (m_brand_id = ?)  order by {5} asc  ", lngAmount.ToString(), fields, tableName, rowverColumnName, rowverColumnName, rowverColumnName);

                            DataSvc.CreateDBParameters(3, out paramArray);
                            paramArray[0].Value = lngLastRowVersion;
                            paramArray[1].Value = lngProviderMaxRowVersion;
                            paramArray[2].Value = ABrandID;
                        }
                    }
                    else
                    {
                        sqlText = string.Format("select top {0} {1} from {2} where ({3} > ?) and ({4} <= ?) order by {5} asc   ", lngAmount.ToString(), fields, tableName, rowverColumnName, rowverColumnName, rowverColumnName);

                        DataSvc.CreateDBParameters(2, out paramArray);
                        paramArray[0].Value = lngLastRowVersion;
                        paramArray[1].Value = lngProviderMaxRowVersion;
                    }


                    long intRecord = DataSvc.GetDataTable(sqlText, ref result, ref m_ErrorObj, paramArray);

                    if (intRecord > 0)
                    {
                        result.TableName = tableName;
                        SetPKFieldName(result.TableName, result);

                        // Amount is reset to the number of rows actually returned, which can be
                        // below the requested cap.
                        ARow[TDataRequestTableField.Amount] = result.Rows.Count;
                        ARow.AcceptChanges();
                    }
                    else
                    {
                        m_ErrorManager.RaiseException(m_ErrorManager.GetErrorInfo(m_ErrorObj));
                    }
                }
            }
            return result;
        }

        #endregion
        /// <summary>
        /// Returns null for any input and leaves ARequestData unchanged.
        /// </summary>
        internal byte[] RequestPrimaryKeyList(byte[] AParamData, ref byte[] ARequestData)
        {
            return null;
        }


    }
}
