namespace Albelia.BizPlatform.Common
{
    /// <summary>
    /// Holds per-area totals of a quote bill. QuoteBillID and AreaID use the same column names as
    /// in TQuotePriceBillDetail. Every member is const, so values are compiled into callers.
    /// </summary>
    public class TAreaQuotePriceBillDetail
    {
        /// <summary>
        /// 区域报价表名
        /// </summary>
        public const string TableName = "T_AreaQuotePrice";

        /// <summary>
        /// 表ID（主键）
        /// </summary>
        public const string RID = "m_rid";

        /// <summary>
        /// 机构ID
        /// </summary>
        public const string OrganCode = "m_organ_code";

        /// <summary>
        /// 文档标识
        /// </summary>
        public const string DocToken = "m_doc_token";

        /// <summary>
        /// 报价单ID
        /// </summary>
        public const string QuoteBillID = "m_quotebill_id";

        /// <summary>
        /// 区域ID
        /// </summary>
        public const string AreaID = "m_area_id";

        /// <summary>
        /// 区域名称
        /// </summary>
        public const string AreaName = "m_area_name";

        /// <summary>
        /// 金额
        /// </summary>
        public const string Money = "m_money";
    }
}
