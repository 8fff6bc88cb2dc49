namespace Albelia.Common
{
    /// <summary>
    /// 名称：权利对象Key值定义
    /// </summary>
    public struct SRightObjectKey
    {
        /// <summary>
        /// 机构维护权限对象
        /// </summary>
        public const string OrganManager = "r_organ_manager";
        /// <summary>
        /// 角色管理权限对象
        /// </summary>
        public const string RoleManager = "r_role_manager";
        /// <summary>
        /// 权利管理权限对象
        /// </summary>
        public const string RightManager = "r_right_manager";
        /// <summary>
        /// 机构种类管理权限对象
        /// </summary>
        public const string OrganKindManager = "r_organ_kind";
        /// <summary>
        /// 品牌管理权限对象
        /// </summary>
        public const string BrandManager = "r_brand_manager";
        /// <summary>
        /// 用户许可内容维护权限对象
        /// </summary>
        public const string UserLicensesManager = "r_user_licenses_manager";
        /// <summary>
        /// 零件目录权限对象
        /// </summary>
        public const string PartDoc = "r_part_doc";
        /// <summary>
        /// 零件目录清单权限对象
        /// </summary>
        public const string DesigneBill = "r_designe_bill";
        /// <summary>
        /// 定点送输订单权限对象 
        /// </summary>
        public const string Order = "r_order";
    }
}
