namespace Albelia.Common
{
    /// <summary>
    /// 名称：设备用户信息表
    /// 用途：定义用户信息表的表名、字段名
    /// </summary>
    public class TUserDeviceInfo
    {
        /// <summary>表名 </summary>
        public const string TableName = "T_UserDeviceInfo";

        /// <summary>行标识字 </summary>
        public const string RID = "m_rid";
        /// <summary>系列号 </summary>
        public const string SN = "m_sn";
        /// <summary>账号编码 </summary>
        public const string AccountCode = "m_account_code";
        /// <summary>应用编码</summary>
        public const string AppID = "m_app_id";
        /// <summary>用户应用编码</summary>
        public const string UserAppID = "m_user_app_id";
        /// <summary>计算机编码 </summary>
        public const string ComputerCode = "m_computer_code";
        /// <summary>计算机名称</summary>
        public const string HostName = "m_host_name";

    }
}
