namespace Albelia.Common
{
    /// <summary>
    /// 名称：用户管理中自动产生的编码
    /// 说明：记录产生最终序列号的对象
    /// </summary>
    public class UserSequenceDefine
    {
        /// <summary>
        /// 角色编码
        /// </summary>
        public static long RoleCode = CAutoIDSetting.UserManagerSystem + 1;

        /// <summary>
        /// 用户编码
        /// </summary>
        public static long UserCode = CAutoIDSetting.UserManagerSystem + 2;

        /// <summary>
        /// 用户角色关系编码
        /// </summary>
        public static long UserRoleRelationID = CAutoIDSetting.UserManagerSystem + 3;

        /// <summary>
        /// 角色权利对象权利关系编码
        /// </summary>
        public static long RoleRightObjectRelationID = CAutoIDSetting.UserManagerSystem + 4;
        /// <summary>
        /// 角色权利编码
        /// </summary>
        public static long RoleRightID = CAutoIDSetting.UserManagerSystem + 5;

        /// <summary>
        /// 权利对象编码
        /// </summary>
        public static long RightObjectID = CAutoIDSetting.UserManagerSystem + 6;

        /// <summary>
        /// 权利编码
        /// </summary>
        public static long RightID = CAutoIDSetting.UserManagerSystem + 7;


        /// <summary>
        /// 用户组编码
        /// </summary>
        public static long UserGroupCode = CAutoIDSetting.UserManagerSystem + 8;


        /// <summary>
        /// 组角色关系编码
        /// </summary>
        public static long GroupRoleID = CAutoIDSetting.UserManagerSystem + 9;

        /// <summary>
        /// 组用户关系编码
        /// </summary>
        public static long GroupUserID = CAutoIDSetting.UserManagerSystem + 10;

        /// <summary>
        /// 机构编码
        /// </summary>
        public static long OrganID = CAutoIDSetting.UserManagerSystem + 11;

        /// <summary>
        /// 部门编码
        /// </summary>
        public static long DeptCode = CAutoIDSetting.UserManagerSystem + 12;

        /// <summary>
        /// 岗位编码
        /// </summary>
        public static long PostCode = CAutoIDSetting.UserManagerSystem + 13;

        /// <summary>
        /// 员工编码
        /// </summary>
        public static long EmployeeCode = CAutoIDSetting.UserManagerSystem + 14;

        /// <summary>
        /// 机构种类编码
        /// </summary>
        public static long OrganKindCode = CAutoIDSetting.UserManagerSystem + 15;

        /// <summary>
        /// 用户应用产品编码
        /// </summary>
        public static long UserAppProductID = CAutoIDSetting.UserManagerSystem + 16;

    }

}
