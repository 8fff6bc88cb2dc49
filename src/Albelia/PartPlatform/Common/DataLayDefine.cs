/*
 * Maps the part platform's database schema to string constants, so data-access code can name
 * tables and columns by symbol instead of by literal. PartPlatformTableDefines lists table names,
 * and each static class or const-only struct then describes one table: TableName plus one constant
 * per column. SBrandInfo is the only type that holds instance data. Nothing here runs or keeps
 * state; types are linked only where the same literal is repeated in several of them, so a rename
 * has to be made in every copy. Every member is a public const, so its value is compiled into each
 * caller, and another assembly sees a changed value only after it is rebuilt.
 */
using System;

namespace Albelia.PartPlatform.Common
{
    /// <summary>
    /// 部件快速定制平台表常量定义
    /// </summary>
    public struct PartPlatformTableDefines
    {
        /// <summary>
        /// Several of these names reappear below as the TableName of a column class, each as its
        /// own separate constant.
        /// </summary>
        public const string T_BrandList = "T_BrandList";// 品牌列表
        public const string T_Designer_Params = "T_Designer_Params";// 设计者参数定义
        public const string T_Designer_ParamValueList = "T_Designer_ParamValueList";// 设计者参数定义值对应的值
        public const string T_Designer_Sectors = "T_Designer_Sectors";// 设计者分区定义
        public const string T_Expert_Fact = "T_Expert_Fact";// 知识库的原子集
        public const string T_Expert_Rule = "T_Expert_Rule";// 规则
        /// <summary>
        /// The same literal is Expert_RuleFact.TableName, whose columns join a rule (m_rule_id) to
        /// a fact (m_fact_id) along with a property name, a value and a conclusion flag.
        /// </summary>
        public const string T_Expert_RuleFact = "T_Expert_RuleFact";// 知识库规则对应原子关系
        /// <summary>
        /// MaterialFieldDefine.TableName and MaterPriceFieldDefine.TableName both repeat this
        /// literal, so two column sets describe this one table.
        /// </summary>
        public const string T_Model_Material = "T_Model_Material";// 材料定义
        /// <summary>
        /// Repeated as MaterialColorFieldDefine.TableName.
        /// </summary>
        public const string T_Model_MaterialColor = "T_Model_MaterialColor";// 材料的颜色定义
        /// <summary>
        /// Repeated as MaterialColorSortFieldDefine.TableName, whose rows form a tree through
        /// m_parentsort_id.
        /// </summary>
        public const string T_Model_MaterialColorSort = "T_Model_MaterialColorSort";// 材料颜色的分类树
        /// <summary>
        /// Repeated as PartDefineFieldDefine.TableName.
        /// </summary>
        public const string T_Model_PartDefine = "T_Model_PartDefine";// 部件的类型
        /// <summary>
        /// Repeated as PartDefineSortFieldDefine.TableName, also a tree linked through
        /// m_parentsort_id, like the color sort table.
        /// </summary>
        public const string T_Model_PartDefineSort = "T_Model_PartDefineSort";// 部件类型的分类树
        /// <summary>
        /// Unlike most of its neighbours, this name is not repeated as the TableName of any column
        /// class in this file.
        /// </summary>
        public const string T_Model_PartStruct = "T_Model_PartStruct";//部件的类型
        /// <summary>
        /// Repeated as PartDefineShapeDefine.TableName, whose rows tie a shape (m_shape_id) to a
        /// part type (m_partdefine_id).
        /// </summary>
        public const string T_PartDefine_ShapeDefine = "T_PartDefine_ShapeDefine";// 部件类型的形体定义
        /// <summary>
        /// Repeated as ShapeDefine_ParamDefine.TableName, whose rows refer to a shape through the
        /// same m_shape_id column name.
        /// </summary>
        public const string T_PartDefine_ShapeDefine_ParamDefine = "T_PartDefine_ShapeDefine_ParamDefine";// 部件类型形体的参数定义
        /// <summary>
        /// Repeated as ProductCatalogFieldDefine.TableName.
        /// </summary>
        public const string T_ProductCatalog = "T_ProductCatalog";// 产品类型目录集
        /// <summary>
        /// Repeated as ProductCatalog_DesignerFieldDefine.TableName.
        /// </summary>
        public const string T_ProductCatalog_Designer = "T_ProductCatalog_Designer";// 产品类型的设计师承载
        /// <summary>
        /// Repeated as SearchEngineFieldDefine.TableName.
        /// </summary>
        public const string T_ProductCatalog_SearchEngine = "T_ProductCatalog_SearchEngine";// 产品类型对应的产品选择器
        public const string T_ProductDesigner = "T_ProductDesigner";// 产品系列分组
        public const string T_ProductStyle = "T_ProductStyle";// 产品风格
        /// <summary>
        /// Repeated as PropEditorFieldDefine.TableName.
        /// </summary>
        public const string T_PropEditor = "T_PropEditor";// 属性编辑器
        /// <summary>
        /// Repeated as PropEditorValueFieldDefine.TableName, whose rows refer back to an editor
        /// through m_editor_id.
        /// </summary>
        public const string T_PropEditor_ValueList = "T_PropEditor_ValueList";// 属性编辑器值列表
        /// <summary>
        /// Repeated as PartTempleteFieldDefine.TableName.
        /// </summary>
        public const string T_Model_PartTemplete = "T_Model_PartTemplete";
    }

