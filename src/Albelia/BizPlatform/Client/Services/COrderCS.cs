/*
 * Gives the client bool or table results from remote services for applying for orders, auditing
 * orders, querying orders, querying organizations and running combined queries. Each service
 * reference is fetched on first use by a Find method and kept in a field, so later calls reuse the
 * first non-null lookup. Each public operation runs in the same order: get the service, get the
 * error object and the SysData bytes for that service type, call the service with SysData by ref,
 * send any exception to ErrorTransact, and in finally give SysData back to TransactSysData. Query
 * results arrive as byte packets and are turned into tables by ExDataTable.SetData.
 */
using System;
using System.Windows.Forms;
using quaveTia.Common;
using quaveTia.Common.Interfaces;
using quaveTia.Common.Data;
using quaveTia.Client.Common;
using Albelia.BizPlatform.Common;
using Albelia.BizPlatform.Common.Interfaces;

namespace Albelia.BizPlatform.Client.Services
{
    /// <summary>
    /// 订单客户端类。
    /// </summary>
    public class COrderCS : quaveTia.Client.Common.CBaseClientManager
    {
        /// <summary>
        /// Service references stay null until a lookup returns an object, and a null lookup is
        /// retried on the next call.
        /// </summary>
        private IApplyforOrderService m_ApplyService;
        private IAuditOrderService m_ManagerSvc;
        private IOrderQueryService m_QuerySvc;
        private quaveTia.Common.Interfaces.IOrganQueryService m_OrganQuerySvc;
        private IColligateQueryService m_ColligateQueryService;
        /// <summary>
        /// These type properties are both the key passed to GetServiceObject and the key for
        /// GetSysData and TransactSysData, so each method reads and writes SysData under the same
        /// service type.
        /// </summary>
        private Type ApplyServiceType
        {
            get { return typeof(IApplyforOrderService); }
        }
        private Type MangerServiceType
        {
            get { return typeof(IAuditOrderService); }
        }
        private Type QueryServiceType
        {
            get { return typeof(IOrderQueryService); }
        }
        private Type OrganQueryServiceType
        {
            get { return typeof(quaveTia.Common.Interfaces.IOrganQueryService); }
        }
        /// <summary>
        /// 构造函数。
        /// </summary>
        /// <param name="ASysConfigRole">系统基础角色。</param>
        public COrderCS(ISysConfigRole ASysConfigRole)
            : base(ASysConfigRole, null)
        {
        }

        /// <summary>
        /// Caches only a non-null service; if GetServiceObject returns null, the field stays null
        /// and the lookup runs again on the next call.
        /// </summary>
        private quaveTia.Common.Interfaces.IOrganQueryService FindOrganQueryService()
        {
            if (m_OrganQuerySvc == null)
            {
                m_OrganQuerySvc = (quaveTia.Common.Interfaces.IOrganQueryService)GetServiceObject(OrganQueryServiceType);
            }
            return m_OrganQuerySvc;
        }

        /// <summary>
        /// Differs from the other Find methods because a newly fetched apply service must also pass
        /// its CheckAuthoreion call before it is cached.
        /// </summary>
        private IApplyforOrderService FindApplyService()
        {
            if (m_ApplyService == null)
            {
                m_ApplyService = (IApplyforOrderService)GetServiceObject(ApplyServiceType);
                // If the check fails, the field is set back to null, so this call returns null and
                // the next call fetches and checks the service again.
                if ( !m_ApplyService.CheckAuthoreion("albelia") )
                {
                    m_ApplyService = null;
                }
            }
            return m_ApplyService;
        }

        private IAuditOrderService FindManagerService()
        {
            if (m_ManagerSvc == null)
            {
                m_ManagerSvc = (IAuditOrderService)GetServiceObject(MangerServiceType);
            }
            return m_ManagerSvc;
        }

        private IOrderQueryService FindQueryService()
        {
            if (m_QuerySvc == null)
            {
                m_QuerySvc = (IOrderQueryService)GetServiceObject(QueryServiceType);
            }
            return m_QuerySvc;
        }

