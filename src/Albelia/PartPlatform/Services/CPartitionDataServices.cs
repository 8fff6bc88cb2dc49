/*
 * Looks up brand-scoped pricing and model data: material color IDs, component price parameters,
 * price grades and adjust-size matrices. A flag read in InitService chooses the source, either an
 * in-memory DataSet that is loaded lazily from the database or direct queries with positional
 * parameters. When a brand ID equals the user account, a lookup that finds nothing retries under
 * the fixed base brand literal. Rows found under the base brand are copied back into the customer
 * brand, with m_brand_id rewritten to the account. InitService must run first, because it sets the
 * flag and the data access object that every path uses. Most failures return an empty string, 0 or
 * false and record the cause in an error object rather than throwing.
 */
using System;
using System.Data;

using quaveTia;
using quaveTia.Common;
using quaveTia.Common.Data;

using Albelia.PartPlatform.Common;
using Albelia.PartPlatform.Common.PartModel;

namespace Albelia.PartPlatform.Services
{
    /// <summary>
    /// 构件分拆有关数据的数据服务类
    /// </summary>
    public sealed class CPartitionDataServices : CBaseDBManager, IBrandPriceDataService
    {
        /// <summary>
        /// All instances share this one static lock, and methods take it again while already
        /// holding it (for example GetPriceParams calls QueryPriceParamsByCode, and GetPriceGrade
        /// calls itself). This works because Monitor locks are re-entrant on the same thread. A
        /// brand ID equal to the user account is the customer's own brand, and "albelia" is the base
        /// brand. A customer-brand miss falls back to "albelia". Base rows that are found get copied
        /// into the customer brand, with m_brand_id rewritten to the account.
        /// </summary>
        private static readonly object m_obj = new object();

        /// <summary>
        /// 是否启用缓存
        /// </summary>
        private bool m_IsEnableCache;

        /// <summary>
        /// 缓存数据
        /// </summary>
        private DataSet m_dsPartition;

        /// <summary>
        /// 构造函数
        /// </summary>
        public CPartitionDataServices()
        {
        }

        /// <summary>
        /// 初始化服务
        /// </summary>
        /// <param name="AUserInfo">用户信息接口</param>
        /// <param name="ASysConfigRole">系统配置角色接口</param>
        /// <param name="ADataAccess">数据访问接口</param>
        public override void InitService(IUserInfo AUserInfo,
            ISysConfigRole ASysConfigRole, IDataAccess ADataAccess)
        {
            //基类初始化
            base.InitService(AUserInfo, ASysConfigRole, ADataAccess);

            //获取平台配置接口
            IAppConfigManager appConfigManager = ASysConfigRole.PlatformConfigManager.GetPlatformConfig(ASysConfigRole, AUserInfo);
            // If no platform config comes back, m_IsEnableCache keeps its default of false, and
            // every lookup in this class takes its database path.
            if (appConfigManager != null)
            {
                //获取是否启用缓存配置
                m_IsEnableCache = appConfigManager.IsEnableCache;
            }
        }

        #region 接口实现
        #region 材质颜色接口

        /// <summary>
        /// 取得材质ID
        /// </summary>
        /// <param name="ABrandID">品牌ID</param>
        /// <param name="AUserAccounts">用户账号</param>
        /// <param name="AColorCode">颜色代码</param>
        /// <param name="AErrorObj">错误信息</param>
        /// <returns>返回材质ID</returns>
        internal string GetMaterialColorID(string ABrandID, string AUserAccounts,
            string AColorCode, ref CErrorMsg AErrorObj)
        {
            // Cache path: look in the given brand. For the customer brand, a miss goes to "albelia",
            // and a miss for "albelia" goes to the database. Without the cache, the database is
            // queried directly.
            string sResult = string.Empty;
            // Interface-typed handle to the caller's error object. The error manager receives it
            // by ref when a failure is recorded below.
            IErrorMsg lErrorMsg = AErrorObj;

            // The flag is read on every call, so the same instance switches between cached and
            // direct lookups only through InitService.
            if (m_IsEnableCache)
            {
                // An empty code is rejected without any lookup. A null AColorCode would throw
                // NullReferenceException at this Equals call.
                if (!AColorCode.Equals(string.Empty))
                {
                    DataTable dtbResult;
                    // This filter is a DataTable-style expression with quoted literals, applied to
                    // the cached table and not sent as SQL. For example, brand "shop01" and code
                    // "C12" give ((m_brand_id = 'shop01') and (m_code = 'C12')).
                    string sFilter = string.Format("({0} = '{1}') and ({2} = '{3}')",
                        "m_brand_id", ABrandID, "m_code", AColorCode);
                    CCommonOperation.TransactSQLString(ref sFilter);

                    dtbResult = null;
                    // When GetTable reports failure, the result stays empty and no fallback is
                    // tried. The branch below runs only after a successful call.
                    if (GetTable(sFilter, "T_Model_MaterialColor", out dtbResult, ref AErrorObj))
                    {
                        // Trace for account "shop01": brand "shop01" misses, the recursive call
                        // with the base brand misses in the cache, and the base brand then queries
                        // the database. A row found there is copied to "shop01" and its ID is
                        // returned.
                        if (dtbResult.Rows.Count == 0)
                        {
                            // A brand that is neither the account nor the base brand falls through
                            // both tests, and sResult stays empty.
                            if (ABrandID.Equals(AUserAccounts, StringComparison.OrdinalIgnoreCase))
                            {
                                //通用品牌中不存在，系统品牌中也不存在，从数据库查询一次
                                sResult = GetMaterialColorID("albelia", AUserAccounts, AColorCode, ref AErrorObj);
                            }
                            else if (ABrandID.Equals("albelia", StringComparison.OrdinalIgnoreCase))
                            {
                                //系统品牌是最基础的数据，从数据库拿查一次
                                sResult = QueryMaterialColorFromDB(ABrandID, AUserAccounts, AColorCode, ref AErrorObj);
                            }
                        }
                        else
                        {
                            // AddMaterialColor copies an "albelia" row into the customer brand
                            // before yielding its ID. For any other brand it returns the ID of
                            // the row that was found.
                            sResult = AddMaterialColor(ABrandID, AUserAccounts, dtbResult, ref AErrorObj);
                        }
                    }
                    else
                    {
                        // A failed cache read gives an empty ID. The error, if any, was recorded
                        // by GetTable.
                        sResult = string.Empty;
                    }
                }
                else 
                {
                    // An empty code gives an empty ID together with a recorded error entity, so
                    // callers must check the error object to tell this case from a plain miss.
                    sResult = string.Empty;
                    m_ErrorManager.SetDynamicErrorMsgEntity("Error_GetMaterialColorID",
                        "ColorCode is not null." ,null,ref lErrorMsg);
                }
            }
            else
            {
                // On the uncached path the empty-code check is done inside
                // QueryMaterialColorFromDB instead.
                sResult = QueryMaterialColorFromDB(ABrandID, AUserAccounts, AColorCode, ref AErrorObj);
            }

            return sResult;
        }

        /// <summary>
        /// 从数据库取得材质ID
        /// </summary>
        /// <param name="ABrandID">品牌ID</param>
        /// <param name="AUserAccounts">用户账号</param>
        /// <param name="AColorCode">颜色代码</param>
        /// <param name="AErrorObj">错误信息</param>
        /// <returns>返回材质ID</returns>
        private string QueryMaterialColorFromDB(string ABrandID, string AUserAccounts,
            string AColorCode, ref CErrorMsg AErrorObj)
        {
            // Starts empty, so each path that does not assign an ID returns empty.
            string sResult = string.Empty;
            IErrorMsg lErrorMsg = AErrorObj;

            // Both a data access object and a non-empty code are required. A null code throws
            // here, before the guard can report anything.
            if (this.DataSvc != null && !AColorCode.Equals(string.Empty))
            {
                // The using block disposes the IDataAccess read from DataSvc when the block ends,
                // after the recursive calls inside it have returned.
                using (IDataAccess lDataSvc = this.DataSvc)
                {
                    // The two ? placeholders are positional, so the parameter values below must
                    // stay in this order: brand first, then code.
                    string sFilter = string.Format("({0} = ?) and ({1} = ?)",
                        "m_brand_id", "m_code");
                    CCommonOperation.TransactSQLString(ref sFilter);

                    IDataParameter[] lParameters = null;
                    // The parameter count must match the number of placeholders in sFilter.
                    this.DataSvc.CreateDBParameters(2, out lParameters);
                    lParameters[0].Value = ABrandID;
                    lParameters[1].Value = AColorCode;

                    DataTable dtbResult = new DataTable();
                    // Only the ID column is selected, so the table handed to AddMaterialColor
                    // carries just that column.
                    string sFieldNames = "m_materialcolor_id";

                    Int64 iResult;
                    try
                    {
                        iResult = this.DataSvc.Select("T_Model_MaterialColor", sFieldNames,
                            sFilter, out dtbResult, lParameters, ref lErrorMsg);

                        // A positive Select result counts as success, but the table can still have
                        // zero rows, so the row count is checked as well.
                        if (iResult > 0)
                        {
                            // Only the customer brand retries under "albelia". Any other brand with
                            // no rows gets an empty ID.
                            if (dtbResult.Rows.Count == 0 && ABrandID.Equals(AUserAccounts, StringComparison.OrdinalIgnoreCase))
                            {
                                // Retries the same code under the base brand. That call has no
                                // account match, unless the account equals the base brand, so a
                                // second miss ends with an empty ID.
                                sResult = QueryMaterialColorFromDB("albelia", AUserAccounts, AColorCode, ref AErrorObj);
                            }
                            else
                            {
                                // For the base brand, this copies the found row into the customer
                                // brand. For the customer brand, it just reads the ID from the
                                // first row.
                                sResult = AddMaterialColor(ABrandID, AUserAccounts, dtbResult, ref AErrorObj);
                            }
                        }
                        else if (ABrandID.Equals(AUserAccounts, StringComparison.OrdinalIgnoreCase))
                        {
                            // Same retry as above, for a non-positive Select result instead of an
                            // empty table.
                            sResult = QueryMaterialColorFromDB("albelia", AUserAccounts, AColorCode, ref AErrorObj);
                        }
                        else
                        {
                            // Non-customer brands get no fallback on the database path.
                            sResult = string.Empty;
                        }
                    }
                    catch (Exception ex)
                    {
                        sResult = string.Empty;
                        m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", ex.Message, ex, ref lErrorMsg);
                    }
                }
            }
            else
            {
                // Reached when DataSvc is null or the code is empty. Both cases share one error
                // key.
                sResult = string.Empty;
                m_ErrorManager.SetDynamicErrorMsgEntity("Error_GetMaterialColorID",
                    "Need DataSvc object and ColorCode is not null." ,null ,ref lErrorMsg);
            }

            return sResult;
        }

        /// <summary>
        /// 从数据集中读取材质颜色ID
        /// </summary>
        /// <param name="AdtbResult">材质ID数据集</param>
        /// <returns>材质ID</returns>
        private string QueryMaterialColor(DataTable AdtbResult)
        {
            // Reads the ID from the first row only. Additional matching rows are ignored.
            string sResult = string.Empty;

            // A null table and an empty table both give an empty string.
            if (AdtbResult != null && AdtbResult.Rows.Count > 0)
            {
                // A DBNull value converts to an empty string through ToString, so a row with a
                // null ID looks the same as no row.
                sResult = AdtbResult.Rows[0]["m_materialcolor_id"].ToString();
            }
            else
            {
                // Explicit reset for the no-row case, kept for symmetry with the other branch.
                sResult = string.Empty;
            }

            return sResult;
        }

