/*
 * Declares the service that finds the shape plugins in an assembly file and loads one shape
 * plugin.
 */
using System.Runtime.InteropServices;

namespace Albelia.PartPlatform.Client
{
    /// <summary>
    /// Loads part shape plugins.
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IPartShapePlugInManager
    {
        /// <summary>
        /// Takes the file name of an assembly and returns the shape plugin entries found in it, as
        /// a list read through Count and the indexer.
        /// </summary>
        IPartShapeMetaInfoList GetShapeMetaInfo(string AasmFileName);
        /// <summary>
        /// Takes a program name rather than a file name and returns the shape plugin loaded for it.
        /// </summary>
        IPartShapePlugin LoadPlugIn(string AProgramName);
    }
}
