/*
 * Client-side gateway to the brand data service: it reads brand versions and table timestamps,
 * applies brand updates and syncs database schemas. Each public method first resolves the service
 * through FindService and fetches the system data for IBrandDataService. It passes that data by
 * ref into the call and hands it back through TransactSysData in a finally block, so the data is
 * returned even when the call throws. Exceptions go to ErrorTransact with the error object from
 * GetErrorObj. When no service is found, the method does nothing and reports nothing.
 */
using System;
using quaveTia.Common;
using Albelia.PartPlatform.Common;
using Albelia.PartPlatform.Common.Entity;
using Albelia.PartPlatform.Common.Interfaces;
using System.Windows.Forms;

namespace Albelia.PartPlatform.Client.PartService
{
    public class CBrandDataManagerService : CBasePartServer
    {
        /// <summary>
        /// This lock object is static, so FindService calls are serialized across every instance in
        /// the process, not just within one.
        /// </summary>
        private static readonly object m_Obj = new object();

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="ASysConfigRole"></param>
        public CBrandDataManagerService(ISysConfigRole ASysConfigRole, string ABrandID)
            : base(ASysConfigRole, ABrandID, null)
        {
        }

        public IBrandDataService FindService(string ABrandID)
        {
            IBrandDataService lBrandDataSvc = null;
            lock (m_Obj)
            {
                // A client's in-process service takes this manager's data service from the base,
                // which keeps the first brand's: it is found again for the brand the callers set.
                if (AppRole.AppType == EAppType.Client) m_DataSvc = null;
                lBrandDataSvc = (IBrandDataService)GetServiceObject(
                         typeof(IBrandDataService));
                // Outside client apps, a remote service reached through the ARemotingLoginer type
                // is initialized with a data service for ABrandID before it is returned.
                if (AppRole.AppType != EAppType.Client)
                {
                    CRemoteObjectConfig lRemoteConfig =
                      GetRemoteObjectConfig(typeof(IBrandDataService));
                    if (lRemoteConfig.ObjectType == ServiceComponentType.Remote
                        && lRemoteConfig.ServiceType == EServiceType.ARemotingLoginer)
                    {
                        IDataAccess lDataSvc =
                            GetDataSvc(ABrandID,
                            m_SysConfigRole,
                            lRemoteConfig,
                            ref m_ErrorObj);
                        // If no data service can be built, the service is returned without this
                        // initialization.
                        if (lDataSvc != null)
                        {
                            ((IService)lBrandDataSvc).InitService(m_SysConfigRole, lDataSvc);
                        }
                    }
                }
            }
            // The result may be null, and every caller then skips its work.
            return lBrandDataSvc;
        }

        public void GetLocalTableLastTime(string ABrandID,
            ref byte[] ARequestTableData)
        {
            IErrorMsg lErrorObj = GetErrorObj(ref m_ErrorObj);

            IBrandDataService lBrandDataSvc = FindService(ABrandID);
            if (lBrandDataSvc != null)
            {
                Type lType = typeof(IBrandDataService);
                byte[] lData = GetSysData(lType);
                // A thread abort is caught here without reaching ErrorTransact; the runtime raises
                // it again at the end of that catch block.
                try
                {
                    lBrandDataSvc.GetLocalTableLastTime(
                        ABrandID
                        , ref ARequestTableData
                        , ref lData);
                }
                catch (System.Threading.ThreadAbortException)
                {
                }
                catch (Exception E)
                {
                    ErrorTransact(E, ref lErrorObj);
                }
                finally
                {
                    TransactSysData(lType, lData);
                }
            }
        }

        public long GetBrandVersion(string ABrandID)
        {
            // The version stays 0 when no service is found or when the call throws.
            long lResult = 0;
            IErrorMsg lErrorObj = GetErrorObj(ref m_ErrorObj);
            // Only this method records the brand in m_BrandID before the service lookup.
            m_BrandID = ABrandID;
            IBrandDataService lBrandDataSvc = this.FindService(ABrandID);
            if (lBrandDataSvc != null)
            {
                Type lType = typeof(IBrandDataService);
                byte[] lData = GetSysData(lType);
                try
                {
                    lResult = lBrandDataSvc.GetBrandVersion(
                        ABrandID
                        , ref lData);
                }
                catch (Exception E)
                {
                    ErrorTransact(E, ref lErrorObj);
                }
                finally
                {
                    TransactSysData(lType, lData);
                }
            }
            return lResult;
        }

        public void UpdateLocalBrand(string ABrandID, byte[] AData,
            ref byte[] ARequestTableData)
        {
            IErrorMsg lErrorObj = GetErrorObj(ref m_ErrorObj);

            IBrandDataService lBrandDataSvc = FindService(ABrandID);
            if (lBrandDataSvc != null)
            {
                Type lType = typeof(IBrandDataService);
                byte[] lData = GetSysData(lType);
                try
                {
                    // ABrandID only selects the service; the update itself receives just the data
                    // and the request table buffer.
                    lBrandDataSvc.UpdateLocalBrand(
                        AData
                        , ref ARequestTableData
                        , ref lData);
                }
                catch (Exception E)
                {
                    ErrorTransact(E, ref lErrorObj);
                }
                finally
                {
                    TransactSysData(lType, lData);
                }
            }
        }

        public void SyncDBSchema(string ABrandID, byte[] ASchemaData)
        {
            IErrorMsg lErrorObj = GetErrorObj(ref m_ErrorObj);
            IBrandDataService lBrandDataSvc = FindService(ABrandID);
            if (lBrandDataSvc != null)
            {
                Type lType = typeof(IBrandDataService);
                byte[] lData = GetSysData(lType);
                try
                {
                    // ASchemaData is a value parameter, so if the service replaces the array
                    // through ref, the caller still holds its original reference.
                    lBrandDataSvc.SyncDBSchema(
                        ref ASchemaData
                        , ref lData);
                }
                catch (Exception E)
                {
                    ErrorTransact(E, ref lErrorObj);
                }
                finally
                {
                    TransactSysData(lType, lData);
                }
            }
        }
        
    }
}
