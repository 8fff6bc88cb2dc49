/*
 * A client-side brand object that forwards almost every lookup, rule match and structure build to
 * one part-brand component, created lazily into m_PartBrand. The CYPSBrand subclass changes only
 * which component type is created. Property setters write both the inherited backing field and the
 * component, while most getters read the component back. The colour-table query instead builds its
 * own data service and colour service on each call and turns the returned bytes into a DataSet.
 * Disposing drops the cached component, so a later access builds a fresh one.
 */
#region using namespace

using System;
using System.Collections.Generic;
using System.Data;
using System.Runtime.InteropServices;

using Albelia.PartPlatform.Common;
using Albelia.PartPlatform.Common.PartModel;

using Albelia.PartPlatform.Client.PartService;
using Albelia.PartPlatform.Client.ExpertSystem;

using quaveTia.Common;

#endregion

namespace Albelia.PartPlatform.Client
{
    #region 品牌
    
    /// <summary>
    /// 品牌
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [Serializable]
	public class CBrand:CBaseBrand,IBrand,IPartDefineQuery,IMaterialColorQuery
    {
        #region 属性
        /// <summary>
        /// 品牌构件
        /// </summary>
        protected CPartBrand m_PartBrand = null;
        /// <summary>
        /// 品牌构件
        /// </summary>
        protected virtual CPartBrand PartBrand
        {
            get
            {
                // The component is built on first access from m_SysConfigRole, the current BrandID
                // and DataSvc, so those must be in place before anything touches PartBrand. Once
                // the component exists, later changes to m_SysConfigRole or DataSvc do not reach
                // it. A subclass may override this getter to put a different component type into
                // the same field.
                if (m_PartBrand == null)
                {
                    m_PartBrand = new CPartBrand(m_SysConfigRole, BrandID, this.DataSvc);
                }
                return m_PartBrand;
            }
        }

        #region 属性打包


        /// <summary>
        /// 品牌编码
        /// </summary>
        public override string Code
        {
            get
            {
                // Reading creates the component if it does not exist yet and returns the
                // component's code. The m_Code field, which the setter also writes, is not
                // consulted here.
                return PartBrand.Code;
            }
            set
            {
                // The base field is written first and the component second, so both hold the same
                // value. The first touch of PartBrand may build the component at this point. The
                // same two-step write repeats in every setter below.
                m_Code = value;
                PartBrand.Code = value;
            }
        }

        /// <summary>
        /// 品牌名称
        /// </summary>
        public override string Name
        {
            get
            {
                return PartBrand.Name;
            }
            set
            {
                m_Name = value;
                PartBrand.Name = value;
            }
        }

        /// <summary>
        /// 品牌标识
        /// </summary>
        public override string BrandID
        {
            get
            {
                // Unlike Code and Name, the identifier is read from the base field. Reading it
                // never forces the component into existence, which matters because the PartBrand
                // getter itself reads BrandID.
                return m_BrandID;
            }
            set
            {
                // The field is assigned before PartBrand is touched, so a component built at this
                // moment already gets the new value. For example, setting BrandID to "B1" on a
                // fresh object creates the component with "B1" and then assigns "B1" to it again.
                m_BrandID = value;
                PartBrand.BrandID = value;
            }
        }

        /// <summary>
        /// 是否定制产品
        /// </summary>
        public override bool IsCustomBrand
        {
            get
            {
                // Read from the base field like BrandID, so this getter never builds the
                // component, while the setter below does.
                return m_IsCustomBrand;
            }
            set
            {
                m_IsCustomBrand = value;
                PartBrand.IsCustomBrand = value;
            }
        }

        /// <summary>
        ///  是否显示
        /// </summary>
        public override bool IsDisplay
        {
            get
            {
                // Like most getters here, the value comes from the component, so it reflects
                // whatever the component holds rather than m_IsDisplay.
                return PartBrand.IsDisplay;
            }
            set
            {
                m_IsDisplay = value;
                PartBrand.IsDisplay = value;
            }
        }

