/*
 * Plain structs for users, user groups, group membership and user-role assignment, each keyed by
 * organization code plus an account code or a group code.
 */
using quaveTia.Common;

namespace TalbeRex
{
    //使用结构定义用户定义信息。
    public struct SUserDefine
    {
        public string OrganCode;
        /// <summary>
        /// AreaID and LoginServerID are numeric fields apart from the string account, user ID and
        /// login name.
        /// </summary>
        public int AreaID;
        public string AccountCode;
        public string UserID;
        public int LoginServerID;
        public string LoginName;
        public string UserFullname;
        public string EmployeeCode;
        public string UserPassword;
        public ELocalUserKind UserType;
        public ELocalUserState UserStatus;
        public string Remark;
    }

    //使用结构定义用户组定义信息。
    public struct SUserGroupDefine
    {
        public string OrganCode;
        /// <summary>
        /// UserGroupCode is int here but long in SGroupUserDefine and IQueryGroupSvc, so values
        /// pass from this struct to those without loss.
        /// </summary>
        public int UserGroupCode;
        public string Name;
        public ELocalUserState Status;
        public string Remark;
    }

    //使用结构定义用户组-用户定义信息。
    public struct SGroupUserDefine
    {
        public string OrganCode;
        public long UserGroupCode;
        public string AccountCode;
    }

    //使用结构定义用户-角色信息。
    public struct SUserRole
    {
        public string OrganCode;
        public string AccountCode;
        /// <summary>
        /// Role is an int role code keyed together with the organization and account codes.
        /// </summary>
        public int Role;
    }
}
