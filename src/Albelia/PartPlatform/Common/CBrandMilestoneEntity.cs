namespace Albelia.PartPlatform.Common
{
    /// <summary>
    ///  品牌里程碑数据库字段定义
    /// </summary>
    public class TBrandMilestone
    {
        /// <summary>
        /// 表名
        /// </summary>
        public const string TableName = "T_Brand_Milestone";

        /// <summary>
        /// 递增列
        /// </summary>
        public const string RID = "m_rid";

        /// <summary>
        /// 排序号
        /// </summary>
        public const string SN = "m_sn";

        /// <summary>
        /// 品牌编号
        /// </summary>
        public const string BrandID = "m_brand_id";

        /// <summary>
        /// 功能版本
        /// </summary>
        public const string InnerVersion = "m_inner_version";

        /// <summary>
        /// 发布版本
        /// </summary>
        public const string PublishVersion = "m_publish_version";

        /// <summary>
        /// 价格体系功能版本
        /// </summary>
        public const string PriceBrandInnerVersion = "m_price_inner_version";

        /// <summary>
        /// 价格体系发布版本
        /// </summary>
        public const string PriceBrandPublishVersion = "m_price_publish_version";

        /// <summary>
        /// 记录状态
        /// </summary>
        public const string RecState = "m_rec_state";

        /// <summary>
        /// 里程碑时间
        /// </summary>
        public const string Time = "m_time";
    }

    /// <summary>
    ///  品牌里程碑详细数据库字段定义
    /// </summary>
    public class TBrandMilestoneDetail
    {
        /// <summary>
        /// 表名
        /// </summary>
        public const string TableName = "T_Brand_MilestoneDetail";

        /// <summary>
        /// 递增列
        /// </summary>
        public const string RID = "m_rid";

        /// <summary>
        /// 排序号
        /// </summary>
        public const string SN = "m_sn";

        /// <summary>
        /// 品牌编号
        /// </summary>
        public const string BrandID = "m_brand_id";

        /// <summary>
        /// 更新表名称
        /// </summary>
        public const string PublishTableName = "m_table_name";

        /// <summary>
        /// 发布组件版本
        /// </summary>
        public const string PublishRowVersion = "m_publish_row_version";

        /// <summary>
        /// 记录状态
        /// </summary>
        public const string RecState = "m_rec_state";

        /// <summary>
        /// 操作时间
        /// </summary>
        public const string Time = "m_time";
    }

    /// <summary>
    /// 完全复制品牌表名表定义
    /// </summary>
    public class BrandCopyFilterTableFieldDefine
    {
        /// <summary>
        /// 表名
        /// </summary>
        public static readonly string TableName = "T_BrandCopyTable";

        /// <summary>
        /// 表名
        /// </summary>
        public static readonly string Name = "m_name";

        /// <summary>
        /// 是否复制
        /// </summary>
        public static readonly string IsCopy = "m_iscopy";

        /// <summary>
        /// 记录状态
        /// </summary>
        public static readonly string RecState = "m_rec_state";

        /// <summary>
        /// 操作时间
        /// </summary>
        public static readonly string Timestamp = "m_time";
    }

    /// <summary>
    /// 品牌更新表定义
    /// </summary>
    public class BrandPublishTableFieldDefine
    {
        /// <summary>
        /// 表名
        /// </summary>
        public static readonly string TableName = "T_Brand_PublishTable";

        /// <summary>
        /// 表名
        /// </summary>
        public static readonly string Name = "m_tablename";

        /// <summary>
        /// 是否发布更新
        /// </summary>
        public static readonly string IsCopy = "m_is_publish";

        /// <summary>
        /// 更新管理备注
        /// </summary>
        public static readonly string Remark = "m_remark";

        /// <summary>
        /// 记录状态
        /// </summary>
        public static readonly string RecState = "m_rec_state";

        /// <summary>
        /// 操作时间
        /// </summary>
        public static readonly string Timestamp = "m_time";
    }

    /// <summary>
    /// 部件库更新表定义
    /// </summary>
    public class BrandPartitionPublishTableFieldDefine
    {
        /// <summary>
        /// 表名
        /// </summary>
        public const string TableName = "T_Partition_PublishTable";

        /// <summary>
        /// 表名
        /// </summary>
        public const string Name = "m_tablename";

        /// <summary>
        /// 是否发布更新
        /// </summary>
        public const string IsCopy = "m_is_publish";

        /// <summary>
        /// 异常品牌
        /// </summary>
        public const string ExceptionBrand = "m_exception_brand";

        /// <summary>
        /// 是否独立于品牌以包的方式发布
        /// </summary>
        public const string IsRemotePublish = "m_is_remote_publish";

        /// <summary>
        /// 异步更新时，异常品牌，不用更新
        /// </summary>
        public const string RemoteExceptionBrand = "m_remote_exception_brand";

        /// <summary>
        /// 更新管理备注
        /// </summary>
        public const string Remark = "m_remark";

        /// <summary>
        /// 记录状态
        /// </summary>
        public const string RecState = "m_rec_state";

        /// <summary>
        /// 操作时间
        /// </summary>
        public const string Timestamp = "m_time";
    }

    /// <summary>
    /// 部件库价格体系更新表定义
    /// </summary>
    public class BrandPricePublishTableFieldDefine
    {
        /// <summary>
        /// 表名
        /// </summary>
        public static readonly string TableName = "T_Price_PublishTable";

        /// <summary>
        /// 表名
        /// </summary>
        public static readonly string Name = "m_tablename";

        /// <summary>
        /// 是否发布更新
        /// </summary>
        public static readonly string IsCopy = "m_is_publish";

        /// <summary>
        /// 更新管理备注
        /// </summary>
        public static readonly string Remark = "m_remark";

        /// <summary>
        /// 记录状态
        /// </summary>
        public static readonly string RecState = "m_rec_state";

        /// <summary>
        /// 操作时间
        /// </summary>
        public static readonly string Timestamp = "m_time";
    }

    /// <summary>
    /// 品牌下载过滤表定义
    /// </summary>
    public class BrandDownloadFilterTableFieldDefine
    {
        /// <summary>
        /// 表名
        /// </summary>
        public static readonly string TableName = "T_Brand_FilterTable";

        /// <summary>
        /// 递增列
        /// </summary>
        public static readonly string RID = "m_rid";

        /// <summary>
        /// 表名
        /// </summary>
        public static readonly string Name = "m_tablename";

        /// <summary>
        /// 品牌编号
        /// </summary>
        public static readonly string BrandID = "m_brand_id";

        /// <summary>
        /// 备注说明
        /// </summary>
        public static readonly string Remark = "m_remark";

        /// <summary>
        /// 里程碑时间
        /// </summary>
        public static readonly string Time = "m_time";

        /// <summary>
        /// 记录状态
        /// </summary>
        public static readonly string RecState = "m_rec_state";

        /// <summary>
        /// 操作时间
        /// </summary>
        public static readonly string Timestamp = "m_time";
    }
}
