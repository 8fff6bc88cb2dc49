/*
 * Runs brand price work on background threads for one client. The work is syncing a local schema,
 * asking the price service how much a brand needs updating, downloading those updates in batches
 * of 100 rows, and reverting component prices. Each entry point stores its inputs in instance
 * fields, then starts a new background thread whose body reads those fields. Every operation
 * except the schema sync ends in a finally block that passes its result to the caller's delegate
 * through an asynchronous BeginInvoke. Service calls fetch SysData from the base class before the
 * call and return it through TransactSysData in a finally block. Each start overwrites the shared
 * fields and m_CommThread, so Cancel and GetThreadID only reach the most recently started thread.
 */
using System;
using System.Text;
using System.Data;
using System.Collections;

using quaveTia.Common;
using quaveTia.Common.Data;
using quaveTia.Client.Common;

using Albelia.PartPlatform.Client;
using Albelia.PartPlatform.Common;
using Albelia.PartPlatform.Client.PartService;
using Albelia.PartPlatform.Common.Interfaces;

namespace Albelia.BizPlatform.Client.Services
{
    /// <summary>
    /// The base class supplies m_BrandID, m_ErrorObj, GetServiceObject and the SysData and error
    /// helpers used throughout. This class adds only the per-operation hand-off fields and the
    /// callbacks declared below.
    /// </summary>
    internal class CBrandPriceWorkThread : CBaseClientManager
    {
        /// <summary>
        /// Static, so one lock object is shared by every instance. It serializes the BeginInvoke
        /// calls that raise the three completion callbacks, not the execution of the handlers
        /// themselves.
        /// </summary>
        private static readonly object m_obj = new object();
        /// <summary>
        /// Caller's handler for DownloadBrandData, stored before the thread starts and invoked
        /// asynchronously from OnDownloadCompleted.
        /// </summary>
        private DownLoadCompletedEvent OnDownLoadCompleted;
        /// <summary>
        /// Caller's handler for RequestBrandData, invoked from OnRequestCompleted with the
        /// update-amount table.
        /// </summary>
        private RequestDataCompletedEvent OnRequestDataCompleted;
        /// <summary>
        /// Caller's handler for RevertBrandPriceData, invoked from BrandPriceRevertCompleted with
        /// the service reply bytes.
        /// </summary>
        private BrandPriceRevertCompletedEvent OnBrandPriceRevertCompleted;
        /// <summary>
        /// Cache filled lazily by FindBrandDownloadService; it stays null until the first
        /// successful lookup.
        /// </summary>
        private IPricePublishService m_DataDownSvc = null;
        /// <summary>
        /// Local data manager built in the constructor. Each use first reassigns its BrandID, so it
        /// works on whichever brand the current call names.
        /// </summary>
        private CBrandPriceDataManagerService m_BrandDataManagerSvc = null;
        /// <summary>
        /// Component list handed from RevertBrandPriceData to its worker thread.
        /// </summary>
        private IComponentList m_ComponentList; 
        
        /// <summary>
        /// Request bytes handed to the download thread. GetUpdateData rewrites them through ref, so
        /// after a download they hold the last request sent, which the callback receives.
        /// </summary>
        private byte[] m_RequestData;
        /// <summary>
        /// Schema bytes handed from SyncBrandSchema to its worker thread.
        /// </summary>
        private byte[] m_SchemaData;
        /// <summary>
        /// Thread of the latest started operation. Each start replaces it, so earlier threads are
        /// no longer reachable through Cancel or GetThreadID.
        /// </summary>
        private System.Threading.Thread m_CommThread;

        /// <summary>
        /// Passes the config role and brand ID to the base with a null third argument, then builds
        /// the local data manager from the same config role.
        /// </summary>
        internal CBrandPriceWorkThread(ISysConfigRole ASysConfigRole, String ABrandID)
            : base(ASysConfigRole, ABrandID, null)
        {
            m_BrandDataManagerSvc = new CBrandPriceDataManagerService(ASysConfigRole);
        }

        /// <summary>
        /// 品牌版本 落地  产品 计算模式
        /// </summary>
        /// <param name="ABrandID"></param>
        /// <param name="ASchemaData"></param>
        internal void SyncBrandSchema(String ABrandID, Byte[] ASchemaData)
        {
            // The thread body takes no arguments, so the inputs must be stored in fields before
            // Start for the worker to read them.
            this.m_SchemaData = ASchemaData;
            this.m_BrandID = ABrandID;

            // The thread is a background thread, so a pending schema sync does not keep the
            // process alive at exit. This operation raises no completion callback.
            System.Threading.ThreadStart RequestBrandVersionThreadStart = new System.Threading.ThreadStart(this.BeginSyncBrandSchema);
            this.m_CommThread = new System.Threading.Thread(RequestBrandVersionThreadStart);
            this.m_CommThread.Priority = System.Threading.ThreadPriority.Normal;
            this.m_CommThread.IsBackground = true;
            this.m_CommThread.Name = "BeginSyncBrandSchemaThread";
            this.m_CommThread.Start();
        }
        /// <summary>
        /// Thread body for SyncBrandSchema. It points the data manager at the brand and applies the
        /// schema bytes. Any exception is caught with no report, so the caller gets no sign of
        /// failure.
        /// </summary>
        private void BeginSyncBrandSchema()
        {
            try
            {
                m_BrandDataManagerSvc.BrandID = m_BrandID;
                m_BrandDataManagerSvc.SyncDBSchema(m_SchemaData);
            }
            catch { }
        }

        /// <summary>
        /// Returns the cached IPricePublishService and calls the base GetServiceObject only while
        /// the cache is null. If that lookup yields null, the next call tries again.
        /// </summary>
        private IPricePublishService FindBrandDownloadService()
        {
            if (this.m_DataDownSvc == null)
            {
                this.m_DataDownSvc = (IPricePublishService)GetServiceObject(typeof(IPricePublishService));
            }

            return this.m_DataDownSvc;
        }

