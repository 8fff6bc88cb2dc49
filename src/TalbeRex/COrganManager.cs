/*
 * Keeps the client-side set of organ definitions in a data table, loads it lazily from a
 * COrganManagerCS service and sends edits back in one batch. The constructor builds the department
 * and post managers, registers the related managers as children and hands this manager or its
 * sub-managers to the relation managers as their query services. Reading Count triggers Load, so
 * GetRoot, FindObject and GetList load on first use. FillObject turns rows into items without
 * duplicating RIDs already held, and BatchSave writes server-assigned IDs back.
 */
using System.Data;
using System.Collections;
using quaveTia.Common;
using quaveTia.Common.Data;
using Albelia.Common;


namespace TalbeRex
{
    public class COrganManager : CBaseManagerTemplateEx<COrganDefine>, IOrganManager,IQueryOrganSvc
    {
        /// <summary>
        /// Count calls Load before answering, so any caller that checks Count first gets the server
        /// data on first access; after the first Load, the m_IsLoaded guard keeps later calls from
        /// querying again.
        /// </summary>
        public override int Count
        {
            get 
            { 
                this.Load(); 
                return base.Count; 
            }
        }

        private COrganManagerCS m_Svc = null;
        private CDeptManager m_DeptManager = null;
        private CPostManager m_PostManager = null;
        private CEmployeeManager m_EmployeeManager = null;
        private COrganRoleRelationManager m_OrganRoleRelationSvc = null;
        private COrganAppProductRelationManager m_OrganAppProductSvc = null;
        private CUserManager m_LocalUserManager = null;
        private CUserGroupManager m_UserGroupManager = null;
        private COrganBrandRelationManager m_OrganBrandSvc = null;
        private Hashtable m_ChildTable = new Hashtable();

        public COrganManager()
        {
        }

        public COrganManager(ISysConfigRole ASysConfigRole, CDeptEmployeeRelationManager APostEmployeeRelationService
            , CEmployeeManager AEmployeeManager, CRoleDeptRelationManager ADeptRoleRelationService
            , CRolePostRelationManager APostRoleRelationService, COrganRoleRelationManager AOrganRoleRelationSvc
            , CUserManager ALocalUserManager, CUserGroupManager AUserGroupManager
            , COrganAppProductRelationManager AOragnAppProductSvc, COrganBrandRelationManager AOrganBrandSvc)
            : base(TOrganDefine.TableName, ASysConfigRole)
        {
            m_OrganBrandSvc = AOrganBrandSvc;
            m_OrganAppProductSvc = AOragnAppProductSvc;
            m_PostManager = new CPostManager(ASysConfigRole);
            m_UserGroupManager = AUserGroupManager;
            m_LocalUserManager = ALocalUserManager;
            m_DeptManager = new CDeptManager(ASysConfigRole, APostEmployeeRelationService, ADeptRoleRelationService, APostRoleRelationService);
            m_EmployeeManager = AEmployeeManager;
            m_OrganRoleRelationSvc = AOrganRoleRelationSvc;
            // 由于底层经常需要对数据库进行并返回相关数据到客户端，所以需要先在子类关联经理类
            this.AppendChildManager(m_EmployeeManager);
            this.AppendChildManager(m_DeptManager);
            this.AppendChildManager(m_PostManager);
            this.AppendChildManager(AOrganRoleRelationSvc);
            this.AppendChildManager(AOragnAppProductSvc);
            this.AppendChildManager(m_OrganBrandSvc);
            // Wires each relation manager to the manager that can resolve its codes: this instance
            // answers organ queries, the post manager post queries, the department manager
            // department queries and the employee manager employee queries.
            m_OrganBrandSvc.SetOrganQuerySvc(this);
            APostRoleRelationService.SetPostQuerySvc(m_PostManager);
            ADeptRoleRelationService.SetDeptQuerySvc(m_DeptManager);
            AOrganRoleRelationSvc.SetOrganQuerySvc(this);
            m_OrganAppProductSvc.SetOrganQuerySvc(this);
            APostEmployeeRelationService.SetDeptQuerySvc(m_DeptManager);
            APostEmployeeRelationService.SetPostQuerySvc(m_PostManager);
            APostEmployeeRelationService.SetEmployeeQuerySvc(m_EmployeeManager);
        }

