/*
 * Chooses and builds the offline data install service for a subscription key.
 * GetDataInstallService compares the key against six fixed key strings with
 * CCommonOperation.StringEquals and creates the matching manager. Each manager receives the
 * m_SysConfigRole that the constructor handed to the base class.
 */
using System.Windows.Forms;
using quaveTia.Common;
namespace TalbeRex
{
    public class COfflineDataSubscribeTaskController : CBaseClientDataManager
    {
        private string m_OPName = string.Empty;

        public COfflineDataSubscribeTaskController(ISysConfigRole ASysConfigRole) : base(ASysConfigRole)
        {
            
        }

        //业务数据订阅管理
        public IOfflineDataInstall GetDataInstallService(string AKey)
        {
            // Stays null when the key matches none of the six strings, so an unknown key gives the
            // caller null rather than an exception. Each matching call builds a new manager
            // instance.
            IOfflineDataInstall AResult = null;

            if (CCommonOperation.StringEquals(AKey, "OS_BizData"))
            {
                AResult = new CBizDataOfflineSubscribeManager(m_SysConfigRole);
            }
            else if (CCommonOperation.StringEquals(AKey, "OS_SysData"))
            {
                AResult = new CSysDataOfflineSubscribeManager(m_SysConfigRole);
            }
            else if (CCommonOperation.StringEquals(AKey, "OS_PriceData"))
            {
                AResult = new CYRSBrandPriceDataOfflineSubscribeManager(m_SysConfigRole);
            }
            else if (CCommonOperation.StringEquals(AKey, "OS_BrandConfig"))
            {
                AResult = new CBrandConfigDataOfflineSubscribeManager(m_SysConfigRole);
            }
            else if (CCommonOperation.StringEquals(AKey, "OS_PartitionData"))
            {
                AResult = new CBrandPartitionDataOfflineSubscribeManager(m_SysConfigRole);
            }
            else if (CCommonOperation.StringEquals(AKey, "RALLEZOBrandDataSubscribe"))
            {
                AResult = new CYCMDataOfflineSubscribeManager(m_SysConfigRole);
            }

            return AResult;
        }
    }
}
