namespace Albelia.BizPlatform.Common
{
    /// <summary>
    /// 加工数据文件表
    /// </summary>
    public class TProcessAnalyseFile
    {
        /// <summary>
        /// 表名
        /// </summary>
        public const string TableName = "T_ProcessAnalyseFile";

        /// <summary>
        /// 机构ID
        /// </summary>
        public const string OrganCode = "m_organ_code";

        /// <summary>
        /// 文档ID
        /// </summary>
        public const string DocToken = "m_doc_token";

        /// <summary>
        /// 零件文档ID
        /// </summary>
        public const string DesignBillID = "m_partdoc_id";

        /// <summary>
        /// 零件ID
        /// </summary>
        public const string PartID = "m_part_id";

        /// <summary>
        /// 顶面加工CNC加工数据文件
        /// </summary>
        public const string TopFaceCNCFile = "m_topface_cnc_file";

        /// <summary>
        /// 底面加工CNC加工数据文件
        /// </summary>
        public const string BottomFaceCNCFile = "m_bottom_face_cnc_file";

        /// <summary>
        /// 文件扩展名
        /// </summary>
        public const string FileExtName = "m_file_ext_name";


    }


}
