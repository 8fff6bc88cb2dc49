/*
 * Builds one brand's set of part, material, product, template and expert-system managers, and
 * answers lookups and rule-matching queries through them. Both constructors call Init, which for a
 * part brand runs InitPartBrand before InitProductBrand, because the product managers are built
 * from the part define and property editor managers made first. The rule-matching methods reset
 * the shared expert navigator, match the facts, then fetch part define and template rows for the
 * bound IDs and merge them into one table. Most part and material methods throw for a Product
 * brand type, and GetDesingerFacts throws for a Part one. CYPSPartBrand keeps the same setup but
 * picks its data service by whether a user is logged in.
 */
using System;
using System.Collections.Generic;
using quaveTia.Common;
using quaveTia.Common.Data;
using Albelia.PartPlatform.Common;
using Albelia.PartPlatform.Client.ExpertSystem;

using Albelia.PartPlatform.Common.PartModel;
using System.Data;
using Albelia.PartPlatform.Client.PartService;
using quaveTia.Client.Common;

namespace Albelia.PartPlatform.Client
{
    /// <summary>
    /// A brand whose managers are all created eagerly during construction and then reached through
    /// read-only properties. Query methods record errors through m_ErrorObj and the inherited error
    /// helpers, so callers get a null or empty result instead of an exception when matching fails.
    /// The exceptions are the brand-type guards, which throw directly.
    /// </summary>
    [Serializable]
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class CPartBrand : CBaseBrand, IBrand,IPartDefineQuery
    {
        /// <summary>
        /// Cached result table reused by GetExpertResultSchema; each call clears it and hands back
        /// the same instance.
        /// </summary>
        protected quaveTia.Common.Data.ExDataTable m_ExpertResultTable;

        /// <summary>
        /// Sort tree built from m_PartDefineSortManager in InitPartBrand.
        /// </summary>
        protected IPartDefineSort m_PartDefineSort;
        protected IPartDefineSortManager m_PartDefineSortManager;

        /// <summary>
        /// Held as the concrete type so InitPartBrand can store either CPartDefineManager or
        /// CClientPartDefineManager here and later set its PartTemplateManager.
        /// </summary>
        private CPartDefineManager m_PartDefineManager;
        private IPartStructManager m_PartStructManager;

        // Material
        private IMaterialColorSort m_MaterialSort;
        private IMaterialColorSortManager m_MaterialColorSortManager;
        private IMaterialColorManager m_MaterialColorManager;
        private IMaterialManager m_MaterialManager;

        //ProductType
        private IProductCatalogManager m_ProductCatalogManger;
        private IDesignerDefineManager m_ProductDesingnerManager;
        private IProductStyleManager m_StyleManager;

        /// <summary>
        /// Source of ExpertSystemNavigator and ExpertSystemConfig; those two properties dereference
        /// it, so they only work after InitPartBrand has run.
        /// </summary>
        private SolreVioSystemManager m_ExpertSystemManager;
        /// <summary>
        /// Remote counterpart of the expert navigator, built from the config role and brand ID
        /// only.
        /// </summary>
        private CExpertSysClientService m_RemoteExpertNavigator;

        private IPropEditorManager m_PropEditorManager;
        private CPartStructBuilder m_PartStructBuilder;
        private CPartShapeDefineManager m_PartShapeDefineManager;
        private IPartTemplateManager m_PartTemplateManager;
        /// <summary>
        /// Created lazily by GetResManager on first use rather than in Init.
        /// </summary>
        private CResManager m_ResManager;
        private IBrandPartitionParamManager m_BrandParamManager;

        #region Properties
        public IMaterialColorManager MaterialColorManager
        {
            get { return m_MaterialColorManager; }
        }

        public IMaterialColorSortManager MaterialColorSortManager
        {
            get { return m_MaterialColorSortManager; }
        }

        public IMaterialColorSort MaterialColorSortTree
        {
            get { return m_MaterialSort; }
        }

        public IMaterialManager MaterialManager
        {
            get { return m_MaterialManager; }
        }

        public IPartDefineManager PartDefineManager
        {
            get { return m_PartDefineManager; }
        }

        public IPartDefineSortManager PartDefineSortManager
        {
            get { return m_PartDefineSortManager; }
        }

        public IPartDefineSort PartDefineSortTree
        {
            get { return m_PartDefineSort; }
        }

        public IPartStructManager PartStructManager
        {
            get { return m_PartStructManager; }
        }

        public IPropEditorManager PropEditors
        {
            get { return m_PropEditorManager; }
        }

        public IDesignerDefineManager DesingerDefines
        {
            get { return m_ProductDesingnerManager; }
        }

        public IProductCatalogManager ProductCatalogs
        {
            get { return m_ProductCatalogManger; }
        }

        public IProductStyleManager ProductStyles
        {
            get { return m_StyleManager; }
        }

        /// <summary>
        /// The rule methods cast this value to the client ExpertSystemNavigator and call Reset on
        /// it before each match, so one navigator is shared across all queries of this brand.
        /// </summary>
        public SolreVioSystemNavigator ExpertSystemNavigator
        {
            get { return m_ExpertSystemManager.Navigator; }
        }

        public CExpertSysClientService RemoteExpertNavigator
        {
            get { return m_RemoteExpertNavigator; }
        }

        public SolreVioSystemConfig ExpertSystemConfig
        {
            get { return m_ExpertSystemManager.Config; }
        }

        public SolreVioSystemManager ExpertSystemManager
        {
            get { return m_ExpertSystemManager; }
        }

        /// <summary>
        /// The setter lets callers replace the template manager created in InitPartBrand. The part
        /// define manager keeps the instance it was given at start-up.
        /// </summary>
        public IPartTemplateManager PartTemplates
        {
            get { return m_PartTemplateManager; }
            set { m_PartTemplateManager = value; }
        }

        public IBrandPartitionParamManager BrandParamManager
        {
            get { return m_BrandParamManager; }
            set { m_BrandParamManager = value; }
        }
        #endregion

        /// <summary>
        /// The field initializer runs before either constructor body. Init therefore sees Part and
        /// takes the part branch, and no code in this document reassigns the field.
        /// </summary>
        protected EBrandType m_BrandType = EBrandType.Part;

        #region Construct-Destruct
        /// <summary>
        /// InitPartBrand reads m_SysConfigRole straight away, so this constructor relies on the
        /// base default constructor having left it usable.
        /// </summary>
        public CPartBrand()
        {
            Init();
        }

        /// <summary>
        /// Init is virtual, so for a CYPSPartBrand its override runs here, before the derived
        /// constructor body. InitPartBrand then replaces the data service passed in with the one
        /// from GetDataSvc.
        /// </summary>
        internal CPartBrand(ISysConfigRole ASysConfigRole, string ABrandID, IDataAccess ADataSvc)
            : base(ASysConfigRole, ABrandID, ADataSvc)
        {
            Init();
        }

        /// <summary>
        /// Clears only the part-structure, part-define and material references before the base
        /// dispose. The product, template, expert-system and resource managers stay referenced.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            m_PartStructManager = null;
            // Part shape Define
            m_PartDefineSort = null;
            m_PartDefineSortManager = null;
            m_PartDefineManager = null;
            // Material
            m_MaterialSort = null;
            m_MaterialColorSortManager = null;
            m_MaterialColorManager = null;
            m_MaterialManager = null;

            base.Dispose(disposing);
        }
        #endregion
        #region App_Init
        /// <summary>
        /// Order matters. InitProductBrand passes m_PartDefineManager and m_PropEditorManager into
        /// its managers, so in the Product branch those arguments are whatever the fields hold at
        /// that point.
        /// </summary>
        protected virtual void Init()
        {
            if (m_BrandType == EBrandType.Product)
            {
                InitProductBrand();
            }
            else
            {
                InitPartBrand();
                InitProductBrand();
            }
        }
        /// <summary>
        /// The catalog manager receives this brand itself, so it can query back through the brand's
        /// properties.
        /// </summary>
        protected virtual void InitProductBrand()
        {
            m_StyleManager = new CProductStyleManager(m_PartDefineManager, m_SysConfigRole, BrandID, m_DataSvc);
            m_ProductDesingnerManager = new CDesignerDefineManager(m_SysConfigRole, m_PropEditorManager, BrandID, m_DataSvc);

            m_ProductCatalogManger = new CProductCatalogManager(m_SysConfigRole, this, m_DataSvc);
        }

