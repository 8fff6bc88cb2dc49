// Stand-in for the events of FlexCell.Grid (outside FlexCell grid library): the delegate and
// argument types the callers name, nested in Grid as they name them. Row and Col are grid
// indexes (row 0 the header row, column 0 the row-header column).
using System;
using System.Windows.Forms;

namespace FlexCell
{
	public partial class Grid
	{
		public delegate void CellChangeEventHandler(object Sender, CellChangeEventArgs e);
		public delegate void ComboClickEventHandler(object Sender, ComboClickEventArgs e);
		public delegate void ComboDropDownEventHandler(object Sender, ComboDropDownEventArgs e);
		public delegate void EnterRowEventHandler(object Sender, EnterRowEventArgs e);
		public delegate void LeaveRowEventHandler(object Sender, LeaveRowEventArgs e);
		public delegate void EditRowEventHandler(object Sender, EditRowEventArgs e);
		public delegate void LeaveCellEventHandler(object Sender, LeaveCellEventArgs e);
		public delegate void ButtonClickEventHandler(object Sender, ButtonClickEventArgs e);
		public delegate void HyperLinkClickEventHandler(object Sender, HyperLinkClickEventArgs e);
		public delegate void MaskErrorEventHandler(object Sender, MaskErrorEventArgs e);
		public delegate void KeyDownEventHandler(object Sender, KeyEventArgs e);
		public delegate void KeyUpEventHandler(object Sender, KeyEventArgs e);
		public delegate void ClickEventHandler(object Sender, EventArgs e);
		public delegate void DoubleClickEventHandler(object Sender, EventArgs e);

		/// <summary>A data cell's text changed, by the user or by code.</summary>
		public event CellChangeEventHandler CellChange;
		/// <summary>An item was chosen from a combo list; the cell already holds it.</summary>
		public event ComboClickEventHandler ComboClick;
		/// <summary>A combo list is about to open over cell (Row, Col).</summary>
		public event ComboDropDownEventHandler ComboDropDown;
		public event EnterRowEventHandler EnterRow;
		public event LeaveRowEventHandler LeaveRow;
		/// <summary>The user is about to change a cell of the row.</summary>
		public event EditRowEventHandler EditRow;
		public event LeaveCellEventHandler LeaveCell;
		public event ButtonClickEventHandler ButtonClick;
		public event HyperLinkClickEventHandler HyperLinkClick;
		public event MaskErrorEventHandler MaskError;
		public new event KeyDownEventHandler KeyDown;
		public new event KeyUpEventHandler KeyUp;
		public new event ClickEventHandler Click;
		public new event DoubleClickEventHandler DoubleClick;

		public class CellChangeEventArgs : EventArgs
		{
			public CellChangeEventArgs(int ARow, int ACol)
			{
				Row = ARow;
				Col = ACol;
			}

			public int Row { get; private set; }
			public int Col { get; private set; }
		}

		public class ComboClickEventArgs : EventArgs
		{
			public ComboClickEventArgs(int AIndex)
			{
				Index = AIndex;
			}

			/// <summary>The value Grid.ComboBox takes to return the list clicked.</summary>
			public int Index { get; private set; }
		}

		public class ComboDropDownEventArgs : EventArgs
		{
			public ComboDropDownEventArgs(int ARow, int ACol)
			{
				Row = ARow;
				Col = ACol;
			}

			public int Row { get; private set; }
			public int Col { get; private set; }
		}

		public class EnterRowEventArgs : EventArgs
		{
			public EnterRowEventArgs(int ARow)
			{
				Row = ARow;
			}

			public int Row { get; private set; }
		}

		public class LeaveRowEventArgs : EventArgs
		{
			public LeaveRowEventArgs(int ARow)
			{
				Row = ARow;
			}

			public int Row { get; private set; }
		}

		public class EditRowEventArgs : EventArgs
		{
			public EditRowEventArgs(int ARow)
			{
				Row = ARow;
			}

			public int Row { get; private set; }
		}

		public class LeaveCellEventArgs : EventArgs
		{
			public LeaveCellEventArgs(int ARow, int ACol, int ANewRow, int ANewCol)
			{
				Row = ARow;
				Col = ACol;
				NewRow = ANewRow;
				NewCol = ANewCol;
			}

			public int Row { get; private set; }
			public int Col { get; private set; }
			public int NewRow { get; private set; }
			public int NewCol { get; private set; }
		}

		public class ButtonClickEventArgs : EventArgs
		{
			public ButtonClickEventArgs(int ARow, int ACol)
			{
				Row = ARow;
				Col = ACol;
			}

			public int Row { get; private set; }
			public int Col { get; private set; }
		}

		public class HyperLinkClickEventArgs : EventArgs
		{
			private string m_URL;

			public HyperLinkClickEventArgs(int ARow, int ACol, string AURL)
			{
				Row = ARow;
				Col = ACol;
				m_URL = AURL;
			}

			public int Row { get; private set; }
			public int Col { get; private set; }

			/// <summary>The address opened after the event; empty opens nothing.</summary>
			public string URL
			{
				get { return m_URL; }
				set { m_URL = value ?? string.Empty; }
			}

			/// <summary>Set by a handler that replaced URL.</summary>
			public bool Changed { get; set; }
		}

		public class MaskErrorEventArgs : EventArgs
		{
			public MaskErrorEventArgs(int ARow, int ACol)
			{
				Row = ARow;
				Col = ACol;
			}

			public int Row { get; private set; }
			public int Col { get; private set; }
		}
	}
}