        public IPermissionInfo GetPermissionInfo()
        {
            IPermissionInfo tmpPermissionInfo = null;

            return tmpPermissionInfo;
        }
       
        /// <summary>
        /// Creates the service lazily with the base class's configuration role; as written it never
        /// returns null, so the null checks in the callers always pass.
        /// </summary>
        private COrganManagerCS FindService()
        {
            if (null == m_Svc)
            {
                m_Svc = new COrganManagerCS(m_SysConfigRole);
            }
            return m_Svc;
        }

        /// <summary>
        /// Adds the organ columns, reusing an existing table if one is set, and makes RID the
        /// primary key, which FillObject relies on when it looks items up by RID.
        /// </summary>
        protected override void CreateSchema()
        {
            if (null == m_DataTable)
            {
                m_DataTable = new ExDataTable();
            }
            m_DataTable.Columns.Add(CBaseOrganDefine.RID, typeof(long));
            m_DataTable.Columns.Add(CBaseOrganDefine.SN, typeof(long));
            m_DataTable.Columns.Add(CBaseOrganDefine.OrganCode, typeof(string));
            m_DataTable.Columns.Add(TOrganDefine.Name, typeof(string));
            m_DataTable.Columns.Add("m_full_name", typeof(string));
            m_DataTable.Columns.Add("m_display_name", typeof(string));
            m_DataTable.Columns.Add(TOrganDefine.KindCode, typeof(string));
            m_DataTable.Columns.Add(TOrganDefine.ParentCode, typeof(string));
            m_DataTable.Columns.Add(TOrganDefine.Address, typeof(string));
            m_DataTable.Columns.Add(CBaseOrganDefine.Remark, typeof(string));
            SetPrimaryKey(m_DataTable, CBaseOrganDefine.RID);
        }

        /// <summary>
        /// Creates an organ item bound to all the shared managers, registers it, gives it a new RID
        /// and SN, and uses the RID text as OrganCode until the server replaces it. For example, a
        /// new RID of 12 gives OrganCode "12" under the given parent code.
        /// </summary>
        protected COrganDefine CreateCtrlItem(string AParentOrganCode)
        {
            COrganDefine tmpItem = new COrganDefine(m_SysConfigRole, this,
                m_DeptManager, m_PostManager, m_EmployeeManager, m_OrganRoleRelationSvc, m_LocalUserManager,
                m_UserGroupManager,m_OrganAppProductSvc, m_OrganBrandSvc);
            NewItem(tmpItem);
            tmpItem.RID = GetNewID(CBaseOrganDefine.RID);
            tmpItem.SN = GetSn(CBaseOrganDefine.SN);
            tmpItem.OrganCode = tmpItem.RID.ToString();
            tmpItem.ParentCode = AParentOrganCode;
            AddItem(tmpItem);
            return tmpItem;
        }

        public COrganDefine CreateOrgan(string AParentOrganCode)
        {
            return CreateCtrlItem(AParentOrganCode);
        }

        /// <summary>
        /// Serializes the pending changes to bytes and passes them by ref, so the service can
        /// return its result in the same array. Only on success are the result bytes checked,
        /// applied through UpdateID and all changes accepted; on failure AcceptChanges is skipped
        /// and false is returned.
        /// </summary>
        public bool BatchSave()
        {
            bool retResult = false;
            COrganManagerCS cs = FindService();
            if (null != cs)
            {              
                byte[] tmpAResult = this.GetChanges();
                retResult = cs.BatchSave(ref tmpAResult);

                if (retResult)
                {
                    if (base.CheckMethodParameters(tmpAResult))
                    {
                        UpdateID(tmpAResult);
                    }
                    AcceptChanges();
                }
            }
            return retResult;
        }

        /// <summary>
        /// Applies one server result row: OrganCode takes the m_ID value and RID the m_NewRID
        /// value, which replaces the temporary code set in CreateCtrlItem; then only this item's
        /// changes are accepted.
        /// </summary>
        protected override void UpdateID(COrganDefine AObject, DataRow ARow)
        {
            AObject.OrganCode = ARow["m_ID"].ToString();
            AObject.RID = ExConvert.ToInt64(ARow["m_NewRID"]);
            AcceptChanges(AObject);
        }

