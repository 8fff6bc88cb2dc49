/*
 * Holds four on/off switches for login checks (machine verification, account state, application
 * date and application state) as plain read-write properties on a CBasePolicy built from an app
 * role and a helper container.
 */
using System;

namespace quaveTia.Services
{
    using quaveTia.Common;

    /// <summary>
    /// 用户登录管理策略
    /// </summary>
    public class CLoginPolicy : CBasePolicy
    {
        #region    Members - 变量定义

        #region    m_IsVerifyMachine - 启用检查机器登录策略
        // 启用检查机器登录策略
        private bool m_IsVerifyMachine;
        #endregion

        #region    m_IsCheckAccountState - 启用检查账户状态策略
        // 启用检查账户状态策略
        private bool m_IsCheckAccountState;
        #endregion

        #region    m_IsCheckAppDate - 启用检查应用程序状态策略
        // 启用检查应用程序状态策略
        private bool m_IsCheckAppDate;
        #endregion

        #region    m_IsCheckAppState - 启用检查应用程序状态策略
        // 启用检查应用程序状态策略
        private bool m_IsCheckAppState;
        #endregion

        #endregion
        #region    Properties - 属性

        #region    IsVerifyMachine - 登录
        /// <summary>
        /// Backed by m_IsVerifyMachine, which is false until set; this class only stores the value
        /// and never reads it itself.
        /// </summary>
        public bool IsVerifyMachine
        {
            get { return this.m_IsVerifyMachine; }
            set { this.m_IsVerifyMachine = value; }
        }
        #endregion

        #region    IsCheckAccountState - 账户状态
        /// <summary>
        /// Backed by m_IsCheckAccountState; false until a caller turns it on.
        /// </summary>
        public bool IsCheckAccountState
        {
            get { return this.m_IsCheckAccountState; }
            set { this.m_IsCheckAccountState = value; }
        }
        #endregion

        #region    IsCheckAppDate - 启用检查应用程序状态策略
        /// <summary>
        /// Backed by m_IsCheckAppDate, despite the summary naming application state; false until
        /// set.
        /// </summary>
        public bool IsCheckAppDate
        {
            get { return this.m_IsCheckAppDate; }
            set { this.m_IsCheckAppDate = value; }
        }
        #endregion

        #region    IsCheckAppState - 启用检查应用程序状态策略
        /// <summary>
        /// Backed by m_IsCheckAppState; false until set.
        /// </summary>
        public bool IsCheckAppState
        {
            get { return this.m_IsCheckAppState; }
            set { this.m_IsCheckAppState = value; }
        }
        #endregion 

        #endregion
        #region    Constructor - 构造方法

        /// <summary>
        /// Role and helper container go straight to CBasePolicy; all four switches start false
        /// because nothing here assigns them.
        /// </summary>
        public CLoginPolicy(IAppRole AppRole, CHelperContainer AHelperContainer)
            : base(AppRole, AHelperContainer)
        {
        }
        #endregion 

        #region    Methods - 方法

        #region    ReadPolicy - 读取登陆策略
        public override void ReadPolicy()
        {
            throw new Exception("The method or operation is not implemented.");
        }
        #endregion
        #endregion 
    }
}
