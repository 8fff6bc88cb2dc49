/*
 * Synchronizes brand data between a caller and the server database, passing tables as byte arrays
 * that ExDataTable and ExDataSet convert through Vdata and SetData. One path fills in, for each
 * table a request names, the newest m_row_version stored for one brand. The other path commits an
 * incoming data set. Manufacturers and goods sorts are matched by name or inserted, and any change
 * of ID is written into the goods rows before the goods are inserted. All database work goes
 * through the inherited DataSvc, and schema errors go to the inherited m_ErrorObj.
 */
using System.Data;
using System.Collections.Generic;
using quaveTia.Common;
using quaveTia.Common.Data;
using quaveTia.Common.Services;
using Albelia.PartPlatform.Common;


namespace Albelia.PartPlatform.Services
{
    public class CYCMBrandDataSubscribeManager : CDataSubscribeManager
    {
        public CYCMBrandDataSubscribeManager()
            : base()
        {
        }
        #region 重载的方法
        /// <summary>
        /// Reads the request table from ARequestTableData. For each remaining row it stores the
        /// maximum m_row_version of that table for ABrandID in LastRowVersion, then serializes the
        /// table back into the same ref array. If CheckMethodParameters rejects the array, the
        /// array is left untouched.
        /// </summary>
        public virtual void GetLocalTableLastTime(string ABrandID, CDBInfo ADBInfo, ref byte[] ARequestTableData)
        {
            if (CCommonOperation.CheckMethodParameters(ARequestTableData))
            {
                IDataAccess vDataSvc = DataSvc;
                try
                {
                    //反序列化数据表之后，开始检查服务器端的表格结构，如果表格结构不存在，则建立该表格数据结构。
                    ExDataTable vDataTable = new ExDataTable();
                    vDataTable.Vdata = ARequestTableData;
                    //首先判断是否包含表格Schema，如果包含Schema，则开始检查，如果不包含，则跳过这一步骤
                    if (vDataTable.FindProperty("SchemaInfo"))
                    {
                        ExDataSet vDataSet = ExDataSet.SetData(vDataTable.GetDataPropertyValue("SchemaInfo"));
                        foreach (ExDataTable vTable in vDataSet.Tables)
                        {
                            this.DataSvc.CheckTableSchemaBySync(vTable, ref m_ErrorObj);
                        }
                    }

                    foreach (DataRow vRow in vDataTable.Rows)
                    {
                        string vTableName = vRow[TDataRequestTableField.Name].ToString();
                        // The table name is formatted straight into the SQL text, because it
                        // cannot be bound as a parameter. A name that fails the character check
                        // has its row dropped from the reply.
                        if (!IsPlainIdentifier(vTableName))
                        {
                            vRow.Delete();
                            continue;
                        }
                        // For example, the name T_Goods gives "select max(m_row_version) as
                        // m_lasttime from T_Goods where (m_brand_id = ?)", and the single
                        // parameter is bound to ABrandID.
                        string vSelectText = string.Format("select max({0}) as m_lasttime from {1} where ({2} = ?)", "m_row_version", vTableName, "m_brand_id");
                        DataTable vDataTableR = null;
                        IDataParameter[] vParams = null;
                        this.DataSvc.CreateDBParameters(1, out vParams);
                        vParams[0].Value = ABrandID;
                        long vRowCount = this.DataSvc.GetDataTable(vSelectText, ref vDataTableR, ref m_ErrorObj, vParams);
                        // max() without GROUP BY returns one row even when the brand has no rows,
                        // with m_lasttime null. Such a table is kept with a null LastRowVersion,
                        // and the row is deleted only when GetDataTable returns zero or less.
                        if (vRowCount > 0)
                        {
                            DataRow vRow1 = vDataTableR.Rows[0];
                            vRow[TDataRequestTableField.LastRowVersion] = vRow1["m_lasttime"];
                            vRow.AcceptChanges();
                        }
                        else
                        {
                            vRow.Delete();
                        }
                    }
                    // AcceptChanges on the table removes the rows marked Deleted, so the
                    // serialized reply holds only the rows that received a version.
                    vDataTable.AcceptChanges();

                    ARequestTableData = vDataTable.Vdata;
                }
                finally
                {
                    // Disposes the DataSvc instance taken before the try, even when an exception
                    // leaves the block.
                    if (vDataSvc != null) vDataSvc.Dispose();
                }
            }
        }
        #endregion
        #region 私有方法
        /// <summary>
        /// 表名是否只由字母、数字和下划线组成
        /// </summary>
        private static bool IsPlainIdentifier(string AName)
        {
            // A null or empty name fails. "T_Goods" passes, while "dbo.T_Goods" and "T Goods" fail
            // on the dot and the space. IsLetterOrDigit also accepts non-Latin letters.
            if (string.IsNullOrEmpty(AName)) return false;
            foreach (char c in AName)
            {
                if (!(char.IsLetterOrDigit(c) || c == '_')) return false;
            }
            return true;
        }
        /// <summary>
        /// 是否自动产生的列
        /// </summary>
        /// <returns>如果返回值是true，表示是自动产生的列，否则不是。</returns>
        private bool IsIdentity(DataTable ATable, string AFieldName)
        {
            bool vResult = false;
            // The name is put in single quotes inside a DataTable.Select filter. If no schema row
            // matches, the result stays false.
            string vFilter = string.Format("({0} = '{1}')", "FieldName", AFieldName);
            DataRow[] vRows = ATable.Select(vFilter);
            if (vRows.Length > 0)
            {
                vResult = ExConvert.ToBoolean(vRows[0]["IsIdentity"].ToString());
            }
            return vResult;
        }
        /// <summary>
        /// Inserts one row into the database table named by ATable.TableName. It reads the table's
        /// SchemaInfo property as a serialized schema table and passes its identity column name, or
        /// an empty string, to GetInsertField with the row. It succeeds only when Insert reports
        /// more than zero rows.
        /// </summary>
        private bool InsertTableData(ExDataTable ATable, DataRow ARow)
        {
            bool vResult = false;
            ExDataTable vSchemaTable = null;
            byte[] vSchemaData = ATable.GetDataPropertyValue("SchemaInfo");
            vSchemaTable = ExDataTable.SetData(vSchemaData);

            IDataAccess vDataSvc = DataSvc;
            try
            {
                string vFieldName = GetAutoIDColName(vSchemaTable);
                IDataParameter[] vFields = null;
                vFields = ATable.GetInsertField(ARow, vFieldName);
                vResult = this.DataSvc.Insert(ATable.TableName, vFields) > 0;
            }
            finally
            {
                if (vDataSvc != null) vDataSvc.Dispose();
            }

            return vResult;
        }
        private string GetAutoIDColName(ExDataTable ASchemaTable)
        {
            string vResult = string.Empty;
            // Takes the first schema row whose IsIdentity column equals 'True'. If no column is
            // marked, the result is an empty string.
            string vFilter = string.Format("({0} = 'True')", "IsIdentity");
            DataRow[] vRows = ASchemaTable.Select(vFilter);
            if (vRows.Length > 0)
            {
                vResult = vRows[0]["FieldName"].ToString();
            }
            return vResult;
        }
        /// <summary>
        /// For each incoming manufacturer it looks for an existing T_Manufacturer row with the same
        /// m_Name and reuses its m_ID. Otherwise it inserts the row and reads back the new m_ID.
        /// When the server ID differs from the incoming one, the goods rows that point to the old
        /// ID are rewritten. vRemapped keeps a row from being moved twice. For example, with the
        /// mappings 1→2 and then 2→5, goods first moved from 1 to 2 would otherwise match the
        /// second filter and end up at 5.
        /// </summary>
        private bool InsertManufacturer(ExDataTable ABrandTable, ExDataTable AGoodsTable)
        {
            bool vResult = true;
            string vSql = null;
            ExDataTable vTable = null;
            string vOldID = null;
            string vNewID = null;
            List<DataRow> vRemapped = new List<DataRow>();

            foreach (DataRow vRow in ABrandTable.Rows)
            {
                vOldID = vRow["m_ID"].ToString();
                vSql = "Select Top 1 * from T_Manufacturer where m_Name = ?";
                IDataParameter[] vParams = null;
                DataSvc.CreateDBParameters(1, out vParams);
                vParams[0].Value = vRow["m_Name"].ToString();
                DataSvc.GetDataTable(vSql, ref vTable, vParams);
                if (vTable.Rows.Count > 0)
                {
                    vNewID = vTable.Rows[0]["m_ID"].ToString();
                    vResult = true;
                }
                else
                {
                    vResult = InsertTableData(ABrandTable, vRow);
                    // Returns at the first failed insert. Rows already inserted for earlier
                    // manufacturers stay in the database.
                    if (!vResult) return false;
                    // Ordering by m_ID descending picks the newest row when several rows share the
                    // name, which is normally the one just inserted.
                    vSql = "Select Top 1 m_ID from T_Manufacturer where m_Name = ? Order By m_ID Desc";
                    vParams = null;
                    DataSvc.CreateDBParameters(1, out vParams);
                    vParams[0].Value = vRow["m_Name"].ToString();
                    if (DataSvc.GetDataTable(vSql, ref vTable, vParams) > 0)
                    {
                        vNewID = vTable.Rows[0]["m_ID"].ToString();
                    }
                }
                if (vOldID != vNewID)
                {
                    //修改Goods中的m_ManufacturerID对应的值
                    string vFilter = string.Format("({0} = '{1}')", "m_ManufacturerID", vOldID);
                    DataRow[] vRows = AGoodsTable.Select(vFilter);
                    foreach (DataRow vRow1 in vRows)
                    {
                        if (vRemapped.Contains(vRow1)) continue;
                        vRow1["m_ManufacturerID"] = vNewID;
                        vRemapped.Add(vRow1);
                    }
                }
            }
            // Every failed insert has already returned false, so a run that reaches this point
            // returns true.
            return vResult;
        }
        /// <summary>
        /// Follows the same match-or-insert and remapping steps as InsertManufacturer, but against
        /// T_GoodsSort and the goods column m_SortID. The name parameter is bound to the raw m_Name
        /// value rather than its string form.
        /// </summary>
        private bool InsertGoodsSort(ExDataTable AGoodsSortTable, ExDataTable AGoodsTable)
        {
            bool vResult = true;
            string vSql = null;
            ExDataTable vTable = null;
            string vOldID = null;
            string vNewID = null;
            List<DataRow> vRemapped = new List<DataRow>();

            foreach (DataRow vRow in AGoodsSortTable.Rows)
            {
                vOldID = vRow["m_ID"].ToString();
                vSql = "Select Top 1 * from T_GoodsSort where m_Name = ?";
                IDataParameter[] vParams = null;
                DataSvc.CreateDBParameters(1, out vParams);
                vParams[0].Value = vRow["m_Name"];
                DataSvc.GetDataTable(vSql, ref vTable, vParams);
                if (vTable.Rows.Count > 0)
                {
                    vNewID = vTable.Rows[0]["m_ID"].ToString();
                    vResult = true;
                }
                else
                {
                    vResult = InsertTableData(AGoodsSortTable, vRow);
                    if (!vResult) return false;
                    vSql = "Select Top 1 m_ID from T_GoodsSort where m_Name = ? Order By m_ID Desc";
                    vParams = null;
                    DataSvc.CreateDBParameters(1, out vParams);
                    vParams[0].Value = vRow["m_Name"];
                    if (DataSvc.GetDataTable(vSql, ref vTable, vParams) > 0)
                    {
                        vNewID = vTable.Rows[0]["m_ID"].ToString();
                    }
                }
                if (vOldID != vNewID)
                {
                    //修改Goods中的SortID对应的值
                    string vFilter = string.Format("({0} = '{1}')", "m_SortID", vOldID);
                    DataRow[] vRows = AGoodsTable.Select(vFilter);
                    foreach (DataRow vRow1 in vRows)
                    {
                        if (vRemapped.Contains(vRow1)) continue;
                        vRow1["m_SortID"] = vNewID;
                        vRemapped.Add(vRow1);
                    }
                }
            }
            return vResult;
        }
        /// <summary>
        /// The &amp;&amp; stops the insert call after the first failure, so the loop keeps going
        /// but later rows are not inserted. The result is true only if every row was inserted.
        /// </summary>
        private bool InsertGoods(ExDataTable AGoodsTable)
        {
            bool vResult = true;
            foreach (DataRow vRow in AGoodsTable.Rows)
            {
                vResult = (vResult && InsertTableData(AGoodsTable, vRow));
            }
            return vResult;
        }
        /// <summary>
        /// Deserializes AData and looks up three tables by name. Manufacturers and goods sorts are
        /// committed first, and only when their tables are present, so that the goods rows already
        /// carry the server IDs when the goods are inserted. T_Goods must be present. The result is
        /// false when ARequestTableData fails the parameter check or when any step fails.
        /// </summary>
        public bool ExecCommit(string ABrandID, byte[] AData, ref byte[] ARequestTableData, ref byte[] ASysData)
        {
            bool vRet = false;
            ExDataSet vDataSet = new ExDataSet();
            if (CCommonOperation.CheckMethodParameters(ARequestTableData))
            {
                vDataSet = ExDataSet.SetData(AData);
                ExDataTable vTable = ExDataTable.SetData(ARequestTableData);
                ExDataTable vManufacturerTable = (ExDataTable)vDataSet.Tables["T_Manufacturer"];
                ExDataTable vGoodsSortTable = (ExDataTable)vDataSet.Tables["T_GoodsSort"];
                ExDataTable vGoodsTable = (ExDataTable)vDataSet.Tables["T_Goods"];
                // Short-circuit evaluation keeps the order fixed and skips the later steps once
                // one of them returns false.
                if ((vManufacturerTable == null || InsertManufacturer(vManufacturerTable, vGoodsTable)) &&
                    (vGoodsSortTable == null || InsertGoodsSort(vGoodsSortTable, vGoodsTable)) &&
                    InsertGoods(vGoodsTable))
                {
                    vRet = true;
                }
            }
            return vRet;
        }
        public void ExecCommit(byte[] AData, ref byte[] ARequestTableData, ref byte[] ASysData)
        {
            ExDataSet vDataSet = new ExDataSet();
            if (global::quaveTia.Common.CCommonOperation.CheckMethodParameters(ARequestTableData))
            {
                ExDataTable vTable = ExDataTable.SetData(ARequestTableData);

                IDataAccess vDataSvc = DataSvc;
                try
                {
                }
                finally
                {
                    if (vDataSvc != null) vDataSvc.Dispose();
                }
            }
        }

        #endregion
    }
}