        /// <summary>
        /// Gets the combined-query service through the business service factory for m_SysConfigRole
        /// instead of through GetServiceObject.
        /// </summary>
        private IColligateQueryService FindColligateQueryService()
        {
            if( m_ColligateQueryService == null )
            {
                CBizClientServiceFactory Factory = CBizClientServiceFactory.GetServiceFactory( m_SysConfigRole );
                // With no factory, the field stays null and the lookup runs again on the next
                // call.
                if( Factory != null )
                {
                    m_ColligateQueryService = Factory.FindOrderBillColligateQueryService();
                }
            }
            return m_ColligateQueryService;
        }
        /// <summary>
        /// 提交订单。
        /// </summary>
        /// <param name="AOrderID">订单ID。</param>
        /// <returns>操作是否成功。</returns>
        public bool ReferOrder(String AOrderID)
        {
            // Stays false when the service is missing, when there is no local user, or when the
            // service call throws.
            bool Result = false;
            IApplyforOrderService Service = FindApplyService();
            if (Service != null)
            {
                // The error object is fetched before the try block so the catch can pass it to
                // ErrorTransact by ref.
                IErrorMsg ErrorMsg = GetErrorObj(ref m_ErrorObj);
                // SysData is read before the call and passed by ref, so whatever the service
                // writes back into it reaches TransactSysData in the finally block.
                byte[] SysData = GetSysData(ApplyServiceType);
                try
                {
                    // The organ code comes from the local user instead of a parameter, and without
                    // user info the service is not called.
                    IUserInfo UserInfo = FindLocalUserInfo();
                    if (UserInfo != null)
                    {
                        // Passes the employee code of the local user to the service along with the
                        // order ID.
                        string EmpCode = CUserLicensesManager.GetUserEmployeeCode(UserInfo);
                        Result = Service.ReferOrder(UserInfo.OrganCode, AOrderID, EmpCode, ref SysData);
                    }
                }
                catch (Exception E)
                {
                    // Exceptions are not rethrown; after ErrorTransact the method returns the
                    // default false.
                    ErrorTransact(E, ref ErrorMsg);
                }
                finally
                {
                    // Runs whether the call succeeded or threw, so the SysData held after the call
                    // is always handed back and TransactServerMessage always runs.
                    TransactSysData(ApplyServiceType, SysData);
                    TransactServerMessage();
                }
            }
            else
            {
                // Reached only when FindApplyService returns null, either because no service
                // object was found or because its authorization check failed.
                MessageBox.Show(GetLocalString("订单提交服务不存在！"));
            }
            return Result;
        }
        /// <summary>
        /// 保存订单。
        /// </summary>
        /// <param name="ADocID">订单ID。</param>
        /// <param name="AData">订单数据包。</param>
        /// <returns>操作是否成功。</returns>
        public bool SaveOrder(string AOrganCode, String ADocID, byte[] AData)
        {
            // Unlike ReferOrder, a missing service gives false with no message box, and the organ
            // code is the caller's argument.
            bool Result = false;
            IErrorMsg ErrorMsg = GetErrorObj(ref m_ErrorObj);
            IApplyforOrderService Service = FindApplyService();
            if (Service != null)
            {
                byte[] SysData = GetSysData(ApplyServiceType);
                try
                {
                    // The order data packet is passed to the service unchanged, and the bool the
                    // service returns becomes the result.
                    Result = Service.SaveOrder(AOrganCode, ADocID, AData, ref SysData);
                }
                catch (Exception E)
                {
                    ErrorTransact(E, ref ErrorMsg);
                }
                finally
                {
                    TransactSysData(ApplyServiceType, SysData);
                    TransactServerMessage();
                }
            }
            return Result;
        }

        public byte[] PartPartition( string AOrganCode, String ADocID, byte[] AData )
        {
            // Returns the byte packet from the service as it is, without converting it to a table;
            // the result is null if the service is missing or the call throws.
            byte[] Result = null;
            IErrorMsg ErrorMsg = GetErrorObj(ref m_ErrorObj);
            IApplyforOrderService Service = FindApplyService();
            if(Service != null)
            {
                byte[] SysData = GetSysData(ApplyServiceType);
                try
                {
                    Result = Service.PartPartition(AOrganCode, ADocID, AData, ref SysData);
                }
                catch(Exception E)
                {
                    ErrorTransact(E, ref ErrorMsg);
                }
                finally
                {
                    TransactSysData(ApplyServiceType, SysData);
                    TransactServerMessage();
                }
            }
            return Result;
        }

        public byte[] SummaryMoney( string AOrganCode, String ADocID )
        {
            // Returns the service's byte packet for the given organ and document unchanged; null
            // if the service is missing or the call throws.
            byte[] Result = null;
            IErrorMsg ErrorMsg = GetErrorObj(ref m_ErrorObj);
            IApplyforOrderService Service = FindApplyService();
            if(Service != null)
            {
                byte[] SysData = GetSysData(ApplyServiceType);
                try
                {
                    Result = Service.SummaryMoney(AOrganCode, ADocID, ref SysData );
                }
                catch(Exception E)
                {
                    ErrorTransact(E, ref ErrorMsg);
                }
                finally
                {
                    TransactSysData(ApplyServiceType, SysData);
                    TransactServerMessage();
                }
            }
            return Result;
        }

