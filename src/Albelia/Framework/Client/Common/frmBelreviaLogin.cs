/*
 * Shows a modal login dialog for local or remote users and hands the entered credentials back to
 * the caller. ShowDialog(ref ...) picks or creates a property editor for the user type, fills the
 * account combo through OnAdjustLoginMode and SetUserInfo, then runs the form modally, and
 * AdjustFormControlSize rearranges the layout on Shown. The Enter key and the login label go
 * through CheckUser and CheckPsw to UserLogin, which writes the trimmed inputs into m_LoginInfo
 * and closes the form with OK. ShowDialog copies those inputs to the caller only on OK. A custom
 * window message can switch between local and server mode while the dialog is open, which reloads
 * the account list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using quaveTia.Common;
using quaveTia.Common.Client;
using quaveTia.Client;
using quaveTia.Client.Common;
using Albelia.Framework.Client.Common.Properties;
using Albelia.Framework.Client.Common;
using System.Diagnostics;

namespace Albelia.Framework.Client.Common
{
    /// <summary>
    /// 新用户登录视图。
    /// </summary>
    public class frmBelreviaLogin : Form
    {
        #region 字段

        private const string m_RootNode = "configuration";
        private const string m_AlbeliaAppSettings = "AlbeliaAppSettings";

        #endregion

        #region 控件

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel m_pnlMain;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.TextBox m_txtActivateCode;
        private System.Windows.Forms.TextBox m_txtPassword;
        private System.Windows.Forms.ComboBox m_cboAccounts;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.LinkLabel m_linkLbl;
        private System.Windows.Forms.ToolTip m_tipUser;
        private System.Windows.Forms.ToolTip m_tipPsw;
        private System.Windows.Forms.Label m_lblLogin;
        private System.Windows.Forms.Label m_lblCancel;
        private System.Windows.Forms.Label m_lblProp;
        private System.Windows.Forms.ToolTip m_tipActivateCode;
        private System.Windows.Forms.ToolTip m_tipLogin;

        #endregion

        #region 私有变量

        private quaveTia.Common.ISysConfigRole m_SysConfigRole;

        /// <summary>
        /// Holds the current entry: a list entry chosen in SetUserInfo or through the combo, or the
        /// caller's object from ShowDialog. UserLogin overwrites its fields with the typed values.
        /// </summary>
        private quaveTia.Client.Common.CLoginInfo m_LoginInfo;
        private quaveTia.Common.CHelperContainer m_HelperContainer = new CHelperContainer();
        /// <summary>
        /// The editor last returned by GetPropView; it stays null until PropEditor is first read.
        /// </summary>
        private frmPropEditor m_PropView = null;
        /// <summary>
        /// Created lazily by GetPropView and then reused: one editor serves local users and the
        /// other serves every other user type.
        /// </summary>
        private frmPropEditor m_LocalPropView = null;
        private frmPropEditor m_RemotePropView = null;
        private ESysUserType m_UserType = ESysUserType.utRemote;
        private string m_AppName = String.Empty;
        private string m_ConfigFileName = String.Empty;
        /// <summary>
        /// Set by the cancel label so that FormClosing does not run CloseDlg a second time.
        /// </summary>
        private bool m_IsCancel = false;

        private bool m_IsExpended = false;//界面是否打开

        private int AccountTop = 0;
        private int PasswordTop = 0;
        /// <summary>
        /// While BeginUpdate is in effect, SelectedIndexChanged and the combo's Enter key are
        /// ignored, so SetUserInfo can refill the combo without overwriting m_LoginInfo.
        /// </summary>
        CUpdateControl m_AccountControl = new CUpdateControl();
        /// <summary>
        /// The last list passed to SetUserInfo. Combo indexes map onto those of its entries that
        /// have a LoginName.
        /// </summary>
        private List<CLoginInfo> m_UserList;

        #endregion

        #region 私有方法

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmBelreviaLogin));
            this.m_pnlMain = new System.Windows.Forms.Panel();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.m_txtActivateCode = new System.Windows.Forms.TextBox();
            this.m_txtPassword = new System.Windows.Forms.TextBox();
            this.m_cboAccounts = new System.Windows.Forms.ComboBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.m_linkLbl = new System.Windows.Forms.LinkLabel();
            this.m_tipUser = new System.Windows.Forms.ToolTip(this.components);
            this.m_tipPsw = new System.Windows.Forms.ToolTip(this.components);
            this.m_lblLogin = new System.Windows.Forms.Label();
            this.m_lblCancel = new System.Windows.Forms.Label();
            this.m_lblProp = new System.Windows.Forms.Label();
            this.m_tipActivateCode = new System.Windows.Forms.ToolTip(this.components);
            this.m_tipLogin = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // m_pnlMain
            // 
            this.m_pnlMain.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_pnlMain.Location = new System.Drawing.Point(-2, 383);
            this.m_pnlMain.Name = "m_pnlMain";
            this.m_pnlMain.Size = new System.Drawing.Size(561, 141);
            this.m_pnlMain.TabIndex = 28;
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "Cancel.ico");
            this.imageList1.Images.SetKeyName(1, "Ok.ico");
            // 
            // m_txtActivateCode
            // 
            this.m_txtActivateCode.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_txtActivateCode.Location = new System.Drawing.Point(353, 252);
            this.m_txtActivateCode.Name = "m_txtActivateCode";
            this.m_txtActivateCode.Size = new System.Drawing.Size(194, 21);
            this.m_txtActivateCode.TabIndex = 20;
            this.m_tipActivateCode.SetToolTip(this.m_txtActivateCode, "\r\n");
            this.m_txtActivateCode.Enter += new System.EventHandler(this.m_txtActivateCode_Enter);
            this.m_txtActivateCode.KeyUp += new System.Windows.Forms.KeyEventHandler(this.m_txtActivateCode_KeyUp);
            // 
            // m_txtPassword
            // 
            this.m_txtPassword.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_txtPassword.Location = new System.Drawing.Point(353, 227);
            this.m_txtPassword.Name = "m_txtPassword";
            this.m_txtPassword.PasswordChar = '*';
            this.m_txtPassword.Size = new System.Drawing.Size(194, 21);
            this.m_txtPassword.TabIndex = 19;
            this.m_txtPassword.KeyUp += new System.Windows.Forms.KeyEventHandler(this.m_txtPassword_KeyUp);
            this.m_txtPassword.TextChanged += new System.EventHandler(this.m_txtPassword_TextChanged);
            // 
            // m_cboAccounts
            // 
            this.m_cboAccounts.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_cboAccounts.FormattingEnabled = true;
            this.m_cboAccounts.Location = new System.Drawing.Point(353, 202);
            this.m_cboAccounts.Name = "m_cboAccounts";
            this.m_cboAccounts.Size = new System.Drawing.Size(194, 20);
            this.m_cboAccounts.TabIndex = 18;
            this.m_cboAccounts.SelectedIndexChanged += new System.EventHandler(this.m_cboAccounts_SelectedIndexChanged);
            this.m_cboAccounts.KeyUp += new System.Windows.Forms.KeyEventHandler(this.m_cboAccounts_KeyUp);
            // 
            // pictureBox1
            // 
            this.pictureBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(-2, 0);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(563, 334);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox1.TabIndex = 23;
            this.pictureBox1.TabStop = false;
            // 
            // m_linkLbl
            // 
            this.m_linkLbl.AutoSize = true;
            this.m_linkLbl.BackColor = System.Drawing.Color.White;
            this.m_linkLbl.DisabledLinkColor = System.Drawing.Color.Transparent;
            this.m_linkLbl.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.m_linkLbl.LinkColor = System.Drawing.Color.Red;
            this.m_linkLbl.Location = new System.Drawing.Point(471, 312);
            this.m_linkLbl.Name = "m_linkLbl";
            this.m_linkLbl.Size = new System.Drawing.Size(80, 17);
            this.m_linkLbl.TabIndex = 30;
            this.m_linkLbl.TabStop = true;
            this.m_linkLbl.Text = "软体使用说明";
            this.m_linkLbl.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.m_linkLbl_LinkClicked);
            // 
            // m_tipUser
            // 
            this.m_tipUser.IsBalloon = true;
            this.m_tipUser.ShowAlways = true;
            this.m_tipUser.Popup += new System.Windows.Forms.PopupEventHandler(this.m_tipUser_Popup);
            // 
            // m_tipPsw
            // 
            this.m_tipPsw.IsBalloon = true;
            this.m_tipPsw.ShowAlways = true;
            // 
            // m_lblLogin
            // 
            this.m_lblLogin.BackColor = System.Drawing.Color.Transparent;
            this.m_lblLogin.Image = ((System.Drawing.Image)(resources.GetObject("m_lblLogin.Image")));
            this.m_lblLogin.Location = new System.Drawing.Point(353, 281);
            this.m_lblLogin.Name = "m_lblLogin";
            this.m_lblLogin.Size = new System.Drawing.Size(70, 22);
            this.m_lblLogin.TabIndex = 32;
            this.m_lblLogin.Text = "登录";
            this.m_lblLogin.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.m_lblLogin.MouseLeave += new System.EventHandler(this.m_lblLogin_MouseLeave);
            this.m_lblLogin.Click += new System.EventHandler(this.m_lblLogin_Click);
            this.m_lblLogin.MouseMove += new System.Windows.Forms.MouseEventHandler(this.m_lblLogin_MouseMove);
            // 
            // m_lblCancel
            // 
            this.m_lblCancel.BackColor = System.Drawing.Color.Transparent;
            this.m_lblCancel.Image = ((System.Drawing.Image)(resources.GetObject("m_lblCancel.Image")));
            this.m_lblCancel.Location = new System.Drawing.Point(477, 281);
            this.m_lblCancel.Name = "m_lblCancel";
            this.m_lblCancel.Size = new System.Drawing.Size(70, 22);
            this.m_lblCancel.TabIndex = 34;
            this.m_lblCancel.Text = "取消";
            this.m_lblCancel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.m_lblCancel.MouseLeave += new System.EventHandler(this.m_lblCancel_MouseLeave);
            this.m_lblCancel.Click += new System.EventHandler(this.m_lblCancel_Click);
            this.m_lblCancel.MouseMove += new System.Windows.Forms.MouseEventHandler(this.m_lblCancel_MouseMove);
            // 
            // m_lblProp
            // 
            this.m_lblProp.BackColor = System.Drawing.Color.Transparent;
            this.m_lblProp.Image = ((System.Drawing.Image)(resources.GetObject("m_lblProp.Image")));
            this.m_lblProp.Location = new System.Drawing.Point(277, 281);
            this.m_lblProp.Name = "m_lblProp";
            this.m_lblProp.Size = new System.Drawing.Size(70, 22);
            this.m_lblProp.TabIndex = 35;
            this.m_lblProp.Text = "展开";
            this.m_lblProp.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.m_lblProp.Visible = false;
            this.m_lblProp.MouseLeave += new System.EventHandler(this.m_lblProp_MouseLeave);
            this.m_lblProp.Click += new System.EventHandler(this.m_lblProp_Click);
            this.m_lblProp.MouseMove += new System.Windows.Forms.MouseEventHandler(this.m_lblProp_MouseMove);
            // 
            // m_tipActivateCode
            // 
            this.m_tipActivateCode.IsBalloon = true;
            this.m_tipActivateCode.ShowAlways = true;
            // 
            // m_tipLogin
            // 
            this.m_tipLogin.IsBalloon = true;
            this.m_tipLogin.ShowAlways = true;
            // 
            // frmBelreviaLogin
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(559, 333);
            this.Controls.Add(this.m_lblProp);
            this.Controls.Add(this.m_lblCancel);
            this.Controls.Add(this.m_lblLogin);
            this.Controls.Add(this.m_linkLbl);
            this.Controls.Add(this.m_pnlMain);
            this.Controls.Add(this.m_txtActivateCode);
            this.Controls.Add(this.m_txtPassword);
            this.Controls.Add(this.m_cboAccounts);
            this.Controls.Add(this.pictureBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmBelreviaLogin";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "frmBelreviaLogin";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmBelreviaLogin_FormClosed);
            this.Shown += new System.EventHandler(this.frmBelreviaLogin_Shown);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmBelreviaLogin_FormClosing);
            this.Load += new System.EventHandler(this.frmBelreviaLogin_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// Reading this property also switches m_PropView to the editor for the current m_UserType
        /// and creates that editor on first use.
        /// </summary>
        private frmPropEditor PropEditor
        {
            get
            {
                return this.GetPropView(this.m_UserType);
            }
        }

        #endregion

        /// <summary>
        /// 构造方法。[Constructor]
        /// </summary>
        public frmBelreviaLogin()
        {
            InitializeComponent();
            // Captions are passed through LanguageConvert after InitializeComponent so they
            // replace the designer texts.
            m_lblProp.Text = CCommonOperation.LanguageConvert("更多>>");
            m_lblLogin.Text = CCommonOperation.LanguageConvert("确定");
            m_lblCancel.Text = CCommonOperation.LanguageConvert("取消");
            m_linkLbl.Text = CCommonOperation.LanguageConvert("软体使用说明");
        }

        /// <summary>
        /// 构造方法。[Constructor]
        /// </summary>
        /// <param name="ASysConfigRole"></param>
        public frmBelreviaLogin(ISysConfigRole ASysConfigRole, ESysUserType AUserType)
            : this()
        {
            m_SysConfigRole = ASysConfigRole;
            // The type given here is replaced by the one passed to ShowDialog.
            this.m_UserType = AUserType;
        }


        protected override void WndProc(ref System.Windows.Forms.Message m)
        {
            // The base handler runs first, so every message keeps its normal processing; only
            // AdjustLoginModeMessage gets extra handling.
            base.WndProc(ref m);
            if (m.Msg == (int)SWndProcessMessageID.AdjustLoginModeMessage)
            {
                IntPtr obj = m.LParam;
                // An LParam of 1 means local login; any other value, including 0, means server
                // mode.
                int islocalLogin = obj.ToInt32();
                bool isLocal = islocalLogin == 1;
                OnAdjustLoginModeEvent OnAdjustLoginMode
                    = new OnAdjustLoginModeEvent(this.OnAdjustLoginMode);
                // The current m_UserType is passed, not any value from the message. WndProc runs
                // on the form's thread, so Invoke here executes the call synchronously.
                this.Invoke(OnAdjustLoginMode, new object[] { m_UserType, isLocal });
            }
        }
        private void OnAdjustLoginMode(ESysUserType AUserType, bool AIsLocalLogin)
        {
            //当前需要重新设置登录器外观
            List<CLoginInfo> currList = null;
            // Only a local user type distinguishes local mode from server mode; for remote users
            // the list is always reloaded.
            if (this.m_UserType == ESysUserType.utLocal)
            {
                //本地模式
                if (AIsLocalLogin)
                {
                    {
                        this.m_cboAccounts.Enabled = true;
                        this.m_txtPassword.Enabled = true;
                        // The combo and the password are cleared before reloading, so no previous
                        // account or password remains.
                        this.m_cboAccounts.Items.Clear();
                        this.m_txtPassword.Text = String.Empty;
                    }
                    //读取当前的用户信息
                    CLoginUserHelper.FindAllLoginName(AUserType, ref currList);
                    this.SetUserInfo(currList, AIsLocalLogin);
                }
                else
                {
                    //服务器模式
                    {
                        this.m_cboAccounts.Enabled = false;
                        this.m_txtPassword.Enabled = false;
                    }
                    // With a null list, SetUserInfo builds a single default account for this mode.
                    this.SetUserInfo(null, AIsLocalLogin);
                }
            }
            else
            {
                //远程模式
                CLoginUserHelper.FindAllLoginName(AUserType, ref currList);
                this.SetUserInfo(currList, AIsLocalLogin);
            }
        }

        private void AdjustFormControlSize()
        {
            // Centers the login label between the left edge of the prop label and the right edge
            // of the cancel label. With the designer values, (477+70-277)/2 - 70/2 = 135 - 35 =
            // 100, so the label moves to 277+100 = 377.
            int diff = ((m_lblCancel.Left + m_lblCancel.Width - m_lblProp.Left) / 2) - (m_lblLogin.Width / 2);
            m_lblLogin.Left = m_lblProp.Left + diff;
            this.m_lblProp.Visible = true;
            if (m_UserType == ESysUserType.utLocal)
            {
                //调整控件大小
                this.Text = CCommonOperation.LanguageConvert("本地用户登录");
                this.m_txtActivateCode.Visible = false;
                this.pictureBox1.Image = Properties.Resources.main_local;
                this.m_linkLbl.Visible = false;
                // The order matters: the combo takes the password row first, then the password
                // takes the hidden activation-code row (202→227 and 227→252). Swapping the two
                // lines would put both controls at 252.
                this.m_cboAccounts.Top = this.m_txtPassword.Top;
                this.m_txtPassword.Top = this.m_txtActivateCode.Top;
            }
            else
            {
                //显示开通码处理
                //验证码的处理
                this.Text = CCommonOperation.LanguageConvert("远程会员登录");
                m_txtActivateCode.Visible = true;
                this.m_linkLbl.Visible = true;
            }
            // Focus goes to the account combo in both modes.
            this.m_cboAccounts.Focus();
            this.Refresh();
        }

        private void UserLogin()
        {
            //先检验用户名密码是否存在,
            if (this.CheckUser() && this.CheckPsw())
            {
                // m_PropView is set once PropEditor has been read, which ShowDialog does before
                // the dialog opens; the editor's SaveDefaultValue is called with -1.
                if (m_PropView != null)
                {
                    this.PropEditor.SaveDefaultValue(-1);
                }

                // These writes go into whatever object m_LoginInfo refers to, so the chosen list
                // entry itself is changed; ShowDialog then copies it to the caller.
                m_LoginInfo.LoginName = m_cboAccounts.Text.Trim();
                m_LoginInfo.Password = m_txtPassword.Text.Trim();
                m_LoginInfo.VerifyCode = m_txtActivateCode.Text.Trim();
                // The typed login name is stored as the default user for this application role and
                // user type.
                CUserLicensesManager.SetDefaultUser(m_SysConfigRole.AppRole, m_UserType, m_LoginInfo.LoginName);
                // Setting DialogResult on a modal form closes it and makes ShowDialog return this
                // value.
                this.DialogResult = DialogResult.OK;
            }
            else
            {
                // Setting Cancel here also closes the modal dialog.
                this.DialogResult = DialogResult.Cancel;
            }
        }


        private void DisposeToolTip()
        {
            this.m_tipActivateCode.Active = false;
            this.m_tipActivateCode.Dispose();

            m_tipLogin.Active = false;
            m_tipLogin.Dispose();

            this.m_tipPsw.Active = false;
            this.m_tipPsw.Dispose();

            this.m_tipUser.Active = false;
            this.m_tipUser.Dispose();
        }

        private bool ContainsLoginName(string ALoginName)
        {
            bool result = false;
            return result;
        }
        /// <summary>
        /// The combo lists the entries of m_UserList that have a LoginName, in list order; entries
        /// with an empty LoginName are skipped.
        /// </summary>
        public void SetUserInfo(List<CLoginInfo> AList, bool AIsLocalLogin)
        {
            this.m_UserList = AList;
            // A null list and an empty list both fall through to the else branch.
            if (AList != null && AList.Count > 0)
            {
                try
                {
                    // BeginUpdate makes SelectedIndexChanged ignore the index changes below;
                    // EndUpdate in the finally block lifts this even if filling throws.
                    m_AccountControl.BeginUpdate();
                    m_cboAccounts.Items.Clear();
                    foreach (var aUser in AList)
                    {
                        if (!String.IsNullOrEmpty(aUser.LoginName))
                        {
                            m_cboAccounts.Items.Add(aUser.LoginName);
                        }
                    }
                    if (m_cboAccounts.Items.Count > 0)
                    {
                        // The first list entry is the fallback, even when its LoginName is empty
                        // and it does not appear in the combo.
                        this.m_LoginInfo = this.m_UserList[0];
                        // The loop does not stop at a match, so when several entries are default
                        // the last one wins. For example, defaults at list positions 1 and 3 leave
                        // m_LoginInfo on entry 3 and select its name. IndexOf finds the first
                        // combo item with that name, so a duplicate name selects the earlier item.
                        for (int i = 0; i < AList.Count; i++)
                        {
                            var aUser = AList[i];
                            if (aUser.IsDefault)
                            {
                                this.m_LoginInfo = aUser;
                                m_cboAccounts.SelectedIndex = m_cboAccounts.Items.IndexOf(aUser.LoginName);
                            }
                        }
                        // When there is no default entry, the first combo item is selected while
                        // m_LoginInfo stays on list entry 0.
                        if (m_cboAccounts.SelectedIndex < 0)
                        {
                            m_cboAccounts.SelectedIndex = 0;
                        }
                    }
                }
                finally
                {
                    m_AccountControl.EndUpdate();
                    // Outside local login, the password box gets a fixed value whichever account
                    // is selected.
                    if (!AIsLocalLogin)
                    {
                        this.m_txtPassword.Text = "888888";
                    }
                }
            }
            else
            {
                // An empty list is handled only for a local user type in server mode; in every
                // other case the combo keeps its current items.
                if (this.m_UserType == ESysUserType.utLocal)
                {
                    if (!AIsLocalLogin)
                    {
                        if (AList == null)
                        {
                            AList = new List<CLoginInfo>();
                        }
                        m_LoginInfo = new CLoginInfo();
                        m_LoginInfo.LoginName = "admin";
                        m_LoginInfo.Password = "888888";
                        m_LoginInfo.VerifyCode = String.Empty;
                        m_LoginInfo.IsDefault = true;
                        AList.Add(m_LoginInfo);
                        // The recursive call sees one entry, takes the first branch and selects
                        // the built account, so the recursion ends after one level.
                        SetUserInfo(AList, AIsLocalLogin);
                    }
                }
            }
        }

        /// <summary>
        /// 显示登录器。
        /// </summary>
        /// <param name="ALoginInfo"></param>
        /// <param name="AUserType"></param>
        /// <returns></returns>
        public bool ShowDialog(ref CLoginInfo ALoginInfo, ESysUserType AUserType, bool AIsLocalLogin)
        {
            bool result = false;
            // The type must be set before PropEditor is read so that the matching editor is
            // chosen.
            this.m_UserType = AUserType;
            // The panel is cleared before the editor adds its view, so a view left from another
            // user type is removed.
            this.m_pnlMain.Controls.Clear();
            DialogResult dialogResult = DialogResult.Cancel;
            this.PropEditor.ShowView(this.m_pnlMain);
            try
            {
                CFormSysMenuContorl.FlashWindow(this.Handle, true);
                // An m_LoginInfo already chosen by an earlier call or by a mode message is kept;
                // the caller's object is used only when none exists yet.
                if (this.m_LoginInfo == null)
                {
                    this.m_LoginInfo = ALoginInfo;
                }
                // The combo is filled before the form is shown, so the default account is already
                // selected when the form appears.
                OnAdjustLoginMode(AUserType, AIsLocalLogin);
                try
                {
                    dialogResult = this.ShowDialog();
                }
                catch
                {
                    // An exception thrown from the modal loop is passed to the outer handler,
                    // so the fields below are not copied to the caller.
                    throw;
                }
                if (dialogResult == DialogResult.OK)
                {
                    // Only these three fields are copied back; on Cancel the caller's object is
                    // left unchanged.
                    ALoginInfo.LoginName = this.m_LoginInfo.LoginName;
                    ALoginInfo.Password = m_LoginInfo.Password;
                    ALoginInfo.VerifyCode = m_LoginInfo.VerifyCode;
                    result = true;
                }
            }
            catch (Exception error)
            {
                // Errors from setup or from the modal loop are shown in a message box instead of
                // reaching the caller. dialogResult then stays Cancel unless the loop had already
                // returned.
                MessageBox.Show(error.Message);
            }
            // The return value depends on dialogResult alone.
            result = dialogResult == DialogResult.OK;
            return result;
        }

        /// <summary>
        /// Any type other than utLocal, including utNone, shares the remote editor. Each editor is
        /// built with the form's Handle and a ref to m_LoginInfo as it stands when the editor is
        /// created.
        /// </summary>
        private frmPropEditor GetPropView(ESysUserType AUserType)
        {
            {
                if (AUserType == ESysUserType.utLocal)
                {
                    if (this.m_LocalPropView == null)
                    {
                        this.m_LocalPropView = new frmPropEditor(this.Handle, this.m_SysConfigRole, AUserType, ref this.m_LoginInfo);
                    }
                    this.m_PropView = m_LocalPropView;
                }
                else
                {
                    if (this.m_RemotePropView == null)
                    {

                        this.m_RemotePropView = new frmPropEditor(this.Handle, m_SysConfigRole, AUserType, ref this.m_LoginInfo);
                    }
                    this.m_PropView = m_RemotePropView;
                }
            }
            return this.m_PropView;
        }

        private void m_btnCancel_Click(object sender, EventArgs e)
        {

        }

        private void m_btnOK_Click(object sender, EventArgs e)
        {
        }

        private void frmBelreviaLogin_Shown(object sender, EventArgs e)
        {
            // Layout is adjusted on Shown, after ShowDialog has set m_UserType.
            AdjustFormControlSize();
        }

        private void m_txtActivateCode_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                // Enter in the activation-code box submits the form; this box is the last field in
                // remote mode.
                this.Login();
            }
        }

        private void m_btnExpend_Click(object sender, EventArgs e)
        {

        }
        private void ExpendView()
        {
            if (this.m_IsExpended)
            {
                this.m_lblProp.Text = CCommonOperation.LanguageConvert("更多>>");
                // The form grows or shrinks by 200 pixels, the same height given to the panel.
                this.Height -= 200;
                this.m_IsExpended = false;
            }
            else
            {
                this.m_lblProp.Text = CCommonOperation.LanguageConvert("<<精简");
                this.Height += 200;
                // Placing the panel just below the picture puts it in the 200 pixels that were
                // just added.
                this.m_pnlMain.Top = this.pictureBox1.Top + this.pictureBox1.Height;
                this.m_pnlMain.Height = 200;
                this.m_IsExpended = true;
                // Only expanding rebuilds the panel's content; collapsing leaves the panel below
                // the visible area.
                this.m_pnlMain.Controls.Clear();
                this.PropEditor.ShowView(m_pnlMain);
            }
        }

        private void frmBelreviaLogin_Load(object sender, EventArgs e)
        {
            
        }

        private void m_cboAccounts_KeyUp(object sender, KeyEventArgs e)
        {
            // Keys are ignored while the combo is being refilled.
            if (m_AccountControl.IsUpdating == false && e.KeyCode == Keys.Enter)
            {
                this.m_txtPassword.Focus();
            }
        }

        private void m_txtPassword_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                // Enter moves from the password to the activation-code box when that box is shown
                // (remote mode) and submits when it is hidden (local mode).
                if (this.m_txtActivateCode.Visible)
                {
                    this.m_txtActivateCode.Focus();
                }
                else
                {
                    this.Login();
                }
            }
        }
        private void LoginPrompt()
        {
            this.m_tipLogin.Active = true;
            this.m_tipLogin.ShowAlways = false;
            this.m_tipLogin.UseFading = false;
            this.m_tipLogin.IsBalloon = true;
            string msg = CCommonOperation.LanguageConvert("一个会员帐号只能在第一次使用该帐号的电脑上使用");
            Point aPoint = this.m_cboAccounts.Location;
            this.m_tipLogin.Show(msg, this.m_cboAccounts,
                aPoint.X, aPoint.Y, 5000);
        }
        private bool CheckPsw()
        {
            bool result = false;
            // Input made only of whitespace counts as empty, which matches the trimming in
            // UserLogin.
            if (String.IsNullOrEmpty(this.m_txtPassword.Text.Trim()))
            {
                this.m_tipPsw.Active = true;
                this.m_tipPsw.ShowAlways = false;
                this.m_tipPsw.UseFading = false;
                this.m_tipPsw.IsBalloon = true;
                this.m_tipPsw.SetToolTip(m_txtPassword, "需要输入密码");
                // The balloon appears 60,5 pixels inside the box for five seconds, and the box is
                // focused so the user can type at once.
                this.m_tipPsw.Show(CCommonOperation.LanguageConvert("需要输入密码"), this.m_txtPassword, 60, 5, 5000);
                this.m_txtPassword.Focus();
            }
            else
            {
                result = true;
            }
            return result;
        }

        private bool CheckUser()
        {
            bool result = false;
            // Applies the same rule as CheckPsw to the account name, with the balloon shown on the
            // combo.
            if (String.IsNullOrEmpty(this.m_cboAccounts.Text.Trim()))
            {
                this.m_tipUser.Active = true;
                this.m_tipUser.ShowAlways = false;
                this.m_tipUser.UseFading = false;
                this.m_tipUser.IsBalloon = true;
                this.m_tipUser.SetToolTip(m_txtPassword, "需要输入登录名");
                Point aPoint = this.m_cboAccounts.Location;
                this.m_tipUser.Show(CCommonOperation.LanguageConvert("需要输入登录名"), this.m_cboAccounts, 60, 5, 5000);
                this.m_cboAccounts.Focus();
            }
            else
            {
                result = true;
            }
            return result;
        }

        private bool CheckActiveCode()
        {
            bool result = false;
            if (this.m_txtActivateCode.Visible && this.m_txtActivateCode.Enabled)
            {
                if (String.IsNullOrEmpty(this.m_txtActivateCode.Text.Trim()))
                {
                    this.m_tipActivateCode.Active = true;
                    this.m_tipActivateCode.ShowAlways = false;
                    this.m_tipActivateCode.UseFading = false;
                    this.m_tipActivateCode.IsBalloon = true;
                    string msg = CCommonOperation.LanguageConvert("请输入开通码，获取开通码请点击软件使用说明");
                    this.m_tipActivateCode.SetToolTip(m_txtActivateCode, msg);
                    this.m_tipActivateCode.Show(msg, this.m_txtActivateCode, 60, 5, 5000);
                    this.m_txtActivateCode.Focus();
                }
                else
                {
                    result = true;
                }
            }
            else
            {
                result = true;
            }
            return result;
        }

        private void m_linkLbl_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                this.VisitLink();
            }
            catch (Exception error)
            {
                MessageBox.Show(error.Message);
            }
        }

        private void VisitLink()
        {
            this.m_linkLbl.LinkVisited = true;
            // The cast throws if AppRole does not implement IWebList; m_linkLbl_LinkClicked
            // catches this and shows the message.
            IWebList aWebList = (IWebList)this.m_SysConfigRole.AppRole;
            // A null or empty result opens nothing; otherwise Process.Start passes the URL to the
            // shell's default handler.
            string url = aWebList.Find("revert_activatecode");
            if (!String.IsNullOrEmpty(url))
            {
                Process.Start(url);
            }
        }

        private void HelpVisitLink()
        {
        }

        private void m_lblLogin_Click(object sender, EventArgs e)
        {
            this.Login();
        }
        private void Login()
        {
            // The account is checked before the password, so only one balloon appears at a time
            // and focus lands on the first missing field.
            if (this.CheckUser())
            {
                if (this.CheckPsw())
                {
                    UserLogin();
                }
                else
                {
                    m_txtPassword.Focus();
                }
            }
            else
            {
                m_cboAccounts.Focus();
            }
        }

        private void m_lblCancel_Click(object sender, EventArgs e)
        {
            this.m_IsCancel = true;
            this.CloseDlg();
        }
        private void CloseDlg()
        {
            // Setting Cancel closes the modal dialog; when this is called from FormClosing, the
            // close is already under way.
            this.DialogResult = DialogResult.Cancel;
            if (m_UserType == ESysUserType.utNone)
            {
                this.HelpVisitLink();
            }
        }

        private void m_lblLogin_MouseMove(object sender, MouseEventArgs e)
        {
            this.m_lblLogin.ForeColor = Color.Red;
        }

        private void m_lblCancel_MouseMove(object sender, MouseEventArgs e)
        {
            m_lblCancel.ForeColor = Color.Red;
        }

        private void m_lblLogin_MouseLeave(object sender, EventArgs e)
        {
            this.m_lblLogin.ForeColor = Color.Black;
        }

        private void m_lblCancel_MouseLeave(object sender, EventArgs e)
        {
            this.m_lblCancel.ForeColor = Color.Black;
        }

        private void m_txtPassword_TextChanged(object sender, EventArgs e)
        {
            // Typing in the password box turns off its password-required balloon.
            this.m_tipPsw.Active = false;
        }

        private void m_cboAccounts_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Index changes made by SetUserInfo are skipped here, because SetUserInfo sets
            // m_LoginInfo itself.
            if (m_AccountControl.IsUpdating == false)
            {
                if (this.m_UserList != null && this.m_cboAccounts.SelectedIndex >= 0
                    && this.m_cboAccounts.SelectedIndex < this.m_UserList.Count)
                {
                    // The combo lists only entries that have a LoginName, so the selected index is
                    // applied to that filtered list, not to m_UserList directly. For example, with
                    // entries [A, empty, B], selecting index 1 picks B.
                    this.m_LoginInfo = this.m_UserList.FindAll(delegate(CLoginInfo AInfo) { return !String.IsNullOrEmpty(AInfo.LoginName); })[this.m_cboAccounts.SelectedIndex];
                    // Selecting an account also loads its stored activation code into the box.
                    this.m_txtActivateCode.Text = this.m_LoginInfo.VerifyCode;
                    this.m_tipUser.Active = false;
                }
            }
        }

        private void m_lblProp_Click(object sender, EventArgs e)
        {
            this.ExpendView();
        }

        private void m_lblProp_MouseLeave(object sender, EventArgs e)
        {
            this.m_lblProp.ForeColor = Color.Black;
        }

        private void m_lblProp_MouseMove(object sender, MouseEventArgs e)
        {
            this.m_lblProp.ForeColor = Color.Red;
        }

        private void frmBelreviaLogin_FormClosing(object sender, FormClosingEventArgs e)
        {
            // A close by any means other than the labels, such as the title-bar button, still goes
            // through CloseDlg. An OK close, or a close through the cancel label, skips it.
            if (this.DialogResult != DialogResult.OK && m_IsCancel == false)
            {
                this.CloseDlg();
            }
        }

        private void m_cboAccounts_Enter(object sender, EventArgs e)
        {
        }

        private void m_txtActivateCode_Enter(object sender, EventArgs e)
        {

        }

        private void m_tipUser_Popup(object sender, PopupEventArgs e)
        {

        }

        private void frmBelreviaLogin_FormClosed(object sender, FormClosedEventArgs e)
        {
        }
    }
}
