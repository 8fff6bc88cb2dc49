/*
 * Gives each product catalog column an m_-prefixed constant equal to the matching
 * ProductCatalogFieldDefine constant, so entity code and catalog define code use one string per
 * column.
 */
namespace Albelia.PartPlatform.Common.Entity
{
	public partial class CProductCatalogEntity
	{
		/// <summary>
		/// 产品目录字段 (ProductCatalogFieldDefine)
		/// </summary>
		public static class Fields
		{
			public const string m_brand_id = ProductCatalogFieldDefine.BrandID;
			public const string m_catalog_id = ProductCatalogFieldDefine.CatalogID;
			public const string m_catalog_path = ProductCatalogFieldDefine.CatalogPath;
			public const string m_code = ProductCatalogFieldDefine.Code;
			public const string m_index = ProductCatalogFieldDefine.Index;
			public const string m_key = ProductCatalogFieldDefine.Key;
			public const string m_rec_state = ProductCatalogFieldDefine.RecState;
		}
	}
}
