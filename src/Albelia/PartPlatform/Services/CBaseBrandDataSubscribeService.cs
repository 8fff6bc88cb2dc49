/*
 * Serves brand-scoped data sync on the server side: it reads a brand's milestone row, works out
 * per-table sync points (the highest row version) from the local database, and writes incoming
 * rows back with parameterized insert or update statements. Table and column names are spliced
 * into SQL text, so entry points first check them with IsSafeSqlName; values always go through
 * positional "?" parameters. A table is filtered by brand only when its schema has m_brand_id and
 * CBrandDataSyncHelper does not list it as brand-free. Request tables carry one row per table
 * name; rows that are rejected or need nothing are deleted, and AcceptChanges drops them before
 * the table is serialized back through Vdata.
 */
namespace Albelia.PartPlatform.Services 
{
    using System;
    using System.Collections.Generic;
    using System.Text;
    using System.Text.RegularExpressions;
    using quaveTia.Common.Services;
    using quaveTia.Common;

    using quaveTia.Common.Data;
    using System.Data.OleDb;
    using System.Data;
    using System.Data.Common;
    using System.Data.SqlClient;

    /// <summary>
    /// 服务基类，其它表同步逻辑配置
    /// </summary>
    public abstract class CBaseBrandDataSubscribeService : CDataSubscribeManager
    {
        public CBaseBrandDataSubscribeService()
            : base()
        { }

        /// <summary>
        /// Base disposal runs first, then Clear; Clear has an empty body, so this override only
        /// forwards to the base.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            Clear();
        }

        /// <summary>
        /// 释放暂用的内存
        /// </summary>
        public void Clear()
        {
        }

        /// <summary>
        /// The helper decides which tables hold rows shared by all brands; those are queried
        /// without an m_brand_id filter even when the column exists.
        /// </summary>
        protected bool IsWithoutBrandID(string ATableName)
        {
            return CBrandDataSyncHelper.IsWithoutBrandID(ATableName);
        }

        /// <summary>
        /// 表名或字段名只允许由字母、数字和下划线组成，防止拼接到SQL中被注入
        /// </summary>
        /// <param name="AName"></param>
        /// <returns></returns>
        protected static bool IsSafeSqlName(string AName)
        {
            // Null or empty names fail. In .NET \w matches letters, digits and underscore (Unicode
            // letters included), so "T_Brand_Milestone" passes while "T x" or "a;b" fail.
            return !string.IsNullOrEmpty(AName) && Regex.IsMatch(AName, @"^\w+$");
        }

        /// <summary>
        /// ：【基础数据品牌同步设计文档.doc】中 表名_里程碑表(项目：T_Brand_Milestone)
        /// 客户端将要同步数据的里程碑保存在本地
        /// </summary>
        /// <returns></returns>
        protected ExDataTable CreateBrandVersionTable()
        {
            // A new helper is built per call; the milestone table layout comes entirely from it.
            CBrandDataSyncHelper lBrandDataSH = new CBrandDataSyncHelper();
            return lBrandDataSH.CreateBrandVersionTable();
        }

        /// <summary>
        /// 查询里程碑表中一条品牌数据
        /// </summary>
        /// <param name="ABrandID"></param>
        /// <param name="ARequestTableData"></param>
        /// <returns></returns>
        public virtual ExDataSet GetBrandVersion(string ABrandID, ref byte[] ARequestTableData)
        {
            // The result holds the milestone table first and the request table second, and stays
            // empty when the select finds nothing. ARequestTableData is passed by ref but is
            // neither read nor assigned here.
            ExDataSet lDataSet = new ExDataSet();
            using (IDataAccess lDataSvc = this.DataSvc)
            {
                ExDataTable lBrandTable = null;
                // Positional placeholder; the single parameter created next supplies the brand ID.
                string lWhereSql = string.Format("{0} = ?", "m_brand_id");
                System.Data.IDataParameter[] lDBParams = null;
                this.DataSvc.CreateDBParameters(1, out lDBParams);
                lDBParams[0].Value = ABrandID;
                //里程碑表只返回品牌里程碑表结构.
                if (this.DataSvc.Select("T_Brand_Milestone", "*", lWhereSql, out lBrandTable, lDBParams) > 0)
                {
                    // The request table is built and filled with sync points only after the
                    // milestone select returns a positive result.
                    lDataSet.Tables.Add(lBrandTable);

                    //			 * ：【基础数据品牌同步设计文档.doc】中 表名_请求表(项目：RequestTable)
                    ExDataTable lRequestTable = this.GetSyncRequestTable();
                    //填充品牌数据。
                    GetLocalTableLastTime(ABrandID, ref lRequestTable);
                    lDataSet.Tables.Add(lRequestTable);
                }
            }
            return lDataSet;
        }

