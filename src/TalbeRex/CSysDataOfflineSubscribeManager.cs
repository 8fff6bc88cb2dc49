/*
 * Installs offline system data: the publish-table row keyed ("SysData", "SysData") supplies a
 * schema request and a serialized dataset, and a separate XML control file decides which of its
 * tables are applied and in what order. For each control row flagged m_is_publish, the user-info
 * table is handled by creating an "admin" account if none exists, and T_Base_AppDefine is merged
 * row by row on m_app_id. Any other table present in the dataset is replaced wholesale. All writes
 * go through the data service opened in InstallData, which is disposed once DoExec returns, and
 * processing stops at the first table that fails.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;

using quaveTia.Common;
using quaveTia.Common.Data;
using Albelia.Common;

namespace TalbeRex
{
    /// <summary>
    /// 系统性数据离线订阅管理器
    /// </summary>
    public class CSysDataOfflineSubscribeManager : CDataSubscribeManager
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="ASysConfigRole">系统配置角色</param>
        public CSysDataOfflineSubscribeManager(ISysConfigRole ASysConfigRole)
            : base(ASysConfigRole)
        {
            m_SysConfigRole = ASysConfigRole;
        }

        // 获取系统数据分发控制文件名字
        private string GetPublishControlFileName()
        {
            // Example: <base directory>\PublishData\AlbeliaSysPublishList.dat.
            string DataFileDirectory = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PublishData");
            return Path.Combine(DataFileDirectory, "AlbeliaSysPublishList.dat");
        }

        /// <summary>
        /// 装入系统数据分发控制表
        /// </summary>
        /// <returns>这里返回的是表T_SysDataPublish或NULL，其中：
        /// 1、正常时，返回的表T_SysDataPublish;
        /// 2、文件不存在或不含该表时，返回NULL</returns>
        public DataTable LoadPublishTable()
        {
            DataTable Result = null;
            ExDataSet Ds = new ExDataSet();
            string FileName = GetPublishControlFileName();
            if (File.Exists(FileName))
            {
                // ReadXml loads the whole control file into the dataset; only the T_SysDataPublish
                // table is used afterwards.
                Ds.ReadXml(FileName);
                if (Ds.Tables.Contains("T_SysDataPublish"))
                {
                    Result = Ds.Tables["T_SysDataPublish"];
                    // The table is keyed by m_tablename, so each table name can appear in the
                    // control table only once.
                    SetPrimaryKey(Result, "m_tablename");
                }
            }
            return Result;
        }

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

            LoadDataFile();

            if (m_PublishTable != null)
            {
                DataRowCollection rows = m_PublishTable.Rows;
                // The lookup uses the publish table's two-column key, with both parts set to
                // "SysData".
                DataRow r = rows.Find(new object[] { "SysData", "SysData" });
                byte[] RequestData = null;
                if (r != null)
                {
                    RequestData = ExConvert.ToBytes(r[TPublishTable.RequestData]);
                    // The schema is updated from RequestData before the data service is created,
                    // and DoExec writes only after both steps.
                    UpdateSchema(ADBInfo, RequestData);
                    m_DataSvc = GetDataSvc(ADBInfo);
                    try
                    {
                        byte[] Data = ExConvert.ToBytes(r[TPublishTable.Data]);
                        // SyncDs carries the tables to install; which of them are applied is
                        // decided by the control table, not by the dataset itself.
                        ExDataSet SyncDs = ExDataSet.SetData(Data);
                        Result = DoExec(SyncDs);
                    }
                    finally
                    {
                        // The data service is disposed whether DoExec returns or throws.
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
        /// Installs from the named data file: it is loaded in place of the publish file, then
        /// installed as above.
        /// </summary>
        public override bool InstallData(CDBInfo ADBInfo, string ASourceDBName, ref SBrandInfo ABrandInfo, string ADataFilePath, out int AVersion)
        {
            LoadDataFile(ADataFilePath);
            return InstallData(ADBInfo, ASourceDBName, ABrandInfo, out AVersion);
        }

        private bool DoExec(DataSet ADs)
        {
            bool Result = false;

            if (ADs != null && ADs.Tables.Count > 0)
            {
                // The control table is reread from disk on every call. If the file is missing,
                // lacks T_SysDataPublish or has no rows, nothing is applied and the method returns
                // false.
                DataTable SysPublishTable = LoadPublishTable(); //装入系统分发控制表
                if (SysPublishTable != null && SysPublishTable.Rows.Count > 0)
                {
                    bool IsPublish;
                    string TableName;
                    DataTable dt;
                    // Control rows are processed in file order, and rows with m_is_publish false
                    // are ignored.
                    foreach (DataRow r in SysPublishTable.Rows)
                    {
                        IsPublish = ExConvert.ToBoolean(r["m_is_publish"]);
                        if (IsPublish)
                        {
                            TableName = r["m_tablename"].ToString();
                            // The user-info table is never copied from the dataset.
                            // InstallAdminUser runs instead, and its return value does not change
                            // Result.
                            if (CCommonOperation.SameText(TableName, "T_Base_UserInfo"))
                            {
                                InstallAdminUser();
                            }
                            else if (ADs.Tables.Contains(TableName))
                            {
                                dt = ADs.Tables[TableName];
                                if (CCommonOperation.SameText(TableName, "T_Base_AppDefine"))
                                {
                                    Result = _UpdateAppDefine(dt);
                                }
                                else
                                {
                                    Result = UpdateData(dt);
                                }
                                // Result holds the outcome of the last table applied. For example,
                                // with flagged tables A and C where A succeeds and C fails, the
                                // loop stops at C and returns false.
                                if (!Result)
                                    break;
                            }

                        }
                    }
                }
            }

            return Result;
        }

        #region 伴随订阅事件

        // 更新数据
        private bool UpdateData(DataTable ATable)
        {
            bool Result = false;

            string StrWhere = string.Empty;
            IDataParameter[] Params = null;
            // An empty where clause with null parameters clears every row of the table. Rows are
            // inserted only when that delete reports more than zero rows, and otherwise the method
            // returns false.
            if (this.DataSvc.Delete(ATable.TableName, StrWhere, Params) > 0)
            {
                if (ATable.Columns.Contains("m_time"))
                {
                    ATable.Columns.Remove("m_time");
                }
                IDataParameter[] InsertParams = null;
                foreach (DataRow r in ATable.Rows)
                {
                    // Rows that produce no insert parameters are skipped, and the first failed
                    // insert stops the loop with false.
                    InsertParams = this.DataSvc.GetInsertFields(ATable.TableName, r);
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

        // 更新应用模块信息
        private bool _UpdateAppDefine(DataTable ATable)
        {
            bool Result = false;

            // These four columns are dropped from the incoming table before any row is processed,
            // so the insert path never writes them. The update path writes only the five columns
            // set below.
            if (ATable.Columns.Contains("m_time"))
            {
                ATable.Columns.Remove("m_time");
            }

            // 去掉附件、组策略及证书策略字段
            if (ATable.Columns.Contains("m_attach"))
            {
                ATable.Columns.Remove("m_attach");
            }
            if (ATable.Columns.Contains("m_group_policy"))
            {
                ATable.Columns.Remove("m_group_policy");
            }
            if (ATable.Columns.Contains("m_certificate_policy"))
            {
                ATable.Columns.Remove("m_certificate_policy");
            }

            IDataParameter[] UpdateParams = null;
            IDataParameter[] InsertParams = null;
            IDataParameter p = null;
            string Key;
            string StrWhere;
            foreach (DataRow r in ATable.Rows)
            {
                Key = r["m_app_id"].ToString();
                // Each row is checked by m_app_id: an existing module is updated in place, and a
                // new one is inserted.
                if (_IsExistsAppDefine(Key))
                {
                    // The positional ? placeholder takes its value from the one-element SetParams
                    // array built below.
                    StrWhere = string.Format("{0} = ?", "m_app_id");
                    // The five update parameters include m_app_id itself, set to the same key the
                    // where clause matches.
                    this.DataSvc.CreateDBParameters(5, out UpdateParams);
                    p = UpdateParams[0];
                    p.ParameterName = "m_app_id";
                    p.DbType = DbType.String;
                    p.Value = r["m_app_id"].ToString();

                    p = UpdateParams[1];
                    p.ParameterName = "m_hasmodule";
                    p.DbType = DbType.Boolean;
                    p.Value = r["m_hasmodule"];

                    p = UpdateParams[2];
                    p.ParameterName = "m_name_cn";
                    p.DbType = DbType.String;
                    p.Value = r["m_name_cn"];

                    p = UpdateParams[3];
                    p.ParameterName = "m_name_en";
                    p.DbType = DbType.String;
                    p.Value = r["m_name_en"];

                    p = UpdateParams[4];
                    p.ParameterName = "m_summarize";
                    p.DbType = DbType.String;
                    p.Value = r["m_summarize"];

                    IDataParameter[] SetParams = null;
                    // This array holds the key value for the single ? in StrWhere.
                    this.DataSvc.CreateDBParameters(1, out SetParams);
                    SetParams[0].Value = Key;

                    // An update that affects zero rows makes Result false and stops the loop, so
                    // later rows are not processed.
                    Result = this.DataSvc.Update("T_Base_AppDefine", StrWhere, UpdateParams, SetParams) > 0;
                    if (!Result)
                        break;
                }
                else
                {
                    // The insert uses the incoming table's name; DoExec passes this method only
                    // the T_Base_AppDefine table, which matches the table name used by the update.
                    InsertParams = this.DataSvc.GetInsertFields(ATable.TableName, r);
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

        // 判断应用模块是否已经存在
        private bool _IsExistsAppDefine(string AppDefineID)
        {
            bool Result = false;
            IDataParameter[] Params = null;
            // The count query returns one row with m_count; a value above 0 means the module
            // already exists.
            string StrWhere = string.Format("{0} = ?", "m_app_id");
            this.DataSvc.CreateDBParameters(1, out Params);
            Params[0].Value = AppDefineID;

            string FieldValue = "count(1) as m_count";
            DataTable dt = null;
            // False is returned when Select reports no rows, when no table comes back, or when the
            // count is 0.
            if (this.DataSvc.Select("T_Base_AppDefine", FieldValue, StrWhere, out dt, Params) > 0)
            {
                if (dt != null && dt.Rows.Count > 0)
                {
                    Result = ExConvert.ToInt32(dt.Rows[0]["m_count"]) > 0;
                }
            }

            return Result;
        }

        // 插入系统管理员
        private bool InstallAdminUser()
        {
            bool Result = false;

            // Existence is checked only by login name "admin". When that user exists, nothing is
            // written and true is returned, so repeated installs do not add duplicates.
            if (IsExistsAdminUser())
            {
                Result = true;
            }
            else
            {
                IDataParameter[] Params = null;
                IDataParameter p = null;
                // Eight parameters are created, one for each user-info column set below.
                this.DataSvc.CreateDBParameters(8, out Params);
                p = Params[0];
                p.ParameterName = TUserInfoTable.AccountCode;
                p.DbType = DbType.String;
                p.Value = "admin";

                p = Params[1];
                p.ParameterName = TUserInfoTable.LoginName;
                p.DbType = DbType.String;
                p.Value = "admin";

                p = Params[2];
                p.ParameterName = TUserInfoTable.OrganCode;
                p.DbType = DbType.String;
                p.Value = "0000";

                p = Params[3];
                p.ParameterName = TUserInfoTable.UserID;
                p.DbType = DbType.String;
                // A new GUID is generated on each insert, so the user ID differs between databases
                // even though the login name is fixed.
                p.Value = Guid.NewGuid().ToString();

                p = Params[4];
                p.ParameterName = TUserInfoTable.UserFullname;
                p.DbType = DbType.String;
                p.Value = "系统超级用户";

                p = Params[5];
                p.ParameterName = TUserInfoTable.EmployeeCode;
                p.DbType = DbType.String;
                p.Value = "admin";

                p = Params[6];
                p.ParameterName = TUserInfoTable.UserPassword;
                p.DbType = DbType.String;
                p.Value = "4554CE6102A31FD4";

                p = Params[7];
                p.ParameterName = TUserInfoTable.AreaID;
                p.DbType = DbType.Int32;
                p.Value = 5;

                // Returns true only when the insert affects at least one row.
                Result = this.DataSvc.Insert(TUserInfoTable.TableName, Params) > 0;
            }

            return Result;
        }

        // 判断系统管理员是否已经存在
        private bool IsExistsAdminUser()
        {
            bool Result = false;
            // The where clause matches LoginName alone, using the same "admin" value that
            // InstallAdminUser inserts.
            string StrWhere = string.Format("{0} = ?", TUserInfoTable.LoginName);
            IDataParameter[] Params = null;
            this.DataSvc.CreateDBParameters(1, out Params);
            Params[0].Value = "admin";

            string FieldValue = "count(1) as m_count";
            DataTable dt = null;
            if (this.DataSvc.Select(TUserInfoTable.TableName, FieldValue, StrWhere, out dt, Params) > 0)
            {
                if (dt != null && dt.Rows.Count > 0)
                {
                    Result = ExConvert.ToInt32(dt.Rows[0]["m_count"]) > 0;
                }
            }

            return Result;
        }
        #endregion
    }
}
