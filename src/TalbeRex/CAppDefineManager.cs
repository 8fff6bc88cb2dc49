/*
 * Keeps application definitions as CAppDefine objects backed by rows of an in-memory
 * "T_Base_AppDefine" table, loads them from CAppManagerService and saves all pending changes in
 * one batch. The constructor registers an app module manager and an organ/app-product relation
 * manager as child managers. It also hands itself to the relation manager as the lookup used to
 * resolve app IDs. Load reads from the server only until m_IsLoaded is set; after that it reuses
 * the items already held, until Refresh clears the flag and the table. BatchSave writes
 * server-assigned IDs back through UpdateID before accepting changes.
 */
namespace TalbeRex
{
    using System;
    using System.Data;
    using quaveTia.Common;
    using quaveTia.Common.Data;
    using System.Windows.Forms;
    using Albelia.Common;

    public class CAppDefineManager : CBaseManagerTemplateEx<CAppDefine>, IQueryAppProductSvc
    {

        /// <summary>
        /// Shared by every CAppDefine this manager creates, and kept in step with it: it is
        /// refreshed, cancelled and told of successful saves whenever this manager is.
        /// </summary>
        private CAppModuleManager m_AppModuleManager;
        private COrganAppProductRelationManager m_OrganAppProductSvc;
        private CAppManagerService m_Svc;

        public CAppDefineManager(ISysConfigRole ASysConfigRole, COrganAppProductRelationManager AOragnAppProductSvc)
            : base("T_Base_AppDefine", ASysConfigRole)
        {
            this.m_OrganAppProductSvc = AOragnAppProductSvc;
            this.m_Svc = new CAppManagerService(ASysConfigRole);
            this.m_AppModuleManager = new CAppModuleManager(ASysConfigRole);
            base.AppendChildManager(this.m_AppModuleManager);
            base.AppendChildManager(AOragnAppProductSvc);
            // Lets the relation manager look up CAppDefine objects by app ID through
            // QueryAppProduct on this manager.
            this.m_OrganAppProductSvc.SetAppProductQuerySvc(this);
        }

        protected override void CreateSchema()
        {
            // Rows and columns are both cleared so that a repeated call rebuilds the schema rather
            // than colliding with columns added by an earlier call.
            this.m_DataTable.Clear();
            this.m_DataTable.Columns.Clear();
            this.m_DataTable.TableName = "T_Base_AppDefine";
            this.m_DataTable.Columns.Add("m_rid", typeof(Int64));
            this.m_DataTable.Columns.Add("m_sn", typeof(Int64));
            this.m_DataTable.Columns.Add("m_app_id", typeof(String));
            this.m_DataTable.Columns.Add("m_name_cn", typeof(String));
            this.m_DataTable.Columns.Add("m_name_en", typeof(String));
            this.m_DataTable.Columns.Add("m_hasmodule", typeof(Boolean));
            this.m_DataTable.Columns.Add("m_summarize", typeof(String));
            this.m_DataTable.Columns.Add("m_group_policy", typeof(Byte[]));
            this.m_DataTable.Columns.Add("m_certificate_policy", typeof(Byte[]));
            this.m_DataTable.Columns.Add("m_attach", typeof(Byte[]));
            // m_rid is the only key column; its value can later be replaced by the server-assigned
            // m_NewRID in UpdateID.
            DataColumn[] primaryKeys = new DataColumn[1];
            primaryKeys[0] = this.m_DataTable.Columns["m_rid"];
            this.m_DataTable.PrimaryKey = primaryKeys;
        }
        protected override CAppDefine CreateCtrlItem()
        {
            CAppDefine result = new CAppDefine(this.m_SysConfigRole, this.m_AppModuleManager, this.m_OrganAppProductSvc);
            // The object is registered with NewItem before its RID and SN are drawn from the m_rid
            // and m_sn columns, and it is added to the manager only after both IDs are set.
            base.NewItem(result);
            result.RID = base.GetNewID("m_rid");
            result.SN = base.GetNewID("m_sn");

            base.AddItem(result);
            return result;
        }

        public CAppDefine Create()
        {
            return this.CreateCtrlItem();
        }

        public bool BatchSave()
        {
            bool result_value = true;
            // The pending changes are serialized to bytes and passed by ref, so the array that
            // UpdateID reads afterwards is whatever the service returns.
            byte[] data = this.GetChanges();
            result_value = m_Svc.Save(ref data);
            // Only a successful save applies the new IDs, accepts changes and notifies the module
            // manager; after a failure the pending changes stay in place and can be sent again.
            if (result_value)
            {
                this.UpdateID(data);
                this.AcceptChanges();
                m_AppModuleManager.SaveSuccessCallBack();
            }
            return result_value;

        }


        protected override void UpdateID(CAppDefine AObject, DataRow ARow)
        {
            // A null object means no local item matched the returned row, so that row is skipped.
            if( AObject != null )
            {       
                // The reply row carries the server's new key in m_NewRID and the app ID in m_ID;
                // both replace the local values before this object's changes are accepted.
                AObject.RID = ExConvert.ToInt64(ARow["m_NewRID"]);                                
                AObject.AppID = ARow["m_ID"].ToString();
                this.AcceptChanges( AObject );
            }
        }



        public CAppDefineList Load()
        {
            CAppDefineList result = new CAppDefineList();
            // Once loaded, the list is rebuilt from the items already held, with no server call.
            if( this.m_IsLoaded ){
                foreach( CAppDefine def in this )
                {
                    result.Add( def );
                }
            }
            else {
                ExDataTable ex = this.m_Svc.Load();
                if (ex != null && ex.Rows.Count > 0)
                {
                    this.FillData(ex, result);
                }
                // The flag is set even when the server returns null or no rows, so later calls
                // return an empty list until Refresh is called.
                this.m_IsLoaded = true;
            }
            return result;
        }

		public void Refresh()
		{
			// Resetting the flag and clearing the rows makes the next Load fetch from the server
			// again.
			this.m_IsLoaded = false;
			m_DataTable.Clear();
            this.m_AppModuleManager.Refresh();
            foreach (CAppDefine def in this)
            {
                def.Refresh();
            }
		}

        #region IQueryAppProductSvc Members

        public CAppDefine QueryAppProduct(string AAppID)
        {
            CAppDefine result = null;
            // Loading first makes sure the table holds rows before it is searched.
            this.Load();
            // The ID is quoted into a DataTable filter, e.g. "A01" gives "m_app_id = 'A01'".
            String expr = string.Format("{0} = '{1}'", "m_app_id", AAppID);
            // CurrentRows leaves out deleted rows; if several rows match, only the first is used.
            DataRow[] rows = this.m_DataTable.Select(expr, "", DataViewRowState.CurrentRows);
            if( rows.Length > 0 )
            {
                result = this.GetObject(rows[0]);
            }
            return result;
        }

        #endregion

        public override void CancelEdit()
        {
            // Each item is cancelled first, then the manager's own state, then the module manager.
            foreach (CAppDefine def in this)
            {
                def.CancelEdit();
            }
            base.CancelEdit();
            this.m_AppModuleManager.CancelEdit();
        }

    }
}
