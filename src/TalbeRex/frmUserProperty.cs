/*
 * Edits one user's login name, full name, remark, employee link, owner brand, roles and authorized
 * products in a tabbed modal dialog. The caller opens it through the ShowDialog overload, which
 * resets the controls, fills the General tab and the brand and product choices, and then runs the
 * dialog. The Role and Authorized Product tabs are filled when their tab is selected. Role,
 * product, brand and employee changes go straight into the edited CUserDefine as the user makes
 * them, while the text fields are copied only by OK or Apply. The CUpdateControl instances are
 * switched on while code fills the grid or the brand combo, so that the grid and combo event
 * handlers skip those programmatic changes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using quaveTia.Common;
using quaveTia.Common.Client;
using Albelia.Common.Client;

namespace TalbeRex
{
	/// <summary>
	/// frmUserProperty 用户属性对话框
	/// </summary>
	public class frmUserProperty : CBaseDialog
	{
		#region 内嵌类型
		/// <summary>
		/// TabKey
		/// </summary>
		private struct STabKey
		{
			/// <summary>
			/// 授权产品
			/// </summary>
			public const string AuthorizedProduct = "tpAuthorizedProduct";
			/// <summary>
			/// 常规信息
			/// </summary>
			public const string GeneralInfo = "tpGeneral";
			/// <summary>
			/// 角色信息
			/// </summary>
			public const string Role = "tpRole";
			/// <summary>
			/// 授权品牌
			/// </summary>
			public const string AuthorizedBrand = "tpBrand";

		}
		#endregion
		#region Windows 窗体设计器生成的代码
        /// <summary>
        /// Container that owns the designer-created image lists, so they are disposed together with
        /// the form.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private Button m_btnCancel;
        private Button m_btnOk;
        private TabControl tabControl1;
        private TabPage tpGeneral;
        private TabPage tpRole;
        private Button m_btnApp;
        private ListView m_lvRole;
        private Button m_btnAddRole;
        private TextBox txtRemark;
        private Button m_btnSetPsw;
        private TextBox txtUserFullName;
        private Label label2;
        private TextBox txtUserName;
        private Label label1;
        private Label label3;
        private TabPage tpAuthorizedProduct;
        private FlexCell.Grid m_dgvAppDefine;
        private ToolStrip toolStrip1;
        private ToolStripButton m_btnRefresh;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripButton m_btnNewByProduct;
        private ToolStripButton m_btnDeleteByProduct;
        private ToolStripSeparator toolStripSeparator2;
        private TabPage tpUserGroup;
        private ToolStripButton m_btnCancelByProduct;
        private ToolStripButton m_btnAppPropByProduct;
        private ToolStripSeparator toolStripSeparator3;
        private Button m_btnSelectEmployee;
        private TextBox m_txtEmployee;
        private Label label4;
        private ComboBox m_cboOwnerBrand;
        private Label label5;
        private ImageList LargeimageList;
        private ImageList SmallimageList;
        /// <summary>
        /// User being edited. ShowDialog sets it, and the role, product, brand and employee
        /// handlers change this object directly.
        /// </summary>
        private CUserDefine m_UserDefine = null;
        /// <summary>
        /// Platform object given to the constructor. The manager properties and the child dialogs
        /// are reached through it.
        /// </summary>
        private COrganMangerPlatform m_OrganManagerPlatform = null;        
        /// <summary>
        /// Organization that owns the user. ShowDialog sets it, and it supplies the brand list, the
        /// product list and the save call.
        /// </summary>
        private COrganDefine m_OrganDefine = null;
        /// <summary>
        /// 产品权限属性窗口
        /// </summary>
        private frmUserAppProductProperty UserAppProductPropDlg = null;
        // 更新模式
        private MaintenanceFlag m_MaintenanceFlag = MaintenanceFlag.View;
        /// <summary>
        /// 是否载入过 产品数据
        /// </summary>
        private bool m_IsLoadedProduct = false;
        // 产品更新控制器
        private CUpdateControl m_ProductControl = new CUpdateControl();
        // Grid 属性更新控制器
        private CUpdateControl m_GridBrandUpdateCtrl = new CUpdateControl();
        /// <summary>
        /// Switched on while InitData fills the brand combo, so
        /// m_cboOwnerBrand_SelectedIndexChanged does not write the filling selection back to the
        /// user.
        /// </summary>
        private CUpdateControl m_UserInfoControl = new CUpdateControl();

        /// <summary>
        /// Products offered in the grid's column 5 combo. Its order must match the combo items,
        /// because ComboClick indexes this list by the combo's SelectedIndex.
        /// </summary>
        private CAppDefineList m_AppDefineList = new CAppDefineList();
        /// <summary>
        /// Brands behind the owner-brand combo. Combo item i maps to element i-1, because item 0 is
        /// the "none" entry.
        /// </summary>
        private CBrandDefineList m_BrandList = new CBrandDefineList();
        /// <summary>
        /// Role property dialog, created on first use and reused.
        /// </summary>
        private frmRoleProperty RolePropertyDlg;

        /// <summary>
        /// 员工选择器控制器
        /// </summary>
        private CEmployeeSelectController m_EmployeeSelectController;        
        /// <summary>
        /// 清理资源
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            // Releases the container-owned components only on an explicit dispose, not during
            // finalization.
            if (disposing && (components != null))
            {
                // This disposes the image lists created with this.components.
                components.Dispose();
            }
            // The base class still has to release the form and its child controls.
            base.Dispose(disposing);
        }

        #region 组合操作
        /// <summary>
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改
        /// 此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmUserProperty));
            this.m_btnCancel = new System.Windows.Forms.Button();
            this.m_btnOk = new System.Windows.Forms.Button();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tpGeneral = new System.Windows.Forms.TabPage();
            this.m_cboOwnerBrand = new System.Windows.Forms.ComboBox();
            this.label5 = new System.Windows.Forms.Label();
            this.m_btnSelectEmployee = new System.Windows.Forms.Button();
            this.m_txtEmployee = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.txtRemark = new System.Windows.Forms.TextBox();
            this.m_btnSetPsw = new System.Windows.Forms.Button();
            this.txtUserFullName = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.txtUserName = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.tpRole = new System.Windows.Forms.TabPage();
            this.m_btnAddRole = new System.Windows.Forms.Button();
            this.m_lvRole = new System.Windows.Forms.ListView();
            this.tpAuthorizedProduct = new System.Windows.Forms.TabPage();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.m_btnRefresh = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.m_btnAppPropByProduct = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.m_btnNewByProduct = new System.Windows.Forms.ToolStripButton();
            this.m_btnDeleteByProduct = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.m_btnCancelByProduct = new System.Windows.Forms.ToolStripButton();
            this.m_dgvAppDefine = new FlexCell.Grid();
            this.tpUserGroup = new System.Windows.Forms.TabPage();
            this.m_btnApp = new System.Windows.Forms.Button();
            this.LargeimageList = new System.Windows.Forms.ImageList(this.components);
            this.SmallimageList = new System.Windows.Forms.ImageList(this.components);
            this.tabControl1.SuspendLayout();
            this.tpGeneral.SuspendLayout();
            this.tpRole.SuspendLayout();
            this.tpAuthorizedProduct.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_btnCancel
            // 
            this.m_btnCancel.Location = new System.Drawing.Point(379, 353);
            this.m_btnCancel.Name = "m_btnCancel";
            this.m_btnCancel.Size = new System.Drawing.Size(75, 23);
            this.m_btnCancel.TabIndex = 6;
            this.m_btnCancel.Text = "取消";
            this.m_btnCancel.UseVisualStyleBackColor = true;
            this.m_btnCancel.Click += new System.EventHandler(this.m_btnCancel_Click);
            // 
            // m_btnOk
            // 
            this.m_btnOk.Location = new System.Drawing.Point(298, 353);
            this.m_btnOk.Name = "m_btnOk";
            this.m_btnOk.Size = new System.Drawing.Size(75, 23);
            this.m_btnOk.TabIndex = 5;
            this.m_btnOk.Text = "确定";
            this.m_btnOk.UseVisualStyleBackColor = true;
            this.m_btnOk.Click += new System.EventHandler(this.m_btnOk_Click);
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tpGeneral);
            this.tabControl1.Controls.Add(this.tpRole);
            this.tabControl1.Controls.Add(this.tpAuthorizedProduct);
            this.tabControl1.Controls.Add(this.tpUserGroup);
            this.tabControl1.Location = new System.Drawing.Point(0, 2);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(539, 345);
            this.tabControl1.TabIndex = 4;
            this.tabControl1.SelectedIndexChanged += new System.EventHandler(this.tabControl1_SelectedIndexChanged);
            // 
            // tpGeneral
            // 
            this.tpGeneral.Controls.Add(this.m_cboOwnerBrand);
            this.tpGeneral.Controls.Add(this.label5);
            this.tpGeneral.Controls.Add(this.m_btnSelectEmployee);
            this.tpGeneral.Controls.Add(this.m_txtEmployee);
            this.tpGeneral.Controls.Add(this.label4);
            this.tpGeneral.Controls.Add(this.label3);
            this.tpGeneral.Controls.Add(this.txtRemark);
            this.tpGeneral.Controls.Add(this.m_btnSetPsw);
            this.tpGeneral.Controls.Add(this.txtUserFullName);
            this.tpGeneral.Controls.Add(this.label2);
            this.tpGeneral.Controls.Add(this.txtUserName);
            this.tpGeneral.Controls.Add(this.label1);
            this.tpGeneral.Location = new System.Drawing.Point(4, 21);
            this.tpGeneral.Name = "tpGeneral";
            this.tpGeneral.Padding = new System.Windows.Forms.Padding(3);
            this.tpGeneral.Size = new System.Drawing.Size(531, 320);
            this.tpGeneral.TabIndex = 0;
            this.tpGeneral.Text = "常规";
            this.tpGeneral.UseVisualStyleBackColor = true;
            // 
            // m_cboOwnerBrand
            // 
            this.m_cboOwnerBrand.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cboOwnerBrand.FormattingEnabled = true;
            this.m_cboOwnerBrand.Location = new System.Drawing.Point(69, 94);
            this.m_cboOwnerBrand.Name = "m_cboOwnerBrand";
            this.m_cboOwnerBrand.Size = new System.Drawing.Size(454, 20);
            this.m_cboOwnerBrand.TabIndex = 10;
            this.m_cboOwnerBrand.SelectedIndexChanged += new System.EventHandler(this.m_cboOwnerBrand_SelectedIndexChanged);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(8, 97);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(53, 12);
            this.label5.TabIndex = 9;
            this.label5.Text = "拥有厂牌";
            // 
            // m_btnSelectEmployee
            // 
            this.m_btnSelectEmployee.Location = new System.Drawing.Point(141, 65);
            this.m_btnSelectEmployee.Name = "m_btnSelectEmployee";
            this.m_btnSelectEmployee.Size = new System.Drawing.Size(36, 23);
            this.m_btnSelectEmployee.TabIndex = 8;
            this.m_btnSelectEmployee.Text = "...";
            this.m_btnSelectEmployee.UseVisualStyleBackColor = true;
            this.m_btnSelectEmployee.Click += new System.EventHandler(this.m_btnSelectEmployee_Click);
            // 
            // m_txtEmployee
            // 
            this.m_txtEmployee.Location = new System.Drawing.Point(69, 67);
            this.m_txtEmployee.Name = "m_txtEmployee";
            this.m_txtEmployee.Size = new System.Drawing.Size(66, 21);
            this.m_txtEmployee.TabIndex = 8;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(32, 70);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(29, 12);
            this.label4.TabIndex = 7;
            this.label4.Text = "员工";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(32, 124);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(29, 12);
            this.label3.TabIndex = 6;
            this.label3.Text = "备注";
            // 
            // txtRemark
            // 
            this.txtRemark.Location = new System.Drawing.Point(69, 120);
            this.txtRemark.Multiline = true;
            this.txtRemark.Name = "txtRemark";
            this.txtRemark.Size = new System.Drawing.Size(454, 165);
            this.txtRemark.TabIndex = 5;
            // 
            // m_btnSetPsw
            // 
            this.m_btnSetPsw.Location = new System.Drawing.Point(423, 291);
            this.m_btnSetPsw.Name = "m_btnSetPsw";
            this.m_btnSetPsw.Size = new System.Drawing.Size(100, 23);
            this.m_btnSetPsw.TabIndex = 4;
            this.m_btnSetPsw.Text = "设置密码...";
            this.m_btnSetPsw.UseVisualStyleBackColor = true;
            this.m_btnSetPsw.Click += new System.EventHandler(this.m_btnSetPsw_Click);
            // 
            // txtUserFullName
            // 
            this.txtUserFullName.Location = new System.Drawing.Point(69, 40);
            this.txtUserFullName.Name = "txtUserFullName";
            this.txtUserFullName.Size = new System.Drawing.Size(454, 21);
            this.txtUserFullName.TabIndex = 3;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(8, 43);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(53, 12);
            this.label2.TabIndex = 2;
            this.label2.Text = "完整名称";
            // 
            // txtUserName
            // 
            this.txtUserName.Location = new System.Drawing.Point(69, 13);
            this.txtUserName.Name = "txtUserName";
            this.txtUserName.Size = new System.Drawing.Size(454, 21);
            this.txtUserName.TabIndex = 1;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(20, 16);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(41, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "登录名";
            // 
            // tpRole
            // 
            this.tpRole.Controls.Add(this.m_btnAddRole);
            this.tpRole.Controls.Add(this.m_lvRole);
            this.tpRole.Location = new System.Drawing.Point(4, 21);
            this.tpRole.Name = "tpRole";
            this.tpRole.Padding = new System.Windows.Forms.Padding(3);
            this.tpRole.Size = new System.Drawing.Size(531, 320);
            this.tpRole.TabIndex = 2;
            this.tpRole.Text = "角色";
            this.tpRole.UseVisualStyleBackColor = true;
            // 
            // m_btnAddRole
            // 
            this.m_btnAddRole.Location = new System.Drawing.Point(8, 291);
            this.m_btnAddRole.Name = "m_btnAddRole";
            this.m_btnAddRole.Size = new System.Drawing.Size(75, 23);
            this.m_btnAddRole.TabIndex = 6;
            this.m_btnAddRole.Text = "添加...";
            this.m_btnAddRole.UseVisualStyleBackColor = true;
            this.m_btnAddRole.Click += new System.EventHandler(this.m_btnAddRole_Click);
            // 
            // m_lvRole
            // 
            this.m_lvRole.Dock = System.Windows.Forms.DockStyle.Top;
            this.m_lvRole.HideSelection = false;
            this.m_lvRole.LargeImageList = this.LargeimageList;
            this.m_lvRole.Location = new System.Drawing.Point(3, 3);
            this.m_lvRole.MultiSelect = false;
            this.m_lvRole.Name = "m_lvRole";
            this.m_lvRole.Size = new System.Drawing.Size(525, 281);
            this.m_lvRole.SmallImageList = this.SmallimageList;
            this.m_lvRole.TabIndex = 0;
            this.m_lvRole.UseCompatibleStateImageBehavior = false;
            // 
            // LargeimageList
            // 
            this.LargeimageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("LargeimageList.ImageStream")));
            this.LargeimageList.TransparentColor = System.Drawing.Color.Transparent;
            this.LargeimageList.Images.SetKeyName(0, "role_big.png");
            // 
            // SmallimageList
            // 
            this.SmallimageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("SmallimageList.ImageStream")));
            this.SmallimageList.TransparentColor = System.Drawing.Color.Transparent;
            this.SmallimageList.Images.SetKeyName(0, "role_sm.png");
            // 
            // tpAuthorizedProduct
            // 
            this.tpAuthorizedProduct.Controls.Add(this.toolStrip1);
            this.tpAuthorizedProduct.Controls.Add(this.m_dgvAppDefine);
            this.tpAuthorizedProduct.Location = new System.Drawing.Point(4, 21);
            this.tpAuthorizedProduct.Name = "tpAuthorizedProduct";
            this.tpAuthorizedProduct.Padding = new System.Windows.Forms.Padding(3);
            this.tpAuthorizedProduct.Size = new System.Drawing.Size(531, 320);
            this.tpAuthorizedProduct.TabIndex = 3;
            this.tpAuthorizedProduct.Text = "授权产品";
            this.tpAuthorizedProduct.UseVisualStyleBackColor = true;
            // 
            // toolStrip1
            // 
            this.toolStrip1.BackColor = System.Drawing.Color.WhiteSmoke;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_btnRefresh,
            this.toolStripSeparator1,
            this.m_btnAppPropByProduct,
            this.toolStripSeparator3,
            this.m_btnNewByProduct,
            this.m_btnDeleteByProduct,
            this.toolStripSeparator2,
            this.m_btnCancelByProduct});
            this.toolStrip1.Location = new System.Drawing.Point(3, 3);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.toolStrip1.Size = new System.Drawing.Size(525, 25);
            this.toolStrip1.TabIndex = 1;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // m_btnRefresh
            // 
            this.m_btnRefresh.Image = ((System.Drawing.Image)(resources.GetObject("m_btnRefresh.Image")));
            this.m_btnRefresh.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_btnRefresh.Name = "m_btnRefresh";
            this.m_btnRefresh.Size = new System.Drawing.Size(49, 22);
            this.m_btnRefresh.Text = "刷新";
            this.m_btnRefresh.Click += new System.EventHandler(this.m_btnRefresh_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // m_btnAppPropByProduct
            // 
            this.m_btnAppPropByProduct.Image = ((System.Drawing.Image)(resources.GetObject("m_btnAppPropByProduct.Image")));
            this.m_btnAppPropByProduct.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_btnAppPropByProduct.Name = "m_btnAppPropByProduct";
            this.m_btnAppPropByProduct.Size = new System.Drawing.Size(49, 22);
            this.m_btnAppPropByProduct.Text = "属性";
            this.m_btnAppPropByProduct.Click += new System.EventHandler(this.m_btnAppPropByProduct_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 25);
            // 
            // m_btnNewByProduct
            // 
            this.m_btnNewByProduct.Image = ((System.Drawing.Image)(resources.GetObject("m_btnNewByProduct.Image")));
            this.m_btnNewByProduct.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_btnNewByProduct.Name = "m_btnNewByProduct";
            this.m_btnNewByProduct.Size = new System.Drawing.Size(49, 22);
            this.m_btnNewByProduct.Text = "新增";
            this.m_btnNewByProduct.Click += new System.EventHandler(this.m_btnNew_Click);
            // 
            // m_btnDeleteByProduct
            // 
            this.m_btnDeleteByProduct.Image = ((System.Drawing.Image)(resources.GetObject("m_btnDeleteByProduct.Image")));
            this.m_btnDeleteByProduct.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_btnDeleteByProduct.Name = "m_btnDeleteByProduct";
            this.m_btnDeleteByProduct.Size = new System.Drawing.Size(49, 22);
            this.m_btnDeleteByProduct.Text = "删除";
            this.m_btnDeleteByProduct.Click += new System.EventHandler(this.m_btnDelete_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            // 
            // m_btnCancelByProduct
            // 
            this.m_btnCancelByProduct.Image = ((System.Drawing.Image)(resources.GetObject("m_btnCancelByProduct.Image")));
            this.m_btnCancelByProduct.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_btnCancelByProduct.Name = "m_btnCancelByProduct";
            this.m_btnCancelByProduct.Size = new System.Drawing.Size(49, 22);
            this.m_btnCancelByProduct.Text = "取消";
            // 
            // m_dgvAppDefine
            // 
            this.m_dgvAppDefine.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_dgvAppDefine.BorderStyle = FlexCell.BorderStyleEnum.FixedSingle;
            this.m_dgvAppDefine.CheckedImage = ((System.Drawing.Bitmap)(resources.GetObject("m_dgvAppDefine.CheckedImage")));
            this.m_dgvAppDefine.DefaultFont = new System.Drawing.Font("宋体", 9F);
            this.m_dgvAppDefine.Font = new System.Drawing.Font("宋体", 9F);
            this.m_dgvAppDefine.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_dgvAppDefine.Location = new System.Drawing.Point(3, 31);
            this.m_dgvAppDefine.Name = "m_dgvAppDefine";
            this.m_dgvAppDefine.Size = new System.Drawing.Size(525, 283);
            this.m_dgvAppDefine.TabIndex = 0;
            this.m_dgvAppDefine.UncheckedImage = ((System.Drawing.Bitmap)(resources.GetObject("m_dgvAppDefine.UncheckedImage")));
            this.m_dgvAppDefine.ComboClick += new FlexCell.Grid.ComboClickEventHandler(this.m_dgvAppDefine_ComboClick);
            this.m_dgvAppDefine.CellChange += new FlexCell.Grid.CellChangeEventHandler(this.m_dgvAppDefine_CellChange);
            // 
            // tpUserGroup
            // 
            this.tpUserGroup.Location = new System.Drawing.Point(4, 21);
            this.tpUserGroup.Name = "tpUserGroup";
            this.tpUserGroup.Size = new System.Drawing.Size(531, 320);
            this.tpUserGroup.TabIndex = 4;
            this.tpUserGroup.Text = "用户组";
            this.tpUserGroup.UseVisualStyleBackColor = true;
            // 
            // m_btnApp
            // 
            this.m_btnApp.Location = new System.Drawing.Point(460, 353);
            this.m_btnApp.Name = "m_btnApp";
            this.m_btnApp.Size = new System.Drawing.Size(75, 23);
            this.m_btnApp.TabIndex = 7;
            this.m_btnApp.Text = "应用";
            this.m_btnApp.UseVisualStyleBackColor = true;
            this.m_btnApp.Click += new System.EventHandler(this.m_btnApp_Click);
            // 
            // frmUserProperty
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(539, 384);
            this.Controls.Add(this.m_btnCancel);
            this.Controls.Add(this.m_btnOk);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.m_btnApp);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "frmUserProperty";
            this.Text = "属性";
            this.tabControl1.ResumeLayout(false);
            this.tpGeneral.ResumeLayout(false);
            this.tpGeneral.PerformLayout();
            this.tpRole.ResumeLayout(false);
            this.tpAuthorizedProduct.ResumeLayout(false);
            this.tpAuthorizedProduct.PerformLayout();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
        #endregion
        #region 属性
        /// <summary>
        /// 企业平台组织架构管理对象
        /// </summary>
        protected COrganMangerPlatform OrganManagerPlatform
		{
			// Set once in the constructor and never replaced afterwards.
			get
			{
				return m_OrganManagerPlatform; 
			}
        }

        /// <summary>
        /// 品牌管理对象
        /// </summary>
        protected CBrandManager BrandManager
        {
            // Goes through the OrganManagerPlatform property, so it depends on the platform passed
            // to the constructor.
            get
            {
                // LoadBrandList uses this to turn each organization brand ID into a full brand
                // definition.
                return OrganManagerPlatform.BrandManager;
            }
        }
		/// <summary>
		/// 系统产品管理器
		/// </summary>
		protected CAppDefineManager AppProductManager
		{
            // Returns the platform's application manager. GetAppDefineList checks this for null
            // before it uses it.
            get
            {
                // Supplies both the full product list and the lookup of single products by AppID.
                return m_OrganManagerPlatform.AppDefineManager;
            }
		}
		/// <summary>
		/// 组织定义
		/// </summary>
        protected COrganDefine OrganDefine
		{
			// Null until ShowDialog runs, so members that use it must only be called after that.
			get
			{
				// Value stored by the last ShowDialog call.
				return m_OrganDefine; 
			}
		}
		#endregion
        #region 构造函数
		/// <summary>
		/// 带参数构造函数
		/// </summary>
		/// <param name="AOrganManagerPlatform">企业平台组织架构管理对象</param>
		public frmUserProperty(COrganMangerPlatform AOrganManagerPlatform)
		{
			// The platform is stored before the controls are built, because later setup and the
			// lazily created dialogs read it.
			m_OrganManagerPlatform = AOrganManagerPlatform;
			//
			// Windows 窗体设计器支持所必需的
			//
			InitializeComponent();
			// Sets up the grid's columns once. Init later clears only the data rows, not this
			// layout.
			InitAuthorizedProductView();
            // 选中第一个TAB
            tabControl1.SelectedIndex = 0;
		}
        /// <summary>
        /// 初始化授权产品显示
        /// </summary>
        private void InitAuthorizedProductView()
        {
            // BeginUpdate and EndUpdate bracket the layout work, so grid events raised while
            // columns are set up are ignored.
            try
            {
                // Grid handlers check IsUpdating and do nothing while this is active.
                m_ProductControl.BeginUpdate();
                // Replaces the designer font with Arial for the grid's cells.
                m_dgvAppDefine.DefaultFont = new Font("Arial", 9f, FontStyle.Regular);
                m_dgvAppDefine.PageSetup.TopMargin = 1.5f;
                m_dgvAppDefine.PageSetup.CenterHorizontally = true;
                m_dgvAppDefine.PageSetup.PrintGridLines = true;
                m_dgvAppDefine.PageSetup.PrintFixedRow = true;
                m_dgvAppDefine.ExtendLastCol = true;
                m_dgvAppDefine.DisplayRowArrow = true;
                // Applies the shared grid colour scheme.
                Albelia.Common.Client.View.CAppHelper.SetGridColor(m_dgvAppDefine);
                // 初始化列
                m_dgvAppDefine.Rows = 1;
                // Column map used throughout: 1 = serial number, 2 = RID (hidden), 3 = AppID
                // (hidden), 4 = Hasmodule (hidden), 5 = Chinese name (combo), 6 = English name.
                // Column 0 is left narrow and unlabelled.
                m_dgvAppDefine.Cols = 7;
                // Header row 0 carries the captions, and data rows start at row 1.
                m_dgvAppDefine.Cell(0, 1).Text = CCommonOperation.LanguageConvert("序号");
                m_dgvAppDefine.Cell(0, 6).Text = CCommonOperation.LanguageConvert("英文名");
                m_dgvAppDefine.Cell(0, 5).Text = CCommonOperation.LanguageConvert("中文名");
                m_dgvAppDefine.Cell(0, 2).Text = CCommonOperation.LanguageConvert("RID");
                m_dgvAppDefine.Cell(0, 3).Text = CCommonOperation.LanguageConvert("AppID");
                m_dgvAppDefine.Cell(0, 4).Text = CCommonOperation.LanguageConvert("Hasmodule");
                //
                m_dgvAppDefine.Column(5).CellType = FlexCell.CellTypeEnum.ComboBox;
                // Only the serial number, Chinese name and English name columns are shown. RID and
                // AppID stay hidden but are still read back by code.
                m_dgvAppDefine.Column(1).Visible = true;
                m_dgvAppDefine.Column(6).Visible = true;
                m_dgvAppDefine.Column(5).Visible = true;
                m_dgvAppDefine.Column(2).Visible = false;
                m_dgvAppDefine.Column(3).Visible = false;
                m_dgvAppDefine.Column(4).Visible = false;
                // 宽度
                m_dgvAppDefine.Column(0).Width = 15;
                // Widths 200 for the name columns. The hidden columns keep width 10.
                m_dgvAppDefine.Column(1).Width = 30;
                m_dgvAppDefine.Column(6).Width = 200;
                m_dgvAppDefine.Column(5).Width = 200;
                m_dgvAppDefine.Column(2).Width = 10;
                m_dgvAppDefine.Column(3).Width = 10;
                m_dgvAppDefine.Column(4).Width = 10;
            }
            finally
            {
                // In a finally block, so the update guard is always released even if grid setup
                // throws.
                m_ProductControl.EndUpdate();
            }
        }
        #endregion
        #region 私有方法
        /// <summary>
		/// 初始化
		/// </summary>
        private void Init()
		{
            // Resets all state left over from the previous user, since the same dialog instance
            // can be shown more than once.
            m_IsLoadedProduct = false;
            // GetAppDefineList appends to this list in the organization-platform branch, so
            // clearing it here stops entries from piling up across calls.
            m_AppDefineList.Clear();
			m_lvRole.Items.Clear();
			m_txtEmployee.Text = string.Empty;
			txtRemark.Text = string.Empty;
			txtUserFullName.Text = string.Empty;
			txtUserName.Text = string.Empty;
			// The grid is cleared under the product guard, so CellChange does not react to the
			// clearing.
			try
			{
				m_ProductControl.BeginUpdate();
				// Redraw is suspended during the clear and turned back on in finally.
				m_dgvAppDefine.AutoRedraw = false;
				Albelia.Common.Client.View.CGridHelper.ClearGrid(m_dgvAppDefine);
				// Leaves only the header row.
				m_dgvAppDefine.Rows = 1;
			}
			finally
			{
                // 选中第一个TAB
                tabControl1.SelectedIndex = 0;
                // Redraw is turned back on even if clearing failed.
                m_dgvAppDefine.AutoRedraw = true;
				m_dgvAppDefine.Refresh();
				// The guard is released last, after the tab switch and the refresh.
				m_ProductControl.EndUpdate();
			}
        }
        /// <summary>
        /// 显示对话框
        /// </summary>
        /// <param name="AOrganDefine">组织定义</param>
        /// <param name="AUserDefine">用户定义</param>
        /// <param name="AMaintenanceFlag"></param>
        /// <returns></returns>
		public bool ShowDialog(COrganDefine AOrganDefine, ref CUserDefine AUserDefine, MaintenanceFlag AMaintenanceFlag)
        {
            // True only when the dialog is closed with OK. Apply alone does not make this true.
            bool Result = false;
            // Init must run before the new user is stored, because it clears controls and lists
            // that InitData and GetAppDefineList then refill.
            Init();
            // OrganDefine has to be set before InitData, because LoadBrandList reads it.
            m_OrganDefine = AOrganDefine;
            // Stored only. Nothing in this dialog reads it.
            m_MaintenanceFlag = AMaintenanceFlag;
            // m_UserDefine is assigned before InitData, which reads m_UserDefine.OwnerBrand
            // directly.
            m_UserDefine = AUserDefine;
            // Fills the General tab and the owner-brand combo.
            InitData(AUserDefine);
			// Filling the combo runs under the product guard, so it does not trigger grid
			// handlers.
			try
			{
				m_ProductControl.BeginUpdate();
				//
				FlexCell.ComboBox cbo = m_dgvAppDefine.ComboBox(5);
				if (cbo != null)
				{
					// Items are rebuilt on every show, because the product list depends on the
					// current organization.
					cbo.Items.Clear();
					// Names are added in list order. This keeps combo index i and
					// m_AppDefineList[i] the same product, which ComboClick depends on.
					CAppDefineList List = GetAppDefineList();
					if (List != null && List.Count > 0)
					{
						foreach (CAppDefine item in List)
						{
							// Only the Chinese name goes into the combo. The other columns are
							// filled when a product is picked.
							cbo.Items.Add(item.NameCN);
						}
					}
				}				
				// 创建菜单
				m_lvRole.ContextMenuStrip = CreateUserContextMenu();
			}
			finally
			{
				// Released before the dialog runs, so that user edits in the grid are handled.
				m_ProductControl.EndUpdate();
			}

            // Runs the base modal loop. The OK, Cancel and Apply handlers decide the result.
            Result = ShowDialog() == DialogResult.OK;
            return Result;
        }
        /// <summary>
        /// 获取应用属性对话框
        /// </summary>
        /// <returns></returns>
        private frmUserAppProductProperty GetAppProductPropDialog()
        {
            // Created on first use and reused for later calls.
            if (UserAppProductPropDlg == null)
            {
                UserAppProductPropDlg = new frmUserAppProductProperty(OrganManagerPlatform);
            }
            return UserAppProductPropDlg;
        }
		/// <summary>
		/// 获取应用程序列表
		/// </summary>
		/// <returns>应用程序列表列表</returns>
		private CAppDefineList GetAppDefineList()
		{
			// The field is given a value at declaration, and this check guards the case where it
			// becomes null.
			if (m_AppDefineList == null)
			{
				m_AppDefineList = new CAppDefineList();
			}
			// Which source is used depends on the locally signed-in user.
			IUserInfo UserInfo = OrganManagerPlatform.LocalUserInfo;
			if (UserInfo != null)
			{
				// 企业管理平台
				if (!string.IsNullOrEmpty(UserInfo.OrganCode))
				{
                    if (AppProductManager != null)
                    {
                        // If AppProductManager is null, the list keeps what it held, which after
                        // Init is nothing.
                        m_AppDefineList = AppProductManager.Load();
                    }
				}
				else
				{
					// 组织管理平台
					COrganAppProductList organAppProductList = OrganDefine.QueryProductList();
					// An empty or null organization product list leaves m_AppDefineList as it was.
					if (organAppProductList != null && organAppProductList.Count > 0)
					{
						CAppDefine appProduct = null;
						foreach (COrganAppProduct item in organAppProductList)
						{
                            if (AppProductManager != null)
                            {
                                appProduct = AppProductManager.QueryAppProduct(item.AppID);
                                if (appProduct != null)
                                {
                                    // Appends in the organization's order. Init has already
                                    // cleared the list for this dialog session.
                                    m_AppDefineList.Add(appProduct);
                                }
                            }
						}
					}
				}
			}
			// The combo in ShowDialog and the lookup in ComboClick both use this same field, which
			// keeps their indexes in step.
			return m_AppDefineList;
		}
        /// <summary>
        /// 加载用户授权产品
        /// </summary>
        private void LoadUserAppList()
        {
            // Rebuilds the product grid from the user's stored products every time the product tab
            // is shown or Refresh is clicked. Rows that were added but never given a product are
            // lost.
            try
            {
                // With no user, the grid is left as it is, but the loaded flag is still set.
                if (m_UserDefine != null)
                {
                    // Starts the guard so that writing cells does not reach
                    // SetUserAppProductEditValue through CellChange.
                    m_ProductControl.BeginUpdate();
                    Albelia.Common.Client.View.CGridHelper.ClearGrid(m_dgvAppDefine);
                    // The user's own stored product assignments.
                    CUserAppProductList List = m_UserDefine.QueryUserProduct();
                    if (List != null && List.Count > 0)
                    {
                        CUserAppProduct UserAppProduct = null;
                        // The loop is 1-based because row 0 is the header. Each pass adds one row
                        // and fills it from List[i-1], so three products fill rows 1 to 3.
                        for (int i = 1; i <= List.Count; i++)
                        {
                            m_dgvAppDefine.Rows += 1;
                            UserAppProduct = List[i - 1];
                            SetAppGridValue(i, UserAppProduct);
                        }
                    }
                }
                // 选中一个单元格，暂时不知道为什么Unload的时候会触发CellChange事件
                m_dgvAppDefine.Select();
                // Set here, and reset by Refresh just before it reloads.
                m_IsLoadedProduct = true;
            }
            finally
            {
                // Redraw is turned on in finally even though this method never turns it off. It
                // undoes AutoRedraw = false left by other callers.
                m_dgvAppDefine.AutoRedraw = true;
                m_dgvAppDefine.Refresh();
                m_ProductControl.EndUpdate();
            }
        }

        /// <summary>
        /// 获取应用产品Grid值
        /// </summary>
        /// <param name="Row">数据行。从1开始</param>
        /// <param name="UserAppProduct"></param>
        private void SetAppGridValue(int Row, CUserAppProduct UserAppProduct)
        {
            // A null product leaves the row blank.
            if (UserAppProduct != null)
            {
                // The RID written to hidden column 2 is what GetUserAppProduct(Row) reads back to
                // find this product.
                m_dgvAppDefine.Cell(Row, 2).Text = UserAppProduct.RID.ToString();    // RID
                m_dgvAppDefine.Cell(Row, 1).Text = UserAppProduct.SN.ToString();   // 序号
                m_dgvAppDefine.Cell(Row, 6).Text = UserAppProduct.AppNameByEN;       // 英文名
                m_dgvAppDefine.Cell(Row, 5).Text = UserAppProduct.AppNameByCN;       // 中文名
                m_dgvAppDefine.Cell(Row, 3).Text = UserAppProduct.AppID;             // AppID
            }
        }

        /// <summary>
        /// Opens the password dialog for the edited user. The dialog's result is ignored.
        /// </summary>
        private void ChangePsw()
        {
            // A new dialog is created on each click.
            frmChangePsw dlg = new frmChangePsw(m_UserDefine);
            dlg.ShowDialog();
        }
        /// <summary>
        /// 添加角色
        /// </summary>
        private void AddRole()
        {
            // A new role picker is created on each click. It is given the platform and, when
            // shown, the organization.
            frmRoleSelectList dlg = new frmRoleSelectList(OrganManagerPlatform);
            CRoleList RoleList = null;
            // Only an OK result with a list adds anything. Cancelling changes nothing.
            if (dlg.ShowDialog(OrganDefine, out RoleList))
            {
                if (RoleList != null)
                {
                    foreach (CRoleDefine Role in RoleList)
                    {
                        if (m_UserDefine != null)
                        {
                            // Adds the role to the user by its code. A null result, such as a
                            // rejected role, adds no list row.
                            CUserRoleRelationDefine UserRole = m_UserDefine.AddRole(Role.Code);
                            if (UserRole != null)
                            {
                                // Image index 0 is the single role icon in both image lists. The
                                // Tag keeps the relation object that the delete and properties
                                // commands read back.
                                ListViewItem item = m_lvRole.Items.Add(UserRole.RoleName, 0);
                                item.Tag = UserRole;
                                m_lvRole.Refresh();
                            }
                        }
                    }
                }
            }
        }
        // 创建右键菜单
        private ContextMenuStrip CreateUserContextMenu()
        {
            // Builds the role list's right-click menu with two commands, one to delete the role
            // and one to view its properties.
            ContextMenuStrip Result = null;
            Result = new ContextMenuStrip();
            ToolStripItem mnuItem = null;
            // 删除角色
            mnuItem = Result.Items.Add("删除角色");
            mnuItem.Click += new EventHandler(m_btnDeleteRole_Click);
            Result.Items.Add(mnuItem);
            // 角色属性
            mnuItem = Result.Items.Add("角色属性");
            mnuItem.Click += new EventHandler(m_btnQueryRole_Click);
            Result.Items.Add(mnuItem);
            return Result;
        }
        /// <summary>
        /// 删除用户角色
        /// </summary>
        private void m_btnDeleteRole_Click(object sender, EventArgs e)
        {
            // Does nothing when no role is selected. MultiSelect is off, so at most one role is
            // selected.
            if (m_lvRole.SelectedItems.Count > 0)
            {
                ListViewItem Item = m_lvRole.SelectedItems[0];
                // The Tag was set to a CUserRoleRelationDefine when the item was added, so this
                // cast relies on that.
                CUserRoleRelationDefine UserRole = (CUserRoleRelationDefine)Item.Tag;
                // The list item is removed only when the user confirms and the model reports that
                // the delete succeeded.
                if (DeleteUserRole(UserRole))
                {
                    m_lvRole.Items.Remove(Item);
                    m_lvRole.Refresh();
                }
            }

        }
        /// <summary>
        /// 删除用户角色
        /// </summary>
        /// <param name="AUserRole"></param>
        private bool DeleteUserRole(CUserRoleRelationDefine AUserRole)
        {
            // Returns false when there is no user, when the user answers No, or when DeleteRole
            // fails.
            bool Result = false;
            if (m_UserDefine != null)
            {
                if (MessageBox.Show("是否删除角色?", "系统提示", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    // Deletes by role code, not by the relation object.
                    Result = m_UserDefine.DeleteRole(AUserRole.RoleCode);
                }
            }
            return Result;
        }
        /// <summary>
        /// 查看用户角色
        /// </summary>
        private void m_btnQueryRole_Click(object sender, EventArgs e)
        {
            // Shows the selected role's full definition in view mode.
            if (m_lvRole.SelectedItems.Count > 0)
            {
                ListViewItem Item = m_lvRole.SelectedItems[0];
                CUserRoleRelationDefine UserRole = (CUserRoleRelationDefine)Item.Tag;
                // Continues only when CheckMethodParameters accepts both the relation and the
                // user.
                if (CheckMethodParameters(UserRole, m_UserDefine))
                {
                    // Looks up the full role definition from the relation's code. If nothing is
                    // found, the command does nothing.
                    CRoleDefine RoleDefine = m_UserDefine.FindRoleDefine(UserRole.RoleCode);
                    if (RoleDefine != null)
                    {
                        EditRoleDefine(RoleDefine);
                    }
                }
            }
        }
        /// <summary>
        /// Opens the shared role property dialog in View mode with no organization, so the role is
        /// shown but not edited here.
        /// </summary>
        private void EditRoleDefine(CRoleDefine ARoleDefine)
        {
            if (ARoleDefine != null)
            {
                frmRoleProperty Dlg = GetRolePropertyDlg();
                Dlg.ShowDialog(ref ARoleDefine, null, MaintenanceFlag.View);
            }
        }

        /// <summary>
        /// 获取对话框
        /// </summary>
        /// <returns></returns>
        private frmRoleProperty GetRolePropertyDlg()
        {
            // Created on first use and reused for later calls.
            if (RolePropertyDlg == null)
            {
                RolePropertyDlg = new frmRoleProperty(OrganManagerPlatform);
            }
            return RolePropertyDlg;
        }
		/// <summary>
		/// 初始化对话框数据
		/// </summary>
		/// <param name="AUserDefine"></param>
        private void InitData(CUserDefine AUserDefine)
        {
            // Brand filling runs under m_UserInfoControl, so the combo's SelectedIndexChanged
            // handler does not change OwnerBrand.
            try
            {
				m_UserInfoControl.BeginUpdate();
                if (AUserDefine != null)
                {
                    // Fills the text fields. They are copied back only by SetObjectValue on OK or
                    // Apply.
                    txtUserName.Text = AUserDefine.LoginName;
                    txtUserFullName.Text = AUserDefine.UserFullname;
                    txtRemark.Text = AUserDefine.Remark;
					m_txtEmployee.Text = AUserDefine.EmployeeName;
                    // The combo is rebuilt with "none" at index 0 and brands from index 1. The
                    // brand at combo index n is m_BrandList[n-1].
                    m_cboOwnerBrand.Items.Clear();
                    m_cboOwnerBrand.Items.Add(GetLocalString("无"));
                    CBrandDefineList List = LoadBrandList();
                    if (List != null && List.Count > 0)
                    {
                        foreach (CBrandDefine Brand in List)
                        {
                            m_cboOwnerBrand.Items.Add(Brand.Name_CN);
                        }
                    // Index 0 ("none") is selected only when the organization has at least one
                    // brand.
                    m_cboOwnerBrand.SelectedIndex = 0;
                }
                    // When the user already owns a brand, that brand is selected by matching its
                    // Chinese name against the combo text.
                    if (!string.IsNullOrEmpty(m_UserDefine.OwnerBrand))
				{
						m_cboOwnerBrand.Text = m_UserDefine.BrandName_CN;
				}
				}
			}
			finally
			{
				// Released in finally, so later user picks in the combo are written back to the
				// user.
				m_UserInfoControl.EndUpdate();
			}
		}
		private CBrandDefineList LoadBrandList()
		{
			// Rebuilt on every call, so it always reflects OrganDefine's current brand list.
			if (m_BrandList == null)
			{
				m_BrandList = new CBrandDefineList();
			}
			m_BrandList.Clear();
		    // Requires OrganDefine to be set. It is called from InitData after ShowDialog has
		    // stored it.
		    COrganBrandList OrganBrandList = OrganDefine.QueryBrandList();
			if (OrganBrandList != null && OrganBrandList.Count > 0)
			{
				CBrandDefine BrandDefine = null;
				foreach (COrganBrand item in OrganBrandList)
				{
			        if (BrandManager != null)
			        {
                        // Turns each organization brand ID into a full definition. Unknown IDs are
                        // skipped, so the combo and this list stay in the same order.
                        BrandDefine = BrandManager.QueryBrand(item.BrandID);
						if (BrandDefine != null)
						{
							m_BrandList.Add(BrandDefine);
						}
					}
				}
			}
			// The same list object is returned and kept in the field that the brand combo handler
			// indexes.
			return m_BrandList;
		}

        /// <summary>
        /// 加载角色列表
        /// </summary>
        /// <param name="AUserDefine">用户信息定义</param>
        private void LoadRoleList(CUserDefine AUserDefine)
        {
            // Rebuilds the role list from the user's current relations each time the Role tab is
            // selected. A null user leaves the list unchanged.
            if (AUserDefine != null)
            {
                m_lvRole.Items.Clear();
                CUserRoleRelationList List = AUserDefine.GetRoleList();
                if (List != null && List.Count > 0)
                {
                    ListViewItem item;
                    foreach (CUserRoleRelationDefine UserRole in List)
                    {
                        // Same image index and Tag as in AddRole, so the context-menu commands
                        // work the same for loaded and newly added roles.
                        item = m_lvRole.Items.Add(UserRole.RoleName, 0);
                        item.Tag = UserRole;
                    }
                }
            }
        }
        /// <summary>
        /// 获取对象的值
        /// </summary>
        /// <param name="AUserDefine">组织定义</param>
        private void SetObjectValue(CUserDefine AUserDefine)
        {
            // Copies only the three text fields, trimmed, into the user. Employee, brand, roles
            // and products were already written to the user when they were changed.
            if (AUserDefine != null)
            {
                AUserDefine.LoginName = txtUserName.Text.Trim();
                AUserDefine.UserFullname = txtUserFullName.Text.Trim();
                AUserDefine.Remark = txtRemark.Text.Trim();
            }
        }
        #region 授权产品         
        /// <summary>
        /// 添加应用程序
        /// </summary>
        private void AddAppProduct()
        {
            // Adds one empty row. The user fills it by picking a Chinese name in column 5, which
            // ComboClick turns into a real product.
            try
            {
                m_ProductControl.BeginUpdate();
                m_dgvAppDefine.AutoRedraw = false;
                // The new row has no RID, so until a product is picked, GetUserAppProduct for it
                // parses nothing and looks up RID 0.
                m_dgvAppDefine.Rows += 1;
            }
            finally
            {
                m_dgvAppDefine.AutoRedraw = true;
                m_dgvAppDefine.Refresh();
                m_ProductControl.EndAllUpdate();
            }
        }
        /// <summary>
        /// 获取用户应用产品
        /// </summary>
        /// <returns></returns>
        private CUserAppProduct GetUserAppProduct()
        {
            // Uses the grid's active row.
            return GetUserAppProduct(m_dgvAppDefine.ActiveCell.Row);
        }
        /// <summary>
        /// 获取指定行的用户应用产品
        /// </summary>
        /// <param name="Row">行</param>
        /// <returns></returns>
        private CUserAppProduct GetUserAppProduct(int Row)
        {
            // Returns null when there is no user or no product matches the row's RID.
            CUserAppProduct Result = null;
            string Text = m_dgvAppDefine.Cell(Row, 2).Text;    // 取RID
            long RID = 0;
            // The TryParse result is ignored. A blank or non-numeric RID cell leaves RID at 0 for
            // the lookup.
            long.TryParse(Text, out RID);
            if (m_UserDefine != null)
            {
                Result = m_UserDefine.FindUserAppProduct(RID);
            }
            return Result;
        }
        /// <summary>
        /// 设置用户应用产品编辑值
        /// </summary>
        /// <param name="Row">行</param>
        /// <param name="Col">列</param>
        private void SetUserAppProductEditValue(int Row, int Col)
        {
            // Rows without a matching product are ignored.
            CUserAppProduct UserAppProduct = GetUserAppProduct(Row);
            if (UserAppProduct != null)
            {
                string Text = string.Empty;
                // Only the AppID column (3) is handled here. Edits in any other column are not
                // written to the user.
                switch (Col)
                {
                    case 3: // AppID
                        {
                            Text = m_dgvAppDefine.Cell(Row, Col).Text;
                            if (CCommonOperation.SameText(UserAppProduct.AppID, Text))
                            {
                                UserAppProduct.AppID = Text;
                            }
                            break;
                        }
                }
            }
        }
        #endregion

        #endregion
        #region 事件
        #region 授权产品
        /// <summary>
        /// 点击设置密码
        /// </summary>
        private void m_btnSetPsw_Click(object sender, EventArgs e)
        {
            // Opens the password dialog for the current user.
            ChangePsw();
       }
        private void m_btnAddRole_Click(object sender, EventArgs e)
        {
            // Opens the role picker.
            AddRole();
        }
        #endregion
        
        #region 窗体设计器生成的代码
        private void m_btnOk_Click(object sender, EventArgs e)
        {
            // Copies the text fields into the user object and then closes with OK. Unlike Apply,
            // this handler does not call SaveUser.
            SetObjectValue(m_UserDefine);
            // Setting DialogResult ends the modal loop started in ShowDialog.
            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Leaves SetObjectValue uncalled. Changes already made directly on the user object stay in
        /// it.
        /// </summary>
        private void m_btnCancel_Click(object sender, EventArgs e)
        {
            // Closes the dialog with Cancel.
            this.DialogResult = DialogResult.Cancel;
        }
        #endregion
        /// <summary>
        /// Applies the text fields and saves the user through the organization while the dialog
        /// stays open.
        /// </summary>
        private void m_btnApp_Click(object sender, EventArgs e)
        {
            SetObjectValue(m_UserDefine);
            // If the save fails, CancelUserEdit is called on the organization and an error message
            // is shown.
            if (!OrganDefine.SaveUser())
            {
                OrganDefine.CancelUserEdit();
                ShowSystemMessage("保存失败！");
            }
        }
        /// <summary>
        /// 切换选项卡
        /// </summary>
        private void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Tabs are told apart by control name through the STabKey constants. The product tab
            // reloads the grid from the user on every visit.
            if (CCommonOperation.SameText(tabControl1.SelectedTab.Name, STabKey.AuthorizedProduct))
            {
				// Replaces the grid contents, so rows that were added but never filled are dropped
				// when the user returns to this tab.
				LoadUserAppList();
			}
            else if (CCommonOperation.SameText(tabControl1.SelectedTab.Name, STabKey.Role))
            {
                // Rebuilds the role list from the user.
                LoadRoleList(m_UserDefine);
			}
            else if (CCommonOperation.SameText(tabControl1.SelectedTab.Name, STabKey.AuthorizedBrand))
            {
			}
        }
        #region 授权产品
        /// <summary>
        /// Toolbar "New" adds a blank product row.
        /// </summary>
        private void m_btnNew_Click(object sender, EventArgs e)
        {
			// Adds one empty row to the product grid.
			AddAppProduct();
		}
		#endregion

        /// <summary>
        /// Ignores changes made by code under the product guard. For user edits, it commits the
        /// cell editor first so the cell text holds the new value before it is read.
        /// </summary>
        private void m_dgvAppDefine_CellChange(object Sender, FlexCell.Grid.CellChangeEventArgs e)
        {
			// Only changes typed by the user pass this check.
			if (!(m_ProductControl.IsUpdating))
			{
				// Commits the open editor before the cell is read.
				m_dgvAppDefine.EndCurrentEdit();
				SetUserAppProductEditValue(e.Row, e.Col);
			}
		}

        /// <summary>
        /// Picking a Chinese name in column 5 replaces the row's product. The old product is
        /// deleted from the user and a new one is added from the chosen definition, and the row's
        /// hidden RID, serial number, AppID and English name are rewritten.
        /// </summary>
        private void m_dgvAppDefine_ComboClick(object Sender, FlexCell.Grid.ComboClickEventArgs e)
        {
			// Skipped during programmatic updates.
			if (!(m_ProductControl.IsUpdating))
			{
				try
				{
					// Nested under the guard so the cell writes below do not fire CellChange.
					m_ProductControl.BeginUpdate();
					int Row = m_dgvAppDefine.ActiveCell.Row;
					// e.Index is used as the column number of the clicked combo.
					int Col = e.Index;
					FlexCell.ComboBox objCombo = m_dgvAppDefine.ComboBox(Col);
					if (objCombo != null && objCombo.Items.Count > 0)
					{
						CAppDefine AppDefine = null;
						CUserAppProduct UserAppProductDefine = null;
						switch (Col)
						{
							case 5: // 中文名
								// Combo index i maps to m_AppDefineList[i], because ShowDialog
								// filled the combo from this list in order. If the second name is
								// picked, index 1 selects the second definition.
								AppDefine = m_AppDefineList[objCombo.SelectedIndex];
								if (AppDefine != null && m_UserDefine != null)
								{
									// On a blank row the RID lookup finds nothing, so nothing is
									// deleted and the product is just added.
									CUserAppProduct OldProduct = GetUserAppProduct(Row);
									if (OldProduct != null)
									{
										m_UserDefine.DeleteProduct(OldProduct);
									}
								    // Column 5 already shows the chosen name, so only the other
								    // cells are written.
								    UserAppProductDefine = m_UserDefine.AddProduct(AppDefine);
									// The new RID ties the row to the newly added product for
									// later lookups.
									m_dgvAppDefine.Cell(Row, 2).Text = UserAppProductDefine.RID.ToString();    // RID
									m_dgvAppDefine.Cell(Row, 1).Text = UserAppProductDefine.SN.ToString();   // 序号
									m_dgvAppDefine.Cell(Row, 3).Text = UserAppProductDefine.AppID;             // AppID
									m_dgvAppDefine.Cell(Row, 6).Text = UserAppProductDefine.AppNameByEN;       // 英文名
								}
								break;
						}
					}
				}
				finally
				{
					m_ProductControl.EndUpdate();
				}
			}
		}

        private void m_btnDelete_Click(object sender, EventArgs e)
        {
			// After confirmation, every row from the first to the last selected is removed from
			// the user, then those grid rows are deleted.
			if (MessageBox.Show(GetLocalString("是否删除授权产品？"), GetLocalString("系统提示"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
			{
				try
				{
					// Under the guard so deleting rows does not fire CellChange processing.
					m_ProductControl.BeginUpdate();
					m_dgvAppDefine.AutoRedraw = false;
					// Inclusive range. Selecting rows 2 to 4 removes three products.
					for (int Row = m_dgvAppDefine.Selection.FirstRow; Row <= m_dgvAppDefine.Selection.LastRow; Row++)
					{
						// A blank row gives null here, and that null is passed to DeleteProduct.
						CUserAppProduct UserAppProductDefine = GetUserAppProduct(Row);
						if (m_UserDefine != null)
						{
                            m_UserDefine.DeleteProduct(UserAppProductDefine);
						}
					}
					// Grid rows are deleted only after the model loop, because GetUserAppProduct
					// reads RIDs from those rows.
					m_dgvAppDefine.Selection.DeleteByRow();
				}
				finally
				{
					m_dgvAppDefine.AutoRedraw = true;
					m_dgvAppDefine.Refresh();
					m_ProductControl.EndUpdate();
				}
			}
		}

        /// <summary>
        /// Discards the grid's current view and reloads it from the user's stored products.
        /// </summary>
        private void m_btnRefresh_Click(object sender, EventArgs e)
        {
            // Clears the loaded flag before reloading.
            m_IsLoadedProduct = false;
            LoadUserAppList();
		}

        /// <summary>
        /// Opens the product property dialog for the product in the active row, or asks the user to
        /// pick one if that row has none.
        /// </summary>
        private void m_btnAppPropByProduct_Click(object sender, EventArgs e)
        {
			// Resolved through the hidden RID of the active row.
			CUserAppProduct UserAppProduct = GetUserAppProduct();
			if (UserAppProduct == null)
			{
				MessageBox.Show("请选择一个应用程序！");
				return;
			}
			// The shared product property dialog is reused for each product.
			frmUserAppProductProperty dlg = GetAppProductPropDialog();
			if (dlg != null)
			{
                dlg.ShowDialog(m_OrganDefine, UserAppProduct);
			}
		}

        /// <summary>
        /// The controller is created on first use with the organization current at that moment, and
        /// reused for later clicks.
        /// </summary>
        private void m_btnSelectEmployee_Click(object sender, EventArgs e)
        {
			if (m_EmployeeSelectController == null) 
			{
				m_EmployeeSelectController = new CEmployeeSelectController(OrganDefine);
			}
			// The user is passed by ref, so the controller can change or replace the edited user
			// object. The text box is then refreshed from whatever it holds afterwards.
			m_EmployeeSelectController.SelectEmployee(ref m_UserDefine);
			m_txtEmployee.Text = m_UserDefine.EmployeeName;
		}

		/// <summary>
		/// Writes the chosen brand ID straight into the user. Index 0 clears OwnerBrand, and index
		/// n stores m_BrandList[n-1]: picking index 2 stores the second brand's ID.
		/// </summary>
		private void m_cboOwnerBrand_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Selections made while InitData fills the combo are ignored.
			if (!(m_UserInfoControl.IsUpdating))
			{
                if (m_UserDefine != null && m_BrandList != null)
                {
                    // Index 0 is the "none" entry added in InitData.
                    if (m_cboOwnerBrand.SelectedIndex == 0)
                    {
                        m_UserDefine.OwnerBrand = string.Empty;
						return;
					}
                    // The offset of one skips the "none" entry, which has no list element.
                    m_UserDefine.OwnerBrand = m_BrandList[m_cboOwnerBrand.SelectedIndex - 1].BrandID;
				}
			}
		}
		#endregion
    }
}
