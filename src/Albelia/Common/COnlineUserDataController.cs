/*
 * Keeps the list of logged-in users in an in-memory table keyed by application ID and login name,
 * and enforces seat limits read from the caller's license table, counted separately for each
 * connection kind. Init must run first: it stores the data source and builds the table, and every
 * other member reads or changes that table. RegistOnlineUser checks presence with IsUserOnline. It
 * then either adds a row through _AddOnlineUser, which first asks _IsEnableRegister whether a seat
 * is free, or decides whether an already-present user may log in again. UnRegisterOnlineUser
 * removes rows only on an exact match, and TrimData empties the table.
 */
using System;
using System.Data;
using quaveTia.Common;
using quaveTia.Common.Data;

namespace Albelia.Common
{
    /// <summary>
    /// 数据交互 在线用户数据集操作 类
    /// </summary>
    class COnlineUserDataController : CBaseDBManager, IOnlineUserDataSvc
    {
        /// <summary>
        /// 在线用户表
        /// </summary>
        private ExDataTable m_OnlineUserTable;
        
		/// <summary>
		/// 构造函数
		/// </summary>
		public COnlineUserDataController( )
		{
		}
        
        #region private function

        /// <summary>
        /// 初始化在线用户表
        /// </summary>
        private ExDataTable GetOnlineUserTableSchema()
        {
            // Builds an empty table whose columns match what _AddOnlineUser writes; the column
            // names come from TOnlineUser and are the only names the Select filters in this class
            // use.
            ExDataTable lReturnValue = new ExDataTable();
            lReturnValue.TableName = TOnlineUser.TableName;
            lReturnValue.Columns.Add(TOnlineUser.AppID, typeof(string));
            lReturnValue.Columns.Add(TOnlineUser.AppName_EN, typeof(string));
            lReturnValue.Columns.Add(TOnlineUser.LoginName, typeof(string));
            lReturnValue.Columns.Add(TOnlineUser.AccountCode, typeof(string));
            lReturnValue.Columns.Add(TOnlineUser.UserIP, typeof(string));
            lReturnValue.Columns.Add(TOnlineUser.LoginServer, typeof(string));
            // IsLanUser is typed bool so that the filters "m_is_lan_user = true" and
            // "m_is_lan_user = false" in _IsEnableRegister compare booleans.
            lReturnValue.Columns.Add(TOnlineUser.IsLanUser, typeof(bool));
            lReturnValue.Columns.Add(TOnlineUser.LoginDate, typeof(DateTime));

            // The pair passed to SetPrimaryKey is what Rows.Contains in IsUserOnline and Rows.Find
            // in RegistOnlineUser look up, in this order: AppID first, then LoginName.
            base.SetPrimaryKey(lReturnValue, TOnlineUser.AppID, TOnlineUser.LoginName);
            return lReturnValue;
        }

        /// <summary>
        /// 转义筛选表达式中的字符串值
        /// </summary>
        /// <param name="AValue">字符串值</param>
        /// <returns>转义后的字符串值</returns>
        private static string EscapeFilterValue(string AValue)
        {
            // Doubles each single quote so the value can sit inside a quoted literal of a
            // DataTable.Select expression; for example a'b becomes a''b, giving m_app_id = 'a''b'.
            // A null value becomes an empty string, so the filter then matches only rows holding
            // an empty string.
            return AValue == null ? string.Empty : AValue.Replace("'", "''");
        }
        
