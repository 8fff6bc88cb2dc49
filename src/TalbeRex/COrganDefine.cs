/*
 * Represents one organization as a row-backed controller and gives access to the collections that
 * belong to it: child organizations, departments, posts, employees, roles, users, user groups, app
 * products and brands. Each collection is loaded lazily on its first Query call, guarded by a
 * per-collection flag, and then served from a cached list that the Create and Add methods append
 * to. Lookups go either to that cached list or straight to the manager, while deletes and batch
 * saves are forwarded to the matching manager. The Get...DataTable methods copy a cached list into
 * a table cloned from its manager. CancelEdit, Refresh and the per-collection Cancel and Refresh
 * methods reset flags so the next query reloads.
 */
using System.Data;
using quaveTia.Common;
using quaveTia.Common.Data;
using Albelia.Common;
using Albelia.Common.Client;

namespace TalbeRex
{
    public class COrganDefine : CBaseControllerEx, IOrganDefine
    {
        /// <summary>
        /// These services and managers are null when the parameterless constructor is used. Most
        /// methods check for null and return null, false or the empty cached list. The
        /// per-collection Cancel...Edit and Refresh... methods, Refresh and FindPostDefine(long)
        /// call them without a check and throw NullReferenceException in that case.
        /// </summary>
        private IQueryOrganSvc m_QueryOrganSvc;
        private CDeptManager m_DeptManager;
        private CPostManager m_PostManager;
        private CEmployeeManager m_EmployeeManager;
        private COrganRoleRelationManager m_OrganRoleRelationSvc;
        private COrganAppProductRelationManager m_OrganAppProductSvc;
        private COrganBrandRelationManager m_OrganBrandSvc;

        private CUserGroupManager m_UserGroupManager;
        private CUserManager m_LocalUserManager;

        public string OrganCode
        {
            get { return Row[CBaseOrganDefine.OrganCode].ToString(); }
            set { Row[CBaseOrganDefine.OrganCode] = value; }
        }

        public long RID
        {
            get { return Row[CBaseOrganDefine.RID].ToInt64(); }
            set { Row[CBaseOrganDefine.RID] = value; }
        }

        public long SN
        {
            get { return Row[CBaseOrganDefine.SN].ToInt64(); }
            set { Row[CBaseOrganDefine.SN] = value; }
        }

        public string ParentCode
        {
            get { return Row[TOrganDefine.ParentCode].ToString(); }
            set { Row[TOrganDefine.ParentCode] = value; }
        }

        public string Name
        {
            get { return Row[TOrganDefine.Name].ToString(); }
            set { Row[TOrganDefine.Name] = value; }
        }
        /// <summary>
        /// FullName and DisplayName address their columns by literal names instead of the
        /// TOrganDefine or CBaseOrganDefine column constants, so renaming either column means
        /// editing these strings.
        /// </summary>
        public string FullName
        {
            get { return Row["m_full_name"].ToString(); }
            set { Row["m_full_name"] = value; }
        }
        public string DisplayName
        {
            get { return Row["m_display_name"].ToString(); }
            set { Row["m_display_name"] = value; }
        }

        public string KindCode
        {
            get { return Row[TOrganDefine.KindCode].ToString(); }
            set { Row[TOrganDefine.KindCode] = value; }
        }

        public string Address
        {
            get { return Row[TOrganDefine.Address].ToString(); }
            set { Row[TOrganDefine.Address] = value; }
        }

        public string Remark
        {
            get { return Row[CBaseOrganDefine.Remark].ToString(); }
            set { Row[CBaseOrganDefine.Remark] = value; }
        }

        /// <summary>
        /// The caches start as empty lists, so Add, Remove and Clear work before anything is loaded
        /// and also with the parameterless constructor. The Query... methods later fill these lists
        /// by ref or replace them.
        /// </summary>
        private COrganList m_OrganList = new COrganList();
        private CDepartmentList m_DepartmentList = new CDepartmentList();
        private CPostDefineList m_PostDefineList = new CPostDefineList();
        private CEmployeeList m_EmployeeList = new CEmployeeList();
        private COrganRoleList m_OrganRoleList = new COrganRoleList();

        private CUserList m_UserList = new CUserList();
        private CUserGroupList m_UserGroupList = new CUserGroupList();

        private COrganAppProductList m_ProductList = new COrganAppProductList();

        private COrganBrandList m_OrganBrandList = new COrganBrandList();

        /// <summary>
        /// Each flag below is set by its Query... method even when the manager is null, so a
        /// missing manager leaves an empty cached list with no retry. ClearAll and the
        /// per-collection Cancel and Refresh methods reset some of them, but the user-group,
        /// product and brand flags are never reset once set.
        /// </summary>
        private bool m_IsLoadedOrgan = false;                                       //是否子机构列表已经被初始化
        private bool m_IsLoadedDeptList = false;                                    //部门列表是否被初始化
        private bool m_IsLoadedPostList = false;                                    //岗位列表是否被初始化 
        private bool m_IsLoadedEmployee = false;                                    //雇员是否已经初始化
        private bool m_IsLoadedRole = false;                                        //是否已经被初始化              
        private bool m_IsLoadedUser = false;                                        //用户是否已经被初始化
        private bool m_IsLoadedUserGroup = false;                                   //用户组是否已经被初始化
        private bool m_IsLoadedProduct = false;                                     //产品是否已经被初始化
        private bool m_IsLoadedBrand = false;                                       //品牌是否已经被初始化

