/*
 * Holds document areas in a list that other client code fills through the internal Add and that
 * callers read by index or by enumeration. An index outside 0..Count-1 returns null instead of
 * throwing.
 */
using System.Runtime.InteropServices;
using System.Collections;
using System.Collections.Generic;

using quaveTia.Common;
using quaveTia.Common.Data;
using quaveTia.Client;
using Albelia.BizPlatform.Common;
using Albelia.BizPlatform.Client.Services;

namespace Albelia.BizPlatform.Client
{
    [ClassInterface(ClassInterfaceType.None)]
    public class CDocAreaList : IDocAreaList
    {
        #region ÷—ÀÒ–Î¡–
        public IEnumerator GetEnumerator()
        {
            // Yields the areas in insertion order, one per stored entry, without copying the list.
            foreach (CDocumentArea l_Doc in m_List)
            {
                yield return l_Doc;
            }
        }
        #endregion

        #region IDocumentAreaList
        public int Count
        {
            get { return m_List.Count; }
        }

        public IDocumentArea this[int AIndex]
        {
            get
            {
                if ((AIndex >= 0) && (AIndex < Count))
                {
                    return m_List[AIndex] as IDocumentArea;
                }
                else
                {
                    return null;
                }
            }
        }
        #endregion

        #region ≤Ø◊˜
        /// <summary>
        /// Appends without checking for duplicates or null, so the same area can appear more than
        /// once and Count includes every call.
        /// </summary>
        internal void Add(CDocumentArea ADocArea)
        {
            if (m_List == null)
            {
                m_List = new List<CDocumentArea>();
            }
            m_List.Add(ADocArea);
        }
        #endregion

        #region ±‰¡ø
        private List<CDocumentArea> m_List = new List<CDocumentArea>();
        #endregion
    }
}