        /// <summary>
        /// 品牌产品类型
        /// </summary>
        public override string BrandProductType
        {
            get
            {
                return PartBrand.BrandProductType;
            }
            set
            {
                m_BrandProductType = value;
                PartBrand.BrandProductType = value;
            }
        }

        /// <summary>
        /// 是否测试品牌
        /// </summary>
        public override bool IsTest
        {
            get
            {
                return PartBrand.IsTest;
            }
            set
            {
                m_IsTest = value;
                PartBrand.IsTest = value;
            }
        }

        /// <summary>
        /// 是否预调品牌
        /// </summary>
        public override bool IsBeforehandLoad
        {
            get
            {
                return PartBrand.IsBeforehandLoad;
            }
            set
            {
                m_IsBeforehandLoad = value;
                PartBrand.IsBeforehandLoad = value;
            }
        }

        /// <summary>
        /// 品牌顺序
        /// </summary>
        public override int Order
        {
            get
            {
                // After a set, the value returned is whatever the component keeps, because m_Order
                // is only written and never read here.
                return PartBrand.Order;
            }
            set
            {
                m_Order = value;
                PartBrand.Order = value;
            }
        }
        #endregion 属性打包
        #region 构件打包

        /// <summary>
        /// 材料颜色管理器
        /// </summary>
        public IMaterialColorManager MaterialColorManager
        {
            get
            {
                // Each manager getter in this region returns whatever the component exposes for
                // that manager. Whichever of them is called first builds the component.
                return PartBrand.MaterialColorManager;
            }

        }

        /// <summary>
        /// 颜色组管理器
        /// </summary>
        public IMaterialColorSortManager MaterialColorSortManager
        {
            get
            {
                return PartBrand.MaterialColorSortManager;
            }
        }

        /// <summary>
        /// 颜色组树
        /// </summary>
        public IMaterialColorSort MaterialColorSortTree
        {
            get
            {
                return PartBrand.MaterialColorSortTree;
            }
        }

        /// <summary>
        /// 材料管理器
        /// </summary>
        public IMaterialManager MaterialManager
        {
            get
            {
                return PartBrand.MaterialManager;
            }
        }

        /// <summary>
        /// 部件定义管理器
        /// </summary>
        public IPartDefineManager PartDefineManager
        {
            get
            {
                return PartBrand.PartDefineManager;
            }
        }

        /// <summary>
        /// 部件定义组管理器
        /// </summary>
        public IPartDefineSortManager PartDefineSortManager
        {
            get
            {
                return PartBrand.PartDefineSortManager;
            }
        }

        /// <summary>
        /// 部件定义组树
        /// </summary>
        public IPartDefineSort PartDefineSortTree
        {
            get
            {
                return PartBrand.PartDefineSortTree;
            }
        }

        /// <summary>
        /// 部件结构管理器
        /// </summary>
        public IPartStructManager PartStructManager
        {
            get
            {
                return PartBrand.PartStructManager;
            }
        }

        /// <summary>
        /// 属性编辑器管理器
        /// </summary>
        public IPropEditorManager PropEditors
        {
            get
            {
                return PartBrand.PropEditors;
            }
        }

        /// <summary>
        /// 专家系统导航器
        /// </summary>
        public SolreVioSystemNavigator ExpertSystemNavigator
        {
            get
            {
                // The navigator is reached through the component's ExpertSystemManager, so this
                // getter relies on that manager being present.
                return this.PartBrand.ExpertSystemManager.Navigator;
            }
        }

        /// <summary>
        /// 获得专家系统的远程导航器
        /// </summary>
        public CExpertSysClientService RemoteExpertNavigator
        {
            get
            {
                return this.PartBrand.RemoteExpertNavigator;
            }
        }
        #region 专家系统
        /// <summary>
        /// 专家系统
        /// </summary>
        public SolreVioSystemConfig ExpertSystemConfig
        {
            get
            {
                // Same route as the navigator: the configuration is taken from the component's
                // expert-system manager.
                return this.PartBrand.ExpertSystemManager.Config;
            }
        }

