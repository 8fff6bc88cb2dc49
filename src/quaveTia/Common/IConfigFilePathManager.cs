/*
 * Declares the getters through which callers obtain configuration file paths. Each of the five
 * file kinds (app, business platform, common, part platform, price) has a general getter and a
 * user-specific one.
 */
namespace quaveTia.Common
{
    /// <summary>
    /// 接口说明：
    /// 配置文件路径管理器实现接口
    /// 1、用来配置各种文件的路径
    /// </summary>
    public interface IConfigFilePathManager
    {
        string GetAppConfigFilePath();
        string GetBizPlatformConfigFilePath();
        string GetCommonConfigFilePath();
        string GetPartPlatformConfigFilePath();
        string GetPriceConfigFilePath();
        string GetUserAppConfigFilePath();
        string GetUserBizPlatformConfigFilePath();
        string GetUserCommonConfigFilePath();
        string GetUserPartPlatformConfigFilePath();
        string GetUserPriceConfigFilePath();
    }
}
