namespace Albelia.BizPlatform.Common
{
    /// <summary>
    /// 业务零件部件加工方式表字段定义
    /// 用于子零件的数据加工
    /// </summary>
    public class TSinglePartProcessModeFieldDefine : BizPartComponentFieldDefine
    {
        /// <summary>
        /// 表名
        /// </summary>
        new public const string TableName = "T_Part_ProcessMode";

        /// <summary>
        /// 上级零件修改ID
        /// </summary>
        public const string OwnerPartID = "m_owner_part_id";

        /// <summary>
        /// 上级部件修改ID
        /// </summary>
        public const string OwnerComponentID = "m_owner_component_id";
    }
}
