/*
 * Client-side access to account brand definitions: it reads activated brands and the brand list
 * through a query service, fetches the brand list from a remote server over Remoting, and stores
 * that list through a manager service. The query and manager services are looked up lazily by the
 * types that ManagerObjType and QueryObjType return, and cached in protected fields, so a subclass
 * can swap the service types by overriding those properties. Each local service call follows the
 * same order: GetSysData for the query type, the call with that buffer by ref, then
 * TransactSysData in a finally block with the possibly updated buffer. QueryRemoteBrandList chains
 * the remote fetch into the virtual SaveBrandList.
 */
namespace Albelia.Common.Client
{
    using System;

    using quaveTia.Common;
    using quaveTia.Common.Attribute;
    using quaveTia.Common.Interfaces;
    using quaveTia.Common.Data;
    using quaveTia.Client.Common;


    /// <summary>
    /// 客户端账户厂牌定义管理类
    /// </summary>
    public class CClientAccountBrandService : CBaseClientManager
    {
        /// <summary>
        /// Cached service proxies, filled on first use by FindQueryService and FindManagerService;
        /// protected so subclasses can fill them with their own types.
        /// </summary>
        protected IAccountBrandQueryService m_QuerySvc = null;
        protected IAccountBrandService m_ManagerSvc = null;

        /// <summary>
        /// 下载服务
        /// </summary>
        private Albelia.PartPlatform.Common.Interfaces.IBrandDownloadService m_BrandDownLoadSvc;

        /// <summary>
        /// Type used to look up the manager service; subclasses override it to point the same lazy
        /// lookup at another interface.
        /// </summary>
        protected virtual Type ManagerObjType
        {
            get
            {
                return typeof(IAccountBrandService);
            }
        }
        protected virtual Type QueryObjType
        {
            get
            {
                return typeof(IAccountBrandQueryService);
            }
        }

        /// <summary>
        /// Returns the cached field as is, without triggering a lookup, so it stays null until
        /// FindManagerService has run.
        /// </summary>
        private IAccountBrandService ManagerSvc
        {
            get
            {
                return m_ManagerSvc;
            }
        }
        private IAccountBrandQueryService QuerySvc
        {
            get
            {
                return m_QuerySvc;
            }
        }

        public CClientAccountBrandService(ISysConfigRole ASysConfigRole)
            : base(ASysConfigRole, null)
        {
        }

        /// <summary>
        /// The lookup runs only while the field is null, so a found service is reused and a null
        /// lookup result is retried on the next call.
        /// </summary>
        protected virtual IAccountBrandQueryService FindQueryService()
        {
            if (m_QuerySvc == null)
            {
                m_QuerySvc = (IAccountBrandQueryService)GetServiceObject(QueryObjType);
            }
            return m_QuerySvc;
        }
        protected virtual IAccountBrandService FindManagerService()
        {
            if (m_ManagerSvc == null)
            {
                m_ManagerSvc = (IAccountBrandService)GetServiceObject(ManagerObjType);
            }
            return m_ManagerSvc;
        }

        #region ---2014-06-26--from---

        internal  Albelia.PartPlatform.Common.Interfaces.IEASBrandInfoService GetBrandService(quaveTia.Common.CRemoteServerInfo AServerInfo)
        {
            Albelia.PartPlatform.Common.Interfaces.IEASBrandInfoService resultSvc = null;

            //获取服务端地址并通过Remoting连接服务端的通讯对象
            string remoteServerApp = string.Format("{0}://{1}:{2}", AServerInfo.Protocol, AServerInfo.IP, AServerInfo.Port);
            resultSvc = CreatorRemoteObject(typeof (Albelia.PartPlatform.Common.Interfaces.IEASBrandInfoService), remoteServerApp) as Albelia.PartPlatform.Common.Interfaces.IEASBrandInfoService;

            return resultSvc;
        }

        /// <summary>
        /// 测试与服务的网络连接状况
        /// </summary>
        /// <param name="AServerInfo">服务器信息</param>
        /// <returns>连接状况</returns>
        public bool TestRemoteServer(quaveTia.Common.CRemoteServerInfo AServerInfo)
        {
            //得到下载服务对象
            Albelia.PartPlatform.Common.Interfaces.IBrandDownloadService downLoadSvc = GetBrandService(AServerInfo);

            //进行连接状况获取
            // True only when Nothing() returns more than zero. Remoting failures surface as
            // exceptions to the caller.
            return downLoadSvc.Nothing() > 0;
        }


