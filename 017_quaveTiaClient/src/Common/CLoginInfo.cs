using System;
using quaveTia.Common;
using quaveTia.Common.Service;

namespace quaveTia.Client.Common
{
    /// <summary>
    /// Marked Serializable, so every field added must itself be serializable.
    /// </summary>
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
