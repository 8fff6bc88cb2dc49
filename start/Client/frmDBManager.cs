/*
 * Builds a three-level tree of database operations and, when a node is selected, shows that node's
 * view in a side panel. Each leaf's Tag holds a factory that creates a view form for the node's
 * key, an operation name. The factory has the form fill m_Panel and then returns it. Category
 * nodes hold a null Tag, so selecting them changes nothing. ShowView disposes the panel's controls
 * and the previous form before calling the next factory, so only one view form is alive at a time.
 */
using System;
using System.Windows.Forms;
using quaveTia.Common;
using TalbeRex;
using TalbeRex.View;

namespace Client
{
	/// <summary>
	/// The main window of the database manager (010 CDBManagerApplication): a tree of the
	/// CTreeViewMenuKey entries with a node per operation name, and the panel where the node's view
	/// shows its work area through ShowView(Panel, op).
	/// </summary>
	public class frmDBManager : Form
	{
		private readonly CDBManagerApplication m_App;
		/// <summary>
		/// Created once from the application and passed to every view that the factories make.
		/// </summary>
		private readonly CInnerCommonUnit m_Helper;
		private readonly TreeView m_Tree = new TreeView();
		private readonly Panel m_Panel = new Panel();
		/// <summary>
		/// Null until the first leaf is selected; it is disposed when another leaf's view replaces
		/// it.
		/// </summary>
		private Form m_View;

		public frmDBManager(CDBManagerApplication AApp)
		{
			m_App = AApp;
			m_Helper = new CInnerCommonUnit(AApp);
			Text = CCommonOperation.LanguageConvert("数据库管理");
			Width = 760;
			Height = 560;
			m_Tree.Dock = DockStyle.Left;
			m_Tree.Width = 200;
			m_Panel.Dock = DockStyle.Fill;
			// The Fill panel is added before the left-docked tree so that the tree takes its strip
			// first and the panel fills the rest. In the reverse order, the panel would cover the
			// tree.
			Controls.Add(m_Panel);
			Controls.Add(m_Tree);

			// A category node's key is a CTreeViewMenuKey and its Tag is null, so selecting it
			// leaves the current view in place.
			TreeNode database = Node(m_Tree.Nodes, CTreeViewMenuKey.DatabaseManager, "数据库管理", null);
			// ANode.Name later passes the leaf's key to the factory. For example, both schema
			// nodes use Schema, one with SchemaCollect and the other with SchemaInstall.
			Node(database.Nodes, DatabaseManagerOPName.SchemaCollect, "数据库架构收集", Schema);
			Node(database.Nodes, DatabaseManagerOPName.SchemaInstall, "安装/升级数据库", Schema);
			TreeNode install = Node(database.Nodes, CTreeViewMenuKey.DataManager, "数据安装", null);
			Node(install.Nodes, DataSubscribeOPName.OS_BrandConfig, "品牌配置", Install);
			Node(install.Nodes, DataSubscribeOPName.OS_PartitionData, "品牌分区", Install);
			Node(install.Nodes, DataSubscribeOPName.OS_PriceData, "品牌价格", Install);
			Node(install.Nodes, DataSubscribeOPName.OS_BizData, "业务数据", Install);
			Node(install.Nodes, DataSubscribeOPName.OS_SysData, "系统数据", Install);
			TreeNode publish = Node(database.Nodes, CTreeViewMenuKey.PublishOP, "数据发布", null);
			TreeNode offline = Node(publish.Nodes, CTreeViewMenuKey.DataPublishOPName, "离线发布", null);
			Node(offline.Nodes, DataPublishOPName.OP_BrandConfig, "品牌配置", Collect);
			Node(offline.Nodes, DataPublishOPName.OP_PartitionData, "品牌分区", Collect);
			Node(offline.Nodes, DataPublishOPName.OP_PriceData, "品牌价格", Collect);
			Node(offline.Nodes, DataPublishOPName.OP_RALLEZOPublish, "运维门户", CollectRALLEZO);
			Node(offline.Nodes, DataPublishOPName.OP_SysDataPublish, "系统数据发布", Collect);
			Node(offline.Nodes, DataPublishOPName.OP_BizDataPublish, "业务数据发布", Collect);
			TreeNode online = Node(publish.Nodes, CTreeViewMenuKey.OnlinePublishOPName, "在线发布", null);
			Node(online.Nodes, OnlinePublishOPName.OP_BrandConfig, "品牌配置", Online);
			Node(online.Nodes, OnlinePublishOPName.OP_PartitionData, "品牌分区", Online);
			// This node sits under online publishing, but its key comes from OnlineSubscribeOPName
			// rather than OnlinePublishOPName; Online receives it in the same way.
			Node(online.Nodes, OnlineSubscribeOPName.OS_PriceData, "价格订阅", Online);
			m_Tree.ExpandAll();
			// Re-selecting the node that is already selected raises no AfterSelect, so its view is
			// not rebuilt.
			m_Tree.AfterSelect += delegate (object ASender, TreeViewEventArgs AArgs) { ShowView(AArgs.Node); };
		}

