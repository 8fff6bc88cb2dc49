/*
 * Prices one part held in a DataRow whose properties column carries a serialized property table.
 * CalculatePartPrice loads that table into m_PartPropertyTable, which GetPropValue and the later
 * steps read. It then looks up a price grade from the part's color, asks the partition data
 * service for price parameters by brand, account and part code, and falls back to the part's own
 * price property when the rule gives no price. When a price applies, CalculateSingleAmount turns
 * up to three dimension properties into a unit quantity, and CalculatePrice multiplies that
 * quantity by the unit price and applies the carry mode. The entity fields and the property table
 * are reset or replaced at the start of each call, so each call overwrites the previous part's
 * state.
 */
using System;
using System.Data;

using quaveTia.Common;
using quaveTia.Common.Data;
using Albelia.PartPlatform.Common;

namespace Albelia.PartPlatform.Services
{
    /// <summary>
    /// 本地部件线上计价计算工具
    /// </summary>
    public class CBaseLocalPriceCalculate : CBaseDBManager, ICalculatePriceByRow
    {
        #region Protected Fields

        /// <summary>
        /// Reset by Init on each call and filled by SetMaterialPrice when the color lookup finds a
        /// row; its PriceGrade and Weight are copied into m_PriceParams.
        /// </summary>
        protected CMaterialPriceEntity m_MaterialPrice;
        /// <summary>
        /// Reset on each call and loaded by GetPriceParams, then changed step by step: Price,
        /// HasOwnPrice, SingleAmount, Weight and Acreage are all written here during one
        /// calculation.
        /// </summary>
        protected CPriceParamsEntity m_PriceParams;
        /// <summary>
        /// 默认供应商价格格数据服务
        /// （这个=部件平台的价格服务 += 供应商指定的价格服务）
        /// </summary>
        protected IBrandPriceDataService m_PartitionDataServ;
        /// <summary>
        /// 部件属性表
        /// </summary>
        protected ExDataTable m_PartPropertyTable;
        /// <summary>
        /// 当前参考属性查找深度
        /// </summary>
        private int m_RefDepth;

        #endregion

        #region 构造函数

        /// <summary>
        /// 默认构造器
        /// </summary>
        public CBaseLocalPriceCalculate()
        { 
        }

        /// <summary>
        /// 带参数构造器
        /// </summary>
        public CBaseLocalPriceCalculate(ISysConfigRole ASysConfigRole, string ABrandID, IDataAccess ADataSvc)
            : base(ASysConfigRole, ABrandID, ADataSvc)
        {
            // Only this constructor creates the entities and the partition service; an instance
            // made with the parameterless constructor has them null until something else assigns
            // them.
            this.InitPrice();
        }

        /// <summary>
        /// 初始化价格相关信息
        /// </summary>
        private void InitPrice()
        {
            this.m_MaterialPrice = new CMaterialPriceEntity();
            this.m_PriceParams = new CPriceParamsEntity();

            if (this.m_PartitionDataServ == null)
            {
                this.m_PartitionDataServ = new CPartitionDataServices();
                // The service is initialised with this object's m_SysConfigRole and m_DataSvc, and
                // with null as its first argument.
                this.m_PartitionDataServ.InitService(null, m_SysConfigRole, this.m_DataSvc);
            }
        }

        #endregion 构造函数

        #region 原方法