        /// <summary>
        /// 查询已经激活厂牌定义
        /// </summary>
        /// <returns>已经激活厂牌定义</returns>
        public ExDataTable QueryActivateBrand(string AccountCode)
        {
            ExDataTable result = null;
            // The sys data buffer is fetched before the call and is always handed back through
            // TransactSysData in the finally block, even if the query throws.
            byte[] bSysData = GetSysData(this.QueryObjType);
            try
            {
                // Looks up the query service through FindQueryService on first use.
                byte[] bResult = FindQueryService().QueryActivateBrand(AccountCode, ref bSysData);
                // A null byte result leaves result null, so callers get null when there is no
                // data.
                if (bResult != null)
                {
                    result = ExDataTable.SetData(bResult); ;
                }
            }
            finally
            {
                TransactSysData(this.QueryObjType, bSysData);
            }
            return result;
        }

        /// <summary>
        /// 获取厂牌定义列表
        /// </summary>
        /// <returns>厂牌定义列表</returns>
        public ExDataTable QueryBrandList()
        {
            ExDataTable result = null;

            IAccountBrandQueryService qrySvc = FindQueryService();
            // Without a query service nothing is fetched, no sys data is taken, and null is
            // returned.
            if (qrySvc != null)
            {
                byte[] bSysData = GetSysData(this.QueryObjType);
                try
                {
                    byte[] bResult = qrySvc.QueryBrandList(ref bSysData);
                    if (bResult != null)
                    {
                        result = ExDataTable.SetData(bResult);
                        // Adds a Boolean m_is_debug column when the returned table lacks one, so
                        // callers can read or set that column on every non-null result.
                        if (!result.Columns.Contains("m_is_debug")) result.Columns.Add("m_is_debug", typeof(System.Boolean));
                    }
                }
                finally
                {
                    this.TransactSysData(this.QueryObjType, bSysData);
                }
            }

            return result;
        }

        /// <summary>
        /// 从服务器获取厂牌定义列表
        /// </summary>
        /// <returns>厂牌定义列表</returns>
        public ExDataTable QueryRemoteBrandList(quaveTia.Common.CRemoteServerInfo AServerInfo)
        {
            ExDataTable result = null;
            // Sys data keyed by this client's QueryObjType is what gets passed by ref to the
            // remote GetBrandList call.
            byte[] bSysData = GetSysData(this.QueryObjType);

            //得到下载服务对象
            Albelia.PartPlatform.Common.Interfaces.IBrandDownloadService downLoadSvc = GetBrandService(AServerInfo);
            if (downLoadSvc != null)
            {
                try
                {
                    byte[] bResult = downLoadSvc.GetBrandList(ref bSysData);
                    if (bResult != null)
                    {
                        result = ExDataTable.SetData(bResult);

                        //本地保存厂牌定义列表
                        if (result != null && !this.SaveBrandList(result.Vdata))
                        {
                            // A failed local save is reported through m_ErrorManager; the finally
                            // block still hands the sys data back.
                            m_ErrorManager.RaiseException(GetLocalString("保存厂牌定义列表失败！"));
                        }
                    }
                }
                finally
                {
                    this.TransactSysData(this.QueryObjType, bSysData);
                }
            }

            return result;
        }

        /// <summary>
        /// Virtual so the local subclass can save through its own manager service; returns false
        /// when no manager service is found, and otherwise the service's own result.
        /// </summary>
        protected virtual bool SaveBrandList(byte[] AData)
        {
            bool result = false;
            IAccountBrandService managerSvc = FindManagerService();
            if (managerSvc != null)
            {
                // Sys data is taken and returned under QueryObjType here as well, the same key the
                // query methods use.
                byte[] bSysData = GetSysData(this.QueryObjType);
                try
                {
                    result = managerSvc.SaveBrandList(AData, ref bSysData);
                }
                finally
                {
                    this.TransactSysData(this.QueryObjType, bSysData);
                }
            }

            return result;
        }

        #endregion ---2014-06-26--to---
    }
}
