namespace Albelia.PartPlatform.Common
{
    /// <summary>
    /// 材料类别枚举
    /// </summary>
    public enum ERawMaterialKind
    {
        /// <summary>
        /// 板材
        /// </summary>
        Board,
        /// <summary>
        /// 五金加工件
        /// </summary>
        Hardware,
        // 013: the kinds the price tool lists (CRawMaterialManager.KindList)
        Metal,
        NotMetal
    }
}
