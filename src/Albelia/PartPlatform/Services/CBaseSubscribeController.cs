/*
 * Receives price data as serialized bytes and writes it into the database table by table.
 * ExecCommit wraps the work in the system-data begin/end calls and disposes DataSvc when the save
 * finishes. SavePriceData reads the list of requested table names and the incoming data set, then
 * calls SavePriceToDB for each table that is present. SavePriceToDB removes the old rows, either
 * by brand or through an unfiltered delete, and then inserts the new rows. Material color price
 * grades are updated row by row in place. DataSvc and m_ErrorObj come from the base class and are
 * shared by every step.
 */
using System;
using System.Data;
using quaveTia.Common;
using quaveTia.Common.Data;
using quaveTia.Common.Services;
using Albelia.PartPlatform.Common;
using Albelia.PartPlatform.Common.Interfaces;


namespace Albelia.PartPlatform.Services
{
    /// <summary>
    /// Each hook returns at once and leaves ARequestTableData as it was, so a subclass that does
    /// not override a hook gives an empty response for that request.
    /// </summary>
    public class CBaseSubscribeController : CBaseDataSyncController
    {
        public CBaseSubscribeController()
            : base()
        { }
        #region 重载的方法
        virtual public void UpdateData(byte[] AData, ref byte[] ARequestTableData)
        {
            return;
        }
        virtual public void UpdateData(string ABrandID, byte[] AData, ref byte[] ARequestTableData)
        {
            return;
        }
        virtual public void GetLocalTableLastTime(ref byte[] ARequestTableData)
        {
            return;
        }
        virtual public void GetLocalTableLastTime(string ABrandID, ref byte[] ARequestTableData)
        {
            return;
        }
        virtual public void GetBrandVersion(string ABrandID, ref byte[] ARequestTableData)
        {
            return;
        }
        #endregion
    }
    public class CBrandPriceDBManager : CBaseSubscribeController, IPriceCommitService, IService
    {
        public CBrandPriceDBManager()
            : base()
        { }
        #region 公共方法
        /// <summary>
        /// Nothing is saved unless CheckMethodParameters accepts both buffers and the request table
        /// holds at least one row.
        /// </summary>
        private void SavePriceData(byte[] AData, ref byte[] ARequestTableData)
        {
            if (base.CheckMethodParameters(AData, ARequestTableData))
            {
                ExDataTable ltable = ExDataTable.SetData(ARequestTableData);
                if ((ltable != null) && (ltable.Rows.Count > 0))
                {
                    ExDataSet lSet = ExDataSet.SetData(AData);
                    string lTableName = string.Empty;
                    foreach (DataRow lrow in ltable.Rows)
                    {
                        // Each request row names one table; if the data set has no table of that
                        // name, lTable is null and SavePriceToDB skips it.
                        lTableName = lrow[TDataRequestTableField.Name].ToString();

                        //保存数据
                        ExDataTable lTable = (ExDataTable)lSet.Tables[lTableName];
                        string lBrandidName = string.Empty;
                        string lRIDName = string.Empty;

                        // Every table listed here uses m_brand_id and m_rid except the
                        // grade-define table, which takes its column names from
                        // TPriceGroupPriceGradeDefine; any other name leaves both column names
                        // empty.
                        if (CCommonOperation.StringEquals(lTableName, "T_AdjustSize_Mode"))
                        {
                            lBrandidName = "m_brand_id";
                            lRIDName = "m_rid";
                        }
                        else if (CCommonOperation.StringEquals(lTableName, "T_AdjustSize_Detail"))
                        {
                            lBrandidName = "m_brand_id";
                            lRIDName = "m_rid";
                        }

                        else if (CCommonOperation.StringEquals(lTableName, "T_Price_CalculateMode"))
                        {
                            lBrandidName = "m_brand_id";
                            lRIDName = "m_rid";
                        }
                        else if (CCommonOperation.StringEquals(lTableName, "T_Price_ComponentPrice"))
                        {
                            lBrandidName = "m_brand_id";
                            lRIDName = "m_rid";
                        }
                        else if (CCommonOperation.StringEquals(lTableName, "T_RawMaterial"))
                        {
                            lBrandidName = "m_brand_id";
                            lRIDName = "m_rid";
                        }
                        else if (CCommonOperation.StringEquals(lTableName, "T_WorkingSort"))
                        {
                            lBrandidName = "m_brand_id";
                            lRIDName = "m_rid";
                        }
                        else if (CCommonOperation.StringEquals(lTableName, "T_ComponentSort"))
                        {
                            lBrandidName = "m_brand_id";
                            lRIDName = "m_rid";
                        }
                        else if (CCommonOperation.StringEquals(lTableName, TPriceGroupPriceGradeDefine.TableName))
                        {
                            lBrandidName = TPriceGroupPriceGradeDefine.BrandID;
                            lRIDName = TPriceGroupPriceGradeDefine.RID;
                        }
                        else if (CCommonOperation.StringEquals(lTableName, "T_Stat_Relation"))
                        {
                            lBrandidName = "m_brand_id";
                            lRIDName = "m_rid";
                        }
                        SavePriceToDB(lTable, lBrandidName, lRIDName);
                        // This check sits inside the per-table loop, so with three requested rows
                        // the same T_ColorPriceGrade updates are issued three times.
                        if (lSet.Tables.Contains("T_ColorPriceGrade"))
                        {
                            ExDataTable lPriceGradeTable = (ExDataTable)lSet.Tables["T_ColorPriceGrade"];
                            SaveColorPriceGrade(lPriceGradeTable);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// 保存颜色价格对应级别
        /// </summary>
        private void SaveColorPriceGrade(ExDataTable ATable)
        {
            // For each row, sets m_pricegrade on the T_Model_MaterialColor record whose brand and
            // material color match that row; for example, brand "B1", color "C7" and grade 3
            // update only that record to 3.
            foreach (DataRow ltRow in ATable.Rows)
            {
                string brandid = ltRow["m_brand_id"].ToString();
                string materialcolorid = ltRow["m_materialcolor_id"].ToString();
                string filter = string.Format("({0} = ?) and ({1} = ?)", "m_brand_id", "m_materialcolor_id");
                IDataParameter[] updateParams = null;//更新的列参数 
                IDataParameter field = null;
                IDataParameter[] VoidParams = null;//查询过滤时的条件参数
                this.DataSvc.CreateDBParameters(1, out updateParams);
                field = updateParams[0];
                field.ParameterName = "m_pricegrade";
                field.DbType = DbType.Int32;
                field.Value = ExConvert.ToInt32(ltRow["m_pricegrade"]);
                // The two positional values must follow the order of the ? marks in the filter:
                // brand first, then material color.
                this.DataSvc.CreateDBParameters(2, out VoidParams);
                VoidParams[0].Value = brandid;
                VoidParams[1].Value = materialcolorid;
                if (updateParams != null)
                {
                    this.DataSvc.Update("T_Model_MaterialColor", filter, updateParams, VoidParams);
                }
            }
        }
        /// <summary>
        /// 保存Price数据
        /// </summary>
        private void SavePriceToDB(ExDataTable ATable, string ABrandIDName, string ARIDName)
        {
            // A null or empty incoming table changes nothing, so the old rows stay in place.
            if ((ATable != null) && (ATable.Rows.Count > 0))
            {
                //Statistics
                if (CCommonOperation.SameText(ATable.TableName, "T_StatSort") ||
                    CCommonOperation.SameText(ATable.TableName, "T_StatDetail"))
                {
                    // Statistics tables are cleared without a filter. In both branches, rows are
                    // inserted only when the delete reports at least one removed row, so a table
                    // that had no matching rows receives no new data.
                    if (this.DeleteData(ATable.TableName))
                        _InsertPriceData(ATable);
                }
                else
                {
                    // The brand is read from the first row alone; every row in the table is
                    // expected to carry that same brand.
                    string vBrandID = ATable.Rows[0][ABrandIDName].ToString();
                    if (this.DeletePriceData(ATable.TableName, vBrandID))
                    {
                        _InsertPriceData(ATable);
                    }
                }
            }
        }
        private void _InsertPriceData(ExDataTable ATable)
        {
            if ((ATable != null) && (ATable.Rows.Count > 0))
            {
                foreach (DataRow lRow in ATable.Rows)
                {
                    // Insert parameters are built from the row's columns, and a row that yields
                    // null parameters is skipped.
                    IDataParameter[] vParams = this.DataSvc.GetInsertFields(ATable.TableName, lRow);
                    if (vParams != null)
                    {
                        this.DataSvc.Insert(ATable.TableName, vParams);
                    }
                }
            }
        }

        /// <summary>
        /// 只删除某个品牌的数据
        /// </summary>
        private bool DeletePriceData(string ATableName, string ABrandID)
        {
            // The filter always uses the literal column m_brand_id, whatever brand column name
            // SavePriceData chose.
            string vFilter = string.Format("{0} = ?", "m_brand_id");
            IDataParameter[] vParams = null;
            this.DataSvc.CreateDBParameters(1, out vParams);
            vParams[0].Value = ABrandID;
            // Returns true only when at least one row was deleted, and that result decides whether
            // the inserts run.
            return (this.DataSvc.Delete(ATableName, vFilter, vParams) > 0);
        }

        private bool DeleteData(string ATableName)
        {
            // Called only for the statistics tables, with an empty filter and no parameters.
            string vFilter = "";
            IDataParameter[] vParams = null;
            return (this.DataSvc.Delete(ATableName, vFilter, vParams) > 0);
        }
        #endregion

        #region IPriceCommit 成员 重载方法 单个品牌获取价格
        public void ExecCommit(byte[] AData, ref byte[] ARequestTableData, ref byte[] ASysData)
        {
            // Any error is recorded in vErrorObj instead of being rethrown, and
            // EndTransactSystemData writes it back into ASysData, which is how the caller sees a
            // failure.
            IErrorMsg vErrorObj = GetErrorObj(ref this.m_ErrorObj);
            this.BeginTransactSystemData(ASysData);
            try
            {
                // The using block disposes DataSvc after SavePriceData, whether the save succeeds
                // or throws.
                using (this.DataSvc)
                {
                    this.SavePriceData(AData, ref ARequestTableData);
                }
            }
            catch (Exception errInfo)
            {
                ErrorTransact(errInfo, ref vErrorObj);
            }
            finally
            {
                ASysData = this.EndTransactSystemData(vErrorObj);
            }
        }
        #endregion

        #region IPriceCommit 成员
        public void GetServerTableLastTime(string ABrandID, ref byte[] ARequestTableData, ref byte[] ASysData)
        {
            // ABrandID and ASysData are not used; the reply is always the structure of the tables
            // listed in CGlobalDefine.PriceFilterTable.
            ARequestTableData = this.GetTableList(CGlobalDefine.PriceFilterTable);//获取请求的表格结构
        }
        #endregion

        #region IService 成员
        /// <summary>
        /// The explicit interface implementation forwards to the base class's Nothing and returns
        /// its result.
        /// </summary>
        int quaveTia.Common.IService.Nothing()
        {
            return base.Nothing();
        }
        #endregion
    }
}
