/*
 * Represents one application record whose fields live in a data row, together with the modules
 * defined under it. Modules are created and deleted through the CAppModuleManager passed at
 * construction. GetList loads them by AppID on first use, numbers them and caches them until
 * Refresh or CancelEdit clears the loaded flag.
 */
using System;
using System.Data;
using quaveTia.Common;

namespace Albelia.Common.Client
{
	/// <summary>
	/// CAppDefine 的摘要说明。
	/// </summary>
	public class CAppDefine : CBaseControllerEx
	{
		private CAppModuleManager m_AppModuleManager;

		public int Count
		{
			get
			{
				if (m_ModuleList != null)
				{
					return m_ModuleList.Count;
				}

				return 0;
			}
		}

		/// <summary>
		/// Out-of-range indexes return null rather than throwing, and Count reports 0 when the list
		/// is null.
		/// </summary>
		public CAppModule this[int AIndex]
		{
			get
			{
				if (AIndex >= 0 && AIndex < Count)
				{
					return m_ModuleList[AIndex];
				}

				return null;
			}
		}

		public long RID
		{
			get
			{
				return ExConvert.ToInt64(Row["m_rid"]);
			}
			set
			{
				Row["m_rid"] = value;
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

		public string AppID
		{
			get
			{
				return Row["m_app_id"].ToString();
			}
			set
			{
				Row["m_app_id"] = value;
			}
		}

		public string NameCN
		{
			get
			{
				return Row["m_name_cn"].ToString();
			}
			set
			{
				Row["m_name_cn"] = value;
			}
		}

		public string NameEN
		{
			get
			{
				return Row["m_name_en"].ToString();
			}
			set
			{
				Row["m_name_en"] = value;
			}
		}

		public bool Hasmodule
		{
			get
			{
				return ExConvert.ToBoolean(Row["m_hasmodule"]);
			}
			set
			{
				Row["m_hasmodule"] = value;
			}
		}

		public string Summarize
		{
			get
			{
				return Row["m_summarize"].ToString();
			}
			set
			{
				Row["m_summarize"] = value;
			}
		}

		public byte[] GroupPolicy
		{
			get
			{
				return (byte[])ExConvert.ToBytes(Row["m_group_policy"]);
			}
			set
			{
				Row["m_group_policy"] = value;
			}
		}

		public byte[] CertificatePolicy
		{
			get
			{
				return (byte[])ExConvert.ToBytes(Row["m_certificate_policy"]);
			}
			set
			{
				Row["m_certificate_policy"] = value;
			}
		}

		public byte[] AppLicenses
		{
			get { return ExConvert.ToBytes(Row["m_attach"]); }
			set { Row["m_attach"] = value; }
		}

		private CAppModuleList m_ModuleList = new CAppModuleList();

		#region 构造方法摘要
		public CAppDefine() : base()
		{

		}

		public CAppDefine(ISysConfigRole ASysConfigRole, CAppModuleManager AAppModuleManager) : base(ASysConfigRole)
		{
			m_AppModuleManager = AAppModuleManager;
		}
		#endregion 构造方法摘要

		//通过法步管理器创建一个法步对象，并加入到本地集合中
		#region 法步管理摘要
		public CAppModule CreateModule()
		{
			// The new module takes this record's AppID and is added to the cached list at once,
			// without a reload.
			CAppModule result = m_AppModuleManager.Create();
			result.AppID = this.AppID;
			m_ModuleList.Add(result);
			return result;
		}

		//直接调用数据管理器删除对象
		public bool DeleteModule(CAppModule AModule)
		{
			// Deletion goes straight to the manager; the module is not removed from the cached
			// list here.
			return m_AppModuleManager.DeleteModule(AModule);
		}
		#endregion 法步管理摘要

		#region 获取器和属性
		//通过数据管理器获取某个业务的当前所定义的所有法步集合
		public CAppModuleList GetList()
		{
			if (!m_IsLoaded)
			{
				// The list is passed by ref, so the manager may fill it in place or replace it.
				m_AppModuleManager.GetList(AppID, ref m_ModuleList);

				// SN is renumbered from 1 in list order on each reload, so three modules get 1, 2,
				// 3. AcceptChanges then marks them unchanged, so the renumbering does not count as
				// an edit.
				int count = 0;
				foreach (CAppModule element in m_ModuleList)
				{
					element.SN = ++count;
					element.AcceptChanges();
				}

				m_IsLoaded = true;
			}

			return m_ModuleList;
		}

		public void Refresh()
		{
			m_IsLoaded = false;
		}

		public int IndexOf(CAppModule AppModule)
		{
			return m_ModuleList.IndexOf(AppModule);
		}
		#endregion 法步管理摘要

		#region 基类实现

		/// <summary>
		/// Copies the persisted columns; m_sn is not copied, so SN keeps whatever the owner set.
		/// </summary>
		public override void RowToObject(DataRow ARow)
		{
			Row["m_rid"] = ARow["m_rid"];
			Row["m_app_id"] = ARow["m_app_id"];
			Row["m_name_cn"] = ARow["m_name_cn"];
			Row["m_name_en"] = ARow["m_name_en"];
			Row["m_hasmodule"] = ARow["m_hasmodule"];
			Row["m_summarize"] = ARow["m_summarize"];
			Row["m_group_policy"] = ARow["m_group_policy"];
			Row["m_certificate_policy"] = ARow["m_certificate_policy"];
			Row["m_attach"] = ARow["m_attach"];
		}

		public void CancelEdit()
		{
			// Besides forcing the next GetList to reload, this cancels edits in the module manager
			// given at construction.
			m_IsLoaded = false;
			m_AppModuleManager.CancelEdit();
		}

		#endregion 基类实现
	}
}
