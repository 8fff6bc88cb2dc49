/*
 * Client-side proxy that forwards user queries and user, group and role management calls to remote
 * services resolved by interface type. Each public method follows one pattern: resolve and cache
 * the service proxy, fetch the sys data for that service type, and call the service with that sys
 * data by ref. The reply is then converted, and the finally block hands the possibly updated sys
 * data back through TransactSysData. Exceptions are caught and passed with the shared error object
 * to ErrorTransact, so a failed call leaves the method's default result of null or false.
 */
using System;
using System.Collections.Generic;
using quaveTia.Common;
using quaveTia.Client.Common;
using Albelia.Common;
using quaveTia.Common.Interfaces;
using quaveTia.Common.Data;

namespace TalbeRex
{
    public class CUserClientService : CBaseClientManager
    {
        /// <summary>
        /// Both proxies start null and are resolved on first use by FindQueryService and
        /// FindManagerService, then reused.
        /// </summary>
        private IUserQueryService m_QueryService;
        private IUserManagerService m_ManagerService;

        public CUserClientService(ISysConfigRole ASysConfigRole)
            : base(ASysConfigRole, (IDataAccess)null)
        {
        }

        /// <summary>
        /// 查询代理服务
        /// </summary>
        protected IUserQueryService FindQueryService()
        {
            if (m_QueryService == null)
            {
                // If resolution yields null, the field stays null and the next call tries again;
                // callers then skip the service call and return their default.
                m_QueryService = (IUserQueryService)GetServiceObject(this.QueryServiceType);
            }
            return m_QueryService;
        }
        /// <summary>
        /// 管理代理服务
        /// </summary>
        protected IUserManagerService FindManagerService()
        {
            if (m_ManagerService == null)
            {
                m_ManagerService = (IUserManagerService)GetServiceObject(this.MangerServiceType);
            }
            return m_ManagerService;
        }

        #region 实现父类的接口

        /// <summary>
        /// The type is the key both for resolving the proxy and for fetching and returning sys
        /// data, so a method must use the same type for all three steps.
        /// </summary>
        protected Type MangerServiceType
        {
            get
            {
                return typeof(IUserManagerService);
            }
        }
        protected Type QueryServiceType
        {
            get
            {
                return typeof(IUserQueryService);
            }
        }
        #endregion

        #region IUserQueryService 成员

