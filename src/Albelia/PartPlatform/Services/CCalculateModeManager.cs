/*
 * Stores and reads calculation-mode rows in T_Price_CalculateMode, each with up to ten price-grade
 * values kept in a separate price-group grade table keyed by brand, mode ID and grade name. The
 * public entry points unpack a table from a byte array through Vdata and bracket their work with
 * BeginTransactSystemData and EndTransactSystemData. The private helpers open a transaction, write
 * row by row, and then commit or cancel. Inserts take a new mode ID from a sequence and hand back
 * a table that maps each client m_rid to its new identity. Removal sets m_rec_state to 1 and
 * deletes the mode's grade rows. Loads add ten m_pricegrade_N columns and fill them from the grade
 * table.
 */
using System;
using System.Data;

using quaveTia.Common;
using quaveTia.Common.Data;

using Albelia.PartPlatform.Common;
using Albelia.PartPlatform.Common.Interfaces;

namespace Albelia.PartPlatform.Services
{
	/// <summary>
	/// 计算方式的维护与查询服务。
	/// </summary>
	public class CCalculateModeManager : CBaseDBManager, ILocalCalculateModeService, ICalculateModeService, ILocalCalculateModeQueryService, ICalculateModeQueryService, IService
	{
		#region 构造函数

		public CCalculateModeManager() : base()
		{
			m_IsOutputLog = false;
		}

		#endregion

		#region 局部方法

		/// <summary>
		/// Inserts every row of ATable inside one transaction and writes each row's grades. It
		/// fills ANewIDTable only when the commit succeeds, so on failure it stays null. An empty
		/// ATable leaves Success false, so the transaction is cancelled and false is returned.
		/// </summary>
		private bool AddToDB(DataTable ATable, out ExDataTable ANewIDTable, ref IErrorMsg AErrorObj)
		{
			bool Success = false;
			ANewIDTable = null;

			//新单别表
			ExDataTable strNewIDTable = base.GetNewIDSchema("NewIDFieldDefine");

			// 新单别RID
			long ANewIDValue = 0;
			IDataParameter[] ParamArray = null;
			IDataParameter Param = null;

			// Thirteen parameters, one per inserted column; slots 0 to 12 below must stay in step
			// with this count.
			DataSvc.CreateDBParameters(13, out ParamArray);

			//开启事务
			DataSvc.BeginTrans(ref AErrorObj);

			// If BeginTrans reports an error, nothing is written and false comes back with the
			// error left in AErrorObj.
			if (AErrorObj.IsOK == true)
			{
				foreach (DataRow Row in ATable.Rows)
				{
					// 生成计算方式ID
					ANewIDValue = long.Parse(DataSvc.MakeSequence(PriceSequenceDefine.CalculateModeID, "", 0, DBFieldDataType.GUID_TYPE));

					//品牌编码
					Param = ParamArray[0];
					base.SetValue("m_brand_id", DbType.String, Row, ref Param);

					//计算方式单别
					Param = ParamArray[1];
					Param.ParameterName = "m_calculate_mode_id";
					Param.DbType = DbType.Int64;
					// The mode ID is bound from the generated sequence value, not from the row.
					Param.Value = ANewIDValue;
					//计算方式名称
					Param = ParamArray[2];
					base.SetValue("m_name", DbType.String, Row, ref Param);
					//显示名称
					Param = ParamArray[3];
					base.SetValue("m_display_name", DbType.String, Row, ref Param);
					//最小数量
					Param = ParamArray[4];
					base.SetValue("m_minamount", DbType.Double, Row, ref Param);
					//计算单位
					Param = ParamArray[5];
					base.SetValue("m_computunit", DbType.String, Row, ref Param);
					//计算公式
					Param = ParamArray[6];
					base.SetValue("m_expressions", DbType.String, Row, ref Param);
					//计算进位
					Param = ParamArray[7];
					base.SetValue("m_pricecarry", DbType.Int16, Row, ref Param);
							
					//计算定量因子1
					Param = ParamArray[8];
					base.SetValue("m_calculate_1", DbType.String, Row, ref Param);
					//计算定量因子2
					Param = ParamArray[9];
					base.SetValue("m_calculate_2", DbType.String, Row, ref Param);
					//计算定量因子3
					Param = ParamArray[10];
					base.SetValue("m_calculate_3", DbType.String, Row, ref Param);
					//记录状态
					Param = ParamArray[11];
					Param.ParameterName = "m_rec_state";
					Param.DbType = DbType.Int16;
					// New rows start with m_rec_state 0; the removal paths set it to 1.
					Param.Value = 0;
					//计算指数调整模式
					Param = ParamArray[12];
					base.SetValue("m_adjustmode_id", DbType.Int32, Row, ref Param);

					// A zero affected-row count ends the loop, and the transaction is then
					// cancelled below.
					Success = DataSvc.Insert("T_Price_CalculateMode", ParamArray, ref AErrorObj) > 0;
					if (!Success)
					{
						break;
					}
					// The ID must be in the row before SavePriceGrade, because TransactPriceGrade
					// reads m_calculate_mode_id from the row to key the grade records.
					Row["m_calculate_mode_id"] = ANewIDValue;
					Success = SavePriceGrade(Row);
					if (Success)
					{
						DataRow NewRow = strNewIDTable.NewRow();
						NewRow["m_OldRID"] = ExConvert.ToInt64(Row["m_rid"]);
						// The identity is read with session scope after this row's insert and its
						// grade writes.
						NewRow["m_NewRID"] = DataSvc.GetIdentity(EDatabaseName.EPPSDB, "T_Price_CalculateMode", Identity_Scope.Session);
						NewRow["m_ID"] = ANewIDValue.ToString();
						strNewIDTable.Rows.Add(NewRow);
					}
					else
					{
						Success = false;
					}
				}

				// Commits only when the last step of every processed row succeeded; otherwise the
				// whole batch is cancelled.
				if (Success)
				{
					//提交事务服务
					DataSvc.CommitAndReserveService(ref AErrorObj);

					if (AErrorObj.IsOK == true)
					{
						// The mapping rows are marked unchanged before they are handed to the
						// caller.
						strNewIDTable.AcceptChanges();
						ANewIDTable = strNewIDTable;
					}
					else
					{
						DataSvc.CancelTrans(ref AErrorObj);
						Success = false;
					}
				}
				else
				{
					DataSvc.CancelTrans(ref AErrorObj);
				}
			}

			return Success;
		}

