/*
 * Adds no members of its own; it only chains construction to CBaseDataSyncController.
 */
using System.Data.SqlClient;
using quaveTia.Common;
using quaveTia.Common.Data;
using Albelia.PartPlatform.Common;
using Albelia.PartPlatform.Common.Entity;
using Albelia.PartPlatform.Common.Interfaces;

namespace Albelia.PartPlatform.Services
{
    public class CBasePublishController : CBaseDataSyncController
    {
        public CBasePublishController()
            : base()
        {
        }
    }
}
