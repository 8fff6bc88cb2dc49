/*
 * Client-side gateway to the part-document services. Each call takes a system-data blob from
 * GetSysData for the matching service type, passes it by reference to the remote call and hands it
 * back through TransactSysData in a finally block, so that happens even when the call throws.
 * Exceptions go to ErrorTransact, and the method then returns false, null or an empty string. The
 * operation and query services are looked up in the constructor, while the comprehensive-query,
 * order-query and remote services come lazily from CBizClientServiceFactory. ColligateQuery also
 * reconciles the order status of returned documents with the order service and writes differences
 * back.
 */
using System;
using System.Data ;
using System.Text ;
using System.Collections.Generic ;
using quaveTia.Common ;
using quaveTia.Common.Data ;
using quaveTia.Client.Common ;
using Albelia.Common ;
using Albelia.BizPlatform.Client ;
using Albelia.BizPlatform.Common ;
using Albelia.BizPlatform.Common.Interfaces ;

namespace Albelia.BizPlatform.Client.Services
{
	/// <summary>
	/// 询价单据的客户端服务类。
	/// </summary>
	[System.Runtime.InteropServices.ClassInterface( System.Runtime.InteropServices.ClassInterfaceType.None )]
	public class CPartDocService : CBaseClientManager
	{
        #region 字段  :  m_PartDocServ, m_PartDocQueryServ, m_ColligateQueryService
        /// <summary>
        /// Set in the constructor; Add, SaveDocToken, Remove and Save read this field directly and
        /// return false when it is null, while SetPartDocStatus goes through FindPartDocService,
        /// which asks the factory again.
        /// </summary>
        private IPartDocService m_PartDocServ = null ;
        private IRemotePartDocService m_RemotePartDocSvc = null ;
        /// <summary>
        /// Set in the constructor; Load and the two Query methods return null without calling
        /// anything when it is null.
        /// </summary>
        private IPartDocQueryService m_PartDocQueryServ = null ;
        /// <summary>
        /// Filled on first use by FindColligateQueryService and kept for later calls.
        /// </summary>
        private IColligateQueryService m_ColligateQueryService = null ;
        /// <summary>
        /// Filled on first use by FindOrderColligateQueryService; ColligateQuery needs it to
        /// implement IOrderBillColligateQueryService.
        /// </summary>
        private IColligateQueryService m_OrderColligateQueryService = null ;
        #endregion

        #region 访问器  :  QueryObjectType    [ System.Type ]
        /// <summary>
        /// 获取当前对象的查询服务的类型。
        /// </summary>
        private System.Type QueryObjectType
        { get { return typeof( IPartDocQueryService ) ; } }
        #endregion

        #region 访问器  :  ManagerObjectType    [ System.Type ]
        /// <summary>
        /// 获取当前对象的操作服务的类型。
        /// </summary>
        private System.Type ManagerObjectType
        { get { return typeof( IPartDocService ) ; } }
        #endregion

        #region 访问器  :  RemoteDocDobjectType    [ System.Type ]
        /// <summary>
        /// 获取当前对象的远程操作服务的类型。
        /// </summary>
        private System.Type RemoteDocDobjectType
        { get { return typeof( IRemotePartDocService ) ; } }
        #endregion

        /// <summary>
        /// Private, so callers must use the constructor that supplies the configuration role and
        /// data access.
        /// </summary>
        private CPartDocService(){}
        
		public CPartDocService( ISysConfigRole ASysConfigRole , IDataAccess ADataSvc ):
            base( ASysConfigRole , ADataSvc )
		{
            m_PartDocServ = (IPartDocService) GetServiceObject( typeof( IPartDocService ) ) ;
            m_PartDocQueryServ = (IPartDocQueryService) GetServiceObject( typeof( IPartDocQueryService ) ) ;
		}