        /// <summary>
        /// 构造函数
        /// </summary>
        public COrganDefine()
            : base()
        { }
        public COrganDefine(ISysConfigRole ASysConfigRole, IQueryOrganSvc AQueryOrganSvc, CDeptManager ADeptManager,
            CPostManager APostManager, CEmployeeManager AEmployeeManager, COrganRoleRelationManager AOrganRoleRelationSvc,
            CUserManager ALocalUserManager, CUserGroupManager AUserGroupManager, COrganAppProductRelationManager AOragnAppProductSvc,
            COrganBrandRelationManager AOrganBrandSvc)
            : base(ASysConfigRole)
        {
            m_OrganBrandSvc = AOrganBrandSvc;
            m_OrganAppProductSvc = AOragnAppProductSvc;
            m_UserGroupManager = AUserGroupManager;
            m_LocalUserManager = ALocalUserManager;
            m_OrganRoleRelationSvc = AOrganRoleRelationSvc;
            m_EmployeeManager = AEmployeeManager;
            m_QueryOrganSvc = AQueryOrganSvc;
            m_DeptManager = ADeptManager;
            m_PostManager = APostManager;

            // Replaces six of the lists already created by the field initializers with new empty
            // ones. The user, user-group and product lists keep their initializer instances.
            // Either way a new object starts with empty caches.
            m_OrganList = new COrganList();
            m_DepartmentList = new CDepartmentList();
            m_PostDefineList = new CPostDefineList();
            m_EmployeeList = new CEmployeeList();
            m_OrganRoleList = new COrganRoleList();
            m_OrganBrandList = new COrganBrandList();
        }

        /// <summary>
        /// 获取一级子机构列表
        /// </summary>
        /// <returns></returns>
        public COrganList GetChildList()
        {
            if (!m_IsLoadedOrgan)
            {
                // Unlike the other loaders, the flag is set before the query runs. If GetList
                // throws, later calls return the cached list without trying again.
                m_IsLoadedOrgan = true;
                if (m_QueryOrganSvc != null)
                {
                    // The list is passed by ref, so the service can fill the existing instance or
                    // swap in another. The method returns whatever m_OrganList refers to
                    // afterwards.
                    m_QueryOrganSvc.GetList(this.OrganCode, ref m_OrganList);
                }
            }
            return m_OrganList;
        }

        /// <summary>
        /// 是否有子机构
        /// </summary>
        /// <returns></returns>
        public bool IsHasChild()
        {
            bool vResult = false;
            // The first call triggers the lazy child load, so even this yes/no check can reach the
            // query service.
            COrganList vOrganList = GetChildList();
            if (vOrganList != null && vOrganList.Count > 0)
            {
                vResult = true;
            }
            return vResult;
        }

        /// <summary>
        /// 添加产品
        /// </summary>
        /// <param name="AppDefine"></param>
        /// <returns></returns>
        public COrganAppProduct AddProduct(CAppDefine AppDefine)
        {
            // AppDefine must not be null, because its AppID is read before any check.
            return AddProduct(AppDefine.AppID);
        }

        /// <summary>
        /// 添加产品
        /// </summary>
        /// <param name="AppID"></param>
        /// <returns></returns>
        public COrganAppProduct AddProduct(string AppID)
        {
            COrganAppProduct vResult = null;
            if (m_OrganAppProductSvc != null)
            {
                // The new relation is only appended to the cached product list and nothing is
                // persisted here. If QueryProductList has not run yet, this list is the one its
                // first call later passes by ref to GetAppProductList.
                vResult = m_OrganAppProductSvc.CreateItem();
                vResult.OrganCode = this.OrganCode;
                vResult.AppID = AppID;
                m_ProductList.Add(vResult);
            }
            return vResult;
        }

        /// <summary>
        /// 删除产品
        /// </summary>
        /// <param name="AOrganAppProduct"></param>
        /// <returns></returns>
        public bool DeleteProduct(COrganAppProduct AOrganAppProduct)
        {
            bool vResult = false;
            if (m_OrganAppProductSvc != null)
            {
                // Only the service delete runs. Unlike the employee, department, post, user and
                // user-group deletes, this method does not remove the item from m_ProductList.
                vResult = m_OrganAppProductSvc.Delete(AOrganAppProduct);
            }
            return vResult;
        }

        /// <summary>
        /// 删除产品
        /// </summary>
        /// <param name="AppID"></param>
        /// <returns></returns>
        public bool DeleteProduct(string AppID)
        {
            bool vResult = false;
            if (m_OrganAppProductSvc != null)
            {
                // The product is found through the service by this organization's code and the app
                // ID, not in the cached list. An unknown app ID returns false without calling
                // Delete.
                COrganAppProduct vOrganAppProduct = m_OrganAppProductSvc.FindProduct(this.OrganCode, AppID);
                if (vOrganAppProduct != null)
                {
                    vResult = m_OrganAppProductSvc.Delete(vOrganAppProduct);
                }
            }
            return vResult;
        }

        /// <summary>
        /// 查找产品
        /// </summary>
        /// <param name="AppID"></param>
        /// <returns></returns>
        public COrganAppProduct FindProduct(string AppID)
        {
            COrganAppProduct vResult = null;
            if (m_OrganAppProductSvc != null)
            {
                // This goes to the service even if QueryProductList has already loaded the cache,
                // and returns null when no manager is set.
                vResult= m_OrganAppProductSvc.FindProduct(this.OrganCode, AppID);
            }
            return vResult;
        }

        /// <summary>
        /// 查询机构的产品列表
        /// </summary>
        /// <returns></returns>
        public COrganAppProductList QueryProductList()
        {
            if (!m_IsLoadedProduct)
            {
                if (m_OrganAppProductSvc != null)
                {
                    // The list is passed by ref, so what the service does with the existing
                    // instance decides whether items appended earlier by AddProduct remain in it.
                    m_OrganAppProductSvc.GetAppProductList(this.OrganCode, ref m_ProductList);
                }
                m_IsLoadedProduct = true;
            }
            return m_ProductList;
        }

