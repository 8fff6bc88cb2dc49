namespace Albelia.PartPlatform.Common
{
	/// <summary>
	/// 通用表名: the names the brand manager reads, those of the field-define classes.
	/// </summary>
	public static class TCommonTableName
	{
		public const string T_Brand_Milestone = TBrandMilestone.TableName;
		public const string T_Brand_MilestoneDetail = TBrandMilestoneDetail.TableName;
		public const string T_Price_ComponentPrice = ComponentPriceFieldDefine.TableName;
	}

	/// <summary>
	/// 通用字段名
	/// </summary>
	public static class TCommonFieldName
	{
		/// <summary>所有字段</summary>
		public const string ASTERISK = "*";
	}

	/// <summary>
	/// 品牌表名
	/// </summary>
	public static class CConstDefineSection
	{
		public const string T_BrandList = PartPlatformTableDefines.T_BrandList;
	}

	/// <summary>
	/// 数据发布控制表名
	/// </summary>
	public static class TDataMineControlTableName
	{
		public const string T_Partition_PublishTable = BrandPartitionPublishTableFieldDefine.TableName;
	}
}
