/*
 * Runs maintenance work against an SQL Server host through an OLE DB data access object: stored
 * procedure calls with a database name, a file name and a flag, session checks through sp_who, a
 * database list, and a file listing on disk. Each database method loads the caller's system data
 * bytes into DataWrapSvc, reads the user name and password from it, and points the shared
 * m_DataSvc at the master catalog of the given host through InitDataSvc. It then runs the
 * procedure and judges the result by the first row's m_error column or by the returned rows.
 * Exceptions go to ErrorTransact, and the collected errors are written back into the system data,
 * which reaches the caller through the ref byte array. m_DataSvc is created on the first call and
 * reused with a new connection string by later calls on the same instance.
 */
using System;
using System.Collections.Generic;

using System.Data;
using System.Text;

using quaveTia.Common;
using quaveTia.Common.Data;

namespace quaveTia.Common.Services
{
    /// <summary>
    /// Database manager
    /// </summary>
    public class CDBManager : CBaseManager, quaveTia.Common.Interfaces.IDBManagerService, quaveTia.Common.Interfaces.IDBQueryService, IService
    {
        #region Public Member
        /// <summary>
        /// Database manager
        /// </summary>
        public CDBManager()
        {
            // Sets the inherited m_IsOutputLog flag to false for each new instance. Nothing else
            // is prepared here; the data access object is made later by InitDataSvc.
            m_IsOutputLog = false;
        }

        #region Private Memember
        /// <summary>
        /// The first call creates the data access object. Later calls reuse it and only replace the
        /// connection string and catalog. Pool sizes are fixed at 5 to 30, e.g. host "srv" and
        /// "master" give "Data Source=srv;Initial Catalog=master;...MinPoolSize=5;MaxPoolSize=30".
        /// </summary>
        private void InitDataSvc(string AHostName, string ADBName,string AUserName,string APassword, ref IErrorMsg AErrorObj)
        {
            // The CDBInfo describes the target for the data access object: an OLE DB provider, an
            // SQL Server 2000 identifier and name, the host, the catalog, the credentials and the
            // pool sizes.
            CDBInfo dbinfo = new CDBInfo();
            dbinfo.DBName = ADBName;
            dbinfo.OleProvider = "SQLOLEDB.1";
            dbinfo.DBMSID = EDatabaseName.MSSQLServer2000;
            dbinfo.DBMSName = "MSSQL2000";
            dbinfo.HostName = AHostName;
            dbinfo.UserName = AUserName;
            dbinfo.PassWord = APassword;
            dbinfo.MaxPoolSize = 30;
            dbinfo.MinPoolSize = 5;

            // Placeholders {0} to {5} take host, catalog, user, password, minimum pool size and
            // maximum pool size in that order. They are read back from dbinfo, so the string
            // always matches the fields set above. Persist Security Info=False is the OLE DB
            // keyword that keeps the password from being read back from an open connection.
            string connStr = "Provider=SQLOLEDB.1;Data Source={0};Initial Catalog={1};User ID={2};Password={3};MinPoolSize={4};MaxPoolSize={5};Persist Security Info=False";
            string tmpConnstr;

            tmpConnstr = string.Format(connStr, dbinfo.HostName, dbinfo.DBName, dbinfo.UserName, dbinfo.PassWord, dbinfo.MinPoolSize, dbinfo.MaxPoolSize);
            dbinfo.ConnectionString = tmpConnstr;
            if (m_DataSvc == null)
            {
                // The app name comes from the inherited m_SysConfigRole. Errors raised while
                // building the object go into AErrorObj, which each caller passes as its local
                // tmpErrObj.
                m_DataSvc = new SQLDataAccess(m_SysConfigRole.AppName,dbinfo,true,ref AErrorObj, m_HelperContainer);
            }
            else
            {
                // On reuse, only the connection string and the catalog change, so the other
                // CDBInfo fields reach the object only through this string.
                m_DataSvc.ConnectionString = dbinfo.ConnectionString;
                m_DataSvc.Catalog = ADBName;
            }
        }



        #endregion


        #region IDBManagerService 成员

