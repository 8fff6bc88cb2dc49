/*
 * Keeps a client-side table of projects, one row per CProject, and loads, creates, saves and
 * deletes them through the project service. Count and the indexer read DefaultView, whose row
 * filter hides the project with a fixed project_id. The Default property fetches that project and
 * caches it separately. Each lookup checks the loaded rows before asking the server. Rows read
 * from the server are wrapped in CProject objects, added to the table and accepted, so they do not
 * count as pending changes. Remove first has the project delete its documents, then deletes the
 * project on the server and locally.
 */
using System;
using System.Data;
using System.Runtime.InteropServices;
using Albelia.BizPlatform.Client.Services;
using Albelia.BizPlatform.Client;
using quaveTia.Common.Data;

namespace Albelia.BizPlatform.Client
{
    ///<summary>
    /// 工程项目管理
    /// 对工程项目的管理操作：创建、修改、删除、加载、大批量数据加载
    ///</summary>
    [ClassInterface(ClassInterfaceType.None)]
    [ComDefaultInterface(typeof(IProjectManager))]
    public class CProjectManager : quaveTia.Common.BaseBizManagerTemplete<CProject>, IProjectManager
    {
        #region 成员变量
        /// <summary>
        /// Passed to every CProject this manager creates. The parameterless constructor leaves it
        /// null.
        /// </summary>
        private CPartDocumentManager m_PartDocManager;
        private CProjectService m_ProjectServ; //要先创建

        private CInnerCommonUnit m_InnerHelper;
        #endregion
        #region public API
        /// <summary>
        /// Set only when GetDefaultProject finds a row. Until then it stays null.
        /// </summary>
        private IProject m_DefaultProject;
        /// <summary>
        /// 默认工程对象，系统启动时打包类型
        /// </summary>
        public IProject Default 
        {
            get
            {
                if (m_DefaultProject == null)
                {
                    // While no default project has been found, every read of Default queries the
                    // server again and may return null.
                    return GetDefaultProject();
                }
                else
                {
                    return m_DefaultProject;
                }
            }
        }

        /// <summary>
        /// 工程项目的数量
        /// </summary>
        public int Count
        {
            get
            {
                // The filter is applied lazily, on the first Count read that finds no filter set.
                // The indexer checks Count before calling GetObject, so it always reads the
                // filtered view. For example, three rows including the default project give Count
                // 2 and valid indexes 0 and 1.
                if (String.IsNullOrEmpty(this.DefaultView.RowFilter))
                {
                    SetFilter();
                }
                return this.DefaultView.Count;
            }
        }

        /// <summary>
        /// 工程项目的列表
        /// </summary>
        public IProject this[int AIndex]
        {
            get
            {
                if ((AIndex >= 0) && (AIndex < Count))
                {
                    return GetObject(AIndex);
                }
                else
                {
                    return null;
                }
            }
        }
        #endregion

        #region 属性
        /// <summary>
        /// 与服务器端的接口
        /// </summary>
        private CProjectService Svc
        {
            get { return m_ProjectServ; }
        }
        #endregion

