/*
 * Represents one business type as an object whose columns are named by TBizTypeDefine constants,
 * and keeps the list of servers related to it. QueryServerList fills that list once through the
 * relation manager passed to the constructor. CancelEdit and Refresh clear both the list and the
 * flag, so the next query reloads. Each manager call is guarded, so an instance built with the
 * parameterless constructor returns null, false or an empty list.
 */
using System.Data;
using System.Windows.Forms;
using quaveTia.Common.Data;
using quaveTia.Common;

namespace Albelia.Common.Client
{
    /// <summary>
    /// 与服务界面相关联业务类型定义标识类
    /// </summary>
    public class CBizTypeDefine : CBaseControllerEx
    {
        /// <summary>
        /// Null when the object is built with the parameterless constructor; each method checks it
        /// before use.
        /// </summary>
        private CServerBizTypeRelationManager m_ServerBizTypeSvc;
        private bool m_IsLoadedServer;

        /// <summary>
        /// Get/Set 关键字段：记录集的RID号
        /// </summary>
        public long RID
        {
            get { return ExConvert.ToInt64(Row[TBizTypeDefine.RID]); }
            set { Row[TBizTypeDefine.RID] = value; }
        }

        /// <summary>
        /// Get/Set 关键字段：记录集的SN号(客户端使用)
        /// </summary>
        public long SN
        {
            get { return ExConvert.ToInt64(Row[TBizTypeDefine.SN]); }
            set { Row[TBizTypeDefine.SN] = value; }
        }

        /// <summary>
        /// 业务类型ID
        /// </summary>
        public int BizTypeID
        {
            get { return ExConvert.ToInt32(Row[TBizTypeDefine.BizTypeID]); }
            set { Row[TBizTypeDefine.BizTypeID] = value; }
        }

        /// <summary>
        /// 业务类型标识
        /// </summary>
        public string Key
        {
            get { return Row[TBizTypeDefine.Key].ToString(); }
            set { Row[TBizTypeDefine.Key] = value; }
        }

        /// <summary>
        /// 业务类型名称
        /// </summary>
        public string Name
        {
            get { return Row[TBizTypeDefine.Name].ToString(); }
            set { Row[TBizTypeDefine.Name] = value; }
        }

        /// <summary>
        /// 业务类型备注
        /// </summary>
        public string Remark
        {
            get { return Row[TBizTypeDefine.Remark].ToString(); }
            set { Row[TBizTypeDefine.Remark] = value; }
        }

        /// <summary>
        /// Created empty so Remove and Clear work before any query.
        /// </summary>
        private CServerBiztypeRelationList m_ServerList = new CServerBiztypeRelationList();

        /// <summary>
        /// 构造函数
        /// </summary>
        public CBizTypeDefine() { }
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="ASysConfigRole">系统服务配置对象</param>
        /// <param name="AServerBizTypeSvc">业务类型服务</param>
        public CBizTypeDefine(ISysConfigRole ASysConfigRole, CServerBizTypeRelationManager AServerBizTypeSvc)
            : base(ASysConfigRole)
        {
            m_ServerBizTypeSvc = AServerBizTypeSvc;
        }

        /// <summary>
        /// 创建一个关联的服务
        /// </summary>
        /// <param name="AServerDefine">服务定义</param>
        /// <returns>服务类型关系实例</returns>
        public CServerBiztypeRelationDefine CreateServer(CServerDefine AServerDefine)
        {
            CServerBiztypeRelationDefine dObject = null;
            if (m_ServerBizTypeSvc != null)
            {
                dObject = m_ServerBizTypeSvc.CreateServerBizType();
                // The new relation links the given server to this type by copying ServeID and
                // BizTypeID. It is not added to m_ServerList, and a null AServerDefine throws
                // here.
                dObject.ServeID = AServerDefine.ServeID;
                dObject.BizTypeID = BizTypeID;
            }
            return dObject;
        }

        /// <summary>
        /// 删除一个服务
        /// </summary>
        /// <param name="AServer">服务类型关系定义</param>
        /// <returns>成功标识</returns>
        public bool DeleteServer(CServerBiztypeRelationDefine AServer)
        {
            bool Result = false;
            if (m_ServerBizTypeSvc != null)
            {
                // The cached list changes only after the manager reports success.
                Result = m_ServerBizTypeSvc.Delete(AServer);
                if (Result)
                {
                    m_ServerList.Remove(AServer);
                }
            }
            return Result;
        }

        /// <summary>
        /// 获取服务集合
        /// </summary>
        /// <returns>服务类型关系定义集合</returns>
        public CServerBiztypeRelationList QueryServerList()
        {
            if (!m_IsLoadedServer)
            {
                if (m_ServerBizTypeSvc != null)
                {
                    // The list is passed by ref so the manager can fill it or hand back another.
                    // The flag is set even when there is no manager, so no query runs until
                    // CancelEdit or Refresh clears it.
                    m_ServerBizTypeSvc.QueryServerByBizType(this, ref m_ServerList);
                }
                m_IsLoadedServer = true;
            }
            return m_ServerList;
        }

        /// <summary>
        /// 取消当前对象的编辑
        /// </summary>
        public override void CancelEdit()
        {
            // Base state is restored first, then the cached servers are dropped so QueryServerList
            // queries again.
            base.CancelEdit();
            m_IsLoadedServer = false;
            m_ServerList.Clear();
        }

        /// <summary>
        /// 刷新用户，将强制从服务器读取数据
        /// </summary>
        public override void Refresh()
        {
            base.Refresh();
            m_ServerList.Clear();
            m_IsLoadedServer = false;
        }

        /// <summary>
        /// 从DataRow中填充各字段值
        /// </summary>
        /// <param name="ARow">DataRow对象</param>
        public override void RowToObject(DataRow ARow)
        {
            Row[TBizTypeDefine.RID] = ARow[TBizTypeDefine.RID];
            // SN is not copied from ARow: GetSn on this row's own table supplies a new client-side
            // number, while the other columns copy across as they are.
            Row[TBizTypeDefine.SN] = ((ExDataTable)Row.Table).GetSn(TBizTypeDefine.SN);
            Row[TBizTypeDefine.BizTypeID] = ARow[TBizTypeDefine.BizTypeID];
            Row[TBizTypeDefine.Key] = ARow[TBizTypeDefine.Key];
            Row[TBizTypeDefine.Name] = ARow[TBizTypeDefine.Name];
            Row[TBizTypeDefine.Remark] = ARow[TBizTypeDefine.Remark];
        }
    }
}
