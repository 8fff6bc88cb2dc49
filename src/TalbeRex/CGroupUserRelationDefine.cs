/*
 * Row-backed object for one link between a user account and a user group within an organization.
 * Its code properties read and write columns of the underlying Row. UserFullName and UserGroupName
 * resolve display names lazily through the query services passed to the constructor and keep the
 * first object found.
 */
using quaveTia.Common;
using quaveTia.Client.Common;


using Albelia.Common;

namespace TalbeRex
{
    public class CGroupUserRelationDefine : CBaseControllerEx
    {

        #region member

        /// <summary>
        /// Caches filled by the name getters and never refreshed afterwards, so later changes to
        /// AccountCode, UserGroupCode or OrganCode leave the old name in place.
        /// </summary>
        private CUserDefine m_UserDefine;
        private CUserGroupDefine m_UserGroupDefine;

        private IQueryUserSvc m_QueryUserSvc;
        private IQueryGroupSvc m_QueryUserGroupSvc;
        #endregion


        #region property

        public string OrganCode
        {
            get { return Row[TGroupUserRelation.OrganCode].ToString(); }
            set { Row[TGroupUserRelation.OrganCode] = value; }
        }


        /// <summary>
        /// 编号
        /// </summary>
        public long RID
        {
            get { return ExConvert.ToInt64(Row[TGroupUserRelation.RID]); }
            set { Row[TGroupUserRelation.RID] = value; }
        }

        /// <summary>
        /// 序列号
        /// </summary>
        public long SN
        {
            get { return ExConvert.ToInt64(Row[TGroupUserRelation.SN]); }
            set { Row[TGroupUserRelation.SN] = value; }
        }


        /// <summary>
        /// 分组用户关系编号
        /// </summary>
        public long GroupUserID
        {
            get { return ExConvert.ToInt64(Row[TGroupUserRelation.GroupUserID]); }
            set { Row[TGroupUserRelation.GroupUserID] = value; }
        }

        /// <summary>
        /// 用户组编号
        /// </summary>
        public long UserGroupCode
        {
            get { return ExConvert.ToInt64(Row[TGroupUserRelation.UserGroupCode]); }
            set { Row[TGroupUserRelation.UserGroupCode] = value; }
        }

        /// <summary>
        /// 用户编号
        /// </summary>
        public string AccountCode
        {
            get { return Row[TGroupUserRelation.AccountCode].ToString(); }
            set { Row[TGroupUserRelation.AccountCode] = value; }
        }

        public string UserFullName
        {
            get
            {
                string result = string.Empty;
                // The cached user is used first; otherwise the user is looked up by OrganCode and
                // AccountCode. A null lookup isn't cached, so the query repeats on every read, and
                // with no service the name is empty.
                if (m_UserDefine != null)
                {
                    result = m_UserDefine.UserFullname;
                }
                else if (m_QueryUserSvc != null)
                {
                    m_UserDefine = m_QueryUserSvc.QueryUserDefineByAccount(OrganCode, AccountCode);
                    if (m_UserDefine != null)
                    {
                        result = m_UserDefine.UserFullname;
                    }
                }
                return result;
            }
        }

        public string UserGroupName
        {
            get
            {
                string result = string.Empty;
                if (m_UserGroupDefine != null)
                {
                    result = m_UserGroupDefine.Name;
                }
                else if (m_QueryUserGroupSvc != null)
                {
                    // Looked up by OrganCode and the numeric UserGroupCode, with the same caching
                    // rules as UserFullName.
                    m_UserGroupDefine = m_QueryUserGroupSvc.QueryUserGroup(OrganCode,UserGroupCode);
                    if (m_UserGroupDefine != null)
                    {
                        result = m_UserGroupDefine.Name;
                    }
                }
                return result;
            }
        }
        #endregion


        #region construction
        /// <summary>
        /// Built without query services, so both names always read as empty.
        /// </summary>
        public CGroupUserRelationDefine() { }

        public CGroupUserRelationDefine(IQueryUserSvc AQueryUserSvc, IQueryGroupSvc AQueryUserGroupSvc)
        {
            m_QueryUserGroupSvc = AQueryUserGroupSvc;
            m_QueryUserSvc  = AQueryUserSvc;
        }
        #endregion

        #region method

        /// <summary>
        /// 数据对象转换
        /// </summary>
        /// <param name="ASource">数据来源对象</param>
        public void ConvertDataToObject(SGroupUserDefine ASource)
        {
            // Only AccountCode is copied; the organization, group and IDs must be set separately.
            AccountCode = ASource.AccountCode;

        }
        #endregion
    }
}
