namespace Albelia.PartPlatform.Common.PartModel
{
    /// <summary>
    /// IPartStreamWriter.PersistentMode reports which of these modes a write runs in.
    /// </summary>
    public enum PartPersistentMode
    {
        Product,
        Part,
        Style,
        // 028 CPartPlatform: a part by reference (its accessories and sub-parts apart), a whole style
        enuReferPersistent = Part,
        enuNoChildPersistent = Part,
        enuAllItemPersistent = Style
    }
}
