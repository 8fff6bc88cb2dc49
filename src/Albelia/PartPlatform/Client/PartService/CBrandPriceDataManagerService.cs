/*
 * Wraps the remote price subscription service for the client, with one method per service
 * operation. Each method resolves the service through FindService, fetches sys data bytes with
 * GetSysData, and passes them by reference into the call. Those bytes are handed back through
 * TransactSysData in a finally block, even when the call throws. Exceptions go to ErrorTransact
 * with the error object from GetErrorObj instead of escaping. When no service can be resolved,
 * nothing is sent and the method returns its default: nothing, false or 0.
 */
using System;
using System.Windows.Forms;

using quaveTia.Client.Common;
using quaveTia.Common;
using quaveTia.Common.Data;
using Albelia.PartPlatform.Common.Interfaces;


namespace Albelia.PartPlatform.Client.PartService
{
    public class CBrandPriceDataManagerService : CBaseClientManager
    {
        /// <summary>
        /// Resolved on first use by FindService and reused afterward.
        /// </summary>
        private IPriceSubscribeService m_Svc;

        public CBrandPriceDataManagerService(ISysConfigRole ASysConfigRole)
            : base(ASysConfigRole, null)
        {

        }

        public IPriceSubscribeService FindService()
        {
            if (m_Svc == null)
            {

                // A null result leaves m_Svc null, so the lookup is tried again on the next call.
                m_Svc = (IPriceSubscribeService)base.GetServiceObject(typeof(IPriceSubscribeService));
            }
            return m_Svc;
        }

        public void GetLocalTableLastTime(string ABrandID, ref byte[] ARequestTableData)
        {
            IErrorMsg lErr = GetErrorObj(ref m_ErrorObj);
            IPriceSubscribeService lService = FindService();
            if (lService != null)
            {
                Type lSvc = typeof(IPriceSubscribeService);
                byte[] lBytes = GetSysData(lSvc);
                try
                {
                    // The result reaches the caller only through ARequestTableData, which the
                    // service sets by reference.
                    lService.GetPublishTableLastTime(ABrandID, ref ARequestTableData, ref lBytes);
                }
                catch (System.Threading.ThreadAbortException)
                {
                    //ThreadAbortException BeginInvoke,thread will cause abort exception
                }
                catch (Exception e)
                {
                    // Any failure other than the abort case is recorded in the error object; the
                    // abort case records nothing, and the runtime raises it again when its catch
                    // block ends, after the finally block runs.
                    ErrorTransact(e, ref lErr);
                }
                finally
                {
                    TransactSysData(lSvc, lBytes);
                }
            }
        }

        public void ExecCommit(byte[] AData,ref byte[] ARequestTableData)
        {
            IErrorMsg lErr = GetErrorObj(ref m_ErrorObj);
            IPriceSubscribeService lService = FindService();
            if (lService != null)
            {
                Type lSvc = typeof(IPriceSubscribeService);
                byte[] lBytes = GetSysData(lSvc);
                try
                {
                    // ARequestTableData carries the service's reply back to the caller.
                    lService.ExecCommit(AData, ref ARequestTableData, ref lBytes);
                }
                catch (Exception e)
                {
                    ErrorTransact(e, ref lErr);
                }
                finally
                {
                    TransactSysData(lSvc, lBytes);
                }
            }
        }

        public void UpdateLocalBrand(byte[] AData,ref byte[] ARequestTableData)
        {
            IErrorMsg lErr = GetErrorObj(ref m_ErrorObj);
            IPriceSubscribeService lService = FindService();
            if (lService != null)
            {
                Type lSvc = typeof(IPriceSubscribeService);
                byte[] lBytes = GetSysData(lSvc);
                try
                {
                    // Calls the same ExecCommit operation as ExecCommit above, with the same
                    // arguments.
                    lService.ExecCommit(AData, ref ARequestTableData, ref lBytes);
                }
                catch (Exception e)
                {
                    ErrorTransact(e, ref lErr);
                }
                finally
                {
                    TransactSysData(lSvc, lBytes);
                }
            }
        }

        public bool RevertLocalBrandPrice(byte[] AData)
        {
            bool Result = false;
            IErrorMsg lErr = GetErrorObj(ref m_ErrorObj);
            IPriceSubscribeService lService = FindService();
            if (lService != null)
            {
                Type lSvc = typeof(IPriceSubscribeService);
                byte[] lBytes = GetSysData(lSvc);
                try
                {
                    // False is returned when the service reports false, when the call throws, and
                    // when no service is found.
                    Result= lService.RevertBrandPrice(AData, ref lBytes);
                }
                catch (Exception e)
                {
                    ErrorTransact(e, ref lErr);
                }
                finally
                {
                    TransactSysData(lSvc, lBytes);
                }
            }
            return Result;
        }

        public void SyncDBSchema(byte[] ASchemaData)
        {
            IErrorMsg lErr = GetErrorObj(ref m_ErrorObj);
            IPriceSubscribeService lService = FindService();
            if (lService != null)
            {
                Type lSvc = typeof(IPriceSubscribeService);
                byte[] lBytes = GetSysData(lSvc);
                try
                {
                    // ASchemaData is passed by reference into the service, but it is a by-value
                    // parameter of this method, so any schema the service writes back stays inside
                    // this method.
                    lService.SyncDBSchema(ref ASchemaData, ref lBytes);
                }
                catch (Exception e)
                {
                    ErrorTransact(e, ref lErr);
                }
                finally
                {
                    TransactSysData(lSvc, lBytes);
                }
            }
        }

        public long GetBrandVersion(string ABrandID)
        {
            long Result = 0;
            IErrorMsg lErr = GetErrorObj(ref m_ErrorObj);
            // The brand id is stored on the instance before the call, so it stays set even if this
            // call fails.
            this.m_BrandID = ABrandID;
            IPriceSubscribeService lService = FindService();
            if (lService != null)
            {
                // Sys data for this call and for UpdateLocalBrandVersion is fetched and returned
                // under IBrandDataService, while the other methods use IPriceSubscribeService.
                Type lSvc = typeof(IBrandDataService);
                byte[] lBytes = GetSysData(lSvc);
                try
                {
                    // 0 comes back when the service is missing or the call throws, which the
                    // caller cannot tell apart from a version of 0.
                    Result = lService.GetBrandVersion(ABrandID, ref lBytes);
                }
                catch (Exception e)
                {
                    ErrorTransact(e, ref lErr);
                }
                finally
                {
                    TransactSysData(lSvc, lBytes);
                }
            }
            return Result;
        }

        public bool UpdateLocalBrandVersion(string ABrandID,long AVersion)
        {
           bool Result = false;
            IErrorMsg lErr = GetErrorObj(ref m_ErrorObj);
            IPriceSubscribeService lService = FindService();
            if (lService != null)
            {
                Type lSvc = typeof(IBrandDataService);
                byte[] lBytes = GetSysData(lSvc);
                try
                {
                    // False means the service returned false, threw, or could not be found.
                    Result = lService.UpdateLocalBrandVersion(ABrandID,AVersion, ref lBytes);
                }
                catch (Exception e)
                {
                    ErrorTransact(e, ref lErr);
                }
                finally
                {
                    TransactSysData(lSvc, lBytes);
                }
            }
            return Result;
        }
    }
}
