/*
 * Declares the contract for property editors and the value items each editor offers. Editors are
 * created from a code, and items are added from an editor ID, value and display name; both calls
 * return the new entity. Items can be removed one at a time or all at once for an editor ID.
 */
using quaveTia.Common;
using Albelia.PartPlatform.Common.Entity;
using quaveTia.Common.Data;

namespace Albelia.PartPlatform.Common.Interfaces
{
    public interface IPropEditorService : IService
    {
        void InitService(IUserInfo AUserInfo, string ABrandID, IDataAccess ADataAccess);

        CPropEditorEntity[] LoadPropEditorToList(ref IErrorMsg AErrorObj);

        CPropEditorValueItemEntity[] LoadPropEditorValueItemsToList(string AEditorID, ref IErrorMsg AErrorObj);

        CPropEditorEntity NewPropEditor(string AEditorCode, ref IErrorMsg AErrorObj);

        bool SavePropEditor(CPropEditorEntity ACPropEditor, ref IErrorMsg AErrorObj);


        CPropEditorValueItemEntity AddValueItemToEditor(string AEditorID, string AValue, string ADisplayName, ref IErrorMsg AErrorObj);

        bool SavePropEditValueItem(CPropEditorValueItemEntity AValueItem, ref IErrorMsg AErrorObj);

        bool RemovePropEditotr(CPropEditorEntity AEditor, ref IErrorMsg AErrorObj);

        bool RemovePropEditotrsValueItem(CPropEditorValueItemEntity AValueItem, ref IErrorMsg AErrorObj);

        bool RemovePropEditotrsAllValueItem(string AEditor_id, ref IErrorMsg AErrorObj);

    }
}
