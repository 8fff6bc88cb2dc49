/*
 * Wraps one project's data row, exposing its columns as typed properties, and keeps the project's
 * part documents in m_List. Changes go through a CPartDocumentManager first: documents enter or
 * leave the list only after the manager reports success, and each document taken in has its
 * Project set back to this instance. RowToObject copies a source row into the bound row, giving
 * unsaved rows a new SN and normalizing both dates. ConvertTable only holds the table and column
 * names of a query field conversion table.
 */
using System ;
using System.Data;
using quaveTia.Common ;
using quaveTia.Common.Data ;
using quaveTia.Client.Common ;
using Albelia.Common ;
using Albelia.BizPlatform.Client.Services ;
using Albelia.BizPlatform.Common ;
using System.Collections.Generic;

namespace Albelia.BizPlatform.Client
{
    /// <summary>
    /// 表示单个询价项目的类。
    /// </summary>
    [System.Runtime.InteropServices.ClassInterface( System.Runtime.InteropServices.ClassInterfaceType.None )]
    public class CProject : BaseBizController , IProject
    {
        #region 字段  :  m_PartDocManager
        /// <summary>
        /// Set only by the three-argument constructor; the parameterless constructor leaves it
        /// null, so the methods that delegate to it need an instance built with the manager.
        /// </summary>
        private CPartDocumentManager m_PartDocManager = null ;
        #endregion

        #region 访问器  :  ProjectManager    [ CProjectManager ]
        ///<summary>
        ///获取当前询价项目单据的管理器。
        ///</summary>
        private CProjectManager ProjectManager
        {
            // Casts the base owner, so an owner of any other type throws InvalidCastException on
            // first use, which for new rows is in RowToObject.
            get { return (CProjectManager) base.Owner ; }
        }
        #endregion

        /// <summary>
        /// 获取询价单对象集合的数量。
        /// </summary>
        public System.Int32 PartDocCount
        {
            // Load always returns true, so this is just the number of documents currently held in
            // m_List.
            get { return Load() ? m_List.Count : 0 ; }
        }

        #region 访问器  :  RID    ( Override )
        ///<summary>
        ///获取或设置当前询价项目单据的 RID 标识。
        ///</summary>
        public override System.Int64 RID
        {
            // Parsing the text form means a DBNull or non-numeric m_rid throws FormatException
            // rather than yielding 0.
            get { return System.Int64.Parse( base.Row[ "m_rid" ].ToString() ) ; }
            set { base.Row[ "m_rid" ] = value ; }
        }
        #endregion

        #region 访问器  :  ID    ( Override )
        ///<summary>
        ///获取或设置当前询价项目单据的 ID 标识。
        ///</summary>
        public override System.String ID
        {
            get { return base.Row[ "m_project_id" ].ToString() ; }
            set { base.Row[ "m_project_id" ] = value ; }
        }
        #endregion

        #region 访问器  :  SN
        ///<summary>
        ///获取或设置当前询价项目单据的 SN 标识。
        ///</summary>
        public System.Int64 SN
        {
            // The same parsing rule as RID applies to m_sn.
            get { return System.Int64.Parse( base.Row[ "m_sn" ].ToString() ) ; }
            set { base.Row[ "m_sn" ] = value ; }
        }
        #endregion

        #region 访问器  :  Code
        ///<summary>
        ///获取或设置当前询价项目单据的 UniqueCode。
        ///</summary>
        public System.String Code
        {
        get{ return base.Row[ "m_code" ].ToString() ; }
            set{ base.Row[ "m_code" ] = value ; }
        }
        #endregion

        #region 访问器  :  Name
        ///<summary>
        ///获取或设置当前询价项目单据的 名称。
        ///</summary>
        public System.String Name
        {
            get { return base.Row[ "m_name" ].ToString() ; }
            set { base.Row[ "m_name" ] = value ; }
        }
        #endregion

