/*
 * Calculates a part's price from database tables reached through an IBrandPriceDataService.
 * CalculatePartPrice resets the shared material and price-parameter entities, picks the brand
 * whose tables are used, and reads the material price grade from the part's color. It then loads
 * the pricing parameters and, when the part has its own price, computes the unit count from up to
 * three part dimensions and then the price. The price is written back into the part's properties
 * as "_Price" and "_PriceUnit". Exceptions inside the steps are caught and recorded in the
 * caller's error object.
 */
using System;
using System.Data;

using quaveTia.Common;

using Albelia.PartPlatform.Common.PartModel;


namespace Albelia.PartPlatform.Services
{
    public class CBasePriceCalculate : CBaseDBManager, ICalculatePrice
    {
        /// <summary>
        /// Both entities are fields reused by every call, which is why CalculatePartPrice resets
        /// them with Init before each calculation.
        /// </summary>
        protected CMaterialPriceEntity m_MaterialPrice = null; //材料价格定义
        protected CPriceParamsEntity m_PriceParams = null; //价格参数定义
        protected IBrandPriceDataService m_PartitionDataServ = null; //数据访问服务

        public CBasePriceCalculate()
        {
        }

        public CBasePriceCalculate(ISysConfigRole ASysConfigRole, String ABrandID, IDataAccess ADataSvc)
            :
            base(ASysConfigRole, ABrandID, ADataSvc)
        {
            // Only this constructor runs InitPrice; the parameterless one leaves the entities and
            // the data service null.
            this.InitPrice();
        }

        /// <summary>
        /// 初始化计价参数
        /// </summary>
        private void InitPrice()
        {
            m_MaterialPrice = new CMaterialPriceEntity();
            m_PriceParams = new CPriceParamsEntity();
            // The data service comes from CDataFactory.instance and is initialized with this
            // manager's config role and data access; if it is null, no initialization is done.
            m_PartitionDataServ = CDataFactory.instance;
            if (m_PartitionDataServ != null)
            {
                m_PartitionDataServ.InitService(null, this.m_SysConfigRole, this.m_DataSvc);
            }
        }

        /// <summary>
        /// 计算零部件金额
        /// </summary>
        /// <param name="AccountCode">帐套代码</param>
        /// <param name="APart">零部件对象</param>
        /// <param name="AErrorObj">返回信息</param>
        public virtual void CalculatePartPrice(string AccountCode, ref IPart APart, ref CErrorMsg AErrorObj)
        {
            // Errors are written through this IErrorMsg-typed local so that it can be passed by
            // ref to the error manager.
            IErrorMsg tmpMsgEntity = AErrorObj;

            string tmpBrandID = string.Empty;
            this.m_MaterialPrice.Init();
            this.m_PriceParams.Init();

            try
            {
                // "albelia" parts are priced against tables for the account code. Every other brand
                // uses its own BrandID.
                if (CCommonOperation.StringEquals(APart.BrandID, "albelia"))
                {
                    tmpBrandID = AccountCode;//yours机型，需要判断定制机型
                }
                else
                {
                    tmpBrandID = APart.BrandID; //其他机型，按机型计算
                }
                //得到该类型零部件的材料的参数
                GetMaterialPrice(tmpBrandID, AccountCode, ref APart, ref m_MaterialPrice, ref AErrorObj);

                // Without a material match the weight is 0 and the price grade is 1;
                // GetPriceParams runs after this and receives the entity by ref.
                if (this.m_MaterialPrice.IsHasMaterial == true)
                {
                    m_PriceParams.Weight = m_MaterialPrice.Weight;
                    m_PriceParams.PriceGrade = m_MaterialPrice.PriceGrade;
                }
                else
                {
                    m_PriceParams.Weight = 0;
                    m_PriceParams.PriceGrade = 1;
                }

                //得到该种类零部件计价的参数
                this.m_PartitionDataServ.GetPriceParams(tmpBrandID, AccountCode, APart, ref this.m_PriceParams, ref AErrorObj);

                // Parts whose parameters have no own price get no "_Price" property from this
                // call.
                if (m_PriceParams.HasOwnPrice == true)
                {
                    CalculateSingleAmount(tmpBrandID, AccountCode, ref APart, ref m_PriceParams, ref AErrorObj);
                    CalculatePrice(ref APart, ref m_PriceParams, ref AErrorObj);
                }
            }

            catch (Exception ex)
            {
                // Recorded as Error_SysException with the exception's message; the part keeps
                // whatever properties were set before the failure.
                m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", ex.Message, ex, ref tmpMsgEntity);
            }
        }
        //根据回归的帐户，来选择需要访问材料价格的表
        private string CheckBrandID(IPart APart , string AccountCode)
        {
            string tmpBrandID;
            if (CCommonOperation.StringEquals(APart.BrandID, "albelia"))
            {
                tmpBrandID = AccountCode;//yours机型，需要判断定制机型
            }
            else
            {
                tmpBrandID = APart.BrandID; //其他机型，按机型计算
            }
            return tmpBrandID;
        }

