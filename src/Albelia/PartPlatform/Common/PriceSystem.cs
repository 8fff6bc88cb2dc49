using System;

namespace Albelia.PartPlatform.Common
{
    /// <summary>
    /// 品牌信息表 数据库字段定义
    /// </summary>
    public class CBrandInfoFieldName
    {
        /// <summary>
        /// 表名
        /// </summary>
        public const string TableName = "T_BrandInfo";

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
        /// 授权代码
        /// </summary>
        public const string AccountCode = "m_account_code";

        /// <summary>
        /// 品牌名称
        /// </summary>
        public const string BrandName = "m_brand_name";

        /// <summary>
        /// 是否企业自有品牌
        /// </summary>
        public const string IsOwner = "m_is_owner";

        /// <summary>
        /// 是否私有品牌
        /// </summary>
        public const string IsPrivate = "m_is_custom";

        /// <summary>
        /// 是否进行本地计算
        /// </summary>
        public const string IsLocalCalculate = "m_is_calculatebylocal";

        /// <summary>
        /// 是否实时更新
        /// </summary>
        public const string IsUpdate = "m_is_update";

        /// <summary>
        /// 是否会员已经购买了该品牌
        /// </summary>
        public const string DisplayDetail = "m_display_detail";
    }

    /// <summary>
    /// 部件属性尺寸规格基础价格表 数据库字段定义
    /// </summary>
    public class TComponentSizePriceField
    {
        /// <summary>
        /// 表名
        /// </summary>
        public const string TableName = "T_Component_SizePrice";

        /// <summary>
        /// 递增列
        /// </summary>
        public const string RID = "m_rid";

        /// <summary>
        /// 排序号
        /// </summary>
        public const string SN = "m_sn";

        /// <summary>
        /// 商品分类ID
        /// </summary>
        public const string GoodsSortID = "m_goods_sort_id";

        /// <summary>
        /// 小分类ID
        /// </summary>
        public const string SmallSortID = "m_small_sort_id";

        /// <summary>
        /// 部件内码
        /// </summary>
        public const string Syscode = "m_syscode";

        /// <summary>
        /// 部件编码
        /// </summary>
        public const string Code = "m_code";

        /// <summary>
        /// 部件名称
        /// </summary>
        public const string Name = "m_name";

        /// <summary>
        /// 记忆码
        /// </summary>
        public const string MemoryCode = "m_memory_code";

        /// <summary>
        /// 厂家编码
        /// </summary>
        public const string FactoryCode = "m_factory_code";

        /// <summary>
        /// 厂家名称
        /// </summary>
        public const string FactoryName = "m_factory_name";

        /// <summary>
        /// 规格
        /// </summary>
        public const string Spec = "m_spec";

        /// <summary>
        /// 型号
        /// </summary>
        public const string TypeCode = "m_type_code";
        /// <summary>
        /// 材料厚
        /// </summary>
        public const string D1 = "m_d1";
        /// <summary>
        /// 宽
        /// </summary>
        public const string D2 = "m_d2";
        /// <summary>
        /// 长
        /// </summary>
        public const string D3 = "m_d3";
        /// <summary>
        /// 颜色编码
        /// </summary>
        public const string ColorCode = "m_color_code";

        /// <summary>
        /// 颜色名称
        /// </summary>
        public const string ColorName = "m_color_name";

        /// <summary>
        /// 最小数量
        /// </summary>
        public const string MinAmount = "m_minamount";

        /// <summary>
        /// 价格的单位
        /// </summary>
        public const string Computunit = "m_computunit";

        /// <summary>
        /// 单价
        /// </summary>
        public const string Price = "m_price";

    }

    /// <summary>
    /// 部件属性基础价格表 数据库字段定义
    /// </summary>
    public class TComponentColorPriceField
    {
        /// <summary>
        /// 表名
        /// </summary>
        public const string TableName = "T_Component_ColorPrice";

        /// <summary>
        /// 递增列
        /// </summary>
        public const string RID = "m_rid";

        /// <summary>
        /// 排序号
        /// </summary>
        public const string SN = "m_sn";

        /// <summary>
        /// 颜色编码
        /// </summary>
        public const string ColorCode = "m_color_code";


        /// <summary>
        /// 颜色名称
        /// </summary>
        public const string ColorName = "m_color_name";


        /// <summary>
        /// 单价
        /// </summary>
        public const string Price = "m_price";

    }

    /// <summary>
    /// 价格分级价格等级管理 数据库字段定义
    /// </summary>
    public class TPriceGroupPriceGradeDefine
    {
        /// <summary>
        /// 表名
        /// </summary>
        public static string TableName = "T_PriceGroup_PriceGrade";

        /// <summary>
        /// 递增列
        /// </summary>
        public static string RID = "m_rid";

        /// <summary>
        /// 品牌ID
        /// </summary>
        public static string BrandID = "m_brand_id";

        /// <summary>
        /// 价格分级ID
        /// </summary>
        public static string PriceGroupID = "m_price_group_id";

        /// <summary>
        /// 价格等级名称
        /// </summary>
        public static string GradeName = "m_grade_name";

        /// <summary>
        /// 价格等级系数
        /// </summary>
        public static string Value = "m_value";

        /// <summary>
        /// 记录状态
        /// </summary>
        public static string RecState = "m_rec_state";

        /// <summary>
        /// 时间
        /// </summary>
        public static string Time = "m_time";
    }
}
