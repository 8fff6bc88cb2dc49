/*
 * A tree node that pairs a base tree node with a sort item and keeps the two in step with the
 * server through the sort manager. Additions and removals call the manager first and change the
 * local tree or the part define cache only on success, while moves work the other way round,
 * moving the node in the base tree first and then saving its new position. Children and part
 * defines load lazily: a node that already has children, or cached part defines, counts as loaded
 * and skips the fetch. Most members dereference the sort item, so it must be assigned right after
 * the node is built, as the sort tree and LoadChildren do.
 */
using System;
using System.Runtime.InteropServices;
using quaveTia.Common;
using quaveTia.Common.Interfaces;
using Albelia.PartPlatform.Common.PartModel;


namespace Albelia.PartPlatform.Client
{
    [Serializable]
    [ClassInterface(ClassInterfaceType.None)]
    public class CPartDefineSortNode : BaseTreeNode, IPartDefineSortNode
    {
        /// <summary>
        /// Set through PartDefineSortItem after construction; until then Code, ID and
        /// PartDefineCount return empty values, while the other members that use it throw.
        /// </summary>
        private CPartDefineSortItem m_PartDefineSortItem;
        private CPartDefineSortManager m_PartDefineSortManager;

        /// <summary>
        /// Written by LoadChildren and, through IsLoad, by the sort tree's Load, so both use the
        /// same flag.
        /// </summary>
        private bool m_IsLoad;
        private bool m_IsLoadPartDefine;

        public bool IsLoad
        {
            get { return m_IsLoad; }
            set { m_IsLoad = value; }
        }


        /// <summary>
        /// Reads the item with no null check, unlike Code and ID.
        /// </summary>
        public bool HasChildren
        {
            get
            {
                return m_PartDefineSortItem.HasChildren;
            }
        }



        private IErrorMsg   m_ErrorObj     = new CErrorMsg();
        private ErrorManagerHelper
                            m_ErrorManager = new ErrorManagerHelper(false);

        public CPartDefineSortNode(CPartDefineSortManager p_SortManager ,BaseTree AOwner)
            : base(AOwner)
        {
            m_PartDefineSortManager = p_SortManager;
        }

        #region IPartDefineSortNode length
        public int PartDefineCount
        {
            get
            {
                if (this.m_PartDefineSortItem != null)
                {
                    return this.m_PartDefineSortItem.Count;
                }
                return 0;
            }
        }

        public string Code
        {
            get
            {
                if (this.m_PartDefineSortItem != null)
                {
                    return this.m_PartDefineSortItem.Code;
                }
                return string.Empty;
            }
            // Goes through PartDefineSortItem with no null check, so unlike the getter it needs an
            // item.
            set
            {
                PartDefineSortItem.Code = value;
            }
        }

