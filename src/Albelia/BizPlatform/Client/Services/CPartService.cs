/*
 * Client-side manager that forwards part, component, price, order and process-mode requests to
 * service interfaces obtained through the base class's GetServiceObject. Most public methods
 * follow one path: resolve or reuse the service; for writes on the part service, run its
 * authorization check; fetch a sysdata byte array for that service type; pass it by reference into
 * the remote call; send any exception to ErrorTransact; and return the sysdata through
 * TransactSysData in a finally block. Order saving, money summaries and price partition go through
 * a lazily created COrderCS. Asynchronous component saves report back through a stored callback,
 * guarded by a static lock.
 */
using System;
using System.Runtime.InteropServices;

using System.Data;
using System.Windows.Forms;

using quaveTia.Common;
using quaveTia.Common.Data;
using quaveTia.Client.Common;

using Albelia.BizPlatform.Common.Interfaces;
using Albelia.PartPlatform.Common.Interfaces;
using System.Collections.Generic;

namespace Albelia.BizPlatform.Client.Services
{
    /// <summary>
    /// With ClassInterfaceType.None, COM interop generates no class interface for this type, so COM
    /// clients can reach it only through the interfaces it implements.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public class CPartService : CBaseClientManager
    {
        /// <summary>
        /// Cached part write service. FindPartService fills it on first use and reuses it
        /// afterwards, so it stays null until a write method or ClearAllPrice first asks for it.
        /// </summary>
        private IPartService m_PartServ;
        /// <summary>
        /// Resolved once in the public constructor. Most query methods test it for null and return
        /// null or false without a call when it could not be resolved.
        /// </summary>
        private IPartQueryService m_PartQuerySvc;
        /// <summary>
        /// Completion callback. The ExDataTable overload of BatchSaveComponent stores it and
        /// SaveCompleted invokes it. Each new batch call replaces whatever callback was stored
        /// before.
        /// </summary>
        private SinkSaveCompletedBackCall SinkCompletedEvent;
        /// <summary>
        /// FindPriceQueryService overwrites this on every call, so it always holds the object from
        /// the most recent lookup rather than a cached one.
        /// </summary>
        private IComponentPriceQueryService m_PriceQueryService;
        /// <summary>
        /// FindStatItemQueryService overwrites this on every call, in the same way as the price
        /// query field.
        /// </summary>
        private IStatItemQueryService m_StatItemQueryService;
        private DataSet m_CommitDataSet = new DataSet();        
        /// <summary>
        /// Order client built on demand by FindOrderService from m_SysConfigRole. It is protected,
        /// so derived managers can read it or set it before the first order call.
        /// </summary>
        protected COrderCS m_OrderService;
        /// <summary>
        /// Process-mode write service, resolved lazily and cached by FindProcessOPSvc.
        /// </summary>
        private IProcessModeOpService m_ProcessOPService;
        /// <summary>
        /// Process-mode query service, resolved lazily and cached by FindProcessOPQuerySvc.
        /// </summary>
        private IProcessModeOpQueryService m_ProcessOPQueryService;
		/// <summary>
		/// The field is static, so the lock it provides is shared by every CPartService instance in
		/// the process. Batch component saves and SaveCompleted notifications from any instance
		/// therefore run one at a time.
		/// </summary>
		private static readonly object m_Object = new object();
        /// <summary>
        /// Keeps thread states by numeric ID. SaveCompleted looks up the entry for a finished
        /// thread and removes it.
        /// </summary>
        private CThreadStateManager m_ThreadManager=new CThreadStateManager();

        /// <summary>
        /// Type key passed to GetSysData and TransactSysData around calls made on the part query
        /// service.
        /// </summary>
        private Type QueryObjectType
        {
            get
            {
                return typeof(IPartQueryService);
            }
        }

        /// <summary>
        /// Type key for the part write service. FindPartService also passes it to GetServiceObject,
        /// and the write methods use it for their sysdata.
        /// </summary>
        private Type ManagerObjectType
        {
            get
            {
                return typeof(IPartService);
            }
        }

        /// <summary>
        /// Private, so callers cannot build the manager without the role and data-access arguments
        /// the base constructor receives.
        /// </summary>
        private CPartService() : base() { }


        /// <summary>
        /// Resolves the query service immediately. The write, price, stat-item, order and
        /// process-mode services are obtained later through their Find methods.
        /// </summary>
        public CPartService(ISysConfigRole ASysConfigRole, IDataAccess ADataSvc)
            : base(ASysConfigRole, ADataSvc)
        {
            m_PartQuerySvc = GetServiceObject(typeof(IPartQueryService)) as IPartQueryService;
        }

        /// <summary>
        /// Lazy creation: the first call builds a COrderCS from the current m_SysConfigRole, and
        /// later calls return that same instance.
        /// </summary>
        private COrderCS FindOrderService()
        {
            if (m_OrderService == null)
                m_OrderService = new COrderCS(m_SysConfigRole);

            return m_OrderService;
        }

        /// <summary>
        /// Asks the part service to remove every price tied to a document and reports whether that
        /// worked. It returns false without calling the service when the service is missing or
        /// fails its authorization check, and shows a localized message box in both cases. An
        /// exception from the remote call goes to ErrorTransact and also leaves the result false.
        /// SaveOrder relies on this false to stop before writing order data.
        /// </summary>
        private bool ClearAllPrice(string APartDocID)
        {
            bool Result = false;
            IPartService service = FindPartService();
            if (service != null)
            {
                    if (!service.CheckAuthoreion("albelia"))
                    {
                        MessageBox.Show(base.GetLocalString("部件服务不存在！"));
                        return Result;
                    }
                    // This method has no error parameter, so failures are recorded in the
                    // manager's own m_ErrorObj.
                    IErrorMsg ErrorObj = GetErrorObj(ref m_ErrorObj);
                    // Sysdata is fetched fresh for each call and passed by reference, so the
                    // service can hand back an updated array.
                    byte[] sysdata = base.GetSysData(ManagerObjectType);

                    try
                    {
                        Result = service.ClearAllPrice(APartDocID, ref sysdata);
                    }
                    catch (Exception E)
                    {
                        // Returns nothing from the catch, so Result keeps its initial false when
                        // the remote call throws.
                        ErrorTransact(E, ref ErrorObj);
                    }
                    finally
                    {
                        // In finally, so the sysdata array is always passed to TransactSysData,
                        // even when ClearAllPrice on the service threw.
                        TransactSysData(ManagerObjectType, sysdata);
                    }

            }
            else
            {
                MessageBox.Show(base.GetLocalString("部件服务不存在！"));
            }
            
            return Result;
        }

        /// <summary>
        /// 保存报价单部件价格
        /// </summary>
        /// <param name="AData"></param>
        /// <returns></returns>
        public virtual bool SaveBizPartPrice(byte[] AData)
        {
            bool Result = false;
            IPartService service = FindPartService();
            if (service != null)
            {
                if (!service.CheckAuthoreion("albelia"))
                {
                    MessageBox.Show(base.GetLocalString("部件服务不存在！"));
                    return Result;
                }
                IErrorMsg ErrorObj = GetErrorObj(ref m_ErrorObj);
                // Sysdata is keyed by the write-service type because the call goes to the part
                // service, not the query service.
                byte[] sysdata = base.GetSysData(ManagerObjectType);

                try
                {
                    Result = service.SaveBizPartPrice(AData, ref sysdata);
                }
                catch (Exception E)
                {
                    ErrorTransact(E, ref ErrorObj);
                }
                finally
                {
                    TransactSysData(ManagerObjectType, sysdata);
                }

            }
            else
            {
                MessageBox.Show(base.GetLocalString("部件服务不存在！"));
            }
            return Result;
        }

        #region 保存所有订单实体
        /// <summary>
        /// Clears all prices of the document first and saves the order only when that succeeds. For
        /// example, if the part service fails its authorization check, ClearAllPrice shows its
        /// message and returns false, so COrderCS.SaveOrder is never reached and false comes back.
        /// Exceptions thrown by COrderCS.SaveOrder itself are not caught in this method.
        /// </summary>
        public bool SaveOrder(string AOrganCode,string ADocID, byte[] AData)
        {
            bool Result = false;

            IErrorMsg ErrorObj = GetErrorObj(ref m_ErrorObj);
            COrderCS OrderServ = FindOrderService();
            if (OrderServ != null)
            {
                // ClearAllPrice returns false on a missing service, failed authorization or a
                // thrown exception; each of these ends the save here.
                if (!ClearAllPrice(ADocID))
                    return Result;

                Result = OrderServ.SaveOrder(AOrganCode,ADocID,AData);
            }

            return Result;
        }
        #endregion

        #region 求数量
        /// <summary>
        /// Pass-through to COrderCS.SummaryMoney for one organization and document. It returns null
        /// only when no order service is available, and exceptions from the order client are not
        /// caught here.
        /// </summary>
        public byte[] SummaryMoney(string AOrganCode,string ADocID)
        {
            byte[] Result = null;

            IErrorMsg ErrorObj = GetErrorObj(ref m_ErrorObj);

            COrderCS OrderServ = FindOrderService();
            if (OrderServ != null)
            {
                Result = OrderServ.SummaryMoney(AOrganCode,ADocID);
            }

            return Result;
        }
        #endregion

        #region 价格分摊到子项
        /// <summary>
        /// Pass-through to COrderCS.PartPartition, which receives the caller's payload unchanged.
        /// Like SummaryMoney, it has no error handling of its own.
        /// </summary>
        public byte[] PartPartition(string AOrganCode,string ADocID, byte[] AData)
        {
            byte[] Result = null;
            COrderCS OrderServ = FindOrderService();
            if (OrderServ != null)
            {
                Result = OrderServ.PartPartition(AOrganCode, ADocID, AData);
            }
            return Result;
        }

        #endregion


        /// <summary>
        /// 取得部件服务
        /// </summary>
        /// <returns></returns>
        private IPartService FindPartService()
        {
            if (m_PartServ == null)
            {
                m_PartServ = this.GetServiceObject(ManagerObjectType) as IPartService;
            }
            return m_PartServ;
        }


        /// <summary>
        /// 价格查询service
        /// </summary>
        /// <returns></returns>
        private IComponentPriceQueryService FindPriceQueryService()
        {
            m_PriceQueryService = this.GetServiceObject(typeof(IComponentPriceQueryService)) as IComponentPriceQueryService;
            return m_PriceQueryService;
        }

        /// <summary>
        /// 统计项查询service
        /// </summary>
        /// <returns></returns>
        private IStatItemQueryService FindStatItemQueryService()
        {
            m_StatItemQueryService = this.GetServiceObject(typeof(IStatItemQueryService)) as IStatItemQueryService;
            return m_StatItemQueryService;
        }
      

        /// <summary>
        /// 重载获得服务的远程数据库连接方法
        /// </summary>
        /// <param name="ARemoteObjConfig"></param>
        /// <returns></returns>
        public override CDBInfo GetDBInfo(CRemoteObjectConfig ARemoteObjConfig)
        {
            if (ARemoteObjConfig.DBInfo == null)
            {
                return ARemoteObjConfig.AppConfigManager.DBInfo;
            }
            else
            {
                return ARemoteObjConfig.DBInfo;
            }
        }

        /// <summary>
        /// 增加部件信息
        /// </summary>
        /// <param name="AVdata"></param>
        /// <param name="AErrorObj"></param>
        /// <returns></returns>
        public bool Add(ref byte[] AVdata, ref IErrorMsg AErrorObj)
        {
            bool Result = false;

            IPartService service = FindPartService();

            if (service != null)
            {
                if (!service.CheckAuthoreion("albelia"))
                {
                    return Result;
                }
                // Keyed by the write-service type, matching the TransactSysData call in the
                // finally block.
                byte[] sysdata = base.GetSysData(ManagerObjectType);

                try
                {
                    Result = service.Add(ref AVdata,ref sysdata);
                }
                catch (Exception E)
                {
                    ErrorTransact(E, ref AErrorObj);
                }
                finally
                {
                    TransactSysData(ManagerObjectType, sysdata);
                    // Read after TransactSysData in the same finally block, so this also runs when
                    // the service call threw. The property is cleared afterwards so that a later
                    // call does not pick up this NewID payload a second time.
                    byte[] NewID_Data = GetSysDataProperty("NewID") as byte[];
                    if (NewID_Data != null)
                    {
                        ExDataTable.SetData(NewID_Data);
                        ClearSysDataProperty("NewID");
                    }
                }

            }
            return Result;
        }

        /// <summary>
        /// 查询部件单据的更新标志
        /// </summary>
        /// <param name="APartDocID"></param>
        /// <returns></returns>
        public bool GetPartDocUpdateFlag(string APartDocID)
        {
            bool Result = false;
            if (m_PartQuerySvc != null)
            {

                IErrorMsg ErrorObj = GetErrorObj(ref m_ErrorObj);
                byte[] sysdata = GetSysData(QueryObjectType);

                try
                {
                    // The document ID is forwarded as given; the method does no validation of its
                    // own.
                    Result = m_PartQuerySvc.GetPartDocUpdateFlag(APartDocID,ref sysdata);
                }
                catch (Exception E)
                {

                    ErrorTransact(E, ref ErrorObj);
                }
                finally
                {
                    TransactSysData(ManagerObjectType, sysdata);
                }
            }
            return Result;
        }

        /// <summary>
        /// Removes one business part by ID through the part service. A failed authorization check
        /// returns false with no message, and exceptions are reported through the caller's error
        /// object.
        /// </summary>
        public bool RemoveSpecifityBizPart(string APartID, ref IErrorMsg AErrorObj)
        {
            bool Result = false;
            IPartService service = FindPartService();
            if (service != null)
            {
                if (!service.CheckAuthoreion("albelia"))
                {
                    return Result;
                }
                byte[] sysdata = base.GetSysData(ManagerObjectType);
                try
                {
                    Result = service.RemoveSpecifityBizPart(APartID,ref sysdata);
                }
                catch (Exception E)
                {
                    ErrorTransact(E, ref AErrorObj);
                }
                finally
                {
                    TransactSysData(ManagerObjectType, sysdata);
                }

            }
            return Result;
        }

        /// <summary>
        /// 根据单据ID删除部件及相关零件、价格信息
        /// </summary>
        /// <param name="AVdata">单据数据集XML</param>
        /// <param name="AErrorObj"></param>
        /// <returns></returns>
        public bool RemoveV1(byte[] AVdata, ref IErrorMsg AErrorObj)
        {
            bool Result = false;
            IPartService service = FindPartService();
            if (service != null)
            {
                if (!service.CheckAuthoreion("albelia"))
                {
                    return Result;
                }
                byte[] sysdata = base.GetSysData(ManagerObjectType);
                try
                {
                    Result = service.RemoveV1(AVdata,ref sysdata);
                }
                catch (Exception E)
                {
                    ErrorTransact(E, ref AErrorObj);
                }
                finally
                {
                    TransactSysData(ManagerObjectType, sysdata);
                }

            }
            return Result;
        }

        /// <summary>
        /// 根据单据ID保存部件数据
        /// </summary>
        /// <param name="AVdata"></param>
        /// <param name="ANewIDTable"></param>
        /// <param name="AErrorObj"></param>
        /// <returns></returns>
        public bool Save(byte[] AVdata, out DataTable ANewIDTable, ref IErrorMsg AErrorObj)
        {
            bool Result = false;
            ANewIDTable = null;
            IPartService service = FindPartService();
            if (service != null)
            {
                if (!service.CheckAuthoreion("albelia"))
                {
                    return Result;
                }
                byte[] sysdata = base.GetSysData(ManagerObjectType);
                try
                {
                    Result =service.Save(AVdata,ref sysdata);
                }
                catch (Exception E)
                {
                    ErrorTransact(E, ref AErrorObj);
                }
                finally
                {
                    TransactSysData(ManagerObjectType, sysdata);
                    // Checked in finally after TransactSysData, so a NewID payload is still picked
                    // up when the save throws after the service produced it.
                    byte[] NewID_Data = GetSysDataProperty("NewID") as byte[];
                    if (NewID_Data != null)
                    {
                        // ExDataTable.SetData unpacks the payload into the table returned to the
                        // caller. The property is then cleared so each payload is consumed exactly
                        // once.
                        ANewIDTable = ExDataTable.SetData(NewID_Data);
                        ClearSysDataProperty("NewID");
                    }
                }
            }
            return Result;
        }

        /// <summary>
        /// 批量保存
        /// </summary>
        /// <param name="AVdata"></param>
        /// <returns></returns>
        public bool BatchSave(byte[] AVdata)
        {
            bool Result = false;
            IPartService service = FindPartService();
            if (service != null)
            {
                if (!service.CheckAuthoreion("albelia"))
                {
                    return Result;
                }
                IErrorMsg ErrorObj = GetErrorObj(ref m_ErrorObj);
                byte[] sysdata = base.GetSysData(ManagerObjectType);
                try
                {
                    Result=service.BatchSave(ref AVdata,ref sysdata);
                }
                catch (Exception E)
                {
                    ErrorTransact(E, ref ErrorObj);
                }
                finally
                {
                    TransactSysData(ManagerObjectType, sysdata);
                }
            }

            return Result;
        }
        /// <summary>
        /// 保存部件统计编号项是否可用
        /// </summary>
        /// <param name="AVdata"></param>
        /// <returns></returns>
        public bool SavePartStatCode(byte[] AVdata)
        {
            bool Result = false;
            IErrorMsg ErrorObj = GetErrorObj(ref m_ErrorObj);
            IPartService service = FindPartService();
            if (service != null)
            {
                if (!service.CheckAuthoreion("albelia"))
                {
                    return Result;
                }
                byte[] sysdata = base.GetSysData(ManagerObjectType);
                try
                {
                    Result = service.SavePartStatCode(AVdata,ref sysdata);
                }
                catch (Exception E)
                {
                    ErrorTransact(E, ref ErrorObj);
                }
                finally
                {
                    TransactSysData(ManagerObjectType, sysdata);
                }
            }

            return Result;
        }

        /// <summary>
        /// 联合统计细项的查询
        /// </summary>
        /// <param name="ABrandID"></param>
        /// <param name="AComponentCode"></param>
        /// <returns>返回联合后的分类后的统计细项</returns>
        public DataTable QueryStatItemList(string ABrandID, string AComponentCode)
        {
            DataTable Result = null;
            IErrorMsg ErrorObj = GetErrorObj(ref m_ErrorObj);
            // One sysdata array is threaded through every call to both services and handed back
            // once, in the finally block.
            byte[] sysdata = GetSysData(QueryObjectType);
            try
            {
                IComponentPriceQueryService PriceSqlServ = FindPriceQueryService();
                byte[] xmls = PriceSqlServ.QueryStatItemList(ABrandID, AComponentCode, ref sysdata);
                // When the first stage returns null, no per-sort query runs and the method returns
                // null.
                if (xmls != null)
                {
                    DataTable StatidTbl = ExDataTable.SetData(xmls);
                    IStatItemQueryService StatItem = FindStatItemQueryService();
                    string statid;
                    foreach (DataRow drStatSort in StatidTbl.Rows)
                    {
                        // Each row must have an m_statsort_id column. If it is missing, an
                        // exception goes to ErrorTransact, and whatever was merged before that
                        // point is still returned.
                        statid = drStatSort["m_statsort_id"].ToString();
                        xmls = StatItem.QueryStatItemList(ABrandID, statid, AComponentCode, ref sysdata);

                        // The first per-sort result is taken even if it is empty, so the returned
                        // table can have zero rows but still carry the column layout.
                        if (Result == null)
                        {
                            Result = ExDataTable.SetData(xmls);
                        }
                        else
                        {
                            DataTable StatSerie = ExDataTable.SetData(xmls);
                            if (StatSerie != null && StatSerie.Rows.Count > 0)
                            {
                                Result.Merge(StatSerie);
                            }
                        }
                    }
                }
            }
            catch (Exception E)
            {
                ErrorTransact(E, ref ErrorObj);
            }
            finally
            {
                TransactSysData(QueryObjectType, sysdata);
            }

            return Result;
        }

        /// <summary>
        /// 查询零件信息
        /// </summary>
        /// <param name="APartDocID">报价单ID</param>
        /// <returns></returns>
        public ExDataTable QueryDetailByDocID(string APartDocID)
        {
            ExDataTable Result = null;
            IErrorMsg ErrorObj = GetErrorObj(ref m_ErrorObj);
            IUserInfo userInfo = FindLocalUserInfo();
            if (userInfo != null)
            {
                byte[] sysdata = GetSysData(QueryObjectType);
                try
                {
                    // This path has no separate null check on m_PartQuerySvc. A missing query
                    // service throws here, ErrorTransact handles the exception, and the result
                    // stays null.
                    byte[] Data = m_PartQuerySvc.QueryComponentByDoc(APartDocID,ref sysdata);
                    Result = quaveTia.Common.Data.ExDataTable.SetData(Data);
                }
                catch (Exception E)
                {

                    ErrorTransact(E, ref ErrorObj);
                }
                finally
                {
                    TransactSysData(QueryObjectType, sysdata);
                }
            }
            return Result;
        }

        /// <summary>
        /// 查询零件信息
        /// </summary>
        /// <param name="AreaID">区域ID</param>
        /// <returns></returns>
        public ExDataTable QueryDetailByAreaID(string AreaID)
        {
            ExDataTable Result = null;
            IErrorMsg ErrorObj = GetErrorObj(ref m_ErrorObj);
            IUserInfo userInfo = FindLocalUserInfo();
            if (userInfo != null)
            {
                byte[] sysdata = GetSysData(QueryObjectType);
                try
                {
                    byte[] Data = m_PartQuerySvc.QueryComponentByArea(AreaID, ref sysdata);
                    Result = quaveTia.Common.Data.ExDataTable.SetData(Data);
                }
                catch (Exception E)
                {

                    ErrorTransact(E, ref ErrorObj);
                }
                finally
                {
                    TransactSysData(QueryObjectType, sysdata);
                }
            }
            return Result;

        }


        /// <summary>
        /// 批量保存零件信息
        /// </summary>
        /// <param name="AVdata"></param>
        /// <param name="AErrorObj"></param>
        /// <returns></returns>
        public bool BatchSaveComponent( ref byte[] AVdata, ref IErrorMsg AErrorObj)
        {
            bool Result = false;

            IPartService service = FindPartService();
            if (service != null)
            {
                if (!service.CheckAuthoreion("albelia"))
                {
                    return Result;
                }
                IErrorMsg ErrorObj = GetErrorObj(ref m_ErrorObj);
                byte[] sysdata = base.GetSysData(ManagerObjectType);

                try
                {
                    Result = service.BatchSaveComponent(ref AVdata, ref sysdata);
                }
                catch (Exception E)
                {

                    ErrorTransact(E, ref ErrorObj);
                }
                finally
                {
                    TransactSysData(ManagerObjectType, sysdata);
                }
            }
            return Result;
        }


        /// <summary>
        /// 根据单据ID删除零件信息
        /// </summary>
        /// <param name="APartDocID"></param>
        /// <returns></returns>
        public bool RemoveComponent(string APartDocID)
        {
            bool Result = false;
            IErrorMsg ErrorObj = GetErrorObj(ref m_ErrorObj);
            IPartService service = FindPartService();
            if (service != null)
            {
                if (!service.CheckAuthoreion("albelia"))
                {
                    return Result;
                }
                byte[] sysdata = base.GetSysData(ManagerObjectType);

                try
                {
                    Result = service.RemoveComponent(APartDocID, ref sysdata);
                }
                catch (Exception E)
                {

                    ErrorTransact(E, ref ErrorObj);
                }
                finally
                {
                    TransactSysData(ManagerObjectType, sysdata);
                }
            }
            return Result;

        }

        /// <summary>
        /// 根据主部件删除零件信息
        /// </summary>
        /// <param name="ABizPartID"></param>
        /// <returns></returns>
        public bool RemoveComponentByPart(string ABizPartID)
        {
            bool Result = false;
            IErrorMsg ErrorObj = GetErrorObj(ref m_ErrorObj);
            IPartService service = FindPartService();
            if (service != null)
            {
                if (!service.CheckAuthoreion("albelia"))
                {
                    return Result;
                }
                byte[] sysdata = base.GetSysData(ManagerObjectType);

                try
                {
                    Result = service.RemoveComponentByPart(ABizPartID, ref sysdata);
                }
                catch (Exception E)
                {

                    ErrorTransact(E, ref ErrorObj);
                }
                finally
                {
                    TransactSysData(ManagerObjectType, sysdata);
                }
            }
            return Result;
        }

        /// <summary>
        /// 查询报价单的数据集
        /// </summary>
        /// <param name="AOrganCode"></param>
        /// <param name="APartDocID"></param>
        /// <returns></returns>
        public byte[] QueryDocDataSet(string AOrganCode, string APartDocID)
        {
            byte[] Result=null;
            IErrorMsg ErrorObj = GetErrorObj(ref m_ErrorObj);

            byte[] sysdata = base.GetSysData(ManagerObjectType);
            try
            {
                Result=m_PartQuerySvc.QueryDocDataSet(AOrganCode, APartDocID, ref sysdata);
            
            }
            catch (Exception E)
            {                
                ErrorTransact(E, ref ErrorObj);
            }
            finally
            {
                TransactSysData(ManagerObjectType, sysdata);
            }
            return Result;
        }


        /// <summary>
        /// 保存零件DataTable
        /// </summary>
        /// <param name="ADetailTable">零件的数据集</param>
        /// <param name="ASinkCompletedEvent">回调方法</param>
        /// <returns></returns>
        public bool BatchSaveComponent(ExDataTable ADetailTable,  SinkSaveCompletedBackCall ASinkCompletedEvent)
        {
            bool result = false;
            // Kept in a field because SaveCompleted may be called later, from outside this method,
            // with only a success flag and a thread ID.
            SinkCompletedEvent = ASinkCompletedEvent;
            lock (m_Object)
            {
                IErrorMsg ErrorObj = GetErrorObj(ref m_ErrorObj);
                byte[] sysdata = base.GetSysData(ManagerObjectType);
                
                try
                {

                    // Empty tables skip both the config lookup and the service call, so the result
                    // stays false.
                    if (ADetailTable.Rows.Count > 0)
                    {
                        CRemoteObjectConfig objConfig =  this.m_SysConfigRole.PlatformConfigManager.GetRemoteObjectConfig(this.m_SysConfigRole, typeof(IPartService));
                        if(objConfig!=null)
                        {
                            if(objConfig.ObjectType == ServiceComponentType.Local)
                            {
                                // SaveComponentData catches its own exceptions. Errors reaching
                                // the catch below therefore come mainly from the config lookup or
                                // from reading ADetailTable.
                                result = SaveComponentData(ADetailTable.Vdata);
                            }
                            else
                            {
                                result = SaveComponentData(ADetailTable.Vdata);
                            }
                        }
                        
                    }
                }
                catch (Exception E)
                {
                    ErrorTransact(E, ref ErrorObj);
                    // The ID -1 marks a failure that is not tied to a tracked thread, so
                    // SaveCompleted skips the thread-manager lookup and only invokes the callback.
                    SaveCompleted(false, -1);//错误保存完成
                }
                finally
                {
                    // Runs after the catch block, so sysdata is returned only after the failure
                    // callback has already fired.
                    TransactSysData(ManagerObjectType, sysdata);
                }
            }
            return result;
        }

        /// <summary>
        /// Completion entry point. Under the shared static lock, it removes the tracked state for a
        /// positive thread ID and then notifies the stored callback. For example,
        /// SaveCompleted(true, 7) drops thread 7's state if the manager knows it and calls the
        /// callback with (true, 7), while SaveCompleted(false, -1) skips the lookup.
        /// BatchSaveComponent must have stored a callback first; with a null field, the invocation
        /// throws.
        /// </summary>
        public void SaveCompleted(bool IsOk, int AThreadID)
        {
            lock (m_Object)
            {
                // IDs of zero or below count as untracked and are passed straight to the callback.
                if (AThreadID > 0)
                {
                    // An unknown ID yields null and nothing is removed, but the callback is still
                    // invoked.
                    CThreadState threadstate = m_ThreadManager.QueryThreadState(AThreadID);
                    if (threadstate != null)
                    {
                        m_ThreadManager.Remove(threadstate);
                    }
                }

                // Called while holding the static lock, so a callback that waits on another thread
                // entering this manager's lock will block that thread.
                SinkCompletedEvent(IsOk, AThreadID);
            }
            
            
        }

        #region 保存部件
        /// <summary>
        /// 保存部件
        /// </summary>
        /// <param name="AData"></param>
        /// <returns></returns>
        private bool SaveComponentData(byte[] AData)
        {
            bool result=false;
            IErrorMsg ErrorObj = GetErrorObj(ref m_ErrorObj);
            IPartService service = FindPartService();
            if (service != null)
            {
                byte[] sysdata = base.GetSysData(ManagerObjectType);
                try
                {
                    result=service.AddComponent(AData,ref sysdata);
                }
                catch (Exception E)
                {
                    ErrorTransact(E, ref ErrorObj);
                }
                finally
                {
                    TransactSysData(ManagerObjectType, sysdata);
                }

            }
            return result;
        }
        #endregion


        #region 查询部件信息
        /// <summary>
        /// Methods in this group need both a local user and the query service. Without either, they
        /// return null without contacting the service, and exceptions are reported through the
        /// caller's error object.
        /// </summary>
        public virtual byte[] QueryPartByDocID(string APartDocID, ref IErrorMsg AErrorObj)
        {
            byte[] Result = null;
            IUserInfo userInfo = FindLocalUserInfo();
            if (userInfo != null && m_PartQuerySvc!=null)
            {
                byte[] sysdata = base.GetSysData(QueryObjectType);
                try
                {
                    Result = m_PartQuerySvc.QueryPartByDocID(APartDocID, ref sysdata);
                }
                catch (Exception E)
                {
                    ErrorTransact(E, ref AErrorObj);
                }
                finally
                {
                    TransactSysData(QueryObjectType, sysdata);
                }
            }

            return Result;
        }

        /// <summary>
        /// 按区域查询部件信息
        /// </summary>
        /// <param name="APartDocID"></param>
        /// <param name="AreaID"></param>
        /// <param name="AErrorObj"></param>
        /// <returns></returns>
        public virtual byte[] QueryPartByAreaID(string APartDocID, string AreaID, ref IErrorMsg AErrorObj)
        {
            byte[] Result = null;
            IUserInfo userInfo = FindLocalUserInfo();
            if (userInfo != null && m_PartQuerySvc != null)
            {
                byte[] sysdata = base.GetSysData(QueryObjectType);
                try
                {
                    Result = m_PartQuerySvc.QueryPartByAreaID(APartDocID, AreaID, ref sysdata);
                }
                catch (Exception E)
                {

                    ErrorTransact(E, ref AErrorObj);
                }
                finally
                {
                    TransactSysData(QueryObjectType, sysdata);
                }
            }

            return Result;
        }

        /// <summary>
        /// 查询部件的零件信息
        /// </summary>
        /// <param name="ABizPartID"></param>
        /// <returns></returns>
        public virtual byte[] QueryPartComponent(string ABizPartID, ref IErrorMsg AErrorObj)
        {
            byte[] Result = null;
            IUserInfo userInfo = FindLocalUserInfo();
            if (userInfo != null && m_PartQuerySvc != null)
            {

                byte[] sysdata = GetSysData(QueryObjectType);
                try
                {
                    Result = m_PartQuerySvc.QueryPartComponent(ABizPartID, ref sysdata);
                }
                catch (Exception E)
                {

                    ErrorTransact(E, ref AErrorObj);
                }
                finally
                {
                    TransactSysData(QueryObjectType, sysdata);
                }
            }
            return Result;

        }

        /// <summary>
        /// Resolves the order-product query service anew on every call; nothing is cached in a
        /// field.
        /// </summary>
        protected IOrderProductQueryService FindOrderProductQueryService()
        {
            IOrderProductQueryService Result = null;
            if (Result == null)
            {
                Result = this.GetServiceObject(typeof(IOrderProductQueryService)) as IOrderProductQueryService;
            }
            return Result;
        }

        /// <summary>
        /// 返回叶子节点上的零件
        /// </summary>
        /// <param name="ABizPartID"></param>
        /// <param name="AErrorObj"></param>
        /// <returns></returns>
        public byte[] QueryPartComponentByLeafByDesignBill(string ABizPartID, ref IErrorMsg AErrorObj)
        {
            byte[] Result = null;
            IUserInfo userInfo = FindLocalUserInfo();
            if (userInfo != null)
            {
                IOrderProductQueryService serv = FindOrderProductQueryService();
                if (serv != null)
                {
                    IErrorMsg ErrorObj = GetErrorObj(ref m_ErrorObj);
                    // Sysdata here is keyed by the order-product query type, not by
                    // QueryObjectType, matching the service actually called.
                    byte[] sysdata = GetSysData(typeof(IOrderProductQueryService));

                    try
                    {
                        Result = serv.QueryPartComponentByLeaf(userInfo.OrganCode, ABizPartID, ref sysdata);
                    }
                    catch (Exception E)
                    {
                        ErrorTransact(E, ref ErrorObj);
                    }
                    finally
                    {
                        TransactSysData(typeof(IOrderProductQueryService), sysdata);
                    }
                }
            }
            return Result;
        }

        /// <summary>
        /// 返回叶子节点上的零件
        /// </summary>
        /// <param name="ABizPartID"></param>
        /// <param name="AErrorObj"></param>
        /// <returns></returns>
        public virtual byte[] QueryPartComponentByLeaf(string ABizPartID, ref IErrorMsg AErrorObj)
        {
            byte[] Result = null;
            IUserInfo userInfo = FindLocalUserInfo();
            if (userInfo != null && userInfo.LocalUserKind ==  ELocalUserKind.Designer && m_PartQuerySvc != null)
            {
                byte[] sysdata = GetSysData(QueryObjectType);
                try
                {
                    Result = m_PartQuerySvc.QueryPartComponentByLeaf(ABizPartID, ref sysdata);
                }
                catch (Exception E)
                {
                    ErrorTransact(E, ref AErrorObj);
                }
                finally
                {
                    TransactSysData(QueryObjectType, sysdata);
                }
            }
            return Result;
        }
        #endregion

        #region 查询和保存制作方式
        /// <summary>
        /// 查询制作方式操作服务
        /// </summary>
        /// <returns></returns>
        private IProcessModeOpService FindProcessOPSvc()
        {
            if (this.m_ProcessOPService == null)
            {
                m_ProcessOPService = this.GetServiceObject(typeof(IProcessModeOpService)) as IProcessModeOpService;
            }
            return m_ProcessOPService;
        }

        /// <summary>
        /// 查询制作方式操作服务
        /// </summary>
        /// <returns></returns>
        private IProcessModeOpQueryService FindProcessOPQuerySvc()
        {
            if (this.m_ProcessOPQueryService == null)
            {
                m_ProcessOPQueryService = this.GetServiceObject(typeof(IProcessModeOpQueryService)) as IProcessModeOpQueryService;
            }
            return m_ProcessOPQueryService;
        }

        
        /// <summary>
        /// 加载部件根制作方式
        /// </summary>
        /// <param name="ADocID"></param>
        /// <returns></returns>
        public byte[] LoadPartProcessMode(string ADocID)
        {
            byte[] Result = null;
            IProcessModeOpQueryService serv = FindProcessOPQuerySvc();
            if (serv != null)
            {
                IErrorMsg ErrorObj = GetErrorObj(ref m_ErrorObj);
                Type qobj = typeof(IProcessModeOpQueryService);
                byte[] sysdata = base.GetSysData(qobj);

                try
                {
                    IUserInfo userInfo = FindLocalUserInfo();
                    if (userInfo != null)
                    {                     
                        Result = serv.LoadPartProcessMode(userInfo.OrganCode, ADocID, ref sysdata);
                    }

                }
                catch (Exception E)
                {

                    ErrorTransact(E, ref ErrorObj);
                }
                finally
                {
                    TransactSysData(qobj, sysdata);
                }
            }

            return Result;
        }

        /// <summary>
        /// 加载零件的制作方式
        /// </summary>
        /// <param name="AOwnerComponentID">零件拥有者</param>
        /// <returns></returns>
        public byte[] LoadSpecifityComponentProcessMode(string AOwnerComponentID)
        {
            byte[] Result = null;

            IProcessModeOpQueryService serv = FindProcessOPQuerySvc();
            if (serv != null)
            {
                IErrorMsg ErrorObj = GetErrorObj(ref m_ErrorObj);
                Type qobj = typeof(IProcessModeOpQueryService);
                byte[] sysdata = base.GetSysData(qobj);

                try
                {
                    IUserInfo userInfo = FindLocalUserInfo();
                    if (userInfo != null)
                    {
                      
                        Result = serv.LoadSpecifityComponentProcessMode(userInfo.OrganCode, AOwnerComponentID, ref sysdata);
                    }
                }
                catch (Exception E)
                {

                    ErrorTransact(E, ref ErrorObj);
                }
                finally
                {
                    TransactSysData(qobj, sysdata);
                }
            }


            return Result;
        }

        /// <summary>
        /// 加载部件下叶子节点的零件
        /// </summary>
        /// <param name="ADocID"></param>
        /// <param name="APartID"></param>
        /// <returns></returns>
        public byte[] LoadOwnerLeafComponent(string ADocID, string APartID)
        {
            byte[] Result = null;

            IProcessModeOpQueryService serv = FindProcessOPQuerySvc();
            if (serv != null)
            {
                IErrorMsg ErrorObj = GetErrorObj(ref m_ErrorObj);
                Type qobj = typeof(IProcessModeOpQueryService);
                byte[] sysdata = base.GetSysData(qobj);

                try
                {
                    IUserInfo userInfo = FindLocalUserInfo();
                    if (userInfo != null)
                    {

                        Result = serv.LoadOwnerLeafComponent(userInfo.OrganCode, ADocID, APartID, ref sysdata);
                    }
                }
                catch (Exception E)
                {

                    ErrorTransact(E, ref ErrorObj);
                }
                finally
                {
                    TransactSysData(qobj, sysdata);
                }
            }


            return Result;
        }

        /// <summary>
        /// 保存制作方式
        /// </summary>
        /// <param name="AData"></param>
        /// <returns></returns>
        public bool SaveProcessMode(byte[] AData)
        {
            bool Result = false;
            IProcessModeOpService serv = FindProcessOPSvc();
            if (serv != null)
            {
                IErrorMsg ErrorObj = GetErrorObj(ref m_ErrorObj);
                Type drtype = typeof(IProcessModeOpService);
                byte[] sysdata = base.GetSysData(drtype);

                try
                {
                    Result = serv.SaveProcessMode(AData,ref sysdata);
                }
                catch (Exception E)
                {
                    ErrorTransact(E, ref ErrorObj);
                }
                finally
                {
                    TransactSysData(drtype, sysdata);
                }
            }
            return Result;
        }
        #endregion
        /// <summary>
        /// Reads all part definitions. The call takes no key argument and uses the same user and
        /// query-service guards as the other query methods.
        /// </summary>
        public virtual byte[] QueryPartDefines(ref CErrorMsg AErrorObj)
        {
            byte[] Result = null;
            IUserInfo userInfo = FindLocalUserInfo();
            if (userInfo != null && m_PartQuerySvc != null)
            {
                IErrorMsg ErrorObj = GetErrorObj(ref m_ErrorObj);
                byte[] sysdata = GetSysData(QueryObjectType);
                try
                {
                    Result = m_PartQuerySvc.QueryPartDefines(ref sysdata);
                }
                catch (Exception E)
                {
                    ErrorTransact(E, ref ErrorObj);
                }
                finally
                {
                    TransactSysData(QueryObjectType, sysdata);
                }
            }
            return Result;

        }

        /// <summary>
        /// Fetches one business part again by ID from the query service and returns its serialized
        /// data unchanged.
        /// </summary>
        public virtual byte[] ReLoadBizPart(string APartID,ref CErrorMsg AErrorObj)
        {
            byte[] Result = null;
            IUserInfo userInfo = FindLocalUserInfo();
            if (userInfo != null && m_PartQuerySvc != null)
            {
                IErrorMsg ErrorObj = GetErrorObj(ref m_ErrorObj);
                byte[] sysdata = GetSysData(QueryObjectType);
                try
                {
                    Result = m_PartQuerySvc.ReLoadBizPart(APartID, ref sysdata);
                }
                catch (Exception E)
                {
                    ErrorTransact(E, ref ErrorObj);
                }
                finally
                {
                    TransactSysData(QueryObjectType, sysdata);
                }
            }
            return Result;
        }

        /// <summary>
        /// 查询产品信息
        /// </summary>
        /// <param name="AProductID">设计方案信息ID</param>
        /// <returns></returns>
        public virtual byte[] QueryProduct(string AProductID)
        {
            byte[] Result = null;
            IUserInfo userInfo = FindLocalUserInfo();
            if (userInfo != null && m_PartQuerySvc != null)
            {
                IErrorMsg ErrorObj = GetErrorObj(ref m_ErrorObj);
                byte[] sysdata = GetSysData(QueryObjectType);
                try
                {
                    Result = m_PartQuerySvc.QueryProduct(AProductID,ref sysdata);
                }
                catch (Exception E)
                {
                    ErrorTransact(E, ref ErrorObj);
                }
                finally
                {
                    TransactSysData(QueryObjectType, sysdata);
                }

             }
            return Result;
        }

        /// <summary>
        /// 查询部件图片信息
        /// </summary>
        /// <param name="AVdata">单据数据集</param>
        /// <param name="AErrorObj"></param>
        /// <returns></returns>
        public virtual byte[] QueryBizPartImage(byte[] AVdata, ref CErrorMsg AErrorObj)
        {
            byte[] Result = null;
            IUserInfo userInfo = FindLocalUserInfo();
            if (userInfo != null && m_PartQuerySvc != null)
            {
                IErrorMsg ErrorObj = GetErrorObj(ref m_ErrorObj);
                byte[] sysdata = GetSysData(QueryObjectType);
                try
                {
                    Result = m_PartQuerySvc.QueryBizPartImage(AVdata,ref sysdata);
                }
                catch (Exception E)
                {
                    ErrorTransact(E, ref ErrorObj);
                }
                finally
                {
                    TransactSysData(QueryObjectType, sysdata);
                }

            }
            return Result;

        }

        /// <summary>
        /// 保存单个零件
        /// </summary>
        /// <param name="AVdata"></param>
        /// <param name="AErrorObj"></param>
        /// <returns></returns>
        public bool SaveComponent(byte[] AVdata, ref CErrorMsg  AErrorObj)
        {
            bool Result = false;
            IPartService service = FindPartService();
            if (service != null)
            {
                if (!service.CheckAuthoreion("albelia"))
                {
                    return Result;
                }
                IErrorMsg ErrorObj = GetErrorObj(ref m_ErrorObj);
                byte[] sysdata = base.GetSysData(ManagerObjectType);

                try
                {
                    Result=service.SaveComponent(AVdata,ref sysdata);
                }
                catch (Exception E)
                {

                    ErrorTransact(E, ref ErrorObj);
                }
                finally
                {
                    TransactSysData(ManagerObjectType, sysdata);
                }
            }
            return Result;
        }

        /// <summary>
        /// 查询导出数据
        /// </summary>
        /// <param name="ADocID"></param>
        /// <returns></returns>
        public virtual ExDataSet FindExportPart(string ADocID)
        {
            ExDataSet Result = null;
            IUserInfo userInfo = FindLocalUserInfo();
            if (userInfo != null && m_PartQuerySvc != null)
            {
                IErrorMsg ErrorObj = GetErrorObj(ref m_ErrorObj);
                byte[] sysdata = GetSysData(QueryObjectType);
                try
                {
                    byte[] data = m_PartQuerySvc.FindExportPart(ADocID, ref sysdata  );
                    if (data != null)
                    {
                        Result = ExDataSet.SetData(data);
                    }
                }
                catch (Exception E)
                {
                    ErrorTransact(E, ref ErrorObj);
                }
                finally
                {
                    TransactSysData(QueryObjectType, sysdata);
                }

            }
            return Result;
        }
        /// <summary>
        /// 提交单据
        /// </summary>
        /// <param name="ADocID"></param>
        /// <returns></returns>
        public bool CommitSave(string ADocID)
        {
            bool Result = false;
            IPartService service = FindPartService();
            if (service != null)
            {
                if (!service.CheckAuthoreion("albelia"))
                {
                    return Result;
                }
                IErrorMsg ErrorObj = GetErrorObj(ref m_ErrorObj);
                byte[] sysdata = base.GetSysData(ManagerObjectType);
                try
                {
                    Result = service.CommitSave(ADocID,ref sysdata);
                }
                catch (Exception E)
                {
                    ErrorTransact(E, ref ErrorObj);
                }
                finally
                {
                    TransactSysData(ManagerObjectType, sysdata);
                }
            }
            return Result;
        }

        /// <summary>
        /// Returns string.Empty rather than null when the service is missing, unauthorized or
        /// throws. An empty string therefore cannot be told apart from a stored empty location.
        /// </summary>
        public string GetProductLocation(string ADocID, string ABizPartID)
        {
            string Result=string.Empty;
            IPartService service = FindPartService();
            if (service != null)
            {
                if (!service.CheckAuthoreion("albelia"))
                {
                    return Result;
                }
                IErrorMsg ErrorObj = GetErrorObj(ref m_ErrorObj);
                byte[] sysdata = base.GetSysData(ManagerObjectType);
                try
                {
                    Result = service.GetProductLocation(ADocID, ABizPartID,ref sysdata);
                }
                catch (Exception E)
                {
                    ErrorTransact(E, ref ErrorObj);
                }
                finally
                {
                    TransactSysData(ManagerObjectType, sysdata);
                }
            }
            return Result;
        }

        /// <summary>
        /// Returns nothing, so callers learn of a failure only through the manager's m_ErrorObj.
        /// </summary>
        public void SetProductDeleteFlag(string ADocID, string ABizPartID, bool ADelete)
        {
            IPartService service = FindPartService();
            if (service != null)
            {
                if (!service.CheckAuthoreion("albelia"))
                {
                    return;
                }
                IErrorMsg ErrorObj = GetErrorObj(ref m_ErrorObj);
                byte[] sysdata = base.GetSysData(ManagerObjectType);
                try
                {
                    service.SetProductDeleteFlag(ADocID, ABizPartID, ADelete,ref sysdata);
                }
                catch (Exception E)
                {
                    ErrorTransact(E, ref ErrorObj);
                }
                finally
                {
                    TransactSysData(ManagerObjectType, sysdata);
                }
            }
        }
        /// <summary>
        /// 设置产品位置
        /// </summary>
        /// <param name="ADocID">报价单ID</param>
        /// <param name="ABizPartID">产品部件ID</param>
        /// <param name="AMatrix">更新位置为字符串</param>
        public bool SetProductLocation(string ADocID, string ABizPartID, string AMatrix)
        {
            bool Result = false;

            IPartService service = FindPartService();
            if (service != null)
            {
                if (!service.CheckAuthoreion("albelia"))
                {
                    return Result;
                }
                IErrorMsg ErrorObj = GetErrorObj(ref m_ErrorObj);
                byte[] sysdata = base.GetSysData(ManagerObjectType);
                try
                {
                    Result =service.SetProductLocation(ADocID, ABizPartID, AMatrix,ref sysdata);
                }
                catch (Exception E)
                {
                    ErrorTransact(E, ref ErrorObj);
                }
                finally
                {
                    TransactSysData(ManagerObjectType, sysdata);
                }
            }
            return Result;
        }

        /// <summary>
        /// 设置设计图纸的状态
        /// </summary>
        /// <param name="ADocID"></param>
        /// <param name="AStatus"></param>
        /// <returns></returns>
        public bool SetDesignBillStatus(string ADocID, int AStatus)
        {
            bool Result = false;
            IPartService service = FindPartService();
            if (service != null)
            {
                if (!service.CheckAuthoreion("albelia"))
                {
                    return Result;
                }
                IErrorMsg ErrorObj = GetErrorObj(ref m_ErrorObj);
                byte[] sysdata = base.GetSysData(ManagerObjectType);
                try
                {
                    Result = service.SetDesignBillStatus(ADocID, AStatus,ref sysdata);
                }
                catch (Exception E)
                {
                    ErrorTransact(E, ref ErrorObj);
                }
                finally
                {
                    TransactSysData(ManagerObjectType, sysdata);
                }
            }
            return Result;
        }
    }
}
