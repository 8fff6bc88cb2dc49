namespace Albelia.BizPlatform.Common.BizReportSP {
    using quaveTia.Common;
    using quaveTia.Common.Data;
    using System.Collections.Generic;
    
    /// <summary> 
    /// 报表配置文件帮助接口
    /// </summary>
    public interface IReportConfigHelper {
        
        /// <summary>
        /// 查询报表列表
        /// </summary>
        /// <returns>报表列表</returns>
        ExDataTable QueryReportList(string AOrganCode);
        
        /// <summary>
        /// 得到报表主SQL串
        /// </summary>
        /// <param name="AReportID">报表ID</param>
        /// <param name="AParamList">参数列表</param>
        /// <returns>报表主SQL串</returns>
        List<string> GetMasterSQL(int AReportID, string ARightObjectKey, out IDataParameterList AParamList);
        
        /// <summary>
        /// 得到报表从SQL串
        /// </summary>
        /// <param name="AReportID">报表ID</param>
        /// <param name="AParamList">参数列表</param>
        /// <returns>报表从SQL串</returns>
        List<string> GetChildSQL(int AReportID, string ARightObjectKey, out IDataParameterList AParamList);
        
        /// <summary>
        /// 获得报表选项
        /// </summary>
        /// <returns></returns>
        ExDataTable GetReportGlobalSetting();
        
        /// <summary>
        /// 获得报表模板数据
        /// </summary>
        /// <param name="AReportID">报表ID</param>
        /// <param name="ARightObjectKey">权限对象键</param>
        /// <returns>报表模板数据</returns>
        ExDataTable GetTemplateData(int AReportID, string ARightObjectKey);
    }
}
