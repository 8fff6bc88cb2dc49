/*
 * Converts positions and box extents between design and model coordinates for a box whose size is
 * set by SetModelSize, which must be called first because Height and Depth are read. X passes
 * through unchanged. Model Z is Height minus the design vertical value. Model Y is offset by
 * Depth, and the Y and Z lengths are swapped.
 */
using System.Runtime.InteropServices;

namespace Albelia.PartPlatform.Common.PartModel
{
    [ClassInterface(ClassInterfaceType.None)]
    public class PointTrans3D : IPointTrans3D
    {
        /// <summary>
        /// Both vertical conversions are Height minus the value; the horizontal conversion returns
        /// its input unchanged.
        /// </summary>
        public double DesignVertZToModel(double AZParam)
        {
            return m_Height - AZParam;
        }

        public double DesignVertPosToModel(double AVertPos)
        {
            return m_Height - AVertPos;
        }

        public double DesignHornPosToModel(double AHornPos)
        {
            return AHornPos;
        }
    
        double m_Width;
        double m_Height;
        double m_Depth;

        public void SetModelSize(double AWidth, double AHeight, double ADepth)
        {
            m_Width = AWidth;
            m_Height = AHeight;
            m_Depth = ADepth;
        }

        /// <summary>
        /// The original values are copied first because the outputs overwrite the inputs. With
        /// Height 720 and Depth 560, a box at Y 100, Z 0 with lengths 400, 18, 560 becomes Z 602
        /// and Y 0, with YLen 560 and ZLen 18.
        /// </summary>
        public void DesignToModel(ref double X, ref double Y, ref double Z, ref double XLen, ref double YLen, ref double ZLen)
        {
            double LX = X;
            double LY = Y;
            double LZ = Z;
            X = LX;
            Z = m_Height - (LY + YLen);
            Y = LZ + ZLen - m_Depth;

            LX = XLen;
            LY = YLen;
            LZ = ZLen;
            XLen = LX;
            YLen = LZ;
            ZLen = LY;

        }

        /// <summary>
        /// Same formulas as DesignToModel, but the result is returned as a new SpaceFrame and the
        /// arguments are left unchanged.
        /// </summary>
        public SpaceFrame DesignToModelObj(double X, double Y, double Z, double XLen, double YLen, double ZLen)
        {
            SpaceFrame LFrame = new SpaceFrame();
            LFrame.X = X;
            LFrame.Z = m_Height - (Y + YLen);
            LFrame.Y = Z + ZLen - m_Depth;

            LFrame.XLen = XLen;
            LFrame.YLen = ZLen;
            LFrame.ZLen = YLen;
            return LFrame;
        }

        /// <summary>
        /// Converts a point only: Y becomes Height minus Z, Z becomes the old Y, and no length or
        /// Depth term is used.
        /// </summary>
        public void ModelToDesign(ref double X, ref double Y, ref double Z)
        {
            double LX = X;
            double LY = Y;
            double LZ = Z;
            X = LX;
            Y = m_Height - LZ;
            Z = LY;
        }
    }
}
