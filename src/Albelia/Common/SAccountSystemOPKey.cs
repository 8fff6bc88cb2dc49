namespace Albelia.Common
{
    /// <summary>
    /// 名称：账户系统操作定义
    /// 用途：账户系统操作定义
    /// </summary>
    public struct SAccountSystemOPKey
    {
        /// <summary>登录操作</summary>
        public const string OP_Login = "OP_Login";
        /// <summary>注销操作</summary>
        public const string OP_Logout = "OP_Logout";
        /// <summary>查询账号操作</summary>
        public const string OP_QueryAccount = "OP_QueryAccount";
        /// <summary>查询下级账号操作</summary>
        public const string OP_QueryChildAccount = "OP_QueryChildAccount";
    }
}
