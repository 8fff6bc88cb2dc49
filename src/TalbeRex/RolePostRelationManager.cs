/*
 * Manages role–post relation rows, keyed by organization, department and post, in an in-memory
 * table, and defines the list type used for results. Lookups by organization, department and post,
 * or by organization and role, search current local rows first. If none match, they ask a lazily
 * created CPostRoleRelationCS and fill the table from its reply. FindPostRole searches only local
 * rows. New CPostRole items capture the post and role query services, so SetRoleQuerySvc and
 * SetPostQuerySvc must be called before items are created if those items are to receive them.
 */
using System.Data ;
using quaveTia.Common;
using quaveTia.Common.Data ;
using quaveTia.Common.Attribute;
using Albelia.Common;

namespace TalbeRex
{
	/// <summary>
	/// 角色和岗位关系管理类
	/// </summary>
	public class CRolePostRelationManager : CBaseManagerTemplateEx<CPostRole>
	{
		#region private
		private CPostRoleRelationCS m_Svc = null ;
		private IQueryRoleSvc m_RoleQuerySvc = null ;
		private IQueryPostDefineSvc m_PostDefineQuerySvc = null ;	
		/// <summary>
		/// Created on first use from the base's m_SysConfigRole and reused after that.
		/// </summary>
		private CPostRoleRelationCS FindService()
		{
			if (m_Svc == null)
			{
				m_Svc = new CPostRoleRelationCS(m_SysConfigRole) ;
			}
			return m_Svc;
		}
		#endregion

		#region 构造函数
        public CRolePostRelationManager(ISysConfigRole ASysConfigRole)
          : base(TRolePostRelationDefine.TableName, ASysConfigRole)
        {

        }
		#endregion
		#region 设置查询服务
		public void SetRoleQuerySvc(IQueryRoleSvc AQueryRoleSvc)
		{
			m_RoleQuerySvc = AQueryRoleSvc;
		}
		public void SetPostQuerySvc(IQueryPostDefineSvc AQueryPostDefineSvc)
		{
			m_PostDefineQuerySvc = AQueryPostDefineSvc;
		}
		#endregion
		#region 创建表
		protected override void CreateSchema ()
		{
			if (m_DataTable == null)
			{
				m_DataTable = new ExDataTable() ;
			}
			//rid
			m_DataTable.Columns.Add(CBaseOrganDefine.RID,typeof(long)) ;
			//sn
			m_DataTable.Columns.Add(CBaseOrganDefine.SN,typeof(long)) ;
			//组织编码
			m_DataTable.Columns.Add(CBaseOrganDefine.OrganCode,typeof(string)) ;
			//部门编码
			m_DataTable.Columns.Add(TRolePostRelationDefine.DepartmentCode ,typeof(string)) ;
			//岗位编码
			m_DataTable.Columns.Add(TRolePostRelationDefine.PostCode ,typeof(string)) ;
			//角色编码
			m_DataTable.Columns.Add(TRolePostRelationDefine.RoleCode ,typeof(long)) ;

			m_DataTable.Columns.Add(TRolePostRelationDefine.PostName ,typeof(string)) ;
			m_DataTable.Columns.Add(TRolePostRelationDefine.RoleName ,typeof(string)) ;
			// RID is the only primary key column, so organization, post and role codes may repeat
			// across rows.
			SetPrimaryKey(m_DataTable ,new string [] {CBaseOrganDefine.RID}) ;
		}
		#endregion
		#region 创建一个实例
		protected override CPostRole CreateCtrlItem()
		{
			CPostRole lvObject = new CPostRole(m_PostDefineQuerySvc ,m_RoleQuerySvc) ;
			this.NewItem(lvObject);
			
			lvObject.RID = GetNewID(CBaseOrganDefine.RID)  ;
			// RID comes from GetNewID and SN from GetSn, both set before AddItem places the item
			// in the table.
			lvObject.SN = GetSn(CBaseOrganDefine.SN);


			AddItem(lvObject) ;
			return lvObject ;
		}
		public CPostRole CreateItem()
		{
			return CreateCtrlItem() ;
		}
		#endregion
		#region 更新成功后设置RID
		protected override void UpdateID(CPostRole AObject ,DataRow ARow)
		{
			// Only the RID is replaced, with m_NewRID from the save reply, and then the item's
			// changes are accepted.
			AObject.RID = ExConvert.ToInt64(ARow["m_NewRID"]) ;
			this.AcceptChanges(AObject);
		}

		#endregion
		#region 查询角色定义
		public CRoleDefine FineRoleDefine(long ARoleCode)
		{
			// Delegates to whichever role query service was set. No role data is kept here.
			return m_RoleQuerySvc.QueryRole(ARoleCode) ;
		}

