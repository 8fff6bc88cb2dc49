/*
 * Stores, changes, deletes and reads rows of the project table, passing rows to and from callers
 * as serialized ExDataTable byte arrays (Vdata). Add, Load, Save, Remove and the two project
 * queries each get an error object and hand the caller's system data to BeginTransactSystemData.
 * Each then calls one private database method and, in a finally block, returns the system data
 * with errors through EndTransactSystemData. The private methods fill IDataParameter arrays and
 * run each insert, update or delete in its own transaction, committing only when at least one row
 * was affected. A project with ID "D00001" acts as the default project: QueryDefaultProject
 * creates it when it is missing, and the list and date queries leave it out.
 */
using System;
using System.Data;
using quaveTia.Common;
using quaveTia.Common.Data;
using Albelia.BizPlatform.Common.Interfaces;

namespace Albelia.BizPlatform.Common.DBManager
{
	/// <summary>
	/// 项目档案管理
	/// </summary>
	public class CProjectDBManager : CBaseDBManager,IProjectService,IProjectQueryService,IService
	{
		public CProjectDBManager()
		{
		}

		#region 项目数据库操作

		/// <summary>
		/// Inserts each row of the serialized table in Vdata as a new project, each in its own
		/// transaction, so rows committed before a failing row stay stored. Each row gets a newly
		/// generated project ID and the current time as both creation and update date; only m_code
		/// and m_name come from the row, and its m_rid is read only for the ID mapping. A failed
		/// insert sets Result to false but does not stop the loop, so if the first of two inserts
		/// fails and the second succeeds, Result ends up true.
		/// </summary>
		private bool AddToDB(ref byte[] Vdata,ref IErrorMsg AErrorObj)
		{
			bool Result                   =   false;
			IErrorMsg ErrorObj            =   AErrorObj;

			// Table for the ID mapping returned to the caller, with columns m_OldRID, m_NewRID and
			// m_ID filled once for each committed row.
			ExDataTable NewDataIDSchema   =   base.GetNewIDSchema(MILETECTableDefine.T_Project);
			try
			{
				ExDataTable CurrData      =   new ExDataTable();
				// Setting Vdata fills CurrData's rows from the caller's bytes; an empty table
				// takes the error branch at the end.
				CurrData.Vdata            =   Vdata;
				if(CurrData.Rows.Count > 0)
				{
					using(IDataAccess LocalDataSvc = DataSvc)
					{
						IDataParameter[] Parameters   =   null;
						IDataParameter Parameter      =   null;

						DataRow NewDataIDRow          =   null;
						string NewProjectID           =   string.Empty;
						long RowCount                 =   0;
						long NewRID                   =   0;
												
						foreach(DataRow DataRow in CurrData.Rows)
						{
							//获取新ID						
							NewProjectID   =   this.DataSvc.MakeSequence(MILETECSequenceDefine.ProjectID,string.Empty,6,DBFieldDataType.String);
							
							// Five slots addressed through ProjectIndex: project ID and both dates
							// are set here, while code and name are taken from the row by
							// SetValue.
							this.DataSvc.CreateDBParameters(5,out Parameters);

							//项目ID
							Parameter                 =   Parameters[(int)ProjectIndex.ProjectID];
							Parameter.ParameterName   =   "m_project_id";
							Parameter.DbType          =   DbType.String;
							Parameter.Value           =   NewProjectID;
							
							//项目代码
							Parameter                 =   Parameters[(int)ProjectIndex.ProjectCode];
							base.SetValue("m_code",DbType.String,DataRow,ref Parameter);
							
							//项目名称
							Parameter                 =   Parameters[(int)ProjectIndex.ProjectName];
							base.SetValue("m_name",DbType.String,DataRow,ref Parameter);
							
							//创建日期
							Parameter                 =   Parameters[(int)ProjectIndex.CreateDate];
							Parameter.ParameterName   =   "m_create_date";
							Parameter.DbType          =   DbType.DateTime;
							// Dates are passed as text in the pattern year-month-day
							// hours:minutes:seconds on a 24-hour clock, although the DbType is
							// DateTime.
							Parameter.Value           =   DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

							//修改日期
							Parameter                 =   Parameters[(int)ProjectIndex.UpdateDate];
							Parameter.ParameterName   =   "m_update_date";
							Parameter.DbType          =   DbType.DateTime;
							Parameter.Value           =   DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
						
							// BeginTrans reports failure only through ErrorObj; when it fails the
							// loop stops, so no later row is tried.
							this.DataSvc.BeginTrans(ref ErrorObj);

							if(ErrorObj.IsOK)
							{							
								RowCount   =  this.DataSvc.Insert(MILETECTableDefine.T_Project,Parameters,ref ErrorObj);
								// An insert that affects zero rows counts as failure and its
								// transaction is cancelled; the loop then goes on to the next row.
								if(RowCount > 0)
								{									
									this.DataSvc.CommitAndReserveService(ref ErrorObj);
									if(ErrorObj.IsOK)
									{
										Result    =   true;
										// The identity of the inserted row is read after the
										// commit and becomes m_NewRID in the mapping.
										NewRID    =   this.DataSvc.GetIdentity(EDatabaseName.MiletecServices,MILETECTableDefine.T_Project,Identity_Scope.Local);										
										DataRow.AcceptChanges();
									
										//记录ID新旧值
										NewDataIDRow   =   NewDataIDSchema.NewRow();
										// Pairing the caller's temporary m_rid with the stored
										// identity and the new project ID lets the caller match
										// its rows to what was stored.
										NewDataIDRow["m_OldRID"]   =   DataRow["m_rid"];
										NewDataIDRow["m_NewRID"]   =   NewRID;										
										NewDataIDRow["m_ID"]	   =   NewProjectID;										
										NewDataIDSchema.Rows.Add(NewDataIDRow);										
										NewDataIDRow.AcceptChanges();										
									}
									else
									{
										Result    =   false;
										this.DataSvc.CancelTrans(ref ErrorObj);								
									}
								}									
								else
								{
									this.DataSvc.CancelTrans(ref ErrorObj);
									Result    =   false;
								}
							}
							else
							{
								Result    =   false;
								break;
							}
						}
					}
				}
				else
				{
					Result    =   false;
					// An empty input table is reported as an error, not treated as a successful
					// no-op.
					m_ErrorManager.SetDynamicErrorMsgEntity(ErrorTagCommon.Error_SysException,"need data .",null,ref ErrorObj);
				}
			}
			catch(Exception e)
			{
				Result    =   false;
				m_ErrorManager.SetDynamicErrorMsgEntity(ErrorTagCommon.Error_SysException,e.Message,e,ref ErrorObj);
			}

			// The caller gets back the mapping from its temporary m_rid values to the stored row
			// ids and generated project IDs of the rows committed, also when Result is false.
			// Vdata is cleared only when no row was committed.
			if(NewDataIDSchema.Rows.Count > 0)
				Vdata		=	NewDataIDSchema.Vdata;
			else
				Vdata		=	null;
			
			return Result;
		}

