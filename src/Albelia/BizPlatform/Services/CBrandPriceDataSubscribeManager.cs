/*
 * Fills in, for each table named in a serialized request table, the highest m_row_version stored
 * locally. If the request carries a SchemaInfo property, each table schema in it is checked first.
 * Tables whose schema has m_brand_id are filtered by the given brand, except T_Expert_Fact, which
 * takes the maximum over all rows, as do tables without that column. The updated request is
 * serialized back into the ref array.
 */
using quaveTia.Common;
using quaveTia.Common.Data;
using quaveTia.Common.Services;
using System.Data;

namespace Albelia.BizPlatform.Services
{
	public class CBrandPriceDataSubscribeManager : CDataSubscribeManager
	{
		public CBrandPriceDataSubscribeManager()
		{
		}

		public virtual void GetLocalTableLastTime(string ABrandID, CDBInfo ADBInfo, ref byte[] ARequestTableData)
		{
            object[] objArray = new object[] { ARequestTableData };
			if (CCommonOperation.CheckMethodParameters(objArray))
			{
				using (IDataAccess dataSvc = base.DataSvc)
				{
					ExDataTable exDataTable = new ExDataTable();
					exDataTable.Vdata = ARequestTableData;
					if (exDataTable.FindProperty("SchemaInfo"))
					{
						ExDataSet exDataSet = ExDataSet.SetData(exDataTable.GetDataPropertyValue("SchemaInfo"));
						foreach (ExDataTable syncTable in exDataSet.Tables)
						{
							base.DataSvc.CheckTableSchemaBySync(syncTable, ref this.m_ErrorObj);
						}
					}
					string sql = string.Empty;
					foreach (DataRow row in exDataTable.Rows)
					{
						string tableName = row[TDataRequestTableField.Name].ToString();
						ExDataTable tableSchema = null;
						base.DataSvc.GetSpecifyTableSchemaInfo(tableName, out tableSchema);
						IDataParameter[] dataParameterArray = null;
						// IsExistsBrand decides whether the max query gets a brand filter and one
						// parameter; when dataParameterArray stays null the query runs without
						// parameters.
						if (this.IsExistsBrand(tableSchema))
						{
							if (!CCommonOperation.SameText(tableName, "T_Expert_Fact"))
							{
								sql = string.Format("select max(m_row_version) as m_lasttime from {0} where (m_brand_id = ?)", tableName);
								base.DataSvc.CreateDBParameters(1, out dataParameterArray);
								dataParameterArray[0].Value = ABrandID;
							}
							else
							{
								sql = string.Format("select max(m_row_version) as m_lasttime from {0} ", tableName);
							}
						}
						else
						{
							sql = string.Format("select max(m_row_version) as m_lasttime from {0} ", tableName);
						}
						DataTable dataTable = null;
						// A table for which the query yields no rows is dropped from the request;
						// Delete only marks the row, and the AcceptChanges after the loop removes
						// it.
						if (base.DataSvc.GetDataTable(sql, ref dataTable, ref this.m_ErrorObj, dataParameterArray) <= (long)0)
						{
							row.Delete();
						}
						else
						{
							DataRow item = dataTable.Rows[0];
							row[TDataRequestTableField.LastRowVersion] = item["m_lasttime"];
							// Accepting each updated row leaves it unchanged, so only the deleted
							// rows are affected by the final AcceptChanges.
							row.AcceptChanges();
						}
					}
					exDataTable.AcceptChanges();
					ARequestTableData = exDataTable.Vdata;
				}
			}
		}

        /// <summary>
        /// Returns true when Rows.Find, which searches the table's primary key, finds a row keyed
        /// "m_brand_id"; Find needs a primary key on the table.
        /// </summary>
        public bool IsExistsBrand(DataTable ATable)
        {
            bool result = false;
            DataRow dataRow = ATable.Rows.Find("m_brand_id");
            if (dataRow != null)
            {
                result = true;
            }
            return result;
        }
    }
}
