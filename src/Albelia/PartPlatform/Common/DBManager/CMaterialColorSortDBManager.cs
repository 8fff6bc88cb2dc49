/*
 * Stores and reads color schemes (rows of T_Model_MaterialColorSort) for the brand given to
 * InitService. Single color operations are handed to a CMaterialColorDBManager built there with
 * the same user, brand and data access. Add, Remove and Save each begin a transaction on
 * m_DataSvc, run one insert or update, commit only when at least one row was affected, and cancel
 * otherwise; they report the outcome as a bool plus the caller's IErrorMsg.
 * UpdateClientSortByDataTable upserts uploaded rows with one transaction per row, and
 * QueryMaterColor packs a brand's schemes, colors and materials into one serialized data set.
 * InitService must run before any other member, because it creates the color manager.
 */
using System;
using System.Collections.Generic;
using System.Data;
using quaveTia.Common;
using quaveTia.Common.Data;
using Albelia.PartPlatform.Common.DBManager;
using Albelia.PartPlatform.Common.Entity;
using Albelia.PartPlatform.Common.Interfaces;


namespace Albelia.PartPlatform.Common.DBManager
{
    /// <summary>
    /// 电脑配色方案的数据库处理类
    /// </summary>
    public class CMaterialColorSortDBManager : CBaseDBManager, IMaterialColorSortService, IService
    {
        /// <summary>
        /// Color manager that every *Color method forwards to; it stays null until InitService
        /// runs, so calling AddColor, RemoveColor, SaveColor, GetMaterialColor or GetColorList
        /// earlier throws a NullReferenceException.
        /// </summary>
        CMaterialColorDBManager m_MaterialColorManager;

        /// <summary>
        /// Does no setup; the data access, brand and color manager are all supplied later through
        /// InitService.
        /// </summary>
        public CMaterialColorSortDBManager()
        {
        }

        /// <summary>
        /// 复写基类的初始化服务方法，以初始化配色方案和配色DBManager类
        /// </summary>
        /// <param name="AUserInfo">用户信息</param>
        /// <param name="ADataAccess">DataAccess对象</param>
        public override void InitService(IUserInfo AUserInfo, string ABrandID, IDataAccess ADataAccess)
        {
            // The base call must come first: it stores the brand and data access that every query
            // in this class reads through m_BrandID and m_DataSvc.
            base.InitService(AUserInfo, ABrandID, ADataAccess);
            // A new color manager is created on each InitService call and given the same user,
            // brand and IDataAccess, so color and scheme operations work on the same brand through
            // the same data access.
            m_MaterialColorManager = new CMaterialColorDBManager();
            m_MaterialColorManager.InitService(AUserInfo, ABrandID, ADataAccess);
        }


        #region IMaterialColorSortDBManager Members

        /// <summary>
        /// 添加配色方案
        /// </summary>
        /// <param name="AMaterialColorSortItem">要添加的配色方案项</param>
        /// <param name="AErrorObj">错误信息对象</param>
        /// <returns>是否成功</returns>
        public bool Add(CMaterialColorSortEntity AMaterialColorSortItem, ref IErrorMsg AErrorObj)
        {
            // Result stays false unless the insert affects a row and the commit reports IsOK;
            // every other path leaves it false.
            bool Result = false;
            long lResult = 0;
            IDataParameter[] prams = null;
            IDataParameter pram = null;
            try
            {
                // Six parameters, named one by one below, give the insert its column list; the
                // brand, parent, new ID, code, caption and minor index are the only columns
                // written.
                m_DataSvc.CreateDBParameters(6, out prams);
                // The ID is generated here and written back into the caller's entity, replacing
                // any ID it already had. It stays set on the entity even when the insert later
                // fails.
                AMaterialColorSortItem.ID = Guid.NewGuid().ToString();
                // The brand comes from the service's m_BrandID, not from the entity, so a scheme
                // is always filed under the brand given to InitService.
                pram = prams[0]; prams[0].ParameterName = "m_brand_id"; prams[0].DbType = DbType.String; prams[0].Value = m_BrandID;
                pram = prams[1]; pram.ParameterName = "m_parentsort_id"; pram.DbType = DbType.String; pram.Value = AMaterialColorSortItem.ParentSortID;
                pram = prams[2]; pram.ParameterName = "m_sort_id"; pram.DbType = DbType.String; pram.Value = AMaterialColorSortItem.ID;
                pram = prams[3]; pram.ParameterName = "m_sort_code"; pram.DbType = DbType.String; pram.Value = AMaterialColorSortItem.Code;
                pram = prams[4]; pram.ParameterName = "m_caption"; pram.DbType = DbType.String; pram.Value = AMaterialColorSortItem.Caption;
                pram = prams[5]; pram.ParameterName = "m_minorIndex"; pram.DbType = DbType.Int32; pram.Value = AMaterialColorSortItem.MinorIndex;

                // The using block disposes DataSvc when it ends, after the commit or cancel has
                // run.
                using (DataSvc)
                {
                    // BeginTrans reports failure through AErrorObj instead of throwing, which is
                    // why IsOK is checked before the insert.
                    m_DataSvc.BeginTrans(ref AErrorObj);
                    if (AErrorObj.IsOK == true)
                    {
                        lResult = m_DataSvc.Insert(S_Fields.T_Model_MaterialColorSort, prams, ref AErrorObj);
                        // Insert returns the affected row count; zero or less means nothing was
                        // written, so the transaction is cancelled and false returned.
                        if (lResult > 0)
                        {
                            // A failed commit is followed by CancelTrans so that the transaction
                            // is not left open.
                            m_DataSvc.CommitAndReserveService(ref AErrorObj);
                            if (AErrorObj.IsOK == true)
                                Result = true;
                            else
                            {
                                Result = false;
                                DataSvc.CancelTrans(ref AErrorObj);
                            }
                        }
                        else
                        {
                            m_DataSvc.CancelTrans(ref AErrorObj);
                            Result = false;
                        }
                    }
                    else
                        Result = false;
                }
            }
            catch (Exception ex)
            {
                // Any exception, including one from building the parameters, cancels the
                // transaction, converts the exception into a system error in AErrorObj and writes
                // the error log when m_IsOutputLog allows it.
                m_DataSvc.CancelTrans(ref AErrorObj);
                Result = false;
                m_ErrorManager.SetDynamicErrorMsgEntity(ErrorMsg.Error_SysException, ex.Message, ex, ref AErrorObj);
                m_ErrorManager.WriteErrorLog(ref AErrorObj, m_IsOutputLog);
            }

            return Result;
        }