		/// <summary>
		/// 价格等级的事务操作
		/// </summary>
		/// <param name="ARow">数据行</param>
		/// <returns>事务操作是否成功</returns>
		private bool SavePriceGrade(DataRow ARow)
		{
			bool Success = false;

			DataColumn tmpColumn;

			//价格等级操作
			for (int i = 0; i < ARow.Table.Columns.Count; i++)
			{
				tmpColumn = ARow.Table.Columns[i];

				switch (tmpColumn.ColumnName)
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
						Success = TransactPriceGrade(ARow, tmpColumn.ColumnName);
						break;
				}
			}
			// The returned value is true whatever the individual TransactPriceGrade calls
			// returned.
			Success = true;

			return Success;
		}

		/// <summary>
		/// Chooses the grade operation from existence and value. An existing grade with value 0 is
		/// deleted, and an existing grade with any other value, negatives included, is updated. A
		/// missing grade is inserted only when its value is above 0; otherwise nothing is written
		/// and true is returned. For example, grade 3 absent with 12.5 is inserted; if it is later
		/// saved as 0, it is deleted.
		/// </summary>
		private bool TransactPriceGrade(DataRow ARow, string AGradeName)
		{
			bool Success = false;

			string strBrandID = ARow["m_brand_id"].ToString();
			// The mode ID is read as int here, while AddToDB generates it as long.
			int PriceGroupID = ExConvert.ToInt32(ARow["m_calculate_mode_id"]);
			double Calue = ExConvert.ToDouble(ARow[AGradeName]);
			if (IsExistsGrade(strBrandID, PriceGroupID, AGradeName))
			{
				if (Calue == 0.0)
				{
					Success = RemovePriceGradeFromDB(strBrandID, PriceGroupID, AGradeName);
				}
				else
				{
					Success = SavePriceGradeToDB(strBrandID, PriceGroupID, AGradeName, Calue);
				}
			}
			else
			{
				if (Calue > 0.0)
				{
					Success = InsertPriceGradeToDB(strBrandID, PriceGroupID, AGradeName, Calue);
				}
				else
				{
					Success = true;
				}
			}

			return Success;
		}

