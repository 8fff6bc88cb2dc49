/*
 * Specialises the base price calculation for parts with a brand of their own. The override clears
 * the row's price and money columns, loads the property table and requires a non-empty part code.
 * It then sets the price grade from the color and loads rule parameters for the row's brand ID as
 * stored. A standard-size price matching the D1, D2 and D3 properties and the color wins first and
 * goes straight to CalculatePrice. Otherwise a color price overrides the rule price, and if
 * neither gives one, the part's own price property is used; quantity and total are computed only
 * when HasOwnPrice ends up set.
 */
using System;
using System.Data;
using System.Text;

using quaveTia.Common;
using quaveTia.Common.Data;

namespace Albelia.PartPlatform.Services
{
    /// <summary>
    /// Inherits the property lookup, material lookup, quantity and carry logic unchanged; only the
    /// pricing flow and the size and color price matches are its own.
    /// </summary>
    public class CCalculateLocalBrandPrice : CBaseLocalPriceCalculate
    {
        #region 构造函数

        /// <summary>
        /// 默认构造器
        /// </summary>
        public CCalculateLocalBrandPrice()
        { 
        }

        /// <summary>
        /// 带参数构造器
        /// </summary>
        public CCalculateLocalBrandPrice(ISysConfigRole ASysConfigRole, string ABrandID, IDataAccess ADataSvc)
            : base(ASysConfigRole, ABrandID, ADataSvc)
        {
        }

        #endregion

        #region 公有方法(IBrandPriceCalculate)

        /// <summary>
        /// 部件价格计算
        /// </summary>
        /// <param name="AccountCode">登录者账户信息</param>
        /// <param name="ARow">部件</param>
        /// <param name="AErrorObj">返回错误信息,如果返回错误不为空,上级调用应该根据错误信息进行操作</param>
        public override void CalculatePartPrice(string AccountCode, ref DataRow ARow, ref CErrorMsg AErrorObj)
        {
            IErrorMsg errObj = AErrorObj;

            // The brand ID is used as stored in the row; unlike the base flow, ALBELIA_BRAND_ID is
            // not replaced by the account code.
            string sPartBrandID = ARow[CSchema.PartField.brand_id].ToString();

            // Price and money are cleared first, so a part that ends without a price shows 0
            // rather than an earlier value.
            ARow[CSchema.PartField.price] = 0;
            ARow[CSchema.PartField.money] = 0;

            byte[] btyBufer = ExConvert.ToBytes(ARow[CSchema.PartField.properties]);

            // A row without a properties blob keeps only those cleared columns, and no error is
            // recorded.
            if (btyBufer != null)
            {
                m_PartPropertyTable = ExDataTable.SetData(btyBufer);

                //初始化
                m_MaterialPrice.Init();
                m_PriceParams.Init();

                try
                {
                    String ssPartcode = GetPropValue(CPartKey.code, m_PartPropertyTable);
                    // Without a part code nothing more happens, and no error is recorded.
                    if (ssPartcode != null && ssPartcode.Length > 0)
                    {
                        // The data access captured here is disposed in the finally below once this
                        // part's pricing ends, whether it succeeded or threw.
                        IDataAccess ss = this.DataSvc;

                        try
                        {
                            //获得材质
                            GetMaterialPrice(sPartBrandID, AccountCode, ref ARow, ref m_MaterialPrice, ref AErrorObj);

                            // Unlike the base flow, no weight is copied from the material.
                            if (true == m_MaterialPrice.IsHasMaterial)
                            {
                                m_PriceParams.PriceGrade = m_MaterialPrice.PriceGrade;
                            }
                            else
                            {
                                //部件无材质，价格等级为'1'
                                m_PriceParams.PriceGrade = 1;
                            }

                            //获得价格参数
                            m_PartitionDataServ.GetPriceParams(sPartBrandID, AccountCode, ssPartcode, ref m_PriceParams, ref AErrorObj);

                            // Logging is switched on for the instance, and the
                            // "CalculatePartPrice:" markers written along the way show how far the
                            // calculation got.
                            m_IsOutputLog = true;
                            this.WriteErrorLog(String.Format("CalculatePartPrice:1"));
                            // The part code is stored so that GetSingleAmount can compare it with
                            // the one code it logs for.
                            m_PriceParams.Code = ssPartcode;

                            // A process mode from the rules wins; only an empty one is taken from
                            // the part's process_mode property, and the result is written to the
                            // row before any price match.
                            if (string.IsNullOrEmpty(m_PriceParams.ProcessMode))
                            {
                                m_PriceParams.ProcessMode = GetPropValue(CPartKey.process_mode, m_PartPropertyTable);
                            }

                            ARow[CSchema.PartField.process_mode] = m_PriceParams.ProcessMode;

                            // A standard-size match has already set Price and a quantity of 1, so
                            // it skips CalculateSingleAmount and the color and own-price
                            // fallbacks.
                            if (MatchStandedSize(AccountCode, ref ARow, ref m_PriceParams, ref AErrorObj) == true)
                            {
                                CalculatePrice(ref ARow, ref m_PriceParams, ref AErrorObj);
                            }
                            else
                            {
                                //如果没有匹配是否传入颜色属性且颜色属性与颜色清单中的匹配,是则最后的价格使用颜色价格
                                _CheckColorPrice(ref m_PriceParams);

                                // Unlike the base flow, HasOwnPrice is forced to false here when
                                // the own price is missing or not positive, overriding whatever
                                // the rules set.
                                if (m_PriceParams.Price == 0d)
                                {
                                    //供应商属性自带价格
                                    //如果部件没有指定单价,获取自身属性中指定的价格.
                                    //自身属性中指定的单价优先级小于规则指定
                                    string sCustomPrice = GetPropValue(CPartKey.price, m_PartPropertyTable);
                                    double dPrice = 0;

                                    if (!string.IsNullOrEmpty(sCustomPrice))
                                    {
                                        double.TryParse(sCustomPrice, out dPrice);
                                    }

                                    m_PriceParams.Price = dPrice;

                                    if (dPrice > 0)
                                    {
                                        m_PriceParams.HasOwnPrice = true;
                                    }
                                    else
                                    {
                                        m_PriceParams.HasOwnPrice = false;
                                    }
                                }

                                // hasownprice and cai_price are written whether or not a price was
                                // found.
                                ARow[CSchema.PartField.hasownprice] = m_PriceParams.HasOwnPrice;
                                ARow[CSchema.PartField.cai_price] = m_PriceParams.Price;

                                if (m_PriceParams.HasOwnPrice == true)
                                {
                                    CalculateSingleAmount(sPartBrandID, AccountCode, ref ARow, ref m_PriceParams, ref AErrorObj);
                                    CalculatePrice(ref ARow, ref m_PriceParams, ref AErrorObj);
                                    this.WriteErrorLog(String.Format("CalculatePartPrice:2"));
                                }

                                this.WriteErrorLog(String.Format("CalculatePartPrice:3"));
                            }

                        }
                        finally
                        {
                            if (ss != null)
                            {
                                ss.Dispose();
                            }                            
                        }
                    }
                }
                catch (Exception error)
                {
                    //设置错误信息对象
                    m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", error.Message, error, ref errObj);
                }
            }
        }

