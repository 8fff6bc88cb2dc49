namespace Albelia.PartPlatform.Common.PartModel
{
    /// <summary>
    /// IPartStreamWriter.PersistentMode reports which of these modes a write runs in.
    /// </summary>
    public enum PartPersistentMode
    {
        Product,
        Part,
        Style
    }
}
