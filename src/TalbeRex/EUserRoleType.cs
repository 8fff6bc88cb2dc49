namespace TalbeRex
{
	/// <summary>
	/// 角色类型 (m_type of T_Base_Role); read only through casts
	/// </summary>
	public enum EUserRoleType
	{
	}
}
