/*
 * Offline publishing for five kinds of data: brand configuration, brand prices, YCM brand data,
 * business data and system data, with one CDataPublishManager subclass for each, all overriding
 * OL_PublishData. Most variants follow one path: get a service for the database, build a request
 * payload as bytes, fetch the published data bytes, then find or add a row in m_PublishTable keyed
 * by DB name and brand ID, raise its version by one, fill its columns and write the whole table
 * out. The YCM variant instead adds a single new row to a copy of the publish table that has an
 * extra Installed column, so its version is 1 whenever it succeeds. The business and system
 * variants first read a table list from their own XML control file under PublishData in the
 * application base directory, and build the schema and data from that list. Every OL_PublishData
 * returns false, with AVersion left at 0, whenever the service or the data is missing.
 */
using System;
using System.Data;
using System.IO;
using quaveTia.Common;
using quaveTia.Common.Data;
using Albelia.PartPlatform.Common.Interfaces;
using Albelia.PartPlatform.Services;

namespace TalbeRex
{
    /// <summary>
    /// 离线厂牌数据发布管理
    /// </summary>
    public class CBrandDataOfflinePublishManager : CDataPublishManager
    {
        /// <summary>
        /// Only stores the role in the inherited m_SysConfigRole; the publish list is not loaded
        /// until OL_PublishData runs.
        /// </summary>
        public CBrandDataOfflinePublishManager(ISysConfigRole ASysConfigRole)
        {
            m_SysConfigRole = ASysConfigRole;
        }

        /// <summary>
        /// 获取厂牌发布数据结构
        /// </summary>
        /// <returns></returns>
        private ExDataTable GetBrandVersionTableSchema()
        {
            // The table holds one string column for the brand and one for the version, and is
            // named T_Brand_Milestone; OL_PublishData adds one row and wraps it in a dataset as
            // the request.
            ExDataTable vTable = new ExDataTable();
            vTable.Columns.Add("m_brand_id", typeof(string));             //厂牌标识
            vTable.Columns.Add("m_publish_version", typeof(string));    //发布版本

            vTable.TableName = "T_Brand_Milestone";
            return vTable;
        }

