/*
 * Obtains publish data for a brand from the local price publish service, which is fetched through
 * the base class and cached. Each request passes the system data blob by reference and hands the
 * possibly updated blob back through TransactSysData.
 */
using System;

using quaveTia.Common;
using quaveTia.Common.Data;
using Albelia.BizPlatform.Common.Interfaces;

namespace Albelia.PartPlatform.Client
{
    public class CLocalPriceService : CBasePriceManager
    {
        private ILocalPricePublishService m_ManagerSvc;


        private Type ManagerObjectType
        {
            get { return typeof(ILocalPricePublishService); }
        }

        public CLocalPriceService(ISysConfigRole ASysConfigRole, string ABrandID)
            : base(ASysConfigRole, ABrandID, null)
        {
            this.m_IsOutputLog = true;
        }

        private ILocalPricePublishService FindLocalPriceService()
        {
            if (m_ManagerSvc == null)
            {
                // Looked up only on first use; a null result is looked up again on the next call.
                m_ManagerSvc = (ILocalPricePublishService)GetServiceObject(ManagerObjectType);
            }
            return m_ManagerSvc;
        }

        public byte[] GetPublishData(string ABrandID, ExDataTable AEnableTable)
        {
            byte[] vData = null;
            ILocalPricePublishService vManagerSvc = FindLocalPriceService();
            if (vManagerSvc != null)
            {
                byte[] vSysData = GetSysData(ManagerObjectType);
                try
                {
                    // TransactSysData in the finally block receives vSysData even when this call
                    // throws; with no service found, GetPublishData returns null.
                    vData = vManagerSvc.GetPublishData(ABrandID, AEnableTable.Vdata, ref vSysData);
                }
                finally
                {
                    this.TransactSysData(this.ManagerObjectType, vSysData);
                }
            }
            return vData;
        }
    }
}
