/*
 * Abstract factory for style definition services; subclasses supply the three Find methods, and
 * GetServiceFactory picks the subclass from the role's application type.
 */
#region Using

using quaveTia.Common;
using Albelia.PartPlatform.Common.Interfaces;
using Albelia.PartPlatform.Common;
using Albelia.PartPlatform.Common.Entity;

#endregion

namespace Albelia.PartPlatform.Client.PartService
{
    public abstract class CPartPlatformServiceFactory
        :CBasePartServer
    {
        protected CPartPlatformServiceFactory()
        {
        }

        public abstract IStyleDefineService FindStyleDefineService();

        public abstract IStyleDefineQueryService FindStyleDefineQueryService();

        public abstract IStyleDefineQueryService FindFactoryStyleQueryService();

        /// <summary>
        /// Looks up the local user for the role's application name; the role and its
        /// UserAccountsManager must be non-null.
        /// </summary>
        protected static IUserInfo GetLocalUserInfo(ISysConfigRole ASysConfigRole)
        {
           return ASysConfigRole.UserAccountsManager.FindLocalUserInfo(ASysConfigRole.AppName);
        }

        public static CPartPlatformServiceFactory GetServiceFactory(ISysConfigRole ASysConfigRole, 
            string ABrandID, IDataAccess ADataSvc)
        {
            CPartPlatformServiceFactory lResult = null;

            IUserInfo lLocalUserInfo = ASysConfigRole.UserAccountsManager.FindLocalUserInfo(ASysConfigRole.AppName);
            // Client applications get the config-based factory, and every other application type
            // gets the MILETEC one. The role, its UserAccountsManager and its AppRole must be
            // non-null.
            if (ASysConfigRole.AppRole.AppType == EAppType.Client)
            {
                lResult = new CPartPlatformServiceFactoryByConfig(ASysConfigRole, ABrandID, ADataSvc);
            }
            else
            { 
                lResult = new CPartPlatformServiceFactoryByMILETEC(ASysConfigRole, ABrandID, ADataSvc);
            }
            return lResult;
        }
        /// <summary>
        /// These fields are left for subclasses to use as caches; the MILETEC factory fills them on
        /// first lookup.
        /// </summary>
        protected IStyleDefineService m_StyleDefineService = null;
        protected IStyleDefineQueryService m_StyleDefineQueryService = null;
    }
}
