/*
 * Supplies the service objects that part-document clients call. The abstract base declares lookups
 * for the part-document, part-document query, remote part-document and colligate query services,
 * and keeps one cached field per service for subclasses. The local factory fills each field on
 * first request through GetServiceObject and returns the cached object afterwards.
 * GetServiceFactory queries the role's user-accounts manager for the application's local user and
 * then returns a new CBizLocalServiceFactory bound to that role; it never returns the remote
 * factory.
 */
using System.Windows.Forms;
using quaveTia.Common;
using quaveTia.Client.Common;
using quaveTia.Common.Interfaces;
using Albelia.BizPlatform.Common.Interfaces;

namespace Albelia.BizPlatform.Client.Services
{
    internal abstract class CBizClientServiceFactory : CBaseClientManager
    {
        /// <summary>
        /// 构件单据管理服务
        /// </summary>
        protected IPartDocService m_PartDocServ;

        /// <summary>
        /// 构件单据查询服务
        /// </summary>
        protected IPartDocQueryService m_PartDocQueryServ;

        /// <summary>
        /// 构件单据远程服务
        /// </summary>
        protected IRemotePartDocService m_RemotePartDocSvc;

        /// <summary>
        /// 综合查询服务
        /// </summary>
        protected IColligateQueryService m_ColligateQueryService;
      
        /// <summary>
        /// Gives the remote part-document service; the local factory looks it up once and caches
        /// it.
        /// </summary>
        public abstract IRemotePartDocService FindRemoteDocSvc();

        /// <summary>
        /// 寻找订单服务
        /// </summary>
        public abstract IPartDocService FindPartDocService();

        /// <summary>
        /// 寻找订单查询服务
        /// </summary>
        public abstract IPartDocQueryService FindPartDocQueryService();

        /// <summary>
        /// 查找设计综合查询服务
        /// </summary>
        public abstract IColligateQueryService FindDesignBillColligateQueryService();

        /// <summary>
        /// 查找订单综合查询服务
        /// </summary>
        public abstract IColligateQueryService FindOrderBillColligateQueryService();

        /// <summary>
        /// Each call builds a new factory, so cached services are not shared between factories.
        /// </summary>
        public static CBizClientServiceFactory GetServiceFactory(ISysConfigRole ASysConfigRole)
        {
            CBizClientServiceFactory result = null;

            // The return value is not kept; the factory chosen below does not depend on it.
            ASysConfigRole.UserAccountsManager.FindLocalUserInfo(ASysConfigRole.AppName);
            result = new CBizLocalServiceFactory(ASysConfigRole);

            return result;
        }
    }

    internal partial class CBizRemoteServiceFactory : CBizClientServiceFactory
    { 
        public CBizRemoteServiceFactory(ISysConfigRole ASysConfigRole)
        {
            m_SysConfigRole = ASysConfigRole;
        }
    }

    internal partial class CBizLocalServiceFactory : CBizClientServiceFactory
    {
        public CBizLocalServiceFactory(ISysConfigRole ASysConfigRole)
        {
            m_SysConfigRole = ASysConfigRole;
        }

        public override IRemotePartDocService FindRemoteDocSvc()
        {
            if (m_RemotePartDocSvc == null)
            {
                // If the lookup yields null, the field stays null and the next call looks it up
                // again.
                m_RemotePartDocSvc = (IRemotePartDocService)GetServiceObject(typeof(IRemotePartDocService));
            }
            return m_RemotePartDocSvc;
        }

        /// <summary>
        /// 查询构件单据服务
        /// </summary>
        /// <returns>
        /// 构件单据服务
        /// </returns>
        public override IPartDocService FindPartDocService()
        {
            if (m_PartDocServ == null)
            {
                m_PartDocServ = (IPartDocService)GetServiceObject(typeof(IPartDocService));
            }

            return m_PartDocServ;
        }

        /// <summary>
        /// 查询构件单据查询服务
        /// </summary>
        /// <returns>
        /// 构件单据查询服务
        /// </returns>
        public override IPartDocQueryService FindPartDocQueryService()
        {
            if (m_PartDocQueryServ == null)
            {
                m_PartDocQueryServ = (IPartDocQueryService)GetServiceObject(typeof(IPartDocQueryService));
            }

            return m_PartDocQueryServ;
        }

        /// <summary>
        /// 查询订单综合查询服务
        /// </summary>
        public override IColligateQueryService FindOrderBillColligateQueryService()
        {
            if (m_ColligateQueryService == null)
            {                
                // The object is cast to IOrderBillColligateQueryService, which throws
                // InvalidCastException if it is anything else, and is stored in the general
                // colligate field. Once set, later calls return it without a lookup.
                m_ColligateQueryService =(IOrderBillColligateQueryService)GetServiceObject(typeof(IOrderBillColligateQueryService));
            }

            return m_ColligateQueryService;
        }        
    }
}
