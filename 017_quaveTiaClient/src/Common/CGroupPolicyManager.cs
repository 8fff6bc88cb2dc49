using quaveTia.Common;

namespace quaveTia.Client.Common
{
    /// <summary>
    /// 客户端组策略管理
    /// </summary>
    public class CGroupPolicyManager : CBaseGroupPolicyManager
    {
        public CGroupPolicyManager(IAppRole AppRole) : base(AppRole)
        {
        }

        /// <summary>
        /// 客户端注册的组策略对象即 IGroupPolicy，其它对象不注册
        /// </summary>
        public override void RegeditGroupPolicy(object AGroupPolicy)
        {
            if (AGroupPolicy is IGroupPolicy)
            {
                RegeditGroupPolicy((IGroupPolicy)AGroupPolicy);
            }
        }
    }
}
