/*
 * Adds, reads and saves rows of T_Part_Property. Each call wraps its work in using (DataSvc) and
 * catches exceptions, recording them through SetDynamicErrorMsgEntity instead of throwing. Add
 * returns a table that pairs each caller-side m_rid with the identity the database assigned.
 */
using System;
using System.Data;
using quaveTia.Common;
using quaveTia.Common.Data;
using Albelia.BizPlatform.Common.Interfaces;

namespace Albelia.BizPlatform.Common.DBManager
{
	/// <summary>部件属性服务: the business parts' own properties (T_Part_Property), by part.</summary>
	public class CPartPropDBManager : CBaseDBManager, IPartPropService, IService
	{
		private const string TableName = "T_Part_Property";

		/// <summary>Adds the property rows; AVdata becomes the new-ID table (old and new m_rid, the m_partprop_id given).</summary>
		public bool Add(ref byte[] AVdata, ref CErrorMsg AErrorObj)
		{
			bool result = false;
			IErrorMsg err = AErrorObj;
			try
			{
				using (DataSvc)
				{
					ExDataTable table = ExDataTable.SetData(AVdata);
					ExDataTable ids = GetNewIDSchema(TableName);
					foreach (DataRow row in table.Rows)
					{
						// A DBNull ID converts to an empty string, so both missing and blank IDs
						// get a new GUID.
						if (string.IsNullOrEmpty(row["m_partprop_id"].ToString()))
						{
							row["m_partprop_id"] = Guid.NewGuid().ToString();
						}
						result = DataSvc.Insert(TableName, DataSvc.GetInsertFields(TableName, row)) > 0;
						// Stops at the first insert that affects no row. AVdata then becomes null,
						// and the rows inserted before it are not undone here.
						if (!result) break;
						// The identity is read from the table just inserted into, immediately
						// after the insert. An empty input inserts nothing, so result stays false
						// and AVdata becomes null.
						ids.Rows.Add(ExConvert.ToInt64(row["m_rid"]), DataSvc.GetIdentity(EDatabaseName.MSACCESS, TableName), row["m_partprop_id"], row["m_part_id"]);
					}
					AVdata = result ? ids.Vdata : null;
				}
			}
			catch (Exception e)
			{
				// Clears both outputs, so the caller can't take a partial ID table for success.
				AVdata = null;
				result = false;
				m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", e.Message, e, ref err);
			}
			return result;
		}

		public byte[] QueryPartProp(string APartID, ref CErrorMsg AErrorObj)
		{
			byte[] result = null;
			IErrorMsg err = AErrorObj;
			try
			{
				using (DataSvc)
				{
					ExDataTable table;
					IDataParameter[] parms;
					DataSvc.CreateDBParameters(1, out parms);
					parms[0].Value = APartID;
					DataSvc.Select(TableName, "*", "(m_part_id = ?)", out table, parms);
					// A null table gives a null result, which callers can't tell apart from a
					// failure.
					if (table != null) result = table.Vdata;
				}
			}
			catch (Exception e)
			{
				m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", e.Message, e, ref err);
			}
			return result;
		}

		/// <summary>Saves the changed property rows by m_rid (deleted rows are removed).</summary>
		public bool Save(byte[] AVdata, ref CErrorMsg AErrorObj)
		{
			bool result = false;
			IErrorMsg err = AErrorObj;
			try
			{
				using (DataSvc)
				{
					ExDataTable table = ExDataTable.SetData(AVdata);
					foreach (DataRow row in table.Rows)
					{
						IDataParameter[] parms;
						DataSvc.CreateDBParameters(1, out parms);
						// A deleted row's current values can't be read, which is why the key comes
						// from the Original version.
						if (row.RowState == DataRowState.Deleted)
						{
							parms[0].Value = row["m_rid", DataRowVersion.Original];
							result = DataSvc.Delete(TableName, "(m_rid = ?)", parms) > 0;
						}
						else
						{
							parms[0].Value = row["m_rid"];
							// result is overwritten for every row, so only the last row's outcome
							// is returned, and an empty table returns false.
							result = DataSvc.Update(TableName, "(m_rid = ?)", DataSvc.GetInsertFields(TableName, row), parms) > 0;
						}
					}
				}
			}
			catch (Exception e)
			{
				result = false;
				m_ErrorManager.SetDynamicErrorMsgEntity("Error_SysException", e.Message, e, ref err);
			}
			return result;
		}

		/// <summary>
		/// Forwards to the base's Nothing.
		/// </summary>
		int IService.Nothing()
		{
			return base.Nothing();
		}
	}
}
