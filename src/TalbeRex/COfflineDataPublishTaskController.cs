/*
 * Maps a publish task key to a new offline publish manager. Each recognized key yields a fresh
 * instance on every call, and an unrecognized key yields null, so callers must check the result
 * before use.
 */
using System.Security.Cryptography.X509Certificates;
using quaveTia.Common;
using Albelia.PartPlatform.Common.Interfaces;

namespace TalbeRex
{
    #region 离线数据发布管理类

    /// <summary>
    /// 功能：离线发布任务管理控制类
    /// </summary>
    public class COfflineDataPublishTaskController : CBaseClientDataManager
    {
        private string m_OPName = string.Empty;

        #region 构造函数

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="ASysConfigRole">本地服务配置角色</param>
        public COfflineDataPublishTaskController(ISysConfigRole ASysConfigRole)
            : base(ASysConfigRole)
        { 
        }

        #endregion

        #region 调用离线数据发布服务

        /// <summary>
        /// 获得离线数据发布服务
        /// </summary>
        /// <param name="AKey">服务键</param>
        /// <returns>离线数据发布服务</returns>
        #region public IOfflineDataPublish GetDataPublishService(string AKey)
        public IOfflineDataPublish GetDataPublishService(string AKey)
        {
            // Stays null when AKey matches none of the six keys; keys are tested in order and the
            // first match wins.
            IOfflineDataPublish ReturnValue = null;
            if (CCommonOperation.StringEquals(AKey, "OP_BrandConfig"))
            {
                // All six branches pass the same base-class m_SysConfigRole, so every manager
                // built here shares one configuration role.
                ReturnValue = new CBrandDataOfflinePublishManager(m_SysConfigRole);
            }
            else if (CCommonOperation.StringEquals(AKey, "OP_PartitionData"))
            {
                ReturnValue = new CBrandPartitionDataOfflinePublishManager(m_SysConfigRole);
            }
            else if (CCommonOperation.StringEquals(AKey, "OP_PriceData"))
            {
                ReturnValue = new CBrandPriceDataOfflinePublishManager(m_SysConfigRole);
            }
            else if (CCommonOperation.StringEquals(AKey, "RALLEZOBrandDataPublish"))
            {
                ReturnValue = new CYCMDataOfflinePublishManager(m_SysConfigRole);
            }
            else if (CCommonOperation.StringEquals(AKey, "BizDataPublish"))
            {
                ReturnValue = new CBizDataOfflinePublishManager(m_SysConfigRole);
            }
            else if (CCommonOperation.StringEquals(AKey, "SysDataPublish"))
            {
                ReturnValue = new CSysDataOfflinePublishManager(m_SysConfigRole);
            }

            // Returning null instead of throwing leaves the handling of unknown keys to the
            // caller.
            return ReturnValue;
        }
        #endregion

        #endregion
    }

    #endregion
}
