/*
 * Reads and writes property-editor definitions and their value-list items in the T_PropEditor and
 * T_PropEditor_ValueList tables, scoping every query and write to the brand held in m_BrandID. The
 * two load methods run parameterized selects and map each row to an entity. When GetDataTable
 * returns zero or less they return null rather than an empty array. The create, save and remove
 * methods all follow one pattern: build parameters, open a transaction with BeginTrans, run Insert
 * or Update, then CommitAndReserveService or CancelTrans depending on the row count and
 * AErrorObj.IsOK. Removal is a soft delete that sets m_rec_state to RecStatusDelete, and removing
 * an editor first soft-deletes all of its value items.
 */
using System;
using System.Data;
using System.Data.OleDb;
using quaveTia.Common;
using quaveTia.Common.Data;
using Albelia.PartPlatform.Common.Interfaces;
using Albelia.PartPlatform.Common.Entity;

namespace Albelia.PartPlatform.Common.DBManager
{
    /// <summary>
    /// Implements IPropEditorService over DataSvc; the write methods report failures through the
    /// ref IErrorMsg instead of throwing, while the two load methods have no catch, so their
    /// exceptions reach the caller.
    /// </summary>
    public class CPropEditorDBManager :CBaseDBManager , IPropEditorService, IService 
    {
        public CPropEditorDBManager()
            : base()
        {
        }

        /// <summary>
        /// Returns every T_PropEditor row of the current brand; the filter is on m_brand_id only,
        /// so rows of any m_rec_state, including soft-deleted ones, are included. Returns null when
        /// GetDataTable returns zero or less, whether from an empty result or a failure recorded in
        /// AErrorObj.
        /// </summary>
        public CPropEditorEntity[] LoadPropEditorToList(ref IErrorMsg AErrorObj)
        {
            CPropEditorEntity[] lRetValue = null;
            DataTable ldt= new DataTable();

            IDataParameter[] lParams = null;
            // The single positional parameter fills the ? placeholder, so only its value is set
            // and its position must match the SQL.
            DataSvc.CreateDBParameters(1, out lParams);
            lParams[0].Value = m_BrandID;

            string lSql =
@"select * from T_PropEditor                                           
                                                where (m_brand_id = ?) ";
            // The SQL text is passed by ref through TransactSQLString before execution, so the
            // text that runs may differ from the literal above.
            CCommonOperation.TransactSQLString(ref lSql);
            long liRet;
            // The using block disposes the IDataAccess obtained from DataSvc when the block ends;
            // the calls inside go through DataSvc rather than ls.
            using (IDataAccess ls = DataSvc)
            {
                liRet = DataSvc.GetDataTable(lSql, ref ldt, ref AErrorObj, lParams);
                if (liRet > 0)
                {
                    CPropEditorEntity lde = null;
                    // The array is sized to the row count, so index i maps one-to-one to table row
                    // i.
                    lRetValue = new CPropEditorEntity[ldt.Rows.Count];
                    DataRow ldr = null;
                    for (int i = 0; i < ldt.Rows.Count; i++)
                    {
                        ldr = ldt.Rows[i];
                        string EditorId = ldr["m_editor_id"].ToString();
                        string EditorCode = ldr["m_editor_code"].ToString();
                        string ProgramName = ldr["m_program_name"].ToString();
                        // m_editor_type is read through its string form and Convert.ToInt16, so an
                        // empty or non-numeric value throws out of this method; the resulting
                        // number is cast directly to PropertyEditorType.
                        PropertyEditorType EditorType = (PropertyEditorType)Convert.ToInt16(ldr["m_editor_type"].ToString());
                        lde = new CPropEditorEntity();
                        // BrandID is taken from this manager rather than from the row, which the
                        // where clause already restricts to that brand.
                        lde.BrandID = m_BrandID;
                        lde.EditorID = EditorId;
                        lde.EditorCode = EditorCode;
                        lde.EdtiorType = EditorType;
                        lde.ProgramName = ProgramName;
                        lde.IsPropose = quaveTia.Common.ExConvert.ToBoolean(ldr["m_ispropose"]);
                        lRetValue[i] = lde;
                    }
                }
            }
            return lRetValue;
        }

