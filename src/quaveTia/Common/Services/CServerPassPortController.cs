/*
 * Issues, checks and releases server-side passports that are held only in memory. The controller
 * keeps a machine table, with one row per account, app, process, machine and domain, and a thread
 * table keyed by ticket, whose rows point to a machine row through m_parent_id. GenericPassport
 * finds or adds both rows, gives the thread a GUID ticket and returns a serialized one-row
 * passport. VerifyPassport looks the ticket up, compares identity fields and, on success, replaces
 * the ticket on both sides. FreePassport removes thread and machine rows, and
 * CServerPassPortManager runs every call on one lazily created controller under one lock.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.EnterpriseServices;

using quaveTia.Common;
using quaveTia.Common.Data;


namespace quaveTia.Common.Services
{
    /// <summary>
    /// 服务器端passport管理器
    /// </summary>
    internal class CServerPassPortController : CBaseManager
    {
        /// <summary>
        /// 机器终端表
        /// </summary>
        private ExDataTable m_UserMachineTable = new ExDataTable("T_PassportMachine");
        /// <summary>
        /// 线程表
        /// </summary>
        private ExDataTable m_ThreadTable = new ExDataTable("T_PassportMachineThread");
        /// <summary>
        /// 用户passport表
        /// </summary>
        private ExDataTable m_UserPassportTable = new ExDataTable("T_Passport");

        /// <summary>
        /// 构造函数
        /// </summary>
        public CServerPassPortController()
        {
            // Schemas are built once per controller. Each Create method clears rows and columns
            // first, so running it again rebuilds an empty table.
            Init();
        }
        /// <summary>
        /// 数据表初始化
        /// </summary>
        private void Init()
        {
            //建立User表结构
            CreateUserTableSchema();
            //创建机器终端表结构
            CreateMachineTableSchema();
            //创建线程表结构
            CreateUserThreadTableSchema();

            CreateUserPassportTableSchema();
        }
        /// <summary>
        /// 创建客户端权限表结构
        /// </summary>
        private void CreateUserTableSchema()
        {

        }
        /// <summary>
        /// 创建机器终端表结构
        /// </summary>
        private void CreateMachineTableSchema()
        {
            // m_id is the value that thread rows store in m_parent_id. It is not declared as a
            // primary key, so machine rows are found through Select filters.
            m_UserMachineTable.Clear();
            m_UserMachineTable.Columns.Clear();
            //客户端序列号
            m_UserMachineTable.Columns.Add("m_id", typeof(long));
            m_UserMachineTable.Columns.Add("m_accounts", typeof(String));
            m_UserMachineTable.Columns.Add("m_server_ip", typeof(String));
            m_UserMachineTable.Columns.Add("m_app_id", typeof(String));
            //客户端进程ID
            m_UserMachineTable.Columns.Add("m_process_id", typeof(String));
            //客户端机器序列号
            m_UserMachineTable.Columns.Add("m_machineid", typeof(String));
            //会议ID
            m_UserMachineTable.Columns.Add("m_domainid", typeof(int));
        }
        /// <summary>
        /// 创建线程表结构
        /// </summary>
        private void CreateUserThreadTableSchema()
        {
            m_ThreadTable.Clear();
            // The primary key is removed before Columns.Clear because DataTable refuses to remove
            // a column that belongs to its primary key.
            m_ThreadTable.PrimaryKey = null;
            m_ThreadTable.Columns.Clear();
            m_ThreadTable.Columns.Add("m_id", typeof(long));
            //父行ID
            m_ThreadTable.Columns.Add("m_parent_id", typeof(String));
            //线程ID
            m_ThreadTable.Columns.Add("m_threadid", typeof(int));
            //票证
            m_ThreadTable.Columns.Add("m_ticket", typeof(String));
            m_ThreadTable.Columns.Add("m_user_id", typeof(String));
            // Making m_ticket the primary key lets Rows.Find resolve a ticket directly, and it
            // makes the table reject a second row with the same ticket.
            m_ThreadTable.PrimaryKey = new DataColumn[] { m_ThreadTable.Columns["m_ticket"] };
        }

        /// <summary>
        /// 建立用户passport表结构
        /// </summary>
        private void CreateUserPassportTableSchema()
        {
            // This table is the template that CreateUserPassport fills and serializes. Its single
            // row combines the machine fields with user ID, thread ID and ticket.
            m_UserPassportTable.Clear();
            m_UserPassportTable.Columns.Clear();
            m_UserPassportTable.Columns.Add("m_accounts", typeof(String));
            m_UserPassportTable.Columns.Add("m_server_ip", typeof(String));
            m_UserPassportTable.Columns.Add("m_user_id", typeof(String));
            m_UserPassportTable.Columns.Add("m_app_id", typeof(String));
            //客户端进程ID
            m_UserPassportTable.Columns.Add("m_process_id", typeof(String));
            //客户端机器序列号
            m_UserPassportTable.Columns.Add("m_machineid", typeof(String));
            //会议ID
            m_UserPassportTable.Columns.Add("m_domainid", typeof(int));
            m_UserPassportTable.Columns.Add("m_threadid", typeof(int));
            m_UserPassportTable.Columns.Add("m_ticket", typeof(String));
        }

        /// <summary>
        /// 创建凭证
        /// </summary>
        /// <returns></returns>
        private String CreateTicket()
        {
            // Format N writes the GUID as 32 hexadecimal digits without hyphens, and that text
            // becomes the ticket.
            String s = Guid.NewGuid().ToString("N");
            return s;
        }
        /// <summary>
        /// 转义筛选表达式中的字符串值
        /// </summary>
        private static String EscapeFilterValue(Object AValue)
        {
            // Doubles single quotes so a value can sit inside a quoted DataTable.Select literal;
            // for example, O'Neil becomes O''Neil. The domain ID is placed unquoted and does not
            // pass through here.
            return Convert.ToString(AValue).Replace("'", "''");
        }
        /// <summary>
        /// 释放PassPort中的线程
        /// </summary>
        public void FreePassport(CUserPassport AUserPassport)
        {
            // The machine row is matched on account, app, process, machine and domain, but not on
            // server IP. A passport with no matching machine row changes nothing.
            DataRow[] rows = m_UserMachineTable.Select(String.Format("({0}='{1}') and ({2}='{3}') and ({4}='{5}') and ({6} = '{7}') and ({8} = {9})", "m_accounts", EscapeFilterValue(AUserPassport.Accounts), "m_app_id", EscapeFilterValue(AUserPassport.AppID), "m_process_id", EscapeFilterValue(AUserPassport.ProcessID), "m_machineid", EscapeFilterValue(AUserPassport.MachineID), "m_domainid", AUserPassport.DomainID));            

            long nID = 0;
            if (rows.Length > 0)
            {
                DataRow row = rows[0];
                // The machine m_id is compared as a quoted literal because the thread table stores
                // m_parent_id as a string.
                nID = ExConvert.ToInt32(row["m_id"]);
                DataRow[] trows = m_ThreadTable.Select(String.Format("({0}='{1}') and ({2}='{3}')", "m_parent_id", nID, "m_threadid", EscapeFilterValue(AUserPassport.ThreadID)));
                // The machine row is deleted when no other thread row of this parent remains.
                // Only the first matching thread row is deleted.
                if (m_ThreadTable.Select(String.Format("({0}='{1}')", "m_parent_id", nID)).Length <= Math.Min(trows.Length, 1))
                {
                    // Example: with thread rows for threads 7 and 9 under this parent, releasing
                    // thread 7 counts 2, which exceeds 1, so the machine row stays. With only
                    // thread 7 left, 1 ≤ 1 and the machine row goes. With no thread rows at all, 0
                    // ≤ 0 also removes it.
                    row.Delete();
                }
                if (trows.Length > 0)
                {
                    trows[0].Delete();
                }
                // Deleted rows stay in the tables, marked, until these AcceptChanges calls remove
                // them.
                m_UserMachineTable.AcceptChanges();
                m_ThreadTable.AcceptChanges();
            }
        }

        /// <summary>
        /// 设置用户PassPort
        /// </summary>
        /// <param name="AUserPassport"></param>
        /// <param name="AServerPassport"></param>
        /// <param name="AErrorObj"></param>
        /// <returns></returns>
        private bool SetUserPassport(ExDataTable AUserPassport, DataRow AServerPassport, ref IErrorMsg AErrorObj)
        {
            bool Result = false;
            try
            {
                // Every successful verification generates a new ticket and writes it both to the
                // client passport row and to the server thread row. Because m_ticket is the thread
                // table's primary key, the old ticket no longer resolves afterwards, so only the
                // passport returned by the latest call verifies again.
                String sTicket = CreateTicket();
                AUserPassport.Rows[0]["m_ticket"] = sTicket;
                AUserPassport.AcceptChanges();

                AServerPassport["m_ticket"] = sTicket;
                AServerPassport.AcceptChanges();
                Result = true;
            }
            catch (Exception ex)
            {
                // Any exception is recorded in AErrorObj and reported through ErrorTransact, and
                // the result stays false.
                m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", ex.Message, ex, ref AErrorObj);
                ErrorTransact(ex.Message);
            }
            return Result;
        }


        /// <summary>
        /// 验证passpore
        /// </summary>
        /// <param name="AUserPassport"></param>
        /// <returns></returns>
        public bool VerifyPassport(ref ExDataTable AUserPassport, ref IErrorMsg AErrorObj)
        {
            bool Result = false;
            try
            {
                // A null or empty passport table returns false without recording an error.
                if (AUserPassport != null && AUserPassport.Rows.Count > 0)
                {
                    DataRow row = AUserPassport.Rows[0];
                    String Accounts = row["m_accounts"].ToString();
                    String ticket = row["m_ticket"].ToString();
                    // An empty ticket is rejected before any lookup and reported as
                    // Error_VerifyPassport.
                    if (String.IsNullOrEmpty(ticket))
                    {
                        m_ErrorManager.SetDynamicErrorMsgEntity("Error_VerifyPassport", String.Concat(Accounts, "  " + "passport is invalidation."), null, ref AErrorObj);
                        ErrorTransact(AErrorObj);
                        return Result;
                    }
                    // The lookup uses the ticket. The identity fields of the client row are then
                    // compared with the server rows.
                    DataRow drow = CheckPassport(AUserPassport, ticket, ref AErrorObj);
                    if (drow != null)
                    {
                        Result = SetUserPassport(AUserPassport, drow, ref AErrorObj);
                    }
                    else
                    {
                        // An unknown ticket and a ticket whose identity fields differ both end
                        // here with the same generic message.
                        m_ErrorManager.SetDynamicErrorMsgEntity("Error_VerifyPassport", "Passport verify fail.", null, ref AErrorObj);
                    }
                }
            }
            catch (Exception ex)
            {
                m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", ex.Message, ex, ref AErrorObj);
                ErrorTransact(ex.Message);
            }
            return Result;
        }
        /// <summary>
        /// 验证票证是否存在
        /// </summary>
        /// <param name="APassport">"用户passPort</param>
        /// <param name="ATicket">密钥</param>
        /// <returns></returns>
        private DataRow CheckPassport(ExDataTable APassport, String ATicket, ref IErrorMsg AErrorObj)
        {
            DataRow Result = null;
            try
            {
                // Find searches the m_ticket primary key. A found row is dropped when the client
                // fields disagree with the server records, so the caller gets null for both an
                // unknown ticket and a mismatch.
                Result = m_ThreadTable.Rows.Find(ATicket);
                if (Result != null && !MatchesPassport(APassport.Rows[0], Result))
                {
                    Result = null;
                }
            }
            catch (Exception ex)
            {
                m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", ex.Message, ex, ref AErrorObj);
                ErrorTransact(ex.Message);
            }
            return Result;
        }
        /// <summary>
        /// 比较客户端passport与服务器端记录
        /// </summary>
        private bool MatchesPassport(DataRow AClientRow, DataRow AThreadRow)
        {
            // The parent machine row is found by numeric m_id, and without it the passport cannot
            // match. Account, app, process, machine and domain are compared against the machine
            // row, and thread ID and user ID against the thread row; server IP is not compared.
            // Example: the right ticket but a different m_process_id gives false.
            DataRow[] rows = m_UserMachineTable.Select(String.Format("{0} = {1}", "m_id", AThreadRow["m_parent_id"]));
            if (rows.Length == 0)
            {
                return false;
            }
            DataRow mrow = rows[0];
            return mrow["m_accounts"].ToString() == AClientRow["m_accounts"].ToString()
                && mrow["m_app_id"].ToString() == AClientRow["m_app_id"].ToString()
                && mrow["m_process_id"].ToString() == AClientRow["m_process_id"].ToString()
                && mrow["m_machineid"].ToString() == AClientRow["m_machineid"].ToString()
                && ExConvert.ToInt32(mrow["m_domainid"]) == ExConvert.ToInt32(AClientRow["m_domainid"])
                && ExConvert.ToInt32(AThreadRow["m_threadid"]) == ExConvert.ToInt32(AClientRow["m_threadid"])
                && AThreadRow["m_user_id"].ToString() == AClientRow["m_user_id"].ToString();
        }
        /// <summary>
        /// 生产PassPort
        /// </summary>
        /// <param name="AAccountCode"></param>
        /// <param name="AUserID"></param>
        /// <param name="AUserData"></param>
        /// <param name="AErrorObj"></param>
        /// <returns></returns>
        public Byte[] GenericPassport(String AAccountCode, String AUserID, ExDataTable AUserData, ref IErrorMsg AErrorObj)
        {
            Byte[] Result = null;
            ExDataTable m_UserPassportTable = new ExDataTable("T_Passport");
            try
            {
                {
                    // Only the first row of AUserData is read. A table without rows throws here,
                    // which ends in the catch with a null result.
                    DataRow Row = AUserData.Rows[0];
                    String AppID = Row["m_app_id"].ToString();
                    String UserServerIP = Row["m_server_ip"].ToString();
                    String ProcessID = Row["m_process_id"].ToString();
                    String MachineID = Row["m_machineid"].ToString();
                    int DomainID = ExConvert.ToInt32(Row["m_domainid"]);
                    int ThreadID = ExConvert.ToInt32(Row["m_threadid"]);

                    // CreateServerTicket leaves the thread row holding the new ticket, so Find
                    // retrieves that row here to stamp the user ID that MatchesPassport later
                    // compares. The AcceptChanges also commits a ticket overwritten on an existing
                    // thread row.
                    String Ticket = CreateServerTicket(AAccountCode, UserServerIP, AppID, ProcessID, MachineID, DomainID, ThreadID);
                    m_ThreadTable.Rows.Find(Ticket)["m_user_id"] = AUserID;
                    m_ThreadTable.AcceptChanges();
                    // The returned bytes are the serialized one-row passport whose fields
                    // VerifyPassport later checks.
                    Result = CreateUserPassport(AAccountCode, UserServerIP, AUserID, AppID, ProcessID, MachineID, DomainID, ThreadID, Ticket);
                }
            }
            catch (Exception ex)
            {
                m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", ex.Message, ex, ref AErrorObj);
                ErrorTransact(AErrorObj);
            }
            return Result;
        }
        /// <summary>
        /// 创建服务器票证
        /// </summary>
        /// <param name="AccountsCode"></param>
        /// <param name="AAppID"></param>
        /// <param name="AProcessID"></param>
        /// <param name="AMachineID"></param>
        /// <param name="ADomainID"></param>
        /// <param name="AThreadID"></param>
        private String CreateServerTicket(String AccountsCode, String AServerIP, String AAppID, String AProcessID, String AMachineID, int ADomainID, int AThreadID)
        {
            // An existing machine row is reused when account, app, process, machine and domain all
            // match. The server IP is stored only when the row is first added.
            DataRow[] rows = m_UserMachineTable.Select(String.Format("({0}='{1}') and ({2}='{3}') and ({4}='{5}') and ({6} = '{7}') and ({8} = {9})", "m_accounts", EscapeFilterValue(AccountsCode), "m_app_id", EscapeFilterValue(AAppID), "m_process_id", EscapeFilterValue(AProcessID), "m_machineid", EscapeFilterValue(AMachineID), "m_domainid", ADomainID));            
            long nID = 0;
            if (rows.Length > 0)
            {
                nID = ExConvert.ToInt32(rows[0]["m_id"]);

            }
            else
            {
                // New machine rows take their m_id from GetNewID and are committed at once.
                DataRow row = m_UserMachineTable.NewRow();
                nID = m_UserMachineTable.GetNewID("m_id");
                row["m_id"] = nID;
                row["m_accounts"] = AccountsCode;
                row["m_server_ip"] = AServerIP;
                row["m_app_id"] = AAppID;

                //客户端进程ID
                row["m_process_id"] = AProcessID;
                //客户端机器序列号
                row["m_machineid"] = AMachineID;
                //会议ID
                row["m_domainid"] = ADomainID;
                m_UserMachineTable.Rows.Add(row);
                m_UserMachineTable.AcceptChanges();
            }
            // Every call issues a fresh ticket. An existing thread row with the same parent and
            // thread ID just gets the new ticket, while otherwise a new thread row is added
            // without a user ID. Example: two calls for thread 7 on the same machine leave one
            // thread row holding only the second ticket.
            String sTicket = CreateTicket();
            rows = m_ThreadTable.Select(String.Format("({0}='{1}') and ({2}='{3}')",
                                            "m_parent_id", nID, "m_threadid", AThreadID));
            if (rows.Length > 0)
            {
                //票证可以更新，也有会覆盖前一个票证，可能有伪造问题，暂时使用更新票证方式
                rows[0]["m_ticket"] = sTicket;
            }
            else
            {
                DataRow trow = m_ThreadTable.NewRow();
                trow["m_id"] = m_ThreadTable.GetNewID("m_id");
                trow["m_parent_id"] = nID;
                trow["m_threadid"] = AThreadID;
                trow["m_ticket"] = sTicket;
                m_ThreadTable.Rows.Add(trow);
                m_ThreadTable.AcceptChanges();
            }
            return sTicket;
        }
        /// <summary>
        /// 创建用户passport
        /// </summary>
        /// <param name="AccountsCode"></param>
        /// <param name="AAppID"></param>
        /// <param name="AProcessID"></param>
        /// <param name="AMachineID"></param>
        /// <param name="ADomainID"></param>
        /// <param name="AThreadID"></param>
        /// <param name="ATicket"></param>
        /// <returns></returns>
        private byte[] CreateUserPassport(String AccountsCode, String AServerIP, String AUserID, String AAppID, String AProcessID, String AMachineID, int ADomainID, int AThreadID, String ATicket)
        {
            byte[] Result = null;
            // The shared field table is cleared before and after use. It therefore holds exactly
            // the one new row while Vdata serializes it, and no row between calls.
            m_UserPassportTable.Clear();
            DataRow nrow = m_UserPassportTable.NewRow();
            nrow["m_accounts"] = AccountsCode;
            nrow["m_server_ip"] = AServerIP;
            nrow["m_user_id"] = AUserID;
            nrow["m_app_id"] = AAppID;

            //客户端进程ID
            nrow["m_process_id"] = AProcessID;
            //客户端机器序列号
            nrow["m_machineid"] = AMachineID;
            //会议ID
            nrow["m_domainid"] = ADomainID;
            nrow["m_threadid"] = AThreadID;
            nrow["m_ticket"] = ATicket;
            m_UserPassportTable.Rows.Add(nrow);
            m_UserPassportTable.AcceptChanges();
            Result = m_UserPassportTable.Vdata;
            m_UserPassportTable.Clear();
            return Result;
        }
    }

    /// <summary>
    /// 服务器端通行证控制器
    /// </summary>
    public static class CServerPassPortManager
    {
        /// <summary>
        /// m_Object guards both the lazy creation of the controller and every public call, so the
        /// in-memory tables are used by one thread at a time. Monitor locks are re-entrant, so the
        /// nested locks taken inside a locked call do not block.
        /// </summary>
        private static readonly Object m_Object = new Object();
        private static CServerPassPortController m_Controller = null;
        /// <summary>
        /// This shared error object is used only by the byte-array VerifyPassport, which serializes
        /// and clears it on every call.
        /// </summary>
        private static IErrorMsg m_ErrorObj = new CErrorMsg();
        private static ErrorManagerHelper m_ErrorManager = new ErrorManagerHelper();
        /// <summary>
        /// 控制器
        /// </summary>
        private static CServerPassPortController Controller
        {
            get
            {
                // The controller is built on first use and then reused by every later call, so all
                // passports live in that one instance.
                lock (m_Object)
                {
                    if (m_Controller == null)
                    {
                        m_Controller = new CServerPassPortController();
                    }
                    return m_Controller;
                }
            }
        }
        /// <summary>
        /// 验证passport是否正确 
        /// </summary>
        /// <param name="APassport">用户passport</param>
        /// <returns></returns>
        private static bool VerifyPassport(ref ExDataTable APassport, ref IErrorMsg AErrorObj)
        {
            lock (m_Object)
            {
                return Controller.VerifyPassport(ref APassport, ref AErrorObj); 
            }
        }

        /// <summary>
        /// 验证passport是否正确 
        /// </summary>
        /// <param name="APassport">用户passport</param>
        /// <returns></returns>
        public static bool VerifyPassport(ref byte[] AUserPassport, out byte[] AErrorData)
        {
            lock (m_Object)
            {
                bool Result = false;
                AErrorData = null;
                try
                {
                    ExDataTable Table = new ExDataTable();
                    // The bytes are loaded into a fresh table. The caller's array is replaced only
                    // on success, so a failed call leaves it as it was.
                    Table.Vdata = AUserPassport;

                    Result = VerifyPassport(ref Table, ref m_ErrorObj);
                    if (Result)
                    {
                        AUserPassport = Table.Vdata;
                    }
                }
                catch (Exception ex)
                {
                    m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", ex.Message, ex, ref m_ErrorObj);
                }
                finally
                {
                    // Whatever happened, the collected errors are serialized into AErrorData, and
                    // the shared object is cleared so the next call starts empty.
                    AErrorData = CCommonOperation.SerializeErrorObj(m_ErrorObj);
                    m_ErrorManager.ClearAllError(ref m_ErrorObj);
                }
                return Result;
            }
        }
        /// <summary>
        /// 生产服务器端passport
        /// </summary>
        /// <param name="AAccountCode"></param>
        /// <param name="AUserID"></param>
        /// <param name="AUserData"></param>
        /// <param name="AErrorObj"></param>
        /// <returns></returns>
        public static Byte[] GenericPassport(String AAccountCode, String AUserID, ExDataTable AUserData, ref IErrorMsg AErrorObj)
        {
            lock (m_Object)
            {
                return Controller.GenericPassport(AAccountCode, AUserID, AUserData, ref AErrorObj);
            }
        }
        /// <summary>
        /// 释放用户passport
        /// </summary>
        /// <param name="AUserPassport"></param>
        public static void FreePassport(CUserPassport AUserPassport)
        {
            lock (m_Object)
            {
                Controller.FreePassport(AUserPassport);
            }
        }
    }
}
