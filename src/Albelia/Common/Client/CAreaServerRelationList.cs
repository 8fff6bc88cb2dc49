using quaveTia.Common;

namespace Albelia.Common.Client
{
    /// <summary>
    /// 地区服务器关系列表
    /// </summary>
    public class CAreaServerRelationList : CBaseListEx<CAreaServerRelationDefine>
    {
        /// <summary>
        /// Starts empty. Items are CAreaServerRelationDefine objects held by CBaseListEx.
        /// </summary>
        public CAreaServerRelationList()
        {
        }
    }
}