        /// <summary>
        /// Caches the first non-null service; until one is returned, every call asks the factory
        /// again.
        /// </summary>
        private IRemotePartDocService FindRemoteDocSvc()
        {
            if( m_RemotePartDocSvc == null )
            {
                CBizClientServiceFactory sf = CBizClientServiceFactory.GetServiceFactory( m_SysConfigRole ) ;
                m_RemotePartDocSvc = sf.FindRemoteDocSvc();
            }

            return m_RemotePartDocSvc ;
        }

        /// <summary>
        /// Same caching as the remote lookup; a null factory leaves the result null, and the method
        /// returns whatever is cached.
        /// </summary>
        private IPartDocService FindPartDocService()
        {
            if (m_PartDocServ == null )
            {
                CBizClientServiceFactory sf = CBizClientServiceFactory.GetServiceFactory ( m_SysConfigRole ) ;
                if (sf != null )
                    m_PartDocServ = sf.FindPartDocService();
            }

            return m_PartDocServ;
        }

        private IPartDocQueryService FindPartDocQueryService()
        {
            if (m_PartDocQueryServ == null )
            {
                CBizClientServiceFactory sf = CBizClientServiceFactory.GetServiceFactory ( m_SysConfigRole ) ;

                if (sf != null )
                    m_PartDocQueryServ = sf.FindPartDocQueryService();				
            }

            return m_PartDocQueryServ;
        }

        private IColligateQueryService FindColligateQueryService()
        {
            if( m_ColligateQueryService == null )
            {
                CBizClientServiceFactory sf = CBizClientServiceFactory.GetServiceFactory( m_SysConfigRole ) ;
                if( sf != null )
                    m_ColligateQueryService = sf.FindDesignBillColligateQueryService() ;
            }
            
            return m_ColligateQueryService;
        }

        private IColligateQueryService FindOrderColligateQueryService()
        {
            if( m_OrderColligateQueryService == null )
            {
                CBizClientServiceFactory sf = CBizClientServiceFactory.GetServiceFactory( m_SysConfigRole ) ;
                if( sf != null )
                    m_OrderColligateQueryService = sf.FindOrderBillColligateQueryService() ;
            }
            return m_OrderColligateQueryService ;
        }

        #region 方法  :  操作类

        /// <summary>
        /// Vdata and AErrorObj are passed by reference, so the service may replace the packed
        /// document data and ErrorTransact may fill the caller's error object.
        /// </summary>
        public System.Boolean Add( ref byte[] Vdata , ref IErrorMsg AErrorObj )
        {
            System.Boolean flag = false ;
            if( m_PartDocServ != null )
            {
                // The blob is taken per call for the operation service type and returned in
                // finally, after the service may have changed it through ref.
                byte[] pOptSysData = GetSysData( ManagerObjectType ) ;
                try
                {
                    flag = m_PartDocServ.Add( ref Vdata , ref pOptSysData );
                }
                catch( System.Exception ex)
                {
                    ErrorTransact( ex , ref AErrorObj );
                }
                finally{ TransactSysData( ManagerObjectType , pOptSysData ) ; }
            }
            return flag ;
        }

        /// <summary>
        /// Unlike Add, Remove and Save, this takes no error object from the caller.
        /// </summary>
        public System.Boolean SaveDocToken( string ADocID , string ADocToken )
        {
            System.Boolean flag = false ;
            if( m_PartDocServ != null )
            {
                // Errors go to this instance's own error object from GetErrorObj, so the caller
                // only sees the false result.
                IErrorMsg erorObj = GetErrorObj( ref m_ErrorObj ) ;
                byte[] pOptSysData = GetSysData( ManagerObjectType ) ;
                try
                {
                    flag = m_PartDocServ.SaveDocToken( ADocID , ADocToken , ref pOptSysData );
                }
                catch ( System.Exception ex )
                {
                    ErrorTransact( ex , ref erorObj );
                }
                finally{ TransactSysData( ManagerObjectType , pOptSysData ) ; }
            }
            return flag ;
        }