        #region 访问器  :  CreateDate
        ///<summary>
        ///获取或设置当前询价项目单据的创建日期。
        ///</summary>
        public System.String CreateDate
        {
            // The getter re-parses the stored text and reformats it to "yyyy-MM-dd HH:mm:ss"; the
            // setter stores any string as given, so an unparsable value only fails on the next
            // read.
            get { return System.DateTime.Parse( base.Row[ "m_create_date" ].ToString() ).ToString( "yyyy-MM-dd HH:mm:ss" ) ; }
            set { base.Row[ "m_create_date" ] = value ; }
        }
        #endregion

        #region 访问器  :  UpdataDate
        ///<summary>
        ///获取或设置当前询价项目单据的更新日期。
        ///</summary>
        public System.String UpdataDate
        {
            get { return System.DateTime.Parse( base.Row[ "m_update_date" ].ToString() ).ToString( "yyyy-MM-dd HH:mm:ss" ) ; }
            set { base.Row[ "m_update_date" ] = value ; }
        }
        #endregion
    
        #region 访问器  :  Item[ int AIndex ]
        ///<summary>
        ///获取特定索引处的 IPartDocument 元素。
        ///</summary>
        public IPartDocument this[ int AIndex ]
        {
            get
            {
                // Out-of-range indexes return null instead of throwing.
                if( AIndex >= 0 && AIndex < PartDocCount )
                    return (IPartDocument) m_List[ AIndex ] ;
                return null ;
            }
        }
        #endregion
        
        public CProject()
        {}

        public CProject( CPartDocumentManager APartDocumentManager , ISysConfigRole ASysConfigRole , IDataAccess ADataSvc ):
            base( ASysConfigRole , ADataSvc )
        { m_PartDocManager = APartDocumentManager ; }

        private void InitManager()
        {}

        internal System.Boolean Load()
        {
            return true ;
        }

        ///<summary>
        ///对当前为当前询价项目绑定报价文档，参数AParams为外部传入的查询参数列表。
        ///</summary>
        public void ColligateQuery( IDataParameterList AParams )
        {
            // The list is cleared before querying, so a null result from the manager leaves the
            // project with no documents.
            m_List.Clear();
            IPartDocList aDocLst = m_PartDocManager.ColligateQuery( AParams ) ;
            if( aDocLst != null )
            {
                for( int i = 0 ; i < aDocLst.Count ; i++ )
                {
                    // The cast means every returned document must be a CPartDocument; any other
                    // IPartDocument implementation throws InvalidCastException here.
                    CPartDocument theDoc = (CPartDocument) aDocLst[ i ];
                    theDoc.Project = this;
                    m_List.Add( theDoc ) ;
                }
            }
        }

        /// <summary>
        /// DataRow对象与类的数据绑定。
        /// </summary>
        /// <param name="AdrCurr">必需， DataRow对象，要绑定的数据行。</param>
        public override void RowToObject( System.Data.DataRow AdrCurr )
        {
            // Only rows not yet stored in a table (Added or Detached) get a fresh SN from the
            // project manager; for other rows m_sn in the bound row is left as it is, since it is
            // not copied from AdrCurr.
            if( AdrCurr.RowState == System.Data.DataRowState.Added || AdrCurr.RowState == System.Data.DataRowState.Detached )
            {
                this.SN = ProjectManager.GetNewID( "m_sn" );
            }
            // Values are read from AdrCurr but written through the properties into base.Row; m_rid
            // must parse as Int64 or this throws.
            this.RID =  System.Int64.Parse( AdrCurr[ "m_rid" ].ToString() ) ;
            this.ID = AdrCurr[ "m_project_id" ].ToString() ;
            this.Code = AdrCurr[ "m_code" ].ToString() ;
            this.Name = AdrCurr[ "m_name" ].ToString() ;

            // A DBNull or empty date becomes the current time; any other value must be parseable
            // by DateTime.Parse under the current culture and is stored normalized to "yyyy-MM-dd
            // HH:mm:ss".
            if( AdrCurr[ "m_create_date" ] is System.DBNull || AdrCurr[ "m_create_date" ].ToString().Equals( string.Empty ) )
                this.CreateDate = System.DateTime.Now.ToString( "yyyy-MM-dd HH:mm:ss" ) ;
            else
                this.CreateDate = System.DateTime.Parse( AdrCurr[ "m_create_date" ].ToString() ).ToString( "yyyy-MM-dd HH:mm:ss" ) ;

            if( AdrCurr[ "m_update_date" ] is System.DBNull || AdrCurr[ "m_update_date" ].ToString().Equals( string.Empty ) )
                this.UpdataDate = System.DateTime.Now.ToString( "yyyy-MM-dd HH:mm:ss" ) ;
            else
                this.UpdataDate = System.DateTime.Parse( AdrCurr[ "m_update_date" ].ToString() ).ToString( "yyyy-MM-dd HH:mm:ss" ) ;
        }
        
