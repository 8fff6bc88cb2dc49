using System.Data;

namespace quaveTia.Client.Common
{
    /// <summary>
    /// 登录完成回调：是否成功及服务器返回的消息表
    /// </summary>
    public delegate void LoginCallBack(bool AIsOk, DataTable AServerMessage);
}
