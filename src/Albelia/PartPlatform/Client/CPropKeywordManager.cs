/*
 * Keeps the property keywords of one brand in the inherited table. They are loaded once from
 * CPropKeywordService as a byte buffer, which ExDataTable decodes into rows. Count and
 * GetListByGroup trigger Load on first use, and Create only adds a local item with a fresh RID.
 */
using System;
using System.Collections.Generic;
using System.Data;


using Albelia.PartPlatform.Common;

using quaveTia.Common;
using quaveTia.Common.Data;
using quaveTia.Client.Common;

namespace Albelia.PartPlatform.Client
{
	public class CPropKeywordManager : CBaseClientTemplate<CPropKeyword>, IPropKeywordManager
	{
		#region private变量

		private CPropKeywordService m_Svc;
		private IBrandInfoManager m_BrandInfoManager;

		#endregion

		#region property

		/// <summary>
		/// 元素个数
		/// </summary>
		public override int Count
		{
			get
			{
				if (!this.m_IsLoaded)
				{
					Load();
				}
				return base.Count;
			}
		}

		/// <summary>
		/// 列表元素(未被删除的)
		/// </summary>
		public IPropKeyword this[int AIndex]
		{
			get
			{
				// 按索引获取对象
				IPropKeyword lkey = null;

				// A deleted or detached row is skipped by recursing to the next index, so index i
				// can return item i+1 or later, and null if only such rows remain up to the end.
				if (AIndex >= 0 && AIndex < m_DataTable.Rows.Count)
				{
					// 只返回未删除的对象
					if (base[AIndex].Row.RowState == DataRowState.Deleted ||
						base[AIndex].Row.RowState == DataRowState.Detached)
					{
						AIndex++;
						lkey = this[AIndex];
					}
					else
					{
						lkey = base[AIndex];
					}
				}
				return lkey;
			}
		}


		#endregion

		#region 构造函数

		/// <summary>
		/// 构造函数
		/// </summary>
		public CPropKeywordManager()
		{
		}

		public CPropKeywordManager(ISysConfigRole ASysConfigRole, IBrandInfoManager ABrandInfoManager,
			string ABrandID) : base("T_PropertyKeyWord", ASysConfigRole)
		{
			m_BrandInfoManager = ABrandInfoManager;
			m_BrandID = ABrandID;
			m_Svc = new CPropKeywordService(ASysConfigRole, ABrandID);

		}


		#endregion

		#region 内部接口实现

		protected override void CreateSchema()
		{
			m_DataTable.Clear();
			m_DataTable.Columns.Clear();

			m_DataTable.TableName = "T_PropertyKeyWord";
			m_DataTable.Columns.Add("m_rid", typeof(Int64));
			m_DataTable.Columns.Add("m_group_id", typeof(string));
			m_DataTable.Columns.Add("m_keyword", typeof(string));


			// set the primary key column
			m_DataTable.PrimaryKey = new DataColumn[] { m_DataTable.Columns["m_rid"] };
		}


		protected override CPropKeyword CreateCtrlItem()
		{
			CPropKeyword AObject = new CPropKeyword(m_SysConfigRole, this.m_BrandID);
			NewItem(AObject);

			// The RID comes from GetNewID and is local only; nothing is sent to the service here.
			AObject.RID = GetNewID("m_rid");

			AddItem(AObject);

			return AObject;
		}

		#endregion

		#region 实现接口
		/// <summary>
		/// 增加关键字对象
		/// </summary>
		/// <returns>成功返回接口，不成功返回空</returns>
		public IPropKeyword Create()
		{
			return this.CreateCtrlItem();
		}


		/// <summary>
		/// 装载关键字
		/// </summary>
		public void Load()
		{
			if (!m_IsLoaded)
			{
				byte[] AData = m_Svc.Load();
				if (AData != null)
				{
					CPropKeyword lCtrl = null;
					ExDataTable lDataTable = new ExDataTable();
					lDataTable.Vdata = AData;
					foreach (DataRow lRow in lDataTable.Rows)
					{
						lCtrl = new CPropKeyword(m_SysConfigRole, this.m_BrandID);
						NewItem(lCtrl);
						lCtrl.RowToObject(lRow);
						AddItem(lCtrl);
					}
				}
				// Runs even when the service returned no data, and the flag is then set, so an
				// empty load is not retried.
				AcceptChanges();

				m_IsLoaded = true;
			}
		}

		/// <summary>
		/// 根据关键字组获取对应的所有关键字
		/// </summary>
		/// <param name="AGroupID">关键字组ID</param>
		/// <returns>关键字列表</returns>
		public IPropKeywordList GetListByGroup(string AGroupID)
		{

			if (!m_IsLoaded)
			{
				Load();
			}
			CPropKeywordList lList = new CPropKeywordList();
			// The filter matches m_group_id exactly; the matching objects from Find are copied
			// into a new list, so an unknown group gives an empty list.
			string lFilter = string.Format("{0} = '{1}'", "m_group_id", AGroupID);
			
			List<CPropKeyword> PropList = Find(lFilter);

			if (PropList != null && PropList.Count > 0)
			{
				foreach (CPropKeyword lAdd in PropList)
				{
					lList.Add(lAdd);
				}
			}

			return lList;
		}

		#endregion
	}
}
