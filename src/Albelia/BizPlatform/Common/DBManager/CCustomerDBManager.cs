/*
 * Stores and looks up customer rows in the T_Customer table through the inherited DataSvc, passing
 * rows in and out as serialized ExDataTable byte buffers. Each public interface method loads the
 * caller's system data into the wrapper, calls one private worker, and on the way out merges any
 * error into the system data returned by ref. Add, Save and Remove run inside a transaction that
 * is committed only when every row operation succeeds and cancelled otherwise. Queries build a
 * parameterized where clause that filters by organ code only when one is given. The data calls
 * write their status into the shared m_ErrorObj, which the callers then check.
 */
using System;
using quaveTia.Common;

namespace Albelia.BizPlatform.Common.DBManager
{
	/// <summary>
	/// 客商数据库管理器
	/// </summary>
	public class CCustomerDBManager : quaveTia.Common.CBaseDBManager,Albelia.BizPlatform.Common.Interfaces.ICustomerManagerService,Albelia.BizPlatform.Common.Interfaces.ICustomerQueryService,Albelia.BizPlatform.Common.Interfaces.IOrganCustomerQueryService,quaveTia.Common.IService
	{
		public CCustomerDBManager()
		{
		}

		#region private method implement

		#region Customer Add

		/// <summary>
		/// Inserts each received row with a newly generated m_customer_id. On success it replaces
		/// Vdata with a table that maps each row's old m_rid to its new identity and id. It returns
		/// false, leaving Vdata unchanged, when the parameter check fails, the table is empty, the
		/// transaction cannot begin, or any insert or the commit fails.
		/// </summary>
		private bool Customer_Add(ref byte[] Vdata)
		{
			bool vResult = false;
			quaveTia.Common.Data.ExDataTable vReceivedTable;
			quaveTia.Common.Data.ExDataTable vNewIDTable;
			System.Data.IDataParameter[] vParameters;

			string vNewID;
			long vOldRID;
			System.Data.DataRow vNewIDRow;

			if(CCommonOperation.CheckMethodParameters(new object[] {Vdata}))
			{
				vReceivedTable = new quaveTia.Common.Data.ExDataTable();
				vReceivedTable.Vdata = Vdata;
				if(vReceivedTable.Rows.Count > 0)
				{
					// The mapping rows built in the loop fill the m_OldRID, m_NewRID and m_ID
					// columns of this schema.
					vNewIDTable = GetNewIDSchema("NewIDFieldDefine");
					vParameters = null;
					this.DataSvc.CreateDBParameters(15,out vParameters);
					this.DataSvc.BeginTrans(ref m_ErrorObj);
					if(m_ErrorObj.IsOK)
					{
						using(this.DataSvc)
						{
							// vResult holds the outcome of the latest insert, and the loop breaks
							// on the first failure, so after the loop false means at least one row
							// failed and the whole batch is cancelled.
							foreach(System.Data.DataRow vRow in vReceivedTable.Rows)
							{
								// The new id is written into the row before GetInsertFields reads
								// it, so the inserted record carries it.
								vNewID = DataSvc.MakeSequence(10,"",4,DBFieldDataType.ftString);
								// The incoming m_rid is captured before the insert so the caller
								// can match each returned mapping row to the row it sent.
								vOldRID = quaveTia.Common.ExConvert.ToInt64(vRow["m_rid"]);
								vRow["m_customer_id"] = vNewID;

								vParameters = DataSvc.GetInsertFields("T_Customer",vRow);
								vResult = DataSvc.Insert("T_Customer",vParameters,ref m_ErrorObj) > 0;
								if(!vResult)
									break;

								vNewIDRow = vNewIDTable.NewRow();
								vNewIDRow["m_OldRID"] = vOldRID;
								// The identity is read right after each insert and before the next
								// one, so each mapping row is paired with its own insert.
								vNewIDRow["m_NewRID"] = DataSvc.GetIdentity(quaveTia.Common.EDatabaseName.DEFAULT_ACCESS,"T_Customer");
								vNewIDRow["m_ID"] = vNewID;
								vNewIDTable.Rows.Add(vNewIDRow);
							}//foreach

							if(vResult)
							{
								// A commit that reports an error is followed by a cancel, and Add
								// then returns false even though every insert succeeded.
								DataSvc.CommitAndReserveService(ref m_ErrorObj);
								if(m_ErrorObj.IsOK)
								{
									// AcceptChanges marks the mapping rows as unchanged before the
									// table is serialized back into Vdata.
									vNewIDTable.AcceptChanges();
									if(vNewIDTable!=null)
										Vdata = vNewIDTable.Vdata;
									else
										Vdata = null;
								}
								else
								{
									DataSvc.CancelTrans(ref m_ErrorObj);
									vResult = false;
								}
							}//if vResult
							else
							{
								DataSvc.CancelTrans(ref m_ErrorObj);
							}
						}//using

					}//if m_ErrorObj.IsOK
				}//if vReceivedTable.Rows.Count>0
			}//if CheckMethodParameters

			return vResult;
		}

