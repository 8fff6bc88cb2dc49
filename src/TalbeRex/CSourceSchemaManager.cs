/*
 * Captures the schema of a source database and stores it as a versioned entry in the publish data.
 * The constructor keeps the connection info and loads the publish table. SaveSchemaInfo gets
 * schema data and the user table list from the data access object chosen by GetDataSvc. It then
 * updates or inserts the row keyed by the catalog name, raising the version by one on each save,
 * and writes the whole table back through WritePublishData.
 */
using System;
using System.Text;
using quaveTia.Common;
using quaveTia.Common.Data;
using System.Data;
using System.Xml;
using System.IO;
using TalbeRex.Manager;

namespace TalbeRex
{
    public class CSourceSchemaManager : CBaseSchemaManager
    {
        /// <summary>
        /// Created lazily on the first GetDataSvc call and reused after that.
        /// </summary>
        private IDataAccess m_Svc;
        private ExDataTable m_DBInfoTable;
        private CDBInfo m_DBInfo;
        private ExDataTable m_DBTable;
        private ExDataSet m_SchemaDataSet;

        public CSourceSchemaManager(CDBInfo ADBInfo)
        {
            m_DBInfo = ADBInfo;
            m_SchemaDataSet = new ExDataSet();
            m_DBTable = LoadDataFile();
        }

        private IDataAccess GetDataSvc()
        {
            // Only SQLServer and Access produce an access object. Any other DBMSID, or a null
            // m_DBInfo, leaves m_Svc null, and callers then raise the "database does not exist"
            // message.
            if (m_Svc == null && m_DBInfo !=null)
            {
                switch (m_DBInfo.DBMSID)
                {
                    case EDatabaseName.SQLServer:
                        m_Svc = new SQLDataAccess(m_DBInfo, m_HelperContainer);
                        break;
                    case EDatabaseName.Access:
                        m_Svc = new AccessDataAccess(m_DBInfo, m_HelperContainer);
                        break;
                    
                }
            }
            return m_Svc;
        }

        /// <summary>
        /// Builds the two-column table (DBName text, Info bytes) on the first call. Later calls
        /// clear its rows, and every call returns that same instance.
        /// </summary>
        private ExDataTable GetDBInfoTableSchema()
        {
            ExDataTable TableDB = null;
            if (m_DBInfoTable == null)
            {
                m_DBInfoTable = new ExDataTable();
                m_DBInfoTable.Columns.Add("DBName", typeof(string));
                m_DBInfoTable.Columns.Add("Info", typeof(byte[]));
            }
            else
            {
                m_DBInfoTable.Clear();
            }

            TableDB = m_DBInfoTable;

            return TableDB;
        }

        /// <summary>
        /// Reads the SourceDBInfo node of config\DBManager.Config under the application base
        /// directory. Nothing happens when the file is absent.
        /// </summary>
        private void ReadConfig()
        {
            XmlDocument doc = new XmlDocument();
            string FilePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "config\\DBManager.Config");

            if (File.Exists(FilePath))
            {
                doc.Load(FilePath);

                //读取数据库连接信息
                int ID = 0;
                string attriVal = string.Empty;
                XmlNode node = GetNode(doc, "SourceDBInfo");

                if (node.Attributes.Count > 0)
                {
                    CDBInfo info = new CDBInfo();

                    attriVal = node.Attributes["ID"].Value;
                    int.TryParse(attriVal, out ID);
                    info.DBInfoID = ID;

                    if (node.Attributes["DBMSID"].Value != null)
                    {
                        // The DBMSID text must match a member name of EDatabaseName; for example,
                        // "Access" resolves to EDatabaseName.Access.
                        attriVal = node.Attributes["DBMSID"].Value;
                        System.Reflection.FieldInfo fieldInfo = typeof(EDatabaseName).GetField(attriVal);
                        // For a static field such as an enum member, GetValue ignores the object
                        // passed to it.
                        info.DBMSID = (EDatabaseName)fieldInfo.GetValue(info.DBMSID);                        
                    }

                    if (node.Attributes["DBMSName"].Value != null)
                    {
                        info.DBMSName = node.Attributes["DBMSName"].Value;
                    }

                    if (node.Attributes["DBName"].Value != null)
                    {
                        info.DBName = node.Attributes["DBName"].Value;
                    }

                    if (node.Attributes["ConnectionString"].Value != null)
                    {
                        info.ConnectionString = node.Attributes["ConnectionString"].Value;
                    }
                }
            }
        }