        /// <summary>
        /// 专家系统管理器
        /// </summary>
        public SolreVioSystemManager ExpertSystemManager
        {
            get
            {
                return PartBrand.ExpertSystemManager;
            }
        }
        #endregion
        /// <summary>
        /// 产品类型管理器
        /// </summary>
        public IProductCatalogManager ProductCatalogs
        {
            get
            {
                return PartBrand.ProductCatalogs;
            }
        }

        /// <summary>
        /// 构型定义管理器
        /// </summary>
        public IDesignerDefineManager DesingerDefines
        {
            get
            {
                return PartBrand.DesingerDefines;
            }
        }

        /// <summary>
        /// 产品型号管理器
        /// </summary>
        public IProductStyleManager ProductStyles
        {
            get
            {
                return PartBrand.ProductStyles;
            }
        }
        
        #endregion

        /// <summary>
        /// 品牌资源的配套服务类对象
        /// </summary>
        private CBrandResourceService m_BrandResourceService;
        /// <summary>
        /// 品牌资源的配套服务类对象
        /// </summary>
        public CBrandResourceService BrandResourceService
        {
            get
            {
                // This service is held by the brand object itself, not by the component. Nothing
                // in this class assigns it except the setter, so it stays null until a caller sets
                // it.
                return this.m_BrandResourceService;
            }
            set
            {
                this.m_BrandResourceService = value;
            }
        }

        /// <summary>
        /// 部件模板管理器
        /// </summary>
        public IPartTemplateManager PartTemplates
        {
            get
            {
                return PartBrand.PartTemplates;
            }
            set
            {
                // Unlike the read-only managers above, templates and partition parameters can be
                // replaced, and the new value is written straight into the component.
                PartBrand.PartTemplates = value;
            }
        }


        /// <summary>
        /// 品牌分区参数管理器
        /// </summary>
        public IBrandPartitionParamManager BrandParamManager
        {
            get
            {
                return PartBrand.BrandParamManager;
            }
            set
            {
                PartBrand.BrandParamManager = value;
            }
        }
        #endregion 属性

        #region 构造函数

        /// <summary>
        /// 初始化
        /// </summary>
        public CBrand()
        {

        }

        /// <summary>
        /// The component is not built here; it is created on the first use of PartBrand.
        /// </summary>
        internal CBrand(ISysConfigRole ASysConfigRole,string ABrandID,IDataAccess ADataSvc): base(ASysConfigRole, ABrandID, ADataSvc)
        {
            
        }

        #endregion

        #region 方法
        /// <summary>
        /// Dispose
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // Clearing the cached component before base disposal means any later PartBrand access
            // builds a new component rather than reusing this one.
            m_PartBrand = null;
            base.Dispose(disposing);
        }

        /// <summary>
        /// 使用部件标识查询部件定义
        /// </summary>
        /// <param name="AID">部件标识</param>
        /// <returns></returns>
        public IPartDefine GetPartDefineByID(string AID)
        {
            return PartBrand.GetPartDefineByID(AID);
        }

        /// <summary>
        /// 使用部件模板标识查询部件模板
        /// </summary>
        /// <param name="ATemplateID">部件模板标识</param>
        /// <returns></returns>
        public IPartTemplate GetPartTemplateByID(string ATemplateID)
        {
            return PartBrand.GetPartTemplateByID(ATemplateID);
        }

        /// <summary>
        /// 使用部件标识查询部件定义
        /// </summary>
        /// <param name="APartDefineID">部件标识</param>
        /// <param name="ABrandID">品牌标识</param>
        /// <returns></returns>
        IPartDefine IPartDefineQuery.GetPartDefineByID(string APartDefineID, string ABrandID)
        {
            // The interface form receives a brand identifier but resolves against this brand's
            // component only, because ABrandID is not passed on. The template and two-argument
            // by-code lookups behave the same way.
            return PartBrand.GetPartDefineByID(APartDefineID);
        }

