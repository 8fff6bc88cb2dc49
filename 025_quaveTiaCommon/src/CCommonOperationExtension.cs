namespace quaveTia.Common
{
	/// <summary>
	/// CCommonOperation 的字符串方法，以扩展方法的形式（"名称".LanguageConvert()）
	/// </summary>
	public static class CCommonOperationExtension
	{
		public static string LanguageConvert(this string ASource)
		{
			return CCommonOperation.LanguageConvert(ASource);
		}

		public static bool SameText(this string AValue1, string AValue2)
		{
			return CCommonOperation.SameText(AValue1, AValue2);
		}

		public static bool ToBool(this string AValue)
		{
			return CCommonOperation.ToBool(AValue);
		}
	}
}
