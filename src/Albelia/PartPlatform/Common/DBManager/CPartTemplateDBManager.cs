/*
 * Stores and reads part template rows in the T_Model_PartTemplete table for a brand, and exchanges
 * them with callers as serialized ExDataTable byte arrays. Each public interface method takes an
 * error object from GetErrorObj, calls a private worker of the same job, and always hands back the
 * error state serialized in AErrorData. Writers walk the input table row by row and give each row
 * its own transaction, so rows already committed stay committed when a later row fails. Deletes
 * only rewrite m_rec_state, and readers skip rows whose m_rec_state is 1. QueryTemplateInfos fills
 * the shared m_MatchTable, so concurrent calls on one instance would overwrite each other's
 * results.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using quaveTia.Common;
using quaveTia.Common.Data;
using Albelia.PartPlatform.Common;
using Albelia.PartPlatform.Common.Interfaces;


namespace Albelia.PartPlatform.Common.DBManager
{
    public class CPartTemplateDBManager: CBaseDBManager, IPartTemplateService, IService
    {
        /// <summary>
        /// Result buffer reused by every QueryTemplateInfos call: its schema is built once in the
        /// constructor, and its rows are cleared at the start of each call.
        /// </summary>
        private ExDataTable m_MatchTable = null;

        public CPartTemplateDBManager()
            : base()
        {
            // The schema has to exist before QueryTemplateInfos adds rows to the table by
            // position.
            CreateMatchTableSchema();
        }

        private void CreateMatchTableSchema()
        {
            if (m_MatchTable == null)
            {
                m_MatchTable = new ExDataTable();
            }
            // The column order here must match the value order in m_MatchTable.Rows.Add in
            // QueryTemplateInfos, because that call fills the columns by position.
            m_MatchTable.Columns.Add("BindID", typeof(String));
            m_MatchTable.Columns.Add("BindIDType", typeof(String));
            m_MatchTable.Columns.Add("PicC", typeof(String));
            m_MatchTable.Columns.Add("Name", typeof(String));
            m_MatchTable.Columns.Add("Code", typeof(String));
        }
        /// <summary>
        /// Inserts every row of the serialized input table as a new template under ABrandID, with a
        /// freshly generated template ID. On return, AData is replaced by a table that maps each
        /// inserted row's old m_rid to its new identity and ID. The method returns true if at least
        /// one row was committed.
        /// </summary>
        private bool Add(String ABrandID, ref byte[] AData, ref IErrorMsg AErrorObj)
        {
            bool lRet = false;
            Int64 lRowResult = 0;
            IDataParameter[] lParams = null;
            IDataParameter lParam = null;
            try
            {
                //参数赋值
                DataSvc.CreateDBParameters(8, out lParams);

                ExDataTable lInTable = new ExDataTable();
                lInTable.Vdata = AData;
                // AData is cleared straight away. If no row commits, the caller gets null back
                // instead of its own input.
                AData = null;

                ExDataTable lOutTable = null;

                using (DataSvc)
                {
                    foreach (DataRow ARow in lInTable.Rows)
                    {
                        // The template ID is generated per row, before the insert. A row that
                        // later fails still uses up a sequence value.
                        String lTemplateID = DataSvc.MakeSequence(BrandConfigSequenceDefine.PartTemplateID, "",
                                                                 6, DBFieldDataType.ftString);
                        lParam = lParams[0];
                        lParam.ParameterName = "m_brand_id";
                        lParam.DbType = DbType.String;
                        lParam.Value = ABrandID;

                        lParam = lParams[1];
                        lParam.ParameterName = "m_templete_id";
                        lParam.DbType = DbType.String;
                        lParam.Value = lTemplateID;

                        // SetValue is given the column name, the type and the source row for this
                        // slot.
                        lParam = lParams[2];
                        SetValue("m_code", DbType.String, ARow, ref lParam);


                        lParam = lParams[3];
                        SetValue("m_name", DbType.String, ARow, ref lParam);

                        lParam = lParams[4];
                        SetValue("m_partdefine_id", DbType.String, ARow, ref lParam);

                        lParam = lParams[5];
                        SetValue("m_preview_path", DbType.String, ARow, ref lParam);
                        lParam = lParams[6];
                        SetValue("m_prop_data", DbType.Binary, ARow, ref lParam);
                        lParam = lParams[7];
                        lParam.ParameterName = "m_rec_state";
                        lParam.DbType = DbType.Int16;
                        lParam.Value = CBaseEntity.RecStatusNormal;

                        // Each row has its own begin, insert and commit, so a failure affects only
                        // the current row.
                        DataSvc.BeginTrans(ref AErrorObj);
                        if (AErrorObj.IsOK)
                        {
                            lRowResult = DataSvc.Insert("T_Model_PartTemplete", lParams, ref AErrorObj);
                            // An insert that touches zero rows is rolled back and leaves lRet
                            // unchanged. lRet stays true if an earlier row succeeded.
                            if (lRowResult > 0)
                            {
                                DataSvc.CommitAndReserveService(ref AErrorObj);
                                if (AErrorObj.IsOK)
                                {
                                    lRet = true;

                                    // The output table is created on the first successful row
                                    // only. That is why AData stays null when nothing commits.
                                    if (lOutTable == null)
                                    {
                                        lOutTable = GetNewIDSchema("NewIDFieldDefine");
                                    }
                                    DataRow lNewIDRow = lOutTable.NewRow();
                                    // m_OldRID is the caller's m_rid from the input row. m_NewRID
                                    // is the identity that the database assigned to
                                    // T_Model_PartTemplete. m_ID is the generated template ID.
                                    lNewIDRow["m_OldRID"] = ARow["m_rid"];
                                    lNewIDRow["m_NewRID"] =
                                        DataSvc.GetIdentity(DBDefine.SQLDBNAME,
                                        "T_Model_PartTemplete", Identity_Scope.AnyScope);
                                    lNewIDRow["m_ID"] = lTemplateID;
                                    lOutTable.Rows.Add(lNewIDRow);
                                    lOutTable.AcceptChanges();

                                    // AData is re-serialized after each success, so it always
                                    // holds the mappings for every row committed so far.
                                    AData = lOutTable.Vdata;
                                }
                                else
                                {
                                    DataSvc.CancelTrans(ref AErrorObj);
                                }
                            }
                            else
                            {
                                DataSvc.CancelTrans(ref AErrorObj);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception rolls back the open transaction and records the exception in
                // AErrorObj. Rows committed before the exception remain in the table.
                DataSvc.CancelTrans(ref AErrorObj);
                ErrorTransact(ex, ref AErrorObj);
            }
            return lRet;
        }

        /// <summary>
        /// Updates existing templates, one transaction per row. Each row is matched by brand,
        /// m_partdefine_id and m_templete_id. The input is read through the Delta property, whereas
        /// BatchSave reads through Vdata.
        /// </summary>
        private bool Save(String ABrandID, Byte[] AData, ref IErrorMsg AErrorObj)
        {
            bool lRet = false;
            Int64 lRowResult = 0;
            // The condition uses positional placeholders. lKeyParams must be filled in the same
            // order: brand, part define ID, template ID.
            String lConditionExp = string.Format("({0} = ?) and ({1} = ?) and ({2}= ?)", "m_brand_id",
                "m_partdefine_id", "m_templete_id");
            try
            {
                IDataParameter[] lValueParams = null;
                IDataParameter[] lKeyParams = null;
                IDataParameter lParam = null;
                ExDataTable lInTable = new ExDataTable();
                lInTable.Delta = AData;

                // Five value slots hold code, name, preview path, property data and record state.
                // m_partdefine_id and m_templete_id are only read from the row as keys, so an
                // update never changes them.
                DataSvc.CreateDBParameters(5, out lValueParams);
                DataSvc.CreateDBParameters(3, out lKeyParams);

                string lPartDefineID;
                string lTemplateID;
                using (DataSvc)
                {
                    foreach (DataRow ARow in lInTable.Rows)
                    {
                        lPartDefineID = ARow["m_partdefine_id"].ToString();
                        lTemplateID = ARow["m_templete_id"].ToString();
                        lParam = lValueParams[0];
                        SetValue("m_code", DbType.String, ARow, ref lParam);
                        lParam = lValueParams[1];
                        SetValue("m_name", DbType.String, ARow, ref lParam);
                        lParam = lValueParams[2];
                        SetValue("m_preview_path", DbType.String, ARow, ref lParam);
                        lParam = lValueParams[3];
                        SetValue("m_prop_data", DbType.Binary, ARow, ref lParam);
                        lParam = lValueParams[4];
                        lParam.ParameterName = "m_rec_state";
                        lParam.DbType = DbType.Int16;
                        // Every update writes the normal record state, so saving a row also sets
                        // that state again.
                        lParam.Value = CBaseEntity.RecStatusNormal;



                        // Key parameters get only a Value and no name, because they are bound to
                        // the "?" placeholders by position.
                        lKeyParams[0].Value = ABrandID;
                        lKeyParams[1].Value = lPartDefineID;
                        lKeyParams[2].Value = lTemplateID;

                        DataSvc.BeginTrans(ref AErrorObj);
                        if (AErrorObj.IsOK)
                        {
                            lRowResult = DataSvc.Update("T_Model_PartTemplete", lConditionExp,
                                lValueParams, lKeyParams, ref AErrorObj);
                            if (lRowResult > 0)
                            {
                                DataSvc.CommitAndReserveService(ref AErrorObj);
                                if (AErrorObj.IsOK)
                                {
                                    lRet = true;
                                }
                                else
                                {
                                    DataSvc.CancelTrans(ref AErrorObj);
                                }
                            }
                            else
                            {
                                DataSvc.CancelTrans(ref AErrorObj);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                DataSvc.CancelTrans(ref AErrorObj);
                ErrorTransact(ex, ref AErrorObj);
            }
            // The return value comes from the error object and not from the per-row lRet. A row
            // that matched nothing does not by itself make the call return false.
            lRet = AErrorObj.IsOK;

            return lRet;
        }
        /// <summary>
        /// Does the same per-row update as Save, but reads the input through Vdata. It reports
        /// errors through the instance field m_ErrorObj and the DataWrapSvc package in ASysData
        /// instead of an AErrorData argument. It returns true if any row was committed.
        /// </summary>
        public bool BatchSave(String ABrandID, Byte[] AData, ref byte[] ASysData)
        {
            bool lRet = false;
            Int64 lRowResult = 0;
            String lConditionExp = string.Format("({0} = ?) and ({1} = ?) and ({2}= ?)", "m_brand_id",
                "m_partdefine_id", "m_templete_id");

            try
            {

                IDataParameter[] lValueParams = null;
                IDataParameter[] lKeyParams = null;
                IDataParameter lParam = null;
                ExDataTable lInTable = new ExDataTable();
                lInTable.Vdata = AData;
                string lPartDefineID;
                string lTemplateID;
                using (DataSvc)
                {
                    DataSvc.CreateDBParameters(5, out lValueParams);
                    DataSvc.CreateDBParameters(3, out lKeyParams);
                    foreach (DataRow ARow in lInTable.Rows)
                    {
                        lPartDefineID = ARow["m_partdefine_id"].ToString();
                        lTemplateID = ARow["m_templete_id"].ToString();

                        lParam = lValueParams[0];
                        SetValue("m_code", DbType.String, ARow, ref lParam);
                        lParam = lValueParams[1];
                        SetValue("m_name", DbType.String, ARow, ref lParam);
                        lParam = lValueParams[2];
                        SetValue("m_preview_path", DbType.String, ARow, ref lParam);
                        lParam = lValueParams[3];
                        SetValue("m_prop_data", DbType.Binary, ARow, ref lParam);
                        lParam = lValueParams[4];
                        lParam.ParameterName = "m_rec_state";
                        lParam.DbType = DbType.Int16;
                        lParam.Value = CBaseEntity.RecStatusNormal;



                        lKeyParams[0].Value = ABrandID;
                        lKeyParams[1].Value = lPartDefineID;
                        lKeyParams[2].Value = lTemplateID;

                        // This method uses the shared m_ErrorObj instead of a local error object,
                        // so its state is visible to the instance until the finally block clears
                        // it.
                        DataSvc.BeginTrans(ref m_ErrorObj);
                        if (m_ErrorObj.IsOK)
                        {
                            lRowResult = DataSvc.Update("T_Model_PartTemplete", lConditionExp,
                                lValueParams, lKeyParams, ref m_ErrorObj);
                            if (lRowResult > 0)
                            {
                                DataSvc.CommitAndReserveService(ref m_ErrorObj);
                                if (m_ErrorObj.IsOK)
                                {
                                    lRet = true;
                                }
                                else
                                {
                                    DataSvc.CancelTrans(ref m_ErrorObj);
                                }
                            }
                            else
                            {
                                DataSvc.CancelTrans(ref m_ErrorObj);
                            }
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                DataSvc.CancelTrans(ref m_ErrorObj);
                ErrorTransact(ex, ref m_ErrorObj);
            }
            finally
            {
                // The error is always added to DataWrapSvc and serialized into ASysData, and then
                // m_ErrorObj is cleared so that the next call starts without it.
                DataWrapSvc.AddError(m_ErrorObj);
                ASysData = DataWrapSvc.Vdata;
                m_ErrorManager.ClearAllError(ref m_ErrorObj);
            }

            return lRet;
        }



        /// <summary>
        /// Marks one template as deleted by setting m_rec_state to RecStatusDelete. The row itself
        /// stays in the table. It returns false when the brand, part define and template keys match
        /// no row.
        /// </summary>
        private bool Delete(String ABrandID, String APartDefineID, String APartTemplateID, ref IErrorMsg AErrorObj)
        {
            bool lRet = false;
            Int64 lRowResult = 0;
            String lConditionExp = String.Format("({0} = ?) and ({1} = ?) and ({2}= ?)",
                "m_brand_id", "m_partdefine_id",
                "m_templete_id");
            try
            {
                IDataParameter[] lValueParams = null;
                IDataParameter[] lKeyParams = null;
                IDataParameter lParam = null;

                DataSvc.CreateDBParameters(1, out lValueParams);
                lParam = lValueParams[0];
                lParam.ParameterName = "m_rec_state";
                lParam.DbType = DbType.Int16;
                lParam.Value = CBaseEntity.RecStatusDelete;

                // Three positional keys are used, in the same order as the condition's
                // placeholders.
                DataSvc.CreateDBParameters(3, out lKeyParams);
                lKeyParams[0].Value = ABrandID;
                lKeyParams[1].Value = APartDefineID;
                lKeyParams[2].Value = APartTemplateID;
                using (DataSvc)
                {



                    DataSvc.BeginTrans(ref AErrorObj);
                    if (AErrorObj.IsOK)
                    {
                        lRowResult = DataSvc.Update("T_Model_PartTemplete", lConditionExp,
                            lValueParams, lKeyParams, ref AErrorObj);
                        // Zero affected rows means no such template exists. The transaction is
                        // rolled back and false is returned.
                        if (lRowResult > 0)
                        {
                            DataSvc.CommitAndReserveService(ref AErrorObj);
                            if (AErrorObj.IsOK)
                            {
                                lRet = true;
                            }
                            else
                            {
                                DataSvc.CancelTrans(ref AErrorObj);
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
                DataSvc.CancelTrans(ref AErrorObj);
                ErrorTransact(ex, ref AErrorObj);
            }
            return lRet;
        }

        /// <summary>
        /// Marks every template of one part define under a brand as deleted with a single update in
        /// a single transaction. It returns false when the part define has no templates.
        /// </summary>
        private bool DeleteAll(String ABrandID, String APartDefineID, ref IErrorMsg AErrorObj)
        {
            bool lRet = false;
            Int64 lRowResult = 0;
            String lConditionExp = String.Format("({0} = ?) and ({1} = ?)",
                "m_brand_id", "m_partdefine_id");
            try
            {
                IDataParameter[] lValueParams = null;
                IDataParameter[] lKeyParams = null;
                IDataParameter lParam = null;

                DataSvc.CreateDBParameters(1, out lValueParams);
                lParam = lValueParams[0];
                lParam.ParameterName = "m_rec_state";
                lParam.DbType = DbType.Int16;
                lParam.Value = CBaseEntity.RecStatusDelete;

                // Only two keys are used here, because the condition leaves out m_templete_id.
                DataSvc.CreateDBParameters(2, out lKeyParams);
                lKeyParams[0].Value = ABrandID;
                lKeyParams[1].Value = APartDefineID;
                using (DataSvc)
                {

                    DataSvc.BeginTrans(ref AErrorObj);
                    if (AErrorObj.IsOK)
                    {
                        lRowResult = DataSvc.Update("T_Model_PartTemplete", lConditionExp,
                            lValueParams, lKeyParams, ref AErrorObj);
                        if (lRowResult > 0)
                        {
                            DataSvc.CommitAndReserveService(ref AErrorObj);
                            if (AErrorObj.IsOK)
                            {
                                lRet = true;
                            }
                            else
                            {
                                DataSvc.CancelTrans(ref AErrorObj);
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
                DataSvc.CancelTrans(ref AErrorObj);
                ErrorTransact(ex, ref AErrorObj);
            }
            return lRet;
        }

        /// <summary>
        /// Returns all columns of a part define's templates for the brand, serialized as a table
        /// named T_Model_PartTemplete. It returns null when nothing matches or an error occurs.
        /// </summary>
        private Byte[] QueryPartTemplate(String ABrandID, String APartDefineID, ref IErrorMsg AErrorObj)
        {
            Byte[] lRet = null;
            ExDataTable lResultTable = null;
            String lSelectFiled = "*";
            try
            {
                using (DataSvc)
                {
                    IDataParameter[] lParams = null;


                    // The condition matches rows whose m_rec_state is null or anything other than
                    // 1. The two final format arguments name the same column.
                    string lConditionExp = string.Format("({0} = ?) and ({1} = ?) and (({2} <> 1) or ({3} is null))",
                        "m_brand_id", "m_partdefine_id",
                        "m_rec_state", "m_rec_state");

                    DataSvc.CreateDBParameters(2, out lParams);
                    lParams[0].Value = ABrandID;
                    lParams[1].Value = APartDefineID;
                    Int64 lRet1 = DataSvc.Select("T_Model_PartTemplete", lSelectFiled,
                        lConditionExp, out lResultTable, lParams, ref AErrorObj);
                    // An empty result leaves lRet null, so callers cannot tell "no templates" from
                    // a failed select by the return value alone. They have to check the error
                    // object as well.
                    if (lRet1 > 0)
                    {
                        lResultTable.TableName = "T_Model_PartTemplete";
                        lRet = lResultTable.Vdata;
                    }
                }

            }
            catch (Exception ex)
            {
                ErrorTransact(ex, ref AErrorObj);
            }
            return lRet;
        }

        /// <summary>
        /// Finds the brand's templates whose part define belongs to sort ASortID. It does this
        /// through the sort and part define tables, keeps rows whose m_rec_state is null or not 1,
        /// and orders them by m_rid.
        /// </summary>
        private Byte[] QueryPartTemplateBySort(String ABrandID, String ASortID, ref IErrorMsg AErrorObj)
        {
            Byte[] lRet = null;
            ExDataTable lResultTable = null;


            try
            {
                using (DataSvc)
                {
                    IDataParameter[] lParams = null;

                    // The result holds t1.m_sort_id followed by every column of t3. Distinct
                    // removes duplicate rows that the joins would otherwise produce.
                    String lMemoSQL = "select distinct t1.m_sort_id," +
                                      "t3.* " +
                                      "from T_Model_PartDefineSort as t1 " +
                                      "inner join T_Model_PartDefine as t2 " +
                                      "on (t1.m_sort_id = t2.m_sort_id) " +
                                      "and (t1.m_brand_id = ?) " +
                                      "and (t1.m_sort_id = ?) " +
                                      "inner join T_Model_PartTemplete as t3  " +
                                      "on t2.m_partdefine_id = t3.m_partdefine_id " +
                                      " where " +
                                      "(t3.m_brand_id = ?) and (t3.m_rec_state" +
                                      " is null or t3.m_rec_state <> 1) " +
                                      "order by t3.m_rid";

                    Int64 lRowCount;
                    DataSvc.CreateDBParameters(3, out lParams);
                    // The placeholders appear in the order t1.m_brand_id, t1.m_sort_id,
                    // t3.m_brand_id, which is why ABrandID is bound twice.
                    lParams[0].Value = ABrandID;
                    lParams[1].Value = ASortID;
                    lParams[2].Value = ABrandID;

                    lRowCount = DataSvc.GetDataTable(lMemoSQL, ref lResultTable, ref AErrorObj, lParams);

                    if (lRowCount > 0)
                    {
                        lResultTable.TableName = "T_Model_PartTemplete";
                        lRet = lResultTable.Vdata;

                    }
                }


            }
            catch (Exception ex)
            {
                ErrorTransact(ex, ref AErrorObj);
            }

            return lRet;
        }
        /// <summary>
        /// Looks up one template by its m_templete_id, with the same rec-state filter and table
        /// name as QueryPartTemplate. It is virtual, so subclasses can replace the lookup.
        /// </summary>
        protected virtual Byte[] QuerySpecifityPartTemplate(String ABrandID, String ATemplateID, ref IErrorMsg AErrorObj)
        {
            Byte[] lRet = null;
            ExDataTable lResultTable = null;
            String lSelectFiled = "*";
            try
            {
                using (DataSvc)
                {
                    IDataParameter[] lParams = null;


                    string lConditionExp = string.Format("({0} = ?) and ({1} = ?) and (({2} <> 1) or ({3} is null))",
                        "m_brand_id", "m_templete_id",
                        "m_rec_state", "m_rec_state");

                    DataSvc.CreateDBParameters(2, out lParams);
                    lParams[0].Value = ABrandID;
                    lParams[1].Value = ATemplateID;
                    Int64 lRet1 = DataSvc.Select("T_Model_PartTemplete", lSelectFiled,
                        lConditionExp, out lResultTable, lParams, ref AErrorObj);
                    if (lRet1 > 0)
                    {
                        lResultTable.TableName = "T_Model_PartTemplete";
                        lRet = lResultTable.Vdata;
                    }
                }

            }
            catch (Exception ex)
            {
                ErrorTransact(ex, ref AErrorObj);
            }
            return lRet;
        }
        /// <summary>
        /// Same as QuerySpecifityPartTemplate, but matches on m_code. If several templates share a
        /// code, all of them are returned.
        /// </summary>
        protected virtual Byte[] QuerySpecifityPartTemplateByCode(String ABrandID, string ACode, ref IErrorMsg AErrorObj)
        {
            Byte[] lRet = null;
            ExDataTable lResultTable = null;
            String lSelectFiled = "*";
            try
            {
                using (DataSvc)
                {
                    IDataParameter[] lParams = null;


                    string lConditionExp = string.Format("({0} = ?) and ({1} = ?) and (({2} <> 1) or ({3} is null))",
                        "m_brand_id", "m_code",
                        "m_rec_state", "m_rec_state");

                    DataSvc.CreateDBParameters(2, out lParams);
                    lParams[0].Value = ABrandID;
                    lParams[1].Value = ACode;
                    Int64 lRet1 = DataSvc.Select("T_Model_PartTemplete", lSelectFiled,
                        lConditionExp, out lResultTable, lParams, ref AErrorObj);
                    if (lRet1 > 0)
                    {
                        lResultTable.TableName = "T_Model_PartTemplete";
                        lRet = lResultTable.Vdata;
                    }
                }

            }
            catch (Exception ex)
            {
                ErrorTransact(ex, ref AErrorObj);
            }
            return lRet;
        }


        /// <summary>
        /// Takes a table of BindID and BindIDType rows, looks up the rows typed
        /// T_Model_PartTemplete under the brand, and returns them as m_MatchTable rows. Each result
        /// row holds the template ID, the type, the preview path, the name and the code. Errors are
        /// packed into ASysData.
        /// </summary>
        public Byte[] QueryTemplateInfos(String ABrandID, byte[] ASourceIDData, ref byte[] ASysData)
        {
            IErrorMsg lError = GetErrorObj(ref m_ErrorObj);
            try
            {
                // The shared table is emptied first, so results from a previous call never leak
                // into this one.
                m_MatchTable.Clear();

                ExDataTable lInIDTable = new ExDataTable();
                lInIDTable.Vdata = ASourceIDData;
                using (DataSvc)
                {
                    IDataParameter[] lParams = null;
                    StringBuilder lMemoSelectString = new StringBuilder("(m_brand_id = ?) ");

                    List<IDataParameter> lList = new List<IDataParameter>();
                    DataSvc.CreateDBParameters(1, out lParams);
                    lParams[0].Value = ABrandID;
                    lList.Add(lParams[0]);
                    // If the input has no rows, no query runs and the empty m_MatchTable is
                    // returned.
                    if (lInIDTable.Rows.Count > 0)
                    {

                        DataRow[] lTemplateRow = GetTemplateIDList(lInIDTable);
                        if (lTemplateRow.Length > 0)
                        {
                            lMemoSelectString.Append(" and (");
                            lParams[0].Value = ABrandID;
                            for (int i = 0; i < lTemplateRow.Length; i++)
                            {
                                DataRow lRow = lTemplateRow[i];
                                // For example, BindIDs A and B produce "(m_brand_id = ?)  and
                                // ((m_templete_id = ?) or (m_templete_id = ?))" with parameters
                                // [brand, A, B]. One new parameter is created per ID, because the
                                // list needs separate objects.
                                String lMemoParam = String.Format("({0} = ?)", "m_templete_id");
                                DataSvc.CreateDBParameters(1, out lParams);
                                lParams[0].Value = lRow["BindID"].ToString();
                                lList.Add(lParams[0]);
                                lMemoSelectString.Append(lMemoParam);
                                if (i < lTemplateRow.Length - 1)
                                {
                                    lMemoSelectString.Append(" or ");
                                }

                            }
                            lMemoSelectString.Append(")");
                            lParams = lList.ToArray();
                            DataTable lResultTable = null;

                            // When the select finds nothing, m_MatchTable stays empty, and its
                            // serialized form is still returned.
                            if (QueryIDInfo("T_Model_PartTemplete", lMemoSelectString.ToString(), lParams, out lResultTable,
                            ref lError))
                            {
                                foreach (DataRow lRow in lResultTable.Rows)
                                {
                                    // The values are placed by position into BindID, BindIDType,
                                    // PicC, Name and Code.
                                    m_MatchTable.Rows.Add(
                                  lRow["m_templete_id"],
                                  "T_Model_PartTemplete",
                                  lRow["m_preview_path"],
                                  lRow["m_name"],
                                  lRow["m_code"]
                                  );

                                }
                            }
                        }
                        else
                        {
                            // When the input has rows but none of them is typed
                            // T_Model_PartTemplete, the call returns null. The finally block still
                            // runs and fills ASysData.
                            return null;
                        }
                    }

                    m_MatchTable.AcceptChanges();

                }
            }
            catch (Exception ex)
            {
                // An exception is recorded as a dynamic error, and the method falls through to
                // return whatever m_MatchTable holds at that point.
                m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", ex.Message, ex, ref lError);

            }
            finally
            {
                DataWrapSvc.AddError(lError);
                ASysData = DataWrapSvc.Vdata;
            }
            return m_MatchTable.Vdata;
        }
        /// <summary>
        /// Picks the input rows whose BindIDType is exactly T_Model_PartTemplete, using a
        /// DataTable.Select filter expression.
        /// </summary>
        private DataRow[] GetTemplateIDList(DataTable ASourceTabel)
        {
            return ASourceTabel.Select(String.Format("BindIDType = '{0}'",
                "T_Model_PartTemplete"));
        }
        /// <summary>
        /// Runs a select of all columns with a ready-made condition and parameter list. It returns
        /// true only when at least one row came back, and AResultTable is set on every path.
        /// </summary>
        private bool QueryIDInfo(String ATableName, String AConditionExp, IDataParameter[] AParams,
            out DataTable AResultTable, ref IErrorMsg AErrorObj)
        {
            string lFieldName = "*";
            AResultTable = null;
            using (DataSvc)
            {
                Int64 lRet = DataSvc.Select(ATableName, lFieldName, AConditionExp, out AResultTable, AParams, ref AErrorObj);
                return lRet > 0;
            }
        }

        #region 接口函数实现
        /// <summary>
        /// Every interface method below follows the same pattern: take an error object, run the
        /// private worker, and serialize the error object into AErrorData in finally, so AErrorData
        /// is set even after an exception.
        /// </summary>
        public bool Add(ref byte[] APassport, String ABrandID, ref byte[] AData, out Byte[] AErrorData)
        {
            bool lRet = false;
            AErrorData = null;
            IErrorMsg lError = GetErrorObj(ref m_ErrorObj);

            try
            {
                // On success, AData now holds the old-to-new ID mapping table built by the private
                // Add.
                lRet = Add(ABrandID, ref AData, ref lError);

            }
            catch (Exception ex)
            {
                ErrorTransact(ex, ref lError);
            }
            finally
            {
                AErrorData = CCommonOperation.SerializeErrorObj(lError);
            }
            return lRet;
        }
        public bool Save(ref byte[] APassport, String ABrandID, Byte[] AData, out Byte[] AErrorData)
        {
            bool lRet = false;
            AErrorData = null;
            IErrorMsg lError = GetErrorObj(ref m_ErrorObj);

            try
            {
                lRet = Save(ABrandID, AData, ref lError);

            }
            catch (Exception ex)
            {
                ErrorTransact(ex, ref lError);
            }
            finally
            {
                AErrorData = CCommonOperation.SerializeErrorObj(lError);
            }
            return lRet;
        }

        /// <summary>
        /// This performs a soft delete through the private Delete, so later queries here no longer
        /// return the template.
        /// </summary>
        public bool Delete(ref byte[] APassport, String ABrandID, String APartDefineID, String APartTemplateID,  out Byte[] AErrorData)
        {
            bool lRet = false;
            AErrorData = null;
            IErrorMsg lError = GetErrorObj(ref m_ErrorObj);

            try
            {
                lRet = Delete(ABrandID, APartDefineID, APartTemplateID, ref lError);

            }
            catch (Exception ex)
            {
                ErrorTransact(ex, ref lError);
            }
            finally
            {
                AErrorData = CCommonOperation.SerializeErrorObj(lError);
            }
            return lRet;
        }

        /// <summary>
        /// This marks every template of APartDefineID under the brand as deleted.
        /// </summary>
        public bool DeleteAll(ref byte[] APassport, String ABrandID, String APartDefineID, out Byte[] AErrorData)
        {
            bool lRet = false;
            AErrorData = null;
            IErrorMsg lError = GetErrorObj(ref m_ErrorObj);

            try
            {
                lRet = DeleteAll(ABrandID, APartDefineID, ref lError);

            }
            catch (Exception ex)
            {
                ErrorTransact(ex, ref lError);
            }
            finally
            {
                AErrorData = CCommonOperation.SerializeErrorObj(lError);
            }
            return lRet;
        }

        public Byte[] QueryPartTemplate(ref byte[] APassport, String ABrandID, string APartDefineID, out byte[] AErrorData)
        {
            Byte[] lRet = null;
            AErrorData = null;
            IErrorMsg lError = GetErrorObj(ref m_ErrorObj);

            try
            {
                lRet = QueryPartTemplate(ABrandID, APartDefineID, ref lError);

            }
            catch (Exception ex)
            {
                ErrorTransact(ex, ref lError);
            }
            finally
            {
                AErrorData = CCommonOperation.SerializeErrorObj(lError);
            }
            return lRet;
        }

        public Byte[] QueryPartTemplateBySort(ref byte[] APassport, String ABrandID, string ASortID, out byte[] AErrorData)
        {
            Byte[] lRet = null;
            AErrorData = null;
            IErrorMsg lError = GetErrorObj(ref m_ErrorObj);

            try
            {
                lRet = QueryPartTemplateBySort(ABrandID, ASortID, ref lError);

            }
            catch (Exception ex)
            {
                ErrorTransact(ex, ref lError);
            }
            finally
            {
                AErrorData = CCommonOperation.SerializeErrorObj(lError);
            }
            return lRet;
        }

        /// <summary>
        /// The lookup goes through the virtual QuerySpecifityPartTemplate, so an override there
        /// changes what this returns.
        /// </summary>
        public Byte[] GetSpecifityPartTemlate(ref byte[] APassport, String ABrandID, String APartTemplateID, out byte[] AErrorData)
        {
            Byte[] lRet = null;
            AErrorData = null;
            IErrorMsg lError = GetErrorObj(ref m_ErrorObj);

            try
            {
                lRet = QuerySpecifityPartTemplate(ABrandID, APartTemplateID, ref lError);

            }
            catch (Exception ex)
            {
                ErrorTransact(ex, ref lError);
            }
            finally
            {
                AErrorData = CCommonOperation.SerializeErrorObj(lError);
            }
            return lRet;
        }
        public Byte[] GetSpecifityPartTemlateByCode(ref byte[] APassport, String ABrandID, String ACode, out byte[] AErrorData)
        {
            Byte[] lRet = null;
            AErrorData = null;
            IErrorMsg lError = GetErrorObj(ref m_ErrorObj);

            try
            {
                lRet = QuerySpecifityPartTemplateByCode(ABrandID, ACode, ref lError);

            }
            catch (Exception ex)
            {
                ErrorTransact(ex, ref lError);
            }
            finally
            {
                AErrorData = CCommonOperation.SerializeErrorObj(lError);
            }
            return lRet;
        }
        #endregion

        /// <summary>
        /// The IService member is implemented explicitly and forwards to the base class.
        /// </summary>
        int IService.Nothing()
        {
            return base.Nothing();
        }
    }
}
