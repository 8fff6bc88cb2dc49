/*
 * Represents one pairing of a role with a right object and manages the individual rights granted
 * within it. The role and right object display names are fetched on first read through the query
 * services and cached in fields. The rights list is loaded once through CRoleRightManager for this
 * RoleCode and RightobjCode, guarded by m_IsLoadedRight. AddRight and DeleteRight change both the
 * manager and the cached list. Refresh, RefreshRight and the cancel methods clear the list and the
 * flag, so the next read reloads.
 */
using quaveTia.Common;
using Albelia.Common;

namespace TalbeRex
{
	#region CRoleRightRelationDefine
	/// <summary>
	/// 职务权限关系定义类
	/// </summary>
	public class CRoleRightRelationDefine:CBaseControllerEx
	{
		#region private property
		/// <summary>
		/// Cached lookups behind RoleName and RightObjectName. Once set, they are not reloaded if
		/// RoleCode or RightobjCode changes later.
		/// </summary>
		CRoleDefine m_RoleDefine;
		CRightObjectDefine m_RightObject;

		IQueryRightObjectSvc m_QueryRightObjectSvc;
		IQueryRoleSvc m_QueryRoleSvc;
		/// <summary>
		/// Used without a null check by AddRight, DeleteRight, GetRoleRightList, Refresh and the
		/// cancel methods. Objects made with the parameterless constructor therefore cannot use
		/// those members.
		/// </summary>
		CRoleRightManager m_RoleRightManager;
		/// <summary>
		/// Created at declaration, so the list exists under both constructors and Clear never meets
		/// null.
		/// </summary>
		CRoleRightList m_RoleRightList = new CRoleRightList();
		bool m_IsLoadedRight;

		#endregion

		#region public property
		/// <summary>
		/// 获取或设置RID主键
		/// </summary>
		public long RID
		{
			get { return ExConvert.ToInt64(Row[TRoleRightsRelationTable.RID]); }
			set { Row[TRoleRightsRelationTable.RID] = value; }
		}

		/// <summary>
		/// 获取或设置序列号
		/// </summary>
		public long SN
		{
			get { return ExConvert.ToInt64(Row[TRoleRightsRelationTable.SN]); }
			set { Row[TRoleRightsRelationTable.SN] = value; }
		}

		/// <summary>
		/// 获取或设置职务编号
		/// </summary>
		public long RoleCode
		{
			get { return ExConvert.ToInt64(Row[TRoleRightsRelationTable.RoleCode]); }
			set { Row[TRoleRightsRelationTable.RoleCode] = value; }
		}

		/// <summary>
		/// 获取或设置功能权限编号
		/// </summary>
		public long RightobjCode
		{
			get { return ExConvert.ToInt64(Row[TRoleRightsRelationTable.RightobjCode]); }
			set { Row[TRoleRightsRelationTable.RightobjCode] = value; }
		}

		/// <summary>
		/// 功能权限对象名称
		/// </summary>
        public string RightObjectName
        {
            get
            {
				string lResult = string.Empty;

				if(m_RightObject != null)
				{
					lResult = m_RightObject.DisplayName;
				}
				else
				{
					// If the lookup returns null, nothing is cached, an empty string is returned,
					// and the next read queries again.
					if(m_QueryRightObjectSvc != null)
					{
						m_RightObject = m_QueryRightObjectSvc.QueryRightObject(this.RightobjCode);
						if(m_RightObject != null)
						{
							lResult = m_RightObject.DisplayName;
						}
					}
				}
				
				return lResult;
            }   
        }

		/// <summary>
		/// 职位名称
		/// </summary>
		public string RoleName
		{
			// Same caching as RightObjectName, but the lookup is keyed by RoleCode through the
			// role query service.
			get
			{
				string lResult = string.Empty;

				if(m_RoleDefine != null)
				{
					lResult = m_RoleDefine.Name;
				}
				else
				{
					if(m_QueryRoleSvc != null)
					{
						m_RoleDefine = m_QueryRoleSvc.QueryRole(this.RoleCode);
						if(m_RoleDefine != null)
						{
							lResult = m_RoleDefine.Name;
						}
					}
				}
				return lResult;
			}
		}

		#endregion

		#region RoleDefine 构造函数
		public CRoleRightRelationDefine ()
		{
		}

		public CRoleRightRelationDefine (
			ISysConfigRole ASysConfigRole
			,CRoleRightManager ARoleRightManager
			,IQueryRoleSvc AQueryRoleSvc
			,IQueryRightObjectSvc AQueryRightObjectSvc):base(ASysConfigRole)
		{
			m_QueryRightObjectSvc = AQueryRightObjectSvc;
			m_QueryRoleSvc = AQueryRoleSvc;
			m_RoleRightManager = ARoleRightManager;
		}

