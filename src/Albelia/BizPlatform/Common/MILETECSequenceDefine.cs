namespace Albelia.BizPlatform.Common
{
    /// <summary>
    /// 定义系统全局唯一ID
    /// </summary>
    public class MILETECSequenceDefine
    {
        /// <summary>
        /// All members are static. The fields are not readonly, so any code can reassign them at
        /// run time. The numbers are neither contiguous nor in declaration order.
        /// </summary>
        public MILETECSequenceDefine()
        {

        }

        /// <summary>
        /// 项目全局ID
        /// </summary>
        public static long ProjectID = 1;

        /// <summary>
        /// 文档全局ID
        /// </summary>
        public static long DocID = 2;

        /// <summary>
        /// 报价单全局ID
        /// </summary>
        public static long QuotePriceBillID = 8;

        /// <summary>
        /// 报价单编号
        /// </summary>
        public static long QuotePriceBillCode = 9;

        /// <summary>
        /// 文档编号
        /// </summary>
        public static long DocCode = 6;
        /// <summary>
        /// DOPC区域全局唯一ID
        /// </summary>
        public static long AreaID = 3;

        /// <summary>
        /// 房间状态用到的编码
        /// </summary>
        public static long BizPartStatCode = 56;

        /// <summary>
        /// 形状定义ID
        /// </summary>
        public static long PartPropID = 5;

        /// <summary>
        /// 报价单ID
        /// </summary>
        public static long NewQuotePriceBillID = 20;

        /// <summary>
        /// 订单ID
        /// </summary>
        public static long OrderID = 21;
    }
}
