/*
 * Runs a part partition request against IPartitionServices, either on a dedicated background
 * thread or synchronously on the caller's thread. PartPartition stores the input and the
 * completion callback in fields and starts StartPartition on a new thread. When that call ends by
 * result, error or abort, ReceiveCompleted hands the result, the system data and the thread ID to
 * the callback asynchronously. PartPartitionV2 does the same work inline and returns the result
 * through its ref argument. A static lock serialises service lookup, error handling, cleanup and
 * callback dispatch across all instances.
 */
using System;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Messaging;
using System.Threading;

using quaveTia.Common;
using Albelia.PartPlatform.Common;
using Albelia.PartPlatform.Common.Entity;
using System.Diagnostics;
using Albelia.PartPlatform.Common.Interfaces;


namespace Albelia.PartPlatform.Client.PartService
{
    //异步通讯
    internal class CPartitionWorkThread : CBasePartServer
    {
        private PartitionCompletedCallBack PartitionCompleted;
        private IPartitionServices m_PartPartitionServ = null;
        private byte[] m_PartData;
        private static readonly object m_obj = new object();
        //工作者线程
        private Thread m_CommThread;
        internal CPartitionWorkThread(ISysConfigRole ASysConfigRole)
            : base(ASysConfigRole, null)
        {
            IAppConfigManager configManager = ConfigManager.GetPlatformConfig(ASysConfigRole);
            if (configManager.Priority == ServerType.Local)
            {
                m_PartPartitionServ = new Albelia.PartPlatform.Client.Services.CPartServiceProxy(ASysConfigRole, typeof(IPartitionServices));
            }
        }

        private IPartitionServices FindService()
        {
            lock (m_obj)
            {
                IPartitionServices returnObject = null;
                CRemoteServerInfo remoteServer = FindRemotePartServer();
                if (remoteServer != null)
                {
                    string serverURL = String.Format("{0}://{1}:{2}"
                    , remoteServer.Protocol
                    , remoteServer.IP
                    , remoteServer.Port);
                    returnObject = (IPartitionServices)GetServiceObject(typeof(IPartitionServices), serverURL);
                }
                else
                {
                    returnObject = (IPartitionServices)GetServiceObject(typeof(IPartitionServices));
                }
                return returnObject;
            }
        }

        //通讯完成
        protected virtual void ReceiveCompleted(
            byte[] AResultData
            , byte[] ASysData)
        {
            lock (m_obj)
            {
                AsyncCallback clientCB =
                    new AsyncCallback(this.CallResults);
                object stateObject = new object();
                 
                // BeginInvoke runs the callback on a thread-pool thread, so the worker does not
                // wait for the receiver; the worker's thread ID is sent along with the data.
                PartitionCompleted.BeginInvoke(
                    AResultData,ASysData,
                    GetThreadID(),
                    clientCB
                    , stateObject);
            }
        }

        //called via async callback delegate
        [OneWay]
        public void CallResults(IAsyncResult ar)
        {
            PartitionCompletedCallBack del = (PartitionCompletedCallBack)(
                (System.Runtime.Remoting.Messaging.AsyncResult)ar)
                .AsyncDelegate;
            // EndInvoke completes the asynchronous delegate call started in ReceiveCompleted, and
            // an exception thrown by the callback surfaces here.
            del.EndInvoke(ar);
        }

        internal void PartPartition(
            byte[] APartData
            ,PartitionCompletedCallBack APartitionCompleted)
        {
            // These fields belong to the instance and are overwritten on each call, so one
            // instance should run one partition at a time.
            PartitionCompleted = APartitionCompleted;
            m_PartData = APartData;
            ThreadStart start = new ThreadStart(StartPartition);
            m_CommThread = new Thread(start);
            m_CommThread.Priority = ThreadPriority.Normal;
            m_CommThread.IsBackground = true;
            m_CommThread.Name = "PartitionThread";
            m_CommThread.Start();
        }

        /// <summary>
        /// 用户调用分割
        /// </summary>
        /// <param name="APartData"></param>
        internal void PartPartitionV2(ref byte[] APartData)
        {
            IPartitionServices partServ =  FindService();
            if (partServ != null)
            {
                IErrorMsg ErrorObj = this.GetErrorObj(ref m_ErrorObj);
                Type serverType = typeof(IPartitionServices);
                byte[] sysData = null;
                try
                {
                    if (CheckUser(ESysUserType.User, serverType))
                    {
                        APartData = partServ.PartPartitionV3(APartData, ref sysData);
                    }
                    else
                    {
                        // When the user check fails, APartData becomes null rather than keeping
                        // the input, so callers see null for both refusal and error.
                        APartData = null;
                    }
                }
                catch (Exception e)
                {
                    APartData = null;
                    lock (m_obj)
                    {
                        ErrorTransact(e, ref ErrorObj);
                    }
                }
                finally
                {
                    // Cleanup runs whether or not the call succeeded: the server passport is freed
                    // and the returned system data is processed.
                    lock (m_obj)
                    {
                        UserManager.FreeServerPassport();
                        TransactSysData(serverType, sysData);
                    }
                }
            }
        }

        /// <summary>
        /// Valid only after PartPartition has created the thread.
        /// </summary>
        internal int GetThreadID()
        {
            return m_CommThread.ManagedThreadId;
        }

        public void Cancel(CancelPartitionEvent ACancelPartition)
        {
            try
            {
                if (m_CommThread != null)
                {
                    // The action depends on the exact state value. WaitSleepJoin alone gets
                    // Interrupt, Background with or without WaitSleepJoin gets Abort, and any
                    // other state is left running.
                    if (m_CommThread.ThreadState == System.Threading.ThreadState.WaitSleepJoin)
                    {
                        m_CommThread.Interrupt();
                    }
                    else
                        if (m_CommThread.ThreadState == (System.Threading.ThreadState.Background |
                        System.Threading.ThreadState.WaitSleepJoin))
                        {
                            m_CommThread.Abort();
                        }
                        else if (m_CommThread.ThreadState == System.Threading.ThreadState.Background)
                        {
                            m_CommThread.Abort();
                        }
                }
            }
            finally
            {
                // Runs in finally, so the cancel callback receives the thread ID whichever branch
                // was taken.
                ACancelPartition(m_CommThread.ManagedThreadId);
            }
        }

        private void StartPartition()
        {
            IPartitionServices partServ = FindService();
            if (partServ != null)
            {
                IErrorMsg l_ErrorObj = this.GetErrorObj(ref m_ErrorObj);
                Type serverType = typeof(IPartitionServices);
                // Unlike PartPartitionV2, this path fetches system data before the call and sends
                // it with the request by ref.
                byte[] sysData = GetSysData(serverType);
                byte[] ResultData = null;
                // An abort from Cancel is caught without recording an error, other exceptions go
                // through ErrorTransact, and the finally block runs in each case.
                try
                {
                    if (CheckUser(ESysUserType.User, serverType))
                    {
                        ResultData = partServ.PartPartitionV3(m_PartData, ref sysData);
                    }
                }
                catch (ThreadAbortException)
                {
                }
                catch (Exception e)
                {
                    ErrorTransact(e, ref l_ErrorObj);
                }
                finally
                {
                    UserManager.FreeServerPassport();
                    TransactSysData(serverType, sysData);
                    // Reached after refusal, error or abort too, with ResultData null in those
                    // cases. If FindService returns null, nothing runs and no callback is made.
                    ReceiveCompleted(ResultData,sysData);
                } 
            }
        }

        public void SavePartitionData(byte[] AData)
        {
        }
    }
}
