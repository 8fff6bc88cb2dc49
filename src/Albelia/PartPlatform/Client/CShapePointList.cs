namespace Albelia.PartPlatform.Client
{
    using System.Collections.Generic;
    using System.Runtime.InteropServices;

    /// <summary>
    /// 点集类
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public class CShapePointList : IShapePointList
    {
        /// <summary>
        /// 存放点的集合
        /// </summary>
        private List<IShapePoint> m_PoinList = new List<IShapePoint>();

        /// <summary>
        /// 片的点的数量
        /// </summary>
        public int Count
        {
            get { return m_PoinList.Count; }
        }

        /// <summary>
        /// 增加点
        /// </summary>
        /// <param name="x">横坐标</param>
        /// <param name="y">纵坐标</param>
        /// <param name="z">高度坐标</param>
        public void AddPoint(double x, double y, double z)
        {
            // Every call appends a new point, and repeated coordinates are kept.
            CShapePoint apoint = new CShapePoint(x, y, z);
            m_PoinList.Add(apoint);
        }

        /// <summary>
        /// 获得点集合中指定下标的点
        /// </summary>
        /// <param name="AIndex">点集合中的下标</param>
        /// <returns>返回获得的点</returns>
        public IShapePoint GetPoints(int AIndex)
        {
            // An index outside 0..Count-1 throws ArgumentOutOfRangeException.
            return m_PoinList[AIndex];
        }
    }
}
