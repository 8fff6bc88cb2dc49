// Stand-in for FlexCell.PageSetup of the outside FlexCell grid library: print settings of a
// Grid. Nothing prints through it, so it only holds the values set.
namespace FlexCell
{
	public class PageSetup
	{
		public float TopMargin { get; set; }
		public bool CenterHorizontally { get; set; }
		public bool PrintGridLines { get; set; }
		public bool PrintFixedRow { get; set; }
	}
}