		/// <summary>
		/// Updates code, name and update date of each row, keyed by the row's m_project_id, with
		/// one transaction per row. The loop stops at the first row whose update touches no row or
		/// whose transaction fails to start, leaving earlier rows committed; a failed commit does
		/// not stop it. Unlike AddToDB, an empty table returns false without setting an error.
		/// </summary>
		private bool SaveToDB(byte[] Vdata,ref IErrorMsg AErrorObj)
		{
			bool Result               =   false;
			IErrorMsg ErrorObj        =   AErrorObj;
			try
			{
				ExDataTable CurrData  =   new ExDataTable();
				CurrData.Vdata        =   Vdata;
				if(CurrData.Rows.Count > 0)
				{
					using(IDataAccess LocalDataSvc = DataSvc)
					{
						IDataParameter[] Parameters   =   null;
						IDataParameter[] PKColumns    =   null;
						IDataParameter Parameter      =   null;
								
						string FilterCondition        =   string.Empty;
						long RowCount                 =   0;
						
						foreach(DataRow Row in CurrData.Rows)
						{
							// Three values are written for each row; the project ID and creation
							// date are left as stored.
							this.DataSvc.CreateDBParameters(3,out Parameters);

							//项目代码
							Parameter                 =   Parameters[0];
							base.SetValue("m_code",DbType.String,Row,ref Parameter);

							//项目名称
							Parameter                 =   Parameters[1];
							base.SetValue("m_name",DbType.String,Row,ref Parameter);

							//修改日期
							Parameter                 =   Parameters[2];
							Parameter.ParameterName   =   "m_update_date";
							Parameter.DbType          =   DbType.String;
							Parameter.Value           =   DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

							// The single key parameter binds to the ? in the filter condition.
							this.DataSvc.CreateDBParameters(1,out PKColumns);							
							
							//项目ID
							PKColumns[0].Value        =   Row["m_project_id"];
							FilterCondition           =   "m_project_id = ?";
							
							this.DataSvc.BeginTrans(ref ErrorObj);

							if(ErrorObj.IsOK)
							{
								RowCount   =   this.DataSvc.Update(MILETECTableDefine.T_Project,FilterCondition,Parameters,PKColumns,ref ErrorObj);
								// An update matching no row, for example one for an m_project_id
								// that is no longer stored, cancels its transaction and ends the
								// loop with false.
								if(RowCount > 0)
								{								
									this.DataSvc.CommitAndReserveService(ref ErrorObj);
									if(ErrorObj.IsOK)
									{
										Result    =   true;
									}
									else
									{
										Result    =   false;
										this.DataSvc.CancelTrans(ref ErrorObj);
									}
								}									
								else
								{
									this.DataSvc.CancelTrans(ref ErrorObj);
									Result    =   false;
									break;
								}
							}
							else
							{
								Result    =   false;
								break;
							}	
						}
					}
				}
				else
				{
					Result    =   false;
				}
			}
			catch(Exception e)
			{
				Result    =   false;
				m_ErrorManager.SetDynamicErrorMsgEntity(ErrorTagCommon.Error_SysException,e.Message,e,ref ErrorObj);
			}
			Vdata         =   null;
			return Result;
		}

