/*
 * Implements data access over an OleDb connection to a SQL Server database. It runs text commands
 * and queries with positional ? parameters, keeps one transaction at a time and reads table and
 * column schema from the SQL Server system catalogs. It also creates or alters tables so a target
 * database matches a schema table that came from another database. Many operations come in pairs:
 * the plain form may throw, and the form taking ref IErrorMsg catches exceptions and records them
 * through the error manager. Schema work flows from CheckTableSchema or CheckTableSchemaBySync
 * into GetSpecifyTableSchemaInfo, then into CreateTable* or UpdateTableSchema*, which send DDL
 * through Execute, and SyncData adds a row copy step through UpdateData.
 */
namespace quaveTia.Common.Data
{
    using System;
    using System.Data;
    using System.Data.Common;
    using System.Data.OleDb;
    using System.Runtime.CompilerServices;
    using System.Text;
    using System.Threading;

    /// <summary>
    /// Schema rows handled here carry the columns produced by the catalog query in GetDbInfo:
    /// TableName, FieldName, PrimaryKey, IsIdentity, Type, TypeSize (byte length), Length
    /// (precision) and XsWidth (scale). A schema table also carries a DataSource property that
    /// holds the source EDatabaseName as the four BitConverter bytes of an int. Methods returning
    /// long use 1 for success and -1 for failure, and callers test for a value greater than zero.
    /// </summary>
    [Serializable]
    public class SQLDataAccess : CBaseDataSvc, IDataAccess, IDisposable, ISequenceManager
    {
        /// <summary>
        /// Holds the transaction opened by BeginTrans; CommitAndReserveService, CancelTrans and
        /// Dispose clear it to null. Execute attaches it to every command, and GetDataTable
        /// attaches it only when it is set, so reads issued while a transaction is open run inside
        /// that transaction.
        /// </summary>
        private IDbTransaction m_DBTrans;
        /// <summary>
        /// Static lock shared by every instance, so connection setup in InitDataServices runs for
        /// one instance at a time across the process.
        /// </summary>
        private static readonly object m_Obj = new object();
        /// <summary>
        /// Set to false by the identity form of UpdateFieldSchema after it alters a column; no
        /// other method here assigns it.
        /// </summary>
        private bool m_IsLoadSchemaInfo;
        private ExDataSet m_SchemaSet;

        /// <summary>
        /// Stores the app name and the supplied connection info, forces transactions and logging
        /// on, and takes read-only from the argument. The connection is opened at once only when
        /// the base class reports a non-empty connection string, and a failure to connect is
        /// reported through AErrorObj.
        /// </summary>
        public SQLDataAccess(string AAppName, CDBInfo ADBInfo, bool AIsReadOnly, ref IErrorMsg AErrorObj, CHelperContainer AHelperContainer) : base(ADBInfo, AHelperContainer)
        {
            this.m_AppName = AAppName;
            this.m_DBInfo = ADBInfo;
            this.m_DBInfo.ReadOnly = AIsReadOnly;
            this.m_DBInfo.IsEnableTrans = true;
            this.m_DBInfo.IsHasLog = true;
            if (!string.IsNullOrEmpty(base.ConnectionString))
            {
                this.InitDataServices(ref AErrorObj);
            }
        }

        /// <summary>
        /// Keeps the ReadOnly, IsEnableTrans and IsHasLog settings already present on ADBInfo. The
        /// connection is opened through the overload without an error object, so a failed Open is
        /// only written to the error log and leaves the instance unconnected.
        /// </summary>
        public SQLDataAccess(CDBInfo ADBInfo, CHelperContainer AHelperContainer) : base(ADBInfo, AHelperContainer)
        {
            if (!string.IsNullOrEmpty(base.ConnectionString))
            {
                this.InitDataServices();
            }
        }

        /// <summary>
        /// This constructor does not pass connection info to the base class, so the helper
        /// container, error manager and log manager are wired up here by hand before anything can
        /// log. The connection info is built from AConnectionString alone; transactions and logging
        /// are forced on, and ReadOnly follows p_IsReadOnly.
        /// </summary>
        public SQLDataAccess(string AAppName, string ACatalog, string AConnectionString, EDatabaseName p_CurrDataBase, bool p_IsReadOnly, ref IErrorMsg p_ErrorObj, CHelperContainer AHelperContainer)
        {
            this.m_HelperContainer = AHelperContainer;
            this.m_ErrorManager = this.m_HelperContainer.ErrorManager;
            this.m_LogManager = this.m_HelperContainer.LogManager;
            this.m_DBInfo = CDBInfo.CreateInstance(AConnectionString);
            this.m_AppName = AAppName;
            this.m_DBInfo.ReadOnly = p_IsReadOnly;
            this.m_DBInfo.IsEnableTrans = true;
            this.m_DBInfo.IsHasLog = true;
            if (!string.IsNullOrEmpty(base.ConnectionString))
            {
                this.InitDataServices(ref p_ErrorObj);
            }
        }

        /// <summary>
        /// Wraps AddColumn so that an exception from building or running the ALTER TABLE is
        /// recorded in AErrorObj under Error_SysException, and the call returns false.
        /// </summary>
        private bool AddColumn(DataRow ASourceSchema, EDatabaseName ASourceDBName, ref IErrorMsg AErrorObj)
        {
            bool flag = false;
            try
            {
                flag = this.AddColumn(ASourceSchema, ASourceDBName);
            }
            catch (Exception exception)
            {
                flag = false;
                base.m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", exception.Message, exception, ref AErrorObj);
            }
            return flag;
        }

        /// <summary>
        /// Adds one column, described by a schema row, to an existing table. An identity row always
        /// becomes int IDENTITY(1,1) PRIMARY KEY, whatever its Type. Any other row becomes its Type
        /// as converted by ConvertTypeAndLength from TypeSize and XsWidth for the source database.
        /// For example, TableName Orders with FieldName Note gives alter table [Orders] add [Note]
        /// followed by the converted type text. Unlike UpdateFieldSchema, this method uses TypeSize
        /// even when a scale is present.
        /// </summary>
        private bool AddColumn(DataRow ASourceSchema, EDatabaseName ASourceDBName)
        {
            bool flag = false;
            long lRowsAffected = 0L;
            StringBuilder builder = new StringBuilder();
            string tableName = ASourceSchema["TableName"].ToString();
            string fieldName = ASourceSchema["FieldName"].ToString();
            string type = ASourceSchema["Type"].ToString();
            int length = ExConvert.ToInt32(ASourceSchema["TypeSize"]);
            bool isIdentity = ExConvert.ToBoolean(ASourceSchema["IsIdentity"]);
            int scale = ExConvert.ToInt32(ASourceSchema[SchemaTableFieldDefine.XsWidth]);
            if (isIdentity)
            {
                builder.Append("alter table " + this.QuoteIdentifier(tableName) + " add " + this.QuoteIdentifier(fieldName) + " int IDENTITY(1,1)  PRIMARY KEY ");
            }
            else
            {
                builder.Append("alter table " + this.QuoteIdentifier(tableName) + " add " + this.QuoteIdentifier(fieldName) + " " + this.ConvertTypeAndLength(type, length, scale, ASourceDBName));
            }
            // Success comes from Execute's own return, which is 1 once the statement ran, not from
            // the affected row count, so DDL that reports no affected rows still counts as
            // success.
            flag = this.Execute(builder.ToString(), out lRowsAffected, null) > 0L;
            return flag;
        }

        protected bool CreateTable(string ATableName, DataColumnCollection ATableSchema, ref IErrorMsg AErrorObj)
        {
            return false;
        }

