/*
 * Declares the collection of a brand's property editors: counted and read by index, found by code
 * or ID, added by code, removed, saved and checked for duplicate codes.
 */
using System.Runtime.InteropServices;

namespace Albelia.PartPlatform.Client
{
    /// <summary>
    /// The property editors of a brand.
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IPropEditorManager
    {
        int Count { get; }
        /// <summary>
        /// Takes an index from 0 to Count minus 1.
        /// </summary>
        IPropEditor GetPropEditors(int APropEditorIndex);
        IPropEditor GetPropEditorByCode(string ACode);
        IPropEditor GetPropEditorByID(string AEditorID);
        IPropEditor Add(string APropEditorCode);
        /// <summary>
        /// RemoveByCode and Remove(string) have the same signature; the third form takes the editor
        /// object.
        /// </summary>
        bool RemoveByCode(string APropEditorCode);
        bool Remove(string APropEditorCode);
        bool Remove(IPropEditor APropEditor);
        bool Save(IPropEditor APropEditorItem);
        string GetEditorNames();
        bool IsNewCodeExist(string APropEditorCode);
        /// <summary>
        /// Pairs with IsNewCodeExist like the value checks on IPropEditor, also taking the editor
        /// whose code would change.
        /// </summary>
        bool IsCodeExist(IPropEditor AChangedEditor, string ANewPropEditorCode);
        /// <summary>
        /// GetCodeByID and GetIDByCode convert between the two ways an editor is named.
        /// </summary>
        string GetCodeByID(string AEditorID);
        string GetIDByCode(string AEditorCode);
        bool CheckIsNoneProp(string AEditorCode);
        bool CheckIsCompoundProp(string AEditorCode);
    }
}
