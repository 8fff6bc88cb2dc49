namespace TalbeRex
{
	/// <summary>
	/// 用户状态 (m_status of T_Base_UserInfo and T_Base_UserGroup); read only through casts
	/// </summary>
	public enum ELocalUserState
	{
	}
}
