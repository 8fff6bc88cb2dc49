/*
 * Resolves which database a part-library service uses for the current brand and caches the
 * results: CDBInfo objects per brand in a static table shared by all instances, and data-access
 * services per brand in each instance. InitRemoteObject gets the database from GetDBInfo. On
 * non-client nodes, for brands other than CustomerBrand, GetDBInfo names an Access file through
 * GetBrandPath, which is built on GetUserCatalogID. The same per-user directory holds the
 * "temp.sch" file that WriteBrandSchema writes and ReadBrandSchema reads back. When that file is
 * missing, ReadBrandSchema returns an empty T_Brand_Milestone table.
 */
using System;
using System.Collections;
using quaveTia.Common;
using Albelia.Common.AppServices;
using System.IO;
using System.Windows.Forms;
using Albelia.PartPlatform.Common;
using quaveTia.Client.Common;
using quaveTia.Common.Data;

namespace Albelia.PartPlatform.Client.PartService
{
    /// <summary>
    /// 基础零件库管理服务器类
    /// </summary>
    public class CBasePartServer : CBaseClientManager
    {
        /// <summary>
        /// Static and keyed by brand ID, so once any instance has built a brand's CDBInfo, every
        /// later lookup in the process gets that same object back.
        /// </summary>
        private static Hashtable m_BrandDBInfoList = new Hashtable();

        /// <summary>
        /// 库版本数据集
        /// </summary>
        protected ExDataSet m_BrandSchemaDataSet;

        /// <summary>
        /// 数据服务列表
        /// </summary>
        protected Hashtable m_DataSvcList = new Hashtable();

        /// <summary>
        /// 基础零件库管理服务器
        /// </summary>
        public CBasePartServer()
        {
        }

        /// <summary>
        /// 基础零件库管理服务器
        /// </summary>
        /// <param name="ASysConfigRole"></param>
        /// <param name="ADataSvc"></param>
        public CBasePartServer(ISysConfigRole ASysConfigRole,
            IDataAccess ADataSvc)
            : base(ASysConfigRole, ADataSvc)
        {
        }

        /// <summary>
        /// 基础零件库管理服务器
        /// </summary>
        /// <param name="ASysConfigRole"></param>
        /// <param name="ABrandID"></param>
        /// <param name="ADataSvc"></param>
        public CBasePartServer(ISysConfigRole ASysConfigRole,
            String ABrandID, IDataAccess ADataSvc)
            : base(ASysConfigRole, ABrandID, ADataSvc)
        {
        }

        /// <summary>
        /// 初始化远程对象
        /// </summary>
        /// <param name="ARemoteObject"></param>
        /// <param name="ARemoteObjConfig"></param>
        /// <param name="AType"></param>
        protected override void InitRemoteObject(IService ARemoteObject,
            CRemoteObjectConfig ARemoteObjConfig, Type AType, ref IErrorMsg AErrorObj)
        {
            // With no ARemoteObjConfig the name stays empty and the platform initialisation below
            // is skipped.
            // In-process services get their role and data service as the base gives them
            base.InitRemoteObject(ARemoteObject, ARemoteObjConfig, AType, ref AErrorObj);
            String m_DBName = String.Empty;
            if (ARemoteObjConfig != null)
            {
                CDBInfo m_DBInfo = null;
                // Client nodes take the name from the resolved CDBInfo; other application types
                // use the brand ID as the name and store GetDBInfo's result on the config.
                if (m_SysConfigRole.AppRole.AppType == EAppType.ClientNode)
                {
                    // For the customer brand only the connection string is assigned on an existing
                    // DBInfo, which keeps its other settings; when the config has no DBInfo, the
                    // resolved object is attached whole.
                    if (CCommonOperation.StringEquals(m_BrandID, "CustomerBrand"))
                    {
                        //得到数据库信息对象
                        m_DBInfo = GetDBInfo(ARemoteObjConfig);

                        if (ARemoteObjConfig.DBInfo!=null)
                        {
                            ARemoteObjConfig.DBInfo.ConnectionString = m_DBInfo.ConnectionString;                            
                        }
                        else
                        {
                            ARemoteObjConfig.DBInfo = m_DBInfo;
                        }
                    }
                    else
                    {
                        // Other brands prefer the config's own DBInfo and fall back to the
                        // application default, without changing the config.
                        if (ARemoteObjConfig.DBInfo == null)
                        {
                            m_DBInfo = ARemoteObjConfig.AppConfigManager.DBInfo;
                        }
                        else
                        {
                            m_DBInfo = ARemoteObjConfig.DBInfo;
                        }
                    }

                    // Both branches above must leave m_DBInfo non-null, since DBName is read here
                    // without a check.
                    m_DBName = m_DBInfo.DBName;
            
                }
                else
                {
                    // Example: brand "B1" gives the name "B1". An empty brand ID leaves the name
                    // empty, so initialisation below is skipped, and the config's DBInfo is set to
                    // the null that GetDBInfo returns.
                    m_DBName = m_BrandID; 
                    ARemoteObjConfig.DBInfo = GetDBInfo(ARemoteObjConfig);
                }
            }

            if (!String.IsNullOrEmpty(m_DBName))
            {
                ConfigManager.InitRemoteObject(m_SysConfigRole, ARemoteObject, ARemoteObjConfig, AType, m_DBName, ref AErrorObj);
            }
        }

