/*
 * Client proxy to the server-side IReportService. It resolves the service object once and wraps
 * each of its two remote calls in the same exchange of system data. Before a call, GetSysData
 * fills a buffer that the server may replace through the ref argument. In finally, TransactSysData
 * processes whatever buffer came back and TransactServerMessage runs, even after an exception.
 * Exceptions go to ErrorTransact, and the method then returns null instead of throwing.
 */
using System;
using quaveTia.Common;
using Albelia.BizPlatform.Common.Interfaces;
using quaveTia.Client.Common;


//系统业务报表组
namespace TalbeRex
{
    public class CReportCS : CBaseClientManager
    {
        /// <summary>
        /// Cached server service, filled by the first FindSvc call that succeeds.
        /// </summary>
        IReportService m_ReportSvc;
        /// <summary>
        /// Key that selects which system data is sent and handled for these calls.
        /// </summary>
        protected System.Type QueryObjectType
        {
            get
            {
                return typeof(IReportService);
            }
        }

        public CReportCS(ISysConfigRole ASysConfigRole)
            : base(ASysConfigRole, null)
        {
        }

        /// <summary>
        /// If GetServiceObject returns null, nothing is cached and the next call tries again.
        /// </summary>
        protected IReportService FindSvc()
        {
            if (this.m_ReportSvc == null)
            {
                this.m_ReportSvc = (IReportService)(this.GetServiceObject(typeof(IReportService)));
            }
            return this.m_ReportSvc;
        }

        /// <summary>
        /// 查询报表数据
        /// </summary>
        /// <param name="AOrganCode">机构id</param>
        /// <param name="AReportID">报表id</param>
        /// <param name="ARightObjectKey">权限对象</param>
        /// <param name="AParams">报表参数</param>
        /// <returns></returns>
        public byte[] AskTable(string AOrganCode,int AReportID, string ARightObjectKey, IDataParameterList AParams)
        {
            // Returns the server's serialized data set, or null when the service is unavailable or
            // the call throws.
            byte[] Result = null;
            byte[] BufferSysData = null;
            IErrorMsg LError = this.GetErrorObj(ref m_ErrorObj);
            try
            {
                IReportService ReportService = this.FindSvc();
                if (ReportService != null)
                {
                    BufferSysData = this.GetSysData(this.QueryObjectType);
                    // The parameters are serialized with GetDataPacker for the remote call.
                    Result = ReportService.AskTable(AOrganCode,AReportID,ARightObjectKey, AParams.GetDataPacker(), ref BufferSysData);
                }
            }
            catch (Exception ErrorW)
            {
                this.ErrorTransact(ErrorW, ref LError);
            }
            finally
            {
                this.TransactSysData(this.QueryObjectType, BufferSysData);
                this.TransactServerMessage();
            }
            return Result;
        }

        /// <summary>
        /// 初始化所有的报表，根据organ_code。
        /// </summary>
        /// <param name="AOrganCode"></param>
        /// <returns></returns>
        public byte[] QueryReportList(string AOrganCode)
        {
            // Returns the serialized report list for the organ, or null when the service is
            // unavailable or the call throws.
            byte[] Result = null;
            byte[] BufferSysData = null;
            IErrorMsg LError = this.GetErrorObj(ref m_ErrorObj);
            try
            {
                IReportService Svc = this.FindSvc();
                if (Svc != null)
                {
                    BufferSysData = this.GetSysData(this.QueryObjectType);
                    // BufferSysData is passed by ref, so the finally block handles whatever the
                    // server put in it.
                    Result = Svc.AskTableList(AOrganCode, ref BufferSysData);
                }
            }
            catch (Exception ErrorW)
            {
                this.ErrorTransact(ErrorW, ref LError);
            }
            finally
            {
                this.TransactSysData(this.QueryObjectType, BufferSysData); //处理服务器端发过来的数据。
                this.TransactServerMessage();
            }
            return Result;
        }
    }
}