		#endregion

		#region Customer Save
		/// <summary>
		/// Updates 14 descriptive columns of each received row, matching on m_customer_id. The id
		/// column itself is never changed. For a row with id C1, the statement updates those
		/// columns where m_customer_id = ? with C1 bound. Unlike Add, this method reports
		/// transaction errors itself through ErrorTransact and then clears m_ErrorObj.
		/// </summary>
		private bool Customer_Save(byte[] Vdata)
		{
			bool vResult = false;
			quaveTia.Common.Data.ExDataTable vReceivedTable;
			string vWhereClause;

			string vCusCode;
			System.Data.IDataParameter[] vParameters;
			System.Data.IDataParameter[] vWhereParameters;
			System.Data.IDataParameter vParameter;

			if(CCommonOperation.CheckMethodParameters(new object[] {Vdata}))
			{

				vReceivedTable = new quaveTia.Common.Data.ExDataTable();
				vReceivedTable.Vdata = Vdata;
				if(vReceivedTable.Rows.Count > 0)
				{
					// The ? is a positional placeholder bound from vWhereParameters[0].
					vWhereClause = string.Format("{0} = ?","m_customer_id");
					GetNewIDSchema("NewIDFieldDefine");
					vParameters = null;
					vWhereParameters = null;
					vParameter = null;
					// The 14 parameter slots match the SetValue assignments below index by index.
					// Adding or removing a column means changing this count and the indices
					// together.
					DataSvc.CreateDBParameters(14,out vParameters);
					DataSvc.CreateDBParameters(1,out vWhereParameters);
					DataSvc.BeginTrans(ref m_ErrorObj);
					if(m_ErrorObj.IsOK)
					{
						using(this.DataSvc)
						{
							foreach(System.Data.DataRow vRow in vReceivedTable.Rows)
							{
								vCusCode = vRow["m_customer_id"].ToString();
								// Each SetValue call fills the parameter in its slot from the
								// named column of the current row, typed as a string.
								vParameter = vParameters[0];	SetValue("m_code",System.Data.DbType.String,vRow,ref vParameter);
								vParameter = vParameters[1];	SetValue("m_name",System.Data.DbType.String,vRow,ref vParameter);
								vParameter = vParameters[2];	SetValue("m_linkman",System.Data.DbType.String,vRow,ref vParameter);
								vParameter = vParameters[3];	SetValue("m_phone",System.Data.DbType.String,vRow,ref vParameter);
								vParameter = vParameters[4];	SetValue("m_mobile",System.Data.DbType.String,vRow,ref vParameter);
								vParameter = vParameters[5];	SetValue("m_fax",System.Data.DbType.String,vRow,ref vParameter);
								vParameter = vParameters[6];	SetValue("m_email",System.Data.DbType.String,vRow,ref vParameter);
								vParameter = vParameters[7];	SetValue("m_postalcode",System.Data.DbType.String,vRow,ref vParameter);	
								vParameter = vParameters[8];	SetValue("m_zone",System.Data.DbType.String,vRow,ref vParameter);
								vParameter = vParameters[9];	SetValue("m_address",System.Data.DbType.String,vRow,ref vParameter);
								vParameter = vParameters[10];	SetValue("m_factroyaddress",System.Data.DbType.String,vRow,ref vParameter);
								vParameter = vParameters[11];	SetValue("m_webaddress",System.Data.DbType.String,vRow,ref vParameter);
								vParameter = vParameters[12];	SetValue("m_unifycode",System.Data.DbType.String,vRow,ref vParameter);
								vParameter = vParameters[13];	SetValue("m_remark",System.Data.DbType.String,vRow,ref vParameter);
								// The key is rebound on every iteration because the parameter
								// array is reused for every row.
								vWhereParameters[0].Value = vCusCode;

								// Success means at least one record was affected. A row whose id
								// no longer exists yields zero and aborts the whole batch.
								vResult = DataSvc.Update("T_Customer",vWhereClause,vParameters,vWhereParameters,ref m_ErrorObj) > 0;
								if(!vResult)
								{
									DataSvc.CancelTrans(ref m_ErrorObj);
									break;
								}
							}//foreach

							if(vResult)
							{
								DataSvc.CommitAndReserveService(ref m_ErrorObj);
								if(!m_ErrorObj.IsOK)
									DataSvc.CancelTrans(ref m_ErrorObj);
							}
							else
							{
								DataSvc.CancelTrans(ref m_ErrorObj);
							}
							// The transaction outcome is reported and then cleared here, so only
							// exceptions reach the Save wrapper's catch.
							ErrorTransact(m_ErrorObj);
							m_ErrorManager.ClearAllError(ref m_ErrorObj);

						}//using
				
					}//if m_ErrorObj.IsOK
				}//if vReceivedTable.Rows.Count > 0
			}//if CheckMethodParameters

			return vResult;
		}