    /// <summary>
    /// A mutable value type: assigning it or passing it by value copies all seven fields, so
    /// changing a copy leaves the original untouched. When created with default or new
    /// SBrandInfo(), its strings are null and its four flags are false.
    /// </summary>
    public struct SBrandInfo
    {
        public string BrandID;      // 品牌ID
        public string BrandName;    // 英文品牌名
        public string BrandName_CN; // 中文品牌名
        public bool IsOwner;        // 是否产品研发部
        public bool IsPrivater;     // 是否私有品牌
        public bool IsLocalCalculate; // 是否本地计算
        public bool IsDisplayDetail;  // 是否显示明细
    }

    #region 场景组件定义表名与列名
    /// <summary>部件类型定义表名称
    /// </summary>
    public static class PartDefineFieldDefine
    {
        /// <summary>部件类型定义表名</summary>
        public const string TableName = "T_Model_PartDefine";
        /// <summary>记录标识字段</summary>
        public const string RID = "m_id";
        /// <summary>SQL SERVER的顺序号</summary>
        public const string SN = "m_sn";
        /// <summary>品牌标识</summary>
        public const string BrandID = "m_brand_id";
        /// <summary>部件类型的分类标识</summary>
        public const string SortID = "m_sort_id";
        /// <summary>部件类型标识</summary>
        public const string PartDefineID = "m_partdefine_id";
        /// <summary>设计者标识</summary>
        public const string DesignerID = "m_designer_id";
        /// <summary>产品类型的标识</summary>
        public const string ProductCatalogID = "m_catalog_id";
        /// <summary>部件类型编码</summary>
        public const string Code = "m_code";
        /// <summary>部件类型名称</summary>
        public const string Name = "m_name";
        /// <summary>部件类型的对象化实现类名</summary>
        public const string PartClassName = "m_part_classname";
        /// <summary>部件类型对应的产品类型</summary>
        public const string ProductKind = "m_productkind";
        /// <summary>是否可见</summary>
        public const string Visible = "m_visible";
        /// <summary>说明图片的地址</summary>
        public const string PicPath = "m_pic_path";
        /// <summary>部件类型定义XMl数据内容，部分数据库不支持（SQLSERVER),改为文件存储</summary>
        public const string PartDefine = "m_partdefine";
        /// <summary>部件类型计算式</summary>
        public const string Formula = "m_Formula";
        /// <summary>是否有形体模型的图形数据</summary>
        public const string IsGraphics = "m_is_graphics";
        /// <summary>封装型的部件大小是否根据构成部件计算得出</summary>
        public const string PackTime = "m_pack_time";
        /// <summary>记录的备注信息</summary>
        public const string Remark = "m_remark";
        /// <summary>记录修改的时间戳</summary>
        public const string TimeStamp = "m_time";
        /// <summary>是否是结构化组件</summary>
        public const string IsBizDetail = "m_isbizdetail";
        /// <summary>是否支持动态部件构造</summary>
        public const string PartStruct = "m_part_struct";
        /// <summary>使用频率</summary>
        public const string UseFrequency = "m_use_frequency";
        /// <summary>排列顺序</summary>
        public const string Order = "m_order";
        /// <summary>时间戳</summary>
        public const string Time = "m_time";
        /// <summary>记录状态</summary>
        public const string RecState = "m_rec_state";
    }
    /// <summary>
    /// The identifier column here is m_rid, whereas PartDefineFieldDefine.RID is m_id, so RID
    /// constants cannot be swapped between classes. CatalogID uses the same column name,
    /// m_catalog_id, as PartDefineFieldDefine.ProductCatalogID and the two catalog link tables
    /// below. Timestamp (m_time) and RowVersion (m_row_version) are two different columns, even
    /// though their doc comments read alike.
    /// </summary>
    public static class ProductCatalogFieldDefine
    {
        /// <summary>产品类型定义的表名</summary>
        public const string TableName = "T_ProductCatalog";

        // 字段列表

        /// <summary>SQL Server的自然顺序号，一般与业务无关，E_D_P内部使用</summary>
        public const string RID = "m_rid";
        /// <summary>因为各种原因需要产品保留一个SN,易于从后台数据库反向查找</summary>
        public const string SN = "m_sn";
        /// <summary>产品类型所属品牌的标识</summary>
        public const string BrandID = "m_brand_id";
        /// <summary>产品类型标识</summary>
        public const string CatalogID = "m_catalog_id";
        /// <summary>产品类型的序号</summary>
        public const string Index = "m_index";
        /// <summary>产品类型编号</summary>
        public const string Code = "m_code";
        /// <summary>产品类型的名称</summary>
        public const string Name = "m_name";
        /// <summary>产品类型的关键字</summary>
        public const string Key = "m_key";
        /// <summary>产品类型的目录关系</summary>
        public const string CatalogPath = "m_catalog_path";
        /// <summary>是否是快捷菜单</summary>
        public const string IsShortcut = "m_isshortcut";
        /// <summary>快捷菜单的排序顺序</summary>
        public const string ShortcutSort = "m_shortcut_sort";
        /// <summary>是否可见</summary>
        public const string Visible = "m_visible";
        /// <summary>产品类型垂直方向是否有高度</summary>
        public const string FromGround = "m_from_ground";
        /// <summary>产品类型是否搁在地面</summary>
        public const string IsTopToGround = "m_is_top_to_ground";
        /// <summary>产品类型是否有挡板</summary>
        public const string HasDesktop = "m_has_desktop";
        /// <summary>产品类型是否有台脚</summary>
        public const string HasPlinth = "m_has_plinth";
        /// <summary>该记录的相关备注信息</summary>
        public const string Remark = "m_remark";
        /// <summary>记录修改的时间戳</summary>
        public const string Timestamp = "m_time";
        /// <summary>记录修改的时间戳</summary>
        public const string RowVersion = "m_row_version";
        /// <summary>记录的状态（正常，修改，插入等）</summary>
        public const string RecState = "m_rec_state";
    }
    /// <summary>
    /// Links a product catalog to a designer. CatalogID has the same column name as in
    /// ProductCatalogFieldDefine, and DesignerID the same as PartDefineFieldDefine.DesignerID; both
    /// sit beside m_brand_id. Order (m_order) also shares its column name with
    /// PartDefineFieldDefine.Order.
    /// </summary>
    public static class ProductCatalog_DesignerFieldDefine
    {
        /// <summary>产品类型的设计师承载的表名</summary>
        public const string TableName = "T_ProductCatalog_Designer";

