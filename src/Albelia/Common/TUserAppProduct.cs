using quaveTia.Common.Data;

namespace Albelia.Common
{
    /// <summary>
    /// 名称：安装实例表
    /// </summary>    
    public struct TUserAppProductTable
    {
        /// <summary>表名：T_UserAppProduct </summary>
        public const string TableName = "T_UserAppProduct";
        /// <summary>字段名：行标识字</summary>
        public const string RID = "m_rid";
        /// <summary>字段名：序列号</summary>
        public const string SN = "m_sn";
        /// <summary>字段名：机构编码</summary>
        public const string OrganCode = "m_organ_code";
        /// <summary>字段名：用户应用编码</summary>
        public const string ID = "m_user_app_id";
        /// <summary>字段名：用户编码</summary>
        public const string UserID = "m_user_id";
        /// <summary>字段名：应用编码</summary>
        public const string AppID = "m_app_id";
        /// <summary>字段名：激活的品牌编码</summary>
        public const string ActivateBrand = "m_activate_brand";
        
    }
}
