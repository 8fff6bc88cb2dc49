/*
 * Employee record bound to a data row, with its department and post memberships handled through
 * CDeptEmployeeRelationManager. The properties read and write columns of Row named by
 * CBaseOrganDefine and TEmployeeDefine constants. Memberships are created, found and deleted
 * through the relation manager, with lookups scoped to this employee's OrganCode, and new ones are
 * also put into the local m_PostList. That list is loaded once by QueryDeptPost. It is loaded
 * again after CancelEdit, Refresh, CancelDeptEmployeeEdit or RefreshDeptEmployee clear
 * m_IsLoadedPost.
 */
using System.Collections.Generic;
using quaveTia;
using quaveTia.Common;
using Albelia.Common;

namespace TalbeRex
{
    public class CEmployeeDefine : CBaseControllerEx
    {
        /// <summary>
        /// This is null when the parameterless constructor is used. Every method that uses it
        /// checks it first and returns null or false without it.
        /// </summary>
        private CDeptEmployeeRelationManager m_EmployeeService;
        /// <summary>
        /// Passed by ref to GetDeptPostList, so the relation manager may replace this instance. It
        /// stays null after the parameterless constructor.
        /// </summary>
        private CDeptEmployeeList m_PostList;
        /// <summary>
        /// False means the next QueryDeptPost asks the relation manager again.
        /// </summary>
        private bool m_IsLoadedPost = false;

        public string OrganCode
        {
            get
            {
                // ToString turns a DBNull column into an empty string rather than null.
                return Row[CBaseOrganDefine.OrganCode].ToString();
            }
            set
            {
                Row[CBaseOrganDefine.OrganCode] = value;
            }
        }

        public long RID
        {
            get
            {
                return ExConvert.ToInt64(Row[CBaseOrganDefine.RID]);
            }
            set
            {
                Row[CBaseOrganDefine.RID] = value;
            }
        }

        public long SN
        {
            get
            {
                return ExConvert.ToInt64(Row[CBaseOrganDefine.SN]);
            }
            set
            {
                Row[CBaseOrganDefine.SN] = value;
            }
        }

        public string EmployeeCode
        {
            get
            {
                return Row[TEmployeeDefine.EmployeeCode].ToString();
            }
            set
            {
                Row[TEmployeeDefine.EmployeeCode] = value;
            }
        }

        public string Name
        {
            get
            {
                return Row[TEmployeeDefine.Name].ToString();
            }
            set
            {
                Row[TEmployeeDefine.Name] = value;
            }
        }

        public string Remark
        {
            get
            {
                return Row[CBaseOrganDefine.Remark].ToString();
            }
            set
            {
                Row[CBaseOrganDefine.Remark] = value;
            }
        }


        public CEmployeeDefine()
        { 
        
        }

        /// <summary>
        /// ASysConfigRole is not stored. Only the relation manager is kept, and an empty membership
        /// list is created.
        /// </summary>
        public CEmployeeDefine(ISysConfigRole ASysConfigRole, CDeptEmployeeRelationManager AEmployeeService)
        {
            m_EmployeeService = AEmployeeService;

            m_PostList = new CDeptEmployeeList();
        }

        public CDeptEmployee AddDept(CDepartmentDefine ADeptDefine)
        {
            CDeptEmployee lObj = null;
            if (m_EmployeeService != null)
            {
                lObj = m_EmployeeService.CreateItem();
                if (lObj != null)
                {
                    lObj.OrganCode = ADeptDefine.OrganCode;
                    lObj.DepartmentCode = ADeptDefine.DepartmentCode;
                    // An empty post code makes this a department membership without a post, unlike
                    // AddDeptPost.
                    lObj.PostCode = string.Empty;
                    lObj.EmployeeCode = this.EmployeeCode;

                    // The new object also goes into m_PostList, so the cached list includes it
                    // without a reload.
                    m_PostList.Add(lObj);
                }
            }

            return lObj;
        }

        public CDeptEmployee AddDept(string ADeptCode)
        {
            CDeptEmployee lObj = null;

            // The department is resolved within this employee's OrganCode. An unknown code returns
            // null and creates nothing.
            CDepartmentDefine lEmployee = this.FindeDeptDefine(ADeptCode);
            if (lEmployee != null)
            {
                lObj = this.AddDept(lEmployee);
            }

            return lObj;
        }

        public bool DeleteDept(CDeptEmployee ADeptEmployee)
        {
            bool lRet = false;
            if (m_EmployeeService != null)
            {
                // Deletion goes through the relation manager's Delete, and m_PostList is not
                // changed here.
                lRet = m_EmployeeService.Delete(ADeptEmployee);
            }

            return lRet;

        }

        public bool DeleteDept(string ADeptCode, string APostCode)
        {
            bool lRet = false;

            CDeptEmployee lObj = this.FindDeptEmployee(ADeptCode, APostCode);
            if (lObj != null)
            {
                lRet = this.DeleteDept(lObj);
            }
            
            return lRet;
        }

