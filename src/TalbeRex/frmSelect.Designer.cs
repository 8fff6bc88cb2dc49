using System;
using System.Drawing;
using System.Windows.Forms;

namespace TalbeRex
{
    partial class frmSelect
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

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_btnCancel = new System.Windows.Forms.Button();
            this.m_btnOk = new System.Windows.Forms.Button();
            this.m_ListView = new System.Windows.Forms.CheckedListBox();
            this.SuspendLayout();
            //
            // m_btnCancel
            //
            this.m_btnCancel.Location = new System.Drawing.Point(191, 331);
            this.m_btnCancel.Name = "m_btnCancel";
            this.m_btnCancel.Size = new System.Drawing.Size(75, 23);
            this.m_btnCancel.TabIndex = 7;
            this.m_btnCancel.Text = "取消";
            this.m_btnCancel.UseVisualStyleBackColor = true;
            this.m_btnCancel.Click += new System.EventHandler(this.m_btnCancel_Click);
            //
            // m_btnOk
            //
            this.m_btnOk.Location = new System.Drawing.Point(110, 331);
            this.m_btnOk.Name = "m_btnOk";
            this.m_btnOk.Size = new System.Drawing.Size(75, 23);
            this.m_btnOk.TabIndex = 6;
            this.m_btnOk.Text = "选入";
            this.m_btnOk.UseVisualStyleBackColor = true;
            this.m_btnOk.Click += new System.EventHandler(this.m_btnOk_Click);
            //
            // m_ListView
            //
            this.m_ListView.FormattingEnabled = true;
            this.m_ListView.Location = new System.Drawing.Point(3, 1);
            this.m_ListView.Name = "m_ListView";
            this.m_ListView.Size = new System.Drawing.Size(263, 324);
            this.m_ListView.TabIndex = 5;
            //
            // frmSelect
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(269, 360);
            this.Controls.Add(this.m_btnCancel);
            this.Controls.Add(this.m_btnOk);
            this.Controls.Add(this.m_ListView);
            this.Name = "frmSelect";
            this.Text = "frmSelect";
            this.ResumeLayout(false);

        }
        #endregion
        private Button m_btnCancel;
        private Button m_btnOk;
        private CheckedListBox m_ListView;
    }
}
