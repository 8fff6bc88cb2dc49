/*
 * Keeps the client's local list of published databases in a byte file, and creates and checks
 * target databases. The list table is either read from the publish data file or built empty on
 * first load. It is then cached behind m_IsLoaded, and WritePublishData writes it back by
 * replacing the file whole. GetDataSvc picks an Access or SQL data access object by DBMSID.
 * Server-level checks and creation go through GetMasterDB, a copy of the connection aimed at
 * master, after which CreateDB runs CreateUser on the new database. One progress dialog is kept in
 * a static field, so the steps of a long task report to the same window.
 */
using System;
using System.IO;

using quaveTia.Common;
using System.Windows.Forms;
using quaveTia.Common.Data;

namespace TalbeRex
{
    public class CBaseClientDataManager : quaveTia.Client.Common.CBaseClientManager
    {
        #region 构造函数
        public CBaseClientDataManager()
        {
        }
        /// <summary>
        /// Creates the helper container only when none exists yet, so one that is already set is
        /// kept; then stores the role.
        /// </summary>
        public CBaseClientDataManager(ISysConfigRole ASysConfigRole)
        {
            if (m_HelperContainer == null)
            {
                m_HelperContainer = new CHelperContainer();
            }
            m_SysConfigRole = ASysConfigRole;
        }
        #endregion
        #region 成员属性
        /// <summary>
        /// Rows are keyed by database name and brand together, so the same database can appear once
        /// for each brand.
        /// </summary>
        protected quaveTia.Common.Data.ExDataTable m_PublishTable;//发布库列表
        #endregion

        /// <summary>
        /// Static, so every instance of every subclass reports to the same dialog while it stays
        /// shown.
        /// </summary>
        private static quaveTia.Client.Common.IViewNotify s_ViewNotify;

        /// <summary>
        /// The progress dialog that is shown, so that later messages and the end of the task reach
        /// it; a new one when none is shown.
        /// </summary>
        protected quaveTia.Client.Common.IViewNotify GetViewNotify()
        {
            if (s_ViewNotify == null || !s_ViewNotify.IsShowed)
            {
                s_ViewNotify = quaveTia.Client.Common.CProgressDlgManager.GetProcessDlg(false);
            }
            return s_ViewNotify;
        }

        #region 发布文件
        /// <summary>
        /// 创建发布表
        /// </summary>
        protected void CreatePublishTable()
        {
            if (m_PublishTable == null)
            {
                m_PublishTable = new quaveTia.Common.Data.ExDataTable();
                // SN comes first, and LoadDataFile adds it again to tables read from files that
                // lack it.
                m_PublishTable.Columns.Add(TPublishTable.SN, typeof(System.Int64));
                m_PublishTable.Columns.Add(TPublishTable.DBName, typeof(string));
                m_PublishTable.Columns.Add(TPublishTable.DBDisplayName, typeof(string));
                m_PublishTable.Columns.Add(TPublishTable.BrandID, typeof(string));
                m_PublishTable.Columns.Add(TPublishTable.BrandName, typeof(string));
                
                m_PublishTable.Columns.Add(TPublishTable.Data, typeof(Byte[]));
                m_PublishTable.Columns.Add(TPublishTable.RequestData, typeof(Byte[]));
                m_PublishTable.Columns.Add(TPublishTable.Version, typeof(int));
                m_PublishTable.Columns.Add(TPublishTable.Size, typeof(System.Int64));
                m_PublishTable.Columns.Add(TPublishTable.CreateDate, typeof(System.DateTime));
                // Two-column key: DataRowCollection.Find on this table must be given both a
                // database name and a brand ID.
                SetPrimaryKey(m_PublishTable, TPublishTable.DBName, TPublishTable.BrandID);
            }
        }
        #endregion

        #region
        /// <summary>
        /// A null DBInfo gives null. Access gets an AccessDataAccess, and every other DBMSID,
        /// including unknown ones, gets a SQLDataAccess.
        /// </summary>
        protected IDataAccess GetDataSvc(CDBInfo ADBInfo)
        {
            IDataAccess svc = null;
            if (ADBInfo != null)
            {
                switch (ADBInfo.DBMSID)
                {
                    case EDatabaseName.Access:
                        svc = new AccessDataAccess(ADBInfo, m_HelperContainer);
                        break;
                    default:
                        svc = new SQLDataAccess(ADBInfo, m_HelperContainer);
                        break;
                }
            }

            return svc;
        }

