/*
 * Accepts TCP connections on a listening socket that CSocketManager binds, and turns each accepted
 * connection into a CRemoteSocketInfo peer. The accept loop runs as a chain. OnConnectRequest ends
 * one accept, sets up the peer's addresses and receive callback, stores it in Clients by remote IP
 * text, raises OnClientConnected and sends a greeting, and only then begins the next accept.
 * Dispose ends the chain by disposing every peer and closing the listener. The two delegate fields
 * carry the registering code's handlers to each new peer.
 */
using System;
using System.Collections;
using System.Net;
using System.Net.Sockets;

namespace quaveTia.Common.Net
{
    public sealed class CNetServer : IDisposable, INetServer, ISocketInfo
    {
        /// <summary>
        /// Keyed by the peer's remote IP string, with CRemoteSocketInfo objects created in
        /// OnConnectRequest as values.
        /// </summary>
        private Hashtable m_Clients = new Hashtable();

        private CHelperContainer m_HelperContainer;

        private string m_LocalHostName = String.Empty;
        private string m_LocalIPString = String.Empty;
        private int m_LocalPort = 0;
        private IPHostEntry m_ipServerInfo;
        private IPAddress[] m_ipServerList;
        private IPAddress m_ServerIP;
        private IPEndPoint m_ipServerEP;
        private Socket m_listener;
        private byte[] m_ReceiveBuff = new byte[256];
        private byte[] m_SendBuff;


        private ICommandInterpreter m_CmdInterpreter;
        /// <summary>
        /// Set only by Dispose. Once it is true, a connection that is still completing is shut down
        /// instead of kept.
        /// </summary>
        private bool m_IsLogout;

        public Hashtable Clients
        {
            get
            {
                return m_Clients;
            }
            set
            {
                m_Clients = value;
            }
        }
        public string LocalHostName
        {
            get
            {
                return m_LocalHostName;
            }
            set
            {
                m_LocalHostName = value;
            }
        }
        public string LocalIPString
        {
            get
            {
                return m_LocalIPString;
            }
            set
            {
                m_LocalIPString = value;
            }
        }
        public int LocalPort
        {
            get
            {
                return m_LocalPort;
            }
            set
            {
                m_LocalPort = value;
            }
        }
        public IPHostEntry IpServerInfo
        {
            get
            {
                return m_ipServerInfo;
            }
            set
            {
                m_ipServerInfo = value;
            }
        }
        public IPAddress[] IpServerList
        {
            get
            {
                return m_ipServerList;
            }
            set
            {
                m_ipServerList = value;
            }
        }
        public IPAddress ServerIP
        {
            get
            {
                return m_ServerIP;
            }
            set
            {
                m_ServerIP = value;
            }
        }
        public IPEndPoint IpServerEP
        {
            get
            {
                return m_ipServerEP;
            }
            set
            {
                m_ipServerEP = value;
            }
        }
        public Socket Listener
        {
            get
            {
                return m_listener;
            }
            set
            {
                m_listener = value;
            }
        }
        public byte[] ReceiveBuff
        {
            get
            {
                return m_ReceiveBuff;
            }
            set
            {
                m_ReceiveBuff = value;
            }
        }
        public byte[] SendBuff
        {
            get
            {
                return m_SendBuff;
            }
            set
            {
                m_SendBuff = value;
            }
        }

        /// <summary>
        /// Its current value is added to each new peer's OnReceiveMessage at accept time, so
        /// handlers added here later do not reach peers already accepted.
        /// </summary>
        internal ServerReceiveMessageCallBack OnServerReceiveMessage;

        internal ClientConnectedCallBack OnClientConnected;

        #region "Constrs"
        public CNetServer(ICommandInterpreter ACmdInterpreter, CHelperContainer AHelperContainer)
        {
            m_CmdInterpreter = ACmdInterpreter;
            m_HelperContainer = AHelperContainer;
        }


        #endregion

