/*
 * Forwards working sort operations to a manager service for changes and a query service for
 * loading, each looked up once from the inherited service factory and kept in a field. Every call
 * fetches the session data for its service's interface type, passes it by ref, and hands the
 * resulting buffer back through TransactSysData in a finally block; exceptions are not caught
 * here. Calls that name a brand use the inherited m_BrandID, and a missing service makes a method
 * return false or null.
 */
using System;

using quaveTia.Common;
using quaveTia.Common.Data;
using Albelia.PartPlatform.Common.Interfaces;

namespace Albelia.PartPlatform.Client
{
	/// <summary>
	/// CWorkingSortService 的摘要说明。
	/// </summary>
	public class CWorkingSortService : CBasePriceManager
	{
        private IWorkingSortService m_ManagerSvc = null;
        private IWorkingSortQueryService m_QuerySvc = null;

        /// <summary>
        /// This type and QueryObjectType select which session data GetSysData fetches and
        /// TransactSysData receives; each method passes the same one to both.
        /// </summary>
        private Type ManagerObjectType
        {
            get { return typeof(IWorkingSortService); }
        }

        private Type QueryObjectType
        {
            get { return typeof(IWorkingSortQueryService); }
        }

        /// <summary>
        /// Private, so instances come only from the constructor that takes a role and a brand.
        /// </summary>
        private CWorkingSortService()
		{
		}

        public CWorkingSortService(ISysConfigRole ASysConfigRole, string ABrnadID)
            : base(ASysConfigRole, ABrnadID, null)
		{
		}
		
        #region 私有方法

        private IWorkingSortService FindWorkingSortService()
        {
            if (m_ManagerSvc == null)
            {
                CComponentPriceServiceFactory LSvrFactory = this.GetServiceFactory();
                if (LSvrFactory != null)
                {
                    m_ManagerSvc = LSvrFactory.FindWorkingSortService();
                }
            }
            return m_ManagerSvc;
        }

        /// <summary>
        /// Like FindWorkingSortService, a null lookup is not stored, so the factory is asked again
        /// on the next call.
        /// </summary>
        private IWorkingSortQueryService FindIWorkingSortQueryService()
        {
            if (m_QuerySvc == null)
            {
                CComponentPriceServiceFactory LSvrFactory = this.GetServiceFactory();
                if (LSvrFactory != null)
                {
                    m_QuerySvc = LSvrFactory.FindWorkingSortQueryService();
                }
            }
            return m_QuerySvc;
        }
        #endregion 私有方法
		
        #region 

        public bool Add(ref byte[] AData)
        {
            bool result = false;
            IWorkingSortService LSvr = this.FindWorkingSortService();
            if (LSvr != null)
            {
                byte[] LSysData = this.GetSysData(ManagerObjectType);
                try
                {
                    // AData is passed by ref, so any buffer the service puts back replaces the
                    // caller's.
                    result = LSvr.Add(ref AData, ref LSysData);
                }
                finally
                {
                    TransactSysData(ManagerObjectType, LSysData);
                }
            }
            return result;
        }

        public bool Save(byte[] AData)
        {
            bool result = false;
            IWorkingSortService LSvr = this.FindWorkingSortService();
            if (LSvr != null)
            {
                byte[] LSysData = this.GetSysData(ManagerObjectType);
                try
                {
                    // Passed by value, so the caller's buffer is not replaced.
                    result = LSvr.Save(AData, ref LSysData);
                }
                finally
                {
                    TransactSysData(ManagerObjectType, LSysData);
                }
            }
            return result;
        }

        public bool Remove(string ASortID)
		{
            bool result = false; ;
            IWorkingSortService LSvr = this.FindWorkingSortService();
            if (LSvr != null)
            {
                byte[] LSysData = this.GetSysData(ManagerObjectType);
                try
                {
                    // Removal sends the instance's brand with the sort ID from the caller.
                    result = LSvr.Remove(m_BrandID, ASortID, ref LSysData);
                }
                finally
                {
                    TransactSysData(ManagerObjectType, LSysData);
                }
            }
            return result;
		}

        /// <summary>
        /// 批量保存工序
        /// </summary>
        /// <param name="AData">传递进来的数据，如果是类型多次序列化指定</param>
        /// <returns>成功返回true，失败返回false</returns>
        public bool BatchSave(ref byte[] AData)
        {
            bool result = false; ;
            IWorkingSortService LSvr = FindWorkingSortService();
            if (LSvr != null)
            {
				byte[] LSysData = this.GetSysData(ManagerObjectType);
                try
                {
                    // Same by-ref payload as Add, carrying many working sorts in one call.
                    result = LSvr.BatchSave(ref AData, ref LSysData);
                }
                finally
                {
                    TransactSysData(ManagerObjectType, LSysData);
                }
            }
            return result;
        }

        /// <summary>
        /// Unlike the raw material Load, the brand comes from m_BrandID. The reply is returned as
        /// raw bytes, or null when no query service is found.
        /// </summary>
        public byte[] Load()
        {
            byte[] LData = null;
            IWorkingSortQueryService LSvr = FindIWorkingSortQueryService();
            if (LSvr != null)
            {
                byte[] LSysData = this.GetSysData(QueryObjectType);
                try
                {
                    LData = LSvr.Load(m_BrandID, ref LSysData);
                }
                finally
                {
                    TransactSysData(QueryObjectType, LSysData);
                }
            }
            return LData;
        }

        #endregion
    }
}
