namespace Albelia.Common
{
    /// <summary>
    /// 权利对象Key值定义
    /// </summary>
    public class MILETECRightObjectKey
    {
        /// <summary>
        /// The keys are static fields, so reading them needs no instance, and an instance holds no
        /// data.
        /// </summary>
        public MILETECRightObjectKey()
        {
        }
        /// <summary>
        /// 查看配置价格次数
        /// </summary>
        public static string R_ConfigPrice = "R_ConfigPrice";
        /// <summary>
        /// 查看零件目录
        /// </summary>
        public static string R_Partition = "R_Partition";
        /// <summary>
        /// 查看报价次数
        /// </summary>
        public static string R_QuotePrice = "R_QuotePrice";
    }
}