        public CDeptEmployee FindDeptEmployee(string ADeptCode, string APostCode)
        {
            CDeptEmployee lObj = null;
            if (m_EmployeeService != null)
            {
                // Matches on this employee's OrganCode and EmployeeCode together with the given
                // department and post codes. It returns null when no service is set.
                lObj = m_EmployeeService.FindDeptEmployee(OrganCode, ADeptCode, APostCode, EmployeeCode);
            }

            return lObj;
        }

        private CDepartmentDefine FindeDeptDefine(string ADeptCode)
        {
            CDepartmentDefine lObj = null;
            if (m_EmployeeService != null)
            {
                lObj = m_EmployeeService.FindDeptDefine(OrganCode, ADeptCode);
            }

            return lObj;
        }

        /// <summary>
        /// Gives the same result as QueryDeptPost, including its one-time load.
        /// </summary>
        public CDeptEmployeeList QueryDeptList()
        {
            return this.QueryDeptPost();
        }


        /// <summary>
        /// Like AddDept, but copies the post code too, so the membership is tied to a department
        /// post.
        /// </summary>
        public CDeptEmployee AddDeptPost(CDeptPostDefine ADeptPostDefine)
        {
            CDeptEmployee lObj = null;
            if (m_EmployeeService != null)
            {
                lObj = m_EmployeeService.CreateItem();
                if (lObj != null)
                {
                    lObj.OrganCode = ADeptPostDefine.OrganCode;
                    lObj.DepartmentCode = ADeptPostDefine.DepartmentCode;
                    lObj.PostCode = ADeptPostDefine.PostCode;
                    lObj.EmployeeCode = this.EmployeeCode;

                    m_PostList.Add(lObj);
                }
            }

            return lObj;
        }

        public CDeptEmployee AddDeptPost(string ADeptCode, string APostCode)
        {
            CDeptEmployee lObj = null;

            CDeptPostDefine lDeptPostDefine = this.FindDeptPost(ADeptCode, APostCode);
            if (lDeptPostDefine != null)
            {
                lObj = this.AddDeptPost(lDeptPostDefine);
            }

            return lObj;
        }

        public bool DeleteDeptPost(CDeptEmployee ADeptEmployee)
        {
            bool lRet = false;
            if (m_EmployeeService != null)
            {
                // Uses the relation manager's Remove, whereas DeleteDept uses Delete. m_PostList
                // is not changed here either.
                lRet = m_EmployeeService.Remove(ADeptEmployee);
            }

            return lRet;
        }

        public bool DeleteDeptPost(string ADeptCode, string APostCode)
        {
            bool lRet = false;

            CDeptEmployee lObj = this.FindDeptEmployee(ADeptCode, APostCode);
            if (lObj != null)
            {
                lRet = this.DeleteDeptPost(lObj);
            }

            return lRet;
        }

        private CDeptPostDefine FindDeptPost(string ADeptCode, string APostCode)
        {
            CDeptPostDefine lObj = null;
            if (m_EmployeeService != null)
            {
                lObj = m_EmployeeService.FindDeptPost(OrganCode, ADeptCode, APostCode );
            }

            return lObj;
        }


        public CDeptEmployeeList QueryDeptPost()
        {
            // Loads at most once until the flag is cleared. The flag is set even when no service
            // exists, and in that case m_PostList is returned as it was.
            if (!m_IsLoadedPost)
            {
                if (m_EmployeeService != null)
                {
                    m_EmployeeService.GetDeptPostList(OrganCode, this.EmployeeCode, ref m_PostList);
                }

                m_IsLoadedPost = true;
            }

            return m_PostList;
        }

        public override void CancelEdit()
        {
            base.CancelEdit();

            // Runs after the base cancel, so membership edits are dropped too and the list reloads
            // on the next query.
            this.CancelDeptEmployeeEdit();
        }

        public void CancelDeptEmployeeEdit()
        {
            m_IsLoadedPost = false;
            if (m_EmployeeService != null)
            {
                m_EmployeeService.CancelEdit();
            }
        }


        public override void Refresh()
        {
            base.Refresh();

            // Only clears the flag. Unlike RefreshDeptEmployee, it does not refresh the relation
            // manager itself.
            m_IsLoadedPost = false;
        }

        public void RefreshDeptEmployee()
        {
            m_IsLoadedPost = false;
            if (m_EmployeeService != null)
            {
                m_EmployeeService.Refresh();
            }
        }

        /// <summary>
        /// Copies only Name and Remark. The codes and ids of this record are left as they are.
        /// </summary>
        public void ConvertDataToObject(SEmployeeDefine ASource)
        {
            this.Name = ASource.Name;
            this.Remark = ASource.Remark;
        }

    }
}
