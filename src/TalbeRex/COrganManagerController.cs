/*
 * Serves a module tree UI by turning organ, organ kind and department data from the platform's
 * managers into CClientDataTable results with localized captions. Requests are keyed by EModuleKey
 * and a node ID that is an organ RID. GetNodeTale returns whole tables, GetNodeChildren returns
 * the children of one node, and GetSubTabPages describes a record's tab pages. Organ lists become
 * tables by copying each item's row into a new ExDataTable and accepting it. Module keys without a
 * handled case yield null.
 */
using System.Data;
using quaveTia.Common;
using quaveTia.Common.Data;
using Albelia.Common;

namespace TalbeRex
{
    /// <summary>
    /// Column names of the tab-page table built by _GetOrganSubTabPages.
    /// </summary>
    public class TTabPageField
    {
        public const string TabPageID = "m_page_id";
        public const string DisplayName = "m_display_name";
        public TTabPageField()
            : base()
        {
        }
    }

    /// <summary>
    /// Identifies which tree module a request is for; values start at 1 and the rest follow in
    /// declaration order.
    /// </summary>
    public enum EModuleKey
    {
        OrganKind = 1,
        OrganDefine,
        DepartmentDefine,
        DepatPost,
        PostDefine,
        EmployeeDefine
    }

    /// <summary>
    /// Tab page IDs for an organ record, stored as the page ID column values: department is 1,
    /// employee 2 and role 3.
    /// </summary>
    public enum EOrganPageID
    {
        DepartmentPageID = 1,
        EmployeePageID,
        RolePageID
    }

    public class COrganManagerController
    {
        private COrganMangerPlatform m_OrganMangerPlatform;
        protected COrganMangerPlatform OrganMangerPlatform
        {
            get { return m_OrganMangerPlatform; }
        }
        /// <summary>
        /// Each manager property reads through the platform on every access, so it reflects
        /// whatever the platform currently holds; none is cached here.
        /// </summary>
        protected COrganManager OrganManager
        {
            get { return OrganMangerPlatform.OrganManager; }
        }
        protected COrganKindManager OrganKindManager
        {
            get { return OrganMangerPlatform.OrganKindManager; }
        }
        protected CRoleManager RoleManager
        {
            get { return OrganMangerPlatform.RoleManager; }
        }
        protected CRightObjectManger RightObjectManager
        {
            get { return OrganMangerPlatform.RightObjectManager; }
        }

        public COrganManagerController(COrganMangerPlatform AOrganManagerPlatform)
            : base()
        {
            m_OrganMangerPlatform = AOrganManagerPlatform;
        }

        /// <summary>
        /// Runs the source text through CCommonOperation.LanguageConvert for display.
        /// </summary>
        private string GetLocalString(string ASource)
        {
            return CCommonOperation.LanguageConvert(ASource);
        }

        /// <summary>
        /// Delegates the rights check for a right object key and a right key to the platform.
        /// </summary>
        public bool CheckPermission(string ARightObjectKey, string ARightKey)
        {
            bool retResult = this.OrganMangerPlatform.CheckPermission(ARightObjectKey, ARightKey);
            return retResult;
        }

        /// <summary>
        /// OrganKind yields all organ kinds, and OrganDefine yields all organs after forcing a
        /// load; other keys return null.
        /// </summary>
        public IClientDataTable GetNodeTale(EModuleKey AModuleKey)
        {
            IClientDataTable retResult = null;

            switch (AModuleKey)
            {
                case EModuleKey.OrganKind:
                    retResult = this.QueryAllOrganKind();
                    break;
                case EModuleKey.OrganDefine:
                    retResult = this.GetAllOrganData();
                    break;
            }
            return retResult;
        }

