namespace Albelia.Common.Client.View
{
    partial class frmRemoteBrandManager
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmRemoteBrandManager));
            this.m_WorkArea = new System.Windows.Forms.Panel();
            this.label2 = new System.Windows.Forms.Label();
            this.m_dgvBrand = new FlexCell.Grid();
            this.m_btnCancel = new System.Windows.Forms.Button();
            this.m_btnOk = new System.Windows.Forms.Button();
            this.m_btnTest = new System.Windows.Forms.Button();
            this.m_txtPort = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.m_cboServer = new System.Windows.Forms.ComboBox();
            this.m_WorkArea.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_WorkArea
            // 
            this.m_WorkArea.Controls.Add(this.m_cboServer);
            this.m_WorkArea.Controls.Add(this.label2);
            this.m_WorkArea.Controls.Add(this.m_dgvBrand);
            this.m_WorkArea.Controls.Add(this.m_btnCancel);
            this.m_WorkArea.Controls.Add(this.m_btnOk);
            this.m_WorkArea.Controls.Add(this.m_btnTest);
            this.m_WorkArea.Controls.Add(this.m_txtPort);
            this.m_WorkArea.Controls.Add(this.label3);
            this.m_WorkArea.Controls.Add(this.label1);
            this.m_WorkArea.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_WorkArea.Location = new System.Drawing.Point(0, 0);
            this.m_WorkArea.Name = "m_WorkArea";
            this.m_WorkArea.Size = new System.Drawing.Size(640, 395);
            this.m_WorkArea.TabIndex = 0;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 80);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(53, 12);
            this.label2.TabIndex = 65;
            this.label2.Text = "厂牌清单";
            // 
            // m_dgvBrand
            // 
            this.m_dgvBrand.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_dgvBrand.CheckedImage = ((System.Drawing.Bitmap)(resources.GetObject("m_dgvBrand.CheckedImage")));
            this.m_dgvBrand.DefaultFont = new System.Drawing.Font("宋体", 9F);
            this.m_dgvBrand.Font = new System.Drawing.Font("宋体", 9F);
            this.m_dgvBrand.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_dgvBrand.Location = new System.Drawing.Point(13, 95);
            this.m_dgvBrand.Name = "m_dgvBrand";
            this.m_dgvBrand.Size = new System.Drawing.Size(619, 288);
            this.m_dgvBrand.TabIndex = 64;
            this.m_dgvBrand.UncheckedImage = ((System.Drawing.Bitmap)(resources.GetObject("m_dgvBrand.UncheckedImage")));
            // 
            // m_btnCancel
            // 
            this.m_btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.m_btnCancel.Location = new System.Drawing.Point(557, 66);
            this.m_btnCancel.Name = "m_btnCancel";
            this.m_btnCancel.Size = new System.Drawing.Size(75, 23);
            this.m_btnCancel.TabIndex = 4;
            this.m_btnCancel.Text = "退出";
            this.m_btnCancel.UseVisualStyleBackColor = true;
            this.m_btnCancel.Click += new System.EventHandler(this.m_btnCancel_Click);
            // 
            // m_btnOk
            // 
            this.m_btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.m_btnOk.Location = new System.Drawing.Point(476, 66);
            this.m_btnOk.Name = "m_btnOk";
            this.m_btnOk.Size = new System.Drawing.Size(75, 23);
            this.m_btnOk.TabIndex = 3;
            this.m_btnOk.Text = "执行";
            this.m_btnOk.UseVisualStyleBackColor = true;
            this.m_btnOk.Click += new System.EventHandler(this.m_btnOk_Click);
            // 
            // m_btnTest
            // 
            this.m_btnTest.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.m_btnTest.Location = new System.Drawing.Point(395, 66);
            this.m_btnTest.Name = "m_btnTest";
            this.m_btnTest.Size = new System.Drawing.Size(75, 23);
            this.m_btnTest.TabIndex = 2;
            this.m_btnTest.Text = "测试";
            this.m_btnTest.UseVisualStyleBackColor = true;
            this.m_btnTest.Click += new System.EventHandler(this.m_btnTest_Click);
            // 
            // m_txtPort
            // 
            this.m_txtPort.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_txtPort.Location = new System.Drawing.Point(82, 39);
            this.m_txtPort.Name = "m_txtPort";
            this.m_txtPort.Size = new System.Drawing.Size(550, 21);
            this.m_txtPort.TabIndex = 1;
            this.m_txtPort.KeyUp += new System.Windows.Forms.KeyEventHandler(this.m_txtPort_KeyUp);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(47, 43);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(29, 12);
            this.label3.TabIndex = 12;
            this.label3.Text = "端口";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(11, 16);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(65, 12);
            this.label1.TabIndex = 8;
            this.label1.Text = "服务器地址";
            // 
            // m_cboServer
            // 
            this.m_cboServer.FormattingEnabled = true;
            this.m_cboServer.Location = new System.Drawing.Point(82, 12);
            this.m_cboServer.Name = "m_cboServer";
            this.m_cboServer.Size = new System.Drawing.Size(550, 20);
            this.m_cboServer.TabIndex = 66;
            this.m_cboServer.KeyUp += new System.Windows.Forms.KeyEventHandler(this.m_cboServer_KeyUp);
            // 
            // frmRemoteBrandManager
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(640, 395);
            this.Controls.Add(this.m_WorkArea);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmRemoteBrandManager";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "frmOnLineSubscribeData";
            this.m_WorkArea.ResumeLayout(false);
            this.m_WorkArea.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel m_WorkArea;
        private System.Windows.Forms.TextBox m_txtPort;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button m_btnTest;
        private System.Windows.Forms.Button m_btnOk;
        private System.Windows.Forms.Button m_btnCancel;
        private System.Windows.Forms.Label label2;
        private FlexCell.Grid m_dgvBrand;
        private System.Windows.Forms.ComboBox m_cboServer;
    }
}
