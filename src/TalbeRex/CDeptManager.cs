/*
 * Keeps each organization's department definitions in a local DataTable, fetches them from a
 * CDepartmentCS service, and sends local edits back in one batch. Load handles reads, and
 * GetRootList, GetChildList and FindDepartment all filter what it returns. New departments come
 * from CreateCtrlItem, which links each object to the post, role-relation and employee-relation
 * managers that the constructor wires together. BatchSave sends pending changes, and UpdateID then
 * replaces temporary codes and IDs with the ones the server assigned.
 */
using System;
using System.Data;
using Albelia.Common;


using quaveTia.Common;
using quaveTia.Common.Data;
using quaveTia.Client.Common;
using quaveTia.Common.Interfaces;


namespace TalbeRex
{
    public class CDeptManager : CBaseManagerTemplateEx<CDepartmentDefine>, IQueryDeptSvc
    {
        #region member

        /// <summary>
        /// Created on first use by FindService from the base's m_SysConfigRole.
        /// </summary>
        private CDepartmentCS m_Svc;
        private CRoleDeptRelationManager m_DeptRoleRelationService;
        private CDeptPostManager m_DeptPostManager;
        private CDeptEmployeeRelationManager m_DeptEmployeeRelationSvc;


        #endregion

        #region construction
        /// <summary>
        /// 构造函数
        /// </summary>
        public CDeptManager() { }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="ASysConfigRole">角色对象</param>
        /// <param name="ADeptService">职工管理对象</param>
        /// <param name="ADeptRoleRelationService">部门角色关系管理对象</param>
        /// <param name="APostRoleRelationService">岗位角色关系管理对象</param>
        public CDeptManager(ISysConfigRole ASysConfigRole, CDeptEmployeeRelationManager ADeptService, CRoleDeptRelationManager ADeptRoleRelationService, CRolePostRelationManager APostRoleRelationService)
            : base(TDepartmentDefine.TableName, ASysConfigRole)
        {

            //岗位
            m_DeptPostManager = new CDeptPostManager(ASysConfigRole, ADeptService, APostRoleRelationService);

            //部门职工关系对象
            m_DeptEmployeeRelationSvc = ADeptService;
            // Lets the employee-relation manager query posts through the post manager built just
            // above, so that manager must be created before this call.
            m_DeptEmployeeRelationSvc.SetDeptPostQuerySvc(m_DeptPostManager);

            //部门角色关系对象           
            m_DeptRoleRelationService = ADeptRoleRelationService;
            // Both managers become children of this one, and the role-relation manager also gets
            // this class as its department query service.
            AppendChildManager(m_DeptRoleRelationService);
            AppendChildManager(m_DeptPostManager);
            m_DeptRoleRelationService.SetDeptQuerySvc(this);
        }
        #endregion

        #region

        private CDepartmentCS FindService()
        {
            if (m_Svc == null)
            {
                m_Svc = new CDepartmentCS(m_SysConfigRole);
            }
            return m_Svc;
        }
        /// <summary>
        /// 定义表结构
        /// </summary>
        protected override void CreateSchema()
        {
            // CreateTable must run before the columns are added; making RID the primary key means
            // no two rows can share an RID.
            CreateTable();
            m_DataTable.Columns.Add(CBaseOrganDefine.RID, typeof(System.Int64));
            m_DataTable.Columns.Add(CBaseOrganDefine.SN, typeof(System.Int64));
            m_DataTable.Columns.Add(CBaseOrganDefine.OrganCode, typeof(System.String));
            m_DataTable.Columns.Add(TDepartmentDefine.DepartmentCode, typeof(System.String));
            m_DataTable.Columns.Add(TDepartmentDefine.Name, typeof(System.String));
            m_DataTable.Columns.Add(TDepartmentDefine.ParentCode, typeof(System.String));
            m_DataTable.Columns.Add(CBaseOrganDefine.Remark, typeof(System.String));
            SetPrimaryKey(m_DataTable, CBaseOrganDefine.RID);


        }


        /// <summary>
        /// 创建部门对象实例
        /// </summary>
        /// <param name="AParentDeptCode">上级部门代码</param>
        /// <returns>对象实例</returns>
        protected CDepartmentDefine CreateCtrlItem(string AParentDeptCode)
        {
            // The object gets the three collaborating managers set in the constructor; with the
            // parameterless constructor they are all null.
            CDepartmentDefine vObject = new CDepartmentDefine(m_SysConfigRole, this, m_DeptPostManager, m_DeptRoleRelationService, m_DeptEmployeeRelationSvc);
            NewItem(vObject);
            vObject.RID = GetNewID(CBaseOrganDefine.RID);
            vObject.SN = GetSn(CBaseOrganDefine.SN);
            // Until the server assigns one, the department code is the new RID as text, e.g. RID
            // 17 gives code "17"; UpdateID later replaces it with the server's m_ID.
            vObject.DepartmentCode = vObject.RID.ToString();
            vObject.ParentCode = AParentDeptCode;
            AddItem(vObject);
            return vObject;
        }


        /// <summary>
        /// 创建部门实例
        /// </summary>
        /// <returns></returns>
        public CDepartmentDefine CreateDepartment(string AParentDeptCode)
        {
            return CreateCtrlItem(AParentDeptCode);
        }


