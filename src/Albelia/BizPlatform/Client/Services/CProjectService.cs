/*
 * Wraps the remote project manager and project query services for the client. Each call fetches
 * system data for the service type, calls the service with it by reference, and in a finally block
 * hands the returned system data back through TransactSysData. Exceptions are passed to
 * ErrorTransact and reported as a null or false result. The CThreadState classes keep a table of
 * per-thread entries keyed by thread ID.
 */
using System;
using System.Collections.Generic;
using quaveTia.Common;
using Albelia.BizPlatform.Client;
using Albelia.BizPlatform.Client.Services;
using Albelia.BizPlatform.Common.Interfaces;
using Albelia.BizPlatform.Client.Interface;
using System.Diagnostics;
using System.Runtime.InteropServices;
using quaveTia.Client.Common;

namespace Albelia.BizPlatform.Client.Services
{
    /// <summary>
    /// Every public method returns null or false without a call when its service object is null.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public class CProjectService : CBaseClientManager
    {
        private IProjectService m_ProjectServ;
        private IProjectQueryService m_ProjectQueryServ;

        /// <summary>
        /// Query methods pass this type to GetSysData and TransactSysData, so system data stays
        /// tied to the query service.
        /// </summary>
        private Type QueryObjectType {
            get {
                return typeof(IProjectQueryService);
            }
        }

        /// <summary>
        /// Add, Save and Remove use this type, which keeps their system data apart from the query
        /// service's.
        /// </summary>
        private Type ManagerObjectType {
            get {
                return typeof(IProjectService);
            }
        }
        /// <summary>
        /// Keeps callers from building an instance without the role and data access objects the
        /// base class needs.
        /// </summary>
        private CProjectService() {

        }
        /// <summary>
        /// Both service objects are fetched once here and reused by every call.
        /// </summary>
        public CProjectService(ISysConfigRole ASysConfigRole, IDataAccess ADataSvc) :base(ASysConfigRole, ADataSvc) {
            m_ProjectServ = (IProjectService)GetServiceObject(typeof(IProjectService));
            m_ProjectQueryServ = (IProjectQueryService)GetServiceObject(typeof(IProjectQueryService));
           
        }
        public byte[] Load(ref IErrorMsg AErrorObj) {
            byte[] vData = null;
            if (m_ProjectQueryServ != null) {
                byte[] vSysData = GetSysData(QueryObjectType);
                try {
                        // vSysData is passed by reference, so whatever the service returns is what
                        // TransactSysData receives in the finally block.
                        vData = m_ProjectQueryServ.Load(ref vSysData);

                } catch (Exception vEx) {
                    // After an exception vData stays null, so callers must check both the result
                    // and AErrorObj.
                    ErrorTransact(vEx, ref AErrorObj);
                } finally {
                    TransactSysData(QueryObjectType, vSysData);
                }
            }
            return vData;
        }
        public byte[] QueryProjectByDate(string ABeginDate, string AEndDate, ref IErrorMsg AErrorObj) {
            byte[] vData = null;
            if (m_ProjectQueryServ != null) {
                byte[] vSysData = GetSysData(QueryObjectType);
                try {
                    // The dates are passed on as strings without being parsed or checked here.
                    vData = m_ProjectQueryServ.QueryProjectByDate(ABeginDate, AEndDate, ref vSysData);

                } catch (Exception vEx) {
                    ErrorTransact(vEx, ref AErrorObj);
                } finally {
                    TransactSysData(QueryObjectType, vSysData);
                }
            }

            return vData;
        }
        public byte[] QueryProjectByID(string AProjectID, ref IErrorMsg AErrorObj) {
            // The assert runs only in debug builds; release builds send a null ID on to the
            // service.
            Debug.Assert(AProjectID != null, "QueryProjectByID查询项目ID为空");
            byte[] vData = null;
            if (m_ProjectQueryServ != null) {    
                byte[] vSysData = GetSysData(QueryObjectType);
                try {
                        vData = m_ProjectQueryServ.QueryProjectByID(AProjectID, ref vSysData);

                } catch (Exception vEx) {
                    ErrorTransact(vEx, ref AErrorObj);
                } finally {
                    TransactSysData(QueryObjectType, vSysData);
                }
            }

            return vData;
        }
        public byte[] QueryDefaultProject() {
            byte[] vData = null;
            if (m_ProjectQueryServ != null) {
                // No error object is passed in, so errors go to the one the base class supplies
                // from the inherited m_ErrorObj.
                IErrorMsg vErrObj = base.GetErrorObj(ref m_ErrorObj);
                byte[] vSysData = GetSysData(QueryObjectType);
                try {
                        vData = m_ProjectQueryServ.QueryDefaultProject(ref vSysData);

                } catch (Exception vEx) {
                    ErrorTransact(vEx, ref vErrObj);
                } finally {
                    TransactSysData(QueryObjectType, vSysData);
                }
            }

            return vData;
        }

        #region 增、删、改
        /// <summary>
        /// 添加项目，归档时才可使用
        /// </summary>
        public bool Add(ref byte[] Vdata, ref IErrorMsg AErrorObj) {
            bool vResult = false;

            if (m_ProjectServ != null) {
                byte[] vObj = base.GetSysData(ManagerObjectType);
                try {
                    // Vdata is passed by reference, so the service's version of the data replaces
                    // the caller's array.
                    vResult = this.m_ProjectServ.Add(ref Vdata, ref vObj);
                    }                    

                catch (Exception vEx) {
                    // After an exception vResult stays false, and the error details are in
                    // AErrorObj.
                    this.ErrorTransact(vEx, ref AErrorObj);
                } finally {
                    this.TransactSysData(ManagerObjectType, vObj);
                }
            }
            return vResult;
        }


        /// <summary>
        /// 先删除，再添加
        /// </summary>
        public bool Save(byte[] Vdata, ref IErrorMsg AErrorObj) {
            bool vResult = false;

            if (m_ProjectServ != null) {
                byte[] vObj = base.GetSysData(ManagerObjectType);
                try {
                    
                        // The result is whatever the service reports; a failure inside the service
                        // is not told apart from a caught exception except through AErrorObj.
                        vResult = this.m_ProjectServ.Save(Vdata, ref vObj);
                    
                } catch (Exception vEx) {
                    this.ErrorTransact(vEx, ref AErrorObj);
                } finally {
                    this.TransactSysData(ManagerObjectType, vObj);
                }
            }
            return vResult;
        }

        public bool Remove(string AProjectID, ref IErrorMsg AErrorObj) {
            bool vResult = false;

            if (m_ProjectServ != null) {
                byte[] vObj = base.GetSysData(ManagerObjectType);
                try {
                    
                        // The project is removed by ID only; nothing here checks that it exists.
                        vResult = this.m_ProjectServ.Remove(AProjectID, ref vObj);

                } catch (Exception vEx) {
                    this.ErrorTransact(vEx, ref AErrorObj);
                } finally {
                    this.TransactSysData(ManagerObjectType, vObj);
                }
            }
            return vResult;
        }
        #endregion

    }

