/*
 * Keeps a per-instance in-memory table of data access objects keyed by application name, catalog,
 * AppDomain id and managed thread id, so a thread looks up its own registered object for each app
 * and catalog pair. CreateDataSvc builds an Access or SQL data access object, calls StopService on
 * it, stamps AppName and Catalog and registers it through Add. GetDataSvc and Remove find an entry
 * only from the domain and thread that added it. CreatePrivateDataSvc builds the same way but
 * never registers the result. Table access in Add, Remove and GetDataSvc is serialized by a static
 * lock shared by all instances.
 */
using System;
using System.Data;
using System.Threading;

namespace quaveTia.Services
{
    public class CServerDataSvcManager : quaveTia.Common.CBaseManager, quaveTia.Common.IDataSvcManager
    {
        /// <summary>
        /// Static, so one lock covers every instance even though each instance has its own table.
        /// </summary>
        private static readonly object m_Object = new object();
        private quaveTia.Common.Data.ExDataTable m_DataSvcTable;

        public CServerDataSvcManager()
        {
            // The table and its key must exist before any Add, GetDataSvc or Remove call.
            CreateSchema();
        }

        private void CreateSchema()
        {
            m_DataSvcTable = new quaveTia.Common.Data.ExDataTable("T_DataSvc");
            m_DataSvcTable.Columns.Add("m_rid", typeof(long));
            m_DataSvcTable.Columns.Add("m_app_name", typeof(string));
            m_DataSvcTable.Columns.Add("m_catalog", typeof(string));
            m_DataSvcTable.Columns.Add("m_domain_id", typeof(Int32));
            m_DataSvcTable.Columns.Add("m_thread_id", typeof(Int32));
            m_DataSvcTable.Columns.Add("m_connectionstring", typeof(string));
            m_DataSvcTable.Columns.Add("m_object", typeof(object));
            m_DataSvcTable.Columns.Add("m_idle", typeof(bool));

            // Composite key: the same app and catalog pair may appear once per domain and thread;
            // m_rid and the other columns are not part of it.
            DataColumn[] v_PrimaryKey = new DataColumn[4];
            v_PrimaryKey[0] = m_DataSvcTable.Columns["m_app_name"];
            v_PrimaryKey[1] = m_DataSvcTable.Columns["m_catalog"];
            v_PrimaryKey[2] = m_DataSvcTable.Columns["m_domain_id"];
            v_PrimaryKey[3] = m_DataSvcTable.Columns["m_thread_id"];
            m_DataSvcTable.PrimaryKey = v_PrimaryKey;
        }

        public quaveTia.Common.IDataAccess CreateDataSvc(string AAppName, string ACatalog, string AConnectionString, quaveTia.Common.EDatabaseName ACurrDataBase, bool AIsReadOnly, ref quaveTia.Common.IErrorMsg AErrorObj)
        {
            quaveTia.Common.IDataAccess v_Tmp = null;
            //建立数据库访问对象
            try
            {
                // Access gets its own implementation; every other EDatabaseName value goes to
                // SQLDataAccess.
                if (ACurrDataBase == quaveTia.Common.EDatabaseName.Access)
                {
                    v_Tmp = new quaveTia.Common.Data.AccessDataAccess(AAppName, ACatalog, AConnectionString, ACurrDataBase, AIsReadOnly, ref AErrorObj, m_HelperContainer);
                }
                else
                {
                    v_Tmp = new quaveTia.Common.Data.SQLDataAccess(AAppName, ACatalog, AConnectionString, ACurrDataBase, AIsReadOnly, ref AErrorObj, m_HelperContainer);
                }
                // StopService runs only if construction reported no error, and an error it reports
                // blocks registration.
                if (AErrorObj.IsOK) v_Tmp.StopService(ref AErrorObj);
                if (AErrorObj.IsOK)
                {
                    v_Tmp.AppName = AAppName;
                    v_Tmp.Catalog = ACatalog;
                    // Registers under the calling thread's key; a second create for the same app
                    // and catalog on the same thread breaks the primary key inside Add and is
                    // reported through AErrorObj.
                    Add(v_Tmp, ref AErrorObj);
                }
                else
                {
                    // On failure the object is still returned but not registered, so GetDataSvc
                    // will not find it.
                    ErrorTransact(AErrorObj);
                }
            }
            catch (Exception E)
            {
                // If a constructor threw, v_Tmp is still null and null is returned.
                ErrorTransact(E);
            }
            return v_Tmp;
        }

