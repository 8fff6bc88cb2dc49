/*
 * Resolves the registry key path and value name under which each of several components records its
 * location. When RegKey.ini sits in the application's base directory, each public getter first
 * looks up a "path,valueName" entry in the ini section named by App/Name. An empty or missing
 * entry, or no ini file at all, falls back to a fixed path under m_RegisterKey with value name
 * "Path", or "AppDescription" for the description getter. Only the Bin default reads the registry
 * itself, to find the active version. Callers get the path as the return value and the value name
 * through an out parameter, and query the registry themselves.
 */
using System;
using System.Data;
using System.IO;

namespace quaveTia.Common
{
    /// <summary>
    /// 说明：产品注册表操作
    /// </summary>
    public class CRegKeyHelper
    {
        /// <summary>
        /// Null when RegKey.ini is absent; every public getter tests it to choose between the ini
        /// lookup and the built-in default.
        /// </summary>
        private CIniFile m_IniFileManager;              //Ini配置文件管理
        /// <summary>
        /// Root of every default path; GetValue passes paths built on it to Registry.GetValue,
        /// which needs them to begin with a hive name such as HKEY_LOCAL_MACHINE.
        /// </summary>
        private string m_RegisterKey = @"HKEY_LOCAL_MACHINE\SoftWare\PridaLin";        //产品注册路径
        /// <summary>
        /// Ini section that holds the per-component entries, read from key Name of section App;
        /// stays empty when there is no ini file.
        /// </summary>
        private string m_AppNode = string.Empty;                 //应用程序配置节点名称

        /// <summary>
        /// Only an existing RegKey.ini creates m_IniFileManager; otherwise the helper works purely
        /// from the built-in defaults.
        /// </summary>
        public CRegKeyHelper()
        {
            string AIniFilePath = GetIniFilePath();
            if (!AIniFilePath.Equals(string.Empty))
            {
                m_IniFileManager = new CIniFile(AIniFilePath);
                //产品标识=注册表路径
                m_AppNode = m_IniFileManager.ReadString(@"App", @"Name", "");
            }
        }

        #region 方法：GetIniFilePath 获取配置文件路径
        /// <summary>
        /// 获取配置文件路径
        /// </summary>
        /// <returns>配置文件路径</returns>
        private string GetIniFilePath()
        {
            // Looks only in the application's base directory, not the working directory, so the
            // result does not depend on where the process was started.
            string AFilePath = System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "RegKey.ini");
            if (System.IO.File.Exists(AFilePath))
            {
                return AFilePath;
            }
            else
            {
                // The empty string is the "no file" signal the constructor tests for.
                return string.Empty;
            }
        }
        #endregion

        #region 方法：GetConfigKeyPath 根据节点名称从配置文件中获取路径名称和项名称
        /// <summary>
        /// 根据节点名称从配置文件中获取路径名称和项名称
        /// </summary>
        /// <param name="ANodeName"></param>
        /// <returns></returns>
        private string GetConfigKeyPath(string ANodeName,out string AKeyName)
        {
            string AKeyPath = string.Empty;
            AKeyName = string.Empty;

            // Entry format is "keyPath,valueName": "HKEY_LOCAL_MACHINE\SOFTWARE\Demo\Bin,Path"
            // gives path "HKEY_LOCAL_MACHINE\SOFTWARE\Demo\Bin" and AKeyName "Path". A missing
            // entry reads as "", which every caller treats as "use the default".
            string AKeyValue = m_IniFileManager.ReadString(m_AppNode, ANodeName, "");

            // Split always returns at least one element, and an empty string yields one empty
            // element, so this test always passes and an empty entry just returns an empty path.
            // Parts are not trimmed, so "a, Path" gives the value name " Path" with its leading
            // space.
            string[] AKeyNames = AKeyValue.Split(',');
            if (AKeyNames.Length > 0)
            {
                //获取路径名
                AKeyPath = AKeyNames[0];

                //获取项名称
                if (AKeyNames.Length == 2)
                {
                    // Only exactly two parts set the value name: both "a" and "a,b,c" return path
                    // "a" with an empty AKeyName.
                    AKeyName = AKeyNames[1];
                }
            }

            return AKeyPath;
        } 
        #endregion