        public bool DeleteOrder(string AOrganCode, String ADocID)
        {
            // Returns false with no message box when the service is missing, and does not call the
            // service when there is no local user.
            bool Result = false;
            IErrorMsg ErrorMsg = GetErrorObj(ref m_ErrorObj);
            IApplyforOrderService Service = FindApplyService();
            if (Service != null)
            {
                byte[] SysData = GetSysData(ApplyServiceType);
                try
                {
                    IUserInfo UserInfo = FindLocalUserInfo();
                    if (UserInfo != null)
                    {
                        // The organ code sent here is the local user's, read inside the try block.
                        Result = Service.DeleteOrder(UserInfo.OrganCode, ADocID, ref SysData);
                    }
                }
                catch (Exception E)
                {
                    ErrorTransact(E, ref ErrorMsg);
                }
                finally
                {
                    TransactSysData(ApplyServiceType, SysData);
                    TransactServerMessage();
                }
            }
            return Result;
        }
        /// <summary>
        /// 放弃审核订单。
        /// </summary>
        /// <param name="AOrderID">订单ID。</param>
        /// <returns>操作是否成功。</returns>
        public bool AbandonToAudit(String AOrganCode, String AOrderID)
        {
            // Uses the audit service, which is cached without an authorization check, and passes
            // the caller's organ code together with the local user's employee code.
            bool Result = false;
            IAuditOrderService Service = FindManagerService();
            if (Service != null)
            {
                IErrorMsg ErrorMsg = GetErrorObj(ref m_ErrorObj);
                byte[] SysData = GetSysData(MangerServiceType);
                try
                {
                    IUserInfo UserInfo = FindLocalUserInfo();
                    if (UserInfo != null)
                    {
                        string EmpCode = CUserLicensesManager.GetUserEmployeeCode(UserInfo);
                        // Without local user info the service is not called and the result stays
                        // false.
                        Result = Service.AbandonToAudit(AOrganCode, AOrderID, EmpCode, ref SysData);
                    }
                }
                catch (Exception E)
                {
                    ErrorTransact(E, ref ErrorMsg);
                }
                finally
                {
                    TransactSysData(MangerServiceType, SysData);
                    TransactServerMessage();
                }
            }
            else
            {
                MessageBox.Show(GetLocalString("订单审核服务不存在！"));
            }
            return Result;
        }
        /// <summary>
        /// 取消订单。
        /// </summary>
        /// <param name="AOrderID">订单ID。</param>
        /// <returns>操作是否成功。</returns>
        public bool CancelOrder(String AOrganCode, String AOrderID)
        {
            // Follows the same pattern as AbandonToAudit against the audit service, but calls
            // CancelOrder.
            bool Result = false;
            IAuditOrderService Service = FindManagerService();
            if (Service != null)
            {
                IErrorMsg ErrorMsg = GetErrorObj(ref m_ErrorObj);
                byte[] SysData = GetSysData(MangerServiceType);
                try
                {
                    IUserInfo UserInfo = FindLocalUserInfo();
                    if (UserInfo != null)
                    {
                        string EmpCode = CUserLicensesManager.GetUserEmployeeCode(UserInfo);
                        Result = Service.CancelOrder(AOrganCode, AOrderID, EmpCode, ref SysData);
                    }
                }
                catch (Exception E)
                {
                    ErrorTransact(E, ref ErrorMsg);
                }
                finally
                {
                    TransactSysData(MangerServiceType, SysData);
                    TransactServerMessage();
                }
            }
            else
            {
                MessageBox.Show(GetLocalString("订单审核服务不存在！"));
            }
            return Result;
        }
        /// <summary>
        /// 转入审核订单。
        /// </summary>
        /// <param name="AOrderID">订单ID。</param>
        /// <returns>操作是否成功。</returns>
        public bool ToAuditOrder(String AOrganCode, String AOrderID)
        {
            // Follows the same pattern as AbandonToAudit against the audit service, but calls
            // ToAuditOrder.
            bool Result = false;
            IAuditOrderService Service = FindManagerService();
            if (Service != null)
            {
                IErrorMsg ErrorMsg = GetErrorObj(ref m_ErrorObj);
                byte[] SysData = GetSysData(MangerServiceType);
                try
                {
                    IUserInfo UserInfo = FindLocalUserInfo();
                    if (UserInfo != null)
                    {
                        string EmpCode = CUserLicensesManager.GetUserEmployeeCode(UserInfo);
                        Result = Service.ToAuditOrder(AOrganCode, AOrderID, EmpCode,  ref SysData);
                    }
                }
                catch (Exception E)
                {
                    ErrorTransact(E, ref ErrorMsg);
                }
                finally
                {
                    TransactSysData(MangerServiceType, SysData);
                    TransactServerMessage();
                }
            }
            else
            {
                MessageBox.Show(GetLocalString("订单审核服务不存在！"));
            }
            return Result;
        }

