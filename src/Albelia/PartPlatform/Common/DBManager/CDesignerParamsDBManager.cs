/*
 * Stores designer parameter definitions in the T_Designer_Params table, always scoped to the
 * manager's brand and to one designer. Add inserts a new row with a generated parameter id and the
 * normal record state. Save rewrites the editable columns of an existing row. Remove marks that
 * row with the delete state instead of deleting it. Load reads every row for a designer back into
 * entities. The three write methods share one pattern: open a transaction, run one statement,
 * commit only when a row was affected, and otherwise cancel, reporting through the bool result and
 * the IErrorMsg passed by ref.
 */
namespace Albelia.PartPlatform.Common.DBManager
{
    using quaveTia.Common;
    using System;
    using System.Data;
    using Albelia.PartPlatform.Common.Entity;
    using Albelia.PartPlatform.Common.Interfaces;

    public class CDesignerParamsDBManager : CBaseDBManager, IDesignerParamsService, IService
    {
        /// <summary>
        /// Returns true only when the insert affected a row and the commit reported no error.
        /// ADesignerParam is passed by ref and gets its DesignerID and new ParamID written back
        /// before any database work, so the caller's entity carries them even when the insert later
        /// fails.
        /// </summary>
        public bool Add(string ADesignerID, ref CDesignerParamDefineEntity ADesignerParam, ref IErrorMsg AErrorObj)
        {
            bool flag = false;
            try
            {
                // Dispose runs on the object DataSvc returned when this block ends, both on normal
                // exit and when an exception leaves it; the calls inside go through DataSvc rather
                // than the local name.
                using (IDataAccess dataAccess = base.DataSvc)
                {
                    ADesignerParam.DesignerID = ADesignerID;
                    IDataParameter[] parameterValues = null;
                    IDataParameter parameterValue = null;
                    // Eleven slots, one for each column filled below; the indices 0 to 10 must
                    // match this count, or the indexing throws and control lands in the catch.
                    base.DataSvc.CreateDBParameters(11, out parameterValues);
                    // The key is generated before the transaction starts, so a failed insert still
                    // leaves this value on the caller's entity.
                    ADesignerParam.ParamID = this.DataSvc.MakeSequence(5L, "", 6, DBFieldDataType.dbdtString);
                    parameterValue = parameterValues[0];
                    parameterValue.ParameterName = "m_brand_id";
                    parameterValue.DbType = DbType.String;
                    // The brand comes from the manager, not the entity, so each row is written
                    // under the current brand.
                    parameterValue.Value = base.BrandID;
                    parameterValue = parameterValues[1];
                    parameterValue.ParameterName = "m_designer_id";
                    parameterValue.DbType = DbType.String;
                    parameterValue.Value = ADesignerParam.DesignerID;
                    parameterValue = parameterValues[2];
                    parameterValue.ParameterName = "m_param_id";
                    parameterValue.DbType = DbType.String;
                    parameterValue.Value = ADesignerParam.ParamID;
                    parameterValue = parameterValues[3];
                    parameterValue.ParameterName = "m_name";
                    parameterValue.DbType = DbType.String;
                    parameterValue.Value = ADesignerParam.Name;
                    parameterValue = parameterValues[4];
                    parameterValue.ParameterName = "m_display_name";
                    parameterValue.DbType = DbType.String;
                    parameterValue.Value = ADesignerParam.DisplayName;
                    parameterValue = parameterValues[5];
                    parameterValue.ParameterName = "m_editor_id";
                    parameterValue.DbType = DbType.String;
                    parameterValue.Value = ADesignerParam.EditorID;
                    parameterValue = parameterValues[6];
                    parameterValue.ParameterName = "m_value_type";
                    parameterValue.DbType = DbType.Int16;
                    parameterValue.Value = ADesignerParam.ValueType;
                    parameterValue = parameterValues[7];
                    parameterValue.ParameterName = "m_defvalue";
                    parameterValue.DbType = DbType.String;
                    parameterValue.Value = ADesignerParam.DefaultValue;
                    parameterValue = parameterValues[8];
                    parameterValue.ParameterName = "m_description";
                    parameterValue.DbType = DbType.String;
                    parameterValue.Value = ADesignerParam.Description;
                    parameterValue = parameterValues[9];
                    parameterValue.ParameterName = "m_is_show";
                    parameterValue.DbType = DbType.Boolean;
                    parameterValue.Value = ADesignerParam.IsShow;
                    parameterValue = parameterValues[10];
                    parameterValue.ParameterName = "m_rec_state";
                    parameterValue.DbType = DbType.Int16;
                    // New rows start in the normal record state whatever the entity holds; Remove
                    // later switches this column to the delete state.
                    parameterValue.Value = CBaseEntity.RecStatusNormal;
                    // If the transaction cannot start, the method returns false with the error as
                    // BeginTrans left it, and nothing is logged here.
                    this.DataSvc.BeginTrans(ref AErrorObj);
                    if (AErrorObj.IsOK)
                    {
                        // Success needs a positive affected-row count; a count of zero cancels the
                        // transaction even when AErrorObj is still OK.
                        if (this.DataSvc.Insert("T_Designer_Params", parameterValues, ref AErrorObj) > 0L)
                        {
                            // A commit that reports an error is followed by CancelTrans, and the
                            // method then returns false.
                            this.DataSvc.CommitAndReserveService(ref AErrorObj);
                            if (AErrorObj.IsOK)
                            {
                                flag = true;
                            }
                            else
                            {
                                this.DataSvc.CancelTrans(ref AErrorObj);
                                flag = false;
                            }
                        }
                        else
                        {
                            this.DataSvc.CancelTrans(ref AErrorObj);
                            flag = false;
                        }
                    }
                    else
                    {
                        flag = false;
                    }
                }
            }
            catch (Exception exception)
            {
                // The transaction is cancelled, the exception message is wrapped in an
                // Error_SysException entry and logged, and false is returned instead of
                // rethrowing.
                this.DataSvc.CancelTrans(ref AErrorObj);
                flag = false;
                m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", exception.Message, exception, ref AErrorObj);
                m_ErrorManager.WriteErrorLog(ref AErrorObj, m_IsOutputLog);
            }
            return flag;
        }