        /// <summary>
        /// Creates managers in dependency order: the data service first, then property editors and
        /// shape definitions, part definitions, sort tree, part structure and builder, materials,
        /// expert system, templates, and finally brand parameters. Each later manager takes
        /// references to earlier ones, so reordering these lines hands nulls to constructors.
        /// </summary>
        protected virtual void InitPartBrand()
        {
            // User found by application name, passed to the part define, structure and builder
            // managers. It is reassigned later only for the storage-directory step.
            IUserInfo uInfo = m_SysConfigRole.UserAccountsManager.FindLocalUserInfo(m_SysConfigRole.AppName);
            // User from the client user manager. It only decides the brand storage directory at
            // the end of this method.
            IUserInfo myUInfo = ((IClientUserManager)m_SysConfigRole.AppRole.UserManager).FindLocalUserInfo();

            // Virtual, so CYPSPartBrand can choose a different data service. Every manager below
            // is built with the result.
            m_DataSvc = GetDataSvc(m_SysConfigRole);
            m_PropEditorManager = new CPropEditorManager(m_SysConfigRole, m_DataSvc, this.BrandID);

            m_PartShapeDefineManager = new CPartShapeDefineManager(m_SysConfigRole, this.BrandID, m_DataSvc);
            //根据客户端类型初始化不同的CPartDefineManager对象
            if (m_SysConfigRole.AppRole.AppType != EAppType.Standalone)
            {
                // Any non-standalone app gets the client define manager, which can preload
                // definitions once the structure manager exists.
                m_PartDefineManager = new CClientPartDefineManager(m_SysConfigRole, uInfo, m_PartShapeDefineManager.PartShapeDefineService, this.BrandID, this.DataSvc);
            }
            else
            {
                m_PartDefineManager = new CPartDefineManager(m_SysConfigRole, uInfo, m_PartShapeDefineManager.PartShapeDefineService, this.BrandID, this.DataSvc);
            }
            // Both the sort manager and the tree built from it depend on the define manager just
            // chosen.
            m_PartDefineSortManager = new CPartDefineSortManager(m_SysConfigRole, this.BrandID, m_PartDefineManager, this.DataSvc);
            m_PartDefineSort = new CPartDefineSort((CPartDefineSortManager)m_PartDefineSortManager);
            //零件结构
            m_PartStructManager = new CPartStructManager(m_SysConfigRole, uInfo, m_PartDefineManager,
                m_PartShapeDefineManager.PartShapeDefineService, this.BrandID, this.DataSvc);
            // Preloading has to wait until m_PartStructManager exists, because it is passed in.
            if (m_PartDefineManager is CClientPartDefineManager)//如果是客户端
            {
                ((CClientPartDefineManager)m_PartDefineManager).BeforehandLoad(m_PartStructManager);
            }
            // The builder gets this brand as well, for use in BuildPartStruct and BuildPartShapes.
            m_PartStructBuilder = new CPartStructBuilder(m_SysConfigRole, uInfo, (CPartStructManager)m_PartStructManager, this.BrandID, this.DataSvc, this);
            //材料
            m_MaterialManager = new CMaterialManager(m_SysConfigRole, this.BrandID, this.DataSvc);
            // The material chain is strictly ordered: materials, then colors built on them, then
            // color sorts built on colors, then the sort tree. Each step casts the previous
            // manager to its concrete type.
            m_MaterialColorManager = new CMaterialColorManager(m_SysConfigRole, this.BrandID, (CMaterialManager)m_MaterialManager, m_DataSvc);
            m_MaterialColorSortManager = new CMaterialColorSortManager(m_SysConfigRole, this.BrandID, (CMaterialColorManager)m_MaterialColorManager, m_DataSvc);
            m_MaterialSort = new CMaterialColorSort((CMaterialColorSortManager)m_MaterialColorSortManager);
            //专家系统
            m_ExpertSystemManager = new Albelia.PartPlatform.Client.ExpertSystem.ExpertSystemManager(this.BrandID, this.DataSvc);
            m_RemoteExpertNavigator = new CExpertSysClientService(m_SysConfigRole, this.BrandID);
            //模板
            m_PartTemplateManager = new CClientPartTemplateManager(m_PartDefineManager, m_SysConfigRole, BrandID, DataSvc);
            // Links templates back into the define manager after both exist, so the define manager
            // can resolve templates.
            m_PartDefineManager.PartTemplateManager = m_PartTemplateManager;
            // Goes through the property setter, so m_BrandParamManager is the instance later cast
            // in the storage-directory step and in GetBrandConstByID.
            BrandParamManager = new CBrandPartitionParamManager(m_SysConfigRole, BrandID);
            #region 初始化品牌用户存储目录
            // The storage directory is set only when a local client user exists. Otherwise the
            // parameter manager keeps whatever default it has.
            if (myUInfo != null)//如果本地用户信息不为空
            {
                // For an OnDiggerUser-kind local user, the directory comes from the remote user
                // lookup instead. If that lookup returns null, no directory is set.
                if (myUInfo.LocalUserKind == ELocalUserKind.OnDiggerUser)//myUInfo处于本地时。
                {
                    uInfo = ((IClientUserManager)m_SysConfigRole.AppRole.UserManager).FindRemoteUser(m_SysConfigRole);
                }
                else
                {
                    uInfo = myUInfo;
                }
                // The directory is keyed by the catalog ID derived from the chosen user's login
                // name.
                if (uInfo != null)
                {
                    ((CBrandPartitionParamManager)BrandParamManager).SetLocalBrandDir(quaveTia.Client.Common.CUserLicensesManager.GetUserCatalogID(uInfo.LoginName));
                }
            }
            #endregion
        }


