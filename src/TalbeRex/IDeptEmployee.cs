/*
 * Fields of one employee's assignment to a department and post within an organ, with names carried
 * alongside the codes.
 */
using quaveTia.Common;
using Albelia.Common;

namespace TalbeRex
{
    public interface IDeptEmployee
    {
        long RID { get;set;}
        long SN { get;set;} 
        string DepartmentCode { get;set;}
        string DepartmentName { get;set;}
        string EmployeeCode { get;set;}
        string EmployeeName { get;set;}
        string OrganCode { get;set;}
        string PostCode { get;set;}
        string PostName { get;set;}
    }
}
