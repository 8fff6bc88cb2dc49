/*
 * Builds and stores quote bills from a part document: a main quote row, then per-area detail rows
 * or per-area totals, then the bill's overall total. The public Create methods wrap
 * _CreateQuotePriceBill or _CreateAreaQuotePriceBill in system-data handling. Those load the
 * document, update the existing quote or insert a new one, and then walk the document's areas.
 * Part rows are loaded once into m_DesigBillDetail, which FindRootPart and the detail builders
 * share, and a finally block empties it after each run. Area and group money counts each root part
 * once, found by following parent links.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlTypes;
using quaveTia.Common;
using quaveTia.Common.Data;
using Albelia.BizPlatform.Common.Interfaces;
using Albelia.BizPlatform.Common;

namespace Albelia.BizPlatform.Common.DBManager
{
    /// <summary>
    /// 工程报价单领域控制器
    /// </summary>
    public class CQuotePriceDBManager : CBaseDBManager, IQuotePriceBillService, IService
    {
        #region 声明变量
        /// <summary>
        /// Holds a part document manager, created on first use by GetPartDocSvc.
        /// </summary>
        private CPartDocDBManager m_PartDocSvc = null;//工程报价单服务
        /// <summary>
        /// Reused staging table for quote detail rows. GetDetailTableSchema builds its columns once
        /// and clears its rows on each later call, so every caller gets the same instance, emptied.
        /// Rows only sit here until InsertDetailRow writes them.
        /// </summary>
        private ExDataTable m_DetailTable = null; //报价单明细结构
        /// <summary>
        /// Reused staging table for per-area money rows bound for T_AreaQuotePrice.
        /// GetAreaDetailTableSchema builds it once and, unlike the detail table, does not clear it
        /// between calls.
        /// </summary>
        private ExDataTable m_AreaDetailTable = null;//分区对应金额结构
        /// <summary>
        /// Cache of the document's quote-priced T_Part rows. GetDesigBill fills it only when it is
        /// null or empty, and FindRootPart reads it directly. ClearDesigBill empties it after each
        /// quote run so that the next run reloads it.
        /// </summary>
        private ExDataTable m_DesigBillDetail = null;//工程设计单明细
        #endregion    

        #region 构造函数

        /// <summary>
        /// 构造函数
        /// </summary>
        public CQuotePriceDBManager()
            : base()
        {}

        #endregion

       
        #region 创建报价单

        /// <summary>
        /// 获取创建报价单的主表结构
        /// </summary>
        /// <returns>主表结构</returns>
        private ExDataTable GetMainTableSchema()
        {
            #region 过程

            //获取结构
            ExDataTable mTable = new ExDataTable();
            // A new table is built on every call rather than cached, because
            // _GetUpdateQuotePriceBillFields removes three columns from it. A shared instance
            // would lose those columns for the insert path as well.
            mTable.Columns.Add(NewQuoteBillFieldDefine.RID, typeof(Int64));
            mTable.Columns.Add(NewQuoteBillFieldDefine.ProjectID, typeof(string));
            mTable.Columns.Add(NewQuoteBillFieldDefine.OrganCode, typeof(string));
            mTable.Columns.Add(NewQuoteBillFieldDefine.DesignBillID, typeof(string));
            mTable.Columns.Add(NewQuoteBillFieldDefine.QuotebillID, typeof(string));
            mTable.Columns.Add(NewQuoteBillFieldDefine.Code, typeof(string));
            mTable.Columns.Add(NewQuoteBillFieldDefine.Name, typeof(string));
            mTable.Columns.Add(NewQuoteBillFieldDefine.CustomerID, typeof(string));
            mTable.Columns.Add(NewQuoteBillFieldDefine.CustomerName, typeof(string));
            mTable.Columns.Add(NewQuoteBillFieldDefine.Linkman, typeof(string));
            mTable.Columns.Add(NewQuoteBillFieldDefine.CustomerPhone, typeof(string));
            mTable.Columns.Add(NewQuoteBillFieldDefine.CustomerMobile, typeof(string));
            mTable.Columns.Add(NewQuoteBillFieldDefine.CustomerFax, typeof(string));
            mTable.Columns.Add(NewQuoteBillFieldDefine.CustomerEmail, typeof(string));
            mTable.Columns.Add(NewQuoteBillFieldDefine.CustomerAddress, typeof(string));
            mTable.Columns.Add(NewQuoteBillFieldDefine.Undertaker, typeof(string));
            mTable.Columns.Add(NewQuoteBillFieldDefine.UndertakerPhone, typeof(string));
            mTable.Columns.Add(NewQuoteBillFieldDefine.UndertakerMobilePhone, typeof(string));
            mTable.Columns.Add(NewQuoteBillFieldDefine.UndertakerFax, typeof(string));
            mTable.Columns.Add(NewQuoteBillFieldDefine.UndertakerEmail, typeof(string));
            // The three money columns are Decimal and take the source row's values unchanged.
            // After the details are built, _SaveQuoteSumMoney overwrites SumMoney in the stored
            // quote.
            mTable.Columns.Add(NewQuoteBillFieldDefine.SumMoney, typeof(Decimal));
            mTable.Columns.Add(NewQuoteBillFieldDefine.DiscountMoney, typeof(Decimal));
            mTable.Columns.Add(NewQuoteBillFieldDefine.ActualMoney, typeof(Decimal));
            mTable.Columns.Add(NewQuoteBillFieldDefine.ShipmentAddress, typeof(string));
            // On insert both dates are set from the clock; on update they are copied from the
            // source row's m_quote_date and m_usefullife_date.
            mTable.Columns.Add(NewQuoteBillFieldDefine.QuotePriceDate, typeof(DateTime));
            mTable.Columns.Add(NewQuoteBillFieldDefine.UsefullifeDate, typeof(DateTime));
            mTable.Columns.Add(NewQuoteBillFieldDefine.Remark, typeof(string));

            return mTable;

            #endregion
        }

        /// <summary>
        /// 获取创建明细结构
        /// </summary>
        /// <returns>明细结构</returns>
        private ExDataTable GetDetailTableSchema()
        {
            #region
            // The first call builds the columns. Later calls keep the columns and only clear the
            // rows, so a caller still holding the table from an earlier call sees it emptied.
            if (m_DetailTable == null)
            {
                m_DetailTable = new ExDataTable();

                m_DetailTable.Columns.Add(TQuotePriceBillDetail.RID, typeof(Int64));
                m_DetailTable.Columns.Add(TQuotePriceBillDetail.OrganCode, typeof(string));
                m_DetailTable.Columns.Add(TQuotePriceBillDetail.QuoteBillID, typeof(string));
                m_DetailTable.Columns.Add(TQuotePriceBillDetail.AreaID, typeof(string));
                m_DetailTable.Columns.Add(TQuotePriceBillDetail.AreaName, typeof(string));
                m_DetailTable.Columns.Add(TQuotePriceBillDetail.QuoteSort, typeof(string));
                m_DetailTable.Columns.Add(TQuotePriceBillDetail.Code, typeof(string));
                m_DetailTable.Columns.Add(TQuotePriceBillDetail.Name, typeof(string));
                m_DetailTable.Columns.Add(TQuotePriceBillDetail.Sizespec, typeof(string));
                m_DetailTable.Columns.Add(TQuotePriceBillDetail.ColorCode, typeof(string));
                m_DetailTable.Columns.Add(TQuotePriceBillDetail.TotalAmount, typeof(Decimal));
                m_DetailTable.Columns.Add(TQuotePriceBillDetail.Amount, typeof(Decimal));
                m_DetailTable.Columns.Add(TQuotePriceBillDetail.Unit, typeof(string));
                m_DetailTable.Columns.Add(TQuotePriceBillDetail.ProcessMode, typeof(string));
                m_DetailTable.Columns.Add(TQuotePriceBillDetail.Price, typeof(Decimal));
                m_DetailTable.Columns.Add(TQuotePriceBillDetail.Money, typeof(Decimal));
                m_DetailTable.Columns.Add(TQuotePriceBillDetail.Remark, typeof(string));
            }
            else
            {
                // Clear removes the rows but keeps the schema. By this point the rows have already
                // been inserted into the database by InsertDetailRow.
                m_DetailTable.Clear();
            }

            return m_DetailTable;
            #endregion
        }

        /// <summary>
        /// 获取创建报价单分区对应金额结构
        /// </summary>
        /// <returns>分区对应金额结构</returns>
        private ExDataTable GetAreaDetailTableSchema()
        {
            #region
            // Column names here are the raw T_AreaQuotePrice names. Rows added by StatBillDetail
            // stay in this table across calls, because this method never clears it.
            if (m_AreaDetailTable == null)
            {
                m_AreaDetailTable = new ExDataTable();

                m_AreaDetailTable.Columns.Add("m_rid", typeof(Int64));
                m_AreaDetailTable.Columns.Add("m_organ_code", typeof(string));
                m_AreaDetailTable.Columns.Add("m_quotebill_id", typeof(string));
                m_AreaDetailTable.Columns.Add("m_area_id", typeof(string));
                m_AreaDetailTable.Columns.Add("m_area_name", typeof(string));
                m_AreaDetailTable.Columns.Add("m_money", typeof(Decimal));
            }

            return m_AreaDetailTable;
            #endregion
        }

        #endregion

        #region 获取工程报价单领域控制器
        /// <summary>
        /// 获取工程设计单领域控制器
        /// </summary>
        /// <returns>工程设计单领域控制器</returns>
        private CPartDocDBManager GetPartDocSvc()
        {
            // Created on first use and given this manager's m_SysConfigRole and DataSvc, so
            // part-document queries run with the same configuration and data service.
            if (m_PartDocSvc == null)
            {
                m_PartDocSvc = new CPartDocDBManager();
                m_PartDocSvc.InitService(this.m_SysConfigRole, this.DataSvc);
            }
            return m_PartDocSvc;
        }
        #endregion

        #region 创建报价单内部接口
        /// <summary>
        /// 根据客户编码获取客户数据
        /// </summary>
        /// <param name="ACustomerID">客户编码</param>
        /// <returns>客户数据表</returns>
        DataTable GetCustomerTable(string ACustomerID)
        {
            #region 过程
            // The ? placeholder is filled from mParams[0], so the customer ID is passed as a
            // parameter rather than formatted into the condition. Whatever Select produced is
            // returned as is; callers check for null and for zero rows.
            string mSQLCondition = string.Format("{0} = ?", "m_customer_id");
            DataTable mTable = null;
            IDataParameter[] mParams = null;
            this.DataSvc.CreateDBParameters(1, out mParams);
            mParams[0].Value = ACustomerID;
            this.DataSvc.Select("T_Customer", "*", mSQLCondition, out mTable, mParams);
            return mTable;
            #endregion
        }

        /// <summary>
        /// 获取报价单字段值
        /// </summary>
        /// <param name="AOrganCode">机构编码</param>
        /// <param name="ASourceRow">主表数据源</param>
        /// <param name="AQuoteBillID">报价单ID</param>
        /// <param name="AQuoteBillCode">报价单编码</param>
        /// <returns>数据库参数集合</returns>
        IDataParameter[] GetNewQuotePriceBillFields(string AOrganCode, DataRow ASourceRow, out string AQuoteBillID, out string AQuoteBillCode)
        {
            #region 过程
            // Out values must be assigned before the method returns. They are filled with the real
            // ID and code once the two sequences have been drawn.
            AQuoteBillID =
            AQuoteBillCode = string.Empty;

            IDataParameter[] mRestult = null;

            //获取结构
            ExDataTable mTable = GetMainTableSchema();
            // One row is built against the full main schema, and its values become the insert
            // field list at the end.
            DataRow mRow = mTable.NewRow();

            string mOrganCode = string.Empty;
            // The two branches read different source columns: a part-document row
            // (PartDocumentFieldDefine) when AOrganCode is empty, and a row with TOrderFieldDefine
            // columns otherwise.
            if (string.IsNullOrEmpty(AOrganCode))
            {
                // With no organ code, the project ID serves as the ID prefix and the OrganCode
                // column is left to the table's default, empty. The design bill ID is then taken
                // from the part document's own ID.
                mOrganCode = ASourceRow[PartDocumentFieldDefine.ProjectID].ToString();
                mRow[NewQuoteBillFieldDefine.DesignBillID] = ASourceRow[PartDocumentFieldDefine.DocumentID].ToString();//报价单id = 工程设计单id
                mRow[NewQuoteBillFieldDefine.ProjectID] = ASourceRow[PartDocumentFieldDefine.ProjectID];
            }
            else
            {
                mOrganCode = AOrganCode;
                // The OrganCode column is copied from the source row's m_organ_code, not from
                // AOrganCode, although AOrganCode still prefixes the quote ID.
                mRow[NewQuoteBillFieldDefine.OrganCode] = ASourceRow["m_organ_code"];
                mRow[NewQuoteBillFieldDefine.DesignBillID] = ASourceRow[TOrderFieldDefine.DesignBillID];//报价单id = 工程设计单id             
            }

            // DBNull.ToString() gives an empty string, so a missing customer ID is stored and
            // looked up as "".
            string mCustomerId = ASourceRow["m_customer_id"].ToString();

            //首先获取客户的信息
            DataTable mCustomer = GetCustomerTable(mCustomerId);
            DataRow mCustomerRow = null;
            // Only the first matching customer row is used. With no match, the customer name and
            // contact columns are left unset in the row.
            if (mCustomer != null && mCustomer.Rows.Count > 0)
            {
                mCustomerRow = mCustomer.Rows[0];
            }

            // Two separate sequences are drawn, one for the quote ID and one for the display code.
            // Each sequence is requested once for every quote built here.
            string mSeqID = this.DataSvc.MakeSequence(MILETECSequenceDefine.NewQuotePriceBillID, "", 3, DBFieldDataType.Int);
            string mSeqCode = this.DataSvc.MakeSequence(MILETECSequenceDefine.QuotePriceBillCode, "", 3, DBFieldDataType.Int);
            // The code is "Q", then today's date as yyyyMMdd, a hyphen and the code sequence. For
            // a sequence value S it reads Q<yyyyMMdd>-S.
            mSeqCode = string.Format("{0}{1}-{2}", "Q", DateTime.Now.ToString("yyyyMMdd"), mSeqCode);

            // The ID is the prefix chosen above followed by the ID sequence. For example, prefix
            // "P01" and sequence "12" give "P0112". With no organ code the prefix is the project
            // ID.
            AQuoteBillID = mOrganCode + mSeqID;
            AQuoteBillCode = mSeqCode;

            // This RID belongs only to the temporary table. _AddQuoteBill reads the stored row's
            // identity separately after the insert.
            mRow[NewQuoteBillFieldDefine.RID] = mTable.GetNewID(NewQuoteBillFieldDefine.RID);
            mRow[NewQuoteBillFieldDefine.QuotebillID] = AQuoteBillID;//编码                  
            mRow[NewQuoteBillFieldDefine.Code] = ASourceRow["m_code"];//编码                  
            mRow[NewQuoteBillFieldDefine.Name] = ASourceRow["m_name"];//工程名称
            mRow[NewQuoteBillFieldDefine.CustomerID] = mCustomerId;//客户ID
            if (mCustomerRow != null)
                mRow[NewQuoteBillFieldDefine.CustomerName] = mCustomerRow["m_name"];//客户名称
            if (mCustomerRow != null)
                mRow[NewQuoteBillFieldDefine.Linkman] = mCustomerRow["m_linkman"];//甲方联系人
            if (mCustomerRow != null)
                mRow[NewQuoteBillFieldDefine.CustomerPhone] = mCustomerRow["m_phone"];//客户联系电话
            if (mCustomerRow != null)
                mRow[NewQuoteBillFieldDefine.CustomerMobile] = mCustomerRow["m_mobile"];//客户手机
            if (mCustomerRow != null)
                mRow[NewQuoteBillFieldDefine.CustomerFax] = mCustomerRow["m_fax"];//客户传真
            if (mCustomerRow != null)
                mRow[NewQuoteBillFieldDefine.CustomerEmail] = mCustomerRow["m_email"];//客户邮箱
            if (mCustomerRow != null)
                mRow[NewQuoteBillFieldDefine.CustomerAddress] = mCustomerRow["m_address"];//客户联系地址
            // The Undertaker fields come from the source row's own contact columns, while the
            // Customer fields come from T_Customer.
            mRow[NewQuoteBillFieldDefine.Undertaker] = ASourceRow["m_undertaker"];//客户负责人
            mRow[NewQuoteBillFieldDefine.UndertakerPhone] = ASourceRow["m_phone"];//电话
            mRow[NewQuoteBillFieldDefine.UndertakerMobilePhone] = ASourceRow["m_mobile_phone"];//手机
            mRow[NewQuoteBillFieldDefine.UndertakerFax] = ASourceRow["m_fax"];//传真
            mRow[NewQuoteBillFieldDefine.UndertakerEmail] = ASourceRow["m_email"];//邮箱
            mRow[NewQuoteBillFieldDefine.SumMoney] = ASourceRow["m_sum_money"];//总金额
            mRow[NewQuoteBillFieldDefine.DiscountMoney] = ASourceRow["m_discount_money"];//优惠金额
            mRow[NewQuoteBillFieldDefine.ActualMoney] = ASourceRow["m_actual_money"];//实际金额
            mRow[NewQuoteBillFieldDefine.ShipmentAddress] = ASourceRow["m_shipment_address"];//客户联系地址
            // The clock is read once so that the quote date and the expiry share the same instant.
            DateTime mToday = DateTime.Now;
            mRow[NewQuoteBillFieldDefine.QuotePriceDate] = mToday;//报价日期
            // Expiry is one calendar month later. AddMonths clamps to the last day of the target
            // month, so a quote made on the 31st, followed by a 30-day month, expires on the 30th.
            mRow[NewQuoteBillFieldDefine.UsefullifeDate] = mToday.AddMonths(1);//过期日期
            mRow[NewQuoteBillFieldDefine.Remark] = ASourceRow["m_remark"];//备注

            // The row is added and then AcceptChanges is called, which leaves it Unchanged before
            // GetInsertFields turns its values into parameters.
            mTable.Rows.Add(mRow);
            mRow.AcceptChanges();

            // Nothing is written here; the result is the field list for the quote table, and
            // _AddQuoteBill performs the insert.
            mRestult = this.DataSvc.GetInsertFields(NewQuoteBillFieldDefine.TableName, mRow);
            return mRestult;
            #endregion
        }

        /// <summary>
        /// 获取报价单字段值(不修改客户编码)
        /// </summary>
        /// <param name="AOrganCode">机构编码</param>
        /// <param name="ASourceRow">主表数据源</param>
        /// <returns>数据库参数集合</returns>
        IDataParameter[] _GetUpdateQuotePriceBillFields(string AOrganCode, DataRow ASourceRow)
        {
            #region 过程

            IDataParameter[] mRestult = null;

            //获取结构
            ExDataTable mTable = GetMainTableSchema();
            // Dropping these three columns keeps them out of the generated field list. An update
            // built from this list therefore cannot change the quote's organ code, design bill ID
            // or quote ID.
            mTable.Columns.Remove(NewQuoteBillFieldDefine.OrganCode);
            mTable.Columns.Remove(NewQuoteBillFieldDefine.DesignBillID);
            mTable.Columns.Remove(NewQuoteBillFieldDefine.QuotebillID);

            DataRow mRow = mTable.NewRow();
            // The customer is read again from T_Customer on each update. With no matching row, the
            // customer name and contact columns are left unset.
            string mCustomerId = ASourceRow["m_customer_id"].ToString();
            //首先获取客户的信息
            DataTable mCustomer = GetCustomerTable(mCustomerId);
            DataRow mCustomerRow = null;
            if (mCustomer != null && mCustomer.Rows.Count > 0)
            {
                mCustomerRow = mCustomer.Rows[0];
            }

            mRow[NewQuoteBillFieldDefine.Name] = ASourceRow["m_name"];//工程名称
            mRow[NewQuoteBillFieldDefine.CustomerID] = mCustomerId;//客户ID
            if (mCustomerRow != null)
                mRow[NewQuoteBillFieldDefine.CustomerName] = mCustomerRow["m_name"];//客户名称
            if (mCustomerRow != null)
                mRow[NewQuoteBillFieldDefine.Linkman] = mCustomerRow["m_linkman"];//甲方联系人
            if (mCustomerRow != null)
                mRow[NewQuoteBillFieldDefine.CustomerPhone] = mCustomerRow["m_phone"];//客户联系电话
            if (mCustomerRow != null)
                mRow[NewQuoteBillFieldDefine.CustomerMobile] = mCustomerRow["m_mobile"];//客户手机
            if (mCustomerRow != null)
                mRow[NewQuoteBillFieldDefine.CustomerFax] = mCustomerRow["m_fax"];//客户传真
            if (mCustomerRow != null)
                mRow[NewQuoteBillFieldDefine.CustomerEmail] = mCustomerRow["m_email"];//客户邮箱
            if (mCustomerRow != null)
                mRow[NewQuoteBillFieldDefine.CustomerAddress] = mCustomerRow["m_address"];//客户联系地址

            mRow[NewQuoteBillFieldDefine.Code] = ASourceRow["m_code"];//编码                  
            mRow[NewQuoteBillFieldDefine.Undertaker] = ASourceRow["m_undertaker"];//负责人
            mRow[NewQuoteBillFieldDefine.UndertakerPhone] = ASourceRow["m_phone"];//电话
            mRow[NewQuoteBillFieldDefine.UndertakerMobilePhone] = ASourceRow["m_mobile_phone"];//手机
            mRow[NewQuoteBillFieldDefine.UndertakerFax] = ASourceRow["m_fax"];//传真
            mRow[NewQuoteBillFieldDefine.UndertakerEmail] = ASourceRow["m_email"];//邮箱
            mRow[NewQuoteBillFieldDefine.SumMoney] = ASourceRow["m_sum_money"];//总金额
            mRow[NewQuoteBillFieldDefine.DiscountMoney] = ASourceRow["m_discount_money"];//优惠金额
            mRow[NewQuoteBillFieldDefine.ActualMoney] = ASourceRow["m_actual_money"];//实际金额
            mRow[NewQuoteBillFieldDefine.ShipmentAddress] = ASourceRow["m_shipment_address"];//客户联系地址
            // Unlike the insert path, the quote and expiry dates are taken from the source row.
            // The DataRow indexer throws ArgumentException if the row lacks m_quote_date or
            // m_usefullife_date.
            mRow[NewQuoteBillFieldDefine.QuotePriceDate] = ASourceRow["m_quote_date"];//报价日期
            mRow[NewQuoteBillFieldDefine.UsefullifeDate] = ASourceRow["m_usefullife_date"];//到期日期
            mRow[NewQuoteBillFieldDefine.Remark] = ASourceRow["m_remark"];//备注

            mTable.Rows.Add(mRow);
            mRow.AcceptChanges();

            // The insert-field builder is reused here. UpdateQuoteBill and _SaveQuoteBill pass its
            // result to DataSvc.Update as the column values.
            mRestult = this.DataSvc.GetInsertFields(NewQuoteBillFieldDefine.TableName, mRow);
            return mRestult;
            #endregion
        }

        /// <summary>
        /// 判断是否存在报价单
        /// </summary>        
        /// <param name="AOrganCode">机构编码</param>
        /// <param name="ADesignBillID">工程设计单ID</param>
        /// <param name="AQuoteBill">输出新单据编码信息</param>        
        /// <returns>存在返回true</returns>
        bool IsExistQuoteBill(string AOrganCode, string ADesignBillID, out SQuoteBill AQuoteBill)
        {
            #region 过程
            bool mResult = false;
            // AQuoteBill always starts with the keys passed in, so callers get OrganCode and
            // DesignBillID even when no quote exists and the method returns false.
            AQuoteBill = new SQuoteBill();
            AQuoteBill.OrganCode = AOrganCode;
            AQuoteBill.DesignBillID = ADesignBillID;

            //加载数据                                                                                                
            string mSQLCondition = string.Empty;
            IDataParameter[] mParams = null;
            // With an empty organ code the lookup matches on design bill ID alone; otherwise both
            // the organ code and the design bill ID must match.
            if (string.IsNullOrEmpty(AOrganCode))
            {
                mSQLCondition = string.Format("{0} = ?", NewQuoteBillFieldDefine.DesignBillID);
                this.DataSvc.CreateDBParameters(1, out mParams);
                mParams[0].Value = ADesignBillID;
            }
            else
            {
                mSQLCondition = string.Format("({0} = ?) and ({1} = ?)", NewQuoteBillFieldDefine.OrganCode, NewQuoteBillFieldDefine.DesignBillID);
                this.DataSvc.CreateDBParameters(2, out mParams);
                mParams[0].Value = AOrganCode;
                mParams[1].Value = ADesignBillID;
            }

            DataTable mTable = null;
            // Only RID, code and quote ID are read back; they fill the remaining SQuoteBill fields
            // that the update, delete and total steps use.
            string mSQLFields = string.Format("{0},{1},{2} ",
                NewQuoteBillFieldDefine.RID,
                NewQuoteBillFieldDefine.Code,
                NewQuoteBillFieldDefine.QuotebillID);
            //采用 Select 对象来加载数据
            if (this.DataSvc.Select(NewQuoteBillFieldDefine.TableName, mSQLFields, mSQLCondition, out mTable, mParams) > 0 && mTable != null && mTable.Rows.Count > 0)
            {
                // True requires Select to report more than zero, a non-null table and at least one
                // row. When several quotes match, only the first row is used.
                mResult = true;
                DataRow mRow = mTable.Rows[0];
                AQuoteBill.OrganCode = AOrganCode;
                AQuoteBill.RID = ExConvert.ToInt64(mRow[NewQuoteBillFieldDefine.RID]);
                AQuoteBill.DesignBillID = ADesignBillID;
                AQuoteBill.QuoteBillID = mRow[NewQuoteBillFieldDefine.QuotebillID].ToString();
                AQuoteBill.QuoteBillCode = mRow[NewQuoteBillFieldDefine.Code].ToString();
            }
            return mResult;
            #endregion
        }

        /// <summary>
        /// 更新单据
        /// </summary>
        /// <param name="AOrganCode">机构编码</param>
        /// <param name="ATable">工程设计单</param>
        /// <returns>成功返回true</returns>
        public bool UpdateQuoteBill(string AOrganCode, ExDataTable ATable, string ADocID)
        {
            #region 过程
            bool mResult = false;

            // A null or empty table counts as success, and nothing is written.
            if (ATable != null && ATable.Rows.Count > 0)
            {
                using (IDataAccess mDB = this.DataSvc)
                {
                    //获取数据单据行
                    DataRow mRow = ATable.Rows[0];
                    IDataParameter[] mDbParams = null;
                    IDataParameter[] mConditoinParams = null;

                    // The quote is matched by AOrganCode and ADocID, and only the first row of
                    // ATable supplies the values.
                    string mSQLCondition = string.Format("({0} = ?) and ({1} = ?)", NewQuoteBillFieldDefine.OrganCode, NewQuoteBillFieldDefine.DesignBillID);
                    this.DataSvc.CreateDBParameters(2, out mConditoinParams);
                    mConditoinParams[0].Value = AOrganCode;
                    mConditoinParams[1].Value = ADocID;

                    // The values come from the update-field builder, so the quote keeps its
                    // organ code, design bill ID, quote ID and RID, and the dates come from the row.
                    string mBillCode = string.Empty;
                    string mBillID = string.Empty;

                    //设置字段值
                    mDbParams = _GetUpdateQuotePriceBillFields(AOrganCode, mRow);

                    //保存                                    
                    mResult = this.DataSvc.Update(NewQuoteBillFieldDefine.TableName, mSQLCondition, mDbParams, mConditoinParams) > 0;
                }
            }
            else
            {
                // Empty input is treated as nothing to do, not as failure.
                mResult = true;
            }
            return mResult;
            #endregion
        }

        /// <summary>
        /// 保存报价单新建和更新
        /// </summary>
        /// <param name="AOrganCode">机构编码</param>
        /// <param name="ATable">数据表集合</param>
        /// <param name="AErrorObj">错误信息变量</param>
        /// <returns>成功返回true</returns>
        internal bool _SaveQuoteBill(string AOrganCode, ExDataTable ATable, ref IErrorMsg AErrorObj)
        {
            #region 过程
            bool mResult = false;
            IErrorMsg mErrorObj = AErrorObj;
            try
            {
                // An empty table returns true without touching the database. Only the first row of
                // a non-empty table is used.
                if (ATable.Rows.Count > 0)
                {
                    using (IDataAccess mDB = this.DataSvc)
                    {
                        IDataParameter[] mColParams = null;
                        IDataParameter[] mDbParams = null;
                        string mSQLCondition = string.Empty;

                        //Update
                        mSQLCondition = string.Format("({0} = ?) and ({1} = ?)", NewQuoteBillFieldDefine.OrganCode, NewQuoteBillFieldDefine.DesignBillID);
                        // The quote is matched by organ code plus design bill ID, the same keys
                        // that _SaveQuoteSumMoney uses later for the total.
                        DataRow mRow = ATable.Rows[0];

                        mColParams = _GetUpdateQuotePriceBillFields(AOrganCode, mRow);

                        this.DataSvc.CreateDBParameters(2, out mDbParams);
                        mDbParams[0].Value = AOrganCode;
                        // As on insert, the design bill ID is the part document's own ID when
                        // AOrganCode is empty, else the row's TOrderFieldDefine column.
                        mDbParams[1].Value = string.IsNullOrEmpty(AOrganCode) ? mRow[PartDocumentFieldDefine.DocumentID] : mRow[TOrderFieldDefine.DesignBillID];
                        // Succeeds only when at least one quote row was updated.
                        mResult = this.DataSvc.Update(NewQuoteBillFieldDefine.TableName, mSQLCondition, mColParams, mDbParams) > 0;

                    }
                }
                else
                {
                    mResult = true;
                }
            }
            catch (Exception E)
            {
                mResult = false;
                // Any exception becomes a false result, with the message handed to the error
                // manager. Callers learn of failure from the return value rather than from an
                // exception.
                m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", E.Message, E, ref mErrorObj);
            }

            return mResult;
            #endregion
        }

        /// <summary>
        /// 增加报价单
        /// </summary>
        /// <param name="AOrganCode">机构编码</param>
        /// <param name="ATable">数据表结构</param>
        /// <param name="ANewIDTable">返回生产新单号</param>
        /// <param name="AErrorObj">错误对象信息</param>
        /// <returns>成功返回true</returns>
        internal bool _AddQuoteBill(string AOrganCode, ExDataTable ATable, out ExDataTable ANewIDTable, ref SQuoteBill AQuoteBill, ref IErrorMsg AErrorObj)
        {
            #region 过程 
            bool mResult = false;
            IErrorMsg mErrorObj = AErrorObj;
            // The new-ID table is created before the try block, so the out parameter is set even
            // when an exception is caught.
            ANewIDTable = GetNewIDSchema(NewQuoteBillFieldDefine.TableName);

            try
            {
                if (ATable.Rows.Count > 0)
                {
                    using (IDataAccess mDB = this.DataSvc)
                    {
                        IDataParameter[] mDbParams = null;
                        string mBillID = string.Empty;
                        string mBillCode = string.Empty;


                        // Each source row becomes its own quote. A failed insert stops the loop,
                        // and the method returns false.
                        foreach (DataRow mRow in ATable.Rows)
                        {
                            mDbParams = GetNewQuotePriceBillFields(AOrganCode, mRow, out mBillID, out mBillCode);
                            //保存                                    
                            mResult = this.DataSvc.Insert(NewQuoteBillFieldDefine.TableName, mDbParams) > 0;

                            if (!mResult)
                            {
                                break;
                            }

                            // The identity is read straight after the insert, so LastRecord refers
                            // to the row that was just written.
                            long mIdentity = this.DataSvc.GetIdentity(EDatabaseName.Business, NewQuoteBillFieldDefine.TableName, Identity_Scope.LastRecord);

                            //生成新ID
                            DataRow mNewRow = ANewIDTable.NewRow();
                            // Each new-ID row maps the caller's temporary RID (m_OldRID) to the
                            // stored identity (m_NewRID) and to the generated quote ID (m_ID).
                            mNewRow["m_OldRID"] = mRow[NewQuoteBillFieldDefine.RID];
                            mNewRow["m_NewRID"] = mIdentity;
                            mNewRow["m_ID"] = mBillID;
                            ANewIDTable.Rows.Add(mNewRow);
                            mNewRow.AcceptChanges();

                            // AQuoteBill is overwritten for every row, so with several source rows
                            // it ends up describing the last quote inserted.
                            AQuoteBill.OrganCode = AOrganCode;
                            AQuoteBill.RID = mIdentity;
                            // Uses the same branch rule as GetNewQuotePriceBillFields, so the
                            // design bill ID here matches the one that was inserted.
                            if (string.IsNullOrEmpty(AOrganCode))
                            {
                                AQuoteBill.DesignBillID = mRow[PartDocumentFieldDefine.DocumentID].ToString();
                            }
                            else
                            {
                                AQuoteBill.DesignBillID = mRow[TOrderFieldDefine.DesignBillID].ToString();
                            }
                            AQuoteBill.QuoteBillID = mBillID;
                            AQuoteBill.QuoteBillCode = mBillCode;
                        }
                    }
                }
                else
                {
                    mResult = true;
                }
            }
            catch (Exception E)
            {
                mResult = false;
                m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", E.Message, E, ref mErrorObj);
            }

            return mResult;

            #endregion
        }

        /// <summary>
        /// 增加报价单
        /// </summary>
        /// <param name="AOrganCode">机构编码</param>
        /// <param name="Vdata">数据表</param>
        /// <param name="AErrorObj">错误信息</param>
        /// <returns>成功返回true</returns>
        public bool Add(string AOrganCode, ref byte[] Vdata, ref IErrorMsg AErrorObj)
        {
            #region 过程
            bool mResult = false;

            ExDataTable mData = null;
            ExDataTable mNewID = null;
            // Vdata works both ways: it arrives as the serialised quote rows and leaves as the
            // serialised new-ID table on success, or as null on failure.
            mData = ExDataTable.SetData(Vdata);

            SQuoteBill mQuoteBill = new SQuoteBill();
            mResult = _AddQuoteBill(AOrganCode, mData, out mNewID, ref mQuoteBill, ref AErrorObj);

            if (mResult)
            {
                Vdata = mNewID.Vdata;
            }
            else
            {
                Vdata = null;
            }

            return mResult;
            #endregion
        }

        #endregion

        #region 创建工程报价方法接口
        /// <summary>
        /// 获取对应的工程设计单明细
        /// </summary>
        /// <param name="AOrganCode">机构编码</param>
        /// <param name="ADocID">工程设计编码</param>
        /// <returns>构件表</returns>
        ExDataTable GetDesigBill(string AOrganCode, string ADocID)
        {
            #region 过程
            // The cache is reused while it has rows. Within one run, later calls return it
            // whatever AOrganCode and ADocID they pass; ClearDesigBill resets it.
            if (m_DesigBillDetail == null || m_DesigBillDetail.Rows.Count == 0)
            {
                IDataParameter[] mParams = null;
                string mSQLCondition = string.Empty;
                if (string.IsNullOrEmpty(AOrganCode))
                {
                    // Only parts flagged m_is_quoteprice are loaded. FindRootPart sees only these
                    // rows, so a part whose parent is not flagged is itself treated as a root.
                    mSQLCondition = string.Format("({0} = ?) and ({1} = ?)", "m_partdoc_id", "m_is_quoteprice");
                    this.DataSvc.CreateDBParameters(2, out mParams);
                    mParams[0].Value = ADocID;
                    mParams[1].Value = true;
                }
                else
                {
                    mSQLCondition = string.Format("({0} = ?) and ({1} = ?) and ({2} = ?)", "m_organ_code", "m_partdoc_id", "m_is_quoteprice");
                    this.DataSvc.CreateDBParameters(3, out mParams);
                    mParams[0].Value = AOrganCode;
                    mParams[1].Value = ADocID;
                    mParams[2].Value = true;
                }
                this.DataSvc.Select("T_Part", "*", mSQLCondition, out m_DesigBillDetail, mParams);
            }
            return m_DesigBillDetail;
            #endregion
        }

        /// <summary>
        /// 清空工程设计明细
        /// </summary>
        void ClearDesigBill()
        {
            if (m_DesigBillDetail != null)
            {
                // Clear removes the rows but keeps the table, so the next GetDesigBill call sees
                // zero rows and reloads.
                m_DesigBillDetail.Clear();
            }
        }

        /// <summary>
        /// 获取工程设计单中的分区列表
        /// </summary>
        /// <param name="AOrganCode">机构编码</param>
        /// <param name="ADocID">工程设计单编码</param>
        /// <returns>分区列表</returns>
        DataTable GetAreaList(string AOrganCode, string ADocID)
        {
            #region 过程
            DataTable mResult = null;
            IDataParameter[] mParams = null;
            string mSQLCondition = string.Empty;
            // Same rule as the other lookups: an empty organ code filters by document ID alone;
            // otherwise both the organ code and the document ID must match.
            if (string.IsNullOrEmpty(AOrganCode))
            {
                mSQLCondition = string.Format("({0} = ?)", "m_document_id");
                this.DataSvc.CreateDBParameters(1, out mParams);
                mParams[0].Value = ADocID;
            }
            else
            {
                mSQLCondition = string.Format("({0} = ?) and ({1} = ?)", "m_organ_code", "m_document_id");
                this.DataSvc.CreateDBParameters(2, out mParams);
                mParams[0].Value = AOrganCode;
                mParams[1].Value = ADocID;
            }

            // Only three columns are read. Callers use m_area_id to filter parts, m_name for
            // labels, and FindBillDetailBySort uses m_document_id to reach the part cache.
            string mSQLFields = string.Format("{0},{1},{2} ", "m_document_id", "m_area_id", "m_name");
            this.DataSvc.Select("T_PartDocument_Area", mSQLFields, mSQLCondition, out mResult, mParams);
            return mResult;
            #endregion
        }

        /// <summary>
        /// 获取工程设计单明细表中的排序列表
        /// </summary>
        /// <param name="ARows">明细表行集合</param>
        /// <returns>排序列表</returns>
        List<string> GetSortList(DataRow[] ARows)
        {
            #region 过程
            List<string> mResult = new List<string>();
            string mSort = string.Empty;
            foreach (DataRow mRow in ARows)
            {
                // DBNull.ToString() gives "", so null and empty sorts merge into one "" entry. The
                // result keeps first-appearance order in ARows, which callers have sorted by
                // m_part_path.
                mSort = mRow["m_quote_sort"].ToString();
                if (!mResult.Contains(mSort))
                {
                    mResult.Add(mSort);
                }
            }
            return mResult;
            #endregion
        }

        /// <summary>
        /// 通过新增ID对照表中获取新建单据编码
        /// </summary>
        /// <param name="ATable">新ID对照表</param>
        /// <param name="AQuoteBill">工程报价单信息</param>
        void GetNewBillCodeByTable(DataTable ATable, ref SQuoteBill AQuoteBill)
        {
            if (ATable != null && ATable.Rows.Count > 0)
            {
                // Only the first row of the new-ID table is read. A null or empty table leaves
                // AQuoteBill as it was.
                DataRow mRow = ATable.Rows[0];
                AQuoteBill.RID = ExConvert.ToInt64(mRow["m_NewRID"]);
                AQuoteBill.QuoteBillID = mRow["m_ID"].ToString();
            }
        }

        /// <summary>
        /// 通过新增数据获取新建单据编码
        /// </summary>
        /// <param name="AData">新ID数据</param>
        /// <returns>单据编码</returns>
        string GetNewBillCode(byte[] AData)
        {
            string mResult = string.Empty;
            // Returns the first row's m_ID, or an empty string when the data gives a null table or
            // one with no rows.
            ExDataTable mTable = ExDataTable.SetData(AData);
            if (mTable != null && mTable.Rows.Count > 0)
            {
                mResult = mTable.Rows[0]["m_ID"].ToString();
            }
            return mResult;
        }

        /// <summary>
        /// 根据单据编码删除相关的明细表
        /// </summary>
        /// <param name="AOrganCode">机构编码</param>
        /// <param name="AQuoteBill">工程报价信息</param>
        /// <returns>成功返回true</returns>
        bool DeleteDetail(string AOrganCode, SQuoteBill AQuoteBill)
        {
            #region 过程
            bool mResult = false;

            IDataParameter[] mConditionParams = null;
            string mSQLCondition = string.Empty;
            // Branches on the AOrganCode argument, while DeleteAreaQuoteDetail branches on the
            // struct's own OrganCode.
            if (string.IsNullOrEmpty(AOrganCode))
            {
                mSQLCondition = string.Format("{0} = ?", TQuotePriceBillDetail.QuoteBillID);
                this.DataSvc.CreateDBParameters(1, out mConditionParams);
                mConditionParams[0].Value = AQuoteBill.QuoteBillID;
            }
            else
            {
                mSQLCondition = string.Format("({0} = ?) and ({1} = ?)", TQuotePriceBillDetail.OrganCode, TQuotePriceBillDetail.QuoteBillID);
                this.DataSvc.CreateDBParameters(2, out mConditionParams);
                mConditionParams[0].Value = AOrganCode;
                mConditionParams[1].Value = AQuoteBill.QuoteBillID;
            }

            // Returns true only when at least one detail row was removed; deleting nothing yields
            // false.
            mResult = this.DataSvc.Delete(TQuotePriceBillDetail.TableName, mSQLCondition, mConditionParams) > 0;
            return mResult;
            #endregion
        }

        /// <summary>
        /// 根据单据编码删除区域报价明细表
        /// </summary>
        /// <param name="AQuoteBill">工程报价信息</param>
        /// <returns>成功返回true</returns>
        bool DeleteAreaQuoteDetail(SQuoteBill AQuoteBill)
        {
            #region 过程
            bool mResult = false;
            IDataParameter[] mConditionParams = null;
            string mSQLCondition = string.Empty;
            // An organ code held in the quote narrows the delete to that organ; otherwise every
            // T_AreaQuotePrice row for the quote ID is removed.
            if (!string.IsNullOrEmpty(AQuoteBill.OrganCode))
            {
                mSQLCondition = string.Format("({0} = ?) and ({1} = ?)", "m_organ_code", "m_quotebill_id");
                this.DataSvc.CreateDBParameters(2, out mConditionParams);
                mConditionParams[0].Value = AQuoteBill.OrganCode;
                mConditionParams[1].Value = AQuoteBill.QuoteBillID;
            }
            else
            {
                mSQLCondition = string.Format("({0} = ?)", "m_quotebill_id");
                this.DataSvc.CreateDBParameters(1, out mConditionParams);
                mConditionParams[0].Value = AQuoteBill.QuoteBillID;
            }
            // As with DeleteDetail, a quote that had no area rows yields false.
            mResult = this.DataSvc.Delete("T_AreaQuotePrice", mSQLCondition, mConditionParams) > 0;
            return mResult;
            #endregion
        }

        /// <summary>
        /// 保存报价单明细数据项
        /// </summary>
        /// <param name="ARow">报价单明细数据行</param>
        /// <returns>成功返回true</returns>
        bool InsertDetailRow(DataRow ARow)
        {
            #region
            // Builds the field list from the staged row's columns and inserts it into the detail
            // table. Returns true when the insert affects at least one row.
            IDataParameter[] mFields = this.DataSvc.GetInsertFields(TQuotePriceBillDetail.TableName, ARow);
            return this.DataSvc.Insert(TQuotePriceBillDetail.TableName, mFields) > 0;
            #endregion
        }

        /// <summary>
        /// 保存报价单区域对应金额单数据项
        /// </summary>
        /// <param name="ARow">报价单区域对应金额单数据行</param>
        /// <returns>成功返回true</returns>
        bool InsertAreaDetailRow(DataRow ARow)
        {
            // Same pattern for the area money table: fields come from the staged row, and success
            // means at least one row was inserted.
            IDataParameter[] mFields = this.DataSvc.GetInsertFields("T_AreaQuotePrice", ARow);

            return this.DataSvc.Insert("T_AreaQuotePrice", mFields) > 0;
        }

        #region 设计单相加的方式

        /// <summary>
        /// 查找根构件
        /// </summary>
        /// <param name="APartID">构件编码</param>
        /// <param name="ADictionary">保存根构件和根构件金额的集合</param>
        void FindRootPart(string APartID, ref Dictionary<string, decimal> ADictionary)
        {
            // Searches the cached m_DesigBillDetail, so GetDesigBill must have loaded it first.
            // The filter is a DataTable.Select expression evaluated in memory, not SQL.
            string mSQLCondition = string.Format("{0} = '{1}'", "m_part_id", APartID);
            DataRow[] mRows = m_DesigBillDetail.Select(mSQLCondition);
            // A part that is not in the table adds nothing.
            if (mRows.Length > 0)
            {
                DataRow mRow = mRows[0];
                string mParentID = mRow["m_parent_part_id"].ToString();
                mSQLCondition = string.Format("{0} = '{1}'", "m_part_id", mParentID);
                // The parent is searched across every loaded part of the document, so a root may
                // lie outside the area currently being quoted.
                mRows = m_DesigBillDetail.Select(mSQLCondition);
                if (mRows.Length > 0)
                {
                    // Recursion climbs one parent per call until the parent is not in the table.
                    // For example, with C (5) under B (30) under A (100) and A's parent absent,
                    // FindRootPart(C) recurses to B, then to A, and adds A with 100.
                    FindRootPart(mParentID, ref ADictionary);
                }
                else
                {
                    // Each root is added once, so many descendants of one root add its money only
                    // once. The root's own m_money is used, not a sum of its children.
                    if (!ADictionary.ContainsKey(APartID))
                    {
                        decimal mMoney = ExConvert.ToDecimal(mRow["m_money"]);
                        ADictionary.Add(APartID, mMoney);
                    }
                }
            }
        }

        /// <summary>
        /// 统计根构件起来的金额
        /// </summary>
        /// <param name="ADictionary">保存根构件和根构件金额的集合</param>
        /// <returns>根构件总额</returns>
        decimal CalculateSumMoney(Dictionary<string, decimal> ADictionary)
        {
            // Adds the root money values; an empty dictionary gives 0. For example, roots A at 100
            // and D at 20.50 give 120.50.
            decimal mSumMoney = 0;
            foreach (decimal mMoney in ADictionary.Values)
            {
                mSumMoney += mMoney;
            }
            return mSumMoney;
        }

        /// <summary>
        /// 生成工程报价单
        /// </summary>
        /// <param name="AOrganCode">机构编码</param>
        /// <param name="AQuoteBillID">报价单编码</param>
        /// <param name="ADocID">工程设计单编码</param>
        /// <param name="IsSort">是否需要按分类列表</param>
        /// <returns>报价单编码</returns>
        internal string _CreateQuotePriceBill(string AOrganCode, string AQuoteBillID, string ADocID, bool IsSort)
        {
            #region 过程
            // Returns the quote ID on success and an empty string on any early stop. Exceptions
            // are not caught here; they reach the public wrappers after the finally block clears
            // the part cache.
            string mResult = string.Empty;
            try
            {
                // A single error object is shared by the part-document query and the save helpers.
                IErrorMsg mErrorObj = this.GetErrorObj(ref m_ErrorObj);
                bool mResultValue = false;

                //取得源数据
                ExDataTable mMasterTable = GetPartDocSvc().QuerySpecifityDocumentFromDB(AOrganCode, AQuoteBillID, ref mErrorObj);

                // CheckMethodParameters gates the whole run on the loaded document; if the check
                // fails, nothing is written.
                if (CheckMethodParameters(mMasterTable))
                {
                    ExDataTable mNewTable = null;
                    // IsExistQuoteBill replaces this value. On the existing-quote path
                    // mResultValue comes from DeleteDetail, which is false when no detail rows
                    // existed, so such a quote gets its header updated but no new details.
                    SQuoteBill mQuoteBill = new SQuoteBill();

                    //首先判断单据是否存在
                    if (IsExistQuoteBill(AOrganCode, ADocID, out mQuoteBill))
                    {
                        //更新单据信息
                        _SaveQuoteBill(AOrganCode, mMasterTable, ref mErrorObj);

                        //无论原告单据是否存在，先将单据明细删除
                        mResultValue = DeleteDetail(AOrganCode, mQuoteBill);
                    }
                    else
                    {
                        //倘若报价单不存在，则生成新的报价单信息                
                        mResultValue = _AddQuoteBill(AOrganCode, mMasterTable, out mNewTable, ref mQuoteBill, ref mErrorObj);
                    }

                    //生成工程报价单成功后。开始生成工程报价单明细。
                    if (mResultValue)
                    {
                        //获取工程设计单明细结构
                        DataTable mDesigBill = GetDesigBill(AOrganCode, ADocID);

                        // Areas drive the loop, so parts whose area is not listed for the document
                        // are never quoted.
                        DataTable mAreaList = GetAreaList(AOrganCode, ADocID);

                        // With no areas, nothing is generated and no total is saved, so the result
                        // stays empty even though the quote header was written.
                        if (mAreaList != null && mAreaList.Rows.Count > 0)
                        {
                            decimal mSumMoney = 0;
                            foreach (DataRow mAreaRow in mAreaList.Rows)
                            {
                                string mAreaID = mAreaRow["m_area_id"].ToString();
                                string mSQLSortByPath = string.Format("{0} asc", "m_part_path");
                                string mSQLCondition = string.Format("{0} = '{1}'", "m_area_id", mAreaID);
                                // The parts of one area are filtered in memory from the cached
                                // table, in m_part_path order.
                                DataRow[] mDetailRows = mDesigBill.Select(mSQLCondition, mSQLSortByPath);

                                // Areas with no quoted parts are skipped and add nothing to the
                                // total.
                                if (mDetailRows.Length > 0)
                                {
                                    decimal mMoney = 0;
                                    if (IsSort)
                                    {
                                        mResultValue = FindBillDetailBySort(AOrganCode, mQuoteBill, mAreaRow, mDetailRows, out mMoney);
                                    }
                                    else
                                    {
                                        mResultValue = CreateBillDetail(AOrganCode, mQuoteBill, mAreaRow, mDetailRows, out mMoney);
                                    }

                                    // The first failing area stops the loop. The total is then not
                                    // saved, and an empty result is returned.
                                    if (!mResultValue)
                                    {
                                        break;
                                    }
                                    mSumMoney += mMoney;
                                }
                            }
                            if (mResultValue)
                            {
                                //然后保存总金额
                                _SaveQuoteSumMoney(mQuoteBill, mSumMoney);
                                //生成成功后将主表上的报价单金额保存.并将单据ID保存至mResult       
                                mResult = mQuoteBill.QuoteBillID;
                            }
                        }
                    }
                }
            }
            finally
            {
                // Runs even after an exception, so the next run reloads the part rows.
                ClearDesigBill();
            }
            return mResult;
            #endregion
        }

        /// <summary>
        /// 生成工程报价单明细
        /// </summary>
        /// <param name="AOrganCode">机构编码</param>
        /// <param name="AQuoteBill">报价单信息</param>
        /// <param name="AreaRow">当前分区数据行</param>
        /// <param name="ADetailRows">设计单明细表</param>
        /// <param name="ASumMoney">返回区域报价单报价</param>
        /// <returns>成功返回true</returns>
        bool CreateBillDetail(string AOrganCode, SQuoteBill AQuoteBill, DataRow AreaRow, DataRow[] ADetailRows, out decimal ASumMoney)
        {
            #region 过程
            // Rows are inserted one at a time as they are built. The first failed insert stops the
            // loop and skips the total row.
            bool mResult = false;
            ASumMoney = 0;
            // Calling this empties the shared staging table.
            ExDataTable mDetail = GetDetailTableSchema();
            string mAreaID = AreaRow["m_area_id"].ToString();
            string mAreaName = AreaRow["m_name"].ToString();
            // Collects each distinct root among this area's parts, with its money, for the area
            // total.
            Dictionary<string, decimal> mDictionary = new Dictionary<string, decimal>();
            foreach (DataRow mRow in ADetailRows)
            {
                DataRow mDeRow = mDetail.NewRow();
                mDeRow[TQuotePriceBillDetail.RID] = mDetail.GetNewID(TQuotePriceBillDetail.RID);
                mDeRow[TQuotePriceBillDetail.OrganCode] = AOrganCode;
                mDeRow[TQuotePriceBillDetail.QuoteBillID] = AQuoteBill.QuoteBillID;
                mDeRow[TQuotePriceBillDetail.AreaID] = mAreaID;
                mDeRow[TQuotePriceBillDetail.AreaName] = mAreaName;
                mDeRow[TQuotePriceBillDetail.QuoteSort] = mRow["m_quote_sort"];
                mDeRow[TQuotePriceBillDetail.Code] = mRow["m_code"];
                mDeRow[TQuotePriceBillDetail.Name] = mRow["m_name"];
                mDeRow[TQuotePriceBillDetail.Sizespec] = mRow["m_sizespec"];
                mDeRow[TQuotePriceBillDetail.ColorCode] = mRow["m_color_code"];
                mDeRow[TQuotePriceBillDetail.TotalAmount] = mRow["m_amount"];
                mDeRow[TQuotePriceBillDetail.Amount] = mRow["m_single_amount"];
                mDeRow[TQuotePriceBillDetail.Unit] = mRow["m_unit"];
                mDeRow[TQuotePriceBillDetail.ProcessMode] = mRow["m_process_mode"];
                mDeRow[TQuotePriceBillDetail.Price] = mRow["m_price"];
                // Each line's Money is the part's own m_money, but the area total below is
                // computed from roots, so it need not equal the sum of the lines. For example, A
                // at 100 with B at 30 under A gives lines of 100 and 30 and a total of 100.
                mDeRow[TQuotePriceBillDetail.Money] = mRow["m_money"];
                mDeRow[TQuotePriceBillDetail.Remark] = mRow["m_remark"];

                string mPartID = mRow["m_part_id"].ToString();

                //查找根构件
                FindRootPart(mPartID, ref mDictionary);

                mDetail.Rows.Add(mDeRow);
                mResult = InsertDetailRow(mDeRow);
                if (!mResult)
                {
                    break;
                }
            }
            // mResult is still false if ADetailRows was empty, so no total row is written; the
            // callers only pass non-empty arrays.
            if (mResult)
            {
                //存入区域的合计信息              
                DataRow mNewRow = mDetail.NewRow();
                mNewRow[TQuotePriceBillDetail.RID] = mDetail.GetNewID(TQuotePriceBillDetail.RID);
                mNewRow[TQuotePriceBillDetail.OrganCode] = AOrganCode;
                mNewRow[TQuotePriceBillDetail.QuoteBillID] = AQuoteBill.QuoteBillID;
                mNewRow[TQuotePriceBillDetail.AreaID] = mAreaID;
                mNewRow[TQuotePriceBillDetail.AreaName] = mAreaName;
                // The total row carries only the keys, a localised name and Money; its QuoteSort
                // is left unset.
                mNewRow[TQuotePriceBillDetail.Name] = GetLocalString("区域合计");
                ASumMoney = CalculateSumMoney(mDictionary);
                mNewRow[TQuotePriceBillDetail.Money] = ASumMoney;
                mDetail.Rows.Add(mNewRow);
                mResult = InsertDetailRow(mNewRow);
            }
            return mResult;
            #endregion
        }

        /// <summary>
        /// 从排序列表中找到适当的明细行保存
        /// </summary>
        /// <param name="AOrganCode">机构编码</param>
        /// <param name="AQuoteBill">报价单信息</param>
        /// <param name="AreaRow">当前分区数据行</param>
        /// <param name="ADetailRows">设计单明细表</param>
        /// <param name="ASumMoney">生成报价单报价</param>
        /// <returns>成功返回true</returns>
        bool FindBillDetailBySort(string AOrganCode, SQuoteBill AQuoteBill, DataRow AreaRow, DataRow[] ADetailRows, out decimal ASumMoney)
        {
            #region 过程
            bool mResult = false;
            ASumMoney = 0;
            ExDataTable mDetail = GetDetailTableSchema();

            // Distinct sort values in first-seen order of the path-sorted rows, so groups are
            // written in that order.
            List<string> mSortList = GetSortList(ADetailRows);
            string mDocumentID = AreaRow["m_document_id"].ToString();
            string mAreaID = AreaRow["m_area_id"].ToString();
            string mAreaName = AreaRow["m_name"].ToString();
            foreach (string mSort in mSortList)
            {
                string mSQLCondition = string.Empty;
                // An empty sort stands for both '' and null in the data, because GetSortList
                // turned nulls into "". The filter therefore matches either.
                if (string.IsNullOrEmpty(mSort))
                {
                    mSQLCondition = string.Format("({0} = '{1}') and ({2} = '{3}' or {4} is null)", "m_area_id", mAreaID, "m_quote_sort", mSort, "m_quote_sort");
                }
                else
                {
                    mSQLCondition = string.Format("({0} = '{1}') and ({2} = '{3}')", "m_area_id", mAreaID, "m_quote_sort", mSort);
                }
                string mSQLSortByPath = string.Format("{0} asc", "m_part_path");

                //检索该分区该排序的所有明细
                ExDataTable mMediaTable = GetDesigBill(AOrganCode, mDocumentID);
                if (mMediaTable != null)
                {
                    DataRow[] mRows = mMediaTable.Select(mSQLCondition, mSQLSortByPath);
                    decimal mMoney = 0;
                    // Each group writes its own lines and a group total. The area total does not
                    // add these group amounts; it is recomputed from ADetailRows below.
                    mResult = CreateBillDetailBySort(AOrganCode, AQuoteBill, AreaRow, mRows, out mMoney);
                    // A failed group stops the remaining groups and the area total.
                    if (!mResult)
                    {
                        break;
                    }
                }
            }
            if (mResult)
            {
                //存入区域的合计信息              
                DataRow mNewRow = mDetail.NewRow();
                mNewRow[TQuotePriceBillDetail.RID] = mDetail.GetNewID(TQuotePriceBillDetail.RID);
                mNewRow[TQuotePriceBillDetail.OrganCode] = AOrganCode;
                mNewRow[TQuotePriceBillDetail.QuoteBillID] = AQuoteBill.QuoteBillID;
                mNewRow[TQuotePriceBillDetail.AreaID] = mAreaID;
                mNewRow[TQuotePriceBillDetail.AreaName] = mAreaName;
                mNewRow[TQuotePriceBillDetail.Name] = GetLocalString("区域合计");
                // The area total counts each root of the area's parts once, as the unsorted path
                // does, even when the root's descendants fall into several sort groups.
                Dictionary<string, decimal> mDictionary = new Dictionary<string, decimal>();
                foreach (DataRow mRow in ADetailRows)
                {
                    FindRootPart(mRow["m_part_id"].ToString(), ref mDictionary);
                }
                ASumMoney = CalculateSumMoney(mDictionary);
                mNewRow[TQuotePriceBillDetail.Money] = ASumMoney;
                mDetail.Rows.Add(mNewRow);
                mResult = InsertDetailRow(mNewRow);
            }
            return mResult;
            #endregion
        }

        /// <summary>
        /// 按排序生成工程报价单明细
        /// </summary>
        /// <param name="AOrganCode">机构编码</param>
        /// <param name="AQuoteBill">报价单信息</param>
        /// <param name="AreaRow">当前分区数据行</param>
        /// <param name="ADetailRows">设计单明细表</param>
        /// <param name="AMoney">返回区域报价单报价</param>
        /// <returns>成功返回true</returns>
        bool CreateBillDetailBySort(string AOrganCode, SQuoteBill AQuoteBill, DataRow AreaRow, DataRow[] ADetailRows, out decimal AMoney)
        {
            #region 过程
            bool mResult = false;
            AMoney = 0;
            // Calling this clears the shared staging table, including the instance
            // FindBillDetailBySort holds. The rows removed were already inserted.
            ExDataTable mDetail = GetDetailTableSchema();
            GetSortList(ADetailRows);
            string mAreaID = AreaRow["m_area_id"].ToString();
            string mAreaName = AreaRow["m_name"].ToString();
            string mSort = string.Empty;
            // Every row passed in shares one sort value, so the first row's sort labels the group
            // total. An empty array leaves the sort as "", and nothing is written.
            if (ADetailRows.Length > 0)
            {
                mSort = ADetailRows[0]["m_quote_sort"].ToString();
            }
            Dictionary<string, decimal> mDictionary = new Dictionary<string, decimal>();
            foreach (DataRow mRow in ADetailRows)
            {
                DataRow mDeRow = mDetail.NewRow();
                mDeRow[TQuotePriceBillDetail.RID] = mDetail.GetNewID(TQuotePriceBillDetail.RID);
                mDeRow[TQuotePriceBillDetail.OrganCode] = AOrganCode;
                mDeRow[TQuotePriceBillDetail.QuoteBillID] = AQuoteBill.QuoteBillID;
                mDeRow[TQuotePriceBillDetail.AreaID] = mAreaID;
                mDeRow[TQuotePriceBillDetail.AreaName] = mAreaName;
                mDeRow[TQuotePriceBillDetail.QuoteSort] = mRow["m_quote_sort"];
                mDeRow[TQuotePriceBillDetail.Code] = mRow["m_code"];
                mDeRow[TQuotePriceBillDetail.Name] = mRow["m_name"];
                mDeRow[TQuotePriceBillDetail.Sizespec] = mRow["m_sizespec"];
                mDeRow[TQuotePriceBillDetail.ColorCode] = mRow["m_color_code"];
                mDeRow[TQuotePriceBillDetail.TotalAmount] = mRow["m_amount"];
                mDeRow[TQuotePriceBillDetail.Amount] = mRow["m_single_amount"];
                mDeRow[TQuotePriceBillDetail.Unit] = mRow["m_unit"];
                mDeRow[TQuotePriceBillDetail.ProcessMode] = mRow["m_process_mode"];
                mDeRow[TQuotePriceBillDetail.Price] = mRow["m_price"];
                mDeRow[TQuotePriceBillDetail.Money] = mRow["m_money"];
                mDeRow[TQuotePriceBillDetail.Remark] = mRow["m_remark"];

                string mPartID = mRow["m_part_id"].ToString();

                //查找根构件
                FindRootPart(mPartID, ref mDictionary);

                mDetail.Rows.Add(mDeRow);
                mResult = InsertDetailRow(mDeRow);
                if (!mResult)
                {
                    break;
                }
            }
            if (mResult)
            {
                //存入排序
                DataRow mNewRow = mDetail.NewRow();
                mNewRow[TQuotePriceBillDetail.RID] = mDetail.GetNewID(TQuotePriceBillDetail.RID);
                mNewRow[TQuotePriceBillDetail.OrganCode] = AOrganCode;
                mNewRow[TQuotePriceBillDetail.QuoteBillID] = AQuoteBill.QuoteBillID;
                mNewRow[TQuotePriceBillDetail.AreaID] = mAreaID;
                mNewRow[TQuotePriceBillDetail.AreaName] = mAreaName;
                mNewRow[TQuotePriceBillDetail.QuoteSort] = mSort;
                mNewRow[TQuotePriceBillDetail.Name] = GetLocalString("分类合计");
                // Each sort group collects its own roots, so a root whose descendants fall into
                // two groups is counted in both. Example: root A (100) in one sort and its child B
                // (30) in another gives group subtotals 100 and 100. The area total counts A once,
                // 100, as the unsorted path does.
                AMoney = CalculateSumMoney(mDictionary);
                mNewRow[TQuotePriceBillDetail.Money] = AMoney;
                mDetail.Rows.Add(mNewRow);
                mResult = InsertDetailRow(mNewRow);
            }
            return mResult;
            #endregion
        }

        #endregion

        #region 保存合计价格
        /// <summary>
        /// 保存工程报价总金额
        /// </summary>
        /// <param name="AQuoteBill">工程报价信息</param>
        /// <param name="ASumMoney">总金额</param>
        /// <returns>成功返回true</returns>
        internal bool _SaveQuoteSumMoney(SQuoteBill AQuoteBill, decimal ASumMoney)
        {
            #region 过程
            bool mResult = false;
            using (IDataAccess mDB = this.DataSvc)
            {
                IDataParameter[] mColParams = null;
                IDataParameter mFieldParam = null;
                IDataParameter[] mConditionParams = null;
                string mSQLCondition = string.Empty;

                // The quote is matched by the organ code and design bill ID held in AQuoteBill,
                // the keys that IsExistQuoteBill or _AddQuoteBill filled in.
                mSQLCondition = string.Format("({0} = ?) and ({1} = ?)", NewQuoteBillFieldDefine.OrganCode, NewQuoteBillFieldDefine.DesignBillID);
                this.DataSvc.CreateDBParameters(1, out mColParams);
                mFieldParam = mColParams[0];
                // A single Currency parameter named after the SumMoney column forms the whole
                // column list, so only the total changes.
                mFieldParam.DbType = DbType.Currency;
                mFieldParam.ParameterName = NewQuoteBillFieldDefine.SumMoney;
                // Math.Round on a decimal uses banker's rounding by default: 10.125 becomes 10.12
                // and 10.135 becomes 10.14.
                mFieldParam.Value = Math.Round(ASumMoney, 2);

                this.DataSvc.CreateDBParameters(2, out mConditionParams);
                mConditionParams[0].Value = AQuoteBill.OrganCode;
                mConditionParams[1].Value = AQuoteBill.DesignBillID;
                // True when at least one quote row was updated.
                mResult = this.DataSvc.Update(NewQuoteBillFieldDefine.TableName, mSQLCondition, mColParams, mConditionParams) > 0;
            }
            return mResult;
            #endregion
        }

        #endregion

        #region 创建区域报价单

        /// <summary>
        /// 生成按分区报价的工程报价单
        /// </summary>
        /// <param name="AOrganCode">机构编码</param>
        /// <param name="ADocID">工程设计单编码</param>
        /// <returns>单据ID</returns>
        internal string _CreateAreaQuotePriceBill(string AOrganCode, string ADocID)
        {
            #region 过程             
            // Accumulates the money of all areas. Like the detail path it stores one overall
            // total, but its per-area rows go to T_AreaQuotePrice instead of the detail table.
            decimal mTotalMoney = 0;
            string mResult = string.Empty;
            IErrorMsg mErrorObj = this.GetErrorObj(ref m_ErrorObj);
            bool mResultValue = false;

            try
            {
                //取得源数据 
                byte[] mErrorData = null;
                // The document comes back serialised from QuerySpecifityDocument and is checked as
                // bytes before being turned into a table. mErrorData receives that call's error
                // data, separate from mErrorObj.
                byte[] mDocFormWCFData = GetPartDocSvc().QuerySpecifityDocument(AOrganCode, ADocID, ref mErrorData);

                if (CheckMethodParameters(mDocFormWCFData))
                {
                    ExDataTable mMasterTable = ExDataTable.SetData(mDocFormWCFData);
                    ExDataTable mNewTable = null;
                    SQuoteBill mQuoteBill = new SQuoteBill();

                    //首先判断单据是否存在
                    if (IsExistQuoteBill(AOrganCode, ADocID, out mQuoteBill))
                    {
                        //更新单据信息
                        _SaveQuoteBill(AOrganCode, mMasterTable, ref mErrorObj);

                        //无论原告单据是否存在，先将单据明细删除（区域报价单明细）
                        mResultValue = DeleteAreaQuoteDetail(mQuoteBill);
                    }
                    else
                    {
                        //倘若报价单不存在，则生成新的报价单信息                
                        mResultValue = _AddQuoteBill(AOrganCode, mMasterTable, out mNewTable, ref mQuoteBill, ref mErrorObj);
                    }

                    //生成工程报价单成功后。开始生成工程报价单明细。
                    if (mResultValue)
                    {
                        //获取工程设计单明细结构
                        DataTable mDesigBill = GetDesigBill(AOrganCode, ADocID);
                        // The same area and part selection as the detail path, served from the
                        // cached part table.
                        DataTable mAreaList = GetAreaList(AOrganCode, ADocID);

                        if (mAreaList != null && mAreaList.Rows.Count > 0)
                        {
                            foreach (DataRow mAreaRow in mAreaList.Rows)
                            {
                                string mAreaID = mAreaRow["m_area_id"].ToString();
                                string mSQLSortByPath = string.Format("{0} asc", "m_part_path");
                                string mSQLCondition = string.Format("{0} = '{1}'", "m_area_id", mAreaID);
                                DataRow[] mDetailRows = mDesigBill.Select(mSQLCondition, mSQLSortByPath);

                                if (mDetailRows.Length > 0)
                                {
                                    decimal mMoney = 0;
                                    mResultValue = StatBillDetail(mQuoteBill, mAreaRow, mDetailRows, out mMoney);
                                    // An area's money is added before its result is checked. On
                                    // failure the loop stops and the total is not saved, so the
                                    // added amount never reaches the database.
                                    mTotalMoney += mMoney;
                                    if (!mResultValue)
                                    {
                                        break;
                                    }
                                }
                            }
                            if (mResultValue)
                            {
                                //然后保存总金额
                                _SaveQuoteSumMoney(mQuoteBill, mTotalMoney);
                                //生成成功后将主表上的报价单金额保存.并将单据ID保存至mResult       
                                mResult = mQuoteBill.QuoteBillID;
                            }
                        }
                    }
                }
            }
            finally
            {
                // Clears the part cache whatever happened, so later runs reload it.
                ClearDesigBill();
            }
            return mResult;
            #endregion
        }

        /// <summary>
        /// 存储分区对应的报价单
        /// </summary>
        /// <param name="AQuoteBill">工程报价信息</param>
        /// <param name="AreaRow">当前分区数据行</param>
        /// <param name="ADetailRows">设计单明细表</param>
        /// <param name="AMoney">总额</param>
        /// <returns>成功返回true</returns>
        bool StatBillDetail(SQuoteBill AQuoteBill, DataRow AreaRow, DataRow[] ADetailRows, out decimal AMoney)
        {
            #region 过程
            bool mResult = false;
            AMoney = 0;
            string mAreaName = AreaRow["m_name"].ToString();
            Dictionary<string, decimal> mDictionary = new Dictionary<string,decimal>();            

            // Only roots are collected; the area's parts are not written as separate lines.
            foreach (DataRow mRow in ADetailRows)
            {               
                string mPartID = mRow["m_part_id"].ToString();
                FindRootPart(mPartID, ref mDictionary);
            }
            // If no part resolves to a root, no row is written, and false stops the caller's loop
            // over areas.
            if (mDictionary.Count > 0)
            {
                ExDataTable mDetail = GetAreaDetailTableSchema();
                DataRow mDeRow = mDetail.NewRow();
                mDeRow["m_rid"] = mDetail.GetNewID(TQuotePriceBillDetail.RID);
                mDeRow["m_organ_code"] = AQuoteBill.OrganCode;
                mDeRow["m_quotebill_id"] = AQuoteBill.QuoteBillID;
                // The area name is passed through GetLocalString before it is stored.
                mDeRow["m_area_name"] = GetLocalString(mAreaName);
                // The area money is the sum of distinct roots, for example roots of 100 and 20.50
                // give 120.50. This value is also added to the bill total by the caller.
                AMoney = CalculateSumMoney(mDictionary);
                mDeRow["m_money"] = AMoney;

                mDetail.Rows.Add(mDeRow);
                mResult = InsertAreaDetailRow(mDeRow);
            }
            return mResult;
            #endregion
        }

        #endregion
                       

        #endregion
               
        #region 按构件类别报价（媒体+设计）

        #region 按构件类别报价（媒体+设计）对外接口

        /// <summary>
        /// 生成工程报价单
        /// </summary>        
        /// <param name="AQuoteBillID">报价单编码</param>
        /// <param name="ADocID">工程设计单编码</param>
        /// <param name="ASysData">系统数据</param>
        /// <returns>报价单编码</returns>
        public string CreateQuotePriceBill(string AQuoteBillID, string ADocID, ref byte[] ASysData)
        {
            string mResult = string.Empty;
            IErrorMsg mErrorObj = this.GetErrorObj(ref m_ErrorObj);
            //传入企业信息是空（ID）
            BeginTransactSystemData(ASysData);
            try
            {
                using (this.DataSvc)
                {
                    // An empty organ code selects the part-document branches throughout. false
                    // writes the lines for each area without sort groups.
                    mResult = _CreateQuotePriceBill(string.Empty, AQuoteBillID, ADocID, false);
                }
            }
            catch (Exception E)
            {
                // Exceptions from the run are routed to ErrorTransact, and the result stays empty.
                this.ErrorTransact(E, ref mErrorObj);
            }
            finally
            {
                //处理系统信息
                ASysData = EndTransactSystemData(mErrorObj);
            }
            return mResult;
        }

        /// <summary>
        /// 生成工程报价单
        /// </summary>        
        /// <param name="AQuoteBillID">报价单编码</param>
        /// <param name="ADocID">工程设计单编码</param>
        /// <param name="ASysData">系统数据</param>
        /// <returns>报价单编码</returns>
        public string CreateQuotePriceBillBySort(string AQuoteBillID, string ADocID, ref byte[] ASysData)
        {
            string mResult = string.Empty;
            IErrorMsg mErrorObj = this.GetErrorObj(ref m_ErrorObj);
            //传入企业信息是空（ID）
            BeginTransactSystemData(ASysData);
            try
            {
                using (this.DataSvc)
                {
                    // true splits each area into sort groups, each with its own group total,
                    // before the area total.
                    mResult = _CreateQuotePriceBill(string.Empty, AQuoteBillID, ADocID, true);
                }
            }
            catch (Exception E)
            {
                // As in CreateQuotePriceBill, errors go to ErrorTransact and an empty string is
                // returned.
                this.ErrorTransact(E, ref mErrorObj);
            }
            finally
            {
                //处理系统信息
                ASysData = EndTransactSystemData(mErrorObj);
            }
            return mResult;
        }

        /// <summary>
        /// 获取按媒体报价数据
        /// </summary>
        /// <param name="AQuoteBillID">报价单编码</param>
        /// <param name="ADocID">工程设计单编码</param>
        /// <param name="ASysData">系统数据</param>
        /// <returns>报价单编码</returns>
        public string CreateQuotePriceBillByArea(string AQuoteBillID, string ADocID, ref byte[] ASysData)
        {
            string mResult = string.Empty;
            IErrorMsg mErrorObj = this.GetErrorObj(ref m_ErrorObj);
            //传入企业信息是空（ID）
            BeginTransactSystemData(ASysData);
            try
            {
                using (this.DataSvc)
                {
                    // Writes one money row per area to T_AreaQuotePrice rather than detail lines,
                    // then saves the bill total.
                    mResult = _CreateAreaQuotePriceBill(string.Empty, ADocID);
                }
            }
            catch (Exception E)
            {
                this.ErrorTransact(E, ref mErrorObj);
            }
            finally
            {
                //处理系统信息
                ASysData = EndTransactSystemData(mErrorObj);
            }
            return mResult;
        }
        #endregion
        #endregion

        /// <summary>
        /// Explicit IService member that forwards to the base class's Nothing.
        /// </summary>
        int IService.Nothing()
        {
            return base.Nothing();
        }

        #region SQuoteBill struct
        /// <summary>
        /// 工程报价单信息
        /// </summary>
        internal struct SQuoteBill
        {
            /// <summary>
            /// 报价单RID
            /// </summary>
            internal Int64 RID;
            /// <summary>
            /// 机构编码
            /// </summary>
            internal string OrganCode;
            /// <summary>
            /// 设计单ID
            /// </summary>
            internal string DesignBillID;
            /// <summary>        
            /// 报价单ID
            /// </summary>
            internal string QuoteBillID;
            /// <summary>
            /// 报价单Code
            /// </summary>
            internal string QuoteBillCode;
        }

        #endregion
    }
}