        /// <summary>
        /// 返回产品的数据表结构
        /// </summary>
        /// <returns></returns>
        public DataTable GetOrganProductDataTable()
        {
            DataTable vResult = null;
            if (m_OrganAppProductSvc != null)
            {
                COrganAppProductList vOrganAppProductList = QueryProductList();
                if (vOrganAppProductList != null && vOrganAppProductList.Count > 0)
                {
                    // The method returns null, not an empty table, when the manager is missing or
                    // the list is empty. Otherwise it builds one row per cached item in the table
                    // returned by the service's Clone, and each item writes its own values through
                    // ObjectToRow.
                    vResult = m_OrganAppProductSvc.Clone();
                    foreach (COrganAppProduct vProdct in vOrganAppProductList)
                    {
                        DataRow vRow = vResult.NewRow();
                        vProdct.ObjectToRow(ref vRow);
                        vResult.Rows.Add(vRow);
                    }
                    // AcceptChanges marks every added row Unchanged, so the returned table reports
                    // no pending inserts to GetChanges or a data adapter.
                    vResult.AcceptChanges();
                }
            }
            return vResult;
        }


        /// <summary>
        /// 添加品牌
        /// </summary>
        /// <param name="ABrandDefine"></param>
        /// <returns></returns>
        public COrganBrand AddBrand(CBrandDefine ABrandDefine)
        {
            // ABrandDefine must not be null, because its BrandID is read before any check.
            return AddBrand(ABrandDefine.BrandID);
        }

        /// <summary>
        /// 添加品牌
        /// </summary>
        /// <param name="ABrandID"></param>
        /// <returns></returns>
        public COrganBrand AddBrand(string ABrandID)
        {
            COrganBrand vResult = null;
            if (m_OrganBrandSvc != null)
            {
                // As with products, the relation gets this OrganCode and the brand ID and is only
                // appended to the cached brand list. Nothing is saved here.
                vResult = m_OrganBrandSvc.CreateItem();
                vResult.OrganCode = this.OrganCode;
                vResult.BrandID = ABrandID;
                m_OrganBrandList.Add(vResult);
            }
            return vResult;
        }

        /// <summary>
        /// 删除品牌
        /// </summary>
        /// <param name="ABrandID"></param>
        /// <returns></returns>
        public bool DeleteBrand(string ABrandID)
        {
            bool vResult = false;
            if (m_OrganBrandSvc != null)
            {
                // FindBrand receives only the brand ID and no OrganCode. An ID that is not found
                // returns false without calling Delete.
                COrganBrand vOrganBrand = m_OrganBrandSvc.FindBrand(ABrandID);
                if (vOrganBrand != null)
                {
                    vResult = m_OrganBrandSvc.Delete(vOrganBrand);
                }
            }
            return vResult;
        }

        /// <summary>
        /// 删除品牌
        /// </summary>
        /// <param name="AOrganBrand"></param>
        /// <returns></returns>
        public bool DeleteBrand(COrganBrand AOrganBrand)
        {
            bool vResult = false;
            if (m_OrganBrandSvc != null)
            {
                // The cached brand list is left unchanged, so a brand returned earlier by
                // QueryBrandList stays in m_OrganBrandList.
                vResult = m_OrganBrandSvc.Delete(AOrganBrand);
            }
            return vResult;
        }

        /// <summary>
        /// 查找品牌
        /// </summary>
        /// <param name="ABrandID"></param>
        /// <returns></returns>
        public COrganBrand FindBrand(string ABrandID)
        {
            COrganBrand vResult = null;
            if (m_OrganBrandSvc != null)
            {
                // This is the same service lookup by brand ID that DeleteBrand(string) uses, and
                // it does not consult the cache filled by QueryBrandList.
                vResult = m_OrganBrandSvc.FindBrand(ABrandID);
            }
            return vResult;
        }

        /// <summary>
        /// 查询机构的品牌列表
        /// </summary>
        /// <returns></returns>
        public COrganBrandList QueryBrandList()
        {
            if (!m_IsLoadedBrand)
            {
                if (m_OrganBrandSvc != null)
                {
                    // The list is passed by ref, as with products, so AddBrand items appended
                    // before the first load sit in the instance handed to GetBrandList.
                    m_OrganBrandSvc.GetBrandList(this.OrganCode, ref m_OrganBrandList);
                }
                m_IsLoadedBrand = true;
            }
            return m_OrganBrandList;
        }

        /// <summary>
        /// 获取品牌的数据表结构
        /// </summary>
        /// <returns></returns>
        public DataTable GetOrganBrandDataTable()
        {
            DataTable vResult = null;
            if (m_OrganBrandSvc != null)
            {
                COrganBrandList vOrganBrandList = QueryBrandList();
                if (vOrganBrandList != null && vOrganBrandList.Count > 0)
                {
                    // This follows the same pattern as GetOrganProductDataTable: null when there
                    // is no manager or no brands, otherwise one accepted row per cached relation.
                    vResult = m_OrganBrandSvc.Clone();
                    foreach (COrganBrand vBrand in vOrganBrandList)
                    {
                        DataRow vRow = vResult.NewRow();
                        vBrand.ObjectToRow(ref vRow);
                        vResult.Rows.Add(vRow);
                    }
                    vResult.AcceptChanges();
                }
            }
            return vResult;
        }

        /// <summary>
        /// 添加角色
        /// </summary>
        /// <returns></returns>
        public COrganRole AddRole(CRoleDefine ARoleDefine)
        {
            // ARoleDefine must not be null. Its Code becomes the RoleCode of the new relation.
            return AddRole(ARoleDefine.Code);
        }

        /// <summary>
        /// 添加角色
        /// </summary>
        /// <returns></returns>
        public COrganRole AddRole(long RoleCode)
        {
            COrganRole vResult = null;
            if (m_OrganRoleRelationSvc != null)
            {
                // The manager only creates the relation item. It is stamped with this OrganCode
                // and appended to the cached role list, so nothing is persisted here.
                vResult = m_OrganRoleRelationSvc.CreateItem();
                vResult.OrganCode = this.OrganCode;
                vResult.RoleCode = RoleCode;
                m_OrganRoleList.Add(vResult);
            }
            return vResult;
        }

