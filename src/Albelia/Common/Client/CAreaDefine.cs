/*
 * Represents one area row and is the parent through which its cities and its area-to-server
 * relations are reached. The city and relation managers are supplied at construction. Child lists
 * are loaded from those managers lazily on first request, guarded by two loaded flags. CancelEdit,
 * Refresh and their area-server variants reset the flags and clear the lists, so the next request
 * reloads instead of reusing stale children.
 */
using System;
using System.Collections;
using System.Data;

using quaveTia.Common;
using quaveTia.Common.Data;
using quaveTia.Common.Interfaces;

namespace Albelia.Common.Client
{
	public class CAreaDefine : CBaseControllerEx
    {
        #region 数据成员

        private CCityList m_CityList = new CCityList();
        private CCityManager m_CityManager;

        private CAreaServerRelationList m_ServerList = new CAreaServerRelationList();
        private CAreaServerRelationManager m_AreaServerSvc;

        /// <summary>
        /// Each flag is set once its list has been requested, even if the manager returned nothing.
        /// An empty area therefore does not query again until CancelEdit or Refresh clears the
        /// flag.
        /// </summary>
        private bool m_IsLoadedCity;
        private bool m_IsLoaddeServer;
        #endregion

		#region 属性

		public bool IsModified
		{
			get
			{
				return m_CityManager.IsModified;
			}
		}

		public int ChildCount
		{
			get
			{
				// An empty list triggers GetCityList. Once m_IsLoadedCity is set, that call
				// returns the cached list, so an area with no cities reports 0 without asking the
				// manager again.
				if ((m_CityList == null) || (m_CityList.Count == 0))
				{
					GetCityList();
				}

				return m_CityList.Count;
			}
		}

		/// <param name="AIndex">索引</param>
		public CCityDefine this[Int32 AIndex]
		{
			get
			{
				// A negative index returns null. The list is not loaded here, so read ChildCount
				// or call GetCityList first.
				if (AIndex >= 0)
				{
					return  m_CityList[AIndex];
				}
				else
				{
					return null;
				}
			}
		}

        public Int64 RID
        {
            get { return ExConvert.ToInt64(Row[TAreaDefine.RID]); }
            set { Row[TAreaDefine.RID] = value; }
        }

        /// <summary>
        /// 用于在服务端检索的序列号
        /// </summary>
        public Int64 SN
        {
            get { return ExConvert.ToInt64(Row[TAreaDefine.SN]); }
            set { Row[TAreaDefine.SN] = value; }
        }


        public Int32 AreaID
        {
            get { return ExConvert.ToInt32(Row[TAreaDefine.AreaID]); }
            set { Row[TAreaDefine.AreaID] = value; }
        }

		public Int32 CountryID
		{
			get { return ExConvert.ToInt32(Row[TAreaDefine.CountryID]); }
			set { Row[TAreaDefine.CountryID] = value; }
		}


        public string Name
        {
			get { return Row[TAreaDefine.Name].ToString(); }
			set { Row[TAreaDefine.Name] = value; }
        }

		public string Remark
        {
			get { return Row[TAreaDefine.Remark].ToString(); }
			set { Row[TAreaDefine.Remark] = value; }
        }
		#endregion

        #region 构造

        public CAreaDefine()
        {
		}


		/// <summary>
		/// The city manager is taken from the shared manager table under the city table name. No
		/// other entry of that table is used here.
		/// </summary>
		public CAreaDefine(ISysConfigRole ASysConfigRole, CAreaServerRelationManager AAreaServerSvc , Hashtable AManagerTable) : base(ASysConfigRole)
			{
			m_AreaServerSvc = AAreaServerSvc;
			m_CityManager = (CCityManager) AManagerTable[TCityDefine.TableName];
        }

        #endregion

        #region 接口

		public CCityDefine AddCity()
		{
			CCityDefine AObject = m_CityManager.Create(this);
			m_CityList.Add(AObject);



			return AObject;
		}