        /// <summary>
        /// 使用部件模板标识查询部件模板
        /// </summary>
        /// <param name="ATemplateID">部件模板标识</param>
        /// <param name="ABrandID">品牌标识</param>
        /// <returns></returns>
        IPartTemplate IPartDefineQuery.GetPartTemplateByID(string ATemplateID, string ABrandID)
        {
            return PartBrand.GetPartTemplateByID(ATemplateID);
        }

        /// <summary>
        /// 使用部件代码查询部件定义
        /// </summary>
        /// <param name="ACode">部件代码</param>
        /// <returns></returns>
        public IPartDefine GetPartDefineByCode(string ACode)
        {
            return PartBrand.GetPartDefineByCode(ACode);
        }

        /// <summary>
        /// 使用部件代码查询部件定义
        /// </summary>
        /// <param name="APartDefineCode">部件代码</param>
        /// <param name="ABrandID">品牌标识</param>
        /// <returns></returns>
        public IPartDefine GetPartDefineByCode(string APartDefineCode, string ABrandID)
        {
            return PartBrand.GetPartDefineByCode(APartDefineCode);
        }

        /// <summary>
        /// 使用构型标识获取构型
        /// </summary>
        /// <param name="ADesignerID">构型标识</param>
        /// <returns></returns>
        public IDesignerDefine GetDesignerByID(string ADesignerID)
        {
           return PartBrand.GetDesignerByID(ADesignerID);
        }

        /// <summary>
        /// 专家系统匹配规则
        /// </summary>
        /// <param name="AInRuleTag">输入规则标记</param>
        /// <param name="AFacts">事实</param>
        /// <param name="ABindItemInfoTable">输出</param>
        /// <param name="AIgnoreUnknowFact">是否忽略未知事实</param>
        /// <returns></returns>
        public CRuleTag MatchRule(CRuleTag AInRuleTag, string AFacts, out quaveTia.Common.Data.ExDataTable ABindItemInfoTable, bool AIgnoreUnknowFact)
        {
            // The component supplies both results: the matched rule as the return value and the
            // bound item table through the out parameter.
            return PartBrand.MatchRule(AInRuleTag, AFacts, out ABindItemInfoTable, AIgnoreUnknowFact);
        }

        /// <summary>
        /// 专家系统匹配部件定义匹配范围
        /// </summary>
        /// <param name="ARestrictPartDefineIDList">限制部件定义列表</param>
        /// <param name="AFacts">事实</param>
        /// <param name="ABindItemInfoTable">输出</param>
        /// <param name="AIgnoreUnknowFact">是否忽略未知事实</param>
        /// <returns></returns>
        public CRuleTag MatchRuleRange(List<string> ARestrictPartDefineIDList, string AFacts, out quaveTia.Common.Data.ExDataTable ABindItemInfoTable, bool AIgnoreUnknowFact)
        {
            // The same as MatchRule, except that matching is limited to the given part-definition
            // identifiers instead of starting from an input rule tag.
            return PartBrand.MatchRuleRange(ARestrictPartDefineIDList, AFacts, out ABindItemInfoTable, AIgnoreUnknowFact);
        }

        /// <summary>
        /// 使用颜色代码查询颜色
        /// </summary>
        /// <param name="AColorCode">颜色代码</param>
        /// <returns></returns>
        public IMaterialColor GetMaterialColorByCode(string AColorCode)
        {
            return PartBrand.GetMaterialColorByCode(AColorCode);
        }

        /// <summary>
        /// 使用颜色、材料标识查询材料
        /// </summary>
        /// <param name="AColor">颜色</param>
        /// <param name="AID">材料标识</param>
        /// <returns></returns>
        public IMaterial GetMaterial(IMaterialColor AColor, string AID)
        {
            return PartBrand.GetMaterial(AColor, AID);
        }

