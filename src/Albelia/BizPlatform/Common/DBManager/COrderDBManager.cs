using System;
using System.Data;
using System.Text.RegularExpressions;
using quaveTia.Common;
using quaveTia.Common.Data;
using Albelia.BizPlatform.Common.Interfaces;

namespace Albelia.BizPlatform.Common.DBManager
{
	/// <summary>
	/// 订单服务: a design bill (T_PartDocument) applied for as an order (T_Order, found by its organ and
	/// design bill ID), its audit states (Designer: in design; Commit: waiting for audit; Audit: passed),
	/// its parts' money summed and apportioned, and the order queries.
	/// </summary>
	public class COrderDBManager : CBaseDBManager, IApplyforOrderService, IAuditOrderService, IOrderQueryService, IService
	{
		private bool m_HasCheckdAuthoreion;

		/// <summary>The orders of an organ (the design bill's order when ADesignBillID is given).</summary>
		internal ExDataTable QueryOrders(string AOrganCode, string AField, object AValue)
		{
			ExDataTable result = null;
			IDataParameter[] parms;
			DataSvc.CreateDBParameters(AField == null ? 1 : 2, out parms);
			parms[0].Value = AOrganCode;
			string condition = "(m_organ_code = ?)";
			if (AField != null)
			{
				parms[1].Value = AValue;
				condition += string.Format(" and ({0} = ?)", AField);
			}
			DataSvc.Select(TOrderFieldDefine.TableName, "*", condition, out result, parms);
			return result;
		}

		private bool Refuse(string AMessage, ref IErrorMsg AErrorObj)
		{
			m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", AMessage, null, ref AErrorObj);
			return false;
		}

		/// <summary>The refusal an order of the status gives (SOrderAuditMessage).</summary>
		private static string StatusMessage(EOrderStatus AStatus)
		{
			switch (AStatus)
			{
				case EOrderStatus.Audit: return SOrderAuditMessage.E_Audit;
				case EOrderStatus.Commit: return SOrderAuditMessage.E_Commit;
				default: return SOrderAuditMessage.E_Design;
			}
		}

		private long SetStatus(string AOrganCode, string ADesignBillID, EOrderStatus AStatus, string AEmpCode)
		{
			IDataParameter[] fields;
			IDataParameter[] parms;
			DataSvc.CreateDBParameters(3, out fields);
			fields[0].ParameterName = "m_order_status";
			fields[0].Value = (int)AStatus;
			fields[1].ParameterName = TOrderFieldDefine.CCheckCode;
			fields[1].Value = AEmpCode;
			fields[2].ParameterName = TOrderFieldDefine.OrderOperationDate;
			fields[2].Value = DateTime.Now;
			DataSvc.CreateDBParameters(2, out parms);
			parms[0].Value = AOrganCode;
			parms[1].Value = ADesignBillID;
			return DataSvc.Update(TOrderFieldDefine.TableName, string.Format("(m_organ_code = ?) and ({0} = ?)", TOrderFieldDefine.DesignBillID), fields, parms);
		}

