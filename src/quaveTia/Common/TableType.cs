namespace quaveTia.Common
{
	/// <summary>
	/// 数据表 (its name is the table's).
	/// </summary>
	public enum TableType
	{
		T_ProductCatalog
	}
}