        /// <summary>
        /// 装载组织树。
        /// </summary>
        /// <returns></returns>
        public quaveTia.Common.Data.ExDataTable LoadOrgan()
        {
            // Returns the child organizations of the local user's organization as a table, or null
            // when the service, its data or the call fails.
            quaveTia.Common.Data.ExDataTable Result = null;
            quaveTia.Common.Interfaces.IOrganQueryService Service = this.FindOrganQueryService();
            if (Service != null)
            {
                IErrorMsg ErrorMsg = GetErrorObj(ref m_ErrorObj);
                byte[] SysData = GetSysData(OrganQueryServiceType);
                try
                {
                    byte[] DataPacker = null;
                    IUserInfo User = FindLocalUserInfo();
                    // Without a local user, the parent code stays an empty string and is still
                    // sent to the service.
                    string ParentCode = string.Empty;
                    if ( User != null)
                    {
                        ParentCode = User.OrganCode;
                    }
                    DataPacker = Service.QueryChildOrgan(ParentCode, ref SysData);
                    // A null packet from the service leaves the result null instead of giving an
                    // empty table.
                    if (DataPacker != null)
                    {
                        Result = quaveTia.Common.Data.ExDataTable.SetData(DataPacker);
                    }
                }
                catch (Exception E)
                {
                    ErrorTransact(E, ref ErrorMsg);
                }
                finally
                {
                    // Only TransactSysData runs here; TransactServerMessage is not called.
                    TransactSysData(OrganQueryServiceType, SysData);
                }
            }
            return Result;
        }

        /// <summary>
        /// 查找机构。
        /// </summary>
        /// <param name="AOrganCode">机构编码。</param>
        /// <returns>机构数据表。</returns>
        public quaveTia.Common.Data.ExDataTable FindOrganByCode(String AOrganCode)
        {
            // Looks up one organization by the caller's code; the result is null if the service is
            // missing, returns no packet, or the call throws.
            quaveTia.Common.Data.ExDataTable Result = null;
            quaveTia.Common.Interfaces.IOrganQueryService Service = FindOrganQueryService();
            if (Service != null)
            {
                IErrorMsg ErrorMsg = GetErrorObj(ref m_ErrorObj);
                byte[] SysData = GetSysData(OrganQueryServiceType);
                try
                {
                    byte[] DataPacker = null;
                    DataPacker = Service.QueryOrgan(AOrganCode, ref SysData);
                    if (DataPacker != null)
                    {
                        Result = quaveTia.Common.Data.ExDataTable.SetData(DataPacker);
                    }
                }
                catch (Exception E)
                {
                    ErrorTransact(E, ref ErrorMsg);
                }
                finally
                {
                    TransactSysData(OrganQueryServiceType, SysData);
                }
            }
            return Result;
        }

