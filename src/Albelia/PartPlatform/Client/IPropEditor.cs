/*
 * Declares one property editor of a brand, with its code, editor type, program name and flag, and
 * the value items it holds. Items are read by index up to ItemCount and are added, saved, removed
 * or cleared through the calls below.
 */
using System.Runtime.InteropServices;
using Albelia.PartPlatform.Common;

namespace Albelia.PartPlatform.Client
{
    /// <summary>
    /// A property editor of a brand: its kind, plugin and value items.
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IPropEditor
    {
        string BrandID { get; }
        string EditorID { get; }
        string EditorCode { get; set; }
        PropertyEditorType EdtiorType { get; set; }
        string ProgramName { get; set; }
        bool IsPropose { get; set; }
        int ItemCount { get; }
        /// <summary>
        /// Takes an index from 0 to ItemCount minus 1.
        /// </summary>
        IPropEditorValueItem GetValueItems(int AValueItemIndex);
        bool IsNewValueExist(string AValue);
        /// <summary>
        /// Takes the item being changed as well as its new value, unlike IsNewValueExist.
        /// </summary>
        bool IsValueExist(IPropEditorValueItem AChangedItem, string ANewValue);
        /// <summary>
        /// Returns the new item; IPropValueItemBridge has the same call with the editor ID added in
        /// front.
        /// </summary>
        IPropEditorValueItem AddValueItem(string AValue, string ADisplayName);
        bool SaveValueItem(IPropEditorValueItem AValueItem);
        bool RemoveValueItem(IPropEditorValueItem AValueItem);
        bool Clear();
    }
}
