/*
 * A mutable point with X, Y and Z doubles, set together by the constructor or one by one through
 * properties; COM clients reach it only through IShapePoint, since no class interface is
 * generated.
 */
using System.Runtime.InteropServices;

namespace Albelia.PartPlatform.Client
{
    [ClassInterface(ClassInterfaceType.None)]
    public class CShapePoint : IShapePoint
    {
        private double m_X;
        private double m_Y;
        private double m_Z;

        public double X
        {
            get { return m_X; }
            set { m_X = value; }
        }

        public double Y
        {
            get { return m_Y; }
            set { m_Y = value; }
        }

        public double Z
        {
            get { return m_Z; }
            set { m_Z = value; }
        }

        public CShapePoint(double x, double y, double z)
        {
            m_X = x;
            m_Y = y;
            m_Z = z;
        }
    }
}