        /// <summary>
        /// 获取默认材质参数
        /// </summary>
        /// <param name="ABrandID">机型</param>
        /// <param name="AUserAccounts">帐套</param>
        /// <param name="APart">零部件对象</param>
        /// <param name="AMaterialPrice">材料价格定义</param>
        protected virtual void GetMaterialPrice(String ABrandID, String AUserAccounts, ref IPart APart, ref CMaterialPriceEntity AMaterialPrice, ref CErrorMsg AErrorObj)
        {
            IErrorMsg tmpMsgEntity = AErrorObj;
            try
            {
                // The lookup needs a data access object and a non-empty "color" property;
                // otherwise the entity keeps the values set by Init.
                if (this.DataSvc != null)
                {
                    string tmpColor = string.Empty;
                    APart.Properties.SafeGetValue("color", ref tmpColor);
                    if (!string.IsNullOrEmpty(tmpColor))
                    {
                        DataTable dt = null;
                        // The result is applied only when the query reports success.
                        if (this.m_PartitionDataServ.QueryMaterialPrice(ABrandID, AUserAccounts, tmpColor, out dt, ref AErrorObj))
                        {
                            SetMaterialPrice(dt,ref AMaterialPrice); 
                            
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", ex.Message, ex, ref tmpMsgEntity);
            }
        }

        private void SetMaterialPrice(DataTable AdtbResult, ref CMaterialPriceEntity AMaterialPrice)
        {
            DataTable dt = AdtbResult;
            // Only the first row is used, and only its m_pricegrade; an empty or null table leaves
            // IsHasMaterial as Init left it.
            if (dt != null && dt.Rows.Count > 0)
            {
                DataRow item = dt.Rows[0];
                AMaterialPrice.PriceGrade = ExConvert.ToByte(item["m_pricegrade"]);
                AMaterialPrice.IsHasMaterial = true;
            }
        }

        /// <summary>
        /// 计算价格单位个数
        /// </summary>
        /// <param name="APart">零部件对象</param>
        /// <param name="APriceParams">价格参数定义</param>
        protected virtual void CalculateSingleAmount(string ABrandID, string AUserAccounts, ref IPart APart, ref CPriceParamsEntity APriceParams, ref CErrorMsg AErrorObj)
        {
            IErrorMsg tmpMsgEntity = AErrorObj;
            if (this.DataSvc != null)
            {
                try
                {
                    // A dimension whose property name in Calculate1 to Calculate3 is empty stays
                    // 0, so SingleBulk is 0 unless all three are read, while GetSingleAmount uses
                    // whichever lengths are non-zero.
                    double tmpXLen = 0;
                    double tmpYLen = 0;
                    double tmpZLen = 0;

                    if (!string.IsNullOrEmpty(APriceParams.Calculate1))
                    {
                        APart.Properties.SafeGetValue(APriceParams.Calculate1, ref tmpXLen);
                    }
                    if (!string.IsNullOrEmpty(APriceParams.Calculate2))
                    {
                        APart.Properties.SafeGetValue(APriceParams.Calculate2, ref tmpYLen);
                    }
                    if (!string.IsNullOrEmpty(APriceParams.Calculate3))
                    {
                        APart.Properties.SafeGetValue(APriceParams.Calculate3, ref tmpZLen);
                    }
                    APriceParams.SingleBulk = tmpXLen * tmpYLen * tmpZLen;

                    if (APriceParams.IsAdjustSize == true)
                    {
                        DataTable tmpAdjustSizeTb = null;
                        this.m_PartitionDataServ.GetAdjustsize(ABrandID, AUserAccounts, APriceParams.AdjustSizeModeID, out tmpAdjustSizeTb, ref AErrorObj);
                        // If size adjustment is on but the table is empty, the unadjusted lengths
                        // are used.
                        if (tmpAdjustSizeTb != null && tmpAdjustSizeTb.Rows.Count > 0)
                        {
                            double tmpAdjustXLen = 0;
                            double tmpAdjustYLen = 0;
                            double tmpAdjustZLen = 0;
                            // Each length is replaced by the smallest table size for its property
                            // name that is at least as large.
                            tmpAdjustXLen = GetAdjustSize(APriceParams.Calculate1, tmpXLen, tmpAdjustSizeTb);
                            tmpAdjustYLen = GetAdjustSize(APriceParams.Calculate2, tmpYLen, tmpAdjustSizeTb);
                            tmpAdjustZLen = GetAdjustSize(APriceParams.Calculate3, tmpZLen, tmpAdjustSizeTb);

                            this.GetSingleAmount(ABrandID, ref APriceParams, tmpAdjustXLen, tmpAdjustYLen, tmpAdjustZLen);
                        }
                        else
                        {
                            this.GetSingleAmount(ABrandID, ref APriceParams, tmpXLen, tmpYLen, tmpZLen);
                        }
                    }
                    else
                    {
                        this.GetSingleAmount(ABrandID, ref APriceParams, tmpXLen, tmpYLen, tmpZLen);
                    }
                    // Weight is scaled by the unit count; e.g. weight 2.5 and SingleAmount 4 give
                    // 10.
                    APriceParams.Weight = APriceParams.SingleAmount * APriceParams.Weight;
                }
                catch (Exception ex)
                {
                    // The unit count is zeroed, so CalculatePrice then multiplies Price by 0.
                    APriceParams.SingleAmount = 0;
                    m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", ex.Message, ex, ref tmpMsgEntity);
                }
            }
            else
            {
                // Without a data access object no amount is computed and Error_GetMaterialPrice is
                // recorded; SingleAmount keeps its earlier value.
                m_ErrorManager.SetDynamicErrorMsgEntity("Error_GetMaterialPrice", "Need DataSvc object.", null, ref tmpMsgEntity);
            }
        }

        private double GetAdjustSize(string ASizeSpec, double ASourValue, DataTable ATable)
        {
            double result = ASourValue;
            // The Select filter takes rows for this size spec whose m_size_value is not below the
            // source length, smallest first; single quotes in the spec are doubled to escape them.
            // Example: sizes 600, 800 and 1000 with length 730 give 800, and a length above 1000
            // is kept as is.
            string tmpExp = "({0} = '{1}') and ({2} >= {3}) ";
            string exp = string.Format(tmpExp, "m_size_spec", (ASizeSpec ?? string.Empty).Replace("'", "''"), "m_size_value", ASourValue);
            DataRow[] rows = ATable.Select(exp, "m_size_value asc");
            if (rows.Length > 0)
            {
                result = ExConvert.ToDouble(rows[0]["m_size_value"]);
            }
            return result;
        }

        /// <summary>
        /// 获取单项个数
        /// </summary>
        /// <param name="ABrandID"></param>
        /// <param name="APriceParams"></param>
        /// <param name="AXLen"></param>
        /// <param name="AYLen"></param>
        /// <param name="AZLen"></param>
        protected virtual void GetSingleAmount(string ABrandID, ref CPriceParamsEntity APriceParams, double AXLen, double AYLen, double AZLen)
        {
            double tmpSingleAmount = 0;
            string tmpExpressions = string.Empty;

            // Zero lengths are left out of the product. All three non-zero are multiplied;
            // otherwise the first non-zero pair in X·Y, X·Z, Y·Z order; otherwise the single
            // non-zero length; all zero gives 0. E.g. X 2, Y 3, Z 0 give 6.
            if ((AXLen != 0) && (AYLen != 0) && (AZLen != 0))
            {
                tmpSingleAmount = AXLen * AYLen * AZLen;
            }
            else if ((AXLen != 0) && (AYLen != 0))
            {
                tmpSingleAmount = AXLen * AYLen;
            }
            else if ((AXLen != 0) && (AZLen != 0))
            {
                tmpSingleAmount = AXLen * AZLen;
            }
            else if ((AYLen != 0) && (AZLen != 0))
            {
                tmpSingleAmount = AYLen * AZLen;
            }
            else if ((AXLen != 0) && (AYLen == 0) && (AZLen == 0))
            {
                tmpSingleAmount = AXLen;
            }
            else if ((AXLen == 0) && (AYLen != 0) && (AZLen == 0))
            {
                tmpSingleAmount = AYLen;
            }
            else if ((AXLen == 0) && (AYLen == 0) && (AZLen != 0))
            {
                tmpSingleAmount = AZLen;
            }

            // An empty unit expression counts as 1; one rejected by CRpnExpression.IsRight becomes
            // 0, which makes the amount 0.
            if (APriceParams.UnitExpressions.Trim().Equals(string.Empty))
            {
                APriceParams.UnitExpressions = "1";
            }
            else if (!CRpnExpression.IsRight(APriceParams.UnitExpressions))
            {
                APriceParams.UnitExpressions = "0";//表达式有错误，不做任何处理
            }

            // The amount is multiplied by the unit expression and evaluated, e.g. 6 and "1" give
            // "6*(1-0)" = 6.
            tmpExpressions = tmpSingleAmount.ToString().Trim() + "*(" + APriceParams.UnitExpressions + "-0)";
            APriceParams.SingleAmount = CRpnExpression.GetValue(tmpExpressions);

            // Amounts under MinCount are raised to MinCount, rounded by ExConvert.Round to 2
            // places in rtUp mode.
            if (APriceParams.SingleAmount < APriceParams.MinCount)
            {
                APriceParams.SingleAmount = ExConvert.Round(APriceParams.MinCount, 2, ERoundingType.rtUp);
            }
        }

        /// <summary>
        /// 计算零部件价格
        /// </summary>
        /// <param name="APart">零部件对象</param>
        /// <param name="APriceParams">价格参数定义</param>
        protected virtual void CalculatePrice(ref IPart APart, ref CPriceParamsEntity APriceParams, ref CErrorMsg AErrorObj)
        {
            // The price is the unit count times the unit price, then adjusted by the Pricecarry
            // mode.
            double tmpPrice = APriceParams.SingleAmount * APriceParams.Price;
            //精度修正
            tmpPrice = CorrectPricecarry(tmpPrice, APriceParams.Pricecarry);

            APart.Properties.Add("_Price", tmpPrice);
            APart.Properties.Add("_PriceUnit", APriceParams.CalculateUnit);
        }

        /// <summary>
        /// 精度修正
        /// </summary>
        /// <returns></returns>
        protected virtual double CorrectPricecarry(double APrice, int AMode)
        {
            double tmpPrice = 0;
            // Mode 0 rounds to 2 places with rtUp. Modes 1, 2 and 3 raise any amount with a
            // remainder to the next multiple of 10, 100 or 1000, e.g. mode 1 turns 123.4 into 130
            // and leaves 120 as 120. Any other mode returns 0.
            switch (AMode)
            {
                case 0:
                    tmpPrice = ExConvert.Round(APrice, 2, ERoundingType.rtUp);
                    break;
                case 1:
                    // Truncation drops to the lower multiple, and the remainder check decides
                    // whether to step up by one.
                    tmpPrice = Math.Truncate(APrice / 10.0) * 10;
                    if (APrice - tmpPrice > 0)
                    {
                        tmpPrice = Math.Truncate(APrice / 10 + 1);
                        tmpPrice = ExConvert.Round(tmpPrice * 10, 2, ERoundingType.rtUp);
                    }
                    break;
                case 2:
                    tmpPrice = Math.Truncate(APrice / 100.0) * 100;
                    if (APrice - tmpPrice > 0)
                    {
                        tmpPrice = Math.Truncate(APrice / 100 + 1);
                        tmpPrice = ExConvert.Round(tmpPrice * 100, 2, ERoundingType.rtUp);
                    }
                    break;
                case 3:
                    tmpPrice = Math.Truncate(APrice / 1000.0) * 1000;
                    if (APrice - tmpPrice > 0)
                    {
                        tmpPrice = Math.Truncate(APrice / 1000 + 1);
                        tmpPrice = ExConvert.Round(tmpPrice * 1000, 2, ERoundingType.rtUp);
                    }
                    break;
            }
            return tmpPrice;
        }
    }
}