		/// <summary>
		/// Deletes the row whose m_project_id equals AProjectID in one transaction and returns true
		/// only when a row was deleted and the commit succeeded. An ID with no row returns false
		/// after cancelling. Removing "D00001" is not blocked here; QueryDefaultProject would then
		/// create that row again on its next call.
		/// </summary>
		private bool RemoveFromDB(string AProjectID,ref IErrorMsg AErrorObj)
		{
			bool Result              =   false;
			IErrorMsg ErrorObj       =   AErrorObj;
			try
			{
				using(IDataAccess LocalDataSvc = DataSvc)
				{
					string FilterCondition       =   string.Format("{0} = ?","m_project_id");
					IDataParameter[] Keys        =   null;
				
					this.DataSvc.CreateDBParameters(1,out Keys);
					Keys[0].Value    =   AProjectID;
				
					this.DataSvc.BeginTrans(ref ErrorObj);
				
					if(ErrorObj.IsOK)
					{					
						long AffectedRowCount    =   this.DataSvc.Delete(MILETECTableDefine.T_Project,FilterCondition,Keys,ref ErrorObj);
						if(AffectedRowCount > 0)
						{
							this.DataSvc.CommitAndReserveService(ref m_ErrorObj);
							if(m_ErrorObj.IsOK)
							{
								Result    =   true;
							}
							else
							{
								this.DataSvc.CancelTrans(ref ErrorObj);
								Result    =   false;
							}
						}
						else
						{
							this.DataSvc.CancelTrans(ref ErrorObj);
							Result    =   false;
						}
					}
					else
					{
						Result    =   false;
					}
				}
				
			}
			catch(Exception e)
			{
				Result    =   false;
				m_ErrorManager.SetDynamicErrorMsgEntity(ErrorTagCommon.Error_SysException,e.Message,e,ref ErrorObj);
			}
			return Result;
		}
		
