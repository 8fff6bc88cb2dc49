/*
 * Each lookup asks GetServiceObject for the service registered under its interface type. Most
 * lookups keep the result in a field on first use, so later calls return that same object. The
 * design-bill colligate query is fetched anew on every call, in both factories.
 */
using quaveTia.Common;
using quaveTia.Client.Common;
using Albelia.BizPlatform.Common.Interfaces;

namespace Albelia.BizPlatform.Client.Services
{
	internal partial class CBizRemoteServiceFactory
	{
		public override IRemotePartDocService FindRemoteDocSvc()
		{
			if (m_RemotePartDocSvc == null)
			{
				// The cast throws if the returned object lacks the interface. A null result stays
				// null, so the next call asks again.
				m_RemotePartDocSvc = (IRemotePartDocService)GetServiceObject(typeof(IRemotePartDocService));
			}
			return m_RemotePartDocSvc;
		}

		public override IPartDocService FindPartDocService()
		{
			if (m_PartDocServ == null)
			{
				m_PartDocServ = (IPartDocService)GetServiceObject(typeof(IPartDocService));
			}
			return m_PartDocServ;
		}

		public override IPartDocQueryService FindPartDocQueryService()
		{
			if (m_PartDocQueryServ == null)
			{
				m_PartDocQueryServ = (IPartDocQueryService)GetServiceObject(typeof(IPartDocQueryService));
			}
			return m_PartDocQueryServ;
		}

		public override IColligateQueryService FindDesignBillColligateQueryService()
		{
			// Nothing is cached here, so each call makes a new GetServiceObject request.
			return (IDesignBillColligateQueryService)GetServiceObject(typeof(IDesignBillColligateQueryService));
		}

		public override IColligateQueryService FindOrderBillColligateQueryService()
		{
			if (m_ColligateQueryService == null)
			{
				m_ColligateQueryService = (IOrderBillColligateQueryService)GetServiceObject(typeof(IOrderBillColligateQueryService));
			}
			return m_ColligateQueryService;
		}
	}

	internal partial class CBizLocalServiceFactory
	{
		/// <summary>
		/// 查找设计综合查询服务 (not kept in m_ColligateQueryService, which holds the order bills' query)
		/// </summary>
		public override IColligateQueryService FindDesignBillColligateQueryService()
		{
			return (IDesignBillColligateQueryService)GetServiceObject(typeof(IDesignBillColligateQueryService));
		}
	}
}
