/*
 * Builds this client's brand list once per manager and keeps only the brands the current user may
 * use. InitBrandList first loads the user's activated-brand table through InitUserActivateBrand
 * and then runs the base list load. InitBrandListByTable turns table rows into CBrand objects and
 * drops every row that IsActivateBrand rejects. That check reads m_UserActivateBrandTable, so the
 * table has to be loaded before any filtering. When no user is logged in, only m_DefaultBrandID
 * passes.
 */
using System;
using quaveTia.Common;
using quaveTia.Common.Data;
using quaveTia.Client.Common;
using System.Data;

namespace Albelia.PartPlatform.Client
{
    public class CBelreviaBrandManager: CBrandManager   
    {
        /// <summary>
        /// Only brand accepted when no user is logged in; IsActivateBrand compares it with
        /// SameText.
        /// </summary>
        private const string m_DefaultBrandID = "0ffdbace-5e10-4a7b-a0ea-f79fafa61d65";

        /// <summary>
        /// Set after the first attempt whether it succeeded or not, so later calls return true
        /// without reloading.
        /// </summary>
        bool m_IsInitBrandList = false;

        protected override bool InitBrandList(ISysConfigRole  ASysConfigRole)
        {
            bool result = false;

            if (!m_IsInitBrandList)
            {
                m_BrandList.Clear();

                string sql = string.Empty;

                try
                {

                      
                    // Must run before the base load, because row filtering in IsActivateBrand
                    // reads the table this call fills.
                    InitUserActivateBrand();
                    result = base.InitBrandList(m_SysConfigRole);
                  
                }
                catch (Exception e)
                {
                    result = false;
                    // The exception is recorded in m_ErrorObj and the method returns false.
                    ErrorTransact(e, ref this.m_ErrorObj);
                }

                m_IsInitBrandList = true;

                // Reports any recorded error, then clears m_ErrorObj so the next operation starts
                // with no leftover error.
                CheckError(m_ErrorObj);
                m_ErrorManager.ClearAllError(ref m_ErrorObj);
            }
            else
            {
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Walks DefaultView, so rows arrive in the view's sort and filter order. A null table
        /// returns false; an empty table returns true and adds nothing.
        /// </summary>
        protected override bool InitBrandListByTable(DataTable ATable)
        {

            bool result = false;

            if (ATable != null)
            {
                CBrand brand = null;
                DataRow dr = null;
                for (int i = 0; i < ATable.DefaultView.Count; i++)
                {
                    dr = ATable.DefaultView[i].Row;


                    string brandID = dr["m_brand_id"].ToString();

                    if (!IsActivateBrand(brandID))
                    {
                        continue;
                    }

                    // The brand is created with only its ID; RowToObject then copies the row's
                    // remaining columns into it.
                    brand = new CBrand(m_SysConfigRole, brandID, null);

                    this.RowToObject(brand, dr);

                    m_BrandList.Add(brand);
                }

                result = true;
            }

            return result;
        }

        /// <summary>
        /// 判断是否是激活品牌
        /// </summary>
        /// <param name="ABrandID"></param>
        /// <returns></returns>
        protected override bool IsActivateBrand(string ABrandID)
        {
            bool isActivate = false;

            IUserInfo user = FindRemoteUser();

            // Logged-in users are checked against their activated-brand table; a null or empty
            // table rejects every brand.
            if (user != null && user.IsLogined)
            {
                if (m_UserActivateBrandTable != null && m_UserActivateBrandTable.Rows.Count > 0)
                {
                    // Rows.Find searches by the primary key that InitUserActivateBrand sets on
                    // m_brand_id.
                    DataRow dr = m_UserActivateBrandTable.Rows.Find(ABrandID);

                    if (dr != null)
                    {
                        isActivate = true;
                    }
                }
            }
            else if (CCommonOperation.SameText(ABrandID, m_DefaultBrandID))
            {
                isActivate = true;
            }

            return isActivate;

        }

        /// <summary>
        /// 初始化用户激活品牌表
        /// </summary>
        public override void InitUserActivateBrand()
        {
            IUserInfo user = FindRemoteUser();

            byte[] WSData = null;
            // With no logged-in user this attempts a login and, if it succeeds, calls itself again
            // to reach the table-loading branch. If the login fails, the table is left as it was.
            if (user == null || !user.IsLogined)
            {
                bool LocalLogin = false;
                bool result = CLoginViewManager.DoExecLogin(m_SysConfigRole, ESysUserType.Normal, ref  user, false, ref
                    WSData, ref LocalLogin, string.Empty);

                if (result)
                {
                    InitUserActivateBrand();
                }
  
            }
            else if (m_UserActivateBrandTable == null)
            {

                // Runs only while the table is still null, so once loaded it is not refreshed from
                // newer user data.
                ExDataSet data = ExDataSet.SetData(user.UserData);

                if (data != null)
                {
                    if (data.Tables.Count > 0 && data.Tables.Contains("T_UserActivateBrands"))
                    {
                        m_UserActivateBrandTable = data.Tables["T_UserActivateBrands"];

                        // The key makes Rows.Find possible and needs every m_brand_id value in the
                        // table to be unique.
                        m_UserActivateBrandTable.PrimaryKey = new DataColumn[] { m_UserActivateBrandTable.Columns["m_brand_id"] };
                    }
                }



            }


        }


    }
}