		/// <summary>
		/// Counts grade rows matching brand, group and grade name. It returns true only when the
		/// select reports rows and the count exceeds zero.
		/// </summary>
		private bool IsExistsGrade(string ABrandID, int APriceGroupID, string AGradeName)
		{
			bool Success = false;

			string FilterCondition = string.Format("({0} = ?) and ({1} = ?) and ({2} = ?)", TPriceGroupPriceGradeDefine.BrandID,
				TPriceGroupPriceGradeDefine.PriceGroupID, TPriceGroupPriceGradeDefine.GradeName);

			IDataParameter[] ParamArray = null;

			DataSvc.CreateDBParameters(3, out ParamArray);

			// The values fill the ? placeholders by position, so their order must match the
			// filter's field order.
			ParamArray[0].Value = ABrandID;
			ParamArray[1].Value = APriceGroupID;
			ParamArray[2].Value = AGradeName;

			string SelectFields = "count(1) as m_count";
			DataTable ResultTable = null;
			if (DataSvc.Select(TPriceGroupPriceGradeDefine.TableName, SelectFields, FilterCondition, out ResultTable, ParamArray) > 0)
			{
				if (ResultTable != null && ResultTable.Rows.Count > 0)
				{
					Success = ExConvert.ToInt32(ResultTable.Rows[0]["m_count"]) > 0;
				}
			}

			return Success;
		}
		/// <summary>
		/// Writes one grade row with its value; the result is true when at least one row was
		/// inserted.
		/// </summary>
		private bool InsertPriceGradeToDB(string ABrandID, int APriceGroupID, string AGradeName, double AValue)
		{
			bool Success = false;

			IDataParameter[] ParamArray = null;
			IDataParameter Param = null;

			DataSvc.CreateDBParameters(4, out ParamArray);
			//品牌编码
			Param = ParamArray[0];
			Param.ParameterName = TPriceGroupPriceGradeDefine.BrandID;
			Param.DbType = DbType.String;
			Param.Value = ABrandID;
			//价格组单别
			Param = ParamArray[1];
			Param.ParameterName = TPriceGroupPriceGradeDefine.PriceGroupID;
			Param.DbType = DbType.Int32;
			Param.Value = APriceGroupID;
			//价格等级名称
			Param = ParamArray[2];
			Param.ParameterName = TPriceGroupPriceGradeDefine.GradeName;
			Param.DbType = DbType.String;
			Param.Value = AGradeName;
			//价格等级值
			Param = ParamArray[3];
			Param.ParameterName = TPriceGroupPriceGradeDefine.Value;
			Param.DbType = DbType.Double;
			Param.Value = AValue;

			Success = DataSvc.Insert(TPriceGroupPriceGradeDefine.TableName, ParamArray) > 0;
 
			return Success;
		}
		/// <summary>
		/// Updates only the Value column of the one grade row that matches. PartParamArray holds
		/// the new value and ParamArray the positional filter values; zero updated rows gives
		/// false.
		/// </summary>
		private bool SavePriceGradeToDB(string ABrandID, int APriceGroupID, string AGradeName, double AValue)
		{
			bool Success = false;

			string FilterCondition = string.Format("({0} = ?) and ({1} = ?) and ({2} = ?)", TPriceGroupPriceGradeDefine.BrandID,
				TPriceGroupPriceGradeDefine.PriceGroupID, TPriceGroupPriceGradeDefine.GradeName);

			IDataParameter[] PartParamArray = null;
			IDataParameter Param = null;

			IDataParameter[] ParamArray = null;

			DataSvc.CreateDBParameters(1, out PartParamArray);
			//价格等级值
			Param = PartParamArray[0];
			Param.ParameterName = TPriceGroupPriceGradeDefine.Value;
			Param.DbType = DbType.Double;
			Param.Value = AValue;

			DataSvc.CreateDBParameters(3, out ParamArray);
			ParamArray[0].Value = ABrandID;
			ParamArray[1].Value = APriceGroupID;
			ParamArray[2].Value = AGradeName;

			Success = DataSvc.Update(TPriceGroupPriceGradeDefine.TableName, FilterCondition, PartParamArray, ParamArray) > 0;

			return Success;
		}
		/// <summary>
		/// Deletes every grade row of a brand and mode. Because success requires at least one
		/// deleted row, callers treat a mode with no stored grades as a failure.
		/// </summary>
		private bool RemovePriceGradeFromDB(string ABrandID, long APriceGroupID)
		{
			bool Success = false;

			string FilterCondition = string.Format("({0} = ?) and ({1} = ?)", TPriceGroupPriceGradeDefine.BrandID,
				TPriceGroupPriceGradeDefine.PriceGroupID);

			IDataParameter[] ParamArray = null;

			DataSvc.CreateDBParameters(2, out ParamArray);
			ParamArray[0].Value = ABrandID;
			ParamArray[1].Value = APriceGroupID;

			Success = DataSvc.Delete(TPriceGroupPriceGradeDefine.TableName, FilterCondition, ParamArray) > 0;

			return Success;
		}
		/// <summary>
		/// Deletes a single grade row; as with the other writes, zero affected rows gives false.
		/// </summary>
		private bool RemovePriceGradeFromDB(string ABrandID, int APriceGroupID, string AGradeName)
		{
			bool Success = false;

			string FilterCondition = string.Format("({0} = ?) and ({1} = ?) and ({2} = ?)", TPriceGroupPriceGradeDefine.BrandID,
				TPriceGroupPriceGradeDefine.PriceGroupID, TPriceGroupPriceGradeDefine.GradeName);

			IDataParameter[] ParamArray = null;

			DataSvc.CreateDBParameters(3, out ParamArray);
			ParamArray[0].Value = ABrandID;
			ParamArray[1].Value = APriceGroupID;
			ParamArray[2].Value = AGradeName;

			Success = DataSvc.Delete(TPriceGroupPriceGradeDefine.TableName, FilterCondition, ParamArray) > 0;

			return Success;
		}

