/*
 * Form based on TalbeRex.CBaseForm that turns itself into an MDI container with a 570 by 282
 * client area, so child forms can open inside it. Its designer component container is disposed
 * together with the form.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace quaveTia.Client
{
    /// <summary>
    /// MDI类
    /// </summary>
    public class CBaseMDIForm : TalbeRex.CBaseForm
    {
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// MDI类
        /// </summary>
        public CBaseMDIForm()
        {
            InitializeComponent();
            
        }

	    protected override void Dispose(bool disposing) {
		    if (disposing && (components != null)) {
			    components.Dispose();
		    }
		    base.Dispose(disposing);
	    }

	    #region Windows 窗体设计器生成的代码

	    /// <summary>
	    /// 设计器支持所需的方法 - 不要
	    /// 使用代码编辑器修改此方法的内容。
	    /// </summary>
	    private void InitializeComponent() {
		    this.SuspendLayout();
		    this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
		    this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		    this.ClientSize = new System.Drawing.Size(570, 282);
		    this.IsMdiContainer = true;
		    this.Name = "CBaseMDIForm";
		    this.Text = "CBaseMDIForm";
		    this.ResumeLayout(false);

	    }
	    #endregion
    }
}