        /// <summary>
        /// 用于当前项目内部创建新的 IPartDocument 对象。
        /// </summary>
        /// <returns>
        /// IPartDocument 对象。
        /// </returns>
        public IPartDocument CreatePartDocument()
        {
            // The manager only creates the document with this project's ID; it is not put in
            // m_List until Add succeeds.
            return m_PartDocManager.CreatePartDocument( this.ID ) ;
        }

        /// <summary>
        /// 对当前项目内部的单据执行新增操作。
        /// </summary>
        /// <param name="APartDocument">必需， IPartDocument 对象，要新增的单据。</param>
        /// <returns>数据类型， bool，若执行新增操作成功则返回 true，否则返回 false。</returns>
        public System.Boolean Add( IPartDocument APartDocument )
        {
          Load();
            // The manager is asked first; the document is linked to this project and listed only
            // when it reports success, so a failed add leaves the list unchanged.
            bool flag = m_PartDocManager.Add( APartDocument ) ;
            if( flag  )
            {
                CPartDocument theDoc = (CPartDocument) APartDocument ;
                theDoc.Project = this ;
                m_List.Add( theDoc ) ;
            }
            return flag ;
        }

        /// <summary>
        /// 对当前项目内部的单据执行保存操作。
        /// </summary>
        /// <param name="APartDocument">必需， IPartDocument 对象，要保存的单据。</param>
        /// <returns>数据类型， bool，若执行保存操作成功则返回 true，否则返回 false。</returns>
        public System.Boolean Save( IPartDocument APartDocument )
        {
            return m_PartDocManager.Save( APartDocument ) ;
        }

        /// <summary>
        /// 对当前项目内部的单据执行删除操作。
        /// </summary>
        /// <param name="APartDocument">必需， IPartDocument 对象，要删除的单据。</param>
        /// <returns>数据类型， bool，若执行删除操作成功则返回 true，否则返回 false。</returns>
        public bool Remove( IPartDocument APartDocument )
        {
            // Same order as Add: the list entry is dropped only after the manager removes the
            // document, and a document that was never listed is ignored.
            bool flag = m_PartDocManager.Remove( APartDocument ) ;
            if( flag )
            {
                CPartDocument doc = (CPartDocument) APartDocument ;
                if( m_List.Contains( doc ) )
                    m_List.Remove( doc ) ;
            }
            return flag ;
        }

