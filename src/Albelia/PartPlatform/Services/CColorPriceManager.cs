/*
 * Keeps the price grade of each material color per brand in one cross table and reads those rows
 * back. BatchSave turns the bytes into a table, and BatchSaveToDB then upserts each row. A row
 * that matches on brand and material color id gets only its price grade updated, and a row with no
 * match is inserted whole. After the loop the work is committed on success or cancelled on
 * failure. GetList and Load select the same nine columns, filtered by brand and sort id or by
 * brand alone, and return the serialized table or null.
 */
using System;
using System.Data;

using quaveTia.Common;
using quaveTia.Common.Data;

using Albelia.PartPlatform.Common.Interfaces;

namespace Albelia.PartPlatform.Services
{
    /// <summary>
    /// 关联 T_Model_MaterialColor
    /// </summary>
    public class CColorPriceManager : CBaseDBManager,
        ILocalColorPriceService, ILocalColorPriceQueryService, IBizColorPriceQueryService
    {
        public CColorPriceManager()
        {
            this.m_IsOutputLog = false;
        }

        #region IColorPriceService 成员

        /// <summary>
        /// 强制要求实现，数据同步接口
        /// </summary>
        /// <param name="AData"></param>
        /// <param name="ASysData"></param>
        /// <returns></returns>
        public bool BatchSave(byte[] AData, ref byte[] ASysData)
        {
            // Stays false unless BatchSaveEntry runs and returns true. An exception caught below
            // is thrown before any assignment, so it also leaves false.
            bool result = false;
            // Collects errors from the data layer and from ErrorTransact. It is handed to
            // EndTransactSystemData in the finally block.
            IErrorMsg anErrorObj = GetErrorObj(ref m_ErrorObj);

            this.BeginTransactSystemData(ASysData);

            try
            {
                // Null or row-less data returns false and touches no rows.
                if (AData != null)
                {
                    ExDataTable lTable = new ExDataTable();
                    // The rows counted on the next line exist only after the bytes are assigned to
                    // Vdata.
                    lTable.Vdata = AData;

                    if (lTable.Rows.Count > 0)
                    {
                        result = this.BatchSaveEntry(lTable, ref anErrorObj);
                    }
                }
            }
            catch (Exception E)
            {
                base.ErrorTransact(E, ref anErrorObj);
            }
            finally
            {
                this.EndTransactSystemData(anErrorObj);
            }

            return result;
        }

        /// <summary>
        /// 批量保存
        /// </summary>
        /// <param name="ATable"></param>
        /// <returns></returns>
        private bool BatchSaveEntry(DataTable ATable, ref IErrorMsg AErrorObj)
        {
            bool result = false;
            // The using disposes DataSvc when the batch returns or throws, so one data access
            // object serves exactly one batch.
            using (IDataAccess lDataAccess = this.DataSvc)
            {
                result = this.BatchSaveToDB(ATable, ref AErrorObj);
            }
            return result;
        }

        /// <summary>
        /// 批量保存入数据库
        /// </summary>
        /// <param name="ATable"></param>
        /// <returns></returns>
        private bool BatchSaveToDB(DataTable ATable, ref IErrorMsg AErrorObj)
        {
            bool result = false;
            // When this check fails nothing is written and false comes back.
            if (CCommonOperation.CheckMethodParameters(ATable))
            {
                // The two placeholders are bound by position: brand first, then material color id.
                // lDataParametersView is filled in that order.
                string lTranSqlStr = string.Format("({0} = ?) and ({1} = ?)",
                    CDefineWapper.PartModel_BrandID,
                    CDefineWapper.PartModel_Materialcolor_ID);

                lTranSqlStr = CCommonOperation.TransactSQLString(lTranSqlStr);

                IDataParameter[] lDataParameters = null;
                IDataParameter[] lDataParametersView = null;
                IDataParameter lDataParameter = null;
                // Created once and refilled per row. These values serve as both the count filter
                // and the update's WHERE values, in placeholder order.
                this.DataSvc.CreateDBParameters(2, out lDataParametersView);
                
                //--循环更新数据
                foreach (DataRow lRow in ATable.Rows)
                {
                    lDataParametersView[0].Value = lRow[CDefineWapper.PartModel_BrandID];
                    lDataParametersView[1].Value = lRow[CDefineWapper.PartModel_Materialcolor_ID];

                    DataTable lTable = null;

                    // The return value of this Select is ignored, and only the count in lTable
                    // decides between update and insert.
                    this.DataSvc.Select(CDefineWapper.CrossTable_PartModel_MaterialColor,
                                         "count(1) as " + CDefineWapper.PartModel_Count,
                                         lTranSqlStr,
                                         out lTable, lDataParametersView);

                    // When the count query returns no table, result keeps its previous value. The
                    // first row then stops the batch, while a later row is skipped.
                    if (lTable != null && lTable.Rows.Count > 0)
                    {
                        // Example: a client row for brand B1 and color 7 whose count comes back as
                        // 1 updates only that stored row's price grade. A count of 0 inserts the
                        // whole client row instead.
                        if (ExConvert.ToInt32(lTable.Rows[0][CDefineWapper.PartModel_Count]) > 0)
                        {
                            // A fresh single parameter holds the row's price grade as Int32, the
                            // only column this update sets.
                            this.DataSvc.CreateDBParameters(1, out lDataParameters);

                            //--更新材质颜色价格等级
                            lDataParameter = lDataParameters[0];
                            this.SetValue(CDefineWapper.PartModel_PriceGrade,
                                DbType.Int32,
                                lRow,
                                ref lDataParameter);

                            result = this.DataSvc.Update(CDefineWapper.CrossTable_PartModel_MaterialColor,
                                      lTranSqlStr, lDataParameters,
                                      lDataParametersView, ref AErrorObj) > 0;
                        }
                        else
                        {
                            // The insert parameters are built from the row's fields for the cross
                            // table, so an insert can set more columns than the update does.
                            lDataParameters = this.DataSvc.GetInsertFields(CDefineWapper.CrossTable_PartModel_MaterialColor, lRow);

                            result = this.DataSvc.Insert(CDefineWapper.CrossTable_PartModel_MaterialColor, lDataParameters) > 0;
                        }
                    }

                    // Stopping at the first failure leaves earlier writes uncommitted, so the
                    // cancel below undoes them.
                    if (!result) break;
                }

                // An empty table never enters the loop, so result is still false here and the
                // cancel branch runs.
                if (result)
                {
                    this.DataSvc.CommitAndReserveService(ref AErrorObj);
                    // A commit that reports an error is cancelled, and the batch reports failure.
                    if (!AErrorObj.IsOK)
                    {
                        this.DataSvc.CancelTrans(ref AErrorObj);
                        result = false;
                    }
                }
                else
                {
                    this.DataSvc.CancelTrans(ref AErrorObj);
                }
            }

            return result;
        }

        /// <summary>
        /// 获取材质颜色价格等级列表
        /// </summary>
        /// <returns></returns>
        public byte[] GetList(string ABrandID, string ASortID, ref byte[] ASysData)
        {
            // Stays null when the select finds no rows or an exception is caught.
            byte[] result = null;
            IErrorMsg anErrorObj = this.GetErrorObj(ref m_ErrorObj);

            this.BeginTransactSystemData(ASysData);
            try
            {
                // Bound by position: brand first, then sort id.
                string lTranSqlStr = string.Format("({0} = ?) and ({1} = ?)",
                    CDefineWapper.PartModel_BrandID,
                    CDefineWapper.PartModel_SortID);

                lTranSqlStr = CCommonOperation.TransactSQLString(lTranSqlStr);

                IDataParameter[] lDataParameters = null;
                this.DataSvc.CreateDBParameters(2, out lDataParameters);

                lDataParameters[0].Value = ABrandID;
                lDataParameters[1].Value = ASortID;

                using (IDataAccess lDataAccess = this.DataSvc)
                {
                    ExDataTable lTable = null;

                    // This column list must stay the same as the one in Load, so that both methods
                    // return tables of one shape.
                    String lFields = string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8}"
                        , CDefineWapper.PartModel_ID
                        , CDefineWapper.PartModel_BrandID
                        , CDefineWapper.PartModel_Materialcolor_ID
                        , CDefineWapper.PartModel_SortID
                        , CDefineWapper.PartModel_PriceGrade
                        , CDefineWapper.PartModel_Code
                        , CDefineWapper.PartModel_Name
                        , CDefineWapper.CrossTable_MaterialColor_PreviewBitmap
                        , CDefineWapper.CrossTable_MaterialColor_TextureBitmap);
                    // The table is serialized only when the count is positive. A brand and sort
                    // with no rows gives null, not an empty table.
                    if (this.DataSvc.Select(CDefineWapper.CrossTable_PartModel_MaterialColor,
                                            lFields,
                                            lTranSqlStr,
                                            out lTable, lDataParameters, ref anErrorObj) > 0)
                    {
                        result = lTable.Vdata;
                    }
                }
            }
            catch (Exception E)
            {
                base.ErrorTransact(E, ref anErrorObj);
            }
            finally
            {
                // EndTransactSystemData runs in finally, so ASysData carries the error state back
                // even after a caught exception.
                ASysData = base.EndTransactSystemData(anErrorObj);
            }
            return result;
        }

        /// <summary>
        /// 本地更新操作
        /// </summary>
        /// <param name="ABrandID"></param>
        /// <param name="ASysData"></param>
        /// <returns></returns>
        public byte[] Load(string ABrandID, ref byte[] ASysData)
        {
            byte[] result = null;
            IErrorMsg anErrorObj = this.GetErrorObj(ref m_ErrorObj);

            this.BeginTransactSystemData(ASysData);
            try
            {
                // Load filters on brand alone, so it returns the rows of every sort id that
                // GetList would split by sort.
                string lTranSqlStr = string.Format("({0} = ?)",
                    CDefineWapper.PartModel_BrandID);

                lTranSqlStr = CCommonOperation.TransactSQLString(lTranSqlStr);

                IDataParameter[] lDataParameters = null;
                this.DataSvc.CreateDBParameters(1, out lDataParameters);

                lDataParameters[0].Value = ABrandID;

                using (IDataAccess lDataAccess = this.DataSvc)
                {
                    ExDataTable lTable = null;

                    // Keep this list in step with GetList's so that both results can be read the
                    // same way.
                    String lFields = string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8}"
                        , CDefineWapper.PartModel_ID
                        , CDefineWapper.PartModel_BrandID
                        , CDefineWapper.PartModel_Materialcolor_ID
                        , CDefineWapper.PartModel_SortID
                        , CDefineWapper.PartModel_PriceGrade
                        , CDefineWapper.PartModel_Code
                        , CDefineWapper.PartModel_Name
                        , CDefineWapper.CrossTable_MaterialColor_PreviewBitmap
                        , CDefineWapper.CrossTable_MaterialColor_TextureBitmap);
                    if (this.DataSvc.Select(CDefineWapper.CrossTable_PartModel_MaterialColor,
                                            lFields,
                                            lTranSqlStr,
                                            out lTable, lDataParameters, ref anErrorObj) > 0)
                    {
                        // Null is returned when the brand has no rows.
                        result = lTable.Vdata;
                    }
                }
            }
            catch (Exception E)
            {
                base.ErrorTransact(E, ref anErrorObj);
            }
            finally
            {
                ASysData = base.EndTransactSystemData(anErrorObj);
            }
            return result;
        }

        #endregion
    }
}
