/*
 * Wraps one parent-child link between services within an area: ServeID is the parent and
 * ChildServerID the child. The descriptive properties, from IsDefault to IsLoginServer, read
 * through a CServerDefine that SetServerDefine must supply first. Child links are created and
 * deleted through the structure manager. GetChildServerList asks that manager for the children of
 * this AreaID and ServeID and keeps them in a cached list that CancelEdit and Refresh clear.
 */
using System.Data;
using quaveTia.Common;
using quaveTia.Common.Data;

namespace Albelia.Common.Client
{
    /// <summary>
    /// 服务关系定义
    /// </summary>
    public class CServerStructDefine : CBaseControllerEx
    {
        private IQueryServerDefine m_ServerDefineQuerySvc;
        private CServerStructManager m_ServerStructManager;
        /// <summary>
        /// Created empty and reused; the manager fills it by reference.
        /// </summary>
        private CServerStructList m_ServerStructList = new CServerStructList();
        /// <summary>
        /// Null until SetServerDefine is called; every delegating property below dereferences it.
        /// </summary>
        private CServerDefine m_ServerDefine;
        /// <summary>
        /// 记录ID
        /// </summary>
        public long RID
        {
            get
            {
                return ExConvert.ToInt64(Row[TServerStructDefine.RID]);
            }
            set
            {
                Row[TServerStructDefine.RID] = value;
            }
        }

        /// <summary>
        /// 序号
        /// </summary>
        public long SN
        {
            get
            {
                return ExConvert.ToInt64(Row[TServerStructDefine.SN]);
            }
            set
            {
                Row[TServerStructDefine.SN] = value;
            }
        }

        /// <summary>
        /// 区域ID
        /// </summary>
        public int AreaID
        {
            get
            {
                return ExConvert.ToInt32(Row[TServerStructDefine.AreaID]);
            }
            set
            {
                Row[TServerStructDefine.AreaID] = value;
            }
        }

        /// <summary>
        /// 父服务ID
        /// </summary>
        public int ServeID
        {
            get
            {
                return ExConvert.ToInt32(Row[TServerStructDefine.ServeID]);
            }
            set
            {
                Row[TServerStructDefine.ServeID] = value;
            }
        }

        /// <summary>
        /// 子服务ID
        /// </summary>
        public int ChildServerID
        {
            get
            {
                return ExConvert.ToInt32(Row[TServerStructDefine.PartServer]);
            }
            set
            {
                Row[TServerStructDefine.PartServer] = value;
            }
        }

        /// <summary>
        /// 是否默认登录地址
        /// </summary>
        public bool IsDefault
        {
            // Throws NullReferenceException if SetServerDefine has not been called.
            get { return m_ServerDefine.IsDefault; }
        }

        /// <summary>
        /// 服务关键字
        /// </summary>
        public string ServerKey
        {
            get { return m_ServerDefine.ServerKey; }
        }

        /// <summary>
        /// 协议类型
        /// </summary>
        public string Protocol
        {
            get { return m_ServerDefine.Protocol; }
        }

        /// <summary>
        /// 服务IP
        /// </summary>
        public string IP
        {
            get { return m_ServerDefine.IP; }
        }

        /// <summary>
        /// 服务端口
        /// </summary>
        public string Port
        {
            get { return m_ServerDefine.Port; }
        }

        /// <summary>
        /// 远程路径
        /// </summary>
        public string URL
        {
            get { return m_ServerDefine.URL; }
        }

        /// <summary>
        /// 服务描述
        /// </summary>
        public string Description
        {
            get { return m_ServerDefine.Description; }
        }

        /// <summary>
        /// 备注
        /// </summary>
        public string Remark
        {
            get { return m_ServerDefine.Remark; }
        }

        /// <summary>
        /// 服务类型
        /// </summary>
        public int Type
        {
            get { return m_ServerDefine.Type; }
        }

        /// <summary>
        /// 平台类型
        /// </summary>
        public int PlatformType
        {
            get { return m_ServerDefine.PlatformType; }
        }

        /// <summary>
        /// 是否登录服务地址
        /// </summary>
        public bool IsLoginServer
        {
            get { return m_ServerDefine.IsLoginServer; }
        }

        public CServerStructDefine()
        {
        }

        public CServerStructDefine(ISysConfigRole ASysConfigRole, IQueryServerDefine AServerDefineQuerySvc, CServerStructManager AServerStructManager)
            : base(ASysConfigRole)
        {
            m_ServerDefineQuerySvc = AServerDefineQuerySvc;
            m_ServerStructManager = AServerStructManager;
        }

        /// <summary>
        /// 设置服务属性
        /// </summary>
        /// <param name="AServerDefine"></param>
        public void SetServerDefine(CServerDefine AServerDefine)
        {
            m_ServerDefine = AServerDefine;
        }

        /// <summary>
        /// 添加子服务
        /// </summary>
        /// <param name="AServerDefine"></param>
        /// <returns></returns>
        public CServerStructDefine AddChild(CServerDefine AServerDefine)
        {
            CServerStructDefine lResult = null;
            if (m_ServerStructManager != null)
            {
                lResult = m_ServerStructManager.Create();
                // The new link takes this record's ServeID as its parent and the given service's
                // ServeID as its child. It is not added to the cached child list here.
                lResult.ServeID = ServeID;
                lResult.ChildServerID = AServerDefine.ServeID;
            }
            // Null when there is no manager, as after the parameterless constructor.
            return lResult;
        }

        /// <summary>
        /// 删除子服务
        /// </summary>
        /// <param name="AItem"></param>
        /// <returns></returns>
        public bool DeleteChild(CServerStructDefine AItem)
        {
            bool lResult = false;
            // The short circuit skips Delete when there is no manager, and the cached list changes
            // only when the delete succeeds.
            if ((m_ServerStructManager != null) && m_ServerStructManager.Delete(AItem))
            {
                m_ServerStructList.Remove(AItem);
                lResult = true;
            }
            return lResult;
        }

        /// <summary>
        /// 取得包含的服务列表
        /// </summary>
        /// <returns></returns>
        public CServerStructList GetChildServerList()
        {
            if (!m_IsLoadedStruct && (m_ServerStructManager != null))
            {
                // Queries by this record's AreaID and ServeID; the list is passed by ref, so the
                // manager may fill or replace it.
                m_ServerStructManager.GetChildServer(AreaID, ServeID, ref m_ServerStructList);
            }
            return m_ServerStructList;
        }

        public override void CancelEdit()
        {
            // The base reset runs first, then the child cache is dropped so the next
            // GetChildServerList starts from an empty list.
            base.CancelEdit();
            m_IsLoadedStruct = false;
            m_ServerStructList.Clear();
        }

        public override void Refresh()
        {
            base.Refresh();
            // Same reset as CancelEdit, after the base refresh.
            m_IsLoadedStruct = false;
            m_ServerStructList.Clear();
        }

        public override void RowToObject(DataRow ARow)
        {
            Row[TServerStructDefine.RID] = ARow[TServerStructDefine.RID];
            // SN is numbered within this row's own table rather than copied; the cast requires
            // that table to be an ExDataTable.
            Row[TServerStructDefine.SN] = ((ExDataTable)Row.Table).GetSn(TServerStructDefine.SN);
            Row[TServerStructDefine.AreaID] = ARow[TServerStructDefine.AreaID];
            Row[TServerStructDefine.ServeID] = ARow[TServerStructDefine.ServeID];
            Row[TServerStructDefine.PartServer] = ARow[TServerStructDefine.PartServer];
        }

        private bool m_IsLoadedStruct;
    }
}
