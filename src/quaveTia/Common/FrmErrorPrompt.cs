/*
 * Modal Windows Forms dialog that lists error entries. Its second constructor takes an IErrorMsg
 * that must be a CErrorMsg, has a new ErrorManagerHelper fill in the messages, then writes one
 * numbered block per entry into a multiline text box. The Exit button closes the dialog with
 * DialogResult.OK.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

/*******************************************************************************
 窗口：ErrorPrompt检错提示窗口

 功能描述：用于系统中各种常用错误的公共提示窗口
*******************************************************************************/
namespace quaveTia.Common
{
    public class frmErrorPrompt : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label m_lblHeadText;
        private System.Windows.Forms.GroupBox m_GBMessage;
        private System.Windows.Forms.TextBox m_txtErrorMsg;
        private System.Windows.Forms.Button m_btnCopy;
        private System.Windows.Forms.Button m_btnExit;
        private ErrorManagerHelper m_objErrorMsgOP;
        private CErrorMsg m_objErrorMsg;

        /// <summary>
        /// Prefix texts placed before the code, content, handling hint, source and cause in each
        /// entry's block.
        /// </summary>
        private string m_ErrorCode_Caption = string.Empty;
        private string m_ErrorCode_Content = string.Empty;
        private string m_Error_HandleCaption = string.Empty;
        private string m_Error_Source = string.Empty;
        private string m_Error_Because = string.Empty;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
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
            this.panel1 = new System.Windows.Forms.Panel();
            this.m_lblHeadText = new System.Windows.Forms.Label();
            this.m_GBMessage = new System.Windows.Forms.GroupBox();
            this.m_txtErrorMsg = new System.Windows.Forms.TextBox();
            this.m_btnCopy = new System.Windows.Forms.Button();
            this.m_btnExit = new System.Windows.Forms.Button();
            this.panel1.SuspendLayout();
            this.m_GBMessage.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.panel1.Controls.Add(this.m_lblHeadText);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(398, 54);
            this.panel1.TabIndex = 0;
            // 
            // m_lblHeadText
            // 
            this.m_lblHeadText.AutoSize = true;
            this.m_lblHeadText.Location = new System.Drawing.Point(12, 20);
            this.m_lblHeadText.Name = "m_lblHeadText";
            this.m_lblHeadText.Size = new System.Drawing.Size(41, 12);
            this.m_lblHeadText.TabIndex = 0;
            this.m_lblHeadText.Text = "label1";
            // 
            // m_GBMessage
            // 
            this.m_GBMessage.Controls.Add(this.m_txtErrorMsg);
            this.m_GBMessage.Location = new System.Drawing.Point(12, 60);
            this.m_GBMessage.Name = "m_GBMessage";
            this.m_GBMessage.Size = new System.Drawing.Size(374, 181);
            this.m_GBMessage.TabIndex = 1;
            this.m_GBMessage.TabStop = false;
            this.m_GBMessage.Text = "groupBox1";
            // 
            // m_txtErrorMsg
            // 
            this.m_txtErrorMsg.Location = new System.Drawing.Point(6, 20);
            this.m_txtErrorMsg.Multiline = true;
            this.m_txtErrorMsg.Name = "m_txtErrorMsg";
            this.m_txtErrorMsg.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.m_txtErrorMsg.Size = new System.Drawing.Size(362, 155);
            this.m_txtErrorMsg.TabIndex = 0;
            // 
            // m_btnCopy
            // 
            this.m_btnCopy.Location = new System.Drawing.Point(117, 250);
            this.m_btnCopy.Name = "m_btnCopy";
            this.m_btnCopy.Size = new System.Drawing.Size(75, 23);
            this.m_btnCopy.TabIndex = 2;
            this.m_btnCopy.Text = "button1";
            this.m_btnCopy.UseVisualStyleBackColor = true;
            this.m_btnCopy.Click += new System.EventHandler(this.m_btnCopy_Click);
            // 
            // m_btnExit
            // 
            this.m_btnExit.Location = new System.Drawing.Point(207, 250);
            this.m_btnExit.Name = "m_btnExit";
            this.m_btnExit.Size = new System.Drawing.Size(75, 23);
            this.m_btnExit.TabIndex = 3;
            this.m_btnExit.Text = "button2";
            this.m_btnExit.UseVisualStyleBackColor = true;
            this.m_btnExit.Click += new System.EventHandler(this.m_btnExit_Click);
            // 
            // frmErrorPrompt
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(398, 285);
            this.Controls.Add(this.m_btnExit);
            this.Controls.Add(this.m_btnCopy);
            this.Controls.Add(this.m_GBMessage);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "frmErrorPrompt";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "frmErrorPrompt";
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.m_GBMessage.ResumeLayout(false);
            this.m_GBMessage.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        /// <summary>
        /// Builds the controls; internal, so only code in this assembly can create the dialog.
        /// </summary>
        internal frmErrorPrompt()
        {
            //
            // Windows 窗体设计器支持所必需的
            //
            InitializeComponent();
        }
        /// <summary>
        /// 初始化控件的标题
        /// </summary>
        private void InitCaption()
        {
        }

        /// <summary>
        /// Chains to this() so the text box exists before it is filled; the casts throw
        /// InvalidCastException if the argument is not a CErrorMsg.
        /// </summary>
        internal frmErrorPrompt(ref IErrorMsg p_objErrorMsg)
            : this()
        {
            int lngCounter = 0;
            m_objErrorMsg = (CErrorMsg)p_objErrorMsg;
            //初始化显示面板的标题
            InitCaption();
            m_objErrorMsgOP = new ErrorManagerHelper(true);

            //获取错误信息
            m_objErrorMsgOP.GetErrorMessage(ref p_objErrorMsg);
            //获取操作处理提示
            m_txtErrorMsg.Text = m_Error_HandleCaption + "\r\n";
            CErrorMsg vobjErrorMsg = (CErrorMsg)p_objErrorMsg;
            // Each entry adds a numbered block; with two entries the text reads "1.Name：" followed
            // by the code, source, user message and system message lines, then the same block for
            // "2.".
            foreach (ErrorMsgEntity item in vobjErrorMsg)
            {
                lngCounter++;
                this.m_txtErrorMsg.Text = this.m_txtErrorMsg.Text + "" + lngCounter.ToString() + "."
                                           + item.Error_DisplayName + "：\r\n" +
                                          this.m_ErrorCode_Caption + item.ErrorCode + "；\r\n" +
                                           this.m_Error_Source + item.ErrorSource + "；\r\n" +
                                           this.m_ErrorCode_Content + item.UserErrorMsg + "；\r\n" +
                                           this.m_Error_Because + item.SysErrorMsg + "\r\n";
            }
        }
        #region Common Function
        /// <summary>
        /// Setting OK before Close lets a ShowDialog caller tell a normal close by this button from
        /// the window's close box.
        /// </summary>
        private void m_btnExit_Click(object sender, System.EventArgs e)
        {
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
            //关闭当前窗口
            this.Close();
        }

        #endregion


        private void m_btnCopy_Click(object sender, System.EventArgs e)
        {
            CErrorMsg vi_objErrorMsg = new CErrorMsg();
        }
    }
}
