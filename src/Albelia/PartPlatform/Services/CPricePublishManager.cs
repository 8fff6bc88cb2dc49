/*
 * Serves a brand's price data to subscribers that sync by row version. The request table lists the
 * tables a client wants. GetSourceDataTable fills in missing totals and then fetches the data for
 * each request row with a positive total; GetSourceData packs those tables into a serialized data
 * set. Most members override hooks of CBaseBrandDataPublishService: CreateSQLExpress builds the
 * row-version filter for a request row, CheckTableName allows only tables flagged in the
 * price-publish filter table, and GetBrandVersionTable and CheckBrandVersion reconcile server and
 * client brand publish versions.
 */
using System.Data;
using System.Data.OleDb;
using System.Collections.Generic;

using quaveTia.Common;
using quaveTia.Common.Data;

using Albelia.PartPlatform.Common;

namespace Albelia.PartPlatform.Services
{
    /// <summary>
    /// 品牌价格发布管理类，主要实现品牌价格数据获取功能。
    /// </summary>
    public class CPricePublishManager : CBaseBrandDataPublishService
    {
        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        public CPricePublishManager()
            : base()
        {
        }        
        #endregion

        #region 私有函数
        /// <summary>
        /// 获取品牌版本表。
        /// </summary>
        /// <returns></returns>
        protected override DataTable GetBrandVersionTable()
        {
            // Selects every column of every row of T_Brand_Milestone (the where clause is empty).
            // The table is keyed by m_brand_id so brands can be looked up with Rows.Find; the key
            // is set only when the select reports rows.
            DataTable table = null;
            string tableName = "T_Brand_Milestone";
            string sqlWhere = "";
            IDataParameter[] param = null;
            bool result;
            string selectFields = "*";

            result = this.DataSvc.Select(tableName, selectFields, sqlWhere, out table, param)>0;
            if (result)
            {
                SetPrimaryKey(table, new string[] { "m_brand_id" });
            }

            return table;
        }

        /// <summary>
        /// 检测指定表名是否可以发布。
        /// </summary>
        /// <param name="ABrandID">品牌标识</param>
        /// <param name="ATableName">表名</param>
        /// <returns></returns>
        protected override bool CheckTableName(string ABrandID, string ATableName)
        {
            // Returns true only when the filter table has a row for ATableName whose IsCopy flag
            // is true. A null or empty filter table, or a table that is not listed, gives false.
            bool result = false;
            DataTable dataFilterTable = GetBrandFilterTable(BrandPricePublishTableFieldDefine.TableName);
            if ((dataFilterTable != null) && (dataFilterTable.Rows.Count > 0))
            {
                // Rows.Find needs a primary key on the filter table and matches the table name
                // against that key.
                DataRow dataFilterRow = dataFilterTable.Rows.Find(ATableName);
                if (dataFilterRow != null)
                {
                    result = ExConvert.ToBoolean(dataFilterRow[BrandPricePublishTableFieldDefine.IsCopy]);
                }
            }

            return result;
        }

        /// <summary>
        /// Counts T_Base_Sequence rows whose m_entityID is from 80 to 85 inclusive (&gt; 79 and
        /// &lt; 86). For example, IDs 79, 80, 85 and 86 give a count of 2. The count goes into the
        /// row's Amount column; 0 is returned when nothing is read.
        /// </summary>
        private long GetBrandPriceSequenceAmount(DataRow ARow)
        {
            long result = 0;

            string tableName = "T_Base_Sequence";
            string entityFieldName = "m_entityID";

            string strWhere;
            IDataParameter[] parameters = null;

            ExDataTable fieldsInfo;
            this.DataSvc.GetSpecifyTableSchemaInfo(tableName, out fieldsInfo);

            IsExistsRowversion(fieldsInfo);
            strWhere = string.Format("select count(1) as m_count from {0} where  ({1} > 79) and ({2} < 86) ",
                tableName, entityFieldName, entityFieldName);

            m_ErrorManager.ClearAllError(ref m_ErrorObj);
            DataTable dbTable = null;
            long recordCount = this.DataSvc.GetDataTable(strWhere, ref dbTable, parameters);
            if (recordCount > 0)
            {
                if ((dbTable != null) && (dbTable.Rows.Count > 0))
                {
                    result = ExConvert.ToInt64(dbTable.Rows[0]["m_count"]);
                    ARow[TDataRequestTableField.Amount] = result;
                }
                else
                {
                    ARow[TDataRequestTableField.Amount] = 0;
                }
                // AcceptChanges runs only when the query reported records, so ARow does not show
                // as modified afterwards. Otherwise ARow is left untouched.
                ARow.AcceptChanges();
            }
            return result;
        }

        /// <summary>
        /// 获取品牌源数据。
        /// </summary>
        /// <param name="ABrandID">品牌标识</param>
        /// <param name="ARequestData">外界请求内容。</param>
        /// <returns></returns>
        public override byte[] GetSourceData(string ABrandID, ref byte[] ARequestData)
        {
            // Each fetched table is added to the new data set, which is returned as serialized
            // bytes. ARequestData comes back with the updated totals.
            ExDataSet dSource = new ExDataSet();
            GetSourceDataTable(ABrandID, ref ARequestData, dSource);
            return dSource.Vdata;
        }