        #endregion 公有方法(IBrandPriceCalculate)

        #region 私有方法及其扩展
        /// <summary>
        /// 检查颜色价格,如果颜色匹配则使用指定的颜色价格替换掉原有的价格.
        /// </summary>
        /// <param name="APriceParams">价格参数</param>
        private void _CheckColorPrice(ref CPriceParamsEntity APriceParams)
        {
            // Without a color price list the rule price stands; with one, a positive entry for the
            // part's color replaces it, sets the quantity to 1 and marks HasOwnPrice.
            if (APriceParams.ColorPriceList != null)
            {
                //置顶材质属性
                string sColorCode = GetPropValue(CPartKey.color, m_PartPropertyTable);
                double dblColorPrice = _FindColorPrice(APriceParams, sColorCode);

                if (dblColorPrice > 0d) //找到颜色信息时
                {
                    APriceParams.Price = dblColorPrice;
                    APriceParams.SingleAmount = 1;
                    APriceParams.HasOwnPrice = true;
                }
            }
        }

        #endregion

        #region Private Fields

        /// <summary>
        /// Property names read for the three standard-size dimensions.
        /// </summary>
        private struct SSizeKey
        { 
            public const string D1 = "D1";
            public const string D2 = "D2";
            public const string D3 = "D3";
        }

        #endregion

        #region Fun : 检查供应商ID
        /// <summary>
        /// Gives the row's brand ID, or AccountCode when the brand ID equals ALBELIA_BRAND_ID.
        /// </summary>
        private string CheckBrandID(DataRow ARow, string AccountCode)
        {
            string sBrandID = ARow[CSchema.PartField.brand_id].ToString();

            if (CCommonOperation.StringEquals(sBrandID, CCommonDictionary.ALBELIA_BRAND_ID))
            {
                sBrandID = AccountCode;
            }
            return sBrandID;
        }
        #endregion

        #region Fun : 判断是否匹配标准尺寸,如果匹配了直接使用标准尺寸的价格

