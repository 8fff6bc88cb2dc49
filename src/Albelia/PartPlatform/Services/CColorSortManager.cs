/*
 * Reads the colour-sort rows of one brand from a data source chosen on each call. On a server this
 * is the shared DataSvc. On a client whose platform config marks brands as local, it is a
 * per-brand Access file. GetList returns the children of one parent sort, each with a count of its
 * own child sorts, and Load returns six columns for every sort of the brand. Both methods run
 * between BeginTransactSystemData and EndTransactSystemData, so ASysData comes back carrying the
 * error state, and an exception becomes that state instead of reaching the caller.
 */
using quaveTia.Common;
using quaveTia.Common.Data;
using System;
using System.Data;
using System.IO;
using System.Collections.Generic;

namespace Albelia.PartPlatform.Services
{
    /// <summary>
    /// 色系操作服务
    /// </summary>
    public class CColorSortManager : CBaseDBManager, Common.Interfaces.ILocalColorSortQueryService
    {
        public CColorSortManager()
        {
            m_IsOutputLog = false;
        }

        #region ILocalColorSortQueryService 成员

        public byte[] GetList(string ABrandID, string AParentSortID, ref byte[] ASysData)
        {
            // Stays null when no row matches, so an empty result and a failed query both return
            // null; only ASysData tells them apart.
            byte[] vResult = null;
            IErrorMsg vErrorMsg = GetErrorObj(ref m_ErrorObj);
            BeginTransactSystemData(ASysData);
            try
            {
                // m_children_count counts the rows of the same brand whose m_parentsort_id equals
                // this row's m_sort_id. Example: sort "A" with two child sorts gives 2, and a leaf
                // gives 0.
                string vCmd = "select *,(select count(1)  " +
                    "from T_Model_MaterialColorSort as t1 INNER JOIN  T_Model_MaterialColorSort as t2 on t1.m_sort_id = t2.m_parentsort_id " +
                    "where (t1.m_sort_id = t0.m_sort_id) and (t1.m_brand_id = t0.m_brand_id) and (t2.m_brand_id = t0.m_brand_id)) " +
                    "as m_children_count " +
                    "from T_Model_MaterialColorSort as t0 where (m_brand_id = ?) " +
                    " and (m_parentsort_id = ?) " +
                    "order by m_minorIndex asc";
                IDataParameter[] vParams = null;
                // The two parameters are bound by position to the '?' marks, brand first and then
                // parent sort, so their order must follow the SQL text.
                m_DataSvc.CreateDBParameters(2, out vParams);
                vParams[0].Value = ABrandID;
                vParams[1].Value = AParentSortID;

                ExDataTable vSelfTable = new ExDataTable();
                // GetDataSvc can return null. The call below then throws, and the catch records
                // that as the error state.
                using (IDataAccess vSelfDataSvc = GetDataSvc(ABrandID))
                {
                    long vRecordCount = vSelfDataSvc.GetDataTable(vCmd, ref vSelfTable, ref vErrorMsg, vParams);
                    if (vRecordCount > 0)
                    {
                        vResult = vSelfTable.Vdata;
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorTransact(ex, ref vErrorMsg);
            }
            finally
            {
                ASysData = EndTransactSystemData(vErrorMsg);
            }

            return vResult;
        }

        #endregion

        #region CColorSortManager 成员

        public byte[] Load(string ABrandID, ref byte[] ASysData)
        {
            byte[] vResult = null;
            IErrorMsg vErrorMsg = GetErrorObj(ref m_ErrorObj);
            BeginTransactSystemData(ASysData);
            try
            {
                string vCondition = string.Format("{0} = ?", "m_brand_id");
                CCommonOperation.TransactSQLString(ref vCondition);
                IDataParameter[] vParams = null;
                DataSvc.CreateDBParameters(1, out vParams);
                vParams[0].Value = ABrandID;

                using (IDataAccess vSelfDataSvc = GetDataSvc(ABrandID))
                {
                    ExDataTable vResultTable = null;
                    string vFields = string.Format("{0},{1},{2},{3},{4},{5}", "m_id", "m_brand_id", "m_parentsort_id", "m_sort_id", "m_sort_code", "m_caption");
                    if (vSelfDataSvc.Select("T_Model_MaterialColorSort", vFields, vCondition, out vResultTable, vParams, ref vErrorMsg) > 0)
                    {
                        vResult = vResultTable.Vdata;
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorTransact(ex, ref vErrorMsg);
            }
            finally
            {
                ASysData = EndTransactSystemData(vErrorMsg);
            }
            return vResult;
        }

        #endregion

        #region 内部函数

        /// <summary>
        /// On a server the shared DataSvc is returned. On a client the result is null unless a
        /// platform config is found and its BrandType is Local.
        /// </summary>
        private IDataAccess GetDataSvc(string ABrandID)
        {
            IDataAccess vResult = null;
            if (m_SysConfigRole.AppRole.AppType == EAppType.Server)
            {
                vResult = DataSvc;
            }
            else
            {
                IUserInfo vUserInfo = FindPlatformUser();
                IAppConfigManager vAppConfig = m_SysConfigRole.PlatformConfigManager.GetPlatformConfig(m_SysConfigRole, vUserInfo);
                if (vAppConfig != null)
                {
                    CDBInfo vDBInfo = new CDBInfo();
                    if (vAppConfig.BrandType == EServiceType.Local)
                    {
                        // Example: brand id "B01" opens the file B01.mdb in the brand folder under
                        // the part-platform path, through the Jet OLE DB provider.
                        string vPath = Path.Combine(m_HelperContainer.SoftPathManger.GetPartPlatformPath(), string.Format("brand\\{0}{1}", ABrandID, ".mdb"));

                        vDBInfo.DBMSID = EDatabaseName.Albelia_Brand;
                        vDBInfo.OleProvider = "Microsoft.Jet.OLEDB.4.0";
                        vDBInfo.HostName = string.Empty;
                        vDBInfo.DBName = ABrandID;
                        vDBInfo.FileName = vPath;
                        vDBInfo.MaxPoolSize = 0;
                        vDBInfo.MinPoolSize = 0;
                        vDBInfo.UserName = string.Empty;
                        vDBInfo.PassWord = string.Empty;

                        vResult = new AccessDataAccess(vDBInfo, m_HelperContainer);
                    }
                }
            }
            return vResult;
        }

        /// <summary>
        /// Returns the first user found for the platform type, or null when the list is empty; that
        /// user selects the platform config in GetDataSvc.
        /// </summary>
        private IUserInfo FindPlatformUser()
        {
            IUserInfo vResult = null;
            List<IUserInfo> vUserInfoList = ((IClientUserManager)m_SysConfigRole.UserAccountsManager).FindUserInfo(m_SysConfigRole.PlatformType);
            if (vUserInfoList.Count > 0)
            {
                vResult = vUserInfoList[0];
            }
            return vResult;
        }

        #endregion
    }
}
