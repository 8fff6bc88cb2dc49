/*
 * Keeps organ kind records in a client-side table, loads them once from COrganKindCS and sends
 * edits back to it in a batch. COrganKindManager builds the table schema and creates new rows with
 * RID, SN and a KindCode copied from the RID. After a successful BatchSave, UpdateID replaces
 * those values with the ones in the returned change data and then the changes are accepted. Count,
 * QueryOrganKind and FindObject all go through the lazy Load, so the first read triggers the
 * fetch. COrganKindList searches an in-memory list by KindCode, and COrganKindDefine exposes the
 * columns of one row as typed properties.
 */
using System;
using System.Data;
using quaveTia.Common;
using quaveTia.Common.Data;
using quaveTia.Client.Common;
using Albelia.Common;

namespace TalbeRex
{
	//************************
	//以下是关于内部机构类别的相关类
	//COrganKindManager、COrganKindDefine、COrganKindList
	public class COrganKindManager : CBaseManagerTemplateEx<COrganKindDefine>
	{
		/// <summary>
		/// Created on first use by FindService and then shared by Load and BatchSave.
		/// </summary>
		private COrganKindCS m_Svc;

		public override int Count
		{
			get
			{
				// Reading Count can trigger the one-time server fetch; FindObject relies on this
				// to have data before it filters.
				this.Load();
				return base.Count;
			}
		}

		public COrganKindManager()
		{
		}

		public COrganKindManager(ISysConfigRole ASysConfigRole)
			: base(TOrganKindDefine.TableName, ASysConfigRole)
		{
		}

		private COrganKindCS FindService()
		{
			if (m_Svc == null)
			{
				m_Svc = new COrganKindCS(m_SysConfigRole);
			}
			return m_Svc;
		}

		/// <summary>
		/// The columns added here are the ones COrganKindDefine reads and writes, and RID is set as
		/// the primary key.
		/// </summary>
		protected override void CreateSchema()
		{
			if (m_DataTable == null)
			{
				m_DataTable = new ExDataTable();
			}

			m_DataTable.Columns.Add(TOrganKindDefine.RID, typeof(long));
			m_DataTable.Columns.Add(TOrganKindDefine.SN, typeof(long));
			m_DataTable.Columns.Add(TOrganKindDefine.Name, typeof(string));
			m_DataTable.Columns.Add(TOrganKindDefine.KindCode, typeof(string));
			m_DataTable.Columns.Add(TOrganKindDefine.Remark, typeof(string));
			SetPrimaryKey(m_DataTable, new string[] { TOrganKindDefine.RID });
		}

		/// <summary>
		/// The RID comes from GetNewID and SN from GetSn. KindCode starts as the RID text, so RID 5
		/// gives KindCode "5", until UpdateID writes m_ID after a save.
		/// </summary>
		protected override COrganKindDefine CreateCtrlItem()
		{
			COrganKindDefine result = new COrganKindDefine(m_SysConfigRole, this);
			NewItem(result);
			result.RID = GetNewID(TOrganKindDefine.RID);
			result.SN = GetSn(TOrganKindDefine.SN);
			result.KindCode = result.RID.ToString();
			AddItem(result);
			return result;
		}

		public COrganKindDefine CreateOrganKind()
		{
			return CreateCtrlItem();
		}

		/// <summary>
		/// The service may rewrite changeData through ref, and that returned data drives UpdateID
		/// when CheckMethodParameters accepts it. AcceptChanges runs only when the save returns
		/// true, so after a failed save the edits stay pending. The method returns false when no
		/// service is available.
		/// </summary>
		public bool BatchSave()
		{
			bool result = false;
			COrganKindCS svc = FindService();
			if (svc != null)
			{
				byte[] changeData = this.GetChanges();
				result = svc.BatchSave(ref changeData);
				if (result)
				{
					if (this.CheckMethodParameters(changeData))
					{
						UpdateID(changeData);
					}
					this.AcceptChanges();
				}

			}
			return result;
		}

		/// <summary>
		/// The returned row carries m_ID, which becomes KindCode, and m_NewRID, which becomes RID.
		/// AcceptChanges then clears the pending state of this object.
		/// </summary>
		protected override void UpdateID(COrganKindDefine AObject, DataRow ARow)
		{
			AObject.KindCode = ARow["m_ID"].ToString();
			AObject.RID = ExConvert.ToInt64(ARow["m_NewRID"]);
			AcceptChanges(AObject);
		}

		/// <summary>
		/// m_IsLoaded is set even when the service gives null or no rows, so an empty result is
		/// never fetched again and the table stays empty.
		/// </summary>
		private void Load()
		{
			if (!m_IsLoaded)
			{
				ExDataTable svrData = null;
				COrganKindCS svc = FindService();
				if (svc != null)
				{
					svrData = svc.Load();
					if (svrData != null && svrData.Rows.Count > 0)
					{
						this.FillData(svrData, null);
					}
				}
				
				m_IsLoaded = true;
			}
		}

