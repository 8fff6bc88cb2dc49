using quaveTia.Common.Data;

namespace Albelia.Common
{
    /// <summary>
    /// 品牌列表字段定义
    /// </summary>
    public struct TBrandofCommon
    {
        /// <summary>表名</summary>
        public const string TableName = "T_BrandList";
        /// <summary>行标识字</summary>
        public const string RID = "m_rid";
        /// <summary>序列号</summary>
        public const string SN = "m_sn";
        /// <summary>排序</summary>
        public const string Order = "m_order";
        /// <summary>品牌编码</summary>
        public const string BrandID = "m_brand_id";
        /// <summary>品牌名称</summary>
        public const string Name_CN = "m_brand_name";
        /// <summary>英文简称</summary>
        public const string Nname_EN = "m_name_en";
        /// <summary>品牌种类</summary>
        public const string BrandProductType = "m_brand_product_type";
        /// <summary>是否显示</summary>
        public const string IsDisplay = "m_is_display";
        /// <summary>是否预加载</summary>
        public const string IsBeforehandLoad = "m_is_beforehandload";
        /// <summary>记录状态</summary>
        public const string RecState = "m_rec_state";
        /// <summary>记录时间</summary>
        public const string Time = "m_time";
    }
}
