/*
 * Holds user-role relation rows on the client, answering queries from the local table and falling
 * back to CUserRoleRelationClientService when nothing matches. The table also carries LoginName
 * and RoleName columns alongside the relation's own fields. Role and user lookups are delegated to
 * IQueryRoleSvc and IQueryUserSvc, supplied through SetRoleQuerySvc and SetUserQuerySvc. These
 * setters need to run before CreateUserRoleDefine, because each new item receives the services
 * held at the time it is created.
 */
using System;
using System.Data;
using quaveTia.Common;
using quaveTia.Common.Data;
using quaveTia.Client.Common;
using Albelia.Common;

namespace TalbeRex
{
	//*******************************
	//以下是用户-角色等相关管理类
	//CUserRoleRelationManager、CUserRoleRelationDefine、CUserRoleRelationList
	public class CUserRoleRelationManager : CBaseManagerTemplateEx<CUserRoleRelationDefine>
	{
		/// <summary>
		/// Created only by the one-argument constructor. The query methods use it when the local
		/// table has no match.
		/// </summary>
		private CUserRoleRelationClientService m_Svc;
		private IQueryUserSvc m_QueryUserSvc=null;
		private IQueryRoleSvc m_QueryRoleSvc=null;

		public CUserRoleRelationManager()
		{
		}

		public CUserRoleRelationManager(ISysConfigRole ASysConfigRole)
			: base(TUserRoleRelationTable.TableName, ASysConfigRole)
		{
			m_Svc = new CUserRoleRelationClientService(ASysConfigRole);
		}

		public void SetUserQuerySvc(IQueryUserSvc AQueryUserSvc)
		{
			m_QueryUserSvc = AQueryUserSvc;
		}
		public void SetRoleQuerySvc(IQueryRoleSvc AQueryRoleSvc)
		{
			m_QueryRoleSvc = AQueryRoleSvc;
		}
		protected override void CreateSchema()
		{
			if (m_DataTable == null)
			{
				m_DataTable = new ExDataTable();
			}
			m_DataTable = new ExDataTable();
			// LoginName and RoleName take their names from the user and role table constants, so
			// joined data can be held in the same row.
			m_DataTable.Columns.Add(TUserRoleRelationTable.RID, typeof(long));
			m_DataTable.Columns.Add(TUserRoleRelationTable.SN, typeof(long));
			m_DataTable.Columns.Add(TUserRoleRelationTable.OrganCode, typeof(string));
			m_DataTable.Columns.Add(TUserRoleRelationTable.UserRoleID, typeof(long));
			m_DataTable.Columns.Add(TUserRoleRelationTable.RoleCode, typeof(long));
			m_DataTable.Columns.Add(TUserRoleRelationTable.AccountCode, typeof(string));
			m_DataTable.Columns.Add(TUserInfoTable.LoginName, typeof(string));
			m_DataTable.Columns.Add(TRoleTable.RoleName, typeof(string));

			SetPrimaryKey(m_DataTable, new string[] { TUserRoleRelationTable.RID });
		}

		protected override CUserRoleRelationDefine CreateCtrlItem()
		{
			// The query services are passed as they are now; setting them later does not reach
			// items already created.
			CUserRoleRelationDefine result = new CUserRoleRelationDefine(m_QueryUserSvc,m_QueryRoleSvc);
			NewItem(result);
			result.RID = GetNewID(TUserRoleRelationTable.RID);
			result.SN = GetSn(TUserRoleRelationTable.SN);
			AddItem(result);
			return result;
		}

		public CUserRoleRelationDefine CreateUserRoleDefine()
		{
			return CreateCtrlItem();
		}

		protected override void UpdateID(CUserRoleRelationDefine AObject, DataRow ARow)
		{
			// Besides m_ID and m_NewRID, AccountCode is also overwritten from the returned row.
			AObject.UserRoleID = ExConvert.ToInt64(ARow["m_ID"]);
			AObject.RID = ExConvert.ToInt64(ARow["m_NewRID"]);
			AObject.AccountCode = ARow[TUserRoleRelationTable.AccountCode].ToString();
			AcceptChanges(AObject);
		}

        /// <summary>
        /// Matching local rows are returned without asking the server. Only when none match is the
        /// server queried and its result filled into the table and AList. For example, organ "A"
        /// and role 3 with no local rows go to m_Svc.QueryUserByRole.
        /// </summary>
        public void QueryUserByRole(string AOrangCode,long ARoleCode, ref CUserRoleRelationList AList)
		{
			if (AList == null)
			{
				AList = new CUserRoleRelationList();
			}
			else
			{
				AList.Clear();
			}

			CUserRoleRelationDefine fd = null;
            string condition = string.Format("({0} = '{1}') and ({2} = {3})", TUserRoleRelationTable.OrganCode,(AOrangCode ?? string.Empty).Replace("'", "''"),TUserRoleRelationTable.RoleCode,ARoleCode);
            DataRow[] rows = m_DataTable.Select(condition, "", DataViewRowState.CurrentRows);
			if (rows.Length == 0)
			{
                ExDataTable recDt=m_Svc.QueryUserByRole(AOrangCode,ARoleCode);
				this.FillData(recDt, AList);
				return;
			}
			foreach (DataRow row in rows)
			{
				fd = GetObject(row);
				AList.Add(fd);
			}
		}

        /// <summary>
        /// Works like QueryUserByRole but matches the account code as a quoted string, with quotes
        /// doubled.
        /// </summary>
        public void QueryRoleByUser(string AOrangCode, string AccountCode, ref CUserRoleRelationList AList)
		{
			if (AList == null)
			{
				AList = new CUserRoleRelationList();
			}
			else
			{
				AList.Clear();
			}
			CUserRoleRelationDefine fd = null;
			string condition = string.Format("({0} = '{1}') and ({2} = '{3}')", TUserRoleRelationTable.OrganCode,(AOrangCode ?? string.Empty).Replace("'", "''"),TUserRoleRelationTable.AccountCode,(AccountCode ?? string.Empty).Replace("'", "''"));
			DataRow[] rows = m_DataTable.Select(condition, "", DataViewRowState.CurrentRows);
			if (rows.Length == 0)
			{
                ExDataTable recDt=m_Svc.QueryRoleByUser(AOrangCode,AccountCode);
				this.FillData(recDt, AList);
				return;
			}
			foreach (DataRow row in rows)
			{
				fd = GetObject(row);
				AList.Add(fd);
			}
		}

        /// <summary>
        /// Returns null when no role query service has been set.
        /// </summary>
        public CRoleDefine FindRoleDefine( long ARoleCode)
        {
            CRoleDefine result = null;
            if (m_QueryRoleSvc!= null)
            {
                result = m_QueryRoleSvc.QueryRole(ARoleCode);
            }
            return result;
        }
        /// <summary>
        /// Returns null when no user query service has been set.
        /// </summary>
        public CUserDefine FindUserDefine(string AOrganCode, string AUserID)
        {
            CUserDefine result = null;
            if (m_QueryUserSvc != null)
            {
                result = m_QueryUserSvc.QueryUserDefineByID(AOrganCode,AUserID);
            }
            return result;
        }
    }//	public class CUserRoleRelationManager : CBaseManagerTemplateEx<CUserRoleRelationDefine>
}
