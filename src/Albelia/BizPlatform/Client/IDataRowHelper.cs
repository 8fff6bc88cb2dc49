namespace Albelia.BizPlatform.Client
{
	/// <summary>
	/// 数据行助手 (CDocumentArea's "DataRowHelper" region: the row's keys).
	/// </summary>
	interface IDataRowHelper
	{
		long RID { get; set; }
		long SN { get; set; }
	}
}
