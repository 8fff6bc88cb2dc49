/*
 * COM-visible dual interface exposing read-only string metadata about a plugin program: its
 * identity, authorship, versioning, and the class and file behind it.
 */
using System;
using System.Runtime.InteropServices;

namespace Albelia.PartPlatform.Common.PartModel
{
    [ComVisible(true), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IProgramMetaInfo
    {
        string Name { get; }
        string Author { get; }
        string ClassName { get; }
        string PlugFileName { get; }
        string PluginID { get; }
        string Version { get; }
        string Description { get; }
        string Date { get; }

        string ProgramName { get; }
    }
}
