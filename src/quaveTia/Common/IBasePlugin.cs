using System;
using System.Runtime.InteropServices;

namespace quaveTia.Common
{
	/// <summary>
	/// IBasePlugin 插件中服务的基类如：业务交易服务、报表分析服务。
	/// 实现此接口负责处理单个插件文件中的单个插件类。
	/// </summary>
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	public interface IBasePlugin
	{
		/// <summary>
		/// 初始化实现类。
		/// </summary>
		/// <param name="ASysConfigRole">数据库配置对象的实例</param>
		/// <param name="ADataAccess">数据访问类的实例</param>
		void InitService(ISysConfigRole ASysConfigRole, IDataAccess ADataAccess);

		/// <summary>
		/// 实现类销毁。
		/// </summary>
		void OnDestory();
	}

	/// <summary>
	/// 接口IBaseProgramMetaInfo是一个程序的元数据
	/// </summary>
	public interface IBaseProgramMetaInfo
	{
		/// <summary>
		/// 服务或程序的名称
		/// </summary>
		string Name { get; }

		/// <summary>
		/// 服务或程序的作者
		/// </summary>
		string Author { get; }

		/// <summary>
		/// 服务或程序的类名，在文件中当多个服务或程序时与PluginID配合使用
		/// </summary>
		string ClassName { get; }

		/// <summary>
		/// 服务或程序的文件名
		/// </summary>
		string PlugFileName { get; }

		/// <summary>
		/// 服务或程序的ID，在文件中当多个服务或程序时与ClassName配合使用
		/// </summary>
		string PluginID { get; }

		/// <summary>
		/// 服务或程序的版本
		/// </summary>
		string Version { get; }

		/// <summary>
		/// 服务或程序的描述
		/// </summary>
		string Description { get; }

		/// <summary>
		/// 日期
		/// </summary>
		string Date { get; }

		/// <summary>
		/// 程序的名称
		/// </summary>
		string ProgramName { get; }
	}

	/// <summary>
	/// 插件元数据集合
	/// </summary>
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	public interface IBaseProgramMetaInfoList
	{
		/// <summary>
		/// 获取插件数
		/// </summary>
		/// <returns>插件数</returns>
		int Count{get;}
	
		/// <summary>
		/// 得到元数据
		/// </summary>
		/// <param name="AIndex">下标</param>
		/// <returns>元数据实体</returns>
		IBaseProgramMetaInfo this[int AIndex]{get;}
	}

}