        /// <summary>
        /// 移除配色方案
        /// </summary>
        /// <param name="ASortItem">要移除的配色方案项</param>
        /// <param name="AErrorObj">错误信息对象</param>
        /// <returns>是否成功</returns>
        public bool Remove(CMaterialColorSortEntity ASortItem, ref IErrorMsg AErrorObj)
        {
            bool Result = false;
            long lResult = 0;
            string AWhere;

            // Unlike Add and Save, the try block here sits inside the transaction branch, so it
            // only covers building the parameters, the update and the commit.
            using (IDataAccess MeterialColorSortDataSvc = DataSvc)
            {
                m_DataSvc.BeginTrans(ref AErrorObj);
                if (AErrorObj.IsOK == true)
                {
                    // The "?" placeholders are positional. The where parameters below carry only
                    // values, so their order must match: brand first, then sort ID.
                    AWhere = "(m_brand_id = ?) and (m_sort_id = ?)";
                    try
                    {
                        IDataParameter[] itemprams = null;
                        m_DataSvc.CreateDBParameters(1, out itemprams);
                        // Removal is a soft delete: the row is kept and only m_rec_state is set to
                        // CBaseEntity.RecStatusDelete. GetList's child count skips rows whose
                        // m_rec_state is 1.
                        itemprams[0].ParameterName = "m_rec_state";
                        itemprams[0].DbType = DbType.Int16;
                        itemprams[0].Value = CBaseEntity.RecStatusDelete;

                        IDataParameter[] prams = null;
                        m_DataSvc.CreateDBParameters(2, out prams);
                        prams[0].Value = m_BrandID;
                        prams[1].Value = ASortItem.ID;
                        // Update takes the set parameters and then the where parameters. A count
                        // of zero, for example an ID that is not under this brand, cancels the
                        // transaction and returns false.
                        lResult = m_DataSvc.Update(S_Fields.T_Model_MaterialColorSort, AWhere, itemprams, prams, ref AErrorObj);
                        if (lResult > 0)
                        {
                            m_DataSvc.CommitAndReserveService(ref AErrorObj);
                            if (AErrorObj.IsOK == true)
                                Result = true;
                            else
                            {
                                Result = false;
                                DataSvc.CancelTrans(ref AErrorObj);
                            }
                        }
                        else
                        {
                            m_DataSvc.CancelTrans(ref AErrorObj);
                            Result = false;
                        }
                    }
                    catch (Exception SysException)
                    {
                        m_DataSvc.CancelTrans(ref AErrorObj);
                        Result = false;
                        m_ErrorManager.SetDynamicErrorMsgEntity(ErrorMsg.Error_SysException, SysException.Message, SysException, ref AErrorObj);
                        m_ErrorManager.WriteErrorLog(ref AErrorObj);
                    }
                }
                else
                    Result = false;
            }

            return Result;
        }


