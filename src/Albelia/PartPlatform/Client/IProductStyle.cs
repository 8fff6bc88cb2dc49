/*
 * Declares one stored product style: the brand, catalog and designer it belongs to, its code and
 * name, preview and flash files, size limits, style and data strings, rule ID, order and factory
 * flag. It also builds a part from raw part bytes and returns the style's size list.
 */
using System.Runtime.InteropServices;
using Albelia.PartPlatform.Common.PartModel;
using quaveTia.Common;

namespace Albelia.PartPlatform.Client
{
    /// <summary>
    /// A product style (a stored design) of a brand's catalog and designer.
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IProductStyle
    {
        string BrandID { get; set; }
        string CatalogID { get; set; }
        string StyleID { get; set; }
        string DesignerID { get; set; }
        string Code { get; set; }
        string Name { get; set; }
        string PreviewFilePath { get; set; }
        string FlashFilePath { get; set; }
        /// <summary>
        /// The four size limits are whole numbers, unlike the double placement fields of
        /// IProductCatalog.
        /// </summary>
        int MinWidth { get; set; }
        int MaxWidth { get; set; }
        int MinHeight { get; set; }
        int MaxHeight { get; set; }
        string ProductStyle { get; set; }
        string Data { get; set; }
        long RuleID { get; set; }
        int Order { get; set; }
        bool IsFactory { get; set; }
        /// <summary>
        /// Takes the part's raw bytes and returns the part built from them.
        /// </summary>
        IPart LoadPartEntry(byte[] APartData);
        /// <summary>
        /// Returns a client data table, the same kind IStyleSizeQuery.QueryStyleSize returns for a
        /// style.
        /// </summary>
        IClientDataTable GetStyleSizeList();
    }
}