        /// <summary>
        /// 更新品牌请求表的数据量: each requested table takes the brand's highest row version here,
        /// one without the brand's rows is dropped, and the tables' schemas go with the request
        /// (SchemaInfo), from which the subscriber adds its sync columns.
        /// </summary>
        public bool GetUpdateAmount(string ABrandID, ref byte[] AData)
        {
            ExDataTable requestTable = ExDataTable.SetData(AData);
            TransactClientRequestTable(ABrandID, ref m_SchemaDataSet, ref requestTable, ref requestTable);
            requestTable.AddProperty("SchemaInfo", m_SchemaDataSet.Vdata);
            AData = requestTable.Vdata;
            return true;
        }

        internal ExDataTable GetSourceDataTable(string ABrandID, ref byte[] ARequestData, ExDataSet ASource = null)
        {
            ExDataTable result = null;
            ExDataTable dReqData;
            long totalAmount;

            if (CCommonOperation.CheckMethodParameters(ARequestData))
            {
                dReqData = ExDataTable.SetData(ARequestData);
                foreach(DataRow tableRow in dReqData.Rows)
                {
                    // A zero total makes SetSpecifityUpdateAmount fill in this row's amount. The
                    // total is then read again, so a total set by that call is used in the same
                    // pass.
                    totalAmount = ExConvert.ToInt64(tableRow[TDataRequestTableField.TotalAmount]);
                    if (totalAmount == 0)
                    {
                        SetSpecifityUpdateAmount(ABrandID, tableRow);
                    }

                    totalAmount = ExConvert.ToInt64(tableRow[TDataRequestTableField.TotalAmount]);
                    if (totalAmount > 0)
                    {
                        // Each qualifying row replaces the result, so only the data of the last
                        // row with a positive total is returned; ASource gets each of them.
                        result = GetSpecifityTableData(ABrandID, tableRow);
                        if ((ASource != null) && (result != null))
                        {
                            ASource.Tables.Add(result);
                        }
                    }
                }
                // Row states are accepted before the request table is serialized back into
                // ARequestData, so the caller receives the updated totals.
                dReqData.AcceptChanges();
                ARequestData = dReqData.Vdata;
            }
            return result;
        }

        /// <summary>
        /// 创建sql语句的表达式。用于过滤出需要copy的数据。创建的语句必须效用于GetDataSetByIntervalID方法。
        /// </summary>
        /// <param name="ARowVerColName">rowversion字段名（服务端,可能是m_rowversion或者m_price_rowversion）</param>
        /// <param name="ARow">请求行元素。用于过滤的条件。</param>
        /// <param name="AParamList">参数列表</param>
        /// <returns>sql表达式</returns>
        protected override string CreateSQLExpress(string ARowVerColName, DataRow ARow, out List<IDataParameter> AParamList)
        {
            // With LastRowVersion 1500 and column m_price_rowversion, the result is
            // "(m_price_rowversion > ?) " with 1500 bound, which selects rows changed after that
            // version. The parameter is unnamed and OLE DB binds by position, so list order must
            // follow the ? markers.
            string result = string.Format("({0} > ?) ",
                    ARowVerColName);
            AParamList = new List<IDataParameter>();
            IDataParameter pmRowVarsion = null;
            long lastRowverVar = ExConvert.ToInt64(ARow[TDataRequestTableField.LastRowVersion]);
            pmRowVarsion = new OleDbParameter();
            pmRowVarsion.Value = lastRowverVar;
            AParamList.Add(pmRowVarsion);
            return result;
        }
        
        /// <summary>
        /// 检测品牌的版本，因存服务器和客户端的品牌版本不同，所以会造成更新失败。本方法的目的是取服务端和客户端品牌版本的交集
        /// </summary>
        /// <param name="AServerBrandVersion">服务端品牌版本</param>
        /// <param name="AClientBrandVersion">客户端品牌版本</param>
        /// <returns></returns>
        protected override void CheckBrandVersion(DataTable AServerBrandVersion, ref ExDataTable AClientBrandVersion)
        {
            // Without a server table, the client table ends up empty (cleared or newly created),
            // so no brand remains to be updated.
            if (AServerBrandVersion == null)
            {
                if (AClientBrandVersion != null)
                {
                    AClientBrandVersion.Clear();
                }
                else
                {
                    AClientBrandVersion = CreateBrandVersionTable();
                }
                return;
            }

            if (AClientBrandVersion == null)
            {
                AClientBrandVersion = CreateBrandVersionTable();
            }
            
            SetPrimaryKey(AServerBrandVersion, new string[] { "m_brand_id" });
            SetPrimaryKey(AClientBrandVersion, new string[] { "m_brand_id" });
            
            string brandID;
            DataRow clientBrandRow;
            long serverVersion;
            long clientVersion;
            // For each server brand also present on the client, a higher server price version
            // replaces the client version; otherwise the client row is deleted. For example,
            // server 7 and client 5 makes the client row 7, while 5 and 5 deletes it. Client
            // brands unknown to the server are left unchanged.
            foreach (DataRow serverBrandRow in AServerBrandVersion.Rows)
            {
                brandID = serverBrandRow["m_brand_id"].ToString();
                clientBrandRow = AClientBrandVersion.Rows.Find(brandID);
                if (clientBrandRow != null)
                {
                    serverVersion = ExConvert.ToInt64(serverBrandRow["m_price_publish_version"]);
                    clientVersion = ExConvert.ToInt64(clientBrandRow["m_publish_version"]);
                    if (serverVersion > clientVersion)
                    {
                        clientBrandRow["m_publish_version"] = serverVersion;
                    }
                    else
                    {
                        clientBrandRow.Delete();
                    }
                }
            }
            // AcceptChanges physically removes the deleted rows and clears the row states.
            AClientBrandVersion.AcceptChanges();
        }
        #endregion
    }
}