        /// <summary>
        /// Starts RequestUpdateList on a new background thread. The callback later receives the
        /// parsed update-amount table, or null when no request was made or the call failed.
        /// </summary>
        internal void RequestBrandData(String ABrandID, RequestDataCompletedEvent ARequestDataCallBack)
        {
            this.OnRequestDataCompleted = ARequestDataCallBack;
            this.m_BrandID = ABrandID;
            System.Threading.ThreadStart RequestBrandVersionThreadStart = new System.Threading.ThreadStart(this.RequestUpdateList);
            this.m_CommThread = new System.Threading.Thread(RequestBrandVersionThreadStart);
            this.m_CommThread.Priority = System.Threading.ThreadPriority.Normal;
            this.m_CommThread.IsBackground = true;
            this.m_CommThread.Name = "RequestUpdateListThread";
            this.m_CommThread.Start();
        }

        /// <summary>
        /// Acts on the latest thread only and compares ThreadState for exact equality. Every thread
        /// here is started with IsBackground true, so its state carries the Background flag. A
        /// blocked worker therefore reads Background|WaitSleepJoin and a running one reads
        /// Background, and both are aborted. Any other combination, such as Stopped or
        /// AbortRequested, leaves the thread alone.
        /// </summary>
        public void Cancel()
        {
            if (this.m_CommThread != null)
            {
                if (this.m_CommThread.ThreadState == System.Threading.ThreadState.WaitSleepJoin)
                    this.m_CommThread.Interrupt();
                else if (this.m_CommThread.ThreadState == (System.Threading.ThreadState.Background | System.Threading.ThreadState.WaitSleepJoin))
                    this.m_CommThread.Abort();
                else if (this.m_CommThread.ThreadState == System.Threading.ThreadState.Background)
                    this.m_CommThread.Abort();
            }
        }

        /// <summary>
        /// Starts BeginDownloadBrandData on a new background thread. ARequestData may be
        /// overwritten, because GetUpdateData refills it from the local data manager before use.
        /// </summary>
        internal void DownloadBrandData(String ABrandID, Byte[] ARequestData, DownLoadCompletedEvent ADownloadCallBack)
        {
            this.OnDownLoadCompleted = ADownloadCallBack;
            this.m_RequestData = ARequestData;
            this.m_BrandID = ABrandID;

            System.Threading.ThreadStart RequestBrandVersionThreadStart = new System.Threading.ThreadStart(this.BeginDownloadBrandData);
            this.m_CommThread = new System.Threading.Thread(RequestBrandVersionThreadStart);
            this.m_CommThread.Priority = System.Threading.ThreadPriority.Normal;
            this.m_CommThread.IsBackground = true;
            this.m_CommThread.Name = "DownloadBrandDataThread";
            this.m_CommThread.Start();
        }


        /// <summary>
        /// Starts BeginRevertBrandPriceData on a new background thread. The thread is given the
        /// same name as the download thread.
        /// </summary>
        internal void RevertBrandPriceData(String ABrandID, IComponentList AComponentList, BrandPriceRevertCompletedEvent ADownloadCallBack)
        {
            this.OnBrandPriceRevertCompleted = ADownloadCallBack;
            this.m_ComponentList = AComponentList;
            this.m_BrandID = ABrandID;

            System.Threading.ThreadStart RequestBrandVersionThreadStart = new System.Threading.ThreadStart(this.BeginRevertBrandPriceData);
            this.m_CommThread = new System.Threading.Thread(RequestBrandVersionThreadStart);
            this.m_CommThread.Priority = System.Threading.ThreadPriority.Normal;
            this.m_CommThread.IsBackground = true;
            this.m_CommThread.Name = "DownloadBrandDataThread";
            this.m_CommThread.Start();
        }

        /// <summary>
        /// Returns the managed ID of the latest started thread, or 0 when none has been started.
        /// After that thread finishes, its ID is still returned.
        /// </summary>
        internal Int32 GetThreadID()
        {
            if (this.m_CommThread != null)
                return this.m_CommThread.ManagedThreadId;
            return 0;
        }

        /// <summary>
        /// Thread body for RequestBrandData. The callback fires from finally, so it runs after
        /// success and after an error alike. On error, EnableTable holds whatever
        /// GetLocalTableLastTime had assigned, normally still null.
        /// </summary>
        private void RequestUpdateList()
        {
            ExDataTable EnableTable = null;
            try
            {
                GetLocalTableLastTime(m_BrandID, ref EnableTable);
            }
            catch (System.Exception ee)
            {
                ErrorTransact(ee);
            }
            finally
            {
                OnRequestCompleted(ref EnableTable);
            }
        }

        /// <summary>
        /// Thread body for DownloadBrandData. Cancel's Abort raises ThreadAbortException here. The
        /// runtime rethrows it at the end of the catch clause, but the finally still runs first.
        /// The callback then receives null data together with the request bytes as last rewritten.
        /// </summary>
        private void BeginDownloadBrandData()
        {
            Byte[] DownloadData = null;
            try
            {
                DownloadData = GetUpdateData(m_BrandID, ref m_RequestData);
            }
            catch (System.Threading.ThreadAbortException)
            {
            }
            finally
            {
                OnDownloadCompleted(DownloadData, m_RequestData);
            }
        }

        /// <summary>
        /// Thread body for RevertBrandPriceData, built the same way. An abort leaves DownloadData
        /// null, and the callback still fires from finally with that null.
        /// </summary>
        private void BeginRevertBrandPriceData()
        {
            Byte[] DownloadData = null;
            try
            {
                DownloadData = RevertComponentPrice(m_BrandID, m_ComponentList);
            }
            catch (System.Threading.ThreadAbortException)
            {
            }
            finally
            {
                BrandPriceRevertCompleted(DownloadData);
            }
        }


