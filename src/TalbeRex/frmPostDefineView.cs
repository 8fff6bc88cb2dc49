/*
 * Shows the post definitions of one organ in a FlexCell grid and lets the user add, edit, delete,
 * save or discard them. The constructor lays out the grid, and InitView must then set the organ
 * and fill it. Row 0 is the header and each later row holds one post. Hidden column 2 keeps the
 * post's RID, which GetPostDefine uses to find the post object again. Code that rewrites the grid
 * brackets its work with m_PostControl, so the CellChange handler pushes only user edits into the
 * post objects. Saving and discarding are handed to the organ object.
 */
using System;
using System.Windows.Forms;
using Albelia.Common;
using Albelia.Common.Client.View;
using quaveTia.Common;
using quaveTia.Common.Client;
using FlexCell;

namespace TalbeRex
{
	public partial class frmPostDefineView : CBaseView
	{	
		private COrganMangerPlatform m_OrganManagerPlatform;
		protected COrganMangerPlatform OrganManagerPlatform
		{
			get{ return m_OrganManagerPlatform; }
		}
		private COrganDefine m_OrganDefine;
		public COrganDefine OrganDefine 
		{
  			get{ return m_OrganDefine; }
		}
		private CPostDefineList m_PostList;
		private bool m_IsLoadedPost = false;
		/// <summary>
		/// Update flag read by the CellChange handler. Each grid rewrite begins it inside try and
		/// ends it in finally, so an exception does not leave later user edits ignored.
		/// </summary>
		private CUpdateControl m_PostControl = new CUpdateControl();
		
		public  frmPostDefineView(COrganMangerPlatform AOrganManagerPlatform)
		{
			m_OrganManagerPlatform = AOrganManagerPlatform;
			InitializeComponent();
			InitPostDefineGridView();
		}
		
		public void InitView(COrganDefine AOrganDefine)
		{
			m_OrganDefine = AOrganDefine;
			LoadPostDefine();
		}
		
		/// <summary>
		/// Column layout: 1 is the serial number, 2 the RID, 3 the organ code, 4 the post code, 5
		/// the name and 6 the remark. Only 1, 5 and 6 are visible, and column 0 is only given a
		/// width.
		/// </summary>
		private void InitPostDefineGridView()
		{
			try 
			{
				m_PostControl.BeginUpdate();
				CAppHelper.SetGridColor(m_dgvPostDefine);
				m_dgvPostDefine.Rows = 1;
				m_dgvPostDefine.Cols = 7;
				
				m_dgvPostDefine.Cell(0, 2).Text = CBaseOrganDefine.RID;
				m_dgvPostDefine.Cell(0, 1).Text = CCommonOperation.LanguageConvert("序号");
				m_dgvPostDefine.Cell(0, 3).Text = CBaseOrganDefine.OrganCode;
				m_dgvPostDefine.Cell(0, 4).Text = TPostDefine.PostCode;
				m_dgvPostDefine.Cell(0, 5).Text = CCommonOperation.LanguageConvert("名称");
				m_dgvPostDefine.Cell(0, 6).Text = CCommonOperation.LanguageConvert("备注");
				
				m_dgvPostDefine.Column(2).Visible = false;
				m_dgvPostDefine.Column(1).Visible = true;
				m_dgvPostDefine.Column(3).Visible = false;
				m_dgvPostDefine.Column(4).Visible = false;
				m_dgvPostDefine.Column(5).Visible = true;
				m_dgvPostDefine.Column(6).Visible = true;
				
				m_dgvPostDefine.Column(0).Width = 15;
				m_dgvPostDefine.Column(2).Width = 10;
				m_dgvPostDefine.Column(1).Width = 30;
				m_dgvPostDefine.Column(3).Width = 180;
				m_dgvPostDefine.Column(4).Width = 30;
				m_dgvPostDefine.Column(5).Width = 180;
				m_dgvPostDefine.Column(6).Width = 110;
			}
			finally 
			{
				m_dgvPostDefine.AutoRedraw = true;
				m_dgvPostDefine.Refresh();
				m_PostControl.EndUpdate();
			}
		}
		
