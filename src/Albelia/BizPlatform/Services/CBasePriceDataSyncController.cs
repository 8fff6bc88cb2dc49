/*
 * Lists the database's user tables that a publish-filter table marks as published, along with each
 * listed table's schema, and returns them packed into a byte array. GetTableList calls
 * GetFilterTable first. GetFilterTable fills m_PublishTable from the named filter table, and
 * CreatePublishSchema keys that table by table name. CheckTableName then looks up each catalog
 * table by that key. m_PublishTable and m_ErrorObj are shared by these calls, so GetFilterTable
 * must run before CheckTableName.
 */
using System.Text.RegularExpressions;
using quaveTia.Common;
using System.Data;
using quaveTia.Common.Data;
using Albelia.BizPlatform.Services;
using Albelia.BizPlatform.Common;

namespace Albelia.BizPlatform.Services
{
    /// <summary>
    /// 接收品牌价格参数配置的下发
    /// </summary>
    public class CBasePriceDataSyncController : CBaseManager
    {
        /// <summary>
        /// 发布表信息
        /// </summary>
        private DataTable m_PublishTable;

        /// <summary>
        /// 是否加载过表
        /// </summary>
        private bool m_IsLoaded;

        /// <summary>
        /// 建立发布表结构
        /// </summary>
        private void CreatePublishSchema()
        {
            // Columns are only built when no table exists yet, so a table filled by the filter
            // query keeps the columns it was read with.
            if (m_PublishTable == null)
            {
                m_PublishTable = new DataTable();
                m_PublishTable.Columns.Add(PublishTable.RID, typeof(long));
                m_PublishTable.Columns.Add(PublishTable.Name, typeof(string));
                m_PublishTable.Columns.Add(PublishTable.IsPublish, typeof(bool));
            }
            // The key is set on every call, including on a loaded table, because CheckTableName's
            // Rows.Find depends on it. The name column must hold unique values, or DataTable
            // rejects the key.
            m_PublishTable.PrimaryKey = new DataColumn[] { m_PublishTable.Columns[PublishTable.Name] };
        }

        /// <summary>
        /// 获取品牌所有表清单
        /// </summary>
        /// <returns></returns>
        public virtual byte[] GetTableList(string AFilterTableName)
        {
            byte[] ReturnValue = null;
            ExDataSet Schema = new ExDataSet();
            ExDataTable TableList = base.GetSyncRequestTable();
            DataRow TableRow;

            // Errors are cleared before the filter load, so the IsOK check below reflects only
            // this call.
            m_ErrorManager.ClearAllError(ref m_ErrorObj);
            GetFilterTable(AFilterTableName);

            // Reads the SQL Server catalog for user tables (xtype 'U'), excluding dtproperties.
            string SQL = "select name from sysobjects where xtype='U' and name<>'dtproperties'";
            IDataParameter[] Parameters = null;
            DataTable Data = null;
            long Count = m_ErrorObj.IsOK ? DataSvc.GetDataTable(SQL, ref Data, ref m_ErrorObj, Parameters) : -1;
            // A count of zero or less, or a failed filter query (its error kept), returns null.
            if (Count > 0)
            {
                if (Data != null && Data.Rows.Count > 0)
                {
                    string TableName;
                    foreach (DataRow Table in Data.Rows)
                    {
                        TableName = Table["name"].ToString();
                        // A table missing from the filter, or present with publish set to false,
                        // gets neither a row nor a schema.
                        if (CheckTableName(TableName))
                        {
                            TableRow = TableList.NewRow();
                            TableRow[TDataRequestTableField.Name] = TableName;
                            TableList.Rows.Add(TableRow);
                            ExDataTable TableSchema = null;
                            // If the schema lookup fails, the table is still listed in TableList
                            // but has no entry in Schema.
                            if (DataSvc.GetSpecifyTableSchemaInfo(TableName, out TableSchema, ref m_ErrorObj))
                            {
                                Schema.Tables.Add(TableSchema);
                            }
                        }
                    }
                    TableList.AcceptChanges();
                    // The schema set is attached as a property of TableList, so the caller gets
                    // names and schemas in one byte array.
                    TableList.AddProperty("SchemaInfo", Schema.Vdata);
                }
                ReturnValue = TableList.Vdata;
            }
            return ReturnValue;
        }

        protected void GetFilterTable(string AFilterTableName)
        {
            if (!m_IsLoaded)
            {
                // A table name cannot be passed as a parameter, so this query only runs when
                // IsSafeTableName accepts the name.
                string SQL = string.Format("select * from {0}", AFilterTableName);
                IDataParameter[] Parameters = null;
                DataSvc.CreateDBParameters(1, out Parameters);
                if (IsSafeTableName(AFilterTableName))
                {
                    long Count = DataSvc.GetDataTable(SQL, ref m_PublishTable, ref m_ErrorObj, Parameters);
                }
                // After a rejected name or an empty read, m_PublishTable may still be null. This
                // call then creates an empty keyed table, and CheckTableName returns false for
                // every name.
                CreatePublishSchema();
            }
        }

        /// <summary>
        /// 检查表名只包含标识符字符
        /// </summary>
        private static bool IsSafeTableName(string ATableName)
        {
            // For example, "dbo.[T_Publish]" passes, "T Publish" fails at the space, and null or
            // "" returns false.
            return !string.IsNullOrEmpty(ATableName) && Regex.IsMatch(ATableName, @"^[\w\.\[\]]+$");
        }

        protected bool CheckTableName(string ATableName)
        {
            bool ReturnValue = false;
            DataRow Row = m_PublishTable.Rows.Find(ATableName);
            if (Row != null)
            {
                ReturnValue = ExConvert.ToBoolean(Row[PublishTable.IsPublish]);
            }
            return ReturnValue;
        }

        /// <summary>
        /// Column names that the filter table is expected to have; Name becomes the key and
        /// IsPublish is read per table.
        /// </summary>
        internal class PublishTable
        {
            internal static string RID = "m_rid"; 

            internal static string Name = "m_tablename";

            internal static string IsPublish = "m_is_publish";
        }
    }
}