        /// <summary>
        /// 删除角色
        /// </summary>
        /// <param name="AOrganRole"></param>
        public bool DeleteRole(COrganRole AOrganRole)
        {
            bool vResult = false;
            if (m_OrganRoleRelationSvc != null)
            {
                // Only the manager delete runs. The cached role list keeps the item, so FindRole
                // can still return it afterwards.
                vResult = m_OrganRoleRelationSvc.Delete(AOrganRole);
            }
            return vResult;
        }

        /// <summary>
        /// 删除角色
        /// </summary>
        /// <param name="ARoleCode"></param>
        public bool DeleteRole(int ARoleCode)
        {
            bool vResult = false;
            // FindRole runs before the manager check and loads the role list on first use, so the
            // lookup happens even when no role manager is set.
            COrganRole vOrganRole = FindRole(ARoleCode);
            if (m_OrganRoleRelationSvc != null)
            {
                vResult = m_OrganRoleRelationSvc.Delete(vOrganRole);
            }
            return vResult;
        }

        /// <summary>
        /// 查找机构角色
        /// </summary>
        /// <param name="ARoleCode"></param>
        /// <returns></returns>
        public COrganRole FindRole(int ARoleCode)
        {
            COrganRole vResult = null;
            COrganRoleList vList = QueryRoleList();
            if (vList != null)
            {
                // FindObject searches only the cached list. Roles appended by AddRole are found
                // because they were added to this same list.
                vResult = vList.FindObject(ARoleCode);
            }
            return vResult;
        }

        /// <summary>
        /// 查询机构角色
        /// </summary>
        /// <returns></returns>
        public COrganRoleList QueryRoleList()
        {
            if (!m_IsLoadedRole)
            {
                if (m_OrganRoleRelationSvc != null)
                {
                    // The list is passed by ref, so roles appended by AddRole before the first
                    // load are in the instance handed to GetRoleList.
                    m_OrganRoleRelationSvc.GetRoleList(this.OrganCode, ref m_OrganRoleList);
                }
                m_IsLoadedRole = true;
            }
            return m_OrganRoleList;
        }

        /// <summary>
        /// 返回机构角色的数据表结构
        /// </summary>
        /// <returns></returns>
        public DataTable GetOrganRoleDataTable()
        {
            DataTable vResult = null;
            if (m_OrganRoleRelationSvc != null)
            {
                COrganRoleList vOrganRoleList = QueryRoleList();
                if (vOrganRoleList != null && vOrganRoleList.Count > 0)
                {
                    // This follows the same table-building pattern as products: null for no
                    // manager or no roles, otherwise one accepted row per cached role.
                    vResult = m_OrganRoleRelationSvc.Clone();
                    foreach (COrganRole vOrganRole in vOrganRoleList)
                    {
                        DataRow vRow = vResult.NewRow();
                        vOrganRole.ObjectToRow(ref vRow);
                        vResult.Rows.Add(vRow);
                    }
                    vResult.AcceptChanges();
                }
            }
            return vResult;
        }

        /// <summary>
        /// 建立雇员
        /// </summary>
        /// <returns></returns>
        public CEmployeeDefine CreateEmployee()
        {
            CEmployeeDefine vResult = null;
            if (m_EmployeeManager != null)
            {
                // The organization code is passed to CreateEmployee and then set again on the
                // result, so the cached employee always carries this OrganCode. A null result is
                // neither stamped nor cached.
                vResult = m_EmployeeManager.CreateEmployee(this.OrganCode);
                if (vResult != null)
                {
                    vResult.OrganCode = this.OrganCode;
                    // If QueryEmployeeList has not run yet, its first call replaces m_EmployeeList
                    // with the manager's list. An employee appended here is then only in the
                    // returned list if the manager's list contains it.
                    m_EmployeeList.Add(vResult);
                }
            }
            return vResult;
        }

        /// <summary>
        /// 删除雇员
        /// </summary>
        /// <param name="AEmployee"></param>
        /// <returns></returns>
        public bool DeleteEmployee(CEmployeeDefine AEmployee)
        {
            bool vResult = false;
            // A null employee returns false without reaching the manager. Otherwise the work is
            // done by the code-based overload.
            if (AEmployee != null)
            {
                vResult = DeleteEmployee(AEmployee.EmployeeCode);
            }
            return vResult;
        }

        /// <summary>
        /// 删除雇员
        /// </summary>
        /// <param name="AEmployeeCode"></param>
        /// <returns></returns>
        public bool DeleteEmployee(string AEmployeeCode)
        {
            bool vResult = false;
            if (m_EmployeeManager != null)
            {
                // Searches the cached list first, and loads the list through FindEmployee when the
                // employee is not already cached.
                CEmployeeDefine vEmployee = m_EmployeeList.FindEmployee(AEmployeeCode) ?? FindEmployee(AEmployeeCode);
                if (vEmployee != null)
                {
                    vResult = m_EmployeeManager.Delete(vEmployee);
                    if (vResult)
                    {
                        // The cache is changed only after the manager reports success, so a failed
                        // delete leaves the employee in m_EmployeeList.
                        m_EmployeeList.Remove(vEmployee);
                    }
                }
            }
            return vResult;
        }

        /// <summary>
        /// 保存雇员定义
        /// </summary>
        /// <returns></returns>
        public bool SaveEmployeeDefine()
        {
            bool vResult = false;
            if (m_EmployeeManager != null)
            {
                // BatchSave is called on the manager as a whole. This object's m_EmployeeList is
                // not passed to it.
                vResult = m_EmployeeManager.BatchSave();
            }
            return vResult;
        }

        /// <summary>
        /// 查找雇员
        /// </summary>
        /// <param name="AEmployeeCode"></param>
        /// <returns></returns>
        public CEmployeeDefine FindEmployee(string AEmployeeCode)
        {
            CEmployeeDefine vResult = null;
            // Loads the list on first use.
            CEmployeeList vEmployeeList = QueryEmployeeList();
            if (vEmployeeList != null)
            {
                vResult = vEmployeeList.FindEmployee(AEmployeeCode);
            }
            return vResult;
        }

