/*
 * Represents one user record. Most properties read or write a column of the underlying Row. Roles,
 * groups and application products come from child managers taken from the hashtable passed to the
 * constructor. Each of these child lists is loaded on its first Get or Query call and remembered
 * by a loaded flag, which the matching Refresh or Cancel method clears so that the next call
 * reloads. Add methods create items through the managers. The role and group delete methods remove
 * an item from the local list only when the manager reports success. The employee name and the
 * brand name are looked up from the query services each time they are read.
 */
using System;
using System.Collections.Generic;
using quaveTia.Common.Interfaces;
using quaveTia.Common;
using System.Data;
using quaveTia.Client.Common;
using Albelia.Common;
using System.Collections;
using Albelia.Common.Client;

namespace TalbeRex
{   
    public class CUserDefine : CBaseControllerEx
    {
        #region T_UserInfo字段
        /// <summary>
        /// The string properties use ToString on the column value, so a DBNull column reads as an
        /// empty string.
        /// </summary>
        public String OrganCode
        {
            get { return Row[TUserInfoTable.OrganCode].ToString(); }
            set { Row[TUserInfoTable.OrganCode] = value; }
        }

        public Int64 RID
        {
            get { return ExConvert.ToInt64(Row[TUserInfoTable.RID]); }
            set { Row[TUserInfoTable.RID] = value; }
        }
        public Int64 SN
        {
            get { return ExConvert.ToInt64(Row[TUserInfoTable.SN]); }
            set { Row[TUserInfoTable.SN] = value; }
        }
        public String AccountCode
        {
            get { return Row[TUserInfoTable.AccountCode].ToString(); }
            set { Row[TUserInfoTable.AccountCode] = value; }
        }
        /// <summary>
        /// 用户编号
        /// </summary>
        public String UserID
        {
            get { return Row[TUserInfoTable.UserID].ToString(); }
            set { Row[TUserInfoTable.UserID] = value; }
        }


        public int AreaID
        {
            get { return ExConvert.ToInt32(Row[TUserInfoTable.AreaID]); }
            set { Row[TUserInfoTable.AreaID] = value; }
        }
        /// <summary>
        /// 登录服务器ID
        /// </summary>
        public int LoginServerID
        {
            get { return ExConvert.ToInt32(Row[TUserInfoTable.LoginServerID]); }
            set { Row[TUserInfoTable.LoginServerID] = value; }
        }
        /// <summary>
        /// 员工编号
        /// </summary>
        public String EmployeeCode
        {
            get { return Row[TUserInfoTable.EmployeeCode].ToString(); }
            set { Row[TUserInfoTable.EmployeeCode] = value; }
        }


        /// <summary>
        /// 员工姓名
        /// </summary>
        public String EmployeeName
        {
            // Queries the employee service on every read and overwrites m_Employee. It returns an
            // empty string when there is no service or no employee is found.
            get
            {
                string strResult = string.Empty; 
                if (m_QueryEmployeeSvc != null)
                {
                    m_Employee = m_QueryEmployeeSvc.QueryEmployee(OrganCode, EmployeeCode);
                    if (m_Employee != null)
                        strResult = m_Employee.Name;
                }

                return strResult;
            }
        }

        /// <summary>
        /// 用户登录名
        /// </summary>
        public String LoginName
        {
            get { return Row[TUserInfoTable.LoginName].ToString(); }
            set { Row[TUserInfoTable.LoginName] = value; }
        }
        public String UserFullname
        {
            get { return Row[TUserInfoTable.UserFullname].ToString(); }
            set { Row[TUserInfoTable.UserFullname] = value; }
        }
        public String UserPassword
        {
            get { return Row[TUserInfoTable.UserPassword].ToString(); }
            set { Row[TUserInfoTable.UserPassword] = value; }
        }

        /// <summary>
        /// 实行用户类型校验
        /// </summary>
        public ELocalUserKind UserType
        {
            get
            {
                // The stored value is converted to Int64, narrowed to int and then cast to the
                // enum. The setter writes the enum value itself into the column.
                return (ELocalUserKind)(int)ExConvert.ToInt64(Row[TUserInfoTable.UserType]);
            }
            set { Row[TUserInfoTable.UserType] = value; }
        }

