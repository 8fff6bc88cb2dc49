namespace quaveTia.Client.Common
{
    /// <summary>
    /// Windows 消息常量
    /// </summary>
    internal static class NativeDictionary
    {
        /// <summary>
        /// 应用自定义消息的起始号
        /// </summary>
        internal const uint WM_USER = 0x0400;
    }
}
