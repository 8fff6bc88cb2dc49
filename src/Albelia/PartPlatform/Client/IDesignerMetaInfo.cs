using System.Runtime.InteropServices;
using Albelia.PartPlatform.Common.PartModel ;
namespace Albelia.PartPlatform.Client
{
    /// <summary>
    /// 规则元数据
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IDesignerMetaInfo
    {
        /// <summary>
        /// Program the engine comes from. SectorCount and ParamCount are the counts for
        /// GetSectorInfo and GetParamInfo, whose indexes run from 0 to count − 1.
        /// </summary>
        IProgramMetaInfo ProgramInfo { get; }
        /// <summary>
        /// 规则段数目
        /// </summary>
        int SectorCount { get; }
        /// <summary>
        /// 规则参数数目
        /// </summary>
        int ParamCount { get; }
        /// <summary>
        /// 获得制定的段的元数据
        /// </summary>
        /// <param name="AIndex"></param>
        /// <returns></returns>
        IDesignerSectorMetaInfo GetSectorInfo(int AIndex);
        /// <summary>
        /// 获得制定的参数的元数据
        /// </summary>
        /// <param name="AIndex"></param>
        /// <returns></returns>
        IDesignerParamMetaInfo GetParamInfo(int AIndex);
        
    }
}
