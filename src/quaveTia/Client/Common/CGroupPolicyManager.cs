/*
 * Client group-policy manager that, on construction, registers one application policy whose login
 * settings come from the application's XML config file. CAppGroupPolicy reads three flags in
 * ReadPolicy, which its constructor calls. Its FindPolicy returns the two login structs directly
 * and falls back to the base lookup for any other name. A missing file, section, element or
 * attribute leaves the matching flag false.
 */
using System.IO;
using System.Xml;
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
            // m_HelperContainer is inherited and must already be set here, because the
            // CAppGroupPolicy constructor reads the config file at once.
            RegeditGroupPolicy(new CAppGroupPolicy(AppRole, m_HelperContainer));
        }

        /// <summary>
        /// 客户端注册的组策略对象即 IGroupPolicy，其它对象不注册
        /// </summary>
        public override void RegeditGroupPolicy(object AGroupPolicy)
        {
            // Objects that do not implement IGroupPolicy are ignored without error; the cast
            // selects the overload that takes IGroupPolicy.
            if (AGroupPolicy is IGroupPolicy)
            {
                RegeditGroupPolicy((IGroupPolicy)AGroupPolicy);
            }
        }
    }

    /// <summary>
    /// 应用组策略：远程登录是否显示激活码，本地登录可否输入用户名和口令。读自应用配置档案的
    /// AlbeliaAppSettings\GroupPolicy\AppGroupPolicy 节（CAppSettingManager.CreateConfigFile 建此节，
    /// 键名见 CAppConfigKeyDefine），如 &lt;RemoteLogin DisplayActivateCode="true" /&gt;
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
            // A key the file does not hold keeps the struct's default, false
            m_RemoteLogin = new AppPolicy_RemoteLogin();
            // New structs on each call reset earlier values, so re-reading after the file has been
            // removed yields false for every flag.
            m_LocalLogin = new AppPolicy_LocalLogin();
            if (!File.Exists(AppRole.AppConfigPath))
            {
                return;
            }
            // The path resolves to configuration/Root/GroupPolicy/AppGroupPolicy using the
            // CAppConfigKeyDefine names. A missing section makes SelectSingleNode return null, and
            // ReadFlag treats that as false.
            XmlNode policy = m_HelperContainer.ConfigurationManager.Load(AppRole.AppConfigPath).SelectSingleNode(string.Format("configuration/{0}/{1}/{2}",
                CAppConfigKeyDefine.Root, CAppConfigKeyDefine.GroupPolicy, CAppConfigKeyDefine.AppGroupPolicy));
            m_RemoteLogin.DisplayActivateCode = ReadFlag(policy, CAppConfigKeyDefine.RemoteLogin, CAppConfigKeyDefine.DisplayActivateCode);
            m_LocalLogin.EnableInputName = ReadFlag(policy, CAppConfigKeyDefine.LocalLogin, CAppConfigKeyDefine.EnableInputName);
            m_LocalLogin.EnableInputPsw = ReadFlag(policy, CAppConfigKeyDefine.LocalLogin, CAppConfigKeyDefine.EnableInputPsw);
        }

        private static bool ReadFlag(XmlNode AGroupPolicy, string APolicyName, string AKey)
        {
            XmlNode policy = AGroupPolicy == null ? null : AGroupPolicy.SelectSingleNode(APolicyName);
            // The Attributes indexer returns null for a missing attribute; a present value goes
            // through ExConvert.ToBoolean.
            return policy != null && policy.Attributes[AKey] != null && ExConvert.ToBoolean(policy.Attributes[AKey].Value);
        }

        /// <summary>
        /// 登录策略是结构体，不经 Policys（它只存基本类型）
        /// </summary>
        public override object FindPolicy(string APolicyName)
        {
            // Returning a struct as object boxes a copy, so a caller that changes it does not
            // change the stored policy.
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
