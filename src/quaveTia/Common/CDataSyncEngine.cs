/*
 * Copies a set of tables from a paging query service to a subscribe service on background threads.
 * Start hands a request table, one row per table to sync, to a main thread. That thread launches
 * up to m_MaxPoolSize subscriber threads, and each one repeatedly takes the next row off the
 * shared table. For that row it fetches the pages of data and puts them, followed by an
 * end-of-table marker, on one queue shared by the engine. Publisher threads wake on a
 * ManualResetEvent, drain the whole queue and commit each page through ExecCommit; each marker is
 * reported asynchronously through the registered TableSyncCompletedEvent. EndTask stops every
 * thread and empties the queue.
 */
using System;
using System.Collections.Generic;
using System.Data;
using quaveTia.Common.Interfaces;
using quaveTia.Common.Data;
using System.Threading;
using quaveTia.Common;
using System.Collections;

namespace quaveTia.Common
{
    //核心组件－－数据同步引擎组件
    public class CDataSyncEngine:CBaseManagerEx
    {       
        #region TThread
            /// <summary>
            /// Record of each started thread, so that EndTask can stop it and close its event.
            /// </summary>
            private class CThreadState
            {
                public Thread ThreadObject;
                public ManualResetEvent MutexObj;
                public EThreadState ThreadState = EThreadState.running;
            }
            private enum EThreadState
            {
                running = 1,
                stop = 2
            }
            /// <summary>
            /// Work handed to each subscriber and publisher thread: the shared request table and
            /// the event through which subscribers wake publishers.
            /// </summary>
            private class CRequestObject
            {
                public int Index;
                public ExDataTable EnableTable;
                public ManualResetEvent MutexObj;
            }
            /// <summary>
            /// One queue entry: either a page of data with the serialised request row of its table
            /// (Transfers), or the end-of-table marker with null Data (Completed).
            /// </summary>
            private class CCommitDataObject
            {
                public ManualResetEvent MutexObj;
                public int Index;
                public byte[] Data;
                public byte[] RequestData;
                public ECompleteState CompleteState = ECompleteState.Transfers;
                // Shared by the pages of one table and its Completed marker: a failed page's
                // error is kept here, and the marker reports the table with it.
                public IErrorMsg ErrorObj;
            }
            private enum ECompleteState
            {
                Completed = 1,
                Transfers = 2
            }
        #endregion

        #region 变量和对象

            ///////////////////   库存订认处理线程   ///////////////////

            private const int m_TotalCount = 20;

            /// <summary>
            /// All four locks are static, so they are shared by every CDataSyncEngine instance;
            /// holding m_PublishObj around _ExecCommit makes commit batches from all engines run
            /// one at a time.
            /// </summary>
            static readonly object m_PublishObj = new object();
            /// <summary>
            /// Guards service creation, ParamData and EndTask.
            /// </summary>
            static readonly object m_Mutexobj = new object();
            /// <summary>
            /// Makes thread start-up for separate Start calls run one after another.
            /// </summary>
            static readonly object m_MainObject = new object();
            /// <summary>
            /// Guards the commit queue, row removal from the shared request table,
            /// paging-controller construction and the completion callbacks.
            /// </summary>
            static readonly object m_obj = new object();