		#endregion

		#region Customer Delete
		/// <summary>
		/// Deletes the customer with the given m_customer_id in its own transaction. It returns
		/// false when no record matched. An exception cancels the transaction and is passed on
		/// through m_ErrorManager.RaiseException.
		/// </summary>
		private bool Customer_Remove(string ACustomerID)
		{
			bool vResult = false;
			string vWhereClause = string.Format("{0} = ?","m_customer_id");
			System.Data.IDataParameter[] vParameters = null;
			this.DataSvc.CreateDBParameters(1,out vParameters);
			vParameters[0].Value = ACustomerID;
	
			using(this.DataSvc)
			{
				this.DataSvc.BeginTrans(ref m_ErrorObj);
				if(m_ErrorObj.IsOK)
				{
					try
					{
						vResult = this.DataSvc.Delete("T_Customer",vWhereClause,vParameters,ref m_ErrorObj) > 0;
						if(vResult)
						{
							// The commit runs only when at least one record was deleted; otherwise
							// the transaction is cancelled and false is returned.
							this.DataSvc.CommitAndReserveService(ref m_ErrorObj);
							if(m_ErrorObj.IsOK)
								vResult = true;
							else
								this.DataSvc.CancelTrans(ref m_ErrorObj);
						}
						else
						{
							this.DataSvc.CancelTrans(ref m_ErrorObj);
						}
					}
					catch(Exception e)
					{
						this.DataSvc.CancelTrans(ref m_ErrorObj);
						m_ErrorManager.RaiseException(e.Message);
					}
				}
			}
			return vResult;
		}
		#endregion

