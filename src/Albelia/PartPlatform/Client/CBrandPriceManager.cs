/*
 * Holds the brand price objects a client can calculate with, tracks one current brand and forwards
 * sub-manager access to it. Many public members first call InitManager, which runs once per
 * instance because of m_IsInit. For the BrandPriceTool app the list comes from a remote brand
 * query ordered by m_order. Otherwise a brand info manager downloads prices and settles m_BrandID
 * through the owner brand, then the private brand, then a new custom brand, after which
 * InitBrandList builds the local list. Sub-manager properties, commit and revert all act on the
 * current brand.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Security.Permissions;

using System.Data;

using System.Windows.Forms;
using System.IO;



using Albelia.PartPlatform.Client;
using Albelia.PartPlatform.Client.Application;

using quaveTia.Client.Common;

using quaveTia.Common.Attribute;
using quaveTia.Common;
using quaveTia.Common.Data;
using Albelia.Common.AppServices;

using Albelia.PartPlatform.Common.Interfaces;
using Albelia.PartPlatform.Common;

namespace Albelia.PartPlatform.Client
{
    [CPlatformAttribute(EPlatformType.pAppServer)]
    [ClassInterface(ClassInterfaceType.None)]
    public class CBrandPriceManager : CBaseClientManager, IBrandPrices
    {
        /// <summary>
        /// Combined with the platform path in GetConfigFileName to form the full config file path.
        /// </summary>
        private const string m_ConfigFileName = "PartPlatform_Price.Config";
        /// <summary>
        /// Passed into every CBrandPrice created here; only the constructor taking IPartPlatform
        /// sets it, so brands created through the other constructor receive null.
        /// </summary>
        private IPartPlatform m_PartPlatform;

        private CBrandPrice m_CurrBrand; //当前使用的厂牌

        /// <summary>
        /// Set before the work starts, so initialization never repeats, even when a step throws
        /// partway.
        /// </summary>
        private bool m_IsInit;

        public IPlatformInitManager PlatformInitManager
        {
            get
            {
                // Initializes first, then exposes the app role through the platform init
                // interface; the cast throws if the role does not implement it.
                InitManager(m_SysConfigRole);
                return (IPlatformInitManager)AppRole;
            }
        }
        private CRemoteBrandInfoManager m_RemoteBrandManager;
        private CBrandInfoManager m_BrandInfoManager;
        public CBrandInfoManager BrandInfoManager
        {
            get
            {
                if (m_BrandInfoManager == null)
                {
                   // Created from the factory on first read; InitManager also assigns this field
                   // and replaces any instance created here.
                   m_BrandInfoManager = (CBrandInfoManager)(CBrandInfoFactory.GetBrandInfoSvc(m_SysConfigRole));
                }
                return m_BrandInfoManager;
            }
            set
            {
                m_BrandInfoManager = value;
            }
        }

        #region IBrandPriceManager 成员
        /// <summary>
        /// Brands available for calculation, filled by InitBrandList or InitRemoteBrand; the
        /// indexer and GetEditInfo index into this order.
        /// </summary>
        private List<CBrandPrice> m_BrandList = new List<CBrandPrice>();
        #endregion

        public int Count
        {
            get
            {
                InitManager(m_SysConfigRole);

                return m_BrandList.Count;
            }
        }

        public IBrandPrice this[int AIndex]
        {
            get
            {
                CBrandPrice vBrand = null;
                InitManager(m_SysConfigRole);

                // Out-of-range indexes give null instead of throwing; Count calls InitManager
                // again, which does nothing by then.
                if ((AIndex >= 0) && (AIndex < Count))
                {
                    vBrand = m_BrandList[AIndex];
                }

                return vBrand;
            }
        }

        public IBrandPrice CurrBrand
        {
            get
            {
                return m_CurrBrand;
            }
            set
            {
                // The cast throws for an IBrandPrice that is not a CBrandPrice; null is accepted
                // and clears the current brand.
                m_CurrBrand = (CBrandPrice)value;
            }
        }

        public IAdjustSizeManager AdjustSizeManager
        {
            get
            {
                InitManager(m_SysConfigRole);

                // Like the other sub-manager properties below, this delegates to the current
                // brand, so a brand must be opened first through OpenBrand, OpenDefaultBrand, the
                // CurrBrand setter or the remote load, or the access fails on a null reference.
                return m_CurrBrand.AdjustSizeManager;
            }
        }

        public ICalculateModeManager CalculateModeManager
        {
            get
            {
                InitManager(m_SysConfigRole);

                return m_CurrBrand.CalculateModeManager;
            }
        }

        public IColorSortManager ColorSortManager
        {
            get
            {
                InitManager(m_SysConfigRole);
                return m_CurrBrand.ColorSortManager;
            }
        }

        public IPropKeywordManager PropKeywordManager
        {
            get
            {
                InitManager(m_SysConfigRole);
                return m_CurrBrand.PropKeywordManager;
            }
        }

        public IRawMaterialManager RawMaterialManager
        {
            get
            {
                InitManager(m_SysConfigRole);
                return m_CurrBrand.RawMaterialManager;
            }
        }

        public IStatSortManager StatSortManager
        {
            get
            {
                InitManager(m_SysConfigRole);
                return m_CurrBrand.StatSortManager;
            }
        }
        /// <summary>
        /// 单位、件重、工时等配置信息管理
        /// </summary>
        public IWorkingSortManager WorkingSortManager
        {
            get
            {
                InitManager(m_SysConfigRole);
                return m_CurrBrand.WorkingSortManager;
            }
        }

        public IComponentPriceManager ComponentPriceManager
        {
            get
            {
                InitManager(m_SysConfigRole);
                return m_CurrBrand.ComponentPriceManager;
            }
        }

        public IComponentSortManager ComponentSortManager
        {
            get
            {
                InitManager(m_SysConfigRole);
                return m_CurrBrand.ComponentSortManager;
            }
        }

        public string OwnerBrandName
        {
            get
            {
                InitManager(m_SysConfigRole);

                // Reads the owner brand through the field that InitManager sets, not through the
                // lazy BrandInfoManager property.
                return m_BrandInfoManager.GetOwnerBrand().BrandName_CN;
            }
        }

        private string m_RegPlatformPath = string.Empty;
        private DranoMexPathConfigHelper m_SoftPathManger = new DranoMexPathConfigHelper();
        public CBrandPriceManager()
        {
        }

        public CBrandPriceManager(string ABrandID, IUserInfo AUserInfo)
        {
            m_BrandID = ABrandID;
            m_UserInfo = AUserInfo;
            if (m_HelperContainer == null)
            {
                m_HelperContainer = new CHelperContainer();
            }
            // Also sets m_RegPlatformPath as a side effect.
            string vConfigFileName = GetConfigFileName(AUserInfo.AppType);

            EPlatformType vPlatformType = m_HelperContainer.SecurityManager.GetPlatformType();

            if (AUserInfo != null)
            {
                IAppRole vAppRole = AUserInfo.AppRole;
                // The config role comes from the platform config manager of the user's app role;
                // without one, none of the setup below runs.
                m_SysConfigRole = vAppRole.PlatformConfigManager.QueryConfigRole(vAppRole);

                if (m_SysConfigRole != null)
                {
                    // Created before InitManager so that InitRemoteBrand reuses it instead of
                    // making its own; this constructor initializes eagerly, unlike the other one.
                    m_RemoteBrandManager = new CRemoteBrandInfoManager(m_SysConfigRole);
                    InitManager(m_SysConfigRole);
                    SetPartServerInfo(m_SysConfigRole);
                }

            }
        }

        public CBrandPriceManager(ISysConfigRole ASysConfigRole, IPartPlatform APartPlatform)
        {
            m_PartPlatform = APartPlatform;
            m_SysConfigRole = ASysConfigRole;
            // Only records server info; brand loading waits until the first member that calls
            // InitManager.
            SetPartServerInfo(ASysConfigRole);
            if (m_HelperContainer == null)
            {
                m_HelperContainer = new CHelperContainer();
            }
        }

        private void SetPartServerInfo(ISysConfigRole ASysConfigRole)
        {
            CRemoteServerInfo vRemotePartServer = FindRemotePartServer();
            if (vRemotePartServer != null)
            {
                ((IServerInfo)ASysConfigRole).PartServerInfo = string.Concat(
                    vRemotePartServer.Description, "(", vRemotePartServer.Protocol, "://", vRemotePartServer.IP, ":", vRemotePartServer.Port, ")");
            }
        }
        private void SetAccountServerInfo(ISysConfigRole ASysConfigRole)
        {
            // Uses the same format as the part server string, built from FindRemoteLoginServer's
            // result into AccountsServerInfo.
            CRemoteServerInfo vRemoteLoginServer = FindRemoteLoginServer();
            if (vRemoteLoginServer != null)
            {
                ((IServerInfo)ASysConfigRole).AccountsServerInfo = string.Concat(
                     vRemoteLoginServer.Description, "(", vRemoteLoginServer.Protocol, "://", vRemoteLoginServer.IP, ":", vRemoteLoginServer.Port, ")");
            }
        }


        public string GetServerInfo()
        {
            // Refreshed on every call, so the returned text reflects the server list at that
            // moment.
            SetPartServerInfo(m_SysConfigRole);

            return ((IServerInfo)m_SysConfigRole).PartServerInfo;
        }


        private void InitManager(ISysConfigRole ASysConfigRole)
        {
            if (!m_IsInit)
            {
                m_IsInit = true;
                // The brand price tool works only from the remote brand list; every other app goes
                // through the brand info service.
                if (CCommonOperation.StringEquals(ASysConfigRole.AppName, "BrandPriceTool"))//厂牌价格工具
                {
                    InitRemoteBrand();
                }
                else
                {
                    this.m_BrandInfoManager = (CBrandInfoManager)CBrandInfoFactory.GetBrandInfoSvc(ASysConfigRole);//先下载云端指定厂牌的信息和单价表格
                    this.m_BrandInfoManager.InitUserActivateBrand();
                    this.m_BrandInfoManager.DownLoadBrandPrice();
                    SBrandInfo vOwnerBrand = this.m_BrandInfoManager.GetOwnerBrand();

                    // m_BrandID falls back from the owner brand to the private brand, and when
                    // both IDs are null or empty a custom brand is created and its returned ID
                    // used.
                    m_BrandID = vOwnerBrand.BrandID;

                    if (string.IsNullOrEmpty(m_BrandID))
                    {
                        m_BrandID = this.m_BrandInfoManager.GetPrivateBrand().BrandID;

                        if (string.IsNullOrEmpty(m_BrandID))
                        {
                            m_BrandID = this.m_BrandInfoManager.CreateCustomBrand();
                        }
                    }
                    // Runs after m_BrandID is settled; building the list does not set m_CurrBrand.
                    this.InitBrandList();//初始化本地厂牌
                }
            }
        }

        private string GetConfigFileName(EAppType AppType)
        {

            if (AppType == EAppType.atTestAppType)
            {
                // Test apps read config from bin\Config under the application base directory, so
                // base C:\App\ gives C:\App\bin\Config\PartPlatform_Price.Config; other apps use
                // the platform path from the path helper.
                m_RegPlatformPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "bin\\Config");
            }
            else
            {
                m_RegPlatformPath = m_SoftPathManger.GetPartPlatformPath();
            }

            return Path.Combine(m_RegPlatformPath, m_ConfigFileName);
        }

        public void CommitPriceData()
        {
            InitManager(m_SysConfigRole);
            // Only the owner brand's costs are uploaded (OnGetPriceData hands them on) and its
            // prices published; any other brand raises an error instead.
            if (m_BrandInfoManager.IsOwnerBrand(m_CurrBrand.BrandID))
            {
                // OnGetPriceData is passed as the callback that supplies the price data to commit;
                // publishing through the publish service follows once the commit call returns.
                new CBrandPriceCommitService(m_SysConfigRole, m_CurrBrand.BrandID).CommitBrandPriceData(m_BrandInfoManager.GetOwnerBrand(), OnGetPriceData);
                CBrandPricePublishCS vSenderCS = new CBrandPricePublishCS(m_SysConfigRole, m_CurrBrand.BrandID);
                vSenderCS.CommitPriceData(m_CurrBrand.BrandID);
            }
            else
            {
                m_ErrorManager.RaiseException(GetLocalString("不能提交用户自定义厂牌！"));
            }
        }

        public bool IsEnableCommitPriceData()
        {
            InitManager(m_SysConfigRole);
            // Tests m_BrandID, which InitManager and OpenDefaultBrand set; OpenBrand alone does
            // not change it, while CommitPriceData tests the current brand.
            return m_BrandInfoManager.IsOwnerBrand(m_BrandID);
        }
        /// <summary>
        /// 获得厂牌责任人和厂牌名
        /// </summary>
        /// <param name="AOwner"></param>
        /// <param name="ABrandName"></param>
        public void GetEditInfo(ref string AOwner, ref string ABrandName)
        {
            if (CCommonOperation.StringEquals(m_SysConfigRole.AppName, "BrandPriceTool"))//厂牌价格工具
            {
                // The tool takes the first listed brand when none is current.
                if (m_CurrBrand == null && this.Count > 0)
                {
                    m_CurrBrand = (CBrandPrice)this[0];
                }
            }
            else//其余的平台都必须通过权限去获得厂牌ID
            {
                if (m_CurrBrand == null)
                {
                    m_CurrBrand = (CBrandPrice)this.OpenDefaultBrand();
                }
            }

            // When no brand can be found, both ref arguments keep the values the caller passed.
            if (m_CurrBrand != null)
            {
                ABrandName = m_CurrBrand.BrandName_CN;
                // The owner is the remote user's login name, falling back to the local user's
                // login name when no remote user comes back.
                IUserInfo vUserInfo = this.UserManager.GetRemoteUser(m_SysConfigRole, null);
                if (vUserInfo != null)
                {
                    AOwner = vUserInfo.LoginName;
                }
                else
                {
                    AOwner = this.UserManager.FindLocalUserInfo().LoginName;
                }
            }
        }

        //查询本地可用于计算的厂牌信息对象，初始化默认
        public void InitBrandList()
        {
            CBrandPrice vNewBrand;
            // Cleared first, so calling again rebuilds the list instead of appending to it;
            // InitRemoteBrand does not clear the list itself.
            m_BrandList.Clear();

            if (CCommonOperation.SameText(this.AppRole.AppName, "BrandPriceTool"))//厂牌价格工具
            {
                InitRemoteBrand();
            }
            else
            {
                // With an owner brand only that brand is listed; otherwise every brand marked for
                // local calculation is, so three known brands of which two are local give a list
                // of two.
                if (m_BrandInfoManager.IsHasOwnerBrand())
                {
                    SBrandInfo vBrandInfo = m_BrandInfoManager.GetOwnerBrand();
                    vNewBrand = new CBrandPrice(m_SysConfigRole, m_BrandInfoManager, vBrandInfo.BrandID, m_PartPlatform);
                    vNewBrand.IsOwner = vBrandInfo.IsOwner;
                    vNewBrand.IsPrivate = vBrandInfo.IsPrivater;
                    vNewBrand.IsLocalCalculate = vBrandInfo.IsLocalCalculate;
                    vNewBrand.BrandName_CN = vBrandInfo.BrandName_CN;
                    m_BrandList.Add(vNewBrand);
                }
                else
                {
                    for (int i = 0; i < m_BrandInfoManager.Count; i++)
                    {
                        SBrandInfo vBrandInfo = m_BrandInfoManager[i];
                        if (vBrandInfo.IsLocalCalculate)
                        {
                            vNewBrand = new CBrandPrice(m_SysConfigRole, m_BrandInfoManager, vBrandInfo.BrandID, m_PartPlatform);
                            vNewBrand.IsOwner = vBrandInfo.IsOwner;
                            vNewBrand.IsPrivate = vBrandInfo.IsPrivater;
                            vNewBrand.IsLocalCalculate = vBrandInfo.IsLocalCalculate;
                            vNewBrand.BrandName_CN = vBrandInfo.BrandName_CN;
                            m_BrandList.Add(vNewBrand);
                        }
                    }
                }
            }
        }

        private void InitRemoteBrand()
        {
            // Without a remote config for the price brand info service nothing is loaded, and the
            // list stays empty.
            CRemoteObjectConfig vObjConfigItem = GetRemoteObjectConfig(typeof(IPriceBrandInfoService));
            if (vObjConfigItem != null)
            {
                CRemoteServerInfo vRemote = vObjConfigItem.RemoteServerInfo;
                m_BrandInfoManager = (CBrandInfoManager)CBrandInfoFactory.GetBrandInfoSvc(m_SysConfigRole);

                if (vRemote != null)
                {
                    CBrandPrice vBrandPrice;
                    if (m_RemoteBrandManager == null)
                    {
                        m_RemoteBrandManager = new CRemoteBrandInfoManager(m_SysConfigRole);
                    }
                    //调用远程webservice查询厂牌信息
                    ExDataTable vDataTable = m_RemoteBrandManager.QueryRemoteBrandList(vRemote);
                    if (vDataTable != null && vDataTable.Rows.Count > 0)
                    {
                        // DefaultView sorts without reordering the table, so reading rows through
                        // the view yields them in ascending m_order.
                        vDataTable.DefaultView.Sort = string.Format("{0} asc", "m_order");
                        for (int i = 0; i < vDataTable.DefaultView.Count; i++)
                        {
                            DataRow vRow = vDataTable.DefaultView[i].Row;
                            string vBrandID = vRow["m_brand_id"].ToString();

                            vBrandPrice = new CBrandPrice(m_SysConfigRole, m_BrandInfoManager, vBrandID, m_PartPlatform);
                            // Every remote brand is treated as owned, public and locally
                            // calculable.
                            vBrandPrice.IsOwner = true;
                            vBrandPrice.IsPrivate = false;
                            vBrandPrice.IsLocalCalculate = true;

                            vBrandPrice.Order = ExConvert.ToInt32(vRow["m_order"]);
                            vBrandPrice.IsTest = ExConvert.ToBoolean(vRow["m_is_test"]);

                            vBrandPrice.BrandName_CN = vRow["m_brand_name"].ToString();
                            m_BrandList.Add(vBrandPrice);
                        }

                        if (m_BrandList.Count > 0)
                        {
                            // The first brand by m_order becomes the current brand.
                            m_CurrBrand = m_BrandList[0];
                        }
                    }
                    else
                    {
                        // With no remote brands, one private placeholder brand gets a fresh ID of
                        // 32 hex digits (format N); it is not made current.
                        string vBrandID = Guid.NewGuid().ToString("N");
                        vBrandPrice = new CBrandPrice(m_SysConfigRole, m_BrandInfoManager, vBrandID, m_PartPlatform);
                        vBrandPrice.IsOwner = true;
                        vBrandPrice.IsPrivate = true;
                        vBrandPrice.IsLocalCalculate = true;
                        //设置默认未知厂牌
                        vBrandPrice.BrandName_CN = "未知厂牌";
                        m_BrandList.Add(vBrandPrice);
                    }

                }
            }

        }

        public IBrandPrice OpenBrand(string ABrandID)
        {
            CBrandPrice vCurrent = null;
            InitManager(m_SysConfigRole);

            // A null or empty ID returns null and leaves the current brand untouched.
            if (!string.IsNullOrEmpty(ABrandID))
            {
                if (m_CurrBrand != null)
                {
                    if (CCommonOperation.SameText(ABrandID, m_CurrBrand.BrandID))
                    {
                        vCurrent = m_CurrBrand;
                    }
                    else
                    {
                        // The current brand is replaced even when the ID is not found: with brands
                        // A and B listed and A current, OpenBrand("C") returns null and clears the
                        // current brand.
                        vCurrent = FindBrand(ABrandID);
                        m_CurrBrand = vCurrent;
                    }
                }
                else
                {
                    vCurrent = FindBrand(ABrandID);
                    m_CurrBrand = vCurrent;
                }
            }

            return vCurrent;
        }

        /// <summary>
        /// 打开拥有者厂牌，没有拥有者厂牌时打开私有厂牌
        /// </summary>
        /// <returns>返回厂牌对象</returns>
        public IBrandPrice OpenDefaultBrand()
        {
            IBrandPrice vBrandResult = null;
            InitManager(m_SysConfigRole);

            SBrandInfo vBrand;
            if (this.m_BrandInfoManager.IsHasOwnerBrand())
            {
                vBrand = this.m_BrandInfoManager.GetOwnerBrand();
            }
            else
            {
                vBrand = this.m_BrandInfoManager.GetPrivateBrand();

            }
            // m_BrandID is updated only when the brand is actually found in the list.
            vBrandResult = this.OpenBrand(vBrand.BrandID);

            if (vBrandResult != null)
            {
                m_BrandID = vBrandResult.BrandID;
            }


            return vBrandResult;
        }

        private CBrandPrice FindBrand(string ABrandID)
        {
            CBrandPrice vResult = null;
            InitManager(m_SysConfigRole);
            if (m_BrandList.Count > 0)
            {
                // A linear scan that returns the first matching ID, or null.
                foreach (CBrandPrice vBrandInfo in m_BrandList)
                {
                    if (CCommonOperation.SameText(ABrandID, vBrandInfo.BrandID))
                    {
                        vResult = vBrandInfo;
                        break;
                    }
                }
            }
            return vResult;
        }

        public void RevertPriceByRange(IComponentList AList)
        {
            // Fetches the brand info service from the factory afresh rather than using the field,
            // then reverts the current brand's prices for the listed components.
            CBrandInfoManager vBrandManager = (CBrandInfoManager)CBrandInfoFactory.GetBrandInfoSvc(m_SysConfigRole);
            vBrandManager.RevertBrandPrice(this.m_CurrBrand, AList);

        }

        public void RevertAllPrice()
        {
            // Hands a new, empty component list to RevertPriceByRange.
            IComponentList vList = new CComponentList();

            this.RevertPriceByRange(vList);
        }

        #region 异次元定价器价格同步本地实现，提供给客户端 用于接受发布数据
        public void OnGetPriceData(string ABrandID, ExDataTable AEnableTable, out byte[] AData)
        {
            // The service is bound to this manager's m_BrandID, while the data is requested for
            // ABrandID, the brand the caller asks about.
            CLocalPriceService vLocalPriceManager = new CLocalPriceService(m_SysConfigRole, m_BrandID);
            AData = vLocalPriceManager.GetPublishData(ABrandID, AEnableTable);
        }
        #endregion

    }
}
