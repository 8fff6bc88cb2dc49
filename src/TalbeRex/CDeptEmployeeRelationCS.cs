/*
 * Client-side proxy that queries which departments an employee belongs to, and which employees
 * belong to a department or to one post within it. Each query lazily resolves
 * IDeptEmployeeRelationQueryService and sends the system data stored for that service type. It
 * then converts the returned bytes into an ExDataTable and hands the system data back in finally.
 * A missing service, a null reply or an exception all lead to a null result, and exceptions are
 * passed to ErrorTransact.
 */
using System;
using quaveTia.Common;
using quaveTia.Client.Common;
using quaveTia.Common.Data;
using quaveTia.Common.Interfaces;

namespace TalbeRex
{
    public class CDeptEmployeeRelationCS : CBaseClientManager
    {
        private IDeptEmployeeRelationManagerService m_ManagerSvc;
        private IDeptEmployeeRelationQueryService m_QuerySvc;

        /// <summary>
        /// The Type is the key for both GetServiceObject and the system data passed to GetSysData
        /// and TransactSysData.
        /// </summary>
        private Type MangerServiceType
        {
            get { return typeof(IDeptEmployeeRelationManagerService); }
        }
        private Type QueryServiceType
        {
            get { return typeof(IDeptEmployeeRelationQueryService); }
        }
        public CDeptEmployeeRelationCS(ISysConfigRole ASysConfigRole)
            : base(ASysConfigRole, null)
        {
        }
        /// <summary>
        /// 获取维护服务
        /// </summary>
        /// <returns></returns>
        private IDeptEmployeeRelationManagerService FindManagerService()
        {
            if (m_ManagerSvc == null)
            {
                m_ManagerSvc =
                    (IDeptEmployeeRelationManagerService)GetServiceObject(MangerServiceType);
            }
            return m_ManagerSvc;
        }
        /// <summary>
        /// 获取查询服务
        /// </summary>
        /// <returns></returns>
        private IDeptEmployeeRelationQueryService FindQueryService()
        {
            // The lookup runs only while the field is null, so a found service is reused and a
            // failed lookup is retried on the next call.
            if (m_QuerySvc == null)
            {
                m_QuerySvc =
                    (IDeptEmployeeRelationQueryService)GetServiceObject(QueryServiceType);
            }
            return m_QuerySvc;
        }
        public ExDataTable QueryDeptByEmployee(string AOrganCode, string AEmployeeCode)
        {
            // A null result covers three cases: no service, a null reply, or an exception during
            // the call or the conversion.
            ExDataTable l_Result = null;
            IDeptEmployeeRelationQueryService l_Svc = FindQueryService();
            if (l_Svc != null)
            {
                IErrorMsg l_ErrorObj = GetErrorObj(ref m_ErrorObj);
                byte[] l_Sysdata = GetSysData(QueryServiceType);
                try
                {
                    byte[] l_AData = null;
                    l_AData = l_Svc.QueryDeptByEmployee(AOrganCode, AEmployeeCode, ref l_Sysdata);
                    // A null reply is left as a null result instead of being passed to SetData.
                    if (l_AData != null)
                    {
                        l_Result = ExDataTable.SetData(l_AData);
                    }
                }
                catch (Exception e)
                {
                    ErrorTransact(e, ref l_ErrorObj);
                }
                finally
                {
                    // This runs after both success and failure, so system data the service updated
                    // is always returned to the base class.
                    TransactSysData(QueryServiceType, l_Sysdata);
                }
            }
            return l_Result;
        }
        public ExDataTable QueryEmpByDept(string AOrganCode, string ADeptCode)
        {
            ExDataTable l_Result = null;
            IDeptEmployeeRelationQueryService l_Svc = FindQueryService();
            if (l_Svc != null)
            {
                IErrorMsg l_ErrorObj = GetErrorObj(ref m_ErrorObj);
                byte[] l_Sysdata = GetSysData(QueryServiceType);
                try
                {
                    byte[] l_AData = null;
                    l_AData = l_Svc.QueryEmpByDept(AOrganCode, ADeptCode, ref l_Sysdata);
                    if (l_AData != null)
                    {
                        l_Result = ExDataTable.SetData(l_AData);
                    }
                }
                catch (Exception e)
                {
                    ErrorTransact(e, ref l_ErrorObj);
                }
                finally
                {
                    TransactSysData(QueryServiceType, l_Sysdata);
                }
            }
            return l_Result;
        }
        /// <summary>
        /// APostCode narrows the department query to employees of one post within that department.
        /// </summary>
        public ExDataTable QueryEmpByDeptPost(string AOrganCode, string ADeptCode, string APostCode)
        {
            ExDataTable l_Result = null;
            IDeptEmployeeRelationQueryService l_Svc = FindQueryService();
            if (l_Svc != null)
            {
                IErrorMsg l_ErrorObj = GetErrorObj(ref m_ErrorObj);
                byte[] l_Sysdata = GetSysData(QueryServiceType);
                try
                {
                    byte[] l_AData = null;
                    l_AData = l_Svc.QueryEmpByDeptPost(AOrganCode, ADeptCode, APostCode, ref l_Sysdata);
                    if (l_AData != null)
                    {
                        l_Result = ExDataTable.SetData(l_AData);
                    }
                }
                catch (Exception e)
                {
                    ErrorTransact(e, ref l_ErrorObj);
                }
                finally
                {
                    TransactSysData(QueryServiceType, l_Sysdata);
                }
            }
            return l_Result;
        }
    }
}