        /// <summary>
        /// For OrganDefine, node 0 means the tree root and returns the root organs; any other node
        /// ID is taken as an organ RID, mapped to its OrganCode and answered with that organ's
        /// direct children. For example, node 7 resolves through OrganManager.Find(7) to that
        /// organ's code and then to its child list. For DepartmentDefine, the node ID is an organ
        /// RID whose departments are returned.
        /// </summary>
        public IClientDataTable GetNodeChildren(EModuleKey AModuleKey, long ANodeID)
        {
            IClientDataTable retResult = null;
            string tmpOrganCode = string.Empty;

            switch (AModuleKey)
            {
                case EModuleKey.OrganDefine:
                    if (ANodeID == 0)
                    {
                        retResult = this.GetOrganRootList();
                    }
                    else
                    {
                        tmpOrganCode = FindOrganCode(ANodeID);
                        retResult = this.GetOrganChildData(tmpOrganCode);
                    }
                    break;
                case EModuleKey.DepartmentDefine:
                    retResult = this.QueryAllDept(ANodeID);
                    break;
                case EModuleKey.DepatPost:
                    break;
                case EModuleKey.PostDefine:
                    break;
                case EModuleKey.EmployeeDefine:
                    break;
            }
            return retResult;
        }

        public IClientDataTable GetSubTabPages(EModuleKey AModuleKey)
        {
            IClientDataTable retResult = null;
            switch (AModuleKey)
            {
                case EModuleKey.DepartmentDefine:

                    ExDataTable tmpTable = this.CreateTabPageInfoSchema();
                    DataRow tmpRow = tmpTable.NewRow();
                    tmpRow["m_tabpageid"] = 0;
                    tmpRow["m_displayname"] = "";
                    tmpTable.Rows.Add(tmpRow);
                    break;
                case EModuleKey.DepatPost:
                    break;
                case EModuleKey.PostDefine:
                    break;
                case EModuleKey.EmployeeDefine:
                    break;
            }
            return retResult;
        }
        /// <summary>
        /// For OrganDefine, the node ID is resolved to an organ code and the fixed organ tab list
        /// is returned; unhandled keys return null.
        /// </summary>
        public IClientDataTable GetSubTabPages(EModuleKey AModuleKey, long ANodeID, long ARecordID)
        {
            IClientDataTable retResult = null;
            switch (AModuleKey)
            {
                case EModuleKey.OrganDefine:
                    string tmpOrganCode = FindOrganCode(ANodeID);
                    retResult = _GetOrganSubTabPages(tmpOrganCode, ARecordID);
                    break;
                case EModuleKey.DepartmentDefine:
                    ExDataTable tmpTable = this.CreateTabPageInfoSchema();
                    DataRow tmpRow = tmpTable.NewRow();
                    tmpRow["m_tabpageid"] = 0;
                    tmpRow["m_displayname"] = "";
                    tmpTable.Rows.Add(tmpRow);
                    break;
                case EModuleKey.DepatPost:
                    break;
                case EModuleKey.PostDefine:
                    break;
                case EModuleKey.EmployeeDefine:
                    break;
            }
            return retResult;
        }

        /// <summary>
        /// Builds a three-row table of organ tab pages (department, employee and role) with
        /// captions converted by LanguageConvert, and accepts the rows before wrapping the table.
        /// </summary>
        private IClientDataTable _GetOrganSubTabPages(string AOrganCode, long ARecordID)
        {
            IClientDataTable retResult = null;

            DataTable tmpTable = new DataTable();
            tmpTable.Columns.Add(TTabPageField.TabPageID, typeof(long));
            tmpTable.Columns.Add(TTabPageField.DisplayName, typeof(string));

            DataRow tmpRow = tmpTable.NewRow();

            tmpRow[TTabPageField.TabPageID] = EOrganPageID.DepartmentPageID;
            tmpRow[TTabPageField.DisplayName] = GetLocalString("机构部门");
            tmpTable.Rows.Add(tmpRow);

            tmpRow = tmpTable.NewRow();
            tmpRow[TTabPageField.TabPageID] = EOrganPageID.EmployeePageID;
            tmpRow[TTabPageField.DisplayName] = GetLocalString("机构员工");
            tmpTable.Rows.Add(tmpRow);

            tmpRow = tmpTable.NewRow();
            tmpRow[TTabPageField.TabPageID] = EOrganPageID.RolePageID;
            tmpRow[TTabPageField.DisplayName] = GetLocalString("机构角色");
            tmpTable.Rows.Add(tmpRow);

            tmpTable.AcceptChanges();
            retResult = new CClientDataTable(tmpTable);
            return retResult;
        }


