/*
 * Prices a part through a fixed sequence that works on the base class's shared m_MaterialPrice and
 * m_PriceParams. It resolves the brand, fetches the material market price, copies weight and price
 * grade into the parameters, loads labour and price parameters from the partition data service,
 * recalculates the unit amount, and finally computes the price. Exceptions from any step are
 * recorded on the caller's error object instead of being thrown.
 */
using System;
using Albelia.PartPlatform.Common.PartModel;
using quaveTia.Common;

namespace Albelia.PartPlatform.Services
{
    /// <summary>
    /// 计算零件价格
    /// </summary>
    public class CCalculateCustomPrice : CBasePriceCalculate
    {
        /// <summary>
        /// 默认构造函数
        /// </summary>
        public CCalculateCustomPrice()
            : base()
        {

        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="ASysConfigRole"></param>
        /// <param name="ABrandID"></param>
        /// <param name="ADataSvc"></param>
        public CCalculateCustomPrice(ISysConfigRole ASysConfigRole, string ABrandID, IDataAccess ADataSvc)
            : base(ASysConfigRole, ABrandID, ADataSvc)
        {
        }

        /// <summary>
        /// 计算零件价格
        /// </summary>
        /// <param name="AccountCode"></param>
        /// <param name="APart">零件对象</param>
        /// <param name="AErrorObj"></param>
        public override void CalculatePartPrice(string AccountCode, ref IPart APart, ref CErrorMsg AErrorObj)
        {
            IErrorMsg err = AErrorObj as IErrorMsg;
            string BrandID = string.Empty,tempstr = string.Empty;

            // Both objects are fields reused across calls, so they are reset before each part to
            // keep values from a previous part out of this one.
            m_MaterialPrice.Init();
            m_PriceParams.Init();

            try
            {

                // Parts branded "albelia" are priced under the account's own code, and any other
                // brand is used as given. CheckBrandID applies the same rule.
                if (CCommonOperation.StringEquals(APart.BrandID, "albelia"))
                {
                    BrandID = AccountCode;
                }
                else
                {
                    BrandID = APart.BrandID;
                }

                //1.0 获取材料市场价格
                GetMaterialPrice(BrandID, AccountCode,ref APart, ref m_MaterialPrice, ref AErrorObj);  
                //2.0 获取参与公式计算的参数值
                //参与公式计算的参数分三部分:
                //2.1 重量
                if (m_MaterialPrice.IsHasMaterial)
                {
                    m_PriceParams.Weight = m_MaterialPrice.Weight;
                    m_PriceParams.PriceGrade = m_MaterialPrice.PriceGrade;
                }
                else
                {
                    // When no material is found, weight and grade are zeroed explicitly rather
                    // than left at whatever GetMaterialPrice produced.
                    m_PriceParams.Weight = 0;
                    m_PriceParams.PriceGrade = 0;
                }

                //2.2 获取工时及价格参数
                m_PartitionDataServ.GetPriceParams(BrandID, AccountCode, APart, ref m_PriceParams, ref AErrorObj);

                //2.3 重新计算单价
                CalculateSingleAmount(BrandID, AccountCode,ref APart, ref m_PriceParams, ref AErrorObj);

                //3.0 计算价格
                CalculatePrice(ref APart, ref m_PriceParams, ref AErrorObj);

            }
            catch (Exception E)
            {
                // err is AErrorObj viewed as IErrorMsg, so the exception is recorded on the
                // caller's object; steps after the one that threw are skipped.
                m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", E.Message, E, ref err);
            }
        }

        /// <summary>
        /// Returns the account code when the part's brand matches "albelia" under StringEquals, and
        /// otherwise returns the part's brand unchanged.
        /// </summary>
        private string CheckBrandID(IPart APart, string AccountCode)
        {
            string BrandID = string.Empty;

            if (CCommonOperation.StringEquals(APart.BrandID, "albelia"))
            {
                BrandID = AccountCode;
            }
            else
            {
                BrandID = APart.BrandID;
            }
            return BrandID;
        }
    }
}
