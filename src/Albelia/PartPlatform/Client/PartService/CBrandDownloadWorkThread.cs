/*
 * Keeps brand data in a local database in step with a remote download service, running schema sync
 * and data download on a dedicated background thread. DownloadBrandData stores its callbacks and
 * request bytes in fields and starts a thread that runs BeginDownloadBrandData. That method calls
 * GetUpdateData, which finds and caches the remote service, fetches changed rows in pages of 100
 * and merges them into one data set. The download-completed callback then receives the result on a
 * thread-pool thread. GetBrandVersion makes sure each brand's database exists through
 * CheckBrandDB, collects local versions and asks the service which brands can be updated. Each
 * operation overwrites m_BrandID, m_RequestData and m_CommThread, so an instance handles one
 * background operation at a time, while a static lock serializes callback dispatch across all
 * instances.
 */
namespace Albelia.PartPlatform.Client.PartService
{
    using System;
    using System.Collections;
    using System.Data;
    using System.IO;
    using System.Runtime.Remoting.Messaging;
    using System.Threading;
    using quaveTia.Client.Common;
    using quaveTia.Common;
    using quaveTia.Common.Data;
    using Albelia.PartPlatform.Common;
    using Albelia.PartPlatform.Common.Interfaces;

    /// <summary>
    /// One instance may serve several brands in turn, because every entry point takes a brand ID
    /// and copies it into the shared fields before doing any work.
    /// </summary>
    internal class CBrandDownloadWorkThread : CBasePartServer
    {
        /// <summary>
        /// Static, so the callback dispatch in OnRequestCompleted, OnDownloadCompleted and
        /// On_PageDownloadCompleted is serialized across every instance of this class, not just
        /// within one instance.
        /// </summary>
        private static readonly System.Object m_obj = new System.Object();
        // Properties and fields
        private DownLoadCompletedEvent OnDownLoadCompleted;
        /// <summary>
        /// Stored by DownloadBrandData and raised through On_PageDownloadCompleted.
        /// </summary>
        private PageDownLoadCompletedEvent OnPageDownLoadCompleted;
        /// <summary>
        /// Raised through OnRequestCompleted; its ref table parameter is also passed as the async
        /// state.
        /// </summary>
        private RequestDataCompletedEvent OnRequestDataCompleted;
        /// <summary>
        /// Remote download proxy, created lazily by FindBrandDownloadService and then reused for
        /// the rest of the instance's life.
        /// </summary>
        private IBrandDownloadService m_DataDownSvc;
        private CBrandDataManagerService m_BrandDataManagerSvc;
        /// <summary>
        /// Serialized request table. GetUpdateData rewrites it by ref, so after a download it holds
        /// the updated request state that is handed to the completion callback.
        /// </summary>
        private byte[] m_RequestData;
        private byte[] m_SchemaData;
        /// <summary>
        /// Thread of the most recently started operation. Each call to SyncBrandSchema or
        /// DownloadBrandData replaces it, so Cancel and GetThreadID act only on the latest thread.
        /// </summary>
        private Thread m_CommThread;

        // Methods
        internal CBrandDownloadWorkThread(ISysConfigRole ASysConfigRole, string ABrandID, CBrandDataManagerService ABrandDataManagerService)
            : base(ASysConfigRole, ABrandID, null)
        {
            // The methods below set this manager's BrandID again before each use, because one
            // instance is reused for different brands.
            this.m_BrandDataManagerSvc = new CBrandDataManagerService(ASysConfigRole, ABrandID);
        }

        /// <summary>
        /// Returns as soon as the thread has started and reports no completion, so callers cannot
        /// tell when the schema sync has finished or whether it failed.
        /// </summary>
        internal void SyncBrandSchema(string ABrandID, byte[] ASchemaData)
        {
            // These fields must be assigned before Start, because the new thread reads them rather
            // than receiving them as arguments.
            this.m_SchemaData = ASchemaData;
            this.m_BrandID = ABrandID;
            ThreadStart start = new ThreadStart(this.BeginSyncBrandSchema);
            this.m_CommThread = new Thread(start);
            this.m_CommThread.Priority = ThreadPriority.Normal;
            // A background thread does not keep the process alive, so an unfinished sync is cut
            // off when the application exits.
            this.m_CommThread.IsBackground = true;
            this.m_CommThread.Name = "BeginSyncBrandSchemaThread";
            this.m_CommThread.Start();
        }

