namespace Albelia.Common
{
	/// <summary>
	/// 名称：带参网页参数表
	/// 用途：定义带参网页参数表的表名、字段名
	/// 说明：主要配置报表程序的参数，通过获取参数来进行查询
	/// </summary>
	public class TRequestWebParams
	{
		/// <summary>
		/// 表名
		/// </summary>
		public static string TableName = "T_RequestWebParams";
		/// <summary>
		/// 行标识字
		/// </summary>
		public static string RID = "m_rid";
		/// <summary>
		/// 系列号
		/// </summary>
		public static string SN = "m_sn";
		/// <summary>
		/// 结构编码 
		/// </summary>
		public static string CatalogID = "m_catalog_id";
		/// <summary>
		/// 参数名 
		/// </summary>
		public static string Name = "m_name";
		/// <summary>
		/// 参数值 
		/// </summary>
		public static string Value = "m_value";
	}
}