        #region 方法：GetValue 根据注册表项名称获取注册表项值
        /// <summary>
        /// 根据注册表项名称获取注册表项值
        /// </summary>
        /// <param name="strKeyPath"></param>
        /// <param name="strKeyName"></param>
        /// <returns></returns>
        private string GetValue(string strKeyPath, string strKeyName)
        {
            object AReValue = null;
            // If either argument is empty, the method returns "" without touching the registry.
            if (string.IsNullOrEmpty(strKeyPath) || string.IsNullOrEmpty(strKeyName)) return string.Empty;
            // Registry.GetValue returns null when the key does not exist, and the supplied default
            // "" when the key exists but the value does not, so both cases end as an empty string.
            AReValue = Microsoft.Win32.Registry.GetValue(strKeyPath, strKeyName, "");

            if (AReValue != null)
            {
                // Non-string registry values, such as a DWORD, come back as their ToString text.
                return AReValue.ToString();
            }
            else
            {
                return string.Empty;
            }
        } 
        #endregion

        #region 方法：GetDefaultBinKeyPath(out string AKeyName)  获取缺省的Bin注册表路径
        /// <summary>
        /// 获取缺省的Bin注册表路径
        /// </summary>
        /// <returns></returns>
        private string GetDefaultBinKeyPath(out string AKeyName)
        {
            string AKeyPath = string.Empty;
            AKeyName = string.Empty;

            //获取方法库的活动版本
            string AActiveVersion = GetValue(m_RegisterKey + "\\Bin", "Version");
            // With no Version value under m_RegisterKey\Bin, both the path and AKeyName come back
            // empty. GetBinKeyPath then returns that empty path, since this default is its last
            // resort.
            if (AActiveVersion == string.Empty) return string.Empty;
            //注册表中bin文件夹中补丁版本号比如Bin19是版本为1.9的补丁，第一位数字1代表年度，后一位数字代表当年发布的版本号
            AKeyPath = m_RegisterKey + "\\Bin\\Bin" + AActiveVersion;
            // The version text goes in unchanged: Version "21" gives m_RegisterKey + "\Bin\Bin21"
            // with value name "Path".
            AKeyName = "Path";
            return AKeyPath;
        }
        #endregion

        #region 方法：GetDefaultBizPlatKeyPath(out string AKeyName) 获取缺省的业务平台注册表路径
        /// <summary>
        /// 获取缺省的业务平台注册表路径
        /// </summary>
        /// <param name="AKeyName"></param>
        /// <returns></returns>
        private string GetDefaultBizPlatKeyPath(out string AKeyName)
        {
            string AKeyPath = string.Empty;
            AKeyName = string.Empty;

            //业务平台的注册表路径
            AKeyPath = m_RegisterKey + "\\BizPlatform";
            // A fixed default that never reads the registry, so unlike the Bin default it never
            // returns an empty path.
            AKeyName = "Path";
            return AKeyPath;
        } 
        #endregion

        #region 方法：GetDefaultPartPlatKeyPath(out string AKeyName) 获取缺省的单机平台注册表路径
        /// <summary>
        /// 获取缺省的单机平台注册表路径
        /// </summary>
        /// <param name="AKeyName"></param>
        /// <returns></returns>
        private string GetDefaultPartPlatKeyPath(out string AKeyName)
        {
            string AKeyPath = string.Empty;
            AKeyName = string.Empty;

            //单机平台的注册表路径
            AKeyPath = m_RegisterKey + "\\PartPlatform";
            AKeyName = "Path";
            return AKeyPath;
        }
        #endregion

        #region 方法：GetDefaultServerKeyPath 获取缺省的应用服务器注册表路径
        /// <summary>
        /// 获取缺省的应用服务器注册表路径
        /// </summary>
        /// <param name="AKeyName"></param>
        /// <returns></returns>
        private string GetDefaultServerKeyPath(out string AKeyName)
        {
            string AKeyPath = string.Empty;
            AKeyName = string.Empty;

            //服务器的注册表路径
            AKeyPath = m_RegisterKey + "\\Server";
            AKeyName = "Path";
            return AKeyPath;
        }
        #endregion