        private void BeginSyncBrandSchema()
        {
            // Every exception from the schema sync is swallowed here. An exception that escaped
            // would otherwise be unhandled on this thread and would end the process.
            try
            {
                this.m_BrandDataManagerSvc.BrandID = this.m_BrandID;
                this.m_BrandDataManagerSvc.SyncDBSchema(this.m_BrandID, this.m_SchemaData);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Chooses an action by exact ThreadState equality. Threads started by this class are
        /// background threads, so they report WaitSleepJoin|Background when blocked and Background
        /// when running, and both cases are aborted. Any other combination, for example Stopped or
        /// AbortRequested, is left alone.
        /// </summary>
        public void Cancel()
        {
            if (this.m_CommThread != null)
            {
                if (this.m_CommThread.ThreadState == ThreadState.WaitSleepJoin)
                {
                    // Interrupt raises ThreadInterruptedException inside the blocked thread the
                    // next time it waits.
                    this.m_CommThread.Interrupt();
                }
                else if (this.m_CommThread.ThreadState == (ThreadState.WaitSleepJoin | ThreadState.Background))
                {
                    // Abort raises ThreadAbortException in the worker. For a download, the finally
                    // in BeginDownloadBrandData still runs, so the completion callback fires with
                    // a null result.
                    this.m_CommThread.Abort();
                }
                else if (this.m_CommThread.ThreadState == ThreadState.Background)
                {
                    this.m_CommThread.Abort();
                }
            }
        }

        /// <summary>
        /// Both callbacks must be set before the thread starts. OnDownLoadCompleted is invoked
        /// without a null check once the download ends, so ADownloadCallBack must not be null.
        /// </summary>
        internal void DownloadBrandData(string ABrandID, byte[] ARequestData, DownLoadCompletedEvent ADownloadCallBack, PageDownLoadCompletedEvent APageDownloadCallBack)
        {
            this.OnDownLoadCompleted = ADownloadCallBack;
            this.OnPageDownLoadCompleted = APageDownloadCallBack;
            this.m_RequestData = ARequestData;
            this.m_BrandID = ABrandID;
            ThreadStart start = new ThreadStart(this.BeginDownloadBrandData);
            this.m_CommThread = new Thread(start);
            this.m_CommThread.Priority = ThreadPriority.Normal;
            this.m_CommThread.IsBackground = true;
            this.m_CommThread.Name = "DownloadBrandDataThread";
            this.m_CommThread.Start();
        }

        /// <summary>
        /// Returns 0 when no operation has been started on this instance yet.
        /// </summary>
        internal int GetThreadID()
        {
            if (this.m_CommThread != null)
            {
                return this.m_CommThread.ManagedThreadId;
            }
            return 0;
        }

        /// <summary>
        /// The server kind depends on the local user's kind. With no local user, or no usable
        /// server, the service falls back to GetServiceObject without a host. If that returns null,
        /// the field stays null and the next call tries again.
        /// </summary>
        private IBrandDownloadService FindBrandDownloadService()
        {
            if (this.m_DataDownSvc == null)
            {
                CRemoteServerInfo info = null;
                IUserInfo localUserInfo = base.FindLocalUserInfo();
                if (localUserInfo != null)
                {
                    if (localUserInfo.LocalUserKind == ELocalUserKind.cYPQK)
                    {
                        info = ((IServerList)base.AppRole).FindUsableRemoteServer(this.m_SysConfigRole.PlatformType, EServerBizType.cBrandDownloadPQK);
                    }
                    else
                    {
                        info = ((IServerList)base.AppRole).FindUsableRemoteServer(this.m_SysConfigRole.PlatformType, EServerBizType.cBrandDownloadFromServerWithHistory);
                    }
                }
                if (info != null)
                {
                    string host = string.Format("{0}://{1}:{2}", info.Protocol, info.IP, info.Port);
                    this.m_DataDownSvc = (IBrandDownloadService)base.GetServiceObject(typeof(IBrandDownloadService), host);
                }
                else
                {
                    this.m_DataDownSvc = (IBrandDownloadService)base.GetServiceObject(typeof(IBrandDownloadService));
                }
            }
            return this.m_DataDownSvc;
        }

        /// <summary>
        /// The entry point of the download thread. The finally makes the callback fire once on
        /// every exit path: success, a null result, or an abort. m_RequestData is passed by ref, so
        /// the callback sees the request state that GetUpdateData left behind.
        /// </summary>
        private void BeginDownloadBrandData()
        {
            byte[] buffer = null;
            try
            {
                buffer = this.GetUpdateData(this.m_BrandID, ref this.m_RequestData);
            }
            catch (ThreadAbortException)
            {
            }
            finally
            {
                this.OnDownloadCompleted(buffer, this.m_RequestData);
            }
        }

        /// <summary>
        /// The service rewrites the version bytes by ref. When it reports true, those rewritten
        /// bytes are read back as the list of brands that can be downloaded. On false or on an
        /// exception the method returns null, and the exception goes to ErrorTransact.
        /// </summary>
        private ExDataSet GetEnableDownloadBrandList(byte[] ABrandVersionData)
        {
            ExDataSet set = null;
            IErrorMsg errorObj = base.GetErrorObj(ref this.m_ErrorObj);
            try
            {
                if (this.GetUpdateAmount(ref ABrandVersionData))
                {
                    set = ExDataSet.SetData(ABrandVersionData);
                }
            }
            catch (Exception exception)
            {
                this.ErrorTransact(exception, ref errorObj);
            }
            return set;
        }

        /// <summary>
        /// Returns false when no service can be found or when the remote call throws. The sys data
        /// is fetched before the call, passed by ref so the server can change it, and handed back
        /// to TransactSysData in the finally, even when the call fails.
        /// </summary>
        private bool GetUpdateAmount(ref byte[] ARequestData)
        {
            bool flag = false;
            IBrandDownloadService service = this.FindBrandDownloadService();
            if (service != null)
            {
                IErrorMsg errorObj = base.GetErrorObj(ref this.m_ErrorObj);
                Type c = typeof(IBrandDownloadService);
                byte[] sysData = base.GetSysData(c);
                try
                {
                    try
                    {
                        flag = service.GetUpdateAmount(ref ARequestData, ref sysData);
                    }
                    catch (Exception exception)
                    {
                        this.ErrorTransact(exception, ref errorObj);
                    }
                    // Returning from inside try still runs the finally below, so TransactSysData
                    // runs before the caller gets the flag.
                    return flag;
                }
                finally
                {
                    this.TransactSysData(c, sysData);
                }
            }
            return flag;
        }

        protected IDataAccess GetDataSvc(string ABrandID)
        {
            IDataAccess access = null;
            // Only the "ProductShow" app uses the GALSADEX manager; every other app reads the brand's
            // private data service. The caller owns and disposes the returned object.
            if (CCommonOperation.SameText(this.m_SysConfigRole.AppName, "ProductShow"))
            {
                CYPSDataSvcManager manager = new CYPSDataSvcManager(this.m_SysConfigRole);
                access = manager.GetDataSvc(ABrandID);
            }
            else
            {
                CPlatformDataSvcManager platformManager = new CPlatformDataSvcManager(this.m_SysConfigRole, ABrandID);
                access = platformManager.GetPrivateDataSvc(ABrandID);
            }
            return access;
        }

        /// <summary>
        /// Uses the same AppName switch as GetDataSvc, so the catalog ID and the data service come
        /// from the same kind of manager.
        /// </summary>
        public override string GetUserCatalogID(IUserInfo AUserInfo)
        {
            if (CCommonOperation.SameText(this.m_SysConfigRole.AppName, "ProductShow"))
            {
                CYPSDataSvcManager manager = new CYPSDataSvcManager(this.m_SysConfigRole);
                return manager.GetUserCatalogID(AUserInfo);
            }
            return base.GetUserCatalogID(AUserInfo);
        }

        /// <summary>
        /// When the database file is missing, the milestone table is created only if creation
        /// reported success and the file now exists. When it already exists, the milestone schema
        /// is checked and a fixed set of tables is dropped if they are present. The data service is
        /// disposed when the using block ends.
        /// </summary>
        public void CheckBrandDB(string ABrandID)
        {
            Type c = typeof(IBrandDownloadService);
            base.GetSysData(c);
            IDataAccess svc = this.GetDataSvc(ABrandID);
            using (svc)
            {
                string brandPath = this.GetBrandPath(ABrandID);
                if (!File.Exists(brandPath))
                {
                    if (svc.CheckDataBaseAndCreate(brandPath) && File.Exists(brandPath))
                    {
                        ExDataTable schemaDataTable = this.CreateBrandVersionTableSchema();
                        svc.CheckTableSchema(schemaDataTable);
                    }
                }
                else
                {
                    ExDataTable data = null;
                    svc.GetUserTables(out data);
                    if (data != null)
                    {
                        // DataRowCollection.Contains(key) requires a primary key on the table and
                        // throws MissingPrimaryKeyException without one. Keying on table_name lets
                        // IsExistsTable look tables up by name.
                        base.SetPrimaryKey(data, new string[] { "table_name" });
                    }

                    ExDataTable versionTable = this.CreateBrandVersionTableSchema();
                    svc.CheckTableSchema(versionTable);

                    // Each drop is guarded by a lookup in the table list, so a DROP statement is
                    // issued only for tables that are present. If GetUserTables gave no list, no
                    // table is dropped.
                    if (this.IsExistsTable(data, "T_ProductCatalog"))
                    {
                        this.DeleteTable(svc, "T_ProductCatalog");
                    }
                    if (this.IsExistsTable(data, "T_ProductCatalog_Designer"))
                    {
                        this.DeleteTable(svc, "T_ProductCatalog_Designer");
                    }
                    if (this.IsExistsTable(data, "T_ProductCatalog_SearchEngine"))
                    {
                        this.DeleteTable(svc, "T_ProductCatalog_SearchEngine");
                    }
                    if (this.IsExistsTable(data, "T_ProductDesigner"))
                    {
                        this.DeleteTable(svc, "T_ProductDesigner");
                    }
                    if (this.IsExistsTable(data, "T_Designer_Sectors"))
                    {
                        this.DeleteTable(svc, "T_Designer_Sectors");
                    }
                    if (this.IsExistsTable(data, "T_Brand_Res"))
                    {
                        this.DeleteTable(svc, "T_Brand_Res");
                    }
                    if (this.IsExistsTable(data, "T_Brand_CalculateMode"))
                    {
                        this.DeleteTable(svc, "T_Brand_CalculateMode");
                    }
                    if (this.IsExistsTable(data, "T_Model_PartStruct"))
                    {
                        this.DeleteTable(svc, "T_Model_PartStruct");
                    }
                }
            }
        }

        /// <summary>
        /// Returns false for a null list, for example when GetUserTables produced no table.
        /// </summary>
        private bool IsExistsTable(DataTable ATable, string ATableName)
        {
            bool flag = false;
            if (ATable != null)
            {
                flag = ATable.Rows.Contains(ATableName);
            }
            return flag;
        }

        /// <summary>
        /// The table name is formatted straight into the SQL text, so the callers pass only fixed
        /// names. The affected-row count is discarded. The method returns true as soon as Execute
        /// returns, and any exception from Execute reaches the caller.
        /// </summary>
        private bool DeleteTable(IDataAccess ADataSvc, string ATableName)
        {
            bool flag = false;
            string cmdText = string.Format("DROP TABLE {0}", ATableName);
            IDataParameter[] paramArry = null;
            long num = 0L;
            ADataSvc.Execute(cmdText, out num, paramArry);
            flag = true;
            return flag;
        }

        /// <summary>
        /// Each schema row describes one column: owning table, field name, type, size, length, and
        /// primary-key and identity flags. The flags are given as the strings "True" and "False".
        /// m_rid is the identity primary key.
        /// </summary>
        private ExDataTable CreateBrandResTableSchema()
        {
            ExDataTable table = CCommonOperation.CreateSchemaTable();
            table.TableName = "T_Brand_Res";
            DataRow row = table.NewRow();
            row[SchemaTableFieldDefine.UserTableName] = "T_Brand_Res";
            row[SchemaTableFieldDefine.FieldName] = "m_rid";
            row[SchemaTableFieldDefine.XsWidth] = 0;
            row[SchemaTableFieldDefine.PrimaryKey] = "True";
            row[SchemaTableFieldDefine.Type] = "Long";
            row[SchemaTableFieldDefine.TypeSize] = 4;
            row[SchemaTableFieldDefine.Length] = 0;
            row[SchemaTableFieldDefine.IsIdentity] = "True";
            table.Rows.Add(row);
            row = table.NewRow();
            row[SchemaTableFieldDefine.UserTableName] = "T_Brand_Res";
            row[SchemaTableFieldDefine.FieldName] = "m_brand_id";
            row[SchemaTableFieldDefine.XsWidth] = 0;
            row[SchemaTableFieldDefine.PrimaryKey] = "False";
            row[SchemaTableFieldDefine.Type] = "varchar";
            row[SchemaTableFieldDefine.TypeSize] = 50;
            row[SchemaTableFieldDefine.Length] = 50;
            row[SchemaTableFieldDefine.IsIdentity] = "False";
            table.Rows.Add(row);
            row = table.NewRow();
            row[SchemaTableFieldDefine.UserTableName] = "T_Brand_Res";
            row[SchemaTableFieldDefine.FieldName] = "m_calculate_mode_id";
            row[SchemaTableFieldDefine.XsWidth] = 0;
            row[SchemaTableFieldDefine.PrimaryKey] = "False";
            row[SchemaTableFieldDefine.Type] = "bigint";
            row[SchemaTableFieldDefine.TypeSize] = 4;
            row[SchemaTableFieldDefine.Length] = 0;
            row[SchemaTableFieldDefine.IsIdentity] = "False";
            table.Rows.Add(row);
            row = table.NewRow();
            row[SchemaTableFieldDefine.UserTableName] = "T_Brand_Res";
            row[SchemaTableFieldDefine.FieldName] = "m_code";
            row[SchemaTableFieldDefine.XsWidth] = 0;
            row[SchemaTableFieldDefine.PrimaryKey] = "False";
            row[SchemaTableFieldDefine.Type] = "varchar";
            row[SchemaTableFieldDefine.TypeSize] = 50;
            row[SchemaTableFieldDefine.Length] = 50;
            row[SchemaTableFieldDefine.IsIdentity] = "False";
            table.Rows.Add(row);
            row = table.NewRow();
            row[SchemaTableFieldDefine.UserTableName] = "T_Brand_Res";
            row[SchemaTableFieldDefine.FieldName] = "m_name";
            row[SchemaTableFieldDefine.XsWidth] = 0;
            row[SchemaTableFieldDefine.PrimaryKey] = "False";
            row[SchemaTableFieldDefine.Type] = "varchar";
            row[SchemaTableFieldDefine.TypeSize] = 50;
            row[SchemaTableFieldDefine.Length] = 50;
            row[SchemaTableFieldDefine.IsIdentity] = "False";
            table.Rows.Add(row);
            row = table.NewRow();
            row[SchemaTableFieldDefine.UserTableName] = "T_Brand_Res";
            row[SchemaTableFieldDefine.FieldName] = "m_rec_state";
            row[SchemaTableFieldDefine.XsWidth] = 0;
            row[SchemaTableFieldDefine.PrimaryKey] = "False";
            row[SchemaTableFieldDefine.Type] = "tinyint";
            row[SchemaTableFieldDefine.TypeSize] = 1;
            row[SchemaTableFieldDefine.Length] = 0;
            row[SchemaTableFieldDefine.IsIdentity] = "False";
            table.Rows.Add(row);
            row = table.NewRow();
            row[SchemaTableFieldDefine.UserTableName] = "T_Brand_Res";
            row[SchemaTableFieldDefine.FieldName] = "m_sync_id";
            row[SchemaTableFieldDefine.XsWidth] = 0;
            row[SchemaTableFieldDefine.PrimaryKey] = "False";
            row[SchemaTableFieldDefine.Type] = "bigint";
            row[SchemaTableFieldDefine.TypeSize] = 4;
            row[SchemaTableFieldDefine.Length] = 0;
            row[SchemaTableFieldDefine.IsIdentity] = "False";
            table.Rows.Add(row);
            row = table.NewRow();
            row[SchemaTableFieldDefine.UserTableName] = "T_Brand_Res";
            row[SchemaTableFieldDefine.FieldName] = "m_row_version";
            row[SchemaTableFieldDefine.XsWidth] = 0;
            row[SchemaTableFieldDefine.PrimaryKey] = "False";
            row[SchemaTableFieldDefine.Type] = "bigint";
            row[SchemaTableFieldDefine.TypeSize] = 4;
            row[SchemaTableFieldDefine.Length] = 0;
            row[SchemaTableFieldDefine.IsIdentity] = "False";
            table.Rows.Add(row);
            row = table.NewRow();
            row[SchemaTableFieldDefine.UserTableName] = "T_Brand_Res";
            row[SchemaTableFieldDefine.FieldName] = "m_time";
            row[SchemaTableFieldDefine.XsWidth] = 0;
            row[SchemaTableFieldDefine.PrimaryKey] = "False";
            row[SchemaTableFieldDefine.Type] = "timestamp";
            row[SchemaTableFieldDefine.TypeSize] = 4;
            row[SchemaTableFieldDefine.Length] = 0;
            row[SchemaTableFieldDefine.IsIdentity] = "False";
            table.Rows.Add(row);
            // BitConverter gives the 4 bytes of the int in machine byte order, and they are stored
            // as the DataSource property.
            byte[] values = BitConverter.GetBytes(6);
            table.AddProperty("DataSource", values);
            // GetPKFieldName returns the first identity row's field, which is "m_rid" here, and it
            // is stored as bytes in the PK property.
            string pKFieldName = this.GetPKFieldName(table);
            table.AddProperty("PK", StringHelper.ToByteArray(pKFieldName));
            return table;
        }

        /// <summary>
        /// Laid out the same way as CreateBrandResTableSchema: an identity m_rid key, brand and
        /// mode IDs, three calculate and three display-name columns, then the state, sync,
        /// row-version and time columns.
        /// </summary>
        private ExDataTable CreateCalculateModeTableSchema()
        {
            ExDataTable table = CCommonOperation.CreateSchemaTable();
            table.TableName = "T_Brand_CalculateMode";
            DataRow row = table.NewRow();
            row[SchemaTableFieldDefine.UserTableName] = "T_Brand_CalculateMode";
            row[SchemaTableFieldDefine.FieldName] = "m_rid";
            row[SchemaTableFieldDefine.XsWidth] = 0;
            row[SchemaTableFieldDefine.PrimaryKey] = "True";
            row[SchemaTableFieldDefine.Type] = "Long";
            row[SchemaTableFieldDefine.TypeSize] = 4;
            row[SchemaTableFieldDefine.Length] = 0;
            row[SchemaTableFieldDefine.IsIdentity] = "True";
            table.Rows.Add(row);
            row = table.NewRow();
            row[SchemaTableFieldDefine.UserTableName] = "T_Brand_CalculateMode";
            row[SchemaTableFieldDefine.FieldName] = "m_brand_id";
            row[SchemaTableFieldDefine.XsWidth] = 0;
            row[SchemaTableFieldDefine.PrimaryKey] = "False";
            row[SchemaTableFieldDefine.Type] = "varchar";
            row[SchemaTableFieldDefine.TypeSize] = 50;
            row[SchemaTableFieldDefine.Length] = 50;
            row[SchemaTableFieldDefine.IsIdentity] = "False";
            table.Rows.Add(row);
            row = table.NewRow();
            row[SchemaTableFieldDefine.UserTableName] = "T_Brand_CalculateMode";
            row[SchemaTableFieldDefine.FieldName] = "m_calculate_mode_id";
            row[SchemaTableFieldDefine.XsWidth] = 0;
            row[SchemaTableFieldDefine.PrimaryKey] = "False";
            row[SchemaTableFieldDefine.Type] = "bigint";
            row[SchemaTableFieldDefine.TypeSize] = 4;
            row[SchemaTableFieldDefine.Length] = 0;
            row[SchemaTableFieldDefine.IsIdentity] = "False";
            table.Rows.Add(row);
            row = table.NewRow();
            row[SchemaTableFieldDefine.UserTableName] = "T_Brand_CalculateMode";
            row[SchemaTableFieldDefine.FieldName] = "m_calculate_1";
            row[SchemaTableFieldDefine.XsWidth] = 0;
            row[SchemaTableFieldDefine.PrimaryKey] = "False";
            row[SchemaTableFieldDefine.Type] = "varchar";
            row[SchemaTableFieldDefine.TypeSize] = 50;
            row[SchemaTableFieldDefine.Length] = 50;
            row[SchemaTableFieldDefine.IsIdentity] = "False";
            table.Rows.Add(row);
            row = table.NewRow();
            row[SchemaTableFieldDefine.UserTableName] = "T_Brand_CalculateMode";
            row[SchemaTableFieldDefine.FieldName] = "m_calculate_2";
            row[SchemaTableFieldDefine.XsWidth] = 0;
            row[SchemaTableFieldDefine.PrimaryKey] = "False";
            row[SchemaTableFieldDefine.Type] = "varchar";
            row[SchemaTableFieldDefine.TypeSize] = 50;
            row[SchemaTableFieldDefine.Length] = 50;
            row[SchemaTableFieldDefine.IsIdentity] = "False";
            table.Rows.Add(row);
            row = table.NewRow();
            row[SchemaTableFieldDefine.UserTableName] = "T_Brand_CalculateMode";
            row[SchemaTableFieldDefine.FieldName] = "m_calculate_3";
            row[SchemaTableFieldDefine.XsWidth] = 0;
            row[SchemaTableFieldDefine.PrimaryKey] = "False";
            row[SchemaTableFieldDefine.Type] = "varchar";
            row[SchemaTableFieldDefine.TypeSize] = 50;
            row[SchemaTableFieldDefine.Length] = 50;
            row[SchemaTableFieldDefine.IsIdentity] = "False";
            table.Rows.Add(row);
            row = table.NewRow();
            row[SchemaTableFieldDefine.UserTableName] = "T_Brand_CalculateMode";
            row[SchemaTableFieldDefine.FieldName] = "m_displayname_1";
            row[SchemaTableFieldDefine.XsWidth] = 0;
            row[SchemaTableFieldDefine.PrimaryKey] = "False";
            row[SchemaTableFieldDefine.Type] = "varchar";
            row[SchemaTableFieldDefine.TypeSize] = 50;
            row[SchemaTableFieldDefine.Length] = 50;
            row[SchemaTableFieldDefine.IsIdentity] = "False";
            table.Rows.Add(row);
            row = table.NewRow();
            row[SchemaTableFieldDefine.UserTableName] = "T_Brand_CalculateMode";
            row[SchemaTableFieldDefine.FieldName] = "m_displayname_2";
            row[SchemaTableFieldDefine.XsWidth] = 0;
            row[SchemaTableFieldDefine.PrimaryKey] = "False";
            row[SchemaTableFieldDefine.Type] = "varchar";
            row[SchemaTableFieldDefine.TypeSize] = 50;
            row[SchemaTableFieldDefine.Length] = 50;
            row[SchemaTableFieldDefine.IsIdentity] = "False";
            table.Rows.Add(row);
            row = table.NewRow();
            row[SchemaTableFieldDefine.UserTableName] = "T_Brand_CalculateMode";
            row[SchemaTableFieldDefine.FieldName] = "m_displayname_3";
            row[SchemaTableFieldDefine.XsWidth] = 0;
            row[SchemaTableFieldDefine.PrimaryKey] = "False";
            row[SchemaTableFieldDefine.Type] = "varchar";
            row[SchemaTableFieldDefine.TypeSize] = 50;
            row[SchemaTableFieldDefine.Length] = 50;
            row[SchemaTableFieldDefine.IsIdentity] = "False";
            table.Rows.Add(row);
            row = table.NewRow();
            row[SchemaTableFieldDefine.UserTableName] = "T_Brand_Res";
            row[SchemaTableFieldDefine.FieldName] = "m_rec_state";
            row[SchemaTableFieldDefine.XsWidth] = 0;
            row[SchemaTableFieldDefine.PrimaryKey] = "False";
            row[SchemaTableFieldDefine.Type] = "tinyint";
            row[SchemaTableFieldDefine.TypeSize] = 1;
            row[SchemaTableFieldDefine.Length] = 0;
            row[SchemaTableFieldDefine.IsIdentity] = "False";
            table.Rows.Add(row);
            row = table.NewRow();
            row[SchemaTableFieldDefine.UserTableName] = "T_Brand_CalculateMode";
            row[SchemaTableFieldDefine.FieldName] = "m_sync_id";
            row[SchemaTableFieldDefine.XsWidth] = 0;
            row[SchemaTableFieldDefine.PrimaryKey] = "False";
            row[SchemaTableFieldDefine.Type] = "bigint";
            row[SchemaTableFieldDefine.TypeSize] = 4;
            row[SchemaTableFieldDefine.Length] = 0;
            row[SchemaTableFieldDefine.IsIdentity] = "False";
            table.Rows.Add(row);
            row = table.NewRow();
            row[SchemaTableFieldDefine.UserTableName] = "T_Brand_CalculateMode";
            row[SchemaTableFieldDefine.FieldName] = "m_row_version";
            row[SchemaTableFieldDefine.XsWidth] = 0;
            row[SchemaTableFieldDefine.PrimaryKey] = "False";
            row[SchemaTableFieldDefine.Type] = "bigint";
            row[SchemaTableFieldDefine.TypeSize] = 4;
            row[SchemaTableFieldDefine.Length] = 0;
            row[SchemaTableFieldDefine.IsIdentity] = "False";
            table.Rows.Add(row);
            row = table.NewRow();
            row[SchemaTableFieldDefine.UserTableName] = "T_Brand_CalculateMode";
            row[SchemaTableFieldDefine.FieldName] = "m_time";
            row[SchemaTableFieldDefine.XsWidth] = 0;
            row[SchemaTableFieldDefine.PrimaryKey] = "False";
            row[SchemaTableFieldDefine.Type] = "timestamp";
            row[SchemaTableFieldDefine.TypeSize] = 4;
            row[SchemaTableFieldDefine.Length] = 0;
            row[SchemaTableFieldDefine.IsIdentity] = "False";
            table.Rows.Add(row);
            byte[] values = BitConverter.GetBytes(6);
            table.AddProperty("DataSource", values);
            string pKFieldName = this.GetPKFieldName(table);
            table.AddProperty("PK", StringHelper.ToByteArray(pKFieldName));
            return table;
        }

        /// <summary>
        /// The milestone table has one row per brand with its published version. CheckBrandDB
        /// builds this schema on both of its paths, so the table is ensured whether the database is
        /// new or already exists.
        /// </summary>
        private ExDataTable CreateBrandVersionTableSchema()
        {
            ExDataTable table = CCommonOperation.CreateSchemaTable();
            table.TableName = "T_Brand_Milestone";
            DataRow row = table.NewRow();
            row[SchemaTableFieldDefine.UserTableName] = "T_Brand_Milestone";
            row[SchemaTableFieldDefine.FieldName] = "m_rid";
            row[SchemaTableFieldDefine.XsWidth] = 0;
            row[SchemaTableFieldDefine.PrimaryKey] = "True";
            row[SchemaTableFieldDefine.Type] = "Long";
            row[SchemaTableFieldDefine.TypeSize] = 4;
            row[SchemaTableFieldDefine.Length] = 0;
            row[SchemaTableFieldDefine.IsIdentity] = "True";
            table.Rows.Add(row);
            row = table.NewRow();
            row[SchemaTableFieldDefine.UserTableName] = "T_Brand_Milestone";
            row[SchemaTableFieldDefine.FieldName] = "m_brand_id";
            row[SchemaTableFieldDefine.XsWidth] = 0;
            row[SchemaTableFieldDefine.PrimaryKey] = "False";
            row[SchemaTableFieldDefine.Type] = "varchar";
            row[SchemaTableFieldDefine.TypeSize] = 50;
            row[SchemaTableFieldDefine.Length] = 50;
            row[SchemaTableFieldDefine.IsIdentity] = "False";
            table.Rows.Add(row);
            row = table.NewRow();
            row[SchemaTableFieldDefine.UserTableName] = "T_Brand_Milestone";
            row[SchemaTableFieldDefine.FieldName] = "m_publish_version";
            row[SchemaTableFieldDefine.XsWidth] = 0;
            row[SchemaTableFieldDefine.PrimaryKey] = "False";
            row[SchemaTableFieldDefine.Type] = "bigint";
            row[SchemaTableFieldDefine.TypeSize] = 4;
            row[SchemaTableFieldDefine.Length] = 0;
            row[SchemaTableFieldDefine.IsIdentity] = "False";
            table.Rows.Add(row);
            // Uses the same DataSource and PK properties as the other schema builders, so the PK
            // property here is "m_rid".
            byte[] values = BitConverter.GetBytes(6);
            table.AddProperty("DataSource", values);
            string pKFieldName = this.GetPKFieldName(table);
            table.AddProperty("PK", StringHelper.ToByteArray(pKFieldName));
            return table;
        }

        /// <summary>
        /// Finds the first row whose IsIdentity converts to true and returns its FieldName, or an
        /// empty string if no row matches. It reads the columns by the literal names "IsIdentity"
        /// and "FieldName", so the schema table must have columns with those names.
        /// </summary>
        public string GetPKFieldName(DataTable ASchemaTable)
        {
            string str = string.Empty;
            foreach (DataRow current in ASchemaTable.Rows)
            {
                if (ExConvert.ToBoolean(current["IsIdentity"]))
                {
                    str = current["FieldName"].ToString();
                    break;
                }
            }
            return str;
        }

        /// <summary>
        /// An in-memory table sent to the service, not a database schema. Both columns are strings,
        /// so versions travel as text.
        /// </summary>
        private ExDataTable GetBrandVersionTableSchema()
        {
            ExDataTable table = new ExDataTable();
            table.Columns.Add("m_brand_id", Type.GetType("System.String"));
            table.Columns.Add("m_publish_version", Type.GetType("System.String"));
            table.TableName = "T_Brand_Milestone";
            return table;
        }

        /// <summary>
        /// Returns null when AList is empty. Every value in AList must be an SBrandInfo, because
        /// the foreach cast throws InvalidCastException otherwise. CheckBrandDB runs before each
        /// version is read, so the brand's database and milestone table exist before they are
        /// queried.
        /// </summary>
        public ExDataSet GetBrandVersion(Hashtable AList)
        {
            ExDataSet set = null;
            ExDataTable table = this.GetBrandVersionTableSchema();
            if (AList.Count > 0)
            {
                foreach (SBrandInfo info in AList.Values)
                {
                    string brandID = info.BrandID;
                    this.m_BrandDataManagerSvc.BrandID = brandID;
                    this.CheckBrandDB(brandID);
                    DataRow row = table.NewRow();
                    row["m_brand_id"] = brandID;
                    row["m_publish_version"] = this.m_BrandDataManagerSvc.GetBrandVersion(brandID);
                    table.Rows.Add(row);
                }
                // Marks the rows Unchanged before the table is wrapped in a data set and
                // serialized.
                table.AcceptChanges();
                ExDataSet brandVersionSet = new ExDataSet();
                brandVersionSet.Tables.Add(table);
                set = this.GetEnableDownloadBrandList(brandVersionSet.Vdata);
            }
            return set;
        }

        /// <summary>
        /// Downloads changed rows page by page. The local manager first fills the request with the
        /// last row versions held locally, and only the first request row is used. When the
        /// provider's maximum version is ahead, the first page is fetched and the service returns
        /// TotalAmount in the rewritten request. The remaining pages are then fetched and merged,
        /// and the merged set is returned as bytes. When there is nothing newer, or no service is
        /// found, the result is null.
        /// </summary>
        public byte[] GetUpdateData(string ABrandID, ref byte[] ARequestData)
        {
            IBrandDownloadService service = this.FindBrandDownloadService();
            byte[] buffer = null;
            if (service != null)
            {
                IErrorMsg errorObj = base.GetErrorObj(ref this.m_ErrorObj);
                Type c = typeof(IBrandDownloadService);
                byte[] sysData = base.GetSysData(c);
                try
                {
                    ExDataSet set = null;
                    this.m_BrandDataManagerSvc.BrandID = ABrandID;
                    // Rewrites ARequestData by ref with the local last-row information that is
                    // read just below.
                    this.m_BrandDataManagerSvc.GetLocalTableLastTime(ABrandID, ref ARequestData);
                    ExDataTable requestTable = ExDataTable.SetData(ARequestData);
                    if (requestTable != null && requestTable.Rows.Count > 0)
                    {
                        long pageSize = 100L;
                        long pageCount = 1L;
                        DataRow row = requestTable.Rows[0];
                        row[TDataRequestTableField.Name].ToString();
                        long totalAmount = 0L;
                        long localLastRowVersion = ExConvert.ToInt64(row[TDataRequestTableField.LastRowVersion]);
                        long providerMaxRowVersion = ExConvert.ToInt64(row[TDataRequestTableField.ProviderMaxRowVersion]);
                        // Example: a local LastRowVersion of 500 and a ProviderMaxRowVersion of
                        // 800 start a download, while 800 and 800 return null without contacting
                        // the service.
                        if (providerMaxRowVersion > localLastRowVersion)
                        {
                            // Amount asks the server for one page of 100 rows, and AcceptChanges
                            // commits the edit before the table is serialized into ARequestData.
                            row[TDataRequestTableField.Amount] = pageSize;
                            row.AcceptChanges();
                            ARequestData = requestTable.Vdata;
                            // The service rewrites ARequestData by ref. The code later reads
                            // TotalAmount from that returned request, not from the one it sent.
                            buffer = service.RequestData(ABrandID, ref ARequestData, ref sysData);
                            if (buffer != null)
                            {
                                ExDataSet source = ExDataSet.SetData(buffer);
                                if (source != null)
                                {
                                    if (set == null)
                                    {
                                        set = source;
                                    }
                                    else
                                    {
                                        set.Merge(source);
                                    }
                                }
                                // Takes the last row of the merged set's first table as the point
                                // reached so far, and its m_row_version becomes the resume point
                                // for the next page.
                                DataTable table = set.Tables[0];
                                DataRow lastRow = table.Rows[table.Rows.Count - 1];
                                ExDataTable returnedRequestTable = ExDataTable.SetData(ARequestData);
                                if (returnedRequestTable != null && returnedRequestTable.Rows.Count > 0)
                                {
                                    row = returnedRequestTable.Rows[0];
                                    totalAmount = ExConvert.ToInt64(row[TDataRequestTableField.TotalAmount]);
                                    // pageCount is the ceiling of TotalAmount divided by 100. For
                                    // 250 rows, 250 % 100 = 50, so there are 2 + 1 = 3 pages. For
                                    // 200 rows there are exactly 2 pages. For 0 rows pageCount
                                    // becomes 0 and the loop below does not run.
                                    if (totalAmount % pageSize > 0L)
                                    {
                                        pageCount = totalAmount / pageSize + 1L;
                                    }
                                    else
                                    {
                                        pageCount = totalAmount / pageSize;
                                    }
                                }
                                // row was reassigned above to the server-returned request row, so
                                // the resume version is written into the request that is sent
                                // next.
                                row[TDataRequestTableField.LastRowVersion] = lastRow["m_row_version"];
                                row.AcceptChanges();
                                ARequestData = returnedRequestTable.Vdata;
                                // Starts at 1 because the first page has already been fetched.
                                // With 3 pages this makes two more requests.
                                for (int i = 1; i < pageCount; i++)
                                {
                                    buffer = service.RequestData(ABrandID, ref ARequestData, ref sysData);
                                    if (buffer != null)
                                    {
                                        source = ExDataSet.SetData(buffer);
                                        if (source != null)
                                        {
                                            if (set == null)
                                            {
                                                set = source;
                                            }
                                            else
                                            {
                                                set.Merge(source);
                                            }
                                        }
                                        // After each merge, the resume version is taken again from
                                        // the last row of the first table, so each request
                                        // continues after the rows already received.
                                        table = set.Tables[0];
                                        lastRow = table.Rows[table.Rows.Count - 1];
                                        row[TDataRequestTableField.LastRowVersion] = lastRow["m_row_version"];
                                        row.AcceptChanges();
                                        ARequestData = returnedRequestTable.Vdata;
                                        continue;
                                    }
                                    // When a page comes back null, the resume point moves forward
                                    // by one page size, so the next request moves on rather than
                                    // asking for the same range again.
                                    row[TDataRequestTableField.LastRowVersion] = ExConvert.ToInt32(row["m_row_version"]) + pageSize;
                                    row.AcceptChanges();
                                    ARequestData = returnedRequestTable.Vdata;
                                }
                                // All pages are returned together as one serialized data set, not
                                // page by page.
                                buffer = set.Vdata;
                            }
                        }
                        else
                        {
                            buffer = null;
                        }
                    }
                }
                catch (ThreadAbortException)
                {
                }
                catch (Exception exception)
                {
                    // Other failures are reported through ErrorTransact and do not reach the
                    // caller. buffer keeps whatever value it had when the failure happened.
                    this.ErrorTransact(exception, ref errorObj);
                }
                finally
                {
                    // Runs on success, on error and on abort, so the sys data exchanged with the
                    // server is always handed back.
                    this.TransactSysData(c, sysData);
                }
            }
            return buffer;
        }

        /// <summary>
        /// BrandID is set first so the manager applies the data to the right brand, and
        /// ARequestData is updated by ref.
        /// </summary>
        private void UpdateLocalBrand(string ABrandID, byte[] AData, ref byte[] ARequestData)
        {
            this.m_BrandDataManagerSvc.BrandID = ABrandID;
            this.m_BrandDataManagerSvc.UpdateLocalBrand(ABrandID, AData, ref ARequestData);
        }

        /// <summary>
        /// BeginInvoke runs the handler on a thread-pool thread, and the lock covers only the
        /// dispatch, not the handler's execution. Delegate BeginInvoke requires a delegate with a
        /// single target; a multicast delegate throws ArgumentException.
        /// </summary>
        protected virtual void OnRequestCompleted(ref ExDataTable AEnableTable)
        {
            lock (m_obj)
            {
                AsyncCallback callback = new AsyncCallback(this.RequestCompletedCallResults);
                // The table is passed as the async state so the completion callback can supply it
                // to EndInvoke's ref parameter.
                object state = AEnableTable;
                this.OnRequestDataCompleted.BeginInvoke(ref AEnableTable, callback, state);
            }
        }

        /// <summary>
        /// OneWay marks the method as not returning a reply to a remoting caller. EndInvoke here
        /// frees the asynchronous call's resources and rethrows any exception the handler threw, on
        /// this pool thread.
        /// </summary>
        [OneWay]
        public void RequestCompletedCallResults(IAsyncResult ar)
        {
            RequestDataCompletedEvent ePlusCompleted = (RequestDataCompletedEvent)((AsyncResult)ar).AsyncDelegate;
            ExDataTable result = (ExDataTable)((AsyncResult)ar).AsyncState;
            // EndInvoke copies the handler's ref output into the local result, which is then
            // discarded.
            ePlusCompleted.EndInvoke(ref result, ar);
        }

        /// <summary>
        /// Called from the finally in BeginDownloadBrandData, so it runs on the download thread.
        /// The state object is only a placeholder, because DownloadCompletedCallResults does not
        /// read it.
        /// </summary>
        protected virtual void OnDownloadCompleted(byte[] AResultData, byte[] ARequestData)
        {
            lock (m_obj)
            {
                AsyncCallback callback = new AsyncCallback(this.DownloadCompletedCallResults);
                object state = new object();
                this.OnDownLoadCompleted.BeginInvoke(AResultData, ARequestData, callback, state);
            }
        }

        [OneWay]
        public void DownloadCompletedCallResults(IAsyncResult ar)
        {
            // The delegate is taken back from the AsyncResult, so the callback does not depend on
            // the field still holding the same delegate.
            DownLoadCompletedEvent ePlusCompleted = (DownLoadCompletedEvent)((AsyncResult)ar).AsyncDelegate;
            ePlusCompleted.EndInvoke(ar);
        }

        /// <summary>
        /// Forwards the current page and total page count to the page callback asynchronously,
        /// under the same static lock as the other notifications.
        /// </summary>
        protected virtual void On_PageDownloadCompleted(int ACurrPage, int ATotalPage)
        {
            lock (m_obj)
            {
                AsyncCallback callback = new AsyncCallback(this.PageDownloadCompletedCallResults);
                object state = new object();
                this.OnPageDownLoadCompleted.BeginInvoke(ACurrPage, ATotalPage, callback, state);
            }
        }

        [OneWay]
        public void PageDownloadCompletedCallResults(IAsyncResult ar)
        {
            // Calls EndInvoke to finish the asynchronous page notification, which rethrows any
            // exception from the handler on this thread.
            PageDownLoadCompletedEvent ePlusCompleted = (PageDownLoadCompletedEvent)((AsyncResult)ar).AsyncDelegate;
            ePlusCompleted.EndInvoke(ar);
        }
    }
}
