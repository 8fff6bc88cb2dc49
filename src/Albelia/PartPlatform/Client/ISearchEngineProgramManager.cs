/*
 * Declares the service that reads search engine plugin entries and creates a search engine plugin.
 */
using System.Runtime.InteropServices;

namespace Albelia.PartPlatform.Client
{
    /// <summary>
    /// Loads search engine plugins.
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ISearchEngineProgramManager
    {
        /// <summary>
        /// Both calls take the same full plugin name; this one returns entries, GetObject the
        /// plugin itself.
        /// </summary>
        IProgramMetaInfoList GetPlugInMetaInfo(string strPlugInFullName);
        ISearchEnginePlugin GetObject(string strPlugInFullName);
    }
}
