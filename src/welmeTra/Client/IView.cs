/*
 * A view is its window handle, used for identity, plus the work-area panel it supplies.
 */
using System;
using System.Windows.Forms;
using welmeTra.Client.ControlLibrary;
using Infragistics.Win.UltraWinTree;

namespace welmeTra.Client
{
	#region CView
	public interface IView
	{
		IntPtr Handle{get;}

		Panel GetWorkArea();
	}
	#endregion
}
