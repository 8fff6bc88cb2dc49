/*
 * Entity describing a server endpoint: type, host name, IP, protocol, port, URL and description.
 * RowToObject fills it from a DataRow. The text fields start as empty strings and HostType starts
 * as ServerType.UnKnow.
 */
using System;

namespace quaveTia.Common
{
    /// <summary>
    /// 服务器的服务端点配置
    /// </summary>
    [Serializable]
    public class CServerInfo : CBaseEntity
    {
        private ServerType m_HostType = ServerType.UnKnow;
        /// <summary>
        /// 类别
        /// </summary>
        public ServerType HostType
        {
            get { return m_HostType; }
            set { m_HostType = value; }
        }

        private string m_HostName = string.Empty;
        /// <summary>
        /// 主机名称
        /// </summary>
        public string HostName
        {
            get { return m_HostName; }
            set { m_HostName = value; }
        }

        private string m_IP = string.Empty;
        /// <summary>
        /// IP
        /// </summary>
        public string IP
        {
            get { return m_IP; }
            set { m_IP = value; }
        }

        private string m_Protocol = string.Empty;
        /// <summary>
        /// 协议
        /// </summary>
        public string Protocol
        {
            get { return m_Protocol; }
            set { m_Protocol = value; }
        }

        private string m_Port = string.Empty;
        /// <summary>
        /// 端口
        /// </summary>
        public string Port
        {
            get { return m_Port; }
            set { m_Port = value; }
        }

        private string m_URL = string.Empty;
        /// <summary>
        /// URL
        /// </summary>
        public string URL
        {
            get { return m_URL; }
            set { m_URL = value; }
        }

        private string m_Description = string.Empty;
        /// <summary>
        /// 服务器信息
        /// </summary>
        public string Description
        {
            get { return m_Description; }
            set { m_Description = value; }
        }

        public CServerInfo()
        {
        }
           
        /// <summary>
        /// HostName, IP, Protocol and Port are each copied only when the cell is neither DBNull nor
        /// blank after trimming. Otherwise the field keeps its earlier value, so a Port cell of "
        /// " leaves m_Port unchanged. This method does not read HostType or Description from the
        /// row.
        /// </summary>
        public override bool RowToObject(System.Data.DataRow AdrCurr)
        {
            bool retn = false;
            System.Data.DataRow theRow = AdrCurr;
            // Reading a column by name throws ArgumentException when the row's table has no such
            // column, so the row must carry all four of these columns.
            string strTemp = Convert.IsDBNull(theRow["HostName"]) ? String.Empty : theRow["HostName"].ToString();
            if (!strTemp.Trim().Equals(String.Empty))
            {
                m_HostName = strTemp;
            }
            strTemp = Convert.IsDBNull(theRow["IP"]) ? String.Empty : theRow["IP"].ToString();
            if (!strTemp.Trim().Equals(String.Empty))
            {
                m_IP = strTemp;
            }
            strTemp = Convert.IsDBNull(theRow["Protocol"]) ? String.Empty : theRow["Protocol"].ToString();
            if (!strTemp.Trim().Equals(String.Empty))
            {
                m_Protocol = strTemp;
            }
            strTemp = Convert.IsDBNull(theRow["Port"]) ? String.Empty : theRow["Port"].ToString();
            if (!strTemp.Trim().Equals(String.Empty))
            {
                m_Port = strTemp;
            }
            // The Uri column is read only from rows with exactly five values. A row of any other
            // width clears m_URL, so a four-column row leaves URL empty.
            if (AdrCurr.ItemArray.Length == 5)
            {
                strTemp = Convert.IsDBNull(theRow["Uri"]) ? String.Empty : theRow["Uri"].ToString();
                if (!strTemp.Trim().Equals(String.Empty))
                {
                    m_URL = strTemp;
                }
            }
            else
            {
                m_URL = string.Empty;
            }
            return retn;
        }
    }
}
