/*
 * Implements a general tree node that keeps its children in an ArrayList created on first use, a
 * back link to its parent, and the tree that owns it. Top-level nodes have no parent and sit in
 * the owner's VirtualRoot child list, which SafeParent substitutes so that sibling lookups work
 * the same at every depth. New children come from the owner's CreateNode and are linked by
 * InsertChild. DownLevel, UpLevel, MoveUp and MoveDown rearrange parent links and sibling lists,
 * and the Level setter repeats the first two.
 */
using System;
using System.Collections;

namespace Albelia.PartPlatform.Client
{
	[Serializable]
	[System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
	public class BaseTreeNode
	{
		protected string FCaption = String.Empty;
		protected bool m_IsOk = true;

		protected quaveTia.Common.IErrorMsg d = new quaveTia.Common.CErrorMsg();
		protected quaveTia.Common.ErrorManagerHelper e = new quaveTia.Common.ErrorManagerHelper(false);
		//每个节点拥有的所属树
		private BaseTree FOwner;
		//每个子节点拥有自己的父节点
		private BaseTreeNode FParent;
		//此节点下子节点集合
		private ArrayList FChildNodes;
		//构造函数
		public BaseTreeNode(BaseTree AOwner)
		{
			FOwner = AOwner;
		}
		/// <summary>
		/// 本类中属性部分
		/// </summary>
		/// 
		///节点有数据时返回true,否则返回false
		public virtual bool IsOk
		{
			get
			{
				return m_IsOk;
			}
		}
		///返回本节点名称
		public   virtual string Caption
		{
			get
			{
				return FCaption;
			}
			set
			{
				FCaption = value;
			}
		}
		//返回节点所属树
		public   virtual BaseTree Owner
		{
			get
			{
				return FOwner;
			}
			set
			{
				FOwner = value;
			}
		}
        //返回子节点数量
        public virtual int ChildCount
        {
            get
            {
                // The list is created only by InsertChild or SafeChildList, so a node that never
                // had children reports 0 rather than failing.
                if (FChildNodes == null)
                    return 0;
                return FChildNodes.Count;
            }
        }
		//返回父节点
		public   virtual BaseTreeNode Parent
		{
			get
			{
				return FParent;
			}
		}
		//求出节点的同级索引
		public int MinorIndex 
		{//this表示本节点
			get
			{
				return SafeParent.FChildNodes.IndexOf(this);
			}
		}
		//求出节点打字索引
		public int MajorIndex 
		{
			get
			{
				int result = 0; //结果=同级索引+父节点以上各祖先节点的子节点数量
				if (FParent != null)
				{
					// Adds the ChildCount of each ancestor from the grandparent up to a top-level
					// node, and the parent's own count is not added. Example: index 2 under P,
					// whose parent G is top-level with 3 children, gives 2 + 3 = 5.
					result = FParent.FChildNodes.IndexOf(this);
					for (BaseTreeNode parent = FParent.FParent; parent != null; parent = parent.Parent)
					{
						result += parent.ChildCount;
					}
				}
				else
					result = FOwner.VirtualRoot.FChildNodes.IndexOf(this);
				return result;
			}
		}
		//求出安全的父节点
		internal BaseTreeNode SafeParent
			//不同于公有属性，internal属性只能被当前assemble中的类和方法获取到
		{
			get 
			{
			  	if (FParent == null)
			     	return FOwner.VirtualRoot;
			    else
				   	return FParent;
			}
		}
	//计算节点中层次
		private int CalcLevel( )
		{
			int result = 0;
			// Counts ancestors, so a top-level node is level 0 and its child is level 1;
			// VirtualRoot is not counted because top-level nodes have a null parent.
			for (BaseTreeNode parent = Parent; parent != null; parent = parent.Parent)
			{
				result++;
			}
			return result;
		}
		//更改节点的层次
		public int Level
		{
			get 
			{
				return CalcLevel();
			}
			set 
			{
				int count = CalcLevel();
				// Moves one level per step and stops early when DownLevel finds no previous
				// sibling or UpLevel finds no parent, so the level reached can fall short of the
				// value set.
				if (value > count)
					while (value > count && DownLevel())
					{
					    count = Level;
					}
				else if (value < count)
					while (value < count && UpLevel())
					{
						count = Level;
					}
			 
			}
		}
		//取出上一个相邻节点,如同数学上的下标，求出n-1的值
		public BaseTreeNode PrevSibling 
		{
			get
			{
				// FindChild returns null for index -1, so the first child has no previous sibling;
				// NextSibling gives null for the last child in the same way.
				return SafeParent.FindChild(MinorIndex - 1);//MinorIndex是取出结点的同级索引
			}
		}
		//取出下一个相邻节点
		public BaseTreeNode NextSibling
		{
			get
			{
				return SafeParent.FindChild(MinorIndex + 1);
			}
		}

		//返回某一个索引节点的子节点 类型：BaseTreeNode
		public BaseTreeNode ChildNodes(int index)
		{
			// There is no range check, so an index outside the list, or a node with no child list
			// yet, throws.
			return (BaseTreeNode)FChildNodes[index];
		}
		//返回某一个索引的子节点
		public virtual BaseTreeNode GetChildNode(int AIndex)
		{
			return (BaseTreeNode)FChildNodes[AIndex];
		}
        //连接节点,在索引AIndex处插入子节点(创建索引为AIndex的节点)
        //AIndex表示的是在此结点下的子结点的索引
		protected void InsertChild(int AIndex,BaseTreeNode ANode)
		{
			if(FChildNodes == null)
				FChildNodes = new ArrayList();
			// -1 appends and any other index goes to ArrayList.Insert, which accepts 0 to Count;
			// afterwards only the child's parent link is set, and the child is not removed from
			// any list it was in before.
			if(AIndex == -1)
				FChildNodes.Add(ANode);
			else
				FChildNodes.Insert(AIndex,ANode);
			//使此节点成为插入节点的父节点
			ANode.FParent = this;
		}

		//添加子节点(放在结尾)
		public BaseTreeNode AddChild()
		{
			//创建节点
			BaseTreeNode result = FOwner.CreateNode();
            //连接节点
			InsertChild(-1,result);
			return result;
		}
        //在索引AIndex处添加一个子节点,如果 AIndex = -1, 则添加到结尾.
		public BaseTreeNode AddChild(int AIndex)
		{
			// The owner creates the node, so the concrete type of the children follows the owning
			// tree.
			BaseTreeNode result = FOwner.CreateNode();
			InsertChild(AIndex,result);
			return result;
		}

		//查找节点的索引
		public int IndexOf(BaseTreeNode ANode)
		{
			if(FChildNodes != null)
				return FChildNodes.IndexOf(ANode);
			else
				return -1;
		}

		//如果子节点列表不存在就建立一个列表
		protected ArrayList SafeChildList
		{
			get
			{
			   if(FChildNodes == null)
				   FChildNodes = new ArrayList();
			   return FChildNodes;
			}
		}
		//将当前节点下移到同级上一个节点的子节点中,然后将本结点从原节点列表中移除
		public virtual bool DownLevel( )
		{
			BaseTreeNode _PrevSibling = PrevSibling;
			if (_PrevSibling != null)
			{
				// PrevSibling is read before the removal because removing this node shifts the
				// sibling indexes; the node ends up as the last child of that sibling.
				SafeParent.FChildNodes.Remove(this);
				FParent = _PrevSibling;
				_PrevSibling.SafeChildList.Add(this);
				return true;
			}
			else
				return false;
		}
		//将节点上移一级
		public virtual bool UpLevel()
		{
			if (FParent != null)
			{
                //确保结点不是根结点
				int i = MinorIndex + 1;
				while (i < FParent.ChildCount)
				{
					BaseTreeNode node = (BaseTreeNode)FParent.SafeChildList[i];
					SafeChildList.Add(node);
					node.FParent = this;
					FParent.SafeChildList.RemoveAt(i);
				}
				FParent.SafeChildList.Remove(this);
				// FParent still points to the old parent here, so the insert lands just after it;
				// the parent link changes only afterwards and becomes null when the old parent was
				// top-level.
				FParent.SafeParent.SafeChildList.Insert(FParent.MinorIndex + 1, this);
				FParent = FParent.FParent;
				return true;
			}
			else
				return false;
		}
		//某节点上移(即与同级上一个节点交换位置)
		public virtual bool MoveUp()
		{
			int i = MinorIndex;
			bool o = false;
			if (i > 0)        //=0就是在同级最上面，不需要上滚动
			{
				// Reversing two items swaps this node with the one before it, e.g. [A, B, C] with
				// B at index 1 becomes [B, A, C].
				SafeParent.SafeChildList.Reverse(i-1,2);
				o = true;
			}
			return o;
		}
		//某节点下移
		public virtual bool MoveDown()
		{
			int i = MinorIndex;
			bool o = false;
			// A node that is already last among its siblings returns false and nothing changes.
			if (i < SafeParent.SafeChildList.Count - 1)
			{
				SafeParent.SafeChildList.Reverse(i,2);
				o = true;
			}
			return o;
		}

        //移除子节点
        public virtual void RemoveChild(BaseTreeNode AChildNode)
        {
            if (FChildNodes != null)
                FChildNodes.Remove(AChildNode);
        }
        //移除指定索引子节点
        public virtual void RemoveChildAt(int AIndex)
        {
            if(FChildNodes!=null)
                FChildNodes.RemoveAt(AIndex);
        }


		//查找子节点
		public BaseTreeNode FindChild(int AIndex)
		{
			if(FChildNodes != null && AIndex >=0 && AIndex < FChildNodes.Count)
				return (BaseTreeNode)FChildNodes[AIndex];
			return null;
		}


		#region 事务过程
		//写入错误日志
		protected void ErrorTransact(string AErrorMsg)
		{
			e.WriteErrorLog(AErrorMsg);
			e.ShowErrorMessage(AErrorMsg);
		}
		//错误提示
		protected void ErrorTransact(quaveTia.Common.IErrorMsg AErrorObj)
		{
			// Logging and display happen only when the object holds errors, but the object is
			// cleared in every case.
			if (AErrorObj.Count > 0)
			{
				e.WriteErrorLog(ref AErrorObj);
				e.ShowErrorMessage(e.GetErrorInfo(AErrorObj));
			}
			e.ClearAllError(ref AErrorObj);
		}
		#endregion
	}
}
