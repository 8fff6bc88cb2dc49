/*
 * Base window that its designer setup makes an MDI container with a 570x282 client area, and that
 * releases its designer component container when disposed.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using quaveTia.Common;
using quaveTia.Client.Common;

namespace TalbeRex
{
	/// <summary>
	/// CBaseMDIForm 的摘要说明。
	/// </summary>
	public class CBaseMDIForm : CBaseForm
	{
		/// <summary> 
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary> 
		/// 清理所有正在使用的资源。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Managed resources are freed only on an explicit Dispose, not on the finalizer path.
			if( disposing )
			{
				// InitializeComponent never creates components, so it stays null here and this
				// check prevents a null dereference.
				if( components != null )
					components.Dispose();
			}
			// The base call comes last so CBaseForm and Form release their resources after this
			// class's.
			base.Dispose( disposing );
		}

		#region Windows 窗体设计器生成的代码
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// CBaseMDIForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(570, 282);
			this.IsMdiContainer = true;
			this.Name = "CBaseMDIForm";
			this.Text = "CBaseMDIForm";
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// CBaseMDIForm
		/// </summary>
		public CBaseMDIForm()
		{
			//
			// Windows 窗体设计器支持所必需的
			//
			InitializeComponent();
		}
	}
}
