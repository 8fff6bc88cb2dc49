using quaveTia.Common;

namespace Albelia.PartPlatform.Common.Interfaces
{
	/// <summary>本地标准样式查询服务 (CStyleDBManager).</summary>
	public interface ILoaclStandedStyleQueryService : IStyleDefineQueryService, IService
	{
	}

	/// <summary>远程标准样式查询服务 (CStyleDBManager).</summary>
	public interface IRemoteStandedStyleQueryService : IStyleDefineQueryService, IService
	{
	}

	/// <summary>按配置的远程样式定义服务 (CStyleDBManager).</summary>
	public interface IRemoteStyleDefineServiceByConfig : IStyleDefineService, IService
	{
	}

	/// <summary>按配置的远程样式查询服务 (CStyleDBManager).</summary>
	public interface IRemoteStyleDefineQueryServiceByConfig : IStyleDefineQueryService, IService
	{
	}

	/// <summary>工厂样式定义服务 (CFactoryStyleDBManager).</summary>
	public interface IFactoryStyleService : IStyleDefineService, IService
	{
	}

	/// <summary>远程工厂样式查询服务 (CFactoryStyleDBManager).</summary>
	public interface IRemoteFactoryStyleQueryService : IStyleDefineQueryService, IService
	{
	}

	/// <summary>本地工厂样式查询服务 (CFactoryStyleDBManager).</summary>
	public interface ILoaclFactoryStyleQueryService : IStyleDefineQueryService, IService
	{
	}
}
