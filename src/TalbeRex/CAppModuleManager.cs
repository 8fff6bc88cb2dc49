/*
 * Keeps an in-memory cache of module definitions for the "T_Base_ModuleDefine" table and hands
 * them out as CAppModule objects. GetList first searches the cached items for an application id.
 * Only when none match does it ask CAppModuleManagerService for rows, wrapping each fetched row in
 * a new CAppModule that is added to the cache and marked unchanged. New modules get RID and SN
 * from GetNewID. After a save, UpdateID copies server-assigned keys back, and Refresh empties the
 * cache so the next GetList reloads from the service.
 */
using System;

using System.Data;
using quaveTia.Common;
using quaveTia.Common.Data;


namespace TalbeRex
{
    /// <summary>
    /// 模块管理
    /// </summary>
    public class CAppModuleManager:CBaseManagerTemplateEx<CAppModule>    
    {
        private CAppModuleManagerService m_Svc;
        #region 构造

        public CAppModuleManager()
        {
        }
        /// <summary>
        /// 构造函数
        /// </summary>
        public CAppModuleManager(ISysConfigRole ASysConfigRole)
            : base("T_Base_ModuleDefine", ASysConfigRole)
        {
            m_Svc = new CAppModuleManagerService(ASysConfigRole);
        }
        #endregion

        /// <summary>
        /// 创建结构
        /// 
        /// </summary>
        protected override void CreateSchema()
        {
            // Rows are cleared before columns, so the schema can be rebuilt on a table that
            // already holds data.
            m_DataTable.Clear();
            m_DataTable.Columns.Clear();
            //表的一个ID列，且是主键
            m_DataTable.Columns.Add("m_rid", typeof(Int64));
            //序号
            m_DataTable.Columns.Add("m_sn", typeof(Int64));
            //模块编码，非中文编码
            m_DataTable.Columns.Add("m_app_id", typeof(string));
            m_DataTable.Columns.Add("m_module_id", typeof(string));
            //模块名称
            m_DataTable.Columns.Add("m_name_en", typeof(string));
            m_DataTable.Columns.Add("m_name_cn", typeof(string));
            m_DataTable.Columns.Add("m_summarize", typeof(string));
            m_DataTable.Columns.Add("m_hascheck", typeof(bool));
            //服务ID
            m_DataTable.Columns.Add("m_service_id", typeof(string));
            m_DataTable.Columns.Add("m_isauthorize", typeof(bool));

            // m_rid is the sole primary key, so two modules with the same RID cannot both be in
            // the table.
            DataColumn[] l_PrimaryKeyCols = new DataColumn[1];
            l_PrimaryKeyCols[0] = m_DataTable.Columns["m_rid"];
            m_DataTable.PrimaryKey = l_PrimaryKeyCols;   
        }
        /// <summary>
        /// 创建控制对象
        /// 
        /// </summary> 
        protected override CAppModule CreateCtrlItem()
        {
            CAppModule l_CtrlObj = new CAppModule(m_SysConfigRole);
            //通知创建了一个新对象
            NewItem(l_CtrlObj);
           
            // RID and SN come from separate GetNewID calls on their own columns, so the two
            // counters advance independently.
            l_CtrlObj.RID = GetNewID("m_rid");
            l_CtrlObj.SN = GetNewID("m_sn");
           
            AddItem(l_CtrlObj);
            return l_CtrlObj;
        }
        /// <summary>
        /// 新建一个模块
        /// </summary>
        /// <returns></returns>
        public CAppModule Create()
        {
            return CreateCtrlItem();
        }
        /// <summary>
        /// 删除一个模块
        /// </summary>
        /// <param name="AModule"></param>
        /// <returns></returns>
        public bool DeleteModule(CAppModule AModule)
        {
            return Delete(AModule);
        }
        public void GetList(string AAppDefineID, ref CAppModuleList AList)
        {
            // The caller's list is emptied first, so afterwards it holds only modules whose AppID
            // equals AAppDefineID.
            AList.Clear();
            foreach (CAppModule l_Obj in this)
            {
                if (CCommonOperation.StringEquals(l_Obj.AppID, AAppDefineID))
                {
                    AList.Add(l_Obj);
                }
            }
            // The service is asked only when the cache has no module for this id. If the cache
            // already holds some modules of the app, no fresh rows are merged in.
            if (AList.Count == 0)
            {
                ExDataTable l_Table = m_Svc.GetList(AAppDefineID);
                if (l_Table != null && l_Table.Rows.Count > 0)
                {
                    CAppModule l_AObj = null;
                    foreach (DataRow l_DRow in l_Table.Rows)
                    {
                        l_AObj = new CAppModule(m_SysConfigRole);
                        NewItem(l_AObj);
                        l_AObj.RowToObject(l_DRow);

                        // RowToObject leaves m_sn untouched, so SN is drawn here from the local
                        // counter rather than taken from the server row.
                        l_AObj.SN = GetNewID("m_sn");
                        AddItem(l_AObj);
                        AList.Add(l_AObj);
                        // Marks each loaded row as unchanged so the next save does not send it back
                        // as an insert; pending edits of other rows stay.
                        AcceptChanges(l_AObj);
                    }
                }
                // The flag is set after any service call, even one that returned null or no rows.
                // GetList itself rechecks the cache on every call instead of reading this flag.
                m_IsLoaded = true;
            }

        }
        /// <summary>
        /// 刷新
        /// </summary>
        public void Refresh()
        {
            // Clearing the rows empties the cache, so the next GetList finds no match and goes
            // back to the service.
            m_IsLoaded = false;
            m_DataTable.Clear();           
        }
        public CAppModule GetModuleByID(string AAppID, string AModuleID)
        {
            CAppModule l_Result = null;
            CAppModuleList l_List = new CAppModuleList();

            // GetList already filters by AAppID, so the loop below effectively matches on
            // ModuleID. The first match wins, and null is returned when there is none.
            GetList(AAppID, ref l_List);
            foreach (CAppModule l_Obj in l_List)
            {
                if (CCommonOperation.StringEquals(l_Obj.AppID, AAppID) && CCommonOperation.StringEquals(l_Obj.ModuleID,AModuleID))
                {
                    l_Result = l_Obj;
                    break;
                }
            }
            return l_Result;
        }
        protected override void UpdateID(CAppModule AObject,DataRow ARow)
        {
            if (AObject != null)
            {
                // ARow carries the server's reply: m_NewRID holds the new key, m_ParentID the
                // application id and m_ID the module id.
                AObject.RID = ExConvert.ToInt64(ARow["m_NewRID"]);
                AObject.AppID = ARow["m_ParentID"].ToString();
                AObject.ModuleID = ARow["m_ID"].ToString();
                //更新原始值
                AcceptChanges(AObject);
            }
        }
        /// <summary>
        /// Accepts every pending change in the table, so nothing saved so far is reported as a
        /// change afterwards.
        /// </summary>
        internal void SaveSuccessCallBack()
        {
            AcceptChanges();
        }
    }
}