        /// <summary>
        /// Returns the value items of one editor within the current brand, or null when the query
        /// yields nothing; the parameters go brand first, then editor id, to match the two ?
        /// placeholders.
        /// </summary>
        public CPropEditorValueItemEntity[] LoadPropEditorValueItemsToList(string AEditorID, ref IErrorMsg AErrorObj)
        {
            CPropEditorValueItemEntity[] lRetValue = null;
            DataTable ldt = new DataTable();

            IDataParameter[] lParams = null;
            DataSvc.CreateDBParameters(2, out lParams);
            lParams[0].Value = m_BrandID;
            lParams[1].Value = AEditorID;

            string lSql =
@"select m_value_id, m_value , m_display_name from T_PropEditor_ValueList                                          
                                                where (m_brand_id = ?) and (m_editor_id = ?)";
            CCommonOperation.TransactSQLString(ref lSql);
            long liRet;
            using (IDataAccess ls = DataSvc)
            {
                liRet = DataSvc.GetDataTable(lSql, ref ldt, ref AErrorObj, lParams);
                if (liRet > 0)
                {
                    lRetValue = new CPropEditorValueItemEntity[ldt.Rows.Count];
                    DataRow ldr = null;
                    CPropEditorValueItemEntity lpve = null;
                    for (int i = 0; i < ldt.Rows.Count; i++)
                    {
                        ldr = ldt.Rows[i];
                        lpve = new CPropEditorValueItemEntity();
                        // EditorID and BrandID are copied from the arguments because the select
                        // lists only the value id, value and display name columns.
                        lpve.EditorID = AEditorID;
                        lpve.BrandID = m_BrandID;
                        lpve.DisplayName = ldr["m_display_name"].ToString();
                        lpve.ID = ldr["m_value_id"].ToString();
                        lpve.Value = ldr["m_value"].ToString();
                        lRetValue[i] = lpve;
                    }
                }
            }
            return lRetValue;
        }

        #region IPropEditorService
        

        /// <summary>
        /// Inserts a T_PropEditor row with a generated id, the given code, editor type 0 and a
        /// normal record state; m_program_name and m_ispropose are not part of this insert. On
        /// success it returns an entity whose only populated field is EditorID, and on any failure
        /// it returns null with details in AErrorObj.
        /// </summary>
        public CPropEditorEntity NewPropEditor(string AEditorCode, ref IErrorMsg AErrorObj)
        {
            CPropEditorEntity lRetValue = null;
            try
            {
                using (IDataAccess ls = DataSvc)
                {
                    // The id is drawn from the PropEditorID sequence before BeginTrans, outside
                    // the transaction that performs the insert.
                    string leditorid = DataSvc.MakeSequence(BrandConfigSequenceDefine.PropEditorID, "", 6, DBFieldDataType.ftString);
                    IDataParameter[] lparams = null;
                    IDataParameter ldp = null;
                    DataSvc.CreateDBParameters(5, out lparams);
                    // Insert uses the parameter names as column names; the Int16 type for
                    // m_editor_type fits the Convert.ToInt16 used when editors are loaded.
                    ldp = lparams[0];
                    ldp.ParameterName = "m_brand_id";
                    ldp.DbType = DbType.String;
                    ldp.Value = m_BrandID;
                    ldp = lparams[1];
                    ldp.ParameterName = "m_editor_id";
                    ldp.DbType = DbType.String;
                    ldp.Value = leditorid;
                    ldp = lparams[2];
                    ldp.ParameterName = "m_editor_code";
                    ldp.DbType = DbType.String;
                    ldp.Value = AEditorCode;
                    ldp = lparams[3];
                    ldp.ParameterName = "m_editor_type";
                    ldp.DbType = DbType.Int16;
                    ldp.Value = 0;
                    ldp = lparams[4];
                    ldp.ParameterName = "m_rec_state";
                    ldp.DbType = DbType.Byte;
                    ldp.Value = CBaseEntity.RecStatusNormal;
                    // Nothing is written unless BeginTrans leaves AErrorObj OK; if it does not,
                    // the method returns null without calling CancelTrans.
                    DataSvc.BeginTrans(ref AErrorObj);
                    if (AErrorObj.IsOK)
                    {
                        long lirec = DataSvc.Insert("T_PropEditor", lparams, ref AErrorObj);
                        // Insert must report at least one row, otherwise the transaction is
                        // cancelled and null returned.
                        if (lirec > 0)
                        {
                            // The commit can fail on its own, so AErrorObj is checked again and
                            // the transaction cancelled in that case.
                            DataSvc.CommitAndReserveService(ref AErrorObj);
                            if (AErrorObj.IsOK)
                            {
                                lRetValue = new CPropEditorEntity();
                                lRetValue.EditorID = leditorid;
                            }
                            else
                            {
                                DataSvc.CancelTrans(ref AErrorObj);
                                lRetValue = null;
                            }
                        }
                        else
                        {
                            DataSvc.CancelTrans(ref AErrorObj);
                            lRetValue = null;
                        }
                    }
                    else
                    {
                        lRetValue = null;
                    }
                }
            }
            catch (Exception e)
            {
                // Any exception cancels the transaction, clears the result and records
                // Error_SysException with the exception message, then writes the log according to
                // m_IsOutputLog.
                DataSvc.CancelTrans(ref AErrorObj);
                lRetValue = null;
                this.m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", e.Message, e, ref AErrorObj);
                this.m_ErrorManager.WriteErrorLog(ref AErrorObj, this.m_IsOutputLog);
            }

            return lRetValue;
        }

