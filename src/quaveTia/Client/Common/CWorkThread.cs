/*
 * Performs a login on a background thread and reports the result asynchronously.
 * RemoteManagerLogin stores the user, the login bytes and the completion delegate, then starts the
 * thread. LoginServerByManager calls the local-user or associator login service and, in its
 * finally block, hands the outcome to OnRemoteManagerLoginCompleted, which invokes the delegate
 * through BeginInvoke together with the server table in m_DateTableTmp.
 * LoginServerByManagerCallResults ends that invocation and shows any exception the handler threw.
 * Cancel stops the worker by interrupting or aborting it.
 */
using System;
using System.Data;
using System.Threading;
using System.Runtime.Remoting.Messaging;
using quaveTia.Common;
using quaveTia.Common.Interfaces;
using quaveTia.Common.Data;

namespace quaveTia.Client.Common
{
    internal class CWorkThread : CBaseClientManager
    {
        private struct MessageKey
        {
            internal const string NetError = "NetError";
        }

        /// <summary>
        /// Static, so all instances share it; each login overwrites it through the service's out
        /// parameter, and AESEByte returns the latest value.
        /// </summary>
        public static byte[] EncrptAES = null;

        private  static readonly object m_obj = new object();

        private IRemoteManagerLoginService m_Svc = null;
        private LoginCompletedEvent OnLoginCompleted = null;

        private byte[] m_LoginInfo = null;
        private Thread m_CommThread = null;

        public DataTable m_DateTableTmp = null;

        internal CWorkThread(ISysConfigRole ASysConfigRole): base(ASysConfigRole, null)
		{
			Initialize();
		}

		private void Initialize()
		{
            RegisterMessage(MessageKey.NetError, "网络故障，请检查网络！");
		}

        /// <summary>
        /// The fields must be set before Start, because the worker reads them. The thread is a
        /// background thread, so it does not keep the process alive.
        /// </summary>
        public void RemoteManagerLogin(IUserInfo AUserInfo, byte[] ALoginInfo, 
            LoginCompletedEvent ALoginCompletedEvent, DataTable m_DateTable)
        {
             m_DateTable = null;
            OnLoginCompleted = ALoginCompletedEvent;
            m_UserInfo = AUserInfo;
            m_LoginInfo = ALoginInfo;

            ThreadStart ts = new ThreadStart(LoginServerByManager);

            m_CommThread = new Thread(ts);
            m_CommThread.Priority = ThreadPriority.Normal;
            m_CommThread.IsBackground = true;
            m_CommThread.Name = "LoginServerByManagerThread";
            m_CommThread.Start();
        }

        /// <summary>
        /// Acts only when the thread state exactly equals one of the three listed values: a plain
        /// WaitSleepJoin is interrupted, and the two Background states are aborted. Any other state
        /// leaves the thread running.
        /// </summary>
        public void Cancel()
        {
            if (m_CommThread != null)
            {
                if (m_CommThread != null)
                {
                    if (m_CommThread.ThreadState == ThreadState.WaitSleepJoin)
                    {
                        m_CommThread.Interrupt();
                    }
                    else if (m_CommThread.ThreadState == (ThreadState.Background | ThreadState.WaitSleepJoin))
                    {
                        m_CommThread.Abort();
                    }
                    else if (m_CommThread.ThreadState == ThreadState.Background)
                    {
                        m_CommThread.Abort();
                    }
                }
            }
        }

        private void LoginServerByManager()
        {
            Thread CurThread = Thread.CurrentThread;
            byte[] loginPassport = null;
            byte[] AUserData = null;
            bool RetValue =false;
            try
            {
                IAccountsLoginService loginService;
                // LocalUser logins go to ILocalUserLoginService; every other user type goes to
                // IAssociatorLoginService.
                if (m_UserInfo.UserType == ESysUserType.LocalUser)
                {
                    loginService = (IAccountsLoginService)GetLoginServiceObject(typeof(ILocalUserLoginService));
                }
                else
                {
                    loginService = (IAccountsLoginService)GetLoginServiceObject(typeof(IAssociatorLoginService));
                }

                RetValue = loginService.Login(m_LoginInfo, out m_DateTableTmp, out loginPassport, out AUserData,out EncrptAES);
               

            }
            catch (ThreadAbortException)
            {
                return;
            }
            catch (Exception E)
            {
                m_IsOutputLog = true;
                ShowErrorMessage(E.Message);
            }
            finally
            {
                // The finally block runs for every outcome, including the abort path, so the
                // completion delegate is invoked with RetValue false whenever the login did not
                // succeed.
                OnRemoteManagerLoginCompleted(RetValue, loginPassport, AUserData);
            }
        }
        public byte[] AESEByte()
        {
               return EncrptAES;
        }
        /// <summary>
        /// The lock covers only the dispatch: BeginInvoke queues the handler on a thread-pool
        /// thread, and the handler runs outside the lock.
        /// </summary>
        protected virtual void OnRemoteManagerLoginCompleted(bool AIsOk, byte[] AServerInfo, byte[] AErrorData)
        {
            lock (m_obj)
            {

                AsyncCallback Callback = new AsyncCallback(LoginServerByManagerCallResults);
                object userState = new object();
                OnLoginCompleted.BeginInvoke(AIsOk, AServerInfo, AErrorData,m_DateTableTmp, Callback, userState);
            }
        }

        /// <summary>
        /// EndInvoke rethrows any exception raised by the handler; that exception is logged and
        /// shown here instead of being lost on the pool thread.
        /// </summary>
        [OneWay]
        public void LoginServerByManagerCallResults(IAsyncResult ar)
        {
            AsyncResult asyncResult = (AsyncResult)ar;

            LoginCompletedEvent d = (LoginCompletedEvent)asyncResult.AsyncDelegate;

            try
            {
                d.EndInvoke(ar);
            }
            catch (Exception E)
            {
                m_IsOutputLog = true;
                ShowErrorMessage(E.Message);
            }
        }
    }
}