    #region 线程状态
    internal class CThreadState {
        /// <summary>
        /// -1 is only a default, since the only constructor always sets the ID.
        /// </summary>
        private int m_ThreadID = -1;
        internal int ThreadID {
            get { return m_ThreadID; }
        }

        public CThreadState(int AThreadID) {
            m_ThreadID = AThreadID;
        }
    }

    internal class CThreadStateManager {
        private System.Collections.Hashtable m_ThreadStateList;
        public CThreadStateManager() { }

        /// <summary>
        /// Returns true only when a new entry was added. For a thread ID that is already present,
        /// it returns false and outputs the existing entry, so each thread ID has at most one
        /// state.
        /// </summary>
        internal bool CreateState(int AThreadID, out CThreadState AThreadState) {
            bool vCreated = false;
            AThreadState = null;
            // The table is created on first use, so QueryThreadState and Remove throw if called
            // before any CreateState.
            if (m_ThreadStateList == null) {
                m_ThreadStateList = new System.Collections.Hashtable();
            }

            if (!m_ThreadStateList.Contains(AThreadID)) {
                AThreadState = new CThreadState(AThreadID);
                m_ThreadStateList.Add(AThreadID, AThreadState);
                vCreated = true;
            } else {
                vCreated = false;
                AThreadState = (CThreadState)m_ThreadStateList[AThreadID];
            }

            return vCreated;
        }
        internal CThreadState QueryThreadState(int AThreadID) {
            CThreadState vThreadState = null;
            if (m_ThreadStateList.ContainsKey(AThreadID)) {
                vThreadState = (CThreadState)m_ThreadStateList[AThreadID];
            }

            return vThreadState;
        }

        internal void Remove(CThreadState AThreadState) {
            // Removal is by the state's thread ID, so any entry stored under that ID is removed,
            // even if it is a different object.
            m_ThreadStateList.Remove(AThreadState.ThreadID);
        }

        internal int Count {
            get {
                // Before the table exists the count is 0.
                if (m_ThreadStateList != null) {
                    return m_ThreadStateList.Count;
                }
                return 0;
            }
        }
    }

    #endregion
}