		private static TreeNode Node(TreeNodeCollection ANodes, string AKey, string AText, Func<string, Form> AView)
		{
			// Add(key, text) sets the node's Name to AKey, which ShowView reads back; only the
			// visible text goes through LanguageConvert.
			TreeNode node = ANodes.Add(AKey, CCommonOperation.LanguageConvert(AText));
			node.Tag = AView;
			return node;
		}

		/// <summary>
		/// Setting SelectedNode through this property raises AfterSelect, which shows that node's
		/// view.
		/// </summary>
		public TreeView Tree
		{
			get { return m_Tree; }
		}

		/// <summary>
		/// The node's view takes the panel's place; a category node has none. The view forms are
		/// not shown themselves: their work area moves into the panel.
		/// </summary>
		private void ShowView(TreeNode ANode)
		{
			// For category nodes the cast gives null, because their Tag was set to null.
			Func<string, Form> view = (Func<string, Form>)ANode.Tag;
			if (view != null)
			{
				// Disposing a control removes it from the panel's Controls, so index 0 always
				// holds the next control and the loop ends when the panel is empty.
				while (m_Panel.Controls.Count > 0)
				{
					m_Panel.Controls[0].Dispose();
				}
				if (m_View != null)
				{
					m_View.Dispose();
				}
				// The factory both creates the view and fills the panel, so the new work area is
				// already shown by the time m_View is set.
				m_View = view(ANode.Name);
			}
		}

		/// <summary>
		/// Every factory follows the same steps: it creates its view with the shared helper, the
		/// app and the operation name, has the view fill m_Panel for that operation, and returns it
		/// for ShowView to keep.
		/// </summary>
		private Form Schema(string AOPName)
		{
			frmSchemaData view = new frmSchemaData(m_Helper, m_App, AOPName);
			view.ShowView(m_Panel, AOPName);
			return view;
		}

		/// <summary>
		/// Factory for the five data install nodes.
		/// </summary>
		private Form Install(string AOPName)
		{
			frmDataInstall view = new frmDataInstall(m_Helper, m_App, AOPName);
			view.ShowView(m_Panel, AOPName);
			return view;
		}

		/// <summary>
		/// Factory for five of the six offline publish nodes.
		/// </summary>
		private Form Collect(string AOPName)
		{
			frmDataCollect view = new frmDataCollect(m_Helper, m_App, AOPName);
			view.ShowView(m_Panel, AOPName);
			return view;
		}

		private Form CollectRALLEZO(string AOPName)
		{
			// The form is built as frmDataCollectRALLEZO but held and returned as a
			// frmDataCollect.
			frmDataCollect view = new frmDataCollectRALLEZO(m_Helper, m_App, AOPName);
			view.ShowView(m_Panel, AOPName);
			return view;
		}

		/// <summary>
		/// Factory for the three nodes under online publishing.
		/// </summary>
		private Form Online(string AOPName)
		{
			frmOnLineSubscribeData view = new frmOnLineSubscribeData(m_Helper, m_App, AOPName);
			view.ShowView(m_Panel, AOPName);
			return view;
		}

		/// <summary>The view whose work area the panel shows.</summary>
		public Form View
		{
			get { return m_View; }
		}
	}
}