		/// <summary>
		/// Reads all project rows except the default project "D00001" and returns them as
		/// serialized ExDataTable bytes. It returns null for zero rows, for a failed select, or
		/// when the error object is already not OK on entry, so only the error object tells an
		/// empty table apart from a failure.
		/// </summary>
		private byte[] LoadFromDB(ref IErrorMsg AErrorObj)
		{
			byte[] Result          =   null;
			IErrorMsg ErrorObj     =   AErrorObj;
			try
			{		
				IDataParameter[] Parameters   =   null;
				string FilterCondition        =   string.Empty;
				string Fields                 =   "*";
				
				// The default project ID is written into the condition as a literal; no values are
				// bound, so Parameters stays null.
				FilterCondition               =   string.Format("{0} <> '{1}'","m_project_id","D00001");
				DataTable Projects            =   null;

				using(IDataAccess LocalDataSvc = DataSvc)
				{

					if(AErrorObj.IsOK)
					{						
						long RowCount         =   this.DataSvc.Select(MILETECTableDefine.T_Project,Fields,FilterCondition,out Projects,Parameters,ref ErrorObj);
						if(RowCount > 0)
						{
							if(Projects != null)
							{
								ExDataTable ReturnData   =   new ExDataTable();
								// CustomCopy moves the plain DataTable into an ExDataTable, whose
								// Vdata is the byte form returned to the caller.
								ReturnData.CustomCopy(Projects);
								Result                   =   ReturnData.Vdata;
							}
							else
								Result    =   null;
						}
						else
							Result    =   null;
					}
					else
						Result    =   null;
				}
			}
			catch (System.Exception Ex)
			{
				Result	=   null;
				m_ErrorManager.SetDynamicErrorMsgEntity(ErrorTagCommon.Error_SysException,Ex.Message,Ex,ref ErrorObj);
			}

			return Result;
		}
		
		/// <summary>
		/// Returns projects whose m_create_date lies between ABeginDate and AEndDate, with both
		/// bounds inclusive, and again leaves out the default project. The two strings are bound in
		/// order to the two ? placeholders, so the begin date must come first; they are passed
		/// through without parsing.
		/// </summary>
		private byte[] QueryProjectByDateFromDB(string ABeginDate,string AEndDate,ref IErrorMsg AErrorObj)
		{
			byte[] Result						=	null;
			IErrorMsg ErrorObj					=	AErrorObj;
            
			try
			{		
				string FilterCondition			=	string.Format("({0} >= ?) and ({1} <= ?) and ({2} <> '{3}')","m_create_date","m_create_date","m_project_id","D00001");
				string Fields					=	"*";
				DataTable Projects				=	null;
				
				IDataParameter[] Parameters		=	null;

				using(IDataAccess LocalDataSvc = DataSvc)
				{
					//据日期获取项目档案的值					
					this.DataSvc.CreateDBParameters(2,out Parameters);
					Parameters[0].Value		=	ABeginDate;
					Parameters[1].Value		=	AEndDate;
					
					long RowCount			=	this.DataSvc.Select(MILETECTableDefine.T_Project,Fields,FilterCondition,out Projects,Parameters,ref ErrorObj);
					
					if(RowCount > 0)
					{
						if(Projects != null)
						{
							ExDataTable ReturnData	=	new ExDataTable();
							ReturnData.CustomCopy(Projects);
							Result					=	ReturnData.Vdata;
						}
						else
							Result    =   null;
					}
					else
						Result    =   null;
				}
			}
			catch(Exception e)
			{
				Result    =   null;
				m_ErrorManager.SetDynamicErrorMsgEntity(ErrorTagCommon.Error_SysException,e.Message,e,ref ErrorObj);
			}

			return Result;
		}

