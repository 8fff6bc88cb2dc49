/*
 * Base for offline subscribe managers that install published brand data (configuration, repair
 * partitions, prices and YCM brand data) into a local database. The protected getters build an
 * offline service bound to the local data access, and the internal ones get a remote proxy from a
 * server's protocol, IP and port. Each Install method loads the publish file and finds the publish
 * row. Most methods then update the local schema from the row's request snapshot, let the service
 * set the cut-off time, and trim the data with GetSourceData and GetSpecifityTableData. The data
 * is then committed. UpdateSchema and UpdateBrandPriceSchema create the database when needed and
 * check each table definition carried in the request.
 */
using System;
using System.Linq;
using System.Data;
using quaveTia.Common;
using quaveTia.Common.Data;

namespace TalbeRex
{
    public abstract class CDataSubscribeManager : CBaseClientDataManager, IOfflineDataInstall
    {
        /// <summary>
        /// Subclasses implement the install overload they support; the subclasses here throw
        /// NotSupportedException from the other one.
        /// </summary>
        public abstract bool InstallData(CDBInfo ADBInfo, string ASourceDBName, SBrandInfo ABrandInfo, out int AVersion);
        public abstract bool InstallData(quaveTia.Common.CDBInfo ADBInfo, string ASourceDBName, ref SBrandInfo ABrandInfo, string ADataFilePath, out int AVersion);
        
        public CDataSubscribeManager(ISysConfigRole ASysConfigRole)
            : base(ASysConfigRole)
        {

        }

        /// <summary>
        /// 获取配置数据订阅服务
        /// </summary>
        protected Albelia.PartPlatform.Common.Interfaces.IConfigSubscribeService GetBrandConfigSvc(CDBInfo ADBInfo, EDataPublishMode ADataPublishMode)
        {
            Albelia.PartPlatform.Common.Interfaces.IConfigSubscribeService configSubscribeSvc = null;
            // Returns null for any mode other than OffLine. In offline mode the controller is
            // created and initialised with the system config role and the data access for ADBInfo
            // before it is returned.
            if (ADataPublishMode == EDataPublishMode.OffLine)
            {
                configSubscribeSvc = new Albelia.PartPlatform.Services.CConfigSubscribeController();
                IDataAccess dataAccess = GetDataSvc(ADBInfo);
                configSubscribeSvc.InitService(m_SysConfigRole, dataAccess);
            }
            return configSubscribeSvc;
        }

        /// <summary>
        /// 获取维修分段数据订阅服务
        /// </summary>
        protected Albelia.PartPlatform.Common.Interfaces.IPartitionSubscribeServiceV2 GetPartitionSvc(CDBInfo ADBInfo, EDataPublishMode ADataPublishMode)
        {
            Albelia.PartPlatform.Common.Interfaces.IPartitionSubscribeServiceV2 partitionSubscribeSvc = null;
            // Same offline-only pattern as GetBrandConfigSvc, for the partition controller.
            if (ADataPublishMode == EDataPublishMode.OffLine)
            {
                partitionSubscribeSvc = new Albelia.PartPlatform.Services.CPartitionSubscribeController();
                IDataAccess dataAccess = GetDataSvc(ADBInfo);
                partitionSubscribeSvc.InitService(m_SysConfigRole, dataAccess);
            }
            return partitionSubscribeSvc;
        }

        /// <summary>
        /// 获取配件价格数据订阅服务
        /// </summary>
        protected Albelia.PartPlatform.Common.Interfaces.IPriceSubscribeService GetPriceSvc(CDBInfo ADBInfo, EDataPublishMode ADataPublishMode)
        {
            Albelia.PartPlatform.Common.Interfaces.IPriceSubscribeService priceSubscribeSvc = null;
            // Same offline-only pattern; the price controller returned here comes from the
            // BizPlatform services namespace.
            if (ADataPublishMode == EDataPublishMode.OffLine)
            {
               priceSubscribeSvc = new Albelia.BizPlatform.Services.CPriceSubscribeControllerV3();
                IDataAccess dataAccess = GetDataSvc(ADBInfo);
                priceSubscribeSvc.InitService(m_SysConfigRole, dataAccess);
            }
            return priceSubscribeSvc;
        }

