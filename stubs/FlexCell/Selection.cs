// Stand-in for FlexCell.Selection of the outside FlexCell grid library: the block of selected
// cells of a Grid; with nothing selected it is the active cell.
namespace FlexCell
{
	public class Selection
	{
		private readonly Grid m_Grid;

		internal Selection(Grid AGrid)
		{
			m_Grid = AGrid;
		}

		public int FirstRow
		{
			get
			{
				int first, last;
				m_Grid.SelectedRows(out first, out last);
				return first;
			}
		}

		public int LastRow
		{
			get
			{
				int first, last;
				m_Grid.SelectedRows(out first, out last);
				return last;
			}
		}

		/// <summary>Removes every row the selection touches.</summary>
		public void DeleteByRow()
		{
			int first, last;
			m_Grid.SelectedRows(out first, out last);
			if (first >= 1)
				m_Grid.DeleteRows(first, last);
		}
	}
}
