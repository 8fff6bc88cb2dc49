/*
 * Resolves where the application's configuration files live on disk: a shared common file, the
 * part-platform, price and business-platform files, and the application's own file, each with a
 * per-user .user variant. Two private helpers pick the base folders from the AppRole's AppType.
 * Depending on the branch, they ask CSoftPathConfigHelper for an installed folder or fall back to
 * folders under the application base directory. Every public getter recomputes these folders on
 * each call, then appends its subfolder and file name. Where an app-specific name is tried first,
 * the getter probes File.Exists and otherwise returns the generic name without checking that it
 * exists. Creating a file is delegated to CAppSettingManager.
 */
using System;
using System.IO;
using quaveTia.Common.Interfaces;

namespace quaveTia.Common
{
    internal class CConfigFilePathManager:IConfigFilePathManager
    {
        #region 常量
        /// <summary>
        /// Common file name; GetUserCommonConfigFilePath turns it into CommonConfig.user through
        /// _GetUserFilePath.
        /// </summary>
        private const string m_CommonFile = "CommonConfig.ycf";
        /// <summary>
        /// Only used to derive the fallback user name PartPlatform.user; the non-user part-platform
        /// names are built from the enum name instead.
        /// </summary>
        private const string m_PartPlatformConfig = "PartPlatform.spf";
        /// <summary>
        /// Only used to derive the fallback PartPlatform_Price.user in GetUserPriceConfigFilePath.
        /// </summary>
        private const string m_PriceConfig = "PartPlatform_Price.spf";
        /// <summary>
        /// Only used to derive the fallback BizPlatform.user in GetUserBizPlatformConfigFilePath.
        /// </summary>
        private const string m_BizPlatformConfig = "BizPlatform.spf";
        #endregion

        /// <summary>
        /// Supplies the AppType, AppName, RegisterKey and AppConfigKeyPath values that every path
        /// decision below reads; assigned only in the constructor.
        /// </summary>
        private IAppRole m_AppRole = null;
        /// <summary>
        /// Asked for bin, application and platform folders; when it answers with an empty string,
        /// each caller falls back to a computed default.
        /// </summary>
        private CSoftPathConfigHelper m_SystemPathManager = null;
        /// <summary>
        /// Built in the constructor from the same AppRole and used only by CreateConfigFile.
        /// </summary>
        private CAppSettingManager m_AppSettingManager = null;

        #region 属性
        public IAppRole AppRole
        {
            get { return m_AppRole; }
        }
        #endregion

        #region 构造器
        public CConfigFilePathManager(IAppRole AppRole)
        {
            m_AppRole = AppRole;
            m_SystemPathManager = new CSoftPathConfigHelper();
            m_AppSettingManager = new CAppSettingManager(AppRole);
        }
        #endregion

