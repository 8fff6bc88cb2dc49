/*
 * Serves partition data publishing by overriding hooks of CBaseBrandDataPublishService. It
 * supplies the brand version table from T_Brand_Milestone, keyed on m_brand_id. It also decides
 * per table and brand whether publishing is allowed, ensures the milestone schemas travel with the
 * client's schema set, and builds a row-version range filter for incremental selects.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Data.OleDb;

using quaveTia.Common.Data;

using quaveTia.Common;
using Albelia.PartPlatform.Common;
using Albelia.PartPlatform.Common.Entity;
using Albelia.PartPlatform.Common.Interfaces;

namespace Albelia.PartPlatform.Services
{
    public class CPartitionDataPublishManager : CBaseBrandDataPublishService
        
    {
        public CPartitionDataPublishManager():base()
        {
        }

        /// <summary>
        /// Selects all of T_Brand_Milestone with an empty filter and no parameters. m_brand_id is
        /// set as primary key only when Select reports rows, so the table returned otherwise
        /// carries no key.
        /// </summary>
        protected override DataTable GetBrandVersionTable()
        {
            DataTable dataTable = null;
            string filter = "";
            IDataParameter[] parameters = null;
            string selectSQL = "*";
            if (DataSvc.Select("T_Brand_Milestone", selectSQL, filter, out dataTable, parameters) > 0)
            {
                SetPrimaryKey(dataTable, new string[] { "m_brand_id" });
            }
            return dataTable;
        }

        /// <summary>
        /// A table is publishable only when its row exists in T_Partition_PublishTable,
        /// m_is_publish is true, and IsEnablePublish accepts the brand. Rows.Find looks up by
        /// primary key, so the filter table returned by GetBrandFilterTable must have one, or Find
        /// throws.
        /// </summary>
        protected override bool CheckTableName(string ABrandID, string ATableName)
        {
            bool isCanPublish = false;
            DataTable filterTable = GetBrandFilterTable("T_Partition_PublishTable");
            if (filterTable != null && filterTable.Rows.Count > 0)
            {
                DataRow dataRow = filterTable.Rows.Find(ATableName);
                if (dataRow != null && ExConvert.ToBoolean(dataRow["m_is_publish"]))
                {
                    isCanPublish = IsEnablePublish(ABrandID, dataRow);
                }
            }
            return isCanPublish;
        }

        /// <summary>
        /// m_exception_brand is split on ";" and the brand is rejected if SameText matches any
        /// entry. For example, "B1;B2" gives false for B2 and true for B3. If the split yields no
        /// entries, or the brand is empty, the result stays false.
        /// </summary>
        protected bool IsEnablePublish(string ABrandID,DataRow ARow)
        {
            bool result = false;
            if (!string.IsNullOrEmpty(ABrandID) && ARow != null)
            {
                string exceptionBrand = ARow["m_exception_brand"].ToString();
                string[] tempArray = CCommonOperation.CustomSplit(exceptionBrand,";");
                if (tempArray.Length > 0)
                {
                    result = true;
                    
                    foreach (string tempStr in tempArray )
                    {
                        if (CCommonOperation.SameText(tempStr, ABrandID))
                        {
                            result = false;
                            break;
                        }
                    }
                }
            }
            return result;
            
        }

        protected override bool TransactClientRequestTable(string ABrandID, ref ExDataSet ASchemaDataSet, ref ExDataTable ARequestTable, ref ExDataTable AEnableTable)
        {
            // The base result is returned unchanged. This override only adds the T_Brand_Milestone
            // and T_Brand_MilestoneDetail schemas when the schema set lacks them.
            bool isOK = base.TransactClientRequestTable(ABrandID, ref ASchemaDataSet, ref ARequestTable, ref AEnableTable);
            ExDataTable dataTable = null;
            if (!ASchemaDataSet.Tables.Contains("T_Brand_Milestone"))
            {
                base.DataSvc.GetSpecifyTableSchemaInfo("T_Brand_Milestone", out dataTable);
                ASchemaDataSet.Tables.Add(dataTable);
            }
            if (!ASchemaDataSet.Tables.Contains("T_Brand_MilestoneDetail"))
            {
                base.DataSvc.GetSpecifyTableSchemaInfo("T_Brand_MilestoneDetail", out dataTable);
                ASchemaDataSet.Tables.Add(dataTable);
            }
            return isOK;
        }

        protected override string CreateSQLExpress(string ARowVerColName, DataRow ARow, out List<IDataParameter> AParamList)
        {
            // Example: for column m_time with LastRowVersion 100 and ProviderMaxRowVersion 250,
            // the result is "(m_time > ?) and (m_time <= ?) " with parameters 100 and 250 added in
            // that order. This selects row versions 101 through 250, that is, rows newer than the
            // client has, up to the provider's maximum.
            string result = string.Format("({0} > ?) and ({1} <= ?) ", ARowVerColName, ARowVerColName);
            AParamList = new List<IDataParameter>();
            IDataParameter paramItem = null;
            long lastRowVersion = ExConvert.ToInt64(ARow[TDataRequestTableField.LastRowVersion]);
            paramItem = new OleDbParameter();
            paramItem.Value = lastRowVersion;
            AParamList.Add(paramItem);

            long providerMaxRowVersion = ExConvert.ToInt64(ARow[TDataRequestTableField.ProviderMaxRowVersion]);
            paramItem = new OleDbParameter();
            paramItem.Value = providerMaxRowVersion;
            AParamList.Add(paramItem);
            
            //消除警告，没有用到.
            string name = ARow[TDataRequestTableField.Name].ToString();
            return result;
        }

        internal byte[] RequestPrimaryKeyList(byte[] AParamData, ref byte[] ARequestData)
        {
            return null;
        }
        
    }
    
}
