/*
 * Client-side proxy for component sort data that sends each call to one of two remote services:
 * one for queries and one for changes. Both are obtained lazily from the price service factory and
 * cached in fields. Every call follows the same pattern: get the session data blob for the
 * service's interface type, pass it by reference with the request, and hand the blob, possibly
 * updated, back through TransactSysData in a finally block. That happens even when the remote call
 * throws. Query methods wrap the returned bytes in an ExDataTable, and change methods return the
 * service's success flag. When no service can be obtained, the methods return null or false
 * without calling anything.
 */
using System;
using System.Windows.Forms;
using quaveTia.Common;
using quaveTia.Common.Data;
using quaveTia.Client.Common;

using Albelia.PartPlatform.Common.Interfaces;

namespace Albelia.PartPlatform.Client
{
	public class CComponentSortService :CBasePriceManager
    {
        #region 变量
        /// <summary>
        /// Set only after the factory returns a service; while the factory or service is
        /// unavailable it stays null, so every later call tries the lookup again.
        /// </summary>
        IComponentSortManagerService m_ManagerSvc = null;
        IComponentSortQueryService m_QuerySvc = null;
        #endregion
        #region 属性
        /// <summary>
        /// 对象操作的接口类型
        /// </summary>
        private Type ManagerObjectType
        {
            // Used as the key for GetSysData and TransactSysData on change calls, so their session
            // data is kept apart from that of query calls.
            get { return typeof(IComponentSortManagerService); }
        }

        private Type QueryObjectType
        {
            get { return typeof(IComponentSortQueryService); }
        }
        #endregion

        #region 构造、初始化、析构
        /// <summary>
        /// 构造方法
        /// </summary>
        public CComponentSortService() 
            : base()
        {
        }

        public CComponentSortService(ISysConfigRole ASysConfigRole, String ABrandID)
            : base(ASysConfigRole, ABrandID, null)
        {
        }
         #endregion
       
        #region 访问远程对象体的方法
        /// <summary>
        /// 访问远程对象体的方法
        /// </summary>
        private IComponentSortManagerService FindSortService()
        {
            if (m_ManagerSvc == null)
            {
                // When the factory is null, m_ManagerSvc stays null and the calling method skips
                // the remote call.
                CComponentPriceServiceFactory Factory = this.GetServiceFactory();
                if (Factory != null)
                {
                    m_ManagerSvc = Factory.FindComponentSortManagerService();
                }
            }
            return m_ManagerSvc;
        }

        private IComponentSortQueryService FindSortQueryService()
        {
            if (m_QuerySvc == null)
            {
                CComponentPriceServiceFactory Factory = this.GetServiceFactory();
                if (Factory != null)
                {
                    m_QuerySvc = Factory.FindComponentSortQueryService();
                }
            }
            return m_QuerySvc;
        }
        #endregion

        #region ISortManager 成员
        public ExDataTable Load()
        {
            ExDataTable Result = null;
            IComponentSortQueryService Svc = this.FindSortQueryService();
            if (Svc != null)
            {
                // The blob is fetched before the try block, so the finally block always has a
                // value to hand back.
                Byte[] SysData = GetSysData(QueryObjectType);
                try
                {
                    // Queries are scoped to the brand given to the constructor; a null reply gives
                    // a null result, not an empty table.
                    Byte[] data = Svc.Load(this.m_BrandID, ref SysData);
                    if (data != null)
                    {
                        Result = new ExDataTable();
                        Result.Vdata = data;
                    }
                }
                finally
                {
                    TransactSysData(QueryObjectType, SysData);
                }
            }
            return Result;
        }
        public ExDataTable LoadByCalculatePrice()
        {
            ExDataTable Result = null;
            IComponentSortQueryService Svc = this.FindSortQueryService();
            if (Svc != null)
            {
                Byte[] SysData = GetSysData(QueryObjectType);
                try
                {
                    // Same pattern as Load, calling the query service's LoadByCalculatePrice for
                    // this brand.
                    Byte[] data = Svc.LoadByCalculatePrice(this.m_BrandID, ref SysData);
                    if (data != null)
                    {
                        Result = new ExDataTable();
                        Result.Vdata = data;
                    }
                }
                finally
                {
                    TransactSysData(QueryObjectType, SysData);
                }
            }
            return Result;
        }
        /// <summary>
        /// 查询某一个父ID的所有部件类别（直接下级）
        /// </summary>
        /// <param name="AParentSortID"></param>
        /// <returns></returns>
        public ExDataTable GetChildList(String AParentSortID)
        {
            ExDataTable Result = null;
            IComponentSortQueryService Svc = this.FindSortQueryService();
            if (Svc != null)
            {
                Byte[] SysData = GetSysData(QueryObjectType);
                try
                {
                    // AParentSortID is passed through unchanged, together with the constructor's
                    // brand; a null reply again gives a null table.
                    Byte[] data = Svc.GetChildList(this.m_BrandID, AParentSortID, ref SysData);
                    if (data != null)
                    {
                        Result = new ExDataTable();
                        Result.Vdata = data;
                    }
                }
                finally
                {
                    TransactSysData(QueryObjectType, SysData);
                }
            }
            return Result;
        }

        /// <summary>
        /// 新增分类信息
        /// </summary>
        /// <param name="AData">分类数据</param>
        /// <returns>是否成功</returns>
        public bool Add(ref Byte[] AData)
        {
            bool Result = false;
            IComponentSortManagerService Svc = this.FindSortService();
            if (Svc != null)
            {
                Byte[] SysData = GetSysData(ManagerObjectType);
                try
                {
                    // AData goes by reference, so on return it holds whatever the service wrote
                    // back, and the caller can read that after a successful add.
                    Result = Svc.Add(ref AData, ref SysData);
                }
                finally
                {
                    TransactSysData(ManagerObjectType, SysData);
                }
            }
            return Result;
        }

        /// <summary>
        /// 保存分类信息
        /// </summary>
        /// <param name="AData">分类数据</param>
        /// <returns>是否成功</returns>
        public bool Save(Byte[] AData)
        {
            bool Result = false;
            IComponentSortManagerService Svc = this.FindSortService();
            if (Svc != null)
            {
                Byte[] SysData = GetSysData(ManagerObjectType);
                try
                {
                    // FindSortService has just assigned m_ManagerSvc and returned it as Svc, so
                    // this calls the same instance.
                    Result = m_ManagerSvc.Save(AData, ref SysData);
                }
                finally
                {
                    TransactSysData(ManagerObjectType, SysData);
                }
            }
            return Result;
        }

        /// <summary>
        /// 移出分类信息
        /// </summary>
        /// <param name="ABrandID">品牌</param>
        /// <param name="ASortID">分类ID</param>
        /// <returns>是否成功</returns>
        public bool Remove(String ABrandID, String ASortID)
        {
            bool Result = false;
            IComponentSortManagerService Svc = this.FindSortService();
            if (Svc != null)
            {
                Byte[] SysData = GetSysData(ManagerObjectType);
                try
                {
                    // The brand comes from the argument rather than from the constructor's brand,
                    // so the caller decides which brand's sort is removed.
                    Result = m_ManagerSvc.Remove(ABrandID, ASortID, ref SysData);
                }
                finally
                {
                    TransactSysData(ManagerObjectType, SysData);
                }
            }
            return Result;
        }
        #endregion
    }
}
