/*
 * Caches application module definitions in a local table tied to T_Base_ModuleDefine and fills it
 * from CAppModuleManagerService on demand. CreateSchema fixes the columns with m_rid as the key.
 * New items get RID and SN from GetNewID, while loaded ones keep their stored RID but get a fresh
 * SN. GetModuleByID builds on GetList, and Refresh empties the cache so the next lookup reloads.
 */
using System.Data;
using quaveTia.Common;
using quaveTia.Common.Data;
using Albelia.Common;

namespace Albelia.Common.Client
{
	/// <summary>
	/// Module管理器
	/// </summary>
	public class CAppModuleManager : CBaseManagerTemplateEx<CAppModule>
	{
		private CAppModuleManagerService m_Svc; 
			
		public CAppModuleManager()
		{
		}

		/// <summary>
		/// Module管理器
		/// </summary>
		public CAppModuleManager(ISysConfigRole ASysConfigRole)
			: base("T_Base_ModuleDefine", ASysConfigRole)
		{			
			this.m_Svc = new CAppModuleManagerService(ASysConfigRole); 
		}

		protected override void CreateSchema()
		{
			this.m_DataTable.Clear();
			this.m_DataTable.Columns.Clear();

			this.m_DataTable.Columns.Add("m_rid", typeof(long));
			this.m_DataTable.Columns.Add("m_sn", typeof(long));
			this.m_DataTable.Columns.Add("m_app_id", typeof(string));
			this.m_DataTable.Columns.Add("m_module_id", typeof(string));
			this.m_DataTable.Columns.Add("m_name_en", typeof(string));
			this.m_DataTable.Columns.Add("m_name_cn", typeof(string));
			this.m_DataTable.Columns.Add("m_summarize", typeof(string));
			this.m_DataTable.Columns.Add("m_hascheck", typeof(bool));
			this.m_DataTable.Columns.Add("m_service_id", typeof(string));
            this.m_DataTable.Columns.Add("m_isauthorize", typeof(bool));		

			DataColumn[] pks = new DataColumn[1];
			pks[0] = this.m_DataTable.Columns["m_rid"];

			this.m_DataTable.PrimaryKey = pks;
		}


		protected override CAppModule CreateCtrlItem()
		{
			CAppModule obj = new CAppModule(this.m_SysConfigRole);
			NewItem(obj);
			obj.RID = GetNewID("m_rid");
			obj.SN = GetNewID("m_sn");
			AddItem(obj);

			return obj;
		}

		public CAppModule Create()
		{
			return CreateCtrlItem();
		}

		public bool DeleteModule(CAppModule AModule)
		{
			return Delete(AModule);
		}

		public void GetList(string AAppDefineID,ref CAppModuleList AList)
		{
			AList.Clear();
			foreach (CAppModule item in this)
			{
				if(CCommonOperation.StringEquals(item.AppID,AAppDefineID))
				{
					AList.Add(item);
				}
			}
			// The service is asked only when the cache holds no module for this app, so if even
			// one is cached the rest are not fetched. For example, a call for an app with nothing
			// cached loads all its rows and adds each one to both the cache and AList.
			if(AList.Count==0)
			{
				ExDataTable dt = m_Svc.GetList(AAppDefineID);
				if(dt!=null && dt.Rows.Count>0)
				{
					CAppModule obj = null;
					foreach(DataRow row in dt.Rows)
					{
                        obj = new CAppModule(this.m_SysConfigRole);
						NewItem(obj);
						obj.RowToObject(row);
                        // The stored SN is replaced by a local one. AcceptChanges then marks the
                        // loaded row unchanged so a later save does not treat it as new.
                        obj.SN = this.GetNewID("m_sn");
						AddItem(obj);
						AList.Add(obj);
						this.AcceptChanges(obj);
					}
				}
				this.m_IsLoaded = true;
			}
		}

		public void Refresh()
		{
			this.m_IsLoaded = false;
			this.m_DataTable.Clear();
		}


		public CAppModule GetModuleByID(string AAppID, string AModuleID)
		{
			CAppModule obj = null;
			CAppModuleList list = new CAppModuleList();
			this.GetList(AAppID, ref list);
			foreach (CAppModule item in list)
			{
				if (CCommonOperation.StringEquals(item.AppID, AAppID) && CCommonOperation.StringEquals(item.ModuleID, AModuleID))
				{
					obj = item;
					break;
				}
			}
            return obj;
		}

		protected override void UpdateID(CAppModule AObject, DataRow ARow)
		{
			if (AObject != null)
			{
				// After a save, the returned row carries the assigned key in m_NewRID along with
				// m_ParentID and m_ID, which become RID, AppID and ModuleID.
				AObject.RID = ExConvert.ToInt64(ARow["m_NewRID"]);
				AObject.AppID = ARow["m_ParentID"].ToString();
				AObject.ModuleID = ARow["m_ID"].ToString();
				this.AcceptChanges(AObject);
			}
		}
		internal void SaveSuccessCallBack()
		{
			this.AcceptChanges();
		}
	}
}
