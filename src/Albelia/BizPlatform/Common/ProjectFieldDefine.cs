/*
 * Holds the table name T_Project and its column names, including create and update dates; RID and
 * SN match the other field-define classes.
 */
namespace Albelia.BizPlatform.Common
{
    public static class ProjectFieldDefine
    {
        public const string TableName = "T_Project";

        public const string RID = "m_rid";

        public const string SN = "m_sn";

        public const string ProjectID = "m_project_id";

        public const string Code = "m_code";

        public const string Name = "m_name";

        public const string CreateDate = "m_create_date";

        public const string UpdateDate = "m_update_date";
    }
}
