/*
 * Holds shared database constants: the project table name from ProjectFieldDefine, a
 * system-exception error tag, and the project insert parameter positions.
 */
namespace Albelia.BizPlatform.Common.DBManager
{
	public static class MILETECTableDefine
	{
		/// <summary>
		/// Being const, this value is copied into each caller when it compiles, so a change to
		/// ProjectFieldDefine.TableName reaches callers only after they are rebuilt.
		/// </summary>
		public const string T_Project = ProjectFieldDefine.TableName;
	}

	public static class ErrorTagCommon
	{
		public const string Error_SysException = "Error_SysException";
	}

	/// <summary>The positions of the T_Project insert parameters (CProjectDBManager).</summary>
	public enum ProjectIndex
	{
		/// <summary>
		/// Members take implicit values 0 to 4 in declaration order, so inserting or reordering one
		/// shifts every position after it.
		/// </summary>
		ProjectID,
		ProjectCode,
		ProjectName,
		CreateDate,
		UpdateDate
	}
}