        /// <summary>
        /// 批量保存
        /// </summary>
        /// <returns></returns>
        public bool BatchSave()
        {
            bool result = false;
            CDepartmentCS vSvc = FindService();
            if (vSvc != null)
            {
                // GetChanges packs the pending local rows; the service may replace vData by ref
                // with its reply, which UpdateID then reads for the new IDs.
                byte[] vData = GetChanges();
                result = vSvc.BatchSave(ref vData);
                if (result)
                {

                    if (CheckMethodParameters(vData))
                    {
                        UpdateID(vData);
                    }

                    // Runs after any successful save, even when the reply carries no ID rows; on
                    // failure nothing is accepted, so the same changes go out on the next call.
                    AcceptChanges();
                }

            }
            return result;
        }

        /// <summary>
        /// 更新与服务器上数据同步的编号
        /// </summary>
        /// <param name="ARow"></param>
        protected override void UpdateID(CDepartmentDefine AObject, DataRow ARow)
        {
            // In the server reply, m_ID becomes the permanent department code and m_NewRID the
            // permanent RID, replacing the temporary values set in CreateCtrlItem.
            AObject.DepartmentCode = ARow["m_ID"].ToString();
            AObject.RID = ExConvert.ToInt64(ARow["m_NewRID"]);

            AcceptChanges(AObject);
        }

        /// <summary>
        /// 获取组织机构下所有部门定义
        /// </summary>
        /// <returns>所有部门定义列表</returns>
        public CDepartmentList Load(string AOrganCode)
        {
            CDepartmentList result = new CDepartmentList();

            string vFilterString = string.Format("{0} = '{1}'", CBaseOrganDefine.OrganCode, AOrganCode);
            DataRow[] vRows = m_DataTable.Select(vFilterString, "", DataViewRowState.CurrentRows);
            CDepartmentDefine vObject;
            // Any current local row for the organization counts as a cache hit and skips the
            // service, including one added by CreateDepartment; the server is queried only when no
            // such row exists.
            if (vRows.Length > 0)
            {
                foreach (DataRow vRow in vRows)
                {
                    vObject = GetObject(vRow);
                    if (vObject != null)
                    {
                        result.Add(vObject);
                    }
                }
            }
            else
            {
                CDepartmentCS vSvc = FindService();
                if (vSvc != null)
                {
                    ExDataTable vData = vSvc.Select(AOrganCode);

                    if (vData != null)
                    {
                        if (vData.Rows.Count > 0)
                        {
                            // FillData turns the server rows into objects in result; a null or
                            // empty reply leaves result empty.
                            FillData(vData, result);
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// 获取组织机构下所有顶级部门定义
        /// </summary>
        /// <returns>顶级部门定义列表</returns>
        public CDepartmentList GetRootList(string AOrganCode)
        {
            CDepartmentList result = new CDepartmentList();

            CDepartmentList vList = Load(AOrganCode);
            if (vList.Count > 0)
            {

                foreach (CDepartmentDefine vObject in vList)
                {
                    // A root department has a null or empty ParentCode, as it does when
                    // CreateDepartment was given no parent.
                    if (string.IsNullOrEmpty(vObject.ParentCode))
                    {

                        result.Add(vObject);
                    }
                }
            }

            return result;
        }


        /// <summary>
        /// 由Row对象创建对象实例
        /// </summary>
        /// <param name="ARow">数据行</param>
        /// <returns>对象实例</returns>
        protected override CDepartmentDefine FillObject(DataRow ARow)
        {

            CDepartmentDefine result = null;
            long vRID = ExConvert.ToInt64(ARow[CBaseOrganDefine.RID]);
            // Reusing the object already tracked under this RID keeps one instance per row, so
            // reloading doesn't duplicate departments.
            result = Find(vRID);
            if (result == null)
            {
                string vParentCode = ARow[TDepartmentDefine.ParentCode].ToString();
                // CreateCtrlItem sets up a new tracked object with the row's parent code,
                // RowToObject fills it from the row, and AcceptChanges then follows, as in
                // UpdateID.
                result = CreateCtrlItem(vParentCode);
                result.RowToObject(ARow);
                AcceptChanges(result);
            }
            return result;
        }


        /// <summary>
        /// 获取子部门列表
        /// </summary>
        /// <param name="AOrganCode"></param>
        /// <param name="AParentDeptCode"></param>
        public CDepartmentList GetChildList(string AOrganCode, string AParentDeptCode)
        {



            CDepartmentList result = new CDepartmentList();

            CDepartmentList vList = Load(AOrganCode);
            if (vList.Count > 0)
            {

                foreach (CDepartmentDefine vObject in vList)
                {
                    // Only direct children match on ParentCode; grandchildren need another call
                    // with the child's code.
                    if (CCommonOperation.SameText(vObject.ParentCode, AParentDeptCode))
                    {
                        result.Add(vObject);
                    }
                }
            }

            return result;
        }
        #endregion

        #region IQueryDeptSvc Members

        public CDepartmentDefine FindDepartment(string AOrganCode, string ADeptCode)
        {
            CDepartmentDefine result = null;
            CDepartmentList vList = Load(AOrganCode);
            if (vList != null)
            {
                if (vList.Count > 0)
                {

                    // Returns null when the organization has no departments or none has ADeptCode.
                    result = vList.FindObject(ADeptCode);
                }
            }
            return result;
        }

        #endregion
    }
}
