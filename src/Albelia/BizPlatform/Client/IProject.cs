/*
 * Declares a project over COM that holds part documents, reached by index up to PartDocCount.
 * Create, add, remove and save operations return success flags. It also declares cancel, reload,
 * query, open and close actions on documents.
 */
using System.Runtime.InteropServices;
using quaveTia.Common;

namespace Albelia.BizPlatform.Client
{
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IProject
    {
        #region 属性
        int PartDocCount { get; }
        string ID { get; }
        string Code { get; set; }
        string CreateDate { get; }
        string UpdataDate { get; }
        string Name { get; set; }
        IPartDocument this[int AIndex] { get; }
        #endregion

        #region 方法
        IPartDocument CreatePartDocument();

        bool Add(IPartDocument APartDocument);

        bool Remove(IPartDocument APartDocument);

        bool Save(IPartDocument APartDocument);
        void CancelEdit();

        IPartDocument QuerySpecifityDocument(string APartDocumentID);

        /// <summary>
        /// ColligateQuery here returns void, unlike the order manager's version, which returns a
        /// document list.
        /// </summary>
        void ColligateQuery(IDataParameterList AParams);

        void ReLoadPartDoc(IPartDocument APartDoc);

        //恢复打开的文档，打开时标记为只读状态，保存后恢复
        void OpenPartDoc(IPartDocument APartDoc);
        /// <summary>
        /// 关闭文档
        /// </summary>
        /// <param name="APartDoc">零件文档</param>
        void ClosePartDoc(IPartDocument APartDoc);
        #endregion
    }
}