        public IClientDataTable GetSubTable(EModuleKey AModuleKey, long ANodeID, string ARecordID, string ASubTabPageID)
        {
            IClientDataTable retResult = null;

            switch (AModuleKey)
            {
                case EModuleKey.DepartmentDefine:
                    break;
                case EModuleKey.DepatPost:
                    break;
                case EModuleKey.PostDefine:
                    break;
                case EModuleKey.EmployeeDefine:
                    break;
            }
            return retResult;
        }

        /// <summary>
        /// Maps an organ RID to its OrganCode, returning an empty string when there is no manager
        /// or no organ with that RID.
        /// </summary>
        private string FindOrganCode(long ANodeID)
        {
            string retResult = string.Empty;
            if (null != OrganManager)
            {
                COrganDefine tmpOrganDefine = OrganManager.Find(ANodeID);
                if (null != tmpOrganDefine)
                {
                    retResult = tmpOrganDefine.OrganCode;
                }
            }
            return retResult;
        }

        /// <summary>
        /// Two-column schema, a page ID as int and a display name, used by the department tab-page
        /// branches.
        /// </summary>
        private ExDataTable CreateTabPageInfoSchema()
        {
            ExDataTable tmpTable = new ExDataTable();
            tmpTable.Columns.Add("m_tabpageid", typeof(int));
            tmpTable.Columns.Add("m_displayname", typeof(string));
            return tmpTable;
        }

        /// <summary>
        /// Calls Load explicitly before ToDataTable so the first request gets server data, then
        /// applies the organ captions; returns null if the table is null.
        /// </summary>
        private IClientDataTable GetAllOrganData()
        {
            IClientDataTable retResult = null;

            if (null != OrganManager)
            {
                OrganManager.Load();
                ExDataTable tmpTable = OrganManager.ToDataTable();
                if (null != tmpTable)
                {
                    retResult = new CClientDataTable(tmpTable);
                    SetOrganCaption(retResult);
                }
            }
            return retResult;
        }

        private IClientDataTable GetOrganRootList()
        {
            IClientDataTable retResult = null;

            if (null != OrganManager)
            {
                COrganList tmpList = OrganManager.GetRoot();
                retResult = GetOrganTab(tmpList);
            }
            return retResult;
        }

        /// <summary>
        /// Returns null for a null or empty list. Each organ's row is imported into a fresh table
        /// named after the organ table, using the source row's own column set, and the copy is
        /// accepted so the client sees no pending changes.
        /// </summary>
        private IClientDataTable GetOrganTab(COrganList AList)
        {
            IClientDataTable retResult = null;
            if (null != AList && AList.Count > 0)
            {
                ExDataTable tmpTable = new ExDataTable();
                tmpTable.TableName = TOrganDefine.TableName;
                foreach (COrganDefine tmpOrganKind in AList)
                {
                    DataRow tmpRow = tmpOrganKind.Row;
                    tmpTable.CustomImportRow(tmpRow.Table.Columns, tmpRow);
                }
                tmpTable.AcceptChanges();
                retResult = new CClientDataTable(tmpTable);
                // 添加界面显示的Caption
                SetOrganCaption(retResult);
            }
            return retResult;
        }

        /// <summary>
        /// Looks the organ up by code, which loads the data if needed, and returns its child list
        /// as a table; the result is null when the code is unknown or the organ has no children.
        /// </summary>
        private IClientDataTable GetOrganChildData(string AOrganCode)
        {
            IClientDataTable retResult = null;
            if (null != OrganManager)
            {
                COrganDefine tmpOrgan = OrganManager.FindObject(AOrganCode);
                if (null != tmpOrgan)
                {
                    COrganList tmpOrganList = tmpOrgan.GetChildList();
                    retResult = GetOrganTab(tmpOrganList);
                }
            }
            return retResult;
        }

