/*
 * Represents one system option stored in a data row and identified by Code, together with the
 * group-policy versions belonging to it. Versions are created, added, saved and deleted through
 * the CAccountGPVersionManager taken from the manager table under the version table name. GetList
 * loads this option's versions once, filtered by Code, and keeps them until CancelEdit.
 */
using System.Data;
using System.Collections;
using quaveTia.Common;

namespace Albelia.Common.Client
{
	/// <summary>
	/// CSystemOptionalDefine 的摘要说明。
	/// </summary>
	public class CSystemOptionalDefine : CBaseControllerEx 
	{
		private CAccountGPVersionManager m_GPVersionManager;

		public long RID
		{
			get
			{
				return ExConvert.ToInt64(Row[A_SystemOptionalTable.RID]);
			}
			set
			{
				Row[A_SystemOptionalTable.RID] = value;
			}
		}

		public long SN
		{
			get
			{
				return ExConvert.ToInt64(Row["m_sn"]);
			}
			set
			{
				Row["m_sn"] = value;
			}
		}

		public int Code
		{
			get
			{
				return ExConvert.ToInt32(Row[A_SystemOptionalTable.Code]);
			}
			set
			{
				Row[A_SystemOptionalTable.Code] = value;
			}
		}

		public string Key
		{
			get
			{
				return Row[A_SystemOptionalTable.Key].ToString();
			}
			set
			{
				Row[A_SystemOptionalTable.Key] = value;
			}
		}

		public string DisplayName
		{
			get
			{
				return Row[A_SystemOptionalTable.DisplayName].ToString();
			}
			set
			{
				Row[A_SystemOptionalTable.DisplayName] = value;
			}
		}

		public bool IsGroupPolicy
		{
			get
			{
				return ExConvert.ToBoolean(Row[A_SystemOptionalTable.IsGroupPolicy]);
			}
			set
			{
				Row[A_SystemOptionalTable.IsGroupPolicy] = value;
			}
		}

		public byte[] Value
		{
			get
			{
				return (byte[])ExConvert.ToBytes(Row[A_SystemOptionalTable.Value]);
			}
			set
			{
				Row[A_SystemOptionalTable.Value] = value;
			}
		}

		private CAccountGPVersionList m_GPVersionList = new CAccountGPVersionList();
		private bool m_IsLoadedGPList;

		public CSystemOptionalDefine() : base()
		{
		}

		public CSystemOptionalDefine(ISysConfigRole ASysConfigRole, Hashtable AManagerTable)
			: base(ASysConfigRole)
		{
			// If the table has no entry under this name, the as cast leaves the field null.
			m_GPVersionManager = AManagerTable[A_GPVersionTable.TableName] as CAccountGPVersionManager;
		}

		public CAccountGPVersionDefine CreateGPVersionDefine()
		{
			CAccountGPVersionDefine obj = m_GPVersionManager.Create();
			// GroupCode is set to this option's Code, which is what QueryByOptionalCode filters
			// on.
			obj.GroupCode = Code;
			m_GPVersionList.Add(obj);
			return obj;
		}

		public bool AddGPVersionDefine(CAccountGPVersionDefine AObject)
		{
			return m_GPVersionManager.Add(AObject);
		}

		public bool SaveGpVersionDefine(CAccountGPVersionDefine AObject)
		{
			return m_GPVersionManager.Save(AObject);
		}

		//对于该接口的调用需要注意，删除时，不仅数据不能增加，尽量不要使用Remove
		//如果在一处删除了集合中的对象那么必然在另一处保存时会遗留下来该对象
		//导致在数据库中产生垃圾数据，以致于在重刷纲要时，实例化数量不对
		public bool DeleteGPVersionDefine(CAccountGPVersionDefine AObject)
		{
			// The object is removed from the local list only after the manager reports success.
			bool result = m_GPVersionManager.Delete(AObject);
			if (result)
			{
				this.m_GPVersionList.Remove(AObject);
			}
			return result;
		}

		//只有CSystemOptionalDefine对象返回的CBaseGpVersionList列表才有纲要项
		//CSystemOptionalList中获取的没有纲要项的信息
		public CAccountGPVersionList GetList()
		{
			if (!m_IsLoadedGPList)
			{
				// The list is already allocated, so the manager clears and refills it in place
				// from its cache or the service.
				m_GPVersionManager.QueryByOptionalCode(Code, ref m_GPVersionList);
				m_IsLoadedGPList = true;
			}

			return m_GPVersionList;
		}

		public CAccountGPVersionDefine GetVersionDefine(int AVersionCode)
		{
			CAccountGPVersionDefine result = null;
			// Loads the list if needed, then returns the first version with the given code, or
			// null.
			CAccountGPVersionList list = GetList();
			
			foreach(CAccountGPVersionDefine element in list)
			{
				if (element.VersionCode == AVersionCode)
				{
					result = element;
					break;
				}
			}

			return result;
		}

		public void CancelEdit()
		{
			// Clearing the list and the flag makes the next GetList ask the manager again.
			m_IsLoadedGPList = false;
			m_GPVersionList.Clear();
		}

		/// <summary>
		/// m_sn is not copied; the owner sets SN after mapping.
		/// </summary>
		public override void RowToObject(DataRow AdrCurr)
		{
			Row[A_SystemOptionalTable.RID] = AdrCurr[A_SystemOptionalTable.RID];
			Row[A_SystemOptionalTable.Code] = AdrCurr[A_SystemOptionalTable.Code];
			Row[A_SystemOptionalTable.Key] = AdrCurr[A_SystemOptionalTable.Key];
			Row[A_SystemOptionalTable.DisplayName] = AdrCurr[A_SystemOptionalTable.DisplayName];
			Row[A_SystemOptionalTable.IsGroupPolicy] = AdrCurr[A_SystemOptionalTable.IsGroupPolicy];
			Row[A_SystemOptionalTable.Value] = AdrCurr[A_SystemOptionalTable.Value];
		}
	}
}
