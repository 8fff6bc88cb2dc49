/*
 * Represents one link between an area and a server, stored as a row holding RID, SN, AreaID and
 * ServeID. The descriptive properties are read through the CServerDefine and CAreaDefine objects
 * attached by SetServerDefine and SetAreaDefine. Child servers of the link are created, found and
 * deleted through a CServerStructManager taken from the shared manager table, and
 * GetChildServerList fills m_ChildServerList from it. CancelEdit and Refresh clear that list and
 * reset its load flag, then forward the same call to the manager.
 */
using System;
using System.Data;
using System.IO;
using System.Xml.Schema;
using quaveTia.Common;
using quaveTia.Common.Data;

namespace Albelia.Common.Client
{
	/// <summary>
	/// 大区和服务器关系定义
	/// </summary>
	public class CAreaServerRelationDefine : CBaseControllerEx
	{
		#region variable

		/// <summary>
		/// 服务器管理
		/// </summary>
		private CServerStructManager m_ServerStructManager;

		private CServerDefine m_ServerDefine;

		private CAreaDefine m_AreaDefine;

        private bool m_IsLoadedChildServer;

	    #endregion

		#region "属性"

        /// <summary>
        /// 关系编号
        /// </summary>
        public long RID
        {
            get
            {
                return ExConvert.ToInt64(this.Row[TAreaAndServerRelation.RID]);
            }
            set
            {
                this.Row[TAreaAndServerRelation.RID] = value;
            }
        }

        /// <summary>
        /// 序号
        /// </summary>
        public long SN
        {
            get
            {
                return ExConvert.ToInt64(this.Row[TAreaAndServerRelation.SN]);
            }
            set
            {
                this.Row[TAreaAndServerRelation.SN] = value;
            }
        }

		/// <summary>
		/// 区域编号
		/// </summary>
		public int AreaID
		{
			get
			{
                return ExConvert.ToInt32(this.Row[TAreaAndServerRelation.AreaID]);
			}
			set
			{
                this.Row[TAreaAndServerRelation.AreaID] = value;
			}
		}

		/// <summary>
		/// 服务器编号
		/// </summary>
        public int ServeID
		{
			get
			{
                return ExConvert.ToInt32(this.Row[TAreaAndServerRelation.ServeID]);
			}
			set
			{
                this.Row[TAreaAndServerRelation.ServeID] = value;
			}
		}

		/// <summary>
		/// 区域名称
		/// </summary>
		public string AreaName
		{
            // This property and the server-backed ones below dereference the attached definitions,
            // so SetAreaDefine or SetServerDefine must be called before they are read.
            get { return this.m_AreaDefine.Name; }
		}

		/// <summary>
		/// 是否默认
		/// </summary>
		public bool IsDefault
		{
			get
			{
				return this.m_ServerDefine.IsDefault;
			}
		}

		/// <summary>
		/// 服务器标识
		/// </summary>
		public string ServerKey
		{
            get { return this.m_ServerDefine.ServerKey; }
		}

		/// <summary>
		/// 协议类型
		/// </summary>
		public string Protocol
		{
			get
			{
				return this.m_ServerDefine.Protocol;
			}
		}

		/// <summary>
		/// IP地址
		/// </summary>
		public string IP
		{
			get
			{
				return this.m_ServerDefine.IP;
			}
		}
		
		/// <summary>
		/// 端口
		/// </summary>
		public string Port
		{
            get { return this.m_ServerDefine.Port; }
		}

        /// <summary>
        /// URL地址
        /// </summary>
        public string URL
        {
            get { return this.m_ServerDefine.URL; }
        }

		/// <summary>
		/// 描述
		/// </summary>
		public string Description
		{
			get
			{
				return this.m_ServerDefine.Description;
			}
		}
		
		/// <summary>
		/// 备注
		/// </summary>
		public string Remark
		{
			get
			{
                return this.m_ServerDefine.Remark;
			}
		}
		
		/// <summary>
		/// 服务器类型
		/// </summary>
		public int Type
		{
			get
			{
                return this.m_ServerDefine.Type;
			}
		}
		
        /// <summary>
        /// 特殊功能类型
        /// </summary>
        public int PlatformType
        {
            get
            {
                return this.m_ServerDefine.PlatformType;
            }
        }
			

		public bool IsLoginServer
		{
			get
			{
				return this.m_ServerDefine.IsLoginServer;
			}
		}

		
		#endregion "属性"

		#region variable define

