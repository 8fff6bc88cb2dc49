using System;

namespace quaveTia.Common
{
	/// <summary>
	/// 应用程序类型
	/// </summary>
	[Serializable]
	public enum EAppType
	{
		/// <summary>
		/// 配置程序
		/// </summary>
		Config,
		/// <summary>
		/// 客户端程序
		/// </summary>
		Client,
		/// <summary>
		/// WEB客户端程序
		/// </summary>
		WebClient,
		/// <summary>
		/// 服务器端程序
		/// </summary>
		Server,
		/// <summary>
		/// Web服务
		/// </summary>
		WebService,
		/// <summary>
		/// 未知类型
		/// </summary>
		UnKnow,
		/// <summary>
		/// 单机程序
		/// </summary>
		Standalone,
		WebOwner,
		Saas,
		atRelease,
		App_ExeRemote,
		App_ExeLocalRemoteServ,
		ModelWeb,
		App_Standard,
		App_Enterprise,
		PartSales,
		ProShopApp,
		SaleCenter,
		SupplyCenter,
		MdmRead,
		Unknown = UnKnow,
		WinForm = Client,
		WebForm = WebClient,
		Service = WebService,
		Factory,
		BranchStore,
		// 013: the app type whose personal users price through the shared services, and the test app type (config under bin\Config)
		AppC = 40,
		atTestAppType = 41,
		// 010: the database manager
		C = Client,
		// 028: the part platform's application kinds
		ClientNode = 30,
		eAppTypeB2B = 31,
		Designer = 32,
		iDesignOne = 33,
		iPrint = 34,
		SingleItem = 35,
		// 026: the business application server
		BizServer = 36,
		// 022: Belrevia, the design program's client exe
		EXE = Client
	}

	/// <summary>
	/// Values are implicit and count from 0 in declaration order, so Config is 0 and UnKnow is 20.
	/// Inserting a member shifts every later value, so stored or serialized numbers would name a
	/// different mode.
	/// </summary>
	[Serializable]
	public enum EAppMode
	{
		/// <summary>
		/// 配置
		/// </summary>
		Config,
		/// <summary>
		/// 汽配品牌管理
		/// </summary>
		BrandConfig,

		/// <summary>
		/// 汽配品牌并件管理
		/// </summary>
		BrandPartPriceConfig,

		/// <summary>
		/// 自定义品牌并件管理
		/// </summary>
		CustomBrandPartPriceConfig,

		/// <summary>
		/// 账户管理
		/// </summary>
		AccountsManager,
		
		/// <summary>
		/// 车配通客户端
		/// </summary>
		Client,

		/// <summary>
		/// WEB客户端程序
		/// </summary>
		WebClient,

		/// <summary>
		/// 云品商品库
		/// </summary>
		YMS,

		/// <summary>
		/// 云品信息库
		/// </summary>
		MILETEC,

		/// <summary>
		/// 商城
		/// </summary>
		Belrevia,

		/// <summary>
		/// 服务器
		/// </summary>
		Server,

		/// <summary>
		/// 企业内部交易服务
		/// </summary>
		BizService,

		/// <summary>
		/// 信息库服务
		/// </summary>
		MILETECService,

		/// <summary>
		/// 商品库服务
		/// </summary>
		YMSService,
        
        /// <summary>
		/// 汽配品牌服务
		/// </summary>
		PartPartitionService,

        /// <summary>
		/// 汽配价服务
		/// </summary>
		PartPriceService,

        /// <summary>
        /// 计价服务
        /// </summary>
        PartCalculatePriceService,

		/// <summary>
		/// 账户服务
		/// </summary>
		AccountsService,

		/// <summary>
		/// 账户验证服务
		/// </summary>
		AccountsVerifyService,

		/// <summary>
		/// 开发调试使用
		/// </summary>
		Debug,

		/// <summary>
		/// 未知使用模式
		/// </summary>
		UnKnow
	}

	/// <summary>
	/// 服务类型
	/// </summary>
	public enum EServiceType
	{
		/// <summary>
		/// Unknow is last, so default(EServiceType) is Local, not Unknow.
		/// </summary>
		Local, //本地
		Remote, // 远程
		Unknow, //未知
		Upgrade,
		BizFile,
		Biz = 10,
		Account = 11,
		TCP = 12,
		// 028: an embedded (Access) user brand, a remoting login service
		Embedded = 20,
		ARemotingLoginer = 21
	}

