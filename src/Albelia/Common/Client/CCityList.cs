using quaveTia.Common;

namespace Albelia.Common.Client
{
    /// <summary>
    /// 城市信息集合类
    /// </summary>
    public class CCityList : CBaseListEx<CCityDefine>
    {
    }
}
