/*
 * A user control that hosts one UltraTree filling its area and exposes it through ITreeView.
 * RootCount reads the hosted tree's top-level nodes. UltraTreeView hands out the tree or replaces
 * the field that holds it. The interface's Name is forwarded to the control's own Name.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win.UltraWinTree;

namespace welmeTra.Client.ControlLibrary
{
	public class ExTreeView : System.Windows.Forms.UserControl , ITreeView
	{
		private System.ComponentModel.IContainer components;
		private Infragistics.Win.UltraWinTree.UltraTree m_ExTreeView;

		public ExTreeView()
		{
			InitializeComponent();
		}
		public int RootCount 
		{
			get 
			{ 
				// Counts top-level nodes only, not their descendants.
				return m_ExTreeView.Nodes.Count;
			}
		}

		public Infragistics.Win.UltraWinTree.UltraTree UltraTreeView
		{
			get
			{
				return m_ExTreeView;
			}
			// Replaces only the field: the tree added to Controls in InitializeComponent stays on
			// screen, while RootCount and the getter then use the new tree.
			set
			{
				m_ExTreeView = value;
			}
		}

		#region Base Method
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.m_ExTreeView = new Infragistics.Win.UltraWinTree.UltraTree();
			((System.ComponentModel.ISupportInitialize)(this.m_ExTreeView)).BeginInit();
			this.SuspendLayout();
			// 
			// m_ExTreeView
			// 
			this.m_ExTreeView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_ExTreeView.Location = new System.Drawing.Point(0, 0);
			this.m_ExTreeView.Name = "m_ExTreeView";
			this.m_ExTreeView.Size = new System.Drawing.Size(419, 350);
			this.m_ExTreeView.TabIndex = 0;
			// 
			// ExTreeView
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.m_ExTreeView);
			this.Name = "ExTreeView";
			this.Size = new System.Drawing.Size(419, 350);
			((System.ComponentModel.ISupportInitialize)(this.m_ExTreeView)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
		#endregion

		#region ITreeView
		/// <summary>
		/// The explicit implementation routes ITreeView.Name to the control's inherited Name, so
		/// callers holding either type read and write the same value.
		/// </summary>
		string ITreeView.Name
		{
			get 
			{ 
				return this.Name;
			}
			set 
			{ 
				this.Name = value;
			}
		}
		#endregion
	}
}
