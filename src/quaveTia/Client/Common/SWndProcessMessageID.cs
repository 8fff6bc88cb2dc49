namespace quaveTia.Client.Common
{
    /// <summary>
    /// 窗体间投递的自定义消息号
    /// </summary>
    public struct SWndProcessMessageID
    {
        /// <summary>
        /// 调整登录方式（WM_USER + 1）；wParam 不用，lParam 为 1 时本地登录
        /// </summary>
        public const int AdjustLoginModeMessage = (int)NativeDictionary.WM_USER + 1;
    }
}
