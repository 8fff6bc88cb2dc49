/*
 * Forwards raw material operations to a manager service for changes and a query server for
 * loading, each fetched once from the inherited service factory and cached. Each call fetches
 * session data for its service's interface type, passes it by ref, and hands back the resulting
 * buffer in a finally block, so it is returned even if the call throws. Exceptions are not caught
 * and reach the caller. When no service is found, the methods return false or null without
 * contacting anything.
 */
using System;

using quaveTia.Common;
using quaveTia.Common.Data;
using Albelia.PartPlatform.Common.Interfaces;

namespace Albelia.PartPlatform.Client
{
	/// <summary>
	/// CRawMaterialService 的摘要说明。
	/// </summary>
    public class CRawMaterialService : CBasePriceManager
	{
        private IRawMaterialService m_ManagerSvc = null;
        private IRawMaterialQueryServer m_QuerySvc = null;

        private Type ManagerObjectType
        {
            get { return typeof(IRawMaterialService); }
        }

        private Type QueryObjectType
        {
            get { return typeof(IRawMaterialQueryServer); }
        }

        /// <summary>
        /// Being private, this leaves only the two-argument constructor for callers, so every
        /// instance gets a role and a brand.
        /// </summary>
        private CRawMaterialService()
		{
		}

        public CRawMaterialService(ISysConfigRole ASysConfigRole, string ABrandID)
            : base(ASysConfigRole, ABrandID, null)
		{
		}
		
        #region 私有函数

        /// <summary>
        /// A null result is not stored, so the factory is asked again on each call until it yields
        /// a service.
        /// </summary>
        private IRawMaterialService FindRawMaterialService()
        {
            if (m_ManagerSvc == null)
            {
                CComponentPriceServiceFactory LSvrFactory = this.GetServiceFactory();
                if (LSvrFactory != null)
                {
                    m_ManagerSvc = LSvrFactory.FindRawMaterialService();
                }
            }
            return m_ManagerSvc;
        }

        private IRawMaterialQueryServer FindRawMaterialQueryServer()
        {
            if (m_QuerySvc == null)
            {
                CComponentPriceServiceFactory LSvrFactory = this.GetServiceFactory();
                if (LSvrFactory != null)
                {
                    m_QuerySvc = LSvrFactory.FindRawMaterialQueryServer();
                }
            }
            return m_QuerySvc;
        }
        #endregion 私有函数

        #region 

        public bool Add(ref byte[] AData)
        {
            bool Result = false;
            IRawMaterialService LSvr = this.FindRawMaterialService();
            if (LSvr != null)
            {
                byte[] LSysData = this.GetSysData(ManagerObjectType);
                try
                {
                    // The payload is passed by ref, so the service can replace the caller's
                    // buffer.
                    Result = LSvr.Add(ref AData, ref LSysData);
                }
                finally
                {
                    TransactSysData(ManagerObjectType, LSysData);
                }
            }
            return Result;
        }

        public bool Save(byte[] AData)
        {
            bool Result = false;
            IRawMaterialService LSvr = this.FindRawMaterialService();
            if (LSvr != null)
            {
                byte[] LSysData = this.GetSysData(ManagerObjectType);
                try
                {
                    // Here AData is passed by value; unlike Add and BatchSave, no replacement
                    // reaches the caller.
                    Result = LSvr.Save(AData, ref LSysData);
                }
                finally
                {
                    TransactSysData(ManagerObjectType, LSysData);
                }
            }
            return Result;
        }

        public bool Remove(string ARawMaterialID)
		{
            bool Result = false; ;
            IRawMaterialService LSvr = this.FindRawMaterialService();
            if (LSvr != null)
            {
                byte[] LSysData = this.GetSysData(ManagerObjectType);
                try
                {
                    // The instance's m_BrandID goes with the raw material ID, so only the ID comes
                    // from the caller.
                    Result = LSvr.Remove(m_BrandID, ARawMaterialID, ref LSysData);
                }
                finally
                {
                    TransactSysData(ManagerObjectType, LSysData);
                }
            }
            return Result;
		}

        /// <summary>
        /// 批量保存原材料
        /// </summary>
        /// <param name="AData">传递进来的数据，如果是类型多次序列化指定</param>
        /// <returns>成功返回true，失败返回false</returns>
        public bool BatchSave(ref byte[] AData)
        {
            bool Result = false; ;
            IRawMaterialService LSvr = FindRawMaterialService();
            if (LSvr != null)
            {
				byte[] LSysData = this.GetSysData(ManagerObjectType);
                try
                {
                    // Same by-ref payload as Add, for many records in one call.
                    Result = LSvr.BatchSave(ref AData, ref LSysData);
                }
                finally
                {
                    TransactSysData(ManagerObjectType, LSysData);
                }
            }
            return Result;
        }

        /// <summary>
        /// Loads for the brand given as argument, not m_BrandID, and returns the service's raw
        /// bytes without unpacking them. Returns null if no query server is found.
        /// </summary>
        public byte[] Load(string ABrnadID)
        {
            byte[] LData = null;
            IRawMaterialQueryServer LSvr = FindRawMaterialQueryServer();
            if (LSvr != null)
            {
                byte[] LSysData = this.GetSysData(QueryObjectType);
                try
                {
                    LData = LSvr.Load(ABrnadID, ref LSysData);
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
