/*
 * Creates and tracks this layer's TCP clients and servers, and owns a CPing for reachability
 * checks. Registering a client builds a CNetClient, starts an asynchronous connect and keeps the
 * caller's completion handler until OnConnect runs. Only a client that is connected at that point
 * is stored, by remote IP text, and announced to the manager's event and then to its own handler.
 * Registering a server binds and listens on the local address, stores the server by port, starts
 * its accept chain and announces it before returning. The logout methods dispose the given object
 * and return false if that throws.
 */
using System;
using System.Collections;
using System.Net;
using System.Net.Sockets;
using System.Management;

using System.Threading;

namespace quaveTia.Common.Net
{

    [Serializable()]
    public sealed class CSocketManager : ISocketManager
    {
        /// <summary>
        /// Connected clients keyed by RemoteIPString. OnConnect adds them and LogoutNetClient
        /// removes them one at a time.
        /// </summary>
        internal Hashtable m_ClientSockets = new Hashtable();
        /// <summary>
        /// Servers keyed by port number. The first server registered on a port keeps the entry.
        /// </summary>
        internal Hashtable m_ServerSockets = new Hashtable();
        /// <summary>
        /// Pending completion handlers keyed by client. Registration writes to this table on the
        /// caller's thread, while OnConnect reads and removes entries on the thread that completes
        /// the connect.
        /// </summary>
        private Hashtable m_ClientCallbacks = Hashtable.Synchronized(new Hashtable());
        private ICommandInterpreter m_CmdInterpreter;
        private CHelperContainer m_HelperContainer;

        private CPing m_Ping;

        #region "events..."
        public event ServerRegisterCompletedCallBack OnServerRegisterCompleted;
        public event ClientRegisterCompleted OnClientRegisterCompleted;
        
        #endregion

        #region "properties..."

        public IPing Ping
        {
            get { return m_Ping; }
        }
        #endregion

        public CSocketManager(ICommandInterpreter ACmdInterpreter
            , CHelperContainer AHelperContainer)
        {
            // A null interpreter is replaced by a new CCommandInterpreter, which is then shared by
            // every client and server this manager creates.
            if (ACmdInterpreter == null)
            {
                m_CmdInterpreter = new CCommandInterpreter();
            }
            else
            {
                m_CmdInterpreter = ACmdInterpreter;
            }

            m_HelperContainer = AHelperContainer;

            m_Ping = new CPing();
        }

        #region "··Implements from ISocketManager··"

        /// <summary>
        /// Every call takes the TCP path. AProtocolType is only passed on to CNetClient.
        /// </summary>
        public INetClient RegisterNetClient(string AServerName
            , string AServerIP
            , int AServerPort
            , ProtocolType AProtocolType
            , ClientRegisterCompleted Async_ClientRegisterCompleted
            , ClientReceiveMessage Async_ClientReceiveMessage)
        {

            INetClient FNetClient = null;

            FNetClient = RegisterTCPNetClient(AServerName
                , AServerIP
                , AServerPort
                , AProtocolType
                , Async_ClientRegisterCompleted
                , Async_ClientReceiveMessage);

            return FNetClient;
        }

        private INetClient RegisterTCPNetClient(string AServerName
            , string AServerIP
            , int AServerPort
            , ProtocolType AProtocolType
            , ClientRegisterCompleted Async_ClientRegisterCompleted
            , ClientReceiveMessage Async_ClientReceiveMessage)
        {
            CNetClient FNetClient = new CNetClient(m_CmdInterpreter
                , AServerName
                , AServerIP
                , AProtocolType
                , AServerPort
                , m_HelperContainer);

            FNetClient.OnReceiveMessage += Async_ClientReceiveMessage;
            // The handler is kept for this client only and is called once its connect completes.
            if (Async_ClientRegisterCompleted != null)
                m_ClientCallbacks[FNetClient] = Async_ClientRegisterCompleted;

            this.CreateConnect(FNetClient);

            return FNetClient;
        }

        /// <summary>
        /// An exception from the setup or BeginConnect drops the client's handler and is passed on
        /// to the caller. A connect that starts but fails shows only as a missing completion event.
        /// </summary>
        private void CreateConnect(CNetClient ANetClient)
        {

            try
            {

                //CloseConnect
                if (ANetClient.ClientSock != null)
                {
                    // A previous socket on the same client is shut down and closed only when it
                    // reports Connected, with a 10 ms sleep between the shutdown and the close.
                    if (ANetClient.ClientSock.Connected == true)
                    {
                        ANetClient.ClientSock.Shutdown(SocketShutdown.Both);
                        System.Threading.Thread.Sleep(10);
                        ANetClient.ClientSock.Close();
                    }
                }
                //Create Soeket
                ANetClient.ClientSock = new Socket(AddressFamily.InterNetwork
                    , SocketType.Stream
                    , ANetClient.ProtocolType);
                //Change ClientSock to NonBlocking Mode
                ANetClient.ClientSock.Blocking = false;
                //Connect Async...
                AsyncCallback onconnect =
                    new AsyncCallback(this.OnConnect);
                // The client itself is the async state, and OnConnect uses it as the key into
                // m_ClientCallbacks.
                ANetClient.ClientSock.BeginConnect(ANetClient.IpServerEP
                    , onconnect
                    , ANetClient);
            }
            catch (Exception)
            {
                m_ClientCallbacks.Remove(ANetClient);
                throw;
            }
        }