        /// <summary>
        /// Updates code, editor type, program name and the m_ispropose flag of one editor, matched
        /// by the current brand and ACPropEditor.EditorID. Returns true only when the update
        /// touches at least one row and the commit succeeds, so an editor id that does not exist in
        /// this brand gives false. A null ACPropEditor throws inside the try and is reported as
        /// Error_SysException.
        /// </summary>
        public bool SavePropEditor(CPropEditorEntity ACPropEditor, ref IErrorMsg AErrorObj)
        {
            bool lRetValue = false;
            try
            {
                
                using (IDataAccess ls = DataSvc)
                {
                    // Where clause for Update; its two ? placeholders are filled positionally from
                    // lWhereFields, brand first, then editor id.
                    string LSql = "(m_brand_id = ?) and (m_editor_id = ?)";
                    IDataParameter[] lUpFields =null;
                    IDataParameter[] lWhereFields = null;
                    IDataParameter ldp = null;
                    DataSvc.CreateDBParameters(4, out lUpFields);
                    ldp = lUpFields[0];
                    ldp.ParameterName = "m_editor_code";
                    ldp.DbType = DbType.String;
                    ldp.Value = ACPropEditor.EditorCode;
                    ldp = lUpFields[1];
                    ldp.ParameterName = "m_editor_type";
                    ldp.DbType = DbType.String;
                    // The editor type is written as its integer enum value.
                    ldp.Value =(int)ACPropEditor.EdtiorType;
                    ldp = lUpFields[2];
                    ldp.ParameterName = "m_program_name";
                    ldp.DbType = DbType.String;
                    ldp.Value = ACPropEditor.ProgramName;
                    ldp = lUpFields[3];
                    ldp.ParameterName = "m_ispropose";
                    ldp.DbType = DbType.Boolean;
                    ldp.Value = ACPropEditor.IsPropose;
                    // The where parameters carry only values, while the update fields also carry
                    // names that tell Update which columns to set.
                    DataSvc.CreateDBParameters(2, out lWhereFields);
                    lWhereFields[0].Value = m_BrandID;
                    lWhereFields[1].Value = ACPropEditor.EditorID; 

                    DataSvc.BeginTrans(ref AErrorObj);
                    if (AErrorObj.IsOK)
                    {
                        long lirec = DataSvc.Update("T_PropEditor", LSql, lUpFields, lWhereFields, ref AErrorObj);
                        if (lirec > 0)
                        {
                            DataSvc.CommitAndReserveService(ref AErrorObj);
                            if (AErrorObj.IsOK)
                            {
                                lRetValue = true;
                            }
                            else
                            {
                                DataSvc.CancelTrans(ref AErrorObj);
                                lRetValue = false;
                            }
                        }
                        else
                        {
                            DataSvc.CancelTrans(ref AErrorObj);
                            lRetValue = false;
                        }
                    }
                    else
                    {
                        lRetValue = false;
                    }
                }
            }
            catch (Exception e)
            {
                DataSvc.CancelTrans(ref AErrorObj);
                lRetValue = false;
                this.m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", e.Message, e, ref AErrorObj);
                this.m_ErrorManager.WriteErrorLog(ref AErrorObj, this.m_IsOutputLog);
            }

            return lRetValue;
        }