        /// <summary>
        /// 执行离线数据发布
        /// </summary>
        /// <param name="ADBInfo">数据库连接信息</param>
        /// <param name="ABrandInfo">厂牌信息</param>
        /// <param name="AVersion">输出参数：版本号</param>
        /// <returns></returns>
        public override bool OL_PublishData(CDBInfo ADBInfo, SBrandInfo ABrandInfo, out int AVersion)
        {
            // Returns true only when the service produced data and the row was written; every
            // false path leaves AVersion at 0.
            bool vResult = false;
            AVersion = 0;
            // A null service skips everything, so nothing is loaded or written and false is
            // returned.
            IPartitionPublishService vPubSvc = GetPartitionPublishSvc(ADBInfo, EDataPublishMode.OffLine);
            if (vPubSvc != null)
            {
                // Runs before the request is built; the later Find on m_PublishTable in this
                // method does not reload the list, unlike the price manager, which calls
                // ReLoadDataFile.
                LoadDataFile();

                byte[] vData = null;
                // Passed by ref to both service calls below, so whatever the first call leaves in
                // it is what the second call receives.
                byte[] vSysData = this.GetSysData(typeof(IPartitionPublishService));
                byte[] vRequestData = null;
                ExDataSet vParamSet = new ExDataSet();
                ExDataTable vDataTable = GetBrandVersionTableSchema();                      //厂牌版本表结构

                // Because the version column is typed string, the integer 0 assigned below is
                // stored as the text "0".
                DataRow newVersionRow = vDataTable.NewRow();
                newVersionRow["m_brand_id"] = ABrandInfo.BrandID;               //厂牌标识
                newVersionRow["m_publish_version"] = 0;                            //厂牌发布版本
                vDataTable.Rows.Add(newVersionRow);
                vDataTable.AcceptChanges();

                vParamSet.Tables.Add(vDataTable);

                // This serialized single-row set is the request only for the first service call;
                // the service may replace it through ref.
                vRequestData = vParamSet.Vdata;

                // The literal brand ID "all" selects the bulk path: one amount query, then one
                // RequestData call for everything.
                if (CCommonOperation.StringEquals(ABrandInfo.BrandID, "all"))
                {
                    if (vPubSvc.GetUpdateAmount(ref vRequestData, ref vSysData))
                    {
                        vData = vPubSvc.RequestData(ref vRequestData, ref vSysData);
                    }
                }
                else
                {
                    // For one brand, the amount query rewrites vRequestData into a dataset whose
                    // table is named by the brand ID, holding rows with Amount and TotalAmount
                    // fields that the loop reads.
                    if (vPubSvc.GetUpdateAmount(ABrandInfo.BrandID, ref vRequestData, ref vSysData))
                    {
                        ExDataSet vUpdateDataSet = new ExDataSet();
                        ExDataSet vAmountDataSet = ExDataSet.SetData(vRequestData);
                        // The returned set must contain a table named exactly by the brand ID; if
                        // it does not, the cast yields null and the loop below throws.
                        ExDataTable vAmountTable = (ExDataTable)vAmountDataSet.Tables[ABrandInfo.BrandID];
                        // Each amount row becomes its own request, so three rows mean three
                        // RequestData calls and three result tables collected in vUpdateDataSet.
                        foreach (DataRow vAmountRow in vAmountTable.Rows)
                        {
                            vAmountRow[TDataRequestTableField.Amount] = vAmountRow[TDataRequestTableField.TotalAmount];//将更新总记录数置成更新记录数相同
                            vAmountTable.AcceptChanges();

                            ExDataTable vTempData = new ExDataTable();
                            // The request for this call is built from the current row alone, using
                            // the amount table's columns, and replaces vRequestData.
                            vTempData.CustomImportRow(vAmountTable.Columns, vAmountRow);
                            vRequestData = vTempData.Vdata;
                            byte[] vTempResult = vPubSvc.RequestData(ABrandInfo.BrandID, ref vRequestData, ref vSysData);
                            ExDataTable vResultTable = ExDataTable.SetData(vTempResult);
                            vUpdateDataSet.Tables.Add(vResultTable);
                        }
                        // vData holds all per-row results as one set, and vRequestData is reset to
                        // the amount set with its copied amounts, which is what gets stored.
                        vData = vUpdateDataSet.Vdata;
                        vRequestData = vAmountDataSet.Vdata;
                    }
                }

                // vData stays null if the amount query failed or the service returned nothing;
                // then the publish list is untouched and false is returned.
                if (vData != null)
                {
                    // The row is found by the pair DB name "BrandConfigData" and brand ID, so
                    // publishing the same brand again updates that row instead of adding a second
                    // one.
                    DataRow vDataRow = m_PublishTable.Rows.Find(new object[] { "BrandConfigData", ABrandInfo.BrandID });
                    if (vDataRow == null)
                    {
                        vDataRow = m_PublishTable.NewRow();
                        vDataRow[TPublishTable.BrandID] = ABrandInfo.BrandID;
                        vDataRow[TPublishTable.DBName] = "BrandConfigData";
                        m_PublishTable.Rows.Add(vDataRow);
                    }
                    else
                    {
                        AVersion = ExConvert.ToInt32(vDataRow[TPublishTable.Version]);
                    }

                    // Example: a stored version of 3 becomes 4; a new row starts from 0 and gets
                    // 1.
                    AVersion = AVersion + 1;

                    // SN gets a fresh value from GetNewID on every publish, even when an existing
                    // row is reused.
                    vDataRow[TPublishTable.SN] = m_PublishTable.GetNewID(TPublishTable.SN);
                    vDataRow[TPublishTable.DBDisplayName] = GetLocalString("厂牌配置数据");
                    vDataRow[TPublishTable.BrandID] = ABrandInfo.BrandID;
                    vDataRow[TPublishTable.BrandName] = ABrandInfo.BrandName;
                    vDataRow[TPublishTable.Data] = vData;
                    vDataRow[TPublishTable.RequestData] = vRequestData;
                    vDataRow[TPublishTable.Version] = AVersion;
                    vDataRow[TPublishTable.Size] = vData.Length;
                    // CreateDate is local time stored as text in a fixed year-month-day
                    // hour:minute:second form.
                    vDataRow[TPublishTable.CreateDate] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                    vDataRow.AcceptChanges();
                    // The whole publish table is serialized and written, not only the row for this
                    // brand.
                    this.WritePublishData(m_PublishTable.Vdata);
                    vResult = true;
                }
            }
            return vResult;
        }
    }