	/// <summary>
	/// 品牌服务类型
	/// </summary>
	public enum EBrandServiceType
	{
		/// <summary>
		/// There is no unknown member, so an unset value reads as Local (0).
		/// </summary>
		Local,
		Server,
		Remote
	}

	/// <summary>
	/// 服务器业务类型
	/// </summary>
	public enum EServerBizType
	{
		/// <summary>
		/// UnKnow comes first, so an unset value (0) reads as UnKnow.
		/// </summary>
		UnKnow,
		LocalLogin,
		RemoteLogin,
		LocalBiz,
		RemoteBiz,
		LocalPart,
		RemotePart,
		LocalReport,
		RemoteReport,
		OrganManager,
		OrganQueryService,
		PriceService,
		Server = 20,
		Web = 21,
		AppServ = 22,
		// 007: the server kinds of the server-define view
		VersionServer,
		PhoneServer,
		NoticeServer,
		MailServer,
		CustomerServer,
		ApplyServer,
		WappushServer,
		GatewayProxy,
		StorageServer,
		BackupServer,
		TaskService,
		// 013: the servers brand prices and factory prices are downloaded from
		BrandPriceData = 40,
		FactoryPriceData = 41,
		// 028: the servers brand data is downloaded from
		PackDataDownLoad = 50,
		StdDataDownLoad = 51,
		cBrandDownloadPQK = 52,
		cBrandDownloadFromServerWithHistory = 53
	}

	/// <summary>
	/// 配置来源类型
	/// </summary>
	public enum ConfigSourceType
	{
		/// <summary>
		/// Values are explicit, so reordering these members leaves stored numbers meaning the same.
		/// </summary>
		None = 0,
		DataBase = 1,
		File = 2,
		MaintenanceManage = 3,
		ConfigFile = File
	}

	/// <summary>
	/// 数据库类型
	/// </summary>
	[Serializable]
	public enum EDatabaseName
	{
		/// <summary>
		/// Numbering starts at 1 and NONE is 255. So 0, the default of an unset field, is no named
		/// member; test for it rather than assume NONE.
		/// </summary>
		ORACLE = 1,
		ODBCNET = 2,
		SQL2000 = 3,
		DB2 = 4,
		ODBC = 5,
		OLEDB = 6,
		SYSORACLE = 7,
		SYBASE = 8,
		MYSQL = 9,
		INFORMIX = 10,
		MSFOXPRO = 11,
		MSACCESS = 12,
		PARDOX = 13,
		INTERBASE = 14,
		XMLFILE = 15,
		DATASET = 16,
		NONE = 255,
		Access = MSACCESS,
		MS_ACCESS = MSACCESS,
		SQL_SERVER = SQL2000,
		MSSQLServer2000 = SQL2000,
		dbFactory = MSACCESS,
		JetSqlLand = MSACCESS,
		MSSQL2000 = SQL2000,
		SqlServer = SQL2000,
		SQLite = 17,
		dnOracle = ORACLE,
		DEFAULT_ACCESS = MSACCESS,
		Albelia_Brand = MSACCESS,
		Albelia_PartPlatform = MSACCESS,
		Business = MSACCESS,
		DB_ITEM = MSACCESS,
		data_local = MSACCESS,
		data_part = MSACCESS,
		EasyBom = MSACCESS,
		EPPSDB = MSACCESS,
		FixedStandard = MSACCESS,
		Main = MSACCESS,
		MAIN = MSACCESS,
		MiletecServices = MSACCESS,
		PartPriceDB = MSACCESS,
		PRICE = MSACCESS,
		PriceDB = MSACCESS,
		// 013: a brand's own Jet file, the price tool's test SQL Server; SQL Anywhere (a file under the business platform's Data)
		OtherDB = MSACCESS,
		dbMSSQL = SQL2000,
		dbASA = 40,
		// 010: the database manager
		ACCESS = MSACCESS,
		OleAccess = MSACCESS,
		C_DatabaseName_Access = MSACCESS,
		SQLServer = SQL2000,
		Sqlserver = SQL2000,
		SqlServer2008 = SQL2000,
		C_DatabaseName_Sever_Mssql = SQL2000,
		// 028: Access files (the brand .dat files, ppc_PartPlatform)
		AccessV1 = MSACCESS,
		msAccess = MSACCESS,
		dnAccess = MSACCESS,
		ppc_PartPlatform = MSACCESS,
		// 026
		Sql2000 = SQL2000, MsAccess = MSACCESS
	}

