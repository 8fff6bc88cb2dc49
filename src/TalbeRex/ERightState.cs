namespace TalbeRex
{
	/// <summary>
	/// 权限状态 (SRightDefine.Status)
	/// </summary>
	public enum ERightState
	{
	}
}