        /// <summary>
        /// Default data service from the platform data service manager for this brand ID.
        /// </summary>
        protected virtual IDataAccess GetDataSvc(ISysConfigRole ASysConfigRole)
        {
            CPlatformDataSvcManager csm = new CPlatformDataSvcManager(ASysConfigRole, this.BrandID);
            return csm.GetDataSvc(ASysConfigRole);
        }
        #endregion

        /// <summary>
        /// Reloads the property editor, part define, part structure, material color, material and
        /// template managers in that order. Sort trees and product managers are not refreshed here.
        /// The casts fail with InvalidCastException if a field holds a type not derived from the
        /// one named.
        /// </summary>
        public void RefreshBrand()
        {
            ((CPropEditorManager)m_PropEditorManager).Refresh();

            m_PartDefineManager.Refresh();
            ((CPartStructManager)m_PartStructManager).Refresh();

            ((CMaterialColorManager)m_MaterialColorManager).Refresh();
            ((CMaterialManager)m_MaterialManager).Refresh();

            ((CPartTemplateManager)m_PartTemplateManager).Refresh();
        }

        /// <summary>
        /// A null or empty ID returns null without calling the manager. Any other ID goes to
        /// GetDefine, which reports problems through m_ErrorObj.
        /// </summary>
        public IPartDefine GetPartDefineByID(string AID)
        {
            if (string.IsNullOrEmpty(AID))
            {
                return null;
            }
            return m_PartDefineManager.GetDefine(AID, ref m_ErrorObj);
        }
        /// <summary>
        /// Same empty-ID short cut as GetPartDefineByID, for templates.
        /// </summary>
        public IPartTemplate GetPartTemplateByID(string AID)
        {
            if (string.IsNullOrEmpty(AID))
            { return null; }
            return m_PartTemplateManager.GetTemplate(AID);
        }