		/// <summary>
		/// Sets m_rec_state to 1 on the matching mode row, then deletes all its grade rows. It
		/// opens no transaction itself; Remove begins one before calling it and commits or cancels
		/// afterwards.
		/// </summary>
		private bool RemoveFromDB(string ABrnadID, long AModeID, ref IErrorMsg AErrorObj)
		{
			bool	Success = false;

			string FilterCondition = string.Format("({0} = ?) and ({1} = ?)", "m_brand_id", 
				"m_calculate_mode_id");
			
			CCommonOperation.TransactSQLString(ref FilterCondition);

			IDataParameter[] PartParamArray = null;
			IDataParameter PartParam = null;
			IDataParameter[] ParamArray = null;

			DataSvc.CreateDBParameters(1, out PartParamArray);

			PartParam = PartParamArray[0];
			PartParam.ParameterName = "m_rec_state";
			PartParam.DbType = DbType.Int16;
			PartParam.Value = 1;

			DataSvc.CreateDBParameters(2, out ParamArray);

			ParamArray[0].Value = ABrnadID;
			ParamArray[1].Value = AModeID;

			Success = DataSvc.Update("T_Price_CalculateMode", FilterCondition, PartParamArray, ParamArray, ref AErrorObj) > 0;
			if (Success)
			{
				Success = RemovePriceGradeFromDB(ABrnadID, AModeID);
			}

			return Success;
		}

		/// <summary>
		/// Sets m_rec_state to 1 by m_rid for each deleted row and deletes that mode's grades, all
		/// in one transaction. An empty table leaves Success false and cancels.
		/// </summary>
		private bool BatchRemoveFromDB(DataTable ADeleteTable, ref IErrorMsg AErrorObj)
		{
			bool Success = false;

			string FilterCondition = string.Format("{0} = ?", "m_rid");
			CCommonOperation.TransactSQLString(ref FilterCondition);

			IDataParameter[] PartParamArray = null;
			IDataParameter PartParam = null;
			IDataParameter[] ParamArrayCond = null;

			DataSvc.CreateDBParameters(1, out PartParamArray);

			PartParam = PartParamArray[0];
			PartParam.ParameterName = "m_rec_state";
			PartParam.DbType = DbType.Int16;
			PartParam.Value = 1;

			//组织参数
			DataSvc.CreateDBParameters(1, out ParamArrayCond);

			//开启事务
			DataSvc.BeginTrans(ref AErrorObj);
			if (AErrorObj.IsOK == true)
			{
				int intid;
				string strBrandID;

				foreach (DataRow Row in ADeleteTable.Rows)
				{
					// The rows are in the Deleted state, so only their Original version can be
					// read; the current version would throw.
					ParamArrayCond[0].Value = Row["m_rid", DataRowVersion.Original];

					Success = DataSvc.Update("T_Price_CalculateMode", FilterCondition, PartParamArray, ParamArrayCond, ref AErrorObj) > 0;
					if (!Success)
					{
						break;
					}
					strBrandID = Row["m_brand_id", DataRowVersion.Original].ToString();
					intid = ExConvert.ToInt32(Row["m_calculate_mode_id", DataRowVersion.Original]);
					// The mode ID is read as int here, whereas RemoveFromDB passes it as long.
					Success = RemovePriceGradeFromDB(strBrandID, intid);
					if (!Success)
					{
						break;
					}
					else
					{
						Success = true;
					}
				}

				if (Success)
				{
					//提交事务服务
					DataSvc.CommitAndReserveService(ref AErrorObj);
					if (AErrorObj.IsOK == false)
					{
						DataSvc.CancelTrans(ref AErrorObj);
						Success = false;
					}
				}
				else
				{
					DataSvc.CancelTrans(ref AErrorObj);
				}
			}

			return Success;
		}

