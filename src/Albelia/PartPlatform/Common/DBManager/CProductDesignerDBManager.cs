/*
 * Reads and writes product designer records for the current brand. Reads choose a source by
 * application type: sale and supply center apps filter an in-memory table through a CMemDBManager
 * that is created on first use and then kept, while other apps query the database through DataSvc
 * with positional parameters. Add, Save and Remove always go to the database inside one
 * transaction, opened with BeginTrans and closed with either CommitAndReserveService or
 * CancelTrans. Remove deletes nothing physically; it sets m_rec_state to the delete status in
 * sector, style, catalog link, parameter and designer tables, in that order. Failures are reported
 * through the ref IErrorMsg object, and callers get null or false instead of an exception.
 */
using System;
using System.Data;
using System.Runtime.InteropServices;
using quaveTia.Common;
using quaveTia.Common.Data;
using Albelia.PartPlatform.Common.Entity;
using Albelia.PartPlatform.Common.Interfaces;


namespace Albelia.PartPlatform.Common.DBManager
{
	/// <summary>
	/// With ClassInterfaceType.None, COM clients reach this class only through the interfaces it
	/// implements, not through a generated class interface.
	/// </summary>
	[ClassInterface(ClassInterfaceType.None)]
	public class CProductDesignerDBManager : CBaseDBManager, IProductDesignerService, IService 
	{
		/// <summary>
		/// Cached in-memory manager for the sale and supply center read path; it stays null until
		/// FindMemDBManager first runs, and all later reads reuse it.
		/// </summary>
		CMemDBManager m_MemDBManager;
        public CProductDesignerDBManager()
		{

		}

        /// <summary>
        /// Creates and initializes the memory manager on first use only, so it keeps the user info
        /// and brand ID current at that moment; later changes to m_UserInfo or m_BrandID do not
        /// reach the cached instance.
        /// </summary>
        private CMemDBManager FindMemDBManager()
        {
            if (m_MemDBManager == null)
            {
                m_MemDBManager = new CMemDBManager();
                m_MemDBManager.InitService(m_UserInfo, m_BrandID);
            }
            return m_MemDBManager;
        }

        /// <summary>
        /// The memory manager's GetTable takes the filter before the table name, so the two
        /// arguments are passed in swapped order. The out table is cleared first, so callers see
        /// null if the call leaves it unset.
        /// </summary>
        private bool GetTable(string ATableName, string AFilterExp, out DataTable ATable, ref IErrorMsg AErrorObj)
        {
            ATable = null;
            CMemDBManager aMem = FindMemDBManager();
            return aMem.GetTable(AFilterExp, ATableName, out ATable, ref AErrorObj);
        }

        /// <summary>
        /// Doubles each single quote so the value can sit inside a single-quoted filter literal;
        /// for example, O'Neil becomes O''Neil. A null value stays null, and string.Format renders
        /// it as an empty string.
        /// </summary>
        private static string EscapeFilterValue(string AValue)
        {
            return AValue == null ? null : AValue.Replace("'", "''");
        }
		
