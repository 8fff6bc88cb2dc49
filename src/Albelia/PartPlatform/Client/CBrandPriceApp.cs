/*
 * Runs the brand price client's login and brand choice, each success building a fresh
 * CBrandPriceManager for the current brand. Login runs the login view, then builds the manager
 * with the returned user info and copies its server info onto m_SysConfigRole. ShowBrandList shows
 * a picker and, on OK, rebuilds the manager for the picked brand in the same way. LoginCallBack
 * sets a fixed default brand id when none is stored.
 */
using System.Runtime.InteropServices;
using System.Data;


using quaveTia.Common;
using quaveTia.Common.Attribute;
using quaveTia.Common.Data;


using quaveTia.Client.Common;

using Albelia.PartPlatform.Client;
using Albelia.PartPlatform.Common;
using Albelia.Common.AppServices;

using Albelia.PartPlatform.Client.Application;
using System.Windows.Forms;

namespace Albelia.PartPlatform.Client
{
    /// <summary>
    /// Client application for BrandPriceTool. A new CBrandPriceManager is built after each
    /// successful login and after each brand pick.
    /// </summary>
    [CPlatform(EPlatformType.pClient)]
    [CApplication(EAppType.Client, "BrandPriceTool")]
    [ClassInterface(ClassInterfaceType.None)]
    public class CBrandPriceApp : CBaseApplication, IBrandPriceApp
    {
        /// <summary>
        /// Null until Login succeeds or a brand is picked, and BrandPrices returns it unchanged, so
        /// callers can receive null.
        /// </summary>
        private CBrandPriceManager m_BrandPrices;
        private IPartPlatform m_PartPlatform;
        private DranoMexPathConfigHelper m_SoftPathManager = new DranoMexPathConfigHelper();

        public void LoginCallBack(bool AIsOk, DataTable AServerMessage)
        {
            CCommonOperation.mthCustomConvert("登录", m_SysConfigRole.LanguageType);
            // Login passes m_BrandID to the manager it creates.
            if (string.IsNullOrEmpty(this.m_BrandID))
                this.m_BrandID = "56d53f7c-5b39-4ebf-b30f-3185c1d3c9b4";
        }

        /// <summary>
        /// Login reads whatever id is stored when it runs; only LoginCallBack and ShowBrandList
        /// change it.
        /// </summary>
        private string m_BrandID = string.Empty;

        public CBrandPriceApp(IPartPlatform APartPlatform)
        {
            // Init gets the runtime type, so a subclass passes its own type rather than this
            // class.
            Init(this.GetType());
            m_PartPlatform = APartPlatform;
        }

        public IBrandPrices BrandPrices
        {
            get
            {
                return m_BrandPrices;
            }
        }

        public override bool Login(string sKey)
        {
            bool bSuccess = false;

            IErrorMsg vErrorMsg = null;
            IUserInfo vUserInfo = null;
            byte[] vData = null;
            bool del = false;

            // vUserInfo is filled through ref here and handed to the new manager; ShowBrandList
            // uses m_UserInfo instead.
            bSuccess = CLoginViewManager.DoExecLogin(
                m_SysConfigRole, ESysUserType.atAccount,
                ref vUserInfo, false,
                ref vData, ref del, sKey);

            if (bSuccess)
            {
                // The manager constructor loads the brand list, so the server text is copied only
                // after it exists.
                m_BrandPrices = new CBrandPriceManager(m_BrandID, vUserInfo);
                ((IServerInfo)m_SysConfigRole).PartServerInfo = m_BrandPrices.GetServerInfo();
            }
            else
            {
                this.ErrorTransact(vErrorMsg);
            }
            return bSuccess;
        }
        public void ShowBrandList()
        {
            frmBrandSelect vFrm = new frmBrandSelect(m_SysConfigRole);
            Albelia.PartPlatform.Common.SBrandInfo vBrandInfo = new Albelia.PartPlatform.Common.SBrandInfo();
            // The dialog returns the chosen brand through this ref struct; the empty id is only
            // its starting value.
            vBrandInfo.BrandID = string.Empty;

            DialogResult vResult = vFrm.ShowDialog(ref vBrandInfo);

            // On any result other than OK, the stored brand id and the current manager stay as
            // they were.
            if (vResult == DialogResult.OK)
            {
                m_BrandID = vBrandInfo.BrandID;

                // Replaces the whole manager, which drops the previous brand list and current
                // brand and reloads them from the server.
                m_BrandPrices = new CBrandPriceManager(m_BrandID, m_UserInfo);
                ((IServerInfo)m_SysConfigRole).PartServerInfo = m_BrandPrices.GetServerInfo();
            }
        }

        #region 软件目录配置
        public IDranoMexPathConfig SoftPathConfig
        {
            get
            {
                // Returns the one helper created with this object, so every caller shares its
                // state.
                return m_SoftPathManager;
            }
        }
        #endregion
    }
}
