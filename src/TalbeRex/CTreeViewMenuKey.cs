namespace TalbeRex
{
    /// <summary>
    /// Keys are static fields, not const, so they can be reassigned at runtime and cannot serve as
    /// case labels.
    /// </summary>
    public class CTreeViewMenuKey
    {
        /// <summary>
        /// Every member is static, so an instance carries nothing.
        /// </summary>
        public CTreeViewMenuKey()
        { }
        /// <summary>
        /// 数据安装主目录
        /// </summary>
        public static string DatabaseManager = "DatabaseManager";
        /// <summary>
        /// 数据安装分目录
        /// </summary>
        public static string DataManager = "DataManager";
        /// <summary>
        /// 发布操作key.
        /// </summary>
        public static string PublishOP = "PublishOP";
        /// <summary>
        /// Like the other keys, the value is the same as the field name.
        /// </summary>
        public static string OnlinePublishOPName = "OnlinePublishOPName";
        /// <summary>
        /// 离线发布.
        /// </summary>
        public static string DataPublishOPName = "DataPublishOPName";
    }
    /// <summary>
    /// 发布名称.
    /// </summary>
    public class DataPublishOPName
    {
        /// <summary>
        /// 品牌配置.
        /// </summary>
        public const string OP_BrandConfig = "OP_BrandConfig";
        /// <summary>
        /// 品牌分区.
        /// </summary>
        public const string OP_PartitionData = "OP_PartitionData";
        /// <summary>
        /// 品牌价格.
        /// </summary>
        public const string OP_PriceData = "OP_PriceData";
        /// <summary>
        /// 运维门户.
        /// </summary>
        public const string OP_RALLEZOPublish = "RALLEZOBrandDataPublish";

        /// <summary>
        /// 系统数据发布.
        /// </summary>
        public const string OP_SysDataPublish = "SysDataPublish";

        /// <summary>
        /// 业务数据发布.
        /// </summary>
        public const string OP_BizDataPublish = "BizDataPublish"; 

    }
    /// <summary>
    /// 订阅名称.
    /// </summary>
    public class DataSubscribeOPName
    {
        /// <summary>
        /// 品牌配置.
        /// </summary>
        public const string OS_BrandConfig = "OS_BrandConfig";
        /// <summary>
        /// 品牌分区.
        /// </summary>
        public const string OS_PartitionData = "OS_PartitionData";
        /// <summary>
        /// 品牌价格.
        /// </summary>
        public const string OS_PriceData = "OS_PriceData";
        /// <summary>
        /// 业务数据.
        /// </summary>
        public const string OS_BizData = "OS_BizData";
        /// <summary>
        /// 系统数据.
        /// </summary>
        public const string OS_SysData = "OS_SysData";
        /// <summary>
        /// 运维门户
        /// </summary>
        public const string OS_RALLEZOData = "RALLEZOBrandDataSubscribe";
    }
}
