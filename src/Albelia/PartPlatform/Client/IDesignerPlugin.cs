using System.Runtime.InteropServices;
using Albelia.PartPlatform.Common;
using Albelia.PartPlatform.Common.PartModel;
namespace Albelia.PartPlatform.Client
{
    /// <summary>
    /// 设计引擎插件
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IDesignerPlugin : IPlugin
    {
        /// <summary>
        /// The host hands the platform to the plug-in through this setter. The other inputs arrive
        /// through SetDesignDefine, SetParamInfo, SetProductList and SetDesginerViewController.
        /// </summary>
        IPartPlatform PartPlatform { get; set; }
        /// <summary>
        /// 设置参数
        /// </summary>
        /// <param name="ADesignerParamlst"></param>
        /// <returns></returns>
        int SetParamInfo(IDesignerParamObject ADesignerParamlst);
        /// <summary>
        /// 设置设计引擎
        /// </summary>
        /// <param name="ADesignerDefine"></param>
        /// <returns></returns>
        int SetDesignDefine(IDesignerDefine  ADesignerDefine);
        /// <summary>
        /// 设置产品列表
        /// </summary>
        /// <param name="APartAdder"></param>
        /// <returns></returns>
        int SetProductList(IPartAdder  APartAdder);
        /// <summary>
        /// 编辑造型
        /// </summary>
        /// <param name="AProductStyle"></param>
        /// <returns></returns>
        int EditStyle(IProductStyle  AProductStyle);
        /// <summary>
        /// 编辑产品
        /// </summary>
        /// <param name="AProduct"></param>
        /// <returns></returns>
        int EditProduct( IPart AProduct );
        /// <summary>
        /// 重新创建
        /// </summary>
        /// <param name="AProduct"></param>
        /// <returns></returns>
        int ReCreateProduct(IPart AProduct);
        /// <summary>
        /// 构件关系
        /// </summary>
        /// <param name="AProduct"></param>
        /// <returns></returns>
        int ConstructRelations(IPart AProduct);
        /// <summary>
        /// 通过造型创建产品
        /// </summary>
        /// <param name="AProductStyle"></param>
        /// <returns></returns>
        int CreateProductByStyle( IProductStyle AProductStyle);

        /// <summary>
        /// 名称
        /// </summary>
        string BuilderName { get; }

        /// <summary>
        /// 产品
        /// </summary>
        IPart Product { get; }

        /// <summary>
        /// 获取默认段
        /// </summary>
        /// <returns></returns>
        string GetDefaultSectorName();
        /// <summary>
        /// 设置默认段
        /// </summary>
        /// <param name="ASectorName"></param>
        /// <param name="ADefaultSectorPart"></param>
        void SetSectorDefaultPart(string ASectorName, IPartTemplate ADefaultSectorPart);
        /// <summary>
        /// 设置设计引擎视图
        /// </summary>
        /// <param name="ADesginerViewController"></param>
        void SetDesginerViewController(IDesginerViewController ADesginerViewController);
        /// <summary>
        /// 获取参数配置视图
        /// </summary>
        /// <returns></returns>
        IDesignerParamsSettingView GetParamsSettingView();
    }
}
