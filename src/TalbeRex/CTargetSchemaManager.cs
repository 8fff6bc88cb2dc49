/*
 * Loads the target database's connection settings from config\DBManager.Config and checks
 * published table schemas against a database. ReadConfig fills m_DBInfo from attributes of the
 * TargetDBInfo node; GetDbInfo reads the file again on every call. SyncSchemaInfo finds the source
 * database's row in the schema publish table loaded by the base class, then deserializes that
 * row's data into a data set. It asks the data access object built by GetSvc to check each listed
 * table's schema, and it logs every failure.
 */
using System;
using quaveTia.Common;
using System.IO;
using System.Xml;
using System.Windows;
using quaveTia.Common.Data;
using System.Reflection;
using TalbeRex.Manager;
using System.Data;

namespace TalbeRex
{
    public class CTargetSchemaManager : CBaseSchemaManager
    {
        private IDataAccess m_Svc;
        private CDBInfo m_DBInfo;//当前数据库连接信息
        public CTargetSchemaManager()
        {
            m_DBInfo = new CDBInfo();
            m_IsOutputLog = true;
            ReadConfig();
        }
        public CDBInfo GetDbInfo()
        {
            ReadConfig();
            return m_DBInfo;
        }

        /// <summary>
        /// 读取数据库配置信息
        /// </summary>
        private void ReadConfig()
        {
            // A missing config file leaves m_DBInfo unchanged. Attributes absent from the node
            // keep their earlier values, because each one is assigned only when it is present.
            XmlDocument xdom = new XmlDocument();
            string ConfigFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "config\\DBManager.Config");
            if (File.Exists(ConfigFile))
            {
                xdom.Load(ConfigFile);
                int iValue = 0;
                string svalue = string.Empty;
                XmlNode ANode = GetNode(xdom, "TargetDBInfo");
                if (ANode.Attributes.Count > 0)
                {
                    svalue = ANode.Attributes["ID"].Value;
                    // A non-numeric ID gives 0, since TryParse sets the out value to 0 on failure.
                    int.TryParse(svalue, out iValue);
                    m_DBInfo.DBInfoID = iValue;
                    if (ANode.Attributes["DBMSID"] != null)
                    {
                        svalue = ANode.Attributes["DBMSID"].Value;
                        // Looks up the enum member by name through reflection, e.g.
                        // DBMSID="Access" gives EDatabaseName.Access. A name that is not a member
                        // returns a null FieldInfo, and the GetValue call then throws. Because the
                        // field is static, the argument passed to GetValue is ignored.
                        FieldInfo field = typeof(EDatabaseName).GetField(svalue);
                        m_DBInfo.DBMSID = (EDatabaseName)field.GetValue(m_DBInfo.DBMSID);
                    }
                    if (ANode.Attributes["DBMSName"] != null)
                    {
                        m_DBInfo.DBMSName = ANode.Attributes["DBMSName"].Value;
                    }
                    if (ANode.Attributes["OleProvider"] != null)
                    {
                        m_DBInfo.OleProvider = ANode.Attributes["OleProvider"].Value;
                    }
                    if (ANode.Attributes["HostName"] != null)
                    {
                        m_DBInfo.HostName = ANode.Attributes["HostName"].Value;
                    }
                    if (ANode.Attributes["DBName"] != null)
                    {
                        m_DBInfo.DBName = ANode.Attributes["DBName"].Value;
                    }
                    if (ANode.Attributes["MaxPoolSize"] != null)
                    {
                        // int.Parse throws on a non-numeric pool size, unlike the TryParse used
                        // for ID.
                        m_DBInfo.MaxPoolSize = int.Parse(ANode.Attributes["MaxPoolSize"].Value);
                    }
                    if (ANode.Attributes["MinPoolSize"] != null)
                    {
                        m_DBInfo.MinPoolSize = int.Parse(ANode.Attributes["MinPoolSize"].Value);
                    }
                }
            }
        }
        #region
        private IDataAccess GetSvc(CDBInfo ADBInfo)
        {
            // Built once and reused; SyncSchemaInfo drops it when it is given another DBInfo. A
            // DBMSID other than these two leaves it null.
            if (m_Svc == null)
            {
                switch (ADBInfo.DBMSID)
                {
                    case EDatabaseName.Sqlserver:
                        m_Svc = new SQLDataAccess("", ADBInfo, false, ref m_ErrorObj, m_HelperContainer);
                        break;
                    case EDatabaseName.Access:
                        m_Svc = new AccessDataAccess("", ADBInfo.DBName, ADBInfo.ConnectionString, ADBInfo.DBMSID, false, ref m_ErrorObj, m_HelperContainer);
                        break;
                }
            }
            return m_Svc;
        }
        #endregion

        #region 检测结构相关
        /// <summary>
        /// Always returns true, so SyncSchemaInfo always goes on to check the tables.
        /// </summary>
        private bool CheckDB()
        {
            return true;
        }

        /// <summary>
        /// Returns false when ASourceDBName has no row in the publish table, or when any table
        /// fails its check. Find takes one value because the base class keys this table on DBName
        /// alone.
        /// </summary>
        public bool SyncSchemaInfo(CDBInfo Syncdbinfo, string ASourceDBName)
        {
            bool result = false;
            ExDataSet AData = null;
            AData = new ExDataSet();
            ExDataTable tablelistsource = LoadDataFile();
            DataRow row = tablelistsource.Rows.Find(ASourceDBName);
            if (row != null)
            {
                Byte[] data = quaveTia.Common.ExConvert.ToBytes(row[TPublishTable.Data]);
                AData.Vdata = data;
                if (m_DBInfo != Syncdbinfo)
                {
                    m_Svc = null;
                }
                m_DBInfo = Syncdbinfo;
                // The deserialized set holds a list of user tables under USER_TABLE_LIST, while
                // Tables[0] holds column definitions for all of the tables together.
                ExDataTable tablelist = (ExDataTable)AData.Tables[CLocalConfigManager.USER_TABLE_LIST];
                DataTable tableschema = AData.Tables[0];
                if (CheckDB())
                {
                    result = true;
                    // GetSvc stores the object in m_Svc, which the loop below calls.
                    IDataAccess Svc = GetSvc(m_DBInfo);
                    foreach (DataRow trow in tablelist.Rows)
                    {
                        //解析架构信息
                        string table_name = trow["table_name"].ToString();
                        // E.g. table_name Orders gives a filter that compares the
                        // SchemaTableFieldDefine.UserTableName column to 'Orders'. GetTable then
                        // fills the new table with only that table's schema rows from Tables[0].
                        string filter = string.Format("{0} = '{1}'", SchemaTableFieldDefine.UserTableName, table_name);
                        ExDataTable table = new ExDataTable();
                        table.GetTable(filter, tableschema);
                        table.TableName = table_name;
                        // Every per-table table gets the same DataSource property, taken from the
                        // table list.
                        Byte[] temp = tablelist.GetDataPropertyValue("DataSource");

                        table.AddProperty("DataSource", temp);
                        // The return value is false if any table fails its check. Each failure
                        // is logged and its errors cleared, so the next table starts with an empty
                        // error object.
                        if (!m_Svc.CheckTableSchema(table, ref m_ErrorObj))
                        {
                            result = false;
                            WriteErrorLog("表" + table_name + ":" + m_ErrorManager.GetErrorInfo(m_ErrorObj));
                            m_ErrorManager.ClearAllError(ref m_ErrorObj);
                        }
                    }
                }
            }
            
            return result;
        }
        #endregion
    }
}