        protected virtual bool MatchStandedSize(string AccountCode, ref DataRow ARow, ref CPriceParamsEntity APriceParams, ref CErrorMsg AErrorObj)
        {
            bool bIsValid = false;
            IErrorMsg errObj = AErrorObj;

            try
            {
                // Without a size price list there is no match, and the caller goes on to the color
                // and own-price checks.
                if (APriceParams.SizePriceList != null)
                {
                    double dblD1Size = 0.0;
                    double dblD2Size = 0.0;
                    double dblD3Size = 0.0;

                    // Missing or unparsable dimensions become 0 and still take part in the match,
                    // so a list row with 0 in that column can match them.
                    double.TryParse(GetPropValue(SSizeKey.D1, m_PartPropertyTable), out dblD1Size);
                    double.TryParse(GetPropValue(SSizeKey.D2, m_PartPropertyTable), out dblD2Size);
                    double.TryParse(GetPropValue(SSizeKey.D3, m_PartPropertyTable), out dblD3Size);

                    //部件参数都是小数点后保留2位
                    dblD1Size = ExConvert.Round(dblD1Size, 2, ERoundingType.NormalRounding);
                    // Rounding first means that, for example, 600.004 is looked up as 600.
                    dblD2Size = ExConvert.Round(dblD2Size, 2, ERoundingType.NormalRounding);
                    dblD3Size = ExConvert.Round(dblD3Size, 2, ERoundingType.NormalRounding);

                    //置顶材质属性
                    string sColorCode = GetPropValue(CPartKey.color, m_PartPropertyTable);

                    double dblSizePrice = _MakeSizeSpec(APriceParams, dblD1Size, dblD2Size, dblD3Size, sColorCode);

                    //标准尺寸的价格
                    if (dblSizePrice > 0)
                    {
                        //直接传递来的带价格属性
                        ARow[CSchema.PartField.hasownprice] = true;

                        // A price and a quantity of 1 are all that CalculatePrice needs, so the
                        // total equals the list price after the carry mode.
                        APriceParams.Price = dblSizePrice;
                        APriceParams.SingleAmount = 1;

                        bIsValid = true;
                    }
                }
            }
            catch (Exception error)
            {
                // A failure zeroes the quantity and reports no match, so the caller falls through
                // to the color and own-price path, which recomputes the quantity if HasOwnPrice is
                // set.
                APriceParams.SingleAmount = 0;

                m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", error.Message, error, ref errObj);
            }

            return bIsValid;
        }
        #endregion

        #region Fun : 根据大小生成spec串并找到相应的价格,存在价格的用现价,不存在价格的不变
        /// <summary>
        /// Only forwards to _FindStandPrice; 0 means there is no standard price.
        /// </summary>
        private double _MakeSizeSpec(CPriceParamsEntity APriceParams, double D1, double D2, double D3, string AColorCode)
        {
            double dblSizePrice = 0;
            //d1,d2,d3,_color
            dblSizePrice = _FindStandPrice(APriceParams, D1, D2, D3, AColorCode);

            return dblSizePrice;
        }

        private double _FindStandPrice(CPriceParamsEntity APriceParams, double D1, double D2, double D3, string AColorCode)
        {
            double dblResult = 0;
            ExDataTable tblResult = APriceParams.SizePriceList;

            // The three sizes go into the Select expression as numbers and the color as a quoted
            // literal with single quotes doubled. Sizes 600, 560 and 18 with color W1 match only a
            // row with exactly those four values, and the first such row's price is returned.
            if (tblResult != null && tblResult.Rows.Count > 0)
            {
                StringBuilder stbFilter = new StringBuilder();
                //增加查询条件
                stbFilter.Append(string.Format(
                    "({0} = {1}) and ({2} = {3}) and ({4} = {5})"
                    , CSchema.PartSizePriceField.d1, D1
                    , CSchema.PartSizePriceField.d2, D2
                    , CSchema.PartSizePriceField.d3, D3
                    ));

                stbFilter.Append(string.Format(" and ({0} = '{1}')", CSchema.PartSizePriceField.color_code, (AColorCode ?? string.Empty).Replace("'", "''")));

                DataRow[] rowSelect = tblResult.Select(stbFilter.ToString());
                if (rowSelect.Length > 0)
                {
                    dblResult = ExConvert.ToDouble(rowSelect[0][CSchema.PartSizePriceField.price]);
                }
            }

            return dblResult;
        }

        #endregion

        #region 颜色匹配价格计算
        /// <summary>
        /// 查找颜色的价格
        /// </summary>
        private double _FindColorPrice(CPriceParamsEntity APriceParams, string AColorCode)
        {
            // Looks rows up by the color-code column alone, ignoring sizes, and returns the first
            // match's price or 0; a null color is searched as an empty string.
            double dblResult = 0;

            ExDataTable tblResult = APriceParams.ColorPriceList;

            if (tblResult != null && tblResult.Rows.Count > 0)
            {
                StringBuilder stbFilter = new StringBuilder();
                //增加查询条件
                stbFilter.Append(string.Format("({0} = '{1}') ", CSchema.PartSizePriceField.color_code, (AColorCode ?? string.Empty).Replace("'", "''")));

                DataRow[] rowSelect = tblResult.Select(stbFilter.ToString());
                if (rowSelect.Length > 0)
                {
                    dblResult = ExConvert.ToDouble(rowSelect[0][CSchema.PartSizePriceField.price]);
                }
            }

            return dblResult;
        }
        #endregion
    }
}
