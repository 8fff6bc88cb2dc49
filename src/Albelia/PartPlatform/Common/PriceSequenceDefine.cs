namespace Albelia.PartPlatform.Common
{
    /// <summary>
    /// 价格体系字典主键定义
    /// </summary>
    public class PriceSequenceDefine
    {
        /// <summary>
        /// 计算方式字典编号
        /// </summary>
        public static long CalculateModeID = 80;
        /// <summary>
        /// 原材料字典编号
        /// </summary>
        public static long RawMaterialID = 81;
        /// <summary>
        /// 部件字典编号
        /// </summary>
        public static long ComponentID = 82;
        /// <summary>
        /// 调整方式字典编号
        /// </summary>
        public static long AdjustModeID = 83;
        /// <summary>
        /// 部件分类字典编号
        /// </summary>
        public static long ComponentSortID = 84;
        /// <summary>
        /// 工艺分类字典编号
        /// </summary>
        public static long WorkingSortID = 85;
    }
}
