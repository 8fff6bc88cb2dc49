using System.Data;
using quaveTia.Common;

namespace Albelia.Common.Client
{
    /// <summary>
    /// 会员等级的授权模块
    /// </summary>
    public class CGradeModule : CBaseControllerEx
    {
        public long RID
        {
            get { return ExConvert.ToInt64(Row[AssociatorGradeModuleFieldDefine.RId]); }
            set { Row[AssociatorGradeModuleFieldDefine.RId] = value; }
        }

        public long SN
        {
            get { return ExConvert.ToInt64(Row[AssociatorGradeModuleFieldDefine.SN]); }
            set { Row[AssociatorGradeModuleFieldDefine.SN] = value; }
        }

        public string GradeID
        {
            // An unset cell reads as an empty string, since DBNull.ToString returns empty.
            get { return Row[AssociatorGradeModuleFieldDefine.GradeID].ToString(); }
            set { Row[AssociatorGradeModuleFieldDefine.GradeID] = value; }
        }

        public string AppID
        {
            get { return Row[AssociatorGradeModuleFieldDefine.AppID].ToString(); }
            set { Row[AssociatorGradeModuleFieldDefine.AppID] = value; }
        }

        public string ModuleID
        {
            get { return Row[AssociatorGradeModuleFieldDefine.ModuleID].ToString(); }
            set { Row[AssociatorGradeModuleFieldDefine.ModuleID] = value; }
        }

        /// <summary>
        /// 模块中文名
        /// </summary>
        public string ModuleName
        {
            // This is filled from the app module's NameCN in CGradeModuleManager.GetList, not from
            // the service row.
            get { return Row[AssociatorGradeModuleFieldDefine.ModuleNameCn].ToString(); }
            set { Row[AssociatorGradeModuleFieldDefine.ModuleNameCn] = value; }
        }

        /// <summary>
        /// 模块描述
        /// </summary>
        public string Summarize
        {
            // The column name must match the m_summarize column that
            // CGradeModuleManager.CreateSchema adds.
            get { return Row["m_summarize"].ToString(); }
            set { Row["m_summarize"] = value; }
        }

        public CGradeModule()
        { }

        public CGradeModule(ISysConfigRole ASysConfigRole)
            : base(ASysConfigRole)
        { }

        public override void RowToObject(DataRow ARow)
        {
            // Only the RID and the grade, app and module IDs are copied. SN, module name and
            // summary stay unset, and GetList fills them from GetNewID and the app module.
            Row[AssociatorGradeModuleFieldDefine.RId] = ARow[AssociatorGradeModuleFieldDefine.RId];
            Row[AssociatorGradeModuleFieldDefine.GradeID] = ARow[AssociatorGradeModuleFieldDefine.GradeID];
            Row[AssociatorGradeModuleFieldDefine.AppID] = ARow[AssociatorGradeModuleFieldDefine.AppID];
            Row[AssociatorGradeModuleFieldDefine.ModuleID] = ARow[AssociatorGradeModuleFieldDefine.ModuleID];
        }
    }
}
