/*
 * Wraps the department manager and query services so client code gets plain bool, byte-array or
 * table results. Each public method first gets its service lazily through GetServiceObject and
 * keeps it. It then takes an error object and a system data block keyed by that service's type,
 * and calls the service inside try. An exception goes to ErrorTransact and is not rethrown. A
 * finally block passes the system data to TransactSysData for the same type, so each GetSysData is
 * paired with a TransactSysData. BatchSave, Add, Remove and Save use the manager service; Load and
 * Select use the query service.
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
    ///类名: 部门管理客户端类   <br/>
    ///描述: 保存部门管理服务端返回值<br/>
    ///创建时间: 2012-06-12<br/>
    /// </summary>
    public class CDepartmentCS: CBaseClientManager
    {
        /// <summary>
        /// Cached manager proxy. It stays null until the first write call, and it is looked up
        /// again on each call for as long as the lookup returns null.
        /// </summary>
        private IDepartmentManagerService m_ManagerSvc;
        /// <summary>
        /// Cached query proxy, filled on first use by FindQueryService and used by Load and Select.
        /// </summary>
        private IDepartmentQueryService m_QuerySvc;

        /// <summary>
        /// 获取管理服务类型
        /// </summary>
        private Type MangerServiceType
        {
            get
            {
                // This type is the single key passed to GetServiceObject, GetSysData and
                // TransactSysData, so every write call uses the same key for both the lookup and
                // the system data round trip.
                return typeof(IDepartmentManagerService);
            }
        }
        /// <summary>
        /// 获取查询服务类型
        /// </summary>
        private Type QueryServiceType
        {
            get
            {
                // Key for the query side; Load and Select pass it both when fetching and when
                // closing the system data.
                return typeof(IDepartmentQueryService);
            }
        }
        
        /// <summary>
        /// Only the configuration object is supplied; the second base argument is null.
        /// </summary>
        public CDepartmentCS( ISysConfigRole ASysConfigRole )
            : base( ASysConfigRole, null )
        {
        }
        
        
        /// <summary>
        /// The first non-null service object is kept for the life of this instance. The cast runs
        /// outside any try, so an object of another type throws InvalidCastException straight to
        /// the caller. A null result is returned as null and makes the public method skip the call.
        /// </summary>
        private IDepartmentManagerService FindManagerService()
        {
            if ( m_ManagerSvc == null )
            {
                m_ManagerSvc = (IDepartmentManagerService)GetServiceObject( MangerServiceType );
            }

            return m_ManagerSvc;
        }
        /// <summary>
        /// Same lazy pattern as FindManagerService, but caching the query service in m_QuerySvc.
        /// </summary>
        private IDepartmentQueryService FindQueryService()
        {
            if ( m_QuerySvc == null )
            {
                m_QuerySvc = (IDepartmentQueryService)GetServiceObject( QueryServiceType );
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
            // Stays false when no service is found or the call throws, so false alone does not
            // tell the caller which of these happened.
            bool result = false;

            IDepartmentManagerService svc = FindManagerService();
            if ( svc != null )
            {
                // Fetched before the try so the catch block has an error object to hand over.
                IErrorMsg errObj = GetErrorObj( ref m_ErrorObj );
                // System data for this one call. It is passed by ref, so if the service assigns a
                // new array, that new array is what reaches TransactSysData.
                byte[] rqSys = GetSysData( MangerServiceType );
                
                try
                {
                    // AData is passed by ref, so the service can replace the array and the
                    // caller's variable then points to the replacement.
                    result = svc.BatchSave( ref AData,  ref rqSys  );
                    
                }
                catch (Exception E)
                {
                    // The exception stops here and is not rethrown; the method then returns false.
                    ErrorTransact( E, ref errObj );
                }
                finally
                {
                    // Runs after success and after failure alike, so every call that found a
                    // service closes its system data round trip.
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

            IDepartmentManagerService svc = FindManagerService();
            if ( svc != null )
            {
                IErrorMsg errObj = GetErrorObj( ref m_ErrorObj );
                byte[] rqSys = GetSysData( MangerServiceType );
                
                try
                {
                    // Same flow as BatchSave. Because AData is passed by ref, any array the
                    // service assigns back is visible to the caller after Add returns.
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

            IDepartmentManagerService svc = FindManagerService();
            if ( svc != null )
            {
                IErrorMsg errObj = GetErrorObj( ref m_ErrorObj );
                byte[] rqSys = GetSysData( MangerServiceType );
                
                try
                {
                    // AData is passed by value here, so only the bool result and the system data
                    // come back from the service.
                    result = svc.Remove(AData,  ref rqSys  );
                    
                }
                catch (Exception E)
                {
                    ErrorTransact( E, ref errObj );
                }
                finally
                {
                    // Closed with the manager type, the same key used when the block was fetched
                    // above.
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

            IDepartmentManagerService svc = FindManagerService();
            if ( svc != null )
            {
                IErrorMsg errObj = GetErrorObj( ref m_ErrorObj );
                byte[] rqSys = GetSysData( MangerServiceType );
                
                try
                {
                    // Save passes AData by value like Remove, unlike the by-ref BatchSave and Add.
                    result = svc.Save(AData,  ref rqSys  );
                    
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
        ///方法: Load    <br/>
        ///描述: 加载数据
        ///时间: 2012-06-12               <br/>
        ///最后修改时间:2012-06-12               <br/>
        /// </summary>
        /// <returns></returns>
        public byte[] Load()
        {
            // Null when no query service is found or the call throws; otherwise it is the
            // service's byte array, returned without conversion.
            byte[] result = null;

            IDepartmentQueryService svc = FindQueryService();
            if ( svc != null )
            {
                IErrorMsg errObj = GetErrorObj( ref m_ErrorObj );
                byte[] rqSys = GetSysData( QueryServiceType );
                
                try
                {
                    // The system data block is the only argument sent.
                    result = svc.Load( ref rqSys );
                    
                }
                catch (Exception E)
                {
                    ErrorTransact( E, ref errObj );
                }
                finally
                {
                    TransactSysData( QueryServiceType, rqSys );
                }
            }

            return result;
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
            // Null unless the query service returns and SetData completes.
            ExDataTable dt = null;
            IDepartmentQueryService svc = FindQueryService();
            if ( svc != null )
            {
                IErrorMsg errObj = GetErrorObj( ref m_ErrorObj );
                byte[] rqSys = GetSysData( QueryServiceType );
                
                try
                {
                    byte[] data = null;
                    // AOrganCode is passed to the service as given; nothing here checks it for
                    // null or empty.
                    data = svc.Select(AOrganCode,  ref rqSys  );

                    // The returned bytes are turned into a table here. An exception from this
                    // conversion lands in the same catch as a service failure, and dt then stays
                    // null.
                    dt = ExDataTable.SetData( data );
                    
                }
                catch (Exception E)
                {
                    ErrorTransact( E, ref errObj );
                }
                finally
                {
                    // Closes the round trip with the query type, matching the key used at
                    // GetSysData above.
                    TransactSysData( QueryServiceType, rqSys );
                }
            }

            return dt;
        }
    }
}
