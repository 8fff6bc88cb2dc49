/*
 * Keeps the list of logged-in users in the database table T_OnlineUser and applies the same seat
 * and repeat-login rules as the in-memory list, reading and writing rows through the IDataAccess
 * service. Each database step opens a using block on DataSvc, begins a transaction and ends with
 * CommitAndReserveService in a finally block; RollBack is called when a write reports no success.
 * Counts and lookups go through _QueryOnlineUserAmount and _QuerySpecifyOnlineUser, which join
 * "column = ?" terms with and from a parameter list. Init must run first, and m_OnlineUserTable
 * serves only as a one-row buffer from which insert parameters are built.
 */
using System;
using System.Text;
using System.Data;
using System.Collections.Generic;
using quaveTia.Common;
using quaveTia.Common.Data;

namespace Albelia.Common
{
    /// <summary>
    /// 数据交互 在线用户数据集操作 类
    /// </summary>
    class COnlineUserDataControllerByDB : CBaseDBManager, IOnlineUserDataSvc
    {
        /// <summary>
        /// 在线用户表
        /// </summary>
        private ExDataTable m_OnlineUserTable;
        
		/// <summary>
		/// 构造函数
		/// </summary>
		public COnlineUserDataControllerByDB( )
		{
            // Output is switched on once here, so the methods below log without setting the flag
            // first.
            m_IsOutputLog = true;
		}
        
        #region private function

        /// <summary>
        /// 初始化在线用户表
        /// </summary>
        private ExDataTable GetOnlineUserTableSchema( )
        {
            // The columns mirror the in-memory controller's. This table only holds the single row
            // _AddOnlineUser is about to insert, so GetInsertFields can derive the insert
            // parameters from it.
            ExDataTable lReturnValue = new ExDataTable();
            lReturnValue.TableName = TOnlineUser.TableName;
            lReturnValue.Columns.Add( TOnlineUser.AppID, typeof( string ) );
            lReturnValue.Columns.Add( TOnlineUser.AppName_EN, typeof( string ) );
            lReturnValue.Columns.Add( TOnlineUser.LoginName, typeof( string ) );
            lReturnValue.Columns.Add( TOnlineUser.AccountCode, typeof( string ) );
            lReturnValue.Columns.Add( TOnlineUser.UserIP, typeof( string ) );
            lReturnValue.Columns.Add( TOnlineUser.LoginServer, typeof( string ) );
            lReturnValue.Columns.Add( TOnlineUser.IsLanUser, typeof( bool ) );
            lReturnValue.Columns.Add( TOnlineUser.LoginDate, typeof( DateTime ) );

            // The key pair has no effect across calls, because _AddOnlineUser clears the table
            // before each new row.
            base.SetPrimaryKey( lReturnValue, TOnlineUser.AppID, TOnlineUser.LoginName );
            return lReturnValue;
        }
        
        /// <summary>
        /// 检索所有在线用户
        /// </summary>
        /// <returns>在线用户集</returns>
        private ExDataTable _SelectAllOnlineUser()
        {
            // Reads every row and every column of T_OnlineUser; the empty filter and the null
            // parameter array select with no condition.
            ExDataTable lReturnValue = null;            
            String lFilter;
            IDataParameter[] lParameters;

            // The finally block inside the using runs before the object from DataSvc is disposed,
            // so the commit always comes first.
            using (IDataAccess lDataSvc = this.DataSvc)
            {
                try
                {
                    // The read runs inside a transaction that is ended by CommitAndReserveService
                    // whether or not Select throws.
                    this.DataSvc.BeginTrans();

                    lFilter = string.Empty;
                    lParameters = null;

                    this.DataSvc.Select(TOnlineUser.TableName, "*", lFilter, out lReturnValue, lParameters);
                }
                finally
                {
                    this.DataSvc.CommitAndReserveService();
                }
            }

            return lReturnValue;
        }
        
