/*
 * Writes the rows of a received table into the local table of the same name, one statement per
 * row. The primary key column is named by the table's PK property, and its value is always written
 * to m_sync_id. Rows whose record state column holds 1 are deleted by m_sync_id. For any other
 * row, IsNew chooses between an insert and an update. Processing stops at the first statement that
 * affects no rows.
 */
using quaveTia.Common;
using quaveTia.Common.Data;
using quaveTia.Common.Services;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Text;
using Albelia.PartPlatform.Common.Interfaces;

namespace Albelia.BizPlatform.Services
{
	public class CCustomPriceSubscribeController : CPriceSubscribeControllerV2, Albelia.PartPlatform.Common.Interfaces.ICustomPriceSubscribeService, Albelia.PartPlatform.Common.Interfaces.IBaseSubscribeService, quaveTia.Common.IService
	{
		public CCustomPriceSubscribeController()
		{
		}

		/// <summary>
		/// Returns the result of the last statement run, so an empty table returns false. A failed
		/// row leaves the rows before it already written.
		/// </summary>
		protected override bool UpdateSpecifityTable(ExDataTable ATable, ref byte[] ARequestTableData)
		{
			bool result = false;
			long syncId = 0L;
			IErrorMsg errorObj = base.GetErrorObj(ref this.m_ErrorObj);
			StringBuilder fieldBuilder = new StringBuilder();
			StringBuilder valueBuilder = new StringBuilder();
			IDataParameter[] dataParameterArray = null;
			List<IDataParameter> dataParameters = new List<IDataParameter>();
			string sql = string.Empty;
			string pkColumnName = string.Empty;
			if (ATable.FindProperty("PK"))
			{
				byte[] dataPropertyValue = ATable.GetDataPropertyValue("PK");
				// The PK property holds the key column name as bytes.
				pkColumnName = StringHelper.ToString(dataPropertyValue);
			}
			for (int i = 0; i < ATable.Rows.Count; i++)
			{
				dataParameters.Clear();
				DataRow item = ATable.Rows[i];
				syncId = ExConvert.ToInt64(item[pkColumnName]);
				fieldBuilder.Remove(0, fieldBuilder.Length);
				valueBuilder.Remove(0, valueBuilder.Length);
				int recState = 0;
				// When the table has no record state column, recState stays 0 and every row is
				// inserted or updated.
				if (ATable.Columns.Contains(GlobalNameDef.RecStateColName))
				{
					recState = ExConvert.ToInt32(item[GlobalNameDef.RecStateColName]);
				}
				if (recState != 1)
				{
					// isNew picks the statement for the whole row: "column = ?" pairs for an
					// update, or a column list plus a "?" list for an insert.
					bool isNew = this.IsNew(ATable.TableName, syncId);
					for (int j = 0; j < ATable.Columns.Count; j++)
					{
						string columnName = ATable.Columns[j].ColumnName;
						if (!isNew)
						{
							// For an existing row the key column becomes "m_sync_id = ?". Its
							// parameter gets no DbType, unlike the other columns.
							if (CCommonOperation.StringEquals(columnName, pkColumnName))
							{
								fieldBuilder.Append(string.Format("{0} = ?", "m_sync_id"));
								IDataParameter keyParameter = new OleDbParameter();
								dataParameters.Add(keyParameter);
								keyParameter.Value = item[pkColumnName];
								// A comma follows every column except the last. Example: columns
								// (id, name, price) with PK id on an existing row give "m_sync_id
								// = ?,name = ?,price = ?".
								if (j < ATable.Columns.Count - 1)
								{
									fieldBuilder.Append(",");
									valueBuilder.Append(",");
								}
							}
							else
							{
								fieldBuilder.Append(string.Format("{0} = ?", columnName));
								IDataParameter valueParameter = new OleDbParameter();
								dataParameters.Add(valueParameter);
								valueParameter.DbType = CCommonOperation.GetDBParamType(ATable.Columns[j].DataType);
								// Parameters are added in column order, so they match the
								// placeholders in the SET or VALUES list one to one.
								valueParameter.Value = item[j];
								if (j < ATable.Columns.Count - 1)
								{
									fieldBuilder.Append(",");
									valueBuilder.Append(",");
								}
							}
						}
						else if (CCommonOperation.StringEquals(columnName, pkColumnName))
						{
							fieldBuilder.Append("m_sync_id");
							IDataParameter keyParameter = new OleDbParameter()
							{
								DbType = CCommonOperation.GetDBParamType(ATable.Columns[j].DataType),
								Value = item[pkColumnName]
							};
							dataParameters.Add(keyParameter);
							valueBuilder.Append("?");
							if (j < ATable.Columns.Count - 1)
							{
								fieldBuilder.Append(",");
								valueBuilder.Append(",");
							}
						}
						else
						{
							fieldBuilder.Append(columnName);
							IDataParameter valueParameter = new OleDbParameter();
							dataParameters.Add(valueParameter);
							valueParameter.DbType = CCommonOperation.GetDBParamType(ATable.Columns[j].DataType);
							valueParameter.Value = item[j];
							valueBuilder.Append("?");
							if (j < ATable.Columns.Count - 1)
							{
								fieldBuilder.Append(",");
								valueBuilder.Append(",");
							}
						}
					}
					if (!isNew)
					{
						// The WHERE placeholder comes after all SET placeholders, so its syncId
						// parameter must be added last. The example row then has parameters [id,
						// name, price, syncId].
						sql = string.Format("update {0} set {1} where m_sync_id = ? ", ATable.TableName, fieldBuilder.ToString());
						IDataParameter syncIdParameter = new OleDbParameter()
						{
							Value = syncId
						};
						dataParameters.Add(syncIdParameter);
					}
					else
					{
						sql = string.Format("insert into {0}({1}) values({2}) ", ATable.TableName, fieldBuilder.ToString(), valueBuilder.ToString());
					}
					long affectedRows = 0L;
					// A statement that affects zero rows counts as failure and ends the loop,
					// leaving any later rows unapplied.
					result = this.DataSvc.Execute(sql, out affectedRows, ref this.m_ErrorObj, dataParameters.ToArray()) > 0L;
					if (!result)
					{
						break;
					}
				}
				else
				{
					// Only m_sync_id is needed to delete; the other columns of the row are
					// ignored.
					sql = string.Format("delete from {0}  where {1} = ? ", ATable.TableName, "m_sync_id");
					this.DataSvc.CreateDBParameters(1, out dataParameterArray);
					dataParameterArray[0].Value = syncId;
					long affectedRows = 0L;
					result = this.DataSvc.Execute(sql, out affectedRows, ref errorObj, dataParameterArray) > 0L;
					if (!result)
					{
						break;
					}
				}
			}
			return result;
		}
	}
}
