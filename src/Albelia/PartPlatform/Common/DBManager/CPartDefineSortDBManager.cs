/*
 * Manages brand-scoped sort records in table T_Model_PartDefineSort and delegates part definition
 * work to a CPartDefineDBManager created in InitService. Every condition and query is filtered by
 * m_BrandID, so an instance only sees the brand it was initialized with. The write methods share
 * one pattern. Each begins a transaction and runs one statement. It commits only when at least one
 * row changed and cancels otherwise. On an exception it cancels and logs an Error_SysException.
 * Remove first clears the sort's part definition data through the child manager, then marks the
 * sort deleted.
 */
using System;
using System.Collections.Generic;

using System.Data;
using System.Data.SqlClient;
using quaveTia.Common;
using quaveTia.Common.Data;
using Albelia.PartPlatform.Common.Entity;
using Albelia.PartPlatform.Common.Interfaces;
using Albelia.PartPlatform.Common;

namespace Albelia.PartPlatform.Common.DBManager
{
    public class CPartDefineSortDBManager : CBaseDBManager, IPartDefineSortService
    {
        /// <summary>
        /// Child manager for part definitions, created in InitService and used by Remove and the
        /// four part definition methods. Those members throw a NullReferenceException if they are
        /// called before InitService has run.
        /// </summary>
        private CPartDefineDBManager m_PartDefineServ = null;

        #region Operation methods

        public override void InitService(IUserInfo AUserInfo, String ABrandID, IDataAccess ADataAccess)
        {
            // Base initialization runs first, so the child manager receives this manager's BrandID
            // and DataSvc as they stand after it. Both managers then work under the same brand.
            base.InitService(AUserInfo, ABrandID, ADataAccess);

            m_PartDefineServ = new CPartDefineDBManager();
            m_PartDefineServ.InitService(AUserInfo, BrandID, DataSvc);
        }

        //创建新的子系统目录
        public Boolean Add(CPartDefineSortEntity APartDefineSortItem, ref IErrorMsg AErrorObj)
        {
            // Returns true only when the insert affected a row and the commit left AErrorObj OK.
            // Every other path returns false, with the error details in AErrorObj.
            bool result = false;
            
            long v_EffectCount = 0;
            IDataParameter[] v_IArray = null;
            IDataParameter v_Param = null;

            try
            {
                // A fresh GUID replaces any ID the caller set. The entity is changed in place, so
                // the caller can read the new sort ID afterwards, even when the insert fails.
                APartDefineSortItem.ID = Guid.NewGuid().ToString();

                // The brand always comes from m_BrandID, never from the entity. A null or empty
                // ParentID is what GetList later treats as a root sort.
                m_DataSvc.CreateDBParameters(6, out v_IArray);
                v_Param = v_IArray[0];
                v_Param.ParameterName = "m_brand_id";
                v_Param.DbType = DbType.String;
                v_Param.Value = m_BrandID;

                v_Param = v_IArray[1];
                v_Param.ParameterName = "m_parentsort_id";
                v_Param.DbType = DbType.String;
                v_Param.Value = APartDefineSortItem.ParentID;

                v_Param = v_IArray[2];
                v_Param.ParameterName = "m_sort_id";
                v_Param.DbType = DbType.String;
                v_Param.Value = APartDefineSortItem.ID;

                v_Param = v_IArray[3];
                v_Param.ParameterName = "m_sort_code";
                v_Param.DbType = DbType.String;
                v_Param.Value = APartDefineSortItem.Code;

                v_Param = v_IArray[4];
                v_Param.ParameterName = "m_caption";
                v_Param.DbType = DbType.String;
                v_Param.Value = APartDefineSortItem.Caption;

                v_Param = v_IArray[5];
                v_Param.ParameterName = "m_minorIndex";
                v_Param.DbType = DbType.Int32;
                v_Param.Value = APartDefineSortItem.MinorIndex;

                // The using block disposes the object returned by DataSvc when the block ends, so
                // the transaction is committed or cancelled inside it on every branch.
                using (DataSvc)
                {
                    // When BeginTrans fails, no insert runs and nothing is cancelled; the error
                    // from BeginTrans stays in AErrorObj.
                    m_DataSvc.BeginTrans(ref AErrorObj);
                    if (AErrorObj.IsOK)
                    {
                        v_EffectCount = m_DataSvc.Insert("T_Model_PartDefineSort", v_IArray, ref AErrorObj);

                        // A count of zero means nothing was written, so the transaction is
                        // cancelled instead of committed.
                        if (v_EffectCount > 0)
                        {
                            m_DataSvc.CommitAndReserveService(ref AErrorObj);
                            if (AErrorObj.IsOK)
                            {
                                result = true;
                            }
                            else
                            {
                                // A failed commit is followed by a cancel, and the result is false
                                // even though the insert itself returned a positive count.
                                DataSvc.CancelTrans(ref AErrorObj);
                                result = false;
                            }
                        }
                        else
                        {
                            m_DataSvc.CancelTrans(ref AErrorObj);
                            result = false;
                        }
                    }
                    else
                    {
                        result = false;
                    }
                }
            }
            catch (Exception exce)
            {
                // Any exception, including one thrown while building parameters before BeginTrans,
                // leads here. The transaction is cancelled, the message is recorded as
                // Error_SysException, and WriteErrorLog is called with m_IsOutputLog.
                m_DataSvc.CancelTrans(ref AErrorObj);
                result = false;
                m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", exce.Message, exce, ref AErrorObj);
                m_ErrorManager.WriteErrorLog(ref AErrorObj, m_IsOutputLog);
            }

            return result;
        }

