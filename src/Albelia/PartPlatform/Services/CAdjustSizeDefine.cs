namespace Albelia.PartPlatform.Services
{
	/// <summary>The tables of a brand's size-adjustment schemes (CAdjustSizeModeManager).</summary>
	public static class TableNameDefine
	{
		public const string NAME_SIZEADJUST_MODE = "T_AdjustSize_Mode";
		public const string NAME_SIZEADJUST_ITEM = "T_AdjustSize_Detail";
	}

	/// <summary>The columns of the scheme and item tables and of the new-ID table handed back.</summary>
	public static class FieldNameDefine
	{
		public const string RID = "m_rid";
		public const string MODE_RID = "m_rid";
		public const string MODE_BRAND_ID = "m_brand_id";
		public const string MODE_MODEID = "m_adjustmode_id";
		public const string MODE_CODE = "m_code";
		public const string MODE_NAME = "m_name";
		public const string MODE_STATE = "m_rec_state";
		public const string ITEM_RID = "m_rid";
		public const string ITEM_BRAND_ID = "m_brand_id";
		public const string ITEM_MODEID = "m_adjustmode_id";
		public const string ITEM_SN = "m_size_sn";
		public const string ITEM_SPEC = "m_size_spec";
		public const string ITEM_VALUE = "m_size_value";
		public const string ITEM_STATE = "m_rec_state";
		public const string NEWID_OLDID = "m_OldRID";
		public const string NEWID_NEWID = "m_NewRID";
		public const string NEWID_ID = "m_ID";
		public const string NEWID_PARENTID = "m_ParentID";
	}

	/// <summary>The m_rec_state values: a row marked 1 is deleted, any other is live.</summary>
	public static class RecordState
	{
		public const short NewRecord = 0;
		public const short UnmodifiedRecord = 0;
		public const short DeleteRecord = 1;
	}
}
