/*
 * Base form that gives derived forms localized text, an information message box and parameter
 * checking, each delegated to CCommonOperation.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using quaveTia.Common;

namespace TalbeRex
{
    public class CBaseForm : Form
    {
        private IContainer components;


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
            components = new Container();
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Text = "CBaseForm";
        }

        /// <summary>
        /// Created per form instance when the form is constructed.
        /// </summary>
        private CHelperContainer m_HelperContainer = new CHelperContainer();

        #region 构造函数
        public CBaseForm()
        {
            InitializeComponent();
        }
        #endregion




        #region 本地化函数
        protected string GetLocalString(string ASourceString)
        {
            return CCommonOperation.LanguageConvert(ASourceString);
        }
        #endregion

        #region 显示系统提示
        /// <summary>
        /// Localizes both the message and the fixed caption before showing an OK-only information
        /// box.
        /// </summary>
        protected void ShowSystemMessage(string AMessage)
        {
            MessageBox.Show(GetLocalString(AMessage), GetLocalString("系统提示"), MessageBoxButtons.OK,
                            MessageBoxIcon.Information);
        }
        #endregion

        #region 检查方法参数
        /// <summary>
        /// Passes the params array through unchanged; a call with no arguments passes an empty
        /// array.
        /// </summary>
        protected bool CheckMethodParameters(params object[] AParams)
        {
            return CCommonOperation.CheckMethodParameters(AParams);
        }
        #endregion



    }
}
