/*
 * Caches city records in a local table and loads them from a remote city service created on first
 * use. Load fetches all cities once, until the loaded flag is cleared. QueryCityByArea filters the
 * cache by area and fetches that area's cities when none are cached. New cities get temporary RID,
 * SN and CityID values, and UpdateID later replaces RID, CityID and AreaID with the server's
 * values.
 */
using System.Data;
using quaveTia.Common;
using quaveTia.Common.Data;

namespace Albelia.Common.Client
{
	/// <summary>
	/// CCityManager 的摘要说明。
	/// </summary>
	public class CCityManager : CBaseManagerTemplateEx<CCityDefine>
	{
		private CCityClientService m_Svc;
		private bool m_IsInit;

		#region 构造方法摘要
		public CCityManager() : base()
		{

		}

		public CCityManager(ISysConfigRole ASysConfigRole) : base(TCityDefine.TableName, ASysConfigRole)
		{

		}
		#endregion 构造方法摘要

		#region 私有方法
		private void Initialize()
		{
			if (!m_IsInit)
			{

				m_IsInit = true;
			}
		}

		private CCityClientService FindSvc()
		{
			if (m_Svc == null)
			{
				m_Svc = new CCityClientService(m_SysConfigRole);
			}

			return m_Svc;
		}
		#endregion 私有方法

		#region 基本方法
		protected override void CreateSchema()
		{
			// Rows and columns of the existing table are cleared before the schema is rebuilt,
			// with RID as primary key.
			m_DataTable.Clear();
			m_DataTable.Columns.Clear();
			m_DataTable.TableName = TCityDefine.TableName;
			m_DataTable.Columns.Add(TCityDefine.RID, typeof(long));
			m_DataTable.Columns.Add(TCityDefine.SN, typeof(long));
			m_DataTable.Columns.Add(TCityDefine.CityID, typeof(int));
			m_DataTable.Columns.Add(TCityDefine.AreaID, typeof(int));
			m_DataTable.Columns.Add(TCityDefine.Name, typeof(string));
			m_DataTable.Columns.Add(TCityDefine.ZoneCode, typeof(string));
			m_DataTable.Columns.Add(TCityDefine.PostalCode, typeof(string));
			m_DataTable.Columns.Add(TCityDefine.Remark, typeof(string));
			SetPrimaryKey(m_DataTable, TCityDefine.RID);
		}

		protected override CCityDefine CreateCtrlItem()
		{
			Initialize();
			CCityDefine result = new CCityDefine(m_SysConfigRole);
			NewItem(result);
			result.RID = GetNewID(TCityDefine.RID);
			result.SN = GetNewID(TCityDefine.SN);
			// CityID is a local temporary value until UpdateID sets the server's m_ID.
			result.CityID = (int)GetNewID(TCityDefine.CityID);
			AddItem(result);
			return result;
		}

		public CCityDefine Create(CAreaDefine Area)
		{
			CCityDefine result = CreateCtrlItem();
			// Area must be non-null; its AreaID is set after the city has been added.
			result.AreaID = Area.AreaID;
			return result;
		}
		#endregion 基本方法

		#region 更新上送操作成功ID
		protected override void UpdateID(CCityDefine AObject, DataRow ARow)
		{
			AObject.RID = ExConvert.ToInt64(ARow["m_NewRID"]);
			AObject.CityID = ExConvert.ToInt32(ARow["m_ID"]);
			AObject.AreaID = ExConvert.ToInt32(ARow["m_ParentID"]);
			AcceptChanges(AObject);
		}
		#endregion 更新上送操作成功ID

		#region 对外方法
		/// <summary>
		/// 加载所有城市
		/// </summary>
		public void Load()
		{
			Initialize();

			if (!m_IsLoaded)
			{
				CCityClientService svc = FindSvc();
				if (svc != null)
				{
					ExDataTable table = svc.Load();
					FillData(table, null);
				}

				m_IsLoaded = true;
			}
		}

		/// <summary>
		/// 根据地域加载其下属所有城市
		/// </summary>
		/// <param name="Area">地域</param>
		/// <param name="AList">下属城市列表</param>
		public void QueryCityByArea(CAreaDefine Area, ref CCityList AList)
		{
			Initialize();

			if (AList != null)
			{
				AList.Clear();
			}

			// The area is written as a quoted literal in a DataTable.Select filter, so area 12
			// becomes = '12'.
			string expression = string.Format("{0} = '{1}'", TCityDefine.AreaID, Area.AreaID);
			DataRow[] rows = m_DataTable.Select(expression);
			// With no cached match the service is asked; if it returns rows they are merged and
			// the method calls itself to read them from the cache. If it returns nothing, the list
			// stays empty.
			if (rows.Length == 0)
			{
				CCityClientService svc = FindSvc();
				if (svc != null)
				{
					ExDataTable table = svc.QueryByArea(Area.AreaID);
					if (table != null)
						if (table.Rows.Count > 0)
						{
							FillData(table, null);
							QueryCityByArea(Area, ref AList);
							return;
						}
				}
			}

			CCityDefine newCity = null;

			// GetObject maps each row to its cached controller object, so the list holds the same
			// instances as the cache.
			foreach (DataRow row in rows)
			{
				newCity = GetObject(row);
				AList.Add(newCity);
			}
		}

		/// <summary>
		/// 根据城市编码查询某个城市
		/// </summary>
		/// <param name="ACityID"></param>
		/// <returns></returns>
		private CCityDefine Find(int ACityID)
		{
			CCityDefine result = null;

			// Returns the first cached city with this CityID, or null; the service is not queried.
			string expression = string.Format("({0} = '{1}')", TCityDefine.CityID, ACityID);

			DataRow[] rows = this.m_DataTable.Select(expression);
			if (rows.Length > 0)
			{
				result = GetObject(rows[0]);
			}

			return result;
		}
		#endregion 对外方法
	}
}
