using System.Runtime.InteropServices;

namespace Albelia.PartPlatform.Client
{
    /// <summary>
    /// 设计ID管理器
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IDesignerProgramManager
    {
        /// <summary>
        /// 获取设计规则列表
        /// </summary>
        /// <param name="AasmFileName">设计规则程序集路径</param>
        /// <returns></returns>
        IDesignerMetaInfoList GetDesignerInfos(string AasmFileName);
        
    }
}
