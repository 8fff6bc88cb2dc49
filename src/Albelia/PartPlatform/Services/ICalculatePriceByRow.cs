/*
 * Pricing contract like ICalculatePrice, except that it takes a DataRow by ref instead of an
 * IPart.
 */
using Albelia.PartPlatform.Common.PartModel;
using quaveTia.Common;
using System.Data;

namespace Albelia.PartPlatform.Services
{
    public interface ICalculatePriceByRow
    {
        //计算板件价格
        void CalculatePartPrice(string AccountCode, ref DataRow ARow, ref CErrorMsg AErrorObj);
    }
}