        /// <summary>
        /// 将数据插当前品牌
        /// </summary>
        /// <param name="ABrandID">品牌ID</param>
        /// <param name="AUserAccounts">用户账号</param>
        /// <param name="AdtbResult">要插入的数据集</param>
        /// <param name="AErrorObj">错误信息</param>
        /// <returns>返回材质颜色ID</returns>
        private string AddMaterialColor(string ABrandID, string AUserAccounts, DataTable AdtbResult, ref CErrorMsg AErrorObj)
        {
            // Empty unless one of the branches below assigns an ID.
            string sResult = string.Empty;
            IErrorMsg lErrorMsg = AErrorObj;

            // Only rows from the "albelia" brand are copied. Only the first row is inserted, and the
            // returned ID is read from that same row.
            if (AdtbResult.Rows.Count > 0 && ABrandID.Equals("albelia", StringComparison.OrdinalIgnoreCase))
            {
                // The object read from DataSvc is disposed when this block ends, after the insert.
                using (IDataAccess lDataSvc = this.DataSvc)
                {
                    DataRow lDrData;
                    IDataParameter[] lDbParameters = null;
                    IDataParameter lDbParameter = null;

                    // Only the first row is copied to the customer brand, matching
                    // QueryMaterialColor, which reads its ID from that same row.
                    lDrData = AdtbResult.Rows[0];
                    // This writes the account into the caller's own DataTable row, so the caller
                    // sees the rewritten brand on the table it passed in.
                    lDrData["m_brand_id"] = AUserAccounts;
                    // AcceptChanges commits the edit, so the row's state is Unchanged rather than
                    // Modified after the rewrite.
                    lDrData.AcceptChanges();

                    // Six parameters, filled below in a fixed column order. The order must match
                    // what Insert expects for this table.
                    this.DataSvc.CreateDBParameters(6, out lDbParameters);
                    lDbParameter = lDbParameters[0];
                    // SetValue copies the named column from the row into the parameter with the
                    // given DbType. Every column here is sent as a string.
                    base.SetValue("m_brand_id", DbType.String, lDrData, ref lDbParameter);
                    lDbParameter = lDbParameters[1];
                    base.SetValue("m_sort_id", DbType.String, lDrData, ref lDbParameter);
                    lDbParameter = lDbParameters[2];
                    base.SetValue("m_materialcolor_id", DbType.String, lDrData, ref lDbParameter);
                    lDbParameter = lDbParameters[3];
                    base.SetValue("m_code", DbType.String, lDrData, ref lDbParameter);
                    lDbParameter = lDbParameters[4];
                    base.SetValue("m_name", DbType.String, lDrData, ref lDbParameter);
                    lDbParameter = lDbParameters[5];
                    base.SetValue("m_texturebitmap", DbType.String, lDrData, ref lDbParameter);
                    // Insert reports success with a positive count, and the branch below depends
                    // on that.
                    Int64 iResult = this.DataSvc.Insert("T_Model_MaterialColor", lDbParameters, ref lErrorMsg);

                    // The ID is only returned after a successful copy, so a failed insert hides an
                    // ID that did exist under the base brand.
                    if (iResult > 0)
                    {
                        // CreateTable has an empty body, so this call leaves the table unchanged.
                        CreateTable("T_Model_MaterialColor", AdtbResult);
                        sResult = QueryMaterialColor(AdtbResult);
                    }
                    else
                    {
                        // An insert that returns 0 or less produces an empty ID, just like a miss.
                        sResult = string.Empty;
                    }
                }
            }
            else
            {
                // Rows from any brand other than the base brand are read, never inserted.
                sResult = QueryMaterialColor(AdtbResult);
            }

            return sResult;
        }
        #endregion

        #region 价格接口

