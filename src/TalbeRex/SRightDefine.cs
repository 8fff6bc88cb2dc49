/*
 * A single right under a right object, identified by the right-object code and right code
 * together, with a state.
 */
using System.Windows.Forms;

using quaveTia.Common;

namespace TalbeRex
{ 
    //使用结构定义权限定义信息。
    public struct SRightDefine
    { 
        public long   RightObjectCode;
        public long   RightCode;
        public string Name;
        public ERightState Status;
        public string Remark;
    }
}