        /// <summary>
        /// Backs up ADBName on AHostName into ABackupFileName and returns true when the procedure
        /// reports m_error 0. ASysData is both input, for the credentials, and output, for the
        /// errors.
        /// </summary>
        public bool BackupDB(string AHostName, string ADBName, string ABackupFileName, ref byte[] ASysData)
        {
            bool retBool = false;

            // tmpErrObj collects errors from InitDataSvc, from the procedure call and from any
            // caught exception, and is handed to DataWrapSvc in finally.
            IErrorMsg tmpErrObj = base.GetErrorObj(ref m_ErrorObj);

            // SystemData must be set first, because the user name and password below are read from
            // it.
            base.DataWrapSvc.SystemData = ASysData;
            try
            {
                string userName = base.DataWrapSvc.ToString("UserName");
                string pwd = base.DataWrapSvc.ToString("Password");
                // Connects to master rather than to the target database, because the target is the
                // one being backed up.
                InitDataSvc(AHostName, "master", userName, pwd, ref tmpErrObj);

                // The using block disposes accessObj when the block ends, whether the call returns
                // or throws. The calls inside go through m_DataSvc.
                using (IDataAccess accessObj = DataSvc)
                {
                    // With no file name given, the name is ADBName followed directly by the
                    // timestamp and then .data. The time part uses hyphens because colons are not
                    // allowed in Windows file names.
                    if (string.IsNullOrEmpty(ABackupFileName))
                    {
                        ABackupFileName = ADBName + System.DateTime.Now.ToString("yyyy-MM-dd HH-mm-ss") + ".data";
                    }

                    string m_SPName = "proc_DBMaintenance";
                    IDataParameter[] paras = null;
                    IDataParameter para = null;

                    // Creates exactly three parameter slots, which the lines below fill by index
                    // with a name, a type and a value.
                    m_DataSvc.CreateDBParameters(3, out paras);

                    para = paras[0];
                    para.ParameterName = "@database_name";
                    para.DbType = DbType.String;
                    para.Value = ADBName;

                    para = paras[1];
                    para.ParameterName = "@backup_filename";
                    para.DbType = DbType.String;
                    para.Value = ABackupFileName;

                    para = paras[2];
                    para.DbType = DbType.Int16;
                    para.ParameterName = "@flag";
                    // The same procedure performs both operations. BackupDB passes 0 and RestoreDB
                    // passes 1.
                    para.Value = 0;

                    System.Data.DataTable m_SPResultTable = null;

                    // Success requires at least one result row whose first m_error value is 0. An
                    // empty result counts as failure.
                    if (m_DataSvc.GetDataTable_SP(m_SPName, out m_SPResultTable, ref tmpErrObj, paras) > 0 && m_SPResultTable != null && m_SPResultTable.Rows.Count > 0)
                    {
                        retBool = ExConvert.ToInt32(m_SPResultTable.Rows[0]["m_error"]) == 0;
                    }
                }
            }
            catch (Exception e)
            {
                // The exception is not rethrown. ErrorTransact records it in tmpErrObj, and the
                // method returns whatever retBool holds, which is false unless it was set before
                // the failure.
                ErrorTransact(e, ref tmpErrObj);
            }
            finally
            {

                // Runs on success and on failure alike: errors go into the system data, the local
                // error object is cleared, and the refreshed data is returned through ASysData.
                DataWrapSvc.AddError(tmpErrObj);
                m_ErrorManager.ClearAllError(ref tmpErrObj);

                ASysData = DataWrapSvc.SystemData;
            }

            return retBool;
        }

