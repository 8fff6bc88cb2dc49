/*
 * Specializes the brand sync service for factory price data. T_Model_MaterialColor is handled
 * apart from other tables: no max-row-version lookup is made for it, and its incoming rows update
 * only m_pricegrade, keyed by brand and material-colour ID. Other tables go through the base
 * class's generic insert or update. It also records each brand's price publish version in
 * T_Brand_Milestone, updating the row when the brand exists and inserting one otherwise.
 */
namespace Albelia.PartPlatform.Services
{
    using System;
    using quaveTia.Common;
    using quaveTia.Common.Data;
    using System.Data;
    using System.Data.Common;
    using System.Data.OleDb;
    using Albelia.PartPlatform;

    /// <summary>
    /// 工厂价格项目同步服务
    /// </summary>
    public class CFactoryPriceSubscribeManager : CBaseBrandDataSubscribeService
    {
        public CFactoryPriceSubscribeManager()
            : base()
        { }

        /// <summary>
        /// 查询里程碑表中一条品牌数据
        /// </summary>
        /// <param name="ABrandID"></param>
        /// <param name="ARequestTableData"></param>
        /// <returns></returns>
        public override ExDataSet GetBrandVersion(string ABrandID, ref byte[] ARequestTableData)
        {
            // Unlike the base version, only the milestone table is returned; no request table is
            // added.
            ExDataSet lDataSet = new ExDataSet();

            using (IDataAccess lDataSvc = this.DataSvc)
            {
                ExDataTable lBrandTable = null;
                string lWhereSql = string.Format("{0} = ?", "m_brand_id");
                IDataParameter[] lDBParams = null;
                this.DataSvc.CreateDBParameters(1, out lDBParams);
                lDBParams[0].Value = ABrandID;
                //里程碑表只返回品牌里程碑表结构.
                if (this.DataSvc.Select("T_Brand_Milestone", "*", lWhereSql, out lBrandTable, lDBParams) > 0)
                {
                    //如果在服务器端里程碑表中还没有相应的品牌，则创建一条品牌里程碑记录，原因：客户端有相应品牌的里程碑，而服务器没有
                    if (lBrandTable != null && lBrandTable.Rows.Count == 0)
                    {
                        // The row for a brand missing on the server has all four version columns
                        // at 0. It is added in memory and returned, but nothing here writes it to
                        // the database.
                        DataRow lBrandRow = lBrandTable.NewRow();
                        lBrandRow["m_brand_id"] = ABrandID;
                        lBrandRow["m_inner_version"] = 0;
                        lBrandRow["m_publish_version"] = 0;
                        lBrandRow["m_price_inner_version"] = 0;
                        lBrandRow["m_price_publish_version"] = 0;

                        lBrandTable.Rows.Add(lBrandRow);
                        lBrandTable.AcceptChanges();
                    }
                    lDataSet.Tables.Add(lBrandTable);
                }
            }
            return lDataSet;
        }

        /// <summary>
        /// Same comparison as the base class, except that T_Model_MaterialColor keeps a server
        /// maximum of 0. Example: a client value of 0 drops that row, while 55 keeps it with
        /// LastRowVersion 0.
        /// </summary>
        protected override void CreateRequestTable(string ABrandID, ref ExDataTable ATable)
        {
            if (ATable != null && ATable.Rows.Count > 0)
            {
                foreach (DataRow lRow in ATable.Rows)
                {
                    string lSchemaName = lRow[TDataRequestTableField.Name].ToString();
                    long lMaxRowversion = 0;
                    if (!CCommonOperation.SameText(lSchemaName, "T_Model_MaterialColor"))
                    {
                        //更新服务器的最大行版本号
                        lMaxRowversion = GetMaxRowversion(ABrandID, lSchemaName);
                    }
                    long lMyMaxRowVersion = ExConvert.ToInt64(lRow[TDataRequestTableField.ProviderMaxRowVersion]);
                    if (lMaxRowversion == lMyMaxRowVersion)             //客户端最大行版本号.
                    {
                        lRow.Delete();
                    }
                    else
                    {
                        lRow[TDataRequestTableField.LastRowVersion] = lMaxRowversion;
                    }
                }
                ATable.AcceptChanges();
            }
        }

