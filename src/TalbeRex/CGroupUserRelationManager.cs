/*
 * Manages user-group membership records in a local DataTable, filled on demand from
 * CGroupUserRelationClientService. GetUserList and GetGroupList answer from cached rows when any
 * match, and otherwise ask the server by group or by account. New records come from
 * CreateCtrlItem, which gives each one the user and group query services, so SetUserQuerySvc and
 * SetUserGroupQuerySvc should be called before records are created. After a save, UpdateID copies
 * the server's RID and relation ID onto the object.
 */
using System;
using System.Data;


using quaveTia.Common;
using quaveTia.Common.Data;
using quaveTia.Client.Common;


using Albelia.Common;

namespace TalbeRex
{
    /// <summary>
    /// 分组用户关系管理
    /// </summary>
    public class CGroupUserRelationManager : CBaseManagerTemplateEx<CGroupUserRelationDefine>
    {
        #region member

        /// <summary>
        /// Set only by the constructor that takes ASysConfigRole; the parameterless one leaves it
        /// null.
        /// </summary>
        private CGroupUserRelationClientService m_GroupUserSvc;
        private IQueryUserSvc m_QueryUserSvc;
        private IQueryGroupSvc m_QueryUserGroupSvc;
        #endregion

        #region construction

        /// <summary>
        /// 分组用户关系管理构造函数
        /// </summary>
        public CGroupUserRelationManager() { }

        /// <summary>
        /// 分组用户关系管理构造函数
        /// </summary>
        /// <param name="ASysConfigRole">角色对象</param>
        public CGroupUserRelationManager(ISysConfigRole ASysConfigRole)
            : base(TGroupUserRelation.TableName, ASysConfigRole)
        {
            m_GroupUserSvc = new CGroupUserRelationClientService(ASysConfigRole);
        }


        #endregion

        #region method

        /// <summary>
        /// 设置用户组查询服务
        /// </summary>
        /// <param name="AQueryUserGroupSvc"></param>
        public void SetUserGroupQuerySvc(IQueryGroupSvc AQueryUserGroupSvc)
        {
            // Objects capture the service when they are created, so a later call doesn't reach
            // existing ones.
            m_QueryUserGroupSvc = AQueryUserGroupSvc;
        }

        /// <summary>
        /// 设置用户查询服务
        /// </summary>
        /// <param name="AQueryUserSvc"></param>
        public void SetUserQuerySvc(IQueryUserSvc AQueryUserSvc)
        {
            m_QueryUserSvc = AQueryUserSvc;
        }

        /// <summary>
        /// 定义表结构
        /// </summary>
        protected override void CreateSchema()
        {
            CreateTable();
            m_DataTable.Columns.Add(TGroupUserRelation.RID, typeof(System.Int64));
            m_DataTable.Columns.Add(TGroupUserRelation.SN, typeof(System.Int64));
            m_DataTable.Columns.Add(TGroupUserRelation.OrganCode, typeof(System.String));
            m_DataTable.Columns.Add(TGroupUserRelation.GroupUserID, typeof(System.Int64));
            m_DataTable.Columns.Add(TGroupUserRelation.UserGroupCode, typeof(System.Int64));
            m_DataTable.Columns.Add(TGroupUserRelation.AccountCode, typeof(System.String));

            // RID is the primary key, so no two rows may share one.
            SetPrimaryKey(m_DataTable, TGroupUserRelation.RID);
        }


        /// <summary>
        /// 创建对象实例
        /// </summary>
        /// <returns>对象实例</returns>
        protected override CGroupUserRelationDefine CreateCtrlItem()
        {
            // Takes the current query services; if the setters haven't run yet, these are null and
            // the object's names stay empty.
            CGroupUserRelationDefine vObject = new CGroupUserRelationDefine(m_QueryUserSvc, m_QueryUserGroupSvc);
            NewItem(vObject);
            vObject.RID = GetNewID(TUserGroup.RID);
            vObject.SN = GetSn(TUserGroup.SN);
            AddItem(vObject);
            return vObject;
        }


        /// <summary>
        /// 创建分组用户关系实例
        /// </summary>
        /// <returns></returns>
        public CGroupUserRelationDefine CreateItem()
        {
            return CreateCtrlItem();
        }


        public void GetUserList(string AOrganCode, long AGroupCode, ref CGroupUserList AList)
        {

            // The caller's list is reused and cleared, or created when null, and handed back
            // through ref.
            if (AList == null)
            {
                AList = new CGroupUserList();
            }
            else
            {
                AList.Clear();
            }

            CGroupUserRelationDefine vObject = null;
            // The organization is quoted as text and the group code is left unquoted as a number,
            // e.g. organ "A1" and group 5 give OrganCode = 'A1' and UserGroupCode = 5, using the
            // column names from TGroupUserRelation.
            string vFilterString = string.Format("{0} = '{1}' and {2} = {3}", TGroupUserRelation.OrganCode, AOrganCode, TGroupUserRelation.UserGroupCode, AGroupCode);
            DataRow[] vRows = m_DataTable.Select(vFilterString, "", DataViewRowState.CurrentRows);
            // Any matching cached row counts as a full answer; the server is asked only when none
            // exists, and its rows reach AList through FillData.
            if (vRows.Length == 0)
            {
                ExDataTable vData = m_GroupUserSvc.QueryUserByUserGroup(AOrganCode, AGroupCode);
                FillData(vData, AList);
            }
            else
            {
                foreach (DataRow vRow in vRows)
                {
                    vObject = GetObject(vRow);
                    AList.Add(vObject);
                }
            }
        }

        /// <summary>
        /// 取得分组
        /// </summary>
        /// <param name="AccountCode">账户</param>
        /// <param name="AList">分组列表</param>
        public void GetGroupList(string AOrganCode, string AccountCode, ref CGroupUserList AList)
        {
            if (AList == null)
            {
                AList = new CGroupUserList();
            }
            else
            {
                AList.Clear();
            }

            CGroupUserRelationDefine vObject = null;
            // Both values are quoted as text here, unlike the numeric group code in GetUserList.
            string vFilterString = string.Format("{0} = '{1}' and {2} = '{3}'", TGroupUserRelation.OrganCode, AOrganCode, TGroupUserRelation.AccountCode, AccountCode);
            DataRow[] vRows = m_DataTable.Select(vFilterString, "", DataViewRowState.CurrentRows);
            if (vRows.Length == 0)
            {
                ExDataTable vData = m_GroupUserSvc.QueryUserGroupByUser(AOrganCode, AccountCode);
                FillData(vData, AList);
            }
            else
            {
                foreach (DataRow vRow in vRows)
                {
                    vObject = GetObject(vRow);
                    AList.Add(vObject);
                }
            }
        }

        /// <summary>
        /// 更新与服务器上数据同步的编号
        /// </summary>
        /// <param name="ARow"></param>
        protected override void UpdateID(CGroupUserRelationDefine AObject, DataRow ARow)
        {
            // In the server reply, m_NewRID becomes the permanent RID and m_ID becomes
            // GroupUserID.
            AObject.RID = ExConvert.ToInt64(ARow["m_NewRID"]);
            AObject.GroupUserID = ExConvert.ToInt64(ARow["m_ID"]);

            AcceptChanges(AObject);
        }

        #endregion

    }
}
