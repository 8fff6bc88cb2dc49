/*
 * Manages the set of business type definitions as rows in the inherited m_DataTable, each wrapped
 * by a CBizTypeDefine. Load fills the table once from CBizTypeClientService, and Count triggers
 * that load. New items get a local RID and SN. BatchSave sends the pending changes as bytes to the
 * service and, when the reply passes the check, writes the server's IDs back through UpdateID. The
 * relation manager passed in is shared with every item and registered as a child manager.
 */
using System;
using System.Data;
using quaveTia.Common;
using quaveTia.Common.Data;

namespace Albelia.Common.Client
{
    /// <summary>
    /// 业务类型集合管理类
    /// </summary>
    public class CBizTypeManager : CBaseManagerTemplateEx<CBizTypeDefine>
    {
        private CBizTypeClientService m_Svc;
        private CServerBizTypeRelationManager m_ServerBizTypeSvc;
        public override int Count
        {
            get
            {
                // Reading Count loads the data on first use.
                Load();
                return base.Count;
            }
        }

        public CBizTypeManager()
            : base()
        {
        }

        public CBizTypeManager(ISysConfigRole ASysConfigRole, CServerBizTypeRelationManager AServerBizTypeSvc)
            : base(TBizTypeDefine.TableName, ASysConfigRole)
        {
            m_ServerBizTypeSvc = AServerBizTypeSvc;
            AppendChildManager(AServerBizTypeSvc);
        }

        /// <summary>
        /// 查找配置表持久服务
        /// </summary>
        /// <returns></returns>
        private CBizTypeClientService FindSvc()
        {
            // The service is created on first use from m_SysConfigRole and then reused.
            if (m_Svc == null)
            {
                m_Svc = new CBizTypeClientService(m_SysConfigRole);
            }
            return m_Svc;
        }

        /// <summary>
        /// 创建架构
        /// </summary>
        protected override void CreateSchema()
        {
            m_DataTable.Clear();
            m_DataTable.Columns.Clear();
            m_DataTable.TableName = TBizTypeDefine.TableName;
            m_DataTable.Columns.Add(TBizTypeDefine.RID, typeof(Int64));
            m_DataTable.Columns.Add(TBizTypeDefine.SN, typeof(Int64));
            m_DataTable.Columns.Add(TBizTypeDefine.BizTypeID, typeof(Int32));
            m_DataTable.Columns.Add(TBizTypeDefine.Key, typeof(String));
            m_DataTable.Columns.Add(TBizTypeDefine.Name, typeof(String));
            m_DataTable.Columns.Add(TBizTypeDefine.Remark, typeof(String));
            // RID is the primary key. BizTypeID is a separate Int32 column, set from the server
            // reply in UpdateID.
            SetPrimaryKey(m_DataTable, new string[] { TBizTypeDefine.RID });
        }

        /// <summary>
        /// 创建业务对象
        /// </summary>
        /// <returns></returns>
        protected override CBizTypeDefine CreateCtrlItem()
        {
            CBizTypeDefine dResult = new CBizTypeDefine(m_SysConfigRole, m_ServerBizTypeSvc);
            NewItem(dResult);
            // RID and SN are local values from the base class; after a successful save, UpdateID
            // replaces the RID with the one the server returns.
            dResult.RID = GetNewID(TBizTypeDefine.RID);
            dResult.SN = GetSn(TBizTypeDefine.SN);
            AddItem(dResult);
            return dResult;
        }

        /// <summary>
        /// 创建配置对象
        /// </summary>
        /// <returns>配置对象</returns>
        public CBizTypeDefine Create()
        {
            return CreateCtrlItem();
        }

        /// <summary>
        /// 批量保存数据修改
        /// </summary>
        /// <returns>是否成功</returns>
        public bool BatchSave()
        {
            bool dResult = false;
            CBizTypeClientService lSvc = FindSvc();
            if (lSvc != null)
            {
                byte[] lChangeData = GetChanges();
                // The change bytes are passed by ref, and the service's reply replaces them, so
                // the reply, not the sent data, is what gets checked and applied.
                lSvc.BatchSave(ref lChangeData);

                if (CheckMethodParameters(lChangeData))
                {
                    UpdateID(lChangeData);
                    dResult = true;
                }
            }
            return dResult;
        }

        /// <summary>
        /// 更新配置对象ID
        /// </summary>
        /// <param name="AObject">配置对象</param>
        /// <param name="ARow">数据行</param>
        protected override void UpdateID(CBizTypeDefine AObject, DataRow ARow)
        {
            // Reads the reply columns m_NewRID and m_ID, then accepts the object's changes so it
            // is no longer pending.
            AObject.RID = ExConvert.ToInt64(ARow["m_NewRID"]);
            AObject.BizTypeID = ExConvert.ToInt32(ARow["m_ID"]);
            AcceptChanges(AObject);
        }

        /// <summary>
        /// 加载应用
        /// </summary>
        public void Load()
        {
            // The flag is set even when the service returns no rows, so an empty result is not
            // queried again on later calls.
            if (!m_IsLoaded)
            {
                CBizTypeClientService lSvc = FindSvc();
                if (lSvc != null)
                {
                    ExDataTable lDataTable = lSvc.Load();
                    if ((lDataTable != null) && (lDataTable.Rows.Count > 0))
                    {
                        CBizTypeDefine lObject = null;
                        // Iterates the default view, so its sort and filter order apply.
                        foreach (DataRowView lRow in lDataTable.DefaultView)
                        {
                            lObject = new CBizTypeDefine(m_SysConfigRole, m_ServerBizTypeSvc);
                            NewItem(lObject);
                            lObject.RowToObject(lRow.Row);
                            AddItem(lObject);
                            // Accepted right after adding, so loaded rows do not count as pending
                            // changes for the next BatchSave.
                            AcceptChanges(lObject);
                        }
                    }
                }
                m_IsLoaded = true;
            }
        }

        public CBizTypeDefine GetBizType(long ABizTypeID)
        {
            CBizTypeDefine dResult = null;
            // Does not call Load, and searches only rows already in the table. For ABizTypeID 12,
            // the filter is the BizTypeID column name followed by "= 12"; the first matching row
            // is returned, or null if none matches.
            string lFilter = string.Format("{0} = {1}", TBizTypeDefine.BizTypeID, ABizTypeID);
            DataRow[] lRows = m_DataTable.Select(lFilter);
            if (lRows.Length > 0)
            {
                dResult = GetObject(lRows[0]);
            }
            return dResult;
        }
    }
}
