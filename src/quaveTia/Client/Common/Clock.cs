namespace quaveTia.Client.Common
{
    /// <summary>
    /// 登录计时对象（CPrivateUserManager 只创建并持有它）
    /// </summary>
    public class Clock
    {
    }
}