        // 字段列表

        /// <summary>SQL Server的自然顺序号，一般与业务无关，VCL程序内部使用</summary>
        public const string RID = "m_rid";
        /// <summary>因为各种原因需要产品保留一个SN,易于从后台数据库反向查找MaterialType用</summary>
        public const string SN = "m_sn";
        /// <summary>产品类型所属品牌的标识</summary>
        public const string BrandID = "m_brand_id";
        /// <summary>产品类型标识</summary>
        public const string CatalogID = "m_catalog_id";
        /// <summary>设计者标识</summary>
        public const string DesignerID = "m_designer_id";
        /// <summary>排序顺序</summary>
        public const string Order = "m_order";
        /// <summary>记录修改的时间戳</summary>
        public const string Timestamp = "m_time";
        /// <summary>记录修改的时间戳</summary>
        public const string RowVersion = "m_row_version";
        /// <summary>记录的状态（正常，修改，插入等）</summary>
        public const string RecState = "m_rec_state";
    }
    /// <summary>
    /// Holds search engine rows per catalog, which share the m_catalog_id column name with the
    /// catalog table. PluginID and ProgramName use the same column names, m_plugin_id and
    /// m_program_name, as PartDefineShapeDefine, and ProgramName also matches
    /// PropEditorFieldDefine.ProgramName.
    /// </summary>
    public static class SearchEngineFieldDefine
    {
        /// <summary>产品类型对应的产品选择器的表名</summary>
        public const string TableName = "T_ProductCatalog_SearchEngine";

        // 字段列表
        /// <summary>SQL Server的自然顺序号，一般与业务无关，VCL程序内部使用</summary>
        public const string RID = "m_rid";
        /// <summary>因为各种原因需要产品保留一个SN,易于从后台数据库反向查找MaterialType用</summary>
        public const string SN = "m_sn";
        /// <summary>产品类型所属品牌的标识</summary>
        public const string BrandID = "m_brand_id";
        /// <summary>产品类型标识</summary>
        public const string CatalogID = "m_catalog_id";
        /// <summary>选择器的标识</summary>
        public const string EngineID = "m_engine_id";
        /// <summary>选择器的编号</summary>
        public const string Code = "m_code";
        /// <summary>选择器的名称</summary>
        public const string Name = "m_name";
        /// <summary>选择的条件集合</summary>
        public const string Facts = "m_facts";
        /// <summary>选择器的插件标识</summary>
        public const string PluginID = "m_plugin_id";
        /// <summary>选择器的程序名称</summary>
        public const string ProgramName = "m_program_name";
        /// <summary>记录修改的时间戳</summary>
        public const string Timestamp = "m_time";
        /// <summary>记录修改的时间戳</summary>
        public const string RowVersion = "m_row_version";
        /// <summary>记录的状态（正常，修改，插入等）</summary>
        public const string RecState = "m_rec_state";
    }

    /// <summary>产品的选择条件信息
    /// </summary>
    public static class Expert_RuleFact
    {
        /// <summary>表名称</summary>
        public const string TableName = "T_Expert_RuleFact";
        /// <summary>记录标识</summary>
        public const string RuleFactID = "m_id";
        /// <summary>品牌标识</summary>
        public const string BrandID = "m_brand_id";
        /// <summary>条件对应的標识</summary>
        public const string FactID = "m_fact_id";
        /// <summary>规则对应的標识</summary>
        public const string RuleID = "m_rule_id";
        /// <summary>条件对应的属性名称</summary>
        public const string FactPropName = "m_fact_propName";
        /// <summary>条件对应的属性值</summary>
        public const string FactPropValue = "m_fact_propValue";
        /// <summary>条件是不是结论性条件</summary>
        public const string FactIsConclusion = "m_fact_isConclusion";
    }

    /// <summary>属性编辑器字段集定义
    /// </summary>
    public static class PropEditorFieldDefine
    {
        /// <summary>属性编辑数据集名</summary>
        public const string TableName = "T_PropEditor";