        /// <summary>
        /// 追加属性编辑器值
        /// </summary>
        /// <param name="AEditorID"></param>
        /// <param name="AValue"></param>
        /// <param name="ADisplayName"></param>
        /// <param name="AErrorObj"></param>
        /// <returns></returns>
        public CPropEditorValueItemEntity AddValueItemToEditor(string AEditorID, string AValue,string ADisplayName, ref IErrorMsg AErrorObj)
        {
            // Inserts one value item for AEditorID under the current brand and returns an entity
            // carrying only its new ID, or null on failure; AEditorID is not checked against
            // T_PropEditor here.
            CPropEditorValueItemEntity lRetValue = null;
            try
            {
                using (IDataAccess ls = DataSvc)
                {
                    IDataParameter[] lValueParams = null;
                    IDataParameter ldp;
                    DataSvc.CreateDBParameters(6, out lValueParams);
                    ldp = lValueParams[0];
                    ldp.ParameterName = "m_brand_id";
                    ldp.DbType = DbType.String;
                    ldp.Value = m_BrandID;
                    ldp = lValueParams[1];
                    ldp.ParameterName = "m_editor_id";
                    ldp.DbType = DbType.String;
                    ldp.Value = AEditorID;
                    ldp = lValueParams[2];
                    ldp.ParameterName = "m_value";
                    ldp.DbType = DbType.String;
                    ldp.Value = AValue;
                    ldp = lValueParams[3];
                    ldp.ParameterName = "m_display_name";
                    ldp.DbType = DbType.String;
                    ldp.Value = ADisplayName;
                    // The value id comes from the same PropEditorID sequence that NewPropEditor
                    // uses for editor ids.
                    string lvalueid = DataSvc.MakeSequence(BrandConfigSequenceDefine.PropEditorID, "", 6, DBFieldDataType.ftString);
                    ldp = lValueParams[4];
                    ldp.ParameterName = "m_value_id";
                    ldp.DbType = DbType.String;
                    ldp.Value = lvalueid;
                    ldp = lValueParams[5];
                    ldp.ParameterName = "m_rec_state";
                    ldp.DbType = DbType.Byte;
                    ldp.Value = CBaseEntity.RecStatusNormal;
                    // As in the other write methods, a BeginTrans failure returns null without
                    // calling CancelTrans.
                    DataSvc.BeginTrans(ref AErrorObj);
                    if (AErrorObj.IsOK)
                    {
                        long lirec = DataSvc.Insert("T_PropEditor_ValueList", lValueParams, ref AErrorObj);
                        // Zero rows inserted cancels the transaction and returns null.
                        if (lirec > 0)
                        {
                            // The entity is created only after the commit succeeds, so a caller
                            // never receives an ID for an uncommitted row.
                            DataSvc.CommitAndReserveService(ref AErrorObj);
                            if (AErrorObj.IsOK)
                            {
                                lRetValue = new CPropEditorValueItemEntity();
                                lRetValue.ID = lvalueid;
                            }
                            else
                            {
                                DataSvc.CancelTrans(ref AErrorObj);
                                lRetValue = null;
                            }
                        }
                        else
                        {
                            lRetValue = null;
                            DataSvc.CancelTrans(ref AErrorObj);
                        }
                    }
                    else
                    {
                        lRetValue = null;
                    }
                }
            }
            catch (Exception e)
            {
                DataSvc.CancelTrans(ref AErrorObj);
                lRetValue = null;
                this.m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", e.Message, e, ref AErrorObj);
                this.m_ErrorManager.WriteErrorLog(ref AErrorObj, this.m_IsOutputLog);
            }
            return lRetValue;
        }