		/// <summary>
		/// Returns the row with the given project ID, or null if there is none. Unlike the list
		/// queries it does not exclude "D00001", so the default project can be read by its ID.
		/// </summary>
		private byte[] QueryProjectByIDFromDB(string AProjectID,ref IErrorMsg AErrorObj)
		{
			byte[] Result						=	null;
			IErrorMsg ErrorObj					=	AErrorObj;
            
			try
			{		
				IDataParameter[] Parameters		=	null;
				string FilterCondition			=	"m_project_id = ?";
				string Fields					=	"*";
				DataTable Projects				=	null;

				using(IDataAccess LocalDataSvc = DataSvc)
				{
					//据ID获取项目档案的值
					this.DataSvc.CreateDBParameters(1,out Parameters);
					Parameters[0].Value		=	AProjectID;

					long RowCount			=	this.DataSvc.Select(MILETECTableDefine.T_Project,Fields,FilterCondition,out Projects,Parameters,ref ErrorObj);
					
					if(RowCount > 0)
					{
						if(Projects != null)
						{
							ExDataTable ReturnData	=	new ExDataTable();
							ReturnData.CustomCopy(Projects);
							Result					=	ReturnData.Vdata;
						}
						else
							Result    =   null;
					}
					else
						Result    =   null;
				}
			}
			catch(Exception e)
			{
				Result    =   null;
				m_ErrorManager.SetDynamicErrorMsgEntity(ErrorTagCommon.Error_SysException,e.Message,e,ref ErrorObj);
			}

			return Result;
		}

		#endregion
        
		#region 缺省项目档案方法
		/// <summary>
		/// Returns the default project row, creating it first when the select finds none, so after
		/// a successful call the row "D00001" exists. It sets and reads the caller's system data
		/// through DataWrapSvc directly, not through the Begin/EndTransactSystemData pair the
		/// interface methods use, and adds the error object to it in finally.
		/// </summary>
		public byte[] QueryDefaultProject(ref byte[] ASysData)
		{
			byte[] Result						=	null;	

			IErrorMsg ErrorObj					=	base.GetErrorObj(ref m_ErrorObj);
			base.DataWrapSvc.SystemData			=	ASysData;
			
			try
			{				
				using(IDataAccess LocalDataSvc = DataSvc)
				{
                    Result			=	QueryDefaultProjectFromDB(this.DataSvc, ref ErrorObj);
                    // A null result means either no default row or a failed select, and creation
                    // is tried in both cases.
                    if (Result == null)
                        Result  =   CreateDefaultProject(this.DataSvc, ref ErrorObj);
				}
			}
			catch(Exception Ex)
			{
				ErrorTransact(Ex,ref ErrorObj);
			}
			finally
			{
				base.DataWrapSvc.AddError(ErrorObj);

				// Errors are cleared only after AddError has put them into the wrapped system data
				// that is handed back on the next line.
				base.m_ErrorManager.ClearAllError(ref ErrorObj);
				ASysData		=	DataWrapSvc.SystemData;
			}
			
			return Result;
		}

        /// <summary>
        /// Selects the row whose m_project_id is "D00001" and returns its serialized bytes only
        /// when a row came back, otherwise null. The ExDataTable from Select is returned directly,
        /// without the CustomCopy step the other queries use.
        /// </summary>
        private byte[] QueryDefaultProjectFromDB(IDataAccess ADataSvc, ref IErrorMsg ErrorObj)
        {
            byte[] Result                   =   null;
            string FilterCondition          =   string.Format("{0} = ?", "m_project_id");
            string Fields                   =   "*";

            ExDataTable Projects            =   null;

            IDataParameter[] Parameters     =   null;
            this.DataSvc.CreateDBParameters(1,out Parameters);
            Parameters[0].Value	            =	"D00001";

            long RowCount   =   this.DataSvc.Select(MILETECTableDefine.T_Project, Fields, FilterCondition, out Projects, Parameters, ref ErrorObj);
            if ((RowCount > 0) && (Projects.Rows.Count > 0))
            {
                Result  =   Projects.Vdata;
            }
            return Result;
        }