        // 字段列表
        /// <summary>原子顺序号</summary>
        public const string RID = "m_id";
        /// <summary>SQL SERVER的顺序号</summary>
        public const string SN = "m_sn";
        /// <summary>品牌标识</summary>
        public const string BrandID = "m_brand_id";
        /// <summary>属性编辑器标识，一般是新GUID</summary>
        public const string EditorID = "m_editor_id";
        /// <summary>属性编辑的编码</summary>
        public const string Code = "m_editor_code";
        /// <summary>编辑器类型</summary>
        public const string EditorType = "m_editor_type";
        /// <summary>属性对象的实现程序名</summary>
        public const string ProgramName = "m_program_name";
        /// <summary>记录变更的时间戳</summary>
        public const string Timestamp = "m_time";
        /// <summary>为同步工具准备的数据版本</summary>
        public const string RowVersion = "m_row_version";
        /// <summary>属性编辑器的值列表(该字段值的定义已废除,测试代码中调用)</summary>
        public const string ValueList = "m_ValueList";
        /// <summary>是否逻辑删除</summary>
        public const string IsPropose = "m_ispropose";
        /// <summary>状态</summary>
        public const string RecState = "m_rec_state";
    }

    /// <summary>属性编辑器值记录字段名
    /// </summary>
    public static class PropEditorValueFieldDefine
    {
        /// <summary>属性编辑器值表名</summary>
        public const string TableName = "T_PropEditor_ValueList";

        // 字段列表
        /// <summary>原子顺序号</summary>
        public const string RID = "m_id";
        /// <summary>SQL SERVER的顺序号</summary>
        public const string SN = "m_sn";
        /// <summary>品牌标识</summary>
        public const string BrandID = "m_brand_id";
        /// <summary>属性编辑器标识，一般是新GUID</summary>
        public const string EditorID = "m_editor_id";
        /// <summary>属性编辑对应的可选值的标识</summary>
        public const string ValueID = "m_value_id";
        /// <summary>属性编辑器的值</summary>
        public const string Value = "m_value";
        /// <summary>值的显示名称</summary>
        public const string DisplayName = "m_display_name";
        /// <summary>值的状态</summary>
        public const string RecState = "m_rec_state";
        /// <summary>记录变更的时间戳</summary>
        public const string Timestamp = "m_time";
        /// <summary>为同步工具准备的数据版本</summary>
        public const string RowVersion = "m_row_version";
    }

    /// <summary>部件类型定义对应形体定义的字段
    /// </summary>
    public static class PartDefineShapeDefine
    {
        /// <summary>部件类型定义对应形体定义的表名</summary>
        public const string TableName = "T_PartDefine_ShapeDefine";

        // 字段列表
        /// <summary>原子顺序号</summary>
        public const string RID = "m_rid";
        /// <summary>品牌标识</summary>
        public const string BrandID = "m_brand_id";
        /// <summary>部件类型标识</summary>
        public const string PartDefineID = "m_partdefine_id";
        /// <summary>形体标识</summary>
        public const string ShapeID = "m_shape_id";
        /// <summary>形体名称</summary>
        public const string Name = "m_Name";
        /// <summary>形体显示名称</summary>
        public const string DisplayName = "m_displayname";
        /// <summary>形体的实现类NAME</summary>
        public const string ProgramName = "m_program_name";
        /// <summary>形体的插件标识</summary>
        public const string PluginID = "m_plugin_id";
        /// <summary>形体的描述信息</summary>
        public const string Description = "m_description";
        /// <summary>形体是否头部</summary>
        public const string IsPath = "m_ispath";
        /// <summary>形体的备注信息</summary>
        public const string Remark = "m_remark";
    }

    /// <summary>部件类型定义对应形体定义对应的参数定义的字段
    /// </summary>
    public static class ShapeDefine_ParamDefine
    {
        /// <summary>部件类型定义对应形体定义对应的参数定义的表名</summary>
        public const string TableName = "T_PartDefine_ShapeDefine_ParamDefine";

        // 字段列表
        /// <summary>原子顺序号</summary>
        public const string RID = "m_rid";
        /// <summary>品牌标识</summary>
        public const string BrandID = "m_brand_id";
        /// <summary>形体标识</summary>
        public const string ShapeID = "m_shape_id";
        /// <summary>形体的显示名称</summary>
        public const string DisplayName = "m_displayname";
        /// <summary>形体的描述信息</summary>
        public const string Description = "m_description";
        /// <summary>参数定义的标识</summary>
        public const string ParamdefineID = "m_paramdefine_id";
        /// <summary>参数定义名称</summary>
        public const string Name = "m_name";
        /// <summary>参数定义默认值</summary>
        public const string Value = "m_value";
    }

    /// <summary>部件类型的分类字段
    /// </summary>
    public static class PartDefineSortFieldDefine
    {
        /// <summary>部件类型的分类表名</summary>
        public const string TableName = "T_Model_PartDefineSort";

        // 字段列表
        /// <summary>原子顺序号</summary>
        public const string RID = "m_id";
        /// <summary>排序字段</summary>
        public const string SN = "m_sn";
        /// <summary>品牌标识</summary>
        public const string BrandID = "m_brand_id";
        /// <summary>上级分类ID</summary>
        public const string ParentSortID = "m_parentsort_id";
        /// <summary>分类标识</summary>
        public const string SortID = "m_sort_id";
        /// <summary>分类编号，用于整个加入时编码</summary>
        public const string Code = "m_sort_code";
        /// <summary>节点顺序</summary>
        public const string MinorIndex = "m_minorIndex";
        /// <summary>节点标题</summary>
        public const string Caption = "m_caption";
        /// <summary>部件类型</summary>
        public const string PartDifineSort = "m_partdifine_sort";
    }

