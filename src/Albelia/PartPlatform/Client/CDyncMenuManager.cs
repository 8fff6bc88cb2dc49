/*
 * Fetches a product catalog table for a brand ID from a lazily resolved
 * IProductCatalogInfoServicesV2 service. Each call passes system data for that service type by
 * reference, converts the returned bytes into an ExDataTable, sends exceptions to ErrorTransact,
 * and hands the system data back in a finally block.
 */
using System;
using System.Runtime.InteropServices;
using quaveTia.Common;
using quaveTia.Common.Attribute;
using quaveTia.Common.Data;
using quaveTia.Client.Common;
using Albelia.PartPlatform.Common.Interfaces;

namespace Albelia.PartPlatform.Client
{
    [ClassInterface(ClassInterfaceType.None)]
    [CPlatform(EPlatformType.PartPlatform)]
    public class CDyncMenuManager : CBaseClientManager
    {
        private IProductCatalogInfoServicesV2 m_PCService;

        public CDyncMenuManager(IAppRole AppRole)
        {
            // Stores the config role that the platform config manager returns for this app role.
            m_SysConfigRole = AppRole.PlatformConfigManager.QueryConfigRole(AppRole);
        }

        protected IProductCatalogInfoServicesV2 FindService()
        {
            // Caches the service after the first lookup that finds it; a null lookup is retried on
            // the next call.
            if (m_PCService == null)
            {
                m_PCService = (IProductCatalogInfoServicesV2)GetServiceObject(typeof(IProductCatalogInfoServicesV2));
            }

            return m_PCService;
        }

        public virtual ExDataTable QueryProductCatalogForBelrevia(string ABrandID)
        {
            // Stays null when no service is found, when the service returns null bytes, or when
            // the call throws.
            ExDataTable result = null;
            var iService = FindService();
            if (iService != null)
            {
                var type = typeof(IProductCatalogInfoServicesV2);
                byte[] sysData = GetSysData(type);
                try
                {
                    byte[] valueBytes = iService.QueryProductCatalogForBelrevia(ABrandID, ref sysData);
                    if (valueBytes != null)
                    {
                        result = ExDataTable.SetData(valueBytes);
                    }
                }
                catch (Exception er)
                {
                    ErrorTransact(er);
                }
                finally
                {
                    // Runs even after an exception, so the sysData that the service may have
                    // replaced through ref is still handed back.
                    TransactSysData(type, sysData);
                }
            }

            return result;
        }
    }
}
