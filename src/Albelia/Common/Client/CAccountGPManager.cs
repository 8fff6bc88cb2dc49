/*
 * Manages group-policy define items in a cached table keyed by RID and keeps them in step with a
 * CAccountGPCs service. Add, Save and Delete each send one item to the service and call
 * AcceptChanges when it succeeds; Add then rewrites local RIDs from the rows the service returns.
 * QueryByVersion serves a version's items from the cache, or loads them from the service and
 * caches the ones it did not hold.
 */
using System.Data;
using quaveTia.Common;
using quaveTia.Common.Data;

namespace Albelia.Common.Client
{
	/// <summary>
	/// 组策略定义管理器：一个纲要版本下的组策略项
	/// </summary>
	public class CAccountGPManager : CBaseManagerTemplateEx<CAccountGPDefine>
	{
		/// <summary>
		/// Created only by the ISysConfigRole constructor; it stays null after the parameterless
		/// one.
		/// </summary>
		private CAccountGPCs m_Svc;

		public CAccountGPManager() : base()
		{
		}

		public CAccountGPManager(ISysConfigRole ASysConfigRole) : base(A_GPDefineTable.TableName, ASysConfigRole)
		{
			m_Svc = new CAccountGPCs(ASysConfigRole);
		}

		protected override void CreateSchema()
		{
			m_DataTable.Columns.Clear();
			m_DataTable.Columns.Add(A_GPDefineTable.RID, typeof(long));
			m_DataTable.Columns.Add(A_GPDefineTable.SN, typeof(long));
			m_DataTable.Columns.Add(A_GPDefineTable.VersionCode, typeof(int));
			m_DataTable.Columns.Add(A_GPDefineTable.Code, typeof(int));
			m_DataTable.Columns.Add(A_GPDefineTable.Name, typeof(string));
			m_DataTable.Columns.Add(A_GPDefineTable.Value, typeof(byte[]));
			m_DataTable.Columns.Add(A_GPDefineTable.ProcessorName, typeof(string));
			m_DataTable.Columns.Add(A_GPDefineTable.ProgramSummarize, typeof(string));
			// Items are keyed by RID, and UpdateID and QueryByVersion look them up by RID through
			// Find.
			m_DataTable.PrimaryKey = new DataColumn[] { m_DataTable.Columns[A_GPDefineTable.RID] };
		}

		protected override CAccountGPDefine CreateCtrlItem()
		{
			CAccountGPDefine obj = new CAccountGPDefine();
			NewItem(obj);
			obj.RID = GetNewID(A_GPDefineTable.RID);
			obj.SN = GetNewID(A_GPDefineTable.SN);
			AddItem(obj);
			return obj;
		}

		public CAccountGPDefine Create()
		{
			// The new item already carries fresh RID and SN values and is already in the
			// collection.
			return CreateCtrlItem();
		}

		public bool Add(CAccountGPDefine AObject)
		{
			byte[] data = GetObjectData(AObject);
			// data is passed by reference, so the service's reply replaces it, and that reply
			// holds the ID rows that UpdateID reads.
			bool result = m_Svc.Add(ref data);
			// 返回的行把m_OldRID对应到m_NewRID
			if (result && CheckMethodParameters(data)) UpdateID(data);
			return result;
		}

		public override void UpdateID(byte[] AData)
		{
			if (CheckMethodParameters(AData))
			{
				// Each row is matched to a local item by m_OldRID, and rows that match no item are
				// skipped. For example, a row with m_OldRID 5 and m_NewRID 120 renumbers local
				// item 5 to 120.
				foreach (DataRow row in ExDataTable.SetData(AData).Rows)
				{
					CAccountGPDefine define = Find(ExConvert.ToInt64(row["m_OldRID"]));
					if (define != null) UpdateID(define, row);
				}
			}
		}

		protected override void UpdateID(CAccountGPDefine AObject, DataRow ARow)
		{
			AObject.RID = ExConvert.ToInt64(ARow["m_NewRID"]);
			// AcceptChanges runs after the RID change, so the renumbered item is not left pending.
			AcceptChanges(AObject);
		}

		public bool Save(CAccountGPDefine AObject)
		{
			bool result = m_Svc.Update(GetObjectData(AObject));
			// On failure the item keeps its pending changes, because AcceptChanges runs only when
			// the service returns true.
			if (result) AcceptChanges(AObject);
			return result;
		}

		public override bool Delete(CAccountGPDefine AObject)
		{
			// The RID is captured before base.Delete runs. The local removal happens before the
			// service call and is not reversed if the service returns false.
			long rid = AObject.RID;
			base.Delete(AObject);
			bool result = m_Svc.Delete(rid);
			if (result) AcceptChanges(AObject);
			return result;
		}

		/// <summary>
		/// 版本下的组策略项：先找缓存，缓存中没有时查询服务
		/// </summary>
		public void QueryByVersion(int AVersionCode, ref CAccountGPList AList)
		{
			// A null list is created and an existing one is emptied, so the result holds only this
			// version's items.
			if (AList == null)
			{
				AList = new CAccountGPList();
			}
			else
			{
				AList.Clear();
			}
			foreach (CAccountGPDefine element in this)
			{
				if (element.VersionCode == AVersionCode)
				{
					AList.Add(element);
				}
			}
			// The service is asked only when the cache holds no item for the version; if even one
			// is cached, the service is never reached.
			if (AList.Count == 0)
			{
				byte[] data = m_Svc.QueryByVersion(AVersionCode);
				if (CheckMethodParameters(data))
				{
					foreach (DataRow row in ExDataTable.SetData(data).Rows)
					{
						// A row whose RID is already cached reuses that item, so no duplicate
						// enters the collection.
						CAccountGPDefine define = Find(ExConvert.ToInt64(row[A_GPDefineTable.RID]));
						if (define == null)
						{
							define = new CAccountGPDefine();
							NewItem(define);
							define.RowToObject(row);
							// New items take their RID from the row but get a fresh local SN, and
							// AcceptChanges runs on them at once.
							define.SN = GetNewID(A_GPDefineTable.SN);
							AddItem(define);
							AcceptChanges(define);
						}
						AList.Add(define);
					}
				}
			}
		}
	}
}
