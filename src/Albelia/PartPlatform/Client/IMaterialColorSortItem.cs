/*
 * Flat record of one material color sort: caption, code, ID, parent sort ID and minor index, with
 * its colors exposed through ColorCount and an indexer.
 */
using Albelia.PartPlatform.Common;
using Albelia.PartPlatform.Client.PartService;
using quaveTia.Common;
using quaveTia.Client.Common;
using System.Runtime.InteropServices;

namespace Albelia.PartPlatform.Client
{
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IMaterialColorSortItem
    {
        string Caption { get; set; }

        string Code { get; set; }

        int ColorCount { get; }

        bool HasChildren { get; set; }

        string ID { get; set; }

        int MinorIndex { get; set; }

        IMaterialColor this[int AIndex] { get; }

        string ParentSortID { get; set; }
    }
}
