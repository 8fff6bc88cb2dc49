namespace Albelia.Framework.Client.Common
{
    partial class frmServerEdit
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

        private void InitializeComponent()
        {
            this.m_pnlWorkArea = new System.Windows.Forms.Panel();
            this.m_btnTestWeb = new System.Windows.Forms.Button();
            this.m_chkDefault = new System.Windows.Forms.CheckBox();
            this.m_txtDescription = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.m_btnTest = new System.Windows.Forms.Button();
            this.m_txtWebService = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.m_txtPort = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.m_cboProtocol = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.m_txtHostName = new System.Windows.Forms.TextBox();
            this.m_pnlWorkArea.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_pnlWorkArea
            // 
            this.m_pnlWorkArea.Controls.Add(this.m_btnTestWeb);
            this.m_pnlWorkArea.Controls.Add(this.m_chkDefault);
            this.m_pnlWorkArea.Controls.Add(this.m_txtDescription);
            this.m_pnlWorkArea.Controls.Add(this.label9);
            this.m_pnlWorkArea.Controls.Add(this.m_btnTest);
            this.m_pnlWorkArea.Controls.Add(this.m_txtWebService);
            this.m_pnlWorkArea.Controls.Add(this.label5);
            this.m_pnlWorkArea.Controls.Add(this.m_txtPort);
            this.m_pnlWorkArea.Controls.Add(this.label4);
            this.m_pnlWorkArea.Controls.Add(this.label3);
            this.m_pnlWorkArea.Controls.Add(this.m_cboProtocol);
            this.m_pnlWorkArea.Controls.Add(this.label2);
            this.m_pnlWorkArea.Controls.Add(this.m_txtHostName);
            this.m_pnlWorkArea.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_pnlWorkArea.Location = new System.Drawing.Point(0, 0);
            this.m_pnlWorkArea.Name = "m_pnlWorkArea";
            this.m_pnlWorkArea.Size = new System.Drawing.Size(500, 165);
            this.m_pnlWorkArea.TabIndex = 0;
            // 
            // m_btnTestWeb
            // 
            this.m_btnTestWeb.Location = new System.Drawing.Point(439, 67);
            this.m_btnTestWeb.Name = "m_btnTestWeb";
            this.m_btnTestWeb.Size = new System.Drawing.Size(41, 23);
            this.m_btnTestWeb.TabIndex = 73;
            this.m_btnTestWeb.Text = "测试";
            this.m_btnTestWeb.UseVisualStyleBackColor = true;
            this.m_btnTestWeb.Visible = false;
            // 
            // m_chkDefault
            // 
            this.m_chkDefault.AutoSize = true;
            this.m_chkDefault.Location = new System.Drawing.Point(88, 133);
            this.m_chkDefault.Name = "m_chkDefault";
            this.m_chkDefault.Size = new System.Drawing.Size(84, 16);
            this.m_chkDefault.TabIndex = 72;
            this.m_chkDefault.Text = "默认伺服器";
            this.m_chkDefault.UseVisualStyleBackColor = true;
            this.m_chkDefault.Click += new System.EventHandler(this.m_chkDefault_Click);
            // 
            // m_txtDescription
            // 
            this.m_txtDescription.Location = new System.Drawing.Point(88, 95);
            this.m_txtDescription.Name = "m_txtDescription";
            this.m_txtDescription.Size = new System.Drawing.Size(392, 21);
            this.m_txtDescription.TabIndex = 70;
            this.m_txtDescription.Leave += new System.EventHandler(this.m_txtDescription_Leave);
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(53, 99);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(29, 12);
            this.label9.TabIndex = 69;
            this.label9.Text = "描述";
            // 
            // m_btnTest
            // 
            this.m_btnTest.Location = new System.Drawing.Point(439, 10);
            this.m_btnTest.Name = "m_btnTest";
            this.m_btnTest.Size = new System.Drawing.Size(41, 23);
            this.m_btnTest.TabIndex = 66;
            this.m_btnTest.Text = "测试";
            this.m_btnTest.UseVisualStyleBackColor = true;
            this.m_btnTest.Click += new System.EventHandler(this.m_btnTest_Click);
            // 
            // m_txtWebService
            // 
            this.m_txtWebService.Location = new System.Drawing.Point(88, 67);
            this.m_txtWebService.Name = "m_txtWebService";
            this.m_txtWebService.Size = new System.Drawing.Size(345, 21);
            this.m_txtWebService.TabIndex = 58;
            this.m_txtWebService.Leave += new System.EventHandler(this.m_txtWebService_Leave);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(12, 71);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(71, 12);
            this.label5.TabIndex = 57;
            this.label5.Text = "Web服务地址";
            // 
            // m_txtPort
            // 
            this.m_txtPort.Location = new System.Drawing.Point(309, 39);
            this.m_txtPort.Name = "m_txtPort";
            this.m_txtPort.Size = new System.Drawing.Size(171, 21);
            this.m_txtPort.TabIndex = 56;
            this.m_txtPort.Leave += new System.EventHandler(this.m_txtPort_Leave);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(274, 43);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(29, 12);
            this.label4.TabIndex = 55;
            this.label4.Text = "端口";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(42, 15);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(41, 12);
            this.label3.TabIndex = 54;
            this.label3.Text = "主机名";
            // 
            // m_cboProtocol
            // 
            this.m_cboProtocol.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cboProtocol.FormattingEnabled = true;
            this.m_cboProtocol.Location = new System.Drawing.Point(88, 39);
            this.m_cboProtocol.Name = "m_cboProtocol";
            this.m_cboProtocol.Size = new System.Drawing.Size(162, 20);
            this.m_cboProtocol.TabIndex = 53;
            this.m_cboProtocol.SelectedIndexChanged += new System.EventHandler(this.m_cboProtocol_SelectedIndexChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(54, 43);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(29, 12);
            this.label2.TabIndex = 52;
            this.label2.Text = "协议";
            // 
            // m_txtHostName
            // 
            this.m_txtHostName.Location = new System.Drawing.Point(88, 11);
            this.m_txtHostName.Name = "m_txtHostName";
            this.m_txtHostName.Size = new System.Drawing.Size(345, 21);
            this.m_txtHostName.TabIndex = 51;
            this.m_txtHostName.Leave += new System.EventHandler(this.m_txtHostName_Leave);
            // 
            // frmServerEdit
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(500, 165);
            this.Controls.Add(this.m_pnlWorkArea);
            this.Name = "frmServerEdit";
            this.Text = "frmServerEdit";
            this.m_pnlWorkArea.ResumeLayout(false);
            this.m_pnlWorkArea.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Panel m_pnlWorkArea;
        private System.Windows.Forms.CheckBox m_chkDefault;
        private System.Windows.Forms.TextBox m_txtDescription;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Button m_btnTest;
        private System.Windows.Forms.TextBox m_txtWebService;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox m_txtPort;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ComboBox m_cboProtocol;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox m_txtHostName;
        private System.Windows.Forms.Button m_btnTestWeb;
    }
}