        /// <summary>
        /// Restores ADBName from ABackupFileName through the same procedure as BackupDB with flag
        /// 1, after ending the sessions that use the database. Unlike BackupDB, no default file
        /// name is supplied, so ABackupFileName goes to the procedure as given.
        /// </summary>
        public bool RestoreDB(string AHostName, string ADBName, string ABackupFileName, ref byte[] ASysData)
        {
            bool retBool = false;

            IErrorMsg tmpErrObj = base.GetErrorObj(ref m_ErrorObj);

             base.DataWrapSvc.SystemData = ASysData;

            try
            {

                string userName = base.DataWrapSvc.ToString("UserName");
                 string pwd = base.DataWrapSvc.ToString("Password");
                // Connecting to master keeps this session's own dbname different from ADBName,
                // unless ADBName is master itself, so the kill loop below does not match the
                // connection it runs on.
                InitDataSvc(AHostName, "master", userName, pwd, ref tmpErrObj);

                using (IDataAccess accessObj = DataSvc)
                {
                    // SQL Server cannot restore a database while other sessions use it. Every
                    // session that sp_who lists under this database is killed first. The name
                    // match is exact and case-sensitive.
                    string m_SPName = "sp_who";
                    IDataParameter[] paras = null;
                    IDataParameter para = null;


                    System.Data.DataTable m_SPResultTable = null;

                    if (m_DataSvc.GetDataTable_SP(m_SPName, out m_SPResultTable, ref tmpErrObj, paras) > 0 && m_SPResultTable != null && m_SPResultTable.Rows.Count > 0)
                    {
                        foreach (DataRow row in m_SPResultTable.Rows)
                        {
                            string tmpDb = row["dbname"].ToString();
                            if (string.Equals(tmpDb, ADBName))
                            {
                                long tsqlspid = ExConvert.ToInt64(row["spid"]);
                                // The spid is converted to a number before formatting, so the
                                // statement only ever contains "kill" and digits.
                                m_SPName = string.Format("kill {0}", tsqlspid.ToString());
                                long retcnt = 0;
                                // The row count that Execute returns in retcnt is not read.
                                m_DataSvc.Execute(m_SPName, out retcnt, ref tmpErrObj, paras);
                            }

                        }
                    }

                    m_SPName = "proc_DBMaintenance";

                    // Parameters are created only after the kill loop, so the sp_who call and the
                    // kill statements run with a null parameter list.
                    m_DataSvc.CreateDBParameters(3, out paras);

                    para = paras[0];
                    para.ParameterName = "@database_name";
                    para.DbType = DbType.String;
                    para.Value = ADBName;

                    para = paras[1];
                    para.ParameterName = "@backup_filename";
                    para.DbType = DbType.String;
                    para.Value = ABackupFileName;

                    para = paras[2];
                    para.DbType = DbType.Int16;
                    para.ParameterName = "@flag";
                    para.Value = 1;

                    m_SPResultTable = null;

                    if (m_DataSvc.GetDataTable_SP(m_SPName, out m_SPResultTable, ref tmpErrObj, paras) > 0 && m_SPResultTable != null && m_SPResultTable.Rows.Count > 0)
                    {
                        retBool = ExConvert.ToInt32(m_SPResultTable.Rows[0]["m_error"]) == 0;
                    }
                }
            }
            catch (Exception e)
            {
                ErrorTransact(e, ref tmpErrObj);
            }
            finally
            {

                 DataWrapSvc.AddError(tmpErrObj);
                m_ErrorManager.ClearAllError(ref tmpErrObj);

                ASysData = DataWrapSvc.SystemData;
            }

            return retBool;
        }

        /// <summary>
        /// Calls proc_ShrinkDB for ADBName with AShrinkFilename and flag 0, then reports success
        /// from the first row's m_error, as the backup methods do.
        /// </summary>
        public bool ShrinkDB(string AHostName, string ADBName, string AShrinkFilename, ref byte[] ASysData)
        {
            bool retBool = false;

            IErrorMsg tmpErrObj = base.GetErrorObj(ref m_ErrorObj);

            base.DataWrapSvc.SystemData = ASysData;
            try
            {
                string userName = base.DataWrapSvc.ToString("UserName");
                 string pwd = base.DataWrapSvc.ToString("Password");
                InitDataSvc(AHostName, "master", userName, pwd, ref tmpErrObj);

                using (IDataAccess accessObj = DataSvc)
                {
                    string m_SPName = "proc_ShrinkDB";
                    IDataParameter[] paras = null;
                    IDataParameter para = null;

                    System.Data.DataTable m_SPResultTable = null;

                    m_DataSvc.CreateDBParameters(3, out paras);

                    para = paras[0];
                    para.ParameterName = "@database_name";
                    para.DbType = DbType.String;
                    para.Value = ADBName;

                    para = paras[1];
                    para.ParameterName = "@shrink_filename";
                    para.DbType = DbType.String;
                    para.Value = AShrinkFilename;

                    para = paras[2];
                    para.DbType = DbType.Int16;
                    para.ParameterName = "@flag";
                    para.Value = 0;

                    m_SPResultTable = null;

                    // proc_ShrinkDB gets flag 0 here. ShrinkLog calls the same procedure with flag
                    // 1.
                    if (m_DataSvc.GetDataTable_SP(m_SPName, out m_SPResultTable, ref tmpErrObj, paras) > 0 && m_SPResultTable != null && m_SPResultTable.Rows.Count > 0)
                    {
                        retBool = ExConvert.ToInt32(m_SPResultTable.Rows[0]["m_error"]) == 0;
                    }
                }
            }
            catch (Exception e)
            {
                ErrorTransact(e, ref tmpErrObj);
            }
            finally
            {

                 DataWrapSvc.AddError(tmpErrObj);
                m_ErrorManager.ClearAllError(ref tmpErrObj);

                ASysData = DataWrapSvc.SystemData;
            }

            return retBool;
        }

