/*
 * Manages the cached list of right objects together with the rights belonging to them. Load pulls
 * a data set from CRightObjectClientService once, then fills this table from the right-object
 * table and the child CRightManager from the rights table. Count and most lookups call Load first,
 * so the first read triggers the fetch. New objects get their ids and an active flag locally.
 * BatchSave sends GetChanges to the service, writes server-assigned ids back through UpdateID and
 * accepts all changes. m_ChildTable maps child table names to child managers and is handed to
 * every CRightObjectDefine created here.
 */
using System;
using System.Collections;
using System.Data;
using quaveTia.Common;
using quaveTia.Common.Data;

using Albelia.Common;

namespace TalbeRex
{
    /// <summary>
    /// 权限组管理
    /// </summary>
    public class CRightObjectManger : CBaseManagerTemplateEx<CRightObjectDefine>, IQueryRightObjectSvc
    {
        #region 变量

        /// <summary>
        /// Created in the role constructor and registered as a child manager. Load and the platform
        /// query fill it from the rights table of each fetched data set.
        /// </summary>
        private CRightManager m_RightManager;

        private CRightObjectClientService m_Svc;

        /// <summary>
        /// 获取记录数，未加载时先加载
        /// </summary>
        public override int Count
        {
            get
            {
                // Reading Count may cause a service call. Load fetches at most once, and later
                // reads return the cached count.
                Load();
                return base.Count;
            }
        }

        /// <summary>
        /// Keys are child table names and values are the child managers. The same Hashtable
        /// instance is passed to each right object created here.
        /// </summary>
        private Hashtable m_ChildTable = new Hashtable();
        #endregion

        #region 构造
        public CRightObjectManger()
        {
        }
        /// <summary>
        /// 构造函数
        /// </summary>
        public CRightObjectManger(ISysConfigRole ASysConfigRole, CRoleRightRelationManager ARoleRightObjectManager)
            : base(TRightObjectTable.TableName, ASysConfigRole)
        {
            m_RightManager = new CRightManager(ASysConfigRole);
            m_Svc = new CRightObjectClientService(ASysConfigRole);
           
            AppendChildManager(m_RightManager);
            AppendChildManager(ARoleRightObjectManager);

            // Hashtable.Add throws on a duplicate key, so the two table-name constants must
            // differ.
            m_ChildTable.Add(TRightListTable.TableName, m_RightManager);
            m_ChildTable.Add(TRoleRightsRelationTable.TableName, ARoleRightObjectManager);
        }
        #endregion

