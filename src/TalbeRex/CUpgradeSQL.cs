/*
 * Upgrades a SQL Server database by replacing T_PartDocument with T_QuotePriceBill. ExecUpgrade
 * creates a data access object, and ExecDBUpgrade reads the user table list. Only when both tables
 * exist does it drop T_PartDocument and rename T_QuotePriceBill to that name; otherwise it reports
 * success with no change.
 */
namespace TalbeRex
{
	using System;
	using System.Windows.Forms;
	using System.Data;
    using quaveTia.Common;
    using quaveTia.Common.Data;

	/// <summary>
	/// 完成SQL数据库升级
	/// </summary>
	public class CUpgradeSQL : CBaseDBManager, IUpgradeDB
	{
		#region 构造函数
		/// <summary>
		/// 构造函数
		/// </summary>
		public CUpgradeSQL()
		{
		}
		#endregion

		#region IDataBaseManager 成员
		/// <summary>
		/// 根据指定的数据库类型初始化数据库管理器实例
		/// </summary>
        public IDataAccess GetDataSvc(CDBInfo ASyncDbInfo)
		{
			IDataAccess result = null;
			result = new SQLDataAccess(ASyncDbInfo, this.m_HelperContainer);
			return result;
		}
		#endregion

        private bool DeleteTable(IDataAccess ADataSvc, string ATableName)
        {
            bool result = false;
            String SQLCommand="";
            IDataParameter[] Parameters = null;
            Int64 RowCount = 0;
            SQLCommand = String.Format("DROP TABLE {0}",ATableName);
            // The method returns true once Execute returns; the row count is not read.
            ADataSvc.Execute(SQLCommand,out RowCount,Parameters);
            result = true;
            return result;
        }

        private bool Rename(IDataAccess ADataSvc,string AOldTableName, string ANewTableName)
        {
            bool result = false;
            String SQLCommand="";
            IDataParameter[] Parameters = null;
            Int64 RowCount = 0;
            // sp_rename is a SQL Server system procedure, and both names are placed inside N''
            // literals.
            SQLCommand = String.Format("EXEC sp_rename  N'{0}', N'{1}'",AOldTableName,ANewTableName);
            ADataSvc.Execute(SQLCommand,out RowCount,Parameters);
            result = true;
            return result;
        }


        private bool ExecDBUpgrade(IDataAccess ADataSvc)
        {
            bool result = false;
            ExDataTable TempDataTable = null;

            // If the table list cannot be read, result stays false and nothing is changed.
            if (ADataSvc.GetUserTables(out TempDataTable) && TempDataTable != null)
            {
                // table_name becomes the key so that Contains works by table name.
                base.SetPrimaryKey(TempDataTable, new string[] { "table_name" });
                if (TempDataTable.Rows.Contains("T_QuotePriceBill") && TempDataTable.Rows.Contains("T_PartDocument"))
                {
                    // The drop comes first because sp_rename cannot rename a table onto a name
                    // that already exists.
                    if (DeleteTable(ADataSvc, "T_PartDocument"))
                    {
                        result = Rename(ADataSvc, "T_QuotePriceBill", "T_PartDocument");
                    }
                }
                else
                {
                    // With either table missing there is nothing to replace, so the upgrade counts
                    // as done.
                    result = true;
                }

            }

            return result;
        }

		public bool ExecUpgrade(CDBInfo ASyncDbInfo)
		{
			bool result = false;
			IDataAccess DataSvc = this.GetDataSvc(ASyncDbInfo);
			// An inactive data service returns false without entering the using block.
			if (DataSvc.Activated)
			{
				using (DataSvc)
				{
					result = this.ExecDBUpgrade(DataSvc);
				}
			}
			return result;
		}
	}
}
