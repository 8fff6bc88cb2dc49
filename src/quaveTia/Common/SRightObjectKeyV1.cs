namespace quaveTia.Common
{
    /// <summary>
    /// Keys are compared by their string values, so a member may be renamed, but its value must
    /// neither change nor collide with another; every value uses the r_ prefix.
    /// </summary>
    public struct SRightObjectKeyV1
    {
        /// <summary>
        /// res_organ单位和部门
        /// </summary>
        public const string OrganManager = "r_organ_manager";
        /// <summary>
        /// 角色管理
        /// </summary>
        public const string RoleManager = "r_role_manager";
        /// <summary>
        /// 用户权限管理
        /// </summary>
        public const string RightManager = "r_right_manager";
        /// <summary>
        /// 单位类别管理
        /// </summary>
        public const string OrganKindManager = "r_organ_kind";


        /// <summary>
        /// 品牌
        /// </summary>
        public const string BrandManager = "r_brand_manager";
        /// <summary>
        /// 配件资料
        /// </summary>
        public const string PartDoc = "r_part_doc";
        /// <summary>
        /// 设计要求单
        /// </summary>
        public const string DesigneBill = "r_designe_bill";
        /// <summary>
        /// 车间生产指令单
        /// </summary>
        public const string Order = "r_order";
    }
}
