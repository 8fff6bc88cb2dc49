/*
 * Declares the manager that creates, adds, removes and saves product styles and answers style
 * lists for a brand, catalog and designer, optionally narrowed by size.
 */
using System.Runtime.InteropServices;
using quaveTia.Common;

namespace Albelia.PartPlatform.Client
{
    /// <summary>
    /// The product styles of a brand.
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IProductStyleManager
    {
        /// <summary>
        /// Returns a new style object; Add and Save take style objects and report success.
        /// </summary>
        IProductStyle CreateStyle();
        bool Add(IProductStyle AStyle);
        bool Remove(IProductStyle AStyle);
        /// <summary>
        /// Despite the name, removes by style ID string, not by index.
        /// </summary>
        bool RemoveAt(string AStyleID);
        /// <summary>
        /// Removes every style held in the given list.
        /// </summary>
        bool RemoveStyles(IProductStyleList AProductStyleList);
        bool Save(IProductStyle AStyle);
        IProductStyleList QuerySpecifityBrandStyle(string ABrandID);
        IProductStyleList QueryStyle(string ABrandID, string ACatalogID, string ADesignerID);
        /// <summary>
        /// Same as the three-ID query, with a width and a height added.
        /// </summary>
        IProductStyleList QueryStyle(string ABrandID, string ACatalogID, string ADesignerID, int AWidth, int AHeight);
    }
}