        /// <summary>
        /// Updates m_value and m_display_name of one value item matched by the current brand and
        /// AValueItem.ID; the entity's EditorID is not used. Returns true only when at least one
        /// row changes and the commit succeeds.
        /// </summary>
        public bool SavePropEditValueItem(CPropEditorValueItemEntity AValueItem, ref IErrorMsg AErrorObj)
        {
            bool lRetValue = false;
            try
            {
                using (IDataAccess ls = DataSvc)
                {
                    string LSql = "(m_brand_id = ?) and (m_value_id = ?)";
                    IDataParameter[] lUpFields = null;
                    IDataParameter[] lWhereFields = null;
                    IDataParameter ldp = null;
                    DataSvc.CreateDBParameters(2, out lUpFields);
                    ldp = lUpFields[0];
                    ldp.ParameterName = "m_value";
                    ldp.DbType = DbType.String;
                    ldp.Value = AValueItem.Value;
                    ldp = lUpFields[1];
                    ldp.ParameterName = "m_display_name";
                    ldp.DbType = DbType.String;
                    ldp.Value = AValueItem.DisplayName;
                    // The where values are positional: brand, then value id, matching the two ?
                    // placeholders in LSql.
                    DataSvc.CreateDBParameters(2, out lWhereFields);
                    lWhereFields[0].Value = m_BrandID;
                    lWhereFields[1].Value = AValueItem.ID;

                    DataSvc.BeginTrans(ref AErrorObj);
                    if (AErrorObj.IsOK)
                    {
                        long lirec = DataSvc.Update("T_PropEditor_ValueList", LSql, lUpFields, lWhereFields, ref AErrorObj);
                        if (lirec > 0)
                        {
                            DataSvc.CommitAndReserveService(ref AErrorObj);
                            if (AErrorObj.IsOK)
                            {
                                lRetValue = true;
                            }
                            else
                            {
                                DataSvc.CancelTrans(ref AErrorObj);
                                lRetValue = false;
                            }
                        }
                        else
                        {
                            DataSvc.CancelTrans(ref AErrorObj);
                            lRetValue = false;
                        }
                    }
                    else
                    {
                        lRetValue = false;
                    }
                }
            }
            catch (Exception e)
            {
                DataSvc.CancelTrans(ref AErrorObj);
                lRetValue = false;
                this.m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", e.Message, e, ref AErrorObj);
                this.m_ErrorManager.WriteErrorLog(ref AErrorObj, this.m_IsOutputLog);
            }

            return lRetValue;
        }

