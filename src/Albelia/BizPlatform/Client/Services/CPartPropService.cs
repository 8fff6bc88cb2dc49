/*
 * Forwards part property add, query and save calls unchanged to the remote IPartPropService
 * resolved in the constructor; that service reports errors through the caller's CErrorMsg.
 */
using System.Runtime.InteropServices;

using quaveTia.Common;
using quaveTia.Client.Common;
using Albelia.BizPlatform.Common;
using Albelia.BizPlatform.Common.Interfaces;

namespace Albelia.BizPlatform.Client.Services
{
    /// <summary>
    /// 部件属性服务
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public class CPartPropService : CBaseClientManager, IPartPropService, IService
    {
        private IPartPropService m_PartPropServ;

        #region  构造

        // 带缺省值的构造函数
        private CPartPropService()
        {
        }

        public CPartPropService(ISysConfigRole ASysConfigRole, IDataAccess ADataSvc)
            : base(ASysConfigRole, ADataSvc)
        {
            // Resolved once; the forwarding methods call it without a null check, so construction
            // must find the service.
            m_PartPropServ = (IPartPropService)GetServiceObject(typeof(IPartPropService));
        }

        #endregion

        #region IPartPropService 成员

        public bool Add(ref byte[] AVdata, ref CErrorMsg AErrorObj)
        {
            return m_PartPropServ.Add(ref AVdata, ref AErrorObj);
        }

        public byte[] QueryPartProp(string APartID, ref CErrorMsg AErrorObj)
        {
            return m_PartPropServ.QueryPartProp(APartID, ref AErrorObj);
        }

        public bool Save(byte[] AVdata, ref CErrorMsg AErrorObj)
        {
            return m_PartPropServ.Save(AVdata, ref AErrorObj);
        }

        #endregion

        /// <summary>
        /// Explicit IService member that returns the base Nothing result.
        /// </summary>
        int IService.Nothing()
        {
            return base.Nothing();
        }
    }
}
