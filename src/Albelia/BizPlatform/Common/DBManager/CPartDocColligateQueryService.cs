/*
 * Serves queries over the part document table. Query unpacks a serialized parameter list and
 * LoadFromDB first back-fills the store code on rows that lack one. _MakeQueryCondition then turns
 * the recognized keys into a parameterized WHERE clause over the table joined to customer data,
 * and the resulting table is returned in serialized form. Each condition uses a positional "?"
 * placeholder, so the parameter array is built in exactly the order the conditions are appended.
 * Errors are not thrown to the caller; they go through the base class error handling and come back
 * in the system data buffer.
 */
using System;
using System.Collections.Generic;
using System.Text;
using quaveTia.Common;
using quaveTia.Common.Data;
using System.Data;

namespace Albelia.BizPlatform.Common.DBManager
{
    /// <summary>
    /// 部件单统一查询服务
    /// </summary>
    public class CPartDocColligateQueryService : CBaseDBManager, Albelia.BizPlatform.Common.Interfaces.IDesignBillColligateQueryService
    {
        #region 内嵌

        /// <summary>
        /// Keys looked up in the incoming parameter list. Each present key adds one filter in
        /// _MakeQueryCondition, and the Agent key text is also used directly as the column name.
        /// </summary>
        private struct SDesignBillQueryKey
        {
            /// <summary>
            /// 报价开始日期
            /// </summary>
            public const string Quote_BeginDate = "quote_begin_date";
            /// <summary>
            /// 报价结束日期
            /// </summary>
            public const string Quote_EndDate = "quote_end_date";
            /// <summary>
            /// 有效期开始日期
            /// </summary>
            public const string Usefullife_BeginDate = "usefullife_begin_date";
            /// <summary>
            /// 有效期结束日期
            /// </summary>
            public const string Usefullife_EndDate = "usefullife_end_date";
            /// <summary>
            /// 客户寸名称
            /// </summary>
            public const string CustomID = "custom_id";
            /// <summary>
            /// 设计单编号
            /// </summary>
            public const string Design_Bill = "design_bill";
            /// <summary>
            /// 报价编号
            /// </summary>
            public const string Quote_Bill = "quote_bill";
            /// <summary>
            /// 业务员
            /// </summary>
            public const string Agent = "agent ";
            /// <summary>
            /// 单据状态
            /// </summary>
            public const string Bill_Status = "bill_status";
            /// <summary>
            /// 销售门店
            /// </summary>
            public const string OrganCode = "organ_code";
        }

        #endregion

        /// <summary>
        /// Runs the store back-fill and then the select on the data service; the result is null if
        /// GetDataTable leaves the reference unset.
        /// </summary>
        private ExDataTable LoadFromDB(IDataParameterList AParams)
        {
            ExDataTable vResult = null;

            // The using block disposes the object obtained from DataSvc when the load finishes,
            // whether or not it throws.
            using (IDataAccess vSelfDataSvc = DataSvc)
            {
                // Runs before the select so rows with an empty store code are already stamped with
                // the requested store and match the store filter built below.
                _SetOrganCode(AParams);

                IDataParameter[] vQueryParams;
                string vExec = _MakeQueryCondition(AParams, out vQueryParams);
                DataSvc.GetDataTable(vExec, ref vResult, vQueryParams);
            }
            return vResult;
        }