    /// <summary>材料的税情信息
    /// </summary>
    public static class MaterPriceFieldDefine
    {
        /// <summary>材料的表名</summary>
        public const string TableName = "T_Model_Material";
        // 字段
        /// <summary>记录标识字段</summary>
        public const string RID = "m_id";
        /// <summary>SQL SERVER的顺序号</summary>
        public const string SN = "m_sn";
        /// <summary>品牌标识</summary>
        public const string BrandID = "m_brand_id";
        /// <summary>颜色标识</summary>
        public const string ColorID = "m_color_id";
        /// <summary>材料标识，该标识与颜色标识是“1对多”的关系，油漆类似商品的规格，由两个字段构成联合主键</summary>
        public const string MaterialID = "m_material_id";
        /// <summary>材料的编码</summary>
        public const string Code = "m_code";
        /// <summary>材料的品名，一般来自STYLECAD</summary>
        public const string Name = "m_name";
        /// <summary>材料的厚度
        ///  当该字段为minValue时，该材料是非板类材料（涂料，金属，玻璃等）
        ///  就不应界出现在板材选择的界面上</summary>
        public const string Thick = "m_thick";
        /// <summary>材料的材料说明</summary>
        public const string Material = "m_material";
        /// <summary>材料的重量</summary>
        public const string SingleWeight = "m_singleweight";
        /// <summary>材料的价格档次</summary>
        public const string PriceGrade = "m_pricegrade";
        /// <summary>记录的备注信息</summary>
        public const string Remark = "m_remark";
    }

    /// <summary>材料的颜色信息
    /// </summary>
    public static class MaterialColorFieldDefine
    {
        /// <summary>材料的颜色的表名</summary>
        public const string TableName = "T_Model_MaterialColor";
        /// <summary>
        /// Unlike most classes here, these constants carry no doc comments. The identifier column
        /// is m_id, as in MaterialFieldDefine, while ProductCatalogFieldDefine and others use
        /// m_rid.
        /// </summary>
        public const string RID = "m_id";
        public const string BrandID = "m_brand_id";
        /// <summary>
        /// MaterialColorSortFieldDefine.SortID uses the same column name.
        /// </summary>
        public const string SortID = "m_sort_id";
        /// <summary>
        /// The same literal is MaterialColorPriceGradeFieldDefine.ColorID, whereas
        /// MaterialFieldDefine.ColorID uses m_color_id, so the two color identifier columns have
        /// different names.
        /// </summary>
        public const string MaterialColorID = "m_materialcolor_id";
        public const string Code = "m_code";
        public const string Name = "m_name";
        /// <summary>
        /// Same column name as MaterialFieldDefine.PriceGrade and
        /// MaterialColorPriceGradeFieldDefine.PriceGrade.
        /// </summary>
        public const string PriceGrade = "m_pricegrade";
        public const string TextureBitmap = "m_texturebitmap";
        public const string PreviewBitmap = "m_previewbitmap";
        public const string MaterialColor = "m_materialcolor";
        public const string ColorRGB = "m_color_rgb";
        public const string ColorFile = "m_colorfile";
        /// <summary>
        /// StdMatParamsName and MatParams1 to MatParams3 are four separate columns.
        /// </summary>
        public const string StdMatParamsName = "m_stdmatparamsname";
        /// <summary>
        /// The suffixes 1 to 3 match the three members of EMatParamKey, but nothing here converts
        /// between the enum and these column names, so renaming one leaves the other unchanged.
        /// </summary>
        public const string MatParams1 = "m_matparams1";
        public const string MatParams2 = "m_matparams2";
        public const string MatParams3 = "m_matparams3";
        /// <summary>
        /// Same m_time column name that the other classes expose as TimeStamp, Timestamp or Time.
        /// </summary>
        public const string TimeStamp = "m_time";
    }

    /// <summary>材料颜色的分类
    /// </summary>
    public static class MaterialColorSortFieldDefine
    {
        /// <summary>材料颜色的分类表名</summary>
        public const string TableName = "T_Model_MaterialColorSort";

        // 字段列表
        /// <summary>原子顺序号</summary>
        public const string RID = "m_id";
        /// <summary>品牌标识</summary>
        public const string BrandID = "m_brand_id";
        /// <summary>上级分类ID</summary>
        public const string ParentsortID = "m_parentsort_id";
        /// <summary>子分类的标识</summary>
        public const string SortID = "m_sort_id";
        /// <summary>分组编号</summary>
        public const string Code = "m_sort_code";
        /// <summary>节点的顺序号</summary>
        public const string MinorIndex = "m_minorIndex";
        /// <summary>节点标题</summary>
        public const string Caption = "m_caption";
        /// <summary>材料的颜色分类</summary>
        public const string MaterialColorSort = "m_materialcolor_sort";
    }

    /// <summary>
    /// This is a second column set for T_Model_Material, alongside MaterPriceFieldDefine. Both give
    /// the same values for RID, BrandID, ColorID, MaterialID, Code, Name, Material, PriceGrade and
    /// Remark. Only MaterPriceFieldDefine has SN and Thick, and only this class has RecState and
    /// TimeStamp. The weight column is m_singleweight in both, though this class spells the member
    /// Singleweight.
    /// </summary>
    public static class MaterialFieldDefine
    {
        /// <summary>材料的表名</summary>
        public const string TableName = "T_Model_Material";

