/*
 * Serves brand data to clients in two steps over serialized ExDataTable payloads. GetUpdateAmount
 * counts, for each requested table, the brand's rows whose version column exceeds the client's
 * last row version, and drops tables with none. CollectData returns the contents of each requested
 * table together with its schema. Table and field names come from the request and are put into SQL
 * text, so each is first checked by IsSafeIdentifier and any name that fails is skipped. Both
 * steps share m_ErrorObj, which is cleared before each query.
 */
using System;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Data;
using quaveTia.Common;
using quaveTia.Common.Data;
using quaveTia.Common.Services;
using Albelia.PartPlatform.Common;

namespace Albelia.PartPlatform.Services
{
    /// <summary>
    /// Description: 品牌数据发布服务。
    /// Create Date: 2013-8-15
    /// </summary>
    public class CYCMBrandDataPublishManager : CDataPublishManager
    {
        public CYCMBrandDataPublishManager()
            : base()
        {
        }

        #region 服务接口实现
        /// <summary>
        /// Returns false only when CheckMethodParameters rejects AData; otherwise AData is replaced
        /// with the table minus rows whose count is zero, and each kept row carries its count in
        /// the Amount column.
        /// </summary>
        public bool GetUpdateAmount(string ABrandID, ref byte[] AData)
        {
            bool lRetValue = false;

            object[] lParams = new object[] { AData };
            if (CCommonOperation.CheckMethodParameters(lParams))
            {
                ExDataTable lTable = new ExDataTable();
                lTable.Vdata = AData;
                long lAmount = 0;
                foreach (DataRow ldr in lTable.Rows)
                {
                    lAmount = GetAmount(ABrandID, ldr);
                    if (lAmount == 0)
                        ldr.Delete();
                }
                // AcceptChanges drops the rows marked deleted, so they are absent from the
                // reserialized Vdata.
                lTable.AcceptChanges();
                AData = lTable.Vdata;
                lRetValue = true;
            }
            return lRetValue;
        }

        private long GetAmount(string ABrandID, DataRow ARow)
        {
            long lRetValue = 0;

            string lTableName = ARow[TDataRequestTableField.Name].ToString();
            // A name that fails the identifier pattern yields 0, which makes GetUpdateAmount drop
            // the row.
            if (!IsSafeIdentifier(lTableName))
                return lRetValue;
            long llastrowVer = quaveTia.Common.ExConvert.ToInt64(ARow[TDataRequestTableField.LastRowVersion]);

            ExDataTable ldtSchemaInfo = null;
            DataSvc.GetSpecifyTableSchemaInfo(lTableName, out ldtSchemaInfo);
            string lRowVerColName = string.Empty;
            // Tables with a row-version column are compared on m_row_version, and the others on
            // m_time, against the same LastRowVersion value.
            if (base.IsExistsRowversion(ldtSchemaInfo))
            {
                lRowVerColName = "m_row_version";
            }
            else
            {
                lRowVerColName = "m_time";
            }

            string lSql = string.Empty;
            IDataParameter[] lParams = null;
            lSql = string.Format("select count(1) as m_count from {0} where (m_brand_id = ?) and ({1} > ?) ", lTableName, lRowVerColName);
            DataSvc.CreateDBParameters(2, out lParams);
            lParams[0].Value = ABrandID;
            lParams[1].Value = llastrowVer;

            m_ErrorManager.ClearAllError(ref m_ErrorObj);
            DataTable ldtResult = null;
            long lirec = DataSvc.GetDataTable(lSql, ref ldtResult, ref m_ErrorObj, lParams);
            // When GetDataTable returns zero or less, Amount is left as it was and 0 is returned.
            if (lirec > 0)
            {
                if (ldtResult != null && ldtResult.Rows.Count > 0)
                {
                    lRetValue = ExConvert.ToInt64(ldtResult.Rows[0]["m_count"]);
                    ARow[TDataRequestTableField.Amount] = lRetValue;
                }
                else
                {
                    ARow[TDataRequestTableField.Amount] = 0;
                }
                // AcceptChanges on the row keeps the Amount write from showing as a pending
                // change.
                ARow.AcceptChanges();
            }

            return lRetValue;
        }

        public byte[] CollectData(string ABrandID, ref byte[] ARequestData)
        {
            return GetSourceData(ABrandID, ref ARequestData);
        }