        /// <summary>
        /// Ignores the brand ID and returns null on every call.
        /// </summary>
        public ExDataTable GetTableList(String ABrandID)
        {
            return null;
        }


        #region //////////////////////////////////////页面显示的资源表结构
        /// <summary>
        /// Builds a schema description of T_Brand_Res in the row layout created by
        /// CCommonOperation.CreateSchemaTable, one row per column. Each row gives the owning table,
        /// field name, display width, primary-key and identity flags as the strings "True"/"False",
        /// type name, type size and length.
        /// </summary>
        private ExDataTable CreateBrandResTableSchema()
        {
            ExDataTable dt = CCommonOperation.CreateSchemaTable();
            dt.TableName = "T_Brand_Res";

            // m_rid is the only row flagged IsIdentity here, so GetPKFieldName selects it as the
            // PK below.
            DataRow dr = dt.NewRow();
            dr[SchemaTableFieldDefine.UserTableName] = "T_Brand_Res";
            dr[SchemaTableFieldDefine.FieldName] = "m_rid";
            dr[SchemaTableFieldDefine.XsWidth] = 0;
            dr[SchemaTableFieldDefine.PrimaryKey] = "True";
            dr[SchemaTableFieldDefine.Type] = "Long";
            dr[SchemaTableFieldDefine.TypeSize] = 4;
            dr[SchemaTableFieldDefine.Length] = 0;
            dr[SchemaTableFieldDefine.IsIdentity] = "True";
            dt.Rows.Add(dr);

            dr = dt.NewRow();
            dr[SchemaTableFieldDefine.UserTableName] = "T_Brand_Res";
            dr[SchemaTableFieldDefine.FieldName] = "m_brand_id";
            dr[SchemaTableFieldDefine.XsWidth] = 0;
            dr[SchemaTableFieldDefine.PrimaryKey] = "False";
            dr[SchemaTableFieldDefine.Type] = "varchar";
            dr[SchemaTableFieldDefine.TypeSize] = 50;
            dr[SchemaTableFieldDefine.Length] = 50;
            dr[SchemaTableFieldDefine.IsIdentity] = "False";
            dt.Rows.Add(dr);

            dr = dt.NewRow();
            dr[SchemaTableFieldDefine.UserTableName] = "T_Brand_Res";
            dr[SchemaTableFieldDefine.FieldName] = "m_calculate_mode_id";
            dr[SchemaTableFieldDefine.XsWidth] = 0;
            dr[SchemaTableFieldDefine.PrimaryKey] = "False";
            dr[SchemaTableFieldDefine.Type] = "bigint";
            dr[SchemaTableFieldDefine.TypeSize] = 4;
            dr[SchemaTableFieldDefine.Length] = 0;
            dr[SchemaTableFieldDefine.IsIdentity] = "False";
            dt.Rows.Add(dr);

            dr = dt.NewRow();
            dr[SchemaTableFieldDefine.UserTableName] = "T_Brand_Res";
            dr[SchemaTableFieldDefine.FieldName] = "m_code";
            dr[SchemaTableFieldDefine.XsWidth] = 0;
            dr[SchemaTableFieldDefine.PrimaryKey] = "False";
            dr[SchemaTableFieldDefine.Type] = "varchar";
            dr[SchemaTableFieldDefine.TypeSize] = 50;
            dr[SchemaTableFieldDefine.Length] = 50;
            dr[SchemaTableFieldDefine.IsIdentity] = "False";
            dt.Rows.Add(dr);

            dr = dt.NewRow();
            dr[SchemaTableFieldDefine.UserTableName] = "T_Brand_Res";
            dr[SchemaTableFieldDefine.FieldName] = "m_name";
            dr[SchemaTableFieldDefine.XsWidth] = 0;
            dr[SchemaTableFieldDefine.PrimaryKey] = "False";
            dr[SchemaTableFieldDefine.Type] = "varchar";
            dr[SchemaTableFieldDefine.TypeSize] = 50;
            dr[SchemaTableFieldDefine.Length] = 50;
            dr[SchemaTableFieldDefine.IsIdentity] = "False";
            dt.Rows.Add(dr);

            dr = dt.NewRow();
            dr[SchemaTableFieldDefine.UserTableName] = "T_Brand_Res";
            dr[SchemaTableFieldDefine.FieldName] = "m_rec_state";
            dr[SchemaTableFieldDefine.XsWidth] = 0;
            dr[SchemaTableFieldDefine.PrimaryKey] = "False";
            dr[SchemaTableFieldDefine.Type] = "tinyint";
            dr[SchemaTableFieldDefine.TypeSize] = 1;
            dr[SchemaTableFieldDefine.Length] = 0;
            dr[SchemaTableFieldDefine.IsIdentity] = "False";
            dt.Rows.Add(dr);

            dr = dt.NewRow();
            dr[SchemaTableFieldDefine.UserTableName] = "T_Brand_Res";
            dr[SchemaTableFieldDefine.FieldName] = "m_sync_id";
            dr[SchemaTableFieldDefine.XsWidth] = 0;
            dr[SchemaTableFieldDefine.PrimaryKey] = "False";
            dr[SchemaTableFieldDefine.Type] = "bigint";
            dr[SchemaTableFieldDefine.TypeSize] = 4;
            dr[SchemaTableFieldDefine.Length] = 0;
            dr[SchemaTableFieldDefine.IsIdentity] = "False";
            dt.Rows.Add(dr);

            dr = dt.NewRow();
            dr[SchemaTableFieldDefine.UserTableName] = "T_Brand_Res";
            dr[SchemaTableFieldDefine.FieldName] = "m_row_version";
            dr[SchemaTableFieldDefine.XsWidth] = 0;
            dr[SchemaTableFieldDefine.PrimaryKey] = "False";
            dr[SchemaTableFieldDefine.Type] = "bigint";
            dr[SchemaTableFieldDefine.TypeSize] = 4;
            dr[SchemaTableFieldDefine.Length] = 0;
            dr[SchemaTableFieldDefine.IsIdentity] = "False";
            dt.Rows.Add(dr);

            dr = dt.NewRow();
            dr[SchemaTableFieldDefine.UserTableName] = "T_Brand_Res";
            dr[SchemaTableFieldDefine.FieldName] = "m_time";
            dr[SchemaTableFieldDefine.XsWidth] = 0;
            dr[SchemaTableFieldDefine.PrimaryKey] = "False";
            dr[SchemaTableFieldDefine.Type] = "timestamp";
            dr[SchemaTableFieldDefine.TypeSize] = 4;
            dr[SchemaTableFieldDefine.Length] = 0;
            dr[SchemaTableFieldDefine.IsIdentity] = "False";
            dt.Rows.Add(dr);

            // DataSource is stored as the four bytes BitConverter produces for the Int32 value 6,
            // in the machine's byte order.
            Byte[] SQLServer = System.BitConverter.GetBytes(6);
            dt.AddProperty("DataSource", SQLServer);

            // PK comes from the first identity row, not from the PrimaryKey column; here that is
            // m_rid. It is stored as bytes via StringHelper.ToByteArray.
            String PK = GetPKFieldName(dt);
            dt.AddProperty("PK", StringHelper.ToByteArray(PK));

            return dt;
        }

