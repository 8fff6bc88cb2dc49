/*
 * Walks a tree depth-first in pre-order: the first MoveNext lands on the virtual root's first
 * child, and each later call goes to the first child, else the next sibling of the node or of its
 * nearest ancestor having one, ending with false.
 */
using System.Collections;

namespace Albelia.PartPlatform.Client
{
	public class TreeBaseEnumerator : System.Collections.IEnumerator
	{
		private BaseTree m_Tree;
		private BaseTreeNode m_CurrentNode = null;
		private bool m_IsInitState = true;
		public TreeBaseEnumerator(BaseTree ATree)
		{	
			m_Tree = ATree;
		}

		public object Current 
		{
			get
			{    
				return m_CurrentNode; 
			}
		}

		public bool MoveNext()
		{
            //初始
			if (m_IsInitState)
			{	
				m_IsInitState = false;
				m_CurrentNode = m_Tree.VirtualRoot.FindChild(0);
			}
            //向下
			else if (m_CurrentNode != null)
			{ 
				if (m_CurrentNode.ChildCount > 0)
				{
					m_CurrentNode = m_CurrentNode.ChildNodes(0);
				}
                //向上
				else
				{
					BaseTreeNode lNode = m_CurrentNode;
					BaseTreeNode lParentNode = lNode.NextSibling;
					// The climb stops at the virtual root's children, so the walk never returns
					// the virtual root itself.
					while (lParentNode == null && lNode.SafeParent != m_Tree.VirtualRoot)
					{
						lNode = lNode.SafeParent;
						lParentNode = lNode.NextSibling;
					}
					m_CurrentNode = lParentNode;
				}
			} 
			return m_CurrentNode != null;
		}

		public void Reset()
		{
			m_IsInitState = true;
			m_CurrentNode = null;
		}

	}
}
