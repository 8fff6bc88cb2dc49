/*
 * Wraps one row of the order table as a part document whose areas are fetched lazily from the
 * document-area manager. Every data property reads or writes a column of the inherited Row. Load
 * is reached through Count, the indexer, BizPartCount, QueryLeafBizPart and Open; it fills m_List
 * once and points each area back at this order as its PartDocument. m_IsLoaded and m_List are the
 * shared state: Refresh and ClearAll reset them so the next Load asks the manager again. Most
 * editing operations from IPartDocument are refused with a message box, and Open and Close report
 * intent through the delegate set by RegisterOpenDocEvent.
 */
using System;
using System.Collections ;
using quaveTia.Common ;
using quaveTia.Client.Common;
using Albelia.BizPlatform.Common;
using System.Windows.Forms;
using Albelia.PartPlatform.Common.PartModel;

namespace Albelia.BizPlatform.Client 
{
    /// <summary>
    /// 初始化报价订单基础信息
    /// </summary>
    public class COrder : CBaseControllerEx, IPartDocument
	{
        /// <summary>
        /// 当前客户段报价文档管理器的一个实例
        /// </summary>
        private CDocAreaManager m_DocAreaManager = null;
        /// <summary>
        /// 订单审核的提供者
        /// </summary>
        private IOrderAuditProvider m_AOrderAuditProvider = null;
        /// <summary>
        /// 向意图处理器传递文档操作意图
        /// </summary>
        private OpenDocThinkEvent OnOpenDocThink;

        /// <summary>
        /// This constructor leaves m_DocAreaManager null, so anything that reaches Load needs an
        /// order built with the three-argument constructor instead.
        /// </summary>
        public COrder()
        {
        }

        /// <summary>
        /// 订单构造函数
        /// </summary>
        /// <param name="ASysConfigRole">系统配置角色</param>
        /// <param name="ADocAreaManager">报价文档管理器</param>
        /// <param name="AOrderAuditProvider">订单审核的提供者</param>
        public COrder(ISysConfigRole ASysConfigRole, CDocAreaManager ADocAreaManager, IOrderAuditProvider AOrderAuditProvider)
            : base(ASysConfigRole)
        {
            this.m_DocAreaManager = ADocAreaManager;
            this.m_AOrderAuditProvider = AOrderAuditProvider;
        }