	/// <summary>
	/// 编码方式
	/// </summary>
	public enum EncodeMode
	{
		UniCode,
		UnicodeCode = UniCode,
		UTF8Code,
		EM_UTF8 = UTF8Code,
		ASCII,
		Base64 = UTF8Code,
		MD5 = UTF8Code,
		MD5_Method2 = UTF8Code,
		// 007: the password paths (new account, reset, child account) encode as the server decodes
		MODE64 = UTF8Code,
		Hexadecimal = UTF8Code,
		Left = UTF8Code,
		// 004: the password change encodes as the server decodes
		BASE64 = UTF8Code
	}

	/// <summary>
	/// Internet连接状态
	/// </summary>
	[Flags]
	public enum EConnectionState
	{
		/// <summary>
		/// Each member is a single bit, so states combine: LAN with PROXY is 0x2 | 0x4 = 0x6. Test
		/// with a bit mask or HasFlag, not ==.
		/// </summary>
		INTERNET_CONNECTION_MODEM = 0x1,
		INTERNET_CONNECTION_LAN = 0x2,
		INTERNET_CONNECTION_PROXY = 0x4,
		INTERNET_CONNECTION_MODEM_BUSY = 0x8,
		INTERNET_RAS_INSTALLED = 0x10,
		INTERNET_CONNECTION_OFFLINE = 0x20,
		INTERNET_CONNECTION_CONFIGURED = 0x40
	}

	/// <summary>
	/// Serializable with implicit values: Associator is 0, LocalUser 1 and UnKnow 2. Inserting a
	/// member changes what stored numbers mean.
	/// </summary>
	[Serializable]
	public enum ESysUserType
	{
		/// <summary>
		/// 加盟商
		/// </summary>
		Associator,
		/// <summary>
		/// 本地用户
		/// </summary>
		LocalUser,
		/// <summary>
		/// 未知用户类型
		/// </summary>
		UnKnow,
		RemoteUser = Associator,
		ServerLocal = LocalUser,
		SYS_USER = LocalUser,
		System = LocalUser,
		Local = LocalUser,
		Remote = Associator,
		NormalUser = Associator,
		UnKnown = UnKnow,
		Unknown = UnKnow,
		Executive = LocalUser,
		AccountsUser = 11,
		RemoteManager = 12,
		LocalManager = 13,
		Offline = 14,
		ADMIN = 15,
		buyer = 16,
		quaveTiaApp = 17,
		// 013: the brand price tool and its brand manager log in with a member (remote) account
		atAccount = Associator,
		SP_Organization_User = Associator,
		SP_Organization_Personal = Associator,
		// 028, 019: the remote (member) accounts the part platform logs in with, and its own system user
		General = Associator,
		Normal = Associator,
		Co = Associator,
		Public = Associator,
		Experience = Associator,
		User = Associator,
		utDeveloper = Associator,
		iSystem = LocalUser,
		// 022: Belrevia logs in with a member (remote) account
		ESysUser_BackStageMan = Associator
	}
	
	/// <summary>
	/// 应用程序的运行模式
	/// </summary>
	public enum ERunMode
	{
		/// <summary>
		/// 调试模式
		/// </summary>
		Debug,
		/// <summary>
		/// 标准模式
		/// </summary>
		Standard,
		/// <summary>
		/// 客户端/服务端服务程序模式
		/// </summary>
		cssvcexe,
		/// <summary>
		/// 进程外服务模式
		/// </summary>
		OUT_PROCESS,
		SingleMode = Standard,
		Client = 10,
		// 028: a browser/server client
		EBSClient = 11,
		// 026: run inside the application server
		Server = 12
	}