        /// <summary>
        /// Same layout as CreateBrandResTableSchema, for T_Brand_CalculateMode. Three calculate
        /// columns and three display-name columns replace m_code and m_name. DataSource and PK are
        /// set in the same way, and PK again resolves to m_rid.
        /// </summary>
        private ExDataTable CreateCalculateModeTableSchema()
        {
            ExDataTable dt = CCommonOperation.CreateSchemaTable();
            dt.TableName = "T_Brand_CalculateMode";

            DataRow dr = dt.NewRow();
            dr[SchemaTableFieldDefine.UserTableName] = "T_Brand_CalculateMode";
            dr[SchemaTableFieldDefine.FieldName] = "m_rid";
            dr[SchemaTableFieldDefine.XsWidth] = 0;
            dr[SchemaTableFieldDefine.PrimaryKey] = "True";
            dr[SchemaTableFieldDefine.Type] = "Long";
            dr[SchemaTableFieldDefine.TypeSize] = 4;
            dr[SchemaTableFieldDefine.Length] = 0;
            dr[SchemaTableFieldDefine.IsIdentity] = "True";
            dt.Rows.Add(dr);

            dr = dt.NewRow();
            dr[SchemaTableFieldDefine.UserTableName] = "T_Brand_CalculateMode";
            dr[SchemaTableFieldDefine.FieldName] = "m_brand_id";
            dr[SchemaTableFieldDefine.XsWidth] = 0;
            dr[SchemaTableFieldDefine.PrimaryKey] = "False";
            dr[SchemaTableFieldDefine.Type] = "varchar";
            dr[SchemaTableFieldDefine.TypeSize] = 50;
            dr[SchemaTableFieldDefine.Length] = 50;
            dr[SchemaTableFieldDefine.IsIdentity] = "False";
            dt.Rows.Add(dr);

            dr = dt.NewRow();
            dr[SchemaTableFieldDefine.UserTableName] = "T_Brand_CalculateMode";
            dr[SchemaTableFieldDefine.FieldName] = "m_calculate_mode_id";
            dr[SchemaTableFieldDefine.XsWidth] = 0;
            dr[SchemaTableFieldDefine.PrimaryKey] = "False";
            dr[SchemaTableFieldDefine.Type] = "bigint";
            dr[SchemaTableFieldDefine.TypeSize] = 4;
            dr[SchemaTableFieldDefine.Length] = 0;
            dr[SchemaTableFieldDefine.IsIdentity] = "False";
            dt.Rows.Add(dr);

            dr = dt.NewRow();
            dr[SchemaTableFieldDefine.UserTableName] = "T_Brand_CalculateMode";
            dr[SchemaTableFieldDefine.FieldName] = "m_calculate_1";
            dr[SchemaTableFieldDefine.XsWidth] = 0;
            dr[SchemaTableFieldDefine.PrimaryKey] = "False";
            dr[SchemaTableFieldDefine.Type] = "varchar";
            dr[SchemaTableFieldDefine.TypeSize] = 50;
            dr[SchemaTableFieldDefine.Length] = 50;
            dr[SchemaTableFieldDefine.IsIdentity] = "False";
            dt.Rows.Add(dr);

            dr = dt.NewRow();
            dr[SchemaTableFieldDefine.UserTableName] = "T_Brand_CalculateMode";
            dr[SchemaTableFieldDefine.FieldName] = "m_calculate_2";
            dr[SchemaTableFieldDefine.XsWidth] = 0;
            dr[SchemaTableFieldDefine.PrimaryKey] = "False";
            dr[SchemaTableFieldDefine.Type] = "varchar";
            dr[SchemaTableFieldDefine.TypeSize] = 50;
            dr[SchemaTableFieldDefine.Length] = 50;
            dr[SchemaTableFieldDefine.IsIdentity] = "False";
            dt.Rows.Add(dr);

            dr = dt.NewRow();
            dr[SchemaTableFieldDefine.UserTableName] = "T_Brand_CalculateMode";
            dr[SchemaTableFieldDefine.FieldName] = "m_calculate_3";
            dr[SchemaTableFieldDefine.XsWidth] = 0;
            dr[SchemaTableFieldDefine.PrimaryKey] = "False";
            dr[SchemaTableFieldDefine.Type] = "varchar";
            dr[SchemaTableFieldDefine.TypeSize] = 50;
            dr[SchemaTableFieldDefine.Length] = 50;
            dr[SchemaTableFieldDefine.IsIdentity] = "False";
            dt.Rows.Add(dr);

            dr = dt.NewRow();
            dr[SchemaTableFieldDefine.UserTableName] = "T_Brand_CalculateMode";
            dr[SchemaTableFieldDefine.FieldName] = "m_displayname_1";
            dr[SchemaTableFieldDefine.XsWidth] = 0;
            dr[SchemaTableFieldDefine.PrimaryKey] = "False";
            dr[SchemaTableFieldDefine.Type] = "varchar";
            dr[SchemaTableFieldDefine.TypeSize] = 50;
            dr[SchemaTableFieldDefine.Length] = 50;
            dr[SchemaTableFieldDefine.IsIdentity] = "False";
            dt.Rows.Add(dr);

            dr = dt.NewRow();
            dr[SchemaTableFieldDefine.UserTableName] = "T_Brand_CalculateMode";
            dr[SchemaTableFieldDefine.FieldName] = "m_displayname_2";
            dr[SchemaTableFieldDefine.XsWidth] = 0;
            dr[SchemaTableFieldDefine.PrimaryKey] = "False";
            dr[SchemaTableFieldDefine.Type] = "varchar";
            dr[SchemaTableFieldDefine.TypeSize] = 50;
            dr[SchemaTableFieldDefine.Length] = 50;
            dr[SchemaTableFieldDefine.IsIdentity] = "False";
            dt.Rows.Add(dr);

            dr = dt.NewRow();
            dr[SchemaTableFieldDefine.UserTableName] = "T_Brand_CalculateMode";
            dr[SchemaTableFieldDefine.FieldName] = "m_displayname_3";
            dr[SchemaTableFieldDefine.XsWidth] = 0;
            dr[SchemaTableFieldDefine.PrimaryKey] = "False";
            dr[SchemaTableFieldDefine.Type] = "varchar";
            dr[SchemaTableFieldDefine.TypeSize] = 50;
            dr[SchemaTableFieldDefine.Length] = 50;
            dr[SchemaTableFieldDefine.IsIdentity] = "False";
            dt.Rows.Add(dr);

            dr = dt.NewRow();
            dr[SchemaTableFieldDefine.UserTableName] = "T_Brand_Res";
            dr[SchemaTableFieldDefine.FieldName] = "m_rec_state";
            dr[SchemaTableFieldDefine.XsWidth] = 0;
            dr[SchemaTableFieldDefine.PrimaryKey] = "False";
            dr[SchemaTableFieldDefine.Type] = "tinyint";
            dr[SchemaTableFieldDefine.TypeSize] = 1;
            dr[SchemaTableFieldDefine.Length] = 0;
            dr[SchemaTableFieldDefine.IsIdentity] = "False";
            dt.Rows.Add(dr);

            dr = dt.NewRow();
            dr[SchemaTableFieldDefine.UserTableName] = "T_Brand_CalculateMode";
            dr[SchemaTableFieldDefine.FieldName] = "m_sync_id";
            dr[SchemaTableFieldDefine.XsWidth] = 0;
            dr[SchemaTableFieldDefine.PrimaryKey] = "False";
            dr[SchemaTableFieldDefine.Type] = "bigint";
            dr[SchemaTableFieldDefine.TypeSize] = 4;
            dr[SchemaTableFieldDefine.Length] = 0;
            dr[SchemaTableFieldDefine.IsIdentity] = "False";
            dt.Rows.Add(dr);

            dr = dt.NewRow();
            dr[SchemaTableFieldDefine.UserTableName] = "T_Brand_CalculateMode";
            dr[SchemaTableFieldDefine.FieldName] = "m_row_version";
            dr[SchemaTableFieldDefine.XsWidth] = 0;
            dr[SchemaTableFieldDefine.PrimaryKey] = "False";
            dr[SchemaTableFieldDefine.Type] = "bigint";
            dr[SchemaTableFieldDefine.TypeSize] = 4;
            dr[SchemaTableFieldDefine.Length] = 0;
            dr[SchemaTableFieldDefine.IsIdentity] = "False";
            dt.Rows.Add(dr);

            dr = dt.NewRow();
            dr[SchemaTableFieldDefine.UserTableName] = "T_Brand_CalculateMode";
            dr[SchemaTableFieldDefine.FieldName] = "m_time";
            dr[SchemaTableFieldDefine.XsWidth] = 0;
            dr[SchemaTableFieldDefine.PrimaryKey] = "False";
            dr[SchemaTableFieldDefine.Type] = "timestamp";
            dr[SchemaTableFieldDefine.TypeSize] = 4;
            dr[SchemaTableFieldDefine.Length] = 0;
            dr[SchemaTableFieldDefine.IsIdentity] = "False";
            dt.Rows.Add(dr);

            Byte[] SQLServer = System.BitConverter.GetBytes(6);
            dt.AddProperty("DataSource", SQLServer);

            String PK = GetPKFieldName(dt);
            dt.AddProperty("PK", StringHelper.ToByteArray(PK));

            return dt;
        }
        #endregion

