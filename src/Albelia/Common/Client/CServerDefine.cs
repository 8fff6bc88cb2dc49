/*
 * Represents one server record whose properties read and write named columns of its data row.
 * Number and boolean getters convert the cell through ExConvert, and string getters call ToString
 * on it. The server's business type relations are loaded through the relation manager given to the
 * constructor on the first QueryBizTypeList call, then cached in m_ServerBizTypeList until
 * CancelEdit or Refresh clears the cache. Creating, finding and deleting relations also go through
 * that manager; with the parameterless constructor it is null, so those methods return null or
 * false and the list stays empty.
 */
using System;
using quaveTia.Common;
using quaveTia.Common.Data;
using System.Data;

namespace Albelia.Common.Client
{
    /// <summary>
    /// 服务器定义类
    /// </summary>
    public class CServerDefine : CBaseControllerEx
    {
        #region Constant Values

        #endregion

        #region Private Members

        /// <summary>
        /// 服务器业务类型对象
        /// </summary>
        private CServerBizTypeRelationManager m_ServerBizTypeSvc;

        /// <summary>
        /// 是否已加载服务器中对应的业务类型
        /// </summary>
        private Boolean m_IsLoadedServerBizType;

        #endregion Private Members

        #region ReadOnly Properties
        #endregion ReadOnly Properties

        #region Properties
        /// <summary>
        /// 资源ID
        /// </summary>
        public Int64 RID
        {
            // Numeric and boolean getters go through ExConvert rather than a direct cast of the
            // cell value.
            get { return ExConvert.ToInt64( Row[ "m_rid" ] ); }
            set { Row[ "m_rid" ] = value; }
        }

        /// <summary>
        /// 序号
        /// </summary>
        public Int64 SN
        {
            get { return ExConvert.ToInt64( Row[ "m_sn" ] ); }
            set { Row[ "m_sn" ] = value; }
        }

        /// <summary>
        /// 服务器标识
        /// </summary>
        public Int32 ServeID
        {
            get { return ExConvert.ToInt32( Row[ "m_server_id" ] ); }
            set { Row[ "m_server_id" ] = value; }
        }

        /// <summary>
        /// 服务器
        /// </summary>
        public String ServerKey
        {
            // ToString on a DBNull cell gives an empty string, so string getters return empty
            // rather than null for missing values.
            get { return Row[ "m_key" ].ToString(); }
            set { Row[ "m_key" ] = value; }
        }

        /// <summary>
        /// 服务器协议
        /// </summary>
        public String Protocol
        {
            get { return Row[ "m_protocol" ].ToString(); }
            set { Row[ "m_protocol" ] = value; }
        }

        /// <summary>
        /// IP地址
        /// </summary>
        public String IP
        {
            get { return Row[ "m_ip" ].ToString(); }
            set { Row[ "m_ip" ] = value; }
        }

        /// <summary>
        /// 端口号
        /// </summary>
        public String Port
        {
            // Port is kept as a string, so frmServerSelect can join it into the connection text
            // without conversion.
            get { return Row[ "m_port" ].ToString(); }
            set { Row[ "m_port" ] = value; }
        }

        /// <summary>
        /// 服务器URL
        /// </summary>
        public String URL
        {
            get { return Row[ "m_url" ].ToString(); }
            set { Row[ "m_url" ] = value; }
        }

        /// <summary>
        /// 描述
        /// </summary>
        public String Description
        {
            get { return Row[ "m_description" ].ToString(); }
            set { Row[ "m_description" ] = value; }
        }

        /// <summary>
        /// 备注
        /// </summary>
        public String Remark
        {
            get { return Row[ "m_remark" ].ToString(); }
            set { Row[ "m_remark" ] = value; }
        }

        /// <summary>
        /// 服务器类型
        /// </summary>
        public Int32 Type
        {
            // Stored in m_type, a column separate from m_server_kind, which ServerKind reads.
            get { return ExConvert.ToInt32( Row[ "m_type" ] ); }
            set { Row[ "m_type" ] = value; }
        }

        /// <summary>
        /// 服务器类型
        /// </summary>
        public Int32 ServerKind
        {
            get { return ExConvert.ToInt32( Row[ "m_server_kind" ] ); }
            set { Row[ "m_server_kind" ] = value; }
        }

        /// <summary>
        /// 平台类型
        /// </summary>
        public Int32 PlatformType
        {
            get { return ExConvert.ToInt32( Row[ "m_platform_type" ] ); }
            set { Row[ "m_platform_type" ] = value; }
        }

        /// <summary>
        /// 是否登录服务器
        /// </summary>
        public Boolean IsLoginServer
        {
            get { return ExConvert.ToBoolean( Row[ "m_is_login_server" ] ); }
            set { Row[ "m_is_login_server" ] = value; }
        }

        /// <summary>
        /// 是否默认服务器
        /// </summary>
        public Boolean IsDefault
        {
            get { return ExConvert.ToBoolean( Row[ "m_is_default" ] ); }
            set { Row[ "m_is_default" ] = value; }
        }
        #endregion Properties

        #region Events
        #endregion Events

        #region Construction Methods

        /// <summary>
        /// Filled in place by QueryBizTypeList and emptied by CancelEdit and Refresh; callers
        /// receive this same instance, so they see these changes.
        /// </summary>
        private CServerBiztypeRelationList m_ServerBizTypeList = new CServerBiztypeRelationList();

        /// <summary>
        /// 服务器定义构造函数
        /// </summary>
        public CServerDefine() : base() { }

