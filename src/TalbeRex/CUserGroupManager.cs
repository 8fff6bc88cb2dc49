/*
 * Manages user groups on the client and links each group to its group-user and group-role relation
 * managers. CUserGroupManager loads the group table once, for the organ code of the first Load
 * call, through CGroupClientService. It creates groups, saves their changes in a batch and writes
 * the returned RID and UserGroupCode back in UpdateID. The two child managers are registered with
 * AppendChildManager and also stored in m_ChildTable under their table names, and each
 * CUserGroupDefine it creates reads them from there. Each group lazily loads and caches its user
 * and role lists and adds or deletes relations through the child managers. CancelEdit and Refresh
 * clear these caches, so the next Get call reloads.
 */
using System;
using System.Collections;
using System.Data;
using quaveTia.Common;
using quaveTia.Common.Data;
using quaveTia.Client.Common;
using Albelia.Common;

namespace TalbeRex
{
	//********************************
	//以下是分组相关类
	//CUserGroupManager、CUserGroupDefine、CUserGroupList
	public class CUserGroupManager : CBaseManagerTemplateEx<CUserGroupDefine>,IQueryGroupSvc
	{
		private CGroupClientService m_Svc;
		//表vs对应的下级管理对象转换表
		private Hashtable m_ChildTable = new Hashtable();
		public CUserGroupManager()
		{
		}
		/// <summary>
		/// The keys must match those read in the CUserGroupDefine constructor. Hashtable.Add throws
		/// on a duplicate key, so the two table names must differ.
		/// </summary>
		public CUserGroupManager(ISysConfigRole ASysConfigRole, CGroupRoleRelationManager AGroupRoleManager,
			CGroupUserRelationManager AGroupUserManager)
			: base(TUserGroup.TableName, ASysConfigRole)
		{
			AppendChildManager(AGroupUserManager);
			AppendChildManager(AGroupRoleManager);
			m_ChildTable.Add(TGroupRoleRelation.TableName, AGroupRoleManager);
			m_ChildTable.Add(TGroupUserRelation.TableName, AGroupUserManager);
		}

		private CGroupClientService FindService()
		{
			if (m_Svc == null)
			{
				m_Svc = new CGroupClientService(m_SysConfigRole);
			}
			return m_Svc;
		}
		protected override void CreateSchema()
		{
			if (m_DataTable == null)
			{
				m_DataTable = new ExDataTable();
			}
			m_DataTable.Columns.Add(TUserGroup.RID, typeof(long));
			m_DataTable.Columns.Add(TUserGroup.SN, typeof(long));
			m_DataTable.Columns.Add(TUserGroup.OrganCode, typeof(string));
			m_DataTable.Columns.Add(TUserGroup.UserGroupCode, typeof(long));
			m_DataTable.Columns.Add(TUserGroup.Name, typeof(string));
			m_DataTable.Columns.Add(TUserGroup.Status, typeof(int));
			m_DataTable.Columns.Add(TUserGroup.Describe, typeof(string));
			SetPrimaryKey(m_DataTable, new string[] { TUserGroup.RID});
		}

		/// <summary>
		/// m_ChildTable is passed so the new group can reach both relation managers. UserGroupCode
		/// is not set here; UpdateID writes it from m_ID after a save.
		/// </summary>
		protected override CUserGroupDefine CreateCtrlItem()
		{
			CUserGroupDefine result = new CUserGroupDefine(m_SysConfigRole,m_ChildTable);
			NewItem(result);
			result.RID = GetNewID(TUserGroup.RID);
			result.SN = GetSn(TUserGroup.SN);
			AddItem(result);
			return result;
		}

		public CUserGroupDefine CreateUserGroup()
		{
			return CreateCtrlItem();
		}

		/// <summary>
		/// Sends GetChanges to the service and applies the returned data to IDs. It accepts changes
		/// only when the save returns true.
		/// </summary>
		public bool BatchSave()
		{
			bool result = false;
			CGroupClientService svc = FindService();
			if (svc != null)
			{
				byte[] changeData = this.GetChanges();
				result = svc.BatchSave(ref changeData);
				if (result)
				{
					if (this.CheckMethodParameters(changeData))
					{
						UpdateID(changeData);
					}
					this.AcceptChanges();
				}

			}
			return result;
		}