		/// <summary>Moves the design bill's order from one of the allowed states to AStatus; another state is refused with its message.</summary>
		private bool ChangeStatus(string AOrganCode, string ADesignBillID, string AEmpCode, EOrderStatus AStatus, ref byte[] ASysData, params EOrderStatus[] AFrom)
		{
			bool result = false;
			IErrorMsg err = GetErrorObj(ref m_ErrorObj);
			BeginTransactSystemData(ASysData);
			try
			{
				using (DataSvc)
				{
					ExDataTable order = QueryOrders(AOrganCode, TOrderFieldDefine.DesignBillID, ADesignBillID);
					if (order == null || order.Rows.Count == 0)
					{
						result = Refuse("no order of design bill " + ADesignBillID, ref err);
					}
					else
					{
						EOrderStatus status = (EOrderStatus)ExConvert.ToInt32(order.Rows[0]["m_order_status"]);
						result = Array.IndexOf(AFrom, status) >= 0
							? SetStatus(AOrganCode, ADesignBillID, AStatus, AEmpCode) > 0
							: Refuse(StatusMessage(status), ref err);
					}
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

		#region IApplyforOrderService
		public bool CheckAuthoreion(string AAuthoreion)
		{
			m_HasCheckdAuthoreion = string.Equals("albelia", AAuthoreion);
			return m_HasCheckdAuthoreion;
		}

		/// <summary>
		/// 提交订单: the design bill becomes its organ's order, waiting for audit (a bill sent back to design
		/// is sent again); an order waiting for audit or audited is refused.
		/// </summary>
		public bool ReferOrder(string AOrganCode, string AOrderID, string AEmpCode, ref byte[] ASysData)
		{
			bool result = false;
			IErrorMsg err = GetErrorObj(ref m_ErrorObj);
			BeginTransactSystemData(ASysData);
			try
			{
				using (DataSvc)
				{
					ExDataTable bill = null;
					IDataParameter[] parms;
					DataSvc.CreateDBParameters(1, out parms);
					parms[0].Value = AOrderID;
					DataSvc.Select(PartDocumentFieldDefine.TableName, "*", string.Format("({0} = ?)", PartDocumentFieldDefine.DocumentID), out bill, parms);
					ExDataTable order = QueryOrders(AOrganCode, TOrderFieldDefine.DesignBillID, AOrderID);
					if (bill == null || bill.Rows.Count == 0)
					{
						result = Refuse("no design bill " + AOrderID, ref err);
					}
					else if (order != null && order.Rows.Count > 0)
					{
						EOrderStatus status = (EOrderStatus)ExConvert.ToInt32(order.Rows[0]["m_order_status"]);
						result = status == EOrderStatus.Designer
							? SetStatus(AOrganCode, AOrderID, EOrderStatus.Commit, AEmpCode) > 0
							: Refuse(StatusMessage(status), ref err);
					}
					else
					{
						ExDataTable table = new ExDataTable(TOrderFieldDefine.TableName, null);
						foreach (DataColumn column in bill.Columns)
						{
							table.Columns.Add(column.ColumnName, column.DataType);
						}
						foreach (string column in new[] { TOrderFieldDefine.OrderID, TOrderFieldDefine.OrderCode, TOrderFieldDefine.ApplyManCode, TOrderFieldDefine.DesignBillID })
						{
							if (!table.Columns.Contains(column)) table.Columns.Add(column, typeof(string));
						}
						DataRow row = table.NewRow();
						row.ItemArray = bill.Rows[0].ItemArray;
						row["m_organ_code"] = AOrganCode;
						// the order's number is its ID and its code (026 COrderManager finds an order by its code among the IDs)
						row[TOrderFieldDefine.OrderID] = row[TOrderFieldDefine.OrderCode] = "O" + AOrderID;
						row[TOrderFieldDefine.ApplyManCode] = AEmpCode;
						row[TOrderFieldDefine.ApplyDate] = DateTime.Now;
						row[TOrderFieldDefine.DesignBillID] = AOrderID;
						row["m_order_status"] = (int)EOrderStatus.Commit;
						table.Rows.Add(row);
						result = DataSvc.Insert(TOrderFieldDefine.TableName, DataSvc.GetInsertFields(TOrderFieldDefine.TableName, row)) > 0;
					}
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

		/// <summary>保存订单: the order's rows (T_Order columns) replace those of the design bill's order.</summary>
		public bool SaveOrder(string AOrganCode, string ADocID, byte[] AData, ref byte[] ASysData)
		{
			bool result = false;
			IErrorMsg err = GetErrorObj(ref m_ErrorObj);
			BeginTransactSystemData(ASysData);
			try
			{
				using (DataSvc)
				{
					ExDataTable table = ExDataTable.SetData(AData);
					foreach (DataRow row in table.Rows)
					{
						IDataParameter[] fields = DataSvc.GetInsertFields(TOrderFieldDefine.TableName, row);
						IDataParameter[] parms;
						DataSvc.CreateDBParameters(2, out parms);
						parms[0].Value = AOrganCode;
						parms[1].Value = ADocID;
						result = DataSvc.Update(TOrderFieldDefine.TableName, string.Format("(m_organ_code = ?) and ({0} = ?)", TOrderFieldDefine.DesignBillID), fields, parms) > 0;
					}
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

		private readonly object m_PartitionObj = new object();

		/// <summary>
		/// 价格分摊到子项: in the set's part table (T_Part: a product and its parts) and the bill's other parts,
		/// each part's money is shared among its children (by m_parent_part_id) in proportion to their amounts,
		/// top down; the table comes back, as the part service's SaveBizPartPrice takes it (026 CWorkThread
		/// saves it so).
		/// </summary>
		public byte[] PartPartition(string AOrganCode, string ADocID, byte[] AData, ref byte[] ASysData)
		{
			byte[] result = null;
			IErrorMsg err = GetErrorObj(ref m_ErrorObj);
			BeginTransactSystemData(ASysData);
			try
			{
				ExDataTable table = (ExDataTable)ExDataSet.SetData(AData).Tables["T_Part"];
				// 026 CWorkThread hands one leaf and its parents at a time: the bill's other parts, as stored,
				// are taken in, so that a part's money is shared among all its children (its workers call at
				// once, and the service's data access is one)
				lock (m_PartitionObj)
				using (DataSvc)
				{
					ExDataTable stored;
					IDataParameter[] parms;
					DataSvc.CreateDBParameters(1, out parms);
					parms[0].Value = ADocID;
					DataSvc.Select("T_Part", "m_partdoc_id, m_part_id, m_parent_part_id, m_amount, m_price, m_money", "(m_partdoc_id = ?)", out stored, parms);
					foreach (DataRow part in stored.Rows)
					{
						if (table.Select(string.Format("m_part_id = '{0}'", part["m_part_id"].ToString().Replace("'", "''"))).Length == 0) table.ImportRow(part);
					}
				}
				foreach (DataRow parent in table.Select("m_parent_part_id is null or m_parent_part_id = ''"))
				{
					Apportion(table, parent);
				}
				table.AcceptChanges();
				result = table.Vdata;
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

		private static void Apportion(DataTable ATable, DataRow AParent)
		{
			DataRow[] children = ATable.Select(string.Format("m_parent_part_id = '{0}'", AParent["m_part_id"].ToString().Replace("'", "''")));
			double amounts = 0;
			foreach (DataRow child in children) amounts += ExConvert.ToDouble(child["m_amount"]);
			double money = ExConvert.ToDouble(AParent["m_money"]);
			foreach (DataRow child in children)
			{
				double amount = ExConvert.ToDouble(child["m_amount"]);
				child["m_money"] = amounts > 0 ? money * amount / amounts : 0;
				child["m_price"] = amount > 0 ? ExConvert.ToDouble(child["m_money"]) / amount : 0;
				Apportion(ATable, child);
			}
		}

		/// <summary>
		/// 求金额: the design bill's parts priced (a part without children: price × amount; a part with
		/// children: the sum of theirs), as the part service's SaveBizPartPrice reads them
		/// (m_partdoc_id, m_part_id, m_price, m_money); the bill's sum is kept.
		/// </summary>
		public byte[] SummaryMoney(string AOrganCode, string ADocID, ref byte[] ASysData)
		{
			byte[] result = null;
			IErrorMsg err = GetErrorObj(ref m_ErrorObj);
			BeginTransactSystemData(ASysData);
			try
			{
				using (DataSvc)
				{
					ExDataTable parts;
					IDataParameter[] parms;
					DataSvc.CreateDBParameters(1, out parms);
					parms[0].Value = ADocID;
					DataSvc.Select("T_Part", "m_partdoc_id, m_part_id, m_parent_part_id, m_amount, m_price, m_money", "(m_partdoc_id = ?)", out parts, parms);
					double sum = 0;
					foreach (DataRow part in parts.Select("m_parent_part_id is null or m_parent_part_id = ''"))
					{
						sum += Money(parts, part);
					}
					parts.AcceptChanges();
					parts.Columns.Remove("m_parent_part_id");
					parts.Columns.Remove("m_amount");
					IDataParameter[] fields;
					DataSvc.CreateDBParameters(1, out fields);
					fields[0].ParameterName = "m_sum_money";
					fields[0].Value = sum;
					DataSvc.Update(PartDocumentFieldDefine.TableName, string.Format("({0} = ?)", PartDocumentFieldDefine.DocumentID), fields, parms);
					result = parts.Vdata;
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

		private static double Money(DataTable AParts, DataRow APart)
		{
			DataRow[] children = AParts.Select(string.Format("m_parent_part_id = '{0}'", APart["m_part_id"].ToString().Replace("'", "''")));
			double money = 0;
			if (children.Length == 0)
			{
				money = ExConvert.ToDouble(APart["m_price"]) * ExConvert.ToDouble(APart["m_amount"]);
			}
			else
			{
				foreach (DataRow child in children) money += Money(AParts, child);
				double amount = ExConvert.ToDouble(APart["m_amount"]);
				APart["m_price"] = amount > 0 ? money / amount : money;
			}
			APart["m_money"] = money;
			return money;
		}

		/// <summary>删除订单: an order in design or waiting for audit is deleted; an audited one is refused.</summary>
		public bool DeleteOrder(string AOrganCode, string ADocID, ref byte[] ASysData)
		{
			bool result = false;
			IErrorMsg err = GetErrorObj(ref m_ErrorObj);
			BeginTransactSystemData(ASysData);
			try
			{
				using (DataSvc)
				{
					ExDataTable order = QueryOrders(AOrganCode, TOrderFieldDefine.DesignBillID, ADocID);
					if (order != null && order.Rows.Count > 0 && (EOrderStatus)ExConvert.ToInt32(order.Rows[0]["m_order_status"]) == EOrderStatus.Audit)
					{
						result = Refuse(SOrderAuditMessage.E_Audit, ref err);
					}
					else
					{
						IDataParameter[] parms;
						DataSvc.CreateDBParameters(2, out parms);
						parms[0].Value = AOrganCode;
						parms[1].Value = ADocID;
						result = DataSvc.Delete(TOrderFieldDefine.TableName, string.Format("(m_organ_code = ?) and ({0} = ?)", TOrderFieldDefine.DesignBillID), parms) > 0;
					}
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
		#endregion

		#region IAuditOrderService
		/// <summary>转入审核: an order sent back to design waits for audit again.</summary>
		public bool ToAuditOrder(string AOrganCode, string AOrderID, string AEmpCode, ref byte[] ASysData)
		{
			return ChangeStatus(AOrganCode, AOrderID, AEmpCode, EOrderStatus.Commit, ref ASysData, EOrderStatus.Designer);
		}

		/// <summary>审核通过: an order waiting for audit is audited.</summary>
		public bool AbandonToAudit(string AOrganCode, string AOrderID, string AEmpCode, ref byte[] ASysData)
		{
			return ChangeStatus(AOrganCode, AOrderID, AEmpCode, EOrderStatus.Audit, ref ASysData, EOrderStatus.Commit);
		}

		/// <summary>取消订单: an order waiting for audit goes back to design; an audited one stays.</summary>
		public bool CancelOrder(string AOrganCode, string AOrderID, string AEmpCode, ref byte[] ASysData)
		{
			return ChangeStatus(AOrganCode, AOrderID, AEmpCode, EOrderStatus.Designer, ref ASysData, EOrderStatus.Commit);
		}
		#endregion

		#region IOrderQueryService
		private byte[] Query(Func<ExDataTable> AQuery, ref byte[] ASysData)
		{
			byte[] result = null;
			IErrorMsg err = GetErrorObj(ref m_ErrorObj);
			BeginTransactSystemData(ASysData);
			try
			{
				using (DataSvc)
				{
					ExDataTable table = AQuery();
					if (table != null) result = table.Vdata;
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

		/// <summary>查询零件组件: the organ's components (T_Part_Component) whose columns equal the parameters (named by column, with or without "m_").</summary>
		public byte[] QueryComponent(string AOrganCode, byte[] AParams, ref byte[] ASysData)
		{
			return Query(() =>
			{
				IDataParameterList list = CDataParameterList.SetData(AParams);
				IDataParameter[] parms;
				DataSvc.CreateDBParameters(list.Count + 1, out parms);
				parms[0].Value = AOrganCode;
				string condition = "(m_organ_code = ?)";
				for (int i = 0; i < list.Count; i++)
				{
					string name = list[i].ParameterName;
					if (!Regex.IsMatch(name, "^[A-Za-z_][A-Za-z0-9_]*$")) throw new ArgumentException("parameter " + name);
					condition += string.Format(" and ({0} = ?)", name.StartsWith("m_") ? name : "m_" + name);
					parms[i + 1].Value = list[i].Value;
				}
				ExDataTable result;
				DataSvc.Select("T_Part_Component", "*", condition, out result, parms);
				return result;
			}, ref ASysData);
		}

		/// <summary>The organ's orders in design (what the designers filled in and the business is to order).</summary>
		public byte[] QueryDesignerBill(string AOrganCode, byte[] ARole, ref byte[] ASysData)
		{
			return Query(() => QueryOrders(AOrganCode, "m_order_status", (int)EOrderStatus.Designer), ref ASysData);
		}

		/// <summary>The organ's orders waiting for audit.</summary>
		public byte[] QueryOrderForAudit(string AOrganCode, byte[] ARole, ref byte[] ASysData)
		{
			return Query(() => QueryOrders(AOrganCode, "m_order_status", (int)EOrderStatus.Commit), ref ASysData);
		}

		/// <summary>The organ's orders not audited yet (submitted, waiting for audit).</summary>
		public byte[] QueryUnAuditOrder(string AOrganCode, byte[] ARole, ref byte[] ASysData)
		{
			return Query(() => QueryOrders(AOrganCode, "m_order_status", (int)EOrderStatus.Commit), ref ASysData);
		}

		public byte[] QuerySpecifityOrder(string AOrganCode, string AOrderID, byte[] ARole, ref byte[] ASysData)
		{
			return Query(() => QueryOrders(AOrganCode, TOrderFieldDefine.OrderID, AOrderID), ref ASysData);
		}
		#endregion

		int IService.Nothing()
		{
			return base.Nothing();
		}
	}
}
