/*
 * Manages server to business type relation rows in a local table and the item objects built on
 * them. New items get an RID from GetNewID and an SN from GetSn before they are added. Both query
 * methods look in the local table first and ask the remote relation service only when no current
 * row matches, passing its result to FillData. Results go into the caller's list, which is created
 * when null and cleared otherwise, so earlier contents never remain. The remote service is created
 * on first need with the manager's role.
 */
using System;
using quaveTia.Common;
using System.Data;
using quaveTia.Common.Data;

namespace Albelia.Common.Client
{
    public class CServerBizTypeRelationManager : CBaseManagerTemplateEx<CServerBiztypeRelationDefine>
    {
        #region Constant Values
        #endregion

        #region ReadOnly Properties
        #endregion ReadOnly Properties

        #region Properties
        #endregion Properties

        #region Events
        #endregion Events

        #region Construction Method

        /// <summary>
        /// Created on first use by FindService and shared by both query methods.
        /// </summary>
        private CServerBizTypeRelationClientService m_Svc;

        /// <summary>
        /// CServerBizTypeRelationManager 的构造方法
        /// </summary>
        public CServerBizTypeRelationManager()
            : base ()
        {
        }

        /// <summary>
        /// CServerBizTypeRelationManager 的构造方法
        /// </summary>
        public CServerBizTypeRelationManager( ISysConfigRole ASysConfigRole )
            : base( TServerAndBizTypeRelationDefine.TableName, ASysConfigRole )
        {
        }

        /// <summary>
        /// Creates the client service once, with the manager's role, and reuses it afterwards.
        /// </summary>
        private CServerBizTypeRelationClientService FindService()
        {
            if ( this.m_Svc == null )
            {
                this.m_Svc = new CServerBizTypeRelationClientService( this.m_SysConfigRole );
            }
            return this.m_Svc;
        }

        #endregion

        #region Public Methods

        #endregion

        #region Protected Methods

        /// <summary>
        /// 创建表结构
        /// </summary>
        protected override void CreateSchema()
        {
            // Rows are cleared before columns so the schema is rebuilt from nothing each time.
            this.m_DataTable.Clear();
            this.m_DataTable.Columns.Clear();
            this.m_DataTable.TableName = TServerAndBizTypeRelationDefine.TableName;
            this.m_DataTable.Columns.Add( TServerAndBizTypeRelationDefine.RID, typeof( Int64 ) );
            this.m_DataTable.Columns.Add( TServerAndBizTypeRelationDefine.SN, typeof( Int64 ) );
            this.m_DataTable.Columns.Add( TServerAndBizTypeRelationDefine.ServeID, typeof( Int32 ) );
            this.m_DataTable.Columns.Add( TServerAndBizTypeRelationDefine.BizTypeID, typeof( Int32 ) );
            // Besides the relation fields, the table also holds the business type's key and name
            // columns.
            this.m_DataTable.Columns.Add( TBizTypeDefine.Key, typeof( String ) );
            this.m_DataTable.Columns.Add( TBizTypeDefine.Name, typeof( String ) );
            // RID is the only key column, so each relation row needs a distinct RID.
            this.SetPrimaryKey( this.m_DataTable, new String[] { TServerAndBizTypeRelationDefine.RID } );
        }

        /// <summary>
        /// 创建数据实例
        /// </summary>
        protected override CServerBiztypeRelationDefine CreateCtrlItem()
        {
            // NewItem runs before the ids are set and AddItem after, so the item is added with RID
            // and SN already filled.
            CServerBiztypeRelationDefine result = new CServerBiztypeRelationDefine( this.m_SysConfigRole );
            NewItem( result );
            // 得到唯一ID
            result.RID = GetNewID( TServerAndBizTypeRelationDefine.RID );
            result.SN = GetSn( TServerAndBizTypeRelationDefine.SN );
            this.AddItem( result );
            return result;
        }

