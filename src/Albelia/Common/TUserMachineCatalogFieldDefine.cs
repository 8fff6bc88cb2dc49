using quaveTia.Common.Data;

namespace Albelia.Common
{
    /// <summary>
    /// 名称：特定用户的机构定义表
    /// 说明：该机构与用户账户相关
    /// </summary>
    public class TUserMachineCatalogFieldDefine
    {
        /// <summary>行标识字</summary>
        public const string RID = "m_rid";
        /// <summary>系列号</summary>
        public const string SN = "m_sn";
        /// <summary>机器编码</summary>
        public const string Machine_code = "m_machine_code";
        /// <summary>机构编码</summary>
        public const string CatalogID = "m_catalog_id";

        /// <summary>
        /// 表名
        /// </summary>
        public static string TableName = "T_UserMachine_Catalog";
    }
}