        private ExDataSet GetSchemaInfo()
        {
            ExDataSet SchemaData = null;

            IDataAccess dataSvc = this.GetDataSvc();
            
            if (dataSvc != null)
            {
                // GetDbInfo fills SchemaData and reports problems through m_ErrorObj.
                dataSvc.GetDbInfo(out SchemaData, ref this.m_ErrorObj);
            }
            else
            {
                this.m_ErrorManager.RaiseException("数据库不存在！");
            }

            return SchemaData;
        }

        public bool SaveSchemaInfo()
        {
            // Returns false when no schema data could be read, and true once the publish table has
            // been written.
            bool IsOk = false;

            ExDataSet SchemaData = null;
            SchemaData = this.GetSchemaInfo();
            if (SchemaData == null)
            {
                return IsOk;
            }

            ExDataTable UserTableList = null;
            IDataAccess dataSvc = this.GetDataSvc();

            if (dataSvc != null)
            {
                byte[] CurrDbInfo;
                if (dataSvc.GetUserTables(out UserTableList, ref this.m_ErrorObj))
                {
                    UserTableList.TableName = "UserTableList";
                    // The list is added only when the set has no table of that name. The
                    // DataSource property below is set on UserTableList either way.
                    if (SchemaData.Tables.IndexOf("UserTableList") == -1)
                    {
                        SchemaData.Tables.Add(UserTableList);
                    }
                    // Stores the current database value as four bytes in the machine's byte order.
                    CurrDbInfo = BitConverter.GetBytes((int)dataSvc.CurrDataBase);

                    UserTableList.AddProperty("DataSource", CurrDbInfo);
                }
             
                // Taken after the user table list is added, so the stored bytes include it.
                byte[] Data = SchemaData.Vdata;
                int Version = 1;

                // Rows.Find searches by primary key, so m_DBTable must have a primary key that
                // holds the catalog name.
                DataRow curRow = this.m_DBTable.Rows.Find(dataSvc.Catalog);

                if (curRow == null)
                {
                    curRow = this.m_DBTable.NewRow();
                    curRow[TPublishTable.DBName] = dataSvc.Catalog;
                    this.m_DBTable.Rows.Add(curRow);
                }
                else
                {
                    // An existing entry moves up by one version; for example, a stored 3 becomes
                    // 4. A new entry keeps 1.
                    Version = ExConvert.ToInt32(curRow[TPublishTable.Version]);
                    Version++;
                }

                curRow[TPublishTable.DBName] = dataSvc.Catalog;
                curRow[TPublishTable.DBDisplayName] = dataSvc.Catalog;
                curRow[TPublishTable.Data] = Data;
                curRow[TPublishTable.Size] = Data.Length;                
                curRow[TPublishTable.Version] = Version;
                curRow[TPublishTable.CreateDate] = DateTime.Now;
                // Changes are accepted before Vdata is taken, so the written data holds the rows
                // as unchanged.
                this.m_DBTable.AcceptChanges();

                // The whole table is written, not only this row, so every other stored entry is
                // written again too.
                this.WritePublishData(this.m_DBTable.Vdata);
                IsOk = true;
            }
            else
            {
                this.m_ErrorManager.RaiseException("数据库不存在！");
            }

            return IsOk;
        }
    }
}
