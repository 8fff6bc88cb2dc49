/*
 * Manages system options in a local table and syncs them with a remote service. The constructor
 * builds one group manager and one group-version manager and passes both, in a table keyed by
 * table name, to every option it creates, so those options share one version cache. Load fetches
 * options once and reuses cached objects by RID. Add, Save and Delete send the object to the
 * service and accept local changes on success; Add also replaces temporary RIDs and codes with the
 * server's values.
 */
using System.Data;
using System.Collections;
using quaveTia.Common;
using quaveTia.Common.Data;

namespace Albelia.Common.Client 
{
	/// <summary>
	/// CSystemOptionalManager 的摘要说明。
	/// </summary>
	public class CSystemOptionalManager : CBaseManagerTemplateEx<CSystemOptionalDefine>
	{
		private CAccountGPVersionManager m_GPVersionManager;
		private CAccountGPManager m_GPManager;
		private Hashtable m_Managers = new Hashtable();
		private CSystemOptionalCs m_Svc;

		public CSystemOptionalManager() : base()
		{
		}

		public CSystemOptionalManager(ISysConfigRole ASysConfigRole)
			: base(A_SystemOptionalTable.TableName, ASysConfigRole)
		{
			// The version manager needs the group manager, and both must be in m_Managers before
			// any option is built, since the option constructor reads the version manager from it.
			m_GPManager = new CAccountGPManager(ASysConfigRole);
			m_GPVersionManager = new CAccountGPVersionManager(ASysConfigRole, m_GPManager);
			m_Managers.Add(A_GPVersionTable.TableName, m_GPVersionManager);
			m_Managers.Add(A_GPDefineTable.TableName, m_GPManager);
			m_Svc = new CSystemOptionalCs(ASysConfigRole);
		}

		protected override void CreateSchema()
		{
			if (m_DataTable == null) 
			{
				m_DataTable = new ExDataTable(A_SystemOptionalTable.TableName, null);
			}
			else
			{
				m_DataTable.Columns.Clear();
			}

			// RID is the sole primary key; the Find(rid) calls in UpdateID and Load rely on it.
			m_DataTable.Columns.Add(A_SystemOptionalTable.RID, typeof(long));

			m_DataTable.Columns.Add("m_sn", typeof(long));

			m_DataTable.Columns.Add(A_SystemOptionalTable.Code, typeof(int));

			m_DataTable.Columns.Add(A_SystemOptionalTable.Key, typeof(string));

			m_DataTable.Columns.Add(A_SystemOptionalTable.DisplayName, typeof(string));

			m_DataTable.Columns.Add(A_SystemOptionalTable.IsGroupPolicy, typeof(bool));

			m_DataTable.Columns.Add(A_SystemOptionalTable.Value, typeof(byte[]));

			DataColumn[] keys = new DataColumn[1];
			keys[0] = m_DataTable.Columns[A_SystemOptionalTable.RID];

			m_DataTable.PrimaryKey = keys;
		}

		protected override CSystemOptionalDefine CreateCtrlItem()
		{
			CSystemOptionalDefine obj = new CSystemOptionalDefine(m_SysConfigRole, m_Managers);
			NewItem(obj);
			// RID and SN are temporary; Code is set from the server in UpdateID.
			obj.RID = GetNewID(A_SystemOptionalTable.RID);
			obj.SN = GetNewID("m_sn");
			AddItem(obj);
			return obj;
		}

		public CSystemOptionalDefine Create()
		{
			return CreateCtrlItem();
		}

		public bool Add(CSystemOptionalDefine AObject)
		{
			bool result = false;
			byte[] data = GetObjectData(AObject);
			
			// On success data holds rows mapping m_OldRID to m_NewRID and m_ID.
			result = m_Svc.Add(ref data);
			if (result && CheckMethodParameters(data)) UpdateID(data);
			return result;
		}