        /// <summary>
        /// 查找雇员
        /// </summary>
        /// <param name="ARID"></param>
        /// <returns></returns>
        public CEmployeeDefine FindEmployee(long ARID)
        {
            CEmployeeDefine vResult = null;
            if (m_EmployeeManager != null)
            {
                // This looks the employee up by RID through the manager directly, bypassing the
                // cached list and its lazy load.
                vResult = m_EmployeeManager.Find(ARID);
            }
            return vResult;
        }
        
        /// <summary>
        /// 查询某个机构下的雇员列表
        /// </summary>
        /// <returns></returns>
        public CEmployeeList QueryEmployeeList()
        {
            if (!m_IsLoadedEmployee)
            {
                if (m_EmployeeManager != null)
                {
                    // Unlike most loaders, the list is assigned from the return value instead of
                    // filled by ref. The old list object is dropped and the cache becomes whatever
                    // the manager returns, including null.
                    m_EmployeeList = m_EmployeeManager.QueryEmployeeList(OrganCode);
                }
                m_IsLoadedEmployee = true;
            }
            return m_EmployeeList;
        }

        /// <summary>
        /// 返回机构雇员的数据表结构
        /// </summary>
        /// <returns></returns>
        public DataTable GetOrganEmployeeDataTable()
        {
            DataTable vResult = null;
            if (m_EmployeeManager != null)
            {
                CEmployeeList vEmployeeList = QueryEmployeeList();
                if (vEmployeeList != null && vEmployeeList.Count > 0)
                {
                    // This uses the same pattern as the other table methods: null for no manager
                    // or an empty list, otherwise one accepted row per cached employee.
                    vResult = m_EmployeeManager.Clone();
                    foreach (CEmployeeDefine vEmployee in vEmployeeList)
                    {
                        DataRow vRow = vResult.NewRow();
                        vEmployee.ObjectToRow(ref vRow);
                        vResult.Rows.Add(vRow);
                    }
                    vResult.AcceptChanges();
                }
            }
            return vResult;
        }
        
        
        /// <summary>
        /// 建立部门
        /// </summary>
        /// <param name="AParentDeptCode"></param>
        /// <returns></returns>
        public CDepartmentDefine CreateDepartment(string AParentDeptCode)
        {
            CDepartmentDefine vResult = null;
            if (m_DeptManager != null)
            {
                // AParentDeptCode goes only to the manager. The new department is then stamped
                // with this OrganCode and appended to the cached list. The first
                // QueryDepartmentList call replaces that list, so a department created earlier is
                // only returned then if the manager's list contains it.
                vResult = m_DeptManager.CreateDepartment(AParentDeptCode);
                if (vResult != null)
                {
                    vResult.OrganCode = this.OrganCode;
                    m_DepartmentList.Add(vResult);
                }
            }
            return vResult;
        }

        /// <summary>
        /// 删除部门
        /// </summary>
        /// <param name="ADepartment"></param>
        /// <returns></returns>
        public bool DeleteDepartment(CDepartmentDefine ADepartment)
        {
            bool vResult = false;
            if (m_DeptManager != null)
            {
                // The department is removed from the cache only after the manager reports success.
                vResult = m_DeptManager.Delete(ADepartment);
                if (vResult)
                {
                    m_DepartmentList.Remove(ADepartment);
                }
            }
            return vResult;
        }

        /// <summary>
        /// 删除部门
        /// </summary>
        /// <param name="ADepartmentCode"></param>
        /// <returns></returns>
        public bool DeleteDepartment(string ADepartmentCode)
        {
            bool vResult = false;
            if (m_DeptManager != null)
            {
                // The department is found through the manager by OrganCode and department code,
                // not in the cached list. The delete and cache update are then done by
                // DeleteDepartment(CDepartmentDefine).
                CDepartmentDefine vDepartment = FindDept(ADepartmentCode);
                if (vDepartment != null)
                {
                    vResult = DeleteDepartment(vDepartment);
                }
            }
            return vResult;
        }

        /// <summary>
        /// 保存部门到数据库中
        /// </summary>
        /// <returns></returns>
        public bool SaveDepartment()
        {
            bool vResult = false;
            if (m_DeptManager != null)
            {
                vResult = m_DeptManager.BatchSave();
            }
            return vResult;
        }

        /// <summary>
        /// 根据部门编号查找部门对象
        /// </summary>
        /// <param name="ADeptCode"></param>
        /// <returns></returns>
        public CDepartmentDefine FindDept(string ADeptCode)
        {
            CDepartmentDefine vResult = null;
            if (m_DeptManager != null)
            {
                // This queries the manager on every call and never touches m_DepartmentList or its
                // load flag.
                vResult = m_DeptManager.FindDepartment(OrganCode,ADeptCode);
            }
            return vResult;
        }

        /// <summary>
        /// 根据ARID获取部门的信息
        /// </summary>
        /// <param name="ARID"></param>
        /// <returns></returns>
        public CDepartmentDefine FindDept(long ARID)
        {
            CDepartmentDefine vResult = null;
            if (m_DeptManager != null)
            {
                vResult = m_DeptManager.Find(ARID);
            }
            return vResult;
        }

        /// <summary>
        /// 查询某机构下的部门列表
        /// </summary>
        /// <returns></returns>
        public CDepartmentList QueryDepartmentList()
        {
            if (!m_IsLoadedDeptList)
            {
                if (m_DeptManager != null)
                {
                    // GetRootList's result replaces the cached list instead of filling it by ref,
                    // so the previous list object is dropped.
                    m_DepartmentList = m_DeptManager.GetRootList(OrganCode);
                }
                m_IsLoadedDeptList = true;
            }
            return m_DepartmentList;
        }