    /// <summary>
    /// 离线厂牌价格数据发布管理
    /// </summary>
    public class CBrandPriceDataOfflinePublishManager : CDataPublishManager
    {
        public CBrandPriceDataOfflinePublishManager(ISysConfigRole ASysConfigRole)
        {
            m_SysConfigRole = ASysConfigRole;
        }

        /// <summary>
        /// 执行离线数据发布
        /// </summary>
        /// <param name="ADBInfo">数据库连接信息</param>
        /// <param name="ABrandInfo">厂牌信息</param>
        /// <param name="AVersion">输出参数：版本号</param>
        /// <returns></returns>
        public override bool OL_PublishData(CDBInfo ADBInfo, SBrandInfo ABrandInfo, out int AVersion)
        {
            // Same contract as the brand manager: true only after the row is written, with
            // AVersion left at 0 on failure.
            bool vResult = false;
            AVersion = 0;
            IPriceCollectService vPubSvc = GetPricePublishSvc(ADBInfo, EDataPublishMode.OffLine);
            if (vPubSvc != null)
            {
                LoadDataFile();

                byte[] vData = null;
                byte[] vSysData = this.GetSysData(typeof(IPricePublishService));
                // The first request is the table list the service reports for this brand; the same
                // sys data buffer flows through every later call by ref.
                byte[] vRequestData = vPubSvc.GetTableList(ABrandInfo.BrandID, ref vSysData);

                if (CCommonOperation.StringEquals(ABrandInfo.BrandID, "all"))
                {
                    if (vPubSvc.GetUpdateAmount(ref vRequestData, ref vSysData))
                    {
                        vData = vPubSvc.RequestData(ref vRequestData, ref vSysData);
                    }
                }
                else
                {
                    // If the list cannot be parsed into a table, vData stays null and the method
                    // returns false.
                    ExDataTable vClientTableInfo = ExDataTable.SetData(vRequestData);
                    if (vClientTableInfo != null)
                    {
                        // Keying the list on the table name lets Contains test membership by name.
                        this.SetPrimaryKey(vClientTableInfo, TDataRequestTableField.Name);
                        // Makes sure T_Base_Sequence is requested without adding it twice: a list
                        // of A and B becomes A, B and T_Base_Sequence, and a list that already has
                        // it is unchanged.
                        if (vClientTableInfo.Rows.Contains("T_Base_Sequence") == false)
                        {
                            DataRow vSequenceDataRow = vClientTableInfo.NewRow();
                            vSequenceDataRow[TDataRequestTableField.Name] = "T_Base_Sequence";
                            vClientTableInfo.Rows.Add(vSequenceDataRow);
                            vClientTableInfo.AcceptChanges();
                        }

                        vRequestData = vClientTableInfo.Vdata;

                        if (vPubSvc.GetUpdateAmount(ABrandInfo.BrandID, ref vRequestData, ref vSysData))
                        {
                            vData = vPubSvc.RequestData(ABrandInfo.BrandID, ref vRequestData, ref vSysData);
                        }
                    }
                }

                if (vData != null)
                {
                    // Reloads the publish list from file and keys it on DB name, then brand ID,
                    // which is the order of the two values passed to Find.
                    m_PublishTable = ReLoadDataFile();
                    this.SetPrimaryKey(m_PublishTable, TPublishTable.DBName, TPublishTable.BrandID);

                    DataRow vDataRow = m_PublishTable.Rows.Find(new object[] {"BrandPriceData", ABrandInfo.BrandID });     
                    if (vDataRow != null)
                    {
                        AVersion = ExConvert.ToInt32(vDataRow[TPublishTable.Version]);
                    }
                    else
                    {
                        vDataRow = m_PublishTable.NewRow();
                        vDataRow[TPublishTable.BrandID] = ABrandInfo.BrandID;
                        vDataRow[TPublishTable.DBName] = "BrandPriceData";
                        m_PublishTable.Rows.Add(vDataRow);
                        AVersion = 0;
                    }

                    AVersion = AVersion + 1;

                    // SN comes from GetSn here, rather than from GetNewID as in the brand manager.
                    int vSn = m_PublishTable.GetSn(TPublishTable.SN);

                    vDataRow[TPublishTable.SN] = vSn;
                    vDataRow[TPublishTable.DBDisplayName] = GetLocalString("厂牌价格数据");
                    vDataRow[TPublishTable.BrandID] = ABrandInfo.BrandID;
                    vDataRow[TPublishTable.BrandName] = ABrandInfo.BrandName;
                    vDataRow[TPublishTable.Data] = vData;
                    vDataRow[TPublishTable.RequestData] = vRequestData;
                    vDataRow[TPublishTable.Version] = AVersion;
                    vDataRow[TPublishTable.Size] = vData.Length;
                    vDataRow[TPublishTable.CreateDate] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                    vDataRow.AcceptChanges();
                    // Persists the full reloaded table, including rows for other brands and data
                    // kinds.
                    this.WritePublishData(m_PublishTable.Vdata);
                    vResult = true;
                }
            }
            return vResult;
        }
    }

