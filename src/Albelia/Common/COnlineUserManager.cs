/*
 * Turns serialized login data from callers into an SFactoryUserLoginInfo and passes it to the
 * static COnlineUserDataService to register a user, unregister them or check whether they are
 * online. It also returns the online-user table as bytes and deletes the T_OnlineUser rows whose
 * m_rec_state is 1. Each public method binds the data service to the inherited DataSvc, opens the
 * system-data wrapper from ASysData, and in its finally block adds a "Message" property, rewrites
 * ASysData and clears the error object. Building a login info runs two more queries: one for the
 * license table stored in T_Base_AppDefine and one for the server kind in T_Base_ServerDefine.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using quaveTia.Common;
using quaveTia.Common.Data;

namespace Albelia.Common
{
    /// <summary>
    /// 业务层组件：在线用户管理组件
    /// </summary>
    public class COnlineUserManager : CBaseDBManager, IOnlineUserService, IService
    {
        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        public COnlineUserManager()
        {

        }
        #endregion

        #region 方法
        /// <summary>
        /// Must run before any COnlineUserDataService call, because those static calls work through
        /// the IDataAccess passed here; each public method calls it first.
        /// </summary>
        private void InitService(IDataAccess ADataSvc)
        {
            COnlineUserDataService.InitService(ADataSvc);
        }
        /// <summary>
        /// 从登录信息获取用户许可数据
        /// </summary>
        /// <param name="AppID"></param>
        /// <returns></returns>
        private DataTable _GetUserLicensesTable(string AppID)
        {
            // Stays null when no T_Base_AppDefine row matches AppID, or when the attached dataset
            // is null or has no T_AppUserLicenses table.
            DataTable LResult = null;

            // 从T_Base_AppDefine表中获取m_attach值，如果数据集中有T_AppUserLicenses表时绑定
            string LWhere = String.Format("({0} = ?)", "m_app_id");
            // One parameter is created for the single "?" placeholder in LWhere, so the parameter
            // count and the placeholder count must match.
            IDataParameter[] LParams = null;
            DataSvc.CreateDBParameters(1, out LParams);
            LParams[0].Value = AppID;
            string LFields = "m_attach";
            DataTable LTable = null;
            // Select must return a positive count and a non-null table; when several rows match,
            // only the first is used.
            if ((DataSvc.Select("T_Base_AppDefine", LFields, LWhere, out LTable, LParams) > 0) &&
                (LTable != null))
            {
                if (LTable.Rows.Count > 0)
                {
                    // 获取附加数据ExDataSet对象
                    DataRow LRow = LTable.Rows[0];
                    // m_attach holds a serialized ExDataSet; the bytes are rebuilt with
                    // ExDataSet.SetData, and the license table is taken from inside that dataset.
                    byte[] LAttachData = ExConvert.ToBytes(LRow[LFields]);
                    ExDataSet LExDataSet = ExDataSet.SetData(LAttachData);
                    // 查看数据集中是否有T_AppUserLicenses表，如果有，绑定
                    if ((LExDataSet != null) && LExDataSet.Tables.Contains("T_AppUserLicenses"))
                    {
                        LResult = LExDataSet.Tables["T_AppUserLicenses"];
                    } // if
                } // if
            } // if

            return LResult;
        }
        /// <summary>
        /// 获取登录服务器的服务器类型（用于判断是工厂服务器还是单点服务器，从而确定如何绑定服务）
        /// </summary>
        /// <param name="AServerIP">登录服务器IP（格式：http://10.1.1.4, 或者tcp://10.1.1.4:3401）</param>
        /// <returns>服务器类型</returns>
        private EServerKind _GetLoginServerKind(string AServerIP)
        {
            // skNone is returned when no login-server row matches the address.
            EServerKind LResult = EServerKind.skNone;
            string[] LServer = CCommonOperation.CustomSplit(AServerIP, @"://");
        
            // 从数据库T_Base_ServerDefine表中查看这个服务器是什么类型的
            string LWhere = String.Format("({0} = ?) and ({1} = ?)", "m_ip", "m_is_login_server");
            IDataParameter[] LParams = null;
            DataSvc.CreateDBParameters(2, out LParams);
            LParams[0].Value = LServer[1];
            // The second parameter limits the match to rows flagged as login servers.
            LParams[1].Value = true;
            string LFields = "m_server_kind";
            DataTable LTable = null;
            if ((DataSvc.Select("T_Base_ServerDefine", LFields, LWhere, out LTable, LParams) > 0) &&
                (LTable != null))
            {
                if (LTable.Rows.Count > 0)
                {
                    DataRow LRow = LTable.Rows[0];
                    // m_server_kind is stored as an integer and cast straight to EServerKind.
                    LResult = (EServerKind)ExConvert.ToInt32(LRow["m_server_kind"]);
                } // if
            } // if

            return LResult;
        }
        /// <summary>
        /// 从数据表行对象创建登录信息
        /// </summary>
        /// <param name="ARow"></param>
        /// <returns></returns>
        private SFactoryUserLoginInfo GetLoginInfo(DataRow ARow)
        {
            // Each listed column must exist in ARow, or the DataRow indexer throws; a DBNull value
            // becomes an empty string through ToString.
            SFactoryUserLoginInfo LResult = new SFactoryUserLoginInfo();

            LResult.AccountCode = ARow["m_account_code"].ToString();
            LResult.LoginName = ARow["m_login_name"].ToString();
            LResult.HostName = ARow["m_host_name"].ToString();
            LResult.IP = ARow["m_ip"].ToString();
            LResult.NetAddress = ARow["m_net_address"].ToString();
            LResult.AppID = ARow["m_app_id"].ToString();
            LResult.AppName = ARow["m_app_name"].ToString();
            LResult.MachineCode = ARow["m_machineid"].ToString();
            LResult.LoginServer = ARow["m_server_ip"].ToString();
            LResult.AppName_CN = ARow["m_name_cn"].ToString();
            // LoginDate is the server's time when the request is processed, not a value from the
            // incoming row.
            LResult.LoginDate = DateTime.Now;
            // 获取用户许可数据
            LResult.UserLicensesTable = _GetUserLicensesTable(LResult.AppID);
            // Uses the address read from m_server_ip, so that column must carry a scheme prefix
            // for _GetLoginServerKind.
            LResult.LoginServerKind = _GetLoginServerKind(LResult.LoginServer);

            return LResult;
        }
        /// <summary>
        /// 用户注册
        /// </summary>
        /// <param name="ALoginInfoData"></param>
        /// <param name="ASysData"></param>
        /// <returns></returns>
        public bool RegistOnlineUser(byte[] ALoginInfoData, ref byte[] ASysData)
        {
            // Stays false when the parameter check fails, the table is empty, or an exception is
            // caught.
            bool LResult = false;
            string LMessage = string.Empty;

            try
            {
                // 初始化内部数据访问对象
                InitService(DataSvc);
                // 数据对象包装初始化
                BeginTransactSystemData(ASysData);

                // Validation is done by the inherited CheckMethodParameters; if it fails, no
                // database work happens.
                if (CheckMethodParameters(new object[] { ALoginInfoData }))
                {
                    // 初始化参数
                    // 将字节集转换为用户登录信息表
                    ExDataTable LTable = ExDataTable.SetData(ALoginInfoData);
                    // 获取用户登录信息对象
                    if ((LTable != null) && (LTable.Rows.Count > 0))
                    {
                        // Only the first row of the incoming table is used; any further rows are
                        // ignored.
                        SFactoryUserLoginInfo LFactoryLoginInfo = GetLoginInfo(LTable.Rows[0]);
                        // 数据库操作
                        LResult = COnlineUserDataService.RegistOnlineUser(LFactoryLoginInfo, out LMessage);
                    } // if
                }
            }
            catch (System.Exception LException)
            {
                // The exception is not rethrown; it is recorded in m_ErrorObj and reaches the
                // caller through ASysData, which is built in the finally block.
                ErrorTransact(LException, ref this.m_ErrorObj);
            }
            finally
            {
                // 返回消息
                DataWrapSvc.AddSysDataProperty("Message", LMessage);
                // EndTransactSystemData must read m_ErrorObj before ClearAllError resets it, so
                // the next call on this instance starts without old errors.
                ASysData = EndTransactSystemData(this.m_ErrorObj);
                // 释放资源
                ErrorManager.ClearAllError(ref this.m_ErrorObj);
            }

            return LResult;
        }
        /// <summary>
        /// 停止处理用户登录信息
        /// </summary>
        /// <param name="ALoginInfoData"></param>
        /// <param name="ASysData"></param>
        /// <returns></returns> 
        public bool UnRegisterOnlineUser(byte[] ALoginInfoData, ref byte[] ASysData)
        {
            // Follows the same steps as RegistOnlineUser, but ends with the data service's
            // unregister call.
            bool LResult = false;
            string LMessage = string.Empty;

            try
            {
                // 初始化内部数据访问对象
                InitService(DataSvc);
                // 数据对象包装初始化
                BeginTransactSystemData(ASysData);

                // As in registration, invalid input skips the database call, and false is
                // returned.
                if (CheckMethodParameters(new object[] { ALoginInfoData }))
                {
                    // 初始化参数
                    // 将字节集转换为用户登录信息表
                    ExDataTable LTable = ExDataTable.SetData(ALoginInfoData);
                    // 获取用户登录信息对象
                    if ((LTable != null) && (LTable.Rows.Count > 0))
                    {
                        // Only the first row identifies the user to unregister.
                        SFactoryUserLoginInfo LFactoryLoginInfo = GetLoginInfo(LTable.Rows[0]);
                        // 数据库操作
                        LResult = COnlineUserDataService.UnRegisterOnlineUser(LFactoryLoginInfo, out LMessage);
                    } // if
                }
            }
            catch (System.Exception LException)
            {
                // Errors go into the shared m_ErrorObj and are returned through ASysData, not
                // thrown.
                ErrorTransact(LException, ref this.m_ErrorObj);
            }
            finally
            {
                // 返回消息
                DataWrapSvc.AddSysDataProperty("Message", LMessage);
                ASysData = EndTransactSystemData(this.m_ErrorObj);
                // 释放资源
                ErrorManager.ClearAllError(ref this.m_ErrorObj);
            }

            return LResult;
        }
        /// <summary>
        /// 用户是否在线
        /// </summary>
        /// <param name="ALoginInfoData"></param>
        /// <param name="ASysData"></param>
        /// <returns></returns> 
        public bool IsUserOnline(byte[] ALoginInfoData, ref byte[] ASysData)
        {
            // Unlike the two methods above, this one does not call CheckMethodParameters, so
            // ALoginInfoData goes straight to ExDataTable.SetData.
            bool LResult = false;
            string LMessage = string.Empty;

            try
            {
                // 初始化内部数据访问对象
                InitService(DataSvc);
                // 数据对象包装初始化
                BeginTransactSystemData(ASysData);

                // 初始化参数
                // 将字节集转换为用户登录信息表
                ExDataTable LTable = ExDataTable.SetData(ALoginInfoData);
                // 获取用户登录信息对象
                if ((LTable != null) && (LTable.Rows.Count > 0))
                {
                    // The login info is built in full, including the license and server-kind
                    // lookups, before the online check runs.
                    SFactoryUserLoginInfo LFactoryLoginInfo = GetLoginInfo(LTable.Rows[0]);
                    // 数据库操作
                    LResult = COnlineUserDataService.IsUserOnline(LFactoryLoginInfo, out LMessage);
                }
            }
            catch (System.Exception LException)
            {
                ErrorTransact(LException, ref this.m_ErrorObj);
            }
            finally
            {
                // 返回消息
                DataWrapSvc.AddSysDataProperty("Message", LMessage);
                ASysData = EndTransactSystemData(this.m_ErrorObj);
                // 释放资源
                ErrorManager.ClearAllError(ref this.m_ErrorObj);
            }

            return LResult;
        }
        /// <summary>
        /// 获取在线用户列表
        /// </summary>
        /// <param name="ARowVersion">行版本</param>
        /// <param name="ASysData"></param>
        /// <returns>在线用户表</returns>
        public byte[] GetOnlineUser(long ARowVersion, ref byte[] ASysData)
        {
            // Stays null when the data service returns no table or an exception is caught.
            byte[] LResult = null;
            // Caught exceptions are recorded in LErrorMsg, which comes from m_ErrorObj through
            // GetErrorObj.
            IErrorMsg LErrorMsg = GetErrorObj(ref this.m_ErrorObj);
            string LMessage = string.Empty;

            // InitService and BeginTransactSystemData run outside the try here, so an exception
            // from them reaches the caller.
            InitService(DataSvc);
            // 数据对象包装初始化
            BeginTransactSystemData(ASysData);

            try
            {
                ExDataTable LOnlineUserTable = COnlineUserDataService.GetOnlineUser(out LMessage);
                if (LOnlineUserTable != null)
                {
                    // Vdata is the serialized byte form of the table returned to the caller.
                    LResult = LOnlineUserTable.Vdata;
                }
            }
            catch (System.Exception LException)
            {
                ErrorTransact(LException, ref LErrorMsg);
            }
            finally
            {
                // 返回消息
                DataWrapSvc.AddSysDataProperty("Message", LMessage);
                // 附加操作状态信息
                ASysData = EndTransactSystemData(this.m_ErrorObj);
                // 释放资源
                ErrorManager.ClearAllError(ref LErrorMsg);
            }

            return LResult;
        }
        /// <summary>
        /// 整理在线用户数据
        /// </summary>
        /// <param name="ASysData"></param>
        /// <returns></returns>
        public bool TrimData(ref byte[] ASysData)
        {
            // True only when at least one row was deleted; a table with no rows in state 1 gives
            // false.
            bool LResult = false;
            IErrorMsg LErrorObj = GetErrorObj(ref this.m_ErrorObj);
            string LMessage = string.Empty;

            // The delete below goes through DataSvc directly, not through COnlineUserDataService.
            InitService(DataSvc);
            // 数据对象包装初始化
            BeginTransactSystemData(ASysData);

            try
            {
                // 删除记录状态为1的在线用户记录，注意：删除完记录后在调用Add向表插入记录，可能会造成新插入且未提交的记录丢失
                using (IDataAccess LDataSvc = DataSvc)
                {
                    // The state value is written into the condition, so no parameters are needed
                    // and LParams is passed as null.
                    string LWhere = String.Format("{0} = 1", "m_rec_state");
                    IDataParameter[] LParams = null;
                    LResult = DataSvc.Delete("T_OnlineUser", LWhere, LParams) > 0;
                } // using
            }
            catch (System.Exception LException)
            {
                ErrorTransact(LException, ref LErrorObj);
            }
            finally
            {
                // 返回消息
                DataWrapSvc.AddSysDataProperty("Message", LMessage);
                // 附加操作状态信息
                ASysData = EndTransactSystemData(this.m_ErrorObj);
                // 释放资源
                ErrorManager.ClearAllError(ref LErrorObj);
            }

            return LResult;
        }
        #endregion
        #region IService 成员

        /// <summary>
        /// This explicit IService implementation returns whatever the base class's Nothing returns,
        /// and it can be called only through an IService reference.
        /// </summary>
        int quaveTia.Common.IService.Nothing()
        {
            return base.Nothing();
        }

        #endregion
    }
}
