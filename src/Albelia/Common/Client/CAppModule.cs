/*
 * Represents one application module as a typed view over the DataRow held by the base controller.
 * Each property reads and writes one named column: RID, SN, Hascheck and IsAuthorize go through
 * ExConvert, and the string properties use ToString on the stored value. RowToObject fills this
 * row from another row that has the same column names.
 */
using System.Data;

namespace Albelia.Common.Client
{
    /// <summary>
    /// Office应用模块
    /// </summary>
    public class CAppModule : quaveTia.Common.CBaseControllerEx
    {
        /// <summary>
        /// 内部ID
        /// </summary>
        public long RID
        {
            // Reads go through ExConvert, and writes store the raw long, so the row must have an
            // m_rid column.
            get { return quaveTia.Common.ExConvert.ToInt64(Row["m_rid"]); }
            set { Row["m_rid"] = value; }
        }
        /// <summary>
        /// 序列号
        /// </summary>
        public long SN
        {
            get { return quaveTia.Common.ExConvert.ToInt64(Row["m_sn"]); }
            set { Row["m_sn"] = value; }
        }
        /// <summary>
        /// 公司应用标识符
        /// </summary>
        public string AppID
        {
            // A DBNull value prints as an empty string, so an unset AppID reads as "" rather than
            // null.
            get { return Row["m_app_id"].ToString(); }
            set { Row["m_app_id"] = value; }
        }
        /// <summary>
        /// 功能模块标识符
        /// </summary>
        public string ModuleID
        {
            get { return Row["m_module_id"].ToString(); }
            set { Row["m_module_id"] = value; }
        }
        /// <summary>
        /// 功能模块中文名称
        /// </summary>
        public string NameCN
        {
            get { return Row["m_name_cn"].ToString(); }
            set { Row["m_name_cn"] = value; }
        }
        /// <summary>
        /// 功能模块英文名称
        /// </summary>
        public string NameEN
        {
            get { return Row["m_name_en"].ToString(); }
            set { Row["m_name_en"] = value; }
        }
        /// <summary>
        /// 是否提供验证服务
        /// </summary>
        public bool Hascheck
        {
            // ExConvert turns the stored value into a bool; setting the property stores the bool
            // directly.
            get { return quaveTia.Common.ExConvert.ToBoolean(Row["m_hascheck"]); }
            set { Row["m_hascheck"] = value; }
        }
        /// <summary>
        /// 功能模块服务ID
        /// </summary>
        public string ServiceID
        {
            get { return Row["m_service_id"].ToString(); }
            set { Row["m_service_id"] = value; }
        }
        /// <summary>
        /// 是否授权
        /// </summary>
        public bool IsAuthorize
        {
            get { return quaveTia.Common.ExConvert.ToBoolean(Row["m_isauthorize"]); }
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
        /// <summary>
        /// 本文件提供了Office应用模块的相关方法
        /// </summary>
        public CAppModule()
            : base()
        { }
        /// <summary>
        /// This constructor passes the configuration role to the base controller; the parameterless
        /// one uses the base defaults.
        /// </summary>
        public CAppModule(quaveTia.Common.ISysConfigRole ASysConfigRole)
            : base(ASysConfigRole)
        { }

        #region 公共方法

        /// <summary>
        /// Copies nine columns from ARow by name, so ARow must contain all of them. m_sn is not
        /// copied and keeps this object's current value.
        /// </summary>
        public override void RowToObject(DataRow ARow)
        {
            // The source row's m_rid is kept as is, so a module loaded this way carries the
            // server's internal ID.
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
