/*
 * Gives client code one set of constant table and column names. Most alias the shared field
 * definitions so client and server use the same spelling, and the rest are plain literals. Because
 * these are const, the compiler copies each value into every assembly that uses it, so a change in
 * the shared definitions only reaches those assemblies once they are recompiled.
 */
using Albelia.BizPlatform.Common;

namespace Albelia.BizPlatform.Client
{
	/// <summary>工程表字段 (029's ProjectFieldDefine under the names 026 reads)</summary>
	public static class CProjectTable
	{
		/// <summary>
		/// The left side keeps the FieldName_ names that callers already use. The right side makes
		/// the shared ProjectFieldDefine the single place where a column is renamed.
		/// </summary>
		public const string TableName = ProjectFieldDefine.TableName;
		public const string FieldName_rid = ProjectFieldDefine.RID;
		public const string FieldName_sn = ProjectFieldDefine.SN;
		public const string FieldName_project_id = ProjectFieldDefine.ProjectID;
		public const string FieldName_code = ProjectFieldDefine.Code;
		public const string FieldName_name = ProjectFieldDefine.Name;
		public const string FieldName_create_date = ProjectFieldDefine.CreateDate;
		public const string FieldName_update_date = ProjectFieldDefine.UpdateDate;
	}

	/// <summary>业务分区表字段 (029's DocAreaFieldDefine)</summary>
	public static class CDocAreaTable
	{
		public const string TableName = DocAreaFieldDefine.TableName;
		public const string FieldName_rid = DocAreaFieldDefine.RID;
		public const string FieldName_sn = DocAreaFieldDefine.SN;
		public const string FieldName_project_id = DocAreaFieldDefine.ProjectID;
		public const string FieldName_document_id = DocAreaFieldDefine.DocumentID;
		public const string FieldName_doc_token = DocAreaFieldDefine.DocToken;
		public const string FieldName_area_id = DocAreaFieldDefine.AreaID;
		public const string FieldName_name = DocAreaFieldDefine.Name;
		public const string FieldName_designer_setting = DocAreaFieldDefine.DesignerSetting;
	}

	/// <summary>业务零件表字段 (029's BizPartFieldDefine)</summary>
	public static class CBizPartsTable
	{
		/// <summary>
		/// Only the row key and the area column are given names here.
		/// </summary>
		public const string FieldName_rid = BizPartFieldDefine.RID;
		public const string FieldName_area_id = BizPartFieldDefine.AreaID;
	}

	/// <summary>新增记录ID对照表字段 (CCommonOperation.GetNewIDSchema)</summary>
	public static class CCommonTable
	{
		/// <summary>
		/// Unlike the aliases above, these are literals, so the compiler won't catch a column
		/// renamed elsewhere.
		/// </summary>
		public const string FieldName_NewRID = "m_NewRID";
		public const string FieldName_ID = "m_ID";
	}

	/// <summary>管理器表的对象列 (BaseBizManagerTemplete's m_CtrlItemName)</summary>
	public static class BaseBizObject
	{
		public const string FieldName_Object = "m_Object";
	}

	/// <summary>零件属性名 (a part's "code" and "name" properties)</summary>
	public static class CKeyWords
	{
		/// <summary>
		/// These are lowercase property keys, not database column names.
		/// </summary>
		public const string M_CODE = "code";
		public const string M_NAME = "name";
	}

	/// <summary>核心字段名</summary>
	public static class CoreKeyWords
	{
		public static class MField
		{
			/// <summary>
			/// The nesting makes callers write CoreKeyWords.MField.M_BizPartID.
			/// </summary>
			public const string M_BizPartID = BizPartFieldDefine.BizPartID;
		}
	}
}
