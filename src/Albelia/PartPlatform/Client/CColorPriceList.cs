/*
 * Typed list of color prices exposed through IColorPriceList, whose indexer returns null instead
 * of throwing for an out-of-range index.
 */
namespace Albelia.PartPlatform.Client
{
    using quaveTia.Common;
    using quaveTia.Client.Common;
    using System;
    using System.Runtime.InteropServices;

    [ClassInterface(ClassInterfaceType.None)]
    public class CColorPriceList : CBaseListEx<CColorPrice>, IColorPriceList, IEAI
    {
        public IColorPrice this[int AIndex]
        {
            get
            {
                // With Count 3, indices 0 to 2 return items, while -1 or 3 return null.
                if ((AIndex >= 0) && (AIndex < base.Count))
                {
                    return base[AIndex];
                }
                return null;
            }
        }
    }
}