        #region [PartBrand-IPartDefineQuery]
        /// <summary>
        /// The brand ID argument is ignored; lookups always use this brand's own manager.
        /// </summary>
        IPartDefine IPartDefineQuery.GetPartDefineByID(string APartDefineID,string ABrandID)
        {
            return GetPartDefineByID(APartDefineID);
        }
        IPartTemplate IPartDefineQuery.GetPartTemplateByID(string AID, string ABrandID)
        {
            return GetPartTemplateByID(AID);
        }
        #endregion

        /// <summary>
        /// No empty-code check here, unlike the ID lookups; the code is passed straight to
        /// GetDefineByCode.
        /// </summary>
        public IPartDefine GetPartDefineByCode(string ACode)
        {
            return m_PartDefineManager.GetDefineByCode(ACode, ref m_ErrorObj);
        }
        /// <summary>
        /// ABrandID is ignored; the single-argument overload decides the result.
        /// </summary>
        public IPartDefine GetPartDefineByCode(string APartDefineCode, string ABrandID)
        {
            return GetPartDefineByCode(APartDefineCode);
        }
        #region Queries
        /// <summary>
        /// Matches facts against rules, starting from AInRuleTag. The bound items are returned only
        /// when the matched rule has at least one bind ID. If the rule has no bind IDs, or any step
        /// throws, the out table stays null. An exception after the match still returns the matched
        /// rule, because lResultRule was already assigned.
        /// </summary>
        public CRuleTag MatchRule(
            CRuleTag AInRuleTag,
            string AFacts, out ExDataTable ABindItemDataTable, bool AIgnoreUnknowFact)
        {
            // Product brands throw here instead of recording an error, pointing callers to the
            // brand manager.
            if (m_BrandType == EBrandType.Product)
            {
                Exception ex = new Exception("Please Access BrandManager's IBrand.MatchRule");
                throw ex;
            }

            CRuleTag lResultRule = null;
            // Prepares m_ErrorObj before the navigator and manager calls that report through it.
            GetErrorObj(ref m_ErrorObj);
            ABindItemDataTable = null;

            try
            {
                Albelia.PartPlatform.Client.ExpertSystem.ExpertSystemNavigator lNavigator = (Albelia.PartPlatform.Client.ExpertSystem.ExpertSystemNavigator)this.ExpertSystemNavigator;
                // Reset clears any state left on the shared navigator by an earlier query, so it
                // does not affect this match.
                ExpertSystemNavigator.Reset();
                lResultRule = lNavigator.MatchRule(AInRuleTag, this.BrandID, AFacts, AIgnoreUnknowFact);

                if (lResultRule != null
                    && lResultRule.BindIDList != null
                    && lResultRule.BindIDList.Count != 0)
                {
                    // The navigator holds the table of IDs bound by the last match. Definitions
                    // and templates are both looked up from it.
                    ExDataTable lBoundIDTable = lNavigator.GetMatRuleTable();
                    ExDataTable lTmpDataTable = new ExDataTable();

                    lTmpDataTable.Vdata = m_PartDefineManager.QueryDefineInfos(this.BrandID,
                        lBoundIDTable);

                    // Template rows for the same IDs are merged into, or replace, the definition
                    // table.
                    TransactQueryData(lBoundIDTable, ref lTmpDataTable);
                    ABindItemDataTable = lTmpDataTable;
                }
            }
            catch (Exception ex)
            {
                ErrorTransact(ex);
            }

            return lResultRule;
        }

