/*
 * Builds the data a brand price publish sends out, as one serialized byte array. GetPriceDataSet
 * reads a list of table names from AEnableData and selects each table, filtered by brand ID where
 * the table has a brand column and is not exempt. It then adds the brand's color price grade rows.
 * GetPublishData wraps that work in the base class's transaction-data and error handling, and
 * returns the error state through ASysData. The three overrides throw NotSupportedException.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using Albelia.BizPlatform.Common;
using Albelia.BizPlatform.Common.Interfaces;
using Albelia.Common;
using quaveTia.Common;
using quaveTia.Common.Data;
using quaveTia.Common.Services;

namespace Albelia.PartPlatform.Services
{
    /// <summary>
    /// 本地调色品牌价格数据发布管理。
    /// </summary>
    public class CLocalPricePublishDBManager : CBaseBrandDataPublishService, ILocalPricePublishService
    {
        /// <summary>
        /// Passes the decision to CBrandDataSyncHelper; a true result means the table is selected
        /// without a brand filter even though its schema has a brand column.
        /// </summary>
        protected bool IsWithoutBrandID(string ATableName)
        {
            return CBrandDataSyncHelper.IsWithoutBrandID(ATableName);
        }

        /// <summary>
        /// Returns null if the list is empty or any listed table with a schema yields no rows;
        /// otherwise returns the serialized dataset.
        /// </summary>
        private byte[] GetPriceDataSet(string ABrandID, byte[] AEnableData)
        {
            byte[] result = null;
            ExDataSet ds = new ExDataSet();
            // Each row of AEnableData names one table to publish, read through
            // TDataRequestTableField.Name.
            ExDataTable tableList = ExDataTable.SetData(AEnableData);
            if (tableList != null && tableList.Rows.Count > 0)
            {
                string tableName = string.Empty;
                string strWhere = string.Empty;
                foreach (DataRow dr in tableList.Rows)
                {
                    tableName = dr[TDataRequestTableField.Name].ToString();
                    // Reset on every pass, so an unfiltered select gets null parameters rather
                    // than the previous table's brand parameter.
                    IDataParameter[] dbParams = null;
                    ExDataTable dt = null;
                    ExDataTable tableSchemaInfo = null;
                    DataSvc
                        .GetSpecifyTableSchemaInfo(
                            tableName,
                            out tableSchemaInfo);
                    if (tableSchemaInfo != null && tableSchemaInfo.Rows.Count > 0)
                    {
                        string fieldNameList = GetFieldNameList(
                            tableSchemaInfo);
                        // Brand filtering applies only when the schema shows a brand column and
                        // the table is not on the exempt list; every other case selects all rows.
                        if (IsExistsBrand(tableSchemaInfo))
                        {
                            if (IsWithoutBrandID(tableName))
                            {
                                strWhere = "";
                            }
                            else
                            {
                                strWhere =
                                    string.Format("{0} = ?",
                                                  "m_brand_id");
                                DataSvc.CreateDBParameters(1, out dbParams);
                                dbParams[0].Value = ABrandID;
                            }
                        }
                        else
                        {
                            strWhere = "";
                        }
                        // A table is added only when the select returns at least one row, and it
                        // is renamed so the receiver can find it by table name.
                        if (DataSvc.Select(tableName, fieldNameList, strWhere,
                                           out dt, dbParams) > 0)
                        {
                            dt.TableName = tableName;
                            ds.Tables.Add(dt);
                        }
                        else
                        {
                            // One empty table voids the whole result: the dataset is emptied and
                            // the loop stops, so the count check below fails.
                            ds.Tables.Clear();
                            break;
                        }
                    }
                    else
                    {
                        // A table with no schema is skipped; its row is marked deleted so it no
                        // longer counts toward the expected table total.
                        dr.Delete();
                    }
                }
                // Removes the deleted rows. For example, with three listed tables where one has no
                // schema, two rows remain, and both other tables must return data.
                tableList.AcceptChanges();

                // If every listed table lacked a schema, both counts are zero and the price grade
                // table is still published on its own.
                if (ds.Tables.Count == tableList.Rows.Count)
                {
                    StringBuilder queryFields = new StringBuilder();
                    queryFields.Append("m_brand_id");
                    queryFields.Append(",");
                    queryFields.Append("m_materialcolor_id");
                    queryFields.Append(",");
                    queryFields.Append("m_pricegrade");
                    string brandWhere = string.Format("{0} = ?",
                                                      "m_brand_id");
                    //这里特别注意，调色品牌不需要被发布，但需要发布的是颜色等级价目表。
                    IDataParameter[] brandColorDbParams = null;
                    ExDataTable dtColorPriceGrade = null;
                    DataSvc.CreateDBParameters(1, out brandColorDbParams);
                    brandColorDbParams[0].Value = ABrandID;
                    // A brand with no price grade rows still gets a result; the table is simply
                    // left out.
                    if (DataSvc
                            .Select("T_ColorPriceGrade",
                                    queryFields.ToString(),
                                    brandWhere, out dtColorPriceGrade,
                                    brandColorDbParams) > 0)
                    {
                        dtColorPriceGrade.TableName = "T_ColorPriceGrade";
                        ds.Tables.Add(dtColorPriceGrade);
                    }
                    // Serializes the whole dataset, including the optional price grade table.
                    result = ds.Vdata;
                }
            }
            return result;
        }

        /// <summary>
        /// 得到发布数据集。
        /// </summary>
        /// <param name="ABrandID">指定的品牌ID。</param>
        /// <param name="ASysData">用于事务处理的数据集，默认传入为空。</param>
        /// <param name="AEnableData">需要进行发布的可用数据集。</param>
        /// <returns>发布数据集的字节数据。</returns>
        public byte[] GetPublishData(string ABrandID,
                                     byte[] AEnableData, ref byte[] ASysData)
        {
            byte[] result = null;
            IErrorMsg aer = GetErrorObj(ref m_ErrorObj);
            // Called before the try block, so the finally block always has begun transaction data
            // to end.
            BeginTransactSystemData(ASysData);
            try
            {
                // DataSvc is disposed once the dataset is built, even if building it throws.
                using (DataSvc)
                {
                    result =
                        GetPriceDataSet(ABrandID, AEnableData);
                }
            }
            catch (System.Exception e)
            {
                // The exception is recorded in aer rather than rethrown, so the caller gets a null
                // result and learns of the failure only from ASysData.
                ErrorTransact(e, ref aer);
            }
            finally
            {
                // Overwrites the caller's ASysData with the final transaction and error state, on
                // success and on failure alike.
                ASysData = EndTransactSystemData(aer);
            }
            return result;
        }

        /// <summary>
        /// These base-class hooks throw NotSupportedException here, so any base path that calls
        /// them fails with that exception.
        /// </summary>
        protected override bool CheckTableName(string ABrandID, string ATableName)
        {
            throw new NotSupportedException();
        }

        protected override string CreateSQLExpress(string ARowVerColName, DataRow ARow, out List<IDataParameter> AParamList)
        {
            throw new NotSupportedException();
        }

        protected override DataTable GetBrandVersionTable()
        {
            throw new NotSupportedException();
        }
    }
}