        /// <summary>
        /// Scans rows in order and returns the FieldName of the first row whose IsIdentity value
        /// ExConvert.ToBoolean reports as true. Returns String.Empty when no row qualifies,
        /// including for an empty table. If several rows are flagged, only the first is used.
        /// </summary>
        public String GetPKFieldName(DataTable ASchemaTable)
        {
            String PK = String.Empty;
            foreach (DataRow dr in ASchemaTable.Rows)
            {
                if (ExConvert.ToBoolean(dr[SchemaTableFieldDefine.IsIdentity]))
                {
                    PK = dr[SchemaTableFieldDefine.FieldName].ToString();
                    break;
                }
            }
            return PK;
        }

        /// <summary>
        /// Two-step query. The local data manager first fills RequestData with the brand's local
        /// sync state. The price service's GetUpdateAmount then rewrites that buffer in place with
        /// its answer, which is parsed into ATable. If the local step leaves RequestData null, no
        /// service call is made and ATable keeps its incoming value. Exceptions from the local step
        /// are not caught here and reach RequestUpdateList.
        /// </summary>
        private void GetLocalTableLastTime(String ABrandID, ref ExDataTable ATable)
        {

            Byte[] RequestData = null;

            IErrorMsg ErrorMsgObj = GetErrorObj(ref this.m_ErrorObj);
            Type BizClass = typeof(IPricePublishService);

            m_BrandDataManagerSvc.BrandID = ABrandID;
            m_BrandDataManagerSvc.GetLocalTableLastTime(ABrandID, ref RequestData);

            if (RequestData != null)
            {

                // SysData is fetched only when the service will actually be called. The finally
                // returns it through TransactSysData whether or not the call throws.
                Byte[] SysData = GetSysData(BizClass);
                try
                {
                    FindBrandDownloadService().GetUpdateAmount(ABrandID, ref RequestData, ref SysData);
                    // The service can null the buffer through ref, in which case ATable is left
                    // unchanged.
                    if (RequestData != null)
                        ATable = ExDataTable.SetData(RequestData);

                }
                catch (System.Exception ee)
                {
                    ErrorTransact(ee);
                }
                finally
                {
                    TransactSysData(BizClass, SysData);
                }
            }
        }

