/*
 * Client-side template manager that chooses where template database information comes from.
 */
using quaveTia.Common;
using Albelia.PartPlatform.Client;
using Albelia.PartPlatform.Client.PartService;
using Albelia.PartPlatform.Common.Entity;

namespace Albelia.PartPlatform.Common.PartModel
{
    public class CClientPartTemplateManager : CPartTemplateManager
    {
        CBasePartServer m_PartSvc;

        public CClientPartTemplateManager(IPartDefineManager APartDefineManager,ISysConfigRole ASysConfigRole, string ABrandID, IDataAccess ADataSvc)
            : base(APartDefineManager, ASysConfigRole, ABrandID, ADataSvc)
        {
            // Shares the role, brand and data service with the base, and supplies database info
            // for applications other than ProductShow.
            this.m_PartSvc = new CBasePartServer(ASysConfigRole, ABrandID, ADataSvc);
        }

       public override CDBInfo GetDBInfo(CRemoteObjectConfig ARemoteObjConfig)
        {
            CDBInfo returnValue = null;
            // The ProductShow application reads brand database info through a CYPSDataSvcManager;
            // every other application asks the part server built in the constructor.
            if (CCommonOperation.SameText(AppRole.AppName, "ProductShow") == true)
            {
                CYPSDataSvcManager GALSADEXDataSvcManager =
                    new CYPSDataSvcManager(this.m_SysConfigRole);
                returnValue = GALSADEXDataSvcManager.GetBrandDBInfo(this.m_BrandID);
            }
            else
            {
                returnValue = m_PartSvc.GetDBInfo(ARemoteObjConfig);
            }
            return returnValue;
           
        }


    }
}
