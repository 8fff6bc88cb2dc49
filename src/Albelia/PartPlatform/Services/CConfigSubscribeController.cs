/*
 * Forwards subscribe-side data updates and last-time requests to one lazily created
 * CBrandDataSubscribeManager. The override and interface methods all route into that manager. The
 * brand overloads pass the brand ID on to GetLocalTableLastTime, and they route commits through
 * UpdateSpecifityTable instead of UpdateLocalData.
 */
using System;
using System.Reflection.Emit;

using quaveTia.Common;
using quaveTia.Common.Data;
using Albelia.PartPlatform.Common;
using Albelia.PartPlatform.Common.Interfaces;

namespace Albelia.PartPlatform.Services
{
    /// <summary>
    /// Hands synchronized configuration commits and publish-time lookups on to the brand data
    /// subscribe manager. ASysData is passed in but never written by these methods.
    /// </summary>
    public class CConfigSubscribeController : CBaseSubscribeController, IConfigSubscribeService, IBaseSubscribeService, IService
    {
        public CConfigSubscribeController() : base(){}

        private CBrandDataSubscribeManager m_SubscribeManager;

        /// <summary>
        /// 品牌配置数据订阅管理器: created on first use with this controller's role and data access,
        /// as CPartitionSubscribeController's manager is.
        /// </summary>
        protected CBrandDataSubscribeManager GetSubscribeManager()
        {
            // The manager needs m_SysConfigRole and m_DataSvc to be set on this controller before
            // the first call. Later calls reuse the same instance.
            if (m_SubscribeManager == null)
            {
                m_SubscribeManager = new CBrandDataSubscribeManager();
                m_SubscribeManager.InitService(m_SysConfigRole, m_DataSvc);
            }
            return m_SubscribeManager;
        }

        public override void UpdateData(byte[] AData, ref byte[] ARequestTableData)
        {
            GetSubscribeManager().UpdateLocalData(AData, ref ARequestTableData);
        }

        /// <summary>
        /// A brand's config data comes one table a call (CConfigDataPublishManager.GetSourceData).
        /// </summary>
        public override void UpdateData(string ABrandID, byte[] AData, ref byte[] ARequestTableData)
        {
            // AData is first turned into a table through ExDataTable.SetData. ABrandID is not
            // passed to the manager.
            GetSubscribeManager().UpdateSpecifityTable(ExDataTable.SetData(AData), ref ARequestTableData);
        }

        public override void GetLocalTableLastTime(ref byte[] ARequestTableData)
        {
            // null is passed as the manager's second argument on this path.
            GetSubscribeManager().GetLocalTableLastTime(null, ref ARequestTableData);
        }

        public override void GetLocalTableLastTime(string ABrandID, ref byte[] ARequestTableData)
        {
            GetSubscribeManager().GetLocalTableLastTime(ABrandID, null, ref ARequestTableData);
        }

        public void ExecCommit(byte[] AData, ref byte[] ARequestTableData, ref byte[] ASysData)
        {
                // The brand-less commit goes through the UpdateData override, so a subclass that
                // overrides UpdateData changes what a commit does.
                UpdateData(AData, ref ARequestTableData);
        }

        public void GetPublishTableLastTime(String ABrandID, ref byte[] ARequestTableData, ref byte[] ASysData)
        {
            GetLocalTableLastTime(ABrandID, ref ARequestTableData);
        }

        public void GetPublishTableLastTime(ref byte[] ARequestTableData, ref byte[] ASysData)
        {
            GetLocalTableLastTime(ref ARequestTableData);
        }

        public void ExecCommit(String ABrandID, byte[] AData, ref byte[] ARequestTableData, ref byte[] ASysData)
        {
            UpdateData(ABrandID, AData, ref ARequestTableData);
        }
        int IBaseSubscribeService.Nothing()
        {
            return base.Nothing();
        }
        int IService.Nothing()
        {
            return base.Nothing();
        }
    }
}
