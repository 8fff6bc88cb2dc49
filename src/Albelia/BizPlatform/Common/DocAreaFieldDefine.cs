/*
 * Holds the table name T_PartDocument_Area and its column names: document token, project, document
 * and area IDs, a name and a designer setting.
 */
namespace Albelia.BizPlatform.Common
{
    public static class DocAreaFieldDefine
    {
        public const string TableName = "T_PartDocument_Area";

        public const string RID = "m_rid";

        public const string SN = "m_sn";

        public const string OrganCode = "m_organ_code";

        public const string DocToken = "m_doc_token";

        public const string ProjectID = "m_project_id";

        public const string DocumentID = "m_document_id";

        public const string AreaID = "m_area_id";

        public const string Name = "m_name";

        public const string DesignerSetting = "m_designer_setting";
    }
}
