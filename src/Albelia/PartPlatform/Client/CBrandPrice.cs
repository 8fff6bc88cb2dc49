/*
 * Groups the price-related managers of one brand together with its display and ownership flags.
 * InitManager builds all the managers together the first time any manager property or
 * ResetComponentPrice is used. They all share the role, brand-info manager and brand ID passed to
 * the constructor. The colour price manager sits over a colour service that also gets the part
 * platform, and it is handed to both the colour sort and component price managers. The component
 * price manager in turn feeds the component sort manager, and BrandKind is derived from the
 * IsOwner, IsPrivate and IsLocalCalculate flags.
 */
using System;
using System.Runtime.InteropServices;

using quaveTia.Common;
using quaveTia.Common.Data;
using quaveTia.Client.Common;
using Albelia.PartPlatform.Common;
using Albelia.PartPlatform.Common.Interfaces;

namespace Albelia.PartPlatform.Client
{
    [ClassInterface( ClassInterfaceType.None )]
    public class CBrandPrice : CBaseClientManager, IBrandPrice
    {
        private CAdjustSizeManager m_AdjustSizeManager;
        private CCalculateModeManager m_CalculateModeManager;
        private CColorSortManager m_ColorSortManager;
        private CPropKeywordManager m_PropKeywordManager;
        private CRawMaterialManager m_RawMaterialManager;
        private CStatSortManager m_StatSortManager;
        private CWorkingSortManager m_WorkingSortManager;
        private CComponentPriceManager m_ComponentPriceManager;
        private CComponentSortManager m_ComponentSortManager;

        private IBrandInfoManager m_BrandInfoManager;
        private bool m_IsLocalCalculate;
        private bool m_IsOwner;
        private bool m_IsPrivate;
        private bool m_IsDisplayDetail;

        private string m_BrandName_CN = String.Empty;

        private bool m_IsInit = false;
        private int m_Order = 0;

        /// <summary>
        /// Only the colour service and the colour sort manager receive the part platform.
        /// </summary>
        private IPartPlatform m_PartPlatrform;
        /// <summary>
        /// Not exposed as a property; one instance is passed to both the colour sort and component
        /// price managers.
        /// </summary>
        private CColorPriceManager m_ColorPriceManager;

        /// <summary>
        /// Every manager getter calls InitManager first, so reading any of them builds all the
        /// managers on first use and returns the same instances afterwards.
        /// </summary>
        public IAdjustSizeManager AdjustSizeManager
        {
            get 
            {
                InitManager(m_SysConfigRole, m_BrandInfoManager, m_BrandID);
                return m_AdjustSizeManager; 
            }
        }

        public ICalculateModeManager CalculateModeManager
        {
            get 
            {
                InitManager(m_SysConfigRole, m_BrandInfoManager, m_BrandID);
                return m_CalculateModeManager; 
            }
        }

        public IColorSortManager ColorSortManager
        {
            get 
            {
                InitManager(m_SysConfigRole, m_BrandInfoManager, m_BrandID);
                return m_ColorSortManager; 
            }
        }

        public IPropKeywordManager PropKeywordManager
        {
            get 
            {
                InitManager(m_SysConfigRole, m_BrandInfoManager, m_BrandID);
                return m_PropKeywordManager; 
            }
        }

        public IRawMaterialManager RawMaterialManager
        {
            get 
            {
                InitManager(m_SysConfigRole, m_BrandInfoManager, m_BrandID);
                return m_RawMaterialManager; 
            }
        }

        public IStatSortManager StatSortManager
        {
            get 
            {
                InitManager(m_SysConfigRole, m_BrandInfoManager, m_BrandID);
                return m_StatSortManager; 
            }
        }

        public IWorkingSortManager WorkingSortManager
        {
            get 
            {
                InitManager(m_SysConfigRole, m_BrandInfoManager, m_BrandID);
                return m_WorkingSortManager; 
            }
        }

        public IComponentPriceManager ComponentPriceManager
        {
            get 
            {
                InitManager(m_SysConfigRole, m_BrandInfoManager, m_BrandID);
                return m_ComponentPriceManager; 
            }
        }

        public IComponentSortManager ComponentSortManager
        {
            get 
            {
                InitManager(m_SysConfigRole, m_BrandInfoManager, m_BrandID);
                return m_ComponentSortManager; 
            }
        }

        public string BrandName_CN
        {
            get { return m_BrandName_CN; }
            set { m_BrandName_CN = value; }
        }

        public bool IsOwner
        {
            get { return m_IsOwner; }
            set { m_IsOwner = value; }
        }