		/// <summary>
		/// Splits the client table by row state and handles added, modified and deleted rows in
		/// that order. Each group goes to its own helper, which commits or cancels its own
		/// transaction, so a later failure does not undo an earlier committed group. The result is
		/// the AND of the groups that were present.
		/// </summary>
		private bool BatchSaveToDB(ref byte[] AData, ref IErrorMsg AErrorObj)
		{
			bool Success = false;
			ExDataTable ANewIDTable = null;

			if (CCommonOperation.CheckMethodParameters(AData))
			{
				ExDataTable strClientDataTable = new ExDataTable();
				strClientDataTable.Vdata = AData;

				if (strClientDataTable.Rows.Count > 0)
				{
					using (IDataAccess DataAccessService = DataSvc)
					{
						DataTable tmpModifiedData;

						Success = true;
						// GetChanges returns null when no row is in that state, hence the null
						// checks.
						DataTable tmpAddData = strClientDataTable.GetChanges(DataRowState.Added);
						if (tmpAddData != null)
						{
							Success = AddToDB(tmpAddData, out ANewIDTable, ref AErrorObj);
						}

						tmpModifiedData = strClientDataTable.GetChanges(DataRowState.Modified);
						if (tmpModifiedData != null)
						{
							// The call comes before && so modified rows are still saved after a
							// failed add; the overall result still reports the failure.
							Success = SaveToDB(tmpModifiedData, ref AErrorObj) && Success;
						}

						//删除数据
						DataTable tmpDeleteData = strClientDataTable.GetChanges(DataRowState.Deleted);

						if (tmpDeleteData != null)
						{
							Success = BatchRemoveFromDB(tmpDeleteData, ref AErrorObj) && Success;
						}
					}
				}
				else
				{
					// An unpacked table with no rows is reported through m_ErrorManager instead of
					// reaching the database.
					m_ErrorManager.RaiseException("Data is not row.");
				}
			}
			else
			{
				m_ErrorManager.RaiseException("Data is null.");
			}

			// AData is overwritten on every path: it becomes the new-ID mapping when rows were
			// added and committed, and null otherwise.
			if (ANewIDTable != null)
			{
				AData = ANewIDTable.Vdata;
			}
			else
			{
				AData = null;
			}

			return Success;
		}

		/// <summary>
		/// Updates each row by its m_rid, rewriting eleven columns, then reconciles its grades, all
		/// in one transaction. Brand and mode ID are not rewritten. An empty table leaves Success
		/// false and cancels.
		/// </summary>
		private bool SaveToDB(DataTable ANewDataTable, ref IErrorMsg AErrorObj)
		{
			bool		Success = false;

			IDataParameter[] ConditionParam = null;
			IDataParameter[] ParamArray = null;
			IDataParameter	Param = null;

			string FilterCondition = string.Format("{0} = ?", "m_rid");
			CCommonOperation.TransactSQLString(ref FilterCondition);

			DataSvc.CreateDBParameters(1, out ConditionParam);
			DataSvc.CreateDBParameters(11, out ParamArray);

			//开启事务
			DataSvc.BeginTrans(ref AErrorObj);

			if (AErrorObj.IsOK == true)
			{
				foreach (DataRow Row in ANewDataTable.Rows)
				{
					//计算方式名称
					Param = ParamArray[0];
					base.SetValue("m_name", DbType.String, Row, ref Param);
					//显示名称
					Param = ParamArray[1];
					base.SetValue("m_display_name", DbType.String, Row, ref Param);
					//最小数量
					Param = ParamArray[2];
					base.SetValue("m_minamount", DbType.Double, Row, ref Param);
					//计算单位
					Param = ParamArray[3];
					base.SetValue("m_computunit", DbType.String, Row, ref Param);
					//计算公式
					Param = ParamArray[4];
					base.SetValue("m_expressions", DbType.String, Row, ref Param);
					
					//计算进位
					Param = ParamArray[5];
					base.SetValue("m_pricecarry", DbType.Int16, Row, ref Param);
							
					//计算定量因子1
					Param = ParamArray[6];
					base.SetValue("m_calculate_1", DbType.String, Row, ref Param);
					//计算定量因子2
					Param = ParamArray[7];
					base.SetValue("m_calculate_2", DbType.String, Row, ref Param);
					//计算定量因子3
					Param = ParamArray[8];
					base.SetValue("m_calculate_3", DbType.String, Row, ref Param);
					//记录状态
					Param = ParamArray[9];
					Param.ParameterName = "m_rec_state";
					Param.DbType = DbType.Int16;
					Param.Value = 0;
					//计算指数调整模式
					Param = ParamArray[10];
					base.SetValue("m_adjustmode_id", DbType.Int32, Row, ref Param);

					// Uses the row's current m_rid as the update key.
					ConditionParam[0].Value = Row["m_rid"];

					Success = DataSvc.Update("T_Price_CalculateMode", FilterCondition, ParamArray, ConditionParam, ref AErrorObj) > 0;
					if (!Success)
					{
						break;
					}
					//价格等级操作
					Success = SavePriceGrade(Row);
					if (Success)
					{
						Success = true;
					}
					else
					{
						Success = false;
						break;
					}
				}

				if (Success)
				{
					//提交事务服务
					DataSvc.CommitAndReserveService(ref AErrorObj);
					if (AErrorObj.IsOK == false)
					{
						DataSvc.CancelTrans(ref AErrorObj);
						Success = false;
					}
				}
				else
				{
					DataSvc.CancelTrans(ref AErrorObj);
				}
			}

			return	Success;
		}

