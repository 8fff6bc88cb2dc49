namespace Albelia.Common
{
    /// <summary>
    /// 名称：机构与应用产品关系
    /// 用途：描述机构与应用产品的关系
    /// </summary>
    public class TOrganAppProductRelation
    {
        /// <summary>
        /// 表名
        /// </summary>
        public static string TableName = "T_OrganAppProductRelation";
        /// <summary>
        /// 行标识字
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
        /// 应用编码
        /// </summary>
        public static string AppID = "m_app_id";
    }
}