        /// <summary>
        /// 获取配件价格数据订阅服务
        /// </summary>
        protected Albelia.PartPlatform.Common.Interfaces.IPriceInstallService GetMILETECPriceSvc(CDBInfo ADBInfo, EDataPublishMode ADataPublishMode)
        {
            Albelia.PartPlatform.Common.Interfaces.IPriceInstallService priceSubscribeSvc = null;
            // Same pattern again. InstallBrandPriceData and InstallMILETECBrandPriceData both get
            // their price service through this method.
            if (ADataPublishMode == EDataPublishMode.OffLine)
            {
                priceSubscribeSvc = new Albelia.PartPlatform.Services.CPriceInstallService();
                IDataAccess dataAccess = GetDataSvc(ADBInfo);
                priceSubscribeSvc.InitService(m_SysConfigRole, dataAccess);
            }
            return priceSubscribeSvc;
        }

        protected Albelia.PartPlatform.Services.CYCMBrandDataSubscribeManager GetRALLEZOPriceSvc(CDBInfo ADBInfo, EDataPublishMode ADataPublishMode)
        {
            Albelia.PartPlatform.Services.CYCMBrandDataSubscribeManager priceSubscribeSvc = null;
            // Same pattern, returning the concrete YCM brand data manager rather than an
            // interface. Callers use its ExecCommit result as the install result.
            if (ADataPublishMode == EDataPublishMode.OffLine)
            {
                priceSubscribeSvc = new Albelia.PartPlatform.Services.CYCMBrandDataSubscribeManager();
                IDataAccess dataAccess = GetDataSvc(ADBInfo);
                priceSubscribeSvc.InitService(m_SysConfigRole, dataAccess);
            }
            return priceSubscribeSvc;
        }

        internal Albelia.PartPlatform.Common.Interfaces.IConfigSubscribeService GetConfigSubscribeService(CRemoteServerInfo AServerInfo)
        {
            Albelia.PartPlatform.Common.Interfaces.IConfigSubscribeService configSubscribeSvc = null;
            String ServerUrl = String.Format("{0}://{1}:{2}", AServerInfo.Protocol, AServerInfo.IP, AServerInfo.Port);
            configSubscribeSvc = (Albelia.PartPlatform.Common.Interfaces.IConfigSubscribeService)
                GetRemoteService(typeof(Albelia.PartPlatform.Common.Interfaces.IConfigSubscribeService), ServerUrl);
            return configSubscribeSvc;
        }
        internal Albelia.PartPlatform.Common.Interfaces.IPartitionSubscribeServiceV2 GetPartitionSubscribeService(CRemoteServerInfo AServerInfo)
        {
            Albelia.PartPlatform.Common.Interfaces.IPartitionSubscribeServiceV2 partitionSubscribeSvc = null;
            // Same URL form as GetConfigSubscribeService, for the partition interface.
            String ServerUrl = String.Format("{0}://{1}:{2}", AServerInfo.Protocol, AServerInfo.IP, AServerInfo.Port);
            partitionSubscribeSvc = (Albelia.PartPlatform.Common.Interfaces.IPartitionSubscribeServiceV2)
                GetRemoteService(typeof(Albelia.PartPlatform.Common.Interfaces.IPartitionSubscribeServiceV2), ServerUrl);
            return partitionSubscribeSvc;
        }

        internal Albelia.PartPlatform.Common.Interfaces.IPriceSubscribeService GetPriceSubscribeService(CRemoteServerInfo AServerInfo)
        {
            Albelia.PartPlatform.Common.Interfaces.IPriceSubscribeService priceSubscribeSvc = null;
            // Same URL form, for the price subscribe interface.
            String ServerUrl = String.Format("{0}://{1}:{2}", AServerInfo.Protocol, AServerInfo.IP, AServerInfo.Port);
            priceSubscribeSvc = (Albelia.PartPlatform.Common.Interfaces.IPriceSubscribeService)
                GetRemoteService(typeof(Albelia.PartPlatform.Common.Interfaces.IPriceSubscribeService), ServerUrl);
            return priceSubscribeSvc;
        }