		#region Customer Load
		/// <summary>
		/// Selects every column of T_Customer. A null or empty organ code leaves the where clause
		/// empty, so all customers are returned. When nothing matches, the result is null rather
		/// than an empty buffer.
		/// </summary>
		public byte[] Customer_Load(string AOrganCode)
		{
			byte[] vResultBuf = null;
			System.Data.IDataParameter[] vParameters;
			string vWhereClause;
			string vFields;
			quaveTia.Common.Data.ExDataTable vResultTable;
			long vResultCount;
			
			using(this.DataSvc)
			{
				vParameters = null;
				vWhereClause = string.Empty;
				if(!string.IsNullOrEmpty(AOrganCode))
				{
					vWhereClause = string.Format("({0} = ?)","m_organ_code");
					this.DataSvc.CreateDBParameters(1,out vParameters);
					vParameters[0].Value = AOrganCode;
				}
				vFields = "*";
				vResultTable = null;
				// vParameters stays null when no filter was built, matching the empty where
				// clause.
				vResultCount = this.DataSvc.Select("T_Customer",vFields,vWhereClause,out vResultTable,vParameters,ref m_ErrorObj);
				if(vResultCount > 0)
				{
					vResultBuf = vResultTable.Vdata;
				}
			}
			return vResultBuf;
		}
		#endregion

		#region Customer_QueryCustomerByCode
		/// <summary>
		/// Looks up customers by exact m_code. For example, ("O1","X") builds "(m_organ_code = ?)
		/// and (m_code = ?)" bound to O1 and X, while ("","X") builds "m_code = ?" bound to X and
		/// matches across all organs. The result is null when nothing matches.
		/// </summary>
		public byte[] Customer_QueryCustomerByCode(string AOrganCode,string ACustomerCode)
		{
			byte[] vResultBuf = null;
			System.Data.IDataParameter[] vParameters;
			string vWhereClause;
			string vFields;
			quaveTia.Common.Data.ExDataTable vResultTable;
			long vResultCount;
			
			using(this.DataSvc)
			{
				vParameters = null;
				vWhereClause = string.Empty;
				if(!string.IsNullOrEmpty(AOrganCode))
				{
					vWhereClause = string.Format("({0} = ?) and ({1} = ?)","m_organ_code","m_code");
					this.DataSvc.CreateDBParameters(2,out vParameters);
					vParameters[0].Value = AOrganCode;
					vParameters[1].Value = ACustomerCode;
				}
				else
				{
					vWhereClause = string.Format("{0} = ?","m_code");
					this.DataSvc.CreateDBParameters(1,out vParameters);
					vParameters[0].Value = ACustomerCode;
				}
				vFields = "*";
				vResultTable = null;
				vResultCount = this.DataSvc.Select("T_Customer",vFields,vWhereClause,out vResultTable,vParameters,ref m_ErrorObj);
				if(vResultCount > 0)
				{
					vResultBuf = vResultTable.Vdata;
				}
			}
			return vResultBuf;
		}
		#endregion

		#region Customer_QueryCustomerByName
		
		/// <summary>
		/// Works the same way as the code lookup but compares m_name by plain equality, so partial
		/// names do not match.
		/// </summary>
		public byte[] Customer_QueryCustomerByName(string AOrganCode,string ACustomerName)
		{
			byte[] vResultBuf = null;
			string vWhereClause;
			System.Data.IDataParameter[] vParameters;
			string vFields;
			quaveTia.Common.Data.ExDataTable vResultTable;
			long vResultCount;

			using(this.DataSvc)
			{
				vParameters = null;
				vWhereClause = string.Empty;
				if(!string.IsNullOrEmpty(AOrganCode))
				{
					vWhereClause = string.Format("({0} = ?) and ({1} = ?)","m_organ_code","m_name");
					this.DataSvc.CreateDBParameters(2,out vParameters);
					vParameters[0].Value = AOrganCode;
					vParameters[1].Value = ACustomerName;
				}
				else
				{
					vWhereClause = string.Format("{0} = ?","m_name");
					this.DataSvc.CreateDBParameters(1,out vParameters);
					vParameters[0].Value = ACustomerName;
				}
				vFields = "*";
				vResultTable = null;
				vResultCount = DataSvc.Select("T_Customer",vFields,vWhereClause,out vResultTable,vParameters,ref m_ErrorObj);
				if (vResultCount > 0)
				{
					vResultBuf = vResultTable.Vdata;
				}

			}//using
			
			return vResultBuf;

		}