        /// <summary>
        /// 实行用户状态校验， UserStatus not null (0-锁定，1-激活，2-注销）
        /// </summary>
        public ELocalUserState UserStatus
        {
            get
            {
                return (ELocalUserState)(int)ExConvert.ToInt64(Row[TUserInfoTable.UserStatus]);
            }
            set { Row[TUserInfoTable.UserStatus] = value; }
        }
        /// <summary>
        /// 品牌编号
        /// </summary>
        public String OwnerBrand
        {
            get { return Row[TUserInfoTable.OwnerBrand].ToString(); }
            set { Row[TUserInfoTable.OwnerBrand] = value; }
        }
       
        /// <summary>
        /// OwnerBrand
        /// </summary>
        public String BrandName_CN
        {
            // Like EmployeeName, this queries the brand service on every read and returns an empty
            // string when there is no service or no brand is found.
            get
            {
                string strResult = string.Empty;
                if (m_QueryBrandSvc != null)
                {
                    m_BrandDefine = m_QueryBrandSvc.QueryBrand(OwnerBrand);
                    if (m_BrandDefine != null)
                        strResult = m_BrandDefine.Name_CN;
                }

                return strResult;
            }
        }

        public String BrandCatalogID
        {
            // Uses the literal column name m_catalog_id; RowToObject fills it with a new GUID
            // string when it is blank.
            get { return Row["m_catalog_id"].ToString(); }
            set { Row["m_catalog_id"] = value; }
        }
        public String Remark
        {
            get { return Row[TUserInfoTable.Remark].ToString(); }
            set { Row[TUserInfoTable.Remark] = value; }
        }
        
        #endregion
        /// <summary>
        /// Query services used only by the EmployeeName and BrandName_CN getters; either one may be
        /// null.
        /// </summary>
        private IQueryEmployeeSvc m_QueryEmployeeSvc = null;
        private IQueryBrandSvc m_QueryBrandSvc = null;
        private CBrandDefine m_BrandDefine = null;
        //用户角色关系定义表
        private CUserRoleRelationList m_RoleList = new CUserRoleRelationList();
        /// <summary>
        /// Each m_IsLoaded flag records whether its list was already loaded from its manager.
        /// Refresh and Cancel methods set it back to false.
        /// </summary>
        private bool m_IsLoadedRole = false;
        private CUserRoleRelationManager m_UserRoleManager;
        //用户产品应用
        private CUserAppProductList m_UserProductList = new CUserAppProductList();
        private bool m_IsLoadedProduct = false;
        private CUserAppProductManager m_UserAppProductManager;
        //用户处室部组部门
        private CGroupUserList m_GroupList = new CGroupUserList();
        private bool m_IsLoadedGroup = false;
        private CGroupUserRelationManager m_GroupUserManager;
        private CEmployeeDefine m_Employee = null;
        public CUserDefine()
        {

        }

        /// <summary>
        /// AChildTable is keyed by table name. A missing entry leaves that manager null. The
        /// product methods check for this; the role and group methods and their Refresh methods use
        /// the managers without a check.
        /// </summary>
        public CUserDefine(ISysConfigRole ASysConfigRole, System.Collections.Hashtable AChildTable,
            IQueryEmployeeSvc AQueryEmployeeSvc, IQueryBrandSvc AQueryBrandSvc)
            : base(ASysConfigRole)
        {
            m_QueryEmployeeSvc = AQueryEmployeeSvc;
            m_QueryBrandSvc = AQueryBrandSvc;
            m_UserRoleManager = (CUserRoleRelationManager)AChildTable[TUserRoleRelationTable.TableName];

            m_GroupUserManager = (CGroupUserRelationManager)AChildTable[TGroupUserRelation.TableName];
            // The product manager is looked up by a literal key rather than a table-name constant.
            // An entry of the wrong type makes the explicit cast throw.
            m_UserAppProductManager = (CUserAppProductManager)AChildTable["T_UserAppProduct"]; 
        }

        //增加应用产品
        public CUserAppProduct AddProduct(CAppDefine AppDefine)
        {
            // Returns null when there is no product manager. The new item is filled with this
            // user's organ code and UserID, but m_UserProductList is not changed here.
            CUserAppProduct item = null;
            if (m_UserAppProductManager != null)
            {
                item = m_UserAppProductManager.CreateUserAppProduct();
                item.UserID = this.UserID;
                item.AppID = AppDefine.AppID;
                item.OrganCode = this.OrganCode;
            }
            return item;
        }

