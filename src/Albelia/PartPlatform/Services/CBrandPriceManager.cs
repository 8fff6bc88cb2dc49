/*
 * Routes a part's price calculation to one of two calculators chosen by the part's BrandID. Both
 * calculators are created in the constructor with the same config role, brand and data access.
 * Exceptions thrown by the chosen calculator are passed to the base class's ErrorTransact with the
 * caller's error object.
 */
using System;

using quaveTia.Common;
using Albelia.PartPlatform.Common.PartModel;

namespace Albelia.PartPlatform.Services
{
    public class CBrandPriceManager : CBaseDBManager,ICalculatePrice
    {
        private CCalculateBrandPrice m_BrandPriceCalculate;
        private CCalculateCustomPrice m_CustomerPriceCalculate;
        private ICalculatePrice m_CurrCalculatePriceSvc=null;//当前正在使用的计价服务

        public CBrandPriceManager()
        { }

        /// <summary>
        /// Only this constructor creates the calculators; after the parameterless one, both stay
        /// null.
        /// </summary>
        public CBrandPriceManager(ISysConfigRole ASysConfigRole, string ABrandID, IDataAccess ADataSvc)
            :
            base(ASysConfigRole, ABrandID, ADataSvc)
        {
            m_BrandPriceCalculate = new CCalculateBrandPrice(ASysConfigRole, ABrandID, ADataSvc);
            m_CustomerPriceCalculate = new CCalculateCustomPrice(ASysConfigRole, ABrandID, ADataSvc);
        }

        private ICalculatePrice GetCurrSvc(string ABrandID)
        {
            ICalculatePrice svc = null;
            // Only BrandID "albelia" goes to customer pricing. Every other brand goes to brand
            // pricing.
            if (CCommonOperation.StringEquals(ABrandID, "albelia"))
            {
                svc = m_CustomerPriceCalculate;
            }
            else
            {
                svc = m_BrandPriceCalculate;
            }
            return svc;
        }

        #region ICalculatePrice 成员
        public void CalculatePartPrice(string AccountCode, ref IPart APart, ref CErrorMsg AErrorObj)
        {
            IErrorMsg tmpMsgEntity = AErrorObj;

            // The service is chosen from the part's BrandID, not from the brand given to the
            // constructor.
            ICalculatePrice svc = GetCurrSvc(APart.BrandID);
            try
            {
                svc.CalculatePartPrice(AccountCode, ref APart, ref AErrorObj);
            }

            catch (Exception ex)
            {
                base.ErrorTransact(ex, ref tmpMsgEntity);
            }
        }
        #endregion

    }
}
