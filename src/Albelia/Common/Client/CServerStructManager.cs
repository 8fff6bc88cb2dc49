/*
 * Manages server structure rows, each linking an area and a server to a part server, and the item
 * objects built on them. New items get both RID and SN from GetNewID and are added at once.
 * GetChildServer looks in the local table first; when nothing matches it asks the relation
 * service, passes the result to FillData and calls itself again so the list is built from the
 * table. FillObject creates one item per RID and, when a server definition query service was set
 * through SetServerService, attaches the matching CServerDefine; that service should therefore be
 * set before loading.
 */
using System;
using System.Data;
using quaveTia.Common;
using quaveTia.Common.Data;

namespace Albelia.Common.Client
{
    /// <summary>
    /// 服务器结构管理对象
    /// </summary>
    public class CServerStructManager : CBaseManagerTemplateEx<CServerStructDefine>
    {
        /// <summary>
        /// 服务器归属关系数据服务
        /// </summary>
        private CServerRelationClientService m_Svc;

        /// <summary>
        /// 服务器定义查询服务
        /// </summary>
        private IQueryServerDefine m_ServerDefineQuerySvc;

        /// <summary>
        /// 是否完成初始化
        /// </summary>
        private Boolean m_IsInit = false;

        /// <summary>
        /// 服务器结构管理对象构造函数
        /// </summary>
        public CServerStructManager() : base() { }

        /// <summary>
        /// 服务器结构管理对象构造函数
        /// </summary>
        /// <param name="ASysConfigRole">权限对象抽象</param>
        public CServerStructManager( ISysConfigRole ASysConfigRole )
            : base( TServerStructDefine.TableName, ASysConfigRole )
        {
        }

        /// <summary>
        /// 初始化方法
        /// </summary>
        private void Initialize()
        {
            if ( !this.m_IsInit )
            {
                this.m_IsInit = true;
            }
        }

        /// <summary>
        /// 设置服务器定义查询服务
        /// </summary>
        /// <param name="AServerDefineSvc">服务器定义查询服务</param>
        public void SetServerService( IQueryServerDefine AServerDefineSvc )
        {
            // Stored and handed to each item created afterwards; items created earlier keep the
            // service that was set when they were made.
            this.m_ServerDefineQuerySvc = AServerDefineSvc;
        }

        /// <summary>
        /// 查找对象
        /// </summary>
        /// <returns>数据实例抽象对象</returns>
        private CServerRelationClientService FindSvc()
        {
            if ( this.m_Svc == null )
            {
                // Created once with the manager's role and reused afterwards.
                this.m_Svc = new CServerRelationClientService( this.m_SysConfigRole );
            }
            return this.m_Svc;
        }

        /// <summary>
        /// 创建表结构
        /// </summary>
        protected override void CreateSchema()
        {
            this.m_DataTable.Clear();
            this.m_DataTable.Columns.Clear();
            this.m_DataTable.TableName = TServerStructDefine.TableName;
            this.m_DataTable.Columns.Add( TServerStructDefine.RID, typeof( Int64 ) );
            this.m_DataTable.Columns.Add( TServerStructDefine.SN, typeof( Int64 ) );
            this.m_DataTable.Columns.Add( TServerStructDefine.AreaID, typeof( Int32 ) );
            this.m_DataTable.Columns.Add( TServerStructDefine.ServeID, typeof( Int32 ) );
            // PartServer is a string column, unlike the Int32 AreaID and ServeID.
            this.m_DataTable.Columns.Add( TServerStructDefine.PartServer, typeof( String ) );
            // RID is the only key column, so each structure row needs a distinct RID.
            this.SetPrimaryKey( this.m_DataTable, new String[] { TServerStructDefine.RID } );
        }

