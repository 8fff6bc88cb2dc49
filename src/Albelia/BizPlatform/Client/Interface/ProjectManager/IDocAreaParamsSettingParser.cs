using System.Runtime.InteropServices;

namespace Albelia.BizPlatform.Client.Interface.ProjectManager
{
    /// <summary>
    /// 报价单定义
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IDocAreaParamsSettingParser
    {
        /// <summary>
        /// 转为字符串
        /// </summary>
        /// <returns>文件报价区域的用户自定义配置参数</returns>
        string ToString();
        /// <summary>
        /// 分解文档报价区域的配置参数
        /// </summary>
        /// <param name="AallParamsettingInfos">以‘｜’分割的配置字符串</param>
        void LoadParamsSettingInfos(string AallParamsettingInfos);
            
        /// <summary>
        /// 为设计师配置认证参数
        /// </summary>
        /// <param name="ABrandID">品牌标识</param>
        /// <param name="ADesignerID">设计者标识</param>
        /// <param name="AParamsettingInfos">认证配置参数</param>
        void SetBrandSetting(string ABrandID, string ADesignerID, string AParamsettingInfos);
   
        /// <summary>
        /// 获取设计师的独立配置
        /// </summary>
        /// <param name="ABrandID">品牌标识</param>
        /// <param name="ADesignerID">品牌的设计师标识</param>
        /// <returns>文档报价区域中的关于此设计师的配置参数</returns>
        string GetDesingerParamsSetting(string ABrandID,string ADesignerID);

    }
}