    /// <summary>
    /// 离线YCM厂牌数据发布管理
    /// </summary>
    public class CYCMDataOfflinePublishManager : CDataPublishManager
    {
        public CYCMDataOfflinePublishManager(ISysConfigRole ASysConfigRole)
        {
            m_SysConfigRole = ASysConfigRole;
        }

        /// <summary>
        /// 执行离线数据发布
        /// </summary>
        /// <param name="ADBInfo">数据库连接信息</param>
        /// <param name="ABrandInfo">厂牌信息</param>
        /// <param name="AVersion">输出参数：版本号</param>
        /// <returns></returns>
        public override bool OL_PublishData(CDBInfo ADBInfo, SBrandInfo ABrandInfo, out int AVersion)
        {
            // AVersion is never read from a stored row here, so a successful call always reports
            // version 1.
            bool vResult = false;
            AVersion = 0;
            CYCMBrandDataPublishManager vPubSvc = GetRALLEZOPublishSvc(ADBInfo, EDataPublishMode.OffLine);
            if (vPubSvc != null)
            {
                // Creates the publish table only when none exists, so CustomClone below has a
                // table to copy.
                if (m_PublishTable == null)
                {
                    this.CreatePublishTable();
                }
                // The extra Installed column exists only on this copy; m_PublishTable itself gets
                // no row from this method.
                ExDataTable vPublishDataTable = m_PublishTable.CustomClone();
                vPublishDataTable.Columns.Add("Installed", typeof(bool));

                byte[] vData = null;
                byte[] vRequestData = null;
                // The request lists three tables, in this order, each paired with a FieldName;
                // T_GoodsSort has an empty FieldName.
                ExDataTable vRequestInfo = CreateInfoTable();

                DataRow vRow = vRequestInfo.NewRow();

                vRow[TDataRequestTableField.Name] = "T_Manufacturer";
                vRow["FieldName"] = "m_ID";
                vRequestInfo.Rows.Add(vRow);

                vRow = vRequestInfo.NewRow();

                vRow[TDataRequestTableField.Name] = "T_GoodsSort";
                vRow["FieldName"] = "";
                vRequestInfo.Rows.Add(vRow);

                vRow = vRequestInfo.NewRow();

                vRow[TDataRequestTableField.Name] = "T_Goods";
                vRow["FieldName"] = "m_ManufacturerID";
                vRequestInfo.Rows.Add(vRow);
                // Accepting the rows marks them unchanged before the table is serialized into the
                // request bytes.
                vRequestInfo.AcceptChanges();

                vRequestData = vRequestInfo.Vdata;

                // Both branches pass the brand ID, "all" included, to CollectData, which may
                // rewrite the request through ref.
                if (CCommonOperation.StringEquals(ABrandInfo.BrandID, "all"))
                {
                    vData = vPubSvc.CollectData(ABrandInfo.BrandID, ref vRequestData);
                }
                else
                {
                    vData = vPubSvc.CollectData(ABrandInfo.BrandID, ref vRequestData);

                }

                if (vData != null)
                {
                    // A fresh row is always added to the copy; no stored row is looked up, so
                    // earlier entries are not updated.
                    DataRow vDataRow = vPublishDataTable.NewRow();
                    vDataRow[TPublishTable.DBName] = "DB";
                    // The new entry is marked as not installed.
                    vDataRow["Installed"] = false;
                    AVersion = AVersion + 1;
                    // SN is drawn from the copy, which also holds whatever rows CustomClone
                    // carried over.
                    vDataRow[TPublishTable.SN] = vPublishDataTable.GetNewID(TPublishTable.SN);
                    vDataRow[TPublishTable.DBDisplayName] = GetLocalString("YCM厂牌数据");
                    
                    vDataRow[TPublishTable.BrandID] = ABrandInfo.BrandID;
                    vDataRow[TPublishTable.BrandName] = ABrandInfo.BrandName;
                    vDataRow[TPublishTable.Data] = vData;
                    vDataRow[TPublishTable.RequestData] = vRequestData;
                    vDataRow[TPublishTable.Version] = AVersion;
                    vDataRow[TPublishTable.Size] = vData.Length;
                    vDataRow[TPublishTable.CreateDate] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                    // The row is added first and then accepted, so it is serialized as unchanged.
                    vPublishDataTable.Rows.Add(vDataRow);
                    vDataRow.AcceptChanges();
                    // The list is written with the brand name, so each RALLEZO brand gets its own list
                    // rather than a shared one.
                    this.WritePublishData(vPublishDataTable.Vdata, ABrandInfo.BrandName);
                    vResult = true;
                }
            }
            return vResult;
        }
    }

