/*
 * Defines the user licence table's name and eighteen numbered column names, m_1 through m_18, as
 * compile-time constants. Each constant's value is the same as its own name. Because they are
 * const, other assemblies that use them must be recompiled after any value changes.
 */
using quaveTia.Common.Data;

namespace Albelia.Common
{
	/// <summary>
    /// 名称：用户许可内容
	/// 说明：记录用户的应用许可内容，内容由用户数量组成
	/// </summary>  
    public class TAppUserLicenses
    {

        /// <summary>
        /// 表名
        /// </summary>
        public const string TableName = "T_AppUserLicenses";

        /// <summary>
        /// 字段名
        /// </summary>
        public const string m_1 = "m_1";
        /// <summary>
        /// Every column after m_1 follows the same pattern, where m_N holds "m_N". A new column
        /// would continue with m_19.
        /// </summary>
        public const string m_2 = "m_2";
        public const string m_3 = "m_3";
        public const string m_4 = "m_4";
        public const string m_5 = "m_5";
        public const string m_6 = "m_6";
        public const string m_7 = "m_7";
        public const string m_8 = "m_8";
        public const string m_9 = "m_9";
        public const string m_10 = "m_10";
        public const string m_11 = "m_11";
        public const string m_12 = "m_12";
        public const string m_13 = "m_13";
        public const string m_14 = "m_14";
        public const string m_15 = "m_15";
        public const string m_16 = "m_16";
        public const string m_17 = "m_17";
        public const string m_18 = "m_18";
        
    }
}
