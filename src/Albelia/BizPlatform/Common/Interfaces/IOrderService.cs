/*
 * Declares the order contracts, split by stage: applying (save, submit, split parts, sum money,
 * delete), auditing (audit, abandon, cancel), querying, and a colligate query over orders. Nearly
 * every call takes an organ code first and threads ASysData by reference; most query calls also
 * take an ARole payload. CheckAuthoreion alone takes neither and returns a bool from one string.
 */
using System;
using quaveTia.Common;

namespace Albelia.BizPlatform.Common.Interfaces
{
	/// <summary>订单申请 (026 COrderCS): save, submit, split and sum an order, delete it.</summary>
	public interface IApplyforOrderService : IService
	{
		bool CheckAuthoreion(string AAuthoreion);

		bool SaveOrder(string AOrganCode, string ADocID, byte[] AData, ref byte[] ASysData);

		/// <summary>
		/// Identifies the order by order ID and the acting employee's code, whereas SaveOrder,
		/// PartPartition, SummaryMoney and DeleteOrder identify it by document ID.
		/// </summary>
		bool ReferOrder(string AOrganCode, string AOrderID, string AEmpCode, ref byte[] ASysData);

		/// <summary>
		/// Returns packed bytes rather than a bool, so the caller gets data back instead of a plain
		/// success flag.
		/// </summary>
		byte[] PartPartition(string AOrganCode, string ADocID, byte[] AData, ref byte[] ASysData);

		byte[] SummaryMoney(string AOrganCode, string ADocID, ref byte[] ASysData);

		bool DeleteOrder(string AOrganCode, string ADocID, ref byte[] ASysData);
	}

	/// <summary>订单审核 (026 COrderCS).</summary>
	public interface IAuditOrderService : IService
	{
		/// <summary>
		/// Audit, abandon and cancel share one signature: organ code, order ID and the acting
		/// employee's code.
		/// </summary>
		bool ToAuditOrder(string AOrganCode, string AOrderID, string AEmpCode, ref byte[] ASysData);

		bool AbandonToAudit(string AOrganCode, string AOrderID, string AEmpCode, ref byte[] ASysData);

		bool CancelOrder(string AOrganCode, string AOrderID, string AEmpCode, ref byte[] ASysData);
	}

	/// <summary>订单查询 (026 COrderCS).</summary>
	public interface IOrderQueryService : IService
	{
		/// <summary>
		/// The only query here that takes no ARole; it takes a packed AParams payload instead.
		/// </summary>
		byte[] QueryComponent(string AOrganCode, byte[] AParams, ref byte[] ASysData);

		byte[] QueryUnAuditOrder(string AOrganCode, byte[] ARole, ref byte[] ASysData);

		byte[] QueryOrderForAudit(string AOrganCode, byte[] ARole, ref byte[] ASysData);

		byte[] QueryDesignerBill(string AOrganCode, byte[] ARole, ref byte[] ASysData);

		byte[] QuerySpecifityOrder(string AOrganCode, string AOrderID, byte[] ARole, ref byte[] ASysData);
	}

	/// <summary>The colligate query over orders (026 CBizClientServiceFactory.FindOrderBillColligateQueryService).</summary>
	public interface IOrderBillColligateQueryService : IColligateQueryService
	{
		/// <summary>The orders' statuses of the design bills listed (organ code, design bill ID) in ADesignBills.</summary>
		byte[] QueryOrderStatusByAnge(string AOrganCode, byte[] ADesignBills, byte[] ARole, ref byte[] ASysData);
	}
}
