/*
 * Tracks online user sessions in the T_OnlineUser table, where a session is identified by
 * application ID, account code and machine code. Registration and unregistration deserialize a
 * login table, map its first row to an SLoginInfo, check for an existing session with
 * IsUserOnline, then update or insert, or delete. GetOnlineUser returns sessions newer than a
 * given m_time value whose m_rec_state is null or 0, and TrimData deletes rows whose m_rec_state
 * is 1. The read and trim methods run inside the base class's system-data handling, so their
 * errors come back through ASysData.
 */
using System;
using System.Data;
using quaveTia.Common.Data;

namespace quaveTia.Common.Services
{
    /// <summary>
    /// Online-user service built on the shared database helpers; condition parameters are
    /// positional, so their order must follow the '?' markers in each condition string.
    /// </summary>
    public class COnlineUserDBManager : CBaseDBManager, IOnlineUserService, IService
    {
        /// <summary>
        /// Maps a login row to SLoginInfo, reading MachineCode from m_machineid, LoginServer from
        /// m_server_ip and AppName_CN from m_name_cn. The login date is always the current local
        /// time, not a row value. It also turns on log output for this manager.
        /// </summary>
        private SLoginInfo GetLoginInfo(DataRow ARow)
        {
            SLoginInfo lvLoginInfo = new SLoginInfo();
            lvLoginInfo.AccountCode = ARow["m_account_code"].ToString();
            lvLoginInfo.LoginName = ARow["m_login_name"].ToString();
            lvLoginInfo.HostName = ARow["m_host_name"].ToString();
            lvLoginInfo.IP = ARow["m_ip"].ToString();
            lvLoginInfo.NetAddress = ARow["m_net_address"].ToString();
            lvLoginInfo.AppID = ARow["m_app_id"].ToString();
            lvLoginInfo.AppName = ARow["m_app_name"].ToString();
            lvLoginInfo.MachineCode = ARow["m_machineid"].ToString();
            lvLoginInfo.LoginServer = ARow["m_server_ip"].ToString();
            lvLoginInfo.AppName_CN = ARow["m_name_cn"].ToString();
            lvLoginInfo.LoginDate = System.DateTime.Now;
            this.m_IsOutputLog = true;
            return lvLoginInfo;
        }
        /// <summary>
        /// Deserializes the login data and upserts the session for its first row: an existing
        /// session is refreshed and a new one is inserted. Returns false when the parameter check
        /// fails or the table is empty; ASysData is not used.
        /// </summary>
        public bool RegistOnlineUser(byte[] ALoginInfoData, ref byte[] ASysData)
        {
            bool lvRet = false;
            if (CheckMethodParameters(new object[] { ALoginInfoData }))
            {
                ExDataTable lvLoginInfo = ExDataTable.SetData(ALoginInfoData);
                if (lvLoginInfo != null && lvLoginInfo.Rows.Count > 0)
                {
                    SLoginInfo lvLoginInfo1 = this.GetLoginInfo(lvLoginInfo.Rows[0]);
                    if (IsUserOnline(lvLoginInfo1))
                    {
                        lvRet = ResetOnlineUser(lvLoginInfo1);
                    }
                    else
                    {
                        lvRet = AddOnlineUser(lvLoginInfo1);
                    }
                }
            }
            return lvRet;
        }

        /// <summary>
        /// Removes the session for the first row of the login data; a session that is not present
        /// counts as success.
        /// </summary>
        public bool UnRegisterOnlineUser(byte[] ALoginInfoData, ref byte[] ASysData)
        {
            bool lvRet = false;
            if (CheckMethodParameters(new object[] { ALoginInfoData }))
            {
                ExDataTable lvLoginInfo = ExDataTable.SetData(ALoginInfoData);
                if (lvLoginInfo != null && lvLoginInfo.Rows.Count > 0)
                {
                    SLoginInfo lvLoginInfo1 = this.GetLoginInfo(lvLoginInfo.Rows[0]);
                    if (this.IsUserOnline(lvLoginInfo1))
                    {
                        lvRet = this.DeleteOnlineUser(lvLoginInfo1);
                    }
                    else
                    {
                        lvRet = true;
                    }
                }
            }
            return lvRet;
        }

