using quaveTia.Common;

namespace quaveTia.Client.Common
{
    /// <summary>
    /// 客户端组策略管理：创建时登记应用组策略（登录框的远程、本地登录策略）
    /// </summary>
    public class CGroupPolicyManager : CBaseGroupPolicyManager
    {
        public CGroupPolicyManager(IAppRole AppRole) : base(AppRole)
        {
            RegeditGroupPolicy(new CAppGroupPolicy(AppRole, m_HelperContainer));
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

    /// <summary>
    /// 应用组策略：远程登录显示激活码，本地登录可输入用户名和口令
    /// </summary>
    internal class CAppGroupPolicy : CBasePolicy
    {
        private AppPolicy_RemoteLogin m_RemoteLogin;
        private AppPolicy_LocalLogin m_LocalLogin;

        public CAppGroupPolicy(IAppRole AppRole, CHelperContainer AHelperContainer) : base(AppRole, AHelperContainer)
        {
            ReadPolicy();
        }

        public override void ReadPolicy()
        {
            m_RemoteLogin.DisplayActivateCode = true;
            m_LocalLogin.EnableInputName = true;
            m_LocalLogin.EnableInputPsw = true;
        }

        /// <summary>
        /// 登录策略是结构体，不经 Policys（它只存基本类型）
        /// </summary>
        public override object FindPolicy(string APolicyName)
        {
            if (APolicyName == AppPolicyNameDefine.RemoteLogin)
            {
                return m_RemoteLogin;
            }
            if (APolicyName == AppPolicyNameDefine.LocalLogin)
            {
                return m_LocalLogin;
            }
            return base.FindPolicy(APolicyName);
        }
    }
}
