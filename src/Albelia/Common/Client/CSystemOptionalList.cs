using quaveTia.Common;

namespace Albelia.Common.Client
{
    /// <summary>
    /// 系统参数列表
    /// </summary>
    public class CSystemOptionalList : CBaseListEx<CSystemOptionalDefine>
    {
        /// <summary>
        /// Starts empty. Items are CSystemOptionalDefine objects held by CBaseListEx.
        /// </summary>
        public CSystemOptionalList()
        {
        }
    }
}
