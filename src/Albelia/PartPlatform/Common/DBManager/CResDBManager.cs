/*
 * Looks up material resources in the brand resource table and returns the result as the serialized
 * bytes of an ExDataTable instead of a DataTable. Each call loads the caller's system data bytes
 * into DataWrapSvc before querying, and in its finally block writes fresh bytes back to the ref
 * argument from EndTransactSystemData, so error state returns to the caller that way. Exceptions
 * are passed to ErrorTransact instead of being rethrown.
 */
using System;
using quaveTia.Common;
using quaveTia.Common.Data;
using Albelia.PartPlatform.Common.Entity;
using Albelia.PartPlatform.Common.Interfaces;
using System.Data;

namespace Albelia.PartPlatform.Common.DBManager
{
	public class CResDBManager : CBaseDBManager, IResQueryService, IService 
	{
		/// <summary>
		/// 构造函数
		/// </summary>
		public CResDBManager() : base()
		{ 
		}

		#region IResQueryService 成员

		/// <summary>
		/// Prefix search on material code that returns only m_code and m_name; the result is null
		/// when no row matches or an error occurs.
		/// </summary>
		public byte[] QueryMatchMaterials(string ACode, ref byte[] ASysData)
		{
			byte[] rtnBytes = null;

            IErrorMsg aErrorMsg = this.GetErrorObj(ref m_ErrorObj);
            this.DataWrapSvc.SystemData = ASysData;
            try
            {
                using (IDataAccess ADataAccess = this.DataSvc)
                {
                    string sqlStr = string.Format("{0} like ?", "m_code");
                    CCommonOperation.TransactSQLString(ref sqlStr);
                    IDataParameter[] parameters = null;
                    this.DataSvc.CreateDBParameters(1, out parameters);
                    // Appending % turns the code into a LIKE prefix: AB matches AB01 and ABX. A
                    // null code becomes just %, which matches every code, and % or _ inside the
                    // code also act as wildcards.
                    parameters[0].Value = ACode + "%";
                    string fieldsStr = string.Format("{0},{1} ", "m_code", "m_name");
                    ExDataTable AReturnDataTable = null;
                    // 查询资源数据。
                    if (this.DataSvc.Select("T_Brand_Res", fieldsStr, sqlStr, out AReturnDataTable, parameters, ref aErrorMsg) > 0)
                    {
                        rtnBytes = AReturnDataTable.Vdata;
                    }
                }
            }
            catch (Exception ex)
            {
                this.ErrorTransact(ex, ref aErrorMsg);
            }
            finally
            {
                // The finally block runs on success too, so ASysData is always replaced with the
                // bytes from EndTransactSystemData.
                ASysData = this.EndTransactSystemData(aErrorMsg);
            }

			return rtnBytes;
		}
        /// <summary>
        /// Exact-code lookup that left-joins the calculation mode table on m_calculate_mode_id. A
        /// material without a matching mode still returns one row, with null calculation and
        /// display name columns.
        /// </summary>
        public byte[] QueryMaterialsByCode(string ACode, ref byte[] ASysData)
        {
            byte[] rtnBytes = null;

            IErrorMsg aErrorMsg = this.GetErrorObj(ref m_ErrorObj);
            this.DataWrapSvc.SystemData = ASysData;
            try
            {
                using (IDataAccess ADataAccess = this.DataSvc)
                {
                    string fieldsStr = string.Format("t1.{0},t1.{1},t2.{2},t2.{3},t2.{4},t2.{5},t2.{6},t2.{7} ",
                        "m_code",
                        "m_name",
                        "m_calculate_1",
                        "m_calculate_2",
                        "m_calculate_3",
                        "m_displayname_1",
                        "m_displayname_2",
                        "m_displayname_3"
                        );
                    // With the table and column names filled in, the query selects from
                    // T_Brand_Res as t1, left-joins T_Brand_CalculateMode as t2 on
                    // m_calculate_mode_id, and filters on t1.m_code = ?.
                    string sqlStr = string.Format("select {0} from {1} as t1 left join {2} as t2 on t1.{3} = t2.{4} where t1.{5} = ?",
                        fieldsStr,
                        "T_Brand_Res",
                        "T_Brand_CalculateMode",
                        "m_calculate_mode_id",
                        "m_calculate_mode_id",
                        "m_code"
                        );
                    IDataParameter[] parameters = null;
                    this.DataSvc.CreateDBParameters(1, out parameters);
                    parameters[0].Value = ACode;
                    ExDataTable AReturnDataTable = null;
                    // 查询资源数据。
                    if (this.DataSvc.GetDataTable(sqlStr, ref AReturnDataTable, ref aErrorMsg, parameters) > 0)
                    {
                        rtnBytes = AReturnDataTable.Vdata;
                    }
                }
            }
            catch (Exception ex)
            {
                this.ErrorTransact(ex, ref aErrorMsg);
            }
            finally
            {
                ASysData = this.EndTransactSystemData(aErrorMsg);
            }

            return rtnBytes;
        }
		#endregion

		#region IService 成员

        int quaveTia.Common.IService.Nothing()
        {
            return base.Nothing();
        }

		#endregion

	}
}
