using System.Runtime.InteropServices;

namespace Albelia.BizPlatform.Client
{
    /// <summary>
    /// 区域文档接口
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IDocumentArea
    {
        #region 属性
        /// <summary>
        /// 批量恢复的节点个数
        /// </summary>
        int ACount { get; set; }

        /// <summary>
        /// Count pairs with the part indexer; ACount is a separate count, of the top-level items.
        /// </summary>
        int Count { get; }

        IBizPart this[int AIndex] { get; }

        string ProjectID { get; }
        string DocumentID { get; }

        /// <summary>
        /// ID is read-only through this interface; DocumentID and ProjectID link the area to its
        /// document and project.
        /// </summary>
        string ID { get; }

        string Name { get; set; }

        string DesignerSetting { get; set; }

        Albelia.PartPlatform.Client.IPartAdder PartAdder { get;}
        #endregion

        #region 方法
        //对报价零件的操作
        /// <summary>
        /// 添加子级零件
        /// </summary>
        /// <param name="AParentBizPart">上级零件</param>
        bool AddBizPart(IBizPart AParentBizPart);

        /// <summary>
        /// 特殊区域添加零件
        /// </summary>
        /// <param name="bizPartArea"></param>
        /// <param name="m_IsQuoteProductGroup"></param>
        /// <param name="m_IsQuoteProduct"></param>
        /// <param name="m_IsQuotePart"></param>
        /// <param name="saveBizPart"></param>
        /// <returns></returns>
        bool AddBizPart(IDocumentArea bizPartArea
            , bool m_IsQuoteProductGroup, bool m_IsQuoteProduct, bool m_IsQuotePart, IBizPart saveBizPart);

        /// <summary>
        /// 创建报价零件
        /// </summary>
        /// <param name="AParentBizPart"></param>
        /// <param name="AChildrenPart"></param>
        /// <param name="APartCount"></param>
        IBizPart CreateBizPart(IBizPart AParentBizPart, Albelia.PartPlatform.Common.PartModel.IPart AChildrenPart, double APartCount);

        bool RemoveBizParts(IBizPart ABizPart);

        bool SaveBizPart(IBizPart ABizPart);
        /// <summary>
        /// This overload takes the same area, three flags and part as the matching AddBizPart
        /// overload.
        /// </summary>
        bool SaveBizPart(IDocumentArea AArea,bool IsQuoteProductGroup, bool IsQuoteProduct
            , bool IsQuotePart,IBizPart ABizPart);

        /// <summary>
        /// 替换零件
        /// </summary>
        /// <param name="AOldBizPart">旧</param>
        /// <param name="ANewPart">新值</param>
        /// <param name="APartCount">数量</param>
        /// <returns>成功,返回真; 失败，返回假</returns>
        IBizPart ReplaceBizPart(IBizPart AOldBizPart, Albelia.PartPlatform.Common.PartModel.IPart ANewPart, double APartCount);

        /// <summary>
        /// 查询叶子节点
        /// </summary>
        /// <returns>格式化的数据集</returns>
        IBizPartList QueryLeafBizPart();

        /// <summary>
        /// Same result type as QueryLeafBizPart, scoped to the designer bill.
        /// </summary>
        IBizPartList QueryLeafBizPartByDesignerBill();

        /// <summary>
        /// 查询所有的组节点
        /// </summary>
        /// <returns>格式化的数据集</returns>
        IBizPartList GetProductGroupList();

        /// <summary>
        /// 重新加载零件（按实际传入的参数重新加载）
        /// </summary>
        /// <param name="ABizPart">报价零件</param>
        IBizPart ReLoadBizPart(IBizPart ABizPart);

        /// <summary>
        /// 加载零件集
        /// </summary>
        bool Load();

        //客户端产品拆分
        bool PartPartition(IBizPartList ABizParts);

        /// <summary>
        /// 重构零件树
        /// </summary>
        /// <returns></returns>
        bool ReBuilderPartTree();

        /// <summary>
        /// QueryMatchMaterials and CreatePartByKey take the same brand ID and code pair.
        /// </summary>
        string QueryMatchMaterials(string ABrnadID, string ACode);

        Albelia.PartPlatform.Common.PartModel.IPart CreatePartByKey(string ABrnadID, string ACode);

        //打开、关闭、清零、刷新
        void Cancel();
        /// <summary>
        /// Open, Close, Cancel, Clear and Refresh take no arguments and return nothing, so a
        /// failure cannot surface through the result.
        /// </summary>
        void Open();
        void Close();
        void Clear();
        void Refresh();
        #endregion
    }
}
