/*
 * Wraps the remote area manager and area query services for client code. Each service object is
 * found once through GetServiceObject and then cached; while the lookup yields null it is retried
 * on the next call. Every call follows the same order: get the error object and sys data for the
 * service type, call the service with the sys data by ref, pass any exception to ErrorTransact,
 * and always hand the sys data back through TransactSysData. When a service cannot be found, the
 * message registered by Initialize is shown instead.
 */
using System;
using Albelia.Common.Interfaces;
using quaveTia.Common;
using quaveTia.Common.Data;
using quaveTia.Client.Common;

namespace Albelia.Common.Client
{
    public class CAreaClientService : CBaseClientManager
    {
        /// <summary>
        /// Filled by FindManagerSvc on first successful lookup and reused afterwards.
        /// </summary>
        private IAreaManagerService m_ManagerSvc;
        private IAreaQueryService   m_QuerySvc;

        /// <summary>
        /// Type key used both to resolve the manager service and to get and return its sys data.
        /// </summary>
        private Type ManagerObjType
        {
            get { return typeof( IAreaManagerService ); }
        }

        private Type QueryObjType
        {
            get { return typeof( IAreaQueryService ); }
        }

        private IAreaManagerService ManagerSvc
        {
            get { return m_ManagerSvc; }
        }

        private IAreaQueryService QuerySvc
        {
            get { return m_QuerySvc; }
        }

        /// <summary>
        /// Passes null as the second base argument, then registers the message used when a service
        /// is missing.
        /// </summary>
        public CAreaClientService( ISysConfigRole ASysConfigRole )
            : base( ASysConfigRole, null )
        {
            Initialize();
        }

        private void Initialize()
        {
            // Registered at construction so that each method's else branch can look this text up
            // with GetMessage.
            this.RegisterMessage( CErrorMessageDefineKey.Error_NoSupportService, CErrorMessageDefineValue.Error_NoSupportService );
        }

        private IAreaManagerService FindManagerSvc()
        {
            if ( m_ManagerSvc == null )
            {
                m_ManagerSvc = ( IAreaManagerService ) GetServiceObject( ManagerObjType );
            }
            return m_ManagerSvc;
        }

        private IAreaQueryService FindQuerySvc()
        {
            if ( m_QuerySvc == null )
            {
                m_QuerySvc = ( IAreaQueryService ) GetServiceObject( QueryObjType );
            }
            return m_QuerySvc;
        }

        /// <summary>
        /// AData is passed by ref, so the caller sees whatever the manager service writes back into
        /// it.
        /// </summary>
        public void BatchSave( ref byte[] AData )
        {
            IAreaManagerService daSvc = FindManagerSvc();
            if ( daSvc != null )
            {
                IErrorMsg errorInfo = GetErrorObj( ref m_ErrorObj );
                byte[] sysData = GetSysData( ManagerObjType );
                try
                {
                    // ManagerSvc returns the field FindManagerSvc just filled, so this is the same
                    // non-null object as daSvc.
                    ManagerSvc.BatchSave( ref AData, ref sysData );
                }
                catch ( Exception ex )
                {
                    ErrorTransact( ex, ref errorInfo );
                }
                finally
                {
                    // Runs on success and on failure, so the sys data, which the service may have
                    // changed through ref, is always handed back for the manager type.
                    TransactSysData( ManagerObjType, sysData );
                }
            }
            else
            {
                ShowErrorMessage( GetMessage( CErrorMessageDefineKey.Error_NoSupportService ) );
            }
        }

        /// <summary>
        /// Returns null when no query service is found or when the call or the SetData conversion
        /// throws; otherwise the returned bytes converted to a table.
        /// </summary>
        public ExDataTable Load()
        {
            ExDataTable daTable = null;
            IAreaQueryService daSvc = FindQuerySvc();
            if ( daSvc != null )
            {
                IErrorMsg errorInfo = GetErrorObj( ref m_ErrorObj );
                byte[] sysData = GetSysData( QueryObjType );
                try
                {
                    byte[] daData = QuerySvc.Load( ref sysData );
                    daTable = ExDataTable.SetData( daData );
                }
                catch ( Exception ex )
                {
                    ErrorTransact( ex, ref errorInfo );
                }
                finally
                {
                    TransactSysData( QueryObjType, sysData );
                }
            }
            else
            {
                ShowErrorMessage( GetMessage( CErrorMessageDefineKey.Error_NoSupportService ) );
            }
            return daTable;
        }

        /// <summary>
        /// Same flow as Load, except that the service is asked only for the area with the given
        /// AreaID.
        /// </summary>
        public ExDataTable QueryByID( Int32 AreaID )
        {
            ExDataTable daTable = null;
            IAreaQueryService daSvc = FindQuerySvc();
            if ( daSvc != null )
            {
                IErrorMsg errorInfo = GetErrorObj( ref m_ErrorObj );
                byte[] sysData = GetSysData( QueryObjType );
                try
                {
                    byte[] daData = QuerySvc.QueryByID( AreaID, ref sysData );
                    daTable = ExDataTable.SetData( daData );
                }
                catch ( Exception ex )
                {
                    ErrorTransact( ex, ref errorInfo );
                }
                finally
                {
                    TransactSysData( QueryObjType, sysData );
                }
            }
            else
            {
                ShowErrorMessage( GetMessage( CErrorMessageDefineKey.Error_NoSupportService ) );
            }
            return daTable;
        }
    }
}
