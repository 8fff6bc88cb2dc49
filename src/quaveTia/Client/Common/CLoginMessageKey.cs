/*
 * Holds login status messages as public static strings. Each one is run through
 * CCommonOperation.LanguageConvert once, when the class is first touched, and keeps that converted
 * text afterwards.
 */
using System.Windows.Forms;

using quaveTia.Common;

namespace quaveTia.Client.Common
{
    public class CLoginMessageKey
    {
        public CLoginMessageKey()
        {
        }

        /// <summary>
        /// 正在登录系统，请稍候...
        /// </summary>
        public static string MsgLoginIng =CCommonOperation.LanguageConvert("系统登录中，请稍候几秒...");

        /// <summary>
        /// 登录成功
        /// </summary>
        public static string MsgLogined =CCommonOperation.LanguageConvert("登录成功");

        /// <summary>
        /// 登录失败
        /// </summary>
       public static string MsgFailLogin =CCommonOperation.LanguageConvert("登录失败");
    }
}