        /// <summary>
        /// 保存配色方案
        /// </summary>
        /// <param name="AMaterialColorSort">要保存的配色方案项</param>
        /// <param name="AErrorObj">错误信息对象</param>
        /// <returns>是名成功</returns>
        public bool Save(CMaterialColorSortEntity AMaterialColorSort, ref IErrorMsg AErrorObj)
        {
            bool Result = false;
            long lResult = 0;

            try
            {
                // Rows are matched by brand and ID only. The where parameters are positional,
                // brand first, so the order of the two value assignments below must follow the
                // placeholders.
                string AWhere = "(m_brand_id = ?) and (m_sort_id = ?)";
                IDataParameter[] prams = null;
                IDataParameter[] whereprams = null;
                IDataParameter pram;
                
                // Only code, caption and minor index are written; the parent and brand of an
                // existing scheme cannot be changed through Save.
                m_DataSvc.CreateDBParameters(3, out prams);
                m_DataSvc.CreateDBParameters(2, out whereprams);

                pram = prams[0]; pram.ParameterName = "m_sort_code"; pram.DbType = DbType.String; pram.Value = AMaterialColorSort.Code;
                pram = prams[1]; pram.ParameterName = "m_caption"; pram.DbType = DbType.String; pram.Value = AMaterialColorSort.Caption;
                pram = prams[2]; pram.ParameterName = "m_minorIndex"; pram.DbType = DbType.Int32; pram.Value = AMaterialColorSort.MinorIndex;

                whereprams[0].Value = m_BrandID;
                whereprams[1].Value = AMaterialColorSort.ID;

                using (DataSvc)
                {
                    m_DataSvc.BeginTrans(ref AErrorObj);
                    if (AErrorObj.IsOK == true)
                    {
                        // As in Remove, zero affected rows means no scheme matched the brand and
                        // ID, and the transaction is cancelled.
                        lResult = m_DataSvc.Update(S_Fields.T_Model_MaterialColorSort, AWhere, prams, whereprams, ref AErrorObj);
                        if (lResult > 0)
                        {
                            m_DataSvc.CommitAndReserveService(ref AErrorObj);
                            if (AErrorObj.IsOK == true)
                                Result = true;
                            else
                            {
                                Result = false;
                                DataSvc.CancelTrans(ref AErrorObj);
                            }
                        }
                        else
                        {
                            m_DataSvc.CancelTrans(ref AErrorObj);
                            Result = false;
                        }
                    }
                    else
                        Result = false;

                }
            }
            catch (Exception E)
            {
                m_DataSvc.CancelTrans(ref AErrorObj);
                Result = false;
                // This overload records the method name as the error source and passes false.
                // Unlike the other methods, no error log is written here.
                m_ErrorManager.SetDynamicErrorMsgEntity(ErrorMsg.Error_SysException, "MaterialColorSortManager.Save", E.Message, E, ref AErrorObj, false);
            }

            return Result;
        }


        /// <summary>
        /// 根据ID获取配色方案项
        /// </summary>
        /// <param name="AID">配色方案ID</param>
        /// <param name="AErrorObj">错误信息对象</param>
        /// <returns>获取的配色方案项</returns>
        public CMaterialColorSortEntity GetMaterialColorSortItem(string AID, ref IErrorMsg AErrorObj)
        {
            long lResult = 0;
            CMaterialColorSortEntity LMaterialColorSort = null;
            // Both the ID and the brand must match, so an ID belonging to another brand yields
            // null.
            string AWhere = "(m_brand_id = ?) and (m_sort_id = ?)";

            try
            {
                IDataParameter[] prams = null;
                m_DataSvc.CreateDBParameters(2, out prams);
                prams[0].Value = m_BrandID;
                prams[1].Value = AID;
                DataTable LDataTable = null;

                
                // The constant column gives the row the same m_children_count column that GetList
                // computes, here set to 0 instead of being counted, so a scheme read here always
                // reports no children.
                string AFields = "*, 0 as m_children_count ";
                
                using (IDataAccess MaterialColorSortDataSvc = DataSvc)
                {
                    // A select count of zero or less, or an empty table, both lead to a null
                    // return rather than an error.
                    lResult = m_DataSvc.Select(S_Fields.T_Model_MaterialColorSort, AFields, AWhere, out LDataTable, prams, ref AErrorObj);
                    if (lResult > 0)
                    {
                        if ((LDataTable != null) && (LDataTable.Rows.Count > 0))
                        {
                            // Only the first row is mapped; if several rows matched, the rest are
                            // ignored.
                            DataRow ColorSort = LDataTable.Rows[0];
                            LMaterialColorSort = new CMaterialColorSortEntity();
                            LMaterialColorSort.RowToObject(ColorSort);
                        }
                        else
                        {
                            LMaterialColorSort = null;
                        }
                    }
                    else
                    {
                        LMaterialColorSort = null;
                    }
                }
            }
            catch (Exception SysException)
            {
                {
                    // On an exception the caller gets null, and the error is recorded in AErrorObj
                    // and logged when m_IsOutputLog allows it.
                    LMaterialColorSort = null;
                    m_ErrorManager.SetDynamicErrorMsgEntity(ErrorMsg.Error_SysException, SysException.Message, SysException, ref AErrorObj);
                    m_ErrorManager.WriteErrorLog(ref AErrorObj, m_IsOutputLog);
                }
            }

            return LMaterialColorSort;
        }

