using System.Runtime.InteropServices;

namespace Albelia.PartPlatform.Client
{
    /// <summary>
    /// What every plugin of the part platform is (designers, search engines, property editors, shapes); CProgramManager loads a plugin by this kind's name and its CProgramInfo attribute.
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IPlugin
    {
    }
}