        /// <summary>
        /// Sends the serialized version set to the service and parses the reply, which
        /// GetUpdateAmount wrote into the same buffer, as an ExDataSet. Returns null when
        /// GetUpdateAmount reports false or when parsing throws; that exception goes to
        /// ErrorTransact.
        /// </summary>
        private ExDataSet GetEnableDownloadBrandList(Byte[] ABrandVersionData)
        {
            ExDataSet AExDataSet = null;
            IErrorMsg ErrorMsgObj = GetErrorObj(ref this.m_ErrorObj);
            try
            {
                if (GetUpdateAmount(ref ABrandVersionData))
                {
                    AExDataSet = ExDataSet.SetData(ABrandVersionData);
                }
            }
            catch (System.Exception ee)
            {
                ErrorTransact(ee, ref ErrorMsgObj);
            }
            return AExDataSet;
        }

        /// <summary>
        /// ARequestData is replaced in place by the service's reply.
        /// </summary>
        private bool GetUpdateAmount(ref Byte[] ARequestData)
        {
            Boolean Result = false;

            IPricePublishService BizBaseSvc = FindBrandDownloadService();
            if (BizBaseSvc != null)
            {
                IErrorMsg ErrorMsgObj = GetErrorObj(ref this.m_ErrorObj);
                Type BizClass = typeof(IPricePublishService);
                Byte[] SysData = GetSysData(BizClass);
                try
                {
                    // The service's return value is overwritten by the next assignment. False
                    // therefore means only that no service was found or that the call threw.
                    Result = BizBaseSvc.GetUpdateAmount(ref ARequestData, ref SysData);
                    Result = true;
                }
                catch (System.Exception ee)
                {
                    ErrorTransact(ee, ref ErrorMsgObj);
                }
                finally
                {
                    TransactSysData(BizClass, SysData);
                }
            }
            return Result;
        }
        #region ////////////////////版本表结构

        /// <summary>
        /// Request table holding one row per brand: the brand ID and its locally known publish
        /// version, under the table name T_Brand_Milestone.
        /// </summary>
        private ExDataTable GetBrandVersionTableSchema()
        {
            ExDataTable AExDataTable = new ExDataTable();
            AExDataTable.Columns.Add("m_brand_id", typeof(String));
            AExDataTable.Columns.Add("m_publish_version", typeof(String));
            AExDataTable.TableName = "T_Brand_Milestone";

            return AExDataTable;
        }

        #endregion

        /// <summary>
        /// Adds one row per SBrandInfo value in AList with that brand's locally stored publish
        /// version, then asks the service which brands can be downloaded. An empty Hashtable
        /// returns null without contacting the service. Every value must be an SBrandInfo, or the
        /// foreach cast throws. Row order follows Hashtable enumeration, which is unspecified.
        /// </summary>
        public ExDataSet GetBrandVersion(Hashtable AList)
        {
            ExDataSet DSResult = null;
            ExDataTable DTBrandVersion = GetBrandVersionTableSchema();
            if (AList.Count > 0)
            {
                String BrandID = null;
                foreach (SBrandInfo BrandInfo in AList.Values)
                {
                    BrandID = BrandInfo.BrandID;
                    // The data manager's BrandID moves to each brand before its version is read,
                    // and afterwards remains set to the last brand enumerated.
                    m_BrandDataManagerSvc.BrandID = BrandID;
                    DataRow dr = DTBrandVersion.NewRow();
                    dr["m_brand_id"] = BrandID;
                    dr["m_publish_version"] = m_BrandDataManagerSvc.GetBrandVersion(BrandID);
                    DTBrandVersion.Rows.Add(dr);
                }
                DTBrandVersion.AcceptChanges();
                ExDataSet DS = new ExDataSet();
                DS.Tables.Add(DTBrandVersion);
                // Vdata serializes the whole set. The result is the parsed service reply, or null
                // when that request did not succeed.
                DSResult = GetEnableDownloadBrandList(DS.Vdata);
            }
            return DSResult;
        }