        /// <summary>
        /// Returns one entity per row that matches the manager's brand and the given designer. It
        /// returns null when nothing matches, when the query fails or when an exception occurs, so
        /// callers must test for null rather than for an empty array.
        /// </summary>
        public CDesignerParamDefineEntity[] Load(string ADesignerID, ref IErrorMsg AErrorObj)
        {
            CDesignerParamDefineEntity[] entityArray = null;
            try
            {
                using (IDataAccess dataAccess = base.DataSvc)
                {
                    IDataParameter[] parameters = null;
                    // The ? placeholders are positional, so the two values set below must stay in
                    // this order: brand, then designer.
                    string str = "(m_brand_id = ?) and (m_designer_id = ?)";
                    CCommonOperation.TransactSQLString(ref str);
                    // Only values are set on these parameters, with no names or types, so the
                    // select relies purely on placeholder order.
                    this.DataSvc.CreateDBParameters(2, out parameters);
                    parameters[0].Value = m_BrandID;
                    parameters[1].Value = ADesignerID;
                    // All columns are read so that RowToObject can fill the entity from the row.
                    string lpFieldNames = "*";
                    DataTable table = null;
                    // The filter has no m_rec_state condition, so rows marked by Remove come back
                    // alongside normal ones.
                    if (this.DataSvc.Select("T_Designer_Params", lpFieldNames, str, out table, parameters, ref AErrorObj) > 0L)
                    {
                        DataRow row = null;
                        // The array length equals the row count; for example, three matching rows
                        // give an array of three entities in table order.
                        entityArray = new CDesignerParamDefineEntity[table.Rows.Count];
                        CDesignerParamDefineEntity entity = null;
                        for (int i = 0; i < table.Rows.Count; i++)
                        {
                            row = table.Rows[i];
                            entity = new CDesignerParamDefineEntity();
                            entity.RowToObject(row);
                            entityArray[i] = entity;
                        }
                    }
                    else
                    {
                        // A count of zero also lands here, so a designer with no rows is logged
                        // through the error manager and yields null.
                        entityArray = null;
                        m_ErrorManager.WriteErrorLog(ref AErrorObj, m_IsOutputLog);
                    }
                }
            }
            catch (Exception exception)
            {
                entityArray = null;
                m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", exception.Message, exception, ref AErrorObj);
                m_ErrorManager.WriteErrorLog(ref AErrorObj, m_IsOutputLog);
            }
            return entityArray;
        }

