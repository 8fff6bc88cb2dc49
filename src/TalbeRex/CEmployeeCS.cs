/*
 * Wraps the employee manager and query services so client code gets bool results or tables. Each
 * method lazily gets and keeps its service. It takes an error object and a per-call system data
 * block keyed by the service type, and calls the service in try. Exceptions are routed to
 * ErrorTransact instead of being rethrown. The finally block hands the system data back through
 * TransactSysData for the same type. Both Load and Select convert the returned bytes with
 * ExDataTable.SetData, and they skip the conversion when the service returns null.
 */
using System;
using System.Data;
using System.Windows.Forms;

using quaveTia.Client.Common;
using quaveTia.Common;
using quaveTia.Common.Data;
using quaveTia.Common.Interfaces;

namespace TalbeRex
{
    /// <summary>
    ///类名: 人员管理客户端类   <br/>
    ///描述: 保存人员管理服务端返回值<br/>
    ///创建时间: 2012-06-12<br/>
    /// </summary>
    public class CEmployeeCS: CBaseClientManager
    {
        /// <summary>
        /// Manager proxy cached on first write call; while the lookup returns null it is retried on
        /// every call.
        /// </summary>
        private IEmployeeManagerService m_ManagerSvc;
        /// <summary>
        /// Query proxy cached on first Load or Select call.
        /// </summary>
        private IEmployeeQueryService m_QuerySvc;

        /// <summary>
        /// 获取管理服务类型
        /// </summary>
        private Type MangerServiceType
        {
            get
            {
                // Single key for service lookup and for both ends of the system data round trip on
                // write calls.
                return typeof(IEmployeeManagerService);
            }
        }
        /// <summary>
        /// 获取查询服务类型
        /// </summary>
        private Type QueryServiceType
        {
            get
            {
                // Key used by Load and Select for lookup, GetSysData and TransactSysData.
                return typeof(IEmployeeQueryService);
            }
        }
        
        /// <summary>
        /// Passes the configuration object up and null for the second base argument.
        /// </summary>
        public CEmployeeCS( ISysConfigRole ASysConfigRole )
            : base( ASysConfigRole, null )
        {
        }
        
        
        /// <summary>
        /// Keeps the first non-null result for the life of this instance. The cast sits outside any
        /// try, so a service object of the wrong type throws to the caller, while null is returned
        /// as is.
        /// </summary>
        private IEmployeeManagerService FindManagerService()
        {
            if ( m_ManagerSvc == null )
            {
                m_ManagerSvc = (IEmployeeManagerService)GetServiceObject( MangerServiceType );
            }

            return m_ManagerSvc;
        }
        /// <summary>
        /// Same lazy lookup as FindManagerService, caching into m_QuerySvc.
        /// </summary>
        private IEmployeeQueryService FindQueryService()
        {
            if ( m_QuerySvc == null )
            {
                m_QuerySvc = (IEmployeeQueryService)GetServiceObject( QueryServiceType );
            }

            return m_QuerySvc;
        }

        /// <summary>
        ///方法: BatchSave        <br/>
        ///描述: 批量保存
        ///时间: 2012-06-12               <br/>
        ///最后修改时间:2012-06-12               <br/>
        /// </summary>
        /// <param name="AData"></param>
        /// <returns></returns>
        public bool BatchSave( ref byte[] AData )
        {
            // False when the lookup gives null or the service call throws; the bool alone does not
            // show which.
            bool result = false;

            IEmployeeManagerService svc = FindManagerService();
            if ( svc != null )
            {
                // Obtained before the try so the catch block can pass it to ErrorTransact.
                IErrorMsg errObj = GetErrorObj( ref m_ErrorObj );
                // Passed by ref, so a replacement array from the service is what TransactSysData
                // receives.
                byte[] rqSys = GetSysData( MangerServiceType );
                
                try
                {
                    // AData is by ref, so an array the service assigns back replaces the caller's
                    // array.
                    result = svc.BatchSave( ref AData,  ref rqSys  );
                    
                }
                catch (Exception E)
                {
                    // Swallowed here rather than rethrown, leaving result false.
                    ErrorTransact( E, ref errObj );
                }
                finally
                {
                    // Runs on both paths, so the system data taken above is always handed back
                    // once a service was found.
                    TransactSysData( MangerServiceType, rqSys );
                }
            }

            return result;
        }

        /// <summary>
        ///方法: Add        <br/>
        ///描述: 新增
        ///时间: 2012-06-12               <br/>
        ///最后修改时间:2012-06-12               <br/>
        /// </summary>
        /// <param name="AData"></param>
        /// <returns></returns>
        public bool Add( ref byte[] AData )
        {
            bool result = false;

            IEmployeeManagerService svc = FindManagerService();
            if ( svc != null )
            {
                IErrorMsg errObj = GetErrorObj( ref m_ErrorObj );
                byte[] rqSys = GetSysData( MangerServiceType );
                
                try
                {
                    // By-ref AData lets the service return a replaced array to the caller, as in
                    // BatchSave.
                    result = svc.Add( ref AData,  ref rqSys  );
                    
                }
                catch (Exception E)
                {
                    ErrorTransact( E, ref errObj );
                }
                finally
                {
                    TransactSysData( MangerServiceType, rqSys );
                }
            }

            return result;
        }