		#endregion

		#region Customer_QueryCustomerByID
		/// <summary>
		/// Works the same way as the code lookup, keyed on m_customer_id, the value that Add
		/// generates.
		/// </summary>
		public byte[] Customer_QueryCustomerByID(string AOrganCode,string ACustomerID)
		{
			byte[] vResultBuf = null;
			string vWhereClause;
			System.Data.IDataParameter[] vParameters;
			string vFields;
			quaveTia.Common.Data.ExDataTable vResultTable;
			long vResultCount;

			using(this.DataSvc)
			{
				vParameters = null;
				vWhereClause = string.Empty;
				if(!string.IsNullOrEmpty(AOrganCode))
				{
					vWhereClause = string.Format("({0} = ?) and ({1} = ?)","m_organ_code","m_customer_id");
					this.DataSvc.CreateDBParameters(2,out vParameters);
					vParameters[0].Value = AOrganCode;
					vParameters[1].Value = ACustomerID;
				}
				else
				{
					vWhereClause = string.Format("{0} = ?","m_customer_id");
					this.DataSvc.CreateDBParameters(1,out vParameters);
					vParameters[0].Value = ACustomerID;
				}
				vFields = "*";
				vResultTable = null;
				vResultCount = DataSvc.Select("T_Customer",vFields,vWhereClause,out vResultTable,vParameters,ref m_ErrorObj);
				if (vResultCount > 0)
				{
					vResultBuf = vResultTable.Vdata;
				}

			}//using
			
			return vResultBuf;
		}
		#endregion

		#endregion

		#region Implementation ICustomerManagerService, ICustomerQueryService

		/// <summary>
		/// Each ICustomerManagerService and ICustomerQueryService member follows the same pattern:
		/// load ASysData into DataWrapSvc, run the worker, and always hand the updated system data
		/// back. Errors travel back in ASysData, not as exceptions.
		/// </summary>
		public bool Add(ref byte[] Vdata,ref byte[] ASysData)
		{
			bool vResult = false;
			quaveTia.Common.IErrorMsg vErrorMsg = this.GetErrorObj( ref m_ErrorObj);
			// System data must be set before the worker runs and read back in finally, so the
			// caller receives it even when an exception occurs.
			DataWrapSvc.SystemData = ASysData;
			try
			{
				vResult = Customer_Add(ref Vdata);
			}
			catch(Exception e)
			{
				// The exception is converted into vErrorMsg and not rethrown, so the caller sees
				// false together with the error in ASysData.
				ErrorTransact(e,ref vErrorMsg);
			}
			finally
			{
				// The error object is added and then cleared on every call, successful or not, so
				// nothing carries over to the next call.
				DataWrapSvc.AddError(vErrorMsg);
				this.m_ErrorManager.ClearAllError(ref vErrorMsg);
				ASysData = DataWrapSvc.SystemData;
			}
			return vResult;
		}

		/// <summary>
		/// Wraps Customer_Save. False means a row was missing, an update failed, or the commit
		/// failed.
		/// </summary>
		public bool Save(byte[] Vdata,ref byte[] ASysData)
		{
			bool vResult = false;
			quaveTia.Common.IErrorMsg vErrorMsg = this.GetErrorObj( ref m_ErrorObj);
			DataWrapSvc.SystemData = ASysData;
			try
			{
				vResult = Customer_Save(Vdata);
			}
			catch(Exception e)
			{
				ErrorTransact(e,ref vErrorMsg);
			}
			finally
			{
				DataWrapSvc.AddError(vErrorMsg);
				this.m_ErrorManager.ClearAllError(ref vErrorMsg);
				ASysData = DataWrapSvc.SystemData;
			}
			return vResult;
		}