        /// <summary>
        /// 服务器定义构造函数
        /// </summary>
        /// <param name="ASysConfigRole">权限对象抽象</param>
        public CServerDefine( ISysConfigRole ASysConfigRole, CServerBizTypeRelationManager AServerBizTypeSvc )
            : base( ASysConfigRole )
        {
            // The manager may be null; each method that uses it checks first.
            this.m_ServerBizTypeSvc = AServerBizTypeSvc;
        }

        #endregion Construction Methods

        #region Public Methods

        /// <summary>
        /// 创建服务器对应的业务类型对象
        /// </summary>
        private CServerBiztypeRelationDefine CreateServerType()
        {
            // Returns null without a manager; otherwise the new relation, already added to the
            // manager, gets this server's ServeID. It is not added to m_ServerBizTypeList here.
            CServerBiztypeRelationDefine result = null;
            if ( this.m_ServerBizTypeSvc != null )
            {
                result = m_ServerBizTypeSvc.CreateServerBizType();
                result.ServeID = this.ServeID;
            }
            return result;
        }

        /// <summary>
        /// BizTypeID is set only when both the relation and ABizType are non-null; a null ABizType
        /// still gives a relation carrying just the ServeID.
        /// </summary>
        public CServerBiztypeRelationDefine CreateServerType( CBizTypeDefine ABizType )
        {
            CServerBiztypeRelationDefine result = CreateServerType();
            if ( result != null && ABizType != null )
            {
                result.BizTypeID = ABizType.BizTypeID;
            }
            return result;
        }

        /// <summary>
        /// The relation leaves the cached list only after the manager reports a successful delete;
        /// without a manager the result is false.
        /// </summary>
        public Boolean DeleteBizType( CServerBiztypeRelationDefine ABizType )
        {
            Boolean result = false;
            if ( this.m_ServerBizTypeSvc != null )
            {
                result = this.m_ServerBizTypeSvc.Delete( ABizType );
                if ( result )
                {
                    this.m_ServerBizTypeList.Remove( ABizType );
                }
            }
            return result;
        }

        /// <summary>
        /// 查找业务类型
        /// </summary>
        /// <param name="ARID">业务对象资源ID</param>
        /// <returns>业务对象实例</returns>
        public CServerBiztypeRelationDefine FindBizType( Int64 ARID )
        {
            // Asks the manager rather than m_ServerBizTypeList, so it does not depend on
            // QueryBizTypeList having run.
            CServerBiztypeRelationDefine result = null;
            if ( this.m_ServerBizTypeSvc != null )
            {
                result = this.m_ServerBizTypeSvc.Find( ARID );
            }
            return result;
        }

        /// <summary>
        /// 查询服务器对应的业务类型列表
        /// </summary>
        public CServerBiztypeRelationList QueryBizTypeList()
        {
            // The flag is set even when there is no manager, so later calls return the cached list
            // without asking again until CancelEdit or Refresh resets it.
            if ( this.m_IsLoadedServerBizType == false )
            {
                if ( this.m_ServerBizTypeSvc != null )
                {
                    // Passes this server so the manager filters relations by its ServeID.
                    this.m_ServerBizTypeSvc.QueryBizTypeByServer( this, ref m_ServerBizTypeList );
                }
                this.m_IsLoadedServerBizType = true;
            }
            return this.m_ServerBizTypeList;
        }
        #endregion Public Methods

        #region Protected Methods

        /// <summary>
        /// 取消修改
        /// </summary>
        public override void CancelEdit()
        {
            // Resetting the flag makes the next QueryBizTypeList load the relations again after
            // the base call.
            base.CancelEdit();
            this.m_IsLoadedServerBizType = false;
            this.m_ServerBizTypeList.Clear();
        }

        /// <summary>
        /// 刷新数据
        /// </summary>
        public override void Refresh()
        {
            // As in CancelEdit, the cache is dropped so the relations are fetched again on next
            // use.
            base.Refresh();
            this.m_IsLoadedServerBizType = false;
            this.m_ServerBizTypeList.Clear();
        }

        /// <summary>
        /// 设置指定数据行为本业务对象数据
        /// </summary>
        /// <param name="ARow">数据行</param>
        public override void RowToObject( DataRow ARow )
        {
            // Each listed column is read from ARow by name, so ARow must have every one of them or
            // the indexer throws.
            Row[ "m_rid" ] = ARow[ "m_rid" ];
            // SN is not copied from ARow; a new one comes from the owning table's GetSn, and the
            // cast fails unless Row belongs to an ExDataTable.
            Row[ "m_sn" ] = ( ( ExDataTable ) Row.Table ).GetSn( "m_sn" );
            Row[ "m_server_id" ] = ARow[ "m_server_id" ];
            Row[ "m_key" ] = ARow[ "m_key" ];
            Row[ "m_server_kind" ] = ARow[ "m_server_kind" ];
            Row[ "m_protocol" ] = ARow[ "m_protocol" ];
            Row[ "m_ip" ] = ARow[ "m_ip" ];
            Row[ "m_port" ] = ARow[ "m_port" ];
            Row[ "m_url" ] = ARow[ "m_url" ];
            Row[ "m_description" ] = ARow[ "m_description" ];
            Row[ "m_is_login_server" ] = ARow[ "m_is_login_server" ];
            Row[ "m_is_default" ] = ARow[ "m_is_default" ];
            Row[ "m_type" ] = ARow[ "m_type" ];
            Row[ "m_platform_type" ] = ARow[ "m_platform_type" ];
            Row[ "m_remark" ] = ARow[ "m_remark" ];
        }
        #endregion Protected Methoods

        #region Private Methods
        #endregion Private Methoods
    }
}