        /// <summary>
        /// 配置数据订阅
        /// </summary>
        internal bool InstallBrandConfigData(CDBInfo ADBInfo, string ASourceDBName, SBrandInfo ABrandInfo, out int AVersion)
        {
            // As in the partition install, the result is true once the service exists even if
            // nothing is committed. AVersion stays 0.
            bool DataInstallSuccess = false;
            AVersion = 0;

            LoadDataFile();

            // The saved cut-off time is looked up by the service interface type and handed to the
            // service by reference, so the service can update it.
            byte[] LastTime = GetSysData(typeof(Albelia.PartPlatform.Common.Interfaces.IConfigSubscribeService));

            DataRowCollection rows = m_PublishTable.Rows;
            // The key order must match the publish table's primary key: source database name, then
            // brand ID.
            DataRow row = rows.Find(new object[] { ASourceDBName, ABrandInfo.BrandID });

            if (row != null)
            {
                byte[] LocalVersion = ExConvert.ToBytes(row[TPublishTable.RequestData]);
                //获取配置表中通过传递的指定参数, 各个配置表的最新纪录
                UpdateSchema(ADBInfo, LocalVersion);
                // The service is created only after UpdateSchema has handled the row's request
                // snapshot.
                Albelia.PartPlatform.Common.Interfaces.IConfigSubscribeService configSubscribeSvc = GetBrandConfigSvc(ADBInfo, EDataPublishMode.OffLine);
                if (configSubscribeSvc != null)
                {
                    configSubscribeSvc.GetPublishTableLastTime(ref LocalVersion, ref LastTime);
                    
                    byte[] allbrand = ExConvert.ToBytes(row[TPublishTable.Data]);
                    ExDataSet dataSet = ExDataSet.SetData(allbrand);

                    // Keeps only rows newer than each table's last row version and swaps
                    // LocalVersion for the trimmed milestone table. If no table has newer rows,
                    // allbrand comes back null.
                    allbrand = GetSourceData(ref LocalVersion, dataSet);

                    ABrandInfo.BrandID= row[TPublishTable.BrandID].ToString();
                    if (CheckMethodParameters(allbrand))
                    {
                        // A brand ID of "all" commits the data in a single call. Any other ID is
                        // passed as the first argument of ExecCommit.
                        if (CCommonOperation.StringEquals(ABrandInfo.BrandID, "all"))
                            configSubscribeSvc.ExecCommit(allbrand, ref LocalVersion, ref LastTime);
                        else
                            configSubscribeSvc.ExecCommit(ABrandInfo.BrandID, allbrand, ref LocalVersion, ref LastTime);
                    }
                    DataInstallSuccess = true;
                }
            }
            return DataInstallSuccess;
        }

        /// <summary>
        /// 维修分段数据订阅
        /// </summary>
        internal bool InstallPartitionData(CDBInfo ADBInfo, string ASourceDBName, SBrandInfo ABrandInfo, out int AVersion)
        {
            bool DataInstallSuccess = false;
            AVersion = 0;

            LoadDataFile();

            byte[] LastTime = GetSysData(typeof(Albelia.PartPlatform.Common.Interfaces.IPartitionSubscribeServiceV2));

            DataRowCollection rows = m_PublishTable.Rows;
            // Same flow as InstallBrandConfigData, but through the partition service.
            DataRow row = rows.Find(new object[] { ASourceDBName, ABrandInfo.BrandID });
            if (row != null)
            {
                byte[] LocalVersion = ExConvert.ToBytes(row[TPublishTable.RequestData]);
                //获取配置表中通过传递的指定参数, 各个配置表的最新纪录
                UpdateSchema(ADBInfo, LocalVersion);

                Albelia.PartPlatform.Common.Interfaces.IPartitionSubscribeServiceV2  partitionSubscribeSvc = GetPartitionSvc(ADBInfo, EDataPublishMode.OffLine);
                if (partitionSubscribeSvc != null)
                {
                    partitionSubscribeSvc.GetPublishTableLastTime(ref LocalVersion, ref LastTime);

                    byte[] allbrand = ExConvert.ToBytes(row[TPublishTable.Data]);
                    ExDataSet dataSet = ExDataSet.SetData(allbrand);

                    allbrand = GetSourceData(ref LocalVersion, dataSet);

                    ABrandInfo.BrandID = row[TPublishTable.BrandID].ToString();
                    if (CheckMethodParameters(allbrand))
                    {
                        if (CCommonOperation.StringEquals(ABrandInfo.BrandID, "all"))
                            partitionSubscribeSvc.ExecCommit(allbrand, ref LocalVersion, ref LastTime);
                        else
                            partitionSubscribeSvc.ExecCommit(ABrandInfo.BrandID, allbrand, ref LocalVersion, ref LastTime);
                    }
                    DataInstallSuccess = true;
                }
            }
            return DataInstallSuccess;
        }

