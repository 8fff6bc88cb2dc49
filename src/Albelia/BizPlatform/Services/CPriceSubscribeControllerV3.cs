/*
 * Takes price and statistics data published as serialized tables and writes it into the local
 * database. It also reports, per table, the highest m_row_version held locally, so the publisher
 * can send only newer rows. The GetPublishTableLastTime overloads fill a request table with those
 * versions. The ExecCommit overloads pass incoming data through UpdateLocalData and
 * UpdateLocalDataV1, which pair each table with its request row, check its schema, trim or clear
 * it as its table requires, and hand it to UpdateSpecifityTable. That method applies the rows in
 * ascending m_row_version order as insert, update or delete statements keyed on m_sync_id. All of
 * this shares the inherited DataSvc and m_ErrorObj, and several entry points dispose DataSvc when
 * they finish.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;

using quaveTia.Common;
using quaveTia.Common.Data;
using Albelia.PartPlatform.Common.Interfaces;
using Albelia.PartPlatform.Services;

namespace Albelia.BizPlatform.Services
{
	public class CPriceSubscribeControllerV3 : CBasePriceSubscribeController, Albelia.PartPlatform.Common.Interfaces.IPriceSubscribeService
	{
		/// <summary>
		/// Takes no setup of its own; the data service and error object it uses come from
		/// CBasePriceSubscribeController.
		/// </summary>
		public CPriceSubscribeControllerV3()
			: base()
		{
		}

		#region 提供给订阅模块操作的接口

		#region 同步时间戳相关操作
		/// <summary>
		/// Brand-scoped round trip: the caller's serialized request table is read back, its first
		/// row gets the local maximum row version, and the table is serialized into the same ref
		/// argument.
		/// </summary>
		private void SetLocalTableLastTime(string ABrandID, ref byte[] ARequestTableData)
		{
			// The request table arrives as bytes, so it is rebuilt here and written back below;
			// the caller sees the change only through the ref array.
			ExDataTable lvRequestTable = ExDataTable.SetData(ARequestTableData);
			this.CreateRequestTable(ABrandID, ref lvRequestTable);
			// If there is no table to serialize, the caller gets null instead of its original
			// bytes.
			if (lvRequestTable != null)
			{
				ARequestTableData = lvRequestTable.Vdata;
			}
			else
			{
				ARequestTableData = null;
			}
		}
		/// <summary>
		/// Unbranded variant: instead of reading the caller's bytes, it starts from the table
		/// returned by GetSyncRequestTable, adds a row for every user table, and overwrites the ref
		/// argument with the result.
		/// </summary>
		private void SetLocalTableLastTime(ref byte[] ARequestTableData)
		{
			ExDataTable lvRequestTable = this.GetSyncRequestTable();
			this.CreateRequestTable(ref lvRequestTable);
			if (lvRequestTable != null)
			{
				ARequestTableData = lvRequestTable.Vdata;
			}
			else
			{
				ARequestTableData = null;
			}
		}
		/// <summary>
		/// Appends one request row per user table in the local database, each holding the table
		/// name, its highest m_row_version and an Amount of 0. When GetUserTables yields nothing,
		/// ATable is left as it came in. ATable must be non-null whenever user tables exist,
		/// because NewRow is called on it.
		/// </summary>
		private void CreateRequestTable(ref ExDataTable ATable)
		{
			ExDataTable lvTables = null;
			DataSvc.GetUserTables(out lvTables);

			DataRow lvRow;
			if ((lvTables != null) && (lvTables.Rows.Count > 0))
			{
				string lvTableName;
				foreach (DataRow lvTableRow in lvTables.Rows)
				{
					lvTableName = lvTableRow["table_name"].ToString();
					lvRow = ATable.NewRow();
					lvRow[TDataRequestTableField.Name] = lvTableName;
					// GetMaxRowversion returns 0 for tables without an m_row_version column and
					// for the two statistics tables it excludes, so those rows ask for everything.
					lvRow[TDataRequestTableField.LastRowVersion] = this.GetMaxRowversion(lvTableName);
					lvRow[TDataRequestTableField.Amount] = 0;//表示记录数

					ATable.Rows.Add(lvRow);
				}
				// Marks the added rows as unchanged so the serialized table carries them as plain
				// data rather than pending additions.
				ATable.AcceptChanges();
			}
		}
		/// <summary>
		/// Only the first request row is filled in; any later rows keep whatever the caller sent. A
		/// null or empty table is left untouched.
		/// </summary>
		private void CreateRequestTable(string ABrandID, ref ExDataTable ATable)
		{
			if ((ATable != null) && (ATable.Rows.Count > 0))
			{
				DataRow lvRow = ATable.Rows[0];
				string lvTableName = lvRow[TDataRequestTableField.Name].ToString();

				// Rows named T_Model_MaterialColor or starting with "~" are passed through without
				// a version, so their request row is sent back exactly as received.
				if (!CCommonOperation.SameText(lvTableName, "T_Model_MaterialColor") &&
					!CCommonOperation.SameText(lvTableName.Substring(0, 1), "~"))
				{
					// Tables that IsWithoutBrandID reports as brand-free are measured over all
					// their rows; the others use the brand overload, which filters by m_brand_id
					// when the table has that column.
					if (CBrandDataSyncHelper.IsWithoutBrandID(lvTableName))
					{
						lvRow[TDataRequestTableField.LastRowVersion] = this.GetMaxRowversion(lvTableName);
					}
					else
					{
						lvRow[TDataRequestTableField.LastRowVersion] = this.GetMaxRowversion(ABrandID, lvTableName);
					}
					lvRow[TDataRequestTableField.Amount] = 0;//表示记录数
					// T_ColorPriceGrade is measured under its own name and then renamed in the
					// request row. For example, a request for T_ColorPriceGrade whose local
					// maximum is 42 goes back as T_Model_MaterialColor with LastRowVersion 42.
					if (CCommonOperation.SameText(lvTableName, "T_ColorPriceGrade"))
					{
						lvRow[TDataRequestTableField.Name] = "T_Model_MaterialColor";
					}

					// Commits the edited values so the row is serialized as unchanged.
					ATable.AcceptChanges();
				}

			}
		}
		#endregion

		#region 统计分析表操作
		/// <summary>
		/// Reads every row of T_DataSync_log and, when the select reports rows, lets
		/// TransactSyncLog add entries for user tables the log does not list yet.
		/// </summary>
		private DataTable GetSyncLog()
		{
			DataTable lvResult = null;
			string lvFilter = string.Format("");
			IDataParameter[] lvParams = null;
			DataTable lvATable = null;
			if (DataSvc.Select("T_DataSync_log", "*", lvFilter, out lvATable, lvParams) > 0)
			{
				this.TransactSyncLog(ref lvATable);
			}

			return lvResult;
		}
		/// <summary>
		/// Brings T_DataSync_log up to date with the user tables. Each table that has no log row
		/// and whose schema contains m_row_version gets a new log row, holding its current maximum
		/// version, both in the database and in ATable. Nothing happens when either table list is
		/// null or empty.
		/// </summary>
		private void TransactSyncLog(ref DataTable ATable)
		{
			ExDataTable lvTables = null;
			DataSvc.GetUserTables(out lvTables);

			if ((ATable != null) && (ATable.Rows.Count > 0) &&
				(lvTables != null) && (lvTables.Rows.Count > 0))
			{
				DataTable lvNewTable = ATable;
				string lvTableName;
				DataRow lvTableLogRow;
				ExDataTable lvTableSchema;
				DataRow lvTableSchemaRow;
				long lvRowVerion;
				// Keys the log table on m_table_name so Rows.Find below can look a table up by
				// name; without a primary key, Find throws.
				base.SetPrimaryKey(lvNewTable, new string[] { "m_table_name" });
				foreach (DataRow lvTableRow in lvTables.Rows)
				{
					lvTableName = lvTableRow["table_name"].ToString();
					lvTableLogRow = lvNewTable.Rows.Find(lvTableName);
					if (lvTableLogRow == null)
					{
						lvTableSchema = null;
						DataSvc.GetSpecifyTableSchemaInfo(lvTableName, out lvTableSchema);
						if (lvTableSchema != null)
						{
							lvTableSchemaRow = lvTableSchema.Rows.Find("m_row_version");
							// Tables without an m_row_version column are not logged at all, so
							// they never get a log row.
							if (lvTableSchemaRow != null)//存在最小版本号，才加进日志中
							{
								lvRowVerion = GetMaxRowversion(lvTableName);
								// The database row is inserted before the in-memory row is added,
								// so ATable mirrors what was written.
								this.InsertToSyncLog(lvTableName, lvRowVerion);

								lvTableLogRow = lvNewTable.NewRow();
								lvTableLogRow["m_table_name"] = lvTableName;
								lvTableLogRow["m_row_version"] = lvRowVerion;
								ATable.Rows.Add(lvTableLogRow);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Returns the highest m_row_version in the whole table, or 0 when the table has no such
		/// column or the select returns no row. For example, with stored versions 5, 9 and 12, the
		/// query "max(m_row_version) as m_lasttime" yields 12.
		/// </summary>
		private long GetMaxRowversion(string ATableName)
		{
			long lvResult = 0;
			//这两个表，没有统一的同步编号，故不允许下载
			if (CCommonOperation.SameText(ATableName, "T_StatSort") ||
				CCommonOperation.SameText(ATableName, "T_StatDetail"))
			{
				return lvResult;
			}

			// An empty filter with no parameters makes the select run over every row of the table.
			string lvFilter = "";
			IDataParameter[] lvParams = null;

			ExDataTable lvSchemaTable = null;
			// The schema table must come back non-null; IsExistsFields looks the column up in it
			// by name.
			DataSvc.GetSpecifyTableSchemaInfo(ATableName, out lvSchemaTable);
			if (IsExistsFields(lvSchemaTable, "m_row_version"))
			{
				string lvFields = string.Format(" max({0}) as m_lasttime", "m_row_version");
				DataTable lvTable = null;
				if ((DataSvc.Select(ATableName, lvFields, lvFilter, out lvTable, lvParams) > 0) && (lvTable != null) && (lvTable.Rows.Count > 0))
				{
					lvResult = ExConvert.ToInt64(lvTable.Rows[0]["m_lasttime"]);
				}
			}

			return lvResult;
		}
		/// <summary>
		/// Same maximum as the overload above, but limited to ABrandID when the table has an
		/// m_brand_id column. Without that column, the brand is ignored and the whole table is
		/// measured. T_Stat_Relation always yields 0.
		/// </summary>
		private long GetMaxRowversion(string ABrandID, string ATableName)
		{
			long lvResult = 0;
			//此表没有统一的同步编号，故不允许下载
			if (CCommonOperation.SameText(ATableName, "T_Stat_Relation"))
			{
				return lvResult;
			}

			string lvFilter = "";
			IDataParameter[] lvParams = null;

			ExDataTable lvSchemaTable = null;
			DataSvc.GetSpecifyTableSchemaInfo(ATableName, out lvSchemaTable);
			if (IsExistsFields(lvSchemaTable, "m_row_version"))
			{
				// The filter uses a positional "?" placeholder, and its single parameter carries
				// the brand value.
				if (IsExistsBrand(lvSchemaTable))
				{
					lvFilter = string.Format("m_brand_id = ?");

					DataSvc.CreateDBParameters(1, out lvParams);
					lvParams[0].Value = ABrandID;
				}

				// The column is aliased m_lasttime so it can be read by name below.
				string lvFields = string.Format(" max({0}) as m_lasttime", "m_row_version");
				DataTable lvTable = null;
				if ((DataSvc.Select(ATableName, lvFields, lvFilter, out lvTable, lvParams) > 0) && (lvTable != null) && (lvTable.Rows.Count > 0))
				{
					lvResult = ExConvert.ToInt64(lvTable.Rows[0]["m_lasttime"]);
				}
			}

			return lvResult;
		}
		#region 检查当前表中，是否存在指定的字段
		/// <summary>
		/// True when the schema table has a row keyed "m_brand_id". ASchemaTable must be non-null
		/// and keyed on field name, otherwise Rows.Find throws.
		/// </summary>
		public bool IsExistsBrand(DataTable ASchemaTable)
		{
			bool lvResult = false;

			DataRow lvRow = ASchemaTable.Rows.Find("m_brand_id");
			if (lvRow != null)
			{
				lvResult = true;
			}

			return lvResult;
		}
		/// <summary>
		/// Same lookup as IsExistsBrand for any field name. It relies on the schema table's primary
		/// key holding field names, as the callers' schema info provides.
		/// </summary>
		public bool IsExistsFields(DataTable ASchemaTable, string AFieldName)
		{
			bool lvResult = false;

			DataRow lvRow = ASchemaTable.Rows.Find(AFieldName);
			if (lvRow != null)
			{
				lvResult = true;
			}

			return lvResult;
		}
		#endregion
		#region IDataAccess 集中统一操作
		/// <summary>
		/// Sets m_row_version on the T_DataSync_log row whose m_table_name equals ATableName. The
		/// new value goes in lvParams, and the WHERE value goes in a separate one-entry array that
		/// matches the single "?" in the filter.
		/// </summary>
		private void UpdateSyncLog(string ATableName, long ARowversion)
		{
			string lvFilter = string.Format("{0} = ?", "m_table_name");

			IDataParameter[] lvTableNameParams = null;
			IDataParameter[] lvParams = null;
			IDataParameter lvParam = null;

			DataSvc.CreateDBParameters(1, out lvParams);
			lvParam = lvParams[0];
			lvParam.ParameterName = "m_row_version";
			lvParam.DbType = DbType.Int64;
			lvParam.Value = ARowversion;

			DataSvc.CreateDBParameters(1, out lvTableNameParams);
			lvTableNameParams[0].Value = ATableName;
			DataSvc.Update("T_DataSync_log", lvFilter, lvParams, lvTableNameParams);
		}
		/// <summary>
		/// Adds a T_DataSync_log row pairing ATableName with ARowversion. The parameter names
		/// double as the column names for Insert.
		/// </summary>
		private void InsertToSyncLog(string ATableName, long ARowversion)
		{
			string lvFilter = string.Format("{0} = ?", "m_table_name");

			IDataParameter[] lvParams = null;
			IDataParameter lvParam = null;

			DataSvc.CreateDBParameters(2, out lvParams);
			lvParam = lvParams[0];
			lvParam.ParameterName = "m_table_name";
			lvParam.DbType = DbType.String;
			lvParam.Value = ATableName;

			lvParam = lvParams[1];
			lvParam.ParameterName = "m_row_version";
			lvParam.DbType = DbType.Int64;
			lvParam.Value = ARowversion;

			DataSvc.Insert("T_DataSync_log", lvParams);
		}
		/// <summary>
		/// Picks the T_ColorPriceGrade table out of a serialized data set and applies its price
		/// grades. Data sets without that table are ignored.
		/// </summary>
		private void SaveColorPriceGrade(byte[] AData)
		{
			ExDataSet lvDataSet = ExDataSet.SetData(AData);
			if (lvDataSet.Tables.Contains("T_ColorPriceGrade"))
			{
				ExDataTable lvTable = lvDataSet.Tables["T_ColorPriceGrade"] as ExDataTable;
				SaveColorPriceGrade(lvTable);
			}
		}
		/// <summary>
		/// For every incoming row, only m_pricegrade is written into the T_Model_MaterialColor row
		/// that matches both m_brand_id and m_materialcolor_id. Other columns are left alone, and a
		/// row with no local match changes nothing, because the Update result is not checked.
		/// </summary>
		private void SaveColorPriceGrade(ExDataTable ATable)
		{
			string lvBrandID, lvMaterialColorID;

			string lvFilter;
			IDataParameter[] lvRowValues;
			IDataParameter lvParam;
			IDataParameter[] lvParams;
			foreach (DataRow lvRow in ATable.Rows)
			{
				lvBrandID = lvRow["m_brand_id"].ToString();
				lvMaterialColorID = lvRow["m_materialcolor_id"].ToString();

				lvFilter = string.Format("({0} = ?) and ({1} = ?)", "m_brand_id", "m_materialcolor_id");
				lvRowValues = null;

				lvParam = null;

				lvParams = null;

				DataSvc.CreateDBParameters(1, out lvRowValues);
				lvParam = lvRowValues[0];
				lvParam.ParameterName = "m_pricegrade";
				lvParam.DbType = DbType.Int32;
				// The grade is converted to Int32 to match the DbType set on the parameter.
				lvParam.Value = ExConvert.ToInt32(lvRow["m_pricegrade"]);

				DataSvc.CreateDBParameters(2, out lvParams);
				lvParams[0].Value = lvBrandID;
				lvParams[1].Value = lvMaterialColorID;
				if (lvRowValues != null)
				{
					DataSvc.Update("T_Model_MaterialColor", lvFilter, lvRowValues, lvParams);
				}
			}
		}
		#endregion

		#endregion

		#region IBaseSubscribeService 成员

		/// <summary>
		/// Entry point for a whole published data set. Nothing runs unless CheckMethodParameters
		/// accepts both arguments. The request table is rebuilt once and passed by ref to every
		/// table's update, so every table works on the same request table, which is written back to
		/// the ref argument at the end.
		/// </summary>
		public virtual void UpdateLocalData(byte[] AData, ref byte[] ARequestTableData)
		{
			if (CCommonOperation.CheckMethodParameters(AData, ARequestTableData))
			{
				ExDataTable lvRequestTable = ExDataTable.SetData(ARequestTableData);
				// the publisher hands its tables in a data set (CPricePublishManager.GetSourceData)
				foreach (ExDataTable lvTable in ExDataSet.SetData(AData).Tables)
				{
					// Each table is processed against the request row that carries its own name;
					// rows for other tables are skipped inside.
					this.UpdateLocalDataV1(lvTable, ref lvRequestTable);
				}
				// Serializes the shared request table back into the caller's byte array.
				ARequestTableData = lvRequestTable.Vdata;
			}
		}
		/// <summary>
		/// At its own request row ATable is schema-checked, trimmed or reconciled as its table
		/// requires, and then written. The first failed write stops the loop, and the data
		/// service is disposed afterwards even on error.
		/// </summary>
		public virtual void UpdateLocalDataV1(ExDataTable ATable, ref ExDataTable ARequestTable)
		{
			// Both the table and the request table must pass CheckMethodParameters; otherwise the
			// call does nothing.
			if (CCommonOperation.CheckMethodParameters(ATable, ARequestTable))
			{
				ExDataSet lvSourceDataSet = null;
				// The optional SchemaInfo property holds a serialized data set of source schemas.
				// Without it, lvSourceDataSet stays null and the schema check below is skipped.
				if (ARequestTable.FindProperty("SchemaInfo"))
				{
					lvSourceDataSet = ExDataSet.SetData(ARequestTable.GetDataPropertyValue("SchemaInfo"));
				}
				string lvTableName;
				ExDataTable lvSourceTableSchema;

				if (ARequestTable.Rows.Count > 0)
				{
					// The disposal target is taken before the loop, so the finally block below
					// releases the same data service that the loop writes through.
					IDataAccess lvDataSvc = this.DataSvc as IDataAccess;
					try
					{
						foreach (DataRow lvRow in ARequestTable.Rows)
						{
							lvTableName = lvRow[TDataRequestTableField.Name].ToString();
							// another table's request row: that table comes in its own call
							if (!CCommonOperation.SameText(lvTableName, ATable.TableName))
							{
								continue;
							}
							// Looks up the publisher's schema for this table by name; null when
							// none was sent.
							lvSourceTableSchema = this.GetSourceSchema(lvTableName, lvSourceDataSet);
							//先检查指定的表结构
							if (lvSourceTableSchema != null)
							{
								// Brings the local table's structure in line with the source
								// before any row is written, so the column check in
								// UpdateSpecifityTable can pass for columns the source adds.
								// Problems are recorded in m_ErrorObj.
								DataSvc.CheckTableSchemaBySync(lvSourceTableSchema, ref m_ErrorObj);
							}

							//处理T_Model_MaterialColor
							if (CCommonOperation.SameText(lvTableName, "T_Model_MaterialColor"))
							{
								// The five image and color-file columns are dropped so they are
								// neither compared with nor written to the local table.
								// Columns.Remove throws ArgumentException when a column is absent,
								// so the incoming T_Model_MaterialColor table must carry all five.
								// The name is switched to T_ColorPriceGrade only while the columns
								// are removed.
								ATable.TableName = "T_ColorPriceGrade";

								ATable.Columns.Remove("m_color_rgb");
								ATable.Columns.Remove("m_colorfile");
								ATable.Columns.Remove("m_materialcolor");
								ATable.Columns.Remove("m_previewbitmap");
								ATable.Columns.Remove("m_texturebitmap");

								// Restores the original name, so UpdateSpecifityTable writes to
								// T_Model_MaterialColor.
								ATable.TableName = "T_Model_MaterialColor";
							}

							//处理统计分析
							if (CCommonOperation.SameText(ATable.TableName, "T_StatSort") ||
								CCommonOperation.SameText(ATable.TableName, "T_StatDetail") ||
								CCommonOperation.SameText(ATable.TableName, "T_Stat_Relation"))
							{
								// Statistics tables are cleared or pruned before the rows are
								// written, so the incoming rows replace local ones instead of
								// adding to them.
								CheckStatSort(ATable);
							}

							//再更新指定的表
							if (!this.UpdateSpecifityTable(ATable))
							{
								// A failed write stops processing of this table; the request row
								// is not revisited.
								break;
							}
						}
					}
					finally
					{
						// The cast yields null when DataSvc does not implement IDataAccess, and in
						// that case nothing is disposed.
						if (lvDataSvc != null)
						{
							lvDataSvc.Dispose();
						}
					}
				}
			}
		}
		/// <summary>
		/// Prepares one of the three statistics tables for rewriting. A null or empty table is left
		/// alone.
		/// </summary>
		private void CheckStatSort(ExDataTable ATable)
		{
			if ((ATable != null) && (ATable.Rows.Count > 0))
			{
				// Because GetMaxRowversion returns 0 for T_StatSort and T_StatDetail, those two
				// tables are emptied on every call that brings rows. T_Stat_Relation is emptied
				// only when its local maximum m_row_version is 0.
				if (GetMaxRowversion(ATable.TableName) == 0)
				{ // ←← 如果是第一次执行，则先删除此表中的原有数据，以免不同步
					this.DeleteData(ATable.TableName);
				}

				//处理统计分析
				if (CCommonOperation.SameText(ATable.TableName, "T_StatSort"))
				{
					// The bool results of the three delete helpers are not checked, so the write
					// in UpdateLocalDataV1 goes ahead whatever they return.
					DeleteStatSort(ATable);
				}
				else if (CCommonOperation.SameText(ATable.TableName, "T_StatDetail"))
				{
					DeleteStatDetail(ATable);
				}
				else if (CCommonOperation.SameText(ATable.TableName, "T_Stat_Relation"))
				{
					DeleteRepeatStatRelation(ATable);
					DeleteStatRelation(ATable);
				}
			}
		}
		#region 统计分析操作
		#region Add,save,Delete
		/// <summary>
		/// Inserts one T_StatSort row from an incoming row, storing the publisher's m_rid as the
		/// local m_sync_id. Returns true when Insert reports at least one row.
		/// </summary>
		private bool AddStatSort(DataRow ARow)
		{
			bool lvResult = false;

			//增加统计分析类别
			IDataParameter[] lvParams = null;
			IDataParameter lvParam = null;
			// Eight parameters, whose names serve as the target column names for Insert.
			DataSvc.CreateDBParameters(8, out lvParams);
			//设置参数
			lvParam = lvParams[0];
			lvParam.ParameterName = "m_brand_id";
			lvParam.DbType = DbType.String;
			lvParam.Value = ARow["m_brand_id"];

			lvParam = lvParams[1];
			lvParam.ParameterName = "m_statsort_id";
			lvParam.DbType = DbType.String;
			lvParam.Value = ARow["m_statsort_id"];

			lvParam = lvParams[2];
			lvParam.ParameterName = "m_code";
			lvParam.DbType = DbType.String;
			lvParam.Value = ARow["m_code"];

			lvParam = lvParams[3];
			lvParam.ParameterName = "m_name";
			lvParam.DbType = DbType.String;
			lvParam.Value = ARow["m_name"];

			lvParam = lvParams[4];
			lvParam.ParameterName = "m_report_name";
			lvParam.DbType = DbType.String;
			lvParam.Value = ARow["m_report_name"];

			lvParam = lvParams[5];
			lvParam.ParameterName = "m_report_displayname";
			lvParam.DbType = DbType.String;
			lvParam.Value = ARow["m_report_displayname"];

			lvParam = lvParams[6];
			lvParam.ParameterName = "m_sync_id";
			lvParam.DbType = DbType.Int64;
			// The row's m_rid, not its m_sync_id, becomes the local sync key.
			lvParam.Value = ARow["m_rid"];

			lvParam = lvParams[7];
			lvParam.ParameterName = "m_row_version";
			lvParam.DbType = DbType.Int64;
			lvParam.Value = ARow["m_row_version"];

			//执行数据库
			lvResult = DataSvc.Insert("T_StatSort", lvParams) > 0;

			return lvResult;
		}
		/// <summary>
		/// Updates the T_StatSort row with the same m_brand_id and m_statsort_id, writing all eight
		/// columns, including the key columns and m_sync_id taken from m_rid. Returns true when at
		/// least one row changed.
		/// </summary>
		private bool SaveStatSort(DataRow ARow)
		{
			bool lvResult = false;

			//增加统计分析类别
			IDataParameter[] lvWhereParams = null;
			IDataParameter[] lvRowParams = null;
			IDataParameter lvParam = null;
			DataSvc.CreateDBParameters(6, out lvRowParams);
			DataSvc.CreateDBParameters(2, out lvWhereParams);
			string lvFilter = string.Format("({0} = ?) and ({1} = ?)", "m_brand_id", "m_statsort_id");

			// This call replaces the array created above, so the eight parameters set below are
			// the ones sent as new values.
			DataSvc.CreateDBParameters(8, out lvRowParams);
			//设置参数
			lvParam = lvRowParams[0];
			lvParam.ParameterName = "m_brand_id";
			lvParam.DbType = DbType.String;
			lvParam.Value = ARow["m_brand_id"];

			lvParam = lvRowParams[1];
			lvParam.ParameterName = "m_statsort_id";
			lvParam.DbType = DbType.String;
			lvParam.Value = ARow["m_statsort_id"];

			lvParam = lvRowParams[2];
			lvParam.ParameterName = "m_code";
			lvParam.DbType = DbType.String;
			lvParam.Value = ARow["m_code"];

			lvParam = lvRowParams[3];
			lvParam.ParameterName = "m_name";
			lvParam.DbType = DbType.String;
			lvParam.Value = ARow["m_name"];

			lvParam = lvRowParams[4];
			lvParam.ParameterName = "m_report_name";
			lvParam.DbType = DbType.String;
			lvParam.Value = ARow["m_report_name"];

			lvParam = lvRowParams[5];
			lvParam.ParameterName = "m_report_displayname";
			lvParam.DbType = DbType.String;
			lvParam.Value = ARow["m_report_displayname"];

			lvParam = lvRowParams[6];
			lvParam.ParameterName = "m_sync_id";
			lvParam.DbType = DbType.Int64;
			lvParam.Value = ARow["m_rid"];

			lvParam = lvRowParams[7];
			lvParam.ParameterName = "m_row_version";
			lvParam.DbType = DbType.Int64;
			lvParam.Value = ARow["m_row_version"];

			// WHERE values in the order of the two "?" in lvFilter: brand first, then category id.
			lvWhereParams[0].Value = ARow["m_brand_id"];
			lvWhereParams[1].Value = ARow["m_statsort_id"];

			//执行数据库
			lvResult = DataSvc.Update("T_StatSort", lvFilter, lvRowParams, lvWhereParams) > 0;

			return lvResult;
		}
		/// <summary>
		/// For each incoming category, finds local T_StatSort rows with the same m_statsort_id that
		/// never came from a sync (m_sync_id null or 0). It removes their T_Stat_Relation rows and
		/// then the rows themselves. The loop stops at the first category where nothing was
		/// deleted; that includes a category with no local unsynced rows. An empty ATable returns
		/// false.
		/// </summary>
		private bool DeleteStatSort(DataTable ATable)
		{
			bool lvResult = false;

			string lvBrandID;
			string lvStatSortID;
			string lvStatSortName;

			//增加统计分析类别
			string lvFilter;
			IDataParameter[] lvParams;

			string lvFields;
			DataTable lvTable;
			foreach (DataRow lvRow in ATable.Rows)
			{
				lvBrandID = lvRow["m_brand_id"].ToString();
				lvStatSortID = lvRow["m_statsort_id"].ToString();
				lvStatSortName = lvRow["m_name"].ToString();
				lvFilter = string.Format("({0} = ?) and (({1} is null ) or ({2} = 0))", "m_statsort_id", "m_sync_id", "m_sync_id");
				lvParams = null;
				DataSvc.CreateDBParameters(1, out lvParams);
				//设置参数
				lvParams[0].Value = lvStatSortID;
				lvFields = "*";
				lvTable = null;
				if (DataSvc.Select("T_StatSort", lvFields, lvFilter, out lvTable, lvParams) > 0)
				{
					// Related rows are removed first, and the category rows are deleted only if
					// that step reports success.
					if (DeleteStatRelation(lvTable))
					{
						lvResult = DataSvc.Delete("T_StatSort", lvFilter, lvParams) > 0;
					}
				}


				if (!lvResult)
				{
					break;
				}
			}

			return lvResult;
		}
		/// <summary>
		/// Deletes every local T_Stat_Relation row matching an incoming row on brand, component
		/// code, category and detail, synced or not, so each incoming relation replaces any
		/// existing one. Each row overwrites lvResult, so the return value reflects only the last
		/// row.
		/// </summary>
		private bool DeleteRepeatStatRelation(DataTable ATable)
		{
			bool lvResult = false;

			string lvBrandID;
			string lvComponentCode;
			string lvStatSortID;
			string lvStatDetailID;

			//增加统计分析类别
			string lvFilter;
			IDataParameter[] lvParams;
			foreach (DataRow lvRow in ATable.Rows)
			{
				lvBrandID = lvRow["m_brand_id"].ToString();
				lvComponentCode = lvRow["m_component_code"].ToString();//必须加
				lvStatSortID = lvRow["m_statsort_id"].ToString();
				lvStatDetailID = lvRow["m_statdetail_id"].ToString();
				lvFilter = string.Format("({0} = ?) and ({1} = ?) and ({2} = ?) and ({3} = ?) ",
					"m_brand_id", "m_component_code",
					"m_statsort_id", "m_statdetail_id");

				lvParams = null;
				DataSvc.CreateDBParameters(4, out lvParams);
				//设置参数
				lvParams[0].Value = lvBrandID;
				lvParams[1].Value = lvComponentCode;
				lvParams[2].Value = lvStatSortID;
				lvParams[3].Value = lvStatDetailID;

				lvResult = DataSvc.Delete("T_Stat_Relation", lvFilter, lvParams) > 0;

			}

			return lvResult;
		}
		/// <summary>
		/// Deletes local T_Stat_Relation rows that match an incoming row on all four keys and have
		/// m_sync_id null or 0, leaving synced rows in place. Stops and returns false at the first
		/// row that deletes nothing; an empty table returns false.
		/// </summary>
		private bool DeleteStatRelation(DataTable ATable)
		{
			bool lvResult = false;

			string lvBrandID;
			string lvComponentCode;
			string lvStatSortID;
			string lvStatDetailID;

			//增加统计分析类别
			string lvFilter;
			IDataParameter[] lvParams;
			foreach (DataRow lvRow in ATable.Rows)
			{
				lvBrandID = lvRow["m_brand_id"].ToString();
				lvComponentCode = lvRow["m_component_code"].ToString();
				lvStatSortID = lvRow["m_statsort_id"].ToString();
				lvStatDetailID = lvRow["m_statdetail_id"].ToString();
				lvFilter = string.Format("({0} = ?) and ({1} = ?) and ({2} = ?) and ({3} = ?)  and (({4} is null ) or ({5} = 0))",
					"m_brand_id", "m_component_code",
					"m_statsort_id", "m_statdetail_id",
					"m_sync_id", "m_sync_id");

				lvParams = null;
				DataSvc.CreateDBParameters(4, out lvParams);
				//设置参数
				lvParams[0].Value = lvBrandID;
				lvParams[1].Value = lvComponentCode;
				lvParams[2].Value = lvStatSortID;
				lvParams[3].Value = lvStatDetailID;

				lvResult = DataSvc.Delete("T_Stat_Relation", lvFilter, lvParams) > 0;

				if (!lvResult)
				{
					break;
				}
			}

			return lvResult;
		}
		/// <summary>
		/// For each row, deletes T_StatSort rows with the same m_statsort_id. A null or empty table
		/// counts as success. The single parameter array is created once and only its value is
		/// changed per row.
		/// </summary>
		private bool DeleteStatRelationByStatSort(DataTable ATable)
		{
			bool lvResult = false;

			if ((ATable != null) && (ATable.Rows.Count > 0))
			{
				string lvFilter = string.Format("({0} = ?)", "m_statsort_id");
				IDataParameter[] lvParams = null;
				DataSvc.CreateDBParameters(1, out lvParams);
				foreach (DataRow lvRow in ATable.Rows)
				{
					lvParams[0].Value = lvRow["m_statsort_id"];
					lvResult = DataSvc.Delete("T_StatSort", lvFilter, lvParams) > 0;
					if (!lvResult)
					{
						break;
					}
				}
			}
			else
			{
				lvResult = true;
			}
			return lvResult;
		}
		/// <summary>
		/// For each row, runs a delete on T_StatSort filtered by that row's m_statdetail_id,
		/// stopping at the first row that deletes nothing. A null or empty table counts as success.
		/// </summary>
		private bool DeleteStatRelationByStatItem(DataTable ATable)
		{
			bool lvResult = false;

			if ((ATable != null) && (ATable.Rows.Count > 0))
			{
				string lvFilter = string.Format("({0} = ?)", "m_statdetail_id");
				IDataParameter[] lvParams = null;
				DataSvc.CreateDBParameters(1, out lvParams);
				foreach (DataRow lvRow in ATable.Rows)
				{
					lvParams[0].Value = lvRow["m_statdetail_id"];
					lvResult = DataSvc.Delete("T_StatSort", lvFilter, lvParams) > 0;
					if (!lvResult)
					{
						break;
					}
				}
			}
			else
			{
				lvResult = true;
			}
			return lvResult;
		}


		/// <summary>
		/// For each incoming detail, finds local T_StatDetail rows with the same m_name and
		/// m_sync_id null or 0. It passes them to DeleteStatRelationByStatItem and, on success,
		/// deletes them, so a locally created detail with a published name is replaced. The loop
		/// stops at the first detail where nothing was deleted.
		/// </summary>
		private bool DeleteStatDetail(DataTable ATable)
		{
			bool lvResult = false;

			string lvStatSortID;
			string lvStatDetailID;
			string lvStatName;

			//增加统计分析类别
			string lvFilter;
			IDataParameter[] lvParams;

			string lvFields;
			DataTable lvTable;
			foreach (DataRow lvRow in ATable.Rows)
			{
				lvStatSortID = lvRow["m_statsort_id"].ToString();
				lvStatDetailID = lvRow["m_statdetail_id"].ToString();
				lvStatName = lvRow["m_name"].ToString();

				// Matching is by m_name, not by id, so a local detail with a different id but the
				// same name is still removed.
				lvFilter = string.Format("({0} = ?) and (({1} is null ) or ({2} = 0))", "m_name", "m_sync_id", "m_sync_id");
				lvParams = null;
				DataSvc.CreateDBParameters(1, out lvParams);
				//设置参数
				lvParams[0].Value = lvStatName;
				lvFields = "*";
				lvTable = null;
				if (DataSvc.Select("T_StatDetail", lvFields, lvFilter, out lvTable, lvParams) > 0)
				{
					if (DeleteStatRelationByStatItem(lvTable))
					{
						lvResult = DataSvc.Delete("T_StatDetail", lvFilter, lvParams) > 0;
					}
				}


				if (!lvResult)
				{
					break;
				}
			}

			return lvResult;
		}
		/// <summary>
		/// Empties the whole table when it has incoming rows and its local maximum version is 0.
		/// For T_StatSort and T_StatDetail that maximum is always 0.
		/// </summary>
		private void SaveStatSortDetail(ExDataTable ATable)
		{

			if ((ATable != null) && (ATable.Rows.Count > 0) &&
				(this.GetMaxRowversion(ATable.TableName) == 0))
			{ // ←← 如果是第一次执行，则先删除此表中的原有数据，以免不同步
				this.DeleteData(ATable.TableName);
			}
		}
		/// <summary>
		/// Inserts one T_StatDetail row with six columns; the publisher's m_rid becomes the local
		/// m_sync_id.
		/// </summary>
		private bool AddStatSortDetail(DataRow ARow)
		{
			bool lvResult = false;

			//增加统计分析类别
			IDataParameter[] lvParams = null;
			IDataParameter lvParam = null;
			DataSvc.CreateDBParameters(6, out lvParams);
			//设置参数
			lvParam = lvParams[0];
			lvParam.ParameterName = "m_statdetail_id";
			lvParam.DbType = DbType.String;
			lvParam.Value = ARow["m_statdetail_id"];

			lvParam = lvParams[1];
			lvParam.ParameterName = "m_statsort_id";
			lvParam.DbType = DbType.String;
			lvParam.Value = ARow["m_statsort_id"];

			lvParam = lvParams[2];
			lvParam.ParameterName = "m_name";
			lvParam.DbType = DbType.String;
			lvParam.Value = ARow["m_name"];

			lvParam = lvParams[3];
			lvParam.ParameterName = "m_remark";
			lvParam.DbType = DbType.String;
			lvParam.Value = ARow["m_remark"];

			lvParam = lvParams[4];
			lvParam.ParameterName = "m_sync_id";
			lvParam.DbType = DbType.Int64;
			lvParam.Value = ARow["m_rid"];

			lvParam = lvParams[5];
			lvParam.ParameterName = "m_row_version";
			lvParam.DbType = DbType.Int64;
			lvParam.Value = ARow["m_row_version"];

			//执行数据库
			lvResult = DataSvc.Insert("T_StatDetail", lvParams) > 0;

			return lvResult;
		}
		/// <summary>
		/// Rewrites all six T_StatDetail columns of the row whose m_statdetail_id matches, and
		/// reports whether any row changed.
		/// </summary>
		private bool SaveStatSortDetail(DataRow ARow)
		{
			bool lvResult = false;

			//增加统计分析类别
			IDataParameter[] lvWhereParams = null;
			IDataParameter[] lvRowParams = null;
			IDataParameter lvParam = null;
			string lvFilter = string.Format("{0} = ?", "m_statdetail_id");
			DataSvc.CreateDBParameters(6, out lvRowParams);
			//设置参数
			lvParam = lvRowParams[0];
			lvParam.ParameterName = "m_statdetail_id";
			lvParam.DbType = DbType.String;
			lvParam.Value = ARow["m_statdetail_id"];

			lvParam = lvRowParams[1];
			lvParam.ParameterName = "m_statsort_id";
			lvParam.DbType = DbType.String;
			lvParam.Value = ARow["m_statsort_id"];

			lvParam = lvRowParams[2];
			lvParam.ParameterName = "m_name";
			lvParam.DbType = DbType.String;
			lvParam.Value = ARow["m_name"];

			lvParam = lvRowParams[3];
			lvParam.ParameterName = "m_remark";
			lvParam.DbType = DbType.String;
			lvParam.Value = ARow["m_remark"];

			lvParam = lvRowParams[4];
			lvParam.ParameterName = "m_sync_id";
			lvParam.DbType = DbType.Int64;
			lvParam.Value = ARow["m_rid"];

			lvParam = lvRowParams[5];
			lvParam.ParameterName = "m_row_version";
			lvParam.DbType = DbType.Int64;
			lvParam.Value = ARow["m_row_version"];


			DataSvc.CreateDBParameters(1, out lvWhereParams);

			lvWhereParams[0].Value = ARow["m_statdetail_id"];

			//执行数据库
			lvResult = DataSvc.Update("T_StatDetail", lvFilter, lvRowParams, lvWhereParams) > 0;

			return lvResult;
		}

		/// <summary>
		/// The brand is taken from the first row only; every row is assumed to belong to it. That
		/// brand's relations are deleted when the table's local maximum version is 0.
		/// </summary>
		private void SaveStatRelation(ExDataTable ATable)
		{
			if ((ATable != null) && (ATable.Rows.Count > 0))
			{
				string lvBrandID = ATable.Rows[0]["m_brand_id"].ToString();
				if (this.GetMaxRowversion(ATable.TableName) == 0)
				{ // ←← 如果是第一次执行，则先删除此表中的原有数据，以免不同步
					this.DeleteData(lvBrandID, ATable.TableName);
				}
			}
		}
		/// <summary>
		/// Inserts one T_Stat_Relation row; the four key columns come straight from ARow, and m_rid
		/// becomes m_sync_id.
		/// </summary>
		private bool AddStatRelation(DataRow ARow)
		{
			bool lvResult = false;

			//增加统计分析类别
			IDataParameter[] lvParams = null;
			IDataParameter lvParam = null;
			DataSvc.CreateDBParameters(6, out lvParams);
			//设置参数
			lvParam = lvParams[0];
			lvParam.ParameterName = "m_brand_id";
			lvParam.DbType = DbType.String;
			lvParam.Value = ARow["m_brand_id"];

			lvParam = lvParams[1];
			lvParam.ParameterName = "m_component_code";
			lvParam.DbType = DbType.String;
			lvParam.Value = ARow["m_component_code"];

			lvParam = lvParams[2];
			lvParam.ParameterName = "m_statsort_id";
			lvParam.DbType = DbType.String;
			lvParam.Value = ARow["m_statsort_id"];

			lvParam = lvParams[3];
			lvParam.ParameterName = "m_statdetail_id";
			lvParam.DbType = DbType.String;
			lvParam.Value = ARow["m_statdetail_id"];

			lvParam = lvParams[4];
			lvParam.ParameterName = "m_sync_id";
			lvParam.DbType = DbType.Int64;
			lvParam.Value = ARow["m_rid"];

			lvParam = lvParams[5];
			lvParam.ParameterName = "m_row_version";
			lvParam.DbType = DbType.Int64;
			lvParam.Value = ARow["m_row_version"];

			//执行数据库
			lvResult = DataSvc.Insert("T_Stat_Relation", lvParams) > 0;

			return lvResult;
		}
		/// <summary>
		/// Updates the T_Stat_Relation row identified by the four keys. The key columns are also
		/// written as values, so they are set to the same values they are matched on.
		/// </summary>
		private bool SaveStatRelation(DataRow ARow)
		{
			bool lvResult = false;

			//增加统计分析类别
			IDataParameter[] lvWhereParams = null;
			IDataParameter[] lvRowParams = null;
			IDataParameter lvParam = null;
			string lvFilter = string.Format("({0} = ?) and ({1} = ?) and ({2} = ?) and ({3} = ?)",
				"m_brand_id", "m_component_code",
				"m_statsort_id", "m_statdetail_id");
			DataSvc.CreateDBParameters(6, out lvRowParams);
			//设置参数
			lvParam = lvRowParams[0];
			lvParam.ParameterName = "m_brand_id";
			lvParam.DbType = DbType.String;
			lvParam.Value = ARow["m_brand_id"];

			lvParam = lvRowParams[1];
			lvParam.ParameterName = "m_component_code";
			lvParam.DbType = DbType.String;
			lvParam.Value = ARow["m_component_code"];

			lvParam = lvRowParams[2];
			lvParam.ParameterName = "m_statsort_id";
			lvParam.DbType = DbType.String;
			lvParam.Value = ARow["m_statsort_id"];

			lvParam = lvRowParams[3];
			lvParam.ParameterName = "m_statdetail_id";
			lvParam.DbType = DbType.String;
			lvParam.Value = ARow["m_statdetail_id"];

			lvParam = lvRowParams[4];
			lvParam.ParameterName = "m_sync_id";
			lvParam.DbType = DbType.Int64;
			lvParam.Value = ARow["m_rid"];

			lvParam = lvRowParams[5];
			lvParam.ParameterName = "m_row_version";
			lvParam.DbType = DbType.Int64;
			lvParam.Value = ARow["m_row_version"];

			DataSvc.CreateDBParameters(4, out lvWhereParams);
			lvWhereParams[0].Value = ARow["m_brand_id"];
			lvWhereParams[1].Value = ARow["m_component_code"];
			lvWhereParams[2].Value = ARow["m_statsort_id"];
			lvWhereParams[3].Value = ARow["m_statdetail_id"];

			//执行数据库
			lvResult = DataSvc.Update("T_Stat_Relation", lvFilter, lvRowParams, lvWhereParams) > 0;

			return lvResult;
		}

		#endregion
		#region IsExists
		/// <summary>
		/// True when T_StatSort already has a category with the same m_name but a different
		/// m_statsort_id, which shows a name clash rather than the same record. For example,
		/// incoming ("Doors", id B) against a local ("Doors", id A) gives a count of 1, so the
		/// result is true.
		/// </summary>
		private bool IsExistsStatData(DataRow ARow)
		{
			bool lvResult = false;

			//增加统计分析类别
			string lvBrandID = ARow["m_brand_id"].ToString();
			string lvStatSortID = ARow["m_statsort_id"].ToString();
			string lvStatSortName = ARow["m_name"].ToString();
			string lvFilter = string.Format("({0} = ?) and ({1} <> ?)", "m_name", "m_statsort_id");
			IDataParameter[] lvParams = null;
			DataSvc.CreateDBParameters(2, out lvParams);
			//设置参数
			lvParams[0].Value = lvStatSortName;
			lvParams[1].Value = lvStatSortID;

			string lvFields = "count(1) as m_count";
			DataTable lvTable = null;
			if ((DataSvc.Select("T_StatSort", lvFields, lvFilter, out lvTable, lvParams) > 0) && (lvTable != null) && (lvTable.Rows.Count > 0))
			{
				lvResult = ExConvert.ToInt32(lvTable.Rows[0]["m_count"]) > 0;
			}

			return lvResult;
		}
		/// <summary>
		/// True when a T_StatDetail row with this m_statdetail_id exists; false also when the count
		/// query returns no row.
		/// </summary>
		private bool IsExistsStatDetailData(DataRow ARow)
		{
			bool lvResult = false;

			//增加统计分析类别
			string lvStatDetailID = ARow["m_statdetail_id"].ToString();
			string lvFilter = string.Format("({0} = ?)", "m_statdetail_id");
			IDataParameter[] lvParams = null;
			DataSvc.CreateDBParameters(1, out lvParams);
			//设置参数
			lvParams[0].Value = lvStatDetailID;

			string lvFields = "count(1) as m_count";
			DataTable lvTable = null;
			if ((DataSvc.Select("T_StatDetail", lvFields, lvFilter, out lvTable, lvParams) > 0) && (lvTable != null) && (lvTable.Rows.Count > 0))
			{
				lvResult = ExConvert.ToInt32(lvTable.Rows[0]["m_count"]) > 0;
			}

			return lvResult;
		}

		/// <summary>
		/// True when a T_Stat_Relation row matches all four keys. Values are sent as strings via
		/// ToString, so DBNull becomes an empty string.
		/// </summary>
		private bool IsExistsStatRelationData(DataRow ARow)
		{
			bool lvResult = false;

			//增加统计分析类别
			string lvFilter = string.Format("({0} = ?) and ({1} = ?) and ({2} = ?) and ({3} = ?)",
				"m_brand_id", "m_component_code",
				"m_statsort_id", "m_statdetail_id");
			IDataParameter[] lvParams = null;
			DataSvc.CreateDBParameters(4, out lvParams);
			//设置参数
			lvParams[0].Value = ARow["m_brand_id"].ToString();
			lvParams[1].Value = ARow["m_component_code"].ToString();
			lvParams[2].Value = ARow["m_statsort_id"].ToString();
			lvParams[3].Value = ARow["m_statdetail_id"].ToString();

			string lvFields = "count(1) as m_count";
			DataTable lvTable = null;
			if ((DataSvc.Select("T_Stat_Relation", lvFields, lvFilter, out lvTable, lvParams) > 0) && (lvTable != null) && (lvTable.Rows.Count > 0))
			{
				lvResult = ExConvert.ToInt32(lvTable.Rows[0]["m_count"]) > 0;
			}

			return lvResult;
		}
		#endregion
		#endregion
		#region DeleteData
		/// <summary>
		/// Passes an empty filter and no parameters; callers use this to clear the whole table
		/// before a first full load.
		/// </summary>
		private void DeleteData(string ATableName)
		{
			string lvWhere = string.Empty;
			IDataParameter[] lvParams = null;
			DataSvc.Delete(ATableName, lvWhere, lvParams);
		}
		/// <summary>
		/// Clears only the rows of one brand; the table must have an m_brand_id column.
		/// </summary>
		private void DeleteData(string ABrandID, string ATableName)
		{
			string lvWhere = "m_brand_id = ?";
			IDataParameter[] lvParams = null;
			DataSvc.CreateDBParameters(1, out lvParams);
			lvParams[0].Value = ABrandID;
			DataSvc.Delete(ATableName, lvWhere, lvParams);
		}
		#endregion
		#region GetSourceSchema
		/// <summary>
		/// Returns null when there is no source data set, when it lacks the table, or when the
		/// table is not an ExDataTable.
		/// </summary>
		private ExDataTable GetSourceSchema(string ATableName, DataSet ASourceDataSet)
		{
			ExDataTable lvResult = null;
			if ((ASourceDataSet != null) && (ASourceDataSet.Tables.Count > 0) && ASourceDataSet.Tables.Contains(ATableName))
			{
				lvResult = ASourceDataSet.Tables[ATableName] as ExDataTable;
			}
			return lvResult;
		}
		#endregion
		#region 同步数据表结构
		/// <summary>
		/// 同步数据表结构
		/// </summary>
		/// <param name="ARequestTableData">用户同步表的结构信息</param>
		/// <param name="ASysData">系统同步数据表结构</param>
		public void SyncDBSchema(ref byte[] ARequestTableData, ref byte[] ASysData)
		{
			// Each table in the serialized data set describes one table's columns, one row per
			// field. Each is checked against the local database in turn.
			ExDataSet lvDataSet = ExDataSet.SetData(ARequestTableData);
			DataRow lvRow;
			#region foreach
			foreach (ExDataTable lvTable in lvDataSet.Tables)
			{
				// Keying on the field-name column lets Rows.Find locate the field rows by name.
				base.SetPrimaryKey(lvTable, new string[] { SchemaTableFieldDefine.FieldName });
				//特殊处理，删除数据表中的图像等大文件
				if (CCommonOperation.SameText(lvTable.TableName, "T_Model_MaterialColor"))
				{
					lvRow = lvTable.Rows.Find("m_color_rgb");
					if (lvRow != null)
					{
						lvRow.Delete();
					}

					lvRow = lvTable.Rows.Find("m_colorfile");
					if (lvRow != null)
					{
						lvRow.Delete();
					}

					lvRow = lvTable.Rows.Find("m_materialcolor");
					if (lvRow != null)
					{
						lvRow.Delete();
					}

					lvRow = lvTable.Rows.Find("m_sort_id");
					if (lvRow != null)
					{
						lvRow.Delete();
					}

					lvRow = lvTable.Rows.Find("m_texturebitmap");
					if (lvRow != null)
					{
						lvRow.Delete();
					}

					lvRow = lvTable.Rows.Find("m_previewbitmap");
					if (lvRow != null)
					{
						lvRow.Delete();
					}

					// Row.Delete only marks a row; AcceptChanges removes the marked rows, so the
					// schema check no longer sees them.
					lvTable.AcceptChanges();
					lvTable.AcceptChanges();
					lvTable.TableName = "T_Model_MaterialColor";
				}
				// Every table is checked, including the trimmed one; errors collect in m_ErrorObj
				// and do not stop the loop.
				DataSvc.CheckTableSchemaBySync(lvTable, ref m_ErrorObj);
			}
			#endregion



		}
		#endregion
		#endregion
		#endregion 供订阅相关类使用的接口
		/// <summary>
		/// Returns the larger of two values; when they are equal it returns AValue2. For example,
		/// GetMaxValue(7, 3) is 7 and GetMaxValue(3, 7) is 7.
		/// </summary>
		private long GetMaxValue(long AValue1, long AValue2)
		{
			long lvResult = AValue1;
			if (AValue1 > AValue2)
			{
				lvResult = AValue1;
			}
			else
			{
				lvResult = AValue2;
			}
			return lvResult;
		}
		/// <summary>
		/// 更新指定的表,生成Insert InUpdate 命令
		/// </summary>
		/// <param name="ATable">指定的表</param>
		/// <returns>是否更新成功</returns>
		protected virtual bool UpdateSpecifityTable(ExDataTable ATable)
		{
			// Returns false unless at least one statement ran and the last one reported success. A
			// table with no rows therefore returns false.
			bool lvResult = false;
			long lvSyncId = 0;
			//生成对应的命令，并且连接
			IErrorMsg lvMsg = GetErrorObj(ref this.m_ErrorObj);//错误消息
			StringBuilder SQLSring = new StringBuilder();//1.insert into Table(字段连接串） 2。update table set （字段串）= 字段
			StringBuilder ValueString = new StringBuilder();//生成Values
			IDataParameter[] lvParams = null;
			List<IDataParameter> lvList = new List<IDataParameter>();

			int lvColumnCount = ATable.Columns.Count;
			// Tracks the highest version among deleted rows, and lvRowversion the highest among
			// inserted or updated rows; the two are compared after the loop.
			long lvMaxRowversion = 0;//删除记录的最大版本号
			long lvRowversion = 0;//每条记录对应的记录差异版本号

			// The loop walks DefaultView, so rows are applied oldest version first, whatever the
			// order of ATable.Rows.
			ATable.DefaultView.Sort = string.Format("{0} asc", "m_row_version");

			string lvBrandID = string.Empty;
			// The brand is read once from the first row and is used only for the placeholder row
			// TransactRowversion may insert.
			if (ATable.Columns.Contains("m_brand_id") && ATable.Rows.Count > 0)
			{
				lvBrandID = ATable.Rows[0]["m_brand_id"].ToString();
			}

			string lvAction = string.Empty;

			string syncIDFieldName = "m_sync_id";
			// The PK property can name a different incoming key column. Its value is still written
			// to and matched on the local m_sync_id column; for example, with PK set to "m_rid"
			// the value of m_rid goes into m_sync_id.
			if (ATable.FindProperty("PK"))
			{
				byte[] defaultValue = ATable.GetDataPropertyValue("PK");
				syncIDFieldName = StringHelper.ToString(defaultValue);
			}

			//表名和字段名必须是本地数据库中已有的
			if (!IsLocalTable(ATable.TableName))
			{
				// Table and column names are pasted into the SQL text, so a table unknown to the
				// local database is rejected before any statement is built.
				return lvResult;
			}
			ExDataTable lvLocalSchema = null;
			DataSvc.GetSpecifyTableSchemaInfo(ATable.TableName, out lvLocalSchema);
			if (lvLocalSchema == null)
			{
				return lvResult;
			}
			// Any incoming column other than the key column must exist locally; one unknown column
			// rejects the whole table before any row is written.
			foreach (DataColumn lvColumn in ATable.Columns)
			{
				if (!CCommonOperation.StringEquals(lvColumn.ColumnName, syncIDFieldName) &&
					!IsExistsFields(lvLocalSchema, lvColumn.ColumnName))
				{
					return lvResult;
				}
			}

			for (int i = 0; i < ATable.DefaultView.Count; i++)
			{
				lvList.Clear();
				DataRow lvRow = ATable.DefaultView[i].Row;
				// The key value also identifies the row for the tombstone written after the loop.
				lvSyncId = ExConvert.ToInt64(lvRow[syncIDFieldName]);//获取主键值
				SQLSring.Remove(0, SQLSring.Length);//在生成SQL语句前先把Sql字符串给清除
				ValueString.Remove(0, ValueString.Length);

				// Without a record-state column, every row counts as an insert or update.
				int lvRecStateValue = 0;
				if (ATable.Columns.Contains(GlobalNameDef.RecStateColName))
				{
					lvRecStateValue = ExConvert.ToInt32(lvRow[GlobalNameDef.RecStateColName]);
				}
				//判断此行记录是否做删除操作
				if (lvRecStateValue == 1)
				{ //删除
					// A record state of 1 means delete: the local row with the same m_sync_id is
					// removed, and its version is remembered in lvMaxRowversion.
					lvAction = string.Format("delete from {0}  where {1} = ? ",
					   ATable.TableName, "m_sync_id");
					DataSvc.CreateDBParameters(1, out lvParams);
					lvParams[0].Value = lvSyncId;
					long lvRowsAffects = 0;
					long lvDeletedRowversion = ExConvert.ToInt64(lvRow["m_row_version"]);
					lvMaxRowversion = GetMaxValue(lvMaxRowversion, lvDeletedRowversion);
					// Execute's result decides lvResult, and a false result ends the whole table,
					// including rows not yet applied.
					lvResult = DataSvc.Execute(lvAction, out lvRowsAffects, ref lvMsg, lvParams) > 0;
					if (!lvResult) break;
					else continue;
				}

				//对当前处理的记录做行版本计算
				lvRowversion = GetMaxValue(lvRowversion, ExConvert.ToInt64(lvRow["m_row_version"]));
				//判断数据记录是否已经存在
				//先根据主键值判断，m_sync_id如果没有就插入，否则为更新
				IDataParameter lvParam = null;
				int lvRowIndex = ATable.Rows.IndexOf(lvRow);
				// IsNew counts rows with this m_sync_id; zero means an insert statement is built,
				// otherwise an update.
				bool lvIsNew = IsNew(ATable.TableName, lvSyncId);
				for (int j = 0; j < lvColumnCount; j++)//处理一行记录
				{
					string lvFName = ATable.Columns[j].ColumnName;
					if (lvIsNew)//处理新增加记录的字段
					{
						// On insert, the key column is always named m_sync_id in the SQL, whatever
						// the incoming name. Other columns keep their names, and placeholders
						// follow column order; for example, columns m_sync_id, m_name,
						// m_row_version give "insert into T(m_sync_id,m_name,m_row_version)
						// values(?,?,?)".
						if (CCommonOperation.StringEquals(lvFName, syncIDFieldName))
						{ //处理主键
							SQLSring.Append("m_sync_id");
							lvParam = new OleDbParameter();
							lvParam.DbType = CCommonOperation.GetDBParamType(ATable.Columns[j].DataType);
							lvParam.Value = lvRow[syncIDFieldName];

							lvList.Add(lvParam);
							ValueString.Append("?");
							if (j < lvColumnCount - 1)
							{
								SQLSring.Append(",");
								ValueString.Append(",");
							}
						}
						else //其它字段
						{
							SQLSring.Append(lvFName);
							lvParam = new OleDbParameter();
							lvList.Add(lvParam);
							lvParam.DbType = CCommonOperation.GetDBParamType(ATable.Columns[j].DataType);
							lvParam.Value = lvRow[j];
							ValueString.Append("?");
							if (j < lvColumnCount - 1)
							{
								SQLSring.Append(",");
								ValueString.Append(",");
							}
						}
					}
					else//处理更新的字段
					{
						// On update, the key column is written too, as m_sync_id = ?, with the
						// same value it is matched on.
						if (CCommonOperation.StringEquals(lvFName, syncIDFieldName))
						{ //处理主键
							SQLSring.Append(string.Format("{0} = ?", "m_sync_id"));
							lvParam = new OleDbParameter();
							lvList.Add(lvParam);
							lvParam.Value = lvRow[syncIDFieldName];
							if (j < lvColumnCount - 1)
							{
								SQLSring.Append(",");
								ValueString.Append(",");
							}
						}
						else if (!IsPriceCol(lvFName))//其它字段
						{
							// Price-grade columns are left out of updates, so local prices survive
							// a resync; they are written only when the row is inserted.
							SQLSring.Append(string.Format("{0} = ?", lvFName));
							lvParam = new OleDbParameter();
							lvList.Add(lvParam);
							lvParam.DbType = CCommonOperation.GetDBParamType(ATable.Columns[j].DataType);
							lvParam.Value = lvRow[j];
							if (j < lvColumnCount - 1)
							{
								SQLSring.Append(",");
								ValueString.Append(",");
							}
						}
					}
				}

				if (lvIsNew)
				{
					lvAction = string.Format("insert into {0}({1}) values({2}) ",
			   ATable.TableName, SQLSring.ToString(),
			   ValueString.ToString());
				}
				else
				{
					// When the last column is a price column, the comma after the column before it
					// remains; it is dropped here. For example, "m_name = ?," becomes "m_name =
					// ?".
					if ((SQLSring.Length > 0) && (SQLSring[SQLSring.Length - 1] == ',')) SQLSring.Length--;
					lvAction = string.Format("update {0} set {1} where m_sync_id = ? ",
					   ATable.TableName, SQLSring.ToString());
					// OleDb placeholders are positional, so the WHERE value must be appended after
					// all SET values.
					lvParam = new OleDbParameter();
					lvParam.Value = lvSyncId;
					lvList.Add(lvParam);
				}

				long lvRowsChanged = 0;
				// Errors from this statement go to m_ErrorObj, not to lvMsg as in the delete
				// branch.
				lvResult = DataSvc.Execute(lvAction, out lvRowsChanged, ref this.m_ErrorObj, lvList.ToArray()) > 0;
				if (!lvResult)
				{
					break;
				}
			}
			// If the newest change was a deletion, no surviving row holds its version, so it is
			// recorded separately. For example, upserts at 10 and 12 plus a delete at 15 leave
			// lvSyncId as the deleted row's key, because it is processed last, and 15 is stored
			// against it. A delete at 8 with upserts at 12 needs no record.
			if (lvResult && (lvMaxRowversion > lvRowversion))
			{
				TransactRowversion(lvBrandID, ATable.TableName, lvSyncId, lvMaxRowversion);
			}

			return lvResult;
		}
		/// <summary>
		/// Checks the name against the user tables reported by GetUserTables using SameText; false
		/// when that list is null.
		/// </summary>
		private bool IsLocalTable(string ATableName)
		{
			ExDataTable lvTables = null;
			DataSvc.GetUserTables(out lvTables);
			if (lvTables != null)
			{
				foreach (DataRow lvTableRow in lvTables.Rows)
				{
					if (CCommonOperation.SameText(lvTableRow["table_name"].ToString(), ATableName))
					{
						return true;
					}
				}
			}
			return false;
		}
		/// <summary>
		/// Makes the table's maximum m_row_version reach AMaxRowversion. It first tries to set the
		/// version on the row with ASyncID; if no row has that key, it inserts a placeholder row
		/// with m_rec_state 1 holding the key and version, plus the brand when the table has
		/// m_brand_id.
		/// </summary>
		private bool TransactRowversion(string ABrandID, string ATableName, long ASyncID, long AMaxRowversion)
		{
			bool lvResult = false;
			string lvAction = string.Format("update {0} set {1} = ? where m_sync_id = ? ",
				ATableName, "m_row_version");

			//执行查询条件
			IDataParameter[] lvParams = null;
			DataSvc.CreateDBParameters(2, out lvParams);
			lvParams[0].Value = AMaxRowversion;
			lvParams[1].Value = ASyncID;
			long lvRowsAffected = 0;
			lvResult = DataSvc.Execute(lvAction, out lvRowsAffected, ref this.m_ErrorObj, lvParams) > 0;

			// The insert runs only when the update touched no rows. Any exception from it is
			// swallowed, so the method just returns false.
			if (lvRowsAffected == 0)
			{
				ExDataTable lvSchemaTable = null;
				DataSvc.GetSpecifyTableSchemaInfo(ATableName, out lvSchemaTable);
				if (IsExistsBrand(lvSchemaTable))
				{
					// The literal 1 fills m_rec_state, the same state that marks deleted rows in
					// incoming data; the three "?" take key, version and brand in that order.
					lvAction = string.Format("insert into {0}({1},{2},{3},{4}) values(?,?,?,1) ",
						ATableName, "m_sync_id", "m_row_version", "m_brand_id", "m_rec_state");
					DataSvc.CreateDBParameters(3, out lvParams);
					lvParams[0].Value = ASyncID;
					lvParams[1].Value = AMaxRowversion;
					lvParams[2].Value = ABrandID;
				}
				else
				{
					lvAction = string.Format("insert into {0}({1},{2},{3}) values(?,?,1) ",
						ATableName, "m_sync_id", "m_row_version", "m_rec_state");
					DataSvc.CreateDBParameters(2, out lvParams);
					lvParams[0].Value = ASyncID;
					lvParams[1].Value = AMaxRowversion;
				}


				try
				{
					lvResult = DataSvc.Execute(lvAction, out lvRowsAffected, ref this.m_ErrorObj, lvParams) > 0;
				}
				catch
				{
				}
			}

			return lvResult;
		}
		/// <summary>
		/// Sets m_row_version on every row of the table to AMaxRowversion. If no row is affected,
		/// it inserts a row holding only that version, reusing the same single parameter; insert
		/// errors are swallowed.
		/// </summary>
		private bool TransactAllRowversion(string ABrandID, string ATableName, long AMaxRowversion)
		{
			bool lvResult = false;
			string lvAction = string.Format("update {0} set {1} = ? ",
				ATableName, "m_row_version");

			//执行查询条件
			IDataParameter[] lvParams = null;
			DataSvc.CreateDBParameters(1, out lvParams);
			lvParams[0].Value = AMaxRowversion;
			long lvRowsAffected = 0;
			lvResult = DataSvc.Execute(lvAction, out lvRowsAffected, ref this.m_ErrorObj, lvParams) > 0;

			if (lvRowsAffected == 0)
			{
				lvAction = string.Format("insert into {0}({1}) values(?) ",
					ATableName, "m_row_version");

				try
				{
					lvResult = DataSvc.Execute(lvAction, out lvRowsAffected, ref this.m_ErrorObj, lvParams) > 0;
				}
				catch
				{
				}
			}
			return lvResult;
		}
		/// <summary>
		/// 判断是否为价格字段
		/// </summary>
		/// <param name="AColName">字段名</param>
		/// <returns>是否为价格字段</returns>
		private bool IsPriceCol(string AColName)
		{
			// Matches exactly the ten names m_pricegrade_1 to m_pricegrade_10. The switch compares
			// case-sensitively, so "m_pricegrade_11" and "M_PRICEGRADE_1" both return false.
			bool lvResult = false;
			switch (AColName)
			{
				case "m_pricegrade_1":
				case "m_pricegrade_2":
				case "m_pricegrade_3":
				case "m_pricegrade_4":
				case "m_pricegrade_5":
				case "m_pricegrade_6":
				case "m_pricegrade_7":
				case "m_pricegrade_8":
				case "m_pricegrade_9":
				case "m_pricegrade_10":
					lvResult = true;
					break;

			}


			return lvResult;
		}
		/// <summary>
		/// 默认为新增加的行，如果已经存在则为更新
		/// </summary>
		/// <param name="ATableName">当前处理的物理数据表</param>
		/// <param name="ASyncID">当前处理的主键值</param>
		/// <returns>默认为新增加的行，如果已经存在则为更新 </returns>
		protected bool IsNew(string ATableName, long ASyncID)
		{
			// Defaults to false, so a query that fails or returns no row makes the caller treat
			// the key as existing and build an update.
			bool lvResult = false;
			//查询条件
			string lvSQLString = string.Format("select count(1) as m_count from {0} where m_sync_id = ?", ATableName);

			//执行查询条件
			IDataParameter[] lvParams = null;
			DataSvc.CreateDBParameters(1, out lvParams);
			lvParams[0].Value = ASyncID;
			DataTable lvTable = null;

			lvResult = DataSvc.GetDataTable(lvSQLString, ref lvTable, ref this.m_ErrorObj, lvParams) > 0;

			// A count of 0 means the key is absent, so the row is new; any positive count means it
			// exists.
			if (lvResult && lvTable.Rows.Count > 0)
			{
				DataRow lvRow = lvTable.Rows[0];
				if (ExConvert.ToInt32(lvRow["m_count"]) > 0)
				{
					lvResult = false;
				}
				else
				{
					lvResult = true;
				}
			}
			return lvResult;
		}

		#region IPriceSubscribeService 成员
		/// <summary>
		/// 执行Insert,Update,Delete 动作,指定指定品牌的表里.
		/// </summary>
		/// <param name="AData">指定品牌下的数据信息</param>
		/// <param name="ARequestTableData">用户请求更新表信息</param>
		/// <param name="ASysData">系统信息</param>
		public void ExecCommit(byte[] AData, ref byte[] ARequestTableData, ref byte[] ASysData)
		{
			// Unbranded commit: the whole data set goes through UpdateLocalData, and ASysData is
			// not touched.
			this.UpdateLocalData(AData, ref ARequestTableData);
		}
		/// <summary>
		/// 执行Insert,Update,Delete 动作,指定指定品牌的表里.
		/// </summary>
		/// <param name="ABrandID">指定的品牌</param>
		/// <param name="AData">指定品牌下的数据信息</param>
		/// <param name="ARequestTableData">用户请求更新表信息</param>
		/// <param name="ASysData">系统信息</param>
		public void ExecCommit(string ABrandID, byte[] AData, ref byte[] ARequestTableData, ref byte[] ASysData)
		{
			// UpdateData runs first; the price grades in the same bytes are then written to
			// T_Model_MaterialColor, so they take effect after it.
			this.UpdateData(ABrandID, AData, ref ARequestTableData);
			SaveColorPriceGrade(AData);
		}
		/// <summary>
		/// 获取指定品牌下要更新的记录版本号(最大记录版本号)
		/// </summary>
		/// <param name="ABrandID">指定的品牌编号</param>
		/// <param name="ARequestTableData">用户的最小版本要求信息</param>
		/// <param name="ASysData">系统同要的信息</param>
		public void GetPublishTableLastTime(string ABrandID, ref byte[] ARequestTableData, ref byte[] ASysData)
		{
			// DataSvc is disposed when the block ends, even if the update throws.
			using (this.DataSvc)
			{
				SetLocalTableLastTime(ABrandID, ref ARequestTableData);
			}
		}
		/// <summary>
		/// 获取要更新的记录版本号(最大记录版本号)
		/// </summary>
		/// <param name="ARequestTableData">用户的最小版本要求信息</param>
		/// <param name="ASysData">系统同要的信息</param>
		public void GetPublishTableLastTime(ref byte[] ARequestTableData, ref byte[] ASysData)
		{
			// Same disposal pattern as the brand overload.
			using (this.DataSvc)
			{
				SetLocalTableLastTime(ref ARequestTableData);
			}
		}
		/// <summary>
		/// #此接口用于还原价格数据
		/// </summary>
		/// <param name="AData">价格数据</param>
		/// <param name="ASysData">系统信息</param>
		public bool RevertBrandPrice(byte[] AData, ref byte[] ASysData)
		{
			// Returns false for null data, an empty table, or a table unknown to the local
			// database; otherwise the result of UpdateComponentPice.
			bool lvResult = false;
			if (AData != null)
			{
				ExDataTable lvTable = ExDataTable.SetData(AData);
				if ((lvTable != null) && (lvTable.Rows.Count > 0))
				{
					using (this.DataSvc)
					{
						lvResult = UpdateComponentPice(lvTable);
					}
				}
			}

			return lvResult;
		}
		/// <summary>
		/// #此接口用于还原价格信息
		/// </summary>
		/// <param name="ATable">价格数据表</param>
		private bool UpdateComponentPice(ExDataTable ATable)
		{
			// Writes only the price-grade columns back into rows that already exist locally,
			// matched on m_sync_id. Rows missing locally are skipped without error. The result
			// reflects the last row written, and the first failed write ends the loop.
			bool lvResult = false;
			long lvSyncId = 0;
			//生成对应的命令，并且连接
			IErrorMsg lvMsg = GetErrorObj(ref this.m_ErrorObj);//错误消息
			StringBuilder SQLSring = new StringBuilder();//1.insert into Table(字段连接串） 2。update table set （字段串）= 字段
			StringBuilder ValueString = new StringBuilder();//生成Values
			IDataParameter[] lvParams = null;
			IDataParameter lvParam = null;
			List<IDataParameter> lvList = new List<IDataParameter>();

			int lvColumnCount = ATable.Columns.Count;
			string lvAction = string.Empty;

			// As in UpdateSpecifityTable, the PK property can rename the incoming key column, but
			// matching always uses the local m_sync_id.
			string syncIDFieldName = "m_sync_id";
			if (ATable.FindProperty("PK"))
			{
				byte[] defaultValue = ATable.GetDataPropertyValue("PK");
				syncIDFieldName = StringHelper.ToString(defaultValue);
			}

			if (!IsLocalTable(ATable.TableName))
			{
				return lvResult;
			}

			for (int i = 0; i < ATable.Rows.Count; i++)
			{
				lvList.Clear();
				DataRow lvRow = ATable.Rows[i];
				lvSyncId = ExConvert.ToInt64(lvRow[syncIDFieldName]);//获取主键值
				SQLSring.Remove(0, SQLSring.Length);//在生成SQL语句前先把Sql字符串给清除
				ValueString.Remove(0, ValueString.Length);
				//判断数据记录是否已经存在
				//先根据主键值判断，m_sync_id如果没有就不处理，否则为更新
				bool lvIsNew = IsNew(ATable.TableName, lvSyncId);
				if (!lvIsNew)
				{
					for (int j = 0; j < lvColumnCount; j++)//处理一行记录
					{
						string lvFName = ATable.Columns[j].ColumnName;

						if (IsPriceCol(lvFName) && !lvIsNew)
						{ //处理价格
							SQLSring.Append(string.Format("{0} = ?", lvFName));
							lvParam = new OleDbParameter();
							lvList.Add(lvParam);
							lvParam.DbType = CCommonOperation.GetDBParamType(ATable.Columns[j].DataType);
							lvParam.Value = lvRow[j];
							if (j < lvColumnCount - 1)
							{
								SQLSring.Append(",");
								ValueString.Append(",");
							}
						}
					}

					// Same trailing-comma trim as in UpdateSpecifityTable, needed when the last
					// column is not a price column.
					if ((SQLSring.Length > 0) && (SQLSring[SQLSring.Length - 1] == ',')) SQLSring.Length--;
					lvAction = string.Format("update {0} set {1} where m_sync_id = ? ",
					   ATable.TableName, SQLSring.ToString());
					// The key parameter comes last to match the final "?" in the WHERE clause.
					lvParam = new OleDbParameter();
					lvParam.Value = lvSyncId;
					lvList.Add(lvParam);



					long lvRowsChanged = 0;
					lvParams = lvList.ToArray();
					lvResult = DataSvc.Execute(lvAction, out lvRowsChanged, ref this.m_ErrorObj, lvParams) > 0;
					if (!lvResult)
					{
						break;
					}
				}
			}

			return lvResult;
		}
		#endregion

		#region IBaseSubscribeService 成员
		/// <summary>
		/// 得到指定品牌的用户最新的版本
		/// </summary>
		/// <param name="ABrandID">指定的品牌</param>
		/// <param name="ASysData">系统信息</param>
		/// <returns>使用的版本</returns>
		public long GetBrandVersion(string ABrandID, ref byte[] ASysData)
		{
			// Reads the brand's m_price_publish_version from T_Brand_Milestone and returns 0 when
			// the brand has no row. The data service is disposed when the using block ends.
			long lvResult = 0;
			using (IDataAccess lvDataSvc = m_DataSvc as IDataAccess)
			{
				string lvFilter = string.Format("({0} = ?)", "m_brand_id");
				IDataParameter[] lvParams = null;
				DataSvc.CreateDBParameters(1, out lvParams);
				lvParams[0].Value = ABrandID;

				DataTable lvTable = null;
				string lvFields = "m_price_publish_version";
				m_DataSvc.Select("T_Brand_Milestone", lvFields, lvFilter, out lvTable, lvParams);
				if ((lvTable != null) && (lvTable.Rows.Count > 0))
				{
					lvResult = ExConvert.ToInt64(lvTable.Rows[0]["m_price_publish_version"]);
				}
			}
			return lvResult;
		}
		/// <summary>
		/// 设置本品牌的指定版本
		/// </summary>
		/// <param name="ABrandID">指定的品牌ID</param>
		/// <param name="AVersion">指定要到的版本</param>
		/// <param name="ASysData">系统信息</param>
		/// <returns>执行是否成功</returns>
		public bool UpdateLocalBrandVersion(string ABrandID, long AVersion, ref byte[] ASysData)
		{
			// Upserts the brand's publish version: it updates the existing T_Brand_Milestone row,
			// or inserts one when GetBrandVervsion finds none. Exceptions are recorded through
			// ErrorTransact rather than thrown.
			bool lvResult = false;
			try
			{
				DataTable lvTable = null;
				string lvFilter;
				IDataParameter[] lvParams;
				IDataParameter[] lvParam;
				IDataParameter lvDataParam;
				using (IDataAccess lvDataSvc = m_DataSvc as IDataAccess)
				{
					lvTable = GetBrandVervsion(ABrandID);
					if ((lvTable != null) && (lvTable.Rows.Count > 0))
					{
						lvFilter = string.Format("({0} = ?) ", "m_brand_id");
						lvParams = null;
						lvParam = null;

						// The new value and the WHERE value travel in separate arrays: lvParam
						// holds m_price_publish_version, and lvParams holds the brand for the
						// single "?" in lvFilter.
						DataSvc.CreateDBParameters(1, out lvParam);
						lvDataParam = lvParam[0];
						lvDataParam.ParameterName = "m_price_publish_version";
						lvDataParam.DbType = DbType.Int64;
						lvDataParam.Value = AVersion;
						DataSvc.CreateDBParameters(1, out lvParams);
						lvParams[0].Value = ABrandID;

						lvResult = DataSvc.Update("T_Brand_Milestone", lvFilter, lvParam, lvParams) > 0;
					}
					else
					{

						lvParams = null;
						lvDataParam = null;
						lvParam = null;

						// On insert, the parameter names serve as the column names, so only brand
						// and version are written.
						DataSvc.CreateDBParameters(2, out lvParams);
						lvDataParam = lvParams[0];
						lvDataParam.ParameterName = "m_brand_id";
						lvDataParam.DbType = DbType.String;
						lvDataParam.Value = ABrandID;

						lvDataParam = lvParams[1];
						lvDataParam.ParameterName = "m_price_publish_version";
						lvDataParam.DbType = DbType.Int64;
						lvDataParam.Value = AVersion;

						lvResult = DataSvc.Insert("T_Brand_Milestone", lvParams) > 0;
					}
				}
			}
			catch (Exception e)
			{
				ErrorTransact(e, ref m_ErrorObj);
			}
			finally
			{
				// ASysData is always replaced with the serialized error state, on success as well
				// as on failure.
				ASysData = this.EndTransactSystemData(m_ErrorObj);
			}
			return lvResult;
		}

		private DataTable GetBrandVervsion(string ABrandID)
		{
			// Returns every column of the brand's T_Brand_Milestone rows; an empty table or null
			// means the brand has no entry yet.
			DataTable lvTable = null;

			string lvFilter = string.Format("({0} = ?) ", "m_brand_id");
			IDataParameter[] lvParams = null;
			DataSvc.CreateDBParameters(1, out lvParams);
			lvParams[0].Value = ABrandID;

			string lvFields = "*";
			DataSvc.Select("T_Brand_Milestone", lvFields, lvFilter, out lvTable, lvParams);

			return lvTable;

		}
		#endregion

		#region IPriceSubscribeService 成员
		/// <summary>
		/// 执行Insert,Update,Delete 动作,指定指定品牌的表里(IPriceSubscribeService)
		/// </summary>
		/// <param name="AParamData">当前的参数数据</param>
		/// <param name="AData">指定品牌下的数据信息</param>
		/// <param name="ARequestTableData">用户请求更新表信息</param>
		/// <param name="ASysData">系统信息</param>
		public void ExecCommit(byte[] AParamData, byte[] AData, ref byte[] ARequestTableData, ref byte[] ASysData)
		{
			// AData here is a single serialized table, not a data set, and it is applied against
			// the serialized request table. Nothing happens when the parameter list cannot be
			// read.
			LogManagerHelper lvLogHelper = new LogManagerHelper();
			IDataParameterList lvParams = CDataParameterList.SetData(AParamData);
			if (lvParams != null)
			{
				IExDataParameter lvBrandParam;
				lvBrandParam = lvParams.Find("BrandID");
				string lvBrandID = ExConvert.ToString(lvBrandParam.Value);

				ExDataTable lvDataTable = ExDataTable.SetData(AData);
				ExDataTable lvRequestTable = ExDataTable.SetData(ARequestTableData);
				UpdateLocalDataV1(lvDataTable, ref lvRequestTable);
			}
		}
		/// <summary>
		/// 获取指定品牌下要更新的记录版本号(最大记录版本号)(IPriceSubscribeService)
		/// </summary>
		/// <param name="AParamData">当前的参数数据</param>
		/// <param name="ARequestTableData">用户的最小版本要求信息</param>
		/// <param name="ASysData">系统同要的信息</param>
		public void GetPublishTableLastTime(byte[] AParamData, ref byte[] ARequestTableData, ref byte[] ASysData)
		{
			// Takes the brand from the "BrandID" entry of the serialized parameter list and
			// delegates to the brand overload, which disposes DataSvc when done.
			LogManagerHelper lvLogHelper = new LogManagerHelper();
			IDataParameterList lvParams = CDataParameterList.SetData(AParamData);
			if (lvParams != null)
			{
				IExDataParameter lvBrandParam;
				lvBrandParam = lvParams.Find("BrandID");
				string lvBrandID = ExConvert.ToString(lvBrandParam.Value);

				GetPublishTableLastTime(lvBrandID, ref ARequestTableData, ref ASysData);
			}
		}
		#endregion
		#region IPriceSubscribeService 成员

		#region IBaseSubscribeService 成员

		/// <summary>
		/// Explicit implementation that only delegates to the base class.
		/// </summary>
		int IBaseSubscribeService.Nothing()
		{
			return base.Nothing();
		}

		#endregion

		#region IService 成员

		/// <summary>
		/// Same delegation for the IService member.
		/// </summary>
		int IService.Nothing()
		{
			return base.Nothing();
		}

		#endregion

		#endregion


	}
}