            /// <summary>
            /// Set by Start; true means a single publisher thread serves all subscribers through
            /// one shared event.
            /// </summary>
            private bool m_IsSingleCommit=false;
            private Thread m_MainThread = null;
            /// <summary>
            /// Single FIFO queue fed by every subscriber and drained by every publisher; a table's
            /// marker is enqueued by the same thread after its pages, so it comes out after them.
            /// </summary>
            private Queue<CCommitDataObject> m_CommitDataQueue = new Queue<CCommitDataObject>();
            //最大线程数
            private int m_MaxPoolSize = 10;
            //线程锁们
            private List<ManualResetEvent> m_MutexObjList =new List<ManualResetEvent>();
            /// <summary>
            /// Filled by OnBeginPublishData and emptied only by EndTask, so repeated Start calls
            /// add to these lists.
            /// </summary>
            private List<CThreadState> m_SubscribeThreadList = new List<CThreadState>();
            private List<CThreadState> m_PublishThreadList = new List<CThreadState>();
            /// <summary>
            /// Read each time a Completed marker is processed; a new registration replaces the old
            /// one.
            /// </summary>
            private TableSyncCompletedEvent OnTableSyncCompleted = null;
            //条件参数
            private IDataParameterList m_Params = null;
            //条件参数
            protected IDataParameterList Params
            {
                get { return m_Params; }
            }
            private IDataSyncServiceFactory m_DataSyncServiceFactory = null;
            /// <summary>
            /// Shared event for single-commit mode; Start sets it to null so that each run gets a
            /// new one from GetMutexEvent.
            /// </summary>
            private ManualResetEvent m_MuntextEvent = null;

            //条件参数数据流
            protected byte[] ParamData
            {
                get
                {
                    lock (m_Mutexobj)
                    {
                        // Serialised parameter list sent with every commit, or null when no
                        // parameters are set.
                        return this.Params == null ? null : this.Params.GetDataPacker();
                    }
                }
            }
        #endregion

        #region 主要方法－－方法

