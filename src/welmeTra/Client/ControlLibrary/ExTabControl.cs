/*
 * Pairs an Infragistics tab strip with a panel and keeps a private map from tab position to IView.
 * AddView creates a tab, registers the view under that tab's index and selects it. Views are told
 * apart by window handle, so one view gets only one tab. SelectIndox moves a view's work-area
 * panel into m_MainWorkArea. CloseView removes a tab and renumbers the map so that keys keep
 * matching tab positions.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win.UltraWinTabControl;
using Infragistics.Win.UltraWinTabbedMdi;


namespace welmeTra.Client.ControlLibrary
{
	public class ExTabControl : System.Windows.Forms.UserControl
	{
		private System.ComponentModel.IContainer components;
		private Infragistics.Win.UltraWinTabControl.UltraTabStripControl m_TabStripControl;
		private Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage m_ExTabCtrl;
		protected System.Windows.Forms.Panel m_MainWorkArea;
		/// <summary>
		/// Keys are tab positions, so this map must change in step with every change to
		/// m_TabStripControl.Tabs.
		/// </summary>
		private CViewManager m_ViewManager;

		#region Base Method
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
			this.m_TabStripControl = new Infragistics.Win.UltraWinTabControl.UltraTabStripControl();
			this.m_ExTabCtrl = new Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage();
			this.m_MainWorkArea = new System.Windows.Forms.Panel();
			((System.ComponentModel.ISupportInitialize)(this.m_TabStripControl)).BeginInit();
			this.m_TabStripControl.SuspendLayout();
			this.SuspendLayout();
			// 
			// m_TabStripControl
			// 
			this.m_TabStripControl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.m_TabStripControl.Controls.Add(this.m_ExTabCtrl);
			this.m_TabStripControl.Location = new System.Drawing.Point(3, 3);
			this.m_TabStripControl.Name = "m_TabStripControl";
			this.m_TabStripControl.SharedControlsPage = this.m_ExTabCtrl;
			this.m_TabStripControl.Size = new System.Drawing.Size(507, 26);
			this.m_TabStripControl.TabIndex = 0;
			// 
			// m_ExTabCtrl
			// 
			this.m_ExTabCtrl.Location = new System.Drawing.Point(1, 20);
			this.m_ExTabCtrl.Name = "m_ExTabCtrl";
			this.m_ExTabCtrl.Size = new System.Drawing.Size(503, 3);
			// 
			// m_MainWorkArea
			// 
			this.m_MainWorkArea.Location = new System.Drawing.Point(4, 30);
			this.m_MainWorkArea.Name = "m_MainWorkArea";
			this.m_MainWorkArea.Size = new System.Drawing.Size(503, 334);
			this.m_MainWorkArea.TabIndex = 2;
			// 
			// ExTabControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.m_MainWorkArea);
			this.Controls.Add(this.m_TabStripControl);
			this.Name = "ExTabControl";
			this.Size = new System.Drawing.Size(510, 369);
			((System.ComponentModel.ISupportInitialize)(this.m_TabStripControl)).EndInit();
			this.m_TabStripControl.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		#endregion
		#region Interface
		public ExTabControl()
		{
			InitializeComponent();
			m_ViewManager = new CViewManager();
		}

		/// <summary>
		/// Adds the view only; a view that is already registered is left as it is.
		/// </summary>
		public void SelectView(IView AView)
		{
			AddView(AView);
		}

		// 改变视图
		private void SelectIndox(int AIndex)
		{
			// Out-of-range indexes, such as -1 or Tabs.Count, do nothing.
			if ( AIndex >= 0 && AIndex < m_TabStripControl.Tabs.Count )
			{
				IView AView = m_ViewManager.FindView(AIndex);
				if ( AView != null )
				{
					Panel AWorkArea = AView.GetWorkArea();
					if ( AWorkArea != null )
						AWorkArea.Parent = m_MainWorkArea;
				}
			}
		}

		// 添加显示视图
		public void AddView(IView AView)
		{
			// A null view, or one whose Handle is already registered, adds no tab.
			if ( AView != null && !m_ViewManager.Contains(AView) )
			{
				Infragistics.Win.UltraWinTabControl.UltraTab lTab = m_TabStripControl.Tabs.Add();
				// Tabs.Add appends, so the new index is the old count: with tabs 0 and 1 present,
				// the new tab gets 2, which is free because RemoveAt keeps the keys contiguous.
				m_ViewManager.RegisterView(lTab.Index , AView);
				m_TabStripControl.SelectedTab = lTab;
			}
		}

		// 关闭视图
		private void CloseView(int AIndex)
		{
			if ( AIndex >= 0 && AIndex < m_TabStripControl.Tabs.Count )
			{
				// 不处理视图，直接关闭，完全由视图自己维护
				m_TabStripControl.Tabs.RemoveAt(AIndex);
				// The manager renumbers its keys the same way RemoveAt shifts every later tab
				// down by one index.
				m_ViewManager.RemoveAt(AIndex);
			}
		}
		#endregion

		#region CViewManager
		private class CViewManager
		{
			/// <summary>
			/// Maps tab index (int) to IView.
			/// </summary>
			private Hashtable m_List;
			public CViewManager()
			{
				m_List = new Hashtable();
			}

			public void RegisterView(int AIndex , IView AView)
			{
				// If an index is already registered, the first view stays and the new one is
				// dropped.
				if ( !m_List.Contains(AIndex) )
					m_List.Add(AIndex , AView);
			}

			/// <summary>
			/// Returns null when no view is registered at the index.
			/// </summary>
			public IView	FindView(int AIndex)
			{
				IView AView = null;
				if ( m_List.Contains(AIndex) )
					AView = (IView)m_List[AIndex];
				
				return AView;
			}

			/// <summary>
			/// Matches by Handle and returns 0 for a null or unregistered view, which is the same
			/// result as for the view at tab 0.
			/// </summary>
			public int IndexOf(IView AView)
			{
				int nIndex = 0;
				if ( AView != null )
				{
					foreach ( int key in m_List.Keys )
					{
						IView AValueView = (IView)m_List[key];
						if ( AValueView != null && AValueView.Handle == AView.Handle )
						{
							nIndex = key;
							break;
						}
					}
				}
				return nIndex;
			}

			public void RemoveAt(int AIndex)
			{
				if ( m_List.Contains(AIndex) )
					m_List.Remove(AIndex);
				// A new table is built because the keys can't be changed while iterating them.
				// Example: keys {0,1,2} with index 1 removed become {0,1}, with the old key 2 now
				// at 1.
				Hashtable lShifted = new Hashtable();
				foreach ( int key in m_List.Keys )
					lShifted.Add( key > AIndex ? key - 1 : key , m_List[key] );
				m_List = lShifted;
			}

			/// <summary>
			/// Linear scan that compares window handles, not references.
			/// </summary>
			public bool Contains(IView AView)
			{
				bool bContain = false;
				if ( AView != null )
				{
					foreach ( IView AValueView in m_List.Values )
					{
						if ( AValueView != null && AValueView.Handle == AView.Handle )
						{
							bContain = true;
							break;
						}
					}
				}
				return bContain;
			}
		}
		#endregion
	}
}
