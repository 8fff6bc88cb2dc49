/*
 * Lists the database's user tables that a filter table marks as published, and packs each one's
 * schema for data sync. GetTableList loads the filter table into m_PublishTable through
 * GetFilterTable, which keys it by table name. It then reads the user tables from sysobjects and
 * keeps only those for which CheckTableName finds a row with a true publish flag. The result is a
 * serialized request table of names, with the serialized schema set attached as its SchemaInfo
 * property.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using quaveTia.Common;
using quaveTia.Common.Data;
using Albelia.PartPlatform.Common;

namespace Albelia.PartPlatform.Services
{
    public class CBaseDataSyncController : CBaseDBManager
    {
        /// <summary>
        /// Column names of the filter table: a row ID, the table name, and the flag that marks a
        /// table as published.
        /// </summary>
        internal class PublishTable
        {
            internal static String RID = "m_rid";
            internal static String Name = "m_tablename";
            internal static String IsPublish = "m_is_publish";
        }

        private DataTable m_PublishTable = null;
        /// <summary>
        /// GetFilterTable loads the filter table only while this is false.
        /// </summary>
        private bool m_IsLoaded = false;

        public CBaseDataSyncController()
            : base()
        {
        }

        private void CreatePublishSchema()
        {
            // GetDataTable can leave m_PublishTable null. In that case an empty table with the
            // three filter columns is built, CheckTableName finds nothing, and every table is left
            // out.
            if (m_PublishTable == null)
            {
                m_PublishTable = new DataTable();

                m_PublishTable.Columns.Add(PublishTable.RID, typeof(Int64));
                m_PublishTable.Columns.Add(PublishTable.Name, typeof(String));
                m_PublishTable.Columns.Add(PublishTable.IsPublish, typeof(Boolean));
            }

            // The name column becomes the primary key in both cases, which Rows.Find in
            // CheckTableName needs. A loaded filter table with repeated names makes this
            // assignment throw.
            DataColumn[] cols = new DataColumn[1];
            cols[0] = m_PublishTable.Columns[PublishTable.Name];

            m_PublishTable.PrimaryKey = cols;
        }

        public virtual byte[] GetTableList(string AFilterTableName)
        {
            byte[] returndata = null;

            ExDataSet esResult = new ExDataSet();
            ExDataTable SchemaTable = base.GetSyncRequestTable();

            m_ErrorManager.ClearAllError(ref m_ErrorObj);

            GetFilterTable(AFilterTableName);

            // Reads SQL Server's sysobjects for user tables (xtype 'U'), leaving out dtproperties.
            String SQL = @"select name from sysobjects where xtype='U' and name<>'dtproperties'";
            IDataParameter[] parameters = null;

            DataTable dt = null;
            long v_i = m_ErrorObj.IsOK ? DataSvc.GetDataTable(SQL, ref dt, ref m_ErrorObj, parameters) : -1;
            // A failed query, of the filter table or of the table list, returns null with its error
            // kept. A query with no rows returns the empty request table without a SchemaInfo
            // property.
            if (v_i > 0)
            {
                if ((dt != null) && (dt.Rows.Count > 0))
                {
                    foreach (DataRow drTable in dt.Rows)
                    {
                        String TableName = drTable["name"].ToString();

                        if (CheckTableName(TableName))
                        {
                            //SchemaTable
                            DataRow drSchema = SchemaTable.NewRow();
                            drSchema[TDataRequestTableField.Name] = TableName;
                            SchemaTable.Rows.Add(drSchema);

                            //SchemaInfo
                            ExDataTable SchemaInfo = null;
                            // A table whose schema read fails still keeps its name row in
                            // SchemaTable, but adds nothing to esResult.
                            bool IsSuccess = DataSvc.GetSpecifyTableSchemaInfo(TableName, out SchemaInfo, ref m_ErrorObj);
                            if (IsSuccess)
                            {
                                esResult.Tables.Add(SchemaInfo);
                            }
                        }
                    }

                    SchemaTable.AcceptChanges();
                    SchemaTable.AddProperty("SchemaInfo", esResult.Vdata);
                }

                returndata = SchemaTable.Vdata;
            }

            return returndata;
        }

        protected void GetFilterTable(string AFilterTableName)
        {
            //when select table is exist
            if (m_IsLoaded == false)
            {
                // The caller's table name is placed into the SQL text, and the one-element
                // parameter array is passed along with it.
                String strSql = string.Format(@"select * from {0}", AFilterTableName);

                IDataParameter[] parameters = null;
                this.DataSvc.CreateDBParameters(1, out parameters);

                this.DataSvc.GetDataTable(strSql, ref m_PublishTable, ref m_ErrorObj, parameters);

                CreatePublishSchema();
            }
        }

        protected bool CheckTableName(string ATableName)
        {
            bool result = false;
            // Lookup is by primary key under the DataTable's CaseSensitive setting. A name absent
            // from the filter table yields false, and so does a row whose publish flag converts to
            // false.
            DataRow drTable = m_PublishTable.Rows.Find(ATableName);

            if (drTable != null)
            {
                result = ExConvert.ToBoolean(drTable[PublishTable.IsPublish]);
            }
            return result;
        }
    }
}
