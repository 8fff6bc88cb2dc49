/*
 * Manages permission objects and the permissions under each of them, in a split view with a
 * platform tree on the left, a grid of permission objects top right and a grid of that object's
 * permissions bottom right. Selecting a tree node loads the matching permission objects from
 * RightObjectManager, and the active object row in turn fills the detail grid with that object's
 * permissions. Cell edits are copied straight onto the in-memory objects, and Save, Cancel and
 * Refresh then act on the whole manager. Each area has its own CUpdateControl, and the two
 * CellChange handlers only write back when its IsUpdating is false, so grid fills done in code are
 * bracketed by BeginUpdate/EndUpdate.
 */
using System;
using System.Windows.Forms;
using FlexCell;
using quaveTia.Common;
using quaveTia.Common.Client;
using Albelia.Common.Client.View;
using Albelia.Common.Client;

namespace TalbeRex
{
	public partial class frmPermissionManager : CBaseView
	{
		private System.Windows.Forms.SplitContainer splitContainer1;
		private System.Windows.Forms.TreeView m_trvSort;
		private System.Windows.Forms.SplitContainer splitContainer2;
		private System.Windows.Forms.ToolStrip toolStrip1;
		private FlexCell.Grid m_dgvRightObject;
		private System.Windows.Forms.ToolStripLabel toolStripLabel1;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
		private System.Windows.Forms.ToolStripButton m_btnNewByRightObject;
		private System.Windows.Forms.ToolStripButton m_btnDeleteByRightObject;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
		private System.Windows.Forms.ToolStripButton m_btnCancelByRightObject;
		private FlexCell.Grid m_dgvRightDetail;
		private System.Windows.Forms.ToolStrip toolStrip2;
		private System.Windows.Forms.ToolStripLabel toolStripLabel2;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
		private System.Windows.Forms.ToolStripButton m_btnNewByRight;
		private System.Windows.Forms.ToolStripButton m_btnDeleteByRight;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
		private System.Windows.Forms.ToolStripButton m_btnCancelByRight;
		private System.Windows.Forms.ToolStrip toolStrip3;
		private System.Windows.Forms.ToolStripButton m_btnRefrespByPlatform;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
		private System.Windows.Forms.ToolStripButton m_btnSaveByRightObject;
		private System.Windows.Forms.ToolStripButton m_btnRefreshByRightObject;
		/// <summary>
		/// Update guard for the tree; it brackets every rebuild in InitTree.
		/// </summary>
		private CUpdateControl m_TreeControl = new CUpdateControl();
		/// <summary>
		/// Update guard for the permission-object grid; m_dgvRightObject_CellChange checks it
		/// before writing a cell back to its object.
		/// </summary>
		private CUpdateControl m_RightObjectControl = new CUpdateControl();
		/// <summary>
		/// Update guard for the permission-detail grid; m_dgvRightDetail_CellChange checks it
		/// before writing a cell back to its permission.
		/// </summary>
		private CUpdateControl m_RightControl = new CUpdateControl();