        /// <summary>
        /// Adds template rows for the bound IDs to APartDefineTable. If templates are found and the
        /// definition table has rows, the two are merged. If the definition table is null or empty,
        /// it is replaced by the template table. If no templates are found, APartDefineTable is
        /// left as it was. For example, 3 definition rows plus 2 template rows give the caller one
        /// merged table.
        /// </summary>
        private void TransactQueryData(ExDataTable ASourceIDTable,ref ExDataTable APartDefineTable)
        {
            ExDataTable _ExDataTable=new ExDataTable();
            _ExDataTable.Vdata = m_PartTemplateManager.QueryTemplateInfos(BrandID, ASourceIDTable);
            if (_ExDataTable != null && _ExDataTable.Rows.Count > 0)//有模板就合并模板。
            {
                if (APartDefineTable != null && APartDefineTable.Rows.Count > 0)
                {
                  
                    APartDefineTable.Merge(_ExDataTable);
                }
                else
                {
                    APartDefineTable = _ExDataTable;
                }
            }
        }

        /// <summary>
        /// Like MatchRule, but matching is restricted to the listed part define IDs. On a match
        /// with bind IDs, the out value becomes the merged definition and template table, with its
        /// default view sorted by Code ascending. The wrapper row built on the shared schema table
        /// is only used in between. Without such a match, the out value is the cleared shared
        /// schema table with no rows.
        /// </summary>
        public ExpertSystem.CRuleTag MatchRuleRange(List<string> ARestrictPartDefineIDList, string AFacts, out ExDataTable ABindItemDataTable,bool AIgnoreUnknowFact)
        {
            if (m_BrandType == EBrandType.Product)
            {
                Exception exce = new Exception("Please Access BrandManager's IBrand.MatchRuleRange");
                throw exce;
            }

            CRuleTag lResultTag = null;
            // The out value is assigned before the try block, so it is set even when matching
            // throws.
            ABindItemDataTable = GetExpertResultSchema();

            GetErrorObj(ref m_ErrorObj);

            try
            {
                Albelia.PartPlatform.Client.ExpertSystem.ExpertSystemNavigator lNavigator = (Albelia.PartPlatform.Client.ExpertSystem.ExpertSystemNavigator)ExpertSystemNavigator;
                ExpertSystemNavigator.Reset();
                lResultTag = lNavigator.MatchRule(ARestrictPartDefineIDList, this.BrandID, AFacts, AIgnoreUnknowFact);

                if (lResultTag != null
                    && lResultTag.BindIDList != null
                    && lResultTag.BindIDList.Count != 0)
                {
                    // Spare facts are stored in the row only when the navigator returns some;
                    // otherwise the SpareFact cell stays empty.
                    ExDataTable lSpareFact = lNavigator.GetSpareFacts(lResultTag, this.BrandID);
                    DataRow lNewRow = ABindItemDataTable.NewRow();
                    if (lSpareFact != null)
                    {
                        lNewRow["SpareFact"] = lSpareFact.Vdata;
                    }

                    ExDataTable lBoundIDTable = lNavigator.GetMatRuleTable();
                    ExDataTable lPartDefineTable = new ExDataTable();
                    lPartDefineTable.Vdata = m_PartDefineManager.QueryDefineInfos(this.BrandID,
                        lBoundIDTable);
                    ExDataTable _ExDataTable = new ExDataTable();//如果有模板。
                    _ExDataTable.Vdata = m_PartTemplateManager.QueryTemplateInfos(this.BrandID,
                        lBoundIDTable);//合并所有模板。
                    // Here templates are merged unconditionally, without the empty checks that
                    // TransactQueryData makes.
                    lPartDefineTable.Merge(_ExDataTable);
                    lNewRow["PartDefineInfo"] = lPartDefineTable.Vdata;
                    ABindItemDataTable.Rows.Add(lNewRow);
                    ABindItemDataTable.AcceptChanges();

                    // Sorting is applied through DefaultView only, so the row order of the table
                    // itself is unchanged.
                    lPartDefineTable.DefaultView.Sort = string.Format("{0} asc", "Code");
                    ABindItemDataTable = lPartDefineTable;
                }
            }
            catch (Exception ex)
            {
                ErrorTransact(ex);
            }
            return lResultTag;
        }
        /// <summary>
        /// A null or empty code returns null without a lookup.
        /// </summary>
        public IMaterialColor GetMaterialColorByCode(string AColorCode)
        {
            if (m_BrandType == EBrandType.Product)
            {
                Exception exce = new Exception("Please Access BrandManager's IBrand.GetMaterialColorByCode");
                throw exce;
            }

            IMaterialColor lColor = null;
            if (AColorCode != null && AColorCode != string.Empty)
            {
                lColor = this.MaterialColorManager.GetMaterialColor(AColorCode, ref m_ErrorObj);
            }
            return lColor;
        }

        /// <summary>
        /// Unlike the other material lookups, this one runs CheckError on m_ErrorObj after the
        /// call, so the error the manager records is handled right here.
        /// </summary>
        public IMaterial GetMaterial(IMaterialColor AColor, string AID)
        {
            if (m_BrandType == EBrandType.Product)
            {
                Exception exce = new Exception("Please Access BrandManager's IBrand.GetMaterial");
                throw exce;
            }

            IMaterial lMat = this.MaterialManager.GetMaterial(AColor, AID, ref m_ErrorObj);
            CheckError(m_ErrorObj);
            return lMat;
        }

