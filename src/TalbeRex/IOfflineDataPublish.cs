using quaveTia.Common;

namespace TalbeRex
{
    /// <summary>
    /// Contract for publishing data offline into a target database for one brand.
    /// </summary>
    public interface IOfflineDataPublish
    {
        /// <summary>
        /// 离线数据发布
        /// </summary>
        /// <param name="ADBInfo">目标数据库信息对象</param>
        /// <param name="ABrandInfo">品牌对象</param>
        /// <param name="AVersion">生成数据的版本号</param>
        bool OL_PublishData(CDBInfo ADBInfo, SBrandInfo ABrandInfo, out int AVersion);

        /// <summary>
        /// 是否存在目标数据库
        /// </summary>
        /// <returns>bool：true-存在，false-不存在</returns>
        bool DBIsExists(CDBInfo ADBInfo);

        /// <summary>
        /// 创建目标数据库
        /// </summary>        
        bool CreateDB(CDBInfo ADBInfo);
    }
}