		#endregion

		//扩展价格等级列
		private void ExpandPriceGradeField(DataTable ATable)
		{
			// Adds the columns as decimal, while TransactPriceGrade reads them back as double.
			// Adding a name that already exists throws DuplicateNameException, so each table may
			// be expanded only once.
			ATable.Columns.Add("m_pricegrade_1",typeof(decimal));
			ATable.Columns.Add("m_pricegrade_2",typeof(decimal));
			ATable.Columns.Add("m_pricegrade_3",typeof(decimal));
			ATable.Columns.Add("m_pricegrade_4",typeof(decimal));
			ATable.Columns.Add("m_pricegrade_5",typeof(decimal));
			ATable.Columns.Add("m_pricegrade_6",typeof(decimal));
			ATable.Columns.Add("m_pricegrade_7",typeof(decimal));
			ATable.Columns.Add("m_pricegrade_8",typeof(decimal));
			ATable.Columns.Add("m_pricegrade_9",typeof(decimal));
			ATable.Columns.Add("m_pricegrade_10",typeof(decimal));
		}

		#region ILocalCalculateModeService接口实现

		/// <summary>
		/// Treats every row of the unpacked table as new, whatever its RowState. Null AData returns
		/// false. On success AData is replaced by the old-to-new ID mapping; otherwise it is set to
		/// null.
		/// </summary>
		public bool Add(ref byte[] AData, ref byte[] ASysData)
		{
			bool Success = false;
			ExDataTable ANewIDTable = null;

			IErrorMsg AErrorObj = GetErrorObj(ref m_ErrorObj);

			BeginTransactSystemData(ASysData);

			try 
			{
				if(AData!=null)
				{
					ExDataTable strClientDataTable = new ExDataTable();
					strClientDataTable.Vdata = AData;
					using (IDataAccess DataAccessService = DataSvc)
					{
						Success = AddToDB(strClientDataTable, out ANewIDTable, ref AErrorObj);
					}
				}
			}
			catch (Exception ex) 
			{
				ErrorTransact(ex, ref AErrorObj);
			}
			finally
			{
				// Runs in finally, so ASysData is reassigned from AErrorObj whether or not the
				// body threw.
				ASysData = EndTransactSystemData(AErrorObj);
			}
			if (Success && ANewIDTable != null)
			{
				AData = ANewIDTable.Vdata;
			}
			else
			{
				AData = null;
			}

			return Success;
		}

		/// <summary>
		/// Delegates to BatchSaveToDB, which also rewrites AData with the new-ID mapping or null.
		/// </summary>
		public bool BatchSave(ref byte[] AData, ref byte[] ASysData)
		{
			bool Success = false;

			IErrorMsg AErrorObj = GetErrorObj(ref m_ErrorObj);

			BeginTransactSystemData(ASysData);

			try 
			{
				Success = BatchSaveToDB(ref AData, ref AErrorObj);
			}
			catch (Exception ex) 
			{
				ErrorTransact(ex, ref AErrorObj);
			}
			finally
			{
				ASysData = EndTransactSystemData(AErrorObj);
			}

			return Success;
		}

