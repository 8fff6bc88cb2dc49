/*
 * Wraps one role row, exposing its columns as typed properties, and handles the role's
 * right-object relations through managers supplied at construction. Relation lists are loaded
 * lazily: GetRightObjectList queries the manager once and caches the result behind a loaded flag.
 * The Refresh and Cancel methods clear the cached lists and flags, so the next read goes back to
 * the manager. Adding and deleting right objects changes the cached list as well as going through
 * the manager.
 */
using System;
using quaveTia.Common;
using System.Collections;
using Albelia.Common;

namespace TalbeRex
{
    /// <summary>
    /// 角色类
    /// </summary>
    public class CRoleDefine : CBaseControllerEx
    {
        /// <summary>
        /// Relation managers come from the child-table map in the second constructor; the
        /// parameterless constructor leaves them null.
        /// </summary>
        private CUserRoleRelationManager m_UserRoleManager;
        private CRoleRightRelationManager m_RoleRightObjectManager;
        private CUserRoleRelationList m_UserList = new CUserRoleRelationList();
        private CRoleRightRelationList m_RightObjectList = new CRoleRightRelationList();

        private CGroupRoleRelationManager m_GroupRoleManager;
        private CGroupRoleList m_GroupList = new CGroupRoleList();
        /// <summary>
        /// Loaded flags record whether the matching cached list has been filled from a manager
        /// query; the Refresh and Cancel methods reset them to force a reload.
        /// </summary>
        private bool m_IsLoadedUser;
        private bool m_IsLoadedGroup;
        private bool m_IsLoadedRightObject;

        private COrganRoleRelationManager m_OrganRoleRelationSvc;
        private COrganRoleList m_OrganRoleList;
        private bool m_IsLoadedOrgan;

        #region 属性

        public Int64 RID
        {
            get
            {
                // Row values are converted with ExConvert on read and stored as given on write;
                // the properties keep no state of their own.
                return ExConvert.ToInt64(Row[TRoleTable.RID]);
            }
            set
            {
                Row[TRoleTable.RID] = value;
            }
        }
        public Int64 SN
        {
            get
            {
                return ExConvert.ToInt64(Row[TRoleTable.SN]);
            }
            set
            {
                Row[TRoleTable.SN] = value;
            }
        }
        public String AppID
        {
            get
            {
                return Row[TRoleTable.AppID].ToString();
            }
            set
            {
                Row[TRoleTable.AppID] = value;
            }
        }
        public Int64 Code
        {
            get
            {
                return ExConvert.ToInt64(Row[TRoleTable.RoleCode]);
            }
            set
            {
                Row[TRoleTable.RoleCode] = value;
            }
        }
        public String Name
        {
            get
            {
                return Row[TRoleTable.RoleName].ToString();
            }
            set
            {
                Row[TRoleTable.RoleName] = value;
            }
        }
        public EUserRoleType RoleType
        {
            get
            {
                // The column holds the enum's integer value; the cast back does not validate, so a
                // number outside EUserRoleType still yields an enum value without error.
                return (EUserRoleType)ExConvert.ToInt32(Row[TRoleTable.RoleType]);
            }
            set
            {
                Row[TRoleTable.RoleType] = value;
            }
        }
        public String Remark
        {
            get
            {
                return Row[TRoleTable.Remark].ToString();
            }
            set
            {
                Row[TRoleTable.Remark] = value;
            }
        }
        #endregion

        #region 构造函数
        public CRoleDefine()
            : base()
        { 
        }

        public CRoleDefine(ISysConfigRole ASysConfigRole, Hashtable AChildTable)
            : base(ASysConfigRole)
        {
            // Each manager is looked up by its relation table name; a missing key gives null from
            // the Hashtable, and the cast keeps it null.
            m_UserRoleManager = (CUserRoleRelationManager)AChildTable[TUserRoleRelationTable.TableName];
            m_RoleRightObjectManager = (CRoleRightRelationManager)AChildTable[TRoleRightsRelationTable.TableName];
            m_GroupRoleManager = (CGroupRoleRelationManager)AChildTable[TGroupRoleRelation.TableName];
            m_OrganRoleRelationSvc = (COrganRoleRelationManager)AChildTable[TOrganRoleRelation.TableName];
        }

        /// <summary>
        /// 添加权限到角色
        /// </summary>
        /// <param name="ARightObject"></param>
        /// <returns></returns>
        public CRoleRightRelationDefine AddRightObject(CRightObjectDefine ARightObject)
        {
            return AddRightObject(ARightObject.RightObjectCode);
        }

