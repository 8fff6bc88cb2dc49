/*
 * Writes part trees, components and part properties into the T_Part, T_Part_Component and
 * T_Part_Property tables through the inherited DataSvc, and reads stat codes back from them.
 * AddPart and AddPartComponent take a table whose rows form a tree through m_parent_part_id. They
 * insert the top rows first, then walk down depth-first, handing each parent's m_stat_code to its
 * children. Each successful insert adds a row to a shared new-ID table that maps the row's old
 * m_rid to the new identity. The save, update and remove methods work row by row and stop at the
 * first failure; SavePartStatCode wraps all rows in one transaction, while SaveComponentStatCode
 * opens one per row. Most methods report problems through the error object passed by ref, via
 * m_ErrorManager, and return a bool.
 */
using System;
using System.Linq;
using System.Data;

using quaveTia.Common;
using quaveTia.Common.Data;


namespace Albelia.BizPlatform.Common.DBManager
{
    /// <summary>
    /// 构件共享数据管理类
    /// </summary>
    internal class CShareDBManager : CBaseDBManager
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public CShareDBManager()
        {
        }

        #region AddPart

        /// <summary>
        /// 添加构件
        /// </summary>
        /// <param name="AdtbPart">构件数据表</param>
        /// <param name="AdtbNewID">新ID列表</param>
        /// <param name="AErrorObj">错误类</param>
        /// <returns>是否成功</returns>
        public bool AddPart(ref ExDataTable AdtbPart, out ExDataTable AdtbNewID, ref IErrorMsg AErrorObj)
        {
            // Row 0 of AdtbPart is taken as the root of the tree, so callers must put the root
            // first. It is inserted through AddPartRow, and AddChildPartRow then walks its
            // descendants. AdtbNewID is handed out only when every insert succeeded; on any
            // failure it is null, even though some rows may already be in T_Part.
            bool lbSuccess = false;
            AdtbNewID = null;
            // Errors below are written through this local, which starts out as the same object
            // that the caller passed in AErrorObj.
            IErrorMsg lObjErrorMsg = AErrorObj;
            // The new-ID table starts empty with the T_Part schema from GetNewIDSchema. AddPartRow
            // adds one row to it per inserted part, filling m_OldRID, m_NewRID and m_ID.
            ExDataTable ldtbResult = GetNewIDSchema("T_Part");
            try
            {
                if (AdtbPart.Rows.Count > 0)
                {
                    // Only the root is taken from the table here; every other row is reached later
                    // by matching m_parent_part_id, so a row that is not a descendant of the root
                    // is never inserted.
                    DataRow lObjRoot = AdtbPart.Rows[0];
                    DataRow[] larRows = new DataRow[] { lObjRoot };
                    // The root's parent decides the prefix of its stat code. An empty
                    // m_parent_part_id leaves the prefix empty; otherwise the parent's current
                    // m_stat_code is read from T_Part.
                    string lsParentID = lObjRoot["m_parent_part_id"].ToString();
                    string lsParentStatCode = string.Empty;
                    if (!string.IsNullOrEmpty(lsParentID))
                        lsParentStatCode = GetParentStatCode(lsParentID);
                    // The root is wrapped in a one-element array because AddPartRow takes a batch
                    // of rows. Children are processed only after it succeeds, because AddPartRow
                    // writes the newly made stat code back into the root row, and AddChildPartRow
                    // reads that value as the prefix for the children.
                    if (AddPartRow(ref larRows, lsParentStatCode, ref ldtbResult, ref lObjErrorMsg))
                    {
                        lbSuccess = AddChildPartRow(lObjRoot, AdtbPart, ref ldtbResult, ref lObjErrorMsg);
                    }
                }
                else
                {
                    // An empty input table is an error here, unlike the property and stat-code
                    // save methods, which treat an empty table as success.
                    lbSuccess = false;
                    this.m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", "need data .", null, ref lObjErrorMsg);
                }
            }
            catch (Exception oe)
            {
                // Any exception from the whole insert chain ends up here and is reported as
                // Error_Exception. Rows that were inserted before the exception are not removed by
                // this method.
                lbSuccess = false;
                this.m_ErrorManager.SetDynamicErrorMsgEntity("Error_Exception", oe.Message, oe, ref lObjErrorMsg);
            }

            // The out table is set only at this point, so the caller sees either the complete
            // new-ID list or null, never a partial list.
            if (lbSuccess)
                AdtbNewID = ldtbResult;
            else
                AdtbNewID = null;
            return lbSuccess;
        }

        /// <summary>
        /// 添加详细行
        /// </summary>
        /// <param name="ARow">主行</param>
        /// <param name="ATable">构件报表</param>
        /// <param name="AdtbNewID">新ID列表</param>
        /// <param name="AErrorObj">错误类</param>
        private bool AddChildPartRow(DataRow ARow, DataTable ATable, ref ExDataTable AdtbNewID, ref IErrorMsg AErrorObj)
        {
            // Finds the rows whose m_parent_part_id equals this row's m_part_id, inserts them as
            // one batch under this row's stat code, and then recurses into each of them. For a
            // root R with children A and B, and C under A, the inserts run R, then A and B, then
            // C, then B's children.
            string lsParentRID = ARow["m_part_id"].ToString();
            // A row with an empty m_part_id cannot be anyone's parent, so it ends the walk for
            // this branch and counts as success.
            if (!string.IsNullOrEmpty(lsParentRID))
            {
                // This value is read after AddPartRow has stored the generated code in the row, so
                // it is the code just written to T_Part, not one the caller supplied.
                string lsStatCode = ARow["m_stat_code"].ToString();
                // The filter is a DataTable expression with the ID in single quotes, and Select
                // runs in memory on ATable rather than against the database.
                string lsFilter = string.Format("{0} = '{1}'", "m_parent_part_id", lsParentRID);
                DataRow[] larRows = ATable.Select(lsFilter);
                if (larRows.Length > 0)
                {
                    // A failed batch returns false at once, so later siblings and deeper rows are
                    // never inserted.
                    if (!AddPartRow(ref larRows, lsStatCode, ref AdtbNewID, ref AErrorObj))
                        return false;
                    foreach (DataRow lRow in larRows)
                        if (!AddChildPartRow(lRow, ATable, ref AdtbNewID, ref AErrorObj))
                            return false;
                }
            }
            // Also returns true when the row has no children, which ends the recursion.
            return true;
        }


        /// <summary>
        /// 获取父奇数
        /// </summary>
        /// <param name="AParentPartID">父奇数ID</param>
        /// <returns>当前奇数</returns>
        private string GetParentStatCode(string AParentPartID)
        {
            // Looks up one T_Part row by m_part_id with a single positional parameter and returns
            // its m_stat_code. It returns an empty string when Select finds nothing, which makes
            // the root's children draw their codes with an empty prefix.
            string lsResult = string.Empty;
            string lsFilter = string.Format("{0} = ?", "m_part_id");
            IDataParameter[] lParams = null;
            DataSvc.CreateDBParameters(1, out lParams);
            lParams[0].Value = AParentPartID;
            string lsFields = "m_stat_code";
            DataTable ldtbResult=null;
            // Both the return value of Select and the row count of the out table are checked
            // before indexing row 0. With several matches, only the first row is used.
            if(DataSvc.Select("T_Part",lsFields,lsFilter,out ldtbResult,lParams)>0 && ldtbResult != null && ldtbResult.Rows.Count>0)
            {
                lsResult = ldtbResult.Rows[0]["m_stat_code"].ToString();
            }
            return lsResult;
        }

