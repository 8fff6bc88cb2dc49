/*
 * Wraps one user-group-to-role relation row, exposing its keys as typed properties over the
 * inherited Row and resolving the group and role names on demand. The names are fetched through
 * the query services given to the constructor, and each define that is found is cached in a field
 * and reused for later reads. A lookup that returns null is not cached, so the service is asked
 * again on the next read.
 */
using System;
using quaveTia.Common;
using Albelia.Common;

namespace TalbeRex
{
    /// <summary>
    /// 用户组角色定义
    /// </summary>
    public class CGroupRoleRelationDefine : CBaseControllerEx
    {
        /// <summary>
        /// Cached group behind UserGroupName; once set it is kept even if OrganCode or
        /// UserGroupCode change later.
        /// </summary>
        private CUserGroupDefine m_UserGroupDefine;
        /// <summary>
        /// Cached role behind RoleName; once set it is kept even if RoleCode changes later.
        /// </summary>
        private CRoleDefine m_RoleDefine;
        private IQueryGroupSvc m_QueryUserGroupSvc;
        private IQueryRoleSvc m_QueryRoleSvc;

        /// <summary>
        /// RID
        /// </summary>
        public Int64 RID
        {
            get { return ExConvert.ToInt64(Row[TGroupRoleRelation.RID]); }
            set { Row[TGroupRoleRelation.RID] = value; }
        }

        /// <summary>
        /// SN
        /// </summary>
        public Int64 SN
        {
            get { return ExConvert.ToInt64(Row[TGroupRoleRelation.SN]); }
            set { Row[TGroupRoleRelation.SN] = value; }
        }

        /// <summary>
        /// 机构编码
        /// </summary>
        public string OrganCode
        {
            get { return Row[TGroupRoleRelation.OrganCode].ToString(); }
            set { Row[TGroupRoleRelation.OrganCode] = value; }
        }

        /// <summary>
        /// 组角色编码
        /// </summary>
        public Int64 GroupRoleID
        {
            get { return ExConvert.ToInt64(Row[TGroupRoleRelation.GroupRoleID]); }
            set { Row[TGroupRoleRelation.GroupRoleID] = value; }
        }

        /// <summary>
        /// 用户组编码
        /// </summary>
        public Int64 UserGroupCode
        {
            get { return ExConvert.ToInt64(Row[TGroupRoleRelation.UserGroupCode]); }
            set { Row[TGroupRoleRelation.UserGroupCode] = value; }
        }

        /// <summary>
        /// 角色编码
        /// </summary>
        public Int64 RoleCode
        {
            get { return ExConvert.ToInt64(Row[TGroupRoleRelation.RoleCode]); }
            set { Row[TGroupRoleRelation.RoleCode] = value; }
        }

        /// <summary>
        /// 用户组名称
        /// </summary>
        public string UserGroupName
        {
            get
            {
                // Empty when no service was supplied or the group is not found; a miss is not
                // cached, so the next read queries again.
                string lsRet = string.Empty;
                if (m_UserGroupDefine != null)
                {
                    lsRet = m_UserGroupDefine.Name;
                }
                else
                {
                    if (m_QueryUserGroupSvc != null)
                    {
                        // The lookup is keyed by the organisation and group codes read from the
                        // current row.
                        m_UserGroupDefine = m_QueryUserGroupSvc.QueryUserGroup(OrganCode, UserGroupCode);
                        if (m_UserGroupDefine != null)
                        {
                            lsRet = m_UserGroupDefine.Name;
                        }
                    }
                }
                return lsRet;
            }
        }

        /// <summary>
        /// 角色名称
        /// </summary>
        public string RoleName
        {
            get
            {
                string lsRet = string.Empty;
                if (m_RoleDefine != null)
                {
                    lsRet = m_RoleDefine.Name;
                }
                else
                {
                    if (m_QueryRoleSvc != null)
                    {
                        // Roles are looked up by RoleCode alone, without the organisation code.
                        m_RoleDefine = m_QueryRoleSvc.QueryRole(RoleCode);
                        if (m_RoleDefine != null)
                        {
                            lsRet = m_RoleDefine.Name;
                        }
                    }
                }
                return lsRet;
            }
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public CGroupRoleRelationDefine()
            : base()
        { 
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public CGroupRoleRelationDefine(IQueryGroupSvc AQueryUserGroupSvc
            , IQueryRoleSvc AQueryRoleSvc)
        {
            // Either service may be null; the matching name property then always returns an empty
            // string.
            m_QueryUserGroupSvc = AQueryUserGroupSvc;
            m_QueryRoleSvc = AQueryRoleSvc;
        }

        public void ConvertDataToObject(SGroupRoleDefine ASource)
        {
            // Copies only RoleCode; the other keys and any cached role define are left as they
            // are, so RoleName keeps the name found for an earlier code.
            RoleCode = ASource.RoleCode;
        }

    }
}
