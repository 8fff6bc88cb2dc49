/*
 * Holds six double values named X, Y, Z, XLen, YLen and ZLen as plain get/set properties, with no
 * checks, no derived values and no links between them.
 */
namespace Albelia.PartPlatform.Common.PartModel
{
    /// <summary>
    /// With ClassInterfaceType.None, no class interface is generated, so COM clients reach this
    /// object through ISpaceFrame.
    /// </summary>
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class SpaceFrame : ISpaceFrame
    {
        /// <summary>
        /// All six values start at 0.0, the default for double fields.
        /// </summary>
        public SpaceFrame()
        {
        }

        /// <summary>
        /// Setters store any value unchanged, including negative numbers, NaN and infinity.
        /// </summary>
        private double m_X;
        private double m_Y;
        private double m_Z;
        private double m_XLen;
        private double m_YLen;
        private double m_ZLen;
        /// <summary>
        /// X
        /// </summary>
        public double X
        {
            get
            {
                return m_X;
            }
            set
            {
                m_X = value;
            }
        }
        /// <summary>
        /// Y
        /// </summary>
        public double Y
        {
            get
            {
                return m_Y;
            }
            set
            {
                m_Y = value;
            }
        }
        /// <summary>
        /// Z
        /// </summary>
        public double Z
        {
            get
            {
                return m_Z;
            }
            set
            {
                m_Z = value;
            }
        }
        /// <summary>
        /// XLen
        /// </summary>
        public double XLen
        {
            get
            {
                return m_XLen;
            }
            set
            {
                m_XLen = value;
            }
        }
        /// <summary>
        /// YLen
        /// </summary>
        public double YLen
        {
            get
            {
                return m_YLen;
            }
            set
            {
                m_YLen = value;
            }
        }
        /// <summary>
        /// ZLen
        /// </summary>
        public double ZLen
        {
            get
            {
                return m_ZLen;
            }
            set
            {
                m_ZLen = value;
            }
        }
    }
}