        /// <summary>
        /// 获取机构部门的DataTable
        /// </summary>
        /// <returns></returns>
        public ExDataTable GetOrganDeptDataTable()
        {
            ExDataTable vResult = null;
            if (m_DeptManager != null)
            {
                // Unlike the other table methods, the table is cloned before the list is checked.
                // An existing manager with no departments therefore yields an empty ExDataTable
                // instead of null.
                vResult = m_DeptManager.Clone();
                CDepartmentList vDeptList = QueryDepartmentList();
                if (vDeptList != null && vDeptList.Count > 0)
                {
                    foreach (CDepartmentDefine vDept in vDeptList)
                    {
                        DataRow vRow = vResult.NewRow();
                        vDept.ObjectToRow(ref vRow);
                        vResult.Rows.Add(vRow);
                    }
                    vResult.AcceptChanges();
                }
            }
            return vResult;
        }

        /// <summary>
        /// 创建新的岗位
        /// </summary>
        /// <returns></returns>
        public CPostDefine CreatePostDefine()
        {
            CPostDefine vResult = null;
            if (m_PostManager != null)
            {
                // CreatePost gets no organization code. This organization's code is set on the
                // result before it is appended to the cached post list.
                vResult = m_PostManager.CreatePost();
                if (vResult != null)
                {
                    vResult.OrganCode = this.OrganCode;
                    m_PostDefineList.Add(vResult);
                }
            }
            return vResult;
        }

        /// <summary>
        /// 删除岗位定义
        /// </summary>
        /// <param name="APostDefine"></param>
        public bool DeletePostDefine(CPostDefine APostDefine)
        {
            bool vResult = false;
            if (m_PostManager != null)
            {
                vResult = m_PostManager.Delete(APostDefine);
                if (vResult)
                {
                    m_PostDefineList.Remove(APostDefine);
                }
            }
            return vResult;
        }

        /// <summary>
        /// 删除岗位定义
        /// </summary>
        /// <param name="APostDefineCode"></param>
        public bool DeletePostDefine(string APostDefineCode)
        {
            bool vResult = false;
            // The post is looked up in the cached post list before the manager check, which loads
            // the list on first use. The delete and the cache removal on success then mirror
            // DeletePostDefine(CPostDefine).
            CPostDefine vPostDefine = FindPostDefine(APostDefineCode);
            if (vPostDefine != null && m_PostManager != null)
            {
                vResult = m_PostManager.Delete(vPostDefine);
                if (vResult)
                {
                    m_PostDefineList.Remove(vPostDefine);
                }
            }
            return vResult;
        }

        /// <summary>
        /// 保存岗位定义信息
        /// </summary>
        public bool SavePostDefine()
        {
            bool vResult = false;
            if (m_PostManager != null)
            {
                vResult = m_PostManager.BatchSave();
            }
            return vResult;
        }

        /// <summary>
        /// 查找岗位定义信息
        /// </summary>
        /// <param name="APostCode"></param>
        public CPostDefine FindPostDefine(string APostCode)
        {
            CPostDefine vResult = null;
            CPostDefineList vList = QueryPostDefineList();
            if (vList != null)
            {
                // FindObject searches only the cached list, so posts created through
                // CreatePostDefine are found before they are saved.
                vResult = vList.FindObject(APostCode);
            }
            return vResult;
        }

        /// <summary>
        /// 查找岗位定义信息
        /// </summary>
        /// <param name="ARID"></param>
        public CPostDefine FindPostDefine(long ARID)
        {
            // This calls the manager by RID without a null check, so it requires the full
            // constructor.
            return m_PostManager.Find(ARID);
        }

        /// <summary>
        /// 查询岗位定义信息
        /// </summary>
        public CPostDefineList QueryPostDefineList()
        {
            if (!m_IsLoadedPostList)
            {
                if (m_PostManager != null)
                {
                    // The list is passed by ref, so posts appended by CreatePostDefine before the
                    // first load are in the instance handed to QueryPostDefine.
                    m_PostManager.QueryPostDefine(OrganCode, ref m_PostDefineList);
                }
                m_IsLoadedPostList = true;
            }
            return m_PostDefineList;
        }

        /// <summary>
        /// 返回机构岗位定义的数据表结构
        /// </summary>
        /// <returns></returns>
        public DataTable GetPostDefineDataTable()
        {
            DataTable vResult = null;
            if (m_PostManager != null)
            {
                CPostDefineList vPostDefineList = QueryPostDefineList();
                if (vPostDefineList != null && vPostDefineList.Count > 0)
                {
                    // The table is built only when there is at least one post. Otherwise the
                    // method returns null.
                    vResult = m_PostManager.Clone();
                    foreach (CPostDefine vPostDefine in vPostDefineList)
                    {
                        DataRow vRow = vResult.NewRow();
                        vPostDefine.ObjectToRow(ref vRow);
                        vResult.Rows.Add(vRow);
                    }
                    vResult.AcceptChanges();
                }
            }
            return vResult;
        }

        /// <summary>
        /// 创建用户组
        /// </summary>
        /// <returns></returns>
        public CUserGroupDefine CreateUserGroupDefine()
        {
            CUserGroupDefine vResult = null;
            if (m_UserGroupManager != null)
            {
                // The new group is stamped with this OrganCode and appended to the cached list. It
                // is persisted only through SaveUserGroup.
                vResult = m_UserGroupManager.CreateUserGroup();
                if (vResult != null)
                {
                    vResult.OrganCode = this.OrganCode;
                    m_UserGroupList.Add(vResult);
                }
            }
            return vResult;
        }

        /// <summary>
        /// 删除用户组定义
        /// </summary>
        /// <param name="AUserGroupDefine"></param>
        public bool DeleteUserGroup(CUserGroupDefine AUserGroupDefine)
        {
            bool vResult = false;
            if (m_UserGroupManager != null)
            {
                vResult = m_UserGroupManager.Delete(AUserGroupDefine);
                if (vResult)
                {
                    m_UserGroupList.Remove(AUserGroupDefine);
                }
            }
            return vResult;
        }