        /// <summary>
        /// Builds and runs one CREATE TABLE from a schema table in which each row describes a
        /// column, adding the sync bookkeeping columns. Rows.Find for m_time and m_sync_id needs a
        /// primary key on the field-name column. When none is set, the column looked up as
        /// fieldname is used, which DataColumnCollection resolves case-insensitively to FieldName
        /// when there is no exact match. An empty schema table produces no SQL and returns false.
        /// </summary>
        protected bool CreateTableBySync(ExDataTable ASourceTableSchema)
        {
            bool flag = false;
            byte[] dataPropertyValue = ASourceTableSchema.GetDataPropertyValue("DataSource");
            // Source database kind, written by GetDbInfo or GetSpecifyTableSchemaInfo as the bytes
            // of an int. It selects how ConvertTypeAndLength maps the Type names.
            EDatabaseName name = (EDatabaseName)BitConverter.ToInt32(dataPropertyValue, 0);
            if ((ASourceTableSchema != null) && (ASourceTableSchema.Rows.Count > 0))
            {
                DataColumn[] columnArray;
                if ((ASourceTableSchema.PrimaryKey == null) || (ASourceTableSchema.PrimaryKey.Length == 0))
                {
                    columnArray = new DataColumn[] { ASourceTableSchema.Columns["fieldname"] };
                    ASourceTableSchema.PrimaryKey = columnArray;
                }
                string tableName = ASourceTableSchema.TableName;
                StringBuilder builder = new StringBuilder();
                // For rows id (identity, primary key), Name and m_time, the loop builds create
                // table [T] ([id] int IDENTITY(1,1) PRIMARY KEY, m_sync_id X , [Name] Y, [m_time]
                // Z, m_row_version W ). Each of X, Y, Z and W is the text ConvertTypeAndLength
                // returns for that column.
                builder.Append("create table " + this.QuoteIdentifier(tableName) + " (");
                for (int i = 0; i < ASourceTableSchema.Rows.Count; i++)
                {
                    DataRow row = ASourceTableSchema.Rows[i];
                    string fieldName = row["FieldName"].ToString();
                    string type = string.Empty;
                    int size = ExConvert.ToInt32(row["TypeSize"]);
                    bool isIdentity = ExConvert.ToBoolean(row["IsIdentity"]);
                    bool isPrimaryKey = ExConvert.ToBoolean(row["PRIMARYKEY"]);
                    int scale = ExConvert.ToInt32(row[SchemaTableFieldDefine.XsWidth]);
                    type = row["Type"].ToString();
                    // An m_time column is emitted with its own type and is always followed by
                    // m_row_version typed as Bigint. ConvertTypeAndLength still receives m_time's
                    // TypeSize and XsWidth for that second column. PRIMARY KEY is never appended
                    // in this branch, and the comma added after the branch separates m_row_version
                    // from the next column.
                    if (CCommonOperation.StringEquals(fieldName, "m_time"))
                    {
                        builder.Append(this.QuoteIdentifier(fieldName) + " " + this.ConvertTypeAndLength(type, size, scale, name));
                        builder.Append(", ");
                        fieldName = "m_row_version";
                        type = "Bigint";
                        builder.Append("m_row_version " + this.ConvertTypeAndLength(type, size, scale, name) + " ");
                    }
                    else if (isIdentity)
                    {
                        // Identity columns are always created as int, whatever their Type. When
                        // the schema contains m_time but no m_sync_id, an m_sync_id column is
                        // placed right after the identity column, typed from the identity row's
                        // original Type, size and scale.
                        builder.Append(this.QuoteIdentifier(fieldName) + " int IDENTITY(1,1)");
                        if (isPrimaryKey)
                        {
                            builder.Append(" PRIMARY KEY");
                        }
                        DataRow timeRow = ASourceTableSchema.Rows.Find("m_time");
                        if (timeRow != null)
                        {
                            DataRow syncIdRow = ASourceTableSchema.Rows.Find("m_sync_id");
                            if (syncIdRow == null)
                            {
                                builder.Append(", ");
                                builder.Append("m_sync_id " + this.ConvertTypeAndLength(type, size, scale, name) + " ");
                            }
                        }
                    }
                    else
                    {
                        builder.Append(this.QuoteIdentifier(fieldName) + " " + this.ConvertTypeAndLength(type, size, scale, name));
                        if (isPrimaryKey)
                        {
                            builder.Append(" PRIMARY KEY");
                        }
                    }
                    // Separators go between rows by index, so the last column gets none and the
                    // closing parenthesis follows it directly.
                    if (i < (ASourceTableSchema.Rows.Count - 1))
                    {
                        builder.Append(", ");
                    }
                }
                builder.Append(")");
                long lRowsAffected = 0L;
                flag = this.Execute(builder.ToString(), out lRowsAffected, null) > 0L;
            }
            return flag;
        }

        /// <summary>
        /// Same as CreateTableBySync, except that any exception is recorded in AErrorObj and the
        /// call returns false.
        /// </summary>
        protected bool CreateTableBySync(ExDataTable ASourceTableSchema, ref IErrorMsg AErrorObj)
        {
            bool flag = false;
            try
            {
                flag = this.CreateTableBySync(ASourceTableSchema);
            }
            catch (Exception exception)
            {
                flag = false;
                base.m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", exception.Message, exception, ref AErrorObj);
            }
            return flag;
        }

        /// <summary>
        /// Builds CREATE TABLE from the schema rows as they are. It adds no m_sync_id or
        /// m_row_version column and gives m_time no special handling. Identity rows become int
        /// IDENTITY(1,1), and PRIMARY KEY follows any row flagged PrimaryKey, identity or not. For
        /// rows id (identity, primary key) and Name, the text is create table [T] ([id] int
        /// IDENTITY(1,1) PRIMARY KEY, [Name] Y), where Y comes from ConvertTypeAndLength.
        /// </summary>
        protected bool CreateTableWithoutSync(ExDataTable ASourceTableSchema)
        {
            bool flag = false;
            byte[] dataPropertyValue = ASourceTableSchema.GetDataPropertyValue("DataSource");
            EDatabaseName name = (EDatabaseName)BitConverter.ToInt32(dataPropertyValue, 0);
            if ((ASourceTableSchema != null) && (ASourceTableSchema.Rows.Count > 0))
            {
                DataColumn[] columnArray;
                if ((ASourceTableSchema.PrimaryKey == null) || (ASourceTableSchema.PrimaryKey.Length == 0))
                {
                    columnArray = new DataColumn[] { ASourceTableSchema.Columns["fieldname"] };
                    ASourceTableSchema.PrimaryKey = columnArray;
                }
                string tableName = ASourceTableSchema.TableName;
                StringBuilder builder = new StringBuilder();
                builder.Append("create table " + this.QuoteIdentifier(tableName) + " (");
                for (int i = 0; i < ASourceTableSchema.Rows.Count; i++)
                {
                    DataRow row = ASourceTableSchema.Rows[i];
                    string fieldName = row["FieldName"].ToString();
                    string type = string.Empty;
                    int size = ExConvert.ToInt32(row["TypeSize"]);
                    bool isIdentity = ExConvert.ToBoolean(row["IsIdentity"]);
                    bool isPrimaryKey = ExConvert.ToBoolean(row["PRIMARYKEY"]);
                    int scale = ExConvert.ToInt32(row[SchemaTableFieldDefine.XsWidth]);
                    type = row["Type"].ToString();
                    if (isIdentity)
                    {
                        builder.Append(this.QuoteIdentifier(fieldName) + " int IDENTITY(1,1)");
                    }
                    else
                    {
                        builder.Append(this.QuoteIdentifier(fieldName) + " " + this.ConvertTypeAndLength(type, size, scale, name));
                    }
                    if (isPrimaryKey)
                    {
                        builder.Append(" PRIMARY KEY");
                    }
                    if (i < (ASourceTableSchema.Rows.Count - 1))
                    {
                        builder.Append(", ");
                    }
                }
                builder.Append(")");
                long lRowsAffected = 0L;
                flag = this.Execute(builder.ToString(), out lRowsAffected, null) > 0L;
            }
            return flag;
        }

        /// <summary>
        /// Same as CreateTableWithoutSync, except that an exception becomes an Error_SysException
        /// entry in AErrorObj and a false result.
        /// </summary>
        protected bool CreateTableWithoutSync(ExDataTable ASourceTableSchema, ref IErrorMsg AErrorObj)
        {
            bool flag = false;
            try
            {
                flag = this.CreateTableWithoutSync(ASourceTableSchema);
            }
            catch (Exception exception)
            {
                flag = false;
                base.m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", exception.Message, exception, ref AErrorObj);
            }
            return flag;
        }

        /// <summary>
        /// Delegates to CheckDataBaseAndCreate, so an existing database is left as it is and still
        /// reports true.
        /// </summary>
        public bool CreateDataBase(string ADataCatalog)
        {
            return this.CheckDataBaseAndCreate(ADataCatalog);
        }

        public bool CreateDataBase(string ADataCatalog, ref IErrorMsg AErrorObj)
        {
            return this.CheckDataBaseAndCreate(ADataCatalog, ref AErrorObj);
        }

        public override void Dispose()
        {
            this.Dispose(true);
        }

