/*
 * Declares two contracts over an Infragistics UltraTree. A node exposes its text, a read-only
 * name, a tag, its owning tree, its parent and its children as a collection. The collection offers
 * access by position or key, several Add and Insert overloads, removal, clearing and enumeration
 * through the UltraTree node enumerator.
 */
using System.Drawing.Imaging;
using Infragistics.Win.UltraWinTree;
using Infragistics.Win;

namespace welmeTra.Client
{
	#region CTreeNode
	public interface ITreeNode
	{
		// Text
		string Text
		{
			get;
			set;
		}
		// Name
		string Name
		{
			get;
		}
		// Tag
		object Tag
		{
			get;
			set;
		}

		Infragistics.Win.UltraWinTree.UltraTree Control
		{
			get;
		}

		ITreeNode ParentNode
		{
			get;
		}

		ITreeNodeCollection Nodes
		{
			get;
		}
	}
	#endregion
	#region CTreeNodeCollection
	public interface ITreeNodeCollection
	{
		int Count
		{
			get;
		}

		ITreeNode this[int AIndex]
		{
			get;
			set;
		}

		ITreeNode this[string key]
		{
			get;
		}

		ITreeNode Add();

		int Add(object value);
		ITreeNode Add(string key);
		int Add(ITreeNode node);
		ITreeNode Add(string key, string text);

		void AddRange(ITreeNode[] nodes);

		void Clear();
		Infragistics.Win.UltraWinTree.NodeEnumerator GetEnumerator();
		ITreeNode Insert(int index);
		//index 将新节点插入位置
		ITreeNode Insert(int index, object value);
		ITreeNode Insert(int index, string key);
		ITreeNode Insert(int index, string key, string text);
		void OnDispose();

		void Remove(ITreeNode value);

		void RemoveAt(int index);
	}
	#endregion
}
