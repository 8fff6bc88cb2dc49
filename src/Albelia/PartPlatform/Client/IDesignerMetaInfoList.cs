/*
 * Read-only indexed list of designer engine metadata, exposing a count and an integer indexer.
 */
using System.Runtime.InteropServices;

namespace Albelia.PartPlatform.Client
{
    /// <summary>
    /// 设计引擎元数据列表
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IDesignerMetaInfoList
    {
        int Count{get;}

        IDesignerMetaInfo this[int AIndex]{get;}
        
    }
}
