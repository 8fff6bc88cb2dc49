namespace Albelia.Common
{
    /// <summary>
    /// 名称：定点送输订单权限项名
    /// 用途：定义定点送输订单权限接口配置的KEY值
    /// </summary>
    public struct SOrderRightKey
    {
        /// <summary>
        /// 查询订单权限
        /// </summary>
        public const string QueryList = "p_query_list"; // key
        /// <summary>
        /// 打开订单权限
        /// </summary>
        public const string Open = "p_open"; // key
        /// <summary>
        /// 处理订单权限
        /// </summary>
        public const string ProcessMode = "p_process_mode"; // key
        /// <summary>
        /// 下载CNC
        /// </summary>
        public const string CNC_file = "p_cnc_file"; // key
        /// <summary>
        /// 订单审核
        /// </summary>
        public const string OrderAudit = "p_order_audit"; // key
        /// <summary>
        /// 订单回退
        /// </summary>
        public const string OrderBackspace = "p_order_backspace"; // key
        /// <summary>
        /// 查询下级
        /// </summary>
        public const string QueryNextlevel = "p_query_nextlevel"; // key

        /// <summary>
        /// 查询所有
        /// </summary>
        public const string QueryAll = "p_query_all"; // key
        /// <summary>
        /// 订单反审核权限
        /// </summary>
        public const string OrderUnaudit = "p_order_unaudit"; // key
    }
}