		/// <summary>
		/// Runs RemoveFromDB in its own transaction. It commits only when both the state update and
		/// the grade deletion affected rows.
		/// </summary>
		public bool Remove(string ABrnadID, long AModeID, ref byte[] ASysData)
		{
			bool Success = false;

			IErrorMsg AErrorObj = GetErrorObj(ref m_ErrorObj);

			BeginTransactSystemData(ASysData);

			try 
			{
				using (IDataAccess DataAccessService = DataSvc)
				{
					//开始事务
					DataSvc.BeginTrans(ref AErrorObj);

					// When the transaction cannot begin, nothing is changed and false is returned.
					if (AErrorObj.IsOK == true)
					{
						Success = RemoveFromDB(ABrnadID, AModeID, ref AErrorObj);
						if (Success)
						{
							DataSvc.CommitAndReserveService(ref AErrorObj);
							if (AErrorObj.IsOK == false)
							{
								DataSvc.CancelTrans(ref AErrorObj);
								Success = false;
							}
						}
						else 
						{
							DataSvc.CancelTrans(ref AErrorObj);
						}
					}
				}
			}
			catch (Exception ex) 
			{
				ErrorTransact(ex, ref AErrorObj);
			}
			finally
			{
				ASysData = EndTransactSystemData(AErrorObj);
			}

			return Success;
		}

		/// <summary>
		/// Treats every row of the unpacked table as an update keyed by m_rid, whatever its
		/// RowState. AData is not passed by ref, so nothing is returned through it.
		/// </summary>
		public bool Save(byte[] AData, ref byte[] ASysData)
		{
			bool Success = false;

			IErrorMsg AErrorObj = GetErrorObj(ref m_ErrorObj);

			BeginTransactSystemData(ASysData);

			try 
			{
				if(AData!=null)
				{
					ExDataTable strClientDataTable = new ExDataTable();
					strClientDataTable.Vdata = AData;

					using (IDataAccess DataAccessService = DataSvc)
					{
						Success = SaveToDB(strClientDataTable, ref AErrorObj);
					}
				}
			}
			catch (Exception ex) 
			{
				ErrorTransact(ex, ref AErrorObj);
			}
			finally
			{
				ASysData = EndTransactSystemData(AErrorObj);
			}

			return Success;
		}


		/// <summary>
		/// Returns all mode rows of a brand, filtered only on m_brand_id, with the ten grade
		/// columns added and filled. It returns null when nothing matches or the query fails.
		/// </summary>
		public byte[] Load(string ABrandID, ref byte[] ASysData)
		{
			byte[] AppData = null;

			IErrorMsg	AErrorObj = GetErrorObj(ref m_ErrorObj);

			BeginTransactSystemData(ASysData);

			try 
			{

				//查询条件;
				string FilterCondition = string.Format("{0} = ?", "m_brand_id");

				CCommonOperation.TransactSQLString(ref FilterCondition);
				IDataParameter[] ParamArray = null;

				DataSvc.CreateDBParameters(1, out ParamArray);
				ParamArray[0].Value = ABrandID;

				using (IDataAccess DataAccessService = DataSvc)
				{
					//查询条件;
					string SelectFields = "*";

					ExDataTable strAppDataTable = null;

					if(DataSvc.Select("T_Price_CalculateMode", SelectFields, FilterCondition, out strAppDataTable, ParamArray, ref AErrorObj) > 0)
					{
						// The grade columns must exist before SetPriceGrade writes into them.
						ExpandPriceGradeField(strAppDataTable);
						foreach (DataRow ARow in strAppDataTable.Rows)
						{
							SetPriceGrade(ABrandID, ARow);
						}
						AppData = strAppDataTable.Vdata;
					}
				}
			}
			catch (Exception ex) 
			{
				ErrorTransact(ex, ref AErrorObj);
			}
			finally
			{
				ASysData = EndTransactSystemData(AErrorObj);
			}

			return AppData;
		}

