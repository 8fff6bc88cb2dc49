/*
 * Caches the organ table loaded once through the order service, keyed by organ code, and answers
 * lookups from it. A code missing from the cache is fetched on its own from the service and
 * imported, so later lookups for it hit the cache.
 */
using System ;
using System.Data ;
using quaveTia.Common ;
using quaveTia.Common.Data ;
using quaveTia.Client.Common ;
using Albelia.Common ;
using Albelia.BizPlatform.Common ;
using Albelia.BizPlatform.Client ;

namespace Albelia.BizPlatform.Client
{
    /// <summary>
    /// 机构信息的客户端管理类。
    /// </summary>
    public class COrganManager : CBaseClientManager
    {
        /// <summary>
        /// Source of both the full organ load and single-code lookups; when null, the cache stays
        /// empty and every lookup returns null.
        /// </summary>
        private Services.COrderCS m_OrderSvc = null ;
        private ExDataTable m_OrganTable = null ;

        public COrganManager( ISysConfigRole ASysConfigRole , Services.COrderCS AOrderSvc )
            : base( ASysConfigRole , null )
        {
            m_OrderSvc = AOrderSvc ;
        }

        /// <summary>
        /// Runs at most once: m_IsLoaded is set even when the service or its result is null, so a
        /// failed load is not retried.
        /// </summary>
        private void Load()
        {
            if( !m_IsLoaded )
            {
                if( m_OrderSvc != null )
                {
                    m_OrganTable = m_OrderSvc.LoadOrgan() ;
                    // The primary key on OrganCode is what lets Rows.Find and Rows.Contains look
                    // rows up by code further down.
                    if( m_OrganTable != null )
                        base.SetPrimaryKey( m_OrganTable , CBaseOrganDefine.OrganCode ) ;
                }
                m_IsLoaded = true ;
            }
        }

        public IClientDataTable GetOrganTable()
        {
            IClientDataTable table = null ;
            Load() ;
            if( m_OrganTable != null )
            {
                table = new CClientDataTable( m_OrganTable ) ;
            }
            return table ;
        }

        /// <summary>
        /// Queries the service only when a cache table exists and lacks the code; only the first
        /// returned row is imported, then read back through the key.
        /// </summary>
        private DataRow FindOrganByCode( string AOrganCode )
        {
            DataRow dr = null ;
            if( m_OrganTable != null && !m_OrganTable.Rows.Contains( AOrganCode ) )
            {
                if( m_OrderSvc != null )
                {
                    ExDataTable organTable = m_OrderSvc.FindOrganByCode( AOrganCode ) ;
                    if( organTable != null && organTable.Rows.Count > 0 )
                    {
                        DataRow srcDR = organTable.Rows[ 0 ] ;
                        m_OrganTable.CustomImportRow( m_OrganTable.Columns , srcDR ) ;
                        dr = m_OrganTable.Rows.Find( AOrganCode ) ;
                    }
                }
            }
            return dr ;
        }

        public DataRow FindOrganData( string AOrganCode )
        {
            Load() ;
            DataRow dr = null ;
            if( m_OrganTable != null )
            {
                dr = m_OrganTable.Rows.Find( AOrganCode ) ;
                if( dr == null )
                {
                    // A cache miss falls through to the service; if the initial load produced no
                    // table, no remote lookup happens and null is returned.
                    dr = this.FindOrganByCode( AOrganCode ) ;
                }
            }

            return dr ;
        }

    }
}
