namespace Albelia.BizPlatform.Common
{
    /// <summary>
    /// FilePath maps to m_file and FileData to m_data, so the member names are not the column
    /// names.
    /// </summary>
    public class TReportTemplate
    {
        /// <summary>
        /// 表名
        /// </summary>
        public const string TableName = "T_ReportTemplate";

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
        /// 文件路径
        /// </summary>
        public const string FilePath = "m_file";

        /// <summary>
        /// 工作表索引
        /// </summary>
        public const string SheetIndex = "m_sheet_index";

        /// <summary>
        /// 文件文本内容
        /// </summary>
        public const string FileData = "m_data";

        #endregion
    }
}
