/*
 * Writes rows uploaded from IS into the local table of the same name, one row at a time, inserting
 * new records and updating existing ones. UpdateLocalData decodes the uploaded table and the
 * request table and, when the request table has rows, hands the data to UpdateSpecifityTable. That
 * method learns the key column from the table's PK property and maps it onto the local m_sync_id
 * column. It asks IsNew whether a record with that ID exists and builds a parameterized insert or
 * update to match. Processing stops at the first row whose Execute call does not return a positive
 * value.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data.OleDb;
using System.Text;
using quaveTia.Common;
using quaveTia.Common.Services;
using quaveTia.Common.Data;
using Albelia.PartPlatform.Common;

namespace Albelia.PartPlatform.Services
{
    /// <summary>
    /// 分区数据订阅（非纷享，但是支持多品牌）
    /// </summary>
    public class CPartitionDataSubscribeManager_old : CBrandDataSubscribeManager
    {
        public CPartitionDataSubscribeManager_old()
            : base()
        {
        }

        /// <summary>
        /// 更新从IS 上传而来的数据
        /// </summary>
        /// <param name="AData"></param>
        /// <param name="ARequestTableData"></param>
        public override void UpdateLocalData(byte[] AData, ref byte[] ARequestTableData)
        {
            #region 参数检查
            if (CCommonOperation.CheckMethodParameters(AData, ARequestTableData))
            {
                ExDataTable requestTable = ExDataTable.SetData(ARequestTableData);
                ExDataTable resultTable = ExDataTable.SetData(AData);
                // An empty request table means nothing is written, even if AData holds rows;
                // ARequestTableData is passed on by reference, and UpdateSpecifityTable does not
                // modify it.
                if (requestTable.Rows.Count > 0)
                {
                    using (IDataAccess dataSvc = DataSvc)
                    {
                        UpdateSpecifityTable(resultTable, ref ARequestTableData);
                    }
                }
            }
            #endregion
        }

        /// <summary>
        /// 凯利格体系下 更新更新指定表的数据
        /// </summary>
        /// <param name="ATable"></param>
        /// <returns></returns>
        public override bool UpdateSpecifityTable(ExDataTable ATable, ref byte[] ARequestTableData)
        {
            bool result = false;         
            long sync_id = 0;            
            GetErrorObj(ref m_ErrorObj);
            string strSQL = string.Empty;
            StringBuilder fieldsBuilder = new StringBuilder();
            StringBuilder valuesBuilder = new StringBuilder();
            List<IDataParameter> Params = new List<IDataParameter>();
            string pkName = string.Empty;//凯利格体系下主键只能是mid 不能是复合键
            //获取主键的名称
            if (ATable.FindProperty("PK"))
            {
                // The PK property holds the key column name as bytes; without the property pkName
                // stays empty.
                byte[] pkByteArr = ATable.GetDataPropertyValue("PK");
                pkName = StringHelper.ToString(pkByteArr);
            }
            // Table and column names are spliced into the SQL text, so a single unacceptable name
            // makes the whole call return false before any row is written.
            if (!IsSafeSqlName(ATable.TableName))
            {
                return result;
            }
            foreach (DataColumn column in ATable.Columns)
            {
                if (!IsSafeSqlName(column.ColumnName))
                {
                    return result;
                }
            }
            // result ends up as the outcome of the last statement executed; an empty table returns
            // false.
            for (int i = 0; i < ATable.Rows.Count; i++)
            {
                // Params and both builders are reused across rows, so they are cleared first;
                // otherwise the previous row's fragments and arguments would leak into this
                // statement.
                Params.Clear();
                DataRow tmpRow = ATable.Rows[i];
                sync_id = ExConvert.ToInt64(tmpRow[pkName]);
                fieldsBuilder.Remove(0, fieldsBuilder.Length);
                valuesBuilder.Remove(0, valuesBuilder.Length);
                if (ATable.Columns.Contains(GlobalNameDef.RecStateColName))
                {
                    Int32 state = ExConvert.ToInt32(tmpRow[GlobalNameDef.RecStateColName]);
                }
                // IsNew issues its own count query for each row, so every row costs two database
                // calls.
                bool isNew = IsNew(ATable.TableName, sync_id);
                for (int j = 0; j < ATable.Columns.Count; j++)
                {
                    string strColumnName = ATable.Columns[j].ColumnName;
                    // For an insert the key column is written as m_sync_id in the field list and
                    // the other columns keep their names, each value bound as a positional ? in
                    // column order; columns mid and m_name with PK mid give "insert into
                    // T(m_sync_id,m_name) values(?,?)".
                    if (isNew)
                    {
                        if (CCommonOperation.StringEquals(strColumnName, pkName))
                        {
                            fieldsBuilder.Append("m_sync_id");
                            IDataParameter param = new OleDbParameter();
                            param.DbType = CCommonOperation.GetDBParamType(ATable.Columns[j].DataType);
                            param.Value = tmpRow[pkName];
                            Params.Add(param);
                            valuesBuilder.Append("?");
                            // A separator is added only after columns other than the last, so
                            // neither list ends in a comma.
                            if (j < ATable.Columns.Count - 1)
                            {
                                fieldsBuilder.Append(",");
                                valuesBuilder.Append(",");
                            }
                        }
                        else
                        {
                            fieldsBuilder.Append(strColumnName);
                            IDataParameter param = new OleDbParameter();
                            Params.Add(param);
                            param.DbType = CCommonOperation.GetDBParamType(ATable.Columns[j].DataType);
                            param.Value = tmpRow[j];
                            valuesBuilder.Append("?");
                            if (j < ATable.Columns.Count - 1)
                            {
                                fieldsBuilder.Append(",");
                                valuesBuilder.Append(",");
                            }
                        }
                    }
                    else
                    {
                        // For an update each column becomes "name = ?", and the key column is
                        // again written as m_sync_id.
                        if (CCommonOperation.StringEquals(strColumnName, pkName))
                        {
                            fieldsBuilder.Append(string.Format("{0} = ?", "m_sync_id"));
                            IDataParameter param = new OleDbParameter();
                            Params.Add(param);
                            param.Value = tmpRow[pkName];
                            if (j < ATable.Columns.Count - 1)
                            {
                                fieldsBuilder.Append(",");
                                valuesBuilder.Append(",");
                            }
                        }
                        else
                        {
                            fieldsBuilder.Append(string.Format("{0} = ?", strColumnName));
                            IDataParameter param = new OleDbParameter();
                            Params.Add(param);
                            param.DbType = CCommonOperation.GetDBParamType(ATable.Columns[j].DataType);
                            param.Value = tmpRow[j];
                            if (j < ATable.Columns.Count - 1)
                            {
                                fieldsBuilder.Append(",");
                                valuesBuilder.Append(",");
                            }
                        }
                    }
                }
                if (isNew)
                {
                    strSQL = string.Format("insert into {0}({1}) values({2}) ", ATable.TableName, fieldsBuilder.ToString(), valuesBuilder.ToString());
                }
                else
                {
                    // The WHERE argument is appended after all SET arguments because OleDb binds ?
                    // by position. Continuing the example, this gives "update T set m_sync_id =
                    // ?,m_name = ? where m_sync_id = ?" with three arguments, the last being
                    // sync_id.
                    strSQL = string.Format("update {0} set {1} where {2} = ? ", ATable.TableName, fieldsBuilder.ToString(), "m_sync_id");
                    IDataParameter param = new OleDbParameter();
                    param.Value = sync_id;
                    Params.Add(param);
                }
                //执行更新
                long roweffects = 0;                
                // The loop breaks on the first failed row; rows already executed are kept, and
                // this method performs no rollback.
                result = (DataSvc.Execute(strSQL, out roweffects, ref m_ErrorObj, Params.ToArray()) > 0);
                if (!result)
                {
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Returns true only when the count of rows whose m_sync_id equals ASyncID is zero. If the
        /// count query fails or yields no row, it returns false, so the caller treats the row as
        /// existing and builds an update.
        /// </summary>
        private bool IsNew(string ATableName, long ASyncID)
        {
            bool result = false;
            // The table name is interpolated into the text; UpdateSpecifityTable has already
            // passed it through IsSafeSqlName.
            string strSQL = string.Format("select count(1) as m_count from {0} where m_sync_id = ?", ATableName);
            IDataParameter[] Parameters = null;
            DataSvc.CreateDBParameters(1, out Parameters);         
            Parameters[0].Value = ASyncID;
            DataTable table = null;            
            result = (DataSvc.GetDataTable(strSQL, ref table,ref m_ErrorObj,Parameters) > 0);
            if (result && table.Rows.Count > 0)
            {
                DataRow tmpRow = table.Rows[0];
                int left = ExConvert.ToInt32(tmpRow["m_count"]);
                if (left > 0)
                {
                    result = false;//为否 则需要更新原有记录
                }
                else
                {
                    result = true;//记录数为0 则为新增加数据
                }
            }
            return result;
        }
    }
}
