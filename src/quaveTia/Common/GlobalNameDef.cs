namespace quaveTia.Common
{
    /// <summary>
    /// 全局静态变量，列名定义
    /// </summary>
    public class GlobalNameDef
    {
        /// <summary>
        /// Every member is a static readonly column name. Changing a value changes the column that
        /// every caller looks up.
        /// </summary>
        public GlobalNameDef()
        {
        }

        /// <summary>
        /// 系统字段 记录状态
        /// </summary>
        public static readonly string RecStateColName = "m_rec_state";

        /// <summary>
        /// 系统字段 时间戳
        /// </summary>
        public static readonly string TimestampColName = "m_time";

        /// <summary>
        /// 系统字段	版本
        /// </summary>
        public static readonly string RowVersion = "m_row_version";

        /// <summary>
        /// 系统字段 记录ID
        /// </summary>
        public static readonly string Identity = "m_rid";
    }
}