        //删除应用产品
        public bool DeleteProduct(CUserAppProduct AUserAppProduct)
        {
            bool bResult = false;
            if (m_UserAppProductManager != null)
            {
                bResult = m_UserAppProductManager.Delete(AUserAppProduct);
            }
            return bResult;
        }

        //删除应用产品
        public bool DeleteProduct(string AppID)
        {
            // Returns false when there is no manager or no product matches this user's organ code,
            // UserID and AppID.
            bool bResult = false;
            if (m_UserAppProductManager != null)
            {
                CUserAppProduct p = m_UserAppProductManager.FindUserAppProduct(this.OrganCode, this.UserID, AppID);
                if (p != null)
                    bResult = m_UserAppProductManager.Delete(p);
            }
            return bResult;
        }

        /// <summary>
        /// 查找应用产品
        /// </summary>
        public CUserAppProduct FindUserAppProduct(string AppID)
        {
            CUserAppProduct item = null;
            if (m_UserAppProductManager != null)
            {
                item = m_UserAppProductManager.FindUserAppProduct(this.OrganCode, this.UserID, AppID);
            }
            return item;
        }
        public CUserAppProduct FindUserAppProduct(Int64 ARID)
        {
            CUserAppProduct item = null;
            if (m_UserAppProductManager != null)
            {
                item = m_UserAppProductManager.Find(ARID);
            }
            return item;
        }

        //用户应用产品列表
        public CUserAppProductList QueryUserProduct()
        {
            // The flag is set even when the manager is null, so the same, possibly empty, list is
            // returned until RefreshAppProduct or CancelAppEdit clears it.
            if (!m_IsLoadedProduct)
            {
                if (m_UserAppProductManager != null)
                {
                    m_UserAppProductManager.QueryUserAppProduct(this.OrganCode, this.UserID, ref m_UserProductList);
                }
                m_IsLoadedProduct = true;
            }
            return m_UserProductList;
        }

        /// <summary>
        /// 加入一个组
        /// </summary>
        public CGroupUserRelationDefine AddGroup(Int64 AGroupCode)
        {
            // Unlike AddProduct, the new group link is also added straight to the local
            // m_GroupList.
            CGroupUserRelationDefine item = m_GroupUserManager.CreateItem();

            item.OrganCode = this.OrganCode;
            item.AccountCode = this.AccountCode;
            item.UserGroupCode = AGroupCode;
            m_GroupList.Add(item);
            return item;
        }
        /// <summary>
        /// 从组中去除
        /// </summary>
        public Boolean DeleteGroup(Int64 AGroupCode)
        {
            Boolean bResult = false;
            // Searches only m_GroupList, so a group that has not been loaded with GetGroupList or
            // added with AddGroup is not found and the method returns false.
            CGroupUserRelationDefine item = m_GroupList.FindObject(AGroupCode, this.AccountCode);
            if (item != null)
            {
                bResult = m_GroupUserManager.Delete(item);
                if (bResult)
                {
                    m_GroupList.Remove(item);
                }
            }

            return bResult;
        }
        /// <summary>
        /// 增加角色
        /// </summary>
        public CUserRoleRelationDefine AddRole(Int64 ARoleCode)
        {
            // The new role link is created by the role manager and added straight to the local
            // m_RoleList.
            CUserRoleRelationDefine item = m_UserRoleManager.CreateUserRoleDefine();

            item.OrganCode = this.OrganCode;
            item.AccountCode = this.AccountCode;
            item.RoleCode = ARoleCode;
            m_RoleList.Add(item);
            return item;
        }
        /// <summary>
        /// 删除角色
        /// </summary>
        public Boolean DeleteRole(Int64 ARoleCode)
        {
            Boolean bResult = false;
            // Like DeleteGroup, this only finds roles already in m_RoleList and removes one
            // locally only when the manager's Delete succeeds.
            CUserRoleRelationDefine item = m_RoleList.FindObject(ARoleCode, this.AccountCode);
            if (item != null)
            {
                bResult = m_UserRoleManager.Delete(item);
                if (bResult)
                {
                    m_RoleList.Remove(item);
                }
            }

            return bResult;
        }
        /// <summary>
        /// 查找角色定义
        /// </summary>
        public CRoleDefine FindRoleDefine(Int64 ARoleCode)
        {
            // Returns null when there is no role manager.
            CRoleDefine pResult = null;
            if (m_UserRoleManager != null)
                pResult = m_UserRoleManager.FindRoleDefine(ARoleCode);
            return pResult;
        }
        /// <summary>
        /// 查找用户属于的角色
        /// </summary>
        public CUserRoleRelationDefine FindObject(Int64 ARoleCode)
        {
            // Looks only in the locally held role list for this role code and account code; it
            // does not load the list.
            return m_RoleList.FindObject(ARoleCode, AccountCode);
        }

