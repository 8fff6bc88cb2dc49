/*
 * Relation structs that tie a role to a right object within an application, and a role to one
 * specific right under a right object.
 */
using System.Windows.Forms;

namespace TalbeRex
{
    //使用结构定义权限组-权限对象关系定义信息。
    public struct SRoleRightObjectDefine
    { 
        public string AppID;
        public long RightObjectCode;
        public long RoleCode;
    }

    //使用结构定义角色-权限关系定义信息。
    public struct SRoleRightDefine
    {
         //所属权限对象代码。
        public long RightObjectCode;

        //所属权限代码。
        public long RightCode;

        public long RoleCode;
    }
}
