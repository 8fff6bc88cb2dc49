/*
 * Provides client access to unit style definitions. The static factory on the abstract base
 * chooses an implementation from the application type, the brand ID and the local user kind. The
 * single-user class looks up the style define and query services through the part platform service
 * factory on first use and keeps them in fields. Every operation follows the same sequence: find
 * the service, get the remote user and passport for the interface type, call with the passport by
 * ref, store the passport back in finally, and on failure deserialize the returned errors into the
 * caller's error object and pass them to ErrorTransact. Write operations return a bool, and
 * queries return an ExDataTable built from raw bytes, or null.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using quaveTia.Common;
using quaveTia.Common.Data;
using Albelia.PartPlatform.Common.Interfaces;
using System.Data;

namespace Albelia.PartPlatform.Client.PartService
{
    /// <summary>
    /// Base for unit style access. GetStyleDefineService picks the concrete implementation.
    /// </summary>
    public abstract class CStyleDefineService : CBasePartServer
    {
        /// <summary>
        /// Holds the write service once FindStyleDefineService has found one. It stays null until a
        /// lookup succeeds.
        /// </summary>
        protected IStyleDefineService m_StyleDefineService;
        /// <summary>
        /// Holds the query service, filled separately from the write service by
        /// FindStyleDefineQueryService.
        /// </summary>
        protected IStyleDefineQueryService m_StyleDefineQueryService;
        protected IStyleDefineQueryService m_FactoryStyleQueryService;

        /// <summary>
        /// Implementations return the service or null. In the single-user class each operation
        /// treats null as "do nothing and return false or null".
        /// </summary>
        protected abstract IStyleDefineService FindStyleDefineService();
        protected abstract IStyleDefineQueryService FindStyleDefineQueryService();
        /// <summary>
        /// AStyleData is passed by ref so that an implementation can return replacement data to the
        /// caller.
        /// </summary>
        public abstract bool Add(ref byte[] AStyleData, ref IErrorMsg AErrorObj);
        public abstract bool Remove(string ABrandID, string AStyleID, ref IErrorMsg AErrorObj);
        public abstract bool Save(byte[] AStyleData, ref IErrorMsg AErrorObj);
        /// <summary>
        /// Query results are DataTables. In the single-user implementation null means no service
        /// was found or the call failed.
        /// </summary>
        public abstract DataTable QuerySpecifityBrandUnitStyle(string ABrandID, ref IErrorMsg AErrorObj);
        public abstract DataTable QueryUnitStyle(string ABrandID, string AProductCatalogID, string AProductDesignerID, ref IErrorMsg AErrorObj);
        public abstract DataTable SearchCStyleDefine(
            string ABrandID, string AProductCatalogID, string AProductDesignerID,
            int AWidth, int AHeight, ref IErrorMsg AErrorObj);
        /// <summary>
        /// Unlike the other queries, this one has no error object parameter, so failures can only
        /// be shown by the return value.
        /// </summary>
        public abstract DataTable QueryStyleSize(string ABrandID, string AProductStyleID);

        /// <summary>
        /// Builds a new service on every call and caches nothing, so callers that want one instance
        /// must keep the result.
        /// </summary>
        public static CStyleDefineService GetStyleDefineService(ISysConfigRole ASysConfigRole, string ABrandID,IDataAccess ADataSvc)
        {
            CStyleDefineService xService = null;
            // Read only when the first two conditions are false, because || short-circuits. A null
            // result in that case throws NullReferenceException.
            IUserInfo xUserInfo = ASysConfigRole.UserAccountsManager.FindLocalUserInfo(ASysConfigRole.AppName);

            // A single-item application, the "CustomerBrand" brand (matched by SameText), or a
            // developer user gets the single-user service. Everyone else gets the networked one.
            if (ASysConfigRole.AppRole.AppType == EAppType.SingleItem ||
                CCommonOperation.SameText(ABrandID, "CustomerBrand") ||
                  xUserInfo.LocalUserKind == ELocalUserKind.DeveloperUser)
            {
                // Receives the same role, brand ID and data service that are later used for the
                // factory lookups.
                xService = new CSingleUserStyleDefineService(ASysConfigRole, ABrandID,ADataSvc);
            }
            else
            {
                // Every case not matched above gets the networked implementation.
                xService = new CNetUserStyleDefineService(ASysConfigRole, ABrandID,ADataSvc);
            }
            return xService;
        }
    }

    public class CSingleUserStyleDefineService : CStyleDefineService
    {
        /// <summary>
        /// Leaves role, brand and data service unset. Set them before any service call, because the
        /// factory lookups read them.
        /// </summary>
        public CSingleUserStyleDefineService()
        {
        }
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="ASysConfigRole"></param>
        /// <param name="ABrandID"></param>
        /// <param name="ADataSvc"></param>
        public CSingleUserStyleDefineService(ISysConfigRole ASysConfigRole, string ABrandID, IDataAccess ADataSvc)
        {
            // Fields are set directly instead of through a base constructor.
            m_SysConfigRole = ASysConfigRole;
            m_BrandID = ABrandID;
            m_DataSvc = ADataSvc;
        }

        /// <summary>
        /// 查找样式服务接口
        /// </summary>
        /// <returns></returns>
        protected override IStyleDefineService FindStyleDefineService()
        {
            // Looked up lazily and kept once found. A null factory leaves the field null, so the
            // next call tries again.
            if (m_StyleDefineService == null)
            {
                // The factory is resolved from the stored role, brand ID and data service, so
                // these must be set before the first call.
                CPartPlatformServiceFactory xFactory = CPartPlatformServiceFactory.GetServiceFactory(m_SysConfigRole, m_BrandID,m_DataSvc);
                if (xFactory != null)
                    m_StyleDefineService = xFactory.FindStyleDefineService();
            }
            return m_StyleDefineService;
        }

        /// <summary>
        /// 查找样式查询服务接口
        /// </summary>
        /// <returns></returns>
        protected override IStyleDefineQueryService FindStyleDefineQueryService()
        {
            if (m_StyleDefineQueryService == null)
            {
                // This lookup is independent of the one in FindStyleDefineService. Each cached
                // field may trigger its own GetServiceFactory call.
                CPartPlatformServiceFactory xFactory = CPartPlatformServiceFactory.GetServiceFactory(m_SysConfigRole, m_BrandID,m_DataSvc);
                if (xFactory != null)
                    m_StyleDefineQueryService = xFactory.FindStyleDefineQueryService();
            }
            return m_StyleDefineQueryService;
        }

        public override bool Add(ref byte[] AStyleData, ref IErrorMsg AErrorObj)
        {
            // Stays false when no service is found, so a missing service and a failed call give
            // the same result.
            bool Result = false;

            IStyleDefineService xStyleDefineService = FindStyleDefineService();
            // If no service is found, false is returned and AErrorObj is left as it was.
            if (xStyleDefineService != null)
            {
                // The remote user and passport are keyed by the interface type. Add, Remove and
                // Save therefore share one passport, separate from the one the query methods use.
                Type xServiceType = typeof(IStyleDefineService);
                // The passport belongs to the remote user registered for this service type.
                IUserInfo xUserInfo = base.GetRemoteUser(xServiceType);
                byte[] xPassport = base.GetPassport(xUserInfo);
                // Filled by the service through the out parameter. It is read only when Result is
                // false.
                byte[] TempErrors = null;

                try
                {
                    // The service may replace both the passport and AStyleData. AStyleData reaches
                    // the caller through the same ref.
                    Result = xStyleDefineService.Add(ref xPassport, ref AStyleData, out TempErrors);
                }
                finally
                {
                    // Runs even if the call throws, so the user's stored passport always matches
                    // what the service last returned.
                    base.SetPassport(xUserInfo, xPassport);
                }
                // On success AErrorObj is left exactly as the caller passed it.
                if (!Result)
                {
                    // Errors arrive serialized in TempErrors only on failure, and they replace the
                    // caller's AErrorObj.
                    AErrorObj = (IErrorMsg)CCommonOperation.DeserializeErrorObj(TempErrors);
                    base.ErrorTransact(AErrorObj);
                }
            }
            return Result;
        }
        /// <summary>
        /// Follows the same flow as Add. ABrandID is sent as given, not the m_BrandID this instance
        /// was built with.
        /// </summary>
        public override bool Remove(string ABrandID, string AStyleID, ref IErrorMsg AErrorObj)
        {
            bool Result = false;

            IStyleDefineService xStyleDefineService = FindStyleDefineService();
            if (xStyleDefineService != null)
            {
                Type xServiceType = typeof(IStyleDefineService);
                IUserInfo xUserInfo = base.GetRemoteUser(xServiceType);
                byte[] xPassport = base.GetPassport(xUserInfo);
                byte[] TempErrors = null;

                try
                {
                    // The service may return a new passport here, which the finally block stores
                    // for the next call.
                    Result = xStyleDefineService.Remove(ref xPassport, ABrandID, AStyleID, out TempErrors);
                }
                finally
                {
                    base.SetPassport(xUserInfo, xPassport);
                }
                if (!Result)
                {
                    AErrorObj = (IErrorMsg)CCommonOperation.DeserializeErrorObj(TempErrors);
                    base.ErrorTransact(AErrorObj);
                }
            }
            return Result;
        }
        /// <summary>
        /// AStyleData is passed by value here, so unlike Add the caller's array reference cannot be
        /// replaced.
        /// </summary>
        public override bool Save(byte[] AStyleData, ref IErrorMsg AErrorObj)
        {
            bool Result = false;

            IStyleDefineService xStyleDefineService = FindStyleDefineService();
            if (xStyleDefineService != null)
            {
                Type xServiceType = typeof(IStyleDefineService);
                IUserInfo xUserInfo = base.GetRemoteUser(xServiceType);
                byte[] xPassport = base.GetPassport(xUserInfo);
                byte[] TempErrors = null;

                try
                {
                    // Only the passport travels by ref. The style data is sent one way.
                    Result = xStyleDefineService.Save(ref xPassport, AStyleData, out TempErrors);
                }
                finally
                {
                    base.SetPassport(xUserInfo, xPassport);
                }
                if (!Result)
                {
                    AErrorObj = (IErrorMsg)CCommonOperation.DeserializeErrorObj(TempErrors);
                    base.ErrorTransact(AErrorObj);
                }
            }
            return Result;
        }
        /// <summary>
        /// Failure is signalled by a null byte array from the service, not by a bool as in the
        /// write methods.
        /// </summary>
        public override DataTable QuerySpecifityBrandUnitStyle(string ABrandID, ref IErrorMsg AErrorObj)
        {
            // Stays null when no query service is found. In that case AErrorObj is not touched.
            ExDataTable ATable = null;
            IStyleDefineQueryService xStyleDefineQueryService = FindStyleDefineQueryService();
            if (xStyleDefineQueryService != null)
            {
                Type xServiceType = typeof(IStyleDefineQueryService);
                IUserInfo xUserInfo = base.GetRemoteUser(xServiceType);
                byte[] xPassport = base.GetPassport(xUserInfo);
                byte[] TempErrors = null;
                // Assigned only inside the try. If the call throws, the exception leaves the
                // method after the passport is saved, so xData is never read unassigned.
                byte[] xData;
                try
                {
                    xData = xStyleDefineQueryService.QuerySpecifityBrandUnitStyle(ref xPassport, ABrandID, out TempErrors);
                }
                finally
                {
                    base.SetPassport(xUserInfo, xPassport);
                }

                // A null result means failure. On success the raw bytes are loaded into the table
                // through Vdata.
                if (xData != null)
                {
                    ATable = new ExDataTable();
                    ATable.Vdata = xData;
                }
                else
                {
                    // The error object is rebuilt only on this null-data path. A successful query
                    // never changes AErrorObj.
                    AErrorObj = (IErrorMsg)CCommonOperation.DeserializeErrorObj(TempErrors);
                    base.ErrorTransact(AErrorObj);
                }
            }
            return ATable;
        }

        /// <summary>
        /// 查询单元样式样式
        /// </summary>
        /// <param name="ABrandID">品牌编码</param>
        /// <param name="AProductCatalogID">产品目录编码</param>
        /// <param name="AProductDesignerID">设计师编码</param>
        /// <param name="AErrorObj">错误信息类</param>
        /// <returns></returns>
        public override DataTable QueryUnitStyle(string ABrandID, string AProductCatalogID, string AProductDesignerID, ref IErrorMsg AErrorObj)
        {
            // Works like QuerySpecifityBrandUnitStyle, with catalog and designer IDs passed to the
            // service as filters.
            ExDataTable ATable = null;
            IStyleDefineQueryService xStyleDefineQueryService = FindStyleDefineQueryService();
            if (xStyleDefineQueryService != null)
            {
                Type xServiceType = typeof(IStyleDefineQueryService);
                IUserInfo xUserInfo = base.GetRemoteUser(xServiceType);
                byte[] xPassport = base.GetPassport(xUserInfo);
                byte[] TempErrors = null;
                byte[] xData;
                try
                {
                    xData = xStyleDefineQueryService.QueryUnitStyle(ref xPassport, ABrandID, AProductCatalogID, AProductDesignerID, out TempErrors);
                }
                finally
                {
                    base.SetPassport(xUserInfo, xPassport);
                }

                // Success is decided only by non-null data. An empty byte array still produces a
                // table.
                if (xData != null)
                {
                    ATable = new ExDataTable();
                    ATable.Vdata = xData;
                }
                else
                {
                    AErrorObj = (IErrorMsg)CCommonOperation.DeserializeErrorObj(TempErrors);
                    base.ErrorTransact(AErrorObj);
                }
            }
            return ATable;
        }
        /// <summary>
        /// Adds width and height to the catalog and designer filters. The integers are forwarded
        /// unchanged.
        /// </summary>
        public override DataTable SearchCStyleDefine(string ABrandID, string AProductCatalogID, string AProductDesignerID,
            int AWidth, int AHeight, ref IErrorMsg AErrorObj)
        {
            ExDataTable ATable = null;
            IStyleDefineQueryService xStyleDefineQueryService = FindStyleDefineQueryService();
            if (xStyleDefineQueryService != null)
            {
                Type xServiceType = typeof(IStyleDefineQueryService);
                IUserInfo xUserInfo = base.GetRemoteUser(xServiceType);
                byte[] xPassport = base.GetPassport(xUserInfo);
                byte[] TempErrors = null;
                byte[] xData;
                try
                {
                    // The passport returned here is saved by the finally block, whether the search
                    // succeeds or throws.
                    xData = xStyleDefineQueryService.SearchCStyleDefine(ref xPassport, ABrandID, AProductCatalogID, AProductDesignerID,
                                            AWidth, AHeight, out TempErrors);
                }
                finally
                {
                    base.SetPassport(xUserInfo, xPassport);
                }

                if (xData != null)
                {
                    ATable = new ExDataTable();
                    ATable.Vdata = xData;
                }
                else
                {
                    AErrorObj = (IErrorMsg)CCommonOperation.DeserializeErrorObj(TempErrors);
                    base.ErrorTransact(AErrorObj);
                }
            }
            return ATable;
        }
        public override DataTable QueryStyleSize(string ABrandID, string AProductStyleID)
        {
            // Not supported here. Shows a blocking localized message and returns null, so callers
            // must handle null.
            MessageBox.Show(base.GetLocalString("不支持样式尺寸定义功能"));
            // No service lookup happens, so no passport is read or stored by this method.
            return null;
        }
    }
}