        //删除目录
        public Boolean Remove(CPartDefineSortEntity ASortItem, ref IErrorMsg AErrorObj)
        {
            // Deletion is logical: the row stays in the table with m_rec_state set to
            // CBaseEntity.RecStatusDelete. GetList skips rows whose m_rec_state is 1, but
            // GetPartDefineSortItem does not check m_rec_state at all.
            bool result = false;
            long v_EffectCount = 0;
            String v_Condition;
            IDataParameter[] v_ConditionValue = null;
            IDataParameter[] v_UpdateValueArray = null;

            using (DataSvc)
            {
                // Here the transaction begins before the try block, so an exception thrown by
                // BeginTrans itself is not caught by the handler below.
                m_DataSvc.BeginTrans(ref AErrorObj);               
                if (AErrorObj.IsOK)
                {
                    // The ? placeholders are filled in order from v_ConditionValue: the brand
                    // first, then the sort ID.
                    v_Condition = "(m_brand_id = ?) and (m_sort_id = ?)";
                    try
                    {
                        // Only m_rec_state is written; code, caption and minor index keep their
                        // values.
                        m_DataSvc.CreateDBParameters(1, out v_UpdateValueArray);
                        v_UpdateValueArray[0].ParameterName = "m_rec_state";
                        v_UpdateValueArray[0].DbType = DbType.Int16;
                        v_UpdateValueArray[0].Value = CBaseEntity.RecStatusDelete; //逻辑删除

                        m_DataSvc.CreateDBParameters(2, out v_ConditionValue);
                        v_ConditionValue[0].Value = m_BrandID;
                        v_ConditionValue[1].Value = ASortItem.ID;

                        //如果删除失败
                        if (m_PartDefineServ.TradDeleteAllData(m_BrandID, ASortItem.ID, ref AErrorObj) == false)
                        {
                            // When TradDeleteAllData returns false for this brand and sort,
                            // RollBack is called and the sort row is not updated, so the result
                            // stays false. The sort is marked deleted only after that call has
                            // succeeded.
                            RollBack(null, ref AErrorObj);
                        }
                        else
                        {
                            // Zero affected rows, for example when ASortItem.ID matches no row of
                            // this brand, cancels the transaction and returns false. This happens
                            // even though TradDeleteAllData already returned true.
                            v_EffectCount = m_DataSvc.Update("T_Model_PartDefineSort", v_Condition, v_UpdateValueArray, v_ConditionValue, ref AErrorObj);
                            if (v_EffectCount > 0)
                            {
                                m_DataSvc.CommitAndReserveService(ref AErrorObj);
                                if (AErrorObj.IsOK)
                                {
                                    result = true;
                                }
                                else
                                {
                                    result = false;
                                    DataSvc.CancelTrans(ref AErrorObj);
                                }
                            }
                            else
                            {
                                m_DataSvc.CancelTrans(ref AErrorObj);
                                result = false;
                            }
                        }
                    }
                    catch (Exception exce)
                    {
                        m_DataSvc.CancelTrans(ref AErrorObj);
                        result = false;
                        m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", exce.Message, exce, ref AErrorObj);
                        m_ErrorManager.WriteErrorLog(ref AErrorObj, m_IsOutputLog);
                    }
                }
                else
                {
                    result = false;
                }
            }


            return result;
        }

