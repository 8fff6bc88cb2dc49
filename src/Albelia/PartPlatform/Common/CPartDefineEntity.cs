using quaveTia.Common;

namespace Albelia.PartPlatform.Common
{
    /// <summary>
    /// 部件库中部件结构数据库字段定义
    /// </summary>
    public class PartStructFieldDefine
    {
        /// <summary>
        /// 表名
        /// </summary>
        public const string TableName = "T_Model_PartStruct";

        /// <summary>
        /// 递增列
        /// </summary>
        public const string RID = "m_id";

        /// <summary>
        /// 品牌编号
        /// </summary>
        public const string BrandID = "m_brand_id";

        /// <summary>
        /// 父类别编号
        /// </summary>
        public const string ParentDefineID = "m_parentdefine_id";

        /// <summary>
        /// 元素编号
        /// </summary>
        public const string ElementID = "m_element_id";

        /// <summary>
        /// 构件类型
        /// </summary>
        public const string ElementDefineID = "m_elementdefine_id";

        /// <summary>
        /// 构件名
        /// </summary>
        public const string Name = "m_name";

        /// <summary>
        /// 构件展示名
        /// </summary>
        public const string DisplayName = "m_display_name";

        /// <summary>
        /// 部件结构体对象
        /// </summary>
        public const string StructObj = "m_struct_obj";

        /// <summary>
        /// 备注
        /// </summary>
        public const string Remark = "m_remark";

        /// <summary>
        /// 属性名
        /// </summary>
        public const string PropName = "m_prop_name";

        /// <summary>
        /// 记录状态
        /// </summary>
        public const string RecState = "m_rec_state";

        /// <summary>
        /// 顺序号
        /// </summary>
        public const string Order = "m_order";

        /// <summary>
        /// 是否是零件中间变量
        /// </summary>
        public const string IsTempVariable = "m_is_temp_variable";

        /// <summary>
        /// 零件中间变量名
        /// </summary>
        public const string TempVariableName = "m_temp_variable_name";
    }

    /// <summary>
    /// 部件库中部件数据库字段定义
    /// </summary>
    public static class PartFieldDefine
    {
        /// <summary>
        /// 表名
        /// </summary>
        public const string TableName = "T_Part";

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
        /// 部件编号
        /// </summary>
        public const string PartID = "m_part_id";

        /// <summary>
        /// 部件名称
        /// </summary>
        public const string Name = "m_name";

        /// <summary>
        /// 父部件编号
        /// </summary>
        public const string ParentPartID = "m_parent_part_id";

        /// <summary>
        /// 部件类型
        /// </summary>
        public const string PartDefineID = "m_partdefine_id";

        /// <summary>
        /// 设计数据
        /// </summary>
        public const string DesignData = "m_design_data";

        /// <summary>
        /// 设计作者
        /// </summary>
        public const string DesignerID = "m_designer_id";

        /// <summary>
        /// 形状的位图
        /// </summary>
        public const string PartBitmap = "m_bitmap";

        /// <summary>
        /// 部件在部件编辑器中创建
        /// </summary>
        public const string IsCreatedByEditor = "m_IsCreatedByEditor";

        /// <summary>
        /// 是否显示
        /// </summary>
        public const string IsShow = "m_IsShow";

        /// <summary>
        /// 是否虚拟部件
        /// </summary>
        public const string IsVirtual = "m_IsVirtual";

        /// <summary>
        /// 未知
        /// </summary>
        public const string IsDetail = "m_IsDetail";

        /// <summary>
        /// 编码
        /// </summary>
        public const string Code = "m_code";

        /// <summary>
        /// 物品名称
        /// </summary>
        public const string ObjectName = "m_object_name";

        /// <summary>
        /// 规格
        /// </summary>
        public const string SizeSpec = "m_sizespec";

        /// <summary>
        /// 颜色编码
        /// </summary>
        public const string ColorCode = "m_color_code";

        /// <summary>
        /// 部件种类
        /// </summary>
        public const string ProductKind = "m_productkind";

        /// <summary>
        /// 偏移
        /// </summary>
        public const string D1Name = "m_d1name";

        /// <summary>
        /// 高度
        /// </summary>
        public const string D2Name = "m_d2name";

        /// <summary>
        /// 宽度
        /// </summary>
        public const string D3Name = "m_d3name";

        /// <summary>
        /// 偏移
        /// </summary>
        public const string D1 = "m_d1";

        /// <summary>
        /// 高度
        /// </summary>
        public const string D2 = "m_d2";

        /// <summary>
        /// 宽度
        /// </summary>
        public const string D3 = "m_d3";

        /// <summary>
        /// 面积
        /// </summary>
        public const string Acreage = "m_acreage";

        /// <summary>
        /// 体积
        /// </summary>
        public const string Volume = "m_volume";

        /// <summary>
        /// 重量
        /// </summary>
        public const string Weight = "m_weight";

        /// <summary>
        /// 数量
        /// </summary>
        public const string Amount = "m_amount";

        /// <summary>
        /// 单价
        /// </summary>
        public const string Price = "m_price";

        /// <summary>
        /// 金额
        /// </summary>
        public const string Money = "m_money";

        /// <summary>
        /// 价格单位
        /// </summary>
        public const string PriceUnit = "m_priceunit";

        /// <summary>
        /// 单位
        /// </summary>
        public const string Unit = "m_unit";

        /// <summary>
        /// 下料价格
        /// </summary>
        public const string CaiPrice = "m_cai_price";

        /// <summary>
        /// 自排序
        /// </summary>
        public const string CustomSort = "m_custom_sort";

        /// <summary>
        /// 是否是叶子节点
        /// </summary>
        public const string IsLeaf = "m_islast";

        /// <summary>
        /// 属性
        /// </summary>
        public const string Properties = "m_properties";

        /// <summary>
        /// 备注
        /// </summary>
        public const string Remark = "m_remark";

        /// <summary>
        /// 组件代表部件的状态
        /// </summary>
        public const string ProcessMode = "m_process_mode";

        /// <summary>
        /// 部件是否有自己的价格
        /// </summary> 
        public const string HasOwnPrice = "m_hasownprice";

        /// <summary>
        /// 所属部件ID
        /// </summary> 
        public const string OwnerPartID = "m_owner_part_id";

        /// <summary>
        /// 所属组件ID
        /// </summary> 
        public const string OwnerComponentID = "m_owner_component_id";

        /// <summary>
        /// 组件中所属部件的编号
        /// </summary> 
        public const string GroupIndex = "m_group_index";

        /// <summary>
        /// 部件内部使用的标签
        /// </summary> 
        public const string ItemTag = "m_item_tag";

        /// <summary>
        /// 部件内部使用的标签
        /// </summary> 
        public const string DetailitemTag = "m_detailitem_tag";

        /// <summary>
        /// 材料厚
        /// </summary>
        public static string Thickness = "m_thickness";

        /// <summary>
        /// 完成尺寸：除去损耗后的w
        /// </summary>
        public static string FinalWidth = "m_final_width";

        /// <summary>
        /// 完成尺寸：除去损耗后的l
        /// </summary>
        public static string FinalLength = "m_final_length";

        /// <summary>
        /// 下料尺寸w
        /// </summary>
        public static string CutWidth = "m_cut_width";

        /// <summary>
        /// 下料尺寸l
        /// </summary>
        public static string CutLength = "m_cut_length";

    }
}
