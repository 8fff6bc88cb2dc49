/*
 * Represents one department-role relation stored in a data row. OrganCode, RID and SN use
 * CBaseOrganDefine columns, while DepartmentCode and RoleCode use TRoleDeptRelationDefine columns.
 * The display names are looked up on first read through the query services given to the
 * constructor, and the result is cached. An object built with the parameterless constructor has no
 * services, so both names read as empty strings.
 */
using System;
using quaveTia.Common;
using Albelia.Common;
namespace TalbeRex
{
   public class CDeptRole : CBaseControllerEx
    {
       private CRoleDefine m_RoleDefine;
       private CDepartmentDefine m_Dept;
       private IQueryRoleSvc m_QueryRoleSvc;
       private IQueryDeptSvc m_QueryDeptSvc;


       public string OrganCode
       {
           get { return this.Row[CBaseOrganDefine.OrganCode].ToString(); }
           set { this.Row[CBaseOrganDefine.OrganCode] = value; }
       }
       public Int64 RID
       {
           get { return ExConvert.ToInt64(this.Row[CBaseOrganDefine.RID]); }
           set { this.Row[CBaseOrganDefine.RID] = value; }
       }
       public Int64 SN
       {
           get { return ExConvert.ToInt64(this.Row[CBaseOrganDefine.SN]); }
           set { this.Row[CBaseOrganDefine.SN] = value; }
       }

       public string DepartmentCode
       {
           get { return this.Row[TRoleDeptRelationDefine.DepartmentCode].ToString(); }
           set { this.Row[TRoleDeptRelationDefine.DepartmentCode] = value; }
       }

       public Int64 RoleCode
       {
           get { return ExConvert.ToInt64(this.Row[TRoleDeptRelationDefine.RoleCode]); }
           set { this.Row[TRoleDeptRelationDefine.RoleCode] = value; }
       }

       

       /// <summary>
       /// The first read looks up the department by OrganCode and DepartmentCode and caches it. A
       /// null result is not cached, so the lookup repeats on the next read. Changing
       /// DepartmentCode after a successful lookup does not update the cached name.
       /// </summary>
       public string DepartmentName
       {
            get
            {
                string result_value = string.Empty;
                if (this.m_Dept != null)
                {
                    result_value = this.m_Dept.Name;
                }
                else if (this.m_QueryDeptSvc != null)
                {
                    this.m_Dept = this.m_QueryDeptSvc.FindDepartment(this.OrganCode, this.DepartmentCode);
                    if (this.m_Dept != null)
                    {
                        result_value = this.m_Dept.Name;
                    }
                }
                return result_value;
            }
       }

       /// <summary>
       /// The first read queries the role by RoleCode and caches it. A null result leaves the name
       /// empty and is queried again on the next read. A later change of RoleCode keeps the old
       /// cached name.
       /// </summary>
       public string RoleName
       {
           get
           {
               string result_value = string.Empty;
               if (this.m_RoleDefine != null)
               {
                   result_value = this.m_RoleDefine.Name;
               }
               else if( m_QueryRoleSvc != null )
               {
                   this.m_RoleDefine = m_QueryRoleSvc.QueryRole(this.RoleCode);
                   if( this.m_RoleDefine != null )
                   {
                       result_value = this.m_RoleDefine.Name;
                   }
               }

               return result_value;
           }
       }


       public CDeptRole()
       { 
       
       }

       public CDeptRole(IQueryDeptSvc AQueryDeptSvc, IQueryRoleSvc AQueryRoleSvc)
       {
           this.m_QueryDeptSvc = AQueryDeptSvc;
           this.m_QueryRoleSvc = AQueryRoleSvc;
       }


       /// <summary>
       /// Only RoleCode is copied from the source; all other row values stay as they are.
       /// </summary>
       public void ConvertDataToObject(SDeptRoleDefine ASource)
       {
           this.RoleCode = ASource.RoleCode;
       }

    }

}
