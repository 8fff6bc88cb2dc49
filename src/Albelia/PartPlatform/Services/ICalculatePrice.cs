/*
 * Contract for pricing a part for an account code, with the part and the error object passed by
 * ref.
 */
using Albelia.PartPlatform.Common.PartModel;
using quaveTia.Common;

namespace Albelia.PartPlatform.Services
{
    public interface ICalculatePrice
    {
        //计算板件价格
        void CalculatePartPrice(string AccountCode, ref IPart APart, ref CErrorMsg AErrorObj);
    }
}
