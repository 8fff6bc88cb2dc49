// Stand-in for FlexCell.Cell of the outside FlexCell grid library: a handle on one cell of a
// Grid (row 0 is the header row, column 0 the row-header column). It reads and writes the
// grid's own cell store; a cell outside the grid reads empty and ignores writes.
using System.Drawing;

namespace FlexCell
{
	public class Cell
	{
		private readonly Grid m_Grid;
		private readonly int m_Row;
		private readonly int m_Col;

		internal Cell(Grid AGrid, int ARow, int ACol)
		{
			m_Grid = AGrid;
			m_Row = ARow;
			m_Col = ACol;
		}

		public int Row
		{
			get { return m_Row; }
		}

		public int Col
		{
			get { return m_Col; }
		}

		public string Text
		{
			get { return m_Grid.GetText(m_Row, m_Col); }
			set { m_Grid.SetText(m_Row, m_Col, value); }
		}

		public string Tag
		{
			get
			{
				Grid.CellData d = m_Grid.Data(m_Row, m_Col, false);
				return d == null ? string.Empty : d.Tag;
			}
			set
			{
				Grid.CellData d = m_Grid.Data(m_Row, m_Col, true);
				if (d != null)
					d.Tag = value ?? string.Empty;
			}
		}

		public CellTypeEnum CellType
		{
			get { return m_Grid.CellTypeOf(m_Row, m_Col); }
			set
			{
				Grid.CellData d = m_Grid.Data(m_Row, m_Col, true);
				if (d != null)
				{
					d.HasType = true;
					d.CellType = value;
					m_Grid.PushCell(m_Row, m_Col);
				}
			}
		}

		public bool Locked
		{
			get
			{
				Grid.CellData d = m_Grid.Data(m_Row, m_Col, false);
				return d != null && d.Locked;
			}
			set
			{
				Grid.CellData d = m_Grid.Data(m_Row, m_Col, true);
				if (d != null)
					d.Locked = value;
			}
		}

		public Color ForeColor
		{
			get
			{
				Grid.CellData d = m_Grid.Data(m_Row, m_Col, false);
				return d == null ? Color.Empty : d.ForeColor;
			}
			set
			{
				Grid.CellData d = m_Grid.Data(m_Row, m_Col, true);
				if (d != null)
				{
					d.ForeColor = value;
					m_Grid.PushCell(m_Row, m_Col);
				}
			}
		}

		public bool FontBold
		{
			get
			{
				Grid.CellData d = m_Grid.Data(m_Row, m_Col, false);
				return d != null && d.FontBold;
			}
			set
			{
				Grid.CellData d = m_Grid.Data(m_Row, m_Col, true);
				if (d != null)
				{
					d.FontBold = value;
					m_Grid.PushCell(m_Row, m_Col);
				}
			}
		}

		/// <summary>Key of the image last set on the cell, empty when none.</summary>
		public string ImageKey
		{
			get
			{
				Grid.CellData d = m_Grid.Data(m_Row, m_Col, false);
				return d == null ? string.Empty : d.ImageKey;
			}
		}

		public void SetImage(string AKey)
		{
			Grid.CellData d = m_Grid.Data(m_Row, m_Col, true);
			if (d != null)
				d.ImageKey = AKey ?? string.Empty;
		}

		/// <summary>Makes this cell the active cell of the grid.</summary>
		public void SetFocus()
		{
			m_Grid.SetActiveCell(m_Row, m_Col);
		}
	}
}
