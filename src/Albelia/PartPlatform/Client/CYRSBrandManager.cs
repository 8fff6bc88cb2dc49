/*
 * Builds the brand list for the current user, keeping only the brands that user has activated. On
 * first initialisation it makes sure a local or remote user is logged in, prompting a login if
 * needed. It then reads that user's activated-brand table from the user data. The base loader
 * calls InitBrandListByTable, which asks IsActivateBrand about each row. That check looks up the
 * brand ID in the table loaded earlier, or accepts only the built-in default brand when nobody is
 * logged in.
 */
using System;
using System.Data;
using quaveTia.Common;
using Albelia.PartPlatform.Common;
using quaveTia.Common.Data;
using quaveTia.Client.Common;

namespace Albelia.PartPlatform.Client
{
    /// <summary>
    /// 品牌管理的接口封装
    /// </summary>
    public class CYRSBrandManager : CBrandManager
    {
        /// <summary>
        /// Guards InitBrandList so the list is built once per instance. It is never reset here.
        /// </summary>
        private bool m_IsInitBrandList;

        public CYRSBrandManager()
        {
            
        }

        /// <summary>
        /// 初始化
        /// </summary>
        protected override bool InitBrandList(ISysConfigRole ASysConfigRole)
        {
            bool vResult = false;
            // On later calls the whole load is skipped and true is returned.
            if (!m_IsInitBrandList)
            {
                // Clears the list before reloading, so entries are not added twice.
                m_BrandList.Clear();//确保多次加载
                try
                {
                    // This must run before the base load, because IsActivateBrand, called from
                    // InitBrandListByTable, reads m_UserActivateBrandTable.
                    InitUserActivateBrand();
                    vResult = base.InitBrandList(m_SysConfigRole);
                }
                catch (Exception ex)
                {
                    vResult = false;
                    ErrorTransact(ex, ref m_ErrorObj);
                }
                // The flag is set even when loading threw. Later calls therefore return true
                // without retrying.
                m_IsInitBrandList = true;
                CheckError(m_ErrorObj);  //出现错误处理
                m_ErrorManager.ClearAllError(ref m_ErrorObj); //清除所有错误
            }
            else
            {
                vResult = true;
            }
            return vResult;
        }

        /// <summary>
        /// 实现
        /// </summary>
        protected override bool InitBrandListByTable(DataTable ATable)
        {
            bool vResult = false;
            // A null table returns false. An empty table returns true with no brands added.
            if (ATable != null)
            {
                DataRow vRow = null;
                CBrand vBrand = null;
                // Walks the DefaultView rather than Rows, so any sort or row filter on the view
                // decides which rows are seen and in what order.
                for (int i = 0; i < ATable.DefaultView.Count; i++)
                {
                    vRow = ATable.DefaultView[i].Row;
                    string vBrandID = vRow["m_brand_id"].ToString();
                    if (this.IsActivateBrand(vBrandID))
                    {
                        vBrand = new CBrand(m_SysConfigRole, vBrandID, null);
                        this.RowToObject(vBrand, vRow);
                        m_BrandList.Add(vBrand);
                    }
                }
                vResult = true;
            }
            return vResult;
        }

        /// <summary>
        /// The one brand accepted when no user is logged in. IsActivateBrand compares it with
        /// SameText.
        /// </summary>
        private const string m_DefaultBrandID = "0ffdbace-5e10-4a7b-a0ea-f79fafa61d65";
        /// <summary>
        /// 是否为激活的品牌
        /// </summary>
        protected override bool IsActivateBrand(string ABrandID)
        {
            // For a remote client the logged-in user is the remote user, not the local one. For
            // example, a local user of kind Remote with no logged-in remote user falls through to
            // the default-brand check.
            bool vResult = false;
            IUserInfo vUserInfo = null;
            IUserInfo vLocalUserInfo = this.FindLocalUserInfo();
            if (vLocalUserInfo != null)
            {
                if (vLocalUserInfo.LocalUserKind == ELocalUserKind.Remote)//如果是远程客户
                {
                    vUserInfo = FindRemoteUser();
                }
                else
                {
                    vUserInfo = vLocalUserInfo ;
                }
            }
            if (vUserInfo != (IUserInfo)null && vUserInfo.IsLogined)
            {
                // For a logged-in user a brand counts only if it is in the activation table. A
                // missing or empty table activates nothing, not even the default brand.
                if (m_UserActivateBrandTable != null && m_UserActivateBrandTable.Rows.Count > 0)
                {
                    // Rows.Find works because InitUserActivateBrand sets m_brand_id as the table's
                    // primary key.
                    DataRow vRow = m_UserActivateBrandTable.Rows.Find(ABrandID);
                    if (vRow != null)
                    {
                        vResult = true;
                    }
                }
            }
            else if (CCommonOperation.SameText(ABrandID, CYRSBrandManager.m_DefaultBrandID))
            {
                vResult = true;
            }
            return vResult;
        }

        /// <summary>
        /// Finds a logged-in user, local or remote according to the local user's kind, and loads
        /// that user's activated-brand table from its user data.
        /// </summary>
        public override void InitUserActivateBrand()
        {
            //加一个本地客户的用户信息
            IUserInfo vLocalUser = FindLocalUserInfo();
            IUserInfo vRealUser = null;
            byte[] vSysData = null;
            if (vLocalUser != null && vLocalUser != (IUserInfo)null)
            {
                bool vResult = false;
                bool vIsAutoLogin = false;
                if (vLocalUser.LocalUserKind == ELocalUserKind.Local)
                {
                    if (vLocalUser.IsLogined)
                    {
                        vRealUser = vLocalUser;
                        vResult = true;
                    }
                    else
                    {
                        // After a successful login the method calls itself, so the now logged-in
                        // user is found again and takes the branch that loads the table.
                        vResult = CLoginViewManager.DoExecLogin(m_SysConfigRole, ESysUserType.Local, ref vLocalUser, true, ref vSysData, ref vIsAutoLogin);
                        if (vResult)
                        {
                            InitUserActivateBrand();
                        }
                    }
                }
                else
                {
                    IUserInfo vRemoteUserInfo = FindRemoteUser();
                    if (vRemoteUserInfo != (IUserInfo)null && vRemoteUserInfo.IsLogined)
                    {
                        vRealUser = vRemoteUserInfo;
                        vResult = true;
                    }
                    else
                    {
                        vResult = CLoginViewManager.DoExecLogin(m_SysConfigRole, ESysUserType.Remote, ref vRemoteUserInfo, true, ref vSysData, ref vIsAutoLogin);
                        if (vResult)
                        {
                            InitUserActivateBrand();
                        }
                    }
                }
                if (vResult)
                {
                    // The table is filled only when it is absent or empty. A table already loaded,
                    // for example by the recursive call, is kept.
                    if (m_UserActivateBrandTable == null || m_UserActivateBrandTable.Rows.Count == 0)
                    {
                        ExDataSet vDataSet = ExDataSet.SetData(vRealUser.UserData);
                        if (vDataSet != (ExDataSet)null && vDataSet.Tables.Count > 0 && vDataSet.Tables.Contains("T_UserActivateBrands"))
                        {
                            m_UserActivateBrandTable = vDataSet.Tables["T_UserActivateBrands"];
                            // The key on m_brand_id is what lets IsActivateBrand look rows up by
                            // brand ID.
                            m_UserActivateBrandTable.PrimaryKey = new DataColumn[1] { m_UserActivateBrandTable.Columns["m_brand_id"] };
                        }
                    }
                }
            }
        }


    }
}