        /// <summary>
        /// Inserts the default project with ID "D00001" and "default" as both code and name, then
        /// reads it back with QueryDefaultProjectFromDB so the caller gets the stored row. Any
        /// failed step leaves Result null, and ErrorTransact at the end handles whatever AErrorObj
        /// then holds.
        /// </summary>
        private byte[] CreateDefaultProject(IDataAccess ADataSvc, ref IErrorMsg AErrorObj)
        {
            byte[] Result                       =   null;

            IDataParameter[] Parameters         =   null;
            IDataParameter Parameter            =   null;

            string NewProjectID                 =   "D00001";

            this.DataSvc.CreateDBParameters(5, out Parameters);

            //项目ID
            Parameter                           =   Parameters[(int)ProjectIndex.ProjectID];
            Parameter.ParameterName             =   "m_project_id";
            Parameter.DbType                    =   DbType.String;
            Parameter.Value                     =   NewProjectID;
							
            //项目代码
            Parameter                           =   Parameters[(int)ProjectIndex.ProjectCode];
            Parameter.ParameterName             =   "m_code";
            Parameter.DbType                    =   DbType.String;
            Parameter.Value                     =  	"default";
							
            //项目名称
            Parameter                           =   Parameters[(int)ProjectIndex.ProjectName];
            Parameter.ParameterName             =   "m_name";
            Parameter.DbType                    =   DbType.String;
            Parameter.Value                     =  	"default";

            //创建日期
            Parameter                           =   Parameters[(int)ProjectIndex.CreateDate];
            Parameter.ParameterName             =   "m_create_date";
            Parameter.DbType                    =   DbType.DateTime;
            Parameter.Value                     =   DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

            //修改日期
            Parameter                           =   Parameters[(int)ProjectIndex.UpdateDate];
            Parameter.ParameterName             =   "m_update_date";
            Parameter.DbType                    =   DbType.DateTime;
            Parameter.Value                     =   DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

            ADataSvc.BeginTrans(ref AErrorObj);
            if (AErrorObj.IsOK)
            {
                long RowCount   =   ADataSvc.Insert(MILETECTableDefine.T_Project, Parameters, ref AErrorObj);
                if (RowCount > 0)
                {
                    ADataSvc.CommitAndReserveService(ref AErrorObj);
                    if (AErrorObj.IsOK)
                    {
                        Result  =   QueryDefaultProjectFromDB(ADataSvc, ref AErrorObj);
                    }
                    else
                    {
                        ADataSvc.CancelTrans(ref AErrorObj);
                    }
                }
                else
                {
                    ADataSvc.CancelTrans(ref AErrorObj);
                }
            }
            this.ErrorTransact(AErrorObj);

            return Result;
        }

		#endregion

		#region 接口实现-项目管理服务接口

		/// <summary>
		/// Inserts the rows in Vdata through AddToDB. On return Vdata holds the ID mapping or null,
		/// never the input; an exception that escapes AddToDB also clears it here.
		/// </summary>
		public bool Add(ref byte[] Vdata,ref byte[] ASysData)
		{
			bool Result						=	false;
			IErrorMsg ErrorObj				=	GetErrorObj(ref m_ErrorObj);

			BeginTransactSystemData(ASysData);
			
			try
			{				
				using(IDataAccess LocalDataSvc = DataSvc)
				{
					Result	=	AddToDB(ref Vdata,ref ErrorObj);
					// AddToDB leaves Vdata null or the ID mapping of the rows it committed, so
					// the caller never mistakes its own input for the returned ID mapping.
				}
			}
			catch(System.Exception e)
			{
				Vdata		=	null;
				ErrorTransact(e,ref ErrorObj);
			}
			finally
			{
				ASysData	=	EndTransactSystemData(ErrorObj);
			}

			return Result;
		}
		