        /// <summary>
        /// 查询在线用户数量
        /// </summary>
        /// <param name="AParams">查询条件集合</param>
        /// <returns>在线用户数量</returns>
        private long _QueryOnlineUserAmount(IDataParameterList AParams)
        {
            // Returns the number of rows that match every parameter in AParams, or 0 when the
            // select yields no result.
            long lReturnValue = 0;
            StringBuilder lFilter;
            String lFieldList;
            List<IDataParameter> lParameters;
            int i;
            IExDataParameter lParameter;
            DataTable lQueryResult;

            using (IDataAccess lDataSvc = this.DataSvc)
            {
                try
                {
                    this.DataSvc.BeginTrans();

                    lFilter = new StringBuilder();
                    // A single aggregate column aliased m_count, which is read back by that name
                    // below.
                    lFieldList = "count(1) as m_count";
                    lParameters = new List<IDataParameter>();

                    // Each parameter's name is used as a column name, and the terms are joined
                    // with and; for AppID then IsLanUser the filter becomes (m_app_id = ?) and
                    // (m_is_lan_user = ?). The ? placeholders are positional, so the parameter
                    // array must keep the same order as the terms. An empty list leaves the filter
                    // empty, the same form _SelectAllOnlineUser uses to read all rows.
                    for (i = 0; i < AParams.Count; i++)
                    {
                        lParameter = AParams[i];

                        if (i == 0)
                        {
                            lFilter.Append(string.Format("({0} = ?)", lParameter.ParameterName));
                        }
                        else
                        {
                            lFilter.Append(string.Format(" and ({0} = ?)", lParameter.ParameterName));
                        }
                        // ConvertDBParameter turns each list entry into the parameter object
                        // passed to the data service, added in the same position as its ? term.
                        lParameters.Add(base.ConvertDBParameter(lParameter));
                    }

                    lQueryResult = null;
                    // The count is read only when Select returns a positive value and a first row
                    // exists; otherwise 0 is returned.
                    if (this.DataSvc.Select(TOnlineUser.TableName, lFieldList, lFilter.ToString(), out lQueryResult, lParameters.ToArray()) > 0)
                    {
                        if (lQueryResult != null)
                        {
                            if (lQueryResult.Rows.Count > 0)
                            {
                                lReturnValue = ExConvert.ToInt64(lQueryResult.Rows[0]["m_count"]);
                            }
                        }
                    }
                }
                finally
                {
                    this.DataSvc.CommitAndReserveService();
                }
            }

            return lReturnValue;
        }
        
        /// <summary>
        /// 查询指定的在线用户
        /// </summary>
        /// <param name="AParams">检索条件集合</param>
        /// <returns>指定的在线用户数据集</returns>
        private ExDataTable _QuerySpecifyOnlineUser(IDataParameterList AParams)
        {
            // Builds the filter the same way as _QueryOnlineUserAmount but returns the matching
            // rows with all columns; RegistOnlineUser reads the first of them.
            ExDataTable lReturnValue = null;
            StringBuilder lFilter;
            String lFieldList;
            List<IDataParameter> lParameters;
            int i;
            IExDataParameter lParameter;

            using (IDataAccess lDataSvc = this.DataSvc)
            {
                try
                {
                    this.DataSvc.BeginTrans();

                    lFilter = new StringBuilder();
                    lFieldList = "*";
                    
                    lParameters = new List<IDataParameter>();
                    for (i = 0; i < AParams.Count; i++)
                    {
                        lParameter = AParams[i];

                        if (i == 0)
                        {
                            lFilter.Append(string.Format("({0} = ?)", lParameter.ParameterName));
                        }
                        else
                        {
                            lFilter.Append(string.Format(" and ({0} = ?)", lParameter.ParameterName));
                        }
                        lParameters.Add(base.ConvertDBParameter(lParameter));
                    }
                    
                    // RegistOnlineUser treats a null result the same as an empty one.
                    this.DataSvc.Select(TOnlineUser.TableName, lFieldList, lFilter.ToString(), out lReturnValue, lParameters.ToArray( ));
                }
                finally
                {
                    this.DataSvc.CommitAndReserveService();
                }
            }

            return lReturnValue;
        }
        
