/*
 * Modal editor for one CSystemOptionalDefine: ShowDialog(ref) titles the form by whether the row
 * is newly added and copies name, key and group-policy flag into the controls, and the OK button
 * writes them back into that same object before closing.
 */
using System;
using System.Windows.Forms;
using quaveTia.Common;

namespace Albelia.Common.Client.View
{
    public partial class frmSystemOptionalEdit : Form
    {
        private CSystemOptionalDefine m_OptionalDefine;
        public frmSystemOptionalEdit()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 显示编辑对话框
        /// </summary>
        /// <param name="AObject"></param>
        /// <returns></returns>
        public DialogResult ShowDialog(ref CSystemOptionalDefine AObject)
        {
            DialogResult vDialogResult = DialogResult.Cancel;
            // The object is kept so m_btnOk_Click can write to it; opening the form through the
            // plain ShowDialog() leaves this null.
            m_OptionalDefine = AObject;
            if (AObject.Row.RowState == System.Data.DataRowState.Added)
            {
                this.Text = CCommonOperation.LanguageConvert("新建系统选项");
            }
            else
            {
                this.Text = CCommonOperation.LanguageConvert("编辑系统选项");
            }
            SetEditValue(AObject);
            vDialogResult = this.ShowDialog();
            return vDialogResult;
        }
        private void SetEditValue(CSystemOptionalDefine AObject)
        {
            m_txtName.Text = AObject.DisplayName;
            m_txtKey.Text = AObject.Key;
            m_chkGP.Checked = AObject.IsGroupPolicy;
        }
        private void m_btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        private void m_btnOk_Click(object sender, EventArgs e)
        {
            // Edits go straight into the caller's object, so Cancel leaves it untouched while OK
            // changes it before ShowDialog returns.
            m_OptionalDefine.DisplayName = m_txtName.Text;
            m_OptionalDefine.Key = m_txtKey.Text;
            m_OptionalDefine.IsGroupPolicy = m_chkGP.Checked;
            DialogResult = DialogResult.OK;
        }
    }
}
