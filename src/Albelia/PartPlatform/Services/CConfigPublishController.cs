/*
 * Serves configuration publish requests: each of the five request methods unpacks the caller's
 * system data, does one query through the base class or a lazily created
 * CConfigDataPublishManager, and packs any error back into the system data. All five keep the same
 * order: BeginTransactSystemData, then the work inside a using block on m_DataSvc, then any
 * exception passed to ErrorTransact, then EndTransactSystemData in finally. The manager is built
 * once per controller from the base controller's m_SysConfigRole and m_DataSvc.
 */
using System;

using Albelia.PartPlatform.Common.Interfaces;

using quaveTia.Common;
using quaveTia.Common.Data;

namespace Albelia.PartPlatform.Services
{
	public class CConfigPublishController : CBasePublishController, IConfigPublishService
	{
		/// <summary>
		/// Created on first use by FindPublishManager and reused for later calls on this
		/// controller.
		/// </summary>
		private CConfigDataPublishManager m_PublishManager;

		public CConfigPublishController()
		{ }

		protected CConfigDataPublishManager FindPublishManager()
		{
			// InitService receives the m_SysConfigRole and m_DataSvc that the base controller
			// holds at the moment of first use.
			if (m_PublishManager == null)
			{
				m_PublishManager = new CConfigDataPublishManager();
				m_PublishManager.InitService(m_SysConfigRole, m_DataSvc);
			}
			return m_PublishManager;
		}

		public byte[] GetTableList(ref byte[] ASysData)
		{
			byte[] result = null;
			try
			{
				base.BeginTransactSystemData(ASysData);
				using (m_DataSvc)
				{
					// Filtered by CGlobalDefine.ConfigFilterTable; stays null if an exception is
					// caught.
					result = base.GetTableList(CGlobalDefine.ConfigFilterTable);
				}
			}
			catch (Exception E)
			{
				ErrorTransact(E, ref base.m_ErrorObj);
			}
			finally
			{
				// Runs even after an exception, so ASysData is always replaced with system data
				// built from m_ErrorObj.
				ASysData = base.EndTransactSystemData(m_ErrorObj);
			}
			return result;
		}

		public bool GetUpdateAmount(string ABrandID, ref byte[] AData, ref byte[] ASysData)
		{
			bool Result = false;
			try
			{
				base.BeginTransactSystemData(ASysData);
				CConfigDataPublishManager publishManager = this.FindPublishManager();
				if (publishManager != null)
				{
					using (m_DataSvc)
					{
						// Result is only assigned here, so any caught exception leaves it false.
						Result = publishManager.GetUpdateAmount(ABrandID, ref AData);
					}
				}
			}
			catch (Exception E)
			{
				ErrorTransact(E, ref base.m_ErrorObj);
			}
			finally
			{
				ASysData = base.EndTransactSystemData(m_ErrorObj);
			}
			return Result;
		}

		public bool GetUpdateAmount(ref byte[] AData, ref byte[] ASysData)
		{
			bool Result = false;
			try
			{
				base.BeginTransactSystemData(ASysData);
				CConfigDataPublishManager publishManager = this.FindPublishManager();
				if (publishManager != null)
				{
					using (m_DataSvc)
					{
						// Same flow as the brand overload, but the manager's call takes no brand
						// ID.
						Result = publishManager.GetUpdateAmount(ref AData);
					}
				}
			}
			catch (Exception E)
			{
				ErrorTransact(E, ref base.m_ErrorObj);
			}
			finally
			{
				ASysData = base.EndTransactSystemData(m_ErrorObj);
			}
			return Result;
		}

		public byte[] RequestData(string ABrandID, 
			ref byte[] ARequestData, ref byte[] ASysData)
		{
			byte[] result = null;
			try
			{
				base.BeginTransactSystemData(ASysData);
				CConfigDataPublishManager publishManager = this.FindPublishManager();
				if (publishManager != null)
				{
					using (m_DataSvc)
					{
						// The returned bytes are the manager's source data for this brand; null
						// when an exception is caught.
						result = publishManager.GetSourceData(ABrandID, ref ARequestData);
					}
				}
			}
			catch (Exception E)
			{
				ErrorTransact(E, ref base.m_ErrorObj);
			}
			finally
			{
				ASysData = base.EndTransactSystemData(m_ErrorObj);
			}
			return result;
		}

		public byte[] RequestData(ref byte[] ARequestData, ref byte[] ASysData)
		{
			byte[] result = null;
			try
			{
				base.BeginTransactSystemData(ASysData);
				CConfigDataPublishManager publishManager = this.FindPublishManager();
				if (publishManager != null)
				{
					using (m_DataSvc)
					{
						result = publishManager.GetSourceData(ref ARequestData);
					}
				}
			}
			catch (Exception E)
			{
				ErrorTransact(E, ref base.m_ErrorObj);
			}
			finally
			{
				ASysData = base.EndTransactSystemData(m_ErrorObj);
			}
			return result;
		}
	}
}
