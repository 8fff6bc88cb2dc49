// Stand-in for FlexCell.Row of the outside FlexCell grid library: a handle on one row of a
// Grid; row 0 is the header row.
namespace FlexCell
{
	public class Row
	{
		private readonly Grid m_Grid;
		private readonly int m_Row;

		internal Row(Grid AGrid, int ARow)
		{
			m_Grid = AGrid;
			m_Row = ARow;
		}

		public bool Visible
		{
			get { return m_Grid.RowVisible(m_Row); }
			set { m_Grid.SetRowVisible(m_Row, value); }
		}

		/// <summary>Removes the row; the rows below move up by one.</summary>
		public void Delete()
		{
			m_Grid.DeleteRows(m_Row, m_Row);
		}
	}
}
