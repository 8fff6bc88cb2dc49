using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using quaveTia.Common;

namespace quaveTia.Client.Common
{
    partial class frmProgress
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private IPlatformInitManager m_PlatformInitManager;
        private IWebList m_WebList = null;
        private Status m_CurrStatus;
        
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

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmProgress));
            this.m_btnClose = new System.Windows.Forms.Button();
            this.m_ProgressBar = new System.Windows.Forms.ProgressBar();
            this.m_Wait = new CNPOPSOFT.Controls.LoadingCircle();
            this.m_lblWorkMsg = new System.Windows.Forms.Label();
            this.webBrowser1 = new System.Windows.Forms.WebBrowser();
            this.timerProgress = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // m_btnClose
            // 
            this.m_btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_btnClose.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.m_btnClose.Location = new System.Drawing.Point(607, 3);
            this.m_btnClose.Name = "m_btnClose";
            this.m_btnClose.Size = new System.Drawing.Size(99, 27);
            this.m_btnClose.TabIndex = 0;
            this.m_btnClose.UseVisualStyleBackColor = true;
            this.m_btnClose.Click += new System.EventHandler(this.m_btnClose_Click);
            // 
            // m_ProgressBar
            // 
            this.m_ProgressBar.Location = new System.Drawing.Point(46, 6);
            this.m_ProgressBar.Name = "m_ProgressBar";
            this.m_ProgressBar.Size = new System.Drawing.Size(323, 19);
            this.m_ProgressBar.TabIndex = 1;
            this.m_ProgressBar.Click += new System.EventHandler(this.m_ProgressBar_Click);
            //
            // m_Wait
            //
            this.m_Wait.Active = false;
            this.m_Wait.Color = System.Drawing.Color.RoyalBlue;
            this.m_Wait.InnerCircleRadius = 8;
            this.m_Wait.Location = new System.Drawing.Point(11, 5);
            this.m_Wait.Name = "m_Wait";
            this.m_Wait.NumberSpoke = 24;
            this.m_Wait.OuterCircleRadius = 9;
            this.m_Wait.RotationSpeed = 100;
            this.m_Wait.Size = new System.Drawing.Size(27, 23);
            this.m_Wait.SpokeThickness = 4;
            this.m_Wait.StylePreset = CNPOPSOFT.Controls.LoadingCircle.StylePresets.IE7;
            this.m_Wait.TabIndex = 6;
            this.m_Wait.Text = "loadingCircle1";
            // 
            // m_lblWorkMsg
            // 
            this.m_lblWorkMsg.Font = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.m_lblWorkMsg.Location = new System.Drawing.Point(375, 6);
            this.m_lblWorkMsg.Name = "m_lblWorkMsg";
            this.m_lblWorkMsg.Size = new System.Drawing.Size(335, 20);
            this.m_lblWorkMsg.TabIndex = 7;
            this.m_lblWorkMsg.Text = "m_lblWaitMessage";
            // 
            // webBrowser1
            // 
            this.webBrowser1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left)));
            this.webBrowser1.Location = new System.Drawing.Point(5, 37);
            this.webBrowser1.MinimumSize = new System.Drawing.Size(20, 20);
            this.webBrowser1.Name = "webBrowser1";
            this.webBrowser1.ScrollBarsEnabled = false;
            this.webBrowser1.Size = new System.Drawing.Size(704, 420);
            this.webBrowser1.TabIndex = 8;
            this.webBrowser1.DocumentCompleted += new System.Windows.Forms.WebBrowserDocumentCompletedEventHandler(this.webBrowser1_DocumentCompleted);
            // 
            // timerProgress
            // 
            this.timerProgress.Interval = 1000;
            this.timerProgress.Tick += new System.EventHandler(this.timerProgress_Tick);
            // 
            // frmProgress
            // 
            this.AcceptButton = this.m_btnClose;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.m_btnClose;
            this.ClientSize = new System.Drawing.Size(714, 461);
            this.ControlBox = false;
            this.Controls.Add(this.m_btnClose);
            this.Controls.Add(this.m_ProgressBar);
            this.Controls.Add(this.webBrowser1);
            this.Controls.Add(this.m_lblWorkMsg);
            this.Controls.Add(this.m_Wait);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmProgress";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "任务执行中...";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmProgress_FormClosed);
            this.Shown += new System.EventHandler(this.frmProgress_Shown);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmProgress_FormClosing);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button m_btnClose;
        private ProgressBar m_ProgressBar;
        private CNPOPSOFT.Controls.LoadingCircle m_Wait;

        
        private DlgType m_DlgType;
        private IAsyncExecute m_AsyncExecute;
        private Label m_lblWorkMsg;
        private WebBrowser webBrowser1;
        private System.Windows.Forms.Timer timerProgress;

        
    }
}
