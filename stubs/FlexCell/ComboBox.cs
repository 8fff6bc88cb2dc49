// Stand-in for FlexCell.ComboBox of the outside FlexCell grid library: the drop-down list of a
// combo column (Grid.ComboBox(col)) or the one list shared by combo cells (Grid.ComboBox(0)).
// It is a plain WinForms ComboBox that the grid lays over the cell being edited.
using System.Drawing;

namespace FlexCell
{
	public class ComboBox
	{
		private readonly System.Windows.Forms.ComboBox m_Box;
		private readonly int m_Index;
		private int m_DropDownWidth;
		private bool m_Locked;

		internal ComboBox(int AIndex)
		{
			m_Index = AIndex;
			m_Box = new System.Windows.Forms.ComboBox();
			m_Box.Visible = false;
			m_Box.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDown;
		}

		/// <summary>The value Grid.ComboBox takes to return this list: its column, or 0 when shared.</summary>
		internal int Index
		{
			get { return m_Index; }
		}

		internal System.Windows.Forms.ComboBox Box
		{
			get { return m_Box; }
		}

		public System.Windows.Forms.ComboBox.ObjectCollection Items
		{
			get { return m_Box.Items; }
		}

		public int SelectedIndex
		{
			get { return m_Box.SelectedIndex; }
			set { m_Box.SelectedIndex = value; }
		}

		/// <summary>Width of the dropped list; 0 or less means as wide as the cell.</summary>
		public int DropDownWidth
		{
			get { return m_DropDownWidth; }
			set { m_DropDownWidth = value; }
		}

		public Font DropDownFont
		{
			get { return m_Box.Font; }
			set { m_Box.Font = value; }
		}

		/// <summary>When true only list items can be chosen; no text can be typed.</summary>
		public bool Locked
		{
			get { return m_Locked; }
			set
			{
				m_Locked = value;
				m_Box.DropDownStyle = value ? System.Windows.Forms.ComboBoxStyle.DropDownList : System.Windows.Forms.ComboBoxStyle.DropDown;
			}
		}
	}
}
