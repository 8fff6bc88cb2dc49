/*
 * Resolves install paths from the Windows registry. Each getter asks CRegKeyHelper for a key path
 * and a value name, then GetValue reads that value as a string. A missing key, a missing value or
 * an empty path comes back as an empty string, and GetResourcePath builds on the part-platform
 * path.
 */
using System;
using Microsoft.Win32;
using System.IO;
using System.Runtime.InteropServices;


namespace quaveTia.Common
{
    [ClassInterface(ClassInterfaceType.None)]
    [Serializable]
    public class CSoftPathConfigHelper : ISoftPathService
    {        
        CRegKeyHelper m_RegKeyHelper = new CRegKeyHelper();
        string m_RegisterKey = @"HKEY_LOCAL_MACHINE\SoftWare\PridaLin";//用于保存注册信息的根键名

        public string GetBinPath()
        {
            string ARegKeyName;
            // The value name comes back through the out parameter together with the key path.
            string KeyPath = m_RegKeyHelper.GetBinKeyPath(out ARegKeyName);
            return GetValue(KeyPath, ARegKeyName);
        }

        public string GetBizPlatFormPath()
        {
            string ARegKeyName;
            string KeyPath = m_RegKeyHelper.GetBizPlatKeyPath(out ARegKeyName);
            return this.GetValue(KeyPath, ARegKeyName);
        }

        public string GetPartPlatformPath()
        {
            string ARegKeyName;
            string KeyPath = m_RegKeyHelper.GetPartPlatKeyPath(out ARegKeyName);
            return this.GetValue(KeyPath, ARegKeyName);
        }

 

        public string GetServerPath()
        {
            string ARegKeyName;
            string KeyPath = m_RegKeyHelper.GetServerKeyPath(out ARegKeyName);
            return this.GetValue(KeyPath, ARegKeyName);
        }

        public string GetServerPathByVersion(string AVersion)
        {
            string ARegKeyName;
            // The version only selects the key path inside CRegKeyHelper; reading works as in the
            // other getters.
            string KeyPath = m_RegKeyHelper.GetServerKeyPathByVersion(AVersion, out ARegKeyName);
            return this.GetValue(KeyPath, ARegKeyName);
        }

        public string GetConfigToolPath()
        {
            string ARegKeyName;
            string KeyPath = m_RegKeyHelper.GetConfigToolKeyPath(out ARegKeyName);
            return this.GetValue(KeyPath, ARegKeyName);
        }

        public string GetAppDescription(string AppName, string ARegisterKey, string AValueName)
        {
            string Description = string.Empty;
            string ARegKeyName;
            string KeyPath = m_RegKeyHelper.GetAppDescriptionKey(AppName, ARegisterKey, out ARegKeyName);
            // An empty AValueName falls back to the value name CRegKeyHelper supplies; otherwise
            // the given name is read under the same key.
            if (string.IsNullOrEmpty(AValueName))
            {
                Description = GetValue(KeyPath, ARegKeyName);
            }
            else
            {
                Description = GetValue(KeyPath, AValueName);
            }
            return Description;
        }

        public string GetAppPath(string AppName)
        {
            string ARegKeyName;
            // Behaves the same as the three-argument overload called with an empty register key
            // and an empty value name.
            string KeyPath = m_RegKeyHelper.GetAppKeyPath(AppName, "", out ARegKeyName);
            return GetValue(KeyPath, ARegKeyName);
        }

        public string GetAppPath(string AppName, string ARegisterKey, string AValueName)
        {
            string Path = string.Empty;
            string ARegKeyName;
            string KeyPath = m_RegKeyHelper.GetAppKeyPath(AppName, ARegisterKey, out ARegKeyName);
            if (string.IsNullOrEmpty(AValueName))
            {
                Path = GetValue(KeyPath, ARegKeyName);
            }
            else
            {
                Path = GetValue(KeyPath, AValueName);
            }
            return Path;
        }

        public string GetPriceToolPath()
        {
            string ARegKeyName;
            string KeyPath = m_RegKeyHelper.GetPriceToolKeyPath(out ARegKeyName);
            return this.GetValue(KeyPath, ARegKeyName);
        }  


        #region 辅助方法
        public string GetValue(string strKeyPath, string strKeyName)
        {
            object objKeyValue = null;
            // An empty key path or value name returns an empty string without touching the
            // registry.
            if (string.IsNullOrEmpty(strKeyPath) || string.IsNullOrEmpty(strKeyName))
            {
                return string.Empty;
            }
            else
            {
                // Registry.GetValue returns null when the key does not exist and the "" default
                // when only the value is missing. Both end as an empty string, so callers cannot
                // tell a missing entry from an empty one.
                objKeyValue = Registry.GetValue(strKeyPath, strKeyName, "");
                if (objKeyValue != null)
                    return objKeyValue.ToString();
                else
                    return string.Empty;
            }
        }

        /// <summary>
        /// 获取资源文件路径
        /// </summary>
        /// <returns></returns>
        public string GetResourcePath()
        {
            // Appends "\Resource\" to the part-platform path; e.g. "D:\Part" gives
            // "D:\Part\Resource\". With no registry entry, the result is just "\Resource\".
            return this.GetPartPlatformPath() + "\\" + "Resource\\";
        }
        #endregion
    }


}
