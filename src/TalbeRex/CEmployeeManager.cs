/*
 * Keeps employee definitions in a local table keyed by RID, creates new ones with generated RID
 * and SN, and saves all pending changes in one batch through a CEmployeeCS that is created once.
 * Queries by organisation are answered from the local table and fall back to a service load when
 * no local row matches. New employees start with their RID as employee code, and a successful
 * batch save writes the code and RID returned by the service back into each item.
 */
using System;
using quaveTia.Common.Data;
using quaveTia.Common;
using Albelia.Common;
using System.Data;

namespace TalbeRex
{
    public class CEmployeeManager : CBaseManagerTemplateEx<CEmployeeDefine>, IQueryEmployeeSvc
    {
        /// <summary>
        /// Created on first use by FindService and reused afterwards.
        /// </summary>
        private CEmployeeCS m_Svc;
        private CDeptEmployeeRelationManager m_EmployeeService;

        public CEmployeeManager()
        {            
        }

        public CEmployeeManager(ISysConfigRole ASysConfigRole,
            CDeptEmployeeRelationManager AEmployeeService)
            : base(TEmployeeDefine.TableName, ASysConfigRole)
        {
            m_EmployeeService = AEmployeeService;
            // The department-employee relation manager is registered as a child and also handed to
            // every employee this manager creates.
            AppendChildManager(m_EmployeeService);
        }

        private CEmployeeCS FindService()
        {
            if (m_Svc == null)
            {
                m_Svc = new CEmployeeCS(m_SysConfigRole);
            }
            return m_Svc;
        }

        protected override void CreateSchema()
        {
            if (m_DataTable == null)
            {
                m_DataTable = new ExDataTable();
            }

            m_DataTable.Columns.Add(TEmployeeDefine.RID, typeof(Int64));
            m_DataTable.Columns.Add(TEmployeeDefine.SN, typeof(Int64));
            m_DataTable.Columns.Add(TEmployeeDefine.OrganCode, typeof(string));
            m_DataTable.Columns.Add(TEmployeeDefine.EmployeeCode, typeof(string));
            m_DataTable.Columns.Add(TEmployeeDefine.Name, typeof(string));
            m_DataTable.Columns.Add(TEmployeeDefine.Remark, typeof(string));

            // RID is the key, so each row's RID must be unique within the table.
            SetPrimaryKey(m_DataTable, new string[1] { TEmployeeDefine.RID });
        }

        protected override CEmployeeDefine CreateCtrlItem()
        {
            CEmployeeDefine loObject = new CEmployeeDefine(m_SysConfigRole, m_EmployeeService);
            NewItem(loObject);
            loObject.RID = GetNewID(CBaseOrganDefine.RID);
            loObject.SN = GetSn(CBaseOrganDefine.SN);
            // Until saved, the employee code is the RID as text, e.g. RID 1024 gives "1024";
            // UpdateID later replaces it with the m_ID value returned by the service.
            loObject.EmployeeCode = loObject.RID.ToString();
            AddItem(loObject);
            return loObject;
        }

        /// <summary>
        /// 新建员工
        /// </summary>
        /// <param name="AOrganCode">机构编码</param>
        /// <returns>新建的员工实例</returns>
        public CEmployeeDefine CreateEmployee(string AOrganCode)
        {
            CEmployeeDefine loObject = CreateCtrlItem();
            // The organisation code is set after CreateCtrlItem has already added the item.
            loObject.OrganCode = AOrganCode;
            return loObject;
        }

        /// <summary>
        /// 批量保存
        /// </summary>
        public bool BatchSave()
        {
            bool lbRet = false;

            CEmployeeCS loSvc = FindService();
            if (loSvc != null)
            {
                // The changes are passed by ref so the service can hand back its own payload,
                // which carries the new IDs that UpdateID reads.
                byte[] lbytChanges = GetChanges();
                lbRet = loSvc.BatchSave(ref lbytChanges);
                if (lbRet)
                {
                    // IDs are written back only if the save succeeded and the returned payload
                    // passes CheckMethodParameters; the return value reflects the save alone.
                    if (CheckMethodParameters(lbytChanges))
                    {
                        UpdateID(lbytChanges);
                    }
                }
            }
            return lbRet;
        }

        protected override void UpdateID(CEmployeeDefine AObject, DataRow ARow)
        {
            // Each returned row carries the final employee code in m_ID and the final key in
            // m_NewRID; AcceptChanges is then called for the item.
            AObject.EmployeeCode = ARow["m_ID"].ToString();
            AObject.RID = ExConvert.ToInt64(ARow["m_NewRID"]);
            AcceptChanges(AObject);
        }

        private CEmployeeList Load(string AOrganCode)
        {
            // Never returns null: an empty list comes back when there is no service, no table or
            // no rows.
            CEmployeeList loRet = new CEmployeeList();
            CEmployeeCS loSvc = FindService();
            if (loSvc != null)
            {
                ExDataTable loData = loSvc.Select(AOrganCode);
                if (loData != null)
                {
                    if (loData.Rows.Count > 0)
                    {
                        FillData(loData, loRet);
                    }
                }
            }
            return loRet;
        }

        public CEmployeeList QueryEmployeeList(string AOrganCode)
        {
            CEmployeeList loRet = null;
            // Quotes are doubled for the DataTable filter, e.g. organ code O'K becomes the filter
            // value 'O''K'; a null code formats as an empty string and matches ''.
            string lsSql = string.Format("{0} = '{1}'"
                , CBaseOrganDefine.OrganCode
                , AOrganCode == null ? null : AOrganCode.Replace("'", "''"));
            // CurrentRows leaves out deleted rows, so employees deleted locally are not returned.
            DataRow[] lRows = m_DataTable.Select(lsSql, "", DataViewRowState.CurrentRows);
            if (lRows.Length > 0)
            {
                loRet = new CEmployeeList();

                foreach (DataRow lRow in lRows)
                {
                    CEmployeeDefine loObject = GetObject(lRow);
                    if (loObject != null)
                    {
                        loRet.Add(loObject);
                    }
                }
            }
            else
            {
                // When no local row matches, the list comes from the service instead; either way a
                // non-null list is returned.
                loRet = Load(AOrganCode);                
            }
            return loRet;
        }

        public CEmployeeDefine QueryEmployee(string AOrganCode, string AEmployeeCode)
        {
            CEmployeeDefine loRet = null;
            // Returns null when the organisation has no employees or none matches AEmployeeCode.
            CEmployeeList loList = QueryEmployeeList(AOrganCode);
            if (loList != null && (loList.Count > 0))
            {
                loRet = loList.FindEmployee(AEmployeeCode);
            }
            return loRet;
        }

    }
}
