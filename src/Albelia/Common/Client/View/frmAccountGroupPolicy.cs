using TalbeRex;

namespace Albelia.Common.Client.View
{
    /// <summary>
    /// 账户组策略视图（规则定义中保留的视图）
    /// </summary>
    public class frmAccountGroupPolicy : CBaseView
    {
    }
}
