/*
 * Installs a brand's data from the loaded offline publish file through the partition subscribe
 * service, and rejects the overload that takes a file path. The publish row for the source
 * database and brand supplies a request snapshot and the stored data. The service updates the
 * snapshot and cut-off time, and GetSourceData keeps only rows newer than the snapshot. The data
 * is then committed whole for "all", or one table at a time for any other brand.
 */
using System;
using System.Data;
using quaveTia.Common;
using Albelia.PartPlatform.Common.Interfaces;
using quaveTia.Common.Data;

namespace TalbeRex
{
    /// <summary>
    /// 离线订阅配置厂牌数据管理器
    /// </summary>
    public class CBrandPartitionDataOfflineSubscribeManager : CDataSubscribeManager, IOfflineDataInstall
    {
        public CBrandPartitionDataOfflineSubscribeManager(ISysConfigRole ASysConfigRole)
            : base(ASysConfigRole)
        {
            this.m_SysConfigRole = ASysConfigRole;
        }

        /// <summary>
        /// The result is true once the service exists, whatever the data check decides, and false
        /// when the row or the service is missing. AVersion is never set to anything but 0.
        /// </summary>
        public override bool InstallData(CDBInfo ADBInfo, string ASourceDBName, SBrandInfo ABrandInfo, out int AVersion)
        {
            bool DataInstallSuccess = false;
            AVersion = 0;

            LoadDataFile();

            byte[] LastTime = GetSysData(typeof(IPartitionSubscribeServiceV2));

            DataRowCollection rows = m_PublishTable.Rows;
            // The two key values must follow the publish table's primary key order: source
            // database name, then brand ID.
            DataRow row = rows.Find(new object[] { ASourceDBName, ABrandInfo.BrandID });

            if (row != null)
            {
                byte[] LocalVersion = ExConvert.ToBytes(row[TPublishTable.RequestData]);
                IPartitionSubscribeServiceV2  partitionSubscribeSvc = GetPartitionSvc(ADBInfo, EDataPublishMode.OffLine);
                if (partitionSubscribeSvc != null)
                {
                    partitionSubscribeSvc.GetPublishTableLastTime(ref LocalVersion, ref LastTime);

                    byte[] allbrand = ExConvert.ToBytes(row[TPublishTable.Data]);
                    ExDataSet dataSet = ExDataSet.SetData(allbrand);
                    // After this call allbrand holds only the newer rows. LocalVersion becomes the
                    // milestone table, minus any table that had no newer rows. If nothing is
                    // newer, allbrand is null and LocalVersion is left unchanged.
                    allbrand = GetSourceData(ref LocalVersion, dataSet);

                    ABrandInfo.BrandID= row[TPublishTable.BrandID].ToString();
                    if (CheckMethodParameters(allbrand))
                    {
                        if (CCommonOperation.StringEquals(ABrandInfo.BrandID, "all"))
                            partitionSubscribeSvc.ExecCommit(allbrand, ref LocalVersion, ref LastTime);
                        else
                        {
                            ExDataSet ds = ExDataSet.SetData(allbrand);

                            ExDataTable dt = ExDataTable.SetData(LocalVersion);
                            // For a single brand, each milestone row is committed on its own. The
                            // row is wrapped in a one-row table that becomes LocalVersion, and it
                            // is paired with the same-named table from the trimmed data set.
                            foreach (DataRow dr in dt.Rows)
                            {
                                string tableName = dr[TDataRequestTableField.Name].ToString();
                                ExDataTable LocalVersion1 = new ExDataTable();
                                LocalVersion1.CustomImportRow(dt.Columns, dr);
                                LocalVersion = LocalVersion1.Vdata;
                                ExDataTable table = (ExDataTable)ds.Tables[tableName];
                                partitionSubscribeSvc.ExecCommit(table.Vdata, ref LocalVersion, ref LastTime);
                            }
                        }
                    }
                    DataInstallSuccess = true;
                }
            }
            return DataInstallSuccess;
        }

        public override bool InstallData(CDBInfo ADBInfo, string ASourceDBName, ref SBrandInfo ABrandInfo, string ADataFilePath, out int AVersion)
        {
            throw new NotSupportedException();
        }
    }
}
