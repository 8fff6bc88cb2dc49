/*
 * Manages the server definitions as one local table, loaded from the remote server-definition
 * service. It also serves as the IQueryServerDefine that other managers use to look servers up by
 * server ID. The constructor registers it with the area-server manager and appends the
 * business-type, area-server and struct managers as children. Loading is lazy: Count and
 * QueryServerDefine both trigger Load, which reads all servers once. New servers get temporary
 * IDs, and BatchSave sends the changes so UpdateID can write back the IDs the server assigns.
 */
using System;

using System.Data;

using quaveTia.Common;
using quaveTia.Common.Data;

namespace Albelia.Common.Client
{
    public class CServerManager : CBaseManagerTemplateEx<CServerDefine>, IQueryServerDefine
    {
        #region 数据成员

        private CServerDefineClientService m_Svc;
        private CAreaServerRelationManager m_AreaServerSvc;
        private CServerBizTypeRelationManager m_ServerBizTypeSvc;
        private CServerStructManager m_ServerStructManager;

        private bool m_IsInit;

        #endregion

        #region 属性
        public override int Count
        {
            get
            {
                // Reading Count is enough to load the servers, so any caller that checks Count
                // gets a populated manager.
                Load();
                return base.Count;
            }
        }

        #endregion

        #region 构造


        public CServerManager()
        {
        }


        public CServerManager(ISysConfigRole ASysConfigRole, CServerStructManager AServerStructManager
            , CAreaServerRelationManager AAreaServerSvc, CServerBizTypeRelationManager AServerBizTypeSvc)
            : base("T_Base_ServerDefine", ASysConfigRole)
        {
            m_AreaServerSvc = AAreaServerSvc;
            m_ServerBizTypeSvc = AServerBizTypeSvc;
            m_ServerStructManager = AServerStructManager;
            // Hands this manager to the area-server manager, which forwards it to its struct
            // manager. This lets relation objects resolve their servers.
            m_AreaServerSvc.SetServerService(this);

            AppendChildManager(AServerBizTypeSvc);
            AppendChildManager(AAreaServerSvc);
            AppendChildManager(AServerStructManager);
        }
        #endregion

        #region 实现基础功能

        private CServerDefineClientService FindSvc()
        {
            if (m_Svc == null)
            {
                m_Svc = new CServerDefineClientService(m_SysConfigRole);
            }

            return m_Svc;
        }

        protected override void CreateSchema()
        {
            m_DataTable.Clear();
            m_DataTable.Columns.Clear();

            m_DataTable.TableName = "T_Base_ServerDefine";

            m_DataTable.Columns.Add("m_rid", typeof(Int64));
            m_DataTable.Columns.Add("m_sn", typeof(Int64));
            m_DataTable.Columns.Add("m_server_id", typeof(Int32));
            m_DataTable.Columns.Add("m_key", typeof(string));
            m_DataTable.Columns.Add("m_protocol", typeof(string));
            m_DataTable.Columns.Add("m_ip", typeof(string));
            m_DataTable.Columns.Add("m_port", typeof(string));
            m_DataTable.Columns.Add("m_url", typeof(string));
            m_DataTable.Columns.Add("m_type", typeof(Int32));
            m_DataTable.Columns.Add("m_server_kind", typeof(Int32));
            m_DataTable.Columns.Add("m_platform_type", typeof(Int32));
            m_DataTable.Columns.Add("m_is_login_server", typeof(bool));
            m_DataTable.Columns.Add("m_is_default", typeof(bool));
            m_DataTable.Columns.Add("m_description", typeof(string));
            m_DataTable.Columns.Add("m_remark", typeof(string));

            SetPrimaryKey(m_DataTable, "m_rid");

        }