        public bool ShrinkLog(string AHostName, string ADBName, string AShrinkFilename, ref byte[] ASysData)
        {
            bool retBool = false;

            IErrorMsg tmpErrObj = base.GetErrorObj(ref m_ErrorObj);

            base.DataWrapSvc.SystemData = ASysData;
            try
            {
                string userName = base.DataWrapSvc.ToString("UserName");
                string pwd = base.DataWrapSvc.ToString("Password");
                InitDataSvc(AHostName, "master", userName, pwd, ref tmpErrObj);

                using (IDataAccess accessObj = DataSvc)
                {
                    string m_SPName = "proc_ShrinkDB";
                    IDataParameter[] paras = null;
                    IDataParameter para = null;

                    System.Data.DataTable m_SPResultTable = null;

                    m_DataSvc.CreateDBParameters(3, out paras);

                    para = paras[0];
                    para.ParameterName = "@database_name";
                    para.DbType = DbType.String;
                    para.Value = ADBName;

                    para = paras[1];
                    para.ParameterName = "@shrink_filename";
                    para.DbType = DbType.String;
                    para.Value = AShrinkFilename;

                    para = paras[2];
                    para.DbType = DbType.Int16;
                    para.ParameterName = "@flag";
                    para.Value = 1;

                    m_SPResultTable = null;

                    if (m_DataSvc.GetDataTable_SP(m_SPName, out m_SPResultTable, ref tmpErrObj, paras) > 0 && m_SPResultTable != null && m_SPResultTable.Rows.Count > 0)
                    {
                        retBool = ExConvert.ToInt32(m_SPResultTable.Rows[0]["m_error"]) == 0;
                    }
                }
            }
            catch (Exception e)
            {
                ErrorTransact(e, ref tmpErrObj);
            }
            finally
            {

                 DataWrapSvc.AddError(tmpErrObj);
                m_ErrorManager.ClearAllError(ref tmpErrObj);

                ASysData = DataWrapSvc.SystemData;
            }

            return retBool;
        }

