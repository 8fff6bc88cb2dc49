/*
 * Client-side manager for remote service definitions that keeps a local table and falls back to
 * the server when the table has no match. CreateSchema defines the columns, with RID as the
 * primary key. CreateCtrlItem adds an item with a locally generated RID and SN. BatchSave sends
 * pending changes to the server, rewrites the IDs from the reply and accepts the changes. The
 * CRemoteServiceCS proxy is created on first use and reused afterwards.
 */
using System;
using System.Data;
using quaveTia.Common;
using quaveTia.Common.Data;
using quaveTia.Client.Common;
using Albelia.Common.Client;
using System.Windows.Forms;

namespace Albelia.Common.Client
{
    public class CRemoteServiceManager : CBaseManagerTemplateEx<CRemoteServiceDefine>
    {
        private CRemoteServiceCS m_Svc = null;

        public CRemoteServiceManager()
        {
        }

        public CRemoteServiceManager(ISysConfigRole ASysConfigRole)
            : base(TRemoteServiceDefine.TableName, ASysConfigRole)
        {
        }

        private CRemoteServiceCS FindService()
        {
            // Built on first use and cached in m_Svc, so later queries and saves share one proxy
            // built from m_SysConfigRole.
            if (m_Svc == null)
            {
                m_Svc = new CRemoteServiceCS(m_SysConfigRole);
            }
            return m_Svc;
        }

        protected override void CreateSchema()
        {
            if (m_DataTable == null)
            {
                m_DataTable = new ExDataTable();
            }

            m_DataTable.Columns.Add(TRemoteServiceDefine.RID, typeof(long));
            m_DataTable.Columns.Add(TRemoteServiceDefine.SN, typeof(long));
            m_DataTable.Columns.Add(TRemoteServiceDefine.UserType, typeof(System.Int32));
            m_DataTable.Columns.Add(TRemoteServiceDefine.AppID, typeof(System.String));
            m_DataTable.Columns.Add(TRemoteServiceDefine.ServiceID, typeof(long));
            m_DataTable.Columns.Add(TRemoteServiceDefine.PlatformType, typeof(System.Int32));
            m_DataTable.Columns.Add(TRemoteServiceDefine.BiztypeID, typeof(System.Int32));
            m_DataTable.Columns.Add(TRemoteServiceDefine.ServiceName, typeof(string));
            m_DataTable.Columns.Add(TRemoteServiceDefine.ObjectType, typeof(string));
            m_DataTable.Columns.Add(TRemoteServiceDefine.ServiceType, typeof(string));
            m_DataTable.Columns.Add(TRemoteServiceDefine.URI, typeof(string));
            m_DataTable.Columns.Add(TRemoteServiceDefine.Description, typeof(string));

            // RID is the only key column, so two local rows cannot share an RID.
            SetPrimaryKey(m_DataTable, new string[] { TRemoteServiceDefine.RID });
        }

        protected override CRemoteServiceDefine CreateCtrlItem()
        {
            CRemoteServiceDefine ctrlObj = new CRemoteServiceDefine(m_SysConfigRole);
            NewItem(ctrlObj);
            // RID and SN are generated locally, and ServiceID is set equal to RID. UpdateID later
            // replaces both values from the server's reply during BatchSave. NewItem runs before
            // the IDs are assigned and AddItem after, so the item joins the list with its IDs
            // already set.
            ctrlObj.RID = GetNewID(TRemoteServiceDefine.RID);
            ctrlObj.SN = GetSn(TRemoteServiceDefine.SN);
            ctrlObj.ServiceID = ctrlObj.RID;
            AddItem(ctrlObj);
            return ctrlObj;
        }

        public CRemoteServiceDefine CreateRemoteService()
        {
            return CreateCtrlItem();
        }

