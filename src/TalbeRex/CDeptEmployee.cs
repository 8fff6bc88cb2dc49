/*
 * Represents one link between an organisation's department, post and employee, stored as codes in
 * the inherited Row under the TDepartmentEmployeeRelationDefine column names. DepartmentName,
 * PostName and EmployeeName resolve those codes to names on demand through query services given to
 * the second constructor. Each caches the definition it finds in a private field.
 * CDeptEmployeeRelationManager.CreateCtrlItem builds items with that constructor.
 */
using quaveTia.Common;

using Albelia.Common;

namespace TalbeRex
{
    /// <summary>
    /// 部门职位人员实体对象
    /// </summary>
    public class CDeptEmployee : CBaseControllerEx
    {
        /// <summary>
        /// Definitions cached by the name properties. Once set, they are reused even if the related
        /// code changes later.
        /// </summary>
        private CDepartmentDefine m_DeptDefine;
        private CPostDefine m_PostDefine;
        private CEmployeeDefine m_Employee;
        /// <summary>
        /// Lookup services. With the parameterless constructor they are null, and every name
        /// property then returns an empty string.
        /// </summary>
        private IQueryEmployeeSvc m_QueryEmployeeSvc;
        private IQueryDeptSvc m_QueryDeptSvc;
        private IQueryPostDefineSvc m_QueryPostSvc;

        public string OrganCode
        {
            get { return Row[TDepartmentEmployeeRelationDefine.OrganCode].ToString(); }
            set { Row[TDepartmentEmployeeRelationDefine.OrganCode] = value; }
        }

        public long RID
        {
            get { return ExConvert.ToInt64(Row[TDepartmentEmployeeRelationDefine.RID]); }
            set { Row[TDepartmentEmployeeRelationDefine.RID] = value; }
        }
        public long SN
        {
            get { return ExConvert.ToInt64(Row[TDepartmentEmployeeRelationDefine.SN]); }
            set { Row[TDepartmentEmployeeRelationDefine.SN] = value; }
        }

        public string DepartmentCode
        {
            get { return Row[TDepartmentEmployeeRelationDefine.DepartmentCode].ToString(); }
            set { Row[TDepartmentEmployeeRelationDefine.DepartmentCode] = value; }
        }

        public string PostCode
        {
            get { return Row[TDepartmentEmployeeRelationDefine.PostCode].ToString(); }
            set { Row[TDepartmentEmployeeRelationDefine.PostCode] = value; }
        }

        public string EmployeeCode
        {
            get { return Row[TDepartmentEmployeeRelationDefine.EmployeeCode].ToString(); }
            set { Row[TDepartmentEmployeeRelationDefine.EmployeeCode] = value; }
        }

        public string DepartmentName
        {
            get
            {
                string Result = string.Empty;
                // Lookup order is the cached definition, then a query by OrganCode and
                // DepartmentCode, else an empty string. A null query result is not cached, so each
                // later read queries again until a definition is found.
                if (m_DeptDefine != null)
                {
                    Result = m_DeptDefine.Name;
                }
                else if (m_QueryDeptSvc != null)
                {
                    m_DeptDefine = m_QueryDeptSvc.FindDepartment(OrganCode,DepartmentCode);
                    if (m_DeptDefine != null)
                    {
                        Result = m_DeptDefine.Name;
                    }
                }
                return Result;
            }
        }

        public string PostName
        {
            get
            {
                string Result = string.Empty;
                if (m_PostDefine != null)
                {
                    Result = m_PostDefine.Name;
                }
                else if (m_QueryPostSvc != null)
                {
                    // Same pattern as DepartmentName, keyed on OrganCode and PostCode.
                    m_PostDefine = m_QueryPostSvc.QueryPostDefine(this.OrganCode, PostCode);
                    if (m_PostDefine != null)
                    {
                        Result = m_PostDefine.Name;
                    }
                }
                return Result;
            }
        }

        public string EmployeeName
        {
            get
            {
                string Result = string.Empty;
                if (m_Employee != null)
                {
                    Result = m_Employee.Name;
                }
                else if (m_QueryEmployeeSvc != null)
                {
                    // Same pattern, keyed on OrganCode and EmployeeCode.
                    m_Employee = m_QueryEmployeeSvc.QueryEmployee(this.OrganCode, EmployeeCode);
                    if (m_Employee != null)
                    {
                        Result = m_Employee.Name;
                    }
                }
                return Result;
            }
        }

        public CDeptEmployee()
        {
        }

        public CDeptEmployee(IQueryEmployeeSvc AQueryEmployeeSvc,IQueryDeptSvc AQueryDeptSvc,IQueryPostDefineSvc AQueryPostSvc)
        {
            m_QueryDeptSvc = AQueryDeptSvc;
            m_QueryEmployeeSvc = AQueryEmployeeSvc;
            m_QueryPostSvc = AQueryPostSvc;
        }

        /// <summary>
        /// Copies only the three codes. OrganCode, which every name lookup also uses, is left as it
        /// was. Cached definitions are not cleared, so names already resolved keep their old
        /// values.
        /// </summary>
        public void ConvertDataToObject(SDeptEmployeeDefine ASource)
        {
            DepartmentCode = ASource.DepartmentCode;
            PostCode = ASource.PostCode;
            EmployeeCode = ASource.EmployeeCode;
        }
    }
}
