/*
 * Holds three role-name strings as static fields that are not readonly, so any code can reassign
 * them.
 */
namespace quaveTia.Common
{
    public static class CSysRole
    {
        public static string BizPlatformConfig = "BizPlatformConfig";
        public static string PartPlatformConfig = "PartPlatformConfig";
        public static string Unknow = "Unknow";
    }
}