        /// <summary>
        /// 添加构件
        /// </summary>
        /// <param name="ARows">主构件集合</param>
        /// <param name="AdtbNewID">新ID列表</param>
        /// <param name="AErrorObj">错误类</param>
        /// <returns>是否成功</returns>
        public bool AddPartRow(ref DataRow[] ARows, string AParentCode, ref ExDataTable AdtbNewID, ref IErrorMsg AErrorObj)
        {
            // Inserts every row of ARows into T_Part with a freshly made stat code and stops at
            // the first failed insert. Rows with an empty m_part_id are skipped silently. A batch
            // in which every row is skipped returns false without setting an error, because
            // lbSuccess only turns true after an insert.
            bool lbSuccess = false;
            try
            {
                if (ARows.Length > 0)
                {
                    IDataParameter[] lParams = null;
                    IDataParameter lParam = null;

                    foreach (DataRow lRow in ARows)
                    {
                        // Both strings come from m_part_id. lsID feeds the emptiness check and the
                        // m_bizpart_id parameter; lsPartID becomes the m_ID column of the new-ID
                        // row.
                        string lsPartID = lRow["m_part_id"].ToString();
                        string lsID = lRow["m_part_id"].ToString();
                        if (!string.IsNullOrEmpty(lsID))
                        {
                            // The stat code comes from the sequence service, using the
                            // BizPartStatCode key, the parent's code as prefix and a length
                            // argument of 3. All rows in one batch pass the same AParentCode,
                            // because they share a parent.
                            string lsStatCode = DataSvc.MakeSequence(MILETECSequenceDefine.BizPartStatCode, AParentCode, 3, DBFieldDataType.String);
                            // A fresh set of 46 parameters is made for each row and filled at
                            // indexes 0 to 45 below. Adding or removing a column means changing
                            // this count together with the index list.
                            this.DataSvc.CreateDBParameters(46, out lParams);

                            lParam = lParams[0];
                            SetValue("m_project_id", DbType.String, lRow, ref lParam);
                            lParam = lParams[1];
                            SetValue("m_partdoc_id", DbType.String, lRow, ref lParam);
                            lParam = lParams[2];
                            SetValue("m_area_id", DbType.String, lRow, ref lParam);
                            lParam = lParams[3];
                            SetValue("m_brand_id", DbType.String, lRow, ref lParam);
                            lParam = lParams[4];
                            SetValue("m_parent_part_id", DbType.String, lRow, ref lParam);
                            lParam = lParams[5];
                            SetValue("m_part_id", DbType.String, lRow, ref lParam);
                            lParam = lParams[6];
                            // m_bizpart_id is not read from the row; it gets the row's own
                            // m_part_id, so in T_Part both columns hold the same value for parts
                            // added here.
                            lParam.ParameterName = "m_bizpart_id";
                            lParam.DbType = DbType.String;
                            lParam.Value = lsID;
                            lParam = lParams[7];
                            SetValue("m_partdefine_id", DbType.String, lRow, ref lParam);
                            lParam = lParams[8];
                            SetValue("m_code", DbType.String, lRow, ref lParam);
                            lParam = lParams[9];
                            SetValue("m_name", DbType.String, lRow, ref lParam);
                            lParam = lParams[10];
                            SetValue("m_d1name", DbType.String, lRow, ref lParam);
                            lParam = lParams[11];
                            SetValue("m_d2name", DbType.String, lRow, ref lParam);
                            lParam = lParams[12];
                            SetValue("m_d3name", DbType.String, lRow, ref lParam);
                            lParam = lParams[13];
                            SetValue("m_d1", DbType.Double, lRow, ref lParam);
                            lParam = lParams[14];
                            SetValue("m_d2", DbType.Double, lRow, ref lParam);
                            lParam = lParams[15];
                            SetValue("m_d3", DbType.Double, lRow, ref lParam);
                            lParam = lParams[16];
                            SetValue("m_acreage", DbType.Double, lRow, ref lParam);
                            lParam = lParams[17];
                            SetValue("m_volume", DbType.Double, lRow, ref lParam);
                            lParam = lParams[18];
                            SetValue("m_weight", DbType.Double, lRow, ref lParam);
                            lParam = lParams[19];
                            SetValue("m_amount", DbType.Double, lRow, ref lParam);
                            lParam = lParams[20];
                            SetValue("m_single_amount", DbType.Double, lRow, ref lParam);
                            lParam = lParams[21];
                            SetValue("m_price", DbType.Decimal, lRow, ref lParam);
                            lParam = lParams[22];
                            SetValue("m_money", DbType.Decimal, lRow, ref lParam);
                            lParam = lParams[23];
                            // A DBNull design blob is not passed through SetValue. A one-byte
                            // array is sent in its place, with the name and type set by hand.
                            if (!(lRow["m_design_data"] is DBNull))
                                SetValue("m_design_data", DbType.Binary, lRow, ref lParam);
                            else
                            {
                                lParam.ParameterName = "m_design_data";
                                lParam.DbType = DbType.Binary;
                                lParam.Value = new byte[1];
                            }
                            lParam = lParams[24];
                            SetValue("m_custom_sort", DbType.String, lRow, ref lParam);
                            lParam = lParams[25];
                            // m_bitmap gets the same treatment as m_design_data: a DBNull value
                            // becomes a one-byte array.
                            if (!(lRow["m_bitmap"] is DBNull))
                                SetValue("m_bitmap", DbType.Binary, lRow, ref lParam);
                            else
                            {
                                lParam.ParameterName = "m_bitmap";
                                lParam.DbType = DbType.Binary;
                                lParam.Value = new byte[1];
                            }
                            lParam = lParams[26];
                            SetValue("m_iscreatedbyeditor", DbType.Boolean, lRow, ref lParam);
                            lParam = lParams[27];
                            SetValue("m_isshow", DbType.Boolean, lRow, ref lParam);
                            lParam = lParams[28];
                            SetValue("m_isvirtual", DbType.Boolean, lRow, ref lParam);
                            lParam = lParams[29];
                            SetValue("m_isdetail", DbType.Boolean, lRow, ref lParam);
                            lParam = lParams[30];
                            SetValue("m_islast", DbType.Boolean, lRow, ref lParam);
                            lParam = lParams[31];
                            SetValue("m_remark", DbType.String, lRow, ref lParam);
                            lParam = lParams[32];
                            SetValue("m_designer_id", DbType.String, lRow, ref lParam);
                            lParam = lParams[33];
                            SetValue("m_properties", DbType.Binary, lRow, ref lParam);
                            lParam = lParams[34];
                            SetValue("m_productkind", DbType.Int16, lRow, ref lParam);
                            lParam = lParams[35];
                            SetValue("m_object_name", DbType.String, lRow, ref lParam);
                            lParam = lParams[36];
                            SetValue("m_sizespec", DbType.String, lRow, ref lParam);
                            lParam = lParams[37];
                            SetValue("m_color_code", DbType.String, lRow, ref lParam);
                            lParam = lParams[38];
                            SetValue("m_unit", DbType.String, lRow, ref lParam);
                            lParam = lParams[39];
                            SetValue("m_process_mode", DbType.String, lRow, ref lParam);
                            lParam = lParams[40];
                            // The stat code parameter uses the value generated above, not the
                            // row's m_stat_code column.
                            lParam.ParameterName = "m_stat_code";
                            lParam.DbType = DbType.String;
                            lParam.Value = lsStatCode;
                            lParam = lParams[41];
                            SetValue("m_part_path", DbType.String, lRow, ref lParam);
                            lParam = lParams[42];
                            SetValue("m_is_quoteprice", DbType.Boolean, lRow, ref lParam);
                            lParam = lParams[43];
                            SetValue("m_quote_sort", DbType.String, lRow, ref lParam);
                            lParam = lParams[44];
                            SetValue("m_host_part_id", DbType.String, lRow, ref lParam);
                            lParam = lParams[45];
                            SetValue("m_is_belrevia_draw", DbType.Boolean, lRow, ref lParam);

                            // Insert reports through its return value; anything above zero counts
                            // as success, and errors it raises are written into AErrorObj.
                            long llResult = DataSvc.Insert("T_Part", lParams, ref AErrorObj);

                            if (llResult > 0)
                            {
                                // Writing the code back into the source row is what lets
                                // AddChildPartRow pass it as the prefix for this row's children.
                                // If this line were removed, the children would receive the stale
                                // value the caller supplied.
                                lRow["m_stat_code"] = lsStatCode;
                                lbSuccess = true;
                                // The identity is read right after this row's insert and before
                                // the next one, so m_NewRID belongs to this row.
                                long llNewRID = DataSvc.GetIdentity(EDatabaseName.FixedStandard, "T_Part", Identity_Scope.Local);
                                // The new-ID table is created lazily, so callers may pass null and
                                // get a filled table back through the ref parameter.
                                if (AdtbNewID == null)
                                {
                                    AdtbNewID = GetNewIDSchema("T_Part");
                                }
                                DataRow lNewRow = AdtbNewID.NewRow();
                                AdtbNewID.Rows.Add(lNewRow);
                                // m_OldRID keeps the caller's m_rid so the caller can map its
                                // client-side rows to the database identities in m_NewRID.
                                // AcceptChanges marks the new row as unchanged.
                                lNewRow["m_OldRID"] = lRow["m_rid"];
                                lNewRow["m_NewRID"] = llNewRID;
                                lNewRow["m_ID"] = lsPartID;
                                lNewRow.AcceptChanges();
                            }
                            else
                            {
                                // The first failed insert ends the batch. Rows inserted earlier in
                                // the same batch stay in T_Part and stay listed in AdtbNewID.
                                lbSuccess = false;
                                return lbSuccess;
                            }
                        }
                    }
                }
                else
                {
                    // An empty batch is reported as an error. AddChildPartRow never reaches this
                    // case, because it only calls with at least one row.
                    lbSuccess = false;
                    this.m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", "need data .", null, ref AErrorObj);
                }
            }
            catch (Exception ex)
            {
                lbSuccess = false;
                this.m_ErrorManager.SetDynamicErrorMsgEntity("Error_Exception", ex.Message, ex, ref AErrorObj);
            }

            return lbSuccess;
        }

