using System;
using System.Data;
using Albelia.PartPlatform.Common.Interfaces;
using quaveTia.Common;
using quaveTia.Common.Data;
using quaveTia.Common.Interfaces;

namespace Albelia.Common.Services
{
	/// <summary>
	/// 授权品牌服务 (007 CClientAccountBrandService, CLocalAccountBrandCS): the brand list of 023
	/// CBrandQueryServiceSP (T_BrandList), the brands activated for an account
	/// (T_UserActivateBrands), the brand list saved as a remote server gives it; and, as that
	/// remote server (IEASBrandInfoService), its brand list and the rows of both tables handed out
	/// table by table and page by page (T_TableData requests: m_name, m_row_version the last RID
	/// read, m_amount, m_total_amount).
	/// </summary>
	public class CAccountBrandSP : CBrandQueryServiceSP, ILocalAccountBrandService, ILocalAccountBrandQueryService, IEASBrandInfoService
	{
		#region 私有变量
		private readonly CAccountTableDBManager m_Brands = new CAccountTableDBManager(TBrandofCommon.TableName, null, 0, null);
		private readonly CAccountTableDBManager m_ActivateBrands = new CAccountTableDBManager(TUserActivateBrandTable.TableName, null, 0, null);
		#endregion

		public override void InitService(IUserInfo AUserInfo, ISysConfigRole ASysConfigRole, IDataAccess ADataAccess)
		{
			base.InitService(AUserInfo, ASysConfigRole, ADataAccess);
			m_Brands.InitService(AUserInfo, ASysConfigRole, ADataAccess);
			m_ActivateBrands.InitService(AUserInfo, ASysConfigRole, ADataAccess);
		}

		#region 内部函数
		/// <summary>
		/// The published table a request names (none for another name)
		/// </summary>
		private CAccountTableDBManager FindTable(object ATableName)
		{
			CAccountTableDBManager result = null;
			if (CCommonOperation.StringEquals(Convert.ToString(ATableName), m_ActivateBrands.Name))
			{
				result = m_ActivateBrands;
			}
			else if (CCommonOperation.StringEquals(Convert.ToString(ATableName), m_Brands.Name) || Convert.ToString(ATableName).Length == 0)
			{
				result = m_Brands;
			}
			return result;
		}

		private static string BrandCondition(string ABrandID)
		{
			return string.IsNullOrEmpty(ABrandID) ? "1 = 1" : "m_brand_id = ?";
		}

		private static object[] BrandValues(string ABrandID, params object[] AValues)
		{
			object[] result = AValues;
			if (!string.IsNullOrEmpty(ABrandID))
			{
				result = new object[AValues.Length + 1];
				result[0] = ABrandID;
				AValues.CopyTo(result, 1);
			}
			return result;
		}

		/// <summary>
		/// Each request row's total is the number of its table's rows (of the brand, if one is given)
		/// </summary>
		private bool SetAmount(string ABrandID, ref byte[] AData, ref byte[] ASysData)
		{
			byte[] request = AData;
			m_Brands.Call(ref ASysData, delegate(IErrorMsg AErrorObj)
			{
				ExDataTable table = ExDataTable.SetData(request);
				foreach (DataRow row in table.Rows)
				{
					CAccountTableDBManager source = FindTable(row[TDataRequestTableField.Name]);
					row[TDataRequestTableField.TotalAmount] = source == null ? 0 : source.Count(BrandCondition(ABrandID), ref AErrorObj, BrandValues(ABrandID));
				}
				request = table.Vdata;
				return null;
			});
			AData = request;
			return true;
		}

		/// <summary>
		/// The rows of the request's table after its last RID, its amount of them (the keys only
		/// when AFields says so)
		/// </summary>
		private byte[] GetRows(string AFields, string ABrandID, object ATableName, long AAfterRID, long AAmount, ref byte[] ASysData)
		{
			CAccountTableDBManager source = FindTable(ATableName);
			return source == null ? null : source.Call(ref ASysData, delegate(IErrorMsg AErrorObj)
			{
				ExDataTable table = source.QueryTable(string.Format("select {0} from {1} where {2} and m_rid > ? order by m_rid", AFields, source.Name, BrandCondition(ABrandID)),
					ref AErrorObj, BrandValues(ABrandID, AAfterRID));
				while (table != null && table.Rows.Count > AAmount)
				{
					table.Rows.RemoveAt(table.Rows.Count - 1);
				}
				return table == null ? null : table.Vdata;
			});
		}