        /// <summary>
        /// 通过ID使用材料管理器查询材料
        /// </summary>
        /// <param name="AID">材料标识</param>
        /// <returns></returns>
        public IMaterial GetMaterialByID(string AID)
        {
            // The lookup goes through MaterialManager directly instead of a component helper
            // method, so it behaves exactly as that manager's lookup does.
            return PartBrand.MaterialManager.GetMaterialByID(AID);
        }

        /// <summary>
        /// 使用材料代码查询材料
        /// </summary>
        /// <param name="AMaterialCode">材料代码</param>
        /// <returns></returns>
        public IMaterial GetMaterialByCode(string AMaterialCode)
        {
            return PartBrand.GetMaterialByCode(AMaterialCode);
        }

        /// <summary>
        /// 构造部件结构
        /// </summary>
        /// <param name="APart">部件</param>
        /// <param name="APartDefine">部件定义</param>
        public void BuildPartStruct(IPart APart, IPartDefine APartDefine)
        {
            // This overload always asks for virtual parts to be built as well, by passing
            // AIsBuildVirtual as true.
            this.BuildPartStruct(APart, APartDefine, true);
        }

        /// <summary>
        /// 构造部件结构
        /// </summary>
        /// <param name="APart">部件</param>
        /// <param name="APartDefine">部件定义</param>
        /// <param name="AIsBuildVirtual">是否构造虚部件</param>
        public void BuildPartStruct(IPart APart, IPartDefine APartDefine,bool AIsBuildVirtual)
        {
            PartBrand.BuildPartStruct(APart, APartDefine, AIsBuildVirtual);
        }

        /// <summary>
        /// 使用持久化数据构建部件结构
        /// </summary>
        /// <param name="APart">部件</param>
        /// <param name="APersistentData">持久化参数</param>
        public void BuildPartStruct(IPart APart, string APersistentData)
        {
            PartBrand.BuildPartStruct(APart, APersistentData);
        }

        /// <summary>
        /// 构造所有部件定义以及子部件构件形状
        /// </summary>
        /// <param name="APart">部件</param>
        /// <param name="APartDefine">部件定义</param>
        public void BuildPartShapes(IPart APart, IPartDefine APartDefine)
        {
            PartBrand.BuildPartShapes(APart, APartDefine);
        }

        /// <summary>
        /// 获取前后门的配置规则
        /// </summary>
        /// <param name="ADesignerID"></param>
        /// <param name="ASectorID"></param>
        /// <returns></returns>
        public string GetDesingerFacts(string ADesignerID, string ASectorID)
        {
            return PartBrand.GetDesingerFacts(ADesignerID, ASectorID);
        }
        /// <summary>
        /// 品牌下载数据授权
        /// </summary>
        public void DownloadBrandData()
        {
            // Only client applications download brand data; for any other application type the
            // call returns without doing anything.
            if (m_SysConfigRole.AppRole.AppType == EAppType.Client)//如果是客户端服务
            {
                //下载部件平台的授权资源文件（部件定义，结构，材料等等）
                PartBrand.DownloadBrandData();
            }
        }

        /// <summary>
        /// 不调用专家系统，直接匹配通知单里已有的规则项（多个规则项时，需要手动选择其一）
        /// </summary>
        /// <param name="AFacts">事实</param>
        /// <param name="AIgnoreUnknowFact"></param>
        /// <returns></returns>
        public DataTable MatchRuleV1(string AFacts, bool AIgnoreUnknowFact)
        {
            return PartBrand.MatchRuleV1(AFacts, AIgnoreUnknowFact); 
        }


        public DataTable MatchRuleRangeV1(List<string> ARestrictPartDefineIDList, string AFacts,  bool AIgnoreUnknowFact)
        {
            return PartBrand.MatchRuleRangeV1(ARestrictPartDefineIDList, AFacts, AIgnoreUnknowFact);
        }


