/*
 * Maintains one client connection to a server and passes each block of received bytes to
 * ParseDataPack. The constructor resolves the server and local addresses and fills the endpoint
 * and message fields. Connect then opens a fresh non-blocking socket and starts an asynchronous
 * connect. OnConnect, on a pool thread, starts the receive loop: SetupRecieveCallback issues the
 * first BeginReceive, and OnRecievedData parses each chunk before issuing the next.
 * ReceiveDataBackCall fans a parsed message out to OnReceiveMessage subscribers asynchronously,
 * and CallResults ends each of those calls.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Runtime.Remoting.Messaging;

namespace quaveTia.Common.Net
{
    /// <summary>
    /// 网络客户端类
    /// </summary>
    public sealed class CNetClient : CBaseSocketInfo,INetClient,ISocketInfo
    {
        private TcpClient tcpClient;
        public ProtocolType ProtocolType
        {
            get
            {
                return m_ProtocolType;
            }
            set
            {
                m_ProtocolType = value;
            }
        }
        public System.Net.Sockets.TcpClient TcpClient
        {
            get { return tcpClient; }
            set { tcpClient = value; }
        }
        private int m_LocalPort = 0;
        public int LocalPort
        {
            get { return m_LocalPort; }
            set { m_LocalPort = value; }
        }
        private int m_ServerPort = 0;
        public int ServerPort
        {
            get { return m_ServerPort; }
            set { m_ServerPort = value; }
        }
        private IPHostEntry m_ipServerInfo = null;
        public IPHostEntry IpServerInfo
        {
            get { return m_ipServerInfo; }
            set { m_ipServerInfo = value; }
        }
        private IPAddress[] m_ipServerList = null;
        public IPAddress[] IpServerList
        {
            get { return m_ipServerList; }
            set { m_ipServerList = value; }
        }
        private IPAddress m_ServerIPAddress = null;
        public IPAddress ServerIPAddress
        {
            get { return m_ServerIPAddress; }
            set { m_ServerIPAddress = value; }
        }
        private IPEndPoint m_ipServerEP = null;
        public IPEndPoint IpServerEP
        {
            get { return m_ipServerEP; }
            set { m_ipServerEP = value; }
        }
        private IPHostEntry m_ipClientInfo;
        public IPHostEntry IpClientInfo
        {
            get { return m_ipClientInfo; }
            set { m_ipClientInfo = value; }
        }
        private IPAddress[] m_ipClientList = null;
        public IPAddress[] IpClientList
        {
            get { return m_ipClientList; }
            set { m_ipClientList = value; }
        }
        private IPAddress m_ClientIPAddress = null;
        public IPAddress ClientIPAddress
        {
            get { return m_ClientIPAddress; }
            set { m_ClientIPAddress = value; }
        }
        private IPEndPoint m_ipClientEP = null;
        public IPEndPoint IpClientEP
        {
            get { return m_ipClientEP; }
            set { m_ipClientEP = value; }
        }

        private ProtocolType m_ProtocolType = ProtocolType.Unknown;

        /// <summary>
        /// Protocol, IP text and port are stored before resolution. m_CmdInterpreter is assigned
        /// only after InitNetParameters, and a null ACmdInterpreter is replaced by a new
        /// CCommandInterpreter. The local port is always passed as 0. DNS errors propagate out of
        /// the constructor.
        /// </summary>
        public CNetClient(ICommandInterpreter ACmdInterpreter, string AServerName, string AServerIP,
            ProtocolType
            AProtocolType, int AServerPort, CHelperContainer AHelperContainer)
            : base(ACmdInterpreter,AHelperContainer)
        {
            m_ProtocolType = AProtocolType;
            m_ServerIPString = AServerIP;
            m_ServerPort = AServerPort;
            InitNetParameters(AServerName, AServerIP, AServerPort, AProtocolType, 0);
            
            if (ACmdInterpreter == null)
                m_CmdInterpreter = new CCommandInterpreter();
            else
                m_CmdInterpreter = ACmdInterpreter;
        }

        private void InitNetParameters(string AServerName, string AServerIP, int AServerPort,
            ProtocolType AProtocolType, int ALocalPort)
        {

            // A server name takes precedence over an IP. The first resolved IPv4 address is used,
            // else the first resolved address, and an empty AddressList makes the index throw.
            if (!string.IsNullOrEmpty(AServerName))
            {
                m_ipServerInfo = Dns.GetHostEntry(AServerName);
                m_ipServerList = m_ipServerInfo.AddressList;

                m_ServerIPAddress = Array.Find(m_ipServerList, a => a.AddressFamily == AddressFamily.InterNetwork) ?? m_ipServerList[0];
            }
            else if (!string.IsNullOrEmpty(AServerIP))
            {
                // GetHostEntry on an IP string does a reverse lookup and throws SocketException
                // when the address cannot be resolved.
                m_ipServerInfo = Dns.GetHostEntry(AServerIP);
                m_ipServerList = m_ipServerInfo.AddressList;

                // Picks only the resolved address whose text equals AServerIP exactly. With no
                // match, the address parsed from AServerIP is used.
                m_ServerIPAddress = IPAddress.Parse(AServerIP);
                for (int i = 0; i < m_ipServerList.Length; i++)
                {
                    if (m_ipServerList[i].ToString().Equals(AServerIP))
                    {
                        m_ServerIPAddress = m_ipServerList[i];
                        break;
                    }
                }
            }

            // The local host is resolved twice. This first result ends up only in m_LocalIPString,
            // because the address and endpoint built from it are replaced below.
            m_ipClientInfo = Dns.GetHostByName(m_LocalHostName);
            m_ipClientList = m_ipClientInfo.AddressList;

            // Takes index 0 of AddressList, so an empty list throws IndexOutOfRangeException.
            m_ClientIPAddress = m_ipClientList[0];

            m_ipClientEP = new IPEndPoint(m_ClientIPAddress, m_LocalPort);

            //
            //  Get local HostName
            //
            m_LocalHostName = Dns.GetHostName();
            m_LocalPort = ALocalPort;
            m_LocalIPString = m_ClientIPAddress.ToString();

            //
            //  Creating a client socket
            //
            
            //  This is a blocking socket. This means when the server is down,
            //  The application will be unresponsive until the underlying
            //  tcp/ip sockets have timed out.

            m_ClientSock = new Socket(AddressFamily.InterNetwork, SocketType.Stream, AProtocolType);

            //setup the local EP 
            m_ipClientInfo = Dns.GetHostEntry(m_LocalHostName);
            // The first entry from GetHostEntry may be IPv6, unlike the server address chosen
            // above. It replaces m_ClientIPAddress and feeds m_ipClientEP.
            m_ipClientList = m_ipClientInfo.AddressList;
            m_ClientIPAddress = m_ipClientList[0];

            //IPEndPoint Info
            m_ipServerEP = new IPEndPoint(m_ServerIPAddress, AServerPort);
            m_ipClientEP = new IPEndPoint(m_ClientIPAddress, 0);

            // Created once and reused by every BeginReceive, so each completed read lands in
            // OnRecievedData.
            m_RecieveData = new System.AsyncCallback(OnRecievedData);

            // m_NetMessage carries the remote host name, IP text and endpoint. OnConnect later
            // sets SocketInfo through NetMessage.
            m_NetMessage.RemoteHostName = m_ipServerInfo.HostName;
            m_NetMessage.RemoteIP = m_ServerIPAddress.ToString();
            m_NetMessage.RemoteEP = m_ipServerEP;
        }

        #region 方法重载
        /// <summary>
        /// 连接到服务器
        /// </summary>
        /// <returns></returns>
        public void Connect()
        {
            // A socket that is still connected is shut down and closed first. One that is not
            // connected is simply replaced. An exception from the setup or BeginConnect is passed
            // on to the caller, since no connect is then under way.
            try
            {
                if (m_ClientSock != null)
                {
                    if (m_ClientSock.Connected)
                    {
                        m_ClientSock.Shutdown(SocketShutdown.Both);
                        System.Threading.Thread.Sleep(10);

                        m_ClientSock.Close();
                    }
                }
                // The new socket always uses ProtocolType.Tcp, whatever the ProtocolType property
                // holds.
                m_ClientSock = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                // Non-blocking mode affects the socket's synchronous calls; the connect is
                // asynchronous through BeginConnect either way.
                m_ClientSock.Blocking = false;

                System.AsyncCallback clientConnectCall = new System.AsyncCallback(OnConnect);

                // Passing this as state lets OnConnect recover the client from AsyncState.
                // OnConnect runs on a pool thread once the attempt completes, whether or not it
                // succeeded.
                m_ClientSock.BeginConnect(m_ipServerEP, clientConnectCall,
                                               this);
            }
            catch (Exception ex)
            {
                throw;
            }
        }
        /// <summary>
        /// 作为后台线程处理的回复信件
        /// </summary>
        /// <param name="arResult">arResult</param>
        [OneWay] //单向
        public void CallResults(IAsyncResult arResult)
        {
            // The cast holds because a delegate's BeginInvoke returns a remoting AsyncResult whose
            // AsyncDelegate is the handler that was started.
            ClientReceiveMessage caller = (ClientReceiveMessage)((System.Runtime.Remoting.Messaging.AsyncResult)arResult).AsyncDelegate;
            // Pairs with each BeginInvoke in ReceiveDataBackCall and rethrows, on this callback's
            // thread, any exception the handler threw.
            caller.EndInvoke(arResult);
        }
        /// <summary>
        /// 接收服务器的数据后回调
        /// </summary>
        /// <param name="ANetMessage">ANetMessage</param>
        /// <returns></returns>
        protected override bool ReceiveDataBackCall(CNetMessage ANetMessage)
        {
            // The handler runs on a thread-pool thread, so it must not touch UI controls directly.
            // The result is true even when nobody subscribed. Each subscriber is started with its
            // own BeginInvoke, since delegate BeginInvoke needs a single subscriber.
            bool result = false;
            try
            {
                AsyncCallback callBack = new AsyncCallback(this.CallResults);
                // Passed as the async state, but CallResults never reads it.
                object passObj = new object();
                
                if (OnReceiveMessage != null)
                {
                    foreach (ClientReceiveMessage handler in OnReceiveMessage.GetInvocationList())
                        handler.BeginInvoke(ANetMessage, callBack, passObj);
                }
                result = true;
            }
            catch
            {
                // Reached only when starting a handler throws; any handlers already started keep
                // running.
                result = false;
            }

            return result;
        }
        #endregion
        #region 系统回调
        //连接到服务器回调
        private void OnConnect(System.IAsyncResult ar)
        {
            // AsyncState is the instance Connect passed, the same object as this.
            CNetClient nClient    = (CNetClient)ar.AsyncState;

            try
            {
                // Only a connected client starts receiving and is attached to its message.
                // Otherwise the callback ends with no further action, and any exception is
                // discarded, so Connect's caller gets no signal from here.
                if (nClient.IsConnected == true)
                {
                    nClient.SetupRecieveCallback();
                    nClient.NetMessage.SocketInfo =  nClient;
                }
            }
            catch (System.Exception ex)
            {
            }
        }

        /// <summary>
        /// Starts one asynchronous read into m_ReceiveBuff from offset 0, for at most
        /// m_ReceiveBufferLeng bytes, with the socket as state for OnRecievedData. A failure to
        /// start is caught and dropped, which leaves no read pending.
        /// </summary>
        internal void SetupRecieveCallback()
        {
            try
            {
                m_ClientSock.BeginReceive(m_ReceiveBuff, 0, m_ReceiveBufferLeng, SocketFlags.None, m_RecieveData, m_ClientSock);
            }
            catch (System.Exception ex)
            {
            }
        }

        private void OnRecievedData(System.IAsyncResult ar)
        {
            Socket asyncSock = (Socket)ar.AsyncState;

            try
            {
                // EndReceive returns the byte count. A count of 0 means the peer closed its side;
                // no further read is then issued, so the loop stops without closing the socket
                // here.
                int dataReceivedLength = asyncSock.EndReceive(ar);
             
                if (dataReceivedLength > 0)
                {
                    // Parsing happens before the next read is armed because both use the same
                    // m_ReceiveBuff. Example: a 120-byte read is parsed as bytes 0 to 119, and
                    // only then may new data overwrite the buffer.
                    ParseDataPack(m_ReceiveBuff, 0, dataReceivedLength);
                    m_ClientSock.BeginReceive(m_ReceiveBuff, 0, m_ReceiveBufferLeng, SocketFlags.None, m_RecieveData, m_ClientSock);
                }
            }
            catch (System.Exception ex)
            {
                // Any exception, including one thrown by ParseDataPack, closes the socket that
                // delivered the data and ends the receive loop.
                asyncSock.Close();
            }
        }
        #endregion
    }
}