        /// <summary>
        /// 获取材料档价格
        /// </summary>
        /// <param name="ABrandID">品牌编号</param>
        /// <param name="AUserAccounts">用户帐号</param>
        /// <param name="APricePartID">档价构件定义ID</param>
        /// <param name="APriceGrade">材料档次</param>
        /// <param name="AErrorObj">返回错误消息</param>
        /// <returns>返回材料档价格</returns>
        private double GetPriceGrade(string ABrandID, string AUserAccounts,
            string APricePartID, Byte APriceGrade, ref CErrorMsg AErrorObj)
        {
            // The result stays 0 for every miss and failure, so callers cannot tell "price 0" from
            // "not found".
            double dResult = 0;

            // The static lock is taken again on the recursive call below. Monitor re-entrancy on
            // the same thread keeps that from blocking.
            lock (m_obj)
            {
                IErrorMsg lErrorMsg = AErrorObj;

                // Only the uncached path queries anything. With the cache flag set, the method
                // skips this block and returns 0.
                if (!m_IsEnableCache)
                {
                    if (this.DataSvc != null)
                    {
                        using (IDataAccess lDataSvc = this.DataSvc)
                        {
                            try
                            {
                                // Three positional placeholders, filled in the order brand,
                                // price-part ID, grade.
                                string sFilter = string.Format("({0} = ?) and ({1} = ?) and ({2} = ?)",
                                     "m_brand_id", "m_pricepart_id", "m_grade");

                                IDataParameter[] lParameters = null;
                                this.DataSvc.CreateDBParameters(3, out lParameters);
                                lParameters[0].Value = ABrandID;
                                lParameters[1].Value = APricePartID;
                                // The grade goes in as a Byte, so valid grades are 0 to 255 at
                                // this point.
                                lParameters[2].Value = APriceGrade;

                                string sFieldNames = "*";
                                DataTable lDataTable = null;

                                // Selects every column, but only m_price of the first row is used
                                // for the return value.
                                if (this.DataSvc.Select("T_PricePart_PriceGrade", sFieldNames,
                                    sFilter, out lDataTable, lParameters, ref lErrorMsg) > 0)
                                {
                                    // TryParse uses the current culture. A value that does not
                                    // parse leaves dResult at 0, for example an empty or
                                    // DBNull-derived string.
                                    double.TryParse(lDataTable.Rows[0]["m_price"].ToString(), out dResult);
                                    // CreateTable has an empty body, so this call has no effect on
                                    // lDataTable.
                                    CreateTable("T_PricePart_PriceGrade", lDataTable);

                                    if (ABrandID.Equals("albelia", StringComparison.OrdinalIgnoreCase))
                                    {
                                        // The copy's success is ignored, so the returned price is
                                        // the same whether or not the insert worked.
                                        InsertPriceGrade(AUserAccounts, lDataTable, ref AErrorObj);
                                    }
                                }
                                else
                                {
                                    // Only the customer brand falls back to "albelia". A miss for
                                    // any other brand, including "albelia" itself, returns 0.
                                    if (ABrandID.Equals(AUserAccounts, StringComparison.OrdinalIgnoreCase))
                                    {
                                        // Example: account "shop01" has no grade-3 row, so the
                                        // base brand row is read, say m_price 120.5, then copied
                                        // to "shop01", and 120.5 is returned.
                                        dResult = GetPriceGrade("albelia", AUserAccounts, APricePartID, APriceGrade, ref AErrorObj);
                                    }
                                    else
                                    {
                                        dResult = 0;
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                // Exceptions from the query, parsing or the copy all collapse to a
                                // price of 0 with a recorded system error.
                                dResult = 0;
                                m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", ex.Message, ex, ref lErrorMsg);
                            }
                        }
                    }
                    else
                    {
                        // With no data access object the price is 0 and an error entity is
                        // recorded.
                        dResult = 0;
                        m_ErrorManager.SetDynamicErrorMsgEntity("Error_GetPriceGrade", "Need DataSvc object.",
                            null, ref lErrorMsg);
                    }
                }
            }

            // Returned outside the lock, so dResult is fixed once the lock is released.
            return dResult;
        }

        /// <summary>
        /// 将基准品牌价格和相应配置信息数据插入当前品牌
        /// </summary>
        /// <param name="AUserAccounts">用户账号</param>
        /// <param name="AdtbResult">价格配置信息数据</param>
        /// <param name="AErrorObj">错误信息</param>
        /// <returns>返回插入结果</returns>
        private bool PriceInsertToCustromBrand(string AUserAccounts,
            DataTable AdtbResult, ref CErrorMsg AErrorObj)
        {
            // The result reflects the insert of the last row only.
            bool bResult = false;
            IErrorMsg lErrorMsg = AErrorObj;

            try
            {
                // Checks for null only. An empty table skips the loop and returns false.
                if (this.DataSvc != null && AdtbResult != null)
                {
                    // Disposes the object read from DataSvc once every row has been inserted.
                    using (IDataAccess lDataSvc = this.DataSvc)
                    {
                        IDataParameter[] lDataParam = null;
                        IDataParameter lDbParameter = null;
                        // Each row is rewritten and inserted on its own. Example: three rows whose
                        // inserts return success, failure, success give true, and the middle row
                        // stays uncopied.
                        foreach (DataRow AdrItem in AdtbResult.Rows)
                        {
                            // The rewrite happens on the caller's rows, so AdtbResult holds the
                            // customer brand after this method returns.
                            AdrItem["m_brand_id"] = AUserAccounts;
                            AdrItem.AcceptChanges();

                            // A fresh 14-entry parameter array per row. Its order is the column
                            // order below, and every value is sent as a string.
                            this.DataSvc.CreateDBParameters(14, out lDataParam);
                            lDbParameter = lDataParam[0];
                            base.SetValue("m_brand_id", DbType.String, AdrItem, ref lDbParameter);
                            lDbParameter = lDataParam[1];
                            base.SetValue("m_sort_id", DbType.String, AdrItem, ref lDbParameter);
                            lDbParameter = lDataParam[2];
                            base.SetValue("m_partdefine_id", DbType.String, AdrItem, ref lDbParameter);
                            lDbParameter = lDataParam[3];
                            base.SetValue("m_pricepart_id", DbType.String, AdrItem, ref lDbParameter);
                            lDbParameter = lDataParam[4];
                            base.SetValue("m_code", DbType.String, AdrItem, ref lDbParameter);
                            lDbParameter = lDataParam[5];
                            base.SetValue("m_name", DbType.String, AdrItem, ref lDbParameter);
                            lDbParameter = lDataParam[6];
                            base.SetValue("m_ischecksize", DbType.String, AdrItem, ref lDbParameter);
                            lDbParameter = lDataParam[7];
                            base.SetValue("m_calculate_type", DbType.String, AdrItem, ref lDbParameter);
                            lDbParameter = lDataParam[8];
                            base.SetValue("m_calculate_unit", DbType.String, AdrItem, ref lDbParameter);
                            lDbParameter = lDataParam[9];
                            base.SetValue("m_calculate_expressions", DbType.String, AdrItem, ref lDbParameter);
                            lDbParameter = lDataParam[10];
                            base.SetValue("m_minamount", DbType.String, AdrItem, ref lDbParameter);
                            lDbParameter = lDataParam[11];
                            base.SetValue("m_singleweight", DbType.String, AdrItem, ref lDbParameter);
                            lDbParameter = lDataParam[12];
                            base.SetValue("m_pricecarry", DbType.String, AdrItem, ref lDbParameter);
                            lDbParameter = lDataParam[13];
                            base.SetValue("m_iscustom", DbType.String, AdrItem, ref lDbParameter);

                            // Each positive count sets true and each non-positive count sets
                            // false. There is no rollback of the earlier rows.
                            Int64 iResult = this.DataSvc.Insert("T_Price_ComponentPrice", lDataParam, ref lErrorMsg);
                            if (iResult > 0)
                            {
                                bResult = true;
                            }
                            else
                            {
                                bResult = false;
                            }
                        }
                    }
                }
                else
                {
                    // A null DataSvc or a null table is reported as invalid input.
                    bResult = false;
                    m_ErrorManager.SetDynamicErrorMsgEntity("Error_PriceInsertToCustromBrand",
                        "DataSvc or DataTable is invalid." ,null ,ref lErrorMsg);
                }
            }
            catch (Exception ex)
            {
                // An exception mid-loop leaves the rows inserted before it in place and returns
                // false.
                bResult = false;
                m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException",
                    ex.Message, ex, ref lErrorMsg);
            }

            return bResult;
        }

        /// <summary>
        /// 往档价表里面插入数据（将基准品牌档价插入到当前品牌）
        /// </summary>
        /// <param name="AUserAccounts">当前用户账号</param>
        /// <param name="AdtbData">基准品牌材料档价数据</param>
        /// <param name="AErrorObj">错误信息</param>
        /// <returns>返回插入结果</returns>
        private bool InsertPriceGrade(string AUserAccounts, DataTable AdtbData, ref CErrorMsg AErrorObj)
        {
            // The outcome is taken from the last row's insert only.
            bool bResult = false;
            IErrorMsg lErrorMsg = AErrorObj;

            try
            {
                // There is no DataSvc null check here. Any resulting exception is caught below and
                // turns into false.
                using (IDataAccess lDataSvc = this.DataSvc)
                {
                    IDataParameter[] lDataParam = null;
                    IDataParameter lDbParameter = null;

                    // A null AdtbData throws inside the try and returns false. An empty table
                    // skips the loop and also returns false.
                    foreach (DataRow AdrItem in AdtbData.Rows)
                    {
                        // The brand is rewritten on the caller's table before insert, so the
                        // caller's grade row ends up labelled with the account.
                        AdrItem["m_brand_id"] = AUserAccounts;
                        AdrItem.AcceptChanges();

                        // Four parameters: brand and price part as strings, grade as Int16, price
                        // as Double.
                        this.DataSvc.CreateDBParameters(4, out lDataParam);
                        lDbParameter = lDataParam[0];
                        base.SetValue("m_brand_id", DbType.String, AdrItem, ref lDbParameter);
                        lDbParameter = lDataParam[1];
                        base.SetValue("m_pricepart_id", DbType.String, AdrItem, ref lDbParameter);
                        lDbParameter = lDataParam[2];
                        base.SetValue("m_grade", DbType.Int16, AdrItem, ref lDbParameter);
                        lDbParameter = lDataParam[3];
                        base.SetValue("m_price", DbType.Double, AdrItem, ref lDbParameter);

                        // Every row is attempted. An earlier failure is overwritten by a later
                        // success.
                        Int64 iResult = this.DataSvc.Insert("T_PricePart_PriceGrade", lDataParam, ref lErrorMsg);
                        if (iResult > 0)
                        {
                            bResult = true;
                        }
                        else
                        {
                            bResult = false;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are recorded and reported as false. Rows already inserted stay
                // inserted.
                bResult = false;
                m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException",
                    ex.Message, ex, ref lErrorMsg);
            }

            return bResult;
        }

        /// <summary>
        /// 获取原材料数据
        /// </summary>
        /// <param name="ABrandID">品牌编号</param>
        /// <param name="AUserAccounts">用户帐号</param>
        /// <param name="AColorCode">颜色代码</param>
        /// <param name="AdtbResult">输出结果的数据表</param>
        /// <param name="AErrorObj">返回错误信息</param>
        /// <returns>返回原材料数据</returns>
        public bool QueryMaterialPrice(string ABrandID, string AUserAccounts, string AColorCode,
            out DataTable AdtbResult, ref CErrorMsg AErrorObj)
        {
            // True means either a successful cache filter or a positive Select count, depending on
            // the flag.
            bool bResult = false;

            // Shares the class-wide lock with every other lookup, so calls are serialized across
            // instances.
            lock (m_obj)
            {
                IErrorMsg lErrorMsg = AErrorObj;
                // Cleared first, so a caller gets null and not a stale table if the query path
                // fails before assigning it.
                AdtbResult = null;
                string sFilter = string.Empty;
                IDataParameter[] lParameters;
                string sFieldNames;

                if (m_IsEnableCache)
                {
                    // The cache filter uses quoted literals and returns GetTable's own success
                    // flag, with no fallback to another brand.
                    sFilter = string.Format("({0} = '{1}') and ({2} = '{3}')", "m_brand_id", ABrandID, "m_code", AColorCode);
                    bResult = GetTable(sFilter, "T_Model_MaterialColor", out AdtbResult, ref AErrorObj);
                }
                else
                {
                    // This path has no try block, so an exception from the data access layer
                    // reaches the caller.
                    using (IDataAccess lDataSvc = this.DataSvc)
                    {
                        lParameters = null;
                        // The trailing space in the format string does not affect the
                        // parameterized filter.
                        sFilter = string.Format("({0} = ?) and ({1} = ?) ", "m_brand_id", "m_code");
                        CCommonOperation.TransactSQLString(ref sFilter);
                        // Two positional parameters, brand then color code, matching the
                        // placeholder order.
                        this.DataSvc.CreateDBParameters(2, out lParameters);
                        lParameters[0].Value = ABrandID;
                        lParameters[1].Value = AColorCode;

                        sFieldNames = "*";
                        // Every column is selected, so CheckMaterial can copy the full row.
                        Int64 iResult = this.DataSvc.Select("T_Model_MaterialColor", sFieldNames, sFilter,
                            out AdtbResult, lParameters, ref lErrorMsg);

                        // Success means a positive count, even if the table turns out to be empty.
                        if (iResult > 0)
                        {
                            bResult = true;
                        }
                        else
                        {
                            bResult = false;
                        }
                    }
                }
            }

            // Returned after the lock is released. AdtbResult was already assigned inside it.
            return bResult;
        }

        /// <summary>
        /// 检查客户颜色是否存在，如果客户品牌中不存在，则插入客户品牌中
        /// </summary>
        /// <param name="ABrandID">品牌ID</param>
        /// <param name="AUserAccounts">用户帐号</param>
        /// <param name="AColorCode">颜色代码</param>
        /// <param name="AdtbResult">数据集</param>
        /// <param name="AErrorObj">错误信息</param>
        /// <returns>返回检查后的颜色数据</returns>
        private bool CheckMaterial(string ABrandID, string AUserAccounts, string AColorCode,
            ref DataTable AdtbResult, ref CErrorMsg AErrorObj)
        {
            // False unless the customer-brand copy succeeds, or the table is already non-empty or
            // belongs to another brand.
            bool bResult = false;
            IErrorMsg lErrorMsg = AErrorObj;
            DataRow drData;

            // Nested lock with QueryMaterialPrice, which takes the same static object again on
            // this thread.
            lock (m_obj)
            {
                // Only an empty table for the customer brand triggers a lookup. A null AdtbResult
                // throws NullReferenceException here.
                if (AdtbResult.Rows.Count == 0 && ABrandID.Equals(AUserAccounts, StringComparison.OrdinalIgnoreCase))
                {
                    //查询原材料信息，再插入到客户的颜色中
                    if (QueryMaterialPrice("belrevia", AUserAccounts, AColorCode, out AdtbResult, ref AErrorObj))
                    {
                        // QueryMaterialPrice can report success with zero rows, so the rows are
                        // checked again before copying.
                        if (AdtbResult != null && AdtbResult.Rows.Count > 0)
                        {
                            // Disposes the object read from DataSvc after the single insert.
                            using (IDataAccess lDataSvc = this.DataSvc)
                            {
                                // CreateTable has an empty body, so calling it before the rewrite
                                // has no effect.
                                CreateTable("T_Model_Material", AdtbResult);

                                // Only the first queried row is copied to the customer brand.
                                drData = AdtbResult.Rows[0];
                                // Rewrites the queried row in AdtbResult, which is also the table
                                // the caller receives back through ref.
                                drData["m_brand_id"] = AUserAccounts;
                                drData.AcceptChanges();

                                IDataParameter[] lDbParameters = null;
                                IDataParameter lDbParameter = null;

                                // Six parameters in a fixed column order. Every value is sent as a
                                // string.
                                this.DataSvc.CreateDBParameters(6, out lDbParameters);

                                lDbParameter = lDbParameters[0];
                                base.SetValue("m_brand_id", DbType.String, drData, ref lDbParameter);
                                lDbParameter = lDbParameters[1];
                                base.SetValue("m_color_id", DbType.String, drData, ref lDbParameter);

                                lDbParameter = lDbParameters[2];
                                base.SetValue("m_material_id", DbType.String, drData, ref lDbParameter);
                                lDbParameter = lDbParameters[3];
                                base.SetValue("m_code", DbType.String, drData, ref lDbParameter);
                                lDbParameter = lDbParameters[4];
                                base.SetValue("m_name", DbType.String, drData, ref lDbParameter);
                                lDbParameter = lDbParameters[5];
                                base.SetValue("m_material", DbType.String, drData, ref lDbParameter);

                                // The copy's insert count decides the result, so a failed insert
                                // returns false even though a row was found.
                                Int64 iResult = this.DataSvc.Insert("T_Model_Material", lDbParameters, ref lErrorMsg);
                                if (iResult > 0)
                                {
                                    bResult = true;
                                }
                                else
                                {
                                    bResult = false;
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Non-empty input or a non-customer brand is accepted as is, and the table is
                    // returned unchanged.
                    bResult = true;
                    CreateTable("T_Model_Material", AdtbResult);
                }
            }

            return bResult;
        }
        #endregion

        #region 构件定义信息
        /// <summary>
        /// 获取价格参数
        /// </summary>
        /// <param name="ABrandID">品牌ID</param>
        /// <param name="AUserAccounts">用户账号</param>
        /// <param name="APart">零件</param>
        /// <param name="APriceParams">目标价格参数</param>
        /// <param name="AErrorObj">错误信息</param>
        public void GetPriceParams(string ABrandID, string AUserAccounts, IPart APart,
            ref CPriceParamsEntity APriceParams, ref CErrorMsg AErrorObj)
        {
            /*根据零件取得价格参数*/
            IErrorMsg lErrorMsg = AErrorObj;
            // Stays empty if the part has no readable code, and the lookup then runs with an empty
            // code.
            string sPartCode;

            // Holds the shared lock for the whole lookup, including the nested locks taken by
            // QueryPriceParamsByCode and GetTable.
            lock (m_obj)
            {
                try
                {
                    // A failure reading the code is swallowed inside GetPartCode and yields an
                    // empty string, not an exception.
                    sPartCode = GetPartCode(APart);

                    // The cache flag decides the source. Both branches also write _HasOwnPrice and
                    // _ProcessMode into the part's properties.
                    if (m_IsEnableCache)
                    {
                        // The cache branch looks up by component code under the given brand only.
                        GetPriceParamsFromCache(ABrandID, AUserAccounts, APart, sPartCode, ref APriceParams, ref AErrorObj);
                    }
                    else
                    {
                        // The database branch also matches the component code under the given
                        // brand only, with no fallback to the base brand.
                        QueryPriceParamsFromDB(ABrandID, AUserAccounts, APart, sPartCode, ref APriceParams, ref AErrorObj);
                    }
                }
                catch (Exception ex)
                {
                    // Any exception, for example from adding a property the part already has, is
                    // recorded. APriceParams keeps whatever was set before the throw.
                    m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException",
                       ex.Message, ex, ref lErrorMsg);
                }
            }
        }

        /// <summary>
        /// 获取价格参数
        /// </summary>
        /// <param name="ABrandID">品牌ID</param>
        /// <param name="AUserAccounts">用户账号</param>
        /// <param name="APartCode">构件代码</param>
        /// <param name="APriceParams">目标价格参数</param>
        /// <param name="AErrorObj">错误信息</param>
        public void GetPriceParams(string ABrandID, string AUserAccounts, string APartCode, ref CPriceParamsEntity APriceParams, ref CErrorMsg AErrorObj)
        {
            /*根据构件代码取得价格参数*/
            IErrorMsg lErrorMsg = AErrorObj;

            // This overload ignores the cache flag and always queries the database.
            lock (m_obj)
            {
                try
                {
                    // Unlike the IPart overload, no properties are written back to a part.
                    QueryPriceParamsFromDB(ABrandID, AUserAccounts, APartCode, ref APriceParams, ref AErrorObj);
                }
                catch (Exception ex)
                {
                    // Exceptions are recorded, not rethrown. APriceParams may be partly filled.
                    m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException",
                       ex.Message, ex, ref lErrorMsg);
                }
            }
        }
        
        /// <summary>
        /// 获取构件代码
        /// </summary>
        /// <param name="APart">IPart</param>
        /// <returns>返回构件代码</returns>
        private string GetPartCode(IPart APart)
        {
            // Starts empty, so any failure below returns an empty code.
            string sResult = string.Empty;

            try
            {
                // Reads the part's "code" property as a string. A null part, or any exception
                // raised while reading it, lands in the catch.
                sResult = APart.Properties.ItemByName("code").StringValue;
            }
            catch
            {
                // A bare catch turns every exception into an empty code with nothing recorded.
                sResult = string.Empty;
            }

            return sResult;
        }
        #endregion
        #endregion

        #region 其他属性
        /// <summary>
        /// 从缓存获取价格参数
        /// </summary>
        /// <param name="ABrandID">品牌ID</param>
        /// <param name="AUserAccounts">用户账号</param>
        /// <param name="APart">零件</param>
        /// <param name="APartCode">构件代码</param>
        /// <param name="APriceParams">价格参数</param>
        /// <param name="AErrorObj">错误信息</param>
        private void GetPriceParamsFromCache(string ABrandID, string AUserAccounts, IPart APart,
            string APartCode, ref CPriceParamsEntity APriceParams, ref CErrorMsg AErrorObj)
        {
            // APriceParams is only changed when a cached row matches. Otherwise it keeps the
            // caller's values.
            GetPriceParamsFromCacheByCode(ABrandID, AUserAccounts, APartCode, ref APriceParams, ref AErrorObj);
            // These properties are added even when no row matched, so they reflect whatever
            // APriceParams held beforehand.
            APart.Properties.Add("_HasOwnPrice", APriceParams.HasOwnPrice);
            APart.Properties.Add("_ProcessMode", APriceParams.ProcessMode);
        }

        /// <summary>
        /// 从缓存获取价格参数
        /// </summary>
        /// <param name="ABrandID">品牌ID</param>
        /// <param name="AUserAccounts">用户账号</param>
        /// <param name="APartCode">构件代码</param>
        /// <param name="APriceParams">价格参数</param>
        /// <param name="AErrorObj">错误信息</param>
        private void GetPriceParamsFromCacheByCode(string ABrandID, string AUserAccounts, string APartCode,
            ref CPriceParamsEntity APriceParams, ref CErrorMsg AErrorObj)
        {
            // A lookup by component code from the cache. Unlike the lookup by ID, there is no
            // fallback to "albelia" and no copy into the customer brand.
            DataTable lDataTable = null;
            // A quoted-literal DataTable expression over the cached price table, keyed by brand
            // and component code.
            string lFilter = string.Format("({0} = '{1}') and ({2} = '{3}')",
                "m_brand_id", ABrandID, "m_component_code", APartCode);

            // All three checks must pass. A failed filter, a null table or zero rows leaves
            // APriceParams untouched.
            if (GetTable(lFilter, "T_Price_ComponentPrice", out lDataTable, ref AErrorObj) && lDataTable != null && lDataTable.Rows.Count > 0)
            {
                // The first matching row fills APriceParams.
                SetPriceParams(ABrandID, AUserAccounts, lDataTable, ref APriceParams, ref AErrorObj);
            }
        }

        /// <summary>
        /// 从缓存获取价格参数
        /// </summary>
        /// <param name="ABrandID">品牌ID</param>
        /// <param name="AUserAccounts">用户账号</param>
        /// <param name="APartDefineID">构件定义ID</param>
        /// <param name="APriceParams">价格参数</param>
        /// <param name="AErrorObj">错误信息</param>
        private void GetPriceParamsFromCacheByID(string ABrandID, string AUserAccounts, string APartDefineID,
            ref CPriceParamsEntity APriceParams, ref CErrorMsg AErrorObj)
        {
            // Fallback order: the given brand, then "albelia" for the customer brand, then the
            // database for "albelia". A cache hit under "albelia" is also copied into the customer
            // brand.
            DataTable dtbResult = null;
            // Built the same way as the other cache filters, but the values are inserted without
            // quotes.
            string sFilter = string.Format("({0} = {1}) and ({2} = {3})",
                "m_brand_id", ABrandID, "m_partdefine_id", APartDefineID);

            // A failed GetTable ends the lookup with APriceParams unchanged and no fallback.
            if (GetTable(sFilter, "T_Price_ComponentPrice", out dtbResult, ref AErrorObj))
            {
                // A hit fills the parameters first. The copy to the customer brand follows only
                // for the base brand.
                if (dtbResult != null && dtbResult.Rows.Count > 0)
                {
                    // The first row is used even if several rows match.
                    SetPriceParams(ABrandID, AUserAccounts, dtbResult, ref APriceParams, ref AErrorObj);

                    // The copy's result is ignored, so the parameters are set whether or not the
                    // insert works.
                    if (ABrandID.Equals("albelia", StringComparison.OrdinalIgnoreCase))
                    {
                        //将品牌价格信息插入到辅助品牌
                        PriceInsertToCustromBrand(AUserAccounts, dtbResult, ref AErrorObj);
                    }
                }
                else
                {
                    // The fallback chain has at most one step up from the customer brand, then the
                    // database for the base brand.
                    if (ABrandID.Equals(AUserAccounts, StringComparison.OrdinalIgnoreCase))
                    {
                        // Recursive call under the same shared lock state. APriceParams receives
                        // whatever the base-brand lookup finds.
                        GetPriceParamsFromCacheByID("albelia", AUserAccounts, APartDefineID, ref APriceParams, ref AErrorObj);
                    }
                    else if (ABrandID.Equals("albelia", StringComparison.OrdinalIgnoreCase))
                    {
                        // On the database path the base brand also copies its rows to the customer
                        // brand before the parameters are set.
                        if (QueryPriceParamsByID(ABrandID, AUserAccounts, APartDefineID, ref dtbResult, ref AErrorObj))
                        {
                            // Uses the table QueryPriceParamsByID returned, which carries the
                            // customer brand after a successful copy.
                            SetPriceParams(ABrandID, AUserAccounts, dtbResult, ref APriceParams, ref AErrorObj);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 从数据库获取价格参数
        /// </summary>
        /// <param name="ABrandID">品牌ID</param>
        /// <param name="AUserAccounts">用户账号</param>
        /// <param name="APartCode">构件代码</param>
        /// <param name="APriceParams">目标价格参数</param>
        /// <param name="AErrorObj">错误信息</param>
        private void QueryPriceParamsFromDB(string ABrandID, string AUserAccounts, string APartCode,
            ref CPriceParamsEntity APriceParams, ref CErrorMsg AErrorObj)
        {
            // Interface handle used only to record the missing-DataSvc error below.
            IErrorMsg lErrorMsg = AErrorObj;
            DataTable dtbResult = null;

            // QueryPriceParamsByCode checks DataSvc as well. This outer check keeps the error key
            // specific to this method.
            if (this.DataSvc != null)
            {
                // True only when a row was found, so SetPriceParams always gets at least one row
                // here.
                if (QueryPriceParamsByCode(ABrandID, AUserAccounts, APartCode, ref dtbResult, ref AErrorObj))
                {
                    // A miss skips SetPriceParams, so APriceParams keeps the caller's values
                    // instead of the empty-table defaults.
                    SetPriceParams(ABrandID, AUserAccounts, dtbResult, ref APriceParams, ref AErrorObj);
                }
            }
            else
            {
                // No DataSvc means no lookup and an error entity. APriceParams is unchanged.
                m_ErrorManager.SetDynamicErrorMsgEntity("Error_GetPriceParams", "Need DataSvc object.",
                    null, ref lErrorMsg);
            }
        }

        /// <summary>
        /// 从数据库获取价格参数
        /// </summary>
        /// <param name="ABrandID">品牌ID</param>
        /// <param name="AUserAccounts">用户账号</param>
        /// <param name="APart">零件</param>
        /// <param name="APartCode">构件代码</param>
        /// <param name="APriceParams">目标价格参数</param>
        /// <param name="AErrorObj">错误信息</param>
        private void QueryPriceParamsFromDB(string ABrandID, string AUserAccounts, IPart APart,
            string APartCode, ref CPriceParamsEntity APriceParams, ref CErrorMsg AErrorObj)
        {
            // Interface handle used only for the missing-DataSvc error.
            IErrorMsg lErrorMsg = AErrorObj;
            DataTable dtbResult = null;

            if (this.DataSvc != null)
            {
                // True only with at least one row, so a miss leaves APriceParams as the caller
                // passed it.
                if (QueryPriceParamsByCode(ABrandID, AUserAccounts, APartCode, ref dtbResult, ref AErrorObj))
                {
                    // Fills price, unit, expressions and grade price from the first row.
                    SetPriceParams(ABrandID, AUserAccounts, dtbResult, ref APriceParams, ref AErrorObj);
                }

                // Added after the lookup whether or not it found a row, so on a miss these carry
                // the caller's prior values.
                APart.Properties.Add("_HasOwnPrice", APriceParams.HasOwnPrice);
                APart.Properties.Add("_ProcessMode", APriceParams.ProcessMode);
            }
            else
            {
                // Without DataSvc, no properties are added to the part.
                m_ErrorManager.SetDynamicErrorMsgEntity("Error_GetPriceParams", "Need DataSvc object.",
                    null, ref lErrorMsg);
            }
        }

        /// <summary>
        /// 从数据库查询价格参数
        /// </summary>
        /// <param name="ABrandID">品牌ID</param>
        /// <param name="AUserAccounts">用户账号</param>
        /// <param name="APartCode">构件代码</param>
        /// <param name="AdtbResult">数据集</param>
        /// <param name="AErrorObj">错误信息</param>
        /// <returns>返回查询结果</returns>
        private bool QueryPriceParamsByCode(string ABrandID, string AUserAccounts, string APartCode,
            ref DataTable AdtbResult, ref CErrorMsg AErrorObj)
        {
            // True once a row is found, whether or not the calculate-mode merge succeeded.
            bool bResult = false;
            IErrorMsg lErrorMsg = AErrorObj;
            // The lock is already held when this is called from GetPriceParams. Monitor
            // re-entrancy lets it proceed.
            lock (m_obj)
            {
                // Turns on the base class's output flag before logging. This method never sets it
                // back to false.
                m_IsOutputLog = true;
                WriteErrorLog("QueryPriceParamsByCode:1");
                WriteErrorLog(string.Format("BrandID:{0};ComponentCode:{1}", ABrandID, APartCode));
                try
                {
                    if (this.DataSvc != null)
                    {
                        using (IDataAccess lDataSvc = this.DataSvc)
                        {
                            // 28 placeholders, {0} through {27}, matching the 28 names passed
                            // below. Adding a column needs both a new placeholder and a new name,
                            // because string.Format throws FormatException when a placeholder has
                            // no argument and silently ignores extra arguments.
                            string sFields = "{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11},{12},{13},{14},{15},{16},{17},{18},{19},{20},{21},{22},{23},{24},{25},{26},{27}";
                            sFields = string.Format(sFields, "m_adjustmode_id", "m_brand_id", "m_calculate_mode_id", "m_component_code",
                            "m_component_id", "m_is_calculate_price", "m_ischecksize", "m_iskey", "m_minamount", "m_name",
                            "m_pricegrade_1", "m_pricegrade_10", "m_pricegrade_2", "m_pricegrade_3", "m_pricegrade_4", "m_pricegrade_5", "m_pricegrade_6",
                            "m_pricegrade_7", "m_pricegrade_8", "m_pricegrade_9", "m_process_mode", "m_rawmaterial_code", "m_rid",
                            "m_sizespec", "m_sort_id", "m_workingsort_code", "m_size_price", "m_color_price");

                            // The top 1 clause limits the result to one row per brand and
                            // component code, and both values are bound as positional parameters.
                            string cmdText = string.Format("select top 1 {0} from {1} where ({2} = ?) and ({3} = ?)",
                                sFields, "T_Price_ComponentPrice", "m_brand_id", "m_component_code");
                            CCommonOperation.TransactSQLString(ref cmdText);

                            IDataParameter[] lDbParameters = null;
                            // Two parameters in placeholder order: brand, then component code.
                            this.DataSvc.CreateDBParameters(2, out lDbParameters);
                            lDbParameters[0].Value = ABrandID;
                            lDbParameters[1].Value = APartCode;
                            WriteErrorLog("QueryPriceParamsByCode:2");
                            // GetDataTable fills AdtbResult through ref. A non-positive return
                            // leaves bResult false.
                            if (this.DataSvc.GetDataTable(cmdText, ref AdtbResult, lDbParameters) > 0)
                            {
                                WriteErrorLog("QueryPriceParamsByCode:3");
                                this.DataSvc.StopService();
                                // The row check guards the merge, which reads the first row
                                // directly.
                                if (AdtbResult != null && AdtbResult.Rows.Count > 0)
                                {
                                    // Six empty columns are added so the merge can write
                                    // calculate-mode values into this row. SetPriceParams indexes
                                    // these names, and DataRow throws ArgumentException for a
                                    // missing column.
                                    AdtbResult.Columns.Add("m_calculate_1", typeof(string));
                                    AdtbResult.Columns.Add("m_calculate_2", typeof(string));
                                    AdtbResult.Columns.Add("m_calculate_3", typeof(string));
                                    AdtbResult.Columns.Add("m_expressions", typeof(string));
                                    AdtbResult.Columns.Add("m_computunit", typeof(string));
                                    AdtbResult.Columns.Add("m_pricecarry", typeof(int));

                                    // The merge writes into this first row, and SetPriceParams
                                    // later reads the same row.
                                    DataRow lDrCalculate = AdtbResult.Rows[0];
                                    // The calculate-mode ID links the component row to its pricing
                                    // group in T_Price_CalculateMode.
                                    Int64 iCalculateModeID = ExConvert.ToInt64(lDrCalculate["m_calculate_mode_id"]);
                                    // The group is read under the same brand only. A group missing
                                    // under the customer brand leaves the six added columns null.
                                    DataTable dtbPriceGroup = GetPriceGroup(ABrandID, iCalculateModeID);
                                    if (dtbPriceGroup != null && dtbPriceGroup.Rows.Count > 0)
                                    {
                                        DataRow drPriceGroup = dtbPriceGroup.Rows[0];
                                        // The merge result is not used, because bResult is set to
                                        // true two lines below for any found row.
                                        bResult = MergePriceData(ref lDrCalculate, drPriceGroup);
                                        // AcceptChanges commits the merged values, so the row is
                                        // Unchanged when handed on.
                                        lDrCalculate.AcceptChanges();
                                    }
                                    WriteErrorLog("QueryPriceParamsByCode:4;Price:");
                                    // True means "a component row was found", including when no
                                    // pricing group matched.
                                    bResult = true;
                                }
                            }
                        }
                    }
                    else
                    {
                        // Missing DataSvc is recorded, and the method returns false.
                        m_ErrorManager.SetDynamicErrorMsgEntity("Error_GetPriceParams", "Need DataSvc object.",
                                null, ref lErrorMsg);
                    }
                }
                catch (Exception ex)
                {
                    // Exceptions, including those from GetPriceGroup, are recorded here, and
                    // bResult keeps its last value.
                    m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException",
                        ex.Message, ex, ref lErrorMsg);

                    // The flag is set again so the exception message is written even if something
                    // cleared it during the try.
                    m_IsOutputLog = true;
                    WriteErrorLog("QueryPriceParamsByCode :" + ex.Message);
                }
            }

            // AdtbResult carries the merged row back to the caller through ref.
            return bResult;
        }

        /// <summary>
        /// 获取材料档次数据
        /// </summary>
        /// <param name="ABrandID">品牌ID</param>
        /// <param name="ACalculateModeID">计价模式</param>
        /// <returns>返回材料档次数据</returns>
        private DataTable GetPriceGroup(string ABrandID, long ACalculateModeID)
        {
            // Returned as Select left it: possibly null, empty, or the first row expanded with
            // per-grade values.
            DataTable AdtbResult = null;

            // Disposes the object read from DataSvc at the end of the block, after the nested
            // grade query has also run.
            using (IDataAccess lDataSvc = this.DataSvc)
            {
                // Matches the pricing group by brand and calculate-mode ID, in that parameter
                // order.
                string sFilter = string.Format("({0} = ?) and ({1} = ?)", "m_brand_id", "m_calculate_mode_id");
                CCommonOperation.TransactSQLString(ref sFilter);

                IDataParameter[] lParameters = null;
                this.DataSvc.CreateDBParameters(2, out lParameters);
                lParameters[0].Value = ABrandID;
                // The mode ID is bound as a long, matching ACalculateModeID.
                lParameters[1].Value = ACalculateModeID;

                string sFieldNames = "*";
                // No error object is passed to this Select, so nothing is recorded here on
                // failure.
                if (this.DataSvc.Select("T_Price_CalculateMode", sFieldNames,
                    sFilter, out AdtbResult, lParameters) > 0)
                {
                    this.DataSvc.StopService();

                    // Expansion and the grade copy happen only when at least one group row exists.
                    if (AdtbResult != null && AdtbResult.Rows.Count > 0)
                    {
                        // Adds ten decimal columns, m_pricegrade_1 to m_pricegrade_10, to receive
                        // per-grade values. DataTable throws DuplicateNameException if the
                        // selected table already has a column with one of those names.
                        ExpandPriceGradeField(AdtbResult);
                        // Only the first group row receives grade values, and MergePriceData reads
                        // that same row.
                        DataRow drPriceGroup = AdtbResult.Rows[0];
                        // Grade rows are fetched with the same brand and mode ID as the group.
                        DataTable dtbPriceGradeOfPriceGroup = GetPriceGradeOfPriceGroup(ABrandID, ACalculateModeID);
                        if (dtbPriceGradeOfPriceGroup != null && dtbPriceGradeOfPriceGroup.Rows.Count > 0)
                        {
                            string sPriceGradeName = string.Empty;
                            // Each grade row names its target column. Example: GradeName
                            // "m_pricegrade_3" with Value 80 sets that column to 80. A name
                            // outside the ten added columns throws ArgumentException.
                            foreach (DataRow drItem in dtbPriceGradeOfPriceGroup.Rows)
                            {
                                sPriceGradeName = drItem[TPriceGroupPriceGradeDefine.GradeName].ToString();
                                drPriceGroup[sPriceGradeName] = drItem[TPriceGroupPriceGradeDefine.Value];
                            }
                        }
                    }
                }
            }

            // The caller only checks for null and for rows. A partly filled table is still
            // returned.
            return AdtbResult;
        }

        /// <summary>
        /// 获取材料档数据
        /// </summary>
        /// <param name="ABrandID">品牌ID</param>
        /// <param name="ACalculateModeID">计价模式</param>
        /// <returns>返回材料档数据</returns>
        private DataTable GetPriceGradeOfPriceGroup(string ABrandID, long ACalculateModeID)
        {
            // Whatever Select leaves in the out parameter is returned.
            DataTable AdtbResult = null;

            // Disposes the object read from DataSvc once the single query completes.
            using (IDataAccess lDataSvc = this.DataSvc)
            {
                // Column names come from TPriceGroupPriceGradeDefine, so the filter follows that
                // definition's brand and group columns.
                string sFilter = string.Format("({0} = ?) and ({1} = ?)",
                    TPriceGroupPriceGradeDefine.BrandID, TPriceGroupPriceGradeDefine.PriceGroupID);
                CCommonOperation.TransactSQLString(ref sFilter);

                IDataParameter[] lParameters = null;
                this.DataSvc.CreateDBParameters(2, out lParameters);
                lParameters[0].Value = ABrandID;
                // The calculate-mode ID is bound as the group ID.
                lParameters[1].Value = ACalculateModeID;

                string sFieldNames = "*";
                // The Select count is not checked. Callers test the table for null and rows
                // instead.
                this.DataSvc.Select(TPriceGroupPriceGradeDefine.TableName, sFieldNames,
                    sFilter, out AdtbResult, lParameters);
            }

            // Can be null or empty. GetPriceGroup then skips the per-grade copy.
            return AdtbResult;
        }

        /// <summary>
        /// 合并计价数据和材料档次数据
        /// </summary>
        /// <param name="APriceRow">计价数据</param>
        /// <param name="APriceGroupRow">材料档次数据</param>
        /// <returns>返回合并结果</returns>
        private bool MergePriceData(ref DataRow APriceRow, DataRow APriceGroupRow)
        {
            // The value returned here is not used by QueryPriceParamsByCode.
            bool bResult = false;

            // The merge runs only if the base-class check accepts both rows.
            if (base.CheckMethodParameters(new object[] { APriceRow, APriceGroupRow }))
            {
                // These six calculate-mode values always overwrite the component row, and the
                // component has no override for them.
                APriceRow["m_computunit"] = APriceGroupRow["m_computunit"];
                APriceRow["m_expressions"] = APriceGroupRow["m_expressions"];
                APriceRow["m_pricecarry"] = APriceGroupRow["m_pricecarry"];
                APriceRow["m_calculate_1"] = APriceGroupRow["m_calculate_1"];
                APriceRow["m_calculate_2"] = APriceGroupRow["m_calculate_2"];
                APriceRow["m_calculate_3"] = APriceGroupRow["m_calculate_3"];

                // Component values convert to double, and a value of 0 takes the group's value.
                // Example: the component has m_minamount 0 and the group has 2, so the component
                // row gets 2, while a component value of 5 is kept.
                if (ExConvert.ToDouble(APriceRow["m_adjustmode_id"]) == 0)
                {
                    APriceRow["m_adjustmode_id"] = APriceGroupRow["m_adjustmode_id"];
                }
                if (ExConvert.ToDouble(APriceRow["m_minamount"]) == 0)
                {
                    APriceRow["m_minamount"] = APriceGroupRow["m_minamount"];
                }
                // Same override rule per grade. Example: component m_pricegrade_2 of 0 and group
                // value 95 gives 95, while a component value of 110 is kept.
                if (ExConvert.ToDouble(APriceRow["m_pricegrade_1"]) == 0)
                {
                    APriceRow["m_pricegrade_1"] = APriceGroupRow["m_pricegrade_1"];
                }
                if (ExConvert.ToDouble(APriceRow["m_pricegrade_2"]) == 0)
                {
                    APriceRow["m_pricegrade_2"] = APriceGroupRow["m_pricegrade_2"];
                }
                if (ExConvert.ToDouble(APriceRow["m_pricegrade_3"]) == 0)
                {
                    APriceRow["m_pricegrade_3"] = APriceGroupRow["m_pricegrade_3"];
                }
                if (ExConvert.ToDouble(APriceRow["m_pricegrade_4"]) == 0)
                {
                    APriceRow["m_pricegrade_4"] = APriceGroupRow["m_pricegrade_4"];
                }
                if (ExConvert.ToDouble(APriceRow["m_pricegrade_5"]) == 0)
                {
                    APriceRow["m_pricegrade_5"] = APriceGroupRow["m_pricegrade_5"];
                }
                if (ExConvert.ToDouble(APriceRow["m_pricegrade_6"]) == 0)
                {
                    APriceRow["m_pricegrade_6"] = APriceGroupRow["m_pricegrade_6"];
                }
                if (ExConvert.ToDouble(APriceRow["m_pricegrade_7"]) == 0)
                {
                    APriceRow["m_pricegrade_7"] = APriceGroupRow["m_pricegrade_7"];
                }
                if (ExConvert.ToDouble(APriceRow["m_pricegrade_8"]) == 0)
                {
                    APriceRow["m_pricegrade_8"] = APriceGroupRow["m_pricegrade_8"];
                }
                if (ExConvert.ToDouble(APriceRow["m_pricegrade_9"]) == 0)
                {
                    APriceRow["m_pricegrade_9"] = APriceGroupRow["m_pricegrade_9"];
                }
                if (ExConvert.ToDouble(APriceRow["m_pricegrade_10"]) == 0)
                {
                    APriceRow["m_pricegrade_10"] = APriceGroupRow["m_pricegrade_10"];
                }
            }

            // Returned as initialized at the top of the method.
            return bResult;
        }

        /// <summary>
        /// 扩展表的字段
        /// </summary>
        /// <param name="ATable">数据表</param>
        private void ExpandPriceGradeField(DataTable ATable)
        {
            // The ten columns must exist before GetPriceGroup writes grade values into the group
            // row by name.
            ATable.Columns.Add("m_pricegrade_1", typeof(decimal));
            ATable.Columns.Add("m_pricegrade_2", typeof(decimal));
            ATable.Columns.Add("m_pricegrade_3", typeof(decimal));
            ATable.Columns.Add("m_pricegrade_4", typeof(decimal));
            ATable.Columns.Add("m_pricegrade_5", typeof(decimal));
            ATable.Columns.Add("m_pricegrade_6", typeof(decimal));
            ATable.Columns.Add("m_pricegrade_7", typeof(decimal));
            ATable.Columns.Add("m_pricegrade_8", typeof(decimal));
            ATable.Columns.Add("m_pricegrade_9", typeof(decimal));
            ATable.Columns.Add("m_pricegrade_10", typeof(decimal));
        }

        /// <summary>
        /// 从数据库查询价格参数
        /// </summary>
        /// <param name="ABrandID">品牌ID</param>
        /// <param name="AUserAccounts">用户账号</param>
        /// <param name="APartDefineID">构件定义ID</param>
        /// <param name="AdtbResult">数据集</param>
        /// <param name="AErrorObj">错误信息</param>
        /// <returns>返回封装好的价格参数数据结果</returns>
        private bool QueryPriceParamsByID(string ABrandID, string AUserAccounts, string APartDefineID,
            ref DataTable AdtbResult, ref CErrorMsg AErrorObj)
        {
            // The customer brand retries under "albelia" on a miss. For "albelia", the result is
            // whether the copy into the customer brand succeeded, not just whether rows were
            // found.
            bool bResult = false;
            // Interface handle used to record errors from this lookup.
            IErrorMsg lErrorMsg = AErrorObj;

            try
            {
                // Without DataSvc the method records an error and returns false.
                if (this.DataSvc != null)
                {
                    // Disposes the object read from DataSvc after the copy and any recursive retry
                    // inside the block.
                    using (IDataAccess lDataSvc = this.DataSvc)
                    {
                        // This filter is not passed through TransactSQLString, unlike the other
                        // queries in this class.
                        string sFilter = string.Format("({0} = ?) and ({1} = ?)",
                            "m_brand_id", "m_code");

                        IDataParameter[] lDbParameters = null;
                        this.DataSvc.CreateDBParameters(2, out lDbParameters);
                        lDbParameters[0].Value = ABrandID;
                        // The given ID is bound against the m_code column.
                        lDbParameters[1].Value = APartDefineID;

                        string sFieldNames = "*";
                        // Every column is selected, so PriceInsertToCustromBrand can copy the full
                        // row set.
                        Int64 iResult = this.DataSvc.Select("T_Price_ComponentPrice", sFieldNames, sFilter,
                            out AdtbResult, lDbParameters, ref lErrorMsg);

                        // Both a positive count and at least one row are required before the row
                        // counts as found.
                        if (iResult > 0 && AdtbResult.Rows.Count > 0)
                        {
                            // CreateTable has an empty body, so this call has no effect.
                            CreateTable("T_Price_ComponentPrice", AdtbResult);

                            if (ABrandID.Equals("albelia", StringComparison.OrdinalIgnoreCase))
                            {
                                // For the base brand, success depends on the copy. Example: rows
                                // are found but the last insert fails, so the result is false and
                                // the caller skips SetPriceParams.
                                bResult = PriceInsertToCustromBrand(AUserAccounts, AdtbResult, ref AErrorObj);
                            }
                            else
                            {
                                // Rows found under any other brand count as success, with no copy.
                                bResult = true;
                            }
                        }
                        else if (ABrandID.Equals(AUserAccounts, StringComparison.OrdinalIgnoreCase))
                        {
                            // One retry under the base brand. Its result, including the copy's
                            // outcome, becomes this call's result.
                            bResult = QueryPriceParamsByID("albelia", AUserAccounts, APartDefineID, ref AdtbResult, ref AErrorObj);
                        }
                        else
                        {
                            // Non-customer brands other than the base brand get no fallback.
                            bResult = false;
                        }
                    }
                }
                else
                {
                    // Missing DataSvc is reported under the price-parameter error key.
                    bResult = false;
                    m_ErrorManager.SetDynamicErrorMsgEntity("Error_GetPriceParams", "Need DataSvc object.",
                       null, ref lErrorMsg);
                }
            }
            catch (Exception ex)
            {
                // Exceptions, including from the copy, give false and a recorded system error.
                bResult = false;
                m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException",
                    ex.Message, ex, ref lErrorMsg);
            }

            return bResult;
        }

        /// <summary>
        /// 根据查询好的数据集来获取价格参数
        /// </summary>
        /// <param name="ABrandID">品牌ID</param>
        /// <param name="AUserAccounts">用户账号</param>
        /// <param name="AdtbData">数据集</param>
        /// <param name="APriceParams">价格参数</param>
        /// <param name="AErrorObj">错误信息</param>
        private void SetPriceParams(string ABrandID, string AUserAccounts, DataTable AdtbData,
            ref CPriceParamsEntity APriceParams, ref CErrorMsg AErrorObj)
        {
            // Forces the base class's log output on for this method's log lines. It is not reset
            // afterwards.
            m_IsOutputLog = true;
            WriteErrorLog("SetPriceParams :1");
            // An empty or null table takes the defaults branch below instead.
            if (AdtbData != null && AdtbData.Rows.Count > 0)
            {
                // Only the first row feeds the parameters.
                DataRow drPartitionData = AdtbData.Rows[0];

                byte[] lSizePriceBytes = null;
                byte[] lColorPriceBytes = null;

                //ASizePriceList
                if (AdtbData.Columns.Contains("m_size_price"))
                {
                    // The size and color price lists are read only when their columns exist. The
                    // database query selects them, but the cached price table does not load them,
                    // so cache lookups leave both lists unchanged.
                    lSizePriceBytes = ExConvert.ToBytes(drPartitionData["m_size_price"]);
                    APriceParams.SizePriceList = ExDataTable.SetData(lSizePriceBytes);
                }

                //AColorPriceList
                if (AdtbData.Columns.Contains("m_color_price"))
                {
                    lColorPriceBytes = ExConvert.ToBytes(drPartitionData["m_color_price"]);
                    APriceParams.ColorPriceList = ExDataTable.SetData(lColorPriceBytes);
                }
                // Calculate-mode and adjust-mode IDs are converted to Int64, matching the
                // parameter entity's ID fields.
                APriceParams.CalculateModeID = ExConvert.ToInt64(drPartitionData["m_calculate_mode_id"]);
                APriceParams.AdjustSizeModeID = ExConvert.ToInt64(drPartitionData["m_adjustmode_id"]);

                //AUnit
                APriceParams.CalculateUnit = drPartitionData["m_computunit"].ToString().Trim();
                // A column read from the row. In the cached table it comes straight from the
                // component price table.
                APriceParams.IsAdjustSize = ExConvert.ToBoolean(drPartitionData["m_ischecksize"]);

                //AMinCount
                APriceParams.MinCount = ExConvert.ToDouble(drPartitionData["m_minamount"]);

                //APricecarry
                APriceParams.Pricecarry = ExConvert.ToInt32(drPartitionData["m_pricecarry"]);

                //ACalculate1
                APriceParams.Calculate1 = drPartitionData["m_calculate_1"].ToString();

                //ACalculate2
                APriceParams.Calculate2 = drPartitionData["m_calculate_2"].ToString();

                //ACalculate3
                APriceParams.Calculate3 = drPartitionData["m_calculate_3"].ToString();

                //AUnitExpressions
                APriceParams.UnitExpressions = drPartitionData["m_expressions"].ToString().Trim();

                if (APriceParams.PriceGrade == 0) //档次必须在数据库有，档次默认是1，如果这个数据的档次是0的话，让他默认显示1档材质
                    APriceParams.PriceGrade = 1;

                //档次
                string lPriceGrade = string.Format("m_pricegrade_{0}", APriceParams.PriceGrade.ToString());
                // Example: PriceGrade 0 is raised to 1 above, so the column read is
                // m_pricegrade_1. A grade of 11 names a column that is not there and throws
                // ArgumentException.
                APriceParams.Price = ExConvert.ToDouble(drPartitionData[lPriceGrade]);
                // The process mode is trimmed, and callers such as GetPriceParamsFromCache copy it
                // onto the part.
                APriceParams.ProcessMode = drPartitionData["m_process_mode"].ToString().Trim();
                // Derived from the grade price, so a merged or original price of 0 reports no own
                // price.
                APriceParams.HasOwnPrice = APriceParams.Price > 0;
                // Only the local parameter is cleared. The caller's reference to the table is
                // unaffected.
                AdtbData = null;
                WriteErrorLog("SetPriceParams :2");
            }
            else
            {
                // Defaults for an empty table: no size adjustment, carry 0, minimum 1 and unit
                // expression "1". Price, grade and the mode IDs keep their prior values.
                APriceParams.IsAdjustSize = false;
                APriceParams.Pricecarry = 0;
                APriceParams.MinCount = 1;
                APriceParams.UnitExpressions = "1";
                WriteErrorLog("SetPriceParams :3");
            }
            // Logs whatever price APriceParams holds at the end, including a value left over from
            // before the call.
            WriteErrorLog("price:"+APriceParams.Price.ToString());
        }
        #endregion

        #region 调尺接口

        /// <summary>
        /// 根据调尺方式ID获取调尺矩阵
        /// </summary>
        /// <param name="ABrandID">品牌ID</param>
        /// <param name="AUserAccounts">用户账号</param>
        /// <param name="AAdjustModeID">调尺方式ID</param>
        /// <param name="AdtbResult">输出结果的数据表</param>
        /// <param name="AErrorObj">错误信息</param>
        public void GetAdjustsize(string ABrandID, string AUserAccounts, Int64 AAdjustModeID,
            out DataTable AdtbResult, ref CErrorMsg AErrorObj)
        {
            // Without the cache, this always goes to the database. With it, a customer-brand miss
            // retries under "albelia". Rows found under "albelia" are copied into the customer brand,
            // and with the cache the copies are also added to the cached table.
            string sFilter;

            // The shared lock covers the recursive call and the cache import, so no other lookup
            // interleaves.
            lock (m_obj)
            {
                // Cleared first, so each miss path ends with null unless a lookup assigns a table.
                AdtbResult = null;
                if (m_IsEnableCache)
                {
                    // The brand is a quoted literal and the mode ID is unquoted, so the ID
                    // compares as a number in the DataTable expression.
                    sFilter = string.Format("({0} = '{1}') and ({2} = {3})",
                        "m_brand_id", ABrandID, "m_adjustmode_id", AAdjustModeID);
                    // The return value is ignored. Success is judged from the table alone on the
                    // next line.
                    GetTable(sFilter, "T_AdjustSize_Detail", out AdtbResult, ref AErrorObj);

                    // A miss is either a null table or zero rows. A failed GetTable leaves the
                    // table null.
                    if (AdtbResult == null || AdtbResult.Rows.Count == 0)
                    {
                        if (ABrandID.Equals(AUserAccounts, StringComparison.OrdinalIgnoreCase))
                        {
                            // Retries under the base brand. The output table comes from that call,
                            // including any rows copied to the customer brand.
                            GetAdjustsize("albelia", AUserAccounts, AAdjustModeID, out AdtbResult, ref AErrorObj);
                        }
                        else if (ABrandID.Equals("belrevia", StringComparison.OrdinalIgnoreCase))
                        {
                            // This brand literal is the only one that goes from a cache miss to
                            // the database. A base-brand miss in the cache returns null.
                            QueryAdjustsize(ABrandID, AUserAccounts, AAdjustModeID, out AdtbResult, ref AErrorObj);
                        }
                    }
                    else if (ABrandID.Equals("albelia", StringComparison.OrdinalIgnoreCase))
                    {
                        // Reached only after GetTable found rows, so the cached table exists. Rows
                        // whose insert succeeds are imported, already rewritten to the customer
                        // brand, so later cache lookups for the account hit.
                        if (InsertAdjustSize(AUserAccounts, AdtbResult, ref AErrorObj))
                        {
                            // ImportRow adds a copy of each row, including its customer-brand
                            // value, to the shared cached table.
                            DataTable lCacheTable = m_dsPartition.Tables["T_AdjustSize_Detail"];
                            foreach (DataRow lDrItem in AdtbResult.Rows)
                            {
                                lCacheTable.ImportRow(lDrItem);
                            }
                        }
                    }
                }
                else
                {
                    // The uncached path's boolean result is ignored. Callers judge success from
                    // AdtbResult.
                    QueryAdjustsize(ABrandID, AUserAccounts, AAdjustModeID, out AdtbResult, ref AErrorObj);
                }
            }
        }

        /// <summary>
        /// 查询调整尺寸矩阵
        /// </summary>
        /// <param name="ABrandID">品牌ID</param>
        /// <param name="AUserAccounts">用户账号</param>
        /// <param name="AAdjuistModeID">调尺方式ID</param>
        /// <param name="AdtbResult">数据集</param>
        /// <param name="AErrorObj">错误信息</param>
        /// <returns>返回调尺结果</returns>
        private bool QueryAdjustsize(string ABrandID, string AUserAccounts,
            Int64 AAdjuistModeID, out DataTable AdtbResult, ref CErrorMsg AErrorObj)
        {
            // On a miss, the customer brand retries under "albelia". Rows from "albelia" are copied
            // into the customer brand, and the return value still reports only that rows were
            // found, not whether the copy succeeded.
            bool bResult = false;
            // Interface handle for recording exceptions from the query and the copy.
            IErrorMsg lErrorMsg = AErrorObj;

            // Re-entrant lock, already held when called from GetAdjustsize.
            lock (m_obj)
            {
                // Cleared so the out parameter is assigned on every path, including an early
                // exception.
                AdtbResult = null;

                try
                {
                    // Disposes the object read from DataSvc after the query, the copy and any
                    // recursive retry.
                    using (IDataAccess lDataSvc = this.DataSvc)
                    {
                        // Positional filter: brand first, then adjust-mode ID.
                        string sFilter = string.Format("({0} = ?) and ({1} = ?)",
                            "m_brand_id", "m_adjustmode_id");
                        CCommonOperation.TransactSQLString(ref sFilter);

                        IDataParameter[] lParameters = null;
                        this.DataSvc.CreateDBParameters(2, out lParameters);
                        lParameters[0].Value = ABrandID;
                        // The mode ID is bound as Int64.
                        lParameters[1].Value = AAdjuistModeID;

                        string sFieldNames = "*";
                        // Every detail column is selected, so InsertAdjustSize can copy the matrix
                        // rows.
                        Int64 iResult = this.DataSvc.Select("T_AdjustSize_Detail", sFieldNames, sFilter, out AdtbResult, lParameters, ref lErrorMsg);

                        // Rows are only used with a positive count and a non-empty table.
                        if (iResult > 0 && AdtbResult.Rows.Count > 0)
                        {
                            bResult = true;
                            if (ABrandID.Equals("albelia", StringComparison.OrdinalIgnoreCase))
                            {
                                // The copy's result is ignored, so found rows count as success
                                // even if the copy to the customer brand fails.
                                InsertAdjustSize(AUserAccounts, AdtbResult, ref AErrorObj);
                            }
                        }
                        else if (ABrandID.Equals(AUserAccounts, StringComparison.OrdinalIgnoreCase))
                        {
                            // A single step up to the base brand, whose rows are then copied back
                            // to the account.
                            bResult = QueryAdjustsize("albelia", AUserAccounts, AAdjuistModeID, out AdtbResult, ref AErrorObj);
                        }
                        else
                        {
                            // Other brands with no rows return false, with AdtbResult as the
                            // Select left it.
                            bResult = false;
                        }
                    }
                }
                catch (Exception ex)
                {

                    // Exceptions give false. AdtbResult keeps whatever Select assigned before the
                    // throw.
                    bResult = false;
                    m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException",
                        ex.Message, ex, ref lErrorMsg);
                }
            }

            return bResult;
        }

        /// <summary>
        /// 往调尺明细表里面插入数据
        /// </summary>
        /// <param name="AUserAccounts">用户账号</param>
        /// <param name="AdtbData">数据集</param>
        /// <param name="AErrorObj">错误信息</param>
        /// <returns>返回插入结果</returns>
        private bool InsertAdjustSize(string AUserAccounts, DataTable AdtbData, ref CErrorMsg AErrorObj)
        {
            // False unless every row is inserted, because the loop stops at the first failure.
            bool bResult = false;
            // Interface handle for recording exceptions from the insert loop.
            IErrorMsg lErrorMsg = AErrorObj;

            try
            {
                // Disposes the object read from DataSvc after the last insert.
                using (IDataAccess lDataSvc = this.DataSvc)
                {
                    IDataParameter[] lDataParam = null;
                    IDataParameter lDbParameter = null;

                    // Example: with three rows and a failing second insert, row 1 is inserted, row
                    // 2 is rewritten but not stored, row 3 is untouched, and the result is false.
                    // An empty table returns false.
                    foreach (DataRow AdrItem in AdtbData.Rows)
                    {
                        // Rewrites the caller's rows in place, which GetAdjustsize relies on when
                        // it imports them into the cache.
                        AdrItem["m_brand_id"] = AUserAccounts;
                        AdrItem.AcceptChanges();

                        // Five parameters per row, filled in the column order below.
                        this.DataSvc.CreateDBParameters(5, out lDataParam);
                        lDbParameter = lDataParam[0];
                        base.SetValue("m_brand_id", DbType.String, AdrItem, ref lDbParameter);
                        lDbParameter = lDataParam[1];
                        base.SetValue("m_adjustmode_id", DbType.Int64, AdrItem, ref lDbParameter);
                        lDbParameter = lDataParam[2];
                        base.SetValue("m_size_spec", DbType.String, AdrItem, ref lDbParameter);
                        lDbParameter = lDataParam[3];
                        // m_adjustmode_id is written as Int64, m_size_sn as Int32 and m_size_value
                        // as Double. The other columns go as strings.
                        base.SetValue("m_size_sn", DbType.Int32, AdrItem, ref lDbParameter);
                        lDbParameter = lDataParam[4];
                        base.SetValue("m_size_value", DbType.Double, AdrItem, ref lDbParameter);

                        // A positive count continues the loop, and anything else stops it.
                        Int64 iResult = this.DataSvc.Insert("T_AdjustSize_Detail", lDataParam, ref lErrorMsg);
                        if (iResult > 0)
                        {
                            bResult = true;
                        }
                        else
                        {
                            bResult = false;
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception mid-loop leaves the rows inserted so far in the database and
                // returns false.
                bResult = false;
                m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException",
                        ex.Message, ex, ref lErrorMsg);
            }

            return bResult;
        }
        #endregion

        #region 初始化视图集
        /// <summary>
        /// 初始化视图集
        /// </summary>
        internal void InitDataView()
        {
            // Does nothing when the cache flag is off, so m_dsPartition stays null.
            if (m_IsEnableCache)
            {
                // Disposes the object read from DataSvc after all three loads. Each loader
                // succeeds or fails on its own, and their results are ignored.
                using (this.DataSvc)
                {
                    // LoadData skips a table that is already present, but the two loaders below
                    // add theirs unconditionally, and DataSet.Tables.Add throws
                    // DuplicateNameException for an existing name. A second run on the same
                    // DataSet therefore throws.
                    this.LoadData(this.DataSvc, ref m_dsPartition, "T_Model_MaterialColor");
                    this.LoadComponentPriceData(this.DataSvc, ref m_dsPartition);
                    this.LoadComponentAdjustSizeData(this.DataSvc, ref m_dsPartition);
                }
            }
        }
        /// <summary>
        /// 从缓存数据中提取数据
        /// </summary>
        /// <param name="AFilter">过滤条件</param>
        /// <param name="ATableName">表名</param>
        /// <param name="AdtbResult">输出结果的数据表</param>
        /// <param name="AErrorObj">错误信息</param>
        /// <returns>返回执行结果</returns>
        private bool GetTable(string AFilter, string ATableName, out DataTable AdtbResult, ref CErrorMsg AErrorObj)
        {
            // True only when the filter returns a positive count from the cached table.
            bool bResult = false;
            // Interface handle for recording a missing cached table.
            IErrorMsg lErrorMsg = AErrorObj;

            // Re-entrant. Callers such as GetAdjustsize already hold the same lock.
            lock (m_obj)
            {
                // Assigned null first, so the out parameter is set even when nothing matches.
                AdtbResult = null;

                // The cache is loaded lazily on first use. InitDataView loads only with the cache
                // flag on, and the lookups that call this run on their cache branch.
                if (m_dsPartition == null)
                {
                    InitDataView();
                }

                // A new result table is made on every call and filled by its own GetTable from the
                // filter.
                ExDataTable lTable = new ExDataTable((IDataPackerFormatter)null);

                // A table that failed to load is missing from the DataSet, and its lookups report
                // "Data is not exists."
                if (m_dsPartition.Tables.Contains(ATableName))
                {
                    DataTable lDataTable = m_dsPartition.Tables[ATableName];
                    Int64 iResult = lTable.GetTable(AFilter, lDataTable);
                    // A positive count is required, so zero matches returns false with a null
                    // table.
                    if (iResult > 0)
                    {
                        bResult = true;
                        AdtbResult = lTable;
                    }
                }
                else
                {
                    // Missing tables are recorded as errors. An empty match records nothing.
                    bResult = false;
                    m_ErrorManager.SetDynamicErrorMsgEntity("Error_GetTable",
                        "Data is not exists." ,null ,ref lErrorMsg);
                }
            }

            return bResult;
        }
        /// <summary>
        /// 加载数据
        /// </summary>
        /// <param name="ADataSvc">数据访问接口</param>
        /// <param name="AdsSource">数据集</param>
        /// <param name="ATableName">表名</param>
        /// <returns>返回加载结果</returns>
        private bool LoadData(IDataAccess ADataSvc, ref DataSet AdsSource, string ATableName)
        {
            // True on a successful load or when the table is already present.
            bool bResult = false;

            if (ADataSvc != null)
            {
                // Creates the DataSet through ref, so m_dsPartition is assigned when InitDataView
                // passes it in.
                if (AdsSource == null)
                {
                    AdsSource = new DataSet();
                }

                // Loads a table only once per DataSet, and later calls return true without
                // querying.
                if (!AdsSource.Tables.Contains(ATableName))
                {
                    try
                    {
                        // An empty filter is passed to Select for this full-table load.
                        string sFilter = "";
                        CCommonOperation.TransactSQLString(ref sFilter);

                        IDataParameter[] lDbParameters = null;
                        string sFieldNames = "*";
                        DataTable dtbResult = null;

                        // Errors go into the base class's shared m_ErrorObj, not into a
                        // caller-supplied object.
                        Int64 iResult = ADataSvc.Select(ATableName, sFieldNames, sFilter,
                            out dtbResult, lDbParameters, ref m_ErrorObj);

                        // With a non-positive count the table is not added, and lookups for it
                        // then report a missing table.
                        if (iResult > 0)
                        {
                            // The rows are copied into an ExDataTable, the type GetTable filters
                            // against, and named after the source table for lookup by name.
                            ExDataTable lDtData = new ExDataTable((IDataPackerFormatter)null);
                            lDtData.CustomCopy(dtbResult);
                            lDtData.TableName = ATableName;
                            AdsSource.Tables.Add(lDtData);

                            bResult = true;
                        }
                    }
                    catch (Exception ex)
                    {
                        // The exception is recorded in m_ErrorObj, and the table stays absent.
                        bResult = false;
                        m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException",
                            ex.Message, ex, ref m_ErrorObj);
                    }
                }
                else
                {
                    // An already-present table counts as loaded.
                    bResult = true;
                }
            }
            else
            {
                // Without data access nothing is created, and m_dsPartition stays as it was.
                bResult = false;
                m_ErrorManager.SetDynamicErrorMsgEntity("Error_LoadData",
                    "Need DataSvc." ,null ,ref m_ErrorObj);
            }

            return bResult;
        }
        /// <summary>
        /// 加载构件价格数据
        /// </summary>
        /// <param name="ADataSvc">数据访问接口</param>
        /// <param name="AdsSource">数据集</param>
        /// <returns>返回加载结果</returns>
        private bool LoadComponentPriceData(IDataAccess ADataSvc, ref DataSet AdsSource)
        {
            // True only when the joined query returns a positive count and the table is added.
            bool bResult = false;

            if (ADataSvc != null)
            {
                if (AdsSource == null)
                {
                    // Creates the DataSet if the material color load did not.
                    AdsSource = new DataSet();
                }

                try
                {
                    // Joins each component price to its calculate mode and keeps rows whose
                    // m_rec_state is null or not 1 in both tables. Example: a component with state
                    // 1, or one whose mode has state 1, is left out. The size and color price
                    // blobs are not selected.
                    string sSql = @"select t1.m_brand_id,t1.m_component_id,t1.m_component_code,t1.m_calculate_mode_id, t1.m_ischecksize,t1.m_adjustmode_id,t1.m_process_mode,t1.m_pricegrade_1,t1.m_pricegrade_2,t1.m_pricegrade_3,t1.m_pricegrade_4,t1.m_pricegrade_5 ,t1.m_pricegrade_6,t1.m_pricegrade_7,t1.m_pricegrade_8,t1.m_pricegrade_9,t1.m_pricegrade_10, t2.m_minamount,t2.m_computunit,t2.m_calculate_1,t2.m_calculate_2,t2.m_calculate_3,t2.m_expressions,t2.m_pricecarry from T_Price_ComponentPrice as t1 inner join T_Price_CalculateMode as t2  on t1.m_calculate_mode_id = t2.m_calculate_mode_id  where ((t1.m_rec_state is null) or (t1.m_rec_state <> 1)) and  ((t2.m_rec_state is null) or (t2.m_rec_state <> 1)) ";
                    IDataParameter[] lDbParameters = null;
                    DataTable dtbResult = null;

                    // No parameters are passed. The query text is fixed.
                    Int64 iResult = ADataSvc.GetDataTable(sSql, ref dtbResult, ref m_ErrorObj, lDbParameters);

                    if (iResult > 0)
                    {
                        // Copied into an ExDataTable so GetTable can filter it.
                        ExDataTable lDtData = new ExDataTable((IDataPackerFormatter)null);
                        lDtData.CustomCopy(dtbResult);
                        // Stored under the component price table name, so cache lookups of
                        // T_Price_ComponentPrice see the joined columns, including the
                        // calculate-mode fields SetPriceParams reads.
                        lDtData.TableName = "T_Price_ComponentPrice";
                        AdsSource.Tables.Add(lDtData);

                        bResult = true;
                    }
                }
                catch (Exception ex)
                {
                    // On an exception the table is not added, and later price lookups report a
                    // missing table.
                    bResult = false;
                    m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException",
                        ex.Message, ex, ref m_ErrorObj);
                }
            }
            else
            {
                // Missing data access is recorded in m_ErrorObj.
                bResult = false;
                m_ErrorManager.SetDynamicErrorMsgEntity("Error_LoadData",
                    "Need DataSvc.", null, ref m_ErrorObj);
            }

            return bResult;
        }
        /// <summary>
        /// 加载构件调尺数据
        /// </summary>
        /// <param name="ADataSvc">数据访问接口</param>
        /// <param name="AdsSource">数据集</param>
        /// <returns>返回加载结果</returns>
        private bool LoadComponentAdjustSizeData(IDataAccess ADataSvc, ref DataSet AdsSource)
        {
            // True only when the joined detail query returns a positive count.
            bool bResult = false;

            if (ADataSvc != null)
            {
                if (AdsSource == null)
                {
                    // Creates the DataSet if neither earlier load did.
                    AdsSource = new DataSet();
                }

                try
                {
                    // Joins components to adjust-size details through the adjust-mode ID, skipping
                    // rows with m_rec_state 1. Example: two components sharing mode 5, with four
                    // detail rows, produce eight rows.
                    string sSql = @"select t1.m_brand_id,t1.m_component_id,t1.m_component_code, t2.*  from T_Price_ComponentPrice as t1 inner join T_AdjustSize_Detail as t2  on t1.m_adjustmode_id = t2.m_adjustmode_id  where ((t1.m_rec_state is null) or (t1.m_rec_state <> 1)) and  ((t2.m_rec_state is null) or (t2.m_rec_state <> 1)) ";
                    IDataParameter[] lDbParameters = null;
                    DataTable dtbResult = null;

                    // Fixed query text with no parameters. Errors go to m_ErrorObj.
                    Int64 iResult = ADataSvc.GetDataTable(sSql, ref dtbResult, ref m_ErrorObj, lDbParameters);

                    if (iResult > 0)
                    {
                        // Copied into an ExDataTable so GetTable can filter it by brand and mode.
                        ExDataTable lDtData = new ExDataTable((IDataPackerFormatter)null);
                        lDtData.CustomCopy(dtbResult);
                        // Stored under the detail table's name, the name GetAdjustsize filters on
                        // and imports copied rows into.
                        lDtData.TableName = "T_AdjustSize_Detail";
                        AdsSource.Tables.Add(lDtData);

                        bResult = true;
                    }
                }
                catch (Exception ex)
                {
                    // On an exception the detail table is absent from the cache.
                    bResult = false;
                    m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException",
                        ex.Message, ex, ref m_ErrorObj);
                }
            }
            else
            {
                // Missing data access is recorded, and the table is not loaded.
                bResult = false;
                m_ErrorManager.SetDynamicErrorMsgEntity("Error_LoadData",
                    "Need DataSvc.", null, ref m_ErrorObj);
            }

            return bResult;
        }
        /// <summary>
        /// 创建数据表
        /// </summary>
        /// <param name="ATableName">数据表名</param>
        /// <param name="AdtbData">数据表</param>
        private void CreateTable(string ATableName, DataTable AdtbData)
        {
        }
        #endregion
    }
}
