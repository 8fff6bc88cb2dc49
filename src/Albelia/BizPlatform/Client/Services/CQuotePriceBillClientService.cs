/*
 * Creates quote bills (plain, by area or by sort) and runs report queries by forwarding calls to
 * server-side services found through the base client manager. Each public method fetches a lazily
 * cached service, reads a system data packet with GetSysData and passes it by reference into the
 * service call. It hands the packet back through TransactSysData in a finally block. Exceptions
 * raised inside the try go to ErrorTransact, and the method otherwise falls back to an empty
 * string or null.
 */
using System;
using Albelia.BizPlatform.Common.Interfaces;
using quaveTia.Common;
using quaveTia.Common.Interfaces;
using quaveTia.Common.Data;

namespace Albelia.BizPlatform.Client.Services
{
    /// <summary>
    /// 报价单管理器客户端
    /// </summary>
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class CQuotePriceBillClientService : quaveTia.Client.Common.CBaseClientManager
    {
        /// <summary>
        /// 报价单服务
        /// </summary>
        private IQuotePriceBillService m_QuoteSvc;

        /// <summary>
        /// 报表服务
        /// </summary>
        private IReportService m_ReportSvc;

        /// <summary>
        /// 获取管理器对象类型
        /// </summary>
        private Type ManagerObjectType
        {
            // Every public method here, the report query included, keys GetSysData and
            // TransactSysData with this quote-bill service type.
            get
            {
                return typeof(IQuotePriceBillService);
            }
        }

        /// <summary>
        /// 无参数构造
        /// </summary>
        private CQuotePriceBillClientService()
        {

        }

        /// <summary>
        /// 有参数构造
        /// </summary>
        /// <param name="ASysConfigRole">系统配置对象</param>
        /// <param name="ADataSvc">数据服务</param>
        public CQuotePriceBillClientService(ISysConfigRole ASysConfigRole, IDataAccess ADataSvc)
            : base(ASysConfigRole, ADataSvc)
        {

        }

        /// <summary>
        /// 查找服务
        /// </summary>
        /// <returns></returns>
        private IQuotePriceBillService FindSvc()
        {
            // The first non-null GetServiceObject result is cached in m_QuoteSvc; a null result is
            // not cached, so the next call tries again.
            if (m_QuoteSvc == null)
            {
                m_QuoteSvc = (IQuotePriceBillService)GetServiceObject(typeof(IQuotePriceBillService));
            }
            return m_QuoteSvc;
        }
        /// <summary>
        /// 查找报表服务
        /// </summary>
        /// <returns></returns>
        private IReportService FindReportSvc()
        {
            // Uses the same caching as FindSvc, but for the report service, kept in its own field.
            if (m_ReportSvc == null)
            {
                m_ReportSvc = (IReportService)GetServiceObject(typeof(IReportService));
            }
            return m_ReportSvc;
        }
        #region IQuotePriceBillClientService 成员

        /// <summary>
        /// 创建报价单
        /// </summary>
        /// <param name="AQuoteBillID">报价单ID</param>
        /// <param name="ADocID">估价文档ID</param>
        public string CreateQuotePriceBill(string AQuoteBillID, string ADocID)
        {
            // Defaults to an empty string, returned when no service is found, when the call
            // throws, or when it yields null or empty, so a normal return is never null.
            string ret = string.Empty;
            IQuotePriceBillService server = FindSvc();
            if (server != null)
            {
                IErrorMsg err = GetErrorObj(ref m_ErrorObj);
                // The packet is passed by ref, so the service may replace it; the finally block
                // passes whichever array is current back to TransactSysData.
                byte[] data = GetSysData(ManagerObjectType);
                try
                {
                    string Result = server.CreateQuotePriceBill(AQuoteBillID, ADocID, ref data);
                    // A null or empty result leaves ret as string.Empty; for example, a null from
                    // the service still returns "".
                    if (!string.IsNullOrEmpty(Result))
                    {
                        ret = Result;
                    }
                }
                catch (Exception un)
                {
                    // Errors are handed to ErrorTransact together with the error object obtained
                    // before the call, instead of propagating from this catch.
                    ErrorTransact(un, ref err);
                }
                finally
                {
                    TransactSysData(ManagerObjectType, data);
                }
            }
            return ret;
        }
        /// <summary>
        /// 按区域创建报价单
        /// </summary>
        /// <param name="AQuoteBillID">报价单ID</param>
        /// <param name="ADocID">估价文档ID</param>
        /// <returns>估价方案ID</returns>
        public string CreateQuotePriceBillByArea(string AQuoteBillID, string ADocID)
        {
            // Follows the same flow as CreateQuotePriceBill but calls the by-area service method,
            // with the same empty-string default on any failure.
            string ret = string.Empty;
            IQuotePriceBillService server = FindSvc();
            if (server != null)
            {
                IErrorMsg err = GetErrorObj(ref m_ErrorObj);
                byte[] data = GetSysData(ManagerObjectType);
                try
                {
                    string Result = server.CreateQuotePriceBillByArea(AQuoteBillID, ADocID, ref data);
                    if (!string.IsNullOrEmpty(Result))
                    {
                        ret = Result;
                    }
                }
                catch (Exception un)
                {
                    ErrorTransact(un, ref err);
                }
                finally
                {
                    TransactSysData(ManagerObjectType, data);
                }
            }
            return ret;
        }

        /// <summary>
        /// 按分类创建报价单
        /// </summary>
        /// <param name="AQuoteBillID">报价单ID</param>
        /// <param name="ADocID">估价文档ID</param>
        /// <returns>估价方案ID</returns>
        public string CreateQuotePriceBillBySort(string AQuoteBillID, string ADocID)
        {
            // Follows the same flow for the by-sort variant, with identical defaults and error
            // handling.
            string ret = string.Empty;
            IQuotePriceBillService server = FindSvc();
            if (server != null)
            {
                IErrorMsg err = GetErrorObj(ref m_ErrorObj);
                byte[] data = GetSysData(ManagerObjectType);
                try
                {
                    string Result = server.CreateQuotePriceBillBySort(AQuoteBillID, ADocID, ref data);
                    if (!string.IsNullOrEmpty(Result))
                    {
                        ret = Result;
                    }
                }
                catch (Exception un)
                {
                    ErrorTransact(un, ref err);
                }
                finally
                {
                    TransactSysData(ManagerObjectType, data);
                }
            }
            return ret;
        }
        /// <summary>
        /// 报价单打印数据查询
        /// </summary>
        /// <param name="ASQL"></param>
        /// <param name="AParams"></param>
        /// <returns></returns>
        public IClientDataTable Select(string ASQL, IDataParameterList AParams)
        {
            // Unlike the create methods, this defaults to null: no report service, a thrown call,
            // a null result array or a failed table conversion all return null.
            IClientDataTable ret = null;
            IReportService res = FindReportSvc();
            if (res != null)
            {
                IErrorMsg err = GetErrorObj(ref m_ErrorObj);
                byte[] ClientData = GetSysData(ManagerObjectType);
                try
                {
                    // Packing happens inside the try, so a failure while packing the parameters is
                    // handled like a failed service call.
                    byte[] AParamList = AParams.GetDataPacker();
                    byte[] Result = res.Select(ASQL,AParamList, ref ClientData);
                    if (Result != null)
                    {
                        // The returned bytes are rebuilt into an ExDataTable and wrapped in a
                        // CClientDataTable; a null table from SetData leaves ret null.
                        ExDataTable dt = ExDataTable.SetData(Result);
                        if (dt != null)
                        {
                            ret = new CClientDataTable(dt);
                        }
                    }
                }
                catch (Exception un)
                {
                    ErrorTransact(un, ref err);
                }
                finally
                {
                    TransactSysData(ManagerObjectType, ClientData);
                }
            }
            return ret;
        }
        #endregion
    }
}
