namespace Albelia.Common.Services
{
	/// <summary>
	/// 新增记录ID对照表字段 (the columns of CCommonOperation.GetNewIDSchema)
	/// </summary>
	public static class TPublicDefine
	{
		public const string OldRID = "m_OldRID";
		public const string NewRID = "m_NewRID";
		public const string ID = "m_ID";
	}
}