		public override void UpdateID(byte[] AData)
		{
			if (CheckMethodParameters(AData))
			{
				ExDataTable table = ExDataTable.SetData(AData);

				foreach (DataRow row in table.Rows)
				{
					// An option created with RID 3 and returned as old 3, new 105, ID 7 ends with
					// RID 105 and Code 7 and is marked unchanged.
					long rid = ExConvert.ToInt64(row["m_OldRID"]);
					CSystemOptionalDefine optional = Find(rid);
					if (optional != null) UpdateID(optional, row);
				}
			}
		}

		protected override void UpdateID(CSystemOptionalDefine AObject, DataRow ARow)
		{
			AObject.RID = ExConvert.ToInt64(ARow["m_NewRID"]);
			AObject.Code = ExConvert.ToInt32(ARow["m_ID"]);
			AcceptChanges(AObject);
		}

		public bool Save(CSystemOptionalDefine AObject)
		{
			bool result = false;
			byte[] data = GetObjectData(AObject);

			result = m_Svc.Update(data);
			// Only this object's changes are accepted.
			if (result) AcceptChanges(AObject);
			return result;
		}

		public override bool Delete(CSystemOptionalDefine AObject)
		{
			// The code is read before the local delete, and the method returns the remote delete's
			// result.
			int code = AObject.Code;
 
			bool result = base.Delete(AObject);
 
			result = m_Svc.Delete(code);
			if (result) AcceptChanges(AObject);
			return result;
		}

		//这里返回的CSystemOptionalList的内容只含有系统参数的基本属性，即只能用作遍历系统参数的基本属性
		//不能用作获取某个制定系统参数的其他属性值，如果纲要为空
		//要想获取系统参数的纲要只能找经过GetObjrcy返回的CSystemOptionalDefine对象
		//而由它获取到的CBaseGpVersionList对象中仅含有该系统参数相应的纲要
		public CSystemOptionalList Load()
		{
			// A new list is returned each call, but it is filled only on the first call after
			// construction or Refresh; later calls return an empty list.
			CSystemOptionalList result = new CSystemOptionalList();

			if (!m_IsLoaded)
			{
				byte[] data = m_Svc.Load();
				// The loaded flag is set even when the service returns no usable data, so the load
				// is not retried until Refresh.
				if (CheckMethodParameters(data))
				{
					ExDataTable table = ExDataTable.SetData(data);

					if (table != null)
					{
						CSystemOptionalDefine optional = null;

						foreach (DataRow row in table.Rows)
						{
							long newrid = ExConvert.ToInt64(row[A_SystemOptionalTable.RID]);
							optional = Find(newrid);

							// A cached option keeps its object and edits; a new one gets a fresh
							// SN and is marked unchanged.
							if (optional == null)
							{
								optional = new CSystemOptionalDefine(m_SysConfigRole, m_Managers);
								NewItem(optional);
								optional.RowToObject(row);
								optional.SN = GetNewID("m_sn");
								AddItem(optional);
								AcceptChanges(optional);
							}

							result.Add(optional);
						}
					}
				}

				m_IsLoaded = true;
			}

			return result;
		}

		public bool IsGroupPolicy(string AKey)
		{
			return m_Svc.IsGroupPolicy(AKey);
		}

		public CSystemOptionalDefine GetOptionalDefine(int AOptionalCode)
		{
			CSystemOptionalDefine result = null;

			// Searches only cached options; Load is not called.
			foreach(CSystemOptionalDefine element in this)
			{
				if (element.Code == AOptionalCode)
				{
					result = element;
					break;
				}
			}

			return result;
		}

		public override void CancelEdit()
		{
			// Cancels the shared version manager first, then this table, then clears each option's
			// cached version list.
			m_GPVersionManager.CancelEdit();
			base.CancelEdit();
			foreach (CSystemOptionalDefine element in this)
			{
				element.CancelEdit();
			}
		}

		public void Refresh()
		{
			m_IsLoaded = false;
			// The version manager's Refresh also refreshes the group manager and clears the
			// version cache.
			m_GPVersionManager.Refresh();
			m_DataTable.Clear();
		}
	}
}
