/*
 * Supplies a part-data service with its database settings and data access, chosen by the
 * application's role and the current brand. On server or service roles, InitRemoteObject and
 * GetDBInfo defer to the base manager. On other roles GetDBInfo builds the database description:
 * either a user-brand database looked up by id, or a per-brand Jet file whose path GetBrandPath
 * derives from the folder given to SetLocalBrandDir. InitRemoteObject and GetDataSvc both call
 * GetDBInfo, so SetLocalBrandDir should run before them for a non-user brand.
 */
using System;
using System.IO;

using quaveTia.Common;

namespace Albelia.PartPlatform.Common.PartModel
{
    /// <summary>
    /// 零件服务接口
    /// </summary>
    class CBasePartService : CBaseManagerEx
    {
        #region 变量
        /// <summary>
        /// Name of the folder under the common application data folder that holds per-brand files.
        /// It is empty until SetLocalBrandDir runs, which makes GetBrandPath use a folder named {}.
        /// </summary>
        protected string m_UserBrandDir = string.Empty;

        // 用户文档一般存储在举办的用户目录下面的一个子目录    
        #endregion

        public CBasePartService(ISysConfigRole ASysConfigRole, string ABrandID)
            : base(ASysConfigRole, ABrandID, null) { }

        /// <summary>
        /// Errors are raised as exceptions rather than shown, so callers of the base manager
        /// receive a thrown Exception carrying the message text.
        /// </summary>
        protected override void ShowErrorMessage(string AErrorMessage)
        {
            string LMessage = string.Empty;
            throw new System.Exception(AErrorMessage);
        }

        protected override void ShowErrorMessage(IErrorMsg AErrorObj)
        {
            // The shared error manager turns the error object into text before it is thrown.
            throw new Exception(m_ErrorManager.GetErrorInfo(AErrorObj));
        }

        /// <summary>
        /// 设置本地目录信息
        /// </summary>
        /// <param name="ADir"></param>
        public void SetLocalBrandDir(string ADir)
        {
            // The value is only stored here and takes effect the next time GetBrandPath builds a
            // path.
            m_UserBrandDir = ADir;
        }


        /// <summary>
        /// 初始化远程对象
        /// </summary>
        /// <param name="ARemoteObject"></param>
        /// <param name="ARemoteObjConfig"></param>
        /// <param name="AType"></param>
        /// <param name="AErrorObj"></param>
        protected override void InitRemoteObject(IService ARemoteObject, CRemoteObjectConfig ARemoteObjConfig, Type AType, ref IErrorMsg AErrorObj)
        {
            // Stays empty unless a branch below finds a database name. An empty name skips the
            // final client setup, which is what happens when ARemoteObjConfig is null.
            string DBName = string.Empty;

            // 当是service模式或者是server模式下面直接走基类的方法
            if (m_SysConfigRole.AppRole.AppType == EAppType.Server ||
                m_SysConfigRole.AppRole.AppType == EAppType.Service)
            {
                base.InitRemoteObject(ARemoteObject, ARemoteObjConfig, AType, ref AErrorObj);
                return;
            }

            if (ARemoteObjConfig != null)
            {
                CDBInfo LDBInfo = null;
                //  如果是本地模式修改远程对象中的连接本地用户数据库
                if (m_SysConfigRole.AppRole.AppType == EAppType.Client)
                {
                    // For the user brand, the connection string comes from GetDBInfo. An existing
                    // DBInfo object keeps its other settings and takes only that string; otherwise
                    // the freshly built object is attached.
                    if (CCommonOperation.StringEquals(m_BrandID, CBrandConstant.UserBrandID))
                    {
                        LDBInfo = this.GetDBInfo(ARemoteObjConfig);

                        if (ARemoteObjConfig.DBInfo != null)
                        {
                            ARemoteObjConfig.DBInfo.ConnectionString = LDBInfo.ConnectionString;
                        }
                        else
                        {
                            ARemoteObjConfig.DBInfo = LDBInfo;
                        }
                    }
                    else if (ARemoteObjConfig.DBInfo == null)
                    {
                        // Other brands on a client take the name from the config's own DBInfo, or
                        // from the application config manager when the config has none, and the
                        // config is left unchanged.
                        LDBInfo = ARemoteObjConfig.AppConfigManager.DBInfo;
                    }
                    else
                    {
                        LDBInfo = ARemoteObjConfig.DBInfo;
                    }
                    // A config with no DBInfo (a remote service) leaves the name empty.
                    if (LDBInfo != null) DBName = LDBInfo.DBName;
                }
                else    // 当本品牌的时候，需要设置远程对象的数据库名为品牌文件名称  
                {
                    // On any other role the brand id serves as the database name, and the config
                    // gets the DBInfo built by GetDBInfo.
                    DBName = m_BrandID;
                    ARemoteObjConfig.DBInfo = this.GetDBInfo(ARemoteObjConfig);
                }
            }

            if (!string.IsNullOrEmpty(DBName))
            {
                ((IClientConfigManager)m_SysConfigRole.PlatformConfigManager).InitRemoteObject(m_SysConfigRole, ARemoteObject,
                		ARemoteObjConfig, AType, DBName, ref AErrorObj);
            }
        }

