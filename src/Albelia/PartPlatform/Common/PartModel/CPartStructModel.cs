/*
 * Keeps an ordered list of part structure items and sorts them by their Order value whenever Count
 * is read. Items are added and removed through the interface methods, and the indexer reads them
 * back by position, casting each one to CPartStructItem.
 */
using System;
using System.Collections.Generic;
using System.Collections;

using quaveTia.Common;
using Albelia.PartPlatform.Common.PartModel;

namespace Albelia.PartPlatform.Common.PartModel
{
    [Serializable,System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class CPartStructModel:IPartStructModel
    {
        private ArrayList m_List = null;

        #region 生命周期
        public CPartStructModel()
        {
            // CreateList is virtual and called from the constructor, so an override runs before
            // any derived constructor body.
            this.m_List = CreateList();
        }
        ~CPartStructModel()
        {
        }

        #endregion

        #region IPartStructModel接口成员

        public int Count
        {
            get
            {
                // Reading Count sorts the list in place; the indexer does not, so positions
                // reflect Order only after Count has been read.
                SortStructItem();
                return this.m_List.Count;
            }
        }

        public IPartStructItem this[int AIndex]
        {
            get
            {
                return (CPartStructItem)this.m_List[AIndex];
            }

        }

        private void SortStructItem()
        {
            for (int i = 0; i < this.m_List.Count; i++)
            {
                for (int j = this.m_List.Count - 1; j > i; j--)
                {
                    CPartStructItem curr = (CPartStructItem)m_List[j];
                    CPartStructItem hehind = (CPartStructItem)m_List[j - 1];
                    // Strict less-than keeps items with equal Order in insertion order; e.g.
                    // Orders 3, 1, 2 become 1, 2, 3.
                    if (curr.Order < hehind.Order)
                    {
                        m_List[j] = hehind;
                        m_List[j - 1] = curr;
                    }
                }
            }

        }

        public IPartStructItem Items(int AIndex)
        {
            return this[AIndex];
        }

        /// <summary>
        /// 增加一个结构项
        /// </summary>
        /// <param name="APartStructItem"></param>
        public void Add(IPartStructItem APartStructItem)
        {
            this.m_List.Add(APartStructItem);
        }


        protected virtual ArrayList CreateList()
        {
            return new ArrayList();
        }


        public void Delete(int AIndex)
        {
            // Out-of-range indexes are ignored rather than thrown.
            if (AIndex < this.m_List.Count && AIndex >= 0)
            {
                this.m_List.RemoveAt(AIndex);
            }
        }

        public void Delete(IPartStructItem APartStructItem)
        {
            this.m_List.Remove(APartStructItem);
        }

        #endregion
    }
}
