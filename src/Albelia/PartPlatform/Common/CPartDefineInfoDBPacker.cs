/*
 * Builds one serialized package holding a part definition and everything it depends on, and checks
 * whether a client's copy of a part-definition row is still current. Every query filters by brand
 * and skips rows whose m_rec_state is 1. PackPartDefineInfo stores the brand, then
 * PackPartDefineByPartDefineID copies the part row and follows links depth-first. Those links are
 * the prototype ID inside the part's stored XML and the element definition IDs in its structure
 * rows; the walk also adds shapes, shape parameters, rules and rule facts to the tables InitDBData
 * creates. The current brand and the list of visited IDs are shared instance state: the brand must
 * be set before the walk starts, and the list keeps any ID from being packed twice.
 * CheckPackageIsOld compares the stored m_time with the m_time in the client's package.
 */
namespace Albelia.PartPlatform.Common
{
    using quaveTia.Common;
    using quaveTia.Common.Data;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Text;

    public class CPartDefineInfoDBPacker : CPartDefineInfoBaseDBPackage
    {
        /// <summary>
        /// Brand used by every packing query except PackShapeDefineItem, which takes the brand from
        /// the shape row it was given. PackRuleFactAndFactItem also writes it straight into its
        /// rows. PackPartDefineInfo sets it before any query runs.
        /// </summary>
        private string m_CurBrandID;
        /// <summary>
        /// IDs that PackPartDefineByPartDefineID has already entered. Nothing in this class removes
        /// entries, so an ID is packed at most once per instance. This also ends cycles, such as a
        /// structure element that points back to its parent part.
        /// </summary>
        private List<string> m_LoadedPartDefineID = new List<string>();

        public CPartDefineInfoDBPacker(IDataAccess ADataAccess, ErrorManagerHelper AErrorManager, IErrorMsg AErrorObj) : base(ADataAccess, AErrorManager, AErrorObj)
        {
        }