        /// <summary>
        /// Loads only once. m_IsLoaded is set after the service call even when no rows come back,
        /// so an empty result is not queried again; rows are passed to FillData with no target
        /// list.
        /// </summary>
        public void Load()
        {
            ExDataTable tmpTable = null;
            if (!m_IsLoaded)
            {
                COrganManagerCS cs = FindService();
                if (null != cs)
                {
                    tmpTable = cs.Load();
                    if (null != tmpTable && tmpTable.Rows.Count > 0)
                    {
                        FillData(tmpTable,null);
                    }
                    m_IsLoaded = true;
                }
            }
        }

        /// <summary>
        /// 取机构根节点（服务器上的所有节点）
        /// </summary>
        /// <returns></returns>
        public COrganList GetRoot()
        {
            // Roots are organs whose ParentCode matches the empty code; checking Count also
            // triggers Load.
            COrganList tmpOrganList = new COrganList();
            if (Count > 0)
            {
                GetList("", ref tmpOrganList);
            }
            return tmpOrganList;
        }

        /// <summary>
        /// 根据机构代码查找机构定义
        /// </summary>
        /// <param name="AOrganCode"></param>
        /// <returns></returns>
        public COrganDefine FindObject(string AOrganCode)
        {
            // Scans in load order and returns the first SameText match on OrganCode, or null;
            // going through Count makes sure the data is loaded first.
            COrganDefine retObject = null;
            if (Count > 0)
            {
                foreach (COrganDefine tmpOrgan in this)
                {
                    if (CCommonOperation.SameText(tmpOrgan.OrganCode, AOrganCode))
                    {
                        retObject = tmpOrgan;
                        break;
                    }
                }
            }
            return retObject;
        }

        /// <summary>
        /// If an item with the row's RID is already held, it is returned as is, so filling the same
        /// row twice adds no duplicate. Otherwise a new item is created under the row's parent
        /// code, its fields are taken from the row, and AcceptChanges is called on it so a loaded
        /// organ is not treated as a pending edit.
        /// </summary>
        protected override COrganDefine FillObject(DataRow ARow)
        {
            COrganDefine tmpItem = null;
            long tmpObjectID = ExConvert.ToInt64(ARow[CBaseOrganDefine.RID]);
            tmpItem = this.Find(tmpObjectID);
            if (null == tmpItem)
            {
                string tmpParentCode = ARow[TOrganDefine.ParentCode].ToString();
                tmpItem = this.CreateCtrlItem(tmpParentCode);
                tmpItem.RowToObject(ARow);
                AcceptChanges(tmpItem);
            }
            return tmpItem;
        }

        // <summary>
        /// 机构库中的索引
        /// </summary>
        /// <param name="AIndex"></param>
        /// <returns></returns>
        public IOrganDefine this[int AIndex]
        {
            // Reads by position through the base list without going through Count, so it does not
            // trigger Load.
            get
            {
                return base[AIndex];
            }
        }

        /// <summary>
        /// 根据父机构代码查S指定父机构下的子机构
        /// </summary>
        public void GetList(string AOrganCode, ref COrganList AList)
        {
            // Creates the list if it is null and clears it otherwise, so the result holds only the
            // direct children of AOrganCode, in load order, matched by SameText on ParentCode.
            if (null == AList)
            {
                AList = new COrganList();
            }
            else
            {
                AList.Clear();
            }
            if (Count > 0)
            {
                foreach (COrganDefine tmpObject in this)
                {
                    if (CCommonOperation.SameText(tmpObject.ParentCode, AOrganCode))
                    {
                        AList.Add(tmpObject);
                    }
                }
            }
        }
        public COrganDefine QueryOrganDefine(string AOrganCode)
        {
            COrganDefine retItem = null;
            string tmpFilter = string.Format("", CBaseOrganDefine.OrganCode, AOrganCode);
            DataRow[] tmpRows = this.m_DataTable.Select(tmpFilter, "", DataViewRowState.CurrentRows);
            if (tmpRows.Length > 0)
            {
                retItem = GetObject(tmpRows[0]);
            }
            return retItem;
        }  
    }
}