        /// <summary>
        /// 删除当前项目内部的所有单据。
        /// </summary>
        /// <returns>数据类型， bool，若执行删除操作成功则返回 true，否则返回 false。</returns>
        public bool RemoveAllDoc()
        {
            // Removes documents one by one through the manager and stops at the first failure.
            bool flag = false ;
            // Successful removals are collected here and taken out after the loop, since m_List
            // cannot change while foreach enumerates it.
            List<CPartDocument> aList = new List<CPartDocument> () ;
            if( m_List != null && m_List.Count > 0 )
            {
                foreach( CPartDocument partDoc in m_List )
                {
                    flag = m_PartDocManager.Remove( partDoc ) ;
                    if( !flag )
                        break ;
                    aList.Add( partDoc ) ;
                }
                // On full success the list is emptied; after a failure only the documents already
                // removed are taken out, so the failed one and those after it stay listed and
                // false is returned. An empty list returns true without contacting the manager.
                if( flag )
                    m_List.Clear() ;
                else
                {
                    if( aList.Count > 0)
                    {
                        foreach( CPartDocument doc in aList )
                            m_List.Remove( doc ) ;
                    }
                }
            }
            else
            { flag = true ; }
            return flag ;
        }

        /// <summary>
        /// 取消当前项目对单据的编辑操作。
        /// </summary>
        public void CancelEdit()
        { m_PartDocManager.RejectChanges() ; }

        /// <summary>
        /// 对当前项目内部的单据执行重新加载方法。
        /// </summary>
        /// <param name="APartDoc">必需， IPartDocument 对象，要执行重新加载的单据。</param>
        public void ReLoadPartDoc( IPartDocument APartDoc )
        { APartDoc.Refresh() ; }

        /// <summary>
        /// 对当前项目内部的单据执行打开操作。
        /// </summary>
        /// <param name="APartDoc">必需， IPartDocument 对象，要执行打开操作的单据。</param>
        public void OpenPartDoc( IPartDocument APartDoc )
        { APartDoc.Open() ; }

        /// <summary>
        /// 对当前项目内部的单据执行关闭操作。
        /// </summary>
        /// <param name="APartDoc">必需， IPartDocument 对象，要执行关闭操作的单据。</param>
        public void ClosePartDoc( IPartDocument APartDoc )
        { APartDoc.Close() ; } 

        /// <summary>
        /// 查询单据。
        /// </summary>
        /// <param name="APartDocumentID">必需， System.String，单据编号。</param>
        /// <returns>IPartDocument 对象。</returns>
        public IPartDocument QuerySpecifityDocument( System.String APartDocumentID )
        {
            // Looks in the local list first; only a miss goes to the manager, and a document found
            // there is attached and cached so the next call for the same ID is served locally.
            Load() ;
            CPartDocument aDocument = Find( APartDocumentID ) ;
            if( aDocument == null )
            {
                aDocument = (CPartDocument) m_PartDocManager.QuerySpecifityDocument( APartDocumentID ) ;
                if( aDocument != null )
                {
                    aDocument.Project = this ;
                    m_List.Add( aDocument ) ;
                }
            }
            return aDocument ;
        }

        private CPartDocument Find( System.String APartDocID )
        {
            CPartDocument aDocument = null ;
            foreach( CPartDocument doc in m_List )
            {
                // Returns the first listed document whose ID matches under SameText, or null if
                // none does.
                if( quaveTia.Common.CCommonOperation.SameText( doc.ID , APartDocID ) )
                {
                    aDocument = doc ;
                    break ;
                }
            }
            return aDocument ;
        }

        /// <summary>
        /// 按询价日期查询当前项目内部的单据。
        /// </summary>
        /// <param name="ABeginDate">必需， string，开始日期。</param>
        /// <param name="AEndDate">必需， string，结束日期。</param>
        /// <returns>IPartDocList 对象。</returns>
        public IPartDocList QueryDocumentByDate( string ABeginDate , string AEndDate )
        {
            throw new System.Exception( "The method or operation is not implemented." );
        }
        }

    /// <summary>
    /// 询价系统查询使用的转换表结构。
    /// </summary>
    internal struct ConvertTable
    {
        /// <summary>
        /// Names of the conversion table and its source and target columns, held as static strings.
        /// </summary>
        internal static string TableName = "T_QueryFieldConvertTable" ;
        internal static string SourceField = "m_source_name" ;
        internal static string TargetField = "m_target_name" ;
    }
}