        /// <summary>
        /// 取得用户相关的部组列表
        /// </summary>
        public CGroupUserList GetGroupList()
        {
            if (!m_IsLoadedGroup)
            {
                // m_GroupList is passed by ref, so the manager may fill it or replace the
                // instance.
                m_GroupUserManager.GetGroupList(this.OrganCode, this.AccountCode, ref m_GroupList);
                m_IsLoadedGroup = true;
            }
            return m_GroupList;
        }
        /// <summary>
        /// 取得用户相关的角色列表
        /// </summary>
        public CUserRoleRelationList GetRoleList()
        {
            if (!m_IsLoadedRole)
            {
                // Loads the roles for this organ code and account code into m_RoleList by ref,
                // once per loaded flag.
                m_UserRoleManager.QueryRoleByUser(OrganCode, AccountCode, ref m_RoleList);
                m_IsLoadedRole = true;
            }
            return m_RoleList;
        }
        /// <summary>
        /// 刷新
        /// </summary>
        public override void Refresh()
        {
            // Each Refresh* call clears its loaded flag so the next Get* or Query* call reloads.
            // The group and role managers are called here without a null check.
            base.Refresh();
            RefreshUserGroup();
            RefreshAppProduct();
            RefreshRole();
        }
        /// <summary>
        /// 刷新用户部组关系定义表
        /// </summary>
        public void RefreshUserGroup()
        {
            m_IsLoadedGroup = false;
            m_GroupUserManager.Refresh();
        }
        /// <summary>
        /// 刷新角色定义表
        /// </summary>
        public void RefreshRole()
        {
            m_IsLoadedRole = false;
            m_UserRoleManager.Refresh();
        }
        /// <summary>
        /// 刷新应用产品列表
        /// </summary>
        public void RefreshAppProduct()
        {
            m_IsLoadedProduct = false;
            if (m_UserAppProductManager != null)
            {
                m_UserAppProductManager.Refresh();
            }
        }
        /// <summary>
        /// 取消修改
        /// </summary>
        public override void CancelEdit()
        {
            // The base edit is cancelled first, then each child manager. Each child cancel also
            // clears its loaded flag so the list reloads on next access.
            base.CancelEdit();
            CancelUserGroupEdit();
            CancelRoleEdit();
            CancelAppEdit();
        }
        public void CancelUserGroupEdit()
        {
            // Clearing the flag makes the next GetGroupList reload from the manager after the
            // manager's edits are cancelled.
            m_IsLoadedGroup = false;
            if (m_GroupUserManager != null)
            {
                m_GroupUserManager.CancelEdit();
            }
        }
        public void CancelRoleEdit()
        {
            m_IsLoadedRole = false;
            if (m_UserRoleManager != null)
            {
                m_UserRoleManager.CancelEdit();
            }
        }
        public void CancelAppEdit()
        {
            m_IsLoadedProduct = false;
            if (m_UserAppProductManager != null)
            {
                m_UserAppProductManager.CancelEdit();
            }
        }

        public override void RowToObject(DataRow ARow)
        {
            // After the base class loads the row, a blank catalog ID is replaced with a new GUID
            // string, so every loaded user has a non-empty value.
            base.RowToObject(ARow);
            if (string.IsNullOrEmpty(this.BrandCatalogID))
                this.BrandCatalogID = Guid.NewGuid().ToString();
        }

        /// <summary>
        /// Copies nine fields from ASource. Organ code, RID, SN, account code, UserID, owner brand
        /// and catalog ID keep their current values.
        /// </summary>
        public  void ConvertDataToObject(SUserDefine ASource)
        {
            AreaID = ASource.AreaID;
            LoginServerID = ASource.LoginServerID;
            LoginName = ASource.LoginName;
            UserFullname = ASource.UserFullname;
            EmployeeCode = ASource.EmployeeCode;
            UserPassword = ASource.UserPassword;
            UserType = ASource.UserType;
            UserStatus = ASource.UserStatus;
            Remark = ASource.Remark;
        }

    }
}
