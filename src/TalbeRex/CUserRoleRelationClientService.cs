/*
 * Client-side proxy for the user-role relation query service, answering which users hold a role
 * and which roles a user holds. Both queries resolve the proxy once and cache it, and they pass
 * the query-service sys data by ref. A non-null byte reply is wrapped in a new ExDataTable through
 * Vdata, and the sys data goes back through TransactSysData in finally.
 */
using System;
using quaveTia.Common;
using quaveTia.Client.Common;
using quaveTia.Common.Interfaces;
using quaveTia.Common.Data;


namespace TalbeRex
{
    public class CUserRoleRelationClientService : CBaseClientManager
    {
        private IUserRoleRelationQueryService m_QueryService;
        /// <summary>
        /// Used both to resolve the proxy and to fetch and return the sys data for every call in
        /// this class.
        /// </summary>
        protected Type QueryServiceType
        {
            get
            {
                return typeof(IUserRoleRelationQueryService);
            }
        }

        public CUserRoleRelationClientService(ISysConfigRole ASysConfigRole)
            : base(ASysConfigRole, (IDataAccess)null)
        {
        }

        /// <summary>
        /// 查询代理服务
        /// </summary>
        protected IUserRoleRelationQueryService FindQueryService()
        {
            if (m_QueryService == null)
            {
                // If resolution yields null, the field stays null and the next call tries again.
                m_QueryService = (IUserRoleRelationQueryService)GetServiceObject(this.QueryServiceType);
            }
            return m_QueryService;
        } 


        #region IUserRoleRelationQueryService 成员

        public ExDataTable QueryUserByRole(string AOrangCode, Int64 ARoleCode)
        {
            ExDataTable vResult = null;
            IUserRoleRelationQueryService vService = FindQueryService();
            if (vService != null)
            {
                IErrorMsg vIErrorObj = GetErrorObj(ref m_ErrorObj);
                byte[] vSysData = base.GetSysData(this.QueryServiceType);
                try
                {
                    byte[] vByteArray = vService.QueryUserByRole(AOrangCode, ARoleCode, ref vSysData);
                    // A null reply and a caught exception both leave the result null, so the
                    // return value alone cannot tell them apart.
                    if (vByteArray != null)
                    {
                        vResult = new ExDataTable();
                        vResult.Vdata = vByteArray;
                    }
                }
                catch (Exception E)
                {
                    this.ErrorTransact(E,ref vIErrorObj);
                }
                finally
                {
                    this.TransactSysData(this.QueryServiceType, vSysData);
                }
            }

            return vResult;
        }

        public ExDataTable QueryRoleByUser(string AOrangCode, String AUserCode)
        {
            ExDataTable vResult = null;
            IUserRoleRelationQueryService vService = FindQueryService();
            if (vService != null)
            {
                IErrorMsg vIErrorObj = GetErrorObj(ref m_ErrorObj);
                byte[] vSysData = base.GetSysData(this.QueryServiceType);
                try
                {
                    // Same flow as QueryUserByRole, keyed by user code instead of role code.
                    byte[] vByteArray = vService.QueryRoleByUser(AOrangCode, AUserCode, ref vSysData);
                    if (vByteArray != null)
                    {
                        vResult = new ExDataTable();
                        vResult.Vdata = vByteArray;
                    }
                }
                catch (Exception E)
                {
                    this.ErrorTransact(E, ref vIErrorObj);
                }
                finally
                {
                    this.TransactSysData(this.QueryServiceType, vSysData);
                }
            }

            return vResult;
        }

        #endregion
    }
}