        /// <summary>
        /// 获取数据库信息
        /// </summary>
        /// <param name="ARemoteObjConfig"></param>
        /// <returns></returns>
        public override CDBInfo GetDBInfo(CRemoteObjectConfig ARemoteObjConfig)
        {
            // Stays null on a client when the brand id is empty, because no branch then assigns a
            // value.
            CDBInfo rDBInfo = null;             // 属于哪个数据库

            if (m_SysConfigRole.AppRole.AppType == EAppType.Server ||
                m_SysConfigRole.AppRole.AppType == EAppType.Service)
            {
                return base.GetDBInfo(ARemoteObjConfig);
            }

            string LDBName = string.Empty;

            // 如果是本地用户品牌的话
            if (CCommonOperation.StringEquals(m_BrandID, "CustomerBrand"))
            {
                // 如果当前配置管理器中设置了当前用户品牌的话，使用该数据的连接字
                int LDBID = ARemoteObjConfig.AppConfigManager.UserBrandDBID;
                // The user-brand database is picked by the id held in the application config
                // manager. For a BizFile config its file becomes an .mdb in the platform's
                // UserData folder (DBName Parts gives <platform path>\UserData\Parts.mdb), and the
                // connection string is rebuilt from that file.
                rDBInfo = ARemoteObjConfig.AppConfigManager.GetSpecifityDBInfo(LDBID);
                if (ARemoteObjConfig.UserBrnadType == EServiceType.BizFile)
                {
                    string LDBFileName = string.Format("{0}.mdb", rDBInfo.DBName);
                    string LFullDBName = Path.Combine(m_HelperContainer.SoftPathManger.GetPartPlatformPath() + "\\UserData\\", LDBFileName);
                    rDBInfo.FileName = LFullDBName;
                    rDBInfo.ConnectionString = rDBInfo.CreateConnectionString();
                }
            }
            else
            {
                if (m_SysConfigRole.AppRole.AppType != EAppType.Server)
                {
                    if (!string.IsNullOrEmpty(m_BrandID))
                    {
                        // Builds a Jet database description for the brand; brand B1 gives DBName
                        // B1 and a file such as <common app data>\{dir}\B1.dat. It is stored on
                        // the config so later readers of the config see the same object.
                        rDBInfo = new CDBInfo();
                        rDBInfo.DBName = this.m_BrandID;
                        rDBInfo.DBMSID = EDatabaseName.JetSqlLand;
                        rDBInfo.DBMSName = EDatabaseName.JetSqlLand.ToString();
                        rDBInfo.FileName = GetBrandPath(m_BrandID);
                        rDBInfo.OleProvider = "Microsoft.Jet.OLEDB.4.0";
                        rDBInfo.ConnectionString = rDBInfo.CreateConnectionString();
                        ARemoteObjConfig.DBInfo = rDBInfo;
                        rDBInfo = ARemoteObjConfig.DBInfo;
                    }
                }
                else                // 全局品牌
                {
                    rDBInfo = ARemoteObjConfig.AppConfigManager.DBInfo;
                }

                // Every result of this branch leaves with an empty connection string, so the
                // string built a few lines above does not survive the call.
                if (rDBInfo != null)
                {
                    // 由于使用支持自动检测的工作方式，所以我们必须清除原来的连接字
                    rDBInfo.ConnectionString = string.Empty;
                }
            }
            return rDBInfo;
        }

        /// <summary>
        /// 获取数据服务
        /// </summary>
        /// <returns></returns>
        protected override IDataAccess GetDataSvc(ISysConfigRole ASysConfigRole, CRemoteObjectConfig ARemoteObjConfig, ref IErrorMsg AErrorObj)
        {
            // The data service is created once and cached, and later calls return it without
            // looking at the config again. If GetDBInfo gives null nothing is cached, so the next
            // call tries again.
            if (m_DataSvc == null)
            {
                CDBInfo LDBInfo = GetDBInfo(ARemoteObjConfig);
                if (LDBInfo != null)
                {
                    // A service already registered under the app name and database name is reused.
                    // A new one is created only when none is found, using the DBInfo connection
                    // string, which GetDBInfo has emptied for non-user brands.
                    m_DataSvc = ASysConfigRole.AppRole.DataSvcManager.GetDataSvc(ASysConfigRole.AppName, LDBInfo.DBName, ref AErrorObj);
                    if (m_DataSvc == null)
                    {
                        m_DataSvc = m_SysConfigRole.AppRole.DataSvcManager.CreateDataSvc(m_SysConfigRole.AppName,
                            LDBInfo.DBName, LDBInfo.ConnectionString, LDBInfo.DBMSID, false, ref AErrorObj);
                    }
                }
            }
            return m_DataSvc;
        }

        protected virtual string GetBrandPath(string ABrandID)
        {
            string rPath = string.Empty;

            IUserInfo LUserInfo = null;
            // Without a remote user the method returns an empty string and creates no folder.
            LUserInfo = UserManager.FindRemoteUser(m_SysConfigRole);

            if (LUserInfo != null)
            {
                string LDirName = m_UserBrandDir;
                LDirName = "{" + LDirName + "}";

                // The brand folder name is wrapped in braces under the common application data
                // folder, so dir abc gives <common app data>\{abc}. The folder is created on first
                // use.
                rPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                    LDirName);

                if (Directory.Exists(rPath) == false)
                {
                    Directory.CreateDirectory(rPath);
                }

                // With an empty brand id the folder path itself is returned; otherwise the path
                // ends in <brand>.dat inside that folder.
                if (!string.IsNullOrEmpty(ABrandID))
                {
                    string FileName = string.Format("{0}.{1}", ABrandID, "dat");
                    rPath = Path.Combine(rPath, FileName);
                }
            }

            return rPath;
        }
    }
}
