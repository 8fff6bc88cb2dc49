/*
 * Collects shared constants for the database managers: sequence entity IDs, the server database
 * kind, record states, an error name, and the material, colour and colour-sort table and field
 * names. The aliases are const, so their values are compiled into every assembly that uses them,
 * and a changed source value needs a rebuild of those assemblies.
 */
using quaveTia.Common;
using quaveTia.Common.Systems;

namespace Albelia.PartPlatform.Common.DBManager
{
	/// <summary>
	/// 序列号定义 (T_Base_Sequence m_entityID), by table.
	/// </summary>
	public static class DBSequenceEnum
	{
		/// <summary>零件形状</summary>
		public enum SH
		{
			/// <summary>BrandConfigSequenceDefine.ShapeID</summary>
			T_PARTDEFINE_SHAPEDEFINE = 12,
			/// <summary>
			/// The numbers are set explicitly, so adding or reordering members leaves each value
			/// unchanged.
			/// </summary>
			T_PARTDEFINE_SHAPEDEFINE_PARAMDEFINE = 13
		}
	}

	/// <summary>
	/// 数据库定义
	/// </summary>
	public static class DBDefine
	{
		/// <summary>服务器数据库类型</summary>
		public const EDatabaseName SQLDBNAME = EDatabaseName.SQL2000;
	}

	/// <summary>
	/// 记录状态 (m_rec_state): the queries read 1 as deleted.
	/// </summary>
	public enum DataRecordState
	{
		/// <summary>
		/// The values are explicit, so casting a state to int always gives 0 or 1.
		/// </summary>
		Normal = 0,
		HasDeleted = 1
	}

	/// <summary>
	/// 错误名 (CCommErrCodes)
	/// </summary>
	public static class ErrorMsg
	{
		/// <summary>
		/// Copies the value of CCommErrCodes' constant at compile time.
		/// </summary>
		public const string Error_SysException = CCommErrCodes.Error_SysException;
	}

	/// <summary>
	/// 材料、配色与配色方案的表名和字段名
	/// </summary>
	public static class S_Fields
	{
		/// <summary>
		/// The table names come from PartPlatformTableDefines rather than being written out here.
		/// </summary>
		public const string T_Model_Material = PartPlatformTableDefines.T_Model_Material;
		public const string T_Model_MaterialColor = PartPlatformTableDefines.T_Model_MaterialColor;
		public const string T_Model_MaterialColorSort = PartPlatformTableDefines.T_Model_MaterialColorSort;
		/// <summary>
		/// Each field constant below holds its own name as text.
		/// </summary>
		public const string m_brand_id = "m_brand_id";
		public const string m_caption = "m_caption";
		public const string m_code = "m_code";
		public const string m_color_id = "m_color_id";
		public const string m_color_rgb = "m_color_rgb";
		public const string m_colorfile = "m_colorfile";
		public const string m_material_id = "m_material_id";
		public const string m_materialcolor_id = "m_materialcolor_id";
		public const string m_minorIndex = "m_minorIndex";
		public const string m_name = "m_name";
		public const string m_parentsort_id = "m_parentsort_id";
		public const string m_previewbitmap = "m_previewbitmap";
		public const string m_sort_code = "m_sort_code";
		public const string m_sort_id = "m_sort_id";
		public const string m_texturebitmap = "m_texturebitmap";
	}
}
