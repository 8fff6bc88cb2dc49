namespace TalbeRex
{
	/// <summary>
	/// 权限对象状态 (SRightObjectDefine.Status)
	/// </summary>
	public enum ERightObjectState
	{
	}
}
