namespace Albelia.BizPlatform.Common
{
    /// <summary>
    /// TableName, ProjectID and DocumentID are static fields rather than const, so they cannot
    /// serve as case labels and can be reassigned.
    /// </summary>
    public class PartDocumentFieldDefine:CBasePartDocumentFieldDefine
    {
        public PartDocumentFieldDefine()
        {
        }  

        /// <summary>
        /// 零件文档表名
        /// </summary>
        public static string TableName = "T_PartDocument";

        /// <summary>
        /// 项目ID
        /// </summary>
        public static string ProjectID = "m_project_id";

        /// <summary>
        /// 文档ID
        /// </summary>
        public static string DocumentID = "m_document_id";

        /// <summary>
        /// 申请时间
        /// </summary>
        public const string ApplyDate = "m_apply_date";

        /// <summary>
        /// 更改标识
        /// </summary>
        public const string UpdateFlag = "m_update_flag";
    }
}
