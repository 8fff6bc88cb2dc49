using System.Runtime.InteropServices;

namespace Albelia.PartPlatform.Client
{
    /// <summary>
    /// One value (and its display name) of a property editor.
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IPropEditorValueItem
    {
        string ID { get; set; }
        string EditorID { get; set; }
        string BrandID { get; set; }
        string Value { get; set; }
        string DisplayName { get; set; }
    }
}