        public string ID
        {
            get
            {
                if (this.m_PartDefineSortItem != null)
                {
                    return m_PartDefineSortItem.ID;
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Setting the caption updates both the base node and the item; SetCaption changes only the
        /// base node, for items that already carry the caption.
        /// </summary>
        public override string Caption
        {
            get
            {
                return base.Caption;
            }
            set
            {
                base.Caption = value;
                PartDefineSortItem.Caption = value;
            }
        }

        internal void SetCaption(string p_Caption)
        {
            base.Caption = p_Caption;
        }

        #endregion

        #region 附加功能
        public CPartDefineSortItem PartDefineSortItem
        {
            get
            {
                return this.m_PartDefineSortItem;
            }
            set
            {
                this.m_PartDefineSortItem = value;
            }
        }
        #endregion

        #region automation method
        public IPartDefineSortNode Children(int index)
        {
            return (CPartDefineSortNode)this.ChildNodes(index);
        }
        /// <summary>
        /// The manager removes the child first and the base tree drops it only on success; the
        /// error object is reported either way.
        /// </summary>
        public bool RemoveChild(IPartDefineSortNode ANode)
        {
            bool lResult = false;
            lResult = m_PartDefineSortManager.Remove((CPartDefineSortNode)ANode, ref m_ErrorObj);
            if (lResult)
            {
                base.RemoveChild((CPartDefineSortNode)ANode);
            }
            ErrorTransact(m_ErrorObj);
            return lResult;
        }
        /// <summary>
        /// Any existing child, whether fetched or added locally, makes the node count as loaded and
        /// skips the fetch. Every path returns true, including a failed fetch and an exception,
        /// which are reported through ErrorTransact instead.
        /// </summary>
        public bool LoadChildren()
        {
            bool lResult = false;;
            if (this.ChildCount != 0)
            {
                m_IsLoad = true;
            }
            else
            {
                m_IsLoad = false;
            }
            if (!this.m_IsLoad)
            {
                try
                {
                    // Fetches the children of this node by its own ID.
                    CPartDefineSortItem[] lItems = (CPartDefineSortItem[])m_PartDefineSortManager.GetList(ID, ref m_ErrorObj);
                    if (m_ErrorObj.IsOK)
                    {
                        if (lItems != null)
                        {
                            for (int i = 0; i < lItems.Length; i++)
                            {
                                // New children are appended at index -1 and get their caption
                                // through SetCaption, so the item, which already holds that
                                // caption, is not written again.
                                CPartDefineSortNode lNode = (CPartDefineSortNode)this.AddChild(-1);
                                lNode.PartDefineSortItem = lItems[i];
                                lNode.SetCaption(lItems[i].Caption);
                            }
                        }
                        // Unlike the sort tree's Load, a null list here still marks the node as
                        // loaded.
                        lResult = true;
                        m_IsLoad = true;
                    }
                    else
                    {
                        m_ErrorManager.SetDynamicErrorMsgEntity("Error_LoadNode", "Node load fail!", null ,ref m_ErrorObj );
                        ErrorTransact(m_ErrorObj );
                        lResult = true;
                    }
                }
                catch (Exception ex)
                {
                    lResult = true;
                    m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException",ex.Message ,ex, ref m_ErrorObj );
                    ErrorTransact(m_ErrorObj );

                }
            }
            else
            {
                lResult = true;
            }
            return lResult;
        }

        /// <summary>
        /// Same lazy pattern for the part define cache: a nonzero PartDefineCount skips the fetch.
        /// After a fetch the flag is set even if the list was null or the call failed, and the
        /// method returns true on every path.
        /// </summary>
        public bool LoadPartDefine()
        {
            bool lResult = true;

            if (this.PartDefineCount != 0)
            {
                m_IsLoadPartDefine = true;
            }
            else
            {
                m_IsLoadPartDefine = false;
            }
            IPartDefine[] lPartDefines = null;
            if (!this.m_IsLoadPartDefine)
            {
                lPartDefines = m_PartDefineSortManager.GetPartDefineList(ID, ref m_ErrorObj);
                if (lPartDefines != null)
                {
                    for (int i = 0; i < lPartDefines.Length; i++)
                    {
                        m_PartDefineSortItem.AddPartDefine(lPartDefines[i]);
                    }
                }
                lResult = true;
                m_IsLoadPartDefine = true;
                ErrorTransact(m_ErrorObj);
            }
            return lResult;
        }

        /// <summary>
        /// The item is stored first and a node is inserted at AIndex only on success; otherwise
        /// null is returned. The second Save writes the item again with the MinorIndex the node got
        /// on insertion.
        /// </summary>
        public IPartDefineSortNode AddChild(string ACode, string ACaption, int AIndex)
        {
            CPartDefineSortNode lNode = null;
            CPartDefineSortItem lItem = new CPartDefineSortItem();
            lItem.Caption = ACaption;
            lItem.Code = ACode;
            lItem.ParentID = ID;

            if (m_PartDefineSortManager.Add(lItem, ref m_ErrorObj))
            {
                lNode = (CPartDefineSortNode)this.AddChild(AIndex);
                // Assigns the item field directly; the Code and Caption setters below then write
                // the same values through to it.
                lNode.m_PartDefineSortItem = lItem;
                lItem.MinorIndex = lNode.MinorIndex;
                lNode.Code = ACode;
                lNode.Caption = ACaption;
                m_PartDefineSortManager.Save(lItem, ref m_ErrorObj);
            }
            ErrorTransact(m_ErrorObj);
            return lNode;
        }

        /// <summary>
        /// Stores the current item, so edits made through Code or Caption reach the server only by
        /// calling this.
        /// </summary>
        public bool SaveNode()
        {
            bool lResult = m_PartDefineSortManager.Save(this.PartDefineSortItem, ref m_ErrorObj);
            ErrorTransact(m_ErrorObj);
            return lResult;
        }

        public IPartDefine PartDefines(int AIndex)
        {
            return m_PartDefineSortItem[AIndex];
        }


        /// <summary>
        /// The manager files the part define under this sort first; the local cache gains it only
        /// on success.
        /// </summary>
        public bool AddPartDefine(IPartDefine APartDefine)
        {
            bool lResult = false; ;
            if (m_PartDefineSortManager.AddPartDefine(ID, (CPartDefine)APartDefine, ref m_ErrorObj))
            {
                this.m_PartDefineSortItem.AddPartDefine((CPartDefine)APartDefine);
                lResult = true;
            }
            else
            {
                lResult = false;
            }
            ErrorTransact(m_ErrorObj);
            return lResult;
        }

        /// <summary>
        /// Changes the cache only; the sort tree calls it after the manager has already written the
        /// move.
        /// </summary>
        internal void InsertPartDefine(CPartDefine APartDefine)
        {
            m_PartDefineSortItem.AddPartDefine(APartDefine);
        }


        /// <summary>
        /// Sends the part define to the manager without touching the cache.
        /// </summary>
        public bool SavePartDefine(IPartDefine APartDefine)
        {
            bool lResult =
                m_PartDefineSortManager.UpdatePartDefine((CPartDefine)APartDefine, ref m_ErrorObj);
            ErrorTransact(m_ErrorObj);
            return lResult;
        }

        /// <summary>
        /// The manager removes it first and the cache drops it only on success.
        /// </summary>
        public bool RemovePartDefine(IPartDefine APartDefine)
        {
            bool lResult = false;
            lResult = m_PartDefineSortManager.RemovePartDefine((CPartDefine)APartDefine, ref m_ErrorObj);
            if (lResult)
            {
                m_PartDefineSortItem.RemovePartDefine((CPartDefine)APartDefine );
            }
            ErrorTransact(m_ErrorObj );
            return lResult;
        }

        /// <summary>
        /// Cache-only counterpart of RemovePartDefine, used by the sort tree when a part define
        /// moves to another sort.
        /// </summary>
        internal void DeletePartDefineFormCatch(IPartDefine APartDefine)
        {
            m_PartDefineSortItem.RemovePartDefine((CPartDefine)APartDefine);
        }


        /// <summary>
        /// Adapts the item's out IPartDefine to an out CPartDefine; the item's search already
        /// yields a CPartDefine, so a match comes back typed.
        /// </summary>
        public bool FindPartDefine(string id, out CPartDefine define)
        {
            bool lResult = false;
            define = null;
            IPartDefine lDef = define;
            lResult =  this.m_PartDefineSortItem.FindPartDefine(id, out lDef);
            define = lDef as CPartDefine;
            return lResult;
        }
        #endregion

        #region upDown
        /// <summary>
        /// After the base move, this node and the sibling it swapped with both save their new
        /// MinorIndex. Example: with A then B, A.MoveDown leaves B then A, so A saves its index and
        /// B, now A's previous sibling, saves its own. The sibling is saved only if this node's
        /// save succeeded.
        /// </summary>
        public override bool MoveDown()
        {
            bool lResult = false;
            lResult = base.MoveDown();
            if (lResult )
            {
                this.m_PartDefineSortItem.MinorIndex = MinorIndex;
                lResult = this.m_PartDefineSortManager.Save(m_PartDefineSortItem, ref m_ErrorObj);
                // the sibling it changed places with keeps its new place too
                CPartDefineSortNode lSibling = (CPartDefineSortNode)PrevSibling;
                lSibling.PartDefineSortItem.MinorIndex = lSibling.MinorIndex;
                lResult = lResult && this.m_PartDefineSortManager.Save(lSibling.PartDefineSortItem, ref m_ErrorObj);
            }
            ErrorTransact(m_ErrorObj );
            return lResult;
        }

        /// <summary>
        /// Mirror of MoveDown: after moving up, the swapped sibling is now the next one, and it is
        /// saved only if this node's save succeeded.
        /// </summary>
        public override bool MoveUp()
        {
            bool lResult = false;
            lResult = base.MoveUp();
            if (lResult)
            {
                this.m_PartDefineSortItem.MinorIndex = MinorIndex;
                lResult = this.m_PartDefineSortManager.Save(m_PartDefineSortItem, ref m_ErrorObj);
                // the sibling it changed places with keeps its new place too
                CPartDefineSortNode lSibling = (CPartDefineSortNode)NextSibling;
                lSibling.PartDefineSortItem.MinorIndex = lSibling.MinorIndex;
                lResult = lResult && this.m_PartDefineSortManager.Save(lSibling.PartDefineSortItem, ref m_ErrorObj);
            }
            ErrorTransact(m_ErrorObj);
            return lResult;
        }

        /// <summary>
        /// After the base tree moves the node up a level, the item takes the new parent's ID and
        /// the node's new MinorIndex and is saved; the server is not asked unless the base move
        /// succeeded.
        /// </summary>
        public override bool UpLevel()
        {
            bool lResult = false;
            lResult = base.UpLevel();
            if (lResult)
            {
                this.m_PartDefineSortItem.ParentID = ((CPartDefineSortNode)this.Parent).ID; 
                this.m_PartDefineSortItem.MinorIndex = MinorIndex;
                lResult = this.m_PartDefineSortManager.Save(m_PartDefineSortItem, ref m_ErrorObj);
            }
            ErrorTransact(m_ErrorObj);
            return lResult;
        }

        /// <summary>
        /// Same as UpLevel for a move one level down: new parent ID and index are written to the
        /// item and saved.
        /// </summary>
        public override bool DownLevel()
        {
            bool lResult = base.DownLevel();
            if (lResult)
            {
                this.m_PartDefineSortItem.ParentID = ((CPartDefineSortNode)this.Parent).ID;
                this.m_PartDefineSortItem.MinorIndex = MinorIndex;
                lResult = this.m_PartDefineSortManager.Save(m_PartDefineSortItem, ref m_ErrorObj);
            }
            ErrorTransact(m_ErrorObj);
            return lResult;
        }
        #endregion

        /// <summary>
        /// The manager builds the part define; it is not filed under this node until AddPartDefine
        /// is called.
        /// </summary>
        public IPartDefine CreatePartDefine()
        {
            return this.m_PartDefineSortManager.CreatePartDefine();
        }

    }
}
