using quaveTia.Common.Data;

namespace Albelia.Common
{
    /// <summary>
    /// 用户账号表字段定义
    /// </summary>
    public static class UserAccountFieldDefine
    {
        /// <summary>
        /// 表名:"T_Base_UserAccount"
        /// </summary>
        public const string TableName = "T_Base_UserAccount";
        /// <summary>
        /// 序列号:m_sn
        /// </summary>
        public const string SN = "m_sn";
        /// <summary>
        /// 行标识字:m_rid
        /// </summary>
        public const string RID = "m_rid";
        /// <summary>
        /// 账号编码:m_account_code
        /// </summary>
        public const string AccountCode = "m_account_code";
        /// <summary>
        /// 登录名称:m_login_name
        /// </summary>
        public const string LoginName = "m_login_name";
        /// <summary>
        /// 登录服务器编码:m_server_id
        /// </summary>
        public const string ServerID = "m_server_id";
        /// <summary>
        /// 品牌编码:m_brand_id
        /// </summary>
        public const string BrandID = "m_brand_id";
        /// <summary>
        /// 用户编码:m_user_id
        /// </summary>
        public const string UserID = "m_user_id";
        /// <summary>
        /// 门户编码:m_web_user_id
        /// </summary>
        public const string WebUserID = "m_web_user_id";
        /// <summary>
        /// 中文名称:m_name_cn
        /// </summary>
        public const string Name_cn = "m_name_cn";
        /// <summary>
        /// 英文名称:m_name_en
        /// </summary>
        public const string Name_en = "m_name_en";
        /// <summary>
        /// 账号口令:m_password
        /// </summary>
        public const string Password = "m_password";
        /// <summary>
        /// 用户分组编号:m_user_group
        /// </summary>
        public const string UserGroup = "m_user_group";
        /// <summary>
        /// 等级编码:m_grade_id
        /// </summary>
        public const string GradeID = "m_grade_id";
        /// <summary>
        /// 用户类型:m_usertype
        /// </summary>
        public const string UserType = "m_usertype";
        /// <summary>
        /// 零件协作商类型:m_part_associator_type
        /// </summary>
        public const string PartAssociatorType = "m_part_associator_type";
        /// <summary>
        /// 定点送输协作商类型:m_biz_associator_type
        /// </summary>
        public const string BizAssociatorType = "m_biz_associator_type";
        /// <summary>
        /// 使用开始时间:m_begin_date
        /// </summary>
        public const string Begin_Date = "m_begin_date";
        /// <summary>
        /// 使用结束时间:m_end_date
        /// </summary>
        public const string End_Date = "m_end_date";
        /// <summary>
        /// 联系人:m_linkmen
        /// </summary>
        public const string Linkmen = "m_linkmen";
        /// <summary>
        /// 固定电话:m_telephone
        /// </summary>
        public const string Telephone = "m_telephone";
        /// <summary>
        /// 移动电话:m_mobilephone
        /// </summary>
        public const string Mobilephone = "m_mobilephone";
        /// <summary>
        /// 传真:m_fax
        /// </summary>
        public const string Fax = "m_fax";
        /// <summary>
        /// 地址:m_address
        /// </summary>
        public const string Address = "m_address";
        /// <summary>
        /// Email地址:m_email
        /// </summary>
        public const string Email = "m_email";
        /// <summary>
        /// URL地址:m_url
        /// </summary>
        public const string Url = "m_url";
        /// <summary>
        /// 记录状态:m_status
        /// </summary>
        public const string Status = "m_status";
        /// <summary>
        /// 是否激活:m_isactivate
        /// </summary>
        public const string IsActivate = "m_isactivate";

        /// <summary>
        /// 是否允许调试:m_is_debug
        /// </summary>
        public const string IsDebug = "m_is_debug";
        /// <summary>
        /// 备注:m_remark
        /// </summary>
        public const string Remark = "m_remark";
        /// <summary>
        /// 上级账号编码:m_parent_code
        /// </summary>
        public const string ParentCode = "m_parent_code";
        /// <summary>
        /// 区域编码:m_zone_code
        /// </summary>
        public const string ZoneCode = "m_zone_code";
        /// <summary>
        /// 是否门户用户:m_is_webuser
        /// </summary>
        public const string IsWebUser = "m_is_webuser";
        /// <summary>
        /// 用户排序字:m_user_sort
        /// </summary>
        public const string UserSort = "m_user_sort";
        /// <summary>
        /// 远程服务名:m_web_area
        /// </summary>
        public const string WebAreaName = "m_web_area";
        /// <summary>
        /// 地区编码:m_area_id
        /// </summary>
        public const string AreaID = "m_area_id";
        /// <summary>
        /// 城市编码:m_city_id
        /// </summary>
        public const string CityID = "m_city_id";
        /// <summary>
        /// 性别:m_sex
        /// </summary>
        public const string Sex = "m_sex";
        /// <summary>
        /// 照片资料:m_userpic
        /// </summary>
        public const string UserPic = "m_userpic";
    }
}
