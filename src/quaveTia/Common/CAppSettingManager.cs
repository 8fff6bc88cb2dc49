/*
 * Finds and edits the XML configuration files for three platform types: the application file, the
 * BizPlatform file and the PartPlatform file. GetConfigFilePath builds a path from a platform type
 * and the role's AppType, AppName and AppConfigPath. The Get...Config and GetConfigManager methods
 * call Initialize, which builds one CClientAppConfigManager per platform the first time its file
 * is found and keeps it for later calls. The Save, Add and Delete methods edit the XML directly:
 * they load the file into an XmlDocument, reach a section under configuration\AlbeliaAppSettings
 * through GetAppNode, change or append elements matched by an ID or Name attribute, and write the
 * whole document back. Many save methods first call CreateConfigFile when the target file is
 * missing, so the sections those lookups need exist.
 */
using System;
using System.Xml;
using System.Windows.Forms;
using System.IO;

namespace quaveTia.Common
{
    /// <summary>
    /// 应用程序设置管理器类   
    /// 应用程序的配置文件管理器。
    /// BizPlatform，电子商务平台的配置文件，管理员使用
    /// PartPlatform，扫描枪的配置文件

    /// </summary>
    public class CAppSettingManager : CBaseManagerEx
    {

        /// <summary>
        /// 电子商务配置档案名
        /// </summary>
        private const string m_BizPlatformConfigFileName = "BizPlatform";
        /// <summary>
        /// 扫描枪配置档案名
        /// </summary>
        private const string m_PartPlatformConfigFileName = "PartPlatform";

        /// <summary>
        /// 应用平台配置类
        /// </summary>
        private CClientAppConfig m_AppClientAppConfig;
        /// <summary>
        /// 电子商务平台配置类
        /// </summary>
        private CClientAppConfig m_BizClientAppConfig;
        /// <summary>
        /// 扫描枪平台配置类
        /// </summary>
        private CClientAppConfig m_PartClientAppConfig;

        /// <summary>
        /// 应用平台配置类管理器
        /// </summary>
        private CClientAppConfigManager m_AppConfigManager;
        /// <summary>
        /// 电子商务平台
        /// </summary>
        private CClientAppConfigManager m_BizConfigManager;
        /// <summary>
        /// 扫描枪平台
        /// </summary>
        private CClientAppConfigManager m_PartConfigManager;

        /// <summary>
        /// 应用角色
        /// </summary>
        private IAppRole m_AppRole;

        /// <summary>
        /// 是否已初始化
        /// </summary>
        private bool m_IsLoaded;

        #region
        /// <summary>
        /// 应用角色属性
        /// </summary>
        public IAppRole AppRole
        {
            // Set only by the constructor. GetConfigFilePath and the Optional-entry methods read
            // AppType, AppName and AppConfigPath from it, so path resolution needs a non-null
            // role.
            get { return m_AppRole; }
   
        }

        /// <summary>
        /// 应用平台配置类管理器
        /// </summary>
        public CClientAppConfigManager AppConfigManager
        {
            // Stays null until Initialize(Application) has run and found an existing file.
            // GetRemoteObject and GetConfigManager read this manager.
            get { return m_AppConfigManager; }
        }

        /// <summary>
        /// 电子商务平台配置类管理器
        /// </summary>
        public CClientAppConfigManager BizConfigManager
        {
            // Stays null until Initialize(BizPlatform) has run with an existing BizPlatform file.
            get { return m_BizConfigManager; }
        }

        /// <summary>
        /// 扫描枪平台配置类管理器
        /// </summary>
        public CClientAppConfigManager PartConfigManager
        {
            // Stays null until Initialize(PartPlatform) has run with an existing PartPlatform
            // file.
            get { return m_PartConfigManager; }
        }

        #endregion
        /// <summary>
        /// 构造函数，设置角色
        /// </summary>
        /// <param name="AAppRole">应用角色</param>
        public CAppSettingManager(IAppRole AAppRole)
        {
            // Only stores the role. No file is read until a Get...Config or GetConfigManager call
            // runs Initialize.
            m_AppRole = AAppRole;            
        }

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="APlatformType">平台类型</param>
        private void Initialize(EPlatformType APlatformType)
        {
            // Loads only the manager for the requested platform. Each Load method returns at once
            // when its manager already exists, so repeated Get calls read the file only once. If
            // the file was missing, the manager stays null and the next call checks the disk
            // again. Enum values other than the three do nothing.
            if (APlatformType == EPlatformType.Application)
            {

                LoadAppConfiguration(GetConfigFilePath(EPlatformType.Application));
            }
            if (APlatformType == EPlatformType.BizPlatform)
            {

                LoadBizConfiguration(GetConfigFilePath(EPlatformType.BizPlatform));
            }
            if (APlatformType == EPlatformType.PartPlatform)
            {


                LoadPartConfiguration(GetConfigFilePath(EPlatformType.PartPlatform));
            }
        }

        #region

        /// <summary>
        /// 获取公共档案文件的全路径名
        /// </summary>
        /// <returns>公共档案文件的全路径名</returns>

        public virtual string GetCommonFilePath()
        {
            // The base version always returns an empty string. Because the method is virtual, a
            // derived class can supply a real location.
            string FileName;

            FileName = string.Empty;

            return FileName;
        }
        /// <summary>
        /// 获取档案文件的全路径名
        /// </summary>
        /// <param name="APlatformType">平台类型</param>
        /// <returns>档案文件的全路径名</returns>
 
        public virtual string GetConfigFilePath(EPlatformType APlatformType)
        {
            string FileName;
            string TmpDir = string.Empty;

            // The Application branch returns the role's AppConfigPath as given, with no existence
            // check. The other branches first choose a directory by AppType and then a file name
            // inside it.
            if (APlatformType == EPlatformType.Application)
            {
                FileName = m_AppRole.AppConfigPath;
            }
            else if (APlatformType == EPlatformType.BizPlatform || APlatformType == EPlatformType.BizPlatform)
            {
                // Web clients look under the host's base directory. For example, a base of
                // C:\site\ gives C:\site\bin\config\BizPlatform\sp. Other app types get the
                // directory from SoftPathManger.
                if (AppRole.AppType == EAppType.WebClient)
                {
                    TmpDir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, string.Format("bin\\config\\{0}\\sp", 
                        EPlatformType.BizPlatform.ToString()));
                }
                else
                {    
                    TmpDir = SoftPathManger.GetBizPlatFormPath();
                }

                // A role-specific file wins when it is present. With AppName "Shop", the method
                // first tries BizPlatform_Shop.config and falls back to BizPlatform.config. The
                // fallback path is returned whether or not that file exists.
                FileName = Path.Combine(TmpDir, string.Format("{0}_{1}.config", APlatformType.ToString(), AppRole.AppName));
                if (!File.Exists(FileName))
                {
                    FileName = Path.Combine(TmpDir
                        , string.Format("{0}.config", APlatformType.ToString()));
                }
            }
            else
            {                
                // Every type other than Application and BizPlatform lands here and uses the
                // PartPlatform directory. The file name below is still built from the type that
                // was passed in.
                if (AppRole.AppType == EAppType.WebClient)
                {
                    TmpDir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, string.Format("bin\\config\\{0}\\sp", 
                        EPlatformType.PartPlatform.ToString()));
                }
                else
                {     
                    TmpDir = SoftPathManger.GetPartPlatformPath();
                }

