namespace Albelia.Common
{
    /// <summary>
    /// 名称：带参网页访问结构
    /// 用途：定义带参网页访问结构表的表名、字段名
    /// 说明：主要用于存放访问报表程序的网页信息
    /// </summary>
    public class TWebCatalog
    {
        /// <summary>表名</summary>
        public static string TableName = "T_WebCatalog";
        /// <summary>行标识字</summary>
        public static string RID = "m_rid";
        /// <summary>系列号</summary>
        public static string SN = "m_sn";
        /// <summary>结构编码 </summary>
        public static string CatalogID = "m_catalog_id";
        /// <summary>网页路径的键 </summary>
        public static string URLKey = "m_url_key";
        /// <summary>网页路径</summary>
        public static string BaseURL = "m_base_url";
        /// <summary>备注 </summary>
        public static string Remark = "m_remark";
    }
}
