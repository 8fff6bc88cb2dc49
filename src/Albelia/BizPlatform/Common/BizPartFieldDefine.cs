namespace Albelia.BizPlatform.Common
{
    /// <summary>
    /// 业务零件基础字段定义
    /// </summary>
    public class BizPartFieldDefine
    {
        /// <summary>
        /// 表名
        /// </summary>
        public const string TableName = "T_Part";

        /// <summary>
        /// 表ID（主键）
        /// </summary>
        public const string RID = "m_rid";

        /// <summary>
        /// 序号
        /// </summary>
        public const string SN = "m_sn";

        /// <summary>
        /// 机构ID
        /// </summary>
        public const string OrganCode = "m_organ_code";

        /// <summary>
        /// 文档标识
        /// </summary>
        public const string DocToken = "m_doc_token";

        /// <summary>
        /// 项目ID
        /// </summary>
        public const string ProjectID = "m_project_id";

        /// <summary>
        /// 文档ID（零件文档）
        /// </summary>
        public const string PartDocumentID = "m_partdoc_id";

        /// <summary>
        /// 区域ID
        /// </summary>
        public const string AreaID = "m_area_id";

        /// <summary>
        /// 品牌ID
        /// </summary>
        public const string BrandID = "m_brand_id";

        /// <summary>
        /// 房间状态编号
        /// </summary>
        public const string StatCode = "m_stat_code";

        /// <summary>
        /// 上级零件ID（文件夹或组合件ID）
        /// </summary>
        public const string HostPartID = "m_host_part_id";

        /// <summary>
        /// 上级零件ID
        /// </summary>
        public const string ParentPartID = "m_parent_part_id";

        /// <summary>
        /// 业务零件ID
        /// </summary>
        public const string BizPartID = "m_bizpart_id";

        /// <summary>
        /// 零件ID
        /// </summary>
        public const string PartID = "m_part_id";

        /// <summary>
        /// 零件定义ID
        /// </summary>
        public const string PartDefineID = "m_partdefine_id";

        /// <summary>
        /// 设计员ID
        /// </summary>
        public const string DesignerID = "m_designer_id";

        /// <summary>
        /// 品牌部件编号
        /// </summary>
        public const string Code = "m_code";

        /// <summary>
        /// 名称
        /// </summary>
        public const string Name = "m_name";

        /// <summary>
        /// 零件名称
        /// </summary>
        public const string ObjectName = "m_object_name";

        /// <summary>
        /// 规格描述
        /// </summary>
        public const string SizeSpec = "m_sizespec";

        /// <summary>
        /// 颜色代码
        /// </summary>
        public const string ColorCode = "m_color_code";

        /// <summary>
        /// 物料种类
        /// </summary>
        public const string ProductKind = "m_productkind";

        /// <summary>
        /// D1名称（后）
        /// </summary>
        public const string D1Name = "m_d1name";

        /// <summary>
        /// D2名称（左）
        /// </summary>
        public const string D2Name = "m_d2name";

        /// <summary>
        /// D3名称（下）
        /// </summary>
        public const string D3Name = "m_d3name";

        /// <summary>
        /// D1值（后）
        /// </summary>
        public const string D1 = "m_d1";

        /// <summary>
        /// D2值（左）
        /// </summary>
        public const string D2 = "m_d2";

        /// <summary>
        /// D3值（下）
        /// </summary>
        public const string D3 = "m_d3";

        /// <summary>
        /// 材料总长
        /// </summary>
        public const string Acreage = "m_acreage";

        /// <summary>
        /// 体积
        /// </summary>
        public const string Volume = "m_volume";

        /// <summary>
        /// 重量Weight
        /// </summary>
        public const string Weight = "m_weight";

        /// <summary>
        /// 数量
        /// </summary>
        public const string Amount = "m_amount";

        /// <summary>
        /// 单件数量
        /// </summary>
        public const string SingleAmount = "m_single_amount";

        /// <summary>
        /// 单价
        /// </summary>
        public const string Price = "m_price";

        /// <summary>
        /// 金额
        /// </summary>
        public const string Money = "m_money";

        /// <summary>
        /// 单位
        /// </summary>
        public const string Unit = "m_unit";

        /// <summary>
        /// 加工方式
        /// </summary>
        public const string ProcessMode = "m_process_mode";

        /// <summary>
        /// 设计数据
        /// </summary>
        public const string DesignData = "m_design_data";

        /// <summary>
        /// 用户定排序
        /// </summary>
        public const string CustomSort = "m_custom_sort";

        /// <summary>
        /// 图片
        /// </summary>
        public const string PartBitmap = "m_bitmap";

        /// <summary>
        /// 是否是叶子零件
        /// </summary>
        public const string IsLeaf = "m_islast";

        /// <summary>
        /// 零件属性
        /// </summary>
        public const string Properties = "m_properties";

        /// <summary>
        /// 备注
        /// </summary>
        public const string Remark = "m_remark";

        /// <summary>
        /// 是否拥有自己的报价
        /// </summary>
        public const string HasOwnPrice = "m_hasownprice";

        /// <summary>
        /// 零件路径
        /// </summary>
        public const string PartPath = "m_part_path";

        /// <summary>
        /// 是否是定制报价
        /// </summary>
        public const string IsQuotePrice = "m_is_quoteprice";

        /// <summary>
        /// 报价排序
        /// </summary>
        public const string QuoteSort = "m_quote_sort";

        /// <summary>
        /// 是否为其他制图
        /// </summary>
        public const string IsBelreviaDraw = "m_is_belrevia_draw";

        /// <summary>
        /// 图纸编号
        /// </summary>
        public const string DrawingNo = "m_drawing_no";

        /// <summary>
        /// 组号
        /// </summary>
        public const string GroupIndex = "m_group_index";

        /// <summary>
        /// 正面耳件编号
        /// </summary>
        public const string ItemTag = "m_item_tag";

        /// <summary>
        /// 反面耳件编号
        /// </summary>
        public const string DetailitemTag = "m_detailitem_tag";

        /// <summary>
        /// 大六面体零件是否是由编辑器创建（完成全部修改，也是T）
        /// </summary>
        public const string IsCreatedByEditor = "m_iscreatedbyeditor";

        /// <summary>
        /// 零件是否显示
        /// </summary>
        public const string IsShow = "m_isshow";

        /// <summary>
        /// 零件是否是虚拟的
        /// </summary>
        public const string IsVirtual = "m_isvirtual";

        /// <summary>
        /// BizPartComponentFieldDefine and TSinglePartProcessModeFieldDefine inherit every name
        /// here, so a change here changes their columns too. Several member names differ from their
        /// columns: IsLeaf is m_islast, PartBitmap is m_bitmap, ProductLocation is m_part_location
        /// and PartDocumentID is m_partdoc_id. TProcessAnalyseFile.DesignBillID names that same
        /// m_partdoc_id column. HostPartID and ParentPartID are separate columns. All members are
        /// const and compiled into callers, so changing a value needs every dependent assembly
        /// rebuilt.
        /// </summary>
        public const string IsDetail = "m_isdetail";

        /// <summary>
        /// 零件是否为物料
        /// </summary>
        public const string IsProductPart = "m_isproductpart";

        /// <summary>
        /// 零件位置（左上前远右下后近）
        /// </summary>
        public const string ProductLocation = "m_part_location";

        /// <summary>
        /// 合并控制状态（{合并的前拼接的零件},{合并的父零件},{隐藏的子零件}）
        /// </summary>
        public const string RecState = "m_rec_state";
    }
}