        #region 方法：GetDefaultServerKeyPathByVersion(string AVersion,out string AKeyName) 获取缺省的应用服务器注册表路径
        /// <summary>
        /// 获取缺省的应用服务器注册表路径
        /// </summary>
        /// <param name="AKeyName"></param>
        /// <returns></returns>
        private string GetDefaultServerKeyPathByVersion(string AVersion,out string AKeyName)
        {
            string AKeyPath = string.Empty;
            AKeyName = string.Empty;

            //服务器的注册表路径
            AKeyPath = m_RegisterKey + "\\Server\\" + AVersion;
            // AVersion is appended as a subkey name without checks: version "2" gives
            // m_RegisterKey + "\Server\2", and an empty version leaves a trailing backslash.
            AKeyName = "Path";
            return AKeyPath;
        } 
        #endregion

        #region 方法：GetDefaultConfigToolKeyPath(out string AKeyName) 获取缺省的配置工具路径
        /// <summary>
        /// 获取缺省的配置工具路径
        /// </summary>
        /// <returns></returns>
        private string GetDefaultConfigToolKeyPath(out string AKeyName)
        {
            string AKeyPath = string.Empty;
            AKeyName = string.Empty;

            //配置工具的注册表路径
            AKeyPath = m_RegisterKey + "\\BrandTool";
            AKeyName = "Path";
            return AKeyPath;
        }
        #endregion

        #region 方法：GetDefaultAppKeyPath
        /// <summary>
        /// 获取缺省的应用程序的注册表路径
        /// </summary>
        /// <param name="AppName">应用程序名称</param>
        /// <param name="ARegisterKey">应用程序根路径</param>
        /// <param name="AKeyName">注册表项名称</param>
        /// <returns>应用程序的注册表路径</returns>
        private string GetDefaultAppKeyPath(string AppName, string ARegisterKey, out string AKeyName)
        {
            string AKeyPath = string.Empty;
            AKeyName = string.Empty;

            // A null or empty ARegisterKey selects m_RegisterKey as the root; any other value
            // replaces it entirely. So AppName "Tool" with root "HKEY_CURRENT_USER\Software\Demo"
            // yields "HKEY_CURRENT_USER\Software\Demo\Tool".
            if (string.IsNullOrEmpty(ARegisterKey))
            {
                AKeyPath = m_RegisterKey + string.Format("\\{0}", AppName); 
            }
            else
            {
                AKeyPath = ARegisterKey + string.Format("\\{0}", AppName);
            }

            AKeyName = "Path";
            return AKeyPath;
        }
        #endregion

        #region 方法：GetDefaultAppDescriptionPath
        /// <summary>
        /// 获取缺省的应用程序的注册表路径
        /// </summary>
        /// <param name="AppName">应用程序名称</param>
        /// <param name="ARegisterKey">应用程序根路径</param>
        /// <param name="AKeyName">注册表项名称</param>
        /// <returns>应用程序的注册表路径</returns>
        private string GetDefaultAppDescriptionKeyPath(string AppName,string ARegisterKey,out string AKeyName)
        {
            string AKeyPath = string.Empty;
            AKeyName = string.Empty;

            // Chooses the root the same way as GetDefaultAppKeyPath; only the value name differs,
            // "AppDescription" instead of "Path", so the two read different values of one key.
            if (string.IsNullOrEmpty(ARegisterKey))
            {
                AKeyPath = m_RegisterKey + string.Format("\\{0}", AppName);
            }
            else
            {
                AKeyPath = ARegisterKey + string.Format("\\{0}", AppName);
            }

            AKeyName = "AppDescription";
            return AKeyPath;
        }
        #endregion

        #region 方法：GetDefaultPriceToolKeyPath(out string AKeyName) 获取缺省的价格计算器路径
        /// <summary>
        /// 获取缺省的价格计算器路径
        /// </summary>
        /// <returns></returns>
        private string GetDefaultPriceToolKeyPath(out string AKeyName)
        {
            string AKeyPath = string.Empty;
            AKeyName = string.Empty;

            //价格计算器的注册表路径
            AKeyPath = m_RegisterKey + "\\BrandPriceTool";
            // Fixed default like the platform and server ones; the subkey name "BrandPriceTool"
            // matches the ini key its public getter looks up.
            AKeyName = "Path";
            return AKeyPath;
        }
        #endregion

