/*
 * Manages application product definitions as rows of a local T_Base_AppDefine table, filled lazily
 * from CAppManagerService on the first Load, Count or QueryAppProduct call. New products get
 * locally generated IDs, and BatchSave sends the pending changes, adopts the server's RID and
 * AppID, then tells the module manager. Every CAppDefine built here shares the one
 * CAppModuleManager held by this manager, and Refresh and CancelEdit pass through to it. The
 * organ-product relation constructor also joins that manager to the tree and makes this object its
 * product lookup.
 */
using System;
using System.Data;
using System.Collections.Generic;

using quaveTia.Common;
using quaveTia.Common.Data;

using Albelia.Common.Client;

namespace Albelia.Common.Client
{
    /// <summary>
    /// Office应用定义管理器
    /// </summary>
    public class CAppDefineManager : CBaseManagerTemplateEx<CAppDefine>, TalbeRex.IQueryAppProductSvc
    {
        /// <summary>
        /// Shared module manager: it is passed into each CAppDefine created at creation and load,
        /// registered as a child manager, and called after a successful save, on refresh and on
        /// cancel.
        /// </summary>
        private CAppModuleManager m_AppModuleManager = null;
        #region 服务接口
        //获取数据的服务接口抽象层
        private CAppManagerService m_Svc = null;
        #endregion
        public override System.Int32 Count
        {
            get
            {
                // The first access fetches from the service; once loaded, Load only rebuilds a
                // list from the items already held.
                Load();
                return base.Count;
            }
        }
        /// <summary>
        /// 提供了作为应用定义管理器依赖的属性和方法定义
        /// </summary>
        ///<param name="ASysConfigRole">配置角色</param>
        public CAppDefineManager(ISysConfigRole ASysConfigRole, CAppModuleManager AppModuleManager)
            : base("T_Base_AppDefine", ASysConfigRole)
        {
            m_Svc = new CAppManagerService(ASysConfigRole);

            this.m_AppModuleManager = AppModuleManager;
            this.AppendChildManager(m_AppModuleManager);
        }

        /// <summary>
        /// 004: the organisation manager's products; the organ-product relation manager joins this
        /// manager's tree and asks it for its products
        /// </summary>
        public CAppDefineManager(ISysConfigRole ASysConfigRole, TalbeRex.COrganAppProductRelationManager AOragnAppProductSvc)
            : this(ASysConfigRole, new CAppModuleManager(ASysConfigRole))
        {
            this.AppendChildManager(AOragnAppProductSvc);
            AOragnAppProductSvc.SetAppProductQuerySvc(this);
        }
        protected override void CreateSchema()
        {
            m_DataTable.Clear();
            m_DataTable.Columns.Clear();
            m_DataTable.TableName = "T_Base_AppDefine";
            m_DataTable.Columns.Add("m_rid", typeof(System.Int64));
            m_DataTable.Columns.Add("m_sn", typeof(System.Int64));
            m_DataTable.Columns.Add("m_app_id", typeof(System.String));
            m_DataTable.Columns.Add("m_name_cn", typeof(System.String));
            m_DataTable.Columns.Add("m_name_en", typeof(System.String));
            m_DataTable.Columns.Add("m_hasmodule", typeof(System.Boolean));
            m_DataTable.Columns.Add("m_summarize", typeof(System.String));
            m_DataTable.Columns.Add("m_group_policy", typeof(System.Byte[]));
            m_DataTable.Columns.Add("m_certificate_policy", typeof(System.Byte[]));
            m_DataTable.Columns.Add("m_attach", typeof(System.Byte[]));
            // With m_rid as primary key, the DataTable rejects two rows with the same RID.
            m_DataTable.PrimaryKey = new DataColumn[] { m_DataTable.Columns["m_rid"], };
        }

        protected override CAppDefine CreateCtrlItem()
        {
            CAppDefine AppDefine = new CAppDefine(m_SysConfigRole, m_AppModuleManager);
            NewItem(AppDefine);
            AppDefine.RID = GetNewID("m_rid");
            AppDefine.SN = GetNewID("m_sn");
            // Until the save replaces it with the server's m_ID, the AppID is the RID's text: new
            // modules carry it, and the server maps it to the new product's AppID.
            AppDefine.AppID = AppDefine.RID.ToString();
            this.AddItem(AppDefine);
            return AppDefine;
        }

