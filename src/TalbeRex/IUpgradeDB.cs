using quaveTia.Common;

namespace TalbeRex
{
    /// <summary>
    /// Contract for upgrading a database and for getting its data access service.
    /// </summary>
    public interface IUpgradeDB
    {
        /// <summary>
        /// 执行数据库升级
        /// </summary>
        bool ExecUpgrade(CDBInfo ADBInfo);

        /// <summary>
        /// 获取数据访问服务
        /// </summary>
        IDataAccess GetDataSvc(CDBInfo ASyncDbInfo);
    }
}
