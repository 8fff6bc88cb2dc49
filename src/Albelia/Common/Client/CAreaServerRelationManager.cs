/*
 * Keeps area-to-server relation rows in a local table and turns them into
 * CAreaServerRelationDefine objects. It fetches from the remote relation service only when an area
 * has no local rows. Each relation object is given the area and server it links, resolved through
 * the services set by SetAreaService and SetServerService, so both must be set before QueryByArea
 * loads from the server. A CServerStructManager is registered as child manager and handed, through
 * m_ChildManager, to every relation object built here.
 */
using System;
using System.Collections;
using System.Data;

using quaveTia.Common;
using quaveTia.Common.Data;

namespace Albelia.Common.Client
{
	public class CAreaServerRelationManager : CBaseManagerTemplateEx<CAreaServerRelationDefine>
	{
		#region 数据成员

		private CAreaServerRelationClientService m_Svc;
		private CServerStructManager m_ServerStructManager;
		private IQueryAeraSvc m_AreaQuerySvc;
		private IQueryServerDefine m_ServerDefineQuerySvc;
		private bool m_IsInit;
		/// <summary>
		/// Child managers keyed by table name. The table is passed to every relation object so it
		/// can reach its own child managers.
		/// </summary>
		private Hashtable m_ChildManager = new Hashtable();
		#endregion

		#region 构造
        public CAreaServerRelationManager()
        {
        }

		public CAreaServerRelationManager(ISysConfigRole ASysConfigRole, CServerStructManager AServerStructManager) 
			: base( TAreaAndServerRelation.TableName , ASysConfigRole)
		{
			m_ServerStructManager = AServerStructManager;
			Initialize();
		}

		private void Initialize()
		{
			// m_IsInit keeps the struct manager from being appended and added twice. A second
			// Hashtable.Add with the same key would throw.
			if (m_IsInit == false)
			{
				// During construction m_ServerDefineQuerySvc is still unset. The struct manager
				// receives its real service later, when SetServerService forwards it.
				m_ServerStructManager.SetServerService(m_ServerDefineQuerySvc);
				AppendChildManager(m_ServerStructManager);

				// 保存所有子管理器的引用, 用于为对象设置子对象管理器表引用.
				m_ChildManager.Add(TServerStructDefine.TableName , m_ServerStructManager);
				m_IsInit = true;
			}
		}

		
		public void SetAreaService(IQueryAeraSvc AAreaQuerySvc)
		{
			m_AreaQuerySvc = AAreaQuerySvc;
		}

		public void SetServerService(IQueryServerDefine AServerDefineQuerySvc)
		{
			m_ServerDefineQuerySvc = AServerDefineQuerySvc;
			if (m_ServerStructManager != null)
			{
				m_ServerStructManager.SetServerService(AServerDefineQuerySvc);
			}
		}
		#endregion

		#region 实现

		private CAreaServerRelationClientService FindSvc()
		{
			if (m_Svc == null)
			{
				m_Svc = new CAreaServerRelationClientService(m_SysConfigRole);
			}

			return m_Svc;
		}


		protected override void CreateSchema()
		{
			m_DataTable.Clear();
			m_DataTable.Columns.Clear();

			m_DataTable.TableName = TAreaAndServerRelation.TableName;

			m_DataTable.Columns.Add(TAreaAndServerRelation.RID	, typeof (Int64 ));
			m_DataTable.Columns.Add(TAreaAndServerRelation.SN	, typeof (Int64 ));
			m_DataTable.Columns.Add(TAreaAndServerRelation.AreaID , typeof(int ));
			m_DataTable.Columns.Add(TAreaAndServerRelation.ServeID, typeof(int ));

			SetPrimaryKey(m_DataTable, TAreaAndServerRelation.RID);

		}


		protected override CAreaServerRelationDefine CreateCtrlItem()
		{
			Initialize();
			CAreaServerRelationDefine AreaServer =  new CAreaServerRelationDefine(m_SysConfigRole, m_ChildManager);
			NewItem(AreaServer);
			AreaServer.RID  = GetNewID( TAreaAndServerRelation.RID );
			AreaServer.SN = GetSn( TAreaAndServerRelation.SN );
			AddItem(AreaServer);

			return AreaServer;
		}

		public CAreaServerRelationDefine Create()
		{
			return CreateCtrlItem();
		}

		public bool BatchSave()
		{
			Initialize();
			bool Result = false;
			CAreaServerRelationClientService ASvc = FindSvc();
			if (ASvc != null)
			{
				byte[] ChangedPackage = GetChanges();
			}

			return Result;
		}

		protected override void UpdateID(CAreaServerRelationDefine AObject , DataRow ARow)
		{
			AObject.RID = ExConvert.ToInt64(ARow["m_NewRID"]);
			AcceptChanges(AObject);
		}








        public void QueryByArea(CAreaDefine Area, ref CAreaServerRelationList AList)
        {
			Initialize();
			if (AList != null)
			{
				AList.Clear();
			}

			// The area ID is written as a quoted literal; for area 5 the filter compares the
			// AreaID column with '5'.
			string ExpFilter = string.Format("{0} = '{1}'"
				, TAreaAndServerRelation.AreaID , Area.AreaID);
			DataRow[] Rows = m_DataTable.Select(ExpFilter);

			// With no local rows, the relations are fetched from the server and merged by
			// FillData. The method then calls itself so the list is built from the local rows. An
			// empty or null server answer ends with an empty list.
			if (Rows.Length == 0)
			{
				CAreaServerRelationClientService ASvc = FindSvc();
				if (ASvc != null)
				{
					// 访问服务器
					ExDataTable Table = m_Svc.QueryByArea(Area.AreaID);
					if (Table != null && Table.Rows.Count > 0)
					{
						FillData(Table , AList);

						QueryByArea(Area, ref AList);
					}
				}

			}
			else
			{
				CAreaServerRelationDefine AObj = null;
				foreach (DataRow Row in Rows)
				{
					AObj = GetObject(Row);
					AList.Add(AObj);
				}
			}
		}

		protected override CAreaServerRelationDefine FillObject(DataRow ARow)
		{
			CAreaServerRelationDefine Result = null;

			Int64 RID = ExConvert.ToInt64(ARow[TCityDefine.RID]);

			Result = Find(RID);

			// A known RID returns the existing object unchanged. Only new rows are built, linked
			// to their area and server, and marked unchanged by AcceptChanges, so loading does not
			// count as an edit.
			if (Result == null)
			{
				Result = new CAreaServerRelationDefine(m_SysConfigRole, m_ChildManager);
				NewItem(Result);
				Result.RowToObject(ARow);
				Result.SN = m_DataTable.GetSn(TAreaAndServerRelation.SN);

				AddItem(Result);

				CAreaDefine ADefine = m_AreaQuerySvc.QueryAreaDefine(Result.AreaID);
				Result.SetAreaDefine(ADefine);

				CServerDefine AServerDefine = m_ServerDefineQuerySvc.QueryServerDefine(Result.ServeID);
				Result.SetServerDefine(AServerDefine);

				AcceptChanges(Result);
			}

			return Result;
		}
		#endregion
	}
}