		#endregion RoleDefine

		#region AddRight 增加功能权限
		/// <summary>
		/// 增加功能权限
		/// </summary>
		/// <param name="ARightCode">功能权限代码</param>
		public CRoleRightDefine AddRight(long ARightCode)
		{
			// The new right takes its role and right object codes from this relation. No check is
			// made for an existing right with the same code.
			CRoleRightDefine lResult = m_RoleRightManager.CreateRoleRight();

			lResult.RightObjectCode = this.RightobjCode;
			lResult.RoleCode = this.RoleCode;
			lResult.RightCode = ARightCode;

			m_RoleRightList.Add(lResult);

			return lResult;
		}
		#endregion AddRight

		#region DeleteRight 删除功能权限
		/// <summary>
		/// 删除功能权限
		/// </summary>
		/// <param name="ARightCode">功能权限代码</param>
		/// <returns></returns>
		public bool DeleteRight(long ARightCode)
		{
			bool lResult = false;

			// Loads the list first if needed, then searches it.
			CRoleRightDefine lRoleRight = GetRoleRightList().FindObject(ARightCode);
			// An unknown code returns false. The cached list loses the item only after the
			// manager's Delete returns true.
			if (lRoleRight != null)
			{
				lResult = m_RoleRightManager.Delete(lRoleRight);
				if(lResult)
				{
					m_RoleRightList.Remove(lRoleRight);
				}
			}

			return lResult;
		}
		#endregion DeleteRight

		#region FindRoleRight 查找权限
		/// <summary>
		/// 查找权限
		/// </summary>
		/// <param name="ARightCode">权限代码</param>
		/// <returns></returns>
		public CRoleRightDefine FindRoleRight(long ARightCode)
		{
		    CRoleRightDefine lResult = null;

			// Returns the first right with ARightCode from the lazily loaded list, or null when
			// none matches.
			CRoleRightList lList = GetRoleRightList();
			if (lList != null)
			{
				lResult = lList.FindObject(ARightCode);
			}

			return lResult;
		}
		#endregion FindRoleRight

		#region GetRoleRightList 获取功能权限列表
		/// <summary>
		/// 获取功能权限列表
		/// </summary>
		/// <returns></returns>
		public CRoleRightList GetRoleRightList()
		{
			if(!m_IsLoadedRight)
			{
				// Fills m_RoleRightList by ref for this RoleCode and RightobjCode. Afterwards the
				// flag makes later calls return the cache.
				m_RoleRightManager.GetRoleRightList(this.RoleCode,this.RightobjCode,ref m_RoleRightList);
				m_IsLoadedRight = true;
			}

			return m_RoleRightList;
		}
		#endregion GetRoleRightList

		#region Refresh 刷新数据
		/// <summary>
		/// 刷新权限数据
		/// </summary>
		public override void Refresh ()
		{
			base.Refresh ();

			// Clears the flag and the list and refreshes the manager, so the next GetRoleRightList
			// reloads.
			m_IsLoadedRight = false;
			m_RoleRightList.Clear();
			m_RoleRightManager.Refresh();
		}
		/// <summary>
		/// 刷新权限数据
		/// </summary>
		public void RefreshRight()
		{
			// Same steps as Refresh, but without calling base.Refresh.
			m_IsLoadedRight = false;
			m_RoleRightList.Clear();
			m_RoleRightManager.Refresh();
		}
		#endregion Refresh

		#region CancellEdit 取消所有编辑
		/// <summary>
		/// 取消所有编辑
		/// </summary>
		public override void CancelEdit ()
		{
			base.CancelEdit ();
			
			// After the base cancel, drops the cached rights and cancels the manager's pending
			// edits.
			m_IsLoadedRight = false;
			m_RoleRightList.Clear();

			m_RoleRightManager.CancelEdit();
		}

		/// <summary>
		/// 取消功能权限编辑
		/// </summary>
		public void CancelRightEdit()
		{
			// Same steps as CancelEdit, but without calling base.CancelEdit.
			m_IsLoadedRight = false;
			m_RoleRightList.Clear();

			m_RoleRightManager.CancelEdit();
		}
		#endregion CancellEdit

		#region ConvertDataToObject
		/// <summary>
		/// 转化数据为对象
		/// </summary>
		/// <param name="ASource"></param>
		public void ConvertDataToObject(SRoleRightObjectDefine ASource)
		{
			// Only the right object code is copied from the source.
			RightobjCode = ASource.RightObjectCode;
		}
		#endregion ConvertDataToObject
		
	}
	#endregion CRoleRightRelationDefine
}
