/*
 * Declares the COM-callable surface that CDNToYDSInterface implements: part and material lookups
 * returning XML or records, menu export, and session calls forwarded to the application. As a dual
 * interface it can be called through early binding or by name through IDispatch.
 */
namespace TalbeRex
{
    using System.Runtime.InteropServices;
    using Albelia.BizPlatform.Client;
    using Albelia.PartPlatform.Client;

    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IDNToYDSInterface
    {
        IYDSMaterial GetMaterialInfo(string AMaterialColor);
        bool SearchMaterial(ref IYDSMaterial AYDSMaterial);
        string GetMenuInfo();
        string GetPartPropValue(string APartDefineID, string APropName);
        string ObjectInfos(string AStyleID, string AKey, string ATypeID);
        bool HasSearchObject(string AIOSort);
        /// <summary>
        /// The implementation treats the first argument as a menu key and writes the found type ID
        /// back into the second.
        /// </summary>
        bool SearchObject(string AIOSort, ref string APartDefineID);
        string ResourcePath();
        IYDSIO IOInfos(string APartDefineID);
        void Init(IBelreviaApplication ABelreviaApp);

        int BrandCount { get; }

        string AccountsServerInfo { get; }

        IBizPlatform BizPlatform { get; }

        string BizServerInfo { get; }

        string PartServerInfo { get; }
        string GetBrandInfos();
        void Open(string ABrandID);
        bool Login(string AKey);

        bool Logout();

        string GetLoginADURL();

        string GetIOSearchDlgADURl(string AKey);
    }
}
