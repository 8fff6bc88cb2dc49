namespace quaveTia.Common.Interfaces
{
	/// <summary>
	/// 部门岗位角色关系维护服务 (004's client proxies look it up; they call none of its members)
	/// </summary>
	public interface IDeptPostRoleRelationService : IService
	{
	}
}
