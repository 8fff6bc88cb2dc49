using System;
using System.Runtime.InteropServices;

#if CF_3_5 || CF_2_0
using System.Data.Common;
#endif

using quaveTia.Common;

namespace Albelia.Common.AppServices
{
    [Serializable]
    [ClassInterface(ClassInterfaceType.None)]
    public class DranoMexPathConfigHelper : CSoftPathConfigHelper, IDranoMexPathConfig
    {
    }
}
