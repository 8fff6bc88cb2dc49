/*
 * Collects program meta-info entries through Add and exposes them by index through
 * IProgramMetaInfoList.
 */
using System.Collections.Generic;
using Albelia.PartPlatform.Common;
using Albelia.PartPlatform.Common.PartModel;
namespace Albelia.PartPlatform.Client
{
    public class CProgramMetaInfoList : IProgramMetaInfoList
    {
        List<CProgramMetaInfo> m_ProgramMetaInfos = new List<CProgramMetaInfo>();
        public void Add(CProgramMetaInfo AMetaInfo)
        {
            if (m_ProgramMetaInfos == null)
                m_ProgramMetaInfos = new List<CProgramMetaInfo>();
            m_ProgramMetaInfos.Add(AMetaInfo);
        }

        public int Count
        {
            get
            {
                return m_ProgramMetaInfos.Count;
            }
        }

        public IProgramMetaInfo this[int AIndex]
        {
            get
            {
                // Out-of-range indexes return null instead of throwing, so with Count 3 both index
                // 3 and -1 give null.
                if (AIndex >= 0 && AIndex < Count)
                {
                    return m_ProgramMetaInfos[AIndex];
                }
                else
                    return null;
            }
        }
    }
}