        /// <summary>
        /// 厂家配件价格数据订阅
        /// </summary>
        internal bool InstallBrandPriceData(CDBInfo ADBInfo, string ASourceDBName, SBrandInfo ABrandInfo, out int AVersion)
        {
            bool DataInstallSuccess = false;
            AVersion = 0;

            LoadDataFile();

            byte[] LastTime = GetSysData(typeof(Albelia.PartPlatform.Common.Interfaces.IPriceSubscribeService));

            DataRowCollection rows = m_PublishTable.Rows;
            // Price rows are keyed by the fixed name "BrandPriceData" rather than by the source
            // database name.
            DataRow row = rows.Find(new object[] { "BrandPriceData", ABrandInfo.BrandID });

            if (row != null)
            {
                byte[] LocalVersion = ExConvert.ToBytes(row[TPublishTable.RequestData]);
                //获取配置表中通过传递的指定参数, 各个配置表的最新纪录
                UpdateSchema(ADBInfo, LocalVersion);

                Albelia.PartPlatform.Common.Interfaces.IPriceInstallService priceSubscribeSvc = GetMILETECPriceSvc(ADBInfo, EDataPublishMode.OffLine);
                
                if (priceSubscribeSvc != null)
                {

                    // This service takes the brand ID when setting the cut-off time, unlike the
                    // config and partition services.
                    priceSubscribeSvc.GetPublishTableLastTime(ABrandInfo.BrandID, ref LocalVersion, ref LastTime);

                    byte[] allbrand = ExConvert.ToBytes(row[TPublishTable.Data]);
                    ExDataSet dataSet = ExDataSet.SetData(allbrand);
                    allbrand = GetSourceData(ref LocalVersion, dataSet);


                    ABrandInfo.BrandID = row[TPublishTable.BrandID].ToString();
                    if (CheckMethodParameters(allbrand))
                    {
                        if (CCommonOperation.StringEquals(ABrandInfo.BrandID, "all"))
                            priceSubscribeSvc.ExecCommit(allbrand, ref LocalVersion, ref LastTime);
                        else
                            priceSubscribeSvc.ExecCommit(ABrandInfo.BrandID, allbrand, ref LocalVersion, ref LastTime);
                    }
                    // True once the price install service exists, whether or not data was
                    // committed.
                    DataInstallSuccess = true;
                }
            }
            return DataInstallSuccess;
        }

