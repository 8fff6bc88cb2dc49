using quaveTia.Common;

namespace Albelia.PartPlatform.Common
{
    /// <summary>
    /// Database kind IDs (EDatabaseName values).
    /// </summary>
    public static class ConstDatabaseInfo
    {
        public const int Const_MSAccess_DBID = (int)EDatabaseName.MSACCESS;
    }
}
