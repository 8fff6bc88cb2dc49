/*
 * Server-side view of one remote connection. It runs an asynchronous receive loop on the client
 * socket and feeds each read into the inherited ParseDataPack. When the interpreter finishes a
 * message, it raises OnReceiveMessage for each subscriber. SetupRecieveCallback starts the loop
 * and must be called after ClientSock is set.
 */
using System;
using System.Net.Sockets;
using System.Net;
using System.Management;
using System.Runtime.Remoting.Messaging;


namespace quaveTia.Common.Net
{
    /// <summary>
    /// 远端的SOCKET连接定义
    /// </summary>
    public sealed class CRemoteSocketInfo : CBaseSocketInfo
    {
        // 远端端口
        internal int m_RemotePort;
        //IP 相关对像，根据IP建立SOCKET
        internal IPHostEntry m_ipRemoteInfo;
        internal IPAddress[] m_ipRemoteList;
        internal IPAddress m_RemoteIP;
        internal IPEndPoint m_ipRemoteEP;
        /// <summary>
        /// 构造函数
        /// </summary>
        public CRemoteSocketInfo(ICommandInterpreter ACmdInterpreter, CHelperContainer AHelperContainer)
            : base(ACmdInterpreter, AHelperContainer)
        {
            // The callback delegate is created once and reused for every BeginReceive.
            m_RecieveData = new AsyncCallback(this.OnRecievedData);
            m_CmdInterpreter = ACmdInterpreter;
        }

        /// <summary>
        /// 程序个性化的异步接收命令消息的部分
        /// </summary>
        internal void SetupRecieveCallback()
        {
            try
            {
                // Exceptions here, such as from an unset or closed socket, are swallowed and the
                // loop does not start.
                m_ClientSock.BeginReceive(m_ReceiveBuff, 0, m_ReceiveBufferLeng,
                    SocketFlags.None, m_RecieveData, m_ClientSock);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 服务端处理客户端正常或异常返回来的命令
        /// </summary>
        private void OnRecievedData(IAsyncResult ar)
        {
            Socket sock = (Socket)ar.AsyncState;
            try
            {
                // Zero bytes means the peer closed its side, and the loop then stops without
                // starting another read. A protocol error from ParseDataPack or any socket error
                // lands in the catch and closes the socket.
                int bytesRead = sock.EndReceive(ar);
                if (bytesRead > 0)
                {
                    ParseDataPack(m_ReceiveBuff, 0, bytesRead);
                    //继续其它数据的接收
                    m_ClientSock.BeginReceive(m_ReceiveBuff, 0, m_ReceiveBufferLeng,
                        SocketFlags.None, m_RecieveData, m_ClientSock);
                }
            }
            catch (Exception)
            {
                sock.Close();
            }
        }

        /// <summary>
        /// 完成对客户端的监听
        /// </summary>
        [OneWay()]
        public void CallResults(IAsyncResult arResult)
        {
            // Completion callback for BeginInvoke on a ServerReceiveMessageCallBack. EndInvoke
            // collects the result and rethrows any exception the handler raised.
            ServerReceiveMessageCallBack caller = (ServerReceiveMessageCallBack)((AsyncResult)arResult).AsyncDelegate;
            caller.EndInvoke(arResult);
        }


        /// <summary>
        /// This event hides the base class's OnReceiveMessage field, which has a different delegate
        /// type. ReceiveDataBackCall raises only this event.
        /// </summary>
        public event ServerReceiveMessageCallBack OnReceiveMessage;
        
        /// <summary>
        /// 完成所谓的ReceiveDataBackCall
        /// </summary>
        protected override bool ReceiveDataBackCall(CNetMessage ANetMessage)
        {
            bool retn = false;
            try
            {
                // With no subscribers the event is null, GetInvocationList throws, and the method
                // returns false.
                foreach (ServerReceiveMessageCallBack handler in OnReceiveMessage.GetInvocationList())
                {
                    IAsyncResult result = handler.BeginInvoke(this, ANetMessage, null, null);
                    // Each handler runs on a thread-pool thread and gets up to one second. A
                    // handler still running after that is left without EndInvoke, and the next
                    // handler starts.
                    result.AsyncWaitHandle.WaitOne(1000, false);
                    if (result.IsCompleted)
                    {
                        handler.EndInvoke(result);
                    }
                }
                retn = true;
            }
            catch
            {
                retn = false;
            }
            return retn;
        }
    }
}
