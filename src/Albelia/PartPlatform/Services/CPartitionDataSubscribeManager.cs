/*
 * Serves a brand's version numbers from T_Brand_Milestone and applies incoming table data locally.
 * GetBrandVersion returns the brand's milestone row, or a zeroed row when the table has none for
 * that brand. UpdateLocalData unpacks the data and request bytes and hands the data table to
 * UpdateSpecifityTable.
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
    public class CPartitionDataSubscribeManager : CBaseBrandDataSubscribeService
    {

        public CPartitionDataSubscribeManager()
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
                //最新版本查询
                Int64 result = DataSvc.Select("T_Brand_Milestone", "*", MyFilterExp, out MyBrandMilestone, MyParameters);

                // The milestone table is put into the result only when Select returns above zero;
                // otherwise the returned data set holds no tables.
                if (result > 0)
                {
                    if (MyBrandMilestone != null && MyBrandMilestone.Rows.Count == 0)
                    {
                        // With no milestone row for the brand, a row is built with all four
                        // version numbers at 0, so callers always see a starting version.
                        newRow = MyBrandMilestone.NewRow();
                        newRow["m_brand_id"] = ABrandID;
                        newRow["m_inner_version"] = 0;
                        newRow["m_publish_version"] = 0;
                        newRow["m_price_inner_version"] = 0;
                        newRow["m_price_publish_version"] = 0;
                        MyBrandMilestone.Rows.Add(newRow);
                        // AcceptChanges marks the built row as unchanged instead of added.
                        MyBrandMilestone.AcceptChanges();
                    }
                    MyResultValues.Tables.Add(MyBrandMilestone);
                }
            }

            return MyResultValues;
        }

        override public void UpdateLocalData(Byte[] AData, ref Byte[] ARequestTableData)
        {
            if (CCommonOperation.CheckMethodParameters(AData, ARequestTableData))
            {
                ExDataTable MyRequestTable = ExDataTable.SetData(ARequestTableData);
                ExDataTable DataTableValues = ExDataTable.SetData(AData);

                // Only a request table with at least one row leads to the local update; its
                // contents are not read further here.
                if (MyRequestTable.Rows.Count > 0)
                {
                    using (IDataAccess dataService = this.DataSvc)
                    {
                        this.UpdateSpecifityTable(DataTableValues, ref ARequestTableData);
                    }
                }
            }
        }
      
    }
}