        /// <summary>
        /// 获取ARequestTable中每张本地表的同步点,并更新 ARequestTable相应数据
        /// "byte[]ARequestTableData流转化为ExDataTable"
        /// </summary>
        /// <param name="ARequestTable"></param>
        public virtual void GetLocalTableLastTime(string ABrandID, ref ExDataTable ARequestTable)
        {
            // CheckMethodParameters takes an object array, so the request table is wrapped; the
            // whole body runs only when that check passes.
            object[] lParam = new object[1];
            lParam[0] = ARequestTable;

            if (CCommonOperation.CheckMethodParameters(lParam))
            {
                using (IDataAccess lDataSvc = this.DataSvc)
                {
                    // A "SchemaInfo" property holds a serialized data set of table schemas sent by
                    // the caller; each schema is checked with CheckTableSchemaBySync before any
                    // max-row-version query below reads those tables.
                    if (ARequestTable.FindProperty("SchemaInfo"))
                    {
                        ExDataSet lNewTables = ExDataSet.SetData(ARequestTable.GetDataPropertyValue("SchemaInfo"));
                        foreach (ExDataTable lTableData in lNewTables.Tables)
                        {
                            //CheckTableSchemaByAdd 旧服务器接口名称不用修改
                            this.DataSvc.CheckTableSchemaBySync(lTableData, ref m_ErrorObj);
                        }
                    }
                    string lSqlStr = string.Empty;
                    foreach (DataRow lRow in ARequestTable.Rows)
                    {
                        // Each request row names one table; its sync point is written back into
                        // the same row.
                        string lTableName = lRow[TDataRequestTableField.Name].ToString();
                        // A rejected name is deleted and skipped, so it never reaches the SQL text
                        // and is not returned.
                        if (!IsSafeSqlName(lTableName))
                        {
                            lRow.Delete();
                            continue;
                        }
                        //允许客户端发送一些没有在服务器创建的表名
                        ExDataTable lSchemaTable = null;
                        // The name may not exist on this server; the lookup result only decides
                        // whether m_brand_id filtering applies.
                        this.DataSvc.GetSpecifyTableSchemaInfo(lTableName, out lSchemaTable);

                        System.Data.IDataParameter[] lDBParams = null;
                        // Three cases: brand column present and table not brand-free gives a query
                        // filtered by the brand ID; brand-free tables and tables without the
                        // column give the whole-table maximum with no parameters.
                        if (IsExistsBrand(lSchemaTable))
                        {
                            if (IsWithoutBrandID(lTableName))
                            {
                                lSqlStr = string.Format("select max(m_row_version) as m_lasttime from {0} ", lTableName);
                                lDBParams = null;
                            }
                            else
                            {
                                lSqlStr = string.Format("select max(m_row_version) as m_lasttime from {0} where (m_brand_id = ?)", lTableName);
                                this.DataSvc.CreateDBParameters(1, out lDBParams);
                                lDBParams[0].Value = ABrandID;
                            }
                        }
                        else
                        {
                            lSqlStr = string.Format("select max(m_row_version) as m_lasttime from {0} ", lTableName);
                        }
                        DataTable lMaxTime = null;
                        // A result of zero or less (no rows or a failed query, e.g. for a table
                        // the server lacks) sends the row to the delete branch.
                        long v = this.DataSvc.GetDataTable(lSqlStr, ref lMaxTime, ref m_ErrorObj, lDBParams);

                        if (v > 0)
                        {
                            DataRow lDataRow = lMaxTime.Rows[0];
                            // Example: max(m_row_version) of 120 stores 120 in LastRowVersion;
                            // AcceptChanges on the row keeps the edit from staying pending.
                            lRow[TDataRequestTableField.LastRowVersion] = ExConvert.ToInt64(lDataRow["m_lasttime"]);
                            lRow.AcceptChanges();
                        }
                        else
                        {
                            // Tables with no readable sync point are dropped from the reply.
                            lRow.Delete();
                        }
                    }
                    // Commits the deletions so only rows with a computed sync point remain.
                    ARequestTable.AcceptChanges();
                }
            }
        }

