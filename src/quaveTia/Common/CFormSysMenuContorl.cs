/*
 * Wraps user32 calls that strip the last two items of a form's system menu and flash a window;
 * FlashWindow returns false instead of throwing when user32 or its entry point cannot load.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace quaveTia.Common
{
	public class CFormSysMenuContorl
	{
		[DllImport("user32.dll", SetLastError=true)]
		public static extern IntPtr GetSystemMenu(IntPtr hwnd, bool bRevert);

		[DllImport("user32.dll", SetLastError=true)]
		public static extern int GetMenuItemCount(IntPtr hMenu);
		
		[DllImport("user32.dll", SetLastError=true)]
		public static extern int RemoveMenu(IntPtr hMenu, int uPosition, int uFlags);

		[DllImport("user32.dll", EntryPoint = "FlashWindow")]
		private static extern bool FlashWindowNative(IntPtr hWnd, bool bInvert);

		/// <summary>
		/// 闪烁窗体标题；没有 user32 的系统（Mono/X11）上不闪烁，返回 false
		/// </summary>
		public static bool FlashWindow(IntPtr hWnd, bool bInvert)
		{
			try
			{
				return FlashWindowNative(hWnd, bInvert);
			}
			catch (EntryPointNotFoundException)
			{
				return false;
			}
			catch (DllNotFoundException)
			{
				return false;
			}
		}

		const int MF_BYPOSITION = 0x400;

		public static void DisableFormSysMenuCloseButton(Form form)
		{
			IntPtr hWnd = form.Handle;
			//调取确定该窗体的系统菜单
			IntPtr hMenu = GetSystemMenu(hWnd, false);
			//获取菜单的个数
			int menuCount = GetMenuItemCount(hMenu);
			//删除菜单
			RemoveMenu(hMenu, menuCount-1, MF_BYPOSITION);
			// The last item is removed first so that position menuCount-2 still points at the
			// intended item; with 7 items, positions 6 then 5 go. In the reverse order, the old
			// last item would shift to 5 and be removed, and the call at 6 would find nothing.
			RemoveMenu(hMenu, menuCount-2, MF_BYPOSITION);
		}
	}
}
