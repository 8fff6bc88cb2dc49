/*
 * Holds a user's role names together with an IPrincipal built from them by the helper container's
 * SecurityManager. Roles are available by count, by a bounds-checked index and by enumeration. The
 * principal is built once, in the constructor, from an array snapshot of the role list.
 */
using System;
using System.Collections.Generic;
using System.Security.Principal;

namespace quaveTia.Common
{
    /// <summary>
    /// 说明：用户角色类
    /// </summary>
    [Serializable]
    public class CUserRole:IUserRole
    {
        #region 属性
        /// <summary>
        /// 角色个数
        /// </summary>
        public int Count
        {
            get
            {
                return m_UserRoleList.Count;
            }
        }

        /// <summary>
        /// 根据索引获取角色
        /// </summary>
        /// <param name="AIndex">索引值</param>
        /// <returns>角色</returns>
        public string this[int AIndex]
        {
            get
            {
                // Out-of-range indexes, negatives included, yield an empty string rather than
                // throwing.
                if (AIndex >= 0 && AIndex < m_UserRoleList.Count)
                {
                    return m_UserRoleList[AIndex];
                }
                else
                {
                    return string.Empty;
                }
            }
        } 

        /// <summary>
        /// 获取自动定义的角色
        /// </summary>
        public IPrincipal Principal
        {
            get
            {
                return m_Principal;
            }
        } 
        #endregion

        #region 字段
        private CHelperContainer m_HelperContainer;
        private IPrincipal m_Principal;
        private string m_UserID = string.Empty;
        private List<String> m_UserRoleList = new List<string>();
        private List<string> m_ModuleList = new List<string>();
        private string m_RoleName = String.Empty;
        #endregion

        #region 构造方法
        //构造方法
        public CUserRole()
        {
            m_HelperContainer = new CHelperContainer();
            // Without a caller-supplied identity, a fresh GUID in "N" form (32 hex digits, no
            // hyphens) becomes the user ID, so each instance gets a distinct one.
            m_UserID = System.Guid.NewGuid().ToString("N");
            // The sole role is the enum member's name, "Client".
            m_UserRoleList.Add(EAppMode.Client.ToString());
            m_Principal = m_HelperContainer.SecurityManager.GenericCustiomBuiltInRoleEnum(m_UserID, m_UserRoleList.ToArray());
        }

        public CUserRole(string AUserID, List<string> AUserRoelList, CHelperContainer AHelperContainer)
        {
            m_HelperContainer = AHelperContainer;

            m_UserID = AUserID;
            // The caller's list object is kept, not copied, so later changes to it show up in
            // Count, the indexer and enumeration. The principal keeps only the roles passed to it
            // as an array below.
            m_UserRoleList = AUserRoelList;

            // A null role list fails here at ToArray.
            m_Principal = m_HelperContainer.SecurityManager.GenericCustiomBuiltInRoleEnum(AUserID, m_UserRoleList.ToArray());
        }
        #endregion

        #region 方法：GetEnumerator  返回集合的枚举器
        /// <summary>
        /// 返回集合的枚举器
        /// </summary>
        /// <returns></returns>
        public System.Collections.IEnumerator GetEnumerator()
        {
            foreach (string RoleName in m_UserRoleList)
            {
                yield return RoleName;
            }
        } 
        #endregion

        #region 属性：RoleName
        /// <summary>
        /// 角色名称
        /// </summary>
        public string RoleName
        {
            get
            {
                return m_RoleName;
            }
        }
        #endregion

    }
}
