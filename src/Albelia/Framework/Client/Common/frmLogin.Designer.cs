namespace Albelia.Framework.Client.Common
{
    partial class frmLogin
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmLogin));
            this.m_txtPassword = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.m_cboAccounts = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.m_cboServer = new System.Windows.Forms.ComboBox();
            this.m_lblServer = new System.Windows.Forms.Label();
            this.m_pnlMain = new System.Windows.Forms.Panel();
            this.m_btnExpend = new System.Windows.Forms.Button();
            this.m_txtActivateCode = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.m_btnCancel = new System.Windows.Forms.Button();
            this.m_btnOK = new System.Windows.Forms.Button();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.m_tipPsw = new System.Windows.Forms.ToolTip(this.components);
            this.m_tipUser = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // m_txtPassword
            // 
            this.m_txtPassword.Location = new System.Drawing.Point(295, 227);
            this.m_txtPassword.Name = "m_txtPassword";
            this.m_txtPassword.PasswordChar = '*';
            this.m_txtPassword.Size = new System.Drawing.Size(201, 21);
            this.m_txtPassword.TabIndex = 1;
            this.m_txtPassword.Leave += new System.EventHandler(this.m_txtPassword_Leave);
            this.m_txtPassword.KeyUp += new System.Windows.Forms.KeyEventHandler(this.m_txtPassword_KeyUp);
            this.m_txtPassword.TextChanged += new System.EventHandler(this.m_txtPassword_TextChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(254, 233);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(29, 12);
            this.label2.TabIndex = 11;
            this.label2.Text = "密码";
            // 
            // m_cboAccounts
            // 
            this.m_cboAccounts.FormattingEnabled = true;
            this.m_cboAccounts.Location = new System.Drawing.Point(295, 201);
            this.m_cboAccounts.Name = "m_cboAccounts";
            this.m_cboAccounts.Size = new System.Drawing.Size(201, 20);
            this.m_cboAccounts.TabIndex = 0;
            this.m_cboAccounts.Leave += new System.EventHandler(this.m_cboAccounts_Leave);
            this.m_cboAccounts.KeyUp += new System.Windows.Forms.KeyEventHandler(this.m_cboAccounts_KeyUp);
            this.m_cboAccounts.TextChanged += new System.EventHandler(this.m_cboAccounts_TextChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(242, 208);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(41, 12);
            this.label1.TabIndex = 9;
            this.label1.Text = "用户名";
            // 
            // m_cboServer
            // 
            this.m_cboServer.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cboServer.FormattingEnabled = true;
            this.m_cboServer.Location = new System.Drawing.Point(310, 36);
            this.m_cboServer.Name = "m_cboServer";
            this.m_cboServer.Size = new System.Drawing.Size(189, 20);
            this.m_cboServer.TabIndex = 12;
            this.m_cboServer.Visible = false;
            // 
            // m_lblServer
            // 
            this.m_lblServer.AutoSize = true;
            this.m_lblServer.Location = new System.Drawing.Point(254, 42);
            this.m_lblServer.Name = "m_lblServer";
            this.m_lblServer.Size = new System.Drawing.Size(29, 12);
            this.m_lblServer.TabIndex = 13;
            this.m_lblServer.Text = "name";
            this.m_lblServer.Visible = false;
            // 
            // m_pnlMain
            // 
            this.m_pnlMain.Location = new System.Drawing.Point(0, 331);
            this.m_pnlMain.Name = "m_pnlMain";
            this.m_pnlMain.Size = new System.Drawing.Size(511, 193);
            this.m_pnlMain.TabIndex = 14;
            // 
            // m_btnExpend
            // 
            this.m_btnExpend.Location = new System.Drawing.Point(243, 287);
            this.m_btnExpend.Name = "m_btnExpend";
            this.m_btnExpend.Size = new System.Drawing.Size(75, 27);
            this.m_btnExpend.TabIndex = 6;
            this.m_btnExpend.Text = "展开>>";
            this.m_btnExpend.UseVisualStyleBackColor = true;
            this.m_btnExpend.Click += new System.EventHandler(this.m_btnExpend_Click);
            // 
            // m_txtActivateCode
            // 
            this.m_txtActivateCode.Location = new System.Drawing.Point(295, 254);
            this.m_txtActivateCode.Name = "m_txtActivateCode";
            this.m_txtActivateCode.Size = new System.Drawing.Size(201, 21);
            this.m_txtActivateCode.TabIndex = 2;
            this.m_txtActivateCode.Visible = false;
            this.m_txtActivateCode.KeyUp += new System.Windows.Forms.KeyEventHandler(this.m_txtActivateCode_KeyUp);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(242, 260);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(41, 12);
            this.label3.TabIndex = 16;
            this.label3.Text = "激活码";
            this.label3.Visible = false;
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "Cancel.ico");
            this.imageList1.Images.SetKeyName(1, "Ok.ico");
            // 
            // m_btnCancel
            // 
            this.m_btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_btnCancel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.m_btnCancel.ImageIndex = 0;
            this.m_btnCancel.ImageList = this.imageList1;
            this.m_btnCancel.Location = new System.Drawing.Point(422, 287);
            this.m_btnCancel.Name = "m_btnCancel";
            this.m_btnCancel.Size = new System.Drawing.Size(74, 27);
            this.m_btnCancel.TabIndex = 8;
            this.m_btnCancel.Text = "取消";
            this.m_btnCancel.UseVisualStyleBackColor = true;
            this.m_btnCancel.Click += new System.EventHandler(this.m_btnCancel_Click);
            // 
            // m_btnOK
            // 
            this.m_btnOK.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.m_btnOK.ImageIndex = 1;
            this.m_btnOK.ImageList = this.imageList1;
            this.m_btnOK.Location = new System.Drawing.Point(342, 287);
            this.m_btnOK.Name = "m_btnOK";
            this.m_btnOK.Size = new System.Drawing.Size(74, 27);
            this.m_btnOK.TabIndex = 7;
            this.m_btnOK.Text = "确定";
            this.m_btnOK.UseVisualStyleBackColor = true;
            this.m_btnOK.Click += new System.EventHandler(this.m_btnOK_Click);
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(0, 0);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(511, 329);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox1.TabIndex = 6;
            this.pictureBox1.TabStop = false;
            // 
            // m_tipPsw
            // 
            this.m_tipPsw.IsBalloon = true;
            this.m_tipPsw.ShowAlways = true;
            // 
            // m_tipUser
            // 
            this.m_tipUser.IsBalloon = true;
            this.m_tipUser.ShowAlways = true;
            // 
            // frmLogin
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(511, 526);
            this.Controls.Add(this.m_txtActivateCode);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.m_btnExpend);
            this.Controls.Add(this.m_pnlMain);
            this.Controls.Add(this.m_cboServer);
            this.Controls.Add(this.m_lblServer);
            this.Controls.Add(this.m_txtPassword);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.m_cboAccounts);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.m_btnCancel);
            this.Controls.Add(this.m_btnOK);
            this.Controls.Add(this.pictureBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "frmLogin";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "frmLogin";
            this.Shown += new System.EventHandler(this.frmLogin_Shown);
            this.Load += new System.EventHandler(this.frmLogin_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.TextBox m_txtPassword;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox m_cboAccounts;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button m_btnCancel;
        private System.Windows.Forms.Button m_btnOK;
        private System.Windows.Forms.ComboBox m_cboServer;
        private System.Windows.Forms.Label m_lblServer;
        private System.Windows.Forms.Panel m_pnlMain;
        private System.Windows.Forms.Button m_btnExpend;
        private System.Windows.Forms.TextBox m_txtActivateCode;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.ToolTip m_tipPsw;
        private System.Windows.Forms.ToolTip m_tipUser;
    }
}
