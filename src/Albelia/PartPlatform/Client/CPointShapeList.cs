namespace Albelia.PartPlatform.Client
{
    using System.Collections.Generic;

    /// <summary>
    /// 点集的集合
    /// </summary>
    public class CPointShapeList : IPointShapeList
    {
        /// <summary>
        /// 片的层的集合
        /// </summary>
        private List<IPointShape> m_ShapeList = new List<IPointShape>();

        /// <summary>
        /// 层的数量
        /// </summary>
        public int Count
        {
            get
            {
                return m_ShapeList.Count;
            }
        }

        /// <summary>
        /// 在本集合中的检索器
        /// </summary>
        /// <param name="AIndex">查找的下标</param>
        /// <returns>查出来的片的接口</returns>
        public IPointShape this[int AIndex]
        {
            get
            {
                // An index outside 0..Count-1 throws ArgumentOutOfRangeException.
                return m_ShapeList[AIndex];
            }
        }

        /// <summary>
        /// 增加一个新的片
        /// </summary>
        /// <param name="AShape">片的接口</param>
        public void Add(IPointShape AShape)
        {
            // Null and repeated shapes are accepted as they are.
            m_ShapeList.Add(AShape);
        }
        
        /// <summary>
        /// 清空层集合
        /// </summary>
        public void Clear()
        {
            m_ShapeList.Clear();
        }

        /// <summary>
        /// 移除一个片
        /// </summary>
        /// <param name="AShape">要移除的片接口</param>
        public void Remove(IPointShape AShape)
        {
            // Removes only the first matching shape. If the shape is absent, nothing changes.
            m_ShapeList.Remove(AShape);
        }

        /// <summary>
        /// 移除集合中的片
        /// </summary>
        /// <param name="AIndex">集合中片的下标</param>
        public void RemoveAt(int AIndex)
        {
            // Throws ArgumentOutOfRangeException for an index outside 0..Count-1.
            m_ShapeList.RemoveAt(AIndex);
        }
    }
}
