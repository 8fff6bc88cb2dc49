/*
 * Lists the users of one organ definition and lets the user add, edit, view and delete them
 * through context menus and double-click. It can also open the application user-settings dialog.
 * InitView stores the organ, reloads the list from QueryUserDefineList with each item's Tag
 * holding its CUserDefine, and installs the menu for creating users. The menu is then switched on
 * each mouse release. A right-button release picks the edit menu when an item is selected and the
 * create menu otherwise, and any other button removes the menu. Edits go through one cached
 * frmUserProperty dialog and are persisted with OrganDefine.SaveUser, and the list changes only
 * when that save returns true.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using quaveTia.Common;
using TalbeRex;
using Albelia.Common.Client;

namespace TalbeRex
{
    /// <summary>
    /// 显示用户信息视图
    /// </summary>
    public partial class frmUserManagerView : CBaseView
    {
        #region CPrivateMember
        /// <summary>
        /// 机构管理平台
        /// </summary>
        private COrganMangerPlatform m_OrganManagerPlatform;
        /// <summary>
        /// 应用产品管理器
        /// </summary>
        private CAppDefineManager m_AppProductManager;
        //机构定义
        private COrganDefine m_OrganDefine;
        /// <summary>
        /// 用户属性视图
        /// </summary>
        private frmUserProperty UserPropertyDlg;
        #endregion 

        #region CProperties
        protected COrganMangerPlatform OrganManagerPlatform
        {
            get { return m_OrganManagerPlatform; }
        }

        protected CAppDefineManager AppProductManager
        {
            // Given in the constructor and used only to open frmUserSettings.
            get { return m_AppProductManager; }
        }

        /// <summary>
        /// 机构信息
        /// </summary>
        public COrganDefine OrganDefine
        {
            get { return m_OrganDefine; }
            // Only stores the organ. Unlike InitView, setting it does not reload the list.
            set
            {
                m_OrganDefine = value;
            }
        }
        #endregion 

        public frmUserManagerView(COrganMangerPlatform AOrganManagerPlatform, CAppDefineManager AppProductManager)
        {
            // Must be set before any menu is built, since CreateNewUserContextMenu reads AppRole
            // from it.
            m_OrganManagerPlatform = AOrganManagerPlatform;
            m_AppProductManager = AppProductManager;

            InitializeComponent();
        }

        public void InitView(COrganDefine AOrganDefine)
        {
            //清除列表
            UserListView.Clear();

            // The organ is stored after the list is cleared, even when it is null.
            m_OrganDefine = AOrganDefine;

            UserListView.ContextMenuStrip = CreateNewUserContextMenu();

            CUserList UserDefineList;

            // Users are loaded only when CheckMethodParameters accepts the organ and the stored
            // organ is non-null; otherwise the list stays empty.
            if (CCommonOperation.CheckMethodParameters(AOrganDefine) && OrganDefine != null)
            {
                UserDefineList = OrganDefine.QueryUserDefineList();

                if (UserDefineList != null && UserDefineList.Count > 0)
                {
                    SetView(UserDefineList);
                }
            }
        }

        /// <summary>
        /// 编辑用户信息定义
        /// </summary>
        /// <returns></returns>
        private ContextMenuStrip EditUserContextMenu()
        {
            ContextMenuStrip Result = null;

            Result = new ContextMenuStrip();

            ToolStripItem TempItem = null;

            // A new edit menu is built on every call, so handlers are wired only to fresh items.
            TempItem = Result.Items.Add("删除用户");
            TempItem.Click += new EventHandler(m_btnDeleteUser_Click);
            Result.Items.Add(TempItem);

            TempItem = Result.Items.Add("修改用户");
            TempItem.Click += new EventHandler(m_btnModifyUser_Click);
            Result.Items.Add(TempItem);

            return Result;
        }

        /// <summary>
        /// 编辑用户信息定义
        /// </summary>
        /// <returns></returns>
        private ContextMenuStrip CreateNewUserContextMenu()
        {
            ContextMenuStrip Result = null;

            Result = new ContextMenuStrip();

            ToolStripItem TempItem = null;

            TempItem = Result.Items.Add("新增用户");
            TempItem.Click += new EventHandler(m_btnNewUser_Click);
            Result.Items.Add(TempItem);

            // the products' user licences (frmUserSettings), for a role shown their menu
            if (new CAppPermissionService(OrganManagerPlatform.AppRole).IsDisplayUserLicensesMenu)
            {
                // Without that permission, the create menu holds only the new-user item.
                TempItem = Result.Items.Add("应用系统用户设置");
                TempItem.Click += new EventHandler(m_btnUserSettings_Click);
            }

            return Result;
        }

        private void SetView(CUserList AList)
        {
            if (AList != null)
            {
                foreach (CUserDefine tempUser in AList)
                {
                    // The item shows the full name with image 0, the single user icon.
                    System.Windows.Forms.ListViewItem tempItem = UserListView.Items.Add(tempUser.UserFullname, 0);
                    tempItem.ImageIndex = 0;
                    tempItem.Tag = tempUser;
                }
            }
        }

        /// <summary>
        /// 得到用户属性对话框
        /// </summary>
        /// <returns></returns>
        private frmUserProperty GetUserPropertyDlg()
        {
            // A single dialog is created on first use and reused for the add, edit and read-only
            // modes.
            if (UserPropertyDlg == null)
            {
                UserPropertyDlg = new frmUserProperty(OrganManagerPlatform);
            }

            return UserPropertyDlg;
        }

        /// <summary>
        /// 增加用户
        /// </summary>
        private void CreateUser()
        {
            if (OrganDefine != null)
            {
                CUserDefine tempUser = OrganDefine.CreateUserDefine();
                // The organ code is set explicitly, so the new user belongs to the organ shown.
                tempUser.OrganCode = OrganDefine.OrganCode;
                frmUserProperty PropertyDlg = GetUserPropertyDlg();

                // The user is passed by ref, so the item added below uses whatever object the
                // dialog hands back.
                if (PropertyDlg.ShowDialog(OrganDefine, ref tempUser, MaintenanceFlag.Add))
                {
                    // The item is added only if SaveUser succeeds. A failed save adds nothing and
                    // shows no message.
                    if (OrganDefine.SaveUser())
                    {
                        System.Windows.Forms.ListViewItem tempItem = UserListView.Items.Add(tempUser.UserFullname);

                        tempItem.ImageIndex = 0;

                        tempItem.Tag = tempUser;
                    }
                }
                else
                {
                    // When the dialog is cancelled, the organ's pending edit is discarded with
                    // CancelEdit.
                    OrganDefine.CancelEdit();
                }
            }

        }

        /// <summary>
        /// 修改用户信息
        /// </summary>
        /// <param name="AUserDefine"></param>
        /// <param name="AMaintenanceFlag"></param>
        private void UpdateUserDefine(CUserDefine AUserDefine, MaintenanceFlag AMaintenanceFlag)
        {
            if (OrganDefine != null)
            {
                frmUserProperty PropertyDlg = GetUserPropertyDlg();
                // Read-only mode from a double-click also takes this path, so confirming the
                // dialog still calls SaveUser.
                if (!PropertyDlg.ShowDialog(OrganDefine, ref AUserDefine, AMaintenanceFlag))
                {
                    this.OrganDefine.CancelUserEdit();

                    return;
                }
                // After a successful save, the selected item's text is refreshed, since the name
                // may have changed. Its Tag is reset because the ref argument may now be a
                // different object.
                if (!OrganDefine.SaveUser())
                    ShowSystemMessage("保存失败");
                else if (UserListView.SelectedItems.Count > 0)
                {
                    UserListView.SelectedItems[0].Text = AUserDefine.UserFullname;
                    UserListView.SelectedItems[0].Tag = AUserDefine;
                }
            }
        }

        /// <summary>
        /// 删除用户
        /// </summary>
        /// <param name="AUserDefine"></param>
        private bool DeleteUserDefine(CUserDefine AUserDefine)
        {
            bool Result = false;

            if (OrganDefine != null)
            {
                if (MessageBox.Show("是否删除用户?", "系统提示", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes)
                {
                    this.OrganDefine.DeleteUser(AUserDefine);

                    // Result is true only if the user confirmed and SaveUser persisted the
                    // deletion.
                    Result = OrganDefine.SaveUser();
                    if (!Result)
                    {
                        this.ShowSystemMessage("删除失败！");
                    }
                }
            }

            return Result;
        }

        private void m_btnNewUser_Click(object sender, EventArgs e)
        {
            CreateUser();
        }

        private void m_btnUserSettings_Click(object sender, EventArgs e)
        {
            // The using block disposes the dialog after it closes, so each click opens a new one.
            using (frmUserSettings UserSettingsDlg = new frmUserSettings(OrganManagerPlatform, AppProductManager))
            {
                UserSettingsDlg.ShowDialog();
            }
        }

        private void m_btnDeleteUser_Click(object sender, EventArgs e)
        {
            if (UserListView.SelectedItems.Count > 0)
            {
                System.Windows.Forms.ListViewItem tempItem = UserListView.SelectedItems[0];
                // Tags are set in SetView and CreateUser, so each item's Tag is a CUserDefine.
                CUserDefine tempUser = (CUserDefine)tempItem.Tag;
                if (DeleteUserDefine(tempUser))
                {
                    UserListView.Items.Remove(tempItem);
                }
            }
        }

        private void m_btnModifyUser_Click(object sender, EventArgs e)
        {
            if (UserListView.SelectedItems.Count > 0)
            {
                CUserDefine tempUser = (CUserDefine)UserListView.SelectedItems[0].Tag;

                UpdateUserDefine(tempUser, MaintenanceFlag.Edit);
            }
        }

        private void UserListView_DoubleClick(object sender, EventArgs e)
        {
            if (UserListView.SelectedItems.Count > 0)
            {
                CUserDefine tempUser = (CUserDefine)UserListView.SelectedItems[0].Tag;

                // Double-clicking opens the same property dialog in read-only mode.
                UpdateUserDefine(tempUser, MaintenanceFlag.ReadOnly);
            }
        }

        private void UserListView_MouseClick(object sender, MouseEventArgs e)
        {
        }

        private void UserListView_ItemActivate(object sender, EventArgs e)
        {
            // Activating an item installs the edit menu.
            UserListView.ContextMenuStrip = EditUserContextMenu();
        }

        private void UserListView_MouseUp(object sender, MouseEventArgs e)
        {
            // Any release other than the right button clears the menu, so the next right click
            // rebuilds it.
            if (e.Button != MouseButtons.Right)
            {
                this.UserListView.ContextMenuStrip = null;
                return;
            }

            // The menu is chosen by whether an item is selected when the button is released.
            if (UserListView.SelectedItems.Count > 0)
            {
                UserListView.ContextMenuStrip = EditUserContextMenu();
            }
            else
            {
                UserListView.ContextMenuStrip = CreateNewUserContextMenu();
            }
        }
    }
}
