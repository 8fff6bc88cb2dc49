using System;
using System.Data;

namespace quaveTia.Common
{
	/// <summary>
	/// IConfigRole 配置的接口。
	/// 作为配置的抽象，处理各种配置文件来源，如直接配置（类似INI文件）\通过xml文件配置\通过数据服务\直接通过服务器获取。
	/// </summary>
	public interface IAppConfigManager
	{
		/// <summary>
		/// 软件自己的版本号
		/// </summary>
		string Version { get; }

		/// <summary>
		/// 网络代理配置
		/// </summary>
		CDefaultProxy DefaultProxy { get; }

		/// <summary>
		/// APP的平台类型
		/// </summary>
		EPlatformType PlatformType { get; set; }

		/// <summary>
		/// 远程对象管理
		/// </summary>
		CRemoteObjectManager RemoteObjectManager { get; set; }

		/// <summary>
		/// 数据库配置
		/// </summary>
		ISysConfigRole SysConfigRole { get; set; }

		/// <summary>
		/// 是否是以公共账户登录车配服务。
		/// 1）如果用户已用其它账户成功登录了车配通，则得到的值是false
		/// 2）如果用户还没有登录车配通，现在要登录车配通，则得到的值是true，而登录后的值变为：false
		/// 3）如果用户已经用公共账户登录了车配通，那么在它没有退出登录或远程配置之前还是认为没有登车配通
		/// </summary>
		bool IsLoginLocalService { get; set; }

		/// <summary>
		/// 数据库信息的数量
		/// </summary>
		int DBCount { get; }

		/// <summary>
		/// 服务器数量
		/// </summary>
		int ServerCount { get; }

		/// <summary>
		/// 当前默认数据库信息 
		/// </summary>
		CDBInfo DBInfo { get; }

		/// <summary>
		/// 当前默认数据库信息的ID
		/// </summary>
		int DBInfoID { get; }

		/// <summary>
		/// 远程帐号服务器信息
		/// </summary>
		CRemoteServerInfo RemoteAccountsServer { get; }

		/// <summary>
		/// 本地帐号服务器信息
		/// </summary>
		CRemoteServerInfo LocalAccountsServer { get; }

		/// <summary>
		/// 加盟商账户和公共账户的默认服务器
		/// </summary>
		CRemoteServerInfo AssociatorDefaultServerInfo { get; }

		/// <summary>
		/// 本地账户的默认服务器
		/// </summary>
		CRemoteServerInfo LocalDefaultServerInfo { get; }

		/// <summary>
		/// 本地远程对象和服务器的优先使用级别,
		/// {0-1}表示 ，本地对象和远程对象（服务）的优先级不确定，每次使用时选择
		/// {-1}表示， 本地对象（服务）的优先级不确定（暂时没有）
		/// {1}表示，远程对象（服务。当它提供的是本地对象时，就是一个管理本地对象的远程对象管理）的优先级高
		/// </summary>
		ServerType Priority { get; }

		/// <summary>
		/// 服务器WEB访问目录。（固定） Http://127.0.0.1/yrs的访问目录
		/// </summary>
		string WebResourceAddress { get; }

		/// <summary>
		/// Http访问总目录。（固定） Http://127.0.0.1的访问目录
		/// </summary>
		string HttpServiceURL { get; }

		/// <summary>
		/// WEB用户注册的访问目录。（固定） Http://127.0.0.1/cdn/UserProfile/Register.aspx 的访问目录
		/// </summary>
		string WebRegisterURL { get; }

		/// <summary>
		/// WEB用户登录的访问目录。（固定） Http://127.0.0.1/cdn/UserProfile/Login1.aspx 的访问目录
		/// </summary>
		string WebloginURL { get; }

		/// <summary>
		/// WEB加盟商服务的访问目录。（固定） Http://127.0.0.1/cdn/Service/WebAssociatorService?WSDL 的访问目录。"/cdn/Service/WebComputerClientService?WSDL"供计算机客户端调用
		/// </summary>
		string WebAssociatorServiceURL { get; }