        /// <summary>
        /// Public entry used by CServerDefine.CreateServerType to obtain a new relation that is
        /// already added to this manager.
        /// </summary>
        public CServerBiztypeRelationDefine CreateServerBizType()
        {
            return CreateCtrlItem();
        }

        /// <summary>
        /// 执行事后更新ID子程序
        /// </summary>
        protected override void UpdateID( CServerBiztypeRelationDefine AObject, DataRow ARow )
        {
            // After a save the new RID is read from the row's m_NewRID column, then AcceptChanges
            // is called on the object.
            AObject.RID = ExConvert.ToInt64( ARow[ "m_NewRID" ] );
            this.AcceptChanges( AObject );
        }

        /// <summary>
        /// 根据服务定义查询对应的业务类型
        /// </summary>
        /// <param name="AServerDefine">服务定义</param>
        /// <param name="AList">服务对应的业务类型</param>
        public void QueryBizTypeByServer( CServerDefine AServerDefine, ref CServerBiztypeRelationList AList )
        {
            // A null list is replaced by a new one, which is why AList is passed by ref; an
            // existing list is emptied first.
            if ( AList == null )
            {
                AList = new CServerBiztypeRelationList();
            }
            else
            {
                AList.Clear();
            }
            CServerBiztypeRelationDefine itemDefine = null;
            // Example: ServeID 7 gives the filter "<ServeID column> = 7"; CurrentRows leaves out
            // deleted rows.
            string filter = string.Format( "{0} = {1}", TServerAndBizTypeRelationDefine.ServeID, AServerDefine.ServeID );
            DataRow[] daRows = this.m_DataTable.Select( filter, "", DataViewRowState.CurrentRows );
            // Only when no local row matches is the remote service asked; its result goes to
            // FillData together with AList.
            if ( daRows.Length == 0 )
            {
                CServerBizTypeRelationClientService daSvc = FindService();
                if ( daSvc != null )
                {
                    ExDataTable daResult = this.m_Svc.QueryRelationByServerID( AServerDefine.ServeID );
                    FillData( daResult, AList );
                }
            }
            else
            {
                // Local rows are mapped back to their item objects through GetObject.
                foreach ( DataRow item in daRows )
                {
                    itemDefine = GetObject( item );
                    AList.Add( itemDefine );
                }
            }
        }

        /// <summary>
        /// 根据业务类型查询服务定义
        /// </summary>
        /// <param name="ABizTypeDefine">业务定义</param>
        /// <param name="AList">业务类型下运行的服务列表</param>
        public void QueryServerByBizType( CBizTypeDefine ABizTypeDefine, ref CServerBiztypeRelationList AList )
        {
            // Same local-first, then remote lookup as QueryBizTypeByServer, keyed on BizTypeID
            // instead of ServeID.
            if ( AList == null )
            {
                AList = new CServerBiztypeRelationList();
            }
            else
            {
                AList.Clear();
            }
            CServerBiztypeRelationDefine itemDefine = null;
            string filter = string.Format( "{0} = {1}", TServerAndBizTypeRelationDefine.BizTypeID, ABizTypeDefine.BizTypeID );
            DataRow[] daRows = this.m_DataTable.Select( filter, "", DataViewRowState.CurrentRows );
            if ( daRows.Length == 0 )
            {
                CServerBizTypeRelationClientService daSvc = FindService();
                if ( daSvc != null )
                {
                    ExDataTable daResult = this.m_Svc.QueryRelationByBizTypeID( ABizTypeDefine.BizTypeID );
                    FillData( daResult, AList );
                }
            }
            else
            {
                foreach ( DataRow item in daRows )
                {
                    itemDefine = GetObject( item );
                    AList.Add( itemDefine );
                }
            }
        }

        #endregion

        /// <summary>
        /// Only forwards to the base implementation.
        /// </summary>
        public override byte[] GetChanges()
        {
            return base.GetChanges();
        }
    }
}
