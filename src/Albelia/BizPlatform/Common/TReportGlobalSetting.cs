namespace Albelia.BizPlatform.Common
{
    /// <summary>
    /// TypeName maps to the m_type column. Name and Value hold m_name and m_value of each setting
    /// row.
    /// </summary>
    public class TReportGlobalSetting
    {
        /// <summary>
        /// 表名
        /// </summary>
        public const string TableName = "T_ReportGlobalSetting";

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
        /// 名称
        /// </summary>
        public const string Name = "m_name";

        /// <summary>
        /// 数据类型
        /// </summary>
        public const string TypeName = "m_type";

        /// <summary>
        /// 值
        /// </summary>
        public const string Value = "m_value";

        #endregion
    }
}
