/*
 * Client-side proxy for department and post data. Each public method resolves a remote service,
 * cached lazily per instance, and forwards the call with the arguments it was given. Maintenance
 * calls (BatchSave, Add, Remove, Save) go to IDeptPostManagerService, and reads (Load, Select and
 * the three Query methods) go to IDeptPostQueryService. Every call follows one pattern: take the
 * error object and the system data kept for that service type, call the service, hand any
 * exception to ErrorTransact, and in finally pass the system data, possibly changed by the
 * service, back through TransactSysData. When the service cannot be found, the method returns
 * false or null without calling anything.
 */
using System;
using System.Collections.Generic;
using quaveTia.Common;
using quaveTia.Client.Common;
using quaveTia.Common.Data;
using quaveTia.Common.Interfaces;

namespace TalbeRex
{
    public class CDepartmentPostCS : CBaseClientManager
    {
        private IDeptPostManagerService m_ManagerSvc;
        private IDeptPostQueryService m_QuerySvc;

        /// <summary>
        /// The Type is the key for GetServiceObject and also for GetSysData and TransactSysData. As
        /// a result, all manager calls share one system-data slot and all query calls share
        /// another.
        /// </summary>
        private Type MangerServiceType
        {
            get { return typeof(IDeptPostManagerService); }
        }
        private Type QueryServiceType
        {
            get { return typeof(IDeptPostQueryService); }
        }
        public CDepartmentPostCS(ISysConfigRole ASysConfigRole)
            : base(ASysConfigRole, null)
        {
        }
        /// <summary>
        /// 获取维护服务
        /// </summary>
        /// <returns></returns>
        private IDeptPostManagerService FindManagerService()
        {
            // The lookup runs only while the field is null. A failed lookup is retried on the next
            // call, while a found service is reused for the life of this object.
            if (m_ManagerSvc == null)
            {
                m_ManagerSvc =
                    (IDeptPostManagerService)GetServiceObject(MangerServiceType);
            }
            return m_ManagerSvc;
        }
        /// <summary>
        /// 获取查询服务
        /// </summary>
        /// <returns></returns>
        private IDeptPostQueryService FindQueryService()
        {
            if (m_QuerySvc == null)
            {
                m_QuerySvc =
                    (IDeptPostQueryService)GetServiceObject(QueryServiceType);
            }
            return m_QuerySvc;
        }
        /// <summary>
        /// 批量保存
        /// </summary>
        /// <param name="AData"></param>
        /// <returns></returns>
        public bool BatchSave(ref byte[] AData)
        {
            // The result stays false when no service is found or the call throws, so false alone
            // does not tell those cases apart from a service that reported failure.
            bool l_Result = false;
            IDeptPostManagerService l_Svc = FindManagerService();
            if (l_Svc != null)
            {
                // The error object is fetched before the call, so the catch block has one to pass
                // to ErrorTransact.
                IErrorMsg l_ErrorObj = GetErrorObj(ref m_ErrorObj);
                byte[] l_Sysdata = GetSysData(MangerServiceType);

                try
                {
                    // AData is passed by ref, so after the call the caller's variable holds
                    // whatever array the service left in it.
                    l_Result = l_Svc.BatchSave(
                        ref AData, ref l_Sysdata);
                }
                catch (Exception e)
                {
                    ErrorTransact(e, ref l_ErrorObj);
                }
                finally
                {
                    // This runs even after an exception, so system data changed by the service is
                    // always handed back before the method returns.
                    TransactSysData(MangerServiceType, l_Sysdata);
                }
            }
            return l_Result;
        }
        /// <summary>
        /// Follows the same steps as BatchSave but calls the service's Add. AData is again passed
        /// by ref, so the caller sees any array the service returns.
        /// </summary>
        public bool Add(ref byte[] AData)
        {
            bool l_Result = false;
            IDeptPostManagerService l_Svc = FindManagerService();
            if (l_Svc != null)
            {
                IErrorMsg l_ErrorObj = GetErrorObj(ref m_ErrorObj);
                byte[] l_Sysdata = GetSysData(MangerServiceType);

                try
                {
                    l_Result = l_Svc.Add(
                        ref AData, ref l_Sysdata);
                }
                catch (Exception e)
                {
                    ErrorTransact(e, ref l_ErrorObj);
                }
                finally
                {
                    TransactSysData(MangerServiceType, l_Sysdata);
                }
            }
            return l_Result;
        }
        /// <summary>
        /// Remove and Save take AData by value, so nothing the service puts back in it reaches the
        /// caller; only the bool result and the system data return.
        /// </summary>
        public bool Remove(byte[] AData)
        {
            bool l_Result = false;
            IDeptPostManagerService l_Svc = FindManagerService();
            if (l_Svc != null)
            {
                IErrorMsg l_ErrorObj = GetErrorObj(ref m_ErrorObj);
                byte[] l_Sysdata = GetSysData(MangerServiceType);

                try
                {
                    l_Result = l_Svc.Remove(
                        AData, ref l_Sysdata);
                }
                catch (Exception e)
                {
                    ErrorTransact(e, ref l_ErrorObj);
                }
                finally
                {
                    TransactSysData(MangerServiceType, l_Sysdata);
                }
            }
            return l_Result;
        }
        public bool Save(byte[] AData)
        {
            bool l_Result = false;
            IDeptPostManagerService l_Svc = FindManagerService();
            if (l_Svc != null)
            {
                IErrorMsg l_ErrorObj = GetErrorObj(ref m_ErrorObj);
                byte[] l_Sysdata = GetSysData(MangerServiceType);

                try
                {
                    l_Result = l_Svc.Save(
                        AData, ref l_Sysdata);
                }
                catch (Exception e)
                {
                    ErrorTransact(e, ref l_ErrorObj);
                }
                finally
                {
                    TransactSysData(MangerServiceType, l_Sysdata);
                }
            }
            return l_Result;
        }
        /// <summary>
        /// Returns null when no query service is found or the call throws; otherwise it returns the
        /// service's bytes unchanged.
        /// </summary>
        public byte[] Load()
        {
            byte[] l_Result = null;
            IDeptPostQueryService l_Svc = FindQueryService();
            if (l_Svc != null)
            {
                IErrorMsg l_ErrorObj = GetErrorObj(ref m_ErrorObj);
                byte[] l_Sysdata = GetSysData(QueryServiceType);

                try
                {

                    l_Result = l_Svc.Load(ref l_Sysdata);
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
        /// AOrganCode is forwarded unchanged, and the selection happens on the service side. The
        /// result is raw bytes, not a table.
        /// </summary>
        public byte[] Select(string AOrganCode)
        {
            byte[] l_Result = null;
            IDeptPostQueryService l_Svc = FindQueryService();
            if (l_Svc != null)
            {
                IErrorMsg l_ErrorObj = GetErrorObj(ref m_ErrorObj);
                byte[] l_Sysdata = GetSysData(QueryServiceType);

                try
                {

                    l_Result = l_Svc.Select(AOrganCode, ref l_Sysdata);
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
        /// The service replies with bytes, which ExDataTable.SetData turns into a table. An
        /// exception during that conversion is caught like a service error, leaving the result
        /// null.
        /// </summary>
        public ExDataTable QueryEmployeeByDept(string AOrganCode, string ADeptCode)
        {
            ExDataTable l_Result = null;
            IDeptPostQueryService l_Svc = FindQueryService();
            if (l_Svc != null)
            {
                IErrorMsg l_ErrorObj = GetErrorObj(ref m_ErrorObj);
                byte[] l_Sysdata = GetSysData(QueryServiceType);
                try
                {
                    byte[] l_AData = null;
                    l_AData = l_Svc.QueryEmployeeByDept(AOrganCode, ADeptCode, ref l_Sysdata);

                    l_Result = ExDataTable.SetData(l_AData);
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
        /// This is the same flow as QueryEmployeeByDept, with APostCode passed as an extra filter
        /// to the service.
        /// </summary>
        public ExDataTable QueryEmployeeByPost(string AOrganCode, string ADeptCode, string APostCode)
        {
            ExDataTable l_Result = null;
            IDeptPostQueryService l_Svc = FindQueryService();
            if (l_Svc != null)
            {
                IErrorMsg l_ErrorObj = GetErrorObj(ref m_ErrorObj);
                byte[] l_Sysdata = GetSysData(QueryServiceType);
                try
                {
                    byte[] l_AData = null;
                    l_AData = l_Svc.QueryEmployeeByPost(AOrganCode, ADeptCode, APostCode, ref l_Sysdata);

                    l_Result = ExDataTable.SetData(l_AData);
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
        /// This is the same flow as QueryEmployeeByDept, but it calls QueryPostByDept and returns
        /// its bytes converted to a table.
        /// </summary>
        public ExDataTable QueryPostByDept(string AOrganCode, string ADeptCode)
        {
            ExDataTable l_Result = null;
            IDeptPostQueryService l_Svc = FindQueryService();
            if (l_Svc != null)
            {
                IErrorMsg l_ErrorObj = GetErrorObj(ref m_ErrorObj);
                byte[] l_Sysdata = GetSysData(QueryServiceType);
                try
                {
                    byte[] l_AData = null;
                    l_AData = l_Svc.QueryPostByDept(AOrganCode, ADeptCode, ref l_Sysdata);

                    l_Result = ExDataTable.SetData(l_AData);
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
