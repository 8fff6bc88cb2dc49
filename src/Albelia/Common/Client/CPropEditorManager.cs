using quaveTia.Client.Common;
using quaveTia.Common;

namespace Albelia.Common.Client
{
    /// <summary>
    /// 属性编辑框管理类
    /// </summary>
    public class CPropEditorManager : CBaseClientManager
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public CPropEditorManager() { }

    }
}
