/*
 * Server-side group policy manager that starts with an empty policy list and registers a login
 * policy built from a serialized byte array. RegeditGroupPolicy unpacks four boolean flags from
 * the bytes into a CLoginPolicy and hands that object to the base registration; other argument
 * types are ignored.
 */
using System;
using quaveTia.Common;
using quaveTia.Common.Data;

namespace quaveTia.Services
{
    /// <summary>
    /// 服务器端组策略管理器
    /// </summary>
    public class CServerGroupPolicyManager : quaveTia.Common.CBaseGroupPolicyManager, IGroupPolicyManager
    {
        /// <summary>
        /// 服务器端组策略管理器初始化
        /// </summary>
        public CServerGroupPolicyManager(IAppRole AppRole)
            : base(AppRole)
        {
            // Runs after the base constructor, so any policies the base set up are dropped.
            GroupPolicys.Clear();//清除之前已设置的组策略
        }

        /// <summary>
        /// 系统配置角色初始化设置
        /// </summary>
        /// <param name="ASysConfigRole">系统配置角色</param>
        /// <param name="ADataAccess">数据访问</param>
        public override void InitService(ISysConfigRole ASysConfigRole, IDataAccess ADataAccess)
        {
            base.InitService(ASysConfigRole, ADataAccess);
        }

        /// <summary>
        /// 加载组策略
        /// </summary>
        private void LoadGroupPolicy()
        {
        }

        /// <summary>
        /// 设置登陆组策略的值
        /// </summary>
        /// <param name="AGroupPolicy">组策略值对象</param>
        public override void RegeditGroupPolicy(object AGroupPolicy)
        {
            if (CCommonOperation.CheckMethodParameters(new object[] { AGroupPolicy }))
            {
                // Only byte arrays are handled; any other type falls through with no error.
                if (AGroupPolicy.GetType().Equals(typeof(byte[])))
                {
                    CDataWrapHelper v_DataWrapHelper = new CDataWrapHelper();
                    v_DataWrapHelper.UserData = (byte[])AGroupPolicy;
                    //生成登陆组策略类
                    CLoginPolicy v_GroupPolicy = new CLoginPolicy(m_SysConfigRole.AppRole, m_HelperContainer);
                    // Each flag is read from the wrapped bytes by its LoginGroupPolicyKey.
                    v_GroupPolicy.IsCheckAccountState = v_DataWrapHelper.ToBoolean(LoginGroupPolicyKey.IsCheckAccountState);
                    v_GroupPolicy.IsCheckAppDate = v_DataWrapHelper.ToBoolean(LoginGroupPolicyKey.IsCheckAppDate);
                    v_GroupPolicy.IsCheckAppState = v_DataWrapHelper.ToBoolean(LoginGroupPolicyKey.IsCheckAppState);
                    v_GroupPolicy.IsVerifyMachine = v_DataWrapHelper.ToBoolean(LoginGroupPolicyKey.IsVerifyMachine);
                    // Registers the built policy object, not the raw bytes, with the base manager.
                    base.RegeditGroupPolicy(v_GroupPolicy);
                }
            }
        }
    }
}