        /// <summary>
        /// Returns true when sp_who lists at least one session whose dbname is ADBName. It returns
        /// false when the call fails or the result has no rows.
        /// </summary>
        public bool CheckUser(string AHostName, string ADBName, ref byte[] ASysData)
        {
            bool retBool = false;

            IErrorMsg tmpErrObj = base.GetErrorObj(ref m_ErrorObj);

            base.DataWrapSvc.SystemData = ASysData;
            try
            {
                string userName = base.DataWrapSvc.ToString("UserName");
                 string pwd = base.DataWrapSvc.ToString("Password");
                // Connects to master so that this session is not listed under ADBName.
                InitDataSvc(AHostName, "master", userName, pwd, ref tmpErrObj);

                using (IDataAccess accessObj = DataSvc)
                {
                    string m_SPName = "sp_who";
                    IDataParameter[] paras = null;


                    System.Data.DataTable m_SPResultTable = null;

                    // Returns true when any row of sp_who has a dbname exactly equal to ADBName.
                    // The builder is emptied after each row so the names do not run together.
                    if (m_DataSvc.GetDataTable_SP(m_SPName, out m_SPResultTable, ref tmpErrObj, paras) > 0 && m_SPResultTable != null && m_SPResultTable.Rows.Count > 0)
                    {
                        StringBuilder strBld = new StringBuilder();
                        foreach (DataRow row in m_SPResultTable.Rows)
                        {
                            strBld.Append(row["dbname"].ToString());
                            if (string.Equals(strBld.ToString(), ADBName))
                            {
                                // The loop does not stop at the first match, and later rows cannot
                                // set retBool back to false.
                                retBool = true;
                            }
                            strBld.Remove(0, strBld.Length);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                ErrorTransact(e, ref tmpErrObj);
            }
            finally
            {

                 DataWrapSvc.AddError(tmpErrObj);
                m_ErrorManager.ClearAllError(ref tmpErrObj);

                ASysData = DataWrapSvc.SystemData;
            }

            return retBool;
        }



        /// <summary>
        /// Lists the files in a folder named by ADBName below the application folder as a table of
        /// folder path and file name, and returns that table's Vdata bytes. No database connection
        /// is made. A rejected name or an I/O failure is caught and leaves the result null.
        /// </summary>
        public byte[] QueryBackupFile(string ADBName, ref byte[] ASysData)
        {
            byte[] retData = null;
            IErrorMsg tmpErrObj = base.GetErrorObj(ref m_ErrorObj);

            // BeginTransactSystemData takes the place of setting DataWrapSvc.SystemData directly.
            // It is paired with EndTransactSystemData in finally, which receives the collected
            // errors.
            base.BeginTransactSystemData(ASysData);

            try
            {
                // m_path holds the folder and m_name holds the file name without its extension.
                ExDataTable result = new ExDataTable();
                result.Columns.Add("m_path", typeof(string));
                result.Columns.Add("m_name", typeof(string));

                // ADBName names a folder below the application folder. With base "C:\app\",
                // "Sales" resolves to "C:\app\Sales" and passes, while "..\Other" resolves to
                // "C:\Other" and is rejected.
                string baseDir = System.IO.Path.GetFullPath(AppDomain.CurrentDomain.BaseDirectory);
                // The trailing separator keeps a sibling folder such as C:\appX from passing the
                // prefix test against C:\app.
                string basePrefix = baseDir.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()) ? baseDir : baseDir + System.IO.Path.DirectorySeparatorChar;
                string path = System.IO.Path.GetFullPath(AppDomain.CurrentDomain.BaseDirectory + "\\" + ADBName);
                // The second test also admits a name that resolves to the application folder
                // itself.
                if (!path.StartsWith(basePrefix, StringComparison.OrdinalIgnoreCase)
                    && !string.Equals(path + System.IO.Path.DirectorySeparatorChar, basePrefix, StringComparison.OrdinalIgnoreCase))
                {
                    throw new ArgumentException("The database name does not denote a folder below the application folder.", "ADBName");
                }
                if (!System.IO.Directory.Exists(path))
                {
                    // A missing folder is created, so the first query for a database returns an
                    // empty table instead of failing.
                    System.IO.Directory.CreateDirectory(path);
                }
                // Lists files only, not subfolders. Names lose their extension, so "a.bak" and
                // "a.trn" both appear as "a".
                string[] fileNameArr = System.IO.Directory.GetFiles(path);
                foreach (string strFileName in fileNameArr)
                {
                    // For C:\app\Sales\a.bak, the row holds C:\app\Sales and a.
                    result.Rows.Add(System.IO.Path.GetDirectoryName(strFileName), System.IO.Path.GetFileNameWithoutExtension(strFileName));
                }

                // Accepting the added rows leaves them Unchanged before Vdata is read.
                result.AcceptChanges();

                retData = result.Vdata;
            }
            catch (Exception e)
            {
                ErrorTransact(e, ref tmpErrObj);
            }
            finally
            {
                base.EndTransactSystemData(tmpErrObj);
            }
            return retData;
        }

        /// <summary>
        /// Lists the databases on AHostName through the system procedure sp_databases, adds the
        /// host name to each row, and returns the table as Vdata bytes. ASysData receives the value
        /// returned by EndTransactSystemData.
        /// </summary>
        public byte[] QueryDBList(string AHostName, ref byte[] ASysData)
        {
            byte[] retData = null;
            IErrorMsg tmpErrObj = base.GetErrorObj(ref m_ErrorObj);

            base.BeginTransactSystemData(ASysData);

             try
            {
                string userName = base.DataWrapSvc.ToString("UserName");
                string pwd = base.DataWrapSvc.ToString("Password");
                InitDataSvc(AHostName, "master", userName, pwd, ref tmpErrObj);

                using (IDataAccess accessObj = DataSvc)
                {
                    string m_SPName = "sp_databases";
                    IDataParameter[] paras = null;
                    // Because out arguments must match their parameter type exactly, reading the
                    // result as an ExDataTable uses a different GetDataTable_SP signature from the
                    // DataTable one in the other methods.
                    ExDataTable m_SPResultTable = null;

                    if (m_DataSvc.GetDataTable_SP(m_SPName, out m_SPResultTable, ref tmpErrObj, paras) > 0 && m_SPResultTable != null && m_SPResultTable.Rows.Count > 0)
                    {
                        // Every row is tagged with the host it came from. When the server returns
                        // no databases, retData stays null.
                        m_SPResultTable.Columns.Add("host_name", typeof(string));
                        foreach (DataRow row in m_SPResultTable.Rows)
                        {
                            row["host_name"] = AHostName;
                        }

                        m_SPResultTable.AcceptChanges();

                        retData = m_SPResultTable.Vdata;
                    }
                }
            }
            catch (Exception e)
            {
                ErrorTransact(e, ref tmpErrObj);
            }
            finally
            {
                ASysData = base.EndTransactSystemData(tmpErrObj);
            }
            return retData;
        }

        #endregion

        /// <summary>
        /// Explicit IService implementation that forwards to the base class's Nothing and returns
        /// its value.
        /// </summary>
        int IService.Nothing()
        {
            return base.Nothing();
        }

        #endregion
    }
}