    /// <summary>
    /// 离线业务数据发布管理
    /// </summary>
    public class CBizDataOfflinePublishManager : CDataPublishManager
    {
        public CBizDataOfflinePublishManager(ISysConfigRole ASysConfigRole)
        {
            m_SysConfigRole = ASysConfigRole;
        }

        /// <summary>
        /// 执行离线数据发布
        /// </summary>
        /// <param name="ADBInfo">数据库连接信息</param>
        /// <param name="ABrandInfo">厂牌信息</param>
        /// <param name="AVersion">输出参数：版本号</param>
        /// <returns></returns>
        public override bool OL_PublishData(CDBInfo ADBInfo, SBrandInfo ABrandInfo, out int AVersion)
        {
            // Unlike the brand managers, the input comes from the control file read by
            // LoadPublishTable, and the brand info is not used to key the row.
            bool vResult = false;
            AVersion = 0;
            // The data service is set up before GetDBSchema and GetPublishData are called on the
            // loaded list.
            m_DataSvc = GetDataSvc(ADBInfo);
            DataTable vPublishTable = this.LoadPublishTable();
            // A missing file, a file without T_BizDataPublish, or an empty table all lead to false
            // with AVersion 0.
            if (vPublishTable != null && vPublishTable.Rows.Count > 0)
            {
                // The request bytes are the schema for the listed tables, and the data bytes are
                // their contents.
                byte[] vRequestData = this.GetDBSchema(vPublishTable);
                byte[] vData = this.GetPublishData(vPublishTable);
                if (vData != null)
                {
                    m_PublishTable = ReLoadDataFile();
                    this.SetPrimaryKey(m_PublishTable, TPublishTable.DBName, TPublishTable.BrandID);
                    // The key pair is fixed as ("BizData", "BizData"), so there is at most one
                    // business-data row in the publish list.
                    DataRow vDataRow = m_PublishTable.Rows.Find(new object[] { "BizData", "BizData" });
                    if (vDataRow != null)
                    {
                        AVersion = ExConvert.ToInt32(vDataRow[TPublishTable.Version]);
                    }
                    else
                    {
                        vDataRow = m_PublishTable.NewRow();
                        vDataRow[TPublishTable.BrandID] = "BizData";
                        vDataRow[TPublishTable.DBName] = "BizData";
                        m_PublishTable.Rows.Add(vDataRow);
                        AVersion = 0;
                    }

                    // Example: a stored version of 7 gives 8; a first publish gives 1.
                    AVersion = AVersion + 1;

                    int vSn = m_PublishTable.GetSn(TPublishTable.SN);

                    vDataRow[TPublishTable.SN] = vSn;
                    vDataRow[TPublishTable.DBDisplayName] = GetLocalString("业务数据");
                    vDataRow[TPublishTable.BrandID] = "BizData";
                    vDataRow[TPublishTable.BrandName] = GetLocalString("业务数据");
                    vDataRow[TPublishTable.Data] = vData;
                    vDataRow[TPublishTable.RequestData] = vRequestData;
                    vDataRow[TPublishTable.Version] = AVersion;
                    vDataRow[TPublishTable.Size] = vData.Length;
                    vDataRow[TPublishTable.CreateDate] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                    vDataRow.AcceptChanges();
                    // m_PublishTable.Vdata is bytes, so this calls the inherited writer rather
                    // than the ExDataSet overload below, which writes the control file.
                    this.WritePublishData(m_PublishTable.Vdata);
                    vResult = true;
                }
            }
            return vResult;
        }