		#region iProductDesignerService 成员
        /// <summary>
        /// Returns every designer row for the brand, converted in table row order, or null when
        /// there are no rows or an error occurs.
        /// </summary>
        public CDesignerDefineEntity[] Load(ref IErrorMsg AErrorObj)
        {
            CDesignerDefineEntity[] aRtnEntity = null;
            try
            {
                bool isOk = false;
                DataTable aDataTable = null;
                CDesignerDefineEntity aProductDesigner=null;
                // Sale and supply center apps read from the in-memory copy; every other app type
                // queries the database directly.
                if (m_SysConfigRole.AppRole.AppType == EAppType.SaleCenter || m_SysConfigRole.AppRole.AppType == EAppType.SupplyCenter)
                {
                    // For brand B01 the filter becomes (m_brand_id = 'B01').
                    string aFilterStr = string.Format("({0} = '{1}')", "m_brand_id", this.m_BrandID);
                    isOk =GetTable("T_ProductDesigner", aFilterStr, out aDataTable, ref  AErrorObj);
                }
                else
                {
                    // The using block disposes the data access object when the query ends, whether
                    // it succeeds or throws.
                    using (IDataAccess ADataAccess = this.DataSvc)
                    {
                        IDataParameter[] parameters = null;
                        string cmdStr = "(m_brand_id = ?)";
                        // Every database condition in this class passes through TransactSQLString
                        // before the query uses it.
                        CCommonOperation.TransactSQLString(ref cmdStr);
                        // Parameters are positional: the first created parameter fills the first ?
                        // in the condition.
                        this.DataSvc.CreateDBParameters(1, out parameters);
                        parameters[0].Value = this.m_BrandID;
                        string strField = "*";
                        // Select returns a row count, so a brand with zero designers counts as a
                        // failure here and goes to the error-log branch.
                        isOk = this.DataSvc.Select("T_ProductDesigner", strField, cmdStr, out aDataTable, parameters, ref AErrorObj) > 0;
                    }
                }

                if (isOk)
                {
                    if (aDataTable != null && aDataTable.Rows.Count > 0)
                    {
                        DataRow aDataRow = null;
                        aRtnEntity = new CDesignerDefineEntity[aDataTable.Rows.Count];
                        for (int i = 0; i < aDataTable.Rows.Count; i++)
                        {
                            aDataRow = aDataTable.Rows[i];
                            aProductDesigner = new CDesignerDefineEntity();
                            // RowToObject copies the row's columns into the entity; the array
                            // index matches the row index.
                            aProductDesigner.RowToObject(aDataRow);
                            aRtnEntity[i] = aProductDesigner;
                        }
                    }
                }
                else
                {
                    // Logs whatever error the failed read left in AErrorObj.
                    m_ErrorManager.WriteErrorLog(ref AErrorObj, m_IsOutputLog);
                }
            }
            catch (Exception ex)
            {
                aRtnEntity = null;
                // Turns the exception into an Error_SysException message on AErrorObj so the
                // caller gets null plus an error instead of an exception.
                m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", ex.Message, ex, ref AErrorObj);
                m_ErrorManager.WriteErrorLog(ref AErrorObj, m_IsOutputLog);
            }

            return aRtnEntity;
        }

        /// <summary>
        /// Looks up one designer by brand and designer ID and returns the first matching row, or
        /// null when nothing matches or an error occurs.
        /// </summary>
        public CDesignerDefineEntity QueryDesignerByID(string AProductDesignerID, ref IErrorMsg AErrorObj)
        {
            CDesignerDefineEntity aRtnEntity = null;
            DataTable aDT = null;
            bool isOk = false;
            try
            {
                // A null ID is replaced by an empty string, so it matches only designers whose ID
                // is empty instead of producing a null parameter.
                if (AProductDesignerID == null)
                {
                    AProductDesignerID = string.Empty;
                }
                if (m_SysConfigRole.AppRole.AppType == EAppType.SaleCenter || m_SysConfigRole.AppRole.AppType == EAppType.SupplyCenter)
                {
                    // For brand B01 and ID D'1 the filter becomes (m_brand_id = 'B01') and
                    // (m_designer_id = 'D''1').
                    string aFilterStr = string.Format("({0} = '{1}') and ({2} = '{3}')", "m_brand_id", m_BrandID,"m_designer_id",EscapeFilterValue(AProductDesignerID));
                    isOk = GetTable("T_ProductDesigner", aFilterStr, out aDT, ref AErrorObj);
                }
                else
                {
                    using (IDataAccess ADataAccess = this.DataSvc)
                    {
                        string cmdStr = "(m_brand_id = ?) and (m_designer_id = ?)";
                        CCommonOperation.TransactSQLString(ref cmdStr);
                        IDataParameter[] parameters = null;
                        this.DataSvc.CreateDBParameters(2, out parameters);
                        parameters[0].Value = this.m_BrandID;
                        parameters[1].Value = AProductDesignerID;
                        string strField = "*";
                        // As in Load, zero matching rows makes isOk false, so a missing ID is
                        // logged as an error.
                        isOk = this.DataSvc.Select("T_ProductDesigner", strField, cmdStr, out aDT, parameters, ref AErrorObj) > 0;
                    }
                }

                if (isOk)
                {
                    // Only the first row is used if several rows share the brand and designer ID.
                    if (aDT.Rows.Count > 0)
                    {
                        DataRow aDR = aDT.Rows[0];
                        aRtnEntity = new CDesignerDefineEntity();
                        aRtnEntity.RowToObject(aDR);
                    }
                }
                else
                {
                    aRtnEntity = null;
                    m_ErrorManager.WriteErrorLog(ref AErrorObj, m_IsOutputLog);
                }
            }
            catch (Exception ex)
            {
                aRtnEntity = null;
                m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", ex.Message, ex, ref AErrorObj);
                m_ErrorManager.WriteErrorLog(ref AErrorObj, m_IsOutputLog);
            }

            return aRtnEntity;
        }

