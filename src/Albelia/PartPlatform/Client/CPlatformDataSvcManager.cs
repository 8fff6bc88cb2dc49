/*
 * Provides data-access engines for the platform database and for per-brand databases. The
 * constructor binds to the base part server and fills the user info from the local store when the
 * base left it empty. The overloads differ in how they find the database: from a remote config
 * rewritten to point at a brand file, from a catalog name, or from the application type. For
 * private access, a brand path is opened directly as an Access file.
 */
using quaveTia.Common;
using Albelia.PartPlatform.Client;
using Albelia.PartPlatform.Client.PartService;
using System.IO;

namespace Albelia.PartPlatform.Client
{
    public class CPlatformDataSvcManager:CBasePartServer
    {
        /// <summary>
        /// 绑定系统平台管理服务！
        /// </summary>
        public CPlatformDataSvcManager(ISysConfigRole ASysConfigRole,string ABrandID)
            : base(ASysConfigRole, ABrandID,null)
        {
            if (m_UserInfo == null)
            {
                m_UserInfo = this.FindLocalUserInfo();
            }
            
        }

        #region 获取数据库访问引擎
        /// <summary>
        /// 返回主数据库访问引擎！
        /// </summary>
        public IDataAccess GetDataSvc(string ABrandID, 
            ISysConfigRole ASysConfigRole,
            CRemoteObjectConfig ARemoteObjConfig,
            ref IErrorMsg AErrorObj)
        {

            IDataAccess returnValue = null;
            CDBInfo DBInfo = null;

            // B2B applications get null from this overload; only other application types resolve a
            // brand database.
            if (ASysConfigRole.AppRole.AppType != EAppType.eAppTypeB2B)
            {
                
                DBInfo = this.GetDBInfo(ARemoteObjConfig);
                // No brand ID (a brand manager's own service): no brand file, null as for B2B.
                if (DBInfo == null) return returnValue;

                //获得系统文件地址


                string tmpPath = System.IO.Path.GetDirectoryName(DBInfo.FileName);
                // Keeps the configured folder and swaps in the brand's file: "D:\db\main.mdb" with
                // brand "B1" becomes "D:\db\B1.dat".
                DBInfo.FileName = string.Format("{0}\\{1}.{2}", tmpPath, ABrandID, "dat");
                DBInfo.DBName = ABrandID;

                if (System.IO.File.Exists(DBInfo.FileName))
                {
                    // Reuses a registered service for this application and brand name first, and
                    // creates a private one only when none is returned. The branch is chosen from
                    // the argument role, but the services come from m_SysConfigRole.
                    returnValue = m_SysConfigRole.AppRole.DataSvcManager.GetDataSvc(m_SysConfigRole.AppName, DBInfo.DBName, ref AErrorObj);
                    if (returnValue == null)
                    {
                        returnValue = m_SysConfigRole.AppRole.DataSvcManager.CreatePrivateDataSvc(
                            m_SysConfigRole.AppName,
                            DBInfo.DBName,
                            DBInfo.ConnectionString,
                            DBInfo.DBMSID,
                            false,
                            ref AErrorObj);
                    }
                }
                else
                {
                    // A missing brand file on disk means null, with no error recorded.
                    returnValue = null;
                }
            }

            return returnValue;
        }
        #endregion

        public IDataAccess GetDataSvc(string ACatalog)
        {
            // Clears the shared m_ErrorObj first, so afterwards it holds only this lookup's
            // errors.
            this.m_ErrorManager.ClearAllError(ref m_ErrorObj);
            return this.m_SysConfigRole.AppRole.DataSvcManager.GetDataSvc(
                this.m_SysConfigRole.AppName,
                ACatalog, ref m_ErrorObj);

        }

        public IDataAccess GetDataSvc(ISysConfigRole ASysConfigRole)
        {
            //获得用户账户信息和登录用的服务器配置
            this.m_SysConfigRole.UserAccountsManager.FindLocalUserInfo(
                this.m_SysConfigRole.AppName);

            // The config manager must implement IClientConfigManager, or the cast throws.
            IClientConfigManager ClientConfigManager= (IClientConfigManager)this.m_SysConfigRole.PlatformConfigManager;
  
            string tmpDBNameStr=string.Empty;
            // B2B uses the platform database name from configuration; other types use this
            // server's BrandID.
            if (ASysConfigRole.AppRole.AppType==EAppType.eAppTypeB2B)
            {
                tmpDBNameStr = ClientConfigManager.GetPlatformConfig(ASysConfigRole).DBInfo.DBName;
            }
            else
            {
                tmpDBNameStr = this.BrandID;
            }
            return GetDataSvc(tmpDBNameStr);
        }

        private CDBInfo GetBrandDBInfo(string ABrandID)
        {
            CDBInfo DBInfo = new CDBInfo();
            string ABrandPath = GetBrandPath(ABrandID);
            // Describes a local Access file at the brand path, with no host or credentials; the
            // connection string is created last, after these fields are set.
            DBInfo.OleProvider="Microsoft.Jet.OLEDB.4.0";
            DBInfo.DBMSID=EDatabaseName.dnAccess;
            DBInfo.FileName = ABrandPath;
            DBInfo.DBName = ABrandID;
       
            DBInfo.HostName = string.Empty;   //远程主机或服务器名称
            DBInfo.UserName = string.Empty;   //登录用户
            DBInfo.PassWord = string.Empty;   //口令
            DBInfo.ConnectionString =DBInfo.CreateConnectionString();
            return DBInfo;
        }
        
        /// <summary>
        /// 获取指定品牌的私有数据库连接
        /// </summary>
        /// <param name="ABrandID"></param>
        /// <returns></returns>
        public IDataAccess GetPrivateDataSvc(string ABrandID)
        {
            IDataAccess returnValue = null;
            #region 获取数据库连接对象
            CDBInfo DBInfo = GetBrandDBInfo(ABrandID);
            
            // Opens the brand file directly with a new AccessDataAccess on each call, without the
            // service-manager lookup used by the other overloads.
            returnValue = new quaveTia.Common.Data.AccessDataAccess(DBInfo, this.m_HelperContainer);
            #endregion
            return returnValue;
        }
       
    }
}
