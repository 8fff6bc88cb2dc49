namespace Albelia.Common.Client.View
{
    partial class frmAccountManager
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmAccountManager));
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.m_tbAccount = new Infragistics.Win.UltraWinTabControl.UltraTabStripControl();
            this.ultraTabSharedControlsPage1 = new Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage();
            this.GridAccount = new FlexCell.Grid();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.m_btnAccountEdit = new System.Windows.Forms.ToolStripDropDownButton();
            this.m_btnResetPassword = new System.Windows.Forms.ToolStripMenuItem();
            this.m_btnChangePassword = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
            this.m_btnAddAccount = new System.Windows.Forms.ToolStripMenuItem();
            this.m_btnDeleteAccount = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.m_btnChildAccountManager = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.m_btnAccountQuery = new System.Windows.Forms.ToolStripDropDownButton();
            this.m_btnQueryMacBind = new System.Windows.Forms.ToolStripMenuItem();
            this.m_btnColligateQuery = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripSeparator();
            this.m_btnQueryAllAccount = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
            this.m_tbAppCancel = new System.Windows.Forms.ToolStripButton();
            this.m_tbAppSave = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.lblCurAccount = new System.Windows.Forms.Label();
            this.m_tbCtrlUserInfo = new System.Windows.Forms.TabControl();
            this.tpApp = new System.Windows.Forms.TabPage();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.toolBarAccountApp = new System.Windows.Forms.ToolStrip();
            this.m_AppProp = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.btnDelAccountApp = new System.Windows.Forms.ToolStripButton();
            this.btnCancelAccountAppEdit = new System.Windows.Forms.ToolStripButton();
            this.lblProduct = new System.Windows.Forms.Label();
            this.GridAccountApp = new FlexCell.Grid();
            this.splitContainer3 = new System.Windows.Forms.SplitContainer();
            this.label1 = new System.Windows.Forms.Label();
            this.gridAccountAppMac = new FlexCell.Grid();
            this.m_dgvDeviceList = new FlexCell.Grid();
            this.toolStrip3 = new System.Windows.Forms.ToolStrip();
            this.toolStripButton8 = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton9 = new System.Windows.Forms.ToolStripButton();
            this.tpUserModule = new System.Windows.Forms.TabPage();
            this.GridAccountModule = new FlexCell.Grid();
            this.tpUserMachine = new System.Windows.Forms.TabPage();
            this.toolStrip4 = new System.Windows.Forms.ToolStrip();
            this.btnDeleAccountMac = new System.Windows.Forms.ToolStripButton();
            this.btnCancelAccountMacEdit = new System.Windows.Forms.ToolStripButton();
            this.GridAccountMac = new FlexCell.Grid();
            this.tpBrands = new System.Windows.Forms.TabPage();
            this.m_RefreshBrand = new System.Windows.Forms.Button();
            this.toolStrip5 = new System.Windows.Forms.ToolStrip();
            this.btnRefreshGridAccountDefBrands = new System.Windows.Forms.ToolStripButton();
            this.GridAccountDefBrands = new FlexCell.Grid();
            this.m_WorkArea.SuspendLayout();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_tbAccount)).BeginInit();
            this.m_tbAccount.SuspendLayout();
            this.ultraTabSharedControlsPage1.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.m_tbCtrlUserInfo.SuspendLayout();
            this.tpApp.SuspendLayout();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.toolBarAccountApp.SuspendLayout();
            this.splitContainer3.Panel1.SuspendLayout();
            this.splitContainer3.Panel2.SuspendLayout();
            this.splitContainer3.SuspendLayout();
            this.toolStrip3.SuspendLayout();
            this.tpUserModule.SuspendLayout();
            this.tpUserMachine.SuspendLayout();
            this.toolStrip4.SuspendLayout();
            this.tpBrands.SuspendLayout();
            this.toolStrip5.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_WorkArea
            // 
            this.m_WorkArea.Controls.Add(this.splitContainer2);
            this.m_WorkArea.Size = new System.Drawing.Size(944, 649);
            // 
            // splitContainer2
            // 
            this.splitContainer2.BackColor = System.Drawing.Color.Transparent;
            this.splitContainer2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.splitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer2.Location = new System.Drawing.Point(0, 0);
            this.splitContainer2.Name = "splitContainer2";
            this.splitContainer2.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer2.Panel1
            // 
            this.splitContainer2.Panel1.Controls.Add(this.m_tbAccount);
            this.splitContainer2.Panel1.Controls.Add(this.toolStrip1);
            this.splitContainer2.Panel1.Controls.Add(this.lblCurAccount);
            // 
            // splitContainer2.Panel2
            // 
            this.splitContainer2.Panel2.Controls.Add(this.m_tbCtrlUserInfo);
            this.splitContainer2.Size = new System.Drawing.Size(944, 649);
            this.splitContainer2.SplitterDistance = 356;
            this.splitContainer2.TabIndex = 2;
            // 
            // m_tbAccount
            // 
            this.m_tbAccount.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_tbAccount.Controls.Add(this.ultraTabSharedControlsPage1);
            this.m_tbAccount.Location = new System.Drawing.Point(3, 28);
            this.m_tbAccount.Name = "m_tbAccount";
            this.m_tbAccount.SharedControls.AddRange(new System.Windows.Forms.Control[] {
            this.GridAccount});
            this.m_tbAccount.SharedControlsPage = this.ultraTabSharedControlsPage1;
            this.m_tbAccount.Size = new System.Drawing.Size(939, 302);
            this.m_tbAccount.TabIndex = 60;
            this.m_tbAccount.SelectedTabChanged += new Infragistics.Win.UltraWinTabControl.SelectedTabChangedEventHandler(this.m_tbAccount_SelectedTabChanged);
            // 
            // ultraTabSharedControlsPage1
            // 
            this.ultraTabSharedControlsPage1.Controls.Add(this.GridAccount);
            this.ultraTabSharedControlsPage1.Location = new System.Drawing.Point(1, 20);
            this.ultraTabSharedControlsPage1.Name = "ultraTabSharedControlsPage1";
            this.ultraTabSharedControlsPage1.Size = new System.Drawing.Size(935, 279);
            // 
            // GridAccount
            // 
            this.GridAccount.BackColorFixed = System.Drawing.SystemColors.ButtonFace;
            this.GridAccount.CheckedImage = ((System.Drawing.Bitmap)(resources.GetObject("GridAccount.CheckedImage")));
            this.GridAccount.DefaultFont = new System.Drawing.Font("宋体", 9F);
            this.GridAccount.DisplayRowArrow = true;
            this.GridAccount.Dock = System.Windows.Forms.DockStyle.Fill;
            this.GridAccount.ExtendLastCol = true;
            this.GridAccount.Font = new System.Drawing.Font("宋体", 9F);
            this.GridAccount.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.GridAccount.Location = new System.Drawing.Point(0, 0);
            this.GridAccount.Name = "GridAccount";
            this.GridAccount.Size = new System.Drawing.Size(935, 279);
            this.GridAccount.TabIndex = 57;
            this.GridAccount.UncheckedImage = ((System.Drawing.Bitmap)(resources.GetObject("GridAccount.UncheckedImage")));
            this.GridAccount.EditRow += new FlexCell.Grid.EditRowEventHandler(this.GridAccount_EditRow);
            this.GridAccount.ComboClick += new FlexCell.Grid.ComboClickEventHandler(this.GridAccount_ComboClick);
            this.GridAccount.EnterRow += new FlexCell.Grid.EnterRowEventHandler(this.GridAccount_EnterRow);
            this.GridAccount.CellChange += new FlexCell.Grid.CellChangeEventHandler(this.GridAccount_CellChange);
            this.GridAccount.LeaveRow += new FlexCell.Grid.LeaveRowEventHandler(this.GridAccount_LeaveRow);
            // 
            // toolStrip1
            // 
            this.toolStrip1.BackColor = System.Drawing.Color.Transparent;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_btnAccountEdit,
            this.toolStripSeparator2,
            this.m_btnAccountQuery,
            this.toolStripSeparator8,
            this.m_tbAppCancel,
            this.m_tbAppSave,
            this.toolStripSeparator1});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.toolStrip1.Size = new System.Drawing.Size(942, 25);
            this.toolStrip1.TabIndex = 59;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // m_btnAccountEdit
            // 
            this.m_btnAccountEdit.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_btnResetPassword,
            this.m_btnChangePassword,
            this.toolStripMenuItem3,
            this.m_btnAddAccount,
            this.m_btnDeleteAccount,
            this.toolStripMenuItem1,
            this.m_btnChildAccountManager});
            this.m_btnAccountEdit.Image = ((System.Drawing.Image)(resources.GetObject("m_btnAccountEdit.Image")));
            this.m_btnAccountEdit.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_btnAccountEdit.Name = "m_btnAccountEdit";
            this.m_btnAccountEdit.Size = new System.Drawing.Size(82, 22);
            this.m_btnAccountEdit.Text = "帐号管理";
            // 
            // m_btnResetPassword
            // 
            this.m_btnResetPassword.Name = "m_btnResetPassword";
            this.m_btnResetPassword.Size = new System.Drawing.Size(130, 22);
            this.m_btnResetPassword.Text = "重置密码";
            this.m_btnResetPassword.Click += new System.EventHandler(this.m_btnResetPassword_Click);
            // 
            // m_btnChangePassword
            // 
            this.m_btnChangePassword.Name = "m_btnChangePassword";
            this.m_btnChangePassword.Size = new System.Drawing.Size(130, 22);
            this.m_btnChangePassword.Text = "修改密码";
            this.m_btnChangePassword.Click += new System.EventHandler(this.m_btnChangePassword_Click);
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            this.toolStripMenuItem3.Size = new System.Drawing.Size(127, 6);
            // 
            // m_btnAddAccount
            // 
            this.m_btnAddAccount.Name = "m_btnAddAccount";
            this.m_btnAddAccount.Size = new System.Drawing.Size(130, 22);
            this.m_btnAddAccount.Text = "新增帐号";
            this.m_btnAddAccount.Click += new System.EventHandler(this.m_btnAddAccount_Click);
            // 
            // m_btnDeleteAccount
            // 
            this.m_btnDeleteAccount.Name = "m_btnDeleteAccount";
            this.m_btnDeleteAccount.Size = new System.Drawing.Size(130, 22);
            this.m_btnDeleteAccount.Text = "删除帐号";
            this.m_btnDeleteAccount.Click += new System.EventHandler(this.m_btnDeleteAccount_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(127, 6);
            // 
            // m_btnChildAccountManager
            // 
            this.m_btnChildAccountManager.Name = "m_btnChildAccountManager";
            this.m_btnChildAccountManager.Size = new System.Drawing.Size(130, 22);
            this.m_btnChildAccountManager.Text = "子帐号管理";
            this.m_btnChildAccountManager.Click += new System.EventHandler(this.m_btnChildAccountManager_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            // 
            // m_btnAccountQuery
            // 
            this.m_btnAccountQuery.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_btnQueryMacBind,
            this.m_btnColligateQuery,
            this.toolStripMenuItem4,
            this.m_btnQueryAllAccount});
            this.m_btnAccountQuery.Image = ((System.Drawing.Image)(resources.GetObject("m_btnAccountQuery.Image")));
            this.m_btnAccountQuery.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_btnAccountQuery.Name = "m_btnAccountQuery";
            this.m_btnAccountQuery.Size = new System.Drawing.Size(82, 22);
            this.m_btnAccountQuery.Text = "帐号查询";
            // 
            // m_btnQueryMacBind
            // 
            this.m_btnQueryMacBind.Name = "m_btnQueryMacBind";
            this.m_btnQueryMacBind.Size = new System.Drawing.Size(142, 22);
            this.m_btnQueryMacBind.Text = "设备绑定查询";
            this.m_btnQueryMacBind.Click += new System.EventHandler(this.m_btnQueryMacBind_Click);
            // 
            // m_btnColligateQuery
            // 
            this.m_btnColligateQuery.Name = "m_btnColligateQuery";
            this.m_btnColligateQuery.Size = new System.Drawing.Size(142, 22);
            this.m_btnColligateQuery.Text = "综合查询";
            this.m_btnColligateQuery.Click += new System.EventHandler(this.m_btnColligateQuery_Click);
            // 
            // toolStripMenuItem4
            // 
            this.toolStripMenuItem4.Name = "toolStripMenuItem4";
            this.toolStripMenuItem4.Size = new System.Drawing.Size(139, 6);
            // 
            // m_btnQueryAllAccount
            // 
            this.m_btnQueryAllAccount.Name = "m_btnQueryAllAccount";
            this.m_btnQueryAllAccount.Size = new System.Drawing.Size(142, 22);
            this.m_btnQueryAllAccount.Text = "查询所有帐号";
            this.m_btnQueryAllAccount.Click += new System.EventHandler(this.m_btnQueryAllAccount_Click_1);
            // 
            // toolStripSeparator8
            // 
            this.toolStripSeparator8.Name = "toolStripSeparator8";
            this.toolStripSeparator8.Size = new System.Drawing.Size(6, 25);
            // 
            // m_tbAppCancel
            // 
            this.m_tbAppCancel.Image = ((System.Drawing.Image)(resources.GetObject("m_tbAppCancel.Image")));
            this.m_tbAppCancel.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_tbAppCancel.Name = "m_tbAppCancel";
            this.m_tbAppCancel.Size = new System.Drawing.Size(73, 22);
            this.m_tbAppCancel.Text = "取消编辑";
            this.m_tbAppCancel.Click += new System.EventHandler(this.m_tbAppCancel_Click);
            // 
            // m_tbAppSave
            // 
            this.m_tbAppSave.Image = ((System.Drawing.Image)(resources.GetObject("m_tbAppSave.Image")));
            this.m_tbAppSave.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_tbAppSave.Name = "m_tbAppSave";
            this.m_tbAppSave.Size = new System.Drawing.Size(49, 22);
            this.m_tbAppSave.Text = "保存";
            this.m_tbAppSave.Click += new System.EventHandler(this.m_tbAppSave_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // lblCurAccount
            // 
            this.lblCurAccount.BackColor = System.Drawing.Color.MediumPurple;
            this.lblCurAccount.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.lblCurAccount.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblCurAccount.ForeColor = System.Drawing.Color.Yellow;
            this.lblCurAccount.Location = new System.Drawing.Point(0, 333);
            this.lblCurAccount.Name = "lblCurAccount";
            this.lblCurAccount.Size = new System.Drawing.Size(942, 21);
            this.lblCurAccount.TabIndex = 58;
            this.lblCurAccount.Text = "帐号信息";
            this.lblCurAccount.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // m_tbCtrlUserInfo
            // 
            this.m_tbCtrlUserInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_tbCtrlUserInfo.Controls.Add(this.tpApp);
            this.m_tbCtrlUserInfo.Controls.Add(this.tpUserModule);
            this.m_tbCtrlUserInfo.Controls.Add(this.tpUserMachine);
            this.m_tbCtrlUserInfo.Controls.Add(this.tpBrands);
            this.m_tbCtrlUserInfo.Location = new System.Drawing.Point(3, 3);
            this.m_tbCtrlUserInfo.Name = "m_tbCtrlUserInfo";
            this.m_tbCtrlUserInfo.SelectedIndex = 0;
            this.m_tbCtrlUserInfo.Size = new System.Drawing.Size(939, 282);
            this.m_tbCtrlUserInfo.TabIndex = 59;
            this.m_tbCtrlUserInfo.SelectedIndexChanged += new System.EventHandler(this.m_tbCtrlUserInfo_SelectedIndexChanged);
            // 
            // tpApp
            // 
            this.tpApp.Controls.Add(this.splitContainer1);
            this.tpApp.Location = new System.Drawing.Point(4, 21);
            this.tpApp.Name = "tpApp";
            this.tpApp.Size = new System.Drawing.Size(931, 257);
            this.tpApp.TabIndex = 3;
            this.tpApp.Text = "授权产品";
            this.tpApp.UseVisualStyleBackColor = true;
            // 
            // splitContainer1
            // 
            this.splitContainer1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.toolBarAccountApp);
            this.splitContainer1.Panel1.Controls.Add(this.lblProduct);
            this.splitContainer1.Panel1.Controls.Add(this.GridAccountApp);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.splitContainer3);
            this.splitContainer1.Panel2.Controls.Add(this.toolStrip3);
            this.splitContainer1.Size = new System.Drawing.Size(931, 257);
            this.splitContainer1.SplitterDistance = 683;
            this.splitContainer1.TabIndex = 0;
            // 
            // toolBarAccountApp
            // 
            this.toolBarAccountApp.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_AppProp,
            this.toolStripSeparator7,
            this.btnDelAccountApp,
            this.btnCancelAccountAppEdit});
            this.toolBarAccountApp.Location = new System.Drawing.Point(0, 0);
            this.toolBarAccountApp.Name = "toolBarAccountApp";
            this.toolBarAccountApp.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.toolBarAccountApp.Size = new System.Drawing.Size(681, 25);
            this.toolBarAccountApp.TabIndex = 60;
            this.toolBarAccountApp.Text = "toolStrip2";
            // 
            // m_AppProp
            // 
            this.m_AppProp.Image = ((System.Drawing.Image)(resources.GetObject("m_AppProp.Image")));
            this.m_AppProp.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_AppProp.Name = "m_AppProp";
            this.m_AppProp.Size = new System.Drawing.Size(49, 22);
            this.m_AppProp.Text = "属性";
            this.m_AppProp.Click += new System.EventHandler(this.m_AppProp_Click);
            // 
            // toolStripSeparator7
            // 
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            this.toolStripSeparator7.Size = new System.Drawing.Size(6, 25);
            // 
            // btnDelAccountApp
            // 
            this.btnDelAccountApp.Image = ((System.Drawing.Image)(resources.GetObject("btnDelAccountApp.Image")));
            this.btnDelAccountApp.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnDelAccountApp.Name = "btnDelAccountApp";
            this.btnDelAccountApp.Size = new System.Drawing.Size(49, 22);
            this.btnDelAccountApp.Text = "删除";
            this.btnDelAccountApp.Click += new System.EventHandler(this.toolStripButton3_Click);
            // 
            // btnCancelAccountAppEdit
            // 
            this.btnCancelAccountAppEdit.Image = ((System.Drawing.Image)(resources.GetObject("btnCancelAccountAppEdit.Image")));
            this.btnCancelAccountAppEdit.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnCancelAccountAppEdit.Name = "btnCancelAccountAppEdit";
            this.btnCancelAccountAppEdit.Size = new System.Drawing.Size(49, 22);
            this.btnCancelAccountAppEdit.Text = "取消";
            this.btnCancelAccountAppEdit.Click += new System.EventHandler(this.btnCancelAccountAppEdit_Click);
            // 
            // lblProduct
            // 
            this.lblProduct.AutoSize = true;
            this.lblProduct.Location = new System.Drawing.Point(10, 33);
            this.lblProduct.Name = "lblProduct";
            this.lblProduct.Size = new System.Drawing.Size(29, 12);
            this.lblProduct.TabIndex = 59;
            this.lblProduct.Text = "产品";
            // 
            // GridAccountApp
            // 
            this.GridAccountApp.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.GridAccountApp.CheckedImage = ((System.Drawing.Bitmap)(resources.GetObject("GridAccountApp.CheckedImage")));
            this.GridAccountApp.DefaultFont = new System.Drawing.Font("宋体", 9F);
            this.GridAccountApp.DisplayRowArrow = true;
            this.GridAccountApp.ExtendLastCol = true;
            this.GridAccountApp.Font = new System.Drawing.Font("宋体", 9F);
            this.GridAccountApp.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.GridAccountApp.Location = new System.Drawing.Point(5, 47);
            this.GridAccountApp.Name = "GridAccountApp";
            this.GridAccountApp.Size = new System.Drawing.Size(671, 201);
            this.GridAccountApp.TabIndex = 58;
            this.GridAccountApp.UncheckedImage = ((System.Drawing.Bitmap)(resources.GetObject("GridAccountApp.UncheckedImage")));
            this.GridAccountApp.ButtonClick += new FlexCell.Grid.ButtonClickEventHandler(this.GridAccountApp_ButtonClick);
            this.GridAccountApp.EditRow += new FlexCell.Grid.EditRowEventHandler(this.GridAccountApp_EditRow);
            this.GridAccountApp.ComboClick += new FlexCell.Grid.ComboClickEventHandler(this.GridAccountApp_ComboClick);
            this.GridAccountApp.EnterRow += new FlexCell.Grid.EnterRowEventHandler(this.GridAccountApp_EnterRow);
            this.GridAccountApp.LeaveCell += new FlexCell.Grid.LeaveCellEventHandler(this.GridAccountApp_LeaveCell);
            this.GridAccountApp.ComboDropDown += new FlexCell.Grid.ComboDropDownEventHandler(this.GridAccountApp_ComboDropDown);
            // 
            // splitContainer3
            // 
            this.splitContainer3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer3.Location = new System.Drawing.Point(0, 25);
            this.splitContainer3.Name = "splitContainer3";
            this.splitContainer3.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer3.Panel1
            // 
            this.splitContainer3.Panel1.Controls.Add(this.label1);
            this.splitContainer3.Panel1.Controls.Add(this.gridAccountAppMac);
            // 
            // splitContainer3.Panel2
            // 
            this.splitContainer3.Panel2.Controls.Add(this.m_dgvDeviceList);
            this.splitContainer3.Size = new System.Drawing.Size(242, 230);
            this.splitContainer3.SplitterDistance = 138;
            this.splitContainer3.TabIndex = 59;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(4, 7);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(53, 12);
            this.label1.TabIndex = 4;
            this.label1.Text = "授权设备";
            // 
            // gridAccountAppMac
            // 
            this.gridAccountAppMac.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gridAccountAppMac.CheckedImage = ((System.Drawing.Bitmap)(resources.GetObject("gridAccountAppMac.CheckedImage")));
            this.gridAccountAppMac.DefaultFont = new System.Drawing.Font("宋体", 9F);
            this.gridAccountAppMac.DisplayRowArrow = true;
            this.gridAccountAppMac.ExtendLastCol = true;
            this.gridAccountAppMac.Font = new System.Drawing.Font("宋体", 9F);
            this.gridAccountAppMac.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.gridAccountAppMac.Location = new System.Drawing.Point(4, 22);
            this.gridAccountAppMac.Name = "gridAccountAppMac";
            this.gridAccountAppMac.Size = new System.Drawing.Size(232, 113);
            this.gridAccountAppMac.TabIndex = 3;
            this.gridAccountAppMac.UncheckedImage = ((System.Drawing.Bitmap)(resources.GetObject("gridAccountAppMac.UncheckedImage")));
            this.gridAccountAppMac.EnterRow += new FlexCell.Grid.EnterRowEventHandler(this.gridAccountAppMac_EnterRow);
            // 
            // m_dgvDeviceList
            // 
            this.m_dgvDeviceList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_dgvDeviceList.CheckedImage = ((System.Drawing.Bitmap)(resources.GetObject("m_dgvDeviceList.CheckedImage")));
            this.m_dgvDeviceList.DefaultFont = new System.Drawing.Font("宋体", 9F);
            this.m_dgvDeviceList.DisplayRowArrow = true;
            this.m_dgvDeviceList.ExtendLastCol = true;
            this.m_dgvDeviceList.Font = new System.Drawing.Font("宋体", 9F);
            this.m_dgvDeviceList.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_dgvDeviceList.Location = new System.Drawing.Point(5, 3);
            this.m_dgvDeviceList.Name = "m_dgvDeviceList";
            this.m_dgvDeviceList.Size = new System.Drawing.Size(232, 83);
            this.m_dgvDeviceList.TabIndex = 4;
            this.m_dgvDeviceList.UncheckedImage = ((System.Drawing.Bitmap)(resources.GetObject("m_dgvDeviceList.UncheckedImage")));
            // 
            // toolStrip3
            // 
            this.toolStrip3.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButton8,
            this.toolStripButton9});
            this.toolStrip3.Location = new System.Drawing.Point(0, 0);
            this.toolStrip3.Name = "toolStrip3";
            this.toolStrip3.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.toolStrip3.Size = new System.Drawing.Size(242, 25);
            this.toolStrip3.TabIndex = 58;
            this.toolStrip3.Text = "toolStrip3";
            // 
            // toolStripButton8
            // 
            this.toolStripButton8.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton8.Image")));
            this.toolStripButton8.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton8.Name = "toolStripButton8";
            this.toolStripButton8.Size = new System.Drawing.Size(49, 22);
            this.toolStripButton8.Text = "删除";
            this.toolStripButton8.Click += new System.EventHandler(this.toolStripButton8_Click);
            // 
            // toolStripButton9
            // 
            this.toolStripButton9.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton9.Image")));
            this.toolStripButton9.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton9.Name = "toolStripButton9";
            this.toolStripButton9.Size = new System.Drawing.Size(49, 22);
            this.toolStripButton9.Text = "取消";
            this.toolStripButton9.Click += new System.EventHandler(this.toolStripButton9_Click);
            // 
            // tpUserModule
            // 
            this.tpUserModule.Controls.Add(this.GridAccountModule);
            this.tpUserModule.Location = new System.Drawing.Point(4, 21);
            this.tpUserModule.Name = "tpUserModule";
            this.tpUserModule.Size = new System.Drawing.Size(279, 85);
            this.tpUserModule.TabIndex = 2;
            this.tpUserModule.Text = "授权模块";
            this.tpUserModule.UseVisualStyleBackColor = true;
            // 
            // GridAccountModule
            // 
            this.GridAccountModule.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.GridAccountModule.CheckedImage = ((System.Drawing.Bitmap)(resources.GetObject("GridAccountModule.CheckedImage")));
            this.GridAccountModule.DefaultFont = new System.Drawing.Font("宋体", 9F);
            this.GridAccountModule.DisplayRowArrow = true;
            this.GridAccountModule.Font = new System.Drawing.Font("宋体", 9F);
            this.GridAccountModule.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.GridAccountModule.Location = new System.Drawing.Point(3, 6);
            this.GridAccountModule.Name = "GridAccountModule";
            this.GridAccountModule.Size = new System.Drawing.Size(8296, 1585);
            this.GridAccountModule.TabIndex = 18;
            this.GridAccountModule.UncheckedImage = ((System.Drawing.Bitmap)(resources.GetObject("GridAccountModule.UncheckedImage")));
            // 
            // tpUserMachine
            // 
            this.tpUserMachine.Controls.Add(this.toolStrip4);
            this.tpUserMachine.Controls.Add(this.GridAccountMac);
            this.tpUserMachine.Location = new System.Drawing.Point(4, 21);
            this.tpUserMachine.Name = "tpUserMachine";
            this.tpUserMachine.Padding = new System.Windows.Forms.Padding(3);
            this.tpUserMachine.Size = new System.Drawing.Size(279, 85);
            this.tpUserMachine.TabIndex = 1;
            this.tpUserMachine.Text = "设备总表";
            this.tpUserMachine.UseVisualStyleBackColor = true;
            // 
            // toolStrip4
            // 
            this.toolStrip4.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnDeleAccountMac,
            this.btnCancelAccountMacEdit});
            this.toolStrip4.Location = new System.Drawing.Point(3, 3);
            this.toolStrip4.Name = "toolStrip4";
            this.toolStrip4.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.toolStrip4.Size = new System.Drawing.Size(273, 25);
            this.toolStrip4.TabIndex = 59;
            this.toolStrip4.Text = "toolStrip4";
            // 
            // btnDeleAccountMac
            // 
            this.btnDeleAccountMac.Image = ((System.Drawing.Image)(resources.GetObject("btnDeleAccountMac.Image")));
            this.btnDeleAccountMac.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnDeleAccountMac.Name = "btnDeleAccountMac";
            this.btnDeleAccountMac.Size = new System.Drawing.Size(49, 22);
            this.btnDeleAccountMac.Text = "删除";
            this.btnDeleAccountMac.Click += new System.EventHandler(this.btnDeleAccountMac_Click);
            // 
            // btnCancelAccountMacEdit
            // 
            this.btnCancelAccountMacEdit.Image = ((System.Drawing.Image)(resources.GetObject("btnCancelAccountMacEdit.Image")));
            this.btnCancelAccountMacEdit.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnCancelAccountMacEdit.Name = "btnCancelAccountMacEdit";
            this.btnCancelAccountMacEdit.Size = new System.Drawing.Size(49, 22);
            this.btnCancelAccountMacEdit.Text = "取消";
            this.btnCancelAccountMacEdit.Click += new System.EventHandler(this.btnCancelAccountMacEdit_Click);
            // 
            // GridAccountMac
            // 
            this.GridAccountMac.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.GridAccountMac.CheckedImage = ((System.Drawing.Bitmap)(resources.GetObject("GridAccountMac.CheckedImage")));
            this.GridAccountMac.DefaultFont = new System.Drawing.Font("宋体", 9F);
            this.GridAccountMac.DisplayRowArrow = true;
            this.GridAccountMac.Font = new System.Drawing.Font("宋体", 9F);
            this.GridAccountMac.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.GridAccountMac.Location = new System.Drawing.Point(4, 31);
            this.GridAccountMac.Name = "GridAccountMac";
            this.GridAccountMac.Size = new System.Drawing.Size(8296, 1560);
            this.GridAccountMac.TabIndex = 17;
            this.GridAccountMac.UncheckedImage = ((System.Drawing.Bitmap)(resources.GetObject("GridAccountMac.UncheckedImage")));
            this.GridAccountMac.EditRow += new FlexCell.Grid.EditRowEventHandler(this.GridAccountMac_EditRow);
            this.GridAccountMac.LeaveCell += new FlexCell.Grid.LeaveCellEventHandler(this.GridAccountMac_LeaveCell);
            this.GridAccountMac.LeaveRow += new FlexCell.Grid.LeaveRowEventHandler(this.GridAccountMac_LeaveRow);
            // 
            // tpBrands
            // 
            this.tpBrands.Controls.Add(this.m_RefreshBrand);
            this.tpBrands.Controls.Add(this.toolStrip5);
            this.tpBrands.Controls.Add(this.GridAccountDefBrands);
            this.tpBrands.Location = new System.Drawing.Point(4, 21);
            this.tpBrands.Name = "tpBrands";
            this.tpBrands.Padding = new System.Windows.Forms.Padding(3);
            this.tpBrands.Size = new System.Drawing.Size(279, 85);
            this.tpBrands.TabIndex = 4;
            this.tpBrands.Text = "厂牌列表";
            this.tpBrands.UseVisualStyleBackColor = true;
            // 
            // m_RefreshBrand
            // 
            this.m_RefreshBrand.Location = new System.Drawing.Point(8, 5);
            this.m_RefreshBrand.Name = "m_RefreshBrand";
            this.m_RefreshBrand.Size = new System.Drawing.Size(75, 23);
            this.m_RefreshBrand.TabIndex = 60;
            this.m_RefreshBrand.Text = "刷新厂牌";
            this.m_RefreshBrand.UseVisualStyleBackColor = true;
            this.m_RefreshBrand.Click += new System.EventHandler(this.btnRefreshGridAccountDefBrands_Click);
            // 
            // toolStrip5
            // 
            this.toolStrip5.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnRefreshGridAccountDefBrands});
            this.toolStrip5.Location = new System.Drawing.Point(3, 3);
            this.toolStrip5.Name = "toolStrip5";
            this.toolStrip5.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.toolStrip5.Size = new System.Drawing.Size(1023, 25);
            this.toolStrip5.TabIndex = 59;
            this.toolStrip5.Text = "toolStrip5";
            this.toolStrip5.Visible = false;
            // 
            // btnRefreshGridAccountDefBrands
            // 
            this.btnRefreshGridAccountDefBrands.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnRefreshGridAccountDefBrands.Name = "btnRefreshGridAccountDefBrands";
            this.btnRefreshGridAccountDefBrands.Size = new System.Drawing.Size(81, 22);
            this.btnRefreshGridAccountDefBrands.Text = "更新厂牌列表";
            // 
            // GridAccountDefBrands
            // 
            this.GridAccountDefBrands.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.GridAccountDefBrands.CheckedImage = ((System.Drawing.Bitmap)(resources.GetObject("GridAccountDefBrands.CheckedImage")));
            this.GridAccountDefBrands.DefaultFont = new System.Drawing.Font("宋体", 9F);
            this.GridAccountDefBrands.Font = new System.Drawing.Font("宋体", 9F);
            this.GridAccountDefBrands.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.GridAccountDefBrands.Location = new System.Drawing.Point(8, 31);
            this.GridAccountDefBrands.Name = "GridAccountDefBrands";
            this.GridAccountDefBrands.Size = new System.Drawing.Size(4947, 1111);
            this.GridAccountDefBrands.TabIndex = 0;
            this.GridAccountDefBrands.UncheckedImage = ((System.Drawing.Bitmap)(resources.GetObject("GridAccountDefBrands.UncheckedImage")));
            this.GridAccountDefBrands.CellChange += new FlexCell.Grid.CellChangeEventHandler(this.GridAccountDefBrands_CellChange);
            // 
            // frmAccountManager
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(944, 649);
            this.Name = "frmAccountManager";
            this.Text = "frmAccountManager";
            this.m_WorkArea.ResumeLayout(false);
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel1.PerformLayout();
            this.splitContainer2.Panel2.ResumeLayout(false);
            this.splitContainer2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_tbAccount)).EndInit();
            this.m_tbAccount.ResumeLayout(false);
            this.ultraTabSharedControlsPage1.ResumeLayout(false);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.m_tbCtrlUserInfo.ResumeLayout(false);
            this.tpApp.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.PerformLayout();
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.Panel2.PerformLayout();
            this.splitContainer1.ResumeLayout(false);
            this.toolBarAccountApp.ResumeLayout(false);
            this.toolBarAccountApp.PerformLayout();
            this.splitContainer3.Panel1.ResumeLayout(false);
            this.splitContainer3.Panel1.PerformLayout();
            this.splitContainer3.Panel2.ResumeLayout(false);
            this.splitContainer3.ResumeLayout(false);
            this.toolStrip3.ResumeLayout(false);
            this.toolStrip3.PerformLayout();
            this.tpUserModule.ResumeLayout(false);
            this.tpUserMachine.ResumeLayout(false);
            this.tpUserMachine.PerformLayout();
            this.toolStrip4.ResumeLayout(false);
            this.toolStrip4.PerformLayout();
            this.tpBrands.ResumeLayout(false);
            this.tpBrands.PerformLayout();
            this.toolStrip5.ResumeLayout(false);
            this.toolStrip5.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.SplitContainer splitContainer2;
        private System.Windows.Forms.Label lblCurAccount;
        private FlexCell.Grid GridAccount;
        internal System.Windows.Forms.TabControl m_tbCtrlUserInfo;
        private System.Windows.Forms.TabPage tpApp;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.Label lblProduct;
        private FlexCell.Grid GridAccountApp;
        private System.Windows.Forms.TabPage tpUserModule;
        private FlexCell.Grid GridAccountModule;
        private System.Windows.Forms.TabPage tpUserMachine;
        private FlexCell.Grid GridAccountMac;
        private System.Windows.Forms.TabPage tpBrands;
        private System.Windows.Forms.Button m_RefreshBrand;
        internal System.Windows.Forms.ToolStrip toolStrip5;
        internal System.Windows.Forms.ToolStripButton btnRefreshGridAccountDefBrands;
        private FlexCell.Grid GridAccountDefBrands;
        internal System.Windows.Forms.ToolStrip toolStrip1;
        internal System.Windows.Forms.ToolStripButton m_tbAppCancel;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        internal System.Windows.Forms.ToolStripButton m_tbAppSave;
        internal System.Windows.Forms.ToolStrip toolBarAccountApp;
        private System.Windows.Forms.ToolStripButton m_AppProp;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator7;
        internal System.Windows.Forms.ToolStripButton btnDelAccountApp;
        internal System.Windows.Forms.ToolStripButton btnCancelAccountAppEdit;
        internal System.Windows.Forms.ToolStrip toolStrip3;
        internal System.Windows.Forms.ToolStripButton toolStripButton8;
        internal System.Windows.Forms.ToolStripButton toolStripButton9;
        internal System.Windows.Forms.ToolStrip toolStrip4;
        internal System.Windows.Forms.ToolStripButton btnDeleAccountMac;
        internal System.Windows.Forms.ToolStripButton btnCancelAccountMacEdit;
        private System.Windows.Forms.ToolStripDropDownButton m_btnAccountEdit;
        private System.Windows.Forms.ToolStripMenuItem m_btnAddAccount;
        private System.Windows.Forms.ToolStripMenuItem m_btnDeleteAccount;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator8;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem m_btnChildAccountManager;
        private System.Windows.Forms.ToolStripMenuItem m_btnResetPassword;
        private System.Windows.Forms.ToolStripMenuItem m_btnChangePassword;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem3;
        private System.Windows.Forms.ToolStripDropDownButton m_btnAccountQuery;
        private System.Windows.Forms.ToolStripMenuItem m_btnQueryMacBind;
        private System.Windows.Forms.ToolStripMenuItem m_btnColligateQuery;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem4;
        private System.Windows.Forms.ToolStripMenuItem m_btnQueryAllAccount;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private Infragistics.Win.UltraWinTabControl.UltraTabStripControl m_tbAccount;
        private Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage ultraTabSharedControlsPage1;
        private System.Windows.Forms.SplitContainer splitContainer3;
        private System.Windows.Forms.Label label1;
        private FlexCell.Grid gridAccountAppMac;
        private FlexCell.Grid m_dgvDeviceList;
    }
}
