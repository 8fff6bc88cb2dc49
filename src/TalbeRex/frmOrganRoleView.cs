/*
 * Lists an organisation's roles in a ListView whose items carry COrganRole objects in Tag, with a
 * context menu to add or delete roles. InitView must be called with the organisation first: adding
 * needs m_OrganDefine, and deleting calls it and casts the selected item's Tag. Adding shows a
 * reused frmRoleSelectList, attaches each chosen role to the organisation, then saves everything
 * once through OrganManager.BatchSave. Deleting removes the view row only after that save
 * succeeds.
 */
using System;
using System.Windows.Forms;

namespace TalbeRex
{
	/// <summary>
	/// 机构角色: the roles activated for an organisation (the frmOrganBrandView pattern); roles are
	/// added through frmRoleSelectList and saved with the organisation
	/// </summary>
	public class frmOrganRoleView : CBaseView
	{
		private COrganMangerPlatform m_OrganManagerPlatform;
		private COrganDefine m_OrganDefine;
		private frmRoleSelectList m_RoleSelectDlg;
		private ListView RoleListView;

		protected COrganMangerPlatform OrganManagerPlatform
		{
			get { return m_OrganManagerPlatform; }
		}

		public frmOrganRoleView(COrganMangerPlatform AOrganManagerPlatform)
		{
			m_OrganManagerPlatform = AOrganManagerPlatform;
			RoleListView = new ListView();
			RoleListView.Dock = DockStyle.Fill;
			RoleListView.MultiSelect = false;
			RoleListView.HideSelection = false;
			RoleListView.Name = "RoleListView";
			m_WorkArea.Controls.Add(RoleListView);
			Name = "frmOrganRoleView";
		}

		public void InitView(COrganDefine AOrganDefine)
		{
			m_OrganDefine = AOrganDefine;
			// ListView.Clear removes columns as well as items; rows are shown by their text alone.
			RoleListView.Clear();
			if (AOrganDefine != null)
			{
				COrganRoleList roles = AOrganDefine.QueryRoleList();
				if (roles != null)
				{
					foreach (COrganRole role in roles)
					{
						RoleListView.Items.Add(role.RoleName).Tag = role;
					}
				}
			}
			// A new menu is built on each call and replaces the previous one, so repeated calls do
			// not attach duplicate handlers to one menu.
			ContextMenuStrip menu = new ContextMenuStrip();
			menu.Items.Add("新增角色").Click += new EventHandler(m_btnNewRole_Click);
			menu.Items.Add("删除角色").Click += new EventHandler(m_btnDeleteRole_Click);
			RoleListView.ContextMenuStrip = menu;
		}

		private void CreateRole()
		{
			// The selection dialog is created once and reused; its ShowDialog overload clears its
			// own lists on every call.
			if (m_RoleSelectDlg == null)
			{
				m_RoleSelectDlg = new frmRoleSelectList(OrganManagerPlatform);
			}
			CRoleList roles = null;
			// With no organisation set yet, or when the dialog is cancelled, nothing is added and
			// no save runs.
			if (m_OrganDefine != null && m_RoleSelectDlg.ShowDialog(m_OrganDefine, out roles) && roles != null)
			{
				foreach (CRoleDefine role in roles)
				{
					COrganRole organRole = m_OrganDefine.AddRole(role);
					// A null result from AddRole skips the row, so the view shows only roles the
					// organisation returned.
					if (organRole != null)
					{
						RoleListView.Items.Add(role.Name).Tag = organRole;
					}
				}
				// The save runs once for all added roles; if it fails, the rows already added stay
				// in the view.
				if (!OrganManagerPlatform.OrganManager.BatchSave())
				{
					ShowSystemMessage("保存失败！");
				}
			}
		}

		private void m_btnNewRole_Click(object sender, EventArgs e)
		{
			CreateRole();
		}

		private void m_btnDeleteRole_Click(object sender, EventArgs e)
		{
			if (RoleListView.SelectedItems.Count > 0 && MessageBox.Show(GetLocalString("是否删除角色?"), GetLocalString("系统提示"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
			{
				ListViewItem item = RoleListView.SelectedItems[0];
				m_OrganDefine.DeleteRole((COrganRole)item.Tag);
				// If the save fails, the row stays listed and a message is shown.
				if (OrganManagerPlatform.OrganManager.BatchSave())
				{
					RoleListView.Items.Remove(item);
				}
				else
				{
					ShowSystemMessage("删除失败！");
				}
			}
		}
	}
}
