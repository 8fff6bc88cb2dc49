/*
 * Locates and opens the local database file of each brand. All brand files sit in one folder under
 * the machine-wide application data directory, named after the catalog ID in braces, and each
 * brand has its own .dat file there. GetBrandDBInfo describes that file as an Access database, and
 * GetDataSvc wraps it in a new data access object.
 */
namespace Albelia.PartPlatform.Client
{
    using System;
    using System.IO;
    using quaveTia.Common;
    using quaveTia.Common.Data;
    using Albelia.PartPlatform.Client.PartService;

    /// <summary>
    /// 裙片管理类
    /// </summary>
    public class CYPSDataSvcManager : CBasePartServer
    {
        /// <summary>
        /// 初始化CYPSDataSvcManager 类的新实例。
        /// </summary>
        /// <param name="ASysConfigRole">系统设置保持支持角色接口，不能为null。</param>
        public CYPSDataSvcManager(ISysConfigRole ASysConfigRole)
            : base(ASysConfigRole, null)
        {
            // Falls back to the locally stored user when the base constructor did not supply one.
            if (m_UserInfo == null)
            {
                m_UserInfo = FindLocalUserInfo();
            }
        }

        /// <summary>
        /// 获得裙片的品牌路径
        /// </summary>
        /// <param name="ABrandID">裙片的品牌ID</param>
        /// <returns>裙片的文件路径</returns>
        public string GetBrandDirectory(string ABrandID)
        {
            string brandPath = string.Empty;
            string strUserID = GetUserCatalogID(m_UserInfo);
            strUserID = "{" + strUserID + "}";
            // The folder is created if it is missing, so callers receive an existing directory.
            brandPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), strUserID);
            if (!Directory.Exists(brandPath))
            {
                Directory.CreateDirectory(brandPath);
            }

            return brandPath;
        }

        /// <summary>
        /// 获得品牌的存放路径。
        /// </summary>
        /// <param name="ABrandID">裙片的品牌ID。</param>
        /// <returns>裙片的文件路径。</returns>
        protected override string GetBrandPath(string ABrandID)
        {
            string brandPath = GetBrandDirectory(ABrandID);
            // With a brand ID the result is a file such as folder\id.dat; with a null or empty ID
            // the folder itself is returned.
            if (!string.IsNullOrEmpty(ABrandID))
            {
                brandPath = Path.Combine(brandPath, string.Format("{0}.{1}", ABrandID, "dat"));
            }

            return brandPath;
        }

        public override string GetUserCatalogID(IUserInfo AUserInfo)
        {
            // Returns a fixed string whatever user is passed, so every user resolves to the same
            // folder.
            return "A44A4F29-4A75-4f1e-B44E-C1128C16B859";
        }

        public CDBInfo GetBrandDBInfo(string ABrandID)
        {
            CDBInfo vDBInfo = new CDBInfo();
            string vBrandPath = GetBrandPath(ABrandID);
            vDBInfo.OleProvider = "Microsoft.Jet.OLEDB.4.0";
            vDBInfo.DBMSID = EDatabaseName.Access;
            vDBInfo.FileName = vBrandPath;
            vDBInfo.DBName = ABrandID;
            vDBInfo.HostName = string.Empty;
            vDBInfo.UserName = string.Empty;
            vDBInfo.PassWord = string.Empty;
            // Set last, once the provider, file name and empty host and credentials have been
            // filled in.
            vDBInfo.ConnectionString = vDBInfo.CreateConnectionString();

            return vDBInfo;
        }

        public IDataAccess GetDataSvc(string ABrandID)
        {
            IDataAccess vDataAccess = null;
            CDBInfo vDBInfo = GetBrandDBInfo(ABrandID);
            // A new data access object is created on every call; nothing is cached.
            vDataAccess = new AccessDataAccess(vDBInfo, this.m_HelperContainer);

            return vDataAccess;
        }
    }
}