        /// <summary>
        /// 取数据库信息
        /// </summary>
        /// <param name="ARemoteObjConfig"></param>
        /// <returns></returns>
        public override CDBInfo GetDBInfo(CRemoteObjectConfig ARemoteObjConfig)
        {
            CDBInfo m_DBInfo = null;
            String m_FileName = String.Empty;
            if (CCommonOperation.StringEquals(m_BrandID, "CustomerBrand"))
            {
                // For the customer brand, UserBrandDBID selects the database. When it is embedded,
                // its file moves under the platform's UserData folder (DBName "Shop" gives <part
                // platform path>\UserData\Shop.mdb) and the connection string is rebuilt from that
                // file.
                Int32 m_DBID = ARemoteObjConfig.AppConfigManager.UserBrandDBID;
                m_DBInfo = ARemoteObjConfig.AppConfigManager.GetSpecifityDBInfo(m_DBID);
                //如果是嵌入式ACCESS
                if (ARemoteObjConfig.UserBrnadType == EServiceType.Embedded)
                {
                    String m_DBName = string.Format("{0}.mdb",m_DBInfo.DBName);
                    m_DBInfo.FileName = Path.Combine(m_HelperContainer.SoftPathManger.GetPartPlatformPath() + @"\UserData\", m_DBName);
                    m_DBInfo.ConnectionString = m_DBInfo.CreateConnectionString();
                }
            }
            else
            {
                // Non-client nodes with a brand ID go through the static cache; an empty brand ID
                // leaves m_DBInfo null and null is returned.
                if (m_SysConfigRole.AppRole.AppType!=EAppType.ClientNode)
                {
                    if (!String.IsNullOrEmpty(m_BrandID))
                    {
                        if (m_BrandDBInfoList.Contains(m_BrandID))
                        {
                            ARemoteObjConfig.DBInfo = (CDBInfo)m_BrandDBInfoList[m_BrandID];
                        }
                        else
                        {
                            //数据库信息
                            CDBInfo m_TmpDBInfo = new CDBInfo();
                            // A cache miss builds a Jet 4.0 OLE DB description for the brand's
                            // .dat file from GetBrandPath, stores it in the cache and puts it on
                            // the config.
                            m_TmpDBInfo.DBName = m_BrandID;
                            m_TmpDBInfo.DBMSID = EDatabaseName.AccessV1;
                            m_TmpDBInfo.DBMSName = EDatabaseName.AccessV1.ToString();
                            m_TmpDBInfo.FileName = GetBrandPath(m_BrandID);
                            m_TmpDBInfo.OleProvider = "Microsoft.Jet.OLEDB.4.0";
                            m_TmpDBInfo.ConnectionString = m_TmpDBInfo.CreateConnectionString();
                            m_BrandDBInfoList.Add(m_BrandID, m_TmpDBInfo);
                            ARemoteObjConfig.DBInfo = m_TmpDBInfo;

                        }

                        m_DBInfo = ARemoteObjConfig.DBInfo;
                    }                
                }
                else
                {
                    m_DBInfo = ARemoteObjConfig.AppConfigManager.DBInfo;
                }

                // Every non-customer result leaves with an empty ConnectionString. On non-client
                // nodes the object cleared is the one held in the static cache, so the cached
                // entry loses its connection string too.
                if (m_DBInfo != null) m_DBInfo.ConnectionString = string.Empty;
            }
            return m_DBInfo;        
        }

        /// <summary>
        /// 取用户标识(登录账号)
        /// </summary>
        /// <param name="AUserInfo"></param>
        /// <returns></returns>
        public virtual String GetUserCatalogID(IUserInfo AUserInfo)
        {
           // GetBrandPath wraps this ID in braces to name the user's data directory.
           String m_MacAddressString = CUserLicensesManager.GetUserCatalogID(AUserInfo.LoginName);
           return m_MacAddressString;
        }

        /// <summary>
        /// 取零件库文件全路径
        /// </summary>
        /// <param name="ABrandID"></param>
        /// <returns></returns>
        protected virtual String GetBrandPath(String ABrandID)
        {
            String m_BrandPath = String.Empty;

            IUserInfo m_UserInfo = null;

            // A LoginUser is replaced by the remote user from UserManager and other kinds are used
            // directly. With no local user, an empty string is returned and no directory is
            // created.
            IUserInfo m_TmpUser = FindLocalUserInfo();
            if (m_TmpUser != null)
            {
                if (m_TmpUser.LocalUserKind == ELocalUserKind.LoginUser)
                {
                    m_UserInfo = UserManager.FindRemoteUser(m_SysConfigRole);
                }
                else
                {
                    m_UserInfo = m_TmpUser;
                }
            }

            if(m_UserInfo!=null)
            {
                String m_MacAddress = GetUserCatalogID(m_UserInfo);
                // Example: ID "ABC" and brand "B1" give <CommonApplicationData>\{ABC}\B1.dat. An
                // empty brand ID returns only the directory, which is how the schema methods use
                // it.
                m_MacAddress = "{" + m_MacAddress + "}";
                //修改路径
                m_BrandPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), m_MacAddress);
                if (!Directory.Exists(m_BrandPath))
                {
                    Directory.CreateDirectory(m_BrandPath);
                }
                
                if (!String.IsNullOrEmpty(ABrandID))
                {
                    m_BrandPath = Path.Combine(m_BrandPath, String.Format("{0}.{1}", ABrandID, "dat"));
                }
            }
            
