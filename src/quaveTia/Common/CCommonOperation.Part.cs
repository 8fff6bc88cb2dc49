using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using quaveTia.Common.Data;

namespace quaveTia.Common
{
	/// <summary>
	/// The helpers 028's part client asks of CCommonOperation: a column schema table (as
	/// CBaseDataSvc.GetDBSchemaTable makes it, for CheckTableSchema) and pictures to and from bytes.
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

		/// <summary>The picture the bytes hold; null for none.</summary>
		public static Image GetImage(byte[] AData)
		{
			if (AData == null || AData.Length == 0)
				return null;
			using (MemoryStream stream = new MemoryStream(AData))
			{
				return new Bitmap(Image.FromStream(stream));
			}
		}

		/// <summary>The picture's bytes in AFormat; null for no picture.</summary>
		public static byte[] GetImageStream(Image AImage, ImageFormat AFormat)
		{
			if (AImage == null)
				return null;
			using (MemoryStream stream = new MemoryStream())
			{
				AImage.Save(stream, AFormat);
				return stream.ToArray();
			}
		}
	}
}
