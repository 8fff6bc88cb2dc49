/*
 * Adds, lists, fetches, saves and removes material colors, grouped by sort ID. Every call reports
 * failure through the ref IErrorMsg argument. CreateMaterialColor makes a new color object that is
 * then filled in and passed to Add or Save.
 */
using quaveTia.Common;
using quaveTia.Common.Data;
using quaveTia.Client.Common;
using System.Runtime.InteropServices;

namespace Albelia.PartPlatform.Client
{
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IMaterialColorManager
    {
        bool Add(string ASortID, IMaterialColor AMaterialColor, ref IErrorMsg p_ErrorObj);

        IMaterialColor CreateMaterialColor(ref IErrorMsg p_ErrorObj);

        IMaterialColor[] GetList(string ASortID, ref IErrorMsg p_ErrorObj);

        IMaterialColor GetMaterialColor(string ACode, ref IErrorMsg p_ErrorObj);

        bool Remove(IMaterialColor AMaterialColor, ref IErrorMsg p_ErrorObj);

        bool Save(IMaterialColor AMaterialColor, ref IErrorMsg p_ErrorObj);


    }


}