        public IMaterial GetMaterialByID(string AID)
        {
            if (m_BrandType == EBrandType.Product)
            {
                Exception exce = new Exception("Please Access BrandManager's IBrand.GetMaterialByID");
                throw exce;
            }

            return this.MaterialManager.GetMaterialByID(AID);
        }

        public IMaterial GetMaterialByCode(string AMaterialCode)
        {
            if (m_BrandType == EBrandType.Product)
            {
                Exception ex = new Exception("Please Access BrandManager's IBrand.GetMaterialByCode");
                throw ex;
            }

            return MaterialManager.GetMaterialByCode(AMaterialCode);
        }


        #endregion
        #region 零部件结构构建

        /// <summary>
        /// Builds virtual parts by default.
        /// </summary>
        public void BuildPartStruct(IPart APart, IPartDefine APartDefine)
        {
            BuildPartStruct(APart, APartDefine, true);
        }
        public void BuildPartStruct(IPart APart, IPartDefine APartDefine, bool AIsBuildVirtual)
        {
            if (m_BrandType == EBrandType.Product)
            {
                Exception ex = new Exception("Please Access BrandManager's IBrand.BuildPartStruct");
                throw ex;
            }
            m_PartStructBuilder.BuildPartStruct(APart, APartDefine, AIsBuildVirtual);
        }

        /// <summary>
        /// Rebuilds structure from persisted data and, unlike the other overload, has no brand-type
        /// guard.
        /// </summary>
        public void BuildPartStruct(IPart APart, string APersistentData)
        {
            m_PartStructBuilder.BuildPartStruct(APart, APersistentData);
        }
        public void BuildPartShapes(IPart APart, IPartDefine APartDefine)
        {
            if (m_BrandType == EBrandType.Product)
            {
                Exception ex = new Exception("Please Access BrandManager's IBrand.BuildPartShapes");
                throw ex;
            }
            m_PartStructBuilder.BuildPartShapes(APart, APartDefine);
        }

        #endregion
        #region IProductBrand

        /// <summary>
        /// Delegates with no brand-type guard or null check.
        /// </summary>
        public IDesignerDefine GetDesignerByID(string ADesignerID)
        {
            return m_ProductDesingnerManager.QueryDesignerByID(ADesignerID);
        }

        /// <summary>
        /// Reloads all designers, then scans them in order. For each designer whose ID matches, its
        /// sectors are loaded and scanned. The first sector whose SectorID matches gives the Facts
        /// returned. If no designer and sector pair matches, the method returns an empty string.
        /// Designers with the same ID are all scanned until a sector matches.
        /// </summary>
        public string GetDesingerFacts(string ADesignerID, string ASectorID)
        {
            if (m_BrandType == EBrandType.Part)
            {
                Exception ex = new Exception("Please Access IPartPlatform's IProductBrand.GetDesingerFacts");
                throw ex;
            }
            
            ((CDesignerDefineManager)this.DesingerDefines).Load();
            CDesignerDefine ldr = null;
            CDesignerSectorDefine ldsect = null;
            for (int i = 0; i < this.DesingerDefines.Count; i++)
            {
                ldr = (CDesignerDefine)this.DesingerDefines[i];
                if (ldr.ID == ADesignerID)
                {
                    ldr.LoadDesignerSectors();
                    for (int j = 0; j < ldr.SectorCount; j++)
                    {
                        ldsect = (CDesignerSectorDefine)ldr.GetSector(j);
                        if (ldsect.SectorID == ASectorID)
                        {
                            return ldsect.Facts;
                        }
                    }
                }
            }
            return string.Empty;
        }
        /// <summary>
        /// Matches from no starting rule and returns the shared schema table. It holds one row with
        /// SpareFact and PartDefineInfo data whenever a rule matched, even one with no bind IDs,
        /// and no rows otherwise. The RuleTag column is never filled. Because the same table
        /// instance is reused, a later rule query clears a table returned here.
        /// </summary>
        public System.Data.DataTable MatchRuleV1(string AFacts, bool AIgnoreUnknowFact)
        {
            GetErrorObj(ref m_ErrorObj);
            ExDataTable lExTable = GetExpertResultSchema();

            try
            {
                Albelia.PartPlatform.Client.ExpertSystem.ExpertSystemNavigator lNavigator = (Albelia.PartPlatform.Client.ExpertSystem.ExpertSystemNavigator)this.ExpertSystemNavigator;
                ExpertSystemNavigator.Reset();
                // A null input tag makes MatchRule start from no prior rule.
                CRuleTag lInputRuleTag = null;
                CRuleTag lResultRule = lNavigator.MatchRule(lInputRuleTag, this.BrandID, AFacts,AIgnoreUnknowFact);

                if (lResultRule != null)
                {
                    ExDataTable lSpareFact = lNavigator.GetSpareFacts(lResultRule, this.BrandID);
                    DataRow lrow = lExTable.NewRow();
                    if (lSpareFact != null)
                    {
                        lrow["SpareFact"] = lSpareFact.Vdata;
                    }

                    ExDataTable lBoundIDTable = lNavigator.GetMatRuleTable();
                    ExDataTable lPartDefineTable = new ExDataTable();
                    lPartDefineTable.Vdata = m_PartDefineManager.QueryDefineInfos(this.BrandID,
                        lBoundIDTable);

                    ExDataTable _exDataTable = new ExDataTable();
                    _exDataTable.Vdata = m_PartTemplateManager.QueryTemplateInfos(this.BrandID,
                        lBoundIDTable);
                    lPartDefineTable.Merge(_exDataTable);
                    lrow["PartDefineInfo"] = lPartDefineTable.Vdata;
                    lExTable.Rows.Add(lrow);
                    lExTable.AcceptChanges();
                }
            }
            catch (Exception ex)
            {
                ErrorTransact(ex);
            }

            return lExTable;
        }

