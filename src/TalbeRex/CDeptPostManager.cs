/*
 * Keeps department posts in a local ExDataTable and serves them through IQueryDeptPostSvc. Lookups
 * read the local table first and query a CDepartmentPostCS service only when nothing matches. The
 * full constructor registers the employee relation and role relation managers as children and
 * hands both to every new CDeptPostDefine. BatchSave sends pending changes to the service as
 * bytes, applies the returned ids, then accepts the changes.
 */
using System;
using System.Data;

using quaveTia.Common;
using quaveTia.Common.Data;

using Albelia.Common;

namespace TalbeRex
{
    /// <summary>
    /// 部门职位管理器
    /// </summary>
    public class CDeptPostManager : CBaseManagerTemplateEx<CDeptPostDefine>,IQueryDeptPostSvc
    {
        private CDepartmentPostCS m_Svc = null;

        #region 构造方法
        /// <summary>
        /// Leaves both relation managers null, so items created later receive null references.
        /// </summary>
        public CDeptPostManager()
            : base()
        {
        }

        public CDeptPostManager(ISysConfigRole ASysConfigRole,CDeptEmployeeRelationManager ADeptPostService, 
            CRolePostRelationManager APostRoleRelationService):base(TDepartmentPostDefine.TableName,ASysConfigRole)
        {
            // Both managers are kept for new items and registered as children through
            // AppendChildManager.
            m_DeptPostSvc = ADeptPostService;
            m_PostRoleRelationService = APostRoleRelationService;

            this.AppendChildManager(m_DeptPostSvc);
            this.AppendChildManager(m_PostRoleRelationService);
        }
        #endregion 构造方法

        protected override CDeptPostDefine CreateCtrlItem()
        {
            CDeptPostDefine Result = new CDeptPostDefine(this.m_SysConfigRole,m_DeptPostSvc,m_PostRoleRelationService);
            NewItem(Result);

            // Uses the shared CBaseOrganDefine column names for RID and SN, matching CreateSchema
            // below.
            Result.RID = GetNewID(CBaseOrganDefine.RID);
            Result.SN = GetSn(CBaseOrganDefine.SN);
            AddItem(Result);

            return Result;
        }

        public CDeptPostDefine CreateDeptPost()
        {
            return CreateCtrlItem();
        }

        private CDepartmentPostCS FindService()
        {

            // Created once and reused, so BatchSave and Load always get a non-null service.
            if (m_Svc == null)
            {
                m_Svc = new CDepartmentPostCS(m_SysConfigRole);
            }

            return m_Svc;
        }

        private static string EscapeFilterValue(string AValue)
        {
            // Doubles single quotes for the Select literals; a null value is formatted as an empty
            // literal.
            return AValue == null ? null : AValue.Replace("'", "''");
        }

        #region 属性,字段,访问器
        CDeptEmployeeRelationManager m_DeptPostSvc;
        CRolePostRelationManager m_PostRoleRelationService;
        #endregion 属性，字段，访问器

        /// <summary>
        /// 创建数据表结构
        /// </summary>
        protected override void CreateSchema()
        {
            if (m_DataTable == null)
            {
                m_DataTable = new ExDataTable();
            }

            // Six columns with RID as primary key; the table may already exist when this runs.
            m_DataTable.Columns.Add(CBaseOrganDefine.RID);
            m_DataTable.Columns.Add(CBaseOrganDefine.SN);
            m_DataTable.Columns.Add(CBaseOrganDefine.OrganCode);
            m_DataTable.Columns.Add(TDepartmentPostDefine.DepartmentCode);
            m_DataTable.Columns.Add(TDepartmentPostDefine.PostCode);
            m_DataTable.Columns.Add(CBaseOrganDefine.Remark);
            SetPrimaryKey(m_DataTable, CBaseOrganDefine.RID);
        }

        public bool BatchSave()
        {
            bool Result = false;
            CDepartmentPostCS _Svc = FindService();
            {
                // GetChanges packs pending edits into bytes. The service may rewrite the array
                // through ref, and the returned bytes pass CheckMethodParameters before new ids
                // are applied from them.
                byte[] _bytes = GetChanges();
                Result = _Svc.BatchSave(ref _bytes);
                if (Result)
                {
                    if (CheckMethodParameters(_bytes))
                    {
                        this.UpdateID(_bytes);
                    }
                    // Changes are accepted on any successful save, whether or not ids were
                    // applied. On failure they stay pending.
                    AcceptChanges();
                }
            }
            return Result;
        }

        /// <summary>
        /// 更新客户端ID
        /// </summary>
        /// <param name="AObject"></param>
        protected override void UpdateID(CDeptPostDefine AObject, DataRow ARow)
        {
            // The server-assigned id comes back in m_NewRID; the item takes it as its RID and its
            // changes are then accepted.
            AObject.RID = ExConvert.ToInt64(ARow["m_NewRID"]);
            AcceptChanges(AObject);
        }

        public CDeptPostList Load(CDepartmentDefine ADept)
        {
            CDeptPostList Result = null;
            // A null department yields null rather than an empty list.
            if (ADept != null)
            {
                Result = Load(ADept.OrganCode, ADept.DepartmentCode);
            }
            return Result;
        }

        /// <summary>
        /// 查询单位下的部门职位
        /// </summary>
        /// <param name="AOrganCode">单位代码</param>
        /// <param name="ADeptCode">部门代码</param>
        /// <returns></returns>
        public CDeptPostList Load(string AOrganCode, string ADeptCode)
        {
            CDeptPostList Result = new CDeptPostList();

            string _filter = string.Format("({0} = '{1}') and ({2} = '{3}')",
                            CBaseOrganDefine.OrganCode, EscapeFilterValue(AOrganCode),
                            TDepartmentPostDefine.DepartmentCode, EscapeFilterValue(ADeptCode));

            DataRow[] _row = m_DataTable.Select(_filter, "", DataViewRowState.CurrentRows);
            // Local rows win: the service is queried only when none match. Rows that GetObject
            // maps to null are skipped.
            if (_row.Length>0)
            {
                CDeptPostDefine _dept = null;
                foreach (DataRow _dataRow in _row)
                {
                    _dept = GetObject(_dataRow);
                    if (_dept != null)
                    {
                        Result.Add(_dept);
                    }
                }
            }
            else
            {
                CDepartmentPostCS svc = FindService();
                if (svc != null)
                {
                    ExDataTable _ExDataTable = svc.QueryPostByDept(AOrganCode, ADeptCode);
                    // When the service returns null or no rows, the empty list made at the start
                    // is returned, so this overload gives an empty list, not null.
                    if (_ExDataTable != null && _ExDataTable.Rows.Count > 0)
                    {
                        Result = new CDeptPostList();
                        FillData(_ExDataTable, Result);
                    }
                }
            }
            return Result;
        }

        /// <summary>
        /// 查询部门职位
        /// </summary>
        /// <param name="AOrganCode">单位标识</param>
        /// <param name="ADeptCode">部门标识</param>
        /// <param name="APostCode">职位标识</param>
        /// <returns></returns>
        public CDeptPostDefine FindDeptPost(string AOrganCode, string ADeptCode, string APostCode)
        {
            CDeptPostDefine Result = null;
            // Goes through Load, so a department with no local rows triggers a service query
            // before the post code is matched.
            CDeptPostList _list = Load(AOrganCode, ADeptCode);
            if (_list != null && _list.Count> 0)
            {
                Result = _list.FindObject(APostCode);
            }
            return Result;
        }
    }
}
