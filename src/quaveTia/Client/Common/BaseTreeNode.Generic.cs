/*
 * A generic tree node that keeps a business entity of type TNodeItem in the WinForms Tag and
 * builds its child nodes from data. LoadChildren asks each manager in the inherited
 * m_childNodeManagerList for child entities and wraps each one in a TNode through CreateNode. When
 * asked to, it goes further down through BuildChildNode, which recursively walks each new node's
 * own managers. The AddChild overloads attach an existing node, or a new entity whose Parent.ID is
 * set to this node's ID, at a given position or at the end. CreateItem, CreateNodes and CreateNode
 * are virtual hooks, so subclasses can change how entities, arrays and nodes are made.
 */
using System.Windows.Forms;
using System;
using System.Collections.Generic;
using quaveTia.Common;
using quaveTia.Common.Data;

namespace quaveTia.Client.Common
{
    /// <summary>
    /// 用于分类树的节点业务模型类
    /// 分类树的节点，都含有一个节点数据实体的 Tag 
    /// </summary>
    public class BaseTreeNode<TNode, TNodeItem>:
        BaseTreeNode
        where TNode :  BaseTreeNode, new()
        where TNodeItem : BaseBizController, new()
    {
        /// <summary>
        /// 节点数据实体
        /// </summary>
        public TNodeItem Data
        {
            get
            {
                // Returns null when no Tag is set; a Tag of any other type makes the cast throw
                // InvalidCastException.
                if (base.Tag != null)
                {
                    return (TNodeItem)base.Tag;
                }
                else
                {
                    return (TNodeItem)null;
                }
            }
        }

        /// <summary>
        /// 节点 ID
        /// </summary>
        public string ID
        {
            // ID and ParentID read Data without a null check, so they throw NullReferenceException
            // on a node with no Tag, such as one built with the parameterless constructor and
            // never given an entity.
            get { return Data.ID; }
        }

        /// <summary>
        /// 父节点 ID 
        /// </summary>
        public string ParentID
        {
            get { return Data.Parent.ID; }
        }

        #region 构造函数
        public BaseTreeNode()
        {
        }

        public BaseTreeNode(string ANodeName, TreeNode[] AChildrenNode, CHelperContainer AHelperContainer)
            :base(ANodeName, AChildrenNode,AHelperContainer)
        {
        }
        #endregion

        #region 公用方法
        /// <summary>
        /// 把数据载到节点上
        /// </summary>
        /// <param name="p_IsBuildChildNode">p_IsBuildChildNode</param>
        /// <returns>成功则返回 true, 否则返回 false </returns>
        public virtual bool LoadChildren(bool p_IsBuildChildNode)
        {
            bool returnValue = false;
            bool bNotLoaded = false;

            // GetNodeCount(true) counts the whole subtree. bNotLoaded is true when any child
            // already exists, and then the method returns true without querying the managers
            // again.
            if (GetNodeCount(true) > 0)
            {
                bNotLoaded = true;
            }
            else
            {
                bNotLoaded = false;
            }

            try
            {
                if (!bNotLoaded)
                {
                    // 截取加载的子节点数据模型.
                    foreach (BaseBizManager manager in this.m_childNodeManagerList)
                    {
                        List<object> children = manager.GetChildren(this);
                        if(children != null && children.Count > 0)
                        {
                            // 加载完成子节点个数后,再加载孙节点
                            TNode[] nodesArr = CreateNodes(children.Count);
                            // With p_IsBuildChildNode set, every new node is filled recursively
                            // before it is attached. Without it, only one level is created and
                            // deeper levels can be loaded later by calling LoadChildren on each
                            // child.
                            if (p_IsBuildChildNode)
                            {
                                for (int i = 0; i < children.Count; i++)
                                {
                                    // A manager item that is not a TNodeItem makes this cast
                                    // throw, which the catch block below turns into a false
                                    // result.
                                    TNodeItem nodeItem = (TNodeItem)children[i];
                                    TNode node = CreateNode(m_ManagerContainer, nodeItem);
                                    BuildChildNode(node);
                                    nodesArr[i] = node;
                                }
                            }
                            else
                            {
                                for (int i = 0; i < children.Count; i++)
                                {
                                    TNodeItem nodeItem = (TNodeItem)children[i];
                                    TNode node = CreateNode(m_ManagerContainer, nodeItem);
                                    nodesArr[i] = node;
                                }
                            }
                            // Nodes are added once per manager, after the whole array is filled,
                            // so a cast failure midway leaves that manager's batch unattached.
                            Nodes.AddRange(nodesArr);
                            returnValue = true;
                        }
                    }
                }
                else
                {
                    returnValue = true;
                }
            }
            catch (Exception exp)
            {
                returnValue = false;
                // The exception is recorded in this node's m_ErrorObj and not rethrown. Batches
                // already added from earlier managers stay in the tree.
                ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", exp.Message, exp, ref m_ErrorObj);
            }
            return returnValue;
        }

        /// <summary>
        /// 通过父节点的子节点管理器查询其子节点的集合，并将该集合封装成对象加载到树节点
        /// </summary>
        /// <param name="p_ParentNode">p_ParentNode</param>
        protected virtual void BuildChildNode(TNode p_ParentNode)
        {
            // Recursion ends at nodes that have no managers or whose managers return no items.
            // Every level is built by this root node, so all levels share its m_ManagerContainer
            // and its m_ErrorObj.
            for (int index = 0; index < p_ParentNode.ChildManagerCount; index++)
            {
                BaseBizManager childNodeManager = p_ParentNode.ChildNodeManager(index);
                List<object> children = childNodeManager.GetChildren(p_ParentNode);
                // The check uses this node's m_ErrorObj, not the one on p_ParentNode, so once an
                // error is recorded there, no further levels are built.
                if (m_ErrorObj.IsOK && children.Count > 0)
                {
                    BaseTreeNode[] nodesArr = CreateNodes(children.Count);

                    for (int i = 0; i < children.Count; i++)
                    {
                        TNodeItem nodeItem = (TNodeItem)children[i];
                        TNode node = CreateNode(m_ManagerContainer, nodeItem);
                        BuildChildNode(node);
                        nodesArr[i] = node;
                    }
                    p_ParentNode.Nodes.AddRange(nodesArr);
                }
            }
        }

        /// <summary>
        /// 增加一个子节点
        /// </summary>
        /// <param name="AChildNode">AChildNode</param>
        /// <param name="AIndex">AIndex</param>
        public void AddChild(TNode AChildNode, int AIndex)
        {
            // A negative AIndex appends the child at the end. Expand then opens this node so the
            // child is visible.
            if (AIndex >= 0)
            {
                this.Nodes.Insert(AIndex, AChildNode);
            }
            else
            {
                this.Nodes.Add(AChildNode);
            }
            this.Expand();
        }

        /// <summary>
        /// 新增一个子节点, 该接口提供给业务逻辑层调用,当调用该接口后,业务逻辑层对该子节点相对应的MO进行保存时会自动进行Insert操作
        /// </summary>
        /// <param name="AIndex">AIndex</param>
        /// <returns>返回新插入的子节点</returns>
        public TNode AddChild(int AIndex)
        {
            // Only creates and attaches the node and its new entity; nothing is saved here.
            TNode rtnValue = InsertChild(AIndex);
            Expand();
            return rtnValue;
        }

        /// <summary>
        /// 插入一个子节点
        /// </summary>
        /// <param name="AIndex">AIndex</param>
        /// <returns>返回新插入的子节点</returns>
        private TNode InsertChild(int AIndex)
        {
            TNodeItem mo = CreateItem();
            // Links the new entity to this node by ID. This needs this node to have a Data entity
            // and needs CreateItem to return an entity whose Parent is not null.
            mo.Parent.ID = ID;
            TNode node = CreateNode(m_ManagerContainer, mo);
            node.Tag = mo;
            if (AIndex >= 0)
            {
                this.Nodes.Insert(AIndex, node);
            }
            else
            {
                this.Nodes.Add(node);
            }

            return node;
        }

        /// <summary>
        /// 虚方法,根据MO类型创建一个MO实例
        /// </summary>        
        /// <returns>返回创建的MO实例</returns>
        protected virtual TNodeItem CreateItem()
        {
            // Possible because of the new() constraint on TNodeItem; subclasses override this to
            // preset fields.
            return new TNodeItem();
        }

        /// <summary>
        /// 虚方法,根据节点类型创建一个节点数组实例
        /// </summary>      
        /// <returns>返回创建的节点数组实例</returns>
        protected virtual TNode[] CreateNodes(int ACount)
        {
            // Returns an array of ACount null slots, which the callers fill one by one.
            return new TNode[ACount];
        }

        /// <summary>
        /// 从MO创建一个子节点
        /// </summary>
        public virtual TNode CreateNode(BaseContainerClass AContainerManager, TNodeItem ANodeItem)
        {
            // The node is built with its parameterless constructor. Only ManagerContainer, Text
            // and Tag are set here; the base parameterless constructor assigns none of the helper
            // services.
            TNode node = new TNode();
            node.ManagerContainer = AContainerManager;
            // The node caption is the entity's Name; a null ANodeItem throws here.
            node.Text = ANodeItem.Name;
            node.Tag = ANodeItem;
            return node;
        }
        #endregion
    }
}
