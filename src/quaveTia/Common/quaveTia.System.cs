/*
 * Declares the shared vocabulary of a client/server system: string constants that name database
 * tables and columns, enums for server, component, text-conversion and database-management kinds,
 * and the service contracts that clients call on the server. Most service methods move their
 * payload as byte arrays and take a ref byte[] session argument, so an implementation can hand
 * back a different array and callers keep whatever comes back. The network section ties socket,
 * client, server and message contracts together through callback delegates: a socket manager
 * registers clients or listeners with those callbacks, and an ICommandInterpreter serializes,
 * deserializes and executes CNetMessage objects. The closing interfaces describe a
 * controller/manager pair that binds objects to DataRows.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data;
using Microsoft.VisualBasic;

using System.Net;
using System.Net.Sockets;
using System.ComponentModel;


using quaveTia.Common.Data;
using quaveTia.Common;

using quaveTia.Common.Utility.Interface;

using quaveTia.Common.Interfaces;

using quaveTia.Common.Net;

namespace quaveTia.Common
{
	#region 系统基本类型的名称定义

	/// <summary>
	/// Each value except ByteArr equals its member name and matches Type.Name of the System type,
	/// not FullName: typeof(int).Name gives "Int32", which equals Int32 here, while "System.Int32"
	/// matches nothing.
	/// </summary>
	public struct SystemDataTypeName
	{
		public const string Byte = "Byte";
		public const string SByte = "SByte";
		public const string Int16 = "Int16";
		public const string Int32 = "Int32";
		public const string Int64 = "Int64";
		public const string UInt16 = "UInt16";
		public const string UInt32 = "UInt32";
		public const string UInt64 = "UInt64";
		public const string Single = "Single";
		public const string Double = "Double";
		public const string Boolean = "Boolean";
		public const string Char = "Char";
		public const string Decimal = "Decimal";
		public const string String = "String";
		public const string Object = "Object";
		public const string DateTime = "DateTime";
		/// <summary>
		/// typeof(byte[]).Name returns "Byte[]", so this is the one array type a Type.Name
		/// comparison against these constants can recognise; other arrays such as "Int32[]" have no
		/// entry.
		/// </summary>
		public const string ByteArr = "Byte[]";
		public const string TimeSpan = "TimeSpan";
	}

	#endregion

	#region 服务器(Server)工作类型(WorkType)
	/// <summary>
	/// Numbering starts at 1, so default(ServerType) is 0, which is not a named member. Both is
	/// numerically WebService | MiddleWare (1 | 2 = 3), but the enum has no Flags attribute, so
	/// HasFlag-style tests are not implied; 3 simply prints as "Both".
	/// </summary>
	public enum ServerType
	{
		WebService = 1,
		MiddleWare = 2,
		Both = 3,
		UnKnow = 4,
		// the part services served by this machine (028 CPartitionWorkThread) or by the cloud server (CPartPartitionService)
		Local = 5,
		ClouldServer = 6
	}
	#endregion

	#region 服务器组件方式类型(ServiceComponentType)
	/// <summary>
	/// Numbering starts at 0, so an unassigned field of this type reads as Local rather than
	/// UnKnow.
	/// </summary>
	public enum ServiceComponentType
	{
		Local = 0,
		Remote = 1,
		UnKnow =2,
		TcpChannel = 3,
		Security = 4,
		Controller = 5,
		AppDomain = 6,
		CTax = 7
	}
	#endregion

	#region 转换标志
	/// <summary>
	/// Simple aliases SimplifiedChinese, so both names carry 0 and Enum.Parse accepts either.
	/// Enum.ToString or GetName on 0 may return either name, so code should compare values, not
	/// names.
	/// </summary>
	public enum enumConvertFlag
	{
		SimplifiedChinese = 0,
		BIG5 = 1,
		DBC_case = 2,
		SBC_case = 3,
		ProperCase = 4,
		// 019: English
		FromDBToLan2_1 = 5,
		// 022: simplified Chinese
		Simple = SimplifiedChinese
	}
	#endregion

	/// <summary>
	/// These column names are shared across tables: AutoID's "m_rid" is the same string as the RID
	/// constant in several table structs below, and RecState and Time reappear in TOnlineUser.
	/// </summary>
	public static class SyncFieldDefine
	{
		/// <summary>
		/// 自动编号
		/// </summary>
		public const string AutoID = "m_rid";

		/// <summary>
		/// 同步编号
		/// </summary>
		public const string SyncID = "m_sync_id";

		/// <summary>
		/// 时间
		/// </summary>
		public const string Time = "m_time";

		/// <summary>
		/// 行版本
		/// </summary>
		public const string RowVersion = "m_row_version";

		/// <summary>
		/// 记录状态
		/// </summary>
		public const string RecState = "m_rec_state";
	}
	/// <summary>
	/// OP_ID, OP_Key, OP_DisplayName and OP_Desc hold the same column strings as the matching
	/// constants in TSystem_LogTable, so a row of one table can be copied into the other column by
	/// column under the same names.
	/// </summary>
	public struct TOP_DefineTable
	{
		public const string TableName = "T_OP_Define";
		public const string RID = "m_rid";
		public const string AppName = "m_app_name";
		public const string OP_ID = "m_op_id";
		public const string OP_Key = "m_op_key";
		public const string OP_DisplayName = "m_op_display_name";
		public const string OP_Desc = "m_op_desc";
	}

	/// <summary>
	/// The log row repeats the login context (server, login name, account code) and the machine
	/// identity (host name, IP, network address, machine code, CPU, hard disk) beside the operation
	/// columns, so each row stands on its own without joins.
	/// </summary>
	public struct TSystem_LogTable
	{
		public const string TableName = "T_System_Log";
		public const string RID = "m_rid";
		public const string AppID = "m_app_id";
		public const string AppName_EN = "m_app_name_en";
		public const string AppName_CN = "m_app_name_cn";
		public const string OP_Date = "m_op_date";
		public const string LoginServer = "m_login_server";
		public const string LoginName = "m_login_name";
		public const string AccountCode = "m_account_code";
		public const string OP_ID = "m_op_id";
		public const string OP_Key = "m_op_key";
		public const string OP_DisplayName = "m_op_display_name";
		public const string OP_Desc = "m_op_desc";
		public const string HostName = "m_hostname";
		public const string IP = "m_ip";
		public const string NetAddress = "m_netaddress";
		public const string MachineCode = "m_machine_code";
		public const string CPU = "m_cpu";
		public const string Harddisk = "m_harddisk";
		public const string Remark = "m_remark";
	}

	/// <summary>
	/// Columns overlap with TSystem_LogTable (LoginServer, AppID, both application names,
	/// AccountCode, LoginName, MachineCode) under the same strings, and RecState and Time match
	/// SyncFieldDefine.
	/// </summary>
	public struct TOnlineUser
	{
		public const string TableName = "T_OnlineUser";
		public const string RID = "m_rid";
		public const string LoginServer = "m_login_server";
		public const string AppID = "m_app_id";
		public const string AppName_EN = "m_app_name_en";
		public const string AppName_CN = "m_app_name_cn";
		public const string AccountCode = "m_account_code";
		public const string LoginName = "m_login_name";
		public const string MachineCode = "m_machine_code";
		public const string LoginDate = "m_login_date";
		public const string RecState = "m_rec_state";
		public const string Time = "m_time";   // 时间戳，用于check是否过期
	}

	/// <summary>
	/// Holds one message per error code and key in two languages, with Content_En and Content_Cn as
	/// separate columns.
	/// </summary>
	public struct ServerErrorDefine
	{
		public const string TableName = "T_ErrorDefine";
		public const string RID = "m_rid";
		public const string ErrorCode = "m_error_code";
		public const string Key = "m_key";
		public const string Content_En = "m_content_en";
		public const string Content_Cn = "m_content_cn";
	}

	/// <summary>
	/// Name is a plain string constant; nothing here ties it to an exception type.
	/// </summary>
	public static class SysException
	{
		public const string Name = "Error_SysException";
	}

	/// <summary>
	/// Message and ErrorMessage are key strings that tell the ordinary text apart from the error
	/// text.
	/// </summary>
	public struct ServerMessageKey
	{
		public const string Message = "Message";
		public const string ErrorMessage = "ErrorMessage";
	}

	/// <summary>
	/// The key column here is "m_id", not the "m_rid" used by most other tables, so
	/// SyncFieldDefine.AutoID cannot address rows of this table.
	/// </summary>
	public static class ServerPassportMacFieldDefine
	{
		public const string TableName = "T_PassportMachine";
		public const string RID = "m_id";
		public const string AccountCode = "m_accounts";
		public const string ServerIP = "m_server_ip";
		public const string AppID = "m_app_id";
		public const string ProcessID = "m_process_id";
		public const string MachineID = "m_machineid";
		public const string DomainID = "m_domainid";
	}
	/// <summary>
	/// Like its sibling machine table it keys on "m_id"; ParentID and Ticket are extra columns next
	/// to the thread id.
	/// </summary>
	public static class ServerPassportMacThreadFieldDefine
	{
		public const string TableName = "T_PassportMachineThread";
		public const string RID = "m_id";
		public const string ParentID = "m_parent_id";
		public const string ThreadID = "m_threadid";
		public const string Ticket = "m_ticket";
	}

	#region Wrap数据

	/// <summary>
	/// Each row holds one named value: Name, a DataTypeName string, and the payload in Data.
	/// </summary>
	public struct WrapDataFieldDefine
	{
		public const string TableName = "T_Data";
		public const string RID = "m_rid";
		public const string Name = "m_Name";
		public const string DataTypeName = "m_DataTypeName";
		public const string Data = "m_Data";
	}

	/// <summary>
	/// These three names are the same strings as the first three constants of
	/// WrapSysDataFieldDefine, which adds Property and uses its own table name.
	/// </summary>
	public struct WrapDataNameDefine
	{
		public const string ErrorData = "ErrorData";
		public const string Passport = "Passport";
		public const string LoginInfo = "LoginInfo";
	}


	/// <summary>
	/// 包含Passport Userconfig SysPrompt Licenses UserData
	/// </summary>    
	public static class UserLoginSuccessTableFieldDefine
	{
		/// <summary>
		/// TableName has the same value as ServerInfoTableFieldDefine.TableName, yet the two list
		/// different columns, so a table name alone cannot tell which of the two layouts a table
		/// follows.
		/// </summary>
		public const string TableName = "T_ServerInfo";
		public const string Licenses = "m_licenses";     //License数据
		public const string VerifyCode = "m_verify_code";  //验证码
		public const string Passport = "m_passport";
		public const string UserConfig = "m_user_config";
		public const string SysPrompt = "m_sys_prompt";
		public const string UserData = "m_user_data";
	}
	#endregion

	#region Server端WrapSysDataFieldDefine 定义

	/// <summary>
	/// Its TableName "T_SystemData" differs from WrapDataFieldDefine's "T_Data", while ErrorData,
	/// Passport and LoginInfo repeat WrapDataNameDefine's strings.
	/// </summary>
	public struct WrapSysDataFieldDefine
	{
		public const string TableName = "T_SystemData";

		public const string ErrorData = "ErrorData";
		public const string Passport = "Passport";
		public const string LoginInfo = "LoginInfo";
		public const string Property = "Property";
	}


	/// <summary>
	/// Column names here use mixed case ("m_ID", "m_IP"), unlike the lower-case names elsewhere;
	/// Port and Protocol are column names, not values.
	/// </summary>
	public static class ServerInfoTableFieldDefine
	{
		public const string TableName = "T_ServerInfo";
		public const string RID = "m_rid";
		public const string ID = "m_ID";
		public const string Type = "m_Type";
		public const string IP = "m_IP";
		public const string Protocol = "m_Protocol";
		public const string Port = "m_Port";
		public const string URL = "m_URL";
		public const string Description = "m_Description";
	}

	/// <summary>
	/// Server and client configuration are separate columns for each of the two platforms, four
	/// payload columns beside RID.
	/// </summary>
	public static class UserConfigFileTable
	{
		public const string TableName = "T_UserConfigFileTable";
		public const string RID = "m_rid";
		public const string BizPlatformConfig = "m_BizPlatformConfig";
		public const string ClientBizPlatformConfig = "m_Client_BizPlatformConfig";
		public const string PartPlatformConfig = "m_PartPlatformConfig";
		public const string ClientPartPlatformConfig = "m_Client_PartPlatformConfig";
	}

	/// <summary>
	/// Only two columns besides the table name: a welcome text and a date-difference value.
	/// </summary>
	public static class SysPromptTableFieldDefine
	{
		public const string TableName = "T_SysPrompt";
		public const string Welcome = "m_welcome";
		public const string DiffDate = "m_diffdate";
	}

	#endregion

	#region 执行类型（发布管理）

	/// <summary>
	/// 系统管理类型
	/// </summary>
	public enum SystemManageType
	{
		/// <summary>
		/// Numbering starts at sm_DBBackup = 0 and sm_None is the last value, 9, so a
		/// zero-initialized field reads as a backup request rather than as no action; set sm_None
		/// on purpose.
		/// </summary>
		sm_DBBackup = 0,
		sm_DBRestory = 1,
		sm_DBInstall = 2,
		sm_DBUpgrade = 3,
		sm_DBUserSetup = 4,
		sm_DBSet = 5,
		sm_DBLogShrink = 6,
		sm_DBRepair = 7,
		sm_DBVersionCheck = 8,
		sm_None = 9
	}

	#endregion

	#region Word操作类型
	/// <summary>
	/// OT_New is 0, so an unset value means create a new document.
	/// </summary>
	public enum WordOpenType
	{
		OT_New = 0,
		OT_Open = 1
	}
	#endregion


	/// <summary>
	/// Several member names differ from their values (Sundyhelp maps to "sundyhelp",
	/// RevertActivateCode to "revert_activatecode"), so lookups must use the constant, not the
	/// member name.
	/// </summary>
	public struct SWebCatalogKey
	{
		public const string BelreviaFeedback = "sundyfeedback";
		public const string Register = "register";
		public const string Sundyhelp = "sundyhelp";
		public const string Sundyteaching = "sundyteaching";
		public const string AD = "ad";
		public const string Resource = "resource";
		public const string Update = "update";
		public const string RevertActivateCode = "revert_activatecode";
		public const string SoftwareUserHelp = "softwareuserhelp";
	}

	//应用程序名称。App是英文Application的前三个字母
	public struct SAlbeliaApplicationName
	{
		/// <summary>
		/// Each value is spelled exactly like its member name, so the constant and nameof on the
		/// member give the same string.
		/// </summary>
		public const string MILETEC = "MILETEC";
		public const string ProductShow = "ProductShow";
		public const string Belrevia = "Belrevia";
		public const string BrandTool = "BrandTool";
		public const string BrandPriceTool = "BrandPriceTool";
		public const string MILETECBusinessFolwManager = "MILETECBusinessFolwManager";
		public const string AccountManagerTool = "AccountManagerTool";
		public const string RALLEZO = "RALLEZO";
	}
}

namespace quaveTia.Common.Data
{
	#region 扩展DataSet的Pack Format接口

	/// <summary>
	/// 扩展DataSet的Pack Format 接口
	/// </summary>
	public interface IDataSetPackerFormatter
	{
		/// <summary>
		/// p_ExDataSet is passed by ref, so an implementation may replace the caller's reference;
		/// p_EditState is passed to the packer along with the data set.
		/// </summary>
		byte[] DataPack(ref ExDataSet p_ExDataSet, EditState p_EditState);

		/// <summary>
		/// The result is a long rather than a bool; the data set is filled in or replaced through
		/// the ref parameter.
		/// </summary>
		long lngDataUnPack(byte[] p_DataArr, ref ExDataSet p_ExDataSet);
	}

	#endregion

	#region 扩展DataTable的Pack Format 接口
	///  <summary>
	///  扩展DataTable的Pack Format 接口
	///  </summary>
	public interface IDataPackerFormatter
	{
		/// <summary>
		/// Same contract as IDataSetPackerFormatter.DataPack, applied to a single ExDataTable.
		/// </summary>
		byte[] DataPack(ref ExDataTable p_ExDataTable, EditState p_EditState);

		long lngDataUnPack(byte[] p_DataArr, ref ExDataTable p_ExDataTable);

		/// <summary>
		/// A second packing path beside DataPack, taking only the table and no EditState.
		/// </summary>
		byte[] NetPackToBDP(ref ExDataTable p_ExDataTable);
	}

	#endregion
}


namespace quaveTia.Common.Data
{
	#region Attachment相关的枚举

	///<summary>
	///ADODB.Type类型大全，从ADO拷贝过来。
	///</summary>
	public enum enumAOType
	{
		/// <summary>
		/// Members are listed alphabetically, not by value, so the position of a member says
		/// nothing about its number; Empty = 0 is the default, and a new member needs a value no
		/// other member uses.
		/// </summary>
		BigInt = 20,
		Binary = 128,
		Boolean = 11,
		BSTR = 8,
		Chapter = 136,
		Char = 129,
		Currency = 6,
		Date = 7,
		DBDate = 133,
		DBTime = 134,
		DBTimeStamp = 135,
		Decimal = 14,
		Double = 5,
		Empty = 0,
		Error = 10,
		FileTime = 64,
		GUID = 72,
		IDispatch = 9,
		Integer = 3,
		IUnknown = 13,
		LongVarBinary = 205,
		LongVarChar = 201,
		LongVarWChar = 203,
		Numeric = 131,
		PropVariant = 138,
		Single = 4,
		SmallInt = 2,
		TinyInt = 16,
		UnsignedBigInt = 21,
		UnsignedInt = 19,
		UnsignedSmallInt = 18,
		UnsignedTinyInt = 17,
		UserDefined = 132,
		VarBinary = 204,
		VarChar = 200,
		Variant = 12,
		VarNumeric = 139,
		VarWChar = 202,
		WChar = 130,
	}

	/// <summary>
	///主键的类型
	/// </summary>
	public enum enumAOKey
	{
		/// <summary>主键</summary>
		KeyPrimary = 1,
		/// <summary>外键</summary>
		KeyForeign = 2,
		/// <summary>唯一</summary>
		KeyUnique = 3,
	}

	#endregion

}


namespace quaveTia.Common.Interfaces
{
	/// <summary>
	/// 授权品牌查询服务接口
	/// </summary>
	public interface IAccountBrandQueryService : IService
	{
		/// <summary>
		/// Both queries return their result as a byte array and take ASysData by ref, so the
		/// session bytes passed in may be swapped for new ones.
		/// </summary>
		byte[] QueryBrandList(ref byte[] ASysData);

		byte[] QueryActivateBrand(string AccountCode, ref byte[] ASysData);
	}
}

namespace quaveTia.Common.Interfaces
{
	/// <summary>
	/// 授权品牌服务接口
	/// </summary>
	public interface IAccountBrandService : IService
	{
		/// <summary>
		/// The brand list arrives already packed in AData; the bool reports the outcome.
		/// </summary>
		bool SaveBrandList(byte[] AData, ref byte[] ASysData);
	}
}

namespace quaveTia.Common.Interfaces
{
	/// <summary>
	/// Login, Logout and the passport pair run against the same service; RequestPassport and
	/// FreePassport have the same shapes as in IUserPassportService.
	/// </summary>
	public interface IAccountsLoginService : IService
	{
		/// <summary>
		/// Every out parameter must be assigned by the implementation before it returns, even on
		/// failure, so callers always receive a table, server info, error data and the final byte
		/// array, though any of them may be null.
		/// </summary>
		bool Login(byte[] ALoginInfo, out DataTable ATableDate, out byte[] AServerInfo, out byte[] AErrorData, out byte[] AES);
		
		/// <summary>
		/// ALogoutInfo is read-only by value, while ASysData may be replaced.
		/// </summary>
		bool Logout(byte[] ALogoutInfo, ref byte[] ASysData);

		byte[] RequestPassport(ref byte[] ASysData);

		void FreePassport(ref byte[] ASysData);

		/// <summary>
		/// Takes the same login bytes as Login and returns an int instead of a packed result.
		/// </summary>
		int GetAccountDiffDate(byte[] ALoginInfo);

	}
}

namespace quaveTia.Common.Interfaces
{
	public interface IAppDefineManagerService : IService
	{
		/// <summary>
		/// Both arguments are by ref, so the saved definition data can come back changed, for
		/// example with new values filled in by the server.
		/// </summary>
		bool SaveAppDefine(ref byte[] AVdata, ref byte[] ASysData);
	}
}

namespace quaveTia.Common.Interfaces
{
	public interface IAppDefineQueryService : IService
	{
		byte[] Load(ref byte[] ASysData);

		byte[] QueryModuleList(string AAppDefineID, ref byte[] ASysData);

		/// <summary>
		/// Takes no arguments and returns an int; its meaning is not defined here.
		/// </summary>
		int Nothing();
	}
}

namespace quaveTia.Common.Interfaces
{
	/// <summary>
	/// 应用程序授权服务接口
	/// </summary>
	public interface IAppLicensesService : IService
	{
		/// <summary>
		/// The licence data is sent for one AppID; the bool gives the outcome.
		/// </summary>
		bool SaveLicenses(string AppID, byte[] AData, ref byte[] ASysData);
	}

}

namespace quaveTia.Common.Interfaces
{
	/// <summary>
	/// 应用程序模块查询服务接口
	/// </summary>
	public interface IAppModuleQueryService : IService
	{
		byte[] Select(string AAppDefineID, ref byte[] ASysData);
	}
}

namespace quaveTia.Common.Interfaces
{
	/// <summary>
	/// 会员临时登录
	/// </summary>
	public interface IAssociatorLoginService : IAccountsLoginService, IService
	{
		/// <summary>
		/// The only member added to the inherited login contract; it returns a plain string with no
		/// session argument.
		/// </summary>
		string GetAssociatorRegistURL();	

	}
}

namespace quaveTia.Common.Interfaces
{
	/// <summary>
	/// Add takes AData by ref, so an implementation can write back the stored record; Remove and
	/// Save take it by value and only report success.
	/// </summary>
	public interface IBaseManagerService : IService
	{
		bool Add(ref byte[] AData, ref byte[] ASysData);

		bool Remove(byte[] AData, ref byte[] ASysData);

		bool Save(byte[] AData, ref byte[] ASysData);

	}

}

namespace quaveTia.Common.Interfaces
{
	/// <summary>
	/// Inherits Load from IBaseQueryService and adds a Select narrowed to one organ code.
	/// </summary>
	public interface IBaseOrganQueryService : IBaseQueryService, IService
	{
		byte[] Select(string AOrganCode, ref byte[] ASysData);
	}
}

namespace quaveTia.Common.Interfaces
{
	/// <summary>
	/// Load takes only the session bytes and returns everything as one packed array.
	/// </summary>
	public interface IBaseQueryService : IService
	{
		byte[] Load(ref byte[] ASysData);

	}

}

namespace quaveTia.Common.Interfaces

{
	/// <summary>
	/// 批量数据提交：处理Master-detail关系的Detail数据提交
	/// </summary>
	/// <remarks>
	/// 但Detail的子类连续提交比较受限，可以通过其它的方式解决。
	/// </remarks>
	public interface IBatchCommitChild
	{
		#region 处理DataTable参数的

		/// <summary>
		/// 批量添加:处理主子表关系中子表的添加
		/// </summary>
		/// <param name="AParentTable">父表</param>
		/// <param name="AParentIDTable">父表注入的ID准备表</param>
		/// <param name="AResultTable">结果ID关系对应表</param>
		/// <param name="AErrorObj">错误标志对象</param>
		/// <returns>操作完成状态</returns>
		bool BatchAdd(DataTable AParentTable, ExDataTable AParentIDTable, out ExDataTable AResultTable, ref IErrorMsg AErrorObj);

		/// <summary>
		/// 批量save(只处理修改的)
		/// </summary>
		/// <param name="AErrorObj">错误对象</param>
		/// <returns>操作完成状态</returns>
		bool BatchSave(ref IErrorMsg AErrorObj);

		/// <summary>
		/// 批量删除
		/// </summary>
		/// <param name="AErrorObj">错误对象</param>
		/// <returns>操作完成状态</returns>
		bool BatchRemove(ref IErrorMsg AErrorObj);
		#endregion

		#region 直接提交到数据库的方法

		/// <summary>
		/// Compared with BatchAdd, this overload also takes the child DataTable itself, and
		/// ANewIDTable is by ref, so the caller's table reference may be replaced by the one
		/// holding the newly assigned IDs.
		/// </summary>
		bool BatchAddToDB(DataTable ATable, DataTable AParentTable, ExDataTable AParentIDTable, ref ExDataTable ANewIDTable, ref IErrorMsg AErrorObj);


		/// <summary>
		/// 批量保存到数据库，只保存修改的(重载方法)
		/// </summary>
		/// <param name="ATable">数据表</param>
		/// <param name="AErrorObj">错误对象</param>
		/// <returns>操作完成状态</returns>
		bool BatchSaveToDB(DataTable ATable, ref IErrorMsg AErrorObj);

		/// <summary>
		/// Mirrors BatchSaveToDB with the same table and error arguments; the method name is kept
		/// as spelled.
		/// </summary>
		bool BatchRemoveFormDB(DataTable ATable, ref IErrorMsg AErrorObj);
		#endregion


		void SetCommitData(ExDataTable ATable); //添加到批量提交内存表中，此时没有数据交换。才可以调用上面的DB方法或下面的BatchAdd方法

		/// <summary>
		/// A read-only name for the child handler, with no setter in the contract.
		/// </summary>
		string Name { get; }

		/// <summary>
		/// Returns further IBatchCommitChild handlers, so children can nest into a tree; a caller
		/// walking it must recurse through each level.
		/// </summary>
		List<IBatchCommitChild> GetChildBatchCommit();
	}
}

namespace quaveTia.Common.Interfaces
{
	/// <summary>
	/// The master side of a master-detail commit: it lists its children through GetChildBatchCommit
	/// and has its own add, save and remove operations against the database.
	/// </summary>
	public interface IBatchCommitMaster
	{

		/// <summary>
		/// Returns nothing, so any result it gives the caller comes through the ref AData and ref
		/// AErrorObj arguments.
		/// </summary>
		void BatchSaveEntry(ref byte[] AData, ref IErrorMsg AErrorObj);

		List<IBatchCommitChild> GetChildBatchCommit();

		/// <summary>
		/// 批量保存到数据库
		/// </summary>
		/// <param name="ATable">数据表</param>
		/// <param name="AErrorObj">错误对象</param>
		/// <returns>操作完成状态</returns>
		bool BatchAddToDB(DataTable ATable, ref ExDataTable NewIDTable, ref IErrorMsg AErrorObj);

		/// <summary>
		/// 批量保存到数据库，只保存修改的(重载方法)
		/// </summary>
		/// <param name="ATable">数据表</param>
		/// <param name="AErrorObj">错误对象</param>
		/// <returns>操作完成状态</returns>
		bool BatchSaveToDB(DataTable ATable, ref IErrorMsg AErrorObj);

		/// <summary>
		/// Same shape as IBatchCommitChild.BatchRemoveFormDB; the spelling matches it.
		/// </summary>
		bool BatchRemoveFormDB(DataTable ATable, ref IErrorMsg AErrorObj);
	}
}

namespace quaveTia.Common.Interfaces

{
   /// <summary>
   /// The name is kept as spelled; it has one query with the usual ref session argument.
   /// </summary>
   public interface IBrandQuserySserviceForUser:IService
    {
      byte[] QueryBrandList(ref byte[] ASysData);
    }
}

namespace quaveTia.Common.Interfaces
{
	/// <summary>
	/// 数据库管理服务接口
	/// </summary>
	public interface IDBManagerService : IService
	{
		#region IDBManagerService 成员

		/// <summary>
		/// Each database operation names the host, the database and a file, and returns a bool;
		/// ASysData may be replaced.
		/// </summary>
		bool BackupDB(string AHostName, string ADBName, string ABackupFileName, ref byte[] ASysData);

		bool RestoreDB(string AHostName, string ADBName, string ABackupFileName, ref byte[] ASysData);

		/// <summary>
		/// ShrinkDB and ShrinkLog share one signature and differ only in what they shrink.
		/// </summary>
		bool ShrinkDB(string AHostName, string ADBName, string AShrinkFilename, ref byte[] ASysData);

		bool ShrinkLog(string AHostName, string ADBName, string AShrinkFilename, ref byte[] ASysData);

		#endregion
	}
}

namespace quaveTia.Common.Interfaces
{
	/// <summary>
	/// 数据封装服务接口
	/// </summary>
	public interface IDBQueryService : IService
	{
		/// <summary>
		/// Lists databases on a host; CheckUser and QueryBackupFile below work on one named
		/// database.
		/// </summary>
		byte[] QueryDBList(string AHostName, ref byte[] ASysData);

		bool CheckUser(string AHostName, string ADBName, ref byte[] ASysData);

		byte[] QueryBackupFile(string ADBName, ref byte[] ASysData);
	}
}

namespace quaveTia.Common.Interfaces
{
	/// <summary>
	/// 业务通用查询服务（整体查询只能用byte[]传输）
	/// </summary>
	public interface IDataQueryService : IService
	{
		/// <summary>
		/// The SQL text and its packed parameters travel separately, and the result comes back
		/// packed as bytes.
		/// </summary>
		byte[] Select(string ASQL, byte[] AParamData, ref byte[] ASysData);
	}
}

namespace quaveTia.Common.Interfaces
{
	/// <summary>
	/// Both methods return void, so all results reach the caller through the ref ARequestTableData
	/// and ASysData arrays.
	/// </summary>
	public interface IDataSubscribeService : IService
	{
		/// <summary>
		/// 获取最新数据
		/// </summary>
		/// <param name="AParamData">发布者传入的数据（表名、时间戳、类型：同步前/同步后）</param>
		/// <param name="ARequestTableData"></param>
		/// <param name="ASysData"></param>
		void GetPublishTableLastTime(byte[] AParamData, ref byte[] ARequestTableData, ref byte[] ASysData);

		/// <summary>
		/// 执行提交
		/// </summary>
		/// <param name="AParamData">名称和编辑状态(byte（名称，编辑状态）)</param>
		/// <param name="AData">DataTable传（byte）</param>
		/// <param name="ARequestTableData"></param>
		/// <param name="ASysData"></param>
		void ExecCommit(byte[] AParamData, byte[] AData, ref byte[] ARequestTableData, ref byte[] ASysData);
	}
}

namespace quaveTia.Common.Interfaces
{
	/// <summary>
	/// 动态Data服务工厂接口类
	/// </summary>
	public interface IDataSyncServiceFactory
	{
		/// <summary>
		/// The factory returns the paging and subscribe services as a pair for data sync.
		/// </summary>
		IPagingQueryService CreatePagingQueryService();
		IDataSubscribeService CreateDataSubscribeService();
	}
}

namespace quaveTia.Common.Interfaces
{
	/// <summary>
	/// BatchSave takes AData by ref, like Add in IBaseManagerService, so the batch can come back
	/// updated; several other manager interfaces below repeat the same method.
	/// </summary>
	public interface IDepartmentManagerService : IBaseOrganManagerService, IBaseManagerService, IService
	{
		bool BatchSave(ref byte[] AData, ref byte[] ASysData);
	}
}

namespace quaveTia.Common.Interfaces
{
	public interface IDeptEmployeeRelationQueryService : IService
	{
		/// <summary>
		/// Queries in both directions between departments and employees, each scoped by organ code.
		/// </summary>
		byte[] QueryDeptByEmployee(string AOrganCode, string AEmployeeCode, ref byte[] ASysData);

		byte[] QueryEmpByDept(string AOrganCode, string ADeptCode, ref byte[] ASysData);

		byte[] QueryEmpByDeptPost(string AOrganCode, string ADeptCode, string APostCode, ref byte[] ASysData);

	}
}

namespace quaveTia.Common.Interfaces
{
	public interface IDeptPostManagerService : IBaseOrganManagerService, IBaseManagerService, IService
	{
		bool BatchSave(ref byte[] AData, ref byte[] ASysData);

		/// <summary>
		/// Adds and removes employees with the data by value; only ASysData may be replaced.
		/// </summary>
		bool AddEmployee(byte[] AData, ref byte[] ASysData);

		bool RemoveEmployee(byte[] AData, ref byte[] ASysData);
	}
}

namespace quaveTia.Common.Interfaces
{
	public interface IDeptPostQueryService : IBaseOrganQueryService, IBaseQueryService, IService
	{
		/// <summary>
		/// Three lookups scoped to an organ and department, the last narrowed further by post code.
		/// </summary>
		byte[] QueryPostByDept(string AOrganCode, string ADeptCode, ref byte[] ASysData);

		byte[] QueryEmployeeByDept(string AOrganCode, string ADeptCode, ref byte[] ASysData);

		byte[] QueryEmployeeByPost(string AOrganCode, string ADeptCode, string APostCode, ref byte[] ASysData);
	}
}

namespace quaveTia.Common.Interfaces
{
	public interface IDeptPostRoleRelationQueryService : IService
	{
		/// <summary>
		/// Role codes are long here while department and post codes are strings.
		/// </summary>
		byte[] QueryDeptPostByRole(string AOrganCode, long ARoleCode, ref byte[] ASysData);

		byte[] QueryRoleByDeptPost(string AOrganCode, string ADeptCode, string APostCode, ref byte[] ASysData);
	}
}

namespace quaveTia.Common.Interfaces
{
	public interface IDeptRoleRelationQueryService : IService
	{
		/// <summary>
		/// Role codes are long, department codes strings, both within an organ.
		/// </summary>
		byte[] QueryDeptByRole(string AOrganCode, long ARoleCode, ref byte[] ASysData);

		byte[] QueryRoleByDept(string AOrganCode, string ADeptCode, ref byte[] ASysData);

	}
}

namespace quaveTia.Common.Interfaces
{
	public interface IEmployeeManagerService : IBaseOrganManagerService, IBaseManagerService, IService
	{
		bool BatchSave(ref byte[] AData, ref byte[] ASysData);
	}

}

namespace quaveTia.Common.Interfaces
{
	public interface IGroupManagerService: IBaseOrganManagerService,IBaseManagerService,IService
	{
		/// <summary>
		/// Membership changes (users, roles) take AData by value and return a bool.
		/// </summary>
		bool BatchSave(ref byte[] AData, ref byte[] ASysData);

		bool AddUser(byte[] AData, ref byte[] ASysData);

		bool RemoveUser(byte[] AData, ref byte[] ASysData);

		bool AddRole(byte[] AData, ref byte[] ASysData);

		bool RemoveRole(byte[] AData, ref byte[] ASysData);
	}
}

namespace quaveTia.Common.Interfaces
{
	public interface IGroupQueryService: IBaseOrganQueryService,IBaseQueryService,IService
	{
		/// <summary>
		/// User codes are strings while role codes are long.
		/// </summary>
		byte[] QueryGroupByUser(string AOrganCode, string AUserCode, ref byte[] ASysData);

		byte[] QueryGroupByRole(string AOrganCode, long ARoleCode, ref byte[] ASysData);
	}
}

namespace quaveTia.Common.Interfaces
{
	public interface IGroupRoleRelationQueryService : IService
	{
		/// <summary>
		/// Group and role codes are both long in this pair.
		/// </summary>
		byte[] QueryUserGroupByRole(string AOrganCode, long ARoleCode, ref byte[] ASysData);

		byte[] QueryRoleByUserGroup(string AOrganCode, long AGroupCode, ref byte[] ASysData);
	}
}

namespace quaveTia.Common.Interfaces
{
	public interface IGroupUserRelationQueryService : IService
	{
		/// <summary>
		/// AUserCode is a string but AUserGroupCode a long, so the two directions take different
		/// key types.
		/// </summary>
		byte[] QueryUserGroupByUser(string AOrganCode, string AUserCode, ref byte[] ASysData);

		byte[] QueryUserByUserGroup(string AOrganCode, long AUserGroupCode, ref byte[] ASysData);
	}
}

namespace quaveTia.Common.Interfaces
{
	/// <summary>
	/// 本机方式登录服务
	/// </summary>
	public interface ILocalUserLoginService : IAccountsLoginService, IService
	{
		/// <summary>
		/// A single capability flag on top of the inherited login contract.
		/// </summary>
		bool IsSupportUserManager();
	}
}

namespace quaveTia.Common.Interfaces
{
	public interface IOrganAppProductRelationQueryService: IService
	{
		/// <summary>
		/// Keyed by organ code in one direction and by AppID in the other.
		/// </summary>
		byte[] QueryAppProductByOrgan(string AOrganCode, ref byte[] ASysData);

		byte[] QueryOrganByAppProduct(string AppID, ref byte[] ASysData);
	}
}

namespace quaveTia.Common.Interfaces
{
	public interface IOrganBrandRelationQueryService : IService
	{
		/// <summary>
		/// Brand ids and organ codes are both strings.
		/// </summary>
		byte[] QueryOrganByBrand(string ABrandID, ref byte[] ASysData);

		byte[] QueryBrandByOrgan(string AOrganCode, ref byte[] ASysData);
	}
}

namespace quaveTia.Common.Interfaces
{
	public interface IOrganKindManagerService : IBaseManagerService, IService
	{
		/// <summary>
		/// Adds BatchSave to the base manager contract without the organ-level interface that the
		/// department and user managers inherit.
		/// </summary>
		bool BatchSave(ref byte[] AData, ref byte[] ASysData);
	}

}

namespace quaveTia.Common.Interfaces
{
	public interface IOrganManagerService : IBaseManagerService, IService
	{
		/// <summary>
		/// Same single addition as IOrganKindManagerService.
		/// </summary>
		bool BatchSave(ref byte[] AData, ref byte[] ASysData);
	}
}

namespace quaveTia.Common.Interfaces
{
	public interface IOrganQueryService : IBaseQueryService, IService
	{
		/// <summary>
		/// QueryOrgan and QueryChildOrgan take the same organ code; the second returns the children
		/// of that organ.
		/// </summary>
		byte[] QueryOrgan(string AOrganCode, ref byte[] ASysData);

		byte[] QueryChildOrgan(string AOrganCode, ref byte[] ASysData);
	}
}

namespace quaveTia.Common.Interfaces
{
	public interface IOrganRoleRelationQueryService : IService
	{
		/// <summary>
		/// The role code is a long and no organ code is needed in either direction.
		/// </summary>
		byte[] QueryOrganByRole(long ARoleCode, ref byte[] ASysData);

		byte[] QueryRoleByOrgan(string AOrganCode, ref byte[] ASysData);

	}
}

namespace quaveTia.Common.Interfaces
{
	/// <summary>
	/// Unlike most service interfaces here it does not extend IService; its three methods share one
	/// shape: packed parameters in, a byte array out, plus ref request and session arrays.
	/// </summary>
	public interface IPagingQueryService
	{
		byte[] GetAmount(byte[] AParamData, ref byte[] ARequestData, ref byte[] ASysData);
		byte[] RequestPrimaryKeyList(byte[] AParamData, ref byte[] ARequestData, ref byte[] ASysData);
		byte[] RequestData(byte[] AParamData, ref byte[] ARequestData, ref byte[] ASysData);
	}
}

namespace quaveTia.Common.Interfaces
{
	/// <summary>
	/// Same BatchSave addition as the other organ-level managers.
	/// </summary>
	public interface IPostDefineManagerService : IBaseOrganManagerService, IBaseManagerService, IService
	{
		bool BatchSave(ref byte[] AData, ref byte[] ASysData);
	}
}

namespace quaveTia.Common.Interfaces
{
	public interface IPswService : IService
	{
		/// <summary>
		/// A password change with packed data; IUserManagerService has its own ChangePassword with
		/// the same shape.
		/// </summary>
		bool ChangePsw(byte[] AData, ref byte[] ASysData);
	}

}

namespace quaveTia.Common.Interfaces
{
	public interface IRemoteManagerLoginService
		: IAccountsLoginService, IService
	{
		/// <summary>
		/// Adds only an argument-less int method to the inherited login contract.
		/// </summary>
		int Nothing();
	}
}

namespace quaveTia.Common.Interfaces

{
	public interface IRightObjectManagerService : IService
	{
		bool BatchSave(ref byte[] AData, ref byte[] ASysData);
	}

}

namespace quaveTia.Common.Interfaces
{
	public interface IRightObjectQueryService : IService
	{
		/// <summary>
		/// APlatformTypeID is an int and AppID a string; Load below returns all right objects with
		/// no filter.
		/// </summary>
		byte[] QueryRightObject(int APlatformTypeID, string AppID, ref byte[] ASysData);

		byte[] Load(ref byte[] ASysData);
	}

}

namespace quaveTia.Common.Interfaces
{
	public interface IRightQueryService : IService
	{
		/// <summary>
		/// Looks up rights by a long right-object code.
		/// </summary>
		byte[] QueryRightByObject(long ARightObjectCode, ref byte[] ASysData);
	}
}

namespace quaveTia.Common.Interfaces
{
	public interface IRoleManagerService: IService
	{
		/// <summary>
		/// One packed batch save; the data is by ref, so it may come back updated.
		/// </summary>
		bool BatchSave(ref byte[] AData, ref byte[] ASysData);
	}
}

namespace quaveTia.Common.Interfaces
{
	public interface IRoleQueryService: IService
	{
		/// <summary>
		/// Load with no filter, returning all roles packed.
		/// </summary>
		byte[] Load(ref byte[] ASysData);
	}

}

namespace quaveTia.Common.Interfaces
{
	public interface IRoleRightQueryService: IService
	{
		/// <summary>
		/// Both the right-object code and the role code are long.
		/// </summary>
		byte[] QueryRoleRight(long ARightObjectCode, long ARoleCode, ref byte[] ASysData);
	}
}

namespace quaveTia.Common.Interfaces
{
	public interface IRoleRightRelationQueryService : IService
	{
		/// <summary>
		/// Both directions of the role / right-object relation use long codes.
		/// </summary>
		byte[] QueryRightObjectByRole(long ARoleCode, ref byte[] ASysData);

		byte[] QueryRoleByRightObject(long ARightObjectCode, ref byte[] ASysData);
	}
}

namespace quaveTia.Common.Interfaces
{
	public interface IUserAppProductQueryService : IService
	{
		/// <summary>
		/// Scoped by organ code and user id, both strings.
		/// </summary>
		byte[] Select(string AOrganCode, string AUserID, ref byte[] ASysData);
	}
}

namespace quaveTia.Common.Interfaces
{
	public interface IUserManagerService : IBaseOrganManagerService, IBaseManagerService, IService
	{
		/// <summary>
		/// Besides BatchSave and ChangePassword, group and role membership changes each come in
		/// add/remove pairs taking AData by value.
		/// </summary>
		bool BatchSave(ref byte[] AData, ref byte[] ASysData);

		bool ChangePassword(byte[] AData, ref byte[] ASysData);

		bool AddGroup(byte[] AData, ref byte[] ASysData);

		bool RemoveGroup(byte[] AData, ref byte[] ASysData);

		bool AddRole(byte[] AData, ref byte[] ASysData);

		bool RemoveRole(byte[] AData, ref byte[] ASysData);
	}
}

namespace quaveTia.Common.Interfaces
{
	public interface IUserMaterialColorService : IService
	{
		/// <summary>
		/// This service takes the passport by ref instead of ASysData and returns errors through
		/// out AErrorData, which every implementation must assign before returning.
		/// </summary>
		byte[] QueryUserMaterialColor(ref byte[] APassport, out byte[] AErrorData);

		bool Add(ref byte[] APassport, byte[] AColorData, out byte[] AErrorData);

		/// <summary>
		/// Deletes one colour identified by brand id and colour id, not by packed data.
		/// </summary>
		bool Delete(ref byte[] APassport, string ABrandID, string AColorID, out byte[] AErrorData);

		bool Save(ref byte[] APassport, byte[] AColorData, out byte[] AErrorData);
	}
}

namespace quaveTia.Common.Interfaces
{
	public interface IUserPassportService : IService
	{
		/// <summary>
		/// AUserPassport is by ref, so a verified passport may come back replaced; AErrorData is
		/// out and always assigned.
		/// </summary>
		bool VerifyPassport(ref byte[] AUserPassport, out byte[] AErrorData);

		byte[] RequestPassport(ref byte[] ASysData);

		void FreePassport(ref byte[] ASysData);
	}
}

namespace quaveTia.Common.Interfaces
{
	public interface IUserQueryService: IBaseOrganQueryService, IBaseQueryService, IService
	{
		/// <summary>
		/// Group and role codes are long here, user and organ codes strings elsewhere.
		/// </summary>
		byte[] QueryUserByGroup(string AOrganCode, long AGroupCode, ref byte[] ASysData);

		byte[] QueryUserByRole(string AOrganCode, long ARoleCode, ref byte[] ASysData);
	}

}

namespace quaveTia.Common.Interfaces
{
	public interface IUserRoleRelationQueryService : IService
	{
		/// <summary>
		/// Same pair of lookups as IUserQueryService.QueryUserByRole plus the reverse direction.
		/// </summary>
		byte[] QueryUserByRole(string AOrganCode, long ARoleCode, ref byte[] ASysData);

		byte[] QueryRoleByUser(string AOrganCode, string AUserCode, ref byte[] ASysData);
	}
}

namespace quaveTia.Common.Interfaces
{

	public interface IWebLogin : IService
	{
		/// <summary>
		/// AServerInfo is an out argument, so the implementation assigns it on every return,
		/// whether or not the login succeeds.
		/// </summary>
		bool AssociatorLogin(byte[] ALoginInfo, out byte[] AServerInfo, ref byte[] ASysData);
		
	}
}

namespace quaveTia.Common.Interfaces
{
	public interface IWebManagerLogin : IService
	{

		/// <summary>
		/// Same signature as IWebLogin.AssociatorLogin under a different method name.
		/// </summary>
		bool ManagerLogin(byte[] ALoginInfo, out byte[] AServerInfo, ref byte[] ASysData);

	}
}


namespace quaveTia.Common.Net 
{
	/// <summary>
	/// 针对CMessage.Type的枚举类型。如果要扩充新的功能，可以添加新的CMessage.Type
	/// </summary>
	public enum NetCommandDefine
	{
		/// <summary>
		/// 处理Message的指令索引。固定在客户端和服务器端都要实现
		/// </summary>
		Message = 0
	}
}

namespace quaveTia.Common.Net
{
	/// <summary>
	/// Columns pair a CommandIndex with a MethodName, so a row can tie a command number such as
	/// NetCommandDefine.Message (0) to a method name such as NetMethodNameDefine.Message.
	/// </summary>
	public static class NetCommandFieldDefine
	{
		public const string TableName = "T_NetCommandList";
		public const string SN = "m_sn";
		public const string CommandIndex = "m_CommandIndex";
		public const string MethodName = "m_MethodName";
	}
}

namespace quaveTia.Common.Net
{
	/// <summary>
	/// CommandIndex, RemoteHostName, RemoteIP and Data match INetMessage properties of the same
	/// names, so a message can be stored as one row of this table.
	/// </summary>
	public static class NetDataPackFieldDefine
	{
		public const string TableName = "T_NetDataPack";
		public const string SN = "m_sn";
		public const string CommandIndex = "m_CommandIndex";
		public const string RemoteHostName = "m_RemoteHostName";
		public const string RemoteIP = "m_RemoteIP";
		public const string Data = "m_Data";
	}
}

namespace quaveTia.Common.Net
{
	public static class NetMethodNameDefine
	{
		/// <summary>
		/// A method-name string; the constant shares the member name Message with NetCommandDefine
		/// and NetCommandFieldDefine's table.
		/// </summary>
		public const string Message = "ReceiveMessage";
	}
}

#region MainSocket Common Delegate
namespace quaveTia.Common.Net
{

	/// <summary>
	/// 客户端到服务器注册成功事件(同步通讯)
	/// </summary>
	/// <param name="ANetClient"></param>
	public delegate void ClientRegisterCompleted(CNetClient ANetClient); //客户端到服务器注册成功事件

	/// <summary>
	/// 服务器侦听注册成功事件（异步调用）
	/// </summary>
	public delegate void ServerRegisterCompletedCallBack(CNetServer ANetServer);

	/// <summary>
	/// 客户端接受远端服务器连接事件（异步调用）
	/// </summary>
	/// <param name="ARemoteSocketInfo"></param>
	public delegate void ClientConnectedCallBack(CRemoteSocketInfo ARemoteSocketInfo);

	/// <summary>
	/// 客户端记录消息事件（异步调用）
	/// </summary>
	/// <param name="AMessage"></param>
	public delegate void ClientReceiveMessage(CNetMessage AMessage);

	/// <summary>
	/// 服务器侦听消息接收事件
	/// </summary>
	/// <param name="ARemoteSocketInfo"></param>
	/// <param name="AMessage"></param>
	public delegate void ServerReceiveMessageCallBack(CRemoteSocketInfo ARemoteSocketInfo,CNetMessage AMessage);

	/// <summary>
	/// 执行回调
	/// </summary>
	/// <param name="ANetMessage"></param>
	public delegate bool ExecuteBackCall(CNetMessage ANetMessage);

	/// <summary>
	/// Internal, so only code in the same assembly can use it; st_Client is 0 and therefore the
	/// default.
	/// </summary>
	internal enum enumSocketType
	{
		st_Client,
		st_Server,
		st_Unknow
	}

}

namespace quaveTia.Common.Net
{
	/// <summary>
	/// UDP客户端，用于传输Datagram
	/// </summary>
	/// <param name="AData"></param>
	internal delegate void DgramReceiveCallBack(byte[] AData);

	/// <summary>
	/// UDP服务器，用于传输Datagram 
	/// </summary>
	/// <param name="AData"></param>
	/// <param name="ARemoteEP"></param>
	public delegate void UDPReceiveCallBack(byte[] AData, out IPEndPoint ARemoteEP);

}

#endregion


namespace quaveTia.Common.Net
{
	#region 命令解释器接口
	/// <summary>
	/// Serialize turns a message into bytes, while Deserialize returns void and fills in the
	/// message it is given; Execute receives the ExecuteBackCall delegate it may invoke with the
	/// message.
	/// </summary>
	public interface ICommandInterpreter
	{
		/// <summary>
		/// 序列化
		/// </summary>
		/// <param name="ANetMessages"></param>
		/// <returns></returns>
		byte[] Serialize(CNetMessage ANetMessages);

		/// <summary>
		/// 反序列化成CMessage
		/// </summary>
		/// <param name="ANetMessages"></param>
		void Deserialize(CNetMessage ANetMessages);

		/// <summary>
		/// 执行命令
		/// </summary>
		/// <param name="ANetMessage"></param>
		bool Execute(CNetMessage ANetMessage, ExecuteBackCall AExecuteBackCall);

	}
	#endregion
}


namespace quaveTia.Common.Net

{
	#region 客户端私有接口定义
	/// <summary>
	/// Extends ISocketInfo with the server and client endpoint details, the protocol and the
	/// TcpClient; Connect and the async CallResults complete the contract.
	/// </summary>
	public interface INetClient : ISocketInfo
	{
		/// <summary>
		/// 服务器IP
		/// </summary>
		IPAddress ServerIPAddress { get; set; }



		/// <summary>
		/// 服务器端口
		/// </summary>
		int ServerPort { get; set; }

		/// <summary>
		/// 本地端口
		/// </summary>
		int LocalPort { get; set; }

		/// <summary>
		/// 客户端IP
		/// </summary>
		IPAddress ClientIPAddress { get; set; }

		/// <summary>
		/// 网络传输协议
		/// </summary>
		ProtocolType ProtocolType { get; set; }

		/// <summary>
		/// Tcp客户端
		/// </summary>
		TcpClient TcpClient { get; set; }

		/// <summary>
		/// The server side is described three ways: an endpoint, a host entry and an address list;
		/// the client side below repeats the same trio.
		/// </summary>
		IPEndPoint IpServerEP { get; set; }

		IPHostEntry IpServerInfo { get; set; }

		IPAddress[] IpServerList { get; set; }

		IPEndPoint IpClientEP { get; set; }

		IPHostEntry IpClientInfo { get; set; }

		IPAddress[] IpClientList { get; set; }

		/// <summary>
		/// 释放对象
		/// </summary>
		void Dispose();

		/// <summary>
		/// 异步调用结果
		/// </summary>
		/// <param name="arResult"></param>
		void CallResults(IAsyncResult arResult);

		/// <summary>
		/// Connect takes no arguments, so ServerIPAddress, ServerPort and ProtocolType must be set
		/// beforehand.
		/// </summary>
		void Connect();
	}
	#endregion
}

namespace quaveTia.Common.Net
{
	#region 网络消息的definition
	public interface INetMessage
	{
		/// <summary>
		/// The command number that selects how the message is handled; NetCommandDefine.Message is
		/// 0.
		/// </summary>
		int CommandIndex { get; set; }

		/// <summary>
		/// 网络传输的字节
		/// </summary>
		byte[] NetDataPack { get; set; }

		/// <summary>
		/// 远端主机名
		/// </summary>
		string RemoteHostName { get; set; }

		/// <summary>
		/// 远端IP
		/// </summary>
		string RemoteIP { get; set; }

		/// <summary>
		/// 远端端口
		/// </summary>
		IPEndPoint RemoteEP { get; set; }

		/// <summary>
		/// Text message
		/// </summary>
		string Message { get; set; }

		/// <summary>
		/// 命令数组
		/// </summary>
		object[] Params { get; set; }

		/// <summary>
		/// 字节数组
		/// </summary>
		byte[] Data { get; set; }

		/// <summary>
		/// Links a message to the socket it came from or goes to, so a handler can reply through
		/// SendData or SendText.
		/// </summary>
		ISocketInfo SocketInfo { get; set; }

		/// <summary>
		/// Any class already has ToString from Object, so this member is met even without an
		/// override.
		/// </summary>
		string ToString();



	}
	#endregion
}


namespace quaveTia.Common.Net
{
	#region 服务器私有接口
	/// <summary>
	/// Redeclares LocalIPString and LocalHostName with setters over ISocketInfo's read-only
	/// versions; one public property with get and set satisfies both, but through an ISocketInfo
	/// reference only the getter is visible.
	/// </summary>
	public interface INetServer:ISocketInfo
	{
		/// <summary>
		/// 本机IP
		/// </summary>
		IPAddress ServerIP { get; set; }

		/// <summary>
		///客户端hash表
		/// </summary>
		Hashtable Clients { get; set; }

		/// <summary>
		/// 本机IP
		/// </summary>
		string LocalIPString { get; set; }

		/// <summary>服务端IP
		/// </summary>
		string LocalHostName { get; set; }

		/// <summary>
		/// 端口
		/// </summary>
		int LocalPort { get; set; }

		/// <summary>
		/// 发送缓冲
		/// </summary>
		byte[] SendBuff { get; set; }

		/// <summary>
		///接收缓冲
		/// </summary>
		byte[] ReceiveBuff { get; set; }

		/// <summary>
		/// 监听
		/// </summary>
		Socket Listener { get; set; }

		/// <summary>
		/// Holds the same endpoint, host entry and address list trio as INetClient's server side.
		/// </summary>
		IPEndPoint IpServerEP { get; set; }

		IPHostEntry IpServerInfo { get; set; }

		IPAddress[] IpServerList { get; set; }

		/// <summary>
		/// 释放对象
		/// </summary>
		void Dispose();

	}
	#endregion
}

namespace quaveTia.Common.Net
{
	#region ISocketInfo定义
	/// <summary>
	/// 多态行为的约束
	/// </summary>
	public interface ISocketInfo
	{
		/// <summary>
		/// 是否已经连接
		/// </summary>
		bool IsConnected { get; }

		/// <summary>
		/// 本地主机IP
		/// </summary>
		string LocalIPString { get; }

		/// <summary>
		/// 本机名称
		/// </summary>
		string LocalHostName { get; }

		/// <summary>
		/// 远端IP
		/// </summary>
		string RemoteIPString { get; }

		/// <summary>
		/// 远端HostName
		/// </summary>
		string RemoteHostName { get; }

		/// <summary>
		/// Client传输的Socket
		/// </summary>
		Socket ClientSock { get; set; }

		/// <summary>
		/// 释放对象
		/// </summary>
		void Dispose();

		/// <summary>
		/// 得到本机的IP
		/// </summary>
		/// <returns></returns>
		IPAddress[] GetLocalIP();

		/// <summary>
		/// 得到本机的网段
		/// </summary>
		/// <returns>返回网段，字符串形式，用‘|’分割</returns>
		string GetLocalNetAddress();

		/// <summary>
		/// 向服务器或者到客户端发送数据
		/// </summary>
		/// <param name="ACustomCommand">协议定义:0.发送文字 其他为自定义</param>
		/// <param name="AData">字节请求数组</param>
		bool SendData(int ACustomCommand, byte[] AData);

		/// <summary>
		/// 发送文本类型的请求
		/// </summary>
		/// <param name="AText">文本内容</param>
		/// <returns>true 发送成功，false 失败 </returns>
		bool SendText(string AText);

	}
	#endregion
}


namespace quaveTia.Common.Net
{
	/// <summary>
	/// IsOffline and GetConnectionState report state without a host; PingHost and StartConsolePing
	/// take a host and must assign AResultString before returning.
	/// </summary>
	public interface IPing
	{
		bool IsOffline();
		EConnectionState GetConnectionState();

		bool PingHost(string host, out string AResultString);

		bool StartConsolePing(string AHostName,  out string AResultString);
	}
}

namespace quaveTia.Common.Net
{
	#region SocketManager接口定义

	/// <summary>
	/// 不直接继承CNetClient
	/// </summary>
	public interface ISocketManager
	{
		#region 利用CNetClient来实现是对服务器的连接注销

		/// <summary>
		/// A public event beside the callback passed to RegisterNetClient, so completion can be
		/// observed by subscribers as well as by the caller.
		/// </summary>
		event ClientRegisterCompleted OnClientRegisterCompleted;
		
		/// <summary>
		/// Takes the server name, IP as a string, port and protocol, plus two callbacks for
		/// registration completion and incoming messages; the INetClient returned is what
		/// LogoutNetClient later takes.
		/// </summary>
		INetClient RegisterNetClient(string AServerName, string AServerIP, int AServerPort, ProtocolType AProtocolType, ClientRegisterCompleted Async_ClientRegisterCompleted,ClientReceiveMessage Async_ClientReceiveMessage);

		/// <summary>
		/// Takes the INetClient returned by RegisterNetClient.
		/// </summary>
		bool LogoutNetClient(INetClient ANetClient);



		#endregion

		#region 利用CNetServer实现本机开始监听和关闭的功能
		/// <summary>
		/// Listens on p_intPort with three callbacks, for registration done, each client connected
		/// and each message received; LogoutServer takes the returned INetServer.
		/// </summary>
		INetServer RegisterNetServer(int p_intPort, ProtocolType AProtocolType, ServerRegisterCompletedCallBack Async_ServerRegisterCompleted, ClientConnectedCallBack Async_ClientConnected, ServerReceiveMessageCallBack AReceiveMessage);

		/// <summary>
		/// Takes the INetServer returned by RegisterNetServer.
		/// </summary>
		bool LogoutServer(INetServer ANetServer);

		/// <summary>
		/// Mirrors OnClientRegisterCompleted for the listening side.
		/// </summary>
		event ServerRegisterCompletedCallBack OnServerRegisterCompleted;


		#endregion

		#region 处理Ping网络
		/// <summary>
		/// Read-only access to the ping helper.
		/// </summary>
		IPing Ping { get; }
		#endregion

	}
	#endregion
}


namespace quaveTia.Common.Utility.Interface
{
	/// <summary>
	/// A controller wraps one DataRow: RowToObject loads fields from the row, ObjectToRow writes
	/// them back, and Owner and Parent link it to its manager and parent item.
	/// </summary>
	public interface IBaseControllerEx
	{
		/// <summary>
		/// Takes the manager as a concrete CBaseManagerEx, not an interface.
		/// </summary>
		void Add(CBaseManagerEx AManager);

		bool Delete();

		string ID { get; set; }

		int Index { get; }

		object[] Keys { get; set; }

		/// <summary>
		/// The row is by ref, so an implementation may replace the caller's row as well as write
		/// into it.
		/// </summary>
		void ObjectToRow(ref DataRow ARow);

		void RowToObject(DataRow ARow);

		/// <summary>
		/// The item's owner manager; Add takes the same type.
		/// </summary>
		CBaseManagerEx Owner { get; set; }

		/// <summary>
		/// 获取或设置Item的父对象，没有指定的话默认为Null
		/// </summary>
		CBaseControllerEx Parent { get; set; }

		/// <summary>
		/// 获取对应的数据行
		/// </summary>
		DataRow Row { get; set; }

		/// <summary>
		/// Save and Delete return bools with no error object.
		/// </summary>
		bool Save();
	}
}

namespace quaveTia.Common.Utility.Interface
{
	/// <summary>
	/// The new() constraint requires TCtrlItem to have a public parameterless constructor, so the
	/// manager can create items itself, for example for each row.
	/// </summary>
	public interface IBaseManagerTemplateEx<TCtrlItem> where TCtrlItem : CBaseControllerEx, new()
	{
		/// <summary>
		/// Item-level calls take the typed controller; AddObject also takes the row and an error
		/// object by ref.
		/// </summary>
		bool AcceptChanges(TCtrlItem ACtrlItem);

		/// <summary>
		/// AErrorObj is ref IErrorMsg, while Save below takes ref CErrorMsg; a ref argument must
		/// match the parameter type exactly, so a variable typed IErrorMsg cannot be passed to
		/// Save.
		/// </summary>
		bool AddObject(DataRow AdrCurr, TCtrlItem ACtrlItem, ref IErrorMsg AErrorObj);

		/// <summary>
		/// 添加记录行
		/// </summary>
		/// <param name="ACtrlItem"></param>
		/// <returns></returns>
		bool AddRow(TCtrlItem ACtrlItem);

		/// <summary>
		/// 获取ManagerEx中记录的数目
		/// </summary>
		int Count { get; }

		/// <summary>
		/// Delete has three overloads (item, condition string, index); a string argument binds to
		/// the condition form.
		/// </summary>
		bool Delete(TCtrlItem AObject);

		bool Delete(string AConditionExpression);

		/// <summary>
		/// 根据行索引来删除行
		/// </summary>
		/// <param name="AIndex">索引</param>
		/// <returns>删除成否的状态值</returns>
		bool Delete(int AIndex);

		bool DeleteAll();

		byte[] Delta { get; set; }

		/// <summary>
		/// Find(string) and Find(object) are separate overloads: Find("abc") binds to the string
		/// one and is read as a filter expression, so a single string key must be cast to object to
		/// reach the key lookup.
		/// </summary>
		List<TCtrlItem> Find(string p_FilterExpression);

		/// <summary>
		/// An object[] argument binds to this overload rather than Find(object), so a composite key
		/// array is searched as keys.
		/// </summary>
		TCtrlItem Find(object[] AKeys);

        TCtrlItem Find(object AKey);

		List<TCtrlItem> Find(string p_FilterExpression, string p_Sort);

		List<TCtrlItem> FindAll();

		/// <summary>
		/// 根据条件过滤行
		/// </summary>
		/// <param name="AFilterExp">查找的条件表达式,SQL语句中where指定条件的表达式</param>
		/// <returns>结果列表</returns>
		List<TCtrlItem> FindAll(string AFilterExp);

		/// <summary>
		/// 查找第一个带有“ID”的数据项
		/// </summary>
		/// <param name="AKeyName">键名</param>
		/// <param name="AID">要查找的ID</param>
		/// <returns>数据项控制对象</returns>
		TCtrlItem FindByID(string AKeyName, string AID);

		/// <summary>
		/// The one-argument form has no key name; the overloads around it take a key name plus a
		/// string or long id.
		/// </summary>
		TCtrlItem FindByID(string AID);

        TCtrlItem FindByID(string AKeyName, long AID);

		/// <summary>
		/// As with Find, an object[] argument selects this overload and any other single value
		/// selects FindDataRow(object).
		/// </summary>
		DataRow FindDataRow(object[] AKeys);

        DataRow FindDataRow(object AKey);

		/// <summary>
		/// Filters items by DataRowState.
		/// </summary>
		List<TCtrlItem> GetChangeItems(DataRowState AEditState);

		/// <summary>
		/// The interface does not extend IEnumerable, but foreach still works on it because it
		/// exposes GetEnumerator; elements arrive as object and are cast to the loop variable's
		/// type.
		/// </summary>
		IEnumerator GetEnumerator();

		/// <summary>
		/// Returns a long id for the named column; the second overload drops the condition
		/// expression.
		/// </summary>
		long GetNewID(string AIDName, string AConditionExp);

		long GetNewID(string AIDName);

		/// <summary>
		/// Items can be fetched by row or by index.
		/// </summary>
		TCtrlItem GetObject(DataRow AdrCurr);

		TCtrlItem GetObject(int AIndex);

		/// <summary>
		/// 获取记录对象的位置
		/// </summary>
		/// <param name="p_Object">记录对象</param>
		/// <returns>位置</returns>
		int IndexOf(TCtrlItem p_Object);

		/// <summary>
		/// Takes a DataTable to merge into the manager's data.
		/// </summary>
		void Merge(DataTable AdtbSource);

		string Name { get; set; }

		/// <summary>
		/// Typed as object here, while IBaseControllerEx.Owner is CBaseManagerEx, so callers must
		/// cast before using it.
		/// </summary>
		object Owner { get; set; }

		/// <summary>
		/// 删除对象
		/// </summary>
		/// <param name="AObject">对象</param>
		/// <returns>删除是否成功的标志</returns>
		bool Remove(TCtrlItem AObject);

		/// <summary>
		/// 删除全部行
		/// </summary>
		/// <returns>操作完成状态</returns>
		bool RemoveAll();

		/// <summary>
		/// 根据行号来删除集合中的记录，但是不能更新数据库中的数据
		/// </summary>
		/// <param name="AIndex">行号</param>
		/// <returns>操作完成状态</returns>
		bool RemoveAt(int AIndex);

		/// <summary>
		/// 移除范围内的对象列表
		/// </summary>
		/// <param name="AObjectList">对象列表</param>
		/// <returns>操作完成状态</returns>
		bool RemoveRange(List<TCtrlItem> AObjectList);

		/// <summary>
		/// 保存,注意：没有修改是不会保存哒 。不能保存到后台数据库
		/// </summary>
		bool Save(ref CErrorMsg AErrorObj);

		/// <summary>
		/// A raw byte array property beside Delta; both can be read and set.
		/// </summary>
		byte[] Vdata { get; set; }
	}
}
