using System.Data;
using quaveTia.Common;
using quaveTia.Common.Data;

namespace Albelia.Common.Client
{
    /// <summary>
    /// 会员等级授权模块管理器
    /// </summary>
    public class CGradeModuleManager : CBaseManagerTemplateEx<CGradeModule>
    {
        private CGradeModuleManagerService m_Svc;
        /// <summary>
        /// Source of module names and summaries for rows loaded in GetList.
        /// </summary>
        private CAppModuleManager m_AppModuleManager;

        public CGradeModuleManager()
        {
        }

        public CGradeModuleManager(ISysConfigRole ASysConfigRole, CAppModuleManager AAppModuleManager)
            : base(AssociatorGradeModuleFieldDefine.TableName, ASysConfigRole)
        {
            m_AppModuleManager = AAppModuleManager;
            m_Svc = new CGradeModuleManagerService(ASysConfigRole);
        }

        protected override void CreateSchema()
        {
            // Rows are cleared before the columns are rebuilt, so no old row survives under the
            // new schema.
            m_DataTable.Clear();
            m_DataTable.Columns.Clear();
            m_DataTable.Columns.Add(AssociatorGradeModuleFieldDefine.RId, typeof(long));
            m_DataTable.Columns.Add(AssociatorGradeModuleFieldDefine.SN, typeof(long));
            m_DataTable.Columns.Add(AssociatorGradeModuleFieldDefine.GradeID, typeof(string));
            m_DataTable.Columns.Add(AssociatorGradeModuleFieldDefine.AppID, typeof(string));
            m_DataTable.Columns.Add(AssociatorGradeModuleFieldDefine.ModuleID, typeof(string));
            m_DataTable.Columns.Add(AssociatorGradeModuleFieldDefine.ModuleNameCn, typeof(string));
            m_DataTable.Columns.Add("m_summarize", typeof(string));
            m_DataTable.PrimaryKey = new DataColumn[] { m_DataTable.Columns[AssociatorGradeModuleFieldDefine.RId] };
        }

        protected override CGradeModule CreateCtrlItem()
        {
            CGradeModule obj = new CGradeModule(m_SysConfigRole);
            NewItem(obj);
            obj.RID = GetNewID(AssociatorGradeModuleFieldDefine.RId);
            obj.SN = GetNewID(AssociatorGradeModuleFieldDefine.SN);
            AddItem(obj);
            return obj;
        }

        public CGradeModule Create()
        {
            return CreateCtrlItem();
        }

        /// <summary>
        /// 等级的授权模块：先找缓存，缓存中没有时查询服务；模块名称和描述取自应用模块
        /// </summary>
        public CGradeModuleList GetList(string AGradeID)
        {
            CGradeModuleList list = new CGradeModuleList();
            foreach (CGradeModule item in this)
            {
                if (CCommonOperation.StringEquals(item.GradeID, AGradeID))
                {
                    list.Add(item);
                }
            }
            // The service is asked only when no cached module has this grade, so a grade with no
            // modules queries it on every call.
            if (list.Count == 0)
            {
                ExDataTable table = m_Svc.Select(AGradeID);
                // A null table leaves the list empty.
                if (table != null)
                {
                    foreach (DataRow row in table.Rows)
                    {
                        CGradeModule obj = new CGradeModule(m_SysConfigRole);
                        NewItem(obj);
                        obj.RowToObject(row);
                        // SN is local only, since RowToObject does not copy it.
                        obj.SN = GetNewID(AssociatorGradeModuleFieldDefine.SN);
                        CAppModule module = m_AppModuleManager.GetModuleByID(obj.AppID, obj.ModuleID);
                        // With no matching app module, the name and summary stay empty.
                        if (module != null)
                        {
                            obj.ModuleName = module.NameCN;
                            obj.Summarize = module.Summarize;
                        }
                        AddItem(obj);
                        // Accepted so loaded rows do not count as pending changes.
                        AcceptChanges(obj);
                        list.Add(obj);
                    }
                }
            }
            return list;
        }

        protected override void UpdateID(CGradeModule AObject, DataRow ARow)
        {
            // The reply row carries the server RID and the parent grade ID.
            AObject.RID = ExConvert.ToInt64(ARow["m_NewRID"]);
            AObject.GradeID = ARow["m_ParentID"].ToString();
            AcceptChanges(AObject);
        }
    }
}
