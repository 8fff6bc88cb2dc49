// Stand-in for FlexCell.Range of the outside FlexCell grid library: a block of cells of a Grid,
// from its top-left to its bottom-right cell, clipped to the grid. A last row or column before
// the first gives an empty range, as Range(1, 0, Rows - 1, Cols - 1) of a grid with no data rows.
using System.Drawing;

namespace FlexCell
{
	public class Range
	{
		private readonly Grid m_Grid;
		private readonly int m_Row1, m_Col1, m_Row2, m_Col2;

		internal Range(Grid AGrid, int ARow1, int ACol1, int ARow2, int ACol2)
		{
			m_Grid = AGrid;
			m_Row1 = System.Math.Max(0, ARow1);
			m_Row2 = System.Math.Min(AGrid.Rows - 1, ARow2);
			m_Col1 = System.Math.Max(0, ACol1);
			m_Col2 = System.Math.Min(AGrid.Cols - 1, ACol2);
		}

		public AlignmentEnum Alignment
		{
			set
			{
				for (int r = m_Row1; r <= m_Row2; r++)
					for (int c = m_Col1; c <= m_Col2; c++)
					{
						Grid.CellData d = m_Grid.Data(r, c, true);
						d.HasAlignment = true;
						d.Alignment = value;
						m_Grid.PushCell(r, c);
					}
			}
		}

		public Color BackColor
		{
			set
			{
				for (int r = m_Row1; r <= m_Row2; r++)
					for (int c = m_Col1; c <= m_Col2; c++)
					{
						m_Grid.Data(r, c, true).BackColor = value;
						m_Grid.PushCell(r, c);
					}
			}
		}

		/// <summary>Empties the cells of the range: text, settings and merges.</summary>
		public void ClearAll()
		{
			for (int r = m_Row1; r <= m_Row2; r++)
				for (int c = m_Col1; c <= m_Col2; c++)
					m_Grid.ClearCell(r, c);
		}

		/// <summary>Shows the range as one cell holding the text of its top-left cell.</summary>
		public void Merge()
		{
			for (int r = m_Row1; r <= m_Row2; r++)
				for (int c = m_Col1; c <= m_Col2; c++)
				{
					Grid.CellData d = m_Grid.Data(r, c, true);
					d.MergeRow = m_Row1;
					d.MergeCol = m_Col1;
					d.MergeLastCol = m_Col2;
				}
			m_Grid.InvalidateView();
		}
	}
}
