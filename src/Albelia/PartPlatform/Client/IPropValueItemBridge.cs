using System.Runtime.InteropServices;
using System.Collections;

namespace Albelia.PartPlatform.Client
{
    /// <summary>
    /// What a property editor asks its manager for: loading and keeping its value items.
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IPropValueItemBridge
    {
        IPropEditorValueItem AddValueItem(string AEditorID, string AValue, string ADisplayName);
        bool SaveValueItem(IPropEditorValueItem AValueItem);
        bool RemoveValueItem(IPropEditorValueItem AValueItem);
        bool ClearValueItems(string AEditorID);
        void LoadValueItems(string AEditorID, ArrayList ACachList);
    }
}