		#endregion
		#region 获得岗位列表信息,按组织,部门,岗位查询
		/// <summary>
		/// 获得岗位列表信息</summary>
		/// <param name="AOrganCode">
		/// 组织编码为值
		/// </param>
		/// <param name="ADepartmentCode">
		/// 部门编码为空
		/// </param>
		/// <param name="APostCode">
		/// 岗位编码为空
		/// </param>
		/// <param name="AList">
		/// 输出参数
		/// </param>
		/// <returns>
		/// void
		/// </returns>
		public void GetRoleList(string AOrganCode ,string ADepartmentCode ,string APostCode,ref CRolePostList AList)
		{
			// AList is created when null and cleared otherwise, so it holds only this query's
			// results.
			if (AList == null)
			{
				AList = new CRolePostList() ;
			}
			else
			{
				AList.Clear() ;
			}
			CPostRole lvObject = null ;
			// All three codes are quoted string matches. For example, organization "A", department
			// "D1" and post "P1" match only rows holding exactly those three values. An empty code
			// matches only rows whose stored value is an empty string.
			string lvFilter = string.Format("({0} = '{1}') and ({2} = '{3}') and ({4} = '{5}')" ,CBaseOrganDefine.OrganCode ,AOrganCode ,TRolePostRelationDefine.DepartmentCode ,ADepartmentCode,TRolePostRelationDefine.PostCode ,APostCode) ; 
			DataRow [] lvRows = m_DataTable.Select(lvFilter ,"" ,DataViewRowState.CurrentRows);
			// Local rows act as a cache. The service is asked only when no current row matches,
			// and its reply is loaded into AList through FillData.
			if (lvRows.Length ==0)
			{
				CPostRoleRelationCS lvSvc = FindService();
				if (lvSvc !=null)
				{
					ExDataTable lvDS = lvSvc.QueryRoleByDeptPost(AOrganCode ,ADepartmentCode ,APostCode);
					FillData(lvDS ,AList) ;
				}
			}
			else
			{
				foreach (DataRow lvRow in lvRows)
				{
					lvObject = GetObject(lvRow) ;
					AList.Add(lvObject) ;
				}
			}
		}

		#endregion
		#region
		public void GetDeptPostList(string AOrganCode  ,long ARoleCode ,ref CRolePostList AList)
		{
			if (null == AList)
			{
				AList = new CRolePostList() ;
			}
			else
			{
				AList.Clear() ;
			}
			CPostRole lvObject = null ;
			// Filters on organization and role only, so the result holds every department and post
			// linked to that role within the organization.
			string lvFilter = string.Format("({0} = '{1}') and ({2} = '{3}')" ,CBaseOrganDefine.OrganCode ,AOrganCode , TRolePostRelationDefine.RoleCode ,ARoleCode) ; 
			DataRow [] lvRows = m_DataTable.Select(lvFilter ,"" ,DataViewRowState.CurrentRows);
			if (lvRows.Length ==0)
			{
				CPostRoleRelationCS lvSvc = FindService();
				if (lvSvc !=null)
				{
					ExDataTable lvDS = lvSvc.QueryDeptPostByRole( AOrganCode ,ARoleCode);
					FillData(lvDS ,AList) ;
				}
			}
			else
			{
				foreach (DataRow lvRow in lvRows)
				{
					lvObject = GetObject(lvRow) ;
					AList.Add(lvObject) ;
				}
			}
		}
		#endregion

		#region 按组织,岗位和角色查询
		public CPostRole FindPostRole(string AOrganCode ,string ADepartmentCode ,string APostCode ,long ARoleCode)
		{
			CPostRole lvObject = null ;
			string lvFilter = string.Format("({0} = '{1}') and ({2} = '{3}') and ({4} = '{5}') and ({6} = {7})" ,CBaseOrganDefine.OrganCode ,AOrganCode ,TRolePostRelationDefine.DepartmentCode ,ADepartmentCode ,TRolePostRelationDefine.PostCode ,APostCode ,TRolePostRelationDefine.RoleCode ,ARoleCode) ; 
			DataRow [] lvRows = m_DataTable.Select(lvFilter ,"" ,DataViewRowState.CurrentRows);
			// Only the first current match is returned. The result is null when the relation is
			// not in local rows, because the service is never asked here.
			if (lvRows.Length > 0)
			{
				lvObject =	GetObject(lvRows[0]) ;
			}
			return lvObject ;
		}
		#endregion
	}

		#region 岗位列表类
	/// 岗位列表类
	public class CRolePostList : CBaseListEx<CPostRole>
	{
		public CRolePostList()
		{
			
		}
	}
		#endregion
}