        #region 方法：GetBinKeyPath(out string AKeyName) 获取方法库的注册表路径
        /// <summary>
        /// 获取方法库的注册表路径
        /// </summary>
        /// <param name="AKeyName"></param>
        /// <returns></returns>
        public string GetBinKeyPath(out string AKeyName)
        {
            string AKeyPath = string.Empty;
            AKeyName = string.Empty;

            // This pattern is shared by every public getter. Without an ini file it goes straight
            // to the default; with one, it tries the ini entry and falls back to the default only
            // when that yields an empty path.
            if (m_IniFileManager == null)
            {
                AKeyPath = GetDefaultBinKeyPath(out AKeyName);
            }
            else
            {
                AKeyPath = GetConfigKeyPath(@"Bin", out  AKeyName);
                // A non-empty ini path is returned even when it carries no value name, leaving
                // AKeyName empty. The fallback call overwrites both outputs, so no value from the
                // failed ini lookup survives.
                if (string.IsNullOrEmpty(AKeyPath))
                {
                    AKeyPath = GetDefaultBinKeyPath(out AKeyName);
                }
            }

            return AKeyPath;
        } 
        #endregion

        #region 方法：GetBizPlatKeyPath(out string AKeyName) 获取业务平台的注册表路径
        /// <summary>
        /// 获取业务平台的注册表路径
        /// </summary>
        /// <param name="AKeyName"></param>
        /// <returns></returns>
        public string GetBizPlatKeyPath(out string AKeyName)
        {
            string AKeyPath = string.Empty;
            AKeyName = string.Empty;

            if (m_IniFileManager == null)
            {
                AKeyPath = GetDefaultBizPlatKeyPath(out AKeyName);
            }
            else
            {
                // The ini key is the literal "BizPlatform", which matches the default subkey name.
                AKeyPath = GetConfigKeyPath(@"BizPlatform", out  AKeyName);
                if (string.IsNullOrEmpty(AKeyPath))
                {
                    AKeyPath = GetDefaultBizPlatKeyPath(out AKeyName);
                }
            }

            return AKeyPath;
        } 
        #endregion

        #region 方法：GetPartPlatKeyPath(out string AKeyName) 获取单机平台的注册表路径
        /// <summary>
        /// 获取单机平台的注册表路径
        /// </summary>
        /// <param name="AKeyName"></param>
        /// <returns></returns>
        public string GetPartPlatKeyPath(out string AKeyName)
        {
            string AKeyPath = string.Empty;
            AKeyName = string.Empty;

            if (m_IniFileManager == null)
            {
                AKeyPath = GetDefaultPartPlatKeyPath(out AKeyName);
            }
            else
            {
                // The ini key "PartPlatform" matches the default subkey name, so one name serves
                // both the ini lookup and the default.
                AKeyPath = GetConfigKeyPath(@"PartPlatform", out  AKeyName);
                if (string.IsNullOrEmpty(AKeyPath))
                {
                    AKeyPath = GetDefaultPartPlatKeyPath(out AKeyName);
                }
            }

            return AKeyPath;
        } 
        #endregion

        #region 方法：GetServerKeyPath 获取应用服务的注册表路径
        /// <summary>
        /// 获取应用服务的注册表路径
        /// </summary>
        /// <param name="AKeyName"></param>
        /// <returns></returns>
        public string GetServerKeyPath(out string AKeyName)
        {
            string AKeyPath = string.Empty;
            AKeyName = string.Empty;

            if (m_IniFileManager == null)
            {
                AKeyPath = GetDefaultServerKeyPath(out AKeyName);
            }
            else
            {
                // Looks up the unversioned "Server" entry; versioned servers go through
                // GetServerKeyPathByVersion instead.
                AKeyPath = GetConfigKeyPath(@"Server", out  AKeyName);
                if (string.IsNullOrEmpty(AKeyPath))
                {
                    AKeyPath = GetDefaultServerKeyPath(out AKeyName);
                }
            }

            return AKeyPath;
        }
        #endregion

