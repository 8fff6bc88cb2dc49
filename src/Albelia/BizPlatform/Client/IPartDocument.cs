using System;
using System.Runtime.InteropServices;

namespace Albelia.BizPlatform.Client
{
    /// <summary>
    /// 零件报价文档接口
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IPartDocument
    {
        #region 属性
        /// <summary>
        /// ECacheMode has False as 0 and True as 1.
        /// </summary>
        ECacheMode CacheMode { get; set; }
        /// <summary>
        /// Count pairs with the IDocumentArea indexer; BizPartCount is a separate count.
        /// </summary>
        int Count { get; }
        int BizPartCount { get;}
        IDocumentArea this[int AIndex] { get; }

        string ProjectID { get; }
        string ID { get; set; }
        string OrderCode { get; }
        string Code { get; set; }
        string Name { get; set; }
        /// <summary>
        /// OrganCode, OrganName, CustomerName and CustomerPhone are read-only; only CustomerID is
        /// settable.
        /// </summary>
        string OrganCode { get; }
        string OrganName { get; }
        string CustomerID { get; set; }
        string CustomerName { get; }
        string CustomerPhone { get; }
        /// <summary>
        /// The three amounts are set independently; nothing here ties ActualMoney to SumMoney and
        /// DiscountMoney.
        /// </summary>
        double SumMoney { get; set; }
        double DiscountMoney { get; set; }
        double ActualMoney { get; set; }
        /// <summary>
        /// 订单日期，意指报价截至日期
        /// </summary>
        DateTime QuotePriceDate { get; set; }
        /// <summary>
        /// Settable directly, and CreateUsefulllifeDate also returns a date from a given quote
        /// date.
        /// </summary>
        DateTime UsefullifeDate { get; set; }
        DateTime ShipmentDate { get; set; }
        string ShipmentAddress { get; set; }
        string Undertaker { get; set; }
        string Phone { get; set; }
        string MobilePhone { get; set; }
        string Fax { get; set; }
        string Email { get; set; }
        string Remark { get; set; }
        /// <summary>
        /// 订单状态
        /// </summary>
        Int32 OrderStatus { get; }

        #endregion

        #region 方法

        /// <summary>
        /// 创建区域文档
        /// </summary>
        /// <returns></returns>
        IDocumentArea CreateDocArea();

        /// <summary>
        /// Add, Remove and Save each take one area, BatchSave takes none, and all four report
        /// success as bool.
        /// </summary>
        bool Add(IDocumentArea ADocumentArea);

        bool Remove(IDocumentArea ADocumentArea);

        bool Save(IDocumentArea ADocumentArea);

        bool BatchSave();


        /// <summary>
        /// Takes no arguments here, while IDocumentArea.PartPartition takes an explicit
        /// IBizPartList.
        /// </summary>
        bool PartPartition();

         /// <summary>
         /// IDocumentArea declares a QueryLeafBizPart with the same result type.
         /// </summary>
         IBizPartList QueryLeafBizPart();

        DateTime CreateUsefulllifeDate(DateTime AQuoteDate);

        IBizPartList FindExportPart();
        
        /// <summary>
        /// 移动
        /// </summary>
        /// <param name="ATargetArea">目标报价区域</param>
        /// <param name="ATargetParentPart">目标上级报价零件</param>
        /// <param name="ASourcePart">源报价零件</param>
        /// <returns></returns>
        bool MoveBizPart(IDocumentArea ATargetArea, IBizPart ATargetParentPart, IBizPart ASourcePart);

       
        /// <summary>
        /// 创建报价单
        /// </summary>
        /// <param name="AQuoteBillID">报价单ID</param>
        /// <param name="ADocID">估价文档ID</param>
        string CreateQuotePriceBill(string AQuoteBillID, string ADocID);
        /// <summary>
        /// 按分类创建报价单
        /// </summary>
        /// <param name="AQuoteBillID">报价单ID</param>
        /// <param name="ADocID">估价文档ID</param>
        string CreateQuotePriceBillBySort(string AQuoteBillID, string ADocID);
        /// <summary>
        /// 按区域创建报价单
        /// </summary>
        /// <param name="AQuoteBillID">报价单ID</param>
        /// <param name="ADocID">估价文档ID</param>
        string CreateQuotePriceBillByArea(string AQuoteBillID, string ADocID);

        /// <summary>
        /// 取单个产品
        /// </summary>
        /// <param name="AProductID">产品标识</param>
        /// <returns></returns>
        IBizPart QueryProduct(string AProductID);

        /// <summary>
        /// 引用订单
        /// </summary>
        /// <returns></returns>
        bool ReferOrder();

        /// <summary>
        /// 取消
        /// </summary>
        void Cancel();

        /// <summary>
        /// 刷新
        /// </summary>
        void Refresh();

        /// <summary>
        /// 清除全部
        /// </summary>
        void ClearAll();
        /// <summary>
        /// 按区域清除产品
        /// </summary>
        void ClearProductByArea();
        /// <summary>
        /// 打开文档
        /// </summary>
        void Open();
        /// <summary>
        /// 关闭文档
        /// </summary>
        void Close();
        /// <summary>
        /// 保存提交
        /// </summary>
        bool CommitSave();
        /// <summary>
        /// 重新从数据库调如此报价单
        /// </summary>
        void ReloadFromDB();
        /// <summary>
        /// 获取矩阵位置
        /// </summary>
        /// <param name="APartID">零件ID</param>
        /// <returns></returns>
        string GetProductLocation(string APartID);
        /// <summary>
        /// 设置矩阵位置
        /// </summary>
        /// <param name="APartID">零件ID</param>
        /// <param name="AMatrix">矩阵序列号</param>
        /// <returns></returns>
        bool SetProductLocation(string APartID, string AMatrix);
        /// <summary>
        /// 设置删除产品标记
        /// </summary>
        /// <param name="APartID">零件ID，开始节点编号</param>
        /// <param name="ADelete">为真删除，为假删除恢复</param>
        void SetProductDeleteFlag(string APartID, bool ADelete);

        #endregion
    }
}