        /// <summary>
        /// 往在线用户表中新增一行记录
        /// </summary>
        /// <param name="ALoginInfo">登录信息</param>
        /// <returns>是否操作成功</returns>
        private bool _AddOnlineUser(SFactoryUserLoginInfo ALoginInfo, out string AMessage)
        {
            // A row is added only when the seat check passes; otherwise the result stays false and
            // AMessage carries whatever _IsEnableRegister set.
            bool lReturnValue = false;
            
            if (_IsEnableRegister(ALoginInfo, out AMessage))
            {
                #region 初始化用户登录信息结构
                
                // RegistOnlineUser reaches this only after IsUserOnline found no row with the same
                // AppID and LoginName, so Rows.Add below does not meet an existing key.
                DataRow lRow = m_OnlineUserTable.NewRow();

                lRow[TOnlineUser.AppID] = ALoginInfo.AppID;
                lRow[TOnlineUser.AppName_EN] = ALoginInfo.AppName;
                lRow[TOnlineUser.LoginName] = ALoginInfo.LoginName;
                lRow[TOnlineUser.AccountCode] = ALoginInfo.AccountCode;
                lRow[TOnlineUser.UserIP] = ALoginInfo.IP;
                lRow[TOnlineUser.LoginServer] = ALoginInfo.LoginServer;
                // The LAN flag stored here is what _IsEnableRegister later filters on when it
                // counts seats for each connection kind.
                if (ALoginInfo.LoginServerKind == EServerKind.ServerKindLan)
                {
                    lRow[TOnlineUser.IsLanUser] = true;
                }
                else
                {
                    lRow[TOnlineUser.IsLanUser] = false;
                }
                lRow[TOnlineUser.LoginDate] = DateTime.Now;

                m_OnlineUserTable.Rows.Add(lRow);
                // Accepting right away leaves the new row Unchanged, so a later Delete in
                // UnRegisterOnlineUser followed by AcceptChanges removes it from the table
                // outright.
                m_OnlineUserTable.AcceptChanges();

                #endregion

                // m_IsOutputLog is set to true before each WriteErrorLog call in this class and is
                // never set back to false here.
                m_IsOutputLog = true;
                base.WriteErrorLog("_AddOnlineUser,在线用户数：" + m_OnlineUserTable.Rows.Count.ToString());

                lReturnValue = true;
            }
            return lReturnValue;
        }
        
        /// <summary>
        /// 判断系统当前在线用户数量是否允许新用户注册
        /// </summary>
        /// <param name="ALoginInfo">登录实体类</param>
        /// <returns>当前在线用户数量是否允许</returns>
        private bool _IsEnableRegister(SFactoryUserLoginInfo ALoginInfo, out string AMessage)
        {
            // Returns true when a new seat may be taken, and false with AMessage set when the
            // limit is reached. The admin login always passes, as does a login whose license table
            // is null or has no rows.
            bool lReturnValue = false;
            AMessage = string.Empty;
            int lUserLicense = 0;

            if (CCommonOperation.SameText(ALoginInfo.LoginName, "admin"))
            {
                lReturnValue = true;
            }
            else
            {
                DataTable lUserLicenses;

                lUserLicenses = ALoginInfo.UserLicensesTable;

                if (lUserLicenses == null || lUserLicenses.Rows.Count == 0)
                {
                    lReturnValue = true;
                }
                else
                {
                    // Only the first row of the license table is read.
                    DataRow lUserLicensesRow = lUserLicenses.Rows[0];
                    //计算许可帐号数量及是否控制许可帐号数量
                    String lIsEnabledControlUserAmountFN = string.Empty;
                    // Each connection kind has its own columns: LAN logins use m_5 as the control
                    // flag, m_3 as an override and m_6 as the limit; other logins use m_7, m_4 and
                    // m_8.
                    if (ALoginInfo.LoginServerKind == EServerKind.ServerKindLan)
                    {
                        lIsEnabledControlUserAmountFN = "m_5";
                        // When m_3 is true, false is written into m_5 of the caller's license row
                        // itself. The check below then passes, and the changed value stays in that
                        // table for anyone who reads it later.
                        if (ExConvert.ToBoolean(lUserLicensesRow["m_3"]))
                        {
                            lUserLicensesRow[lIsEnabledControlUserAmountFN] = false;
                        }
                        // The stored limit is converted to int and compared against the row count
                        // below.
                        lUserLicense = ExConvert.ToInt32(lUserLicensesRow["m_6"]);
                    }
                    else
                    {
                        lIsEnabledControlUserAmountFN = "m_7";
                        if (ExConvert.ToBoolean(lUserLicensesRow["m_4"]))
                        {
                            lUserLicensesRow[lIsEnabledControlUserAmountFN] = false;
                        }
                        lUserLicense = ExConvert.ToInt32(lUserLicensesRow["m_8"]);
                    }

                    // With the control flag false there is no seat limit, and the login passes.
                    if (!ExConvert.ToBoolean(lUserLicensesRow[lIsEnabledControlUserAmountFN]))
                    {
                        lReturnValue = true;
                    }
                    else
                    {
                        //计算在线人数的标准
                        string lFilter = string.Empty;
                        // Seats are counted by connection kind only, so LAN and non-LAN logins
                        // fill separate limits, and rows of every AppID are counted together.
                        if (ALoginInfo.LoginServerKind == EServerKind.ServerKindLan)
                        {
                            lFilter = string.Format("{0} = true",TOnlineUser.IsLanUser);
                        }
                        else
                        {
                            lFilter = string.Format("{0} = false", TOnlineUser.IsLanUser); 
                        }

                        DataRow[] lRows = m_OnlineUserTable.Select(lFilter);
                        // A seat is free only while the count is strictly below the limit. With
                        // m_6 = 5 and five LAN rows present, 5 < 5 is false and the login is
                        // refused; a limit of 0 refuses every login that reaches this point.
                        lReturnValue = (lRows.Length < lUserLicense);

                        if (!lReturnValue)
                        {
                            // The message reports the limit, which is 5 in the example above.
                            AMessage = string.Format(SServerMessage.UserAmountLimit, lUserLicense);
                        }
                    }
                }
            }

            return lReturnValue;
        }