        /// <summary>
        /// 根据父ID获取配色方案项列表
        /// </summary>
        /// <param name="AParentSortID">配色方案的父ID</param>
        /// <param name="AErrorObj">错误信息对象</param>
        /// <returns>获取的配色方案项列表</returns>
        public CMaterialColorSortEntity[] GetList(string AParentSortID, ref IErrorMsg AErrorObj)
        {
            CMaterialColorSortEntity[] Result = null;
            long lResult = 0;

            // For each row t0, the subquery counts children t2 whose m_parentsort_id equals t0's
            // m_sort_id within the same brand. It only counts when t1 (t0 itself) and t2 both have
            // a null m_rec_state or one other than 1. Example: a scheme with three children, one
            // of them with m_rec_state 1, gets m_children_count 2; if the scheme itself has state
            // 1, it gets 0. The outer where clause filters only by brand and parent.
            string AQuerySql = "select *," +
                                       "(select count(1) " +
                                       " from T_Model_MaterialColorSort as t1 " +
                                       "INNER JOIN " +
                                       " T_Model_MaterialColorSort as t2 " +
                                       "on t1.m_sort_id = t2.m_parentsort_id " +
                                       " where ((t1.m_rec_state is null) or (t1.m_rec_state <> 1)) and ((t2.m_rec_state is null) or (t2.m_rec_state <> 1))" +
                                       " and (t1.m_sort_id = t0.m_sort_id) and (t1.m_brand_id = t0.m_brand_id) and (t2.m_brand_id = t0.m_brand_id)" +
                                       ") as m_children_count " +
                 "from T_Model_MaterialColorSort as t0 " +
                 "where (m_brand_id = ?) " +
                 " and (m_parentsort_id = ?) ";

            try
            { // 加对小于等于来排序;
                // The SQL goes through CCommonOperation.TransactSQLString before the ORDER BY is
                // appended, so the appended clause is not processed by it.
                CCommonOperation.TransactSQLString(ref AQuerySql);
                // Sorting by m_minorIndex ascending returns siblings with minor indexes 2, 0, 1 in
                // the order 0, 1, 2.
                AQuerySql = AQuerySql + " order by m_minorIndex asc"; 

                IDataParameter[] ColorSortSelectSqlparams = null;
                // The two values fill the two outer "?" placeholders in order: brand, then parent
                // ID. The subquery has no placeholders.
                m_DataSvc.CreateDBParameters(2, out ColorSortSelectSqlparams);
                ColorSortSelectSqlparams[0].Value = m_BrandID;
                ColorSortSelectSqlparams[1].Value = AParentSortID;

                DataTable resultDataTable = new DataTable();

                using (IDataAccess MaterialColorSortDataSvc = DataSvc)
                {
                    // GetDataTable takes the parameters last, unlike Select, and fills the
                    // DataTable created above.
                    lResult = m_DataSvc.GetDataTable(AQuerySql, ref resultDataTable, ref AErrorObj, ColorSortSelectSqlparams);
                    if (lResult > 0)
                    {
                        if ((resultDataTable != null) && (resultDataTable.Rows.Count > 0))
                        {
                            DataRow row;
                            CMaterialColorSortEntity newMaterialColorSort;
                            // The array is sized to the row count, so each row maps to exactly one
                            // entity at the same index.
                            Result = new CMaterialColorSortEntity[resultDataTable.Rows.Count];
                            for (int i = 0; i < resultDataTable.Rows.Count; i++)
                            {
                                row = resultDataTable.Rows[i];
                                newMaterialColorSort = new CMaterialColorSortEntity();
                                newMaterialColorSort.RowToObject(row);
                                Result[i] = newMaterialColorSort;
                            }
                        }
                        else
                            Result = null;
                    }
                    else
                        Result = null;
                }
            }
            catch (Exception SysException)
            {
                // No rows and an exception both give null rather than an empty array, so callers
                // must check for null before iterating.
                Result = null;
                m_ErrorManager.SetDynamicErrorMsgEntity(ErrorMsg.Error_SysException, SysException.Message, SysException, ref AErrorObj);
                m_ErrorManager.WriteErrorLog(ref AErrorObj, m_IsOutputLog);
            }

            return Result;
        }

        /// <summary>
        /// 添加配色
        /// </summary>
        /// <param name="ASortID">配色方案ID</param>
        /// <param name="AColor">要添加的配色</param>
        /// <param name="AErrorObj">错误信息对象</param>
        /// <returns>是否成功</returns>
        public bool AddColor(string ASortID, CMaterialColorEntity AColor, ref IErrorMsg AErrorObj)
        {
            // Forwards to the color manager; the scheme ID is passed along unchanged.
            return m_MaterialColorManager.Add(ASortID, AColor, ref AErrorObj);
        }

