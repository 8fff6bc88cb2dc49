/*
 * Pairs an error key with its display text: both classes expose a static field of the same name,
 * one holding the key and one the Chinese message.
 */
using quaveTia.Common;

namespace Albelia.Common.Client
{
    /// <summary>
    /// 错误信息Key定义
    /// </summary>
    internal class CErrorMessageDefineKey
    {
        #region 成员

        public  static string Error_NoSupportService = "Error_NoSupportService";

        #endregion

        #region 方法

        #endregion
    }

    /// <summary>
    /// 错误信息Value定义
    /// </summary>
    internal class CErrorMessageDefineValue
    {
        #region 成员

        public static string Error_NoSupportService = "不支持该服务！";

        #endregion

    }

    
}
