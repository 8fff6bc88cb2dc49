/*
 * Wraps one row of the module-definition table as typed properties. Each getter reads a column of
 * the inherited Row and each setter writes it back, so the object holds no state of its own beyond
 * that row. Int64 and bool values pass through ExConvert, and strings through ToString.
 * CAppModuleManager creates these objects, fills them with RowToObject and tracks their changes.
 */
using System;
using System.Data;
using quaveTia.Common;

namespace TalbeRex
{
    /// <summary>
    /// 模块定义
    /// </summary>
    public class CAppModule:CBaseControllerEx
    {
        /// <summary>
        /// 内部id
        /// </summary>
        public Int64 RID
        {
            // RID maps to the m_rid column, which CAppModuleManager.CreateSchema makes the primary
            // key. After a save, the manager's UpdateID writes the server-assigned value back
            // here.
            get { return ExConvert.ToInt64(Row["m_rid"]); }
            set { Row["m_rid"] = value; }
        }
        /// <summary>
        /// 序号
        /// </summary>
        public  Int64 SN
        {
            get { return ExConvert.ToInt64(Row["m_sn"]); }
            set { Row["m_sn"] = value; }
        }
        public string AppID
        {
            // A DBNull cell comes back as an empty string rather than null, because
            // DBNull.ToString returns String.Empty; the other string properties behave the same
            // way.
            get { return Row["m_app_id"].ToString(); }
            set { Row["m_app_id"] = value; }
        }
        public string ModuleID
        {
            get { return Row["m_module_id"].ToString(); }
            set { Row["m_module_id"] = value; }
        }
        /// <summary>
        /// 子模块名称
        /// </summary>
        public string NameCN
        {
            get { return Row["m_name_cn"].ToString(); }
            set { Row["m_name_cn"] = value; }
        }
        public string NameEN
        {
            get { return Row["m_name_en"].ToString(); }
            set { Row["m_name_en"] = value; }
        }
        public bool Hascheck
        {
            // ExConvert turns the stored cell into a bool. The setter stores the bool directly,
            // which matches the bool column type the manager's schema declares.
            get { return ExConvert.ToBoolean(Row["m_hascheck"]); }
            set { Row["m_hascheck"] = value; }
        }
        public string ServiceID
        {
            get { return Row["m_service_id"].ToString(); }
            set { Row["m_service_id"] = value; }
        }
        public bool IsAuthorize
        {
            get { return ExConvert.ToBoolean(Row["m_isauthorize"]); }
            set { Row["m_isauthorize"] = value; }
        }
        /// <summary>
        /// 摘要
        /// </summary>
        public string Summarize
        {
            get { return Row["m_summarize"].ToString(); }
            set { Row["m_summarize"] = value; }
        }
        #region 构造

        public CAppModule()
        {
        }
        /// <summary>
        /// The role goes to the base class; CAppModuleManager passes its own m_SysConfigRole, so
        /// every module it creates shares that role.
        /// </summary>
        public CAppModule(ISysConfigRole ASysConfigRole)
            :base(ASysConfigRole)
        {
        }
        #endregion

        #region 从入数据对象RowToObject 

        /// <summary>
        /// Copies only the listed columns. m_sn keeps this object's own value, which is why
        /// CAppModuleManager.GetList assigns SN afterwards. ARow must contain every listed
        /// column, or the DataRow indexer throws ArgumentException.
        /// </summary>
        public override void RowToObject(DataRow ARow)
        {
            Row["m_rid"] = ARow["m_rid"];
            Row["m_app_id"] = ARow["m_app_id"];
            Row["m_module_id"] = ARow["m_module_id"];
            Row["m_name_cn"] = ARow["m_name_cn"];
            Row["m_name_en"] = ARow["m_name_en"];
            Row["m_hascheck"] = ARow["m_hascheck"];
            Row["m_service_id"] = ARow["m_service_id"];
            Row["m_isauthorize"] = ARow["m_isauthorize"];
            Row["m_summarize"] = ARow["m_summarize"];
        }   
        #endregion          
    }
}
