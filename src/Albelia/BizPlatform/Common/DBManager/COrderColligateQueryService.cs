/*
 * Runs the order queries. Each query runs between BeginTransactSystemData and
 * EndTransactSystemData, and any exception goes to ErrorTransact, so the caller gets null with the
 * error in ASysData. Query turns whichever keys are present into a filter on the orders joined to
 * their customers. QueryOrderStatusByAnge looks up one design bill at a time and returns only the
 * bills that have an order, each with its status.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using quaveTia.Common;
using quaveTia.Common.Data;
using Albelia.BizPlatform.Common.Interfaces;

namespace Albelia.BizPlatform.Common.DBManager
{
	/// <summary>
	/// 订单综合查询: the orders (T_Order, with their customers) that the query's keys select (those of
	/// the design bills' colligate query), and the orders' statuses of listed design bills.
	/// </summary>
	public class COrderColligateQueryService : CBaseDBManager, IOrderBillColligateQueryService, IService
	{
		/// <summary>The query keys and the order columns they select.</summary>
		private static readonly string[,] m_Keys = {
			{ "organ_code", "t1.m_organ_code" }, { "bill_status", "t1.m_order_status" }, { "custom_id", "t1.m_customer_id" },
			{ "design_bill", "t1." + TOrderFieldDefine.DesignBillID }, { "order_id", "t1." + TOrderFieldDefine.OrderID },
			{ "order_code", "t1." + TOrderFieldDefine.OrderCode }, { "quote_bill", "t1.m_code" } };

		public byte[] Query(byte[] AParams, ref byte[] ASysData)
		{
			byte[] result = null;
			IErrorMsg err = GetErrorObj(ref m_ErrorObj);
			BeginTransactSystemData(ASysData);
			try
			{
				using (DataSvc)
				{
					// A null parameter list is handled below as no keys given.
					IDataParameterList keys = CDataParameterList.SetData(AParams);
					StringBuilder condition = new StringBuilder();
					List<IDataParameter> parms = new List<IDataParameter>();
					// Conditions and parameters are added in the same m_Keys order because the ?
					// placeholders bind by position. With organ_code and bill_status given, for
					// example, the filter is " where (t1.m_organ_code = ?) and (t1.m_order_status
					// = ?)" with two parameters. With no keys, there is no where clause and every
					// order comes back.
					for (int i = 0; i < m_Keys.GetLength(0); i++)
					{
						IExDataParameter key = keys == null ? null : keys.Find(m_Keys[i, 0]);
						if (key != null)
						{
							condition.Append(condition.Length > 0 ? " and " : " where ").AppendFormat("({0} = ?)", m_Keys[i, 1]);
							parms.Add(ConvertDBParameter(key));
						}
					}
					ExDataTable table = null;
					// The left join keeps orders whose customer ID matches no customer, and their
					// customer name and phone come back null.
					DataSvc.GetDataTable(string.Format("select t1.*, t2.m_name as m_customer_name, t2.m_phone as m_customer_phone from {0} as t1 left join T_Customer as t2 on t1.m_customer_id = t2.m_customer_id{1}",
						TOrderFieldDefine.TableName, condition), ref table, parms.ToArray());
					if (table != null) result = table.Vdata;
				}
			}
			catch (Exception e)
			{
				ErrorTransact(e, ref err);
			}
			finally
			{
				// This is in finally, so ASysData is replaced on success and on failure alike.
				ASysData = EndTransactSystemData(err);
			}
			return result;
		}

		/// <summary>
		/// The rows of ADesignBills (m_organ_code, m_design_bill_id) whose design bill has an order, with the
		/// order's m_order_status.
		/// </summary>
		public byte[] QueryOrderStatusByAnge(string AOrganCode, byte[] ADesignBills, byte[] ARole, ref byte[] ASysData)
		{
			byte[] result = null;
			IErrorMsg err = GetErrorObj(ref m_ErrorObj);
			BeginTransactSystemData(ASysData);
			try
			{
				using (DataSvc)
				{
					// Each row of ADesignBills must carry m_organ_code and the design bill ID
					// column, which are read below.
					ExDataTable bills = ExDataTable.SetData(ADesignBills);
					ExDataTable statuses = new ExDataTable();
					statuses.Columns.Add("m_organ_code", typeof(string));
					statuses.Columns.Add(TOrderFieldDefine.DesignBillID, typeof(string));
					statuses.Columns.Add("m_order_status", typeof(int));
					foreach (DataRow bill in bills.Rows)
					{
						ExDataTable order;
						IDataParameter[] parms;
						// Fresh parameters are created for each bill, so values from the previous
						// bill never carry over.
						DataSvc.CreateDBParameters(2, out parms);
						parms[0].Value = bill["m_organ_code"];
						parms[1].Value = bill[TOrderFieldDefine.DesignBillID];
						DataSvc.Select(TOrderFieldDefine.TableName, "m_order_status", string.Format("(m_organ_code = ?) and ({0} = ?)", TOrderFieldDefine.DesignBillID), out order, parms);
						// Bills with no order are left out. If several orders match, only the
						// first row's status is used.
						if (order != null && order.Rows.Count > 0)
						{
							statuses.Rows.Add(bill["m_organ_code"], bill[TOrderFieldDefine.DesignBillID], ExConvert.ToInt32(order.Rows[0]["m_order_status"]));
						}
					}
					// Marks the added rows as unchanged before the table is serialized.
					statuses.AcceptChanges();
					result = statuses.Vdata;
				}
			}
			catch (Exception e)
			{
				ErrorTransact(e, ref err);
			}
			finally
			{
				ASysData = EndTransactSystemData(err);
			}
			return result;
		}

		/// <summary>
		/// The explicit interface member forwards to the base's Nothing.
		/// </summary>
		int IService.Nothing()
		{
			return base.Nothing();
		}
	}
}
