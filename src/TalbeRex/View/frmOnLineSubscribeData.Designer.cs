namespace TalbeRex.View
{
    partial class frmOnLineSubscribeData
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel m_WorkArea;
        private System.Windows.Forms.TextBox m_txtPort;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox m_txtPublish;
        private System.Windows.Forms.Label label1;

        /// 清理所有正在使用的资源。
        /// 
        /// 如果应释放托管资源，为 true；否则为 false。
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// 
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmOnLineSubscribeData));
            this.m_WorkArea = new System.Windows.Forms.Panel();
            this.m_cboBrandList = new System.Windows.Forms.ComboBox();
            this.label5 = new System.Windows.Forms.Label();
            this.m_btnTest = new System.Windows.Forms.Button();
            this.m_dgvSubscribeServer = new FlexCell.Grid();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.m_tbInstall = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.m_txtPort = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.m_txtPublish = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.m_WorkArea.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_WorkArea
            // 
            this.m_WorkArea.Controls.Add(this.m_cboBrandList);
            this.m_WorkArea.Controls.Add(this.label5);
            this.m_WorkArea.Controls.Add(this.m_btnTest);
            this.m_WorkArea.Controls.Add(this.m_dgvSubscribeServer);
            this.m_WorkArea.Controls.Add(this.toolStrip1);
            this.m_WorkArea.Controls.Add(this.m_txtPort);
            this.m_WorkArea.Controls.Add(this.label3);
            this.m_WorkArea.Controls.Add(this.label2);
            this.m_WorkArea.Controls.Add(this.m_txtPublish);
            this.m_WorkArea.Controls.Add(this.label1);
            this.m_WorkArea.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_WorkArea.Location = new System.Drawing.Point(0, 0);
            this.m_WorkArea.Name = "m_WorkArea";
            this.m_WorkArea.Size = new System.Drawing.Size(498, 440);
            this.m_WorkArea.TabIndex = 0;
            // 
            // m_cboBrandList
            // 
            this.m_cboBrandList.FormattingEnabled = true;
            this.m_cboBrandList.Location = new System.Drawing.Point(84, 89);
            this.m_cboBrandList.Name = "m_cboBrandList";
            this.m_cboBrandList.Size = new System.Drawing.Size(404, 20);
            this.m_cboBrandList.TabIndex = 78;
            this.m_cboBrandList.DropDown += new System.EventHandler(this.m_cboBrandList_DropDown);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(49, 93);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(29, 12);
            this.label5.TabIndex = 79;
            this.label5.Text = "厂牌";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // m_btnTest
            // 
            this.m_btnTest.Location = new System.Drawing.Point(129, 61);
            this.m_btnTest.Name = "m_btnTest";
            this.m_btnTest.Size = new System.Drawing.Size(75, 23);
            this.m_btnTest.TabIndex = 61;
            this.m_btnTest.Text = "测试";
            this.m_btnTest.UseVisualStyleBackColor = true;
            this.m_btnTest.Click += new System.EventHandler(this.m_btnTest_Click);
            // 
            // m_dgvSubscribeServer
            // 
            this.m_dgvSubscribeServer.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_dgvSubscribeServer.CheckedImage = ((System.Drawing.Bitmap)(resources.GetObject("m_dgvSubscribeServer.CheckedImage")));
            this.m_dgvSubscribeServer.DefaultFont = new System.Drawing.Font("宋体", 9F);
            this.m_dgvSubscribeServer.Font = new System.Drawing.Font("宋体", 9F);
            this.m_dgvSubscribeServer.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_dgvSubscribeServer.Location = new System.Drawing.Point(9, 134);
            this.m_dgvSubscribeServer.Name = "m_dgvSubscribeServer";
            this.m_dgvSubscribeServer.Size = new System.Drawing.Size(479, 299);
            this.m_dgvSubscribeServer.TabIndex = 60;
            this.m_dgvSubscribeServer.UncheckedImage = ((System.Drawing.Bitmap)(resources.GetObject("m_dgvSubscribeServer.UncheckedImage")));
            this.m_dgvSubscribeServer.ButtonClick += new FlexCell.Grid.ButtonClickEventHandler(this.m_dgvSubscribeServer_ButtonClick);
            // 
            // toolStrip1
            // 
            this.toolStrip1.BackColor = System.Drawing.Color.Transparent;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_tbInstall,
            this.toolStripSeparator1});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.toolStrip1.Size = new System.Drawing.Size(498, 25);
            this.toolStrip1.TabIndex = 58;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // m_tbInstall
            // 
            this.m_tbInstall.Image = ((System.Drawing.Image)(resources.GetObject("m_tbInstall.Image")));
            this.m_tbInstall.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_tbInstall.Name = "m_tbInstall";
            this.m_tbInstall.Size = new System.Drawing.Size(73, 22);
            this.m_tbInstall.Text = "开始订阅";
            this.m_tbInstall.Click += new System.EventHandler(this.m_tbInstall_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // m_txtPort
            // 
            this.m_txtPort.Location = new System.Drawing.Point(84, 62);
            this.m_txtPort.Name = "m_txtPort";
            this.m_txtPort.Size = new System.Drawing.Size(39, 21);
            this.m_txtPort.TabIndex = 13;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(49, 66);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(29, 12);
            this.label3.TabIndex = 12;
            this.label3.Text = "端口";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(13, 115);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(65, 12);
            this.label2.TabIndex = 10;
            this.label2.Text = "订阅服务器";
            // 
            // m_txtPublish
            // 
            this.m_txtPublish.Location = new System.Drawing.Point(84, 35);
            this.m_txtPublish.Name = "m_txtPublish";
            this.m_txtPublish.Size = new System.Drawing.Size(404, 21);
            this.m_txtPublish.TabIndex = 9;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(13, 39);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(65, 12);
            this.label1.TabIndex = 8;
            this.label1.Text = "发布服务器";
            // 
            // frmOnLineSubscribeData
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(498, 440);
            this.Controls.Add(this.m_WorkArea);
            this.Name = "frmOnLineSubscribeData";
            this.Text = "frmOnLineSubscribeData";
            this.m_WorkArea.ResumeLayout(false);
            this.m_WorkArea.PerformLayout();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);

        }
        internal System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton m_tbInstall;

        #endregion

        private FlexCell.Grid m_dgvSubscribeServer;
        private System.Windows.Forms.Button m_btnTest;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ComboBox m_cboBrandList;
        private System.Windows.Forms.Label label5;
    }
}
