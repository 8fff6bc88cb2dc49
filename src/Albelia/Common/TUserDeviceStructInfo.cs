namespace Albelia.Common
{
    /// <summary>
    /// 用户设备结构表
    /// </summary>
    public class TUserDeviceStructInfo
    {
        /// <summary>表名 </summary>
        public const string TableName = "T_User_DeviceStruct";

        /// <summary>行标识字 </summary>
        public const string RID = "m_rid";
        /// <summary>系列号 </summary>
        public const string SN = "m_sn";
        /// <summary>用户应用编码 </summary>
        public const string UserAppID = "m_user_app_id";
        /// <summary>计算机编码 </summary>
        public const string ComputerCode = "m_computer_code";
        /// <summary>设备内部ID </summary>
        public const string DeviceInnerID = "m_device_id";
        /// <summary>使用频率 </summary>
        public const string UseFrequency = "m_use_frequency";
    }
}
