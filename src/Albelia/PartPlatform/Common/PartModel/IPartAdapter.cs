namespace Albelia.PartPlatform.Common.PartModel
{
    /// <summary>
    /// Told when a part takes it on (ReferencePart) and lets it go (ReleasePart).
    /// </summary>
    public interface IPartAdapter
    {
        void ReferencePart(IPart APart);
        void ReleasePart();
    }
}
