namespace Albelia.Common
{
    /// <summary>
    /// 账号状态
    /// </summary>
    public enum EAccountState
    {
        /// <summary>
        /// 正常
        /// </summary>
        Normal,
        /// <summary>
        /// 暂停
        /// </summary>
        Pause,
        /// <summary>
        /// 停止
        /// </summary>
        Stop,
        /// <summary>
        /// 冻结
        /// </summary>
        Frozen,
        /// <summary>
        /// 未知
        /// </summary>
        UnKnow
    }
}