        public System.Boolean Remove( string APartDocID , ref IErrorMsg AErrorObj )
        {
            System.Boolean flag = false ;
            if( m_PartDocServ != null )
            {
                byte[] pOptSysData = GetSysData( ManagerObjectType ) ;
                try
                {
                    flag = m_PartDocServ.Remove( APartDocID, ref pOptSysData );
                }
                catch ( System.Exception ex)
                {
                    ErrorTransact( ex , ref AErrorObj );
                }
                finally{ TransactSysData( ManagerObjectType , pOptSysData ) ; }
            }
            return flag ;
        }

        public System.Boolean Save( byte[] AVdata , ref IErrorMsg AErrorObj )
        {
            System.Boolean flag = false ;

            if( m_PartDocServ != null )
            {
                byte[] pOptSysData = GetSysData( ManagerObjectType ) ;
                try
                {
                    flag = m_PartDocServ.Save( AVdata , ref pOptSysData );
                }
                catch ( System.Exception ex )
                {
                    ErrorTransact( ex , ref AErrorObj );
                }
                finally{ TransactSysData( ManagerObjectType , pOptSysData ) ; }
            }

            return flag ;
        }
        #endregion

        /// <summary>
        /// 加载询价单对象的数据信息，查询结果以字节数组返回，参数AErrorObj为查询过程中产生的错误返回对象。
        /// </summary>
        public byte[] Load( ref IErrorMsg AErrorObj )
        {
            // Returns null when the query service is missing or the call throws; the two cases
            // differ only in what reaches AErrorObj.
            byte[] vData = null ;
            if( m_PartDocQueryServ != null )
            { 
                byte[] pOptSysData = GetSysData( QueryObjectType ) ;
                try
                {
                    vData = m_PartDocQueryServ.Load( ref pOptSysData );
                }
                catch ( System.Exception ex )
                {
                    ErrorTransact( ex , ref AErrorObj );
                }
                finally{ TransactSysData( QueryObjectType , pOptSysData ) ; }
            }

            return vData ;
        }

        /// <summary>
        /// 根据查询参数综合查询询价单对象，查询结果以 ExDataTable 返回。
        /// </summary>
      public quaveTia.Common.Data.ExDataTable ColligateQuery( IDataParameterList AParams )
      {
          ExDataTable partDocTable = null ;
          // Looked up lazily; without it the method returns null and the caller's parameters are
          // not touched.
          IColligateQueryService queryServ = FindColligateQueryService() ;
          if( queryServ != null )
          {
              IErrorMsg errObj = GetErrorObj( ref m_ErrorObj ) ;
              byte[] pOptSysData = GetSysData( QueryObjectType ) ;
              
              try
              {
                  IUserInfo user = FindLocalUserInfo() ;
                  // For enterprise users an organ_code string parameter holding the user's organ
                  // code is appended to the caller's own AParams list, so reusing the same list
                  // adds it again.
                  if( user != null && user.LocalUserKind == ELocalUserKind.ELUK_ENTERPRISE )
                  {
                      IExDataParameter para = new CExDataParameter() ;
                      para.DbTypeName = typeof( string ).Name ;
                      para.ParameterName = "organ_code" ;
                      para.Value = user.OrganCode ;
                      AParams.Add( para ) ;
                  }
                  byte[] pkdata = AParams.GetDataPacker() ;
                  byte[] vData = queryServ.Query( pkdata , ref pOptSysData ) ;
                  // partDocTable is set before the status refresh, so a failure in the later steps
                  // is reported through ErrorTransact but the queried table is still returned.
                  partDocTable = ExDataTable.SetData( vData ) ;
                  if( partDocTable != null && partDocTable.Rows.Count > 0 )
                  {
                      if( user != null )
                      {
                          // Selects rows whose m_order_status equals the integer value of
                          // EPDOS_ORDER_READ; only these are checked against the order service.
                          string expression = string.Format( "{0} = {1}" , "m_order_status" , (int)EPartDocOrderStatus.EPDOS_ORDER_READ ) ;
                          DataRow[] drs = partDocTable.Select( expression ) ;
                          if( drs.Length > 0 )
                          {
                              // The request table pairs the user's organ code with each selected
                              // document's ID, stored in the column named by
                              // TOrderFieldDefine.DesignBillID.
                              ExDataTable statusTable = new ExDataTable() ;
                              statusTable.Columns.Add( "m_organ_code" , typeof( string ) ) ;
                              statusTable.Columns.Add( TOrderFieldDefine.DesignBillID ,typeof( string ) ) ;
                              foreach( DataRow dr in drs )
                              {
                                  DataRow newDR = statusTable.NewRow() ;
                                  newDR[ "m_organ_code" ] = user.OrganCode ;
                                  newDR[ TOrderFieldDefine.DesignBillID ] = dr[ PartDocumentFieldDefine.DocumentID ] ;
                                  statusTable.Rows.Add( newDR ) ;
                              }
                              statusTable.AcceptChanges() ;
                              // The variable is reused for the order service; the cast throws
                              // InvalidCastException if it does not implement
                              // IOrderBillColligateQueryService, and a null service fails on the
                              // call, both ending in the catch below.
                              queryServ = FindOrderColligateQueryService() ;
                              vData = ( (IOrderBillColligateQueryService)queryServ ).QueryOrderStatusByAnge( user.OrganCode , statusTable.Vdata , null , ref pOptSysData ) ;
                              if( vData != null )
                              {
                                  statusTable = ExDataTable.SetData( vData ) ;
                                  // The returned statuses replace those in partDocTable; a null
                                  // reply leaves the table as queried.
                                  ResetOrderStatus( partDocTable , statusTable ) ;
                              }
                          }
                      }
                  }
              }
              catch( System.Exception ex )
              {
                  ErrorTransact( ex , ref errObj ) ;
              }
              finally
              {
                  TransactSysData( QueryObjectType , pOptSysData );
              }
          }
          return partDocTable ;     
      }

