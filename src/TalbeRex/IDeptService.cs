/*
 * Department operations that list, add and remove employees by code, with add and remove returning
 * success as a bool.
 */
using quaveTia.Common;
using Albelia.Common;

namespace TalbeRex
{
    public interface IDeptService
    {
        /// <summary>
        /// 取某一部门的员工清单
        /// </summary>
        CEmployeeList QueryEmployee(string ADeptCode);

        bool AddEmployee(string AEmployeeCode);

        bool RemoveEmployee(string AEmployeeCode);
    }
}
