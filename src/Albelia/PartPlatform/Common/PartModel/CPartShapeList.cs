/*
 * Keeps an ordered list of part shapes plus one separate Path shape. The indexer and Shapes read
 * the same untyped list and cast to IPartShape, and Clear empties the list but leaves Path as it
 * was.
 */
using System.Collections;

namespace Albelia.PartPlatform.Common.PartModel
{
    public class CPartShapeList:IPartShapeList
    {
        private IPartShape m_Path;

        /// <summary>
        /// Only Add puts items in here, and it accepts only IPartShape, so the cast in Shapes
        /// holds.
        /// </summary>
        ArrayList m_ShapList = new ArrayList();

        public void Add(IPartShape APartShape)
        {
            m_ShapList.Add(APartShape);
        }

        public int Count
        {
            get { return m_ShapList.Count; }
        }
        
        public IPartShape this[int AIndex]
        {
            get { return this.Shapes(AIndex); }
        }

        public IPartShape Shapes(int AIndex)
        {
            return(IPartShape)m_ShapList[AIndex];

        }

        public void Clear()
        {
            m_ShapList.Clear();
        }

        public IPartShape Path
        {
            get
            {
                return m_Path;
                
            }
            set
            {
                m_Path = value;
            }
        }

    }
}
