/*
 * Materials are added under a color ID and looked up by ID, by code, or within a color. Only the
 * color-based lookups, Add, Save and Remove report failures through IErrorMsg.
 */
using quaveTia.Common;
using quaveTia.Client.Common;
using System.Runtime.InteropServices;

namespace Albelia.PartPlatform.Client
{
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IMaterialManager
    {
        bool Add(string AColorID, IMaterial AMaterial, ref IErrorMsg p_ErrorObj);

        IMaterial GetMaterial(IMaterialColor AColor, string AID, ref IErrorMsg AErrorObj);

        IMaterial GetMaterialByID(string AID);

        IMaterial  GetMaterialByCode(string  AMaterialCode);

        IMaterial[] GetMaterialList(IMaterialColor AColor, ref IErrorMsg AErrorObj);

        bool Remove(IMaterial AMaterial, ref IErrorMsg AErrorObj);

        bool Save(IMaterial AMaterial, ref IErrorMsg AErrorObj);
    }



}
