using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using quaveTia.Common;

namespace quaveTia.Client.Common
{
    /// <summary>
    /// 数据库连接编辑器
    /// </summary>
    public class frmDBEdit : Form
    {
        #region <成员变量>
        /// <summary>
        /// 容器
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// 工作区
        /// </summary>
        private Panel m_pnlWorkArea;
        /// <summary>
        /// 是否默认数据库
        /// </summary>
        private CheckBox m_chkDefault;
        private Button m_btnOpenFile;
        /// <summary>
        /// 连接描述
        /// </summary>
        private TextBox m_txtDescription;
        private Label label9;
        /// <summary>
        /// 连接字符串
        /// </summary>
        private TextBox m_txtConnectionStr;
        private Label label1;
        private Button m_btnTest;
        private Button m_btnCreate;
        /// <summary>
        /// 数据库连接文件名
        /// </summary>
        private TextBox m_txtFileName;
        private Label label8;
        private CheckBox m_chkReadOnly;
        private CheckBox m_chkHasLog;
        /// <summary>
        /// 密码
        /// </summary>
        private TextBox m_txtPassword;
        private Label label6;
        /// <summary>
        /// 用户名
        /// </summary>
        private TextBox m_txtUserName;
        private Label label5;
        /// <summary>
        /// 服务器中的数据库名
        /// </summary>
        private TextBox m_txtCatalog;
        private Label label4;
        private Label label3;
        /// <summary>
        /// 数据库类型
        /// </summary>
        private ComboBox m_cboDB;
        private Label label2;
        private TextBox m_txtHostName;

        /// <summary>
        /// 是否已经修改
        /// </summary>
        private bool m_IsModified;
        /// <summary>
        /// 数据库连接选项
        /// </summary>
        private CDBInfo m_DBInfo;
        /// <summary>
        /// 配置信息管理器
        /// </summary>
        private CClientAppSettingManager m_AppSettingManager;
        /// <summary>
        /// 平台类型
        /// </summary>
        private EPlatformType m_PlatformType;
        /// <summary>
        /// 界面是否已经初始化
        /// </summary>
        private bool m_IsLoaded;
        #endregion

        #region <构造/析构函数>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion
        #region <Windows Form 设计器生成的代码>
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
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

        #region <属性>
        /// <summary>
        /// 是否已经修改
        /// </summary>
        public bool IsModified
        {
            get { return m_IsModified; }
            set { m_IsModified = value; }
        }
        #endregion

        #region <构造函数>
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="AppSettingManager">配置信息管理器</param>
        public frmDBEdit(CClientAppSettingManager AppSettingManager)
        {
            InitializeComponent();

            m_AppSettingManager = AppSettingManager;

            // Item order is a contract: index 0 is taken as MS Access and index 1 as SQL Server
            // 2000 by ResetUI and m_cboDB_SelectedIndexChanged, so inserting an item here shifts
            // that mapping.
            m_cboDB.Items.Add(CCommonOperation.LanguageConvert("MSACCESS"));
            m_cboDB.Items.Add(CCommonOperation.LanguageConvert("MSSQL2000"));

            // One shared handler marks the form modified on any text edit. It ignores changes made
            // while ResetUI fills the controls, because m_IsLoaded is false then.
            EventHandler eh = new EventHandler(SetModified);
            m_txtHostName.TextChanged += eh;
            m_txtCatalog.TextChanged += eh;
            m_txtFileName.TextChanged += eh;
            m_txtUserName.TextChanged += eh;
            m_txtPassword.TextChanged += eh;
            m_txtConnectionStr.TextChanged += eh;
            m_txtDescription.TextChanged += eh;
            m_cboDB.TextChanged += eh;
        }
        #endregion

        #region <成员函数>
        /// <summary>
        /// 显示界面
        /// </summary>
        /// <param name="AParent">父窗体</param>
        public void ShowView(Panel AParent)
        {
            // Only the work-area panel is moved into the host panel. The form itself is not shown,
            // but the controls' handlers still run on this instance.
            m_pnlWorkArea.Parent = AParent;
            m_pnlWorkArea.Dock = DockStyle.Fill;
        }