        // 字段列表
        /// <summary>原子顺序号</summary>
        public const string RID = "m_id";
        /// <summary>品牌标识</summary>
        public const string BrandID = "m_brand_id";
        /// <summary>颜色标识</summary>
        public const string ColorID = "m_color_id";
        /// <summary>材料标识，该标识与颜色标识是“1对多”的关系，油漆类似商品的规格，由两个字段构成联合主键</summary>
        public const string MaterialID = "m_material_id";
        /// <summary>材料的编码</summary>
        public const string Code = "m_code";
        /// <summary>材料的品名，一般来自STYLECAD</summary>
        public const string Name = "m_name";
        /// <summary>材料的材料说明</summary>
        public const string Material = "m_material";
        /// <summary>材料的重量</summary>
        public const string Singleweight = "m_singleweight";
        /// <summary>材料的价格档次</summary>
        public const string PriceGrade = "m_pricegrade";
        /// <summary>记录的备注信息</summary>
        public const string Remark = "m_remark";
        /// <summary>记录的状态（正常，修改，插入等）</summary>
        public const string RecState = "m_rec_state";
        /// <summary>记录修改的时间戳</summary>
        public const string TimeStamp = "m_time";
    }

    /// <summary>原材料的字段
    /// </summary>
    public static class RawMaterialFieldDefine
    {
        /// <summary>原材料的表名</summary>
        public const string TableName = "T_RawMaterial";

        // 字段列表
        /// <summary>记录标识字段</summary>
        public const string RID = "m_rid";
        /// <summary>品牌标识</summary>
        public const string BrandID = "m_brand_id";
        /// <summary>原材料标识</summary>
        public const string RawMaterialID = "m_rawmaterial_id";
        /// <summary>原材料的编码</summary>
        public const string Code = "m_code";
        /// <summary>原材料的名称</summary>
        public const string Name = "m_name";
        /// <summary>单位重量</summary>
        public const string UnitWeight = "m_unit_weight";
        /// <summary>原材料的种类</summary>
        public const string RawMaterialKind = "m_rawmaterial_kind";
        /// <summary>记录的备注信息</summary>
        public const string Remark = "m_remark";
        /// <summary>记录的状态（正常，修改，插入等）</summary>
        public const string RecState = "m_rec_state";
        /// <summary>时间戳</summary>
        public const string Time = "m_time";
    }

    #endregion

    #region 价格系统数据库表名及字段名
    /// <summary>部件尺寸调整明细的字段
    /// </summary>
    public static class PartAdjustSizeFieldDefine
    {
        /// <summary>尺寸调整明细的表名</summary>
        public const string TableName = "T_Price_AdjustSize_Detail";

        // 字段列表
        /// <summary>原子顺序号</summary>
        public const string RID = "m_rid";
        /// <summary>排序字段</summary>
        public const string SN = "m_sn";
        /// <summary>排序字段</summary>
        public const string SizeSn = "m_size_sn";
        /// <summary>品牌标识</summary>
        public const string BrandID = "m_brand_id";
        /// <summary>部件类型</summary>
        public const string PartID = "m_pricepart_id";
        /// <summary>尺寸规格</summary>
        public const string SizeSpec = "m_size_spec";
        /// <summary>尺寸值</summary>
        public const string SizeValue = "m_size_value";
    }

    /// <summary>
    /// PartID is m_pricepart_id, the same column name used by PartAdjustSizeFieldDefine and
    /// PartPriceFieldDefine. Grade is m_grade here, while the color grade tables use m_pricegrade.
    /// </summary>
    public static class PartPriceGradeFieldDefine
    {
        /// <summary>部件价格档别的表名</summary>
        public const string TableName = "T_PricePart_PriceGrade";

        // 字段列表
        /// <summary>原子顺序号</summary>
        public const string RID = "m_rid";
        /// <summary>排序字段</summary>
        public const string SN = "m_sn";
        /// <summary>品牌标识</summary>
        public const string BrandID = "m_brand_id";
        /// <summary>部件类型</summary>
        public const string PartID = "m_pricepart_id";
        /// <summary>价格档别</summary>
        public const string Grade = "m_grade";
        /// <summary>价格</summary>
        public const string Price = "m_price";
    }
    /// <summary>
    /// ColorID is m_materialcolor_id, the same column name as
    /// MaterialColorFieldDefine.MaterialColorID. PriceGrade is m_pricegrade, as in the color and
    /// material tables.
    /// </summary>
    public static class MaterialColorPriceGradeFieldDefine
    {
        /// <summary>材料颜色价格档别的表名</summary>
        public const string TableName = "T_ColorPriceGrade";

        // 字段列表
        /// <summary>原子顺序号</summary>
        public const string RID = "m_id";
        /// <summary>品牌标识</summary>
        public const string BrandID = "m_brand_id";
        /// <summary>颜色标识</summary>
        public const string ColorID = "m_materialcolor_id";
        /// <summary>价格档别</summary>
        public const string PriceGrade = "m_pricegrade";
    }
    /// <summary>
    /// PartDefineID reuses PartDefineFieldDefine's m_partdefine_id column name, and PartID reuses
    /// the m_pricepart_id name of the price grade and size adjustment tables, so one row carries
    /// both identifiers. SortID is m_sort_id, the same literal that PartDefineFieldDefine and
    /// WorkingSortFieldDefine use.
    /// </summary>
    public static class PartPriceFieldDefine
    {
        /// <summary>部件计价的表名</summary>
        public const string TableName = "T_Price_ComponentPrice";

