using System.Collections.Generic;

namespace Albelia.PartPlatform.Client
{
    /// <summary>
    /// The designer plugins found in an assembly, with their sectors and parameters
    /// (CDesignerProgramManager).
    /// </summary>
    public class CDesignerMetaInfoList : IDesignerMetaInfoList
    {
        private List<CDesignerMetaInfo> m_List = new List<CDesignerMetaInfo>();

        public void Add(CDesignerMetaInfo AMetaInfo)
        {
            m_List.Add(AMetaInfo);
        }

        public int Count
        {
            get { return m_List.Count; }
        }

        public IDesignerMetaInfo this[int AIndex]
        {
            get { return (AIndex >= 0 && AIndex < Count) ? m_List[AIndex] : null; }
        }
    }
}
