/*
 * Keeps a local table of group-policy version records and syncs them with a remote service; every
 * record created here shares the CAccountGPManager given at construction. New records get
 * temporary RID and SN values from GetNewID. After Add succeeds, the service returns rows mapping
 * old RIDs to server RIDs and version codes, which UpdateID applies. QueryByOptionalCode answers
 * from the local table first and asks the service only when no local record matches the group
 * code.
 */
using System;
using System.Data;
using quaveTia.Common;
using quaveTia.Common.Data;

namespace Albelia.Common.Client
{
	/// <summary>
	/// CAccountGPVersionManager 的摘要说明。
	/// </summary>
	public class CAccountGPVersionManager : CBaseManagerTemplateEx<CAccountGPVersionDefine>
	{
		private CAccountGPManager m_GPManager;
		private CAccountGPVersionCS m_Svc;

		public CAccountGPVersionManager() : base()
		{

		}

		public CAccountGPVersionManager(ISysConfigRole ASysConfigRole, CAccountGPManager AccountGPManager) : base(A_GPVersionTable.TableName, ASysConfigRole)
		{
			m_GPManager = AccountGPManager;
			m_Svc = new CAccountGPVersionCS(ASysConfigRole);
		}

		/// <summary>
		/// An existing table keeps its object and only has its columns rebuilt. RID is the sole
		/// primary key, which the Find(rid) lookups in UpdateID and QueryByOptionalCode rely on.
		/// </summary>
		protected override void CreateSchema()
		{
			if (m_DataTable == null)
			{
				m_DataTable = new ExDataTable(A_GPVersionTable.TableName, null);
			}
			else
			{
				m_DataTable.Columns.Clear();
			}

			m_DataTable.Columns.Add(A_GPVersionTable.RID, typeof(long));

			m_DataTable.Columns.Add("m_sn", typeof(long));

			m_DataTable.Columns.Add(A_GPVersionTable.GroupCode, typeof(int));

			m_DataTable.Columns.Add(A_GPVersionTable.VersionCode, typeof(int));

			m_DataTable.Columns.Add(A_GPVersionTable.Name, typeof(string));

			m_DataTable.Columns.Add(A_GPVersionTable.Version, typeof(string));

			m_DataTable.Columns.Add(A_GPVersionTable.ViewClass, typeof(string));

			m_DataTable.Columns.Add(A_GPVersionTable.EditviewDefine, typeof(byte[]));

			DataColumn[] keys = new DataColumn[1];
			keys[0] = m_DataTable.Columns[A_GPVersionTable.RID];

			m_DataTable.PrimaryKey = keys;
		}

		protected override CAccountGPVersionDefine CreateCtrlItem()
		{
			CAccountGPVersionDefine obj = new CAccountGPVersionDefine(m_SysConfigRole, m_GPManager);
			// The temporary IDs are assigned between NewItem and AddItem, so the item is added
			// with them already set.
			NewItem(obj);
			obj.RID = GetNewID(A_GPVersionTable.RID);
			obj.SN = GetNewID("m_sn");
			AddItem(obj);
			return obj;
		}

		public CAccountGPVersionDefine Create()
		{
			return CreateCtrlItem();
		}

		public bool Add(CAccountGPVersionDefine AObject)
		{
			bool result  = false;
			byte[] data = GetObjectData(AObject);

			// data is passed by ref; on success it holds the ID mapping rows that UpdateID reads.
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
					// Each row carries the temporary local RID in m_OldRID; rows whose old RID is
					// no longer cached are skipped.
					long rid = ExConvert.ToInt64(row["m_OldRID"]);
					CAccountGPVersionDefine version = Find(rid);
					if (version != null) UpdateID(version, row);
				}
			}
		}

		protected override void UpdateID(CAccountGPVersionDefine AObject, DataRow ARow)
		{
			AObject.RID = ExConvert.ToInt64(ARow["m_NewRID"]);
			// The version code comes from the server's m_ID, so a new version has no final code
			// until Add returns.
			AObject.VersionCode = ExConvert.ToInt32(ARow["m_ID"]);
			AcceptChanges(AObject);
		}

		public bool Save(CAccountGPVersionDefine AObject)
		{
			bool result = false;
			byte[] data = GetObjectData(AObject);
			
			result = m_Svc.Update(data);
			if (result) AcceptChanges();
			return result;
		}

		public override bool Delete(CAccountGPVersionDefine AObject)
		{
			// Both codes are captured before the local delete, and the method returns the remote
			// delete's result.
			int optionalCode = AObject.GroupCode;
			int versionCode = AObject.VersionCode;

			bool result = base.Delete(AObject);

			result = m_Svc.Delete(optionalCode, versionCode);
			if (result) AcceptChanges(AObject);
			return result;
		}

		public void QueryByOptionalCode(int AOptionalCode, ref CAccountGPVersionList AList)
		{
			// A null list is created; an existing one is cleared and refilled, so callers can keep
			// one instance.
			if (AList == null)
			{
				AList = new CAccountGPVersionList();
			}
			else
			{
				AList.Clear();
			}

			foreach(CAccountGPVersionDefine element in this)
			{
				if (element.GroupCode == AOptionalCode)
				{
					AList.Add(element);
				}
			}

			// The service is asked only when no cached version has this group code; two cached
			// versions with code 5 mean no remote call.
			if (AList.Count == 0)
			{
				byte[] data = m_Svc.QueryByOptionalCode(AOptionalCode);
				if (CheckMethodParameters(data))
				{
					ExDataTable table = ExDataTable.SetData(data);

					if (table != null)
					{
						CAccountGPVersionDefine version = null;

						foreach (DataRow row in table.Rows)
						{
							long rid = ExConvert.ToInt64(row[A_GPVersionTable.RID]);
							version = Find(rid);

							// A version already cached by RID keeps its object and pending edits;
							// a new one is built from the row, given a fresh SN and marked
							// unchanged.
							if (version == null)
							{
								version = new CAccountGPVersionDefine(m_SysConfigRole, m_GPManager);
								NewItem(version);
								version.RowToObject(row);
								version.SN = GetNewID("m_sn");
								AddItem(version);
								AcceptChanges(version);
							}

							AList.Add(version);
						}
					}
				}
			}
		}

		/// <summary>
		/// Cancels the shared group manager, then this table, then each item, and clears the loaded
		/// flag.
		/// </summary>
		public override void CancelEdit()
		{
			m_GPManager.CancelEdit();
			base.CancelEdit();
			foreach (CAccountGPVersionDefine element in this)
			{
				element.CancelEdit();
			}
			m_IsLoaded = false;
		}

		public void Refresh()
		{
			// Clearing the rows here and in the group manager means the next QueryByOptionalCode
			// finds nothing cached and goes to the service.
			m_IsLoaded = false;
			m_GPManager.Refresh();
			m_DataTable.Clear();
		}
	}
}
