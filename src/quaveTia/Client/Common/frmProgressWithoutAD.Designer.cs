namespace quaveTia.Client.Common {
    partial class frmProgressWithoutAD {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this.timerProgress = new System.Windows.Forms.Timer(this.components);
            this.m_btnClose = new System.Windows.Forms.Button();
            this.m_ProgressBar = new System.Windows.Forms.ProgressBar();
            this.m_lblWorkMsg = new System.Windows.Forms.Label();
            this.m_Wait = new CNPOPSOFT.Controls.LoadingCircle();
            this.SuspendLayout();
            // 
            // timerProgress
            // 
            this.timerProgress.Enabled = true;
            this.timerProgress.Interval = 500;
            this.timerProgress.Tick += new System.EventHandler(this.timerProgress_Tick);
            // 
            // m_btnClose
            // 
            this.m_btnClose.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.m_btnClose.Location = new System.Drawing.Point(317, 29);
            this.m_btnClose.Name = "m_btnClose";
            this.m_btnClose.Size = new System.Drawing.Size(62, 27);
            this.m_btnClose.TabIndex = 9;
            this.m_btnClose.Text = "Next";
            this.m_btnClose.UseVisualStyleBackColor = true;
            this.m_btnClose.Click += new System.EventHandler(this.m_btnClose_Click);
            // 
            // m_ProgressBar
            // 
            this.m_ProgressBar.Location = new System.Drawing.Point(42, 34);
            this.m_ProgressBar.Name = "m_ProgressBar";
            this.m_ProgressBar.Size = new System.Drawing.Size(269, 19);
            this.m_ProgressBar.TabIndex = 10;
            // 
            // m_lblWorkMsg
            // 
            this.m_lblWorkMsg.Font = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.m_lblWorkMsg.Location = new System.Drawing.Point(38, 9);
            this.m_lblWorkMsg.Name = "m_lblWorkMsg";
            this.m_lblWorkMsg.Size = new System.Drawing.Size(177, 20);
            this.m_lblWorkMsg.TabIndex = 12;
            // 
            // m_Wait
            // 
            this.m_Wait.Active = false;
            this.m_Wait.Color = System.Drawing.Color.RoyalBlue;
            this.m_Wait.InnerCircleRadius = 8;
            this.m_Wait.Location = new System.Drawing.Point(7, 33);
            this.m_Wait.Name = "m_Wait";
            this.m_Wait.NumberSpoke = 24;
            this.m_Wait.OuterCircleRadius = 9;
            this.m_Wait.RotationSpeed = 100;
            this.m_Wait.Size = new System.Drawing.Size(27, 23);
            this.m_Wait.SpokeThickness = 4;
            this.m_Wait.StylePreset = CNPOPSOFT.Controls.LoadingCircle.StylePresets.IE7;
            this.m_Wait.TabIndex = 11;
            this.m_Wait.Text = "loadingCircle1";
            // 
            // frmProgressWithoutAD
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(383, 65);
            this.ControlBox = false;
            this.Controls.Add(this.m_btnClose);
            this.Controls.Add(this.m_ProgressBar);
            this.Controls.Add(this.m_lblWorkMsg);
            this.Controls.Add(this.m_Wait);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmProgressWithoutAD";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "任务执行中...";
            this.Shown += new System.EventHandler(this.frmProgress_Shown);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Timer timerProgress;
        private System.Windows.Forms.Button m_btnClose;
        private System.Windows.Forms.ProgressBar m_ProgressBar;
        private System.Windows.Forms.Label m_lblWorkMsg;
        private CNPOPSOFT.Controls.LoadingCircle m_Wait;
    }
}