        /// <summary>
        /// 获取各张本地表的同步点
        /// "byte[]ARequestTableData流转化为ExDataTable"
        /// 如果ARequestTableData==null，取服务器全部的品牌数据。
        /// </summary>
        /// <param name="ABrandID"></param>
        /// <param name="ADBInfo"></param>
        /// <param name="ARequestTableData"></param>
        public virtual void GetLocalTableLastTime(string ABrandID, CDBInfo ADBInfo, ref byte[] ARequestTableData)
        {
            // Byte-array form of the overload above: the bytes go into an ExDataTable through
            // Vdata, are processed, and the serialized result replaces the caller's array. ADBInfo
            // is not read.
            object[] lParam = new object[1];
            lParam[0] = ARequestTableData;

            if (CCommonOperation.CheckMethodParameters(lParam))
            {
                using (IDataAccess lDataSvc = this.DataSvc)
                {
                    ExDataTable lRequestTable = new ExDataTable();
                    lRequestTable.Vdata = ARequestTableData;
                    GetLocalTableLastTime(ABrandID, ref lRequestTable);

                    // Only reached when CheckMethodParameters passes; otherwise the caller's array
                    // is left as it was.
                    ARequestTableData = lRequestTable.Vdata;
                }
            }
        }

        /// <summary>
        /// 表不具有品牌ID字段，取表T_XXX的最大行版本号。
        /// 表具有品牌ID字段，取指定品牌的最大行版本号。
        /// </summary>
        /// <param name="ATableName"></param>
        /// <returns></returns>
        public virtual long GetMaxRowversion(string ABrandID, string ATableName)
        {
            // Returns 0 when the name is rejected or the query yields no row.
            long lMaxRowversion = 0;
            string lSql = string.Empty;
            System.Data.IDataParameter[] lDBParams = null;
            if (!IsSafeSqlName(ATableName))
            {
                return lMaxRowversion;
            }

            //在原始插入数值之前，用辅助属性_Rowversion的值替换行版本号 
            ExDataTable lSchemaTable = null;
            this.DataSvc.GetSpecifyTableSchemaInfo(ATableName, out lSchemaTable);
            // The column to aggregate comes from the table's schema through GetRowVerColName, not
            // from a fixed name.
            string lRowVerColName = GetRowVerColName(lSchemaTable);

            if (IsExistsBrand(lSchemaTable))
            {
                if (IsWithoutBrandID(ATableName))
                {
                    // Example: a brand-free table T gives "select max(col + 0) as m_row_version
                    // from T " with no parameters.
                    lSql = string.Format("select max({0} + 0) as m_row_version from {1} ", lRowVerColName, ATableName);
                    lDBParams = null;
                }
                else
                {
                    // For a brand-scoped table and brand B1 the same query gets "where (m_brand_id
                    // = ?)" with ? bound to B1.
                    lSql = string.Format("select max({0} + 0) as m_row_version from {1} where (m_brand_id = ?)", lRowVerColName, ATableName);
                    this.DataSvc.CreateDBParameters(1, out lDBParams);
                    lDBParams[0].Value = ABrandID;
                }
            }
            else
            {
                lSql = string.Format("select  max({0} + 0) as m_row_version from {1}", lRowVerColName, ATableName);
                lDBParams = null;
            }

            DataTable lDataTable = null;
            if (this.DataSvc.GetDataTable(lSql, ref lDataTable, lDBParams) > 0 && lDataTable != null && lDataTable.Rows.Count > 0)
            {
                // Reads the alias set in every branch above.
                lMaxRowversion = ExConvert.ToInt64(lDataTable.Rows[0]["m_row_version"]);
            }

            return lMaxRowversion;
        }