	/// <summary>
	/// 服务器的类型
	/// </summary>
	public enum EServerKind
	{
		/// <summary>
		/// 并口号为lan号 的服务器
		/// </summary>
		Lan_Server,
		/// <summary>
		/// web服务器
		/// </summary>
		Web_Server,
		skNone,
		ServerKindLan = Lan_Server
	}

	/// <summary>
	/// 用户数据记录的编辑状态
	/// </summary>
	public enum EditState {ds_New, ds_Delete, ds_Modified, ds_UnModified, ds_AllChanged, ds_All ,ds_UnKnow,
		// 013: the deleted rows under their names
		Deleted = ds_Delete, Remove = ds_Delete,
		// 026
		Edit = ds_Modified}

	/// <summary>
	/// 平台类型枚举
	/// </summary>
	public enum EPlatformType
	{
		/// <summary>
		/// 应用程序平台
		/// </summary>
        Application,
		/// <summary>
		/// 车配通平台
		/// </summary>
		BizPlatform,
		/// <summary>
		/// 汽配平台
		/// </summary>
		PartPlatform,
		/// <summary>
		/// 未知平台
		/// </summary>
		Unkonw,
		PlatformController = 10,
		PlatformService = 11,
		Server = 12,
		Client = 13,
		quaveTia = 14,
		// 007: the account manager tool and its platform
		eInformationManager = 15,
		AccountManager = 16,
		// 004: the organisation manager platform
		OrganManager = 17,
		// 013: the brand price client and its price application server
		pClient = 40,
		pAppServer = 41,
		// 010: the database manager (client/server)
		C_S = 18,
		// 026: the business platform (a local database, or SQL Server)
		StandAlone = 19,
		// 022: Belrevia, the design program's platform
		Belrevia = 22,
		// 018: the business report client (client/server)
		CS = C_S
	}

	/// <summary>
	/// 压缩方式
	/// </summary>
	public enum EDBCompressFlag
	{
		/// <summary>
		/// 仅压缩数据库
		/// </summary>
		DB,
		/// <summary>
		/// 仅压缩日志
		/// </summary>
		Log,
		/// <summary>
		/// 数据与日志一起压缩
		/// </summary>
		DBAndLog,
		/// <summary>
		/// 未知
		/// </summary>
		Unknow,
		Default = DB,
		// 026: no compress flag (a local Access file is compacted whole)
		None = 10
	}

	/// <summary>
	/// 字段类型。
	/// \这些枚举类出于的主要同是数据库类型DbType（早先的产品可以没有加上某个类型），以后产品开发新的类型时尽量放到后部
	/// </summary>
	public enum DBFieldDataType
	{
        /// <summary>
        /// Values match System.Data.DbType member for member, so Int32 is 11 in both. Xml is pinned
        /// to 25 because DbType leaves 24 unused. New types go at the end so existing numbers keep
        /// their meaning.
        /// </summary>
        AnsiString,
	    Binary,
	    Byte,
	    Boolean,
	    Currency,
	    Date,
	    DateTime,
	    Decimal,
	    Double,
	    Guid,
	    Int16,
	    Int32,
	    Int64,
	    Object,
	    SByte,
	    Single,
	    String,
	    Time,
	    UInt16,
	    UInt32,
	    UInt64,
	    VarNumeric,
        AnsiStringFixedLength,
        StringFixedLength,
		Xml = 25,
		ftString = String,
		dtString = String,
		DBTypeString = String,
		Long = Int64,
		ftLong = Int64,
		ftAutoAdd = Int64,
		AUTOINC = Int64,
		ftBCD = Decimal,
		dbdtString = String,
		Character = String,
		CDT_Long = Int64,
		ftInteger = Int32,
		Int = Int32,
		UnsignedInt = UInt32,
		ftInt64 = Int64,
		Number = Int64,
		DBString = String,
		WideString = String,
		GUID_TYPE = Guid
		}
	
	/// <summary>
	/// DataTable 数据字段类型
	/// </summary>
	public enum DataTableFieldType
	{
		Boolean,
		Byte,
		Char,
		DateTime,
		Decimal,
		Double,
		Int16,
		Int32,
		Int64,
		SByte,
		Single,
		String,
		TimeSpan,
		UInt16,
		UInt32,
		UInt64,
		ByteArr,
		Object
	}