        /// <summary>
        /// 查询所有客户端用户
        /// </summary>
        /// <returns></returns>
        public ExDataTable Load()
        {
            ExDataTable vResult = null;
            IUserQueryService vService = FindQueryService();
            if (vService != null)
            {
                // The error object is obtained before the call so the catch block has one to fill;
                // passing m_ErrorObj by ref lets GetErrorObj set the field.
                IErrorMsg vIErrorObj = GetErrorObj(ref m_ErrorObj);
                // Sys data travels by ref because the service may change it, and the finally block
                // returns its last value even after an exception.
                byte[] vSysData = base.GetSysData(this.QueryServiceType);
                try
                {
                    byte[] vByteArray = vService.Load(ref vSysData);
                    // A null reply leaves the result null; otherwise the raw bytes are loaded into
                    // a new table through its Vdata property.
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

        public ExDataTable Select(string AOrganCode)
        {
            ExDataTable vResult = null;
            IUserQueryService vService = FindQueryService();
            if (vService != null)
            {
                IErrorMsg vIErrorObj = GetErrorObj(ref m_ErrorObj);
                byte[] vSysData = base.GetSysData(this.QueryServiceType);
                try
                {
                    // Follows the same flow as Load but filters by organ code, and it builds the
                    // table with the static ExDataTable.SetData instead of setting Vdata.
                    byte[] vByteArray = vService.Select(AOrganCode, ref vSysData);
                    if(vByteArray!=null)
                    {
                        vResult = ExDataTable.SetData(vByteArray);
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

        /// <summary>
        /// 按用户分组查询用户
        /// </summary>
        /// <param name="AOrganCode">机构代号</param>
        /// <param name="AGroupCode">用户分组代号</param>
        /// <returns></returns>
        public byte[] QueryUserByGroup(string AOrganCode, long AGroupCode)
        {
            // Returns the service's raw bytes without building a table, so the caller must decode
            // them; the result is null on a missing service or a caught exception.
            byte[] vResult = null;
            IUserQueryService vService = FindQueryService();
            if (vService != null)
            {
                IErrorMsg vIErrorObj = GetErrorObj(ref m_ErrorObj);

                // Here the sys data is held in vByteArray; it is still the value handed back to
                // TransactSysData.
                byte[] vByteArray = base.GetSysData(this.QueryServiceType);
                try
                {
                    vResult = vService.QueryUserByGroup(AOrganCode, AGroupCode, ref vByteArray);
                }
                catch (Exception E)
                {
                    this.ErrorTransact(E, ref vIErrorObj);
                }
                finally
                {
                    this.TransactSysData(this.QueryServiceType, vByteArray);
                }
            }

            return vResult;
        }

        /// <summary>
        /// 按角色查询用户
        /// </summary>
        /// <param name="AOrganCode">机构代号</param>
        /// <param name="ARoleCode">角色代号</param>
        /// <returns></returns>
        public byte[] QueryUserByRole(string AOrganCode, long ARoleCode)
        {
            byte[] vResult = null;
            IUserQueryService vService = FindQueryService();
            if (vService != null)
            {
                IErrorMsg vIErrorObj = GetErrorObj(ref m_ErrorObj);

                byte[] vByteArray = base.GetSysData(this.QueryServiceType);
                try
                {
                    // Same contract as QueryUserByGroup, selecting by role code instead of group
                    // code.
                    vResult = vService.QueryUserByRole(AOrganCode, ARoleCode, ref vByteArray);
                }
                catch (Exception E)
                {
                    this.ErrorTransact(E, ref vIErrorObj);
                }
                finally
                {
                    this.TransactSysData(this.QueryServiceType, vByteArray);
                }
            }

            return vResult;
        }


        #endregion

        #region IUserManagerService 成员

        /// <summary>
        /// 修改用户密码
        /// </summary>
        /// <param name="AData"></param>
        /// <returns></returns>
        public bool ChangePassword(byte[] AData)
        {
            // False is the default, kept when the manager service is missing or the call throws.
            Boolean vResult = false;
            IUserManagerService vService = FindManagerService();
            if (vService != null)
            {
                IErrorMsg vIErrorObj = GetErrorObj(ref m_ErrorObj);
                byte[] vSysData = base.GetSysData(this.MangerServiceType);
                try
                {
                    vResult = vService.ChangePassword(AData, ref vSysData);
                }
                catch (Exception E)
                {
                    this.ErrorTransact(E, ref vIErrorObj);
                }
                finally
                {
                    this.TransactSysData(this.MangerServiceType, vSysData);
                }
            }

            return vResult;
        }

        /// <summary>
        /// AData is passed by ref to the service, so after the call the caller's variable may hold
        /// an array the service assigned.
        /// </summary>
        public bool BatchSave(ref byte[] AData)
        {
            Boolean vResult = false;
            IUserManagerService vService = FindManagerService();
            if (vService != null)
            {
                IErrorMsg vIErrorObj = GetErrorObj(ref m_ErrorObj);
                byte[] vSysData = base.GetSysData(this.MangerServiceType);
                try
                {
                    vResult = vService.BatchSave(ref AData, ref vSysData);
                }
                catch (Exception E)
                {
                    this.ErrorTransact(E, ref vIErrorObj);
                }
                finally
                {
                    this.TransactSysData(this.MangerServiceType, vSysData);
                }
            }

            return vResult;
        }

        #endregion

        #region IBaseManagerService 成员

        /// <summary>
        /// 添加
        /// </summary>
        /// <param name="AData"></param>
        /// <returns></returns>
        public bool Add(ref byte[] AData)
        {
            Boolean vResult = false;
            IUserManagerService vService = FindManagerService();
            if (vService != null)
            {
                IErrorMsg vIErrorObj = GetErrorObj(ref m_ErrorObj);
                byte[] vSysData = base.GetSysData(this.MangerServiceType);
                try
                {
                    // As in BatchSave, AData goes by ref, so the caller's variable can be
                    // reassigned by the service.
                    vResult = vService.Add(ref AData, ref vSysData);
                }
                catch (Exception E)
                {
                    this.ErrorTransact(E, ref vIErrorObj);
                }
                finally
                {
                    this.TransactSysData(this.MangerServiceType, vSysData);
                }
            }

            return vResult;
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="AData"></param>
        /// <returns></returns>
        public bool Remove(byte[] AData)
        {
            Boolean vResult = false;
            IUserManagerService vService = FindManagerService();
            if (vService != null)
            {
                IErrorMsg vIErrorObj = GetErrorObj(ref m_ErrorObj);
                byte[] vSysData = base.GetSysData(this.MangerServiceType);
                try
                {
                    // Remove passes AData by value, so the caller's array variable is never
                    // reassigned; only the boolean comes back.
                    vResult = vService.Remove(AData, ref vSysData);
                }
                catch (Exception E)
                {
                    this.ErrorTransact(E, ref vIErrorObj);
                }
                finally
                {
                    this.TransactSysData(this.MangerServiceType, vSysData);
                }
            }

            return vResult;
        }
        /// <summary>
        /// 更新
        /// </summary>
        /// <param name="AData"></param>
        /// <returns></returns>
        public bool Save(byte[] AData)
        {
            Boolean vResult = false;
            IUserManagerService vService = FindManagerService();
            if (vService != null)
            {
                IErrorMsg vIErrorObj = GetErrorObj(ref m_ErrorObj);
                byte[] vSysData = base.GetSysData(this.MangerServiceType);
                try
                {
                    // Save also passes AData by value and reports only success or failure.
                    vResult = vService.Save(AData, ref vSysData);
                }
                catch (Exception E)
                {
                    this.ErrorTransact(E, ref vIErrorObj);
                }
                finally
                {
                    this.TransactSysData(this.MangerServiceType, vSysData);
                }
            }

            return vResult;
        }
        #endregion

        #region IUserManagerService 成员


        /// <summary>
        /// 添加分组
        /// </summary>
        /// <param name="AData"></param>
        /// <returns></returns>
        public bool AddGroup(byte[] AData)
        {
            // Group and role membership calls share the manager proxy and its sys data with the
            // user calls above; each returns the service's boolean, or false on a missing service
            // or a caught exception.
            Boolean vResult = false;
            IUserManagerService vService = FindManagerService();
            if (vService != null)
            {
                IErrorMsg vIErrorObj = GetErrorObj(ref m_ErrorObj);
                byte[] vSysData = base.GetSysData(this.MangerServiceType);
                try
                {
                    vResult = vService.AddGroup(AData, ref vSysData);
                }
                catch (Exception E)
                {
                    this.ErrorTransact(E, ref vIErrorObj);
                }
                finally
                {
                    this.TransactSysData(this.MangerServiceType, vSysData);
                }
            }

            return vResult;
        }

        /// <summary>
        ///  删除分组
        /// </summary>
        /// <param name="AData"></param>
        /// <returns></returns>
        public bool RemoveGroup(byte[] AData)
        {
            Boolean vResult = false;
            IUserManagerService vService = FindManagerService();
            if (vService != null)
            {
                IErrorMsg vIErrorObj = GetErrorObj(ref m_ErrorObj);
                byte[] vSysData = base.GetSysData(this.MangerServiceType);
                try
                {
                    vResult = vService.RemoveGroup(AData, ref vSysData);
                }
                catch (Exception E)
                {
                    this.ErrorTransact(E, ref vIErrorObj);
                }
                finally
                {
                    this.TransactSysData(this.MangerServiceType, vSysData);
                }
            }

            return vResult;
        }

        /// <summary>
        /// 添加角色
        /// </summary>
        /// <param name="AData"></param>
        /// <returns></returns>
        public bool AddRole(byte[] AData)
        {
            Boolean vResult = false;
            IUserManagerService vService = FindManagerService();
            if (vService != null)
            {
                IErrorMsg vIErrorObj = GetErrorObj(ref m_ErrorObj);
                byte[] vSysData = base.GetSysData(this.MangerServiceType);
                try
                {
                    // The role payload is passed as opaque bytes; this class neither builds nor
                    // inspects it.
                    vResult = vService.AddRole(AData, ref vSysData);
                }
                catch (Exception E)
                {
                    this.ErrorTransact(E, ref vIErrorObj);
                }
                finally
                {
                    this.TransactSysData(this.MangerServiceType, vSysData);
                }
            }

            return vResult;
        }

        /// <summary>
        /// 删除角色
        /// </summary>
        /// <param name="AData"></param>
        /// <returns></returns>
        public bool RemoveRole(byte[] AData)
        {
            Boolean vResult = false;
            IUserManagerService vService = FindManagerService();
            if (vService != null)
            {
                IErrorMsg vIErrorObj = GetErrorObj(ref m_ErrorObj);
                byte[] vSysData = base.GetSysData(this.MangerServiceType);
                try
                {
                    vResult = vService.RemoveRole(AData, ref vSysData);
                }
                catch (Exception E)
                {
                    this.ErrorTransact(E, ref vIErrorObj);
                }
                finally
                {
                    this.TransactSysData(this.MangerServiceType, vSysData);
                }
            }

            return vResult;
        }

        #endregion
    }
}