        /// <summary>
        /// 厂家配件价格数据订阅
        /// </summary>
        internal bool InstallMILETECBrandPriceData(CDBInfo ADBInfo, string ASourceDBName, SBrandInfo ABrandInfo, out int AVersion)
        {
            bool DataInstallSuccess = false;
            AVersion = 0;

            LoadDataFile();

            // This method reads its cut-off time under the install service type, while
            // InstallBrandPriceData reads it under the subscribe service type.
            byte[] LastTime = GetSysData(typeof(Albelia.PartPlatform.Common.Interfaces.IPriceInstallService));

            DataRowCollection rows = m_PublishTable.Rows;
            DataRow row = rows.Find(new object[] { "BrandPriceData", ABrandInfo.BrandID });

            if (row != null)
            {
                byte[] LocalVersion = ExConvert.ToBytes(row[TPublishTable.RequestData]);
                //获取配置表中通过传递的指定参数, 各个配置表的最新纪录
                UpdateBrandPriceSchema(ADBInfo, ref LocalVersion);

                Albelia.PartPlatform.Common.Interfaces.IPriceInstallService priceSubscribeSvc = GetMILETECPriceSvc(ADBInfo, EDataPublishMode.OffLine);

                if (priceSubscribeSvc != null)
                {
                    // The stored data is committed as it is. There is no GetPublishTableLastTime
                    // call and no GetSourceData trimming, and LocalVersion is the request with
                    // SchemaInfo removed by UpdateBrandPriceSchema.
                    byte[] allbrand = ExConvert.ToBytes(row[TPublishTable.Data]);

                    ABrandInfo.BrandID = row[TPublishTable.BrandID].ToString();
                    if (CheckMethodParameters(allbrand))
                    {
                        if (CCommonOperation.StringEquals(ABrandInfo.BrandID, "all"))
                            priceSubscribeSvc.ExecCommit(allbrand, ref LocalVersion, ref LastTime);
                        else
                            priceSubscribeSvc.ExecCommit(ABrandInfo.BrandID, allbrand, ref LocalVersion, ref LastTime);
                    }
                    DataInstallSuccess = true;
                }
            }
            return DataInstallSuccess;
        }

        /// <summary>
        /// 厂家配件价格数据订阅
        /// </summary>
        public bool InstallRALLEZOBrandData(CDBInfo ADBInfo, string ASourceDBName, ref SBrandInfo ABrandInfo, string ADataFilePath, out int AVersion)
        {
            // Unlike the other Install methods here, success is the result of ExecCommit. The
            // publish row is then flagged Installed, so the same row is installed only once.
            bool DataInstallSuccess = false;
            AVersion = 0;

            LoadDataFile(ADataFilePath);

            // No stored cut-off time is read; LastTime starts null and is passed by reference.
            byte[] LastTime = null;

            DataRowCollection rows = m_PublishTable.Rows;
            // This row is keyed by the literal "DB" and the source database name, not by brand.
            DataRow row = rows.Find(new object[] { "DB", ASourceDBName});
            byte[] LocalVersion = null;
            // Read before anything changes, so an already installed row skips the install and
            // reaches the error branch below.
            bool installed = row != null && ExConvert.ToBoolean(row["Installed"]);
            if (row != null && !installed)
            {
                LocalVersion = ExConvert.ToBytes(row[TPublishTable.RequestData]);
                //获取配置表中通过传递的指定参数, 各个配置表的最新纪录
                UpdateSchema(ADBInfo, LocalVersion);

                Albelia.PartPlatform.Services.CYCMBrandDataSubscribeManager priceSubscribeSvc = GetRALLEZOPriceSvc(ADBInfo, EDataPublishMode.OffLine);

                if (priceSubscribeSvc != null)
                {
                    byte[] allbrand = ExConvert.ToBytes(row[TPublishTable.Data]);

                    ABrandInfo.BrandID = row[TPublishTable.BrandID].ToString();
                    ABrandInfo.BrandName = row[TPublishTable.BrandName].ToString();
                    // A brand ID of "all" is never committed here, and the method then returns
                    // false without raising an error.
                    if (CheckMethodParameters(allbrand) && !CCommonOperation.StringEquals(ABrandInfo.BrandID, "all"))
                    {
                        DataInstallSuccess = priceSubscribeSvc.ExecCommit(ABrandInfo.BrandID, allbrand, ref LocalVersion, ref LastTime);
                    }
                    
                }
            }
            if (DataInstallSuccess)
            {
                row["Installed"] = true;
                row.AcceptChanges();
                // row is non-null here, because success can only be set inside the row branch. The
                // flag change is written back to the publish data under the brand ID.
                this.WritePublishData(m_PublishTable.Vdata, ABrandInfo.BrandID);
            }
            else if(installed)
            {
                // A second attempt on an installed row raises the localized duplicate-install
                // error instead of returning quietly.
                m_ErrorManager.RaiseException(GetLocalString("不能重复安装YCM厂牌数据"));
            }
            return DataInstallSuccess;
        }

