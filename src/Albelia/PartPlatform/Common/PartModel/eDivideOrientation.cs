/*
 * Two orientations, soHorz as 0 and soVert as 1, taken by ISpace.Split.
 */
namespace Albelia.PartPlatform.Common.PartModel
{
    public enum eDivideOrientation
    {
        soHorz,
        soVert
    }
}