		/// <summary>
		/// Resets the grid to the header row and appends one row per post. With three posts, Rows
		/// goes from 1 to 4 and post i-1 lands in row i. Without an organ, only the header remains.
		/// </summary>
		private void LoadPostDefine()
		{
			try 
			{
				m_PostControl.BeginUpdate();
				m_dgvPostDefine.Rows = 1;
				m_dgvPostDefine.AutoRedraw = false;
				CGridHelper.ClearGrid(m_dgvPostDefine);
				if (OrganDefine != null)
				{
					CPostDefineList APostDefineList = OrganDefine.QueryPostDefineList();
					if (APostDefineList != null && APostDefineList.Count > 0)
					{
						CPostDefine APostDefine; 
						for (int i = 1; i <= APostDefineList.Count; ++i) 
						{
							APostDefine = APostDefineList[i - 1];
							// The row count is raised before writing, so row i exists when its
							// cells are set.
							m_dgvPostDefine.Rows ++;
							SetPostDefineGridValue(i, APostDefine);
						}
					}
				}
			}
			finally 
			{
				m_dgvPostDefine.AutoRedraw = true;
				m_dgvPostDefine.Refresh();
				m_PostControl.EndUpdate();
			}
		}
		
		private void SetPostDefineGridValue(int Row,CPostDefine APostDefine)
		{
			if (APostDefine != null)
			{
				m_dgvPostDefine.Cell(Row, 2).Text = APostDefine.RID.ToString();
				m_dgvPostDefine.Cell(Row, 1).Text = APostDefine.SN.ToString();
				m_dgvPostDefine.Cell(Row, 3).Text = APostDefine.OrganCode.ToString();
				m_dgvPostDefine.Cell(Row, 4).Text = APostDefine.PostCode.ToString();
				m_dgvPostDefine.Cell(Row, 5).Text = APostDefine.Name.ToString();
				m_dgvPostDefine.Cell(Row, 6).Text = APostDefine.Remark.ToString();
			}
		}
		
		private CPostDefine GetPostDefine()
		{
			return GetPostDefine(m_dgvPostDefine.ActiveCell.Row);
		}
		
		/// <summary>
		/// Finds a post by the RID text in hidden column 2. If that text does not parse, ARID stays
		/// 0 and that value is passed on to FindPostDefine.
		/// </summary>
		private CPostDefine GetPostDefine(int Row)
		{
			CPostDefine result = null;
			string PostRID = m_dgvPostDefine.Cell(Row, 2).Text;
			long ARID = 0;
			long.TryParse(PostRID, out ARID);
			
			if (OrganDefine != null)
			  result = OrganDefine.FindPostDefine(ARID);
			
			return result;
		}
		
		/// <summary>
		/// Creates the post through the organ and appends a row holding only its RID and serial
		/// number. Name and remark come from later edits, which reach the post through CellChange
		/// once updating has ended.
		/// </summary>
		private void AddPostDefine()
		{	
			try 
			{
				m_PostControl.BeginUpdate();
				m_dgvPostDefine.AutoRedraw = false;
				if (OrganDefine != null)
				{
					CPostDefine APost = OrganDefine.CreatePostDefine();
					if (APost != null)
					{
						m_dgvPostDefine.Rows ++;
						// After the increment the last index is Rows - 1. With Rows going from 4
						// to 5, the new post goes in row 4.
						int Row = m_dgvPostDefine.Rows - 1;
						m_dgvPostDefine.Cell(Row, 2).Text = APost.RID.ToString();
						m_dgvPostDefine.Cell(Row, 1).Text = APost.SN.ToString();
					}
				}              
			}
			finally 
			{
				m_dgvPostDefine.AutoRedraw = true;
				m_dgvPostDefine.Refresh();
				m_PostControl.EndAllUpdate();
			}
		}
		
