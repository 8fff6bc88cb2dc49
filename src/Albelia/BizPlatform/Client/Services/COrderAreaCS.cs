/*
 * Provides read-only client access to document areas stored on orders. The two query methods look
 * up the local user, get the remote IOrderAreaQueryService on first use, send system data by
 * reference and hand it back through TransactSysData in a finally block. Add, Remove and Save
 * refuse the change: they show a localized message and return false.
 */
using System;
using quaveTia.Client.Common;
using quaveTia.Common;

namespace Albelia.BizPlatform.Client.Services
{
    public class COrderAreaCS : CBaseClientManager, IDocAreaSvc
    {
        public COrderAreaCS(ISysConfigRole ASysConfigRole, IDataAccess ADataSvc)
            : base(ASysConfigRole, ADataSvc)
        {

        }
		/// <summary>
		/// Cached remote service. If GetServiceObject returns null, the lookup runs again on the
		/// next call.
		/// </summary>
		Albelia.BizPlatform.Common.Interfaces.IOrderAreaQueryService m_OrderAreaQuerySvc;

        private Type OrderAreaQueryObjectType
        {
            get { return typeof(Albelia.BizPlatform.Common.Interfaces.IOrderAreaQueryService); }
        }

        private Albelia.BizPlatform.Common.Interfaces.IOrderAreaQueryService FindOrderAreaQuerySvc()
        {
            if (m_OrderAreaQuerySvc == null)
            {
				m_OrderAreaQuerySvc=(Albelia.BizPlatform.Common.Interfaces.IOrderAreaQueryService)GetServiceObject(OrderAreaQueryObjectType);
            }
            return m_OrderAreaQuerySvc;
        }

        #region IDocAreaSvc ≥…‘±
        /// <summary>
        /// Returns null when there is no local user, no service, or when the call throws. The organ
        /// code comes from the local user, and errors go to the object returned by GetErrorObj(ref
        /// m_ErrorObj).
        /// </summary>
        public byte[] Load(ref IErrorMsg AErrorObj)
        {
            byte[] vdata = null;
            IUserInfo userInfo = FindLocalUserInfo();
            if (userInfo != null)
            {
                Albelia.BizPlatform.Common.Interfaces.IOrderAreaQueryService svc = FindOrderAreaQuerySvc();
                if (svc != null)
                {
                    IErrorMsg errMsg = GetErrorObj(ref m_ErrorObj);
                    Byte[] bData = GetSysData(OrderAreaQueryObjectType);
                    try
                    {
                        vdata = svc.Load(userInfo.OrganCode, ref bData);
                    }
                    catch (System.Exception ex)
                    {
                        ErrorTransact(ex, ref errMsg);
                    }
                    finally
                    {
                        // Runs in finally, so the system data is handed back even when the remote
                        // call fails.
                        TransactSysData(OrderAreaQueryObjectType, bData);
                    }
                }
            }
            return vdata;
        }

        /// <summary>
        /// Queries with the organ code the caller passes in, not the user's own, although a local
        /// user must still exist.
        /// </summary>
        public byte[] QueryAreaByDocument(string AOrganCode, string ADocumentID, ref IErrorMsg AErrorObj)
        {
            byte[] vdata = null;
            IUserInfo userInfo = FindLocalUserInfo();
            if (userInfo != null)
            {
                Albelia.BizPlatform.Common.Interfaces.IOrderAreaQueryService svc = FindOrderAreaQuerySvc();
                if (svc != null)
                {
                    IErrorMsg errMsg = GetErrorObj(ref m_ErrorObj);
                    Byte[] bData = GetSysData(OrderAreaQueryObjectType);
                    try
                    {
                        vdata = svc.QueryAreaByDocumentByOrgan(AOrganCode, ADocumentID, ref bData);
                    }
                    catch (System.Exception ex)
                    {
                        ErrorTransact(ex, ref errMsg);
                    }
                    finally
                    {
                        TransactSysData(OrderAreaQueryObjectType, bData);
                    }
                }

            }
            return vdata;
        }

        /// <summary>
        /// Areas cannot be created, removed or saved through an order, so these three methods show
        /// a message box and return false without contacting the service.
        /// </summary>
        public bool Add(ref byte[] ADocumentArea, ref IErrorMsg AErrorObj)
        {
            System.Windows.Forms.MessageBox.Show(GetLocalString("不能在订单中创建区域！"));
            return false;
        }

        public bool Remove(long ARID, ref IErrorMsg AErrorObj)
        {
            System.Windows.Forms.MessageBox.Show(GetLocalString("不能在订单中删除区域！"));
            return false;
        }

        public bool Save(byte[] Vdata, ref IErrorMsg AErrorObj)
        {
            System.Windows.Forms.MessageBox.Show(GetLocalString("不能在订单中保存区域！"));
            return false;
        }
        #endregion
    }
}