        /// <summary>
        /// 添加权限到角色
        /// </summary>
        /// <param name="ARightObjectCode"></param>
        /// <returns></returns>
        public CRoleRightRelationDefine AddRightObject(Int64 ARightObjectCode)
        {
            // The manager creates the relation, which is bound to this role's current Code and the
            // given right code and then appended to the cached list, so Code must be set before
            // adding.
            CRoleRightRelationDefine vResult = m_RoleRightObjectManager.CreateRoleRightObject();
            vResult.RightobjCode = ARightObjectCode;
            vResult.RoleCode = this.Code;
            m_RightObjectList.Add(vResult);
            return vResult;
        }

        /// <summary>
        /// 删除权限从角色中
        /// </summary>
        /// <param name="ARightObjectCode"></param>
        /// <returns></returns>
        public bool DeleteRightObject(Int64 ARightObjectCode)
        {
            bool vResult = false;
            // The lookup matches on both this role's Code and the right code; with no match
            // nothing is deleted and false is returned.
            CRoleRightRelationDefine vObject = m_RightObjectList.FindObject(this.Code, ARightObjectCode);
            if (vObject != null)
            {
                // The cached entry is dropped only after the manager reports success, so a failed
                // delete leaves the list unchanged.
                vResult = m_RoleRightObjectManager.Delete(vObject);
                if (vResult)
                {
                    m_RightObjectList.Remove(vObject);
                }
            }
            return vResult;
        }

       
        /// <summary>
        /// 获取权限列表
        /// </summary>
        /// <returns></returns>
        public CRoleRightRelationList GetRightObjectList()
        {        
            // The first call fills m_RightObjectList from the manager by this role's Code, passing
            // it by ref so the manager may replace the instance; later calls return the cache
            // until a refresh or cancel clears the flag.
            if ( !m_IsLoadedRightObject)
            {
                m_RoleRightObjectManager.QueryRightObjectByRole(this.Code, ref m_RightObjectList);
                m_IsLoadedRightObject = true;

            }
            return m_RightObjectList;
        }

        public override void Refresh()
        {
            // The base row refresh runs first; then the caches are emptied and each relation's
            // flag is reset and its manager refreshed, so the next Get call reloads.
            base.Refresh();
            m_UserList.Clear();
            m_GroupList.Clear();
            m_RightObjectList.Clear();
            RefreshRightObject();
            RefreshUser();
            RefreshUserGroup();
        }

        public void RefreshRightObject()
        {
            m_IsLoadedRightObject = false;
            // The null check lets refresh work on a role built with the parameterless constructor.
            if (m_RoleRightObjectManager != null)
            {
                m_RoleRightObjectManager.Refresh();
            }
        }
        public void RefreshUser()
        {
            m_IsLoadedUser = false;
            if (m_UserRoleManager != null)
            {
                m_UserRoleManager.Refresh();
            }
        }
        public void RefreshUserGroup()
        {
            m_IsLoadedGroup = false;
            if (m_GroupRoleManager != null)
            {
                m_GroupRoleManager.Refresh();
            }
        }

        public override void CancelEdit()
        {
            // This cancels the row edit and drops the cached lists, but unlike the per-relation
            // cancel methods it does not ask the managers to cancel.
            base.CancelEdit();
            m_IsLoadedUser = false;
            m_IsLoadedRightObject = false;
            m_IsLoadedGroup = false;
            m_UserList.Clear();
            m_GroupList.Clear();
            m_RightObjectList.Clear();
        }

        /// <summary>
        /// 取消权限列表的更改
        /// </summary>
        public void CancelRightObjectEdit()
        {
            // The cache is cleared and the flag reset, so the next GetRightObjectList queries the
            // manager again.
            m_IsLoadedRightObject = false;
            m_RightObjectList.Clear();
            m_RoleRightObjectManager.CancelEdit();
        }
        /// <summary>
        /// 取消用户列表的更改
        /// </summary>
        public void CancelUserEdit()
        {
            m_IsLoadedUser = false;
            m_UserList.Clear();
            m_UserRoleManager.CancelEdit();
        }
        /// <summary>
        /// 取消分组列表的更改
        /// </summary>
        public void CancelUserGroupEdit()
        {
            m_IsLoadedGroup = false;
            m_GroupList.Clear();
            m_GroupRoleManager.CancelEdit();
        }
        #endregion

        /// <summary>
        /// 将服务端获得的数据行转换成对象
        /// </summary>
        /// <param name="ASource"></param>
        public void ConvertDataToObject(SRoleDefine ASource)
        {
            // Only name, type and remark are copied; RID, SN, AppID and Code keep their current
            // values.
            Name = ASource.Name;
            RoleType = ASource.RoleType;
            Remark = ASource.Remark;
        }

    }

}