        /// <summary>
        /// Returns the designers linked to one catalog, sorted by m_order. Each entity holds only
        /// BrandID, DesignerID and Order read from T_ProductCatalog_Designer, not the full designer
        /// record. Unlike the other reads, a failed read is not logged here.
        /// </summary>
        public CDesignerDefineEntity[] QyeryDesignerList(string ACatalogID, ref IErrorMsg AErrorObj)
        {
            CDesignerDefineEntity[] rtnEntiy = null;
            bool isOk = false;
            DataTable dt = null;
            try
            {
                if (m_SysConfigRole.AppRole.AppType == EAppType.SaleCenter || m_SysConfigRole.AppRole.AppType == EAppType.SupplyCenter)
                {
                    // A null catalog ID escapes to null and shows up as an empty literal, as in
                    // (m_catalog_id = '').
                    string aFilterStr = string.Format("({0} = '{1}') and ({2} = '{3}')", "m_brand_id", m_BrandID,"m_catalog_id",EscapeFilterValue(ACatalogID));
                    isOk = GetTable("T_ProductCatalog_Designer", aFilterStr, out dt, ref AErrorObj);
                }
                else
                {
                    // This branch sends a full select statement through GetDataTable, not a
                    // condition through Select, but it still needs a row count above zero to
                    // succeed.
                    string cmdStr = "select * from T_ProductCatalog_Designer where (m_brand_id = ?) and (m_catalog_id = ?) ";
                    CCommonOperation.TransactSQLString(ref cmdStr);
                    IDataParameter[] parameters = null;
                    this.DataSvc.CreateDBParameters(2, out parameters);
                    parameters[0].Value = base.BrandID;
                    parameters[1].Value = ACatalogID;
                    isOk = this.DataSvc.GetDataTable(cmdStr, ref dt, ref AErrorObj, parameters) > 0;
                }

                if (isOk)
                {
                    CDesignerDefineEntity aRtnEntity = null;
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        DataRow aDataRow = null;
                        rtnEntiy = new CDesignerDefineEntity[dt.Rows.Count];
                        // Sorting the DefaultView leaves the row collection unchanged, so the loop
                        // must read rows through the view to get them in order; rows with m_order
                        // 3, 1, 2 come back as 1, 2, 3.
                        dt.DefaultView.Sort = string.Format("{0} asc", "m_order");
                        for (int i = 0; i < dt.DefaultView.Count; i++)
                        {
                            aDataRow = dt.DefaultView[i].Row;
                            aRtnEntity = new CDesignerDefineEntity();
                            // DBNull values for the brand and designer ID become empty strings.
                            aRtnEntity.BrandID = Convert.IsDBNull(aDataRow["m_brand_id"])?string.Empty:aDataRow["m_brand_id"].ToString();
                            aRtnEntity.DesignerID = Convert.IsDBNull(aDataRow["m_designer_id"]) ? string.Empty : aDataRow["m_designer_id"].ToString();
                            aRtnEntity.Order = ExConvert.ToInt32(aDataRow["m_order"]);
                            rtnEntiy[i] = aRtnEntity;
                        }
                    }
                }
                else
                {
                    // An empty or failed read gives null; any error text is whatever the data call
                    // placed in AErrorObj.
                    rtnEntiy = null;
                }
            }
            catch (Exception ex)
            {
                rtnEntiy = null;
                m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", ex.Message, ex, ref AErrorObj);
                m_ErrorManager.WriteErrorLog(ref AErrorObj, m_IsOutputLog);
            }