        internal void OnConnect(IAsyncResult ar)
        {
            CNetClient FNetClient = (CNetClient)ar.AsyncState;
            try
            {
                // The handler is taken and removed before the connected check, so a failed connect
                // drops it too. A client registered without a handler reads null here.
                ClientRegisterCompleted FCallback = (ClientRegisterCompleted)m_ClientCallbacks[FNetClient];
                m_ClientCallbacks.Remove(FNetClient);
                // A client that is not connected at this point gets no table entry and no event.
                if (FNetClient.IsConnected)
                {
                    FNetClient.SetupRecieveCallback();
                    // Add throws when another client already holds this RemoteIPString. The empty
                    // catch below swallows that, so neither completion handler runs for the second
                    // client.
                    m_ClientSockets.Add(FNetClient.RemoteIPString, FNetClient);
                    FNetClient.NetMessage.SocketInfo = FNetClient;

                    // The manager-wide event runs before the client's own handler.
                    if (OnClientRegisterCompleted != null)
                        OnClientRegisterCompleted(FNetClient);
                    if (FCallback != null)
                        FCallback(FNetClient);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Removes the table entry holding this exact client, then disposes the client even when no
        /// entry was found. A true result means Dispose did not throw.
        /// </summary>
        public bool LogoutNetClient(INetClient ANetClient)
        {
            bool Result = false;
            try
            {
                foreach (DictionaryEntry FEntry in m_ClientSockets)
                {
                    if (FEntry.Value == (object)ANetClient)
                    {
                        // Breaking right after Remove matters, because a Hashtable that changes
                        // during foreach makes the next MoveNext throw, which would return false.
                        m_ClientSockets.Remove(FEntry.Key);
                        break;
                    }
                }
                ANetClient.Dispose();
                Result = true;
            }
            catch
            {
                Result = false;
            }
            return Result;
        }

        public INetServer RegisterNetServer(int APort
            , ProtocolType AProtocolType
            , ServerRegisterCompletedCallBack Async_ServerRegisterCompleted
            , ClientConnectedCallBack Async_ClientConnected
            , ServerReceiveMessageCallBack AReceiveMessage)
        {
            INetServer FNetServer = null;

            FNetServer = RegisterTCPNetServer(APort
                , AProtocolType
                , Async_ServerRegisterCompleted
                , Async_ClientConnected
                , AReceiveMessage);

            return FNetServer;
        }

        private INetServer RegisterTCPNetServer(int APort
            , ProtocolType AProtocolType
            , ServerRegisterCompletedCallBack Async_ServerRegisterCompleted
            , ClientConnectedCallBack Async_ClientConnected
            , ServerReceiveMessageCallBack AReceiveMessage)
        {
            CNetServer FNetServer = new CNetServer(m_CmdInterpreter, m_HelperContainer);
            FNetServer.OnClientConnected += Async_ClientConnected;
            FNetServer.OnServerReceiveMessage += AReceiveMessage;


            FNetServer.LocalHostName = Dns.GetHostName();
            FNetServer.LocalPort = APort;
            FNetServer.IpServerInfo = Dns.GetHostEntry(FNetServer.LocalHostName);
            FNetServer.IpServerList = FNetServer.IpServerInfo.AddressList;
            // With no local address, nothing is created or stored and null is returned.
            if (FNetServer.IpServerList == null || FNetServer.IpServerList.Length < 1)
                return null;
            // The first IPv4 address resolved for the local host name is the one used for binding,
            // or the first address when none is IPv4.
            FNetServer.ServerIP = Array.Find(FNetServer.IpServerList, FAddr => FAddr.AddressFamily == AddressFamily.InterNetwork) ?? FNetServer.IpServerList[0];
            FNetServer.LocalIPString = FNetServer.ServerIP.ToString();//引入本机IP地址为本地host
            for (Int32 FI = 0; FI < FNetServer.IpServerList.Length; FI++)
            {
                if (FNetServer.IpServerList[FI].ToString().Equals(FNetServer.LocalIPString))
                {
                    FNetServer.ServerIP = FNetServer.IpServerList[FI];
                    break;
                }
            }
            FNetServer.IpServerEP = new IPEndPoint(FNetServer.ServerIP
                , FNetServer.LocalPort);
            FNetServer.Listener = new Socket(AddressFamily.InterNetwork
                , SocketType.Stream
                , AProtocolType);

            FNetServer.Listener.Bind(new IPEndPoint(FNetServer.ServerIP
                , FNetServer.LocalPort));
            // Asks the socket layer to queue up to 1000 pending connections.
            FNetServer.Listener.Listen(1000);

            if (!m_ServerSockets.Contains(FNetServer.LocalPort))
            {
                m_ServerSockets.Add(FNetServer.LocalPort, FNetServer);
            }

            AsyncCallback FServerConnect_Asyncallback = new AsyncCallback(FNetServer.OnConnectRequest);
            // The server is its own async state, and OnConnectRequest re-arms this same call after
            // each accepted client.
            FNetServer.Listener.BeginAccept(FServerConnect_Asyncallback, FNetServer);

            // Fires synchronously before this method returns; the given handler is called for
            // this server only.
            if (OnServerRegisterCompleted != null)
                OnServerRegisterCompleted(FNetServer);
            if (Async_ServerRegisterCompleted != null)
                Async_ServerRegisterCompleted(FNetServer);

            return FNetServer;
        }

        public bool LogoutServer(INetServer ANetServer)
        {
            bool Result = false;
            try
            {
                // Dispose closes the server's peers and listener. Setting the parameter to null
                // clears only this local copy, and the server stays in m_ServerSockets.
                ANetServer.Dispose();
                ANetServer = null;
                Result = true;
            }
            catch (Exception)
            {
                Result = false;
            }
            return Result;
        }
        #endregion

        internal void StartClient()
        {

        }
    }
}
