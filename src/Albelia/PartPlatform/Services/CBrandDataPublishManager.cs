/*
 * Serves brand data to download requests by filling in the hooks of its base publish service. It
 * loads the brand milestone table keyed by brand, builds a row-version range filter for each
 * requested table, and decides per brand whether a table may be downloaded. GetSourceData
 * deserializes the request table and calls SetSpecifityUpdateAmount for rows whose TotalAmount is
 * zero. It then fetches data for rows that have a positive amount and writes the updated request
 * back through the ref argument. The fetched table travels inside a serialized ExDataSet, which is
 * empty when no row produced data.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using quaveTia.Common;
using quaveTia.Common.Data;
using Albelia.PartPlatform.Common.Interfaces;
using quaveTia.Common.Interfaces;
using Albelia.PartPlatform.Common;

namespace Albelia.PartPlatform.Services
{
    /// <summary>
    /// 品牌数据发布控制器类
    /// </summary>
    public class CBrandDataPublishManager : CBaseBrandDataPublishService
    {
        public CBrandDataPublishManager()
        { }

        /// <summary>
        /// 返回品牌数据库版本表
        /// </summary>
        protected override DataTable GetBrandVersionTable()
        {
            DataTable result = null;
            string l_Condition = "";
            IDataParameter[] l_Params = null;
            string l_FieldNames = "*";
            // Whatever Select puts into result is returned; the primary key on m_brand_id is set
            // only when the select counts more than zero rows, so keyed lookups by brand work only
            // on that path.
            if (DataSvc.Select("T_Brand_Milestone", l_FieldNames, l_Condition, out result, l_Params) > 0)
            {
                base.SetPrimaryKey(result, new string[] { "m_brand_id" });
            }

            return result;
        }

        #region 覆盖父类中的函数

        /// <summary>
        /// 创建SQL语句
        /// </summary>
        protected override string CreateSQLExpress(string ARowVerColName,DataRow ARow, out List<IDataParameter> AParamList)
        {
            // The range is open below and closed above. For example, LastRowVersion 100 and
            // ProviderMaxRowVersion 250 select versions 101 through 250, so consecutive requests
            // neither repeat nor skip a version.
            String result = String.Format("({0} > ?) and ({1} <= ?) ", ARowVerColName,ARowVerColName);
            AParamList = new List<IDataParameter>();

            IDataParameter l_Param = null;
            // The OleDb placeholders are positional, so the lower bound must be added before the
            // upper bound and before any extra filter value.
            Int64 l_LastRowVersion = ExConvert.ToInt64(ARow[TDataRequestTableField.LastRowVersion]);
            l_Param = new OleDbParameter();
            l_Param.Value = l_LastRowVersion;
            AParamList.Add(l_Param);
            Int64 l_ProviderMaxRowVersion = ExConvert.ToInt64(ARow[TDataRequestTableField.ProviderMaxRowVersion]);
            l_Param = new OleDbParameter();
            l_Param.Value = l_ProviderMaxRowVersion;
            AParamList.Add(l_Param);

            String l_TableName = ARow[TDataRequestTableField.Name].ToString();
            // Only for this table, rows must also have m_visible true; the third parameter matches
            // the third placeholder.
            if (CCommonOperation.StringEquals(l_TableName, "T_Model_PartDefine"))
            {
                result = String.Format("{0} and ({1} = ?)", result,"m_visible");
                l_Param = new OleDbParameter();
                l_Param.Value = true;
                AParamList.Add(l_Param);
            }

            return result;
        }

        /// <summary>
        /// 检查表是否可以下载
        /// </summary>
        protected override bool CheckTableName(string ABrandID,string ATableName)
        {
            Boolean result = false;

            DataTable l_DownloadTable = GetBrandFilterTable(BrandDownloadFilterTableFieldDefine.TableName);
            // A missing or empty filter table leaves result false, so no table is downloadable for
            // any brand.
            if (l_DownloadTable != null
                && l_DownloadTable.Rows.Count > 0)
            {
                // Contains and Find look up by the filter table's primary key, which must
                // therefore be the column holding table names. A table absent from the filter is
                // open to every brand; a listed table is open only to the brands in its row.
                if (!l_DownloadTable.Rows.Contains(ATableName))
                {
                    result = true;
                }
                else
                {
                    DataRow l_Row = l_DownloadTable.Rows.Find(ATableName);
                    result = IsEnableDownload(ABrandID, l_Row);
                }
            }

            return result;
        }

        /// <summary>
        /// 判断指定的品牌与下载规则表中的目标品牌是否相符
        /// </summary>
        protected bool IsEnableDownload(String ABrandID, DataRow ARow)
        {
            bool result = false;

            if (!String.IsNullOrEmpty(ABrandID)
                  && ARow != null)
            {
                // The row's brand field is a comma-separated list, e.g. "12,34" with ABrandID "34"
                // matches on the second entry and stops. An empty ABrandID or null row gives
                // false.
                String l_BrandIDs = ARow[BrandDownloadFilterTableFieldDefine.BrandID].ToString();
                string[] ls = CCommonOperation.CustomSplit(l_BrandIDs, ",");
                if (ls.Length > 0)
                {
                    foreach (string bid in ls)
                    {
                        if (CCommonOperation.SameText(bid, ABrandID))
                        {
                            result = true;
                            break;
                        }
                    }
                }
            }

            return result;
        }
        #endregion

        /// <summary>
        /// 返回指定数据表的数据内容
        /// </summary>
        /// <param name="ABrandID">品牌ID标识</param>
        /// <param name="ARequestData">数据请求表数据</param>
        /// <returns>数据请求表数据</returns>
        internal ExDataTable GetSourceDataTable(String ABrandID, ref Byte[] ARequestData)
        {
            ExDataTable result = null;
            // When the parameter check fails, ARequestData is left as passed and null is returned.
            if (CCommonOperation.CheckMethodParameters(ARequestData))
            {
                ExDataTable l_ReqTable = ExDataTable.SetData(ARequestData);
                foreach (DataRow l_Row in l_ReqTable.Rows)
                {
                    long l_UpdateAmount = ExConvert.ToInt64(l_Row[TDataRequestTableField.TotalAmount]);

                    // A zero TotalAmount is handed to SetSpecifityUpdateAmount, and the amount is
                    // read again afterwards because that call may write a new value into the row.
                    if (l_UpdateAmount == 0)
                    {
                        SetSpecifityUpdateAmount(ABrandID, l_Row);//处理UpdateAmount为0的情况
                    }

                    l_UpdateAmount = ExConvert.ToInt64(l_Row[TDataRequestTableField.TotalAmount]);
                    if (l_UpdateAmount > 0)
                    {
                        // result is overwritten on each matching row, so with several requested
                        // tables only the last one with a positive amount is returned.
                        result = GetSpecifityTableData(ABrandID, l_Row);
                    }
                }

                // AcceptChanges before serializing makes the returned request carry the amounts
                // written above as current values rather than pending changes.
                l_ReqTable.AcceptChanges();
                ARequestData = l_ReqTable.Vdata;
            }

            return result;
        }

        /// <summary>
        /// Wraps the table in a data set for transport; with no table the serialized empty data set
        /// is still returned, not null.
        /// </summary>
        public override byte[] GetSourceData(string ABrandID, ref byte[] ARequestData)
        {
            Byte[] l_Result = null;
            ExDataSet l_DataSet = new ExDataSet();

            ExDataTable l_Table = GetSourceDataTable(ABrandID, ref ARequestData);

            if (l_Table != null)
            {
                l_DataSet.Tables.Add(l_Table);
            }

            l_Result = l_DataSet.Vdata;

            return l_Result;
        }
    }
}