        /// <summary>
        /// 移除配色
        /// </summary>
        /// <param name="AColor">要移除的配色</param>
        /// <param name="AErrorObj">错误信息对象</param>
        /// <returns>是否成功</returns>
        public bool RemoveColor(CMaterialColorEntity AColor, ref IErrorMsg AErrorObj)
        {
            // Forwards to the color manager set up in InitService.
            return m_MaterialColorManager.Remove(AColor, ref AErrorObj);
        }

        /// <summary>
        /// 保存配色
        /// </summary>
        /// <param name="AMaterialColor">要保存的配色,使用根据ID保存</param>
        /// <param name="AErrorObj">错误信息对象</param>
        /// <returns>是否成功</returns>
        public bool SaveColor(CMaterialColorEntity AMaterialColor, ref IErrorMsg AErrorObj)
        {
            // Forwards to the color manager, which saves the color by its ID.
            return m_MaterialColorManager.Save(AMaterialColor, ref AErrorObj);
        }

        /// <summary>
        /// 获取配色
        /// </summary>
        /// <param name="ACode">配色方案的编码</param>
        /// <param name="AErrorObj">错误信息对象</param>
        /// <returns>获取的配色</returns>
        public CMaterialColorEntity GetMaterialColor(string ACode, ref IErrorMsg AErrorObj)
        {
            // Forwards to the color manager, looking the color up by code.
            return m_MaterialColorManager.GetMaterialColor(ACode, ref AErrorObj);
        }

        /// <summary>
        /// 根据配色方案ID获取配色列表
        /// </summary>
        /// <param name="ASortID">配色方案ID</param>
        /// <param name="AErrorObj">错误信息对象</param>
        /// <returns>获取的配色列表</returns>
        public CMaterialColorEntity[] GetColorList(string ASortID, ref IErrorMsg AErrorObj)
        {
            // Forwards to the color manager, listing the colors that belong to the given scheme
            // ID.
            return m_MaterialColorManager.GetList(ASortID, ref AErrorObj);
        }

        #endregion



        /// <summary>
        /// 检查表里是否有这个配色方案的记录
        /// </summary>
        /// <param name="AMaterialColorSordID">配色方案的ID</param>
        /// <param name="ABrandID">品牌ID</param>
        /// <returns>配色方案是否存在</returns>
        private bool CheckIsMaterialColorSortExist(string AMaterialColorSordID, string ABrandID)
        {
            bool Result = false;
            try
            {
                IDataParameter[] prams;
                string AWhere;
                string AFields;
                DataTable ADataTable;
                long ADataTableCount;
                // The using block disposes m_DataSvc when it ends. Errors go into the shared
                // m_ErrorObj, because this helper has no error parameter.
                using (IDataAccess LDataSvc = m_DataSvc)
                {
                    prams = null;
                    // The placeholder order here is sort ID then brand, the reverse of the other
                    // methods, and the two values are assigned in that same order.
                    AWhere = "(m_sort_id = ?) and (m_brand_id = ?)";
                    CCommonOperation.TransactSQLString(ref AWhere);
                    m_DataSvc.CreateDBParameters(2, out prams);
                    prams[0].Value = AMaterialColorSordID;
                    prams[1].Value = ABrandID;
                    AFields = "*";
                    ADataTable = null;
                    ADataTableCount = m_DataSvc.Select(S_Fields.T_Model_MaterialColorSort, AFields, AWhere, out ADataTable, prams, ref m_ErrorObj);
                    // Both the reported count and the table's row count must be positive. A
                    // positive count with a null table throws, and the catch turns that into
                    // false.
                    Result = ((ADataTableCount > 0) && (ADataTable.Rows.Count > 0)) ? true : false;
                }

            }
            catch (Exception ex)
            {
                Result = false;
                m_ErrorManager.SetDynamicErrorMsgEntity(ErrorMsg.Error_SysException, ex.Message, ex, ref m_ErrorObj);
            }

            return Result;
        }