        #endregion AddPart

        #region Save Biz Part

        /// <summary>
        /// 查询业务构件
        /// </summary>
        /// <param name="ABizPartID">业务构件ID</param>
        /// <returns></returns>
        private DataTable QueryBizPartByID(string ABizPartID)
        {
            // Selects all columns of the T_Part rows whose m_bizpart_id matches. It returns
            // whatever table Select puts in the out parameter, which may be null or empty, and it
            // records no error.
            DataTable ldtbResult = null;
            string lsFilter = string.Format("{0} = ?", "m_bizpart_id");
            IDataParameter[] lParams = null;
            DataSvc.CreateDBParameters(1, out lParams);
            //业务构件ID
            lParams[0].Value = ABizPartID;
            string lsFields = "*";
            DataSvc.Select("T_Part", lsFields, lsFilter, out ldtbResult, lParams);
            return ldtbResult;
        }

        /// <summary>
        /// 修改构件区域ID
        /// </summary>
        /// <param name="ABizPartID"></param>
        /// <param name="AreaID"></param>
        /// <returns></returns>
        private bool UpdatePartArea(string ABizPartID, string AreaID)
        {
            // Acts only when the part is found in T_Part. It then sets m_area_id in
            // T_Part_Component rows with that m_bizpart_id and, only if that update touched at
            // least one row, in T_Part_ProcessMode as well. It returns true only when both updates
            // touch rows; T_Part itself is left unchanged.
            bool llResult = false;
            DataTable ldtbResult = QueryBizPartByID(ABizPartID);
            if (ldtbResult != null && ldtbResult.Rows.Count > 0)
            {
                DataRow lObjRow = ldtbResult.Rows[0];
                //用于更新时的SQL条件
                string lsFilter = string.Format("{0} = ?", "m_bizpart_id");
                //更新时的参数
                IDataParameter[] lParams1 = null;
                IDataParameter lParam = null;

                //用于更新时的SQL条件
                IDataParameter[] lParams2 = null;

                //得到UPDATE时的参数集合
                this.DataSvc.CreateDBParameters(1, out lParams1);
                //area
                lParam = lParams1[0];
                // The value parameter is named after the column it sets. The filter parameter in
                // lParams2 only receives a value, for the single ? in lsFilter.
                lParam.ParameterName = "m_area_id";
                lParam.DbType = DbType.String;
                lParam.Value = AreaID;

                //得到UPDATE时的参数集合
                this.DataSvc.CreateDBParameters(1, out lParams2);
                //业务构件ID
                lParams2[0].Value = ABizPartID;

                // If no component row matches, the process-mode table is not touched and the
                // method returns false.
                if (this.DataSvc.Update("T_Part_Component", lsFilter, lParams1, lParams2) > 0)
                {
                    //用于更新时的SQL条件
                    lsFilter = string.Format("{0} = ?", "m_bizpart_id");
                    //更新process mode表
                    llResult = this.DataSvc.Update("T_Part_ProcessMode", lsFilter, lParams1, lParams2) > 0;
                }
            }
            return llResult;
        }

        /// <summary>
        /// 保存构件信息
        /// </summary>
        /// <param name="AdtbPart"></param>
        /// <param name="AErrorObj"></param>
        /// <returns></returns>
        internal bool _SaveBizPart(ExDataTable AdtbPart, ref IErrorMsg AErrorObj)
        {
            // Writes each row to T_Part: a row whose document and part ID pair already exists is
            // updated, and any other row is inserted. The parameters are built by GetInsertFields
            // from the row's own columns. The loop stops at the first write that affects nothing,
            // and rows already written stay, since no transaction is opened here.
            bool lbSuccess = false;
            try
            {
                // An empty table returns false with a system error message.
                if (AdtbPart.Rows.Count == 0)
                {
                    lbSuccess = false;
                    m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", "没有需要保存的数据", null, ref AErrorObj);
                }
                else
                {
                    //用于更新是的SQL
                    string lsFilter = string.Format("({0} = ?) ", "m_part_id");
                    //update需要的字段信息
                    IDataParameter[] lParams = null;
                    //update条件字段信息
                    IDataParameter[] lFilterParams = null;
                    //得到UPDATE时的参数集合
                    this.DataSvc.CreateDBParameters(1, out lFilterParams);
                    // One filter parameter, created once before the loop, is reused for every row
                    // with its value overwritten.
                    foreach (DataRow lRow in AdtbPart.Rows)
                    {
                        lParams = this.DataSvc.GetInsertFields("T_Part", lRow);
                        string lsDocID = lRow["m_partdoc_id"].ToString();
                        string lsPartID = lRow["m_part_id"].ToString();
                        // Existence is checked with both m_partdoc_id and m_part_id, through a
                        // count query in _BizPartIsExists.
                        if (!_BizPartIsExists(lsDocID, lsPartID))
                        {
                            lbSuccess = this.DataSvc.Insert("T_Part", lParams) > 0;
                        }
                        else
                        {
                            // Only the part ID goes into the update filter.
                            lFilterParams[0].Value = lsPartID;
                            lbSuccess = this.DataSvc.Update("T_Part", lsFilter, lParams, lFilterParams) > 0;
                        }

                        // lbSuccess holds the result of the last row written. A failed row ends
                        // the loop and makes the whole call return false.
                        if (!lbSuccess)
                            break;
                    }
                }
            }
            catch (Exception oe)
            {
                lbSuccess = false;
                // Exceptions are reported as Error_SysException here, whereas AddPart uses
                // Error_Exception.
                this.m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", oe.Message, oe, ref AErrorObj);
            }
            return lbSuccess;
        }