		/// <summary>
		/// m_NewRID becomes RID and m_ID is converted to the numeric UserGroupCode.
		/// </summary>
		protected override void UpdateID(CUserGroupDefine AObject, DataRow ARow)
		{
			AObject.RID =ExConvert.ToInt64(ARow["m_NewRID"]);
			AObject.UserGroupCode = ExConvert.ToInt64(ARow["m_ID"]);
			AcceptChanges(AObject);
		}

        /// <summary>
        /// Only the first call on this manager fetches data, and its AOrganCode decides which rows
        /// are loaded. Later calls return at once without touching AList. FillData receives AList,
        /// so the loaded objects are placed in it.
        /// </summary>
        public void Load(string AOrganCode,ref CUserGroupList AList)
		{
			if (!m_IsLoaded)
			{
				if (AList == null)
				{
					AList =new CUserGroupList ();
				}
				else
				{
					AList.Clear();
				}
				CGroupClientService svc = FindService();
				if (svc != null)
				{
                    ExDataTable svrData = svc.Select(AOrganCode);
					if (svrData != null && svrData.Rows.Count > 0)
					{
						this.FillData(svrData, AList);
					}
				}
				m_IsLoaded = true;
			}
		}

        /// <summary>
        /// Load is called with a null list only to make sure the table is filled. The filter
        /// matches the organ code, with quotes doubled, and the numeric group code. For example,
        /// "A" and 7 compare OrganCode to 'A' and UserGroupCode to 7. The first match is returned,
        /// or null.
        /// </summary>
        public CUserGroupDefine QueryUserGroup(string AOrganCode, long AUserGroupCode)
        {
            CUserGroupDefine result = null;
            CUserGroupList list=null;
            Load(AOrganCode,ref list);
            string condition = string.Format("({0} = '{1}') and ({2} = {3})", TUserGroup.OrganCode, (AOrganCode ?? string.Empty).Replace("'", "''"), TUserGroup.UserGroupCode, AUserGroupCode);
            DataRow[] rows = m_DataTable.Select(condition, "", DataViewRowState.CurrentRows);
            if (rows.Length > 0)
            {
                result = GetObject(rows[0]);
            }
            return result;
        }

	}//public class CUserGroupManager : CBaseManagerTemplateEx<CUserGroupDefine>,IQueryGroupSvc

	public class CUserGroupDefine : CBaseControllerEx
	{
		/// <summary>
		/// Set only by the two-argument constructor, from the table built in CUserGroupManager.
		/// </summary>
		CGroupRoleRelationManager m_GroupRoleManager = null;
		CGroupUserRelationManager m_GroupUserManager = null;

		public long RID
		{
			get
			{
				return ExConvert.ToInt64(Row[TUserGroup.RID]);
			}
			set
			{
				Row[TUserGroup.RID] = value;
			}
		}

		public long SN
		{
			get
			{
				return ExConvert.ToInt64(Row[TUserGroup.SN]);
			}
			set
			{
				Row[TUserGroup.SN] = value;
			}
		}

		public string OrganCode
		{
			get
			{
				return Row[TUserGroup.OrganCode].ToString();
			}
			set
			{
				Row[TUserGroup.OrganCode] = value;
			}
		}

		public long UserGroupCode
		{
			get
			{
				return ExConvert.ToInt64(Row[TUserGroup.UserGroupCode]);
			}
			set
			{
				Row[TUserGroup.UserGroupCode] = value;
			}
		}

		public string Name
		{
			get
			{
				return Row[TUserGroup.Name].ToString();
			}
			set
			{
				Row[TUserGroup.Name] = value;
			}
		}

		/// <summary>
		/// Stored as an int column and cast to ELocalUserState when read.
		/// </summary>
		public ELocalUserState Status
		{
			get
			{
				return (ELocalUserState)ExConvert.ToInt32(Row[TUserGroup.Status]);
			}
			set
			{
				Row[TUserGroup.Status] = value;
			}
		}

		public string Describe
		{
			get
			{
				return Row[TUserGroup.Describe].ToString();
			}
			set
			{
				Row[TUserGroup.Describe] = value;
			}
		}
        /// <summary>
        /// Cached relation lists, filled by GetUserList and GetRoleList and extended by AddUser and
        /// AddRole.
        /// </summary>
        private CGroupUserList m_UserList = new CGroupUserList();
        private CGroupRoleList m_RoleList = new CGroupRoleList();
        /// <summary>
        /// Set after the first Get call. CancelEdit and Refresh reset them so the lists are fetched
        /// again.
        /// </summary>
        private bool m_IsLoadedUser = false;
        private bool m_IsLoadedRole = false;

