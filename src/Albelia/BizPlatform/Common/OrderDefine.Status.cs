namespace Albelia.BizPlatform.Common
{
	/// <summary>报价单 (design bill) status: a new bill is a draft (026 CPartDocumentManager.CreatePartDocument).</summary>
	public enum EPartBillStatus
	{
		pbsDraw = EOrderStatus.New
	}

	/// <summary>A design bill's order state: a bill whose order was submitted asks the order's status again (026 CPartDocService).</summary>
	public enum EPartDocOrderStatus
	{
		EPDOS_ORDER_READ = EOrderStatus.Commit
	}

	/// <summary>The factory's order states (026 COrderCS.ColligateQuery shows an opened order as approved).</summary>
	public enum EFOrderStatus
	{
		osApprovalled = EOrderStatus.Audit,
		osOpened = 5
	}
}