            return m_BrandPath;
        }

        /// <summary>
        /// 当前零件库数据服务
        /// </summary>
        /// <returns></returns>
        public virtual IDataAccess GetDataSvc(String ABrandID, 
            ISysConfigRole ASysConfigRole,
            CRemoteObjectConfig ARemoteObjConfig, ref IErrorMsg AErrorObj)
        {
            IDataAccess m_DataSvc = null;

            // Once a brand is cached, its service is returned without looking at the role or
            // config arguments. A null result is never cached, so a failed lookup is retried on
            // the next call.
            if (m_DataSvcList.Contains(ABrandID))
            {
                m_DataSvc = (IDataAccess)m_DataSvcList[ABrandID];
            }
            else
            {
                //产品秀数据服务管理器
                if (CCommonOperation.SameText(ASysConfigRole.AppName, "ProductShow"))
                {
                    // The ProductShow manager needs only the role and brand ID; the platform
                    // manager also takes the config and an error object.
                    CYPSDataSvcManager m_CYDSDataSvcManger = new CYPSDataSvcManager(ASysConfigRole);
                    m_DataSvc = m_CYDSDataSvcManger.GetDataSvc(ABrandID);

                }
                else
                {
                    //数据服务管理器
                    CPlatformDataSvcManager m_PlatformDataSvcManager = new CPlatformDataSvcManager(m_SysConfigRole, ABrandID);
                    m_DataSvc = m_PlatformDataSvcManager.GetDataSvc(ABrandID, m_SysConfigRole, ARemoteObjConfig, ref m_ErrorObj);
                }

                if (m_DataSvc != null)
                {
                    if (!m_DataSvcList.Contains(ABrandID))
                    {
                        m_DataSvcList.Add(ABrandID, m_DataSvc);    
                    }
                }
            }
            return m_DataSvc;
        }