		/// <summary>
		/// Wraps Customer_Remove for a single customer id.
		/// </summary>
		public bool Remove(string ACustomerID,ref byte[] ASysData)
		{
			bool vResult = false;
			quaveTia.Common.IErrorMsg vErrorMsg = this.GetErrorObj( ref m_ErrorObj);
			DataWrapSvc.SystemData = ASysData;
			try
			{
				vResult = Customer_Remove(ACustomerID);
			}
			catch(Exception e)
			{
				ErrorTransact(e,ref vErrorMsg);
			}
			finally
			{
				DataWrapSvc.AddError(vErrorMsg);
				this.m_ErrorManager.ClearAllError(ref vErrorMsg);
				ASysData = DataWrapSvc.SystemData;
			}
			return vResult;
		}

		/// <summary>
		/// Passes an empty organ code, so every customer row is returned, or null when the table is
		/// empty.
		/// </summary>
		public byte[] Load(ref byte[] ASysData)
		{
			byte[] vResult = null;
			quaveTia.Common.IErrorMsg vErrorMsg = this.GetErrorObj( ref m_ErrorObj);
			DataWrapSvc.SystemData = ASysData;
			try
			{
				vResult = Customer_Load(string.Empty);
			}
			catch(Exception e)
			{
				ErrorTransact(e,ref vErrorMsg);
			}
			finally
			{
				DataWrapSvc.AddError(vErrorMsg);
				this.m_ErrorManager.ClearAllError(ref vErrorMsg);
				ASysData = DataWrapSvc.SystemData;
			}
			return vResult;
		}

		/// <summary>
		/// An empty organ code makes the lookup ignore m_organ_code.
		/// </summary>
		public byte[] QueryCustomerByCode(string ACustomerCode,ref byte[] ASysData)
		{
			byte[] vResult = null;
			quaveTia.Common.IErrorMsg vErrorMsg = this.GetErrorObj( ref m_ErrorObj);
			DataWrapSvc.SystemData = ASysData;
			try
			{
				vResult = Customer_QueryCustomerByCode(string.Empty,ACustomerCode);
			}
			catch(Exception e)
			{
				ErrorTransact(e,ref vErrorMsg);
			}
			finally
			{
				DataWrapSvc.AddError(vErrorMsg);
				this.m_ErrorManager.ClearAllError(ref vErrorMsg);
				ASysData = DataWrapSvc.SystemData;
			}
			return vResult;
		}

		/// <summary>
		/// An empty organ code makes the lookup ignore m_organ_code.
		/// </summary>
		public byte[] QueryCustomerByName(string ACustomerName,ref byte[] ASysData)
		{
			byte[] vResult = null;
			quaveTia.Common.IErrorMsg vErrorMsg = this.GetErrorObj( ref m_ErrorObj);
			DataWrapSvc.SystemData = ASysData;
			try
			{
				vResult = Customer_QueryCustomerByName(string.Empty,ACustomerName);
			}
			catch(Exception e)
			{
				ErrorTransact(e,ref vErrorMsg);
			}
			finally
			{
				DataWrapSvc.AddError(vErrorMsg);
				this.m_ErrorManager.ClearAllError(ref vErrorMsg);
				ASysData = DataWrapSvc.SystemData;
			}
			return vResult;
		}

		/// <summary>
		/// An empty organ code makes the lookup ignore m_organ_code.
		/// </summary>
		public byte[] QueryCustomerByID(string ACustomerID,ref byte[] ASysData)
		{
			byte[] vResult = null;
			quaveTia.Common.IErrorMsg vErrorMsg = this.GetErrorObj( ref m_ErrorObj);
			DataWrapSvc.SystemData = ASysData;
			try
			{
				vResult = Customer_QueryCustomerByID(string.Empty,ACustomerID);
			}
			catch(Exception e)
			{
				ErrorTransact(e,ref vErrorMsg);
			}
			finally
			{
				DataWrapSvc.AddError(vErrorMsg);
				this.m_ErrorManager.ClearAllError(ref vErrorMsg);
				ASysData = DataWrapSvc.SystemData;
			}
			return vResult;
		}

