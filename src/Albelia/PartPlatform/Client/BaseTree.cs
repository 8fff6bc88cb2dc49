/*
 * A tree of BaseTreeNode objects whose top-level nodes hang under a hidden virtual root, so that
 * top-level and nested nodes are added and removed the same way. Subclasses choose the node type
 * by overriding CreateItem; nodes reach that factory through the internal CreateNode. Adding with
 * a null parent puts the node under the virtual root. Enumeration is handled by
 * TreeBaseEnumerator.
 */
using System.Collections.Generic;
using System.Collections;
using quaveTia.Common;
using Albelia.PartPlatform.Client;

namespace Albelia.PartPlatform.Client
{
    //树型结构
    public class BaseTree : IEnumerable
    {
        #region Members
        private BaseTreeNode FVirtualRoot;
        protected IErrorMsg FErrorObj = new CErrorMsg();
        protected ErrorManagerHelper FErrorManager = new ErrorManagerHelper(false);
        #endregion
        public BaseTree()
        {
            FVirtualRoot = CreateVirtualRoot();
        }
        public BaseTreeNode VirtualRoot
        {
            get { return FVirtualRoot; }
        }
        //创建节点
        protected virtual BaseTreeNode CreateItem()
        {
            return new BaseTreeNode(this);
        }
        protected virtual BaseTreeNode CreateVirtualRoot()
        {
            return new BaseTreeNode(this);
        }
        //这是因为CBaseTreeNode类的CreateNode方法的修饰符会检查当前类和内部类是否相同，如果相同要添加。
        internal BaseTreeNode CreateNode()
        {
            return CreateItem();
        }
        /// <summary>
        /// The index is passed straight to the parent's AddChild. Derived trees pass -1 here.
        /// </summary>
        public BaseTreeNode Add(BaseTreeNode AParentNode, int AIndex)
        {
            BaseTreeNode lNode;
            if (AParentNode != null)
            {
                lNode = AParentNode.AddChild(AIndex);
            }
            else
            {
                lNode = FVirtualRoot.AddChild(AIndex);
            }
            return lNode;
        }
        //删除节点
        public void Remove(BaseTreeNode ANode)
        {
            ANode.SafeParent.RemoveChild(ANode);
        }

        public void RemoveRootAt(int AIndex)
        {
            FVirtualRoot.RemoveChildAt(AIndex);
        }
        //异常处理
        protected void ErrorTransact(string AErrorMsg)
        {
            FErrorManager.WriteErrorLog(AErrorMsg);
            FErrorManager.ShowErrorMessage(AErrorMsg);

        }
        /// <summary>
        /// Logs and shows the errors only when the object holds at least one entry, but always
        /// clears it, so the same error object can be reused on the next call.
        /// </summary>
        protected void ErrorTransact(IErrorMsg AErrorObj)
        {
            if (AErrorObj.Count > 0)
            {
                FErrorManager.WriteErrorLog(ref AErrorObj);
                FErrorManager.ShowErrorMessage(FErrorManager.GetErrorInfo(AErrorObj));
            }
            FErrorManager.ClearAllError(ref AErrorObj);
        }

        public IEnumerator GetEnumerator()
        {
            return new TreeBaseEnumerator(this);
        }
    }
}