        /// <summary>
        /// Returns null when there are no organ kinds or the kind table is null; otherwise wraps
        /// the kind manager's table and sets captions.
        /// </summary>
        public IClientDataTable QueryAllOrganKind()
        {
            CClientDataTable retResult = null;
            if (OrganKindManager.Count > 0)
            {
                ExDataTable tmpTable = OrganKindManager.ToDataTable();
                if (null != tmpTable)
                {
                    retResult = new CClientDataTable(tmpTable);
                    SetOrganCaption(retResult);
                }
            }
            return retResult;
        }

        /// <summary>
        /// Sets display captions for the organ code, name, address and remark columns; a null table
        /// is ignored.
        /// </summary>
        public void SetOrganCaption(IClientDataTable AOrganTable)
        {
            if (null != AOrganTable)
            {
                AOrganTable.Columns.Items(CBaseOrganDefine.OrganCode).Caption = GetLocalString("机构编号");
                AOrganTable.Columns.Items(TOrganDefine.Name).Caption = GetLocalString("机构名称");
                AOrganTable.Columns.Items(TOrganDefine.Address).Caption = GetLocalString("机构地址");
                AOrganTable.Columns.Items(CBaseOrganDefine.Remark).Caption = GetLocalString("备注");
            }
        }

        /// <summary>
        /// Finds the organ by RID, queries its department list and then reads its department data
        /// table, renaming it to the department table name before wrapping it.
        /// </summary>
        public IClientDataTable QueryAllDept(long ARID)
        {
            IClientDataTable retResult = null;
            if (null != OrganManager)
            {
                COrganDefine tmpOrgenDefine = OrganManager.Find(ARID);
                if (null != tmpOrgenDefine)
                {
                    tmpOrgenDefine.QueryDepartmentList();
                    ExDataTable tmpDeptDataTale = tmpOrgenDefine.GetOrganDeptDataTable();
                    if (null != tmpDeptDataTale)
                    {
                        tmpDeptDataTale.TableName = TDepartmentDefine.TableName;
                        retResult = new CClientDataTable(tmpDeptDataTale);
                    }
                }
            }
            return retResult;
        }

        /// <summary>
        /// Searches every organ for the department with this RID and stops at the first organ that
        /// has it, returning that department's children as a table.
        /// </summary>
        private IClientDataTable GetDeptChildData(long ARID)
        {
            IClientDataTable retResult = null;
            if (null != OrganManager)
            {
                CDepartmentDefine tmpDepartmentDefine = null;
                foreach (COrganDefine tmpOrganDefine in OrganManager)
                {
                    tmpDepartmentDefine = tmpOrganDefine.FindDept(ARID);
                    if (null != tmpDepartmentDefine)
                    {
                        CDepartmentList tmpList = tmpDepartmentDefine.GetChildList();
                        retResult = GetDeptTab(tmpList);
                        break;
                    }
                }
            }
            return retResult;
        }

        /// <summary>
        /// Converts department rows the same way GetOrganTab converts organ rows, copying and
        /// accepting them, but sets no captions.
        /// </summary>
        private IClientDataTable GetDeptTab(CDepartmentList AList)
        {
            IClientDataTable retResult = null;
            if (null != AList && AList.Count > 0)
            {
                ExDataTable tmpTable = new ExDataTable();
                tmpTable.TableName = TDepartmentDefine.TableName;
                foreach (CDepartmentDefine tmpOrganKind in AList)
                {
                    DataRow tmpRow = tmpOrganKind.Row;
                    tmpTable.CustomImportRow(tmpRow.Table.Columns,tmpRow);
                }
                tmpTable.AcceptChanges();
                retResult = new CClientDataTable(tmpTable);
            }
            return retResult;
        }
    }
}