        /// <summary>
        /// 移除编辑器
        /// </summary>
        /// <param name="AEditor"></param>
        /// <param name="AErrorObj"></param>
        /// <returns></returns>
        public bool RemovePropEditotr(CPropEditorEntity AEditor, ref IErrorMsg AErrorObj)
        {
            // Soft-deletes an editor. RemovePropEditotrsAllValueItem first marks all of its value
            // items deleted in its own transaction, which commits before this one begins, so a
            // later failure here leaves those items deleted while the editor row stays. If that
            // first step returns false, this method returns false without touching T_PropEditor.
            bool lRetValue = false;
            try
            {
                using (IDataAccess ls = DataSvc)
                {
                    if (RemovePropEditotrsAllValueItem(AEditor.EditorID, ref AErrorObj))
                    {
                        string LSql = "(m_brand_id = ?) and (m_editor_id = ?)";
                        IDataParameter[] lUpFields = null;
                        IDataParameter[] lWhereFields = null;
                        DataSvc.CreateDBParameters(1, out lUpFields);
                        lUpFields[0].ParameterName = "m_rec_state";
                        lUpFields[0].DbType = DbType.Int16;
                        // m_rec_state is set to RecStatusDelete and the row itself stays in the
                        // table.
                        lUpFields[0].Value = CBaseEntity.RecStatusDelete;
                        DataSvc.CreateDBParameters(2, out lWhereFields);
                        lWhereFields[0].Value = m_BrandID;
                        lWhereFields[1].Value = AEditor.EditorID;

                        DataSvc.BeginTrans(ref AErrorObj);
                        if (AErrorObj.IsOK)
                        {
                            long lirec = DataSvc.Update("T_PropEditor", LSql, lUpFields, lWhereFields, ref AErrorObj);
                            // Unlike SavePropEditor, any non-negative count is committed, so
                            // removing an editor id absent from this brand still returns true.
                            lRetValue = lirec < 0 ? false : true;
                            if (lirec >= 0)
                            {
                                DataSvc.CommitAndReserveService(ref AErrorObj);
                                if (AErrorObj.IsOK)
                                {
                                    lRetValue = true;
                                }
                                else
                                {
                                    DataSvc.CancelTrans(ref AErrorObj);
                                    lRetValue = false;
                                }
                            }
                            else
                            {
                                DataSvc.CancelTrans(ref AErrorObj);
                                lRetValue = false;
                            }
                        }
                        else
                        {
                            lRetValue = false;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                DataSvc.CancelTrans(ref AErrorObj);
                lRetValue = false;
                this.m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", e.Message, e, ref AErrorObj);
                this.m_ErrorManager.WriteErrorLog(ref AErrorObj, this.m_IsOutputLog);
            }

            return lRetValue;
        }

        /// <summary>
        /// 移除编辑器下的属性值
        /// </summary>
        /// <param name="AValueItem"></param>
        /// <param name="AErrorObj"></param>
        /// <returns></returns>
        public bool RemovePropEditotrsValueItem(CPropEditorValueItemEntity AValueItem, ref IErrorMsg AErrorObj)
        {
            // Soft-deletes one value item matched by the current brand and AValueItem.ID; a count
            // of zero matched rows is still committed and reported as true.
            bool lRetValue = false;
            try
            {
                using (IDataAccess ls = DataSvc)
                {
                    string LSql = "(m_brand_id = ?) and (m_value_id = ?)";
                    IDataParameter[] lUpFields = null;
                    IDataParameter[] lWhereFields = null;
                    DataSvc.CreateDBParameters(1, out lUpFields);
                    lUpFields[0].ParameterName = "m_rec_state";
                    lUpFields[0].DbType = DbType.Int16;
                    lUpFields[0].Value = CBaseEntity.RecStatusDelete;
                    DataSvc.CreateDBParameters(2, out lWhereFields);
                    lWhereFields[0].Value = m_BrandID;
                    lWhereFields[1].Value = AValueItem.ID;

                    DataSvc.BeginTrans(ref AErrorObj);
                    if (AErrorObj.IsOK)
                    {
                        long lirec = DataSvc.Update("T_PropEditor_ValueList", LSql, lUpFields, lWhereFields, ref AErrorObj);
                        if (lirec >= 0)
                        {
                            DataSvc.CommitAndReserveService(ref AErrorObj);
                            if (AErrorObj.IsOK)
                            {
                                lRetValue = true;
                            }
                            else
                            {
                                DataSvc.CancelTrans(ref AErrorObj);
                                lRetValue = false;
                            }
                        }
                        else
                        {
                            DataSvc.CancelTrans(ref AErrorObj);
                            lRetValue = false;
                        }
                    }
                    else
                    {
                        lRetValue = false;
                    }
                }
            }
            catch (Exception e)
            {
                DataSvc.CancelTrans(ref AErrorObj);
                lRetValue = false;
                this.m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", e.Message, e, ref AErrorObj);
                this.m_ErrorManager.WriteErrorLog(ref AErrorObj, this.m_IsOutputLog);
            }

            return lRetValue;
        }

        /// <summary>
        /// 移除编辑器下的所有属性值
        /// </summary>
        /// <param name="AEditor_id"></param>
        /// <param name="AErrorObj"></param>
        /// <returns></returns>
        public bool RemovePropEditotrsAllValueItem(string AEditor_id, ref IErrorMsg AErrorObj)
        {
            // Soft-deletes every value item of one editor in the current brand with a single
            // Update. An editor with no items still returns true because a zero row count is
            // accepted. RemovePropEditotr calls this before marking the editor row itself.
            bool lRetValue = false;
            try
            {
                using (IDataAccess ls = DataSvc)
                {
                    string LSql = "(m_brand_id = ?) and (m_editor_id = ?) ";
                    IDataParameter[] lUpFields = null;
                    IDataParameter[] lWhereFields = null;
                    DataSvc.CreateDBParameters(1, out lUpFields);
                    lUpFields[0].ParameterName = "m_rec_state";
                    lUpFields[0].DbType = DbType.Int16;
                    lUpFields[0].Value = CBaseEntity.RecStatusDelete;
                    DataSvc.CreateDBParameters(2, out lWhereFields);
                    lWhereFields[0].Value = m_BrandID;
                    lWhereFields[1].Value = AEditor_id;

                    DataSvc.BeginTrans(ref AErrorObj);
                    if (AErrorObj.IsOK)
                    {
                        long lirec = DataSvc.Update("T_PropEditor_ValueList", LSql, lUpFields, lWhereFields, ref AErrorObj);
                        if (lirec >= 0)
                        {
                            DataSvc.CommitAndReserveService(ref AErrorObj);
                            if (AErrorObj.IsOK)
                            {
                                lRetValue = true;
                            }
                            else
                            {
                                DataSvc.CancelTrans(ref AErrorObj);
                                lRetValue = false;
                            }
                        }
                        else
                        {
                            DataSvc.CancelTrans(ref AErrorObj);
                            lRetValue = false;
                        }
                    }
                    else
                    {
                        lRetValue = false;
                    }
                }
            }
            catch (Exception e)
            {
                DataSvc.CancelTrans(ref AErrorObj);
                lRetValue = false;
                this.m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", e.Message, e, ref AErrorObj);
                this.m_ErrorManager.WriteErrorLog(ref AErrorObj, this.m_IsOutputLog);
            }

            return lRetValue;
        }
        #endregion


        #region IService 成员

        /// <summary>
        /// Explicit IService implementation that forwards to the base class Nothing.
        /// </summary>
        int IService.Nothing()
        {
            return base.Nothing();
        }

        #endregion
    }
}
