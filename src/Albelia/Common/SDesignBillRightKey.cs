namespace Albelia.Common
{
    /// <summary>
    /// 名称：零件目录清单权限项名
    /// 用途：定义零件目录清单权限接口配置的KEY值
    /// </summary>
    public struct SDesignBillRightKey
    {
        /// <summary>
        /// 查询清单权限
        /// </summary>
        public const string QueryList = "p_query_list"; // key
        /// <summary>
        /// 打开清单权限
        /// </summary>
        public const string Open = "p_open"; // key
        /// <summary>
        /// 编辑清单权限
        /// </summary>
        public const string Edit = "p_edit"; // key
        /// <summary>
        /// 报价权限
        /// </summary>
        public const string Quote = "p_quote"; // key
        /// <summary>
        /// 下达定点送输订单权限
        /// </summary>
        public const string CommitOrder = "p_commit_order"; // key
        /// <summary>
        /// 生成报价单权限
        /// </summary>
        public const string QuoteBill = "p_quote_bill"; // key
        /// <summary>
        /// 生成分拣单权限
        /// </summary>
        public const string SortQuoteBill = "p_sort_quote_bill"; // key
        /// <summary>
        /// 生成片库定点送输报价单权限
        /// </summary>
        public const string AreaQuoteBill = "p_area_quote_bill"; // key
        /// <summary>
        /// 杂项编制报价单权限
        /// </summary>
        public const string BelreviaDraw = "p_belrevia_draw"; // key
    }
}