        /// <summary>
        /// Copies host, provider, DBMS type and credentials and points the copy at "master".
        /// Server-wide checks and creation then run without connecting to the target database
        /// itself. Every other field keeps its CDBInfo default.
        /// </summary>
        internal IDataAccess GetMasterDB(CDBInfo ADBInfo)
        {
            IDataAccess helper = null;
            CDBInfo masterDBInfo = new CDBInfo();
            masterDBInfo.HostName = ADBInfo.HostName;
            masterDBInfo.DBName = "master";
            masterDBInfo.DBMSID = ADBInfo.DBMSID;
            masterDBInfo.OleProvider = ADBInfo.OleProvider;
            masterDBInfo.UserName = ADBInfo.UserName;
            masterDBInfo.PassWord = ADBInfo.PassWord;
            helper = GetDataSvc(masterDBInfo);
            return helper;
        }
        #endregion

        #region DBMS操作
        /// <summary>
        /// Access databases are checked by file name on their own connection; every other DBMS is
        /// checked by database name through the master connection.
        /// </summary>
        public bool DBIsExists(CDBInfo ADBInfo)
        {
            bool result = false;
            IDataAccess helper = null;
            if (ADBInfo.DBMSID == EDatabaseName.Access)
            {
                helper = new AccessDataAccess(ADBInfo, m_HelperContainer);
                result = helper.CheckDataBase(ADBInfo.FileName);
            }
            else
            {
                helper = GetMasterDB(ADBInfo);
                result = helper.CheckDataBase(ADBInfo.DBName);
            }
            return result;
        }

        /// <summary>
        /// Returns true only when the database exists or was created and, for non-Access databases,
        /// CreateUser also succeeded; a failed create skips CreateUser.
        /// </summary>
        public bool CreateDB(CDBInfo ADBInfo)
        {
            bool result = false;
            IDataAccess helper = null;
            string dbname = string.Empty;
            if (ADBInfo.DBMSID == EDatabaseName.Access)
            {
                helper = new AccessDataAccess(ADBInfo, m_HelperContainer);
                dbname = ADBInfo.FileName;
            }
            else
            {
                helper = GetMasterDB(ADBInfo);
                dbname = ADBInfo.DBName;
            }
            result = helper.CheckDataBaseAndCreate(dbname);
            if (result && ADBInfo.DBMSID != EDatabaseName.Access)
            {
                result = CreateUser(ADBInfo);
            }
            return result;
        }

        /// <summary>
        /// Runs on a connection to the target database itself, not master, so the access grant and
        /// db_owner membership apply to that database. The login is added only when it is not
        /// already present. Success means Execute returned a count above zero.
        /// </summary>
        internal bool CreateUser(CDBInfo ADBInfo)
        {
            bool result = false;
            long iRecords = 0;
            IDataAccess helper = GetDataSvc(ADBInfo);
            string sqlcmd = @"--1首先使用sp_addlogin添加登录 
            IF not exists(select name from master.dbo.syslogins where name='appdba')
            exec sp_addlogin 'appdba','<password>'
            --2然后向该用户授予访问某数据库的权限
            exec sp_grantdbaccess 'appdba'
            --3赋予数据库用户“dba”权限
            exec sp_addrolemember 'db_owner', 'appdba'";
            result = helper.Execute(sqlcmd, out iRecords) > 0;
            return result;
        }
        #endregion

        #region 数据文件操作
        /// <summary>
        /// Thin wrapper that passes the type and server URL on to GetServiceObject.
        /// </summary>
        internal object GetRemoteService(Type AType, string AServerURL)
        {
            return GetServiceObject(AType, AServerURL);
        }

        /// <summary>
        /// Clears the cached flag first, so the next LoadDataFile reads the file again instead of
        /// returning the table already held.
        /// </summary>
        internal quaveTia.Common.Data.ExDataTable ReLoadDataFile()
        {
            m_IsLoaded = false;
            return LoadDataFile();
        }

        /// <summary>
        /// 加载本地数据文件
        /// </summary>
        internal quaveTia.Common.Data.ExDataTable LoadDataFile()
        {
            return LoadDataFile(CInnerCommonUnit.GetPublishDataFilePath());
        }

