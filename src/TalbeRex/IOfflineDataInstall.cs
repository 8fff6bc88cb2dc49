/*
 * Declares installing offline data into a target database, plus checking for and creating that
 * database; both install overloads return a version.
 */
using quaveTia.Common;

namespace TalbeRex
{
    public interface IOfflineDataInstall
    {
        /// <summary>
        /// 数据安装
        /// </summary>
        bool InstallData(CDBInfo ADBInfo, string ASourceDBName, SBrandInfo ABrandInfo, out int AVersion); 
        /// <summary>
        /// Takes an explicit data file path, and passes the brand info by ref so the implementation
        /// can update it.
        /// </summary>
        bool InstallData(CDBInfo ADBInfo, string ASourceDBName, ref SBrandInfo ABrandInfo, string ADataFilePath, out int AVersion); 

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
