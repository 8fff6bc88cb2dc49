/*
 * Declares the six sides of a space and the root-space contract, which adds per-side thickness,
 * size and coordinate setters and AdjustSpaces to the sub-root space contract.
 */
namespace Albelia.PartPlatform.Common.PartModel
{
    public enum eSpaceSide
    {
        rssLeft, rssTop, rssRight, rssBottom, rssBack, rssFront
    }

    public interface IRootSpace : ISubRootSpace
	{
        double GetSideThickness(eSpaceSide ARootSpaceSide);
        void SetSideThickness(eSpaceSide ARootSpaceSide, double AValue);

        void SetWidth(double AValue);
        void SetHeight(double AValue);
        void SetDepth(double AValue);
        void SetSize(double AWidth, double AHeight, double ADepth);
        void SetCoord(double X, double Y, double Z);
        void AdjustSpaces();
	}
}
