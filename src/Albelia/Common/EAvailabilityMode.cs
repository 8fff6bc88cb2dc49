namespace Albelia.Common
{
    /// <summary>
    /// 数量方式枚举
    /// </summary>
    public enum EAvailabilityMode
    {
        /// <summary>
        /// 总量
        /// </summary>
        VM_Count = 1,
        /// <summary>
        /// 时间
        /// </summary>
        VM_Usefullife = 2
    }
}
