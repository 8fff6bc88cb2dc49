/*
 * Client wrapper for the remote organization–brand relation query service, which it fetches once
 * through GetServiceObject and then reuses. Each query follows the same pattern. It takes the
 * error object and the system data for the service type, then calls the service with that data by
 * ref. It unpacks the returned bytes with ExDataTable.SetData, routes any exception to
 * ErrorTransact, and hands the possibly updated data back to TransactSysData in finally.
 */
using System;


using quaveTia.Common;
using quaveTia.Common.Data;
using quaveTia.Client.Common;
using quaveTia.Common.Interfaces;


using Albelia.Common;


namespace TalbeRex
{
    /// <summary>
    /// 组织账套关系服务类
    /// </summary>
    public class COrganBrandCS : CBaseClientManager
    {
        #region member

        //查询
        private IOrganBrandRelationQueryService m_QuerySvc = null;
        private Type QueryServiceType = typeof(IOrganBrandRelationQueryService);


        #endregion

        /// <summary>
        /// 组织账套关系服务构造
        /// </summary>
        public COrganBrandCS(ISysConfigRole ASysConfigRole)
            : base(ASysConfigRole, null)
        { }



        private IOrganBrandRelationQueryService FindQueryService()
        {
            if (m_QuerySvc == null)
            {
                m_QuerySvc = (IOrganBrandRelationQueryService)GetServiceObject(QueryServiceType);
            }
            return m_QuerySvc;
        }

        /// <summary>
        /// 根据账套查询所属组织机构
        /// </summary>
        /// <returns>组织机构代码集合</returns>
        public ExDataTable QueryOrganByBrand(string ABrandID)
        {
            // Stays null when no service is found, the service returns nothing, or the call
            // throws.
            ExDataTable result = null;
            IOrganBrandRelationQueryService vSvc = FindQueryService();
            if (vSvc != null)
            {
                IErrorMsg errInfo = GetErrorObj(ref m_ErrorObj);
                byte[] vInfo = GetSysData(QueryServiceType);
                try
                {
                    byte[] vSource = null;
                    vSource = vSvc.QueryOrganByBrand(ABrandID, ref vInfo);
                    if (vSource != null)
                    {
                        result = ExDataTable.SetData(vSource);
                    }
                }
                catch (Exception e)
                {
                    ErrorTransact(e, ref errInfo);
                }
                finally
                {
                    // Runs even after an exception, so the system data returned by ref is handed
                    // back whenever the call was attempted.
                    TransactSysData(QueryServiceType, vInfo);
                }
            }
            return result;
        }

        /// <summary>
        /// 根据组织即构查询所属账套
        /// </summary>
        /// <returns>账套代码集合</returns>
        public ExDataTable QueryBrandByOrgan(string AOrganCode)
        {
            // Unlike QueryOrganByBrand, this starts from an empty table, so callers get an empty
            // ExDataTable rather than null when there is no service, no data or an exception.
            ExDataTable result =new ExDataTable();
            IOrganBrandRelationQueryService vSvc = FindQueryService();
            if ( vSvc!= null)
            {
                IErrorMsg errInfo = GetErrorObj(ref m_ErrorObj);
                byte[] vInfo = GetSysData(QueryServiceType);
                try
                {
                    byte[] vSource = null;
                    vSource = vSvc.QueryBrandByOrgan(AOrganCode, ref vInfo);
                    if (vSource != null)
                    {
                        result = ExDataTable.SetData(vSource);
                    }
                }
                catch (Exception e)
                {
                    ErrorTransact(e,  ref errInfo);
                }
                finally
                {
                    TransactSysData(QueryServiceType, vInfo);
                }
            }
            return result;
        }
    }
}
