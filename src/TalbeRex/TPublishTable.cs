using System;

namespace TalbeRex
{
    /// <summary>
    /// 运维门户品牌主表.
    /// </summary>
    public class TPublishTable
    {
        /// <summary>
        /// Each member is a static column-name string. An instance holds no row data, and the
        /// values must match the stored column names exactly.
        /// </summary>
        public TPublishTable()
        { }

        /// <summary>
        /// sn.
        /// </summary>
        public static string SN = "m_sn";
        /// <summary>
        /// 数据库名称.
        /// </summary>
        public static string DBName = "m_dbname"; 
        /// <summary>
        /// 数据库显示名称.
        /// </summary>
        public static string DBDisplayName = "m_db_display_name";
        /// <summary>
        /// 品牌名称.
        /// </summary>
        public static string BrandName = "m_brand_name";
        /// <summary>
        /// 品牌ID.
        /// </summary>
        public static string BrandID = "m_brand_id"; 
        /// <summary>
        /// 数据.
        /// </summary>
        public static string Data = "m_data";
        /// <summary>
        /// 请求数据.
        /// </summary>
        public static string RequestData = "m_reruest_data"; 
        /// <summary>
        /// 版本号.
        /// </summary>
        public static string Version = "m_version";
        /// <summary>
        /// 数据大小.
        /// </summary>
        public static string Size = "m_size"; 
        /// <summary>
        /// 创建日期.
        /// </summary>
        public static string CreateDate = "m_create_date";
        /// <summary>
        /// 操作名.
        /// </summary>
        public static string OPName = "m_op_name"; 
    }
}
