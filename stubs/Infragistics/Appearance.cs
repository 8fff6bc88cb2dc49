// Stand-in for Infragistics.Win.Appearance of the outside Infragistics WinForms library: the
// colours a designer sets on a control's Appearance. The tab controls paint with BackColor.
using System.Drawing;

namespace Infragistics.Win
{
	public class Appearance
	{
		public Color BackColor { get; set; }
		public Color BackColor2 { get; set; }
		public Color BorderColor { get; set; }
	}
}
