/*
 * Publishes one brand's factory data through two publish/subscribe service pairs: a brand
 * partition pair and a price version pair. PublishData resolves all four services and registers
 * both pairs. It then hands them one at a time to a shared CBrandDataSync. After each publish
 * starts, the calling thread blocks on a ManualResetEvent until OnPublishCompleted signals it,
 * then resets the event for the next pair. Errors are recorded and the result travels back through
 * the system data byte array.
 */
using quaveTia.Common;
using quaveTia.Common.Data;
using quaveTia.Common.Services;
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Threading;
using Albelia.PartPlatform.Common.Interfaces;

namespace Albelia.PartPlatform.Services
{
	public class CFactoryDataPublishController : CBasePublishController, Albelia.PartPlatform.Common.Interfaces.IFactoryDataPublishService, quaveTia.Common.IService
	{
		/// <summary>
		/// Static, so one lock object is shared by every instance; it only guards the Set in
		/// OnPublishCompleted.
		/// </summary>
		private static readonly object m_obj;

		private List<SDataSyncService> m_DataSyncServices;

		/// <summary>
		/// Starts unsignalled; _StartDataPublish waits on it and OnPublishCompleted releases it.
		/// </summary>
		private ManualResetEvent m_MuntextEvent;

		/// <summary>
		/// Created on the first GetSvc call from m_SysConfigRole, then reused by every later
		/// publish of this object.
		/// </summary>
		private CBrandDataSync m_Svc;


		static CFactoryDataPublishController()
		{
			CFactoryDataPublishController.m_obj = new object();
		}

		public CFactoryDataPublishController()
		{
			this.m_MuntextEvent = new ManualResetEvent(false);
			this.m_IsOutputLog = true;
		}

		private IFactoryPartitionSubscribeService GetBrandDataSubscribeSvc()
		{
			IFactoryPartitionSubscribeService server = (IFactoryPartitionSubscribeService)this.GetServiceObject(typeof(IFactoryPartitionSubscribeService));
			this.WriteErrorLog("GetBrandDataSubscribeSvc ");
			return server;
		}

		private IFactoryBrandDataVersionPublishService GetPartitionPublishSvc()
		{
			IFactoryBrandDataVersionPublishService server = (IFactoryBrandDataVersionPublishService)this.GetServiceObject(typeof(IFactoryBrandDataVersionPublishService));
			this.WriteErrorLog("GetPartitionPublishSvc ");
			return server;
		}

		private ManualResetEvent GetMutexEvent()
		{
			if (this.m_MuntextEvent == null)
			{
				this.m_MuntextEvent = new ManualResetEvent(false);
			}
			return this.m_MuntextEvent;
		}

		private IFactoryPriceVersionPublishService GetPriceVersionPublishSvc()
		{
			IFactoryPriceVersionPublishService server = (IFactoryPriceVersionPublishService)this.GetServiceObject(typeof(IFactoryPriceVersionPublishService));
			this.WriteErrorLog("GetPriceVersionPublishSvc ");
			return server;
		}

		private IFactoryPriceDataSubscribeService GetPriceVersionSubscribeSvc()
		{
			IFactoryPriceDataSubscribeService server = (IFactoryPriceDataSubscribeService)this.GetServiceObject(typeof(IFactoryPriceDataSubscribeService));
			this.WriteErrorLog("GetPriceVersionSubscribeSvc ");
			return server;
		}

		private CBrandDataSync GetSvc()
		{
			if (this.m_Svc == null)
			{
				this.m_Svc = new CBrandDataSync(this.m_SysConfigRole);
			}
			return this.m_Svc;
		}

