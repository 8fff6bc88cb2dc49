/*
 * Collects the table names, column names and settings keys used to read and write the program's
 * data tables, connection strings and application settings, so readers and writers spell them
 * alike. Every table name here has a T_ prefix except ErrorMsgList, and most columns start with
 * m_. const members are copied into callers at compile time, while static readonly and plain
 * static members are read at run time. Nothing here holds instance state or needs a call order.
 */
using System;

namespace quaveTia.Common
{
	/// <summary>
	/// 数据参数的字段
	/// </summary>
	public class TDataParameterFieldDefine
	{
		/// <summary>
		/// These are the columns of a stored data parameter: its name, the names of its DbType and
		/// value type, and the value itself in m_Data.
		/// </summary>
		public const string ParameterName = "m_ParameterName";
		public const string DbTypeName = "m_DbTypeName";
		public const string ValueTypeName = "m_valuetypename";
		public const string Value = "m_Data";
	}

	/// <summary>
	/// 表结构的字段
	/// </summary>
	public class SchemaTableFieldDefine
	{
		public SchemaTableFieldDefine()
		{}
		/// <summary>
		/// TableName holds T_SchemaTable while UserTableName holds the text TableName, so here the
		/// field names and their values cross.
		/// </summary>
		public static readonly string TableName = "T_SchemaTable";
		public static readonly string UserTableName = "TableName";
		public static readonly string FieldName = "FieldName";
		public static readonly string PrimaryKey = "PrimaryKey";
		public static readonly string IsIdentity = "IsIdentity";
		public static readonly string Type = "Type";
		public static readonly string TypeSize = "TypeSize";
		public static readonly string Length = "Length";
		public static readonly string XsWidth = "XsWidth";
	}

	/// <summary>
	/// 序列表的字段
	/// </summary>
	public class TSequence
	{
		public const string TableName = "T_Base_Sequence";
		/// <summary>
		/// The column name m_rid also appears in T_System_Optional and T_DataSvc, so a query
		/// joining these tables must qualify it by table.
		/// </summary>
		public const string RID = "m_rid";
		public const string EntityID = "m_entityID";
		public const string ParentCode = "m_parentCode";
		public const string CodeSequence = "m_CodeSequence";
		public const string Time = "m_time";
	}

	/// <summary>
	/// 数据库连接字符串的关键字
	/// </summary>
	public class DBConnectionStringKey
	{
		public DBConnectionStringKey()
		{}
		/// <summary>
		/// Provider, Data Source, Initial Catalog, User ID and Password are spelled as the standard
		/// connection-string keywords, spaces included, while MaxPoolSize and MinPoolSize have no
		/// spaces.
		/// </summary>
		public static readonly string Provider = "Provider";
		public static readonly string DataSourceKey = "Data Source";
		public static readonly string CatalogKey = "Initial Catalog";
		public static readonly string UserKey = "User ID";
		public static readonly string PswKey = "Password";
		public static readonly string MaxPoolSize = "MaxPoolSize";
		public static readonly string MinPoolSize = "MinPoolSize";
	}

	/// <summary>
	/// 系统选项表的字段
	/// </summary>
	public class SystemOptionalTableFieldDefine
	{
		public SystemOptionalTableFieldDefine()
		{}
		public static readonly string TableName = "T_System_Optional";
		public static readonly string RID = "m_rid";
		public static readonly string IsManagerByuser = "m_is_managerbyuser";
	}

