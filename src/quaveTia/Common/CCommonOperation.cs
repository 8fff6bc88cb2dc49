/*
 * Static helpers shared by client and server: string conversion and comparison, byte-array
 * copying, binary serialization of error objects, and DbType mapping. They also build the schemas
 * of the ID mapping tables, read machine identity, and rebuild error objects from the server's
 * error table. LanguageConvert chooses simplified or traditional Chinese through InitCultureInfo.
 * InitCultureInfo reads the cached console fallback culture that GetConsoleFallbackUICulture
 * keeps. ConvertDBType and GetDBParamType both look types up in the table that
 * GetDataTableTypeTable builds anew on each call. GetMachineID32 hashes the serial numbers that
 * GetMachineInfo gathers.
 */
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
	public partial class CCommonOperation
	{
		#region 字符串

		/// <summary>
		/// 按当前界面语言转换简繁体：zh-CN 为简体，其余为繁体（同 BaseObject.InitCultureInfo）
		/// </summary>
		public static string LanguageConvert(string ASource)
		{
			return mthCustomConvert(ASource, InitCultureInfo());
		}

		/// <summary>
		/// 按指定方式转换字符串；简繁转换在没有该功能的平台（Mono）上原样返回
		/// </summary>
		public static string mthCustomConvert(string ASource, enumConvertFlag AFlag)
		{
			// Null and empty strings come back as they are, before any conversion is attempted.
			if (string.IsNullOrEmpty(ASource))
			{
				return ASource;
			}
			switch (AFlag)
			{
				case enumConvertFlag.SimplifiedChinese:
					return ChineseConvert(ASource, VbStrConv.SimplifiedChinese);
				case enumConvertFlag.BIG5:
					return ChineseConvert(ASource, VbStrConv.TraditionalChinese);
				case enumConvertFlag.DBC_case:
					return Strings.StrConv(ASource, VbStrConv.Narrow, 0);
				case enumConvertFlag.SBC_case:
					return Strings.StrConv(ASource, VbStrConv.Wide, 0);
				// Any flag not listed above, including new enum members, falls back to title case.
				default:
					return Strings.StrConv(ASource, VbStrConv.ProperCase, 0);
			}
		}

		/// <summary>
		/// 简繁转换；平台不提供简繁转换(如Mono)时原样返回
		/// </summary>
		private static string ChineseConvert(string ASource, VbStrConv AConversion)
		{
			try
			{
				return Strings.StrConv(ASource, AConversion, 0x0804);
			}
			catch (PlatformNotSupportedException)
			{
				return ASource;
			}
		}

		/// <summary>
		/// Whether a config's AppType value names AAppType. The named value is compared, since
		/// ToString may give an alias of it (Client and WinForm are one value).
		/// </summary>
		public static bool SameAppType(string AName, EAppType AAppType)
		{
			EAppType type;
			// Enum.TryParse ignores case and also accepts numeric text, so "client" or the value's
			// number both match. Null, empty or unknown text gives false.
			return !string.IsNullOrEmpty(AName) && Enum.TryParse(AName, true, out type) && type == AAppType;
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
			// ASource must not be null. Empty entries are kept: "a,,b" split on "," gives "a", ""
			// and "b".
			return ASource.Split(new string[] { ASeparator }, StringSplitOptions.None);
		}

		public static string CheckString(string AValue)
		{
			return AValue == null ? string.Empty : AValue;
		}

		public static bool ToBool(string AValue)
		{
			bool Result;
			// bool.TryParse handles "True" or "false" in any case. Otherwise only "1", with
			// surrounding spaces allowed, is true, and null, "0" or "yes" are false.
			if (bool.TryParse(AValue, out Result))
			{
				return Result;
			}
			return AValue != null && AValue.Trim() == "1";
		}

		/// <summary>
		/// 处理SQL语句：调用者以 ? 占位、按位置绑定 CreateDBParameters 所建的 OleDb 参数，
		/// 这正是数据层执行语句的写法，故 ? 及其顺序与语句中的字面量（如 '%'）都原样保留；null 变为空串
		/// </summary>
		public static void TransactSQLString(ref string ASQL)
		{
			ASQL = TransactSQLString(ASQL);
		}

		public static string TransactSQLString(string ASQL)
		{
			return CheckString(ASQL);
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
			// The check runs before any byte is copied. With a 10-byte source, index 8 and length
			// 3, 8 + 3 = 11 > 10, so the method returns false and the target is unchanged.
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
			// ATargetIndex is a local copy that advances by each part's length. ATarget must have
			// room for all the remaining parts, or CopyTo throws.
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
			// ALength must be at least the total length of the parts. Any extra bytes stay zero:
			// parts {1,2}, null and {3} with length 4 give {1,2,3,0}.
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
				// The whole error object graph is written in binary form. DeserializeErrorObj
				// reverses this.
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
				// The cast requires the bytes to hold a CErrorMsg or a subclass of it. Null or
				// empty data returns null without reading.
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
			// Keys are Type.Name lowercased, so typeof(byte[]) gives "byte[]". A new dictionary is
			// built on every call.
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
		/// 新增记录ID对照表结构：旧RID、新RID、新ID、父ID (the parent's key that a child row took:
		/// written by the server's child services, read by the client managers' UpdateID)
		/// </summary>
		public ExDataTable GetNewIDSchema(string ATableName)
		{
			// m_OldRID and m_NewRID pair a row's RID before and after saving, and m_ID carries the
			// key the row was given.
			ExDataTable Result = new ExDataTable(ATableName, null);
			Result.Columns.Add("m_OldRID", typeof(long));
			Result.Columns.Add("m_NewRID", typeof(long));
			Result.Columns.Add("m_ID", typeof(string));
			Result.Columns.Add("m_ParentID", typeof(string));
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
		/// <summary>
		/// 将时间戳(rowversion)字节数组按高位在前转为长整数
		/// </summary>
		public static long GetRowVersion(byte[] ATimeStamp)
		{
			long Result = 0;
			// Bytes are taken high-order first: {0x00, 0x01, 0x02} gives 0x0102, which is 258.
			// ATimeStamp must not be null.
			foreach (byte b in ATimeStamp)
				Result = (Result << 8) | b;
			return Result;
		}

		/// <summary>
		/// 读取文件内容（014 报表模板）
		/// </summary>
		public static byte[] FileToBytes(string AFileName)
		{
			// The whole file is loaded into memory. A missing or locked file throws to the caller.
			return System.IO.File.ReadAllBytes(AFileName);
		}

		#region 027 调用的辅助方法

		private static readonly object m_CultureObj = new object();
		private static System.Globalization.CultureInfo m_UICulture;
		private static System.Globalization.CultureInfo m_FallbackUICulture;

		/// <summary>
		/// The console fallback culture of the thread's UI culture, kept for the last UI culture
		/// asked: Mono builds its whole culture list on every GetConsoleFallbackUICulture call, and
		/// every helper container asks it.
		/// </summary>
		public static System.Globalization.CultureInfo GetConsoleFallbackUICulture()
		{
			System.Globalization.CultureInfo objCi = System.Threading.Thread.CurrentThread.CurrentUICulture;
			lock (m_CultureObj)
			{
				// The result is cached for the last UI culture seen. The first call compares
				// against null, so it always computes. Threads with different UI cultures replace
				// each other's cache entry in turn, and the lock keeps the two fields consistent
				// with each other.
				if (!objCi.Equals(m_UICulture))
				{
					m_FallbackUICulture = objCi.GetConsoleFallbackUICulture();
					m_UICulture = objCi;
				}
				return m_FallbackUICulture;
			}
		}

		/// <summary>
		/// 按当前界面语言取转换标志：zh-CN 为简体，其余为繁体（同 BaseObject.InitCultureInfo）
		/// </summary>
		public static enumConvertFlag InitCultureInfo()
		{
			System.Globalization.CultureInfo objCi = GetConsoleFallbackUICulture();
			// The name of the fallback culture is compared, not the UI culture itself, and the
			// comparison ignores case.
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
			// "Int64" is lowercased to "int64" and found in the table. A name not in the table,
			// such as "AnsiString", is then tried as an exact DbType member name.
			if (!GetDataTableTypeTable().TryGetValue(Key, out Result))
			{
				// Enum.IsDefined is case-sensitive, so "ansistring" gives String. For null or
				// blank input the short-circuit skips the Trim on ATypeName.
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
			// typeof(byte[]) maps to Binary. Types whose names are not in the table, such as
			// Nullable`1 for int?, map to Object.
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
			// The output length is half the input length rounded down, so "0aF" gives only { 0x0A
			// }. Non-hex pairs make Convert.ToByte throw FormatException.
			byte[] Result = new byte[AHex.Length / 2];
			for (int i = 0; i < Result.Length; i++)
			{
				Result[i] = Convert.ToByte(AHex.Substring(i * 2, 2), 16);
			}
			return Result;
		}

		/// <summary>
		/// 字节数组转十六进制字符串，如 { 0x0A, 0xFF } 为 "0AFF"；null 为空串
		/// </summary>
		public static string BytesToHexString(byte[] AData)
		{
			return AData == null ? string.Empty : BitConverter.ToString(AData).Replace("-", string.Empty);
		}

		/// <summary>
		/// 新的授权码：32 位十六进制
		/// </summary>
		public static string MakeValidateCode()
		{
			// The "N" format gives 32 hex digits without dashes, which are then uppercased.
			return Guid.NewGuid().ToString("N").ToUpper();
		}

		#endregion

		#region 错误消息表

		/// <summary>
		/// 将服务器返回的错误消息表（ErrorTableFieldDefine 的字段）转为错误对象；没有行时为空的成功对象
		/// </summary>
		public static IErrorMsg DeserializeErrorObjFormTable(DataTable ATable)
		{
			CErrorMsg Result = new CErrorMsg();
			if (ATable == null)
			{
				return Result;
			}
			// Each row becomes one entity. A column missing from the table leaves that field at
			// its default, so partial tables from older callers still load.
			foreach (DataRow Row in ATable.Rows)
			{
				ErrorMsgEntity Entity = new ErrorMsgEntity();
				if (ATable.Columns.Contains(ErrorTableFieldDefine.ErrorCode)) Entity.ErrorCode = ExConvert.ToInt64(Row[ErrorTableFieldDefine.ErrorCode]);
				if (ATable.Columns.Contains(ErrorTableFieldDefine.RaiseErrorType)) Entity.RaiseErrorType = (ErrorSourceType)ExConvert.ToInt32(Row[ErrorTableFieldDefine.RaiseErrorType]);
				if (ATable.Columns.Contains(ErrorTableFieldDefine.ErrorName)) Entity.ErrorName = Row[ErrorTableFieldDefine.ErrorName].ToString();
				if (ATable.Columns.Contains(ErrorTableFieldDefine.StackTrace)) Entity.StackTrace = Row[ErrorTableFieldDefine.StackTrace].ToString();
				if (ATable.Columns.Contains(ErrorTableFieldDefine.ErrorSource)) Entity.ErrorSource = Row[ErrorTableFieldDefine.ErrorSource].ToString();
				if (ATable.Columns.Contains(ErrorTableFieldDefine.DisplayName)) Entity.Error_DisplayName = Row[ErrorTableFieldDefine.DisplayName].ToString();
				if (ATable.Columns.Contains(ErrorTableFieldDefine.UserErrorMsg)) Entity.UserErrorMsg = Row[ErrorTableFieldDefine.UserErrorMsg].ToString();
				if (ATable.Columns.Contains(ErrorTableFieldDefine.SysErrorMsg)) Entity.SysErrorMsg = Row[ErrorTableFieldDefine.SysErrorMsg].ToString();
				Result.Add(Entity);
			}
			return Result;
		}

		#endregion

		#region 本机信息

		public static string GetHostName()
		{
			return System.Net.Dns.GetHostName();
		}

		/// <summary>
		/// 本机地址；解析不到时为回环地址
		/// </summary>
		public static System.Net.IPAddress[] GetLocalIP()
		{
			System.Net.IPAddress[] Result = null;
			try
			{
				// Only SocketException is absorbed. A host that resolves to no addresses also
				// falls through to the loopback address.
				Result = System.Net.Dns.GetHostAddresses(System.Net.Dns.GetHostName());
			}
			catch (System.Net.Sockets.SocketException)
			{
			}
			if (Result == null || Result.Length == 0)
			{
				Result = new System.Net.IPAddress[] { System.Net.IPAddress.Loopback };
			}
			return Result;
		}

		/// <summary>
		/// 第一块在用的非回环网卡的物理地址（XX-XX-XX-XX-XX-XX）
		/// </summary>
		public static string GetLocalNetAddress()
		{
			// Interfaces are scanned in the order the system lists them. The first one that is up,
			// is not loopback and has a non-empty address wins.
			foreach (System.Net.NetworkInformation.NetworkInterface Item in System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces())
			{
				byte[] Bytes = Item.GetPhysicalAddress().GetAddressBytes();
				if (Item.NetworkInterfaceType != System.Net.NetworkInformation.NetworkInterfaceType.Loopback
					&& Item.OperationalStatus == System.Net.NetworkInformation.OperationalStatus.Up && Bytes.Length > 0)
				{
					return BitConverter.ToString(Bytes);
				}
			}
			return string.Empty;
		}

		/// <summary>
		/// 硬件序列号（CPU、硬盘经 WMI，网卡为物理地址）追加到 AInfo；取不到时不追加
		/// </summary>
		public static void GetMachineInfo(HardwareType AType, ref System.Text.StringBuilder AInfo)
		{
			if (AType == HardwareType.ht_Netcard)
			{
				AInfo.Append(GetLocalNetAddress());
				return;
			}
			// Any type other than CPU or network card queries disk serial numbers.
			string Query = AType == HardwareType.ht_CPU ? "select ProcessorId from Win32_Processor" : "select SerialNumber from Win32_PhysicalMedia";
			string Property = AType == HardwareType.ht_CPU ? "ProcessorId" : "SerialNumber";
			try
			{
				using (System.Management.ManagementObjectSearcher Searcher = new System.Management.ManagementObjectSearcher(Query))
				{
					// Only the first non-empty value is appended, trimmed, so a machine with
					// several disks contributes one serial.
					foreach (System.Management.ManagementBaseObject Item in Searcher.Get())
					{
						object Value = Item[Property];
						if (Value != null && Value.ToString().Trim().Length > 0)
						{
							AInfo.Append(Value.ToString().Trim());
							break;
						}
					}
				}
			}
			catch (Exception)
			{
				// 无 WMI 的系统上取不到序列号
			}
		}

		/// <summary>
		/// 机器码：CPU、硬盘序列号与网卡地址的 MD5（32 位十六进制）
		/// </summary>
		public static string GetMachineID32()
		{
			// The values are concatenated without separators in the fixed order CPU, disk, network
			// card. Changing the order changes every machine ID.
			System.Text.StringBuilder Info = new System.Text.StringBuilder();
			GetMachineInfo(HardwareType.ht_CPU, ref Info);
			GetMachineInfo(HardwareType.ht_HardDisk, ref Info);
			GetMachineInfo(HardwareType.ht_Netcard, ref Info);
			// When no hardware value can be read, the host name is hashed instead, so the ID is
			// never the hash of an empty string.
			if (Info.Length == 0)
			{
				Info.Append(GetHostName());
			}
			using (System.Security.Cryptography.MD5 Md5 = System.Security.Cryptography.MD5.Create())
			{
				byte[] Hash = Md5.ComputeHash(System.Text.Encoding.UTF8.GetBytes(Info.ToString()));
				// The 16-byte hash becomes 32 uppercase hex digits once BitConverter's dashes are
				// removed.
				return BitConverter.ToString(Hash).Replace("-", string.Empty);
			}
		}

		#endregion
	}
}
