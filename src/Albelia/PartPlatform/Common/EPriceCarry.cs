namespace Albelia.PartPlatform.Common
{
    /// <summary>
    /// 计价进位类型枚举类型
    /// </summary>
    public enum EPriceCarry
    {
        /// <summary>
        /// 不进位
        /// </summary>
        Non,
        /// <summary>
        /// 个位取整
        /// </summary>
        Unit,
        /// <summary>
        /// 十位取整
        /// </summary>
        Tens,
        /// <summary>
        /// 百位取整
        /// </summary>
        Hundred
    }
}
