using System.Runtime.InteropServices;

namespace Albelia.BizPlatform.Client
{
    /// <summary>
    /// 区域文档管理器接口
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IDocAreaManager
    {

        #region 方法

        /// <summary>
        /// 添加报价区域文档
        /// </summary>
        /// <param name="ADocumentArea">区域文档</param>
        /// <returns></returns>
        bool Add(IDocumentArea ADocumentArea);

        /// <summary>
        /// Takes only the document ID, while IDocAreaSvc.QueryAreaByDocument also takes an organ
        /// code and returns packed bytes.
        /// </summary>
        IDocAreaList QueryAreaByDocument(string ADocumentID);

        /// <summary>
        /// 移除报价区域文档
        /// </summary>
        /// <param name="ADocumentArea">区域文档</param>
        /// <returns></returns>
        bool Remove(IDocumentArea ADocumentArea);

        /// <summary>
        /// 保存报价区域文档
        /// </summary>
        /// <param name="ADocumentArea">区域文档</param>
        /// <returns></returns>
        bool Save(IDocumentArea ADocumentArea);
        #endregion
    }
   
}
