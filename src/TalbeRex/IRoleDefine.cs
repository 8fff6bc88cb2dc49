/*
 * Describes a role: a struct with its code, name, type and remark, and an editable interface that
 * manages three member sets. Groups and right objects are added and removed by numeric code, and
 * users by string code. Each Add returns the new relation object, each Delete reports success, and
 * each matching Get returns the current list.
 */
using System.Windows.Forms;

using quaveTia.Common;

namespace TalbeRex
{
    //使用结构定义角色定义信息。
    public struct SRoleDefine
    {
        /// <summary>
        /// RoleCode is int here while IRoleDefine.Code is long, so copying from the interface into
        /// this struct needs a narrowing conversion; the struct also has no OrganCode.
        /// </summary>
        public int RoleCode;
        public string Name;
        public EUserRoleType RoleType;
        public string Remark;
    }

    //使用接口定义角色定义信息。
    public interface IRoleDefine
    {
        //ID。
        long RID
        {
            get;
            set;
        }

        //编号。
        long SN
        {
            get;
            set;
        }

        //角色代码。
        long Code
        {
            get;
            set;
        }

        //名称。
        string Name
        {
            get;
            set;
        }

        //所属组织。
        string OrganCode
        {
            get;
            set;
        }

        //角色类型。
        EUserRoleType RoleType
        {
            get;
            set;
        }

        /// <summary>
        /// Remark has no constraint in the contract, so implementers decide whether null or empty
        /// is allowed.
        /// </summary>
        string Remark
        {
            get;
            set;
        }

        //增加一个下属组。
        CGroupRoleRelationDefine AddGroup(long AGroupCode);

        //删除一个下属组。
        bool DeleteGroup(long AGroupCode);

        //获取下属组信息。
        CGroupRoleList GetGroupList();

        //增加一个下属用户。
        CUserRoleRelationDefine AddUser(string AUserCode);
        //删除一个下属用户。
        bool DeleteUser(string AUserCode);

        //获取角色下的用户信息。
        CUserRoleRelationList GetUserList();

        //增加一个权限对象。
        CRoleRightRelationDefine AddRightObject(long ARightObjectCode);

        //删除一个权限对象。
        bool DeleteRightObject(long ARightObjectCode);

        //获取权限对象组的成员列表。
        CRoleRightRelationList GetRightObjectList();

        /// <summary>
        /// Refresh and CancelEdit take no arguments, so any reloaded or discarded state shows only
        /// through the properties and the Get lists.
        /// </summary>
        void Refresh();
        void CancelEdit();
    }
}