        #endregion

        #region IOnlineUserDataManager 成员

        /// <summary>
        /// 初始化在线用户数据服务
        /// </summary>
        /// <param name="ADataSvc">数据源</param>
        public void Init(
            IDataAccess ADataSvc
            )
        {
            // Init must be called before any other member, because they all use m_OnlineUserTable,
            // which stays null until here.
            m_DataSvc = ADataSvc;

            // A second Init replaces the data source but keeps the existing table and its rows.
            if (m_OnlineUserTable == null)
            {
                m_OnlineUserTable = this.GetOnlineUserTableSchema();
            }
        }
        
        /// <summary>
        /// 查询系统在线用户总数
        /// </summary>
        /// <param name="AMessage">消息提示</param>
        /// <returns>系统在线用户总数</returns>
        public long QueryOnlineUserAmount(
            string AppID,
            out string AMessage)
        {
            // Counts rows of one application only, across both connection kinds; the message is
            // always empty.
            long lReturnValue = 0;
            AMessage = string.Empty;

            string lFilter = string.Format("{0} = '{1}'", TOnlineUser.AppID, EscapeFilterValue(AppID));
            DataRow[] lRows = m_OnlineUserTable.Select(lFilter);

            lReturnValue = lRows.Length;
            return lReturnValue;
        }
        
        /// <summary>
        /// 清除所有在线用户记录
        /// </summary>
        /// <param name="AMessage">提示消息</param>
        /// <returns>是否操作成功</returns>
        public bool TrimData( out string AMessage )
        {
            AMessage = string.Empty;

            // Clear removes the rows of every AppID at once, and the method reports success in
            // every case.
            m_OnlineUserTable.Clear();
            
            return true;
        }
        
        /// <summary>
        /// 获取用户列表
        /// </summary>
        /// <param name="AMessage">消息提示</param>
        /// <returns>用户列表</returns>
        public ExDataTable GetOnlineUser( out string AMessage )
        {
            AMessage = string.Empty;

            // The result is a new table filled from m_OnlineUserTable, so callers never hold the
            // live table that the other members change.
            ExDataTable lReturnValue = new ExDataTable();
            lReturnValue.CustomCopy(m_OnlineUserTable);//必须是副本

            m_IsOutputLog = true;
            base.WriteErrorLog("在线用户数：" + lReturnValue.Rows.Count.ToString());
            
            return lReturnValue;
        }

