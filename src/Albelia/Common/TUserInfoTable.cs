using quaveTia.Common.Data;

namespace Albelia.Common
{
    /// <summary>
    /// 名称：用户信息表
    /// 用途：用户信息表表名、字段名定义
    /// </summary>
    public struct TUserInfoTable
    {
        /// <summary>
        /// 品牌结构编码:m_catalog_id
        /// </summary>
        public const string BrandCatalogID = "m_catalog_id";

        /// <summary>
        /// 表名:"T_Base_UserInfo"
        /// </summary>
        public static string TableName = "T_Base_UserInfo";

        /// <summary>
        /// 行标识字:m_rid
        /// </summary>
        public static string RID = "m_rid";

        /// <summary>
        /// 序列号:m_sn
        /// </summary>
        public static string SN = "m_sn";

        /// <summary>
        /// 机构编码:m_organ_code
        /// </summary>
        public static string OrganCode = "m_organ_code";

        /// <summary>
        /// 用户ID:m_user_id
        /// </summary>
        public static string UserID = "m_user_id";

        /// <summary>
        /// 账号编码:m_account_code
        /// </summary>
        public static string AccountCode = "m_account_code";

        /// <summary>
        /// 登录名称:m_login_name
        /// </summary>
        public static string LoginName = "m_login_name";

        /// <summary>
        /// 用户全名:m_fullname 
        /// </summary>
        public static string UserFullname = "m_fullname";

        /// <summary>
        /// 员工编码:m_employee_code
        /// </summary>
        public static string EmployeeCode = "m_employee_code";

        /// <summary>
        /// 用户口令:m_password
        /// </summary>
        public static string UserPassword = "m_password";

        /// <summary>
        /// 地区编码:m_area_id
        /// </summary>
        public static string AreaID = "m_area_id";

        /// <summary>
        /// 登录服务器编码:m_server_id
        /// </summary>
        public static string LoginServerID = "m_server_id";

        /// <summary>
        /// 用户类型 1-终端用户 2-商户用户 3-技师 4-厂商用户:m_type
        /// </summary>
        public static string UserType = "m_type";

        /// <summary>
        /// 用户状态:m_status
        /// </summary>
        public static string UserStatus = "m_status";

        /// <summary>
        /// 备注:m_remark
        /// </summary>
        public static string Remark = "m_remark";

        /// <summary>
        /// 所属品牌:m_brand_id
        /// </summary>
        public static string OwnerBrand = "m_brand_id";
    }
}
