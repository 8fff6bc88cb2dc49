namespace Albelia.Common
{
    /// <summary>
    /// 名称：账号序列号定义
    /// 说明：账号系统内自动产生的编码,用于记录产生最终序列号的对象
    /// </summary>
    public class AccountSequenceDefine
    {
        ///<summary>账号编码</summary>
        public const long AccountCode = 1L;

        ///<summary>用户应用编码</summary>
        public const long UserAppID = 50L;

        /// <summary>机器编码</summary>
        public const long Machine_id = 51L;
        /// <summary>系统选项编码</summary>
        public const long SystemOptionalCode = 52L;
        ///<summary>组策略版本编码</summary>
        public const long GPVersionCode = 53L;
        ///<summary>组策略编码</summary>
        public const long GPCode = 54L;
        ///<summary>用户品牌编码</summary>
        public const long AccuntBrandID = 55L;
        ///<summary>用户应用品牌编码</summary>
        public const long AccuntAppBrandID = 101L;
        ///<summary>等级编码</summary>
        public const long GradeID = 100L;

        /// <summary>地区编码</summary>
        public const long AreaID = 56L;
        ///<summary>城市编码</summary>
        public const long CityID = 57L;
        ///<summary>业务编码</summary>
        public const long BizTypeID = 58L;
        ///<summary>服务器编码</summary>
        public const long ServerDefineID = 59L;
        ///<summary>远程服务编码</summary>
        public const long RemoteServiceID = 60L;
        /// <summary>设备编码</summary>
        public const long DeviceID = 61L;
        /// <summary>计算机编码</summary>
        public const long ComputerCode = 62L;
    }
}