      /// <summary>
      /// Runs only when CheckMethodParameters accepts both tables; AOrderTable must have
      /// m_organ_code, the document ID column and m_order_status, or Select throws.
      /// </summary>
      private void ResetOrderStatus( DataTable AOrderTable , DataTable AStatusTable )
      {
          if( base.CheckMethodParameters( AOrderTable , AStatusTable ) )
          {
              StringBuilder bind = new StringBuilder() ;
              DataRow[] drStatus ;
              foreach( DataRow drOrder in AStatusTable.Rows )
              {
                  // Clears the reused builder so each status row gets a fresh filter.
                  bind.Remove( 0 , bind.Length ) ;
                  // Single quotes are doubled to escape them inside the DataTable filter literal,
                  // so a code A'1 becomes 'A''1'.
                  bind.Append( string.Format( "({0} = '{1}') and ({2} = '{3}')"
                      , "m_organ_code" , drOrder[ "m_organ_code" ].ToString().Replace( "'" , "''" )
                      , PartDocumentFieldDefine.DocumentID , drOrder[ TOrderFieldDefine.DesignBillID ].ToString().Replace( "'" , "''" ) ) ) ;
                  drStatus = AOrderTable.Select( bind.ToString() ) ;
                  if( drStatus.Length > 0 )
                  {
                      foreach( DataRow dr in drStatus )
                      {
                          string organCode = dr[ "m_organ_code" ].ToString() ;
                          string docID = dr[ PartDocumentFieldDefine.DocumentID ].ToString() ;
                          int orderStatus = ExConvert.ToInt32( drOrder[ "m_order_status" ] ) ;
                          // The server is told only about statuses that differ, using the matched
                          // row's own organ code and ID; its result is not checked, and the local
                          // row takes the new status either way.
                          if( orderStatus != ExConvert.ToInt32( dr[ "m_order_status" ] ) )
                          {
                              this.SetPartDocStatus( organCode , docID , orderStatus ) ;
                          }
                          dr[ "m_order_status" ] = drOrder[ "m_order_status" ] ;
                      }
                  }
              }
              // Accepting changes leaves the table with no pending modifications from this status
              // refresh.
              AOrderTable.AcceptChanges() ;
          }
      }