        public string QueryMatchMaterials(string ACode)
        {
            return PartBrand.QueryMatchMaterials(ACode); 
        }

        /// <summary>
        /// 使用关键字来创建平台部件
        /// </summary>
        /// <param name="ACode">关键字</param>
        /// <returns></returns>
        public IPart CreatePartByKey(string ACode)
        {
            // A part created from the key is stamped with this brand's identifier before it is
            // returned. A null result is passed back unchanged.
            IPart ARst = PartBrand.CreatePartByKey(ACode);
            if (ARst != null)
            {
                ARst.BrandID = this.BrandID;
            }
            return ARst;
        }

        /// <summary>
        /// 获取颜色Ds
        /// </summary>
        /// <returns></returns>
        DataSet IMaterialColorQuery.QueryMaterColor()
        {
            DataSet rst = null;

            // The data source is chosen by application name. Under "BrandTool" a fixed source
            // identifier is used; in any other application the brand's own identifier is used,
            // e.g. brand "B1" reads from source "B1".
            string AppName = m_SysConfigRole.AppName;//部件应用名称
            string MyBrandID = string.Empty;
            if (AppName == "BrandTool")//定额
            {
                MyBrandID = "BrandConfigDB10";
            }
            else
            {
                MyBrandID = this.BrandID;
            }

            IDataAccess dataAccess;
            // A new data-service manager, scoped to this brand, is created on every call and never
            // cached. It is then asked for the data access of the chosen source.
            CPlatformDataSvcManager CPlatformDataSvcManager = new CPlatformDataSvcManager(m_SysConfigRole, this.BrandID);
            dataAccess = CPlatformDataSvcManager.GetDataSvc(MyBrandID);

            CMaterialColorService service = new CMaterialColorService(m_SysConfigRole, this.BrandID, dataAccess);

            byte[] errorinfo = null;
            // The colour query always names this brand, whichever data source was picked. A null
            // byte buffer leaves the result null rather than returning an empty DataSet.
            byte[] dssBuffers = service.QueryMaterColor(this.BrandID, ref errorinfo);
            if (dssBuffers != null)
            {
                rst = quaveTia.Common.Data.ExDataSet.SetData(dssBuffers);
            }
            return rst;
        }
        /// <summary>
        /// 根据品牌ID获得品牌系统参数
        /// </summary>
        /// <param name="ABrandID">品牌ID</param>
        /// <returns>返回接口IPropertyAccess,品牌系统参数主要用于计算公式中需要用到一些特殊配置值</returns>
        public IPropertyAccess GetBrandConstByID(string ABrandID)
        {
            return PartBrand.GetBrandConstByID(this.BrandID); 
        }
        #endregion 方法
    }

    #endregion

    #region 专用品牌
    /// <summary>
    /// 专用品牌
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [Serializable]
    public class CYPSBrand : CBrand, IPartDefineQuery, IMaterialColorQuery
    {
        #region 属性
        protected override CPartBrand PartBrand
        {
            get
            {
                if (m_PartBrand == null)
                {
                    // The same lazy pattern as the base getter, but it builds the specialised
                    // component into the shared m_PartBrand field, so every forwarding member
                    // inherited from CBrand uses that component.
                    m_PartBrand = new CYPSPartBrand(m_SysConfigRole, BrandID, this.DataSvc);
                }
                return m_PartBrand;
            }
        }
        #endregion 属性
        #region 构造函数

        /// <summary>
        /// This is the only declared constructor, so unlike CBrand this class has no public
        /// parameterless constructor.
        /// </summary>
        internal CYPSBrand(ISysConfigRole ASysConfigRole, string ABrandID, quaveTia.Common.IDataAccess ADataSvc)
            : base(ASysConfigRole, ABrandID, ADataSvc)
        {

        }
        #endregion 构造函数
    }
    #endregion
}
