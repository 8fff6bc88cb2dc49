using System.Runtime.InteropServices;
using Albelia.PartPlatform.Client.ExpertSystem;

namespace Albelia.PartPlatform.Client
{
    /// <summary>
    /// 专家系统管理器
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface SolreVioSystemManager
    {
        /// <summary>
        /// 品牌专家系统配置
        /// </summary>
        ExpertSystem.ExpertSystemConfig Config { get; }

        /// <summary>
        /// 专家系统导航器
        /// </summary>
        ExpertSystem.ExpertSystemNavigator  Navigator { get; }

    }
}