        /// <summary>
        /// 部件价格计算
        /// </summary>
        /// <param name="AccountCode">登录者账户信息</param>
        /// <param name="ARow">部件</param>
        /// <param name="AErrorObj">返回错误信息,如果返回错误不为空,上级调用应该根据错误信息进行操作</param>
        public virtual void CalculatePartPrice(string AccountCode, ref DataRow ARow, ref CErrorMsg AErrorObj)
        {
            IErrorMsg errObj = AErrorObj;

            string sBrandID = string.Empty;

            //初始化
            m_MaterialPrice.Init();
            m_PriceParams.Init();

            // The blob is deserialized before the try block, so a failure here propagates to the
            // caller instead of being recorded in AErrorObj.
            byte[] btyBufer = ExConvert.ToBytes(ARow[CSchema.PartField.properties]);
            m_PartPropertyTable = ExDataTable.SetData(btyBufer);

            try
            {
                sBrandID = ARow[CSchema.PartField.brand_id].ToString();

                // A part whose brand ID equals ALBELIA_BRAND_ID is priced with the caller's account
                // code as brand ID, so material and rule lookups use that account's tables.
                if (CCommonOperation.StringEquals(sBrandID, CCommonDictionary.ALBELIA_BRAND_ID))
                {
                    sBrandID = AccountCode;
                }

                //计算部件价格
                GetMaterialPrice(sBrandID, AccountCode, ref ARow, ref m_MaterialPrice, ref AErrorObj);

                if (true == m_MaterialPrice.IsHasMaterial)
                {
                    //计算部件重量
                    m_PriceParams.Weight = m_MaterialPrice.Weight;
                    m_PriceParams.PriceGrade = m_MaterialPrice.PriceGrade;
                }
                else
                {
                    //部件无材质，重量为0，价格等级为'1'
                    m_PriceParams.Weight = 0;
                    m_PriceParams.PriceGrade = 1;
                }

                // After GetPriceParams returns, the later steps read Price, HasOwnPrice, the
                // Calculate names, the unit expression and the carry mode from m_PriceParams.
                String ssPartcode = GetPropValue(CPartKey.code, m_PartPropertyTable);
                m_PartitionDataServ.GetPriceParams(sBrandID, AccountCode, 
                    ssPartcode
                    , ref m_PriceParams, ref AErrorObj);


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

                    // Text that does not parse leaves dPrice at 0, and only a positive value is
                    // used: "12.5" sets Price to 12.5 and sets HasOwnPrice, while "abc" or "-3"
                    // leaves Price at 0.
                    if (dPrice > 0)
                    {
                        m_PriceParams.HasOwnPrice = true;
                        m_PriceParams.Price = dPrice;
                    }
                }

                // The unit price is written even when it is still 0; the total price column is
                // written only by CalculatePrice below.
                ARow[CSchema.PartField.cai_price] = m_PriceParams.Price;

                // Quantity and total are computed only when a price applies; otherwise the row
                // keeps whatever its price column already held.
                if (m_PriceParams.HasOwnPrice == true)
                {
                    CalculateSingleAmount(sBrandID, AccountCode, ref ARow, ref m_PriceParams, ref AErrorObj);
                    CalculatePrice(ref ARow, ref m_PriceParams, ref AErrorObj);
                }
            }
            catch (Exception error)
            {
                //设置错误信息对象
                m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", error.Message, error, ref errObj);
            }
        }

        /// <summary>
        /// 检查供应商ID
        /// </summary>
        private string CheckBrandID(DataRow ARow, string AccountCode)
        {
            // Returns the same brand ID that CalculatePartPrice derives inline: the row's
            // brand_id, or AccountCode when that equals ALBELIA_BRAND_ID.
            string sBrandID = ARow[CSchema.PartField.brand_id].ToString();

            if (CCommonOperation.StringEquals(sBrandID, CCommonDictionary.ALBELIA_BRAND_ID))
            {
                sBrandID = AccountCode;
            }
            return sBrandID;
        }

        /// <summary>
        /// 获取属性键的值
        /// </summary>
        protected string GetPropValue(string AKey, DataTable APropTable)
        {
            // Returns an empty string when no row has the name, so callers cannot tell a missing
            // property from an empty one.
            string propValue = string.Empty;

            //ref表示需要重新查询一次
            string sPropFilter = string.Format("{0} = '{1}'", CSchema.PartPropertyField.Name, (AKey ?? string.Empty).Replace("'", "''"));
            // Single quotes in the key are doubled for the DataTable.Select expression, so a name
            // a'b becomes the literal 'a''b'; only the first matching row is used.
            DataRow[] arrRow = APropTable.Select(sPropFilter);
            if (arrRow.Length > 0)
            {
                DataRow rowProen = arrRow[0];

                //非参考类型
                if (ExConvert.ToInt32(rowProen[CSchema.PartPropertyField.Type]) != (int)PartPropertyType.ReferenceProperty)
                {
                    // Every non-reference type is read from the StringValue column, so numbers and
                    // booleans come back as their stored text and callers parse them.
                    propValue = rowProen[CSchema.PartPropertyField.StringValue].ToString();
                }
                else if (m_RefDepth < APropTable.Rows.Count)
                {
                    // A reference property stores the name of another property. Its value comes
                    // from looking that name up again, and the chain is followed until a
                    // non-reference row or a missing name. A chain that loops yields an empty string.
                    AKey = rowProen[CSchema.PartPropertyField.StringValue].ToString();
                    // Each hop raises the depth and the finally lowers it again, so once the
                    // outermost call returns, even through an exception, the counter is back where
                    // it started. With 3 rows, a chain A to B to C resolves C's text at depth 2,
                    // while a loop A to B to A stops once the depth reaches 3.
                    m_RefDepth++;
                    try
                    {
                        propValue = GetPropValue(AKey, APropTable);
                    }
                    finally
                    {
                        m_RefDepth--;
                    }
                }
            }

            return propValue;
        }