        /// <summary>
        /// 更新数据
        /// </summary>
        /// <param name="ABrandID"></param>
        /// <param name="ARequestData"></param>
        /// <returns></returns>
        public Byte[] GetUpdateData(String ABrandID, ref Byte[] ARequestData)
        {
            // Downloads the rows a brand is missing, in batches of BarchAmount (100). The local
            // data manager first writes the brand's request row into ARequestData. If the
            // provider's max row version is ahead of the client's, the first batch is requested
            // and the server's rewritten request supplies TotalAmount. The remaining batches
            // follow, each continuing from the last m_row_version received. All replies are merged
            // into one ExDataSet whose bytes are returned. ARequestData ends as the last request
            // sent.
            Byte[] UpdateData = null;
            IPricePublishService BizBaseSvc = FindBrandDownloadService();
            if (BizBaseSvc != null)
            {
                IErrorMsg ErrorMsgObj = GetErrorObj(ref this.m_ErrorObj);
                // SysData for this method is fetched and returned under
                // typeof(IBrandDownloadService), while the calls go to the IPricePublishService
                // instance.
                Type BizClass = typeof(IBrandDownloadService);
                Byte[] SysData = GetSysData(BizClass);
                try
                {
                    ExDataSet EnableDataSet = null;

                    m_BrandDataManagerSvc.BrandID = ABrandID;
                    m_BrandDataManagerSvc.GetLocalTableLastTime(ABrandID, ref ARequestData);
                    // If SetData yields null or a table with no rows, all work is skipped and the
                    // result stays null.
                    ExDataTable ColTable = ExDataTable.SetData(ARequestData);
                    if (ColTable != null && ColTable.Rows.Count > 0)
                    {
                        // BarchAmount is the number of rows asked for per request. TimeAmount is
                        // the number of requests, starting at 1 to cover the first batch.
                        Int64 BarchAmount = 100;
                        Int64 TimeAmount = 1;
                        DataRow ColRow = ColTable.Rows[0];
                        Int64 TotalAmount = 0;
                        Int64 ClientMaxRowVersion = ExConvert.ToInt64(ColRow[TDataRequestTableField.LastRowVersion]);
                        Int64 ProviderMaxRowVersion = ExConvert.ToInt64(ColRow[TDataRequestTableField.ProviderMaxRowVersion]);

                        // If the provider version is equal to or lower than the client's, nothing
                        // is requested and null is returned.
                        if (ProviderMaxRowVersion > ClientMaxRowVersion)
                        {
                            // The row is edited, accepted and reserialized into ARequestData;
                            // every request in this method is built this way.
                            ColRow[TDataRequestTableField.Amount] = BarchAmount;
                            ColRow.AcceptChanges();
                            ARequestData = ColTable.Vdata;
                            // RequestData takes the request by ref and may rewrite it. The
                            // rewritten bytes are parsed again below to read TotalAmount.
                            UpdateData = BizBaseSvc.RequestData(ABrandID, ref ARequestData, ref SysData);

                            if (UpdateData != null)
                            {
                                ExDataSet TempDataSet = ExDataSet.SetData(UpdateData);
                                if (TempDataSet != null)
                                {
                                    if (EnableDataSet == null)
                                        EnableDataSet = TempDataSet;
                                    else
                                        EnableDataSet.Merge(TempDataSet);
                                }

                                // The last row of the first table in the merged set is taken as
                                // the point to continue from. Its m_row_version becomes the next
                                // request's LastRowVersion.
                                DataTable DTTemp = EnableDataSet.Tables[0];
                                DataRow rowTemp = DTTemp.Rows[DTTemp.Rows.Count - 1];


                                ColTable = ExDataTable.SetData(ARequestData);
                                if (ColTable != null && ColTable.Rows.Count > 0)
                                {
                                    ColRow = ColTable.Rows[0];
                                    // TimeAmount is the ceiling of TotalAmount / 100. A
                                    // TotalAmount of 250 gives 250 % 100 = 50 > 0, so 2 + 1 = 3
                                    // batches. A value of 200 gives exactly 2, and 0 gives 0, so
                                    // the loop below does not run.
                                    TotalAmount = ExConvert.ToInt64(ColRow[TDataRequestTableField.TotalAmount]);
                                    if ((TotalAmount % BarchAmount) > 0)
                                    {
                                        TimeAmount = (TotalAmount / BarchAmount) + 1;
                                    }
                                    else
                                    {
                                        TimeAmount = (TotalAmount / BarchAmount);
                                    }
                                }

                                ColRow[TDataRequestTableField.LastRowVersion] = rowTemp["m_row_version"];
                                ColRow.AcceptChanges();
                                ARequestData = ColTable.Vdata;

                                // The loop starts at 1 because the first batch is already in
                                // EnableDataSet. With TimeAmount 3, it sends requests for I = 1
                                // and I = 2.
                                for (int I = 1; I < TimeAmount; I++)
                                {
                                    UpdateData = BizBaseSvc.RequestData(ABrandID, ref ARequestData, ref SysData);
                                    if (UpdateData != null)
                                    {
                                        TempDataSet = ExDataSet.SetData(UpdateData);
                                        if (TempDataSet != null)
                                        {
                                            if (EnableDataSet == null)
                                                EnableDataSet = TempDataSet;
                                            else
                                                EnableDataSet.Merge(TempDataSet);
                                        }

                                        // After Merge, the last row of table 0 is read again so
                                        // that LastRowVersion follows the newest data.
                                        DTTemp = EnableDataSet.Tables[0];
                                        rowTemp = DTTemp.Rows[DTTemp.Rows.Count - 1];

                                        ColRow[TDataRequestTableField.LastRowVersion] = rowTemp["m_row_version"];
                                        ColRow.AcceptChanges();
                                        ARequestData = ColTable.Vdata;
                                    }
                                    else
                                    {
                                        // When a batch returns nothing, LastRowVersion becomes the
                                        // row's m_row_version value plus 100, moving the next
                                        // request's starting point forward by one batch size.
                                        ColRow[TDataRequestTableField.LastRowVersion] = ExConvert.ToInt32(ColRow["m_row_version"]) + BarchAmount;
                                        ColRow.AcceptChanges();
                                        ARequestData = ColTable.Vdata;
                                    }

                                }
                                // The method returns the combined set, not the last batch.
                                UpdateData = EnableDataSet.Vdata;
                            }
                        }
                        else
                        {
                            UpdateData = null;
                        }
                    }
                }
                catch (System.Threading.ThreadAbortException)
                {

                }
                catch (System.Exception ee)
                {
                    // A ThreadAbortException from Cancel is caught by the clause above, but the
                    // runtime rethrows it when that clause ends, so the method does not return.
                    // Other errors go to ErrorTransact, and UpdateData keeps whatever it last
                    // held. In both cases the finally returns SysData.
                    ErrorTransact(ee, ref ErrorMsgObj);
                }
                finally
                {
                    TransactSysData(BizClass, SysData);
                }
            }
            return UpdateData;
        }