        /// <summary>
        /// 更新配色方案数据
        /// </summary>
        /// <param name="AMateiralColorSortDataTable">配色方案数据表</param>
        /// <returns>是否成功</returns>
        public bool UpdateClientSortByDataTable(ExDataTable AMateiralColorSortDataTable)
        {
            bool Result = false;
            try
            {
                bool AllRowsStored = true;
                // An empty table skips the loop and returns true. Each row gets its own
                // transaction, so rows already committed stay committed when a later row fails.
                foreach (DataRow ADataRow in AMateiralColorSortDataTable.Rows)
                {
                    IDataParameter[] AColorSortparams = null;
                    IDataParameter AColorSortParam = null;
                    // All seven columns, including the binary m_materialcolor_sort, are read from
                    // the uploaded row by SetValue. The brand is the row's own value, not
                    // m_BrandID.
                    m_DataSvc.CreateDBParameters(7, out AColorSortparams);
                    AColorSortParam = AColorSortparams[0]; SetValue("m_brand_id", DbType.String, ADataRow, ref AColorSortParam);
                    AColorSortParam = AColorSortparams[1]; SetValue("m_caption", DbType.String, ADataRow, ref AColorSortParam);
                    AColorSortParam = AColorSortparams[2]; SetValue("m_sort_code", DbType.String, ADataRow, ref AColorSortParam);
                    AColorSortParam = AColorSortparams[3]; SetValue("m_minorIndex", DbType.Int32, ADataRow, ref AColorSortParam);
                    AColorSortParam = AColorSortparams[4]; SetValue("m_parentsort_id", DbType.String, ADataRow, ref AColorSortParam);
                    AColorSortParam = AColorSortparams[5]; SetValue("m_sort_id", DbType.String, ADataRow, ref AColorSortParam);                    
                    AColorSortParam = AColorSortparams[6]; SetValue("m_materialcolor_sort", DbType.Binary, ADataRow, ref AColorSortParam);

                    // Failures are recorded in the shared m_ErrorObj. Each later row overwrites
                    // it, so it reflects the last row processed.
                    m_DataSvc.BeginTrans(ref m_ErrorObj);
                    if (m_ErrorObj.IsOK)
                    {
                        // The existence check uses the row's own sort ID and brand to choose
                        // between insert and update for that row.
                        if (CheckIsMaterialColorSortExist(ADataRow["m_sort_id"].ToString(), ADataRow["m_brand_id"].ToString()) == false)
                        {
                            // Insert path: a positive count commits, and a failed commit cancels.
                            // Either failure clears AllRowsStored, but the loop moves on to the
                            // next row.
                            long AcolorSortResult = m_DataSvc.Insert(S_Fields.T_Model_MaterialColorSort, AColorSortparams, ref m_ErrorObj);
                            if (AcolorSortResult > 0)
                            {
                                m_DataSvc.CommitAndReserveService(ref m_ErrorObj);
                                if (m_ErrorObj.IsOK == false)
                                {
                                    AllRowsStored = false;
                                    m_DataSvc.CancelTrans(ref m_ErrorObj);
                                }
                            }
                            else
                            {
                                AllRowsStored = false;
                                m_DataSvc.CancelTrans(ref m_ErrorObj);
                            }
                        }
                        else
                        {
                            // Update path: the row's brand and sort ID fill the positional
                            // placeholders in that order, and the same seven values are written
                            // over the existing record.
                            string AWhere = "(m_brand_id = ?) and (m_sort_id = ?)";
                            CCommonOperation.TransactSQLString(ref AWhere);
                            IDataParameter[] prams = null;
                            m_DataSvc.CreateDBParameters(2, out prams);
                            prams[0].Value = ADataRow["m_brand_id"].ToString();
                            prams[1].Value = ADataRow["m_sort_id"].ToString();
                            // A count of zero or less cancels this row's transaction and clears
                            // AllRowsStored.
                            long AcolorSortResult = m_DataSvc.Update(S_Fields.T_Model_MaterialColorSort, AWhere, AColorSortparams, prams, ref m_ErrorObj);
                            if (AcolorSortResult > 0)
                            {
                                m_DataSvc.CommitAndReserveService(ref m_ErrorObj);
                                if (m_ErrorObj.IsOK == false)
                                {
                                    AllRowsStored = false;
                                    m_DataSvc.CancelTrans(ref m_ErrorObj);
                                }
                            }
                            else
                            {
                                AllRowsStored = false;
                                m_DataSvc.CancelTrans(ref m_ErrorObj);
                            }
                        }
                    }
                    else
                        AllRowsStored = false;
                }

                // This is reached whenever no exception escaped the loop. The result is true only
                // if every row was stored, and only the last state is kept in m_ErrorObj.
                Result = AllRowsStored;
            }
            catch (Exception ex)
            {
                // An exception stops the loop at the current row. Only that row's transaction is
                // cancelled; earlier rows stay committed.
                Result = false;
                m_DataSvc.CancelTrans(ref m_ErrorObj);
                m_ErrorManager.SetDynamicErrorMsgEntity(ErrorMsg.Error_SysException, ex.Message, ex, ref m_ErrorObj);
            }   

            return Result;
        }