        /// <summary>
        /// Closes an open connection and disposes any pending transaction without committing or
        /// rolling it back here. Finalization is suppressed only on the disposing path.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if ((this.m_Connection != null) && (this.m_Connection.State == ConnectionState.Open))
                {
                    this.m_Connection.Close();
                }
                if (this.m_DBTrans != null)
                {
                    this.m_DBTrans.Dispose();
                    this.m_DBTrans = null;
                }
                GC.SuppressFinalize(this);
            }
        }

        /// <summary>
        /// Counts the sysobjects entries whose name equals ATableName, passed as a positional
        /// parameter. Since sysobjects lists every kind of object, a view or procedure with that
        /// name also counts. The result is true only for a count of exactly one: a count of 0 gives
        /// false, and a count of 2 also gives false. A null name is sent as an empty string.
        /// </summary>
        public bool Exists(string ATableName)
        {
            bool flag = false;
            string strSQLCommand = "SELECT count(1) as m_count FROM sysobjects WHERE name = ?";
            IDataParameter[] p_Params = null;
            this.CreateDBParameters(1, out p_Params);
            p_Params[0].Value = ATableName ?? string.Empty;
            DataTable dtbResult = null;
            long num = this.GetDataTable(strSQLCommand, ref dtbResult, p_Params);
            if ((num > 0L) && (dtbResult.Rows.Count > 0))
            {
                int objectCount = ExConvert.ToInt32(dtbResult.Rows[0][0]);
                flag = objectCount == 1;
            }
            return flag;
        }

        /// <summary>
        /// A failed lookup is recorded in AErrorObj and the result stays false.
        /// </summary>
        public bool Exists(string ATableName, ref IErrorMsg AErrorObj)
        {
            bool flag = false;
            try
            {
                flag = this.Exists(ATableName);
            }
            catch (Exception exception)
            {
                base.m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", exception.Message, exception, ref AErrorObj);
            }
            return flag;
        }

        /// <summary>
        /// Runs a non-query command on the shared connection, inside the current transaction when
        /// one is open. A command that CheckAccessing rejects raises the read-only error and is
        /// never sent. The return is 1 once ExecuteNonQuery finishes; the row count goes out
        /// through lngRecordsAffected and stays -1 when nothing ran. ActivateDBConnection must
        /// succeed first; otherwise the statement is logged as failed and the closed-connection
        /// error is raised.
        /// </summary>
        public override long Execute(string strSQLCommand, out long lngRecordsAffected, params IDataParameter[] p_Params)
        {
            long num = -1L;
            lngRecordsAffected = -1L;
            if (!this.CheckAccessing(strSQLCommand))
            {
                num = -1L;
                base.m_ErrorManager.RaiseException("DataBase is readonly!");
            }
            else
            {
                if (this.ActivateDBConnection())
                {
                    IDbCommand command;
                    using (command = this.m_Connection.CreateCommand())
                    {
                        // Assigned even when m_DBTrans is null, which leaves the command outside
                        // any transaction.
                        command.Transaction = this.m_DBTrans;
                        command.CommandType = CommandType.Text;
                        command.CommandText = strSQLCommand;
                        if (p_Params != null)
                        {
                            IDataParameter[] copiedParams = null;
                            // The array returned by CopyParameter is what gets attached, not
                            // p_Params itself. OleDb binds parameters by position against the ?
                            // markers, so their order must match the SQL text.
                            copiedParams = this.CopyParameter(p_Params);
                            if (p_Params != null)
                            {
                                for (int i = 0; i < copiedParams.Length; i++)
                                {
                                    IDataParameter parameter = copiedParams[i];
                                    command.Parameters.Add(parameter);
                                }
                            }
                        }
                        // The SQL and its parameter text are logged before the command runs, with
                        // HasLog passed through to the log manager.
                        base.m_LogManager.WriteLog("Execute", strSQLCommand + "\r\n参数：" + CBaseDataSvc.GetPaParametersString(p_Params), this.HasLog);
                        lngRecordsAffected = command.ExecuteNonQuery();
                    }

                    num = 1L;
                }
                else
                {
                    num = -1L;
                    base.m_LogManager.WriteErrorLog("Execute", strSQLCommand + "\r\n参数：" + CBaseDataSvc.GetPaParametersString(p_Params) + "\r\nConnection is Closed", this.HasLog);
                    base.m_ErrorManager.RaiseException("Connection is Closed!");
                }
            }
 
            return num;
        }

        /// <summary>
        /// Lists the user tables (xtype U) in sysobjects except dtproperties, giving each name as
        /// table_name together with its schema_ver. True means the query ran, even if it returned
        /// no rows.
        /// </summary>
        public bool GetUserTables(out ExDataTable ATables)
        {
            bool flag = false;
            ATables = null;
            string strSQLCommand = string.Empty;
            strSQLCommand = "select [name] as table_name,schema_ver from sysobjects where xtype='U' and name<>'dtproperties'";
            IDataParameter[] p_Params = null;
            flag = this.GetDataTable(strSQLCommand, ref ATables, p_Params) > 0L;
            return flag;
        }

        /// <summary>
        /// Passes false as the last argument when recording the error, and sets the result to false
        /// on any exception.
        /// </summary>
        public bool GetUserTables(out ExDataTable ATables, ref IErrorMsg AErrorObj)
        {
            bool flag = false;
            ATables = null;
            try
            {
                flag = this.GetUserTables(out ATables);
            }
            catch (Exception exception)
            {
                flag = false;
                base.m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", exception.Message, exception, ref AErrorObj, false);
            }
            return flag;
        }

        /// <summary>
        /// Reads every column of every user table in one catalog query. PrimaryKey is 'true' when
        /// the column belongs to an index that backs a PK constraint, and IsIdentity comes from
        /// COLUMNPROPERTY. TypeSize is the stored byte length, Length the precision and XsWidth the
        /// scale, and both CASE branches for TableName yield the table name. The result is tagged
        /// with the current database kind as DataSource and wrapped in a new ExDataSet.
        /// </summary>
        public bool GetDbInfo(out ExDataSet ADBSchemaDataSet)
        {
            bool flag = false;
            ADBSchemaDataSet = null;
            string strSQLCommand = string.Empty;
            strSQLCommand = "SELECT TableName = case when a.colorder=1 then d.name else d.name end," +
                            "FieldName = a.name,  " +
                            "PrimaryKey = case when exists(SELECT 1 FROM sysobjects  where xtype='PK' and parent_obj=a.id and name in  (SELECT name FROM sysindexes WHERE indid in  (SELECT indid FROM sysindexkeys WHERE id = a.id AND colid=a.colid))) " + " then 'true' else 'false' end, " +
                            "IsIdentity = CASE WHEN COLUMNPROPERTY(a.id, a.name, 'IsIdentity') = 1 THEN 'true' " +
                            " ELSE 'false' END ,Type = b.name,TypeSize = a.length,Length = COLUMNPROPERTY(a.id,a.name,'PRECISION') ,XsWidth = a.xscale FROM syscolumns a left join systypes b on a.xusertype=b.xusertype "
                            + " inner join sysobjects d on a.id=d.id " + " and d.xtype='U' and " +
                            " d.name<>'dtproperties' ";
             
            IDataParameter[] p_Params = null;
            ExDataTable dtbResult = null;
            long num = this.GetDataTable(strSQLCommand, ref dtbResult, p_Params);
            if (num > 0L)
            {
                // BitConverter writes the int in machine byte order, and the readers decode it
                // with BitConverter.ToInt32 at offset 0.
                byte[] dataSource = System.BitConverter.GetBytes((int)this.CurrDataBase);
                dtbResult.AddProperty("DataSource", dataSource);
                ADBSchemaDataSet = new ExDataSet();
                ADBSchemaDataSet.Tables.Add(dtbResult);
                flag = true;
            }
            return flag;
        }

        /// <summary>
        /// An exception is recorded in AErrorObj and the call returns false; ADBSchemaDataSet is
        /// only assigned when the query succeeds.
        /// </summary>
        public bool GetDbInfo(out ExDataSet ADBSchemaDataSet, ref IErrorMsg AErrorObj)
        {
            bool flag = false;
            ADBSchemaDataSet = null;
            try
            {
                flag = this.GetDbInfo(out ADBSchemaDataSet);
            }
            catch (Exception exception)
            {
                flag = false;
                base.m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", exception.Message, exception, ref AErrorObj, false);
            }
            return flag;
        }

        /// <summary>
        /// Runs the same catalog query as GetDbInfo, limited to one table through a ? parameter. A
        /// null or empty name returns false without querying, and so does a table for which no
        /// columns are found. On success the result is keyed on FieldName so callers can use
        /// Rows.Find by column name, renamed to the table and has its changes accepted. It also
        /// carries DataSource and a PK property holding the identity column's name, which is empty
        /// when there is no identity column.
        /// </summary>
        public override bool GetSpecifyTableSchemaInfo(string ATableName, out ExDataTable AdtbResult)
        {
            bool flag = false;
            AdtbResult = null;
            string strSQLCommand = string.Empty;
            strSQLCommand = "SELECT TableName = case when a.colorder=1 then d.name else d.name end," +
                            "FieldName = a.name,  " +
                            "PrimaryKey = case when exists(SELECT 1 FROM sysobjects  where xtype='PK' and parent_obj=a.id and name in  (SELECT name FROM sysindexes WHERE indid in  (SELECT indid FROM sysindexkeys WHERE id = a.id AND colid=a.colid))) " + " then 'true' else 'false' end, " +
                            "IsIdentity = CASE WHEN COLUMNPROPERTY(a.id, a.name, 'IsIdentity') = 1 THEN 'true' " +
                            " ELSE 'false' END ,Type = b.name,TypeSize = a.length,Length = COLUMNPROPERTY(a.id,a.name,'PRECISION') ,XsWidth = a.xscale FROM syscolumns a left join systypes b on a.xusertype=b.xusertype "
                            + " inner join sysobjects d on a.id=d.id " + " and d.xtype='U' where d.name=?";
            if (!string.IsNullOrEmpty(ATableName))
            {
                IDataParameter[] p_Params = null;
                this.CreateDBParameters(1, out p_Params);
                p_Params[0].Value = ATableName;
                long num = this.GetDataTable(strSQLCommand, ref AdtbResult, p_Params);
                if ((num > 0L) && (AdtbResult.Rows.Count > 0))
                {
                    this.SetSchemaTablePK(AdtbResult);
                    AdtbResult.TableName = ATableName;
                    AdtbResult.AcceptChanges();
                    byte[] buffer = System.BitConverter.GetBytes((int)this.CurrDataBase);
                    AdtbResult.AddProperty("DataSource", buffer);
                    string pKFieldName = this.GetPKFieldName(AdtbResult);
                    AdtbResult.AddProperty("PK", StringHelper.ToByteArray(pKFieldName));
                    flag = true;
                }
            }
            return flag;
        }

        /// <summary>
        /// The out parameter aliases the caller's AdtbResult, so a failure after the query can
        /// leave a filled table there while the call still returns false.
        /// </summary>
        public bool GetSpecifyTableSchemaInfo(string ATableName, out ExDataTable AdtbResult, ref IErrorMsg AErrorObj)
        {
            bool flag = false;
            AdtbResult = null;
            try
            {
                flag = this.GetSpecifyTableSchemaInfo(ATableName, out AdtbResult);
            }
            catch (Exception exception)
            {
                base.m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", exception.Message, exception, ref AErrorObj, false);
            }
            return flag;
        }

        /// <summary>
        /// Fills a new DataSet through an OleDbDataAdapter, using a command on the shared
        /// connection, and hands back its first table. Parameters are copied and attached in order,
        /// as in Execute. The return is 1 after a fill. When the connection cannot be activated,
        /// the call logs the failure, raises the closed-connection error and returns -1. Whatever
        /// dtbResult held before is replaced.
        /// </summary>
        public override long GetDataTable(string strSQLCommand, ref DataTable dtbResult, params IDataParameter[] p_Params)
        {
            long num = -1L;
            if (this.ActivateDBConnection())
            {
                IDbCommand command;
                using (command = this.m_Connection.CreateCommand())
                {
                    if (this.m_DBTrans != null)
                    {
                        command.Transaction = this.m_DBTrans;
                    }
                    command.CommandType = CommandType.Text;
                    command.CommandText = strSQLCommand;
                    if (p_Params != null)
                    {
                        IDataParameter[] copiedParams = null;
                        copiedParams = this.CopyParameter(p_Params);
                        foreach (IDataParameter parameter in copiedParams)
                        {
                            command.Parameters.Add(parameter);
                        }
                    }
                    base.m_LogManager.WriteLog("GetDataTable", strSQLCommand + "\r\n参数：" + CBaseDataSvc.GetPaParametersString(p_Params), this.HasLog);
                    IDbDataAdapter adapter = new OleDbDataAdapter();
                    if (adapter != null)
                    {
                        adapter.SelectCommand = command;
                        DataSet dataSet = new DataSet();
                        adapter.Fill(dataSet);
                        // Only the first result set is kept; later result sets from a batch land
                        // in other tables of the DataSet and are not returned.
                        dtbResult = (dataSet as DataSet).Tables[0];
                        num = 1L;
                        return num;
                    }
                    dtbResult = null;
                    num = -1L;
                    return num;
                }
            }
            num = -1L;
            base.m_LogManager.WriteErrorLog("GetDataTable", strSQLCommand + "\r\n参数：" + CBaseDataSvc.GetPaParametersString(p_Params) + "\r\nConnection is Closed", this.HasLog);
            base.m_ErrorManager.RaiseException("Connection is Closed!");
            return num;
        }

        /// <summary>
        /// Works like the DataTable overload, except that the first result table is copied with
        /// CustomCopy into the caller's ExDataTable. A new ExDataTable is created only when
        /// dtbResult is null, so an instance passed in stays the same object.
        /// </summary>
        public override long GetDataTable(string strSQLCommand, ref ExDataTable dtbResult, params IDataParameter[] p_Params)
        {
            long num = -1L;
            if (this.ActivateDBConnection())
            {
                IDbCommand command;
                using (command = this.m_Connection.CreateCommand())
                {
                    if (this.m_DBTrans != null)
                    {
                        command.Transaction = this.m_DBTrans;
                    }
                    command.CommandType = CommandType.Text;
                    command.CommandText = strSQLCommand;
                    if (p_Params != null)
                    {
                        foreach (IDataParameter parameter in this.CopyParameter(p_Params))
                        {
                            command.Parameters.Add(parameter);
                        }
                    }
                    base.m_LogManager.WriteLog("GetDataTable", strSQLCommand + "\r\n参数：" + CBaseDataSvc.GetPaParametersString(p_Params), this.HasLog);
                    IDbDataAdapter adapter = new OleDbDataAdapter();
                    if (adapter != null)
                    {
                        adapter.SelectCommand = command;
                        ExDataSet dataSet = new ExDataSet();
                        adapter.Fill(dataSet);
                        if (dtbResult == null)
                        {
                            dtbResult = new ExDataTable();
                        }
                        dtbResult.CustomCopy(dataSet.Tables[0]);
                        num = 1L;
                        return num;
                    }
                    dtbResult = null;
                    num = -1L;
                    return num;
                }
            }
            num = -1L;
            base.m_LogManager.WriteErrorLog("GetDataTable", strSQLCommand + "\r\n参数：" + CBaseDataSvc.GetPaParametersString(p_Params) + "\r\nConnection is Closed", this.HasLog);
            base.m_ErrorManager.RaiseException("Connection is Closed!");
            return num;
        }

        /// <summary>
        /// Counts the sysdatabases rows with the given name, and any count above zero means the
        /// database exists. A null name is queried as an empty string.
        /// </summary>
        public bool CheckDataBase(string ADataCatalog)
        {
            bool flag = false;
            string strSQLCommand = "select count(1) as dbcount from sysdatabases where name = ?";
            IDataParameter[] p_Params = null;
            this.CreateDBParameters(1, out p_Params);
            p_Params[0].Value = ADataCatalog ?? string.Empty;
            DataTable dtbResult = null;
            if ((this.GetDataTable(strSQLCommand, ref dtbResult, p_Params) > 0L) && (dtbResult.Rows.Count > 0))
            {
                if (ExConvert.ToInt32(dtbResult.Rows[0][0]) > 0)
                {
                    flag = true;
                }
            }
            return flag;
        }

        /// <summary>
        /// An exception is recorded in AErrorObj and reported as a missing database (false).
        /// </summary>
        public bool CheckDataBase(string ADataCatalog, ref IErrorMsg AErrorObj)
        {
            bool flag = false;
            try
            {
                flag = this.CheckDataBase(ADataCatalog);
            }
            catch (Exception exception)
            {
                base.m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", exception.Message, exception, ref AErrorObj);
            }
            return flag;
        }

        /// <summary>
        /// Creates the database only when CheckDataBase finds none. A database name cannot be a
        /// bound parameter, so it goes inside brackets with each ] doubled, and the database is
        /// created with the Chinese_PRC_CI_AS collation. For example, the name Sales]2 becomes
        /// CREATE DATABASE [Sales]]2]. The result is true when the database already existed or the
        /// CREATE ran.
        /// </summary>
        public bool CheckDataBaseAndCreate(string ADataCatalog)
        {
            bool flag = this.CheckDataBase(ADataCatalog);
            if (!flag)
            {
                IDataParameter[] p_Params = null;
                string strSQLCommand = string.Format("CREATE DATABASE [{0}]  COLLATE Chinese_PRC_CI_AS", (ADataCatalog ?? string.Empty).Replace("]", "]]"));
                long lngRecordsAffected = 0L;
                flag = this.Execute(strSQLCommand, out lngRecordsAffected, p_Params) > 0L;
            }
            return flag;
        }

        /// <summary>
        /// Any exception from the check or the CREATE is recorded in AErrorObj and the result is
        /// false.
        /// </summary>
        public bool CheckDataBaseAndCreate(string ADataCatalog, ref IErrorMsg AErrorObj)
        {
            bool flag = false;
            try
            {
                flag = this.CheckDataBaseAndCreate(ADataCatalog);
            }
            catch (Exception exception)
            {
                base.m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", exception.Message, exception, ref AErrorObj);
            }
            return flag;
        }

        /// <summary>
        /// Brings a target table in line with a source schema, without sync columns.
        /// FilterSyncField runs first and changes ASourceSchema in place. The target's current
        /// schema then decides between altering the existing table and creating a new one, and a
        /// table whose catalog lookup returns no rows is treated as missing.
        /// </summary>
        public bool CheckTableSchema(ExDataTable ASourceSchema)
        {
            bool flag = false;
            FilterSyncField(ASourceSchema);
            ExDataTable AdtbResult;
            string aTableName = ASourceSchema.TableName;
            if (this.GetSpecifyTableSchemaInfo(aTableName, out AdtbResult))
            {
                flag = this.UpdateTableSchemaWithoutSync(ASourceSchema, AdtbResult);
                return flag;
            }
            flag = this.CreateTableWithoutSync(ASourceSchema);
            return flag;
        }

        /// <summary>
        /// Same as CheckTableSchema, except that exceptions become Error_SysException entries in
        /// AErrorObj and a false result.
        /// </summary>
        public bool CheckTableSchema(ExDataTable ASourceSchema, ref IErrorMsg AErrorObj)
        {
            bool flag = false;
            try
            {
                flag = this.CheckTableSchema(ASourceSchema);
            }
            catch (Exception exception)
            {
                base.m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", exception.Message, exception, ref AErrorObj);
            }
            return flag;
        }

        /// <summary>
        /// Uses the ref IErrorMsg forms throughout, so a failed schema lookup is recorded in
        /// AErrorObj and then handled the same way as a missing table.
        /// </summary>
        public bool CheckTableSchemaWithoutInfo(DataColumnCollection ASourceSchema, string ATargetTableName, ref IErrorMsg AErrorObj)
        {
            bool flag = false;
            ExDataTable AdtbResult;
            if (this.GetSpecifyTableSchemaInfo(ATargetTableName, out AdtbResult, ref AErrorObj))
            {
                flag = this.UpdateTableSchema(ASourceSchema, AdtbResult, ATargetTableName, ref AErrorObj);
                return flag;
            }
            flag = this.CreateTable(ATargetTableName, ASourceSchema, ref AErrorObj);
            return flag;
        }

        /// <summary>
        /// Sync variant: after FilterSyncField, an existing table goes to UpdateTableSchemaBySync
        /// and a missing one to CreateTableBySync, both of which may add m_sync_id and
        /// m_row_version columns.
        /// </summary>
        public bool CheckTableSchemaBySync(ExDataTable ASourceSchema)
        {
            bool flag = false;
            ExDataTable AdtbResult;
            string aTableName = ASourceSchema.TableName;
            FilterSyncField(ASourceSchema);
            if (this.GetSpecifyTableSchemaInfo(aTableName, out AdtbResult))
            {
                flag = this.UpdateTableSchemaBySync(ASourceSchema, AdtbResult);
                return flag;
            }
            flag = this.CreateTableBySync(ASourceSchema);
            return flag;
        }

        /// <summary>
        /// An exception is recorded in AErrorObj and the result stays false.
        /// </summary>
        public bool CheckTableSchemaBySync(ExDataTable ASourceSchema, ref IErrorMsg AErrorObj)
        {
            bool flag = false;
            try
            {
                flag = this.CheckTableSchemaBySync(ASourceSchema);
            }
            catch (Exception exception)
            {
                base.m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", exception.Message, exception, ref AErrorObj);
            }
            return flag;
        }

        /// <summary>
        /// Reports whether the target table already holds a row whose m_sync_id equals ASyncID,
        /// which UpdateData uses to choose between INSERT and UPDATE. The table name is
        /// bracket-quoted, and the value is passed as a parameter.
        /// </summary>
        private bool CheckData(string ATableName, long ASyncID)
        {
            bool flag = false;
            string strSQLCommand = string.Format("select count(1) as m_count from {0} where {1} = ?", this.QuoteIdentifier(ATableName), "m_sync_id");
            IDataParameter[] p_Params = null;
            this.CreateDBParameters(1, out p_Params);
            p_Params[0].Value = ASyncID;
            DataTable dtbResult = null;
            long num = this.GetDataTable(strSQLCommand, ref dtbResult, p_Params);
            if ((num > 0L) && (dtbResult.Rows.Count > 0))
            {
                DataRow item = dtbResult.Rows[0];
                if (ExConvert.ToInt32(item["m_count"]) > 0)
                {
                    flag = true;
                }
            }
            return flag;
        }

        /// <summary>
        /// Any exception is recorded in AErrorObj and treated as no matching row.
        /// </summary>
        private bool CheckData(string ATableName, long ASyncID, ref IErrorMsg AErrorObj)
        {
            bool flag = false;
            try
            {
                flag = this.CheckData(ATableName, ASyncID);
            }
            catch (Exception exception)
            {
                base.m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", exception.Message, exception, ref AErrorObj);
            }
            return flag;
        }

        /// <summary>
        /// Starts a ReadCommitted transaction on the shared connection. When transactions are
        /// disabled it returns 1 without starting one, so later statements run outside a
        /// transaction. If the service is already active, a pending transaction is first committed
        /// through CommitAndReserveService, whose return is ignored; otherwise RefreshService
        /// prepares the connection. The result is -1 when the connection is not open afterwards.
        /// </summary>
        public long BeginTrans()
        {
            long num = -1L;
            if (this.m_DBInfo.IsEnableTrans)
            {
                if (base.Activated)
                {
                    this.CommitAndReserveService();
                }
                else
                {
                    this.RefreshService();
                }
                if (this.m_Connection.State == ConnectionState.Open)
                {
                    this.m_DBTrans = this.m_Connection.BeginTransaction(IsolationLevel.ReadCommitted);
                    num = 1L;
                }
            }
            else
            {
                num = 1L;
            }
            return num;
        }

        /// <summary>
        /// Any exception is recorded in AErrorObj and the call returns -1.
        /// </summary>
        public long BeginTrans(ref IErrorMsg AErrorObj)
        {
            long num = -1L;
            try
            {
                num = this.BeginTrans();
            }
            catch (Exception exception)
            {
                num = -1L;
                base.m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", exception.Message, exception, ref AErrorObj);
            }
            return num;
        }

        /// <summary>
        /// Commits and releases the pending transaction and leaves the connection open for further
        /// work. With transactions enabled, it returns -1 when there is no connection, no pending
        /// transaction or a connection that is not open, and it raises an error when the service is
        /// not active. With transactions disabled it does nothing and returns 1.
        /// </summary>
        public long CommitAndReserveService()
        {
            long num = -1L;
            if (this.m_DBInfo.IsEnableTrans)
            {
                if ((this.m_Connection != null) && (this.m_DBTrans != null))
                {
                    if (base.Activated)
                    {
                        if (this.m_Connection.State == ConnectionState.Open)
                        {
                            this.m_DBTrans.Commit();
                            this.m_DBTrans.Dispose();
                            this.m_DBTrans = null;
                            num = 1L;
                        }
                    }
                    else
                    {
                        num = -1L;
                        base.m_ErrorManager.RaiseException("DataService not activate!");
                    }
                }
            }
            else
            {
                num = 1L;
            }
            return num;
        }

        /// <summary>
        /// Errors are recorded with the source tag SQLDataAccess.CommitAndReserveService, and the
        /// call returns -1.
        /// </summary>
        public long CommitAndReserveService(ref IErrorMsg AErrorObj)
        {
            long num = -1L;
            try
            {
                num = this.CommitAndReserveService();
            }
            catch (Exception exception)
            {
                num = -1L;
                base.m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", "SQLDataAccess.CommitAndReserveService", exception.Message, exception, ref AErrorObj, false);
            }
            return num;
        }

        /// <summary>
        /// Rolls back and releases the pending transaction only when the connection exists and is
        /// open, a transaction is pending and the service is active. In any other case it does
        /// nothing and reports nothing.
        /// </summary>
        public void CancelTrans()
        {
            if (((this.m_Connection != null) && (this.m_DBTrans != null)) && (base.Activated && (this.m_Connection.State == ConnectionState.Open)))
            {
                this.m_DBTrans.Rollback();
                this.m_DBTrans.Dispose();
                this.m_DBTrans = null;
            }
        }

        /// <summary>
        /// Exceptions from the rollback are recorded in p_ErrorObj with the source tag
        /// SQLDataAccess.CancelTrans.
        /// </summary>
        public void CancelTrans(ref IErrorMsg p_ErrorObj)
        {
            try
            {
                this.CancelTrans();
            }
            catch (Exception exception)
            {
                base.m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", "SQLDataAccess.CancelTrans", exception.Message, exception, ref p_ErrorObj, false);
            }
        }

        /// <summary>
        /// Commits a pending transaction and closes the connection, but only when a transaction is
        /// pending on an active service. With no transaction pending, the connection stays as it
        /// is.
        /// </summary>
        public override void DeactivateSVC()
        {
            if (((this.m_Connection != null) && (this.m_DBTrans != null)) && base.Activated)
            {
                this.CommitAndReserveService();
                this.m_Connection.Close();
            }
        }

        /// <summary>
        /// Closes the connection if it is open and always returns true.
        /// </summary>
        public override bool StopService()
        {
            bool flag = false;
            if ((this.m_Connection != null) && (this.m_Connection.State == ConnectionState.Open))
            {
                this.m_Connection.Close();
            }
            flag = true;
            return flag;
        }

        /// <summary>
        /// Under the static lock, creates the OleDb connection on first use and opens it when it is
        /// closed. Returns 1 when the connection ends up open. Returns -1 when the connection
        /// string is empty, when the connection is in a state other than Closed or Open, or when
        /// Open fails. An exception from Open is written to the error log and not rethrown, so the
        /// -1 is the only signal of it.
        /// </summary>
        protected override long InitDataServices()
        {
            long num;
            Monitor.Enter(m_Obj);
            try
            {
                num = -1L;
                if (!string.IsNullOrEmpty(base.ConnectionString))
                {
                    // An existing connection object is reused, so it keeps the connection string
                    // it was created with.
                    if (this.m_Connection == null)
                    {
                        this.m_Connection = new OleDbConnection(ConnectionString);
                    }
                    if (this.m_Connection.State == ConnectionState.Closed)
                    {
                        try
                        {
                            this.m_Connection.Open();
                            if (this.m_Connection.State == ConnectionState.Open)
                            {
                                num = 1L;
                            }
                            else
                            {
                                num = -1L;
                                base.m_ErrorManager.RaiseException("Open SQLConnection fail!");
                            }
                        }
                        catch (Exception exception)
                        {
                            base.m_LogManager.WriteErrorLog("InitDataServices:" + exception.Message, true);
                        }
                    }
                    else if (this.m_Connection.State == ConnectionState.Open)
                    {
                        num = 1L;
                    }
                }
            }
            finally
            {
                Monitor.Exit(m_Obj);
            }
            return num;
        }

        /// <summary>
        /// Separates database errors, recorded as Error_DBException, from any other exception,
        /// recorded as Error_SysException; both cases return -1.
        /// </summary>
        protected override long InitDataServices(ref IErrorMsg AErrorObj)
        {
            long num = -1L;
            try
            {
                num = this.InitDataServices();
            }
            catch (DbException exception)
            {
                num = -1L;
                base.m_ErrorManager.SetDynamicErrorMsgEntity("Error_DBException", "SQLDataAccess.InitDataServices", exception.Message, exception, ref AErrorObj, false);
            }
            catch (Exception sysException)
            {
                num = -1L;
                base.m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", "SQLDataAccess.InitDataServices", sysException.Message, sysException, ref AErrorObj, false);
            }
            return num;
        }

        public bool CompressDB(EDBCompressFlag AOPFlag)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Wraps a table or column name in brackets and doubles any ] inside it, so the name cannot
        /// end the identifier early. A null name becomes []. For example, Order]Lines becomes
        /// [Order]]Lines].
        /// </summary>
        private string QuoteIdentifier(string AName)
        {
            return "[" + (AName ?? string.Empty).Replace("]", "]]") + "]";
        }

        /// <summary>
        /// Keys the schema table on FieldName so that Rows.Find can look up a column by name.
        /// Assigning the key throws if two rows share a FieldName.
        /// </summary>
        private void SetSchemaTablePK(DataTable ASchemaTable)
        {
            DataColumn[] columnArray = new DataColumn[] { ASchemaTable.Columns["FieldName"] };
            ASchemaTable.PrimaryKey = columnArray;
        }

        /// <summary>
        /// Copies rows from a source table into the matching target table. The source must carry a
        /// SchemaInfo property with the serialized schema table, which is loaded into a new
        /// ExDataTable through Vdata. CheckTableSchemaBySync then creates or updates the target
        /// schema, and UpdateData writes the rows keyed on the schema's identity column. A missing
        /// property, a failed RefreshService or a failed schema step returns false, and no rows are
        /// written in those cases.
        /// </summary>
        public bool SyncData(ExDataTable ASourceData)
        {
            bool flag = false;
            if ((ASourceData != null) && this.RefreshService())
            {
                if (ASourceData.FindProperty("SchemaInfo"))
                {
                    byte[] dataPropertyValue = ASourceData.GetDataPropertyValue("SchemaInfo");
                    if (dataPropertyValue != null)
                    {
                        ExDataTable sourceTable = new ExDataTable();
                        sourceTable.Vdata = dataPropertyValue;
                        if (this.CheckTableSchemaBySync(sourceTable))
                        {
                            string pKFieldName = this.GetPKFieldName(sourceTable);
                            flag = this.UpdateData(sourceTable.TableName, ASourceData, pKFieldName);
                        }
                    }
                }
            }
            return flag;
        }

        /// <summary>
        /// Records the failure without the exception object and then passes the error object to
        /// ErrorTransact.
        /// </summary>
        public bool SyncData(ExDataTable ASourceData, ref IErrorMsg AErrorObj)
        {
            bool flag = false;
            try
            {
                flag = this.SyncData(ASourceData);
            }
            catch (Exception exception)
            {
                base.m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", exception.Message, null, ref AErrorObj);
                this.ErrorTransact(AErrorObj);
            }
            return flag;
        }

        /// <summary>
        /// Explicit ISequenceManager implementation that forwards to the base class.
        /// </summary>
        bool ISequenceManager.ResetSequence(long AEntityID, string AParentID)
        {
            return base.ResetSequence(AEntityID, AParentID);
        }

        /// <summary>
        /// Writes each source row into the target table, inserting it when CheckData finds no row
        /// with its m_sync_id and updating it otherwise. One parameter array, with a slot per
        /// column plus one, is reused across rows. The extra slot holds the WHERE value for UPDATE
        /// and is dropped for INSERT. Processing stops at the first row whose statement fails, and
        /// rows written before it are not undone here.
        /// </summary>
        private bool UpdateData(string ATargetTableName, DataTable ATable, string ASyncFieldName)
        {
            bool flag = false;
            StringBuilder builder = new StringBuilder();
            StringBuilder placeholderBuilder = new StringBuilder();
            IDataParameter[] p_Params = null;
            int count = ATable.Columns.Count;
            this.CreateDBParameters(count + 1, out p_Params);
            string strSQLCommand = string.Empty;
            for (int i = 0; i < ATable.Rows.Count; i++)
            {
                DataRow row = ATable.Rows[i];
                builder.Remove(0, builder.Length);
                placeholderBuilder.Remove(0, placeholderBuilder.Length);
                // The value in the sync field, which SyncData sets to the identity column, is
                // matched against the target's m_sync_id column.
                long ASyncID = ExConvert.ToInt64(row[ASyncFieldName]);
                bool isNewRow = !this.CheckData(ATargetTableName, ASyncID);
                for (int j = 0; j < ATable.Columns.Count; j++)
                {
                    string columnName = ATable.Columns[j].ColumnName;
                    if (isNewRow)
                    {
                        // A column named m_rid is written into m_sync_id instead of a column of
                        // its own name, so its value ends up in the target's m_sync_id.
                        if (CCommonOperation.StringEquals(columnName, "m_rid"))
                        {
                            builder.Append("m_sync_id");
                            p_Params[j].Value = row["m_rid"];
                        }
                        else
                        {
                            builder.Append(this.QuoteIdentifier(columnName));
                            p_Params[j].Value = row[j];
                        }
                        placeholderBuilder.Append("?");
                    }
                    else if (CCommonOperation.StringEquals(columnName, "m_rid"))
                    {
                        builder.Append(string.Format("{0} = ?", "m_sync_id"));
                        p_Params[j].Value = row["m_rid"];
                    }
                    else
                    {
                        builder.Append(string.Format("{0} = ?", this.QuoteIdentifier(columnName)));
                        p_Params[j].Value = row[j];
                    }
                    // For columns m_rid, Name and m_time with sync value 7, a new row gives insert
                    // into [T](m_sync_id,[Name],[m_time]) values(?,?,?) with three parameters. An
                    // existing row gives update [T] set m_sync_id = ?,[Name] = ?,[m_time] = ?
                    // where m_sync_id = ? with a fourth parameter of 7. The command text is only
                    // assembled after the last column.
                    if (j < (ATable.Columns.Count - 1))
                    {
                        builder.Append(",");
                        placeholderBuilder.Append(",");
                    }
                    else if (isNewRow)
                    {
                        strSQLCommand = string.Format("insert into {0}({1}) values({2}) ", this.QuoteIdentifier(ATable.TableName), builder.ToString(), placeholderBuilder.ToString());
                    }
                    else
                    {
                        strSQLCommand = string.Format("update {0} set {1} where m_sync_id = ?", this.QuoteIdentifier(ATable.TableName), builder.ToString());
                        p_Params[count].Value = ASyncID;
                    }
                }
                long lngRecordsAffected = 0L;
                IDataParameter[] lExecParams = p_Params;
                if (isNewRow)
                {
                    // Array.Resize produces a new array of count slots, so the shared p_Params
                    // keeps its extra slot for later UPDATE rows.
                    Array.Resize(ref lExecParams, count);
                }
                flag = this.Execute(strSQLCommand, out lngRecordsAffected, ref m_ErrorObj, lExecParams) > 0L;
                if (!flag)
                {
                    break;
                }
            }
            return flag;
        }

        private bool UpdateData(string ATargetTableName, DataTable ATable, string ASyncFieldName, ref IErrorMsg AErrorObj)
        {
            bool flag = false;
            try
            {
                flag = this.UpdateData(ATargetTableName, ATable, ASyncFieldName);
            }
            catch (Exception exception)
            {
                base.m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", exception.Message, exception, ref AErrorObj);
            }
            return flag;
        }

        /// <summary>
        /// Returns the FieldName of the first row flagged IsIdentity, or an empty string when no
        /// row is flagged. The PrimaryKey column is not consulted, so the name returned is that of
        /// the identity column, which the other methods here treat as the key.
        /// </summary>
        public string GetPKFieldName(DataTable ASchemaTable)
        {
            string str = string.Empty;
            foreach (DataRow row in ASchemaTable.Rows)
            {
                if (ExConvert.ToBoolean(row["IsIdentity"]))
                {
                    str = row["FieldName"].ToString();
                    break;
                }
            }
            return str;
        }

        /// <summary>
        /// Alters an existing column to the source row's type. The length passed on is the
        /// precision (Length) when a scale is present, and the byte size (TypeSize) otherwise. For
        /// example, a decimal with precision 18 and scale 2 passes 18 and 2, while a column with
        /// TypeSize 100 and scale 0 passes 100 and 0 to ConvertTypeAndLength.
        /// </summary>
        private bool UpdateFieldSchema(DataRow ASourceSchema, EDatabaseName ASourceDBName)
        {
            bool flag = false;
            long lRowsAffected = 0L;
            StringBuilder builder = new StringBuilder();
            string tableName = ASourceSchema["TableName"].ToString();
            string fieldName = ASourceSchema["FieldName"].ToString();
            string type = ASourceSchema["Type"].ToString();
            int scale = ExConvert.ToInt32(ASourceSchema[SchemaTableFieldDefine.XsWidth]);
            int length = 0;
            if (scale > 0)
            {
                length = ExConvert.ToInt32(ASourceSchema[SchemaTableFieldDefine.Length]);
            }
            else
            {
                length = ExConvert.ToInt32(ASourceSchema["TypeSize"]);
            }
            builder.Append("alter table " + this.QuoteIdentifier(tableName) + " alter column " + this.QuoteIdentifier(fieldName) + " " + this.ConvertTypeAndLength(type, length, scale, ASourceDBName));
            flag = this.Execute(builder.ToString(), out lRowsAffected, null) > 0L;
            return flag;
        }

        /// <summary>
        /// Same as the two-argument form, except that AIsIdentity appends IDENTITY(1,1) to the
        /// ALTER COLUMN text, and m_IsLoadSchemaInfo is cleared once Execute returns.
        /// </summary>
        private bool UpdateFieldSchema(DataRow ASourceSchema, EDatabaseName ASourceDBName, bool AIsIdentity)
        {
            bool flag = false;
            long lRowsAffected = 0L;
            StringBuilder builder = new StringBuilder();
            string tableName = ASourceSchema["TableName"].ToString();
            string fieldName = ASourceSchema["FieldName"].ToString();
            string type = ASourceSchema["Type"].ToString();
            int scale = ExConvert.ToInt32(ASourceSchema[SchemaTableFieldDefine.XsWidth]);
            int length = 0;
            if (scale > 0)
            {
                length = ExConvert.ToInt32(ASourceSchema[SchemaTableFieldDefine.Length]);
            }
            else
            {
                length = ExConvert.ToInt32(ASourceSchema["TypeSize"]);
            }
            if (AIsIdentity)
            {
                builder.Append("alter table " + this.QuoteIdentifier(tableName) + " alter column " + this.QuoteIdentifier(fieldName) + " " + this.ConvertTypeAndLength(type, length, scale, ASourceDBName) + " IDENTITY(1,1)");
            }
            else
            {
                builder.Append("alter table " + this.QuoteIdentifier(tableName) + " alter column " + this.QuoteIdentifier(fieldName) + " " + this.ConvertTypeAndLength(type, length, scale, ASourceDBName));
            }
            flag = this.Execute(builder.ToString(), out lRowsAffected, null) > 0L;
            this.m_IsLoadSchemaInfo = false;
            return flag;
        }

        /// <summary>
        /// Any exception is recorded in AErrorObj and the alteration reports false.
        /// </summary>
        private bool UpdateFieldSchema(DataRow ASourceSchema, EDatabaseName ASourceDBName, ref IErrorMsg AErrorObj)
        {
            bool flag = false;
            try
            {
                flag = this.UpdateFieldSchema(ASourceSchema, ASourceDBName);
            }
            catch (Exception exception)
            {
                flag = false;
                base.m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", exception.Message, exception, ref AErrorObj);
            }
            return flag;
        }

        protected virtual bool UpdateTableSchema(DataColumnCollection ASourceSchema, DataTable ATargetTableSchema, string ATargetTableName, ref IErrorMsg AErrorObj)
        {
            bool flag = true;
            ExDataTable AdtbResult;
            if (this.GetSpecifyTableSchemaInfo(ATargetTableName, out AdtbResult, ref AErrorObj) && (AdtbResult != null))
            {
                string empty = string.Empty;
                DataColumn column = null;
                for (int i = 0; i < ASourceSchema.Count; i++)
                {
                    column = ASourceSchema[i];
                    empty = column.ColumnName;
                    if (!flag)
                    {
                        break;
                    }
                }
            }
            return flag;
        }

        /// <summary>
        /// Compares each source schema row with the existing target schema and sends ALTER TABLE
        /// statements to add missing columns or reshape mismatched ones, with sync handling. An
        /// identity row adds m_sync_id when the source has m_time and the target lacks m_sync_id.
        /// An m_time row adds m_time and m_row_version when they are missing. Both tables are keyed
        /// on FieldName first so that Rows.Find works. The loop never stops early, and the return
        /// value reflects only the last step that assigned it; false when no step ran.
        /// </summary>
        protected override bool UpdateTableSchemaBySync(ExDataTable ASourceSchema, ExDataTable ATargetTableSchema)
        {
            bool flag = false;
            byte[] dataPropertyValue = ASourceSchema.GetDataPropertyValue("DataSource");
            EDatabaseName name = (EDatabaseName)BitConverter.ToInt32(dataPropertyValue, 0);
            this.SetSchemaTablePK(ASourceSchema);
            this.SetSchemaTablePK(ATargetTableSchema);
            for (int i = 0; i < ASourceSchema.Rows.Count; i++)
            {
                DataRow row = ASourceSchema.Rows[i];
                string fieldName = row[SchemaTableFieldDefine.FieldName].ToString();
                bool isIdentity = ExConvert.ToBoolean(row[SchemaTableFieldDefine.IsIdentity]);
                if (isIdentity)
                {
                    // Only an identity row can add m_sync_id, and only when the source schema also
                    // has an m_time row.
                    if (ASourceSchema.Rows.Find("m_time") != null)
                    {
                        DataRow syncIdRow = ATargetTableSchema.Rows.Find("m_sync_id");
                        if (syncIdRow == null)
                        {
                            // The source row is renamed in place because AddColumn reads FieldName
                            // from the row, and its name is restored afterwards. IsIdentity is
                            // cleared so that AddColumn emits a plain typed column instead of int
                            // IDENTITY(1,1) PRIMARY KEY, and restored afterwards.
                            object identityValue = row[SchemaTableFieldDefine.IsIdentity];
                            row[SchemaTableFieldDefine.FieldName] = "m_sync_id";
                            row[SchemaTableFieldDefine.IsIdentity] = false;
                            flag = this.AddColumn(row, name);
                            row[SchemaTableFieldDefine.FieldName] = fieldName;
                            row[SchemaTableFieldDefine.IsIdentity] = identityValue;
                        }
                    }
                }
                else if (CCommonOperation.StringEquals(fieldName, "m_time"))
                {
                    // The renames in this branch change the source schema row and are not
                    // restored. After an m_row_version add, the row reads m_row_version with Type
                    // Bigint, and both new columns take m_time's TypeSize and XsWidth.
                    DataRow targetRow = ATargetTableSchema.Rows.Find("m_time");
                    if (targetRow == null)
                    {
                        row[SchemaTableFieldDefine.FieldName] = "m_time";
                        flag = this.AddColumn(row, name);
                    }
                    targetRow = ATargetTableSchema.Rows.Find("m_row_version");
                    if (targetRow == null)
                    {
                        row[SchemaTableFieldDefine.FieldName] = "m_row_version";
                        row[SchemaTableFieldDefine.Type] = "Bigint";
                        flag = this.AddColumn(row, name);
                    }
                }
                else
                {
                    // Any other column is looked up in the target by name, and a miss adds it with
                    // AddColumn.
                    DataRow targetRow = ATargetTableSchema.Rows.Find(fieldName);
                    if (targetRow == null)
                    {
                        flag = this.AddColumn(row, name);
                    }
                    else
                    {
                        string sourceType = row["Type"].ToString();
                        string targetType = targetRow["Type"].ToString();
                        // Type names are compared in SqlCompareAccess mode when the source is an
                        // Access database, and in SqlCompareSql mode otherwise. Matching types are
                        // altered only when TypeSize or Length (precision) differ, and XsWidth
                        // alone is not compared. Differing types are always altered.
                        EFieldTypeCompareMode compareMode = EFieldTypeCompareMode.SqlCompareSql;
                        if (name == EDatabaseName.MSACCESS)
                        {
                            compareMode = EFieldTypeCompareMode.SqlCompareAccess;
                        }
                        if (this.TypeCompare(sourceType, targetType, compareMode))
                        {
                            int sourceTypeSize = ExConvert.ToInt32(row[SchemaTableFieldDefine.TypeSize]);
                            int sourceLength = ExConvert.ToInt32(row[SchemaTableFieldDefine.Length]);
                            int targetTypeSize = ExConvert.ToInt32(targetRow[SchemaTableFieldDefine.TypeSize]);
                            int targetLength = ExConvert.ToInt32(targetRow[SchemaTableFieldDefine.Length]);
                            if ((sourceTypeSize != targetTypeSize) || (sourceLength != targetLength))
                            {
                                flag = this.UpdateFieldSchema(row, name);
                            }
                            else
                            {
                                flag = true;
                            }
                        }
                        else
                        {
                            flag = this.UpdateFieldSchema(row, name);
                        }
                    }
                }
            }
            return flag;
        }

        /// <summary>
        /// Aligns the target with the source schema without any sync columns. A missing identity
        /// column is added only when the target has no identity column yet. A source identity
        /// column that already exists in the target is altered to IDENTITY(1,1) only under that
        /// same condition, so a table that already has an identity column keeps it. Other columns
        /// are added when missing, or altered when the type, byte size or precision differ. The
        /// return value reflects only the last step that assigned it.
        /// </summary>
        protected override bool UpdateTableSchemaWithoutSync(ExDataTable ASourceSchema, ExDataTable ATargetTableSchema)
        {
            bool flag = false;
            byte[] dataPropertyValue = ASourceSchema.GetDataPropertyValue("DataSource");
            EDatabaseName name = (EDatabaseName)BitConverter.ToInt32(dataPropertyValue, 0);
            this.SetSchemaTablePK(ASourceSchema);
            this.SetSchemaTablePK(ATargetTableSchema);
            for (int i = 0; i < ASourceSchema.Rows.Count; i++)
            {
                DataRow row = ASourceSchema.Rows[i];
                string fieldName = row[SchemaTableFieldDefine.FieldName].ToString();
                bool isIdentity = ExConvert.ToBoolean(row[SchemaTableFieldDefine.IsIdentity]);
                // The lookup relies on the FieldName key set by SetSchemaTablePK above.
                DataRow targetRow = ATargetTableSchema.Rows.Find(fieldName);
                if (targetRow == null)
                {
                    string pKFieldName = string.Empty;
                    if (isIdentity)
                    {
                        pKFieldName = this.GetPKFieldName(ATargetTableSchema);
                        if (string.IsNullOrEmpty(pKFieldName))
                        {
                            flag = this.AddColumn(row, name);
                        }
                    }
                    else
                    {
                        flag = this.AddColumn(row, name);
                    }
                }
                else if (isIdentity)
                {
                    string targetPKFieldName = this.GetPKFieldName(ATargetTableSchema);
                    if (string.IsNullOrEmpty(targetPKFieldName))
                    {
                        flag = this.UpdateFieldSchema(row, name, isIdentity);
                    }
                }
                else
                {
                    string sourceType = row["Type"].ToString();
                    string targetType = targetRow["Type"].ToString();
                    EFieldTypeCompareMode compareMode = EFieldTypeCompareMode.SqlCompareSql;
                    if (name == EDatabaseName.MSACCESS)
                    {
                        compareMode = EFieldTypeCompareMode.SqlCompareAccess;
                    }
                    if (this.TypeCompare(sourceType, targetType, compareMode))
                    {
                        int sourceTypeSize = ExConvert.ToInt32(row[SchemaTableFieldDefine.TypeSize]);
                        int sourceLength = ExConvert.ToInt32(row[SchemaTableFieldDefine.Length]);
                        int targetTypeSize = ExConvert.ToInt32(targetRow[SchemaTableFieldDefine.TypeSize]);
                        int targetLength = ExConvert.ToInt32(targetRow[SchemaTableFieldDefine.Length]);
                        if ((sourceTypeSize != targetTypeSize) || (sourceLength != targetLength))
                        {
                            flag = this.UpdateFieldSchema(row, name);
                        }
                        else
                        {
                            flag = true;
                        }
                    }
                    else
                    {
                        flag = this.UpdateFieldSchema(row, name);
                    }
                }
            }
            return flag;
        }
    }
}
