using quaveTia.Common.Data;

namespace quaveTia.Common
{
	/// <summary>
	/// A column schema table, as CBaseDataSvc.GetDBSchemaTable makes it (the price work thread's
	/// T_Brand_Res and T_Brand_CalculateMode schemas).
	/// </summary>
	public partial class CCommonOperation
	{
		public static ExDataTable CreateSchemaTable()
		{
			ExDataTable table = new ExDataTable(SchemaTableFieldDefine.TableName);
			table.Columns.Add(SchemaTableFieldDefine.UserTableName, typeof(string));
			table.Columns.Add(SchemaTableFieldDefine.FieldName, typeof(string));
			table.Columns.Add(SchemaTableFieldDefine.PrimaryKey, typeof(string));
			table.Columns.Add(SchemaTableFieldDefine.IsIdentity, typeof(string));
			table.Columns.Add(SchemaTableFieldDefine.Type, typeof(string));
			table.Columns.Add(SchemaTableFieldDefine.TypeSize, typeof(short));
			table.Columns.Add(SchemaTableFieldDefine.Length, typeof(int));
			table.Columns.Add(SchemaTableFieldDefine.XsWidth, typeof(byte));
			return table;
		}
	}
}