		/// <summary>
		/// The platform passed to the constructor; the two manager properties below both reach
		/// their managers through it.
		/// </summary>
		public COrganMangerPlatform OrganManagerPlatform
		{
			get
			{
				return m_OrganManagerPlatform;
			}
		}
		public CAppDefineManager AppProductManager
		{
			get
			{
				return this.OrganManagerPlatform.AppDefineManager;
			}
		}
		public CRightObjectManger RightObjectManager
		{
			get
			{
				return this.OrganManagerPlatform.RightObjectManager;
			}
		}
		/// <summary>
		/// Keys stored in CNodeTag.NodeKey for the fixed tree nodes; product nodes store their
		/// AppID in NodeKey instead.
		/// </summary>
		private struct SNodeKey
		{
			public const string AppPlatform = "m_AppNode";
			public const string AppPlatformCommService = "m_AppPlatformCommService";
			public const string AppProduct = "m_AppProduct";
			public const string BizPlatform = "m_BizPlatformNode";
			public const string PartPlatform = "m_PartPlatformNode";
		}
		/// <summary>
		/// Data attached to every tree node by InitTree: Tag holds the CAppDefine for product nodes
		/// and is null for the fixed nodes, and PlatformType drives which objects ClickNode loads.
		/// </summary>
		private class CNodeTag
		{
			public object Tag = null;
			public string NodeKey = string.Empty;
			public EPlatformType PlatformType = EPlatformType.Unkonw;
			public CNodeTag()
			{
			}
		}
		COrganMangerPlatform m_OrganManagerPlatform;
		bool m_IsLoadedRightObject = false;
		/// <summary>
		/// The platform is stored before Initialize runs, because InitTree reads AppProductManager
		/// through it.
		/// </summary>
		public frmPermissionManager(COrganMangerPlatform AOrganManagerPlatform)
		{
			this.m_OrganManagerPlatform = AOrganManagerPlatform;
			InitializeComponent();
			Initialize();
		}
		private void Initialize()
		{
			InitTree();
			InitRightObjectView();
			InitRightDetailView();
		}
		/// <summary>
		/// Replaces the nodes built by the designer with this tree: an application root with a
		/// common-permission child and a product container child that gets one node per loaded app,
		/// then a business root and a part root. The app list is reloaded each time, so
		/// RefreshRightObject also picks up added or removed products.
		/// </summary>
		private void InitTree()
		{
			try
			{
				m_TreeControl.BeginUpdate();
				this.m_trvSort.Nodes.Clear();
				TreeNode ParentNode = this.m_trvSort.Nodes.Add(this.GetLocalString("应用平台权限"));
				CNodeTag tagob = new CNodeTag();
				tagob.NodeKey = SNodeKey.AppPlatform;
				tagob.PlatformType = EPlatformType.Application;
				tagob.Tag = null;
				ParentNode.Tag = tagob;

				TreeNode childNode = ParentNode.Nodes.Add(this.GetLocalString("公共权限"));
				tagob = new CNodeTag();
				tagob.NodeKey = SNodeKey.AppPlatformCommService;
				tagob.PlatformType = EPlatformType.Application;
				tagob.Tag = null;
				childNode.Tag = tagob;
				
				TreeNode RootTreeNode = ParentNode.Nodes.Add(this.GetLocalString("产品权限"));
				tagob = new CNodeTag();
				tagob.NodeKey = SNodeKey.AppProduct;
				tagob.PlatformType = EPlatformType.Application;
				tagob.Tag = null;
				RootTreeNode.Tag = tagob;
				

				// Load is called before the null check on the next line, so a null manager fails
				// here.
				AppProductManager.Load();
				if (AppProductManager != null && AppProductManager.Count > 0)
				{
					foreach (CAppDefine AppProduct in AppProductManager)
					{
						childNode = RootTreeNode.Nodes.Add(this.GetLocalString(AppProduct.NameCN));
						tagob = new CNodeTag();
						tagob.NodeKey = AppProduct.AppID;
						tagob.PlatformType = EPlatformType.Application;
						tagob.Tag = AppProduct;
						childNode.Tag = tagob;
					}
				}

				ParentNode = this.m_trvSort.Nodes.Add(this.GetLocalString("业务平台权限"));
				tagob = new CNodeTag();
				tagob.NodeKey = SNodeKey.BizPlatform;
				tagob.PlatformType = EPlatformType.BizPlatform;
				tagob.Tag = null;
				ParentNode.Tag = tagob;

				ParentNode = this.m_trvSort.Nodes.Add(this.GetLocalString("部件平台权限"));
				tagob = new CNodeTag();
				tagob.NodeKey = SNodeKey.AppPlatform;
				tagob.PlatformType = EPlatformType.PartPlatform;
				tagob.Tag = null;
				ParentNode.Tag = tagob;

			}
			finally
			{
				m_TreeControl.EndUpdate();
			}
		}
		/// <summary>
		/// Sets up the header row of the object grid; Rows = 1 leaves only that header row, and
		/// data rows are appended below it from row 1.
		/// </summary>
		private void InitRightObjectView()
		{
			try
			{
				m_RightObjectControl.BeginUpdate();
				m_dgvRightObject.AutoRedraw = false;
				CAppHelper.SetGridColor(m_dgvRightObject);
				m_dgvRightObject.Rows = 1;
				// Column 0 is included in this count and is given its own narrow width further
				// down.
				m_dgvRightObject.Cols = 10;
				m_dgvRightObject.Cell(0, c_RightObjectColNames.clRID).Text = "RID";
				m_dgvRightObject.Cell(0, c_RightObjectColNames.clSN).Text = this.GetLocalString("序号");
				m_dgvRightObject.Cell(0, c_RightObjectColNames.clIsActivate).Text = "启用";
				m_dgvRightObject.Cell(0, c_RightObjectColNames.clPlatformType).Text = "PlatformType";
				m_dgvRightObject.Cell(0, c_RightObjectColNames.clAppID).Text = "AppID";
				m_dgvRightObject.Cell(0, c_RightObjectColNames.clRightObjectCode).Text = "RightObjectCode";
				m_dgvRightObject.Cell(0, c_RightObjectColNames.clKey).Text = this.GetLocalString("关键字");
				m_dgvRightObject.Cell(0, c_RightObjectColNames.clName).Text = this.GetLocalString("名称");
				m_dgvRightObject.Cell(0, c_RightObjectColNames.clRemark).Text = this.GetLocalString("备注");

				// Shows the active flag as a check box; SetRightObjectEditValue later reads its
				// text back with bool.TryParse.
				m_dgvRightObject.Column(c_RightObjectColNames.clIsActivate).CellType = CellTypeEnum.CheckBox;

				// 隐藏列
				m_dgvRightObject.Column(c_RightObjectColNames.clRID).Visible = false;
				m_dgvRightObject.Column(c_RightObjectColNames.clSN).Visible = true;
				m_dgvRightObject.Column(c_RightObjectColNames.clIsActivate).Visible = true;
				m_dgvRightObject.Column(c_RightObjectColNames.clRightObjectCode).Visible = false;
				m_dgvRightObject.Column(c_RightObjectColNames.clPlatformType).Visible = false;
				m_dgvRightObject.Column(c_RightObjectColNames.clAppID).Visible = false;
				m_dgvRightObject.Column(c_RightObjectColNames.clKey).Visible = true;
				m_dgvRightObject.Column(c_RightObjectColNames.clName).Visible = true;
				m_dgvRightObject.Column(c_RightObjectColNames.clRemark).Visible = true;

				// Column 0 has no header text and is not hidden.
				m_dgvRightObject.Column(0).Width = 15;
				m_dgvRightObject.Column(c_RightObjectColNames.clRID).Width = 10;
				m_dgvRightObject.Column(c_RightObjectColNames.clSN).Width = 30;
				m_dgvRightObject.Column(c_RightObjectColNames.clIsActivate).Width = 30;
				m_dgvRightObject.Column(c_RightObjectColNames.clPlatformType).Width = 10;
				m_dgvRightObject.Column(c_RightObjectColNames.clRightObjectCode).Width = 10;
				m_dgvRightObject.Column(c_RightObjectColNames.clAppID).Width = 10;
				m_dgvRightObject.Column(c_RightObjectColNames.clKey).Width = 200;
				m_dgvRightObject.Column(c_RightObjectColNames.clName).Width = 200;
				m_dgvRightObject.Column(c_RightObjectColNames.clRemark).Width = 300;
			}
			finally
			{
				m_dgvRightObject.AutoRedraw = true;
				m_dgvRightObject.Refresh();
				m_RightObjectControl.EndUpdate();
			}
		}
		/// <summary>
		/// Same layout work as InitRightObjectView for the detail grid, which has one column fewer
		/// because it has no platform or AppID column.
		/// </summary>
		private void InitRightDetailView()
		{
			try
			{
				m_RightControl.BeginUpdate();
				this.m_dgvRightDetail.AutoRedraw = false;
				CAppHelper.SetGridColor(m_dgvRightDetail);
				m_dgvRightDetail.Rows = 1;
				m_dgvRightDetail.Cols = 9;
				m_dgvRightDetail.Cell(0, c_RightNames.clRID).Text = "RID";
				m_dgvRightDetail.Cell(0, c_RightNames.clSN).Text = this.GetLocalString("序号");
				m_dgvRightDetail.Cell(0, c_RightNames.clIsActivate).Text = "启用";
				m_dgvRightDetail.Cell(0, c_RightNames.clRightObjectCode).Text = "RightObjectCode";
				m_dgvRightDetail.Cell(0, c_RightNames.clRightCode).Text = "RightCode";
				m_dgvRightDetail.Cell(0, c_RightNames.clKey).Text = this.GetLocalString("关键字");
				m_dgvRightDetail.Cell(0, c_RightNames.clName).Text = this.GetLocalString("名称");
				m_dgvRightDetail.Cell(0, c_RightNames.clRemark).Text = this.GetLocalString("备注");

				m_dgvRightDetail.Column(c_RightNames.clIsActivate).CellType = CellTypeEnum.CheckBox;

				// 隐藏列
				m_dgvRightDetail.Column(c_RightNames.clRID).Visible = false;
				m_dgvRightDetail.Column(c_RightNames.clSN).Visible = true;
				m_dgvRightDetail.Column(c_RightNames.clIsActivate).Visible = true;
				m_dgvRightDetail.Column(c_RightNames.clRightObjectCode).Visible = false;
				m_dgvRightDetail.Column(c_RightNames.clRightCode).Visible = false;
				m_dgvRightDetail.Column(c_RightNames.clKey).Visible = true;
				m_dgvRightDetail.Column(c_RightNames.clName).Visible = true;
				m_dgvRightDetail.Column(c_RightNames.clRemark).Visible = true;

				m_dgvRightDetail.Column(0).Width = 15;
				m_dgvRightDetail.Column(c_RightNames.clRID).Width = 10;
				m_dgvRightDetail.Column(c_RightNames.clSN).Width = 30;
				m_dgvRightDetail.Column(c_RightNames.clIsActivate).Width = 30;
				m_dgvRightDetail.Column(c_RightNames.clRightObjectCode).Width = 10;
				m_dgvRightDetail.Column(c_RightNames.clRightCode).Width = 10;
				m_dgvRightDetail.Column(c_RightNames.clKey).Width = 200;
				m_dgvRightDetail.Column(c_RightNames.clName).Width = 200;
				m_dgvRightDetail.Column(c_RightNames.clRemark).Width = 300;
			}
			finally
			{
				m_dgvRightDetail.AutoRedraw = true;
				m_dgvRightDetail.Refresh();
				m_RightControl.EndUpdate();
			}
		}
		/// <summary>
		/// Empties the object grid down to its header row with redraw off, so the grid is repainted
		/// only once.
		/// </summary>
		private void ClearRightObjectGrid()
		{
			try
			{
				m_RightObjectControl.BeginUpdate();
				this.m_dgvRightObject.AutoRedraw = false;
				CGridHelper.ClearGrid(m_dgvRightObject);
				m_dgvRightObject.Rows = 1;
			}
			finally
			{
				m_dgvRightObject.AutoRedraw = true;
				m_dgvRightObject.Refresh();
				m_RightObjectControl.EndUpdate();
			}
		}
		private void ClearRightDetailGrid()
		{
			try
			{
				m_RightControl.BeginUpdate();
				this.m_dgvRightDetail.AutoRedraw = false;
				CGridHelper.ClearGrid(m_dgvRightDetail);
				m_dgvRightDetail.Rows = 1;
			}
			finally
			{
				m_dgvRightDetail.AutoRedraw = true;
				m_dgvRightDetail.Refresh();
				m_RightControl.EndUpdate();
			}
		}
		/// <summary>
		/// Reloads the object grid for the selected node. Product nodes load their app's objects,
		/// the common-permission node loads with an empty AppID, and the application root and the
		/// product container leave the grid empty. Any non-application node loads by its platform
		/// type with an empty AppID.
		/// </summary>
		private void ClickNode()
		{
			if (this.m_trvSort.SelectedNode != null)
			{
				EPlatformType PlatformType = GetPlatformType();
				string AppID = string.Empty;

				try
				{
					this.m_RightObjectControl.BeginUpdate();
					this.m_dgvRightObject.Rows = 1;
					this.m_dgvRightObject.AutoRedraw = false;
					CGridHelper.ClearGrid(m_dgvRightObject);

					if (PlatformType == EPlatformType.Application)
					{
						// For fixed application nodes Tag is null, so the cast in GetAppDefine
						// yields null and control falls to the else branch.
						CAppDefine AppDefine = GetAppDefine();
						if (AppDefine != null)
						{
							AppID = AppDefine.AppID;
							LoadRightObject(PlatformType, AppID);
						}
						else
						{
							CNodeTag NodeTag = GetNodeTag();
							if (CCommonOperation.SameText(SNodeKey.AppPlatformCommService, NodeTag.NodeKey))
							{
								LoadRightObject(PlatformType, AppID);
							}
						}
					}
					else
					{
						LoadRightObject(PlatformType, AppID);
					}
				}
				finally
				{
					this.m_dgvRightObject.AutoRedraw = true;
					this.m_dgvRightObject.Refresh();
					this.m_RightObjectControl.EndUpdate();
				}
			}
		}
		/// <summary>
		/// Returns the CAppDefine only for application nodes; it is null for the fixed application
		/// nodes and whenever nothing is selected.
		/// </summary>
		private CAppDefine GetAppDefine()
		{
			CAppDefine result = null;
			CNodeTag NodeTag = GetNodeTag();
			if (NodeTag != null && NodeTag.PlatformType == EPlatformType.Application)
			{
				result = (CAppDefine)NodeTag.Tag;
			}
			return result;
		}
		/// <summary>
		/// Returns null when no node is selected; every node built by InitTree carries a CNodeTag.
		/// </summary>
		private CNodeTag GetNodeTag()
		{
			CNodeTag result = null;
			TreeNode Node = this.m_trvSort.SelectedNode;
			if (Node != null)
			{
				result = (CNodeTag)Node.Tag;
			}
			return result;
		}
		/// <summary>
		/// Returns Unkonw when no node is selected.
		/// </summary>
		private EPlatformType GetPlatformType()
		{
			EPlatformType result = EPlatformType.Unkonw;
			CNodeTag NodeTag = GetNodeTag();
			if (NodeTag != null)
			{
				result = NodeTag.PlatformType;
			}
			return result;
		}
		/// <summary>
		/// Fills the object grid from the manager, which is reloaded first, then makes row 1 active
		/// and shows its permissions. The detail grid is cleared first so an empty result does not
		/// leave the previous object's permissions showing.
		/// </summary>
		private void LoadRightObject(EPlatformType APlatformType, string AppID)
		{
			try
			{
				this.m_RightObjectControl.BeginUpdate();
				ClearRightDetailGrid();

				this.m_dgvRightObject.Rows = 1;
				this.m_dgvRightObject.AutoRedraw = false;
				CGridHelper.ClearGrid(m_dgvRightObject);
				RightObjectManager.Load();

				CRightObjectList AList = new CRightObjectList();
				// The platform enum is passed as its integer value; an empty AppID is what
				// ClickNode passes for non-product nodes.
				RightObjectManager.QueryRightObjectByPlatform((int)APlatformType, AppID, ref AList);

				if (AList != null && AList.Count > 0)
				{
					foreach (CRightObjectDefine ARightObject in AList)
					{
						// Rows grows by one per object, so with three objects Rows goes from 1 to
						// 4 and they land in rows 1, 2 and 3.
						m_dgvRightObject.Rows += 1;
						SetRightObjectGridValue(this.m_dgvRightObject.Rows - 1, ARightObject);
					}
					// Focusing row 1 makes it the active cell, so the parameterless
					// GetRightObjectDefine on the next line returns the first object.
					m_dgvRightObject.Cell(1, c_RightObjectColNames.clSN).SetFocus();
					CRightObjectDefine ARightObjectDefine = this.GetRightObjectDefine();
					LoadRightDetail(ARightObjectDefine);
				}
			}
			finally
			{
				this.m_dgvRightObject.AutoRedraw = true;
				this.m_dgvRightObject.Refresh();
				// Runs after the finally has restored redraw, and loads the details again from
				// whatever row is active at that point.
				SelectRightDetail();
				this.m_RightObjectControl.EndUpdate();
			}
		}
		/// <summary>
		/// Copies every field of one object into the given row; the hidden RID cell is what later
		/// lookups use to find the object again.
		/// </summary>
		private void SetRightObjectGridValue(int Row, CRightObjectDefine ARightObject)
		{
			if (ARightObject != null)
			{
				m_dgvRightObject.Cell(Row, c_RightObjectColNames.clRID).Text = ARightObject.RID.ToString();
				m_dgvRightObject.Cell(Row, c_RightObjectColNames.clSN).Text = ARightObject.SN.ToString();
				m_dgvRightObject.Cell(Row, c_RightObjectColNames.clAppID).Text = ARightObject.AppID;
				m_dgvRightObject.Cell(Row, c_RightObjectColNames.clKey).Text = ARightObject.Key;
				m_dgvRightObject.Cell(Row, c_RightObjectColNames.clName).Text = ARightObject.DisplayName;
				m_dgvRightObject.Cell(Row, c_RightObjectColNames.clIsActivate).Text = ARightObject.IsActivate.ToString();
				m_dgvRightObject.Cell(Row, c_RightObjectColNames.clPlatformType).Text = ((int)ARightObject.PlatformType).ToString();
				m_dgvRightObject.Cell(Row, c_RightObjectColNames.clRightObjectCode).Text = ARightObject.RightObjectCode.ToString();
				m_dgvRightObject.Cell(Row, c_RightObjectColNames.clRemark).Text = ARightObject.Remark;
			}
		}
		/// <summary>
		/// Rebuilds the detail grid from the object's permission list; a null object just leaves
		/// the grid empty below its header.
		/// </summary>
		private void LoadRightDetail(CRightObjectDefine ARightObject)
		{
			try
			{
				m_RightControl.BeginUpdate();
				m_dgvRightDetail.Rows = 1;
				m_dgvRightDetail.AutoRedraw = false;
				CGridHelper.ClearGrid(m_dgvRightDetail);
				if (ARightObject != null)
				{
					CRightList RightList = ARightObject.GetRightList();
					CRightDefine ARightDefine = null;
					for (int I = 1; I <= RightList.Count; I++)
					{
						ARightDefine = RightList[I - 1];
						m_dgvRightDetail.Rows += 1;
						SetRightDetailGridValue(I, ARightDefine);
					}
				}
			}
			finally
			{
				m_dgvRightDetail.AutoRedraw = true;
				m_dgvRightDetail.Refresh();
				m_RightControl.EndUpdate();
			}
		}
		private void SetRightDetailGridValue(int Row, CRightDefine ARightDefine)
		{
			if (ARightDefine != null)
			{
				m_dgvRightDetail.Cell(Row, c_RightNames.clRID).Text = ARightDefine.RID.ToString();
				m_dgvRightDetail.Cell(Row, c_RightNames.clSN).Text = ARightDefine.SN.ToString();
				m_dgvRightDetail.Cell(Row, c_RightNames.clKey).Text = ARightDefine.Key;
				m_dgvRightDetail.Cell(Row, c_RightNames.clName).Text = ARightDefine.Name;
				m_dgvRightDetail.Cell(Row, c_RightNames.clIsActivate).Text = ARightDefine.IsActivate.ToString();
				m_dgvRightDetail.Cell(Row, c_RightNames.clRightObjectCode).Text = ARightDefine.RightObjectCode.ToString();
				m_dgvRightDetail.Cell(Row, c_RightNames.clRightCode).Text = ARightDefine.RightCode.ToString();
				m_dgvRightDetail.Cell(Row, c_RightNames.clRemark).Text = ARightDefine.Remark;
			}
		}
		/// <summary>
		/// Uses the active cell's row, so the result follows whatever row the user or code last
		/// made active.
		/// </summary>
		private CRightObjectDefine GetRightObjectDefine()
		{
			return GetRightObjectDefine(this.m_dgvRightObject.ActiveCell.Row);
		}
		/// <summary>
		/// Maps a grid row to its object through the hidden RID cell; blank or non-numeric text
		/// leaves RID at 0, which is passed to Find as is.
		/// </summary>
		private CRightObjectDefine GetRightObjectDefine(int Row)
		{
			CRightObjectDefine result = null;
			string strRID = this.m_dgvRightObject.Cell(Row, c_RightObjectColNames.clRID).Text;
			long RID = 0;
			long.TryParse(strRID, out RID);
			result = RightObjectManager.Find(RID);

			return result;
		}
		private CRightDefine GetRightDefine()
		{
			return GetRightDefine(this.m_dgvRightDetail.ActiveCell.Row);
		}
		/// <summary>
		/// Looks up the permission in the object on the active object row, not in any object tied
		/// to Row itself, so detail rows are always read against the object currently shown above.
		/// </summary>
		private CRightDefine GetRightDefine(int Row)
		{
			CRightDefine result = null;
			CRightObjectDefine ARightObjectDefine = GetRightObjectDefine();
			if (ARightObjectDefine != null)
			{
				string strRID = this.m_dgvRightDetail.Cell(Row, c_RightNames.clRID).Text;
				long RID = 0;
				long.TryParse(strRID, out RID);
				result = ARightObjectDefine.FindRight(RID);
			}

			return result;
		}
		/// <summary>
		/// Creates an object through the manager and appends a row for it, stamping the selected
		/// node's platform type onto it. The AppID is filled in only when the node is a product
		/// node, so common-permission and other platform objects keep whatever AppID the manager
		/// gave them.
		/// </summary>
		private void AddRightObject()
		{
			try
			{
				this.m_RightObjectControl.BeginUpdate();
				this.m_dgvRightObject.AutoRedraw = false;
				CRightObjectDefine ARightObject = RightObjectManager.CreateRightObject();
				if (ARightObject != null)
				{
					m_dgvRightObject.Rows += 1;
					int Row = m_dgvRightObject.Rows - 1;
					EPlatformType PlatformType = GetPlatformType();
					CAppDefine AppDefine = GetAppDefine();

					ARightObject.PlatformType = PlatformType;
					m_dgvRightObject.Cell(Row, c_RightObjectColNames.clRID).Text = ARightObject.RID.ToString();
					m_dgvRightObject.Cell(Row, c_RightObjectColNames.clSN).Text = ARightObject.SN.ToString();
					m_dgvRightObject.Cell(Row, c_RightObjectColNames.clPlatformType).Text = ((int)PlatformType).ToString();
					m_dgvRightObject.Cell(Row, c_RightObjectColNames.clIsActivate).Text = ARightObject.IsActivate.ToString();
					CNodeTag NodeTag = GetNodeTag();
					// NodeTag is dereferenced without a null check; m_btnNewByRightObject_Click
					// only calls this after checking it.
					if (NodeTag.PlatformType == EPlatformType.Application && AppDefine != null)
					{
						ARightObject.AppID = AppDefine.AppID;
						m_dgvRightObject.Cell(Row, c_RightObjectColNames.clAppID).Text = AppDefine.AppID;
					}
				}
			}
			finally
			{
				this.m_dgvRightObject.AutoRedraw = true;
				this.m_dgvRightObject.Refresh();
				this.m_RightObjectControl.EndUpdate();
			}
		}
		/// <summary>
		/// Adds a permission to the active object and shows its new row; nothing happens when the
		/// active row has no object.
		/// </summary>
		private void AddRightDefine()
		{
			CRightObjectDefine ARightObjectDefine = GetRightObjectDefine();

			if (ARightObjectDefine != null)
			{
				try
				{
					this.m_RightControl.BeginUpdate();
					this.m_dgvRightDetail.AutoRedraw = false;
					CRightDefine ARight = ARightObjectDefine.Add();
					if (ARight != null)
					{
						m_dgvRightDetail.Rows += 1;
						int Row = m_dgvRightDetail.Rows - 1;
						m_dgvRightDetail.Cell(Row, c_RightNames.clRID).Text = ARight.RID.ToString();
						m_dgvRightDetail.Cell(Row, c_RightNames.clSN).Text = ARight.SN.ToString();
						m_dgvRightDetail.Cell(Row, c_RightNames.clIsActivate).Text = ARight.IsActivate.ToString();
					}
				}
				finally
				{
					this.m_dgvRightDetail.AutoRedraw = true;
					this.m_dgvRightDetail.Refresh();
					this.m_RightControl.EndUpdate();
				}
			}
		}
		/// <summary>
		/// Reloads everything from the manager and rebuilds the tree, then reselects the previously
		/// selected node by its text path. Assigning SelectedNode can raise AfterSelect, which also
		/// runs ClickNode; the final call covers the case where no matching node was found.
		/// </summary>
		private void RefreshRightObject()
		{
			m_IsLoadedRightObject = false;
			// The path is captured before InitTree clears the nodes, since the old node objects
			// are gone afterwards.
			string SelectedPath = this.m_trvSort.SelectedNode != null ? this.m_trvSort.SelectedNode.FullPath : null;
			RightObjectManager.Refresh();
			InitTree();
			ClearRightObjectGrid();
			ClearRightDetailGrid();
			if (SelectedPath != null)
			{
				this.m_trvSort.SelectedNode = FindNodeByPath(this.m_trvSort.Nodes, SelectedPath);
			}
			ClickNode();
		}
		/// <summary>
		/// Depth-first search; when two nodes have the same text path, such as two products with
		/// the same name, the first one found is returned.
		/// </summary>
		private TreeNode FindNodeByPath(TreeNodeCollection Nodes, string APath)
		{
			foreach (TreeNode Node in Nodes)
			{
				if (Node.FullPath == APath)
				{
					return Node;
				}
				TreeNode result = FindNodeByPath(Node.Nodes, APath);
				if (result != null)
				{
					return result;
				}
			}
			return null;
		}
		/// <summary>
		/// Saves all objects held by the manager at once, not just the selected one.
		/// </summary>
		private void SaveRightObjectDefine()
		{
			RightObjectManager.BatchSave();
		}
		/// <summary>
		/// Copies one edited cell back onto its object, and assigns only when the value differs.
		/// The RID and SN columns have no case here, so edits to them are not copied.
		/// </summary>
		private void SetRightObjectEditValue(int Row, int Col)
		{
			CRightObjectDefine ARightObjectDefine = GetRightObjectDefine(Row);
			if (ARightObjectDefine != null)
			{
				string strValue = string.Empty;
				int iValue = 0;
				bool bValue = false;
				EPlatformType PlatformTypeValue;
				switch (Col)
				{
					case c_RightObjectColNames.clAppID:
						strValue = m_dgvRightObject.Cell(Row, Col).Text;
						if (!CCommonOperation.SameText(strValue, ARightObjectDefine.AppID)) { ARightObjectDefine.AppID = strValue; }
						break;
					case c_RightObjectColNames.clName:
						strValue = m_dgvRightObject.Cell(Row, Col).Text;
						if (!CCommonOperation.SameText(strValue, ARightObjectDefine.DisplayName)) { ARightObjectDefine.DisplayName = strValue; }
						break;
					case c_RightObjectColNames.clIsActivate:
						strValue = m_dgvRightObject.Cell(Row, Col).Text;
						// The cell holds "True" or "False" from IsActivate.ToString(); any other
						// text fails to parse and counts as false.
						bool.TryParse(strValue, out bValue);
						if (bValue != ARightObjectDefine.IsActivate) { ARightObjectDefine.IsActivate = bValue; }
						break;
					case c_RightObjectColNames.clKey:
						strValue = m_dgvRightObject.Cell(Row, Col).Text;
						if (!CCommonOperation.SameText(strValue, ARightObjectDefine.Key)) { ARightObjectDefine.Key = strValue; }
						break;
					case c_RightObjectColNames.clPlatformType:
						strValue = m_dgvRightObject.Cell(Row, Col).Text;
						// Text that does not parse gives 0, which is then cast to EPlatformType
						// and compared like any other value.
						int.TryParse(strValue, out iValue);
						PlatformTypeValue = (EPlatformType)iValue;
						if (PlatformTypeValue != ARightObjectDefine.PlatformType) { ARightObjectDefine.PlatformType = PlatformTypeValue; }
						break;
					case c_RightObjectColNames.clRightObjectCode:
						strValue = m_dgvRightObject.Cell(Row, Col).Text;
						int.TryParse(strValue, out iValue);
						// A failed parse gives 0, so clearing this cell sets the code to 0 when it
						// was not already 0.
						if (iValue != ARightObjectDefine.RightObjectCode) { ARightObjectDefine.RightObjectCode = iValue; }
						break;
					case c_RightObjectColNames.clRemark:
						strValue = m_dgvRightObject.Cell(Row, Col).Text;
						if (!CCommonOperation.SameText(strValue, ARightObjectDefine.Remark)) { ARightObjectDefine.Remark = strValue; }
						break;
					default:
						break;
				}
			}
		}
		/// <summary>
		/// Same write-back as SetRightObjectEditValue for the detail grid, resolving the permission
		/// through the active object row; RID and SN edits are again not copied.
		/// </summary>
		private void SetRightDetailEditValue(int Row, int Col)
		{
			CRightDefine ARight = GetRightDefine(Row);
			if (ARight != null)
			{
				string strValue = string.Empty;
				int iValue = 0;
				bool bValue = false;
				switch (Col)
				{
					case c_RightNames.clName:
						strValue = m_dgvRightDetail.Cell(Row, Col).Text;
						if (!CCommonOperation.SameText(strValue, ARight.Name)) { ARight.Name = strValue; }
						break;
					case c_RightNames.clIsActivate:
						strValue = m_dgvRightDetail.Cell(Row, Col).Text;
						bool.TryParse(strValue, out bValue);
						if (bValue != ARight.IsActivate) { ARight.IsActivate = bValue; }
						break;
					case c_RightNames.clKey:
						strValue = m_dgvRightDetail.Cell(Row, Col).Text;
						if (!CCommonOperation.SameText(strValue, ARight.Key)) { ARight.Key = strValue; }
						break;
					case c_RightNames.clRightObjectCode:
						strValue = m_dgvRightDetail.Cell(Row, Col).Text;
						int.TryParse(strValue, out iValue);
						if (iValue != ARight.RightObjectCode) { ARight.RightObjectCode = iValue; }
						break;
					case c_RightNames.clRightCode:
						strValue = m_dgvRightDetail.Cell(Row, Col).Text;
						int.TryParse(strValue, out iValue);
						if (iValue != ARight.RightCode) { ARight.RightCode = iValue; }
						break;
					case c_RightNames.clRemark:
						strValue = m_dgvRightDetail.Cell(Row, Col).Text;
						if (!CCommonOperation.SameText(strValue, ARight.Remark)) { ARight.Remark = strValue; }
						break;
					default:
						break;
				}
			}
		}
		/// <summary>
		/// Reloads the detail grid from the active object row; when that row has no object the
		/// detail grid is left as it was.
		/// </summary>
		private void SelectRightDetail()
		{
			CRightObjectDefine ARightObjectDefine = GetRightObjectDefine();
			if (ARightObjectDefine != null)
			{
				LoadRightDetail(ARightObjectDefine);
			}
		}
		private void m_trvSort_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			ClickNode();
		}

