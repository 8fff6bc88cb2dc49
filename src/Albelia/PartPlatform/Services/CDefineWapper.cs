/*
 * Holds only const strings naming a colour price table, its two bitmap columns, the
 * size-adjustment detail table and part model columns. Because they are const, their values are
 * copied into each referencing assembly at compile time, so changing one means rebuilding the
 * callers.
 */
namespace Albelia.PartPlatform.Services
{
	/// <summary>The colour price (T_Model_MaterialColor) and size-adjustment detail columns.</summary>
	public static class CDefineWapper
	{
		public const string CrossTable_PartModel_MaterialColor = "T_Model_MaterialColor";
		public const string CrossTable_MaterialColor_PreviewBitmap = "m_previewbitmap";
		public const string CrossTable_MaterialColor_TextureBitmap = "m_texturebitmap";
		/// <summary>
		/// Same value as TableNameDefine.NAME_SIZEADJUST_ITEM; keep the two equal.
		/// </summary>
		public const string CrossTable_AdjustSize_Detail = "T_AdjustSize_Detail";
		public const string PartModel_ID = "m_id";
		public const string PartModel_BrandID = "m_brand_id";
		public const string PartModel_SortID = "m_sort_id";
		public const string PartModel_Materialcolor_ID = "m_materialcolor_id";
		public const string PartModel_Code = "m_code";
		public const string PartModel_Name = "m_name";
		public const string PartModel_PriceGrade = "m_pricegrade";
		public const string PartModel_Count = "m_count";
		/// <summary>
		/// Same column name as FieldNameDefine.ITEM_MODEID.
		/// </summary>
		public const string AdjustSize_ModeID = "m_adjustmode_id";
	}
}
