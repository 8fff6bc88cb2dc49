/*
 * Wraps a List of CRuleTranProgramMetaInfo behind IRuleTranProgramMetaInfoList. Add appends, Count
 * reports the size, and the indexer returns items typed as IRuleTranProgramMetaInfo.
 */
using System.Collections.Generic;

namespace quaveTia.Common
{
    public class CRuleTranProgramMetaInfoList : IRuleTranProgramMetaInfoList
    {
        /// <summary>
        /// 元数据节点列表
        /// </summary>
        protected List<CRuleTranProgramMetaInfo> m_ProgramMetaInfos = new List<CRuleTranProgramMetaInfo>();
        public CRuleTranProgramMetaInfoList()
        {
        }

        public void Add(CRuleTranProgramMetaInfo AMetaInfo)
        {
            // Recreates the list if a derived class has set the protected field to null.
            if (m_ProgramMetaInfos == null)
            {
                m_ProgramMetaInfos = new List<CRuleTranProgramMetaInfo>();
            }
            m_ProgramMetaInfos.Add(AMetaInfo);
        }
        #region IRuleTranProgramMetaInfoList 成员

        public int Count
        {
            get { return m_ProgramMetaInfos.Count; }
        }

        public IRuleTranProgramMetaInfo this[int AIndex]
        {
            get
            {
                // Out-of-range indexes return null instead of throwing; with 3 items, index 3 or
                // -1 both yield null.
                if (AIndex >= 0 && AIndex < Count)
                {
                    return m_ProgramMetaInfos[AIndex];
                }
                else
                    return null;
            }
        }


        #endregion
    }
}
