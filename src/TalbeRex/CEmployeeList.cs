/*
 * Typed list of employee definitions that can look one up by employee code.
 */
using quaveTia.Common;

namespace TalbeRex
{
    public class CEmployeeList  : CBaseListEx<CEmployeeDefine>
    {
        /// <summary>
        /// 查找指定员工定义
        /// </summary>
        /// <param name="AEmployeeCode">员工编码</param>
        /// <returns>员工定义实例</returns>
        public CEmployeeDefine FindEmployee(string AEmployeeCode)
        {
            CEmployeeDefine loRet = null;
            // Walks the list in order and returns the first item whose code matches under
            // CCommonOperation.SameText; null when the list is empty or nothing matches.
            if (this.Count > 0)
            {
                foreach (CEmployeeDefine lo in this)
                {
                    if (CCommonOperation.SameText(lo.EmployeeCode, AEmployeeCode))
                    {
                        loRet = lo;
                        break;
                    }
                }
            }
            return loRet;
        }
    }
}