        /// <summary>
        /// 删除用户组定义
        /// </summary>
        /// <param name="AUserGroupCode"></param>
        public bool DeleteUserGroup(int AUserGroupCode)
        {
            bool vResult = false;
            // This overload checks m_LocalUserManager before looking up the group. The delete
            // itself goes through DeleteUserGroup(CUserGroupDefine), which checks
            // m_UserGroupManager and removes the group from the cache on success.
            if (m_LocalUserManager != null)
            {
                CUserGroupDefine vUserGroupDefine = FindUserGroup(AUserGroupCode);
                if (vUserGroupDefine != null)
                {
                    vResult = DeleteUserGroup(vUserGroupDefine);
                }
            }
            return vResult;
        }

        /// <summary>
        /// 保存用户组的数据
        /// </summary>
        public bool SaveUserGroup()
        {
            bool vResult = false;
            if (m_UserGroupManager != null)
            {
                vResult = m_UserGroupManager.BatchSave();
            }
            return vResult;
        }

        /// <summary>
        /// 查找用户组
        /// </summary>
        /// <param name="AUserGroupCode"></param>
        public CUserGroupDefine FindUserGroup(long AUserGroupCode)
        {
            CUserGroupDefine vResult = null;
            CUserGroupList vList = QueryUserGroupDefineList();
            if (vList != null)
            {
                // An int code from DeleteUserGroup widens to long here. The search covers only the
                // cached list, which loads on first use.
                vResult = vList.FindObject(AUserGroupCode);
            }
            return vResult;
        }

        /// <summary>
        /// 查询用户组定义
        /// </summary>
        public CUserGroupList QueryUserGroupDefineList()
        {
            if (!m_IsLoadedUserGroup)
            {
                if (m_UserGroupManager != null)
                {
                    // The list is passed by ref, so groups created before the first load are in
                    // the instance handed to Load.
                    m_UserGroupManager.Load(OrganCode,ref m_UserGroupList);
                }
                m_IsLoadedUserGroup = true;
            }
            return m_UserGroupList;            
        }

        /// <summary>
        /// 返回机构用户组的数据表结构
        /// </summary>
        /// <returns></returns>
        public DataTable GetUserGroupDataTable()
        {
            DataTable vResult = null;
            if (m_UserGroupManager != null)
            {
                CUserGroupList vUserGroupList = QueryUserGroupDefineList();
                if (vUserGroupList != null && vUserGroupList.Count > 0)
                {
                    vResult = m_UserGroupManager.Clone();
                    foreach (CUserGroupDefine vUserGroup in vUserGroupList)
                    {
                        DataRow vRow = vResult.NewRow();
                        vUserGroup.ObjectToRow(ref vRow);
                        vResult.Rows.Add(vRow);
                    }
                    vResult.AcceptChanges();
                }
            }
            return vResult;
        }


        /// <summary>
        /// 创建用户
        /// </summary>
        /// <returns></returns>
        public CUserDefine CreateUserDefine()
        {
            CUserDefine vResult = null;
            if (m_LocalUserManager != null)
            {
                // The new user is stamped with this OrganCode and appended to the cached user
                // list. Nothing is saved until SaveUser.
                vResult = m_LocalUserManager.CreateUser();
                if (vResult != null)
                {
                    vResult.OrganCode = this.OrganCode;
                    m_UserList.Add(vResult);
                }
            }
            return vResult;
        }

        /// <summary>
        /// 删除用户定义
        /// </summary>
        /// <param name="AUserDefine"></param>
        public bool DeleteUser(CUserDefine AUserDefine)
        {
            bool vResult = false;
            if (m_LocalUserManager != null)
            {
                vResult = m_LocalUserManager.Delete(AUserDefine);
                if (vResult)
                {
                    m_UserList.Remove(AUserDefine);
                }
            }
            return vResult;
        }

        /// <summary>
        /// 删除用户定义
        /// </summary>
        /// <param name="AccountCode"></param>
        public bool DeleteUser(string AccountCode)
        {
            bool vResult = false;
            if (m_LocalUserManager != null)
            {
                // The user is found in the cached user list by account code, which loads the list
                // on first use. The delete then goes through DeleteUser(CUserDefine).
                CUserDefine vUserDefine = FindUser(AccountCode);
                if (vUserDefine != null)
                {
                    vResult = DeleteUser(vUserDefine);
                }
            }
            return vResult;
        }

        /// <summary>
        /// 保存用户
        /// </summary>
        public bool SaveUser()
        {
            bool vResult = false;
            if (m_LocalUserManager != null)
            {
                vResult = m_LocalUserManager.BatchSave();
            }
            return vResult;
        }

        /// <summary>
        /// 查找用户
        /// </summary>
        /// <param name="AUserCode"></param>
        public CUserDefine FindUser(string AUserCode)
        {
            CUserDefine vResult = null;
            CUserList vList = QueryUserDefineList();
            if (vList != null)
            {
                vResult = vList.FindObject(AUserCode);
            }
            return vResult;
        }

        /// <summary>
        /// 查询用户定义
        /// </summary>
        public CUserList QueryUserDefineList()
        {
            if (!m_IsLoadedUser)
            {
                if (m_LocalUserManager != null)
                {
                    // The list is passed by ref, like the role, post and user-group loaders.
                    m_LocalUserManager.Load(OrganCode, ref m_UserList);
                }
                m_IsLoadedUser = true;
            }
            return m_UserList;
        }

