using System.Runtime.InteropServices;

namespace Albelia.PartPlatform.Client
{
    /// <summary>
    /// A search engine of a product catalog: the plugin that finds its products.
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ISeachEngineDefine
    {
        string CatalogID { get; set; }
        string ID { get; set; }
        string Code { get; set; }
        string Name { get; set; }
        string Facts { get; set; }
        string ProgramName { get; set; }
        string PluginID { get; set; }
    }
}
