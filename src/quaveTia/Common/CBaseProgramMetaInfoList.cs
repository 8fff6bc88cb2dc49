/*
 * Ordered, append-only collection of program meta-information entries exposed through
 * IBaseProgramMetaInfoList. Entries keep insertion order, and duplicates and null entries are
 * accepted as List<T> allows.
 */
using System;
using System.Collections.Generic;

namespace quaveTia.Common
{
    public class CBaseProgramMetaInfoList : IBaseProgramMetaInfoList
    {
        #region CBaseProgramMetaInfoList

        protected List<CBaseProgramMetaInfo> m_ProgramMetaInfos = new List<CBaseProgramMetaInfo>();

        public CBaseProgramMetaInfoList()
        { 
        
        }

        #endregion

        #region IBaseProgramMetaInfoList 成员

        public void Add(CBaseProgramMetaInfo AMetaInfo)
        {
            // The field is protected, so a subclass may have set it to null; Add recreates the
            // list instead of failing.
            if (this.m_ProgramMetaInfos == null)
            {
                this.m_ProgramMetaInfos = new List<CBaseProgramMetaInfo>();
            }
            this.m_ProgramMetaInfos.Add(AMetaInfo);
        }

        public int Count
        {
            get
            {
                return this.m_ProgramMetaInfos.Count;
            }
        }

        public virtual IBaseProgramMetaInfo this[int AIndex]
        {
            get
            {
                // Out-of-range indexes, negatives included, yield null instead of an exception.
                if (AIndex >= 0 && AIndex < this.Count)
                {
                    return this.m_ProgramMetaInfos[AIndex];
                }
                return null;
            }
        }

        #endregion
    }
}
