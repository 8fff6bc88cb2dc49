using System;
using System.Data;
using quaveTia.Common;
using quaveTia.Common.Data;
using Albelia.PartPlatform.Common.Interfaces;

namespace Albelia.PartPlatform.Services
{
	/// <summary>
	/// The brands of the brand list (T_BrandList) whose prices the brand price tool edits, test
	/// brands included, in their order.
	/// </summary>
	public class CPriceBrandInfoManager : CBaseDBManager, IPriceBrandInfoService
	{
		public CPriceBrandInfoManager()
		{
			m_IsOutputLog = false;
		}

		public byte[] GetBrandList(ref byte[] ASysData)
		{
			byte[] result = null;
			IErrorMsg err = GetErrorObj(ref m_ErrorObj);
			BeginTransactSystemData(ASysData);
			try
			{
				using (IDataAccess dataAccess = DataSvc)
				{
					ExDataTable table = null;
					IDataParameter[] pars = null;
					if (dataAccess.GetDataTable("select * from T_BrandList order by m_order asc", ref table, pars) > 0)
					{
						result = table.Vdata;
					}
				}
			}
			catch (Exception e)
			{
				ErrorTransact(e, ref err);
			}
			finally
			{
				ASysData = EndTransactSystemData(err);
			}
			return result;
		}
	}
}
