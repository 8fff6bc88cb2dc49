/*
 * Dual COM interface for the record that GetMaterialInfo returns, with four read-write string
 * fields.
 */
namespace TalbeRex
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IYDSMaterial
    {
        string Code { get; set; }
        string MatParam { get; set; }
        string Name { get; set; }
        string TextureBitmap { get; set; }
    }
}
