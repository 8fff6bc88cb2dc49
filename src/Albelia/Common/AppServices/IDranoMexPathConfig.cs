using System.Runtime.InteropServices;

#if CF_3_5 || CF_2_0
using System.Data.Common;
#endif



namespace Albelia.Common.AppServices
{
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IDranoMexPathConfig
    {
        /// <summary>
        /// 获取指定应用所在的目录
        /// </summary>
        /// <param name="AppName"></param>
        /// <returns></returns>
        string GetAppPath(string AppName);

        /// <summary>
        /// 获取核心模块所在的目录
        /// </summary>
        /// <returns></returns>
        string GetBinPath();

        /// <summary>
        /// 获取业务模块目录
        /// </summary>
        /// <returns></returns>
        string GetBizPlatFormPath();

        /// <summary>
        /// 工具目录，此目录下存放的所有系统需要使用的工具
        /// </summary>
        /// <returns></returns>
        string GetConfigToolPath();

        /// <summary>
        /// 组件平台目录
        /// </summary>
        /// <returns></returns>
        string GetPartPlatformPath();

        /// <summary>
        /// 价格系统目录
        /// </summary>
        /// <returns></returns>
        string GetPriceToolPath();

        /// <summary>
        /// 资源目录
        /// </summary>
        /// <returns></returns>
        string GetResourcePath();

        /// <summary>
        /// 服务器目录
        /// </summary>
        /// <returns></returns>
        string GetServerPath();
    }
}
