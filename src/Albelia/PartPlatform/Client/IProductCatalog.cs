/*
 * Declares a brand's product catalog, with its display and placement settings, the search engines
 * that find its products and the designer definitions attached to it. Search engines and designers
 * are each counted, fetched by index and changed through their own add, save and remove calls, and
 * each of those calls reports success.
 */
using System.Runtime.InteropServices;
using Albelia.PartPlatform.Common.PartModel;

namespace Albelia.PartPlatform.Client
{
    /// <summary>
    /// A product catalog of a brand: its search engines and designers.
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IProductCatalog
    {
        /// <summary>
        /// The brand and CatalogID can only be read; the other identity and display fields can also
        /// be set.
        /// </summary>
        IBrand Brand { get; }
        string CatalogID { get; }
        string Code { get; set; }
        string Name { get; set; }
        string Key { get; set; }
        bool IsShortcut { get; set; }
        string ShorcutSort { get; set; }
        string CatalogPath { get; set; }
        int Index { get; set; }
        bool Visible { get; set; }
        string Remark { get; set; }
        double FromGround { get; set; }
        bool IsTopToGround { get; set; }
        bool HasDesktop { get; set; }
        bool HasPlinth { get; set; }
        /// <summary>
        /// GetSearchEngine takes an index from 0 to SearchEngineCount minus 1.
        /// </summary>
        int SearchEngineCount { get; }
        /// <summary>
        /// Takes a plugin's meta info and returns the search engine definition created from it,
        /// unlike AddDesigner, which takes a ready definition.
        /// </summary>
        ISeachEngineDefine AddSearchEngine(IProgramMetaInfo AMetaInfo);
        bool RemoveSearchEngine(ISeachEngineDefine ASearchEngine);
        bool SaveSearchEngine(ISeachEngineDefine ASearchEngine);
        ISeachEngineDefine GetSearchEngine(int AIndex);
        int DesignerCount { get; }
        bool AddDesigner(IDesignerDefine ADesignerDefine);
        /// <summary>
        /// Unlike the other designer calls, this one also takes a catalog ID, as
        /// IProductCatalogManager.SaveDesigner does.
        /// </summary>
        bool SaveDesigner(string ACatalogID, IDesignerDefine AProductDesigner);
        bool RemoveDesigner(IDesignerDefine ADesignerDefine);
        IDesignerDefine GetDesigner(int AIndex);
        /// <summary>
        /// Gives the position of a definition, which GetDesigner accepts back.
        /// </summary>
        int IndexOfDesigner(IDesignerDefine ADesignerDefine);
    }
}
