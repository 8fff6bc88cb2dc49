/*
 * Installs one YCM brand's data from a publish file at a given path through the YCM brand data
 * subscribe manager, and rejects the overload without a path. The row for the source database and
 * brand is skipped when its Installed flag is already set. After a successful commit the flag is
 * set and the publish table is written back, so a later run on that row raises the
 * duplicate-install error instead of installing again.
 */
using System;
using System.Data;
using quaveTia.Common;
using TalbeRex;
using Albelia.PartPlatform.Common.Interfaces;
using quaveTia.Common.Data;
using Albelia.PartPlatform.Services;

namespace TalbeRex
{
    /// <summary>
    /// 离线订阅配置厂牌数据管理器
    /// </summary>
    public class CYCMDataOfflineSubscribeManager : CDataSubscribeManager, IOfflineDataInstall
    {
        public CYCMDataOfflineSubscribeManager(ISysConfigRole ASysConfigRole)
            : base(ASysConfigRole)
        {
            m_SysConfigRole = ASysConfigRole;
        }

        public override bool InstallData(CDBInfo ADBInfo, string ASourceDBName, SBrandInfo ABrandInfo, out int AVersion)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Returns the ExecCommit result. It returns false without an error when the row is
        /// missing, the data fails the check or the brand ID is "all".
        /// </summary>
        public override bool InstallData(CDBInfo ADBInfo, string ASourceDBName, ref SBrandInfo ABrandInfo, string ADataFilePath, out int AVersion)
        {
            bool DataInstallSuccess = false;
            AVersion = 0;

            LoadDataFile(ADataFilePath);

            // No stored cut-off time is read; LastTime starts null and is passed to ExecCommit by
            // reference.
            byte[] LastTime = null;

            DataRowCollection rows = m_PublishTable.Rows;
            DataRow row = rows.Find(new object[] { ASourceDBName, ABrandInfo.BrandID });
            byte[] LocalVersion = null;
            // Evaluated before anything changes, so a row that was already installed goes to the
            // error branch below.
            bool installed = row != null && ExConvert.ToBoolean(row["Installed"]);
            if (row != null && !installed)
            {
                // The row's request snapshot is used both to update the local schema and as the
                // version passed to ExecCommit.
                LocalVersion = ExConvert.ToBytes(row[TPublishTable.RequestData]);

                //获取配置表中通过传递的指定参数, 各个配置表的最新纪录
                UpdateSchema(ADBInfo, LocalVersion);

                CYCMBrandDataSubscribeManager priceSubscribeSvc = GetRALLEZOPriceSvc(ADBInfo, EDataPublishMode.OffLine);

                if (priceSubscribeSvc != null)
                {
                    byte[] brandData = ExConvert.ToBytes(row[TPublishTable.Data]);

                    ABrandInfo.BrandID = row[TPublishTable.BrandID].ToString();
                    ABrandInfo.BrandName = row[TPublishTable.BrandName].ToString();
                    // A brand ID of "all" is never committed here; only a single named brand can
                    // be installed.
                    if (CheckMethodParameters(brandData) && !CCommonOperation.StringEquals(ABrandInfo.BrandID, "all"))
                    {
                        DataInstallSuccess = priceSubscribeSvc.ExecCommit(ABrandInfo.BrandID, brandData, ref LocalVersion, ref LastTime);
                    }

                }
            }
            if (DataInstallSuccess)
            {
                row["Installed"] = true;
                row.AcceptChanges();
                // row is non-null here, because success is only set inside the row branch. The
                // Installed flag is persisted with the brand ID.
                WritePublishData(m_PublishTable.Vdata, ABrandInfo.BrandID);
            }
            else if (installed)
            {
                m_ErrorManager.RaiseException(GetLocalString("不能重复安装YCM厂牌数据"));
            }
            return DataInstallSuccess;
        }
    }
}