        /// <summary>
        /// Same as MatchRuleV1 but restricted to the given part define IDs. The result is the
        /// shared schema table, not the merged definition table, and no sorting is applied.
        /// </summary>
        public System.Data.DataTable MatchRuleRangeV1(List<string> ARestrictPartDefineIDList, string AFacts, bool AIgnoreUnknowFact)
        {
            ExDataTable lExTable = GetExpertResultSchema();

            GetErrorObj(ref m_ErrorObj);

            try
            {
                Albelia.PartPlatform.Client.ExpertSystem.ExpertSystemNavigator lNavigator = (Albelia.PartPlatform.Client.ExpertSystem.ExpertSystemNavigator)ExpertSystemNavigator;
                ExpertSystemNavigator.Reset();
                CRuleTag lResultTag = lNavigator.MatchRule(ARestrictPartDefineIDList, this.BrandID, AFacts, AIgnoreUnknowFact);

                if (lResultTag != null)
                {
                    ExDataTable lSpareFact = lNavigator.GetSpareFacts(lResultTag, this.BrandID);
                    DataRow lrow = lExTable.NewRow();
                    if (lSpareFact != null)
                    {
                        lrow["SpareFact"] = lSpareFact.Vdata;
                    }

                    ExDataTable lBoundIDTable = lNavigator.GetMatRuleTable();

                    ExDataTable lPartDefineTable = new ExDataTable();
                    lPartDefineTable.Vdata = m_PartDefineManager.QueryDefineInfos(this.BrandID,
                        lBoundIDTable);

                    ExDataTable _exDataTable = new ExDataTable();//如果有模板
                    _exDataTable.Vdata = m_PartTemplateManager.QueryTemplateInfos(this.BrandID,
                        lBoundIDTable);
                    lPartDefineTable.Merge(_exDataTable);
                    lrow["PartDefineInfo"] = lPartDefineTable.Vdata;
                    lExTable.Rows.Add(lrow);
                    lExTable.AcceptChanges();
                }
            }
            catch (Exception ex)
            {
                ErrorTransact(ex);
            }

            return lExTable;
        }
        #endregion
        #region [PrivateMethod]
        /// <summary>
        /// Builds the three byte-array columns once, on first call. Later calls clear the rows and
        /// return the same instance, so every result table handed out earlier by the V1 or range
        /// methods is emptied as well.
        /// </summary>
        private ExDataTable GetExpertResultSchema()
        {
            if (m_ExpertResultTable == null)
            {
                m_ExpertResultTable = new ExDataTable();
                m_ExpertResultTable.Columns.Add("RuleTag", typeof(byte[]));
                m_ExpertResultTable.Columns.Add("SpareFact", typeof(byte[]));
                m_ExpertResultTable.Columns.Add("PartDefineInfo", typeof(byte[]));
            }
            else
            {
                m_ExpertResultTable.Clear();
            }
            return m_ExpertResultTable;
        }

        #endregion
        #region [ResManager Goble Func]
        /// <summary>
        /// Creates the resource manager on first use and reuses it afterwards.
        /// </summary>
        private CResManager GetResManager()
        {
            if (m_ResManager == null)
            {
                m_ResManager = new CResManager(m_SysConfigRole, BrandID);
            }
            return m_ResManager;
        }
        /// <summary>
        /// 查询匹配材料。
        /// </summary>
        /// <param name="ACode"></param>
        /// <returns></returns>
        public string QueryMatchMaterials(string ACode)
        {
            CResManager _resManager = GetResManager();
            return _resManager.QueryMatchMaterials(ACode);
        }