            /// <summary>
            /// The user and config role are kept for building paging controllers and for the
            /// SysData of each commit.
            /// </summary>
            public CDataSyncEngine(ISysConfigRole ASysConfigRole, IUserInfo AUserInfo, IDataParameterList AParams):base(ASysConfigRole)
            {
                m_UserInfo = AUserInfo;
                m_Params = AParams;
            }
            //设置参数
            public void SetParams(IDataParameterList AParams)
            {
                m_Params = AParams;
            }
            //设置并发数
            public void SetMaxThread(int Amount)
            {
                // Caps the number of subscriber threads per Start; it is read only when
                // OnBeginPublishData runs.
                m_MaxPoolSize = Amount;
            }
            public void RegisterSyncCompletedEvent(TableSyncCompletedEvent ATableSyncCompletedEvent)
            {
                OnTableSyncCompleted = ATableSyncCompletedEvent;
            }
            public void RegisterDataSyncService(IDataSyncServiceFactory AServiceFactory)
            {
                // Must be in place before Start for data to flow: without it FindPagingController
                // returns null and each subscriber stops at once.
                m_DataSyncServiceFactory = AServiceFactory;
            }
            private IPagingQueryService FindPagingQuerySvc()
            {
                lock (m_Mutexobj)
                {
                    return (this.m_DataSyncServiceFactory != null) ? this.m_DataSyncServiceFactory.CreatePagingQueryService() : null;
                }
            }
            private IDataSubscribeService FindDataSubscribeSvc()
            {
                lock (m_Mutexobj)
                {
                    return (this.m_DataSyncServiceFactory != null) ? this.m_DataSyncServiceFactory.CreateDataSubscribeService() : null;
                }
            }
            //结束所有线程
            public void EndTask()
            {
                lock (m_Mutexobj)
                {
                    // Each stored thread is passed to AbortThread and its event closed; in
                    // single-commit mode several entries hold the same event.
                    if (m_MainThread != null)
                    {
                        AbortThread(m_MainThread);
                        m_MainThread = null;
                    }
                    if (m_SubscribeThreadList.Count > 0)
                    {
                        foreach (CThreadState threadObj in m_SubscribeThreadList)
                        {
                            AbortThread(threadObj.ThreadObject);
                            threadObj.MutexObj.Close();
                            threadObj.ThreadObject = null;
                        }
                        m_SubscribeThreadList.Clear();
                    }
                    if (m_PublishThreadList.Count > 0)
                    {
                        foreach (CThreadState threadObj in m_PublishThreadList)
                        {
                            AbortThread(threadObj.ThreadObject);
                            threadObj.MutexObj.Close();
                            threadObj.ThreadObject = null;
                        }
                        m_PublishThreadList.Clear();
                    }
                    // Pending pages and markers are dropped, so no completion is reported for
                    // tables still in flight.
                    this.m_CommitDataQueue.Clear();
                }
                m_MainThread = null;
            }
            private void AbortThread(Thread AThread)
            {
                // Compares the whole ThreadState value: engine threads are background threads, so
                // a waiting one reads Background|WaitSleepJoin and is aborted; states not listed,
                // such as Background|Stopped, are left alone.
                if (AThread.ThreadState == ThreadState.WaitSleepJoin)
                {
                    AThread.Interrupt();
                }
                else if (AThread.ThreadState == (ThreadState.Background | ThreadState.WaitSleepJoin))
                {
                    AThread.Abort();
                }
                else if (AThread.ThreadState == ThreadState.Background)
                {
                    AThread.Abort();
                }
            }
            public void Start(ExDataTable AEnableTable,bool AIsSingleCommit)
            {
                // Mode and shared event are reset before the new main thread reads them.
                m_IsSingleCommit = AIsSingleCommit;
                m_MuntextEvent = null;
                //创建线程
                ParameterizedThreadStart ts = new ParameterizedThreadStart(OnBeginPublishData);
                m_MainThread = new Thread(ts);
                m_MainThread.Priority = ThreadPriority.Normal;
                m_MainThread.IsBackground = true;
                m_MainThread.Name = "MainThread";
                           
                //启动线程
                m_MainThread.Start(AEnableTable);
            }
            private void OnBeginPublishData(object AParam)
            {
                lock (m_MainObject)
                {
                    // The same table instance goes to every subscriber, and each takes rows from
                    // it under m_obj.
                    ExDataTable CloneExDataTable = (ExDataTable)AParam;
                    if (CloneExDataTable != null&&  CloneExDataTable.Rows.Count > 0)
                    {
                        int Count = 0;
                        // Example: 25 rows with the default cap of 10 start 10 subscribers, which
                        // share the rows until none are left; 4 rows start 4 subscribers.
                        if (CloneExDataTable.Rows.Count > m_MaxPoolSize)
                        {
                            Count = this.m_MaxPoolSize;
                        }
                        else
                        {
                            Count = CloneExDataTable.Rows.Count;
                        }
                        for (int Index=0; Index < Count; Index++)
                        {
                            CRequestObject RequestObject = new CRequestObject();
                            RequestObject.EnableTable = CloneExDataTable;
                            if (m_IsSingleCommit)
                            {
                                // Single-commit mode: every subscriber signals one shared event,
                                // which the single publisher started after the loop waits on.
                                RequestObject.MutexObj = GetMutexEvent();
                            }
                            else
                            {
                                // Otherwise each subscriber gets its own event and its own
                                // publisher, though any publisher drains the whole shared queue.
                                RequestObject.MutexObj = new ManualResetEvent(false);
                            }

                            ParameterizedThreadStart tsSubscribe = new ParameterizedThreadStart(On_OnlineSubscribeData);
                            Thread tSubscribe = new Thread(tsSubscribe);
                            tSubscribe.Priority = ThreadPriority.Normal;
                            tSubscribe.IsBackground = true;
                            CThreadState tToSubscribeObj = new CThreadState();
                            tToSubscribeObj.ThreadObject = tSubscribe;
                            tToSubscribeObj.MutexObj = RequestObject.MutexObj;
                            tToSubscribeObj.ThreadState = EThreadState.running;
                            m_SubscribeThreadList.Add(tToSubscribeObj);
                            tSubscribe.Start(RequestObject);

                            if (!m_IsSingleCommit)
                            {
                                tsSubscribe = new ParameterizedThreadStart(On_OnlinePublishData);
                                Thread tPublish = new Thread(tsSubscribe);
                                tPublish.Priority = ThreadPriority.Normal;
                                tPublish.IsBackground = true;
                                CThreadState tToPublishObj = new CThreadState();
                                tToPublishObj.ThreadObject = tPublish;
                                tToPublishObj.MutexObj = RequestObject.MutexObj;
                                tToPublishObj.ThreadState = EThreadState.running;
                                m_PublishThreadList.Add(tToPublishObj);
                                tPublish.Start(RequestObject);
                            }
                        }
                        // Started even when no subscriber was started, e.g. when the cap is 0.
                        if (m_IsSingleCommit)
                        {
                            CRequestObject RequestObject = new CRequestObject();
                            RequestObject.EnableTable = CloneExDataTable;
                            RequestObject.MutexObj = GetMutexEvent();
                            ParameterizedThreadStart tsPublish = new ParameterizedThreadStart(On_OnlinePublishData);
                            Thread ttPublish = new Thread(tsPublish);
                            ttPublish.Priority = ThreadPriority.Normal;
                            ttPublish.IsBackground = true;
                            CThreadState tToPublishObj = new CThreadState();
                            tToPublishObj.ThreadObject = ttPublish;
                            tToPublishObj.MutexObj = RequestObject.MutexObj;
                            tToPublishObj.ThreadState = EThreadState.running;
                            m_PublishThreadList.Add(tToPublishObj);
                            ttPublish.Start(RequestObject);
                        }
                    }

                }
            }