		/// <summary>
		/// Reads the grade rows of one brand and mode and copies each stored value into the
		/// matching m_pricegrade_N column. Grades with no stored row keep the value they already
		/// had in ARow. For example, stored grades 1 and 3 fill only those two columns.
		/// </summary>
		private void SetPriceGrade(string ABrandID, DataRow ARow)
		{
			long	APriceGroupID = ExConvert.ToInt64(ARow["m_calculate_mode_id"]);
			string	FilterCondition = string.Format("({0} = ?) and ({1} = ?)", TPriceGroupPriceGradeDefine.BrandID
				, TPriceGroupPriceGradeDefine.PriceGroupID);

			CCommonOperation.TransactSQLString(ref FilterCondition);

			IDataParameter[] ParamArray = null;
			DataSvc.CreateDBParameters(2, out ParamArray);
			ParamArray[0].Value = ABrandID;
			ParamArray[1].Value = APriceGroupID;

			DataTable ResultTable = null;
			if (DataSvc.Select(TPriceGroupPriceGradeDefine.TableName, "*", FilterCondition, out ResultTable, ParamArray) > 0)
			{
				if (ResultTable != null && ResultTable.Rows.Count > 0)
				{
					// Making the grade name the primary key lets GetPriceGrade look rows up with
					// Rows.Find.
					SetPrimaryKey(ResultTable, TPriceGroupPriceGradeDefine.GradeName);

					GetPriceGrade(ResultTable, "m_pricegrade_1", ref ARow);
					GetPriceGrade(ResultTable, "m_pricegrade_2", ref ARow);
					GetPriceGrade(ResultTable, "m_pricegrade_3", ref ARow);
					GetPriceGrade(ResultTable, "m_pricegrade_4", ref ARow);
					GetPriceGrade(ResultTable, "m_pricegrade_5", ref ARow);
					GetPriceGrade(ResultTable, "m_pricegrade_6", ref ARow);
					GetPriceGrade(ResultTable, "m_pricegrade_7", ref ARow);
					GetPriceGrade(ResultTable, "m_pricegrade_8", ref ARow);
					GetPriceGrade(ResultTable, "m_pricegrade_9", ref ARow);
					GetPriceGrade(ResultTable, "m_pricegrade_10", ref ARow);
				}
			}
		}
		/// <summary>
		/// Rows.Find needs a primary key on AGradeTable, or it throws MissingPrimaryKeyException; a
		/// grade name that is not found leaves ARow unchanged.
		/// </summary>
		private void GetPriceGrade(DataTable AGradeTable, string AGradeName, ref DataRow ARow)
		{
			DataRow result = AGradeTable.Rows.Find(AGradeName);
			if (result != null)
			{
				ARow[AGradeName] = result[TPriceGroupPriceGradeDefine.Value];
			}
		}

		#endregion

		#region ILocalCalculateModeQueryService接口实现

		/// <summary>
		/// Like Load, but also filters on m_calculate_mode_id, which is passed as the string
		/// AModeID. Grade columns are filled the same way, and null is returned when no row
		/// matches.
		/// </summary>
		public byte[] QueryCalculateModeByID(string ABrandID, string AModeID, ref byte[] ASysData)
		{
			byte[] AppData = null;

			IErrorMsg	AErrorObj = GetErrorObj(ref m_ErrorObj);

			BeginTransactSystemData(ASysData);

			try 
			{
				//查询条件;
				string FilterCondition = string.Format("({0} = ?) and ({1} = ?)", "m_brand_id", "m_calculate_mode_id");
				CCommonOperation.TransactSQLString(ref FilterCondition);

				IDataParameter[] ParamArray = null;
				DataSvc.CreateDBParameters(2, out ParamArray);
				ParamArray[0].Value = ABrandID;
				ParamArray[1].Value = AModeID;

				using (IDataAccess DataAccessService = DataSvc)
				{
					//查询条件;
					string SelectFields = "*";

					ExDataTable strAppDataTable = null;

					if(DataSvc.Select("T_Price_CalculateMode", SelectFields, FilterCondition, out strAppDataTable, ParamArray, ref AErrorObj) > 0)
					{
						ExpandPriceGradeField(strAppDataTable);
						foreach (DataRow ARow in strAppDataTable.Rows)
						{
							SetPriceGrade(ABrandID, ARow);
						}
						AppData = strAppDataTable.Vdata;
					}
				}
			}
			catch (Exception ex) 
			{
				ErrorTransact(ex, ref AErrorObj);
			}
			finally
			{
				ASysData = EndTransactSystemData(AErrorObj);
			}

			return AppData;
		
		}

		#endregion

		#region IService Members

		/// <summary>
		/// Explicit IService implementation that forwards to the base Nothing.
		/// </summary>
		int IService.Nothing()
		{
			return base.Nothing ();
		}

		#endregion
	}
}
