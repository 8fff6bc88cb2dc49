/*
 * Base for client-side price managers. It lazily gets a price service factory for its
 * configuration role, resolves database connection details from remote-object configuration, and
 * builds per-user brand file paths under the common application data folder. GetServiceFactory
 * keeps its result in m_ServiceFactory, so the factory type is chosen once per instance.
 * GetBrandPath relies on UserManager finding the remote user for m_SysConfigRole.
 */
namespace Albelia.PartPlatform.Client
{
    using quaveTia.Client.Common;
    using quaveTia.Common;
    using System;
    using System.IO;

    public class CBasePriceManager : CBaseClientManager
    {
        /// <summary>
        /// Filled on the first GetServiceFactory call and not reset here.
        /// </summary>
        protected CComponentPriceServiceFactory m_ServiceFactory;

        public CBasePriceManager()
        {
        }

        public CBasePriceManager(ISysConfigRole ASysConfigRole, string ABrandID, IDataAccess ADataSvc) : base(ASysConfigRole, ABrandID, ADataSvc)
        {
        }

        /// <summary>
        /// The factory returned is itself a CBasePriceManager subclass, chosen from the user's kind
        /// and brand ownership. A null result is not cached, so the next call asks again.
        /// </summary>
        protected CComponentPriceServiceFactory GetServiceFactory()
        {
            if (this.m_ServiceFactory == null)
            {
                this.m_ServiceFactory = CComponentPriceServiceFactory.GetServiceFactory(this.m_SysConfigRole);
            }
            return this.m_ServiceFactory;
        }

        /// <summary>
        /// Prefers the DBInfo on the remote-object configuration and falls back to the application
        /// configuration's one. The chosen object is changed in place and returned.
        /// </summary>
        public override CDBInfo GetDBInfo(CRemoteObjectConfig ARemoteObjConfig)
        {
            CDBInfo info = null;
            if (ARemoteObjConfig.DBInfo == null)
            {
                info = ARemoteObjConfig.AppConfigManager.DBInfo;
            }
            else
            {
                info = ARemoteObjConfig.DBInfo;
            }
            string bizPlatFormPath = string.Empty;
            if (info.DBMSID == EDatabaseName.dbASA)
            {
                bizPlatFormPath = this.m_HelperContainer.SoftPathManger.GetBizPlatFormPath();
                // For example, DBName Parts gives <biz platform path>\Data\Parts.mdb.
                info.FileName = Path.Combine(bizPlatFormPath, @"Data\" + info.DBName + ".mdb");
            }
            info.ConnectionString = info.CreateConnectionString();
            return info;
        }

        /// <summary>
        /// Returns an empty string when no remote user is found. Otherwise it returns the folder
        /// {catalogID} under common application data, creating it if absent. With a brand ID it
        /// returns the file inside it instead: brand B01 gives ...\{id}\B01.dat, and that file is
        /// not created.
        /// </summary>
        protected virtual string GetBrandPath(string ABrandID)
        {
            string path = string.Empty;
            IUserInfo aUserInfo = null;
            aUserInfo = this.UserManager.FindRemoteUser(this.m_SysConfigRole);
            if (aUserInfo != null)
            {
                string userCatalogID = this.GetUserCatalogID(aUserInfo);
                userCatalogID = "{" + userCatalogID + "}";
                path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), userCatalogID);
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
                if (!string.IsNullOrEmpty(ABrandID))
                {
                    path = Path.Combine(path, string.Format("{0}.{1}", ABrandID, "dat"));
                }
            }
            return path;
        }

        private string GetUserCatalogID(IUserInfo AUserInfo)
        {
            string userCatalogID = CUserLicensesManager.GetUserCatalogID(AUserInfo.LoginName);
            return userCatalogID;
        }

        protected void CreateTestEnvironment()
        {
            CDBInfo info = new CDBInfo {
                DBName = "BrandConfigDB10",
                ConnectionString = @"Provider=SQLOLEDB.1;Data Source=192.168.1.26;Initial Catalog=BrandConfigDB10;User ID=sa;Password=<password>;MinPoolSize=5;MaxPoolSize=30;Persist Security Info=False",
                OleProvider = "SQLOLEDB.1",
                DBMSID = EDatabaseName.dbMSSQL,
                DBMSName = "MSSQL2000",
                HostName = "192.168.1.26",
                UserName = "sa",
                PassWord = "<password>"
            };
            this.m_DataSvc = base.GetTestDataSvc(info);
        }
    }
}