        /// <summary>
        /// 保存构件信息
        /// </summary>
        /// <param name="AdtbPart"></param>
        /// <param name="AErrorObj"></param>
        /// <returns></returns>
        internal bool _InsertBizPart(ExDataTable AdtbPart, ref IErrorMsg AErrorObj)
        {
            // Inserts every row into T_Part without checking for an existing one, using the fields
            // GetInsertFields builds from each row. It stops at the first insert that affects
            // nothing. An empty table returns false with the same message as _SaveBizPart.
            bool lbSuccess = false;
            try
            {
                if (AdtbPart.Rows.Count == 0)
                {
                    lbSuccess = false;
                    m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", "没有需要保存的数据", null, ref AErrorObj);
                }
                else
                {
                    //用于更新是的SQL
                    string lsFilter = string.Format("({0} = ?) ", "m_part_id");
                    //update需要的字段信息
                    IDataParameter[] lParams = null;
                    //update条件字段信息
                    IDataParameter[] lFilterParams = null;
                    //得到UPDATE时的参数集合
                    this.DataSvc.CreateDBParameters(1, out lFilterParams);
                    foreach (DataRow lRow in AdtbPart.Rows)
                    {
                        lParams = this.DataSvc.GetInsertFields("T_Part", lRow);

                        // An existing row with the same key makes this insert fail or throw,
                        // depending on the table. Either way the loop ends with false, and earlier
                        // rows stay inserted.
                        lbSuccess = this.DataSvc.Insert("T_Part", lParams) > 0;

                        if (!lbSuccess)
                            break;
                    }
                }
            }
            catch (Exception oe)
            {
                lbSuccess = false;
                this.m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", oe.Message, oe, ref AErrorObj);
            }
            return lbSuccess;
        }
        /// <summary>
        /// 构件是否已存在
        /// </summary>
        /// <param name="ADocID">构件文档ID</param>
        /// <param name="APartID">构件ID</param>
        /// <returns>是否存在</returns>
        private bool _BizPartIsExists(string ADocID,string APartID)
        {
            // Counts the T_Part rows that match both IDs. It returns false when DataSvc is null,
            // when Select yields no row, or when the count is zero.
            bool llResult = false;
            if (this.DataSvc != null)
            {
                //用于更新是的SQL
                string lsFilter = string.Format("({0} = ?) and ({1} = ?)", "m_partdoc_id", "m_part_id");
                //update需要的字段信息
                IDataParameter[] lFilterParams = null;
                //得到UPDATE时的参数集合
                this.DataSvc.CreateDBParameters(2, out lFilterParams);
                lFilterParams[0].Value = ADocID;
                lFilterParams[1].Value = APartID;

                DataTable ldtbResult = null;
                string lsFields = "count(1) as m_count";
                // Select is asked for one computed column, m_count. The count in that column, not
                // the return value of Select, decides the answer.
                long llCount = this.DataSvc.Select("T_Part", lsFields, lsFilter, out ldtbResult, lFilterParams);
                if (llCount > 0 && ldtbResult != null && ldtbResult.Rows.Count > 0)
                {
                    // ExConvert turns the provider's count value, whatever numeric type it arrives
                    // as, into an int before the comparison.
                    llResult = ExConvert.ToInt32(ldtbResult.Rows[0]["m_count"]) > 0;
                }
            }
            return llResult;
        }

        /// <summary>
        /// 保存构件statcode
        /// </summary>
        /// <param name="AdtbPart"></param>
        /// <returns></returns>
        public bool SavePartStatCode(DataTable AdtbPart)
        {
            // Updates m_stat_code, m_part_path and m_parent_part_id of T_Part rows by m_part_id,
            // all inside one transaction. A row whose update touches nothing stops the loop and
            // rolls back every row. An exception rolls back and is thrown again. Success also
            // needs the commit to return a positive value. An empty table returns true without
            // opening a transaction.
            bool lbSuccess = false;
            if (AdtbPart.Rows.Count > 0)
            {
                // m_IsOutputLog is switched on here and is not switched back off in this method.
                this.m_IsOutputLog = true; 
                //用于更新是的SQL
                string lsFilter = string.Format("({0} = ?) ", "m_part_id");
                //update需要的字段信息
                IDataParameter[] lParams = null;
                //update条件字段信息
                IDataParameter[] lFilterParams = null;
                IDataParameter lParam = null;
                //得到UPDATE时的参数集合
                this.DataSvc.CreateDBParameters(3, out lParams);
                this.DataSvc.CreateDBParameters(1, out lFilterParams);
                //开始事务
                this.DataSvc.BeginTrans();
                try
                {
                    foreach(DataRow lRow in AdtbPart.Rows)
                    {
                        lParam = lParams[0];
                        SetValue("m_stat_code", DbType.String, lRow, ref lParam);
                        lParam = lParams[1];
                        SetValue("m_part_path", DbType.String, lRow, ref lParam);
                        lParam = lParams[2];
                        SetValue("m_parent_part_id", DbType.String, lRow, ref lParam);
                        // The key comes straight from the row's m_part_id, so rows that share a
                        // part ID update the same database rows.
                        lFilterParams[0].Value = lRow["m_part_id"];
                        lbSuccess = this.DataSvc.Update("T_Part", lsFilter, lParams, lFilterParams) > 0;
                        if (!lbSuccess)
                            break;
                    }
                }
                catch
                {
                    // On an exception the transaction is rolled back before rethrowing, so the
                    // caller gets the exception rather than false.
                    this.RollBack(null);
                    throw;
                }
                if (lbSuccess)
                {
                    // A commit result of zero or less counts as failure; the method then rolls
                    // back and returns false.
                    if (this.DataSvc.CommitAndReserveService() <= 0)
                    {
                        lbSuccess = false;
                        this.RollBack(null);
                    }
                }
                else
                {
                    this.RollBack(null);
                }
            }
            else
            {
                lbSuccess = true;
            }
            return lbSuccess;
        }

        /// <summary>
        /// Updates only m_part_path in T_Part_Component, matching rows by m_brand_id and m_part_id.
        /// Each row gets its own transaction and is committed before the next row starts, so a
        /// failure on a later row returns false while earlier rows stay committed. An empty table
        /// returns true.
        /// </summary>
        public bool SaveComponentStatCode(DataTable AdtbPart)
        {
            bool llResult = false;
            if (AdtbPart.Rows.Count > 0)
            {
                //用于更新是的SQL
                string lsFilter = string.Format("({0} = ?) and ({1} = ?)", 
                    "m_brand_id", "m_part_id");
                //update需要的字段信息
                IDataParameter[] lParams = null;
                //update条件字段信息
                IDataParameter[] lFilterParams = null;
                IDataParameter lParam = null;
                foreach (DataRow lRow in AdtbPart.Rows)
                {
                    // Both parameter arrays are made fresh for each row, unlike SavePartStatCode,
                    // which reuses one set.
                    this.DataSvc.CreateDBParameters(1, out lParams);
                    lParam = lParams[0];
                    SetValue("m_part_path", DbType.String, lRow, ref lParam);
                    this.DataSvc.CreateDBParameters(2, out lFilterParams);
                    lFilterParams[0].Value = lRow["m_brand_id"];
                    lFilterParams[1].Value = lRow["m_part_id"];

                    // When BeginTrans does not return a positive value, the loop stops with false
                    // and no rollback is attempted, because no transaction was opened.
                    if (this.DataSvc.BeginTrans() > 0)
                    {
                        // An update that matches no component row counts as failure and ends the
                        // loop.
                        if (this.DataSvc.Update("T_Part_Component", lsFilter, lParams, lFilterParams) > 0)
                        {
                            if (this.DataSvc.CommitAndReserveService() > 0)
                            {
                                llResult = true;
                            }
                            else
                            {
                                llResult = false;
                                this.RollBack(null);
                                break;
                            }
                        }
                        else
                        {
                            llResult = false;
                            // The rollback only undoes the current row's transaction; rows
                            // committed in earlier iterations remain.
                            this.RollBack(null);
                            break;
                        }
                    }
                    else
                    {
                        llResult = false;
                        break;
                    }

                }
            }
            else
            {
                llResult = true;
            }
            return llResult;
        }

        #endregion Save Biz Part

        #region Part Property

