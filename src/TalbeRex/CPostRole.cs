/*
 * Presents one post-to-role relation as typed properties over the inherited Row. OrganCode, RID
 * and SN use the CBaseOrganDefine column keys, and DepartmentCode, PostCode and RoleCode use the
 * TRolePostRelationDefine keys. PostName and RoleName are read-only. They load a definition on
 * first read through the query services passed to the two-argument constructor and keep it. With
 * the parameterless constructor both services are null, so the names are empty.
 */
using System;
using System.Windows.Forms;

using quaveTia.Common;
using Albelia.Common;

namespace TalbeRex
{
	/// <summary>
	///类名: 岗位角色对象(CPostRole)	<br/>
	///描述: 岗位对应角色的信息定义   <br/>
	///创建时间: 2011-09-09   <br/>
    /// </summary>
    public class CPostRole : CBaseControllerEx
    {
        /// <summary>
        /// Cached post definition; once set, this class never clears it.
        /// </summary>
        private CPostDefine m_PostDefine;
        private CRoleDefine m_RoleDefine;
        /// <summary>
        /// 角色明细对象查询服务
        /// </summary>
        private IQueryRoleSvc m_RoleQuerySvc;
        /// <summary>
        /// 职务对象查询服务
        /// </summary>
        private IQueryPostDefineSvc m_PostDefineQuerySvc;

        #region 属性
        /// <summary>
        /// 所属机构代码
        /// </summary>
        public string OrganCode
        {
            set
            {
                // Column keys on these three properties come from CBaseOrganDefine, while the
                // relation-specific properties below use TRolePostRelationDefine.
                Row[CBaseOrganDefine.OrganCode] = value;
            }
            get
            {
                return Row[CBaseOrganDefine.OrganCode].ToString();
            }
        }
        
        /// <summary>
        /// RID
        /// </summary>
        public Int64 RID
        {
            set
            {
                Row[CBaseOrganDefine.RID] = value;
            }
            get
            {
                // ExConvert.ToInt64 turns the stored column value into a 64-bit number.
                return ExConvert.ToInt64(Row[CBaseOrganDefine.RID]);
            }
        }
       
        /// <summary>
        /// SN
        /// </summary>
        public Int64 SN
        {
            set
            {
                Row[CBaseOrganDefine.SN] = value;
            }
            get
            {
                return ExConvert.ToInt64(Row[CBaseOrganDefine.SN]);
            }
        }
       
        /// <summary>
        /// 组织编号
        /// </summary>
        public string DepartmentCode
        {
            set
            {
                // Writes into the inherited Row; the getter returns the column value through
                // ToString.
                Row[TRolePostRelationDefine.DepartmentCode] = value;
            }
            get
            {
                return Row[TRolePostRelationDefine.DepartmentCode].ToString();
            }
        }
       
        /// <summary>
        /// 岗位代码
        /// </summary>
        public string PostCode
        {
            set
            {
                Row[TRolePostRelationDefine.PostCode] = value;
            }
            get
            {
                return Row[TRolePostRelationDefine.PostCode].ToString();
            }
        }
       
        /// <summary>
        /// 角色编码
        /// </summary>
        public Int64 RoleCode
        {
            set
            {
                Row[TRolePostRelationDefine.RoleCode] = value;
            }
            get
            {
                return ExConvert.ToInt32(Row[TRolePostRelationDefine.RoleCode]);
            }
        }

        /// <summary>
        /// 岗位名称
        /// </summary>
        public string PostName
        {
            get
            {
                string sResult = string.Empty;
                // A cached definition wins, so changing OrganCode or PostCode after the first
                // successful read does not refresh the name.
                if (m_PostDefine != null)
                {
                    sResult = m_PostDefine.Name;
                }
                else if (m_PostDefineQuerySvc != null)
                {
                    // The lookup needs both OrganCode and PostCode. A null result is not cached,
                    // so the next read queries again.
                    m_PostDefine = m_PostDefineQuerySvc.QueryPostDefine(OrganCode, PostCode);
                    if (m_PostDefine != null)
                    {
                        sResult = m_PostDefine.Name;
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
                // Same rule: the first successfully loaded role name is kept even if RoleCode
                // changes later.
                if (m_RoleDefine != null)
                {
                    sResult = m_RoleDefine.Name;
                }
                else if (m_RoleQuerySvc != null)
                {
                    // Queries by the current RoleCode; a null result gives an empty string and no
                    // cache.
                    m_RoleDefine = m_RoleQuerySvc.QueryRole(RoleCode);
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
		public CPostRole()
        {
        }
		
        /// <summary>
		///构造函数  
		///最后修改时间:2011-09-09    <br/> 
		/// </summary>
        public CPostRole(IQueryPostDefineSvc AQueryPostSvc, IQueryRoleSvc AQueryRoleSvc)
        {
            // Either service may be null; its name property then returns an empty string unless a
            // definition is already cached.
            m_PostDefineQuerySvc = AQueryPostSvc;
            m_RoleQuerySvc = AQueryRoleSvc;
        }
        #endregion
		
        /// <summary>
        ///方法: ConvertDataToObject <br/>
        ///描述：将数据对象转换成本类对象<br/>
        ///参数：<br/>
        ///      ASource -- 待转换的数据对象<br/>
        ///时间: 2011-09-09    <br/> 
        /// </summary>
        public void ConvertDataToObject(SPostRoleDefine ASource)
        {
            // Copies only RoleCode from ASource. Other columns and cached definitions are left as
            // they were, so RoleName may still return a name loaded for a previous code.
            this.RoleCode = ASource.RoleCode;
        }
     }
}
