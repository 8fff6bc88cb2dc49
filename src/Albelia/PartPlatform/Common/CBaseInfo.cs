namespace Albelia.PartPlatform.Common
{
    /// <summary>
    /// 品牌基础信息数据库字段定义
    /// </summary>
    public class CBaseStyleFieldDefine
    {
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
        /// 目录标识
        /// </summary>
        public const string CatalogID = "m_catalog_id";

        /// <summary>
        /// 作者标识
        /// </summary>
        public const string DesignerID = "m_designer_id";

        /// <summary>
        /// 标识
        /// </summary>
        public const string StyleID = "m_style_id";

        /// <summary>
        /// 预览文件
        /// </summary>
        public const string PreviewFile = "m_previewfile";

        /// <summary>
        /// 最小宽度
        /// </summary>
        public const string MinWidth = "m_minwidth";

        /// <summary>
        /// 最大宽度
        /// </summary>
        public const string MaxWidth = "m_maxwidth";

        /// <summary>
        /// 最小高度
        /// </summary>
        public const string MinHeight = "m_minheight";

        /// <summary>
        /// 最大高度
        /// </summary>
        public const string MaxHeight = "m_maxheight";

        /// <summary>
        /// 编码
        /// </summary>
        public const string Code = "m_code";

        /// <summary>
        /// 名称
        /// </summary>
        public const string Name = "m_name";

        /// <summary>
        /// 数据
        /// </summary>
        public const string Data = "m_data";

        /// <summary>
        /// 在线效果图文件指向
        /// </summary>
        public const string FlashFile = "m_flashfile";

        /// <summary>
        /// 标签
        /// </summary>
        public const string RuleID = "m_rule_id";

        /// <summary>
        /// 是否数据来自电子目录
        /// </summary>
        public const string IsFactory = "m_is_factory";
  
        /// <summary>
        /// 是否数据为标准板
        /// </summary>
        public const string IsStand = "m_isstand";

        /// <summary>
        /// 产品样式
        /// </summary>
        public const string ProductStyle = "m_product_style";

        /// <summary>
        /// 主视类别
        /// </summary>
        public const string Part = "m_part";

        /// <summary>
        /// 产品预览图
        /// </summary>
        public const string PreviewBmp = "m_preview_bmp";

        /// <summary>
        /// 顺序
        /// </summary>
        public const string Order = "m_order";

        /// <summary>
        /// 操作时间
        /// </summary>
        public const string Timestamp = "m_time";


        /// <summary>
        /// 行时间戳
        /// </summary>
        public const string RowVersion = "m_row_version";

        /// <summary>
        /// 记录状态
        /// </summary>
        public const string RecState = "m_rec_state";
    }

    /// <summary>
    /// 产品样式数据库字段定义
    /// </summary>
    public class ProductStyleFieldDefine : CBaseStyleFieldDefine
    {
        /// <summary>
        /// 表名
        /// </summary>
        public const string TableName = "T_ProductStyle";

        /// <summary>
        /// 产品样式尺寸数据
        /// </summary>
        public const string StyleSizeData = "m_style_size_data";
    }

    /// <summary>
    /// 工厂样式数据库字段定义
    /// </summary>
    public class TFactoryProductStyleFieldDefine : CBaseStyleFieldDefine
    {
        /// <summary>
        /// 表名
        /// </summary>
        public const string TableName = "T_Factory_ProductStyle";
    }

    /// <summary>
    /// 工厂样式中部件尺寸数据库字段定义
    /// </summary>
    public class TFactoryStyleSizeFieldDefine
    {
        /// <summary>
        /// 表名
        /// </summary>
        public const string TableName = "T_FactoryStyle_Size";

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
        /// 标识
        /// </summary>
        public const string StyleID = "m_style_id";

        /// <summary>
        /// 面板厚度
        /// </summary>
        public const string D1 = "m_d1";

        /// <summary>
        /// 面板宽度
        /// </summary>
        public const string D2 = "m_d2";

        /// <summary>
        /// 面板长度
        /// </summary>
        public const string D3 = "m_d3";

        /// <summary>
        /// 操作时间
        /// </summary>
        public const string Timestamp = "m_time";

        /// <summary>
        /// 行时间戳
        /// </summary>
        public const string RowVersion = "m_row_version";

        /// <summary>
        /// 记录状态
        /// </summary>
        public const string RecState = "m_rec_state";
    }
}
