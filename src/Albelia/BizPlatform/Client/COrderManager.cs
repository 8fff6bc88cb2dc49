/*
 * Client-side cache of orders: rows of a T_Order table, each wrapped in a COrder that also gets
 * the shared document-area manager and this manager as its audit provider. Queries go through the
 * COrderCS service, which is held in m_Svc and recreated on demand by FindOrderService. They pass
 * the returned table to FillData and then pick orders from the cached table by status, or by organ
 * code and order ID. Status changes go to the service first and are copied into the cached row
 * only when the service reports success. The open-document delegate must be registered before
 * orders are created, because CreateCtrlItem copies it into each new order.
 */
using System;
using System.Data;
using quaveTia.Common;
using quaveTia.Common.Data;

using Albelia.BizPlatform.Common;
using Albelia.Common;
using System.Windows.Forms;
using Albelia.BizPlatform.Client.Services;

namespace Albelia.BizPlatform.Client
{
	/// <summary>
	/// 订单管理器
	/// </summary>
	[System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
	public class COrderManager : CBaseManagerTemplateEx<COrder>, IOrderManager,IOrderAuditProvider
	{
        /// <summary>
        /// The two-argument constructor creates this and shares it with m_OrganManager. When the
        /// parameterless constructor leaves it null, FindOrderService creates one instead.
        /// </summary>
        COrderCS m_Svc;
		CDocAreaManager     m_DocAreaManager = null; //当前客户段报价文档管理器对象
		IUserInfo      m_LocalUserInfo  = null;
        COrganManager m_OrganManager = null;

        /// <summary>
        /// Looked up on first use and cached. If the lookup returns null, it is tried again on the
        /// next read.
        /// </summary>
        protected IUserInfo LocalUserInfo
        {
            get
            {
                if (m_LocalUserInfo == null)
                {
                    m_LocalUserInfo = base.FindLocalUserInfo();
                }
                return m_LocalUserInfo;
            }
        }

		/// <summary>
		/// This constructor leaves m_DocAreaManager and m_OrganManager null. GetOrganName then
		/// yields empty names, and GetOrganList needs an instance built with the other constructor.
		/// </summary>
		public COrderManager()
		{
		}

        /// <summary>
		/// 构造函数
		/// </summary>
        public COrderManager(ISysConfigRole ASysConfigRole, CDocAreaManager ADocAreaManager)
            : base("T_Order", ASysConfigRole)
		{
            m_DocAreaManager = ADocAreaManager;
            m_Svc = new COrderCS(m_SysConfigRole);
            // The organ manager reuses this service instance instead of creating its own.
            m_OrganManager = new COrganManager(m_SysConfigRole, m_Svc);
		}

        /// <summary>
        /// Returns null when the service returns no table; otherwise the table is wrapped in a
        /// CClientDataTable.
        /// </summary>
        public IClientDataTable QueryComponent(IDataParameterList AParams)
        {
            IClientDataTable x = null;
            ExDataTable y = FindOrderService().QueryComponent(AParams);
            if (y != null)
            {
                x = new CClientDataTable(y);
            }
            return x;
        }
        public IClientDataTable GetOrganList()
        {
            return m_OrganManager.GetOrganTable();
        }

        /// <summary>
        /// 向意图处理器传递文档操作意图
        /// </summary>
        private OpenDocThinkEvent OnOpenDocThink;

        #region IOrderManager 成员
        /// <summary>
        /// Only orders created after this call receive the delegate, because CreateCtrlItem copies
        /// the current value into each new order.
        /// </summary>
        public void RegisterOpenDocEvent(OpenDocThinkEvent AEvent)
        {
            OnOpenDocThink = AEvent;
        }

        private COrderCS FindOrderService()
        {
            if (m_Svc == null)
            {
                m_Svc = new COrderCS(m_SysConfigRole);
            }
            return m_Svc;
        }

        #endregion

		/// <summary>
		/// 创建订单数据表的结构
		/// </summary>
		protected override void CreateSchema()
		{
			// Columns are added unconditionally, so this must run once per table.
			// DataColumnCollection.Add throws DuplicateNameException for a name already present.
			if (m_DataTable == null) 
			{
				m_DataTable = new ExDataTable();
			}
            // Every column here is read or written by a COrder property under the same name. A
            // column renamed or removed here must change there too, and its type determines what
            // the COrder getters parse.
            m_DataTable.Columns.Add("m_rid", typeof(Int64));              //本条记录的唯一ID
            m_DataTable.Columns.Add("m_sn", typeof(Int64));							//记录的序号
            m_DataTable.Columns.Add("m_organ_code", typeof(string));     //客户端ID
            m_DataTable.Columns.Add("m_organ_name", typeof(string));   //客户端名称
            m_DataTable.Columns.Add(TOrderFieldDefine.DesignBillID, typeof(string));    //订单ID


            m_DataTable.Columns.Add("m_order_id", typeof(string));    //订单ID
            m_DataTable.Columns.Add("m_order_code", typeof(string));    //订单代码
            m_DataTable.Columns.Add("m_code", typeof(string));          //订单系统代号
            m_DataTable.Columns.Add("m_name", typeof(string));          //名称
            m_DataTable.Columns.Add("m_customer_id", typeof(string));           //客户ID
            m_DataTable.Columns.Add("m_customer_name", typeof(string));           //客户名称
            m_DataTable.Columns.Add("m_customer_phone", typeof(string));           //客户电话
            m_DataTable.Columns.Add("m_sum_money", typeof(System.Double));            //总金额
            m_DataTable.Columns.Add("m_discount_money", typeof(System.Double));            //折扣金额
            m_DataTable.Columns.Add("m_actual_money", typeof(System.Double));            //实际金额
            m_DataTable.Columns.Add("m_quote_date", typeof(System.DateTime));             //报价日期
            m_DataTable.Columns.Add("m_usefullife_date", typeof(System.DateTime));         //有效期日期
            m_DataTable.Columns.Add("m_undertaker", typeof(string));             //承办人
            m_DataTable.Columns.Add("m_shipment_address", typeof(string));     //送货地址
            m_DataTable.Columns.Add("m_phone", typeof(string));     //电话
            m_DataTable.Columns.Add("m_mobile_phone", typeof(string));     //手机
            m_DataTable.Columns.Add("m_fax", typeof(string));         //传真
            m_DataTable.Columns.Add("m_email", typeof(string)); //email
            m_DataTable.Columns.Add("m_remark", typeof(string));         //备注
            m_DataTable.Columns.Add("m_order_status", typeof(Int32));         //订单状态
            m_DataTable.Columns.Add("m_shipment_date", typeof(System.DateTime));         //送货日期

			// FillObject finds already-cached orders by this m_rid value.
			SetPrimaryKey(m_DataTable,"m_rid");	//订单设置为非自增长			
		}
        /// <summary>
        /// 创建一个未经初始化的订单
        /// </summary>
        protected override COrder CreateCtrlItem()
        {
            // Passing this as the IOrderAuditProvider ties each order to the manager that created
            // it.
            COrder X = new COrder(m_SysConfigRole, m_DocAreaManager,this);
            NewItem(X);
            // RID and SN write through the order's Row, which must exist at this point. The organ
            // code defaults to the local user's and is left unset when no user is found.
            X.RID = GetNewID("m_rid");
            X.SN = GetSn("m_sn");
            IUserInfo sysuserinfo = FindLocalUserInfo();
            if(sysuserinfo != null)
            {
                X.OrganCode = sysuserinfo.OrganCode;
            }
            AddItem(X);
            // The delegate value is copied here. Registering another one on the manager later does
            // not update orders that already exist.
            X.RegisterOpenDocEvent(OnOpenDocThink);
            return X;
        }

        /// <summary>
        /// 查询指定的订单
        /// </summary>
        /// <param name="AOrderID">指定的订单ID</param>
        /// <returns>订单对象</returns>
        public IPartDocument QuerySpecifityOrder(string AOrderID)
        {
            // Returns null when the service returns no table, or when no current row matches both
            // the local user's organ code and AOrderID. An order of another organ is not returned,
            // even if it was loaded.
            COrder X = null;
            COrderCS S = FindOrderService();
            if (S != null)
            {
                ExDataTable T = S.QuerySpecifityOrder(AOrderID);
                if (T != null)
                {
                    FillData(T, null);
                    X = FindObject(AOrderID);
                }
            }
            return X;
        }

        /// <summary>
        /// 获取客户端的名称
        /// </summary>
        /// <param name="AOrganCode"></param>
        /// <returns></returns>
        private string GetOrganName(string AOrganCode)
        {
            // Yields the empty string when the organ manager is missing or has no row for the
            // code.
            string value = string.Empty;
            if (m_OrganManager != null)
            {
                DataRow row = m_OrganManager.FindOrganData(AOrganCode);
                if (row != null)
                {
                    value = row[TOrganDefine.Name].ToString();
                }
            }
            return value;
        }

        /// <summary>
        /// 将指定的数据行转换成对象
        /// </summary>
        /// <param name="ARow"></param>
        /// <returns></returns>
        protected override COrder FillObject(DataRow ARow)
        {
            COrder X = null;
            // An order already cached under the row's m_rid is returned as it is, without copying
            // the new row's values into it.
            Int64 RID = ExConvert.ToInt64(ARow["m_rid"]);
            X = Find(RID);
            //只能建立和当前用户报价文档独立的COrder对象
            if (X == null)
            {
                //此段代码是为升级服务的
                string organCode = ARow["m_organ_code"].ToString();
                // The incoming row is modified here: its organ name is replaced with the organ
                // manager's name, or with the empty string if the code is unknown.
                ARow["m_organ_name"] = GetOrganName(organCode);
                //End
                X = CreateCtrlItem();
                // CreateCtrlItem has already added the order with a fresh RID, SN and the local
                // organ code. RowToObject then loads ARow into it, and AcceptChanges(X) follows.
                X.RowToObject(ARow);
                AcceptChanges(X);
            }
            return X;
        }

        /// <summary>
        /// 查询设计人员填写的订单。设计人员填写完单据后，通知业务生产，所以这个地方要调一下服务器
        /// </summary>
        /// <returns></returns>
        public IPartDocList QueryDesignerBill()
        {
            // Refresh runs before the service call. The result holds every cached order whose
            // status is ReadyCreateOrder, not only those in T, and is null when the service
            // returns no table.
            Refresh();
            COrderList L = null;
            COrderCS S = FindOrderService();
            if (S != null)
            {
                ExDataTable T = S.QueryDesignerBill();
                if (T != null)
                {
                    FillData(T, null);
                    L = QueryOrderListByStatus(EOrderStatus.ReadyCreateOrder);
                }
            }
            return L;
        }

        /// <summary>
        /// 查询待审核的单据
        /// </summary>
        /// <returns></returns>
        public IPartDocList QueryAuditOrder()
        {
            // After filling, this filters the cached orders by UnAudit, the same status
            // QueryUnAuditOrder uses, although the rows here come from QueryOrderForAudit.
            Refresh();
            COrderList L = null;
            COrderCS S = FindOrderService();
            if (S != null)
            {
                ExDataTable T = S.QueryOrderForAudit();
                if (T != null)
                {
                    FillData(T, null);
                    L = QueryOrderListByStatus(EOrderStatus.UnAudit);
                }
            }
            return L;
        }

        /// <summary>
        /// 获取没有审核的单据列表
        /// </summary>
        /// <returns></returns>
        public IPartDocList QueryUnAuditOrder()
        {
            // Returns null when the service or its table is missing. Otherwise it returns every
            // cached order whose status is UnAudit.
            COrderList L = null;
            Refresh();
            COrderCS S = FindOrderService();
            if (S != null)
            {
                ExDataTable T = S.QueryUnAuditOrder();
                if (T != null)
                {
                    FillData(T, null);
                    L = QueryOrderListByStatus(EOrderStatus.UnAudit);
                }
            }
            return L;
        }

        /// <summary>
        /// 综合查询条件下的订单
        /// </summary>
        /// <param name="AParams"></param>
        /// <returns></returns>
        public IPartDocList ColligateQuery(IDataParameterList AParams)
        {
            COrderList L = null;
            // Refresh and Clear empty the cache first. The result is a new list handed to FillData
            // with the rows of T, not a status filter over the cache.
            Refresh();
            Clear();
            COrderCS S = FindOrderService();
            if (S != null)
            {
                // With no local user the query is not sent, and null is returned.
                IUserInfo sysuserinfo = m_SysConfigRole.UserAccountsManager.FindLocalUserInfo(m_SysConfigRole.AppName);
                if (sysuserinfo != null)
                {
                    // The caller's AParams is changed in place. An existing organ_code parameter
                    // is reused, and in every case its value is set to the local user's organ
                    // code, overriding whatever the caller gave.
                    IExDataParameter param = AParams.Find("organ_code");
                    if (param == null)
                    {
                        param = new CExDataParameter();
                        AParams.Add(param);
                    }
                    param.ParameterName = "organ_code";
                    param.DbTypeName = "string";
                    param.Value = sysuserinfo.OrganCode;

                    // Two permission flags follow. Each is true when the user's role grants that
                    // right on r_order, and the service receives them as bool parameters.
                    param = new CExDataParameter();
                    AParams.Add(param);
                    param.ParameterName = "p_query_nextlevel";
                    param.DbTypeName = typeof(bool).Name;
                    param.Value = base.AppRole.CheckPermission("r_order", "p_query_nextlevel");

                    param = new CExDataParameter();
                    AParams.Add(param);
                    param.ParameterName = "p_query_all";
                    param.DbTypeName = typeof(bool).Name;
                    param.Value = base.AppRole.CheckPermission("r_order", "p_query_all");

                    ExDataTable T = S.ColligateQuery(AParams);
                    if (T != null)
                    {
                        L = new COrderList();
                        FillData(T, L);
                    } 
                }
            }
            return L;
        }
        private COrderList QueryOrderListByStatus(EOrderStatus AOrderStatus)
        {
            COrderList result = new COrderList();
            // Scans every cached order and compares its stored integer status with the enum cast
            // to int. An empty cache gives an empty list, never null.
            if (Count > 0)
            {
                foreach (COrder item in this)
                {
                    if (item.OrderStatus == (int)AOrderStatus)
                    {
                        result.Add(item);
                    }
                }
            }
            return result;
        }

		/// <summary>
		/// 查找指定的对象
		/// </summary>
		private COrder FindObject(string AOrderID)
		{
			COrder X = null;
			if(LocalUserInfo != null)
			{
				// Both values are inserted in single quotes into a DataTable.Select filter. Only
				// current rows are searched, so deleted ones are skipped, and the first match
				// wins. Returns null when there is no local user.
				string FilterStr = "({0} = '{1}') and ({2} = '{3}')";
				string expression = string.Format(FilterStr,
					"m_organ_code",LocalUserInfo.OrganCode,
					"m_order_id",AOrderID);
				DataRow[] drs = m_DataTable.Select(expression,"",DataViewRowState.CurrentRows);
				if(drs.Length > 0)
                {
                    X = base.GetObject(drs[0]);
                }
            }
			return X;
		}

        /// <summary>
        /// 取消订单
        /// </summary>
        /// <param name="APartDoc">订单</param>
        /// <returns>是否成功</returns>
        public bool CancelOrder(IPartDocument APartDoc)
        {
            bool bResult = false;
            COrderCS S = FindOrderService();
            if (S != null)
            {
                // The service is called with the organ code and ID (the DesignBillID column). Only
                // on success does the cached status move back to ReadyCreateOrder; a failed call
                // leaves the cache untouched.
                bResult = S.CancelOrder(APartDoc.OrganCode, APartDoc.ID);
                if (bResult)
                {
                    SetOrderStatus(APartDoc.OrderCode, EOrderStatus.ReadyCreateOrder);
                }
            }
            return bResult;
        }

        /// <summary>
        /// 将订单设置为已审核
        /// </summary>
        /// <param name="APartDoc">订单</param>
        /// <returns>是否成功</returns>
        public bool AbandonToAudit(IPartDocument APartDoc)
        {
            bool bResult = false;
            COrderCS S = FindOrderService();
            if (S != null)
            {
                // Only when the service succeeds does the cached status become Audited.
                bResult = S.AbandonToAudit(APartDoc.OrganCode, APartDoc.ID);
                if (bResult)
                {
                    SetOrderStatus(APartDoc.OrderCode, EOrderStatus.Audited);
                }
            }
            return bResult;
        }

        /// <summary>
        /// 将订单设置为未审核
        /// </summary>
        /// <param name="APartDoc"></param>
        /// <returns></returns>
        public bool ToAuditOrder(IPartDocument APartDoc)
        {
            bool bResult = false;
            COrderCS S = FindOrderService();
            if (S != null)
            {
                // Only when the service succeeds does the cached status become UnAudit.
                bResult = S.ToAuditOrder(APartDoc.OrganCode, APartDoc.ID);
                if (bResult)
                {
                    SetOrderStatus(APartDoc.OrderCode, EOrderStatus.UnAudit);
                }
            }
            return bResult;
        }

        /// <summary>
        /// 设置订单的状态
        /// </summary>
        /// <param name="AOrderID"></param>
        /// <param name="AOrderStatus"></param>
        private void SetOrderStatus(string AOrderID, EOrderStatus AOrderStatus)
        {
            // If no cached order has that m_order_id value, nothing changes. Otherwise the status
            // is written and AcceptChanges(order) is called on it.
            COrder order = FindOrder(AOrderID);
            if (order != null)
            {
                order.OrderStatus = (int)AOrderStatus;
                this.AcceptChanges(order);
            }
        }

        /// <summary>
        /// 查找订单对象
        /// </summary>
        /// <param name="AOrderID"></param>
        /// <returns></returns>
        private COrder FindOrder(string AOrderID)
        {
            COrder result = null;
            // Matches m_order_id across the whole cache, unlike FindObject, which also requires
            // the local organ code. The first row found is used.
            string expression = string.Format("{0} = '{1}'", "m_order_id", AOrderID);
            DataRow[] rows = m_DataTable.Select(expression);
            if (rows.Length > 0)
            {
                result = this.GetObject(rows[0]);
            }
            return result;
        }
    }
}
