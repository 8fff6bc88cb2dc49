/*
 * Read-only indexed view over a list of CPartShapeMetaInfo that is filled through Add.
 */
using System.Collections.Generic;
using Albelia.PartPlatform.Common.PartModel;

namespace Albelia.PartPlatform.Client {
    public class CPartShapeMetaInfoList:IPartShapeMetaInfoList {
        private List<CPartShapeMetaInfo> m_MetaInfos 
            = new List<CPartShapeMetaInfo>();

        public void Add(CPartShapeMetaInfo AMetaInfo) {
            m_MetaInfos.Add(AMetaInfo);
        }

        #region IPartShapeMetaInfoList 成员

        public int Count {
            get { return m_MetaInfos.Count; }
        }

        public IPartShapeMetaInfo this[int AIndex] {
            get { 
                // An index outside 0 to Count-1 gives null instead of throwing; for example, index
                // 2 on a two-item list returns null.
                if ((AIndex >= 0) && (AIndex < Count)){
                    return m_MetaInfos[AIndex];
                }
                return null;
            }
        }

        #endregion
    }
}
