/*
 * Saves a component table on a background thread and reports the outcome through a callback.
 * SaveData stores the table and callback in instance fields, registers a thread state under the
 * new thread's ID and starts the thread. The thread calls the part service's AddComponent with the
 * table bytes, then invokes the callback asynchronously with the result and the thread ID. When
 * the part service is configured as a local business component, the constructor gives it a private
 * data service built from the configured database info.
 */
using System;
using System.Threading;
using System.Runtime.CompilerServices;
using System.Runtime.Remoting.Lifetime;
using System.Runtime.Remoting.Messaging;

using Albelia.BizPlatform.Client;
using Albelia.BizPlatform.Client.Services;
using Albelia.BizPlatform.Common;
using Albelia.BizPlatform.Common.Interfaces;
using quaveTia.Client.Common;
using quaveTia.Common;
using quaveTia.Common.Data;

namespace Albelia.BizPlatform.Client.Services
{
	/// <summary>
	/// 文档客户端服务
	/// </summary>
	internal class CWorkThread : CBaseClientManager
	{
	    /// <summary>
	    /// Set by SaveData through the thread manager; its ThreadID is passed to the callback.
	    /// </summary>
	    private CThreadState					m_ThreadState = null;
		private CThreadStateManager				m_ThreadManager = null;
		private	IPartService					m_PartServ = null;

		private SaveCompletedBackCall			SaveCompleted = null;
		private ExDataTable						m_ComponentTable = null;
		/// <summary>
		/// Static, so callback dispatch is serialised across all instances.
		/// </summary>
		static private	readonly	object		m_obj = new object();

		// 构造，
		internal CWorkThread(ISysConfigRole ASysConfigRole, CThreadStateManager AThreadManager) :
						base(ASysConfigRole, null)
		{
			m_ThreadManager = AThreadManager;

			m_PartServ = (IPartService)GetServiceObject(typeof(IPartService));

            CRemoteObjectConfig LRemoteObjConfig = GetRemoteObjectConfig(typeof(IPartService));
			// Only a local business-tier service gets its own data access here; base.GetDataSvc is
			// called, not this class's override.
			if (LRemoteObjConfig.ObjectType == ServiceComponentType.Local && LRemoteObjConfig.ServiceType == EServiceType.Biz)
		    {
				m_DataSvc = base.GetDataSvc(ASysConfigRole, LRemoteObjConfig, ref m_ErrorObj) ;
				m_PartServ.InitService(ASysConfigRole, m_DataSvc) ;
		    }
		}

		// 获取数据资源配置信息
		public override CDBInfo GetDBInfo(CRemoteObjectConfig ARemoteObjConfig)
		{
            CDBInfo DBInfo = null;
			// Falls back to the application's database info when the object config has none.
			if (ARemoteObjConfig.DBInfo == null)
			{
				DBInfo = ARemoteObjConfig.AppConfigManager.DBInfo;
			}
			else
			{
				DBInfo = ARemoteObjConfig.DBInfo;
			}
			return DBInfo;
		}

		// 获取私有数据服务
		protected override IDataAccess GetDataSvc(ISysConfigRole ASysConfigRole, CRemoteObjectConfig ARemoteObjConfig, ref IErrorMsg AErrorObj)
		{
			CDBInfo ADBInfo = null;

			// 客户端创建私有数据服务
			if (m_DataSvc == null && ASysConfigRole.AppRole.AppType != EAppType.BizServer)
			{
				ADBInfo = GetDBInfo(ARemoteObjConfig) ;
				m_DataSvc = m_SysConfigRole.AppRole.DataSvcManager.CreatePrivateDataSvc(m_SysConfigRole.AppName, ADBInfo.DBName, ADBInfo.ConnectionString,
									ADBInfo.DBMSID, false, ref AErrorObj) ;
			}

			return m_DataSvc;
		}

		// 作业结束通知事件
		protected virtual void Completed(bool IsOk)
		{
			lock (m_obj)
			{
				AsyncCallback LCb = new AsyncCallback(CallResults); 
				object LState = new object();
				// BeginInvoke runs the callback on a pool thread with the result and this thread's
				// ID, and CallResults completes the call. SaveData must have set SaveCompleted
				// first.
				SaveCompleted.BeginInvoke(IsOk, m_ThreadState.ThreadID, LCb, LState);
			}
		}

		[OneWay]
		public void CallResults(IAsyncResult ar)
		{
			SaveCompletedBackCall LRtCaller = (SaveCompletedBackCall)((AsyncResult)ar).AsyncDelegate; 
			// EndInvoke completes the asynchronous call and rethrows any exception the callback
			// threw.
			LRtCaller.EndInvoke(ar);
			return;
		}

		internal void SaveData(ExDataTable ATable, SaveCompletedBackCall ASaveCallBack)
		{
		    // The worker reads the table and callback from instance fields, so a second SaveData
		    // before the first worker reads them replaces what it saves and whom it reports to.
		    SaveCompleted = ASaveCallBack;
			m_ComponentTable = ATable;

			ThreadStart entry = new ThreadStart(StartRequest); 
			Thread newThread = new Thread(entry); 

			newThread.Priority = ThreadPriority.Normal;
			newThread.IsBackground = true;
			newThread.Name = "SaveDataThread";
			// The state is registered before Start, so it exists by the time Completed reads
			// m_ThreadState.
			m_ThreadManager.CreateState(newThread.ManagedThreadId, out m_ThreadState);
			newThread.Start();
		}

		private void StartRequest ()
		{
			Thread LTd = Thread.CurrentThread;
			// Runs on the worker thread; the callback fires whether the save succeeded or not.
			bool bResult = this.SaveComponentData();
			this.Completed(bResult);
		}

		private bool SaveComponentData()
		{
			bool bResult= false;

			GetErrorObj(ref m_ErrorObj) ;

			Type LComponentManage = typeof(IPartService);
			byte[] LSysData = GetSysData(LComponentManage);
			try
			{
				byte[] LByteArray = m_ComponentTable.Vdata ;
				// Any exception is swallowed and the save reports false; the system data blob is
				// still returned in finally.
				bResult = m_PartServ.AddComponent(LByteArray,ref LSysData);
			}
			catch (System.Exception)
			{
			}
			finally
			{
				TransactSysData(LComponentManage, LSysData);
			}
			return bResult;
		}

	}
}
