/*
 * Configures remote publishing of partition data by overriding hooks of
 * CBaseBrandDataPublishService. Brand versions come from T_Brand_Milestone keyed by m_brand_id. A
 * table is published to a brand only when its T_Partition_PublishTable row has m_is_remote_publish
 * set and the brand is not listed in m_remote_exception_brand. Rows are selected by a row-version
 * window from the client's last version up to the provider's maximum, and the milestone and
 * milestone-detail schemas are added to each client schema set that lacks them.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using quaveTia.Common;
using quaveTia.Common.Data;
using quaveTia.Common.Services;
using Albelia.PartPlatform.Common;

namespace Albelia.PartPlatform.Services
{
    /// <summary>
    /// Description: 数据分区远程发布服务。
    /// Create Date: 2012-7-20
    /// </summary>
    public class CRemotePartitionDataPublishManager : CBaseBrandDataPublishService
    {
        public CRemotePartitionDataPublishManager()
            : base()
        {
        }

        /// <summary>
        /// Reads all of T_Brand_Milestone with no filter; the primary key on m_brand_id is set only
        /// when Select reports rows, so an empty result is returned without a key.
        /// </summary>
        protected override DataTable GetBrandVersionTable()
        {
            DataTable lRetValue = null;

            //get milestone version table
            string lstrWhere = "";
            IDataParameter[] lparams = null;
            string lstrFieldList = "*";
            if ((this.DataSvc.Select("T_Brand_Milestone", lstrFieldList, lstrWhere, out lRetValue, lparams)) > 0)
            {
                base.SetPrimaryKey(lRetValue, "m_brand_id");
            }

            return lRetValue;
        }

        protected override bool CheckTableName(string ABrandID, string ATableName)
        {
            bool lRetValue = false;
            DataTable ldt = GetBrandFilterTable("T_Partition_PublishTable");
            if (ldt != null && ldt.Rows.Count > 0)
            {
                // Rows.Find looks the row up by the filter table's primary key, so ATableName is
                // matched against that key's value.
                DataRow ldr = ldt.Rows.Find(ATableName);
                if (ldr != null)
                {
                    if (ExConvert.ToBoolean(ldr["m_is_remote_publish"]))
                    {
                        lRetValue = IsEnablePublish(ABrandID, ldr);
                    }
                }
            }
            return lRetValue;
        }

        /// <summary>
        /// Returns true when ABrandID is non-empty and absent from the row's semicolon-separated
        /// m_remote_exception_brand list; for example, list "B1;B2" with brand "B3" gives true, and
        /// with "B2" gives false. If the brand or row is missing, or the split yields no entries,
        /// the result is false.
        /// </summary>
        protected bool IsEnablePublish(string ABrandID, DataRow ARow)
        {
            bool lRetValue = false;
            if (!string.IsNullOrEmpty(ABrandID) && (ARow != null))
            {
                string lstrExceptBrand = ARow["m_remote_exception_brand"].ToString();
                string[] larry = CCommonOperation.CustomSplit(lstrExceptBrand, ";");
                if (larry.Length > 0)
                {
                    lRetValue = true;
                    foreach (string ls in larry)
                    {
                        if (CCommonOperation.SameText(ls, ABrandID))
                        {
                            lRetValue = false;
                            break;
                        }
                    }
                }
            }
            return lRetValue;
        }

        protected override bool TransactClientRequestTable(string ABrandID, ref ExDataSet ASchemaDataSet, ref ExDataTable ARequestTable, ref ExDataTable AEnableTable)
        {
            bool lRetValue = base.TransactClientRequestTable(ABrandID, ref ASchemaDataSet, ref ARequestTable, ref AEnableTable);
            ExDataTable ldt = null;
            // Each schema is added only when no table of that name is present, so a schema set
            // that already has it is left as is.
            if (!ASchemaDataSet.Tables.Contains("T_Brand_Milestone"))
            {
                this.DataSvc.GetSpecifyTableSchemaInfo("T_Brand_Milestone", out ldt);
                ASchemaDataSet.Tables.Add(ldt);
            }
            if (!ASchemaDataSet.Tables.Contains("T_Brand_MilestoneDetail"))
            {
                this.DataSvc.GetSpecifyTableSchemaInfo("T_Brand_MilestoneDetail", out ldt);
                ASchemaDataSet.Tables.Add(ldt);
            }

            return lRetValue;
        }

        protected override string CreateSQLExpress(string ARowVerColName, DataRow ARow, out List<IDataParameter> AParamList)
        {
            // Builds a window of versions greater than LastRowVersion and at most
            // ProviderMaxRowVersion; with last 100 and max 250, versions 101 to 250 match. The two
            // OleDbParameters are positional, so they are added in the same order as the ?
            // placeholders.
            string lRetValue = string.Format("({0} > ?) and ({1} <= ?) ", ARowVerColName, ARowVerColName);
            AParamList = new List<IDataParameter>();
            IDataParameter ldp = null;

            long tlastverion = ExConvert.ToInt64(ARow[TDataRequestTableField.LastRowVersion]);
            ldp = new OleDbParameter();
            ldp.Value = tlastverion;
            AParamList.Add(ldp);
            long tnowverion = ExConvert.ToInt64(ARow[TDataRequestTableField.ProviderMaxRowVersion]);
            ldp = new OleDbParameter();
            ldp.Value = tnowverion;
            AParamList.Add(ldp);

            string tablename = ARow[TDataRequestTableField.Name].ToString();

            return lRetValue;
        }

        /// <summary>
        /// 客户端发送一个数据包给服务端.
        /// </summary>
        /// <param name="AParamData">参数:格式:品牌ID+GUID</param>
        /// <param name="ARequestData">数据:主键清单</param>
        /// <returns></returns>
        internal byte[] RequestPrimaryKeyList(byte[] AParamData, ref byte[] ARequestData)
        {
            return null;
        }
    }
}