        /// <summary>
        /// 创建数据实例
        /// </summary>
        protected override CServerStructDefine CreateCtrlItem()
        {
            Initialize();
            // Each item receives the current query service and a reference to this manager.
            CServerStructDefine result = new CServerStructDefine( this.m_SysConfigRole, this.m_ServerDefineQuerySvc, this );
            NewItem( result );
            // 得到唯一ID
            result.RID = GetNewID( TServerStructDefine.RID );
            // Unlike the relation manager, SN here also comes from GetNewID rather than GetSn.
            result.SN = GetNewID( TServerStructDefine.SN );
            this.AddItem( result );
            return result;
        }

        /// <summary>
        /// 根据业务对象生成数据实例
        /// </summary>
        public CServerStructDefine Create()
        {
            return CreateCtrlItem();
        }

        /// <summary>
        /// 执行事后更新ID子程序
        /// </summary>
        protected override void UpdateID( CServerStructDefine AObject, DataRow ARow )
        {
            // After a save the new RID is read from the row's m_NewRID column, then AcceptChanges
            // is called on the object.
            AObject.RID = ExConvert.ToInt64( ARow[ "m_NewRID" ] );
            this.AcceptChanges( AObject );
        }

        public void GetChildServer( Int32 AreaID, Int32 AServerID, ref CServerStructList AList )
        {
            Initialize();
            // A null list is replaced by a new one, which is why AList is passed by ref; an
            // existing list is emptied first.
            if ( AList == null )
            {
                AList = new CServerStructList();
            }
            else
            {
                AList.Clear();
            }
            // Example: AreaID 2 and AServerID 5 give "(<AreaID column> = 2) and <ServeID column> =
            // 5".
            String filter = String.Format( "({0} = {1}) and {2} = {3}", TServerStructDefine.AreaID, AreaID, TServerStructDefine.ServeID, AServerID );
            DataRow[] daRows = this.m_DataTable.Select( filter, "", DataViewRowState.CurrentRows );
            // The remote service is asked only when the local table has no current row matching
            // both values.
            if ( daRows.Length == 0 )
            {
                CServerRelationClientService daSvc = FindSvc();
                if ( daSvc != null )
                {
                    ExDataTable daResult = this.m_Svc.QueryByMainServer( AreaID, AServerID );
                    // A null or empty result ends the call with AList left empty.
                    if ( daResult != null && daResult.Rows.Count > 0 )
                    {
                        if ( daResult != null && daResult.Rows.Count > 0 )
                        {
                            FillData( daResult, AList );
                            // The recursive call relies on the rows loaded by FillData matching
                            // the same filter, so it takes the local branch and refills AList from
                            // the table.
                            GetChildServer( AreaID, AServerID, ref AList );
                            return;
                        }
                    }
                }
            }
            else
            {
                CServerStructDefine daObj = null;
                foreach ( DataRow item in daRows )
                {
                    // Local rows are mapped back to their item objects through GetObject.
                    daObj = GetObject( item );
                    AList.Add( daObj );
                }
            }
        }

        /// <summary>
        /// 行数据填充数据实例
        /// </summary>
        protected override CServerStructDefine FillObject( DataRow ARow )
        {
            // Returns the item already held for the row's RID when there is one, so loading the
            // same row twice gives one item.
            CServerStructDefine result = null;
            Int64 rid = ExConvert.ToInt64( ARow[ TServerStructDefine.RID ] );
            result = Find( rid );
            if ( result == null )
            {
                result = new CServerStructDefine( this.m_SysConfigRole, this.m_ServerDefineQuerySvc, this );
                NewItem( result );
                result.RowToObject( ARow );
                this.AddItem( result );
                if ( this.m_ServerDefineQuerySvc != null )
                {
                    // The definition is looked up by the item's ChildServerID, and only for newly
                    // created items.
                    CServerDefine sDefine = this.m_ServerDefineQuerySvc.QueryServerDefine( result.ChildServerID );
                    result.SetServerDefine( sDefine );
                }
                // AcceptChanges is called after both RowToObject and SetServerDefine, so it covers
                // the values each of them set.
                AcceptChanges( result );
            }
            return result;
        }
    }
}