        public void QueryRemoteServcieByPlatform(int AUserTypeID, int APlatformTypeID, string AppID, ref CRemoteServiceList AList)
        {
            // A null list is created for the caller and an existing one is emptied, so results
            // never mix with those of an earlier query.
            if (AList == null)
            {
                AList = new CRemoteServiceList();
            }
            else
            {
                AList.Clear();
            }
            string filter = string.Empty;
            // Filter choice, e.g. for user type 2: an empty AppID with platform 0 matches only
            // user type 2, platform 0 and an empty or null AppID, which is the default entry. An
            // empty AppID with platform 5 matches user type 2 and platform 5 with any AppID. A
            // given AppID matches only rows carrying exactly that AppID.
            if (string.IsNullOrEmpty(AppID))
            {
                if (APlatformTypeID == 0) //则取此服务的默认值
                {
                    filter = string.Format("({0} = {1}) and ({2} = {3}) and ({4} = '' or {5} is null)",
                        TRemoteServiceDefine.UserType, AUserTypeID,
                        TRemoteServiceDefine.PlatformType, APlatformTypeID.ToString(),
                        TRemoteServiceDefine.AppID, TRemoteServiceDefine.AppID);
                }
                else //取某个平台特定的服务
                {
                    filter = string.Format("({0} = {1}) and ({2} = {3}) ",
                        TRemoteServiceDefine.UserType, AUserTypeID,
                        TRemoteServiceDefine.PlatformType, APlatformTypeID.ToString());
                }
            }
            else //取某个客户的特定服务
            {
                // Single quotes are doubled for DataTable filter syntax, so an AppID of ab'c
                // becomes 'ab''c' instead of ending the string literal early.
                filter = string.Format("({0} = {1}) and ({2} = {3}) and ({4} = '{5}')",
                        TRemoteServiceDefine.UserType, AUserTypeID,
                        TRemoteServiceDefine.PlatformType, APlatformTypeID.ToString(),
                        TRemoteServiceDefine.AppID, AppID.Replace("'", "''"));
            }
            // CurrentRows leaves out deleted rows, so a definition deleted locally is neither
            // returned nor counted as a match.
            DataRow[] rowList = m_DataTable.Select(filter, "", DataViewRowState.CurrentRows);
            if (rowList.Length > 0)
            {
                CRemoteServiceDefine ctrlObj = null;
                foreach (DataRow row in rowList)
                {
                    ctrlObj = GetObject(row);
                    AList.Add(ctrlObj);
                }
            }
            else
            {
                // The server is asked only when no local row matches; any local match, even one
                // row, skips the remote query. Server rows are handed to FillData along with the
                // list.
                CRemoteServiceCS svc = FindService();
                if (svc != null)
                {
                    ExDataTable results = svc.QueryRemoteService(AUserTypeID, APlatformTypeID, AppID);
                    if (results != null && results.Rows.Count > 0)
                    {
                        FillData(results, AList);
                    }
                }
            }
        }

        public bool BatchSave()
        {
            bool outVal = false;
            CRemoteServiceCS svc = FindService();
            if (svc != null)
            {
                // changeData goes by reference, so after the call it holds what the server sent
                // back. That reply, not the original changes, is checked and used by UpdateID.
                // outVal is returned whether or not the check passes.
                byte[] changeData = GetChanges();
                outVal = svc.BatchSave(ref changeData);
                if (CheckMethodParameters(changeData))
                {
                    UpdateID(changeData);
                    AcceptChanges();
                }
            }
            return outVal;
        }

        protected override void UpdateID(CRemoteServiceDefine AObject, DataRow ARow)
        {
            // Each reply row carries the server's ID in m_ID and the new key in m_NewRID; both
            // replace the values set in CreateCtrlItem before this object's changes are accepted.
            AObject.ServiceID = ExConvert.ToInt64(ARow["m_ID"]);
            AObject.RID = ExConvert.ToInt64(ARow["m_NewRID"]);
            AcceptChanges(AObject);
        }
    }

    public class CRemoteServiceList : CBaseListEx<CRemoteServiceDefine>
    {
        public CRemoteServiceList()
        {
        }
    }
}