        /// <summary>
        /// 添加构件属性
        /// </summary>
        /// <param name="AdtbPartProp">构件属性</param>
        /// <param name="AdtbNewID">新ID列表</param>
        /// <param name="AErrorObj">错误类</param>
        /// <returns>是否成功</returns>
        public bool AddPartProp(ref ExDataTable AdtbPartProp, out ExDataTable AdtbNewID, ref CErrorMsg AErrorObj)
        {
            // Inserts each property row into T_Part_Property with a new m_partprop_id drawn from
            // the PartPropID sequence, with an empty prefix and a length argument of 8. Each
            // insert is recorded in the new-ID table as old m_rid, new identity and the generated
            // ID. The method stops at the first failure and then hands back null. An empty input
            // returns true with an empty new-ID table.
            bool lbSuccess = false;
            // The CErrorMsg from the caller is handled here through the IErrorMsg interface, and
            // Insert and m_ErrorManager write through this local.
            IErrorMsg lObjErrorMsg = AErrorObj;
            AdtbNewID = null;
            ExDataTable ldtbResult = GetNewIDSchema("T_Part_Property");

            try
            {
                if (AdtbPartProp.Rows.Count > 0)
                {

                    IDataParameter[] lParams = null;
                    IDataParameter lParam = null;
                    DataRow lNewRow = null;

                    foreach(DataRow lRow in AdtbPartProp.Rows)
                    {
                        // The property ID is generated before the insert and written both to the
                        // database and to the m_ID column of the new-ID row.
                        string lsID=this.DataSvc.MakeSequence(MILETECSequenceDefine.PartPropID, "", 8, DBFieldDataType.String);
                        this.DataSvc.CreateDBParameters(9, out lParams);

                         lParam = lParams[0];
                        SetValue("m_brand_id", DbType.String, lRow, ref lParam);

                         lParam = lParams[1];
                        SetValue("m_part_id", DbType.String, lRow, ref lParam);

                         lParam = lParams[2];
                        lParam.ParameterName = "m_partprop_id";
                        lParam.DbType = DbType.String;
                        lParam.Value = lsID;

                         lParam = lParams[3];
                        SetValue("m_name", DbType.String, lRow, ref lParam);

                         lParam = lParams[4];
                        SetValue("m_type", DbType.Byte, lRow, ref lParam);

                         lParam = lParams[5];
                        SetValue("m_string_value", DbType.String, lRow, ref lParam);

                         lParam = lParams[6];
                        SetValue("m_bool_value", DbType.Boolean, lRow, ref lParam);

                         lParam = lParams[7];
                        SetValue("m_number_value", DbType.Double, lRow, ref lParam);

                         lParam = lParams[8];
                        SetValue("m_reference_value", DbType.String, lRow, ref lParam);

                        // An insert is tried only while the error object reports OK. An error
                        // already present when the method is called, or left by an earlier row,
                        // makes the batch fail at that point without inserting.
                        if (lObjErrorMsg.IsOK)
                        {
                            long llResult = this.DataSvc.Insert("T_Part_Property", lParams, ref lObjErrorMsg);
                            if (llResult > 0)
                            {

                                lbSuccess = true;

                                long llNewRID = this.DataSvc.GetIdentity(EDatabaseName.FixedStandard, "T_Part_Property", Identity_Scope.Local);

                                // AcceptChanges marks the caller's source row as unchanged once it
                                // is stored, so a later check of that row for pending changes no
                                // longer sees it.
                                lRow.AcceptChanges();

                                lNewRow = ldtbResult.NewRow();
                                lNewRow["m_OldRID"] = lRow["m_rid"];
                                lNewRow["m_NewRID"] = llNewRID;
                                lNewRow["m_ID"] = lsID;
                                // The new row is added to the table only after its columns are
                                // filled, unlike AddPartRow, which adds it first; either order
                                // gives the same contents.
                                ldtbResult.Rows.Add(lNewRow);

                                lNewRow.AcceptChanges();

                            }
                            else
                            {
                                lbSuccess = false;                                
                                break;
                            }
                        }
                        else
                        {
                            lbSuccess = false;
                            break;
                        }
                    }
                }
                else
                {
                    lbSuccess = true;
                }
            }
            catch (Exception ex)
            {
                lbSuccess = false;
                this.m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", ex.Message, ex, ref lObjErrorMsg);
            }

            if (lbSuccess)
                AdtbNewID = ldtbResult;
            else
                AdtbNewID = null;

            return lbSuccess;
        }

        /// <summary>
        /// 保存构件属性
        /// </summary>
        /// <param name="AdtbPartProp">构件型材属性</param>
        /// <param name="AErrorObj">错误类</param>
        /// <returns>是否成功</returns>
        public bool SavePartProp(ExDataTable AdtbPartProp, ref CErrorMsg AErrorObj)
        {
            // Updates the four value columns of each property, matched by m_part_id and
            // m_partprop_id; m_name and m_type are left unchanged. The loop stops at the first
            // update that touches nothing, or as soon as the error object is not OK. An empty
            // table returns true.
            bool lbSuccess = false;
            IErrorMsg lObjErrorMsg = AErrorObj;
            try
            {
                if (AdtbPartProp.Rows.Count > 0)
                {
                    IDataParameter[] lParams = null;
                    IDataParameter[] lParamsCondition = null;
                    IDataParameter lParam = null;
                    string lsFilter = string.Format("({0} = ?) and ({1} = ? )", "m_part_id", "m_partprop_id");

                    foreach (DataRow lRow in AdtbPartProp.Rows)
                    {
                        // The parameter arrays are rebuilt for every row, so values from one row
                        // never carry over to the next.
                        this.DataSvc.CreateDBParameters(4, out lParams);
                       
                         lParam = lParams[0];
                         SetValue("m_string_value", DbType.String, lRow, ref lParam);

                         lParam = lParams[1];
                         SetValue("m_bool_value", DbType.Boolean, lRow, ref lParam);

                         lParam = lParams[2];
                         SetValue("m_number_value", DbType.Double, lRow, ref lParam);

                         lParam = lParams[3];
                         SetValue("m_reference_value", DbType.String, lRow, ref lParam);

                        this.DataSvc.CreateDBParameters(2, out lParamsCondition);

                        lParamsCondition[0].Value = lRow["m_part_id"];
                        lParamsCondition[1].Value = lRow["m_partprop_id"];

                        if (lObjErrorMsg.IsOK)
                        {
                            // This Update overload also takes the error object, so a database
                            // error is recorded there and ends the loop through the IsOK check on
                            // the next row.
                            long llResult = this.DataSvc.Update("T_Part_Property", lsFilter, lParams, lParamsCondition, ref lObjErrorMsg);
                            if (llResult > 0)
                            {
                                lbSuccess = true;
                            }
                            else
                            {
                                lbSuccess = false;
                                break;
                            }
                        }
                        else
                        {
                            lbSuccess = false;
                            break;
                        }
                    }
                }
                else
                {
                    lbSuccess = true;
                }
            }
            catch (Exception ex)
            {
                lbSuccess = false;
                this.m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", ex.Message, ex, ref lObjErrorMsg);
            }

            return lbSuccess;
        }

        /// <summary>
        /// 删除所有服务器上的构件属性
        /// </summary>
        /// <param name="APartID">构件ID</param>
        /// <param name="AErrorObj">错误类</param>
        /// <returns>是否成功</returns>
        public bool RemoveAllPartProp(string APartID, ref IErrorMsg AErrorObj)
        {
            // Deletes every T_Part_Property row with the given m_part_id. It returns false when
            // nothing was deleted, so a part that has no properties also gives false. It also
            // returns false, without deleting, when the error object is not OK on entry.
            bool lbSuccess = false;
            IErrorMsg lObjErrorMsg = AErrorObj;

            try
            {
                string lsFilter = string.Format("{0} = ?", "m_part_id");
                IDataParameter[] lParams = null;

                this.DataSvc.CreateDBParameters(1, out lParams);

                lParams[0].Value = APartID;

                if (lObjErrorMsg.IsOK)
                {
                    // The delete result is a row count, and only a positive count is treated as
                    // success.
                    long llResult = this.DataSvc.Delete("T_Part_Property", lsFilter, lParams, ref lObjErrorMsg);
                    if (llResult > 0)
                    {
                        lbSuccess = true;
                    }
                    else
                    {
                        lbSuccess = false;
                    }
                }
                else
                {
                    lbSuccess = false;
                }
            }
            catch (Exception ex)
            {
                lbSuccess = false;
                this.m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", ex.Message, ex, ref lObjErrorMsg);
            }

            return lbSuccess;
        }

        #endregion Part Property

        #region AddPartComponent

