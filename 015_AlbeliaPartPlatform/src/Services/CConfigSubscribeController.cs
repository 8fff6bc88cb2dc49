using System;
using System.Reflection.Emit;

using quaveTia.Common;
using quaveTia.Common.Data;
using Albelia.PartPlatform.Common;
using Albelia.PartPlatform.Common.Interfaces;

namespace Albelia.PartPlatform.Services
{
    /// <summary>
    /// Forwards synchronized configuration commits and publish-time lookups to the base controller.
    /// ASysData is passed in but never written by these methods.
    /// </summary>
    public class CConfigSubscribeController : CBaseSubscribeController, IConfigSubscribeService, IBaseSubscribeService, IService
    {
        public CConfigSubscribeController() : base(){}

        public void ExecCommit(byte[] AData, ref byte[] ARequestTableData, ref byte[] ASysData)
        {
                UpdateData(AData, ref ARequestTableData);
        }

        /// <summary>
        /// The brand overload limits the last-time lookup to that brand. The other overload has no
        /// brand filter.
        /// </summary>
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
