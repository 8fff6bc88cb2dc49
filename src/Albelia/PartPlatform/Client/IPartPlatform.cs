/*
 * Contract for the platform object a logged-in client works through. It hands out managers for
 * brands, plugins, resources and streams, and loads plugins by program name or by brand and
 * designer ID. It builds, clones, structures and persists parts and products, creates products
 * from style data, and splits part data into partitions as raw byte arrays.
 */
using System.Runtime.InteropServices;
using System;
using Albelia.PartPlatform.Common.PartModel;
using Albelia.PartPlatform.Client.PartService;

namespace Albelia.PartPlatform.Client
{
    /// <summary>
    /// The part platform a logged-in user works on (CPartPlatform): its brands, plugins, resources, part loading and building, styles and partition.
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IPartPlatform
    {
        quaveTia.Common.IAppRole AppRole { get; }
        void BuildPartShapes(IPart APart);
        void BuildPartShapes(IPart APart, IPartDefine APartDefine);
        IBrandManager Brands { get; }
        ISearchEngineProgramManager SearchEnginePlugins { get; }
        IDesignerProgramManager DesignerPlugins { get; }
        IPartShapePlugInManager ShapePlugInManager { get; }
        IPropEditorProgramManager PropEditorPlugins { get; }
        IStreamEx StreamEx { get; }
        IResourceManager Resources { get; }
        /// <summary>
        /// Unlike the read-only SearchEnginePlugins, which has the same type, this one can also be
        /// assigned.
        /// </summary>
        ISearchEngineProgramManager SearchEngineProgramManager { get; set; }
        Albelia.Common.AppServices.IDranoMexPathConfig SoftPathManger { get; }
        string GetServerInfo();
        IPropEditorPlugIn LoadPropEditorPlugIn(string AProgramName);
        IDesignerPlugin LoadDesignerPlugIn(string AProgramName);
        IDesignerPlugin LoadDesignerPlugInByID(string ABrandID, string ADesignerID);
        ISearchEnginePlugin LoadSearchEnginePlugIn(string AProgramName);
        IProgramMetaInfoList GetPlugInMetaInfos(string AsmeFileName);
        /// <summary>
        /// Reads designer plugin metadata from the named assembly file; GetPlugInMetaInfos above
        /// returns the general program metadata form instead.
        /// </summary>
        IDesignerMetaInfoList GetDesignerPlugInMetaInfos(string AsmeFileName);
        string GetPropEditorID(IPart APart, string APropName);
        /// <summary>
        /// Each ShowDesigner overload returns a success flag and hands back the designer plugin
        /// through an out parameter; this one also takes a part adder.
        /// </summary>
        bool ShowDesigner(IProductCatalog AProductCatalog, Int32 AScreenX, Int32 AScreenY, IBrand ABrand, IDesignerDefine ADefParamsSettingInfo, IPartAdder APartAdder, out IDesignerPlugin ADesignerPlugin);
        bool ShowDesigner(IProductCatalog AProductCatalog, IDesignerDefine AStrictDesignerDefine, Int32 AScreenX, Int32 AScreenY, IBrand ABrand, IDesignerDefine ADefParamsSettingInfo, out IDesignerPlugin ADesignerPlugin);
        /// <summary>
        /// Opens a designer for an existing product rather than for a catalog, brand and screen
        /// position.
        /// </summary>
        bool ShowDesigner(IPart AProduct, out IDesignerPlugin ADesignerPlugin);
        /// <summary>
        /// Takes partition data as a byte array and returns a new one, whereas V3 rewrites the
        /// array in place and reports through a sink event.
        /// </summary>
        byte[] PartPartitionV2(byte[] AVdata);
        void PartPartitionV3(ref byte[] AVdata, SinkPartitionEvent ASinkPartitionEvent);
        /// <summary>
        /// Stops a partition that is running.
        /// </summary>
        void CancelPartition();
        bool SaveStyle(string ABrandID, IProductStyle AStyle);
        bool AddStyle(string ABrandID, IProductStyle AStyle);
        void CheckLoadAndBuildPart(IPart APart, IBrand ABrand);
        void CheckLoadAndBuildProduct(IPart AProduct);
        string CheckPersistentStyle(IPart AProduct);
        void CheckPeristentProduct(IPart AProduct);
        IPart CreateProductByStyle(string AStyleData, IPart AProduct);
        /// <summary>
        /// Same as the overload above, but with an IPartCreator supplied by the caller.
        /// </summary>
        IPart CreateProductByStyle(string AStyleData, IPart AProduct, IPartCreator APartCreator);
        IPart CreateEmptyPart();
        IPart ClonePart(IPart APart);
        /// <summary>
        /// The flag chooses whether the virtual structure is built too; BuildProductStruct takes
        /// the same flag for products.
        /// </summary>
        void BuildPartStruct(IPart APart, bool AIsBuildVirtual);
        void BuildProductStruct(IPart AProduct, bool AIsBuildVirtual);
        IPropertyAccess GetBrandConstByID(string ABrandID);
        IPartDefine GetPartDefineByCode(string ACode, string ABrandID);
        IPartDefine GetPartDefineByID(string AID, string ABrandID);
        IPartTemplate GetPartTemplateByID(string AID, string ABrandID);
        void RegisterInitProc(quaveTia.Client.Common.IPlatformInitManager APlatformInitManager);
        void PostUseFrequency();
    }
}