        // 字段列表
        /// <summary>原子顺序号</summary>
        public const string RID = "m_rid";
        /// <summary>品牌标识</summary>
        public const string BrandID = "m_brand_id";
        /// <summary>设置器件类型分类</summary>
        public const string SortID = "m_sort_id";
        /// <summary>排序字段</summary>
        public const string SN = "m_sn";
        /// <summary>介质类型标识</summary>
        public const string PartDefineID = "m_partdefine_id";
        /// <summary>部件类型</summary>
        public const string PartID = "m_pricepart_id";
        /// <summary>编码</summary>
        public const string Code = "m_code";
        /// <summary>名称</summary>
        public const string Name = "m_name";
        /// <summary>是否计算尺寸独立加价</summary>
        public const string IsCheckeSize = "m_ischecksize";
        /// <summary>窗体计价方式</summary>
        public const string CalculateType = "m_calculate_type";
        /// <summary>计价单位</summary>
        public const string CalculateUnit = "m_calculate_unit";
        /// <summary>高级调整加价计算式</summary>
        public const string CalculateExp = "m_calculate_expressions";
        /// <summary>最小计价数量</summary>
        public const string MinAmount = "m_minamount";
        /// <summary>重量系数</summary>
        public const string SingleWeight = "m_singleweight";
        /// <summary>修约方式</summary>
        public const string PriceCarry = "m_pricecarry";
        /// <summary>是否自定义价格方式</summary>
        public const string IsCustom = "m_iscustom";
    }

    #endregion

    #region 与统计报表相关的表

    /// <summary>
    /// Detail items refer to a statistics sort through StatSortID (m_statsort_id). Unlike
    /// StatRelationFieldDefine and StatSortFieldDefine, this class has no BrandID constant, and its
    /// name ends in FieldName rather than FieldDefine.
    /// </summary>
    public static class StatDetailFieldName
    {
        /// <summary>
        /// Neither this name nor the other statistics table names appear in
        /// PartPlatformTableDefines.
        /// </summary>
        public const string TableName = "T_StatDetail";
        /// <summary>SQL Server的自然顺序号，一般与业务无关，VCL程序内部使用</summary>
        public const string RID = "m_rid";
        /// <summary>统计分类的标识</summary>
        public const string StatSortID = "m_statsort_id";
        /// <summary>统计细节标识</summary>
        public const string StatDetailID = "m_statdetail_id";
        /// <summary>统计细项名称</summary>
        public const string Name = "m_name";
        /// <summary>备注</summary>
        public const string Remark = "m_remark";
        /// <summary>状态</summary>
        public const string RecState = "m_rec_state";
        /// <summary>时间</summary>
        public const string Time = "m_time";
    }

    /// <summary>
    /// Ties a component, stored by code in m_component_code, to a statistics sort and a statistics
    /// detail. The member is called SortID but holds m_statsort_id, the same column name as
    /// StatSortFieldDefine.StatSortID and StatDetailFieldName.StatSortID.
    /// </summary>
    public static class StatRelationFieldDefine
    {
        public const string TableName = "T_Stat_Relation";
        /// <summary>SQL Server的自然顺序号，一般与业务无关，VCL程序内部使用</summary>
        public const string RID = "m_rid";
        /// <summary>产品类型所属品牌的标识</summary>
        public const string BrandID = "m_brand_id";
        /// <summary>组件标识，因为统计对象可以使用部件，产品类型，所以类型不定，就用编码处理了</summary>
        public const string ComponentCode = "m_component_code";
        /// <summary>统计分类的标识</summary>
        public const string SortID = "m_statsort_id";
        /// <summary>统计细节标识</summary>
        public const string StatDetailID = "m_statdetail_id";
        /// <summary>状态</summary>
        public const string RecState = "m_rec_state";
        /// <summary>时间</summary>
        public const string Time = "m_time";
    }

    /// <summary>
    /// Each statistics sort carries a report name and a separate display name, in m_report_name and
    /// m_report_displayname.
    /// </summary>
    public static class StatSortFieldDefine
    {
        public const string TableName = "T_StatSort";
        /// <summary>SQL Server的自然顺序号，一般与业务无关，VCL程序内部使用</summary>
        public const string RID = "m_rid";
        /// <summary>产品类型所属品牌的标识</summary>
        public const string BrandID = "m_brand_id";
        /// <summary>统计分类的标识</summary>
        public const string StatSortID = "m_statsort_id";
        /// <summary>统计分类编码</summary>
        public const string Code = "m_code";
        /// <summary>统计分类名称</summary>
        public const string Name = "m_name";
        /// <summary>报表统计的名称</summary>
        public const string ReportName = "m_report_name";
        /// <summary>报表统计的显示名称</summary>
        public const string ReportDisplayName = "m_report_displayname";
        /// <summary>状态</summary>
        public const string RecState = "m_rec_state";
        /// <summary>时间</summary>
        public const string Time = "m_time";
    }

    /// <summary>
    /// These constants carry no doc comments, and the table name is not listed in
    /// PartPlatformTableDefines.
    /// </summary>
    public static class WorkingSortFieldDefine
    {
        public const string TableName = "T_WorkingSort"; 
        public const string RID = "m_rid";
        public const string BrandID = "m_brand_id";
        /// <summary>
        /// The literal m_sort_id is also used by PartDefineFieldDefine.SortID and
        /// PartPriceFieldDefine.SortID, so a SQL join across these tables must qualify the column
        /// by table.
        /// </summary>
        public const string SortID = "m_sort_id";
        public const string Code = "m_code";
        public const string Name = "m_name";
        /// <summary>
        /// RecState and Time use the m_rec_state and m_time names shared by most tables in this
        /// file.
        /// </summary>
        public const string RecState = "m_rec_state";
        public const string Time = "m_time";
    }
    #endregion
    
