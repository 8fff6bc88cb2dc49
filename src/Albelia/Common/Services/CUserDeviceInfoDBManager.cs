/*
 * Reads device data for a product's computers. The table's parent key is the product's UserAppID.
 * CollectDeviceInfo returns the whole device catalogue, and QueryAccountDeviceInfo returns one
 * product's computers and device structure as a single data set.
 */
using System;
using Albelia.Common.Interfaces;
using quaveTia.Common;
using quaveTia.Common.Data;

namespace Albelia.Common.Services
{
	/// <summary>
	/// 用户设备信息服务 (007 CUserDeviceInfoCS): the computers a product runs on
	/// (T_UserDeviceInfo), saved under their product, each with its devices (T_User_DeviceStruct,
	/// named by T_DeviceInfo)
	/// </summary>
	public class CUserDeviceInfoDBManager : CAccountTableDBManager, IUserDeviceInfoQueryService
	{
		public CUserDeviceInfoDBManager()
			: base(TUserDeviceInfo.TableName, null, 0, TUserDeviceInfo.UserAppID)
		{
		}

		public byte[] CollectDeviceInfo(ref byte[] ASysData)
		{
			return Call(ref ASysData, delegate(IErrorMsg AErrorObj)
			{
				ExDataTable table = QueryTable(string.Format("select * from {0} order by m_rid", TDeviceInfo.TableName), ref AErrorObj);
				if (table != null)
				{
					// The table is named after the device table before its bytes are returned; a
					// null table gives a null result.
					table.TableName = TDeviceInfo.TableName;
				}
				return table == null ? null : table.Vdata;
			});
		}

		public byte[] QueryAccountDeviceInfo(string AccountCode, string AUserAppID, ref byte[] ASysData)
		{
			return Call(ref ASysData, delegate(IErrorMsg AErrorObj)
			{
				ExDataTable computers = QueryTable(string.Format("select * from {0} where {1} = ? order by m_rid", Name, TUserDeviceInfo.UserAppID), ref AErrorObj, AUserAppID);
				// The left join keeps device-structure rows whose device is missing from the
				// catalogue, leaving that device's key and ID value null.
				ExDataTable devices = QueryTable(string.Format("select s.*, d.{0}, d.{1} from {2} s left join {3} d on d.{4} = s.{5} where s.{6} = ? order by s.m_rid",
					TDeviceInfo.DeviceKey, TDeviceInfo.DeviceIDValue, TUserDeviceStructInfo.TableName, TDeviceInfo.TableName,
					TDeviceInfo.DeviceInnerID, TUserDeviceStructInfo.DeviceInnerID, TUserDeviceStructInfo.UserAppID), ref AErrorObj, AUserAppID);
				// Only the device table is renamed; both tables are then packed into one data set
				// for the caller.
				if (devices != null)
				{
					devices.TableName = TUserDeviceStructInfo.TableName;
				}
				return DataSetOf(computers, devices);
			});
		}
	}
}