        #region 构造函数、析构函数
        /// <summary>
        /// 构造函数
        /// </summary>
        public CProjectManager()
            : base()
        {
            // The parameterless constructor creates neither the service nor the part document
            // manager, so server calls need the other constructor.
            m_InnerHelper = new CInnerCommonUnit();
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="APartDocumentManager"></param>
        /// <param name="ASysConfigRole"></param>
        /// <param name="ADataSvc"></param>
        public CProjectManager(CPartDocumentManager APartDocumentManager, quaveTia.Common.ISysConfigRole ASysConfigRole, quaveTia.Common.IDataAccess ADataSvc)
            : base("T_Project", ASysConfigRole, ADataSvc)
        {
            // The base receives the fixed table name "T_Project" along with the role and data
            // access objects.
            m_PartDocManager = APartDocumentManager;

            m_InnerHelper = new CInnerCommonUnit();

            m_ProjectServ = new CProjectService(ASysConfigRole, ADataSvc);
        }
        #endregion

        #region private API
        /// <summary>
        /// 获取工程项目的实例对象
        /// </summary>
        /// <param name="AIndex"></param>
        /// <returns></returns>
        public override CProject GetObject(int AIndex)
        {
            // AIndex counts positions in DefaultView, so it follows the current filter and sort
            // rather than the order of Rows. The object comes from the row's object column.
            return (CProject)this.DefaultView[AIndex][BaseBizObject.FieldName_Object];
        }

        /// <summary>
        /// 排除缺省工程
        /// </summary>
        private void SetFilter()
        {
            // Builds a filter of the form project_id <> 'literal'. This hides the default project
            // row, which GetDefaultProject adds to the same table.
            DefaultView.RowFilter = String.Format("{0} <> '{1}'", CProjectTable.FieldName_project_id, "D00001");
        }
        #endregion

        #region vg
        /// <summary>
        /// 建立基本数据结构
        /// </summary>
        protected override void CreateSchema()
        {
            // Rows and columns are cleared before the columns are defined again. Unlike the area
            // manager, no primary key is set.
            base.Clear();
            Columns.Clear();

            Columns.Add(CProjectTable.FieldName_rid, typeof(Int64));
            Columns.Add(CProjectTable.FieldName_sn, typeof(Int64));
            Columns.Add(CProjectTable.FieldName_project_id, typeof(String));
            Columns.Add(CProjectTable.FieldName_code, typeof(String));
            Columns.Add(CProjectTable.FieldName_name, typeof(String));
            Columns.Add(CProjectTable.FieldName_create_date, typeof(DateTime));
            Columns.Add(CProjectTable.FieldName_update_date, typeof(DateTime));
        }

        /// <summary>
        /// 创建工程项目的控件
        /// </summary>
        /// <returns></returns>
        protected override CProject CreateCtrlItem()
        {
            // Each project shares the part document manager, role and data access, and its row is
            // added at once.
            CProject AProject = new CProject(m_PartDocManager, m_SysConfigRole, m_DataSvc);
            this.AddRow(AProject);
            return AProject;
        }
        #endregion

        #region IProjectManager.vg

        /// <summary>
        /// 获取默认工程对象
        /// </summary>
        /// <returns></returns>
        private IProject GetDefaultProject()
        {
            CProject AProject = null;
            //先从数据库中查询出系统默认工程。
            byte[] ABuff = m_ProjectServ.QueryDefaultProject();
            ExDataTable ADefaultProjectData = new ExDataTable();
            ADefaultProjectData.Vdata = ABuff;

            // When the reply has no rows, nothing is created or cached and null is returned.
            if (ADefaultProjectData.Rows.Count > 0)     //么有工程不存在默认工程
            {
                //查询出来的数据不见得符合要求。
                DataRow drProject = ADefaultProjectData.Rows[0];                     //第一行数据就是最新的。
                // The default project's row joins the same table as the other projects but is
                // hidden by the view filter.
                AProject = CreateCtrlItem();
                AProject.RowToObject(drProject);
                AcceptChanges(AProject);

                m_DefaultProject = AProject;
            }
            return AProject;
        }

        /// <summary>
        /// 创建工程项目
        /// </summary>
        /// <param name="AProjectName">工程名称</param>
        /// <returns></returns>
        public IProject CreateProject(string AProjectName)
        {
            CProject AProject = CreateCtrlItem();
            if (AProject != null)
            {
                // SN comes from GetNewID on the sn column. RID and ID stay unset until Add
                // returns.
                AProject.SN = GetNewID(CProjectTable.FieldName_sn);
            }
            AProject.Name = AProjectName;
            // Both dates are stored as DateTime.Now formatted in the current culture.
            // QueryProjectByDate parses CreateDate back with TryParse under that culture.
            AProject.CreateDate = Convert.ToString(DateTime.Now);
            AProject.UpdataDate = Convert.ToString(DateTime.Now);

            return AProject;
        }

        /// <summary>
        /// 添加工程项目
        /// </summary>
        /// <param name="AProject"></param>
        /// <returns></returns>
        public bool Add(IProject AProject)
        {
            bool Result = false;
            quaveTia.Common.IErrorMsg L_ErrorObj = base.GetErrorObj(ref m_ErrorObj);

            CProject AProj = (CProject)AProject;
            byte[] ABuff = GetObjectData(AProj);
            // Error state is cleared before the service call, so CheckError sees only errors from
            // this call.
            m_ErrorManager.ClearAllError(ref m_ErrorObj);

            //1、向服务器添加新工程
            Result = this.Svc.Add(ref ABuff, ref L_ErrorObj);
            CheckError(m_ErrorObj);

            //2、添加成功从服务器返回数据中获取新工题对象的RID
            ExDataTable dtTable = GetNewIDSchema(CProjectTable.TableName);
            // The reply is read whatever Result is. An empty reply table is raised as an error
            // through the error manager.
            dtTable.Vdata = ABuff;
            if (dtTable.Rows.Count > 0)
            {
                DataRow dr = dtTable.Rows[0];
                // For example, NewRID "7" sets RID to 7. long.Parse throws on a non-numeric value.
                AProj.RID = long.Parse(dr[CCommonTable.FieldName_NewRID].ToString());
                AProj.ID = dr[CCommonTable.FieldName_ID].ToString();
                AcceptChanges(AProj);
            }
            else
            {
                m_ErrorManager.RaiseException("Add the project fail.");
            }
            return Result;
        }

        /// <summary>
        /// 保存工存项目
        /// </summary>
        /// <param name="AProject"></param>
        /// <returns></returns>
        public bool Save(IProject AProject)
        {
            bool Result = false;
            quaveTia.Common.IErrorMsg L_ErrorObj = base.GetErrorObj(ref m_ErrorObj);

            CProject AProj = (CProject)AProject;
            byte[] ABuff = GetObjectData(AProj);
            // Only this project's data is sent. The area manager's Save, by contrast, sends the
            // whole table's change set.
            Result = this.Svc.Save(ABuff, ref L_ErrorObj);
            if (Result == true)
            {
                AcceptChanges(AProj);
            }
            else
            {
                // On failure this project's pending changes are rolled back.
                AProj.Row.RejectChanges();
                CheckError(m_ErrorObj);
            }
            return Result;
        }

        /// <summary>
        /// 删除工程项目
        /// </summary>
        /// <param name="AProject"></param>
        /// <returns></returns>
        public bool Remove(IProject AProject)
        {
            bool Result = false;
            quaveTia.Common.IErrorMsg L_ErrorObj = base.GetErrorObj(ref m_ErrorObj);

            // If the documents cannot all be removed, the server is not called and false is
            // returned.
            if (((CProject)AProject).RemoveAllDoc() == true)       //删除工程项目时，先把工程下的报价单删除
            {
                // The server deletes by project ID, not by RID.
                Result = this.Svc.Remove(AProject.ID, ref L_ErrorObj);
                if (Result == true)
                {
                    // The row is removed from the collection. The parameterless AcceptChanges then
                    // also accepts pending edits on every other project row.
                    this.Rows.Remove(((CProject)AProject).Row);
                    this.AcceptChanges();
                }
                else
                {
                    CheckError(m_ErrorObj);
                }
            }
            return Result;
        }

        /// <summary>
        /// 加载工程项目
        /// </summary>
        /// <returns></returns>
        public bool Load()
        {
            bool Result = false;
            // Once a load has succeeded, later calls return true without contacting the server.
            if (m_IsLoaded == true)  // 已经装载过数据了
            {
                Result = true;
            }
            else
            {
                // Clearing first drops every cached row, including a default project or query
                // results added earlier.
                this.Clear();
                quaveTia.Common.IErrorMsg L_ErrorObj = base.GetErrorObj(ref m_ErrorObj);

                byte[] buff = this.Svc.Load(ref L_ErrorObj);
                CheckError(m_ErrorObj);
                ExDataTable dtProject = new ExDataTable();
                dtProject.Vdata = buff;

                CProject AProject = null;
                foreach (DataRow dr in dtProject.Rows)
                {
                    AProject = new CProject(m_PartDocManager,m_SysConfigRole, m_DataSvc);
                    this.AddRow(AProject);
                    AProject.RowToObject(dr);
                    // Accepted so loaded rows do not count as pending changes.
                    AcceptChanges(AProject);
                }
                Result = true;
                m_IsLoaded = true;
            }
            return Result;
        }

        /// <summary>
        /// 根据指定日期段查询工程
        /// </summary>
        /// <param name="ABeginDate"></param>
        /// <param name="AEndDate"></param>
        /// <returns></returns>
        public IProjectList QueryProjectByDate(string ABeginDate, string AEndDate)
        {
            CProjectList AList = new CProjectList();
            quaveTia.Common.IErrorMsg L_ErrorObj = base.GetErrorObj(ref m_ErrorObj);

            CProject AProject = null;
            foreach (CProject Projj in this)
            {
                DateTime AStartDate;
                DateTime AEndDay;
                DateTime AProjectDate;

                // A string TryParse cannot read leaves DateTime.MinValue. An unreadable begin date
                // therefore sets no lower bound, and an unreadable end date matches nothing
                // cached, so the server is queried.
                DateTime.TryParse(ABeginDate, out AStartDate);
                DateTime.TryParse(AEndDate, out AEndDay);
                DateTime.TryParse(Projj.CreateDate, out AProjectDate);

                // Both bounds are inclusive. An end date given without a time means midnight, so
                // projects created later on that day fall outside the range.
                if ((AProjectDate.CompareTo(AStartDate) >= 0) &&
                    (AProjectDate.CompareTo(AEndDay) <= 0))
                {
                    AList.Add(Projj);
                }
            }
            // The server is queried only when no cached project matches. Its rows are added to the
            // cache as well as to the result.
            if (AList.Count == 0)
            {
                byte[] buff = this.Svc.QueryProjectByDate(ABeginDate, AEndDate, ref L_ErrorObj);
                CheckError(m_ErrorObj);
                ExDataTable dtProject = new ExDataTable();
                dtProject.Vdata = buff;
                foreach (DataRow dr in dtProject.Rows)
                {
                    AProject = new CProject(m_PartDocManager, m_SysConfigRole, m_DataSvc);
                    this.AddRow(AProject);
                    AProject.RowToObject(dr);
                    AcceptChanges(AProject);
                    AList.Add(AProject);
                }
            }

            return AList;
        }

        /// <summary>
        /// 根据工程项目ID查询工程项目
        /// </summary>
        /// <param name="AProjectID"></param>
        /// <returns></returns>
        public IProject QueryProjectByID(string AProjectID)
        {
            CProject AProject = null;
            foreach (CProject Obj in this)       //先找到缓存中是否已经存储的数据。
            {
                // IDs are compared ordinally and without regard to case, and the first match is
                // used.
                if (StringComparer.OrdinalIgnoreCase.Equals(Obj.ID, AProjectID))
                {
                    AProject = Obj;
                    break;
                }
            }
            if (AProject == null)
            {
                quaveTia.Common.IErrorMsg L_ErrorObj = base.GetErrorObj(ref m_ErrorObj);
                byte[] buff = this.Svc.QueryProjectByID(AProjectID, ref L_ErrorObj);
                CheckError(m_ErrorObj);
                ExDataTable dtProject = new ExDataTable();
                dtProject.Vdata = buff;

                // Only the first returned row is used. With no rows, null is returned and nothing
                // is cached.
                if (dtProject.Rows.Count > 0)
                {
                    //查询出来的数据不见得符合要求。
                    DataRow drProject = dtProject.Rows[0];                     //第一行数据就是最新的。
                    AProject = new CProject(m_PartDocManager, m_SysConfigRole,m_DataSvc);
                    this.AddRow(AProject);
                    AProject.RowToObject(drProject);
                    AcceptChanges(AProject);
                }
            }
            return AProject;
        }
        #endregion

        #region IDataAccess 成员

        public IPartDocList QueryDocumentByCustomerName(string ACustomerName)
        {
            throw new Exception("The method or operation is not implemented.");
        }
        #endregion
    }
}
