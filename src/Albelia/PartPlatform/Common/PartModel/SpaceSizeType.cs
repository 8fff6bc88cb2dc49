/*
 * Two-value enum, fix and scale, with each value marked ComVisible.
 */
using System.Runtime.InteropServices;

namespace Albelia.PartPlatform.Common.PartModel
{
    public enum SpaceSizeType
    {
        [ComVisible(true)]
        fix,
        [ComVisible(true)]
        scale
    }
}