		public bool DeleteCity(CCityDefine AObject)
		{
			bool Result = m_CityManager.Delete(AObject);

			// The cached list changes only when the manager accepts the delete, so a failed delete
			// leaves the city in the list.
			if (Result == true)
			{
				m_CityList.Remove(AObject);
			}
			return Result;
		}



        public CCityList GetCityList()
        {
            if (m_IsLoadedCity == false)
            {
                // 从管理器获得对象集
                m_CityManager.QueryCityByArea(this, ref m_CityList );

                m_IsLoadedCity = true;
            }

            return m_CityList;
        }




		/// <summary>
		/// Returns null when no area-server manager was supplied. The relation is linked to both
		/// ends and given both IDs, but it is not put into m_ServerList.
		/// </summary>
		public CAreaServerRelationDefine AddAreaServer(CServerDefine AServerDefine)
		{
			CAreaServerRelationDefine Result = null;
			if (m_AreaServerSvc != null)
			{
				Result = m_AreaServerSvc.Create();
				Result.SetServerDefine(AServerDefine);
				Result.SetAreaDefine(this);

				// 设置ID
				Result.AreaID = AreaID;
				Result.ServeID = AServerDefine.ServeID;
			}

			return Result;
		}

		public bool DeleteServer(CAreaServerRelationDefine AAreaServer)
		{
			bool Result = false;
			if (m_AreaServerSvc != null)
			{
				AAreaServer.DeleteAllChild();
				Result = m_AreaServerSvc.Delete(AAreaServer);

				if (Result == true)
				{
					m_ServerList.Remove(AAreaServer);
				}
			}

			return Result;
		}


        public CAreaServerRelationList GetServerList()
        {
            if (m_IsLoaddeServer == false)
            {
			    if (m_AreaServerSvc != null)
			    {
				    // 从管理器获得对象集
				    m_AreaServerSvc.QueryByArea(this, ref m_ServerList);
			    }

                m_IsLoaddeServer = true;
            }

            return m_ServerList;
        }


        public CAreaServerRelationDefine FindAreaServer(Int64 ARID)
        {
            CAreaServerRelationDefine Result = null;
            if (m_AreaServerSvc != null)
            {
				Result = m_AreaServerSvc.Find(ARID);
            }
            return Result;
        }

		#endregion

		#region 内部接口


		
		public override void CancelEdit()
		{
			base.CancelEdit();

			// 取消级联对象的编辑

			m_CityManager.CancelEdit();
			
			// Clearing the flags together with the lists makes the next ChildCount, GetCityList or
			// GetServerList reload from the managers. The area-server manager's own edits are not
			// cancelled here; CancelAreaServerEdit does that.
			m_IsLoadedCity = false;
			m_IsLoaddeServer = false;

			m_CityList.Clear();
			m_ServerList.Clear();

		}


		public void CancelAreaServerEdit()
		{
			m_AreaServerSvc.CancelEdit();
			m_IsLoaddeServer = false;
			m_ServerList.Clear();
		}

		public override void Refresh()
		{
			base.Refresh();

			m_CityManager.Refresh();

			m_AreaServerSvc.Refresh();

			m_IsLoadedCity = false;
			m_IsLoaddeServer = false;

			m_CityList.Clear();
			m_ServerList.Clear();
		}


		public void RefreshAreaServer()
		{
			m_AreaServerSvc.Refresh();
			m_IsLoaddeServer = false;
			m_ServerList.Clear();
		}


		public override void RowToObject(DataRow ARow)
		{
			Row[TAreaDefine.RID] = ARow[TAreaDefine.RID];
			// SN is not copied from the source row. A fresh sequence number is drawn from this
			// object's own table, which must be an ExDataTable for the cast to succeed.
			Row[TAreaDefine.SN] = ((ExDataTable)Row.Table).GetSn(TAreaDefine.SN);
			Row[TAreaDefine.CountryID] = ARow[TAreaDefine.CountryID];
			Row[TAreaDefine.AreaID] = 	ARow[TAreaDefine.AreaID];
			Row[TAreaDefine.Name] =  ARow[TAreaDefine.Name];
			Row[TAreaDefine.Remark] = ARow[TAreaDefine.Remark];
		}
		#endregion
	}
}
