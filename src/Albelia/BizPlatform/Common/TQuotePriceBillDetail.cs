namespace Albelia.BizPlatform.Common
{
    /// <summary>
    /// Holds the detail lines of a quote bill. Every member except DocToken is a mutable static
    /// field. Code, Name, Amount, Unit, Price, Money, ProcessMode and the two sort columns share
    /// their column names with BizPartFieldDefine. The member is spelled Sizespec here but SizeSpec
    /// there.
    /// </summary>
    public class TQuotePriceBillDetail
    {

        /// <summary>
        /// 报价单详细表名
        /// </summary>
        public static string TableName = "T_QuotePriceDetail";

        /// <summary>
        /// 表ID（主键）
        /// </summary>
        public static string RID = "m_rid";

        /// <summary>
        /// Const, unlike the other members of this class. It has the same column name as DocToken
        /// in the other quote tables.
        /// </summary>
        public const string DocToken = "m_doc_token";
        /// <summary>
        /// 机构编码
        /// </summary>
        public static string OrganCode = "m_organ_code";

        /// <summary>
        /// 报价单ID
        /// </summary>
        public static string QuoteBillID = "m_quotebill_id";

        /// <summary>
        /// 区域ID
        /// </summary>
        public static string AreaID = "m_area_id";

        /// <summary>
        /// 区域名称
        /// </summary>
        public static string AreaName = "m_area_name";

        /// <summary>
        /// 用户定排序
        /// </summary>
        public static string CustomSort = "m_custom_sort";

        /// <summary>
        /// 报价排序
        /// </summary>
        public static string QuoteSort = "m_quote_sort";

        /// <summary>
        /// 品牌部件编号
        /// </summary>
        public static string Code = "m_code";

        /// <summary>
        /// 名称
        /// </summary>
        public static string Name = "m_name";

        /// <summary>
        /// 规格描述
        /// </summary>
        public static string Sizespec = "m_sizespec";

        /// <summary>
        /// 颜色代码
        /// </summary>
        public static string ColorCode = "m_color_code";

        /// <summary>
        /// 总数量
        /// </summary>
        public static string TotalAmount = "m_total_amount";

        /// <summary>
        /// 数量
        /// </summary>
        public static string Amount = "m_amount";

        /// <summary>
        /// 单位
        /// </summary>
        public static string Unit = "m_unit";

        /// <summary>
        /// 加工方式
        /// </summary>
        public static string ProcessMode = "m_process_mode";

        /// <summary>
        /// 单价
        /// </summary>
        public static string Price = "m_price";

        /// <summary>
        /// 金额
        /// </summary>
        public static string Money = "m_money";

        /// <summary>
        /// 备注
        /// </summary>
        public static string Remark = "m_remark";


    }
}
