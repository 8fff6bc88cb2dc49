/*
 * Returns every row and column of the brand list table as a serialized byte array. The caller's
 * system data is passed through BeginTransactSystemData and replaced in the finally block with
 * what EndTransactSystemData builds from the error object.
 */
using System;
using System.Data;

using quaveTia.Common;
using quaveTia.Common.Data;
using quaveTia.Common.Interfaces;

namespace Albelia.Common.Services
{
	public class CBrandQueryServiceSP : CBaseDBManager, IBrandQuserySserviceForUser
	{
		/// <summary>
		/// 构建新的实例。
		/// </summary>
		public CBrandQueryServiceSP()
		{

		}
		#region 私有方法
        #region 查询类私有方法
        private ExDataTable QueryBrandListFromDB()
		{			
			ExDataTable Result = null;

			
			string vFilterString = String.Empty;
			
			IDataParameter[] parameters = null;

            string vColummn = "*";
			// No filter string and no parameters are given, so the select covers the whole table.
			DataSvc.Select("T_BrandList", vColummn, vFilterString, out Result, parameters);
			
			return Result;
		}
		#endregion

		#endregion

		#region IBrandQueryService 成员

		/// <summary>
		/// Returns null when the query yields no table or throws; a thrown error is recorded
		/// through ErrorTransact instead of propagating.
		/// </summary>
		public byte[] QueryBrandList(ref byte[] ASysData)
		{
			Byte[] Result = null;
            IErrorMsg vErrorObj = GetErrorObj(ref m_ErrorObj);
            BeginTransactSystemData(ASysData);
			try
			{
				using (this.DataSvc)
				{
					ExDataTable vTable = QueryBrandListFromDB();
                    if (vTable != null)
                        Result = vTable.Vdata;
				}
			}
            catch (Exception ex)
            {
                ErrorTransact(ex, ref vErrorObj);

            }
            finally
            {
                ASysData = EndTransactSystemData(vErrorObj);
            }
			
			return Result;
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
