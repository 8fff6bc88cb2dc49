using Albelia.PartPlatform.Common;

namespace Albelia.PartPlatform.Services
{
	/// <summary>
	/// 品牌里程碑表 (TBrandMilestone)
	/// </summary>
	public static class BrandMilestone
	{
		public const string CTableName = TBrandMilestone.TableName;
	}

	/// <summary>
	/// 品牌里程碑明细表 (TBrandMilestoneDetail)
	/// </summary>
	public static class BrandMilestoneDetail
	{
		public const string CTableName = TBrandMilestoneDetail.TableName;
	}

	/// <summary>
	/// 订阅品牌的字段
	/// </summary>
	public static class CPartitionSubscribeBrand
	{
		public const string CBrandId = TBrandMilestone.BrandID;
	}

	/// <summary>
	/// 查询全部字段
	/// </summary>
	public static class CAny
	{
		public const string All = "*";
	}

	/// <summary>
	/// 发布/订阅参数名 (the BrandID parameter the publish controllers read)
	/// </summary>
	public static class CGlobalParamDefine
	{
		public const string BrandIDParam = "BrandID";
	}
}
