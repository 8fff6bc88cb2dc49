/*
 * Applies received brand price data to the local database and reports local table timestamps,
 * through one lazily created CBrandPriceDataSubscribeManager. Each public method checks its
 * byte-array arguments with CCommonOperation.CheckMethodParameters and does nothing if the check
 * fails. When the check passes, the method reaches the manager through GetSubscribeManager. The
 * timestamp methods first resolve the local user's database info from platform config, then hand
 * it to the manager.
 */
using quaveTia.Common.Data;
using quaveTia.Common;
using Albelia.BizPlatform.Common;

namespace Albelia.BizPlatform.Services
{
    /// <summary>
    /// 品牌价格参数定制基类
    /// </summary>
    public class CBasePriceSubscribeController : CBasePriceDataSyncController
    {
        private CBrandPriceDataSubscribeManager m_SubscribeManager;

        /// <summary>
        /// 构造函数
        /// </summary>
        public CBasePriceSubscribeController()
        {
        }

        /// <summary>
        /// 获取管理对象
        /// </summary>
        /// <returns></returns>
        protected CBrandPriceDataSubscribeManager GetSubscribeManager()
        {
            // The manager is created once per controller and reused afterwards. InitService
            // therefore sees m_SysConfigRole and m_DataSvc as they were at the first call.
            if (m_SubscribeManager == null)
            {
                m_SubscribeManager = new CBrandPriceDataSubscribeManager();
                m_SubscribeManager.InitService(m_SysConfigRole, m_DataSvc);
            }
            return m_SubscribeManager;
        }

        /// <summary>
        /// 自动下发
        /// </summary>
        /// <param name="AData"></param>
        /// <param name="ARequestTableData"></param>
        public virtual void UpdateData(byte[] AData, ref byte[] ARequestTableData)
        {
            // Both byte arrays are checked. If the check fails, no data is applied and
            // ARequestTableData is left exactly as passed in.
            object[] paramValues = new object[] { AData, ARequestTableData };
            if (CCommonOperation.CheckMethodParameters(paramValues))
            {
                CBrandPriceDataSubscribeManager AManager = GetSubscribeManager();
                AManager.UpdateLocalData(AData, ref ARequestTableData);
            }
        }

        /// <summary>
        /// 手动下载
        /// </summary>
        /// <param name="ABrandID"></param>
        /// <param name="AData"></param>
        /// <param name="ARequestTableData"></param>
        public virtual void UpdateData(string ABrandID, byte[] AData, ref byte[] ARequestTableData)
        {
            // Only the byte arrays are checked here; the brand ID is not part of the check.
            object[] paramValues = new object[] { AData, ARequestTableData };
            if (CCommonOperation.CheckMethodParameters(paramValues))
            {
                CBrandPriceDataSubscribeManager AManager = GetSubscribeManager();
                AManager.UpdateLocalData(AData, ref ARequestTableData);
            }
        }

        /// <summary>
        /// 获取本地时间戳
        /// </summary>
        /// <param name="ARequestTableData"></param>
        public virtual void GetLocalTableLastTime(ref byte[] ARequestTableData)
        {
            // Only the request array is checked before the platform configuration is read.
            object[] paramValues = new object[] { ARequestTableData };
            if (CCommonOperation.CheckMethodParameters(paramValues))
            {
                // The local user is found by application name, and that user's platform config
                // supplies the DBInfo the manager reads timestamps from.
                IUserInfo LocalUser = m_SysConfigRole.UserAccountsManager.FindLocalUserInfo(m_SysConfigRole.AppName);
                CDBInfo DBInfo = m_SysConfigRole.PlatformConfigManager.GetPlatformConfig(m_SysConfigRole, LocalUser).DBInfo;
                CBrandPriceDataSubscribeManager AManager = GetSubscribeManager();
                AManager.GetLocalTableLastTime(DBInfo, ref ARequestTableData);
            }
        }

        /// <summary>
        /// 获取本地时间戳
        /// </summary>
        /// <param name="ARequestTableData"></param>
        /// <param name="ABrandID"></param>
        public virtual void GetLocalTableLastTime(string ABrandID, ref byte[] ARequestTableData)
        {
            object[] paramValues = new object[] { ARequestTableData };
            if (CCommonOperation.CheckMethodParameters(paramValues))
            {
                IUserInfo LocalUser = m_SysConfigRole.UserAccountsManager.FindLocalUserInfo(m_SysConfigRole.AppName);
                CDBInfo DBInfo = m_SysConfigRole.PlatformConfigManager.GetPlatformConfig(m_SysConfigRole, LocalUser).DBInfo;
                CBrandPriceDataSubscribeManager AManager = GetSubscribeManager();
                // This overload differs from the one above only in passing ABrandID to the manager
                // along with the same DBInfo.
                AManager.GetLocalTableLastTime(ABrandID, DBInfo, ref ARequestTableData); 
            }
        }
    }
}
