/*
 * Lets the value itself call CCommonOperation's string and parameter helpers. Each method only
 * forwards to the static method of the same name, so its results and its handling of null come
 * from CCommonOperation.
 */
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

		// 013: the string comparison and the parameter check on the value itself
		public static bool StringEquals(this string AValue1, string AValue2)
		{
			return CCommonOperation.StringEquals(AValue1, AValue2);
		}

		/// <summary>
		/// Because this is an extension method, a null array can still call it and reaches
		/// CCommonOperation as a null argument.
		/// </summary>
		public static bool CheckMethodParameters(this object[] AParams)
		{
			return CCommonOperation.CheckMethodParameters(AParams);
		}
	}
}