        /// <summary>
        /// 获取服务器端使用离线数据安装此厂牌程序以此厂牌库数据为模本获取的相应数据, 
        /// 用于返回本地后更新截止时间以免重复订阅. 程序会自动删除不需要的厂牌数据...
        /// </summary>
        /// <param name="ARequestData">含有本地生成的数据比较快照, 程序返回后亦含有服务器端截止时间.</param>
        /// <param name="ASourceTables">本地服务器中的原始存储数据</param>
        public byte[] GetSourceData(ref byte[] ARequestData, ExDataSet ASourceTables)
        {
            // Returns null and leaves ARequestData unchanged when the request fails the parameter
            // check or no table has newer rows.
            byte[] result = null;
            ExDataSet ds = new ExDataSet();
            if (CCommonOperation.CheckMethodParameters(ARequestData))
            {
                ExDataSet tmpDataSet = ExDataSet.SetData(ARequestData);
                // The request is a data set. Its T_Brand_Milestone table gives the brand ID in its
                // first row, and the table named by that ID holds one row per data table with a
                // last row version and an amount.
                DataTable refTable = tmpDataSet.Tables["T_Brand_Milestone"];
                string brandID = refTable.Rows[0]["m_brand_id"].ToString();
                ExDataTable tmpBrandMilestone = (ExDataTable)tmpDataSet.Tables[brandID];
                ExDataTable refTableData = null;
                // Example: the milestone lists tables A, B and C. A has two rows newer than its
                // last version, B has none, and C is missing from the source. Then ds holds only
                // A, the rows for B and C are removed, and A's amount becomes 2.
                foreach (DataRow refRow in tmpBrandMilestone.Rows)
                {
                    refTableData = GetSpecifityTableData(refRow, ASourceTables);
                    if (refTableData == null || refTableData.Rows.Count == 0)
                    {
                        // Tables with no newer rows are dropped from the milestone, so the
                        // returned snapshot lists only tables that are actually sent.
                        refRow.Delete();
                    }
                    else
                    {
                        // DataSet rejects two tables with the same name, so the milestone rows
                        // must each name a different table.
                        ds.Tables.Add(refTableData);
                    }
                }
                // Makes the deletions from the loop final before the milestone is serialized.
                tmpBrandMilestone.AcceptChanges();
                if (ds.Tables.Count > 0)
                {
                    result = ds.Vdata;
                    // Only now is the caller's request replaced: it becomes the trimmed milestone
                    // table alone, not the whole request data set.
                    ARequestData = tmpBrandMilestone.Vdata;
                }
            }
            return result;
        }