        /// <summary>
        /// Removes every request row whose table yields no rows. When at least one table has data,
        /// it returns the serialized data set and rewrites ARequestData to the remaining rows.
        /// Otherwise it returns null and leaves ARequestData as passed in.
        /// </summary>
        protected byte[] GetSourceData(string ABrandID, ref byte[] ARequestData)
        {
            byte[] lRetValue = null;
            ExDataSet ldset = new ExDataSet();

            object[] lParams = new object[] { ARequestData };
            if (CCommonOperation.CheckMethodParameters(lParams))
            {
                ExDataTable ldtrequest = ExDataTable.SetData(ARequestData);
                ExDataTable ldtsrc = null;
                foreach (DataRow ldr in ldtrequest.Rows)
                {
                    ldtsrc = GetSpecifityTableData(ABrandID, ldr);
                    if (ldtsrc == null || ldtsrc.Rows.Count == 0)
                    {
                        ldr.Delete();
                    }
                    else
                    {
                        ldset.Tables.Add(ldtsrc);
                    }
                }
                ldtrequest.AcceptChanges();

                if (ldset.Tables.Count > 0)
                {
                    lRetValue = ldset.Vdata;
                    ARequestData = ldtrequest.Vdata;
                }
            }

            return lRetValue;
        }

        /// <summary>
        /// With an empty FieldName the whole table is read; otherwise only rows whose FieldName
        /// column equals ABrandID. The result is named after the table and given its primary key
        /// fields and a SchemaInfo property holding the serialized schema. A non-positive
        /// GetDataTable result is raised as an exception through m_ErrorManager.
        /// </summary>
        private ExDataTable GetSpecifityTableData(string ABrandID, DataRow ARow)
        {
            ExDataTable lRetValue = null;
            IDataParameter[] lParams = null;

            m_ErrorManager.ClearAllError(ref m_ErrorObj);

            string lSql = string.Empty;
            string lfieldname = null;
            string ltablename = null;
            ltablename = ARow[TDataRequestTableField.Name].ToString();
            lfieldname = ARow["FieldName"].ToString();
            // Both names go into the SQL text, so either one failing IsSafeIdentifier returns
            // null; an empty field name is allowed and means no filter.
            if (!IsSafeIdentifier(ltablename) || (!string.IsNullOrEmpty(lfieldname) && !IsSafeIdentifier(lfieldname)))
                return lRetValue;

            ExDataTable ldtSchemaInfo = null;
            this.DataSvc.GetSpecifyTableSchemaInfo(ltablename, out ldtSchemaInfo);
            if (ldtSchemaInfo != null && ldtSchemaInfo.Rows.Count > 0)
            {
                string lstrFieldList = GetFieldNameList(ldtSchemaInfo);
                if (string.IsNullOrEmpty(lfieldname))
                {
                    lSql = string.Format("select {0} from {1} ", lstrFieldList, ltablename);
                }
                else
                {
                    lSql = string.Format("select {0} from {1} where ({2} = ?)  ", lstrFieldList, ltablename, lfieldname);

                    DataSvc.CreateDBParameters(1, out lParams);
                    lParams[0].Value = ABrandID;
                }
                long lirec = DataSvc.GetDataTable(lSql, ref lRetValue, ref m_ErrorObj, lParams);
                if (lirec > 0)
                {
                    lRetValue.TableName = ltablename;
                    base.SetPKFieldName(ltablename, lRetValue);
                    lRetValue.AddProperty("SchemaInfo", ldtSchemaInfo.Vdata);
                }
                else
                {
                    m_ErrorManager.RaiseException(m_ErrorManager.GetErrorInfo(m_ErrorObj));
                }
            }

            return lRetValue;
        }

        /// <summary>
        /// Joins schema field names with commas, leaving out m_sync_id, m_time and m_row_version. A
        /// comma follows each kept name unless it comes from the last schema row, so an excluded
        /// last row leaves a trailing comma that is then trimmed: fields a, b, m_time give "a,b,"
        /// and then "a,b". If every field is excluded the result is empty.
        /// </summary>
        protected string GetFieldNameList(DataTable ATable)
        {
            string lRetValue = string.Empty;
            StringBuilder sbr = new StringBuilder();
            for (int i = 0; i < ATable.Rows.Count; i++)
            {
                DataRow ldr = ATable.Rows[i];
                string lfieldname = ldr[SchemaTableFieldDefine.FieldName].ToString();
                if (!CCommonOperation.StringEquals(lfieldname, "m_sync_id") &&
                    !CCommonOperation.StringEquals(lfieldname, "m_time") &&
                    !CCommonOperation.StringEquals(lfieldname, "m_row_version")
                    )
                {
                    sbr.Append(lfieldname);
                    if (i < ATable.Rows.Count - 1)
                    {
                        sbr.Append(",");
                    }
                }
            }

            if (sbr.ToString().EndsWith(","))
            {
                lRetValue = sbr.ToString().Substring(0, sbr.Length - 1);
            }
            else
            {
                lRetValue = sbr.ToString();
            }

            return lRetValue;
        }
        #endregion

        private static bool IsSafeIdentifier(string AName)
        {
            // Accepts a letter or underscore followed by letters, digits or underscores: T_Part1
            // passes, while 1abc, dbo.T and an empty or null name fail.
            return !string.IsNullOrEmpty(AName) && Regex.IsMatch(AName, @"^[A-Za-z_][A-Za-z0-9_]*$");
        }
    }
}