        /// <summary>
        /// 返回机构用户的数据表结构
        /// </summary>
        /// <returns></returns>
        public DataTable GetUserDefineDataTable()
        {
            DataTable vResult = null;
            if (m_LocalUserManager != null)
            {
                CUserList vUserList = QueryUserDefineList();
                if (vUserList != null && vUserList.Count > 0)
                {
                    // This follows the same table-building pattern: null for no manager or no
                    // users, otherwise one accepted row per cached user.
                    vResult = m_LocalUserManager.Clone();
                    foreach (CUserDefine vUser in vUserList)
                    {
                        DataRow vRow = vResult.NewRow();
                        vUser.ObjectToRow(ref vRow);
                        vResult.Rows.Add(vRow);
                    }
                    vResult.AcceptChanges();
                }
            }
            return vResult;
        }

        /// <summary>
        /// 取消当前的操作
        /// </summary>
        public override void CancelEdit()
        {
            // The base cancel runs first. ClearAll then empties and flags for reload every lazily
            // loaded cache except user groups, products and brands. The managers are not asked to
            // cancel here.
            base.CancelEdit();
            this.ClearAll();
        }

        /// <summary>
        /// 取消当前部门的操作
        /// </summary>
        public void CancelDeptEdit()
        {
            // Only the flag is reset and the cached list keeps its items. The next
            // QueryDepartmentList replaces the list with the manager's result. m_DeptManager must
            // be non-null.
            m_IsLoadedDeptList = false;
            m_DeptManager.CancelEdit();
        }

        /// <summary>
        /// 取消岗位的操作
        /// </summary>
        public void CancelPostEdit()
        {
            // Unlike RefreshPost, the list is not cleared, so the next QueryPostDefineList passes
            // the old items by ref to the manager.
            m_IsLoadedPostList = false;
            m_PostManager.CancelEdit();
        }
                
        /// <summary>
        /// 取消雇员的操作
        /// </summary>
        public void CancelEmployeeEdit()
        {
            // The cached list is not cleared here. It is replaced by the manager's result on the
            // next QueryEmployeeList.
            m_IsLoadedEmployee = false;
            m_EmployeeManager.CancelEdit();
        }

        /// <summary>
        /// 取消机构角色的操作
        /// </summary>
        public void CancelOrganRoleEdit()
        {
            // The role list keeps its items, so the next QueryRoleList hands them by ref to
            // GetRoleList.
            m_IsLoadedRole = false;
            m_OrganRoleRelationSvc.CancelEdit();
        }

        /// <summary>
        /// 取消用户的操作
        /// </summary>
        public void CancelUserEdit()
        {
            // The user list keeps its items, so the next QueryUserDefineList hands them by ref to
            // Load.
            m_IsLoadedUser = false;
            m_LocalUserManager.CancelEdit();
        }

        /// <summary>
        /// 刷新当前信息
        /// </summary>
        public override void Refresh()
        {
            // The base row refresh runs first, then the caches are cleared, then five managers are
            // refreshed. The user-group, product and brand managers are not refreshed, and each of
            // the five called here must be non-null.
            base.Refresh();
            this.ClearAll();
            m_DeptManager.Refresh();
            m_PostManager.Refresh();
            m_EmployeeManager.Refresh();
            m_OrganRoleRelationSvc.Refresh();
            m_LocalUserManager.Refresh();

        }

        /// <summary>
        /// 刷新部门
        /// </summary>
        public void RefreshDept()
        {
            m_IsLoadedDeptList = false;
            // The list is replaced on the next QueryDepartmentList anyway. Clearing it also
            // empties the instance for any code still holding the old reference.
            m_DepartmentList.Clear();
            m_DeptManager.Refresh();
        }

        /// <summary>
        /// 刷新岗位
        /// </summary>
        public void RefreshPost()
        {
            m_IsLoadedPostList = false;
            // Because the list is emptied before the reload, the next QueryPostDefineList hands an
            // empty list to the manager.
            m_PostDefineList.Clear();
            m_PostManager.Refresh();
        }

        /// <summary>
        /// 刷新雇员
        /// </summary>
        public void RefreshEmployee()
        {
            m_IsLoadedEmployee = false;
            // Clearing matters for references handed out earlier, because QueryEmployeeList
            // replaces the list on its next run.
            m_EmployeeList.Clear();
            m_EmployeeManager.Refresh();
        }

        /// <summary>
        /// 刷新机构角色
        /// </summary>
        public void RefreshOrganRole()
        {
            m_IsLoadedRole = false;
            // The next QueryRoleList starts from this emptied instance, because the role loader
            // fills by ref.
            m_OrganRoleList.Clear();
            m_OrganRoleRelationSvc.Refresh();
        }

        /// <summary>
        /// 刷新用户信息
        /// </summary>
        public void RefreshUser()
        {
            m_IsLoadedUser = false;
            // The next QueryUserDefineList starts from this emptied instance, because the user
            // loader fills by ref.
            m_UserList.Clear();
            m_LocalUserManager.Refresh();
        }

        /// <summary>
        /// 清空所有的信息
        /// </summary>
        private void ClearAll()
        {
            // Resets six of the nine load flags and empties the matching six lists. The
            // user-group, product and brand flags and lists are left as they are.
            m_IsLoadedDeptList = false;
            m_IsLoadedPostList = false;
            m_IsLoadedEmployee = false;
            m_IsLoadedOrgan = false;
            m_IsLoadedRole = false;
            m_IsLoadedUser = false;
            m_DepartmentList.Clear();
            m_PostDefineList.Clear();
            m_OrganList.Clear();
            m_OrganRoleList.Clear();
            m_EmployeeList.Clear();
            m_UserList.Clear();
        }

        /// <summary>
        /// 将SOrganDefine转换为COrganDefine
        /// </summary>
        /// <param name="ASource"></param>
        public void ConvertDataToObject(SOrganDefine ASource)
        {
            // ASource must not be null. Name and Remark are always overwritten, even with empty
            // values. ParentCode is copied only when the source has a non-empty one, so a null or
            // empty source ParentCode keeps the current value.
            this.Name = ASource.Name;
            if (!string.IsNullOrEmpty(ASource.ParentCode))
            {
                this.ParentCode = ASource.ParentCode;
            }
            this.Remark = ASource.Remark;
        }
    }
}
