/*
 * Reports, for one brand, how far the local copy of each requested subscription table has
 * advanced, so a client can fetch only newer data. GetBrandVersion reads the brand's
 * T_Brand_Milestone rows and, when any exist, hands the client's serialized request table to
 * GetLocalTableLastTime. The byte-array overload of that method wraps the same table logic. For
 * each requested table the code checks the name and inspects the server schema through
 * IsExistsBrand and IsWithoutBrandID to decide whether to filter by brand. It then writes the
 * maximum m_row_version back into the row, and rows that cannot be answered are removed before the
 * table is returned.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.OleDb;
using System.Text.RegularExpressions;
using quaveTia.Common;
using quaveTia.Common.Services;
using quaveTia.Common.Data;
using Albelia.PartPlatform.Common;

namespace Albelia.PartPlatform.Services
{
    /// <summary>
    /// 品牌数据订阅管理器（提供订阅数据需要的方法）
    /// </summary>
    public class CBrandDataSubscribeManager : CDataSubscribeManager
    {
        public CBrandDataSubscribeManager() : base()
        {
        }

        /// <summary>
        /// 判断指定的本地表中是否包含 品牌ID
        /// </summary>
        /// <param name="ATableName">表名</param>
        /// <returns>true=包含  false=不包含</returns>
        protected bool IsWithoutBrandID(string ATableName)
        {
            bool result = false;
            // Returns true for a fixed set of tables compared with CCommonOperation.SameText;
            // GetLocalTableLastTime then queries such a table without a brand filter even when its
            // schema has an m_brand_id column.
            if ((CCommonOperation.SameText(ATableName, "T_Expert_Fact"))
                || (CCommonOperation.SameText(ATableName, "T_StatSort"))
                || (CCommonOperation.SameText(ATableName, "T_StatDetail"))
                || (CCommonOperation.SameText(ATableName, "T_PropertyKeyWord"))
                || CCommonOperation.SameText(ATableName, Albelia.PartPlatform.Common.BrandCopyFilterTableFieldDefine.TableName)
                || CCommonOperation.SameText(ATableName, BrandPublishTableFieldDefine.TableName)
                || CCommonOperation.SameText(ATableName, "T_Partition_PublishTable")
                || CCommonOperation.SameText(ATableName, Albelia.PartPlatform.Common.BrandPricePublishTableFieldDefine.TableName)
                || CCommonOperation.SameText(ATableName, Albelia.PartPlatform.Common.BrandDownloadFilterTableFieldDefine.TableName)
                )
            {
                result = true;
            }
            return result;
        }

        /// <summary>
        /// 判断名称是否可以安全地作为表名或字段名拼入SQL语句
        /// </summary>
        /// <param name="AName">表名或字段名</param>
        /// <returns>true=可以  false=不可以</returns>
        protected static bool IsSafeSqlName(string AName)
        {
            // Accepts only non-empty names made of word characters (letters, digits, underscore)
            // and dots: "dbo.T_Brand" passes, while "T_Brand;x" or "T Brand" fails. Callers check
            // names with it before splicing them into SQL text, since table and column names
            // cannot be passed as parameters.
            return !string.IsNullOrEmpty(AName) && Regex.IsMatch(AName, @"^[\w\.]+$");
        }

        /// <summary>
        /// 创建品牌版本信息表（使用订货王1.0（迭代374）之前的订阅机制）
        /// </summary>
        /// <returns></returns>
        protected ExDataTable CreateBrandVersionTable()
        {
            // Keying on m_brand_id lets the table hold at most one version row per brand; the four
            // Int64 columns carry inner and publish versions, for data and for prices.
            ExDataTable table = new ExDataTable();
            table.Columns.Add("m_brand_id", System.Type.GetType("System.String"));
            table.Columns.Add("m_inner_version", System.Type.GetType("System.Int64"));
            table.Columns.Add("m_publish_version", System.Type.GetType("System.Int64"));
            table.Columns.Add("m_price_inner_version", System.Type.GetType("System.Int64"));
            table.Columns.Add("m_price_publish_version", System.Type.GetType("System.Int64"));
            SetPrimaryKey(table, new string[] { "m_brand_id" });
            return table;
        }

        /// <summary>
        /// 供配件订货王1.0使用，获取品牌信息（按照菜单更新、本地凯利格表订阅需要，均需要获取对应品牌的最新修改时间）
        /// 配件迭代441A之前的版本中
        /// 按照分类订阅 在菜单文档载入时 即调用
        /// 增量更新 在凯利格更新时调用
        /// 返回参数包含品牌信息表 T_Brand_Milestone
        /// </summary>
        /// <param name="ABrandID"></param>
        /// <param name="ARequestTableData"></param>
        /// <returns></returns>
        public virtual ExDataSet GetBrandVersion(string ABrandID,ref byte[] ARequestTableData)
        {
            ExDataSet rs = new ExDataSet();
            using (IDataAccess dataSvc = DataSvc)
            {
                ExDataTable table = null;
                //读取品牌信息表
                string strFilter = string.Format("{0} = ?", "m_brand_id");
                IDataParameter[] Parameters = null;
                DataSvc.CreateDBParameters(1, out Parameters);
                // The brand ID goes in as a positional parameter matching the ? in the filter
                // rather than into the filter text.
                Parameters[0].Value = ABrandID;
                if (DataSvc.Select("T_Brand_Milestone", "*", strFilter, out table, Parameters) > 0)
                {
                    rs.Tables.Add(table);
                    // Only on a match is the client's request table decoded and filled, so the
                    // result then holds two tables, the milestone rows first and the filled
                    // request table second; with no milestone row the dataset comes back empty and
                    // the request is not examined.
                    ExDataTable requestTable = ExDataTable.SetData(ARequestTableData);
                    GetLocalTableLastTime(ABrandID, ref requestTable);
                    rs.Tables.Add(requestTable);
                }
            }
            return rs;
        }

        /// <summary>
        /// 获取当前服务器上指定品牌的本地表 最后修改时间
        /// </summary>
        /// <param name="ABrandID"></param>
        /// <param name="ARequestTable"></param>
        public virtual void GetLocalTableLastTime(string ABrandID, ref ExDataTable ARequestTable)
        {
            #region 参数检查
            // Nothing happens unless the request table passes
            // CCommonOperation.CheckMethodParameters; the table is then changed in place and also
            // handed back through ref.
            if (CCommonOperation.CheckMethodParameters(ARequestTable))
            {
                using (IDataAccess dataSvc = DataSvc)
                {
                    // A client may attach a serialized dataset under the SchemaInfo property; each
                    // table in it goes to CheckTableSchemaBySync before any timestamps are read,
                    // with problems recorded in m_ErrorObj.
                    if (ARequestTable.FindProperty("SchemaInfo"))
                    {
                        ExDataSet SchemaInfo = ExDataSet.SetData(ARequestTable.GetDataPropertyValue("SchemaInfo"));
                        foreach (ExDataTable ATable in SchemaInfo.Tables)
                        {
                            DataSvc.CheckTableSchemaBySync(ATable, ref m_ErrorObj);
                        }
                    }
                    string strSQL = string.Empty;
                    foreach (DataRow ARow in ARequestTable.Rows)
                    {
                        string tableName = ARow[TDataRequestTableField.Name].ToString();
                        // Table names go straight into the SQL text, so a row whose name fails
                        // IsSafeSqlName is dropped instead of queried.
                        if (!IsSafeSqlName(tableName))
                        {
                            ARow.Delete();
                            continue;
                        }

                        #region 构造获取年及价格版本号的查询语句（已包含过滤品牌信息）
                        //获取服务器上指定品牌的 需要订阅表 在本地服务器上的表结构
                        ExDataTable tableSchemaInfo = null;
                        DataSvc.GetSpecifyTableSchemaInfo(tableName, out tableSchemaInfo);
                        IDataParameter[] Parameters = null;
                        // The brand filter is applied only when the server schema lists m_brand_id
                        // and the table is not one of IsWithoutBrandID's exceptions; otherwise the
                        // maximum covers every row of the table.
                        if (IsExistsBrand(tableSchemaInfo))
                        {
                            if (IsWithoutBrandID(tableName))
                            {
                                strSQL = string.Format("select max(m_row_version) as m_lasttime from {0} ", tableName);
                                Parameters = null;
                            }
                            else
                            {
                                strSQL = string.Format("select max(m_row_version) as m_lasttime from {0} where (m_brand_id = ?)", tableName);
                                DataSvc.CreateDBParameters(1, out Parameters);
                                Parameters[0].Value = ABrandID;
                            }
                        }
                        else
                        {
                            // Parameters is still null here, so the query runs without arguments.
                            strSQL = string.Format("select max(m_row_version) as m_lasttime from {0} ", tableName);
                        }
                        DataTable table = null;
                        long ret = DataSvc.GetDataTable(strSQL, ref table, ref m_ErrorObj, Parameters);
                        #endregion

                        #region 在客户端请求表中添加指定字段 设置相应的值
                        // Example: a row for T_X whose query returns 1200 gets LastRowVersion 1200
                        // and is accepted at once; a row whose query returns nothing is marked
                        // deleted.
                        if (ret > 0)
                        {
                            DataRow temp = table.Rows[0];
                            ARow[TDataRequestTableField.LastRowVersion] = ExConvert.ToInt64(temp["m_lasttime"]);
                            ARow.AcceptChanges();
                        }
                        else
                        {
                            ARow.Delete();
                        }
                        #endregion
                    }
                    // Committing the whole table here discards the rows marked deleted above, so
                    // the caller receives only rows that carry a LastRowVersion.
                    ARequestTable.AcceptChanges();
                }
            }
            #endregion
        }

        /// <summary>
        /// 获取当前服务器上指定品牌的本地表 最后修改时间
        /// </summary>
        /// <param name="ABrandID"></param>
        /// <param name="ADBInfo"></param>
        /// <param name="ARequestTableData"></param>
        public virtual void GetLocalTableLastTime(string ABrandID, CDBInfo ADBInfo, ref byte[] ARequestTableData)
        {
            #region 参数检查
            // Decodes the serialized request table through Vdata, fills it with the table overload
            // and writes the re-serialized result back into the ref array.
            if (CCommonOperation.CheckMethodParameters(ARequestTableData))
            {
                using (IDataAccess dataSvc = DataSvc)
                {
                    ExDataTable ARequestTable = new ExDataTable();
                    ARequestTable.Vdata = ARequestTableData;
                    GetLocalTableLastTime(ABrandID, ref ARequestTable);
                    ARequestTableData = ARequestTable.Vdata;
                }
            }
            #endregion
        }

        /// <summary>
        /// 判断表是否包括BrandID字段
        /// </summary>
        /// <param name="ATable"></param>
        /// <returns></returns>
        public bool IsExistsBrand(DataTable ATable)
        {
            bool result = false;
            // A null or empty schema table gives false. Otherwise Rows.Find searches by the schema
            // table's primary key, so true means a schema row keyed "m_brand_id" exists; Find
            // requires that table to have a primary key set.
            if (ATable != null && ATable.Rows.Count > 0)
            {
                DataRow temp = ATable.Rows.Find("m_brand_id");
                if (temp != null)
                {
                    result = true;
                }
            }
            return result;
        }

    }
}
