namespace Albelia.BizPlatform.Client
{
	/// <summary>
	/// 业务分区的型号操作 (CDocumentArea's "IBizPartOperator" region: its part manager and document).
	/// </summary>
	interface IBizPartOperator
	{
		CPartManager PartManager { get; }
		IPartDocument PartDocument { get; set; }
	}
}
