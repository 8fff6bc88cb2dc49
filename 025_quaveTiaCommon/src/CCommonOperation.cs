using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using Microsoft.VisualBasic;
using quaveTia.Common.Data;

namespace quaveTia.Common
{
	/// <summary>
	/// 公共操作：字符串、类型、错误对象序列化等共用的辅助方法
	/// </summary>
	public class CCommonOperation
	{
		#region 字符串

		/// <summary>
		/// 按当前界面语言转换简繁体：zh-CN 为简体，其余为繁体（同 BaseObject.InitCultureInfo）
		/// </summary>
		public static string LanguageConvert(string ASource)
		{
			System.Globalization.CultureInfo objCi = System.Threading.Thread.CurrentThread.CurrentUICulture.GetConsoleFallbackUICulture();
			if (objCi.ToString().Equals("zh-CN", StringComparison.OrdinalIgnoreCase))
			{
				return mthCustomConvert(ASource, enumConvertFlag.SimplifiedChinese);
			}
			return mthCustomConvert(ASource, enumConvertFlag.BIG5);
		}

		/// <summary>
		/// 按指定方式转换字符串
		/// </summary>
		public static string mthCustomConvert(string ASource, enumConvertFlag AFlag)
		{
			if (string.IsNullOrEmpty(ASource))
			{
				return ASource;
			}
			switch (AFlag)
			{
				case enumConvertFlag.SimplifiedChinese:
					return Strings.StrConv(ASource, VbStrConv.SimplifiedChinese, 0x0804);
				case enumConvertFlag.BIG5:
					return Strings.StrConv(ASource, VbStrConv.TraditionalChinese, 0x0804);
				case enumConvertFlag.DBC_case:
					return Strings.StrConv(ASource, VbStrConv.Narrow, 0);
				case enumConvertFlag.SBC_case:
					return Strings.StrConv(ASource, VbStrConv.Wide, 0);
				default:
					return Strings.StrConv(ASource, VbStrConv.ProperCase, 0);
			}
		}

		public static bool StringEquals(string AValue1, string AValue2)
		{
			return string.Equals(AValue1, AValue2);
		}

		public static bool SameText(string AValue1, string AValue2)
		{
			return string.Equals(AValue1, AValue2, StringComparison.OrdinalIgnoreCase);
		}

		public static string[] CustomSplit(string ASource, string ASeparator)
		{
			return ASource.Split(new string[] { ASeparator }, StringSplitOptions.None);
		}

		public static string CheckString(string AValue)
		{
			return AValue == null ? string.Empty : AValue;
		}

		public static bool ToBool(string AValue)
		{
			bool Result;
			if (bool.TryParse(AValue, out Result))
			{
				return Result;
			}
			return AValue != null && AValue.Trim() == "1";
		}

		#endregion

		#region 参数与字节

		/// <summary>
		/// 参数都不为空时返回真
		/// </summary>
		public static bool CheckMethodParameters(params object[] AParams)
		{
			foreach (object obj in AParams)
			{
				if (obj == null)
				{
					return false;
				}
			}
			return true;
		}

		public static bool CustomCopyTo(byte[] ASource, long ASourceIndex, byte[] ATarget, long ATargetIndex, long ALength)
		{
			if (ASource == null || ATarget == null || ASourceIndex + ALength > ASource.Length || ATargetIndex + ALength > ATarget.Length)
			{
				return false;
			}
			Array.Copy(ASource, ASourceIndex, ATarget, ATargetIndex, ALength);
			return true;
		}

		/// <summary>
		/// 将ASource中自AStartIndex起的各段字节(空段跳过)依次复制到ATarget的ATargetIndex处
		/// </summary>
		public static void CustomCopyTo(byte[][] ASource, int AStartIndex, ref byte[] ATarget, long ATargetIndex)
		{
			for (int i = AStartIndex; i < ASource.Length; i++)
			{
				if (ASource[i] != null)
				{
					ASource[i].CopyTo(ATarget, ATargetIndex);
					ATargetIndex += ASource[i].Length;
				}
			}
		}

		/// <summary>
		/// 将分段字节依次拼成一个长度为ALength的数组
		/// </summary>
		public static byte[] CustomToArray(byte[][] AParts, long ALength)
		{
			byte[] Result = new byte[ALength];
			long Index = 0;
			foreach (byte[] Part in AParts)
			{
				if (Part != null)
				{
					Array.Copy(Part, 0, Result, Index, Part.Length);
					Index += Part.Length;
				}
			}
			return Result;
		}

		#endregion

		#region 错误对象

		public static byte[] SerializeErrorObj(IErrorMsg AErrorObj)
		{
			if (AErrorObj == null)
			{
				return null;
			}
			using (MemoryStream Stream = new MemoryStream())
			{
				new BinaryFormatter().Serialize(Stream, AErrorObj);
				return Stream.ToArray();
			}
		}

