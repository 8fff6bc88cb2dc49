/*
 * Holds one constant, Amount, fixed at 100 at compile time.
 */
namespace quaveTia.Common
{
    /// <summary>
    /// 社区网页配置
    /// </summary>
    public struct SNetPageSetting
    {
        public const int Amount = 100;
    }
}