        /// <summary>
        /// Refreshes an existing session's login date and server and sets m_rec_state back to 0,
        /// matching on app ID, account code and machine code. Returns whether Update's result was
        /// positive.
        /// </summary>
        private bool ResetOnlineUser(SLoginInfo ALoginInfo)
        {
            bool lvRet = false;
            string lvConditionKey = string.Format("({0} = ?) and ({1} = ?)  and ({2} = ?)", "m_app_id", "m_account_code", "m_machine_code");
            IDataParameter[] lvDBParams = null;
            // These three unnamed parameters bind to the WHERE markers in order: app ID, account
            // code, machine code.
            m_DataSvc.CreateDBParameters(3, out lvDBParams);
            lvDBParams[0].Value = ALoginInfo.AppID;
            lvDBParams[1].Value = ALoginInfo.AccountCode;
            lvDBParams[2].Value = ALoginInfo.MachineCode;
            IDataParameter[] lvParams = null;
            IDataParameter lvParam = null;
            // The named parameters form the SET list.
            m_DataSvc.CreateDBParameters(3, out lvParams);
            //登录时间
            lvParam = lvParams[0];
            lvParam.ParameterName = "m_login_date";
            lvParam.DbType = DbType.DateTime;
            lvParam.Value = ALoginInfo.LoginDate;
            //记录状态
            lvParam = lvParams[1];
            lvParam.ParameterName = "m_rec_state";
            lvParam.DbType = DbType.Byte;
            lvParam.Value = 0;
            //登录服务器
            lvParam = lvParams[2];
            lvParam.ParameterName = "m_login_server";
            lvParam.DbType = DbType.String;
            lvParam.Value = ALoginInfo.LoginServer;
            lvRet = (m_DataSvc.Update("T_OnlineUser", lvConditionKey, lvParams, lvDBParams) > 0);
            return lvRet;
        }

        /// <summary>
        /// Inserts a new session row with m_rec_state 0. The nine parameter names are the columns
        /// written, and several differ from the names read in GetLoginInfo; for example MachineCode
        /// goes to m_machine_code and LoginServer to m_login_server.
        /// </summary>
        private bool AddOnlineUser(SLoginInfo ALoginInfo)
        {
            bool lvRet = false;
            IDataParameter[] lvParams = null;
            IDataParameter lvParam = null;
            m_DataSvc.CreateDBParameters(9, out lvParams);
            
            //应用ID
            lvParam = lvParams[0];
            lvParam.ParameterName = "m_app_id";
            lvParam.DbType = DbType.String;
            lvParam.Value = ALoginInfo.AppID;
            //应用名
            lvParam = lvParams[1];
            lvParam.ParameterName = "m_app_name_en";
            lvParam.DbType = DbType.String;
            lvParam.Value = ALoginInfo.AppName;
            //用户名
            lvParam = lvParams[2];
            lvParam.ParameterName = "m_login_name";
            lvParam.DbType = DbType.String;
            lvParam.Value = ALoginInfo.LoginName;
            //账户代码
            lvParam = lvParams[3];
            lvParam.ParameterName = "m_account_code";
            lvParam.DbType = DbType.String;
            lvParam.Value = ALoginInfo.AccountCode;
            //登录时间
            lvParam = lvParams[4];
            lvParam.ParameterName = "m_login_date";
            lvParam.DbType = DbType.DateTime;
            lvParam.Value = ALoginInfo.LoginDate;
            //记录状态
            lvParam = lvParams[5];
            lvParam.ParameterName = "m_rec_state";
            lvParam.DbType = DbType.Byte;
            lvParam.Value = 0;
            //机器码
            lvParam = lvParams[6];
            lvParam.ParameterName = "m_machine_code";
            lvParam.DbType = DbType.String;
            lvParam.Value = ALoginInfo.MachineCode;
            //登录服务器
            lvParam = lvParams[7];
            lvParam.ParameterName = "m_login_server";
            lvParam.DbType = DbType.String;
            lvParam.Value = ALoginInfo.LoginServer;
            //中文名
            lvParam = lvParams[8];
            lvParam.ParameterName = "m_app_name_cn";
            lvParam.DbType = DbType.String;
            lvParam.Value = ALoginInfo.AppName_CN;
            lvRet = (m_DataSvc.Insert("T_OnlineUser", lvParams) > 0);
            return lvRet;
        }

        /// <summary>
        /// Deletes the session row that matches app ID, account code and machine code, and returns
        /// whether Delete's result was positive.
        /// </summary>
        private bool DeleteOnlineUser(SLoginInfo ALoginInfo)
        {
            bool lvRet = false;
            string lvConditionKey = string.Format("({0} = ?) and ({1} = ?) and ({2} = ?)",
                "m_app_id", "m_account_code", "m_machine_code");
            IDataParameter[] lvParams = null;
            IDataParameter lvParam = null;
            //记录状态
            DataSvc.CreateDBParameters(1, out lvParams);
            lvParam = lvParams[0];
            lvParam.ParameterName = "m_rec_state";
            lvParam.DbType = DbType.Byte;
            lvParam.Value = 1;
            IDataParameter[] lvDBParams = null;
            m_DataSvc.CreateDBParameters(3, out lvDBParams);
            lvDBParams[0].Value = ALoginInfo.AppID;
            lvDBParams[1].Value = ALoginInfo.AccountCode;
            lvDBParams[2].Value = ALoginInfo.MachineCode;
            lvRet = (DataSvc.Delete("T_OnlineUser", lvConditionKey, lvDBParams) > 0);
            return lvRet;
        }

