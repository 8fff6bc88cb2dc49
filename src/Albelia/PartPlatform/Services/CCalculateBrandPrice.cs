using System;
using Albelia.PartPlatform.Common.PartModel;
using quaveTia.Common;

namespace Albelia.PartPlatform.Services
{
    /// <summary>
    /// 计算品牌零件价格: a part of any brand but the house brand is priced from its own brand's
    /// material and price tables, and only when those give the part an own price
    /// (CBasePriceCalculate.CalculatePartPrice). CBrandPriceManager sends every such part here.
    /// </summary>
    public class CCalculateBrandPrice : CBasePriceCalculate
    {
        /// <summary>
        /// 默认构造函数
        /// </summary>
        public CCalculateBrandPrice()
            : base()
        {
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="ASysConfigRole"></param>
        /// <param name="ABrandID"></param>
        /// <param name="ADataSvc"></param>
        public CCalculateBrandPrice(ISysConfigRole ASysConfigRole, string ABrandID, IDataAccess ADataSvc)
            : base(ASysConfigRole, ABrandID, ADataSvc)
        {
        }
    }
}
