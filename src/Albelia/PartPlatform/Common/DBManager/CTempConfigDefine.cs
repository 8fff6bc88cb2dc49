namespace Albelia.PartPlatform.Common.DBManager
{
	/// <summary>
	/// 配置项标识: the keys under which the part platform's DB managers register (ClassInfo).
	/// </summary>
	public static class CTempConfigDefine
	{
		/// <summary>品牌自定义参数 (CBrandPartitionParamDBManager)</summary>
		public const string BrandPartition = "BrandPartition";
	}
}