        #region 函数和方法
        /// <summary>
        /// 得到web config的应用程序目录
        /// </summary>
        /// <returns></returns>
        private string GetWebBinPath()
        {
            // Appends bin plus a trailing backslash to the base directory, e.g. C:\Site\ becomes
            // C:\Site\bin\, so the WebClient config root ends up as C:\Site\bin\Config.
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "bin") + "\\";
        }
        /// <summary>
        /// 构建用户配置文件
        /// </summary>
        /// <param name="ASource"></param>
        /// <returns></returns>
        private string _GetUserFilePath(string ASource)
        {
            // Drops any folder and the extension and adds .user, so PartPlatform_Price.spf becomes
            // PartPlatform_Price.user.
            return String.Format("{0}.user", Path.GetFileNameWithoutExtension(ASource));
        }
        /// <summary>
        /// 构建系统配置文件总目录（指：Config）
        /// </summary>
        /// <returns></returns>
        private String _GetConfigRoot()
        {
            String m_FilePath = String.Empty;

            // WebClient and Server roles get a Config folder (under bin for WebClient); every
            // other AppType asks CSoftPathConfigHelper for the bin folder first.
            if(AppRole.AppType == EAppType.WebClient)
            {
                m_FilePath = Path.Combine(GetWebBinPath(), "Config");
            }
            else if(AppRole.AppType==EAppType.Server)
            {
                m_FilePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Config");
            }
            else
            {
                String m_BinPath = m_SystemPathManager.GetBinPath();
                if (!String.IsNullOrEmpty(m_BinPath))
                {
                    // The parent of the reported bin folder is itself the root, with no Config
                    // folder appended; Directory.GetParent of a path with a trailing separator
                    // returns that same folder.
                    m_FilePath = Directory.GetParent(m_BinPath).FullName;
                }
                else
                {
                    // Used when the helper reports no bin folder; this is the same folder a Server
                    // role uses.
                    m_FilePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Config");
                }
            }

            return m_FilePath;
        }
        /// <summary>
        /// 构建配置文件平台目录
        /// </summary>
        /// <param name="APlatformType"></param>
        /// <returns></returns>
        private String _GetPlatformPath(EPlatformType APlatformType)
        {
            // Stays empty for any EPlatformType other than Application, BizPlatform and
            // PartPlatform, and every public getter then returns an empty path.
            String m_FilePath = String.Empty;

            if (APlatformType == EPlatformType.Application)
            {
                // The helper's answer wins for every AppType; the defaults below apply only when
                // it comes back empty.
                m_FilePath = m_SystemPathManager.GetAppPath(AppRole.AppName,AppRole.RegisterKey,AppRole.AppConfigKeyPath);
                if (String.IsNullOrEmpty(m_FilePath))
                {
                    if (AppRole.AppType == EAppType.WebClient)
                    {
                        // Example: a WebClient with AppName Shop gets <base>\bin\Config\Shop.
                        m_FilePath = Path.Combine(_GetConfigRoot(), String.Format(@"{0}", AppRole.AppName));
                    }
                    else
                    {
                        // Non-web roles fall back to the base Config folder itself, with no
                        // AppName subfolder.
                        m_FilePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Config");
                    }
                }
            }
            else if (APlatformType == EPlatformType.BizPlatform)
            {
                // Web clients never ask the helper for this folder; they always use BizPlatform
                // under the config root, named by the enum value.
                if (AppRole.AppType == EAppType.WebClient)
                {
                    m_FilePath = Path.Combine(_GetConfigRoot(), String.Format(@"{0}", EPlatformType.BizPlatform.ToString()));
                }
                else
                {
                    m_FilePath = m_SystemPathManager.GetBizPlatFormPath();
                    if (String.IsNullOrEmpty(m_FilePath))
                    {
                        m_FilePath = Path.Combine(_GetConfigRoot(), String.Format(@"{0}", EPlatformType.BizPlatform.ToString()));
                    }
                }
            }
            else if (APlatformType == EPlatformType.PartPlatform)
            {
                if (AppRole.AppType == EAppType.WebClient)
                {
                    // Same selection as for BizPlatform, with a PartPlatform folder.
                    m_FilePath = Path.Combine(_GetConfigRoot(), String.Format(@"{0}", EPlatformType.PartPlatform.ToString()));
                }
                else
                {
                    m_FilePath = m_SystemPathManager.GetPartPlatformPath();
                    if (String.IsNullOrEmpty(m_FilePath))
                    {
                        m_FilePath = Path.Combine(_GetConfigRoot(), String.Format(@"{0}", EPlatformType.PartPlatform.ToString()));
                    }
                }
            }

            return m_FilePath;
        }
        /// <summary>
        /// 得到应用程序通用配置文件路径
        /// </summary>
        /// <returns></returns>
        public String GetCommonConfigFilePath()
        {
                String m_FilePath = String.Empty;
                String m_ConfigRootPath = _GetConfigRoot();
                // Empty when the config root is empty; otherwise <config
                // root>\common\CommonConfig.ycf, returned whether or not the file exists.
                if (!String.IsNullOrEmpty(m_ConfigRootPath))
                {
                    m_FilePath = Path.Combine(m_ConfigRootPath, String.Format(@"common\{0}", m_CommonFile));
                }
            return m_FilePath;
        }
        /// <summary>
        /// 得到应用程序用户通用配置文件路径
        /// </summary>
        /// <returns></returns>
        public String GetUserCommonConfigFilePath()
        {
            String m_FilePath = String.Empty;
            String m_UserFile=_GetUserFilePath(m_CommonFile);
            String m_ConfigRootPath = _GetConfigRoot();
            if (!String.IsNullOrEmpty(m_ConfigRootPath))
            {
                // Gives <config root>\common\CommonConfig.user with no existence check.
                m_FilePath = Path.Combine(m_ConfigRootPath, String.Format(@"common\{0}", m_UserFile));
            }
            return m_FilePath;
        }
        /// <summary>
        /// 得到零件平台应用程序通用配置文件路径
        /// </summary>
        /// <returns></returns>
        public String GetPartPlatformConfigFilePath()
        {
            String m_FilePath = String.Empty;
            String m_PlatformPath = _GetPlatformPath(EPlatformType.PartPlatform);
            if (!String.IsNullOrEmpty(m_PlatformPath))
            {
                // Part-platform files sit in an SP subfolder of the platform folder.
                m_PlatformPath = Path.Combine(m_PlatformPath, "SP");
                // The BrandPriceTool application reads the price variant of the part-platform file
                // instead of an AppName-specific one.
                if (CCommonOperation.SameText(AppRole.AppName, "BrandPriceTool"))
                {
                    // Tries PartPlatform_Price.spf first, then returns PartPlatform.spf unchecked
                    // if that file is missing.
                    m_FilePath = Path.Combine(m_PlatformPath, String.Format(@"{0}_Price.spf", EPlatformType.PartPlatform.ToString()));
                    if (!File.Exists(m_FilePath))
                    {
                        m_FilePath = Path.Combine(m_PlatformPath, String.Format(@"{0}.spf", EPlatformType.PartPlatform.ToString()));
                    }
                }
                else
                {
                    // Example: AppName Pos tries SP\PartPlatform_Pos.spf; if that is missing,
                    // SP\PartPlatform.spf is returned unchecked.
                    m_FilePath = Path.Combine(m_PlatformPath, String.Format(@"{0}_{1}.spf", EPlatformType.PartPlatform.ToString(), AppRole.AppName));
                    if (!File.Exists(m_FilePath))
                    {
                        m_FilePath = Path.Combine(m_PlatformPath, String.Format(@"{0}.spf", EPlatformType.PartPlatform.ToString()));
                    }
                }
            }
            return m_FilePath;
        }
        /// <summary>
        /// 得到零件平台应用程序用户通用配置文件路径
        /// </summary>
        /// <returns></returns>
        public String GetUserPartPlatformConfigFilePath()
        {
            String m_FilePath = String.Empty;
            String m_UserFile=this._GetUserFilePath(m_PartPlatformConfig);
            String m_PlatformPath = _GetPlatformPath(EPlatformType.PartPlatform);
            if (!String.IsNullOrEmpty(m_PlatformPath))
            {
                m_PlatformPath = Path.Combine(m_PlatformPath, "SP");
                // Tries SP\PartPlatform_<AppName>.user first, then falls back to
                // SP\PartPlatform.user.
                m_FilePath = Path.Combine(m_PlatformPath, String.Format(@"{0}_{1}.user", EPlatformType.PartPlatform.ToString(), AppRole.AppName));
                if (!File.Exists(m_FilePath))
                {
                    m_FilePath = Path.Combine(m_PlatformPath, String.Format(@"{0}", m_UserFile));                    
                }
            }
            return m_FilePath;
        }
        /// <summary>
        /// 得到零件平台价格体系通用配置文件路径
        /// </summary>
        /// <returns></returns>
        public String GetPriceConfigFilePath()
        {
            String m_FilePath = String.Empty;
            String m_PlatformPath = _GetPlatformPath(EPlatformType.PartPlatform);
            if (!String.IsNullOrEmpty(m_PlatformPath))
            {
                m_PlatformPath = Path.Combine(m_PlatformPath, "SP");
                // The format has no placeholder for AppName, so the name is PartPlatform_Price.spf
                // for every application.
                m_FilePath = Path.Combine(m_PlatformPath, String.Format(@"{0}_Price.spf", EPlatformType.PartPlatform.ToString(), AppRole.AppName));
                if (!File.Exists(m_FilePath))
                {
                    // A missing price file falls back to the plain part-platform file.
                    m_FilePath = Path.Combine(m_PlatformPath, String.Format(@"{0}.spf", EPlatformType.PartPlatform.ToString()));
                }
            }
            return m_FilePath;
        }
        /// <summary>
        /// 得到零件平台价格体系应用程序用户通用配置文件路径
        /// </summary>
        /// <returns></returns>
        public String GetUserPriceConfigFilePath()
        {
            String m_FilePath = String.Empty;
            String m_UserFile = this._GetUserFilePath(m_PriceConfig);
            String m_PlatformPath = _GetPlatformPath(EPlatformType.PartPlatform);
            if (!String.IsNullOrEmpty(m_PlatformPath))
            {
                m_PlatformPath = Path.Combine(m_PlatformPath, "SP");
                // Only {0} is used, giving PartPlatform_price.user with a lower-case p; the
                // fallback below is PartPlatform_Price.user.
                m_FilePath = Path.Combine(m_PlatformPath, String.Format(@"{0}_price.user", EPlatformType.PartPlatform.ToString(), AppRole.AppName));
                if (!File.Exists(m_FilePath))
                {
                    m_FilePath = Path.Combine(m_PlatformPath, String.Format(@"{0}", m_UserFile));
                }
            }
            return m_FilePath;
        }
        /// <summary>
        /// 得到业务平台应用程序通用配置文件路径
        /// </summary>
        /// <returns></returns>
        public String GetBizPlatformConfigFilePath()
        {
            String m_FilePath = String.Empty;
            String m_PlatformPath = _GetPlatformPath(EPlatformType.BizPlatform);
            if (!String.IsNullOrEmpty(m_PlatformPath))
            {
                // Business-platform files sit in a lower-case sp subfolder.
                m_PlatformPath = Path.Combine(m_PlatformPath, "sp");
                // Example: AppName Pos tries sp\BizPlatform_Pos.spf, then sp\BizPlatform.spf.
                m_FilePath = Path.Combine(m_PlatformPath, String.Format(@"{0}_{1}.spf", EPlatformType.BizPlatform.ToString(), AppRole.AppName));
                if (!File.Exists(m_FilePath))
                {
                    m_FilePath = Path.Combine(m_PlatformPath, String.Format(@"{0}.spf", EPlatformType.BizPlatform.ToString()));
                }
            }
            return m_FilePath;
        }
        /// <summary>
        /// 得到业务平台应用程序用户通用配置文件路径
        /// </summary>
        /// <returns></returns>
        public String GetUserBizPlatformConfigFilePath()
        {
            String m_FilePath = String.Empty;
            String m_UserFile = this._GetUserFilePath(m_BizPlatformConfig);
            String m_PlatformPath = _GetPlatformPath(EPlatformType.BizPlatform);
            if (!String.IsNullOrEmpty(m_PlatformPath))
            {
                m_PlatformPath = Path.Combine(m_PlatformPath, "sp");
                // Tries sp\BizPlatform_<AppName>.user, then sp\BizPlatform.user.
                m_FilePath = Path.Combine(m_PlatformPath, String.Format(@"{0}_{1}.user", EPlatformType.BizPlatform.ToString(), AppRole.AppName));
                if (!File.Exists(m_FilePath))
                {
                    m_FilePath = Path.Combine(m_PlatformPath, String.Format(@"{0}", m_UserFile));
                }
            }
            return m_FilePath;
        }
        /// <summary>
        /// 得到应用程序配置文件路径
        /// </summary>
        /// <returns></returns>
        public String GetAppConfigFilePath()
        {
            String m_FilePath = String.Empty;
            String m_RootPath = _GetPlatformPath(EPlatformType.Application);
            // Lookup order under the application folder is <AppName>.ycf, then <AppName>.config,
            // then the common configuration file.
            String m_AppConfigName = String.Format(@"{0}.ycf", AppRole.AppName);
            String m_AppConfigName2 = String.Format(@"{0}.config", AppRole.AppName);
            if (!String.IsNullOrEmpty(m_RootPath))
            {
                m_FilePath = Path.Combine(m_RootPath, String.Format(@"{0}", m_AppConfigName));
                if (!File.Exists(m_FilePath))
                {
                    m_FilePath = Path.Combine(m_RootPath, String.Format(@"{0}", m_AppConfigName2));
                    if (!File.Exists(m_FilePath))
                    {
                        // The common path is returned without its own existence check.
                        m_FilePath = this.GetCommonConfigFilePath();
                    }
                }
            }
            return m_FilePath;
        }
        /// <summary>
        /// 得到应用程序用户配置文件路径
        /// </summary>
        /// <returns></returns>
        public String GetUserAppConfigFilePath()
        {
            String m_FilePath = String.Empty;
            String m_RootPath = _GetPlatformPath(EPlatformType.Application);
            String m_AppConfigName = String.Format(@"{0}.user", AppRole.AppName);
            if (!String.IsNullOrEmpty(m_RootPath))
            {
                m_FilePath = Path.Combine(m_RootPath, String.Format(@"{0}", m_AppConfigName));
                if (!File.Exists(m_FilePath))
                {
                    // Unlike the other user getters, this one has no fallback: a missing file is
                    // reported as an empty string.
                    m_FilePath = String.Empty;
                }
            }
            return m_FilePath;
        }
        /// <summary>
        /// 创建配置文件
        /// </summary>
        /// <param name="AConfigFileName"></param>
        public void CreateConfigFile(String AConfigFileName)
        {
            // Rebuilds the manager from AppRole if the field is null, then delegates to it.
            if (m_AppSettingManager == null)
            {
                m_AppSettingManager = new CAppSettingManager(AppRole);
            }
            m_AppSettingManager.CreateConfigFile(AConfigFileName);
        }
        #endregion
    }
}
