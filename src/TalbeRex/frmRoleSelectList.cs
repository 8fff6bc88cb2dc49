/*
 * Role picker dialog. ShowDialog resets its lists, fills a CheckedListBox from the platform's
 * roles and, when OK is pressed, returns the roles whose boxes are checked. m_RoleList holds the
 * roles in the same order as the list items, so a checked index maps directly to its role. The
 * same instance can be shown again, because each call clears the previous entries and selection.
 */
using System;
using System.Windows.Forms;
using quaveTia.Common;

namespace TalbeRex
{
	/// <summary>
	/// 角色选择: the roles a user may be given, checked in a list (the frmAppProductSelect pattern)
	/// </summary>
	public class frmRoleSelectList : CBaseDialog
	{
		private COrganMangerPlatform m_OrganManagerPlatform;
		private CRoleList m_RoleList = new CRoleList();
		private CRoleList m_SelectRoleList = new CRoleList();
		private CheckedListBox m_RoleListView;
		private Button m_btnOk;
		private Button m_btnCancel;

		protected COrganMangerPlatform OrganManagerPlatform
		{
			get { return m_OrganManagerPlatform; }
		}

		public frmRoleSelectList(COrganMangerPlatform AOrganManagerPlatform)
		{
			m_OrganManagerPlatform = AOrganManagerPlatform;
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			m_RoleListView = new CheckedListBox();
			m_btnOk = new Button();
			m_btnCancel = new Button();
			SuspendLayout();
			m_RoleListView.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			m_RoleListView.Location = new System.Drawing.Point(1, 1);
			m_RoleListView.Size = new System.Drawing.Size(263, 324);
			m_RoleListView.Name = "m_RoleListView";
			m_btnOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			m_btnOk.Location = new System.Drawing.Point(108, 331);
			m_btnOk.Size = new System.Drawing.Size(75, 23);
			m_btnOk.Text = "选入";
			m_btnOk.Click += new EventHandler(m_btnOk_Click);
			m_btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			m_btnCancel.Location = new System.Drawing.Point(189, 331);
			m_btnCancel.Size = new System.Drawing.Size(75, 23);
			m_btnCancel.Text = "取消";
			m_btnCancel.Click += new EventHandler(m_btnCancel_Click);
			ClientSize = new System.Drawing.Size(268, 360);
			Controls.Add(m_btnCancel);
			Controls.Add(m_btnOk);
			Controls.Add(m_RoleListView);
			Name = "frmRoleSelectList";
			Text = "选择角色";
			ResumeLayout(false);
		}

		/// <summary>
		/// ARoleList is null unless OK is pressed; then it holds the checked roles.
		/// </summary>
		public bool ShowDialog(COrganDefine AOrganDefine, out CRoleList ARoleList)
		{
			// Assigning the out value first leaves it defined on every return path.
			ARoleList = null;
			m_RoleListView.Items.Clear();
			m_RoleList.Clear();
			// The list handed back is this same field, so a result a caller kept from an earlier
			// call is emptied here.
			m_SelectRoleList.Clear();
			SetListView();
			if (ShowDialog() == DialogResult.OK)
			{
				ARoleList = m_SelectRoleList;
				return true;
			}
			return false;
		}

		/// <summary>
		/// A user with no organisation code sees every role; otherwise only the roles of the user's
		/// own organisation. Roles and list items are added in pairs, so their indexes match.
		/// </summary>
		private void SetListView()
		{
			// A missing user or role manager leaves the list empty and OK returns no roles.
			IUserInfo userInfo = OrganManagerPlatform.LocalUserInfo;
			CRoleManager roles = OrganManagerPlatform.RoleManager;
			if (userInfo == null || roles == null)
			{
				return;
			}
			if (string.IsNullOrEmpty(userInfo.OrganCode))
			{
				roles.Load();
				foreach (CRoleDefine role in roles)
				{
					AddListItem(role);
				}
			}
			else
			{
				// An unknown organisation code, or an organisation with no role list, also leaves
				// the list empty.
				COrganDefine organ = OrganManagerPlatform.OrganManager.FindObject(userInfo.OrganCode);
				COrganRoleList organRoles = organ == null ? null : organ.QueryRoleList();
				if (organRoles != null)
				{
					foreach (COrganRole organRole in organRoles)
					{
						// AddListItem skips a null role, adding neither a role nor an item, so the
						// indexes stay paired.
						AddListItem(roles.QueryRole(organRole.RoleCode));
					}
				}
			}
		}

		private void AddListItem(CRoleDefine ARole)
		{
			if (ARole != null)
			{
				m_RoleList.Add(ARole);
				m_RoleListView.Items.Add(ARole.Name, false);
			}
		}

		private void m_btnOk_Click(object sender, EventArgs e)
		{
			// CheckedIndices gives positions in the CheckedListBox, which equal positions in
			// m_RoleList because of the paired adds.
			foreach (int index in m_RoleListView.CheckedIndices)
			{
				m_SelectRoleList.Add(m_RoleList[index]);
			}
			// Setting DialogResult closes the modal dialog, and ShowDialog then returns OK.
			DialogResult = DialogResult.OK;
		}

		private void m_btnCancel_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
		}
	}
}
