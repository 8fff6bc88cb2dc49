/*
 * Stores and reads the child structure of a part definition. The structure is a table of element
 * rows held on the parent's PartStruct. SavePartStruct writes that table as binary (its Vdata)
 * into the m_part_struct column of T_Model_PartDefine, and Add, Remove and SaveStructItem each
 * edit the table and then call it. Per-item detail (existence conditions, show and wildcard flags,
 * and property expressions with their condition/expression pairs) is flattened by SetDBValue into
 * the shared scratch DataSet m_dsPartStruct and stored as UTF-8 XML bytes in the row's
 * m_struct_obj. GetPartStructModel loads each row's XML back into that same DataSet before
 * GetDBValue reads it, so a fill or load must be used before the next one overwrites it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Runtime.InteropServices;
using System.Text;

using Albelia.PartPlatform.Common.Interfaces;
using Albelia.PartPlatform.Common.Entity;

using quaveTia.Common;
using quaveTia.Common.Data;


namespace Albelia.PartPlatform.Common.DBManager
{
    /// <summary>
    /// 部件结构服务的数据库目录管理
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public class CPartStructDBManager : CBaseDBManager, IPartStructService, IService
    {
        public CPartStructDBManager()
        {
        }
        
        #region 本地字段
        
        /// <summary>
        /// 当前处理的部件结构
        /// </summary>
        private ExDataSet m_dsPartStruct;

        /// <summary>
        /// 当前处理的部件结构表
        /// </summary>
        private ExDataTable m_dtbPartStruct;

        /// <summary>
        /// 当前处理的属性表达式表
        /// </summary>
        private ExDataTable m_dtbPropExpression;

        /// <summary>
        /// 当前处理的条件表达式表 
        /// </summary>
        private ExDataTable m_dtbConditionExpression;

        /// <summary>
        /// 部件定义服务
        /// </summary>
        private CPartDefineDBManager m_PartDefineServ;

        #endregion

        /// <summary>
        /// Brand and user are stored before the base initialisation, and a separate part definition
        /// manager is initialised with the same user, brand and data access.
        /// </summary>
        public override void InitService(IUserInfo AUserInfo, string ABrandID, IDataAccess ADataAccess)
        {
            m_BrandID = ABrandID;
            m_UserInfo = AUserInfo;

            base.InitService(ADataAccess);
            m_PartDefineServ = new CPartDefineDBManager();
            m_PartDefineServ.InitService(AUserInfo, ABrandID, ADataAccess);
        }

        #region 局部方法

        /// <summary>
        /// 创建部件结构表
        /// </summary>
        /// <returns></returns>
        private ExDataTable CreatePartStructTable()
        {
            // Builds the empty per-parent structure table used by SaveStructItem when the parent
            // has no structure yet; its columns are the ones Add adds if missing and
            // SaveStructItem writes per row.
            ExDataTable dtb = new ExDataTable();

            dtb.TableName = "T_Model_PartStruct";
            dtb.Columns.Add("m_display_name", typeof(string));
            dtb.Columns.Add("m_elementdefine_id", typeof(string));
            dtb.Columns.Add("m_element_id", typeof(long));
            dtb.Columns.Add("m_name", typeof(string));
            dtb.Columns.Add("m_prop_name", typeof(string));
            dtb.Columns.Add("m_remark", typeof(string));
            // Holds the UTF-8 XML of m_dsPartStruct for this element, produced in Add and
            // SaveStructItem and parsed back in GetPartStructModel.
            dtb.Columns.Add("m_struct_obj", typeof(Byte[]));
            dtb.Columns.Add("m_order", typeof(int));
            dtb.Columns.Add("m_is_temp_variable", typeof(bool));
            dtb.Columns.Add("m_temp_variable_name", typeof(string));

            return dtb;
        }

        /// <summary>
        /// 准备DataSet中的结构
        /// </summary>
        private void InitDBData()
        {
            // The schema is built only on the first call; later calls keep the same tables and
            // just remove their rows, so each fill starts from an empty DataSet.
            if (m_dsPartStruct == null)
            {
                m_dsPartStruct = new ExDataSet();
                m_dtbPartStruct = new ExDataTable("T_PartStruct", null);
                m_dtbPropExpression = new ExDataTable("T_PropExp", null);
                m_dtbConditionExpression = new ExDataTable("T_ConditionExp", null);

                m_dtbPartStruct.Columns.Add("m_ParentID", typeof(string));
                m_dtbPartStruct.Columns.Add("m_ExistCondtions", typeof(string));
                m_dtbPartStruct.Columns.Add("m_IsShow", typeof(bool));
                m_dtbPartStruct.Columns.Add("m_IsWildcard", typeof(bool));

                m_dtbPropExpression.Columns.Add("m_PropName", typeof(string));

                m_dtbConditionExpression.Columns.Add("m_PropName", typeof(string));
                m_dtbConditionExpression.Columns.Add("m_Condition", typeof(string));
                m_dtbConditionExpression.Columns.Add("m_Expression", typeof(string));

                m_dsPartStruct.Tables.Add(m_dtbPartStruct);
                m_dsPartStruct.Tables.Add(m_dtbPropExpression);
                m_dsPartStruct.Tables.Add(m_dtbConditionExpression);
            }
            else
            {
                m_dsPartStruct.Clear();
            }
        }

        /// <summary>
        /// 设置数据到DataSet
        /// </summary>
        /// <param name="APartStructItem"></param>
        /// <param name="p_ErrorObj"></param>
        private void SetDBValue(CPartStructItemEntity APartStructItem, ref IErrorMsg p_ErrorObj)
        {
            try
            {
                InitDBData();

                // Exactly one T_PartStruct row is written per item, and GetDBValue reads back only
                // row 0.
                DataRow dr = m_dtbPartStruct.NewRow();
                dr["m_ParentID"] = APartStructItem.ParentDefine.ID;
                dr["m_ExistCondtions"] = APartStructItem.ExistCondtions;
                dr["m_IsShow"] = APartStructItem.IsShow;
                dr["m_IsWildcard"] = APartStructItem.IsWildcard;
                m_dtbPartStruct.Rows.Add(dr);
                // AcceptChanges marks the new rows as unchanged; the rows stay in the table.
                m_dtbPartStruct.AcceptChanges();

                // Each property expression gives one T_PropExp row plus one T_ConditionExp row per
                // condition. For example, a property with two conditions adds 1 + 2 rows, and both
                // condition rows carry the same m_PropName.
                for (int i = 0; i < APartStructItem.PropExpressions.Count; i++)
                {
                    dr = m_dtbPropExpression.NewRow();
                    CPropExpressionEntity propExpression = APartStructItem.PropExpressions[i];
                    dr["m_PropName"] = propExpression.PropName;
                    m_dtbPropExpression.Rows.Add(dr);

                    for (int j = 0; j < propExpression.Count; j++)
                    {
                        DataRow drCE = m_dtbConditionExpression.NewRow();
                        CConditionExpressionEntity conditionExpression = propExpression[j];
                        // The property name is the only link between a condition row and its
                        // property row. If two property expressions share a name, GetDBValue's
                        // Select returns the conditions of both for each of them.
                        drCE["m_PropName"] = propExpression.PropName;
                        drCE["m_Condition"] = conditionExpression.Condition;
                        drCE["m_Expression"] = conditionExpression.Expression;
                        m_dtbConditionExpression.Rows.Add(drCE);
                    }

                    m_dtbConditionExpression.AcceptChanges();
                }

                m_dtbPropExpression.AcceptChanges();
            }
            catch (Exception e)
            {
                // Any exception, for example a null ParentDefine or PropExpressions, is recorded
                // in p_ErrorObj instead of being thrown, leaving the DataSet partly filled.
                m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", "PartStructManager.SetDBValue()",
                    e.Message, e, ref p_ErrorObj, false);
            }

        }

        /// <summary>
        /// 从DataSet过去数据
        /// </summary>
        /// <param name="APartStructItem"></param>
        /// <param name="p_ErrorObj"></param>
        private void GetDBValue(CPartStructItemEntity APartStructItem, ref IErrorMsg p_ErrorObj)
        {
            try
            {
                // The three fields are re-fetched by table name so that they refer to the tables
                // the DataSet holds now, after LoadXmlData, rather than to those created in
                // InitDBData.
                m_dtbPartStruct = (ExDataTable)m_dsPartStruct.Tables["T_PartStruct"];
                m_dtbPropExpression = (ExDataTable)m_dsPartStruct.Tables["T_PropExp"];
                m_dtbConditionExpression = (ExDataTable)m_dsPartStruct.Tables["T_ConditionExp"];

                DataRow dr = null;
                // With no T_PartStruct row the item keeps its existing values and gets no property
                // expressions.
                if (m_dtbPartStruct != null && m_dtbPartStruct.Rows.Count > 0)
                {
                    dr = m_dtbPartStruct.Rows[0];

                    APartStructItem.ExistCondtions = Convert.IsDBNull(dr["m_ExistCondtions"]) ?
                    string.Empty : dr["m_ExistCondtions"].ToString();
                    // The flags are parsed from their string form ("True"/"False"); DBNull maps to
                    // false.
                    APartStructItem.IsShow = Convert.IsDBNull(dr["m_IsShow"]) ? false : bool.Parse(dr["m_IsShow"].ToString());
                    APartStructItem.IsWildcard = Convert.IsDBNull(dr["m_IsWildcard"]) ? false : bool.Parse(dr["m_IsWildcard"].ToString());

                    if (m_dtbPropExpression != null && m_dtbPropExpression.Rows.Count > 0)
                    {
                        for (int i = 0; i < m_dtbPropExpression.Rows.Count; i++)
                        {
                            dr = m_dtbPropExpression.Rows[i];
                            string propName = Convert.IsDBNull(dr["m_PropName"]) ?
                            string.Empty : dr["m_PropName"].ToString();


                            CPropExpressionEntity propExpression = new CPropExpressionEntity();
                            propExpression.PropName = propName;

                            // Single quotes in the name are doubled for the Select filter, e.g.
                            // O'Neil becomes m_PropName = 'O''Neil', so the quote does not end the
                            // literal early.
                            DataRow[] drs = m_dtbConditionExpression.Select("m_PropName = '" + propExpression.PropName.Replace("'", "''") + "'");

                            if (drs != null)
                            {
                                for (int j = 0; j < drs.Length; j++)
                                {
                                    DataRow drCE = drs[j];
                                    string condition = Convert.IsDBNull(drCE["m_Condition"]) ? string.Empty : drCE["m_Condition"].ToString();
                                    string expression = Convert.IsDBNull(drCE["m_Expression"]) ? string.Empty : drCE["m_Expression"].ToString();

                                    propExpression.Add(condition, expression);
                                }
                            }

                            // Property expressions are appended to the item's existing list in
                            // T_PropExp row order, not replacing it.
                            APartStructItem.PropExpressions.Add(propExpression);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Errors, including a null m_dsPartStruct or a failed bool.Parse, are recorded in
                // p_ErrorObj and the item is left partly filled.
                m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", "PartStructManager.GetDBValue()",
                    e.Message, e, ref p_ErrorObj, false);
            }

        }

        /// <summary>
        /// 判断结构名称是否为空和存在
        /// </summary>
        /// <param name="AParentDefine"></param>
        /// <param name="ARID"></param>
        /// <param name="AName"></param>
        /// <returns></returns>
        private bool CheckItemName(CPartDefineEntity AParentDefine, long ARID, string AName)
        {
            // Returns true when the trimmed name is empty or is not used by another structure row
            // of the same brand and parent define. It returns false when the name is taken or the
            // count query fails.
            bool boolResult = false;
            AName = CCommonOperation.CheckString(AName);
            if (AName.Equals(string.Empty))
            {
                boolResult = true;
            }
            else
            {
                // The using block disposes the data access object when the check ends.
                using (IDataAccess m_DataAccess = DataSvc)
                {
                    // The m_id <> ? clause leaves out the row being renamed. For example, keeping
                    // row 7 named "Bolt" counts 0 rows, because row 7 itself is excluded, so the
                    // check returns true.
                    string m_strSelectSql = "select count(1) as m_count from {0} where ({1} = ?) and ({2} = ?) and ({3} = ?)" +
                                "  and ({4} <> ?)";
                    m_strSelectSql = string.Format(m_strSelectSql, "T_Model_PartStruct",
                        "m_brand_id", "m_parentdefine_id", "m_name",
                        "m_id");

                    IDataParameter[] dbParams = null;
                    DataSvc.CreateDBParameters(4, out dbParams);

                    // Parameters bind in the order of the placeholders: brand, parent define id,
                    // name, then the excluded row id.
                    dbParams[0].Value = AParentDefine.BrandID;
                    dbParams[1].Value = AParentDefine.ID;
                    dbParams[2].Value = AName;
                    dbParams[3].Value = ARID;

                    DataTable dtbTarget = null;
                    long pkId = DataSvc.GetDataTable(m_strSelectSql,
                       ref dtbTarget, ref m_ErrorObj, dbParams);

                    // A non-positive return from GetDataTable, or no result row, leaves boolResult
                    // false.
                    if (pkId > 0 && dtbTarget != null && dtbTarget.Rows.Count > 0)
                    {
                        int num = ExConvert.ToInt32(dtbTarget.Rows[0]["m_count"]);
                        if (num == 0) //如果不存在当前的名称
                        {
                            boolResult = true;
                        }
                    }
                }
            }

            return boolResult;
        }

        #endregion

        #region 实现部件结构服务的接口方法

        /// <summary>
        /// 父部件添加子部件结构
        /// </summary>
        /// <param name="ABrandID"></param>
        /// <param name="AItemData"></param>
        /// <param name="AParentDefine"></param>
        /// <param name="AElementDefine"></param>
        /// <returns></returns>
        public CPartStructItemEntity Add(string ABrandID, Byte[] AItemData, CPartDefineEntity AParentDefine,
            CPartDefineEntity AElementDefine)
        {
            CPartStructItemEntity p_partStructItem = null;
            object[] paramList  = { AParentDefine, AElementDefine };

            // Nothing happens and null is returned unless both definitions pass
            // CheckMethodParameters.
            if (CCommonOperation.CheckMethodParameters(paramList))
            {
                ExDataTable dtb = new ExDataTable();
                // Assigning Vdata fills the table from the caller's serialized item data; only its
                // first row is used.
                dtb.Vdata = AItemData;

                if (dtb != null && dtb.Rows.Count > 0)
                {
                    DataRow dr = dtb.Rows[0];

                    string strName = dr["m_name"].ToString();
                    string strDisplayName = dr["m_display_name"].ToString();
                    string strPropName = dr["m_prop_name"].ToString();

                    p_partStructItem = new CPartStructItemEntity(AParentDefine, AElementDefine);
                    p_partStructItem.Name = strName;
                    p_partStructItem.DisplayName = strDisplayName;

                    SetDBValue(p_partStructItem, ref m_ErrorObj);

                    // Columns that the incoming data may lack are added before they are written,
                    // because assigning to a missing column throws.
                    if (!dtb.Columns.Contains("m_elementdefine_id"))
                    {
                        dtb.Columns.Add("m_elementdefine_id", typeof(string));
                    }
                    if (!dtb.Columns.Contains("m_element_id"))
                    {
                        dtb.Columns.Add("m_element_id", typeof(long));
                    }

                    if (!dtb.Columns.Contains("m_remark"))
                    {
                        dtb.Columns.Add("m_remark", typeof(string));
                    }

                    if (!dtb.Columns.Contains("m_struct_obj"))
                    {
                        dtb.Columns.Add("m_struct_obj", typeof(Byte[]));
                    }

                    if (!dtb.Columns.Contains("m_order"))
                    {
                        dtb.Columns.Add("m_order", typeof(int));
                    }

                    if (!dtb.Columns.Contains("m_is_temp_variable"))
                    {
                        dtb.Columns.Add("m_is_temp_variable", typeof(bool));
                    }

                    if (!dtb.Columns.Contains("m_temp_variable_name"))
                    {
                        dtb.Columns.Add("m_temp_variable_name", typeof(string));
                    }

                     // The element id comes from the brand's sequence and is returned as a string.
                     // A non-numeric value makes long.Parse throw out of Add, which has no try
                     // block.
                     p_partStructItem.Element_ID = long.Parse(m_DataSvc.MakeSequence(BrandConfigSequenceDefine.StructElementID, "", 0,
                        DBFieldDataType.ftInteger));
                    dr["m_element_id"] = p_partStructItem.Element_ID;
                    dr["m_elementdefine_id"] = AElementDefine.ID;

                    // Serializes the DataSet that SetDBValue just filled for this item; any other
                    // fill in between would store the wrong item's detail.
                    string partStructItem = m_dsPartStruct.ExDataConvertToXml();

                    Byte[] baPartstructItem = Encoding.UTF8.GetBytes(partStructItem);
                    dr["m_struct_obj"] = baPartstructItem;

                    if (AParentDefine.PartStruct != null)
                    {
                        // Merge adds the new row to the parent's existing structure table; a
                        // parent without one takes this table as its structure.
                        AParentDefine.PartStruct.Merge(dtb);
                    }
                    else //如果部件当前结构为空,新增结构

                    {
                        AParentDefine.PartStruct = dtb;
                    }

                    // Its boolean result is not checked, so the item is returned even when the
                    // database update fails.
                    SavePartStruct(AParentDefine);

                }
                else
                {
                    // Reached when the item data holds no rows; the error is recorded and handled,
                    // and null is returned.
                    m_ErrorManager.SetDynamicErrorMsgEntity("Error_Add",
                        "Parameter is invalidation !", null, ref m_ErrorObj);
                    ErrorTransact(m_ErrorObj);
                }
            }

            return p_partStructItem;
        }

        /// <summary>
        /// 修改部件类目结构中节点内容
        /// </summary>
        /// <param name="ABrandID"></param>
        /// <param name="AName"></param>
        /// <param name="ADisplayName"></param>
        /// <param name="AElementID"></param>
        /// <returns></returns>
        public bool Save(string ABrandID, string AName, string ADisplayName, string AElementID)
        {
            bool boolResult = false;
            long iCount = 0;
            // Only the display name passes through CheckString; the name is written exactly as
            // given.
            ADisplayName = CCommonOperation.CheckString(ADisplayName);

            // Matches every structure row of the brand that uses the given element define id, so
            // several rows can be updated at once.
            string strWhereSql = string.Format("({0} = ?) and ({1} = ?)", "m_brand_id",
                "m_elementdefine_id");

            IDataParameter[] paramSet = null;
            IDataParameter[] paramWheres = null;
            IDataParameter par = null;

            try
            {
                // Each set parameter is named after the column it supplies, so only m_name and
                // m_display_name change.
                DataSvc.CreateDBParameters(2, out paramSet);
                DataSvc.CreateDBParameters(2, out paramWheres);
                par = paramSet[0];
                par.ParameterName = "m_name";
                par.DbType = DbType.String;
                par.Value = AName;
                par = paramSet[1];
                par.ParameterName = "m_display_name";
                par.DbType = DbType.String;
                par.Value = ADisplayName;

                // Where parameters bind positionally: brand first, then element define id.
                paramWheres[0].Value = ABrandID;
                paramWheres[1].Value = AElementID;

                using (DataSvc)
                {
                    m_DataSvc.BeginTrans(ref m_ErrorObj);
                    // If the transaction cannot start, nothing is updated and false is returned.
                    if (m_ErrorObj.IsOK)
                    {
                        iCount = m_DataSvc.Update("T_Model_PartStruct", strWhereSql, paramSet,
                            paramWheres, ref m_ErrorObj);
                        // Zero updated rows cancel the transaction and return false, as does a
                        // failed commit.
                        if (iCount > 0)
                        {
                            m_DataSvc.CommitAndReserveService(ref m_ErrorObj);
                            if (m_ErrorObj.IsOK)
                            {
                                boolResult = true;
                            }
                            else
                            {
                                DataSvc.CancelTrans(ref m_ErrorObj);
                            }
                        }
                        else
                        {
                            m_DataSvc.CancelTrans(ref m_ErrorObj);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // On any exception the transaction is cancelled and the exception is recorded
                // through ErrorTransact; the result stays false.
                m_DataSvc.CancelTrans(ref m_ErrorObj);
                ErrorTransact(e, ref m_ErrorObj);
            }

            return boolResult;
        }

        /// <summary>
        /// 从部件类目结构中移出节点
        /// </summary>
        /// <param name="APartStructItem"></param>
        /// <returns></returns>
        public bool Remove(CPartStructItemEntity APartStructItem)
        {
            bool boolResult = false;
            ExDataTable dtb = null;

            CPartDefineEntity partDefine = APartStructItem.ParentDefine;
            // The row is removed from the parent's in-memory structure table, and the whole table
            // is then written back by SavePartStruct.
            dtb = partDefine.PartStruct;
            if (dtb != null)
            {
                // m_element_id is made the key so that Rows.Find can look up the row by element
                // id.
                SetPrimaryKey(dtb, new string[] { "m_element_id" });
                DataRow dr = dtb.Rows.Find(APartStructItem.Element_ID);
                if (dr != null)
                {
                    dr.Delete();
                    // Delete only marks the row; AcceptChanges then removes it from the table
                    // before the table is saved.
                    dtb.AcceptChanges();
                    boolResult = SavePartStruct(partDefine);
                }
            }
            // False when the parent has no structure, no row has this element id, or the save
            // fails.
            return boolResult;
        }

        /// <summary>
        /// 保存结构项
        /// </summary>
        /// <param name="APartStructItem"></param>
        /// <returns></returns>
        public bool SaveStructItem(ref CPartStructItemEntity APartStructItem)
        {
            // Inserts or updates the item's row in its parent's structure table, then writes the
            // whole table through SavePartStruct.
            bool boolResult = false;
            ExDataTable dtb = null;
            CPartDefineEntity partDefine = APartStructItem.ParentDefine;
            if (partDefine.PartStruct == null)
            {
                dtb = CreatePartStructTable();
                partDefine.PartStruct = dtb;
            }
            else
            {
                dtb = partDefine.PartStruct;
            }

            SetPrimaryKey(dtb, new string[] { "m_element_id" });
            DataRow dr = dtb.Rows.Find(APartStructItem.Element_ID);
            // An unknown element id adds a new row under that id instead of failing.
            if (dr == null)
            {
                dr = dtb.NewRow();
                dr["m_element_id"] = APartStructItem.Element_ID;
                dtb.Rows.Add(dr);
            }

            SetDBValue(APartStructItem, ref m_ErrorObj);

            dr["m_display_name"] = APartStructItem.DisplayName;
            // The element define id comes from ElementPartID, which GetPartStructModel sets from
            // this same column.
            dr["m_elementdefine_id"] = APartStructItem.ElementPartID;
            dr["m_name"] = APartStructItem.Name;
            dr["m_prop_name"] = APartStructItem.PropName;
            dr["m_remark"] = APartStructItem.Remark;
            dr["m_order"] = APartStructItem.Order;
            dr["m_is_temp_variable"] = APartStructItem.IsTempVariable;
            dr["m_temp_variable_name"] = APartStructItem.TempVariableName;
            
            string partStructItem = m_dsPartStruct.ExDataConvertToXml();

            Byte[] baPartstructItem = Encoding.UTF8.GetBytes(partStructItem);
            dr["m_struct_obj"] = baPartstructItem;


            // Accepting changes here records the new values in the in-memory table whether or not
            // the save below succeeds.
            dtb.AcceptChanges();
            boolResult = SavePartStruct(partDefine);

            return boolResult;
        }

        /// <summary>
        /// 更新结构数据到数据库
        /// </summary>
        /// <param name="APartDefine"></param>
        /// <returns></returns>
        private bool SavePartStruct(CPartDefineEntity APartDefine)
        {
            bool boolResult = false;
            // The whole structure table is stored as one binary value on the parent definition
            // row, not row by row.
            ExDataTable dtb = APartDefine.PartStruct;
            if (dtb != null)
            {
                using (IDataAccess m_DataAccess = DataSvc)
                {
                    DataSvc.BeginTrans(ref m_ErrorObj);
                    if (m_ErrorObj.IsOK)
                    {
                        IDataParameter[] paramSets = null;
                        IDataParameter par = null; //从创建数据库参数中提取来
                        DataSvc.CreateDBParameters(1, out paramSets);
                        par = paramSets[0];
                        par.ParameterName = "m_part_struct";
                        par.DbType = System.Data.DbType.Binary;
                        // Vdata is the table's serialized form, which Add turns back into a table
                        // by assigning Vdata.
                        par.Value = dtb.Vdata;

                        string strWhereSql = string.Format("({0} = ?) and ({1} = ?)", "m_brand_id",
                            "m_partdefine_id");

                        IDataParameter[] paramWheres = null;
                        DataSvc.CreateDBParameters(2, out paramWheres);
                        // The row is chosen by brand and part define id, bound in that order.
                        paramWheres[0].Value = APartDefine.BrandID;
                        paramWheres[1].Value = APartDefine.ID;

                        long iResult = DataSvc.Update("T_Model_PartDefine", strWhereSql, paramSets, paramWheres);

                        // No matching part definition row cancels the transaction and returns
                        // false.
                        if (iResult > 0)
                        {
                            DataSvc.CommitAndReserveService(ref m_ErrorObj);
                            if (!m_ErrorObj.IsOK)
                            {
                                DataSvc.CancelTrans(ref m_ErrorObj);

                            }
                            else
                            {
                                boolResult = true;
                            }

                        }
                        else
                        {
                            DataSvc.CancelTrans(ref m_ErrorObj);
                        }
                    }
                }
            }

            // False also when the parent has no structure table or the transaction could not
            // start.
            return boolResult;
        }

        /// <summary>
        /// 查询部件结构
        /// </summary>
        /// <param name="APartDefine">部件定义</param>
        /// <param name="AModel">返回的部件结构</param>
        public virtual void GetPartStructModel(CPartDefineEntity APartDefine, out List<CPartStructItemEntity> AModel)
        {
            // AModel stays null when the check fails; otherwise it is a list, empty when the
            // parent has no structure rows.
            AModel = null;
            // Prepares m_dsPartStruct before the loop, because GetDBValue reads its tables for
            // every row.
            InitDBData();
            object[] paramList = { APartDefine };
            if (CCommonOperation.CheckMethodParameters(paramList))
            {

                AModel = new List<CPartStructItemEntity>();
                DataTable dtb = GetPartStructTable(APartDefine);

                if (dtb != null && dtb.Rows.Count > 0)
                {
                    DataRow dr = null;

                    CPartDefineEntity parentDefine = APartDefine;
                    CPartStructItemEntity partStructItem = null;
                    // Rows are read through DefaultView so the result follows the m_order sort set
                    // in GetPartStructTable.
                    for (int i = 0; i < dtb.DefaultView.Count; i++)
                    {
                        dr = dtb.DefaultView[i].Row;

                        if (!Convert.IsDBNull(dr["m_struct_obj"]))
                        {
                            Byte[] baPartstructItem = ExConvert.ToBytes(dr["m_struct_obj"]);
                            string strXml1 = Encoding.UTF8.GetString(baPartstructItem);

                            // Each row's XML is loaded into the shared DataSet and read by
                            // GetDBValue further down in the same pass.
                            m_dsPartStruct.LoadXmlData(strXml1);
                        }

                        string strParentPartID = APartDefine.ID;
                        string strElementPartID = dr["m_elementdefine_id"].ToString();


                        partStructItem = new CPartStructItemEntity(parentDefine, strElementPartID);
                        // A DBNull element id becomes 0, and a non-null value is parsed from its
                        // string form.
                        partStructItem.Element_ID = Convert.IsDBNull(dr["m_element_id"]) ?
                            0 : long.Parse(dr["m_element_id"].ToString());
                        partStructItem.ParentPartID = strParentPartID;
                        partStructItem.ElementPartID = strElementPartID;
                        partStructItem.Name = Convert.IsDBNull(dr["m_name"]) ? string.Empty :
                            dr["m_name"].ToString();
                        partStructItem.DisplayName = dr["m_display_name"].ToString();
                        partStructItem.PropName = dr["m_prop_name"].ToString();
                        partStructItem.Remark = Convert.IsDBNull(dr["m_remark"]) ? string.Empty :
                           dr["m_remark"].ToString();
                        // These three columns exist even in older tables, because
                        // GetPartStructTable adds them when missing.
                        partStructItem.Order = ExConvert.ToInt32(dr["m_order"]);
                        partStructItem.IsTempVariable = ExConvert.ToBoolean(dr["m_is_temp_variable"]);
                        partStructItem.TempVariableName = dr["m_temp_variable_name"].ToString();

                        // Fills the conditions, flags and property expressions from the XML loaded
                        // for this row; failures are recorded in m_ErrorObj and the item is still
                        // added.
                        GetDBValue(partStructItem, ref m_ErrorObj);

                        AModel.Add(partStructItem);
                    }

                }

            }

        }

        /// <summary>
        /// 获得部件类目结构, 这个内部调用接口，会在子类中覆盖们，不要使用
        /// </summary>
        /// <param name="APartDefine"></param>
        /// <returns></returns>
        protected virtual DataTable GetPartStructTable(CPartDefineEntity APartDefine)
        {
            // The parent's own structure table is changed in place: columns are added to it and
            // its default view is re-sorted.
            DataTable dtb = APartDefine.PartStruct;

            if (dtb != null)
            {
                // Adds the columns that GetPartStructModel reads unconditionally, so reading a
                // table that lacks them does not fail on a missing column.
                if (!dtb.Columns.Contains("m_order"))
                {
                    dtb.Columns.Add("m_order", typeof(int));
                }

                if (!dtb.Columns.Contains("m_is_temp_variable"))
                {
                    dtb.Columns.Add("m_is_temp_variable", typeof(bool));
                }

                if (!dtb.Columns.Contains("m_temp_variable_name"))
                {
                    dtb.Columns.Add("m_temp_variable_name", typeof(string));
                }

                // Ascending sort on m_order; GetPartStructModel iterates the view, not the rows,
                // to get this order.
                dtb.DefaultView.Sort = string.Format("{0} asc", "m_order");
            }
            
            return dtb;
        }

        #endregion

        /// <summary>
        /// Explicit IService member that only forwards to the base class.
        /// </summary>
        int IService.Nothing()
        {
            return base.Nothing();
        }
    }
}
