/*
 * Wraps an ArrayList behind the non-generic IList and ICollection contracts and passes almost
 * every call straight through. Only the indexer getter and the enumerator add behaviour. Count and
 * GetEnumerator are virtual so that typed subclasses can override them.
 */
using System;
using System.Collections.Generic;
using System.Collections;

namespace quaveTia.Common
{
    public class CBaseList : System.Collections.IList
    {
        protected System.Collections.ArrayList m_List = new ArrayList();
        #region IList 成员

        /// <summary>
        /// Returns IndexOf after adding, so when an equal item is already present the earlier
        /// item's index comes back, not the new position; e.g. adding "a" to ["a","b"] returns 0.
        /// </summary>
        public int Add(object value)
        {
            m_List.Add(value);
            return IndexOf(value);
        }

        public void Clear()
        {
            m_List.Clear();
        }

        public bool Contains(object value)
        {           
            return m_List.Contains(value);
        }

        public int IndexOf(object value)
        {
            return m_List.IndexOf(value);
        }

        public void Insert(int index, object value)
        {
            m_List.Insert(index, value);
        }

        public bool IsFixedSize
        {
            get { return m_List.IsFixedSize; }
        }

        public bool IsReadOnly
        {
            get { return m_List.IsReadOnly; }
        }

        public void Remove(object value)
        {
            m_List.Remove(value);
        }

        public void RemoveAt(int index)
        {
            m_List.RemoveAt(index);
        }

        public object this[int index]
        {
            // Out-of-range reads give null instead of throwing, so a null result can mean a bad
            // index or a stored null. The setter does no check and lets ArrayList throw.
            get
            {
                if ((index >= 0) && (index < this.Count))
                {
                    return m_List[index];
                }
                return null;
            }
            set
            {
                this.m_List[index] = value;
            }
        }

        #endregion

        #region ICollection 成员

        public void CopyTo(Array array, int index)
        {
            m_List.CopyTo(array, index);
        }

        public virtual int Count
        {
            get { return m_List.Count; }
        }

        public bool IsSynchronized
        {
            get { return m_List.IsSynchronized; }
        }

        public object SyncRoot
        {
            get { return m_List.SyncRoot; }
        }

        #endregion

        #region IEnumerable 成员

        /// <summary>
        /// Yields items lazily from the live list, so changing the list during a loop makes
        /// ArrayList's enumerator throw.
        /// </summary>
        public virtual IEnumerator GetEnumerator()
        {
            foreach (Object T in m_List)
                yield return T;
        }

        #endregion
    }
}
