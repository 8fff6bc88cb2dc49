/*
 * Password-change dialog with three masked text boxes laid out by AddPasswordRow. On OK, the two
 * new entries must match before the password manager is asked to change the password. The dialog
 * closes with OK only when the change succeeds. The manager is built from the user's SysConfigRole
 * before the controls are created.
 */
using System;
using System.Windows.Forms;

namespace TalbeRex
{
	/// <summary>
	/// 修改密码: the old password, the new one twice; the change goes through CPasswordManager
	/// </summary>
	public class frmChangePsw : CBaseDialog
	{
		private CUserDefine m_UserDefine;
		private IPasswordManagerV1 m_PswManager;
		private TextBox m_txtOldPsw;
		private TextBox m_txtNewPsw;
		private TextBox m_txtConfirmPsw;
		private Button m_btnOk;
		private Button m_btnCancel;

		public frmChangePsw(CUserDefine AUserDefine)
		{
			m_UserDefine = AUserDefine;
			m_PswManager = new CPasswordManager(AUserDefine.SysConfigRole);
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			SuspendLayout();
			m_txtOldPsw = AddPasswordRow("原密码", 0);
			m_txtNewPsw = AddPasswordRow("新密码", 1);
			m_txtConfirmPsw = AddPasswordRow("确认新密码", 2);
			m_btnOk = new Button();
			m_btnOk.Location = new System.Drawing.Point(116, 110);
			m_btnOk.Size = new System.Drawing.Size(75, 23);
			m_btnOk.Text = "确定";
			m_btnOk.Click += new EventHandler(m_btnOk_Click);
			m_btnCancel = new Button();
			m_btnCancel.Location = new System.Drawing.Point(197, 110);
			m_btnCancel.Size = new System.Drawing.Size(75, 23);
			m_btnCancel.Text = "取消";
			m_btnCancel.DialogResult = DialogResult.Cancel;
			Controls.Add(m_btnOk);
			Controls.Add(m_btnCancel);
			AcceptButton = m_btnOk;
			CancelButton = m_btnCancel;
			ClientSize = new System.Drawing.Size(284, 145);
			Name = "frmChangePsw";
			Text = "修改密码";
			ResumeLayout(false);
		}

		private TextBox AddPasswordRow(string ACaption, int ARow)
		{
			Label label = new Label();
			label.Text = ACaption;
			// Rows are 30 pixels apart and each label sits 3 pixels below its box. For example,
			// row 2 puts the label at y=75 and the box at y=72.
			label.Location = new System.Drawing.Point(12, 15 + ARow * 30);
			label.Size = new System.Drawing.Size(90, 20);
			TextBox text = new TextBox();
			text.PasswordChar = '*';
			text.Location = new System.Drawing.Point(108, 12 + ARow * 30);
			text.Size = new System.Drawing.Size(164, 21);
			Controls.Add(label);
			Controls.Add(text);
			return text;
		}

		private void m_btnOk_Click(object sender, EventArgs e)
		{
			// The entries are compared before any call to the manager, so a mistyped confirmation
			// never reaches it.
			if (m_txtNewPsw.Text != m_txtConfirmPsw.Text)
			{
				ShowSystemMessage("两次输入的新密码不一致！");
				return;
			}
			if (m_PswManager.ChangePsw(m_txtOldPsw.Text, m_txtNewPsw.Text))
			{
				// Setting DialogResult closes the modal dialog; on failure the dialog stays open
				// so the user can try again.
				DialogResult = DialogResult.OK;
			}
			else
			{
				ShowSystemMessage("修改密码失败！");
			}
		}
	}
}
