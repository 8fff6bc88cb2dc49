using System.Runtime.InteropServices;
using System.Collections.Generic;

namespace Albelia.PartPlatform.Client
{
    /// <summary>
    /// A search engine plugin: finds the products of a catalog and hands them to a designer.
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ISearchEnginePlugin : IPlugin
    {
        IPartPlatform PartPlatform { get; set; }
        IProductCatalog ProductCatalog { get; set; }
        IBrand CurBrand { get; set; }
        IDesignerDefine DefParamsSettingInfo { get; set; }
        ISeachEngineDefine SearchEngineDefine { get; set; }
        List<IDesignerDefine> DesignerDefineList { get; }
        IDesignerPlugin DesignerPlugIn { get; }
        void SetPoint(int AScreenX, int AScreenY);
        void SetProductList(IPartAdder APartAdder);
        int ShowSearchEngine();
    }
}
