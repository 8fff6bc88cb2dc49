/*
 * Opens a UDP socket on a port and receives datagrams on a dedicated background thread, while the
 * same socket is used for sending. CUDPNetClient.Start creates the UdpClient and hands it to a
 * CUDPWorkThread. The worker's loop blocks in Receive and dispatches each datagram to a callback
 * through BeginInvoke, and ReceiveCallResults completes each call with EndInvoke. Start must run
 * before SendTo, which uses the socket that Start creates.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace quaveTia.Common.Net
{
    /// <summary>
    /// 说明：UDP网络客户端类
    /// </summary>
    public class CUDPNetClient
    {
        private UDPReceiveCallBack m_UDPReceiveCallBack;
        private UdpClient m_Client;
        private CUDPNetPackManger m_NetPackManager;
        private ICommandInterpreter m_CmdInterpreter;
        private CHelperContainer m_HelperContainer;

        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="ACmdInterpreter">命令解释器</param>
        public CUDPNetClient(ICommandInterpreter ACmdInterpreter, CHelperContainer AHelperContainer)
        {
            m_CmdInterpreter = ACmdInterpreter;
            m_HelperContainer = AHelperContainer;
            m_NetPackManager = new CUDPNetPackManger();
        }

        //启动UDP监听
        public void Start(int APort, UDPReceiveCallBack AUDPReceiveCallBack)
        {
            m_UDPReceiveCallBack = AUDPReceiveCallBack;
            // The port is bound here, before Start returns, and both sending and receiving share
            // this one socket.
            m_Client = new UdpClient(APort);

            CUDPWorkThread ACUDPWorkThread = new CUDPWorkThread();
            // Handing over the socket keeps start_server from binding a second UdpClient to the
            // same port.
            ACUDPWorkThread.m_Listener = m_Client;
            ACUDPWorkThread.ReceiveData(APort, new DgramReceiveCallBack(OnUDPReceive));
        }

        /// <summary>
        /// 发送字符串数据到远程计算机
        /// </summary>
        /// <param name="datagram">发送的字符串</param>
        /// <param name="remoteIP">远程计算机的IP</param>
        /// <param name="remotePort">远程计算机的端口</param>
        public int SendTo(byte[] AData, string ARemoteIP, int ARemotePort)
        {
            // Sends the whole array as one datagram through the socket from Start; before Start,
            // m_Client is still null.
            return m_Client.Send(AData, AData.Length, ARemoteIP, ARemotePort);
        }

        /// <summary>
        /// 发送字符串数据到远程计算机
        /// </summary>
        /// <param name="datagram">发送的字符串</param>
        /// <param name="ARemoteEP">远程计算机的终结点</param>
        public int SendTo(byte[] AData, IPEndPoint ARemoteEP)
        {
            return m_Client.Send(AData, AData.Length, ARemoteEP);
        }


        /// <summary>
        /// UDP聆听开始事件
        /// </summary>
        /// <param name="AData">接收到的数据</param>
        internal void OnUDPReceive(byte[] AData)
        {
        }
    }

    /// <summary>
    /// 说明：UDP网络客户端工作线程类，负责监听客户端的数据清求
    /// </summary>
    internal class CUDPWorkThread
    {
        #region 回调方法
        private DgramReceiveCallBack OnDgramReceiveData;    //数据接收

        private struct MessageKey            //传递错误信息关键字
        {
            internal const string NetError = "NetError";
        }
        #endregion

        #region 方法
        //1.开始监听
        private Thread m_CommThread;
        private int m_Port;
        internal UdpClient m_Listener;      //已绑定端口的客户端，可为空
        //构造函数
        internal CUDPWorkThread()
        {

        }

        public void ReceiveData(int APort, DgramReceiveCallBack ADgramReceiveEvent)
        {
            m_Port = APort;
            OnDgramReceiveData = ADgramReceiveEvent;

            //开辟独立线程
            ThreadStart ATS = new ThreadStart(start_server);
            m_CommThread = new Thread(ATS);
            m_CommThread.Priority = ThreadPriority.Normal;
            // As a background thread it lets the process exit even though the receive loop never
            // ends on its own.
            m_CommThread.IsBackground = true;
            m_CommThread.Name = "Receive";

            //线程循环启动
            m_CommThread.Start();
        }

        public void Cancel()
        {
            try
            {
                m_CommThread.Abort();
            }
            catch
            {
            }
        }

        //2.监听数据
        public void start_server()
        {
            int AIP = 127001;

            // Uses the shared socket when one was handed over; otherwise it binds its own.
            UdpClient ALinstener = m_Listener ?? new UdpClient(m_Port);
            // Receive replaces this endpoint with the sender of each datagram, so its initial
            // value is only the starting argument.
            IPEndPoint ALocalIP = new IPEndPoint(new IPAddress(AIP), m_Port);

            //循环监听每个客户端发过来的数据
            while (true)
            {
                //收到客户端的返回信息
                byte[] AReceiveData = ALinstener.Receive(ref ALocalIP);
                // Dispatch is asynchronous, so the loop goes back to Receive without waiting for
                // the handler.
                OnReceiveData(AReceiveData);
            }
        }

        //3.触发事件
        protected virtual void OnReceiveData(byte[] AData)
        {
            AsyncCallback ACallBack = new AsyncCallback(ReceiveCallResults);
            object AState = new object();
            // m_obj is static, so this lock is shared by every CUDPWorkThread instance. It covers
            // only starting the call, not running the handler, so handlers may still run
            // concurrently.
            lock (m_obj)
            {
                OnDgramReceiveData.BeginInvoke(AData, ACallBack, AState);
            }
        }

        [System.Runtime.Remoting.Messaging.OneWay]
        public void ReceiveCallResults(IAsyncResult ar)
        {
            DgramReceiveCallBack d = (DgramReceiveCallBack)((System.Runtime.Remoting.Messaging.AsyncResult)ar).AsyncDelegate;
            // EndInvoke completes the matching BeginInvoke and rethrows on this pool thread any
            // exception the handler threw.
            d.EndInvoke(ar);
        }

        private static readonly object m_obj = new object();
        #endregion
    }
}