    #region 同步日志表
    /// <summary>
    /// Declared as a struct that has only const members, so it is used through the type name; an
    /// instance would hold no data.
    /// </summary>
    public struct TDataSyncLog
    {
        public const string TableName = "T_DataSync_log";
        public const string RID = "m_rid";
        /// <summary>
        /// The member is called Name, but the column is m_table_name.
        /// </summary>
        public const string Name = "m_table_name";
        /// <summary>
        /// m_row_version is the same column name as the RowVersion constants of the catalog, search
        /// engine and property editor classes.
        /// </summary>
        public const string RowVersion = "m_row_version";
    }
    #endregion

    #region 部件结构表
    /// <summary>
    /// Another const-only struct; its members are reached through the type name.
    /// </summary>
    public struct PartTempleteFieldDefine
    {
        public const string TableName = "T_Model_PartTemplete";
        public const string RID = "m_rid";
        public const string SN = "m_sn";
        /// <summary>
        /// The member is PartDefineSortID, but the column is m_sort_id, the literal that
        /// PartDefineFieldDefine.SortID also uses.
        /// </summary>
        public const string PartDefineSortID = "m_sort_id";
        public const string BrandID = "m_brand_id";
        public const string TempleteID = "m_templete_id";
        /// <summary>
        /// Same m_partdefine_id column name as PartDefineFieldDefine.PartDefineID.
        /// </summary>
        public const string PartDefineID = "m_partdefine_id";
        public const string Code = "m_code";
        public const string Name = "m_name";
        public const string PreviewPath = "m_preview_path";
        public const string PropData = "m_prop_data";
        public const string Time = "m_time";
        public const string RecState = "m_rec_state";
    }
    #endregion

	#region 属性相关表
    /// <summary>
    /// 属性定义
    /// </summary>
    public static class PartPropDefineFieldDefine
    {
        /// <summary>
        /// Column names here use mixed case, such as m_Name and m_DName, unlike the lower-case
        /// names elsewhere, and this class has no BrandID constant.
        /// </summary>
        public const string TableName = "T_PartPropDefine";
        public const string RID = "m_rid";
        public const string SN = "m_sn";

        /// <summary>
        /// These three members are named after their column strings, m_ prefix included, unlike the
        /// other members of this class.
        /// </summary>
        public const string m_Type = "m_Type";
        public const string m_DefValue = "m_DefValue";
        public const string m_Category = "m_Category";

        /// <summary>
        /// m_Name differs only in case from the m_name used by most other tables; whether the
        /// database treats the two alike depends on its collation, not on this code.
        /// </summary>
        public const string Name = "m_Name";
        public const string DisplayName = "m_DName";
        public const string Visible = "m_Visible";
        public const string RefPropName = "m_RefPropName";
        /// <summary>
        /// The column is m_PropEditorID, not the m_editor_id used by
        /// PropEditorFieldDefine.EditorID.
        /// </summary>
        public const string PropEditorID = "m_PropEditorID";
        /// <summary>
        /// Same literal as PartDefineFieldDefine.Formula.
        /// </summary>
        public const string Formula = "m_Formula";

        public const string IsStyleProp = "m_IsStyleProp";
        public const string IsReadOnly = "m_IsReadOnly";
    }

    /// <summary>
    /// 属性编辑器关键词
    /// </summary>
    public static class PropertyKeyWordFieldDefine
    {
        /// <summary>
        /// Keyword rows are grouped by m_group_id, and RefKeyword is a second keyword column next
        /// to Keyword.
        /// </summary>
        public const string TableName = "T_PropertyKeyWord";
        public const string RID = "m_rid";
        public const string GroupID = "m_group_id";
        /// <summary>
        /// Same m_display_name column name as PropEditorValueFieldDefine.DisplayName.
        /// </summary>
        public const string DisplayName = "m_display_name";
        public const string Keyword = "m_keyword";
        public const string RefKeyword = "m_ref_keyword";
        public const string RecState = "m_rec_state";
        public const string Time = "m_time";

    }
    #endregion

    #region 部件属性值
    /// <summary>
    /// Each row is identified by part (m_part_id) and property (m_PartPropID) within a brand; the
    /// class defines no RID or time column.
    /// </summary>
    public static class PartPropFieldDefine
    {
        public const string TableName = "T_Part_Property";
        public const string BrandID = "m_brand_id";
        public const string PartID = "m_part_id";
        public const string PartPropID = "m_PartPropID";
        public const string IsReadOnlyForUser = "m_IsReadOnlyForUser";
        /// <summary>
        /// Same m_Name literal as PartPropDefineFieldDefine.Name.
        /// </summary>
        public const string Name = "m_Name";
        /// <summary>
        /// ValueType is m_type in lower case, while PartPropDefineFieldDefine uses m_Type.
        /// </summary>
        public const string ValueType = "m_type";
        /// <summary>
        /// The four value columns match PartPropertyType's Number, String, Boolean and Reference
        /// members by name only; nothing in this class ties the type column to one of them.
        /// </summary>
        public const string BoolValue = "m_bool_value";
        public const string NumValue = "m_number_value";
        public const string StringValue = "m_string_value";
        public const string RefValue = "m_reference_value";
    }

    #endregion

}
