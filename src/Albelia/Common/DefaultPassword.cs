namespace Albelia.Common
{
    /// <summary>
    /// 名称：默认密码
    /// </summary>
    public class DefaultPassword
    {
        /// <summary>
        /// 默认密码
        /// </summary>
        public static readonly string Value = "888888";
    }
}