        /// <summary>
        /// Sends the ID of every component in AComponentList, in list order, to the price service
        /// as a one-column table, and returns the reply bytes. An empty list still sends an empty
        /// table. Errors go to ErrorTransact and yield null, and SysData is returned in finally
        /// either way.
        /// </summary>
        public Byte[] RevertComponentPrice(String ABrandID, IComponentList AComponentList)
        {
            Byte[] DownloadData = null;

            IErrorMsg ErrorMsgObj = GetErrorObj(ref this.m_ErrorObj);
            Type BizClass = typeof(IPricePublishService);
            Byte[] SysData = GetSysData(BizClass);
            try
            {
                ExDataTable ColTable = new ExDataTable();
                ColTable.Columns.Add("m_component_id", typeof(String));

                for (int I = 0; I < AComponentList.Count; I++)
                {
                    // Only the ID of each IComponentPrice goes into the request.
                    IComponentPrice tagPrice = AComponentList[I];
                    DataRow ColRow = ColTable.NewRow();
                    ColRow["m_component_id"] = tagPrice.ID;
                    ColTable.Rows.Add(ColRow);
                }
                ColTable.AcceptChanges();
                Byte[] ARequestData = ColTable.Vdata;

                DownloadData = FindBrandDownloadService().RevertComponentPrice(ABrandID, ARequestData, ref SysData);

            }
            catch (System.Exception ee)
            {
                ErrorTransact(ee, ref ErrorMsgObj);
            }
            finally
            {
                TransactSysData(BizClass, SysData);
            }
            return DownloadData;
        }


        ///<summary>
        /// Raises the <see cref="OnRequestDataCompleted"></see> callback.
        /// </summary>
        protected virtual void OnRequestCompleted(ref ExDataTable AEnableTable)
        {
            // BeginInvoke queues the caller's handler on a thread-pool thread and returns at once,
            // so the worker thread ends without waiting for it. The handler must already have been
            // stored by RequestBrandData. The table is passed both as the ref argument and as the
            // async state, so the completion callback can supply it to EndInvoke.
            lock (m_obj)
            {
                OnRequestDataCompleted.BeginInvoke(ref AEnableTable,
                    new AsyncCallback(RequestCompletedCallResults),
                    AEnableTable);
            }

        }

        [System.Runtime.Remoting.Messaging.OneWay()]
        public void RequestCompletedCallResults(IAsyncResult ar)
        {
            // Runs on the thread-pool thread once the handler returns. The AsyncResult holds the
            // delegate that was started.
            RequestDataCompletedEvent del = (RequestDataCompletedEvent)((System.Runtime.Remoting.Messaging.AsyncResult)ar).AsyncDelegate;
            ExDataTable AEnableTable = (ExDataTable)((System.Runtime.Remoting.Messaging.AsyncResult)(ar)).AsyncState;
            // EndInvoke completes the call and rethrows any exception the handler threw, here on
            // the callback thread. The table returned through ref is kept only in a local.
            del.EndInvoke(ref AEnableTable, ar);
        }

        /// <summary>
        /// Raises the <see cref="OnDownLoadCompleted"></see> callback.
        /// </summary>
        protected virtual void OnDownloadCompleted(Byte[] AResultData, Byte[] ARequestData)
        {
            // Same pattern for the download result. The state is a fresh Object that
            // DownloadCompletedCallResults never reads.
            lock (m_obj)
            {
                OnDownLoadCompleted.BeginInvoke(AResultData, ARequestData,
                    new AsyncCallback(DownloadCompletedCallResults),
                    new Object());

            }

        }

        [System.Runtime.Remoting.Messaging.OneWay()]
        public void DownloadCompletedCallResults(IAsyncResult ar)
        {
            // Recovers the started delegate so that EndInvoke can complete the call and surface
            // any exception thrown by the download handler.
            DownLoadCompletedEvent del = (DownLoadCompletedEvent)((System.Runtime.Remoting.Messaging.AsyncResult)ar).AsyncDelegate;
            del.EndInvoke(ar);
        }

        /// <summary>
        /// Raises the <see cref="OnBrandPriceRevertCompleted"></see> callback.
        /// </summary>
        protected virtual void BrandPriceRevertCompleted(Byte[] AResultData)
        {
            // Same pattern for the revert result. The handler stored by RevertBrandPriceData
            // receives the service reply bytes, or null.
            lock (m_obj)
            {
                OnBrandPriceRevertCompleted.BeginInvoke(AResultData,
                    new AsyncCallback(PriceRevertCompletedCallResults),
                    new Object());

            }

        }

        [System.Runtime.Remoting.Messaging.OneWay()]
        public void PriceRevertCompletedCallResults(IAsyncResult ar)
        {
            // Completes the asynchronous revert handler call through EndInvoke, surfacing any
            // exception it threw on this callback thread.
            BrandPriceRevertCompletedEvent del = (BrandPriceRevertCompletedEvent)((System.Runtime.Remoting.Messaging.AsyncResult)ar).AsyncDelegate;
            del.EndInvoke(ar);
        }

    }
}