		private byte[] GetRows(string ABrandID, byte[] ARequestData, ref byte[] ASysData)
		{
			DataRow request = ExDataTable.SetData(ARequestData).Rows[0];
			return GetRows("*", ABrandID, request[TDataRequestTableField.Name], ExConvert.ToInt64(request[TDataRequestTableField.LastRowVersion]),
				ExConvert.ToInt64(request[TDataRequestTableField.Amount]), ref ASysData);
		}

		private static string BrandOf(byte[] AParamData)
		{
			IDataParameterList parameters = CDataParameterList.SetData(AParamData);
			IExDataParameter brand = parameters == null ? null : parameters.Find("BrandID");
			return brand == null ? null : Convert.ToString(brand.Value);
		}
		#endregion

		#region IAccountBrandQueryService 成员
		public byte[] QueryActivateBrand(string AccountCode, ref byte[] ASysData)
		{
			return m_ActivateBrands.Query(string.Format("select * from {0} where {1} = ? order by m_rid", m_ActivateBrands.Name, TUserActivateBrandTable.AccountCode),
				ref ASysData, AccountCode);
		}
		#endregion

		#region IAccountBrandService 成员
		/// <summary>
		/// The brand list as a remote server gave it replaces the rows of the same brands
		/// </summary>
		public bool SaveBrandList(byte[] AData, ref byte[] ASysData)
		{
			bool result = false;
			m_Brands.Call(ref ASysData, delegate(IErrorMsg AErrorObj)
			{
				ExDataTable table = ExDataTable.SetData(AData);
				IDataAccess data = m_Brands.DataSvc;
				data.BeginTrans(ref AErrorObj);
				result = table != null;
				foreach (DataRow row in table == null ? new DataRow[0] : table.Select())
				{
					IDataParameter[] parameters = null;
					data.CreateDBParameters(1, out parameters);
					parameters[0].Value = row[TBrandofCommon.BrandID];
					long affected;
					result = data.Execute(string.Format("delete from {0} where {1} = ?", m_Brands.Name, TBrandofCommon.BrandID), out affected, ref AErrorObj, parameters) > 0
						&& data.Insert(m_Brands.Name, data.GetInsertFields(m_Brands.Name, row), ref AErrorObj) > 0;
					if (!result)
					{
						break;
					}
				}
				if (result)
				{
					data.CommitAndReserveService(ref AErrorObj);
				}
				else
				{
					data.CancelTrans(ref AErrorObj);
				}
				return null;
			});
			return result;
		}
		#endregion

		#region IBrandDownloadService 成员
		public byte[] GetBrandList(ref byte[] ASysData)
		{
			return m_Brands.Query(string.Format("select * from {0} order by m_rid", m_Brands.Name), ref ASysData);
		}

		public byte[] GetTableList(ref byte[] ASysData)
		{
			ExDataTable result = new ExDataTable(TDataRequestTableField.TableName);
			result.Columns.Add(TDataRequestTableField.Name, typeof(string));
			result.Rows.Add(m_Brands.Name);
			result.Rows.Add(m_ActivateBrands.Name);
			return result.Vdata;
		}

		public bool GetUpdateAmount(string ABrandID, ref byte[] AData, ref byte[] ASysData)
		{
			return SetAmount(ABrandID, ref AData, ref ASysData);
		}

		public bool GetUpdateAmount(ref byte[] AData, ref byte[] ASysData)
		{
			return SetAmount(null, ref AData, ref ASysData);
		}

		public byte[] RequestData(ref byte[] ARequestData, ref byte[] ASysData)
		{
			return GetRows(null, ARequestData, ref ASysData);
		}

		public byte[] RequestData(string ABrandID, ref byte[] ARequestData, ref byte[] ASysData)
		{
			return GetRows(ABrandID, ARequestData, ref ASysData);
		}
		#endregion

		#region IPagingQueryService 成员
		public byte[] GetAmount(byte[] AParamData, ref byte[] ARequestData, ref byte[] ASysData)
		{
			SetAmount(BrandOf(AParamData), ref ARequestData, ref ASysData);
			return null;
		}

		public byte[] RequestPrimaryKeyList(byte[] AParamData, ref byte[] ARequestData, ref byte[] ASysData)
		{
			IDataParameterList parameters = CDataParameterList.SetData(AParamData);
			DataRow request = ExDataTable.SetData(ARequestData).Rows[0];
			return GetRows("m_rid", BrandOf(AParamData), request[TDataRequestTableField.Name], ExConvert.ToInt64(parameters.Find("BeginKey").Value),
				ExConvert.ToInt64(parameters.Find("Amount").Value), ref ASysData);
		}

		public byte[] RequestData(byte[] AParamData, ref byte[] ARequestData, ref byte[] ASysData)
		{
			return GetRows(BrandOf(AParamData), ARequestData, ref ASysData);
		}
		#endregion
	}
}