        protected ExDataTable GetSpecifityTableData(DataRow ARow, ExDataSet ASourceTables)
        {
            ExDataTable result = null;
            // Name, last row version and amount are read from the milestone row. Amount is later
            // overwritten with the number of rows selected.
            string tableName = ARow[TDataRequestTableField.Name].ToString();
            long lastRowVersion = ExConvert.ToInt64(ARow[TDataRequestTableField.LastRowVersion]);
            long amount = ExConvert.ToInt64(ARow[TDataRequestTableField.Amount]);
            // Errors left by earlier calls are cleared before this table is processed.
            m_ErrorManager.ClearAllError(ref m_ErrorObj);
            // A table that is not in the source data yields null, which makes GetSourceData drop
            // its milestone row.
            if (ASourceTables.Tables.Contains(tableName))
            {

                ExDataTable refTable = (ExDataTable)ASourceTables.Tables[tableName];
                if (refTable != null)
                {
                    // Only rows whose m_row_version is strictly greater are taken. With a last
                    // version of 100, source rows at 90, 100 and 150 give one row.
                    // DataTable.Select fails if the table has no m_row_version column.
                    String strFilter = String.Format("m_row_version > {0}  ", lastRowVersion);
                    DataRow[] rows = refTable.Select(strFilter);

                    result = new ExDataTable(tableName, null);
                    result.CustomImportRow(refTable.Columns, rows);
                    // The source table's PK property is copied onto the result table.
                    byte[] PKInfos = refTable.GetDataPropertyValue("PK");

                    result.AddProperty("PK", PKInfos);

                    // The milestone amount becomes the selected row count. AcceptChanges commits
                    // this edit, so the row is not left in the modified state.
                    ARow[TDataRequestTableField.Amount] = result.Rows.Count;
                    ARow.AcceptChanges();
                }
            }

            return result;
        }
        internal void UpdateSchema(quaveTia.Common.CDBInfo ADBInfo, byte[] ARequestData)
        {
            IDataAccess dbAccess;
            ExDataTable dt;
            ExDataSet  ds;
            // Does nothing when the request fails the parameter check.
            if (CCommonOperation.CheckMethodParameters(ARequestData))
            {
                dbAccess = null;
                // Access databases get an AccessDataAccess built for ADBInfo; every other DBMS
                // goes through GetMasterDB.
                if (ADBInfo.DBMSID == EDatabaseName.ACCESS)
                {
                    dbAccess = new AccessDataAccess(ADBInfo, this.m_HelperContainer);
                }
                else
                {
                    dbAccess = GetMasterDB(ADBInfo);
                }

                // Schema work happens only when CheckDataBaseAndCreate, given ADBInfo.FileName,
                // returns true.
                if (dbAccess.CheckDataBaseAndCreate(ADBInfo.FileName))
                {
                    //获取新用本地库, 进行数据结构更新
                    dbAccess = GetDataSvc(ADBInfo);
                    // The request is read as a single table. Its optional SchemaInfo property
                    // holds a data set of table definitions, and each one is checked against the
                    // local database with errors collected in m_ErrorObj.
                    dt = ExDataTable.SetData(ARequestData);
                    if (dt.FindProperty("SchemaInfo"))
                    {
                        ds = ExDataSet.SetData(dt.GetDataPropertyValue("SchemaInfo"));
                        foreach (ExDataTable tmpDt in ds.Tables)
                        {
                            dbAccess.CheckTableSchema(tmpDt, ref m_ErrorObj);
                        }
                        // The property is removed only from this parsed table; ARequestData is not
                        // reassigned in this method.
                        dt.RemoveProperty("SchemaInfo");
                    }
                }
            }
        }


        /// <summary>
        /// Same steps as UpdateSchema, except that ARequestData is replaced by the table without
        /// SchemaInfo. The caller then passes that stripped request on to ExecCommit.
        /// </summary>
        internal void UpdateBrandPriceSchema(quaveTia.Common.CDBInfo ADBInfo, ref byte[] ARequestData)
        {
            IDataAccess dbAccess;
            ExDataTable dt;
            ExDataSet ds;
            if (CCommonOperation.CheckMethodParameters(ARequestData))
            {
                dbAccess = null;
                if (ADBInfo.DBMSID == EDatabaseName.ACCESS)
                {
                    dbAccess = new AccessDataAccess(ADBInfo, this.m_HelperContainer);
                }
                else
                {
                    dbAccess = GetMasterDB(ADBInfo);
                }

                if (dbAccess.CheckDataBaseAndCreate(ADBInfo.FileName))
                {
                    //获取新用本地库, 进行数据结构更新
                    dbAccess = GetDataSvc(ADBInfo);
                    dt = ExDataTable.SetData(ARequestData);
                    if (dt.FindProperty("SchemaInfo"))
                    {
                        ds = ExDataSet.SetData(dt.GetDataPropertyValue("SchemaInfo"));
                        foreach (ExDataTable tmpDt in ds.Tables)
                        {
                            dbAccess.CheckTableSchema(tmpDt, ref m_ErrorObj);
                        }
                        dt.RemoveProperty("SchemaInfo");

                        // The replacement happens only when SchemaInfo was present; otherwise the
                        // caller's bytes are left as they were.
                        ARequestData = dt.Vdata;
                    }
                }
            }
        }
    }
}
