/*
 * COM-visible dual interface giving read-only, counted, indexed access to part templates.
 */
using System.Runtime.InteropServices;

namespace Albelia.PartPlatform.Common.PartModel
{
    [ComVisible(true), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IPartTemplateList
    {
        int Count { get; }
        IPartTemplate this[int AIndex] { get; }
    }
}