        /// <summary>
        /// 查询零件组件工具。
        /// </summary>
        /// <param name="AParams">输入参数。</param>
        /// <returns>零件组件工具类。</returns>
        public quaveTia.Common.Data.ExDataTable QueryComponent(IDataParameterList AParams)
        {
            // Sends the caller's query parameters, packed into bytes, together with the local
            // user's organ code, and turns the reply into a table.
            quaveTia.Common.Data.ExDataTable Result = null;
            IOrderQueryService Service = FindQueryService();
            if (Service != null)
            {
                IErrorMsg ErrorMsg = GetErrorObj(ref m_ErrorObj);
                // The parameters are packed before the try block, so AParams must not be null; an
                // exception here is not passed to ErrorTransact.
                byte[] DataPacker = AParams.GetDataPacker();
                byte[] SysData = GetSysData(QueryServiceType);
                try
                {
                    IUserInfo UserInfo = FindLocalUserInfo();
                    if (UserInfo != null)
                    {
                        // Without local user info the service is not called and the result stays
                        // null.
                        byte[] Item = Service.QueryComponent(UserInfo.OrganCode, DataPacker, ref SysData);
                        if (Item != null)
                        {
                            Result = quaveTia.Common.Data.ExDataTable.SetData(Item);
                        }
                    }
                }
                catch (Exception E)
                {
                    ErrorTransact(E, ref ErrorMsg);
                }
                finally
                {
                    TransactSysData(QueryServiceType, SysData);
                    TransactServerMessage();
                }
            }
            else
            {
                MessageBox.Show(GetLocalString("订单查询服务不存在！"));
            }
            return Result;
        }
        /// <summary>
        /// 查询未审核订单。
        /// </summary>
        /// <returns>订单表。</returns>
        public quaveTia.Common.Data.ExDataTable QueryUnAuditOrder()
        {
            // Returns the orders that are not yet audited for the local user's organization,
            // filtered by the permission data sent with the call.
            quaveTia.Common.Data.ExDataTable Result = null;
            IOrderQueryService Service = FindQueryService();
            if (Service != null)
            {
                // Permission data for the r_order key is read from AppRole when it exists;
                // otherwise null is sent as the role.
                byte[] Role = null;
                if (AppRole != null)
                {
                    Role = AppRole.GetPermissionData("r_order");
                }
                IErrorMsg ErrorMsg = GetErrorObj(ref m_ErrorObj);
                byte[] SysData = GetSysData(QueryServiceType);
                try
                {
                    IUserInfo UserInfo = FindLocalUserInfo();
                    if (UserInfo != null)
                    {
                        // A null packet or a missing local user leaves the result null.
                        byte[] DataPacker = Service.QueryUnAuditOrder(UserInfo.OrganCode, Role, ref SysData);
                        if (DataPacker != null)
                        {
                            Result = quaveTia.Common.Data.ExDataTable.SetData(DataPacker);
                        }
                    }
                }
                catch (Exception E)
                {
                    ErrorTransact(E, ref ErrorMsg);
                }
                finally
                {
                    TransactSysData(QueryServiceType, SysData);
                    TransactServerMessage();
                }
            }
            else
            {
                MessageBox.Show(GetLocalString("订单查询服务不存在！"));
            }
            return Result;
        }
        /// <summary>
        /// 查询审核订单。
        /// </summary>
        /// <returns>订单表。</returns>
        public quaveTia.Common.Data.ExDataTable QueryOrderForAudit()
        {
            // Same flow as QueryUnAuditOrder, but calls QueryOrderForAudit with the same organ
            // code and permission data.
            quaveTia.Common.Data.ExDataTable Result = null;
            IOrderQueryService Service = FindQueryService();
            if (Service != null)
            {
                byte[] Role = null;
                if (AppRole != null)
                {
                    Role = AppRole.GetPermissionData("r_order");
                }
                IErrorMsg ErrorMsg = GetErrorObj(ref m_ErrorObj);
                byte[] SysData = GetSysData(QueryServiceType);
                try
                {
                    IUserInfo UserInfo = FindLocalUserInfo();
                    if (UserInfo != null)
                    {
                        byte[] DataPacker = Service.QueryOrderForAudit(UserInfo.OrganCode, Role, ref SysData);
                        if (DataPacker != null)
                        {
                            Result = quaveTia.Common.Data.ExDataTable.SetData(DataPacker);
                        }
                    }
                }
                catch (Exception E)
                {
                    ErrorTransact(E, ref ErrorMsg);
                }
                finally
                {
                    TransactSysData(QueryServiceType, SysData);
                    TransactServerMessage();
                }
            }
            else
            {
                MessageBox.Show(GetLocalString("订单查询服务不存在！"));
            }
            return Result;
        }

