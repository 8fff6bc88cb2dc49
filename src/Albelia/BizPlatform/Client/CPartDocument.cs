/*
 * Represents one design document as a data row plus a lazily loaded list of document areas. Scalar
 * fields read and write straight through Row, and RowToObject fills Row from a source row, drawing
 * a serial number for new rows and moving a New order status to Designing. The first use of Count,
 * the indexer or QueryLeafBizPart loads the area list once through the area manager. Adding,
 * saving, removing, moving and batch-saving areas go to that manager while the local list is kept
 * in step. Lazily created part and quote-price services handle product flags, locations and quote
 * bills, and the order service submits or deletes the order.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

using Albelia.Framework.Client.Common;

using quaveTia.Common;
using quaveTia.Client.Common;
using Albelia.BizPlatform.Common;
using Albelia.BizPlatform.Client;
using Albelia.BizPlatform.Client.Services;

namespace Albelia.BizPlatform.Client
{
    /// <summary>
    /// 设计单
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public class CPartDocument : BaseBizController, IPartDocument
    {
        /// <summary>
        /// Used by RevertCustomer to resolve customer IDs; when it is null, no query is made.
        /// </summary>
        private IQueryCustomerSvc m_QueryCustomerSvc;
        /// <summary>
        /// Order service behind ReferOrder and DeleteOrder; both return false when it is null.
        /// </summary>
        private IOrderCommit m_ApplyOrderSvc;
        /// <summary>
        /// Performs area creation, loading, persistence, partitioning and part moves; the areas it
        /// returns for this document are kept in the inherited m_List.
        /// </summary>
        private CDocAreaManager m_DocAreaManager;


        private CProject m_Project;
        /// <summary>
        /// Last customer resolved by RevertCustomer, reused while the requested ID matches its
        /// CustomerID.
        /// </summary>
        private CCustomer m_Customer;

        /// <summary>
        /// Created on first use by FindPartSvc and reused afterwards.
        /// </summary>
        private CPartService m_PartService;

        /// <summary>
        /// View-change callback set by RegisterOpenDocEvent; Open and Close invoke it with a view
        /// name.
        /// </summary>
        private OpenDocThinkEvent OnOpenDocThink;
        /// <summary>
        /// Starts in cache mode, in which SetProductDeleteFlag and CommitSave throw until the mode
        /// is set to ECacheMode.False.
        /// </summary>
        private ECacheMode m_CacheMode = ECacheMode.True;

        /// <summary>
        /// Created on first use by FindReportSvc.
        /// </summary>
        private CQuotePriceBillClientService m_ReportSvc;

        #region 属性

        /// <summary>
        /// 缓存模式（缓存/直接访问数据库）
        /// </summary>
        public ECacheMode CacheMode
        {
            get { return m_CacheMode; }
            set 
            {
                m_CacheMode = value;
                // Turning caching off discards the area manager's cached part data, so nothing
                // cached earlier stays in the manager.
                if (value == ECacheMode.False)
                {
                    m_DocAreaManager.ClearBizPartData();
                }
            }
        }

        public CProject Project 
        {
            get { return m_Project; }
            set {m_Project = value;}
        }

        public int Count
        {
            get
            {
                int result = 0;
                if (m_List == null)
                {
                    m_List = new ArrayList();
                }

                // Reading Count triggers the one-time area load, so the first read may query the
                // area manager. Load returns true on every path, so the result is the list size
                // after loading.
                if (Load())
                {
                    result = m_List.Count;
                }

                return result;
            }
        }

        public int BizPartCount
        {
            get
            {
                int result = 0;
                // Sums each area's own part count; e.g. areas holding 2 and 5 parts give 7. Count
                // is re-read on every pass, which only queries on the first load.
                for (int i = 0; i < Count; i++)
                {
                    result += this[i].Count;
                }

                return result;
            }
        }

        public IDocumentArea this[int AIndex]
        {
            get
            {
                // Goes through Count, so indexing also loads the areas first.
                if (AIndex >= 0 && AIndex < Count)
                {
                    return (IDocumentArea)(m_List[AIndex]);
                }

                return null;
            }
        }

        private CPartDocumentManager PartDocManager
        {
            // Owner must be a CPartDocumentManager; RowToObject uses it to draw serial numbers.
            get { return (CPartDocumentManager)(Owner); }
        }

        /// <summary>
        /// 记录标识
        /// </summary>
        public long RID
        {
            get
            {
                // Int64.Parse works on the column's string form, so an empty or non-numeric value
                // throws FormatException.
                return Int64.Parse(Row["m_rid"].ToString());
            }
            set
            {
                Row["m_rid"] = value;
            }
        }

        /// <summary>
        /// 项目编码
        /// </summary>
        public string ProjectID
        {
            get
            {
                return Row[PartDocumentFieldDefine.ProjectID].ToString();
            }
            set
            {
                Row[PartDocumentFieldDefine.ProjectID] = value;
            }
        }

        public override string ID
        {
            get
            {
                return Row[PartDocumentFieldDefine.DocumentID].ToString();
            }
            set
            {
                Row[PartDocumentFieldDefine.DocumentID] = value;
            }
        }

        public long SN
        {
            get
            {
                return Int64.Parse(Row["m_sn"].ToString());
            }
            set
            {
                Row["m_sn"] = value;
            }
        }

        /// <summary>
        /// 机构编码
        /// </summary>
        public string OrganCode
        {
            get
            {
                return Row["m_organ_code"].ToString();
            }
            set
            {
                Row["m_organ_code"] = value;
            }
        }

        /// <summary>
        /// 机构名称
        /// </summary>
        public string OrganName
        {
            get
            {
                return Row["m_organ_name"].ToString();
            }
            set
            {
                Row["m_organ_name"] = value;
            }
        }

        /// <summary>
        /// 订单编码
        /// </summary>
        public string OrderCode
        {
            // Not backed by a row column; this document returns no order code.
            get { return String.Empty; }
        }

        /// <summary>
        /// 单据签名
        /// </summary>
        public string DocToken
        {
            get
            {
                return Row["m_doc_token"].ToString();
            }
            set
            {
                Row["m_doc_token"] = value;
            }
        }

        /// <summary>
        /// 销售积分单编码
        /// </summary>
        public string CBillCode
        {
            get
            {
                return Row["m_cbill_code"].ToString();
            }
            set
            {
                Row["m_cbill_code"] = value;
            }
        }

        /// <summary>
        /// 设计单编码
        /// </summary>
        public string Code
        {
            get
            {
                return Row["m_code"].ToString();
            }
            set
            {
                Row["m_code"] = value;
            }
        }

        /// <summary>
        /// 设计单名称
        /// </summary>
        public string Name
        {
            get
            {
                return Row["m_name"].ToString();
            }
            set
            {
                Row["m_name"] = value;
            }
        }

        /// <summary>
        /// 客户编码
        /// </summary>
        public string CustomerID
        {
            get
            {
                return Row["m_customer_id"].ToString();
            }
            set
            {
                // The ID is stored only when it resolves to a customer, and the name and phone
                // columns are filled from that customer at the same time. An unknown ID shows a
                // prompt and leaves all three columns unchanged.
                CCustomer LCustomer = RevertCustomer(value);
                if (LCustomer != null)
                {
                    Row["m_customer_name"] = LCustomer.Name;
                    Row["m_customer_phone"] = LCustomer.Phone;
                    Row["m_customer_id"] = value;
                }
                else
                {
                    CPromptBox.Execute(GetLocalString("系统提示"), GetLocalString("客户不存在！"));
                }
            }
        }

        /// <summary>
        /// 客户名称
        /// </summary>
        public string CustomerName
        {
            get
            {
                return Row["m_customer_name"].ToString();
            }
            set
            {
                Row["m_customer_name"] = value;
            }
        }

        public string CustomerPhone
        {
            get
            {
                string phone = Row["m_customer_phone"].ToString();
                // An empty phone is filled from the customer record on read, using the stored
                // customer ID.
                if (string.IsNullOrEmpty(phone))
                {
                    CCustomer LCustomer = RevertCustomer(CustomerID);
                    if (LCustomer != null)
                    {
                        Row["m_customer_phone"] = LCustomer.Phone;
                        // AcceptChanges commits the whole row, so this back-fill and any other
                        // pending edit on the row no longer count as changes.
                        Row.AcceptChanges();
                        phone = LCustomer.Phone;
                    }
                }
                return phone;
            }
            set { Row["m_customer_phone"] = value; }
        }

        /// <summary>
        /// 总价（优惠前的价格）
        /// </summary>
        public double SumMoney
        {
            get
            {
                // Double.Parse on the string form throws on an empty column, unlike RowToObject,
                // which parses with TryParse and falls back to 0.
                return Double.Parse(Row["m_sum_money"].ToString());
            }
            set
            {
                Row["m_sum_money"] = value;
            }
        }

        /// <summary>
        /// 优惠价格
        /// </summary>
        public double DiscountMoney
        {
            get
            {
                return Double.Parse(Row["m_discount_money"].ToString());
            }
            set
            {
                Row["m_discount_money"] = value;
            }
        }

        /// <summary>
        /// 实际收费
        /// </summary>
        public double ActualMoney
        {
            get
            {
                return Double.Parse(Row["m_actual_money"].ToString());
            }
            set
            {
                Row["m_actual_money"] = value;
            }
        }

        /// <summary>
        /// 报价日期
        /// </summary>
        public DateTime QuotePriceDate
        {
            get
            {
                // Convert.ToDateTime throws InvalidCastException on DBNull, so a date must be
                // stored before this is read.
                return Convert.ToDateTime(Row["m_quote_date"]);
            }
            set
            {
                Row["m_quote_date"] = value;
            }
        }

        /// <summary>
        /// 有效日期
        /// </summary>
        public DateTime UsefullifeDate
        {
            get
            {
                return Convert.ToDateTime(Row["m_usefullife_date"]);
            }
            set
            {
                Row["m_usefullife_date"] = value;
            }
        }

        /// <summary>
        /// 发货日期
        /// </summary>
        public DateTime ShipmentDate
        {
            get
            {
                return Convert.ToDateTime(Row["m_shipment_date"]);
            }
            set
            {
                Row["m_shipment_date"] = value;
            }
        }

        /// <summary>
        /// 发货地点
        /// </summary>
        public string ShipmentAddress
        {
            get
            {
                return Row["m_shipment_address"].ToString();
            }
            set
            {
                Row["m_shipment_address"] = value;
            }
        }

        /// <summary>
        /// 销售员
        /// </summary>
        public string Undertaker
        {
            get
            {
                return Row["m_undertaker"].ToString();
            }
            set
            {
                Row["m_undertaker"] = value;
            }
        }

        /// <summary>
        /// 电话
        /// </summary>
        public string Phone
        {
            get
            {
                return Row["m_phone"].ToString();
            }
            set
            {
                Row["m_phone"] = value;
            }
        }

        /// <summary>
        /// 移动电话
        /// </summary>
        public string MobilePhone
        {
            get
            {
                return Row["m_mobile_phone"].ToString();
            }
            set
            {
                Row["m_mobile_phone"] = value;
            }
        }

        /// <summary>
        /// 传真
        /// </summary>
        public string Fax
        {
            get
            {
                return Row["m_fax"].ToString();
            }
            set
            {
                Row["m_fax"] = value;
            }
        }

        /// <summary>
        /// 邮件地址
        /// </summary>
        public string Email
        {
            get
            {
                return Row["m_email"].ToString();
            }
            set
            {
                Row["m_email"] = value;
            }
        }

        /// <summary>
        /// 备注
        /// </summary>
        public string Remark
        {
            get
            {
                return Row["m_remark"].ToString();
            }
            set
            {
                Row["m_remark"] = value;
            }
        }

        public int OrderStatus
        {
            get
            {
                // Holds the numeric value of an EOrderStatus member; RowToObject and ReferOrder
                // set it.
                return ExConvert.ToInt32(this.Row["m_order_status"]);
            }
            set
            {
                this.Row["m_order_status"] = value;
            }
        }

        #endregion

        #region 构造函数

        /// <summary>
        /// Leaves every service null; area, customer and order members need the other constructor.
        /// </summary>
        public CPartDocument()
        {
        }

        /// <summary>
        /// Wires the services the document delegates to; the config role and data access go to the
        /// base controller and are reused by the lazily created part service.
        /// </summary>
        public CPartDocument(IOrderCommit ApplyOrderSvc, CDocAreaManager ADocAreaManager,
            IQueryCustomerSvc AQueryCustomerSvc, ISysConfigRole ASysConfigRole, IDataAccess ADataSvc)
            : base(ASysConfigRole, ADataSvc)
        {
            m_ApplyOrderSvc = ApplyOrderSvc;
            m_QueryCustomerSvc = AQueryCustomerSvc;
            m_DocAreaManager = ADocAreaManager;
        }

        #endregion

        public void RegisterOpenDocEvent(OpenDocThinkEvent AEvent)
        {
            // Only one callback is kept, and a later registration replaces it. Open and Close
            // invoke it directly, so it must be registered before either is called.
            OnOpenDocThink = AEvent;
        }

        private CPartService FindPartSvc()
        {
            if (m_PartService == null)
            {
                m_PartService = new CPartService(m_SysConfigRole, DataSvc);
            }

            return m_PartService;
        }

        private CCustomer RevertCustomer(string ACustomerID)
        {
            // Queries only when nothing is cached or the ID differs from the cached one (compared
            // with SameText), so repeated lookups of the same ID cost one query.
            if (m_Customer == null ||
                !CCommonOperation.SameText(ACustomerID, m_Customer.CustomerID))
            {
                if (m_QueryCustomerSvc != null)
                {
                    m_Customer = (CCustomer)m_QueryCustomerSvc.QueryCustomerByID(ACustomerID);
                }
            }

            return m_Customer;
        }

        #region IPartDocument 成员

        /// <summary>
        /// 新创建一个区域
        /// </summary>
        /// <returns></returns>
        public IDocumentArea CreateDocArea()
        {
            // The manager builds the area for this document's project and ID, and the area
            // receives a back reference and the document's token. It is not in this document's
            // list until Add succeeds.
            CDocumentArea LArea = (CDocumentArea)m_DocAreaManager.CreateDocumentArea(ProjectID, ID);
            LArea.PartDocument = this;
            LArea.DocToken = this.DocToken;
            return LArea;
        }

        /// <summary>
        /// 添加一个新的区域
        /// </summary>
        /// <param name="ADocumentArea"></param>
        /// <returns></returns>
        public bool Add(IDocumentArea ADocumentArea)
        {
            bool result = false;

            // The area joins the local list only after the manager accepts it, keeping the list in
            // step with what was stored.
            result = m_DocAreaManager.Add(ADocumentArea);
            if (result)
            {
                m_List.Add(ADocumentArea);
            }

            return result;
        }

        /// <summary>
        /// 保存区域
        /// </summary>
        /// <param name="ADocumentArea"></param>
        /// <returns></returns>
        public bool Save(IDocumentArea ADocumentArea)
        {
            return m_DocAreaManager.Save(ADocumentArea);
        }

        /// <summary>
        /// 删除区域
        /// </summary>
        /// <param name="ADocumentArea"></param>
        /// <returns></returns>
        public bool Remove(IDocumentArea ADocumentArea)
        {
            // The local entry is dropped only when the manager's removal succeeds; the Contains
            // check skips areas that were never in the local list.
            bool result = m_DocAreaManager.Remove(ADocumentArea);
            if (result && m_List.Contains(ADocumentArea))
            {
                m_List.Remove(ADocumentArea);
            }

            return result;
        }

        public bool BatchSave()
        {
            // Collects only top-level parts (Parent null) from the areas already in the list;
            // iterating m_List directly does not trigger Load.
            List<IBizPart> LBizPartList = new List<IBizPart>();

            foreach (CDocumentArea LArea in m_List)
            {
                for (int i = 0; i < LArea.Count; i++)
                {
                    CBizPart LPart = (CBizPart)LArea[i];
                    if (LPart.Parent == null)
                    {
                        LBizPartList.Add(LPart);
                    }
                }
            }

            // Short-circuits, so with no top-level parts the manager is not called and the result
            // is false. E.g. two areas holding one root part each send a list of 2.
            return LBizPartList.Count > 0 && m_DocAreaManager.BatchSave(LBizPartList);
        }

        #endregion

        /// <summary>
        /// 部件分割
        /// </summary>
        /// <returns></returns>
        public bool PartPartition()
        {
            bool result = false;

            // The manager receives the whole document, not a single area.
            result = m_DocAreaManager.PartPartition(this);

            return result;
        }

        #region Load 部分

        private bool Load()
        {
            // The flag is set before the query, so an empty or null result is not retried until
            // Refresh or ClearAll resets it.
            if (!m_IsLoaded)
            {
                if (m_List == null)
                {
                    m_List = new ArrayList();
                }

                m_IsLoaded = true;
                // Areas are looked up by organ code and document ID.
                CDocAreaList LDocAreaList = (CDocAreaList)m_DocAreaManager.QueryAreaByDocument(OrganCode, ID);
                if (LDocAreaList != null)
                {
                    foreach (IDocumentArea LArea in LDocAreaList)
                    {
                        // Areas already present are skipped so none is added twice; each newly
                        // taken area gets its back reference to this document.
                        if (!m_List.Contains(LArea))
                        {
                            ((CDocumentArea)LArea).PartDocument = this;
                            m_List.Add(LArea);
                        }
                    }
                }
            }

            // Returns true on every path, so callers that test it never see false.
            return m_IsLoaded;
        }

        #endregion

        public IDocumentArea QueryAreaByID(string AAreaID)
        {
            IDocumentArea result = null;
            if (Count > 0)
            {
                // Uses an ordinal case-insensitive comparison, so IDs a1 and A1 match. It returns
                // the first match, or null when none matches, and Count loads the areas first.
                for (int i = 0; i < Count; i++)
                {
                    IDocumentArea LArea = this[i];
                    if (LArea.ID.Equals(AAreaID, StringComparison.OrdinalIgnoreCase))
                    {
                        result = LArea;
                        break;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// 移动器件
        /// </summary>
        /// <param name="ASourcePart"></param>
        /// <param name="ATargetArea"></param>
        /// <returns></returns>
        public bool MoveBizPart(IDocumentArea ATargetArea, IBizPart ATargetParentPart, IBizPart ASourcePart)
        {
            return m_DocAreaManager.MoveBizPart(ATargetArea, ATargetParentPart, ASourcePart);
        }

        public override void RowToObject(DataRow ARow)
        {
            // New or detached rows get a fresh serial drawn from the owning manager; for other
            // rows the source m_sn is not copied.
            if (ARow.RowState == DataRowState.Added ||
                ARow.RowState == DataRowState.Detached)
            {
                SN = PartDocManager.GetSn("m_sn");
            }

            //记录标识
            RID = Int64.Parse(ARow["m_rid"].ToString());
            // Optional columns are copied only when the source table has them, so rows from
            // narrower queries still load.
            if (ARow.Table.Columns.Contains("m_organ_code"))
            {
                Row["m_organ_code"] = ARow["m_organ_code"];
            }

            if (ARow.Table.Columns.Contains("m_organ_name"))
            {
                Row["m_organ_name"] = ARow["m_organ_name"];
            }
            
            // Status mapping: a New source status becomes Designing, a missing column also gives
            // Designing, and any other value is copied unchanged.
            if (ARow.Table.Columns.Contains("m_order_status"))
            {
                EOrderStatus LStatus = (EOrderStatus)ExConvert.ToInt32(ARow["m_order_status"]);
                if (LStatus == EOrderStatus.New)
                {
                    OrderStatus = (int)EOrderStatus.Designing;
                }
                else
                {
                    Row["m_order_status"] = ARow["m_order_status"];
                }
            }
            else
            {
                OrderStatus = (int)EOrderStatus.Designing;
            }
            if (ARow.Table.Columns.Contains("m_cbill_code"))
            { 
                this.CBillCode = ARow["m_cbill_code"].ToString(); 
            }

            if (ARow.Table.Columns.Contains("m_doc_token"))
            {
                Row["m_doc_token"] = ARow["m_doc_token"].ToString();
            }

            // These columns are required; if the source table lacks one, the DataRow indexer
            // throws ArgumentException.
            Row[PartDocumentFieldDefine.ProjectID] = ARow[PartDocumentFieldDefine.ProjectID];
            //单据序列号
            Row[PartDocumentFieldDefine.DocumentID] = ARow[PartDocumentFieldDefine.DocumentID].ToString();
            //设计单编码
            Row["m_code"] = ARow["m_code"].ToString();
            //设计单名称
            Row["m_name"] = ARow["m_name"].ToString();
            string LCustomerID = ARow["m_customer_id"].ToString();
            // The customer name comes from the customer lookup, not the source row. If the lookup
            // finds nothing, the existing name stays while the ID is still copied.
            CCustomer LCustomer = RevertCustomer(LCustomerID);
            if (LCustomer != null)
            {
                Row["m_customer_name"] = LCustomer.Name;
            }
            Row["m_customer_id"] = LCustomerID; //客户ID

            Row["m_customer_phone"] = ARow["m_customer_phone"]; //客户电话

            //总报价
            double LNum = 0;
            // TryParse sets LNum to 0 on failure, so reusing LNum cannot carry an earlier amount
            // over; e.g. an empty m_discount_money stores 0.
            Double.TryParse(ARow["m_sum_money"].ToString(), out LNum);
            SumMoney = LNum;

            //报价优惠总额
            Double.TryParse(ARow["m_discount_money"].ToString(), out LNum);
            DiscountMoney = LNum;

            //费用总额
            Double.TryParse(ARow["m_actual_money"].ToString(), out LNum);
            ActualMoney = LNum;
            //报价日期
            Row["m_quote_date"] = ARow["m_quote_date"]; 
            //有效期
            Row["m_usefullife_date"] = ARow["m_usefullife_date"];

            Row["m_shipment_address"] = ARow["m_shipment_address"];
            Row["m_undertaker"] = ARow["m_undertaker"];
            Row["m_phone"] = ARow["m_phone"];
            Row["m_mobile_phone"] = ARow["m_mobile_phone"];
            Row["m_fax"] = ARow["m_fax"];
            Row["m_email"] = ARow["m_email"];
            Row["m_remark"] = ARow["m_remark"];
            Row["m_shipment_date"] = ARow["m_shipment_date"];
        }

        public IBizPartList QueryLeafBizPart()
        {
            CBizPartList LBizPartList = null;
            // When not yet loaded, it loads once and calls itself. Load has set m_IsLoaded, so
            // that second call takes this branch and ends.
            if (m_IsLoaded)
            {
                LBizPartList = new CBizPartList();
                if (m_List.Count > 0)
                {
                    foreach (CDocumentArea LArea in m_List)
                    {
                        // Each area contributes its own leaf parts, giving one flat list across
                        // areas in list order.
                        CBizPartList LPartList = (CBizPartList)LArea.QueryLeafBizPart();
                        foreach (CBizPart LPart in LPartList)
                        {
                            LBizPartList.Add(LPart);
                        }
                    }
                }
            }
            else
            {
                Load();
                LBizPartList = (CBizPartList)this.QueryLeafBizPart();
            }


            return LBizPartList;
        }

        public DateTime CreateUsefulllifeDate(DateTime AQuoteDate)
        {
            // The validity and shipment dates are both one month after the quote date. AddMonths
            // clamps to the target month's last day, so the 31st followed by a 30-day month gives
            // the 30th. Only the validity date is returned.
            UsefullifeDate = AQuoteDate.AddMonths(1);
            ShipmentDate = AQuoteDate.AddMonths(1);
            return UsefullifeDate;
        }

        /// <summary>
        /// 取消设计
        /// </summary>
        public void Cancel()
        {
            // Empties each area but keeps the areas in the list, unlike ClearAll.
            ClearProductByArea() ;
        }

        public override void Refresh()
        {
            // With the flag false, Load queries the manager again; ClearAll drops the current
            // areas first, so reloaded areas are not merged with old entries.
            m_IsLoaded = false;
            ClearAll();
            Load();
        }

        public void Open()
        {
            Load();
            // Loads first so the areas exist before the callback receives DesignBill.
            OnOpenDocThink("DesignBill"); //通知档案类型视图变化
        }

        /// <summary>
        /// 关闭
        /// </summary>
        public void Close()
        {
            ClearAll();
            // Clearing resets the load flag, so a later access reloads the areas from the manager.
            OnOpenDocThink("All");
        }

        public void ClearProductByArea()
        {
            // Iterates the areas already loaded without triggering Load.
            foreach (CDocumentArea LArea in m_List)
            {
                LArea.Clear();
            }
        }

        public void ClearAll()
        {
            m_IsLoaded = false;
            // Each area is cleared before the list itself is emptied.
            if (m_List != null && m_List.Count > 0)
            {
                foreach (CDocumentArea LArea in m_List)
                {
                    LArea.Clear();
                }
                m_List.Clear();
            }
        }

        public void SetProductDeleteFlag(string APartID, bool ADelete)
        {
            // Delete flags are allowed only with caching off; in cache mode this throws before any
            // service call.
            if (CacheMode == ECacheMode.True)
            {
                throw (new Exception(GetLocalString("缓存模式不允许设置删除产品标志")));
            }
            CPartService LPartSvc = FindPartSvc();
            if (LPartSvc != null)
            {
                // Identifies the product by this document's ID together with the part ID.
                LPartSvc.SetProductDeleteFlag(ID, APartID, ADelete);
            }
        }

        public bool SetProductLocation(string APartID, string AMatrix)
        {
            bool result = false;
            CPartService LPartSvc = FindPartSvc();
            if (LPartSvc != null)
            {
                // Returns false when no part service is available; otherwise it returns the
                // service's result for this document and part.
                result = LPartSvc.SetProductLocation(ID, APartID, AMatrix);
            }

            return result;
        }

        public string GetProductLocation(string APartID)
        {
            string result = String.Empty;
            CPartService LPartSvc = FindPartSvc();
            if (LPartSvc != null)
            {
                result = LPartSvc.GetProductLocation(ID, APartID);
            }

            return result;
        }

        /// <summary>
        /// 提交保存
        /// </summary>
        /// <returns></returns>
        public bool CommitSave()
        {
            bool result = false;
            // As in SetProductDeleteFlag, committing is refused in cache mode with an exception.
            if (CacheMode == ECacheMode.True)
            {
                throw (new Exception(GetLocalString("缓存模式不允许删除产品")));
            }
            if (m_DocAreaManager != null)
            {
                // Commits by document ID; the result is false when no area manager was supplied.
                result = m_DocAreaManager.CommitSave(ID);
            }

            return result;
        }

        /// <summary>
        /// 保存单据信息发生冲突时,需要重刷单据信息
        /// </summary>
        public void ReloadFromDB()
        {
            // Same as Refresh: discards the loaded areas and reloads them.
            Refresh();
        }

        private CDocumentArea FindArea(string AreaID)
        {
            // Linear scan of the areas already loaded, matched with SameText; unlike QueryAreaByID
            // it does not trigger Load.
            CDocumentArea LArea = null;
            if (m_List != null && m_List.Count > 0)
            {
                foreach (CDocumentArea _Item in m_List)
                {
                    if (CCommonOperation.SameText(_Item.ID, AreaID))
                    {
                        LArea = _Item;
                        break;
                    }
                }
            }
            return LArea;
        }

        public IBizPartList FindExportPart()
        {
            // Throws on every call.
            throw (new Exception(GetLocalString("FindExportPart()该方法已过时")));
        }

        private CQuotePriceBillClientService FindReportSvc()
        {
            if (m_ReportSvc == null)
            {
                // The quote-price service is built with the config role and no data access.
                m_ReportSvc = new CQuotePriceBillClientService(m_SysConfigRole, null);
            }

            return m_ReportSvc;
        }

        public string CreateQuotePriceBill(string AQuoteBillID, string ADocID)
        {
            string result = string.Empty;

            CQuotePriceBillClientService LRptSvc = FindReportSvc();
            if (LRptSvc != null)
            {
                // Both IDs are passed through; the result stays empty when no service is
                // available.
                result = LRptSvc.CreateQuotePriceBill(AQuoteBillID, ADocID);
            }

            return result;
        }

        public string CreateQuotePriceBillBySort(string AQuoteBillID, string ADocID)
        {
            string result = string.Empty;

            CQuotePriceBillClientService LRptSvc = FindReportSvc();
            if (LRptSvc != null)
            {
                result = LRptSvc.CreateQuotePriceBillBySort(AQuoteBillID, ADocID);
            }

            return result;
        }

        public string CreateQuotePriceBillByArea(string AQuoteBillID, string ADocID)
        {
            string result = string.Empty;

            CQuotePriceBillClientService LRptSvc = FindReportSvc();
            if (LRptSvc != null)
            {
                result = LRptSvc.CreateQuotePriceBillByArea(AQuoteBillID, ADocID);
            }

            return result;
        }

        public IBizPart QueryProduct(string AProductID)
        {
            return m_DocAreaManager.QueryProduct(AProductID);
        }

        /// <summary>
        /// 提交订单
        /// </summary>
        /// <returns></returns>
        public bool ReferOrder()
        {
            bool result = false;
            if (m_ApplyOrderSvc != null)
            {
                CPartService LPartSvr = FindPartSvc();
                if (LPartSvr != null)
                {
                    // A document changed since its last quote is refused with a message box and
                    // false, and the order service is not called.
                    if (LPartSvr.GetPartDocUpdateFlag(this.ID))
                    {
                        MessageBox.Show(GetLocalString("该设计单已被修改，请重新报价后再提交订单"));
                    }
                    else
                    {
                        result = m_ApplyOrderSvc.ReferOrder(ID);
                        if (result)
                        {
                            // On success the status becomes Saved locally and is also written
                            // through the part service for this document.
                            OrderStatus = (int)EOrderStatus.Saved;
                            LPartSvr.SetDesignBillStatus(ID, OrderStatus);
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// 删除订单
        /// </summary>
        /// <returns></returns>
        public bool DeleteOrder()
        {
            bool result = false;
            if (m_ApplyOrderSvc != null)
            {
                // Deletes by organ code and document ID; the result is false when no order service
                // was supplied.
                result = m_ApplyOrderSvc.DeleteOrder(OrganCode, ID);
            }

            return result;
        }
    }
}