		/// <summary>
		/// Only the name and remark columns write back to the post, and edits to any other column
		/// are ignored. The value is assigned only when SameText reports a difference from the
		/// current one.
		/// </summary>
		private void SetPostDefineEditValue(int Row,int Col)
		{
			CPostDefine APostDefine = GetPostDefine(Row);	
			if (APostDefine != null)
			{
				string CellValue = string.Empty;
				switch(Col) 
				{
					case 5: 
						CellValue = m_dgvPostDefine.Cell(Row, Col).Text;
						if (!(CCommonOperation.SameText(CellValue, APostDefine.Name)))
							APostDefine.Name = CellValue;
						break;
					case 6: 
						CellValue = m_dgvPostDefine.Cell(Row, Col).Text;
						if (!(CCommonOperation.SameText(CellValue, APostDefine.Remark)))
							APostDefine.Remark = CellValue;
						break;
				}
			}		
		}
		
		/// <summary>
		/// Saving is done by the organ. On failure a message is shown and the grid is left
		/// unchanged.
		/// </summary>
		private void SavePostDefine()
		{
			if (OrganDefine != null )
			   if(!OrganDefine.SavePostDefine())
			   {
			   		ShowSystemMessage("保存失败！");
			   }
		}
		
		private void RefreshPost()
		{
			m_IsLoadedPost = false;
			LoadPostDefine();
		}
		
		private void m_btnRefresh_Click(object sender, EventArgs e)
		{
			RefreshPost();
		}
		
		/// <summary>
		/// Acts only on edits the user makes, not while this view is rewriting the grid. The
		/// pending edit is committed before its text is read.
		/// </summary>
		private void m_dgvPostDefine_CellChange(object Sender, FlexCell.Grid.CellChangeEventArgs e)
		{
			if (!m_PostControl.IsUpdating)
			{
				m_dgvPostDefine.EndCurrentEdit();
			   	SetPostDefineEditValue(e.Row, e.Col);
			}
		}
		
		private void m_btnNew_Click(object sender, EventArgs e)
		{
			AddPostDefine();
		}
		
		/// <summary>
		/// Every selected row from FirstRow to LastRow is deleted from the organ before the rows
		/// leave the grid, because GetPostDefine reads the RID from the row itself.
		/// </summary>
		private void m_btnDelete_Click(object sender, EventArgs e)
		{
			if (MessageBox.Show("是否删除岗位定义?", GetLocalString("系统提示"),MessageBoxButtons.YesNo,MessageBoxIcon.Question) == DialogResult.Yes) 
			{
				try 
				{
					m_PostControl.BeginUpdate();
					m_dgvPostDefine.AutoRedraw = false;
					
					CPostDefine APost = null;
					for (int i = m_dgvPostDefine.Selection.FirstRow; i <= m_dgvPostDefine.Selection.LastRow; ++i)
					{
						APost = GetPostDefine(i);
						if (OrganDefine != null && APost != null)
						{
							OrganDefine.DeletePostDefine(APost);
						}
					}
					m_dgvPostDefine.Selection.DeleteByRow();
				}
				finally 
				{
					m_dgvPostDefine.AutoRedraw = true;
					m_dgvPostDefine.Refresh();
					m_PostControl.EndUpdate();
				}
			}
		}
		
		/// <summary>
		/// Commits the edit in progress and pushes the active cell into its post, so the last typed
		/// value is part of the save.
		/// </summary>
		private void m_btnSave_Click(object sender, EventArgs e)
		{
			m_dgvPostDefine.EndCurrentEdit();
			SetPostDefineEditValue(m_dgvPostDefine.ActiveCell.Row, m_dgvPostDefine.ActiveCell.Col);
			SavePostDefine();
		}
		
		/// <summary>
		/// Drops unsaved changes in the organ and reloads the grid from it. Without an organ,
		/// nothing happens.
		/// </summary>
		private void m_btnCancel_Click(object sender, EventArgs e)
		{
			if (OrganDefine != null)
			{
				OrganDefine.CancelPostEdit();
				RefreshPost();
			}
		}
	}
}
