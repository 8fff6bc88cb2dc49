namespace Albelia.BizPlatform.Common
{
    /// <summary>
    /// Holds the order table columns plus every column name of CBasePartDocumentFieldDefine.
    /// DesignBillID is static rather than const, so it cannot be a case label and can be
    /// reassigned.
    /// </summary>
    public class TOrderFieldDefine:CBasePartDocumentFieldDefine
    {
        /// <summary>
        /// 订单
        /// </summary>
        public const string TableName = "T_Order";

        /// <summary>
        /// 订单ID
        /// </summary>
        public const string OrderID = "m_order_id";

        /// <summary>
        /// 订单编号
        /// </summary>
        public const string OrderCode = "m_order_code";

        /// <summary>
        /// 下订人员
        /// </summary>
        public const string ApplyManCode = "m_apply_man_code";

        /// <summary>
        /// 下订时间
        /// </summary>
        public const string ApplyDate = "m_apply_date";

        /// <summary>
        /// 订单审核人编号
        /// </summary>
        public const string CCheckCode = "m_ccheck_code";

        /// <summary>
        /// 订单操作时间
        /// </summary>
        public const string OrderOperationDate = "m_order_operation_date";

        /// <summary>
        /// 设计图纸号
        /// </summary>
        public static string DesignBillID = "m_design_bill_id";
    }
}
