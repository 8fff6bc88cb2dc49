/*
 * Wraps one member grade record and the module permissions linked to it by GradeID. The module
 * list stays null until GetModuleList queries the manager, and a null list means unloaded: until
 * then, Count returns 0 and the indexer returns null. ReLoad nulls the list to force a fresh
 * query, and CancelEdit first discards the manager's edits and then reloads. Modules created here
 * are stamped with this GradeID and added to the cached list.
 */
using System.Data;
using quaveTia.Common;

namespace Albelia.Common.Client
{
    /// <summary>
    /// 会员等级
    /// </summary>
    public class CAssociatorGrade : CBaseControllerEx
    {
        /// <summary>
        /// Null means not loaded. GetModuleList replaces a null result from the manager with an
        /// empty list, so a loaded but empty state is never null.
        /// </summary>
        private CGradeModuleList m_ModuleList;
        private CGradeModuleManager m_GradeModuleManager;

        /// <summary>
        /// 模块权限数
        /// </summary>
        public int Count
        {
            get
            {
                // Does not load; reads only what is already cached.
                if (m_ModuleList != null)
                {
                    return m_ModuleList.Count;
                }
                return 0;
            }
        }

        /// <summary>
        /// 模块权限实体对象
        /// </summary>
        public CGradeModule this[int AIndex]
        {
            get
            {
                // The bounds check uses Count, so an unloaded list returns null for every index.
                if ((AIndex >= 0) && (AIndex < Count))
                {
                    return m_ModuleList[AIndex];
                }
                return null;
            }
        }

        /// <summary>
        /// 记录ID
        /// </summary>
        public long RID
        {
            get
            {
                return ExConvert.ToInt64(Row["m_rid"]);
            }
            set
            {
                Row["m_rid"] = value;
            }
        }

        /// <summary>
        /// 序号
        /// </summary>
        public long SN
        {
            get
            {
                return ExConvert.ToInt64(Row["m_sn"]);
            }
            set
            {
                Row["m_sn"] = value;
            }
        }

        /// <summary>
        /// 等级ID
        /// </summary>
        public string GradeID
        {
            get
            {
                return Row["m_grade_id"].ToString();
            }
            set
            {
                Row["m_grade_id"] = value;
            }
        }

        /// <summary>
        /// 等级代码
        /// </summary>
        public int Code
        {
            get
            {
                return ExConvert.ToInt32(Row["m_code"]);
            }
            set
            {
                Row["m_code"] = value;
            }
        }

        /// <summary>
        /// 等级名称
        /// </summary>
        public string Name
        {
            get
            {
                return Row["m_name"].ToString();
            }
            set
            {
                Row["m_name"] = value;
            }
        }

        /// <summary>
        /// 是否通用类. 是：适用于某一会员类型的所有子类，否则指定类型
        /// </summary>
        public bool IsGeneral
        {
            get
            {
                return ExConvert.ToBoolean(Row["m_isgeneral"]);
            }
            set
            {
                Row["m_isgeneral"] = value;
            }
        }

        public CAssociatorGrade()
        {
            
        }

        public CAssociatorGrade(ISysConfigRole ASysConfigRole,CGradeModuleManager AGradeModuleManager)
            : base(ASysConfigRole)
        { 
            m_GradeModuleManager = AGradeModuleManager;
        }

        /// <summary>
        /// 创建模块权限
        /// </summary>
        /// <returns></returns>
        public CGradeModule CreateGradeModule()
        {
            CGradeModule lResult = m_GradeModuleManager.Create();
            lResult.GradeID = GradeID;
            // If nothing is loaded yet, a new list is started here. GetModuleList queries only
            // when the list is null, so call it first if the stored modules should be in the list
            // too.
            if (m_ModuleList == null)
            {
                m_ModuleList = new CGradeModuleList();
            }
            m_ModuleList.Add(lResult);
            return lResult;
        }

        /// <summary>
        /// 删除模块
        /// </summary>
        /// <param name="AGradeModule"></param>
        /// <returns></returns>
        public bool DeleteModule(CGradeModule AGradeModule)
        {
            bool result = false;
            // Returns the manager's result; the module is removed from the cached list only if it
            // is in it.
            result = m_GradeModuleManager.Delete(AGradeModule);            
            if (m_ModuleList != null && m_ModuleList.Contains(AGradeModule))
            {
                m_ModuleList.Remove(AGradeModule);
            }
            return result;
        }

        /// <summary>
        /// 模块权限所在索引
        /// </summary>
        /// <param name="AGradeModule"></param>
        /// <returns></returns>
        public int IndexOf(CGradeModule AGradeModule)
        {
            // Returns -1 when the list has not been loaded or the module is not in it.
            return m_ModuleList != null ? m_ModuleList.IndexOf(AGradeModule) : -1;
        }

        /// <summary>
        /// 模块权限集合
        /// </summary>
        /// <returns></returns>
        public CGradeModuleList ReLoad()
        {
            // Nulling the list is what makes GetModuleList query again.
            m_ModuleList = null;
            return GetModuleList();
        }

        public CGradeModuleList GetModuleList()
        {
            if (m_ModuleList == null)
            {
                m_ModuleList = m_GradeModuleManager.GetList(GradeID);
                if (m_ModuleList == null)
                {
                    m_ModuleList = new CGradeModuleList();
                }
                else
                {
                    // Numbers modules in load order, for example 1, 2, 3 for three rows. Each is
                    // accepted at once, so the numbering counts as loaded state, not a pending
                    // edit.
                    int lSN = 0;
                    foreach (CGradeModule lItem in m_ModuleList)
                    {
                        lItem.SN = ++lSN;
                        m_GradeModuleManager.AcceptChanges(lItem);
                    }
                }
            }
            return m_ModuleList;
        }

        /// <summary>
        ///  取消修改
        /// </summary>
        public void CancelEdit()
        {
            // The manager discards its edits before the reload, so the new list reflects the state
            // after the cancel.
            m_GradeModuleManager.CancelEdit();
            ReLoad();
        }

        /// <summary>
        /// 行到实体对象的转换
        /// </summary>
        /// <param name="ARow"></param>
        public override void RowToObject(DataRow ARow)
        {
            // m_sn is not copied and keeps this row's existing value.
            Row["m_rid"] = ARow["m_rid"];
            Row["m_grade_id"] = ARow["m_grade_id"];
            Row["m_code"] = ARow["m_code"];
            Row["m_name"] = ARow["m_name"];
            Row["m_isgeneral"] = ARow["m_isgeneral"];
        }
    }
}
