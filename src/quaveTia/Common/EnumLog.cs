using System;

namespace quaveTia.Common
{
	/// <summary>
	/// 日志开关（1：开启；非1：关闭）
	/// </summary>
	public enum EnumLog
	{
		Open = 1,
		DetailsError = 2
	}
}