        /// <summary>
        /// 判断表中是否包含m_brand_id
        /// </summary>
        /// <param name="ATable"></param>
        /// <returns></returns>
        public bool IsExistsBrand(DataTable ATable)
        {
            // The check runs against the schema table returned by GetSpecifyTableSchemaInfo, not
            // against data rows.
            return IsExistsFieldName(ATable, "m_brand_id");
        }

        /// <summary>
        /// ARequestTableData:服务器返回T_XXXX schema信息
        /// </summary>
        /// <param name="ARequestTableData"></param>
        public virtual void GetLocalTableLastTime(ref byte[] ARequestTableData)
        {
            // Expects a serialized data set with a "T_Brand_Milestone" table and a request table
            // named after the brand ID. The ref array is cleared at once, so every early exit
            // returns null.
            ExDataSet lExDataSet = ExDataSet.SetData(ARequestTableData);
            ARequestTableData = null;

            if (lExDataSet != null && lExDataSet.Tables.Count > 0
                && lExDataSet.Tables.Contains("T_Brand_Milestone"))
            {
                ExDataTable lMilestone = (ExDataTable)lExDataSet.Tables["T_Brand_Milestone"];
                if (lMilestone != null && lMilestone.Rows.Count > 0)
                {
                    string[] lPkStr = { "m_brand_id" };
                    // The milestone table is keyed by brand ID before its first row is read.
                    this.SetPrimaryKey(lMilestone, lPkStr);

                    //第一行是品牌ID。
                    string lBrandID = lMilestone.Rows[0]["m_brand_id"].ToString();

                    byte[] lMilestoneSchemaData = null;
                    //创建表，如果需要的话
                    if (lMilestone.FindProperty("SchemaInfo"))
                    {
                        // Schemas carried in the milestone's "SchemaInfo" property are applied
                        // before the request table is recomputed, so later max-row-version queries
                        // can read those tables.
                        lMilestoneSchemaData = lMilestone.GetDataPropertyValue("SchemaInfo");
                        ExDataSet lMilestoneSchema = ExDataSet.SetData(lMilestoneSchemaData);
                        if (lMilestoneSchema != null)
                        {
                            foreach (ExDataTable lTableData in lMilestoneSchema.Tables)
                            {
                                this.DataSvc.CheckTableSchemaBySync(lTableData);
                            }
                        }
                        //清空，不能再参与传输了。
                        lMilestone.RemoveProperty("SchemaInfo");
                    }

                    //取请求表，并重计算
                    {
                        // Example: tables "T_Brand_Milestone" (first row m_brand_id = B1) and "B1"
                        // make "B1" the request table.
                        if (lExDataSet.Tables.Contains(lBrandID))
                        {
                            ExDataTable lRequestTable = (ExDataTable)lExDataSet.Tables[lBrandID];
                            CreateRequestTable(lBrandID, ref lRequestTable);
                            if (lRequestTable != null)
                            {
                                // The whole data set, milestone included, is serialized back, not
                                // just the request table.
                                ARequestTableData = lExDataSet.Vdata;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Compares the server's max row version with the client's ProviderMaxRowVersion per table.
        /// Example: server 130, client 120 sets LastRowVersion to 130; server 120, client 120
        /// deletes the row. A rejected name yields 0 from GetMaxRowversion, so it is deleted when
        /// the client also reports 0.
        /// </summary>
        protected virtual void CreateRequestTable(string ABrandID, ref ExDataTable ATable)
        {
            if (ATable != null && ATable.Rows.Count > 0)
            {
                foreach (DataRow lRow in ATable.Rows)
                {
                    string lTableName = lRow[TDataRequestTableField.Name].ToString();
                    //更新服务器的最大行版本号
                    long lMaxRowversion = GetMaxRowversion(ABrandID, lTableName);
                    //客户端最大行版本号.
                    long lMyMaxRowVersion = ExConvert.ToInt64(lRow[TDataRequestTableField.ProviderMaxRowVersion]);
                    if (lMaxRowversion == lMyMaxRowVersion)
                    {
                        lRow.Delete();
                    }
                    else
                    {
                        lRow[TDataRequestTableField.LastRowVersion] = lMaxRowversion;
                    }
                }
                // Commits the deletions so only tables that differ stay in the request table.
                ATable.AcceptChanges();
            }
        }

        /// <summary>
        /// Writes every row of ATable into the database table of the same name, one statement per
        /// row, choosing insert or update with IsNew. The result reflects the last statement run:
        /// the loop stops at the first statement that affects nothing, and an empty table returns
        /// false.
        /// </summary>
        public override bool UpdateSpecifityTable(ExDataTable ATable, ref byte[] ARequestTableData)
        {
            bool bResult = false;
            long lSyncID = 0;

            // Loads m_ErrorObj before the statements below pass it to DataSvc.
            this.GetErrorObj(ref this.m_ErrorObj);
            StringBuilder lInsSql = new StringBuilder();//insert
            StringBuilder lInsValue = new StringBuilder();//value
            List<IDataParameter> lParams = new List<IDataParameter>();
            string sSql = string.Empty;

            // Any rejected table or column name returns false before a single row is written.
            if (!IsSafeSqlName(ATable.TableName))
            {
                return bResult;
            }
            foreach (DataColumn lColumn in ATable.Columns)
            {
                if (!IsSafeSqlName(lColumn.ColumnName))
                {
                    return bResult;
                }
            }

            string lPkCol = string.Empty;
            // The "PK" property names the incoming column that carries the sync ID; in SQL that
            // column is always written as m_sync_id.
            if (ATable.FindProperty("PK"))
            {
                byte[] lPkBytes = ATable.GetDataPropertyValue("PK");
                lPkCol = StringHelper.ToString(lPkBytes);
            }

            for (int i = 0; i < ATable.Rows.Count; i++)
            {
                lParams.Clear();

                DataRow lRow = ATable.Rows[i];
                lSyncID = ExConvert.ToInt64(lRow[lPkCol]);
                // The builders are reused, so both are emptied for each row.
                lInsSql.Remove(0, lInsSql.Length);
                lInsValue.Remove(0, lInsValue.Length);

                if (ATable.Columns.Contains(GlobalNameDef.RecStateColName))
                {
                    int recState = ExConvert.ToInt32(lRow[GlobalNameDef.RecStateColName]);
                }
                // Insert versus update is decided per row by a count query on m_sync_id.
                bool bIsNew = IsNew(ATable.TableName, lSyncID, lRow);

                for (int j = 0; j < ATable.Columns.Count; j++)
                {
                    string strColName = ATable.Columns[j].ColumnName;

                    if (bIsNew)
                    {
                        // Insert branch: the key column is renamed to m_sync_id while its value is
                        // still read from the incoming key column.
                        if (CCommonOperation.StringEquals(strColName, lPkCol))
                        {
                            lInsSql.Append("m_sync_id");
                            DbParameter lParam = new OleDbParameter();
                            lParam.DbType = CCommonOperation.GetDBParamType(ATable.Columns[j].DataType);
                            lParam.Value = lRow[lPkCol];
                            lParams.Add(lParam);

                            lInsValue.Append("?");
                            // A comma follows every column except the last, e.g. "m_sync_id,name"
                            // and "?,?".
                            if (j < ATable.Columns.Count - 1)
                            {
                                lInsSql.Append(",");
                                lInsValue.Append(",");
                            }
                        }
                        else
                        {
                            lInsSql.Append(strColName);
                            DbParameter lParam = new OleDbParameter();
                            lParams.Add(lParam);
                            lParam.DbType = CCommonOperation.GetDBParamType(ATable.Columns[j].DataType);
                            lParam.Value = lRow[j];

                            lInsValue.Append("?");
                            if (j < ATable.Columns.Count - 1)
                            {
                                lInsSql.Append(",");
                                lInsValue.Append(",");
                            }
                        }
                    }
                    else
                    {
                        if (CCommonOperation.StringEquals(strColName, lPkCol))
                        {
                            // Update branch: each column becomes "col = ?"; lInsValue is also
                            // appended to but is not used in the update text.
                            lInsSql.Append("m_sync_id = ?");
                            DbParameter lParam = new OleDbParameter();
                            lParams.Add(lParam);
                            lParam.Value = lRow[lPkCol];

                            if (j < ATable.Columns.Count - 1)
                            {
                                lInsSql.Append(",");
                                lInsValue.Append(",");
                            }
                        }
                        else
                        {
                            lInsSql.Append(strColName + " = ?");
                            DbParameter lParam = new OleDbParameter();
                            lParams.Add(lParam);
                            lParam.DbType = CCommonOperation.GetDBParamType(ATable.Columns[j].DataType);
                            lParam.Value = lRow[j];

                            if (j < ATable.Columns.Count - 1)
                            {
                                lInsSql.Append(",");
                                lInsValue.Append(",");
                            }
                        }
                    }
                }

                if (bIsNew)//insert
                {
                    // Example: columns (id, name) with PK "id" give "insert into T(m_sync_id,name)
                    // values(?,?) ".
                    sSql = String.Format("insert into {0}({1}) values({2}) ", ATable.TableName, lInsSql.ToString(), lInsValue.ToString());
                }
                else//update,没有检查版本号
                {
                    // OleDb markers are positional, so parameters must follow text order: the set
                    // values in column order, then the sync ID for the where clause, then the
                    // brand ID.
                    sSql = string.Format("update {0} set {1} where (m_sync_id = ?) ", ATable.TableName, lInsSql.ToString());

                    DbParameter lParam = new OleDbParameter();
                    lParam.Value = lSyncID;
                    lParams.Add(lParam);
                    ExDataTable lSchemaTable = null;
                    this.DataSvc.GetSpecifyTableSchemaInfo(ATable.TableName, out lSchemaTable);

                    // The brand filter is appended only for tables that have m_brand_id and are
                    // not brand-free, matching the rule in IsNew.
                    if (IsExistsBrand(lSchemaTable) && !IsWithoutBrandID(ATable.TableName))
                    {
                        sSql += " and (m_brand_id = ?)";
                        lParam = new OleDbParameter();
                        lParam.Value = lRow["m_brand_id"];
                        lParams.Add(lParam);
                    }
                }
                long lValue = 0;
                bResult = (this.DataSvc.Execute(sSql, out lValue, ref m_ErrorObj, lParams.ToArray()) > 0);
                if (!bResult)
                {
                    break;
                }
            }
            return bResult;
        }

        /// <summary>
        /// Returns true only when the count query runs and finds no row with this m_sync_id (and
        /// this row's m_brand_id for brand-scoped tables). A rejected name or a query result of
        /// zero or less gives false, which the caller treats as an update.
        /// </summary>
        protected bool IsNew(string ATableName, long ASyncID, DataRow ARow)
        {
            bool lIsNew = false;
            if (!IsSafeSqlName(ATableName))
            {
                return lIsNew;
            }

            string lSql = string.Format("select count(1) as m_count from {0} where m_sync_id = ?", ATableName);
            List<IDataParameter> lParams = new List<IDataParameter>();
            IDataParameter lParam = null;
            lParam = new OleDbParameter();
            lParam.Value = ASyncID;
            lParams.Add(lParam);

            ExDataTable lSchemaTable = null;
            this.DataSvc.GetSpecifyTableSchemaInfo(ATableName, out lSchemaTable);
            if (IsExistsBrand(lSchemaTable) && !IsWithoutBrandID(ATableName))
            {
                lSql += " and (m_brand_id = ?)";
                lParam = new OleDbParameter();
                // The brand value comes from the incoming row, so brand-scoped tables need an
                // m_brand_id column in the data.
                lParam.Value = ARow["m_brand_id"];
                lParams.Add(lParam);
            }


            DataTable lDataTable = null;
            lIsNew = this.DataSvc.GetDataTable(lSql, ref lDataTable, ref m_ErrorObj, lParams.ToArray()) > 0;

            if (lIsNew && lDataTable.Rows.Count > 0)
            {
                DataRow lDataRow = lDataTable.Rows[0];
                // Example: a count of 1 means the row exists and gives false; 0 gives true.
                int lCount = ExConvert.ToInt32(lDataRow["m_count"]);
                if (lCount > 0)
                {
                    lIsNew = false;
                }
                else
                {
                    lIsNew = true;
                }
            }

            return lIsNew;
        }
    }
}