        /// <summary>
        /// Builds a new part from the material rows found for the code. The first row supplies code
        /// and name, and sizespec, color and count start blank or zero. Every row then adds up to
        /// three number properties, one for each non-empty m_calculate column. For example, two
        /// rows, each with only m_calculate_1 filled, add two number properties. If no data comes
        /// back, the part carries the given code and no name. Data with zero rows leaves the part
        /// without an ID or properties.
        /// </summary>
        public IPart CreatePartByKey(string ACode)
        {
            //通过key创建一个零件。
            CPart _part = new CPart();
            CResManager _resManager = GetResManager();
            byte[] _datas = _resManager.QueryMaterialsByCode(ACode);
            if (_datas != null)
            {
                ExDataTable _exTable = new ExDataTable();
                _exTable.Vdata = _datas;
                if (_exTable != null && _exTable.Rows.Count > 0)
                {
                    DataRow _dr = _exTable.Rows[0];
                    // A fresh GUID is made for each call, so repeated calls with the same code
                    // give parts with different IDs.
                    _part.ID = Guid.NewGuid().ToString();
                    _part.Properties.Add("code", _dr["m_code"].ToString());
                    _part.Properties.Add("name", _dr["m_name"].ToString());
                    _part.Properties.Add("sizespec", "");
                    _part.Properties.Add("color", "");
                    _part.Properties.Add("count", 0d);
                    CNumberProperty _itemN = null;
                    foreach (DataRow dr in _exTable.Rows)
                    {
                        string _pro1 = dr["m_calculate_1"].ToString();
                        if (!string.IsNullOrEmpty(_pro1))
                        {
                            _itemN = new CNumberProperty(_pro1);
                            _part.Properties.Add(_itemN);
                        }
                        string _pro2 = dr["m_calculate_2"].ToString();
                        if (!string.IsNullOrEmpty(_pro2))
                        {
                            _itemN = new CNumberProperty(_pro2);
                            _part.Properties.Add(_itemN);
                        }
                        string _pro3 = dr["m_calculate_3"].ToString();
                        if (!string.IsNullOrEmpty(_pro3))
                        {
                            _itemN = new CNumberProperty(_pro3);
                            _part.Properties.Add(_itemN);
                        }
                    }
                }
            }
            else
            {
                _part.ID = Guid.NewGuid().ToString();
                _part.Properties.Add("code", ACode);
                _part.Properties.Add("sizespec", "");
                _part.Properties.Add("color", "");
                _part.Properties.Add("count", 0d);
            }
            return _part;
        }
        #endregion
        #region 品牌参数相关内容
        public void DownloadBrandData()
        {
        }
        /// <summary>
        /// The brand ID argument is ignored; the result is always this brand's own parameter
        /// manager cast to its concrete type.
        /// </summary>
        public IPropertyAccess GetBrandConstByID(string ABrandID)
        {
            return (CBrandPartitionParamManager)BrandParamManager;
        }
        #endregion
    }

    #region [CYPSPartBrand]
    /// <summary>
    /// Part brand that always initializes both part and product managers and chooses its data
    /// service at start-up by login state.
    /// </summary>
    [Serializable]
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class CYPSPartBrand : CPartBrand, IBrand,IPartDefineQuery
    {
        #region Construct-Destruct
        internal CYPSPartBrand(ISysConfigRole ASysConfigRole, string ABrandID, IDataAccess ADataSvc)
            : base(ASysConfigRole, ABrandID, ADataSvc)
        { }
        #endregion

        #region App_Init

        /// <summary>
        /// Runs both initializers unconditionally without checking m_BrandType. InitPartBrand calls
        /// the GetDataSvc override below.
        /// </summary>
        protected override void Init()
        {
            InitPartBrand();
            InitProductBrand();
        }

        /// <summary>
        /// Looks up the local user by application name. If that user is not logged in, it tries the
        /// remote user instead. It returns true only when the user it ends with exists and is
        /// logged in; a missing local user gives false with no remote lookup.
        /// </summary>
        protected bool IsNetVersion()
        {
            bool lbn = false;
            IUserInfo myUInfo = m_SysConfigRole.UserAccountsManager.FindLocalUserInfo(m_SysConfigRole.AppName);
            if (myUInfo != null && !myUInfo.IsLogined)
            {
                myUInfo = ((IClientUserManager)m_SysConfigRole.UserAccountsManager).FindRemoteUser(m_SysConfigRole);
            }
            if (myUInfo != null && myUInfo.IsLogined)
            {
                lbn = true;
            }
            return lbn;
        }

        /// <summary>
        /// A logged-in user gets the platform data service from the base class. Otherwise the YPS
        /// data service manager supplies one keyed by brand ID.
        /// </summary>
        protected override IDataAccess GetDataSvc(ISysConfigRole ASysConfigRole)
        {
            if (IsNetVersion())
            {
                return base.GetDataSvc(ASysConfigRole);
            }
            else
            {
                CYPSDataSvcManager csm = new CYPSDataSvcManager(this.m_SysConfigRole);
                return csm.GetDataSvc(this.BrandID);
            }
        }
        #endregion
    }
    #endregion
}