	/// <summary>
	/// 本地用户类型
	/// </summary>
	public enum ELocalUserKind
	{
		/// <summary>
		/// 网络用户
		/// </summary>
		NetUser,
		/// <summary>
		/// 独立用户
		/// </summary>
		SingleUser,
		/// <summary>
		/// 缺省账户
		/// </summary>
		Default,
		Network = NetUser,
		Local = SingleUser,
		Login = 10,
		BizService = 11,
		OffLine = 12,
		// 013: the kinds of user that pick the price service set and the colour source
		Custom = 30,
		LocalKO = 31,
		Shared = 32,
		PERSONAL = 33,
		PhysicalFactory = 34,
		// 028: LoginUser logs in at the server, Remote works through the remote biz service
		LoginUser = Login,
		Remote = BizService,
		DeveloperUser = 20,
		OnDiggerUser = 21,
		Vistor = 22,
		cYPQK = 23,
		// 026: the business platform's kinds of user
		Organ = 50, Business = 51, Coust = 52, ErpUser = 53, Kind_Client = 54, TradingPlatform = 55,
		SelfUser = 56, ELUK_ENTERPRISE = 57, Designer = 58
	}

	/// <summary>
	/// 错误来源类型
	/// </summary>
	public enum ErrorSourceType
	{
		/// <summary>
		/// 系统异常
		/// </summary>
		System_Exception,
		/// <summary>
		/// 用户自定义异常
		/// </summary>
		User_Custom
	}

	/// <summary>
	/// 硬件类型
	/// </summary>
	public enum HardwareType
	{
		/// <summary>
		/// CPU
		/// </summary>
		ht_CPU,
		/// <summary>
		/// 硬盘
		/// </summary>
		ht_HardDisk,
		/// <summary>
		/// 网卡
		/// </summary>
		ht_Netcard,
		CpuSerialNumber = ht_CPU,
		HardDiskSerialNumber = ht_HardDisk,
		// 007: device keys compared by name (frmAccountManager's device list)
		EthernetMac = 10,
		CPUID = 11,
		SerialNumber = 12
	}

	/// <summary>
	/// 登录返回错误码
	/// </summary>
	public enum ELoginError
	{
		/// <summary>
		/// 密码验证错误      
		/// </summary>
		Error_Password = -1,
		/// <summary>
		/// 验证码验证错误      
		/// </summary>
		Error_VerifyCode = -2,
		/// <summary>
		/// 机器码验证错误        
		/// </summary>
		Error_Machine = -3,
		/// <summary>
		/// 机器码未激活    
		/// </summary>
		Error_MachineNoActivate = -4,
		/// <summary>
		/// 时间验证错误       
		/// </summary>
		Error_Date = -5

	}

	/// <summary>
	/// 用于比较FieldType的比较方式
	/// \某些应用的数据库类型名称不正确，比如access的BitField，实际类型为boolean，而BitField为Integer,为了解决这个问题，则采用相应方式比较字段类型
	/// </summary>
	public enum EFieldTypeCompareMode
	{
		/// <summary>
		/// 与SqlCompareSql相同，但如果此比较模式与Schema比较不成功，则使用通用的System.Type再次比较一次，以更正SQL比较中出现的问题
		/// </summary>
		SqlCompareAccess = 1,
		/// <summary>
		/// 一级标准比较，一级比较
		/// </summary>
		SqlCompareSql = 2,
		/// <summary>
		/// 已System.Type进行比较
		/// </summary>
		SelfCompare = 3
	}

	/// <summary>
	/// 四舍五入类型
	/// </summary>
	public enum ERoundingType
	{
		/// <summary>
		/// 截取
		/// </summary>
		cut,
		/// <summary>
		/// 进行四舍五入
		/// </summary>
		rounding,
		/// <summary>
		/// 四舍六入五成双
		/// </summary>
		MidpointRoundingToEven,
		/// <summary>
		/// 001 CBasePriceCalculate 所用；ExConvert.Round 无专门分支，按四舍五入处理（CBaseLocalPriceCalculate 在同处用 NormalRounding）
		/// </summary>
		rtUp,
		NormalRounding = rounding,
	}
}