        /// <summary>
        /// 添加构件
        /// </summary>
        /// <param name="AdtbPart">业务构件数据表</param>
        /// <param name="AdtbNewID">新ID列表</param>
        /// <param name="AErrorObj">错误类</param>
        /// <returns>是否成功</returns>
        public bool AddPartComponent(ref ExDataTable AdtbPart, out ExDataTable AdtbNewID, ref CErrorMsg AErrorObj)
        {
            // Top-level rows here are the rows whose m_bizpart_id equals their own
            // m_parent_part_id. In a first pass the sequence is reset for each such parent. In a
            // second pass each top row is inserted through AddPartDetailRow, and then its
            // descendants through AddChildDetailRow, all into T_Part_Component.
            bool lbSuccess = false;
            AdtbNewID = null;
            IErrorMsg lObjErrorMsg = AErrorObj;
            ExDataTable ldtbResult = GetNewIDSchema("T_Part");
            string lsParentStateCode = string.Empty;
            try
            {
                if (AdtbPart.Rows.Count > 0)
                {
                    //条件
                    string lsFilter = string.Format("{0} = {1}", 
                        "m_bizpart_id", "m_parent_part_id");
                    DataRow[] larRows = AdtbPart.Select(lsFilter);
                    // When no row refers to itself, lbSuccess stays false and no error is set, so
                    // the caller gets false with an untouched error object.
                    if (larRows.Length > 0)
                    {
                        string lsParentID = string.Empty;
                        string lsBizPartID = string.Empty;
                        foreach (DataRow lRow in larRows)
                        {
                            lsBizPartID = lRow["m_bizpart_id"].ToString();
                            // The comparison is with the previous ID, so the reset runs once each
                            // time the ID changes between consecutive top rows, and all resets
                            // happen before any insert.
                            if (!CCommonOperation.StringEquals(lsParentID,lsBizPartID))
                            {
                                lsParentID = lsBizPartID;
                                //查找父节点的stateCode
                                lsParentStateCode = QueryPartStatCodeByID(lsParentID,ref lObjErrorMsg);
                                //设置当前父构件的子构件的statCode要通过序列服务获得
                                ((ISequenceManager)this.DataSvc).ResetSequence(57L, lsParentStateCode);
                            }
                            
                        }

                        foreach (DataRow lRow in larRows)
                        {
                            //先添加父
                            lsBizPartID = lRow["m_bizpart_id"].ToString();
                            //查找父节点的stateCode
                            lsParentStateCode = QueryPartStatCodeByID(lsBizPartID, ref lObjErrorMsg);
                            DataRow[] larChildRows = new DataRow[] { lRow };
                            //建立当前构件行
                            if (AddPartDetailRow(ref larChildRows, lsParentStateCode, ref ldtbResult, ref lObjErrorMsg))
                            {
                                // A failure anywhere in a subtree sets false and stops all
                                // remaining top rows. Rows written so far stay in the table.
                                if (!AddChildDetailRow(lRow, AdtbPart, ref ldtbResult, ref lObjErrorMsg))
                                {
                                    lbSuccess = false;
                                    break;
                                }
                                // lbSuccess is set true after each top row whose whole subtree was
                                // inserted.
                                lbSuccess = true;
                            }
                        }
                    }
                }
                else
                {
                    lbSuccess = false;
                    this.m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", "need data .", null, ref lObjErrorMsg);
                }
            }
            catch (Exception oe)
            {
                lbSuccess = false;
                this.m_ErrorManager.SetDynamicErrorMsgEntity("Error_Exception", oe.Message, oe, ref lObjErrorMsg);
            }

            if (lbSuccess)
                AdtbNewID = ldtbResult;
            else
                AdtbNewID = null;
            // As in AddPart, the new-ID table goes out only on overall success and is null
            // otherwise.
            return lbSuccess;
        }

        /// <summary>
        /// 添加子详细行
        /// </summary>
        /// <param name="ARow">主行</param>
        /// <param name="ATable">构件报表</param>
        /// <param name="AdtbNewID">新ID列表</param>
        /// <param name="AErrorObj">错误类</param>
        private bool AddChildDetailRow(DataRow ARow, DataTable ATable, 
            ref ExDataTable AdtbNewID, ref IErrorMsg AErrorObj)
        {
            // Works like AddChildPartRow but without the empty-ID check. The row's own m_stat_code
            // is passed down as the children's code; AddPartDetailRow does not write a code back,
            // so this is the value that came in with the row.
            string lsParentRID = ARow["m_part_id"].ToString();
            string lsStatCode = ARow["m_stat_code"].ToString();
            string lsFilter = string.Format("{0} = '{1}'", "m_parent_part_id", lsParentRID);
            DataRow[] larRows = ATable.Select(lsFilter);
            if (larRows.Length > 0)
            {
                // All children of one parent are inserted as one batch before any grandchild, and
                // the first failed batch stops the walk.
                if (!AddPartDetailRow(ref larRows, lsStatCode, ref AdtbNewID, ref AErrorObj))
                    return false;
                foreach (DataRow lRow in larRows)
                    if (!AddChildDetailRow(lRow, ATable, ref AdtbNewID, ref AErrorObj))
                        return false;
            }
            return true;
        }