            return rtnEntiy;
        }
        
        /// <summary>
        /// Inserts a new designer for the current brand under a freshly generated designer ID
        /// inside a single transaction, and returns true only after a successful commit.
        /// </summary>
        public bool Add(CDesignerDefineEntity ADesignerEntity, ref IErrorMsg AErrorObj)
        {
            bool rtnFlag = false;
            try
            {
                using (IDataAccess ADataAccess = this.DataSvc)
                {
                    IDataParameter[] parameters = null;
                    IDataParameter parameter = null;
                    // 生成序列
                    this.DataSvc.CreateDBParameters(12, out parameters);
                    // The new ID is written into the caller's entity before the insert runs, so
                    // the entity keeps it even when the insert fails or the transaction is
                    // cancelled.
                    ADesignerEntity.DesignerID = this.DataSvc.MakeSequence(BrandConfigSequenceDefine.ProductDesignerID, "", 6, DBFieldDataType.String);


                    // Each parameter's name is the target column name, so the order of the twelve
                    // parameters does not have to match any statement text.
                    parameter = parameters[0];
                    parameter.ParameterName = "m_brand_id";
                    parameter.DbType = DbType.String;
                    // The brand always comes from this manager, not from the entity.
                    parameter.Value = this.BrandID;

                    parameter = parameters[1];
                    parameter.ParameterName = "m_designer_id";
                    parameter.DbType = System.Data.DbType.String;
                    parameter.Value = ADesignerEntity.DesignerID;

                    parameter = parameters[2];
                    parameter.ParameterName = "m_code";
                    parameter.DbType = DbType.String;
                    parameter.Value = ADesignerEntity.Code;

                    parameter = parameters[3];
                    parameter.ParameterName = "m_name";
                    parameter.DbType = DbType.String;
                    parameter.Value = ADesignerEntity.Name;

                    parameter = parameters[4];
                    parameter.ParameterName = "m_plugin_id";
                    parameter.DbType = DbType.String;
                    parameter.Value = ADesignerEntity.PluginID;

                    parameter = parameters[5];
                    parameter.ParameterName = "m_picture_path";
                    parameter.DbType = DbType.String;
                    parameter.Value = ADesignerEntity.PicturePath;

                    parameter = parameters[6];
                    parameter.ParameterName = "m_program_name";
                    parameter.DbType = DbType.String;
                    parameter.Value = ADesignerEntity.ProgramName;

                    parameter = parameters[7];
                    parameter.ParameterName = "m_remark";
                    parameter.DbType = DbType.String;
                    // The entity's Description is stored in the m_remark column.
                    parameter.Value = ADesignerEntity.Description;
                    
                    parameter = parameters[8];
                    parameter.ParameterName = "m_program_description";
                    parameter.DbType = DbType.String;
                    parameter.Value = ADesignerEntity.ProgramDescription;

                    parameter = parameters[9];
                    parameter.ParameterName = "m_partdefine_id";
                    parameter.DbType = DbType.String;
                    parameter.Value = ADesignerEntity.PartDefineID;

                    parameter = parameters[10];
                    parameter.ParameterName = "m_template_id";
                    parameter.DbType = DbType.String;
                    parameter.Value = ADesignerEntity.PartTemplateID;

                    parameter = parameters[11];
                    parameter.ParameterName = "m_belrevia_dimension_program_id";
                    parameter.DbType = DbType.String;
                    parameter.Value = ADesignerEntity.BelreviaDimensionProgramID;

                    // If the transaction cannot be opened, nothing is written and there is nothing
                    // to cancel, so the method just returns false.
                    this.DataSvc.BeginTrans(ref AErrorObj);
                    if (AErrorObj.IsOK)
                    {
                        // At least one row must be inserted before the commit is attempted.
                        long lRtn = this.DataSvc.Insert("T_ProductDesigner", parameters, ref AErrorObj);
                        if (lRtn > 0)
                        {
                            this.DataSvc.CommitAndReserveService(ref AErrorObj);
                            if (AErrorObj.IsOK)
                            {
                                rtnFlag = true;
                            }
                            else
                            {
                                // A failed commit is followed by CancelTrans so the insert does
                                // not stay pending.
                                this.DataSvc.CancelTrans(ref AErrorObj);
                                rtnFlag = false;
                            }
                        }
                        else
                        {
                            this.DataSvc.CancelTrans(ref AErrorObj);
                            rtnFlag = false;
                        }
                    }
                    else
                    {
                        rtnFlag = false;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception cancels the transaction, records the message as Error_SysException
                // and logs it.
                this.DataSvc.CancelTrans(ref AErrorObj);
                rtnFlag = false;
                m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", ex.Message, ex, ref AErrorObj);
                m_ErrorManager.WriteErrorLog(ref AErrorObj, m_IsOutputLog);
            }
            return rtnFlag;
        }
        
        /// <summary>
        /// Marks a designer and its dependent rows deleted inside one transaction. It updates
        /// sectors, styles, catalog links, parameters and finally the designer row, and any failed
        /// step cancels everything. RemoveSectors, RemoveStyle and RemoveParams succeed only when
        /// they update at least one row, so a designer with no rows in one of those tables cannot
        /// be removed.
        /// </summary>
        public bool Remove(CDesignerDefineEntity AProductDesigner, ref IErrorMsg AErrorObj)
        {
            bool rtnFlag = false;
            try
            {
                using (IDataAccess ADataAccess = this.DataSvc)
                {
                    IDataParameter[] parameters = null;
                    IDataParameter[] whereParams = null;
                    IDataParameter parameter = null;
                    string cmdStr;
                   

                    // All five updates share this one transaction; the helper methods never begin
                    // or commit a transaction themselves.
                    this.DataSvc.BeginTrans(ref AErrorObj);
                    if (AErrorObj.IsOK)
                    {
                        if( RemoveSectors(AProductDesigner,ref AErrorObj))
                        {
                            if (RemoveStyle(AProductDesigner, ref AErrorObj))
                            {
                                // The same brand-and-designer condition selects rows in each
                                // table.
                                cmdStr = "(m_brand_id = ?) and (m_designer_id = ?)";
                                CCommonOperation.TransactSQLString(ref cmdStr);
                                // The single SET parameter sets m_rec_state to the delete status;
                                // no rows are physically deleted.
                                this.DataSvc.CreateDBParameters(1, out parameters);
                                parameter = parameters[0];
                                parameter.ParameterName = "m_rec_state";
                                parameter.DbType = System.Data.DbType.Int16;
                                parameter.Value = CBaseEntity.RecStatusDelete;

                                this.DataSvc.CreateDBParameters(2, out whereParams);
                                whereParams[0].Value = this.m_BrandID;
                                whereParams[1].Value = AProductDesigner.DesignerID;
                                long lRtn = this.DataSvc.Update("T_ProductCatalog_Designer", cmdStr, parameters, whereParams, ref AErrorObj);
                                // Catalog links may match zero rows, so a designer that is in no
                                // catalog can still be removed; 0 is accepted here, but -1 is not.
                                if (lRtn >= 0)
                                {
                                    if (RemoveParams(AProductDesigner, ref AErrorObj))
                                    {
                                        cmdStr = "(m_brand_id = ?) and (m_designer_id = ?)";
                                        CCommonOperation.TransactSQLString(ref cmdStr);
                                        this.DataSvc.CreateDBParameters(1, out parameters);
                                        parameter = parameters[0];
                                        parameter.ParameterName = "m_rec_state";
                                        parameter.DbType = System.Data.DbType.Int16;
                                        parameter.Value = CBaseEntity.RecStatusDelete;

                                        this.DataSvc.CreateDBParameters(2, out whereParams);
                                        whereParams[0].Value = this.m_BrandID;
                                        whereParams[1].Value = AProductDesigner.DesignerID;
                                        lRtn = this.DataSvc.Update("T_ProductDesigner", cmdStr, parameters, whereParams, ref AErrorObj);
                                        // The designer row itself must be updated; if zero rows
                                        // match, the whole removal is cancelled.
                                        if (lRtn > 0)
                                        {
                                            // The commit happens only after all five updates have
                                            // succeeded.
                                            this.DataSvc.CommitAndReserveService(ref AErrorObj);
                                            if (AErrorObj.IsOK)
                                            {
                                                rtnFlag = true;
                                            }
                                            else
                                            {
                                                this.DataSvc.CancelTrans(ref AErrorObj);
                                                rtnFlag = false;
                                            }
                                        }
                                        else
                                        {
                                            this.DataSvc.CancelTrans(ref AErrorObj);
                                            rtnFlag = false;
                                        }
                                    }
                                    else
                                    {
                                        this.DataSvc.CancelTrans(ref AErrorObj);
                                        rtnFlag = false;
                                    }
                                }
                                else
                                {
                                    this.DataSvc.CancelTrans(ref AErrorObj);
                                    rtnFlag = false;
                                }
                            }
                            else
                            {
                                this.DataSvc.CancelTrans(ref AErrorObj);
                                rtnFlag = false;
                            }
                        }
                        else
                        {
                            this.DataSvc.CancelTrans(ref AErrorObj);
                            rtnFlag = false;
                        }
                    }
                    else
                    {
                        rtnFlag = false;
                    }
                }
            }
            catch (Exception ex)
            {
                this.DataSvc.CancelTrans(ref AErrorObj);
                rtnFlag = false;
                m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", ex.Message, ex, ref AErrorObj);
                m_ErrorManager.WriteErrorLog(ref AErrorObj, m_IsOutputLog);
            }
            return rtnFlag;
        }

        /// <summary>
        /// Marks the designer's rows in T_Designer_Sectors as deleted, as part of the caller's open
        /// transaction. It returns true only when at least one row changed. Unlike the other two
        /// helpers, it records an exception on AErrorObj without logging it.
        /// </summary>
        private bool RemoveSectors(CDesignerDefineEntity AProductDesigner, ref IErrorMsg AErrorObj)
        {
            bool rtnFlag = false;
            try
            {
                IDataParameter[] parameters = null;
                IDataParameter[] whereParams = null;
                IDataParameter parameter = null;
                string cmdStr = "(m_brand_id = ?) and (m_designer_id = ?)";
                CCommonOperation.TransactSQLString(ref cmdStr);
                this.DataSvc.CreateDBParameters(1, out parameters);
                parameter = parameters[0];
                parameter.ParameterName = "m_rec_state";
                parameter.DbType = System.Data.DbType.Int16;
                parameter.Value = CBaseEntity.RecStatusDelete;

                this.DataSvc.CreateDBParameters(2, out whereParams);
                whereParams[0].Value = this.BrandID;
                whereParams[1].Value = AProductDesigner.DesignerID;
                // Update returns the number of rows changed; 0 matching sector rows counts as a
                // failure.
                long lRtn = this.DataSvc.Update("T_Designer_Sectors", cmdStr, parameters, whereParams, ref AErrorObj);
                if (lRtn > 0)
                {
                    rtnFlag = true;
                }
                else
                {
                    rtnFlag = false;
                }
            }
            catch (Exception ex)
            {
                rtnFlag = false;
                m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", ex.Message, ex, ref AErrorObj);
            }
            return rtnFlag;
        }
        /// <summary>
        /// Marks the designer's rows in T_ProductStyle as deleted within the caller's transaction;
        /// it needs at least one changed row to return true, and exceptions are recorded and
        /// logged.
        /// </summary>
        private bool RemoveStyle(CDesignerDefineEntity AProductDesigner, ref IErrorMsg AErrorObj)
        {
            bool rtnFlag = false;
            try
            {
                IDataParameter[] parameters = null;
                IDataParameter[] whereParams = null;
                IDataParameter parameter = null;
                string cmdStr = "(m_brand_id = ?) and (m_designer_id = ?)";
                CCommonOperation.TransactSQLString(ref cmdStr);
                this.DataSvc.CreateDBParameters(1, out parameters);
                parameter = parameters[0];
                parameter.ParameterName = "m_rec_state";
                parameter.DbType = System.Data.DbType.Int16;
                parameter.Value = CBaseEntity.RecStatusDelete;

                this.DataSvc.CreateDBParameters(2, out whereParams);
                whereParams[0].Value = this.BrandID;
                whereParams[1].Value = AProductDesigner.DesignerID;
                // A designer with no style rows makes this return false, which then cancels
                // Remove.
                long lRtn = this.DataSvc.Update("T_ProductStyle", cmdStr, parameters, whereParams, ref AErrorObj);
                if (lRtn > 0)
                {
                    rtnFlag = true;
                }
                else
                {
                    rtnFlag = false;
                }
            }
            catch (Exception ex)
            {
                rtnFlag = false;
                m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", ex.Message, ex, ref AErrorObj);
                m_ErrorManager.WriteErrorLog(ref AErrorObj, m_IsOutputLog);
            }
            return rtnFlag;
        }
        /// <summary>
        /// Marks the designer's rows in T_Designer_Params as deleted within the caller's
        /// transaction; as with styles, zero changed rows gives false and exceptions are recorded
        /// and logged.
        /// </summary>
        private bool RemoveParams(CDesignerDefineEntity AProductDesigner, ref IErrorMsg AErrorObj)
        {
            bool rtnFlag = false;
            try
            {
                IDataParameter[] parameters = null;
                IDataParameter[] whereParams = null;
                IDataParameter parameter = null;
                string cmdStr = "(m_brand_id = ?) and (m_designer_id = ?)";
                CCommonOperation.TransactSQLString(ref cmdStr);
                this.DataSvc.CreateDBParameters(1, out parameters);
                parameter = parameters[0];
                parameter.ParameterName = "m_rec_state";
                parameter.DbType = System.Data.DbType.Int16;
                parameter.Value = CBaseEntity.RecStatusDelete;

                this.DataSvc.CreateDBParameters(2, out whereParams);
                whereParams[0].Value = this.BrandID;
                whereParams[1].Value = AProductDesigner.DesignerID;
                long lRtn = this.DataSvc.Update("T_Designer_Params", cmdStr, parameters, whereParams, ref AErrorObj);
                if (lRtn > 0)
                {
                    rtnFlag = true;
                }
                else
                {
                    rtnFlag = false;
                }
            }
            catch (Exception ex)
            {
                rtnFlag = false;
                m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", ex.Message, ex, ref AErrorObj);
                m_ErrorManager.WriteErrorLog(ref AErrorObj, m_IsOutputLog);
            }
            return rtnFlag;
        }
       
        /// <summary>
        /// Overwrites ten descriptive columns of an existing designer row, selected by the current
        /// brand and the entity's DesignerID, inside one transaction. Brand and designer ID are not
        /// changed. An ID with no matching row updates nothing, so the method returns false.
        /// </summary>
        public bool Save(CDesignerDefineEntity AProductDesinger, ref IErrorMsg AErrorObj)
        {
            bool rtnFlag = false;
            try
            {
                using (IDataAccess ADataAccess = this.DataSvc)
                {
                    string cmdStr = "(m_brand_id = ?) and (m_designer_id = ?)";
                    CCommonOperation.TransactSQLString(ref cmdStr);
                    IDataParameter[] parameters = null;
                    IDataParameter[] whereParams = null;
                    IDataParameter parameter = null;
                    // Named SET parameters carry the new column values; they are built before the
                    // transaction opens, so no transaction is held while they are prepared.
                    this.DataSvc.CreateDBParameters(10, out parameters);
                    parameter = parameters[0];
                    parameter.ParameterName = "m_code";
                    parameter.DbType = DbType.String;
                    parameter.Value = AProductDesinger.Code;

                    parameter = parameters[1];
                    parameter.ParameterName = "m_name";
                    parameter.DbType = DbType.String;
                    parameter.Value = AProductDesinger.Name;

                    parameter = parameters[2];
                    parameter.ParameterName = "m_plugin_id";
                    parameter.DbType = DbType.String;
                    parameter.Value = AProductDesinger.PluginID;

                    parameter = parameters[3];
                    parameter.ParameterName = "m_picture_path";
                    parameter.DbType = DbType.String;
                    parameter.Value = AProductDesinger.PicturePath;

                    parameter = parameters[4];
                    parameter.ParameterName = "m_program_name";
                    parameter.DbType = DbType.String;
                    parameter.Value = AProductDesinger.ProgramName;

                    parameter = parameters[5];
                    parameter.ParameterName = "m_remark";
                    parameter.DbType = DbType.String;
                    // As in Add, Description is written to m_remark.
                    parameter.Value = AProductDesinger.Description;

                    parameter = parameters[6];
                    parameter.ParameterName = "m_program_description";
                    parameter.DbType = DbType.String;
                    parameter.Value = AProductDesinger.ProgramDescription;


                    parameter = parameters[7];
                    parameter.ParameterName = "m_partdefine_id";
                    parameter.DbType = DbType.String;
                    parameter.Value = AProductDesinger.PartDefineID;

                    parameter = parameters[8];
                    parameter.ParameterName = "m_template_id";
                    parameter.DbType = DbType.String;
                    parameter.Value = AProductDesinger.PartTemplateID;

                    parameter = parameters[9];
                    parameter.ParameterName = "m_belrevia_dimension_program_id";
                    parameter.DbType = DbType.String;
                    parameter.Value = AProductDesinger.BelreviaDimensionProgramID;
                    

                    // The where parameters fill the two ? placeholders in order: brand first, then
                    // designer ID.
                    this.DataSvc.CreateDBParameters(2, out whereParams);
                    whereParams[0].Value = m_BrandID;
                    whereParams[1].Value = AProductDesinger.DesignerID;
                    this.DataSvc.BeginTrans(ref AErrorObj);
                    if (AErrorObj.IsOK)
                    {
                        long lRtn = this.DataSvc.Update("T_ProductDesigner", cmdStr, parameters, whereParams, ref AErrorObj);
                        // Only a change of at least one row leads to a commit; otherwise the
                        // transaction is cancelled.
                        if (lRtn > 0)
                        {
                            this.DataSvc.CommitAndReserveService(ref AErrorObj);
                            if (AErrorObj.IsOK)
                            {
                                rtnFlag = true;
                            }
                            else
                            {
                                this.DataSvc.CancelTrans(ref AErrorObj);
                                rtnFlag = false;
                            }
                        }
                        else
                        {
                            this.DataSvc.CancelTrans(ref AErrorObj);
                            rtnFlag = false;
                        }
                    }
                    else
                    {
                        rtnFlag = false;
                    }
                }
            }
            catch (Exception ex)
            {
                this.DataSvc.CancelTrans(ref AErrorObj);
                rtnFlag = false;
                m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", ex.Message, ex, ref AErrorObj);
                m_ErrorManager.WriteErrorLog(ref AErrorObj, m_IsOutputLog);
            }
            return rtnFlag;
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
