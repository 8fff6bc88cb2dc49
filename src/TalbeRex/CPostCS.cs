/*
 * Wraps the post-definition manager and query services so client code gets bool results, raw bytes
 * or a table. Each method lazily gets and keeps its service. It takes an error object and a system
 * data block keyed by the service type, and calls the service in try. Exceptions go to
 * ErrorTransact without being rethrown. The finally block hands the system data to TransactSysData
 * under the same type. Load returns the service's bytes unconverted, while Select converts them to
 * a table when they are not null.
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
    ///类名: 职务管理客户端类   <br/>
    ///描述: 保存职务管理服务端返回值<br/>
    ///创建时间: 2012-06-12<br/>
    /// </summary>
    public class CPostCS: CBaseClientManager
    {
        /// <summary>
        /// Manager proxy, cached after the first non-null lookup.
        /// </summary>
        private IPostDefineManagerService m_ManagerSvc;
        /// <summary>
        /// Query proxy used by Load and Select.
        /// </summary>
        private IPostDefineQueryService m_QuerySvc;

        /// <summary>
        /// 获取管理服务类型
        /// </summary>
        private Type MangerServiceType
        {
            get
            {
                // One key for lookup, GetSysData and TransactSysData on all write calls.
                return typeof(IPostDefineManagerService);
            }
        }
        /// <summary>
        /// 获取查询服务类型
        /// </summary>
        private Type QueryServiceType
        {
            get
            {
                // Query-side key shared by Load and Select.
                return typeof(IPostDefineQueryService);
            }
        }
        
        /// <summary>
        /// Only the configuration object reaches the base; its second argument is null.
        /// </summary>
        public CPostCS( ISysConfigRole ASysConfigRole )
            : base( ASysConfigRole, null )
        {
        }
        
        
        /// <summary>
        /// Keeps the first non-null service. The cast runs outside any try, so an object of the
        /// wrong type throws to the caller, while null flows back and makes the public methods skip
        /// the call.
        /// </summary>
        private IPostDefineManagerService FindManagerService()
        {
            if ( m_ManagerSvc == null )
            {
                m_ManagerSvc = (IPostDefineManagerService)GetServiceObject( MangerServiceType );
            }

            return m_ManagerSvc;
        }
        /// <summary>
        /// Same lazy pattern for the query service.
        /// </summary>
        private IPostDefineQueryService FindQueryService()
        {
            if ( m_QuerySvc == null )
            {
                m_QuerySvc = (IPostDefineQueryService)GetServiceObject( QueryServiceType );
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
            // Stays false on a missing service or a thrown error; the caller cannot tell the two
            // apart from the result.
            bool result = false;

            IPostDefineManagerService svc = FindManagerService();
            if ( svc != null )
            {
                // Taken before the try so the catch has it.
                IErrorMsg errObj = GetErrorObj( ref m_ErrorObj );
                // Passed by ref; a replacement array from the service is what TransactSysData
                // gets.
                byte[] rqSys = GetSysData( MangerServiceType );
                
                try
                {
                    // By-ref AData lets the service hand a new array back to the caller.
                    result = svc.BatchSave( ref AData,  ref rqSys  );
                    
                }
                catch (Exception E)
                {
                    // Handled here and not rethrown, so the method returns false.
                    ErrorTransact( E, ref errObj );
                }
                finally
                {
                    // Runs after success or failure once a service was found.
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

            IPostDefineManagerService svc = FindManagerService();
            if ( svc != null )
            {
                IErrorMsg errObj = GetErrorObj( ref m_ErrorObj );
                byte[] rqSys = GetSysData( MangerServiceType );
                
                try
                {
                    // AData by ref, as in BatchSave.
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

            IPostDefineManagerService svc = FindManagerService();
            if ( svc != null )
            {
                IErrorMsg errObj = GetErrorObj( ref m_ErrorObj );
                byte[] rqSys = GetSysData( MangerServiceType );
                
                try
                {
                    // By-value AData; the caller's array reference cannot be replaced.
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

            IPostDefineManagerService svc = FindManagerService();
            if ( svc != null )
            {
                IErrorMsg errObj = GetErrorObj( ref m_ErrorObj );
                byte[] rqSys = GetSysData( MangerServiceType );
                
                try
                {
                    // Also by value, unlike BatchSave and Add.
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
            // Null on a missing service or a thrown error; otherwise the service's bytes,
            // unconverted.
            byte[] result = null;

            IPostDefineQueryService svc = FindQueryService();
            if ( svc != null )
            {
                IErrorMsg errObj = GetErrorObj( ref m_ErrorObj );
                byte[] rqSys = GetSysData( QueryServiceType );
                
                try
                {
                    // Only the system data is sent.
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
            // Null for a missing service, a thrown error or a null payload.
            ExDataTable dt = null;
            IPostDefineQueryService svc = FindQueryService();
            if ( svc != null )
            {
                IErrorMsg errObj = GetErrorObj( ref m_ErrorObj );
                byte[] rqSys = GetSysData( QueryServiceType );
                
                try
                {
                    byte[] data = null;
                    // AOrganCode goes to the service unchanged, with no null check here.
                    data = svc.Select(AOrganCode,  ref rqSys  );

                    // A null payload skips SetData and leaves dt null.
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
                    // Closes the query round trip with the same key used to open it.
                    TransactSysData( QueryServiceType, rqSys );
                }
            }

            return dt;
        }
    }
}
