// Stand-in for FlexCell.Column of the outside FlexCell grid library: a handle on one column of
// a Grid; column 0 is the row-header column.
namespace FlexCell
{
	public class Column
	{
		private readonly Grid m_Grid;
		private readonly int m_Col;

		internal Column(Grid AGrid, int ACol)
		{
			m_Grid = AGrid;
			m_Col = ACol;
		}

		private Grid.LineData Data
		{
			get { return m_Grid.ColData(m_Col); }
		}

		public int Width
		{
			get { return Data == null ? 0 : Data.Width; }
			set
			{
				if (Data != null)
				{
					Data.Width = value;
					m_Grid.ApplyColumn(m_Col);
				}
			}
		}

		public bool Visible
		{
			get { return Data != null && Data.Visible; }
			set
			{
				if (Data != null)
				{
					Data.Visible = value;
					m_Grid.ApplyColumn(m_Col);
				}
			}
		}

		public CellTypeEnum CellType
		{
			get { return Data == null ? CellTypeEnum.TextBox : Data.CellType; }
			set
			{
				if (Data != null && Data.CellType != value)
				{
					Data.CellType = value;
					m_Grid.ReplaceViewColumn(m_Col);
				}
			}
		}

		public bool Locked
		{
			get { return Data != null && Data.Locked; }
			set
			{
				if (Data != null)
					Data.Locked = value;
			}
		}

		/// <summary>Held for the caller; the view's Tab key still visits every column.</summary>
		public bool TabStop
		{
			get { return Data == null || Data.TabStop; }
			set
			{
				if (Data != null)
					Data.TabStop = value;
			}
		}

		public MaskEnum Mask
		{
			get { return Data == null ? MaskEnum.None : Data.Mask; }
			set
			{
				if (Data != null)
					Data.Mask = value;
			}
		}
	}
}
