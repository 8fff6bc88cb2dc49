/*
 * Serves versioned, brand-scoped rows from database tables to sync clients, working on request
 * tables whose rows hold a table name, a batch size (Amount), a total count, the client's last row
 * version and a provider upper bound. The GetUpdateAmount overloads prepare those rows. They list
 * the user tables a brand may download, copy in the client's last versions, and set each upper
 * bound through GetCurrentMaxRowversion or GetMaxRowversion; the single-brand path also sets
 * TotalAmount through SetSpecifityUpdateAmount. GetSourceData then fetches each table in batches
 * with GetSpecifityTableData, selecting rows whose version lies above the last version and at or
 * below the bound, in ascending order. The name T_Brand_Res is answered from key rows of
 * T_Price_ComponentPrice plus their calculate-mode rows. Schemas gathered along the way are shared
 * in m_SchemaDataSet and attached as a SchemaInfo property.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using System.Data.OleDb;

using System.Data;
using quaveTia.Common;
using Albelia.PartPlatform.Common;
using quaveTia.Common.Data;
using quaveTia.Common.Services;

namespace Albelia.PartPlatform.Services
{
    /// <summary>
    /// Abstract base class: subclasses supply GetBrandVersionTable, the server's per-brand version
    /// table that CheckBrandVersion compares with the versions a client sends.
    /// </summary>
    public abstract class CBrandDataManagerV2 : CDataPublishManager
    {
        /// <summary>
        /// Cached copy of the whole download filter table, loaded on the first
        /// GetAllBrandFilterTable call and keyed by its Name column when rows came back; it is
        /// never reloaded afterwards.
        /// </summary>
        private DataTable m_FilterTable;
        /// <summary>
        /// Reused buffer for the user-table list: GetUserTable clears and refills this same object
        /// on every call, so a table returned by an earlier call changes along with it.
        /// </summary>
        private DataTable m_UserTable;

        /// <summary>
        /// Set back to null at the end of each successful GetUpdateAmount(ref, ref) run.
        /// </summary>
        protected ExDataTable m_EnableTable;

        /// <summary>
        /// Holds one schema table per data table name for the current request and is serialized
        /// into SchemaInfo properties. Both TransactClientRequestTable overloads clear it before
        /// filling it, so after the per-brand loop in GetUpdateAmount it holds only the schemas of
        /// the last brand processed.
        /// </summary>
        protected ExDataSet m_SchemaDataSet = new ExDataSet();

        /// <summary>
        /// 取得品牌版本版本信息表schema
        /// </summary>
        /// <returns></returns>
        protected abstract DataTable GetBrandVersionTable();

        public CBrandDataManagerV2()
            : base()
        { }
        
        /// <summary>
        /// Decodes the request table and handles each row in turn: a row whose TotalAmount is 0
        /// first gets its count from SetSpecifityUpdateAmount, and a row with a positive count is
        /// then fetched through GetSpecifityTableData. Each non-null result becomes one table of
        /// the returned set. The request bytes are rewritten after the loop, so the caller gets
        /// back the updated Amount, TotalAmount and ProviderMaxRowVersion values. The method
        /// returns null when the parameter check fails or no table was fetched.
        /// </summary>
        public virtual byte[] GetSourceData(string ABrandID,ref byte[] ARequestData)
        {
            byte[] result = null;
            ExDataSet resultSet = new ExDataSet();
            if(CCommonOperation.CheckMethodParameters(new object[]{ARequestData}))
            {
                ExDataTable requestTable = ExDataTable.SetData(ARequestData);
                ExDataTable table = null;
                foreach(DataRow row in requestTable.Rows)
                {
                    // A TotalAmount of 0 means the change count has not been computed for this
                    // table, so it is counted before any fetch.
                    long amount = ExConvert.ToInt64(row[TDataRequestTableField.TotalAmount]);
                    if (amount == 0)                    
                    {
                        SetSpecifityUpdateAmount(ABrandID, row);
                    }
                    
                    // The value is read again because SetSpecifityUpdateAmount may have written a
                    // new count. A row still at 0, because its range is empty or its schema lookup
                    // failed, is skipped.
                    amount = ExConvert.ToInt64(row[TDataRequestTableField.TotalAmount]);
                    if (amount > 0)
                    {
                        table = this.GetSpecifityTableData(ABrandID,row);
                        if (table != null)
                        {
                            resultSet.Tables.Add(table);
                        }
                    }
                }
                // Commits the values written into the rows before the table is serialized back
                // into ARequestData.
                requestTable.AcceptChanges();
                ARequestData = requestTable.Vdata;
                // result stays null when no row produced data, yet the request bytes above are
                // still rewritten.
                if(resultSet.Tables.Count > 0)
                {
                    result = resultSet.Vdata;
                }
            }
            return result;
        }

        /// <summary>
        /// Brand-less variant: each request row goes to the single-argument GetSpecifityTableData.
        /// Rows that yield null or no rows are deleted, so the request table sent back lists only
        /// tables that returned data.
        /// </summary>
        public override byte[] GetSourceData(ref byte[] ARequestData)
        {
            byte[] result = null;
            ExDataSet resultSet = new ExDataSet();
            if(CCommonOperation.CheckMethodParameters(new object[]{ARequestData}))
            {
                ExDataTable requestTable = new  ExDataTable();
                requestTable.Vdata = ARequestData;
                ExDataTable table = null;
                foreach(DataRow row in requestTable.Rows)
                {
                    table = this.GetSpecifityTableData(row);
                    if (table == null || table.Rows.Count == 0)
                    {
                        // Delete marks the row, and AcceptChanges below takes it out of the
                        // request table before it is serialized.
                        row.Delete();
                        continue;
                    }
                    resultSet.Tables.Add(table);
                }
                requestTable.AcceptChanges();
                // On this path the request bytes are rewritten only together with a non-empty
                // result; otherwise ARequestData keeps what the caller passed in.
                if(resultSet.Tables.Count > 0)
                {
                    result = resultSet.Vdata;
                    ARequestData = requestTable.Vdata;
                }
            }
            return result;
        }

        /// <summary>
        /// True when the schema table lists an m_brand_id field. The query builders below use this
        /// to decide whether rows are filtered by brand.
        /// </summary>
        public bool IsExistsBrand(DataTable ATable)
        {
            return IsExistsFieldName(ATable,"m_brand_id");
        }

        /// <summary>
        /// Table names are put into SQL text by string.Format rather than passed as parameters, so
        /// only non-empty names made entirely of word characters pass. For example, T_Brand_Res
        /// passes, while names containing a space, dot, semicolon or quote fail.
        /// </summary>
        private static bool IsValidTableName(string ATableName)
        {
            return !string.IsNullOrEmpty(ATableName) && Regex.IsMatch(ATableName, @"^\w+$");
        }

        /// <summary>
        /// 取出公用表中指定品牌的数据。
        /// </summary>
        /// <param name="ARow">放入指定表名、上次取到的行号和本次可提供的最大行号</param>
        /// <returns></returns>
        protected virtual ExDataTable GetSpecifityTableData(string ABrandID,DataRow ARow)
        {
            // Reads Amount as the batch size, LastRowVersion as the exclusive lower bound and
            // ProviderMaxRowVersion as the inclusive upper bound. It selects at most Amount rows
            // ordered by the version column, so a later call that starts from the last version
            // received continues where this batch ended. On success Amount is overwritten with the
            // number of rows actually returned. An empty or failed query raises an exception, and
            // an unknown schema or rejected name returns null.
            ExDataTable result = null;

            string tableName = ARow[TDataRequestTableField.Name].ToString();
            //如果是表T_Brand_Res表名的情况下，做特殊处理
            if (CCommonOperation.StringEquals(tableName, "T_Brand_Res"))
            {
                // T_Brand_Res is answered by GetKeyResData, which returns a one-row wrapper table
                // rather than the rows themselves.
                result = this.GetKeyResData(ABrandID, ARow);
            }
            else
            {
                long amount = ExConvert.ToInt64(ARow[TDataRequestTableField.Amount]);
                long lastVersion = ExConvert.ToInt64(ARow[TDataRequestTableField.LastRowVersion]);
                long maxVersion = ExConvert.ToInt64(ARow[TDataRequestTableField.ProviderMaxRowVersion]);

                IDataParameter[] ps = null;

                // Clears earlier errors so that a failure of GetDataTable below reports only its
                // own error through m_ErrorObj.
                m_ErrorManager.ClearAllError(ref m_ErrorObj);
                string Sql = string.Empty;
                {
                    ExDataTable schemaTable = null;

                    this.DataSvc.GetSpecifyTableSchemaInfo(tableName, out schemaTable);

                    // An empty or null schema, or a name rejected by IsValidTableName, leaves
                    // result null, and GetSourceData then skips the table.
                    if (schemaTable != null && schemaTable.Rows.Count > 0 && IsValidTableName(tableName))
                    {
                        // Keys the schema by field name so it can be searched by column name.
                        SetPrimaryKey(schemaTable, SchemaTableFieldDefine.FieldName);

                        string rversionFieldName = string.Empty;
                        // When IsExistsRowversion reports true, m_row_version is the version
                        // column; otherwise m_time is used. Every filter and sort below uses
                        // whichever column was chosen.
                        if (IsExistsRowversion(schemaTable))
                        {
                            rversionFieldName = "m_row_version";
                        }
                        else
                        {
                            rversionFieldName = "m_time";
                        }

                        String fieldNameList = this.GetFieldNameList(schemaTable);
                        if (this.IsExistsBrand(schemaTable))
                        {
                            // Names listed by IsWithoutBrandID have an m_brand_id column but get
                            // no brand condition, so every brand's rows in range are returned.
                            if (IsWithoutBrandID(tableName))
                            {
                                // Example: Amount 500, last version 1200, bound 1800, column
                                // m_row_version gives select top 500 ... where (m_row_version > ?)
                                // and (m_row_version <= ?) order by m_row_version asc, with
                                // parameters 1200 and 1800.
                                Sql = "select top {0} {1} from {2} where ({3} > ?) and ({4} <= ?) order by {5} asc  ";
                                Sql = string.Format(Sql, amount.ToString(), fieldNameList,tableName,rversionFieldName, rversionFieldName, rversionFieldName);
                                this.DataSvc.CreateDBParameters(2, out ps);
                                ps[0].Value = lastVersion;
                                ps[1].Value = maxVersion;
                            }
                            else
                            {
                                // The ? placeholders are positional, so the brand must be the
                                // third parameter, matching its place after the two version tests.
                                Sql = "select top {0} {1} from {2} where ({3} > ?) and ({4} <= ?) and (m_brand_id = ?)  order by {5} asc  ";
                                Sql = string.Format(Sql, amount.ToString(), fieldNameList, tableName,rversionFieldName, rversionFieldName, rversionFieldName);
                                this.DataSvc.CreateDBParameters(3, out ps);
                                ps[0].Value = lastVersion;
                                ps[1].Value = maxVersion;
                                ps[2].Value = ABrandID;
                            }
                        }
                        else
                        {
                            Sql = "select top {0} {1} from {2} where ({3} > ?) and ({4} <= ?) order by {5} asc   ";
                            Sql = string.Format(Sql, amount.ToString(),fieldNameList,tableName,rversionFieldName, rversionFieldName, rversionFieldName);
                            this.DataSvc.CreateDBParameters(2, out ps);
                            ps[0].Value = lastVersion;
                            ps[1].Value = maxVersion;
                        }
                        // GetDataTable returns the number of rows read; only a positive count is
                        // treated as success.
                        long count = this.DataSvc.GetDataTable(Sql, ref result, ref m_ErrorObj, ps);
                        
                        if (count > 0)
                        {
                            // The result takes the source table's name, and SetPKFieldName adds a
                            // PK property naming its identity column.
                            result.TableName = tableName;
                            this.SetPKFieldName(tableName, result);
                            // Amount now holds the number of rows actually sent. For example, it
                            // is 320 when 500 were allowed but only 320 rows lay in range.
                            // AcceptChanges commits that edit.
                            ARow[TDataRequestTableField.Amount] = result.Rows.Count;
                            ARow.AcceptChanges();
                        }
                        else
                        {
                            // Both a failed query and an empty range reach this branch, and the
                            // error info held in m_ErrorObj is raised as an exception to the
                            // caller.
                            m_ErrorManager.RaiseException(m_ErrorManager.GetErrorInfo(m_ErrorObj));
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Reads the table's schema again and stores the first field flagged IsIdentity as the PK
        /// property, converted by StringHelper.ToByteArray. A table without an identity field, or
        /// whose schema lookup fails, gets no PK property.
        /// </summary>
        private void SetPKFieldName(string ATableName, ExDataTable AResultTable)
        {
            ExDataTable data = null;
            if (DataSvc.GetSpecifyTableSchemaInfo(ATableName, out data, ref m_ErrorObj))
            {
                foreach (DataRow row in data.Rows)
                {
                    if (ExConvert.ToBoolean(row["IsIdentity"]))
                    {
                        string fieldName = row["FieldName"].ToString();
                        AResultTable.AddProperty("PK", StringHelper.ToByteArray(fieldName));
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// 取出公用表中数据改变数量（客户端调用）
        /// <remarks>
        /// 
        /// </remarks>
        /// </summary>
        /// <param name="AData">
        /// io参数，返回各个表的数据改变数量
        /// </param>
        /// <param name="ASysData">
        /// io参数，返回异常信息
        /// </param>
        /// <returns></returns>
        public virtual bool GetUpdateAmount(ref byte[] AData, ref byte[] ASysData)
        {
            // Entry point for all brands. AData holds a serialized set whose T_Brand_Milestone
            // table lists the client's brand versions, and it may also hold one request table per
            // brand, named by brand id. CheckBrandVersion drops brands the server has not
            // advanced. For each remaining brand, the allowed table list is built, merged with the
            // client's request table and added to the reply. Exceptions go to ErrorTransact,
            // ASysData is rewritten in finally, and the method returns true only if the try block
            // completed.
            bool result = false;

            ExDataSet resultSet = new ExDataSet();

            IErrorMsg errorMsg = GetErrorObj(ref m_ErrorObj);
            try
            {
                // The call is bracketed by BeginTransactSystemData and EndTransactSystemData.
                // errorMsg is taken before the try so that the finally block can always pass it
                // on.
                BeginTransactSystemData(ASysData);

                ExDataSet requestSet = ExDataSet.SetData(AData);

                // Without a T_Brand_Milestone table, the reply is an empty data set and the call
                // still returns true.
                if (requestSet != null && requestSet.Tables.Count > 0 && requestSet.Tables.Contains("T_Brand_Milestone"))
                {
                    ExDataTable brandResult = (ExDataTable)requestSet.Tables["T_Brand_Milestone"];

                    SetPrimaryKey(brandResult, "m_brand_id");

                    // The table must leave requestSet before it is added to resultSet, because a
                    // DataTable can belong to only one DataSet at a time.
                    requestSet.Tables.Remove("T_Brand_Milestone");

                    resultSet.Tables.Add(brandResult);

                    // The catalog is queried once and the same list of user tables serves every
                    // brand below.
                    DataTable userTable = GetUserTable();

                    ExDataTable table = null;

                    DataTable serverBrandVersionTable = GetBrandVersionTable();

                    // brandResult is never null here, so the check either clears it (no server
                    // version table) or filters it, keeping only brands with a newer server
                    // publish version.
                    CheckBrandVersion(serverBrandVersionTable, ref brandResult);

                    if (brandResult != null)
                    {
                        ExDataTable requestTable = null;

                        // When no brand survives the check, the else branch only gathers schemas
                        // for the tables allowed for BrandID and returns no per-brand table lists.
                        if (brandResult.Rows.Count > 0)
                        {
                            foreach (DataRow row in brandResult.Rows)
                            {
                                string brandID = row["m_brand_id"].ToString();

                                // The returned list is named after the brand and has one row per
                                // allowed user table, with every counter set to 0.
                                table = GetTableListTable(userTable, brandID);

                                SetPrimaryKey(table, TDataRequestTableField.Name);

                                // A brand with no allowed tables is deleted from the brand list
                                // sent back.
                                if (table == null || table.Rows.Count == 0)
                                {
                                    row.Delete();
                                    continue;
                                }

                                resultSet.Tables.Add(table);

                                // The client's request table for this brand is found by brand id.
                                // If it is absent or has no columns, the table from
                                // GetSyncRequestTable is used instead, so the merge always has a
                                // request table to search.
                                if (requestSet.Tables.Contains(brandID))
                                {
                                    requestTable = (ExDataTable)requestSet.Tables[brandID];
                                    if (requestTable.Columns.Count == 0)
                                    {
                                        requestTable = GetSyncRequestTable();
                                    }
                                }
                                else
                                {
                                    requestTable = GetSyncRequestTable();
                                }

                                // Copies the client's LastRowVersion values into the list, sets
                                // ProviderMaxRowVersion, drops tables without a usable bound, and
                                // refills m_SchemaDataSet with this brand's schemas.
                                this.TransactClientRequestTable(brandID, ref m_SchemaDataSet, ref requestTable, ref table);
                            }

                            // Commits the deletions made for brands without tables.
                            brandResult.AcceptChanges();
                        }
                        else
                        {
                            table = GetTableListTable(userTable, BrandID);
                            if (table != null && table.Rows.Count > 0)
                            {
                                foreach (DataRow row in table.Rows)
                                {
                                    string tableName = row[TDataRequestTableField.Name].ToString();

                                    ExDataTable data = null;
                                    // Schemas are fetched only for names not already present in
                                    // m_SchemaDataSet, so each table appears once.
                                    if (!m_SchemaDataSet.Tables.Contains(tableName))
                                    {
                                        DataSvc.GetSpecifyTableSchemaInfo(tableName, out data);
                                        m_SchemaDataSet.Tables.Add(data);
                                    }
                                }
                            }
                        }

                        // Schemas are sent as a serialized data set in the brand table's
                        // SchemaInfo property, and only when at least one was gathered.
                        if (m_SchemaDataSet.Tables.Count > 0)
                        {
                            brandResult.AddProperty("SchemaInfo", m_SchemaDataSet.Vdata);
                        }
                    }
                }

                // AData is replaced by the reply: the brand table first, followed by one table
                // list for each brand kept.
                AData = resultSet.Vdata;

                m_EnableTable = null;

                result = true;
            }
            catch (Exception e)
            {
                // ErrorTransact receives the exception together with errorMsg; result stays false.
                this.ErrorTransact(e, ref errorMsg);
            }
            finally
            {
                ASysData = EndTransactSystemData(errorMsg);
            }

            return result;
        }        
        
        /// <summary>
        /// 取出公用表中指定品牌的数据改变数量（客户端调用）
        /// 
        /// </summary>
        /// <param name="ABrandID"></param>
        /// <param name="AData"></param>
        /// <param name="ASysData"></param>
        /// <returns></returns>
        public bool GetUpdateAmount(string ABrandID,ref byte[] AData, ref byte[] ASysData)
        {
            // Single-brand variant. It lists the tables the brand may download and decodes the
            // client's request table from AData. For every listed table it sets the last version,
            // upper bound and TotalAmount, then writes the list back into AData. It returns true
            // unless an exception was raised.
            bool result = false;

            IErrorMsg errorMsg = GetErrorObj(ref m_ErrorObj);
            
            try
            {
                BeginTransactSystemData(ASysData);

                // The single-argument GetTableListTable returns null when the catalog query
                // returns no rows, and AData is then left unchanged.
                ExDataTable table = GetTableListTable(ABrandID);
                if (table != null)
                {
                    TransactClientRequestTable(ABrandID,ref AData, table);
                }

                result = true;
            }
            catch (Exception e)
            {
                this.ErrorTransact(e, ref errorMsg);
            }
            finally
            {
                ASysData = EndTransactSystemData(errorMsg);
            }

            return result;
        }

        /// <summary>
        /// Empty brand version table with the columns CheckBrandVersion reads, keyed by m_brand_id.
        /// It stands in when there is nothing to compare against.
        /// </summary>
        protected ExDataTable CreateBrandVersionTable()
        {
            ExDataTable result = new ExDataTable();
            result.Columns.Add("m_brand_id",typeof(string));
            result.Columns.Add("m_inner_version",typeof(long));
            result.Columns.Add("m_publish_version",typeof(long));
            result.Columns.Add("m_price_inner_version",typeof(long));
            result.Columns.Add("m_price_publish_version",typeof(long));

            SetPrimaryKey(result, "m_brand_id");

            return result;
        }

        /// <summary>
        /// Filters the client's brand versions against the server's. A client row survives only if
        /// the server has that brand with a strictly higher m_publish_version, and the row then
        /// takes the server's value. Example: client 5 and server 7 keep the row with 7; client 7
        /// and server 7 drop it; a brand the server lacks is dropped. With no server table, the
        /// client list is emptied. A null client table is replaced by a fresh empty one.
        /// </summary>
        private void CheckBrandVersion(DataTable AServerBrandVersion,ref ExDataTable AClientBrandVersion)
        {
            if (AServerBrandVersion == null)
            {
                if (AClientBrandVersion != null)
                {
                    // Clear removes the rows but keeps the same table object, so any set that
                    // already holds it sees the empty result.
                    AClientBrandVersion.Clear();
                }
                else
                {
                    AClientBrandVersion = CreateBrandVersionTable();
                }
            }
            else if (AClientBrandVersion != null)
            {
                // Both tables are keyed by brand so that Rows.Find can pair a client row with the
                // server row for the same brand.
                SetPrimaryKey(AServerBrandVersion, "m_brand_id");
                SetPrimaryKey(AClientBrandVersion, "m_brand_id");

                string brandId = string.Empty;
                long publishVersion = 0;
                DataRow serverBrandVersionRow = null;
                long serverPublishVersion;
                foreach (DataRow row in AClientBrandVersion.Rows)
                {
                    brandId = row["m_brand_id"].ToString();
                    publishVersion = ExConvert.ToInt64(row["m_publish_version"]);

                    serverBrandVersionRow = AServerBrandVersion.Rows.Find(brandId);
                    if (serverBrandVersionRow != null)
                    {
                        serverPublishVersion = ExConvert.ToInt64(serverBrandVersionRow["m_publish_version"]);

                        //如果服务端的版本大于客户端的版本则更新返回给客户端的数据中的版本信息，否则踢出
                        if (serverPublishVersion > publishVersion)
                        {
                            row["m_publish_version"] = serverPublishVersion;
                        }
                        else
                        {
                            // Rows dropped here are removed from the table when AcceptChanges runs
                            // after the loop.
                            row.Delete();
                        }

                    }
                    //如果该品牌不存在则将此品牌这踢出待返回给客户端的数据中
                    else
                    {
                        row.Delete();
                    }
                }

                AClientBrandVersion.AcceptChanges();
            }
            else
            {
                AClientBrandVersion = CreateBrandVersionTable();
            }
        }

        /// <summary>
        /// Merges a client's request table into the server's table list for one brand. Each listed
        /// table takes the client's LastRowVersion when the client named it, and
        /// ProviderMaxRowVersion from GetCurrentMaxRowversion. Tables whose bound comes back 0 are
        /// removed. ASchemaDataSet collects one schema per listed table, including tables that are
        /// then removed. The method returns true only when the parameter check passes and the list
        /// has rows.
        /// </summary>
        protected virtual bool TransactClientRequestTable(string ABrandID,ref ExDataSet ASchemaDataSet,ref ExDataTable ARequestTable, ref ExDataTable AEnableTable)
        {
            bool result = false;
            if (ASchemaDataSet == null)
            {
                ASchemaDataSet = new ExDataSet();
            }
            // The set is cleared even when the parameter check below fails, so it never carries
            // schemas from a previous brand.
            ASchemaDataSet.Tables.Clear();
            if(CheckMethodParameters(new object[] {ARequestTable,AEnableTable}))
            {
                ExDataTable requestTable = ARequestTable;

                // Both tables are keyed by table name so that Rows.Find can pair a listed table
                // with the client's row for it.
                SetPrimaryKey(requestTable,TDataRequestTableField.Name);

                ExDataTable table = AEnableTable;

                SetPrimaryKey(table,TDataRequestTableField.Name);

                if(table!=null && table.Rows.Count > 0)
                {

                    string tableName = string.Empty;
                    DataRow requestRow;
                    long maxVersion;
                    ExDataTable schemaTable;
                    foreach(DataRow tableRow in table.Rows)
                    {
                        tableName = tableRow[TDataRequestTableField.Name].ToString();
                        requestRow = requestTable.Rows.Find(tableName);
                        // A table the client did not name keeps the LastRowVersion already in the
                        // list row, which is 0 when the list came from GetTableListTable.
                        if(requestRow != null)
                        {
                            tableRow[TDataRequestTableField.LastRowVersion] = requestRow[TDataRequestTableField.LastRowVersion];
                        }
                        // A bound of 0 comes back when T_Brand_MilestoneDetail has no row for this
                        // brand and table, or when neither that row nor the table's own maximum
                        // gives a version. Such a table is dropped from the list.
                        maxVersion = GetCurrentMaxRowversion(ABrandID, tableName);
                        if(maxVersion > 0)
                        {
                            tableRow[TDataRequestTableField.ProviderMaxRowVersion] = maxVersion;
                        }
                        else
                        {
                            tableRow.Delete();
                        }

                        schemaTable = null;
                        if (!ASchemaDataSet.Tables.Contains(tableName))
                        {
                            DataSvc.GetSpecifyTableSchemaInfo(tableName, out schemaTable); //结构
                            ASchemaDataSet.Tables.Add(schemaTable);
                        }
                    }

                    // Commits the new bounds and removes the rows deleted in the loop.
                    table.AcceptChanges();

                    result = true;
                }
            }
            return result;
        }

        /// <summary>
        /// Single-brand merge used by GetUpdateAmount(string, ...). The client's request bytes are
        /// decoded, and each allowed table takes the client's LastRowVersion, or 0 when the client
        /// did not list it. SetSpecifityUpdateAmount then sets its bound and TotalAmount. Schemas
        /// are attached only for tables the client did not list, and the updated list replaces
        /// AClientData. When the check fails or the list is empty, AClientData keeps its old value.
        /// </summary>
        private void TransactClientRequestTable(string ABrandID, ref byte[] AClientData, ExDataTable AEnableTable)
        {
            m_SchemaDataSet.Tables.Clear();
            if (CheckMethodParameters(new object[] { AClientData, AEnableTable }))
            {
                ExDataTable requestTable = ExDataTable.SetData(AClientData);

                SetPrimaryKey(requestTable, TDataRequestTableField.Name);

                ExDataTable table = AEnableTable;

                SetPrimaryKey(table, TDataRequestTableField.Name);

                if (table != null && table.Rows.Count > 0)
                {

                    string tableName = string.Empty;
                    DataRow requestRow;
                    ExDataTable schemaTable;
                    foreach (DataRow tableRow in table.Rows)
                    {
                        tableName = tableRow[TDataRequestTableField.Name].ToString();
                        requestRow = requestTable.Rows.Find(tableName);
                        if (requestRow != null)
                        {
                            tableRow[TDataRequestTableField.LastRowVersion] = requestRow[TDataRequestTableField.LastRowVersion];
                        }
                        else
                        {
                            // A table new to the client starts from version 0, so its whole range
                            // is counted and its schema travels with the reply.
                            tableRow[TDataRequestTableField.LastRowVersion] = 0;
                            schemaTable = null;
                            DataSvc.GetSpecifyTableSchemaInfo(tableName, out schemaTable);
                            
                            if (!m_SchemaDataSet.Tables.Contains(tableName))
                            {
                                //注入第一个表（客户端最初没有上次版本信息）的结构到RequestData
                                m_SchemaDataSet.Tables.Add(schemaTable);
                            }
                        }

                        tableRow.AcceptChanges();

                        // Each row gets its TotalAmount only after its LastRowVersion has been
                        // settled above, because the count starts from that version.
                        this.SetSpecifityUpdateAmount(ABrandID, tableRow);
                    }

                    table.AcceptChanges();

                    if (m_SchemaDataSet.Tables.Count > 0)
                    {
                        table.AddProperty("SchemaInfo", m_SchemaDataSet.Vdata);
                    }
                    // AClientData becomes the server's table list, so the reply carries every
                    // allowed table, not only the ones the client sent.
                    AClientData = table.Vdata;
                }
            }
        }

        /// <summary>
        /// Sets TotalAmount to the number of rows whose version lies in (LastRowVersion,
        /// ProviderMaxRowVersion]. When LastRowVersion or ProviderMaxRowVersion is 0, the upper bound is computed first and
        /// stored in the row, so later batches use the same bound even as new rows arrive. Example:
        /// last 0 and a computed max of 900 means every row with a version from 1 to 900 is
        /// counted. If the schema is missing or the name fails IsValidTableName, TotalAmount is
        /// left unchanged.
        /// </summary>
        protected virtual void SetSpecifityUpdateAmount(string ABrandID, DataRow ARow)
        {
            string tableName = ARow[TDataRequestTableField.Name].ToString();
            long lastVersion = ExConvert.ToInt64(ARow[TDataRequestTableField.LastRowVersion]);
            long maxVersion = ExConvert.ToInt64(ARow[TDataRequestTableField.ProviderMaxRowVersion]);

            if (lastVersion == 0 || maxVersion == 0)
            {
                // A fresh bound is computed for a first sync or when no bound was supplied.
                maxVersion = GetMaxRowversion(ABrandID, tableName);

                ARow[TDataRequestTableField.ProviderMaxRowVersion] = maxVersion;
            }

            string sql = string.Empty;
            IDataParameter[] ps = null;

            ExDataTable schemaTable = null;

            DataSvc.GetSpecifyTableSchemaInfo(tableName, out schemaTable);

            if (schemaTable != null && schemaTable.Rows.Count > 0 && IsValidTableName(tableName))
            {
                SetPrimaryKey(schemaTable, SchemaTableFieldDefine.FieldName);

                string rversionFieldName = string.Empty;
                if (IsExistsRowversion(schemaTable))
                {
                    rversionFieldName = "m_row_version";
                }
                else
                {
                    rversionFieldName = "m_time";
                }
                // The count for T_Brand_Res comes from the brand's T_Price_ComponentPrice rows
                // marked m_iskey = 1. The version column is chosen from the schema looked up under
                // the name T_Brand_Res.
                if (CCommonOperation.StringEquals(tableName, "T_Brand_Res"))
                {
                    sql = string.Format("select count(1) as m_count from {0} where ({1} > ?) and ({2} <= ?) and (m_brand_id = ?)  and (m_iskey = 1)",
                        "T_Price_ComponentPrice"
                        , rversionFieldName
                        , rversionFieldName
                        );
                    this.DataSvc.CreateDBParameters(3, out ps);
                    ps[0].Value = lastVersion;
                    ps[1].Value = maxVersion;
                    ps[2].Value = ABrandID;
                }
                else if (this.IsExistsBrand(schemaTable))
                {
                    if (IsWithoutBrandID(tableName))
                    {
                        sql = string.Format("select count(1) as m_count from {0} where ({1} > ?) and ({2} <= ?) "
                            , tableName
                            , rversionFieldName
                            , rversionFieldName
                            );
                        this.DataSvc.CreateDBParameters(2, out ps);
                        ps[0].Value = lastVersion;
                        ps[1].Value = maxVersion;
                    }
                    else
                    {
                        // In this query the brand parameter comes first, because its ? precedes
                        // the two version tests. The other branches place it last or leave it out.
                        sql = string.Format("select count(1) as m_count from {0} where (m_brand_id = ?) and ({1} > ?)  and ({2} <= ?) "
                            , tableName
                            , rversionFieldName
                            , rversionFieldName
                            );
                        this.DataSvc.CreateDBParameters(3, out ps);
                        ps[0].Value = ABrandID;
                        ps[1].Value = lastVersion;
                        ps[2].Value = maxVersion;
                    }
                }
                else
                {
                    sql = string.Format("select count(1) as m_count from {0} where ({1} > ?) and ({2} <= ?) "
                        , tableName
                        , rversionFieldName
                        , rversionFieldName
                        );
                    this.DataSvc.CreateDBParameters(2, out ps);
                    ps[0].Value = lastVersion;
                    ps[1].Value = maxVersion;
                }

                DataTable table = null;

                // Reset before the query so that a failed count leaves 0 instead of an old total.
                // For example, a query returning m_count 42 then sets TotalAmount to 42.
                ARow[TDataRequestTableField.TotalAmount] = 0;
                if (this.DataSvc.GetDataTable(sql, ref table, ps) > 0 && table != null && table.Rows.Count > 0)
                {
                    ARow[TDataRequestTableField.TotalAmount] = table.Rows[0]["m_count"];
                }
            }
        }

        /// <summary>
        /// Lists, by SameText comparison, the tables that are counted, bounded and fetched without
        /// a brand filter even when their schema has m_brand_id. The list holds a fixed set of
        /// names plus the names given by the publish and filter field-definition classes.
        /// </summary>
        protected bool IsWithoutBrandID(string ATableName)
        {
            bool result = false;

            if (CCommonOperation.SameText(ATableName, "T_Expert_Fact")
                        || CCommonOperation.SameText(ATableName, "T_StatSort")
                        || CCommonOperation.SameText(ATableName, "T_StatDetail")
                        || CCommonOperation.SameText(ATableName, "T_PropertyKeyWord")
                        || CCommonOperation.SameText(ATableName, Albelia.PartPlatform.Common.BrandCopyFilterTableFieldDefine.TableName)
                        || CCommonOperation.SameText(ATableName, Albelia.PartPlatform.Common.BrandPublishTableFieldDefine.TableName)
                        || CCommonOperation.SameText(ATableName, "T_Partition_PublishTable")
                        || CCommonOperation.SameText(ATableName, Albelia.PartPlatform.Common.BrandPricePublishTableFieldDefine.TableName)
                        || CCommonOperation.SameText(ATableName, Albelia.PartPlatform.Common.BrandDownloadFilterTableFieldDefine.TableName)
                )
            {
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Builds a schema table for T_Brand_Res by hand, in the layout returned by
        /// DataSvc.GetDBSchemaTable. It has nine field rows: m_rid as primary key and identity,
        /// then brand, calculate-mode id, code, name, record state, sync id, row version and time.
        /// Flags are written as the strings True and False. GetPKFieldName reads them back through
        /// ExConvert.ToBoolean, so the PK property names m_rid.
        /// </summary>
        private ExDataTable CreateBrandResTableSchema()
        {
            ExDataTable result = DataSvc.GetDBSchemaTable();

            result.TableName = "T_Brand_Res";

            DataRow row = result.NewRow();
            row[SchemaTableFieldDefine.UserTableName] = "T_Brand_Res";
            row[SchemaTableFieldDefine.FieldName] = "m_rid";
            row[SchemaTableFieldDefine.XsWidth] = 0;
            row[SchemaTableFieldDefine.PrimaryKey] = "True";
            row[SchemaTableFieldDefine.Type] = "Long";
            row[SchemaTableFieldDefine.TypeSize] = 4;
            row[SchemaTableFieldDefine.Length] = 0;
            row[SchemaTableFieldDefine.IsIdentity] = "True";
            result.Rows.Add(row);
            row = result.NewRow();
            row[SchemaTableFieldDefine.UserTableName] = "T_Brand_Res";
            row[SchemaTableFieldDefine.FieldName] = "m_brand_id";
            row[SchemaTableFieldDefine.XsWidth] = 0;
            row[SchemaTableFieldDefine.PrimaryKey] = "False";
            row[SchemaTableFieldDefine.Type] = "varchar";
            row[SchemaTableFieldDefine.TypeSize] = 50;
            row[SchemaTableFieldDefine.Length] = 50;
            row[SchemaTableFieldDefine.IsIdentity] = "False";
            result.Rows.Add(row);
            row = result.NewRow();
            row[SchemaTableFieldDefine.UserTableName] = "T_Brand_Res";
            row[SchemaTableFieldDefine.FieldName] = "m_calculate_mode_id";
            row[SchemaTableFieldDefine.XsWidth] = 0;
            row[SchemaTableFieldDefine.PrimaryKey] = "False";
            row[SchemaTableFieldDefine.Type] = "bigint";
            row[SchemaTableFieldDefine.TypeSize] = 4;
            row[SchemaTableFieldDefine.Length] = 0;
            row[SchemaTableFieldDefine.IsIdentity] = "False";
            result.Rows.Add(row);
            row = result.NewRow();
            row[SchemaTableFieldDefine.UserTableName] = "T_Brand_Res";
            row[SchemaTableFieldDefine.FieldName] = "m_code";
            row[SchemaTableFieldDefine.XsWidth] = 0;
            row[SchemaTableFieldDefine.PrimaryKey] = "False";
            row[SchemaTableFieldDefine.Type] = "varchar";
            row[SchemaTableFieldDefine.TypeSize] = 50;
            row[SchemaTableFieldDefine.Length] = 50;
            row[SchemaTableFieldDefine.IsIdentity] = "False";
            result.Rows.Add(row);
            row = result.NewRow();
            row[SchemaTableFieldDefine.UserTableName] = "T_Brand_Res";
            row[SchemaTableFieldDefine.FieldName] = "m_name";
            row[SchemaTableFieldDefine.XsWidth] = 0;
            row[SchemaTableFieldDefine.PrimaryKey] = "False";
            row[SchemaTableFieldDefine.Type] = "varchar";
            row[SchemaTableFieldDefine.TypeSize] = 50;
            row[SchemaTableFieldDefine.Length] = 50;
            row[SchemaTableFieldDefine.IsIdentity] = "False";
            result.Rows.Add(row);
            row = result.NewRow();
            row[SchemaTableFieldDefine.UserTableName] = "T_Brand_Res";
            row[SchemaTableFieldDefine.FieldName] = "m_rec_state";
            row[SchemaTableFieldDefine.XsWidth] = 0;
            row[SchemaTableFieldDefine.PrimaryKey] = "False";
            row[SchemaTableFieldDefine.Type] = "tinyint";
            row[SchemaTableFieldDefine.TypeSize] = 1;
            row[SchemaTableFieldDefine.Length] = 0;
            row[SchemaTableFieldDefine.IsIdentity] = "False";
            result.Rows.Add(row);

            row = result.NewRow();
            row[SchemaTableFieldDefine.UserTableName] = "T_Brand_Res";
            row[SchemaTableFieldDefine.FieldName] = "m_sync_id";
            row[SchemaTableFieldDefine.XsWidth] = 0;
            row[SchemaTableFieldDefine.PrimaryKey] = "False";
            row[SchemaTableFieldDefine.Type] = "bigint";
            row[SchemaTableFieldDefine.TypeSize] = 4;
            row[SchemaTableFieldDefine.Length] = 0;
            row[SchemaTableFieldDefine.IsIdentity] = "False";
            result.Rows.Add(row);

            row = result.NewRow();
            row[SchemaTableFieldDefine.UserTableName] = "T_Brand_Res";
            row[SchemaTableFieldDefine.FieldName] = "m_row_version";
            row[SchemaTableFieldDefine.XsWidth] = 0;
            row[SchemaTableFieldDefine.PrimaryKey] = "False";
            row[SchemaTableFieldDefine.Type] = "bigint";
            row[SchemaTableFieldDefine.TypeSize] = 4;
            row[SchemaTableFieldDefine.Length] = 0;
            row[SchemaTableFieldDefine.IsIdentity] = "False";
            result.Rows.Add(row);
            row = result.NewRow();
            row[SchemaTableFieldDefine.UserTableName] = "T_Brand_Res";
            row[SchemaTableFieldDefine.FieldName] = "m_time";
            row[SchemaTableFieldDefine.XsWidth] = 0;
            row[SchemaTableFieldDefine.PrimaryKey] = "False";
            row[SchemaTableFieldDefine.Type] = "timestamp";
            row[SchemaTableFieldDefine.TypeSize] = 4;
            row[SchemaTableFieldDefine.Length] = 0;
            row[SchemaTableFieldDefine.IsIdentity] = "False";
            result.Rows.Add(row);

            result.AddProperty("DataSource", BitConverter.GetBytes(6));
            string pkName = GetPKFieldName(result);
            result.AddProperty("PK", StringHelper.ToByteArray(pkName));

            return result;
        }

        /// <summary>
        /// Builds a schema for T_Brand_CalculateMode by hand, with thirteen field rows. It has
        /// m_rid as identity key, brand and calculate-mode ids, three calculate and three
        /// display-name text fields, record state, sync id, row version and time. It gets the same
        /// DataSource and PK properties as the T_Brand_Res schema.
        /// </summary>
        private ExDataTable CreateCalculateModeTableSchema()
        {
            ExDataTable result = DataSvc.GetDBSchemaTable();

            result.TableName = "T_Brand_CalculateMode";

            DataRow row = result.NewRow();
            row[SchemaTableFieldDefine.UserTableName] = "T_Brand_CalculateMode";
            row[SchemaTableFieldDefine.FieldName] = "m_rid";
            row[SchemaTableFieldDefine.XsWidth] = 0;
            row[SchemaTableFieldDefine.PrimaryKey] = "True";
            row[SchemaTableFieldDefine.Type] = "Long";
            row[SchemaTableFieldDefine.TypeSize] = 4;
            row[SchemaTableFieldDefine.Length] = 0;
            row[SchemaTableFieldDefine.IsIdentity] = "True";
            result.Rows.Add(row);
            row = result.NewRow();
            row[SchemaTableFieldDefine.UserTableName] = "T_Brand_CalculateMode";
            row[SchemaTableFieldDefine.FieldName] = "m_brand_id";
            row[SchemaTableFieldDefine.XsWidth] = 0;
            row[SchemaTableFieldDefine.PrimaryKey] = "False";
            row[SchemaTableFieldDefine.Type] = "varchar";
            row[SchemaTableFieldDefine.TypeSize] = 50;
            row[SchemaTableFieldDefine.Length] = 50;
            row[SchemaTableFieldDefine.IsIdentity] = "False";
            result.Rows.Add(row);
            row = result.NewRow();
            row[SchemaTableFieldDefine.UserTableName] = "T_Brand_CalculateMode";
            row[SchemaTableFieldDefine.FieldName] = "m_calculate_mode_id";
            row[SchemaTableFieldDefine.XsWidth] = 0;
            row[SchemaTableFieldDefine.PrimaryKey] = "False";
            row[SchemaTableFieldDefine.Type] = "bigint";
            row[SchemaTableFieldDefine.TypeSize] = 4;
            row[SchemaTableFieldDefine.Length] = 0;
            row[SchemaTableFieldDefine.IsIdentity] = "False";
            result.Rows.Add(row);
            row = result.NewRow();
            row[SchemaTableFieldDefine.UserTableName] = "T_Brand_CalculateMode";
            row[SchemaTableFieldDefine.FieldName] = "m_calculate_1";
            row[SchemaTableFieldDefine.XsWidth] = 0;
            row[SchemaTableFieldDefine.PrimaryKey] = "False";
            row[SchemaTableFieldDefine.Type] = "varchar";
            row[SchemaTableFieldDefine.TypeSize] = 50;
            row[SchemaTableFieldDefine.Length] = 50;
            row[SchemaTableFieldDefine.IsIdentity] = "False";
            result.Rows.Add(row);
            row = result.NewRow();
            row[SchemaTableFieldDefine.UserTableName] = "T_Brand_CalculateMode";
            row[SchemaTableFieldDefine.FieldName] = "m_calculate_2";
            row[SchemaTableFieldDefine.XsWidth] = 0;
            row[SchemaTableFieldDefine.PrimaryKey] = "False";
            row[SchemaTableFieldDefine.Type] = "varchar";
            row[SchemaTableFieldDefine.TypeSize] = 50;
            row[SchemaTableFieldDefine.Length] = 50;
            row[SchemaTableFieldDefine.IsIdentity] = "False";
            result.Rows.Add(row);
            row = result.NewRow();
            row[SchemaTableFieldDefine.UserTableName] = "T_Brand_CalculateMode";
            row[SchemaTableFieldDefine.FieldName] = "m_calculate_3";
            row[SchemaTableFieldDefine.XsWidth] = 0;
            row[SchemaTableFieldDefine.PrimaryKey] = "False";
            row[SchemaTableFieldDefine.Type] = "varchar";
            row[SchemaTableFieldDefine.TypeSize] = 50;
            row[SchemaTableFieldDefine.Length] = 50;
            row[SchemaTableFieldDefine.IsIdentity] = "False";
            result.Rows.Add(row);
            row = result.NewRow();
            row[SchemaTableFieldDefine.UserTableName] = "T_Brand_CalculateMode";
            row[SchemaTableFieldDefine.FieldName] = "m_displayname_1";
            row[SchemaTableFieldDefine.XsWidth] = 0;
            row[SchemaTableFieldDefine.PrimaryKey] = "False";
            row[SchemaTableFieldDefine.Type] = "varchar";
            row[SchemaTableFieldDefine.TypeSize] = 50;
            row[SchemaTableFieldDefine.Length] = 50;
            row[SchemaTableFieldDefine.IsIdentity] = "False";
            result.Rows.Add(row);
            row = result.NewRow();
            row[SchemaTableFieldDefine.UserTableName] = "T_Brand_CalculateMode";
            row[SchemaTableFieldDefine.FieldName] = "m_displayname_2";
            row[SchemaTableFieldDefine.XsWidth] = 0;
            row[SchemaTableFieldDefine.PrimaryKey] = "False";
            row[SchemaTableFieldDefine.Type] = "varchar";
            row[SchemaTableFieldDefine.TypeSize] = 50;
            row[SchemaTableFieldDefine.Length] = 50;
            row[SchemaTableFieldDefine.IsIdentity] = "False";
            result.Rows.Add(row);
            row = result.NewRow();
            row[SchemaTableFieldDefine.UserTableName] = "T_Brand_CalculateMode";
            row[SchemaTableFieldDefine.FieldName] = "m_displayname_3";
            row[SchemaTableFieldDefine.XsWidth] = 0;
            row[SchemaTableFieldDefine.PrimaryKey] = "False";
            row[SchemaTableFieldDefine.Type] = "varchar";
            row[SchemaTableFieldDefine.TypeSize] = 50;
            row[SchemaTableFieldDefine.Length] = 50;
            row[SchemaTableFieldDefine.IsIdentity] = "False";
            result.Rows.Add(row);
            row = result.NewRow();
            row[SchemaTableFieldDefine.UserTableName] = "T_Brand_Res";
            row[SchemaTableFieldDefine.FieldName] = "m_rec_state";
            row[SchemaTableFieldDefine.XsWidth] = 0;
            row[SchemaTableFieldDefine.PrimaryKey] = "False";
            row[SchemaTableFieldDefine.Type] = "tinyint";
            row[SchemaTableFieldDefine.TypeSize] = 1;
            row[SchemaTableFieldDefine.Length] = 0;
            row[SchemaTableFieldDefine.IsIdentity] = "False";
            result.Rows.Add(row);

            row = result.NewRow();
            row[SchemaTableFieldDefine.UserTableName] = "T_Brand_CalculateMode";
            row[SchemaTableFieldDefine.FieldName] = "m_sync_id";
            row[SchemaTableFieldDefine.XsWidth] = 0;
            row[SchemaTableFieldDefine.PrimaryKey] = "False";
            row[SchemaTableFieldDefine.Type] = "bigint";
            row[SchemaTableFieldDefine.TypeSize] = 4;
            row[SchemaTableFieldDefine.Length] = 0;
            row[SchemaTableFieldDefine.IsIdentity] = "False";
            result.Rows.Add(row);
            row = result.NewRow();
            row[SchemaTableFieldDefine.UserTableName] = "T_Brand_CalculateMode";
            row[SchemaTableFieldDefine.FieldName] = "m_row_version";
            row[SchemaTableFieldDefine.XsWidth] = 0;
            row[SchemaTableFieldDefine.PrimaryKey] = "False";
            row[SchemaTableFieldDefine.Type] = "bigint";
            row[SchemaTableFieldDefine.TypeSize] = 4;
            row[SchemaTableFieldDefine.Length] = 0;
            row[SchemaTableFieldDefine.IsIdentity] = "False";
            result.Rows.Add(row);
            row = result.NewRow();
            row[SchemaTableFieldDefine.UserTableName] = "T_Brand_CalculateMode";
            row[SchemaTableFieldDefine.FieldName] = "m_time";
            row[SchemaTableFieldDefine.XsWidth] = 0;
            row[SchemaTableFieldDefine.PrimaryKey] = "False";
            row[SchemaTableFieldDefine.Type] = "timestamp";
            row[SchemaTableFieldDefine.TypeSize] = 4;
            row[SchemaTableFieldDefine.Length] = 0;
            row[SchemaTableFieldDefine.IsIdentity] = "False";
            result.Rows.Add(row);

            result.AddProperty("DataSource", BitConverter.GetBytes(6));
            string pkName = GetPKFieldName(result);
            result.AddProperty("PK", StringHelper.ToByteArray(pkName));

            return result;
        }

        /// <summary>
        /// Returns the field of the first row whose IsIdentity converts to true, or an empty string
        /// when none does. With several identity rows, the earliest one wins.
        /// </summary>
        public string GetPKFieldName(DataTable ASchemaTable)
        {
            string result = string.Empty;
            foreach (DataRow row in ASchemaTable.Rows)
            {
                if (ExConvert.ToBoolean(row["IsIdentity"]))
                {
                    result = row["FieldName"].ToString();
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Counts the rows newer than LastRowVersion, with no upper bound. It follows the
        /// T_Brand_Res and brand rules of SetSpecifityUpdateAmount, except that only T_Expert_Fact
        /// skips the brand filter. The count is written to Amount and returned. A rejected name
        /// returns 0 without touching the row.
        /// </summary>
        private long GetAmount(string ABrandID, DataRow ARow)
        {
            long result = 0;

            string tableName = ARow[TDataRequestTableField.Name].ToString();
            if (!IsValidTableName(tableName))
            {
                return result;
            }
            long lastVersion = ExConvert.ToInt64(ARow[TDataRequestTableField.LastRowVersion]);
            string sql = string.Empty;
            IDataParameter[] ps = null;

            ExDataTable schemaTable = null;

            DataSvc.GetSpecifyTableSchemaInfo(tableName, out schemaTable);

            string rversionFieldName = string.Empty;
            if (IsExistsRowversion(schemaTable))
            {
                rversionFieldName = "m_row_version";

            }
            else
            {
                rversionFieldName = "m_time";
            }
            if (CCommonOperation.StringEquals(tableName, "T_Brand_Res"))
            {
                sql = string.Format("select count(1) as m_count from {0} where ({1} > ?) and (m_brand_id = ?)  and (m_iskey = 1)",
                    "T_Price_ComponentPrice"
                    , rversionFieldName
                    );
                this.DataSvc.CreateDBParameters(2, out ps);
                ps[0].Value = lastVersion;
                ps[1].Value = ABrandID;
            }
            else if (this.IsExistsBrand(schemaTable))
            {
                if (CCommonOperation.StringEquals(tableName, "T_Expert_Fact"))
                {
                    sql = string.Format("select count(1) as m_count from {0} where ({1} > ?) "
                        , tableName
                        , rversionFieldName
                        );
                    this.DataSvc.CreateDBParameters(1, out ps);
                    ps[0].Value = lastVersion;
                }
                else
                {
                    sql = string.Format("select count(1) as m_count from {0} where ({1} > ?) and (m_brand_id = ?) "
                        , tableName
                        , rversionFieldName
                        );
                    this.DataSvc.CreateDBParameters(2, out ps);
                    ps[0].Value = lastVersion;
                    ps[1].Value = ABrandID;
                }
            }
            else
            {
                sql = string.Format("select count(1) as m_count from {0} where ({1} > ?) "
                    , tableName
                    , rversionFieldName
                    );
                this.DataSvc.CreateDBParameters(1, out ps);
                ps[0].Value = lastVersion;
            }

            m_ErrorManager.ClearAllError(ref m_ErrorObj);
            DataTable table = null;
            long count = this.DataSvc.GetDataTable(sql, ref table, ref m_ErrorObj, ps);

            // Amount is written only when the query succeeds. A successful query with no result
            // rows sets it to 0; a failed one leaves the row as it was.
            if (count > 0)
            {
                if (table != null && table.Rows.Count > 0)
                {
                    result = ExConvert.ToInt64(table.Rows[0]["m_count"]);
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

        /// <summary>
        /// Lists the database's user tables from the SQL Server sysobjects catalog (xtype 'U'),
        /// excluding dtproperties. The rows go into the shared m_UserTable buffer, which is cleared
        /// first so rows from earlier calls do not accumulate.
        /// </summary>
        private DataTable GetUserTable()
        {
            if (m_UserTable == null)
            {
                m_UserTable = new DataTable();
            }

            m_UserTable.Clear();

            string sql = "select name from sysobjects where xtype='U' and name<>'dtproperties'";

            IDataParameter[] ps = null;

            m_ErrorManager.ClearAllError(ref m_ErrorObj);

            DataSvc.GetDataTable(sql, ref m_UserTable, ref m_ErrorObj, ps);

            return m_UserTable;
        }

        /// <summary>
        /// Turns a list of user tables into a request table named after the brand. Each name that
        /// passes CheckTableName becomes a row with Amount, TotalAmount, LastRowVersion and
        /// ProviderMaxRowVersion set to 0. A null or empty list still yields an empty, named table
        /// rather than null.
        /// </summary>
        public virtual ExDataTable GetTableListTable(DataTable  AUserTable, string ABrandID)
        {
            ExDataTable result = this.CreateInfoTable();

            if (AUserTable != null && AUserTable.Rows.Count > 0)
            {
                string tableName = string.Empty;
                DataRow row;
                foreach (DataRow userRow in AUserTable.Rows)
                {
                    tableName = userRow["name"].ToString();
                    if (this.CheckTableName(ABrandID, tableName))
                    {
                        row = result.NewRow();
                        row[TDataRequestTableField.Name] = tableName;
                        row[TDataRequestTableField.Amount] = 0;
                        row[TDataRequestTableField.TotalAmount] = 0;
                        row[TDataRequestTableField.LastRowVersion] = 0;
                        row[TDataRequestTableField.ProviderMaxRowVersion] = 0;
                        result.Rows.Add(row);
                    }
                }
                result.AcceptChanges();
            }
            result.TableName = ABrandID;
            return result;
        }

        /// <summary>
        /// Runs the catalog query itself and builds a list holding only table names. Each allowed
        /// table's schema is packed into the SchemaInfo property; a schema whose lookup fails is
        /// left out while its name stays listed. Returns null when the catalog query returns no
        /// rows, so callers must check for null.
        /// </summary>
        public ExDataTable GetTableListTable(string ABrandID)
        {
            ExDataTable result = null;

            ExDataSet rowSet = new ExDataSet();

            ExDataTable resultTable = this.CreateInfoTable();

            // Same catalog query as GetUserTable, run separately so that the shared m_UserTable
            // buffer is left alone.
            string sql = "select name from sysobjects where xtype='U' and name<>'dtproperties'";

            IDataParameter[] ps = null;

            m_ErrorManager.ClearAllError(ref m_ErrorObj);

            DataTable table = null;

            if (this.DataSvc.GetDataTable(sql, ref table, ref m_ErrorObj, ps) > 0)
            {
                if (table != null && table.Rows.Count > 0)
                {
                    string tableName = string.Empty;
                    DataRow row;
                    foreach (DataRow userRow in table.Rows)
                    {
                        tableName = userRow["name"].ToString();
                        if (this.CheckTableName(ABrandID, tableName))
                        {
                            row = resultTable.NewRow();
                            row[TDataRequestTableField.Name] = tableName;
                            resultTable.Rows.Add(row);

                            ExDataTable schemaTable = null;

                            if (this.DataSvc.GetSpecifyTableSchemaInfo(tableName, out schemaTable, ref m_ErrorObj))
                            {
                                rowSet.Tables.Add(schemaTable);
                            }
                        }
                    }
                    resultTable.AcceptChanges();
                    // SchemaInfo is attached only when the catalog returned rows, even if no table
                    // passed CheckTableName.
                    resultTable.AddProperty("SchemaInfo", rowSet.Vdata);
                }

                result = resultTable;
            }

            return result;
        }

        /// <summary>
        /// Upper bound for one brand's table, taken from m_publish_row_version in
        /// T_Brand_MilestoneDetail for that brand and table name. When the select finds rows but
        /// that value is 0, the table's live maximum from GetMaxRowversion is used instead. When
        /// the select finds nothing, the result stays 0.
        /// </summary>
        protected virtual long GetCurrentMaxRowversion(string ABrandID, string ATableName)
        {
            long result = 0;

            string strWhere = string.Format("({0} = ?) and ({1} = ?)", "m_brand_id", "m_table_name");

            CCommonOperation.TransactSQLString(ref strWhere);

            IDataParameter[] ps = null;

            this.DataSvc.CreateDBParameters(2, out ps);

            ps[0].Value = ABrandID;
            ps[1].Value = ATableName;

            string columns = "m_publish_row_version";

            DataTable table = null;

            if (this.DataSvc.Select("T_Brand_MilestoneDetail",columns,strWhere,out table,ps) > 0)
            {
                if (table != null && table.Rows.Count > 0)
                {
                    DataRow row = table.Rows[0];
                    result = ExConvert.ToInt64(row["m_publish_row_version"]);
                }
                if (result == 0)
                {
                    result = GetMaxRowversion(ABrandID, ATableName);
                }
            }

            return result;
        }

        /// <summary>
        /// Returns the highest version value in the table. The maximum is restricted to the brand
        /// when the table has m_brand_id and is not listed by IsWithoutBrandID. For
        /// T_Price_ComponentPrice it covers only the brand's m_iskey = 1 rows. The + 0 inside max
        /// makes the value an arithmetic result, the same form GetKeyResData uses for its
        /// m_row_version column. Returns 0 for a rejected name or a query that returns nothing.
        /// </summary>
        protected virtual long GetMaxRowversion(string ABrandID, string ATableName)
        {
            long result = 0;

            if (!IsValidTableName(ATableName))
            {
                return result;
            }

            string sql = string.Empty;
            IDataParameter[] ps = null;

            ExDataTable schemaTable = null;

            DataSvc.GetSpecifyTableSchemaInfo(ATableName, out schemaTable);

            string rversionFieldName = string.Empty;
            if (IsExistsRowversion(schemaTable))
            {
                rversionFieldName = "m_row_version";
            }
            else
            {
                rversionFieldName = "m_time";
            }
            // T_Price_ComponentPrice is tested by name before the brand test, matching the
            // T_Brand_Res count in SetSpecifityUpdateAmount, which reads the same key rows.
            if (CCommonOperation.StringEquals(ATableName, "T_Price_ComponentPrice"))
            {
                sql = string.Format("select max({0} + 0) as m_row_version from {1} where (m_brand_id = ?)  and (m_iskey = 1)",
                    rversionFieldName
                    , ATableName
                    );
                this.DataSvc.CreateDBParameters(1, out ps);
                ps[0].Value = ABrandID;
            }
            else if (this.IsExistsBrand(schemaTable))
            {
                if (IsWithoutBrandID(ATableName))
                {
                    sql = string.Format("select max({0} + 0) as m_row_version from {1} "
                        , rversionFieldName
                        , ATableName
                        );
                    ps = null;
                }
                else
                {
                    sql = string.Format("select max({0} + 0) as m_row_version from {1} where (m_brand_id = ?)"
                        , rversionFieldName
                        , ATableName
                        );
                    this.DataSvc.CreateDBParameters(1, out ps);
                    ps[0].Value = ABrandID;
                }
            }
            else
            {
                sql = string.Format("select  max({0} + 0) as m_row_version from {1}"
                    , rversionFieldName
                    , ATableName
                    );
                ps = null;
            }

            DataTable table = null;
            

            if (this.DataSvc.GetDataTable(sql, ref table, ps) > 0 
                && table != null && table.Rows.Count > 0)
            {
                result = ExConvert.ToInt64(table.Rows[0]["m_row_version"]);
            }

            return result;
        }

        /// <summary>
        /// Serialized table list for a brand: catalog names filtered by CheckTableName, with all
        /// counters 0. It is null only if GetTableListTable returns null, which the two-argument
        /// version here never does.
        /// </summary>
        public byte[] GetTableList(string ABrandID)
        {
            byte[] result = null;

            DataTable userTable = GetUserTable();

            ExDataTable table = GetTableListTable(userTable, ABrandID);

            if (table != null)
            {
                result = table.Vdata;
            }

            return result;
        }

        /// <summary>
        /// Loads the whole download filter table once and keeps it in m_FilterTable. Later calls
        /// return that copy without querying again, even if the first load found no rows.
        /// </summary>
        private DataTable GetAllBrandFilterTable()
        {
            if (m_FilterTable == null)
            {
                m_FilterTable = new DataTable();

                string sql = string.Format("select distinct * from {0}",
                    BrandDownloadFilterTableFieldDefine.TableName
                    );

                IDataParameter[] ps = null;

                long count = this.DataSvc.GetDataTable(sql, ref m_FilterTable, ref m_ErrorObj, ps);
                // The Name key is set only when rows came back.
                if (count > 0)
                {
                    SetPrimaryKey(m_FilterTable, BrandDownloadFilterTableFieldDefine.Name);
                }
            }

            return m_FilterTable;
        }


        /// <summary>
        /// Returns the filter rows for one table name, keyed by Name; the table name is passed as a
        /// parameter. The result is null or empty when the name has no filter row.
        /// </summary>
        private DataTable GetBrandFilterTable(string ATableName)
        {
            DataTable result = null;
            string sql = string.Format("select distinct * from {0} where {1} = ?",
                    BrandDownloadFilterTableFieldDefine.TableName
                    , BrandDownloadFilterTableFieldDefine.Name
                    );
            IDataParameter[] ps = null;

            this.DataSvc.CreateDBParameters(1, out ps);

            ps[0].Value = ATableName;

            long count = this.DataSvc.GetDataTable(sql, ref result, ref m_ErrorObj,ps);
            if (count > 0)
            {
                SetPrimaryKey(result, BrandDownloadFilterTableFieldDefine.Name);
            }

            return result;
        }

        /// <summary>
        /// A table with no filter row is allowed for every brand. A table with a filter row is
        /// allowed only if the brand appears in that row's brand list. Example: brands A01,B02
        /// allow B02 and reject C03. Only the first filter row is consulted.
        /// </summary>
        protected virtual bool CheckTableName(string ABrandID, string ATableName)
        {
            bool result = false;
            DataTable table = this.GetBrandFilterTable(ATableName);
            if (table != null && table.Rows.Count > 0)
            {
                DataRow row = table.Rows[0];
                result = this.IsEnableDownload(ABrandID, row);
            }
            else
            {
                result = true;
            }

            return result;
        }

        /// <summary>
        /// True only when the count query succeeds and finds no T_Brand_FilterTable row for the
        /// name. A failed query gives false.
        /// </summary>
        private bool CheckTableNameFromDB(string ATableName)
        {
            bool result = false;
            string sql = "select count(1) as m_count from T_Brand_FilterTable where m_tablename = ?";
            IDataParameter[] ps = null;

            this.DataSvc.CreateDBParameters(1, out ps);

            ps[0].Value = ATableName;

            ExDataTable table = null;
            long count = this.DataSvc.GetDataTable(sql, ref table, ref m_ErrorObj, ps);
            if (count > 0)
            {
                if (table != null && table.Rows.Count > 0)
                {
                    result = ExConvert.ToInt32(table.Rows[0]["m_count"]) == 0;
                }
            }

            return result;
        }

        /// <summary>
        /// Splits the row's BrandID value on commas and compares each id with ABrandID through
        /// SameText, stopping at the first match. An empty brand id or a null row gives false.
        /// </summary>
        protected bool IsEnableDownload(string ABrandID, DataRow ARow)
        {
            bool result = false;
            if (!string.IsNullOrEmpty(ABrandID) && ARow != null)
            {
                string brands = ARow[BrandDownloadFilterTableFieldDefine.BrandID].ToString();
                string[] ids = CCommonOperation.CustomSplit(brands, ",");
                if (ids.Length > 0)
                {
                    foreach (string id in ids)
                    {
                        if (CCommonOperation.SameText(id, ABrandID))
                        {
                            result = true;
                            break;
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Builds the T_Brand_Res payload from up to Amount key rows (m_iskey = 1) of
        /// T_Price_ComponentPrice for the brand with m_time above LastRowVersion. In those rows,
        /// m_component_code is renamed m_code and (m_time + 0) is exposed as m_row_version.
        /// ProviderMaxRowVersion is not applied here. The result is a one-row table named
        /// T_Brand_Res: m_1 holds those rows serialized, and m_2 holds their calculate-mode rows. A
        /// name rejected by the base CheckTableName returns null.
        /// </summary>
        protected ExDataTable GetKeyResData(string ABrandID, DataRow ARow)
        {
            ExDataTable result = null;

            string tableName = ARow[TDataRequestTableField.Name].ToString();
            long lastVersion = ExConvert.ToInt64(ARow[TDataRequestTableField.LastRowVersion]);
            long amount = ExConvert.ToInt64(ARow[TDataRequestTableField.Amount]);

            //处理Res列表
            #region 
                if (base.CheckTableName(tableName))
                {   //表名是否有效
                    string Sql = string.Format("select top {0} m_rid, m_brand_id,m_calculate_mode_id,m_component_code as m_code,m_name,m_time,(m_time + 0) as m_row_version,m_rec_state from {1}  where (m_time > ?) and (m_brand_id = ?) and (m_iskey = 1) order by m_time asc",
                    amount.ToString(),
                    "T_Price_ComponentPrice");

                    IDataParameter[] pramams = null;
                    this.DataSvc.CreateDBParameters(2, out pramams);
                    pramams[0].Value = lastVersion;
                    pramams[1].Value = ABrandID;
                    m_ErrorManager.ClearAllError(ref m_ErrorObj);
                    ExDataTable table = null;
                    long count = this.DataSvc.GetDataTable(Sql, ref table, ref m_ErrorObj, pramams);

                    // An empty fetch and a failed query both fall to the else branch, which raises
                    // the error held in m_ErrorObj.
                    if (count > 0)
                    {
                       
                        result = new ExDataTable();
                        result.Columns.Add("m_1", typeof(byte[]));
                        result.Columns.Add("m_2", typeof(byte[]));
                        DataRow row = result.NewRow();
                        // Amount becomes the number of rows fetched. For example, it is 200 when
                        // 500 were allowed but only 200 key rows were newer.
                        ARow[TDataRequestTableField.Amount] = table.Rows.Count;
                        ARow.AcceptChanges();
                        table.TableName = "T_Brand_Res";
                        table.AddProperty("PK", StringHelper.ToByteArray("m_rid"));
                        row["m_1"] = table.Vdata;
                        row["m_2"] = GetCalculateModeData(table);
                        result.Rows.Add(row);
                        result.TableName = "T_Brand_Res";
                        result.AcceptChanges();
                    }
                    else
                    {
                        m_ErrorManager.RaiseException(m_ErrorManager.GetErrorInfo(m_ErrorObj));
                    }
                }
            #endregion
            return result;
        }

        /// <summary>
        /// Fetches the T_Price_CalculateMode rows for every m_calculate_mode_id in the given rows,
        /// using one OR chain of equality tests with one OleDb parameter per row. Example: three
        /// rows give where (m_calculate_mode_id = ?) or (m_calculate_mode_id = ?) or
        /// (m_calculate_mode_id = ?). Repeated ids only repeat a condition, so each matching row is
        /// still returned once. GetKeyResData calls this only with a non-empty table.
        /// </summary>
        private byte[] GetCalculateModeData(ExDataTable ATable)
        {
            byte[] result = null;
            StringBuilder whereStr = new StringBuilder();

            List<IDataParameter> pramams = new List<IDataParameter>();

            IDataParameter ps = null;

            whereStr.Append(string.Format("select m_rid, m_brand_id,m_calculate_mode_id,m_calculate_1,m_calculate_2,m_calculate_3,m_time,(m_time + 0) as m_row_version,m_rec_state from {0} where ", "T_Price_CalculateMode"));

            DataRow row;
            for (int i = 0; i < ATable.Rows.Count; i++)
            {
                row = ATable.Rows[i];

                whereStr.Append(string.Format("({0} = ?)", "m_calculate_mode_id"));

                ps = new OleDbParameter();
                ps.Value = row["m_calculate_mode_id"].ToString();
                pramams.Add(ps);

                // The separator goes only between conditions, so the SQL text never ends with a
                // dangling or.
                if (i < ATable.Rows.Count - 1)
                {
                    whereStr.Append(" or ");
                }
            }

            ExDataTable calculateModeTable = null;
            long count = this.DataSvc.GetDataTable(whereStr.ToString(), ref calculateModeTable, ref m_ErrorObj, pramams.ToArray());

            // The result is renamed T_Brand_CalculateMode and given PK m_rid before being
            // serialized. No matching rows, or a failed query, raises the error held in
            // m_ErrorObj.
            if (count > 0)
            {
                calculateModeTable.TableName = "T_Brand_CalculateMode";//对应于表的名字
                calculateModeTable.AddProperty("PK", StringHelper.ToByteArray("m_rid"));
                result = calculateModeTable.Vdata;
            }
            else
            {
                m_ErrorManager.RaiseException(m_ErrorManager.GetErrorInfo(m_ErrorObj));
            }
            return result;
        }

        /// <summary>
        /// 取得品牌列表信息
        /// </summary>
        /// <returns></returns>
        public byte[] QueryBrandListFormDB()
        {
            // Returns the serialized T_BrandList rows ordered by m_id, keeping only brands whose
            // m_is_test is 0 or null. Returns null when DataSvc is null or the query finds no
            // rows.
            byte[] result = null;

            string sql = string.Format("select * from {0} where (m_is_test = 0) or (m_is_test is null) order by {1} asc", "T_BrandList", "m_id");

            IDataParameter[] ps = null;

            ExDataTable table = null;
            
            // Switches on m_IsOutputLog before the WriteErrorLog calls below, which record how far
            // the method got.
            m_IsOutputLog = true;

            this.WriteErrorLog("GetBrandList():m_Svc 2 ");
            
            if(this.DataSvc != null)
            {
                if (this.DataSvc.GetDataTable(sql, ref table, ps) > 0)
                {
                    result = table.Vdata;
                }
                this.WriteErrorLog("GetBrandList():m_Svc 3 ");
            }
            this.WriteErrorLog("GetBrandList():m_Svc 4 ");
            return result;
        }
    }
}