      ///<summary>
      ///设置单据的业务状态。
      ///</summary>
      public System.Boolean SetPartDocStatus( System.String AOrganCode , System.String ADocID , System.Int32 AOrderStatus )
      {
          bool flag = false ;
          // Goes through FindPartDocService, so a service missing at construction is looked up
          // again here; returns false if it is still missing or the call throws.
          IPartDocService docService = FindPartDocService() ;
          if( docService != null )
          {
              IErrorMsg errObj = GetErrorObj( ref m_ErrorObj ) ;
              // The blob is taken and returned under the query-service type even though the call
              // goes to the operation service.
              byte[] pOptSysData = GetSysData( QueryObjectType ) ;
              
              try
              {
                  flag = docService.SetPartDocStatus( AOrganCode , ADocID , AOrderStatus , ref pOptSysData ) ;
              }
              catch( System.Exception ex )
              {
                  ErrorTransact( ex , ref errObj ) ;
              }
              finally
              {
                  TransactSysData( QueryObjectType , pOptSysData );
              }
          }
          return flag ;
      }

      /// <summary>
      /// 根据询价项目编号查询询价单对象，查询结果以字节数组返回，参数AErrorObj为查询过程中产生的错误返回对象。
      /// </summary>
      public byte[] QueryPartDocByProject( System.String AProjectID , ref IErrorMsg AErrorObj )
      {
          byte[] vData = null ;
          // Returns null when the query service is missing or the call throws; errors reach the
          // caller through AErrorObj.
          if( m_PartDocQueryServ != null )
          {
              byte[] pOptSysData = GetSysData( QueryObjectType ) ;
              try
              {
                  vData = m_PartDocQueryServ.QueryPartDocByProject( AProjectID , ref pOptSysData );
              }
              catch ( System.Exception ex )
              {
                  ErrorTransact( ex , ref AErrorObj );
              }
              finally{ TransactSysData( QueryObjectType , pOptSysData ) ; }
          }
          return vData ;
      }

        
      /// <summary>
      /// 按询价单文档编号查询询价单对象，查询结果以字节数组返回，参数AErrorObj为查询过程中产生的错误返回对象。
      /// </summary>
      /// <param name="APartDocumentID">必需， System.String，零件文档编号。</param>
      /// <param name="AErrorObj">必需， IErrorMsg，错误信息返回对象。</param>
      /// <returns>Byte[] 数据类型，从数据库查询得到的指定询价单的信息。</returns>
      public byte[] QuerySpecifityDocument( System.String APartDocumentID , ref IErrorMsg AErrorObj )
      {
          byte[] vData = null ;
          // Same null and error behaviour as QueryPartDocByProject.
          if( m_PartDocQueryServ != null )
          {
              byte[] pOptSysData = GetSysData( QueryObjectType ) ;
              try
              {
                  vData = m_PartDocQueryServ.QuerySpecifityDocument( string.Empty , APartDocumentID , ref pOptSysData );
              }
              catch ( System.Exception ex )
              {
                  ErrorTransact( ex , ref AErrorObj );
              }
              finally{ TransactSysData( QueryObjectType , pOptSysData ) ; }
          }
          return vData ;
      }

        public string GetRemoteDesignBillID( string AOrganCode )
        {
            // Returns an empty string when no remote service is found or the call throws; errors
            // go to the instance's own error object.
            string partiDocID = string.Empty ;
            IRemotePartDocService remoteSvc = FindRemoteDocSvc() ;
            if( remoteSvc != null )
            {
                IErrorMsg errObj = GetErrorObj( ref m_ErrorObj ) ;
                byte[] pOptSysData = GetSysData( RemoteDocDobjectType ) ;
                try
                {
                    partiDocID = remoteSvc.GetDesignBillID( AOrganCode , ref pOptSysData ) ;
                }
                catch ( System.Exception ex )
                {
                    ErrorTransact( ex , ref errObj ) ;
                }
                finally { TransactSysData( RemoteDocDobjectType , pOptSysData ) ; }
            }
            return partiDocID ;
        }
    }
}
