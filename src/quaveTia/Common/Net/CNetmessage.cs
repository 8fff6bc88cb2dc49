#region using namespace
using System;
using System.Net;

#endregion


namespace quaveTia.Common.Net
{
    /// <summary>
    /// 通用网络通讯消息类（应用为数据包自有格式）
    /// </summary>
    public sealed class CNetMessage : INetMessage
    {
        #region Constructors
        /// <summary>
        /// 构造通用网络通讯消息实例
        /// </summary>
        public CNetMessage()
        {

        }
        #endregion

        #region Properties

        ///<summary>
        ///网络数据包
        /// 用于在网络上传输的数据单元
        ///</summary>
        ///<value></value>
        public byte[] NetDataPack
        {
            // NetDataPack and Data are kept in separate fields; setting one never changes the
            // other.
            get { return m_NetDataPack; }
            set { m_NetDataPack = value; }
        }

        ///<summary>
        ///消息数据
        /// 应用消息的具体数据内容
        ///</summary>
        ///<value></value>
        public byte[] Data
        {
            get { return m_Data; }
            set { m_Data = value; }
        }

        ///<summary>
        ///远程主机名
        ///</summary>
        ///<value></value>
        public string RemoteHostName
        {
            get { return m_RemoteHostName; }
            set { m_RemoteHostName = value; }
        }

        ///<summary>
        ///远程IP地址
        ///</summary>
        ///<value></value>
        public string RemoteIP
        {
            get { return m_RemoteIP; }
            set { m_RemoteIP = value; }
        }

        ///<summary>
        ///消息
        /// 返回发送给接收方的消息
        ///</summary>
        ///<value></value>
        public string Message
        {
            get 
            {
                // Data is read as text only when the type is String, and only the Message setter
                // sets that type. Bytes assigned straight to Data leave the type UnKnow, so
                // Message then returns an empty string.
                if (this.m_DataType == NetMessageDataType.String)
                {
                    return StringHelper.ToString(this.Data);
                }
                return string.Empty;
            }
            set
            {
                // The type flag is set before Data is replaced, so after this setter Message and
                // Data always describe the same content.
                this.m_DataType = NetMessageDataType.String;
                this.m_Data = StringHelper.ToByteArray(value); 
            }
        }

        ///<summary>
        ///套接字信息
        /// 用于多线程网络通讯信息类的使用
        ///</summary>
        ///<value></value>
        public ISocketInfo SocketInfo
        {
            get { return m_SocketInfo; }
            set { m_SocketInfo = value; }
        }

        ///<summary>
        ///命令索引
        /// 服务端方法指定的命令索引
        ///</summary>
        ///<value></value>
        public int CommandIndex
        {
            get { return m_CommandIndex; }
            set { m_CommandIndex = value; }
        }

        /// <summary>
        /// 参数
        /// </summary>
        public object[] Params
        {
            get { return m_Params; }
            set { m_Params = value; }
        }
        #endregion

        #region 成员变量

        /// <summary>
        /// 消息数据类型
        /// </summary>
        private NetMessageDataType m_DataType = NetMessageDataType.UnKnow;

        /// <summary>
        /// 网络数据包
        /// </summary>
        private byte[] m_NetDataPack;

        /// <summary>
        /// 消息数据
        /// </summary>
        private byte[] m_Data;

        /// <summary>
        /// 远程主机名
        /// </summary>
        private string m_RemoteHostName = string.Empty;

        /// <summary>
        /// 远程主机IP
        /// </summary>
        private string m_RemoteIP = string.Empty;


        ///<summary>
        ///套接字信息
        /// 用于多线程网络通讯信息类
        ///</summary>
        ///<value></value>
        private ISocketInfo m_SocketInfo;

        /// <summary>
        /// 远程终结点
        /// </summary>
        private IPEndPoint m_RemoteEP;

        /// <summary>
        /// 命令索引
        /// </summary>
        private int m_CommandIndex;

        /// <summary>
        /// 参数
        /// </summary>
        private object[] m_Params;
        #endregion

        ///<summary>
        ///返回表示当前对象的字符串
        ///</summary>
        ///<returns>
        ///消息
        ///</returns>
        public override string ToString()
        {
            // Unlike Message, this decodes Data whatever the data type is, so it also renders
            // bytes that were assigned directly.
            return StringHelper.ToString(this.Data); 
        }

        public System.Net.IPEndPoint RemoteEP
        {
            get { return m_RemoteEP; }
            set { m_RemoteEP = value; }
        }
    }
}
