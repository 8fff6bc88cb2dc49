/*
 * Wraps the organisation manager and query services so client code gets bool results or a table.
 * Each method lazily gets and keeps its service, takes an error object and a system data block
 * keyed by the service type, and calls the service in try. Exceptions go to ErrorTransact and are
 * not rethrown. A finally block returns the system data through TransactSysData for the same type.
 * Unlike the department, employee and post wrappers, this class offers Load but no Select.
 */
using System;
using System.Windows.Forms;

using quaveTia.Client.Common;
using quaveTia.Common;
using quaveTia.Common.Data;
using quaveTia.Common.Interfaces;

namespace TalbeRex
{
    /// <summary>
    ///类名: 组织机构管理客户端类   <br/>
    ///描述: 保存组织机构管理服务端返回值<br/>
    ///创建时间: 2012-06-12<br/>
    /// </summary>
    public class COrganManagerCS: CBaseClientManager
    {
        /// <summary>
        /// Manager proxy, fetched on first write call and looked up again while the lookup keeps
        /// returning null.
        /// </summary>
        private IOrganManagerService m_ManagerSvc;
        /// <summary>
        /// Query proxy, filled on the first Load.
        /// </summary>
        private IOrganQueryService m_QuerySvc;

        /// <summary>
        /// 获取管理服务类型
        /// </summary>
        private Type MangerServiceType
        {
            get
            {
                // Shared key for lookup and for the write calls' system data round trip.
                return typeof(IOrganManagerService);
            }
        }
        /// <summary>
        /// 获取查询服务类型
        /// </summary>
        private Type QueryServiceType
        {
            get
            {
                // Key for Load's lookup and system data.
                return typeof(IOrganQueryService);
            }
        }

        /// <summary>
        ///构造函数    
        ///时间: 2012-06-12               <br/>
        ///参数：ASysConfigRole  系统配置对象
        /// </summary>
        public COrganManagerCS( ISysConfigRole ASysConfigRole )
            : base( ASysConfigRole, null )
        {
        }
        
        
        /// <summary>
        /// Keeps the first non-null service. The cast is outside any try, so a wrong object type
        /// throws to the caller, while null is passed back as null.
        /// </summary>
        private IOrganManagerService FindManagerService()
        {
            if ( m_ManagerSvc == null )
            {
                m_ManagerSvc = (IOrganManagerService)GetServiceObject( MangerServiceType );
            }

            return m_ManagerSvc;
        }
        /// <summary>
        /// Same pattern for the query service.
        /// </summary>
        private IOrganQueryService FindQueryService()
        {
            if ( m_QuerySvc == null )
            {
                m_QuerySvc = (IOrganQueryService)GetServiceObject( QueryServiceType );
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
            // False unless the service is found and its call returns true without throwing.
            bool result = false;

            IOrganManagerService svc = FindManagerService();
            if ( svc != null )
            {
                // Fetched before the try so the catch can pass it on.
                IErrorMsg errObj = GetErrorObj( ref m_ErrorObj );
                // By-ref system data; whatever array the service leaves in it goes to
                // TransactSysData.
                byte[] rqSys = GetSysData( MangerServiceType );
                
                try
                {
                    // AData by ref, so the caller sees any array the service assigns.
                    result = svc.BatchSave( ref AData,  ref rqSys  );
                    
                }
                catch (Exception E)
                {
                    // Not rethrown, so the caller gets false.
                    ErrorTransact( E, ref errObj );
                }
                finally
                {
                    // Runs on both paths once a service was found.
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

            IOrganManagerService svc = FindManagerService();
            if ( svc != null )
            {
                IErrorMsg errObj = GetErrorObj( ref m_ErrorObj );
                byte[] rqSys = GetSysData( MangerServiceType );
                
                try
                {
                    // Same by-ref handling of AData as BatchSave.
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

            IOrganManagerService svc = FindManagerService();
            if ( svc != null )
            {
                IErrorMsg errObj = GetErrorObj( ref m_ErrorObj );
                byte[] rqSys = GetSysData( MangerServiceType );
                
                try
                {
                    // By-value AData; only the bool and system data come back.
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

            IOrganManagerService svc = FindManagerService();
            if ( svc != null )
            {
                IErrorMsg errObj = GetErrorObj( ref m_ErrorObj );
                byte[] rqSys = GetSysData( MangerServiceType );
                
                try
                {
                    // By-value AData like Remove.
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
        public ExDataTable Load()
        {
            // Null for a missing service, a thrown error or a null payload.
            ExDataTable dt = null;
            IOrganQueryService svc = FindQueryService();
            if ( svc != null )
            {
                IErrorMsg errObj = GetErrorObj( ref m_ErrorObj );
                byte[] rqSys = GetSysData( QueryServiceType );
                
                try
                {
                    byte[] data = null;
                    data = svc.Load( ref rqSys );

                    // A null payload leaves dt null without calling SetData.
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
                    // Closes the query round trip on success or failure.
                    TransactSysData( QueryServiceType, rqSys );
                }
            }

            return dt;
        }
    }
}