        public bool IsPrivate
        {
            get { return m_IsPrivate; }
            set { m_IsPrivate = value; }
        }

        public bool IsLocalCalculate
        {
            get { return m_IsLocalCalculate; }
            set { m_IsLocalCalculate = value; }
        }

        public bool IsDisplayDetail
        {
            get { return m_IsDisplayDetail; }
            set { m_IsDisplayDetail = value; }
        }

        public int Order
        {
            get { return m_Order; }
            set { m_Order = value; }
        }

        bool m_IsTest = false;

        public bool IsTest
        {
            set { m_IsTest = value; }
            get { return m_IsTest; }
        }

        public EBrandKind BrandKind
        {
            get
            {
                // Flags are checked in order: IsOwner gives Owner whatever else is set, then
                // IsPrivate gives Priver, then IsLocalCalculate gives Publish, and with none set
                // the default Priver stays. For example, IsOwner and IsPrivate false with
                // IsLocalCalculate true yields Publish, while IsPrivate true with IsLocalCalculate
                // true yields Priver.
                EBrandKind AKind = EBrandKind.Priver;

                if (IsOwner)
                {
                    AKind = EBrandKind.Owner;
                }
                else if (IsPrivate)
                {
                    AKind = EBrandKind.Priver;
                }
                else if (IsLocalCalculate)
                {
                    AKind = EBrandKind.Publish;
                }
                return AKind;
            }
        }

        /// <summary>
        /// Sets no fields, so the brand-info manager and the platform stay null.
        /// </summary>
        public CBrandPrice()
        {
        }

        public CBrandPrice(ISysConfigRole ASysConfigRole, IBrandInfoManager ABrandInfoManager, string ABrandID, IPartPlatform APartPlatform)
            : base(ASysConfigRole, ABrandID, (IDataAccess)null)
        {
            // No data access object is given to the base class; the brand-info manager and
            // platform are only stored here until InitManager uses them.
            m_BrandInfoManager = ABrandInfoManager;
            m_PartPlatrform = APartPlatform;
        }

        private void InitManager(ISysConfigRole ASysConfigRole, IBrandInfoManager ABrandInfoManager, string ABrandID)
        {
            // m_IsInit is set only after every manager has been built, so if a constructor throws,
            // the next access starts the whole build again.
            if (!m_IsInit)
            {
                m_AdjustSizeManager = new CAdjustSizeManager(ASysConfigRole, ABrandInfoManager, ABrandID);
                m_CalculateModeManager = new CCalculateModeManager(ASysConfigRole, ABrandInfoManager, ABrandID);
                
                // The stat sort manager is built before the component price manager, which takes
                // it as an argument.
                m_StatSortManager = new CStatSortManager(ASysConfigRole, ABrandInfoManager, ABrandID);
                // A new colour service is made for each build and used only by the colour price
                // manager.
                CColorService ColorService = new CColorService(ASysConfigRole, ABrandInfoManager, ABrandID, m_PartPlatrform);
                m_ColorPriceManager = new CColorPriceManager(ASysConfigRole, ABrandID, ColorService);

                m_ColorSortManager = new CColorSortManager(ASysConfigRole, ABrandInfoManager, ABrandID, m_PartPlatrform, m_ColorPriceManager);
                
                m_ComponentPriceManager = new CComponentPriceManager(ASysConfigRole, ABrandInfoManager, ABrandID, m_StatSortManager,m_ColorPriceManager);
                m_PropKeywordManager = new CPropKeywordManager(ASysConfigRole, ABrandInfoManager, ABrandID);
                m_RawMaterialManager = new CRawMaterialManager(ASysConfigRole, ABrandInfoManager, ABrandID);
                m_WorkingSortManager = new CWorkingSortManager(ASysConfigRole, ABrandInfoManager, ABrandID);
 
                // The component sort manager comes last because it needs the component price
                // manager.
                m_ComponentSortManager = new CComponentSortManager(ASysConfigRole, ABrandInfoManager, ABrandID, m_ComponentPriceManager);

                m_IsInit = true;
            }
        }

        /// <summary>
        /// This triggers InitManager first, so it works even if no manager property has been read.
        /// </summary>
        public void ResetComponentPrice(byte[] AData)
        {
            InitManager(m_SysConfigRole, m_BrandInfoManager, m_BrandID);
            // The byte data is passed unchanged to the component price manager.
            m_ComponentPriceManager.ResetComponentPirce(AData);
        }

        string IBrandPrice.BrandID
        {
            // The interface BrandID is implemented explicitly and returns the brand ID held by the
            // base class.
            get { return base.BrandID; }
        }
    }
}