        /// <summary>
        /// Counts the rows with this session key; true when the count is positive, false when the
        /// select result is not positive or no row comes back.
        /// </summary>
        public bool IsUserOnline(SLoginInfo ALoginInfo)
        {
            bool lvRet = false;
            string lvConditionKey = string.Format("({0} = ?) and ({1} = ?)  and ({2} = ?)", "m_app_id", "m_account_code", "m_machine_code");
            IDataParameter[] lvDBParams = null;
            DataSvc.CreateDBParameters(3, out lvDBParams);
            lvDBParams[0].Value = ALoginInfo.AppID;
            lvDBParams[1].Value = ALoginInfo.AccountCode;
            lvDBParams[2].Value = ALoginInfo.MachineCode;
            string lvFieldName = "count(1) as m_count";
            DataTable lvData = null;
            if (DataSvc.Select("T_OnlineUser", lvFieldName, lvConditionKey, out lvData, lvDBParams) > 0 && lvData != null && lvData.Rows.Count > 0)
            {
                lvRet = ExConvert.ToInt32(lvData.Rows[0]["m_count"]) > 0;
            }
            return lvRet;
        }

        /// <summary>
        /// Byte-array variant that reads the key straight from the first row, with the machine code
        /// taken from m_machineid; it returns false when SetData yields null or no rows.
        /// </summary>
        public bool IsUserOnline(byte[] ALoginInfoData, ref byte[] ASysData)
        {
            bool lvRet = false;
            ExDataTable lvLoginInfo = ExDataTable.SetData(ALoginInfoData);
            if (lvLoginInfo != null && lvLoginInfo.Rows.Count > 0)
            {
                DataRow lvRow = lvLoginInfo.Rows[0];
                string lvConditionKey = string.Format("({0} = ?) and ({1} = ?)  and ({2} = ?)", "m_app_id", "m_account_code", "m_machine_code");
                IDataParameter[] lvDBParams = null;
                DataSvc.CreateDBParameters(3, out lvDBParams);
                lvDBParams[0].Value = lvRow["m_app_id"].ToString();
                lvDBParams[1].Value = lvRow["m_account_code"].ToString();
                lvDBParams[2].Value = lvRow["m_machineid"].ToString();
                string lvFieldName = "count(1) as m_count";
                DataTable lvData = null;
                if (DataSvc.Select("T_OnlineUser", lvFieldName, lvConditionKey, out lvData, lvDBParams) > 0 && lvData != null && lvData.Rows.Count > 0)
                {
                    lvRet = ExConvert.ToInt32(lvData.Rows[0]["m_count"]) > 0;
                }
            }
            return lvRet;
        }

        /// <summary>
        /// Returns, serialized, the sessions whose m_time is greater than ARowVersion and whose
        /// m_rec_state is null or 0, so a caller can fetch only rows newer than the last value it
        /// saw. Returns null when the select result is not positive or an exception occurs; errors
        /// come back through ASysData.
        /// </summary>
        public byte[] GetOnlineUser(long ARowVersion, ref byte[] ASysData)
        {
            byte[] lvRet = null;
            IErrorMsg lvError = GetErrorObj(ref m_ErrorObj);
            BeginTransactSystemData(ASysData);
            try
            {
                // Disposes DataSvc when the block ends.
                using (DataSvc)
                {
                    // A null m_rec_state is treated like 0, so rows without a state still count as
                    // online.
                    string lvConditionKey = string.Format("({0} > ?) and (({1} is null) or ({2} = 0))", "m_time", "m_rec_state", "m_rec_state");

                    IDataParameter[] lvDBParams = null;
                    DataSvc.CreateDBParameters(1, out lvDBParams);
                    lvDBParams[0].Value = ARowVersion;
                    ExDataTable lvData = null;
                    if (DataSvc.Select("T_OnlineUser", "*", lvConditionKey, out lvData, lvDBParams) > 0)
                    {
                        lvRet = lvData.Vdata;
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorTransact(ex, ref lvError);
            }
            finally
            {
                ASysData = EndTransactSystemData(lvError);
            }
            return lvRet;
        }

        /// <summary>
        /// Deletes every row whose m_rec_state is 1 and returns whether Delete's result was
        /// positive; exceptions are recorded into ASysData instead of being thrown.
        /// </summary>
        public bool TrimData(ref byte[] ASysData)
        {
            bool lvRet = false;
            IErrorMsg lvError = GetErrorObj(ref m_ErrorObj);
            BeginTransactSystemData(ASysData);
            try
            {
                using (DataSvc)
                {
                    string lvConditionKey = string.Format("{0} = 1", "m_rec_state");

                    IDataParameter[] lvDBParams = null;
                    lvRet = (DataSvc.Delete("T_OnlineUser", lvConditionKey, lvDBParams) > 0);
                }
            }
            catch (Exception ex)
            {
                ErrorTransact(ex, ref lvError);
            }
            finally
            {
                ASysData = EndTransactSystemData(lvError);
            }
            return lvRet;
        }

        /// <summary>
        /// Explicit interface member that forwards to the base Nothing.
        /// </summary>
        int IService.Nothing()
        {
            return base.Nothing();
        }
    }
}