        /// <summary>
        ///方法: Remove        <br/>
        ///描述: 删除
        ///时间: 2012-06-12               <br/>
        ///最后修改时间:2012-06-12               <br/>
        /// </summary>
        /// <param name="AData"></param>
        /// <returns></returns>
        public bool Remove( byte[] AData )
        {
            bool result = false;

            IEmployeeManagerService svc = FindManagerService();
            if ( svc != null )
            {
                IErrorMsg errObj = GetErrorObj( ref m_ErrorObj );
                byte[] rqSys = GetSysData( MangerServiceType );
                
                try
                {
                    // AData is by value, so nothing but the bool and system data flows back.
                    result = svc.Remove(AData,  ref rqSys  );
                    
                }
                catch (Exception E)
                {
                    ErrorTransact( E, ref errObj );
                }
                finally
                {
                    TransactSysData( MangerServiceType, rqSys );
                }
            }

            return result;
        }


        /// <summary>
        ///方法: Save        <br/>
        ///描述: 保存
        ///时间: 2012-06-12               <br/>
        ///最后修改时间:2012-06-12               <br/>
        /// </summary>
        /// <param name="AData"></param>
        /// <returns></returns>
        public bool Save( byte[] AData )
        {
            bool result = false;

            IEmployeeManagerService svc = FindManagerService();
            if ( svc != null )
            {
                IErrorMsg errObj = GetErrorObj( ref m_ErrorObj );
                byte[] rqSys = GetSysData( MangerServiceType );
                
                try
                {
                    // Also by value; only BatchSave and Add pass AData by ref.
                    result = svc.Save(AData,  ref rqSys  );
                    
                }
                catch (Exception E)
                {
                    ErrorTransact( E, ref errObj );
                }
                finally
                {
                    // Closed with the manager key to match the GetSysData call above.
                    TransactSysData( MangerServiceType, rqSys );
                }
            }

            return result;
        }

        /// <summary>
        ///方法: Load    <br/>
        ///描述: 加载数据
        ///时间: 2012-06-12               <br/>
        ///最后修改时间:2012-06-12               <br/>
        /// </summary>
        /// <returns></returns>
        public ExDataTable Load()
        {
            // Stays null for a missing service, a thrown error, or a null payload.
            ExDataTable dt = null;
            IEmployeeQueryService svc = FindQueryService();
            if ( svc != null )
            {
                IErrorMsg errObj = GetErrorObj( ref m_ErrorObj );
                byte[] rqSys = GetSysData( QueryServiceType );
                
                try
                {
                    byte[] data = null;
                    // The system data block is the only argument.
                    data = svc.Load( ref rqSys );

                    // A null payload skips SetData, so the method returns null without raising an
                    // error.
                    if ( data != null )
                    {
                        dt = ExDataTable.SetData( data );
                    }
                    
                }
                catch (Exception E)
                {
                    ErrorTransact( E, ref errObj );
                }
                finally
                {
                    // Closes the query-side round trip on success and failure alike.
                    TransactSysData( QueryServiceType, rqSys );
                }
            }

            return dt;
        }

        /// <summary>
        ///方法: Select    <br/>
        ///描述: 查询数据
        ///时间: 2012-06-12               <br/>
        ///最后修改时间:2012-06-12               <br/>
        /// </summary>
        /// <param name="AOrganCode"></param>
        /// <returns></returns>
        public ExDataTable Select( string AOrganCode )
        {
            // Null in the same three cases as Load.
            ExDataTable dt = null;
            IEmployeeQueryService svc = FindQueryService();
            if ( svc != null )
            {
                IErrorMsg errObj = GetErrorObj( ref m_ErrorObj );
                byte[] rqSys = GetSysData( QueryServiceType );
                
                try
                {
                    byte[] data = null;
                    // AOrganCode is sent unchanged; no null or empty check is made here.
                    data = svc.Select(AOrganCode,  ref rqSys  );

                    if ( data != null )
                    {
                        // Conversion errors from SetData are caught by the same catch as service
                        // errors.
                        dt = ExDataTable.SetData( data );
                    }
                    
                }
                catch (Exception E)
                {
                    ErrorTransact( E, ref errObj );
                }
                finally
                {
                    // Uses the query key, matching the GetSysData call above.
                    TransactSysData( QueryServiceType, rqSys );
                }
            }

            return dt;
        }
    }
}