        /// <summary>
        /// 判断系统用户是否已在线
        /// </summary>
        /// <param name="ALoginInfo">登录实体类</param>
        /// <param name="AMessage">消息提示</param>
        /// <returns>系统用户是否已在线</returns>
        public bool IsUserOnline(
            SFactoryUserLoginInfo ALoginInfo,
            out string AMessage)
        {
            AMessage = string.Empty;

            // Only the key pair is compared here; IP and login server play no part in whether a
            // user counts as online.
            return m_OnlineUserTable.Rows.Contains(new object[] { ALoginInfo.AppID, ALoginInfo.LoginName });
        }

        /// <summary>
        /// 注册系统在线用户
        /// </summary>
        /// <param name="ALoginInfo">登录实体类</param>
        /// <param name="AMessage">消息提示</param>
        /// <returns>是否操作成功</returns>
        public bool RegistOnlineUser(
            SFactoryUserLoginInfo ALoginInfo,
            out string AMessage)
        {
            // Decides whether a login may be recorded as online. A new user gets a row if a seat
            // is free. A user already present may continue only as admin, when license flags allow
            // it, or when the same IP and login server registered before.
            bool lReturnValue = false;
            AMessage = string.Empty;

            // IsUserOnline resets AMessage to empty, so the message seen afterwards is the one set
            // by the branch taken.
            if (!this.IsUserOnline(ALoginInfo,out AMessage))
            {
                lReturnValue = _AddOnlineUser(ALoginInfo, out AMessage);
            }
            else
            {
                if (CCommonOperation.SameText(ALoginInfo.LoginName, "admin"))
                {
                    // The admin login may log in again while already online, with no seat or
                    // address check.
                    lReturnValue = true;
                }
                else
                {
                    //判断是否有用户许可管理权限
                    DataTable lUserLicenses = ALoginInfo.UserLicensesTable;
                    if (lUserLicenses == null || lUserLicenses.Rows.Count == 0)
                    {
                        // Without a license row, a repeat login is accepted as is.
                        return true;//尚未登录或者在线用户数据表中尚未更新
                    }
                    else
                    {
                        DataRow lUserLicensesRow = lUserLicenses.Rows[0];
                        // For each connection kind, either of two license columns being true
                        // allows a repeat login: m_13 or m_15 for LAN, m_14 or m_16 otherwise.
                        // These columns differ from the seat columns read in _IsEnableRegister.
                        if (ALoginInfo.LoginServerKind == EServerKind.ServerKindLan)
                        {
                            if (ExConvert.ToBoolean(lUserLicensesRow["m_13"]))
                            {
                                return true;
                            }
                            if (ExConvert.ToBoolean(lUserLicensesRow["m_15"]))
                            {
                                return true;
                            }
                        }
                        else
                        {
                            if (ExConvert.ToBoolean(lUserLicensesRow["m_14"]))
                            {
                                return true;
                            }
                            if (ExConvert.ToBoolean(lUserLicensesRow["m_16"]))
                            {
                                return true;
                            }
                        }
                    }

                    // Find uses the same key as IsUserOnline, so the row found is the one that
                    // made the user count as online.
                    DataRow lPastRow = m_OnlineUserTable.Rows.Find(new object[] { ALoginInfo.AppID, ALoginInfo.LoginName });
                    if (lPastRow != null)
                    {
                        // A repeat login from the same IP and the same login server is treated as
                        // the same client and accepted; any other pair is refused with the
                        // UserReLogin message naming the login.
                        if (CCommonOperation.SameText(ALoginInfo.IP, lPastRow[TOnlineUser.UserIP].ToString())
                            && CCommonOperation.SameText(ALoginInfo.LoginServer, lPastRow[TOnlineUser.LoginServer].ToString()))
                        {
                            lReturnValue = true;
                        }
                        else
                        {
                            AMessage = String.Format(SServerMessage.UserReLogin, ALoginInfo.LoginName);
                        }
                    }
                }
            }

            return lReturnValue;
        }
        