		/// <summary>
		/// Returns all non-default projects or null; ASysData carries the system data and errors
		/// back even when an exception is thrown.
		/// </summary>
		public byte[] Load(ref byte[] ASysData)
		{
			byte[] Result					=	null;
			IErrorMsg ErrorObj				=	GetErrorObj(ref m_ErrorObj);
			
			BeginTransactSystemData(ASysData);

			try
			{				
				using(IDataAccess LocalDataSvc = DataSvc)
				{
					Result	=	LoadFromDB(ref ErrorObj);
				}

			}
			catch(System.Exception e)
			{
				ErrorTransact(e,ref ErrorObj);
			}
			finally
			{
				ASysData	=	EndTransactSystemData(ErrorObj);
			}
			
			return Result;
		}

		/// <summary>
		/// Date-range query on creation dates; QueryProjectByDateFromDB sets the bounds and
		/// excludes the default project.
		/// </summary>
		public byte[] QueryProjectByDate(string ABeginDate,string AEndDate,ref byte[] ASysData)
		{
			byte[] Result				=	null;
			IErrorMsg ErrorObj			=	GetErrorObj(ref m_ErrorObj);
			
			BeginTransactSystemData(ASysData);

			try
			{				
				using(IDataAccess LocalDataSvc = DataSvc)
				{
					Result	=	QueryProjectByDateFromDB(ABeginDate,AEndDate,ref ErrorObj);
				}
			}
			catch(System.Exception e)
			{
				ErrorTransact(e,ref ErrorObj);
			}
			finally
			{
				ASysData	=	EndTransactSystemData(ErrorObj);
			}
			
			return Result;
		}

		public byte[] QueryProjectByID(string AProjectID, ref byte[] ASysData)
		{
			byte[] Result				=	null;
			IErrorMsg ErrorObj			=	GetErrorObj(ref m_ErrorObj);
			
			BeginTransactSystemData(ASysData);

			try
			{				
				using(IDataAccess LocalDataSvc = DataSvc)
				{
					Result	=	QueryProjectByIDFromDB(AProjectID,ref ErrorObj);
				}
			}
			catch(System.Exception e)
			{
				ErrorTransact(e,ref ErrorObj);
			}
			finally
			{
				ASysData	=	EndTransactSystemData(ErrorObj);
			}
			
			return Result;
		}
		
		/// <summary>
		/// Updates existing rows matched by m_project_id; the caller's Vdata is not changed.
		/// </summary>
		public bool Save(byte[] Vdata,ref byte[] ASysData)
		{
			bool Result					=	false;
			IErrorMsg ErrorObj			=	GetErrorObj(ref m_ErrorObj);
			
			BeginTransactSystemData(ASysData);

			try
			{				
				using(IDataAccess LocalDataSvc = DataSvc)
				{
					Result	=	SaveToDB(Vdata,ref ErrorObj);
				}
			}
			catch(System.Exception e)
			{
				ErrorTransact(e,ref ErrorObj);
			}
			finally
			{
				ASysData	=	EndTransactSystemData(ErrorObj);
			}
			
			return Result;
		}

		/// <summary>
		/// Deletes one project by ID and returns false when no row matched.
		/// </summary>
		public bool Remove(string AProjectID, ref byte[] ASysData)
		{
			bool Result					=	false;
			IErrorMsg ErrorObj			=	GetErrorObj(ref m_ErrorObj);
			
			BeginTransactSystemData(ASysData);

			try
			{				
				using(IDataAccess LocalDataSvc = DataSvc)
				{
					Result	=	RemoveFromDB(AProjectID,ref ErrorObj);
				}
			}
			catch(System.Exception e)
			{
				ErrorTransact(e,ref ErrorObj);
			}
			finally
			{
				ASysData	=	EndTransactSystemData(ErrorObj);
			}
			
			return Result;
		}

		#endregion

		#region IService 成员

		/// <summary>
		/// Explicit IService implementation that forwards to the base class's Nothing.
		/// </summary>
		int quaveTia.Common.IService.Nothing()
		{
			return base.Nothing();
		}

		#endregion

	}
}
