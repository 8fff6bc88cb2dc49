/*
 * Wraps one department row and lazily loads, edits and deletes the department's child departments,
 * posts, roles and employees through injected services and managers. Each collection is cached in
 * a list field guarded by a loaded flag. The first query fills the list and sets the flag, and
 * later calls return the cache until Refresh or a cancel method clears the flag. Add and create
 * methods put new items into the cached list. Delete methods remove an item from it only after the
 * manager reports success. The DataTable methods copy the cached items into a table cloned from
 * the matching manager.
 */
using System.Data;

using quaveTia.Common;
using Albelia.Common;

namespace TalbeRex
{
	/// <summary>
	/// 部门定义
	/// </summary>
	public class CDepartmentDefine : CBaseControllerEx
	{
		#region private property

		/// <summary>
		/// Source of child departments. When null, GetChildList leaves m_DepartmentList as it is:
		/// empty after the full constructor, null after the parameterless one.
		/// </summary>
		IQueryDeptSvc m_QueryDeptSvc;

		/// <summary>
		/// Post manager, also registered as a child manager. It is the only source that replaces
		/// m_DeptPostList outright instead of filling it by ref.
		/// </summary>
		CDeptPostManager m_DeptPostManager;
		/// <summary>
		/// Role relation manager behind QueryRoleList, AddRole, DeleteRole and
		/// GetDeptRoleDataTable.
		/// </summary>
		CRoleDeptRelationManager m_DeptRoleRelationService;
		/// <summary>
		/// Employee relation manager behind every employee method. Through Clone it also supplies
		/// the column layout for GetDeptEmployeeDataTable.
		/// </summary>
		CDeptEmployeeRelationManager m_PostEmployeeRelationSvc;
		/// <summary>
		/// Cached lists, one per collection. The full constructor creates each one empty, and they
		/// stay null after the parameterless one, which is why readers test for null.
		/// </summary>
		CDepartmentList m_DepartmentList;
		CDeptPostList m_DeptPostList;
		CDeptRoleList m_DeptRoleList;
		CDeptEmployeeList m_EmployeeList;

		/// <summary>
		/// Each loaded flag stays false until its query method runs once. The flag is set even when
		/// the service is null, so the query is not retried, and Refresh and the cancel methods
		/// clear the flags.
		/// </summary>
		bool m_IsLoadedDeptPost;
		/// <summary>
		/// 已经加载了职位表
		/// </summary>
		bool m_IsLoadedRole;
		/// <summary>
		/// m_IsLoadedDept is cleared by CancelEdit and Refresh, but not by any of the three
		/// per-collection cancel methods.
		/// </summary>
		bool m_IsLoadedDept;
		bool m_IsLoadedEmployee;

		#endregion
		
		#region public property
		/// <summary>
		/// 机构代码
		/// </summary>
		public string OrganCode
		{
			// If the column holds DBNull, ToString yields an empty string rather than null.
			get{return Row[CBaseOrganDefine.OrganCode].ToString();}
			set{Row[CBaseOrganDefine.OrganCode] = value;}
		}
		/// <summary>
		/// 主键
		/// </summary>
		public long RID
		{
			get{return ExConvert.ToInt64(Row[CBaseOrganDefine.RID]);}
			set{Row[CBaseOrganDefine.RID] = value;}
		}
		/// <summary>
		/// 序列号
		/// </summary>
		public long SN
		{
			get{return ExConvert.ToInt64(Row[CBaseOrganDefine.SN]);}
			set{Row[CBaseOrganDefine.SN] = value;}
		}

		public string ParentCode
		{
			// ParentCode, DepartmentCode and Name use column names from TDepartmentDefine, while
			// OrganCode, RID, SN and Remark use CBaseOrganDefine. All of them index the same Row.
			get{return Row[TDepartmentDefine.ParentCode].ToString();}
			set{Row[TDepartmentDefine.ParentCode] = value;}
		}
		/// <summary>
		/// 部门代码
		/// </summary>
		public string DepartmentCode
		{
			get{return Row[TDepartmentDefine.DepartmentCode].ToString();}
			set{Row[TDepartmentDefine.DepartmentCode] = value;}
		}
		/// <summary>
		/// 名称
		/// </summary>
		public string Name
		{
			get{return Row[TDepartmentDefine.Name].ToString();}
			set{Row[TDepartmentDefine.Name] = value;}
		}
		/// <summary>
		/// 备注
		/// </summary>
		public string Remark
		{
			get{return Row[CBaseOrganDefine.Remark].ToString();}
			set{Row[CBaseOrganDefine.Remark] = value;}
		}
		#endregion