        /// <summary>
        /// 加载本地数据文件
        /// <param name="ADataFilePath">数据文件名</param>
        /// </summary>
        internal quaveTia.Common.Data.ExDataTable LoadDataFile(string ADataFilePath)
        {
            // Once loaded, later calls return the cached table whatever path they pass, until
            // ReLoadDataFile clears the flag.
            if (!m_IsLoaded)
            {
                string FileName = ADataFilePath;
                if (System.IO.File.Exists(FileName))
                {
                    using (FileStream fs = new FileStream(FileName, FileMode.Open, FileAccess.Read, FileShare.Read))
                    {
                        Byte[] data = new Byte[fs.Length];
                        // The whole file is read into one buffer sized by the stream length and
                        // deserialized by ExDataTable.SetData, which replaces any table held
                        // before.
                        fs.Read(data, 0, (int)fs.Length);
                        m_PublishTable = quaveTia.Common.Data.ExDataTable.SetData(data);
                        // Files saved without an SN column get one added, so callers can rely on
                        // it being present.
                        if (!m_PublishTable.Columns.Contains(TPublishTable.SN))
                        {
                            m_PublishTable.Columns.Add(TPublishTable.SN, typeof(System.Int64));
                        }
                        SetPrimaryKey(m_PublishTable, TPublishTable.DBName, TPublishTable.BrandID);
                        fs.Close();
                    }
                }
                else
                {
                    CreatePublishTable();
                    // WritePublishData writes the publish file: a missing named file leaves it as it is
                    if (FileName == CInnerCommonUnit.GetPublishDataFilePath())
                        WritePublishData(m_PublishTable.Vdata);
                }
                // Set on both branches, so a missing file also counts as loaded and the empty
                // table is cached.
                m_IsLoaded = true;
            }
            return m_PublishTable;
        }

        /// <summary>
        /// 把数据写入本地文件
        /// </summary>
        /// <param name="AData">要写入的数据</param>
        protected virtual void WritePublishData(Byte[] AData)
        {
            // Always targets the publish data file path. The folder is created if needed, and any
            // old file is deleted before the bytes are written.
            string FileName = CInnerCommonUnit.GetPublishDataFilePath();
            string filepath = System.IO.Path.GetDirectoryName(FileName);
            if (!System.IO.Directory.Exists(filepath))
            {
                System.IO.Directory.CreateDirectory(filepath);
            }
            if (System.IO.File.Exists(FileName))
            {
                System.IO.File.Delete(FileName);
            }
            using (FileStream fs = new FileStream(FileName, FileMode.Create, FileAccess.Write, FileShare.Write))
            {
                fs.Write(AData, 0, AData.Length);
                fs.Flush();
                fs.Close();
            }
        }

        /// <summary>
        /// Same write steps as the overload above, but to a named file beside the publish data
        /// file.
        /// </summary>
        protected virtual void WritePublishData(Byte[] AData, string AOutFileName)
        {
            string FileName = CInnerCommonUnit.GetPublishDataFilePath();
            string filepath = System.IO.Path.GetDirectoryName(FileName);
            // Example: AOutFileName "BrandA" gives "BrandA.rallezo" in the publish file's folder. An
            // existing file with that name is replaced.
            FileName = System.IO.Path.Combine(filepath, string.Format("{0}.rallezo", AOutFileName));
            if (!System.IO.Directory.Exists(filepath))
            {
                System.IO.Directory.CreateDirectory(filepath);
            }
            if (System.IO.File.Exists(FileName))
            {
                System.IO.File.Delete(FileName);
            }
            using (FileStream fs = new FileStream(FileName, FileMode.Create, FileAccess.Write, FileShare.Write))
            {
                fs.Write(AData, 0, AData.Length);
                fs.Flush();
                fs.Close();
            }
        }
        #endregion

        #region Publish table struct
        /// <summary>
        /// Name constants for the business-data and system-data publish tables and their data.
        /// </summary>
        protected struct TBizDataPublishTable
        {
            public const string TableName = "T_BizDataPublish";
            public const string DataName = "BizData";
        }
        protected struct TSysDataPublishTable
        {
            public const string TableName = "T_SysDataPublish";
            public const string DataName = "SysData";
        }
        #endregion
    }
}
