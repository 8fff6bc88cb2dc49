/*
 * Presents one organisation-to-role relation as typed properties over the inherited Row, read and
 * written through the TOrganRoleRelation column keys. OrganName and RoleName are read-only. They
 * load a definition on first read through the query services given to the two-argument constructor
 * and keep it, so later reads return the kept name. With the parameterless constructor both
 * services are null, and the names come back empty.
 */
using System;
using System.Windows.Forms;

using quaveTia.Common;
using Albelia.Common;

namespace TalbeRex
{
	/// <summary>
	///类名: 组织对角色的权限定义对象(COrganRole)	<br/>
	///描述: 组织与角色关系信息定义   <br/>
	///创建时间: 2011-09-09   <br/>
    /// </summary>
    public class COrganRole : CBaseControllerEx
    {
        /// <summary>
        /// Null with the parameterless constructor, in which case OrganName can only return an
        /// empty string.
        /// </summary>
        private IQueryOrganSvc m_QueryOrganSvc;
        private IQueryRoleSvc m_QueryRoleSvc;
        /// <summary>
        /// Cached role definition; once set, it is never cleared by anything in this class.
        /// </summary>
        private CRoleDefine m_RoleDefine;
        private COrganDefine m_OrganDefine;
        #region 属性
        /// <summary>
        /// 机构代码
        /// </summary>
        public string OrganCode
        {
            set
            {
                // Writes straight into the inherited Row; the getter reads the column back through
                // ToString.
                Row[TOrganRoleRelation.OrganCode] = value;
            }
            get
            {
                return Row[TOrganRoleRelation.OrganCode].ToString();
            }
        }
        
        /// <summary>
        /// RID
        /// </summary>
        public Int64 RID
        {
            set
            {
                Row[TOrganRoleRelation.RID] = value;
            }
            get
            {
                // The column value is turned into a 64-bit number through ExConvert.ToInt64.
                return ExConvert.ToInt64(Row[TOrganRoleRelation.RID]);
            }
        }
       
        /// <summary>
        /// SN
        /// </summary>
        public Int64 SN
        {
            set
            {
                Row[TOrganRoleRelation.SN] = value;
            }
            get
            {
                return ExConvert.ToInt64(Row[TOrganRoleRelation.SN]);
            }
        }
       
        /// <summary>
        /// 角色编码
        /// </summary>
        public Int64 RoleCode
        {
            set
            {
                Row[TOrganRoleRelation.RoleCode] = value;
            }
            get
            {
                return ExConvert.ToInt64(Row[TOrganRoleRelation.RoleCode]);
            }
        }

        /// <summary>
        /// 组织名称
        /// </summary>
        public string OrganName
        {
            get
            {
                string sResult = string.Empty;
                // A cached definition wins, so changing OrganCode after the first successful read
                // does not change the name returned.
                if (m_OrganDefine != null)
                {
                    sResult = m_OrganDefine.Name;
                }
                else if (m_QueryOrganSvc != null)
                {
                    // Queries by the current OrganCode. A null result is not kept, so the next
                    // read queries again.
                    m_OrganDefine = m_QueryOrganSvc.QueryOrganDefine(OrganCode);
                    if (m_OrganDefine != null)
                    {
                        sResult = m_OrganDefine.Name;
                    }
                }
                return sResult;
            }
        }

        /// <summary>
        /// 角色名称
        /// </summary>
        public string RoleName
        {
            get
            {
                string sResult = string.Empty;
                // Same caching rule: after the first successful lookup, a new RoleCode does not
                // refresh the name.
                if (m_RoleDefine != null)
                {
                    sResult = m_RoleDefine.Name;
                }
                else if (m_QueryRoleSvc != null)
                {
                    // Looks up by the current RoleCode; a null result leaves the cache empty and
                    // returns an empty string.
                    m_RoleDefine = m_QueryRoleSvc.QueryRole(RoleCode);
                    if (m_RoleDefine != null)
                    {
                        sResult = m_RoleDefine.Name;
                    }
                }
                return sResult;
            }
        }
        #endregion

        #region 构造函数
        /// <summary>
		///构造函数  
		///最后修改时间:2011-09-09    <br/> 
		/// </summary>
		public COrganRole()
        {
        }

		/// <summary>
		///构造函数  
		///最后修改时间:2011-09-09    <br/> 
		/// </summary>
        public COrganRole(IQueryOrganSvc AQueryOrganSvc, IQueryRoleSvc AQueryRoleSvc)
        {
            // Either argument may be null; the matching name property then returns an empty string
            // unless its definition is already cached.
            m_QueryOrganSvc = AQueryOrganSvc;
            m_QueryRoleSvc = AQueryRoleSvc; 
        }
        #endregion
		
        /// <summary>
        ///方法: ConvertDataToObject <br/>
        ///描述：将数据对象转换成本类对象<br/>
        ///参数：<br/>
        ///      ASource -- 待转换的数据对象<br/>
        ///时间: 2011-09-09    <br/> 
        /// </summary>
        public void ConvertDataToObject(SOrganRoleDefine ASource)
        {
            // Only RoleCode is copied from ASource. Other columns and any cached definitions are
            // left unchanged, so RoleName may still return a name loaded for an earlier code.
            this.RoleCode = ASource.RoleCode;
        }
    }
}