		/// <summary>
		/// App是否显示远程系统日志。
		/// （远程系统日志：记录应用程序在远程库操作生产的日志。本地系统日志：记录应用程序在本地库操作生产的日志）
		/// </summary>
		bool IsWriteRemoteSystemLog { get; }

		/// <summary>
		/// App是否显示本地系统日志。
		/// </summary>
		bool IsWriteLocalSystemLog { get; }

		/// <summary>
		/// 是否检查网上帐号是否已经在线
		/// </summary>
		bool IsCheckOnlineUser { get; }

		/// <summary>
		/// 当前库是否有日志
		/// </summary>
		bool IsHasLog { get; }

		/// <summary>
		/// 是否开启缓存
		/// </summary>
		bool IsEnableCache { get; }

		/// <summary>
		/// WEB服务器地址
		/// </summary>
		string WebServerURL { get; }

		/// <summary>
		/// 服务器的地址
		/// </summary>
		string ServerURL { get; }

		/// <summary>
		/// App运行的物理路径
		/// </summary>
		string LocalDirectory { get; }

		/// <summary>
		/// 公共导航的服务类型
		/// </summary>
		EServiceType BrandType { get; }

		/// <summary>
		/// 加盟商导航的服务类型
		/// </summary>
		EServiceType UserBrandType { get; }

		/// <summary>
		/// 加盟商导航的数据库id
		/// </summary>
		int UserBrandDBID { get; }

		/// <summary>
		/// 得到指定下标服务器的信息
		/// </summary>
		/// <param name="AIndex">指定下标</param>
		/// <returns>服务器信息实体</returns>
		CRemoteServerInfo GetServerInfo(int AIndex);

		/// <summary>
		/// 得到指定ID服务器的信息
		/// </summary>
		/// <param name="AServerID">服务器ID</param>
		/// <returns>服务器信息</returns>
		CRemoteServerInfo GetServerInfoByID(int AServerID);

		/// <summary>
		/// 得到指定ID的数据库信息
		/// </summary>
		/// <param name="ADBInfoID">数据库信息ID</param>
		/// <returns>数据库信息</returns>
		CDBInfo GetSpecifityDBInfo(int ADBInfoID);

		/// <summary>
		///增加列表中的远程对象 
		/// </summary>
		/// <param name="ARemoteObjectTable">列表中的远程对象</param>
		void AddRemoteObject(System.Data.DataTable ARemoteObjectTable);

		/// <summary>
		/// 增加列表中的服务器信息
		/// </summary>
		/// <param name="AServerInfoTable">列表中的服务器信息</param>
		void AddRemoteServer(System.Data.DataTable AServerInfoTable);

		/// <summary>
		/// 增加一个服务器信息
		/// </summary>
		/// <param name="AServerInfo">服务器信息</param>
		void AddRemoteServer(CRemoteServerInfo AServerInfo);

		/// <summary>
		/// 得到指定名字的远程对象
		/// </summary>
		/// <param name="AName">远程对象名</param>
		/// <returns>指定名字的远程对象</returns>
		CRemoteObjectConfig GetRemoteObjectConfig(string AName);

		/// <summary>
		/// 增加数据库信息
		/// </summary>
		/// <param name="ADBInfo">数据库信息</param>
		void AddDBInfo(CDBInfo ADBInfo);

		/// <summary>
		/// 得到默认数据库信息
		/// </summary>
		/// <returns>默认数据库信息</returns>
		CDBInfo GetDefaultDBInfo();

		/// <summary>
		/// 得到用户类型对应的默认远程服务器
		/// </summary>
		/// <param name="AUserType">用户类型</param>
		/// <returns>远程服务器</returns>
		CRemoteServerInfo GetDefaultServerInfo(ESysUserType AUserType);

