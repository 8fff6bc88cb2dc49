namespace Albelia.BizPlatform.Common
{
    /// <summary>
    /// Does not inherit CBasePartDocumentFieldDefine and declares its own copies of the shared
    /// names. Code maps to m_quotebill_code here, not to m_code as in the base class, so the two
    /// Code members are not interchangeable. QuotebillID uses the same column name as QuoteBillID
    /// in TQuotePriceBillDetail and TAreaQuotePriceBillDetail, which links a bill to its detail and
    /// area rows. Only DocToken is const. All other members are mutable static fields, so they
    /// cannot be case labels and any code can reassign them.
    /// </summary>
    public class NewQuoteBillFieldDefine
    {
        /// <summary>
        /// 报价单表名
        /// </summary>
        public static string TableName = "T_NewQuotePriceBill";


        /// <summary>
        /// 表ID（主键）
        /// </summary>
        public static string RID = "m_rid";

        /// <summary>
        /// 文档标识
        /// </summary>
        public const string DocToken = "m_doc_token";

        /// <summary>
        /// 项目ID
        /// </summary>
        public static string ProjectID = "m_project_id";

        /// <summary>
        /// 机构ID
        /// </summary>
        public static string OrganCode = "m_organ_code";

        /// <summary>
        /// 图纸ID
        /// </summary>
        public static string DesignBillID = "m_design_bill_id";

        /// <summary>
        /// 报价单ID
        /// </summary>
        public static string QuotebillID = "m_quotebill_id";

        /// <summary>
        /// 序号
        /// </summary>
        public static string SN = "m_sn";

        /// <summary>
        /// 编号
        /// </summary>
        public static string Code = "m_quotebill_code";

        /// <summary>
        /// 名称
        /// </summary>
        public static string Name = "m_name";

        /// <summary>
        /// 客户ID
        /// </summary>
        public static string CustomerID = "m_customer_id";

        /// <summary>
        /// 客户
        /// </summary>
        public static string CustomerName = "m_customer_name";

        /// <summary>
        /// 联系人
        /// </summary>
        public static string Linkman = "m_linkman";

        /// <summary>
        /// 联系工作电话
        /// </summary>
        public static string CustomerPhone = "m_customer_phone";

        /// <summary>
        /// 联系手机
        /// </summary>
        public static string CustomerMobile = "m_customer_mobile";

        /// <summary>
        /// 联系传真
        /// </summary>
        public static string CustomerFax = "m_customer_fax";

        /// <summary>
        /// 联系EMAIL
        /// </summary>
        public static string CustomerEmail = "m_customer_email";

        /// <summary>
        /// 地址
        /// </summary>
        public static string CustomerAddress = "m_customer_address";

        /// <summary>
        /// 经办人名
        /// </summary>
        public static string Undertaker = "m_undertaker";

        /// <summary>
        /// 经办人工作电话
        /// </summary>
        public static string UndertakerPhone = "m_undertaker_phone";

        /// <summary>
        /// 经办人手机
        /// </summary>
        public static string UndertakerMobilePhone = "m_undertaker_mobile";

        /// <summary>
        /// 经办人传真
        /// </summary>
        public static string UndertakerFax = "m_undertaker_fax";

        /// <summary>
        /// 经办人EMAIL
        /// </summary>
        public static string UndertakerEmail = "m_undertaker_email";

        /// <summary>
        /// 合计金额
        /// </summary>
        public static string SumMoney = "m_sum_money";

        /// <summary>
        /// 优惠金额
        /// </summary>
        public static string DiscountMoney = "m_discount_money";

        /// <summary>
        /// 实收金额
        /// </summary>
        public static string ActualMoney = "m_actual_money";

        /// <summary>
        /// 交货地点
        /// </summary>
        public static string ShipmentAddress = "m_shipment_address";

        /// <summary>
        /// 报价时间
        /// </summary>
        public static string QuotePriceDate = "m_quote_date";

        /// <summary>
        /// 报价单有效期
        /// </summary>
        public static string UsefullifeDate = "m_usefullife_date";

        /// <summary>
        /// 备注
        /// </summary>
        public static string Remark = "m_remark";

    }
}
