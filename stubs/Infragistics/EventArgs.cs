// Stand-in for two event argument types of the outside Infragistics WinForms library that the
// callers name only as parameters of empty handlers no control raises here.
namespace Infragistics.Win.UltraWinGrid
{
	public class InitializeLayoutEventArgs : System.EventArgs
	{
	}
}

namespace Infragistics.Win.UltraWinTabbedMdi
{
	public class MdiTabEventArgs : System.EventArgs
	{
	}
}
