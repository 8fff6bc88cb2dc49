/*
 * Forwards stat sort changes and queries for one brand to two remote service interfaces, one for
 * changes and one for loading. Both are requested in the constructor, and while either is still
 * null the Find methods ask the component price service factory again on each call. Every call
 * gets the system data for its interface type and passes it by reference to the service. It then
 * returns that data through TransactSysData in a finally block, so this step runs even if the call
 * throws. When no service can be found, the call is skipped and false or null is returned.
 */
using System;
using System.Collections.Generic;
using quaveTia.Common;
using Albelia.PartPlatform.Common;
using Albelia.PartPlatform.Common.Interfaces;
using System.Runtime.Remoting;

namespace Albelia.PartPlatform.Client
{
    public class CStatSortService : CBasePriceManager
    {
        private IStatSortService m_ManagerSvc;
        private IStatSortQueryService m_QuerySvc;
        private CDBInfo m_DBInfo;

        /// <summary>
        /// Type keys for GetSysData and TransactSysData: change calls use the service interface,
        /// and Load uses the query interface.
        /// </summary>
        private Type ManagerObjectType
        {
            get { return typeof(IStatSortService); }
        }

        private Type QueryObjectType
        {
            get { return typeof(IStatSortQueryService); }
        }

        /// <summary>
        /// Private, so instances are made only with a role and brand ID.
        /// </summary>
        private CStatSortService()
        {

        }

        public CStatSortService(ISysConfigRole ASysConfigRole, string ABrandID)
            : base(ASysConfigRole, ABrandID, (IDataAccess)null)
        {
            m_ManagerSvc = (IStatSortService)GetServiceObject(typeof(IStatSortService));
            m_QuerySvc = (IStatSortQueryService)GetServiceObject(typeof(IStatSortQueryService));
        }

        private IStatSortService FindStatSortService()
        {
            // A null service is looked up again on every call until the factory returns one; a
            // missing factory leaves it null.
            if (m_ManagerSvc == null)
            {
                CComponentPriceServiceFactory AFactory = GetServiceFactory();
                if (AFactory != null)
                {
                    m_ManagerSvc = AFactory.FindStatSortService();
                }
            }
            return m_ManagerSvc;
        }

        private IStatSortQueryService FindStatSortQueryService()
        {
            if (m_QuerySvc == null)
            {
                CComponentPriceServiceFactory AFactory = GetServiceFactory();
                if (AFactory != null)
                {
                    m_QuerySvc = AFactory.FindStatSortQueryService();
                }
            }
            return m_QuerySvc;
        }

        public bool Add(ref byte[] AData)
        {
            bool AResult = false;
            IStatSortService ASvc = FindStatSortService();
            if (ASvc != null)
            {
                byte[] ASysData = GetSysData(ManagerObjectType);
                try
                {
                    // AData is passed by reference, so the caller's array may be replaced by what
                    // the service returns.
                    AResult = ASvc.Add(ref AData, ref ASysData);
                }
                finally
                {
                    TransactSysData(ManagerObjectType, ASysData);
                }
            }
            return AResult;
        }

        public bool Save(byte[] AData)
        {
            bool AResult = false;
            IStatSortService ASvc = FindStatSortService();
            if (ASvc != null)
            {
                byte[] ASysData = GetSysData(ManagerObjectType);
                try
                {
                    AResult = ASvc.Save(AData, ref ASysData);
                }
                finally
                {
                    TransactSysData(ManagerObjectType, ASysData);
                }
            }
            return AResult;
        }

        public bool BatchSave(ref byte[] AData)
        {
            bool AResult = false;
            IStatSortService ASvc = FindStatSortService();
            if (ASvc != null)
            {
                byte[] ASysData = GetSysData(ManagerObjectType);
                try
                {
                    AResult = ASvc.BatchSave(ref AData, ref ASysData);
                }
                finally
                {
                    TransactSysData(ManagerObjectType, ASysData);
                }
            }
            return AResult;
        }

        public bool Remove(string SortID)
        {
            bool AResult = false;
            IStatSortService ASvc = FindStatSortService();
            if (ASvc != null)
            {
                byte[] ASysData = GetSysData(ManagerObjectType);
                try
                {
                    // The brand ID given to the constructor is sent along with the sort ID.
                    AResult = ASvc.Remove(m_BrandID, SortID, ref ASysData);
                }
                finally
                {
                    TransactSysData(ManagerObjectType, ASysData);
                }
            }
            return AResult;
        }

        public byte[] Load()
        {
            // Stays null when no query service is found, so callers must handle a null result.
            byte[] AData = null;
            IStatSortQueryService ASvc = FindStatSortQueryService();
            if (ASvc != null)
            {
                byte[] ASysData = GetSysData(QueryObjectType);
                try
                {
                    AData = ASvc.Load(m_BrandID, ref ASysData);
                }
                finally
                {
                    TransactSysData(QueryObjectType, ASysData);
                }
            }
            return AData;
        }
    }
}
