/*
 * Keeps a local table of right definitions with eight columns keyed by RID and builds CRightDefine
 * items from its rows. New items take their RID and SN from the base class. After a save, UpdateID
 * copies the server-assigned RID and right code back onto the item. GetRightList reads only rows
 * already in the table and does not load anything remotely.
 */
using System;
using System.Data;
using quaveTia.Common;
using Albelia.Common;
using quaveTia.Common.Data;

namespace TalbeRex
{
    public class CRightManager : CBaseManagerTemplateEx<CRightDefine>
    {
        public CRightManager():base()
        {
        }

        public CRightManager(ISysConfigRole ASysConfigRole)
            : base(TRightListTable.TableName, ASysConfigRole)
        {
        }

        protected override void CreateSchema()
        {
            if (m_DataTable == null)
            {
                m_DataTable = new ExDataTable();
            }
            m_DataTable.Columns.Add(TRightListTable.RID, typeof(Int64));
            m_DataTable.Columns.Add(TRightListTable.SN, typeof(Int64));
            m_DataTable.Columns.Add(TRightListTable.IsActivate, typeof(Boolean));
            m_DataTable.Columns.Add(TRightListTable.RightObjectCode, typeof(Int64));
            m_DataTable.Columns.Add(TRightListTable.RightCode, typeof(Int32));

            m_DataTable.Columns.Add(TRightListTable.Key, typeof(string));
            m_DataTable.Columns.Add(TRightListTable.Name, typeof(String));
            m_DataTable.Columns.Add(TRightListTable.Remark, typeof(String));

            // RID is the primary key; RightCode is a separate value that the server assigns
            // through UpdateID.
            SetPrimaryKey(m_DataTable, TRightListTable.RID);
        }

        /// <summary>
        /// The item gets its RID and SN before AddItem registers it with the manager.
        /// </summary>
        protected override CRightDefine CreateCtrlItem()
        {
            CRightDefine item = new CRightDefine();
            NewItem(item);
            item.RID = GetNewID(TRightListTable.RID);
            item.SN = GetSn(TRightListTable.SN);
            AddItem(item);
            return item;
        }

        public CRightDefine CreateRightDefine()
        {
            return CreateCtrlItem();
        }

        /// <summary>
        /// Both keys come back from the save: m_NewRID becomes the RID and m_ID becomes the
        /// RightCode.
        /// </summary>
        protected override void UpdateID(CRightDefine AObject, DataRow ARow)
        {
            AObject.RID = ExConvert.ToInt64(ARow["m_NewRID"]);
            AObject.RightCode = ExConvert.ToInt64(ARow["m_ID"]);
            AcceptChanges(AObject);
        }

        /// <summary>
        /// 取得权限列表
        /// </summary>
        /// <param name="ARightObjectCode">权限对象代码</param>
        /// <param name="AList">返回数据：权限列表</param>
        public void GetRightList(Int64 ARightObjectCode, ref CRightList AList)
        {
            // A null list is created, but an existing list is not cleared, so repeated calls
            // append to what the caller passed in.
            if (AList == null)
            {
                AList = new CRightList();
            }
            // Example: ARightObjectCode 42 gives the filter "(<RightObjectCode column> = '42') ",
            // with the number written as a quoted literal.
            string filter = string.Format("({0} = '{1}') ",
                TRightListTable.RightObjectCode, ARightObjectCode);
            DataRow[] rows = m_DataTable.Select(filter, "", DataViewRowState.CurrentRows);
            // With no matching rows, the list is returned unchanged.
            if (rows.Length > 0)
            {
                foreach (DataRow row in rows)
                {
                    AList.Add(GetObject(row));
                }
            }
        }
    }
}
