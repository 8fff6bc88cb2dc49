/*
 * Installs offline business data from the base class's publish table into a target database. The
 * row keyed ("BizData", "BizData") supplies a schema request and a serialized dataset. The schema
 * is updated, a data service is opened, and each table in the dataset replaces the matching
 * database table; processing stops at the first table that fails. The publish table and data
 * service are base-class state, and InstallData sets them up in that order before DoExec and
 * UpdateData use the service.
 */
using System;
using System.Collections.Generic;
using System.Data;

using quaveTia.Common;
using quaveTia.Common.Data;

namespace TalbeRex
{
    /// <summary>
    /// 业务类数据离线订阅管理器
    /// </summary>
    public class CBizDataOfflineSubscribeManager : CDataSubscribeManager, IOfflineDataInstall
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="ASysConfigRole">系统配置角色</param>
        public CBizDataOfflineSubscribeManager(ISysConfigRole ASysConfigRole)
            : base(ASysConfigRole)
        {
            m_SysConfigRole = ASysConfigRole;
        }

        #region IOfflineDataInstall 成员


        /// <summary>
        /// 安装数据
        /// </summary>
        /// <param name="ABrandInfo">品牌信息</param>
        /// <param name="AVersion">用于标识系统的版本</param>
        /// <returns>如果成功安装，则返回为true</returns>
        public override bool InstallData(CDBInfo ADBInfo, string ASourceDBName, SBrandInfo ABrandInfo, out int AVersion)
        {
            bool Result = false;
            AVersion = 0;

            // LoadDataFile fills m_PublishTable; if it stays null, or no BizData row is found, the
            // method returns false with AVersion left at 0.
            LoadDataFile();

            if (m_PublishTable != null)
            {
                DataRowCollection rows = m_PublishTable.Rows;
                // Find uses the publish table's two-column primary key, so both key values must be
                // supplied; here both are "BizData".
                DataRow r = rows.Find(new object[] { "BizData", "BizData" });
                byte[] RequestData = null;
                if (r != null)
                {
                    RequestData = ExConvert.ToBytes(r[TPublishTable.RequestData]);
                    // The schema request is applied before the data service is created and before
                    // any table is written.
                    UpdateSchema(ADBInfo, RequestData);
                    m_DataSvc = GetDataSvc(ADBInfo);
                    try
                    {
                        byte[] Data = ExConvert.ToBytes(r[TPublishTable.Data]);
                        // The Data column holds the serialized dataset whose tables are copied one
                        // by one by DoExec.
                        ExDataSet SyncDs = ExDataSet.SetData(Data);
                        Result = DoExec(SyncDs);
                    }
                    finally
                    {
                        // The finally block disposes the service assigned above through the
                        // DataSvc property, even when DoExec throws.
                        if (this.DataSvc != null)
                        {
                            this.DataSvc.Dispose();
                        }
                    }
                }

            }
            return Result;
        }

        /// <summary>
        /// Tables are applied in dataset order, and the loop breaks on the first false. A null or
        /// empty dataset returns false, and otherwise the result is that of the last table applied.
        /// </summary>
        private bool DoExec(DataSet ADs)
        {
            bool Result = false;

            if (ADs != null && ADs.Tables.Count > 0)
            {
                foreach (DataTable dt in ADs.Tables)
                {
                    Result = UpdateData(dt);
                    if (!Result)
                        break;
                }
            }
            return Result;
        }

        /// <summary>
        /// Installs from the named data file: it is loaded in place of the publish file, then
        /// installed as above.
        /// </summary>
        public override bool InstallData(CDBInfo ADBInfo, string ASourceDBName, ref SBrandInfo ABrandInfo, string ADataFilePath, out int AVersion)
        {
            LoadDataFile(ADataFilePath);
            return InstallData(ADBInfo, ASourceDBName, ABrandInfo, out AVersion);
        }
        #endregion

        // 更新业务类数据
        private bool UpdateData(DataTable ATable)
        {
            bool Result = false;

            string StrWhere = string.Empty;
            IDataParameter[] Params = null;
            // An empty where clause with null parameters targets every row of the table. Rows are
            // inserted only when this delete reports more than zero rows, so otherwise the method
            // returns false.
            if (this.DataSvc.Delete(ATable.TableName, StrWhere, Params) > 0)
            {
                if (ATable.Columns.Contains("m_time"))
                {
                    // m_time is dropped from the incoming table before its rows are turned into
                    // insert parameters, so that column is not written.
                    ATable.Columns.Remove("m_time");
                }
                IDataParameter[] InsertParams = null;
                foreach (DataRow r in ATable.Rows)
                {
                    InsertParams = this.DataSvc.GetInsertFields(ATable.TableName, r);
                    // A row that yields no insert parameters is skipped and leaves Result
                    // unchanged. For example, with three rows where the second insert affects 0
                    // rows, the loop stops there and returns false.
                    if (InsertParams != null && InsertParams.Length > 0)
                    {
                        Result = this.DataSvc.Insert(ATable.TableName, InsertParams) > 0;
                        if (!Result)
                            break;
                    }
                }
            }

            return Result;
        }
    }
}
