namespace Albelia.PartPlatform.Common
{
    /// <summary>
    /// 产品类别的枚举类型
    /// </summary>
    public enum EProductKind
    {
        /// <summary>
        /// 零件类型
        /// </summary>
        Part,
        /// <summary>
        /// 产品类型
        /// </summary>
        Product,
        /// <summary>
        /// 产品零件组类型
        /// </summary>
        ProductGroup,
        /// <summary>
        /// 零件组类型
        /// </summary>
        PartGroup,
        pkVirtualPackGroup,
        // 026: the business parts' kinds (a box is a product; rooms and areas group a design)
        ProductBox = Product,
        Room = 10,
        Area = 11
    }
}