        #region "Server"
        /// <summary>
        /// Callback for Listener.BeginAccept. Its state object is the server itself, passed both by
        /// RegisterTCPNetServer and by the re-arm at the end of this method.
        /// </summary>
        internal void OnConnectRequest(IAsyncResult ar)
        {
            //Start an async receive on the connection socket
            CNetServer FNetServer = (CNetServer)ar.AsyncState;
            Socket FSocket;
            try
            {
                FSocket = FNetServer.m_listener.EndAccept(ar);//return the connection socket
            }
            catch (ObjectDisposedException)
            {
                // Closing the listener in Dispose completes the pending accept with this
                // exception, and returning without BeginAccept ends the chain.
                return;
            }

            // An accept that finished before the listener closed still yields a socket. That
            // socket is shut down and closed, and no new accept is started.
            if (m_IsLogout)
            {
                FSocket.Shutdown(SocketShutdown.Both);
                FSocket.Close();

                return;
            }

            CRemoteSocketInfo FRemoteSocket = new CRemoteSocketInfo(m_CmdInterpreter, m_HelperContainer);
            FRemoteSocket.OnReceiveMessage += OnServerReceiveMessage;
            FRemoteSocket.ClientSock = FSocket;
            FRemoteSocket.m_ipRemoteEP = (IPEndPoint)FSocket.RemoteEndPoint;
            FRemoteSocket.m_RemoteIP = FRemoteSocket.m_ipRemoteEP.Address;
            try
            {
                FRemoteSocket.m_ipRemoteInfo = Dns.GetHostEntry(FRemoteSocket.m_RemoteIP);
            }
            catch (SocketException)
            {
                FRemoteSocket.m_ipRemoteInfo = new IPHostEntry();
                FRemoteSocket.m_ipRemoteInfo.HostName = FRemoteSocket.m_RemoteIP.ToString();
                FRemoteSocket.m_ipRemoteInfo.AddressList = new IPAddress[] { FRemoteSocket.m_RemoteIP };
            }
            // The address list and port come from the entry and endpoint set above, so they hold
            // in either branch of the lookup.
            FRemoteSocket.m_ipRemoteList = FRemoteSocket.m_ipRemoteInfo.AddressList;
            FRemoteSocket.m_RemotePort = FRemoteSocket.m_ipRemoteEP.Port;

            // The peer reports this server's host name and IP text as its local side.
            FRemoteSocket.LocalHostName = LocalHostName;
            FRemoteSocket.LocalIPString = LocalIPString;
            FRemoteSocket.RemoteHostName = FRemoteSocket.m_ipRemoteInfo.HostName;
            FRemoteSocket.RemoteIPString = FRemoteSocket.m_RemoteIP.ToString();

            FRemoteSocket.SetupRecieveCallback();

            // A later connection from the same IP replaces the stored entry for that IP.
            FNetServer.m_Clients[FRemoteSocket.RemoteIPString] = FRemoteSocket;

            // Runs on the thread that completed the accept, after the peer is stored and before
            // the welcome text is sent.
            if (OnClientConnected != null)
                OnClientConnected(FRemoteSocket);

            // These NetMessage fields are set only after the connect handler has run, so that
            // handler sees NetMessage before these assignments.
            FRemoteSocket.NetMessage.RemoteHostName = FRemoteSocket.RemoteHostName;
            FRemoteSocket.NetMessage.RemoteIP = FRemoteSocket.RemoteIPString;
            FRemoteSocket.NetMessage.RemoteEP = FRemoteSocket.m_ipRemoteEP;
            FRemoteSocket.NetMessage.SocketInfo = FRemoteSocket;
            // "G" is the current culture's general date and time pattern (short date plus long
            // time), and the line ends with CR LF.
            string sWelcome = "Welcome " + System.DateTime.Now.ToString("G") + "\r\n";
            FRemoteSocket.SendText(sWelcome);

            // Re-arming comes last, so an exception thrown anywhere above leaves no accept pending
            // and no further connections are taken.
            FNetServer.m_listener.BeginAccept(
                new AsyncCallback(OnConnectRequest)
                , FNetServer);

        }
        #endregion "Server"

        public bool IsConnected
        {
            get
            {
                throw new Exception("The method or operation is not implemented.");
            }
        }

        public string RemoteHostName
        {
            get
            {
                throw new Exception("The method or operation is not implemented.");
            }
        }

        public string RemoteIPString
        {
            get
            {
                throw new Exception("The method or operation is not implemented.");
            }
        }

        public bool SendData(int ACustomCommand, byte[] AData)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public bool SendText(string AText)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public Socket ClientSock
        {
            get
            {
                throw new Exception("The method or operation is not implemented.");
            }
            set
            {
                throw new Exception("The method or operation is not implemented.");
            }
        }

        public IPAddress[] GetLocalIP()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public string GetLocalNetAddress()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        #region IDisposable members

        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Disposes every accepted peer, then sets m_IsLogout and closes the listener so the pending
        /// accept ends and the loop stops. The flag is set even when there are no peers.
        /// </summary>
        protected void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (m_Clients.Count > 0)
                {
                    IDictionaryEnumerator FEnumerator = (IDictionaryEnumerator)m_Clients.Keys.GetEnumerator();
                    CRemoteSocketInfo FRemoteSocketInfo;
                    while (FEnumerator.MoveNext())
                    {
                        FRemoteSocketInfo = (CRemoteSocketInfo)m_Clients[FEnumerator.Key];
                        FRemoteSocketInfo.Dispose();

                    }
                    
                    // Cleared after the loop rather than inside it, because changing a Hashtable
                    // while it is being enumerated makes the enumerator throw.
                    m_Clients.Clear();
                    
                }

                m_IsLogout = true;
                // Listener stays null until the registering code assigns it, so this check lets
                // Dispose run on a server that never listened.
                if (m_listener != null)
                    m_listener.Close();
            }
        }

        #endregion
    }

}
