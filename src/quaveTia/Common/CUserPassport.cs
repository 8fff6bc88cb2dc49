/*
 * Holds the session values unpacked from a serialized user passport: account, user, application,
 * process, server address, machine, domain and thread identifiers, and a ticket. The two static
 * readers load the passport bytes into one shared ExDataTable, read columns from its first row and
 * then clear it. A lock on a private static object serializes them, because every call reuses that
 * table. GetPassport builds a full CUserPassport, while GetUserAccounts returns only the account
 * column.
 */
using System;
using System.Data;
using System.Security;
using System.Management;
using quaveTia.Common.Data;

namespace quaveTia.Common
{
    /// <summary>
    /// 返回用户登录注册包信息
    /// 使用终端的机器码（用于计算点数）
    /// </summary>
    [Serializable]
    public class CUserPassport
    {
        #region 成员变量

        /// <summary>
        /// 应用程序域
        /// </summary>
        public int DomainID = 0;

        /// <summary>
        /// 线程
        /// </summary>
        public int ThreadID = 0;

        /// <summary>
        /// 帐号
        /// </summary>
        public string Accounts=string.Empty;

        /// <summary>
        /// 服务器IP
        /// </summary>
        public string ServerIP=string.Empty;

        /// <summary>
        /// 进程ID
        /// </summary>
        public string ProcessID=string.Empty;

        /// <summary>
        /// 机器ID
        /// </summary>
        public string MachineID=string.Empty;
        
        /// <summary>
        /// 程序ID
        /// </summary>
        public string AppID=string.Empty;

        /// <summary>
        ///用户ID
        /// </summary>
        public string UserID=string.Empty;

        /// <summary>
        /// 票
        /// </summary>
        public string Ticket=string.Empty;

        /// <summary>
        /// 锁对象
        /// </summary>
        private static readonly object m_Object = new object();

        /// <summary>
        /// 口令数据表 
        /// </summary>
        private static ExDataTable m_PassportTable = new ExDataTable();

        #endregion

        #region 构造方法

        /// <summary>
        /// 构造实例
        /// </summary>
        public CUserPassport()
        {

        }

        #endregion

        #region 静态方法

        /// <summary>
        /// 根据验证码，获取当前用户会话状态数据对象
        /// 并将解析后的对象赋值给会话相关的变量
        /// </summary>
        /// <returns>会话状态数据对象</returns>
        public static CUserPassport GetPassport(byte[] AUserPassport)
        {
            CUserPassport lRetValue = null;

            // Loading and reading must happen under the same lock, since another thread assigning
            // Vdata in between would replace the rows this call is reading.
            lock (m_Object)
            {
                if (AUserPassport != null)
                {
                    // The rows are read right after Vdata is assigned, and both readers expect the
                    // same column names.
                    m_PassportTable.Vdata = AUserPassport;
                    // Null input, or bytes that yield no rows, makes the method return null; the
                    // table is cleared only after a row has been read.
                    if (m_PassportTable.Rows.Count > 0)
                    {
                        DataRow lRow = m_PassportTable.Rows[0];
                        lRetValue = new CUserPassport();
                        lRetValue.Accounts = lRow["m_accounts"].ToString();
                        lRetValue.UserID = lRow["m_user_id"].ToString();
                        lRetValue.AppID = lRow["m_app_id"].ToString();
                        lRetValue.ProcessID = lRow["m_process_id"].ToString();
                        lRetValue.ServerIP = lRow["m_server_ip"].ToString();
                        lRetValue.MachineID = lRow["m_machineid"].ToString();
                        // Domain and thread columns are converted through ExConvert.ToInt32; every
                        // other column is taken as its ToString text.
                        lRetValue.DomainID = ExConvert.ToInt32(lRow["m_domainid"]);
                        lRetValue.ThreadID = ExConvert.ToInt32(lRow["m_threadid"]);
                        lRetValue.Ticket = lRow["m_ticket"].ToString();
                        m_PassportTable.Clear();
                    }
                }
            }
            return lRetValue;
        }

        /// <summary>
        /// 获取用户账号
        /// </summary>
        /// <param name="AUserPassport"></param>
        /// <returns></returns>
        public static string GetUserAccounts(byte[] AUserPassport)
        {
            string lRetValue = string.Empty;

            lock (m_Object)
            {
                if (AUserPassport != null)
                {
                    m_PassportTable.Vdata = AUserPassport;
                    if (m_PassportTable.Rows.Count > 0)
                    {
                        DataRow lRow = m_PassportTable.Rows[0];
                        // Null input or an empty table gives an empty string rather than null,
                        // unlike GetPassport.
                        lRetValue = lRow["m_accounts"].ToString();
                        m_PassportTable.Clear();
                    }
                }
            }
            return lRetValue;
        }

        #endregion
    }
}
