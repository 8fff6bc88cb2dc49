// Stand-in for the tree control of the outside Infragistics WinForms library
// (Infragistics.Win.UltraWinTree) over a plain WinForms TreeView: each UltraTreeNode owns one
// TreeNode, which the TreeView shows once the node is in the tree.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinTree
{
	public delegate void AfterNodeSelectEventHandler(object sender, SelectEventArgs e);

	public class SelectEventArgs : EventArgs
	{
		public SelectEventArgs(SelectedNodesCollection ANewSelections)
		{
			NewSelections = ANewSelections;
		}

		public SelectedNodesCollection NewSelections { get; private set; }
	}

	public class UltraTreeNode
	{
		private readonly TreeNode m_Node = new TreeNode();
		private readonly TreeNodesCollection m_Nodes;
		private readonly NodeImagesCollection m_LeftImages;

		public UltraTreeNode()
		{
			m_Node.Tag = this;
			m_Nodes = new TreeNodesCollection(m_Node.Nodes);
			m_LeftImages = new NodeImagesCollection(this);
		}

		internal TreeNode Node
		{
			get { return m_Node; }
		}

		public string Text
		{
			get { return m_Node.Text; }
			set { m_Node.Text = value; }
		}

		public string Key
		{
			get { return m_Node.Name; }
			set { m_Node.Name = value; }
		}

		public object Tag { get; set; }

		public TreeNodesCollection Nodes
		{
			get { return m_Nodes; }
		}

		/// <summary>Images drawn left of the text; the tree shows the first.</summary>
		public NodeImagesCollection LeftImages
		{
			get { return m_LeftImages; }
		}

		public UltraTreeNode Parent
		{
			get { return m_Node.Parent == null ? null : (UltraTreeNode)m_Node.Parent.Tag; }
		}

		public bool Expanded
		{
			get { return m_Node.IsExpanded; }
			set
			{
				if (value)
					m_Node.Expand();
				else
					m_Node.Collapse();
			}
		}

		/// <summary>Setting true makes this the selected node of its tree (AfterSelect follows).</summary>
		public bool Selected
		{
			get { return m_Node.TreeView != null && m_Node.TreeView.SelectedNode == m_Node; }
			set
			{
				if (m_Node.TreeView == null)
					return;
				if (value)
					m_Node.TreeView.SelectedNode = m_Node;
				else if (Selected)
					m_Node.TreeView.SelectedNode = null;
			}
		}

		/// <summary>Takes the node, with its children, out of its parent or tree.</summary>
		public void Remove()
		{
			m_Node.Remove();
		}

		/// <summary>Shows the first left image through the image list of the node's tree.</summary>
		internal void ShowImage()
		{
			UltraTree tree = m_Node.TreeView == null ? null : m_Node.TreeView.Parent as UltraTree;
			if (tree == null)
				return;
			int index = m_LeftImages.Count > 0 ? tree.ImageIndexOf(m_LeftImages[0]) : 0;
			m_Node.ImageIndex = index;
			m_Node.SelectedImageIndex = index;
			foreach (UltraTreeNode child in m_Nodes)
				child.ShowImage();
		}
	}

	public class NodeImagesCollection
	{
		private readonly List<Image> m_List = new List<Image>();
		private readonly UltraTreeNode m_Node;

		internal NodeImagesCollection(UltraTreeNode ANode)
		{
			m_Node = ANode;
		}

		public int Count
		{
			get { return m_List.Count; }
		}

		public Image this[int AIndex]
		{
			get { return m_List[AIndex]; }
		}

		/// <summary>Adds an Image; other values are not images and are skipped.</summary>
		public void Add(object AImage)
		{
			Image image = AImage as Image;
			if (image == null)
				return;
			m_List.Add(image);
			m_Node.ShowImage();
		}
	}

	/// <summary>Walks the nodes of one level.</summary>
	public class NodeEnumerator : IEnumerator
	{
		private readonly TreeNodeCollection m_Nodes;
		private int m_Index = -1;

		internal NodeEnumerator(TreeNodeCollection ANodes)
		{
			m_Nodes = ANodes;
		}

		public UltraTreeNode Current
		{
			get { return (UltraTreeNode)m_Nodes[m_Index].Tag; }
		}

		object IEnumerator.Current
		{
			get { return Current; }
		}

		public bool MoveNext()
		{
			m_Index++;
			return m_Index < m_Nodes.Count;
		}

		public void Reset()
		{
			m_Index = -1;
		}
	}

	/// <summary>The child nodes of a node, or the root nodes of a tree.</summary>
	public class TreeNodesCollection : IEnumerable
	{
		private readonly TreeNodeCollection m_Nodes;

		internal TreeNodesCollection(TreeNodeCollection ANodes)
		{
			m_Nodes = ANodes;
		}

		public int Count
		{
			get { return m_Nodes.Count; }
		}

		public UltraTreeNode this[int AIndex]
		{
			get { return (UltraTreeNode)m_Nodes[AIndex].Tag; }
		}

		public void Add(UltraTreeNode ANode)
		{
			if (ANode.Node.Parent != null || ANode.Node.TreeView != null)
				ANode.Node.Remove();
			m_Nodes.Add(ANode.Node);
			ANode.ShowImage();
		}

		public void AddRange(UltraTreeNode[] ANodes)
		{
			foreach (UltraTreeNode node in ANodes)
				Add(node);
		}

		public void Clear()
		{
			m_Nodes.Clear();
		}

		public NodeEnumerator GetEnumerator()
		{
			return new NodeEnumerator(m_Nodes);
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}

	/// <summary>The selected nodes of a tree: none or the one selected node.</summary>
	public class SelectedNodesCollection
	{
		private readonly TreeView m_View;

		internal SelectedNodesCollection(TreeView AView)
		{
			m_View = AView;
		}

		public int Count
		{
			get { return m_View.SelectedNode == null ? 0 : 1; }
		}

		public UltraTreeNode this[int AIndex]
		{
			get
			{
				if (AIndex != 0 || m_View.SelectedNode == null)
					throw new ArgumentOutOfRangeException("AIndex");
				return (UltraTreeNode)m_View.SelectedNode.Tag;
			}
		}
	}

	public class UltraTree : Control, ISupportInitialize
	{
		private readonly TreeView m_View;
		private readonly TreeNodesCollection m_Nodes;
		private readonly SelectedNodesCollection m_SelectedNodes;
		private readonly ImageList m_Images = new ImageList();
		private readonly List<Image> m_ImageSources = new List<Image>();
		private ImageList m_ImageList;

		public UltraTree()
		{
			m_View = new TreeView();
			m_View.Dock = DockStyle.Fill;
			m_View.AfterSelect += View_AfterSelect;
			m_Nodes = new TreeNodesCollection(m_View.Nodes);
			m_SelectedNodes = new SelectedNodesCollection(m_View);
			m_Images.ColorDepth = ColorDepth.Depth32Bit;
			Controls.Add(m_View);
		}

		public event AfterNodeSelectEventHandler AfterSelect;

		public TreeNodesCollection Nodes
		{
			get { return m_Nodes; }
		}

		public SelectedNodesCollection SelectedNodes
		{
			get { return m_SelectedNodes; }
		}

		public bool HideSelection
		{
			get { return m_View.HideSelection; }
			set { m_View.HideSelection = value; }
		}

		/// <summary>Images the designer gives the tree; node images are drawn from their own copies.</summary>
		public ImageList ImageList
		{
			get { return m_ImageList; }
			set { m_ImageList = value; }
		}

		public Color ImageTransparentColor { get; set; }

		public Color NodeConnectorColor
		{
			get { return m_View.LineColor; }
			set { m_View.LineColor = value; }
		}

		/// <summary>
		/// Position of the image in the view's own image list, added on first use. Position 0 is
		/// a blank image, for nodes with no image of their own.
		/// </summary>
		internal int ImageIndexOf(Image AImage)
		{
			if (m_ImageSources.Count == 0)
			{
				m_ImageSources.Add(null);
				m_Images.Images.Add(new Bitmap(16, 16));
			}
			int index = m_ImageSources.IndexOf(AImage);
			if (index > 0)
				return index;
			m_ImageSources.Add(AImage);
			m_Images.Images.Add(new Bitmap(AImage, m_Images.ImageSize));
			m_View.ImageList = m_Images;
			return m_ImageSources.Count - 1;
		}

		private void View_AfterSelect(object sender, TreeViewEventArgs e)
		{
			if (AfterSelect != null)
				AfterSelect(this, new SelectEventArgs(m_SelectedNodes));
		}

		public void BeginInit()
		{
		}

		public void EndInit()
		{
		}
	}
}