        public quaveTia.Common.Data.ExDataTable ColligateQuery(IDataParameterList AParams)
        {
            quaveTia.Common.Data.ExDataTable Result = null;
            // This local variable hides the QueryServiceType property, so SysData for this method
            // is read and written under the combined-query service type.
            Type QueryServiceType = typeof( IOrderBillColligateQueryService );
            IColligateQueryService Service = FindColligateQueryService();
            if (Service != null)
            {
                IErrorMsg ErrorMsg = GetErrorObj(ref m_ErrorObj);
                byte[] SysData = GetSysData(QueryServiceType);
                try
                {
                    // Packing AParams is inside the try block here, so a failure while packing
                    // goes to ErrorTransact.
                    byte[] DataPacker = AParams.GetDataPacker();
                    byte[] Item = Service.Query( DataPacker, ref SysData);
                    Result = quaveTia.Common.Data.ExDataTable.SetData(Item);
                    // Each row whose m_order_status equals osOpened is shown as osApprovalled; for
                    // example, a row holding the integer value of osOpened gets the osApprovalled
                    // value, and rows with any other status are left as they are.
                    if ((Result != null) && (Result.Rows.Count > 0))
                    {
                        foreach( System.Data.DataRow TempRow in Result.Rows )
                        {
                            int StatusTemp = quaveTia.Common.ExConvert.ToInt32(TempRow["m_order_status"]);
                            if( StatusTemp == (int)EFOrderStatus.osOpened )
                            {
                                TempRow["m_order_status"] = EFOrderStatus.osApprovalled;
                            }
                        }
                        // Accepting changes marks the rewritten rows as unchanged, so the status
                        // change looks like loaded data rather than a pending edit.
                        Result.AcceptChanges();
                    }
                }
                catch (Exception E)
                {
                    ErrorTransact(E, ref ErrorMsg);
                }
                finally
                {
                    // Only TransactSysData runs here; TransactServerMessage is not called.
                    TransactSysData(QueryServiceType, SysData);
                }
            }
            return Result;
        }
        /// <summary>
        /// 查询设计师订单。
        /// </summary>
        /// <returns>订单表。</returns>
        public quaveTia.Common.Data.ExDataTable QueryDesignerBill()
        {
            // Returns the designer orders for the local user's organization as a table, sending
            // the r_order permission data just as the other order queries do.
            quaveTia.Common.Data.ExDataTable Result = null;
            IOrderQueryService Service = FindQueryService();
            if (Service != null)
            {
                byte[] Role = null;
                if (AppRole != null)
                {
                    Role = AppRole.GetPermissionData("r_order");
                }
                IErrorMsg ErrorMsg = GetErrorObj(ref m_ErrorObj);
                byte[] SysData = GetSysData(QueryServiceType);
                try
                {
                    IUserInfo UserInfo = FindLocalUserInfo();
                    if (UserInfo != null)
                    {
                        byte[] DataPacker = Service.QueryDesignerBill(UserInfo.OrganCode, Role, ref SysData);
                        if (DataPacker != null)
                        {
                            Result = quaveTia.Common.Data.ExDataTable.SetData(DataPacker);
                        }
                    }
                }
                catch (Exception E)
                {
                    ErrorTransact(E, ref ErrorMsg);
                }
                finally
                {
                    TransactSysData(QueryServiceType, SysData);
                    TransactServerMessage();
                }
            }
            else
            {
                MessageBox.Show(GetLocalString("订单查询服务不存在！"));
            }
            return Result;
        }
        /// <summary>
        /// 查询指定订单。
        /// </summary>
        /// <param name="AOrderID">订单ID。</param>
        /// <returns>订单表。</returns>
        public quaveTia.Common.Data.ExDataTable QuerySpecifityOrder( string AOrderID )
        {
            // Looks up one order by ID within the local user's organization, sending the same
            // permission data as the other order queries.
            quaveTia.Common.Data.ExDataTable Result = null;
            IOrderQueryService Service = FindQueryService();
            if (Service != null)
            {
                byte[] Role = null;
                if (AppRole != null)
                {
                    Role = AppRole.GetPermissionData("r_order");
                }
                IErrorMsg ErrorMsg = GetErrorObj(ref m_ErrorObj);
                byte[] SysData = GetSysData(QueryServiceType);
                try
                {
                    IUserInfo UserInfo = FindLocalUserInfo();
                    if (UserInfo != null)
                    {
                        // A null packet or a missing local user leaves the result null, and a
                        // missing service shows a message box instead.
                        byte[] DataPacker = Service.QuerySpecifityOrder(UserInfo.OrganCode, AOrderID, Role, ref SysData);
                        if (DataPacker != null)
                        {
                            Result = quaveTia.Common.Data.ExDataTable.SetData(DataPacker);
                        }
                    }
                }
                catch (Exception E)
                {
                    ErrorTransact(E, ref ErrorMsg);
                }
                finally
                {
                    TransactSysData(QueryServiceType, SysData);
                    TransactServerMessage();
                }
            }
            else
            {
                MessageBox.Show(GetLocalString("订单查询服务不存在！"));
            }
            return Result;
        }
    }
}