        /// <summary>
        /// Builds the select text plus the matching parameter array. With an empty list or no
        /// recognized keys, the plain join is returned and AQueryParams stays null, which yields
        /// every row.
        /// </summary>
        private string _MakeQueryCondition(IDataParameterList AParams, out IDataParameter[] AQueryParams)
        {
            // The left join keeps part documents with no matching customer, whose name and phone
            // come back null; m_organ_name is always an empty placeholder column.
            string vResult = string.Format(@"select t1.*,'' as m_organ_name,t2.m_name as m_customer_name,t2.m_phone as m_customer_phone 
                    from {0} as t1 left join T_Customer as t2 on t1.m_customer_id = t2.m_customer_id ", PartDocumentFieldDefine.TableName);
            AQueryParams = null;
            if (AParams.Count > 0)
            {
                StringBuilder vConditionExp = new StringBuilder();
                List<IDataParameter> vList = new List<IDataParameter>();

                string vValue;
                // Equality filters come first, one per key present, each adding its parameter and
                // its "(column = ?)" term in step. For example, with only the store and customer
                // keys the clause becomes "(t1.m_organ_code = ?) and (t1.m_customer_id = ?)" and
                // the array holds those two parameters in that order.
                IExDataParameter vSelfParam = AParams.Find(SDesignBillQueryKey.Agent);
                if (vSelfParam != null)
                {
                    vList.Add(base.ConvertDBParameter(vSelfParam));
                    _TranQueryCondition(ref vConditionExp, "t1." + SDesignBillQueryKey.Agent);
                }

                vSelfParam = AParams.Find(SDesignBillQueryKey.OrganCode);
                if (vSelfParam != null)
                {
                    vList.Add(base.ConvertDBParameter(vSelfParam));
                    _TranQueryCondition(ref vConditionExp, "t1.m_organ_code");
                }

                vSelfParam = AParams.Find(SDesignBillQueryKey.Bill_Status);
                if (vSelfParam != null)
                {
                    vList.Add(base.ConvertDBParameter(vSelfParam));
                    _TranQueryCondition(ref vConditionExp, "t1.m_order_status");
                }

                vSelfParam = AParams.Find(SDesignBillQueryKey.CustomID);
                if (vSelfParam != null)
                {
                    vList.Add(base.ConvertDBParameter(vSelfParam));
                    _TranQueryCondition(ref vConditionExp, "t1.m_customer_id");
                }

                vSelfParam = AParams.Find(SDesignBillQueryKey.Design_Bill);
                if (vSelfParam != null)
                {
                    vList.Add(base.ConvertDBParameter(vSelfParam));
                    _TranQueryCondition(ref vConditionExp, "t1." + PartDocumentFieldDefine.DocumentID);
                }

                vSelfParam = AParams.Find(SDesignBillQueryKey.Quote_Bill);
                if (vSelfParam != null)
                {
                    vList.Add(base.ConvertDBParameter(vSelfParam));
                    _TranQueryCondition(ref vConditionExp, "t1.m_code");
                }

                // Date ranges cover whole days inclusively: the begin value gets " 00:00:00"
                // appended and the end value gets " 23:59:59", so a date D spans D 00:00:00 to D
                // 23:59:59. The end date is only read when a begin date is present; an end date
                // given alone is ignored.
                vSelfParam = AParams.Find(SDesignBillQueryKey.Quote_BeginDate);
                if (vSelfParam != null)
                {
                    vValue = ExConvert.ToString(vSelfParam.Value);
                    vValue = string.Format("{0} {1}", vValue, "00:00:00");
                    // The time suffix is written back into the caller's parameter object, so the
                    // list passed in is changed by this call.
                    vSelfParam.Value = vValue;
                    vList.Add(base.ConvertDBParameter(vSelfParam));
                    if (vConditionExp.Length > 0)
                    {
                        vConditionExp.Append(" and ");
                    }
                    vConditionExp.Append(string.Format("(t1.{0} >= ?)", "m_quote_date"));

                    vSelfParam = AParams.Find(SDesignBillQueryKey.Quote_EndDate);
                    if (vSelfParam != null)
                    {
                        vValue = ExConvert.ToString(vSelfParam.Value);
                        vValue = string.Format("{0} {1}", vValue, "23:59:59");
                        vSelfParam.Value = vValue;
                        vList.Add(base.ConvertDBParameter(vSelfParam));
                        if (vConditionExp.Length > 0)
                        {
                            vConditionExp.Append(" and ");
                        }
                        vConditionExp.Append(string.Format("(t1.{0} <= ?)", "m_quote_date"));
                    }
                }

                // Same inclusive whole-day range as the quote dates, applied to the validity date
                // column.
                vSelfParam = AParams.Find(SDesignBillQueryKey.Usefullife_BeginDate);
                if (vSelfParam != null)
                {
                    vValue = ExConvert.ToString(vSelfParam.Value);
                    vValue = string.Format("{0} {1}", vValue, "00:00:00");
                    vSelfParam.Value = vValue;
                    vList.Add(base.ConvertDBParameter(vSelfParam));
                    if (vConditionExp.Length > 0)
                    {
                        vConditionExp.Append(" and ");
                    }
                    vConditionExp.Append(string.Format("(t1.{0} >= ?)", "m_usefullife_date"));

                    vSelfParam = AParams.Find(SDesignBillQueryKey.Usefullife_EndDate);
                    if (vSelfParam != null)
                    {
                        vValue = ExConvert.ToString(vSelfParam.Value);
                        vValue = string.Format("{0} {1}", vValue, "23:59:59");
                        vSelfParam.Value = vValue;
                        vList.Add(base.ConvertDBParameter(vSelfParam));
                        if (vConditionExp.Length > 0)
                        {
                            vConditionExp.Append(" and ");
                        }
                        vConditionExp.Append(string.Format("(t1.{0} <= ?)", "m_usefullife_date"));
                    }
                }

                // Parameters are attached only when a WHERE clause exists, keeping placeholders
                // and values matched one to one.
                if (vConditionExp.Length > 0)
                {
                    vResult = string.Format("{0} where {1}", vResult, vConditionExp.ToString());
                    AQueryParams = vList.ToArray();
                }
            }
            return vResult;
        }

        /// <summary>
        /// Appends one equality term, joining it with " and " when earlier terms exist; its value
        /// is supplied positionally, not by name.
        /// </summary>
        private void _TranQueryCondition(ref StringBuilder AConditionExp, string AFieldName)
        {
            if (AConditionExp.Length > 0)
            {
                AConditionExp.Append(" and ");
            }
            AConditionExp.Append(string.Format("({0} = ?)", AFieldName));
        }

        /// <summary>
        /// When a store code is requested, writes it into m_organ_code on every part document row
        /// whose code is empty or null, so those rows then match that store's filter. Without the
        /// key, nothing is updated.
        /// </summary>
        private void _SetOrganCode(IDataParameterList AParams)
        {
            IExDataParameter vParam = AParams.Find(SDesignBillQueryKey.OrganCode);
            if (vParam != null)
            {
                string vCondition = string.Format("{0} = '' or {0} is null", "m_organ_code");
                IDataParameter[] vInParams = null;
                IDataParameter[] vParams = null;
                IDataParameter vParam2 = null;
                // Only one parameter is created, holding the new column value; the condition has
                // no placeholders, so the input array stays null.
                DataSvc.CreateDBParameters(1, out vParams);

                vParam2 = vParams[0];
                vParam2.ParameterName = "m_organ_code";
                vParam2.DbType = DbType.String;
                vParam2.Value = vParam.Value;

                DataSvc.Update(PartDocumentFieldDefine.TableName, vCondition, vParams, vInParams);
            }
        }

        #region IColligateQueryService 成员

        /// <summary>
        /// 查询部件
        /// </summary>
        /// <param name="AParams"></param>
        /// <param name="ASysData"></param>
        /// <returns></returns>
        public byte[] Query(byte[] AParams, ref byte[] ASysData)
        {
            // Stays null on any failure or when no table was loaded.
            byte[] vResult = null;
            IErrorMsg vErrorMsg = GetErrorObj(ref m_ErrorObj);
            // Pairs with EndTransactSystemData in the finally block, so ASysData is always
            // replaced and carries any error recorded by ErrorTransact.
            BeginTransactSystemData(ASysData);
            try
            {
                using (IDataAccess vSelfDataAsscess = DataSvc)
                {
                    // Deserializes the byte buffer into a parameter list that drives both the
                    // store back-fill and the filters.
                    IDataParameterList vSelfParams = CDataParameterList.SetData(AParams);
                    ExDataTable vResultTable = LoadFromDB(vSelfParams);
                    if (vResultTable != null)
                    {
                        // The table's serialized form is what goes back to the caller.
                        vResult = vResultTable.Vdata;
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are recorded in the error object rather than rethrown, so callers
                // learn of a failure through ASysData and a null result.
                ErrorTransact(ex, ref vErrorMsg);
            }
            finally
            {
                ASysData = EndTransactSystemData(vErrorMsg);
            }

            return vResult;
        }

        #endregion
    }
}
