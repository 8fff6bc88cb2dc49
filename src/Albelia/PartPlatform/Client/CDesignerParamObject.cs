/*
 * Collects a designer definition and an ordered list of parameter items, filled through Add and
 * read back by position through the interface.
 */
using System.Collections.Generic;
using Albelia.PartPlatform.Common.Interfaces;

namespace Albelia.PartPlatform.Client
{
    public class CDesignerParamObject : IDesignerParamObject
    {
        //创建者定义
        private CDesignerDefine m_DesingnerDefine;
        //参数集
        private List<CDesignerParamItem> m_List = new List<CDesignerParamItem>();

        public CDesignerParamObject()
        {

        }

        public void Add(CDesignerParamItem AParamItem)
        {
            m_List.Add(AParamItem);
        }

        public IDesignerDefine DesignerDefine
        {
            get
            {
                return m_DesingnerDefine;
            }
            set
            {
                // The cast throws InvalidCastException for any IDesignerDefine that is not a
                // CDesignerDefine; null is stored as is.
                m_DesingnerDefine = (CDesignerDefine)value;
            }
        }

        public int Count
        {
            get { return m_List.Count; }
        }

        public IDesignerParamItem this[int AIndex]
        {
            get
            {
                // Any index outside 0..Count-1, negative ones included, yields null instead of
                // throwing.
                if (AIndex >= 0 && AIndex < Count)
                    return m_List[AIndex];

                return null;
            }
        }
    }
}