        //保存目录
        public Boolean Save(CPartDefineSortEntity ASortItem, ref IErrorMsg AErrorObj)
        {
            // Overwrites the code, caption and minor index of the row matched by brand and sort
            // ID. ParentID is not written, so Save never moves a sort to another parent. The
            // condition ignores m_rec_state, so a logically deleted row is still updated.
            bool result = false;

            long v_EffectCount = 0;
            String v_Condition = "(m_brand_id = ?) and (m_sort_id = ?)";
            IDataParameter[] v_UpdateValueArray = null;
            IDataParameter[] v_ConditionValueArray = null;
            IDataParameter v_Param = null;

            try
            {
                // Three update values and two condition values; the condition values follow the ?
                // order, brand first and then the sort ID.
                m_DataSvc.CreateDBParameters(3, out v_UpdateValueArray);
                m_DataSvc.CreateDBParameters(2, out v_ConditionValueArray);

                v_Param = v_UpdateValueArray[0];
                v_Param.ParameterName = "m_sort_code";
                v_Param.DbType = DbType.String;
                v_Param.Value = ASortItem.Code;

                v_Param = v_UpdateValueArray[1];
                v_Param.ParameterName = "m_caption";
                v_Param.DbType = DbType.String;
                v_Param.Value = ASortItem.Caption;

                v_Param = v_UpdateValueArray[2];
                v_Param.ParameterName = "m_minorIndex";
                v_Param.DbType = DbType.Int32;
                v_Param.Value = ASortItem.MinorIndex;

                v_ConditionValueArray[0].Value = m_BrandID;
                v_ConditionValueArray[1].Value = ASortItem.ID;

                // Unlike the other data methods here, Save has no using block around the data
                // access.
                m_DataSvc.BeginTrans(ref AErrorObj);
                if (AErrorObj.IsOK)
                {
                    v_EffectCount = m_DataSvc.Update("T_Model_PartDefineSort", v_Condition, v_UpdateValueArray, v_ConditionValueArray, ref AErrorObj);
                    // A zero count, such as for an ID that matches no row, cancels the transaction
                    // and returns false.
                    if (v_EffectCount > 0)
                    {
                        m_DataSvc.CommitAndReserveService(ref AErrorObj);

                        if (AErrorObj.IsOK)
                        {
                            result = true;
                        }
                        else
                        {
                            result = false;
                            DataSvc.CancelTrans(ref AErrorObj);
                        }
                    }
                    else
                    {
                        m_DataSvc.CancelTrans(ref AErrorObj);
                        result = false;
                    }
                }
                else
                {
                    result = false;
                }
            }
            catch (Exception exce)
            {
                m_DataSvc.CancelTrans(ref AErrorObj);
                result = false;
                m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", exce.Message, exce, ref AErrorObj);
                m_ErrorManager.WriteErrorLog(ref AErrorObj, m_IsOutputLog);
            }

            return result;
        }

