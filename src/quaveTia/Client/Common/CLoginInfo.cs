/*
 * Plain serializable policy structs hold the switches for remote and local login, and CLoginInfo
 * carries the account fields that a login dialog works with.
 */
using System;
using quaveTia.Common;

namespace quaveTia.Client.Common
{
    [Serializable]
    public struct AppPolicy_RemoteLogin 
    {
           public bool DisplayActivateCode;
       }

    [Serializable]
    public struct AppPolicy_LocalLogin
    {
        /// <summary>
        /// 是否允许输入用户名称
        /// </summary>
        public bool EnableInputName;

        /// <summary>
        /// 是否允许输入口令
        /// </summary>
        public bool EnableInputPsw;
    }
}

namespace quaveTia.Client.Common
{
    /// <summary>
    /// 登录对话框使用的帐号信息
    /// </summary>
    public class CLoginInfo
    {
        /// <summary>
        /// The string fields start as empty strings, so a fresh CLoginInfo never holds null text.
        /// </summary>
        public string LoginName = string.Empty;

        public string Password = string.Empty;

        /// <summary>
        /// 激活码
        /// </summary>
        public string VerifyCode = string.Empty;

        /// <summary>
        /// 是否默认帐号
        /// </summary>
        public bool IsDefault;
    }
}
