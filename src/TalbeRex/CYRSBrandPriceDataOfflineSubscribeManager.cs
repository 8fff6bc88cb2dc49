/*
 * Installs offline brand price data by handing the packaged data to a price-install service rather
 * than writing tables directly. The publish row is looked up by source database name and brand ID,
 * its schema request is applied, and an offline-mode price service is obtained. ExecCommit then
 * runs either for all brands or for the brand ID stored in that row. System data for the
 * price-install interface and the schema request are both passed by reference through these calls.
 */
using System.Data;

using quaveTia.Common;

namespace TalbeRex
{
    /// <summary>
    /// 品牌价格数据离线订阅管理器
    /// </summary>
    public class CYRSBrandPriceDataOfflineSubscribeManager : CDataSubscribeManager, IOfflineDataInstall
    {
        public CYRSBrandPriceDataOfflineSubscribeManager(ISysConfigRole ASysConfigRole)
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

            LoadDataFile();

            // SysData is fetched for the price-install interface type and later passed by
            // reference to ExecCommit.
            byte[] SysData = GetSysData(typeof(Albelia.PartPlatform.Common.Interfaces.IPriceInstallService));
            DataRowCollection rows = m_PublishTable.Rows;
            // The key pairs the source database name with the caller's brand ID; if no row
            // matches, the method returns false.
            DataRow r = rows.Find(new object[] { ASourceDBName, ABrandInfo.BrandID });
            byte[] RequestData = null;
            if (r != null)
            {
                RequestData = ExConvert.ToBytes(r[TPublishTable.RequestData]);
                // RequestData is passed by ref, so any change made while the brand price schema is
                // updated reaches the ExecCommit call below.
                UpdateBrandPriceSchema(ADBInfo, ref RequestData);

                Albelia.PartPlatform.Common.Interfaces.IPriceInstallService PriceSvc = GetMILETECPriceSvc(ADBInfo, EDataPublishMode.OffLine);
                if (PriceSvc != null)
                {
                    byte[] Data = ExConvert.ToBytes(r[TPublishTable.Data]);
                    // The brand ID stored in the matched row replaces the caller's value and
                    // chooses which ExecCommit overload runs.
                    ABrandInfo.BrandID = r[TPublishTable.BrandID].ToString();
                    if (CheckMethodParameters(Data))
                    {
                        // When the row's brand ID equals "all", the overload without a brand
                        // argument is used; otherwise the commit is limited to that brand.
                        if (CCommonOperation.StringEquals(ABrandInfo.BrandID, "all"))
                        {
                            PriceSvc.ExecCommit(Data, ref RequestData, ref SysData);
                        }
                        else
                        {
                            PriceSvc.ExecCommit(ABrandInfo.BrandID, Data, ref RequestData, ref SysData);
                        }
                    }
                    // Result becomes true as soon as a price service was obtained, whether or not
                    // CheckMethodParameters let ExecCommit run.
                    Result = true;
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
    }
}
