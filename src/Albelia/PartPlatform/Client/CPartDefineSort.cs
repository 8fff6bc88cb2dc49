/*
 * Keeps a client-side tree of sort nodes, loading each level lazily from the sort manager and
 * mirroring node additions and removals to it. CreateItem overrides the base tree's item factory
 * and appends every node it builds to FList, so Count and the indexer span nodes of all levels,
 * while RootCount and RootItems look only at the virtual root's children. Load fills a level once:
 * a parent's IsLoad flag, or for the root level a nonzero child count, makes it skip the fetch.
 * The shared m_ErrorObj is passed by ref into each manager call, and failures are reported through
 * ErrorTransact rather than by return value.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using quaveTia.Common;
using quaveTia.Common.Interfaces;
using Albelia.PartPlatform.Common.PartModel;

namespace Albelia.PartPlatform.Client
{
    [Serializable]
    [ClassInterface(ClassInterfaceType.None)]
    public class CPartDefineSort : BaseTree, IPartDefineSort
    {
        /// <summary>
        /// Flat list of every node built by CreateItem, at any depth; Remove takes a node out of it
        /// again.
        /// </summary>
        ArrayList FList = new ArrayList();
        /// <summary>
        /// All persistence goes through this manager, which is also handed to every node that
        /// CreateItem builds.
        /// </summary>
        private CPartDefineSortManager m_PartDefineSortManager;

        private IErrorMsg           m_ErrorObj     = new CErrorMsg();
        private ErrorManagerHelper 
                                    m_ErrorManager = new ErrorManagerHelper(false);

        public CPartDefineSort(CPartDefineSortManager p_PartDefineSortManager)
        {
            m_PartDefineSortManager = p_PartDefineSortManager;
        }

        #region 自动化附加方法
        /// <summary>
        /// Counts all nodes in FList, not only the roots; RootCount gives the top level.
        /// </summary>
        public int Count
        {
            get
            {
                return FList.Count;
            }
        }


        public CPartDefineSortNode this[int AIndex]
        {
            get
            {
                return (CPartDefineSortNode)FList[AIndex];
            }
        }

        /// <summary>
        /// A null parent means the root level, fetched with an empty parent ID. Every path returns
        /// true, including a failed fetch or an exception, so a caller learns of failures only
        /// through ErrorTransact.
        /// </summary>
        public bool Load(IPartDefineSortNode AParentNode)
        {
            bool lResult = true;
            bool lSubIsLoad = false; ;
            string lParentID = string.Empty;
            if (AParentNode != null)
            {
                lSubIsLoad = ((CPartDefineSortNode)(AParentNode)).IsLoad;
                lParentID = AParentNode.ID;
            }
            else
            {
                // The root level has no IsLoad flag, so any existing root child marks it as
                // loaded.
                if (VirtualRoot.ChildCount != 0)
                {
                    lSubIsLoad = true;
                }
                else
                {
                    lSubIsLoad = false;
                }
            }
            try
            {
                if (!lSubIsLoad)
                {
                    // Fetches the children of lParentID, which is the empty string for the root
                    // level.
                    CPartDefineSortItem[] lItems = (CPartDefineSortItem[])m_PartDefineSortManager.GetList(lParentID, ref m_ErrorObj);
                    if (m_ErrorObj.IsOK)
                    {
                        if (lItems != null)
                        {
                            for (int i = 0; i < lItems.Length; i++)
                            {
                                // Each fetched item gets a new node appended under the parent,
                                // with the item attached and its code and caption copied onto the
                                // node.
                                CPartDefineSortNode lNode = (CPartDefineSortNode)base.Add((CPartDefineSortNode)AParentNode, -1);
                                lNode.PartDefineSortItem = lItems[i];
                                lNode.Code = lItems[i].Code;
                                lNode.Caption = lItems[i].Caption;
                            }
                            // Set only when the fetched list is non-null, so a null list leaves
                            // the parent to be fetched again on the next Load.
                            if (AParentNode != null)
                            {
                                ((CPartDefineSortNode)(AParentNode)).IsLoad = true;
                            }
                            lResult = true;
                        }
                    }
                    else
                    {
                        lResult = true;
                        m_ErrorManager.SetDynamicErrorMsgEntity("Error_Load", "Load fail!", null ,ref m_ErrorObj );
                        ErrorTransact(m_ErrorObj);
                    }

                }
                else
                {
                    lResult = true;
                }
            }
            catch (Exception ex)
            {
                lResult = true;
                m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException",ex.Message ,ex, ref m_ErrorObj );
                ErrorTransact(m_ErrorObj);
            }
            return lResult;
        }


        /// <summary>
        /// Builds the node first so the item can take the node's MinorIndex, then asks the manager
        /// to store the item; if storing fails the node is taken out of the tree again and null is
        /// returned.
        /// </summary>
        public IPartDefineSortNode Add(string ACode ,string ACaption, IPartDefineSortNode AParent)
        {
            CPartDefineSortNode lNode = null;
            CPartDefineSortItem lItem = new CPartDefineSortItem();

            lNode = (CPartDefineSortNode)base.Add((CPartDefineSortNode)AParent, -1);
            lNode.PartDefineSortItem = lItem;
            lNode.Code = ACode;
            lNode.Caption = ACaption;
            lItem.MinorIndex = lNode.MinorIndex;
            if (AParent == null)
            {
                // Root-level items store an empty ParentID, the same value Load uses to fetch the
                // root level.
                lItem.ParentID = string.Empty;
            }
            else
            {
                lItem.ParentID = AParent.ID;
            }
            if (!m_PartDefineSortManager.Add(lItem, ref m_ErrorObj))
            {
                base.Remove(lNode);
                lNode = null;
            }
            return lNode;
        }

        /// <summary>
        /// Works in the opposite order to the other Add: the item is stored first and a node is
        /// created only on success, so a failure leaves the tree unchanged and returns null.
        /// AParent must be non-null because its ID is read at once, and the new item carries no
        /// code, caption or MinorIndex.
        /// </summary>
        public IPartDefineSortNode Add(IPartDefineSortNode AParent, int index)
        {
            CPartDefineSortNode lNode = null;
            CPartDefineSortItem lItem = new CPartDefineSortItem();
            lItem.ParentID = AParent.ID;
            if (m_PartDefineSortManager.Add(lItem, ref m_ErrorObj))
            {
                lNode = (CPartDefineSortNode)base.Add((CPartDefineSortNode)AParent ,index);
                lNode.PartDefineSortItem = lItem;
            }
            return lNode;
        }

        public bool SaveNode(IPartDefineSortNode ANode)
        {
            return ANode.SaveNode();
        }

        /// <summary>
        /// The manager removes the node first; only when that succeeds is it dropped from FList and
        /// from the base tree.
        /// </summary>
        public bool Remove(IPartDefineSortNode ANode)
        {
            bool lResult = false;
            if (m_PartDefineSortManager.Remove((CPartDefineSortNode)ANode, ref m_ErrorObj))
            {
                FList.Remove(ANode);
                base.Remove((CPartDefineSortNode)ANode);
                lResult = true;
            }
            return lResult;
        }
        #endregion
        protected override BaseTreeNode CreateItem()
        {
            CPartDefineSortNode lItem = new CPartDefineSortNode(m_PartDefineSortManager , (BaseTree)this);
            FList.Add(lItem);
            return lItem;
        }

        #region otherTreeMethod
        /// <summary>
        /// Returns the index-th top-level node, a child of the virtual root.
        /// </summary>
        public IPartDefineSortNode RootItems(int index)
        {
            return (CPartDefineSortNode)VirtualRoot.ChildNodes(index);
        }

        public int RootCount
        {
            get
            {
                return VirtualRoot.ChildCount;
            }
        }

        /// <summary>
        /// Moves a part define between two sorts: the manager updates it with the old and new sort
        /// IDs, and only on success is it moved between the two nodes' cached lists, without
        /// refetching either.
        /// </summary>
        public bool UpdatePartDefineSort(IPartDefine APartDefine ,IPartDefineSortNode AOldNode , IPartDefineSortNode ANewSortNode)
        {
            bool lResult = m_PartDefineSortManager.UpdatePartDefineSort(APartDefine, AOldNode.ID, ANewSortNode.ID);
            if (lResult)
            {
                ((CPartDefineSortNode)AOldNode).DeletePartDefineFormCatch(APartDefine);
                ((CPartDefineSortNode)ANewSortNode).InsertPartDefine((CPartDefine)APartDefine);
            }
            return lResult;
        }
        #endregion

    }

}