        /// <summary>
        /// 检查配色是否存在
        /// </summary>
        /// <param name="AMaterialColorCode">配色编码</param>
        /// <param name="ATimeStamp">时间戳</param>
        /// <returns>配色是否存在</returns>
        public bool CheckIsMaterialColorExist(string AMaterialColorCode, long ATimeStamp)
        {
            bool Result = false;
            ATimeStamp = 0;//因为表结构必须更新了，所以时间戳判断无用
            try
            {
                IDataParameter[] prams;
                string AWhere;
                string AFields;
                DataTable ADataTable;
                long ADataTableCount;
                using (IDataAccess LDataSvc = m_DataSvc)
                {
                    prams = null;
                    // Because the timestamp was forced to 0 above, this query only matches colors
                    // whose m_time is 0, which is the value RollBackMaterailColorTable writes. The
                    // brand comes from m_BrandID.
                    AWhere = "(m_code = ?) and (m_brand_id = ?) and (m_time = ?)";
                    CCommonOperation.TransactSQLString(ref AWhere);
                    m_DataSvc.CreateDBParameters(3, out prams);
                    prams[0].Value = AMaterialColorCode;
                    prams[1].Value = m_BrandID;
                    prams[2].Value = ATimeStamp;
                    AFields = "*";
                    ADataTable = null;
                    ADataTableCount = m_DataSvc.Select(S_Fields.T_Model_MaterialColor, AFields, AWhere, out ADataTable, prams, ref m_ErrorObj);
                    // True only when the select reports rows and the table has any; failures leave
                    // false with the error in m_ErrorObj.
                    Result = ((ADataTableCount > 0) && (ADataTable.Rows.Count > 0)) ? true : false;
                }

            }
            catch (Exception ex)
            {
                Result = false;
                m_ErrorManager.SetDynamicErrorMsgEntity(ErrorMsg.Error_SysException, ex.Message, ex, ref m_ErrorObj);
            }

            return Result;
        }

        /// <summary>
        /// 如果上传数据失败了，则回滚时间戳
        /// </summary>
        /// <param name="AMaterialColorCodeList">配色编码列表</param>
        public void RollBackMaterailColorTable(System.Collections.Generic.List<string> AMaterialColorCodeList)
        {
            // A null list returns at once; an empty list runs the loop zero times.
            if (AMaterialColorCodeList == null)
            {
                return;
            }
            try
            {
                IDataParameter[] prams;
                IDataParameter pram;
                IDataParameter[] whereprams;
                string AWhere;

                using (IDataAccess LDataSvc = m_DataSvc)
                {
                    // Each code is updated and then committed or cancelled on its own, and a
                    // failed code does not stop the loop. Nothing is returned; the last state is
                    // left in m_ErrorObj.
                    foreach (var item in AMaterialColorCodeList)
                    {
                        prams = null;
                        pram = null;
                        m_DataSvc.CreateDBParameters(1, out prams);
                        // m_time is reset to 0 for the code, which makes CheckIsMaterialColorExist
                        // match that color again.
                        pram = prams[0]; pram.ParameterName = "m_time"; pram.DbType = DbType.Int64; pram.Value = 0;
                        whereprams = null;
                        AWhere = "(m_code = ?) and (m_brand_id = ?)";
                        CCommonOperation.TransactSQLString(ref AWhere);
                        m_DataSvc.CreateDBParameters(2, out whereprams);
                        whereprams[0].Value = item;
                        whereprams[1].Value = m_BrandID;
                        // Every color with this code under m_BrandID is updated, so one code can
                        // affect several rows.
                        long lResult = m_DataSvc.Update(S_Fields.T_Model_MaterialColor, AWhere, prams, whereprams, ref m_ErrorObj);

                        if (lResult > 0)
                        {
                            m_DataSvc.CommitAndReserveService(ref m_ErrorObj);
                            if (m_ErrorObj.IsOK == false)
                            {
                                m_DataSvc.CancelTrans(ref m_ErrorObj);
                            }
                        }
                        else
                        {
                            m_DataSvc.CancelTrans(ref m_ErrorObj);
                        }

                    }
                }

            }
            catch (Exception ex)
            {
                // An exception ends the loop, so codes after the failing one keep their
                // timestamps.
                m_DataSvc.CancelTrans(ref m_ErrorObj);
                m_ErrorManager.SetDynamicErrorMsgEntity(ErrorMsg.Error_SysException, ex.Message, ex, ref m_ErrorObj);
            }
        }