        /// <summary>
        /// 获取业务数据发布表集
        /// </summary>
        /// <returns></returns>
        private ExDataSet GetBizDataPublishTable()
        {
            // Reads every column of T_Partition_PublishTable with no filter; only when Select
            // reports rows is a dataset built, otherwise null is returned and no file is written.
            ExDataSet vDataSet = null;
            string vQualifter = string.Empty;
            IDataParameter[] vPars = null;
            string vFieldName = "*";
            ExDataTable vDataTable = null;
            using (IDataAccess vDataSvc = this.DataSvc)
            {
                if (this.DataSvc.Select("T_Partition_PublishTable", vFieldName, vQualifter, out vDataTable, vPars) > 0)
                {
                    vDataSet = new ExDataSet();
                    // Renaming the table to T_BizDataPublish is what lets LoadPublishTable find it
                    // in the written file.
                    vDataTable.TableName = "T_BizDataPublish";
                    vDataSet.Tables.Add(vDataTable);
                    this.WritePublishData(vDataSet);
                }
            }
            return vDataSet;
        }

        /// <summary>
        /// 获取业务数据发布控制文件名
        /// </summary>
        /// <returns></returns>
        private string GetPublishControlFileName()
        {
            // The control file sits in the PublishData folder under the application base
            // directory.
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"PublishData\AlbeliaBizPublishList.dat");
        }

        /// <summary>
        /// 写发布信息文件
        /// </summary>
        /// <param name="ADataSet"></param>
        protected void WritePublishData(ExDataSet ADataSet)
        {
            // Creates the folder when it is missing and replaces any previous file completely, so
            // the file holds only this dataset.
            string vFileName = GetPublishControlFileName();
            string vDirectory = Path.GetDirectoryName(vFileName);
            if (!Directory.Exists(vDirectory))
            {
                Directory.CreateDirectory(vDirectory);
            }
            if (File.Exists(vFileName))
            {
                File.Delete(vFileName);
            }
            // Writing the schema inline lets ReadXml restore the column types when the file is
            // loaded back.
            ADataSet.WriteXml(vFileName, XmlWriteMode.WriteSchema);
        }

