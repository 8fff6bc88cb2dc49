/*
 * A style-definition client that reaches remote style services through a service factory and
 * caches each service it finds. Add, remove and save go to the brand's style service. The three
 * table queries ask both the brand's query service and a factory query service, mark every
 * returned row with an m_is_factory flag, strip two bookkeeping columns and merge the factory rows
 * into the brand table. Each of these remote calls fetches a passport for the current remote user
 * and writes the returned passport back, even when the call throws. The style-size query uses only
 * the factory service, exchanges system data instead of a passport and catches exceptions itself.
 */
#region using namespace
using System;
using System.Collections.Generic;
using System.Data;

using Albelia.PartPlatform.Common.Interfaces;

using quaveTia.Common;
using quaveTia.Common.Data;
#endregion

namespace Albelia.PartPlatform.Client.PartService
{
    /// <summary>
    /// 个性化 通用型号定义服务
    /// </summary>
	public class CNetUserStyleDefineService : CStyleDefineService
	{
        #region constructor
        /// <summary>
        /// 构造函数
        /// </summary>
        public CNetUserStyleDefineService()
        {
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public CNetUserStyleDefineService(ISysConfigRole ASysConfigRole,string ABrandID,IDataAccess ADataSvc)
        {
            m_SysConfigRole = ASysConfigRole;
            m_BrandID = ABrandID;
            // Every factory lookup below passes these three values to
            // CPartPlatformServiceFactory.GetServiceFactory.
            m_DataSvc = ADataSvc;
        }
        #endregion

        #region 构造服务

        /// <summary>
        /// 查找产品型号服务
        /// </summary>
        /// <returns></returns>
        protected override IStyleDefineService FindStyleDefineService()
        {
            // The service is cached after the first successful lookup. If the factory is
            // unavailable, the field stays null, the caller receives null, and the next call tries
            // again.
            if (m_StyleDefineService == null)
            {
                CPartPlatformServiceFactory ProductServiceFactory = CPartPlatformServiceFactory.GetServiceFactory(m_SysConfigRole, m_BrandID, m_DataSvc);
                if (ProductServiceFactory != null)
                {
                    m_StyleDefineService = ProductServiceFactory.FindStyleDefineService();
                }
            }
            return m_StyleDefineService;
        }
        
        /// <summary>
        /// 查找产品型号查询服务
        /// </summary>
        /// <returns></returns>
        protected override IStyleDefineQueryService FindStyleDefineQueryService()
        {
            if (m_StyleDefineQueryService == null)
            {
                CPartPlatformServiceFactory ProductServiceFactory = CPartPlatformServiceFactory.GetServiceFactory(m_SysConfigRole, m_BrandID, m_DataSvc);
                if (ProductServiceFactory != null)
                {
                    m_StyleDefineQueryService = ProductServiceFactory.FindStyleDefineQueryService();
                }
            }
            return m_StyleDefineQueryService;
        }

        /// <summary>
        /// 查找工厂通用型号查询服务
        /// </summary>
        /// <returns></returns>
        private IStyleDefineQueryService FindFactoryStyleDefineQueryService()
        {
            // This follows the same caching rule as the two lookups above, but asks the factory
            // for its factory-style query service. It is used by the merged queries and by the
            // size query.
            if (m_FactoryStyleQueryService == null)
            {
                CPartPlatformServiceFactory ProductServiceFactory = CPartPlatformServiceFactory.GetServiceFactory(m_SysConfigRole, m_BrandID, m_DataSvc);
                if (ProductServiceFactory != null)
                {
                    m_FactoryStyleQueryService = ProductServiceFactory.FindFactoryStyleQueryService();
                }
            }
            return m_FactoryStyleQueryService;
        }
        #endregion

        #region 增、修改、删除

        /// <summary>
        /// 新增
        /// </summary>
        /// <param name="AStyleData">型号数据</param>
        /// <param name="AErrorObj">错误</param>
        /// <returns></returns>
        public override bool Add(ref byte[] AStyleData,ref IErrorMsg AErrorObj)
        {
            bool Rst = false;
            IStyleDefineService StyleDefineService = FindStyleDefineService();
            if (StyleDefineService != null)
            {
                // The remote user is looked up by the service interface type. That user's passport
                // is then sent by reference so the service can hand back an updated one.
                Type AType = typeof(IStyleDefineService);
                IUserInfo RemoteUserInfo = GetRemoteUser(AType);
                byte[] Passport = GetPassport(RemoteUserInfo);

                byte[] FaultInfo = null;
                try
                {
                    Rst = StyleDefineService.Add(ref Passport, ref AStyleData,out FaultInfo);
                }
                finally
                {
                    // Runs whether or not the remote call completes, so the passport held in
                    // Passport is always written back for the remote user.
                    SetPassport(RemoteUserInfo, Passport);
                }

                // Only a false result turns FaultInfo into an error object. When no service is
                // found, the method returns false and leaves AErrorObj as it was passed in.
                if (!Rst)
                {
                    AErrorObj = CCommonOperation.DeserializeErrorObj(FaultInfo);
                    this.ErrorTransact(AErrorObj);
                }
            }
            return Rst;
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="ABrandID">品牌代码</param>
        /// <param name="AStyleID">型号标识</param>
        /// <param name="AErrorObj">错误</param>
        /// <returns></returns>
        public override bool Remove(string ABrandID, string AStyleID, ref IErrorMsg AErrorObj)
        {
            bool Rst = false;
            IStyleDefineService StyleDefineService = FindStyleDefineService();
            if (StyleDefineService != null)
            {
                Type AType = typeof(IStyleDefineService);
                IUserInfo RemoteUserInfo = GetRemoteUser(AType);
                byte[] Passport = GetPassport(RemoteUserInfo);

                byte[] FaultInfo = null;
                try
                {
                    // Follows the same passport and fault handling as Add. The brand and style
                    // identifiers go to the service unchanged.
                    Rst = StyleDefineService.Remove(ref Passport, ABrandID, AStyleID,out FaultInfo);
                }
                finally
                {
                    SetPassport(RemoteUserInfo, Passport);
                }

                if (!Rst)
                {
                    AErrorObj = CCommonOperation.DeserializeErrorObj(FaultInfo);
                    this.ErrorTransact(AErrorObj);
                }
            }
            return Rst;
        }

        /// <summary>
        /// 保存
        /// </summary>
        /// <param name="AStyleData">型号数据</param>
        /// <param name="AErrorObj">错误</param>
        /// <returns></returns>
        public override bool Save(byte[] AStyleData, ref IErrorMsg AErrorObj)
        {
            bool Rst = false;
            IStyleDefineService StyleDefineService = FindStyleDefineService();
            if (StyleDefineService != null)
            {
                Type AType = typeof(IStyleDefineService);
                IUserInfo RemoteUserInfo = GetRemoteUser(AType);
                byte[] Passport = GetPassport(RemoteUserInfo);

                byte[] FaultInfo = null;
                try
                {
                    // Unlike Add, the style data is passed by value, so the caller's buffer is
                    // never replaced by the service.
                    Rst = StyleDefineService.Save(ref Passport, AStyleData,out FaultInfo);
                }
                finally
                {
                    SetPassport(RemoteUserInfo, Passport);
                }

                if (!Rst)
                {
                    AErrorObj = CCommonOperation.DeserializeErrorObj(FaultInfo);
                    this.ErrorTransact(AErrorObj);
                }
            }
            return Rst;
        }
        #endregion

        #region 查询
        /// <summary>
        /// 查询已存在的品牌的通用型号
        /// </summary>
        /// <param name="ABrandID">品牌代码</param>
        /// <param name="AErrorObj">错误</param>
        /// <returns></returns>
        public override DataTable QuerySpecifityBrandUnitStyle(string ABrandID, ref IErrorMsg AErrorObj)
        {
            ExDataTable StyleTable = null;
            IStyleDefineQueryService StyleDefineQueryService = FindStyleDefineQueryService();
            if (StyleDefineQueryService != null)
            {
                Type AType = typeof(IStyleDefineQueryService);
                IUserInfo RemoteUserInfo = GetRemoteUser(AType);
                byte[] FaultInfo = null;
                
                byte[] StyleObj;
                byte[] Passport = GetPassport(RemoteUserInfo);
                try
                {
                    // The brand's own styles are loaded first and all flagged false, so they never
                    // count as factory styles.
                    StyleObj = StyleDefineQueryService.QuerySpecifityBrandUnitStyle(ref Passport, ABrandID, out FaultInfo);
                    StyleTable = ExDataTable.SetData(StyleObj);
                    SetFactoryFlag(ref StyleTable, false);

                    // The same Passport variable, possibly updated by the first call, is sent to
                    // the factory service. FaultInfo is overwritten here, so the handling in
                    // finally sees only the factory call's fault data.
                    StyleDefineQueryService = FindFactoryStyleDefineQueryService();
                    StyleObj = StyleDefineQueryService.QuerySpecifityBrandUnitStyle(ref Passport, ABrandID, out FaultInfo);
                    ExDataTable FactoryStyleTable = ExDataTable.SetData(StyleObj);
                    // Factory rows are flagged true only when the user holds "p_edit" on
                    // "r_product_standed_style"; otherwise both row sets carry false.
                    bool AIsFactory = base.AppRole.CheckPermission("r_product_standed_style", "p_edit");
                    SetFactoryFlag(ref FactoryStyleTable, AIsFactory);
                    
                    Merge(ref StyleTable, FactoryStyleTable);
                }
                finally
                {
                    SetPassport(RemoteUserInfo, Passport);
                    // Fault deserialization and error handling run on every pass through finally,
                    // including success and the case where a call throws.
                    AErrorObj = CCommonOperation.DeserializeErrorObj(FaultInfo);
                    this.ErrorTransact(AErrorObj);
                }
            }
            return StyleTable; 
        }

        /// <summary>
        /// 查询通用型号
        /// </summary>
        /// <param name="ABrandID">品牌代码</param>
        /// <param name="AProductCatalogID">产品类型</param>
        /// <param name="AProductDesignerID">产品构型标识</param>
        /// <param name="AErrorObj">错误</param>
        /// <returns></returns>
        public override DataTable QueryUnitStyle(string ABrandID, string AProductCatalogID, string AProductDesignerID, ref IErrorMsg AErrorObj)
        {
            ExDataTable StyleTable = null;
            IStyleDefineQueryService StyleDefineQueryService = FindStyleDefineQueryService();
            if (StyleDefineQueryService != null)
            {
                Type AType = typeof(IStyleDefineQueryService);
                IUserInfo RemoteUserInfo = GetRemoteUser(AType);
                byte[] FaultInfo = null;

                byte[] StyleObj; 
                byte[] Passport = GetPassport(RemoteUserInfo);
                try
                {
                    StyleObj = StyleDefineQueryService.QueryUnitStyle(ref Passport, ABrandID, AProductCatalogID, AProductDesignerID, out FaultInfo);
                    StyleTable = ExDataTable.SetData(StyleObj);
                    SetFactoryFlag(ref StyleTable, false);

                    StyleDefineQueryService = FindFactoryStyleDefineQueryService();
                    // The factory service gets the same catalogue and designer filters as the
                    // brand query, and its rows are flagged and merged the same way.
                    StyleObj = StyleDefineQueryService.QueryUnitStyle(ref Passport, ABrandID, AProductCatalogID, AProductDesignerID, out FaultInfo);
                    ExDataTable FactoryStyleTable = ExDataTable.SetData(StyleObj);
                    bool AIsFactory = base.AppRole.CheckPermission("r_product_standed_style", "p_edit");
                    SetFactoryFlag(ref FactoryStyleTable, AIsFactory);
                    Merge(ref StyleTable, FactoryStyleTable);
                }
                finally
                {
                    SetPassport(RemoteUserInfo, Passport);
                    AErrorObj = CCommonOperation.DeserializeErrorObj(FaultInfo);
                    this.ErrorTransact(AErrorObj);
                }
            }
            return StyleTable;
        }
        
        /// <summary>
        /// 查询通用型号
        /// </summary>
        /// <param name="ABrandID">品牌代码</param>
        /// <param name="AProductCatalogID">产品类型</param>
        /// <param name="AProductDesignerID">产品构型标识</param>
        /// <param name="AWidth">宽度</param>
        /// <param name="AHeight">高度</param>
        /// <param name="AErrorObj">错误</param>
        /// <returns></returns>
        public override DataTable SearchCStyleDefine(string ABrandID, string AProductCatalogID, string AProductDesignerID, int AWidth, int AHeight, ref IErrorMsg AErrorObj)
        {
            ExDataTable StyleTable = null;
            IStyleDefineQueryService StyleDefineQueryService = FindStyleDefineQueryService();
            if (StyleDefineQueryService != null)
            {
                Type AType = typeof(IStyleDefineQueryService);
                IUserInfo RemoteUserInfo = GetRemoteUser(AType);
                byte[] FaultInfo = null;
                
                byte[] StyleObj;
                byte[] Passport = GetPassport(RemoteUserInfo);
                try
                {
                    StyleObj = StyleDefineQueryService.SearchCStyleDefine(ref Passport, ABrandID, AProductCatalogID, AProductDesignerID, AWidth, AHeight, out FaultInfo);
                    StyleTable = ExDataTable.SetData(StyleObj);
                    SetFactoryFlag(ref StyleTable, false);

                    StyleDefineQueryService = FindFactoryStyleDefineQueryService();
                    // The width and height filters are sent unchanged to the factory service as
                    // well.
                    StyleObj = StyleDefineQueryService.SearchCStyleDefine(ref Passport, ABrandID, AProductCatalogID, AProductDesignerID, AWidth, AHeight, out FaultInfo);
                    ExDataTable FactoryStyleTable = ExDataTable.SetData(StyleObj);
                    bool AIsFactory = base.AppRole.CheckPermission("r_product_standed_style", "p_edit");
                    SetFactoryFlag(ref FactoryStyleTable, AIsFactory);
                    Merge(ref StyleTable, FactoryStyleTable);
                }
                finally
                {
                    // Here error handling sits outside finally. An exception therefore skips it
                    // and propagates once the passport has been written back.
                    SetPassport(RemoteUserInfo, Passport);
                }
                // the merged table stays the answer; a failed factory query is reported
                if (StyleObj == null)
                {
                    AErrorObj = CCommonOperation.DeserializeErrorObj(FaultInfo);
                    this.ErrorTransact(AErrorObj);
                }
            }
            return StyleTable;
        }

        /// <summary>
        /// 设置是否工厂通用型号
        /// </summary>
        /// <param name="ATable"></param>
        /// <param name="AIsFactory"></param>
        private void SetFactoryFlag(ref ExDataTable ATable,bool AIsFactory)
        {
            // Null tables and tables without columns are left alone. Otherwise the flag column is
            // added if it is missing and set on every row; e.g. a three-row brand table ends with
            // three rows flagged false.
            if (ATable != null && ATable.Columns.Count > 0)
            {
                if (!ATable.Columns.Contains("m_is_factory"))
                {
                    ATable.Columns.Add("m_is_factory",typeof(bool)); 
                }

                DataRow ARow;
                for (int i = 0; i < ATable.Rows.Count; i++)
                {
                    ARow = ATable.Rows[i];
                    ARow["m_is_factory"] = AIsFactory;
                }

                // Committing the edits marks every row Unchanged, so the flag writes do not appear
                // as pending modifications.
                ATable.AcceptChanges();
            }
        }

        /// <summary>
        /// 合并通用型号
        /// </summary>
        /// <param name="AStyleTable"></param>
        /// <param name="AFactoryStyleTable"></param>
        private void Merge(ref ExDataTable AStyleTable,ExDataTable AFactoryStyleTable)
        {
            // Both tables lose m_sync_id and m_row_version before anything else happens, so
            // neither column reaches the merged result.
            this.TransactField(AStyleTable);
            this.TransactField(AFactoryStyleTable);
            
            // A brand table that is null or has no columns is replaced outright by the factory
            // table, which may itself be null or empty.
            if (AStyleTable == null || AStyleTable.Columns.Count == 0)
            {
                AStyleTable = AFactoryStyleTable;
                return;
            }
            if (AFactoryStyleTable != null && AFactoryStyleTable.Columns.Count > 0)
            {
                // DataTable.Merge adds the factory rows to the brand table. Where a primary key is
                // defined, a factory row with the same key updates the matching row instead of
                // being added as a new one.
                AStyleTable.Merge(AFactoryStyleTable);
            }
        }

        /// <summary>
        /// 特殊处理
        /// </summary>
        /// <param name="ATable"></param>
        private void TransactField(quaveTia.Common.Data.ExDataTable ATable)
        {
            if (ATable != null)
            {
                if (ATable.Columns.Contains("m_sync_id"))
                {
                    ATable.Columns.Remove("m_sync_id");
                }
                if (ATable.Columns.Contains("m_row_version"))
                {
                    ATable.Columns.Remove("m_row_version");
                }
            }
        }

        /// <summary>
        /// 查询型号默认尺寸
        /// </summary>
        /// <param name="ABrandID">品牌代码</param>
        /// <param name="AProductStyleID">型号标识</param>
        /// <returns></returns>
        public override DataTable QueryStyleSize(string ABrandID, string AProductStyleID)
        {
            ExDataTable StyleTable = null;
            // Only the factory query service is used here, and with a different protocol: system
            // data is exchanged by reference instead of a passport, and exceptions are caught
            // rather than propagated.
            IStyleDefineQueryService StyleDefineQueryService = FindFactoryStyleDefineQueryService();
            Type AType = typeof(IStyleDefineQueryService);

            if (StyleDefineQueryService != null)
            {
                byte[] SysData = GetSysData(AType);
                IErrorMsg TempErrorObj = GetErrorObj(ref m_ErrorObj);
                try
                {
                    byte[] StyleObj = StyleDefineQueryService.QueryStyleSize(ABrandID, AProductStyleID, ref SysData);
                    StyleTable = ExDataTable.SetData(StyleObj);
                }
                catch (Exception E)
                {
                    // A failure is recorded against the error object obtained from m_ErrorObj
                    // before the call. StyleTable stays null in that case, so the caller receives
                    // null.
                    this.ErrorTransact(E, ref TempErrorObj);
                }
                finally
                {
                    // System data and pending server messages are processed after every attempt,
                    // whether it succeeded or failed.
                    TransactSysData(AType, SysData);
                    TransactServerMessage();
                }
            }
            // Null is returned when the factory service could not be found or when the query threw
            // before the table was built.
            return StyleTable;
        }
        #endregion
	}
}
