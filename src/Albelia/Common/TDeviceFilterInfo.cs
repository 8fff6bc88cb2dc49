namespace Albelia.Common
{
    /// <summary>
    /// 名称：设备过滤信息表
    /// 用途：定义设备过滤信息表的表名、字段名
    /// </summary>
    public class TDeviceFilterInfo
    {
        /// <summary>表名 </summary>
        public const string TableName = "T_DeviceFilterInfo";

        /// <summary>行标识字 </summary>
        public const string RID = "m_rid";
        /// <summary>系列号 </summary>
        public const string SN = "m_sn";
        ///<summary>设备键 </summary>
        public const string DeviceKey = "m_key";
        ///<summary>设备键值 </summary>
        public const string DeviceIDValue = "m_value";
    }
}