        /// <summary>
        /// 查询配色方案数据集
        /// </summary>
        private ExDataSet QueryColorSortFromDB(string ABrandID)
        {
            ExDataSet ADataSet = null;
            // One brand filter and one parameter array are reused for both the scheme and the
            // color selects below.
            string AWhere = string.Format("({0} = ?) ", S_Fields.m_brand_id);
            CCommonOperation.TransactSQLString(ref AWhere);

            /// 查询当前品牌信息
            IDataParameter[] prams = null;
            DataSvc.CreateDBParameters(1, out prams);
            prams[0].Value = ABrandID;

            /// 查询配色方案            
            ExDataTable AMaterialColorSortDataTable = null;
            ExDataTable AMaterialColorDataTable = null;
            string AMaterialColorSortFields = string.Format("{0},{1},{2},{3},{4},{5}", 
                S_Fields.m_brand_id, S_Fields.m_sort_id, S_Fields.m_parentsort_id, S_Fields.m_sort_code, S_Fields.m_caption, S_Fields.m_minorIndex);
            // If no scheme rows are found, the method returns null and no colors or materials are
            // queried.
            if (DataSvc.Select(S_Fields.T_Model_MaterialColorSort, AMaterialColorSortFields, AWhere, out AMaterialColorSortDataTable, prams) > 0)
            {
                if (AMaterialColorSortDataTable != null)
                {
                    ADataSet = new ExDataSet();
                    // Each table is named after its database table, so readers of the data set can
                    // find it by that name.
                    AMaterialColorSortDataTable.TableName = S_Fields.T_Model_MaterialColorSort;
                    ADataSet.Tables.Add(AMaterialColorSortDataTable);

                    /// 查询配色
                    string AMaterialColorFields = string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8}",
                        S_Fields.m_brand_id, S_Fields.m_sort_id, S_Fields.m_materialcolor_id, S_Fields.m_code, S_Fields.m_name, S_Fields.m_texturebitmap, 
                        S_Fields.m_previewbitmap, S_Fields.m_color_rgb, S_Fields.m_colorfile);
                    // Colors are queried only once the scheme table exists. If none are found, the
                    // data set holds only the scheme table.
                    if (DataSvc.Select(S_Fields.T_Model_MaterialColor, AMaterialColorFields, AWhere, out AMaterialColorDataTable, prams) > 0)
                    {
                        if (AMaterialColorDataTable != null)
                        {
                            AMaterialColorDataTable.TableName = S_Fields.T_Model_MaterialColor;
                            ADataSet.Tables.Add(AMaterialColorDataTable);

                            /// 查询材料数据
                            ExDataTable AMaterialDataTable = QueryMaterialFromDB(ABrandID);
                            // The material table is added only when the color table was added and
                            // QueryMaterialFromDB returned a table.
                            if (AMaterialDataTable != null)
                            {
                                ADataSet.Tables.Add(AMaterialDataTable);
                            }
                        }
                        
                    }

                }
            }

            // Possible results: null, schemes only, schemes with colors, or all three tables.
            return ADataSet;
        }

        /// <summary>
        /// 查询材料表中的数据
        /// </summary>
        /// <param name="ABrandID">品牌ID</param>
        /// <returns>材料数据表</returns>
        private ExDataTable QueryMaterialFromDB(string ABrandID)
        {
            ExDataTable AMaterialDataTable = null;
            // The brand filter is built the same way as in QueryColorSortFromDB, with one
            // positional parameter.
            string AWhere = string.Format("({0} = ?) ", S_Fields.m_brand_id);
            CCommonOperation.TransactSQLString(ref AWhere);

            /// 查询当前品牌信息
            IDataParameter[] prams = null;
            DataSvc.CreateDBParameters(1, out prams);
            prams[0].Value = ABrandID;

            /// 查询材料表字段
            string AFields = string.Format("{0},{1},{2},{3},{4}",
                S_Fields.m_brand_id, S_Fields.m_color_id, S_Fields.m_material_id, S_Fields.m_code, S_Fields.m_name);

            // The table is named only when the select reports a positive count; otherwise whatever
            // table came out is returned unnamed.
            if (DataSvc.Select(S_Fields.T_Model_Material, AFields, AWhere, out AMaterialDataTable, prams) > 0)
            {
                if (AMaterialDataTable != null)
                {
                    AMaterialDataTable.TableName = S_Fields.T_Model_Material;
                }
            }

            return AMaterialDataTable;
        }

        /// <summary>
        /// 查询某个品牌的配色方案
        /// </summary>
        /// <param name="ABrandID">品牌ID</param>
        public byte[] QueryMaterColor(string ABrandID, ref byte[] ASysData)
        {
            byte[] ADataSetBuffer = null;
            // The error object is derived from m_ErrorObj, and the system data is handed to
            // BeginTransactSystemData before any query runs.
            IErrorMsg AErrorObj = GetErrorObj(ref m_ErrorObj);
            BeginTransactSystemData(ASysData);
            try
            {
                // The using block disposes DataSvc once the data set has been built and its buffer
                // read.
                using (IDataAccess LDataSvc = DataSvc)
                {
                    /// 查询配色方案数据集
                    ExDataSet AColorSortDataSet = QueryColorSortFromDB(ABrandID);
                    if (AColorSortDataSet != null)
                    {
                        // The buffer is taken from the data set's Vdata. It stays null when
                        // QueryColorSortFromDB found no schemes or an exception occurred.
                        ADataSetBuffer = AColorSortDataSet.Vdata;
                    }
                }
            }
            catch (Exception E)
            {
                // Exceptions are passed to ErrorTransact instead of propagating, so the caller
                // sees a null buffer.
                ErrorTransact(E, ref AErrorObj);
            }
            finally
            {
                // The finally block always replaces the caller's ASysData with the output of
                // EndTransactSystemData, on success and failure alike.
                ASysData = EndTransactSystemData(AErrorObj);
            }

            return ADataSetBuffer;
        }
        /// <summary>
        /// The explicit interface member forwards to the class's own Nothing method.
        /// </summary>
        int IService.Nothing()
        {
            return Nothing();
        }
    }
}