		/// <summary>
		/// 区域名称
		/// </summary>
		private string m_AreaName = string.Empty;

		/// <summary>
		/// 服务器IP
		/// </summary>
		private string m_ServerIP = string.Empty;


		/// <summary>
		/// Created with the instance, so GetChildServerList returns a list, possibly empty, even
		/// when no manager was supplied.
		/// </summary>
		private CServerStructList m_ChildServerList = new CServerStructList();

		#endregion variable define

		#region construct

		public CAreaServerRelationDefine()
			: base()
		{
		}

		public CAreaServerRelationDefine(ISysConfigRole ASysConfigRole, System.Collections.Hashtable AChildManager)
			: base(ASysConfigRole)
		{
			// The manager is looked up by TServerStructDefine.TableName. A missing key gives null
			// from the Hashtable, and then AddChild returns null and the delete methods return
			// false.
			this.m_ServerStructManager = (CServerStructManager)AChildManager[TServerStructDefine.TableName];
		}

		#endregion

		public  void SetServerDefine(CServerDefine AServerDefine)
		{
			this.m_ServerDefine = AServerDefine;
		}

        public void SetAreaDefine(CAreaDefine AreaDefine)
        {
            this.m_AreaDefine = AreaDefine;
        }


		public CServerStructDefine AddChild(CServerDefine AServerDefine)
		{
			CServerStructDefine result = null;

			if (this.m_ServerStructManager != null)
			{
				// The new child is created by the manager and keyed to the server's ServeID; it is
				// not added to m_ChildServerList here.
				result = this.m_ServerStructManager.Create();
				result.SetServerDefine(AServerDefine);
				result.ChildServerID = AServerDefine.ServeID;
			}

			return result;
		}

		public bool DeleteChild(CServerStructDefine AChildServer)
		{
			bool result = false;

			if (this.m_ServerStructManager != null)
			{
				result = this.m_ServerStructManager.Delete(AChildServer);
				// The local list changes only when the manager reports that the delete succeeded.
				if (result)
				{
					this.m_ChildServerList.Remove(AChildServer);
				}
			}

			return result;
		}

		public bool DeleteAllChild()
		{
			bool result = false;

			if (this.m_ServerStructManager != null)
			{
				// result keeps only the last Delete outcome, so an empty list yields false. The
				// list is cleared whatever the individual results were.
				foreach (CServerStructDefine item in this.m_ChildServerList)
				{
					result = this.m_ServerStructManager.Delete(item);
				}
				this.m_ChildServerList.Clear();
			}

			return result;
		}

		public CServerStructList GetChildServerList()
		{
			if (!m_IsLoadedChildServer && this.m_ServerStructManager != null)
			{
				// Children are fetched by this link's AreaID and ServeID into m_ChildServerList,
				// which is passed by ref.
				this.m_ServerStructManager.GetChildServer(this.AreaID, this.ServeID, ref this.m_ChildServerList);
			}

			return this.m_ChildServerList;
		}

		public CServerStructDefine FindChildServer(long ARID)
		{
			// Searches the manager by RID rather than m_ChildServerList.
			return this.m_ServerStructManager.Find(ARID);
		}
		
		public override void CancelEdit()
		{
			base.CancelEdit();
			// Clearing the children and the flag makes the next GetChildServerList ask the manager
			// again after the edit is discarded.
			this.m_IsLoadedChildServer = false;
			this.m_ChildServerList.Clear();
			this.m_ServerStructManager.CancelEdit();
		}

		public override void Refresh()
		{
			base.Refresh();
			this.m_IsLoadedChildServer = false;
			this.m_ChildServerList.Clear();
			this.m_ServerStructManager.Refresh();
		}

		/// <summary>
        /// 把一个dataRow的数据写到该对象里
		/// </summary>
		/// <param name="ARow"></param>
		public override void RowToObject(DataRow ARow)
		{
            this.Row[TAreaAndServerRelation.RID] = ARow[TAreaAndServerRelation.RID];
            // SN is not copied from the source row. The next sequence number from this row's own
            // ExDataTable is used instead, so the row must belong to an ExDataTable.
            this.Row[TAreaAndServerRelation.SN] = ((ExDataTable)this.Row.Table).GetSn(TAreaAndServerRelation.SN);
            this.Row[TAreaAndServerRelation.AreaID] = ARow[TAreaAndServerRelation.AreaID];
            this.Row[TAreaAndServerRelation.ServeID] = ARow[TAreaAndServerRelation.ServeID];
		}
		
	}
}