        /// <summary>
        /// 加载业务数据发布表
        /// </summary>
        /// <returns></returns>
        public DataTable LoadPublishTable()
        {
            // Returns null when the file is missing or has no T_BizDataPublish table; an
            // unreadable file makes ReadXml throw, and that exception is not caught.
            DataTable vDataTable = null;
            ExDataSet vDataSet = new ExDataSet();
            string vFileName = GetPublishControlFileName();
            if (File.Exists(vFileName))
            {
                vDataSet.ReadXml(vFileName);
                if (vDataSet.Tables.Contains("T_BizDataPublish"))
                {
                    vDataTable = vDataSet.Tables["T_BizDataPublish"];
                }
            }
            return vDataTable;
        }
    }

    /// <summary>
    /// 离线系统数据发布管理
    /// </summary>
    public class CSysDataOfflinePublishManager : CDataPublishManager
    {
        public CSysDataOfflinePublishManager(ISysConfigRole ASysConfigRole)
        {
            m_SysConfigRole = ASysConfigRole;
        }

        /// <summary>
        /// 执行离线数据发布
        /// </summary>
        /// <param name="ADBInfo">数据库连接信息</param>
        /// <param name="ABrandInfo">厂牌信息</param>
        /// <param name="AVersion">输出参数：版本号</param>
        /// <returns></returns>
        public override bool OL_PublishData(CDBInfo ADBInfo, SBrandInfo ABrandInfo, out int AVersion)
        {
            // Same flow as the business-data manager, but it uses its own control file, table name
            // and fixed key.
            bool vResult = false;
            AVersion = 0;
            m_DataSvc = GetDataSvc(ADBInfo);
            // Reads AlbeliaSysPublishList.dat; a missing file, a missing T_SysDataPublish table,
            // or an empty table returns false.
            DataTable vPublishTable = this.LoadPublishTable();
            if (vPublishTable != null && vPublishTable.Rows.Count > 0)
            {
                byte[] vRequestData = this.GetDBSchema(vPublishTable);
                byte[] vData = this.GetPublishData(vPublishTable);
                if (vData != null)
                {
                    m_PublishTable = ReLoadDataFile();
                    this.SetPrimaryKey(m_PublishTable, TPublishTable.DBName, TPublishTable.BrandID);
                    // The fixed pair ("SysData", "SysData") keeps a single system-data row in the
                    // publish list.
                    DataRow vDataRow = m_PublishTable.Rows.Find(new object[] {"SysData","SysData" });
                    if (vDataRow != null)
                    {
                        AVersion = ExConvert.ToInt32(vDataRow[TPublishTable.Version]);
                    }
                    else
                    {
                        vDataRow = m_PublishTable.NewRow();
                        vDataRow[TPublishTable.BrandID] = "SysData";
                        vDataRow[TPublishTable.DBName] = "SysData";
                        m_PublishTable.Rows.Add(vDataRow);
                        AVersion = 0;
                    }

                    // Example: a stored version of 2 gives 3; a new row gives 1.
                    AVersion = AVersion + 1;

                    int vSn = m_PublishTable.GetSn(TPublishTable.SN);

                    vDataRow[TPublishTable.SN] = vSn;
                    vDataRow[TPublishTable.DBDisplayName] = GetLocalString("系统数据");
                    vDataRow[TPublishTable.BrandID] = "SysData";
                    vDataRow[TPublishTable.BrandName] = GetLocalString("系统数据");
                    vDataRow[TPublishTable.Data] = vData;
                    vDataRow[TPublishTable.RequestData] = vRequestData;
                    vDataRow[TPublishTable.Version] = AVersion;
                    vDataRow[TPublishTable.Size] = vData.Length;
                    vDataRow[TPublishTable.CreateDate] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                    vDataRow.AcceptChanges();
                    // As in the business-data manager, this passes bytes and so reaches the
                    // inherited writer, not the control-file writer defined below.
                    this.WritePublishData(m_PublishTable.Vdata);
                    vResult = true;
                }
            }
            return vResult;
        }

        /// <summary>
        /// 获取业务数据发布表集
        /// </summary>
        /// <returns></returns>
        private ExDataSet GetBizDataPublishTable()
        {
            // Fills the system control file from T_Partition_PublishTable under the table name
            // T_SysDataPublish; it returns null when Select reports no rows.
            ExDataSet vDataSet = null;
            string vQualifter = string.Empty;
            IDataParameter[] vPars = null;
            string vFieldName = "*";
            ExDataTable vDataTable = null;
            using (IDataAccess vDataSvc = this.DataSvc)
            {
                if (this.DataSvc.Select("T_Partition_PublishTable", vFieldName, vQualifter, out vDataTable, vPars) > 0)
                {
                    vDataSet = new ExDataSet();
                    vDataTable.TableName = "T_SysDataPublish";
                    vDataSet.Tables.Add(vDataTable);
                    this.WritePublishData(vDataSet);
                }
            }
            return vDataSet;
        }

        /// <summary>
        /// 获取系统数据发布控制文件名
        /// </summary>
        /// <returns></returns>
        private string GetPublishControlFileName()
        {
            // Kept separate from the business-data list, so the two managers never overwrite each
            // other's control file.
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"PublishData\AlbeliaSysPublishList.dat");
        }

        /// <summary>
        /// 写发布信息文件
        /// </summary>
        /// <param name="ADataSet"></param>
        protected void WritePublishData(ExDataSet ADataSet)
        {
            // Replaces the system control file with the given dataset, creating the PublishData
            // folder when it is missing.
            string vFileName = GetPublishControlFileName();
            string vDirectory = Path.GetDirectoryName(vFileName);
            if (!Directory.Exists(vDirectory))
            {
                Directory.CreateDirectory(vDirectory);
            }
            if (File.Exists(vFileName))
            {
                File.Delete(vFileName);
            }
            ADataSet.WriteXml(vFileName, XmlWriteMode.WriteSchema);
        }

        /// <summary>
        /// 加载系统数据发布表
        /// </summary>
        /// <returns></returns>
        public DataTable LoadPublishTable()
        {
            // Returns null unless the file exists and contains a table named T_SysDataPublish.
            DataTable vDataTable = null;
            ExDataSet vDataSet = new ExDataSet();
            string vFileName = GetPublishControlFileName();
            if (File.Exists(vFileName))
            {
                vDataSet.ReadXml(vFileName);
                if (vDataSet.Tables.Contains("T_SysDataPublish"))
                {
                    vDataTable = vDataSet.Tables["T_SysDataPublish"];
                }
            }
            return vDataTable;
        }
    }
}