		/// <summary>
		/// 得到本地帐号服务器
		/// </summary>
		/// <returns>本地服务器信息实体</returns>
		CRemoteServerInfo GetLocalAccountsServer();

		/// <summary>
		/// 得到远程帐号服务器
		/// </summary>
		/// <returns>远程服务器信息实体</returns>
		CRemoteServerInfo GetRemoteAccountsServer();

		/// <summary>
		/// 清空服务器
		/// </summary>
		void ClearAllServer();

		/// <summary>
		/// 获取枚举器
		/// </summary>
		/// <returns>枚举器</returns>
		System.Collections.IEnumerator GetEnumerator();
	}

	/// <summary>
	/// IAppRole 软件属性角色的接口。
	/// 统一了各种应用程序的属性。程序配置管理类为IAppConfigManager对象。
	/// </summary>
	public interface IAppRole : IRole
	{
		/// <summary>
		/// 应用程序的名称
		/// </summary>
		string AppName { get; }

		/// <summary>
		/// 应用程序ID
		/// </summary>
		string AppID { get; set; }

		/// <summary>
		/// 程序运行时的进程ID
		/// </summary>
		string ProcessID { get; }

		/// <summary>
		/// 应用程序的类型
		/// </summary>
		EAppType AppType { get; }

		/// <summary>
		/// 运行模式
		/// </summary>
		ERunMode RunMode { get; set; }

		/// <summary>
		/// 可提供的注册关键字的前缀
		/// </summary>
		string RegisterKey { get; }

		/// <summary>
		/// 应用程序配置文件的注册表路径
		/// </summary>
		string AppConfigKeyPath { get; }

		/// <summary>
		/// 应用程序配置的物理路径
		/// </summary>
		string AppConfigPath { get; }

		/// <summary>
		/// 本地服务器名称或IP地址
		/// </summary>
		string LocalServer { get; set; }

		/// <summary>
		/// 远程服务器名称或IP地址
		/// </summary>
		string RemoteServer { get; set; }

		/// <summary>
		/// 用户帐户管理
		/// </summary>
		IUserAccountsManager UserManager { get; }

		/// <summary>
		/// 平台
		/// </summary>
		IPlatformConfigManager PlatformConfigManager { get; }

		/// <summary>
		/// 本地数据服务管理
		/// </summary>
		IDataSvcManager DataSvcManager { get; }

		/// <summary>
		/// 组策训管理
		/// </summary>
		IGroupPolicyManager GroupPolicyManager { get; }

		/// <summary>
		/// 网络服务。可以操作WEB服务和内部的Socket服务。
		/// </summary>
		quaveTia.Common.Net.ISocketManager SocketManager { get; }

		/// <summary>
		/// 寻找本地软件用户。
		/// </summary>
		/// <returns></returns>
		IUserInfo FindLocalUser();

		/// <summary>
		/// 检查ARightObjectKey：对象Key;ARightOption：权限Key
		/// </summary>
		/// <param name="ARightObjectKey">对象key</param>
		/// <param name="ARightKey">权限key</param>
		/// <returns>是否有权限</returns>
		bool CheckPermission(string ARightObjectKey, string ARightKey);

		/// <summary>
		/// 设置冲突
		/// </summary>
		/// <param name="ARightDataSet">冲突数据集</param>
		void SetRightObject(quaveTia.Common.Data.ExDataSet ARightDataSet);

		/// <summary>
		/// 设置压缩的数据
		/// </summary>
		/// <param name="AData">压缩的换成数据</param>
		void SetData(byte[] AData);

		/// <summary>
		/// 得到压缩权限数据
		/// </summary>
		/// <returns>压缩权限数据</returns>
		byte[] GetPermissionData();

		/// <summary>
		/// 得到压缩权限数据
		/// </summary>
		/// <param name="ARightObjectKey">对象KEY</param>
		/// <returns>压缩权限数据</returns>
		byte[] GetPermissionData(string ARightObjectKey);

	}
}
