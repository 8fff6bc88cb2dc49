namespace quaveTia.Common.Systems
{
	/// <summary>
	/// 通用错误名 (the names of Language\&lt;culture&gt;\ErrorMessage.&lt;culture&gt;.xml).
	/// </summary>
	public static class CCommErrCodes
	{
		public const string Error_SysException = "Error_SysException";
	}
}
