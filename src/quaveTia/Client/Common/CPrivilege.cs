/*
 * Holds three config-getter method names as constants, so privilege checks and callers share one
 * spelling of each name.
 */
namespace quaveTia.Client.Common
{
    /// <summary>
    /// 受 CheckCallPrivilege 审核的方法名
    /// </summary>
    internal struct CPrivilege
    {
        internal const string GetAppPlatformConfig = "GetAppPlatformConfig";
        internal const string GetBizPlatformConfig = "GetBizPlatformConfig";
        internal const string GetPartPlatformConfig = "GetPartPlatformConfig";
    }
}
