namespace Albelia.Common
{
    /// <summary>
    /// 名称：机构与品牌关系
    /// 用途：描述机构与品牌的关系
    /// </summary>
    public class TOrganBrandRelation
    {
        /// <summary>
        /// 表名
        /// </summary>
        public static string TableName = "T_OrganBrandRelation";
        /// <summary>
        /// 行标识字段
        /// </summary>
        public static string RID = "m_rid";
        /// <summary>
        /// 序列号
        /// </summary>
        public static string SN = "m_sn";
        /// <summary>
        /// 机构编码
        /// </summary>
        public static string OrganCode = "m_organ_code";
        /// <summary>
        /// 品牌编码
        /// </summary>
        public static string BrandID = "m_brand_id";
    }
}