        /// <summary>
        /// A passed list is cleared and reused, and a null one is replaced. OriginalRows leaves out
        /// rows added since the last AcceptChanges but still selects rows deleted since then.
        /// </summary>
        public void QueryOrganKind(ref COrganKindList AList)
		{
			if (AList == null)
			{
                AList = new COrganKindList();
			}
			else
			{
				AList.Clear();
			}
			this.Load();
			DataRow[] rows = m_DataTable.Select("", "", DataViewRowState.OriginalRows);
			if (rows.Length > 0)
			{
				COrganKindDefine fd;
				foreach (DataRow row in rows)
				{
					fd = GetObject(row);
					if (fd != null)
					{
						AList.Add(fd);
					}
				}
			}
		}

        /// <summary>
        /// Single quotes are doubled, so a'b is compared as 'a''b', and null is treated as empty.
        /// CurrentRows includes unsaved additions. Only the first match is returned, and the result
        /// is null when there are no rows or no match.
        /// </summary>
        public COrganKindDefine FindObject(string AKindCode)
        {
            COrganKindDefine result = null;
            if (this.Count > 0)
            {
                string condition = string.Format("{0} = '{1}'", TOrganKindDefine.KindCode, (AKindCode ?? string.Empty).Replace("'", "''"));
                DataRow []rows = m_DataTable.Select(condition,"",DataViewRowState.CurrentRows);
                if (rows.Length > 0)
                {
                    result = GetObject(rows[0]);
                }
            }
            return result;
        }

    }//	public class COrganKindManager : CBaseManagerTemplateEx<COrganKindDefine>

	//***********
	//COrganKindList
	public class COrganKindList:CBaseListEx<COrganKindDefine>
	{
        public COrganKindList()
		{
		}
        /// <summary>
        /// Linear scan that returns the first item whose KindCode matches by
        /// CCommonOperation.SameText, or null.
        /// </summary>
        public COrganKindDefine FindObject(string AKindCode)
        {
            COrganKindDefine result = null;
            if (this.Count > 0)
            {
                foreach (COrganKindDefine defn in this)
                {
                    if (CCommonOperation.SameText(defn.KindCode,AKindCode))
                    {
                        result=defn;
                        break;
                    }
                }
            }
            return result;
        }
    }//public class COrganKindList:CBaseListEx<COrganKindDefine>

	//******************
	//COrganKindDefine
	public class COrganKindDefine : CBaseControllerEx
	{
		private COrganKindManager m_OrganKindManager =null;

		public long RID
		{
			get
			{
				return ExConvert.ToInt64(Row[TOrganKindDefine.RID]);
			}
			set
			{
				Row[TOrganKindDefine.RID] = value;
			}
		}

		public long SN
		{
			get
			{
				return ExConvert.ToInt64(Row[TOrganKindDefine.SN]);
			}
			set
			{
				Row[TOrganKindDefine.SN] = value;
			}
		}

		public string KindCode
		{
			get
			{
				return Row[TOrganKindDefine.KindCode].ToString();
			}
			set
			{
				Row[TOrganKindDefine.KindCode] = value;
			}
		}

		public string Name
		{
			get
			{
				return Row[TOrganKindDefine.Name].ToString();
			}
			set
			{
				Row[TOrganKindDefine.Name] = value;
			}
		}

		public string Remark
		{
			get
			{
				return Row[TOrganKindDefine.Remark].ToString();
			}
			set
			{
				Row[TOrganKindDefine.Remark] = value;
			}
		}
		public COrganKindDefine()
		{
		}
		public COrganKindDefine(ISysConfigRole ASysConfigRole, COrganKindManager AOrganKindManager)
		{
			m_OrganKindManager = AOrganKindManager;
		}
		/// <summary>
		/// Copies the RID, KindCode, Name and Remark columns from ARow into this object's own Row.
		/// </summary>
		public override void RowToObject(DataRow ARow)
		{
			Row[TOrganKindDefine.RID] = ARow[TOrganKindDefine.RID];
			Row[TOrganKindDefine.KindCode] = ARow[TOrganKindDefine.KindCode];
			Row[TOrganKindDefine.Name] = ARow[TOrganKindDefine.Name];
			Row[TOrganKindDefine.Remark] = ARow[TOrganKindDefine.Remark];
		}
		/// <summary>
		/// Only Name and Remark are taken from the source. RID, SN and KindCode keep their current
		/// values.
		/// </summary>
		public void ConvertDataToObject(SOrganKind ASource)
		{
			this.Name = ASource.Name;
			this.Remark = ASource.Remark;
		}
	}//public class COrganKindDefine : CBaseControllerEx
}
