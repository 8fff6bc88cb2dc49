/*
 * Fetches the brand list through a service resolved by the IBrandQuserySserviceForUser interface
 * type. The service is looked up once and cached. Load gets the system data for that type and
 * passes it by ref to QueryBrandList, then turns the returned bytes into an ExDataTable.
 * Exceptions go to ErrorTransact, and the system data is always handed back in finally. Load
 * returns null when no service is found or the call throws.
 */
namespace TalbeRex
{
    using System;
    using quaveTia.Common;
    using quaveTia.Common.Data;
    using quaveTia.Common.Interfaces;
    using quaveTia.Client.Common;
    using Albelia.Common;

    public class CBrandManagerCS : CBaseClientManager
    {

        private IBrandQuserySserviceForUser m_QuerySvc;

        private Type QueryServiceType
        {
            get
            {
                return typeof(IBrandQuserySserviceForUser);
            }
        }

        public CBrandManagerCS(ISysConfigRole ASysConfigRole)
            : base(ASysConfigRole, null)
        {


        }


        private IBrandQuserySserviceForUser FindQueryService()
        {
            // The cache fills only with a non-null result, so a failed lookup is tried again on
            // the next call.
            if (this.m_QuerySvc == null)
            {
                this.m_QuerySvc = (IBrandQuserySserviceForUser)this.GetServiceObject(this.QueryServiceType);
            }
            return this.m_QuerySvc;
        }

        /// <summary>
        /// 装配数据
        /// </summary>
        /// <returns></returns>
        public ExDataTable Load()
        {
            ExDataTable result_value = null;
            IBrandQuserySserviceForUser service = this.FindQueryService();
            if (service != null)
            {
                IErrorMsg errorObj = this.GetErrorObj(ref this.m_ErrorObj);
                Byte[] sysData = this.GetSysData(this.QueryServiceType);
                try
                {
                    Byte[] buffer = service.QueryBrandList(ref sysData);
                    result_value = ExDataTable.SetData(buffer);
                }
                catch (Exception e)
                {
                    this.ErrorTransact(e, ref errorObj);
                }
                finally
                {
                    // Runs even when the query throws, so the system data taken above is always
                    // handed back.
                    this.TransactSysData(this.QueryServiceType, sysData);
                }
            }
            return result_value;
        }
    }
}
