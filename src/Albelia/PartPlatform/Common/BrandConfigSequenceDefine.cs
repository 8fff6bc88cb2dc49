namespace Albelia.PartPlatform.Common
{
    /// <summary>
    /// 品牌配置字典主键定义
    /// </summary>
    public class BrandConfigSequenceDefine
    {
        /// <summary>
        /// 结构元素字典编号
        /// </summary>
        public static long StructElementID = 1;
        /// <summary>
        /// 产品目录字典编号
        /// </summary>
        public static long ProductCatalogID = 2;
        /// <summary>
        /// 产品设计者字典编号
        /// </summary>
        public static long ProductDesignerID = 3;
        /// <summary>
        /// 属性编辑器字典编号
        /// </summary>
        public static long PropEditorID = 4;
        /// <summary>
        /// 设计者字典编号
        /// </summary>
        public static long DesignerID = 5;
        /// <summary>
        /// 扇区字典编号
        /// </summary>
        public static long SectorID = 7;
        /// <summary>
        /// 引擎字典编号
        /// </summary>
        public static long EngineIDID = 11;
        /// <summary>
        /// 形状字典编号
        /// </summary>
        public static long ShapeID = 12;
        /// <summary>
        /// 部件模板字典编号
        /// </summary>
        public static long PartTemplateID = 22;
        /// <summary>
        /// 部件库参数字典编号
        /// </summary>
        public static long PartitionParamID = 23;
    }
}
