/*
 * Holds product styles in a list created on the first Add and offers a cursor over it. RecNo marks
 * the next item to read, GetStyleAndMove returns that item and advances, and EOF reports when the
 * cursor has reached Count. Clear empties the list and parks the cursor at -1.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using quaveTia.Common;

using Albelia.PartPlatform.Common;


namespace Albelia.PartPlatform.Client
{
    public class CProductStyleList:CBaseClientBrand
        ,IProductStyleList
    {
        /// <summary>
        /// -1 means no position. Set RecNo to 0 before reading, because while it is -1
        /// GetStyleAndMove returns null without advancing and EOF stays false.
        /// </summary>
        private int m_RecNo = -1;
        private List<CProductStyle> m_List;
        
        public CProductStyleList()
        {
        }

        #region IProductStyleList 成员

        public int Count
        {
            get 
            {
                if (m_List == null)
                {
                    return 0;
                }
                return m_List.Count; 
            }
        }

        /// <summary>
        /// Count is 0 before the first Add, but the indexer needs the list that Add creates.
        /// </summary>
        public IProductStyle this[int AIndex]
        {
            get { return m_List[AIndex]; }
        }

        public int RecNo
        {
            get
            {
                return m_RecNo;
            }
            set
            {
                m_RecNo = value;
            }
        }

        #endregion

        #region IEnumerable 成员

        public IEnumerator GetEnumerator()
        {
            // A list not yet created enumerates as empty, and items are read only as the
            // enumeration proceeds.
            foreach (CProductStyle style in m_List ?? new List<CProductStyle>())
            {
                yield return style;
            }
        }
        #endregion

        public void Add(CProductStyle AStyleDefine)
        {
            if (m_List == null)
            {
                m_List = new List<CProductStyle>();
            }
            m_List.Add(AStyleDefine);
        }

        public void EOF(out bool AEof)
        {
            AEof = false;
            // With three styles and RecNo 0, three GetStyleAndMove calls return items 0, 1 and 2
            // and leave RecNo at 3, which equals Count and ends the loop.
            if (m_RecNo == Count)
            {
                AEof = true;
                return;
            }
            AEof = false;
        }

        public void GetStyleAndMove(out IProductStyle AStyleDefine)
        {
            AStyleDefine = null;
            if (m_RecNo >= 0 && m_RecNo < Count)
            {
                AStyleDefine = m_List[m_RecNo];
                m_RecNo++;
            }
        }

        public void Clear()
        {
            m_RecNo = -1;
            if (m_List != null)
            {
                m_List.Clear();
            }
        }
    }
}