		public CDepartmentDefine()
		{
		}
		/// <summary>
		/// Keeps the three managers both as fields and as child managers of the base controller. It
		/// then creates empty cached lists, so the add methods and CancelEdit find a list even
		/// before any query has run.
		/// </summary>
		public CDepartmentDefine(ISysConfigRole ASysConfigRole,IQueryDeptSvc AQueryDeptSvc,CDeptPostManager ADeptPostManager,CRoleDeptRelationManager ADeptRoleRelationService,CDeptEmployeeRelationManager APostEmployeeRelationSvc)
		{
			m_QueryDeptSvc = AQueryDeptSvc;
			m_DeptPostManager = ADeptPostManager;
			m_DeptRoleRelationService = ADeptRoleRelationService;
			m_PostEmployeeRelationSvc = APostEmployeeRelationSvc;
			AppendChildManager(ADeptPostManager);
			AppendChildManager(ADeptRoleRelationService);
			AppendChildManager(APostEmployeeRelationSvc);

			m_DepartmentList = new CDepartmentList();
			m_DeptPostList = new CDeptPostList();
			m_DeptRoleList = new CDeptRoleList();
			m_EmployeeList = new CDeptEmployeeList();
		}
		/// <summary>
		/// 获取子部门
		/// </summary>
		/// <returns></returns>
		public CDepartmentList GetChildList()
		{
			// Only on the first call is the child list fetched for this OrganCode and
			// DepartmentCode. The flag is set even without a service, so later calls return the
			// cache without another query.
			if(!m_IsLoadedDept)
			{
				if(m_QueryDeptSvc != null)
				{
					// The service result replaces the list object, so a list reference obtained
					// before this call keeps the old contents.
					m_DepartmentList = m_QueryDeptSvc.GetChildList(this.OrganCode,this.DepartmentCode);
				}
				m_IsLoadedDept = true;
			}
			return m_DepartmentList;
		}
		/// <summary>
		/// 是否存在子部门
		/// </summary>
		/// <returns></returns>
		public bool IsHasChild()
		{
			bool lResult = false;

			// Triggers the lazy load. A null list and an empty list both count as having no
			// children.
			CDepartmentList lList = GetChildList();
			if(lList != null && lList.Count > 0)
			{
				lResult = true;
			}

			return lResult;
		}
		/// <summary>
		/// 增加员工
		/// </summary>
		/// <param name="AEmployee">员工</param>
		/// <returns></returns>
		public CDeptEmployee AddEmployee(CEmployeeDefine AEmployee)
		{
			// Returns null when there is no manager or CreateItem returns null. Otherwise the new
			// relation is stamped with this department's codes and added to the cached employee
			// list.
			CDeptEmployee lResult = null;

			if(m_PostEmployeeRelationSvc != null)
			{
				lResult = m_PostEmployeeRelationSvc.CreateItem();

				if(lResult != null)
				{
					lResult.OrganCode = OrganCode;
					lResult.DepartmentCode = this.DepartmentCode;
					// The employee is attached to the department itself rather than to a post,
					// hence the empty post code.
					lResult.PostCode = string.Empty;
					// AEmployee must not be null, since its EmployeeCode is read directly.
					lResult.EmployeeCode = AEmployee.EmployeeCode;
					m_EmployeeList.Add(lResult);
				}
			}

			return lResult;
		}
		/// <summary>
		/// 增加员工
		/// </summary>
		/// <param name="AEmployeeCode">员工代码</param>
		/// <returns></returns>
		public CDeptEmployee AddEmployee(string AEmployeeCode)
		{
			// Returns null for a null or empty code, a missing manager, or a code that
			// FindEmployeeDefine cannot resolve within this OrganCode. Otherwise it delegates to
			// the object overload.
			CDeptEmployee lResult = null;
			if(!string.IsNullOrEmpty(AEmployeeCode))
			{
				CEmployeeDefine lEmployee = null;
				if(m_PostEmployeeRelationSvc != null)
				{
					lEmployee = m_PostEmployeeRelationSvc.FindEmployeeDefine(OrganCode,AEmployeeCode);
					if(lEmployee != null)
					{
						lResult = AddEmployee(lEmployee);
					}
				}
			}

			return lResult;
		}
		/// <summary>
		/// 删除员工
		/// </summary>
		/// <param name="ADeptEmployee">员工</param>
		/// <returns></returns>
		public bool DeleteEmployee(CDeptEmployee ADeptEmployee)
		{
			bool lResult = false;

			if(m_PostEmployeeRelationSvc != null)
			{
				// The cached list changes only after the manager's Delete returns true, so a
				// failed delete leaves the item in the cache.
				lResult = m_PostEmployeeRelationSvc.Delete(ADeptEmployee);
				if(lResult)
				{
					m_EmployeeList.Remove(ADeptEmployee);
				}
			}

			return lResult;
		}
		/// <summary>
		/// 删除员工
		/// </summary>
		/// <param name="AEmployeeCode">员工代码</param>
		/// <returns></returns>
		public bool DeleteEmployee(string AEmployeeCode)
		{
			bool lResult = false;

			// Looks the code up in the lazily loaded employee list. An unknown code returns false
			// without calling the manager.
			CDeptEmployee lEmployee = FindDeptEmployee(AEmployeeCode);
			if(lEmployee != null)
			{
				lResult = DeleteEmployee(lEmployee);
			}

			return lResult;
		}
		/// <summary>
		/// 查找部门员工
		/// </summary>
		/// <param name="AEmployeeCode"></param>
		/// <returns></returns>
		public CDeptEmployee FindDeptEmployee(string AEmployeeCode)
		{
			CDeptEmployee lResult = null;

			// Triggers the employee load. Returns null when the list is null or empty.
			CDeptEmployeeList lList = QueryDeptEmployeeList();
			if(lList != null && lList.Count > 0)
			{
				lResult = lList.FindEmployee(AEmployeeCode);
			}

			return lResult;
		}
		/// <summary>
		/// 获取部门员工列表
		/// </summary>
		/// <returns></returns>
		public CDeptEmployeeList QueryDeptEmployeeList()
		{
			if(!m_IsLoadedEmployee)
			{
				if(this.m_PostEmployeeRelationSvc != null)
				{
					// The manager fills m_EmployeeList through a ref parameter, so it may keep or
					// replace the list object. The flag is set either way, so the query runs once
					// per load cycle.
					m_PostEmployeeRelationSvc.GetEmployeeListByDept(this.OrganCode,this.DepartmentCode,ref m_EmployeeList);
				}
				m_IsLoadedEmployee = true;
			}

			return m_EmployeeList;
		}
		/// <summary>
		/// 获取部门员工数据表
		/// </summary>
		/// <returns></returns>
		public DataTable GetDeptEmployeeDataTable()
		{
			// Returns null, not an empty table, when there is no manager or the department has no
			// employees.
			DataTable lResult = null;

			if(this.m_PostEmployeeRelationSvc != null)
			{
				CDeptEmployeeList lEmployeeList = QueryDeptEmployeeList();
				if(lEmployeeList != null && lEmployeeList.Count > 0)
				{
					// Clone on the manager supplies a table with the manager's columns, and each
					// item writes itself into a new row.
					lResult = m_PostEmployeeRelationSvc.Clone();
					foreach(CDeptEmployee lItem in lEmployeeList)
					{
						DataRow lDataRow = lResult.NewRow();
						lItem.ObjectToRow(ref lDataRow);
						lResult.Rows.Add(lDataRow);
					}
					// AcceptChanges marks the copied rows as unchanged, so the table reads as
					// loaded data rather than as pending inserts.
					lResult.AcceptChanges();
				}
			}
			
			return lResult;
		}

