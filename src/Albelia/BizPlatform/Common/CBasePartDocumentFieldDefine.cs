namespace Albelia.BizPlatform.Common
{
    /// <summary>
    /// 零件文档基础定义
    /// </summary>
    public class CBasePartDocumentFieldDefine
    {
        /// <summary>
        /// 主键
        /// </summary>
        public const string RID = "m_rid";

        /// <summary>
        /// 序号
        /// </summary>
        public const string SN = "m_sn";

        /// <summary>
        /// 分公司编号（机构编码）
        /// </summary>
        public const string OrganCode = "m_organ_code";

        /// <summary>
        /// 文档的唯一标识（DocToken）
        /// </summary>
        public const string DocToken = "m_doc_token";

        /// <summary>
        /// 分公司名称（机构名称）
        /// </summary>
        public const string OrganName = "m_organ_name";

        /// <summary>
        /// 是否正式定单
        /// </summary>
        public const string OrderStatus = "m_order_status";

        /// <summary>
        /// 文档编号
        /// </summary>
        public const string Code = "m_code";

        /// <summary>
        /// 文档名
        /// </summary>
        public const string Name = "m_name";

        /// <summary>
        /// 客户ID
        /// </summary>
        public const string CustomerID = "m_customer_id";

        /// <summary>
        /// 客户姓名
        /// </summary>
        public const string CustomerName = "m_customer_name";

        /// <summary>
        /// 客户电话
        /// </summary>
        public const string CustomerPhone = "m_customer_phone";

        /// <summary>
        /// 文档总额
        /// </summary>
        public const string SumMoney = "m_sum_money";

        /// <summary>
        /// 优惠金额
        /// </summary>
        public const string DiscountMoney = "m_discount_money";

        /// <summary>
        /// 实收金额
        /// </summary>
        public const string ActualMoney = "m_actual_money";

        /// <summary>
        /// 交货地点
        /// </summary>
        public const string ShipmentAddress = "m_shipment_address";

        /// <summary>
        /// 报价时间
        /// </summary>
        public const string QuotePriceDate = "m_quote_date";

        /// <summary>
        /// 报价有效期
        /// </summary>
        public const string UsefullifeDate = "m_usefullife_date";

        /// <summary>
        /// 交货时间
        /// </summary>
        public const string ShipmentDate = "m_shipment_date";

        /// <summary>
        /// 经办人
        /// </summary>
        public const string Undertaker = "m_undertaker";

        /// <summary>
        /// 电话
        /// </summary>
        public const string Phone = "m_phone";

        /// <summary>
        /// 手机
        /// </summary>
        public const string MobilePhone = "m_mobile_phone";

        /// <summary>
        /// 传真
        /// </summary>
        public const string Fax = "m_fax";

        /// <summary>
        /// Email
        /// </summary>
        public const string Email = "m_email";

        /// <summary>
        /// 备注
        /// </summary>
        public const string Remark = "m_remark";

        /// <summary>
        /// CRM编号
        /// </summary>
        public const string CBillCode = "m_cbill_code";
    }
}