            private IPagingQueryController FindPagingController(ExDataTable AEnableTable)
            {
                IPagingQueryController m_PagingController = null;
                lock (m_obj)
                {
                    if (this.m_DataSyncServiceFactory != null)
                    {
                        IPagingQueryService PagingQuerySvc = this.m_DataSyncServiceFactory.CreatePagingQueryService();
                        if (PagingQuerySvc != null)
                        {
                            // Only the first row is read; callers pass the single-row table from
                            // GetRequestData.
                            DataRow EnableRow = AEnableTable.Rows[0];
                            // A fresh list, so the per-table parameters appended below stay out of
                            // the engine's shared Params.
                            IDataParameterList CloneParameterCollection = new CDataParameterList();
                            if (Params.Count > 0)
                            {
                                for (int Index=0; Index < Params.Count; Index++)
                                {
                                    CloneParameterCollection.Add(Params[Index]);
                                }
                            }
                            // From the row come the Int64 parameters LastRowVersion,
                            // ProviderMaxRowVersion, Amount and TotalAmount plus the String Name,
                            // each named by its TDataRequestTableField constant.
                            IExDataParameter RowVersionParam = new CExDataParameter();
                            RowVersionParam.DbTypeName = typeof(System.Int64).Name;
                            RowVersionParam.ParameterName = TDataRequestTableField.LastRowVersion;
                            RowVersionParam.Value =ExConvert.ToInt64( EnableRow[TDataRequestTableField.LastRowVersion]);
                            CloneParameterCollection.Add(RowVersionParam);
                            RowVersionParam = new CExDataParameter();
                            RowVersionParam.DbTypeName = typeof(Int64).Name;
                            RowVersionParam.ParameterName = TDataRequestTableField.ProviderMaxRowVersion;
                            RowVersionParam.Value = ExConvert.ToInt64(EnableRow[TDataRequestTableField.ProviderMaxRowVersion]);
                            CloneParameterCollection.Add(RowVersionParam);
                            RowVersionParam = new CExDataParameter();
                            RowVersionParam.DbTypeName = typeof(Int64).Name;
                            RowVersionParam.ParameterName = TDataRequestTableField.Amount;
                            RowVersionParam.Value = ExConvert.ToInt64(EnableRow[TDataRequestTableField.Amount]);
                            CloneParameterCollection.Add(RowVersionParam);
                            RowVersionParam = new CExDataParameter();
                            RowVersionParam.DbTypeName = typeof(Int64).Name;
                            RowVersionParam.ParameterName = TDataRequestTableField.TotalAmount;
                            RowVersionParam.Value = ExConvert.ToInt64(EnableRow[TDataRequestTableField.TotalAmount]);
                            CloneParameterCollection.Add(RowVersionParam);
                            RowVersionParam = new CExDataParameter();
                            RowVersionParam.DbTypeName = typeof(String).Name;
                            RowVersionParam.ParameterName = TDataRequestTableField.Name;
                            RowVersionParam.Value = EnableRow[TDataRequestTableField.Name].ToString();
                            CloneParameterCollection.Add(RowVersionParam);
                            m_PagingController = new CPagingQueryController(m_SysConfigRole,
                                                                                 m_UserInfo,
                                                                                 PagingQuerySvc,
                                                                                 CloneParameterCollection);
                            m_PagingController.IsEnableCache = false;
                            SRequestData RequestData = new SRequestData();
                            RequestData.LastRowVersion = ExConvert.ToInt64(EnableRow[TDataRequestTableField.LastRowVersion]);
                            // The page size is 200 and TotalAmount starts at 0; the starting and
                            // maximum row versions and the table name come from the row.
                            RequestData.PageSize = 1*200;
                            RequestData.TotalAmount = 0;
                            RequestData.ProviderMaxRowVersion = ExConvert.ToInt64(EnableRow[TDataRequestTableField.ProviderMaxRowVersion]);
                            RequestData.TableName = EnableRow[TDataRequestTableField.Name].ToString();
                            m_PagingController.SetRequestData(RequestData);
                        }
                    }
                }
                return m_PagingController;
            }
            private ManualResetEvent GetMutexEvent()
            {
                // Not locked: in the shown code only the main thread calls it, inside
                // OnBeginPublishData.
                if (m_MuntextEvent == null)
                {
                    m_MuntextEvent = new ManualResetEvent(false);
                }
                return m_MuntextEvent;
            }
            //返回可订认的数据
            private ExDataTable GetRequestData(ExDataTable ASourceEnableTable)
            {
                ExDataTable m_EnableTable = null;
                if (ASourceEnableTable != null && ASourceEnableTable.Rows.Count > 0)
                {
                    // Copies the first row into a new single-row table, then deletes it from the
                    // source; AcceptChanges removes the deleted row for good. Because callers hold
                    // m_obj, each row goes to exactly one subscriber.
                    DataRow ImportRow = ASourceEnableTable.Rows[0];
                    m_EnableTable = new ExDataTable();
                    m_EnableTable.TableName = TDataRequestTableField.TableName;
                    m_EnableTable.CustomImportRow(ASourceEnableTable.Columns, ImportRow);
                    ImportRow.Delete();
                    ASourceEnableTable.AcceptChanges();
                }
                // Null when the source is null or empty, which ends the subscriber's loop.
                return m_EnableTable;
            }
            //主要订阅函数
            public void On_OnlineSubscribeData(Object AParam)
            {
                byte[] RequestDataStream = null;
                CCommitDataObject TransactCommitDataObj = null;
                ExDataTable EnableTable = null;
                //设置在线模式
                if (AParam != null)
                {
                    CRequestObject RequestObject = (CRequestObject)AParam;
                    ExDataTable CloneEnableTable = RequestObject.EnableTable;
                    ManualResetEvent MutexObj = RequestObject.MutexObj;
                    if (MutexObj != null)
                    {
                        int TotalPage = 0;
                        // One pass per request row; the loop ends when no rows are left or no
                        // paging controller can be built.
                        while (true)
                        {
                            lock (m_obj)
                            {
                                EnableTable = GetRequestData(CloneEnableTable);
                            }
                            if (EnableTable == null)
                            {
                                break; ;
                            }
                            else if (EnableTable.Rows.Count == 0)
                            {
                                // Leaves without a marker if the copied table has no rows.
                                return;
                            }
                            // The row's serialised form travels with every page of this table as
                            // RequestData.
                            RequestDataStream = EnableTable.Vdata;
                            IPagingQueryController PagingController = FindPagingController(EnableTable);
                            if (PagingController == null)
                            {
                                break;
                            }
                            // The page count is taken by LastRowVersion; a count of 0 still yields
                            // a Completed marker from the finally block.
                            TotalPage = PagingController.GetPageAmount(TDataRequestTableField.LastRowVersion);
                            IErrorMsg TableErrorObj = new CErrorMsg();
                            try
                            {
                                if (TotalPage > 0)
                                {
                                    for (int Index = 0; Index < TotalPage; Index++)
                                    {
                                        byte[] DataStream = PagingController.GetData(Index);
                                        // Null pages are skipped and get no queue entry.
                                        if (DataStream != null)
                                        {
                                            TransactCommitDataObj = new CCommitDataObject();
                                            TransactCommitDataObj.Data = DataStream;
                                            TransactCommitDataObj.RequestData = RequestDataStream;
                                            TransactCommitDataObj.ErrorObj = TableErrorObj;
                                            lock (m_obj)
                                            {
                                                TransactCommitDataObj.CompleteState = ECompleteState.Transfers;
                                                m_CommitDataQueue.Enqueue(TransactCommitDataObj);
                                            }
                                            // Signalled after each page, so a publisher can commit
                                            // while later pages are still being fetched.
                                            MutexObj.Set();
                                        }
                                    }
                                }
                            }
                            finally
                            {
                                PagingController.Clear();
                                PagingController = null;
                                // Runs even when fetching throws, so every table that got a
                                // controller is followed by exactly one Completed marker.
                                _SetTransfersCompleted(MutexObj, TableErrorObj);
                            }
                        }
                    }
                }
            }
            private void _SetTransfersCompleted(ManualResetEvent AManualResetEvent, IErrorMsg ATableErrorObj)
            {
                        CCommitDataObject CommitDataObj = new CCommitDataObject();
                        CommitDataObj.Data = null;
                        CommitDataObj.CompleteState = ECompleteState.Completed;
                        CommitDataObj.ErrorObj = ATableErrorObj;
                        lock (m_obj)
                        {
                            m_CommitDataQueue.Enqueue(CommitDataObj);
                        }
                        // Set only after the enqueue, so a woken publisher finds the marker in the
                        // queue.
                        AManualResetEvent.Set();
            }
            //主要发布函数
            public void On_OnlinePublishData(Object AParam)
            {
                IErrorMsg AErrorObj = new CErrorMsg();
                CRequestObject RequestObject = (CRequestObject)AParam;
                ManualResetEvent MutexObj = RequestObject.MutexObj;
                try
                {
                    // Draining before each wait means entries queued before the thread started, or
                    // whose signal was cleared by Reset, are still committed on the next pass.
                    while (true)
                    {
                        lock (m_PublishObj)
                        {
                            _ExecCommit();
                        }
                        // Blocks until a subscriber sharing this event enqueues; the loop ends
                        // only when EndTask stops the thread.
                        MutexObj.WaitOne();
                        MutexObj.Reset();
                    }
                }
                catch (ThreadAbortException AThreadAbortException)
                {
                    // The abort from EndTask lands here; the runtime re-raises
                    // ThreadAbortException at the end of the catch and the thread ends.
                    ;
                }
            }
            private void _ExecCommit()
            {
                List<CCommitDataObject> CommitDataObjList = new List<CCommitDataObject>();
                IErrorMsg  AErrorObj=new CErrorMsg();
                // The whole queue is moved to a local list under m_obj, so subscribers can keep
                // enqueuing while this batch commits.
                lock (m_obj)
                {
                    if (m_CommitDataQueue.Count > 0)
                    {
                        CCommitDataObject CommitDataObj = null;
                        while (m_CommitDataQueue.Count > 0)
                        {
                            CommitDataObj = m_CommitDataQueue.Dequeue();
                            CommitDataObjList.Add(CommitDataObj);
                        }
                    }
                }
                if (CommitDataObjList.Count > 0)
                {
                    // Entries are handled in dequeue order, and callers hold m_PublishObj, so a
                    // table's pages are committed before its marker is reported.
                    foreach (CCommitDataObject CommitDataObj in CommitDataObjList)
                    {
                        if (CommitDataObj != null)
                        {
                            if (CommitDataObj.CompleteState == ECompleteState.Completed)
                            {
                                    // Reported once per finished table, as failed with the errors
                                    // of its pages when a page's commit threw.
                                    OnAsyncCallPublishCompleted(CommitDataObj.ErrorObj.IsOK, CommitDataObj.ErrorObj);
                            }
                            else
                            {
                                CommitPartitionData(CommitDataObj.Data, ref CommitDataObj.RequestData, CommitDataObj.ErrorObj);
                            }
                        }
                    }
                    CommitDataObjList.Clear();
                }
             }
            /// <summary>
            /// 异步方式调用
            /// </summary>
            /// <param name="IsOk"></param>
            /// <param name="AErrorObj"></param>
            public void OnAsyncCallPublishCompleted(bool IsOk, IErrorMsg AErrorObj)
            {
                lock (m_obj)
                {
                    AsyncCallback CallBack = new AsyncCallback(PublishDataCompletedCallResults);
                    Object aObject = new Object();
                    // Delegate BeginInvoke runs the handler on a thread-pool thread, so the
                    // publisher does not wait for it; EndInvoke is called in
                    // PublishDataCompletedCallResults.
                    OnTableSyncCompleted.BeginInvoke(IsOk, AErrorObj, CallBack, aObject);
                }
            }
            /// <summary>
            /// OnAsyncCallPublishCompleted回调方法
            /// </summary>
            /// <param name="ar"></param>
            [System.Runtime.Remoting.Messaging.OneWay]
            public void PublishDataCompletedCallResults(IAsyncResult ar)
            {
                lock (m_obj)
                {
                    // Recovers the delegate from the remoting AsyncResult so that EndInvoke can
                    // complete the asynchronous call.
                    TableSyncCompletedEvent TableSyncCompletedEvent2 = (TableSyncCompletedEvent)((System.Runtime.Remoting.Messaging.AsyncResult)ar).AsyncDelegate;
                    TableSyncCompletedEvent2.EndInvoke(ar);
                }
            }
            /// <summary>
            /// Does nothing without a service. Exceptions from ExecCommit go to ErrorTransact and
            /// are not thrown; they are also kept on ATableErrorObj for the table's completion.
            /// SysData is handed back through TransactSysData even when the commit fails. A new
            /// service is created for every page.
            /// </summary>
            private void CommitPartitionData(byte[] AData,ref Byte[] ARequestData, IErrorMsg ATableErrorObj)
            {
                IDataSubscribeService PublishSvc = FindDataSubscribeSvc();
                if (PublishSvc != null)
                {
                    Object[] _params = new Object[] { AData };
                    if (CheckMethodParameters(_params))
                    {
                        IErrorMsg ErrorObj = this.GetErrorObj(ref m_ErrorObj);
                        Byte[] SysData = this.GetSysData(m_UserInfo);
                        try
                        {
                            // ARequestData refers to the queue entry's RequestData field, so an
                            // array the service hands back replaces it on that entry only.
                            PublishSvc.ExecCommit(ParamData, AData, ref ARequestData, ref SysData);
                        }
                        catch (Exception E)
                        {
                            ErrorTransact(E, ref ErrorObj);
                            ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", E.Message, E, ref ATableErrorObj);
                        }
                        finally
                        {
                            TransactSysData(m_UserInfo, SysData);
                        }
                    }
                }
            }
        #endregion
    }
}
