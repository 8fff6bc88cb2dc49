using System.Collections.Generic;
using Albelia.PartPlatform.Common;
using System.Runtime.InteropServices;
using Albelia.PartPlatform.Client.ExpertSystem;
using Albelia.PartPlatform.Common.PartModel;
using quaveTia.Common.Data;

namespace Albelia.PartPlatform.Client
{
    /// <summary>
    /// 品牌
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public  interface IBrand
    {
        /// <summary>
        /// 品牌名称
        /// </summary>
        string Name { get; set; }


        /// <summary>
        /// 品牌代码
        /// </summary>
        string Code { get; set; }

        /// <summary>
        /// 品牌ID
        /// </summary>
        string BrandID { get; }

        /// <summary>
        /// ERP-品牌产品类型
        /// </summary>
        string BrandProductType { get; set; }

        /// <summary>
        ///  是否显示
        /// </summary>
        bool IsDisplay { get; set; }

        /// <summary>
        /// 是否测试版品牌
        /// </summary>
        bool IsTest { get; set; }

        /// <summary>
        /// 是否预加载
        /// </summary>
        bool IsBeforehandLoad { get; set; }


        /// <summary>
        /// 显示排序
        /// </summary>
        int Order { get; set; }




        /// <summary>
        /// 材料颜色分类树
        /// </summary>
        IMaterialColorSort MaterialColorSortTree { get; }


        /// <summary>
        /// 部件分类树
        /// </summary>
        IPartDefineSort PartDefineSortTree { get; }

        /// <summary>
        /// 部件构件管理器
        /// </summary>
        IPartStructManager PartStructManager { get; }

        /// <summary>
        /// 品牌下产品分类管理器
        /// </summary>
        IProductCatalogManager ProductCatalogs { get; }


        /// <summary>
        /// 设计引擎管理器
        /// </summary>
        IDesignerDefineManager DesingerDefines { get; }


        /// <summary>
        /// 修改器管理
        /// </summary>
        IPropEditorManager PropEditors { get; }

        /// <summary>
        /// 造型管理器
        /// </summary>
        IProductStyleManager ProductStyles { get; }

        /// <summary>
        /// 专家系统配置
        /// </summary>
        SolreVioSystemConfig ExpertSystemConfig { get; }

        /// <summary>
        /// 专家系统管理器
        /// </summary>
        SolreVioSystemManager ExpertSystemManager { get; }

        /// <summary>
        /// 专家系统导航器
        /// </summary>
        SolreVioSystemNavigator ExpertSystemNavigator { get; }


        /// <summary>
        /// 部件模板管理器
        /// </summary>
        IPartTemplateManager PartTemplates { get; }


        /// <summary>
        /// 是否是定制品牌
        /// </summary>
        bool IsCustomBrand { get; }


        /// <summary>
        /// 品牌参数管理器
        /// </summary>
        IBrandPartitionParamManager BrandParamManager { get; }


        /// <summary>
        /// 根据ID获取一部件材料颜色
        /// </summary>
        /// <param name="p_ColorCode"></param>
        /// <returns></returns>
        IMaterialColor GetMaterialColorByCode(string p_ColorCode);

        /// <summary>
        /// （重载）根据ID、颜色代码获取一部件材料
        /// </summary>
        /// <param name="AColor"></param>
        /// <param name="AID"></param>
        /// <returns></returns>
        IMaterial GetMaterial(IMaterialColor AColor, string AID);

        /// <summary>
        /// （重载）根据材料ID获取一部件材料
        /// </summary>
        /// <param name="AID"></param>
        /// <returns></returns>
        IMaterial GetMaterialByID(string AID);

        /// <summary>
        /// 根据AMaterialCode获取一部件材料
        /// </summary>
        /// <param name="AMaterialCode"></param>
        /// <returns></returns>
        IMaterial GetMaterialByCode(string AMaterialCode);

        /// <summary>
        /// （重载）根据部件构件类型编码获取一部件产品类型
        /// </summary>
        /// <param name="p_PartDefineCode"></param>
        /// <returns></returns>
        IPartDefine GetPartDefineByCode(string p_PartDefineCode);

        /// <summary>
        /// （重载）根据部件构件类型ID获取一部件产品类型
        /// </summary>
        /// <param name="p_PartDefineID"></param>
        /// <returns></returns>
        IPartDefine GetPartDefineByID(string p_PartDefineID);


        /// <summary>
        /// 根据模板id获取一部件模板
        /// </summary>
        /// <param name="ATemplateID"></param>
        /// <returns></returns>
        IPartTemplate GetPartTemplateByID(string ATemplateID);

        /// <summary>
        /// 获取设计引擎的事实类型
        /// </summary>
        /// <param name="ADesignerID"></param>
        /// <param name="ASectorID"></param>
        /// <returns></returns>
        string GetDesingerFacts(string ADesignerID, string ASectorID);


        /// <summary>
        /// 获取设计引擎
        /// </summary>
        /// <param name="ADesignerID"></param>
        /// <returns></returns>
        IDesignerDefine GetDesignerByID(string ADesignerID);

        /// <summary>
        /// 构造部件形状及子部件处理
        /// </summary>
        /// <param name="APart"></param>
        /// <param name="APartDefine"></param>
        /// <param name="AIsBuildVirtual"></param>
        void BuildPartStruct(IPart APart, IPartDefine APartDefine, bool AIsBuildVirtual);

        /// <summary>
        /// 另外一个与构但方法不同在与此方法可以构部件复杂的数据结构
        /// </summary>
        /// <param name="APart">部件形状</param>
        /// <param name="APersistentData">部件持久数据</param>
        void BuildPartStruct(IPart APart, string APersistentData);


        /// <summary>
        /// 处理构造部件形状及子部件处理.只处理找形状数据，不查找子部件数
        /// </summary>
        /// <param name="APart"></param>
        /// <param name="APartDefine"></param>
        void BuildPartShapes(IPart APart, IPartDefine APartDefine);

        /// <summary>
        /// 匹配规则
        /// </summary>
        /// <param name="AInRuleTag"></param>
        /// <param name="AFacts"></param>
        /// <param name="ABindItemInfoTable"></param>
        /// <param name="AIgnoreUnknowFact"></param>
        /// <returns></returns>
        CRuleTag MatchRule(CRuleTag AInRuleTag, string AFacts, out ExDataTable ABindItemInfoTable
            , bool AIgnoreUnknowFact);


        /// <summary>
        /// 匹配规则-按范围
        /// </summary>
        /// <param name="ARestrictPartDefineIDList">部件定义类ID范围</param>
        /// <param name="AFacts"></param>
        /// <param name="ABindItemInfoTable"></param>
        /// <param name="AIgnoreUnknowFact"></param>
        /// <returns></returns>
        CRuleTag MatchRuleRange(List<string> ARestrictPartDefineIDList, string AFacts, out ExDataTable ABindItemInfoTable
             , bool AIgnoreUnknowFact);

        /// <summary>
        /// Returns the materials matching ACode as a single string.
        /// CResManager.QueryMatchMaterials, which has the same signature, builds it as code=name
        /// pairs joined by ';', for example "A1=Oak;B2=Ash", and returns an empty string when
        /// nothing matches. Callers that split the result should expect no trailing separator and
        /// an empty string, not null, for no match.
        /// </summary>
        string QueryMatchMaterials(string ACode);

        /// <summary>
        /// 通过关键字创建相关产品
        /// </summary>
        /// <param name="ACode">关键字</param>
        /// <returns></returns>
        IPart CreatePartByKey(string ACode);


        /// <summary>
        /// 提取品牌下的下载数据： 材料，部件类，
        /// </summary>
        void DownloadBrandData();
    }
}