        /// <summary>
        /// 往在线用户表中新增一行记录
        /// </summary>
        /// <param name="ALoginInfo">登录信息</param>
        /// <returns>是否操作成功</returns>
        private bool _AddOnlineUser(SFactoryUserLoginInfo ALoginInfo, out string AMessage)
        {
            // Inserts one row for the login when a seat is free, and returns whether the insert
            // went through.
            bool lReturnValue = false;
            
            if (_IsEnableRegister(ALoginInfo, out AMessage))
            {
                IDataParameter[] lParameters = null;

                #region 初始化用户登录信息结构

                // Clearing first leaves exactly one row in the buffer, so the previous login's row
                // cannot clash on the key or end up in this insert.
                m_OnlineUserTable.Clear();

                DataRow lRow = m_OnlineUserTable.NewRow();

                lRow[TOnlineUser.AppID] = ALoginInfo.AppID;
                lRow[TOnlineUser.AppName_EN] = ALoginInfo.AppName;
                lRow[TOnlineUser.LoginName] = ALoginInfo.LoginName;
                lRow[TOnlineUser.AccountCode] = ALoginInfo.AccountCode;
                lRow[TOnlineUser.UserIP] = ALoginInfo.IP;
                lRow[TOnlineUser.LoginServer] = ALoginInfo.LoginServer;
                if (ALoginInfo.LoginServerKind == EServerKind.ServerKindLan)
                {
                    lRow[TOnlineUser.IsLanUser] = true;
                }
                else
                {
                    lRow[TOnlineUser.IsLanUser] = false;
                }
                // The registration time is taken from the server's local clock.
                lRow[TOnlineUser.LoginDate] = DateTime.Now;

                m_OnlineUserTable.Rows.Add(lRow);
                m_OnlineUserTable.AcceptChanges();

                #endregion

                using (IDataAccess lDataSvc = this.DataSvc)
                {
                    // Parameters are built from the buffered row before the transaction starts; if
                    // none come back, no insert is tried and the method returns false.
                    lParameters = this.DataSvc.GetInsertFields(TOnlineUser.TableName, lRow);//根据行数据，产生相应的参数数据
                    if (lParameters.Length > 0)
                    {
                        try
                        {
                            this.DataSvc.BeginTrans();
                            // Success means Insert returned a positive value.
                            lReturnValue = (this.DataSvc.Insert(TOnlineUser.TableName, lParameters) > 0);
                        }
                        finally
                        {
                            // A failed insert, or a commit returning zero or less, leads to
                            // RollBack. An exception from Insert leaves lReturnValue false, so the
                            // transaction is rolled back before the exception propagates.
                            if (!lReturnValue)
                            {
                                this.RollBack(null);
                            }
                            else
                            {
                                if (this.DataSvc.CommitAndReserveService( ) <= 0)
                                {
                                    this.RollBack(null);
                                }
                            }
                        }
                    }
                }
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
            // Uses the same rules as the in-memory check: admin and logins without license rows
            // pass, and the m_3/m_5/m_6 or m_4/m_7/m_8 columns decide the limit for each
            // connection kind. The difference is that seats are counted in the database, within
            // one AppID and one connection kind.
            bool lReturnValue = false;
            AMessage = string.Empty;
            long lCount = 0;
            long lUserLicense = 0;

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
                    DataRow lUserLicensesRow = lUserLicenses.Rows[0];
                    //计算许可帐号数量及是否控制许可帐号数量
                    String lIsEnabledControlUserAmountFN = string.Empty;
                    if (ALoginInfo.LoginServerKind == EServerKind.ServerKindLan)
                    {
                        lIsEnabledControlUserAmountFN = "m_5";
                        // A true override writes false into the caller's license row, which turns
                        // the limit off here, and the value stays changed in that table.
                        if (ExConvert.ToBoolean(lUserLicensesRow["m_3"]))
                        {
                            lUserLicensesRow[lIsEnabledControlUserAmountFN] = false;
                        }
                        // Read as int and widened to long for the comparison with the database
                        // count.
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

                    if (!ExConvert.ToBoolean(lUserLicensesRow[lIsEnabledControlUserAmountFN]))
                    {
                        lReturnValue = true;
                    }
                    else
                    {
                        // Two equality terms, AppID then IsLanUser, so only rows of the same
                        // application and connection kind count toward the limit.
                        IDataParameterList lParams = new CDataParameterList();
                        IExDataParameter lParameter;

                        lParameter = new CExDataParameter();
                        lParameter.ParameterName = TOnlineUser.AppID;
                        lParameter.DbTypeName = typeof( String ).Name;
                        lParameter.Value = ALoginInfo.AppID;
                        lParams.Add( lParameter );

                        lParameter = new CExDataParameter();
                        lParameter.ParameterName = TOnlineUser.IsLanUser;
                        lParameter.DbTypeName = typeof( bool ).Name;
                        if (ALoginInfo.LoginServerKind == EServerKind.ServerKindLan)
                        {
                            lParameter.Value = true;
                        }
                        else
                        {
                            lParameter.Value = false;
                        }
                        lParams.Add(lParameter);

                        lCount = this._QueryOnlineUserAmount( lParams );

                        // The count must be strictly below the limit: with a limit of 3 and a
                        // count of 3 the login is refused, and AMessage reports the limit 3.
                        lReturnValue = (lCount < lUserLicense);

                        if (!lReturnValue)
                        {
                            AMessage = string.Format( SServerMessage.UserAmountLimit , lUserLicense );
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
            // Init must run before the other members; until then m_OnlineUserTable is null when
            // _AddOnlineUser clears it, and m_DataSvc is unset.
            m_DataSvc = ADataSvc;

            // Repeated calls replace the data source but reuse the buffer table.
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
            // Counts rows for one AppID across both connection kinds.
            long lReturnValue = 0;
            AMessage = string.Empty;

            IDataParameterList lParams = new CDataParameterList();
            IExDataParameter lParameter;

            lParameter = new CExDataParameter();
            lParameter.ParameterName = TOnlineUser.AppID;
            lParameter.DbTypeName = typeof( String ).Name;
            lParameter.Value = AppID;
            lParams.Add( lParameter );

            lReturnValue = _QueryOnlineUserAmount( lParams );

            return lReturnValue;
        }

        /// <summary>
        /// 清除所有在线用户记录
        /// </summary>
        /// <param name="AMessage">提示消息</param>
        /// <returns>是否操作成功</returns>
        public bool TrimData( out string AMessage )
        {
            // Deletes every row of T_OnlineUser, for all applications, by passing an empty filter.
            bool lReturnValue = false;
            AMessage = string.Empty;

            String lFilter;
            IDataParameter[] lParameters;

            using (IDataAccess lDataSvc = this.DataSvc)
            {
                lFilter = string.Empty;
                lParameters = null;

                try
                {
                    this.DataSvc.BeginTrans();
                    // Reports true only when Delete returns a positive value; otherwise the
                    // transaction is rolled back, as it is when the commit fails.
                    lReturnValue = (this.DataSvc.Delete(TOnlineUser.TableName, lFilter, lParameters) > 0);
                }
                finally
                {
                    if (!lReturnValue)
                    {
                        this.RollBack(null);
                    }
                    else
                    {
                        if (this.DataSvc.CommitAndReserveService( ) <= 0)
                        {
                            this.RollBack(null);
                        }
                    }
                }
            }
            return lReturnValue;
        }

        /// <summary>
        /// 获取用户列表
        /// </summary>
        /// <param name="AMessage">消息提示</param>
        /// <returns>用户列表</returns>
        public ExDataTable GetOnlineUser( out string AMessage )
        {
            AMessage = string.Empty;

            // The result is the table returned by the data service's select, not a copy of
            // m_OnlineUserTable.
            ExDataTable lReturnValue = this._SelectAllOnlineUser();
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
            // Online means at least one database row with this AppID and login name; IP and server
            // are not compared.
            bool lReturnValue = false;
            AMessage = string.Empty;

            IDataParameterList lParams = new CDataParameterList();
            IExDataParameter lParameter;

            lParameter = new CExDataParameter();
            lParameter.ParameterName = TOnlineUser.AppID;
            lParameter.DbTypeName = typeof( String ).Name;
            lParameter.Value = ALoginInfo.AppID;
            lParams.Add( lParameter );

            lParameter = new CExDataParameter();
            lParameter.ParameterName = TOnlineUser.LoginName;
            lParameter.DbTypeName = typeof( String ).Name;
            lParameter.Value = ALoginInfo.LoginName;
            lParams.Add( lParameter );

            lReturnValue = this._QueryOnlineUserAmount( lParams ) > 0;
            
            return lReturnValue;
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
            // Applies the same repeat-login rules as the in-memory controller, but reads the
            // existing row from the database.
            bool lReturnValue = false;
            AMessage = string.Empty;
            
            // This true is only a starting value that the later branches may overwrite. When an
            // admin login is already present with a different IP or server, true is kept while
            // AMessage still gets the UserReLogin text.
            if (CCommonOperation.SameText(ALoginInfo.LoginName, "admin"))
            {
                lReturnValue = true;
            }

            IDataParameterList lParams = new CDataParameterList();
            IExDataParameter lParameter;

            lParameter = new CExDataParameter();
            lParameter.ParameterName = TOnlineUser.AppID;
            lParameter.DbTypeName = typeof( String ).Name;
            lParameter.Value = ALoginInfo.AppID;
            lParams.Add( lParameter );

            lParameter = new CExDataParameter();
            lParameter.ParameterName = TOnlineUser.LoginName;
            lParameter.DbTypeName = typeof( String ).Name;
            lParameter.Value = ALoginInfo.LoginName;
            lParams.Add( lParameter );

            // Looks up by AppID and LoginName, the same pair that IsUserOnline counts.
            ExDataTable lResultTable = _QuerySpecifyOnlineUser( lParams );
            // A null or empty result counts as not online, so the seat check and insert run.
            if (lResultTable == null || lResultTable.Rows.Count == 0)
            {
                lReturnValue = this._AddOnlineUser(ALoginInfo, out AMessage);
            }
            else
            {
                //判断是否有用户许可管理权限
                DataTable lUserLicenses = ALoginInfo.UserLicensesTable;
                if (lUserLicenses == null || lUserLicenses.Rows.Count == 0)
                {
                    return true;//尚未登录或者在线用户数据表中尚未更新
                }
                else
                {
                    DataRow lUserLicensesRow = lUserLicenses.Rows[0];
                    // Either m_13 or m_15 for LAN logins, or m_14 or m_16 for other logins, allows
                    // a repeat login without comparing addresses.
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

                // Only the first matching row is compared; both its IP and its login server must
                // equal the current login's for the repeat login to be accepted.
                DataRow lPastRow = lResultTable.Rows[0];
                if (lPastRow != null)
                {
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

            // All four columns must match. The ? terms are positional, so the values below are set
            // in the same order: AppID, login name, IP, login server.
            String lFilter = "({0} = ?) and ({1} = ?) and ({2} = ?) and ({3} = ?)";
            lFilter = string.Format(lFilter,
                TOnlineUser.AppID,
                TOnlineUser.LoginName,
                TOnlineUser.UserIP,
                TOnlineUser.LoginServer);

            IDataParameter[] lParams = null;
            // Four parameter objects are created and then filled by index.
            this.DataSvc.CreateDBParameters(4, out lParams);

            lParams[0].Value = ALoginInfo.AppID;
            lParams[1].Value = ALoginInfo.LoginName;
            lParams[2].Value = ALoginInfo.IP;
            lParams[3].Value = ALoginInfo.LoginServer;

            using (IDataAccess lDataSvc = this.DataSvc)
            {
                try
                {
                    // Returns true only when Delete returns a positive value, so unregistering a
                    // login with no matching row gives false, while the in-memory controller
                    // returns true in every case.
                    lReturnValue = (this.DataSvc.Delete(TOnlineUser.TableName, lFilter, lParams) > 0);
                }
                finally
                {
                    if (!lReturnValue)
                    {
                        this.RollBack(null);
                    }
                    else
                    {
                        if (this.DataSvc.CommitAndReserveService( ) <= 0)
                        {
                            this.RollBack(null);
                        }
                    }
                }
            }
            return lReturnValue;
        }
        
        #endregion

        /// <summary>
        /// Message templates whose {0} is filled by string.Format: the seat limit for
        /// UserAmountLimit and the login name for UserReLogin.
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
        /// Table and column names used by the buffer schema, the parameter names and the SQL
        /// filters; in _QueryOnlineUserAmount a parameter name also serves as the column name.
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
