namespace Albelia.PartPlatform.Client
{
	/// <summary>
	/// The field a component search matches (CComponentPriceManager.SearchComponent); the service
	/// reads the value under the key's name.
	/// </summary>
	public enum EComponentPriceQueryKey
	{
		All,
		Code,
		Name,
		Sizespec,
		ProcessMode,
		Remark
	}

	/// <summary>
	/// A component search: the brand, the sort, the key and its value, and the page size.
	/// </summary>
	public struct SSearchCondition
	{
		public string BrandID;
		public string SortID;
		public EComponentPriceQueryKey Key;
		public string Value;
		public int PageSize;
	}
}
