/*
 * Dual COM interface for the per-part record that IOInfos returns. Every field is a read-write
 * string, the dimensions included.
 */
namespace TalbeRex
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IYDSIO
    {
        string ID { get; set; }
        string Depth { get; set; }
        string Height { get; set; }
        string Name { get; set; }
        string Path { get; set; }
        string Width { get; set; }
        string IOSort { get; set; }
    }
}