                if (CCommonOperation.StringEquals(m_AppRole.AppName, "BrandPriceTool"))
                {
                    // 价格管理软件使用单独的档案名
                    FileName = Path.Combine(TmpDir, string.Format("{0}_Price.config", APlatformType.ToString()));
                }
                else
                {
                    // All other roles share PartPlatform.config. Unlike the BizPlatform branch,
                    // there is no per-AppName file and no existence check.
                    FileName = Path.Combine(TmpDir, string.Format("{0}.config", APlatformType.ToString()));
                }
            }
            return FileName;
        }

        
        /// <summary>
        /// 获取用户档案文件的全路径名
        /// </summary>
        /// <param name="APlatformType">平台类型</param>
        /// <returns>用户档案文件的全路径名</returns>
        public string GetUserConfigFilePath(EPlatformType APlatformType)
        {
            string FileName;

            // Derives the user file from the resolved config path by swapping the extension. For
            // example, ...\sp\BizPlatform_Shop.config becomes ...\sp\BizPlatform_Shop.user. The
            // existence of the .user file is not checked, and an empty resolved path is returned
            // unchanged.
            FileName = GetConfigFilePath(APlatformType);
            if (!string.IsNullOrEmpty(FileName))
            {
                string TmpDir;
                string ConfigName;

                TmpDir = Path.GetDirectoryName(FileName);
                ConfigName = Path.GetFileNameWithoutExtension(FileName);
                FileName = Path.Combine(TmpDir, string.Format("{0}.user", ConfigName));
            }
            return FileName;
        }

        /// <summary>
        /// 读取应用平台配置档案
        /// </summary>
        /// <param name="AConfigFileName">配置档案名</param>
        public void LoadAppConfiguration(string AConfigFileName)
        {
            // Acts only while the manager is null. Once a manager exists, a later call with a
            // different file name changes nothing.
            if (m_AppConfigManager == null)
            {
                Guid ID;
                string AccountCode;
                string UserName;
                IUserInfo LUserInfo;

                // The account code and the user name come from two independent random GUIDs in "N"
                // format, which is 32 hex digits without hyphens. Each load therefore gets a fresh
                // identity for the user object.
                ID = Guid.NewGuid();
                AccountCode = ID.ToString("N");
                UserName = Guid.NewGuid().ToString("N");

                LUserInfo = new CLocalUserInfo(UserName, AccountCode, "", m_AppRole, HelperManager);
                LUserInfo.AccountCode = AccountCode;
                LUserInfo.PlatformType = EPlatformType.Application;

                // The manager is built only when the file exists. It receives the role, the file
                // path, the root element name AlbeliaAppSettings and the node path of the remote
                // object entries. A missing file leaves the field null, and GetAppConfig then
                // returns null.
                if (File.Exists(AConfigFileName))
                {
                    m_AppConfigManager = new CClientAppConfigManager(AppRole, AConfigFileName, "AlbeliaAppSettings",
                        "AlbeliaAppSettings\\RemoteObjectSettings\\Object", HelperManager);
                }
                else
                {
                    m_AppConfigManager = null;
                }
            }
        }

        /// <summary>
        /// 读取电子商务平台配置档案
        /// </summary>
        /// <param name="AConfigFileName">档案名</param>
        public void LoadBizConfiguration(string AConfigFileName)
        {
            // Follows the same steps as LoadAppConfiguration. The differences are that the user
            // object is a CAssociator tagged with BizPlatform and the result goes to
            // m_BizConfigManager.
            if (m_BizConfigManager == null)
            {
                Guid ID;
                string AccountCode;
                string UserName;
                IUserInfo LUserInfo;

                ID = Guid.NewGuid();
                AccountCode = ID.ToString("N");
                UserName = Guid.NewGuid().ToString("N");


                LUserInfo = new CAssociator(UserName, AccountCode, "", AppRole ,HelperManager);
                LUserInfo.AccountCode = AccountCode;
                LUserInfo.PlatformType = EPlatformType.BizPlatform;

                if (File.Exists(AConfigFileName))
                {
                    m_BizConfigManager = new CClientAppConfigManager(AppRole, AConfigFileName, "AlbeliaAppSettings",
                        "AlbeliaAppSettings\\RemoteObjectSettings\\Object", 
                      HelperManager);
                }
                else
                {
                    m_BizConfigManager = null;
                }
            }
        }


        /// <summary>
        /// 读取扫描枪平台配置档案
        /// </summary>
        /// <param name="AConfigFileName">档案名</param>
        public void LoadPartConfiguration(string AConfigFileName)
        {
            // Follows the same steps as LoadBizConfiguration, tagged with PartPlatform and stored
            // in m_PartConfigManager.
            if (m_PartConfigManager == null)
            {
                Guid ID;
                string AccountCode;
                string UserName;
                IUserInfo LUserInfo;

                ID = Guid.NewGuid();
                AccountCode = ID.ToString("N");
                UserName = Guid.NewGuid().ToString("N");

                LUserInfo = new CAssociator(UserName, AccountCode, "", AppRole ,HelperManager);
                LUserInfo.AccountCode = AccountCode;
                LUserInfo.PlatformType = EPlatformType.PartPlatform;

                if (File.Exists(AConfigFileName))
                {

                    m_PartConfigManager = new CClientAppConfigManager(AppRole, AConfigFileName, "AlbeliaAppSettings",
                        "AlbeliaAppSettings\\RemoteObjectSettings\\Object",
                     HelperManager);
                }
                else
                {
                    m_PartConfigManager = null;
                }
            }
        }


        /// <summary>
        /// 获取应用平台配置类
        /// </summary>
        /// <returns>应用平台配置类</returns>
        public CClientAppConfig GetAppConfig()
        {
            // Loads on demand, then returns only the first configuration the manager holds. A null
            // result means either that no file exists at the resolved path or that the manager
            // holds no entries.
            Initialize(EPlatformType.Application);
            if (m_AppConfigManager != null && m_AppConfigManager.Count > 0)
            {
                return m_AppConfigManager[0];
            }
            else
            {
                return null;
            }
        }


        /// <summary>
        /// 获取电子商务平台配置类
        /// </summary>
        /// <returns>电子商务平台配置类</returns>
        public CClientAppConfig GetBizConfig()
        {
            // Loads the BizPlatform manager if needed and returns its first entry, or null when
            // the file is missing or yields nothing.
            Initialize(EPlatformType.BizPlatform);
            if (m_BizConfigManager != null && m_BizConfigManager.Count > 0)
            {
                return m_BizConfigManager[0];
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 取扫描枪平台配置类
        /// </summary>
        /// <returns>扫描枪平台配置类</returns>
        public CClientAppConfig GetPartConfig()
        {
            // Loads the PartPlatform manager if needed and returns its first entry, or null when
            // the file is missing or yields nothing.
            Initialize(EPlatformType.PartPlatform);
            if (m_PartConfigManager != null && m_PartConfigManager.Count > 0)
            {
                return m_PartConfigManager[0];
            }
            else
            {
                return null;
            }
        }


        /// <summary>
        /// 取平台配置类
        /// </summary>
        /// <param name="APlatformType">平台类型</param>
        /// <returns>平台配置类</returns>
        public CClientAppConfig GetConfig(EPlatformType APlatformType)
        {
            // Passes the call to the platform-specific getter, so loading happens there. Any other
            // enum value returns null without touching the disk.
            CClientAppConfig LConfig = null;
            if (APlatformType == EPlatformType.Application)
            {
                LConfig = GetAppConfig();
            }
            else if (APlatformType == EPlatformType.BizPlatform)
            {
                LConfig = GetBizConfig();
            }
            else if (APlatformType == EPlatformType.PartPlatform)
            {
                LConfig = GetPartConfig();
            }
            return LConfig;
        }

        /// <summary>
        /// 取平台配置管理器
        /// </summary>
        /// <param name="APlatformType">平台配置类的类型</param>
        /// <returns>平台配置管理类</returns>
        public CClientAppConfigManager GetConfigManager(EPlatformType APlatformType)
        {
            // Initialize runs first, so the property read below sees a loaded manager whenever the
            // file exists. This call also prepares the fields that GetRemoteObject reads. For a
            // type outside the three, nothing is loaded and null is returned.
            Initialize(APlatformType);
            CClientAppConfigManager LConfigManager = null;
            if (APlatformType == EPlatformType.Application)
            {
                LConfigManager = this.AppConfigManager;
            }
            else if (APlatformType == EPlatformType.BizPlatform)
            {
                LConfigManager = this.BizConfigManager;
            }
            else if (APlatformType == EPlatformType.PartPlatform)
            {
                LConfigManager = this.PartConfigManager;
            }
            return LConfigManager;
        }


        /// <summary>
        /// 在Xml文件尾部添加新的数据库的定义
        /// </summary>
        /// <param name="ADoc">Xml文档</param>
        /// <param name="ADBInfo">新的数据库的基本信息</param>
        public void AddDBInfo(XmlDocument ADoc, CDBInfo ADBInfo)
        {
            // Always appends a new DBInfo element and never checks for an existing one with the
            // same ID; SaveDBSetting makes that check before calling here. DBSettings must already
            // exist. Within this class, CreateConfigFile and AddDBSetting create it. The document
            // is changed in memory only.
            XmlNode LParentNode = GetAppNode(ADoc, "configuration\\AlbeliaAppSettings\\DBSettings");

            XmlNode LNewNode = ADoc.CreateElement("DBInfo");

            // Fifteen attributes are written in a fixed order. Numbers, enums and booleans go
            // through ToString, so a bool is stored as "True" or "False".
            XmlAttribute LNewAtt;
            LNewAtt = ADoc.CreateAttribute("ID");
            LNewAtt.Value = ADBInfo.ID.ToString();
            LNewNode.Attributes.Append(LNewAtt);

            LNewAtt = ADoc.CreateAttribute("DBMSID");
            LNewAtt.Value = ADBInfo.DBMSID.ToString();
            LNewNode.Attributes.Append(LNewAtt);

            LNewAtt = ADoc.CreateAttribute("DBMSName");
            LNewAtt.Value = ADBInfo.DBMSName;
            LNewNode.Attributes.Append(LNewAtt);

            LNewAtt = ADoc.CreateAttribute("OleProvider");
            LNewAtt.Value = ADBInfo.OleProvider;
            LNewNode.Attributes.Append(LNewAtt);

            LNewAtt = ADoc.CreateAttribute("HostName");
            LNewAtt.Value = ADBInfo.HostName;
            LNewNode.Attributes.Append(LNewAtt);

            LNewAtt = ADoc.CreateAttribute("DBName");
            LNewAtt.Value = ADBInfo.DBName;
            LNewNode.Attributes.Append(LNewAtt);

            LNewAtt = ADoc.CreateAttribute("FileName");
            LNewAtt.Value = ADBInfo.FileName;
            LNewNode.Attributes.Append(LNewAtt);

            LNewAtt = ADoc.CreateAttribute("UserName");
            LNewAtt.Value = ADBInfo.UserName;
            LNewNode.Attributes.Append(LNewAtt);

            LNewAtt = ADoc.CreateAttribute("PassWord");
            LNewAtt.Value = ADBInfo.PassWord;
            LNewNode.Attributes.Append(LNewAtt);

            LNewAtt = ADoc.CreateAttribute("MaxPoolSize");
            LNewAtt.Value = ADBInfo.MaxPoolSize.ToString();
            LNewNode.Attributes.Append(LNewAtt);

            LNewAtt = ADoc.CreateAttribute("MinPoolSize");
            LNewAtt.Value = ADBInfo.MinPoolSize.ToString();
            LNewNode.Attributes.Append(LNewAtt);

            LNewAtt = ADoc.CreateAttribute("ConnectionString");
            LNewAtt.Value = ADBInfo.ConnectionString;
            LNewNode.Attributes.Append(LNewAtt);

            LNewAtt = ADoc.CreateAttribute("HasLogfile");
            LNewAtt.Value = ADBInfo.IsHasLog.ToString();
            LNewNode.Attributes.Append(LNewAtt);

            LNewAtt = ADoc.CreateAttribute("ReadOnly");
            LNewAtt.Value = ADBInfo.ReadOnly.ToString();
            LNewNode.Attributes.Append(LNewAtt);

            LNewAtt = ADoc.CreateAttribute("Description");
            LNewAtt.Value = ADBInfo.Description;
            LNewNode.Attributes.Append(LNewAtt);

            LParentNode.AppendChild(LNewNode);
        }

        /// <summary>
        /// 将新的数据库信息添加到配置档案的一个节点中
        /// </summary>
        /// <param name="AConfigFilaName">配置档案名</param>
        /// <param name="ADBInfo">数据库基本配置</param>
        public void AddDBInfo(string AConfigFilaName, CDBInfo ADBInfo)
        {
            // Loads the file, appends the element and saves in one step. Unlike
            // SaveDBSetting(string, ...), it does not create a missing file, and it can add a
            // second entry with an ID that already exists.
            XmlDocument LDoc = ConfigurationManager.Load(AConfigFilaName);
            try
            {
                AddDBInfo(LDoc, ADBInfo);

                LDoc.Save(AConfigFilaName);
            }
            finally
            {
                LDoc = null;
            }
        }

        /// <summary>
        /// 修改配置档案中数据库的定义
        /// </summary>
        /// <param name="ADoc">配置档案</param>
        /// <param name="ADBInfo">数据库信息</param>
        public void SaveDBSetting(XmlDocument ADoc, CDBInfo ADBInfo)
        {
            // Upserts by the ID attribute. A null ADBInfo changes nothing, a DBInfo element with a
            // matching ID is updated in place, and otherwise AddDBInfo appends a new element. Only
            // the document changes; the caller saves it.
            if (ADBInfo != null)
            {
                bool LHasMatched = false;
                XmlNode LNode;

                XmlNode LParentNode = GetAppNode(ADoc, "configuration\\AlbeliaAppSettings\\DBSettings");
                if (LParentNode.ChildNodes.Count > 0)
                {
                    for (int i = 0; i < LParentNode.ChildNodes.Count; i++)
                    {
                        LNode = LParentNode.ChildNodes[i];
                        // Children with other names, such as the Optional element from the
                        // skeleton, are skipped. The ID of each DBInfo element is read through
                        // ExConvert.ToInt32, so every DBInfo is expected to have an ID attribute.
                        // Example: with a DBInfo of ID 2 present, saving ID 3 finds no match and
                        // appends a new element after it.
                        if (CCommonOperation.StringEquals(LNode.Name, "DBInfo") &&
                            ExConvert.ToInt32(LNode.Attributes["ID"].Value) == ADBInfo.ID)
                        {
                            // Each field overwrites the existing attribute or, if it is absent, is
                            // added through CreateXmlAttrib. An element that lacks some attributes
                            // therefore gains them. The attributes it gains are appended in this
                            // order, not in AddDBInfo's order.
                            if (LNode.Attributes["DBMSID"] != null)
                                LNode.Attributes["DBMSID"].Value = ADBInfo.DBMSID.ToString();
                            else
                                CreateXmlAttrib(ADoc, LNode, "DBMSID", ADBInfo.DBMSID.ToString());//修该数据库属性

                            if (LNode.Attributes["DBMSName"] != null)
                                LNode.Attributes["DBMSName"].Value = ADBInfo.DBMSName;
                            else
                                CreateXmlAttrib(ADoc, LNode, "DBMSName", ADBInfo.DBMSName);

                            if (LNode.Attributes["OleProvider"] != null)
                                LNode.Attributes["OleProvider"].Value = ADBInfo.OleProvider;
                            else
                                CreateXmlAttrib(ADoc, LNode, "OleProvider", ADBInfo.OleProvider);

                            if (LNode.Attributes["HostName"] != null)
                                LNode.Attributes["HostName"].Value = ADBInfo.HostName;
                            else
                                CreateXmlAttrib(ADoc, LNode, "HostName", ADBInfo.HostName);

                            if (LNode.Attributes["DBName"] != null)
                                LNode.Attributes["DBName"].Value = ADBInfo.DBName;
                            else
                                CreateXmlAttrib(ADoc, LNode, "DBName", ADBInfo.DBName);

                            if (LNode.Attributes["UserName"] != null)
                                LNode.Attributes["UserName"].Value = ADBInfo.UserName;
                            else
                                CreateXmlAttrib(ADoc, LNode, "UserName", ADBInfo.UserName);

                            if (LNode.Attributes["PassWord"] != null)
                                LNode.Attributes["PassWord"].Value = ADBInfo.PassWord;
                            else
                                CreateXmlAttrib(ADoc, LNode, "PassWord", ADBInfo.PassWord);

                            if (LNode.Attributes["MaxPoolSize"] != null)
                                LNode.Attributes["MaxPoolSize"].Value = ADBInfo.MaxPoolSize.ToString();
                            else
                                CreateXmlAttrib(ADoc, LNode, "MaxPoolSize", ADBInfo.MaxPoolSize.ToString());

                            if (LNode.Attributes["MinPoolSize"] != null)
                                LNode.Attributes["MinPoolSize"].Value = ADBInfo.MinPoolSize.ToString();
                            else
                                CreateXmlAttrib(ADoc, LNode, "MinPoolSize", ADBInfo.MinPoolSize.ToString());

                            if (LNode.Attributes["ConnectionString"] != null)
                                LNode.Attributes["ConnectionString"].Value = ADBInfo.ConnectionString;
                            else
                                CreateXmlAttrib(ADoc, LNode, "ConnectionString", ADBInfo.ConnectionString);

                            if (LNode.Attributes["FileName"] != null)
                                LNode.Attributes["FileName"].Value = ADBInfo.FileName;
                            else
                                CreateXmlAttrib(ADoc, LNode, "FileName", ADBInfo.FileName);

                            if (LNode.Attributes["ReadOnly"] != null)
                                LNode.Attributes["ReadOnly"].Value = ADBInfo.ReadOnly.ToString();
                            else
                                CreateXmlAttrib(ADoc, LNode, "ReadOnly", ADBInfo.ReadOnly.ToString());

                            if (LNode.Attributes["HasLogfile"] != null)
                                LNode.Attributes["HasLogfile"].Value = ADBInfo.IsHasLog.ToString();
                            else
                                CreateXmlAttrib(ADoc, LNode, "HasLogfile", ADBInfo.IsHasLog.ToString());

                            if (LNode.Attributes["Description"] != null)
                                LNode.Attributes["Description"].Value = ADBInfo.Description;
                            else
                                CreateXmlAttrib(ADoc, LNode, "Description", ADBInfo.Description); //Add new value      

                            // Only the first matching element is updated. Any later element with
                            // the same ID keeps its old values.
                            LHasMatched = true;
                            break;
                        }
                    }

                    if (!LHasMatched)
                    {
                        AddDBInfo(ADoc, ADBInfo);
                    }
                }
                else
                {
                    AddDBInfo(ADoc, ADBInfo);
                }

            }
        }

        /// <summary>
        /// 保存数据库档案设置
        /// </summary>
        /// <param name="AConfigFileName">配置档案全名</param>
        /// <param name="ADBInfo">数据库基本配置</param>
        public void SaveDBSetting(string AConfigFileName, CDBInfo ADBInfo)
        {
            // A missing file is first replaced by the skeleton, which provides the DBSettings node
            // the upsert needs. The document is written back even when ADBInfo was null and
            // nothing changed.
            if (!IsExistsConfigFile(AConfigFileName))
            {
                CreateConfigFile(AConfigFileName);
            }

            XmlDocument LDoc = ConfigurationManager.Load(AConfigFileName);
            try
            {
                SaveDBSetting(LDoc, ADBInfo);

                LDoc.Save(AConfigFileName);
            }
            finally
            {
                LDoc = null;
            }
        }

        /// <summary>
        /// 删除配置档案中某个数据库的定义
        /// </summary>
        /// <param name="AConfigFilaName">配置档案名</param>
        /// <param name="ADBInfo">数据库的基本设置</param>
        public void DeleteDBInfo(string AConfigFilaName, CDBInfo ADBInfo)
        {
            // Unlike the save methods, this does not create a skeleton when the file is missing.
            XmlDocument LDoc = ConfigurationManager.Load(AConfigFilaName);
            try
            {
                XmlNode LNode;
                XmlNode LParentNode = GetAppNode(LDoc, "configuration\\AlbeliaAppSettings\\DBSettings");

                for (int i = 0; i < LParentNode.ChildNodes.Count; i++)
                {
                    LNode = LParentNode.ChildNodes[i];
                    // Deletion matches "DBInfo" elements on ID, so other children of DBSettings
                    // such as Optional are skipped. Only the first match is removed, and the
                    // file is saved even when nothing matched.
                    if (CCommonOperation.StringEquals(LNode.Name, "DBInfo") &&
                        ExConvert.ToInt32(LNode.Attributes["ID"].Value) == ADBInfo.ID)
                    {
                        LParentNode.RemoveChild(LNode);

                        break;
                    }
                }

                LDoc.Save(AConfigFilaName);
            }
            finally
            {
                LDoc = null;
            }
        }

        /// <summary>
        /// 在Xml文件中追加新的远程服务器的信息
        /// </summary>
        /// <param name="ADoc">Xml文档</param>
        /// <param name="AServerInfo">远程服务器的基本信息</param>
        public void AddServerInfo(XmlDocument ADoc, CRemoteServerInfo AServerInfo)
        {
            // Appends a Server element with eight attributes under ServerSettings and never checks
            // for an existing ID; SaveServerSetting decides when to call it. HostType and
            // ServerBizType are stored through ToString. The document is changed in memory only.
            XmlNode LParentNode = GetAppNode(ADoc, "configuration\\AlbeliaAppSettings\\ServerSettings");

            XmlNode LNewNode = ADoc.CreateElement("Server");

            XmlAttribute LNewAtt;
            LNewAtt = ADoc.CreateAttribute("ID");
            LNewAtt.Value = AServerInfo.ID.ToString();
            LNewNode.Attributes.Append(LNewAtt);

            LNewAtt = ADoc.CreateAttribute("Type");
            LNewAtt.Value = AServerInfo.HostType.ToString();
            LNewNode.Attributes.Append(LNewAtt);

            LNewAtt = ADoc.CreateAttribute("BizType");
            LNewAtt.Value = AServerInfo.ServerBizType.ToString();
            LNewNode.Attributes.Append(LNewAtt);            

            LNewAtt = ADoc.CreateAttribute("IP");
            LNewAtt.Value = AServerInfo.IP;
            LNewNode.Attributes.Append(LNewAtt);

            LNewAtt = ADoc.CreateAttribute("Protocol");
            LNewAtt.Value = AServerInfo.Protocol;
            LNewNode.Attributes.Append(LNewAtt);

            LNewAtt = ADoc.CreateAttribute("Port");
            LNewAtt.Value = AServerInfo.Port;
            LNewNode.Attributes.Append(LNewAtt);

            LNewAtt = ADoc.CreateAttribute("URL");
            LNewAtt.Value = AServerInfo.URL;
            LNewNode.Attributes.Append(LNewAtt);

            LNewAtt = ADoc.CreateAttribute("Description");
            LNewAtt.Value = AServerInfo.Description;
            LNewNode.Attributes.Append(LNewAtt);

            LParentNode.AppendChild(LNewNode);
        }

        /// <summary>
        /// 把XML文档添加更新档案至XML配置档案的添加数据库节点中
        /// </summary>
        /// <param name="ADoc">Xml文档</param>
        /// <param name="AConfigFileName">配置档案名</param>
        public void AddDBSetting(XmlDocument ADoc, string AConfigFileName)
        {
            // This ensures a DBSettings node exists under AlbeliaAppSettings. It saves only when it
            // had to create the node, and does nothing if AlbeliaAppSettings itself is missing.
            XmlNode LParentNode = GetAppNode(ADoc, "configuration\\AlbeliaAppSettings\\DBSettings");

            if (LParentNode == null)
            {
                LParentNode = GetAppNode(ADoc, "configuration\\AlbeliaAppSettings");
                if (LParentNode == null)
                {
                    return;
                }

                XmlNode DBConfigNode = ADoc.CreateElement(CAppConfigKeyDefine.DBSettings);
                LParentNode.AppendChild(DBConfigNode);

                ADoc.Save(AConfigFileName);
            }
        }
            
        /// <summary>
        /// 添加在配置档案的Optional节点默认的数据库属性
        /// </summary>
        /// <param name="AParentNode">optional节点</param>
        /// <param name="ADBInfo">数据库的配置</param>
        public void AddDBOptionalInfo(XmlNode AParentNode, CDBInfo ADBInfo)
        {
            // Writes two attributes onto the given node through its owner document. The attribute
            // named by Optional_Value gets the role's AppType name. The attribute named by
            // Optional_DBInfoID gets the database ID, or "0" when ADBInfo is null.
            XmlDocument LDoc = AParentNode.OwnerDocument;

            XmlAttribute LNewAtt;
            LNewAtt = LDoc.CreateAttribute(CAppConfigKeyDefine.Optional_Value);
            LNewAtt.Value = m_AppRole.AppType.ToString();
            AParentNode.Attributes.Append(LNewAtt);

            LNewAtt = LDoc.CreateAttribute(CAppConfigKeyDefine.Optional_DBInfoID);

            if (ADBInfo == null)
                LNewAtt.Value = "0";
            else
                LNewAtt.Value = ADBInfo.ID.ToString();

            AParentNode.Attributes.Append(LNewAtt);

        }
                                                  
        /// <summary>
        /// 在配置档案中保存新的服务器设置定义
        /// </summary>
        /// <param name="AConfigFileName">配置档案</param>
        /// <param name="AServerInfo">服务器的配置信息</param>
        public void SaveServerSetting(string AConfigFileName, CRemoteServerInfo AServerInfo)
        {
            // Nothing happens unless CheckMethodParameters accepts AServerInfo. An empty file name
            // shows a localized message box and returns before any file is touched or created.
            if (CheckMethodParameters(AServerInfo))
            {
                if (string.IsNullOrEmpty(AConfigFileName))
                {
                    MessageBox.Show(GetLocalString("配置档案名不能为空！"));
                    return;
                }

                if (!IsExistsConfigFile(AConfigFileName))
                {
                    CreateConfigFile(AConfigFileName);
                }

                XmlDocument LDoc = ConfigurationManager.Load(AConfigFileName);

                try
                {
                    XmlNode LParentNode = GetAppNode(LDoc, "configuration\\AlbeliaAppSettings\\ServerSettings");
                    XmlNode LNode;
                    bool LHasMatched;

                    LHasMatched = false;
                    // When ServerSettings is empty, the server is appended directly. Otherwise the
                    // children are searched by ID first.
                    if (LParentNode.ChildNodes.Count > 0)
                    {
                        for (int i = 0; i < LParentNode.ChildNodes.Count; i++)
                        {
                            LNode = LParentNode.ChildNodes[i];
                            // Matching here uses ID alone, over every child of ServerSettings
                            // rather than only Server elements, so each child is expected to have
                            // an ID attribute readable by ExConvert.ToInt32.
                            if (ExConvert.ToInt32(LNode.Attributes["ID"].Value) == AServerInfo.ID)
                            {
                                // Unlike SaveDBSetting, an update only overwrites attributes that
                                // already exist. A missing attribute is not created, so that field
                                // stays absent in the file even though AServerInfo has a value for
                                // it.
                                if (LNode.Attributes[CAppConfigKeyDefine.Server_Type] != null)
                                    LNode.Attributes[CAppConfigKeyDefine.Server_Type].Value = AServerInfo.HostType.ToString();
                                if (LNode.Attributes[CAppConfigKeyDefine.Server_BizType] != null)
                                    LNode.Attributes[CAppConfigKeyDefine.Server_BizType].Value = AServerInfo.ServerBizType.ToString();

                                if (LNode.Attributes["IP"] != null)
                                    LNode.Attributes["IP"].Value = AServerInfo.IP;

                                if (LNode.Attributes["Protocol"] != null)
                                    LNode.Attributes["Protocol"].Value = AServerInfo.Protocol;

                                if (LNode.Attributes["Port"] != null)
                                    LNode.Attributes["Port"].Value = AServerInfo.Port;

                                if (LNode.Attributes["URL"] != null)
                                    LNode.Attributes["URL"].Value = AServerInfo.URL;

                                if (LNode.Attributes["Description"] != null)
                                    LNode.Attributes["Description"].Value = AServerInfo.Description;

                                LHasMatched = true;
                                break;
                            }
                        }

                        // A new ID is appended through AddServerInfo. The document is saved
                        // afterwards whether the server was updated or added.
                        if (!LHasMatched)
                        {
                            AddServerInfo(LDoc, AServerInfo);
                        }

                    }
                    else
                    {
                        AddServerInfo(LDoc, AServerInfo);
                    }

                    LDoc.Save(AConfigFileName);
                }
                finally
                {
                    LDoc = null;
                }
            }
        }

        /// <summary>
        /// 从某个Xml文件删除远程服务器的信息
        /// </summary>
        /// <param name="AConfigFilaName"> Xml档案文件全路径名</param>
        /// <param name="AServerInfo">远程服务器的信息</param>
        public void DeleteServerInfo(string AConfigFilaName, CRemoteServerInfo AServerInfo)
        {
            // No skeleton is created when the file is missing.
            XmlDocument LDoc = ConfigurationManager.Load(AConfigFilaName);

            try
            {
                XmlNode LNode;
                XmlNode LParentNode = GetAppNode(LDoc, "configuration\\AlbeliaAppSettings\\ServerSettings");
                // Removes the first child of ServerSettings whose ID matches, checking every child
                // regardless of its element name. The file is saved even when nothing matched.
                for (int i = 0; i < LParentNode.ChildNodes.Count; i++)
                {
                    LNode = LParentNode.ChildNodes[i];
                    if (ExConvert.ToInt32(LNode.Attributes["ID"].Value) == AServerInfo.ID)
                    {
                        LParentNode.RemoveChild(LNode);
                        break;
                    }
                }

                LDoc.Save(AConfigFilaName);
            }
            finally
            {
                LDoc = null;
            }
        }

                  
        /// <summary>
        /// 保存数据库特殊操作的档案
        /// </summary>
        /// <param name="AConfigFileName">配置档案文件名</param>
        /// <param name="ADBInfo">数据库配置信息</param>
        public void SaveOptional(string AConfigFileName, CDBInfo ADBInfo)
        {
            // Points the Optional entry for the current AppType at ADBInfo's ID. It then upserts
            // that database's DBInfo element and saves both changes in a single write.
            if (!IsExistsConfigFile(AConfigFileName))
            {
                CreateConfigFile(AConfigFileName);
            }

            XmlDocument LDoc = ConfigurationManager.Load(AConfigFileName);

            try
            {
                XmlNode LNode;
                XmlNode LParentNode = GetAppNode(LDoc, "configuration\\AlbeliaAppSettings\\DBSettings\\Optional");

                // Without an Optional node, the method returns before SaveDBSetting and before
                // saving, so neither the entry nor the DBInfo element is written.
                if (LParentNode == null)
                {
                    return;
                }

                if (LParentNode.ChildNodes.Count > 0)
                {
                    for (int i = 0; i < LParentNode.ChildNodes.Count; i++)
                    {
                        LNode = LParentNode.ChildNodes[i];

                        // A child with attributes is compared with the role's AppType through its
                        // Value attribute. On a match, it gets the new DBInfoID and the loop ends.
                        // A child with no attributes is filled by AddDBOptionalInfo, and the loop
                        // goes on. Example: a fresh skeleton holds one empty Optional_AppType
                        // child, so the first save fills that child rather than taking the branch
                        // that creates a node.
                        if (LNode.Attributes.Count > 0)
                        {
                            if (CCommonOperation.SameAppType(LNode.Attributes["Value"].Value, m_AppRole.AppType))
                            {
                                if (ADBInfo == null)
                                {
                                    LNode.Attributes["DBInfoID"].Value = "0";
                                }
                                else
                                {
                                    LNode.Attributes["DBInfoID"].Value = ADBInfo.ID.ToString();
                                }

                                break;
                            }
                        }
                        else
                        {
                            AddDBOptionalInfo(LNode, ADBInfo);
                        }

                    }

                }
                else
                {
                    // Reached only when Optional has no children at all. The new element is filled
                    // before it is attached to Optional.
                    LNode = LDoc.CreateElement(CAppConfigKeyDefine.Optional_AppType);
                    AddDBOptionalInfo(LNode, ADBInfo);
                    LParentNode.AppendChild(LNode);
                }

                // The DBInfo upsert runs on the same document before the single save. A null
                // ADBInfo therefore writes only the "0" entry and leaves DBSettings unchanged.
                SaveDBSetting(LDoc, ADBInfo);

                LDoc.Save(AConfigFileName);
            }
            finally
            {
                LDoc = null;
            }
        }               
        
        /// <summary>
        /// 取某个数据库档案中指定数据库的配置信息
        /// </summary>
        /// <param name="AConfig">配置档案</param>
        /// <param name="ADatabaseName">数据库名(正式使用的数据库)</param>
        /// <returns>数据库配置信息</returns>
        public CDBInfo GetDBInfo(CClientAppConfig AConfig, EDatabaseName ADatabaseName)
        {
            // Scans indexes 0 to DBCount-1 and returns the first database whose DBMSID equals
            // ADatabaseName. It returns null when none matches or when DBCount is 0.
            CDBInfo ADBInfo = null;
            for (int i = 0; i < AConfig.DBCount; i++)
            {
                CDBInfo LDBInfo = AConfig.GetDBInfoItem(i);
                if (LDBInfo.DBMSID == ADatabaseName)
                {
                    ADBInfo = LDBInfo;
                    break;
                }
            }
            return ADBInfo;
        }

        /// <summary>
        /// 保存应用类型
        /// </summary>
        /// <param name="AConfig">应用平台配置</param>
        /// <param name="AConfigFileName">档案名</param>
        public void SaveBizType(CClientAppConfig AConfig,string AConfigFileName)
        {
            // Creates the skeleton if needed. It then stores the ToString form of AConfig.BizType
            // under the BizType key through ConfigurationManagerHelper.SaveConfig, which takes the
            // key, the value and the file in that order.
            if (!IsExistsConfigFile(AConfigFileName))
            {
                CreateConfigFile(AConfigFileName);
            }
            ConfigurationManagerHelper.SaveConfig("BizType", AConfig.BizType.ToString(), AConfigFileName);
        }

        /// <summary>
        /// 保存是否登陆本地服务器
        /// </summary>
        /// <param name="ALoginLocalService">是否登陆本地服务器</param>
        /// <param name="AConfigFileName">档案名</param>
        public void SaveIsLoginLocalService(bool ALoginLocalService, string AConfigFileName)
        {
            // The flag is stored under IsLoginLocalService as "True" or "False", after the
            // skeleton is created if the file is missing.
            if (!IsExistsConfigFile(AConfigFileName))
            {
                CreateConfigFile(AConfigFileName);
            }
            ConfigurationManagerHelper.SaveConfig("IsLoginLocalService", ALoginLocalService.ToString(), AConfigFileName);
        }


        /// <summary>
        /// 保存缺省情况下电子商务的数据库
        /// </summary>
        /// <param name="ADBInfo">数据库的信息</param>
        public void SaveDefaultBizDB(CDBInfo ADBInfo, string AConfigFileName)
        {
            // Resolves the BizPlatform path through GetConfigFilePath and lets SaveOptional set
            // the Optional entry and upsert the DBInfo element in that file.
            SaveOptional(GetConfigFilePath(EPlatformType.BizPlatform), ADBInfo);
        }

        /// <summary>
        /// 保存缺省情况下电子商务的数据库
        /// </summary>
        /// <param name="ADatabaseName">数据库名</param>
        /// <param name="AHostName">主机名</param>
        public void SaveDefaultBizDB(EDatabaseName ADatabaseName, string AHostName)
        {
            // Loads the BizPlatform config through GetBizConfig, which may read the file for the
            // first time, and keeps it in m_BizClientAppConfig. With no config, there is nothing
            // to update and nothing is written.
            m_BizClientAppConfig = GetBizConfig();
            if (m_BizClientAppConfig == null)
                return;
            for (int i = 0; i < this.m_BizClientAppConfig.DBCount; i++)
            {
                CDBInfo LDBInfo = m_BizClientAppConfig.GetDBInfoItem(i);
                // Only the first database of the requested kind gets the new host name.
                // SaveDBSetting then upserts it by ID into the BizPlatform file. If no database
                // matches, the file is left as it was.
                if (LDBInfo.DBMSID == ADatabaseName)
                {
                    LDBInfo.HostName = AHostName;
                    SaveDBSetting(GetConfigFilePath(EPlatformType.BizPlatform), LDBInfo);
                    break;
                }
            }
        }

        /// <summary>
        /// 在配置档案保存缺省情况下远程账户服务器的信息
        /// </summary>
        /// <param name="AServerInfo">服务器信息</param>
        /// <param name="AConfigFileName">配置档案</param>
        public void SaveDefaultRemoteAccountServer(CRemoteServerInfo AServerInfo,string AConfigFileName)
        {
            // Both keys receive the same server ID. This method does not create the file when it
            // is missing.
            ConfigurationManagerHelper.SaveConfig("RemoteAccountsServer", AServerInfo.ID.ToString(),AConfigFileName);
            ConfigurationManagerHelper.SaveConfig("AssociatorDefaultServerID", AServerInfo.ID.ToString(), AConfigFileName);
        }

        /// <summary>
        /// 在配置档案保存缺省情况下本地账户服务器的信息
        /// </summary>
        /// <param name="AServerInfo">服务器信息</param>
        /// <param name="AConfigFileName">配置档案</param>
        public void SaveDefaultLocalAccountServer(CRemoteServerInfo AServerInfo, string AConfigFileName)
        {
            // Both local keys receive the same server ID, with no check that the file exists.
            ConfigurationManagerHelper.SaveConfig("LocalAccountsServer", AServerInfo.ID.ToString(), AConfigFileName);
            ConfigurationManagerHelper.SaveConfig("LocalDefaultServerID", AServerInfo.ID.ToString(), AConfigFileName);
        }

        /// <summary>
        /// 在配置档案保存缺省情况下电子商务服务器的信息
        /// </summary>
        /// <param name="AServerInfo">服务器信息</param>
        /// <param name="AConfigFileName">配置档案</param>
        public void SaveDefaultBizServer(CRemoteServerInfo AServerInfo, string AConfigFileName)
        {
            // A null server resets ServerID to "0" in the Application platform's file. A non-null
            // server's ID is written to AConfigFileName.
            if (AServerInfo == null)
            {
                ConfigurationManagerHelper.SaveConfig("ServerID", "0", GetConfigFilePath(EPlatformType.Application));
            }
            else
            {
                ConfigurationManagerHelper.SaveConfig("ServerID", AServerInfo.ID.ToString(), AConfigFileName);
            }
        }

        /// <summary>
        /// 在配置档案保存缺省情况下账户服务器的定义
        /// </summary>
        /// <param name="AConfigFileName">配置档案</param>
        /// <param name="AServerInfo">服务器信息</param>
        public void SaveDefaultRemoteServer(string AConfigFileName, CRemoteServerInfo AServerInfo)
        {
            // The default ID key is written first. SaveServerSetting then upserts the Server
            // element in the same file and saves it again.
            if (!IsExistsConfigFile(AConfigFileName))
            {
                CreateConfigFile(AConfigFileName);
            }

            ConfigurationManagerHelper.SaveConfig("AssociatorDefaultServerID", AServerInfo.ID.ToString(),AConfigFileName);
            SaveServerSetting(AConfigFileName, AServerInfo);
        }

        /// <summary>
        /// 在档案配置保存缺省情况下本地服务器的定义
        /// </summary>
        /// <param name="AConfigFileName">档案配置</param>
        /// <param name="AServerInfo">服务器信息</param>
        public void SaveDefaultLocalServer(string AConfigFileName, CRemoteServerInfo AServerInfo)
        {
            // Writes LocalDefaultServerID first, then upserts the Server element through
            // SaveServerSetting, both into the same file.
            if (!IsExistsConfigFile(AConfigFileName))
            {
                CreateConfigFile(AConfigFileName);
            }

            ConfigurationManagerHelper.SaveConfig("LocalDefaultServerID", AServerInfo.ID.ToString(), AConfigFileName);
            SaveServerSetting(AConfigFileName, AServerInfo);
        }


        /// <summary>
        /// 保存品牌类型
        /// </summary>
        /// <param name="AConfig">扫描枪平台配置</param>
        /// <param name="AConfigFileName">配置档案</param>
        public void SaveBrandDBType(CClientAppConfig AConfig, string AConfigFileName)
        {
            if (!IsExistsConfigFile(AConfigFileName))
            {
                CreateConfigFile(AConfigFileName);
            }
            // Stores the ToString form of AConfig.BrandType under the BrandType key.
            ConfigurationManagerHelper.SaveConfig("BrandType", AConfig.BrandType.ToString(), AConfigFileName);
        }

        /// <summary>
        /// 保存缺省情况下品牌商的数据库
        /// </summary>
        /// <param name="ADBInfo">数据库信息</param>
        public void SaveDefaultBrandDB(CDBInfo ADBInfo)
        {
            // Resolves the PartPlatform path and lets SaveOptional set the Optional entry and
            // upsert the DBInfo element there.
            SaveOptional(GetConfigFilePath(EPlatformType.PartPlatform), ADBInfo);
        }

        /// <summary>
        /// 保存缺省情况下品牌商的数据库
        /// </summary>
        /// <param name="ADatabaseName">数据库名</param>
        /// <param name="AHostName">主机名</param>
        public void SaveDefaultBrandDB(EDatabaseName ADatabaseName,string AHostName)
        {
            // Follows the same steps as the enum overload of SaveDefaultBizDB, using the
            // PartPlatform config and file. A missing config or a database kind with no match
            // writes nothing.
            m_PartClientAppConfig = GetPartConfig();
            if (m_PartClientAppConfig == null)
                return;
            for (int i = 0; i < this.m_PartClientAppConfig.DBCount; i++)
            {
                CDBInfo LDBInfo = m_PartClientAppConfig.GetDBInfoItem(i);
                if (LDBInfo.DBMSID == ADatabaseName)
                {
                    LDBInfo.HostName = AHostName;
                    SaveDBSetting(GetConfigFilePath(EPlatformType.PartPlatform), LDBInfo);
                    break;
                }
            }
        }

        /// <summary>
        /// 取远程服务器设置
        /// </summary>
        /// <param name="APlatformType">平台配置类型</param>
        /// <param name="ATypeName">类型名</param>
        /// <returns>远程服务器的设置</returns>
        public CRemoteObjectConfig GetRemoteObject(EPlatformType APlatformType, string ATypeName)
        {
            // Reads the manager fields directly and does not run Initialize. The requested
            // platform must therefore already be loaded through a Get...Config or GetConfigManager
            // call. A type outside the three returns null.
            CRemoteObjectConfig LRemoteObject = null;
            if (APlatformType == EPlatformType.Application)
            {
                LRemoteObject = m_AppConfigManager.GetRemoteObjectConfig(ATypeName);
            }
            else if (APlatformType == EPlatformType.BizPlatform)
            {
                LRemoteObject = m_BizConfigManager.GetRemoteObjectConfig(ATypeName);
            }
            else if (APlatformType == EPlatformType.PartPlatform)
            {
                LRemoteObject = m_PartConfigManager.GetRemoteObjectConfig(ATypeName);
            }
            return LRemoteObject;
        }

        /// <summary>
        /// 把远程服务器的基本信息更新到XML
        /// </summary>
        /// <param name="AConfigFileName">配置档案</param>
        /// <param name="ARemoteObject">远程服务器的信息</param>
        public void SaveRemoteObjectSetting(string AConfigFileName, CRemoteObjectConfig ARemoteObject)
        {
            // A missing file is first replaced by the skeleton, whose RemoteObjectSettings starts
            // empty. Only an existing Object element can be updated; when none matches, nothing is
            // added and the file is still saved.
            if (!IsExistsConfigFile(AConfigFileName))
                CreateConfigFile(AConfigFileName);
            XmlDocument LDoc = ConfigurationManager.Load(AConfigFileName);
            XmlNode LNode;
            XmlAttribute LAtt;
            try
            {
                XmlNode LParentNode = GetAppNode(LDoc, "configuration\\AlbeliaAppSettings\\RemoteObjectSettings");
                for (int i = 0; i < LParentNode.ChildNodes.Count; i++)
                {
                    LNode = LParentNode.ChildNodes[i];
                    if (CCommonOperation.StringEquals(LNode.Name, "Object"))
                    {
                        // Object elements without a Name attribute are skipped. The name
                        // comparison goes through CCommonOperation.StringEquals.
                        LAtt = LNode.Attributes["Name"];
                        if (LAtt != null && CCommonOperation.StringEquals(LAtt.Value, ARemoteObject.Name))
                        {
                            // Each of the eight attributes is overwritten or created through
                            // CreateXmlAttrib. Only the first matching element changes, because
                            // the loop breaks after it.
                            if (LNode.Attributes["Type"] != null)
                                LNode.Attributes["Type"].Value = ARemoteObject.ObjectType.ToString();
                            else
                                CreateXmlAttrib(LDoc, LNode, "Type", ARemoteObject.ObjectType.ToString());

                            if (LNode.Attributes["ServerType"] != null)
                                LNode.Attributes["ServerType"].Value = ARemoteObject.ServiceType.ToString();
                            else
                                CreateXmlAttrib(LDoc, LNode, "ServerType", ARemoteObject.ServiceType.ToString());

                            if (LNode.Attributes["ServerID"] != null)
                                LNode.Attributes["ServerID"].Value = ARemoteObject.ServiceID.ToString();
                            else
                                CreateXmlAttrib(LDoc, LNode, "ServerID", ARemoteObject.ServiceID.ToString());

                            if (LNode.Attributes["IP"] != null)
                                LNode.Attributes["IP"].Value = ARemoteObject.IP;
                            else
                                CreateXmlAttrib(LDoc, LNode, "IP", ARemoteObject.IP);

                            if (LNode.Attributes["Protocol"] != null)
                                LNode.Attributes["Protocol"].Value = ARemoteObject.Protocol;
                            else
                                CreateXmlAttrib(LDoc, LNode, "Protocol", ARemoteObject.Protocol);

                            if (LNode.Attributes["Port"] != null)
                                LNode.Attributes["Port"].Value = ARemoteObject.Port;
                            else
                                CreateXmlAttrib(LDoc, LNode, "Port", ARemoteObject.Port);

                            if (LNode.Attributes["Uri"] != null)
                                LNode.Attributes["Uri"].Value = ARemoteObject.Uri.ToString();
                            else
                                CreateXmlAttrib(LDoc, LNode, "Uri", ARemoteObject.Uri);

                            if (LNode.Attributes["Description"] != null)
                                LNode.Attributes["Description"].Value = ARemoteObject.Description.ToString();
                            else
                                CreateXmlAttrib(LDoc, LNode, "Description", ARemoteObject.Description);
                            break;
                        }
                    }
                }
                // The save runs whether or not a matching Object was found.
                LDoc.Save(AConfigFileName);
            }
            finally
            {
                LDoc = null;
            }
        }

        /// <summary>
        /// 新增节点
        /// </summary>
        /// <param name="ADoc">文件Document</param>
        /// <param name="ANode">节点</param>
        /// <param name="AAttName">节点属性名</param>
        /// <param name="Value">节点属性值</param>
        private void CreateXmlAttrib(XmlDocument ADoc, XmlNode ANode, string AAttName, string Value)
        {
            // The attribute is created from ADoc, so ANode has to belong to that document before
            // the attribute is appended to it.
            XmlAttribute LAtt = ADoc.CreateAttribute(AAttName);
            LAtt.Value = Value;
            ANode.Attributes.Append(LAtt);
        }

        #endregion

        #region Configuration档案

        /// <summary>
        /// 判断档案是否存在
        /// </summary>
        /// <param name="AConfigFileName">档案名称</param>
        /// <returns>true：存在；false：不存在</returns>
        public bool IsExistsConfigFile(string AConfigFileName)
        {
            // An empty or null name shows a localized message box and counts as not existing.
            // Otherwise the result is File.Exists.
            bool Result = false;

            if (string.IsNullOrEmpty(AConfigFileName))
            {
                MessageBox.Show(GetLocalString("配置档案名不能为空！"));
            }
            else if (File.Exists(AConfigFileName))
            {
                Result = true;
            }
            return Result;
        }
        /// <summary>
        /// 创建配置档案
        /// </summary>
        /// <param name="AConfigFileName">配置档案名</param>
        public void CreateConfigFile(string AConfigFileName)
        {
            FileStream LFileStream = null;

            // The file is created empty only when it is missing, but the skeleton is always saved
            // over it afterwards. Calling this on an existing file therefore replaces its
            // contents, which is why the callers here check IsExistsConfigFile first.
            if (!File.Exists(AConfigFileName))
            {
                LFileStream = File.Create(AConfigFileName);
                LFileStream.Close();
            }

            string CodingName;
            XmlDocument LDoc;
            XmlNode LParentNode;
            CodingName = string.Empty;

            LDoc = new XmlDocument();

            // 可以指定不同的编码：UTF-8和GB2312
            LDoc.AppendChild(LDoc.CreateXmlDeclaration("1.0", "utf-8", "yes"));
            // The skeleton is configuration with appSettings, AlbeliaAppSettings and an empty
            // system.runtime.remoting. The lookup paths used elsewhere, such as
            // "configuration\AlbeliaAppSettings\DBSettings", depend on these element names.
            XmlNode LNode = LDoc.CreateElement("configuration");
            LDoc.AppendChild(LNode);

            LParentNode = LDoc.CreateElement("appSettings");
            LNode.AppendChild(LParentNode);

            LParentNode = LDoc.CreateElement("AlbeliaAppSettings");
            LNode.AppendChild(LParentNode);

            CreateAlbeliaAppsetting(LDoc, LParentNode);


            LParentNode = LDoc.CreateElement("system.runtime.remoting");
            LNode.AppendChild(LParentNode);
            LDoc.Save(AConfigFileName);


        }

        #region AlbeliaAppSettings
        /// <summary>
        /// Builds the sections that AddDBInfo, AddServerInfo, SaveOptional and
        /// SaveRemoteObjectSetting look up. A file created this way can take those edits without
        /// any further setup.
        /// </summary>
        private void CreateAlbeliaAppsetting(XmlDocument ADoc, XmlNode AParentNode)
        {
            XmlNode LNode;

            // The fixed children of AlbeliaAppSettings are NetProxy, GroupPolicy, DBSettings (with
            // Optional and one Optional_AppType child), RemoteObjectSettings and ServerSettings.
            // Remote objects and servers start empty.
            LNode = ADoc.CreateElement(CAppConfigKeyDefine.NetProxy);
            AParentNode.AppendChild(LNode);
            CreateNetSetting(ADoc, LNode);

            LNode = ADoc.CreateElement("GroupPolicy");
            AParentNode.AppendChild(LNode);
            CreateAppGroupPolicySetting(ADoc, LNode);

            LNode = ADoc.CreateElement(CAppConfigKeyDefine.DBSettings);
            AParentNode.AppendChild(LNode);
            CreateDBSetting(ADoc, LNode);

            LNode = ADoc.CreateElement("RemoteObjectSettings");
            AParentNode.AppendChild(LNode);

            LNode = ADoc.CreateElement("ServerSettings");
            AParentNode.AppendChild(LNode);

        }

        /// <summary>
        /// Gives the proxy section a single empty defaultProxy child.
        /// </summary>
        private void CreateNetSetting(XmlDocument ADoc, XmlNode AParentNode)
        {
            XmlNode LNode;

            LNode = ADoc.CreateElement("defaultProxy");
            AParentNode.AppendChild(LNode);
        }
        /// <summary>
        /// Gives GroupPolicy a single empty AppGroupPolicy child.
        /// </summary>
        private void CreateAppGroupPolicySetting(XmlDocument ADoc, XmlNode AParentNode)
        {
            XmlNode LNode;

            LNode = ADoc.CreateElement("AppGroupPolicy");
            AParentNode.AppendChild(LNode);
        }

        /// <summary>
        /// Adds the Optional container to DBSettings. Through CreateDBOptionalAppTypeSetting it
        /// also adds one empty entry inside it, which SaveOptional fills on its first run.
        /// </summary>
        private void CreateDBSetting(XmlDocument ADoc, XmlNode AParentNode)
        {
            XmlNode LNode;

            LNode = ADoc.CreateElement(CAppConfigKeyDefine.Optional);
            AParentNode.AppendChild(LNode);
            CreateDBOptionalAppTypeSetting(ADoc, LNode);
        }

        /// <summary>
        /// The new element has no attributes. This is what makes SaveOptional treat it as unfilled
        /// and pass it to AddDBOptionalInfo.
        /// </summary>
        private void CreateDBOptionalAppTypeSetting(XmlDocument ADoc, XmlNode AParentNode)
        {
            XmlNode LNode;

            LNode = ADoc.CreateElement(CAppConfigKeyDefine.Optional_AppType);
            AParentNode.AppendChild(LNode);
        }
        #endregion
        #endregion

    }

}
