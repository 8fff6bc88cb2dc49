using System;

namespace quaveTia.Common
{
	/// <summary>ExConvert's conversions called on the value itself (row["m_component_id"].ConvertToInt64()).</summary>
	public static class ExConvertExtension
	{
		public static Int64 ConvertToInt64(this object AValue)
		{
			return ExConvert.ToInt64(AValue);
		}
	}
}
