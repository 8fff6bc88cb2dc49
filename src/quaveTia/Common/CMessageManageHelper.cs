/*
 * Defines the Win32 message number the database management module posts when it finishes, and
 * declares P/Invoke entry points for sending or posting window messages and for one export of
 * MessageDLL.dll.
 */
using System;
using System.Runtime.InteropServices;

namespace quaveTia.Common
{
    public class CMessageManageHelper
    {
        /// <summary>
        /// Equals the Win32 WM_USER base, so WM_DBManage_Complete is 0x0400 + 101 = 1125, inside
        /// the range noted below.
        /// </summary>
        public const int USER = 0x0400;

        /*数据库管理模块消息定义开始*/
        /*说明：数据库管理模块消息数值范围1025-1130*/
        /// <summary>
        /// 数据库管理模块消息：数据库管理完成
        /// </summary>
        public const int WM_DBManage_Complete = USER + 101;
        /*数据库管理模块消息定义结束*/


        [DllImport("User32.dll")]
        public static extern int SendMessage(IntPtr hWnd, uint Msg, uint wParam, uint lParam);

        [DllImport("User32.dll")]
        public static extern int PostMessage(IntPtr hWnd, uint Msg, uint wParam, uint lParam);

        [DllImport("MessageDLL.dll")]
        public static extern void StartSendMessage(IntPtr hWnd);
    }
}