        /// <summary>
        /// Returns the entity for the row matched by brand and sort ID. It returns null when
        /// nothing matches or an exception occurs. m_rec_state is not checked, so a logically
        /// deleted sort is still returned.
        /// </summary>
        public CPartDefineSortEntity GetPartDefineSortItem(String ASortID, ref IErrorMsg AErrorObj)
        {
            long v_RecordCount = 0;
            CPartDefineSortEntity result = null;

            try
            {
                using (DataSvc)
                {
                    String v_Condition = "(m_brand_id = ?) and (m_sort_id = ?)";
                    // The condition string passes through CCommonOperation.TransactSQLString
                    // before use; no other query in this class does this.
                    CCommonOperation.TransactSQLString(ref v_Condition);

                    IDataParameter[] v_QueryValueArray = null;
                    m_DataSvc.CreateDBParameters(2, out v_QueryValueArray);
                    v_QueryValueArray[0].Value = m_BrandID;
                    v_QueryValueArray[1].Value = ASortID;

                    DataTable v_OutTable = null;
                    String v_Fields = "*";
                    // Fields "*" selects every column of the row for RowToObject to read.
                    v_RecordCount = this.m_DataSvc.Select(
                        "T_Model_PartDefineSort", //table name
                        v_Fields,  //[out] columns
                        v_Condition,   //where condition or filterCondition
                        out v_OutTable,    //[out] datatable result
                        v_QueryValueArray,
                        ref AErrorObj);

                    // Both the returned count and the table's row count must be positive. If
                    // several rows match, only Rows[0] is used.
                    if (v_RecordCount > 0)
                    {
                        if ((v_OutTable != null) && (v_OutTable.Rows.Count > 0))
                        {
                            DataRow v_Row = v_OutTable.Rows[0];

                            result = new CPartDefineSortEntity();
                            result.RowToObject(v_Row);
                        }
                        else 
                        {
                            result = null;
                        }
                    }
                    else 
                    {
                        result = null;
                    }
                }
            }
            catch (Exception exce)
            {
                result = null;
                m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", exce.Message, exce, ref AErrorObj);
                m_ErrorManager.WriteErrorLog(ref AErrorObj, m_IsOutputLog);
            }

            return result;
        }