		/// <summary>
		/// 创建部门岗位
		/// </summary>
		/// <param name="APostDefine">岗位</param>
		/// <returns></returns>
		public CDeptPostDefine CreateDeptPost(CPostDefine APostDefine)
		{
			CDeptPostDefine lResult = null;
			if(m_DeptPostManager != null)
			{
				// Loads first, so the new post is appended to the list object that later queries
				// return.
				QueryDeptPostList();
				lResult = m_DeptPostManager.CreateDeptPost();
				if(lResult != null)
				{
					lResult.OrganCode = this.OrganCode;
					lResult.DepartmentCode = this.DepartmentCode;
					// APostDefine must not be null, since its PostCode is read directly.
					lResult.PostCode = APostDefine.PostCode;
					m_DeptPostList.Add(lResult);
				}
			}
			return lResult;
		}
		/// <summary>
		/// 创建部门岗位
		/// </summary>
		/// <param name="APostCode">岗位代码</param>
		/// <returns></returns>
		public CDeptPostDefine CreateDeptPost(string APostCode)
		{
			// Same as the object overload but takes the post code directly. The code is not
			// checked against existing posts, so a duplicate code can be added.
			CDeptPostDefine lResult = null;
			if(m_DeptPostManager != null)
			{
				QueryDeptPostList();
				lResult = m_DeptPostManager.CreateDeptPost();
				if(lResult != null)
				{
					lResult.OrganCode = this.OrganCode;
					lResult.DepartmentCode = this.DepartmentCode;
					lResult.PostCode = APostCode;
					m_DeptPostList.Add(lResult);
				}
			}
			return lResult;
		}
		/// <summary>
		/// 删除部门岗位
		/// </summary>
		/// <param name="APostCode">岗位代码</param>
		/// <returns></returns>
		public bool DeleteDeptPost(string APostCode)
		{
			// Post codes are compared with CCommonOperation.SameText. The loop stops at the first
			// match whether or not the delete succeeds, so at most one post is deleted per call,
			// and false is returned when nothing matches.
			bool lResult = false;

			if(m_DeptPostManager != null)
			{
				CDeptPostList lList = QueryDeptPostList();
				if(lList != null && lList.Count > 0)
				{
					foreach(CDeptPostDefine lItem in lList)
					{
						if(CCommonOperation.SameText(lItem.PostCode,APostCode))
						{
							lResult = m_DeptPostManager.Delete(lItem);
							if(!lResult)
							{
								break;
							}
							else
							{
								// The removal is followed immediately by break, so the foreach
								// enumerator is not advanced after the collection has changed.
								m_DeptPostList.Remove(lItem);
								break;
							}
						}
					}//end foreach
				}
			}
			return lResult;
		}
		/// <summary>
		/// 删除部门岗位
		/// </summary>
		/// <param name="ADeptPostDefine">部门岗位</param>
		/// <returns></returns>
		public bool DeleteDeptPost(CDeptPostDefine ADeptPostDefine)
		{
			// A null argument returns false. Otherwise deletion goes by post code, so the first
			// cached post with that code is deleted, which need not be this very object.
			bool lResult = false;

			if(ADeptPostDefine != null)
			{
				lResult = DeleteDeptPost(ADeptPostDefine.PostCode);
			}

			return lResult;
		}
		/// <summary>
		/// 保存岗位
		/// </summary>
		/// <returns></returns>
		public bool SavePost()
		{
			bool lResult = false;

			if(m_DeptPostManager != null)
			{
				// Saves through the manager's BatchSave. The cached post list is not touched.
				lResult = m_DeptPostManager.BatchSave();
			}

			return lResult;
		}
		/// <summary>
		/// 查找部门岗位定义
		/// </summary>
		/// <param name="APostCode"></param>
		/// <returns></returns>
		public CDeptPostDefine FindDeptPost(string APostCode)
		{
			CDeptPostDefine lResult = null;

			// Searches the lazily loaded post cache by code. Returns null when the cache is null
			// or empty.
			CDeptPostList lList = QueryDeptPostList();
			if(lList != null && lList.Count > 0)
			{
				lResult = lList.FindObject(APostCode);
			}

			return lResult;
		}
		/// <summary>
		/// 查找部门岗位定义
		/// </summary>
		/// <param name="ARID"></param>
		/// <returns></returns>
		public CDeptPostDefine FindDeptPost(long ARID)
		{
			CDeptPostDefine lResult = null;

			if(m_DeptPostManager != null)
			{
				// Asks the manager directly instead of the cache. The as cast yields null when the
				// found object is not a CDeptPostDefine.
				lResult = m_DeptPostManager.Find(ARID) as CDeptPostDefine;
			}
			
			return lResult;
		}
		/// <summary>
		/// 查询部门岗位列表
		/// </summary>
		/// <returns></returns>
		public CDeptPostList QueryDeptPostList()
		{
			// Unlike the employee and role lists, which their managers fill by ref, this list is
			// the object that Load returns for this department.
			if(!m_IsLoadedDeptPost)
			{
				if(this.m_DeptPostManager != null)
				{
					// Load replaces the list object, so posts are created only after the first
					// load.
					m_DeptPostList = this.m_DeptPostManager.Load(this);
				}

				// Set even without a manager, so a missing manager is not consulted again until
				// the flag is cleared.
				m_IsLoadedDeptPost = true;
			}

			return m_DeptPostList;
		}
		/// <summary>
		/// 获取部门岗位数据表
		/// </summary>
		/// <returns></returns>
		public DataTable GetDeptPostDataTable()
		{
			// Same shape as GetDeptEmployeeDataTable, with the post manager supplying the table
			// layout. Returns null when there are no posts.
			DataTable lResult = null;

			if(this.m_DeptPostManager != null)
			{
				CDeptPostList lDeptPostList = QueryDeptPostList();
				if(lDeptPostList != null && lDeptPostList.Count > 0)
				{
					lResult = m_DeptPostManager.Clone();
					foreach(CDeptPostDefine lItem in lDeptPostList)
					{
						DataRow lDataRow = lResult.NewRow();
						lItem.ObjectToRow(ref lDataRow);
						lResult.Rows.Add(lDataRow);
					}
					lResult.AcceptChanges();
				}
			}
			
			return lResult;
		}
		/// <summary>
		/// 增加职务到部门
		/// </summary>
		/// <param name="ARole"></param>
		/// <returns></returns>
		public CDeptRole AddRole(CRoleDefine ARole)
		{
			CDeptRole lResult = null;

			if(m_DeptRoleRelationService != null)
			{
				// The new relation takes this department's codes and ARole.Code. ARole must not be
				// null.
				lResult = m_DeptRoleRelationService.CreateItem();
				if(lResult != null)
				{
					lResult.OrganCode = this.OrganCode;
					lResult.DepartmentCode = DepartmentCode;
					lResult.RoleCode = ARole.Code;
					m_DeptRoleList.Add(lResult);
				}
			}

			return lResult;
		}
		/// <summary>
		/// 增加职位到部门
		/// </summary>
		/// <param name="ARoleCode"></param>
		/// <returns></returns>
		public CDeptRole AddRole(long ARoleCode)
		{
			CDeptRole lResult = null;

			if(m_DeptRoleRelationService != null)
			{
				// Resolves the role through FindRoleDefine. An unknown code returns null and adds
				// nothing.
				CRoleDefine lRoleDefine = m_DeptRoleRelationService.FindRoleDefine(ARoleCode);
				if(lRoleDefine != null)
				{
					lResult = AddRole(lRoleDefine);
				}
			}

			return lResult;
		}
		/// <summary>
		/// 删除部门职位
		/// </summary>
		/// <param name="ARole"></param>
		/// <returns></returns>
		public bool DeleteRole(CDeptRole ARole)
		{
			bool lResult = false;

			if(m_DeptRoleRelationService != null)
			{
				// The cached role list loses the item only after the manager's Delete returns
				// true.
				lResult = m_DeptRoleRelationService.Delete(ARole);
				if(lResult)
				{
					m_DeptRoleList.Remove(ARole);
				}
			}

			return lResult;
		}
		/// <summary>
		/// 删除部门职位
		/// </summary>
		/// <param name="ARoleCode"></param>
		/// <returns></returns>
		public bool DeleteRole(long ARoleCode)
		{
			bool lResult = false;

			// An unknown role code returns false without calling the manager.
			CDeptRole lRole = FindRole(ARoleCode);
			if(lRole != null)
			{
				lResult = DeleteRole(lRole);
			}

			return lResult;
		}
		/// <summary>
		/// 查找部门职位
		/// </summary>
		/// <param name="ARoleCode"></param>
		/// <returns></returns>
		public CDeptRole FindRole(long ARoleCode)
		{
			CDeptRole lResult = null;

			// Triggers the role load. Returns null when the list is null or empty.
			CDeptRoleList lList = QueryRoleList();
			if(lList != null && lList.Count > 0)
			{
				lResult = lList.FindObject(ARoleCode);
			}
			return lResult;
		}
		/// <summary>
		/// 获取部门职务列表
		/// </summary>
		/// <returns></returns>
		public CDeptRoleList QueryRoleList()
		{
			if(!m_IsLoadedRole)
			{
				if(this.m_DeptRoleRelationService != null)
				{
					// Role relations for this OrganCode and DepartmentCode are filled into
					// m_DeptRoleList by ref.
					this.m_DeptRoleRelationService.GetRoleList(this.OrganCode,this.DepartmentCode,ref m_DeptRoleList);
				}

				this.m_IsLoadedRole = true;
			}
			return m_DeptRoleList;
		}
		/// <summary>
		/// 获取部门职务数据表
		/// </summary>
		/// <returns></returns>
		public DataTable GetDeptRoleDataTable()
		{
			// Returns null when there is no manager or the role list is empty. Otherwise rows are
			// copied as in the other DataTable methods.
			DataTable lResult = null;

			if(this.m_DeptRoleRelationService != null)
			{
				CDeptRoleList lDeptRoleList = QueryRoleList();
				if(lDeptRoleList != null && lDeptRoleList.Count > 0)
				{
					lResult = m_DeptRoleRelationService.Clone();
					foreach(CDeptRole lItem in lDeptRoleList)
					{
						DataRow lDataRow = lResult.NewRow();
						lItem.ObjectToRow(ref lDataRow);
						lResult.Rows.Add(lDataRow);
					}
					lResult.AcceptChanges();
				}
			}
			
			return lResult;
		}