		#endregion

		#region Implementation IOrganCustomerQueryService 

		/// <summary>
		/// The organ-scoped overloads use the BeginTransactSystemData and EndTransactSystemData
		/// pair in place of setting DataWrapSvc directly. End runs in finally so ASysData is always
		/// reassigned. An empty AOrganCode behaves like the unscoped overload.
		/// </summary>
		public byte[] QueryCustomerByCode(string AOrganCode,string ACustomerCode,ref byte[] ASysData)
		{
			byte[] vResult = null;
			quaveTia.Common.IErrorMsg vErrorMsg = this.GetErrorObj( ref m_ErrorObj);
			BeginTransactSystemData(ASysData);
			try
			{
				using(this.DataSvc)
				{
					vResult = Customer_QueryCustomerByCode(AOrganCode,ACustomerCode);
				}
			}
			catch(Exception e)
			{
				ErrorTransact(e,ref vErrorMsg);
			}
			finally
			{
				ASysData = EndTransactSystemData(vErrorMsg);
			}
			return vResult;
		}

		/// <summary>
		/// Works the same way as the organ-scoped code lookup, keyed on m_customer_id.
		/// </summary>
		public byte[] QueryCustomerByID(string AOrganCode,string ACustomerID,ref byte[] ASysData)
		{
			byte[] vResult = null;
			quaveTia.Common.IErrorMsg vErrorMsg = this.GetErrorObj( ref m_ErrorObj);
			BeginTransactSystemData(ASysData);
			try
			{
				using(this.DataSvc)
				{
					vResult = Customer_QueryCustomerByID(AOrganCode,ACustomerID);
				}
			}
			catch(Exception e)
			{
				ErrorTransact(e,ref vErrorMsg);
			}
			finally
			{
				ASysData = EndTransactSystemData(vErrorMsg);
			}
			return vResult;
		}

		/// <summary>
		/// Works the same way as the organ-scoped code lookup, keyed on an exact m_name.
		/// </summary>
		public byte[] QueryCustomerByName(string AOrganCode,string ACustomerName,ref byte[] ASysData)
		{
			byte[] vResult = null;
			quaveTia.Common.IErrorMsg vErrorMsg = this.GetErrorObj( ref m_ErrorObj);
			BeginTransactSystemData(ASysData);
			try
			{
				using(this.DataSvc)
				{
					vResult = Customer_QueryCustomerByName(AOrganCode,ACustomerName);
				}
			}
			catch(Exception e)
			{
				ErrorTransact(e,ref vErrorMsg);
			}
			finally
			{
				ASysData = EndTransactSystemData(vErrorMsg);
			}
			return vResult;
		}

		/// <summary>
		/// Returns only the given organ's customers, or all customers when AOrganCode is null or
		/// empty.
		/// </summary>
		public byte[] Load(string AOrganCode,ref byte[] ASysData)
		{
			byte[] vResult = null;
			quaveTia.Common.IErrorMsg vErrorMsg = this.GetErrorObj( ref m_ErrorObj);
			BeginTransactSystemData(ASysData);
			try
			{
				using(this.DataSvc)
				{
					vResult = Customer_Load(AOrganCode);
				}
			}
			catch(Exception e)
			{
				ErrorTransact(e,ref vErrorMsg);
			}
			finally
			{
				ASysData = EndTransactSystemData(vErrorMsg);
			}
			return vResult;
		}
		#endregion

		#region IService 成员

		/// <summary>
		/// Explicit IService member that returns whatever the base class Nothing returns.
		/// </summary>
		int quaveTia.Common.IService.Nothing()
		{
			return base.Nothing ();
		}

		#endregion
	
	}
}