		/// <summary>
		/// Returns true only if every registered pair published; a failure stops the loop and
		/// leaves AMessage holding that call's message.
		/// </summary>
		private bool _StartDataPublish(string ABrandID, out string AMessage)
		{
			bool flag = false;
			AMessage = string.Empty;
			if (this.m_DataSyncServices.Count <= 0)
			{
				// PublishData catches this exception and records it through ErrorTransact.
				throw new Exception(base.GetLocalString("没有注册发布服务器"));
			}
			CBrandDataSync brandDataSync = this.GetSvc();
			if (brandDataSync != null)
			{
				OnNextPublishEvent onNextPublishEvent = new OnNextPublishEvent(this.OnPublishCompleted);
				for (int index = 0; index < this.m_DataSyncServices.Count; index++)
				{
					SDataSyncService item = this.m_DataSyncServices[index];
					brandDataSync.RegisterDataSyncService(item);
					if (!brandDataSync.PublishFactoryBrandData(ABrandID, onNextPublishEvent, out AMessage))
					{
						flag = false;
						break;
					}
					ManualResetEvent mutexEvent = this.GetMutexEvent();
					// Blocks until OnPublishCompleted runs. Resetting afterwards makes the next
					// pair wait for its own completion instead of passing straight through.
					mutexEvent.WaitOne();
					mutexEvent.Reset();
					flag = true;
				}
			}
			return flag;
		}

		int quaveTia.Common.IService.Nothing()
		{
			return base.Nothing();
		}

		/// <summary>
		/// Passed to PublishFactoryBrandData as the completion callback. It must run once per pair,
		/// or _StartDataPublish waits forever.
		/// </summary>
		public void OnPublishCompleted()
		{
			lock (CFactoryDataPublishController.m_obj)
			{
				ManualResetEvent mutexEvent = this.GetMutexEvent();
				mutexEvent.Set();
			}
		}

		/// <summary>
		/// Returns false when a service cannot be resolved, a publish fails or an exception is
		/// caught. In every case ASysData is rewritten with the outcome.
		/// </summary>
		public bool PublishData(string ABrandID, ref byte[] ASysData)
		{
			bool flag = false;
			string message = string.Empty;
			try
			{
				try
				{
					this.m_BrandID = ABrandID;
					// only this publish's pair of services: the object serves every publish
					this.m_DataSyncServices = null;
					base.BeginTransactSystemData(ASysData);
					// The using block disposes m_DataSvc when it ends.
					using (IDataAccess dataSvc = this.m_DataSvc)
					{
						this.WriteErrorLog("PublishData 1");
						SDataSyncService brandSyncService = new SDataSyncService()
						{
							PublishSvc = this.GetPartitionPublishSvc(),
							SubscribeSvc = this.GetBrandDataSubscribeSvc()
						};
						SDataSyncService priceSyncService = new SDataSyncService()
						{
							PublishSvc = this.GetPriceVersionPublishSvc(),
							SubscribeSvc = this.GetPriceVersionSubscribeSvc()
						};
						// Publishing runs only when CheckMethodParameters accepts all four
						// resolved service objects; otherwise flag stays false.
						if (CCommonOperation.CheckMethodParameters(new object[]
						{
							brandSyncService.PublishSvc,
							brandSyncService.SubscribeSvc,
							priceSyncService.PublishSvc,
							priceSyncService.SubscribeSvc
						}))
						{
							this.RegisterDataSyncService(brandSyncService);
							this.RegisterDataSyncService(priceSyncService);
							this.WriteErrorLog("PublishData 2");
							flag = this._StartDataPublish(ABrandID, out message);
							this.WriteErrorLog("PublishData 3");
						}
					}
				}
				catch (Exception exception)
				{
					this.ErrorTransact(exception, ref this.m_ErrorObj);
					this.WriteErrorLog("PublishData 4");
				}
			}
			finally
			{
				// Any publish message is added as an ErrorMessage property before the transaction
				// ends, so it is carried in the returned ASysData.
				if (!string.IsNullOrEmpty(message))
				{
					base.DataWrapSvc.AddSysDataProperty("ErrorMessage", message);
				}
				ASysData = this.EndTransactSystemData(this.m_ErrorObj);
				this.WriteErrorLog("PublishData 5");
			}
			return flag;
		}

		/// <summary>
		/// Creates the list on first use and skips a pair the list already contains, so registering
		/// the same pair twice has no effect.
		/// </summary>
		internal void RegisterDataSyncService(SDataSyncService ADataSyncService)
		{
			if (this.m_DataSyncServices == null)
			{
				this.m_DataSyncServices = new List<SDataSyncService>();
			}
			if (!this.m_DataSyncServices.Contains(ADataSyncService))
			{
				this.m_DataSyncServices.Add(ADataSyncService);
			}
		}
	}
}
