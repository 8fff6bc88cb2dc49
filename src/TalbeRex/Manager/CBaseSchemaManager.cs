/*
 * Keeps the local schema publish table in a byte file and creates and checks databases, much as
 * CBaseClientDataManager does. Here the table is keyed on DBName alone and has no brand or
 * request-data columns. LoadDataFile reads the schema publish file once, or builds an empty table
 * and writes it out. The result is cached behind m_IsLoaded. GetDataSvc chooses Access or SQL data
 * access by DBMSID, and GetMasterDB gives a master-database connection for server checks and
 * creation.
 */
using System;
using System.Data;

using quaveTia.Common;
using quaveTia.Common.Data;
using System.IO;

namespace TalbeRex.Manager
{
    public class CBaseSchemaManager : quaveTia.Client.Common.CBaseClientManager
    {
        #region 成员属性
        /// <summary>
        /// Private, so subclasses reach the table only through LoadDataFile.
        /// </summary>
        private quaveTia.Common.Data.ExDataTable m_PublishTable;
        #endregion

        #region 构造函数
        public CBaseSchemaManager()
        {
        }
        #endregion

        /// <summary>
        /// Makes the named column the table's only primary key, so DataRowCollection.Find takes a
        /// single value.
        /// </summary>
        protected void SetPrimaryKey(System.Data.DataTable ATable, string KeyName)
        {
            DataColumn[] keys = new DataColumn[1];
            keys[0] = ATable.Columns[KeyName];
            ATable.PrimaryKey = keys;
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
                m_PublishTable.Columns.Add(TPublishTable.SN, typeof(System.Int64));
                m_PublishTable.Columns.Add(TPublishTable.DBName, typeof(string));
                m_PublishTable.Columns.Add(TPublishTable.DBDisplayName, typeof(string));
                m_PublishTable.Columns.Add(TPublishTable.Data, typeof(Byte[]));
                m_PublishTable.Columns.Add(TPublishTable.Version, typeof(int));
                m_PublishTable.Columns.Add(TPublishTable.Size, typeof(System.Int64));
                m_PublishTable.Columns.Add(TPublishTable.CreateDate, typeof(System.DateTime));
                // Keyed on DBName alone, which lets each database name appear only once.
                SetPrimaryKey(m_PublishTable, TPublishTable.DBName);
            }
        }

        /// <summary>
        /// 加载本地数据文件
        /// </summary>
        internal quaveTia.Common.Data.ExDataTable LoadDataFile()
        {
            return LoadDataFile(CInnerCommonUnit.GetPublishSchemaDataFilePath());
        }

        /// <summary>
        /// 加载本地数据文件
        /// <param name="AScheamDataFilePath">数据文件名</param>
        /// </summary>
        internal quaveTia.Common.Data.ExDataTable LoadDataFile(string AScheamDataFilePath)
        {
            // Later calls return the cached table whatever path they pass, because m_IsLoaded is
            // already set.
            if (!m_IsLoaded)
            {
                string FileName = AScheamDataFilePath;
                if (System.IO.File.Exists(FileName))
                {
                    using (FileStream fs = new FileStream(FileName, FileMode.Open, FileAccess.Read, FileShare.Read))
                    {
                        Byte[] data = new Byte[fs.Length];
                        fs.Read(data, 0, (int)fs.Length);
                        // Replaces the table with the one deserialized from the file bytes, then
                        // adds SN if that file lacks it.
                        m_PublishTable = quaveTia.Common.Data.ExDataTable.SetData(data);
                        if (!m_PublishTable.Columns.Contains(TPublishTable.SN))
                        {
                            m_PublishTable.Columns.Add(TPublishTable.SN, typeof(System.Int64));
                        }
                        SetPrimaryKey(m_PublishTable, TPublishTable.DBName);
                        fs.Close();
                    }
                }
                else
                {
                    // No file yet: start an empty table and, unless a publish file is already
                    // stored, write it out at once, so the next run loads a file.
                    CreatePublishTable();
                    // The check looks at the default schema file path, not the path passed in.
                    // When another path was given and the default file already exists, nothing is
                    // written.
                    if (!System.IO.File.Exists(CInnerCommonUnit.GetPublishSchemaDataFilePath()))
                    {
                        WritePublishData(m_PublishTable.Vdata);
                    }
                }
                // Set even when no file was read, so the empty table is cached for later calls.
                m_IsLoaded = true;
            }
            return m_PublishTable;
        }

        /// <summary>
        /// 把数据写入本地文件
        /// </summary>
        /// <param name="AData">要写入的数据</param>
        protected void WritePublishData(Byte[] AData)
        {
            // Always writes the schema publish file path. The folder is created when missing, and
            // any old file is deleted first.
            string FileName = CInnerCommonUnit.GetPublishSchemaDataFilePath();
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
        #endregion
                      
        #region DBMS操作
        /// <summary>
        /// Access is checked by file name on its own connection; every other DBMS is checked by
        /// database name through the master connection.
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
        /// True only when the database exists or was created and, for non-Access databases,
        /// CreateUser also succeeded.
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
        /// Runs on the target database's own connection, so the grant and role membership apply
        /// there. The login is added only when absent, and success means Execute returned a count
        /// above zero.
        /// </summary>
        internal bool CreateUser(CDBInfo ADBInfo)
        {
            bool result = false;
            long iRecords = 0;
            IDataAccess helper =GetDataSvc(ADBInfo);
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

        /// <summary>
        /// A copy that keeps host, DBMS type, provider and credentials but names "master", so
        /// checks and creation can run before the target database exists.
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

        /// <summary>
        /// A null DBInfo gives null. Access maps to AccessDataAccess, and every other DBMSID maps
        /// to SQLDataAccess.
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
        #endregion
    }
}