        /// <summary>
        /// 添加构件
        /// </summary>
        /// <param name="ARows">业务构件集合</param>
        /// <param name="AdtbNewID">新ID列表</param>
        /// <param name="AErrorObj">错误类</param>
        /// <returns>是否成功</returns>
        public bool AddPartDetailRow(ref DataRow[] ARows,string AParentCode, ref ExDataTable AdtbNewID, ref IErrorMsg AErrorObj)
        {
            // Inserts each row into T_Part_Component with the values copied from the row,
            // including m_stat_code. Each insert adds a row to the new-ID table holding old m_rid,
            // the new identity and m_bizpart_id. When AdtbNewID is null, a fresh table is made. On
            // failure the caller's original reference, possibly null, is handed back, but rows
            // already added to a shared table stay in it.
            bool lbSuccess = false;
            ExDataTable ldtbShared = AdtbNewID;
            IErrorMsg lObjErrorMsg = AErrorObj;
            // When the caller passes a table, ldtbResult is that same object, so the rows added
            // below appear in the caller's table directly.
            ExDataTable ldtbResult = ldtbShared ?? GetNewIDSchema("T_Part");
            try
            {
                if (ARows.Length > 0)
                {
                    IDataParameter[] lParams = null;
                    IDataParameter lParam = null;

                    foreach (DataRow lRow in ARows)
                    {
                        //取得构件ID
                        string lsPartID = lRow["m_part_id"].ToString();
                        string lsBizPartID = lRow["m_bizpart_id"].ToString();
                        string lsBrandID = lRow["m_brand_id"].ToString();
                        string lsParentPartID = lRow["m_parent_part_id"].ToString();
                        string lsCode = lRow["m_code"].ToString();

                        #region 利用构件库中的数据填充

                        // There are 45 parameters, filled at indexes 0 to 44. The list differs
                        // from AddPartRow's in order and content, so the two must not be merged by
                        // index.
                        this.DataSvc.CreateDBParameters(45, out lParams);

                        lParam = lParams[0];
                        SetValue("m_project_id", DbType.String, lRow, ref lParam);
                        lParam = lParams[1];
                        SetValue("m_partdoc_id", DbType.String, lRow, ref lParam);
                        lParam = lParams[2];
                        SetValue("m_area_id", DbType.String, lRow, ref lParam);
                        lParam = lParams[3];
                        SetValue("m_brand_id", DbType.String, lRow, ref lParam);
                        lParam = lParams[4];
                        SetValue("m_part_id", DbType.String, lRow, ref lParam);
                        lParam = lParams[5];
                        SetValue("m_bizpart_id", DbType.String, lRow, ref lParam);
                        lParam = lParams[6];
                        SetValue("m_custom_sort", DbType.String, lRow, ref lParam);
                        lParam = lParams[7];
                        SetValue("m_partdefine_id", DbType.String, lRow, ref lParam);

                        lParam = lParams[8];
                        SetValue("m_code", DbType.String, lRow, ref lParam);
                        lParam = lParams[9];
                        SetValue("m_name", DbType.String, lRow, ref lParam);
                        lParam = lParams[10];
                        SetValue("m_d1name", DbType.String, lRow, ref lParam);
                        lParam = lParams[11];
                        SetValue("m_d2name", DbType.String, lRow, ref lParam);
                        lParam = lParams[12];
                        SetValue("m_d3name", DbType.String, lRow, ref lParam);
                        lParam = lParams[13];
                        SetValue("m_d1", DbType.Double, lRow, ref lParam);
                        lParam = lParams[14];
                        SetValue("m_d2", DbType.Double, lRow, ref lParam);
                        lParam = lParams[15];
                        SetValue("m_d3", DbType.Double, lRow, ref lParam);
                        lParam = lParams[16];
                        SetValue("m_acreage", DbType.Double, lRow, ref lParam);
                        lParam = lParams[17];
                        SetValue("m_volume", DbType.Double, lRow, ref lParam);
                        lParam = lParams[18];
                        SetValue("m_weight", DbType.Double, lRow, ref lParam);
                        lParam = lParams[19];
                        SetValue("m_amount", DbType.Double, lRow, ref lParam);
                        lParam = lParams[20];
                        SetValue("m_single_amount", DbType.Double, lRow, ref lParam);
                        lParam = lParams[21];
                        SetValue("m_price", DbType.Decimal, lRow, ref lParam);
                        lParam = lParams[22];
                        SetValue("m_money", DbType.Decimal, lRow, ref lParam);
                        lParam = lParams[23];
                        // As in AddPartRow, a DBNull design blob is replaced by a one-byte array.
                        if (!(lRow["m_design_data"] is DBNull))
                            SetValue("m_design_data", DbType.Binary, lRow, ref lParam);
                        else
                        {
                            lParam.ParameterName = "m_design_data";
                            lParam.DbType = DbType.Binary;
                            lParam.Value = new byte[1];
                        }
                        lParam = lParams[24];
                        SetValue("m_remark", DbType.String, lRow, ref lParam);
                        lParam = lParams[25];
                        SetValue("m_parent_part_id", DbType.String, lRow, ref lParam);
                        lParam = lParams[26];
                        SetValue("m_properties", DbType.Binary, lRow, ref lParam);
                        lParam = lParams[27];
                        SetValue("m_islast", DbType.Boolean, lRow, ref lParam);
                        lParam = lParams[28];
                        SetValue("m_isshow", DbType.Boolean, lRow, ref lParam);
                        lParam = lParams[29];
                        SetValue("m_isdetail", DbType.Boolean, lRow, ref lParam);
                        lParam = lParams[30];
                        SetValue("m_iscreatedbyeditor", DbType.Boolean, lRow, ref lParam);
                        lParam = lParams[31];
                        SetValue("m_isvirtual", DbType.Boolean, lRow, ref lParam);
                        lParam = lParams[32];
                        SetValue("m_sizespec", DbType.String, lRow, ref lParam);
                        lParam = lParams[33];
                        SetValue("m_color_code", DbType.String, lRow, ref lParam);
                        lParam = lParams[34];
                        SetValue("m_unit", DbType.String, lRow, ref lParam);
                        lParam = lParams[35];
                        SetValue("m_process_mode", DbType.String, lRow, ref lParam);
                        lParam = lParams[36];
                        SetValue("m_hasownprice", DbType.Boolean, lRow, ref lParam);
                        //statCode
                        lParam = lParams[37];
                        // The stat code is taken from the row as given, unlike AddPartRow, which
                        // makes a new one from the sequence.
                        SetValue("m_stat_code", DbType.String, lRow, ref lParam);
                        lParam = lParams[38];
                        SetValue("m_productkind", DbType.Int32, lRow, ref lParam);
                        lParam = lParams[39];
                        SetValue("m_part_path", DbType.String, lRow, ref lParam);
                        lParam = lParams[40];
                        SetValue("m_thickness", DbType.Double, lRow, ref lParam);
                        lParam = lParams[41];
                        SetValue("m_final_length", DbType.Double, lRow, ref lParam);
                        lParam = lParams[42];
                        SetValue("m_final_width", DbType.Double, lRow, ref lParam);
                        lParam = lParams[43];
                        SetValue("m_cut_length", DbType.Double, lRow, ref lParam);
                        lParam = lParams[44];
                        SetValue("m_cut_width", DbType.Double, lRow, ref lParam);
                        #endregion 利用构件库中的数据填充
                        // A non-OK error object, whether set before the call or by an earlier row,
                        // stops the batch before this row is inserted.
                        if (lObjErrorMsg.IsOK)
                        {
                            long llResult = this.DataSvc.Insert("T_Part_Component", lParams, ref lObjErrorMsg);
                            if (llResult > 0)
                            {
                                lbSuccess = true;

                                // The identity is read for T_Part_Component straight after this
                                // row's insert, so it belongs to this row.
                                long llNewRID = this.DataSvc.GetIdentity(EDatabaseName.FixedStandard,
                                    "T_Part_Component", Identity_Scope.Local);

                                DataRow lNewRow = ldtbResult.NewRow();
                                ldtbResult.Rows.Add(lNewRow);
                                lNewRow["m_OldRID"] = lRow["m_rid"];
                                lNewRow["m_NewRID"] = llNewRID;
                                //业务构件IDs
                                lNewRow["m_ID"] = lsBizPartID;
                                lNewRow.AcceptChanges();
                            }
                            else
                            {
                                lbSuccess = false;
                                break;
                            }
                        }
                        else
                        {
                            lbSuccess = false;
                            break;
                        }
                    }
                }
                else
                {
                    lbSuccess = false;
                    this.m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", "need data .", null, ref lObjErrorMsg);
                }
            }
            catch (Exception ex)
            {
                lbSuccess = false;
                this.m_ErrorManager.SetDynamicErrorMsgEntity("Error_Exception", ex.Message, ex, ref lObjErrorMsg);
            }

            // On failure the caller's original reference is restored rather than a freshly made
            // table.
            if (lbSuccess)
                AdtbNewID = ldtbResult;
            else
                AdtbNewID = ldtbShared;
            return lbSuccess;
        }

