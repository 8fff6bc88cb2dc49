/*
 * Builds the business platform's client side from a logged-in user. The constructor stores the
 * user and runs GetConfig, which fills the path settings and resolves the system config role.
 * InitManager then picks an Access or SQL data service and creates the customer, part, document,
 * project, order and brand price managers that the public properties expose. For Access it first
 * restores a missing database file from a backup or starts an external creation tool. It also
 * makes at most one dated backup per day, pruning older ones and compacting the database on that
 * day's first run. Later calls such as the process-mode and CNC queries delegate to these managers
 * or to a lazily created analyser.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Diagnostics;
using quaveTia.Common;
using quaveTia.Common.Data;
using quaveTia.Common.Attribute;
using quaveTia.Client.Common;

using Albelia.Common.AppServices;
using Albelia.BizPlatform.Common.Interfaces;
using System.Runtime.InteropServices;

using Albelia.PartPlatform.Client;
using Albelia.PartPlatform.Common;
using Albelia.PartPlatform.Common.PartModel;


using Albelia.BizPlatform.Client.Services;


namespace Albelia.BizPlatform.Client
{
    [CPlatformAttribute(EPlatformType.StandAlone)]
    [ClassInterface(ClassInterfaceType.None)]
    public class CBizPlatform : CBaseClientManager, IBizPlatform, IClientConfigInfo
    {
        #region 变量定义
        private const string m_ConfigFileName = "BizPlatform.config";
        private string m_RegPlatformPath = string.Empty;
        /// <summary>
        /// Used only by GetConfigFileName for the non-web path; GetConfig builds its own helper
        /// instance, and CheckBizDB uses the one in m_HelperContainer.
        /// </summary>
        private CSoftPathConfigHelper m_SoftPathManger = new DranoMexPathConfigHelper();

        private CCustomerManager m_CustomerManager;                           //客户管理器
        private CProjectManager m_ProjectManager;                            //项目管理器
        private CPartDocumentManager m_PartDocManager;                      //零件文档管理器
        private CDocAreaManager m_DocAreaManager;                          //文档区管理器
        private CDocAreaManager m_OrderAreaManager;                       //订单区管理器

        private CPartManager m_PartManager;                              //零件管理器
        private CPartManager m_OrganPartManager;                        //经销商零件管理器

        CBizPartPropManager m_PartPropManager;

        private string m_PartPlatformPath = string.Empty;                 //版本平台路径        
        private string m_BizPlatformPath = string.Empty;                  //业务平台路径        
        private string m_BinPath = string.Empty;                          //BIN路径
        private string m_AppConfigPath = string.Empty;                   //应用程序配置路径        

        /// <summary>
        /// Set in InitManager; DBConnectionString reads DBInfo from it, so those getters need
        /// InitManager to have run.
        /// </summary>
        IAppConfigManager m_AppConfigManager = null;                       //缓冲数据，以免每次进行配置时重新读取配置文件
        private CPartPlatform m_PartPlatform;                              //版本平台对象

        BaseContainerClass m_ManagerContainer;                             //管理器容器

        /// <summary>
        /// Number of dated backups CleanupBackupFile keeps; see the worked example there.
        /// </summary>
        private int m_BackupMaxAmount = 20;                                //缺省最大备份量
        bool m_ReadOnly = false;
        private IClientUserManager m_UserManager;
        private IClientConfigManager m_ConfigManager;
        private IBrandPrices m_BrandPrices;
        private IOrderManager m_OrderManager;

        private CProcessModeAnalyseCS m_ProcessModeAnalyseCS;

        #endregion

        #region IBizPlatForm成员
        /// <summary>
        /// Returns an empty string rather than null when no local user info is found.
        /// </summary>
        public string UserName
        {
            get
            {
                IUserInfo myUserInfo = this.FindLocalUserInfo();
                if (myUserInfo != null)
                    return myUserInfo.LoginName;
                else
                    return string.Empty;

            }
        }

        public ICustomerManager CustomerManager
        {
            get { return m_CustomerManager; }
            // The setter casts, so assigning an ICustomerManager that is not a CCustomerManager
            // throws InvalidCastException.
            set { m_CustomerManager = (CCustomerManager)value; }
        }

        public IProjectManager ProjectManager
        {
            get { return m_ProjectManager; }
        }

        public IPartPlatform PartPlatform
        {
            get { return m_PartPlatform; }
        }

        public string PartPlatformPath
        {
            get { return m_PartPlatformPath; }
            set { m_PartPlatformPath = value; }
        }

        public string BizPlatformPath
        {
            get { return m_BizPlatformPath; }
            set { m_BizPlatformPath = value; }
        }

        public string BinPath
        {
            get { return m_BinPath; }
            set { m_BinPath = value; }
        }

        public IBrandPrices BrandPrices
        {
            get { return this.m_BrandPrices;}
        }

        /// <summary>
        /// Valid only after GetConfig has set m_SysConfigRole; the app role must implement
        /// IPlatformInitManager or the cast throws.
        /// </summary>
        private IPlatformInitManager PlatformInitManager
        {
            get
            {
                return (IPlatformInitManager)m_SysConfigRole.AppRole;
            }
        }

        public IOrderManager OrderManager
        {
            get{return m_OrderManager;}
        }
        #endregion

        private CBizPlatform()
        {
        }

        /// <summary>
        /// m_UserInfo must be set before GetConfig, which resolves the config role and builds the
        /// managers only when it is non-null. The bool result of GetConfig is discarded, so a null
        /// config role leaves every manager null without raising an error.
        /// </summary>
        public CBizPlatform(IUserInfo AUserInfo)
        {
            m_UserInfo = AUserInfo;
            this.GetConfig(AUserInfo);
        }

        #region 功能性函数
        /// <summary>
        /// 获取配置信息
        /// </summary>
        private bool GetConfig(IUserInfo AUserInfo)
        {
            bool RetVal = false;
            try
            {
                //1.创建帮助器容器（无法放到容器里）
                if (m_HelperContainer == null)
                    m_HelperContainer = new CHelperContainer();
                //2.初始化路径信息
                CSoftPathConfigHelper SoftPathManger = new DranoMexPathConfigHelper();
                // These paths must be filled before InitManager, which builds the Access file name
                // and the backup folder from m_BizPlatformPath.
                m_PartPlatformPath = SoftPathManger.GetPartPlatformPath();
                m_BizPlatformPath = SoftPathManger.GetBizPlatFormPath();
                m_BinPath = SoftPathManger.GetBinPath();
                m_AppConfigPath = string.Empty;

                if (m_UserInfo != null)
                {
                    EPlatformType PlatformType = m_HelperContainer.SecurityManager.GetPlatformType();
                    IAppRole AppRole = AUserInfo.AppRole;

                    //由角色管理器根据应用和角色，返回配置角色。
                    m_SysConfigRole = AppRole.PlatformConfigManager.QueryConfigRole(AppRole);
                    // Manager setup happens only for a non-null config role. The config and user
                    // managers are cast from the role, so its managers must implement the client
                    // interfaces.
                    if (m_SysConfigRole != null)
                    {
                        m_ConfigManager = (IClientConfigManager)m_SysConfigRole.PlatformConfigManager;
                        m_UserManager = (IClientUserManager)m_SysConfigRole.UserAccountsManager;
                        this.InitManager(m_SysConfigRole);
                        RetVal = true;
                    }
                }
            }
            catch (System.Exception E)
            {
                RetVal = false;
                // Callers receive a plain System.Exception carrying only the original message, so
                // they cannot catch by the original exception type.
                throw new System.Exception(E.Message);

            }
            return RetVal;
        }

        /// <summary>
        /// 按应用类型返回配置文件名称
        /// </summary>
        private string GetConfigFileName(EAppType AppType)
        {
            // WebForm apps read from the bin\Config folder under the application base directory,
            // and other apps use the path helper's business platform path. The chosen folder is
            // also kept in m_RegPlatformPath as a side effect.
            string FileName = null;
            if (AppType == EAppType.WebForm)
                m_RegPlatformPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"bin\Config");
            else
                m_RegPlatformPath = m_SoftPathManger.GetBizPlatFormPath();

            FileName = Path.Combine(m_RegPlatformPath, m_ConfigFileName);
            return FileName;
        }

        /// <summary>
        /// The order of steps matters. The data service must exist before compaction and before any
        /// manager is built. Each manager is created after the ones passed to its constructor:
        /// property manager before part manager, part manager before document areas, document areas
        /// and customers before part documents, and part documents before projects.
        /// </summary>
        private void InitManager(ISysConfigRole ASysConfigRole)
        {
            //获取本地应用的配置信息
            string ConfigFile = GetConfigFileName(m_UserInfo.AppType);

            

            if (ASysConfigRole != null)
            {
                // Requires m_ConfigManager, which GetConfig sets just before calling here.
                m_AppConfigManager = m_ConfigManager.GetPlatformConfig(ASysConfigRole);

                //增加文件检查功能
                if (m_AppConfigManager.DBInfo.DBMSID == EDatabaseName.Access)
                {
                    // The Access file is always placed under BizPlatformPath\Data and named after
                    // DBName, so a DBName of YRSDB gives ...\Data\YRSDB.mdb. BackupBizDB uses the
                    // same folder, so the today check below and the backup agree on location.
                    m_AppConfigManager.DBInfo.FileName = Path.Combine(m_BizPlatformPath, String.Format(@"Data\{0}.mdb", m_AppConfigManager.DBInfo.DBName));
                    this.CheckBizDB(m_AppConfigManager.DBInfo.FileName);

                    bool blNeedCompactDB = false;
                    string today = DateTime.Now.ToString("yyyyMMdd");
                    string dirName = Path.GetDirectoryName(m_AppConfigManager.DBInfo.FileName);
                    // Today's backup name has the form YRSDB_yyyyMMdd.mdb with the current date.
                    // If it is absent, this is the first start of the day, and both a backup and a
                    // compaction follow.
                    string backupFileName = Path.Combine(dirName, string.Format("{0}_{1}.mdb", "YRSDB", today));

                    if (!File.Exists(backupFileName))
                    {
                        blNeedCompactDB = true;

                        //如果今天的数据库备份不存在，则备份数据库
                        BackupBizDB(m_AppConfigManager.DBInfo.FileName);
                    }

                    //初始化数据服务
                    m_DataSvc = new AccessDataAccess(m_UserInfo.AppName,
                                                     m_AppConfigManager.DBInfo.DBName,
                                                     m_AppConfigManager.DBInfo.ConnectionString,
                                                     EDatabaseName.Access,
                                                     m_ReadOnly,
                                                     ref m_ErrorObj,
                                                     m_HelperContainer);
                    // Compaction needs m_DataSvc, so it can run only after the data service is
                    // created, and only on the run that made today's backup.
                    if (blNeedCompactDB)
                    {
                        //如果需要备份，同时修复和压缩数据库。
                        m_DataSvc.CompressDB(EDBCompressFlag.None);
                    }
                }
                else
                {
                    //初始化数据服
                    m_DataSvc = new SQLDataAccess(m_UserInfo.AppName,
                                                  m_AppConfigManager.DBInfo.DBName,
                                                  m_AppConfigManager.DBInfo.ConnectionString,
                                                  EDatabaseName.Sql2000,
                                                  m_ReadOnly,
                                                  ref m_ErrorObj,
                                                  m_HelperContainer);

                }
                m_DataSvc.StopService(ref m_ErrorObj);

                // Only four managers are added to this container below; the customer, part, organ
                // part and order managers stay outside it.
                m_ManagerContainer = new BaseContainerClass("ProjectModel", m_SysConfigRole);
                m_CustomerManager = new CCustomerManager(ASysConfigRole, m_DataSvc);

                //版本平台初始化
                m_PartPlatform = new CPartPlatform(m_UserInfo);

                //品牌价格管理初始化（ 品牌价格管理器的 [版本平台品牌管理器] 与 [版本平台] 使用相同的数据服务 ）
                m_BrandPrices = new CBrandPriceManager(m_SysConfigRole, m_PartPlatform)
                    ;
                // In server run mode, the part platform is not registered with the app role's init
                // manager.
                if (base.AppRole.RunMode != ERunMode.Server)
                {
                    m_PartPlatform.RegisterInitProc(this.PlatformInitManager);
                }

                CBrandInfoManager ABrandInfoManager = null; 
                // The Belrevia and BrandPriceTool apps skip brand activation registration.
                if(!CCommonOperation.SameText( base.AppRole.AppName, "Belrevia")
                && !CCommonOperation.SameText(base.AppRole.AppName, "BrandPriceTool")) 
                {
                    //初始化激活品牌
                    ABrandInfoManager = (m_BrandPrices as CBrandPriceManager).BrandInfoManager;
                    ((IPlatformInitManager)ASysConfigRole.AppRole).InitProcRegister(ABrandInfoManager); 
                }
                //零件属性管理初始化（ 零件属性管理器的 [零件管理器] 与 [零件平台] 使用相同的数据服务 ）
                m_PartPropManager = new CBizPartPropManager(m_SysConfigRole, m_DataSvc);
                // The brand price manager, both part managers and the orders all depend on
                // m_PartPlatform having been created above. The part manager and the organ part
                // manager share the same part platform, property manager and data service.
                m_PartManager = new CPartManager(m_PartPlatform, m_PartPropManager, m_SysConfigRole, m_DataSvc);
                m_DocAreaManager = new CDocAreaManager(m_PartManager, m_SysConfigRole, m_DataSvc); //文档管理容器

                m_PartDocManager = new CPartDocumentManager(m_DocAreaManager, m_CustomerManager, m_SysConfigRole, m_DataSvc); //零件文档管理器
                m_ProjectManager = new CProjectManager(m_PartDocManager, m_SysConfigRole, this.DataSvc); //项目管理器


                //建立经销商零件管理器
                m_OrganPartManager = new COrganPartManager(m_PartPlatform, m_PartPropManager, m_SysConfigRole, m_DataSvc);
                //建立订单管理器
                m_OrderAreaManager = new COrderAreaManager(m_OrganPartManager, m_SysConfigRole, m_DataSvc);
                // This is a chain: the order manager wraps the order area, which wraps the organ
                // part manager.
                m_OrderManager = new COrderManager(m_SysConfigRole, m_OrderAreaManager);


                m_ManagerContainer.Add(m_PartPropManager);
                m_ManagerContainer.Add(m_DocAreaManager);
                m_ManagerContainer.Add(m_PartDocManager);
                m_ManagerContainer.Add(m_ProjectManager);


            }
            else
            {
                m_ErrorManager.RaiseException("InitManager fail:Create system config role fail.");
            }
        }

        /// <summary>
        /// 检查业务平台数据库，若数据库不存在，恢复数据文件
        /// </summary>
        private void CheckBizDB(string ADBFileName)
        {
            // Nothing happens when the Data folder is missing or the database file already exists.
            // Otherwise the last file in the backup list is copied to Data\YRSDB.mdb. With no
            // backups at all, the external manager tool is started from the bin path and waited on
            // until it exits.
            string DirName = Path.GetDirectoryName(ADBFileName);
            if (Directory.Exists(DirName))
            {
                //检查数据库文件，如文件不存在则查找备份文件进行还原
                if (!File.Exists(ADBFileName))
                {
                    List<string> fileList = GetBackupFileList(DirName, ADBFileName);
                    if (fileList != null && fileList.Count > 0)
                    {
                        // The list keeps the order Directory.GetFiles returned, so the entry taken
                        // is whichever backup came last in that listing.
                        string latestFile = fileList[fileList.Count - 1];
                        string dbFileName = Path.Combine(DirName,
                            string.Format("{0}.mdb", "YRSDB"));

                        File.Copy(latestFile, dbFileName);
                    }
                    else
                    {
                        //启动DB 管理程序去创建 数据库
                        ProcessStartInfo psi = new ProcessStartInfo();
                        psi.FileName = "YRSDBManager.exe";
                        psi.Arguments = "MILETEC";
                        psi.WorkingDirectory = this.m_HelperContainer.SoftPathManger.GetBinPath();
                        try
                        {
                            // A Win32Exception, raised for example when the executable cannot be
                            // found, is swallowed, so startup continues without a database file.
                            Process process = Process.Start(psi);
                            process.WaitForExit();
                        }
                        catch (System.ComponentModel.Win32Exception)
                        {
                        }
                    }                    
                }
            }
        }

        /// <summary>
        /// 备份业务平台数据库
        /// </summary>
        private void BackupBizDB(string ASourceFile)
        {
            // A null or empty source path, or a missing Data folder, makes this a no-op. Old
            // backups are pruned before today's copy is made, and an existing copy for today is
            // never overwritten.
            string DesFile = string.Empty;
            //检查源文件
            if (!string.IsNullOrEmpty(ASourceFile))
            {
                string DirName = Path.Combine(m_BizPlatformPath, @"Data");
                string SourceFile = Path.GetFileNameWithoutExtension(ASourceFile);

                if (Directory.Exists(DirName))
                {
                    List<string> fileList = GetBackupFileList(DirName, ASourceFile);
                    // Pruning counts only the dated backups already on disk, not the one about to
                    // be created.
                    if (fileList.Count > 0)
                    {
                        CleanupBackupFile(DirName, fileList, m_BackupMaxAmount);
                    }

                    //检查目的文件
                    string today = DateTime.Now.ToString("yyyyMMdd");
                    DesFile = Path.Combine(DirName, string.Format("{0}_{1}.mdb", "YRSDB", today));
                    if (!File.Exists(DesFile))
                    {
                        File.Copy(ASourceFile, DesFile);
                    }
                }

            }
        }

        /// <summary>
        /// Collects the files in ADir, other than ASourceFile itself, whose name without extension
        /// starts with YRSDB_ and whose extension is .mdb. For example, YRSDB_yyyyMMdd.mdb
        /// qualifies, but YRSDB.mdb does not, because its short name has only five characters.
        /// Returns an empty list, never null.
        /// </summary>
        private List<string> GetBackupFileList(string ADir, string ASourceFile)
        {
            List<string> ret = new List<string>();

            string[] filelist = Directory.GetFiles(ADir);

            if (filelist.Length > 0)
            {
                foreach (string fileItem in filelist)
                {
                    // fileItem is a full path from GetFiles, so ASourceFile must be a comparable
                    // full path for the exclusion to match.
                    string shortName = Path.GetFileNameWithoutExtension(fileItem);
                    // The length test keeps Substring(0, 6) from throwing on short names.
                    if (!CCommonOperation.SameText(fileItem, ASourceFile) &&
                        shortName.Length >= 6 &&
                        CCommonOperation.SameText(shortName.Substring(0, 6), "YRSDB_") &&
                        CCommonOperation.SameText(Path.GetExtension(fileItem), ".mdb"))
                    {
                        ret.Add(fileItem);
                    }
                }

            }
            return ret;
        }

        /// <summary>
        /// Deletes the first Count minus AMaxBackupCount entries of the list. With 23 backups and a
        /// limit of 20, deletecount is 3 and entries 0 to 2 are deleted. With exactly 20, the outer
        /// test passes but deletecount is 0, so nothing is deleted.
        /// </summary>
        private void CleanupBackupFile(string ADir, List<string> AFileList, int AMaxBackupCount)
        {
            if (AFileList.Count > AMaxBackupCount - 1)
            {
                int deletecount = AFileList.Count - AMaxBackupCount;
                if (deletecount > 0)
                {
                    for (int i = 0; i < deletecount; i++)
                    {
                        File.Delete(AFileList[i]);
                    }
                }

            }
        }
        #endregion

        #region IBizPlatform 成员

        /// <summary>
        /// The same event is forwarded to both the order manager and the part document manager. The
        /// order manager must be a COrderManager, and InitManager must have run first.
        /// </summary>
        public void RegisterOpenDocEvent(OpenDocThinkEvent AEvent)
        {
            ((COrderManager)m_OrderManager).RegisterOpenDocEvent(AEvent);
            this.m_PartDocManager.RegisterOpenDocEvent(AEvent);
        }

        /// <summary>
        /// 根据激活品牌信息，初始化客户授权品牌
        /// </summary>
        public void InitPriceBrand()
        {
            // Skipped for the BrandPriceTool app. Otherwise m_BrandPrices must be a
            // CBrandPriceManager, as InitManager creates it; if not, the 'as' yields null and the
            // next line throws NullReferenceException.
            if (!CCommonOperation.SameText(base.AppRole.AppName, "BrandPriceTool"))
            {
                CBrandInfoManager brandInfoManager = (this.m_BrandPrices as CBrandPriceManager).BrandInfoManager;
                brandInfoManager.InitUserActivateBrand();
            }
        }

        #endregion

        #region CheckModule功能
        public bool CheckModule(string UserName, string ApplicationName, string ModuleName)
        {
            bool RetVal = false;

            return RetVal;
        }

        private bool SetUserInfoFromLicenses(CLocalUserInfo ALocalUserInfo, string AModuleName)
        {
            bool RetVal = false;

            return RetVal;
        }
        #endregion 

        #region IBizPlatForm 成员
        public void RegisterInitProc(IPlatformInitManager APlatformInitManager)
        {
            // Registers the price manager's brand info manager with the given init manager, the
            // same registration InitManager performs for apps other than the two it skips.
            CBrandPriceManager priceManager = (CBrandPriceManager)m_BrandPrices;
            APlatformInitManager.InitProcRegister(priceManager.BrandInfoManager);
        }
        #endregion

        #region IBizPlatform 成员


        public string GetBizServerInfo()
        {
            // The config role object must implement IServerInfo, or the cast throws.
            return ((IServerInfo)this.m_SysConfigRole).BizServerInfo;
        }

        #endregion

        #region IBizPlatform 成员


        public string GetPartServerInfo()
        {
            return this.m_PartPlatform.GetServerInfo();
        }

        #endregion

        #region IBizPlatform 成员


        public void ProcessModeOperation(string AOrganCode, string ADocID)
        {
            // The analyser is created on first use and then shared with QueryBoardCNCFile.
            if(m_ProcessModeAnalyseCS == null)
                m_ProcessModeAnalyseCS = new CProcessModeAnalyseCS(this.m_SysConfigRole);

            m_ProcessModeAnalyseCS.AnalyseProcessMode(AOrganCode, ADocID);
        }

        public IClientDataTable QueryComponent(IDataParameterList AParams)
        {
            // Like RegisterOpenDocEvent, this depends on the order manager being a COrderManager.
            return ((COrderManager)this.OrderManager).QueryComponent(AParams);
        }


        #endregion

        #region IBizPlatform 成员
        /// <summary>
        /// 返回指定板件的CNC文件信息
        /// </summary>
        /// <param name="AOrganCode">经销商代码</param>
        /// <param name="ADocID">经销商订单号</param>
        /// <param name="ABoardPartID">板件ID</param>
        /// <param name="ATopCNCFile">板件上表面CNC文件信息</param>
        /// <param name="ABottomCNCFile">板件下表面CNC文件信息</param>
        public void QueryBoardCNCFile(string AOrganCode, string ADocID, string  ABoardPartID,  out string ATopCNCFile,out string ABottomCNCFile)
        {
            if (m_ProcessModeAnalyseCS == null)
                m_ProcessModeAnalyseCS = new CProcessModeAnalyseCS(this.m_SysConfigRole);

            m_ProcessModeAnalyseCS.QueryBoardCNCFile(AOrganCode, ADocID, ABoardPartID, out ATopCNCFile, out ABottomCNCFile);
        }

        /// <summary>
        /// 返回指定组件的工艺零件列表
        /// </summary>
        /// <param name="AOrganCode">经销商代码</param>
        /// <param name="AOwnerComponentID">柜体ID</param>
        public List<IPart> LoadSpecifityComponentProcessMode(string AOrganCode, string AOwnerComponentID)
        {
            return this.m_PartManager.LoadSpecifityComponentProcessMode(AOwnerComponentID);
        }
        #endregion

        #region IClientConfigInfo 成员

        /// <summary>
        /// The explicit and the public DBConnectionString return the same value. Both throw
        /// NullReferenceException if InitManager never set m_AppConfigManager.
        /// </summary>
        string IClientConfigInfo.DBConnectionString
        {
            get { return this.m_AppConfigManager.DBInfo.ConnectionString; }
        }

        #endregion

        #region IClientConfigInfo 成员


        public string DBConnectionString
        {
            get { return this.m_AppConfigManager.DBInfo.ConnectionString; }
        }

        public string CNCFilePath
        {
            get
            {
                throw new Exception("The method or operation is not implemented.");
            }
        }

        public string TopCNCFilePath
        {
            get
            {
                throw new Exception("The method or operation is not implemented.");
            }
        }

        public string BottomCNCFilePath
        {
            get
            {
                throw new Exception("The method or operation is not implemented.");
            }
        }

        #endregion
    }
}
