/*
 * Base for a socket endpoint that rebuilds length-prefixed messages from a byte stream and sends
 * messages through a command interpreter. Each incoming message is a 4-byte BitConverter length
 * followed by that many payload bytes. ParseDataPack handles a message split across reads, several
 * messages in one read, and a length header that is itself split, keeping partial state between
 * calls in m_Completed, m_NetDataPack and m_PackSizeStack. ExecCommand passes each complete
 * payload to the interpreter, with ReceiveDataBackCall as the completion callback. Because that
 * state is shared, reads must be parsed one at a time and in stream order.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Net.Sockets;
using System.Net;
using System.Threading;
using System.Collections;
using System.Management;

namespace quaveTia.Common.Net
{
    /// <summary>
    /// Socket 接口信息
    /// </summary>
    public class CBaseSocketInfo : ISocketInfo, IDisposable
    {
        //用于断包粘包的处理变量
        protected bool m_Completed = true;
        /// <summary>
        /// Holds header bytes when fewer than 4 remain at the end of a read. Being a stack, it
        /// returns them last-first, and ParseDataPack restores their order by index.
        /// </summary>
        protected Stack<byte> m_PackSizeStack = new Stack<byte>();
        /// <summary>
        /// Size of m_ReceiveBuff and of every read requested from the socket.
        /// </summary>
        protected const int m_ReceiveBufferLeng = 7889;

        // 接收数据的缓存
        protected CHelperContainer m_HelperContainer;
        protected byte[] m_ReceiveBuff = new byte[m_ReceiveBufferLeng];
        /// <summary>
        /// Buffer for the message being rebuilt. Bytes 0-3 hold the payload length, bytes 4-7 hold
        /// the offset where the next payload byte goes (8 when nothing has arrived), and the
        /// payload starts at byte 8.
        /// </summary>
        protected byte[] m_NetDataPack;
        protected Socket m_ClientSock;
        protected byte[] m_SendBuff;
        protected AsyncCallback m_RecieveData;
        protected ICommandInterpreter m_CmdInterpreter;
        /// <summary>
        /// A single outgoing message object reused by SendText and SendData.
        /// </summary>
        protected CNetMessage m_NetMessage = new CNetMessage();

        protected string m_LocalHostName = string.Empty;
        protected string m_RemoteHostName = string.Empty;
        protected string m_LocalIPString = string.Empty;
        protected string m_ServerIPString = string.Empty;

        //委托从客户端返回来的消息
        public ClientReceiveMessage OnReceiveMessage;

        /// <summary>
        /// 构造函数
        /// </summary>
        public CBaseSocketInfo(ICommandInterpreter ACmdInterpreter, CHelperContainer AHelperContainer)
        {
            m_CmdInterpreter = ACmdInterpreter;
            m_HelperContainer = AHelperContainer;
        }
        #region ISocketInfo 成员
        public bool IsConnected
        {
            get { return m_ClientSock.Connected; }
        }

        public string LocalHostName
        {
            get { return m_LocalHostName; }
            set { m_LocalHostName = value; }
        }

        public string RemoteHostName
        {
            get { return m_RemoteHostName; }
            set { m_RemoteHostName = value; }
        }

        public string LocalIPString
        {
            get { return m_LocalIPString; }
            set { m_LocalIPString = value; }
        }

        public string RemoteIPString
        {
            get { return m_ServerIPString; }
            set { m_ServerIPString = value; }
        }

        public System.Net.Sockets.Socket ClientSock
        {
            get
            {
                return m_ClientSock;
            }
            set
            {
                m_ClientSock = value;
            }
        }

        internal CNetMessage NetMessage
        {
            get { return m_NetMessage; }
        }
        #endregion

        #region Dispose Services
        public void Dispose()
        {
            Dispose(true);
        }
        //清理那些正在占用的资源，准备销毁
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (m_ClientSock != null && m_ClientSock.Connected)
                {
                    // The socket is shut down in both directions first, then the thread blocks 500
                    // ms before Close; a socket that is not connected is left as is.
                    m_ClientSock.Shutdown(SocketShutdown.Both);
                    Thread.Sleep(500);
                    m_ClientSock.Close();
                    m_ClientSock = null;
                }
            }
        }
        #endregion

        #region Receive Data
        /// <summary>
        /// 解析数据包
        /// </summary>
        protected void ParseDataPack(byte[] AReceiveBuffer, int AStartIndex, int AReceiveSize)
        {
            int PackLength = 0;
            int RealStart = 0;
            //改用这种方式接收，为了解决断包粘包问题
            if (m_Completed)
            {
                // A new message needs its whole 4-byte length header in this read. If fewer bytes
                // are left, they are stashed in m_PackSizeStack instead.
                if (AReceiveSize - AStartIndex >= 4)
                {
                    //包的大小为：DataPack的有效大小+CurrentLength的大小(4)+IndeedLength(4)
                    PackLength = BitConverter.ToInt32(AReceiveBuffer, AStartIndex);
                    // An out-of-range length resets the rebuild state and throws before any buffer
                    // is allocated.
                    CheckPackLength(PackLength);
                    // Allocates 8 bookkeeping bytes plus the payload, so a length of 100 gives a
                    // 108-byte buffer.
                    m_NetDataPack = new byte[PackLength + 8];
                    //设置包长度
                    BitConverter.GetBytes(PackLength).CopyTo(m_NetDataPack, 0);
                    AStartIndex += 4;

                    //计算初始化的赋值位置
                    RealStart = 8;
                    int TempLength = AReceiveSize - AStartIndex;
                    // Fewer payload bytes arrived than the header promised, so the code copies
                    // what is here and records where to continue. For example, length 100 with 30
                    // bytes after the header stores RealStart 38 and leaves m_Completed false.
                    if (PackLength > TempLength)
                    {
                        //这是一个断包
                        CCommonOperation.CustomCopyTo(AReceiveBuffer, AStartIndex, m_NetDataPack, RealStart, TempLength);
                        //设置实际的赋值位置
                        RealStart = TempLength + 8;
                        BitConverter.GetBytes(RealStart).CopyTo(m_NetDataPack, 4);
                        m_Completed = false;
                        return;
                    }
                    else
                    {
                        // The whole payload is present. ExecCommand copies it in at offset 8 and
                        // then parses whatever follows it.
                        m_Completed = true;
                        //设置实际的赋值位置
                        BitConverter.GetBytes(RealStart).CopyTo(m_NetDataPack, 4);
                        ExecCommand(AReceiveBuffer, AStartIndex, AReceiveSize, PackLength);
                    }
                }
                else
                {
                    //此时连包的长度信息都收不到（小于4）
                    m_Completed = false;
                    m_NetDataPack = null;
                    for (int i = AStartIndex; i < AReceiveSize; i++)
                    {
                        m_PackSizeStack.Push(AReceiveBuffer[i]);
                    }
                }
            }
            else
            {
                // An empty stack means a payload is partly filled in m_NetDataPack.
                if (m_PackSizeStack.Count == 0)
                {
                    PackLength = BitConverter.ToInt32(m_NetDataPack, 0);
                    RealStart = BitConverter.ToInt32(m_NetDataPack, 4);
                    // Turns the full length into the count still missing. With length 100 and
                    // RealStart 38, 100 - (38 - 8) = 70 bytes remain.
                    PackLength -= RealStart - 8;
                    int TempLength = AReceiveSize - AStartIndex;
                    if (PackLength > TempLength)
                    {
                        CCommonOperation.CustomCopyTo(AReceiveBuffer, AStartIndex, m_NetDataPack, RealStart, TempLength);
                        RealStart += TempLength;
                        BitConverter.GetBytes(RealStart).CopyTo(m_NetDataPack, 4);
                        m_Completed = false;
                        return;
                    }
                    else
                    {
                        m_Completed = true;
                        // ExecCommand writes the rest at the stored RealStart and goes on to any
                        // bytes beyond it.
                        ExecCommand(AReceiveBuffer, AStartIndex, AReceiveSize, PackLength);
                    }
                }
                else
                {
                    //面临的情况是包长度的头信息被断成两部分，所以先要从前一个接收到的byte[]中解出来
                    byte[] packLenBuff = new byte[4];
                    // The header was split across reads. For example, with 2 bytes stashed, len4
                    // is 2, and the other 2 header bytes come from the start of this read.
                    int stackCount = m_PackSizeStack.Count;
                    int len4 = 4 - m_PackSizeStack.Count;
                    // Pops top-first into descending indexes, so the byte pushed first lands at
                    // index 0 and the header keeps its stream order.
                    for (int i = m_PackSizeStack.Count - 1; i >= 0; i--)
                    {
                        packLenBuff[i] = m_PackSizeStack.Pop();
                    }
                    for (int j = 0; j < len4; j++)
                    {
                        packLenBuff[stackCount + j] = AReceiveBuffer[AStartIndex + j];
                    }
                    PackLength = BitConverter.ToInt32(packLenBuff, 0);
                    CheckPackLength(PackLength);
                    RealStart = 8;
                    m_NetDataPack = new byte[PackLength + 8];

                    BitConverter.GetBytes(PackLength).CopyTo(m_NetDataPack, 0);
                    BitConverter.GetBytes(RealStart).CopyTo(m_NetDataPack, 4);

                    // m_Completed is still false and the stack is now empty, so the recursive call
                    // takes the continuation path. It starts right after the header bytes, with
                    // RealStart 8 and the full length remaining.
                    ParseDataPack(AReceiveBuffer, AStartIndex + len4, AReceiveSize);
                }
            }
        }

        /// <summary>
        /// 检查包长度是否有效
        /// </summary>
        private void CheckPackLength(int APackLength)
        {
            // Rejects negative lengths and lengths whose buffer, 8 bytes larger, would overflow
            // int. State is cleared before throwing, so the next read starts on a fresh header.
            if (APackLength < 0 || APackLength > int.MaxValue - 8)
            {
                m_Completed = true;
                m_NetDataPack = null;
                m_PackSizeStack.Clear();
                throw new ProtocolViolationException("Invalid pack length.");
            }
        }

        /// <summary>
        /// 执行远程命令
        /// </summary>
        protected void ExecCommand(byte[] AReceiveBuffer, int AStartIndex, int AReceiveSize, int APackLength)
        {
            //解析完一个数据包后，将解析的数据包交予命令解释器解析
            CNetMessage NetMessage = new CNetMessage();
            // The payload array excludes the 8 bookkeeping bytes.
            NetMessage.NetDataPack = new byte[m_NetDataPack.Length - 8];
            int RealStart = BitConverter.ToInt32(m_NetDataPack, 4);
            // APackLength bytes are written at the stored offset. For a single-read message that
            // is the full payload at offset 8; for a continued one it is the missing tail. Nothing
            // is dispatched, and no following bytes are parsed, when CustomCopyTo reports failure.
            if (CCommonOperation.CustomCopyTo(AReceiveBuffer, AStartIndex, m_NetDataPack, RealStart, APackLength))
            {
                CCommonOperation.CustomCopyTo(m_NetDataPack, 8, NetMessage.NetDataPack, 0, m_NetDataPack.Length - 8);
                NetMessage.RemoteHostName = m_RemoteHostName;
                NetMessage.RemoteIP = m_ServerIPString;
                // Each payload gets its own CNetMessage, carrying the remote name, the remote IP
                // and this socket info to the interpreter.
                NetMessage.SocketInfo = this;
                //执行解码后的命令消息
                m_CmdInterpreter.Execute(NetMessage, new ExecuteBackCall(ReceiveDataBackCall));

                // Bytes after this message begin the next one. For example, a 120-byte read with a
                // 100-byte payload at offset 4 leaves 16 bytes, which are parsed recursively from
                // offset 104.
                int TempLen = AReceiveSize - AStartIndex - APackLength;
                if (TempLen > 0)
                {
                    AStartIndex += APackLength;
                    ParseDataPack(AReceiveBuffer, AStartIndex, AReceiveSize);
                }
            }
        }
        /// <summary>
        /// 执行完数据后的回调函数
        /// </summary>
        protected virtual bool ReceiveDataBackCall(CNetMessage ANetMessage)
        {
            // The base version ignores the message and returns false; CRemoteSocketInfo overrides
            // it.
            return false;
        }

        #endregion

        #region 发送数据处理函数

        /// <summary>
        /// 发送数据
        /// </summary>
        protected virtual bool SendMessage(CNetMessage ANetMessage)
        {
            bool retn = false;
            try
            {
                byte[] sendBuff = m_CmdInterpreter.Serialize(ANetMessage);
                int buffSize = sendBuff.Length;
                // The message goes to its own RemoteEP. Any positive byte count counts as success,
                // and any exception gives false.
                int n = m_ClientSock.SendTo(sendBuff, buffSize, SocketFlags.None, ANetMessage.RemoteEP);
                if (n > 0)
                {
                    retn = true;
                }
                else
                {
                    retn = false;
                }
            }
            catch (Exception)
            {
                retn = false;
            }
            return retn;
        }

        /// <summary>
        /// 发送文本信息
        /// </summary>
        public bool SendText(string AText)
        {
            // m_NetMessage is reused, so fields set by earlier sends stay on it; for example,
            // SendText leaves Data as the last SendData set it.
            m_NetMessage.CommandIndex = 0;
            m_NetMessage.Message = AText;
            return SendMessage(m_NetMessage);
        }

        /// <summary>
        /// 发送二进制数据
        /// </summary>
        public bool SendData(int ACustomCommand, byte[] AData)
        {
            m_NetMessage.CommandIndex = ACustomCommand;
            m_NetMessage.Data = AData;
            return SendMessage(m_NetMessage);
        }
        #endregion

        /// <summary>
        /// 获取本地主机的IP地址
        /// </summary>
        public IPAddress[] GetLocalIP()
        {
            // Resolves the local host name through DNS and returns every address the lookup lists.
            return Dns.GetHostByName(Dns.GetHostName()).AddressList;
        }

        /// <summary>
        /// 获取本机的网卡物理地址（仅针对Windows操作系统）
        /// </summary>
        public string GetLocalNetAddress()
        {
            string macString = string.Empty;
            ManagementClass mc = new ManagementClass("Win32_NetworkAdapterConfiguration");
            ManagementObjectCollection moc = mc.GetInstances();
            // When several adapters have IP enabled, the last one enumerated wins. If none has IP
            // enabled, the result is an empty string.
            foreach (ManagementObject mo in moc)
            {
                if ((bool)mo["IPEnabled"])
                {
                    macString = mo["MacAddress"].ToString();
                }
            }
            return macString;
        }
    }
}