		#region CancellEdit 取消所有编辑

		/// <summary>
		/// The base state is cancelled first, then each child manager, then the cached lists are
		/// emptied. m_IsLoadedDept is reset here, so GetChildList loads the child list again.
		/// </summary>
		public override void CancelEdit ()
		{
			base.CancelEdit ();

			// Each per-collection cancel clears its loaded flag and cancels its manager, so the
			// next query reloads that collection.
			CancelPostEdit();
			CancelEmployeeEdit();
			CancelRoleEdit();

			// Lists are cleared in place rather than replaced, so references already handed out
			// see the empty list.
			if(m_DeptRoleList != null)
			{
				m_DeptRoleList.Clear();
			}
			if(m_DepartmentList != null)
			{
				m_DepartmentList.Clear();
			}
			m_IsLoadedDept = false;
			if(m_DeptPostList != null)
			{
				m_DeptPostList.Clear();
			}
			if(m_EmployeeList != null)
			{
				m_EmployeeList.Clear();
			}
		}
		/// <summary>
		/// 取消岗位编辑
		/// </summary>
		public void CancelPostEdit()
		{
			// Only the flag is reset here. The next QueryDeptPostList then replaces m_DeptPostList
			// through Load.
			m_IsLoadedDeptPost = false;
			if(m_DeptPostManager != null)
			{
				m_DeptPostManager.CancelEdit();
			}
		}
		/// <summary>
		/// 取消员工编辑
		/// </summary>
		public void CancelEmployeeEdit()
		{
			// Leaves m_EmployeeList as it is. The next QueryDeptEmployeeList passes it by ref to
			// be refilled.
			m_IsLoadedEmployee = false;
			if(m_PostEmployeeRelationSvc != null)
			{
				m_PostEmployeeRelationSvc.CancelEdit();
			}
		}
		/// <summary>
		/// 取消职位编辑
		/// </summary>
		public void CancelRoleEdit()
		{
			// Leaves m_DeptRoleList as it is. The next QueryRoleList passes it by ref to be
			// refilled.
			m_IsLoadedRole = false;
			if(m_DeptRoleRelationService != null)
			{
				m_DeptRoleRelationService.CancelEdit();
			}
		}

		#endregion CancellEdit

		#region Refresh 刷新数据
		public override void Refresh ()
		{
			base.Refresh ();

			// Clears all four loaded flags but keeps the cached lists, so each collection is
			// queried again on its next access.
			m_IsLoadedDept = false;
			m_IsLoadedDeptPost = false;
			m_IsLoadedEmployee = false;
			m_IsLoadedRole = false;
		}
		#endregion Refresh

		#region ConvertDataToObject
		/// <summary>
		/// Copies Name and Remark unconditionally, but ParentCode only when the source has one, so
		/// an empty source parent keeps the current ParentCode. Codes and keys are not copied.
		/// </summary>
		public void ConvertDataToObject(SDepartmentDefine ASource)
		{
			this.Name = ASource.Name;
			if(!string.IsNullOrEmpty(ASource.ParentCode))
			{
				this.ParentCode = ASource.ParentCode;
			}
			this.Remark = ASource.Remark;
		}
		#endregion ConvertDataToObject
	}
}
