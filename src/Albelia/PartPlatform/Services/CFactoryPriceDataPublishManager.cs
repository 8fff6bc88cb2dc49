/*
 * Publishes brand price data by overriding steps of CBaseBrandDataPublishService, with all
 * database work going through the inherited DataSvc. Per-brand versions live in T_Brand_Milestone:
 * GetBrandVersionTable reads it keyed by m_brand_id, and CheckBrandVersion matches client brand
 * rows against it, inserting a first price publish version or raising the stored one through the
 * two private writers. CheckTableName chooses copied tables from the price publish filter table,
 * and CreateSQLExpress limits rows to versions newer than the client's last one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Albelia.PartPlatform.Common;
using quaveTia.Common.Data;
using quaveTia.Common;
using System.Data;
using Albelia.BizPlatform.Common;

namespace Albelia.PartPlatform.Services
{
    /// <summary>
    /// 品牌价格数据发布管理器
    /// </summary>
    public class CFactoryPriceDataPublishManager : CBaseBrandDataPublishService
    {
        /// <summary>
        /// 默认构造函数
        /// </summary>
        public CFactoryPriceDataPublishManager()
            : base()
        {
            // m_IsOutputLog is inherited; it is switched on from construction, and
            // TransactClientRequestTable sets it again before logging.
            m_IsOutputLog = true;
        }

        /// <summary>
        /// 获取品牌版本表
        /// </summary>
        /// <returns></returns>
        protected override System.Data.DataTable GetBrandVersionTable()
        {
            DataTable _Result = null;
            string _WhereClause = "";
            IDataParameter[] _DBParams = null;
            string _FixedFieldList = "*";
            if (DataSvc.Select("T_Brand_Milestone", _FixedFieldList, _WhereClause, out _Result, _DBParams) > 0)
            {
                // The key is set only when Select reports rows, so Rows.Find by brand ID works;
                // otherwise the table is returned as Select left it, without a key.
                SetPrimaryKey(_Result, new string[] { "m_brand_id" });
            }
            return _Result;
        }

        protected override bool CheckTableName(string ABrandID, string ATableName)
        {
            bool _Result = false;
            DataTable _BrandFilterTable = GetBrandFilterTable(BrandPricePublishTableFieldDefine.TableName);

            // A null or empty filter table, or a table name with no row in it, yields false, so
            // that table is not copied.
            if (_BrandFilterTable != null && _BrandFilterTable.Rows.Count > 0)
            {
                // DataRowCollection.Find needs a primary key already set on the filter table and
                // throws without one; ATableName is the key value.
                DataRow _BrandFilterTableRow = _BrandFilterTable.Rows.Find(ATableName);

                if (_BrandFilterTableRow != null)
                {
                    _Result = ExConvert.ToBoolean(_BrandFilterTableRow[BrandPricePublishTableFieldDefine.IsCopy]);
                }
            }

            return _Result;
        }

        protected override string CreateSQLExpress(string ARowVerColName, DataRow ARow, out List<IDataParameter> AParamList)
        {
            // Example: ARowVerColName "m_rowver" and LastRowVersion 120 give "(m_rowver > ?) "
            // with one parameter holding 120; the ? is positional, so the list order must match
            // the placeholders.
            string _Result = string.Format("({0} > ?) ", ARowVerColName);
            AParamList = new List<IDataParameter>();
            IDataParameter _Param = null;
            long _ParamVal = ExConvert.ToInt64(ARow[TDataRequestTableField.LastRowVersion]);
            _Param = new System.Data.OleDb.OleDbParameter();
            _Param.Value = _ParamVal;
            AParamList.Add(_Param);
            return _Result;
        }

        protected override bool TransactClientRequestTable(string ABrandID, ref ExDataSet ASchemaDataSet, ref ExDataTable ARequestTable, ref ExDataTable AEnableTable)
        {
            bool _Result = base.TransactClientRequestTable(ABrandID, ref ASchemaDataSet, ref ARequestTable, ref AEnableTable);
            m_IsOutputLog = true;
            WriteErrorLog("TransactClientRequestTable Result :" + _Result);
            //先初始化客户端的品牌版本表 和 里程碑
            ExDataTable _BrandVersionTable = null;
            // The Contains check keeps the milestone schema from being added twice, since
            // DataSet.Tables.Add rejects a duplicate table name.
            if (!ASchemaDataSet.Tables.Contains("T_Brand_Milestone"))
            {
                DataSvc.GetSpecifyTableSchemaInfo("T_Brand_Milestone", out _BrandVersionTable);
                ASchemaDataSet.Tables.Add(_BrandVersionTable);
            }
            return _Result;
        }

        protected override void CheckBrandVersion(DataTable AServerBrandVersion, ref ExDataTable AClientBrandVersion)
        {
            WriteErrorLog("CheckBrandVersion:price 1");
            // With no server table, the client table is emptied or created empty and no versions
            // are written.
            if (AServerBrandVersion == null)
            {
                if (AClientBrandVersion != null)
                { AClientBrandVersion.Clear(); }
                else
                { AClientBrandVersion = CreateBrandVersionTable(); }
                return;
            }
            if (AClientBrandVersion == null)
            { AClientBrandVersion = CreateBrandVersionTable(); }
            // Keys on m_brand_id let Rows.Find look up each client brand in the server table.
            SetPrimaryKey(AServerBrandVersion, new string[] { "m_brand_id" });
            SetPrimaryKey(AClientBrandVersion, new string[] { "m_brand_id" });
            string _BrandID = null;
            long _Version = 1;
            DataRow _RemoteRow = null;

            // Only brands in the client table are handled; server-only rows are untouched. Only
            // field values change inside the loop, so the enumeration stays valid.
            foreach (DataRow _Row in AClientBrandVersion.Rows)
            {
                _BrandID = _Row["m_brand_id"].ToString();
                // Reset per row so a brand missing on the server starts at version 1.
                _Version = 1;
                _RemoteRow = AServerBrandVersion.Rows.Find(_BrandID);


                if (_RemoteRow == null)
                {
                    InsertPricePublishVersion(_BrandID, _Version);
                    _Row["m_publish_version"] = 1;
                }
                else
                {
                    // Example: a server m_price_publish_version of 7 becomes 8, written to
                    // T_Brand_Milestone and to the client row.
                    _Version = ExConvert.ToInt64(_RemoteRow["m_price_publish_version"]);
                    _Version += 1;
                    UpAddPricePublishVersion(_BrandID, _Version);
                    _Row["m_publish_version"] = _RemoteRow["m_publish_version"];
                }
                _Row["m_price_publish_version"] = _Version;
            }

            // AcceptChanges marks the edited client rows as unchanged, so the new versions are not
            // pending edits.
            AClientBrandVersion.AcceptChanges();
        }

        /// <summary>
        /// 判断指定品牌是否存在发布数据关系
        /// </summary>
        /// <param name="ABrandID"></param>
        /// <returns></returns>
        private bool IsExistsPricePublishVersion(string ABrandID, long APricePublishVersion)
        {
            bool _Result = false;
            string _WhereClause = string.Format("{0} = ?", "m_brand_id");
            IDataParameter[] _WhereParamList = null;
            DataSvc.CreateDBParameters(1, out _WhereParamList);
            _WhereParamList[0].Value = ABrandID;
            string _FixedColumns = "count(1) as m_count";
            DataTable _OutResult = null;
            if (DataSvc.Select("T_Brand_Milestone", _FixedColumns, _WhereClause, out _OutResult, _WhereParamList) > 0)            //执行成功
            {
                if (_OutResult != null && _OutResult.Rows.Count > 0)
                {
                    _Result = ExConvert.ToInt32(_OutResult.Rows[0]["m_count"]) > 0;
                }
            }
            return _Result;
        }

        private bool UpAddPricePublishVersion(string ABrandID, long APricePublishVersion)
        {
            bool _Result = false;
            string _WhereClause = string.Format("{0} = ?", "m_brand_id");
            IDataParameter[] _UpdateParamList = null;
            IDataParameter _oleParam = null;
            DataSvc.CreateDBParameters(1, out _UpdateParamList);
            _oleParam = _UpdateParamList[0];
            // The parameter name carries the column to set, and the second list binds the brand ID
            // to the ? in the where clause; true only when Update reports a positive count.
            _oleParam.ParameterName = "m_price_publish_version";
            _oleParam.DbType = DbType.Int64;
            _oleParam.Value = APricePublishVersion;
            IDataParameter[] _WhereParamList = null;
            DataSvc.CreateDBParameters(1, out _WhereParamList);
            _WhereParamList[0].Value = ABrandID;
            _Result = DataSvc.Update("T_Brand_Milestone", _WhereClause, _UpdateParamList, _WhereParamList) > 0;
            return _Result;
        }

        /// <summary>
        /// 初始化该品牌的发布版本
        /// </summary>
        /// <returns></returns>
        private bool InsertPricePublishVersion(string ABrandID, long APricePublishVersion)
        {
            bool _Result = false;
            string _WhereClause = string.Format("{0} = ?", "m_brand_id");
            IDataParameter[] _UpdateParamList = null;
            IDataParameter _oleParam = null;
            // Both parameters are named after their columns, brand ID as string and version as
            // Int64; true only when Insert reports a positive count.
            DataSvc.CreateDBParameters(2, out _UpdateParamList);
            _oleParam = _UpdateParamList[0];
            _oleParam.ParameterName = "m_brand_id";
            _oleParam.DbType = DbType.String;
            _oleParam.Value = ABrandID;
            _oleParam = _UpdateParamList[1];
            _oleParam.ParameterName = "m_price_publish_version";
            _oleParam.DbType = DbType.Int64;
            _oleParam.Value = APricePublishVersion;
            _Result = DataSvc.Insert("T_Brand_Milestone", _UpdateParamList) > 0;
            return _Result;
        }

        internal byte[] RequestPrimaryKeyList(byte[] AParamData, ref byte[] ARequestData)
        {
            return null;
        }
    }
}
