namespace quaveTia.Common
{
	/// <summary>
	/// 操作定义 (a row of T_OP_Define)
	/// </summary>
	public struct SOPDefine
	{
		public string AppID;
		public string OP_Key;
		public int OP_ID;
		public string OP_DisplayName;
		public string OP_Desc;
	}
}
