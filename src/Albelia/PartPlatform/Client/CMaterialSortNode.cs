/*
 * Binds a tree node to a CMaterialColorSortItem that carries its stored ID, caption, code, parent
 * ID, sibling index and color list. Structural changes run the base tree operation first and, when
 * it succeeds, copy the new parent ID or index into the item and save it through the shared
 * CMaterialColorSortManager. Children are fetched by this node's ID only when the node has none.
 * Colors are loaded, added, removed and saved through the same manager, and adding or removing
 * updates the item's color list only after the manager call succeeds.
 */
using System;
using System.Runtime.InteropServices;
using System.Data.SqlClient;

namespace Albelia.PartPlatform.Client
{  
	[Serializable]
	[System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
	public class CMaterialSortNode : BaseTreeNode, IMaterialSortNode
	{
		#region 字段
		private CMaterialColorSortManager m_MaterialColorSortManager;
		private bool m_IsLoad;
		#endregion

		#region 属性
        public int ColorCount
        {
            get { return FMaterialColorSortItem.ColorCount; }
        }

		//对应的：CMaterialColorSortItem
		private CMaterialColorSortItem FMaterialColorSortItem = new CMaterialColorSortItem();//将此实体的实例和节点关联起来

		public CMaterialColorSortItem MaterialColorSortItem
		{
			get{return FMaterialColorSortItem;}
			set{FMaterialColorSortItem = value;}
		}
		//节点显示的名称
		public override  string  Caption//inherit
		{
			get 
			{
				return base.Caption;
			}
			set
			{
				// Keeps the node caption and the item caption equal.
				base.Caption = value;
			    FMaterialColorSortItem.Caption = value;
			}
		}

		//取得节点ID
		public string ID
		{
			get
			{
				// An item set to null gives an empty ID.
				if(FMaterialColorSortItem!=null)
					return FMaterialColorSortItem.ID;
				else
					return String.Empty;
			}
		}
		//判断是否已经被加载
		public bool IsLoad
		{
			get
			{
				return m_IsLoad;
			}
			set
			{
				m_IsLoad = value;
			}
		}
		//判断这节点是否有子节点
		public bool HasChildren
		{
			get
			{
				return FMaterialColorSortItem.HasChildren;
			}
		}
		#endregion

	    #region 方法
		//构造函数
		public  CMaterialSortNode(CMaterialColorSortManager p_SortManager, BaseTree AOwner) : base(AOwner)
		{
			m_MaterialColorSortManager = p_SortManager;
		}
		//析构函数
		~CMaterialSortNode()
		{
			
		}
		//----------------------------双击加载数据---------------------------------
		//加载当前节点的所有子结点：
		public  bool LoadChildren()
		{
			bool result = false;
            // Whether children are loaded is judged from the current child count, not from a
            // stored flag; e.g. after AddChild(string, string) gives an unloaded node one child,
            // LoadChildren fetches nothing.
            if (base.ChildCount == 0)
            {
                m_IsLoad = false;
            }
            else
            {
                m_IsLoad = true;
            }
			//先加载子结点
			if (!m_IsLoad)
			{

					try
					{
						CMaterialColorSortItem[] listitem;
						listitem = (CMaterialColorSortItem[])m_MaterialColorSortManager.GetList(ID,ref d); 
						if(d.IsOK)
						{
							if(listitem!=null)
							{
								for(int i=0;i<listitem.Length;i++)
								{ 
									// Each child is placed at its stored MinorIndex, and -1
									// appends. An index above the current child count makes
									// ArrayList.Insert throw, and the catch below reports it.
									CMaterialSortNode NewChild = (CMaterialSortNode)AddChild(listitem[i].MinorIndex);
									NewChild.MaterialColorSortItem = listitem[i];
									// Caption is set after the item so that the setter also writes
									// it into the new child's item.
									NewChild.Caption = listitem[i].Caption;
								}
							}
							// m_IsLoad is not set here; the next call recomputes it from
							// ChildCount.
							result = true;
						}
						else
						{
							result = false;
							e.SetDynamicErrorMsgEntity("Error_LoadNode","Node load fail!",null,ref d);
							e.ShowErrorMessage(e.GetErrorInfo(d));
							e.ClearAllError(ref d);
						}
					}
					catch(Exception e)
					{
						// The catch variable named e hides the field, so the field is reached
						// through this.e here, and result stays false.
						this.e.SetDynamicErrorMsgEntity("Error_SysException",e.Message,e,ref d);
						this.e.ShowErrorMessage(this.e.GetErrorInfo(d));
						this.e.ClearAllError(ref d);
					}
			}
			else
			{  
				result=true;
			}
			return result;
		}

        public IMaterialColor Colors(int Index)
        {
            return (CMaterialColor)this.FMaterialColorSortItem[Index];
        }
		//用该节点来增加一个节点 
		public IMaterialSortNode AddChild(string ACaption,string ACode)
		{
			CMaterialSortNode aChildNode = null;
			// The child item is stored first with this node's ID as its parent. A node is created
			// and appended only when that succeeds; otherwise null comes back.
			CMaterialColorSortItem aChildMaterialColorSortItem = new CMaterialColorSortItem();
			aChildMaterialColorSortItem.Caption = ACaption;
			aChildMaterialColorSortItem.Code = ACode;
			aChildMaterialColorSortItem.ParentSortID = ID;

			if(m_MaterialColorSortManager.Add(aChildMaterialColorSortItem,ref d))
			{
				aChildNode = (CMaterialSortNode)AddChild();
				aChildNode.MaterialColorSortItem = aChildMaterialColorSortItem;
				aChildNode.Caption = ACaption;
			}
			return aChildNode;
		}
		//保存数据
		public bool SaveNode()
		{
			bool result = false;
			if(m_MaterialColorSortManager.Save(MaterialColorSortItem,ref d))
			{
				result = true;
			}
			else
			{
				result = false;
			}
			return result;
		}
		//移除节点
		public bool RemoveChild(IMaterialSortNode ANode)
		{
			bool result =false;
            // Storage removal comes first, and the node leaves the child list only on success; the
            // argument must be a CMaterialSortNode.
            if (m_MaterialColorSortManager.Remove((CMaterialSortNode)ANode, ref d))
			{
				result = true;
				base.RemoveChild((CMaterialSortNode)ANode);
			}
			else
			{
				result=false;
			}
			return result;
		}
		//节点下移
		public override bool MoveDown()
		{
			bool result = false;
			result =  base.MoveDown();
			if(result)
			{
				// The new sibling position is written into this item and saved, and the save
				// result becomes the return value; e.g. B at index 1 moving up is saved with
				// MinorIndex 0.
				MaterialColorSortItem.MinorIndex = MinorIndex;
				result = m_MaterialColorSortManager.Save(MaterialColorSortItem,ref d);
			}
			return result;
		}
		//节点上移
		public override bool MoveUp()
		{
			bool result = false;
			result = base.MoveUp();
			if(result)
			{
				MaterialColorSortItem.MinorIndex = MinorIndex;
				result = m_MaterialColorSortManager.Save(MaterialColorSortItem,ref d);
			}
			return result;		
		}
		//节点降一级
		public override bool DownLevel()
		{
			bool result = false;
			result = base.DownLevel();
			if(result)
			{
				// After a successful DownLevel the parent is the former previous sibling and this
				// node is its last child, so the saved index is that last position.
				MaterialColorSortItem.ParentSortID = ((CMaterialSortNode)Parent).ID;
				MaterialColorSortItem.MinorIndex = MinorIndex;
				result = m_MaterialColorSortManager.Save(MaterialColorSortItem,ref d);
			}
			return result;
		}
		//节点升一级
		public override bool UpLevel()
		{
			bool result = false;
			result = base.UpLevel();
			if(result)
			{
				// After UpLevel the parent is the former grandparent, and the index is the slot
				// just after the former parent.
				MaterialColorSortItem.ParentSortID = ((CMaterialSortNode)Parent).ID;
				MaterialColorSortItem.MinorIndex = MinorIndex;
				result = m_MaterialColorSortManager.Save(MaterialColorSortItem,ref d);
			}
			return result;
		}


        #region 花样分类结点
        public CMaterialColor CreateMaterialColor()
        {
            // The new color is not added to this node's item.
            return (CMaterialColor)m_MaterialColorSortManager.CreateMaterialColor(ref d);
        }

        public bool LoadColorList()
        {
            bool result = false;
            // Colors are fetched only when the item holds none, and each one is passed to the
            // item's Load.
            if (FMaterialColorSortItem.ColorCount > 0)
            {
                return false;
            }

            CMaterialColor[] colorList = (CMaterialColor[])m_MaterialColorSortManager.GetColorList(ID, ref d);
            if ((d.IsOK) && (colorList != null))
            {
                foreach (CMaterialColor aMaterialColor in colorList)
                {
                    FMaterialColorSortItem.Load(aMaterialColor);
                }
            }
            return result;
        }

        public CMaterialColor GetMaterialColor(string AID, ref quaveTia.Common.IErrorMsg p_ErrorObj)
        {
            return (CMaterialColor)m_MaterialColorSortManager.GetMaterialColor(AID, ref p_ErrorObj);
        }

        public bool AddColor(IMaterialColor AColor)
        {
            bool result = false;

            // The color is stored under this node's ID and added to the local list only after that
            // succeeds.
            if (m_MaterialColorSortManager.AddColor(ID, (CMaterialColor)AColor, ref d))
            {
                FMaterialColorSortItem.ColorList.Add(AColor);
                result = true;
            }
            else
            {
                result = false;
            }
            return result;
        }

        public bool RemoveColor(IMaterialColor AColor)
        {
            bool result = false;
            try
            {
                // True needs both the stored removal and the color's presence in the local list;
                // exceptions are logged and shown through ErrorTransact.
                if (m_MaterialColorSortManager.RemoveColor((CMaterialColor)AColor, ref d))
                {
                    if (FMaterialColorSortItem.ColorList.Contains(AColor))
                    {
                        FMaterialColorSortItem.ColorList.Remove(AColor);
                        result = true;
                    }
                    else
                    {
                        result = false;
                    }
                }
            }
            catch (Exception ex)
            {
                result = false;
                ErrorTransact(ex.Message);
            }
            return result;

        }

        public bool SaveColor(IMaterialColor AMaterialColor)
        {
            return m_MaterialColorSortManager.SaveColor((CMaterialColor)AMaterialColor, ref d);
        }
        #endregion

        public string Code
        {
            get { return FMaterialColorSortItem.Code; }
            set { FMaterialColorSortItem.Code = value; }
        }
        #region ITreeNode 成员
        //给接口提供的方法
        public IMaterialSortNode Children(int index)
        {
            // The child at the index must be an IMaterialSortNode or the cast throws.
            return ((IMaterialSortNode)this.ChildNodes(index));
        }
        #endregion

		#endregion
	}
}
