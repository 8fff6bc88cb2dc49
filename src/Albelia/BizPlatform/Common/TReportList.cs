namespace Albelia.BizPlatform.Common
{
    /// <summary>
    /// Holds the report catalogue entries. RightObjectID and RightID are separate columns. It
    /// shares m_rid, m_sn and m_organ_code with the part and quote tables. All members are const
    /// and compiled into callers.
    /// </summary>
    public class TReportList
    {
        /// <summary>
        /// 表名
        /// </summary>
        public const string TableName = "T_ReportList";

        #region 字段

        /// <summary>
        /// 表ID（主键）
        /// </summary>
        public const string RID = "m_rid";

        /// <summary>
        /// 序号
        /// </summary>
        public const string SN = "m_sn";

        /// <summary>
        /// 机构ID
        /// </summary>
        public const string OrganCode = "m_organ_code";

        /// <summary>
        /// 报表ID
        /// </summary>
        public const string ReportID = "m_reportid";

        /// <summary>
        /// 报表名称
        /// </summary>
        public const string Caption = "m_caption";

        /// <summary>
        /// 报表标题
        /// </summary>
        public const string Title = "m_title";

        /// <summary>
        /// 可用状态
        /// </summary>
        public const string Visible = "m_visible";

        /// <summary>
        /// 报表模板路径
        /// </summary>
        public const string TemplatePath = "m_template_path";

        /// <summary>
        /// 权限对象ID
        /// </summary>
        public const string RightObjectID = "m_rightobject_id";

        /// <summary>
        /// 权限ID
        /// </summary>
        public const string RightID = "m_right_id";

        /// <summary>
        /// 报表类型
        /// </summary>
        public const string ReportType = "m_report_type";

        #endregion
    }
}
