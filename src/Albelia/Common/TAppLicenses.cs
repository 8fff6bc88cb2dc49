using quaveTia.Common.Data;

namespace Albelia.Common
{
	/// <summary>
    /// 名称：应用许可内容定义表
	/// 说明：记录应用许可内容定义信息，用于描述所有应用的许可内容信息
	/// </summary>  
    public class TAppLicenses
    {

        /// <summary>
        /// 表名
        /// </summary>
        public const string TableName = "T_AppLicenses";

        /// <summary>
        /// 字段名：应用编码
        /// </summary>
        public const string AppID = "m_app_id";
        /// <summary>
        /// 字段名：应用英文名称
        /// </summary>
        public const string AppName_EN = "m_app_name_en";
        /// <summary>
        /// 字段名：应用许可内容信息
        /// </summary>
        public const string LicensesData = "m_licenses_data";
        
    }
}
