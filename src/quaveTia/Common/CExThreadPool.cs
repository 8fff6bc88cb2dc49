/*
 * Runs queued callbacks on dedicated background threads, creating a new Thread for each accepted
 * request, and keeps a static list pairing each thread with the callback it was created for.
 * QueueUserWorkItem either replaces a Stopped entry (first one with the same callback, else any)
 * or appends a new entry while the list is below the worker limit, then starts the thread with the
 * caller's state. SetMaxThreads and SetMinThreads abort every tracked thread that is not Stopped
 * and empty the list before storing new limits, so calling them after work is queued cancels that
 * work. Until SetMaxThreads sets a positive worker limit, every queue request returns false and
 * runs nothing.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Threading;
using System.EnterpriseServices;
using System.Security.Permissions;

namespace quaveTia.Common
{
    /// <summary>
    /// 线程池
    /// </summary>
    public static class CExThreadPool
    {
        /// <summary>
        /// Pairs a thread with the callback it runs; as a struct it is copied on every read from
        /// the list, and List.Remove finds an entry by comparing both fields by value.
        /// </summary>
        private struct SThreadState
        {
            public WaitCallback BackcallEvent; 
            public Thread ThreadObject;
        }

        private static int m_MaxWorkThreads = 0;                    // 最大工作线程数
        private static int m_MinWorkThreads = 0;                    // 最小工作线程数
        private static int m_MaxCompletionPortThreads = 0;          // 最大完成端口线程
        private static int m_MinCompletionPortThreads = 0;          // 最小完成端口线程
        /// <summary>
        /// Holds finished (Stopped) threads as well as live ones; Stopped entries stay until
        /// QueueUserWorkItem replaces them or Clear empties the list.
        /// </summary>
        private static List<SThreadState> m_ThreadPool = new List<SThreadState>();

        // 撤消等待请求
        public static void Cancel()
        {
            foreach (SThreadState _SThreadState in m_ThreadPool)
            {
                // Any state other than Stopped, including Unstarted, counts as live and is
                // aborted.
                if (_SThreadState.ThreadObject.ThreadState != System.Threading.ThreadState.Stopped)
                    _SThreadState.ThreadObject.Abort();
            }
        }

        // 清空连接池
        public static void Clear()
        {
            // Aborting before emptying the list means no tracked thread keeps running after its
            // entry is forgotten.
            CExThreadPool.Cancel();
            CExThreadPool.m_ThreadPool.Clear();
        }

        // 设置最大线程数
        public static bool SetMaxThreads(int workerThreads, int completionPortThreads)
        {
            // Clearing first aborts every live tracked thread, so changing the limit mid-run
            // cancels work already queued.
            CExThreadPool.Clear();
            CExThreadPool.m_MaxWorkThreads = workerThreads;
            CExThreadPool.m_MaxCompletionPortThreads = completionPortThreads;
            return true;
        }

        // 设置最小线程数
        public static bool SetMinThreads(int workerThreads, int completionPortThreads)
        {
            // Same abort-and-clear as SetMaxThreads; the stored minimums are not read anywhere in
            // this class.
            CExThreadPool.Clear();
            CExThreadPool.m_MinWorkThreads = workerThreads;
            CExThreadPool.m_MinCompletionPortThreads = completionPortThreads;
            return true;
        }

        // 获取最大线程数
        public static void GetMaxThreads(out int workerThreads, out int completionPortThreads)
        {
            // Reports 0 for both values without reading the stored limits.
            workerThreads = 0;
            completionPortThreads = 0;
        }

        // 获取最小线程数
        public static void GetMinThreads(out int workerThreads, out int completionPortThreads)
        {
            workerThreads = 0;
            completionPortThreads = 0;
        }

        // 获取可用线程数
        public static void GetAvailableThreads(out int workerThreads, out int completionPortThreads)
        {
            int _Count = 0;
            foreach (SThreadState _SThreadState in m_ThreadPool)
            {
                // Running and Unstarted entries both count as busy; only Stopped ones free a slot.
                if (_SThreadState.ThreadObject.ThreadState != System.Threading.ThreadState.Stopped)
                    _Count++;
            }

            // Subtracts every entry that is not Stopped. With a limit of 4 and one running entry,
            // this gives 3.
            workerThreads = CExThreadPool.m_MaxWorkThreads - _Count;
            // Completion-port threads are not tracked, so this is 0.
            completionPortThreads = 0;
        }

        // 把方法请求排入队列，以便线程池中的线程处理。
        public static bool QueueUserWorkItem(WaitCallback callBack)
        {
            // Passes a null state, which the thread receives as its start argument.
            return CExThreadPool.QueueUserWorkItem(callBack, null);
        }

        // 把方法请求排入队列，以便线程池中的线程处理。
        public static bool QueueUserWorkItem(WaitCallback callBack, object state)
        {
            bool _Result = false;
            int _MaxWorkThreads = 0;
            int _CompletionPortThreads = 0;
            Thread _Thread = null;
            //可用线程耗尽状态下，复将正在运行线程为"Stopped"的归还到线程池中，以便调用服务线程
            SThreadState _SThreadState = GetIdlessThread(callBack);
            // A Stopped Thread cannot be restarted, so a finished entry that ran this same
            // delegate instance is removed and a fresh thread is created in its place.
            if (_SThreadState.ThreadObject != null)
            {
                CExThreadPool.m_ThreadPool.Remove(_SThreadState);
                _Thread = AddItem(callBack, state);
                _Result = true;
            }
            else if (CExThreadPool.m_MaxWorkThreads - CExThreadPool.m_ThreadPool.Count > 0)
            {
                // Reached when no matching Stopped entry exists and the list holds fewer entries
                // than the worker limit; the list grows by one.
                _Thread = AddItem(callBack, state);
                _Result = true;
            }
            else
            {
                // The list is full, so free slots are the entries that have stopped. Example:
                // limit 4, four entries, one Stopped with another callback; the first lookup
                // misses, 4 - 4 is 0, available is 4 - 3 = 1, so the Stopped entry is replaced.
                GetAvailableThreads(out _MaxWorkThreads, out _CompletionPortThreads);
                _Result = _MaxWorkThreads > 0;
                if (_Result)
                {
                    //可用线程耗尽状态下，复将正在运行线程为"Stopped"的归还到线程池中，以便调用服务线程
                    _SThreadState = GetIdlessThread();
                    //考虑到会存在线程在运行过程中被设置为"Stopped"
                    if (_SThreadState.ThreadObject != null)
                    {
                        CExThreadPool.m_ThreadPool.Remove(_SThreadState);
                        _Thread = AddItem(callBack, state);
                    }
                }
            }
            if (_Thread != null)
            {
                // Threads are created unstarted and started only after the list is updated; state
                // reaches the callback through Start, not through CreateThread.
                _Thread.Start(state);
            }
            return _Result;

        }

        //增加对象
        private static Thread AddItem(WaitCallback callBack, object state)
        {
            // The thread comes back unstarted; QueueUserWorkItem starts it.
            Thread _Item = CreateThread(callBack, state);
            // 平台不支持线程池，这里采用线程同等替代
            SThreadState _SThreadState = new SThreadState();

            _SThreadState.BackcallEvent = callBack;
            _SThreadState.ThreadObject = _Item;
            CExThreadPool.m_ThreadPool.Add(_SThreadState);
            return _Item;
        }

        //删除对象
        private static bool Remove(Thread AObject)
        {
            bool _Result = false;
            SThreadState _SThreadState;
            _SThreadState.BackcallEvent = null;
            _SThreadState.ThreadObject = null;
            foreach (SThreadState item in CExThreadPool.m_ThreadPool)
            {
                if (Object.ReferenceEquals(item.ThreadObject, AObject))
                {
                    _SThreadState = item;
                    break;
                }
            }
            if (_SThreadState.ThreadObject != null)
            {
                _SThreadState.ThreadObject = null;
                CExThreadPool.m_ThreadPool.Remove(_SThreadState);
            }
            return _Result;
        }

        //获取空闲线程
        private static SThreadState GetIdlessThread()
        {
            // Returns the first Stopped entry, or an entry whose ThreadObject is null when none is
            // Stopped; callers test ThreadObject for null.
            SThreadState _SThreadState;
            _SThreadState.BackcallEvent = null;
            _SThreadState.ThreadObject = null;
            foreach (SThreadState item in CExThreadPool.m_ThreadPool)
            {
                if (item.ThreadObject.ThreadState == System.Threading.ThreadState.Stopped)
                {
                    _SThreadState = item;
                    break;
                }
            }
            return _SThreadState;
        }

        //获取指定回调的空闲线程
        private static SThreadState GetIdlessThread(WaitCallback callBack)
        {
            SThreadState _SThreadState;
            _SThreadState.BackcallEvent = null;
            _SThreadState.ThreadObject = null;
            foreach (SThreadState item in CExThreadPool.m_ThreadPool)
            {
                // Delegates are matched by reference, so an equal delegate built separately for
                // the same method does not match.
                if (item.ThreadObject.ThreadState == System.Threading.ThreadState.Stopped
                    && Object.ReferenceEquals(callBack, item.BackcallEvent))
                {
                    _SThreadState = item;
                    break;
                }
            }
            return _SThreadState;
        }

        //新实一线程
        private static Thread CreateThread(WaitCallback callBack, object state)
        {
            // WaitCallback and ParameterizedThreadStart share the (object) signature, so the
            // callback is wrapped directly; the state argument is not used here.
            ParameterizedThreadStart _ParameterizedThreadStart = new ParameterizedThreadStart(callBack);
            Thread _Thread = new Thread(_ParameterizedThreadStart);
            _Thread.Priority = ThreadPriority.Normal;
            // Background threads do not keep the process alive once the foreground threads end.
            _Thread.IsBackground = true;

            return _Thread;
        }
    }
}
