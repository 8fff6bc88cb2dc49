/*
 * Edits one database connection record in place: the object passed to ResetUI is changed directly,
 * not copied. ShowView moves the form's work panel into a host panel. ResetUI loads a record and
 * platform type, and m_IsLoaded gates every write-back. Text boxes commit on Leave, check boxes on
 * Click and the combo on a selection change, while TextChanged only raises IsModified. Create
 * builds an OLE DB connection string from the committed fields, Test passes the record to the
 * settings manager, and ticking Default on the Business platform saves the record as the default.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using quaveTia.Common;
using quaveTia.Client.Common;

namespace Albelia.Framework.Client.Common
{
	/// <summary>
	/// frmDBEdit 的摘要说明。
	/// </summary>
	public class frmDBEdit : System.Windows.Forms.Form
	{
		/// <summary>
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Holds every editing control as a direct child, so ResetUI's clearing loop reaches all
		/// text boxes by walking this panel's Controls alone.
		/// </summary>
		private System.Windows.Forms.Panel m_pnlWorkArea;
		private System.Windows.Forms.CheckBox m_chkDefault;
		private System.Windows.Forms.Button m_btnOpenFile;
		private System.Windows.Forms.TextBox m_txtDescription;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.TextBox m_txtConnectionStr;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button m_btnTest;
		private System.Windows.Forms.Button m_btnCreate;
		private System.Windows.Forms.TextBox m_txtFileName;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.CheckBox m_chkReadOnly;
		private System.Windows.Forms.CheckBox m_chkHasLog;
		private System.Windows.Forms.TextBox m_txtPassword;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.TextBox m_txtUserName;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.TextBox m_txtCatalog;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.ComboBox m_cboDB;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox m_txtHostName;
        /// <summary>
        /// Set by SetModified and by the check box Click handlers once a record is loaded. Nothing
        /// in this class clears it, so callers reset it through IsModified, for example after
        /// saving.
        /// </summary>
        private bool m_IsModified;

        /// <summary>
        /// 数据库连接信息
        /// </summary>
        private CDBInfo m_DBInfo;

        /// <summary>
        /// 应用参数维护
        /// </summary>
        private CClientAppSettingManager m_AppSettingManager;

        /// <summary>
        /// 平台类型（Business，Participation）
        /// </summary>
        private EPlatformType m_PlatformType;


        /// <summary>
        /// 判定界面是否已经加载
        /// </summary>
        private bool m_IsLoaded;

		#region 添加的代码
		/// <summary>
		/// 清理所有正在使用的资源。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}
		#endregion

        #region Windows 窗体设计器生成的代码
        /// <summary>
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改
        /// 此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.m_pnlWorkArea = new System.Windows.Forms.Panel();
            this.m_chkDefault = new System.Windows.Forms.CheckBox();
            this.m_btnOpenFile = new System.Windows.Forms.Button();
            this.m_txtDescription = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.m_txtConnectionStr = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.m_btnTest = new System.Windows.Forms.Button();
            this.m_btnCreate = new System.Windows.Forms.Button();
            this.m_txtFileName = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.m_chkReadOnly = new System.Windows.Forms.CheckBox();
            this.m_chkHasLog = new System.Windows.Forms.CheckBox();
            this.m_txtPassword = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.m_txtUserName = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.m_txtCatalog = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.m_cboDB = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.m_txtHostName = new System.Windows.Forms.TextBox();
            this.m_pnlWorkArea.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_pnlWorkArea
            // 
            this.m_pnlWorkArea.Controls.Add(this.m_chkDefault);
            this.m_pnlWorkArea.Controls.Add(this.m_btnOpenFile);
            this.m_pnlWorkArea.Controls.Add(this.m_txtDescription);
            this.m_pnlWorkArea.Controls.Add(this.label9);
            this.m_pnlWorkArea.Controls.Add(this.m_txtConnectionStr);
            this.m_pnlWorkArea.Controls.Add(this.label1);
            this.m_pnlWorkArea.Controls.Add(this.m_btnTest);
            this.m_pnlWorkArea.Controls.Add(this.m_btnCreate);
            this.m_pnlWorkArea.Controls.Add(this.m_txtFileName);
            this.m_pnlWorkArea.Controls.Add(this.label8);
            this.m_pnlWorkArea.Controls.Add(this.m_chkReadOnly);
            this.m_pnlWorkArea.Controls.Add(this.m_chkHasLog);
            this.m_pnlWorkArea.Controls.Add(this.m_txtPassword);
            this.m_pnlWorkArea.Controls.Add(this.label6);
            this.m_pnlWorkArea.Controls.Add(this.m_txtUserName);
            this.m_pnlWorkArea.Controls.Add(this.label5);
            this.m_pnlWorkArea.Controls.Add(this.m_txtCatalog);
            this.m_pnlWorkArea.Controls.Add(this.label4);
            this.m_pnlWorkArea.Controls.Add(this.label3);
            this.m_pnlWorkArea.Controls.Add(this.m_cboDB);
            this.m_pnlWorkArea.Controls.Add(this.label2);
            this.m_pnlWorkArea.Controls.Add(this.m_txtHostName);
            this.m_pnlWorkArea.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_pnlWorkArea.Location = new System.Drawing.Point(0, 0);
            this.m_pnlWorkArea.Name = "m_pnlWorkArea";
            this.m_pnlWorkArea.Size = new System.Drawing.Size(495, 231);
            this.m_pnlWorkArea.TabIndex = 1;
            // 
            // m_chkDefault
            // 
            this.m_chkDefault.AutoSize = true;
            this.m_chkDefault.Location = new System.Drawing.Point(66, 207);
            this.m_chkDefault.Name = "m_chkDefault";
            this.m_chkDefault.Size = new System.Drawing.Size(84, 16);
            this.m_chkDefault.TabIndex = 50;
            this.m_chkDefault.Text = "默认数据库";
            this.m_chkDefault.UseVisualStyleBackColor = true;
            this.m_chkDefault.Click += new System.EventHandler(this.m_chkDefault_Click);
            // 
            // m_btnOpenFile
            // 
            this.m_btnOpenFile.Location = new System.Drawing.Point(453, 70);
            this.m_btnOpenFile.Name = "m_btnOpenFile";
            this.m_btnOpenFile.Size = new System.Drawing.Size(32, 23);
            this.m_btnOpenFile.TabIndex = 49;
            this.m_btnOpenFile.Text = "...";
            this.m_btnOpenFile.UseVisualStyleBackColor = true;
            // 
            // m_txtDescription
            // 
            this.m_txtDescription.Location = new System.Drawing.Point(66, 157);
            this.m_txtDescription.Name = "m_txtDescription";
            this.m_txtDescription.Size = new System.Drawing.Size(419, 21);
            this.m_txtDescription.TabIndex = 48;
            this.m_txtDescription.Leave += new System.EventHandler(this.m_txtDescription_Leave);
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(31, 161);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(29, 12);
            this.label9.TabIndex = 47;
            this.label9.Text = "描述";
            // 
            // m_txtConnectionStr
            // 
            this.m_txtConnectionStr.Location = new System.Drawing.Point(66, 128);
            this.m_txtConnectionStr.Name = "m_txtConnectionStr";
            this.m_txtConnectionStr.Size = new System.Drawing.Size(328, 21);
            this.m_txtConnectionStr.TabIndex = 46;
            this.m_txtConnectionStr.Leave += new System.EventHandler(this.m_txtConnectionStr_Leave);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(19, 132);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(41, 12);
            this.label1.TabIndex = 45;
            this.label1.Text = "连接串";
            // 
            // m_btnTest
            // 
            this.m_btnTest.Location = new System.Drawing.Point(444, 128);
            this.m_btnTest.Name = "m_btnTest";
            this.m_btnTest.Size = new System.Drawing.Size(41, 23);
            this.m_btnTest.TabIndex = 44;
            this.m_btnTest.Text = "测试";
            this.m_btnTest.UseVisualStyleBackColor = true;
            this.m_btnTest.Click += new System.EventHandler(this.m_btnTest_Click);
            // 
            // m_btnCreate
            // 
            this.m_btnCreate.Location = new System.Drawing.Point(400, 128);
            this.m_btnCreate.Name = "m_btnCreate";
            this.m_btnCreate.Size = new System.Drawing.Size(41, 23);
            this.m_btnCreate.TabIndex = 43;
            this.m_btnCreate.Text = "生成";
            this.m_btnCreate.UseVisualStyleBackColor = true;
            this.m_btnCreate.Click += new System.EventHandler(this.m_btnCreate_Click);
            // 
            // m_txtFileName
            // 
            this.m_txtFileName.Location = new System.Drawing.Point(66, 70);
            this.m_txtFileName.Name = "m_txtFileName";
            this.m_txtFileName.Size = new System.Drawing.Size(382, 21);
            this.m_txtFileName.TabIndex = 42;
            this.m_txtFileName.Leave += new System.EventHandler(this.m_txtFileName_Leave);
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(19, 74);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(41, 12);
            this.label8.TabIndex = 41;
            this.label8.Text = "文件名";
            // 
            // m_chkReadOnly
            // 
            this.m_chkReadOnly.AutoSize = true;
            this.m_chkReadOnly.Location = new System.Drawing.Point(66, 185);
            this.m_chkReadOnly.Name = "m_chkReadOnly";
            this.m_chkReadOnly.Size = new System.Drawing.Size(48, 16);
            this.m_chkReadOnly.TabIndex = 40;
            this.m_chkReadOnly.Text = "只读";
            this.m_chkReadOnly.UseVisualStyleBackColor = true;
            this.m_chkReadOnly.Click += new System.EventHandler(this.m_chkReadOnly_Click);
            // 
            // m_chkHasLog
            // 
            this.m_chkHasLog.AutoSize = true;
            this.m_chkHasLog.Location = new System.Drawing.Point(123, 185);
            this.m_chkHasLog.Name = "m_chkHasLog";
            this.m_chkHasLog.Size = new System.Drawing.Size(72, 16);
            this.m_chkHasLog.TabIndex = 39;
            this.m_chkHasLog.Text = "输出日志";
            this.m_chkHasLog.UseVisualStyleBackColor = true;
            this.m_chkHasLog.Click += new System.EventHandler(this.m_chkHasLog_Click);
            // 
            // m_txtPassword
            // 
            this.m_txtPassword.Location = new System.Drawing.Point(305, 99);
            this.m_txtPassword.Name = "m_txtPassword";
            this.m_txtPassword.PasswordChar = '*';
            this.m_txtPassword.Size = new System.Drawing.Size(180, 21);
            this.m_txtPassword.TabIndex = 38;
            this.m_txtPassword.Leave += new System.EventHandler(this.m_txtPassword_Leave);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(270, 103);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(29, 12);
            this.label6.TabIndex = 37;
            this.label6.Text = "密码";
            // 
            // m_txtUserName
            // 
            this.m_txtUserName.Location = new System.Drawing.Point(66, 99);
            this.m_txtUserName.Name = "m_txtUserName";
            this.m_txtUserName.Size = new System.Drawing.Size(180, 21);
            this.m_txtUserName.TabIndex = 36;
            this.m_txtUserName.Leave += new System.EventHandler(this.m_txtUserName_Leave);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(31, 103);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(29, 12);
            this.label5.TabIndex = 35;
            this.label5.Text = "用户";
            // 
            // m_txtCatalog
            // 
            this.m_txtCatalog.Location = new System.Drawing.Point(66, 41);
            this.m_txtCatalog.Name = "m_txtCatalog";
            this.m_txtCatalog.Size = new System.Drawing.Size(417, 21);
            this.m_txtCatalog.TabIndex = 34;
            this.m_txtCatalog.Leave += new System.EventHandler(this.m_txtCatalog_Leave);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(7, 45);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(53, 12);
            this.label4.TabIndex = 33;
            this.label4.Text = "数据目录";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(19, 16);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(41, 12);
            this.label3.TabIndex = 32;
            this.label3.Text = "主机名";
            // 
            // m_cboDB
            // 
            this.m_cboDB.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cboDB.FormattingEnabled = true;
            this.m_cboDB.Location = new System.Drawing.Point(305, 12);
            this.m_cboDB.Name = "m_cboDB";
            this.m_cboDB.Size = new System.Drawing.Size(180, 20);
            this.m_cboDB.TabIndex = 31;
            this.m_cboDB.SelectedIndexChanged += new System.EventHandler(this.m_cboDB_SelectedIndexChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(258, 16);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(41, 12);
            this.label2.TabIndex = 30;
            this.label2.Text = "数据库";
            // 
            // m_txtHostName
            // 
            this.m_txtHostName.Location = new System.Drawing.Point(66, 12);
            this.m_txtHostName.Name = "m_txtHostName";
            this.m_txtHostName.Size = new System.Drawing.Size(180, 21);
            this.m_txtHostName.TabIndex = 29;
            this.m_txtHostName.Leave += new System.EventHandler(this.m_txtHostName_Leave);
            // 
            // frmDBEdit
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(495, 231);
            this.Controls.Add(this.m_pnlWorkArea);
            this.Name = "frmDBEdit";
            this.Text = "frmDBEdit";
            this.m_pnlWorkArea.ResumeLayout(false);
            this.m_pnlWorkArea.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// 是否被编辑过
        /// </summary>
        public bool IsModified
        {
            get { return m_IsModified; }
            set { m_IsModified = value; }
        }

        /// <summary>
        /// 编辑数据库信息
        /// </summary>
        /// <param name="AppSettingManager"></param>
        public frmDBEdit(CClientAppSettingManager AppSettingManager)
        {
            //
            // Windows 窗体设计器支持所必需的
            //
            InitializeComponent();

            // Used later to read the platform config in ResetUI, to save the default in
            // m_chkDefault_Click and to test in m_btnTest_Click, so it must be set before any
            // record is loaded.
            this.m_AppSettingManager = AppSettingManager;

            // Item order is relied on elsewhere: index 0 must stay Access and index 1 SQL Server,
            // because ResetUI and m_cboDB_SelectedIndexChanged map by index.
            m_cboDB.Items.Add(CCommonOperation.LanguageConvert("MSACCESS"));
            m_cboDB.Items.Add(CCommonOperation.LanguageConvert("MSSQL2000"));

            // One handler marks the form modified for all typed fields. Check boxes have no entry
            // here and set the flag in their own Click handlers.
            EventHandler ev = new EventHandler(this.SetModified);
            this.m_txtHostName.TextChanged += ev;
            this.m_txtCatalog.TextChanged += ev;
            this.m_txtFileName.TextChanged += ev;
            this.m_txtUserName.TextChanged += ev;
            this.m_txtPassword.TextChanged += ev;
            this.m_txtConnectionStr.TextChanged +=ev;
            this.m_txtDescription.TextChanged +=ev;
            // With the DropDownList style the combo's text changes only through a selection, so
            // this fires together with SelectedIndexChanged.
            this.m_cboDB.TextChanged +=ev;
        }

        /// <summary>
        /// 显示界面
        /// </summary>
        /// <param name="AParent"></param>
        public void ShowView(Panel AParent)
        {
            // Only the work panel is moved into the host panel, and the form itself is never
            // shown. The panel's handlers still run on this instance.
            this.m_pnlWorkArea.Parent = AParent;
            // Docking is set again so the panel fills whatever size the host has, not the
            // designer's 495x231.
            this.m_pnlWorkArea.Dock = DockStyle.Fill;
        }

        /// <summary>
        /// Call this for each record to edit, after ShowView. Passing null blanks the fields and
        /// leaves m_IsLoaded false, so no handler writes anywhere until a real record is loaded.
        /// </summary>
        public void ResetUI(CDBInfo ADBInfo,EPlatformType APlatformType)
        {
            // While this is false, TextChanged does not set the modified flag and the Leave
            // handlers do not write back into the record.
            m_IsLoaded = false;

            // Kept because m_chkDefault_Click saves only for Business and the default check below
            // picks its config by platform.
            m_PlatformType = APlatformType;

            m_DBInfo = ADBInfo;

            // With no record, only text boxes and check boxes are cleared. The combo keeps its old
            // selection.
            if (ADBInfo == null)
            {
                //如果数据库为空，则清空
                foreach (Control ctl in this.m_pnlWorkArea.Controls)
                {
                    // Covers all seven text boxes, including password and connection string.
                    // Labels, buttons, the combo and check boxes are left as they are.
                    if (ctl is TextBox)
                    {
                        ((TextBox)ctl).Text = String.Empty;
                    }
                }
                m_chkDefault.Checked = false;
                m_chkHasLog.Checked = false;
                m_chkReadOnly.Checked = false;
            }
            else
            {
                // Assigning Text raises no Leave, so these loads never write the same values back
                // into the record.
                m_txtHostName.Text = ADBInfo.HostName;
                m_txtCatalog.Text = ADBInfo.DBName;
                m_txtFileName.Text = ADBInfo.FileName;
                m_txtUserName.Text = ADBInfo.UserName;
                m_txtPassword.Text = ADBInfo.PassWord;

                m_txtConnectionStr.Text = ADBInfo.ConnectionString;
                m_txtDescription.Text = ADBInfo.Description;
                m_chkReadOnly.Checked = ADBInfo.ReadOnly;

                m_chkHasLog.Checked = ADBInfo.IsHasLog;

                // Any DBMSID other than MSACCESS shows the SQL Server item. A real index change
                // raises SelectedIndexChanged, which rewrites DBMSName, DBMSID and OleProvider on
                // ADBInfo even while loading.
                if (ADBInfo.DBMSID == EDatabaseName.MSACCESS)
                    m_cboDB.SelectedIndex = 0;
                else
                    m_cboDB.SelectedIndex = 1;

                // The default box is ticked by comparing this record's ID with the DBInfoID stored
                // in the platform's config.
                CClientAppConfig AppConfig = null;

                // Any platform other than Business reads the Participation config.
                if (m_PlatformType == EPlatformType.Business)
                    AppConfig = m_AppSettingManager.GetBizConfig();
                else
                    AppConfig = m_AppSettingManager.GetPartConfig();

                // Example: record ID 3 and config DBInfoID 3 tick the box, and config DBInfoID 5
                // clears it. m_IsLoaded is still false here, so m_chkDefault_Click would save
                // nothing even if raised.
                if (ADBInfo.ID == AppConfig.DBInfoID)
                {
                    m_chkDefault.Checked = true;
                }
                else
                {
                    m_chkDefault.Checked = false;
                }

                m_chkHasLog.Checked = ADBInfo.IsHasLog;
                m_chkReadOnly.Checked = ADBInfo.ReadOnly;
            }
            // The Leave and Click handlers dereference m_DBInfo without a null check, so this flag
            // is what keeps them from running with no record.
            m_IsLoaded = (m_DBInfo != null);
        }

        #region 事件处理
        private void SetModified(object sender, EventArgs e)
        {
            // Changes made while ResetUI fills the controls are ignored, so a freshly loaded
            // record does not count as edited.
            if (m_IsLoaded)
                this.m_IsModified = true;
        }

        /// <summary>
        /// This handler has no m_IsLoaded check; with no record loaded it does nothing.
        /// </summary>
        private void m_cboDB_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (m_DBInfo == null)
                return;

            // Stores the displayed item text, which has passed through LanguageConvert, not the
            // enum name.
            m_DBInfo.DBMSName = ((ComboBox)sender).Text;

            // Index 0 maps to MSACCESS with the Jet 4.0 provider. Any other index maps to
            // MSSQL2000 with SQLOLEDB.1.
            if (m_cboDB.SelectedIndex == 0)
            {
                m_DBInfo.DBMSID = EDatabaseName.MSACCESS;
                m_DBInfo.OleProvider = "Microsoft.Jet.OLEDB.4.0";
            }
            else
            {
                m_DBInfo.DBMSID = EDatabaseName.MSSQL2000;
                m_DBInfo.OleProvider = "SQLOLEDB.1";
            }
        }

        /// <summary>
        /// Edits reach m_DBInfo only when focus leaves the box. TextChanged only sets the modified
        /// flag.
        /// </summary>
        private void m_txtCatalog_Leave(object sender, EventArgs e)
        {
            // A true m_IsLoaded implies m_DBInfo is non-null, so this is the only guard the Leave
            // handlers need.
            if (m_IsLoaded)
            {
                m_DBInfo.DBName = ((TextBox)sender).Text;
            }
        }

        private void m_txtFileName_Leave(object sender, EventArgs e)
        {
            if (m_IsLoaded)
            {
                m_DBInfo.FileName = ((TextBox)sender).Text;
            }
        }

        private void m_txtUserName_Leave(object sender, EventArgs e)
        {
            if (m_IsLoaded)
            {
                m_DBInfo.UserName = ((TextBox)sender).Text;
            }
        }

        private void m_txtPassword_Leave(object sender, EventArgs e)
        {
            if (m_IsLoaded)
            {
                // Stored as typed. m_btnCreate_Click later inserts it unchanged into the SQL
                // Server connection string.
                m_DBInfo.PassWord = ((TextBox)sender).Text;
            }
        }

        private void m_txtConnectionStr_Leave(object sender, EventArgs e)
        {
            if (m_IsLoaded)
            {
                m_DBInfo.ConnectionString = ((TextBox)sender).Text;
            }
        }

        private void m_txtDescription_Leave(object sender, EventArgs e)
        {
            if (m_IsLoaded)
            {
                m_DBInfo.Description = ((TextBox)sender).Text;
            }
        }

        private void m_chkReadOnly_Click(object sender, EventArgs e)
        {
            if (m_IsLoaded)
            {
                // The box has already toggled when Click fires, so Checked is the new state.
                m_DBInfo.ReadOnly = m_chkReadOnly.Checked;

                // Check boxes have no TextChanged hookup, so they set the flag here themselves.
                m_IsModified = true;
            }
        }

        private void m_chkHasLog_Click(object sender, EventArgs e)
        {
            if (m_IsLoaded)
            {
                m_DBInfo.IsHasLog = m_chkHasLog.Checked;

                m_IsModified = true;
            }
        }

        /// <summary>
        /// The default is saved only on the Business platform and only when the box is ticked.
        /// Unticking saves nothing.
        /// </summary>
        private void m_chkDefault_Click(object sender, EventArgs e)
        {
            // On the Participation platform the box still toggles, but nothing is stored.
            if ((m_IsLoaded) && (m_PlatformType == EPlatformType.Business))
            {
                if (m_chkDefault.Checked)
                {
                    //将值保存
                    CClientAppConfig AppConfig = m_AppSettingManager.GetBizConfig();
                    // Updates the config object returned by GetBizConfig, then persists the record
                    // as the Business default through SaveDefaultBizDB, using the Business config
                    // file path.
                    AppConfig.DBInfoID = m_DBInfo.ID;
                    AppConfig.DBInfo = m_DBInfo;
                    m_AppSettingManager.SaveDefaultBizDB(m_DBInfo, m_AppSettingManager.GetConfigFilePath(EPlatformType.Business));
                }
            }
        }

        /// <summary>
        /// 自动生成连接串
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_btnCreate_Click(object sender, EventArgs e)
        {
            // Clicking the button takes focus first, so a pending Leave commits the last edit
            // before this runs. For example, FileName app.mdb gives
            // "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=app.mdb;Persist Security Info=True".
            // Values are inserted exactly as entered.
            if (m_DBInfo == null)
                return;

            if (m_DBInfo.DBMSID == EDatabaseName.MSACCESS)
            {
                m_DBInfo.ConnectionString = string.Format("Provider=Microsoft.Jet.OLEDB.4.0;Data Source={0};Persist Security Info=True",
                m_DBInfo.FileName);
            }
            else
            {
                // Any DBMSID other than MSACCESS takes this branch. Example: HostName srv, DBName
                // app, UserName u and PassWord p give "Provider=SQLOLEDB.1;Data Source=srv;Initial
                // Catalog=app;User ID=u;Password=p;Persist Security Info=False".
                m_DBInfo.ConnectionString = string.Format("Provider=SQLOLEDB.1;Data Source={0};Initial Catalog={1};User ID={2};Password={3};Persist Security Info=False",
                    m_DBInfo.HostName, m_DBInfo.DBName, m_DBInfo.UserName, m_DBInfo.PassWord);
            }
            // This marks the form modified through TextChanged. m_DBInfo already holds the string,
            // so the missing Leave loses nothing.
            this.m_txtConnectionStr.Text = m_DBInfo.ConnectionString;
        }

        private void m_txtHostName_Leave(object sender, EventArgs e)
        {
            if (m_IsLoaded)
            {
                // Used only by the SQL Server branch of m_btnCreate_Click. The Access string uses
                // FileName instead.
                m_DBInfo.HostName = ((TextBox)sender).Text;
            }
        }

        /// <summary>
        /// The test uses the committed record, not the text box contents, so a connection string
        /// that was typed but never left is not tested.
        /// </summary>
        private void m_btnTest_Click(object sender, EventArgs e)
        {
            // The whole record goes to TestDB, and neither the record nor the modified flag is
            // changed here.
            bool flag = m_AppSettingManager.TestDB(m_DBInfo);

            if (flag)
            {
                // Messages pass through LanguageConvert, like the combo items.
                MessageBox.Show(CCommonOperation.LanguageConvert("测试数据库成功！"));
            }
            else
            {
                MessageBox.Show(CCommonOperation.LanguageConvert("测试数据库失败！"));
            }
        }

        #endregion
    }
}
