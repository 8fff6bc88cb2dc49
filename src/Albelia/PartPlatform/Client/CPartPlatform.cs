/*
 * Acts as the client-side entry point for parts, brands, plugins and partitioning. A constructor
 * given user info or a config role runs InitManager, which picks a brand manager by application
 * name. Only when that brand manager initializes does InitManager create the plugin managers,
 * resource manager, program loader and partition service, so most members return null or fail
 * until then, and they always do after the parameterless constructor. Plugin loading shares one
 * m_ErrorObj that each load resets and raises through the error manager. Part and product methods
 * move data between objects and strings with CPartStream and rebuild structures through the brand
 * each part names.
 */
using System;
using System.IO;

using quaveTia.Common;
using quaveTia.Common.Data;

using Albelia.PartPlatform.Common.PartModel;
using Albelia.PartPlatform.Client.PartService;
using System.Runtime.InteropServices;
using Albelia.PartPlatform.Common;
using Albelia.PartPlatform.Client.Stream;

namespace Albelia.PartPlatform.Client
{
    /// <summary>
    /// ClassInterfaceType.None stops COM from generating a class interface, so COM callers reach
    /// this object only through the interfaces it implements.
    /// </summary>
    [quaveTia.Common.Attribute.CPlatform(EPlatformType.PartPlatform)]
    [ClassInterface(ClassInterfaceType.None)]
    public class CPartPlatform : quaveTia.Client.Common.CBaseClientManager, IPartPlatform,
        IPartDefineQuery
    {
        const string m_ConfigFileName = "PartPlatform.config";

        /// <summary>
        /// Holds one of several brand-manager types chosen in InitManager; the casts in
        /// InitManager, RegisterInitProc and PostUseFrequency assume it is a CBrandManager.
        /// </summary>
        private IBrandManager m_Brands;                               // 品牌的集合
        /// <summary>
        /// Null until InitManager has a successful brand initialization; ShowDesigner and
        /// LoadSearchEnginePlugIn use it.
        /// </summary>
        private ISearchEngineProgramManager m_SearchEnginePlugins;    // 搜索引擎插件类
        /// <summary>
        /// Null until InitManager succeeds; LoadDesignerPlugIn casts it to CDesignerProgramManager.
        /// </summary>
        private IDesignerProgramManager m_DesignerPlugins;            // 设计器插件
        /// <summary>
        /// Not created by InitManager; the ShapePlugInManager getter creates it on first read.
        /// </summary>
        private IPartShapePlugInManager m_ShapePlugins;               // 组件图形插件
        private IPropEditorProgramManager m_PropEditorPlugins;        // 编辑控件的插件
        private IResourceManager m_Resources;                         // 资源管理器

        /// <summary>
        /// Used by GetPlugInMetaInfos; null until InitManager succeeds.
        /// </summary>
        private CProgramManager<IPlugin> m_Programs;                  // 插件加载器

        /// <summary>
        /// Created last in InitManager; PartPartitionV2, PartPartitionV3 and CancelPartition all go
        /// through it.
        /// </summary>
        private CPartPartitionService m_PartPartitionServ;                    // 配置拆分接口
        /// <summary>
        /// Set only by RegisterInitProc.
        /// </summary>
        private quaveTia.Client.Common.IPlatformInitManager m_PlatformInitManager;

        /// <summary>
        /// One script evaluator per platform instance, shared by every BuildPartShapes call; each
        /// call resets it and rebinds the current part before formulas are evaluated.
        /// </summary>
        private MS.Script.ScriptControl m_ScriptControl = new MS.Script.ScriptControl();
        private string m_RegPlatformPath = string.Empty;        // 注册表路径

        /// <summary>
        /// Kept apart from m_SearchEnginePlugins: this one is created at construction and can be
        /// replaced through its property, while ShowDesigner looks engines up through
        /// SearchEnginePlugins.
        /// </summary>
        private ISearchEngineProgramManager m_SearchEngineProgramManager = new CSearchEngineProgramManager();

        IStreamEx m_xmlStreamEx = new CXmlStreamEx();

        Albelia.Common.AppServices.DranoMexPathConfigHelper m_SoftPathManager = new Albelia.Common.AppServices.DranoMexPathConfigHelper();

        /// <summary>
        /// 无参数的构造函数必须给出，以便COM调用的时候会知道
        /// </summary>
        public CPartPlatform()
        {
        }

        /// <summary>
        /// Derives the config role from the user's app role; with a null user, or when no role is
        /// found, the instance stays uninitialized.
        /// </summary>
        public CPartPlatform(IUserInfo AUserInfo)
        {
            // m_HelperContainer is inherited; it is created here only if nothing has set it yet,
            // because InitManager reads ErrorManager from it.
            if (m_HelperContainer == null)
                m_HelperContainer = new CHelperContainer();

            if (AUserInfo != null)
            {
                EPlatformType platformType = m_HelperContainer.SecurityManager.GetPlatformType();

                IAppRole lAppRole = AUserInfo.AppRole;

                // When the query returns null, InitManager is skipped and the brand and plugin
                // members stay null.
                m_SysConfigRole = lAppRole.PlatformConfigManager.QueryConfigRole(lAppRole);
                if (m_SysConfigRole != null)
                {
                    InitManager(m_SysConfigRole);
                }
            }
        }

        /// <summary>
        /// Stores the role even when it is null, so GetServerInfo and the style methods see
        /// whatever was passed.
        /// </summary>
        public CPartPlatform(ISysConfigRole ASysConfigRole)
        {
            if (m_HelperContainer == null)
                m_HelperContainer = new CHelperContainer();

            // Assigned before InitManager because InitManager passes m_SysConfigRole, not its
            // argument, to CResourceManager; both are the same object here.
            m_SysConfigRole = ASysConfigRole;

            if (ASysConfigRole != null)
            {
                InitManager(ASysConfigRole);
            }
        }

        /// <summary>
        /// Builds the brand manager, and after it initializes, the plugin managers, resource
        /// manager, program loader and partition service, in that order.
        /// </summary>
        private void InitManager(ISysConfigRole ASysConfigRole)
        {
            try
            {
                if (ASysConfigRole != null)
                {
                    // The local user's info is needed to look up the platform config for this
                    // role.
                    IUserInfo lUserInfo = FindLocalUserInfo(); // 查找本地用户的信息
                    // Assigned first so that the failure branch below can raise through it.
                    m_ErrorManager = m_HelperContainer.ErrorManager;

                    // If no config manager is found, nothing is created and no error is reported.
                    IAppConfigManager lManager = ConfigManager.GetPlatformConfig(ASysConfigRole, lUserInfo);
                    if (lManager != null)
                    {
                        // The application name picks the brand-manager type; four names have their
                        // own type and any other name gets the base CBrandManager.
                        if (CCommonOperation.SameText(ASysConfigRole.AppName, "RALLEZO"))
                        {
                            m_Brands = new CYCMBrandManager();
                        }
                        else if (CCommonOperation.SameText(ASysConfigRole.AppName, "MILETEC"))
                        {
                            m_Brands = new CYRSBrandManager();
                        }
                        else if (CCommonOperation.SameText(ASysConfigRole.AppName, "ProductShow"))
                        {
                            m_Brands = new CPSBrandManager();
                        }
                        else if (CCommonOperation.SameText(ASysConfigRole.AppName, "Belrevia"))
                        {
                            m_Brands = new CBelreviaBrandManager();
                        }
                        else
                        {
                            m_Brands = new CBrandManager();
                        }

                        // Everything below depends on the brands loading; on failure no plugin
                        // manager or partition service is created.
                        if (((CBrandManager)m_Brands).InitBrandManager(ASysConfigRole))
                        {
                            m_SearchEnginePlugins = new CSearchEngineProgramManager();
                            m_DesignerPlugins = new CDesignerProgramManager();
                            m_PropEditorPlugins = new CPropEditorProgramManager();

                            // The web resource address comes from the config manager found above.
                            m_Resources = new CResourceManager(m_SysConfigRole, m_RegPlatformPath, lManager.WebResourceAddress);
                            m_Programs = new CProgramManager<IPlugin>();

                            // makesure m_DataSvc is created Before it is used.
                            m_PartPartitionServ = new CPartPartitionService(ASysConfigRole, m_DataSvc);
                        }
                        else
                        {
                            // If RaiseException throws, the outer catch passes only its message on
                            // to ErrorTransact.
                            m_ErrorManager.RaiseException("InitBrandManager fail,Please check file: ErrorLog.txt");
                        }
                    }
                }
                else
                {
                    ErrorTransact("The user infomation is null. ");
                }
            }
            catch (Exception e)
            {
                // Any exception during initialization is reduced to its message, and fields
                // created before the failure stay set.
                ErrorTransact(e.Message);
            }
        }

        /// <summary>
        /// Creates the shape from its definition, then for each parameter with a non-empty formula,
        /// evaluates it with the shared script control and adds the result as a double. For
        /// example, a formula whose result is 600 becomes AddParam(name, 600.0). Parameters without
        /// a formula are not added at all. It relies on BuildPartShapes having bound the part to
        /// the script control first.
        /// </summary>
        private IPartShape CreatePartShape(IPartShapeDefine AShapeDefine)
        {
            IPartShape lPartShape = AShapeDefine.CreateShape();
            for (int i = 0; i < AShapeDefine.ParamDefineCount; i++)
            {
                IPluginParamDefine lPlugInParamDef = AShapeDefine.ParamDefines(i);
                if (!string.IsNullOrEmpty(lPlugInParamDef.Formula))
                {
                    // A result that cannot be converted to double throws here and stops the whole
                    // shape build.
                    double value = Convert.ToDouble(m_ScriptControl.Eval(lPlugInParamDef.Formula));
                    lPartShape.AddParam(lPlugInParamDef.Name, value);
                }
            }

            return lPartShape;
        }

        /// <summary>
        /// Uses the part's own definition; see the overload below.
        /// </summary>
        public void BuildPartShapes(IPart APart)
        {
            BuildPartShapes(APart, APart.PartDefine);
        }

        /// <summary>
        /// Rebuilds the part's shape list from a part definition; a null definition returns at once
        /// and leaves the existing shapes untouched.
        /// </summary>
        public void BuildPartShapes(IPart APart, IPartDefine APartDefine)
        {
            if (APartDefine == null)
                return;

            // Reset clears what the previous part left in the shared script control before this
            // part is bound.
            m_ScriptControl.Reset();
            // The part must be bound before any formula is evaluated, since formulas are run
            // against it.
            m_ScriptControl.SetPamp("this", APart);
            m_ScriptControl.DutOt = APart;

            // Cleared so that rebuilding replaces the shapes rather than adding to them.
            APart.Shapes.Clear();

            for (int i = 0; i < APartDefine.ShapeDefines.Count; i++)
            {
                IPartShapeDefine lShapeDefine = APartDefine.ShapeDefines[i];
                // Path definitions are skipped here; the single path shape comes from ShapePath
                // below.
                if (!lShapeDefine.IsPath)
                {
                    APart.Shapes.Add(CreatePartShape(lShapeDefine));
                }
            }

            // Path is assigned only when the definition has a shape path.
            if (APartDefine.ShapeDefines.ShapePath != null)
            {
                APart.Shapes.Path = CreatePartShape(APartDefine.ShapeDefines.ShapePath);
            }
        }

        public IBrandManager Brands
        {
            get { return m_Brands; }
        }

        public ISearchEngineProgramManager SearchEnginePlugins
        {
            get { return m_SearchEnginePlugins; }
        }

        public IDesignerProgramManager DesignerPlugins
        {
            get { return m_DesignerPlugins; }
        }

        /// <summary>
        /// Created on first read and the same instance returned thereafter.
        /// </summary>
        public IPartShapePlugInManager ShapePlugInManager
        {
            get
            {
                if (m_ShapePlugins == null)
                {
                    m_ShapePlugins = new CPartShapePlugInManager();
                }

                return m_ShapePlugins;
            }
        }


        public IPropEditorProgramManager PropEditorPlugins
        {
            get { return m_PropEditorPlugins; }
        }

        public IStreamEx StreamEx
        {
            get { return m_xmlStreamEx; }
        }

        public IResourceManager Resources
        {
            get { return m_Resources; }
        }

        /// <summary>
        /// Unlike the other plugin managers, this one can be replaced by callers.
        /// </summary>
        public ISearchEngineProgramManager SearchEngineProgramManager
        {
            get { return m_SearchEngineProgramManager; }
            set { m_SearchEngineProgramManager = value; }
        }

        public Albelia.Common.AppServices.IDranoMexPathConfig SoftPathManger
        {
            get { return this.m_SoftPathManager; }
        }

        /// <summary>
        /// The config role must also implement IServerInfo, or the cast throws
        /// InvalidCastException.
        /// </summary>
        public string GetServerInfo()
        {
            return ((IServerInfo)m_SysConfigRole).PartServerInfo;
        }


        /// <summary>
        /// 加载属性编辑器的插件
        /// </summary>
        /// <param name="AProgramName"></param>
        /// <returns></returns>
        public IPropEditorPlugIn LoadPropEditorPlugIn(string AProgramName)
        {
            // GetObject fills m_ErrorObj by reference; the shared field is read after the call.
            m_ErrorObj = new CErrorMsg(); // each load reports its own errors
            IPropEditorPlugIn lPropEditorPlugIn = ((CPropEditorProgramManager)m_PropEditorPlugins).GetObject(AProgramName,
                ref m_ErrorObj);

            if (lPropEditorPlugIn == null)
            {
                // A null plugin shows a message box but does not return early, so the error check
                // below can still raise as well.
                System.Windows.Forms.MessageBox.Show(" 加载插件失败:" + AProgramName);
            }

            // Raises only when the loader reported an error, whatever the returned plugin.
            if (!m_ErrorObj.IsOK)
            {
                m_ErrorManager.RaiseException(m_ErrorManager.GetErrorInfo(m_ErrorObj));
            }

            return lPropEditorPlugIn;
        }

        public IDesignerPlugin LoadDesignerPlugIn(string AProgramName)
        {
            m_ErrorObj = new CErrorMsg(); // each load reports its own errors
            // Same pattern as LoadPropEditorPlugIn, using the designer manager.
            IDesignerPlugin lDesignerPlugIn = ((CDesignerProgramManager)m_DesignerPlugins).GetObject(AProgramName,
              ref m_ErrorObj);

            if (lDesignerPlugIn == null)
            {
                System.Windows.Forms.MessageBox.Show(" 加载插件失败:" + AProgramName);
            }
            else
            {
                // Gives the loaded designer a reference back to this platform.
                lDesignerPlugIn.PartPlatform = this;
            }

            if (!m_ErrorObj.IsOK)
            {
                m_ErrorManager.RaiseException(m_ErrorManager.GetErrorInfo(m_ErrorObj));
            }

            return lDesignerPlugIn;
        }

        /// <summary>
        /// Resolves brand, then the designer define in the brand's product catalogs, then loads its
        /// program; returns null if either lookup finds nothing.
        /// </summary>
        public IDesignerPlugin LoadDesignerPlugInByID(string ABrandID, string ADesignerID)
        {
            IDesignerPlugin lDesigerPlugin = null;
            IBrand lBrand = Brands.Open(ABrandID);
            if (lBrand != null)
            {
                IDesignerDefine lDesignerDefine = lBrand.ProductCatalogs.Open(ADesignerID);
                if (lDesignerDefine != null)
                {
                    lDesigerPlugin = LoadDesignerPlugIn(lDesignerDefine.ProgramName);
                    if (lDesigerPlugin != null)
                    {
                        lDesigerPlugin.PartPlatform = this;
                        // Gives the plugin the define it was opened from.
                        lDesigerPlugin.SetDesignDefine(lDesignerDefine);
                    }
                }
            }

            return lDesigerPlugin;
        }

        /// <summary>
        /// 加载产品配件验证器的插件
        /// </summary>
        /// <param name="AProgramName"></param>
        /// <returns></returns>
        public ISearchEnginePlugin LoadSearchEnginePlugIn(string AProgramName)
        {
            // Unlike the other loaders, a null result shows no message box; only the error object
            // is checked.
            m_ErrorObj = new CErrorMsg(); // each load reports its own errors
            ISearchEnginePlugin lSearchEnginePlugIn = ((CSearchEngineProgramManager)m_SearchEnginePlugins).GetObject(AProgramName,
                ref m_ErrorObj);

            if (!m_ErrorObj.IsOK)
            {
                m_ErrorManager.RaiseException(m_ErrorManager.GetErrorInfo(m_ErrorObj));
            }

            return lSearchEnginePlugIn;
        }

        public IProgramMetaInfoList GetPlugInMetaInfos(string AsmeFileName)
        {
            m_ErrorObj = new CErrorMsg(); // each load reports its own errors
            // m_Programs is null until InitManager succeeds.
            IProgramMetaInfoList lProgramMetaInfoList = m_Programs.GetPlugInMetaInfo(AsmeFileName,
                ref m_ErrorObj);

            if (!m_ErrorObj.IsOK)
            {
                m_ErrorManager.RaiseException(m_ErrorManager.GetErrorInfo(m_ErrorObj));
            }

            return lProgramMetaInfoList;
        }


        public IDesignerMetaInfoList GetDesignerPlugInMetaInfos(string AsmeFileName)
        {
            // Passes straight through to the designer manager, with no error object.
            return m_DesignerPlugins.GetDesignerInfos(AsmeFileName);
        }


        /// <summary>
        /// 通过属性名称找到编辑该属性的插件ID
        /// </summary>
        /// <param name="APart"></param>
        /// <param name="APropName"></param>
        /// <returns></returns>
        public string GetPropEditorID(IPart APart, string APropName)
        {
            return string.Empty;
        }

        /// <summary>
        /// 处理参数装配器的接口方法
        /// </summary>
        /// <param name="AProductCatalog">当前品牌</param>
        /// <param name="AScreenX">参数显示框的位置</param>
        /// <param name="AScreenY"></param>
        /// <param name="ABrand"></param>
        /// <param name="APartAdder">产品对象</param>
        /// <param name="ADefParamsSettingInfo">默认的规格型号信息</param>
        /// <returns></returns>
        public bool ShowDesigner(IProductCatalog AProductCatalog, Int32 AScreenX, Int32 AScreenY, IBrand ABrand,
            IDesignerDefine ADefParamsSettingInfo, IPartAdder APartAdder, out IDesignerPlugin ADesignerPlugin)
        {
            // The out parameter is set first so that every return path leaves it assigned.
            ADesignerPlugin = null;
            bool lbShowOK = false;

            string lSearchEngineName = string.Empty;
            if (AProductCatalog != null)
            {
                ISeachEngineDefine lSearchEngineDefine = null;
                // Only the first search engine of the catalog is used; with none, the name stays
                // empty and GetObject is called with an empty name.
                if (AProductCatalog.SearchEngineCount > 0)
                {
                    lSearchEngineName = AProductCatalog.GetSearchEngine(0).ProgramName;
                    lSearchEngineDefine = AProductCatalog.GetSearchEngine(0);
                }

                // Fetched from SearchEnginePlugins directly rather than through
                // LoadSearchEnginePlugIn, so no error object is collected.
                ISearchEnginePlugin lSearchEngine = SearchEnginePlugins.GetObject(lSearchEngineName);
                if (lSearchEngine != null)
                {
                    // Every setting, including the part adder, is applied before ShowSearchEngine
                    // runs.
                    lSearchEngine.PartPlatform = this;
                    lSearchEngine.ProductCatalog = AProductCatalog;
                    lSearchEngine.SetPoint(AScreenX, AScreenY);
                    lSearchEngine.CurBrand = ABrand;
                    lSearchEngine.DefParamsSettingInfo = ADefParamsSettingInfo;  // 保存当前默认的规格型号
                    lSearchEngine.SearchEngineDefine = lSearchEngineDefine;
                    lSearchEngine.SetProductList(APartAdder);
                    // Success means a positive return; for example 1 gives true while 0 or -1
                    // gives false.
                    lbShowOK = lSearchEngine.ShowSearchEngine() > 0;
                    // Read after the engine has been shown, since the engine decides which
                    // designer it used.
                    ADesignerPlugin = lSearchEngine.DesignerPlugIn;
                }
            }

            return lbShowOK;
        }

        /// <summary>
        /// Same flow as the overload above, but it can restrict the engine to one designer define
        /// and passes no part adder.
        /// </summary>
        public bool ShowDesigner(IProductCatalog AProductCatalog, IDesignerDefine AStrictDesignerDefine,
        Int32 AScreenX, Int32 AScreenY, IBrand ABrand, IDesignerDefine ADefParamsSettingInfo,
        out IDesignerPlugin ADesignerPlugin)
        {
            ADesignerPlugin = null;
            bool lbShowOK = false;

            string lSearchEngineName = string.Empty;
            if (AProductCatalog != null)
            {
                ISeachEngineDefine lSearchEngineDefine = null;
                if (AProductCatalog.SearchEngineCount > 0)
                {
                    lSearchEngineName = AProductCatalog.GetSearchEngine(0).ProgramName;
                    lSearchEngineDefine = AProductCatalog.GetSearchEngine(0);
                }
                ISearchEnginePlugin lSearchEngine = SearchEnginePlugins.GetObject(lSearchEngineName);
                if (lSearchEngine != null)
                {
                    lSearchEngine.PartPlatform = this;
                    lSearchEngine.ProductCatalog = AProductCatalog;
                    if (AStrictDesignerDefine != null)
                    {
                        // The strict define is added to the engine's designer list only when one
                        // is given.
                        lSearchEngine.DesignerDefineList.Add(AStrictDesignerDefine);
                    }
                    lSearchEngine.SetPoint(AScreenX, AScreenY);
                    lSearchEngine.CurBrand = ABrand;
                    lSearchEngine.DefParamsSettingInfo = ADefParamsSettingInfo;  // 保存当前默认的规格型号
                    lSearchEngine.SearchEngineDefine = lSearchEngineDefine;
                    lbShowOK = lSearchEngine.ShowSearchEngine() > 0;
                    ADesignerPlugin = lSearchEngine.DesignerPlugIn;
                }
            }
            return lbShowOK;
        }

        public bool ShowDesigner(IPart AProduct, out IDesignerPlugin ADesignerPlugin)
        {
            // Edits an existing product with its designer; returns true only when the designer
            // dialog ends with OK.
            ADesignerPlugin = null;
            string lDesignerID = string.Empty;

            if (AProduct == null)
                return false;

            // The product's own designer ID wins; the part definition's ID is the fallback when
            // the product's is empty.
            lDesignerID = AProduct.DesignerID;
            if (string.IsNullOrEmpty(lDesignerID) && (AProduct.PartDefine != null))
            {
                lDesignerID = AProduct.PartDefine.DesignerID;
            }

            IDesignerPlugin lPlugIn = null;
            IDesignerDefine lDesignerDefine = null;
            if (!string.IsNullOrEmpty(lDesignerID))
            {
                IBrand lBrand = Brands.Open(AProduct.BrandID);
                if (lBrand == null)
                {
                    // A product whose brand cannot be opened throws instead of returning false.
                    throw new Exception("can not find product's brand which id is " + AProduct.BrandID);
                }

                // Looks the define up in the brand's designer defines, unlike
                // LoadDesignerPlugInByID, which searches product catalogs.
                lDesignerDefine = lBrand.DesingerDefines.QueryDesignerByID(lDesignerID);
                if (lDesignerDefine != null)
                {
                    lPlugIn = LoadDesignerPlugIn(lDesignerDefine.ProgramName);
                }
            }

            if (lPlugIn != null)
            {
                ADesignerPlugin = lPlugIn;
                lPlugIn.PartPlatform = this;
                if (lDesignerDefine != null)
                {
                    lPlugIn.SetDesignDefine(lDesignerDefine);
                    // Each edit gets a fresh parameter object created from the define.
                    lPlugIn.SetParamInfo(lDesignerDefine.CreateParamObject());
                }

                // DialogResult.OK has the value 1, so only a plugin returning 1 counts as success.
                if (lPlugIn.EditProduct(AProduct) == (int)System.Windows.Forms.DialogResult.OK)
                {
                    return true;
                }
            }

            return false;
        }


        /// <summary>
        /// 将设计方案进行拆分
        /// </summary>
        /// <param name="AVdata"></param>
        /// <returns></returns>
        public byte[] PartPartitionV2(byte[] AVdata)
        {
            // The passport bytes come from the remote user for the partition services interface;
            // they are passed by reference because the service may replace them.
            IUserInfo AUserInfo = GetRemoteUser(typeof(Albelia.PartPlatform.Common.Interfaces.IPartitionServices));
            byte[] AByData = GetPassport(AUserInfo);
            byte[] AByErrorObj = null;
            byte[] lBytes = null;
            try
            {
                // The dataset is loaded from the incoming bytes only so that it can be written to
                // the file below.
                ExDataSet lDataSet = new ExDataSet();
                lDataSet.Vdata = AVdata;
                // The incoming data is written, with its schema, to a fixed file in the
                // application folder on every call, replacing the previous one. If the write
                // fails, the service is still called.
                try
                {
                    lDataSet.WriteXml(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PartPartitionData.xml"), System.Data.XmlWriteMode.WriteSchema);
                }
                catch (IOException)
                {
                }
                catch (UnauthorizedAccessException)
                {
                }


                // The service returns null on failure and puts a serialized error object in
                // AByErrorObj.
                lBytes = m_PartPartitionServ.PartPartitionV2(AVdata, ref AByData, out AByErrorObj);
            }
            finally
            {
                // Runs even when the call throws, so the user's passport is always written back.
                SetPassport(AUserInfo, AByData);

                // A null result is reported as an error; after an exception before or inside the
                // call, lBytes is also null and AByErrorObj may still be null.
                if (lBytes == null)
                {
                    CErrorMsg AErrorObj = quaveTia.Common.CCommonOperation.DeserializeErrorObj(AByErrorObj);

                    ErrorTransact(AErrorObj);
                }
            }

            return lBytes;
        }

        public void PartPartitionV3(ref byte[] AVdata, SinkPartitionEvent ASinkPartitionEvent)
        {
            // Passes the data and the event sink straight to the service, without the passport
            // handling of V2.
            m_PartPartitionServ.PartPartitionV3(ref AVdata, ASinkPartitionEvent);
        }

        public void CancelPartition()
        {
            m_PartPartitionServ.Cancel();
        }

        /// <summary>
        /// 保存方案
        /// </summary>
        /// <param name="ABrandID"></param>
        /// <param name="AStyle"></param>
        /// <returns></returns>
        public bool SaveStyle(string ABrandID, IProductStyle AStyle)
        {
            bool lbSaveOK = false;
            // The user is looked up by the role's application name; with no local user, nothing is
            // saved and false is returned.
            IUserInfo lUserInfo = m_SysConfigRole.UserAccountsManager.FindLocalUserInfo(m_SysConfigRole.AppName);
            try
            {
                if (lUserInfo != null)
                {
                    ///---如果是自定义目录的方案
                    if (CCommonOperation.SameText(ABrandID, "CustomerBrand"))
                    {
                        // The special "CustomerBrand" ID routes the save to the user's own brand
                        // instead of a standard brand.
                        IUserBrand lBrand = Brands.OpenUserBrand();
                        if (lBrand != null)
                        {
                            // The style manager of either brand kind is cast to
                            // CProductStyleManager to reach Save.
                            lbSaveOK = ((CProductStyleManager)lBrand.ProductStyles).Save(AStyle);
                        }
                    }
                    else
                    {
                        IBrand lBrand = Brands.Open(ABrandID);
                        if (lBrand != null)
                        {
                            lbSaveOK = ((CProductStyleManager)lBrand.ProductStyles).Save(AStyle);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Exceptions are reported and the method still returns false.
                ErrorTransact(e);
            }

            return lbSaveOK;
        }


        /// <summary>
        /// 添加方案
        /// </summary>
        /// <param name="ABrandID"></param>
        /// <param name="AStyle"></param>
        /// <returns></returns>
        public bool AddStyle(string ABrandID, IProductStyle AStyle)
        {
            bool lbAddOK = false;
            // Same user check and brand routing as SaveStyle, but adds instead of saving.
            IUserInfo lUserInfo = m_SysConfigRole.UserAccountsManager.FindLocalUserInfo(m_SysConfigRole.AppName);
            try
            {
                if (lUserInfo != null)
                {
                    ///---如果是自定义目录的方案
                    if (CCommonOperation.SameText(ABrandID, "CustomerBrand"))
                    {
                        lbAddOK = AddStyleByUserBrand(AStyle);
                    }
                    else
                    {
                        lbAddOK = AddStyleByStandBrand(ABrandID, AStyle);
                    }
                }
            }
            catch (Exception e)
            {
                ErrorTransact(e);
            }

            return lbAddOK;
        }

        /// <summary>
        /// Adds to a standard brand; false when the brand ID cannot be opened.
        /// </summary>
        private bool AddStyleByStandBrand(string ABrandID, IProductStyle AStyle)
        {
            bool lbAddOK = false;
            IBrand lBrand = Brands.Open(ABrandID);
            if (lBrand != null)
            {
                lbAddOK = ((CProductStyleManager)lBrand.ProductStyles).Add(AStyle);
            }

            return lbAddOK;
        }

        /// <summary>
        /// Adds to the user's own brand; false when it cannot be opened.
        /// </summary>
        private bool AddStyleByUserBrand(IProductStyle AStyle)
        {
            bool lbAddOK = false;
            IUserBrand lBrand = Brands.OpenUserBrand();
            if (lBrand != null)
            {
                lbAddOK = ((CProductStyleManager)lBrand.ProductStyles).Add(AStyle);
            }

            return lbAddOK;
        }

        /// <summary>
        /// 检查和加载产品，构建组件的树结构
        /// </summary>
        public void CheckLoadAndBuildPart(IPart APart, IBrand ABrand)
        {
            // With no brand given, the part's own BrandID is used; if that cannot be opened
            // either, neither the part nor its accessories are loaded.
            if (ABrand == null)
            {
                ABrand = Brands.Open(APart.BrandID);
            }

            if (ABrand != null)
            {
                // Only a part with no elements, no root space and no named elements is read, so a
                // part already built is not read again.
                if (APart.ElementCount <= 0 && APart.RootSpace == null && APart.NamedElementCount <= 0)
                {
                    CPartStream lPartStream = new CPartStream();
                    lPartStream.Data = APart.DesignData;
                    // The part's stored DesignData is read back into the same part object.
                    lPartStream.ReadPart(APart, this, null);

                    ABrand.BuildPartStruct(APart, APart.PartDefine, false);
                }

                for (Int32 I = 0; I < APart.AccessoryCount; I++)
                {
                    // Each accessory is passed a null brand, so it resolves its own brand from its
                    // BrandID.
                    CheckLoadAndBuildPart(APart.Accessories(I), null);
                }
            }
        }

        //将APart及其所有子节点进行检查和加载	
        public void CheckLoadAndBuildProduct(IPart AProduct)
        {
            // Parts go to CheckLoadAndBuildPart; every other kind is loaded through its root
            // space.
            if (AProduct.ProductKind == EProductKind.Part)
            {
                CheckLoadAndBuildPart(AProduct, null);
            }
            else
            {
                // Design data is read only when the product has no root space yet.
                if (AProduct.RootSpace == null)
                {
                    #region Renders .Net v.1.0.0
                    CPartStream lPartStream = new CPartStream();
                    lPartStream.Data = AProduct.DesignData;
                    lPartStream.ReadPart(AProduct, this, null);

                    #endregion

                    // Reading may still yield no root space, so the rebinding is guarded.
                    if (AProduct.RootSpace != null)
                    {
                        AProduct.RootSpace.RestoreBindSubPart(AProduct);
                    }
                }

                if (AProduct.RootSpace != null)
                {
                    // The element list is rebuilt from the root space's sub-parts, replacing
                    // whatever was there.
                    AProduct.RemoveAllElement();

                    AProduct.RootSpace.GetSubParts(AProduct.AddElement);
                }

                // Recursion goes through every element, so nested products and parts are all
                // loaded.
                for (Int32 I = 0; I < AProduct.ElementCount; I++)
                {
                    IPart lPart = AProduct.Elements(I);
                    CheckLoadAndBuildProduct(lPart);
                }
            }
        }

        //将组件内的内容按照持久化的方式进行存储
        private void CheckPersistentPart(IPart APart)
        {
            // Writes the part in reference mode into its own DesignData, then does the same for
            // each accessory, recursively.
            CPartStream lPartStream = new CPartStream();
            lPartStream.WritePart(APart, PartPersistentMode.enuReferPersistent);
            APart.DesignData = lPartStream.Data;
            lPartStream = null;

            for (Int32 I = 0; I < APart.AccessoryCount; I++)
            {
                CheckPersistentPart(APart.Accessories(I));
            }
        }

        //将方案中的内容按照持久化的方式进行存储
        public string CheckPersistentStyle(IPart AProduct)
        {
            // Writes the whole product in all-item mode and returns the string without storing it
            // on the product.
            CPartStream lPartStream = new CPartStream();
            lPartStream.WritePart(AProduct, PartPersistentMode.enuAllItemPersistent);

            return lPartStream.Data;
        }

        //将产品中的内容按照持久化的方式进行存储
        //将产品中的内容进行清除
        public void CheckPeristentProduct(IPart AProduct)
        {
            // Stores each product without its children and rebuilds the element list from the root
            // space; parts go to CheckPersistentPart instead.
            if (AProduct == null)
                return;

            if (AProduct.ProductKind == EProductKind.Part)
            {
                CheckPersistentPart(AProduct);
                return;
            }

            CPartStream lPartStream = new CPartStream();
            lPartStream.WritePart(AProduct, PartPersistentMode.enuNoChildPersistent);
            AProduct.DesignData = lPartStream.Data;

            // After the write, the elements are removed and refilled from the root space; without
            // a root space the list stays empty.
            AProduct.RemoveAllElement();
            if (AProduct.RootSpace != null)
            {
                AProduct.RootSpace.GetSubParts(AProduct.AddElement);
            }

            // Recursion reaches every element under the rebuilt list.
            for (Int32 I = 0; I < AProduct.ElementCount; I++)
            {
                CheckPeristentProduct(AProduct.Elements(I));
            }
        }

        //给出一个产品信息的数据流，创建一个产品对象
        public IPart CreateProductByStyle(string AStyleData, IPart AProduct)
        {
            // Same as below with no part creator.
            return CreateProductByStyle(AStyleData, AProduct, null);
        }

        public IPart CreateProductByStyle(string AStyleData, IPart AProduct, IPartCreator APartCreator)
        {
            CPartStream lPartStream = new CPartStream();
            lPartStream.Data = AStyleData;

            // AProduct may be null, as ClonePart passes it; the part that ReadPart returns is the
            // result.
            return lPartStream.ReadPart(AProduct, this, APartCreator, null);
        }

        //创建一个新的空产品
        public IPart CreateEmptyPart()
        {
            CPart lPart = null;
            lPart = new CPart();
            // Each new part gets a fresh GUID string as its ID, in the 36-character hyphenated
            // form.
            lPart.ID = System.Guid.NewGuid().ToString();

            return lPart;
        }

        //克隆产品对象
        public IPart ClonePart(IPart APart)
        {
            IPart lPart = null;

            try
            {
                // The source must be fully loaded before it is serialized, or unloaded children
                // would be missing from the copy.
                CheckLoadAndBuildProduct(APart);	// 确保产品已得到加载
                // The clone is made by writing the source in all-item mode and reading it back
                // into a new part.
                string lStyleData = CheckPersistentStyle(APart);
                lPart = CreateProductByStyle(lStyleData, null);
                BuildPartStruct(lPart, false);

                // 用绑定组件对象的方式导入结构空间时获取子部件
                if (lPart.RootSpace != null)
                {
                    // Sub-parts are taken from the root space, and then their structures are
                    // built.
                    lPart.RootSpace.GetSubParts(lPart);
                    BuildProductStruct(lPart, false);
                }
                // The clone's content is stored back into DesignData the same way products are.
                CheckPeristentProduct(lPart);

                // Copied after persisting so that the clone keeps the source's designer ID.
                lPart.DesignerID = APart.DesignerID;
            }
            catch (Exception a_E)
            {
                // Any failure shows the message and returns null.
                lPart = null;
                System.Windows.Forms.MessageBox.Show(a_E.Message);
            }

            return lPart;
        }

        private void SetAccessorySizeProperty(IPart AHostPart, IPart Accessory)
        {
            // Copies the host's position and size to the accessory's host keys. Values that
            // SafeGetValue leaves unset stay 0, so a host with MainPartXLen 1200 gives the
            // accessory HostPartXLen 1200, and a missing one gives 0.
            double lX = 0, lY = 0, lZ = 0, lXLen = 0, lYLen = 0, lZLen = 0;

            AHostPart.Properties.SafeGetValue(CPartPropKeyDefine.MainPartX, ref lX);
            AHostPart.Properties.SafeGetValue(CPartPropKeyDefine.MainPartY, ref lY);
            AHostPart.Properties.SafeGetValue(CPartPropKeyDefine.MainPartZ, ref lZ);

            AHostPart.Properties.SafeGetValue(CPartPropKeyDefine.MainPartXLen, ref lXLen);
            AHostPart.Properties.SafeGetValue(CPartPropKeyDefine.MainPartYLen, ref lYLen);
            AHostPart.Properties.SafeGetValue(CPartPropKeyDefine.MainPartZLen, ref lZLen);

            Accessory.Properties.SafeSetValue(CPartPropKeyDefine.HostPartX, lX);
            Accessory.Properties.SafeSetValue(CPartPropKeyDefine.HostPartY, lY);
            Accessory.Properties.SafeSetValue(CPartPropKeyDefine.HostPartZ, lZ);

            Accessory.Properties.SafeSetValue(CPartPropKeyDefine.HostPartXLen, lXLen);
            Accessory.Properties.SafeSetValue(CPartPropKeyDefine.HostPartYLen, lYLen);
            Accessory.Properties.SafeSetValue(CPartPropKeyDefine.HostPartZLen, lZLen);
        }

        /// <summary>
        /// 组件的结构创建
        /// </summary>
        public void BuildPartStruct(IPart APart, bool AIsBuildVirtual)
        {
            // Builds the part with its own brand and then each direct accessory with that
            // accessory's brand; nested accessories are not visited.
            IBrand lBrand = Brands.Open(APart.BrandID);
            lBrand.BuildPartStruct(APart, APart.PartDefine, AIsBuildVirtual);

            for (Int32 I = 0; I < APart.AccessoryCount; I++)
            {
                IPart lPart = APart.Accessories(I);
                lBrand = Brands.Open(lPart.BrandID);

                // Host size values are set before the accessory is built, so its build can read
                // them.
                SetAccessorySizeProperty(APart, lPart);

                lBrand.BuildPartStruct(lPart, lPart.PartDefine, AIsBuildVirtual);
            }
        }

        public void BuildProductStruct(IPart AProduct, bool AIsBuildVirtual)
        {
            // Builds only the product's direct elements, each through BuildPartStruct.
            for (Int32 I = 0; I < AProduct.ElementCount; I++)
            {
                BuildPartStruct(AProduct.Elements(I), AIsBuildVirtual);
            }
        }

        /********************************************************
         * 根据品牌ID取得品牌常数对象
         * ******************************************************/
        public IPropertyAccess GetBrandConstByID(string ABrandID)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// 通过Code和品牌ID取得对应的组件定义对象
        /// </summary>
        /// <param name="ACode"></param>
        /// <param name="ABrandID"></param>
        /// <returns></returns>
        public IPartDefine GetPartDefineByCode(string ACode, string ABrandID)
        {
            // Returns null when the brand ID cannot be opened; the same holds for the two lookups
            // below.
            IBrand lBrand = Brands.Open(ABrandID);
            if (lBrand != null)
            {
                return lBrand.GetPartDefineByCode(ACode);
            }
            else
            {
                return null;
            }
        }

        public IPartDefine GetPartDefineByID(string AID, string ABrandID)
        {
            IBrand lBrand = Brands.Open(ABrandID);
            if (lBrand != null)
            {
                return lBrand.GetPartDefineByID(AID);
            }

            return null;
        }

        public IPartTemplate GetPartTemplateByID(string AID, string ABrandID)
        {
            IBrand lBrand = Brands.Open(ABrandID);
            if (lBrand != null)
            {
                return lBrand.GetPartTemplateByID(AID);
            }

            return null;
        }

        /// <summary>
        /// 注册相关的初始化器
        /// </summary>
        public void RegisterInitProc(quaveTia.Client.Common.IPlatformInitManager APlatformInitManager)
        {
            // The init manager is kept so that later registrations can reach it.
            m_PlatformInitManager = APlatformInitManager;

            CBrandManager lBrandManager = (CBrandManager)m_Brands;
            // The brand manager is always registered.
            m_PlatformInitManager.InitProcRegister(lBrandManager);

            // The product catalog of the last-used brand is registered to load only when one is
            // recorded.
            string lDefaultBrand = GetDefaultBrand();
            if (!string.IsNullOrEmpty(lDefaultBrand))
            {
                CLoadProductCatalogServiceV2 lLoadProductCatalogService = new CLoadProductCatalogServiceV2(m_SysConfigRole);
                lLoadProductCatalogService.BrandID = lDefaultBrand;
                m_PlatformInitManager.InitProcRegister(lLoadProductCatalogService);
            }
        }

        /// <summary>
        /// 取得上一次打开的品牌类型
        /// </summary>
        /// <returns></returns>
        private string GetDefaultBrand()
        {
            string lDefaulBrand = string.Empty;

            // The settings file is <app path>\bin\UserHabits.ini, under the path the helper
            // reports for this application.
            string lLoacalUserHabitPath = m_HelperContainer.SoftPathManger.GetAppPath(AppRole.AppName) + "\\bin";
            lLoacalUserHabitPath = Path.Combine(lLoacalUserHabitPath, "UserHabits.ini");

            // Reads key BrandID in section order, giving an empty string when it is absent.
            lDefaulBrand = CIniFile.StaticReadString(lLoacalUserHabitPath, "order", "BrandID", "");
            return lDefaulBrand;
        }

        public void PostUseFrequency()
        {
            // Skipped when no brand manager was created.
            if (m_Brands != null)
            {
                ((CBrandManager)m_Brands).PostUseFrequency();
            }
        }

        #region IPartPlatform 成员


        /// <summary>
        /// Explicit interface member that returns the inherited AppRole.
        /// </summary>
        quaveTia.Common.IAppRole IPartPlatform.AppRole
        {
            get { return this.AppRole; }
        }

        #endregion


    }
}
