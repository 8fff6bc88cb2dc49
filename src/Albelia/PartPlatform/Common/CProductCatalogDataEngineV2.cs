/*
 * Holds one in-memory dataset of product catalog data (catalogs, their designers and search
 * engines, designers and designer sectors), loaded from serialized bytes and queried with filter
 * expressions. The first InitDataEngine call deserializes the whole dataset and assigns composite
 * primary keys. Later calls deserialize a fresh dataset and merge each table in only for a brand
 * that has no rows in it yet. GetTable and ClearData read and prune that shared dataset under a
 * static lock, and GetBrandList derives distinct brand IDs from the catalog table.
 * UpdateStyleTable writes style rows through a supplied data-access service rather than the
 * dataset.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Collections.Generic;

using quaveTia.Common;
using quaveTia.Common.Data;

namespace Albelia.PartPlatform.Common
{
    /// <summary>
    /// 提供产品库目录数据操作
    /// </summary>
    public sealed class CProductCatalogDataEngineV2 : CBaseDBManager
    {
        /// <summary>
        /// Static, so ClearData and GetTable serialize on one lock across every instance;
        /// InitDataEngine and GetBrandList do not take it.
        /// </summary>
        private static readonly object m_obj = new object();

        /// <summary>
        /// Null until the first InitDataEngine call. That null check is what separates the initial
        /// load from later per-brand merges, and GetBrandList, ClearData and GetTable treat null as
        /// having no data.
        /// </summary>
        private ExDataSet m_ProductCatalogDataSet;

        /// <summary>
        /// 商品包含的设计师
        /// </summary>
        private ExDataTable m_ProductDesigners = null;

        /// <summary>
        /// 构造
        /// </summary>
        public CProductCatalogDataEngineV2()
            : base()
        {}

        /// <summary>
        /// ABrandID is used only on the merge path; on the first call the whole deserialized
        /// dataset is adopted whatever brands it holds.
        /// </summary>
        public void InitDataEngine(string ABrandID, byte[] AData)
        {
            if (m_ProductCatalogDataSet == null)
            {
                m_ProductCatalogDataSet = ExDataSet.SetData(AData);

                // Keys are composite because each ID is unique only within a brand. They must be
                // in place before any later merge, since DataTable.Merge matches incoming rows to
                // existing ones by primary key and appends duplicates when there is none.
                this.SetTableKey(m_ProductCatalogDataSet, "T_ProductCatalog", new string[] { "m_brand_id", "m_catalog_id" });
                this.SetTableKey(m_ProductCatalogDataSet, "T_ProductCatalog_Designer", new string[] { "m_brand_id", "m_catalog_id", "m_designer_id" });
                this.SetTableKey(m_ProductCatalogDataSet, "T_ProductCatalog_SearchEngine", new string[] { "m_brand_id", "m_catalog_id", "m_engine_id" });

                this.SetTableKey(m_ProductCatalogDataSet, "T_ProductDesigner", new string[] { "m_brand_id", "m_designer_id" });
                this.SetTableKey(m_ProductCatalogDataSet, "T_Designer_Sectors", new string[] { "m_brand_id", "m_designer_id", "m_sector_id" });
            }
            else
            {
                // Each table is decided on its own, so a brand already present in one table can
                // still gain rows in another.
                ExDataSet newSchema = ExDataSet.SetData(AData);

                TransactTable(ABrandID, "T_ProductCatalog", "m_brand_id", m_ProductCatalogDataSet, newSchema);
                TransactTable(ABrandID, "T_ProductCatalog_Designer", "m_brand_id", m_ProductCatalogDataSet, newSchema);
                TransactTable(ABrandID, "T_ProductCatalog_SearchEngine", "m_brand_id", m_ProductCatalogDataSet, newSchema);

                TransactTable(ABrandID, "T_ProductDesigner", "m_brand_id", m_ProductCatalogDataSet, newSchema);
                TransactTable(ABrandID, "T_Designer_Sectors", "m_brand_id", m_ProductCatalogDataSet, newSchema);

            }
        }

        /// <summary>
        /// A table missing from the dataset is skipped without error, so a payload lacking one of
        /// the five tables still loads.
        /// </summary>
        private void SetTableKey(ExDataSet ADataSet, string ATableName, params string[] AKeys)
        {
            if (ADataSet.Tables.Contains(ATableName))
            {
                DataTable dtbItem = ADataSet.Tables[ATableName];
                SetPrimaryKey(dtbItem, AKeys);
            }
        }

        /// <summary>
        /// 通过品牌将源数据集包含的表整合到数据集中
        /// </summary>
        /// <param name="ABrandID">品牌ID</param>
        /// <param name="ATableName">表名</param>
        /// <param name="ABrandColName">品牌列名</param>
        /// <param name="ATargetDataSet">目标数据集</param>
        /// <param name="ASourceDataSet">源数据集</param>
        private void TransactTable(string ABrandID, string ATableName, string ABrandColName, ExDataSet ATargetDataSet, ExDataSet ASourceDataSet)
        {
            // Besides the base-class parameter check, the target must already hold the table, so a
            // table that first appears in a later payload is never added.
            if (CheckMethodParameters(ATargetDataSet, ASourceDataSet) && ATargetDataSet.Tables.Contains(ATableName))
            {
                ExDataTable dtbTarget = (ExDataTable)ATargetDataSet.Tables[ATableName];
                // Example: ABrandColName m_brand_id with ABrandID B01 builds the expression
                // m_brand_id = 'B01'.
                DataRow[] rows = dtbTarget.Select(string.Format("{0} = '{1}'", ABrandColName, ABrandID));
                // Any existing row for the brand blocks the merge. When there is none, the whole
                // source table is merged, including rows of other brands it carries, and Merge
                // matches those against existing rows by primary key.
                if (rows.Length == 0 && ASourceDataSet.Tables.Contains(ATableName))
                {
                    DataTable dtbSource = ASourceDataSet.Tables[ATableName];
                    dtbTarget.Merge(dtbSource);
                }
            }
        }

        private bool UpdateUserBrandDB(ExDataSet AUserDataSet)
        {
            return false;
        }

        private bool UpdateUserBrandDBSchema(string ADBFilePath, ExDataSet AUserDataSet)
        {
            return false;
        }

        /// <summary>
        /// 更新用户数据至数据库
        /// </summary>
        /// <param name="ADBFilePath"></param>
        /// <param name="AUserDataSet"></param>
        private bool UpdateUserDataToDB(string ADBFilePath, ExDataSet AUserDataSet)
        {
            return false;
        }

        /// <summary>
        /// 更新款式表
        /// </summary>
        /// <param name="ADataSvc">数据服务</param>
        /// <param name="AStyleTable">款式数据</param>
        /// <returns>成功返回True，失败返回False</returns>
        private bool UpdateStyleTable(IDataAccess ADataSvc, DataTable AStyleTable)
        {
            bool result = false;
            try
            {
                IDataParameter[] filterParameters = null;
                IDataParameter[] insertParameters = null;
                IDataParameter dbparam;

                // One filter parameter bound to true, so the delete below removes every standard
                // style row before the reload.
                ADataSvc.CreateDBParameters(1, out filterParameters);
                filterParameters[0].Value = true;

                string filterString = string.Format("{0} = ?", "m_isstand");
                // Inserts run only when this delete removed at least one row; if the table held no
                // standard rows, nothing is inserted and the method returns false.
                long iExeRes = ADataSvc.Delete("T_ProductStyle", filterString, filterParameters, ref m_ErrorObj);
                if (iExeRes > 0)
                {
                    // The fifteen parameters are created once and refilled from each row in the
                    // same slot order, so each Insert sends the current row's values.
                    ADataSvc.CreateDBParameters(15, out insertParameters);
                    foreach (DataRow row in AStyleTable.Rows)
                    {
                        dbparam = insertParameters[0];
                        SetValue("m_brand_id", DbType.String, row, ref dbparam);

                        dbparam = insertParameters[1];
                        SetValue("m_style_id", DbType.String, row, ref dbparam);

                        dbparam = insertParameters[2];
                        SetValue("m_previewfile", DbType.String, row, ref dbparam);
                                                                      
                        dbparam = insertParameters[3];                
                        SetValue("m_minwidth", DbType.Int16, row, ref dbparam);

                        dbparam = insertParameters[4];
                        SetValue("m_maxwidth", DbType.Int16, row, ref dbparam);

                        dbparam = insertParameters[5];
                        SetValue("m_minheight", DbType.Int16, row, ref dbparam);
                                                                      
                        dbparam = insertParameters[6];                
                        SetValue("m_maxheight", DbType.Int16, row, ref dbparam);

                        dbparam = insertParameters[7];
                        SetValue("m_code", DbType.String, row, ref dbparam);

                        dbparam = insertParameters[8];
                        SetValue("m_name", DbType.String, row, ref dbparam);

                        dbparam = insertParameters[9];
                        SetValue("m_data", DbType.Binary, row, ref dbparam);

                        dbparam = insertParameters[10];
                        SetValue("m_flashfile", DbType.String, row, ref dbparam);
                                                             
                        dbparam = insertParameters[11];      
                        SetValue("m_designer_id", DbType.String, row, ref dbparam);

                        dbparam = insertParameters[12];
                        SetValue("m_rule_id", DbType.Int64, row, ref dbparam);

                        dbparam = insertParameters[13];
                        SetValue("m_catalog_id", DbType.String, row, ref dbparam);

                        dbparam = insertParameters[14];
                        // The standard flag is set to true rather than read from the row, so every
                        // style inserted here matches the filter of the next reload's delete.
                        dbparam.ParameterName = "m_isstand";
                        dbparam.DbType = DbType.Boolean;
                        dbparam.Value = true;

                        iExeRes = ADataSvc.Insert("T_ProductStyle", insertParameters, ref m_ErrorObj);
                        // result is overwritten for every row, so the return value reports only
                        // the last row's insert; an empty AStyleTable leaves it false.
                        if (iExeRes > 0)
                        {
                            result = true;
                        }
                        else
                        {
                            result = false;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Any exception yields false and is recorded in m_ErrorObj before ErrorTransact
                // processes it.
                result = false;
                m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException",
                                                    e.Message,
                                                    e,
                                                    ref m_ErrorObj);
                ErrorTransact(m_ErrorObj);
            }
            return result;
        }

        /// <summary>
        /// 获取所有品牌列表
        /// </summary>
        /// <returns>品牌列表</returns>
        public List<string> GetBrandList()
        { 
            List<string> lstResult = new List<string>();
            // Before any data has been loaded, an empty list comes back rather than null.
            if (m_ProductCatalogDataSet == null)
            {
                return lstResult;
            }
            DataTable dtbBrand = m_ProductCatalogDataSet.Tables["T_ProductCatalog"];
            
            dtbBrand.DefaultView.Sort = "m_brand_id asc";
            // Duplicates are dropped with List.Contains, a linear scan per row, and brands appear
            // in the order they are first met in the table's rows.
            foreach(DataRow row in dtbBrand.Rows)
            {
                string brandid = row["m_brand_id"].ToString();
                if (!lstResult.Contains(brandid))
                {
                    lstResult.Add(brandid);
                }
            }

            return lstResult;
        }

        /// <summary>
        /// 清空数据
        /// </summary>
        /// <param name="AFilter">过滤条件</param>
        /// <param name="ATableName">表名</param>
        /// <returns>成功返回True，失败返回False</returns>
        public bool ClearData(string AFilter, string ATableName)
        {
            bool result = false;
            lock (m_obj)
            {
                if (m_ProductCatalogDataSet != null
                    && m_ProductCatalogDataSet.Tables.Count > 0
                    && m_ProductCatalogDataSet.Tables.Contains(ATableName))
                {
                    DataTable dtbData = m_ProductCatalogDataSet.Tables[ATableName];
                    // AFilter is a DataTable.Select expression evaluated in memory, not SQL; an
                    // invalid expression throws out of this method.
                    DataRow[] rows = dtbData.Select(AFilter);
                    // Returns false when the table is absent or nothing matches, as well as when
                    // no data is loaded.
                    if (rows.Length > 0)
                    {
                        foreach (DataRow row in rows)
                        {
                            // Delete only marks the rows; the AcceptChanges below removes them
                            // from the table outright, so no Deleted-state rows remain and
                            // RejectChanges cannot restore them.
                            row.Delete();
                        }

                        dtbData.AcceptChanges();

                        result = true;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// 获取数据表
        /// </summary>
        /// <param name="AFilter">过滤表达式</param>
        /// <param name="ATableName">表名</param>
        /// <param name="AdtbResult">数据表</param>
        /// <param name="AErrorObj">错误信息</param>
        /// <returns>成功返回True，失败返回False</returns>
        public bool GetTable(string AFilter, string ATableName, out DataTable AdtbResult, ref IErrorMsg AErrorObj)
        {
            bool result = false;
            lock (m_obj)
            {
                // Set before any check so every path leaves AdtbResult null unless matching rows
                // were found.
                AdtbResult = null;
                if (m_ProductCatalogDataSet != null
                    && m_ProductCatalogDataSet.Tables.Count > 0)
                {
                    if (m_ProductCatalogDataSet.Tables.Contains(ATableName))
                    {
                        DataTable dtbTable = m_ProductCatalogDataSet.Tables[ATableName];
                        DataRow[] drs = dtbTable.Select(AFilter);
                        // Matching rows go into a new ExDataTable through CustomImportRow with the
                        // source table's columns; with no match the method returns false.
                        if (drs.Length > 0)
                        {
                            AdtbResult = new ExDataTable();
                            ((ExDataTable)AdtbResult).CustomImportRow(dtbTable.Columns, drs);
                            result = true;
                        }
                    }
                    else
                    {
                        // An error is recorded only for a missing table; no match, or no data
                        // loaded, returns false with AErrorObj untouched.
                        m_ErrorManager.SetDynamicErrorMsgEntity(
                            "Error_GetTable", "Data is not exists.", null, ref AErrorObj);
                    }
                }
            }
            return result;
        }
    }
}
