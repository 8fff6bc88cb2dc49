/*
 * Wraps one user-role row. OrganCode, RID, SN, UserRoleID, AccountCode and RoleCode map to columns
 * named by TUserRoleRelationTable. RoleName and UserFullname look up the role and the user on
 * first read and cache them. Both lookups need the query services given to the two-argument
 * constructor, and without those services they return empty strings.
 */
using quaveTia.Common;
using Albelia.Common;

namespace TalbeRex
{
	#region CUserRoleRelation
	/// <summary>
	/// 用户职位关系定义类
	/// </summary>
	public class CUserRoleRelationDefine : CBaseControllerEx
	{
		#region private property
		/// <summary>
		/// Cached after the first successful lookup and reused even if AccountCode or RoleCode
		/// changes later.
		/// </summary>
		CUserDefine m_UserDefine;
		CRoleDefine m_RoleDefine;
		IQueryUserSvc m_QueryUserSvc;
		IQueryRoleSvc m_QueryRoleSvc;
		#endregion

		#region public property
		/// <summary>
		/// 获取或设置机构代码
		/// </summary>
		public string OrganCode
		{
			get { return Row[TUserRoleRelationTable.OrganCode].ToString(); }
			set { Row[TUserRoleRelationTable.OrganCode] = value; }
		}

		/// <summary>
		/// 获取或设置RID主键
		/// </summary>
		public long RID
		{
			get { return ExConvert.ToInt64(Row[TUserRoleRelationTable.RID]); }
			set { Row[TUserRoleRelationTable.RID] = value; }
		}

		/// <summary>
		/// 获取或设置序列号
		/// </summary>
		public long SN
		{
			get { return ExConvert.ToInt64(Row[TUserRoleRelationTable.SN]); }
			set { Row[TUserRoleRelationTable.SN] = value; }
		}

		/// <summary>
		/// 获取或设置用户职位编号
		/// </summary>
		public long UserRoleID
		{
			get { return ExConvert.ToInt64(Row[TUserRoleRelationTable.UserRoleID]); }
			set { Row[TUserRoleRelationTable.UserRoleID] = value; }
		}

		/// <summary>
		/// 获取或设置账户编号
		/// </summary>
		public string AccountCode
		{
			get { return Row[TUserRoleRelationTable.AccountCode].ToString(); }
			set { Row[TUserRoleRelationTable.AccountCode] = value; }
		}

		/// <summary>
		/// 获取或设置角色编号
		/// </summary>
		public long RoleCode
		{
			get { return ExConvert.ToInt64(Row[TUserRoleRelationTable.RoleCode]); }
			set { Row[TUserRoleRelationTable.RoleCode] = value; }
		}

		public string RoleName
		{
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
						// A null lookup result leaves the cache empty, so the next read queries
						// again and an empty string is returned meanwhile.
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

		public string UserFullname
		{
			get
			{
				string lResult = string.Empty;

				if(m_UserDefine != null)
				{
					lResult = m_UserDefine.UserFullname;
				}
				else
				{
					if(m_QueryUserSvc != null)
					{
						// The user is found by OrganCode together with AccountCode, so both should
						// be set before the first read. A null result is retried on the next read.
						m_UserDefine = m_QueryUserSvc.QueryUserDefineByAccount(OrganCode,AccountCode);
						if(m_UserDefine != null)
						{
							lResult = m_UserDefine.UserFullname;
						}
					}
				}
				return lResult;
			}
		}

		#endregion

		#region RoleDefine

		public CUserRoleRelationDefine()
		{
		}
		/// <summary>
		/// 构造函数
		/// </summary>
		/// <param name="AQueryUserSvc"></param>
		/// <param name="AQueryRoleSvc"></param>
		public CUserRoleRelationDefine(IQueryUserSvc AQueryUserSvc,IQueryRoleSvc AQueryRoleSvc)
		{
			m_QueryRoleSvc = AQueryRoleSvc;
			m_QueryUserSvc = AQueryUserSvc;
		}

		#endregion RoleDefine

		/// <summary>
		/// 转化
		/// </summary>
		/// <param name="ASource"></param>
		public void ConvertDataToObject(SUserRole ASource)
		{
			// Only RoleCode is copied, taken from the source's Role field.
			RoleCode = ASource.Role;
		}
	}
	#endregion
}
