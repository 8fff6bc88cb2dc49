using System;
using System.Windows.Forms;
using quaveTia.Common;

namespace Albelia.Common.Client.View
{
    /// <summary>
    /// 组策略版本编辑对话框：名称、版本和编辑视图类
    /// </summary>
    public class frmEditGroupPolicyVersion : Form
    {
        private CAccountGPVersionDefine m_VersionDefine;
        private TextBox m_txtName = new TextBox();
        private TextBox m_txtVersion = new TextBox();
        private TextBox m_txtViewClass = new TextBox();
        private Button m_btnOk = new Button();
        private Button m_btnCancel = new Button();

        public frmEditGroupPolicyVersion()
        {
            string[] captions = { "名称", "版本", "视图类" };
            TextBox[] boxes = { m_txtName, m_txtVersion, m_txtViewClass };
            for (int i = 0; i < boxes.Length; i++)
            {
                Label label = new Label();
                label.Text = CCommonOperation.LanguageConvert(captions[i]);
                label.SetBounds(12, 10 + i * 27, 60, 12);
                boxes[i].SetBounds(78, 6 + i * 27, 224, 21);
                Controls.Add(label);
                Controls.Add(boxes[i]);
            }
            m_txtName.Name = "m_txtName";
            m_txtVersion.Name = "m_txtVersion";
            m_txtViewClass.Name = "m_txtViewClass";
            m_btnOk.Name = "m_btnOk";
            m_btnOk.Text = CCommonOperation.LanguageConvert("确定");
            m_btnOk.SetBounds(146, 90, 75, 23);
            m_btnOk.Click += new EventHandler(m_btnOk_Click);
            m_btnCancel.Name = "m_btnCancel";
            m_btnCancel.Text = CCommonOperation.LanguageConvert("取消");
            m_btnCancel.SetBounds(227, 90, 75, 23);
            m_btnCancel.DialogResult = DialogResult.Cancel;
            Controls.Add(m_btnOk);
            Controls.Add(m_btnCancel);
            AcceptButton = m_btnOk;
            CancelButton = m_btnCancel;
            ClientSize = new System.Drawing.Size(310, 120);
            FormBorderStyle = FormBorderStyle.Fixed3D;
            MaximizeBox = false;
            MinimizeBox = false;
            StartPosition = FormStartPosition.CenterScreen;
        }

        /// <summary>
        /// 编辑传入的版本；只有确定时才写回
        /// </summary>
        public DialogResult ShowDialog(ref CAccountGPVersionDefine AObject)
        {
            m_VersionDefine = AObject;
            Text = CCommonOperation.LanguageConvert(AObject.Row.RowState == System.Data.DataRowState.Added ? "新建组策略版本" : "编辑组策略版本");
            m_txtName.Text = AObject.Name;
            m_txtVersion.Text = AObject.Version;
            m_txtViewClass.Text = AObject.ViewClass;
            return ShowDialog();
        }

        private void m_btnOk_Click(object sender, EventArgs e)
        {
            m_VersionDefine.Name = m_txtName.Text;
            m_VersionDefine.Version = m_txtVersion.Text;
            m_VersionDefine.ViewClass = m_txtViewClass.Text;
            DialogResult = DialogResult.OK;
        }
    }
}
