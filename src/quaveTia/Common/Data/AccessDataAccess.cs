/*
 * Implements the data-access service for Access (Jet) database files over OLE DB. It opens a
 * shared OleDbConnection, caches the file's table, column, provider-type and primary-key schema
 * rowsets, and turns them into per-table schema tables shaped by CreateSchemaResult. The
 * schema-sync methods compare a schema table from another source with the file's current layout
 * and issue CREATE TABLE or ALTER TABLE statements through the inherited Execute. Every layout
 * change clears m_IsLoadSchemaInfo so the next GetDbInfo rereads the file. SyncData chains these
 * steps: it rebuilds a source schema from a data table's SchemaInfo property, aligns the target
 * table, then inserts or updates each row keyed on m_sync_id. CompressDB stops the service and
 * compacts the file through JRO, swapping in the compacted copy.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Windows.Forms;
using System.Collections.Generic;

namespace quaveTia.Common.Data
{
	/// <summary>
	/// AccessDataAccess 的摘要说明。
	/// </summary>
	[Serializable]
    public class AccessDataAccess : CBaseDataSvc, IDataAccess, IDisposable, ISequenceManager
	{
        #region "私有成员变量"

        /// <summary>
        /// Static, so the lock in InitDataServices serializes creating and opening connections
        /// across every instance of this class, not just within one object.
        /// </summary>
        private static readonly object m_Obj = new object();

        /// <summary>
        /// Fallback byte sizes per lower-cased Access type name, used when a column reports no
        /// character maximum length. Keys must stay lower case because GetTypeMinSize lower-cases
        /// its argument before the lookup.
        /// </summary>
        private Dictionary<string, int> m_TypeMinSize  = new Dictionary<string, int>();
        /// <summary>
        /// Used here only to test whether a database file can be connected to (lngActiveConnection)
        /// or to create a new one (lngNewAccessDb); a result above zero counts as success.
        /// </summary>
        private clsAccessOperate m_DBSchemaSvc = new clsAccessOperate();

        /// <summary>
        /// Holds the four cached schema tables built by CreateDBSchemaDataSet. GetDbInfo hands out
        /// this same instance, so a later reload changes what callers already hold.
        /// </summary>
        private ExDataSet m_DBSchema = new ExDataSet();
        /// <summary>
        /// This table and the three below are copies of the provider's Tables, Columns,
        /// Provider_Types and Primary_Keys schema rowsets. GetDbInfo clears and refills them rather
        /// than replacing them, so the references inside m_DBSchema stay valid.
        /// </summary>
        private ExDataTable m_TableNameList;
        private ExDataTable m_ColumnList;
        private ExDataTable m_TypeList;
        private ExDataTable m_PrimaryKey;

        /// <summary>
        /// Built by the constructors and cleared by RefreshSchemaInfo; GetSpecifyTableSchemaInfo
        /// builds its own fresh result table for each call.
        /// </summary>
        private ExDataTable m_SchemaResult;

        /// <summary>
        /// GetDbInfo reloads only while this is false. AddColumn, DeleteField, UpdateFieldSchema and
        /// the CreateTable methods set it back to false so the next read sees the altered layout.
        /// </summary>
        private bool m_IsLoadSchemaInfo;

        #endregion
        
        #region "构造、析构函数"


        /// <summary>
        /// 构造函数
        /// </summary>
        public AccessDataAccess(string AAppName, string ACatalog, 
            string AConnectionString, EDatabaseName ACurrDataBase, 
            bool AIsReadOnly, ref IErrorMsg AErrorObj, CHelperContainer AHelperContainer)
            : base()
        {
            // The error and log managers come from the helper container, so the container must be
            // non-null and populated before any other step here runs.
            m_HelperContainer = AHelperContainer;
            m_ErrorManager = m_HelperContainer.ErrorManager;
            m_LogManager = m_HelperContainer.LogManager;


            m_AppName = AAppName;
            // The connection info is parsed from the connection string; read-only mode is taken
            // from the caller and transactions are switched off on it.
            m_DBInfo = CDBInfo.CreateInstance(AConnectionString);

            m_DBInfo.ReadOnly = AIsReadOnly;
            m_DBInfo.IsEnableTrans = false;

            // The connection is opened only when there is a connection string. Open failures are
            // written to AErrorObj instead of thrown, so the object is still constructed.
            if (!string.IsNullOrEmpty(this.ConnectionString))
            {
                InitDataServices(ref AErrorObj);
            }

            // The lookup table and schema tables are built whether or not the connection opened,
            // so schema methods work once a connection string is set later, as CheckDataBase does.
            CreateTypeMinSize();

            CreateDBSchemaDataSet();
            m_SchemaResult = CreateSchemaResult();
        }

        /// <summary>
        ///
        /// </summary>
        public AccessDataAccess(CDBInfo ADBInfo, CHelperContainer AHelperContainer)
            : base(ADBInfo, AHelperContainer)
        {
            // This constructor also requires the database file to exist. It calls the overload
            // without an error object, so an exception from opening the connection leaves the
            // constructor.
            if (File.Exists(ADBInfo.FileName) && !string.IsNullOrEmpty(this.ConnectionString))
            {
                InitDataServices();
            }

            CreateTypeMinSize();

            CreateDBSchemaDataSet();
            m_SchemaResult = CreateSchemaResult();
        }

        public override void Dispose()
        {
            Dispose(true);

        }

        /// <summary>
        /// Releases only the shared connection: an open connection is closed, and if Close throws,
        /// the reference is dropped instead. SuppressFinalize runs only on the disposing path.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // 清理托管资源
                if (m_Connection != null)
                {
                    try
                    {
                        if (m_Connection.State == ConnectionState.Open)
                        {
                            m_Connection.Close();
                        }
                    }
                    catch
                    {
                        // A connection whose Close failed is in an unknown state. Dropping the
                        // reference makes the next InitDataServices build a fresh OleDbConnection.
                        m_Connection = null;
                    }
                }
                System.GC.SuppressFinalize(this);
            }
        }

        #endregion

        #region 组件变量

        private string GetFilePathByConnection(string AConnectionString)
        {
            StringBuilder SB = new StringBuilder();

            string conPath = "Data Source";

            string[] ar = CCommonOperation.CustomSplit(AConnectionString, ";");

            if (ar.Length > 0)
            {
                for (int key = 0; key < ar.Length; key++)
                {
                    string value = ar[key];

                    if (value.Contains(conPath))
                    {
                        string[] splits = CCommonOperation.CustomSplit(value, "=");

                        if (splits.Length > 0)
                        {
                            SB.Append(splits[1]);

                            break;
                        }
                    }
                }
            }

            return SB.ToString();
        }

        #endregion

        #region IDataAccess 成员
        
        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        protected override long InitDataServices()
        {
            // Returns 1 when the shared connection ends up open, and -1 when there is no
            // connection string or the connection did not open.
            long lngRet = -1;

            if (!string.IsNullOrEmpty(this.ConnectionString))
            {
                // Under the static lock the existing connection is reused and opened only if it is
                // Closed. A Broken connection is not reopened here, so it fails the state check
                // below.
                lock (m_Obj)
                {
                    if (m_Connection == null)
                    {
                        m_Connection = new OleDbConnection(this.ConnectionString);
                    }

                    if (m_Connection.State == ConnectionState.Closed)
                    {
                        m_Connection.Open();
                    }
                }

                // The state is checked after leaving the lock, so the result reflects whatever
                // state the connection has at that moment.
                if (m_Connection.State == ConnectionState.Open)
                {
                    lngRet = 1;
                }
                else
                {
                    lngRet = -1;
                    // The failure is passed to the error manager with lngRet already set to -1.
                    m_ErrorManager.RaiseException("Open DBConnection fail!");

                }

            }

            return lngRet;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="p_ErrorObj"></param>
        /// <returns></returns>
        protected override long InitDataServices(ref IErrorMsg p_ErrorObj)
        {
            long lngRet = -1;
            try
            {
                // Any exception from creating or opening the connection becomes an error entry in
                // p_ErrorObj, and -1 is returned.
                lngRet = InitDataServices();
            }
            catch (Exception ex)
            {
                lngRet = -1;
                m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", "AccessDataAccess.InitDataServices", ex.Message, ex, ref p_ErrorObj, false);
            }
            return lngRet;
        }

        /// <summary>
        /// 开始一个事务
        /// </summary>
        /// <returns>-1 ： DataService 状态无效 ， 0：上个事务尚未完成</returns>
        public long BeginTrans(ref IErrorMsg p_ErrorObj)
        {
            return 1;
        }


        /// <summary>
        /// 开始一个事务
        /// </summary>
        /// <returns>-1 ： DataService 状态无效 ， 0：上个事务尚未完成</returns>
        public long BeginTrans()
        {
            return 1;
        }

        /// <summary>
        /// 提交事务并回收服务对象
        /// 如果用户确认提交，则事务提交完成后，对象会自动恢复为未激活状态
        /// 
        /// </summary>
        /// <returns></returns>
        public long CommitAndReserveService(ref IErrorMsg p_ErrorObj)
        {
            return 1;
        }


        /// <summary>
        /// 提交事务并回收服务对象
        /// 如果用户确认提交，则事务提交完成后，对象会自动恢复为未激活状态
        /// 
        /// </summary>
        /// <returns></returns>
        public long CommitAndReserveService()
        {
            return 1;
        }


        /// <summary>
        /// 取消事务
        /// 取消本次事务的提交，对象恢复刚激活的状态
        /// </summary>
        public void CancelTrans(ref IErrorMsg p_ErrorObj)
        {
            

        }

        /// <summary>
        /// 取消事务
        /// 取消本次事务的提交，对象恢复刚激活的状态
        /// </summary>
        public void CancelTrans()
        {
            
        }
        #endregion


        #region SQLServer实现

        #region 成员
        /// <summary>
        /// 
        /// </summary>
        /// <param name="ATables"></param>
        /// <returns></returns>
        public bool GetUserTables(out ExDataTable ATables)
        {
            bool blnRet = false;

            ATables = null;

            // The schema is loaded only when the cached list is missing or empty. If the load flag
            // is already set, GetDbInfo does nothing and the list may stay empty, yet true is
            // still returned.
            if ((m_TableNameList == null) || (m_TableNameList.Rows.Count == 0))
            {
                ExDataSet DBSchemaDataSet;
                GetDbInfo(out DBSchemaDataSet);
            }

            // The caller receives the cached member table itself. A later schema reload clears and
            // refills it in place.
            ATables = m_TableNameList;
            blnRet = true;
            return blnRet;
        }


        /// <summary>
        /// 
        /// </summary>
        /// <param name="ATables"></param>
        /// <param name="AErrorObj"></param>
        /// <returns></returns>
        public bool GetUserTables(out ExDataTable ATables, ref IErrorMsg AErrorObj)
        {
            bool blnRet = false;

            ATables = null;

            // Exceptions from schema loading become an error entry in AErrorObj, and false is
            // returned.
            try
            {
                blnRet = GetUserTables(out ATables);
            }
            catch (Exception ex)
            {
                blnRet = false;
                m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", ex.Message, ex, ref AErrorObj);
            }

            return blnRet;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="ADataCatalog"></param>
        /// <returns></returns>
        public bool CheckDataBase(string ADataCatalog)
        {

            bool blnRet = false;

            // A missing file returns false without touching the current connection or service
            // state.
            if (File.Exists(ADataCatalog))
            {
                long lngData = 0;
                // A result above zero means the file can be connected to; anything else leaves the
                // service as it was and returns false.
                lngData = m_DBSchemaSvc.lngActiveConnection(ADataCatalog);

                if (lngData > 0)
                {
                    // The running service is shut down before the connection string is replaced,
                    // so RefreshService then opens the newly named file.
                    DeactivateSVC();

                    // Builds a Jet 4.0 OLE DB connection string with the admin user for the given
                    // file path.
                    ConnectionString = @"Provider=Microsoft.Jet.OLEDB.4.0;"
                                       + "User ID=admin; "
                                       + "Data Source= " + ADataCatalog + ";"
                                       + "Persist Security Info=True";

                    // RefreshService reports into the member m_ErrorObj, which ErrorTransact then
                    // handles.
                    RefreshService(ref m_ErrorObj);
                    ErrorTransact(m_ErrorObj);
                    // Without this reset, GetDbInfo would return the schema cached for the
                    // previously opened file.
                    m_IsLoadSchemaInfo = false;

                    ExDataSet DBSchemaDataSet;
                    if (GetDbInfo(out DBSchemaDataSet))
                    {
                        // 检测 记录集适配器表是否存在
                        ExDataTable dtb;
                        // GetSpecifyTableSchemaInfo returns false when the table has no columns in
                        // the cached schema, which is how a missing sequence table is detected
                        // here.
                        if (!GetSpecifyTableSchemaInfo("T_Base_Sequence", out dtb))
                        {
                            // 记录集适配器表不存在

                            // 创建 记录集适配器表
                            long lngCount = 0;
                            // The sequence table has an identity primary key m_rid, an entity id,
                            // a parent code of up to 50 characters and a sequence counter.
                            string SQL = "create table T_Base_Sequence" +
                                "(m_rid int IDENTITY (1, 1) primary key," +
                                "m_entityID int," +
                                "m_parentCode varchar (50)," +
                                "m_CodeSequence int)";

                            blnRet = Execute(SQL, out lngCount) > 0;
                        }
                    }

                    // The service is stopped whether or not the table had to be created, and the
                    // method returns StopService's result.
                    blnRet = StopService();
                }
            }

            return blnRet;
        }


        /// <summary>
        /// 
        /// </summary>
        /// <param name="ADataCatalog"></param>
        /// <param name="AErrorObj"></param>
        /// <returns></returns>
        public bool CheckDataBase(string ADataCatalog, ref IErrorMsg AErrorObj)
        {
            bool blnRet = false;
            // m_ErrorObj is shared member state. It is cleared before the call, merged into the
            // caller's AErrorObj afterwards, then cleared again so errors do not carry over into
            // the next call.
            m_ErrorManager.ClearAllError(ref m_ErrorObj);

            try
            {
                blnRet = CheckDataBase(ADataCatalog);
            }
            catch (Exception ex)
            {
                m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", ex.Message, ex, ref m_ErrorObj);
            }
            finally
            {
                AErrorObj = m_ErrorManager.MergeError(m_ErrorObj, AErrorObj);
                m_ErrorManager.ClearAllError(ref m_ErrorObj);
            }
            return blnRet;
        }


        /// <summary>
        /// 
        /// </summary>
        /// <param name="ADataCatalog"></param>
        /// <returns></returns>
        public bool CreateDataBase(string ADataCatalog,ref IErrorMsg AErrorObj)
        {
            // Delegates entirely to CheckDataBaseAndCreate, so an existing file is only checked
            // and never recreated.
            return CheckDataBaseAndCreate(ADataCatalog,ref AErrorObj);
        }

        public bool CreateDataBase(string ADataCatalog)
        {
            return CheckDataBaseAndCreate(ADataCatalog);            
        }


        public bool CheckDataBaseAndCreate(string ADataCatalog)
        {
            bool blnRet = false;

            if (File.Exists(ADataCatalog))
            {
                // For an existing file, success only means it can be connected to. Nothing is
                // created and the service is not refreshed.
                blnRet = m_DBSchemaSvc.lngActiveConnection(ADataCatalog) > 0;
            }
            else
            {
                // A missing file is created as a new Access database. Only after that succeeds is
                // the service refreshed, so the connection points at the new file.
                blnRet = m_DBSchemaSvc.lngNewAccessDb(ADataCatalog) > 0;

                if (blnRet)
                {
                    RefreshService();
                }

            }

            return blnRet;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="ADataCatalog"></param>
        /// <returns></returns>
        public bool CheckDataBaseAndCreate(string ADataCatalog, ref IErrorMsg AErrorObj)
        {

            bool blnRet = false;
            try
            {
                // Exceptions from checking or creating the file become an error entry in
                // AErrorObj, and false is returned.
                blnRet = CheckDataBaseAndCreate(ADataCatalog);
            }
            catch(Exception ex)
            {
                m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", ex.Message, ex, ref AErrorObj);
            }

            return blnRet;
        }

        private void RefreshSchemaInfo()
        {
                // Only the rows are cleared; the table objects stay in m_DBSchema, so references
                // held by callers remain valid.
                m_SchemaResult.Clear();
                m_TableNameList.Clear();
                m_ColumnList.Clear();
                m_TypeList.Clear();
                m_PrimaryKey.Clear();

        }

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public bool GetDbInfo(out ExDataSet ADBSchemaDataSet)
        {
            bool blnRet = false;
            ADBSchemaDataSet = null;

            // The schema is read only while the flag is false. On the cached path the method
            // returns true but leaves ADBSchemaDataSet null, so the methods of this class read the
            // member tables directly.
            if (!m_IsLoadSchemaInfo)
            {
                // The schema reads use a separate short-lived connection built from m_DBInfo's
                // connection string, independent of the shared m_Connection.
                OleDbConnection myConn = new OleDbConnection(this.m_DBInfo.ConnectionString);
                myConn.Open();

                if (myConn.State == ConnectionState.Open)
                {
                    RefreshSchemaInfo();

                    // The restriction array gives TABLE_CATALOG, TABLE_SCHEMA, TABLE_NAME and
                    // TABLE_TYPE in that order, so only the type restriction applies and the list
                    // is limited to ordinary tables.
                    m_TableNameList.CustomCopy(myConn.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, new object[] {null, null, null, "Table"}));
                    m_TableNameList.TableName = "T_Tables";

                    // Columns and primary keys are read for every table. GetSpecifyTableSchemaInfo
                    // and IsPrimaryKey filter them by table name afterwards.
                    m_ColumnList.CustomCopy(myConn.GetOleDbSchemaTable(OleDbSchemaGuid.Columns, null));
                    m_ColumnList.TableName = "T_Columns";

                    // Provider_Types maps each DATA_TYPE code to the provider's type names;
                    // GetSpecifyTableSchemaInfo names column types through it.
                    m_TypeList.CustomCopy(myConn.GetOleDbSchemaTable(OleDbSchemaGuid.Provider_Types, null));
                    m_TypeList.TableName = "T_TypeList";

                    m_PrimaryKey.CustomCopy(myConn.GetOleDbSchemaTable(OleDbSchemaGuid.Primary_Keys, null));
                    m_PrimaryKey.TableName = "T_Primary_Keys";

                    myConn.Close();

                    ADBSchemaDataSet = m_DBSchema;

                    blnRet = true;

                    // The flag is set only after all four reads succeed. If any read throws, it
                    // stays false and the next call tries again.
                    m_IsLoadSchemaInfo = true;
                }
            }
            else
            {
                blnRet = true;
            }

            return blnRet;
        }


        /// <summary>
        /// 
        /// </summary>
        /// <param name="ADBSchemaDataSet"></param>
        /// <param name="AErrorObj"></param>
        /// <returns></returns>
        public bool GetDbInfo(out ExDataSet ADBSchemaDataSet, ref IErrorMsg AErrorObj)
        {
            bool blnRet = false;
            ADBSchemaDataSet = null;
            try
            {
                // Schema read failures become an error entry that ErrorTransact handles, and false
                // is returned.
                blnRet = GetDbInfo(out ADBSchemaDataSet);
            }
            catch (Exception ex)
            {
                blnRet = false;

                m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", ex.Message, ex, ref AErrorObj);
                ErrorTransact(AErrorObj);
            }
            return blnRet;
        }


        /// <summary>
        /// 
        /// </summary>
        /// <param name="ATableName"></param>
        /// <param name="AdtbResult"></param>
        /// <returns></returns>
        public override bool GetSpecifyTableSchemaInfo(string ATableName, out ExDataTable AdtbResult)
        {
            bool blnRet = false;
            // A fresh result table is created before anything else, so AdtbResult is never null,
            // even when the table is not found.
            AdtbResult = CreateSchemaResult();

            ExDataSet DBSchemaDataSet;
            if (GetDbInfo(out DBSchemaDataSet))
            {

                // If the columns are not loaded or the type list is empty, the method returns
                // false with an empty result that has no properties.
                if (m_ColumnList != null && m_TypeList != null && (m_TypeList.Rows.Count > 0))
                {

                    DataRow[] dtbColumn = null;
                    // The table name is placed inside a quoted DataTable filter expression, so
                    // only columns of that exact table are matched.
                    dtbColumn = m_ColumnList.Select("TABLE_NAME='" + ATableName + "'");

                    for (int key = 0; key < dtbColumn.Length; key++)
                    {
                        DataRow dtrColumn = dtbColumn[key];
                        DataRow[] dtrType = null;
                        // Several provider types can share one DATA_TYPE code; the TYPE_NAME of
                        // the first match names the column.
                        dtrType = m_TypeList.Select("DATA_TYPE='" + dtrColumn["DATA_TYPE"].ToString() + "'");
                        DataRow dtrOK;
                        dtrOK = AdtbResult.NewRow();

                        dtrOK["TableName"] = ATableName;
                        string lvarColName = dtrColumn["COLUMN_NAME"].ToString();
                        dtrOK["FieldName"] = lvarColName;
                        // XsWidth carries the column's numeric scale, which is DBNull for
                        // non-numeric columns.
                        dtrOK[SchemaTableFieldDefine.XsWidth] = dtrColumn["NUMERIC_SCALE"];
                        
                        // The boolean result goes into the string-typed PrimaryKey column; readers
                        // turn it back with ExConvert.ToBoolean.
                        dtrOK["PrimaryKey"] = IsPrimaryKey(m_PrimaryKey, ATableName, lvarColName);
                                  
                        string lvarTypeName = Convert.IsDBNull(dtrType[0]["TYPE_NAME"]) ? string.Empty : dtrType[0]["TYPE_NAME"].ToString();
                        dtrOK["Type"] = lvarTypeName;
                        // Example: for a column whose type name is "Long" and which reports no
                        // character length, TypeSize becomes GetTypeMinSize("Long") = 4 and Length
                        // stays DBNull. A 50-character text column gets 50 for both values.
                        dtrOK["TypeSize"] = Convert.IsDBNull(dtrColumn["CHARACTER_MAXIMUM_LENGTH"]) 
                            ? GetTypeMinSize(lvarTypeName) : dtrColumn["CHARACTER_MAXIMUM_LENGTH"];
                        dtrOK["Length"] = dtrColumn["CHARACTER_MAXIMUM_LENGTH"];
                        // The identity test works on the raw column row: its flags, nullability
                        // and data type code.
                        dtrOK[SchemaTableFieldDefine.IsIdentity] = IsIdentity(dtrColumn);
                        AdtbResult.Rows.Add(dtrOK);
                    }

                    AdtbResult.AcceptChanges();

                    // The DataSource property holds this database's EDatabaseName as four bytes
                    // from BitConverter. The update and create methods read it back with
                    // BitConverter.ToInt32 to choose the type comparison and conversion.
                    byte[] bSource = BitConverter.GetBytes((int)this.CurrDataBase);
                    AdtbResult.AddProperty("DataSource", bSource);
                    // Keying the result on FieldName lets callers use Rows.Find with a column
                    // name.
                    SetSchemaTablePK(AdtbResult);
                    // As SQLDataAccess: the PK property names the identity column (the copy and
                    // publish services drop or key on it).
                    AdtbResult.AddProperty("PK", StringHelper.ToByteArray(GetPKFieldName(AdtbResult)));
                    AdtbResult.TableName = ATableName;
                    AdtbResult.AcceptChanges();

                    // True only when the table has at least one column. Exists and the
                    // CheckTableSchema methods use this to tell an existing table from a missing
                    // one.
                    if (dtbColumn.Length > 0)
                    {
                        blnRet = true;
                    }
                    else
                    {
                        blnRet = false;
                    }
                }
            }
            return blnRet;
        }

        /// <summary>
        /// Only the first Primary_Keys row for the table and column is checked, and it counts only
        /// when its PK_Name equals "PrimaryKey" by StringEquals. A key column under any other
        /// constraint name gives false, and so does a column with no key row.
        /// </summary>
        private bool IsPrimaryKey(DataTable ATable, String AUserTableName, string AFieldName)
        {
            bool blnRet = false;
            string findFormatter = "({0} = '{1}') and ({2} = '{3}')";

            string findExpr = string.Format(findFormatter, "TABLE_NAME", AUserTableName, "COLUMN_NAME", AFieldName);
            DataRow[] dtr = ATable.Select(findExpr);

            if (dtr.Length > 0)
            {
                blnRet = CCommonOperation.StringEquals("PrimaryKey", dtr[0]["PK_Name"].ToString());

            }
            return blnRet;
        }

        /// <summary>
        /// A column counts as identity only when its column_flags equals one exact value, it is not
        /// nullable, and its data_type equals one exact code. Any other flag combination, including
        /// extra bits, gives false.
        /// </summary>
        private bool IsIdentity(DataRow ARow)
        {
            bool blnRet = false;

            Int32 flags = ExConvert.ToInt32(ARow["column_flags"]);
            Boolean bNullable = ExConvert.ToBoolean(ARow["is_nullable"]);
            Int32 data_type = ExConvert.ToInt32(ARow["data_type"]);

            if (flags == 0x5A && !bNullable && data_type == 3)
            {
                blnRet = true;
            }
            return blnRet;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="ATableName"></param>
        /// <param name="AdtbResult"></param>
        /// <param name="AErrorObj"></param>
        /// <returns> </returns>
        public bool GetSpecifyTableSchemaInfo(string ATableName, out ExDataTable AdtbResult, ref IErrorMsg AErrorObj)
        {
            bool blnRet = false;
            AdtbResult = CreateSchemaResult();
            try
            {
                // Exceptions from reading the schema become an error entry handled by
                // ErrorTransact, and false is returned.
                blnRet = GetSpecifyTableSchemaInfo(ATableName, out AdtbResult);
            }
            catch (Exception ex)
            {
                blnRet = false;

                m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", ex.Message, ex, ref AErrorObj);
                ErrorTransact(AErrorObj);
            }
            return blnRet;
        }

        public bool CheckTableSchema(ExDataTable ASourceSchema)
        {
            bool blnRet = false;
            // The source schema is passed through FilterSyncField first; the comparison then uses
            // whatever rows remain in it.
            FilterSyncField(ASourceSchema);

            ExDataTable fResultDtb;
            string userTableName = ASourceSchema.TableName;


            // The table counts as existing when the cached schema has at least one column for it;
            // only then is the layout compared instead of created.
            if (GetSpecifyTableSchemaInfo(userTableName, out fResultDtb))
            {
                // 当物理表已经存在的时候，开始执行比较并且，同步表结构
                blnRet = UpdateTableSchemaWithoutSync(ASourceSchema, fResultDtb);
            }
            else
            {
                blnRet = CreateTableWithoutSync(ASourceSchema);
            }

            return blnRet;
        }

        public bool CheckTableSchema(ExDataTable ASourceSchema, ref IErrorMsg AErrorObj)
        {
            bool blnRet = false;
            try
            {
                // Exceptions from comparing or creating the table become an error entry in
                // AErrorObj, and false is returned.
                blnRet = CheckTableSchema(ASourceSchema);
            }
            catch (Exception ex)
            {
                m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", ex.Message, ex, ref AErrorObj);
            }

            return blnRet;
        }


        public bool CheckTableSchemaBySync(ExDataTable ASourceSchema)
        {
            bool blnRet = false;
            // Same flow as CheckTableSchema, but uses the sync variants, which add the m_sync_id
            // and m_row_version bookkeeping columns.
            FilterSyncField(ASourceSchema);

            ExDataTable fResultDtb;
            string userTableName = ASourceSchema.TableName;


            if (GetSpecifyTableSchemaInfo(userTableName, out fResultDtb))
            {
                // 当物理表已经存在的时候，开始执行比较并且，同步表结构
                blnRet = UpdateTableSchemaBySync(ASourceSchema, fResultDtb);
            }
            else
            {
                blnRet = CreateTableBySync(ASourceSchema);
            }

            return blnRet;
        }

        public bool CheckTableSchemaBySync(ExDataTable ASourceSchema, ref IErrorMsg AErrorObj)
        {
            bool blnRet = false;
            try
            {
                // Exceptions from the sync comparison or creation become an error entry in
                // AErrorObj, and false is returned.
                blnRet = CheckTableSchemaBySync(ASourceSchema);
            }
            catch (Exception ex)
            {
                m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", ex.Message, ex, ref AErrorObj);
            }

            return blnRet;
        }


        private bool CheckSQLTypeSize(string AType)
        {
            return false;
        }


        /// <summary>
        /// Walks the source schema rows and brings the Access table in line: missing columns are
        /// added and columns whose type or size differ are altered. The return value reflects only
        /// the last row that acted or matched, so an earlier failure can be hidden.
        /// ATargetTableSchema is not reread inside the loop, so the identity checks see the layout
        /// from before this call.
        /// </summary>
        protected override bool UpdateTableSchemaWithoutSync(ExDataTable ASourceSchema, ExDataTable ATargetTableSchema)
        {
            bool blnRet = false;

            // 判断数据源

            byte[] fvarSource = ASourceSchema.GetDataPropertyValue("DataSource");
            // The source database kind is decoded from the four-byte DataSource property that
            // GetSpecifyTableSchemaInfo writes.
            EDatabaseName sourceDB = (EDatabaseName) BitConverter.ToInt32(fvarSource, 0);

            // Both tables are keyed on FieldName so that Rows.Find(colName) matches columns by
            // name.
            SetSchemaTablePK(ASourceSchema);
            SetSchemaTablePK(ATargetTableSchema);
            for (int key = 0; key < ASourceSchema.Rows.Count; key++)
            {
                DataRow currTableRow = ASourceSchema.Rows[key];
                string colName = currTableRow[SchemaTableFieldDefine.FieldName].ToString();
                bool lvarIsIdentity = ExConvert.ToBoolean(currTableRow[SchemaTableFieldDefine.IsIdentity]);
                DataRow updateTableRow = ATargetTableSchema.Rows.Find(colName);

                if (updateTableRow == null)
                {                    
                    // 判断new field对应的db schema 中是否已经存在w'ich的type 为auto增量的column
                    string aiFieldName = string.Empty;
                    // A missing identity column is added only when the target has no identity
                    // column yet. Otherwise the row is skipped and blnRet keeps its previous
                    // value.
                    if (lvarIsIdentity)
                    {
                        aiFieldName = GetPKFieldName(ATargetTableSchema);
                        if (string.IsNullOrEmpty(aiFieldName))
                        {
                            // dbschema中不存在auto inc column

                            // 添加新列
                            blnRet = AddColumn(currTableRow, sourceDB);
                        }
                    }
                    else
                    {
                        // 添加新列
                        blnRet = AddColumn(currTableRow, sourceDB);
                    }
                }
                else
                {
                    // 列存在

                    // 判断数据类型
                    if (lvarIsIdentity)
                    {
                        // An existing identity column is altered only when the target has no
                        // identity column; otherwise it is left alone.
                        string aiFieldName = GetPKFieldName(ATargetTableSchema);
                        if (string.IsNullOrEmpty(aiFieldName))
                        {
                            // dbschema中不存在auto inc column  更新字段类型
                            blnRet = UpdateFieldSchema(currTableRow, sourceDB, lvarIsIdentity);
                        }
                    }
                    else
                    {
                        string varSchemaInfo = currTableRow["Type"].ToString();
                        string varTargetInfo = updateTableRow["Type"].ToString();

                        // A source that is itself MSACCESS compares type names directly with
                        // SelfCompare; any other source uses SqlCompareSql.
                        EFieldTypeCompareMode EFTCompMode = EFieldTypeCompareMode.SqlCompareSql;
                        if (sourceDB == EDatabaseName.MSACCESS)
                        {
                            EFTCompMode = EFieldTypeCompareMode.SelfCompare;
                        }

                        if (TypeCompare(varSchemaInfo, varTargetInfo, EFTCompMode))
                        {
                            // 检查 length
                            int colTypeSize = ExConvert.ToInt32(currTableRow[SchemaTableFieldDefine.TypeSize]);
                            int colLength = ExConvert.ToInt32(currTableRow[SchemaTableFieldDefine.Length]);
                            int toCompareTypeSize = ExConvert.ToInt32(updateTableRow[SchemaTableFieldDefine.TypeSize]);
                            int toCompareLength = ExConvert.ToInt32(updateTableRow[SchemaTableFieldDefine.Length]);

                            // A column is kept when either TypeSize or Length agrees. Example:
                            // source 50/50 against target 50/100 is kept because TypeSize matches,
                            // while 50/50 against 100/100 is altered.
                            if ((colTypeSize == toCompareTypeSize) || (colLength == toCompareLength))
                            {
                                blnRet = true;
                            }
                            else
                            {
                                blnRet = UpdateFieldSchema(currTableRow, sourceDB, lvarIsIdentity);
                            }
                        }
                        else
                        {
                            // Any type mismatch leads to an ALTER COLUMN built from the source
                            // row.
                            blnRet = UpdateFieldSchema(currTableRow, sourceDB, lvarIsIdentity);
                        }
                    }

                }

            }

            return blnRet;
        }


        /// <summary>
        /// Like UpdateTableSchemaWithoutSync, but maps the bookkeeping columns: the source identity
        /// column becomes a plain m_sync_id column, and a source m_time column also yields
        /// m_row_version. Rows of ASourceSchema are renamed in place, so the caller's schema table
        /// is changed.
        /// </summary>
        protected override bool UpdateTableSchemaBySync(ExDataTable ASourceSchema, ExDataTable ATargetTableSchema)
        {
            bool blnRet = false;

            // 判断数据源 

            byte[] fvarSource = ASourceSchema.GetDataPropertyValue("DataSource");
            EDatabaseName sourceDB = (EDatabaseName) BitConverter.ToInt32(fvarSource, 0);
            SetSchemaTablePK(ASourceSchema);
            SetSchemaTablePK(ATargetTableSchema);
            for (int key = 0; key < ASourceSchema.Rows.Count; key++)
            {
                DataRow currTableRow = ASourceSchema.Rows[key];
                string colName = currTableRow[SchemaTableFieldDefine.FieldName].ToString();
                bool lvarIsIdentity = ExConvert.ToBoolean(currTableRow[SchemaTableFieldDefine.IsIdentity]);

                if (lvarIsIdentity)
                {
                    // m_rid
                    DataRow colPK = ASourceSchema.Rows.Find("m_time");
                    // The sync id column is added only for sources that carry m_time, and only
                    // when the target has no m_sync_id yet.
                    if (colPK != null)
                    {
                        DataRow updateTableRow = ATargetTableSchema.Rows.Find("m_sync_id");
                        if (updateTableRow == null)
                        {
                            // The source row is renamed and stripped of its identity flag, so
                            // AddColumn emits a plain column of the identity row's type. The row
                            // keeps the new name afterwards.
                            currTableRow[SchemaTableFieldDefine.FieldName] = "m_sync_id";
                            currTableRow[SchemaTableFieldDefine.IsIdentity] = false;

                            // 添加新列
                            blnRet = AddColumn(currTableRow, sourceDB);
                        }
                    }
                }
                else if(CCommonOperation.StringEquals(colName,"m_time"))
                {
                    // m_time is added when missing. The same row is then reused for m_row_version,
                    // typed Bigint, with the m_time row's size and scale.
                    DataRow updateTableRow = ATargetTableSchema.Rows.Find("m_time");
                    if (updateTableRow == null)
                    {
                        currTableRow[SchemaTableFieldDefine.FieldName] = "m_time";
                        // 添加新列
                        blnRet = AddColumn(currTableRow, sourceDB);
                    }

                    updateTableRow = ATargetTableSchema.Rows.Find("m_row_version");
                    if (updateTableRow == null)
                    {
                        // After this rename the source row is named m_row_version, so later
                        // lookups of m_time in ASourceSchema no longer find it.
                        currTableRow[SchemaTableFieldDefine.FieldName] = "m_row_version";
                        currTableRow[SchemaTableFieldDefine.Type] = "Bigint";
                        // 添加新列
                        blnRet = AddColumn(currTableRow, sourceDB);
                    }
                    
                }
                else
                {
                    // 列 （非pk、非m_time） 集合

                    DataRow updateTableRow = ATargetTableSchema.Rows.Find(colName);

                    // The remaining columns follow the same add, compare and alter rules as the
                    // non-sync path, with no identity special case.
                    if (updateTableRow == null)
                    {
                        blnRet = AddColumn(currTableRow, sourceDB);
                    }
                    else
                    {
                        string varSchemaInfo = currTableRow["Type"].ToString();
                        string varTargetInfo = updateTableRow["Type"].ToString();

                        EFieldTypeCompareMode EFTCompMode = EFieldTypeCompareMode.SqlCompareSql;
                        if (sourceDB == EDatabaseName.MSACCESS)
                        {
                            EFTCompMode = EFieldTypeCompareMode.SelfCompare;
                        }

                        if (TypeCompare(varSchemaInfo, varTargetInfo, EFTCompMode))
                        {
                            // 检查 length
                            int colTypeSize = ExConvert.ToInt32(currTableRow[SchemaTableFieldDefine.TypeSize]);
                            int colLength = ExConvert.ToInt32(currTableRow[SchemaTableFieldDefine.Length]);
                            int toCompareTypeSize = ExConvert.ToInt32(updateTableRow[SchemaTableFieldDefine.TypeSize]);
                            int toCompareLength = ExConvert.ToInt32(updateTableRow[SchemaTableFieldDefine.Length]);

                            // A column is kept when either TypeSize or Length agrees; otherwise it
                            // is altered to the source definition.
                            if ((colTypeSize == toCompareTypeSize) || (colLength == toCompareLength))
                            {
                                blnRet = true;
                            }
                            else
                            {
                                blnRet = UpdateFieldSchema(currTableRow, sourceDB, lvarIsIdentity);
                            }

                        }
                        else
                        {
                            blnRet = UpdateFieldSchema(currTableRow, sourceDB, lvarIsIdentity);
                        }
                    }
                }
            }
            
            return blnRet;
        }


        protected bool UpdateTableSchema_Old(ExDataTable ASourceSchema, ExDataTable ATargetTableSchema)
        {
            bool blnRet = false;

            // 判断数据源

            byte[] fvarSource = ASourceSchema.GetDataPropertyValue("DataSource");
            EDatabaseName sourceDB = (EDatabaseName) BitConverter.ToInt32(fvarSource, 0);

            SetSchemaTablePK(ATargetTableSchema);
            for (int key = 0; key < ASourceSchema.Rows.Count; key++)
            {
                DataRow currTableRow = ASourceSchema.Rows[key];
                string colName = currTableRow["FieldName"].ToString();
                bool lvarIsIdentity = ExConvert.ToBoolean(currTableRow["IsIdentity"]);

                if (lvarIsIdentity)
                {
                    // m_sync_id

                    DataRow updateTableRow = ATargetTableSchema.Rows.Find("m_sync_id");
                    if (updateTableRow == null)
                    {
                        currTableRow[SchemaTableFieldDefine.FieldName] = "m_sync_id";
                        currTableRow[SchemaTableFieldDefine.IsIdentity] = false;

                        // 添加新列
                        blnRet = AddColumn(currTableRow, sourceDB);
                    }
                }
                else if (CCommonOperation.StringEquals(colName, "m_time"))
                {
                    DataRow updateTableRow = ATargetTableSchema.Rows.Find("m_time");
                    if (updateTableRow == null)
                    {
                        currTableRow[SchemaTableFieldDefine.FieldName] = "m_time";
                        // 添加新列
                        blnRet = AddColumn(currTableRow, sourceDB);
                    }

                    updateTableRow = ATargetTableSchema.Rows.Find("m_row_version");
                    if (updateTableRow == null)
                    {
                        currTableRow[SchemaTableFieldDefine.FieldName] = "m_row_version";
                        currTableRow[SchemaTableFieldDefine.Type] = "Bigint";
                        // 添加新列
                        blnRet = AddColumn(currTableRow, sourceDB);
                    }

                }
                else
                {
                    // 列 （非pk、非m_time） 集合

                    DataRow updateTableRow = ATargetTableSchema.Rows.Find(colName);

                    if (updateTableRow == null)
                    {
                        blnRet = AddColumn(currTableRow, sourceDB);
                    }
                    else
                    {
                        string varSchemaInfo = currTableRow["Type"].ToString();
                        string varTargetInfo = updateTableRow["Type"].ToString();

                        EFieldTypeCompareMode EFTCompMode = EFieldTypeCompareMode.SqlCompareAccess;
                        if (sourceDB == EDatabaseName.MSACCESS)
                        {
                            EFTCompMode = EFieldTypeCompareMode.SelfCompare;
                        }

                        if (TypeCompare(varSchemaInfo, varTargetInfo, EFTCompMode))
                        {
                            if (CheckSQLTypeSize(varTargetInfo))
                            {
                                blnRet = true;
                            }
                            else
                            {
                                // 检查 length
                                int colTypeSize = ExConvert.ToInt32(currTableRow[SchemaTableFieldDefine.TypeSize]);
                                int colLength = ExConvert.ToInt32(currTableRow[SchemaTableFieldDefine.Length]);
                                int colXsWidth = ExConvert.ToInt32(currTableRow[SchemaTableFieldDefine.XsWidth]);

                                int toCompareTypeSize = ExConvert.ToInt32(updateTableRow[SchemaTableFieldDefine.TypeSize]);
                                int toCompareLength = ExConvert.ToInt32(updateTableRow[SchemaTableFieldDefine.Length]);
                                int toCompareXsWidth = ExConvert.ToInt32(updateTableRow[SchemaTableFieldDefine.XsWidth]);

                                if ((colTypeSize == toCompareTypeSize) || (colLength == toCompareLength))
                                {
                                    if (colXsWidth == toCompareXsWidth)
                                    {
                                        blnRet = true;
                                        continue;
                                    }
                                }

                                blnRet = UpdateFieldSchema(currTableRow, sourceDB, lvarIsIdentity);
                            }
                        }
                        else
                        {
                            blnRet = UpdateFieldSchema(currTableRow, sourceDB, lvarIsIdentity);
                        }
                    }
                }
            }

            return blnRet;
        }

        /// <summary>
        /// 已知问题：
        /// 增加自动增量主键的时候，需要考虑物理表已是否存在存自动增量列
        /// </summary>
        /// <param name="ASourceSchema"></param>
        /// <param name="ASourceDBName"></param>
        /// <returns></returns>
        private bool AddColumn(DataRow ASourceSchema, EDatabaseName ASourceDBName)
        {
            bool blnRet = false;
            long lngCount = 0;

            StringBuilder SB = new StringBuilder();
            string ColName = ASourceSchema["TableName"].ToString();
            string FieldName = ASourceSchema["FieldName"].ToString();
            string FieldType = ASourceSchema["Type"].ToString();
            int TypeSize = ExConvert.ToInt32(ASourceSchema["TypeSize"]);
            int lvarXsWidth = ExConvert.ToInt32(ASourceSchema[SchemaTableFieldDefine.XsWidth]);
            

            bool lvarIsIdentity = ExConvert.ToBoolean(ASourceSchema["IsIdentity"]);

            // Identity columns always get int IDENTITY(1,1) PRIMARY KEY, whatever their source
            // type. Others are typed by ConvertTypeAndLength from the type name, TypeSize, scale
            // and source database, e.g. "alter table T add id int IDENTITY(1,1) PRIMARY KEY".
            if (lvarIsIdentity)
            {
                SB.Append("alter table " + ColName + " add " + FieldName + " int IDENTITY(1,1) PRIMARY KEY ");
            }
            else
            {
                SB.Append("alter table " + ColName + " add " + FieldName + " " + ConvertTypeAndLength(FieldType, TypeSize, lvarXsWidth, ASourceDBName));
            }

            // Execute returning more than zero counts as success.
            blnRet = Execute(SB.ToString(), out lngCount) > 0;
            // Clearing the flag makes the next schema read include the new column. If Execute
            // throws, this line is not reached and the cache stays as it was.
            m_IsLoadSchemaInfo = false;
            return blnRet;
        }


        private bool AddColumn(DataRow ASourceSchema, EDatabaseName ASourceDBName, ref IErrorMsg AErrorObj)
        {
            bool blnRet = false;
            StringBuilder SB = new StringBuilder();
            try
            {
                blnRet = AddColumn(ASourceSchema, ASourceDBName);
            }
            catch (Exception ex)
            {
                blnRet = false;

                m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", ex.Message, ex, ref AErrorObj);
            }
            return blnRet;
        }

        private bool DeleteField(string ATableName, string AFieldName)
        {
            bool blnRet = false;
            long lngCount = 0;
            string SQLString = String.Format("ALTER TABLE {0} DROP COLUMN {1}", ATableName, AFieldName);

            blnRet = Execute(SQLString, out lngCount) > 0;
            m_IsLoadSchemaInfo = false;
            return blnRet;
        }

        
        private bool UpdateFieldSchema(DataRow ASourceSchema, EDatabaseName ASourceDBName, bool AIsIdentity)
        {
            bool blnRet = false;
            long lngCount = 0;

            StringBuilder SB = new StringBuilder();
            string lvarTableName = ASourceSchema["TableName"].ToString();
            string lvarFieldName = ASourceSchema["FieldName"].ToString();
            string lvarFieldType = ASourceSchema["Type"].ToString();

            int lvarXsWidth = ExConvert.ToInt32(ASourceSchema[SchemaTableFieldDefine.XsWidth]);
            
            int lvarFieldlen = 0;

            // A column with a positive scale is sized by Length, otherwise by TypeSize. Example: a
            // decimal with scale 2 and Length 18 passes 18, and a text column with scale 0 and
            // TypeSize 50 passes 50.
            if (lvarXsWidth > 0)
            {
                lvarFieldlen = ExConvert.ToInt32(ASourceSchema[SchemaTableFieldDefine.Length]); 
            }
            else
            {
                lvarFieldlen = ExConvert.ToInt32(ASourceSchema["TypeSize"]);
            }


            // An identity column gets IDENTITY(1,1) appended after the converted type; no PRIMARY
            // KEY is added on alter.
            if (AIsIdentity)
            {
                // has  IDENTITY(1,1)
                SB.Append("alter table " + lvarTableName + " alter column " + lvarFieldName + " "
                          + ConvertTypeAndLength(lvarFieldType, lvarFieldlen, lvarXsWidth, ASourceDBName) + " IDENTITY(1,1)");

            }
            else
            {
                SB.Append("alter table " + lvarTableName + " alter column " + lvarFieldName + " "
                          + ConvertTypeAndLength(lvarFieldType, lvarFieldlen, lvarXsWidth, ASourceDBName));
            }

            // Execute errors are only logged here, so callers see just false and no exception.
            try
            {
                blnRet = Execute(SB.ToString(), out lngCount) > 0;
            }
            catch (Exception ex)
            {
                this.m_ErrorManager.WriteErrorLog(ex.Message);
            }

            // The schema cache is invalidated even when the statement failed, since a failed ALTER
            // may still have changed the table.
            m_IsLoadSchemaInfo = false;
            return blnRet;
        }


        private bool UpdateFieldSchema(DataRow ASourceSchema, EDatabaseName ASourceDBName, 
                                       bool AIsIdentity, ref IErrorMsg AErrorObj)
        {
            bool blnRet = false;
            StringBuilder SB = new StringBuilder();
            try
            {
                blnRet = UpdateFieldSchema(ASourceSchema, ASourceDBName, AIsIdentity);
            }
            catch (Exception ex)
            {
                blnRet = false;

                m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", ex.Message, ex, ref AErrorObj);
            }
            return blnRet;
        }

        private bool UpdateFieldSchemaWithoutSchemaInfo(string ATableName, string AColName, string ATypeName, int ALength)
        {
            bool blnRet = false;
            StringBuilder SB = new StringBuilder();
            long lngCount;

            if (string.Compare(ATypeName, "text", true) == 0)
            {
                SB.Append(string.Format("alter table {0} alter {1} {2}", ATableName, AColName, ATypeName));
            }
            else if (string.Compare(ATypeName, "CHARACTER", true) == 0)
            {
                SB.Append(string.Format("alter table {0} alter {1} {2}({3})", ATableName, AColName, ATypeName, ALength));
            }
            else
            {
                SB.Append(string.Format("alter table {0} alter {1} {2}", ATableName, AColName, ATypeName));
            }

            lngCount = 0;
            Execute(SB.ToString(), out lngCount, ref m_ErrorObj);

            if (m_ErrorObj.IsOK)
            {
                blnRet = true;
            }

            return blnRet;
        }


        protected bool CreateTableWithoutSync(ExDataTable ASourceTableSchema)
        {
            bool blnRet = false;

            long lngCount = 0;

            // 判断数据源
            byte[] fvarSource = ASourceTableSchema.GetDataPropertyValue("DataSource");
            EDatabaseName sourceDB = (EDatabaseName) BitConverter.ToInt32(fvarSource, 0);

            if ((ASourceTableSchema != null) && (ASourceTableSchema.Rows.Count > 0))
            {
                // A schema table without a key is keyed on its field-name column. The
                // DataColumnCollection indexer falls back to a case-insensitive match, so
                // "fieldname" finds FieldName.
                if ((ASourceTableSchema.PrimaryKey == null) || (ASourceTableSchema.PrimaryKey.Length == 0))
                {
                    ASourceTableSchema.PrimaryKey = new DataColumn[]{ASourceTableSchema.Columns["fieldname"]};
                }


                string lvarExpression = ASourceTableSchema.TableName;
                // create table test(userid long PRIMARY KEY , username text(25) NOT NULL, password text(25) NOT NULL )
                StringBuilder SqlUpdateString = new StringBuilder();



                // Example: rows id (identity, primary key) and name produce "create table T (id
                // int IDENTITY(1,1) PRIMARY KEY, name <converted type>)".
                SqlUpdateString.Append("create table " + lvarExpression + " (");
                for (int key = 0; key < ASourceTableSchema.Rows.Count; key++)
                {
                    DataRow currTableRow = ASourceTableSchema.Rows[key];

                    string lvarFieldName;
                    string lvarType;
                    int lvarLengh;
                    bool lvarIsIdentity;
                    bool lvarIsPK;
                    int lvarXsWidth;
                    
                    lvarFieldName = currTableRow["FieldName"].ToString();
                    lvarType = string.Empty;
                    lvarLengh = ExConvert.ToInt32(currTableRow["TypeSize"]);
                    lvarIsIdentity = ExConvert.ToBoolean(currTableRow["IsIdentity"]);
                    lvarIsPK = ExConvert.ToBoolean(currTableRow["PRIMARYKEY"]);
                    lvarXsWidth = ExConvert.ToInt32(currTableRow[SchemaTableFieldDefine.XsWidth]);
                    
                    lvarType = currTableRow["Type"].ToString();

                    // Identity columns are always int IDENTITY(1,1); PRIMARY KEY is appended
                    // separately, from the row's PRIMARYKEY flag.
                    if (lvarIsIdentity)
                    {
                        SqlUpdateString.Append(lvarFieldName + " int IDENTITY(1,1)");

                    }
                    else
                    {
                        SqlUpdateString.Append(lvarFieldName + " " + ConvertTypeAndLength(lvarType, lvarLengh, lvarXsWidth, sourceDB));

                    }

                    if (lvarIsPK)
                    {
                        SqlUpdateString.Append(" PRIMARY KEY");
                    }


                    // A separator goes only between column definitions, never after the last one.
                    if (key < ASourceTableSchema.Rows.Count - 1)
                    {
                        SqlUpdateString.Append(", ");
                    }

                }
                SqlUpdateString.Append(")");



                lngCount = 0;
                // A single CREATE TABLE statement holds every column; success clears the cache so
                // the new table is seen by the next schema read.
                blnRet = Execute(SqlUpdateString.ToString(), out lngCount) > 0;
                m_IsLoadSchemaInfo = false;


            }


            return blnRet;
        }

        protected bool CreateTableWithoutSync(ExDataTable ASourceTableSchema, ref IErrorMsg AErrorObj)
        {
            bool blnRet = false;
            
            try
            {
                blnRet = this.CreateTableWithoutSync(ASourceTableSchema);
            }
            catch (Exception ex)
            {
                blnRet = false;

                m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", ex.Message, ex, ref AErrorObj);
            }
            return blnRet;
        }


        protected bool CreateTableBySync(ExDataTable ASourceTableSchema)
        {
            bool blnRet = false;

            long lngCount = 0;

            // 判断数据源
            byte[] fvarSource = ASourceTableSchema.GetDataPropertyValue("DataSource");
            EDatabaseName sourceDB = (EDatabaseName) BitConverter.ToInt32(fvarSource, 0);

            if ((ASourceTableSchema != null) && (ASourceTableSchema.Rows.Count > 0))
            {
                if ((ASourceTableSchema.PrimaryKey == null) || (ASourceTableSchema.PrimaryKey.Length == 0))
                {
                    // The key on field names is needed here because Rows.Find is called on this
                    // schema table below.
                    ASourceTableSchema.PrimaryKey = new DataColumn[]{ASourceTableSchema.Columns["fieldname"]};
                }


                string lvarExpression = ASourceTableSchema.TableName;
                // create table test(userid long PRIMARY KEY , username text(25) NOT NULL, password text(25) NOT NULL )
                StringBuilder SqlUpdateString = new StringBuilder();



                SqlUpdateString.Append("create table " + lvarExpression + " (");
                for (int key = 0; key < ASourceTableSchema.Rows.Count; key++)
                {
                    DataRow currTableRow = ASourceTableSchema.Rows[key];

                    string lvarFieldName;
                    string lvarType;
                    int lvarLengh;
                    bool lvarIsIdentity;
                    bool lvarIsPK;
                    int lvarXsWidth;
                    
                    lvarFieldName = currTableRow["FieldName"].ToString();
                    lvarType = string.Empty;
                    lvarLengh = ExConvert.ToInt32(currTableRow["TypeSize"]);
                    lvarIsIdentity = ExConvert.ToBoolean(currTableRow["IsIdentity"]);
                    lvarIsPK = ExConvert.ToBoolean(currTableRow["PRIMARYKEY"]);
                    lvarXsWidth = ExConvert.ToInt32(currTableRow[SchemaTableFieldDefine.XsWidth]);
                    
                    lvarType = currTableRow["Type"].ToString();

                    // An m_time row also emits an m_row_version column typed Bigint, using the
                    // m_time row's length and scale. The PRIMARYKEY flag is not applied in this
                    // branch.
                    if (CCommonOperation.StringEquals(lvarFieldName,"m_time"))
                    {
                        // m_row_version
                        SqlUpdateString.Append(lvarFieldName + " " + ConvertTypeAndLength(lvarType, lvarLengh, lvarXsWidth, sourceDB));
                        SqlUpdateString.Append(", ");

                        lvarFieldName = "m_row_version";
                        lvarType = "Bigint";
                        SqlUpdateString.Append("m_row_version " + ConvertTypeAndLength(lvarType, lvarLengh, lvarXsWidth, sourceDB) + " ");
                    }
                    else if (lvarIsIdentity)
                    {
                        // In a new table the identity column stays an identity, unlike the update
                        // path, and PRIMARY KEY follows its flag.
                        SqlUpdateString.Append(lvarFieldName + " int IDENTITY(1,1)");

                        if (lvarIsPK)
                        {
                            SqlUpdateString.Append(" PRIMARY KEY");
                        }

                        // When the schema has m_time but no m_sync_id row, an m_sync_id column of
                        // the identity row's Type is emitted next to it.
                        DataRow colPK = ASourceTableSchema.Rows.Find("m_time");
                        if (colPK != null)
                        {
                            DataRow updateTableRow = ASourceTableSchema.Rows.Find("m_sync_id");
                            if (updateTableRow == null)
                            {
                                SqlUpdateString.Append(", ");

                                SqlUpdateString.Append("m_sync_id " + ConvertTypeAndLength(lvarType, lvarLengh, lvarXsWidth, sourceDB) + " ");
                            }
                        }

                        
                    }
                    else
                    {
                        SqlUpdateString.Append(lvarFieldName + " " + ConvertTypeAndLength(lvarType, lvarLengh, lvarXsWidth, sourceDB));

                        if (lvarIsPK)
                        {
                            SqlUpdateString.Append(" PRIMARY KEY");
                        }
                    }
                    
                    // Separators are added only between rows; the extra columns above bring their
                    // own separators.
                    if (key < ASourceTableSchema.Rows.Count - 1)
                    {
                        SqlUpdateString.Append(", ");
                    }

                }
                SqlUpdateString.Append(")");



                lngCount = 0;
                // Success clears the schema cache so the next read sees the new table.
                blnRet = Execute(SqlUpdateString.ToString(), out lngCount) > 0;
                m_IsLoadSchemaInfo = false;


            }


            return blnRet;
        }

        protected bool CreateTableBySync(ExDataTable ASourceTableSchema, ref IErrorMsg AErrorObj)
        {
            bool blnRet = false;
            
            try
            {
                blnRet = this.CreateTableBySync(ASourceTableSchema);
            }
            catch (Exception ex)
            {
                blnRet = false;

                m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", ex.Message, ex, ref AErrorObj);
            }
            return blnRet;
        }


        public bool SyncData(ExDataTable ASourceData)
        {
            bool blnRet = false;

            // Null data skips the refresh entirely. RefreshService runs before Activated is
            // checked, so a successful refresh counts towards it.
            if ((ASourceData != null) && (RefreshService()) && Activated)
            {
                // Data without a SchemaInfo property, or with null bytes in it, returns false and
                // nothing is written.
                if (ASourceData.FindProperty("SchemaInfo"))
                {
                    // 取得数据库源信息
                    byte[] bSchemaTable = ASourceData.GetDataPropertyValue("SchemaInfo");


                    if (bSchemaTable != null)
                    {
                        ExDataTable dtb = new ExDataTable();
                        // The serialized schema bytes are assigned to a new table, which rebuilds
                        // the source schema including its properties and table name.
                        dtb.Vdata = bSchemaTable;


                        // 处理记录自动增量列问题
                        string fieldPk = GetPKFieldName(dtb);

                        // 判断当前数据库是否 已经拥有 dtbtableschema对应的物理表
                        if (CheckTableSchemaBySync(dtb))
                        {                            
                            // GetPKFieldName reads dtb before CheckTableSchemaBySync runs, so it
                            // sees the source names, not rows renamed there.
                            blnRet = UpdateData(dtb.TableName, (System.Data.DataTable) ASourceData, fieldPk);

                        }
                    }

                }
            }

            return blnRet;
        }


        public bool SyncData(ExDataTable ASourceData, ref IErrorMsg AErrorObj)
        {
            bool blnRet = false;
            try
            {
                blnRet = this.SyncData(ASourceData);
            }
            catch (Exception ex)
            {

                m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", ex.Message, null, ref AErrorObj);
                ErrorTransact(AErrorObj);
            }
            return blnRet;
        }


        private bool CheckData(string ATableName, long ASyncID)
        {
            bool blnRet = false;

            // OLE DB binds the "?" placeholder by position, so the single parameter receives the
            // sync id.
            string SQL = string.Format("select count(1) as m_count from {0} where {1} = ?", ATableName, "m_sync_id");
            IDataParameter[] tmpDBParams = null;
            CreateDBParameters(1, out tmpDBParams);
            tmpDBParams[0].Value = ASyncID;

            System.Data.DataTable dtbResult = null;
            long lngCount = GetDataTable(SQL, ref dtbResult, tmpDBParams);

            // True only when the query returned a row and its count is above zero; a failed query
            // counts as a missing row.
            if (lngCount > 0 && dtbResult.Rows.Count > 0 && ExConvert.ToInt64(dtbResult.Rows[0]["m_count"]) > 0)
            {
                blnRet = true;
            }

            return blnRet;
        }


        private bool CheckData(string ATableName, long ASyncID, ref IErrorMsg AErrorObj)
        {
            bool blnRet = false;
            try
            {
                blnRet = this.CheckData(ATableName, ASyncID);
            }
            catch (Exception ex)
            {

                m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", ex.Message, ex, ref AErrorObj);
            }

            return blnRet;
        }

        /// <summary>
        /// Copies each source row into the target table: a row whose sync id is not found yet is
        /// inserted, and any other row is updated where m_sync_id matches. Statements name
        /// ATable.TableName; ATargetTableName is used only for the existence check. An empty table
        /// returns false.
        /// </summary>
        private bool UpdateData(string ATargetTableName, System.Data.DataTable ATable, string ASyncFieldName)
        {
            bool blnRet = false;

            StringBuilder headerSB = new StringBuilder();
            StringBuilder realSB = new StringBuilder();
            IDataParameter[] DBParams = null;

            int iCnt = ATable.Columns.Count;
            // There is one parameter per column plus one extra for the WHERE clause of an update.
            CreateDBParameters(iCnt + 1, out DBParams);

            string SQL = string.Empty;
            for (int i = 0; i < ATable.Rows.Count; i++)
            {
                DataRow Row = ATable.Rows[i];

                headerSB.Remove(0, headerSB.Length);
                realSB.Remove(0, realSB.Length);
                long lngSyncID = ExConvert.ToInt64(Row[ASyncFieldName]);
                // Every row costs one extra COUNT query before its insert or update.
                bool blnCheckData = !CheckData(ATargetTableName, lngSyncID);

                for (int j = 0; j < ATable.Columns.Count; j++)
                {
                    string varColumName = ATable.Columns[j].ColumnName;

                    if (blnCheckData)
                    {
                        // The source m_rid column is written to m_sync_id, so the source row id
                        // becomes the target's sync id; the other columns are copied by position.
                        if (CCommonOperation.StringEquals(varColumName, "m_rid"))
                        {
                            headerSB.Append("m_sync_id");
                            DBParams[j].Value = Row["m_rid"]; //替换 slave db 中的sync_id
                        }
                        else
                        {
                            headerSB.Append(varColumName);
                            DBParams[j].Value = Row[j];
                        }

                        realSB.Append("?");

                    }
                    else
                    {
                        if (CCommonOperation.StringEquals(varColumName, "m_rid"))
                        {
                            headerSB.Append(string.Format("{0} = ?", "m_sync_id"));
                            DBParams[j].Value = Row["m_rid"];
                        }
                        else
                        {
                            headerSB.Append(string.Format("{0} = ?", varColumName));
                            DBParams[j].Value = Row[j];
                        }
                    }


                    if (j < (ATable.Columns.Count - 1))
                    {
                        headerSB.Append(",");

                        realSB.Append(",");
                    }
                    else
                    {
                        if (blnCheckData)
                        {
                            // Example: for columns m_rid, name and m_time this gives "insert into
                            // T(m_sync_id,name,m_time) values(?,?,?)".
                            SQL = String.Format("insert into {0}({1}) values({2}) ", ATable.TableName, headerSB.ToString(), realSB.ToString());
                        }
                        else
                        {
                            // Example: "update T set m_sync_id = ?,name = ?,m_time = ? where
                            // m_sync_id = ?", with the last parameter holding the row's sync id.
                            SQL = String.Format("update {0} set {1} where m_sync_id = ?", ATable.TableName, headerSB.ToString());
                            DBParams[iCnt].Value = lngSyncID;
                        }
                    }
                }

                long lngCount = 0;
                IDataParameter[] lExecParams = DBParams;
                if (blnCheckData)
                {
                    // Inserts have only iCnt placeholders, so the trailing WHERE parameter is
                    // dropped; OLE DB binds the rest by position.
                    Array.Resize(ref lExecParams, iCnt);
                }
                blnRet = Execute(SQL, out lngCount, lExecParams) > 0;

                // 遍历所有行，执行更新操作
                if (!blnRet)
                {
                    // 事务已经无法执行
                    break;
                }
            }
            return blnRet;
        }

        private bool UpdateData(string ATargetTableName, System.Data.DataTable ATable, string ASyncFieldName, ref IErrorMsg AErrorObj)
        {
            bool blnRet = false;
            try
            {
                blnRet = this.UpdateData(ATargetTableName, ATable, ASyncFieldName);
            }
            catch (Exception ex)
            {

                m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", ex.Message, ex, ref AErrorObj);
            }

            return blnRet;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="ATypeName"></param>
        /// <returns></returns>
        public string GetFieldTypeName(string ATypeName)
        {
            // Lookup is case-insensitive because the key is lower-cased first, e.g. "VARCHAR"
            // looks up "varchar". An unknown type gives an empty string.
            ATypeName = ATypeName.ToLower();
            if (m_TypeTable.ContainsKey(ATypeName))
            {
                return m_TypeTable[ATypeName];
            }
            return string.Empty;
        }

        public string GetAccessFieldTypeNameBySQL(string ATypeName)
        {
            // Same lower-cased lookup, in m_SQLTypeTable; an unknown name gives an empty string.
            ATypeName = ATypeName.ToLower();
            if (m_SQLTypeTable.ContainsKey(ATypeName))
            {
                return m_SQLTypeTable[ATypeName];
            }
            return string.Empty;
        }

        private int GetTypeMinSize(string ATypeName)
        {
            // Example: "Currency" becomes "currency" and returns 8. An unknown name returns 0.
            ATypeName = ATypeName.ToLower();
            if (m_TypeMinSize.ContainsKey(ATypeName))
            {
                return m_TypeMinSize[ATypeName];
            }
            return 0;
            
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="ATypeName"></param>
        /// <returns></returns>
        public DbType GetDBFieldTypeName(string ATypeName)
        {
            // An unknown type name maps to DbType.String rather than failing.
            ATypeName = ATypeName.ToLower();
            if (m_DBTypeTable.ContainsKey(ATypeName))
            {
                return m_DBTypeTable[ATypeName];
            }
            return DbType.String;
        }

        #region "私有方法"

        /// <summary>
        /// 
        /// </summary>
        private void CreateTypeMinSize()
        {
            // Dictionary.Add throws on a duplicate key, so this must run once per instance; only
            // the constructors call it.
            m_TypeMinSize.Add("short", 2);
            m_TypeMinSize.Add("long", 4);
            m_TypeMinSize.Add("single", 4);
            m_TypeMinSize.Add("double", 8);
            m_TypeMinSize.Add("currency", 8);

            m_TypeMinSize.Add("datetime", 8);
            m_TypeMinSize.Add("bit", 1);
            m_TypeMinSize.Add("byte", 1);
            m_TypeMinSize.Add("guid", 36);

            m_TypeMinSize.Add("bigbinary", 1);
            m_TypeMinSize.Add("longbinary", 16);
            m_TypeMinSize.Add("varbinary", 1);

            m_TypeMinSize.Add("longtext", 16);
            m_TypeMinSize.Add("varchar", 1);

            m_TypeMinSize.Add("decimal", 9);
        }

        /// <summary>
        /// 
        /// </summary>
        private void CreateDBSchemaDataSet()
        {

            // The four tables are added to m_DBSchema under fixed names; GetDbInfo fills these
            // same objects.
            m_TableNameList = new ExDataTable("T_Tables");
            m_ColumnList = new ExDataTable("T_Columns");
            m_TypeList = new ExDataTable("T_TypeList");
            m_PrimaryKey = new ExDataTable("T_Primary_Keys");

            m_DBSchema.Tables.Add(m_TableNameList);
            m_DBSchema.Tables.Add(m_ColumnList);
            m_DBSchema.Tables.Add(m_TypeList);
            m_DBSchema.Tables.Add(m_PrimaryKey);
        }

        /// <summary>
        /// 
        /// </summary>
        private ExDataTable CreateSchemaResult()
        {
            // PrimaryKey and IsIdentity are string columns; every reader in this class turns them
            // back with ExConvert.ToBoolean.
            ExDataTable dtbResult = new ExDataTable("T_Schema");
            dtbResult.Columns.Add(SchemaTableFieldDefine.UserTableName, typeof(string));
            dtbResult.Columns.Add(SchemaTableFieldDefine.FieldName, typeof(string));
            dtbResult.Columns.Add(SchemaTableFieldDefine.PrimaryKey, typeof(string));
            dtbResult.Columns.Add(SchemaTableFieldDefine.Type, typeof(string));
            dtbResult.Columns.Add(SchemaTableFieldDefine.TypeSize, typeof(int));
            dtbResult.Columns.Add(SchemaTableFieldDefine.Length, typeof(int));
            dtbResult.Columns.Add(SchemaTableFieldDefine.IsIdentity, typeof(string));
            dtbResult.Columns.Add(SchemaTableFieldDefine.XsWidth, typeof(int));
            return dtbResult;
        }

        private void SetSchemaTablePK(DataTable ASchemaTable)
        {
            // Setting the key throws if two rows share a field name; once set, Rows.Find looks up
            // rows by field name.
            ASchemaTable.PrimaryKey = new DataColumn[]{ASchemaTable.Columns["FieldName"]};
        }

        private string GetPKFieldName(DataTable ASchemaTable)
        {
            string AIdFieldName = string.Empty;
            // The first row flagged as identity wins; an empty string means the table has no
            // identity column.
            foreach (DataRow column in ASchemaTable.Rows)
            {
                if (ExConvert.ToBoolean(column["IsIdentity"]))
                {
                    AIdFieldName = column["FieldName"].ToString();
                    break;
                }
            }
            return AIdFieldName;
        }
        #endregion

        #endregion

        #region IDataAccess 成员
        /// <summary>
        /// 是否已存在
        /// </summary>
        /// <param name="ATableName">实体表名</param>
        /// <returns>存在为True，不存在为False</returns>
        public bool Exists(string ATableName)
        {
            bool blnRet = false;

            ExDataTable adtb = null;
            // Relies on the cached schema, which is reread only after this class changes a layout
            // or resets the load flag.
            blnRet = this.GetSpecifyTableSchemaInfo(ATableName,out adtb);

            return blnRet;
        }


        /// <summary>
        /// 是否已存在
        /// </summary>
        /// <param name="ATableName">实体表名</param>
        /// <returns>存在性</returns>
        public bool Exists(string ATableName, ref IErrorMsg AErrorObj)
        {
            bool blnRet = false;
            try
            {
                blnRet = this.Exists(ATableName);
            }
            catch (Exception ex)
            {
                m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", ex.Message, ex, ref AErrorObj);
            }

            return blnRet;
        }
        #endregion


        #region 方法
        /// <summary>
        /// 已知问题：没有通过计数服务进行，首先Rwsm Copy好之后mdb文件会发生大小突变，R100会慢一点
        /// </summary>
        /// <returns></returns>
        bool ISequenceManager.ResetSequence(long AEntityID, string AParentID)
        {
            // Explicit interface implementation, reachable only through an ISequenceManager
            // reference; it forwards to the base implementation.
            return base.ResetSequence(AEntityID, AParentID);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public bool CompressDB(EDBCompressFlag AOPFlag)
        {
            bool blnSucceed = false;
            try
            {

                // This object's service is stopped before the file is compacted and replaced.
                this.StopService();
                CompactAccessDB();
                // CompactAccessDB logs and swallows its own exceptions, so true is returned unless
                // StopService throws.
                blnSucceed = true;
            }
            catch (Exception ex)
            {
                // Only the message reaches ErrorTransact, and false is returned.
                this.ErrorTransact(ex.Message);
            }
            return blnSucceed;
        }

        /// <summary>
        /// Compact the current database file.
        /// </summary>
        private void CompactAccessDB()
        {
            try
            {
                //创建JetEngine的实例,要强制转化为object类型，否则就作为dynamic来对待了   
                object JetEngine = new JRO.JetEngine(); // Mono activates no ProgID; stubs/JRO stands in.

                // The file path comes from m_DBInfo.FileName, while the compaction source is the
                // ConnectionString property; both must name the same file for the swap below to be
                // correct.
                string sourceDB = m_DBInfo.FileName;

                //得到扩展名 
                string extName = Path.GetExtension(sourceDB);
                // The compacted copy is written under the fixed name tempdb.mdb in the same folder
                // as the source file.
                string tempDB = Path.Combine(Path.GetDirectoryName(sourceDB), "tempdb.mdb"); //临时数据库名

                string t_ConnectionString = string.Format("Provider=Microsoft.Jet.OLEDB.4.0;Data Source={0};Jet OLEDB:Engine Type=5", tempDB);


                // CompactDatabase takes the source connection string first and the destination
                // connection string second.
                object[] obj = new object[2]{ConnectionString, t_ConnectionString};

                //obj为传给JRO的参数，第一个参数为需要压缩的连接字符串，第二个是压缩后的库的连接字符串     
                JetEngine.GetType().InvokeMember("CompactDatabase",
                                                 System.Reflection.BindingFlags.InvokeMethod, null, JetEngine, obj);

                //压缩的目的是删除已经删除的记录。但记录删除并没有从文件中真正删除。压缩时新建了一个mdb文件。此时要删掉原来的文件。JetEngine使用完毕后要释放内存。     
                // The JRO stand-in is a managed object: there is no COM reference to release.
                JetEngine = null;



                // The original file is deleted, the compacted copy is copied over its path, and
                // the temporary file is removed. An exception in between is caught below, and
                // tempdb.mdb may then remain in place of the original.
                File.Delete(sourceDB);
                File.Copy(tempDB, sourceDB,true);
                File.Delete(tempDB);

            }
            catch (Exception e)
            {
                // Errors are only logged; nothing is rethrown to the caller.
                this.m_ErrorManager.WriteErrorLog(e.Message);
            }
        }

        #endregion

        #endregion
    }
}