        /// <summary>
        /// 	WCF基础服务之 零部件 向客户端推送修改 工厂价格表 后的数据
        /// 	服务器端接口
        /// 	价格同步WCF 基础服务
        /// </summary>
        /// <param name="AData"></param>
        /// <param name="ARequestTableData"></param>
        /// <returns></returns>
        public override void UpdateLocalData(byte[] AData, ref byte[] ARequestTableData)
        {
            // Both arrays must pass CheckMethodParameters; otherwise nothing is done.
            object[] lParam = new object[2];
            lParam[0] = AData;
            lParam[1] = ARequestTableData;

            if (CCommonOperation.CheckMethodParameters(lParam))
            {
                ExDataTable lReqTable = ExDataTable.SetData(ARequestTableData);
                ExDataTable lExDataTable = ExDataTable.SetData(AData);

                if (lReqTable.Rows.Count > 0)
                {
                    using (IDataAccess lDataSvc = this.DataSvc)
                    {
                        // Only the first request row's table name picks the route for the whole
                        // data table; an empty request table does nothing.
                        string lSchemaName = lReqTable.Rows[0][TDataRequestTableField.Name].ToString();
                        if (CCommonOperation.SameText(lSchemaName, "T_Model_MaterialColor"))
                        {
                            //零部件基础数据同步设计文档.doc 中 表名_材料颜色关系表(项目：T_Model_MaterialColor)
                            UpdateMaterialPriceGrade(lExDataTable);
                        }
                        else
                        {
                            //更新本地数据表的某行记录
                            UpdateSpecifityTable(lExDataTable, ref ARequestTableData);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The parameter arrays are created once and their values overwritten for each row. The set
        /// parameter's name is the column name m_pricegrade, and the where clause matches
        /// m_brand_id and m_materialcolor_id. Stops at the first row that updates nothing; an empty
        /// table returns false.
        /// </summary>
        private bool UpdateMaterialPriceGrade(DataTable ATable)
        {
            bool lDoWork = false;
            string lSql = string.Format("({0} = ?) and ({1} = ?)", "m_brand_id", "m_materialcolor_id");
            IDataParameter[] lDBParam = null;
            IDataParameter lDbPara = null;
            IDataParameter[] lWhereParams = null;
            this.DataSvc.CreateDBParameters(1, out lDBParam);
            this.DataSvc.CreateDBParameters(2, out lWhereParams);

            foreach (DataRow lRow in ATable.Rows)
            {
                lDbPara = lDBParam[0];
                lDbPara.ParameterName = "m_pricegrade";
                lDbPara.DbType = DbType.Int32;
                lDbPara.Value = lRow["m_pricegrade"];
                lWhereParams[0].Value = lRow["m_brand_id"];
                lWhereParams[1].Value = lRow["m_materialcolor_id"];

                // A result of zero or less counts as a failure and ends the loop.
                lDoWork = this.DataSvc.Update("T_Model_MaterialColor", lSql, lDBParam, lWhereParams) > 0;
                if (!lDoWork)
                {
                    break;
                }
            }

            return lDoWork;
        }

        /// <summary>
        /// 更新时间戳对应的 品牌发布版本号
        /// 工厂处决价格调整模块 添加
        /// </summary>
        /// <param name="ATable"></param>
        /// <returns></returns>
        public bool UpdatePublishVersion(ExDataTable ATable)
        {
            // Each row is updated or inserted on its own, so bResult only shows the outcome of the
            // last row; a null or empty table returns false.
            bool bResult = false;
            if (ATable != null && ATable.Rows.Count > 0)
            {
                string lBrandID = string.Empty;
                long lPricePublishVersion = 0;

                foreach (DataRow lRow in ATable.Rows)
                {
                    lBrandID = lRow["m_brand_id"].ToString();
                    lPricePublishVersion = ExConvert.ToInt64(lRow["m_price_publish_version"]);

                    if (IsExistsPricePublishVersion(lBrandID))
                    {
                        bResult = UpAddPricePublishVersion(lBrandID, lPricePublishVersion);
                    }
                    else
                    {
                        bResult = InsertPricePublishVersion(lBrandID, lPricePublishVersion);
                    }
                }
            }
            return bResult;
        }

        /// <summary>
        /// 判断品牌发布版本表中是否存在所更新的品牌发布版本
        /// 工厂处决价格调整模块 添加
        /// </summary>
        /// <param name="ABrandID">品牌ID</param>
        /// <returns></returns>
        private bool IsExistsPricePublishVersion(string ABrandID)
        {
            bool bResult = false;

            string sWhere = string.Format("{0} = ?", "m_brand_id");
            IDataParameter[] lDBParam = null;
            this.DataSvc.CreateDBParameters(1, out lDBParam);
            lDBParam[0].Value = ABrandID;

            // The count expression is passed as the select list, so the query returns a single
            // m_count value for the brand.
            string sSql = "count(1) as m_count";
            DataTable lDataTable = null;

            if (this.DataSvc.Select("T_Brand_Milestone", sSql, sWhere, out lDataTable, lDBParam) > 0
                && lDataTable != null && lDataTable.Rows.Count > 0)
            {
                bResult = ExConvert.ToInt32(lDataTable.Rows[0]["m_count"]) > 0;
            }

            return bResult;
        }

        /// <summary>
        /// 更新品牌发布版本
        /// </summary>
        /// <param name="ABrandID">品牌ID</param>
        /// <param name="APricePublishVersion">价格发布版本号</param>
        /// <returns></returns>
        private bool UpAddPricePublishVersion(string ABrandID, long APricePublishVersion)
        {
            // Sets only m_price_publish_version on rows whose m_brand_id matches; the set
            // parameter's name gives the column.
            bool bResult = false;

            string sWhere = string.Format("{0} = ?", "m_brand_id");
            IDataParameter[] lDBParam = null;
            IDataParameter lDbPara = null;
            this.DataSvc.CreateDBParameters(1, out lDBParam);
            lDbPara = lDBParam[0];
            lDbPara.ParameterName = "m_price_publish_version";
            lDbPara.DbType = DbType.Int64;
            lDbPara.Value = APricePublishVersion;

            IDataParameter[] lDBWhereParam = null;
            this.DataSvc.CreateDBParameters(1, out lDBWhereParam);
            lDBWhereParam[0].Value = ABrandID;

            bResult = this.DataSvc.Update("T_Brand_Milestone", sWhere, lDBParam, lDBWhereParam) > 0;

            return bResult;
        }

        /// <summary>
        /// 插入品牌发布版本
        /// </summary>
        /// <param name="ABrandID">品牌ID</param>
        /// <param name="APricePublishVersion">价格发布版本号</param>
        /// <returns></returns>
        private bool InsertPricePublishVersion(string ABrandID, long APricePublishVersion)
        {
            // The new milestone row gets only the brand ID and the price publish version; the
            // other columns are not supplied.
            bool bResult = false;

            string sWhere = string.Format("{0} = ?", "m_brand_id");
            IDataParameter[] lDBParam = null;
            IDataParameter lDbPara = null;
            this.DataSvc.CreateDBParameters(2, out lDBParam);
            lDbPara = lDBParam[0];
            lDbPara.ParameterName = "m_brand_id";
            lDbPara.DbType = DbType.String;
            lDbPara.Value = ABrandID;
            lDbPara = lDBParam[1];
            lDbPara.ParameterName = "m_price_publish_version";
            lDbPara.DbType = DbType.Int64;
            lDbPara.Value = APricePublishVersion;

            bResult = this.DataSvc.Insert("T_Brand_Milestone", lDBParam) > 0;

            return bResult;
        }
    }
}
