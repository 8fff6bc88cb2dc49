/*
 * Keeps a tree of material colour sort nodes in step with the records kept by a
 * CMaterialColorSortManager. Load fetches a parent's children from the manager the first time they
 * are needed and builds nodes for them. The Add and Remove methods change the stored records and
 * the tree together, and they back out or skip the tree change when the manager call fails. The
 * CreateItem override makes every node a CMaterialSortNode bound to the same manager, which is
 * what lets the casts after base.Add succeed. One error object is kept for the instance and is
 * passed by ref to every manager call.
 */
using System;
using System.Collections.Generic;
using quaveTia.Common;
using Albelia.PartPlatform.Client;
using Albelia.PartPlatform.Common.PartModel;
using System.Runtime.InteropServices;

namespace Albelia.PartPlatform.Client
{/// <summary>
    /// 物料颜色分类类
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [Serializable]
    public class CMaterialColorSort : BaseTree, IMaterialColorSort
    {
        #region Members
        /// <summary>
        /// Set once in the constructor. It is used for every load, add, remove and colour lookup,
        /// and it is also handed to each node that CreateItem creates.
        /// </summary>
        CMaterialColorSortManager m_MaterialColorSortManager = null;
        IErrorMsg m_ErrorObj = new CErrorMsg();
        ErrorManagerHelper m_ErrorManager = new ErrorManagerHelper(false);
        #endregion
        public CMaterialColorSort(CMaterialColorSortManager p_MaterialColorSortManager)
        {
            m_MaterialColorSortManager = p_MaterialColorSortManager;
        }
        #region IMaterialColorSort Members
        /// <summary>
        /// 加载
        /// </summary>
        /// <param name="AParentNode"></param>
        /// <returns></returns>
        public bool Load(IMaterialSortNode AParentNode)
        {
            bool lResult = false;
            bool lIsLoad = false;
            string lParentCode = string.Empty;
            // A real parent reports its own IsLoad flag. For the top level (null parent), the tree
            // counts as loaded as soon as the virtual root has any child.
            if (AParentNode != null)
            {
                lIsLoad = ((CMaterialSortNode)AParentNode).IsLoad;
                lParentCode = AParentNode.Code;   
            }
            else
            {
                if (this.VirtualRoot.ChildCount != 0)
                {
                    lIsLoad = true;
                }
                else
                {
                    lIsLoad = false;
                }
            }
            try
            {
                // Children are fetched only when they are not yet loaded. The top level is queried
                // with an empty parent code.
                if (!lIsLoad)
                {
                    CMaterialColorSortItem[] lMaterialColorSortItems = (CMaterialColorSortItem[])m_MaterialColorSortManager.GetList(lParentCode,ref m_ErrorObj);
                    if (m_ErrorObj.IsOK)
                    {
                        if (lMaterialColorSortItems != null)
                        {
                            for (int i = 0; i < lMaterialColorSortItems.Length; i++)
                            {
                                // Each fetched item becomes a new child, added with index -1, and
                                // the node copies its code and caption from the stored item.
                                CMaterialSortNode lNode = (CMaterialSortNode)base.Add((CMaterialSortNode)AParentNode, -1);
                                lNode.MaterialColorSortItem = lMaterialColorSortItems[i];
                                lNode.Code = lMaterialColorSortItems[i].Code;
                                lNode.Caption = lMaterialColorSortItems[i].Caption;
                            }
                            lResult = true;
                        }
                        else
                        {
                            // A null array with no error still returns false. In that case nothing
                            // is reported through ErrorTransact.
                            lResult = false;
                        }
                    }
                    else
                    {
                        lResult = false;
                        m_ErrorManager.SetDynamicErrorMsgEntity("Error_Load", "MaterialColorSort Load fail!", null, ref m_ErrorObj);
                        this.ErrorTransact(m_ErrorObj);
                    }
                }
                else
                {
                    lResult = true;
                }
            }
            catch (Exception ex)
            {
                lResult = false;
                m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", ex.Message, ex, ref m_ErrorObj);
                this.ErrorTransact(m_ErrorObj);

            }
            return lResult;
        }
        #endregion