        /// <summary>
        /// 重新设置界面初始值
        /// </summary>
        /// <param name="ADBInfo">数据库连接信息</param>
        /// <param name="APlatformType">平台类型</param>
        public void ResetUI(CDBInfo ADBInfo, EPlatformType APlatformType)
        {
            // Cleared first so that SetModified and the Leave handlers do not treat the values
            // loaded below as user edits. It is set back to true at the end.
            m_IsLoaded = false;
            m_PlatformType = APlatformType;

            m_DBInfo = ADBInfo;
            // Null clears every text box in the work area and unchecks all three boxes. The combo
            // keeps its current selection.
            if (ADBInfo == null)
            {
                foreach (Control AObject in m_pnlWorkArea.Controls)
                {
                    if (AObject is TextBox)
                    {
                        (AObject as TextBox).Text = string.Empty;
                    }
                }
                
                m_chkDefault.Checked = false;
                m_chkHasLog.Checked = false;
                m_chkReadOnly.Checked = false;
            }
            else
            {
                m_txtHostName.Text = ADBInfo.HostName;
                m_txtCatalog.Text = ADBInfo.DBName;
                m_txtFileName.Text = ADBInfo.FileName;
                m_txtUserName.Text = ADBInfo.UserName;
                m_txtPassword.Text = ADBInfo.PassWord;
                m_txtConnectionStr.Text = ADBInfo.ConnectionString;
                m_txtDescription.Text = ADBInfo.Description;
                m_chkReadOnly.Checked = ADBInfo.ReadOnly;
                m_chkHasLog.Checked = ADBInfo.IsHasLog;

                // Any DBMSID other than MSACCESS selects index 1. When the index actually changes,
                // SelectedIndexChanged fires and rewrites DBMSName and OleProvider on ADBInfo,
                // even during loading.
                if (ADBInfo.DBMSID == EDatabaseName.MSACCESS)
                {
                    m_cboDB.SelectedIndex = 0;
                }
                else
                {
                    m_cboDB.SelectedIndex = 1;
                }

                CClientAppConfig AAppConfig = null;
                // Every platform other than BizPlatform reads the part config.
                if (m_PlatformType == EPlatformType.BizPlatform)
                {
                    AAppConfig = m_AppSettingManager.GetBizConfig();
                }
                else
                {
                    AAppConfig = m_AppSettingManager.GetPartConfig();
                }

                // The default box is checked only when this connection's ID equals the default ID
                // stored in that platform's config.
                if (ADBInfo.ID == AAppConfig.DBInfoID)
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
            m_IsLoaded = true;
        }
        #endregion

        #region <事件>
        /// <summary>
        /// 设置已经修改
        /// </summary>
        private void SetModified(object sender, EventArgs e)
        {
            // Only edits made after ResetUI has finished count as modifications.
            if (m_IsLoaded)
            {
                m_IsModified = true;
            }
        }

        /// <summary>
        /// 选择框选项发生改变
        /// </summary>
        private void m_cboDB_SelectedIndexChanged(object sender, EventArgs e)
        {
            // This handler has no m_IsLoaded check, so selections made in code also update
            // m_DBInfo. The provider strings match those built in m_btnCreate_Click.
            if (m_DBInfo == null)
            {
                return;
            }
            m_DBInfo.DBMSName = (sender as ComboBox).Text;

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
        /// 数据目录发生改变
        /// </summary>
        private void m_txtCatalog_Leave(object sender, EventArgs e)
        {
            // Text reaches m_DBInfo only when focus leaves the box, not on each keystroke. While
            // the box has focus, m_DBInfo lags behind it.
            if (m_IsLoaded && m_DBInfo != null)
            {
                m_DBInfo.DBName = (sender as TextBox).Text;
            }
        }

        /// <summary>
        /// 文件名发生改变
        /// </summary>
        private void m_txtFileName_Leave(object sender, EventArgs e)
        {
            if (m_IsLoaded && m_DBInfo != null)
            {
                m_DBInfo.FileName = (sender as TextBox).Text;
            }
        }

        /// <summary>
        /// 用户名发生改变
        /// </summary>
        private void m_txtUserName_Leave(object sender, EventArgs e)
        {
            if (m_IsLoaded && m_DBInfo != null)
            {
                m_DBInfo.UserName = (sender as TextBox).Text;
            }
        }

        /// <summary>
        /// 密码发生改变
        /// </summary>
        private void m_txtPassword_Leave(object sender, EventArgs e)
        {
            if (m_IsLoaded && m_DBInfo != null)
            {
                m_DBInfo.PassWord = (sender as TextBox).Text;
            }
        }

        /// <summary>
        /// 连接字符串发生改变
        /// </summary>
        private void m_txtConnectionStr_Leave(object sender, EventArgs e)
        {
            if (m_IsLoaded && m_DBInfo != null)
            {
                m_DBInfo.ConnectionString = (sender as TextBox).Text;
            }
        }

        /// <summary>
        /// 描述发生改变
        /// </summary>
        private void m_txtDescription_Leave(object sender, EventArgs e)
        {
            if (m_IsLoaded && m_DBInfo != null)
            {
                m_DBInfo.Description = (sender as TextBox).Text;
            }
        }

        /// <summary>
        /// 只读属性发生改变
        /// </summary>
        private void m_chkReadOnly_Click(object sender, EventArgs e)
        {
            // Click is used instead of CheckedChanged so that setting Checked in ResetUI never
            // writes back. Check boxes are not wired to SetModified, so the modified flag is set
            // here.
            if (m_IsLoaded && m_DBInfo != null)
            {
                m_DBInfo.ReadOnly = m_chkReadOnly.Checked;
                m_IsModified = true;
            }
        }

        /// <summary>
        /// 是否存在Log发生改变
        /// </summary>
        private void m_chkHasLog_Click(object sender, EventArgs e)
        {
            if (m_IsLoaded && m_DBInfo != null)
            {
                m_DBInfo.IsHasLog = m_chkHasLog.Checked;
                m_IsModified = true;
            }
        }

        /// <summary>
        /// 默认数据库选项改变
        /// </summary>
        private void m_chkDefault_Click(object sender, EventArgs e)
        {
            // The default is saved at once rather than through IsModified, and only on BizPlatform
            // when the box becomes checked. Unchecking changes neither the config nor the file.
            if (m_IsLoaded && m_DBInfo != null && m_PlatformType == EPlatformType.BizPlatform
                && m_chkDefault.Checked)
            {
                CClientAppConfig AAppConfig = m_AppSettingManager.GetBizConfig();
                // Updates the config object returned by GetBizConfig before writing it to the
                // platform's config file.
                AAppConfig.DBInfoID = m_DBInfo.ID;
                AAppConfig.DBInfo = m_DBInfo;

                m_AppSettingManager.SaveDefaultBizDB(m_DBInfo, m_AppSettingManager.GetConfigFilePath(EPlatformType.BizPlatform));
            }
        }

        /// <summary>
        /// 按钮生成连接字符串按钮
        /// </summary>
        private void m_btnCreate_Click(object sender, EventArgs e)
        {
            // Built from m_DBInfo fields, which hold the values committed on Leave, not from the
            // text boxes. For example, FileName "C:\d\biz.mdb" gives
            // "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=C:\d\biz.mdb;Persist Security
            // Info=True".
            if (m_DBInfo == null)
            {
                return;
            }
            if (m_DBInfo.DBMSID == EDatabaseName.MSACCESS)
            {
                m_DBInfo.ConnectionString = string.Format("Provider=Microsoft.Jet.OLEDB.4.0;Data Source={0};Persist Security Info=True", m_DBInfo.FileName);
            }
            else
            {
                m_DBInfo.ConnectionString = string.Format("Provider=SQLOLEDB.1;Data Source={0};Initial Catalog={1};User ID={2};Password={3};Persist Security Info=False", m_DBInfo.HostName, m_DBInfo.DBName, m_DBInfo.UserName, m_DBInfo.PassWord);
            }

            // Setting the text raises TextChanged, so a loaded form becomes modified.
            m_txtConnectionStr.Text = m_DBInfo.ConnectionString;
        }

        /// <summary>
        /// 主机名发生改变
        /// </summary>
        private void m_txtHostName_Leave(object sender, EventArgs e)
        {
            if (m_IsLoaded && m_DBInfo != null)
            {
                m_DBInfo.HostName = (sender as TextBox).Text;
            }
        }

        /// <summary>
        /// 测试当前数据库连接信息
        /// </summary>
        private void m_btnTest_Click(object sender, EventArgs e)
        {
            if (m_DBInfo == null)
            {
                return;
            }
            if (m_AppSettingManager.TestDB(m_DBInfo))
            {
                System.Windows.Forms.MessageBox.Show(CCommonOperation.LanguageConvert("测试数据库成功！"));
            }
            else
            {

                System.Windows.Forms.MessageBox.Show(CCommonOperation.LanguageConvert("测试数据库失败！"));
            }
        }
        #endregion
    }
}