		public static CErrorMsg DeserializeErrorObj(byte[] AData)
		{
			if (AData == null || AData.Length == 0)
			{
				return null;
			}
			using (MemoryStream Stream = new MemoryStream(AData))
			{
				return (CErrorMsg)new BinaryFormatter().Deserialize(Stream);
			}
		}

		#endregion

		#region 数据类型与结构

		/// <summary>
		/// DataColumn.DataType.Name 的小写名到 DbType 的对照表
		/// </summary>
		public static Dictionary<string, DbType> GetDataTableTypeTable()
		{
			Dictionary<string, DbType> Result = new Dictionary<string, DbType>();
			Result.Add("boolean", DbType.Boolean);
			Result.Add("byte", DbType.Byte);
			Result.Add("sbyte", DbType.SByte);
			Result.Add("char", DbType.StringFixedLength);
			Result.Add("datetime", DbType.DateTime);
			Result.Add("decimal", DbType.Decimal);
			Result.Add("double", DbType.Double);
			Result.Add("single", DbType.Single);
			Result.Add("int16", DbType.Int16);
			Result.Add("int32", DbType.Int32);
			Result.Add("int64", DbType.Int64);
			Result.Add("uint16", DbType.UInt16);
			Result.Add("uint32", DbType.UInt32);
			Result.Add("uint64", DbType.UInt64);
			Result.Add("string", DbType.String);
			Result.Add("byte[]", DbType.Binary);
			Result.Add("guid", DbType.Guid);
			Result.Add("timespan", DbType.Time);
			Result.Add("object", DbType.Object);
			return Result;
		}

		/// <summary>
		/// 新增记录ID对照表结构：旧RID、新RID、新ID
		/// </summary>
		public ExDataTable GetNewIDSchema(string ATableName)
		{
			ExDataTable Result = new ExDataTable(ATableName, null);
			Result.Columns.Add("m_OldRID", typeof(long));
			Result.Columns.Add("m_NewRID", typeof(long));
			Result.Columns.Add("m_ID", typeof(string));
			return Result;
		}

		/// <summary>
		/// 父单元ID对照表结构：旧ID、新ID
		/// </summary>
		public ExDataTable GetParentIDSchema(string ATableName)
		{
			ExDataTable Result = new ExDataTable(ATableName, null);
			Result.Columns.Add("m_OldID", typeof(string));
			Result.Columns.Add("m_NewID", typeof(string));
			return Result;
		}

		#endregion

		#region 027 调用的辅助方法

		/// <summary>
		/// 按当前界面语言取转换标志：zh-CN 为简体，其余为繁体（同 BaseObject.InitCultureInfo）
		/// </summary>
		public static enumConvertFlag InitCultureInfo()
		{
			System.Globalization.CultureInfo objCi = System.Threading.Thread.CurrentThread.CurrentUICulture.GetConsoleFallbackUICulture();
			if (objCi.ToString().Equals("zh-CN", StringComparison.OrdinalIgnoreCase))
			{
				return enumConvertFlag.SimplifiedChinese;
			}
			return enumConvertFlag.BIG5;
		}

		/// <summary>
		/// 类型名（Type.Name，大小写不限，如 "Int64"、"string"）或 DbType 名转为 DbType；无法识别时为 String
		/// </summary>
		public static DbType ConvertDBType(string ATypeName)
		{
			DbType Result;
			string Key = CheckString(ATypeName).Trim().ToLower();
			if (!GetDataTableTypeTable().TryGetValue(Key, out Result))
			{
				if (Key.Length == 0 || !Enum.IsDefined(typeof(DbType), ATypeName.Trim()))
				{
					Result = DbType.String;
				}
				else
				{
					Result = (DbType)Enum.Parse(typeof(DbType), ATypeName.Trim());
				}
			}
			return Result;
		}

		/// <summary>
		/// DataColumn.DataType 转为参数的 DbType；表中没有的类型为 Object
		/// </summary>
		public static DbType GetDBParamType(Type AType)
		{
			DbType Result;
			if (AType == null || !GetDataTableTypeTable().TryGetValue(AType.Name.ToLower(), out Result))
			{
				Result = DbType.Object;
			}
			return Result;
		}

		/// <summary>
		/// 十六进制字符串转字节数组，如 "0aFF" 为 { 0x0A, 0xFF }
		/// </summary>
		public static byte[] StringToBytesByHex(string AHex)
		{
			AHex = CheckString(AHex);
			byte[] Result = new byte[AHex.Length / 2];
			for (int i = 0; i < Result.Length; i++)
			{
				Result[i] = Convert.ToByte(AHex.Substring(i * 2, 2), 16);
			}
			return Result;
		}

		#endregion
	}
}
