using System.Runtime.InteropServices;
using Albelia.PartPlatform.Common;
using Albelia.PartPlatform.Common.PartModel;
namespace Albelia.PartPlatform.Client
{
    //用于外部修改设计器用的相关的接口
    /// <summary>
    /// 设计引擎
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IDesignerDefine
    {
        /// <summary>
        /// Read-only: the brand the engine belongs to is fixed once the engine exists.
        /// </summary>
        string BrandID{get;}

        /// <summary>
        /// 依赖的规则ID标识
        /// </summary>
        string ID{get;}

        /// <summary>
        /// 依赖的规则Code标识
        /// </summary>
        string Code{get;set;}

        /// <summary>
        /// 规则名称
        /// </summary>
        string Name{get;set;}

        /// <summary>
        /// 图标路经
        /// </summary>
        string PicturePath{get;set;}
        
        /// <summary>
        /// 规则插件标识
        /// </summary>
        string PluginID { get; }

        /// <summary>
        /// 规则插件名称
        /// </summary>
        string ProgramName { get; }

        /// <summary>
        /// Free-text remark, editable, unlike the read-only plug-in fields above.
        /// </summary>
        string Remark { get; set; }

        /// <summary>
        /// 是否是自定义的设计引擎，如果是自定义的引擎可以修
        /// 改和添加段大小属性节点
        /// </summary>
        bool IsCustom{get;}

        /// <summary>
        /// 段数
        /// </summary>
        int SectorCount{get;}

        /// <summary>
        ///  参数数量
        /// </summary>
        int ParamCount{get;}


        /// <summary>
        /// 所属的部件类型
        /// </summary>
        string PartDefineID { get; set; }

        /// <summary>
        /// Part template linked to this engine, settable alongside PartDefineID.
        /// </summary>
        string PartTemplateID { get; set; } 


        /// <summary>
        /// Position of the engine in the brand's list.
        /// </summary>
        int Order { get; set; }

        string ProgramDescription { get; }



        string BelreviaDimensionProgramID { get; set; }


        /// <summary>
        /// 增加指定段名称的段数量
        /// </summary>
        /// <param name="AName">段名称</param>
        /// <returns>成功时返回增加的段</returns>
        IDesignerSectorDefine AddCustomSector( string  AName);

        /// <summary>
        /// 移除
        /// </summary>
        /// <param name="ADesignerSector"></param>
        /// <returns></returns>
        bool Remove(IDesignerSectorDefine ADesignerSector);


        /// <summary>
        /// 保存
        /// </summary>
        /// <returns></returns>
        bool Save(IDesignerSectorDefine ADesignerSector);

        /// <summary>
        /// Sector by position, from 0 to SectorCount − 1.
        /// </summary>
        IDesignerSectorDefine  GetSector(int AIndex);

        /// <summary>
        /// Sector by its name rather than by position.
        /// </summary>
        IDesignerSectorDefine FindSeoctor(string ASectorName);

        /// <summary>
        /// Parameter by its name rather than by position.
        /// </summary>
        IDesignerParamDefine FindParam(string AParamName);


        /// <summary>
        /// Returns false when the parameter is not added.
        /// </summary>
        bool AddParamDefine(IDesignerParamDefine AParamDefine);


        /// <summary>
        /// Persists a single parameter through its owning engine.
        /// </summary>
        bool SaveParam(IDesignerParamDefine ADesignerParam);


        /// <summary>
        /// Parameter by position, from 0 to ParamCount − 1.
        /// </summary>
        IDesignerParamDefine GetParam(int AIndex);

        /// <summary>
        /// Builds the parameter object for this engine. Its type is what
        /// IDesignerPlugin.SetParamInfo takes, and its DesignerDefine refers back to the engine.
        /// </summary>
        IDesignerParamObject CreateParamObject();
    
    }
}