        /// <summary>
        /// 保存构件信息
        /// </summary>
        /// <param name="ATable">构件信息</param>
        /// <param name="AErrorObj">错误信息</param>
        /// <returns>是否成功</returns>
        public bool SavePartComponent(ExDataTable ATable, ref IErrorMsg AErrorObj)
        {
            // Updates the descriptive and size columns of T_Part_Component, matched by m_part_id.
            // One set of 25 parameters is reused for every row, and the loop stops at the first
            // update that touches nothing. An empty table sets an error and returns false.
            // Exceptions go through ErrorTransact rather than m_ErrorManager.
            bool lbSuccess = false;
            IErrorMsg lObjErrorMsg = AErrorObj;
            try
            {
                if (ATable.Rows.Count > 0)
                {
                    string lsFilter = string.Format("{0} = ?", "m_part_id");
                    IDataParameter[] lParams = null;
                    IDataParameter[] lFilterParams = null;
                    IDataParameter lParam = null;
                    
                    // The 25 value parameters and the one filter parameter are made once, before
                    // the loop, and each row overwrites all of them.
                    this.DataSvc.CreateDBParameters(25, out lParams);

                    this.DataSvc.CreateDBParameters(1, out lFilterParams);

                    foreach (DataRow lRow in ATable.Rows)
                    {
                        lParam = lParams[0];
                        SetValue("m_code", DbType.String, lRow, ref lParam);

                        lParam = lParams[1];
                        SetValue("m_name", DbType.String, lRow, ref lParam);

                        lParam = lParams[2];
                        SetValue("m_d1name", DbType.String, lRow, ref lParam);

                        lParam = lParams[3];
                        SetValue("m_d2name", DbType.String, lRow, ref lParam);

                        lParam = lParams[4];
                        SetValue("m_d3name", DbType.String, lRow, ref lParam);

                        lParam = lParams[5];
                        SetValue("m_d1", DbType.String, lRow, ref lParam);

                        lParam = lParams[6];
                        SetValue("m_d2", DbType.String, lRow, ref lParam);

                        lParam = lParams[7];
                        SetValue("m_d3", DbType.String, lRow, ref lParam);

                        lParam = lParams[8];
                        SetValue("m_acreage", DbType.Double, lRow, ref lParam);

                        lParam = lParams[9];
                        SetValue("m_volume", DbType.Double, lRow, ref lParam);

                        lParam = lParams[10];
                        SetValue("m_weight", DbType.Double, lRow, ref lParam);

                        lParam = lParams[11];
                        SetValue("m_amount", DbType.Double, lRow, ref lParam);

                        lParam = lParams[12];
                        SetValue("m_single_amount", DbType.Double, lRow, ref lParam);

                        lParam = lParams[13];
                        SetValue("m_price", DbType.Decimal, lRow, ref lParam);

                        lParam = lParams[14];
                        SetValue("m_money", DbType.Decimal, lRow, ref lParam);

                        lParam = lParams[15];
                        SetValue("m_remark", DbType.String, lRow, ref lParam);


                        lParam = lParams[16];
                        SetValue("m_sizespec", DbType.String, lRow, ref lParam);

                        lParam = lParams[17];
                        SetValue("m_color_code", DbType.String, lRow, ref lParam);

                        lParam = lParams[18];
                        SetValue("m_unit", DbType.String, lRow, ref lParam);

                        lParam = lParams[19];
                        SetValue("m_process_mode", DbType.String, lRow, ref lParam);

                        lParam = lParams[20];
                        SetValue("m_thickness", DbType.Double, lRow, ref lParam);

                        lParam = lParams[21];
                        SetValue("m_final_length", DbType.Double, lRow, ref lParam);

                        lParam = lParams[22];
                        SetValue("m_final_width", DbType.Double, lRow, ref lParam);

                        lParam = lParams[23];
                        SetValue("m_cut_length", DbType.Double, lRow, ref lParam);

                        lParam = lParams[24];
                        SetValue("m_cut_width", DbType.Double, lRow, ref lParam);

                        string lsPartID =lRow["m_part_id"].ToString();
                        // The filter value is the raw column value, so every component row with
                        // that part ID is updated.
                        lFilterParams[0].Value = lRow["m_part_id"];

                        // This overload records database errors in the error object, and a zero
                        // count ends the loop with false.
                        lbSuccess = this.DataSvc.Update("T_Part_Component", lsFilter, lParams, lFilterParams, ref lObjErrorMsg) > 0;

                        if(!lbSuccess)
                            break;
                    }
                }
                else
                {
                    this.m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", "need data .", null, ref lObjErrorMsg);
                }
            }
            catch (Exception ex)
            {
                this.ErrorTransact(ex, ref lObjErrorMsg);
            }
            return lbSuccess;
        }
        #endregion AddPartComponent

        #region 删除构件和相关信息

        /// <summary>
        /// 根据业务构件ID删除构件组件
        /// </summary>
        /// <param name="APartID">业务构件ID</param>
        /// <param name="AErrorObj">错误信息</param>
        /// <returns>是否成功</returns>
        internal bool RemoveAllPartComponent(string APartID, ref IErrorMsg AErrorObj)
        {
            // Deletes every T_Part_Component row whose m_bizpart_id equals APartID. It returns
            // false when nothing was deleted or when an exception was reported.
            bool lbSuccess = false;

            ExDataTable ldtbResult = new ExDataTable();
            try
            {
                string lsFilter = string.Format("({0} = ?)", "m_bizpart_id");
                IDataParameter[] lParams = null;
                this.DataSvc.CreateDBParameters(1, out lParams);
                lParams[0].Value = APartID;
                // The delete count decides success, so a part with no components gives false even
                // though nothing went wrong.
                lbSuccess = this.DataSvc.Delete("T_Part_Component", lsFilter, lParams,ref AErrorObj) > 0;
            }
            catch (Exception oe)
            {
                lbSuccess = false;
                this.m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", oe.Message, oe, ref AErrorObj);
            }
            return lbSuccess;
        }

        /// <summary>
        /// 根据业务构件ID删除加工方式
        /// </summary>
        /// <param name="ABizPartID">业务构件ID</param>
        /// <returns>是否成功</returns>
        internal bool RemoveProcessModeByPart(string ABizPartID)
        {
            // Deletes the T_Part_ProcessMode rows of one business part and returns true only if at
            // least one row went. There is no try block here, so exceptions reach the caller, and
            // no error object is filled.
            bool lbSuccess = false;
            string lsFilter = string.Format("({0} = ?)", "m_bizpart_id");
            IDataParameter[] lParams = null;
            this.DataSvc.CreateDBParameters(1, out lParams);
            lParams[0].Value = ABizPartID;
            lbSuccess = this.DataSvc.Delete("T_Part_ProcessMode", lsFilter, lParams) > 0;
            return lbSuccess;
        }

        #endregion 删除构件

        #region QueryPartStatCodeByID

        /// <summary>
        /// 根据业务构件ID查询构件的statcode
        /// </summary>
        /// <param name="ABizPartID">业务构件ID</param>
        /// <param name="AErrorObj">错误信息</param>
        /// <returns>构件的statcode</returns>
        public string QueryPartStatCodeByID(string ABizPartID, ref IErrorMsg AErrorObj)
        {
            // Reads the first T_Part row whose m_bizpart_id matches and returns its m_stat_code.
            // It returns an empty string when nothing matches, and also after an exception, which
            // is recorded in AErrorObj.
            string lsStatCode = string.Empty;
            try
            {
                string lsFilter = string.Format("({0} = ?)", "m_bizpart_id");
                IDataParameter[] lParams = null;
                DataSvc.CreateDBParameters(1, out lParams);
                lParams[0].Value = ABizPartID;

                string lsFields = "*";
                DataTable lObjResult = null;
                // All columns are fetched, but only m_stat_code of the first row is used.
                long llRecord = DataSvc.Select("T_Part", lsFields, lsFilter, out lObjResult, lParams, ref AErrorObj);
                if (llRecord > 0 && lObjResult != null && lObjResult.Rows.Count > 0)
                {
                    lsStatCode = lObjResult.Rows[0]["m_stat_code"].ToString();
                }
            }
            catch (Exception ex)
            {
                this.m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", ex.Message, ex, ref AErrorObj);
            }
            return lsStatCode;
        }

        #endregion QueryPartStatCodeByID

        #region CheckComponentCode

        /// <summary>
        /// 校验组件编号是否重复
        /// </summary>
        /// <param name="ABrandID">品牌ID</param>
        /// <param name="AParentPartID">父构件ID</param>
        /// <param name="ACode">组件编号</param>
        /// <param name="AStatCode">返回的段编号</param>
        /// <param name="AErrorObj">错误信息</param>
        /// <returns>true表示存在，否则不存在</returns>
        public bool CheckComponentCode(string ABrandID, string AParentPartID, string ACode
            , out string AStatCode, ref IErrorMsg AErrorObj)
        {
            // Returns true when a T_Part_Component row already has this brand, parent and code,
            // and puts that row's m_stat_code in AStatCode. It returns false with an empty code
            // when there is no match or when an exception occurred, so the two outcomes can only
            // be told apart through AErrorObj.
            bool lbSuccess = false;
            AStatCode = string.Empty;
            try
            {
                //定义条件
                string lsFilter = string.Format("({0} = ?) and ({1} = ?) and ({2} = ?)"
                    , "m_brand_id", "m_parent_part_id", "m_code");
                //取得FILTER参数
                IDataParameter[] larParams = null;
                DataSvc.CreateDBParameters(3, out larParams);
                larParams[0].Value = ABrandID;
                larParams[1].Value = AParentPartID;
                larParams[2].Value = ACode;

                string lsFields = "m_stat_code";
                DataTable lObjResult = null;
                // Only m_stat_code is selected. With several matches, the first row returned sets
                // AStatCode.
                long llRecord = DataSvc.Select("T_Part_Component", lsFields, lsFilter, out lObjResult, larParams, ref AErrorObj);
                if (llRecord > 0 && lObjResult != null && lObjResult.Rows.Count>0)
                {
                    lbSuccess = true;
                    AStatCode = lObjResult.Rows[0]["m_stat_code"].ToString();
                }
            }
            catch (Exception ex)
            {
                this.m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", ex.Message, ex, ref AErrorObj);
            }
            return lbSuccess;
        }
        #endregion CheckComponentCode
    }
}
