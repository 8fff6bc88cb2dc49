/*
 * Fields of one department-to-role link; RoleCode is a string here, and names are carried
 * alongside the codes.
 */
using quaveTia.Common;
using Albelia.Common;

namespace TalbeRex
{
    public interface IDeptRole
    {
        long RID { get;set;}
        long SN { get;set;}
        string DepartmentCode { get;set;}
        string DepartmentName { get;set;}
        string OrganCode { get;set;}
        string RoleCode { get;set;}
        string RoleName { get;set;}
    }
}
