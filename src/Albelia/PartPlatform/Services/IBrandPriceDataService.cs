/*
 * Contract for a price data service that receives user, system config role and data access objects
 * through InitService. It is then queried by brand and user account for material prices by color
 * code, for price parameters of a part or a part code, and for adjust-size data of an adjust mode.
 * Tables come back through out parameters and errors through a ref CErrorMsg.
 */
using System.Data;
using quaveTia.Common;
using Albelia.PartPlatform.Common.PartModel;

namespace Albelia.PartPlatform.Services
{
    public interface IBrandPriceDataService
    {
        void InitService(quaveTia.Common.IUserInfo AUserInfo, quaveTia.Common.ISysConfigRole ASysConfigRole, quaveTia.Common.IDataAccess ADataAccess);

        bool QueryMaterialPrice(string ABrandID,
            string AUserAccounts, 
            string AColorCode, 
            out DataTable AdtbResult,
            ref CErrorMsg AErrorObj);

        void GetPriceParams(string ABrandID, string AUserAccounts, IPart APart, ref CPriceParamsEntity APriceParams, ref CErrorMsg AErrorObj);

        void GetPriceParams(string ABrandID, string AUserAccounts, string APartCode, ref CPriceParamsEntity APriceParams, ref CErrorMsg AErrorObj);

        void GetAdjustsize(string ABrandID,
            string AUserAccounts,
            long AAdjustModeID,
            out DataTable AdtbResult,
            ref CErrorMsg AErrorObj);
    }
}
