namespace quaveTia.Common
{
	/// <summary>
	/// 执行登录
	/// </summary>
	public delegate bool DoExecLogin(ESysUserType AUserType, out IUserInfo AUserInfo, out byte[] AUserData, bool AIsVisible, out bool AIsCancel);
}