		/// <summary>
		/// Refuses to create an object under the application root or the product container, since
		/// only the common-permission node and product nodes say which app the object belongs to.
		/// Every other node, including the business and part roots, may add objects.
		/// </summary>
		private void m_btnNewByRightObject_Click(object sender, System.EventArgs e)
		{
			CNodeTag NodeTag = GetNodeTag();
			if (NodeTag != null)
			{
				if (NodeTag.PlatformType == EPlatformType.Application)
				{
					if ((CCommonOperation.SameText(NodeTag.NodeKey, SNodeKey.AppPlatform) || CCommonOperation.SameText(NodeTag.NodeKey, SNodeKey.AppProduct)))
					{
						ShowSystemMessage("请选择好公共服务或一个产品后再创建服务！");
						return;
					}
					else
					{
						AddRightObject();
					}
				}
				else
				{
					AddRightObject();
				}
			}
		}

		/// <summary>
		/// Deletes from the manager the object of every row in the current selection, then removes
		/// those rows from the grid in one step. Each row is read before DeleteByRow, because the
		/// RID cells are gone once the rows are removed.
		/// </summary>
		private void m_btnDeleteByRightObject_Click(object sender, System.EventArgs e)
		{
			if (System.Windows.Forms.MessageBox.Show("是否删除权限对象?", this.GetLocalString("系统提示"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes)
			{
				try
				{
					m_RightObjectControl.BeginUpdate();
					this.m_dgvRightObject.AutoRedraw = false;
					CRightObjectDefine ARightObject = null;
					long RID = 0;
					for (int I = m_dgvRightObject.Selection.FirstRow; I <= m_dgvRightObject.Selection.LastRow; I++)
					{
						long.TryParse(this.m_dgvRightObject.Cell(I, c_RightObjectColNames.clRID).Text, out RID);
						ARightObject = RightObjectManager.Find(RID);
						RightObjectManager.Delete(ARightObject);
					}
					this.m_dgvRightObject.Selection.DeleteByRow();
				}
				finally
				{
					this.m_dgvRightObject.AutoRedraw = true;
					this.m_dgvRightObject.Refresh();
					m_RightObjectControl.EndUpdate();
				}
			}
		}

		/// <summary>
		/// EndCurrentEdit commits a value still open in the editor, and the following write-back
		/// makes sure that value reaches its object before BatchSave runs.
		/// </summary>
		private void m_btnSaveByRightObject_Click(object sender, System.EventArgs e)
		{
			m_dgvRightObject.EndCurrentEdit();
			SetRightObjectEditValue(m_dgvRightObject.ActiveCell.Row, m_dgvRightObject.ActiveCell.Col);

			SaveRightObjectDefine();
		}

		/// <summary>
		/// Deletes the selected detail rows from the active object, using the same read-then-remove
		/// order as the object delete above.
		/// </summary>
		private void m_btnDeleteByRight_Click(object sender, System.EventArgs e)
		{
			CRightObjectDefine ARightObjectDefine = GetRightObjectDefine();
			if (ARightObjectDefine != null)
			{
				if (System.Windows.Forms.MessageBox.Show("是否删除权限?", this.GetLocalString("系统提示"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes)
				{
					try
					{
						m_RightControl.BeginUpdate();
						this.m_dgvRightDetail.AutoRedraw = false;
						CRightDefine ARight = null;
						long RID = 0;
						for (int I = m_dgvRightDetail.Selection.FirstRow; I <= m_dgvRightDetail.Selection.LastRow; I++)
						{
							long.TryParse(this.m_dgvRightDetail.Cell(I, c_RightNames.clRID).Text, out RID);
							ARight = ARightObjectDefine.FindRight(RID);
							ARightObjectDefine.DeleteRight(ARight);
						}

						this.m_dgvRightDetail.Selection.DeleteByRow();
					}
					finally
					{
						this.m_dgvRightDetail.AutoRedraw = true;
						this.m_dgvRightDetail.Refresh();
						m_RightControl.EndUpdate();
					}
				}
			}
		}

		/// <summary>
		/// Drops unsaved changes in the manager and then rebuilds the tree and both grids from it.
		/// </summary>
		private void m_btnCancelByRightObject_Click(object sender, System.EventArgs e)
		{
			RightObjectManager.CancelEdit();
			RefreshRightObject();
		}

		private void m_dgvRightObject_EnterRow(object Sender, FlexCell.Grid.EnterRowEventArgs e)
		{
			SelectRightDetail();
		}

		/// <summary>
		/// Runs on every key release in the object grid, so moving between rows with the keyboard
		/// also reloads the detail grid.
		/// </summary>
		private void m_dgvRightObject_KeyUp(object Sender, KeyEventArgs e)
		{
			SelectRightDetail();
		}

		private void m_btnRefreshByRightObject_Click(object sender, System.EventArgs e)
		{
			RefreshRightObject();
		}

		private void m_btnNewByRight_Click(object sender, System.EventArgs e)
		{
			AddRightDefine();
		}

		/// <summary>
		/// Drops unsaved permission edits on the active object only and redraws its detail grid.
		/// </summary>
		private void m_btnCancelByRight_Click(object sender, System.EventArgs e)
		{
			CRightObjectDefine ARightObjectDefine = GetRightObjectDefine();
			if (ARightObjectDefine != null)
			{
				ARightObjectDefine.CancelRightEdit();
				LoadRightDetail(ARightObjectDefine);
			}
		}

		/// <summary>
		/// Skipped while the grid is being filled in code; otherwise the edit is committed and
		/// written back to the object on that row.
		/// </summary>
		private void m_dgvRightObject_CellChange(object Sender, FlexCell.Grid.CellChangeEventArgs e)
		{
			if (!m_RightObjectControl.IsUpdating)
			{
				m_dgvRightObject.EndCurrentEdit();
				SetRightObjectEditValue(e.Row, e.Col);
			}
		}

		/// <summary>
		/// Skipped while the detail grid is being filled in code; otherwise the edited cell is
		/// written back to its permission.
		/// </summary>
		private void m_dgvRightDetail_CellChange(object Sender, FlexCell.Grid.CellChangeEventArgs e)
		{
			if (!m_RightControl.IsUpdating)
			{
				m_dgvRightDetail.EndCurrentEdit();
				SetRightDetailEditValue(e.Row, e.Col);
			}
		}

	}
}