        #region 方法：GetServerKeyPathByVersion(string AVersion, out string AKeyName) 获取应用服务的注册表路径
        /// <summary>
        /// 获取应用服务的注册表路径
        /// </summary>
        /// <param name="AKeyName"></param>
        /// <returns></returns>
        public string GetServerKeyPathByVersion(string AVersion,out string AKeyName)
        {
            string AKeyPath = string.Empty;
            AKeyName = string.Empty;

            if (m_IniFileManager == null)
            {
                AKeyPath = GetDefaultServerKeyPathByVersion(AVersion,out AKeyName);
            }
            else
            {
                // The ini key is "Server\" plus the version, e.g. "Server\2", so each version
                // needs its own ini entry. An empty result falls back to the versioned default,
                // not to the plain "Server" entry.
                AKeyPath = GetConfigKeyPath(@"Server\" + AVersion, out  AKeyName);
                if (string.IsNullOrEmpty(AKeyPath))
                {
                    AKeyPath = GetDefaultServerKeyPathByVersion(AVersion, out AKeyName);
                }
            }

            return AKeyPath;
        } 
        #endregion

        #region 方法：GetConfigToolKeyPath(out string AKeyName) 获取配置工具的注册表路径
        /// <summary>
        /// 获取配置工具的注册表路径
        /// </summary>
        /// <param name="AKeyName"></param>
        /// <returns></returns>
        public string GetConfigToolKeyPath(out string AKeyName)
        {
            string AKeyPath = string.Empty;
            AKeyName = string.Empty;

            if (m_IniFileManager == null)
            {
                AKeyPath = GetDefaultConfigToolKeyPath(out AKeyName);
            }
            else
            {
                // The ini key "BrandTool" matches the default subkey name.
                AKeyPath = GetConfigKeyPath(@"BrandTool", out  AKeyName);
                if (string.IsNullOrEmpty(AKeyPath))
                {
                    AKeyPath = GetDefaultConfigToolKeyPath(out AKeyName);
                }
            }

            return AKeyPath;
        }
        #endregion

        #region 方法：GetAppKeyPath(string AppName,out string AKeyName) 获取应用程序的注册表路径
        /// <summary>
        /// 获取应用程序的注册表路径
        /// </summary>
        /// <param name="AppName">应用程序名称</param>
        /// <param name="AKeyName">键名称</param>
        /// <returns></returns>
        public string GetAppKeyPath(string AppName, string ARegisterKey, out string AKeyName)
        {
            string AKeyPath = string.Empty;
            AKeyName = string.Empty;

            // ARegisterKey only affects the default branch; when the ini has an entry under
            // AppName, that entry wins and the given root is ignored.
            if (m_IniFileManager == null)
            {
                AKeyPath = GetDefaultAppKeyPath(AppName,ARegisterKey, out AKeyName);
            }
            else
            {
                AKeyPath = GetConfigKeyPath(AppName, out  AKeyName);
                if (string.IsNullOrEmpty(AKeyPath))
                {
                    AKeyPath = GetDefaultAppKeyPath(AppName, ARegisterKey, out AKeyName);
                }
            }

            return AKeyPath;
        } 
        #endregion

        #region 方法：GetAppDescriptionKey 获取应用程序的名称
        /// <summary>
        /// 获取应用程序的名称
        /// </summary>
        /// <param name="AppName">名称</param>
        /// <param name="AKeyName">键名</param>
        /// <returns></returns>
        public string GetAppDescriptionKey(string AppName, string ARegisterKey, out string AKeyName)
        {
            string AKeyPath = string.Empty;
            AKeyName = string.Empty;

            if (m_IniFileManager == null)
            {
                AKeyPath = GetDefaultAppDescriptionKeyPath(AppName, ARegisterKey, out AKeyName);
            }
            else
            {
                // Uses the same ini key as GetAppKeyPath, so with an ini entry both methods return
                // the same path and value name; only their defaults differ.
                AKeyPath = GetConfigKeyPath(AppName, out  AKeyName);
                if (string.IsNullOrEmpty(AKeyPath))
                {
                    AKeyPath = GetDefaultAppDescriptionKeyPath(AppName, ARegisterKey, out AKeyName);
                }
            }

            return AKeyPath;
        }
        #endregion

        #region 方法：GetPriceToolKeyPath(out string AKeyName) 获取价格计算器的注册表路径
        /// <summary>
        /// 获取价格计算器的注册表路径
        /// </summary>
        /// <param name="AKeyName"></param>
        /// <returns></returns>
        public string GetPriceToolKeyPath(out string AKeyName)
        {
            string AKeyPath = string.Empty;
            AKeyName = string.Empty;

            if (m_IniFileManager == null)
            {
                AKeyPath = GetDefaultPriceToolKeyPath(out AKeyName);
            }
            else
            {
                // The ini key "BrandPriceTool" matches the default subkey name.
                AKeyPath = GetConfigKeyPath(@"BrandPriceTool", out  AKeyName);
                if (string.IsNullOrEmpty(AKeyPath))
                {
                    AKeyPath = GetDefaultPriceToolKeyPath(out AKeyName);
                }
            }

            return AKeyPath;
        } 
        #endregion
    }
}
