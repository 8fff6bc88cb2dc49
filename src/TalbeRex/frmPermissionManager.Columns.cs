/*
 * Column indexes for the two permission grids of frmPermissionManager, kept in a separate
 * partial-class file. Both grids start at 1 and share RID, SN and IsActivate in columns 1 to 3,
 * then their layouts differ.
 */
namespace TalbeRex
{
	public partial class frmPermissionManager
	{
		/// <summary>
		/// 权限对象表格的列 (column 0 is the row-header column)
		/// </summary>
		private static class c_RightObjectColNames
		{
			public const int clRID = 1;
			public const int clSN = 2;
			public const int clIsActivate = 3;
			public const int clPlatformType = 4;
			public const int clAppID = 5;
			public const int clRightObjectCode = 6;
			public const int clKey = 7;
			public const int clName = 8;
			public const int clRemark = 9;
		}

		/// <summary>
		/// 权限明细表格的列 (column 0 is the row-header column)
		/// </summary>
		private static class c_RightNames
		{
			public const int clRID = 1;
			public const int clSN = 2;
			public const int clIsActivate = 3;
			/// <summary>
			/// Permission rows have no PlatformType or AppID but add RightCode, so Key, Name and
			/// Remark sit one column lower than in the object grid (7, 8, 9 become 6, 7, 8).
			/// </summary>
			public const int clRightObjectCode = 4;
			public const int clRightCode = 5;
			public const int clKey = 6;
			public const int clName = 7;
			public const int clRemark = 8;
		}
	}
}