        protected override CServerDefine CreateCtrlItem()
        {
            CServerDefine ServerDefine = new CServerDefine(m_SysConfigRole ,this.m_ServerBizTypeSvc);
            NewItem(ServerDefine);
            ServerDefine.RID = GetNewID("m_rid");
            ServerDefine.SN = GetNewID("m_sn");
            // Until the save replaces it with the server's m_ID, the ServeID is the RID, so each
            // new server keeps its own relations.
            ServerDefine.ServeID = (int)ServerDefine.RID;

            // New servers start as MiddleWare; any other type must be set afterwards.
            ServerDefine.Type = (Int32)ServerType.MiddleWare;
            AddItem(ServerDefine);

            return ServerDefine;
        }


        public CServerDefine Create()
        {
            return CreateCtrlItem();
        }

        public bool BatchSave()
        {
            bool Result = false;
            CServerDefineClientService AService = FindSvc();
            if (AService != null)
            {
                // 访问服务
                byte[] ChangedPackage = GetChanges();
                AService.BatchSave(ref ChangedPackage);

                // IDs are updated only when the package returned by the service passes
                // CheckMethodParameters. Otherwise BatchSave returns false and the temporary IDs
                // stay in place.
                if (CheckMethodParameters(ChangedPackage))
                {
                    UpdateID(ChangedPackage);
                    Result = true;
                }
            }

            return Result;
        }

        protected override void UpdateID(CServerDefine AObject, DataRow ARow)
        {
            // Replaces the temporary RID, and the ServeID that was copied from it, with the IDs
            // the server assigned. The object is then marked unchanged.
            AObject.RID = ExConvert.ToInt64(ARow["m_NewRID"]);
            AObject.ServeID = ExConvert.ToInt32(ARow["m_ID"]);
            AcceptChanges(AObject);
        }


        public void Load()
        {
            // m_IsLoaded is set even when the service is missing or returns no rows, so an empty
            // result is not fetched again on later calls.
            if (m_IsLoaded == false)
            {
                CServerDefineClientService ASvc = FindSvc();
                if (ASvc != null)
                {
                    ExDataTable Table = ASvc.Load();
                    if (Table != null && Table.Rows.Count > 0)
                    {
                        CServerDefine AServerDefine = null;

                        foreach (DataRowView ARow in Table.DefaultView)
                        {
                            AServerDefine = new CServerDefine(m_SysConfigRole ,m_ServerBizTypeSvc);
                            NewItem(AServerDefine);
                            AServerDefine.RowToObject(ARow.Row);
                            AddItem(AServerDefine);

                            // Each loaded server is marked unchanged right after it is added, so
                            // loading alone does not count as a change.
                            AcceptChanges(AServerDefine);
                        }
                    }
                }
                m_IsLoaded = true;
            }
        }



        public CServerList QueryLoginServer()
        {
            CServerList AList = new CServerList();
            Load();
            foreach (CServerDefine Server in this)
            {
                if (Server.IsLoginServer)
                {
                    AList.Add(Server);
                }
            }
            return AList;
        }

        /// <summary>
        /// Returns -1 when no server has the given ID.
        /// </summary>
        public int IndexOf(int AServerID)
        {
            // Does not call Load, so only servers already in memory are searched. The first server
            // with a matching ServeID is the one returned.
            int Result = -1;
            foreach (CServerDefine Server in this)
            {
                if (AServerID == Server.ServeID)
                {
                    Result = IndexOf(Server);
                    break;
                }
            }
            return Result;
        }

        #endregion

        #region 对外接口
        public CServerDefine QueryServerDefine(int AServerID)
        {
            CServerDefine Result = null;
            // Count loads the servers first. An empty manager returns null without filtering.
            if (Count > 0)
            {
                string ExpFilter = string.Format("{0} = {1}"
                   , "m_server_id", AServerID);

                // CurrentRows leaves out deleted rows. If several rows share one server ID, only
                // the first is returned.
                DataRow[] Rows = m_DataTable.Select(ExpFilter, "", DataViewRowState.CurrentRows);

                if (Rows.Length > 0)
                {
                    Result = GetObject(Rows[0]);
                }
            }

            return Result;
        }
        #endregion


    }

}
