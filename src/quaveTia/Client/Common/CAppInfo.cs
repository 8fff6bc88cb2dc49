/*
 * A serializable holder of an application's name, type, register key and config key path; the
 * string fields start as empty strings, not null.
 */
using System;
using quaveTia.Common;

namespace quaveTia.Client.Common
{
    /// <summary>
    /// 应用程序信息，由 CApplicationAttribute 填写
    /// </summary>
    [Serializable]
    public class CAppInfo
    {
        public string AppName = string.Empty;

        public EAppType AppType;

        public string RegisterKey = string.Empty;

        public string AppConfigKeyPath = string.Empty;
    }
}
