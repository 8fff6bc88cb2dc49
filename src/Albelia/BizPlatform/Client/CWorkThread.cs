/*
 * Converts a batch of part rows into byte data, partitions it and saves it using several
 * background threads. ConvertProductPart starts a main thread, which builds a shared table from
 * the rows, starts one save thread and then starts up to ten worker threads. Each worker
 * repeatedly takes the first row of the shared table under m_Mutexobj and converts it through the
 * part data manager; the local user kind chooses the trading-platform or business-platform path.
 * The worker then partitions the result and adds the bytes to m_CommitDataQueue, signalling
 * m_PartitionDoneEvent. The save thread drains that queue under m_obj and saves each item.
 * Progress reaches the caller through OnSaveCompleted, which invokes the caller's callback
 * asynchronously.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Runtime.Remoting.Messaging;
using System.Threading;
using quaveTia.Client.Common;
using quaveTia.Common;
using quaveTia.Common.Data;
using Albelia.BizPlatform.Client.Services;
using Albelia.PartPlatform.Client;

namespace Albelia.BizPlatform.Client
{
    /// <summary>
    /// 工作线程类
    /// </summary>
    internal class CWorkThread : CBaseClientManager
    {
        /// <summary>
        /// 最大线程大小
        /// </summary>
        private const int m_MaxPoolSize = 10;

        /// <summary>
        /// Guards m_CommitDataQueue and the asynchronous callback calls. Because it is static,
        /// every instance of this class shares it.
        /// </summary>
        private static readonly object m_obj = new object();
        /// <summary>
        /// Guards the shared row table and m_IsExit while workers take rows. It is static, so
        /// conversions in separate instances also take turns.
        /// </summary>
        private static readonly object m_Mutexobj = new object();
        /// <summary>
        /// Static lock that makes ConvertAndPartition runs, across all instances, take turns
        /// setting up their tables and threads.
        /// </summary>
        private static readonly object m_MainObject = new object();

        /// <summary>
        /// CConverDataParam
        /// </summary>
        private struct SConverDataParam
        {
            /// <summary>
            /// Bundles the call's arguments into a single object, because a
            /// ParameterizedThreadStart passes only one argument to the main thread.
            /// </summary>
            public DataRow[] Rows;
            public SinkSaveCompletedBackCall OnSaveCompleted;
            public CPartDataManager PartDataManager;
        }

        /// <summary>
        /// SDataObject
        /// </summary>
        private struct SDataObject
        {
            /// <summary>
            /// One partitioned result waiting in the commit queue for the save thread.
            /// </summary>
            public byte[] Data;
        }

        /// <summary>
        /// SPartitionData
        /// </summary>
        private struct SPartitionData
        {
            public int DoneEventIndex;
            public DataRow PartitionDataRow;
        }

        /// <summary>
        /// 存放分区后,准备提交的数据的队列
        /// </summary>
        private List<SDataObject> m_CommitDataQueue = new List<SDataObject>();

        /// <summary>
        /// The caller's progress callback, which OnSaveCompleted invokes. ConvertProductPart must
        /// set it before any worker or the save thread reports progress.
        /// </summary>
        private SinkSaveCompletedBackCall OnSinkPartitionCompleted;
        private GetProductListEvent OnGetProductList;
        private Thread m_SaveThread;

        private Thread m_MainThread;
        private IPartPlatform m_PartPlatform;
        /// <summary>
        /// Set in the save thread's finally block when that thread ends. As an AutoResetEvent, each
        /// Set releases one waiter.
        /// </summary>
        private AutoResetEvent m_CompleteEvent;
        /// <summary>
        /// Manual-reset, so it stays signalled until the save thread resets it. Several Set calls
        /// made before the save thread wakes therefore produce one wake-up, and that wake-up drains
        /// everything queued.
        /// </summary>
        private ManualResetEvent m_PartitionDoneEvent;

        /// <summary>
        /// The table all workers share. Rows are removed from it as they are taken, so it doubles
        /// as the work queue.
        /// </summary>
        private ExDataTable m_PartitionDataTable;

        private CPartDataManager m_PartDataManager;

        /// <summary>
        /// Checked by each worker before it takes another row. Once it is true, each worker stops
        /// after finishing its current row.
        /// </summary>
        private bool m_IsExit;

        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="ASysConfigRole"></param>
        /// <param name="AGetProductListEvent"></param>
        /// <param name="APartPlatform"></param>
        internal CWorkThread(ISysConfigRole ASysConfigRole, GetProductListEvent AGetProductListEvent,
                             IPartPlatform APartPlatform)
            : base(ASysConfigRole, string.Empty, null)
        {
            m_PartPlatform = APartPlatform;
            OnGetProductList = AGetProductListEvent;
        }

        /// <summary>
        /// 配件方案_退出线程
        /// </summary>
        internal void ExitThread()
        {
            lock (m_Mutexobj)
            {
                m_IsExit = true;
            }
        }

        /// <summary>
        /// 配件方案_转换商品配件
        /// </summary>
        /// <param name="APartRows"></param>
        /// <param name="AOnSaveCompleted"></param>
        /// <param name="APartDataManager"></param>
        internal void ConvertProductPart(DataRow[] APartRows, SinkSaveCompletedBackCall AOnSaveCompleted, CPartDataManager APartDataManager)
        {
            // Clears any earlier ExitThread request so that it does not stop this new run at once.
            m_IsExit = false;

            SConverDataParam LPartParam = new SConverDataParam();
            LPartParam.Rows = APartRows;
            LPartParam.OnSaveCompleted = AOnSaveCompleted;
            LPartParam.PartDataManager = APartDataManager;
            // The callback and the manager are also copied to fields, because workers and the save
            // thread read them from there rather than from LPartParam.
            OnSinkPartitionCompleted = AOnSaveCompleted;
            m_PartDataManager = APartDataManager;

            ParameterizedThreadStart LParam = new ParameterizedThreadStart(ConvertAndPartition);
            m_MainThread = new Thread(LParam);
            m_MainThread.Priority = ThreadPriority.Normal;
            m_MainThread.IsBackground = true;
            m_MainThread.Name = "PartitionThread";
            // Returns at once; all the work runs on background threads, which do not keep the
            // process alive.
            m_MainThread.Start(LPartParam);            
        }

        /// <summary>
        /// 转换和分区
        /// </summary>
        /// <param name="AParam"></param>
        private void ConvertAndPartition(object AParam)
        {
            // The lock is released as soon as the workers have been started, not when they finish.
            // A second call waits only for this setup.
            lock (m_MainObject)
            {
                SConverDataParam LParam = (SConverDataParam)AParam;
                DataRow[] LPartRows = LParam.Rows;

                // A null or empty row array starts no threads and fires no callback.
                if (LPartRows != null && LPartRows.Length > 0)
                {
                        m_PartitionDataTable = new ExDataTable();
                        // The shared table takes the columns of the first row's table, so every
                        // row passed in is assumed to share that schema.
                        m_PartitionDataTable.CustomImportRow(LPartRows[0].Table.Columns, LPartRows);

                        // Both events are created before the save thread starts, because that
                        // thread waits on m_PartitionDoneEvent right away.
                        m_PartitionDoneEvent = new ManualResetEvent(false);
                        m_CompleteEvent = new AutoResetEvent(false);
                        StartSavePartitionData();

                        int LThreadCount = 0;
                        // The worker count is the smaller of the row count and m_MaxPoolSize. For
                        // example, 25 rows start 10 workers and 3 rows start 3.
                        if (m_PartitionDataTable.Rows.Count > m_MaxPoolSize)
                        {
                            LThreadCount = m_MaxPoolSize;
                        }
                        else
                        {
                            LThreadCount = m_PartitionDataTable.Rows.Count;
                        }

                        for (int LIndex = 0; LIndex < LThreadCount; LIndex++)
                        {
                            ParameterizedThreadStart LThreadStart = new ParameterizedThreadStart(ConvertPartData);
                            Thread LThread = new Thread(LThreadStart);
                            LThread.Priority = ThreadPriority.Normal;
                            LThread.IsBackground = true;
                            // Every worker receives the same table object. They share it and
                            // compete for its rows under m_Mutexobj.
                            LThread.Start(m_PartitionDataTable);
                        }
                }
            }
        }

        /// <summary>
        /// 分区后开始保存
        /// </summary>
        private void StartSavePartitionData()
        {
            ThreadStart LParam = new ThreadStart(BeginCommitBrandData);
            m_SaveThread = new Thread(LParam);
            m_SaveThread.Priority = ThreadPriority.Normal;
            m_SaveThread.IsBackground = true;
            m_SaveThread.Name = "SavePartitionDataThread";
            m_SaveThread.Start();
        }

        /// <summary>
        /// 取消
        /// </summary>
        public void Cancel()
        {
            // ThreadState is compared for exact values, so only these three states lead to any
            // action; other states, such as Running or Stopped, do nothing. Both threads are
            // background threads, so while one is blocked its state is normally Background
            // combined with WaitSleepJoin, and it is aborted. Worker threads are not touched here;
            // ExitThread is what stops them.
            if (m_MainThread != null)
            {
                if (m_MainThread.ThreadState == ThreadState.WaitSleepJoin)
                {
                    m_MainThread.Interrupt();
                }
                else if (m_MainThread.ThreadState == (ThreadState.Background | ThreadState.WaitSleepJoin))
                {
                    m_MainThread.Abort();
                }
                else if (m_MainThread.ThreadState == ThreadState.Background)
                {
                    m_MainThread.Abort();
                }
            }

            // Aborting the save thread ends its loop through the ThreadAbortException handler, and
            // its finally block then sets m_CompleteEvent.
            if (m_SaveThread != null)
            {
                if (m_SaveThread.ThreadState == ThreadState.WaitSleepJoin)
                {
                    m_SaveThread.Interrupt();
                }
                else if (m_SaveThread.ThreadState == (ThreadState.Background | ThreadState.WaitSleepJoin))
                {
                    m_SaveThread.Abort();
                }
                else if (m_SaveThread.ThreadState == ThreadState.Background)
                {
                    m_SaveThread.Abort();
                }
            }
        }

        private void ConvertPartData(object AthreadContext)
        {
            IUserInfo LUserInfo = null;
            ExDataTable LPartPriceDataTable = null;

            // The user info and the shared table are read once per worker and reused for every row
            // that worker takes.
            lock (m_Mutexobj)
            {
                LUserInfo = FindLocalUserInfo();
                LPartPriceDataTable = (ExDataTable) AthreadContext;
            }

            bool IsHasMoreData = false;
            string LPartDocId = string.Empty;
            while (true)
            {
                ExDataSet LPriceProductSet = null;
                byte[] LIntBuffer = null;

                // Taking and converting a row both happen inside this lock, so only one worker
                // converts at a time. Partitioning and queueing run outside it in parallel.
                lock (m_Mutexobj)
                {
                    // This break leaves the while loop, not just the lock, so the worker ends.
                    if (m_IsExit)
                        break;

                    if (LPartPriceDataTable.Rows.Count > 0)
                    {
                        IsHasMoreData = true;

                        // Each worker always takes row 0 and removes it before releasing the lock.
                        // This way each row is handed to exactly one worker, in table order.
                        DataRow LPartPriceDataRow = LPartPriceDataTable.Rows[0];
                        LPartDocId = LPartPriceDataRow["m_partdoc_id"].ToString();
                        if (LUserInfo != null)
                        {
                            if (LUserInfo.LocalUserKind == ELocalUserKind.TradingPlatform)
                            {
                                m_PartDataManager.ConvertProductPart(LPartPriceDataRow, string.Empty, out LPriceProductSet);                                 
                            }
                            else
                            {
                                m_PartDataManager.GetBizPartData(LPartPriceDataRow, out LPriceProductSet);                                
                            }
                        }

                        LPartPriceDataTable.Rows.Remove(LPartPriceDataRow);
                        LPartPriceDataTable.AcceptChanges();
                    }
                    else
                    {
                        IsHasMoreData = false;
                        break;
                    }
                }

                // For each row taken, the caller's callback is invoked once. This happens here
                // when nothing usable was produced; otherwise the save thread does it after
                // handling the row's data.
                if (LPriceProductSet != null && LPriceProductSet.Tables.Count > 0)
                {
                    // Only the T_Part table of the converted set is used on the trading-platform
                    // path.
                    ExDataTable LPriceProductTable = (ExDataTable) LPriceProductSet.Tables["T_Part"];
                    if (LPriceProductTable != null && LPriceProductTable.Rows.Count > 0)
                    {
                        //交易平台
                        if (LUserInfo != null && LUserInfo.LocalUserKind == ELocalUserKind.TradingPlatform)
                        {
                            //非自定义配件
                            DataRow LPriceProductDataRow = LPriceProductTable.Rows[0];
                            string LPartDefineId = LPriceProductDataRow["m_partdefine_id"].ToString();
                            // With an empty m_partdefine_id, the row gets pricing columns with
                            // defaults: amount 1, every other number 0, and m_priceunit left
                            // unset. Its bytes are then queued without partitioning. Otherwise the
                            // bytes go through PartPartitionV3.
                            if (string.IsNullOrEmpty(LPartDefineId))
                            {
                                LPriceProductTable.Columns.Add("m_acreage", typeof (double));
                                LPriceProductTable.Columns.Add("m_volume", typeof (double));
                                LPriceProductTable.Columns.Add("m_weight", typeof (double));
                                LPriceProductTable.Columns.Add("m_amount", typeof (double));
                                LPriceProductTable.Columns.Add("m_price", typeof (double));
                                LPriceProductTable.Columns.Add("m_money", typeof (double));
                                LPriceProductTable.Columns.Add("m_priceunit", typeof (string));

                                LPriceProductDataRow["m_acreage"] = 0;
                                LPriceProductDataRow["m_volume"] = 0;
                                LPriceProductDataRow["m_weight"] = 0;
                                LPriceProductDataRow["m_amount"] = 1;
                                LPriceProductDataRow["m_price"] = 0;
                                LPriceProductDataRow["m_money"] = 0;
                                LPriceProductTable.AcceptChanges();

                                LIntBuffer = LPriceProductTable.Vdata;
                            }
                            else
                            {
                                // The buffer is passed by ref, so whatever PartPartitionV3 leaves
                                // in it is what gets queued.
                                LIntBuffer = LPriceProductTable.Vdata;
                                ((CPartPlatform)m_PartPlatform).PartPartitionV3(ref LIntBuffer, OnPartitionCompleted);
                            }
                        }
                        else //业务平台
                        {
                            // The business platform path serializes the whole set rather than just
                            // T_Part. LUserInfo cannot be null here, because a set exists only
                            // when conversion ran. If there is no part data manager, the
                            // unpartitioned bytes are queued as they are.
                            LIntBuffer = LPriceProductSet.Vdata;
                            if (m_PartDataManager != null)
                            {
                                LIntBuffer = m_PartDataManager.PartPartition(LUserInfo.OrganCode, LPartDocId,
                                                                             LIntBuffer);
                            }
                        }
                        // Only the byte buffer is carried forward from here, so the converted
                        // set's tables are cleared and the set is dropped.
                        LPriceProductSet.Tables.Clear();
                        LPriceProductSet = null;

                        if (LIntBuffer != null)
                        {                            
                            lock (m_obj)
                            {
                                //将分区完成的数据放到提交数据队列
                                SDataObject LDataObject = new SDataObject();
                                LDataObject.Data = LIntBuffer;
                                // The item is added and the event is set under the same lock the
                                // save thread uses to drain the queue, so a wake-up always finds
                                // the item.
                                m_CommitDataQueue.Add(LDataObject);
                                m_PartitionDoneEvent.Set();
                            }                          
                        }
                        else
                        {
                            // The partitioning produced no bytes, but the row is still reported so
                            // that the caller's count of finished rows keeps advancing.
                            OnSaveCompleted(true, 1);
                        }
                    }
                    else
                    {
                        OnSaveCompleted(true, 1);
                    }
                }
                else if (IsHasMoreData)
                {
                    OnSaveCompleted(true, 1);
                }
            }
        }
        

        /// <summary>
        /// 提交分区数据线程体
        /// </summary>
        private void BeginCommitBrandData()
        {
            // Items are copied into this local list so they can be saved outside the lock while
            // workers keep queueing.
            List<SDataObject> LCommitData = new List<SDataObject>();
            IUserInfo LUserInfo = FindLocalUserInfo();

            try
            {
                // The loop has no normal exit. It ends only through an exception, such as the
                // abort from Cancel; a ThreadAbortException is swallowed.
                while (true)
                {
                    m_PartitionDoneEvent.WaitOne();
                    // The event is reset before the queue is drained. A worker that queues data
                    // after this reset sets the event again, so its item is picked up on the next
                    // pass rather than lost.
                    m_PartitionDoneEvent.Reset();

                    lock (m_obj)
                    {
                        LCommitData.Clear();
                        if (m_CommitDataQueue.Count > 0)
                        {
                            foreach (SDataObject LDataIntBufferObject in m_CommitDataQueue)
                            {
                                LCommitData.Add(LDataIntBufferObject);
                            }
                        }

                        m_CommitDataQueue.Clear();
                    }

                    foreach (SDataObject LDataObject in LCommitData)
                    {
                        // Items with no data, or saved while no user info is found, are skipped
                        // but still reported as done below.
                        if (LDataObject.Data != null && LUserInfo != null)
                        {
                            //交易平台的配件方案提交保存
                            if (LUserInfo.LocalUserKind == ELocalUserKind.TradingPlatform)
                            {
                                // BatchSaveComponent also receives OnSaveCompleted as its
                                // callback, in addition to the report made after each item.
                                m_PartDataManager.BatchSaveComponent(LDataObject.Data, OnSaveCompleted);
                            }
                            else
                            {
                                //业务平台的配件方案提交保存
                                m_PartDataManager.SaveBizPartPrice(LDataObject.Data);
                            }                            
                        }
                        //提交完成一个商品数据,返回一个商品数据提交服务器完成
                        OnSaveCompleted(true, 1);
                    }

                    LCommitData.Clear();
                }
            }
            catch (ThreadAbortException)
            {
            }
            finally
            {
                // Runs however the loop ends, so anything waiting on m_CompleteEvent is released.
                m_CompleteEvent.Set();
            }
        }

        /// <summary>
        /// 配件方案_保存配件方案回调事件
        /// </summary>
        public void OnSaveCompleted(bool IsOk, int AThreadCount)
        {
            // BeginInvoke runs the caller's callback asynchronously on the thread pool. The lock
            // is held only while that call is queued, not while the callback runs.
            lock (m_obj)
            {
                AsyncCallback LAsyncCallback = new AsyncCallback(SaveDataCompletedCallResults);
                object LState = new object();
                // In the calls shown, IsOk is true and AThreadCount is 1, meaning one row
                // finished. SaveDataCompletedCallResults completes each invocation.
                OnSinkPartitionCompleted.BeginInvoke(IsOk, AThreadCount, LAsyncCallback, LState);
            }
        }

        /// <summary>
        /// 商品分区回调函数
        /// </summary>
        /// <param name="AResultData"></param>
        public void OnPartitionCompleted(byte[] AResultData, byte[] ASysData)
        {
            
        }

        /// <summary>
        /// SaveBaseProductCompletedCallResults
        /// </summary>
        /// <param name="ar"></param>
        [OneWay]
        public void SaveDataCompletedCallResults(IAsyncResult ar)
        {
            lock (m_obj)
            {
                // The delegate is recovered from the AsyncResult so that EndInvoke can finish the
                // asynchronous call. EndInvoke also rethrows any exception the callback raised.
                SinkSaveCompletedBackCall LCallerDelegate = (SinkSaveCompletedBackCall)((AsyncResult)ar).AsyncDelegate;
                LCallerDelegate.EndInvoke(ar);
            }
        }        
        
    }
}