	/// <summary>
	/// 应用程序配置文件的关键字
	/// </summary>
	public class CAppConfigKeyDefine
	{
		public CAppConfigKeyDefine()
		{}
		/// <summary>
		/// These are plain static fields, not const or readonly. The names system.net,
		/// defaultProxy, proxy, usesystemdefault, proxyaddress and bypassonlocal follow the
		/// standard .NET configuration schema, so their casing must stay as it is.
		/// </summary>
		public static string Root = "AlbeliaAppSettings";
		public static string NetProxy = "system.net";
		public static string DefaultProxy = "defaultProxy";
		public static string Proxy = "proxy";
		public static string UseSystemDefault = "usesystemdefault";
		public static string ProxyAddress = "proxyaddress";
		public static string bypassonlocal = "bypassonlocal";
		public static string GroupPolicy = "GroupPolicy";
		/// <summary>
		/// AppGroupPolicy, LocalLogin, RemoteLogin, EnableInputName, EnableInputPsw and
		/// DisplayActivateCode repeat the strings of GroupPolicyNameDefine, AppPolicyNameDefine and
		/// AppPolicyPropertyNameDefine, while GroupPolicy has no counterpart.
		/// </summary>
		public static string AppGroupPolicy = "AppGroupPolicy";
		public static string LocalLogin = "LocalLogin";
		public static string EnableInputName = "EnableInputName";
		public static string EnableInputPsw = "EnableInputPsw";
		public static string RemoteLogin = "RemoteLogin";
		public static string DisplayActivateCode = "DisplayActivateCode";
		public static string DBSettings = "DBSettings";
		public static string Optional = "Optional";
		public static string Optional_AppType = "AppType";
		public static string Optional_Value = "Value";
		public static string Optional_DBInfoID = "DBInfoID";
		public static string DBInfo = "DBInfo";
		/// <summary>
		/// Values repeat under different prefixes: DBInfo_ID and Server_ID are both ID,
		/// Optional_DBInfoID and Object_DBInfoID are both DBInfoID, and Object_Description equals
		/// Server_Description. A name is therefore unique only within its group.
		/// </summary>
		public static string DBInfo_ID = "ID";
		public static string DBInfo_DBMSID = "DBMSID";
		public static string DBInfo_DBMSName = "DBMSName";
		public static string DBInfo_OleProvider = "OleProvider";
		public static string DBInfo_HostName = "HostName";
		public static string DBInfo_DBName = "DBName";
		public static string DBInfo_FileName = "FileName";
		public static string DBInfo_UserName = "UserName";
		public static string DBInfo_PassWord = "PassWord";
		public static string DBInfo_MaxPoolSize = "MaxPoolSize";
		public static string DBInfo_MinPoolSize = "MinPoolSize";
		public static string DBInfo_ConnectionString = "ConnectionString";
		public static string DBInfo_HasLogfile = "HasLogfile";
		public static string DBInfo_ReadOnly = "ReadOnly";
		public static string DBInfo_Description = "Description";
		public static string RemoteObjectSettings = "RemoteObjectSettings";
		public static string Object = "Object";
		public static string Object_Name = "Name";
		public static string Object_Type = "Type";
		public static string Object_ServerType = "ServerType";
		public static string Object_DBInfoID = "DBInfoID";
		public static string Object_DBConfig = "DBConfig";
		public static string Object_ServerID = "ServerID";
		public static string Object_IP = "IP";
		public static string Object_Protocol = "Protocol";
		public static string Object_Port = "Port";
		public static string Object_Uri = "Uri";
		public static string Object_Description = "Description";
		public static string ServerSettings = "ServerSettings";
		public static string Server = "Server";
		public static string Server_ID = "ID";
		public static string Server_Type = "Type";
		public static string Server_BizType = "BizType";
		public static string Server_IP = "IP";
		public static string Server_Protocol = "Protocol";
		public static string Server_Port = "Port";
		public static string Server_URL = "URL";
		public static string Server_Description = "Description";
	}

	/// <summary>
	/// 数据库信息表的字段
	/// </summary>
	public static class DBInfoFieldDefine
	{
		public const string TableName = "T_DBInfo";
		/// <summary>
		/// The fifteen columns pair one for one with the DBInfo_ keys of CAppConfigKeyDefine,
		/// lower-cased with an m_ prefix; for example, HostName becomes m_hostname and MaxPoolSize
		/// becomes m_maxpoolsize.
		/// </summary>
		public const string ID = "m_id";
		public const string DBMSID = "m_dbmsid";
		public const string DBMSName = "m_dbmsname";
		public const string OleProvider = "m_oleprovider";
		public const string HostName = "m_hostname";
		public const string DBName = "m_dbname";
		public const string FileName = "m_filename";
		public const string UserName = "m_username";
		public const string PassWord = "m_password";
		public const string MaxPoolSize = "m_maxpoolsize";
		public const string MinPoolSize = "m_minpoolsize";
		public const string ConnectionString = "m_connectionstring";
		public const string HasLogfile = "m_haslogfile";
		public const string ReadOnly = "m_readonly";
		public const string Description = "m_description";
	}

	/// <summary>
	/// 数据库结构表的名称
	/// </summary>
	public static class DBSchemaTableNameFieldDefine
	{
		public const string Tables = "T_Tables";
		public const string Columns = "T_Columns";
		public const string TypeList = "T_TypeList";
		public const string Primary_Keys = "T_Primary_Keys";
	}

	/// <summary>
	/// 数据属性表的字段
	/// </summary>
	public struct DataPropertyFieldDefine
	{
		/// <summary>
		/// The struct holds only const names and no instance data, like DataSvcTableFieldDefine
		/// below.
		/// </summary>
		public const string TableName = "T_DataProperty";
		public const string Name = "m_name";
		public const string Data = "m_data";
	}

	/// <summary>
	/// 数据属性的关键字
	/// </summary>
	public static class DataPropertyKeyName
	{
		public const string SchemaInfo = "SchemaInfo";
		public const string DataSource = "DataSource";
		public const string PKFieldName = "PK";
	}

	/// <summary>
	/// 数据服务表的字段
	/// </summary>
	public struct DataSvcTableFieldDefine
	{
		public const string TableName = "T_DataSvc";
		public const string RID = "m_rid";
		public const string AppName = "m_app_name";
		public const string DomainID = "m_domain_id";
		public const string ThreadID = "m_thread_id";
		public const string Catalog = "m_catalog";
		public const string ConnectionString = "m_connectionstring";
		public const string Object = "m_object";
		public const string IsIdle = "m_idle";
	}

	/// <summary>
	/// 错误消息表的字段
	/// </summary>
	public static class ErrorTableFieldDefine
	{
		/// <summary>
		/// Unlike every other table name here, this one has no T_ prefix.
		/// </summary>
		public const string TableName = "ErrorMsgList";
		public const string ErrorCode = "m_ErrorCode";
		public const string RaiseErrorType = "m_RaiseErrorType";
		public const string ErrorName = "m_ErrorName";
		public const string StackTrace = "m_StackTrace";
		public const string ErrorSource = "m_ErrorSource";
		public const string DisplayName = "m_Error_DisplayName";
		public const string UserErrorMsg = "m_UserErrorMsg";
		public const string SysErrorMsg = "m_SysErrorMsg";
	}
}
