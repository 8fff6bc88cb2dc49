/*
 * Local variant of the brand client. It overrides the two type properties so that the inherited
 * lazy lookups resolve ILocalAccountBrandService and ILocalAccountBrandQueryService. It also
 * routes SaveBrandList, which QueryRemoteBrandList calls after a remote fetch, through a
 * separately cached local manager.
 */
namespace Albelia.Common.Client
{
    using System;
    using System.Runtime.Remoting;

    using quaveTia.Common;
    using quaveTia.Common.Attribute;
    using quaveTia.Common.Interfaces;
    using quaveTia.Client.Common;


    /// <summary>
    /// 客户端账户厂牌定义管理类
    /// </summary>
    public class CLocalAccountBrandCS : CClientAccountBrandService
    {
        /// <summary>
        /// Cached separately from the inherited m_ManagerSvc, though both are looked up with the
        /// same ManagerObjType.
        /// </summary>
        private ILocalAccountBrandService m_LocalBrandManager;

        protected override Type ManagerObjType
        {
            get
            {
                return typeof(ILocalAccountBrandService);
            }
        }
        protected override Type QueryObjType
        {
            get
            {
                return typeof(ILocalAccountBrandQueryService);
            }
        }


        public CLocalAccountBrandCS(ISysConfigRole ASysConfigRole)
            : base(ASysConfigRole)
        {
        }

        /// <summary>
        /// Same lazy lookup as the base, but it casts to the local interface before storing the
        /// result in the inherited field.
        /// </summary>
        protected override IAccountBrandService FindManagerService()
        {
            if (m_ManagerSvc == null)
            {
                m_ManagerSvc = (ILocalAccountBrandService)GetServiceObject(this.ManagerObjType);
            }
            return m_ManagerSvc;
        }

        protected ILocalAccountBrandService FindLocalBrandManagerService()
        {
            if (m_LocalBrandManager == null)
            {
                m_LocalBrandManager = (ILocalAccountBrandService)GetServiceObject(this.ManagerObjType);
            }
            return m_LocalBrandManager;
        }

        /// <summary>
        /// Matches the base save except that it goes through FindLocalBrandManagerService, so it
        /// fills m_LocalBrandManager rather than m_ManagerSvc; returns false when no local manager
        /// is found.
        /// </summary>
        protected override bool SaveBrandList(byte[] AData)
        {
            bool result = false;
            ILocalAccountBrandService managerSvc = FindLocalBrandManagerService();
            if (managerSvc != null)
            {
                byte[] bSysData = GetSysData(this.QueryObjType);
                try
                {
                    result = managerSvc.SaveBrandList(AData,ref bSysData);
                }
                finally
                {
                    this.TransactSysData(this.QueryObjType, bSysData);
                }
            }

            return result;
        }

    }
}
