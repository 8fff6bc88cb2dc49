/*
 * Returns a brand's version numbers from T_Brand_Milestone even where that table may not exist
 * locally, and keeps its publish version up to date. GetBrandVersion checks the table schema
 * first. When the table is missing, it builds an empty table with the same five columns, and in
 * either case it adds a zeroed row if the brand has none. UpdateLocalData passes incoming data on
 * to UpdateSpecifityTable. UpdatePublishVersion uses three private helpers to update the publish
 * version of an existing brand row or to insert a new one.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using quaveTia.Common;
using quaveTia.Common.Data;
using Albelia.PartPlatform.Common.Interfaces;
using Albelia.PartPlatform.Common.Entity;


namespace Albelia.PartPlatform.Services
{
    public class CRemotePartitionDataSubscribeManager : CBaseBrandDataSubscribeService
    {

        public CRemotePartitionDataSubscribeManager()
        {
        }
        /// <summary>
        /// 获得分区版本号
        /// </summary>
        /// <param name="ABrandID">品牌ID</param>
        /// <param name="ARequestTableData">请求表信息</param>
        /// <returns></returns>
        override public ExDataSet GetBrandVersion(String ABrandID, ref byte[] ARequestTableData)
        {
            ExDataSet MyResultValues = new ExDataSet();
            ExDataTable MyBrandMilestone;
            DataRow newRow;
            using (IDataAccess dataService = this.DataSvc)
            {
                MyBrandMilestone = null;
                string MyFilterExp = String.Format("{0} = ?", "m_brand_id");
                IDataParameter[] MyParameters = null;
                DataSvc.CreateDBParameters(1, out MyParameters);
                MyParameters[0].Value = ABrandID;

                //判断现场是否有这张表
                ExDataTable localTable = null;
                // Schema information with rows is taken to mean the milestone table exists
                // locally; only then is it queried.
                DataSvc.GetSpecifyTableSchemaInfo(("T_Brand_Milestone"), out localTable);
                if (localTable != null && localTable.Rows.Count > 0)
                {
                    DataSvc.Select("T_Brand_Milestone", "*", MyFilterExp, out MyBrandMilestone, MyParameters);
                }
                else
                {
                    // Building the five columns by hand lets the zeroed default row below be
                    // filled the same way as a queried table.
                    MyBrandMilestone = new ExDataTable();
                    MyBrandMilestone.Columns.Add("m_brand_id", typeof(string));
                    MyBrandMilestone.Columns.Add("m_publish_version", typeof(long));
                    MyBrandMilestone.Columns.Add("m_inner_version", typeof(long));
                    MyBrandMilestone.Columns.Add("m_price_publish_version", typeof(long));
                    MyBrandMilestone.Columns.Add("m_price_inner_version", typeof(long));
                    MyBrandMilestone.TableName = "T_Brand_Milestone";
                }

                // An empty table, whether queried or built, gets one row for the brand with all
                // four version numbers at 0.
                if (MyBrandMilestone != null && MyBrandMilestone.Rows.Count == 0)
                {
                    newRow = MyBrandMilestone.NewRow();
                    newRow["m_brand_id"] = ABrandID;
                    newRow["m_inner_version"] = 0;
                    newRow["m_publish_version"] = 0;
                    newRow["m_price_inner_version"] = 0;
                    newRow["m_price_publish_version"] = 0;
                    MyBrandMilestone.Rows.Add(newRow);
                    MyBrandMilestone.AcceptChanges();
                }

                // Unlike the local manager, the table goes into the result here whatever the
                // Select returned.
                MyResultValues.Tables.Add(MyBrandMilestone);

            }

            return MyResultValues;
        }

        override public void UpdateLocalData(Byte[] AData, ref Byte[] ARequestTableData)
        {
            if (CCommonOperation.CheckMethodParameters(AData, ARequestTableData))
            {
                ExDataTable MyRequestTable = ExDataTable.SetData(ARequestTableData);
                ExDataTable DataTableValues = ExDataTable.SetData(AData);

                if (MyRequestTable.Rows.Count > 0)
                {
                    using (IDataAccess dataService = this.DataSvc)
                    {
                        this.UpdateSpecifityTable(DataTableValues, ref ARequestTableData);
                    }
                }
            }
        }

        /// <summary>
        /// For each row, reads the brand ID and publish version, then updates the brand's existing
        /// milestone row or inserts a new one. The return value reflects only the last row. For
        /// example, if the first row fails and the second succeeds, the result is true. A null or
        /// empty table returns false.
        /// </summary>
        public Boolean UpdatePublishVersion(ExDataTable ATable)
        {
            Boolean result = false;
            if (ATable != null && ATable.Rows.Count > 0)
            {
                foreach (DataRow MyDataRow in ATable.Rows)
                {
                    string brandId = MyDataRow["m_brand_id"].ToString();
                    Int64 price = ExConvert.ToInt64(MyDataRow["m_publish_version"]);

                    if (IsExistsBrandPublishVersion(brandId))//存在日志记录
                    {
                        result = UpAddBrandPublishVersion(brandId, price);
                    }
                    else//不存在日志记录
                    {
                        result = InsertBrandPublishVersion(brandId, price);
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// Counts the milestone rows for the brand with count(1); a count above zero means the
        /// brand already has a row.
        /// </summary>
        private Boolean IsExistsBrandPublishVersion(String ABrandID)
        {
            Boolean Result = false;
            string MyFilterExp = String.Format("{0} = ?", "m_brand_id");
            IDataParameter[] BrandIDParameters = null;
            DataSvc.CreateDBParameters(1, out BrandIDParameters);
            BrandIDParameters[0].Value = ABrandID;
            string MySelectExp = "count(1) as m_count";
            DataTable MyResultValues = null;
            if (DataSvc.Select("T_Brand_Milestone", MySelectExp, MyFilterExp, out MyResultValues, BrandIDParameters) > 0)
            {
                // A failed Select or an empty result leaves the answer false, which sends
                // UpdatePublishVersion to the insert path.
                if (MyResultValues != null && MyResultValues.Rows.Count > 0)
                {
                    Result = ExConvert.ToInt32(MyResultValues.Rows[0]["m_count"]) > 0;
                }
            }
            return Result;
        }
        /// <summary>
        /// Writes APricePublishVersion into m_publish_version of the brand's row; no other version
        /// column is touched. Returns true when at least one row changed.
        /// </summary>
        private Boolean UpAddBrandPublishVersion(string ABrandID, Int64 APricePublishVersion)
        {
            Boolean Result = false;
            string MyFilterExp = String.Format("{0} = ?", "m_brand_id");
            IDataParameter[] MyDataParameters = null;
            IDataParameter lm_IDataParameter;
            DataSvc.CreateDBParameters(1, out MyDataParameters);

            lm_IDataParameter = MyDataParameters[0];
            lm_IDataParameter.ParameterName = "m_publish_version";
            lm_IDataParameter.DbType = DbType.Int64;
            lm_IDataParameter.Value = APricePublishVersion;

            IDataParameter[] MyWhereDataParameters = null;
            DataSvc.CreateDBParameters(1, out MyWhereDataParameters);
            // This value fills the single ? marker of the m_brand_id filter.
            MyWhereDataParameters[0].Value = ABrandID;

            Result = DataSvc.Update("T_Brand_Milestone", MyFilterExp, MyDataParameters, MyWhereDataParameters) > 0;

            return Result;
        }
        /// <summary>
        /// Inserts a milestone row carrying only the brand ID and publish version; the inner and
        /// price version columns are not supplied. Returns true when the insert changed rows.
        /// </summary>
        private Boolean InsertBrandPublishVersion(string ABrandID, Int64 APricePublishVersion)
        {
            Boolean Result = false;
            IDataParameter[] MyDataParameters = null;
            IDataParameter lm_IDataParameter;
            DataSvc.CreateDBParameters(2, out MyDataParameters);

            lm_IDataParameter = MyDataParameters[0];
            lm_IDataParameter.ParameterName = "m_brand_id";
            lm_IDataParameter.DbType = DbType.String;
            lm_IDataParameter.Value = ABrandID;

            lm_IDataParameter = MyDataParameters[1];
            lm_IDataParameter.ParameterName = "m_publish_version";
            lm_IDataParameter.DbType = DbType.Int64;
            lm_IDataParameter.Value = APricePublishVersion;

            Result = DataSvc.Insert("T_Brand_Milestone", MyDataParameters) > 0;

            return Result;
        }
    }
}
