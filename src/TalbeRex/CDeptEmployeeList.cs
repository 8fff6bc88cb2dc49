/*
 * Typed list of department-post-employee links with a linear lookup by employee code.
 */
using quaveTia.Common;

namespace TalbeRex
{
    /// <summary>
    /// 部门人员关联列表
    /// </summary>
    public class CDeptEmployeeList:CBaseListEx<CDeptEmployee>
    {
        /// <summary>
        /// Returns the first link whose EmployeeCode matches under CCommonOperation.SameText, or
        /// null when the list is empty or nothing matches. An employee holding several posts yields
        /// only the earliest one.
        /// </summary>
        public CDeptEmployee FindEmployee(string AEmployeeCode)
        {
            CDeptEmployee Result = null;
            if (Count > 0)
            {
                foreach (CDeptEmployee _dept in this)
                {
                    if (CCommonOperation.SameText(_dept.EmployeeCode,AEmployeeCode))
                    {
                        Result = _dept;
                        break;
                    }
                }
            }
            return Result;
        }
    }
}
