/*
 * Declares the catalog collection of a brand: it loads and counts catalogs, adds one by name,
 * removes and saves catalogs, finds one by ID, code or key, and adds or saves designers under a
 * catalog ID.
 */
using System.Runtime.InteropServices;

namespace Albelia.PartPlatform.Client
{
    /// <summary>
    /// The product catalogs of a brand.
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IProductCatalogManager
    {
        int Count { get; }
        IProductCatalog this[int AIndex] { get; }
        /// <summary>
        /// Takes only a name and returns the new catalog, which Save can then write.
        /// </summary>
        IProductCatalog Add(string AName);
        bool Remove(IProductCatalog ACatalog);
        bool Save(IProductCatalog ACatalog);
        bool Load();
        IProductCatalog QueryCatalogByID(string AID);
        IProductCatalog QueryCatalogByCode(string ACode);
        IProductCatalog QueryCatalogByKey(string Akey);
        /// <summary>
        /// The catalog is named by its ID string here, not passed as an object.
        /// </summary>
        bool AddDesigner(string ACatalogID, IDesignerDefine AProductDesigner);
        bool SaveDesigner(string ACatalogID, IDesignerDefine AProductDesigner);
        /// <summary>
        /// Opens a designer definition from its ID alone.
        /// </summary>
        IDesignerDefine Open(string ADesignerDefineID);
        void SortByIndex(bool AIsAsce);
    }
}
