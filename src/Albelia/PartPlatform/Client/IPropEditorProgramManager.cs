/*
 * Declares the service that reads property editor plugin entries from an assembly.
 */
using System.Runtime.InteropServices;

namespace Albelia.PartPlatform.Client
{
    /// <summary>
    /// Loads property editor plugins.
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IPropEditorProgramManager
    {
        /// <summary>
        /// Takes an assembly file name and returns the entries found.
        /// </summary>
        IProgramMetaInfoList GetPropEditorMetaInfo(string AasmFileName);
    }
}