        public CAppDefine Create()
        {
            return CreateCtrlItem();
        }
        /// <summary>
        /// 批量保存方法
        /// </summary>
        public bool BatchSave()
        {
            bool Result = true;
            // Save takes the change bytes by ref so the service can hand back a reply;
            // UpdateID(AData) then reads that reply.
            byte[] AData = GetChanges();
            Result = m_Svc.Save(ref AData);
            // On failure nothing is accepted and the module manager is not called, so the changes
            // remain pending for a later BatchSave.
            if (Result)
            {
                // the saved products take the server's AppID (UpdateID)
                UpdateID(AData);
                AcceptChanges();
                m_AppModuleManager.SaveSuccessCallBack();
            }
            return Result;
        }

        protected override void UpdateID(CAppDefine AObject, DataRow ARow)
        {
            if (AObject != null)
            {
                // m_NewRID and m_ID come from the server reply; accepting the object afterwards
                // keeps the new IDs from counting as edits.
                AObject.RID = ExConvert.ToInt64(ARow["m_NewRID"]);
                AObject.AppID = ARow["m_ID"].ToString();
                AcceptChanges(AObject);
            }
        }

        public CAppDefineList Load()
        {
            CAppDefineList List = new CAppDefineList();
            // Refresh resets this flag; until then the service is not contacted again.
            if (m_IsLoaded)
            {
                foreach (CAppDefine AppDefine in this)
                {
                    List.Add(AppDefine);
                }
            }
            else
            {
                ExDataTable Table = m_Svc.Load();
                if (Table != null && Table.Rows.Count > 0)
                {
                    CAppDefine AppDefine = null;
                    foreach (DataRowView Row in Table.DefaultView)
                    {
                        AppDefine = new CAppDefine(this.m_SysConfigRole, m_AppModuleManager);
                        NewItem(AppDefine);
                        AppDefine.RowToObject(Row.Row);
                        // The local SN replaces whatever RowToObject wrote, so SNs number rows in
                        // load order.
                        AppDefine.SN = m_DataTable.GetNewID("m_sn");
                        this.AddItem(AppDefine);
                        AcceptChanges(AppDefine);
                        List.Add(AppDefine);
                    }
                    AcceptChanges();
                }
                // This is set even when the service returns null or no rows, so an empty or failed
                // load is not retried until Refresh.
                m_IsLoaded = true;
            }
            return List;
        }
        public void Refresh()
        {
            m_IsLoaded = false;
            // Clearing the rows and the flag makes the next Load, Count or QueryAppProduct refetch
            // from the service.
            m_DataTable.Clear();
            m_AppModuleManager.Refresh();
            foreach (CAppDefine AppDefine in this)
            {
                AppDefine.Refresh();
            }
        }

        public CAppDefine QueryAppProduct(string AAppID)
        {
            this.Load();
            return QueryAppDefineByID(AAppID);
        }

        public CAppDefine QueryAppDefineByID(System.String AAppID)
        {
            CAppDefine AppDefine = null;
            // Quotes are doubled for the filter syntax, so the ID a'b becomes the filter m_app_id
            // = 'a''b'.
            string S = String.Format("{0} = '{1}'", "m_app_id", AAppID == null ? null : AAppID.Replace("'", "''"));
            DataRow[] Rows = m_DataTable.Select(S);
            // Only the first matching row is used, and null is returned when none matches; unlike
            // QueryAppProduct, this does not Load first.
            if (Rows.Length > 0)
            {
                AppDefine = GetObject(Rows[0]);
            }
            return AppDefine;
        }
        public override void CancelEdit()
        {
            // Items cancel first, then the manager's own table, then the module manager.
            foreach (CAppDefine AppDefine in this)
            {
                AppDefine.CancelEdit();
            }
            base.CancelEdit();
            m_AppModuleManager.CancelEdit();
        }
    }
}