		public CUserGroupDefine()
		{
		}
        public CUserGroupDefine(ISysConfigRole ASysConfigRole,Hashtable AChildList)
			: base(ASysConfigRole)
		{
            m_GroupRoleManager = (CGroupRoleRelationManager)AChildList[TGroupRoleRelation.TableName];
            m_GroupUserManager = (CGroupUserRelationManager)AChildList[TGroupUserRelation.TableName];
		}
        //add  group user
        public CGroupUserRelationDefine AddUser(string AccountCode)
        {
            // The new relation copies this group's current OrganCode and UserGroupCode and is
            // added to the cached user list.
            CGroupUserRelationDefine result = m_GroupUserManager.CreateItem();
            result.OrganCode = this.OrganCode;
            result.AccountCode = AccountCode;
            result.UserGroupCode = this.UserGroupCode;
            m_UserList.Add(result);
            return result;
        }
        //delete  group user
        public bool DeleteUser(string AUserCode)
        {
            // The relation is looked up only in the cached m_UserList, so GetUserList should have
            // been called first. It is removed from the cache only when the manager's Delete
            // returns true.
            bool result=false;
            CGroupUserRelationDefine obj = m_UserList.FindObject(this.UserGroupCode, AUserCode);
            if (obj != null)
            {
                result = m_GroupUserManager.Delete(obj);
                if (result)
                {
                    m_UserList.Remove(obj);
                }
            }
            return result;
        }
        /// <summary>
        /// AOrganCode is used only on the first call. Afterwards the cached list is returned until
        /// CancelEdit or Refresh.
        /// </summary>
        public CGroupUserList GetUserList(string AOrganCode)
        {
            if (!m_IsLoadedUser)
            {
                m_GroupUserManager.GetUserList(AOrganCode, this.UserGroupCode, ref m_UserList);
                m_IsLoadedUser = true;
            }
            return m_UserList;
        }
        //add  group role
        public CGroupRoleRelationDefine AddRole(long ARoleCode)
        {
            // The new relation copies this group's OrganCode and UserGroupCode and is cached in
            // m_RoleList.
            CGroupRoleRelationDefine result = m_GroupRoleManager.CreateGroupRole();
            result.OrganCode = this.OrganCode;
            result.UserGroupCode = this.UserGroupCode;
            result.RoleCode = ARoleCode;
            m_RoleList.Add(result);
            return result;
        }
        //delete  group Role
        public bool DeleteRole(long ARoleCode)
        {
            bool result=false;
            // The role code is passed first and the group code second. Removal from the cache
            // follows only a successful Delete.
            CGroupRoleRelationDefine obj = m_RoleList.FindObject(ARoleCode, this.UserGroupCode);
            if (obj != null)
            {
                result = m_GroupRoleManager.Delete(obj);
                if (result)
                {
                    m_RoleList.Remove(obj);
                }
            }
            return result;
        }
        /// <summary>
        /// Uses the group's own OrganCode, whereas GetUserList takes the organ code as an argument.
        /// </summary>
        public CGroupRoleList GetRoleList()
        {
            if (!m_IsLoadedRole)
            {
                m_GroupRoleManager.GetRoleList(this.OrganCode, this.UserGroupCode, ref m_RoleList);
                m_IsLoadedRole = true;
            }
            return m_RoleList;
        }
        /// <summary>
        /// After the base call, this clears both caches and rejects row changes, so the properties
        /// return the last accepted values.
        /// </summary>
        public  void CancelEdit()
        {
            base.CancelEdit();
            m_IsLoadedUser = false;
            m_IsLoadedRole = false;
            m_RoleList.Clear();
            m_UserList.Clear();
            this.Row.RejectChanges();
        }
        /// <summary>
        /// Clears the cached lists and flags after the base refresh, so the next Get call queries
        /// the child managers again.
        /// </summary>
        public  void Refresh()
        {
            base.Refresh();
            m_IsLoadedUser = false;
            m_IsLoadedRole = false;
            m_UserList.Clear();
            m_RoleList.Clear();
        }

        /// <summary>
        /// The source's Remark is stored in Describe. Identity fields are left unchanged.
        /// </summary>
        public void ConvertDataToObject(SUserGroupDefine ASource)
        {
            this.Name = ASource.Name;
            this.Status = ASource.Status;
            this.Describe = ASource.Remark;
        }

    }//public class CUserGroupDefine : CBaseControllerEx
}