        /// <summary>
        /// 反注册系统在线用户
        /// </summary>
        /// <param name="ALoginInfo">登录实体类</param>
        /// <param name="AMessage">消息提示</param>
        /// <returns>是否操作成功</returns>
        public bool UnRegisterOnlineUser(
            SFactoryUserLoginInfo ALoginInfo,
            out string AMessage)
        {
            bool lReturnValue = false;
            AMessage = string.Empty;

            // AppID, login name, IP and login server must all match, so a row registered from
            // another IP or server stays in the table; each value passes through EscapeFilterValue
            // before it goes into a quoted literal.
            String lFilter = "({0} = '{1}') and ({2} = '{3}') and ({4} = '{5}') and ({6} = '{7}')";
            lFilter = string.Format(lFilter,
                TOnlineUser.AppID, EscapeFilterValue(ALoginInfo.AppID),
                TOnlineUser.LoginName, EscapeFilterValue(ALoginInfo.LoginName),
                TOnlineUser.UserIP, EscapeFilterValue(ALoginInfo.IP),
                TOnlineUser.LoginServer, EscapeFilterValue(ALoginInfo.LoginServer));
            DataRow[] lDataRows = m_OnlineUserTable.Select(lFilter);

            if (lDataRows.Length > 0)
            {
                foreach (DataRow lDataRow in lDataRows)
                {
                    // Delete on these Unchanged rows marks them deleted; AcceptChanges below then
                    // removes them.
                    lDataRow.Delete();
                }
                m_OnlineUserTable.AcceptChanges();
            }

            m_IsOutputLog = true;
            base.WriteErrorLog("UnRegisterOnlineUser,在线用户数：" + m_OnlineUserTable.Rows.Count.ToString());

            // Success is reported whether or not any row matched.
            lReturnValue = true;

            return lReturnValue;
        }
        
        #endregion

        /// <summary>
        /// Message templates filled by string.Format: UserAmountLimit takes the seat limit as {0},
        /// and UserReLogin takes the login name.
        /// </summary>
        private struct SServerMessage
        {
            /// <summary>
            /// 在线用户数量已达到系统允许的个用户
            /// {0}		=	用户许可数量
            /// </summary>
            public const string UserAmountLimit = "在线用户数量已达到系统允许的{0}个用户，如果需要增加用户许可请与供应商联系！";
            /// <summary>
            /// 用户已在线,请使用其他的用户登录
            /// {0}		=	登录名称
            /// </summary>
            public const string UserReLogin = "用户“{0}”已在线，请使用其他的用户登录！";
        }

        /// <summary>
        /// Table and column names shared by the schema, the row writes and the Select filters, so a
        /// rename here reaches every use at once.
        /// </summary>
        private struct TOnlineUser
        {
            /// <summary>
            /// 在线用户表
            /// </summary>
            public const string TableName = "T_OnlineUser";
            /// <summary>
            /// 应用程序标识符
            /// </summary>
            public const string AppID = "m_app_id";
            /// <summary>
            /// 应用程序名称
            /// </summary>
            public const string AppName_EN = "m_app_name_en";
            /// <summary>
            /// 登录名称
            /// </summary>
            public const string LoginName = "m_login_name";
            /// <summary>
            /// 帐户代码
            /// </summary>
            public const string AccountCode = "m_account_code";
            /// <summary>
            /// 登录端IP
            /// </summary>
            public const string UserIP = "m_user_ip";
            /// <summary>
            /// 登录服务器
            /// </summary>
            public const string LoginServer = "m_login_server";
            /// <summary>
            /// 是否属于局域网登录
            /// </summary>
            public const string IsLanUser = "m_is_lan_user";
            /// <summary>
            /// 登录时间
            /// </summary>
            public const string LoginDate = "m_login_date";
        }
    }
}