        /// <summary>
        /// 写库版本
        /// </summary>
        /// <param name="ABrandDataSet"></param>
        public void WriteBrandSchema(ExDataSet ABrandDataSet)
        {
            // With no user the path is empty, so the file is the bare "temp.sch" and its directory
            // is empty. CreateDirectory then throws, and the message goes to ErrorTransact.
            String m_BrandPath = GetBrandPath("");
            String m_FileFullName = Path.Combine(m_BrandPath,"temp.sch");
            String m_BrandDir = Path.GetDirectoryName(m_FileFullName);
            try
            {
                if (!Directory.Exists(m_BrandDir))
                {
                    Directory.CreateDirectory(m_BrandDir);
                }

                // The file is deleted first because OpenOrCreate does not truncate, so a longer
                // old schema would otherwise leave trailing bytes after the new data.
                if (File.Exists(m_FileFullName))
                {
                    File.Delete(m_FileFullName);
                }

                using (FileStream m_FileStream = new FileStream(m_FileFullName, System.IO.FileMode.OpenOrCreate, FileAccess.Write, FileShare.Write))
                {
                    // Vdata is the dataset's byte form; ReadBrandSchema restores it with
                    // ExDataSet.SetData.
                    Byte[] m_Bytes = ABrandDataSet.Vdata;
                    m_FileStream.Write(m_Bytes, 0, m_Bytes.Length);
                    m_FileStream.Flush();
                    m_FileStream.Close();
                }
            }
            catch (Exception e)
            {
                ErrorTransact(e.Message);
            }

        }

        /// <summary>
        /// 读库版本
        /// </summary>
        /// <returns></returns>
        public ExDataSet ReadBrandSchema()
        {
            ExDataSet m_DataSet = null;
            try
            {
                String m_BrandPath = GetBrandPath("");
                String m_FileFullName = Path.Combine(m_BrandPath, "temp.sch");
                String m_BrandDir = Path.GetDirectoryName(m_FileFullName);

                Byte[] m_Bytes;
                // With no saved file, a dataset holding only the empty T_Brand_Milestone table is
                // returned, so callers see the same table either way.
                if (File.Exists(m_FileFullName))
                {
                    using (FileStream m_FileStream = new FileStream(m_FileFullName, System.IO.FileMode.Open, FileAccess.Read, FileShare.Read))
                    {
                        m_Bytes = new Byte[m_FileStream.Length];
                        m_FileStream.Read(m_Bytes, 0, (Int32)m_FileStream.Length);
                        m_DataSet = ExDataSet.SetData(m_Bytes);
                        m_FileStream.Close();
                    }
                }
                else
                {
                    Hashtable m_BrandInfoList = new Hashtable();
                    m_DataSet = CreateRequestDataSet(ref m_BrandInfoList);
                }

                // Making m_brand_id the key lets rows be found by brand ID; a loaded dataset
                // without that table comes back unkeyed.
                if (m_DataSet.Tables["T_Brand_Milestone"] != null)
                {
                    SetPrimaryKey(m_DataSet.Tables["T_Brand_Milestone"], "m_brand_id");
                }
            }
            catch (Exception e)
            {
                ErrorTransact(e.Message);
            }

            // After an exception this returns whatever was built before it, possibly null.
            return m_DataSet;
        }


        /// <summary>
        /// Used by ReadBrandSchema when no schema file exists; the returned dataset has one table
        /// and no rows.
        /// </summary>
        internal ExDataSet CreateRequestDataSet(ref Hashtable ABrandInfoList)
        {
            ExDataSet m_Dataset = new ExDataSet();
            ExDataTable m_ExDataTable= CreateBrandVersion();

            m_Dataset.Tables.Add(m_ExDataTable);
            return m_Dataset;
        }
        /// <summary>
        /// Builds the table layout ReadBrandSchema expects: a string m_brand_id column and an Int64
        /// m_publish_version column.
        /// </summary>
        internal ExDataTable CreateBrandVersion()
        {
            ExDataTable m_ExDataTable = new ExDataTable();
            m_ExDataTable.Columns.Add("m_brand_id", typeof(String));            
            m_ExDataTable.Columns.Add("m_publish_version", typeof(Int64));
            m_ExDataTable.TableName = "T_Brand_Milestone";
            return m_ExDataTable;
        }

        /// <summary>
        /// 显示错误信息
        /// </summary>
        /// <param name="AErrorMessage"></param>
        protected override void ShowErrorMessage(string AErrorMessage)
        {
            // The box is modal, so the calling thread waits until the user closes it.
            MessageBox.Show(AErrorMessage, "错误", System.Windows.Forms.MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}
