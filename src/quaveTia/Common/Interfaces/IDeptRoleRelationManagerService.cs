namespace quaveTia.Common.Interfaces
{
	/// <summary>
	/// 部门角色关系维护服务 (004's client proxies look it up; they call none of its members)
	/// </summary>
	public interface IDeptRoleRelationManagerService : IService
	{
	}
}