        /// <summary>
        /// 创建节点
        /// </summary>
        /// <returns></returns>
        protected override BaseTreeNode CreateItem()
        {
            // Overriding the base factory means BaseTree.Add returns CMaterialSortNode instances.
            // Both Add overloads and Load cast its result to that type.
            CMaterialSortNode lNode = new CMaterialSortNode(m_MaterialColorSortManager, this);
            return (BaseTreeNode)lNode;
        }

        #region IMaterialColorSort Members


        public IMaterialSortNode Add(string ACode, string ACaption, IMaterialSortNode AParent)
        {
            CMaterialSortNode lNode = null;
            CMaterialColorSortItem lMaterialColorSortItem = new CMaterialColorSortItem();            
            // The node is placed in the tree before the record is stored. This lets the node's
            // MinorIndex be copied into the record, so the stored order matches the node's
            // position.
            lNode = (CMaterialSortNode)base.Add((CMaterialSortNode)AParent, -1);
            lNode.MaterialColorSortItem = lMaterialColorSortItem;
            lNode.Code = ACode;
            lNode.Caption = ACaption;
            lMaterialColorSortItem.MinorIndex = lNode.MinorIndex;
            if (AParent == null)
            {
                lMaterialColorSortItem.ParentSortID = string.Empty;
            }
            else
            {
                lMaterialColorSortItem.ParentSortID = AParent.ID;
            }
            // If storing fails, the node just added is taken out again and null is returned. This
            // overload does not pass the error to ErrorTransact.
            if (!m_MaterialColorSortManager.Add(lMaterialColorSortItem, ref m_ErrorObj))
            {
                base.Remove(lNode);
                lNode = null;
            }
            return lNode;
        }

        public IMaterialSortNode Add(IMaterialSortNode AParent, int AIndex)
        {
            CMaterialSortNode lNode = null;
            CMaterialColorSortItem lMaterialColorSortItem = new CMaterialColorSortItem();
            if (AParent == null)
            {
                lMaterialColorSortItem.ParentSortID = string.Empty;
            }
            else
            {
                lMaterialColorSortItem.ParentSortID = AParent.ID;
            }
            // Here the record is stored first and a node is created only on success. Code and
            // Caption are read from the item after the manager's Add, so the node shows whatever
            // values the item holds at that point. On failure the error is reported and null is
            // returned.
            if (m_MaterialColorSortManager.Add(lMaterialColorSortItem, ref m_ErrorObj))
            {
                lNode = (CMaterialSortNode)base.Add((CMaterialSortNode)AParent, AIndex);
                lNode.Code = lMaterialColorSortItem.Code;
                lNode.Caption = lMaterialColorSortItem.Caption;
                lNode.MaterialColorSortItem = lMaterialColorSortItem;

            }
            else 
            {
                this.ErrorTransact(m_ErrorObj);
            }
            return lNode;
        }


        public bool SaveNode(IPartDefineSortNode ANode)
        {
            return ANode.SaveNode();
        }

        public bool Remove(IMaterialSortNode ANode)
        {
            bool lResult = false;
            // The tree node is removed only after the manager has removed the record, so a failed
            // removal leaves the tree unchanged.
            if (m_MaterialColorSortManager.Remove((CMaterialSortNode)ANode,ref m_ErrorObj))
            { 
                base.Remove((CMaterialSortNode)ANode);
                lResult = true;
            }
            return lResult;
        }

        public CMaterialColor GetMaterialColor(string ACode,ref IErrorMsg p_ErrorObj)
        {
            return (CMaterialColor)m_MaterialColorSortManager.GetMaterialColor(ACode,ref p_ErrorObj);
        }
        #endregion

        public IMaterialSortNode RootItems(int index)
        {
            // The index counts top-level nodes only, that is, the children of the virtual root.
            return (CMaterialSortNode)this.VirtualRoot.ChildNodes(index);
        }


        public int RootCount
        {
            get
            {
                return this.VirtualRoot.ChildCount;
            }
        }
    }
}
