/*
 * Loads the product catalog data for a brand. With a logged-in system user it defers to the base
 * loader. Otherwise it opens the brand's local .mdb database, queries the catalog from it and
 * stores the result in the catalog data factory.
 */
using System.Collections.Generic;
using System.IO;
using quaveTia.Common;
using quaveTia.Common.Data;
using Albelia.PartPlatform.Common;
using Albelia.PartPlatform.Common.Entity;
using Albelia.PartPlatform.Common.Interfaces;
using Albelia.PartPlatform.Common.DBManager;

namespace Albelia.PartPlatform.Client.PartService
{
    public class CYCMLoadProductCatalogService : CLoadProductCatalogServiceV2
    {
        private const string m_DefaultBrandID = "233d4a7d-e927-4a5a-8a36-cf96714e6c38";
        public CYCMLoadProductCatalogService(ISysConfigRole ASysConfigRole)
            : base(ASysConfigRole)
        {

        }

        public override bool GetProductCatalogDataSet(string ABrandID)
        {
            bool bResult = false;
            IUserInfo oUserInfo = FindRemoteUser();
            // Only a system-type user who is logged in selects the base path; no such user, or one
            // not logged in, selects the local database.
            if (oUserInfo != null && oUserInfo.IsLogined)
                bResult = base.GetProductCatalogDataSet(ABrandID);
            else
            {
                IErrorMsg oError = GetErrorObj(ref m_ErrorObj);
                byte[] CatalogData = null;
                byte[] Element = null;
                CProductCatalogQuery iQuery = new CProductCatalogQuery(ABrandID);   //获取CatalogData数据集
                // For brand ID "X" the file is brand\X.mdb under the part platform path.
                string DbName = Path.Combine(m_HelperContainer.SoftPathManger.GetPartPlatformPath(), string.Format("brand\\{0}.mdb", ABrandID));
                string AMbString = string.Format("Provider=Microsoft.Jet.OLEDB.4.0;Data Source={0};Persist Security Info=True", DbName);
                // The data service field is overwritten, so this object no longer holds the data
                // service it had before.
                m_DataSvc = new AccessDataAccess(m_SysConfigRole.AppName, ABrandID, AMbString, EDatabaseName.ppc_PartPlatform, true, ref oError, m_HelperContainer);
                iQuery.InitService(m_DataSvc);
                CatalogData = iQuery.QueryProductCatalog(ABrandID, ref Element, ref oError);

                // A null query result leaves the factory untouched and returns false.
                if (CatalogData != null)
                {
                    CProductCatalogDataFactoryV2.SetData(ABrandID, CatalogData);
                    bResult = true;
                }
            }
            return bResult;
        }

        protected IUserInfo FindRemoteUser()
        {
            IUserInfo oUserInfo = null;
            // Takes the first system-type user among the users for the configured platform type,
            // or null when there is none.
            List<IUserInfo> oUserInfoList = ((IClientUserManager)m_SysConfigRole.UserAccountsManager).FindUserInfo(m_SysConfigRole.PlatformType);
            foreach (IUserInfo oTemp in oUserInfoList)
            {
                if (oTemp.UserType == ESysUserType.iSystem)
                {
                    oUserInfo = oTemp;
                    break;
                }
            }
            return oUserInfo;
        }
    }
}