        /// <summary>
        /// Soft delete: sets m_rec_state to the delete state on the row keyed by the current brand
        /// and the entity's DesignerID and ParamID. Returns false when no row has that key.
        /// </summary>
        public bool Remove(CDesignerParamDefineEntity ADesignerParam, ref IErrorMsg AErrorObj)
        {
            bool flag = false;
            try
            {
                using (IDataAccess dataAccess = base.DataSvc)
                {
                    IDataParameter[] parameters = null;
                    IDataParameter[] whereValues = null;
                    IDataParameter parameterValue = null;
                    // Unlike Add and Save, the transaction opens before the parameters are built,
                    // so an exception while building them is followed by CancelTrans on an open
                    // transaction.
                    this.DataSvc.BeginTrans(ref AErrorObj);
                    if (AErrorObj.IsOK)
                    {
                        string str = "(m_brand_id = ?) and (m_designer_id = ?) and (m_param_id = ?)";
                        CCommonOperation.TransactSQLString(ref str);
                        // One named SET parameter for the single changed column, then three
                        // positional WHERE values in the order of the placeholders in str.
                        this.DataSvc.CreateDBParameters(1, out parameters);
                        parameterValue = parameters[0];
                        parameterValue.ParameterName = "m_rec_state";
                        parameterValue.DbType = DbType.Int16;
                        parameterValue.Value = CBaseEntity.RecStatusDelete;
                        this.DataSvc.CreateDBParameters(3, out whereValues);
                        whereValues[0].Value = m_BrandID;
                        whereValues[1].Value = ADesignerParam.DesignerID;
                        whereValues[2].Value = ADesignerParam.ParamID;
                        // A count of zero means no row had that key; the transaction is cancelled
                        // and false is returned.
                        if (this.DataSvc.Update("T_Designer_Params", str, parameters, whereValues, ref AErrorObj) > 0L)
                        {
                            this.DataSvc.CommitAndReserveService(ref AErrorObj);
                            if (AErrorObj.IsOK)
                            {
                                flag = true;
                            }
                            else
                            {
                                this.DataSvc.CancelTrans(ref AErrorObj);
                                flag = false;
                            }
                        }
                        else
                        {
                            this.DataSvc.CancelTrans(ref AErrorObj);
                            flag = false;
                        }
                    }
                    else
                    {
                        flag = false;
                    }
                }
            }
            catch (Exception exception)
            {
                this.DataSvc.CancelTrans(ref AErrorObj);
                flag = false;
                m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", exception.Message, exception, ref AErrorObj);
                m_ErrorManager.WriteErrorLog(ref AErrorObj, m_IsOutputLog);
            }
            return flag;
        }

        /// <summary>
        /// Overwrites only the display name, editor id, value type, default value and visibility.
        /// The name, description, record state and key columns keep their stored values. The row is
        /// found by the current brand plus the entity's DesignerID and ParamID, so both must
        /// already be set, as Add leaves them.
        /// </summary>
        public bool Save(CDesignerParamDefineEntity ADesignerParam, ref IErrorMsg AErrorObj)
        {
            bool flag = false;
            try
            {
                using (IDataAccess dataAccess = base.DataSvc)
                {
                    // Same three-part key as Remove; the whereValues below fill these placeholders
                    // in this order.
                    string str = "(m_brand_id = ?) and (m_designer_id = ?) and (m_param_id = ?)";
                    CCommonOperation.TransactSQLString(ref str);
                    IDataParameter[] parameters = null;
                    IDataParameter[] whereValues = null;
                    IDataParameter parameterValue = null;
                    this.DataSvc.CreateDBParameters(5, out parameters);
                    parameterValue = parameters[0];
                    parameterValue.ParameterName = "m_display_name";
                    parameterValue.DbType = DbType.String;
                    parameterValue.Value = ADesignerParam.DisplayName;
                    parameterValue = parameters[1];
                    parameterValue.ParameterName = "m_editor_id";
                    parameterValue.DbType = DbType.String;
                    parameterValue.Value = ADesignerParam.EditorID;
                    parameterValue = parameters[2];
                    parameterValue.ParameterName = "m_value_type";
                    parameterValue.DbType = DbType.Int16;
                    parameterValue.Value = ADesignerParam.ValueType;
                    parameterValue = parameters[3];
                    parameterValue.ParameterName = "m_defvalue";
                    parameterValue.DbType = DbType.String;
                    parameterValue.Value = ADesignerParam.DefaultValue;
                    parameterValue = parameters[4];
                    parameterValue.ParameterName = "m_is_show";
                    parameterValue.DbType = DbType.Boolean;
                    parameterValue.Value = ADesignerParam.IsShow;
                    this.DataSvc.CreateDBParameters(3, out whereValues);
                    whereValues[0].Value = m_BrandID;
                    whereValues[1].Value = ADesignerParam.DesignerID;
                    whereValues[2].Value = ADesignerParam.ParamID;
                    this.DataSvc.BeginTrans(ref AErrorObj);
                    if (AErrorObj.IsOK)
                    {
                        // Returns true only when an existing row was updated and committed; an
                        // unknown key gives zero rows and a cancelled transaction.
                        if (this.DataSvc.Update("T_Designer_Params", str, parameters, whereValues, ref AErrorObj) > 0L)
                        {
                            this.DataSvc.CommitAndReserveService(ref AErrorObj);
                            if (AErrorObj.IsOK)
                            {
                                flag = true;
                            }
                            else
                            {
                                this.DataSvc.CancelTrans(ref AErrorObj);
                                flag = false;
                            }
                        }
                        else
                        {
                            this.DataSvc.CancelTrans(ref AErrorObj);
                            flag = false;
                        }
                    }
                    else
                    {
                        flag = false;
                    }
                }
            }
            catch (Exception exception)
            {
                this.DataSvc.CancelTrans(ref AErrorObj);
                flag = false;
                m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", exception.Message, exception, ref AErrorObj);
                m_ErrorManager.WriteErrorLog(ref AErrorObj, m_IsOutputLog);
            }
            return flag;
        }

        /// <summary>
        /// Explicit IService implementation that passes straight through to the base class.
        /// </summary>
        int IService.Nothing()
        {
            return base.Nothing();
        }
    }
}