        /// <summary>
        /// 创建表结构
        /// 
        /// </summary>
        protected override void CreateSchema()
        {
            // Columns are added without clearing first, so this expects a table with no columns
            // yet; DataColumnCollection.Add throws on a duplicate name.
            if (m_DataTable == null)
            {
                m_DataTable = new ExDataTable();
            }
            m_DataTable.Columns.Add(TRightObjectTable.RID, typeof(Int64));
            m_DataTable.Columns.Add(TRightObjectTable.SN, typeof(Int64));
            m_DataTable.Columns.Add(TRightObjectTable.IsActivate, typeof(bool));
            m_DataTable.Columns.Add(TRightObjectTable.PlatformType, typeof(int));
            m_DataTable.Columns.Add(TRightObjectTable.AppID, typeof(string));
            // RightObjectCode is stored as Int64, the type UpdateID writes and IsExists and
            // Indexof compare against.
            m_DataTable.Columns.Add(TRightObjectTable.RightObjectCode, typeof(Int64));    
            m_DataTable.Columns.Add(TRightObjectTable.Key, typeof(string));
            m_DataTable.Columns.Add(TRightObjectTable.Name, typeof(string));
            m_DataTable.Columns.Add(TRightObjectTable.Remark, typeof(string));
 
            SetPrimaryKey(m_DataTable, new string[1] { TRightObjectTable.RID });

        }
        /// <summary>
        /// 返回服务交换对象
        /// </summary>
        /// <returns></returns>
        private CRightObjectClientService FindService()
        {
            // Recreates the service when the field is null, which is the case after the
            // parameterless constructor.
            if (m_Svc == null)
            {
                m_Svc = new CRightObjectClientService(m_SysConfigRole);
            }
            return m_Svc;
        }
        /// <summary>
        /// 创建控制对象
        /// 
        /// </summary> 
        protected override CRightObjectDefine CreateCtrlItem()
        {
            CRightObjectDefine l_CtrlObj = new CRightObjectDefine(m_SysConfigRole, m_ChildTable);
            //通知创建了一个新对象
            NewItem(l_CtrlObj);
            // RID and SN come from GetNewID and GetSn, keyed by TUserGroup column names.
            // IsActivate starts true for every new object.
            l_CtrlObj.RID = GetNewID(TUserGroup.RID);
            l_CtrlObj.SN = GetSn(TUserGroup.SN);
            l_CtrlObj.IsActivate = true;
            AddItem(l_CtrlObj);
            return l_CtrlObj;
        }
        /// <summary>
        /// 新建一个权限组对象
        /// </summary>
        /// <returns></returns>
        public CRightObjectDefine CreateRightObject()
        {
            return CreateCtrlItem();
        }
        /// <summary>
        /// 批量,提交服务变更
        /// </summary>
        public  bool BatchSave()
        {
            bool l_Result = false;
            CRightObjectClientService l_Svc = FindService();
            if (l_Svc != null)
            {
                // GetChanges packs the pending changes as bytes. Passing them by ref lets the
                // service return its reply in the same variable.
                byte[] l_AData=GetChanges();
                l_Result = l_Svc.BatchSave(ref l_AData);
                if (l_Result)
                {
                    // Ids are copied back only when CheckMethodParameters accepts the reply, but
                    // changes are accepted whenever the service reports success.
                    if (CheckMethodParameters(l_AData))
                    {
                        UpdateID(l_AData);
                    }
                    // After this, committed rows no longer count as changes, so a second BatchSave
                    // sends only later edits.
                    AcceptChanges();
                }
            }
            return l_Result;
        }
        /// <summary>
        /// 更新新ID
        /// </summary>
        /// <param name="AObject"></param>
        /// <param name="ARow"></param>
        protected override void UpdateID(CRightObjectDefine  AObject, DataRow ARow)
        {
            // m_NewRID replaces the locally assigned key, and m_ID becomes the right-object code.
            // AcceptChanges then makes these the original values, so the object no longer appears
            // modified.
            AObject.RID = ExConvert.ToInt64(ARow["m_NewRID"]);
            AObject.RightObjectCode = ExConvert.ToInt64(ARow["m_ID"]);
            //更新原始值
            AcceptChanges(AObject);
        
        }
		/// <summary>
        /// 从服务器加载数据
        /// </summary>
        public void Load()
        {
            // m_IsLoaded is set even when the service is missing or returns no tables, so Load
            // fetches at most once until something clears the flag.
            if (!m_IsLoaded)
            {
                CRightObjectClientService l_Svc = FindService();
                if (l_Svc != null)
                {
                    ExDataSet l_Data = l_Svc.Load();
                    if (l_Data != null && l_Data.Tables.Count > 0)
                    {

                        DataTable l_RightObj = l_Data.Tables[TRightObjectTable.TableName];
                        DataTable l_Right = l_Data.Tables[TRightListTable.TableName];
                        // Passing null as the list fills the table without collecting objects; the
                        // platform query passes a list instead.
                        FillData(l_RightObj, null);
                        //填充权限
                        m_RightManager.FillData(l_Right, null);
                    }
                }
                m_IsLoaded = true;
            }

        }
        /// <summary>
        /// 根据平台标识返回权限组信息，如果产品ID空就返回全部
        /// </summary>
        /// <param name="APlatformTypeID"></param>
        /// <param name="AppID"></param>
        /// <param name="AList"></param>
        public void QueryRightObjectByPlatform(int APlatformTypeID, string AppID, ref CRightObjectList AList)
        {
            // A null list is replaced by a new one and handed back through ref, while an existing
            // list is emptied.
            if (AList == null)
            {
                AList = new CRightObjectList();
            }
            else
            {
                AList.Clear();
            }
            string l_RowFilter = string.Empty;
            // For example, platform 2 with an empty AppID selects rows with platform 2 and no app
            // id, and AppID "x" selects platform 2 with app id 'x'. The column names come from
            // TRemoteServiceDefine and must match those this table was created with.
            if (string.IsNullOrEmpty(AppID))
            {
                l_RowFilter = string.Format("({0} = {1}) and ({2} is null or  {3} = '')",
                    TRemoteServiceDefine.PlatformType, APlatformTypeID.ToString(),TRemoteServiceDefine.AppID,TRemoteServiceDefine.AppID);
            }
            else
            {
                // Single quotes in AppID are doubled, so the value stays one string literal inside
                // the filter expression.
                l_RowFilter = string.Format("({0} = {1}) and ({2} = '{3}')",
                    TRemoteServiceDefine.PlatformType, APlatformTypeID.ToString(), TRemoteServiceDefine.AppID, AppID.Replace("'", "''"));
            }            
            // CurrentRows leaves out deleted rows but includes added and modified ones.
            DataRow[] l_ARows = m_DataTable.Select(l_RowFilter, "", DataViewRowState.CurrentRows);
            // Cached rows take priority. The service is asked only when no cached row matches, and
            // this path never calls Load.
            if (l_ARows.Length > 0)
            {
                CRightObjectDefine l_CtrlObj;
                foreach (DataRow l_ARow in l_ARows)
                {
                    l_CtrlObj = GetObject(l_ARow);
                    AList.Add(l_CtrlObj);
                }
            }
            else
            {
                CRightObjectClientService l_Svc = FindService();
                if (l_Svc != null)
                {
                    ExDataSet l_Data = l_Svc.QueryRightObject(APlatformTypeID, AppID);
                    if (l_Data != null && l_Data.Tables.Count > 0)
                    {

                        DataTable l_RightObj = l_Data.Tables[TRightObjectTable.TableName];
                        DataTable l_Right = l_Data.Tables[TRightListTable.TableName];
                        // Passing AList makes FillData both store the fetched rows and add their
                        // objects to the caller's list. The rights table then goes to
                        // m_RightManager.
                        FillData(l_RightObj, AList);
                        //填充权限
                        m_RightManager.FillData(l_Right, null);
                    }
                }
            }
        }
        /// <summary>
        /// 根据产品ID返回权限组信息
        /// </summary>
        /// <param name="AppID"></param>
        /// <param name="AList"></param>
        public void QueryRightObjectByApp(string AppID, ref CRightObjectList AList)
        {
            if (AList == null)
            {
                AList = new CRightObjectList();
            }
            else
            {
                AList.Clear();
            }
            
            // Load makes sure the whole set is cached, so unlike the platform query there is no
            // service fallback here.
            Load();
            
            // Rows match the given app id or have no app id at all, so app-independent right
            // objects are always included. A null AppID is treated as empty, which makes both
            // halves of the filter select rows without an app id.
            string l_RowFilter = string.Format("({0} = '{1}') or ({2} is null or {3} = '')", 
                TRemoteServiceDefine.AppID, (AppID ?? string.Empty).Replace("'", "''"), TRemoteServiceDefine.AppID, TRemoteServiceDefine.AppID);
            DataRow[] l_ARows = m_DataTable.Select(l_RowFilter, "", DataViewRowState.CurrentRows);
            if (l_ARows.Length > 0)
            {
                CRightObjectDefine l_CtrlObj;
                foreach (DataRow l_ARow in l_ARows)
                {
                    l_CtrlObj = GetObject(l_ARow);
                    AList.Add(l_CtrlObj);
                }
            }

        }
        /// <summary>
        /// 根据权限标识判断是否已存在
        /// </summary>
        /// <param name="ARightObjectCode"></param>
        public bool IsExists(Int64 ARightObjectCode)
        {
            // This method does not call Load itself. It scans the objects the manager enumerates
            // and stops at the first matching code.
            bool l_Result = false;
            foreach (CRightObjectDefine l_Item in this)
            {
                if (l_Item.RightObjectCode == ARightObjectCode)
                {
                    l_Result = true;
                    break;
                }
            }
            return l_Result;
        }
        /// <summary>
        /// 获取权限序号
        /// </summary>
        /// <param name="ARightObjectCode"></param>
        public int Indexof(Int64 ARightObjectCode)
        {
            // Returns 0 both when no item matches and when the matching item's Index is 0.
            int l_Result = 0;
            foreach (CRightObjectDefine l_Item in this)
            {
                if (l_Item.RightObjectCode == ARightObjectCode)
                {
                    l_Result = l_Item.Index;
                    break;
                }
            }
            return l_Result;
        }

        /// <summary>
        /// 根据权限标识码查找权限组
        /// </summary>
        /// <param name="ARightObjectCode">权限标识</param>
        /// <returns>权限组</returns>
        public CRightObjectDefine FindRightObject(Int64 ARightObjectCode)
        {
            CRightObjectDefine l_Result = null;
            Load();
            // The code is embedded in the filter as a quoted literal; for example, code 15 gives
            // "(column = '15')". The first current row that matches wins, and null is returned
            // when none does.
            string l_Condition = string.Format("({0} = '{1}')", TRightObjectTable.RightObjectCode,ARightObjectCode);
            DataRow[] l_DRow = m_DataTable.Select(l_Condition, "", DataViewRowState.CurrentRows);
            if (l_DRow.Length > 0)
            {
                l_Result = GetObject(l_DRow[0]);
            }
            return l_Result;
        }

        /// <summary>
        /// 根据权限标识码查找权限组
        /// </summary>
        /// <param name="ARightObjectCode">权限标识</param>
        /// <returns>权限组</returns>
        public CRightObjectDefine QueryRightObject(Int64 ARightObjectCode)
        {
            // Delegates to FindRightObject, so it also triggers Load on first use.
            return FindRightObject(ARightObjectCode);
        }
    }
}
