/*
 * COM-visible dual interface for converting between model and design coordinates, with a model
 * size that can be set.
 */
using System.Runtime.InteropServices;

namespace Albelia.PartPlatform.Common.PartModel
{
    [ComVisible(true), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IPointTrans3D
    {
        void SetModelSize(double AWidth, double AHeight, double ADepth);
        /// <summary>
        /// The ref parameters carry the coordinates in and the results back out, while
        /// DesignToModelObj returns its results as a SpaceFrame instead.
        /// </summary>
        void ModelToDesign(ref double X, ref double Y, ref double Z);
        SpaceFrame DesignToModelObj(double X, double Y, double Z,
                                                    double XLen, double YLen, double ZLen);
        void DesignToModel(ref double X, ref double Y, ref double Z,
                                        ref double XLen, ref double YLen, ref double ZLen);
    }
}
