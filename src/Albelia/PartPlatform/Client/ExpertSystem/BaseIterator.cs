/*
 * Walks an ArrayList forward with an integer cursor. HasNext compares the cursor with the list's
 * live size. Next returns the item at the cursor and advances it; past the end it resets the
 * cursor to zero and returns null, so the following pass starts again from the first item. Remove
 * steps the cursor back one and deletes that slot, which is the item Next returned last.
 * ArgNodeIterator only adds a Next that casts each item to FactArgNode.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace Albelia.PartPlatform.Client.ExpertSystem
{
    /// <summary>
    /// 类描述：基本迭代器（通过ArrayList构造）
    /// 描述：迭代器类中会实现2个游标：
    /// 内部游标（可能会缓存连接）：获取数据的游标
    /// 类迭代器游标：只是针对一个集合对象迭代的游标
    /// </summary>
    /// 
    [Serializable]
    public  class BaseIterator : IBaseIterator
    {
        /// <summary>
        /// Index of the item the next Next call returns. It runs from 0 to Count, and a value equal
        /// to Count means the list is exhausted.
        /// </summary>
        private int m_Cursor;

        /// <summary>
        /// Set to -1 by the list constructor; this class never changes it afterwards.
        /// </summary>
        private int m_LastRet;

        /// <summary>
        /// Size of the list when the iterator was built. Iteration uses the Count property, which
        /// reads the list's current size instead.
        /// </summary>
        private int m_Count;

        private System.Collections.ArrayList m_ItemList;

        protected ArrayList ItemList
        {
            get
            {
                return this.m_ItemList;
            }
            set
            {
                this.m_ItemList = value;
            }
        }

        protected int Count
        {
            get
            {
                // Reads the list's current size, so HasNext sees items added or removed after
                // construction. It needs ItemList to be assigned first.
                return this.m_ItemList.Count ;
            }
        }

        protected int LastRet
        {
            get
            {
                return this.m_LastRet;
            }
            set
            {
                this.m_LastRet = value;
            }
        }

        protected int Cursor
        {
            get
            {
                return this.m_Cursor;
            }
            set
            {
                this.m_Cursor = value;
            }
        }

        /// <summary>
        /// Leaves the list null and the cursor at 0. A subclass must assign ItemList before
        /// iterating, because Count dereferences the list.
        /// </summary>
        public BaseIterator()
        {

        }

        /// <summary>
        /// A null list is rejected with a plain Exception. Iteration starts at index 0.
        /// </summary>
        public BaseIterator(System.Collections.ArrayList AItemList)
        {
            if (AItemList == null)
            {
                throw new Exception("AItemList對像未賦值");
            }
            this.m_Cursor = 0;
            this.m_ItemList = AItemList;
            this.m_Count = this.m_ItemList.Count;
            this.m_LastRet = -1;
        }
        #region IIterator Members

        /// <summary>
        /// Example: a list of 3 items with the cursor at 3 returns false, and with the cursor at 2
        /// returns true.
        /// </summary>
        public virtual bool HasNext()
        {
            if (this.m_Cursor >= this.Count)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Example: for [a, b], successive calls return a, b, null, then a again. A loop that runs
        /// while Next() is not null therefore stops, and the next loop starts from the beginning.
        /// </summary>
        public virtual object Next()
        {
            if (this.HasNext())
            {
                object Obj = this.m_ItemList[this.m_Cursor];
                this.m_Cursor = this.m_Cursor + 1;
                return Obj;
            }
            else
            {
                this.ReSet();
                return null;
            }
        }

        /// <summary>
        /// Decrements the cursor and removes the item at the new index. Example: after Next returns
        /// b (cursor 2), Remove deletes index 1 and leaves the cursor at 1, so the next Next yields
        /// the item that shifted into that slot.
        /// </summary>
        public virtual void Remove()
        {
            //从游标的前一个开始
            this.m_ItemList.RemoveAt(this.m_Cursor = this.m_Cursor - 1);
        }

        #endregion

        /// <summary>
        /// Resets only the cursor; the list and LastRet are left unchanged.
        /// </summary>
        public void ReSet()
        {
            this.m_Cursor = 0;
        }
    }

    /// <summary>
    /// 支持鍵节点迭代器
    /// </summary>
    /// 
    [Serializable]
    [ClassInterface(ClassInterfaceType.None)]
    public class ArgNodeIterator : BaseIterator, IArgNodeIterator
    {

        /// <summary>
        /// The list goes straight to the base constructor, so a null list throws there.
        /// </summary>
        public ArgNodeIterator(System.Collections.ArrayList AArgNodeList)
            : base(AArgNodeList)
        {
        }

        #region IArgNodeIterator Members

        /// <summary>
        /// Declared without override, so it hides BaseIterator.Next: a call through a BaseIterator
        /// reference gets the object-returning version. The cast throws for items that are not
        /// FactArgNode. At the end of the list it passes the null through (and the base resets the
        /// cursor).
        /// </summary>
        public FactArgNode Next()
        {
            return (FactArgNode)base.Next();
        }

        #endregion
    }
}
