/*
 * Caches device records per user application in a local table and builds CUserDeviceInfo objects
 * from it. GetUserDeviceList answers from memory when any row matches the application ID, and
 * otherwise asks the remote service. The service's dataset supplies both the device rows and the
 * device-structure table that each object receives in FillObject.
 */
using System;

using System.Data;

using quaveTia.Common;
using quaveTia.Common.Data;

namespace Albelia.Common.Client
{
	public class CUserDeviceInfoManager : CBaseManagerTemplateEx<CUserDeviceInfo>
	{
		#region 数据成员

		private CUserDeviceInfoCS m_Svc;

		#endregion

		#region 构造


		public CUserDeviceInfoManager()
		{
		}


		public CUserDeviceInfoManager(ISysConfigRole ASysConfigRole)
			: base("T_UserDeviceInfo", ASysConfigRole)
		{
		}
		#endregion

		#region 实现基础功能

		private CUserDeviceInfoCS FindService()
		{
			if (m_Svc == null)
			{
				m_Svc = new CUserDeviceInfoCS(m_SysConfigRole);
			}

			return m_Svc;
		}

		protected override void CreateSchema()
		{
			if (m_DataTable == null)
			{
				m_DataTable = new ExDataTable();
			}



			m_DataTable.Columns.Add("m_rid", typeof(Int64));
			m_DataTable.Columns.Add("m_sn", typeof(Int64));
			m_DataTable.Columns.Add("m_user_app_id", typeof(string));
			m_DataTable.Columns.Add("m_computer_code", typeof(string));
			m_DataTable.Columns.Add("m_host_name", typeof(string));

			SetPrimaryKey(m_DataTable, CBaseOrganDefine.RID);

		}


		protected override CUserDeviceInfo CreateCtrlItem()
		{
			CUserDeviceInfo AObject = new CUserDeviceInfo(m_SysConfigRole);
			NewItem(AObject);
			AObject.RID = GetNewID("m_rid");
			AObject.SN = GetSn("m_sn");

			AObject.ComputerCode = string.Empty;
			AObject.HostName = string.Empty;

			AddItem(AObject);

			return AObject;
		}

		public CUserDeviceInfo CreateUserDeviceInfo(string UserAppID)
		{
			CUserDeviceInfo Result = CreateCtrlItem();
			if (Result != null)
			{
				Result.UserAppID = UserAppID;
			}

			return Result;
		}


		protected override void UpdateID(CUserDeviceInfo AObject, DataRow ARow)
		{
			AObject.RID = ExConvert.ToInt64(ARow["m_NewRID"]);
			AcceptChanges(AObject);
		}
		#endregion

		#region 扩展



		public CUserDeviceInfoList GetUserDeviceList(string AccountCode,  string AUserAppID)
		{
			CUserDeviceInfoList AList = new CUserDeviceInfoList();

			// 在内存中查找
			string ExpFilter = string.Format("{0} = '{1}'"
				, "m_user_app_id", (AUserAppID ?? string.Empty).Replace("'", "''"));
			// The filter doubles any quote, so an ID such as ab'c becomes 'ab''c' and still
			// parses. A null ID is searched as the empty string. Only current rows match, so
			// deleted ones are skipped.
			DataRow[] Rows = m_DataTable.Select(ExpFilter, "", DataViewRowState.CurrentRows);

			if (Rows.Length > 0)
			{
				CUserDeviceInfo DeviceInfo = null;
				foreach (DataRow ARow in Rows)
				{
					DeviceInfo = GetObject(ARow);
					if (DeviceInfo != null)
					{
						AList.Add(DeviceInfo);
					}

				}
			}
			else
			{
				// 如果找不到, 则查找数据库
				CUserDeviceInfoCS Svc = FindService();
				if (Svc != null)
				{
					// AccountCode is used only here, in the remote query. The in-memory search
					// matches on the application ID alone.
					ExDataSet ADataSet = Svc.QueryAccountDeviceInfo(AccountCode, AUserAppID);
					if (ADataSet != null)
					{
						if (ADataSet.Tables.Contains("T_UserDeviceInfo"))
						{
							ExDataTable UserDeviceInfoTable = (ExDataTable)ADataSet.Tables["T_UserDeviceInfo"];
							if (UserDeviceInfoTable != null && UserDeviceInfoTable.Rows.Count > 0)
							{
								FillData(UserDeviceInfoTable, AList);
							}
						}
						return AList;
					}
				}
			}
			return AList;
		}

		protected override CUserDeviceInfo FillObject(DataRow ARow)
		{
			CUserDeviceInfo Result = null;

			Int64 ID = ExConvert.ToInt64(ARow["m_rid"]);

			Result = Find(ID);

			if (Result == null)
			{
				// A row with an unknown RID gets a fresh object from CreateCtrlItem, which assigns
				// a new RID and SN before RowToObject fills it from the row. AcceptChanges then
				// marks the object unchanged.
				Result = CreateCtrlItem();
				Result.UserAppID = ARow["m_user_app_id"].ToString();
				Result.RowToObject(ARow);


				AcceptChanges(Result);

				// The device-structure table is read from the row's own DataSet. The row must
				// therefore belong to a table inside a DataSet, such as the one the service
				// returns.
				ExDataTable DeviceStructTable = (ExDataTable)ARow.Table.DataSet.Tables["T_User_DeviceStruct"];

				Result.SetDeviceList(DeviceStructTable);


			}

			return Result;
		}
		#endregion
	}
}