        /// <summary>
        /// Returns NotFound when no live row exists for the ID and brand, and QueryError when the
        /// select returns zero or less or anything throws. Returns Newest when a T_Model_PartDefine
        /// row in the client package has the same ID, the same brand and the same converted m_time
        /// as the database row, and Old otherwise. Example: the database m_time converts to 1000. A
        /// client row with 1000 gives Newest; a client row with 999 gives Old.
        /// </summary>
        public CheckBrandPackageInfoResult CheckPackageIsOld(byte[] APartDefinePackageData, string APartDefineID, string ABrandID, long AClientTimeStamp)
        {
            // Old stays the answer when the package data is null or when no client row matches all
            // three values.
            CheckBrandPackageInfoResult checkResult = CheckBrandPackageInfoResult.Old;
            try
            {
                using (IDataAccess access = this.m_DataAccess)
                {
                    // A null m_rec_state counts as live; only the value 1 excludes a row.
                    string sFilterClause = "(m_partdefine_id = ?) and (m_brand_id = ?) and ((m_rec_state is null) or (m_rec_state <> 1))";
                    IDataParameter[] objParams = null;
                    // The two parameters are bound by position, in the order of the ? placeholders
                    // in the filter.
                    this.m_DataAccess.CreateDBParameters(2, out objParams);
                    objParams[0].Value = APartDefineID;
                    objParams[1].Value = ABrandID;
                    string sSelectFields = "*";
                    DataTable AV_Table = null;
                    long result = this.m_DataAccess.Select("T_Model_PartDefine", sSelectFields, sFilterClause, out AV_Table, objParams, ref this.m_ErrorObj);
                    // A positive return counts as a successful select, even if it found no rows;
                    // zero or negative goes to the QueryError branch.
                    if (result > 0L)
                    {
                        if (AV_Table.Rows.Count <= 0)
                        {
                            new CHelperContainer().LogManager.WriteErrorLog("Not Found PartDefineID: " + APartDefineID + "  BrandID: " + ABrandID, true);
                            return CheckBrandPackageInfoResult.NotFound;
                        }
                        DataRow row = AV_Table.Rows[0];
                        // Only the first matching row's timestamp is compared. A DBNull m_time
                        // makes the byte array cast throw, and the catch reports that as
                        // QueryError.
                        long dbTimeStamp = this.ChangeTimeStampToLong((byte[]) row["m_time"]);
                        if (APartDefinePackageData != null)
                        {
                            using (ExDataSet set = new ExDataSet())
                            {
                                // Assigning Vdata unpacks the client bytes into the set. If the
                                // package has no T_Model_PartDefine table, the lookup yields null
                                // and the foreach throws, which also ends as QueryError.
                                set.Vdata = APartDefinePackageData;
                                ExDataTable dataTable = (ExDataTable) set.Tables["T_Model_PartDefine"];
                                foreach (DataRow clientRow in dataTable.Rows)
                                {
                                    // All three values must match. The ID and brand comparisons
                                    // ignore case; the timestamps are compared as long values.
                                    if (((this.ChangeTimeStampToLong((byte[]) clientRow["m_time"]) == dbTimeStamp) && clientRow["m_partdefine_id"].ToString().Equals(APartDefineID, StringComparison.OrdinalIgnoreCase)) && clientRow["m_brand_id"].ToString().Equals(ABrandID, StringComparison.OrdinalIgnoreCase))
                                    {
                                        return CheckBrandPackageInfoResult.Newest;
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        new CHelperContainer().LogManager.WriteErrorLog("QueryErrorPartDefineID: " + APartDefineID + "  BrandID: " + ABrandID, true);
                        checkResult = CheckBrandPackageInfoResult.QueryError;
                    }
                }
            }
            catch
            {
                // Any exception, from casts, unpacking or the query, is logged with the same text
                // as a failed select and reported as QueryError.
                new CHelperContainer().LogManager.WriteErrorLog("QueryErrorPartDefineID: " + APartDefineID + "  BrandID: " + ABrandID, true);
                checkResult = CheckBrandPackageInfoResult.QueryError;
            }
            return checkResult;
        }

        /// <summary>
        /// Creates a fresh PartDefineDataSet with seven tables that the Pack methods fill. Their
        /// column names must match the strings those methods assign, or the assignment throws. The
        /// table name T_Model_PartDefine is also how CheckPackageIsOld finds part rows in a client
        /// package. The method ends by preparing the inner set used to read the stored part XML.
        /// </summary>
        protected override void InitDBData()
        {
            this.PartDefineDataSet = new ExDataSet();
            this.PartStructTlb = new ExDataTable("T_Model_PartStruct", null);
            this.PartStructTlb.Columns.Add("m_brand_id", typeof(string));
            this.PartStructTlb.Columns.Add("m_parentdefine_id", typeof(string));
            this.PartStructTlb.Columns.Add("m_element_id", typeof(long));
            this.PartStructTlb.Columns.Add("m_name", typeof(string));
            this.PartStructTlb.Columns.Add("m_elementdefine_id", typeof(string));
            this.PartStructTlb.Columns.Add("m_remark", typeof(string));
            this.PartStructTlb.Columns.Add("m_struct_obj", typeof(byte[]));
            this.PartDefineDataSet.Tables.Add(this.PartStructTlb);
            this.PartDefineTlb = new ExDataTable("T_Model_PartDefine", null);
            this.PartDefineTlb.Columns.Add("m_brand_id", typeof(string));
            this.PartDefineTlb.Columns.Add("m_partdefine_id", typeof(string));
            this.PartDefineTlb.Columns.Add("m_code", typeof(string));
            this.PartDefineTlb.Columns.Add("m_name", typeof(string));
            this.PartDefineTlb.Columns.Add("m_visible", typeof(byte));
            this.PartDefineTlb.Columns.Add("m_pic_path", typeof(string));
            this.PartDefineTlb.Columns.Add("m_remark", typeof(string));
            this.PartDefineTlb.Columns.Add("m_partdefine", typeof(byte[]));
            this.PartDefineTlb.Columns.Add("m_time", typeof(byte[]));
            this.PartDefineDataSet.Tables.Add(this.PartDefineTlb);
            this.ShapeDefineTlb = new ExDataTable("T_PartDefine_ShapeDefine", null);
            this.ShapeDefineTlb.Columns.Add("m_brand_id", typeof(string));
            this.ShapeDefineTlb.Columns.Add("m_partdefine_id", typeof(string));
            this.ShapeDefineTlb.Columns.Add("m_shape_id", typeof(string));
            this.ShapeDefineTlb.Columns.Add("m_Name", typeof(string));
            this.ShapeDefineTlb.Columns.Add("m_displayname", typeof(string));
            this.ShapeDefineTlb.Columns.Add("m_program_name", typeof(string));
            this.ShapeDefineTlb.Columns.Add("m_plugin_id", typeof(string));
            this.ShapeDefineTlb.Columns.Add("m_description", typeof(string));
            this.ShapeDefineTlb.Columns.Add("m_remark", typeof(string));
            this.ShapeDefineTlb.Columns.Add("m_ispath", typeof(byte));
            this.PartDefineDataSet.Tables.Add(this.ShapeDefineTlb);
            this.ShapeDefine_ParamDefineTlb = new ExDataTable("T_PartDefine_ShapeDefine_ParamDefine", null);
            this.ShapeDefine_ParamDefineTlb.Columns.Add("m_brand_id", typeof(string));
            this.ShapeDefine_ParamDefineTlb.Columns.Add("m_shape_id", typeof(string));
            this.ShapeDefine_ParamDefineTlb.Columns.Add("m_displayname", typeof(string));
            this.ShapeDefine_ParamDefineTlb.Columns.Add("m_description", typeof(string));
            this.ShapeDefine_ParamDefineTlb.Columns.Add("m_paramdefine_id", typeof(string));
            this.ShapeDefine_ParamDefineTlb.Columns.Add("m_name", typeof(string));
            this.ShapeDefine_ParamDefineTlb.Columns.Add("m_value", typeof(string));
            this.PartDefineDataSet.Tables.Add(this.ShapeDefine_ParamDefineTlb);
            this.Expert_RuleTlb = new ExDataTable("T_Expert_Rule", null);
            this.Expert_RuleTlb.Columns.Add("m_brand_id", typeof(string));
            this.Expert_RuleTlb.Columns.Add("m_id", typeof(string));
            this.Expert_RuleTlb.Columns.Add("m_rule_name", typeof(string));
            this.Expert_RuleTlb.Columns.Add("m_partDefine_id", typeof(string));
            this.Expert_RuleTlb.Columns.Add("m_remark", typeof(string));
            this.PartDefineDataSet.Tables.Add(this.Expert_RuleTlb);
            this.Expert_RuleFactTlb = new ExDataTable("T_Expert_RuleFact", null);
            this.Expert_RuleFactTlb.Columns.Add("m_id", typeof(string));
            this.Expert_RuleFactTlb.Columns.Add("m_brand_id", typeof(string));
            this.Expert_RuleFactTlb.Columns.Add("m_fact_id", typeof(string));
            this.Expert_RuleFactTlb.Columns.Add("m_rule_id", typeof(string));
            this.Expert_RuleFactTlb.Columns.Add("m_fact_propName", typeof(string));
            this.Expert_RuleFactTlb.Columns.Add("m_fact_propValue", typeof(string));
            this.Expert_RuleFactTlb.Columns.Add("m_fact_isConclusion", typeof(byte));
            this.PartDefineDataSet.Tables.Add(this.Expert_RuleFactTlb);
            this.Expert_FactItemTlb = new ExDataTable("T_Expert_Fact", null);
            this.Expert_FactItemTlb.Columns.Add("m_brand_id", typeof(string));
            this.Expert_FactItemTlb.Columns.Add("m_id", typeof(string));
            this.Expert_FactItemTlb.Columns.Add("m_name", typeof(string));
            this.Expert_FactItemTlb.Columns.Add("m_arg", typeof(string));
            this.Expert_FactItemTlb.Columns.Add("m_arg_order", typeof(string));
            this.PartDefineDataSet.Tables.Add(this.Expert_FactItemTlb);
            this.InitInnerPartDefineDBData();
        }

        /// <summary>
        /// The inner set is built only on the first call. Later calls just clear its rows and keep
        /// the tables. PackPartDefinePrototype loads each part's stored XML into this set to read
        /// m_Prototype.
        /// </summary>
        private void InitInnerPartDefineDBData()
        {
            if (this.InnerPartDefineDataSet == null)
            {
                this.InnerPartDefineDataSet = new ExDataSet();
                this.InnerPartDefine = new ExDataTable("T_PartDefine", null);
                this.InnerPropDefine = new ExDataTable("T_PropDefine", null);
                this.InnerPartDefine.Columns.Add("m_Prototype", typeof(string));
                this.InnerPartDefine.Columns.Add("m_IsVirtual", typeof(bool));
                this.InnerPropDefine.Columns.Add("m_Type", typeof(int));
                this.InnerPropDefine.Columns.Add("m_DefValue", typeof(object));
                this.InnerPropDefine.Columns.Add("m_Category", typeof(string));
                this.InnerPropDefine.Columns.Add("m_Name", typeof(string));
                this.InnerPropDefine.Columns.Add("m_DName", typeof(string));
                this.InnerPropDefine.Columns.Add("m_Visible", typeof(bool));
                this.InnerPropDefine.Columns.Add("m_RefPropName", typeof(string));
                this.InnerPropDefine.Columns.Add("m_PropEditorID", typeof(string));
                this.InnerPartDefineDataSet.Tables.Add(this.InnerPropDefine);
                this.InnerPartDefineDataSet.Tables.Add(this.InnerPartDefine);
            }
            else
            {
                this.InnerPartDefineDataSet.Clear();
            }
        }

        /// <summary>
        /// Sets the brand before packing, because every nested query reads m_CurBrandID. Errors go
        /// into a local object that is never returned, so a failure shows up only as missing rows.
        /// The result serializes the whole PartDefineDataSet, so it holds every row added since
        /// InitDBData last built the set.
        /// </summary>
        public byte[] PackPartDefineInfo(string APartDefineID, string ABrandID)
        {
            // Starts as null; the Pack methods fill it by ref as errors occur.
            IErrorMsg AErrorObj = null;
            this.m_CurBrandID = ABrandID;
            this.PackPartDefineByPartDefineID(APartDefineID, ref AErrorObj);
            return this.PartDefineDataSet.Vdata;
        }

        /// <summary>
        /// Packs one part, then what it depends on, in this order: its own row, its prototype
        /// (recursive), its structure elements (recursive), its shapes, and its rules. Example:
        /// part A has prototype B, and B's structure lists A as an element. Packing A packs B, B's
        /// structure reaches A, and A returns at once because it is already in the list.
        /// </summary>
        private void PackPartDefineByPartDefineID(string APartDefineID, ref IErrorMsg AErrorObj)
        {
            // The ID is recorded before the query runs, so an ID whose query fails is not tried
            // again on this instance.
            if (this.m_LoadedPartDefineID.IndexOf(APartDefineID) == -1)
            {
                this.m_LoadedPartDefineID.Add(APartDefineID);
            }
            else
            {
                return;
            }
            try
            {
                using (IDataAccess access = this.m_DataAccess)
                {
                    string sFilterClause = "(m_partdefine_id = ?) and (m_brand_id = ?) and ((m_rec_state is null) or (m_rec_state <> 1))";
                    IDataParameter[] objParams = null;
                    this.m_DataAccess.CreateDBParameters(2, out objParams);
                    objParams[0].Value = APartDefineID;
                    objParams[1].Value = this.m_CurBrandID;
                    string sSelectFields = "*";
                    DataTable AV_Table = null;
                    long result = this.m_DataAccess.Select("T_Model_PartDefine", sSelectFields, sFilterClause, out AV_Table, objParams, ref AErrorObj);
                    // Only the first matching row is packed. An empty or failed select logs the
                    // error and skips every dependent step for this ID.
                    if ((result > 0L) && (AV_Table.Rows.Count > 0))
                    {
                        DataRow row = AV_Table.Rows[0];
                        DataRow packedRow = this.PartDefineTlb.NewRow();
                        this.PartDefineTlb.Rows.Add(packedRow);
                        packedRow["m_brand_id"] = row["m_brand_id"];
                        packedRow["m_partdefine_id"] = row["m_partdefine_id"];
                        packedRow["m_code"] = row["m_code"];
                        packedRow["m_name"] = row["m_name"];
                        packedRow["m_visible"] = row["m_visible"];
                        packedRow["m_pic_path"] = row["m_pic_path"];
                        packedRow["m_remark"] = row["m_remark"];
                        packedRow["m_partdefine"] = row["m_partdefine"];
                        packedRow["m_time"] = row["m_time"];
                        // m_partdefine holds UTF-8 XML. If that column is DBNull, the cast throws,
                        // and the catch below skips the structure, shapes and rules for this ID.
                        byte[] bytes = (byte[]) packedRow["m_partdefine"];
                        string mixXml = Encoding.UTF8.GetString(bytes);
                        // The prototype is packed before this part's structure, shapes and rules.
                        // Because of that, the prototype's rows come before this part's dependent
                        // rows in each table.
                        this.PackPartDefinePrototype(mixXml, ref AErrorObj);
                        this.PackPartDefineStructModel(APartDefineID, ref AErrorObj);
                        this.PackShapeDefineByPartDefineID(APartDefineID, ref AErrorObj);
                        this.PackRule(APartDefineID, ref AErrorObj);
                    }
                    else
                    {
                        // Writes whatever AErrorObj holds at this point to the error log.
                        this.m_ErrorManager.WriteErrorLog(ref AErrorObj, true);
                    }
                }
            }
            catch (Exception exception)
            {
                // The exception is recorded in AErrorObj as Error_SysException and does not
                // propagate, so packing of the caller's remaining steps goes on.
                this.m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", exception.Message, exception, ref AErrorObj);
            }
        }

        /// <summary>
        /// Loads the part's XML into the shared inner set and reads m_Prototype from the first
        /// T_PartDefine row. If that value is not empty, it packs the prototype recursively. The
        /// recursive call loads the prototype's XML into this same set, so the value is copied into
        /// a local before the call.
        /// </summary>
        private void PackPartDefinePrototype(string AMixXml, ref IErrorMsg AErrorObj)
        {
            try
            {
                this.InnerPartDefineDataSet.LoadXmlData(AMixXml);
                // The table is looked up by name after loading. If the XML has no T_PartDefine
                // table, the lookup gives null and no prototype is followed.
                this.InnerPartDefine = (ExDataTable)this.InnerPartDefineDataSet.Tables["T_PartDefine"];
                DataRow row = null;
                if ((this.InnerPartDefine != null) && (this.InnerPartDefine.Rows.Count > 0))
                {
                    row = this.InnerPartDefine.Rows[0];
                    // DBNull and an empty string both mean the part has no prototype.
                    string prototypeID = Convert.IsDBNull(row["m_Prototype"]) ? string.Empty : row["m_Prototype"].ToString();
                    if (prototypeID != string.Empty)
                    {
                        this.PackPartDefineByPartDefineID(prototypeID, ref AErrorObj);
                    }
                }
            }
            catch (Exception exception)
            {
                // The failure is recorded but caught here, so PackPartDefineByPartDefineID still
                // goes on to the structure, shapes and rules of the current part.
                this.m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", "PartDefineManager.GetDBValue()", exception.Message, exception, ref AErrorObj, false);
            }
        }

        /// <summary>
        /// Copies each structure row whose parent is this part, then packs that element's part
        /// definition before moving to the next row. Example: part P has elements E1 and E2. The
        /// rows come out as the structure row for E1, everything E1 needs, then the structure row
        /// for E2.
        /// </summary>
        private void PackPartDefineStructModel(string APartDefineID, ref IErrorMsg AErrorObj)
        {
            try
            {
                using (IDataAccess access = this.m_DataAccess)
                {
                    string sFilterClause = "(m_parentdefine_id = ?) and (m_brand_id = ?) and ((m_rec_state is null) or (m_rec_state <> 1))";
                    IDataParameter[] objParams = null;
                    this.m_DataAccess.CreateDBParameters(2, out objParams);
                    objParams[0].Value = APartDefineID;
                    objParams[1].Value = this.m_CurBrandID;
                    string sSelectFields = "*";
                    DataTable AV_Table = null;
                    long result = this.m_DataAccess.Select("T_Model_PartStruct", sSelectFields, sFilterClause, out AV_Table, objParams, ref AErrorObj);
                    if (result <= 0L)
                    {
                        // Only a non-positive result is logged; a positive result with no rows
                        // adds nothing and logs nothing.
                        this.m_ErrorManager.WriteErrorLog(ref AErrorObj, true);
                    }
                    else
                    {
                        DataRow packedRow = null;
                        foreach (DataRow sourceRow in AV_Table.Rows)
                        {
                            packedRow = this.PartStructTlb.NewRow();
                            this.PartStructTlb.Rows.Add(packedRow);
                            packedRow["m_brand_id"] = sourceRow["m_brand_id"];
                            packedRow["m_parentdefine_id"] = sourceRow["m_parentdefine_id"];
                            packedRow["m_element_id"] = sourceRow["m_element_id"];
                            packedRow["m_name"] = sourceRow["m_name"];
                            packedRow["m_elementdefine_id"] = sourceRow["m_elementdefine_id"];
                            packedRow["m_struct_obj"] = sourceRow["m_struct_obj"];
                            packedRow["m_remark"] = sourceRow["m_remark"];
                            // The element ID is read back from the copied row. A DBNull value
                            // becomes an empty string and is visited like any other ID, once per
                            // instance.
                            this.PackPartDefineByPartDefineID(packedRow["m_elementdefine_id"].ToString(), ref AErrorObj);
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                this.m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", exception.Message, exception, ref AErrorObj);
            }
        }

        /// <summary>
        /// Copies every live rule whose m_partDefine_id is this part, and after each rule row packs
        /// that rule's facts. An empty result is logged through WriteErrorLog in the same way as a
        /// failed select.
        /// </summary>
        private void PackRule(string APartDefineID, ref IErrorMsg AErrorObj)
        {
            try
            {
                using (IDataAccess access = this.m_DataAccess)
                {
                    string sFilterClause = "(m_partDefine_id = ?) and (m_brand_id = ?) and ((m_rec_state is null) or (m_rec_state <> 1))";
                    IDataParameter[] objParams = null;
                    this.m_DataAccess.CreateDBParameters(2, out objParams);
                    objParams[0].Value = APartDefineID;
                    objParams[1].Value = this.m_CurBrandID;
                    string sSelectFields = "*";
                    DataTable AV_Table = null;
                    long result = this.m_DataAccess.Select("T_Expert_Rule", sSelectFields, sFilterClause, out AV_Table, objParams, ref AErrorObj);
                    if ((result > 0L) && (AV_Table.Rows.Count > 0))
                    {
                        DataRow packedRow = null;
                        foreach (DataRow row in AV_Table.Rows)
                        {
                            packedRow = this.Expert_RuleTlb.NewRow();
                            this.Expert_RuleTlb.Rows.Add(packedRow);
                            packedRow["m_brand_id"] = row["m_brand_id"];
                            packedRow["m_id"] = row["m_id"];
                            packedRow["m_rule_name"] = row["m_rule_name"];
                            packedRow["m_partDefine_id"] = row["m_partDefine_id"];
                            packedRow["m_remark"] = row["m_remark"];
                            // If fact packing throws, the catch below stops the loop, so the
                            // remaining rules of this part are not packed.
                            this.PackRuleFactAndFactItem(row["m_id"].ToString(), ref AErrorObj);
                        }
                    }
                    else
                    {
                        this.m_ErrorManager.WriteErrorLog(ref AErrorObj, true);
                    }
                }
            }
            catch (Exception exception)
            {
                this.m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", exception.Message, exception, ref AErrorObj);
            }
        }

        /// <summary>
        /// Joins T_Expert_RuleFact to T_Expert_Fact on the fact ID for one rule. Each joined row
        /// produces one rule-fact row and one fact row. Example: a rule with three rule-fact rows,
        /// two of them naming fact F, yields three rule-fact rows and three fact rows, two of them
        /// with m_id F. This method has no catch, so its exceptions reach PackRule.
        /// </summary>
        private void PackRuleFactAndFactItem(string ARuleID, ref IErrorMsg AErrorObj)
        {
            using (IDataAccess access = this.m_DataAccess)
            {
                IDataParameter[] p;
                this.m_DataAccess.CreateDBParameters(1, out p);
                p[0].Value = ARuleID;
                // The loop reads the result through these aliases, so renaming an alias means
                // changing the reads below as well. The single ? is bound to ARuleID, and the
                // query applies no brand or m_rec_state filter.
                string sSQLCommand = "select  \r\n                                    b.m_id as FactID,\r\n                                    b.m_name as FactName,\r\n                                    b.m_arg as FactArg,\r\n                                    b.m_arg_order as FactArgOrder,\r\n                                    a.m_fact_propName as FactPropName,\r\n                                    a.m_fact_propValue as FactPropValue,\r\n                                    a.m_fact_isConclusion as FactIsConclusion,\r\n                                    a.m_id as RuleFactID\r\n                                                    from (T_Expert_RuleFact as a inner join T_Expert_Fact as b \r\n\t                                    \t\t\t                                    on a.m_fact_id = b.m_id )\r\n                                                    \t\t\t                            where a.m_rule_id = ?";
                DataTable AV_Table = null;
                long result = 0L;
                result = this.m_DataAccess.GetDataTable(sSQLCommand, ref AV_Table, ref this.m_ErrorObj, p);
                // When the result is zero or less, nothing is added and nothing is logged here.
                if (result > 0L)
                {
                    DataRow row = null;
                    foreach (DataRow sourceRow in AV_Table.Rows)
                    {
                        row = this.Expert_RuleFactTlb.NewRow();
                        this.Expert_RuleFactTlb.Rows.Add(row);
                        // Brand and rule ID come from the current state and the argument, not from
                        // the query result.
                        row["m_brand_id"] = this.m_CurBrandID;
                        row["m_rule_id"] = ARuleID;
                        row["m_id"] = sourceRow["RuleFactID"];
                        row["m_fact_id"] = sourceRow["FactID"];
                        row["m_fact_propName"] = sourceRow["FactPropName"];
                        row["m_fact_propValue"] = sourceRow["FactPropValue"];
                        row["m_fact_isConclusion"] = sourceRow["FactIsConclusion"];
                        // The same variable now holds the row for the fact table; the rule-fact
                        // row is already in its table.
                        row = this.Expert_FactItemTlb.NewRow();
                        this.Expert_FactItemTlb.Rows.Add(row);
                        row["m_brand_id"] = this.m_CurBrandID;
                        row["m_id"] = sourceRow["FactID"];
                        row["m_name"] = sourceRow["FactName"];
                        row["m_arg"] = sourceRow["FactArg"];
                        row["m_arg_order"] = sourceRow["FactArgOrder"];
                    }
                }
            }
        }

        /// <summary>
        /// Copies every live shape of this part. For each shape it then packs the shape's parameter
        /// rows, using the shape ID and brand read from that shape's own row. An empty or failed
        /// select is logged.
        /// </summary>
        private void PackShapeDefineByPartDefineID(string APartDefineID, ref IErrorMsg AErrorObj)
        {
            try
            {
                using (IDataAccess access = this.m_DataAccess)
                {
                    string sFilterClause = "(m_partdefine_id = ?) and (m_brand_id = ?) and ((m_rec_state is null) or (m_rec_state <> 1))";
                    IDataParameter[] objParams = null;
                    this.m_DataAccess.CreateDBParameters(2, out objParams);
                    objParams[0].Value = APartDefineID;
                    objParams[1].Value = this.m_CurBrandID;
                    string sSelectFields = "*";
                    DataTable AV_Table = null;
                    long result = this.m_DataAccess.Select("T_PartDefine_ShapeDefine", sSelectFields, sFilterClause, out AV_Table, objParams, ref AErrorObj);
                    if (result > 0L)
                    {
                        DataRow packedRow = null;
                        foreach (DataRow row in AV_Table.Rows)
                        {
                            packedRow = this.ShapeDefineTlb.NewRow();
                            this.ShapeDefineTlb.Rows.Add(packedRow);
                            packedRow["m_brand_id"] = row["m_brand_id"];
                            packedRow["m_partdefine_id"] = row["m_partdefine_id"];
                            packedRow["m_shape_id"] = row["m_shape_id"];
                            packedRow["m_Name"] = row["m_Name"];
                            packedRow["m_displayname"] = row["m_displayname"];
                            packedRow["m_program_name"] = row["m_program_name"];
                            packedRow["m_plugin_id"] = row["m_plugin_id"];
                            packedRow["m_description"] = row["m_description"];
                            packedRow["m_remark"] = row["m_remark"];
                            packedRow["m_ispath"] = row["m_ispath"];
                            // The shape row's brand, not m_CurBrandID, is passed on, so the
                            // parameter query uses the exact brand value stored with the shape.
                            this.PackShapeDefineItem(row["m_shape_id"].ToString(), row["m_brand_id"].ToString(), ref AErrorObj);
                        }
                    }
                    else
                    {
                        this.m_ErrorManager.WriteErrorLog(ref AErrorObj, true);
                    }
                }
            }
            catch (Exception exception)
            {
                this.m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", exception.Message, exception, ref AErrorObj);
            }
        }

        /// <summary>
        /// Copies the live parameter rows of one shape and follows no further links, so the
        /// recursive walk ends here.
        /// </summary>
        private void PackShapeDefineItem(string AShapeID, string ABrandID, ref IErrorMsg AErrorObj)
        {
            try
            {
                using (IDataAccess access = this.m_DataAccess)
                {
                    string sFilterClause = "(m_shape_id = ?) and (m_brand_id = ?) and ((m_rec_state is null) or (m_rec_state <> 1))";
                    IDataParameter[] objParams = null;
                    this.m_DataAccess.CreateDBParameters(2, out objParams);
                    objParams[0].Value = AShapeID;
                    objParams[1].Value = ABrandID;
                    string sSelectFields = "*";
                    DataTable AV_Table = null;
                    long result = this.m_DataAccess.Select("T_PartDefine_ShapeDefine_ParamDefine", sSelectFields, sFilterClause, out AV_Table, objParams, ref AErrorObj);
                    // Only a non-positive result is logged; a shape with no parameter rows adds
                    // nothing and logs nothing.
                    if (result > 0L)
                    {
                        DataRow packedRow = null;
                        foreach (DataRow row in AV_Table.Rows)
                        {
                            packedRow = this.ShapeDefine_ParamDefineTlb.NewRow();
                            this.ShapeDefine_ParamDefineTlb.Rows.Add(packedRow);
                            packedRow["m_brand_id"] = row["m_brand_id"];
                            packedRow["m_shape_id"] = row["m_shape_id"];
                            packedRow["m_description"] = row["m_description"];
                            packedRow["m_displayname"] = row["m_displayname"];
                            packedRow["m_paramdefine_id"] = row["m_paramdefine_id"];
                            packedRow["m_name"] = row["m_name"];
                            packedRow["m_value"] = row["m_value"];
                        }
                    }
                    else
                    {
                        this.m_ErrorManager.WriteErrorLog(ref AErrorObj, true);
                    }
                }
            }
            catch (Exception exception)
            {
                this.m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", exception.Message, exception, ref AErrorObj);
            }
        }
    }
}
