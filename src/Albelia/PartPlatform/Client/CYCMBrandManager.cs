/*
 * Builds the list of brands a user may use, filtered by the brands activated for that user.
 * InitBrandList does its work once per instance: it makes sure a user is logged in and the
 * activation table is loaded, then hands filling over to the base class. InitBrandListByTable
 * admits each row through IsActivateBrand. A logged-in user gets only brands in the activation
 * table; without a logged-in user, only the single default brand ID is accepted.
 */
namespace Albelia.PartPlatform.Client
{
    using System;
    using System.Data;
    using System.Windows.Forms;
    using quaveTia.Client.Common;
    using quaveTia.Common;
    using quaveTia.Common.Data;
    using Albelia.PartPlatform.Client.PartService;
    using Albelia.PartPlatform.Common.Entity;

    /// <summary>
    /// 品牌管理类、负责品牌的加载、品牌中的服饰管理以及对裙片的分类等功能
    /// </summary>
    public class CYCMBrandManager : CBrandManager
    {
        /// <summary>
        /// The only brand ID that IsActivateBrand accepts when no user is logged in; it is compared
        /// with SameText.
        /// </summary>
        private const string m_DefaultBrandID = "0ffdbace-5e10-4a7b-a0ea-f79fafa61d65"; 

        /// <summary>
        /// 是否已经初始化过商标列表,在登录时重新初始化一下
        /// </summary>
        private bool m_IsInitBrandList;

        /// <summary>
        /// 初始化CYCMBrandManager类的新实例。
        /// </summary>
        public CYCMBrandManager()
        {
        }

        /// <summary>
        /// The flag is set even when loading failed, so later calls return true without trying
        /// again.
        /// </summary>
        protected override bool InitBrandList(ISysConfigRole ASysConfigRole)
        {
            bool bRes = false;
            if (!m_IsInitBrandList)
            {
                m_BrandList.Clear();
                try
                {
                    InitUserActivateBrand();
                    bRes = base.InitBrandList(m_SysConfigRole);
                }
                catch (Exception ex)
                {
                    bRes = false;
                    ErrorTransact(ex, ref m_ErrorObj);
                }

                m_IsInitBrandList = true;
                ////记录错误后清空错误接口对象，因为调用处调用本方法之后，没有立即检查错误的函数，导致错误接口对象中有任何错误，都不能再接收。
                CheckError(m_ErrorObj);
                m_ErrorManager.ClearAllError(ref m_ErrorObj);
            }
            else
            {
                bRes = true;
            }

            return bRes;
        }

        protected override bool InitBrandListByTable(DataTable ATable)
        {
            bool bRes = false;
            if (ATable != null)
            {
                CBrand vBrand;
                DataRow vRow = null;
                // Walks the table's DefaultView, so any sort or filter on that view decides which
                // rows are considered and in what order. Returns true for any non-null table, even
                // when no brand was activated.
                for (int vRowIndex = 0; vRowIndex < ATable.DefaultView.Count; vRowIndex++)
                {
                    vRow = ATable.DefaultView[vRowIndex].Row;
                    string strBrandID = vRow["m_brand_id"].ToString();
                    if (IsActivateBrand(strBrandID))
                    {
                        vBrand = new CBrand(m_SysConfigRole, strBrandID, null);
                        RowToObject(vBrand, vRow);
                        m_BrandList.Add(vBrand);
                    }
                }

                bRes = true;
            }

            return bRes;
        }

        protected override bool IsActivateBrand(string ABrandID)
        {
            bool bRes = false;
            IUserInfo vUserInfo = FindRemoteUser();
            if (vUserInfo != null && vUserInfo.IsLogined)
            {
                if (m_UserActivateBrandTable != null && m_UserActivateBrandTable.Rows.Count > 0)
                {
                    // Rows.Find depends on the primary key set on m_brand_id in
                    // InitUserActivateBrand. A null or empty table rejects every brand.
                    DataRow vRow = m_UserActivateBrandTable.Rows.Find(ABrandID);
                    if (vRow != null)
                    {
                        bRes = true;
                    }
                }
            }
            else
            {
                if (CCommonOperation.SameText(ABrandID, m_DefaultBrandID))
                {
                    bRes = true;
                }
            }

            return bRes;
        }

        public override void InitUserActivateBrand()
        {
            IUserInfo vUserInfo = FindRemoteUser();
            byte[] vPassportData = null;

            // Without a logged-in user, a login of the Public user type is run. On success the
            // method calls itself so that the logged-in branch can load the activation table; if
            // login fails, nothing is loaded.
            if (vUserInfo == null || (vUserInfo != null && !vUserInfo.IsLogined))
            {
                bool vRemindVerifyCode = false;
                bool vLogin = CLoginViewManager.DoExecLogin(m_SysConfigRole, ESysUserType.Public, ref vUserInfo, false, ref vPassportData, ref vRemindVerifyCode, string.Empty);
                if (vLogin)
                {
                    this.InitUserActivateBrand();
                    return;
                }
            }
            else if (m_UserActivateBrandTable == null)
            {
                // The table is loaded only once, from the user's data set, and only when that set
                // holds a T_UserActivateBrands table. Otherwise it stays null and IsActivateBrand
                // rejects every brand for a logged-in user.
                ExDataSet vDataSet = quaveTia.Common.Data.ExDataSet.SetData(vUserInfo.UserData);
                if (vDataSet != null && vDataSet.Tables.Count > 0 && vDataSet.Tables.Contains("T_UserActivateBrands"))
                {
                    m_UserActivateBrandTable = vDataSet.Tables["T_UserActivateBrands"];
                    DataColumn[] vColumns = new DataColumn[1];
                    vColumns[0] = m_UserActivateBrandTable.Columns["m_brand_id"];
                    m_UserActivateBrandTable.PrimaryKey = vColumns;
                }
            }
        }
    }
}
