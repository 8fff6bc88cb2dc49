/*
 * Service contract returning web catalog data as bytes, with system data passed by reference.
 */
using quaveTia.Common;

namespace quaveTia.Common.Interfaces
{
    public interface IWebCatalogQueryService : IService
    {
        byte[] Load(ref byte[] ASysData);
        byte[] GetWebCatalog(string AKey, ref byte[] ASysData);
    }
}
