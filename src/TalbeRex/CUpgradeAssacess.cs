/*
 * Upgrades an Access database file by replacing the table T_PartDocument with T_QuotePriceBill
 * when both exist, and hands out Access data-access objects for a given database. ExecUpgrade
 * opens a connection to the file, checks for the tables, deletes and renames, then closes the
 * connection.
 */
namespace TalbeRex
{
    using quaveTia.Common;
    using quaveTia.Common.Data;


    /// <summary>
    /// 实现 Access 数据库的升级。
    /// </summary>
    public class CUpgradeAssacess : IUpgradeDB
    {
        // 数据库管理服务
        private clsAccessOperate m_DBSchemaSvc = new clsAccessOperate();
        /// <summary>
        /// One helper container is shared by every data-access object this instance creates.
        /// </summary>
        private CHelperContainer m_HelperContainer = new CHelperContainer();

        public CUpgradeAssacess()
        {
        }

        #region IUpgradeDB Members

        public IDataAccess GetDataSvc(CDBInfo ASyncDbInfo)
        {
            IDataAccess vResult = null;

            // A new data-access object is built on each call.
            vResult = new AccessDataAccess(ASyncDbInfo, this.m_HelperContainer);

            return vResult;
        }

        public bool ExecUpgrade(CDBInfo ASyncDbInfo)
        {
            bool vResult = false;

            this.m_DBSchemaSvc.lngActiveConnection(ASyncDbInfo.FileName);

            // The upgrade runs only when both tables are present; otherwise the database counts as
            // already upgraded and the result is true.
            if ((this.m_DBSchemaSvc.blnHaveTable("T_QuotePriceBill")) &&
                (this.m_DBSchemaSvc.blnHaveTable("T_PartDocument")))
            {
                // The rename is attempted only when the delete reports a positive result, and
                // otherwise false is returned.
                if (this.m_DBSchemaSvc.lngDeleteTable("T_PartDocument") > 0)
                {
                    vResult = this.m_DBSchemaSvc.Rename("T_QuotePriceBill", "T_PartDocument");
                }
            }
            else
            {
                vResult = true;
            }

            // On the normal paths the connection is closed before returning, whether or not the
            // upgrade succeeded.
            this.m_DBSchemaSvc.lngCloseConnection();

            return vResult;
        }

        #endregion
    }
}