        /// <summary>
        /// Returns the live child sorts of AParentSortID, or the root sorts when it is null or
        /// empty, ordered by m_minorIndex. It returns null, not an empty array, when there are no
        /// rows or an error occurs.
        /// </summary>
        public CPartDefineSortEntity[] GetList(String AParentSortID, ref IErrorMsg AErrorObj)
        {
            CPartDefineSortEntity[] result = null;
            String strSql = String.Empty;
            IDataParameter[] selectParameters = null;

            try
            {
                using (DataSvc)
                {
                    // Root sorts are rows whose m_parentsort_id is null or an empty string.
                    if ((AParentSortID == null) || (AParentSortID.Equals(String.Empty)))
                    {
                        // The correlated subquery adds m_children_count: t1 is the outer row
                        // itself (same sort ID and brand) and t2 is its children in the same
                        // brand. Rows with m_rec_state 1 are excluded on both sides. For example,
                        // a sort with three children, one at m_rec_state 1, gets m_children_count
                        // 2.
                        strSql = string.Format("select *,(select count(1) " + 
                                           " from T_Model_PartDefineSort as t1 INNER JOIN " + 
                                           " T_Model_PartDefineSort as t2 on (t1.m_sort_id = t2.m_parentsort_id)" + 
                                                                  " and ((t1.m_rec_state is null) or (t1.m_rec_state <> 1)) " + 
                                                                  " and ((t2.m_rec_state is null) or (t2.m_rec_state <> 1))" +
                                           " where (t1.m_sort_id = T_Model_PartDefineSort.m_sort_id) and (t1.m_brand_id = T_Model_PartDefineSort.m_brand_id) and (t2.m_brand_id = t1.m_brand_id)" +
                                           ") as m_children_count " +
                                           " from T_Model_PartDefineSort " +
                                           " where (m_brand_id = ?) " +
                                           " and ((m_parentsort_id is null) or (m_parentsort_id = ''))"+
                                           " and ((m_rec_state is null) or (m_rec_state <> 1))" +
                                           " order by m_minorIndex asc");

                        // The root query has a single ? for the brand; the child query below has
                        // two, brand then parent ID.
                        m_DataSvc.CreateDBParameters(1, out selectParameters);
                        selectParameters[0].Value = m_BrandID;
                    }
                    else
                    {
                        strSql = string.Format("select *,(select count(1) " +
                                           " from T_Model_PartDefineSort as t1 INNER JOIN " +
                                           " T_Model_PartDefineSort as t2 on (t1.m_sort_id = t2.m_parentsort_id)" + 
                                                                  " and ((t1.m_rec_state is null) or (t1.m_rec_state <> 1)) " + 
                                                                  " and ((t2.m_rec_state is null) or (t2.m_rec_state <> 1))" +
                                           " where (t1.m_sort_id = T_Model_PartDefineSort.m_sort_id) and (t1.m_brand_id = T_Model_PartDefineSort.m_brand_id) and (t2.m_brand_id = t1.m_brand_id)" +
                                           ") as m_children_count " +
                                           " from T_Model_PartDefineSort "+
                                           " where (m_brand_id = ?) " +
                                           " and (m_parentsort_id = ?)" +
                                           " and ((m_rec_state is null) or (m_rec_state <> 1))" +
                                           " order by m_minorIndex asc");

                        m_DataSvc.CreateDBParameters(2, out selectParameters);
                        selectParameters[0].Value = m_BrandID;
                        selectParameters[1].Value = AParentSortID;
                    }

                    DataTable dt = new DataTable();

                    // GetDataTable fills dt and returns the count tested below; selectParameters
                    // bind to the ? placeholders in order.
                    long count = m_DataSvc.GetDataTable(strSql, ref dt, ref AErrorObj, selectParameters);

                    if (count > 0)
                    {
                        if ((dt != null) && (dt.Rows.Count > 0))
                        {
                            DataRow drResult = null;
                            CPartDefineSortEntity temp = null;
                            // One entity per row, in the query's m_minorIndex order; each row also
                            // carries the m_children_count column.
                            result = new CPartDefineSortEntity[dt.Rows.Count];

                            for (int i = 0; i < dt.Rows.Count; i++)
                            {
                                drResult = dt.Rows[i];
                                temp = new CPartDefineSortEntity();
                                temp.RowToObject(drResult);
                                result[i] = temp;
                            }
                        }
                        else
                        {
                            result = null;
                        }
                    }
                    else
                    {
                        result = null;
                    }
                }
            }
            catch (Exception exce)
            {
                result = null;
                m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", exce.Message, exce, ref AErrorObj);
                m_ErrorManager.WriteErrorLog(ref AErrorObj, m_IsOutputLog);
            }

            return result;
        }

        /// <summary>
        /// These methods forward to the child manager unchanged. They open no transaction of their
        /// own and pass AErrorObj through, so the result and errors are whatever
        /// CPartDefineDBManager reports.
        /// </summary>
        public CPartDefineEntity[] GetPartDefineList(String ASortID, ref IErrorMsg AErrorObj)
        {
            return m_PartDefineServ.GetList(ASortID, ref AErrorObj);
        }

        public bool AddPartDefine(String ASortID, CPartDefineEntity APartDefine, ref IErrorMsg AErrorObj)
        {
            return m_PartDefineServ.Add(ASortID, APartDefine, ref AErrorObj);
        }

        public bool UpdatePartDefine(CPartDefineEntity APartDefine, ref IErrorMsg AErrorObj)
        {
            return m_PartDefineServ.Save(APartDefine, ref AErrorObj);
        }

        /// <summary>
        /// Removes one part definition. Remove above instead clears all part definition data of a
        /// sort through TradDeleteAllData.
        /// </summary>
        public bool RemovePartDefine(CPartDefineEntity APartDefine, ref IErrorMsg AErrorObj)
        {
            return m_PartDefineServ.Remove(APartDefine, ref AErrorObj);
        }
        #endregion
    }
}
