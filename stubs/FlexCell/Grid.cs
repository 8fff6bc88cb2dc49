// Stand-in for FlexCell.Grid, the grid control of the outside FlexCell library. The grid keeps
// its cells itself (text, tag, type, colours, lock) and shows them in a WinForms DataGridView.
// As the callers index it, row 0 is the header row and column 0 the row-header column, and
// Rows/Cols count them: grid cell (r, c) is view cell (r - 1, c - 1).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace FlexCell
{
	public partial class Grid : UserControl
	{
		internal sealed class CellData
		{
			public string Text = string.Empty;
			public string Tag = string.Empty;
			public Color BackColor = Color.Empty;
			public Color ForeColor = Color.Empty;
			public bool Locked;
			public bool HasType;
			public CellTypeEnum CellType;
			public bool FontBold;
			public string ImageKey = string.Empty;
			public bool HasAlignment;
			public AlignmentEnum Alignment;
			// Top-left cell and last column of the merge holding this cell; -1 when not merged.
			public int MergeRow = -1;
			public int MergeCol = -1;
			public int MergeLastCol = -1;
		}

		internal sealed class LineData
		{
			public bool Visible = true;
			public int Width = 64;
			public CellTypeEnum CellType = CellTypeEnum.TextBox;
			public bool Locked;
			public bool TabStop = true;
			public MaskEnum Mask = MaskEnum.None;
		}

		private readonly DataGridView m_View;
		private readonly List<CellData[]> m_Cells = new List<CellData[]>();
		private readonly List<bool> m_RowVisible = new List<bool>();
		private readonly List<LineData> m_ColData = new List<LineData>();
		private readonly Dictionary<int, ComboBox> m_Combos = new Dictionary<int, ComboBox>();
		private readonly PageSetup m_PageSetup = new PageSetup();
		private readonly Selection m_Selection;
		private int m_Cols;
		private int m_ActiveRow;
		private int m_ActiveCol;
		// Above zero while the grid itself writes into the view, or changes its shape; the view's
		// change and move events are then not the user's.
		private int m_Syncing;
		private ComboBox m_EditCombo;
		private int m_EditRow;
		private int m_EditCol;
		private Font m_DefaultFont;
		private BorderStyleEnum m_BorderStyle = BorderStyleEnum.FixedSingle;
		private ScrollBarsEnum m_ScrollBars = ScrollBarsEnum.Both;
		private SelectionModeEnum m_SelectionMode = SelectionModeEnum.Free;
		private bool m_ExtendLastCol;
		private DataGridViewColumn m_Extended;
		private bool m_Locked;
		private bool m_AutoRedraw = true;

		public Grid()
		{
			m_Selection = new Selection(this);
			m_View = new DataGridView();
			m_View.Dock = DockStyle.Fill;
			m_View.AllowUserToAddRows = false;
			m_View.AllowUserToDeleteRows = false;
			m_View.AllowUserToResizeRows = false;
			m_View.AllowUserToOrderColumns = false;
			m_View.EditMode = DataGridViewEditMode.EditOnKeystrokeOrF2;
			m_View.RowHeadersWidth = 24;
			m_View.EnableHeadersVisualStyles = false;
			m_View.CurrentCellChanged += View_CurrentCellChanged;
			m_View.CellValueChanged += View_CellValueChanged;
			m_View.CellBeginEdit += View_CellBeginEdit;
			m_View.CellClick += View_CellClick;
			m_View.CellContentClick += View_CellContentClick;
			m_View.CellDoubleClick += View_CellDoubleClick;
			m_View.CellPainting += View_CellPainting;
			m_View.EditingControlShowing += View_EditingControlShowing;
			m_View.DataError += View_DataError;
			m_View.Scroll += View_Scroll;
			m_View.KeyDown += View_KeyDown;
			m_View.KeyUp += View_KeyUp;
			m_View.Resize += delegate { UpdateLastCol(); };
			Controls.Add(m_View);

			m_Cells.Add(new CellData[0]);
			m_RowVisible.Add(true);
			Cols = 5;
			Rows = 10;
		}

		#region Shape

		public int Rows
		{
			get { return m_Cells.Count; }
			set
			{
				int count = Math.Max(1, value);
				if (count == m_Cells.Count)
					return;
				CommitCombo(false);
				m_Syncing++;
				try
				{
					if (count < m_Cells.Count)
					{
						m_Cells.RemoveRange(count, m_Cells.Count - count);
						m_RowVisible.RemoveRange(count, m_RowVisible.Count - count);
					}
					else
					{
						while (m_Cells.Count < count)
						{
							m_Cells.Add(new CellData[m_Cols]);
							m_RowVisible.Add(true);
						}
					}
					SyncViewRows();
				}
				finally
				{
					m_Syncing--;
				}
				ResyncActiveCell();
			}
		}

		public int Cols
		{
			get { return m_Cols; }
			set
			{
				int count = Math.Max(1, value);
				if (count == m_Cols)
					return;
				CommitCombo(false);
				m_Syncing++;
				try
				{
					for (int r = 0; r < m_Cells.Count; r++)
					{
						CellData[] line = m_Cells[r];
						Array.Resize(ref line, count);
						m_Cells[r] = line;
					}
					if (count < m_ColData.Count)
						m_ColData.RemoveRange(count, m_ColData.Count - count);
					while (m_ColData.Count < count)
						m_ColData.Add(new LineData());
					int oldCols = m_Cols;
					m_Cols = count;
					while (m_View.Columns.Count > count - 1)
						m_View.Columns.RemoveAt(m_View.Columns.Count - 1);
					for (int c = m_View.Columns.Count + 1; c < count; c++)
						m_View.Columns.Add(NewViewColumn(c));
					SyncViewRows();
					for (int c = Math.Max(1, oldCols); c < count; c++)
						PushColumn(c);
					UpdateLastCol();
				}
				finally
				{
					m_Syncing--;
				}
				ResyncActiveCell();
			}
		}

		private bool Contains(int ARow, int ACol)
		{
			return ARow >= 0 && ARow < m_Cells.Count && ACol >= 0 && ACol < m_Cols;
		}

		internal CellData Data(int ARow, int ACol, bool ACreate)
		{
			if (!Contains(ARow, ACol))
				return ACreate ? new CellData() : null;
			CellData d = m_Cells[ARow][ACol];
			if (d == null && ACreate)
			{
				d = new CellData();
				m_Cells[ARow][ACol] = d;
			}
			return d;
		}

		internal LineData ColData(int ACol)
		{
			return ACol >= 0 && ACol < m_ColData.Count ? m_ColData[ACol] : null;
		}

		/// <summary>The view holds one row per data row, once it has a column to hold them.</summary>
		private void SyncViewRows()
		{
			int want = m_View.Columns.Count > 0 ? m_Cells.Count - 1 : 0;
			int had = m_View.Rows.Count;
			if (want < had)
			{
				for (int i = had - 1; i >= want; i--)
					m_View.Rows.RemoveAt(i);
			}
			else if (want > had)
			{
				m_View.Rows.Add(want - had);
				for (int r = had + 1; r <= want; r++)
					PushRow(r);
			}
		}

		internal void DeleteRows(int AFirst, int ALast)
		{
			AFirst = Math.Max(1, AFirst);
			ALast = Math.Min(m_Cells.Count - 1, ALast);
			if (ALast < AFirst)
				return;
			CommitCombo(false);
			m_Syncing++;
			try
			{
				for (int r = ALast; r >= AFirst; r--)
				{
					m_Cells.RemoveAt(r);
					m_RowVisible.RemoveAt(r);
					if (r - 1 < m_View.Rows.Count)
						m_View.Rows.RemoveAt(r - 1);
				}
			}
			finally
			{
				m_Syncing--;
			}
			ResyncActiveCell();
		}

		internal void ClearCell(int ARow, int ACol)
		{
			if (!Contains(ARow, ACol))
				return;
			string old = GetText(ARow, ACol);
			m_Cells[ARow][ACol] = null;
			PushCell(ARow, ACol);
			if (old.Length > 0)
				OnCellChanged(ARow, ACol);
		}

		#endregion

		#region Cells

		public Cell Cell(int ARow, int ACol)
		{
			return new Cell(this, ARow, ACol);
		}

		public Column Column(int ACol)
		{
			return new Column(this, ACol);
		}

		public Row Row(int ARow)
		{
			return new Row(this, ARow);
		}

		public Range Range(int ARow1, int ACol1, int ARow2, int ACol2)
		{
			return new Range(this, ARow1, ACol1, ARow2, ACol2);
		}

		public Selection Selection
		{
			get { return m_Selection; }
		}

		public PageSetup PageSetup
		{
			get { return m_PageSetup; }
		}

		public Cell ActiveCell
		{
			get { return new Cell(this, m_ActiveRow, m_ActiveCol); }
		}

		/// <summary>
		/// ComboBox(col) is the list of combo column col. ComboBox(0) is the list the active cell
		/// uses: its column's list in a combo column, else the list shared by combo cells.
		/// </summary>
		public ComboBox ComboBox(int AIndex)
		{
			if (AIndex == 0)
				return ComboOf(m_ActiveRow, m_ActiveCol);
			return GetCombo(AIndex);
		}

		private ComboBox GetCombo(int AIndex)
		{
			ComboBox combo;
			if (!m_Combos.TryGetValue(AIndex, out combo))
			{
				combo = new ComboBox(AIndex);
				combo.Box.SelectionChangeCommitted += delegate { CommitCombo(true); };
				combo.Box.Leave += delegate { CommitCombo(false); };
				combo.Box.KeyDown += Combo_KeyDown;
				m_Combos.Add(AIndex, combo);
				Controls.Add(combo.Box);
			}
			return combo;
		}

		private ComboBox ComboOf(int ARow, int ACol)
		{
			CellData d = Data(ARow, ACol, false);
			if (d != null && d.HasType)
				return GetCombo(0);
			LineData line = ColData(ACol);
			if (line != null && line.CellType == CellTypeEnum.ComboBox)
				return GetCombo(ACol);
			return GetCombo(0);
		}

		internal string GetText(int ARow, int ACol)
		{
			CellData d = Data(ARow, ACol, false);
			return d == null ? string.Empty : d.Text;
		}

		/// <summary>Writes a cell; a data cell whose text changes raises CellChange.</summary>
		internal void SetText(int ARow, int ACol, string AValue)
		{
			if (!Contains(ARow, ACol))
				return;
			AValue = AValue ?? string.Empty;
			CellData d = Data(ARow, ACol, true);
			if (d.Text == AValue)
				return;
			d.Text = AValue;
			PushCell(ARow, ACol);
			OnCellChanged(ARow, ACol);
		}

		private void OnCellChanged(int ARow, int ACol)
		{
			if (ARow >= 1 && ACol >= 1 && CellChange != null)
				CellChange(this, new CellChangeEventArgs(ARow, ACol));
		}

		internal CellTypeEnum CellTypeOf(int ARow, int ACol)
		{
			CellData d = Data(ARow, ACol, false);
			if (d != null && d.HasType)
				return d.CellType;
			LineData line = ColData(ACol);
			return line == null ? CellTypeEnum.TextBox : line.CellType;
		}

		private bool IsLocked(int ARow, int ACol)
		{
			CellData d = Data(ARow, ACol, false);
			LineData line = ColData(ACol);
			return m_Locked || (line != null && line.Locked) || (d != null && d.Locked);
		}

		private static bool IsCheckType(CellTypeEnum AType)
		{
			return AType == CellTypeEnum.CheckBox || AType == CellTypeEnum.CheckBoxTextDisplay;
		}

		/// <summary>A check box shows ticked for "1" or "true" in any case.</summary>
		private static bool IsTicked(string AText)
		{
			bool value;
			return AText == "1" || (bool.TryParse(AText, out value) && value);
		}

		internal bool RowVisible(int ARow)
		{
			return ARow >= 0 && ARow < m_RowVisible.Count && m_RowVisible[ARow];
		}

		internal void SetRowVisible(int ARow, bool AValue)
		{
			if (ARow < 0 || ARow >= m_RowVisible.Count)
				return;
			m_RowVisible[ARow] = AValue;
			if (ARow == 0)
				m_View.ColumnHeadersVisible = AValue;
			else if (ARow - 1 < m_View.Rows.Count)
			{
				if (!AValue && m_View.CurrentCell != null && m_View.CurrentCell.RowIndex == ARow - 1)
				{
					m_Syncing++;
					try
					{
						m_View.CurrentCell = null;
					}
					finally
					{
						m_Syncing--;
					}
				}
				m_View.Rows[ARow - 1].Visible = AValue;
			}
		}

		internal void SetActiveCell(int ARow, int ACol)
		{
			if (!Contains(ARow, ACol) || ARow == 0)
				return;
			CommitCombo(false);
			int viewCol = ACol - 1;
			if (viewCol < 0 || !m_View.Columns[viewCol].Visible)
			{
				viewCol = -1;
				foreach (DataGridViewColumn col in m_View.Columns)
				{
					if (col.Visible)
					{
						viewCol = col.Index;
						break;
					}
				}
			}
			if (viewCol >= 0 && ARow - 1 < m_View.Rows.Count && m_View.Rows[ARow - 1].Visible)
				m_View.CurrentCell = m_View.Rows[ARow - 1].Cells[viewCol];
			else
				MoveActive(ARow, ACol);
		}

		/// <summary>After a change of shape, the active cell follows the view without events.</summary>
		private void ResyncActiveCell()
		{
			DataGridViewCell cur = m_View.CurrentCell;
			if (cur != null)
			{
				m_ActiveRow = cur.RowIndex + 1;
				m_ActiveCol = cur.ColumnIndex + 1;
			}
			else
			{
				m_ActiveRow = Math.Min(Math.Max(m_ActiveRow, 1), m_Cells.Count - 1);
				m_ActiveCol = Math.Min(Math.Max(m_ActiveCol, 1), m_Cols - 1);
			}
		}

		internal void SelectedRows(out int AFirst, out int ALast)
		{
			AFirst = int.MaxValue;
			ALast = -1;
			foreach (DataGridViewCell cell in m_View.SelectedCells)
			{
				AFirst = Math.Min(AFirst, cell.RowIndex + 1);
				ALast = Math.Max(ALast, cell.RowIndex + 1);
			}
			if (ALast < 0)
			{
				AFirst = m_ActiveRow;
				ALast = m_ActiveRow;
			}
		}

		/// <summary>Ends any edit in progress and keeps what was typed or chosen.</summary>
		public void EndCurrentEdit()
		{
			CommitCombo(false);
			if (m_View.IsCurrentCellInEditMode)
				m_View.EndEdit();
		}

		public void AboutBox()
		{
			// This shows a fixed message about the stub, not the library's own about box.
			MessageBox.Show(this, "FlexCell.Grid stand-in (Stubs.dll) over a WinForms DataGridView.", "About");
		}

		#endregion

		#region View

		private DataGridViewColumn NewViewColumn(int ACol)
		{
			LineData line = m_ColData[ACol];
			DataGridViewColumn col;
			if (IsCheckType(line.CellType))
				col = new DataGridViewCheckBoxColumn();
			else if (line.CellType == CellTypeEnum.Button)
				col = new DataGridViewButtonColumn();
			else
				col = new DataGridViewTextBoxColumn();
			col.SortMode = DataGridViewColumnSortMode.NotSortable;
			col.HeaderText = GetText(0, ACol);
			col.MinimumWidth = 2;
			col.Width = Math.Max(2, line.Width);
			col.Visible = line.Visible && line.Width > 0;
			return col;
		}

		/// <summary>A column whose cell type changes gets a view column of the matching kind.</summary>
		internal void ReplaceViewColumn(int ACol)
		{
			if (ACol < 1 || ACol >= m_Cols)
				return;
			CommitCombo(false);
			m_Syncing++;
			try
			{
				m_View.Columns.RemoveAt(ACol - 1);
				m_View.Columns.Insert(ACol - 1, NewViewColumn(ACol));
				SyncViewRows();
				PushColumn(ACol);
				UpdateLastCol();
			}
			finally
			{
				m_Syncing--;
			}
			ResyncActiveCell();
		}

		internal void ApplyColumn(int ACol)
		{
			LineData line = ColData(ACol);
			if (line == null)
				return;
			if (ACol == 0)
			{
				m_View.RowHeadersVisible = line.Visible && line.Width > 0;
				m_View.RowHeadersWidth = Math.Max(4, line.Width);
				return;
			}
			m_Syncing++;
			try
			{
				DataGridViewColumn col = m_View.Columns[ACol - 1];
				bool visible = line.Visible && line.Width > 0;
				if (!visible && m_View.CurrentCell != null && m_View.CurrentCell.ColumnIndex == col.Index)
					m_View.CurrentCell = null;
				col.Width = Math.Max(2, line.Width);
				col.Visible = visible;
				UpdateLastCol();
			}
			finally
			{
				m_Syncing--;
			}
			ResyncActiveCell();
		}

		/// <summary>With ExtendLastCol the last visible column is widened to the view's right edge.</summary>
		private DataGridViewColumn LastVisibleColumn()
		{
			for (int i = m_View.Columns.Count - 1; i >= 0; i--)
				if (m_View.Columns[i].Visible)
					return m_View.Columns[i];
			return null;
		}

		private void UpdateLastCol()
		{
			DataGridViewColumn last = LastVisibleColumn();
			if (m_Extended != null && m_Extended != last && m_View.Columns.Contains(m_Extended))
				m_Extended.Width = Math.Max(2, m_ColData[m_Extended.Index + 1].Width);
			m_Extended = last;
			if (last == null)
				return;
			int width = Math.Max(2, m_ColData[last.Index + 1].Width);
			if (m_ExtendLastCol)
			{
				int room = m_View.ClientSize.Width - SystemInformation.VerticalScrollBarWidth - 2;
				if (m_View.RowHeadersVisible)
					room -= m_View.RowHeadersWidth;
				foreach (DataGridViewColumn col in m_View.Columns)
					if (col.Visible && col != last)
						room -= col.Width;
				width = Math.Max(width, room);
			}
			if (last.Width != width)
				last.Width = width;
		}

		private void PushRow(int ARow)
		{
			for (int c = 0; c < m_Cols; c++)
				PushCell(ARow, c);
			if (ARow >= 1 && ARow - 1 < m_View.Rows.Count && !m_RowVisible[ARow])
				m_View.Rows[ARow - 1].Visible = false;
		}

		private void PushColumn(int ACol)
		{
			for (int r = 0; r < m_Cells.Count; r++)
				PushCell(r, ACol);
		}

		/// <summary>Shows one grid cell in the view: header text, or value and style.</summary>
		internal void PushCell(int ARow, int ACol)
		{
			if (!Contains(ARow, ACol))
				return;
			string text = GetText(ARow, ACol);
			m_Syncing++;
			try
			{
				if (ARow == 0 && ACol == 0)
					m_View.TopLeftHeaderCell.Value = text;
				else if (ARow == 0)
				{
					if (ACol - 1 < m_View.Columns.Count)
						m_View.Columns[ACol - 1].HeaderText = text;
				}
				else if (ARow - 1 < m_View.Rows.Count)
				{
					if (ACol == 0)
						m_View.Rows[ARow - 1].HeaderCell.Value = text;
					else
					{
						DataGridViewCell cell = m_View.Rows[ARow - 1].Cells[ACol - 1];
						if (cell is DataGridViewCheckBoxCell)
							cell.Value = IsTicked(text);
						else
							cell.Value = text;
						CellData d = m_Cells[ARow][ACol];
						if (d != null)
							ApplyStyle(cell.Style, d, CellTypeOf(ARow, ACol));
					}
				}
			}
			finally
			{
				m_Syncing--;
			}
		}

		private void ApplyStyle(DataGridViewCellStyle AStyle, CellData AData, CellTypeEnum AType)
		{
			AStyle.BackColor = AData.BackColor;
			AStyle.ForeColor = AData.ForeColor;
			if (AData.HasAlignment)
				AStyle.Alignment = AData.Alignment == AlignmentEnum.Center ? DataGridViewContentAlignment.MiddleCenter : DataGridViewContentAlignment.TopCenter;
			FontStyle style = FontStyle.Regular;
			if (AData.FontBold)
				style |= FontStyle.Bold;
			if (AType == CellTypeEnum.HyperLink)
				style |= FontStyle.Underline;
			if (style != FontStyle.Regular)
			{
				Font baseFont = m_View.DefaultCellStyle.Font ?? Font;
				AStyle.Font = new Font(baseFont, style);
			}
			else
				AStyle.Font = null;
		}

		internal void InvalidateView()
		{
			m_View.Invalidate();
		}

		/// <summary>A merged block shows the text of its top-left cell across its columns.</summary>
		private void View_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
		{
			if (e.RowIndex < 0 || e.ColumnIndex < 0)
				return;
			CellData d = Data(e.RowIndex + 1, e.ColumnIndex + 1, false);
			if (d == null || d.MergeCol < 0)
				return;
			// Grid column c is view column c - 1; the merged text starts at the first merged
			// column and runs to the last.
			int first = Math.Max(1, d.MergeCol);
			int left = e.CellBounds.Left;
			for (int c = first; c <= e.ColumnIndex; c++)
				if (m_View.Columns[c - 1].Visible)
					left -= m_View.Columns[c - 1].Width;
			int width = 0;
			for (int c = first; c <= d.MergeLastCol && c - 1 < m_View.Columns.Count; c++)
				if (m_View.Columns[c - 1].Visible)
					width += m_View.Columns[c - 1].Width;
			e.PaintBackground(e.ClipBounds, (e.State & DataGridViewElementStates.Selected) != 0);
			if (e.RowIndex + 1 == d.MergeRow)
			{
				CellData anchor = Data(d.MergeRow, d.MergeCol, false);
				Rectangle rect = new Rectangle(left, e.CellBounds.Top, width, e.CellBounds.Height);
				Font font = e.CellStyle.Font;
				if (anchor != null && anchor.FontBold)
					font = new Font(font, FontStyle.Bold);
				Color fore = (e.State & DataGridViewElementStates.Selected) != 0 ? e.CellStyle.SelectionForeColor : e.CellStyle.ForeColor;
				Region clip = e.Graphics.Clip;
				e.Graphics.SetClip(e.CellBounds);
				TextRenderer.DrawText(e.Graphics, anchor == null ? string.Empty : anchor.Text, font, rect, fore, TextFormatFlags.VerticalCenter | TextFormatFlags.Left);
				e.Graphics.Clip = clip;
			}
			e.Handled = true;
		}

		#endregion

		#region User actions

		/// <summary>The view's current cell moved: LeaveCell, LeaveRow, then EnterRow.</summary>
		private void View_CurrentCellChanged(object sender, EventArgs e)
		{
			DataGridViewCell cur = m_View.CurrentCell;
			if (m_Syncing > 0 || cur == null)
				return;
			CommitCombo(false);
			MoveActive(cur.RowIndex + 1, cur.ColumnIndex + 1);
		}

		private void MoveActive(int ARow, int ACol)
		{
			int oldRow = m_ActiveRow;
			int oldCol = m_ActiveCol;
			if (ARow == oldRow && ACol == oldCol)
				return;
			bool oldValid = oldRow >= 1 && oldRow < m_Cells.Count;
			if (oldValid && LeaveCell != null)
				LeaveCell(this, new LeaveCellEventArgs(oldRow, oldCol, ARow, ACol));
			if (oldValid && ARow != oldRow && LeaveRow != null)
				LeaveRow(this, new LeaveRowEventArgs(oldRow));
			m_ActiveRow = ARow;
			m_ActiveCol = ACol;
			if (ARow != oldRow && EnterRow != null)
				EnterRow(this, new EnterRowEventArgs(ARow));
		}

		/// <summary>Text the user typed: EditRow, then the cell takes it.</summary>
		private void View_CellValueChanged(object sender, DataGridViewCellEventArgs e)
		{
			if (m_Syncing > 0 || e.RowIndex < 0 || e.ColumnIndex < 0)
				return;
			int row = e.RowIndex + 1;
			int col = e.ColumnIndex + 1;
			object value = m_View.Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
			string text = value == null ? string.Empty : value.ToString();
			if (text == GetText(row, col))
				return;
			if (EditRow != null)
				EditRow(this, new EditRowEventArgs(row));
			SetText(row, col, text);
		}

		/// <summary>A click or Space on a check box cell flips it: EditRow, then the cell takes it.</summary>
		private void ToggleCheck(int ARow, int ACol)
		{
			if (IsLocked(ARow, ACol) || !IsCheckType(CellTypeOf(ARow, ACol)))
				return;
			string text = (!IsTicked(GetText(ARow, ACol))).ToString();
			if (EditRow != null)
				EditRow(this, new EditRowEventArgs(ARow));
			SetText(ARow, ACol, text);
		}

		private void View_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
		{
			int row = e.RowIndex + 1;
			int col = e.ColumnIndex + 1;
			if (IsLocked(row, col))
			{
				e.Cancel = true;
				return;
			}
			CellTypeEnum type = CellTypeOf(row, col);
			if (type != CellTypeEnum.TextBox && type != CellTypeEnum.Calendar)
			{
				e.Cancel = true;
				if (type == CellTypeEnum.ComboBox)
					ShowCombo(row, col);
			}
		}

		private void View_CellClick(object sender, DataGridViewCellEventArgs e)
		{
			if (e.RowIndex >= 0 && e.ColumnIndex >= 0)
			{
				int row = e.RowIndex + 1;
				int col = e.ColumnIndex + 1;
				CellTypeEnum type = CellTypeOf(row, col);
				if (type == CellTypeEnum.ComboBox && !IsLocked(row, col))
					ShowCombo(row, col);
				else if (type == CellTypeEnum.HyperLink)
					OpenHyperLink(row, col);
			}
			if (Click != null)
				Click(this, EventArgs.Empty);
		}

		private void View_CellContentClick(object sender, DataGridViewCellEventArgs e)
		{
			if (e.RowIndex < 0 || e.ColumnIndex < 0)
				return;
			int row = e.RowIndex + 1;
			int col = e.ColumnIndex + 1;
			if (CellTypeOf(row, col) == CellTypeEnum.Button && !IsLocked(row, col) && ButtonClick != null)
				ButtonClick(this, new ButtonClickEventArgs(row, col));
			else
				ToggleCheck(row, col);
		}

		private void View_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
		{
			if (e.RowIndex >= 0 && e.ColumnIndex >= 0 && CellTypeOf(e.RowIndex + 1, e.ColumnIndex + 1) == CellTypeEnum.TextBox)
				m_View.BeginEdit(true);
			if (DoubleClick != null)
				DoubleClick(this, EventArgs.Empty);
		}

		/// <summary>The link is the cell text unless a HyperLinkClick handler changes it.</summary>
		private void OpenHyperLink(int ARow, int ACol)
		{
			HyperLinkClickEventArgs args = new HyperLinkClickEventArgs(ARow, ACol, GetText(ARow, ACol));
			if (HyperLinkClick != null)
				HyperLinkClick(this, args);
			if (!string.IsNullOrEmpty(args.URL))
			{
				try
				{
					System.Diagnostics.Process.Start(args.URL);
				}
				catch (Exception ex)
				{
					MessageBox.Show(this, ex.Message, args.URL);
				}
			}
		}

		/// <summary>A number column takes only digits, sign and point; other keys raise MaskError.</summary>
		private void View_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
		{
			e.Control.KeyPress -= Editor_KeyPress;
			e.Control.KeyPress += Editor_KeyPress;
		}

		private void Editor_KeyPress(object sender, KeyPressEventArgs e)
		{
			DataGridViewCell cur = m_View.CurrentCell;
			if (cur == null)
				return;
			LineData line = ColData(cur.ColumnIndex + 1);
			if (line == null || line.Mask != MaskEnum.Number)
				return;
			char ch = e.KeyChar;
			if (char.IsControl(ch) || char.IsDigit(ch) || ch == '.' || ch == '-')
				return;
			e.Handled = true;
			if (MaskError != null)
				MaskError(this, new MaskErrorEventArgs(cur.RowIndex + 1, cur.ColumnIndex + 1));
		}

		private void View_DataError(object sender, DataGridViewDataErrorEventArgs e)
		{
			e.ThrowException = false;
		}

		private void View_Scroll(object sender, ScrollEventArgs e)
		{
			CommitCombo(false);
		}

		private void View_KeyDown(object sender, KeyEventArgs e)
		{
			if (KeyDown != null)
				KeyDown(this, e);
			DataGridViewCell cur = m_View.CurrentCell;
			if (!e.Handled && e.KeyCode == Keys.Space && cur != null)
			{
				ToggleCheck(cur.RowIndex + 1, cur.ColumnIndex + 1);
				e.Handled = true;
			}
		}

		private void View_KeyUp(object sender, KeyEventArgs e)
		{
			if (KeyUp != null)
				KeyUp(this, e);
		}

		/// <summary>
		/// Opens the list over a combo cell. The shared list is emptied first; ComboDropDown lets
		/// the caller fill it and pick the item shown.
		/// </summary>
		private void ShowCombo(int ARow, int ACol)
		{
			if (m_EditCombo != null)
			{
				if (m_EditRow == ARow && m_EditCol == ACol)
					return;
				CommitCombo(false);
			}
			if (ARow - 1 >= m_View.Rows.Count || ACol - 1 >= m_View.Columns.Count)
				return;
			ComboBox combo = ComboOf(ARow, ACol);
			if (combo.Index == 0)
				combo.Items.Clear();
			combo.Box.SelectedIndex = combo.Items.IndexOf(GetText(ARow, ACol));
			if (ComboDropDown != null)
				ComboDropDown(this, new ComboDropDownEventArgs(ARow, ACol));
			Rectangle rect = m_View.GetCellDisplayRectangle(ACol - 1, ARow - 1, false);
			if (rect.Width <= 0 || rect.Height <= 0)
				return;
			System.Windows.Forms.ComboBox box = combo.Box;
			if (!combo.Locked && box.SelectedIndex < 0)
				box.Text = GetText(ARow, ACol);
			box.Font = combo.DropDownFont ?? m_View.DefaultCellStyle.Font ?? Font;
			box.SetBounds(m_View.Left + rect.Left, m_View.Top + rect.Top, rect.Width, rect.Height);
			box.DropDownWidth = Math.Max(rect.Width, combo.DropDownWidth);
			m_EditCombo = combo;
			m_EditRow = ARow;
			m_EditCol = ACol;
			box.Visible = true;
			box.BringToFront();
			box.Focus();
			box.DroppedDown = true;
		}

		/// <summary>
		/// Closes the open list. The chosen text, or the typed text of an unlocked list, goes into
		/// the cell (EditRow, then CellChange); a choice from the list then raises ComboClick.
		/// </summary>
		private void CommitCombo(bool APicked)
		{
			ComboBox combo = m_EditCombo;
			if (combo == null)
				return;
			m_EditCombo = null;
			int row = m_EditRow;
			int col = m_EditCol;
			string text = combo.Box.Text;
			combo.Box.Visible = false;
			if ((APicked || !combo.Locked) && text != GetText(row, col))
			{
				if (EditRow != null)
					EditRow(this, new EditRowEventArgs(row));
				SetText(row, col, text);
			}
			if (APicked && ComboClick != null)
				ComboClick(this, new ComboClickEventArgs(combo.Index));
			if (m_View.CanFocus)
				m_View.Focus();
		}

		private void Combo_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Escape && m_EditCombo != null)
			{
				m_EditCombo.Box.Visible = false;
				m_EditCombo = null;
				m_View.Focus();
				e.Handled = true;
			}
			else if (e.KeyCode == Keys.Enter)
			{
				CommitCombo(m_EditCombo != null && m_EditCombo.Box.SelectedIndex >= 0);
				e.Handled = true;
			}
		}

		#endregion

		#region Look

		/// <summary>While false the caller is filling many cells; Refresh repaints after.</summary>
		public bool AutoRedraw
		{
			get { return m_AutoRedraw; }
			// This stub only stores the flag and nothing reads it, so the view keeps repainting
			// while it is false, unlike FlexCell, which holds off painting until AutoRedraw is set
			// back to true.
			set { m_AutoRedraw = value; }
		}

		public new Font DefaultFont
		{
			get { return m_DefaultFont ?? Font; }
			set
			{
				m_DefaultFont = value;
				m_View.DefaultCellStyle.Font = value;
				m_View.ColumnHeadersDefaultCellStyle.Font = value;
				m_View.RowHeadersDefaultCellStyle.Font = value;
			}
		}

		public new BorderStyleEnum BorderStyle
		{
			get { return m_BorderStyle; }
			set
			{
				m_BorderStyle = value;
				// The four 3D styles all become one Fixed3D border, and FixedSingle, Single and
				// FlatSingle all become one single-line border, so styles that FlexCell draws
				// differently look alike in this stub.
				switch (value)
				{
					case BorderStyleEnum.Inset3D:
					case BorderStyleEnum.Style3D:
					case BorderStyleEnum.Light3D:
					case BorderStyleEnum.Grey3D:
						m_View.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
						break;
					default:
						m_View.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
						break;
				}
			}
		}

		public ScrollBarsEnum ScrollBars
		{
			get { return m_ScrollBars; }
			set
			{
				m_ScrollBars = value;
				m_View.ScrollBars = value == ScrollBarsEnum.Vertical ? System.Windows.Forms.ScrollBars.Vertical : System.Windows.Forms.ScrollBars.Both;
			}
		}

		public SelectionModeEnum SelectionMode
		{
			get { return m_SelectionMode; }
			set
			{
				m_SelectionMode = value;
				m_View.SelectionMode = value == SelectionModeEnum.ByRow ? DataGridViewSelectionMode.FullRowSelect : DataGridViewSelectionMode.CellSelect;
			}
		}

		/// <summary>The last visible column takes the width left over.</summary>
		public bool ExtendLastCol
		{
			get { return m_ExtendLastCol; }
			set
			{
				m_ExtendLastCol = value;
				UpdateLastCol();
			}
		}

		/// <summary>When true no cell of the grid can be edited.</summary>
		public bool Locked
		{
			get { return m_Locked; }
			set { m_Locked = value; }
		}

		/// <summary>
		/// In this stub these properties only hold their values. Nothing here reads
		/// DisplayRowArrow, DisplayFocusRect, ReadonlyFocusRect, LockButton, CheckedImage,
		/// UncheckedImage, CellBorderColorFixed or BackColorFixedSel, so setting them does not
		/// change how the view looks or acts, as it does in FlexCell.
		/// </summary>
		public bool DisplayRowArrow { get; set; }
		public bool DisplayFocusRect { get; set; }
		public FocusRectEnum ReadonlyFocusRect { get; set; }
		public bool LockButton { get; set; }
		public Image CheckedImage { get; set; }
		public Image UncheckedImage { get; set; }
		public Color CellBorderColorFixed { get; set; }
		public Color BackColorFixedSel { get; set; }

		public Color BackColorBkg
		{
			get { return m_View.BackgroundColor; }
			set { m_View.BackgroundColor = value; }
		}

		/// <summary>Back colour of odd data rows; BackColor2 is that of even rows.</summary>
		public Color BackColor1
		{
			get { return m_View.RowsDefaultCellStyle.BackColor; }
			set { m_View.RowsDefaultCellStyle.BackColor = value; }
		}

		public Color BackColor2
		{
			get { return m_View.AlternatingRowsDefaultCellStyle.BackColor; }
			set { m_View.AlternatingRowsDefaultCellStyle.BackColor = value; }
		}

		public Color BackColorFixed
		{
			get { return m_View.ColumnHeadersDefaultCellStyle.BackColor; }
			set
			{
				m_View.ColumnHeadersDefaultCellStyle.BackColor = value;
				m_View.RowHeadersDefaultCellStyle.BackColor = value;
			}
		}

		public Color GridColor
		{
			get { return m_View.GridColor; }
			set { m_View.GridColor = value; }
		}

		#endregion
	}
}
