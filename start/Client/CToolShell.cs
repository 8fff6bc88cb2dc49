using System;
using System.Windows.Forms;
using Albelia.Common.Client;
using Albelia.Common.Client.View;
using TalbeRex;

namespace Client
{
	/// <summary>
	/// The account manager tool's main window, which the code does not hold: a menu entry per
	/// view; an entry closes the shown view and shows its own in the view area (ShowView, then
	/// UpdateView). A view is made on its first show and kept, as its ShowView loads only once.
	/// </summary>
	public class CToolShell : Form
	{
		private readonly MenuStrip m_Menu = new MenuStrip();
		private readonly Panel m_ViewArea = new Panel();
		private CBaseView m_CurrentView;

		public CToolShell(CToolApplication AToolApp)
		{
			Text = "AccountManagerTool";
			Width = 1024;
			Height = 700;
			m_ViewArea.Dock = DockStyle.Fill;
			Controls.Add(m_ViewArea);
			Controls.Add(m_Menu);
			MainMenuStrip = m_Menu;
			AddView("账户管理", () => new frmAccountManager(AToolApp));
			AddView("区域管理", () => new frmAreaManager(AToolApp));
			AddView("会员等级", () => new frmAssociatorGrade(AToolApp));
			AddView("服务器定义", () => new frmNewServerDefine(AToolApp));
			AddView("远程服务", () => new frmRemoteService(AToolApp, new CAppHelper()));
			AddView("规则定义", () => new frmRuleDefine(AToolApp));
			AddView("系统管理", () => new frmSystemManager(AToolApp));
		}

		/// <summary>
		/// Adds a menu entry that shows the view ACreateView makes
		/// </summary>
		public void AddView(string AText, Func<CBaseView> ACreateView)
		{
			CBaseView vView = null;
			m_Menu.Items.Add(AText, null, delegate
			{
				if (vView == null)
				{
					vView = ACreateView();
				}
				if (m_CurrentView != null)
				{
					m_CurrentView.CloseView(m_ViewArea);
				}
				m_CurrentView = vView;
				vView.ShowView(m_ViewArea);
				vView.UpdateView();
			});
			Disposed += delegate { if (vView != null) vView.Dispose(); };
		}
	}
}