        public void Add(quaveTia.Common.IDataAccess ADataSvc, ref quaveTia.Common.IErrorMsg AErrorObj)
        {
            lock (m_Object)
            try
            {
                DataRow v_Row = m_DataSvcTable.NewRow();
                // The row id comes from the table's GetNewID for m_rid; it is not part of the
                // lookup key.
                v_Row["m_rid"] = m_DataSvcTable.GetNewID("m_rid");
                v_Row["m_app_name"] = ADataSvc.AppName;
                v_Row["m_catalog"] = ADataSvc.Catalog;
                // Domain and thread ids are taken from the caller, so Add must run on the thread
                // that will later look the object up or remove it.
                v_Row["m_domain_id"] = AppDomain.CurrentDomain.Id;
                v_Row["m_thread_id"] = Thread.CurrentThread.ManagedThreadId;
                v_Row["m_connectionstring"] = ADataSvc.ConnectionString;
                v_Row["m_object"] = ADataSvc;
                v_Row["m_idle"] = true;
                m_DataSvcTable.Rows.Add(v_Row);
                // Commits the new row so the table holds no pending changes.
                m_DataSvcTable.AcceptChanges();
            }
            catch (Exception E)
            {
                ErrorTransact(E, ref AErrorObj);
            }
        }

        public void Remove(quaveTia.Common.IDataAccess ADataSvc, ref quaveTia.Common.IErrorMsg AErrorObj)
        {
            lock (m_Object)
            try
            {
                //设置主键值进行查找
                DataRow v_RowHandle = m_DataSvcTable.Rows.Find(new object[] {ADataSvc.AppName,
                                                                             ADataSvc.Catalog,
                                                                             AppDomain.CurrentDomain.Id,
                                                                             Thread.CurrentThread.ManagedThreadId});
                // No matching row is not an error: nothing is disposed and AErrorObj is left as it
                // was.
                if (v_RowHandle != null)
                {
                    // The object stored under the key is the one disposed, which may be a
                    // different instance from ADataSvc if both share AppName and Catalog.
                    quaveTia.Common.IDataAccess v_DataAccess = (quaveTia.Common.IDataAccess)v_RowHandle["m_object"];
                    v_DataAccess.Dispose();
                    // Runs after Dispose; if Dispose throws, the row stays in the table and the
                    // exception is reported.
                    m_DataSvcTable.Rows.Remove(v_RowHandle);
                }
            }
            catch (Exception E)
            {
                ErrorTransact(E, ref AErrorObj);
            }
        }

        public quaveTia.Common.IDataAccess GetDataSvc(string AAppName, string ACatalog, ref quaveTia.Common.IErrorMsg AErrorObj)
        {
            quaveTia.Common.IDataAccess v_DataAccess = null;
            lock (m_Object)
            try
            {
                DataRow v_RowHandle = m_DataSvcTable.Rows.Find(new object[] {AAppName,
                                                                             ACatalog,
                                                                             AppDomain.CurrentDomain.Id,
                                                                             Thread.CurrentThread.ManagedThreadId});
                // Null is returned when this thread in this domain has nothing registered for the
                // pair.
                if (v_RowHandle != null)
                {
                    v_DataAccess = (quaveTia.Common.IDataAccess)v_RowHandle["m_object"];
                }
            }
            catch (Exception E)
            {
                ErrorTransact(E, ref AErrorObj);
            }
            return v_DataAccess;
        }

        /// <summary>
        /// 创建私有的线程DataService
        /// </summary>
        public quaveTia.Common.IDataAccess CreatePrivateDataSvc(string AAppName, string ACatalog, string AConnectionString, quaveTia.Common.EDatabaseName ACurrDataBase, bool AIsReadOnly, ref quaveTia.Common.IErrorMsg AErrorObj)
        {
            quaveTia.Common.IDataAccess v_Tmp = null;
            //建立数据库访问对象
            try
            {
                if (ACurrDataBase == quaveTia.Common.EDatabaseName.Access)
                {
                    v_Tmp = new quaveTia.Common.Data.AccessDataAccess(AAppName, ACatalog, AConnectionString, ACurrDataBase, AIsReadOnly, ref AErrorObj, m_HelperContainer);
                }
                else
                {
                    v_Tmp = new quaveTia.Common.Data.SQLDataAccess(AAppName, ACatalog, AConnectionString, ACurrDataBase, AIsReadOnly, ref AErrorObj, m_HelperContainer);
                }
                // Unlike CreateDataSvc, the result is never added to the table, so GetDataSvc and
                // Remove cannot reach it and the caller alone must dispose it.
                if (AErrorObj.IsOK) v_Tmp.StopService(ref AErrorObj);
                if (AErrorObj.IsOK)
                {
                    v_Tmp.AppName = AAppName;
                    v_Tmp.Catalog = ACatalog;
                }
                else
                {
                    ErrorTransact(AErrorObj);
                }
            }
            catch (Exception E)
            {
                ErrorTransact(E);
            }
            return v_Tmp;
        }
    }
}
