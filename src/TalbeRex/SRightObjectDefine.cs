/*
 * A right object belonging to an application, with a numeric code, a string key, a name and a
 * state.
 */
using System.Windows.Forms;

using quaveTia.Common;

namespace TalbeRex
{
    //使用结构定义权限对象定义信息。
    public struct SRightObjectDefine
    { 
        public string AppID;
        public long   RightObjectCode;
        public string Key;
        public string Name;
        public ERightObjectState Status;
        public string Remark;
    }
}