        public ECacheMode CacheMode
        {
            get
            {
                return m_CacheMode;
            }
            set
            {
                m_CacheMode = value;
            }
        }
        #region 属性
        /// <summary>
        /// The getter converts the cell to text and then uses Int64.Parse. A DBNull cell turns into
        /// an empty string, which makes Parse throw FormatException; SN below follows the same
        /// rule.
        /// </summary>
        public Int64 RID
        {
            get
            {
                return Int64.Parse(Row["m_rid"].ToString());
            }
            set
            {
                Row["m_rid"] = value;
            }
        }
        public Int64 SN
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
        /// 客户端ID
        /// </summary>
        public string OrganCode
        {
            // The manager's CreateCtrlItem sets this from the local user. Load passes it, together
            // with ID, to the area manager to find this order's areas.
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
        /// 客户端名称
        /// </summary>
        public string OrganName
        {
            // The manager's FillObject writes this column from the organ manager before the row
            // reaches the order.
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
		/// 产品节点ID
		/// </summary>
        public override string ID
        {
            // ID is the DesignBillID column, not m_order_id. This value is what Load passes to
            // QueryAreaByDocument and what the manager sends to the service for cancel and audit
            // calls.
            get
            {
                return Row[TOrderFieldDefine.DesignBillID].ToString();
            }
            set
            {
                Row[TOrderFieldDefine.DesignBillID] = value;
            }
        }
        /// <summary>
        /// 订单ID
        /// </summary>
        public string OrderID
        {
            // m_order_id is the column the manager's FindObject and FindOrder filter on.
            get
            {
                return Row["m_order_id"].ToString();
            }
            set
            {
                Row["m_order_id"] = value;
            }
        }

        /// <summary>
        /// 订单号
        /// </summary>
        public string OrderCode
        {
            // After a successful status change, the manager passes this value to SetOrderStatus as
            // the key to look up.
            get
            {
                return Row["m_order_code"].ToString();
            }
            set
            {
                Row["m_order_code"] = value;
            }
        }

        /// <summary>
        /// 订单编码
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
        /// 订单名称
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
        /// 客户ID
        /// </summary>
        public string CustomerID
        {
            get
            {
                return Row["m_customer_id"].ToString();
            }
            set
            {
                Row["m_customer_id"] = value;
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

        /// <summary>
        /// 客户电话
        /// </summary>
        public string CustomerPhone
        {
            get
            {
                return Row["m_customer_phone"].ToString();
            }
            set
            {
                Row["m_customer_phone"] = value;
            }
        }

        /// <summary>
        /// 总金额
        /// </summary>
        public double SumMoney
        {
            // The three money getters parse the cell's text with double.Parse. A DBNull cell
            // becomes an empty string and throws FormatException.
            get
            {
                return double.Parse(Row["m_sum_money"].ToString());
            }
            set
            {
                Row["m_sum_money"] = value; ;
            }
        }
        /// <summary>
        /// 折扣发生的金额
        /// </summary>
        public double DiscountMoney
        {
            get
            {
                return double.Parse(Row["m_discount_money"].ToString());
            }
            set
            {
                Row["m_discount_money"] = value;
            }
        }
        /// <summary>
        /// 实际金额
        /// </summary>
        public double ActualMoney
        {
            get
            {
                return double.Parse(Row["m_actual_money"].ToString());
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
            // Convert.ToDateTime throws InvalidCastException on a DBNull cell. The quote, validity
            // and shipment date getters all read their column this way.
            get
            {
                return System.Convert.ToDateTime(Row["m_quote_date"]);
            }
            set
            {
                Row["m_quote_date"] = value;
            }
        }

        /// <summary>
        /// 报价有效期
        /// </summary>
        public DateTime UsefullifeDate
        {
            get
            {
                return System.Convert.ToDateTime(Row["m_usefullife_date"]);
            }
            set
            {
                Row["m_usefullife_date"] = value;
            }
        }
        /// <summary>
        /// 送货日期
        /// </summary>
        public DateTime ShipmentDate
        {
            get
            {
                return System.Convert.ToDateTime(Row["m_shipment_date"]);
            }
            set
            {
                Row["m_shipment_date"] = value;
            }
        }

        /// <summary>
        /// 送货地址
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
        /// 承办人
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
        /// 客户端电话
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
        /// 手机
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
        /// 邮件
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
        /// 订单状态
        /// </summary>
        public int OrderStatus
        {
            // Holds the integer value of an EOrderStatus. The manager filters on it and sets it
            // through int casts.
            get
            {
                return ExConvert.ToInt32(Row["m_order_status"]);
            }
            set
            {
                Row["m_order_status"] = value;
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
        #endregion

        #region 成员函数
        /// <summary>
        /// Keeps a single delegate and replaces any earlier one. Open and Close invoke it without a
        /// null check, so it must be set before either runs.
        /// </summary>
        public void RegisterOpenDocEvent(OpenDocThinkEvent AEvent)
        {
            OnOpenDocThink = AEvent;
        }

        private ECacheMode m_CacheMode = ECacheMode.True;

        /// <summary>
        /// 载入，由于在大多数情况下，只需要订单的基本信息，所以传统模式通过扩展属性进行加载，潜规则中
        /// 产品级以上所有的文档都不可用，所以CacheMode设置为True
        /// </summary>
        /// <returns>是否已载入</returns>
        private bool Load()
        {
            // Runs only on the first call after construction, Refresh or ClearAll. m_IsLoaded is
            // set before the query, so a null result from the manager still counts as loaded. Load
            // therefore never queries twice in a row, which is what ends the recursion in
            // QueryLeafBizPart. Both branches leave m_IsLoaded true, so Load always returns true.
            if (!m_IsLoaded)
            {
                if (m_List == null)
                {
                    m_List = new ArrayList();
                }
                m_IsLoaded = true;
                IDocAreaList DocAreas = m_DocAreaManager.QueryAreaByDocument(OrganCode, ID); //一条放入订单中的产品线放在了一个区域里
                if (DocAreas != null)
                {
                    for (int i = 0; i < DocAreas.Count; i++)
                    {
                        IDocumentArea pa = DocAreas[i];
                        // ArrayList.Contains compares with Equals, so an area already in m_List is
                        // not attached twice. Each new area is cast to CDocumentArea (any other
                        // implementation throws InvalidCastException) and given this order as its
                        // PartDocument before it is listed.
                        if(!m_List.Contains(pa))
                        {
                            ((CDocumentArea)pa).PartDocument = this;
                            m_List.Add(pa);
                        }
                    }
                }
            }
            return m_IsLoaded;
        }

        /// <summary>
        /// 获得订单中的区域数量
        /// </summary>
        public int Count
        {
            // Reading Count triggers Load, so the indexer, BizPartCount and any loop bounded by
            // Count fetch the areas on first use. An order whose manager returns no areas reports
            // 0.
            get
            {
                int iResult = 0;
                if (m_List == null)
                {
                    m_List = new ArrayList();
                }
                if (Load())
                {
                    iResult = m_List.Count;
                }
                return iResult;
            }
        }

        /// <summary>
        /// 路径产品的数量，在客户端布局器中用于分页显示的控制，一个订单的产品总数应该由服务器给出
        /// </summary>
        public int BizPartCount
        {
            get
            {
                // Sums the Count of every area. For example, two areas holding 3 and 4 parts give
                // 7. Each step re-enters Count and the indexer, which call Load; after the first
                // pass Load returns at once.
                int iResult = 0;
                for (int i = 0; i < this.Count; i++)
                {
                    iResult = iResult + this[i].Count;
                }
                return iResult;
            }
        }

        /// <summary>
		/// 产品的索引器
		/// </summary>
		public IDocumentArea this[int AIndex]
		{
			get
			{
				// Bounds are checked against Count, which loads the areas if needed. An
				// out-of-range index returns null instead of throwing.
				if (AIndex >= 0 && AIndex < Count)
				{
					return (IDocumentArea)m_List[AIndex];
				}
				return null;
			}
		}

        /// <summary>
        /// 项目的OID
        /// </summary>
		public string ProjectID
        {
            get 
            { 
                return string.Empty; 
            }
        }

        /// <summary>
        /// 获取订单中所有的叶级节点
        /// </summary>
        public IBizPartList QueryLeafBizPart()
        {
            IBizPartList list = null;
            // When loaded, builds a new CBizPartList by appending each area's leaf parts in m_List
            // order. For example, areas with 2 and 3 leaves give 5 entries. An order with no areas
            // returns an empty list, not null.
            if (m_IsLoaded)
            {
                list = new CBizPartList();
                if (m_List.Count > 0)
                {
                    foreach (IDocumentArea da in m_List)
                    {
                        IBizPartList templist = da.QueryLeafBizPart();
                        for (int i = 0; i < templist.Count; i++)
                        {
                            IBizPart part = templist[i];
                            list.Add(part);
                        }
                    }
                }
            }
            else
            {
                // Load has just set m_IsLoaded, so the second call takes the first branch and the
                // recursion stops after one level.
                Load();//会产生订单加载递归
                list = QueryLeafBizPart();
            }
            return list;
        }

        /// <summary>
		/// 创建报价文档对象
		/// </summary>
		/// <returns>创建的新对象的引用</returns>
		public IDocumentArea CreateDocArea()
		{
            // This method and every later one whose body shows a message box refuse the operation.
            // Nothing changes, and the caller gets null, false, an empty string, DateTime.Now, or
            // nothing for void methods.
            MessageBox.Show("订单没有此功能！.");
			return null;
		}

		/// <summary>
        /// 将指定的区域File添加到当前文档集中
		/// </summary>
		/// <param name="ADocumentArea">区域对象</param>
		/// <returns>是否已添加</returns>
        public bool Add(IDocumentArea ADocumentArea)
        {
            MessageBox.Show("订单没有此功能！.");
            return false;
		}

		/// <summary>
		/// 从当前文档集中移除指定的报价单
		/// </summary>
        /// <param name="ADocumentArea">区域对象</param>
		/// <returns>是否已移除</returns>
        public bool Remove(IDocumentArea ADocumentArea)
		{
            MessageBox.Show("订单没有此功能！.");
            return false;
		}

        /// <summary>
        /// 保存订单中的指定区域
        /// </summary>
        public bool Save(IDocumentArea ADocumentArea)
        {
            MessageBox.Show("订单没有此功能！.");
            return false;
        }

        public bool BatchSave()
        {
            MessageBox.Show("订单没有此功能！.");
            return false;
        }

        /// <summary>
        /// 按订货文档零件分区，即可生产区分
        /// </summary>
        /// <returns></returns>
        public bool PartPartition()
        {
            MessageBox.Show("订单没有此功能！.");
            return false;
        }

		/// <summary>
		/// 根据报价日期创建报价有效期
		/// </summary>
		/// <param name="AQuoteDate">报价日期</param>
		/// <returns>报价有效期</returns>
        public DateTime CreateUsefulllifeDate(DateTime AQuoteDate)
		{
            // The value returned is the current time, not a date derived from AQuoteDate.
            MessageBox.Show("订单没有此功能！.");
            return DateTime.Now;
        }

        /// <summary>
        /// 查询订单中带出厂的零件并返回BizPartList对象
        /// </summary>
        /// <returns>查询到的出厂零件的List</returns>
        public IBizPartList FindExportPart()
        {
            MessageBox.Show("订单没有此功能！.");
            return null;
        }

        #region 特殊功能函数
        /// <summary>
        /// 将指定的生产线从ATragetArea指定的作业区移动到ATargetParentPart的下级节点
        /// </summary>
        /// <param name="ATargetArea">移动的目标毫区域</param>
        /// <param name="ATargetParentPart">移动的目标父节点</param>
        /// <param name="ASourcePart">移动的主体对象</param>
        /// <returns>是否成功移动</returns>
        public bool MoveBizPart(IDocumentArea ATargetArea, IBizPart ATargetParentPart, IBizPart ASourcePart)
        {
            MessageBox.Show("订单没有此功能！.");
            return false;
        }

        /// <summary>
        /// 根据产品树状图生成报价单，将工艺路线放在报价清单项中
        /// </summary>
        /// <param name="AQuoteBillID">报价单ID</param>
        /// <param name="ADocID">文档ID</param>
        /// <returns></returns>
        public string CreateQuotePriceBill(string AQuoteBillID, string ADocID)
        {
            MessageBox.Show("订单没有此功能！.");
            return string.Empty;
        }
        /// <summary>
        /// 根据产品树状图生成报价单，将工艺路线放在报价清单项中,按照工序顺序排序
        /// </summary>
        /// <param name="AQuoteBillID">报价单ID</param>
        /// <param name="ADocID">文档ID</param>
        /// <returns></returns>
        public string CreateQuotePriceBillBySort(string AQuoteBillID, string ADocID)
        {
            MessageBox.Show("订单没有此功能！.");
            return string.Empty;
        }
        /// <summary>
        /// 根据产品树状图生成报价单，以生产线节点作为产品报价清单项，工艺路线用构造代码表示
        /// </summary>
        /// <param name="AQuoteBillID">报价单ID</param>
        /// <param name="ADocID">文档ID</param>
        /// <returns>构造好的报价单</returns>
        public string CreateQuotePriceBillByArea(string AQuoteBillID, string ADocID)
        {
            MessageBox.Show("订单没有此功能！.");
            return string.Empty;
        }

        /// <summary>
        /// 对产品进行定位，判断产品是在第几个区域当中
        /// </summary>
        /// <param name="AProductID">产品ID</param>
        /// <returns>产品对象</returns>
        public IBizPart QueryProduct(string AProductID)
        {
            MessageBox.Show("订单没有此功能！.");
            return null;
        }
        /// <summary>
        /// 订单中的生产线对象
        /// </summary>
        public bool ReferOrder()
        {
            // From here on, the message text goes through the base class's GetLocalString before
            // it is displayed.
            MessageBox.Show(base.GetLocalString("不能对订单执行该操作！"));
            return false;
        }

        /// <summary>
        /// 订单提交到服务器，生成新的订单回置资源管理器
        /// </summary>
        /// <returns>提交是否成功</returns>
        public bool CommitSave()
        {
            MessageBox.Show(base.GetLocalString("不能对订单执行该操作！"));
            return false;
        }

        public void ReloadFromDB()
        {
            MessageBox.Show(base.GetLocalString("不能对订单执行该操作！"));
        }

        public string GetProductLocation(string ABizPartID)
        {
            MessageBox.Show(base.GetLocalString("不能对订单执行该操作！"));
            return string.Empty;
        }

        public bool SetProductLocation(string ABizPartID, string AMatrix)
        {
            MessageBox.Show(base.GetLocalString("不能对订单执行该操作！"));
            return false;
        }

        public void SetProductDeleteFlag(string ABizPartID, bool ADelete)
        {
            MessageBox.Show(base.GetLocalString("不能对订单执行该操作！"));
        }

        public bool DirectSaveToDB(string AreaID, IPart APart)
        {
            MessageBox.Show(base.GetLocalString("不能对订单执行该操作！"));
            return false;
        }

        #endregion
        /// <summary>
        /// 关闭窗口，表示用户不打开该订单
        /// </summary>
        public void Cancel()
        {
            //清空产品
            ClearProductByArea();
		}

        /// <summary>
        /// 覆盖基类方法，刷新订单时，为了让Load重新加载订单中的作业区，将执行刷新
        /// 即使未经Load加载的订单，也将调用Refresh进行刷新，避免新建后未载入显示无法查看最新订单的
        /// 情况出现
        /// </summary>
        public override void Refresh()
        {
            //执行刷新，清空已加载的区域
            m_IsLoaded = false;
            // Load skips areas already in m_List, so the old areas must be cleared, deleted and
            // dropped first. Otherwise they would stay alongside the refetched ones. ClearAll also
            // resets m_IsLoaded itself, so Load is sure to query the manager.
            ClearAll();
            Load();
        }

        /// <summary>
        /// 双击订单，打开订单，调用布局器从服务器获得最新的订单
        /// </summary>
        public void Open()
        {
            // The areas are loaded before the "Order" intent is sent through the registered
            // delegate.
            Load();
            //发送订单意图，打开布局器
			OnOpenDocThink("Order");
        }

        /// <summary>
        /// 关闭订单，让布局器不打开订单
        /// </summary>
        public void Close()
        {
            // Unlike Cancel, which only empties the areas, Close deletes them, commits the area
            // manager and resets the loaded flag before sending the "All" intent.
            ClearAll();
            OnOpenDocThink("All");
        }
        /// <summary>
        /// 清空订单中的产品
        /// </summary>
        public void ClearProductByArea()
        {
            // Each area is cast to CDocumentArea and cleared but kept in m_List, and m_IsLoaded
            // does not change. Count therefore still reports the emptied areas, and Load will not
            // refetch them. m_List is iterated without a null check.
            foreach (CDocumentArea da in m_List)
            {
                da.Clear();
            }
        }

        /// <summary>
        /// 清空订单中的产品和报价区，这个函数只在Close和调起布局器之前执行用
        /// </summary>
        public void ClearAll()
        {
			// m_IsLoaded is reset even when the list is empty, so the next Count or Load queries
			// the manager again.
			m_IsLoaded = false;
            if (m_List != null && m_List.Count > 0)
			{
                // Every area is cleared before any area is deleted; both passes run over the same
                // list.
                foreach (CDocumentArea da in m_List)
                {
                    da.Clear();
                }
                foreach (CDocumentArea da in m_List)
                {
                    da.Delete();
                }
                m_DocAreaManager.AcceptChanges();//把新的记录重新定位到写修改的状态
                // Emptying m_List after the deletes lets a later Load add the refetched areas,
                // because it skips any area already listed.
                m_List.Clear();
            }
        }
        #endregion
    }
}