        /// <summary>
        /// 获得部件的材质价格格（物料价格格）
        /// </summary>
        protected virtual void GetMaterialPrice(string ABrandID, string AUserAccounts, ref DataRow ARow, ref CMaterialPriceEntity AMaterialPrice, ref CErrorMsg AErrorObj)
        {
            IErrorMsg errObj = AErrorObj;

            try
            {
                // Without a data service or a color value nothing is written to AMaterialPrice, so
                // its IsHasMaterial keeps the value Init gave it.
                if (this.DataSvc != null)
                {
                    //查询价格格，价格格由色号控制
                    //置顶材质属性
                    string sColorCode = GetPropValue(CPartKey.color, m_PartPropertyTable);

                    if (string.IsNullOrEmpty(sColorCode) == false)
                    {
                        //存在材质，开始查询材质价格表
                        DataTable dtbResult = null;
                        // A query that returns rows sets only PriceGrade and IsHasMaterial; Weight
                        // is not written in this method.
                        if (QueryMaterialPrice(ABrandID, sColorCode, out dtbResult))
                        {
                            //查询出材质价格格后设置输出参数
                            SetMaterialPrice(dtbResult, ref AMaterialPrice);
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

        /// <summary>
        /// 查询材质色号价格
        /// </summary>
        /// <param name="ABrandID">供应商ID</param>
        /// <param name="AColorCode">色号</param>
        /// <param name="AdtbResult">返回结果集</param>
        public bool QueryMaterialPrice(string ABrandID, string AColorCode, out DataTable AdtbResult)
        {
            bool boolResult = false;
            AdtbResult = null;

            string strFilter = string.Empty;
            IDataParameter[] inParams = null;

            //增加查询条件
            strFilter = string.Format("({0} = ?) and ({1} = ?) "
                , CSchema.MaterialColortableField.brand_id, CSchema.MaterialColortableField.Code);

            // The filter uses ? placeholders bound to the two parameters below, so the brand ID
            // and color code reach the database as parameter values rather than as text inside the
            // filter.
            CCommonOperation.TransactSQLString(ref strFilter);

            // Parameters are bound in placeholder order: brand ID first, then color code.
            this.DataSvc.CreateDBParameters(2, out inParams);
            inParams[0].Value = ABrandID;
            inParams[1].Value = AColorCode;


            string strTableName = string.Empty;
            if (m_SysConfigRole.AppRole.AppType == EAppType.ModelWeb)
            {
                strTableName = "T_Model_MaterialColor";
            }
            else
            { 
                strTableName = "T_ColorPriceGrade"; 
            }
            
            string sFields = "*";
            // True when Select's return value is above zero; SetMaterialPrice then reads only the
            // first row of AdtbResult.
            boolResult = this.DataSvc.Select(strTableName, sFields, strFilter, out AdtbResult, inParams) > 0;

            return boolResult;
        }

        /// <summary>
        /// 按数据库指定格式设置
        /// </summary>
        /// <param name="AdtbResult">材质数据集</param>
        /// <param name="AMaterialPrice">输出参数</param> 
        private void SetMaterialPrice(DataTable AdtbResult, ref CMaterialPriceEntity AMaterialPrice)
        {
            DataTable dtbMat = AdtbResult;

            if (dtbMat != null && dtbMat.Rows.Count > 0)
            {
                // With several matching rows only the first counts, and its price grade column is
                // converted to a byte.
                DataRow rowMat = dtbMat.Rows[0];

                AMaterialPrice.PriceGrade = ExConvert.ToByte(rowMat[CSchema.MaterialColortableField.pricegrade]);
                AMaterialPrice.IsHasMaterial = true;
            }
        }

        /// <summary>
        /// 计算价格单位数量
        /// </summary>
        /// <param name="ABrandID">供应商ID</param>
        /// <param name="AUserAccounts">用户账户标识</param>
        /// <param name="APriceParams">价格参数</param>
        /// <param name="AErrorObj">返回错误消息值类</param>
        protected virtual void CalculateSingleAmount(string ABrandID, string AUserAccounts, ref DataRow ARow, ref CPriceParamsEntity APriceParams, ref CErrorMsg AErrorObj)
        {
            IErrorMsg errObj = AErrorObj;

            if (this.DataSvc != null)
            {
                try
                {
                    // Calculate1 to Calculate3 hold property names, not numbers: each named
                    // property's text is parsed, and an empty name, a missing property or
                    // unparsable text leaves that factor at 0.
                    double dblCal1 = 0, dblCal2 = 0, dblCal3 = 0;

                    //调用计算方式，获取计算数值
                    if (false == string.IsNullOrEmpty(APriceParams.Calculate1))
                    {
                        double.TryParse(GetPropValue(APriceParams.Calculate1, m_PartPropertyTable), out dblCal1);
                    }

                    if (false == string.IsNullOrEmpty(APriceParams.Calculate2))
                    {
                        double.TryParse(GetPropValue(APriceParams.Calculate2, m_PartPropertyTable), out dblCal2);
                    }

                    if (false == string.IsNullOrEmpty(APriceParams.Calculate3))
                    {
                        double.TryParse(GetPropValue(APriceParams.Calculate3, m_PartPropertyTable), out dblCal3);
                    }

                    //有调整规格不从这里计算
                    APriceParams.SingleBulk = dblCal1 * dblCal2 * dblCal3;

                    // SingleBulk above is the plain product, so any factor left at 0 makes it 0;
                    // for example, 1.2, 0.6 and 0.018 give 0.01296. Adjusted sizes are used only
                    // when the rule asks for them and the service returns a non-empty table for
                    // AdjustSizeModeID; otherwise the raw factors go to GetSingleAmount.
                    if (APriceParams.IsAdjustSize)
                    {
                        DataTable dtbAdjustsize = null;

                        //存在模式标识
                        //取调整规格数据表
                        m_PartitionDataServ.GetAdjustsize(ABrandID, AUserAccounts, APriceParams.AdjustSizeModeID, out dtbAdjustsize, ref AErrorObj);

                        // Each factor is replaced by the next table step at or above it for its
                        // own Calculate name; factors with no such step pass through unchanged.
                        if (dtbAdjustsize != null && dtbAdjustsize.Rows.Count > 0)
                        {
                            //改变计算公式值
                            double dblAdjUnitLen = 0;
                            double dblAdjLen = 0;
                            double dblAdjHeight = 0;

                            //改变计算公式值
                            dblAdjUnitLen = GetAdjustSize(APriceParams.Calculate1, dblCal1, dtbAdjustsize);
                            dblAdjLen = GetAdjustSize(APriceParams.Calculate2, dblCal2, dtbAdjustsize);
                            dblAdjHeight = GetAdjustSize(APriceParams.Calculate3, dblCal3, dtbAdjustsize);

                            //从表中取出的数据计算单位数量
                            GetSingleAmount(ABrandID, ref APriceParams, dblAdjUnitLen, dblAdjLen, dblAdjHeight);
                        }
                        else
                        {
                            //使用原始的计算式
                            GetSingleAmount(ABrandID, ref APriceParams, dblCal1, dblCal2, dblCal3);
                        }
                    }
                    else
                    {
                        //使用原始计算数值计算
                        GetSingleAmount(ABrandID, ref APriceParams, dblCal1, dblCal2, dblCal3);
                    }

                    //用计算出的单位数量乘以重量设置最终成块的重量
                    APriceParams.Weight = APriceParams.SingleAmount * APriceParams.Weight;

                    // Weight held the per-unit weight and becomes SingleAmount times that. The
                    // acreage column is added to the row's whole table when it is missing, so
                    // every row of that table gains it.
                    if (!ARow.Table.Columns.Contains(CSchema.PartField.acreage))
                    {
                        ARow.Table.Columns.Add(CSchema.PartField.acreage, typeof(Double));
                    }

                    ARow[CSchema.PartField.acreage] = APriceParams.Acreage;
                }
                catch (Exception error)
                {
                    // On failure the quantity is zeroed, so the CalculatePrice call that both
                    // pricing flows make next produces a total of 0.
                    APriceParams.SingleAmount = 0;

                    m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", error.Message, error, ref errObj);
                }
            }
            else
            {
                // Without a data service nothing is computed, and SingleAmount keeps its earlier
                // value.
                m_ErrorManager.SetDynamicErrorMsgEntity("Error_GetMaterialPrice", "Need DataSvc object.", null, ref errObj);
            }
        }

        /// <summary>
        /// 获取根据调整规格之后的值
        /// </summary>
        /// <param name="ASizeSpec">规格类型</param>
        /// <param name="ASourValue">元素值</param>
        /// <param name="ATable">Table表</param>
        private double GetAdjustSize(string ASizeSpec, double ASourValue, DataTable ATable)
        {
            // The input value is returned unchanged when no step qualifies.
            double dblResult = ASourValue;
            string strFilter = string.Format("({0} = '{1}') and ({2} >= {3}) "
                , CSchema.AdjustSizeField.size_spec, (ASizeSpec ?? string.Empty).Replace("'", "''")
                , CSchema.AdjustSizeField.size_value, ASourValue);

            // Sorting ascending and taking the first row picks the smallest step not below the
            // input: with steps 600, 650 and 700 for the spec, 612 becomes 650, 700 stays 700, and
            // 720 finds no row and stays 720.
            DataRow[] arrTbl = ATable.Select(strFilter, "m_size_value asc");

            if (arrTbl.Length > 0)
            {
                dblResult = ExConvert.ToDouble(arrTbl[0][CSchema.AdjustSizeField.size_value]);
            }

            return dblResult;
        }

        /// <summary>
        /// 使用计算式计算单位数量
        /// </summary>
        /// <param name="ABrandID">供应商ID</param>
        /// <param name="APriceParams">价格属性</param>
        /// <param name="AXLen">x轴长度</param>
        /// <param name="AYLen">y轴长度</param>
        /// <param name="AZLen">z轴长度</param>
        protected virtual void GetSingleAmount(string ABrandID, ref CPriceParamsEntity APriceParams, double AXLen, double AYLen, double AZLen)
        {
            double dblValue = 0;

            // A blank expression, or one that CRpnExpression.IsRight rejects, is replaced by "1",
            // so the quantity then depends only on the dimension product.
            if (string.Empty.Equals(APriceParams.UnitExpressions.Trim()))
            {
                APriceParams.UnitExpressions = "1";
            }
            else if (!CRpnExpression.IsRight(APriceParams.UnitExpressions))
            {
                APriceParams.UnitExpressions = "1";
            }

            double[] arrayParms = { AXLen, AYLen, AZLen };
            // _CalculateValue ignores zero factors, so a part with only two of its three
            // dimensions still gets a product: 1.2, 0.6 and 0 give 0.72.
            dblValue = _CalculateValue(arrayParms);

            // Matching this one part code switches logging on for the instance, and it is not
            // switched off in this method; the log records the product and the three factors.
            if (CCommonOperation.SameText(APriceParams.Code, "BGHNA00"))
            {
                this.m_IsOutputLog = true;
                this.WriteErrorLog(string.Format("部件编号：BGHNA00；面积：{0}；x_len：{1}；y_len：{2}；z_len：{3}。"
                    , dblValue.ToString(), AXLen, AYLen, AZLen));
            }

            //减移动距离
            if (dblValue > 0)
            {
                // A positive product is put in front of the expression, e.g. 0.72 and "1" give
                // "0.72*(1-0)".
                APriceParams.UnitExpressions = dblValue.ToString().Trim() + "*(" + APriceParams.UnitExpressions + "-0)";
            }

            //如果计算公式为1时，且没有使用计算字段时直接单位数量设置为1
            if (CCommonOperation.SameText(APriceParams.UnitExpressions, "1")
                && string.IsNullOrEmpty(APriceParams.Calculate1)
                && string.IsNullOrEmpty(APriceParams.Calculate2)
                && string.IsNullOrEmpty(APriceParams.Calculate3))
            {
                APriceParams.SingleAmount = 1;
                APriceParams.Acreage = 0;
                return;
            }

            // The expression is evaluated by CRpnExpression.GetValueByMoney and rounded to 2
            // decimals; "0.72*(1-0)" gives 0.72.
            APriceParams.SingleAmount = ExConvert.ToDouble(ExConvert.Round(CRpnExpression.GetValueByMoney(APriceParams.UnitExpressions), 2, ERoundingType.NormalRounding));

            //如果单位数量为小于最小单位数量时，设置为最小数量
            if (APriceParams.SingleAmount < APriceParams.MinCount)
            {
                // A quantity below MinCount is raised to it: 0.72 with MinCount 1 becomes 1.00.
                // Acreage then mirrors the final quantity.
                APriceParams.SingleAmount = ExConvert.Round(APriceParams.MinCount, 2, ERoundingType.NormalRounding);
            }

            APriceParams.Acreage = APriceParams.SingleAmount;
        }

        /// <summary>
        /// Multiplies the non-zero entries: (2, 0, 3) gives 6, all zeros give 1, and a null or
        /// empty array gives 0.
        /// </summary>
        private double _CalculateValue(params double[] AParams)
        {
            double dblResult = 0;

            if (AParams != null && AParams.Length > 0)
            {
                dblResult = 1;

                foreach (double dblValue in AParams)
                {
                    if (dblValue == 0) continue;

                    dblResult *= dblValue;
                }
            }

            return dblResult;
        }

        /// <summary>
        /// 根据价格规则计算价格
        /// </summary>
        /// <param name="ARow">部件</param>
        /// <param name="APriceParams">价格参数</param>
        /// <param name="AErrorObj">返回错误消息值类</param>
        protected virtual void CalculatePrice(ref DataRow ARow, ref CPriceParamsEntity APriceParams, ref CErrorMsg AErrorObj)
        {
            decimal dcmSigAmount = ExConvert.ToDecimal(APriceParams.SingleAmount);
            decimal dcmAmount = ExConvert.ToDecimal(APriceParams.Price);

            // cai_price is rewritten with the unit price, as a decimal this time.
            ARow[CSchema.PartField.cai_price] = dcmAmount;
            // The total is quantity times unit price rounded to 2 decimals, e.g. 2.5 × 37.8 =
            // 94.50, before the Pricecarry mode adjusts it.
            dcmAmount = ExConvert.Round(dcmSigAmount * dcmAmount, 2, ERoundingType.NormalRounding);

            double dblPrice = this.CorrectPricecarry(dcmAmount, APriceParams.Pricecarry);

            // In this class the price and priceunit columns are written only here.
            ARow[CSchema.PartField.price] = dblPrice;
            ARow[CSchema.PartField.priceunit] = APriceParams.CalculateUnit;
            ARow[CSchema.PartField.process_mode] = APriceParams.ProcessMode;
        }

        /// <summary>
        /// 价格处理，按价格进位把价格处理至额定数值
        /// </summary>
        protected virtual double CorrectPricecarry(decimal APrice, int AMode)
        {
            //价格和0判断
            if (APrice == 0)
            {
                // A zero total is returned as it is under every mode.
                return ExConvert.ToDouble(APrice);
            }

            decimal dcmPrice = APrice;

            // Modes 1 to 5 round up only when _CheckNum finds a non-zero digit at the position
            // being rounded; any other mode number returns the total unchanged, without even the
            // 2-decimal rounding of mode 0.
            switch (AMode)
            { 
                case 0: dcmPrice = ExConvert.Round(APrice, 2, ERoundingType.NormalRounding); break;
                // Mode 1 rounds up to the next ten: 94.5 becomes 100, while 90.5 stays 90.5
                // because its units digit is 0.
                case 1: if (this._CheckNum(APrice, AMode)) { dcmPrice = Math.Truncate(APrice / 10 + 1) * 10; } break;
                // Mode 2 rounds up to the next hundred when the tens digit is non-zero: 1234.5
                // becomes 1300, while 1204 stays.
                case 2: if (this._CheckNum(APrice, AMode)) { dcmPrice = Math.Truncate(APrice / 100 + 1) * 100; } break;
                // Mode 3 does the same on the hundreds digit: 2345 becomes 3000.
                case 3: if (this._CheckNum(APrice, AMode)) { dcmPrice = Math.Truncate(APrice / 1000 + 1) * 1000; } break;
                // Mode 4 rounds up to the next whole number when the first decimal is non-zero:
                // 12.3 becomes 13, while 12.03 stays.
                case 4: if (this._CheckNum(APrice, AMode)) { dcmPrice = Math.Truncate(APrice) + 1; } break;
                // Mode 5 rounds up to the next tenth when the second decimal is non-zero: 12.34
                // becomes 12.4.
                case 5: if (this._CheckNum(APrice, AMode)) { dcmPrice = (Math.Truncate(APrice * 10) + 1) / 10; } break;
            }
            return ExConvert.ToDouble(dcmPrice);
        }

        /// <summary>
        /// 进位前参数值判断
        /// </summary>
        private bool _CheckNum(decimal ANumber, int AMode)
        {
            // The test runs on the value rounded to 2 decimals, while CorrectPricecarry rounds the
            // unrounded value. So in mode 5, 12.999 rounds to 13.00 here, the check sees 0, and
            // 12.999 is returned unchanged.
            bool bResult = false;

            //先四舍五入
            ANumber = ExConvert.Round(ANumber, 2, ERoundingType.NormalRounding);

            decimal dcmJudgNum = 0;
            switch (AMode)
            { 
                case 1:
                    // Each case shifts the digit under test into the units place and, when the
                    // shifted value is 10 or more, keeps only its last digit: 94 gives (9.4 - 9) ×
                    // 10 = 4.
                    dcmJudgNum = Math.Truncate(ANumber);

                    if (dcmJudgNum >= 10)
                    {
                        dcmJudgNum = ((dcmJudgNum / 10) - Math.Truncate(dcmJudgNum / 10)) * 10;
                    }

                    bResult = dcmJudgNum > 0;

                    break;

                case 2:
                    dcmJudgNum = Math.Truncate(ANumber / 10);

                    if (dcmJudgNum >= 10)
                    {
                        dcmJudgNum = ((dcmJudgNum / 10) - Math.Truncate(dcmJudgNum / 10)) * 10;
                    }

                    bResult = dcmJudgNum > 0;

                    break;

                case 3:
                    dcmJudgNum = Math.Truncate(ANumber / 100);

                    if (dcmJudgNum >= 10)
                    {
                        dcmJudgNum = ((dcmJudgNum / 10) - Math.Truncate(dcmJudgNum / 10)) * 10;
                    }

                    bResult = dcmJudgNum > 0;

                    break;

                case 4:
                    dcmJudgNum = Math.Truncate(ANumber * 10);

                    if (dcmJudgNum >= 10)
                    {
                        dcmJudgNum = ((dcmJudgNum / 10) - Math.Truncate(dcmJudgNum / 10)) * 10;
                    }

                    bResult = dcmJudgNum > 0;

                    break;

                case 5:
                    dcmJudgNum = Math.Truncate(ANumber * 100);

                    if (dcmJudgNum >= 10)
                    {
                        dcmJudgNum = ((dcmJudgNum / 10) - Math.Truncate(dcmJudgNum / 10)) * 10;
                    }

                    bResult = dcmJudgNum > 0;

                    break;

                // Mode 0 and any unknown mode never report a digit, so they never round up.
                case 0: break;
            }

            return bResult;
        }

        #endregion
    }
}
